using System;

namespace DRABEDEX
{
    /// <summary>
    /// Marks a model class with a numeric flag value, kept for readers by reflection.
    /// </summary>
    [AttributeUsage(AttributeTargets.All, AllowMultiple = true)]
    internal sealed class QVX : Attribute
    {
        public QVX(int value = 0)
        {
            Value = value;
        }

        /// <summary>
        /// The flag value as the Atlassian models give it.
        /// </summary>
        public QVX(Draritix.Data.Core.PropertyFlags value)
            : this((int)value)
        {
        }

        public int Value { get; }

        /// <summary>
        /// The flag as Teamleader's error models name it (QVX.E.NoQueryableObject).
        /// </summary>
        public enum E
        {
            NoQueryableObject
        }

        public QVX(E value)
            : this((int)value)
        {
        }
    }
}
