namespace IpsModules.UACF.Data
{
    /// <summary>
    /// The values that the property grids pass where they leave a choice unspecified.
    /// </summary>
    public static class MetaData
    {
        /// <summary>
        /// No display control specified: the field's own.
        /// </summary>
        public const string NotSpecifiedString = null;
    }
}
