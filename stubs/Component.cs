// Stand-in for the Unity engine's Component, Behaviour, MonoBehaviour and ScriptableObject (not the real engine).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>A part attached to a GameObject.</summary>
    public class Component : Object
    {
        internal GameObject go;
        public GameObject gameObject => go;
        public Transform transform => go?.transform;
        /// <summary>
        /// This forwards to the GameObject's plain tag field, so an undefined tag is not rejected
        /// here as it is in Unity.
        /// </summary>
        public string tag { get => go.tag; set => go.tag = value; }
        internal override string GetName() => go != null ? go.name : base.GetName();
        internal override void SetName(string value) { if (go != null) go.name = value; else base.SetName(value); }
        public bool CompareTag(string t) => go.tag == t;
        public T GetComponent<T>() => go.GetComponent<T>();
        public Component GetComponent(Type type) => go.GetComponent(type);
        public Component GetComponent(string type) => go.GetComponent(type);
        public T[] GetComponents<T>() => go.GetComponents<T>();
        public Component[] GetComponents(Type type) => go.GetComponents(type);
        public T GetComponentInChildren<T>(bool includeInactive = false) => go.GetComponentInChildren<T>(includeInactive);
        public Component GetComponentInChildren(Type type, bool includeInactive = false) => go.GetComponentInChildren(type, includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => go.GetComponentsInChildren<T>(includeInactive);
        public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => go.GetComponentsInChildren(type, includeInactive);
        public T GetComponentInParent<T>() => go.GetComponentInParent<T>();
    }

    /// <summary>A component that can be enabled and disabled.</summary>
    public class Behaviour : Component
    {
        internal bool on = true;
        public bool enabled { get => on; set { if (on != value) { on = value; Host.EnabledChanged(this); } } }
        public bool isActiveAndEnabled => on && go != null && go.activeInHierarchy;
    }

    /// <summary>A game script: gets messages found by name, runs coroutines.</summary>
    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        public Coroutine StartCoroutine(IEnumerator routine) => Coroutine.Start(this, routine, null);
        public Coroutine StartCoroutine(string methodName) => StartCoroutine(methodName, null);
        public Coroutine StartCoroutine(string methodName, object value) =>
            Coroutine.Start(this, (IEnumerator)(value == null ? Host.Send(this, methodName) : Host.Send(this, methodName, value)), methodName);
        public void StopCoroutine(Coroutine routine) => routine?.Stop();
        public void StopCoroutine(IEnumerator routine) { foreach (Coroutine c in routines.ToArray()) if (c.root == routine) c.Stop(); }
        public void StopCoroutine(string methodName) { foreach (Coroutine c in routines.ToArray()) if (c.method == methodName) c.Stop(); }
        public void StopAllCoroutines() { foreach (Coroutine c in routines.ToArray()) c.Stop(); }
    }

    /// <summary>A data object outside any scene.</summary>
    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            ScriptableObject so = (ScriptableObject)Activator.CreateInstance(type, true);
            Host.Send(so, "Awake");
            Host.Send(so, "OnEnable");
            return so;
        }
    }
}
