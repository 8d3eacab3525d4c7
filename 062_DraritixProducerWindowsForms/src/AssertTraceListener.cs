using Draritix.Producer.Windows.Forms;
using System.Diagnostics;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Trace listener which shows a message box with the issue details.
    /// </summary>
    public class AssertTraceListener : TraceListener
    {
        /// <summary>
        /// Trace listener override to display the data in a MessageBox.
        /// </summary>
        /// <param name="msg"></param>
        /// <param name="detailedMsg"></param>
        public override void Fail(string msg, string detailedMsg)
        {
            // Called when Debug.Assert or Trace.Assert fails; both messages are joined as "msg:
            // detailedMsg" and handed to the application's error handler instead of the default
            // assert dialog.
            bool rethrow = UtilityBase.Current.HandleUnexpectedException(string.Format("{0}: {1}", msg, detailedMsg), false, null, true);
        }

        /// <summary>
        /// Natural override, although never happens.
        /// </summary>
        /// <param name="message">message which shouldn't have been written.</param>
        public override void Write(string message)
        {
            // empty.
        }

        /// <summary>
        /// Natural override, although never happens.
        /// </summary>
        /// <param name="message">message which shouldn't have been written.</param>
        public override void WriteLine(string message)
        {
            // empty.
        }

    }
}
