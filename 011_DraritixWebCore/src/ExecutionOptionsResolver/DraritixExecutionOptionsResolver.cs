/*
 * Resolves the execution options for one request: a delegate set in the options takes over
 * completely, and without one the defaults come from AspNetCoreHelper for the same global state
 * and HTTP context.
 */
using Draritix.Basics;
using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.ExecutionOptionsResolver;

internal class DraritixExecutionOptionsResolver : IDraritixExecutionOptionsResolver
{
    private readonly DraritixExecutionOptionsResolverOptions options;

    public DraritixExecutionOptionsResolver ()
        : this ((DraritixExecutionOptionsResolverOptions) null)
    {
    }

    public DraritixExecutionOptionsResolver (DraritixExecutionOptionsResolverOptions options)
    {
        // A null argument is replaced by an empty options object, so Options is never null later;
        // the parameterless constructor relies on this.
        this.options = options ?? new DraritixExecutionOptionsResolverOptions ();
    }

    private DraritixExecutionOptionsResolverOptions Options => this.options;

    ExecutionOptions IDraritixExecutionOptionsResolver.GetExecutionOptions (
        GlobalState globalState,
        HttpContext httpContext
    )
    {
        // Read on every call, so the delegate in effect is whatever the options object holds at
        // that moment.
        GetExecutionOptionsDelegate getExecutionOptions = this.Options.GetExecutionOptions;

        if (getExecutionOptions != null)
        {
            return getExecutionOptions (globalState, httpContext);
        }

        // Fallback when no delegate is set; the remaining arguments are fixed here and not
        // configurable.
        return AspNetCoreHelper.GetDefaultExecutionOptions (globalState, httpContext, "GetExecutionOptions", null, false, null);
    }
}
