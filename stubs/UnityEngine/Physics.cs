// Stand-in for the Unity engine (UnityEngine.dll): camera, rays, colliders and renderers (orthographic x/y picking only).
using System;

namespace UnityEngine
{
    public sealed class Camera : Behaviour
    {
        public float orthographicSize { get; set; } = 5f;

        public float aspect { get; set; } = (float)Screen.width / Screen.height;

        public static Camera main
        {
            get
            {
                foreach (GameObject go in Engine.m_objects)
                {
                    if (!go.m_destroyed && go.tag == "MainCamera" && go.activeInHierarchy)
                    {
                        Camera camera = go.GetComponent<Camera>();
                        if (camera != null && camera.enabled)
                        {
                            return camera;
                        }
                    }
                }
                return null;
            }
        }

        /// <summary>
        /// Unlike Unity, which starts the ray on the near clip plane and points it along the
        /// camera's forward axis, this puts the origin at the camera's z and always points it along
        /// world +z. Rotation and perspective are ignored.
        /// </summary>
        public Ray ScreenPointToRay(Vector3 position)
        {
            float unit = orthographicSize / (Screen.height / 2f);
            Vector3 centre = transform.position;
            Vector3 origin = new Vector3(centre.x + (position.x - Screen.width / 2f) * unit, centre.y + (position.y - Screen.height / 2f) * unit, centre.z);
            return new Ray(origin, Vector3.forward);
        }
    }

    public struct Ray
    {
        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction;
        }

        public Vector3 origin { get; set; }

        public Vector3 direction { get; set; }
    }

    public struct RaycastHit
    {
        public Collider collider { get; internal set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }

        public Vector3 point { get; internal set; }
    }

    public class Physics
    {
        public static bool Raycast(Ray ray, out RaycastHit hitInfo)
        {
            return Raycast(ray, out hitInfo, float.PositiveInfinity);
        }

        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
        {
            hitInfo = new RaycastHit();
            Vector3 o = ray.origin;
            float nearest = float.PositiveInfinity;
            foreach (GameObject go in Engine.m_objects)
            {
                if (go.m_destroyed || !go.activeInHierarchy)
                {
                    continue;
                }
                foreach (BoxCollider box in go.GetComponents<BoxCollider>())
                {
                    Vector3 scale = box.transform.localScale;
                    Vector3 centre = box.transform.position + new Vector3(box.center.x * scale.x, box.center.y * scale.y, box.center.z * scale.z);
                    float hx = Math.Abs(box.size.x * scale.x) / 2f, hy = Math.Abs(box.size.y * scale.y) / 2f, hz = Math.Abs(box.size.z * scale.z) / 2f;
                    float front = Math.Max(centre.z - hz, o.z);
                    if (!box.enabled || Math.Abs(o.x - centre.x) > hx || Math.Abs(o.y - centre.y) > hy || centre.z + hz < o.z || front - o.z > distance || front >= nearest)
                    {
                        continue;
                    }
                    nearest = front;
                    hitInfo.collider = box;
                    hitInfo.point = new Vector3(o.x, o.y, front);
                }
            }
            return hitInfo.collider != null;
        }
    }

    public class Collider : Component
    {
        public bool enabled { get; set; } = true;
    }

    public sealed class BoxCollider : Collider
    {
        public Vector3 size { get; set; } = Vector3.one;

        public Vector3 center { get; set; }
    }

    public class Renderer : Component
    {
        private Material m_material;

        public bool enabled { get; set; } = true;

        public Material material
        {
            get { return m_material ?? (m_material = new Material()); }
            set { m_material = value; }
        }
    }

    public sealed class MeshRenderer : Renderer
    {
    }
}
