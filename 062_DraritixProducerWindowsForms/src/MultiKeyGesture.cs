using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// A gesture of several keys pressed one after the other with the same modifiers (such as Ctrl+K, C), as a
    /// MultiKeyBinding takes it: it matches when the last key of the sequence is pressed after the others, each within a
    /// second of the one before.
    /// </summary>
    public class MultiKeyGesture : KeyGesture
    {
        private static readonly TimeSpan MaximumDelayBetweenKeyPresses = TimeSpan.FromSeconds(1);

        private readonly IList<Key> keys;

        private int currentKeyIndex;

        private DateTime lastKeyPress;

        public MultiKeyGesture(IEnumerable<Key> keys, ModifierKeys modifiers)
            : base(Key.None, modifiers, string.Empty)
        {
            this.keys = keys.ToList().AsReadOnly();
        }

        public IList<Key> Keys => keys;

        public override bool Matches(object targetElement, InputEventArgs inputEventArgs)
        {
            if (!(inputEventArgs is KeyEventArgs args) || args.IsRepeat || keys.Count == 0)
            {
                return false;
            }

            Key key = args.Key == Key.System ? args.SystemKey : args.Key;

            if (key == Key.LeftCtrl || key == Key.RightCtrl || key == Key.LeftShift || key == Key.RightShift || key == Key.LeftAlt || key == Key.RightAlt)
            {
                return false;
            }

            if (currentKeyIndex != 0 && DateTime.UtcNow - lastKeyPress > MaximumDelayBetweenKeyPresses)
            {
                currentKeyIndex = 0;
            }

            if (Keyboard.Modifiers != Modifiers || keys[currentKeyIndex] != key)
            {
                currentKeyIndex = 0;
                return false;
            }

            currentKeyIndex++;
            lastKeyPress = DateTime.UtcNow;

            if (currentKeyIndex < keys.Count)
            {
                args.Handled = true;
                return false;
            }

            currentKeyIndex = 0;
            return true;
        }
    }
}
