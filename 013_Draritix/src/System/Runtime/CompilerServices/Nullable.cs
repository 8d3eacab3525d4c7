using System;
using System.CodeDom.Compiler;
using System.Runtime.CompilerServices;

namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Indicates the syntactic nullability of a type or member, such as "a nullable string".
    /// </summary>
    /// <remarks>
    /// This attribute exists because, in the generated IL, nullable reference types are written in the same way as
    /// non-nullable reference types. This attribute is what tells tools (both the compiler and external tools like
    /// ReSharper) the original syntactic nullability of the type.
    /// </remarks>
    /// <example>
    /// The type <c>string?</c> is represented in IL as <c>[Nullable] string</c>.
    /// </example>
    [AttributeUsage(AttributeTargets.Class |
                    AttributeTargets.Property |
                    AttributeTargets.Field |
                    AttributeTargets.Event |
                    AttributeTargets.Parameter |
                    AttributeTargets.ReturnValue |
                    AttributeTargets.GenericParameter, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableAttribute : Attribute {
        /// <summary>
        /// Creates a new attribute instance that indicates a single nullability state.
        /// </summary>
        /// <param name="a">Specifies the nullability of the type.</param>
        public NullableAttribute(byte a) {
            // A single byte is wrapped as a one-element array, so both constructors store flags
            // the same way.
            NullableFlags = new byte[] { a };
        }
        
        /// <summary>
        /// Creates a new attribute instance that specifies the nullability state of each part of a type.
        /// </summary>
        /// <param name="a">Specifies the nullablity of the type.</param>
        public NullableAttribute(byte[] a) { NullableFlags = a; }
    }

    /// <summary>
    /// Indicates that the C# compiler encountered `#nullable` preprocessor directives in the source code.
    /// Applies to types, events, fields, properties, methods, or delegates.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class |
                    AttributeTargets.Struct |
                    AttributeTargets.Method |
                    AttributeTargets.Interface |
                    AttributeTargets.Delegate, AllowMultiple = false, Inherited = false)]
    internal sealed partial class NullableContextAttribute : Attribute {
        /// <summary>
        /// Creates a new <see cref="NullableContextAttribute"/> instance.
        /// </summary>
        /// <param name="a">
        /// Specifies the nullability context (oblivious, not-annotated or annotated)
        /// that was active at the location of the attribute application.
        /// </param>
        public NullableContextAttribute(byte a) { Flag = a; }
    }

    [AttributeUsage(AttributeTargets.Module, AllowMultiple = false, Inherited = false)]
    internal sealed partial class RefSafetyRulesAttribute : Attribute {
        /// <summary>
        /// Creates a new <see cref="RefSafetyRulesAttribute"/> instance with the version of the safety based rules.
        /// </summary>
        /// <param name="a">The version of the safety rules.</param>
        public RefSafetyRulesAttribute(int a) { Version = a; }
    }
}
