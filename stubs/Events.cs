// Stand-in for Unity's UnityEngine.Events.
using System.Collections.Generic;

namespace UnityEngine.Events
{
    /// <summary>
    /// Holds one-argument listeners and calls each in the order added.
    /// </summary>
    public delegate void UnityAction<T0>(T0 arg0);

    public class UnityEvent<T0>
    {
        private readonly List<UnityAction<T0>> _listeners = new List<UnityAction<T0>>();

        public void AddListener(UnityAction<T0> call) => _listeners.Add(call);

        public void Invoke(T0 arg0)
        {
            foreach (UnityAction<T0> listener in _listeners.ToArray()) listener(arg0);
        }
    }
}
