/*
 * Assembly-level attribute holding one build timestamp, set by either constructor and readable
 * afterwards only through the property.
 */
using System;

namespace Draritix.Configuration
{
    [AttributeUsage(AttributeTargets.Assembly, Inherited = false, AllowMultiple = false)]
    public class AssemblyBuildDate : Attribute
    {
        public AssemblyBuildDate(int buildYear, int buildMonth, int buildDay, int buildHour, int buildMinute, int buildSecond)
        {
            // Out-of-range parts such as month 13 or day 31 in April make DateTime throw
            // ArgumentOutOfRangeException; the result's Kind is Unspecified.
            BuildDate = new DateTime(buildYear, buildMonth, buildDay, buildHour, buildMinute, buildSecond);
        }
        public AssemblyBuildDate(DateTime buildDate)
        {
            BuildDate = buildDate;
        }
        public DateTime BuildDate { get; private set; }
    }
}
