/*
 * Turns an XNA Keys value plus a shift flag into the text that key would type. Digits and
 * punctuation use the shifted symbols of the US layout, and letters switch case. Numpad and keypad
 * operator keys ignore shift. Any key not listed returns string.Empty, so the result can be
 * appended without a null check.
 */
using System;
using Microsoft.Xna.Framework.Input;

namespace Six_Sided_Sanctuary
{
    class Keyget
    {
        /// <summary>
        /// A stateless lookup, so the same key and shift always give the same string. Example: D2
        /// gives "2", or "@" with shift.
        /// </summary>
        public static string ConvertKeyToChar(Keys key, bool shift)
        {
            switch (key)
            {
                // Space and Tab return their whitespace character whatever shift is.
                case Keys.Space:
                    return " ";
                case Keys.Tab:
                    return "\t";
                case Keys.D0:
                    return shift ? ")" : "0";
                case Keys.D1:
                    return shift ? "!" : "1";
                case Keys.D2:
                    return shift ? "@" : "2";
                case Keys.D3:
                    return shift ? "#" : "3";
                case Keys.D4:
                    return shift ? "$" : "4";
                case Keys.D5:
                    return shift ? "%" : "5";
                case Keys.D6:
                    return shift ? "^" : "6";
                case Keys.D7:
                    return shift ? "&" : "7";
                case Keys.D8:
                    return shift ? "*" : "8";
                case Keys.D9:
                    return shift ? "(" : "9";
                // Numpad keys always return their digit, so NumPad2 with shift still gives "2".
                case Keys.NumPad0:
                    return "0";
                case Keys.NumPad1:
                    return "1";
                case Keys.NumPad2:
                    return "2";
                case Keys.NumPad3:
                    return "3";
                case Keys.NumPad4:
                    return "4";
                case Keys.NumPad5:
                    return "5";
                case Keys.NumPad6:
                    return "6";
                case Keys.NumPad7:
                    return "7";
                case Keys.NumPad8:
                    return "8";
                case Keys.NumPad9:
                    return "9";
                // Keypad operator keys map to their symbol; Multiply and Add give the same text as
                // shifted D8 and shifted OemPlus.
                case Keys.Add:
                    return "+";
                case Keys.Subtract:
                    return "-";
                case Keys.Multiply:
                    return "*";
                case Keys.Divide:
                    return "/";
                case Keys.Decimal:
                    return ".";
                case Keys.A:
                    return shift ? "A" : "a";
                case Keys.B:
                    return shift ? "B" : "b";
                case Keys.C:
                    return shift ? "C" : "c";
                case Keys.D:
                    return shift ? "D" : "d";
                case Keys.E:
                    return shift ? "E" : "e";
                case Keys.F:
                    return shift ? "F" : "f";
                case Keys.G:
                    return shift ? "G" : "g";
                case Keys.H:
                    return shift ? "H" : "h";
                case Keys.I:
                    return shift ? "I" : "i";
                case Keys.J:
                    return shift ? "J" : "j";
                case Keys.K:
                    return shift ? "K" : "k";
                case Keys.L:
                    return shift ? "L" : "l";
                case Keys.M:
                    return shift ? "M" : "m";
                case Keys.N:
                    return shift ? "N" : "n";
                case Keys.O:
                    return shift ? "O" : "o";
                case Keys.P:
                    return shift ? "P" : "p";
                case Keys.Q:
                    return shift ? "Q" : "q";
                case Keys.R:
                    return shift ? "R" : "r";
                case Keys.S:
                    return shift ? "S" : "s";
                case Keys.T:
                    return shift ? "T" : "t";
                case Keys.U:
                    return shift ? "U" : "u";
                case Keys.V:
                    return shift ? "V" : "v";
                case Keys.W:
                    return shift ? "W" : "w";
                case Keys.X:
                    return shift ? "X" : "x";
                case Keys.Y:
                    return shift ? "Y" : "y";
                case Keys.Z:
                    return shift ? "Z" : "z";
                // Oem keys follow their US-layout legends; for example, OemQuestion gives "/", or
                // "?" with shift.
                case Keys.OemOpenBrackets:
                    return shift ? "{" : "[";
                case Keys.OemCloseBrackets:
                    return shift ? "}" : "]";
                case Keys.OemComma:
                    return shift ? "<" : ",";
                case Keys.OemPeriod:
                    return shift ? ">" : ".";
                case Keys.OemMinus:
                    return shift ? "_" : "-";
                case Keys.OemPlus:
                    return shift ? "+" : "=";
                case Keys.OemQuestion:
                    return shift ? "?" : "/";
                case Keys.OemSemicolon:
                    return shift ? ":" : ";";
                case Keys.OemQuotes:
                    return shift ? "\"" : "'";
                case Keys.OemPipe:
                    return shift ? "|" : "\\";
                case Keys.OemTilde:
                    return shift ? "~" : "`";
            }

            // Keys without a case, such as Enter, Back or the function keys, end up here and yield
            // an empty string.
            return string.Empty;
        }
    }
}
