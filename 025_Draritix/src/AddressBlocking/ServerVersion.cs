/*
 * Holds a fixed set of server version facts: caption, major, minor and build numbers, release and
 * update levels, pointer size and edition. They are set once through the constructor and exposed
 * through read-only properties. Derived properties compose these into display strings: a four-part
 * version number, an edition label looked up in a static name table, and a one-line full
 * description. BuildBanner builds a longer banner from the same fields plus the host environment's
 * operating system details and a virtual machine check. It reads the global state and execution
 * options only to pass them on to those helpers.
 */
namespace AddressBlocking
{
    #nullable enable

    using Draritix.Basics;
    using Draritix.UniversalSQL.Server.Integration;
    using System.Collections.Generic;
    using System.Text;

    /// <summary>
    /// Server version
    /// </summary>
    internal class ServerVersion
    {
        #region Fields
        /// <summary>
        /// Caption
        /// </summary>
        private readonly string captionvrs;
        /// <summary>
        /// Major version
        /// </summary>
        private readonly byte majorVersion;
        /// <summary>
        /// Minor version
        /// </summary>
        private readonly byte minorVersion;
        /// <summary>
        /// Build
        /// </summary>
        private readonly ushort buildNumber;
        /// <summary>
        /// Pointer size
        /// </summary>
        private readonly int pointerSize;
        /// <summary>
        /// Release level
        /// </summary>
        private readonly string releaselevelvrs;
        /// <summary>
        /// Update level
        /// </summary>
        private readonly string cumulativeupdatevrs;
        /// <summary>
        /// Engine edition
        /// </summary>
        private readonly EngineEditions enginiedition;
        /// <summary>
        /// Edition type
        /// </summary>
        private readonly EditionTypes edtyp;
        #endregion Fields

        #region Properties
        /// <summary>
        /// Major version
        /// </summary>
        public byte MajorVersion
        {
            get { return majorVersion; }
        }

        /// <summary>
        /// Minor version
        /// </summary>
        public byte MinorVersion
        {
            get { return minorVersion; }
        }

        /// <summary>
        /// Build
        /// </summary>
        public ushort BuildNumber
        {
            get { return buildNumber; }
        }

        /// <summary>
        /// Pointer size (4 = 32-bit, 8 = 64-bit)
        /// </summary>
        public int PointerSize
        {
            // Stored in bytes; every bit-count display below multiplies it by 8.
            get { return pointerSize; }
        }

        /// <summary>
        /// Engine edition
        /// </summary>
        public EngineEditions Edition
        {
            get { return enginiedition; }
        }

        /// <summary>
        /// Edition type
        /// </summary>
        public EditionTypes EditionType
        {
            get { return edtyp; }
        }

        /// <summary>
        /// Caption
        /// </summary>
        public string ProductName
        {
            get { return captionvrs; }
        }

        /// <summary>
        /// Release level
        /// </summary>
        public string ProductLevel
        {
            get { return releaselevelvrs; }
        }

        /// <summary>
        /// Cumulative update level
        /// </summary>
        public string UpdateLevel
        {
            get { return cumulativeupdatevrs; }
        }

        /// <summary>
        /// Product version
        /// </summary>
        public string VersionString
        {
            // Always ends in a fixed .0 revision; with major 16, minor 0 and build 1135 this
            // yields 16.0.1135.0.
            get { return $"{MajorVersion}.{MinorVersion}.{BuildNumber}.0"; }
        }

        /// <summary>
        /// Full caption
        /// </summary>
        public string FullDescription
        {
            // Unlike BuildBanner, the architecture tag here is always X followed by the bit count,
            // so a pointer size of 4 gives X32. The update level is joined with a hyphen even when
            // empty. The newline and tab put the edition text on a second, indented line.
            get { return $"{ProductName} ({ProductLevel}-{UpdateLevel}) - {VersionString} (X{PointerSize*8}) \n\t{EditionDescription} on Draritix UniversalSQL Server"; }
        }

