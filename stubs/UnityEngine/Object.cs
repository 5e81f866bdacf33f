// Stand-in for the engine's UnityEngine.Object: names, destroyed-equals-null, Destroy and Instantiate.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        internal bool destroyed;
        string objectName;

        public virtual string name
        {
            get => objectName;
            set => objectName = value;
        }

        public static implicit operator bool(Object o) => !ReferenceEquals(o, null) && !o.destroyed;

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull)
            {
                return aNull && bNull;
            }
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && !this;
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        /// <summary>Like the engine, destruction takes effect at the end of the frame.</summary>
        public static void Destroy(Object obj, float t = 0f)
        {
            // The delay t is ignored, so a timed destroy still goes through at the end of this
            // frame, unlike Unity, which waits t seconds first.
            if (obj)
            {
                Engine.QueueDestroy(obj);
            }
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            // Only a GameObject or a Component can be cloned here; any other Object fails this
            // cast, unlike Unity, which also instantiates assets such as ScriptableObjects.
            var source = original as GameObject ?? ((Component)(object)original).gameObject;
            var map = new Dictionary<object, object>();
            var clone = CloneTree(source, map);
            clone.name = source.name + "(Clone)";
            foreach (var pair in map.ToList())
            {
                if (pair.Key is Component c && !(c is Transform))
                {
                    CopyFields(c, (Component)pair.Value, map);
                }
            }
            clone.transform.SetParent(parent, false);
            clone.transform.localPosition = source.transform.localPosition;
            Engine.Awaken(clone);
            return (T)map[original];
        }

        static GameObject CloneTree(GameObject source, Dictionary<object, object> map)
        {
            var clone = new GameObject(source.name);
            clone.activeSelf_ = source.activeSelf;
            map[source] = clone;
            map[source.transform] = clone.transform;
            var t = (RectTransform)source.transform;
            var ct = (RectTransform)clone.transform;
            ct.localPosition = t.localPosition;
            ct.localScale = t.localScale;
            ct.sizeDelta = t.sizeDelta;
            ct.angle = t.angle;
            foreach (var c in source.components.Skip(1))
            {
                var copy = clone.AddComponentInternal(c.GetType());
                map[c] = copy;
            }
            for (int i = 0; i < source.transform.childCount; i++)
            {
                CloneTree(source.transform.GetChild(i).gameObject, map).transform.SetParent(clone.transform, false);
            }
            return clone;
        }

        /// <summary>Copies the serialized fields, pointing references inside the copied tree at their copies.</summary>
        static void CopyFields(Component from, Component to, Dictionary<object, object> map)
        {
            for (var type = from.GetType(); type != typeof(Component) && type != null; type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || !(f.IsPublic || f.IsDefined(typeof(SerializeField))))
                    {
                        continue;
                    }
                    f.SetValue(to, Remap(f.GetValue(from), map));
                }
            }
            if (from is Behaviour b)
            {
                ((Behaviour)to).enabled = b.enabled;
            }
        }

        static object Remap(object value, Dictionary<object, object> map)
        {
            if (value is Object o)
            {
                return map.TryGetValue(o, out var copy) ? copy : o;
            }
            if (value is IList list && value.GetType().IsGenericType && !(value is Array))
            {
                var copyList = (IList)Activator.CreateInstance(value.GetType());
                foreach (var item in list)
                {
                    copyList.Add(Remap(item, map));
                }
                return copyList;
            }
            if (value is Array array)
            {
                var copyArray = (Array)array.Clone();
                for (int i = 0; i < array.Length; i++)
                {
                    copyArray.SetValue(Remap(array.GetValue(i), map), i);
                }
                return copyArray;
            }
            // Any other value, such as a plain class instance or a dictionary, is handed over as
            // the same reference, so the clone and the source share it, unlike Unity, which copies
            // serializable classes and leaves unserializable fields at their defaults.
            return value;
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute { }

    public class HeaderAttribute : Attribute
    {
        public HeaderAttribute(string header) { }
    }

    public class SpaceAttribute : Attribute { }

    public class TextAreaAttribute : Attribute { }
}
