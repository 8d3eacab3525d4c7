namespace Draritix.Web.Core.Site;

/// <summary>
/// The message codes with which an admin site refuses an admission or answers a failed sign-in,
/// handed in by the product.
/// </summary>
/// <param name="NotOperator">A signed in user who is no operator.</param>
/// <param name="ReadOnly">A request that would change something, refused since the pages only show.</param>
/// <param name="Scope">The user pool refused the requested scope.</param>
/// <param name="Client">The user pool refused the client or the request.</param>
/// <param name="UserRefused">The user refused the sign-in.</param>
/// <param name="Other">Any other failure of the sign-in.</param>
public sealed record AdminSiteMessages(string NotOperator, string ReadOnly, string Scope, string Client, string UserRefused, string Other);
