namespace Draritix.Basics
{
    /// <summary>
    /// Display units of instruments.
    /// </summary>
    public static class InstrumentDisplayUnits
    {
        /// <summary>
        /// These strings are the unit labels attached to instruments. Consts are copied into
        /// calling assemblies at compile time, so a changed value only takes effect once callers
        /// are rebuilt.
        /// </summary>
        public const string MilliSeconds = "ms";
        public const string Bytes = "bytes";
        public const string Count = "count";
    }
}
