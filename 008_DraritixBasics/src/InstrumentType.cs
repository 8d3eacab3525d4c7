namespace Draritix.Basics
{
    /// <summary>
    /// Vendor-neutral instrument shape.
    /// </summary>
    public enum InstrumentType
    {
        /// <summary>
        /// The values are implicit (Histogram = 0). Reordering the members changes every stored or
        /// compared number.
        /// </summary>
        Histogram,
        Counter,
        UpDownCounter,
    }
}
