// Stand-in for UnityEngine.GameObject: a named, taggable holder of components in the scene.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_Components = new List<Component>();
        internal bool m_Active = true;
        internal bool m_KeepOnLoad;
        /// <summary>Not in the scene: a prefab loaded from Resources, kept only to be cloned.</summary>
        internal bool m_IsAsset;
        /// <summary>Made from Resources: answers GetComponent for a missing engine component with a blank one.</summary>
        internal bool m_FromResources;

        /// <summary>
        /// Any string is accepted as a tag here, and CompareTag just compares strings; Unity throws
        /// when the tag is not defined in its tag list.
        /// </summary>
        public string tag { get; set; } = "Untagged";
        public int layer { get; set; }

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, Type.EmptyTypes) { }
        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Engine.AddComponentInternal(this, typeof(Transform));
            if (!Engine.BuildingAsset) Engine.Register(this);
            else m_IsAsset = true;
            foreach (var type in components) AddComponent(type);
        }

        public Transform transform => (Transform)m_Components[0];
        public GameObject gameObject => this;
        public bool activeSelf => m_Active;
        public bool activeInHierarchy => m_Active && !m_Destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
        public bool isStatic { get; set; }

        public void SetActive(bool value)
        {
            if (m_Active == value) return;
            var before = Engine.ActiveComponents(this);
            m_Active = value;
            Engine.ActivationChanged(this, before);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
        public Component AddComponent(Type type) => Engine.AddComponent(this, type);

        public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
        public Component GetComponent(Type type)
        {
            var found = m_Components.FirstOrDefault(type.IsInstanceOfType);
            // Unlike Unity, which returns null for a missing component, an object made from
            // Resources gets a blank engine component added and returned here.
            if (found == null && m_FromResources && Engine.IsEngineComponent(type)) found = AddComponent(type);
            return found;
        }
        public Component GetComponent(string type) => m_Components.FirstOrDefault(c => c.GetType().Name == type);
        public T[] GetComponents<T>() => m_Components.OfType<T>().ToArray();
        public T GetComponentInChildren<T>()
        {
            var found = GetComponentsInChildren<T>().FirstOrDefault();
            // Same difference as GetComponent: where Unity gives null, an object made from
            // Resources falls back to GetComponent, which adds the missing engine component.
            return found == null && m_FromResources && Engine.IsEngineComponent(typeof(T)) ? GetComponent<T>() : found;
        }
        public T[] GetComponentsInChildren<T>() => GetComponentsInChildren<T>(false);
        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            var result = new List<T>();
            Collect(this, includeInactive, result);
            return result.ToArray();
        }
        static void Collect<T>(GameObject go, bool includeInactive, List<T> result)
        {
            if (!includeInactive && !go.activeInHierarchy && !go.m_IsAsset) return;
            result.AddRange(go.m_Components.OfType<T>());
            foreach (var child in go.transform.Children) Collect(child.gameObject, includeInactive, result);
        }

        public bool CompareTag(string value) => tag == value;

        public void SendMessage(string methodName) => SendMessage(methodName, null);
        public void SendMessage(string methodName, object value)
        {
            foreach (var c in m_Components.ToArray()) Engine.CallMessage(c, methodName, value);
        }

        /// <summary>Finds an active object by name, or by a path of names separated by '/'.</summary>
        public static GameObject Find(string name)
        {
            var parts = name.Trim('/').Split('/');
            foreach (var go in Engine.SceneObjects)
            {
                if (!go.activeInHierarchy || go.name != parts[parts.Length - 1]) continue;
                var t = go.transform; var ok = true;
                for (int i = parts.Length - 2; i >= 0 && ok; i--) { t = t.parent; ok = t != null && t.name == parts[i]; }
                if (ok) return go;
            }
            return null;
        }
        public static GameObject FindWithTag(string tag) => FindGameObjectsWithTag(tag).FirstOrDefault();
        public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
        public static GameObject[] FindGameObjectsWithTag(string tag) => Engine.SceneObjects.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
    }
}
