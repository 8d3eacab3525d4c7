namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// Reasons why an application asset is refused.
    /// </summary>
    public enum ApplicationAssetRefusal
    {
        /// <summary>No refusal.</summary>
        None,

        /// <summary>The upload has no content.</summary>
        Empty,

        /// <summary>The content type is not allowed.</summary>
        UnknownType,

        /// <summary>The content exceeds the size limit.</summary>
        TooLarge,

        /// <summary>Unsafe SVG content was rejected.</summary>
        UnsafeSvg
    }
}
