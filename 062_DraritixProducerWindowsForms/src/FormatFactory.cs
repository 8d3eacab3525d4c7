using System.Collections.Generic;
using System.Globalization;
using System.Threading;

namespace Draritix.Data.Formatting
{
    /// <summary>
    /// The culture that values are formatted in on the current thread, set for a while (an export in a fixed culture) and
    /// given back after (written from its callers, the grids' exports).
    /// </summary>
    public static class FormatFactory
    {
        [System.ThreadStatic]
        private static Stack<CultureInfo> pushedCultures;

        /// <summary>
        /// Formats in the culture given from now on, keeping the culture that was in force.
        /// </summary>
        public static void PushCultureInfo(CultureInfo cultureInfo)
        {
            (pushedCultures ??= new Stack<CultureInfo>()).Push(Thread.CurrentThread.CurrentCulture);
            Thread.CurrentThread.CurrentCulture = cultureInfo;
        }

        /// <summary>
        /// Gives back the culture that was in force before the last push (none pushed: nothing changes).
        /// </summary>
        public static void PopCultureInfo()
        {
            if (pushedCultures != null && pushedCultures.Count > 0)
            {
                Thread.CurrentThread.CurrentCulture = pushedCultures.Pop();
            }
        }
    }
}
