// Stand-in for the engine's input package (UnityEngine.InputSystem): a keyboard and a mouse that the host
// presses and releases, actions with key bindings, and the low-level event hook.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem.Controls;
using UnityEngine.InputSystem.LowLevel;

namespace UnityEngine.InputSystem
{
    public class InputControl
    {
        internal string layout;
        internal bool pressed;

        public string name { get; internal set; }
        public InputDevice device { get; internal set; }
        /// <summary>
        /// Gives the binding form, such as &lt;Keyboard&gt;/enter, so bindings match it by string
        /// equality; in Unity, a control's path has the form /Keyboard/enter.
        /// </summary>
        public string path => $"<{device.name}>/{name}";
        public bool IsPressed() => pressed;
        public override string ToString() => $"{layout}:/{device.name}/{name}";
    }

    public class InputDevice
    {
        internal readonly List<InputControl> controls = new List<InputControl>();

        public string name { get; }
        public IReadOnlyList<InputControl> allControls => controls;

        internal InputDevice(string name, string layout, IEnumerable<string> controlNames)
        {
            this.name = name;
            foreach (var controlName in controlNames)
            {
                InputControl control = layout == "Key" ? new KeyControl() : new ButtonControl();
                control.name = controlName;
                control.layout = layout;
                control.device = this;
                controls.Add(control);
            }
        }
    }

    public static class InputSystem
    {
        /// <summary>
        /// This keyboard has only these keys, unlike Unity's, which has a control for every key, so
        /// FindControl gives null for any other name.
        /// </summary>
        static readonly string[] keys = "upArrow downArrow leftArrow rightArrow enter space escape tab backspace"
            .Split(' ').Concat("abcdefghijklmnopqrstuvwxyz0123456789".Select(c => c.ToString())).ToArray();

        public static readonly InputDevice Keyboard = new InputDevice("Keyboard", "Key", keys);
        public static readonly InputDevice Mouse = new InputDevice("Mouse", "Button", new[] { "leftButton", "rightButton", "middleButton" });
        internal static readonly List<InputAction> enabledActions = new List<InputAction>();

        /// <summary>Raised for each state event before the device's state takes it in, as in the engine.</summary>
        public static event Action<InputEventPtr, InputDevice> onEvent;

        /// <summary>Host call: the control for a typed key name (up, down, left, right, enter, rmb, lmb, e, f...), or null.</summary>
        public static InputControl FindControl(string key)
        {
            string name = key switch
            {
                "up" or "down" or "left" or "right" => key + "Arrow",
                "return" => "enter",
                "esc" => "escape",
                _ => key,
            };
            if (key == "rmb" || key == "lmb" || key == "mmb")
            {
                return Mouse.controls.First(c => c.name[0] == key[0]);
            }
            return Keyboard.controls.FirstOrDefault(c => c.name == name);
        }

        /// <summary>Host call: presses (true) or releases (false) a control, raising onEvent and the bound actions.</summary>
        public static void SetPressed(InputControl control, bool pressed)
        {
            if (control.pressed == pressed)
            {
                return;
            }
            onEvent?.Invoke(new InputEventPtr(typeof(StateEvent)), control.device);
            control.pressed = pressed;
            foreach (var action in enabledActions.ToList())
            {
                action.OnControlChanged(control);
            }
        }
    }

    public enum InputActionPhase { Disabled, Waiting, Started, Performed, Canceled }

    public struct InputBinding
    {
        public string path;
        public string name;
        public bool isPartOfComposite;
    }

    public class InputAction
    {
        readonly List<InputBinding> bindingList = new List<InputBinding>();
        object value = 0f;

        public InputAction(string name)
        {
            this.name = name;
        }

        public string name { get; }
        public IReadOnlyList<InputBinding> bindings => bindingList;
        public InputControl activeControl { get; private set; }
        public bool enabled { get; private set; }
        public event Action<CallbackContext> started, performed, canceled;

