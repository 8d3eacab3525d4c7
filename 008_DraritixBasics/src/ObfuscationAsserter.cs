using System.Reflection;

namespace Draritix.Basics;

/// <summary>
/// Checks that the basics assembly is in the obfuscation state that its
/// <see cref="AssemblyObfuscated"/> attribute declares.
/// </summary>
public static class ObfuscationAsserter
{
    /// <summary>
    /// Raises an error when the assembly declares itself obfuscated while its type names are
    /// readable, or declares itself not obfuscated while they are changed. An assembly without the
    /// attribute declares nothing and passes.
    /// </summary>
    public static void Check(GlobalState owner, ExecutionOptions executionOptions)
    {
        Assembly assembly = typeof(ObfuscationAsserter).Assembly;

        AssemblyObfuscated declaration = assembly.GetCustomAttribute<AssemblyObfuscated>();

        if (declaration == null)
        {
            return;
        }

        // nameof is fixed at compile time, while an obfuscator renames the type afterwards.
        bool isObfuscated = typeof(ObfuscationAsserter).Name != nameof(ObfuscationAsserter);

        if (isObfuscated != declaration.Obfuscated)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenoba001", $"Assembly '{assembly.GetName().Name}' declares obfuscated '{declaration.Obfuscated}', but is obfuscated '{isObfuscated}'.");
        }
    }
}
