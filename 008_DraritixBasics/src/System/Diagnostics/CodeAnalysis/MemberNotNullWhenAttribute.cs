namespace System.Diagnostics.CodeAnalysis
{
    /// <summary>
    /// Specifies that when a method returns given <see cref="ReturnValue"/>,
    /// the specified <see cref="Members"/> are not <see langword="null"/>.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Method |
        AttributeTargets.Property,
        Inherited = false,
        AllowMultiple = true)]
    public sealed class MemberNotNullWhenAttribute : Attribute
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MemberNotNullWhenAttribute"/> class.
        /// </summary>
        /// <param name="returnValue">The return value condition.</param>
        /// <param name="member">The field or property member that is promised to be not-null.</param>
        public MemberNotNullWhenAttribute(bool returnValue, string member)
        {
            // This overload covers the common case of a single member by wrapping the name in a
            // one-element array, so Members is always an array.
            ReturnValue = returnValue;
            Members = new[] { member };
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="MemberNotNullWhenAttribute"/> class.
        /// </summary>
        /// <param name="returnValue">The return value condition.</param>
        /// <param name="members">The field or property members that are promised to be not-null.</param>
        public MemberNotNullWhenAttribute(bool returnValue, params string[] members)
        {
            // The params array is stored as given, and the names are field or property names
            // checked against the return value.
            ReturnValue = returnValue;
            Members = members;
        }

        /// <summary>
        /// Gets the return value condition.
        /// </summary>
        public bool ReturnValue { get; }

        /// <summary>
        /// Gets field or property member names.
        /// </summary>
        public string[] Members { get; }
    }
}
