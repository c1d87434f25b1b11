// A stand-in for the XNA Framework 4.0, which no package registry serves for net48 under Mono.
// Keyboard does real work: the game window (a Windows Forms form, see Game.cs) and tests feed key
// presses and releases through Keyboard.SetKey, and Keyboard.GetState() returns the keys held.
// GamePad is plain: it reports that no pad is connected.
using System;
using System.Collections.Generic;

namespace Microsoft.Xna.Framework
{
    public enum PlayerIndex { One, Two, Three, Four }
}

namespace Microsoft.Xna.Framework.Input
{
    // The values are the Windows virtual-key codes, as XNA's are.
    public enum Keys
    {
        None = 0, Back = 8, Tab = 9, Enter = 13, Escape = 27, Space = 32,
        Left = 37, Up = 38, Right = 39, Down = 40,
        D0 = 48, D1, D2, D3, D4, D5, D6, D7, D8, D9,
        A = 65, B, C, D, E, F, G, H, I, J, K, L, M, N, O, P, Q, R, S, T, U, V, W, X, Y, Z,
        NumPad0 = 96, NumPad1, NumPad2, NumPad3, NumPad4, NumPad5, NumPad6, NumPad7, NumPad8, NumPad9,
        Multiply = 106, Add = 107, Subtract = 109, Decimal = 110, Divide = 111,
        F1 = 112, F2, F3, F4, F5, F6, F7, F8, F9, F10, F11, F12,
        LeftShift = 160, RightShift = 161, LeftControl = 162, RightControl = 163, LeftAlt = 164, RightAlt = 165,
        OemSemicolon = 186, OemPlus = 187, OemComma = 188, OemMinus = 189, OemPeriod = 190, OemQuestion = 191, OemTilde = 192,
        OemOpenBrackets = 219, OemPipe = 220, OemCloseBrackets = 221, OemQuotes = 222, OemBackslash = 226,
    }

    public struct KeyboardState
    {
        readonly Keys[] pressed; // ascending; null when no key is held

        internal KeyboardState(Keys[] pressed) { this.pressed = pressed; }

        public bool IsKeyDown(Keys key) => pressed != null && Array.IndexOf(pressed, key) >= 0;
        public Keys[] GetPressedKeys() => pressed == null ? new Keys[0] : (Keys[])pressed.Clone();
    }

    public static class Keyboard
    {
        static readonly SortedSet<Keys> held = new SortedSet<Keys>();

        public static KeyboardState GetState()
        {
            lock (held) return new KeyboardState(held.Count == 0 ? null : new List<Keys>(held).ToArray());
        }

        // The one entry for key presses: the game window calls it for its key events, and tests
        // press and release keys through it. Keys.None and values outside the Keys enum are ignored.
        public static void SetKey(Keys key, bool down)
        {
            if (key == Keys.None || !Enum.IsDefined(typeof(Keys), key)) return;
            lock (held)
            {
                if (down) held.Add(key);
                else held.Remove(key);
            }
        }

        internal static void ReleaseAll()
        {
            lock (held) held.Clear();
        }
    }

    [Flags]
    public enum Buttons
    {
        DPadUp = 1, DPadDown = 2, DPadLeft = 4, DPadRight = 8, Start = 16,
        A = 4096, B = 8192, Y = 32768,
        RightTrigger = 4194304,
        RightThumbstickUp = 16777216, RightThumbstickDown = 33554432, RightThumbstickRight = 67108864, RightThumbstickLeft = 134217728,
        LeftThumbstickUp = 268435456, LeftThumbstickDown = 536870912, LeftThumbstickRight = 1073741824, LeftThumbstickLeft = 2097152,
    }

    // No pad is ever connected.
    public struct GamePadState
    {
        public bool IsButtonDown(Buttons button) => false;
    }

    public static class GamePad
    {
        public static GamePadState GetState(PlayerIndex playerIndex) => new GamePadState();
    }
}
