using System;
using System.Threading.Tasks;

using Draritix.Basics;

using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.ResponseCache
{
    /// <summary>
    /// Options for invocation of a response cache V1 middleware.
    /// </summary>
    public class DraritixResponseCacheV1MiddlewareOptions
    {
        #region Attributes

        /// <summary>
        /// Directory where cached output files are written and read, with no default value.
        /// </summary>
        private string odataResponseCacheDirectory;
        /// <summary>
        /// Null until a caller sets it. Its result decides whether a cached reply may be returned
        /// for the request.
        /// </summary>
        private Func<GlobalState, ExecutionOptions, HttpContext, long?, bool, Task<ResponseCacheInfo>> onBegin;
        /// <summary>
        /// Receives the outcome of the cached handling so the caller can close the request and the
        /// session.
        /// </summary>
        private Func<GlobalState, ExecutionOptions, HttpContext, ResponseCacheResult, Task> onCompleted;
        /// <summary>
        /// Left null unless configured. The empty array and null are distinct values here.
        /// </summary>
        private string[] allowedAnalysisUserIds;

        #endregion
        #region Properties

        /// <summary>
        /// Access to the directory for caching output files.
        /// </summary>
        public String ODataResponseCacheDirectory { get => odataResponseCacheDirectory; set => odataResponseCacheDirectory = value; }

        /// <summary>
        /// Function to execute at the beginning meant to authorize returning a cached response.
        /// </summary>
        public Func<GlobalState, ExecutionOptions, HttpContext, long?, bool, Task<ResponseCacheInfo>> OnBegin { get => onBegin; set => onBegin = value; }

        /// <summary>
        /// Function to execute after completion meant to close the request and close the session.
        /// </summary>
        public Func<GlobalState, ExecutionOptions, HttpContext, ResponseCacheResult, Task> OnCompleted { get => onCompleted; set => onCompleted = value; }

        /// <summary>
        /// Users allowed to start an analysis.
        /// </summary>
        public string[] AllowedAnalysisUserIds { get => allowedAnalysisUserIds; set => allowedAnalysisUserIds = value; }

        #endregion
    }
}
