namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The texts of the Query Tool's trace of its background workers (start, not started, completed: the time, the control's
    /// name and the step), and the name of its editor's document.
    /// </summary>
    internal static class Strings1
    {
        internal const string fmt_date_time_millisecond = "yyyy-MM-dd HH:mm:ss.fff";

        internal const string backgroundworkerstarted = "{0} {1}: background worker started: {2}";

        internal const string backgroundworkernotstarted = "{0} {1}: background worker not started: {2}";

        internal const string backgroundworkercompleted = "{0} {1}: background worker completed: {2}";

        internal const string m_26 = "wait for apply is busy";

        internal const string m_27 = "apply refresh is busy";

        internal const string refresh = "refresh";

        internal const string applyrefrsh = "apply refresh";

        internal const string waitrefresh = "wait refresh";

        internal const string disposing = "disposing";

        internal const string querydata = "querydata";
    }
}
