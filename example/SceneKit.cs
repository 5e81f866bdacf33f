// What the engine's scene files do, in code: make objects, set their serialized fields and wire their events.
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Events;

public static class SceneKit
{
    public static GameObject Make(string name, Transform parent = null, bool active = true)
    {
        var go = new GameObject(name);
        // Passing false keeps the local position and scale as they are rather than preserving
        // world placement. A null parent makes a root object.
        go.transform.SetParent(parent, false);
        go.SetActive(active);
        return go;
    }

    public static GameObject Make(string name, GameObject parent, bool active = true) => Make(name, parent.transform, active);

    /// <summary>Adds a component and sets its serialized fields, given as name, value pairs.</summary>
    public static T Add<T>(GameObject go, params object[] fields) where T : Component
    {
        var c = go.AddComponent<T>();
        // Fields come in name/value pairs, so the list needs an even length; an odd one indexes
        // past the end.
        for (int i = 0; i < fields.Length; i += 2)
        {
            // Set goes through Field, so a misspelled name throws an ArgumentException naming the
            // type.
            Set(c, (string)fields[i], fields[i + 1]);
        }
        return c;
    }

    /// <summary>
    /// FieldInfo.SetValue throws if the value's type does not fit the field.
    /// </summary>
    public static void Set(object target, string name, object value) => Field(target, name).SetValue(target, value);

    public static T Get<T>(object target, string name) => (T)Field(target, name).GetValue(target);

    public static UnityEvent Event(object target, string name) => Get<UnityEvent>(target, name);

    static FieldInfo Field(object target, string name)
    {
        // Walks from the runtime type up through its base types, so non-public fields declared on
        // a base class are found too. DeclaredOnly limits each step to that one type.
        for (var t = target.GetType(); t != null; t = t.BaseType)
        {
            var f = t.GetField(name, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                ?? t.GetField($"<{name}>k__BackingField", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
            if (f != null)
            {
                return f;
            }
        }
        throw new ArgumentException($"{target.GetType().Name} has no field {name}");
    }

    public static AudioClip Clip(string name, float seconds = 1f) => new AudioClip(name, seconds);

    /// <summary>A sound player with one clip.</summary>
    public static MixedAudioPlayer Sound(string name, GameObject parent, float seconds = 1f, bool loop = false) =>
        Add<MixedAudioPlayer>(Make(name, parent), "clips", new System.Collections.Generic.List<AudioClip> { Clip(name, seconds) }, "loop", loop);

    /// <summary>
    /// Assigns by key, so registering the same word again replaces the earlier action.
    /// </summary>
    public static void Line(string name, Action<string[]> run) => Program.SceneLines[name] = run;
}
