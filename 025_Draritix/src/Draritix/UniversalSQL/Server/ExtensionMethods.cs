using Draritix.Basics;
using Draritix.UniversalSQL.Server.Integration;
using Microsoft.AspNetCore.Http;
using Microsoft.Net.Http.Headers;

namespace Draritix.UniversalSQL.Server
{
    public static class ExtensionMethods
    {
        private const string TdsServerHelperKey = "Draritix.UniversalSQL.Server.TdsServerHelper";

        /// <summary>
        /// Returns null when the options are null, the key is absent, or the stored value is not an
        /// ITdsServerHelper.
        /// </summary>
        public static ITdsServerHelper? GetTdsServerHelper(this ExecutionOptions? executionOptions)
        {
            if (executionOptions != null && executionOptions.Data.TryGetValue(TdsServerHelperKey, out var tdsServerHelper))
            {
                return tdsServerHelper as ITdsServerHelper;
            }

            return null;
        }
        
        /// <summary>
        /// Does nothing when the options are null; a null helper is passed on to SetData unchanged.
        /// </summary>
        public static void SetTdsServerHelper(this ExecutionOptions? executionOptions, GlobalState owner, ITdsServerHelper? tdsServerHelper)
        {
            executionOptions?.SetData(owner, executionOptions, TdsServerHelperKey, tdsServerHelper);
        }

        /// <summary>
        /// Lets clients and proxies cache a static resource, as Startup's ApplyCacheHeaders does: for example 3600 and
        /// 60 give "public,max-age=3600,stale-while-revalidate=60".
        /// </summary>
        public static void AddStaticResourceResponseCacheHeaders(this HttpContext httpContext, int cacheControlMaxAgeSec, int cacheControlStaleMaxAgeSec)
        {
            httpContext.Response.Headers[HeaderNames.CacheControl] = $"public,max-age={cacheControlMaxAgeSec},stale-while-revalidate={cacheControlStaleMaxAgeSec}";
        }

        /// <summary>
        /// The capitals of the exception's type name, which tell the type without its message: for
        /// example "IOE" for an InvalidOperationException.
        /// </summary>
        public static string GetTypeAbbrevation(this Exception exception, GlobalState owner, ExecutionOptions executionOptions)
            => string.Concat(exception.GetType().Name.Where(char.IsUpper));
    }
}
