/*
 * Exception built from a message and a stack trace text received from elsewhere, which it reports
 * through StackTrace.
 */
using System;

namespace Draritix.Data
{
    public class RemoteException : Exception
    {
        private string stackTrace;

        public RemoteException(string message, string stackTrace) : base(message)
        {
            this.stackTrace = stackTrace;
        }

        public override string StackTrace
        {
            get
            {
                // With non-empty stored text the result is that text followed by a dashed line;
                // with null or empty text the exception's own trace is returned.
                if (!string.IsNullOrEmpty(this.stackTrace))
                    return string.Format("{0}---------------------------------------------------", stackTrace, base.StackTrace);
                else
                    return base.StackTrace;
            }
        }
    }
}
