// Stand-in for UnityEngine.Input: key, mouse, axis and text state fed by EngineHost, with per-frame edges.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Input
    {
        static readonly HashSet<KeyCode> hostHeld = new HashSet<KeyCode>(), pressed = new HashSet<KeyCode>();
        static HashSet<KeyCode> held = new HashSet<KeyCode>(), down = new HashSet<KeyCode>(), up = new HashSet<KeyCode>();
        static readonly Dictionary<string, KeyCode> names = new Dictionary<string, KeyCode>();
        static string pendingText = "", frameText = "";
        static Vector3 hostMouse, mouse, lastMouse;
        static float pendingScroll, scroll;

        static Input()
        {
            void N(string n, KeyCode k) => names[n] = k;
            for (int i = 0; i < 26; i++) N(((char)('a' + i)).ToString(), KeyCode.A + i);
            for (int i = 0; i < 10; i++)
            {
                N(i.ToString(), KeyCode.Alpha0 + i);
                N("[" + i + "]", KeyCode.Keypad0 + i);
            }
            for (int i = 1; i <= 15; i++) N("f" + i, KeyCode.F1 + i - 1);
            for (int i = 0; i < 7; i++) N("mouse " + i, KeyCode.Mouse0 + i);
            for (int i = 0; i < 20; i++) N("joystick button " + i, KeyCode.JoystickButton0 + i);
            for (int i = 0; i < 96; i++) N("world " + i, KeyCode.World0 + i);
            string[] named = { "backspace", "tab", "clear", "return", "pause", "escape", "space", "delete", "up", "down", "right", "left", "insert", "home", "end",
                "page up", "page down", "numlock", "caps lock", "scroll lock", "right shift", "left shift", "right ctrl", "left ctrl", "right alt", "left alt",
                "right cmd", "left cmd", "left super", "right super", "alt gr", "help", "print", "sys req", "break", "menu", "[.]", "[/]", "[*]", "[-]", "[+]", "enter", "equals" };
            KeyCode[] codes = { KeyCode.Backspace, KeyCode.Tab, KeyCode.Clear, KeyCode.Return, KeyCode.Pause, KeyCode.Escape, KeyCode.Space, KeyCode.Delete,
                KeyCode.UpArrow, KeyCode.DownArrow, KeyCode.RightArrow, KeyCode.LeftArrow, KeyCode.Insert, KeyCode.Home, KeyCode.End, KeyCode.PageUp, KeyCode.PageDown,
                KeyCode.Numlock, KeyCode.CapsLock, KeyCode.ScrollLock, KeyCode.RightShift, KeyCode.LeftShift, KeyCode.RightControl, KeyCode.LeftControl,
                KeyCode.RightAlt, KeyCode.LeftAlt, KeyCode.RightCommand, KeyCode.LeftCommand, KeyCode.LeftWindows, KeyCode.RightWindows, KeyCode.AltGr,
                KeyCode.Help, KeyCode.Print, KeyCode.SysReq, KeyCode.Break, KeyCode.Menu, KeyCode.KeypadPeriod, KeyCode.KeypadDivide, KeyCode.KeypadMultiply,
                KeyCode.KeypadMinus, KeyCode.KeypadPlus, KeyCode.KeypadEnter, KeyCode.KeypadEquals };
            for (int i = 0; i < named.Length; i++) N(named[i], codes[i]);
            const string sym = "!\"#$&'()*+,-./:;<=>?@[\\]^_`";
            KeyCode[] symCodes = { KeyCode.Exclaim, KeyCode.DoubleQuote, KeyCode.Hash, KeyCode.Dollar, KeyCode.Ampersand, KeyCode.Quote, KeyCode.LeftParen,
                KeyCode.RightParen, KeyCode.Asterisk, KeyCode.Plus, KeyCode.Comma, KeyCode.Minus, KeyCode.Period, KeyCode.Slash, KeyCode.Colon, KeyCode.Semicolon,
                KeyCode.Less, KeyCode.Equals, KeyCode.Greater, KeyCode.Question, KeyCode.At, KeyCode.LeftBracket, KeyCode.Backslash, KeyCode.RightBracket,
                KeyCode.Caret, KeyCode.Underscore, KeyCode.BackQuote };
            for (int i = 0; i < sym.Length; i++) N(sym[i].ToString(), symCodes[i]);
        }

        static readonly HashSet<string> unknown = new HashSet<string>();

        // Unity throws for an unknown key name; this logs it once and reports the key as not pressed.
        static KeyCode Named(string name)
        {
            if (name != null && names.TryGetValue(name, out KeyCode k)) return k;
            if (unknown.Add(name ?? "")) Debug.LogError("Input Key named: " + name + " is unknown");
            return KeyCode.None;
        }

        public static bool GetKey(KeyCode key) => held.Contains(key);
        public static bool GetKeyDown(KeyCode key) => down.Contains(key);
        public static bool GetKeyUp(KeyCode key) => up.Contains(key);
        public static bool GetKey(string name) => held.Contains(Named(name));
        public static bool GetKeyDown(string name) => down.Contains(Named(name));
        public static bool GetKeyUp(string name) => up.Contains(Named(name));
        public static bool GetMouseButton(int button) => held.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonDown(int button) => down.Contains(KeyCode.Mouse0 + button);
        public static bool GetMouseButtonUp(int button) => up.Contains(KeyCode.Mouse0 + button);

        /// <summary>
        /// Buttons come from this fixed table, not from the project's Input Manager settings as in
        /// Unity.
        /// </summary>
        static readonly Dictionary<string, KeyCode[]> buttons = new Dictionary<string, KeyCode[]>
        {
            ["Fire1"] = new[] { KeyCode.LeftControl, KeyCode.Mouse0 }, ["Fire2"] = new[] { KeyCode.LeftAlt, KeyCode.Mouse1 },
            ["Fire3"] = new[] { KeyCode.LeftShift, KeyCode.Mouse2 }, ["Jump"] = new[] { KeyCode.Space },
            ["Submit"] = new[] { KeyCode.Return, KeyCode.KeypadEnter }, ["Cancel"] = new[] { KeyCode.Escape }
        };
        static bool Button(string name, HashSet<KeyCode> set)
        {
            if (!buttons.TryGetValue(name, out KeyCode[] keys)) throw new ArgumentException("Input Button " + name + " is not setup.");
            foreach (KeyCode k in keys) if (set.Contains(k)) return true;
            return false;
        }
        public static bool GetButton(string buttonName) => Button(buttonName, held);
        public static bool GetButtonDown(string buttonName) => Button(buttonName, down);
        public static bool GetButtonUp(string buttonName) => Button(buttonName, up);

        /// <summary>
        /// Returns the raw value with no smoothing, unlike Unity, whose GetAxis eases keyboard axes
        /// by the axis gravity and sensitivity.
        /// </summary>
        public static float GetAxis(string axisName) => GetAxisRaw(axisName);
        public static float GetAxisRaw(string axisName)
        {
            switch (axisName)
            {
                case "Horizontal": return Pair(KeyCode.D, KeyCode.RightArrow, KeyCode.A, KeyCode.LeftArrow);
                case "Vertical": return Pair(KeyCode.W, KeyCode.UpArrow, KeyCode.S, KeyCode.DownArrow);
                case "Mouse X": return (mouse.x - lastMouse.x) * 0.1f;
                case "Mouse Y": return (mouse.y - lastMouse.y) * 0.1f;
                case "Mouse ScrollWheel": return scroll;
            }
            // An unknown axis gives 0 here; Unity throws an ArgumentException saying the axis is
            // not set up.
            return 0f;
        }
        static float Pair(KeyCode p1, KeyCode p2, KeyCode n1, KeyCode n2)
            => (held.Contains(p1) || held.Contains(p2) ? 1f : 0f) - (held.Contains(n1) || held.Contains(n2) ? 1f : 0f);
        public static void ResetInputAxes()
        {
            held.Clear();
            down.Clear();
            up.Clear();
        }
        /// <summary>
        /// Joysticks, touches, IME composition and acceleration always report fixed empty or zero
        /// values here.
        /// </summary>
        public static string[] GetJoystickNames() => new string[0];

        public static Vector3 mousePosition => mouse;
        public static Vector2 mouseScrollDelta => new Vector2(0f, GetAxisRaw("Mouse ScrollWheel"));
        public static bool mousePresent => true;
        public static string inputString => frameText;
        public static bool anyKey => held.Count > 0;
        public static bool anyKeyDown => down.Count > 0;
        public static int touchCount => 0;
        public static bool touchSupported => false;
        public static bool multiTouchEnabled { get; set; }
        public static bool simulateMouseWithTouches { get; set; }
        public static string compositionString => "";
        public static Vector2 compositionCursorPos { get; set; }
        public static Vector3 acceleration => Vector3.zero;

        // ---- host feed ----
        internal static void SetKey(KeyCode key, bool isDown)
        {
            if (isDown) hostHeld.Add(key);
            else hostHeld.Remove(key);
        }
        internal static void PressKey(KeyCode key) => pressed.Add(key);
        internal static void SetMouse(Vector3 position) => hostMouse = position;
        internal static void AddText(string s) => pendingText += s;
        internal static void Scroll(float delta) => pendingScroll += delta;
        internal static void BeginFrame()
        {
            var now = new HashSet<KeyCode>(hostHeld);
            now.UnionWith(pressed);
            pressed.Clear();
            down = new HashSet<KeyCode>(now);
            down.ExceptWith(held);
            up = new HashSet<KeyCode>(held);
            up.ExceptWith(now);
            held = now;
            frameText = pendingText;
            pendingText = "";
            lastMouse = mouse;
            mouse = hostMouse;
            scroll = pendingScroll;
            pendingScroll = 0f;
        }
        internal static void Reset()
        {
            hostHeld.Clear();
            pressed.Clear();
            held = new HashSet<KeyCode>();
            down = new HashSet<KeyCode>();
            up = new HashSet<KeyCode>();
            pendingText = frameText = "";
            hostMouse = mouse = lastMouse = Vector3.zero;
            pendingScroll = scroll = 0f;
        }
    }
}
