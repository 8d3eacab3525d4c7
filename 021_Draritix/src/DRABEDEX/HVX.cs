using System;

namespace DRABEDEX
{
    /// <summary>
    /// Marks a model class with a numeric flag value, kept for readers by reflection.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    internal sealed class HVX : Attribute
    {
        public HVX(int value = 0)
        {
            Value = value;
        }

        /// <summary>
        /// The flag value as the Atlassian models give it.
        /// </summary>
        public HVX(Draritix.Data.Core.HideFlags value)
            : this((int)value)
        {
        }

        public int Value { get; }

        /// <summary>
        /// The flag as Teamleader's error models name it (HVX.E.NoHiddenColumns).
        /// </summary>
        public enum E
        {
            NoHiddenColumns
        }

        public HVX(E value)
            : this((int)value)
        {
        }
    }
}
