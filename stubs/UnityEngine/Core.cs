// Stand-in for the Unity engine (UnityEngine): the object model, GameObject, Component, Transform and
// MonoBehaviour, as src/ calls them. The frame loop lives in Loop.cs; its extra public call is
// EngineLoop.RunFrame(), which runs one frame with a fixed Time.deltaTime.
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
        string objName;
        static int nextId = 1;
        readonly int id = nextId++;

        public virtual string name { get { return objName; } set { objName = value; } }

        public int GetInstanceID() { return id; }

        public override string ToString() { return name + " (" + GetType().Name + ")"; }

        public static implicit operator bool(Object o) { return !ReferenceEquals(o, null) && !o.destroyed; }

        public static bool operator ==(Object a, Object b)
        {
            bool an = ReferenceEquals(a, null) || a.destroyed, bn = ReferenceEquals(b, null) || b.destroyed;
            if (an || bn) return an && bn;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b) { return !(a == b); }

        public override bool Equals(object o) { return o is Object other ? this == other : (o == null && destroyed); }

        public override int GetHashCode() { return id; }

        public static void Destroy(Object obj) { Destroy(obj, 0f); }

        public static void Destroy(Object obj, float t)
        {
            if (!obj) return;
            EngineLoop.ScheduleDestroy(obj, Time.time + t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null) go.transform.root.gameObject.persistent = true;
        }

        public static Object Instantiate(Object original)
        {
            // Any original that is neither a GameObject nor a Component fails this cast with an
            // InvalidCastException, whereas Unity can instantiate any Object, such as a
            // ScriptableObject.
            GameObject go = original as GameObject ?? ((Component)original).gameObject;
            GameObject copy = GameObject.Clone(go, null);
            return original is GameObject ? copy : (Object)copy.GetComponent(original.GetType());
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            Object copy = Instantiate(original);
            Transform t = copy is GameObject g ? g.transform : ((Component)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

        public static Object FindObjectOfType(Type type) { return FindObjectsOfType(type).FirstOrDefault(); }

        public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }

        /// <summary>
        /// Only components are searched, so asking for typeof(GameObject) gives an empty array
        /// here, while Unity returns the active GameObjects. Disabled Behaviours are also left out.
        /// </summary>
        public static Object[] FindObjectsOfType(Type type)
        {
            return GameObject.All.Where(g => g.activeInHierarchy)
                .SelectMany(g => g.components.Where(c => type.IsInstanceOfType(c) && (!(c is Behaviour b) || b.enabled)))
                .ToArray();
        }

        internal static Object[] FindObjectsOfTypeAll(Type type)
        {
            return GameObject.All.SelectMany(g => g.components.Where(c => type.IsInstanceOfType(c))).ToArray();
        }
    }

    /// <summary>Thrown where a destroyed object is still used.</summary>
    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class GameObject : Object
    {
        internal static readonly List<GameObject> All = new List<GameObject>();
        internal readonly List<Component> components = new List<Component>();
        internal bool persistent;
        internal bool awakened;
        bool active = true;
        Transform trans;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            Type tt = components.FirstOrDefault(t => typeof(Transform).IsAssignableFrom(t)) ?? typeof(Transform);
            trans = (Transform)Activator.CreateInstance(tt);
            Attach(trans);
            All.Add(this);
            foreach (Type t in components)
                if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
        }

        public Transform transform { get { return trans; } }
        public bool activeSelf { get { return active; } }

        public bool activeInHierarchy
        {
            get { return !destroyed && active && (trans.parent == null || trans.parent.gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (active == value) return;
            bool was = activeInHierarchy;
            active = value;
            if (was != activeInHierarchy) HierarchyActiveChanged(activeInHierarchy);
        }

        internal void HierarchyActiveChanged(bool nowActive)
        {
            List<GameObject> list = new List<GameObject>();
            Collect(list, nowActive);
            foreach (GameObject g in list)
            {
                if (nowActive) g.Activate();
                else foreach (Component c in g.components.ToArray())
                    {
                        if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                        if (c is Behaviour b && b.enabled && b.awakeDone) b.Send("OnDisable");
                    }
            }
        }

        void Collect(List<GameObject> list, bool nowActive)
        {
            list.Add(this);
            foreach (Transform c in trans.children.ToArray())
                if (c.gameObject.active) c.gameObject.Collect(list, nowActive);
        }

        // Awake and OnEnable of each component, as when the object becomes active.
        internal void Activate()
        {
            awakened = true;
            foreach (Component c in components.ToArray())
                if (c is Behaviour b) b.WakeUp();
        }

        internal void Attach(Component c)
        {
            c.go = this;
            components.Add(c);
        }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type type)
        {
            if ((type.Namespace == "UnityEngine.UI" || type == typeof(Canvas)) && !(trans is RectTransform)) UseRectTransform();
            Component c = (Component)Activator.CreateInstance(type, true);
            SerializedDefaults(c);
            Attach(c);
            if (c is Behaviour b && activeInHierarchy) b.WakeUp();
            return c;
        }

        // UI components live on a RectTransform, as in Unity: the Transform is swapped for one.
        void UseRectTransform()
        {
            RectTransform rt = new RectTransform();
            rt.CopyFrom(trans);
            Transform p = trans.parent;
            int index = trans.GetSiblingIndex();
            foreach (Transform c in trans.children.ToArray()) c.SetParentRaw(rt);
            trans.SetParentRaw(null);
            components[components.IndexOf(trans)] = rt;
            rt.go = this;
            trans.destroyed = true;
            trans = rt;
            if (p != null)
            {
                rt.SetParentRaw(p);
                rt.SetSiblingIndex(index);
            }
        }

        // Unity's serializer gives a new component's serialized fields (public or [SerializeField])
        // empty values instead of null: events, strings, arrays and lists.
        static void SerializedDefaults(Component c)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.GetValue(c) != null || f.IsInitOnly || !(f.IsPublic || f.IsDefined(typeof(SerializeField), false))) continue;
                    Type ft = f.FieldType;
                    if (ft == typeof(string)) f.SetValue(c, "");
                    else if (ft.IsArray) f.SetValue(c, Array.CreateInstance(ft.GetElementType(), 0));
                    else if (ft.IsGenericType && ft.GetGenericTypeDefinition() == typeof(List<>)) f.SetValue(c, Activator.CreateInstance(ft));
                    else if (typeof(Events.UnityEventBase).IsAssignableFrom(ft) && !ft.IsAbstract) f.SetValue(c, Activator.CreateInstance(ft));
                }
            }
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        /// <summary>
        /// A destroyed GameObject still answers here, and also through transform and the other
        /// lookups. Unity throws a MissingReferenceException on such access, and here only
        /// GetComponentsInChildren does so.
        /// </summary>
        public Component GetComponent(Type type) { return components.FirstOrDefault(c => !c.destroyed && type.IsInstanceOfType(c)); }

        public T[] GetComponents<T>() { return components.Where(c => !c.destroyed && c is T).Cast<T>().ToArray(); }

        public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

        public T GetComponentInChildren<T>(bool includeInactive) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }

        public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

        public Component GetComponentInChildren(Type type) { return GetComponentsInChildren(type, false).FirstOrDefault(); }

        public Component[] GetComponentsInChildren(Type type, bool includeInactive)
        {
            return GetComponentsInChildren<Component>(includeInactive).Where(c => type.IsInstanceOfType(c)).ToArray();
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive)
        {
            if (destroyed) throw new MissingReferenceException("The object of type 'GameObject' has been destroyed but you are still trying to access it.");
            List<T> list = new List<T>();
            Descend(this, includeInactive, list);
            return list.ToArray();
        }

        static void Descend<T>(GameObject g, bool inactive, List<T> list)
        {
            if (!inactive && !g.activeInHierarchy) return;
            list.AddRange(g.GetComponents<T>());
            foreach (Transform c in g.trans.children) Descend(c.gameObject, inactive, list);
        }

        /// <summary>
        /// Components on inactive objects are returned too, while Unity's GetComponentInParent
        /// without includeInactive skips inactive objects.
        /// </summary>
        public T GetComponentInParent<T>()
        {
            for (Transform t = trans; t != null; t = t.parent)
            {
                T c = t.gameObject.GetComponent<T>();
                if (c != null && !c.Equals(null)) return c;
            }
            return default(T);
        }

        public T[] GetComponentsInParent<T>(bool includeInactive)
        {
            List<T> list = new List<T>();
            for (Transform t = trans; t != null; t = t.parent)
                if (includeInactive || t.gameObject.activeInHierarchy) list.AddRange(t.gameObject.GetComponents<T>());
            return list.ToArray();
        }

        // As Unity: a message that no script of the object has a method for is logged as an error.
        public void SendMessage(string methodName, object value)
        {
            MonoBehaviour[] receivers = components.OfType<MonoBehaviour>()
                .Where(b => (Behaviour.FindMethod(b.GetType(), methodName, 1) ?? Behaviour.FindMethod(b.GetType(), methodName, 0)) != null).ToArray();
            if (receivers.Length == 0) Debug.LogError("SendMessage " + methodName + " has no receiver!");
            foreach (MonoBehaviour mb in receivers) mb.Send(methodName, value);
        }

        public static GameObject Find(string name)
        {
            string[] path = name.Trim('/').Split('/');
            foreach (GameObject g in All.ToArray())
            {
                if (!g.activeInHierarchy || g.name != path[path.Length - 1]) continue;
                Transform t = g.trans;
                bool ok = true;
                for (int i = path.Length - 2; i >= 0 && ok; i--)
                {
                    t = t.parent;
                    ok = t != null && t.name == path[i];
                }
                if (ok && (!name.StartsWith("/") || t.parent == null)) return g;
            }
            return null;
        }

        public static GameObject FindWithTag(string tag) { return FindGameObjectWithTag(tag); }

        public static GameObject FindGameObjectWithTag(string tag) { return FindGameObjectsWithTag(tag).FirstOrDefault(); }

        /// <summary>
        /// A tag that is not defined gives an empty array in this stub, unlike Unity, which throws
        /// a UnityException for it.
        /// </summary>
        public static GameObject[] FindGameObjectsWithTag(string tag)
        {
            return All.Where(g => g.activeInHierarchy && g.tag == tag).ToArray();
        }

        // The whole hierarchy is disabled, then destroyed, parents before their children, which
        // still stand while their parents' OnDestroy runs.
        internal void DestroyNow()
        {
            if (destroyed) return;
            List<GameObject> tree = trans.GetComponentsInChildren<Transform>(true).Select(t => t.gameObject).ToList();
            HashSet<GameObject> wasActive = new HashSet<GameObject>(tree.Where(g => g.activeInHierarchy));
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                {
                    if (c is MonoBehaviour mb) mb.StopAllCoroutines();
                    if (wasActive.Contains(g) && c is Behaviour b && b.enabled && b.awakeDone) b.Send("OnDisable");
                }
            foreach (GameObject g in tree)
                foreach (Component c in g.components.ToArray())
                    if (c is Behaviour b && b.awakeDone) b.Send("OnDestroy");
            foreach (GameObject g in tree)
            {
                foreach (Component c in g.components) c.destroyed = true;
                g.destroyed = true;
                All.Remove(g);
            }
            if (trans.parent != null) trans.parent.children.Remove(trans);
        }

        // Copies a GameObject with its children and components; references into the original
        // hierarchy point into the copy, as Unity's Instantiate does.
        internal static GameObject Clone(GameObject original, Transform parent)
        {
            Dictionary<object, object> map = new Dictionary<object, object>();
            GameObject copy = CloneTree(original, parent, map);
            foreach (KeyValuePair<object, object> p in map.ToArray())
                if (p.Value is Component c && !(c is Transform)) Remap(c, map);
            if (copy.activeInHierarchy) copy.HierarchyActiveChanged(true);
            return copy;
        }

        static GameObject CloneTree(GameObject g, Transform parent, Dictionary<object, object> map)
        {
            // "(Clone)" is appended only when the original is itself a root. Instantiating a child
            // object without a parent therefore keeps its plain name here, while Unity always adds
            // "(Clone)" to the instantiated object.
            GameObject copy = new GameObject(parent == null && g.trans.parent == null ? g.name + "(Clone)" : g.name, g.trans.GetType());
            copy.active = false;
            copy.tag = g.tag;
            copy.layer = g.layer;
            map[g] = copy;
            map[g.trans] = copy.trans;
            copy.trans.CopyFrom(g.trans);
            if (parent != null) copy.trans.SetParentRaw(parent);
            foreach (Component c in g.components)
            {
                if (c is Transform) continue;
                // The component is copied field by field. Besides the fields Remap rewrites,
                // references such as instances of custom serializable classes stay shared with the
                // original, and non-serialized private fields keep their values. Unity's
                // Instantiate instead gives the copy its own instances of serializable fields.
                Component cc = (Component)MemberwiseCloneMethod.Invoke(c, null);
                cc.destroyed = false;
                if (cc is Behaviour b) b.awakeDone = b.started = false;
                copy.Attach(cc);
                map[c] = cc;
            }
            foreach (Transform child in g.trans.children.ToArray()) CloneTree(child.gameObject, copy.trans, map);
            copy.active = g.active;
            return copy;
        }

        internal static readonly MethodInfo MemberwiseCloneMethod = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        static void Remap(Component c, Dictionary<object, object> map)
        {
            for (Type t = c.GetType(); t != null && t != typeof(Object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.Name == "go" && t == typeof(Component)) continue;
                    object v = f.GetValue(c);
                    if (v == null) continue;
                    if (map.TryGetValue(v, out object nv)) f.SetValue(c, nv);
                    else if (v is IList list && (f.FieldType.IsArray || f.FieldType.IsGenericType))
                    {
                        IList copy = f.FieldType.IsArray ? (IList)((Array)v).Clone() : (IList)Activator.CreateInstance(f.FieldType, v);
                        for (int i = 0; i < copy.Count; i++)
                            if (copy[i] != null && map.TryGetValue(copy[i], out object ne)) copy[i] = ne;
                            else if (copy[i] is EventSystems.EventTrigger.Entry e) copy[i] = e.Copy(map);
                        f.SetValue(c, copy);
                    }
                    else if (v is Events.UnityEventBase ev) f.SetValue(c, ev.Copy(map));
                }
            }
        }
    }

    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { return go; } }
        public Transform transform { get { return go.transform; } }
        public override string name { get { return go.name; } set { go.name = value; } }
        public string tag { get { return go.tag; } set { go.tag = value; } }

        public T GetComponent<T>() { return go.GetComponent<T>(); }
        public T[] GetComponents<T>() { return go.GetComponents<T>(); }
        public T GetComponentInChildren<T>() { return go.GetComponentInChildren<T>(); }
        public T GetComponentInChildren<T>(bool includeInactive) { return go.GetComponentInChildren<T>(includeInactive); }
        public T[] GetComponentsInChildren<T>() { return go.GetComponentsInChildren<T>(); }
        public T[] GetComponentsInChildren<T>(bool includeInactive) { return go.GetComponentsInChildren<T>(includeInactive); }
        public T GetComponentInParent<T>() { return go.GetComponentInParent<T>(); }
        public T[] GetComponentsInParent<T>(bool includeInactive) { return go.GetComponentsInParent<T>(includeInactive); }
    }

    public class Behaviour : Component
    {
        bool isEnabled = true;
        internal bool awakeDone, started;

        public bool enabled
        {
            get { return isEnabled; }
            set
            {
                if (isEnabled == value) return;
                isEnabled = value;
                if (!awakeDone || !go.activeInHierarchy) return;
                Send(value ? "OnEnable" : "OnDisable");
            }
        }

        internal void WakeUp()
        {
            if (!awakeDone)
            {
                awakeDone = true;
                Send("Awake");
            }
            if (isEnabled && !destroyed && go.activeInHierarchy) Send("OnEnable");
        }

        static readonly Dictionary<(Type, string, int), MethodInfo> cache = new Dictionary<(Type, string, int), MethodInfo>();

        internal static MethodInfo FindMethod(Type type, string name, int args)
        {
            if (cache.TryGetValue((type, name, args), out MethodInfo m)) return m;
            for (Type t = type; t != null && m == null; t = t.BaseType)
                m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
                    .FirstOrDefault(x => x.Name == name && x.GetParameters().Length == args);
            return cache[(type, name, args)] = m;
        }

        // Calls a message method by name, as Unity does: the most derived declaration, any access.
        internal object Send(string method, params object[] args)
        {
            if (destroyed && method != "OnDestroy") return null;
            int n = args == null ? 1 : args.Length;
            MethodInfo m = FindMethod(GetType(), method, n);
            if (m == null && n == 1) { m = FindMethod(GetType(), method, 0); args = new object[0]; }
            if (m == null) return null;
            try
            {
                return m.Invoke(this, args ?? new object[] { null });
            }
            catch (TargetInvocationException e)
            {
                Debug.LogException(e.InnerException);
                return null;
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal readonly List<Transform> children = new List<Transform>();
        Transform parentT;
        Vector3 localPos = Vector3.zero, localScl = Vector3.one;
        Quaternion localRot = Quaternion.identity;

        internal virtual void CopyFrom(Transform t)
        {
            localPos = t.localPos;
            localRot = t.localRot;
            localScl = t.localScl;
        }

        public Transform parent
        {
            get { return parentT; }
            set { SetParent(value); }
        }

        internal void SetParentRaw(Transform p)
        {
            if (parentT != null) parentT.children.Remove(this);
            parentT = p;
            if (p != null) p.children.Add(this);
        }

        public void SetParent(Transform p) { SetParent(p, true); }

        public void SetParent(Transform p, bool worldPositionStays)
        {
            Vector3 pos = position;
            Quaternion rot = rotation;
            bool was = gameObject.activeInHierarchy;
            SetParentRaw(p);
            if (worldPositionStays)
            {
                position = pos;
                rotation = rot;
            }
            if (was != gameObject.activeInHierarchy) gameObject.HierarchyActiveChanged(!was);
        }

        public Transform root { get { return parentT == null ? this : parentT.root; } }
        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        /// <summary>
        /// A root Transform always reports index 0, and SetSiblingIndex below does nothing for it,
        /// while Unity orders root objects within their scene.
        /// </summary>
        public int GetSiblingIndex() { return parentT == null ? 0 : parentT.children.IndexOf(this); }

        public void SetSiblingIndex(int index)
        {
            if (parentT == null) return;
            parentT.children.Remove(this);
            parentT.children.Insert(Math.Max(0, Math.Min(index, parentT.children.Count)), this);
        }

        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                t = t.children.FirstOrDefault(c => c.name == part);
                if (t == null) return null;
            }
            return t;
        }

        public Transform FindChild(string n) { return Find(n); }

        public IEnumerator GetEnumerator() { return children.ToList().GetEnumerator(); }

        public Vector3 localPosition { get { return localPos; } set { localPos = value; } }
        public Quaternion localRotation { get { return localRot; } set { localRot = value; } }
        public Vector3 localScale { get { return localScl; } set { localScl = value; } }

        public Vector3 lossyScale
        {
            get
            {
                Vector3 p = parentT == null ? Vector3.one : parentT.lossyScale;
                return new Vector3(p.x * localScl.x, p.y * localScl.y, p.z * localScl.z);
            }
        }

        public Quaternion rotation
        {
            get { return parentT == null ? localRot : parentT.rotation * localRot; }
            set { localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }

        public Vector3 position
        {
            get { return parentT == null ? localPos : parentT.TransformPoint(localPos); }
            set { localPos = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }

        /// <summary>
        /// Scale is applied per axis from lossyScale, which multiplies the local scales without
        /// regard to rotation. This matches Unity only while scales are uniform or the rotations
        /// keep the axes aligned. With a non-uniformly scaled parent and a rotated child, Unity's
        /// matrices give other points.
        /// </summary>
        public Vector3 TransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            return position + rotation * new Vector3(p.x * s.x, p.y * s.y, p.z * s.z);
        }

        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 s = lossyScale;
            Vector3 l = Quaternion.Inverse(rotation) * (p - position);
            return new Vector3(Div(l.x, s.x), Div(l.y, s.y), Div(l.z, s.z));
        }

        public Vector3 InverseTransformVector(float x, float y, float z) { return InverseTransformVector(new Vector3(x, y, z)); }

        public Vector3 InverseTransformVector(Vector3 v)
        {
            Vector3 s = lossyScale;
            Vector3 l = Quaternion.Inverse(rotation) * v;
            return new Vector3(Div(l.x, s.x), Div(l.y, s.y), Div(l.z, s.z));
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 localEulerAngles { get { return localRot.eulerAngles; } set { localRot = Quaternion.Euler(value); } }
        public Vector3 forward
        {
            get { return rotation * Vector3.forward; }
            set { rotation = Quaternion.LookRotation(value); }
        }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }

        public void LookAt(Transform target) { LookAt(target.position); }

        public void LookAt(Vector3 worldPosition)
        {
            Vector3 d = worldPosition - position;
            if (d != Vector3.zero) rotation = Quaternion.LookRotation(d);
        }

        public void Rotate(Vector3 eulers) { localRot = localRot * Quaternion.Euler(eulers); }

        public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z)); }
    }
}
