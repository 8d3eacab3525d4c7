using System;

namespace System.Runtime.Versioning
{
    /// <summary>
    /// Indicates that an API is supported on the specified platform.
    /// </summary>
    [AttributeUsage(
        AttributeTargets.Assembly |
        AttributeTargets.Class |
        AttributeTargets.Constructor |
        AttributeTargets.Enum |
        AttributeTargets.Event |
        AttributeTargets.Field |
        AttributeTargets.Interface |
        AttributeTargets.Method |
        AttributeTargets.Module |
        AttributeTargets.Property |
        AttributeTargets.Struct,
        AllowMultiple = true,
        Inherited = false)]
    public sealed class SupportedOSPlatformAttribute : OSPlatformAttribute
    {
        /// <summary>
        /// Added for the older framework, which lacks this attribute, so code that marks
        /// platform-specific APIs still compiles.
        /// </summary>
        public SupportedOSPlatformAttribute(string platformName)
            : base(platformName)
        {
        }
    }
}
