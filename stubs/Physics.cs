// A plain stand-in for the Unity engine's physics and camera: bodies move by their velocity with
// no gravity and no collision response; axis-aligned boxes report the start of each overlap as
// OnCollisionEnter; sphere overlaps and ray casts against those boxes; an orthographic camera
// looking straight down.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public class Rigidbody : Component
    {
        public Vector3 velocity;
        public float mass = 1f;
        // Forces land on the velocity at the next physics step, as in the engine.
        internal Vector3 _pending;

        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) =>
            _pending += mode == ForceMode.Impulse ? force / mass : force / mass * Engine.FrameTime;

        /// <summary>At rest: no velocity and no force waiting for the next step.</summary>
        public bool IsSleeping() => velocity.Equals(Vector3.zero) && _pending.Equals(Vector3.zero);
    }

    public class Collider : Component
    {
        internal virtual Vector3 Extents => Vector3.zero;
        internal Vector3 Min => transform.position - Extents;
        internal Vector3 Max => transform.position + Extents;
    }

    /// <summary>An axis-aligned box of its size around its object's position.</summary>
    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
        /// <summary>
        /// The box ignores its object's rotation and scale and has no center offset, unlike the
        /// engine's BoxCollider, whose bounds follow all three.
        /// </summary>
        internal override Vector3 Extents => size / 2;
    }

    public class Collision
    {
        public GameObject gameObject;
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

    public static class LayerMask
    {
        static readonly Dictionary<string, int> _layers = new Dictionary<string, int> { ["Default"] = 0 };

        public static int NameToLayer(string layerName)
        {
            // An unknown name here gets a new number from 8 upward, unlike the engine, which
            // returns -1 for a layer that is not defined.
            if (!_layers.TryGetValue(layerName, out int layer)) _layers[layerName] = layer = _layers.Count + 7;
            return layer;
        }
    }

    public static class Physics
    {
        static HashSet<(Collider, Collider)> _touching = new HashSet<(Collider, Collider)>();

        static List<T> Active<T>() where T : Component =>
            Engine.Objects.Where(o => o.activeInHierarchy).SelectMany(o => o._components.OfType<T>()).ToList();

        static bool Overlap(Collider a, Collider b)
        {
            Vector3 amin = a.Min, amax = a.Max, bmin = b.Min, bmax = b.Max;
            return amin.x < bmax.x && bmin.x < amax.x && amin.y < bmax.y && bmin.y < amax.y && amin.z < bmax.z && bmin.z < amax.z;
        }

        /// <summary>Moves the bodies in steps of at most 0.02 s of game time; each new overlap is a collision.</summary>
        internal static void Step(float seconds)
        {
            for (; seconds > 1e-6f; seconds -= Engine.FrameTime)
            {
                float dt = Math.Min(Engine.FrameTime, seconds);
                foreach (var body in Active<Rigidbody>())
                {
                    body.velocity += body._pending;
                    body._pending = Vector3.zero;
                    body.transform.position += body.velocity * dt;
                }
                var colliders = Active<Collider>();
                var bodied = colliders.Select(c => c.GetComponent<Rigidbody>() != null).ToArray();
                var touching = new HashSet<(Collider, Collider)>();
                for (int i = 0; i < colliders.Count; i++)
                    for (int j = i + 1; j < colliders.Count; j++)
                    {
                        Collider a = colliders[i], b = colliders[j];
                        if (a.gameObject == b.gameObject || !(bodied[i] || bodied[j])) continue;
                        if (Overlap(a, b)) touching.Add((a, b));
                    }
                foreach (var (a, b) in touching.Where(p => !_touching.Contains(p)).ToList())
                {
                    Collide(a.gameObject, b.gameObject);
                    Collide(b.gameObject, a.gameObject);
                }
                _touching = touching;
            }
        }

        static void Collide(GameObject self, GameObject other)
        {
            if (!self.activeInHierarchy || !other.activeInHierarchy) return;
            // Only enabled components get the message here. The engine also sends collision
            // messages to disabled behaviours.
            foreach (var c in self._components.Where(c => c._enabled).ToList())
                Engine.Send(c, "OnCollisionEnter", new Collision { gameObject = other });
        }

        public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask = ~0) =>
            Active<Collider>().Where(c => (layerMask & (1 << c.gameObject.layer)) != 0).Where(c =>
            {
                var closest = new Vector3(Mathf.Clamp(position.x, c.Min.x, c.Max.x), Mathf.Clamp(position.y, c.Min.y, c.Max.y),
                    Mathf.Clamp(position.z, c.Min.z, c.Max.z));
                return Vector3.Distance(closest, position) <= radius;
            }).ToArray();

        /// <summary>The nearest box that the ray hits.</summary>
        public static bool Raycast(Ray ray, out RaycastHit hit)
        {
            hit = default;
            float best = float.MaxValue;
            foreach (var c in Active<Collider>())
            {
                // With near starting at 0, an origin inside a box hits that box at the origin
                // itself. The engine's Raycast does not detect colliders that contain the ray's
                // origin.
                float near = 0, far = float.MaxValue;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = Axis(ray.origin, axis), d = Axis(ray.direction, axis), min = Axis(c.Min, axis), max = Axis(c.Max, axis);
                    if (Math.Abs(d) < 1e-6f)
                    {
                        if (o < min || o > max) far = -1;
                        continue;
                    }
                    float t1 = (min - o) / d, t2 = (max - o) / d;
                    near = Math.Max(near, Math.Min(t1, t2));
                    far = Math.Min(far, Math.Max(t1, t2));
                }
                if (near <= far && near < best)
                {
                    best = near;
                    hit = new RaycastHit { point = ray.origin + ray.direction * near };
                }
            }
            return best < float.MaxValue;
        }

        static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
    }

    public static class Screen
    {
        public static int width => 800;
        public static int height => 600;
    }

    /// <summary>Orthographic, looking straight down: the screen's x is the world's x, its y the world's z.</summary>
    public class Camera : Component
    {
        public float orthographicSize = 5f;

        public static Camera main => Engine.Objects.Where(o => o.activeInHierarchy && o.CompareTag("MainCamera"))
            .Select(o => o.GetComponent<Camera>()).FirstOrDefault(c => c != null);

        float Scale => Screen.height / 2f / orthographicSize;

        public Ray ScreenPointToRay(Vector3 pos)
        {
            var p = transform.position;
            return new Ray(new Vector3(p.x + (pos.x - Screen.width / 2f) / Scale, p.y, p.z + (pos.y - Screen.height / 2f) / Scale),
                -Vector3.up);
        }

        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            var p = transform.position;
            return new Vector3(Screen.width / 2f + (position.x - p.x) * Scale, Screen.height / 2f + (position.z - p.z) * Scale,
                p.y - position.y);
        }
    }
}
