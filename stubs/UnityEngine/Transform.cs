// Stand-in for the engine's Transform and RectTransform: hierarchy and 2D placement (no parent rotation or scale).
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentTransform;
        [SerializeField] internal Vector3 localPositionValue;
        [SerializeField] internal Vector3 localScaleValue = Vector3.one;
        /// <summary>Rotation about z in degrees.</summary>
        [SerializeField] internal float angle;

        public Transform parent => parentTransform;

        public Transform root => parentTransform == null ? this : parentTransform.root;
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];

        public void SetParent(Transform newParent, bool worldPositionStays = true)
        {
            var world = position;
            bool wasActive = gameObject.activeInHierarchy;
            parentTransform?.children.Remove(this);
            parentTransform = newParent;
            newParent?.children.Add(this);
            if (worldPositionStays)
            {
                position = world;
            }
            if (wasActive != gameObject.activeInHierarchy)
            {
                if (wasActive)
                {
                    Engine.Deactivate(gameObject);
                }
                else
                {
                    Engine.Awaken(gameObject);
                }
            }
        }

        public Vector3 localPosition
        {
            get => localPositionValue;
            set => localPositionValue = value;
        }

        public Vector3 position
        {
            get => parentTransform == null ? localPositionValue : parentTransform.position + localPositionValue;
            set => localPositionValue = parentTransform == null ? value : value - parentTransform.position;
        }

        public Vector3 localScale
        {
            get => localScaleValue;
            set => localScaleValue = value;
        }

        public Vector3 up
        {
            get
            {
                float r = angle * Mathf.Deg2Rad;
                return new Vector3(-Mathf.Sin(r), Mathf.Cos(r), 0f);
            }
            set => angle = Mathf.Atan2(-value.x, value.y) * Mathf.Rad2Deg;
        }
    }

    public class RectTransform : Transform
    {
        [SerializeField] internal Vector2 sizeDeltaValue;

        public Vector2 anchoredPosition
        {
            // This is only the local x and y, with anchors and pivot ignored, unlike Unity, where
            // anchoredPosition is measured from the anchor reference point.
            get => localPosition;
            set => localPosition = new Vector3(value.x, value.y, localPosition.z);
        }

        public Vector2 sizeDelta
        {
            get => sizeDeltaValue;
            set => sizeDeltaValue = value;
        }
    }
}
