namespace Draritix.Data.Providers.Mollie;

/// <summary>
/// List of Mollie token types.
/// </summary>
public static class MollieTokenTypes
{
    /// <summary>
    /// Access token.
    /// </summary>
    public const string Access = "access";

    /// <summary>
    /// Live token.
    /// </summary>
    public const string Live = "live";

    /// <summary>
    /// Test token.
    /// </summary>
    public const string Test = "test";
}
