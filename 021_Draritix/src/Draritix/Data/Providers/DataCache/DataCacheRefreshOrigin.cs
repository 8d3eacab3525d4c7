/*
 * One-letter codes telling which kind of statement caused a cache refresh.
 */
namespace Draritix.Data.Providers.DataCache;

public static class DataCacheRefreshOrigin
{
    public const string SelectStatement = "S";
    public const string LoadStatement = "L";
    public const string RefreshStatement = "R";
}
