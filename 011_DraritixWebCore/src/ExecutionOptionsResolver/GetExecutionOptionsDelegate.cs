/*
 * Has the same parameters and result as IDraritixExecutionOptionsResolver.GetExecutionOptions.
 */
using Draritix.Basics;
using Microsoft.AspNetCore.Http;

namespace Draritix.Web.Core.ExecutionOptionsResolver;

public delegate ExecutionOptions GetExecutionOptionsDelegate(GlobalState owner, HttpContext httpContext);
