/*
 * Holds the optional delegate that replaces the resolver's default options.
 */
namespace Draritix.Web.Core.ExecutionOptionsResolver;

public class DraritixExecutionOptionsResolverOptions
{
    public GetExecutionOptionsDelegate GetExecutionOptions { get; set; }
}
