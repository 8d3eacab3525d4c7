using System.Collections.Generic;

namespace Draritix.Web.Core;

/// <summary>
/// Options for Draritix request throttling.
/// </summary>
public class DraritixRequestThrottlingMiddlewareOptions
{
	/// <summary>
	/// List of throttle configurations. Applied in reverse order to prefer most narrow.
	/// </summary>
	public List<RequestThrottleConfigurationGroup> Throttles => this._throttles;

	/// <summary>
	/// Readonly list exposed through a getter-only property; callers add groups but cannot replace
	/// the list.
	/// </summary>
	private readonly List<RequestThrottleConfigurationGroup> _throttles =
		new();
}
