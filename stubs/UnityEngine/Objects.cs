// Stand-in for the Unity engine (UnityEngine.dll): objects, game objects, components and transforms.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class SerializeField : Attribute
    {
    }

    public sealed class HideInInspector : Attribute
    {
    }

    public sealed class ExecuteInEditMode : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Class, AllowMultiple = true)]
    public sealed class RequireComponent : Attribute
    {
        internal readonly Type m_type;

        public RequireComponent(Type requiredComponent)
        {
            m_type = requiredComponent;
        }
    }

    public enum SendMessageOptions
    {
        RequireReceiver = 0,
        DontRequireReceiver = 1,
    }

    public class Object
    {
        private string m_name = "";
        internal bool m_destroyed;

        public string name
        {
            get { return GetName(); }
            set { SetName(value); }
        }

        internal virtual string GetName()
        {
            return m_name;
        }

        internal virtual void SetName(string value)
        {
            m_name = value;
        }

        internal Object ShallowCopy()
        {
            return (Object)MemberwiseClone();
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            Engine.ScheduleDestroy(obj, t);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if ((object)go != null)
            {
                go.m_keepOnLoad = true;
            }
        }

        public static Object Instantiate(Object original)
        {
            return Engine.Clone(original, false, Vector3.zero, Quaternion.identity);
        }

        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation)
        {
            return Engine.Clone(original, true, position, rotation);
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            List<Object> found = new List<Object>();
            foreach (GameObject go in Engine.m_objects)
            {
                if (go.m_destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                if (type.IsInstanceOfType(go))
                {
                    found.Add(go);
                }
                foreach (Component c in go.m_components)
                {
                    if (type.IsInstanceOfType(c))
                    {
                        found.Add(c);
                    }
                }
            }
            return found.ToArray();
        }

        private static bool Exists(Object o)
        {
            return (object)o != null && !o.m_destroyed;
        }

        public static implicit operator bool(Object exists)
        {
            return Exists(exists);
        }

        public static bool operator ==(Object x, Object y)
        {
            bool xNull = !Exists(x);
            bool yNull = !Exists(y);
            if (xNull || yNull)
            {
                return xNull && yNull;
            }
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && m_destroyed;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public override string ToString()
        {
            return name + " (" + GetType().FullName + ")";
        }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> m_components = new List<Component>();
        internal bool m_activeSelf = true;
        internal bool m_keepOnLoad;
        private readonly Transform m_transform;

        public GameObject(string name)
        {
            this.name = name;
            m_transform = new Transform();
            m_transform.m_gameObject = this;
            m_components.Add(m_transform);
            Engine.m_objects.Add(this);
        }

        public Transform transform
        {
            get { return m_transform; }
        }

        public int layer { get; set; }

        public string tag { get; set; } = "Untagged";

        public bool activeSelf
        {
            get { return m_activeSelf; }
        }

        public bool activeInHierarchy
        {
            get { return m_activeSelf && (m_transform.m_parent == null || m_transform.m_parent.m_gameObject.activeInHierarchy); }
        }

        public void SetActive(bool value)
        {
            if (m_activeSelf != value)
            {
                m_activeSelf = value;
                Engine.Refresh(this);
            }
        }

        /// <summary>
        /// Unity follows a name that contains a slash as a path through the hierarchy. This stub
        /// compares the whole string with each object's own name and returns the first active,
        /// undestroyed match in the order of Engine.m_objects.
        /// </summary>
        public static GameObject Find(string name)
        {
            foreach (GameObject go in Engine.m_objects)
            {
                if (!go.m_destroyed && go.activeInHierarchy && go.name == name)
                {
                    return go;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)Engine.AddComponent(this, typeof(T));
        }

        internal Component GetComponent(Type type)
        {
            foreach (Component c in m_components)
            {
                if (type.IsInstanceOfType(c))
                {
                    return c;
                }
            }
            return null;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public T[] GetComponents<T>() where T : Component
        {
            List<T> result = new List<T>();
            foreach (Component c in m_components)
            {
                if (c is T t)
                {
                    result.Add(t);
                }
            }
            return result.ToArray();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T[] found = GetComponentsInChildren<T>();
            return found.Length > 0 ? found[0] : null;
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            List<T> result = new List<T>();
            foreach (GameObject go in Tree())
            {
                if (includeInactive || go.activeInHierarchy)
                {
                    result.AddRange(go.GetComponents<T>());
                }
            }
            return result.ToArray();
        }

        public void SendMessage(string methodName, SendMessageOptions options)
        {
            SendMessage(methodName, null, options);
        }

        public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            if (!Receive(methodName, value) && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("SendMessage " + methodName + " has no receiver!");
            }
        }

        public void BroadcastMessage(string methodName, SendMessageOptions options)
        {
            BroadcastMessage(methodName, null, options);
        }

        public void BroadcastMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
        {
            bool received = false;
            foreach (GameObject go in Tree())
            {
                if (go.activeInHierarchy)
                {
                    received |= go.Receive(methodName, value);
                }
            }
            if (!received && options == SendMessageOptions.RequireReceiver)
            {
                Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
            }
        }

        private bool Receive(string methodName, object value)
        {
            bool received = false;
            foreach (Component c in m_components.ToArray())
            {
                if (c is MonoBehaviour mb)
                {
                    received |= Engine.CallMessage(mb, methodName, value);
                }
            }
            return received;
        }

        internal List<GameObject> Tree()
        {
            List<GameObject> result = new List<GameObject>();
            Collect(result);
            return result;
        }

        private void Collect(List<GameObject> result)
        {
            result.Add(this);
            foreach (Transform child in m_transform.m_children)
            {
                child.m_gameObject.Collect(result);
            }
        }
    }

    public class Component : Object
    {
        internal GameObject m_gameObject;

        public GameObject gameObject
        {
            get { return m_gameObject; }
        }

        public Transform transform
        {
            get { return m_gameObject.transform; }
        }

        public string tag
        {
            get { return m_gameObject.tag; }
            set { m_gameObject.tag = value; }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public ParticleSystem particleSystem
        {
            get { return GetComponent<ParticleSystem>(); }
        }

        internal override string GetName()
        {
            return (object)m_gameObject != null ? m_gameObject.name : base.GetName();
        }

        internal override void SetName(string value)
        {
            m_gameObject.name = value;
        }

        public T GetComponent<T>() where T : Component
        {
            return m_gameObject.GetComponent<T>();
        }

        public T[] GetComponents<T>() where T : Component
        {
            return m_gameObject.GetComponents<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return m_gameObject.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return m_gameObject.GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            return m_gameObject.GetComponentsInChildren<T>(includeInactive);
        }
    }

    public class Behaviour : Component
    {
        internal bool m_enabled = true;

        public bool enabled
        {
            get { return m_enabled; }
            set
            {
                m_enabled = value;
                if (this is MonoBehaviour mb)
                {
                    Engine.UpdateState(mb);
                }
            }
        }
    }

    public class Transform : Component, IEnumerable
    {
        internal Transform m_parent;
        internal readonly List<Transform> m_children = new List<Transform>();
        internal Vector3 m_localPosition;
        internal Vector3 m_localEuler;
        internal Vector3 m_localScale = Vector3.one;

        internal Transform()
        {
        }

        public Vector3 localPosition
        {
            get { return m_localPosition; }
            set { m_localPosition = value; }
        }

        public Vector3 position
        {
            // World position here is only the sum of local positions up the parent chain, so the
            // parent's rotation and scale are ignored. Unity transforms the local position by
            // them. For example, a child at (1,0,0) under a parent at (5,0,0) that is turned 90
            // degrees about y reports (6,0,0) here.
            get { return m_parent == null ? m_localPosition : m_parent.position + m_localPosition; }
            set { m_localPosition = m_parent == null ? value : value - m_parent.position; }
        }

        public Vector3 localEulerAngles
        {
            get { return m_localEuler; }
            set { m_localEuler = new Vector3(Angle(value.x), Angle(value.y), Angle(value.z)); }
        }

        public Vector3 eulerAngles
        {
            // World Euler angles are the per-axis sum of parent and local angles, wrapped into [0,
            // 360). Unity composes the two rotations as quaternions, so the results differ except
            // in simple cases such as both turning only about y.
            get { return m_parent == null ? m_localEuler : Normalized(m_parent.eulerAngles + m_localEuler); }
            set { localEulerAngles = m_parent == null ? value : value - m_parent.eulerAngles; }
        }

        public Quaternion localRotation
        {
            get { return Quaternion.FromEuler(m_localEuler); }
            set { localEulerAngles = value.ToEuler(); }
        }

        public Quaternion rotation
        {
            get { return Quaternion.FromEuler(eulerAngles); }
            set { eulerAngles = value.ToEuler(); }
        }

        public Vector3 localScale
        {
            get { return m_localScale; }
            set { m_localScale = value; }
        }

        public Vector3 forward
        {
            get { return rotation.Rotate(Vector3.forward); }
        }

        public Vector3 up
        {
            get { return rotation.Rotate(new Vector3(0f, 1f, 0f)); }
        }

        public Transform parent
        {
            get { return m_parent; }
            set
            {
                if (ReferenceEquals(value, m_parent))
                {
                    return;
                }
                Vector3 worldPosition = position;
                Vector3 worldEuler = eulerAngles;
                m_parent?.m_children.Remove(this);
                m_parent = value;
                m_parent?.m_children.Add(this);
                position = worldPosition;
                eulerAngles = worldEuler;
                Engine.Refresh(m_gameObject);
            }
        }

        public int childCount
        {
            get { return m_children.Count; }
        }

        public Transform GetChild(int index)
        {
            return m_children[index];
        }

        public Transform Find(string name)
        {
            Transform current = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform child in current.m_children)
                {
                    if (child.name == part)
                    {
                        next = child;
                        break;
                    }
                }
                if (next == null)
                {
                    return null;
                }
                current = next;
            }
            return current;
        }

        public void Rotate(Vector3 eulerAngles)
        {
            localEulerAngles = m_localEuler + eulerAngles;
        }

        /// <summary>
        /// Unity turns the transform by angle degrees about the given axis. This stub instead adds
        /// the unit axis times angle to the local Euler angles, which in general is not the same
        /// rotation.
        /// </summary>
        public void Rotate(Vector3 axis, float angle)
        {
            float length = (float)Math.Sqrt(axis.x * axis.x + axis.y * axis.y + axis.z * axis.z);
            if (length > 0f)
            {
                Rotate(axis * (angle / length));
            }
        }

        public IEnumerator GetEnumerator()
        {
            return m_children.ToArray().GetEnumerator();
        }

        private static float Angle(float degrees)
        {
            degrees %= 360f;
            return degrees < 0f ? degrees + 360f : degrees;
        }

        private static Vector3 Normalized(Vector3 euler)
        {
            return new Vector3(Angle(euler.x), Angle(euler.y), Angle(euler.z));
        }
    }
}
