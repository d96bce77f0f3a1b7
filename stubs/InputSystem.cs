// Stand-in for Unity's Input System package (not Unity's code; written from what the game calls).
// Covers: an InputActionAsset built from the .inputactions JSON (maps, actions of type Button /
// Value / PassThrough, bindings to keyboard keys, mouse buttons and the mouse wheel, the "2DVector"
// composite, the "scale(factor=N)" processor), maps and actions that are enabled and
// disabled, started/performed/canceled callbacks, ReadValue<float>/<Vector2>, binding masks and
// device lists, the interface the generated PlayerControls wrapper implements, ReadOnlyArray<T>,
// and an empty InputSystemUIInputModule component.
// The host drives the devices through InputSystem.SetKey / AddScroll; the engine calls
// InputSystem.Update() once a frame, which is where all callbacks fire.
// Not covered: interactions (Hold, Tap, ...), other composites and processors, gamepads, pointer
// position (the game uses UnityEngine.Input.mousePosition), rebinding, control schemes beyond their
// names.

#nullable disable

using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json;
using System.Text.RegularExpressions;
using UnityEngine.InputSystem.Utilities;

namespace UnityEngine.InputSystem
{
    /// <summary>The devices and the per-frame update. Entry points for the host and the engine.</summary>
    public static class InputSystem
    {
        private const float WheelUnitsPerNotch = 120f; // what Unity reports per notch on Windows

        // Key and button names are kept lower-case, without a "<Device>/" prefix.
        private static readonly HashSet<string> held = new();
        private static readonly List<(string control, bool down, float scroll)> queue = new();
        private static float scrollY;
        // Only enabled actions are referenced from here, so disabled assets can be collected.
        private static readonly List<InputAction> enabledActions = new();

        /// <summary>
        /// Presses or releases a key or mouse button, e.g. "w", "space", "1", "leftShift", "escape",
        /// "f5", "leftButton", "rightButton" (the control part of a binding path; case does not
        /// matter; a "&lt;Keyboard&gt;/" or "&lt;Mouse&gt;/" prefix is allowed). Takes effect at the
        /// next Update, in call order, so a press and release before one Update still fire.
        /// </summary>
        public static void SetKey(string control, bool down) => queue.Add((ControlName(control), down, 0f));

        /// <summary>Turns the wheel by y notches (positive: up); read as y * 120 for one Update.</summary>
        public static void AddScroll(float y) => queue.Add((null, false, y * WheelUnitsPerNotch));

        /// <summary>
        /// Runs once a frame: the last frame's wheel delta goes back to zero, then the queued key and
        /// wheel events are applied one by one, and after each (and once at the start) every enabled
        /// action compares its bindings' value with its state and fires its callbacks.
        /// </summary>
        public static void Update()
        {
            scrollY = 0f;
            Evaluate();
            var events = queue.ToArray();
            queue.Clear();
            foreach (var (control, down, scroll) in events)
            {
                if (control is null) scrollY += scroll;
                else if (down) held.Add(control);
                else held.Remove(control);
                Evaluate();
            }
        }

        /// <summary>For test isolation: all keys up, queued events dropped, every enabled action
        /// disabled without callbacks.</summary>
        public static void Reset()
        {
            held.Clear();
            queue.Clear();
            scrollY = 0f;
            foreach (var action in enabledActions.ToArray()) action.ResetState(InputActionPhase.Disabled);
            enabledActions.Clear();
        }

        internal static void Register(InputAction action) => enabledActions.Add(action);
        internal static void Unregister(InputAction action) => enabledActions.Remove(action);

        private static void Evaluate()
        {
            foreach (var action in enabledActions.ToArray())
            {
                if (action.enabled) action.Evaluate(); // else disabled by an earlier callback
            }
        }

        private static string ControlName(string control)
        {
            string name = control.Trim();
            if (name.StartsWith("<") && name.IndexOf(">/", StringComparison.Ordinal) is int end and > 0)
                name = name.Substring(end + 2);
            return name.ToLowerInvariant();
        }

        /// <summary>Raw value of a parsed control (each is a float; a 2DVector composite makes vectors).</summary>
        internal static float Read(string layout, string control)
        {
            if (layout == "mouse" && control == "scroll/y") return scrollY;
            if (layout != "mouse" && layout != "keyboard") return 0f; // no such device here
            return held.Contains(control) ? 1f : 0f;
        }
    }

