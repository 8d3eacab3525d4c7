using Draritix.Basics;
using Draritix.Web.Core.Site;

namespace Draritix.UniversalSQL.Server.Admin;

/// <summary>
/// Admin settings. The pages are the read-only operator pages at /admin, in Cloud mode only and
/// with the Cognito user pool of Draritix Cloud; those pages exist for the system operators of
/// Draritix and are never available at a customer.
/// </summary>
[JsonDocumentation(@"The read-only admin pages at /admin for the system operators of Draritix, in Cloud mode only and only with the Cognito user pool of Draritix Cloud; never available at a customer.",
    Title = "Admin Pages Settings", AvailableSince = "27.0")]
public sealed class UssAdminConfig : AdminSiteConfig
{
    /// <summary>
    /// Constructs admin settings.
    /// </summary>
    public UssAdminConfig()
    {
    }
}
