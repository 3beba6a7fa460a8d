// Stand-in for Unity's player loop: the host hooks that build a scene and play it a frame at a time.
using System.Linq;
using System.Reflection;
using DG.Tweening;

namespace UnityEngine
{
    public static class PlayerLoop
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;

        // Plays one frame of Time.deltaTime, in Unity's order.
        public static void Frame()
        {
            Time.time += Time.deltaTime;
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.Awoken))
            {
                behaviour.Awoken = true;
                Call(behaviour, "Awake");
            }
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => !b.Started))
            {
                behaviour.Started = true;
                Call(behaviour, "Start");
            }
            // Runs FixedUpdate and the physics step once each frame, unlike Unity, which runs them
            // zero or more times as fixed-step time builds up.
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.Started)) Call(behaviour, "FixedUpdate");
            Physics.Step(Time.fixedDeltaTime);
            foreach (MonoBehaviour behaviour in Behaviours().Where(b => b.Started)) Call(behaviour, "Update");
            Tween.Advance(Time.deltaTime);
        }

        // Sets serialized fields by name, as the scene file does: Set(target, "_name", value, ...).
        public static void Set(object target, params object[] namesAndValues)
        {
            for (int i = 0; i < namesAndValues.Length; i += 2)
            {
                for (System.Type type = target.GetType(); type != null; type = type.BaseType)
                {
                    FieldInfo field = type.GetField((string)namesAndValues[i], Members);
                    if (field == null) continue;
                    field.SetValue(target, namesAndValues[i + 1]);
                    break;
                }
            }
        }

        // Destroys every object of the scene and drops every tween.
        public static void Clear()
        {
            foreach (GameObject gameObject in GameObject.Scene.ToArray()) Object.Destroy(gameObject);
            Tween.Active.Clear();
        }

        internal static void Send(GameObject target, string message, params object[] args)
        {
            if (!target.ActiveInHierarchy) return;
            foreach (MonoBehaviour behaviour in target.Components.OfType<MonoBehaviour>().ToArray()) Call(behaviour, message, args);
        }

        private static MonoBehaviour[] Behaviours() => Physics.Active<MonoBehaviour>();

        private static void Call(MonoBehaviour behaviour, string name, params object[] args)
        {
            if (!behaviour) return;
            for (System.Type type = behaviour.GetType(); type != null; type = type.BaseType)
            {
                MethodInfo method = type.GetMethod(name, Members);
                if (method == null) continue;
                // A thrown exception escapes and ends the frame here; Unity logs it and keeps
                // calling other scripts.
                method.Invoke(behaviour, BindingFlags.DoNotWrapExceptions, null, args, null);
                return;
            }
        }
    }
}
