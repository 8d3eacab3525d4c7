using System;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer;

/// <summary>
/// Determines which built-in UI editor is appropriate for a provider attribute.
/// </summary>
/// <remarks>
/// <para>
/// Centralizing this decision in one place makes data-driven editor selection easy
/// to test, reason about, and extend without scattering Type checks across the
/// dialog widget layer.
/// </para>
/// </remarks>
public static class ProviderAttributeEditors
{
    public static ProviderAttributeEditorKind GetEditorKind(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ProviderAttributeWrapper providerAttribute,
        Func<ProviderAttributeEditorKind, bool> isOffered = null)
    {
        if (providerAttribute.ValueDisplaySecurityLevel == ProviderAttributeValueDisplaySecurityLevel.Hide)
        {
            return ProviderAttributeEditorKind.None;
        }

        if (providerAttribute.Type == typeof(bool) || providerAttribute.Type == typeof(bool?))
        {
            switch (providerAttribute.ValueDisplaySecurityLevel)
            {
                case ProviderAttributeValueDisplaySecurityLevel.Show:
                    return ProviderAttributeEditorKind.Boolean;

                case ProviderAttributeValueDisplaySecurityLevel.Obfuscate:
                    throw new DraritixSystemException(owner, executionOptions, "itgenpwr001", "Obfuscated boolean not supported.");
            }
        }

        // Integer-like types skip this block, so a numeric attribute whose ValueKind is Choice or
        // File still gets a numeric editor.
        if (providerAttribute.ValueDisplaySecurityLevel == ProviderAttributeValueDisplaySecurityLevel.Show
            && !IsIntegerLike(providerAttribute.Type))
        {
            switch (providerAttribute.ValueKind)
            {
                case ProviderAttributeValueKind.Directory:
                // File values share the Directory editor, and FileList shares DirectoryList. When
                // isOffered refuses the editor, the break leads on to the later rules.
                case ProviderAttributeValueKind.File:
                    if (isOffered == null || isOffered(ProviderAttributeEditorKind.Directory))
                    {
                        return ProviderAttributeEditorKind.Directory;
                    }

                    break;

                case ProviderAttributeValueKind.DirectoryList:
                case ProviderAttributeValueKind.FileList:
                    if (isOffered == null || isOffered(ProviderAttributeEditorKind.DirectoryList))
                    {
                        return ProviderAttributeEditorKind.DirectoryList;
                    }

                    break;

                case ProviderAttributeValueKind.Choice:
                    if (isOffered == null || isOffered(ProviderAttributeEditorKind.Choice))
                    {
                        // A Choice attribute whose AllowedValues is null or empty gets no choice
                        // list and falls through.
                        if (providerAttribute.AllowedValues is { Length: > 0 })
                        {
                            return ProviderAttributeEditorKind.Choice;
                        }
                    }

                    break;
            }
        }

        // Fractional takes precedence over plain integer: a fractional decimal would
        // otherwise route to the integer editor and hide the fractional value.
        if (isOffered == null || isOffered(ProviderAttributeEditorKind.Fraction))
        {
            if (providerAttribute.ValueDisplaySecurityLevel == ProviderAttributeValueDisplaySecurityLevel.Show &&
                FractionTextUtility.IsFractional(providerAttribute.Type))
            {
                return ProviderAttributeEditorKind.Fraction;
            }
        }

        if (IsIntegerLike(providerAttribute.Type))
        {
            switch (providerAttribute.ValueDisplaySecurityLevel)
            {
                case ProviderAttributeValueDisplaySecurityLevel.Show:
                    return ProviderAttributeEditorKind.Integer;

                case ProviderAttributeValueDisplaySecurityLevel.Obfuscate:
                    throw new DraritixSystemException(owner, executionOptions, "itgenpwr002", "Obfuscated integer not supported.");
            }
        }

        return providerAttribute.ValueDisplaySecurityLevel switch
        {
            ProviderAttributeValueDisplaySecurityLevel.Show => ProviderAttributeEditorKind.Text,
            ProviderAttributeValueDisplaySecurityLevel.Obfuscate => ProviderAttributeEditorKind.Password,
            _ => ProviderAttributeEditorKind.None
        };
    }

    /// <summary>
    /// Unwraps Nullable first, so int? and int are treated alike. Float, double and decimal count
    /// as well, so the Fraction rule must run before the Integer rule to claim them.
    /// </summary>
    private static bool IsIntegerLike(Type type)
    {
        var actualType = Nullable.GetUnderlyingType(type) ?? type;

        return actualType == typeof(byte) || actualType == typeof(sbyte) ||
               actualType == typeof(short) || actualType == typeof(ushort) ||
               actualType == typeof(int) || actualType == typeof(uint) ||
               actualType == typeof(long) || actualType == typeof(ulong) ||
               actualType == typeof(float) || actualType == typeof(double) ||
               actualType == typeof(decimal);
    }
}
