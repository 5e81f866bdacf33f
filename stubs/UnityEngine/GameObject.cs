// Stand-in for the engine's GameObject: components, activity and hierarchy queries.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine.SceneManagement;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelf_ = true;
        internal bool isAsset;
        internal Scene scene_;

        public GameObject(string name = "GameObject")
        {
            this.name = name;
            // Every object gets a RectTransform, unlike Unity, where a new GameObject gets a plain
            // Transform.
            AddComponentInternal(typeof(RectTransform));
            isAsset = Engine.BuildingAsset;
            scene_ = Engine.SceneForNewObjects;
            Engine.Register(this);
        }

        public GameObject gameObject => this;
        public Transform transform => (Transform)components[0];
        public bool activeSelf => activeSelf_;
        public bool activeInHierarchy => !destroyed && activeSelf_ && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public Scene scene => transform.root.gameObject.scene_;
        internal bool IsAsset => transform.root.gameObject.isAsset;

        public void SetActive(bool value)
        {
            if (activeSelf_ == value)
            {
                return;
            }
            bool was = activeInHierarchy;
            activeSelf_ = value;
            if (!was && activeInHierarchy)
            {
                Engine.Awaken(this);
            }
            else if (was && !activeInHierarchy)
            {
                Engine.Deactivate(this);
            }
        }

        internal Component AddComponentInternal(Type type)
        {
            var c = (Component)Activator.CreateInstance(type, true);
            c.gameObject_ = this;
            c.name = name;
            components.Add(c);
            InitSerializedFields(c);
            return c;
        }

        /// <summary>As the engine's deserialization does, a serialized string, list, event or serializable class is never null.</summary>
        static void InitSerializedFields(Component c)
        {
            for (var type = c.GetType(); type != typeof(Component); type = type.BaseType)
            {
                foreach (var f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    var t = f.FieldType;
                    bool serialized = (f.IsPublic || f.IsDefined(typeof(SerializeField))) && !f.IsDefined(typeof(NonSerializedAttribute));
                    if (!serialized || f.GetValue(c) != null || typeof(Object).IsAssignableFrom(t) || t.IsArray || t.IsAbstract)
                    {
                        continue;
                    }
                    if (t == typeof(string))
                    {
                        f.SetValue(c, "");
                    }
                    else if ((t.IsSerializable || t.Namespace == "UnityEngine.Events" || t.Namespace == "System.Collections.Generic") && t.GetConstructor(Type.EmptyTypes) != null)
                    {
                        f.SetValue(c, Activator.CreateInstance(t));
                    }
                }
            }
        }

        public Component AddComponent(Type type)
        {
            var c = AddComponentInternal(type);
            if (activeInHierarchy && !Engine.Loading)
            {
                Engine.Awaken(this);
            }
            return c;
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type) => components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c));

        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            var found = new List<T>();
            Collect(this, includeInactive, found);
            return found.ToArray();
        }

        static void Collect<T>(GameObject go, bool includeInactive, List<T> found)
        {
            if (!includeInactive && !go.activeInHierarchy)
            {
                return;
            }
            found.AddRange(go.components.Where(c => !c.destroyed).OfType<T>());
            foreach (var child in go.transform.children)
            {
                Collect(child.gameObject, includeInactive, found);
            }
        }

        public T GetComponentInChildren<T>(bool includeInactive = false) => GetComponentsInChildren<T>(includeInactive).FirstOrDefault();

        /// <summary>
        /// Inactive objects are searched too, unlike Unity, where this overload finds components
        /// only on active objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (var t = transform; t != null; t = t.parent)
            {
                var c = t.gameObject.GetComponent<T>();
                if (c != null)
                {
                    return c;
                }
            }
            return default;
        }
    }
}
