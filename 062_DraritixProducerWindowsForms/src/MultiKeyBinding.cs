/*
 * An input binding that accepts only a MultiKeyGesture as its gesture, which can be written as
 * text that MultiKeyGestureConverter parses.
 */
using System;
using System.Windows.Input;

namespace Draritix.Producer.Windows.Forms
{
    public class MultiKeyBinding : InputBinding
    {

        public MultiKeyBinding()
        { }

        [System.ComponentModel.TypeConverter(typeof(MultiKeyGestureConverter))]
        public override InputGesture Gesture
        {
            get
            {
                return base.Gesture as MultiKeyGesture;
            }
            set
            {
                // Any other gesture type, and null, is rejected with an ArgumentException.
                if (value as MultiKeyGesture == null)
                {
                    throw new ArgumentException();
                }
                base.Gesture = value;
            }
        }
    }

}