        public void AddBinding(string path) => bindingList.Add(new InputBinding { path = path });

        /// <summary>
        /// The composite name is ignored and no head binding is added, so bindings holds only the
        /// parts; in Unity the composite itself is also an entry in bindings.
        /// </summary>
        public CompositeSyntax AddCompositeBinding(string composite) => new CompositeSyntax(this);

        public void Enable()
        {
            if (!enabled)
            {
                enabled = true;
                InputSystem.enabledActions.Add(this);
            }
        }

        public void Disable()
        {
            // Unity cancels an action that is in progress when it is disabled, but this stub
            // raises no canceled callback.
            enabled = false;
            InputSystem.enabledActions.Remove(this);
        }

        public T ReadValue<T>() where T : struct => (T)value;

        internal void OnControlChanged(InputControl control)
        {
            if (!bindingList.Any(b => b.path == control.path))
            {
                return;
            }
            activeControl = control;
            object old = value;
            if (bindingList.Any(b => b.isPartOfComposite))
            {
                var v = Vector2.zero;
                foreach (var b in bindingList.Where(b => IsPressed(b.path)))
                {
                    // The parts add up with no normalization, so holding up and right gives (1,
                    // 1), where Unity's 2D vector composite gives about (0.71, 0.71) by default;
                    // any part name other than up, down or left counts as right.
                    v += b.name switch { "up" => new Vector2(0, 1), "down" => new Vector2(0, -1), "left" => new Vector2(-1, 0), _ => new Vector2(1, 0) };
                }
                var oldVector = old is Vector2 o ? o : Vector2.zero;
                value = v;
                Raise(oldVector.sqrMagnitude == 0, v.sqrMagnitude == 0, oldVector != v);
            }
            else
            {
                bool any = bindingList.Any(b => IsPressed(b.path));
                value = any ? 1f : 0f;
                Raise((float)old == 0f, !any, (float)old != (float)value);
            }
        }

        void Raise(bool wasIdle, bool isIdle, bool changed)
        {
            if (isIdle)
            {
                if (!wasIdle)
                {
                    canceled?.Invoke(new CallbackContext(this, InputActionPhase.Canceled));
                }
                return;
            }
            if (wasIdle)
            {
                started?.Invoke(new CallbackContext(this, InputActionPhase.Started));
            }
            if (changed)
            {
                performed?.Invoke(new CallbackContext(this, InputActionPhase.Performed));
            }
        }

        static bool IsPressed(string path) => InputSystem.Keyboard.controls.Concat(InputSystem.Mouse.controls).Any(c => c.path == path && c.pressed);

        public struct CompositeSyntax
        {
            readonly InputAction action;

            internal CompositeSyntax(InputAction action)
            {
                this.action = action;
            }

            public CompositeSyntax With(string part, string path)
            {
                action.bindingList.Add(new InputBinding { path = path, name = part.ToLowerInvariant(), isPartOfComposite = true });
                return this;
            }
        }

        public struct CallbackContext
        {
            readonly object value;

            internal CallbackContext(InputAction action, InputActionPhase phase)
            {
                this.action = action;
                this.phase = phase;
                value = action.value;
            }

            public InputAction action { get; }
            public InputActionPhase phase { get; }
            public bool started => phase == InputActionPhase.Started;
            public bool performed => phase == InputActionPhase.Performed;
            public bool canceled => phase == InputActionPhase.Canceled;
            public T ReadValue<T>() where T : struct => (T)value;
        }
    }
}

namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl : InputControl { }
    public class KeyControl : ButtonControl { }
    public class DpadControl : InputControl { }
}

namespace UnityEngine.InputSystem.LowLevel
{
    public struct StateEvent { }

    public struct InputEventPtr
    {
        readonly Type type;

        internal InputEventPtr(Type type)
        {
            this.type = type;
        }

        public bool IsA<T>() where T : struct => type == typeof(T);
    }
}
