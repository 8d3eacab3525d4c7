namespace Draritix.Data.Providers.Minox.Inspect
{
    /// <summary>
    /// A tenant that the token also reaches, the item type of <see cref="Response.LinkedTenants"/>. No file names its
    /// members and no code reads them, so it holds none: each linked tenant of a reply reads into an empty one.
    /// </summary>
    public class LinkedTenant
    {
    }
}
