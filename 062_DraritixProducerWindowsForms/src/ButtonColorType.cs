namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The different colors of buttons on the grids.
    /// </summary>
    public enum ButtonColorType
    {
        /// <summary>
        /// The light blue button color.
        /// </summary>
        LightBlue,
        
        /// <summary>
        /// The dark blue button color.
        /// </summary>
        DarkBlue
    }
}
