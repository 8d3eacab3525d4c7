namespace Microsoft.Data.Tools.TdsLib
{
    /// <summary>
    /// Newer version of .NET C# compiler does not permit comparing an enumeration
    /// value with a lesser versin enumeration value anymore, without cast.
    /// Default conversion takes into account the internal value, not the 
    /// name of its symbolic constant. This wil therefore give an error:
    /// 
    /// e.g. TdsVersion.Tds70 < TdsVersion.V8_0
    /// 
    /// The helper methods do this correctly, as now the general principle holds:
    /// TdsVersion.V8_0 == 0x80000000 at a higher hex than TdsVersion.Tds70 == 0x08000000.
    /// 
    /// An alternative, which we did not pick, would be to alter V8_0 = 0x08000000, using
    /// another method to determine supported comparison methods like:
    /// 
    /// .ServerSupports(ProtocolVersion.V8_0)
    /// .ClientSupports(ProtocolVersion.V8_0)
    /// </summary>
    public static class TdsVersionExtensionMethods
    {
        /// <summary>
        /// V8_0 is remapped to this value so that, compared as uint, it ranks above every version
        /// below 0x80000000.
        /// </summary>
        const TdsVersion TdsVersion80 = (TdsVersion)0x80000000;

        /// <summary>
        /// Maps V8_0 to TdsVersion80 and returns every other value unchanged. Both operands must go
        /// through this before comparing.
        /// </summary>
        private static TdsVersion Patch(TdsVersion orig)
        {
            if (orig == TdsVersion.V8_0)
                orig = TdsVersion80;

            return orig;
        }

        /// <summary>
        /// Example: AtLeast(V8_0, X) is true for any X below 0x80000000, because V8_0 is compared
        /// as 0x80000000.
        /// </summary>
        public static bool AtLeast(this TdsVersion tdsVersion, TdsVersion tdsVersionToMatch)
        {
            tdsVersion = Patch(tdsVersion);
            tdsVersionToMatch = Patch(tdsVersionToMatch);

            // Comparing as uint keeps 0x80000000 above the lower values instead of letting it sort
            // as a negative number.
            return ((uint)tdsVersion) >= ((uint)tdsVersionToMatch);
        }

        public static bool AtMost(this TdsVersion tdsVersion, TdsVersion tdsVersionToMatch)
        {
            tdsVersion = Patch(tdsVersion);
            tdsVersionToMatch = Patch(tdsVersionToMatch);

            return ((uint)tdsVersion) <= ((uint)tdsVersionToMatch);
        }

        public static bool Before(this TdsVersion tdsVersion, TdsVersion tdsVersionToMatch)
        {
            tdsVersion = Patch(tdsVersion);
            tdsVersionToMatch = Patch(tdsVersionToMatch);

            return ((uint)tdsVersion) < ((uint)tdsVersionToMatch);
        }

        public static bool After(this TdsVersion tdsVersion, TdsVersion tdsVersionToMatch)
        {
            tdsVersion = Patch(tdsVersion);
            tdsVersionToMatch = Patch(tdsVersionToMatch);

            return ((uint)tdsVersion) > ((uint)tdsVersionToMatch);
        }
    }
}
