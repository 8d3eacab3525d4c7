using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Bouwdatum.
    /// </summary>
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public sealed class AssemblyBuildDateUtc: Attribute
    {
        /// <summary>
        /// Datum.
        /// </summary>
        public DateTime BuildDateUtc { get; private set; }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyBuildDateUtc"/> type.
        /// </summary>
        /// <param name="buildYear">Jaar.</param>
        /// <param name="buildMonth">Maand.</param>
        /// <param name="buildDay">Dag.</param>
        /// <param name="buildHour">Uur.</param>
        /// <param name="buildMinute">Minuut.</param>
        /// <param name="buildSecond">Seconde.</param>
        public AssemblyBuildDateUtc(int buildYear, int buildMonth, int buildDay, int buildHour, int buildMinute, int buildSecond)
        {
            // Components are taken as UTC, and an impossible value such as hour 24 or minute 60
            // throws ArgumentOutOfRangeException. Only this overload can be used in attribute
            // syntax, because DateTime itself is not a valid attribute argument.
            BuildDateUtc = new DateTime(buildYear, buildMonth, buildDay, buildHour, buildMinute, buildSecond, DateTimeKind.Utc);
        }

        /// <summary>
        /// Initialiseert een nieuwe instantie van het <see cref="AssemblyBuildDateUtc"/> type.
        /// </summary>
        /// <param name="buildDateUtc">Datum/tijd.</param>
        public AssemblyBuildDateUtc(DateTime buildDateUtc)
        {
            // Keeps the Kind of the incoming value, so a Local or Unspecified time is stored
            // without any conversion despite the Utc name. This overload is usable only through
            // direct construction, never in attribute syntax.
            BuildDateUtc = buildDateUtc;
        }
    }
}
