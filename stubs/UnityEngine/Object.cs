// Stand-in for the game engine's object model (UnityEngine.Object, Component, GameObject, Transform).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        string objName;
        internal bool destroyed;

        public virtual string name
        {
            get { return objName; }
            set { objName = value; }
        }

        static bool IsNull(Object o)
        {
            return ReferenceEquals(o, null) || o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            if (IsNull(a) || IsNull(b))
                return IsNull(a) && IsNull(b);
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object exists)
        {
            return !IsNull(exists);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            // This gives only the name, whereas Unity adds the type in parentheses after it.
            return name;
        }

        /// <summary>Destroyed at the end of the frame, as the engine does.</summary>
        public static void Destroy(Object obj)
        {
            if (obj) EngineHost.destroyQueue.Add(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            // Called on a child, this marks the child's whole root tree persistent, whereas
            // Unity's DontDestroyOnLoad only works on root objects.
            GameObject go = target as GameObject ?? (target as Component).gameObject;
            go.transform.Root.gameObject.persistent = true;
        }

        public static Object FindObjectOfType(Type type)
        {
            return EngineHost.LiveComponents().FirstOrDefault(c => type.IsInstanceOfType(c));
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            return (T)FindObjectOfType(typeof(T));
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            return EngineHost.LiveComponents().OfType<T>().ToArray();
        }

        /// <summary>Clones an object with its children and components; references inside the clone
        /// point at the clone's own objects.</summary>
        public static Object Instantiate(Object original)
        {
            GameObject src = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            EngineHost.suppress++;
            GameObject clone;
            try
            {
                clone = CloneTree(src, map);
                clone.transform.localPosition = src.transform.position;
                foreach (var pair in map)
                    if (pair.Key is Component c && !(c is Transform))
                        for (Type t = c.GetType(); t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
                            foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                                if (Serialized(f))
                                    f.SetValue(pair.Value, CopyValue(f.GetValue(c), map, 0));
            }
            finally
            {
                EngineHost.suppress--;
            }
            clone.name = src.name + "(Clone)";
            EngineHost.Activate(clone);
            return map[original];
        }

        static GameObject CloneTree(GameObject src, Dictionary<Object, Object> map)
        {
            var go = new GameObject(src.name) { tag = src.tag };
            go.active = src.activeSelf;
            map[src] = go;
            map[src.transform] = go.transform;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localScale = src.transform.localScale;
            go.transform.localEulerAngles = src.transform.localEulerAngles;
            foreach (Component c in src.components.Skip(1))
            {
                var copy = (Component)Activator.CreateInstance(c.GetType(), true);
                go.Attach(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, map).transform.Link(go.transform);
            return go;
        }

        /// <summary>The fields the engine keeps in a scene or prefab: the stand-ins' own state, and the
        /// scripts' public or [SerializeField] fields of a kind the engine can store.</summary>
        static bool Serialized(FieldInfo f)
        {
            if (f.IsDefined(typeof(NonSerializedAttribute), false) || typeof(Delegate).IsAssignableFrom(f.FieldType))
                return false;
            if (f.DeclaringType.Assembly == typeof(Object).Assembly)
                return true;
            return (f.IsPublic || f.IsDefined(typeof(SerializeField), false)) && Storable(f.FieldType);
        }

        static bool Storable(Type t)
        {
            if (t.IsArray)
                return Storable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
                return Storable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || t.Namespace == "UnityEngine" && t.IsValueType || t.IsDefined(typeof(SerializableAttribute), false);
        }

        static object CopyValue(object v, Dictionary<Object, Object> map, int depth)
        {
            if (v is Object o)
                return map.TryGetValue(o, out Object m) ? m : o;
            if (v is Array a)
            {
                var copy = (Array)a.Clone();
                for (int i = 0; i < copy.Length; i++)
                    copy.SetValue(CopyValue(copy.GetValue(i), map, depth + 1), i);
                return copy;
            }
            if (v is IList list && v.GetType().IsGenericType)
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (object e in list)
                    copy.Add(CopyValue(e, map, depth + 1));
                return copy;
            }
            // Nested [Serializable] class objects are copied only down to depth 4, and deeper ones
            // stay shared with the original, whereas Unity's serializer goes ten levels deep.
            if (v != null && depth < 4 && !(v is string) && v.GetType().IsClass && v.GetType().IsDefined(typeof(SerializableAttribute), false) && !(v is Delegate))
            {
                object copy = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(v, null);
                foreach (FieldInfo f in v.GetType().GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                    f.SetValue(copy, CopyValue(f.GetValue(v), map, depth + 1));
                return copy;
            }
            return v;
        }
    }

    public class Component : Object
    {
        internal GameObject owner;
        internal bool awoken, enabledState, started;

        public GameObject gameObject { get { return owner; } }
        public Transform transform { get { return owner.transform; } }

        public override string name
        {
            get { return owner.name; }
            set { owner.name = value; }
        }

        public T GetComponent<T>()
        {
            return owner.GetComponent<T>();
        }

        public T GetComponentInParent<T>()
        {
            for (Transform t = transform; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null) return c;
            }
            return default(T);
        }

        public T GetComponentInChildren<T>()
        {
            T c = owner.GetComponent<T>();
            if (c != null) return c;
            foreach (Transform child in transform.children)
                if (child.gameObject.activeInHierarchy && (c = child.GetComponentInChildren<T>()) != null)
                    return c;
            return default(T);
        }

        public void SendMessage(string methodName, object value, SendMessageOptions options)
        {
            // options is ignored, so a name no component has passes silently, unlike Unity with
            // SendMessageOptions.RequireReceiver, which logs an error.
            Send(methodName, new[] { value });
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            Send(methodName, new object[0]);
        }

        /// <summary>Reaches every component's method of that name, private ones too.</summary>
        void Send(string methodName, object[] args)
        {
            foreach (Component c in owner.components.ToArray())
            {
                MethodInfo m = EngineHost.FindMethod(c.GetType(), methodName, args.Length);
                if (m != null) EngineHost.Call(c, m, args);
            }
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool active = true, isAsset, persistent;
        readonly Transform tf;
        /// <summary>
        /// A plain field takes any string, and FindWithTag with an undefined tag gives null here,
        /// whereas Unity throws for a tag not defined in the project.
        /// </summary>
        public string tag = "Untagged";

        public GameObject(string name)
        {
            this.name = name;
            tf = new Transform();
            Attach(tf);
            EngineHost.objects.Add(this);
        }

        internal void Attach(Component c)
        {
            c.owner = this;
            components.Add(c);
            EngineHost.components.Add(c);
        }

        public Transform transform { get { return tf; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return active && (tf.parent == null || tf.parent.gameObject.activeInHierarchy); }
        }

        internal bool IsAsset { get { return tf.Root.gameObject.isAsset; } }

        public void SetActive(bool value)
        {
            if (active == value || destroyed) return;
            EngineHost.ChangeHierarchy(this, () => active = value);
        }

        public T GetComponent<T>()
        {
            foreach (Component c in components)
                if (c is T t && !c.destroyed) return t;
            return default(T);
        }

        public T AddComponent<T>() where T : Component
        {
            var c = (T)Activator.CreateInstance(typeof(T), true);
            Attach(c);
            EngineHost.Activate(this);
            return c;
        }

        public static GameObject Find(string name)
        {
            // This matches the whole name only: a name with '/' is not walked as a hierarchy path,
            // as Unity's Find does.
            return EngineHost.LiveObjects().FirstOrDefault(g => g.name == name);
        }

        public static GameObject FindWithTag(string tag)
        {
            return EngineHost.LiveObjects().FirstOrDefault(g => g.tag == tag);
        }
    }

    public class Transform : Component
    {
        Transform parentTf;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 localPos;
        Vector3 scale = Vector3.one;

        internal Transform Root { get { return parentTf == null ? this : parentTf.Root; } }

        public Vector3 localPosition
        {
            get { return localPos; }
            set { localPos = value; }
        }

        public Vector3 localScale
        {
            get { return scale; }
            set { scale = value; }
        }

        public Vector3 localEulerAngles { get; set; }

        internal Vector3 lossyScale
        {
            get { return parentTf == null ? scale : Vector3.Scale(parentTf.lossyScale, scale); }
        }

        /// <summary>The parent's position plus the parent's scale times the local position (no rotation).</summary>
        public Vector3 position
        {
            get { return parentTf == null ? localPos : parentTf.position + Vector3.Scale(parentTf.lossyScale, localPos); }
            set { localPos = parentTf == null ? value : Vector3.Unscale(value - parentTf.position, parentTf.lossyScale); }
        }

        /// <summary>Setting the parent keeps the world position, as the engine does.</summary>
        public Transform parent
        {
            get { return parentTf; }
            set
            {
                if (value == parentTf) return;
                Vector3 world = position;
                EngineHost.ChangeHierarchy(gameObject, () => Link(value));
                position = world;
            }
        }

        internal void Link(Transform p)
        {
            if (parentTf != null) parentTf.children.Remove(this);
            parentTf = p;
            if (p != null) p.children.Add(this);
        }

        public Transform FindChild(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
                if ((t = t?.children.FirstOrDefault(c => c.name == part)) == null) return null;
            return t;
        }

        public void Translate(Vector3 translation)
        {
            Translate(translation, Space.Self);
        }

        public void Translate(Vector3 translation, Space relativeTo)
        {
            // relativeTo is ignored and the move is always along world axes, whereas Unity with
            // Space.Self turns it by the object's rotation.
            position = position + translation;
        }
    }
}