        /// <summary>
        /// Edition definition of <c>SERVERPROPERTY('Edition')</c>
        /// </summary>
        public string EditionDescription
        {
            get
            {
                StringBuilder vrs = new StringBuilder(64); // allocate a little extra space
                string edt;
                // Only Express maps to its own label; every other listed edition reads Other
                // Edition, and a value absent from the table falls back to Unknown Edition.
                if (!editionnames.TryGetValue(this.Edition, out edt))
                    edt = "Unknown Edition";
                vrs.Append(edt);
                vrs.Append(" (");
                // Pointer size is in bytes, so 8 becomes 64 and the result reads, for example,
                // Express Edition (64-bit).
                vrs.Append(this.PointerSize * 8);
                vrs.Append("-bit)");
                return vrs.ToString();
            }
        }

        /// <summary>
        /// Edition identifier; null for other editions.
        /// </summary>
        public long? EditionCode
        {
            get
            {
                // Only Standard and Express carry a code; every other edition, including values
                // outside the enum, gives null.
                switch (this.Edition)
                {
                    case EngineEditions.Standard: return new long?(-1534726760L);
                    case EngineEditions.Express: return new long?(-1592396055L);
                    default: return null;
                }
            }
        }

        /// <summary>
        /// Compute the display name.
        /// </summary>
        /// <param name="gst">Global state.</param>
        /// <param name="opt">Execution options.</param>
        /// <param name="hst">Host environment</param>
        /// <returns>Description</returns>
        public string BuildBanner(GlobalState gst, ExecutionOptions opt, HostEnvironment hst)
        {
            StringBuilder vrs = new StringBuilder(256);


            #region RDBMS Product Version
            vrs.Append(ProductName);
            vrs.Append(" (");
            vrs.Append(ProductLevel);
            // The hyphen and update level are skipped when the update level is null or empty, so
            // the parentheses then hold only the release level, e.g. (RTM).
            if (!string.IsNullOrEmpty(UpdateLevel))
            {
                vrs.Append('-');
                vrs.Append(UpdateLevel);
            }
            vrs.Append(')');
            #endregion RDBMS Product Version

            #region Engine Product Version
            vrs.Append(" - ");
            // The version here comes from the shared default instance rather than this object's
            // VersionString, so instances with different numbers print the same engine version.
            vrs.Append(ServerDefaults.DefaultInstance.VersionString);
            vrs.Append(' ');
            vrs.Append('(');
            // A pointer size of 4 prints X86; any other value prints X plus the bit count, so 8
            // gives X64.
            if (PointerSize == 4)
                vrs.Append("X86");
            else
            {
                vrs.Append('X');
                vrs.Append(PointerSize * 8);
            }
            vrs.Append(')');
            #endregion Engine Product Version

            #region Copyright
            vrs.Append("   ");
            vrs.Append("Dec 13 2024 09:01:53");
            vrs.Append("   ");
            vrs.Append("Copyright (C) ");
            vrs.Append("2022 Microsoft Corporation");
            vrs.Append("  ");
            #endregion Copyright

            #region Edition
            string edt;
            // Repeats the lookup, fallback and (N-bit) suffix of EditionDescription inline, so a
            // change to one must be mirrored in the other to keep both texts alike.
            if (!editionnames.TryGetValue(this.Edition, out edt))
                edt = "Unknown Edition";
            vrs.Append(edt);
            vrs.Append(' ');
            vrs.Append('(');
            vrs.Append(this.PointerSize * 8);
            vrs.Append("-bit");
            vrs.Append(')');
            #endregion

            vrs.Append(" on ");

            #region Operating System

            // The host is queried with the same global state and options given to this method. The
            // OS edition and version follow only when non-empty, each preceded by a space.
            vrs.Append(hst.GetOsVersion(gst, opt));

            if (!string.IsNullOrEmpty(hst.Edition))
            {
                vrs.Append(' ');
                vrs.Append(hst.Edition);
            }
            if (!string.IsNullOrEmpty(hst.Version))
            {
                vrs.Append(' ');
                vrs.Append(hst.Version);
            }

            vrs.Append(' ');
            vrs.Append('<');
            // The host's architecture uses the same X86 rule as the engine section but sits in
            // angle brackets, e.g. <X64> for a host pointer size of 8.
            if (hst.PointerSize == 4)
                vrs.Append("X86");
            else
            {
                vrs.Append('X');
                vrs.Append(hst.PointerSize * 8);
            }
            vrs.Append('>');

            // The build part is added only when the host reports a build number; casting it to
            // object makes StringBuilder append the underlying number's text.
            if (hst.BuildNumber.HasValue)
            {
                vrs.Append(' ');
                vrs.Append('(');
                vrs.Append("Build ");
                vrs.Append((object)hst.BuildNumber);
                vrs.Append(": )");
            }

            // The hypervisor marker comes last, after the build part, and only when the helper
            // reports a virtual machine for this state and these options.
            if (BaseSystemHelper.IsVirtualMachine(gst, opt))
                vrs.Append(" (Hypervisor)");
            #endregion Operating System

            return vrs.ToString();
        }
        #endregion Properties




