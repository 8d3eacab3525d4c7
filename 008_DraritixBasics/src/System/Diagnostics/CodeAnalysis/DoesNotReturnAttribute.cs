namespace System.Diagnostics.CodeAnalysis
{
    /// <summary>
    /// Specifies that a method that will never return under any circumstance.
    /// </summary>
    [AttributeUsage(AttributeTargets.Method, Inherited = false)]
    public sealed class DoesNotReturnAttribute : Attribute
    {
        /// <summary>
        /// Lets nullable analysis treat code after a call to the marked method as unreachable.
        /// </summary>
        public DoesNotReturnAttribute()
        {
        }
    }
}
