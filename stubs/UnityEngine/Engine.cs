// Stand-in for the Unity engine (UnityEngine.dll): the frame loop, life cycle, coroutines and the host side (Engine).
// Host side: Tick runs a frame, first loading the levels requested before it; mouse and key presses; PressGUIButton(text)
// clicks the immediate-mode GUI button with that text in the next frame's OnGUI (GUI.Button returns true for it);
// several calls click several buttons then.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class MonoBehaviour : Behaviour
    {
        internal bool m_awoken;
        internal bool m_started;
        internal bool m_live;

        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null)
            {
                Debug.LogError("Coroutine couldn't be started: the routine is null.");
                return null;
            }
            if (m_destroyed || !m_gameObject.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the game object '" + name + "' is inactive!");
                return null;
            }
            Coroutine coroutine = new Coroutine(this, routine);
            Engine.m_coroutines.Add(coroutine);
            coroutine.Step();
            return coroutine;
        }

        public void Invoke(string methodName, float time)
        {
            Engine.m_invokes.Add(new Engine.Invocation { m_owner = this, m_method = methodName, m_time = Time.m_time + time });
        }

        public void CancelInvoke(string methodName)
        {
            Engine.m_invokes.RemoveAll(i => ReferenceEquals(i.m_owner, this) && i.m_method == methodName);
        }
    }

    public class YieldInstruction
    {
    }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float m_seconds;

        public WaitForSeconds(float seconds)
        {
            m_seconds = seconds;
        }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal readonly MonoBehaviour m_owner;
        internal bool m_done;
        private readonly Stack<IEnumerator> m_stack = new Stack<IEnumerator>();
        private Coroutine m_waitFor;
        private Coroutine m_waiter;
        private double m_resumeTime;
        internal int m_lastFrame;

        internal Coroutine(MonoBehaviour owner, IEnumerator routine)
        {
            m_owner = owner;
            m_stack.Push(routine);
        }

        internal void Step()
        {
            m_lastFrame = Time.frameCount;
            if (m_done || (m_waitFor != null && !m_waitFor.m_done) || Time.m_time + 1e-6 < m_resumeTime)
            {
                return;
            }
            m_waitFor = null;
            while (!m_done)
            {
                IEnumerator top = m_stack.Peek();
                bool more;
                try
                {
                    more = top.MoveNext();
                }
                catch (Exception e)
                {
                    Debug.LogException(e);
                    m_done = true;
                    return;
                }
                if (!more)
                {
                    m_stack.Pop();
                    m_done = m_stack.Count == 0;
                    if (m_done && m_waiter != null)
                    {
                        m_waiter.Step();
                    }
                    continue;
                }
                object current = top.Current;
                if (current is IEnumerator nested)
                {
                    m_stack.Push(nested);
                    continue;
                }
                if (current is WaitForSeconds wait)
                {
                    m_resumeTime = Time.m_time + wait.m_seconds;
                }
                else if (current is Coroutine other && !other.m_done)
                {
                    m_waitFor = other;
                    other.m_waiter = this;
                }
                return;
            }
        }
    }

    public static class Engine
    {
        internal sealed class Invocation
        {
            internal MonoBehaviour m_owner;
            internal string m_method;
            internal double m_time;
        }

        internal static readonly List<GameObject> m_objects = new List<GameObject>();
        internal static readonly List<MonoBehaviour> m_behaviours = new List<MonoBehaviour>();
        internal static readonly List<Coroutine> m_coroutines = new List<Coroutine>();
        internal static readonly List<Invocation> m_invokes = new List<Invocation>();
        private static readonly List<KeyValuePair<Object, double>> m_destroys = new List<KeyValuePair<Object, double>>();
        private static readonly List<KeyValuePair<string, bool>> m_levels = new List<KeyValuePair<string, bool>>();
        internal static readonly HashSet<string> m_guiPressed = new HashSet<string>();
        private static readonly Dictionary<(Type, string), MethodInfo> m_methods = new Dictionary<(Type, string), MethodInfo>();
        private const BindingFlags DeclaredInstance = BindingFlags.DeclaredOnly | BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static List<string> LoadedLevels { get; } = new List<string>();

        public static event Action<string, bool> LevelLoaded;

        public static void Tick(float deltaTime)
        {
            LoadLevels();
            Time.Advance(deltaTime);
            Input.BeginFrame();
            MonoBehaviour[] behaviours = m_behaviours.ToArray();
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb.m_live && !mb.m_started)
                {
                    mb.m_started = true;
                    // A Start that returns an IEnumerator is only called here, and the returned
                    // enumerator is dropped, not stepped; Unity runs such a Start as a coroutine.
                    Call(mb, "Start");
                }
            }
            CallEach(behaviours, "Update");
            foreach (Invocation invocation in m_invokes.ToArray())
            {
                if (invocation.m_time <= Time.m_time + 1e-6 && m_invokes.Remove(invocation) && !invocation.m_owner.m_destroyed)
                {
                    Call(invocation.m_owner, invocation.m_method);
                }
            }
            foreach (Coroutine coroutine in m_coroutines.ToArray())
            {
                if (coroutine.m_lastFrame != Time.frameCount)
                {
                    coroutine.Step();
                }
            }
            m_coroutines.RemoveAll(c => c.m_done);
            CallEach(behaviours, "LateUpdate");
            RunDestroys();
            // OnGUI runs once per frame here; Unity calls it several times a frame, once for each
            // GUI event such as layout and repaint.
            CallEach(behaviours, "OnGUI");
            m_guiPressed.Clear();
            Input.EndFrame();
        }

        public static void PressGUIButton(string text)
        {
            m_guiPressed.Add(text);
        }

        public static void PressMouseButton(int button)
        {
            PressKey(KeyCode.Mouse0 + button);
        }

        public static void ReleaseMouseButton(int button)
        {
            ReleaseKey(KeyCode.Mouse0 + button);
        }

        public static void PressKey(KeyCode key)
        {
            if (Input.m_held.Add(key))
            {
                Input.m_pendingDown.Add(key);
            }
        }

        public static void ReleaseKey(KeyCode key)
        {
            if (Input.m_held.Remove(key))
            {
                Input.m_pendingUp.Add(key);
            }
        }

        internal static void RequestLevel(string name, bool additive)
        {
            LoadedLevels.Add(name);
            m_levels.Add(new KeyValuePair<string, bool>(name, additive));
        }

        /// <summary>Brings in the levels requested in the last frame: LoadLevel first destroys what is not kept on load; what a level destroys in its Awake goes before its first Update.</summary>
        private static void LoadLevels()
        {
            KeyValuePair<string, bool>[] levels = m_levels.ToArray();
            m_levels.Clear();
            foreach (KeyValuePair<string, bool> level in levels)
            {
                if (!level.Value)
                {
                    foreach (GameObject go in m_objects.ToArray())
                    {
                        if (go.transform.m_parent == null && !go.m_keepOnLoad)
                        {
                            Object.Destroy(go);
                        }
                    }
                    RunDestroys();
                }
                LevelLoaded?.Invoke(level.Key, level.Value);
                RunDestroys();
            }
        }

        private static void CallEach(MonoBehaviour[] behaviours, string method)
        {
            foreach (MonoBehaviour mb in behaviours)
            {
                if (mb.m_live && mb.m_started)
                {
                    Call(mb, method);
                }
            }
        }

        private static MethodInfo FindMethod(Type type, string name, bool withArgument)
        {
            for (Type t = type; t != typeof(MonoBehaviour) && t != null; t = t.BaseType)
            {
                foreach (MethodInfo m in t.GetMethods(DeclaredInstance))
                {
                    if (m.Name == name && (m.GetParameters().Length == 0 || (withArgument && m.GetParameters().Length == 1)))
                    {
                        return m;
                    }
                }
            }
            return null;
        }

        private static void Invoke(MonoBehaviour mb, MethodInfo method, object value)
        {
            try
            {
                object[] args = method.GetParameters().Length == 1 ? new[] { value } : null;
                method.Invoke(mb, BindingFlags.DoNotWrapExceptions, null, args, null);
            }
            catch (Exception e)
            {
                Debug.LogException(e);
            }
        }

        internal static void Call(MonoBehaviour mb, string name)
        {
            Type type = mb.GetType();
            if (!m_methods.TryGetValue((type, name), out MethodInfo method))
            {
                method = FindMethod(type, name, false);
                m_methods[(type, name)] = method;
            }
            if (method != null)
            {
                Invoke(mb, method, null);
            }
        }

        internal static bool CallMessage(MonoBehaviour mb, string name, object value)
        {
            MethodInfo method = FindMethod(mb.GetType(), name, true);
            if (method != null)
            {
                Invoke(mb, method, value);
            }
            return method != null;
        }

        internal static void UpdateState(MonoBehaviour mb)
        {
            if (mb.m_destroyed)
            {
                return;
            }
            GameObject go = mb.gameObject;
            if (!mb.m_awoken && go.activeInHierarchy)
            {
                mb.m_awoken = true;
                Call(mb, "Awake");
            }
            bool live = mb.m_awoken && mb.m_enabled && go.activeInHierarchy && !mb.m_destroyed;
            if (live == mb.m_live)
            {
                return;
            }
            mb.m_live = live;
            if (live)
            {
                Call(mb, "OnEnable");
                return;
            }
            Call(mb, "OnDisable");
            if (!go.activeInHierarchy)
            {
                StopCoroutines(mb);
            }
        }

        internal static void Refresh(GameObject root)
        {
            foreach (GameObject go in root.Tree())
            {
                foreach (Component c in go.m_components.ToArray())
                {
                    if (c is MonoBehaviour mb)
                    {
                        UpdateState(mb);
                    }
                }
            }
        }

        private static void StopCoroutines(MonoBehaviour mb)
        {
            foreach (Coroutine coroutine in m_coroutines)
            {
                if (ReferenceEquals(coroutine.m_owner, mb))
                {
                    coroutine.m_done = true;
                }
            }
        }

        internal static Component AddComponent(GameObject go, Type type)
        {
            foreach (RequireComponent required in type.GetCustomAttributes(typeof(RequireComponent), true))
            {
                if (go.GetComponent(required.m_type) == null)
                {
                    AddComponent(go, required.m_type);
                }
            }
            Component component = (Component)Activator.CreateInstance(type, true);
            component.m_gameObject = go;
            go.m_components.Add(component);
            if (component is MonoBehaviour mb)
            {
                FillSerializedDefaults(mb, type, 0);
                m_behaviours.Add(mb);
                UpdateState(mb);
            }
            return component;
        }

        private static bool IsEngineBase(Type type)
        {
            return type == typeof(MonoBehaviour) || type == typeof(Behaviour) || type == typeof(Component) || type == typeof(Object) || type == typeof(object);
        }

        private static bool IsSerializableClass(Type type)
        {
            return type.IsClass && !type.IsAbstract && !type.IsGenericType && type.IsDefined(typeof(SerializableAttribute), false)
                && !typeof(Object).IsAssignableFrom(type) && !typeof(Delegate).IsAssignableFrom(type) && type.Assembly != typeof(object).Assembly;
        }

        private static void FillSerializedDefaults(object target, Type type, int depth)
        {
            for (Type t = type; !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(DeclaredInstance))
                {
                    if ((!field.IsPublic && !field.IsDefined(typeof(SerializeField), false)) || field.IsDefined(typeof(NonSerializedAttribute), false) || field.IsInitOnly)
                    {
                        continue;
                    }
                    object value = field.GetValue(target);
                    if (value == null)
                    {
                        value = NewEmpty(field.FieldType);
                        field.SetValue(target, value);
                    }
                    if (value != null && depth < 7 && IsSerializableClass(value.GetType()))
                    {
                        FillSerializedDefaults(value, value.GetType(), depth + 1);
                    }
                }
            }
        }

        private static object NewEmpty(Type type)
        {
            if (type == typeof(string))
            {
                return "";
            }
            if (type.IsArray)
            {
                return Array.CreateInstance(type.GetElementType(), 0);
            }
            if ((type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
                || (IsSerializableClass(type) && type.GetConstructor(Type.EmptyTypes) != null))
            {
                return Activator.CreateInstance(type);
            }
            return null;
        }

        internal static void ScheduleDestroy(Object obj, float delay)
        {
            if ((object)obj != null && !obj.m_destroyed)
            {
                m_destroys.Add(new KeyValuePair<Object, double>(obj, Time.m_time + delay));
            }
        }

        private static void RunDestroys()
        {
            List<Object> due = new List<Object>();
            m_destroys.RemoveAll(d =>
            {
                bool now = d.Value <= Time.m_time + 1e-6;
                if (now)
                {
                    due.Add(d.Key);
                }
                return now;
            });
            foreach (Object obj in due)
            {
                DestroyNow(obj);
            }
            m_behaviours.RemoveAll(b => b.m_destroyed);
            m_objects.RemoveAll(o => o.m_destroyed);
            m_invokes.RemoveAll(i => i.m_owner.m_destroyed);
        }

        private static void DestroyNow(Object obj)
        {
            if (obj.m_destroyed)
            {
                return;
            }
            if (obj is Transform)
            {
                Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. Destroy the game object instead.");
                return;
            }
            List<Component> components = new List<Component>();
            List<GameObject> objects = new List<GameObject>();
            if (obj is GameObject root)
            {
                objects = root.Tree();
                foreach (GameObject go in objects)
                {
                    components.AddRange(go.m_components);
                }
                root.transform.m_parent?.m_children.Remove(root.transform);
            }
            else if (obj is Component single)
            {
                components.Add(single);
                single.m_gameObject.m_components.Remove(single);
            }
            foreach (Component c in components)
            {
                if (c is MonoBehaviour mb && mb.m_live)
                {
                    mb.m_live = false;
                    Call(mb, "OnDisable");
                }
            }
            foreach (Component c in components)
            {
                if (c is MonoBehaviour mb)
                {
                    if (mb.m_awoken)
                    {
                        Call(mb, "OnDestroy");
                    }
                    StopCoroutines(mb);
                }
                c.m_destroyed = true;
            }
            foreach (GameObject go in objects)
            {
                go.m_destroyed = true;
            }
            obj.m_destroyed = true;
        }

        internal static Object Clone(Object original, bool place, Vector3 position, Quaternion rotation)
        {
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            if ((object)source == null)
            {
                Object copy = original.ShallowCopy();
                copy.name = original.name + "(Clone)";
                return copy;
            }
            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CreateCopy(source, null, map);
            foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
            {
                if (pair.Key is Component from && !(from is Transform))
                {
                    CopyFields(from, pair.Value, from.GetType(), map);
                    if (from is Behaviour behaviour)
                    {
                        ((Behaviour)pair.Value).m_enabled = behaviour.m_enabled;
                    }
                }
            }
            root.name = source.name + "(Clone)";
            root.transform.m_localPosition = place ? position : source.transform.position;
            root.transform.localEulerAngles = place ? rotation.ToEuler() : source.transform.eulerAngles;
            root.m_activeSelf = source.m_activeSelf;
            Refresh(root);
            return (Object)map[original];
        }

        private static GameObject CreateCopy(GameObject source, Transform parent, Dictionary<object, object> map)
        {
            GameObject copy = new GameObject(source.name);
            copy.tag = source.tag;
            copy.layer = source.layer;
            copy.m_activeSelf = parent != null && source.m_activeSelf;
            Transform from = source.transform;
            Transform to = copy.transform;
            to.m_parent = parent;
            parent?.m_children.Add(to);
            to.m_localPosition = from.m_localPosition;
            to.m_localEuler = from.m_localEuler;
            to.m_localScale = from.m_localScale;
            map[source] = copy;
            map[from] = to;
            foreach (Component c in source.m_components)
            {
                if (c is Transform)
                {
                    continue;
                }
                Component clone = (Component)Activator.CreateInstance(c.GetType(), true);
                clone.m_gameObject = copy;
                copy.m_components.Add(clone);
                map[c] = clone;
                if (clone is MonoBehaviour mb)
                {
                    m_behaviours.Add(mb);
                }
            }
            foreach (Transform child in from.m_children)
            {
                CreateCopy(child.m_gameObject, to, map);
            }
            return copy;
        }

        private static void CopyFields(object from, object to, Type type, Dictionary<object, object> map)
        {
            for (Type t = type; !IsEngineBase(t); t = t.BaseType)
            {
                foreach (FieldInfo field in t.GetFields(DeclaredInstance))
                {
                    // Every declared field is copied here, private and non-serialized ones too;
                    // Unity's Instantiate copies only serialized fields and leaves the others at
                    // their initial values.
                    field.SetValue(to, CloneValue(field.GetValue(from), map));
                }
            }
        }

        private static object CloneValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsValueType)
            {
                return value;
            }
            if (map.TryGetValue(value, out object mapped))
            {
                return mapped;
            }
            Type type = value.GetType();
            if (value is Array array)
            {
                Array copy = Array.CreateInstance(type.GetElementType(), array.Length);
                for (int i = 0; i < array.Length; i++)
                {
                    copy.SetValue(CloneValue(array.GetValue(i), map), i);
                }
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in (IList)value)
                {
                    copy.Add(CloneValue(item, map));
                }
                return copy;
            }
            if (IsSerializableClass(type))
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                // Recording the copy before filling it makes two fields that share one instance
                // also share its one copy; Unity's serializer gives each such field its own copy.
                map[value] = copy;
                CopyFields(value, copy, type, map);
                return copy;
            }
            return value;
        }
    }
}
