/*
 * Holds the three Mollie token type strings: access, live and test.
 */
namespace Draritix.Data.Providers.Mollie;

public static class MollieTokenTypes
{
    public const string Access = "access";
    public const string Live = "live";
    public const string Test = "test";
}
