// Stand-in for the engine's built-in components and assets: physics bodies, Animator, CanvasGroup,
// Sprite, AudioSource and AudioClip.
using System;

namespace UnityEngine
{
    public enum ForceMode2D { Force, Impulse }
    public enum ForceMode { Force, Impulse }

    /// <summary>No gravity or collisions: velocity moves the transform, angular velocity turns it (degrees a second).</summary>
    public class Rigidbody2D : Component, IStepped
    {
        public Vector2 velocity;
        public float angularVelocity;
        public float mass = 1f;

        public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
        {
            velocity += force / mass * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
        }

        void IStepped.Step(float dt)
        {
            transform.position += (Vector3)(velocity * dt);
            transform.angle += angularVelocity * dt;
        }
    }

    /// <summary>No gravity or collisions: velocity moves the transform, angular velocity about z turns it (radians a second).</summary>
    public class Rigidbody : Component, IStepped
    {
        public Vector3 velocity;
        public Vector3 angularVelocity;
        public float mass = 1f;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force)
        {
            velocity += force / mass * (mode == ForceMode.Impulse ? 1f : Time.fixedDeltaTime);
        }

        void IStepped.Step(float dt)
        {
            transform.position += velocity * dt;
            transform.angle += angularVelocity.z * Mathf.Rad2Deg * dt;
        }
    }

    public struct AnimatorStateInfo
    {
        public float normalizedTime;
    }

    /// <summary>Plays named states; a state's normalized time runs from 0 to 1 over stateLength seconds.</summary>
    public class Animator : Behaviour
    {
        public float stateLength = 1f;
        public string CurrentState { get; private set; }
        public string LastTrigger { get; private set; }
        float startTime;

        public void Play(string stateName)
        {
            CurrentState = stateName;
            startTime = Time.time;
            Debug.Log($"{name} plays {stateName} ({Time.time:0.00}s)");
        }

        public void SetTrigger(string trigger) => LastTrigger = trigger;

        public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) =>
            new AnimatorStateInfo { normalizedTime = (Time.time - startTime) / stateLength };
    }

    public class CanvasGroup : Behaviour
    {
        public float alpha = 1f;
    }

    public class Sprite : Object
    {
        public Sprite(string name)
        {
            this.name = name;
        }
    }

    public class AudioClip : Object
    {
        public float length;

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    /// <summary>Play prints what would sound; it plays until the clip's length has passed, or for good when looping.</summary>
    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        float startTime = float.NegativeInfinity;

        public bool isPlaying => clip != null && (loop ? startTime > float.NegativeInfinity : Time.time < startTime + clip.length);

        public void Play()
        {
            startTime = Time.time;
            Debug.Log($"Sound: {(clip ? clip.name : "nothing")}{(loop ? " (looping)" : "")}");
        }

        public void Stop()
        {
            if (isPlaying)
            {
                Debug.Log($"Sound stops: {clip.name}");
            }
            startTime = float.NegativeInfinity;
        }
    }
}
