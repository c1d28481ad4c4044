// Stand-in for UnityEngine.KeyCode: Unity's key codes with their numeric values.
namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0, Backspace = 8, Tab = 9, Clear = 12, Return = 13, Pause = 19, Escape = 27, Space = 32, Exclaim = 33,
        DoubleQuote = 34, Hash = 35, Dollar = 36, Percent = 37, Ampersand = 38, Quote = 39, LeftParen = 40, RightParen = 41,
        Asterisk = 42, Plus = 43, Comma = 44, Minus = 45, Period = 46, Slash = 47, Alpha0 = 48, Alpha1 = 49, Alpha2 = 50,
        Alpha3 = 51, Alpha4 = 52, Alpha5 = 53, Alpha6 = 54, Alpha7 = 55, Alpha8 = 56, Alpha9 = 57, Colon = 58,
        Semicolon = 59, Less = 60, Equals = 61, Greater = 62, Question = 63, At = 64, LeftBracket = 91, Backslash = 92,
        RightBracket = 93, Caret = 94, Underscore = 95, BackQuote = 96, A = 97, B = 98, C = 99, D = 100, E = 101,
        F = 102, G = 103, H = 104, I = 105, J = 106, K = 107, L = 108, M = 109, N = 110, O = 111, P = 112, Q = 113,
        R = 114, S = 115, T = 116, U = 117, V = 118, W = 119, X = 120, Y = 121, Z = 122, LeftCurlyBracket = 123,
        Pipe = 124, RightCurlyBracket = 125, Tilde = 126, Delete = 127, World0 = 160, World1 = 161, World2 = 162,
        World3 = 163, World4 = 164, World5 = 165, World6 = 166, World7 = 167, World8 = 168, World9 = 169, World10 = 170,
        World11 = 171, World12 = 172, World13 = 173, World14 = 174, World15 = 175, World16 = 176, World17 = 177,
        World18 = 178, World19 = 179, World20 = 180, World21 = 181, World22 = 182, World23 = 183, World24 = 184,
        World25 = 185, World26 = 186, World27 = 187, World28 = 188, World29 = 189, World30 = 190, World31 = 191,
        World32 = 192, World33 = 193, World34 = 194, World35 = 195, World36 = 196, World37 = 197, World38 = 198,
        World39 = 199, World40 = 200, World41 = 201, World42 = 202, World43 = 203, World44 = 204, World45 = 205,
        World46 = 206, World47 = 207, World48 = 208, World49 = 209, World50 = 210, World51 = 211, World52 = 212,
        World53 = 213, World54 = 214, World55 = 215, World56 = 216, World57 = 217, World58 = 218, World59 = 219,
        World60 = 220, World61 = 221, World62 = 222, World63 = 223, World64 = 224, World65 = 225, World66 = 226,
        World67 = 227, World68 = 228, World69 = 229, World70 = 230, World71 = 231, World72 = 232, World73 = 233,
        World74 = 234, World75 = 235, World76 = 236, World77 = 237, World78 = 238, World79 = 239, World80 = 240,
        World81 = 241, World82 = 242, World83 = 243, World84 = 244, World85 = 245, World86 = 246, World87 = 247,
        World88 = 248, World89 = 249, World90 = 250, World91 = 251, World92 = 252, World93 = 253, World94 = 254,
        World95 = 255, Keypad0 = 256, Keypad1 = 257, Keypad2 = 258, Keypad3 = 259, Keypad4 = 260, Keypad5 = 261,
        Keypad6 = 262, Keypad7 = 263, Keypad8 = 264, Keypad9 = 265, KeypadPeriod = 266, KeypadDivide = 267, KeypadMultiply = 268,
        KeypadMinus = 269, KeypadPlus = 270, KeypadEnter = 271, KeypadEquals = 272, UpArrow = 273, DownArrow = 274,
        RightArrow = 275, LeftArrow = 276, Insert = 277, Home = 278, End = 279, PageUp = 280, PageDown = 281, F1 = 282,
        F2 = 283, F3 = 284, F4 = 285, F5 = 286, F6 = 287, F7 = 288, F8 = 289, F9 = 290, F10 = 291, F11 = 292, F12 = 293,
        F13 = 294, F14 = 295, F15 = 296, Numlock = 300, CapsLock = 301, ScrollLock = 302, RightShift = 303, LeftShift = 304,
        RightControl = 305, LeftControl = 306, RightAlt = 307, LeftAlt = 308, RightCommand = 309, RightApple = 309,
        LeftCommand = 310, LeftApple = 310, LeftWindows = 311, RightWindows = 312, AltGr = 313, Help = 315, Print = 316,
        SysReq = 317, Break = 318, Menu = 319, Mouse0 = 323, Mouse1 = 324, Mouse2 = 325, Mouse3 = 326, Mouse4 = 327,
        Mouse5 = 328, Mouse6 = 329, JoystickButton0 = 330, JoystickButton1 = 331, JoystickButton2 = 332, JoystickButton3 = 333,
        JoystickButton4 = 334, JoystickButton5 = 335, JoystickButton6 = 336, JoystickButton7 = 337, JoystickButton8 = 338,
        JoystickButton9 = 339, JoystickButton10 = 340, JoystickButton11 = 341, JoystickButton12 = 342, JoystickButton13 = 343,
        JoystickButton14 = 344, JoystickButton15 = 345, JoystickButton16 = 346, JoystickButton17 = 347, JoystickButton18 = 348,
        JoystickButton19 = 349
    }
}
