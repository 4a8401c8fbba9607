// Stand-in for Unity's Input System package (UnityEngine.InputSystem), written for these scripts.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.InputSystem
{
    public enum InputActionType { Value, Button }

    /// <summary>The host's side: key and mouse changes queued between frames, applied by the input update at a frame's start.</summary>
    internal static class InputSystem
    {
        static readonly List<(string key, bool down)> QueuedKeys = new List<(string, bool)>();
        internal static readonly List<InputActionMap> EnabledMaps = new List<InputActionMap>();
        static Vector2 _queuedMouse;

        internal static void QueueKey(string key, bool down) => QueuedKeys.Add((key, down));
        internal static void QueueMouse(Vector2 delta) => _queuedMouse += delta;

        internal static void Update()
        {
            foreach (KeyControl key in Keyboard.current.keys.Values) key.wasPressedThisFrame = key.wasReleasedThisFrame = false;
            foreach (var (key, down) in QueuedKeys) Keyboard.current[key].Set(down);
            QueuedKeys.Clear();
            Mouse.current.delta.value = _queuedMouse;
            _queuedMouse = Vector2.zero;
            foreach (InputActionMap map in EnabledMaps.ToList()) map.Evaluate();
        }

        internal static void Reset()
        {
            QueuedKeys.Clear();
            EnabledMaps.Clear();
            _queuedMouse = Vector2.zero;
            Keyboard.current = new Keyboard();
            Mouse.current = new Mouse();
        }
    }

    /// <summary>Keys by their binding name (w, space, leftShift, ...), or through the named properties.</summary>
    public class Keyboard
    {
        internal readonly Dictionary<string, KeyControl> keys = new Dictionary<string, KeyControl>(StringComparer.OrdinalIgnoreCase);

        public static Keyboard current { get; internal set; } = new Keyboard();

        public KeyControl escapeKey => this["escape"];
        public KeyControl spaceKey => this["space"];
        public KeyControl eKey => this["e"];

        public KeyControl this[string name] => keys.TryGetValue(name, out KeyControl key) ? key : keys[name] = new KeyControl();
    }

    public class KeyControl
    {
        public bool isPressed { get; private set; }
        public bool wasPressedThisFrame { get; internal set; }
        public bool wasReleasedThisFrame { get; internal set; }

        internal void Set(bool down)
        {
            if (down == isPressed) return;
            isPressed = down;
            if (down) wasPressedThisFrame = true;
            else wasReleasedThisFrame = true;
        }
    }

    public class Mouse
    {
        public static Mouse current { get; internal set; } = new Mouse();

        /// <summary>The movement in this frame.</summary>
        public Vector2Control delta { get; } = new Vector2Control();
    }

    public class Vector2Control
    {
        internal Vector2 value;

        public Vector2 ReadValue() => value;
    }

    public class InputActionMap
    {
        readonly List<InputAction> _actions = new List<InputAction>();

        public InputActionMap(string name) { this.name = name; }

        public string name { get; }
        public bool enabled { get; private set; }

        /// <summary>
        /// The type argument is ignored in this stub, so every action behaves as a Value action and
        /// performs on each change of value. In the Input System, a Button action performs once
        /// when pressed past its press point.
        /// </summary>
        public InputAction AddAction(string name, InputActionType type = InputActionType.Value, string binding = null)
        {
            var action = new InputAction(name);
            if (binding != null) action.AddBinding(binding);
            _actions.Add(action);
            return action;
        }

        public InputAction FindAction(string actionName) => _actions.FirstOrDefault(a => a.name == actionName);

        /// <summary>The actions are evaluated from the next input update on.</summary>
        public void Enable()
        {
            if (enabled) return;
            enabled = true;
            InputSystem.EnabledMaps.Add(this);
        }

        /// <summary>Cancels the actions in progress; a key still held is a new press once enabled again.</summary>
        public void Disable()
        {
            if (!enabled) return;
            enabled = false;
            InputSystem.EnabledMaps.Remove(this);
            foreach (InputAction action in _actions) action.Cancel();
        }

        internal void Evaluate()
        {
            foreach (InputAction action in _actions)
            {
                if (enabled) action.Evaluate(this);
            }
        }
    }

    public class InputAction
    {
        readonly List<Func<Vector2>> _bindings = new List<Func<Vector2>>();
        Vector2 _value;
        bool _inProgress;

        internal InputAction(string name) { this.name = name; }

        public string name { get; }

        public event Action<CallbackContext> started, performed, canceled;

        public void AddBinding(string path) => _bindings.Add(Control(path));

        /// <summary>A "2DVector" composite of Up, Down, Left and Right keys, normalized on diagonals.</summary>
        public CompositeSyntax AddCompositeBinding(string composite)
        {
            var parts = new Dictionary<string, Func<Vector2>>(StringComparer.OrdinalIgnoreCase);
            float Held(string part) => parts.TryGetValue(part, out Func<Vector2> read) ? read().x : 0f;
            _bindings.Add(() =>
            {
                var value = new Vector2(Held("Right") - Held("Left"), Held("Up") - Held("Down"));
                return value.magnitude > 1f ? value.normalized : value;
            });
            return new CompositeSyntax(parts);
        }

        public T ReadValue<T>() where T : struct => Convert<T>(_value);

        /// <summary>
        /// Reading a float gives the x of the stored vector, so a held key reads 1 and a Vector2
        /// action can be read as a float without complaint. The Input System throws when the
        /// requested type does not match the bound controls.
        /// </summary>
        static T Convert<T>(Vector2 value) => (T)(typeof(T) == typeof(float) ? value.x : (object)value);

        /// <summary>A key reads (1, 0) while held; the mouse delta reads its movement.</summary>
        static Func<Vector2> Control(string path)
        {
            // Any path starting with <Mouse> reads the mouse delta, whatever control it names.
            // Every other path is read as a keyboard key named by the text after its first slash,
            // whatever device it names. The Input System binds the named control of the named
            // device.
            if (path.StartsWith("<Mouse>")) return () => Mouse.current.delta.ReadValue();
            string key = path.Substring(path.IndexOf('/') + 1);
            return () => Keyboard.current[key].isPressed ? new Vector2(1, 0) : Vector2.zero;
        }

        /// <summary>Started and performed when the value leaves zero, performed when it changes, canceled when it returns to zero.</summary>
        internal void Evaluate(InputActionMap map)
        {
            Vector2 value = Vector2.zero;
            foreach (Func<Vector2> read in _bindings)
            {
                Vector2 reading = read();
                if (reading.magnitude > value.magnitude) value = reading;
            }
            if (value == _value) return;
            _value = value;
            if (value == Vector2.zero)
            {
                _inProgress = false;
                Raise(canceled);
            }
            else if (!_inProgress)
            {
                _inProgress = true;
                Raise(started);
                if (map.enabled) Raise(performed);
            }
            else
            {
                Raise(performed);
            }
        }

        internal void Cancel()
        {
            if (!_inProgress) return;
            _inProgress = false;
            _value = Vector2.zero;
            Raise(canceled);
        }

        /// <summary>An exception in a callback is logged, and the other actions still run.</summary>
        void Raise(Action<CallbackContext> handlers)
        {
            try
            {
                handlers?.Invoke(new CallbackContext(_value));
            }
            catch (Exception e)
            {
                Debug.LogError(e);
            }
        }

        public struct CallbackContext
        {
            readonly Vector2 _value;

            internal CallbackContext(Vector2 value) { _value = value; }

            public T ReadValue<T>() where T : struct => Convert<T>(_value);
        }

        public struct CompositeSyntax
        {
            readonly Dictionary<string, Func<Vector2>> _parts;

            internal CompositeSyntax(Dictionary<string, Func<Vector2>> parts) { _parts = parts; }

            public CompositeSyntax With(string part, string path)
            {
                _parts[part] = Control(path);
                return this;
            }
        }
    }
}