    public enum InputActionType { Value, Button, PassThrough }

    public enum InputActionPhase { Disabled, Waiting, Started, Performed, Canceled }

    /// <summary>What PlayerControls implements; InputActionAsset implements it too.</summary>
    public interface IInputActionCollection2 : IEnumerable<InputAction>
    {
        InputBinding? bindingMask { get; set; }
        ReadOnlyArray<InputDevice>? devices { get; set; }
        ReadOnlyArray<InputControlScheme> controlSchemes { get; }
        bool Contains(InputAction action);
        void Enable();
        void Disable();
        IEnumerable<InputBinding> bindings { get; }
        InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false);
        int FindBinding(InputBinding bindingMask, out InputAction action);
    }

    public class InputDevice
    {
        internal InputDevice(string name) { this.name = name; }
        public string name { get; }
        public override string ToString() => name;
    }

    public struct InputControlScheme
    {
        public string name { get; set; }
        public string bindingGroup { get; set; }
    }

    /// <summary>One binding as in the JSON. As a mask, every non-null field must match.</summary>
    public struct InputBinding
    {
        public string name { get; set; }
        public string id { get; set; }
        public string path { get; set; }
        public string action { get; set; }
        public string groups { get; set; }
        public string processors { get; set; }
        public string interactions { get; set; }
        public bool isComposite { get; set; }
        public bool isPartOfComposite { get; set; }

        internal bool Matches(InputBinding mask)
        {
            static bool Same(string a, string b) => string.Equals(a, b, StringComparison.OrdinalIgnoreCase);
            static string[] Groups(string g) => (g ?? "").Split(';', StringSplitOptions.RemoveEmptyEntries);
            var own = Groups(groups);
            return (mask.name is null || Same(mask.name, name))
                && (mask.id is null || Same(mask.id, id))
                && (mask.path is null || Same(mask.path, path))
                && (mask.action is null || Same(mask.action, action))
                && (mask.groups is null || Groups(mask.groups).Any(g => own.Contains(g, StringComparer.OrdinalIgnoreCase)));
        }

        public override string ToString() => $"{action}: {path}";
    }

    public class InputActionAsset : ScriptableObject, IInputActionCollection2
    {
        private readonly List<InputActionMap> maps = new();
        private InputControlScheme[] schemes = Array.Empty<InputControlScheme>();

        /// <summary>
        /// Reads the .inputactions JSON: name; maps[] {name, id, actions[] {name, id, type,
        /// processors, interactions}, bindings[] {name, id, path, action, groups, processors,
        /// interactions, isComposite, isPartOfComposite}}; controlSchemes[] {name, bindingGroup}.
        /// Other fields (expectedControlType, ...) are ignored: the bound control decides whether
        /// the value is a float or a Vector2. Composite parts follow their composite binding.
        /// </summary>
        public static InputActionAsset FromJson(string json)
        {
            var asset = CreateInstance<InputActionAsset>();
            using var doc = JsonDocument.Parse(json, new JsonDocumentOptions
            { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip });
            var root = doc.RootElement;
            asset.name = Str(root, "name") ?? "";
            foreach (var m in Items(root, "maps"))
            {
                var map = new InputActionMap(asset, Str(m, "name"), Str(m, "id"));
                asset.maps.Add(map);
                foreach (var a in Items(m, "actions"))
                {
                    var typeName = Str(a, "type") ?? "Value";
                    if (!Enum.TryParse(typeName, true, out InputActionType type))
                    {
                        Debug.LogWarning($"Input action '{Str(a, "name")}': unknown type '{typeName}', read as Value.");
                        type = InputActionType.Value;
                    }
                    WarnInteractions(Str(a, "interactions"), Str(a, "name"));
                    map.actions.Add(new InputAction(map, Str(a, "name"), Str(a, "id"), type, Str(a, "processors")));
                }
                InputAction composite = null; // the action whose composite the following parts join
                foreach (var b in Items(m, "bindings"))
                {
                    var binding = new InputBinding
                    {
                        name = Str(b, "name"), id = Str(b, "id"), path = Str(b, "path") ?? "",
                        action = Str(b, "action"), groups = Str(b, "groups"), processors = Str(b, "processors"),
                        interactions = Str(b, "interactions"),
                        isComposite = Bool(b, "isComposite"), isPartOfComposite = Bool(b, "isPartOfComposite"),
                    };
                    WarnInteractions(binding.interactions, binding.action);
                    if (binding.isPartOfComposite)
                    {
                        if (composite is null) Debug.LogWarning($"Input binding '{binding.path}' is a composite part without a composite; ignored.");
                        else composite.AddBinding(binding);
                        continue;
                    }
                    composite = null;
                    var action = map.FindAction(binding.action ?? "");
                    if (action is null)
                    {
                        Debug.LogWarning($"Input binding '{binding.path}' names no action of map '{map.name}' ('{binding.action}'); ignored.");
                        continue;
                    }
                    action.AddBinding(binding);
                    if (binding.isComposite) composite = action;
                }
            }
            asset.schemes = Items(root, "controlSchemes")
                .Select(s => new InputControlScheme { name = Str(s, "name"), bindingGroup = Str(s, "bindingGroup") })
                .ToArray();
            return asset;
        }

        private static IEnumerable<JsonElement> Items(JsonElement e, string key) =>
            e.TryGetProperty(key, out var v) && v.ValueKind == JsonValueKind.Array ? v.EnumerateArray() : Enumerable.Empty<JsonElement>();
        private static string Str(JsonElement e, string key) =>
            e.TryGetProperty(key, out var v) && v.ValueKind == JsonValueKind.String ? v.GetString() : null;
        private static bool Bool(JsonElement e, string key) =>
            e.TryGetProperty(key, out var v) && v.ValueKind == JsonValueKind.True;
        private static void WarnInteractions(string interactions, string owner)
        {
            if (!string.IsNullOrEmpty(interactions))
                Debug.LogWarning($"Input '{owner}': interactions '{interactions}' are not supported by the stand-in; ignored.");
        }

        /// <summary>When set, only bindings matching it count (composite parts are checked one by one).</summary>
        public InputBinding? bindingMask { get; set; }
        /// <summary>When set, only bindings to these devices count.</summary>
        public ReadOnlyArray<InputDevice>? devices { get; set; }
        public ReadOnlyArray<InputControlScheme> controlSchemes => new(schemes);

        public InputActionMap FindActionMap(string nameOrId, bool throwIfNotFound = false)
        {
            var map = maps.FirstOrDefault(m => InputAction.NameOrId(nameOrId, m.name, m.id));
            if (map is null && throwIfNotFound)
                throw new ArgumentException($"Cannot find action map '{nameOrId}' in '{name}'", nameof(nameOrId));
            return map;
        }

        /// <summary>Accepts "Map/Action", an action name (first map that has it) or an action id.</summary>
        public InputAction FindAction(string actionNameOrId, bool throwIfNotFound = false)
        {
            InputAction found = null;
            int slash = actionNameOrId.IndexOf('/');
            if (slash >= 0)
                found = FindActionMap(actionNameOrId.Substring(0, slash))?.FindAction(actionNameOrId.Substring(slash + 1));
            else
                found = maps.Select(m => m.FindAction(actionNameOrId)).FirstOrDefault(a => a is not null);
            if (found is null && throwIfNotFound)
                throw new ArgumentException($"No action '{actionNameOrId}' in '{name}'", nameof(actionNameOrId));
            return found;
        }

        /// <summary>Index of the first binding matching the mask within its action's bindings, or -1.</summary>
        public int FindBinding(InputBinding mask, out InputAction action)
        {
            foreach (var a in this)
                for (int i = 0; i < a.bindings.Count; i++)
                    if (a.bindings[i].Matches(mask)) { action = a; return i; }
            action = null;
            return -1;
        }

        public IEnumerable<InputBinding> bindings => this.SelectMany(a => a.bindings);
        public bool Contains(InputAction action) => action is not null && ReferenceEquals(action.actionMap.asset, this);
        public IEnumerator<InputAction> GetEnumerator() => maps.SelectMany(m => m.actions).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
        public void Enable() { foreach (var m in maps) m.Enable(); }
        public void Disable() { foreach (var m in maps) m.Disable(); }
    }

    public class InputActionMap
    {
        internal readonly List<InputAction> actions = new();

        internal InputActionMap(InputActionAsset asset, string name, string id)
        {
            this.asset = asset;
            this.name = name ?? "";
            this.id = id;
        }

        public string name { get; }
        public string id { get; }
        public InputActionAsset asset { get; }
        /// <summary>True while any of its actions is enabled.</summary>
        public bool enabled => actions.Any(a => a.enabled);

        public InputAction FindAction(string nameOrId, bool throwIfNotFound = false)
        {
            var action = actions.FirstOrDefault(a => InputAction.NameOrId(nameOrId, a.name, a.id));
            if (action is null && throwIfNotFound)
                throw new ArgumentException($"No action '{nameOrId}' in action map '{name}'", nameof(nameOrId));
            return action;
        }

        public void Enable() { foreach (var a in actions) a.Enable(); }
        public void Disable() { foreach (var a in actions) a.Disable(); }
        public override string ToString() => name;
    }

    public class InputAction
    {
        /// <summary>A leaf binding's control, or a composite with its parts.</summary>
        private sealed class Source
        {
            public string layout, control;  // lower-case, e.g. "keyboard"/"w", "mouse"/"scroll/y"
            public bool composite, supported;
            public float scale;               // its processors as one factor
            public List<(string part, Source source)> parts = new();
            public InputBinding binding;
        }

        private readonly List<InputBinding> bindingList = new();
        private readonly List<Source> sources = new();
        private readonly float actionScale;
        private int winner = -1;          // index in sources of the binding that drives the value
        private float valueX, valueY;
        private bool valueIsVector;

        internal InputAction(InputActionMap map, string name, string id, InputActionType type, string processors)
        {
            actionMap = map;
            this.name = name ?? "";
            this.id = id;
            this.type = type;
            actionScale = ParseProcessors(processors, this.name);
        }

        public string name { get; }
        public string id { get; }
        public InputActionType type { get; }
        public InputActionMap actionMap { get; }
        public ReadOnlyArray<InputBinding> bindings => new(bindingList.ToArray());
        public InputActionPhase phase { get; private set; } = InputActionPhase.Disabled;
        public bool enabled => phase != InputActionPhase.Disabled;

        public event Action<CallbackContext> started;
        public event Action<CallbackContext> performed;
        public event Action<CallbackContext> canceled;

        /// <summary>Starts from zero; a key already held fires started/performed at the next Update.</summary>
        public void Enable()
        {
            if (enabled) return;
            ResetState(InputActionPhase.Waiting);
            InputSystem.Register(this);
        }

        /// <summary>Fires canceled first if the action is in progress.</summary>
        public void Disable()
        {
            if (!enabled) return;
            InputSystem.Unregister(this);
            bool inProgress = phase is InputActionPhase.Started or InputActionPhase.Performed;
            ResetState(InputActionPhase.Disabled);
            if (inProgress) Fire(canceled, InputActionPhase.Canceled, InputActionPhase.Disabled);
        }

        /// <summary>The current value as float or Vector2; default when nothing drives the action.</summary>
        public TValue ReadValue<TValue>() where TValue : struct => Convert<TValue>(valueX, valueY, valueIsVector, this);

        public override string ToString() => $"{actionMap.name}/{name}";

        public struct CallbackContext
        {
            private readonly float x, y;
            private readonly bool vector;

            internal CallbackContext(InputAction action, InputActionPhase phase, float x, float y, bool vector)
            {
                this.action = action;
                this.phase = phase;
                this.x = x;
                this.y = y;
                this.vector = vector;
            }

            public InputAction action { get; }
            public InputActionPhase phase { get; }
            /// <summary>The action's value when this callback fired (default on canceled).</summary>
            public TValue ReadValue<TValue>() where TValue : struct => Convert<TValue>(x, y, vector, action);
        }

        internal static bool NameOrId(string wanted, string name, string id) =>
            string.Equals(wanted, name, StringComparison.OrdinalIgnoreCase)
            || (id is not null && string.Equals(wanted.Trim('{', '}'), id.Trim('{', '}'), StringComparison.OrdinalIgnoreCase));

        private static TValue Convert<TValue>(float x, float y, bool vector, InputAction action) where TValue : struct
        {
            if (x == 0f && y == 0f) return default;
            if (typeof(TValue) == typeof(float) && !vector) return (TValue)(object)x;
            if (typeof(TValue) == typeof(Vector2) && vector) return (TValue)(object)new Vector2(x, y);
            throw new InvalidOperationException(
                $"Cannot read a {typeof(TValue).Name} from input action '{action}', whose value is a {(vector ? "Vector2" : "float")}");
        }

        internal void AddBinding(InputBinding binding)
        {
            bindingList.Add(binding);
            var source = new Source { binding = binding, scale = ParseProcessors(binding.processors, binding.path) };
            if (binding.isPartOfComposite)
            {
                if (sources.Count > 0 && sources[^1].composite)
                    sources[^1].parts.Add(((binding.name ?? "").ToLowerInvariant(), ParsePath(source)));
                return;
            }
            if (binding.isComposite)
            {
                source.composite = true;
                string kind = binding.path.Split('(')[0].Trim();
                if (!kind.Equals("2DVector", StringComparison.OrdinalIgnoreCase))
                    Debug.LogWarning($"Input action '{name}': composite '{binding.path}' is not supported (only 2DVector); it never actuates.");
                else
                    source.supported = true;
                sources.Add(source);
                return;
            }
            sources.Add(ParsePath(source));
        }

        private Source ParsePath(Source source)
        {
            string path = source.binding.path.Trim();
            int end = path.IndexOf(">/", StringComparison.Ordinal);
            if (!path.StartsWith("<") || end < 0)
            {
                Debug.LogWarning($"Input action '{name}': binding path '{path}' is not '<Device>/control'; it never actuates.");
                return source;
            }
            source.layout = path.Substring(1, end - 1).ToLowerInvariant();
            source.control = path.Substring(end + 2).ToLowerInvariant();
            bool known = source.layout switch
            {
                "keyboard" => !source.control.Contains('/'),
                "mouse" => source.control is "leftbutton" or "rightbutton" or "middlebutton" or "forwardbutton"
                    or "backbutton" or "scroll/y",
                _ => true, // other devices are simply not connected
            };
            if (!known) Debug.LogWarning($"Input action '{name}': control '{path}' is not supported; it never actuates.");
            source.supported = known;
            return source;
        }

        /// <summary>
        /// The processors as one factor: "scale(factor=N)" multiplies by N, e.g. "scale(factor=2)"
        /// gives 2. Others are warned about and ignored.
        /// </summary>
        private static float ParseProcessors(string text, string owner)
        {
            float product = 1f;
            foreach (Match m in Regex.Matches(text ?? "", @"(\w+)\s*(?:\(([^)]*)\))?"))
            {
                string proc = m.Groups[1].Value;
                var factor = Regex.Match(m.Groups[2].Value, @"factor\s*=\s*([^,\s]+)");
                if (!proc.Equals("scale", StringComparison.OrdinalIgnoreCase))
                    Debug.LogWarning($"Input '{owner}': processor '{m.Value}' is not supported; ignored.");
                else if (factor.Success && float.TryParse(factor.Groups[1].Value, NumberStyles.Float, CultureInfo.InvariantCulture, out float f))
                    product *= f;
            }
            return product;
        }

        private bool Active(InputBinding binding, string layout)
        {
            var mask = actionMap.asset.bindingMask;
            if (mask.HasValue && !binding.Matches(mask.Value)) return false;
            var devices = actionMap.asset.devices;
            return !devices.HasValue || devices.Value.Any(d => string.Equals(d.name, layout, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>Value of one source after its processors, its actuation (magnitude before them).</summary>
        private (float x, float y, bool vector, float actuation) ReadSource(Source s)
        {
            float x, y, actuation;
            bool vector;
            if (s.composite)
            {
                if (!s.supported) return (0f, 0f, true, 0f);
                float Part(string part) => s.parts.Where(p => p.part == part && p.source.supported && Active(p.source.binding, p.source.layout))
                    .Select(p => InputSystem.Read(p.source.layout, p.source.control) * p.source.scale)
                    .DefaultIfEmpty(0f).Max();
                x = Part("right") - Part("left");
                y = Part("up") - Part("down");
                float length = MathF.Sqrt(x * x + y * y);
                if (length > 0f) { x /= length; y /= length; }
                (actuation, vector) = (length > 0f ? 1f : 0f, true);
            }
            else
            {
                if (!s.supported || !Active(s.binding, s.layout)) return (0f, 0f, false, 0f);
                (x, y, vector) = (InputSystem.Read(s.layout, s.control), 0f, false);
                actuation = MathF.Abs(x);
            }
            (x, y) = (x * s.scale, y * s.scale);
            return (x, y, vector, actuation);
        }

        /// <summary>
        /// Called by InputSystem.Update: the binding with the highest actuation drives the value (on a
        /// tie the current one keeps it), then the phase changes fire their callbacks.
        /// </summary>
        internal void Evaluate()
        {
            int best = -1;
            (float x, float y, bool vector, float actuation) bestRead = default;
            for (int i = 0; i < sources.Count; i++)
            {
                var r = ReadSource(sources[i]);
                if (r.actuation <= 0f) continue;
                if (best < 0 || r.actuation > bestRead.actuation || (r.actuation == bestRead.actuation && i == winner))
                    (best, bestRead) = (i, r);
            }
            winner = best;
            var (x, y) = best < 0 ? (0f, 0f) : (bestRead.x * actionScale, bestRead.y * actionScale);
            bool vector = best >= 0 && bestRead.vector;

            bool inProgress = phase is InputActionPhase.Started or InputActionPhase.Performed;
            bool active = type == InputActionType.Button ? bestRead.actuation >= 0.5f : (x != 0f || y != 0f);
            bool changed = x != valueX || y != valueY;
            (valueX, valueY, valueIsVector) = (x, y, vector);

            if (!inProgress && active)
            {
                Fire(started, InputActionPhase.Started, InputActionPhase.Started);
                if (phase == InputActionPhase.Started) // a started callback may have disabled the action
                    Fire(performed, InputActionPhase.Performed, InputActionPhase.Performed);
            }
            else if (inProgress && !active)
            {
                (valueX, valueY) = (0f, 0f);
                Fire(canceled, InputActionPhase.Canceled, InputActionPhase.Waiting);
            }
            else if (inProgress && changed && type != InputActionType.Button)
                Fire(performed, InputActionPhase.Performed, InputActionPhase.Performed);
        }

        internal void ResetState(InputActionPhase newPhase)
        {
            phase = newPhase;
            winner = -1;
            (valueX, valueY, valueIsVector) = (0f, 0f, false);
        }

        /// <summary>Calls each subscriber; an exception is logged and the others still run.</summary>
        private void Fire(Action<CallbackContext> callbacks, InputActionPhase reported, InputActionPhase after)
        {
            // During the callbacks phase is the reported one, then `after` unless a callback
            // disabled or re-enabled the action (Disable reports canceled on a disabled action).
            bool live = phase != InputActionPhase.Disabled;
            if (live) phase = reported;
            var context = new CallbackContext(this, reported, valueX, valueY, valueIsVector);
            foreach (Action<CallbackContext> callback in callbacks?.GetInvocationList() ?? Array.Empty<Delegate>())
            {
                try { callback(context); }
                catch (Exception e) { Debug.LogError($"{e}\n(in a '{reported}' callback of input action '{this}')"); }
            }
            if (live && phase == reported) phase = after;
        }
    }
}

namespace UnityEngine.InputSystem.Utilities
{
    /// <summary>A read-only view of an array.</summary>
    public readonly struct ReadOnlyArray<TValue> : IReadOnlyList<TValue>
    {
        private readonly TValue[] items;
        public ReadOnlyArray(TValue[] array) { items = array; }
        public int Count => items?.Length ?? 0;
        public TValue this[int index] => items[index];
        public IEnumerator<TValue> GetEnumerator() => ((IEnumerable<TValue>)(items ?? Array.Empty<TValue>())).GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }
}

namespace UnityEngine.InputSystem.UI
{
    /// <summary>Only added to an EventSystem object; the host calls UI methods directly.</summary>
    public class InputSystemUIInputModule : MonoBehaviour { }
}
