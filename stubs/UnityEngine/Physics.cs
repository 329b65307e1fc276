// Stand-in for Unity's physics, camera and renderer components (Rigidbody, Collider, Collision,
// Physics, Ray, RaycastHit, LayerMask, Camera, MeshRenderer). Plain: a rigidbody moves by its
// velocity, with no gravity or bounce; colliders are boxes of a size times the object's scale, and
// OnCollisionEnter goes to both objects when two of them start to overlap and one has a Rigidbody.
// The camera is a pinhole on the Screen size.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1;

        public void MovePosition(Vector3 position) => transform.position = position;
        public void MoveRotation(Quaternion rot) => transform.rotation = rot;
    }

    public class Collider : Behaviour
    {
        /// <summary>The box's size before the object's scale.</summary>
        public Vector3 size = Vector3.one;

        internal Vector3 Min => transform.position - Extents;
        internal Vector3 Max => transform.position + Extents;
        Vector3 Extents => Vector3.Scale(size, transform.localScale) / 2;
    }

    public class Collision
    {
        internal Collision(GameObject other) { gameObject = other; }

        public GameObject gameObject { get; }
    }

    public struct Ray
    {
        public Vector3 origin, direction;

        public Ray(Vector3 origin, Vector3 direction)
        {
            this.origin = origin;
            this.direction = direction.normalized;
        }
    }

    public struct RaycastHit
    {
        public Vector3 point;
    }

    public struct LayerMask
    {
        static readonly List<string> names = new List<string> { "Default" };

        /// <summary>Layer names are taken in the order they are first asked for.</summary>
        public static int NameToLayer(string layerName)
        {
            if (!names.Contains(layerName))
                names.Add(layerName);
            return names.IndexOf(layerName);
        }

        public static int GetMask(params string[] layerNames)
        {
            int mask = 0;
            foreach (string n in layerNames)
                mask |= 1 << NameToLayer(n);
            return mask;
        }
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Colliders()
        {
            var all = new List<Collider>();
            foreach (Component c in Engine.ActiveComponents())
                if (c is Collider col && col.enabled)
                    all.Add(col);
            return all;
        }

        internal static void Step(float deltaTime)
        {
            foreach (Component c in Engine.ActiveComponents())
                if (c is Rigidbody body)
                    body.transform.position += body.velocity * deltaTime;
            List<Collider> all = Colliders();
            bool[] moving = all.ConvertAll(c => c.GetComponent<Rigidbody>() != null).ToArray();
            var now = new HashSet<(Collider, Collider)>();
            var entered = new List<(Collider, Collider)>();
            for (int i = 0; i < all.Count; i++)
                for (int j = i + 1; j < all.Count; j++)
                {
                    Collider a = all[i], b = all[j];
                    if (!moving[i] && !moving[j] || !Overlap(a, b))
                        continue;
                    now.Add((a, b));
                    if (!touching.Contains((a, b)))
                        entered.Add((a, b));
                }
            touching.Clear();
            touching.UnionWith(now);
            foreach ((Collider a, Collider b) in entered)
            {
                Tell(a.gameObject, b.gameObject);
                Tell(b.gameObject, a.gameObject);
            }
        }

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 aMin = a.Min, aMax = a.Max, bMin = b.Min, bMax = b.Max;
            for (int k = 0; k < 3; k++)
                if (aMin[k] >= bMax[k] || bMin[k] >= aMax[k])
                    return false;
            return true;
        }

        /// <summary>Like Unity, the message reaches disabled scripts too.</summary>
        static void Tell(GameObject target, GameObject other)
        {
            foreach (Component c in target.components.ToArray())
                if (c is MonoBehaviour b && b.Alive)
                    Engine.Send(b, "OnCollisionEnter", new Collision(other));
        }

        /// <summary>The nearest box on the mask that the ray enters within maxDistance; boxes it starts in are passed by.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hitInfo, float maxDistance, int layerMask)
        {
            hitInfo = default;
            bool hit = false;
            foreach (Collider c in Colliders())
            {
                if ((layerMask & (1 << c.gameObject.layer)) == 0)
                    continue;
                Vector3 min = c.Min, max = c.Max;
                float near = 0, far = maxDistance;
                bool inside = true;
                for (int k = 0; k < 3 && near <= far; k++)
                {
                    float o = ray.origin[k], d = ray.direction[k];
                    inside &= o > min[k] && o < max[k];
                    if (Math.Abs(d) < 1e-8f)
                    {
                        if (o < min[k] || o > max[k])
                            far = -1;
                        continue;
                    }
                    float t1 = (min[k] - o) / d, t2 = (max[k] - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (inside || near > far)
                    continue;
                maxDistance = near;
                hitInfo.point = ray.origin + ray.direction * near;
                hit = true;
            }
            return hit;
        }
    }

    public class Camera : Behaviour
    {
        /// <summary>Vertical, in degrees.</summary>
        public float fieldOfView = 60;

        /// <summary>The first enabled camera tagged MainCamera.</summary>
        public static Camera main
        {
            get
            {
                foreach (Camera c in FindObjectsOfType<Camera>())
                    if (c.enabled && c.gameObject.tag == "MainCamera")
                        return c;
                return null;
            }
        }

        float Focal => Screen.height / 2f / (float)Math.Tan(fieldOfView * Math.PI / 360);

        /// <summary>Pixels from the bottom left, and depth in z; a point behind the camera comes out mirrored.</summary>
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            return new Vector3(Screen.width / 2f + local.x * Focal / local.z, Screen.height / 2f + local.y * Focal / local.z, local.z);
        }

        public Ray ScreenPointToRay(Vector3 position) => new Ray(transform.position,
            transform.rotation * new Vector3((position.x - Screen.width / 2f) / Focal, (position.y - Screen.height / 2f) / Focal, 1));
    }

    public class MeshRenderer : Behaviour
    {
    }
}
