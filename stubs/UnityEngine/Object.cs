/*
 * Stand-in for Unity's object model (UnityEngine.Object, GameObject, Component, Behaviour,
 * MonoBehaviour). It is no engine: it keeps the objects, their hierarchy and components, and runs
 * the scripts' messages by name through PlayerLoop. A destroyed object compares equal to null.
 */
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
        string objectName = "";

        public virtual string name { get => objectName; set => objectName = value; }
        public HideFlags hideFlags { get; set; }

        static bool Dead(Object o) => ReferenceEquals(o, null) || o.destroyed;
        public static implicit operator bool(Object o) => !Dead(o);
        public static bool operator ==(Object a, Object b) => Dead(a) || Dead(b) ? Dead(a) && Dead(b) : ReferenceEquals(a, b);
        public static bool operator !=(Object a, Object b) => !(a == b);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && Dead(this);
        public override int GetHashCode() => base.GetHashCode();
        public override string ToString() => name;

        public static T Instantiate<T>(T original) where T : Object => (T)Cloner.Clone(original);
        public static void Destroy(Object obj) => PlayerLoop.Destroy(obj, false);
        public static void DestroyImmediate(Object obj) => PlayerLoop.Destroy(obj, true);
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal bool activeSelfField = true;
        public string tag = "Untagged";
        public int layer;
        public Transform transform { get; }

        public GameObject() : this("New Game Object") { }

        public GameObject(string name, params Type[] components)
        {
            this.name = name;
            transform = components.Contains(typeof(RectTransform)) ? new RectTransform() : new Transform();
            transform.go = this;
            this.components.Add(transform);
            PlayerLoop.objects.Add(this);
            foreach (var type in components.Where(t => t != typeof(RectTransform)))
                AddComponent(type);
        }

        public bool activeSelf => activeSelfField;
        public bool activeInHierarchy => activeSelfField && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);

        public void SetActive(bool value)
        {
            if (value == activeSelfField) return;
            activeSelfField = value;
            PlayerLoop.Refresh(this);
        }

        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type type)
        {
            var component = (Component)Activator.CreateInstance(type);
            component.go = this;
            components.Add(component);
            PlayerLoop.Refresh(component);
            return component;
        }

        public T GetComponent<T>() => (T)(object)components.FirstOrDefault(c => c is T && !c.destroyed);
        public T[] GetComponents<T>() => components.Where(c => !c.destroyed).OfType<T>().ToArray();

        public static GameObject Find(string name) =>
            PlayerLoop.objects.FirstOrDefault(o => o.name == name && o.activeInHierarchy);

        /// <summary>Calls the method of that name, public or not, on each script of this object, if it is active.</summary>
        public void SendMessage(string methodName, object value = null)
        {
            if (!activeInHierarchy) return;
            foreach (var script in GetComponents<MonoBehaviour>())
                PlayerLoop.Send(script, methodName, value == null ? new object[0] : new[] { value });
        }
    }

    public class Component : Object
    {
        internal GameObject go;
        internal bool awoken, on, started;

        public GameObject gameObject => go;
        public Transform transform => go.transform;
        public string tag { get => go.tag; set => go.tag = value; }
        public override string name { get => go.name; set => go.name = value; }
        public T GetComponent<T>() => go.GetComponent<T>();
    }

    public class Behaviour : Component
    {
        bool enabledField = true;

        public bool enabled
        {
            get => enabledField;
            set
            {
                if (enabledField == value) return;
                enabledField = value;
                PlayerLoop.Refresh(this);
            }
        }
    }

    public class MonoBehaviour : Behaviour
    {
        /// <summary>Calls the method, public or not, after that many seconds of scaled time.</summary>
        public void Invoke(string methodName, float time) =>
            PlayerLoop.invokes.Add(new PlayerLoop.Call { owner = this, method = methodName, due = Time.time + time });

        /// <summary>Runs to the first yield now, then one step a frame (`yield return null` waits a frame).</summary>
        public void StartCoroutine(IEnumerator routine)
        {
            var call = new PlayerLoop.Call { owner = this, routine = routine, due = Time.frameCount };
            if (PlayerLoop.Step(call)) PlayerLoop.coroutines.Add(call);
        }
    }

    /// <summary>Instantiate: copies a hierarchy with its components and points inner references at the copies.</summary>
    static class Cloner
    {
        internal static Object Clone(Object original)
        {
            var source = original as GameObject ?? (original as Component)?.gameObject;
            if (source == null) throw new NotSupportedException("Instantiate of a " + original.GetType().Name);
            var map = new Dictionary<Object, Object>();
            GameObject copy;
            PlayerLoop.suspended++;
            try
            {
                copy = Copy(source.transform, map).gameObject;
                copy.name = source.name + "(Clone)";
                foreach (var pair in map.ToList())
                    if (pair.Key is Component c && !(c is Transform))
                        CopyFields(c, (Component)pair.Value, map);
            }
            finally { PlayerLoop.suspended--; }
            PlayerLoop.Refresh(copy);
            return original is Component component ? map[component] : copy;
        }

        static Transform Copy(Transform from, Dictionary<Object, Object> map)
        {
            var source = from.gameObject;
            var copy = new GameObject(source.name, from is RectTransform ? new[] { typeof(RectTransform) } : new Type[0])
            {
                tag = source.tag, layer = source.layer, activeSelfField = source.activeSelf
            };
            map[source] = copy;
            map[from] = copy.transform;
            copy.transform.localPosition = from.localPosition;
            copy.transform.localRotation = from.localRotation;
            copy.transform.localScale = from.localScale;
            if (from is RectTransform rect) ((RectTransform)copy.transform).sizeDelta = rect.sizeDelta;
            foreach (var c in source.components.Where(c => !(c is Transform)))
                map[c] = copy.AddComponent(c.GetType());
            foreach (var child in from.children)
                Copy(child, map).SetParentRaw(copy.transform);
            return copy.transform;
        }

        // As Unity serializes: a script's public and [SerializeField] fields; all of an engine component's own state.
        static void CopyFields(Component from, Component to, Dictionary<Object, Object> map)
        {
            for (var type = from.GetType(); type != typeof(Component); type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engine = type.Assembly == typeof(Object).Assembly;
                    if (field.IsInitOnly || field.IsDefined(typeof(NonSerializedAttribute), false)) continue;
                    if (!engine && !field.IsPublic && !field.IsDefined(typeof(SerializeField), false)) continue;
                    var value = field.GetValue(from);
                    if (value is Object o) value = map.TryGetValue(o, out var mapped) ? mapped : o;
                    else if (value is Array array)
                    {
                        var clone = (Array)array.Clone();
                        for (int i = 0; i < clone.Length; i++)
                            if (clone.GetValue(i) is Object e && map.TryGetValue(e, out var mappedElement))
                                clone.SetValue(mappedElement, i);
                        value = clone;
                    }
                    else if (engine && value != null && !(value is string) && !field.FieldType.IsValueType) continue;
                    field.SetValue(to, value);
                }
            Deserialized(to);
        }

        /// <summary>As Unity's serializer leaves them: a script's serialized string fields are "" rather than null.</summary>
        internal static void Deserialized(Component script)
        {
            for (var type = script.GetType(); type.Assembly != typeof(Object).Assembly; type = type.BaseType)
                foreach (var field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    if (field.FieldType == typeof(string) && (field.IsPublic || field.IsDefined(typeof(SerializeField), false)) && field.GetValue(script) == null)
                        field.SetValue(script, "");
        }
    }
}
