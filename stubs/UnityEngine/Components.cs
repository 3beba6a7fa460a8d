// Stand-in for Unity's UnityEngine (engine components, time, input and logging): state only, no rendering or sound.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    public class Header : Attribute
    {
        public Header(string header)
        {
        }
    }

    /// <summary>
    /// Ignored in this stub, whereas Unity adds the required component automatically when the
    /// script is added.
    /// </summary>
    public class RequireComponent : Attribute
    {
        public RequireComponent(Type type)
        {
        }
    }

    public static class Time
    {
        /// <summary>
        /// Fixed at 0.02 in this stub, whereas in Unity deltaTime is the measured length of the
        /// last frame.
        /// </summary>
        public static float deltaTime => 0.02f;
        public static float fixedDeltaTime => 0.02f;
        public static float time { get; internal set; }
    }

    public static class Input
    {
        private static readonly Dictionary<string, float> Axes = new Dictionary<string, float>();

        public static float GetAxisRaw(string axisName) => Axes.GetValueOrDefault(axisName);

        // Host hook: holds an axis at a value, as a key or stick would.
        public static void SetAxis(string axisName, float value) => Axes[axisName] = value;
    }

    public static class Debug
    {
        public static void LogError(object message, Object context) => Console.Error.WriteLine(message);
    }

    public static class Gizmos
    {
        public static Color color { get; set; }

        public static void DrawWireSphere(Vector3 center, float radius)
        {
        }
    }

    public class Camera : Behaviour
    {
    }

    public class Animator : Behaviour
    {
        private readonly Dictionary<string, float> _floats = new Dictionary<string, float>();

        public void SetFloat(string name, float value) => _floats[name] = value;
        public float GetFloat(string name) => _floats.GetValueOrDefault(name);
    }

    public class AudioSource : Behaviour
    {
        public bool isPlaying { get; private set; }
        public float pitch { get; set; } = 1f;

        public void Play() => isPlaying = true;
        public void Pause() => isPlaying = false;
        public void Stop() => isPlaying = false;
    }

    public abstract class Collider : Component
    {
        public bool isTrigger { get; set; }
        internal abstract Vector3 Min { get; }
        internal abstract Vector3 Max { get; }

        internal float DistanceTo(Vector3 point)
        {
            Vector3 closest = new Vector3(Math.Clamp(point.x, Min.x, Max.x), Math.Clamp(point.y, Min.y, Max.y), Math.Clamp(point.z, Min.z, Max.z));
            return (point - closest).magnitude;
        }

        internal bool Overlaps(Collider other) =>
            Min.x < other.Max.x && other.Min.x < Max.x && Min.y < other.Max.y && other.Min.y < Max.y && Min.z < other.Max.z && other.Min.z < Max.z;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center { get; set; }
        public Vector3 size { get; set; } = Vector3.one;
        internal override Vector3 Min => transform.position + center - size / 2f;
        internal override Vector3 Max => transform.position + center + size / 2f;
    }

    public class Rigidbody : Component
    {
        internal Vector3 Force;
        internal Quaternion? PendingRotation;

        public Vector3 position { get => transform.position; set => transform.position = value; }
        public Quaternion rotation { get => transform.rotation; set => transform.rotation = value; }
        public Vector3 linearVelocity { get; set; }
        public float maxLinearVelocity { get; set; } = 1e16f;
        public float linearDamping { get; set; }
        public bool isKinematic { get; set; }
        public RigidbodyInterpolation interpolation { get; set; }
        public bool freezeRotation { get; set; }

        /// <summary>
        /// The mode is ignored here and there is no mass, so any force is summed as given. Unity
        /// divides a Force-mode force by the body's mass but not an Acceleration.
        /// </summary>
        public void AddForce(Vector3 force, ForceMode mode = ForceMode.Force) => Force += force;
        public void MoveRotation(Quaternion rot) => PendingRotation = rot;
    }

    public class ConfigurableJoint : Component
    {
        public Vector3 axis { get; set; } = Vector3.right;
        public Vector3 secondaryAxis { get; set; } = Vector3.up;
        public bool configuredInWorldSpace { get; set; }
        public Quaternion targetRotation { get; set; } = Quaternion.identity;
        public Vector3 targetAngularVelocity { get; set; }
    }

    public class CharacterController : Component
    {
        public Vector3 velocity { get; private set; }

        public void Move(Vector3 motion)
        {
            Vector3 from = transform.position, to = from + motion;
            foreach (Collider ground in Physics.Active<Collider>())
            {
                Vector3 min = ground.Min, max = ground.Max;
                if (motion.y < 0f && to.x >= min.x && to.x <= max.x && to.z >= min.z && to.z <= max.z && from.y >= max.y && to.y < max.y) to.y = max.y;
            }
            transform.position = to;
            velocity = (to - from) / Time.deltaTime;
        }
    }
}
