// Stand-in for the Unity engine's world, written for this project from what the game's scripts
// call: boxes, triggers, rays, the camera's view, navigation, sound and animation. There is no
// renderer, no mesh and no path finding; sounds and animations are names and lengths.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
        internal Vector3 min => center - size * 0.5f;
        internal Vector3 max => center + size * 0.5f;

        internal bool Overlaps(Bounds o) =>
            min.x < o.max.x && o.min.x < max.x && min.y < o.max.y && o.min.y < max.y && min.z < o.max.z && o.min.z < max.z;

        internal bool Contains(Vector3 p) =>
            p.x >= min.x && p.x <= max.x && p.y >= min.y && p.y <= max.y && p.z >= min.z && p.z <= max.z;

        /// <summary>Where a ray from origin along the unit direction dir enters the box.</summary>
        internal bool Enter(Vector3 origin, Vector3 dir, out float distance)
        {
            float near = float.NegativeInfinity, far = float.PositiveInfinity;
            for (int i = 0; i < 3; i++)
            {
                if (Math.Abs(dir[i]) < 1e-9f)
                {
                    if (origin[i] < min[i] || origin[i] > max[i]) far = float.NegativeInfinity;
                    continue;
                }
                float t1 = (min[i] - origin[i]) / dir[i], t2 = (max[i] - origin[i]) / dir[i];
                near = Math.Max(near, Math.Min(t1, t2));
                far = Math.Min(far, Math.Max(t1, t2));
            }
            distance = near;
            return near <= far && near >= 0;
        }
    }

    public struct Plane
    {
        public Vector3 normal;
        public float distance;
        internal Plane(Vector3 normal, Vector3 point)
        {
            this.normal = normal / normal.magnitude;
            distance = -Vector3.Dot(this.normal, point);
        }
        /// <summary>The farthest corner of the box along the normal lies on the inner side.</summary>
        internal bool Reaches(Bounds b) =>
            Vector3.Dot(normal, new Vector3(normal.x >= 0 ? b.max.x : b.min.x, normal.y >= 0 ? b.max.y : b.min.y, normal.z >= 0 ? b.max.z : b.min.z)) + distance >= 0;
    }

    /// <summary>A box of size around its object's position.</summary>
    public class Collider : Component
    {
        public bool enabled = true, isTrigger;
        public Vector3 size = Vector3.one;
        internal Bounds bounds => new Bounds(transform.position, size);
    }

    public class CharacterController : Collider
    {
        /// <summary>
        /// Unity's CharacterController.Move stops at and slides along colliders. This stub adds the
        /// motion to the position whatever lies in the way.
        /// </summary>
        public void Move(Vector3 motion) => transform.position += motion;
    }

    public enum ForceMode { Impulse }

    public class Rigidbody : Component
    {
        public bool isKinematic;
        internal Vector3 velocity;
        /// <summary>An impulse on a body of mass 1.</summary>
        public void AddForce(float x, float y, float z, ForceMode mode) => velocity += new Vector3(x, y, z);
    }

    public struct RaycastHit
    {
        public Collider collider;
        internal float distance;
    }

    public static class Physics
    {
        internal static readonly HashSet<(Collider, Collider)> touching = new HashSet<(Collider, Collider)>();

        static List<Collider> Live() => Engine.Find(typeof(Collider)).Cast<Collider>().Where(c => c.enabled).ToList();

        /// <summary>Every collider the ray enters within maxDistance, nearest first, leaving out those holding origin.</summary>
        public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float maxDistance)
        {
            var dir = direction / direction.magnitude;
            var hits = new List<RaycastHit>();
            foreach (var c in Live())
                if (!c.bounds.Contains(origin) && c.bounds.Enter(origin, dir, out float d) && d <= maxDistance)
                    hits.Add(new RaycastHit { collider = c, distance = d });
            // Unity leaves the order of RaycastAll results undefined; this stub sorts them nearest
            // first.
            return hits.OrderBy(h => h.distance).ToArray();
        }

        public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hit, float maxDistance)
        {
            var hits = RaycastAll(origin, direction, maxDistance);
            hit = hits.FirstOrDefault();
            return hits.Length > 0;
        }

        /// <summary>Moves free bodies, then sends trigger messages to both sides of each overlap.</summary>
        internal static void Step()
        {
            // Velocity is applied unchanged here, with no gravity or drag, unlike a Unity
            // Rigidbody with useGravity on.
            foreach (Rigidbody body in Engine.Find(typeof(Rigidbody)))
                if (!body.isKinematic) body.transform.position += body.velocity * Engine.FixedStep;
            var live = Live();
            var now = new HashSet<(Collider, Collider)>();
            for (int i = 0; i < live.Count; i++)
                for (int j = i + 1; j < live.Count; j++)
                {
                    Collider a = live[i], b = live[j];
                    // Unity sends trigger messages only when one of the pair has a Rigidbody or
                    // CharacterController. This stub pairs any enabled colliders on different
                    // objects as long as one of them is a trigger.
                    if ((a.isTrigger || b.isTrigger) && a.gameObject != b.gameObject && a.bounds.Overlaps(b.bounds))
                    {
                        now.Add((a, b));
                        Tell(a, b, touching.Contains((a, b)) ? "OnTriggerStay" : "OnTriggerEnter");
                    }
                }
            foreach (var (a, b) in touching.Where(p => !now.Contains(p)).ToArray()) Tell(a, b, "OnTriggerExit");
            touching.Clear();
            touching.UnionWith(now);
        }

        static void Tell(Collider a, Collider b, string message)
        {
            if (!a.gameObject.activeInHierarchy || !b.gameObject.activeInHierarchy) return;
            Engine.SendAll(a.gameObject, message, b);
            Engine.SendAll(b.gameObject, message, a);
        }
    }

    public class Camera : Behaviour
    {
        public float fieldOfView = 60, aspect = 16f / 9, nearClipPlane = 0.3f, farClipPlane = 1000;

        /// <summary>The six planes of the view, normals pointing inward.</summary>
        internal Plane[] Planes()
        {
            Vector3 p = transform.position, f = transform.forward;
            Vector3 r = transform.Rotate(new Vector3(1, 0, 0)), u = transform.Rotate(new Vector3(0, 1, 0));
            float v = MathF.Tan(fieldOfView * MathF.PI / 360), h = v * aspect;
            return new[]
            {
                new Plane(r + f * h, p), new Plane(f * h - r, p), new Plane(u + f * v, p), new Plane(f * v - u, p),
                new Plane(f, p + f * nearClipPlane), new Plane(f * -1, p + f * farClipPlane),
            };
        }
    }

    public static class GeometryUtility
    {
        public static Plane[] CalculateFrustumPlanes(Camera camera) => camera.Planes();
        public static bool TestPlanesAABB(Plane[] planes, Bounds bounds) => planes.All(p => p.Reaches(bounds));
    }

    public class Renderer : Component
    {
        /// <summary>In the view of an enabled camera; the box is the object's collider, or one unit.</summary>
        public bool isVisible
        {
            get
            {
                if (!gameObject.activeInHierarchy) return false;
                var box = GetComponent<Collider>()?.bounds ?? new Bounds(transform.position, Vector3.one);
                return Engine.Find(typeof(Camera)).Cast<Camera>().Any(c => c.enabled && GeometryUtility.TestPlanesAABB(c.Planes(), box));
            }
        }
    }

    /// <summary>Walks straight to its destination; there is no path finding.</summary>
    public class NavMeshAgent : Behaviour
    {
        /// <summary>
        /// Unity's NavMeshAgent speed defaults to 3.5. Here it starts at 0, so an agent whose speed
        /// is never set does not move.
        /// </summary>
        public float speed;
        Vector3? destination;
        bool stopped;

        public void SetDestination(Vector3 target) => destination = target;
        public void Stop() => stopped = true;
        public void Resume() => stopped = false;

        internal static void Step()
        {
            foreach (NavMeshAgent a in Engine.Find(typeof(NavMeshAgent)))
            {
                if (!a.enabled || a.stopped || !a.destination.HasValue) continue;
                var way = a.destination.Value - a.transform.position;
                float left = way.magnitude, step = a.speed * Time.deltaTime;
                // The agent moves at full speed from the first frame and stops exactly on the
                // destination. Unity's agent accelerates, brakes and keeps its stoppingDistance.
                a.transform.position = left <= step ? a.destination.Value : a.transform.position + way * (step / left);
            }
        }
    }

    public class NavMeshObstacle : Behaviour { }

    public class AudioClip : Object
    {
        public float length;
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1;
        bool playing;
        float playedAt;
        /// <summary>The clips given to PlayOneShot, in order.</summary>
        public readonly List<AudioClip> oneShots = new List<AudioClip>();

        public bool isPlaying => playing && clip != null && Time.unscaledTime - playedAt < clip.length;
        public void Play() { playing = true; playedAt = Time.unscaledTime; }
        public void Stop() => playing = false;
        public void PlayOneShot(AudioClip clip, float volumeScale = 1) => oneShots.Add(clip);
    }

    public class Animator : Experimental.Director.DirectorPlayer
    {
        public void Play(string stateName) => state = stateName;
    }

    public class Animation : Behaviour
    {
        string playing;
        public void Play(string animation) => playing = animation;
        public bool IsPlaying(string name) => playing == name;
        public void Stop() => playing = null;
    }
}

namespace UnityEngine.Experimental.Director
{
    public class DirectorPlayer : Behaviour
    {
        /// <summary>The state now playing, or null once stopped.</summary>
        public string state { get; protected set; }
        public void Stop() => state = null;
    }
}
