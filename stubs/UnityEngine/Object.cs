// Stand-in for Unity's object model: Object (destroyed-equals-null, Instantiate's deep copy,
// Destroy, Find), ScriptableObject and the serialization attributes. No engine is rebuilt; the
// lifecycle it drives lives in Engine.cs.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)] public class SerializeField : Attribute { }
    [AttributeUsage(AttributeTargets.Field)] public class HeaderAttribute : Attribute { public HeaderAttribute(string header) { } }
    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute { public string fileName { get; set; } public string menuName { get; set; } public int order { get; set; } }

    public class Object
    {
        static int nextId;
        readonly int id = ++nextId;
        string objectName;
        internal bool destroyed;

        public string name
        {
            get => this is Component c && c.gameObject is not null ? c.gameObject.name : objectName ?? "";
            set { if (this is Component c && c.gameObject is not null) c.gameObject.name = value; else objectName = value; }
        }
        public int GetInstanceID() => id;

        static bool IsNull(Object o) => o is null || o.destroyed;
        public static bool operator ==(Object a, Object b) => IsNull(a) || IsNull(b) ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public static implicit operator bool(Object o) => !IsNull(o);
        public override bool Equals(object other) => other is Object o ? this == o : other is null && destroyed;
        public override int GetHashCode() => id;
        public override string ToString() => $"{name} ({GetType().FullName})";

        public static void Destroy(Object obj) => Engine.Destroy(obj, 0);
        public static void Destroy(Object obj, float t) => Engine.Destroy(obj, t);
        public static void DestroyImmediate(Object obj) => Engine.DestroyNow(obj);
        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            // Marks the root of the hierarchy, so passing a child keeps the whole hierarchy it
            // belongs to. Unity applies DontDestroyOnLoad only to root GameObjects and logs a
            // warning when given a child.
            if (go is not null) go.transform.root.gameObject.persistent = true;
        }

        public static T FindObjectOfType<T>() where T : Object => Live<T>().FirstOrDefault();
        public static T[] FindObjectsOfType<T>() where T : Object => Live<T>().ToArray();

        /// <summary>The active objects and components of the type, in creation order, found as they are asked for.</summary>
        internal static IEnumerable<T> Live<T>() where T : Object
        {
            foreach (GameObject go in Engine.Objects)
            {
                if (!go.activeInHierarchy) continue;
                if (go is T t) yield return t;
                foreach (Component c in go.components) if (c is T tc && !c.destroyed) yield return tc;
            }
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Clone(original, parent, null, null);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Clone(original, null, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Clone(original, parent, position, rotation);

        /// <summary>
        /// Deep copy of a GameObject hierarchy (or of a component's GameObject): serialized fields
        /// are copied, references into the copied hierarchy point at the copy, others stay.
        /// Awake/OnEnable run after the position is set, as the suspension ends.
        /// </summary>
        static Object Clone(Object original, Transform parent, Vector3? position, Quaternion? rotation)
        {
            if (original is null || original.destroyed) throw new ArgumentException("The Object you want to instantiate is null.");
            // A ScriptableObject is neither a GameObject nor a Component, so cloning one fails on
            // this cast with an InvalidCastException. Unity's Instantiate can copy a
            // ScriptableObject.
            GameObject source = original as GameObject ?? ((Component)original).gameObject;
            var map = new Dictionary<Object, Object>();
            using (Engine.Suspend())
            {
                GameObject root = CopyHierarchy(source, map);
                foreach (var pair in map)
                    if (pair.Key is Component from) CopyFields(from, (Component)pair.Value, map);
                root.name = source.name + "(Clone)";
                Transform t = root.transform;
                if (parent != null) t.SetParent(parent, false);
                if (position.HasValue) t.position = position.Value;
                if (rotation.HasValue) t.rotation = rotation.Value;
            }
            return map[original];
        }

        static GameObject CopyHierarchy(GameObject source, Dictionary<Object, Object> map)
        {
            var go = new GameObject(source.name) { layer = source.layer, tag = source.tag };
            go.activeSelfField = source.activeSelfField;
            map[source] = go;
            foreach (Component c in source.components)
            {
                if (c is Transform t)
                {
                    Transform nt = go.transform;
                    if (t is RectTransform && nt is not RectTransform) nt = go.AddComponent<RectTransform>();
                    nt.localPosition = t.localPosition; nt.localRotation = t.localRotation; nt.localScale = t.localScale;
                    map[t] = nt;
                    continue;
                }
                if (c.destroyed) continue;
                map[c] = go.AddComponent(c.GetType());
            }
            foreach (Transform child in source.transform.Children)
                CopyHierarchy(child.gameObject, map).transform.SetParent(go.transform, false);
            return go;
        }

        static readonly Type[] engineBases = { typeof(Object), typeof(Component), typeof(Behaviour), typeof(MonoBehaviour), typeof(ScriptableObject) };

        internal static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
        {
            if (from is Behaviour bf) ((Behaviour)to).enabledField = bf.enabledField;
            bool engineType = from.GetType().Assembly == typeof(Object).Assembly;
            for (Type t = from.GetType(); t != null && !engineBases.Contains(t); t = t.BaseType)
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute))) continue;
                    if (!engineType && !((f.IsPublic || f.IsDefined(typeof(SerializeField))) && IsSerializable(f.FieldType))) continue;
                    f.SetValue(to, CopyValue(f.GetValue(from), map));
                }
        }

        static bool IsSerializable(Type t)
        {
            if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
            if (t.IsArray) return IsSerializable(t.GetElementType());
            if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
            if (t.Assembly == typeof(Object).Assembly && !t.IsInterface) return true;
            return t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && t.Namespace?.StartsWith("System") != true;
        }

        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            switch (value)
            {
                // A null field stays null in the copy. Unity's serializer instead gives a null
                // field of a [Serializable] class type a new default instance when it copies the
                // object.
                case null: return null;
                case Object o: return map.TryGetValue(o, out Object mapped) ? mapped : o;
                case string: return value;
                case Array a:
                    var na = Array.CreateInstance(a.GetType().GetElementType(), a.Length);
                    for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
                    return na;
                case IList l when value.GetType().IsGenericType && value.GetType().GetGenericTypeDefinition() == typeof(List<>):
                    var nl = (IList)Activator.CreateInstance(value.GetType());
                    foreach (object item in l) nl.Add(CopyValue(item, map));
                    return nl;
            }
            Type type = value.GetType();
            if (type.IsValueType || type.Assembly == typeof(Object).Assembly || !type.IsDefined(typeof(SerializableAttribute), false)) return value;
            object copy = Activator.CreateInstance(type, true);
            foreach (FieldInfo f in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
                if (!f.IsDefined(typeof(NonSerializedAttribute))) f.SetValue(copy, CopyValue(f.GetValue(value), map));
            return copy;
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject => (T)CreateInstance(typeof(T));
        public static ScriptableObject CreateInstance(Type type)
        {
            var so = (ScriptableObject)Activator.CreateInstance(type, true);
            Engine.SendMessage(so, "Awake");
            Engine.SendMessage(so, "OnEnable");
            return so;
        }
    }
}