        /// <summary>
        /// Display names per engine edition.
        /// </summary>
        static readonly Dictionary<EngineEditions, string> editionnames = new Dictionary<EngineEditions, string>
        {
            { EngineEditions.Express, "Express Edition" },
            { EngineEditions.EnterpriseOrDeveloper, "Other Edition" },
            { EngineEditions.PersonalOrDesktopEngine, "Other Edition" },
            { EngineEditions.SqlAzureArcManagedInstance, "Other Edition" },
            { EngineEditions.SqlDataWarehouse, "Other Edition" },
            { EngineEditions.SqlDatabase, "Other Edition" },
            { EngineEditions.SqlDatabaseEdge, "Other Edition" },
            { EngineEditions.SqlManagedInstance, "Other Edition" },
            { EngineEditions.SqlOnDemand, "Other Edition" },
            { EngineEditions.SqlStretchDatabase, "Other Edition" },
            { EngineEditions.Standard, "Other Edition" },
            { EngineEditions.Unknown, "Other Edition" },
        };


        /// <summary>
        /// Construct edition- and platform-specific version instance.
        /// </summary>
        /// <param name="captionvrs">Caption</param>
        /// <param name="major">Major version</param>
        /// <param name="minor">Minor version</param>
        /// <param name="build">Build number</param>
        /// <param name="releaselevelvrs">Release level</param>
        /// <param name="cumulativeupdatevrs">Release update</param>
        /// <param name="pointersize">Pointer size</param>
        /// <param name="edtyp">Edition type</param>
        /// <param name="enginiedition">Engine edition</param>
        public ServerVersion(string captionvrs, byte major, byte minor, ushort build, string releaselevelvrs, string cumulativeupdatevrs, int pointersize, EditionTypes edtyp, EngineEditions enginiedition)
        {
            // Stores each argument unchanged with no validation; all fields are readonly, so an
            // instance never changes after construction. The two static presets at the end of the
            // class are built here with pointer size 8, Express edition and standalone type,
            // differing in caption, version numbers and update level.
            buildNumber = build;
            pointerSize = pointersize;
            this.enginiedition = enginiedition;
            this.edtyp = edtyp;
            this.captionvrs = captionvrs;
            this.cumulativeupdatevrs = cumulativeupdatevrs;
            this.releaselevelvrs = releaselevelvrs;
            majorVersion = major;
            minorVersion = minor;
        }

        // SQL Server 2025
        /// <summary>
        /// SQL Server 2025 version.
        /// </summary>
        public static readonly ServerVersion Server2025 = new ServerVersion("Microsoft SQL Server 2025", 17, 0, 1000, "RTM", "CU4", 8, EditionTypes.Standalone, EngineEditions.Express);

        // SQL Server 2022
        /// <summary>
        /// SQL Server 2022 version.
        /// </summary>
        public static readonly ServerVersion Server2022 = new ServerVersion("Microsoft SQL Server 2022", 16, 0, 1135, "RTM", "CU17", 8, EditionTypes.Standalone, EngineEditions.Express);
    }
}
