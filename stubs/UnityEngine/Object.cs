// Stand-in for Unity's object model (Object, GameObject, Component, Behaviour): Unity can't run here.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objectName;
        public virtual string name { get { return objectName; } set { objectName = value; } }
        internal bool destroyedSelf;

        internal virtual bool destroyed { get { return destroyedSelf; } }

        static bool IsNull(Object o) { return (object)o == null || o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b)) return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public static implicit operator bool(Object o) { return !IsNull(o); }

        public override bool Equals(object o) { return base.Equals(o); }

        public override int GetHashCode() { return base.GetHashCode(); }

        public static void Destroy(Object obj) { if (obj) Engine.pendingDestroy.Add(obj); }

        public static T Instantiate<T>(T original) where T : Object { return (T)Engine.Copy(original, null, null); }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Engine.Copy(original, position, rotation);
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type)
        {
            return Engine.ActiveObjects.SelectMany(g => g.components).FirstOrDefault(c => type.IsInstanceOfType(c));
        }
    }

    public class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool inScene = true;
        bool active = true;
        public string tag = "Untagged";
        public bool isStatic;
        public Transform transform;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name)
        {
            this.name = name;
            transform = AddComponent<Transform>();
            Engine.objects.Add(this);
        }

        public GameObject gameObject { get { return this; } }

        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
        }

        public bool CompareTag(string t) { return tag == t; }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour b)
            {
                Engine.behaviours.Add(b);
                if (inScene && !Engine.loading && activeInHierarchy) Engine.Activate(b);
            }
            return c;
        }

        public T GetComponent<T>() { return components.OfType<T>().FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            return Hierarchy().Where(g => includeInactive || g.activeInHierarchy).SelectMany(g => g.components.OfType<T>()).ToArray();
        }

        internal IEnumerable<GameObject> Hierarchy()
        {
            yield return this;
            foreach (Transform child in transform.children)
                foreach (GameObject g in child.gameObject.Hierarchy()) yield return g;
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            List<GameObject> was = Hierarchy().Where(g => g.activeInHierarchy).ToList();
            active = value;
            // Deactivating sends no OnDisable in this stub, unlike Unity; it only drops the
            // running coroutines of objects that were active.
            if (!value)
            {
                Engine.coroutines.RemoveAll(c => was.Contains(c.owner.gameObject));
                return;
            }
            if (!inScene || Engine.loading) return;
            foreach (GameObject g in Hierarchy().Where(g => g.activeInHierarchy && !was.Contains(g)).ToList())
                foreach (MonoBehaviour b in g.components.OfType<MonoBehaviour>().ToList()) Engine.Activate(b);
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            // The options are ignored, so a missing receiver stays silent even with
            // RequireReceiver, where Unity logs an error.
            foreach (MonoBehaviour b in GetComponentsInChildren<MonoBehaviour>()) b.Message(methodName);
        }

        public static GameObject Find(string name)
        {
            // Only the object name is compared; Unity's Find also accepts a path with slashes.
            return Engine.ActiveObjects.FirstOrDefault(g => g.name == name);
        }

        public static GameObject FindGameObjectWithTag(string tag)
        {
            // A tag that is not defined gives null in this stub, unlike Unity, which throws.
            return Engine.ActiveObjects.FirstOrDefault(g => g.tag == tag);
        }
    }

    public class Component : Object
    {
        public GameObject gameObject;

        public override string name { get { return gameObject.name; } set { gameObject.name = value; } }

        internal override bool destroyed { get { return destroyedSelf || gameObject.destroyedSelf; } }

        public Transform transform { get { return gameObject.transform; } }

        public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }

        public bool CompareTag(string t) { return gameObject.tag == t; }

        public T GetComponent<T>() { return gameObject.GetComponent<T>(); }

        public T[] GetComponentsInChildren<T>() { return gameObject.GetComponentsInChildren<T>(); }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            gameObject.BroadcastMessage(methodName, options);
        }

        // The stand-in's own components copy their state with Instantiate; copies of references into
        // the copied hierarchy are pointed at the copies by map.
        internal virtual void CopyFrom(Component source, Func<object, object> map)
        {
            for (Type t = GetType(); t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                if (t == typeof(MonoBehaviour)) continue;
                bool own = t.Assembly == typeof(Component).Assembly;
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if ((own || f.IsPublic) && !f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(this, map(f.GetValue(source)));
            }
        }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                bool was = isEnabled;
                isEnabled = value;
                // Disabling sends no OnDisable here, though Unity sends it; only enabling sends
                // OnEnable.
                if (value && !was && this is MonoBehaviour b && b.awoken && gameObject.activeInHierarchy) b.Message("OnEnable");
            }
        }

        internal override void CopyFrom(Component source, Func<object, object> map)
        {
            isEnabled = ((Behaviour)source).isEnabled;
            base.CopyFrom(source, map);
        }
    }
}
