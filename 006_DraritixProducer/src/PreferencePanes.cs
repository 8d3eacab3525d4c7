/*
 * General is an alias of Default, so both equal zero, the pane OpenPreferencesDialog uses when the
 * argument is omitted.
 */
using System.Reflection;

namespace Draritix.Producer;

public enum PreferencePanes
{
    Default,
    General = Default,
    PersonalInfo,
    Assembly,
    Connection,
    Filter,
    Installation,
    Roles,
    Statistics,
    DraritixControlDebug,
    Trace
}
