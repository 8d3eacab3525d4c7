using System;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data;
using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core
{
    /// <summary>
    /// Settings for DraritixExceptionLoggerMiddleware; a null instance behaves as if WriteResponse
    /// were unset, so exceptions are rethrown.
    /// </summary>
    public class DraritixExceptionLoggerMiddlewareOptions
    {
        /// <summary>
        ///     Tries to use the data context to handle the error; defaults to true.
        /// </summary>
        public bool TryUseDataContext { get => tryUseDataContext; set => tryUseDataContext = value; }

        /// <summary>
        ///     Input: GlobalState, ExecutionOptions, HttpContext, DataContext, exception.
        /// </summary>
        public Func<GlobalState, ExecutionOptions, HttpContext, DataContextBase, System.Exception, Task> WriteResponse { get; set; } // If you need HttpRequest: httpContext.Request

        /// <summary>
        /// Defaults to true, so data context lookup is on unless disabled explicitly.
        /// </summary>
        private bool tryUseDataContext = true;
    }
}
