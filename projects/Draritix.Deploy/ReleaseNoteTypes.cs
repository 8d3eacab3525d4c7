// Written from their callers in 052's ReleaseNote, ReleaseNotes, BundledProducts and the project types (no file of
// the first commit holds them).
namespace Draritix.Deploy
{
    /// <summary>
    /// A tag of a release note: the products or providers it concerns. A tag whose name starts with Product or
    /// Provider is specific to them (ReleaseNote.IsTagProductSpecific, IsTagProviderSpecific).
    /// </summary>
    public enum ReleaseNoteTag
    {
        Undef,
        ProviderAny
    }

    /// <summary>
    /// The state of the change that a release note describes.
    /// </summary>
    public enum ReleaseNoteStatus
    {
        Production
    }

    /// <summary>
    /// The kind of change that a release note describes; the notes are ordered by it within a version.
    /// </summary>
    public enum ReleaseNoteCategory
    {
        Unknown,
        Enhancement
    }

    /// <summary>
    /// A document that is read from and written to XML (ExtensionMethods.FromXml).
    /// </summary>
    public interface ISerializableQueryable
    {
        /// <summary>
        /// Marks the document as read from its file.
        /// </summary>
        void SetLoaded(bool loaded);
    }
}

namespace Draritix.Deploy.Specification
{
    /// <summary>
    /// Which part of the version goes into the product code of the installer, so that installers of versions that
    /// agree in that part replace each other.
    /// </summary>
    public enum MergeVersionApproach
    {
        Unset,
        None,
        MajorVersion,
        MajorMinorVersion,
        All
    }

    /// <summary>
    /// The obfuscation of a product: the name of its predefined settings.
    /// </summary>
    public class ObfuscationSettings
    {
        public string PredefinedName { get; set; }
    }
}

namespace Draritix.Deploy.UI.Dialogs
{
}

namespace Draritix.Deploy
{
    /// <summary>
    /// The annotation [NotNull] as 052's files use it: on methods, parameters, properties and return values alike
    /// (neither JetBrains' nor the framework's attribute takes all of these).
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.All)]
    internal sealed class NotNullAttribute : System.Attribute
    {
    }
}

namespace Draritix.Deploy
{
    internal static class HashExtensions
    {
        /// <summary>
        /// A 32-bit hash of the text (FNV-1a over its UTF-16 code units) that stays the same from run to run, unlike
        /// string.GetHashCode on .NET.
        /// </summary>
        internal static int GetHashCode32(this string text)
        {
            unchecked
            {
                uint hash = 2166136261;
                foreach (char c in text)
                {
                    hash = (hash ^ c) * 16777619;
                }

                return (int)hash;
            }
        }

        /// <summary>
        /// The bytes in hexadecimal, two lower-case digits a byte.
        /// </summary>
        internal static string EncodeToHex(this byte[] bytes) => string.Concat(System.Linq.Enumerable.Select(bytes, b => b.ToString("x2")));
    }
}

// Namespaces of WixSharp that 052's ProjectBase.WixProject.cs and .Build.cs import and of which they use nothing; declared here,
// empty, for the imports to bind.
namespace WixSharp.CommonTasks
{
}

namespace WixSharp.Bootstrapper
{
}
