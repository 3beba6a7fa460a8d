// Stand-in for Unity's Input System (UnityEngine.InputSystem): values and presses come from host hooks.
using System;

namespace UnityEngine.InputSystem
{
    public class InputActionReference
    {
        public InputAction action { get; } = new InputAction();
    }

    public class InputAction
    {
        private object _value;

        public event Action<CallbackContext> performed;

        public T ReadValue<T>() where T : struct => _value is T value ? value : default;

        // Host hook: holds the control at a value, as a stick would.
        public void SetValue(object value) => _value = value;

        // Host hook: presses the control once.
        public void Perform() => performed?.Invoke(new CallbackContext());

        public struct CallbackContext
        {
        }
    }
}
