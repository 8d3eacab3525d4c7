using System;
using System.Data.Common;
using System.Runtime.ExceptionServices;
using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// The <see cref="DbException" /> that the ADO.NET provider hands to its callers.
    /// </summary>
    public class DraritixException : DbException
    {
        public DraritixException(string message)
            : base(message)
        {
        }

        public DraritixException(string message, Exception innerException)
            : base(message, innerException)
        {
        }

        /// <summary>
        /// Traces the exception and throws it as a <see cref="DraritixException" />; one that already is one is rethrown as it is.
        /// </summary>
        internal static void HandleAndThrowError(DraritixTraceLevel traceLevel, DraritixTraceTag traceTag, Exception exception, string methodName = null)
        {
            GlobalState owner = GlobalState.ForAuto(methodName ?? nameof(HandleAndThrowError));
            ExecutionOptions executionOptions = ExecutionOptions.Current;

            InternalTrace.WriteTrace(owner, executionOptions, traceLevel, traceTag, $"{methodName}: {exception}", methodName);

            if (exception is DraritixException)
            {
                ExceptionDispatchInfo.Capture(exception).Throw();
            }

            throw new DraritixException(exception.Message, exception);
        }
    }
}
