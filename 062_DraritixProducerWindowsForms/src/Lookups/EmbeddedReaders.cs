// Stand-in for the readers of 062's hidden strings and values (the obfuscator's lookups that 062's screens call in place
// of their literals: strings, numbers, flags and default values). The embedded resource that they read and the readers
// themselves are not part of the source, as with 059's (stubs/ObfuscatorRuntime): this stand-in decodes nothing and
// throws when read, so the screens that read them compile and fail at run time at that point.
// Called members only.
using System;

namespace Lookups
{
    /// <summary>
    /// The error that every hidden value raises when it is read.
    /// </summary>
    internal static class HiddenResource
    {
        internal static Exception NotAvailable(string reader)
        {
            return new NotSupportedException(reader + ": the embedded resource with 062's hidden strings and values and its reader are not part of the source.");
        }
    }

    /// <summary>
    /// The hidden numbers and flags, by position.
    /// </summary>
    internal static class EmbeddedDataReader
    {
        internal static int ReadInt32(int position) { throw HiddenResource.NotAvailable(nameof(EmbeddedDataReader)); }

        internal static int GetFlagValue(int position) { throw HiddenResource.NotAvailable(nameof(EmbeddedDataReader)); }

        internal static float ReadSingle(int position) { throw HiddenResource.NotAvailable(nameof(EmbeddedDataReader)); }

        internal static double ReadDouble(int position) { throw HiddenResource.NotAvailable(nameof(EmbeddedDataReader)); }
    }

    /// <summary>
    /// The hidden strings, by position.
    /// </summary>
    internal static class EmbeddedStringReader
    {
        internal static string ReadString(int position) { throw HiddenResource.NotAvailable(nameof(EmbeddedStringReader)); }

        internal static string GetResourceString(int position) { throw HiddenResource.NotAvailable(nameof(EmbeddedStringReader)); }
    }

    /// <summary>
    /// The hidden default values that the screens read in place of their literals.
    /// </summary>
    internal static class GenericUIOptionsHolder
    {
        internal static Draritix.Producer.Windows.Forms.IGenericUIComponentOptions Value { get { throw HiddenResource.NotAvailable(nameof(GenericUIOptionsHolder)); } }
    }

    internal static class EntityRelationHolder
    {
        internal static Draritix.Data.EntityRelation Value { get { throw HiddenResource.NotAvailable(nameof(EntityRelationHolder)); } }
    }

    internal static class EntityFieldHolder
    {
        internal static Draritix.Data.EntityField Value { get { throw HiddenResource.NotAvailable(nameof(EntityFieldHolder)); } }
    }

    internal static class StringHolder
    {
        internal static string Value { get { throw HiddenResource.NotAvailable(nameof(StringHolder)); } }

        internal static string Empty2 { get { throw HiddenResource.NotAvailable(nameof(StringHolder)); } }
    }

    internal static class ImageHolder
    {
        internal static System.Drawing.Image Value { get { throw HiddenResource.NotAvailable(nameof(ImageHolder)); } }
    }

    internal static class FilterObjectHolder
    {
        internal static Draritix.Data.FilterObject Value { get { throw HiddenResource.NotAvailable(nameof(FilterObjectHolder)); } }
    }

    internal static class CheckDetailsGroupShowHandlerHolder
    {
        internal static Draritix.Producer.Windows.Forms.CheckDetailsGroupShowEventHandler Value { get { throw HiddenResource.NotAvailable(nameof(CheckDetailsGroupShowHandlerHolder)); } }
    }

    internal static class ToolStripContainerCache
    {
        internal static System.Windows.Forms.ToolStripContainer ToolStripContainerValue { get { throw HiddenResource.NotAvailable(nameof(ToolStripContainerCache)); } }
    }

    internal static class NullableIntReset
    {
        internal static void ResetNullableInt(ref int? value) { throw HiddenResource.NotAvailable(nameof(NullableIntReset)); }
    }

    internal static class BoolNullableResetter
    {
        internal static void ResetValue(ref bool? value) { throw HiddenResource.NotAvailable(nameof(BoolNullableResetter)); }
    }

    internal static class LabelPrefixImageTypeReset
    {
        internal static void ResetLabelPrefixImageType(ref Draritix.Producer.Windows.Forms.LabelPrefixImageType? value) { throw HiddenResource.NotAvailable(nameof(LabelPrefixImageTypeReset)); }
    }

    internal static class NullableDecimalCast
    {
        internal static decimal? ToNullableDecimal(object value) { throw HiddenResource.NotAvailable(nameof(NullableDecimalCast)); }
    }
}
