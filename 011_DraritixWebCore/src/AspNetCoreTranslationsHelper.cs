using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Web.Core;

/// <summary>
/// Helper providing functionality applicable for an ASP.NET Core application.
/// </summary>
public sealed class AspNetCoreTranslationsHelper : BaseTranslationsHelper
{
    /// <summary>
    /// Adds no behaviour of its own; every translation lookup is inherited from the base helper.
    /// </summary>
    public AspNetCoreTranslationsHelper(GlobalState owner, ExecutionOptions executionOptions)
        : base(owner, executionOptions)
    {

    } 
}
