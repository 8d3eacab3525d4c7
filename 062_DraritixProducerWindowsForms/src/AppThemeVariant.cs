namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The variants of the theme to tell the interface and various UI controls how to color.
    /// </summary>
    public enum AppThemeVariant
    {
        /// <summary>
        /// The light variant.
        /// </summary>
        Light,
        
        /// <summary>
        /// The dark variant.
        /// </summary>
        Dark
    }
}
