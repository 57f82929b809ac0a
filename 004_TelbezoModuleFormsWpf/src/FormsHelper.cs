/*
 * Configures Caliburn.Micro for this assembly. Views for types in the form data namespace are
 * looked up in this assembly's View namespace, and three special values become usable as action
 * parameters. $pressedkey turns a key event into a character through KeyToChar, which reads the
 * live keyboard state for modifiers and maps digits and punctuation as on a US keyboard layout.
 * InitCaliburn should run once, because adding an existing key to SpecialValues throws.
 */
using System;
using System.Windows;
using System.Windows.Input;
using Caliburn.Micro;
using Keyboard = System.Windows.Input.Keyboard;

namespace Telbezo.Module.Forms.Wpf;

public static class FormsHelper
{
    public static void InitCaliburn()
    {
        //maps the form data namespace to the views of this assembly
        ViewLocator.AddSubNamespaceMapping("Telbezo.Data.Forms",
            "Telbezo.Module.Forms.Wpf", "View");



        // Key events yield the mapped character, boxed as object. Other event args yield null, and
        // a key with no mapping yields '\0'.
        MessageBinder.SpecialValues.Add("$pressedkey",
            context =>
            {
                var keyEventArgs = context.EventArgs as KeyEventArgs;
                return keyEventArgs != null
                    ? KeyToChar(keyEventArgs.Key)
                    : null;
            });

        // Gives the element that raised the routed event, which may be a child of the element the
        // action is attached to; non-routed event args give null.
        MessageBinder.SpecialValues.Add("$originalsource",
            context =>
            {
                var rea = context.EventArgs as RoutedEventArgs;
                return rea?.OriginalSource;
            });

        // Passes the SelectionChangedEventArgs itself, or null when the event args are of another
        // type.
        MessageBinder.SpecialValues.Add("selectionchanged", context => 
            context.EventArgs as System.Windows.Controls.SelectionChangedEventArgs
        );
        
    }
    /// <summary>
    /// Returns '\0' whenever Alt or Ctrl is held, so shortcut chords produce no character.
    /// </summary>
    static char KeyToChar(Key key)
    {
        if(Keyboard.IsKeyDown(Key.LeftAlt) || Keyboard.IsKeyDown(Key.RightAlt) ||
           Keyboard.IsKeyDown(Key.LeftCtrl) || Keyboard.IsKeyDown(Key.RightCtrl))
            return '\0';

        var capsOn = Keyboard.IsKeyToggled(Key.CapsLock);
        var shiftDown = Keyboard.IsKeyDown(Key.LeftShift) || Keyboard.IsKeyDown(Key.RightShift);
        // Letters are upper case when exactly one of Caps Lock and Shift is active. For example,
        // Caps Lock on with Shift down gives 'a', and only Shift down gives 'A'.
        var upperCaseAlpha = capsOn && !shiftDown || (!capsOn && shiftDown);
        switch(key)
        {
            case Key.Enter: return '\n';
            case Key.A: return upperCaseAlpha ? 'A' : 'a';
            case Key.B: return upperCaseAlpha ? 'B' : 'b';
            case Key.C: return upperCaseAlpha ? 'C' : 'c';
            case Key.D: return upperCaseAlpha ? 'D' : 'd';
            case Key.E: return upperCaseAlpha ? 'E' : 'e';
            case Key.F: return upperCaseAlpha ? 'F' : 'f';
            case Key.G: return upperCaseAlpha ? 'G' : 'g';
            case Key.H: return upperCaseAlpha ? 'H' : 'h';
            case Key.I: return upperCaseAlpha ? 'I' : 'i';
            case Key.J: return upperCaseAlpha ? 'J' : 'j';
            case Key.K: return upperCaseAlpha ? 'K' : 'k';
            case Key.L: return upperCaseAlpha ? 'L' : 'l';
            case Key.M: return upperCaseAlpha ? 'M' : 'm';
            case Key.N: return upperCaseAlpha ? 'N' : 'n';
            case Key.O: return upperCaseAlpha ? 'O' : 'o';
            case Key.P: return upperCaseAlpha ? 'P' : 'p';
            case Key.Q: return upperCaseAlpha ? 'Q' : 'q';
            case Key.R: return upperCaseAlpha ? 'R' : 'r';
            case Key.S: return upperCaseAlpha ? 'S' : 's';
            case Key.T: return upperCaseAlpha ? 'T' : 't';
            case Key.U: return upperCaseAlpha ? 'U' : 'u';
            case Key.V: return upperCaseAlpha ? 'V' : 'v';
            case Key.W: return upperCaseAlpha ? 'W' : 'w';
            case Key.X: return upperCaseAlpha ? 'X' : 'x';
            case Key.Y: return upperCaseAlpha ? 'Y' : 'y';
            case Key.Z: return upperCaseAlpha ? 'Z' : 'z';
            // Digits and punctuation follow Shift alone and ignore Caps Lock. For example, Shift
            // with D2 gives '@', while Caps Lock with D2 still gives '2'.
            case Key.D0: return shiftDown ? ')' : '0';
            case Key.D1: return shiftDown ? '!' : '1';
            case Key.D2: return shiftDown ? '@' : '2';
            case Key.D3: return shiftDown ? '#' : '3';
            case Key.D4: return shiftDown ? '$' : '4';
            case Key.D5: return shiftDown ? '%' : '5';
            case Key.D6: return shiftDown ? '^' : '6';
            case Key.D7: return shiftDown ? '&' : '7';
            case Key.D8: return shiftDown ? '*' : '8';
            case Key.D9: return shiftDown ? '(' : '9';
            case Key.OemPlus: return shiftDown ? '+' : '=';
            case Key.OemMinus: return shiftDown ? '_' : '-';
            case Key.Oem2: return shiftDown ? '?' : '/';
            case Key.OemComma: return shiftDown ? '<' : ',';
            case Key.OemPeriod: return shiftDown ? '>' : '.';
            case Key.OemOpenBrackets: return shiftDown ? '{' : '[';
            case Key.OemQuotes: return shiftDown ? '"' : '\'';
            case Key.Oem1: return shiftDown ? ':' : ';';
            case Key.Oem3: return shiftDown ? '~' : '`';
            case Key.Oem5: return shiftDown ? '|' : '\\';
            case Key.Oem6: return shiftDown ? '}' : ']';
            case Key.Tab: return '\t';
            case Key.Space: return ' ';
            // Numpad digits and operators ignore Shift and Caps Lock; only the Alt/Ctrl check
            // above affects them.
            case Key.NumPad0: return '0';
            case Key.NumPad1: return '1';
            case Key.NumPad2: return '2';
            case Key.NumPad3: return '3';
            case Key.NumPad4: return '4';
            case Key.NumPad5: return '5';
            case Key.NumPad6: return '6';
            case Key.NumPad7: return '7';
            case Key.NumPad8: return '8';
            case Key.NumPad9: return '9';
            case Key.Subtract: return '-';
            case Key.Add: return '+';
            case Key.Decimal: return '.';
            case Key.Divide: return '/';
            case Key.Multiply: return '*';
            // Any unmapped key, such as arrows or function keys, yields '\0', the same value as a
            // blocked chord, so callers cannot tell the two cases apart.
            default:
                return '\0';
        }
    }

}
