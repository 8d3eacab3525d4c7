/*
 * Translates EDM type names, with or without the "Edm." prefix, into two vocabularies: lowercase
 * .NET-style type names and database column type names. Both public methods first strip the prefix
 * through a shared concurrent cache, then lowercase the rest and match it against the constants
 * below, which serve as both lookup keys and returned values. Unknown types yield null on the .NET
 * side, while the database side logs a warning and falls back to "varchar2".
 */
using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;

using Draritix.Basics;

namespace Draritix.Data.Providers.OData;

/// <summary>
/// Conversion between SQL and EDM data types. See https://services.odata.org/v4/TripPinServiceRW/$metadata#Edm.DayOfWeek
/// </summary>
public class EdmDataType
{
    /// <summary>
    /// Each constant is lowercase so it can match the lowercased input in the switch expressions;
    /// several also double as results, e.g. Int16 is what a byte maps to.
    /// </summary>
    public const string Byte = "byte";
    public const string ByteArray = "byte[]";
    public const string Time = "time";
    public const string Date = "date";
    public const string DateTimeOffset = "datetimeoffset";
    public const string Decimal = "decimal";
    public const string SByte = "sbyte";
    public const string Single = "single";
    public const string Boolean = "boolean";
    public const string Binary = "binary";
    public const string Guid = "guid";
    public const string String = "string";
    public const string Double = "double";
    public const string DateTime = "datetime";
    public const string Int16 = "int16";
    public const string Int32 = "int32";
    public const string Int64 = "int64";

    /// <summary>
    /// Maps a prefixed type name to its unprefixed form and is shared by both conversions; entries
    /// are keyed by the exact input, so differently cased spellings get separate entries.
    /// </summary>
    private static ConcurrentDictionary<string, string> _purgeEdmDataTypeCache = new();

    public static string? EdmDataTypeToDotnetDataType(string? edmDataType)
    {
        // Empty input yields null as well, not only null.
        if (string.IsNullOrEmpty(edmDataType))
        {
            return null;
        }

        // Example: "Edm.Int32" becomes "Int32", which lowercases to "int32" and returns "int32".
        edmDataType = PurgeEdmDataType(edmDataType);

        // "stream", unknown names and input such as "edm.int32", whose prefix is not stripped, all
        // return null; "Edm.Single" returns "float", which is not one of the constants.
        return edmDataType.ToLowerInvariant() switch
               {
                   Binary      => ByteArray
                 , Boolean     => Boolean
                 , Byte        => Int16
                 , ByteArray   => ByteArray
                 , Date        => DateTime
                 , DateTime    => DateTime
                 , Decimal     => Decimal
                 , Double      => Double
                 , Single      => "float"
                 , Guid        => Guid
                 , Int16       => Int16
                 , Int32       => Int32
                 , Int64       => Int64
                 , SByte       => SByte
                 , String      => String
                 , Time        => DateTime
                 , DateTimeOffset => DateTimeOffset
                 , "timeofday"      => DateTime
                 , "duration"       => "timespan"
                 , "stream"         => null
                 , _           => null
               };
    }

    private static string PurgeEdmDataType(string edmDataType)
    {
        const string prefix = "Edm.";

        // The prefix test is case-sensitive, so only an exact "Edm." is removed; any other input
        // passes through unchanged and is not cached.
        if (edmDataType.StartsWith(prefix))
        {
            return _purgeEdmDataTypeCache.GetOrAdd(edmDataType, _ => edmDataType.Substring(prefix.Length));
        }

        return edmDataType;
    }

    /// <summary>
    /// The attribute promises a non-null result for non-null input, which holds because the default
    /// arm returns a fallback instead of null; an empty string is not rejected here but reaches
    /// that default arm.
    /// </summary>
    [return: NotNullIfNotNull(nameof(edmDataType))]
    public static string? EdmDataTypeToDatabaseDataType(GlobalState owner, ExecutionOptions executionOptions, string? edmDataType, string name, string url)
    {
        if (edmDataType == null)
        {
            return null;
        }

        edmDataType = PurgeEdmDataType(edmDataType);

        // Example: "Edm.Boolean" maps to "char", "Edm.String" to "varchar2" and "Edm.SByte" to
        // "int16"; names such as "timeofday" and "duration" reach the default arm.
        return edmDataType.ToLowerInvariant() switch
               {
                   Binary      => "blob"
                 , Boolean     => "char"
                 , Byte        => Int16
                 , ByteArray   => "blob"
                 , Date        => DateTime
                 , DateTime    => DateTime
                 , Decimal     => Decimal
                 , Double      => Double
                 , Single      => Double
                 , Guid        => Guid
                 , Int16       => Int16
                 , Int32       => Int32
                 , Int64       => Int64
                 , SByte       => Int16
                 , String      => "varchar2"
                 , Time        => Time
                 , DateTimeOffset => DateTimeOffset
                 , _           => LogCanNotMapPropertyTypeTo("varchar2")
               };

        // Being a local function lets the warning include the caller's name and URL, the latter
        // passed through HttpHelper.AnonymizeUrl, and returning the given fallback lets the switch
        // arm still yield a type.
        string LogCanNotMapPropertyTypeTo(string v)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Can't find data type for EDM data type '{edmDataType}', name '{name}', URL '{HttpHelper.AnonymizeUrl(owner, executionOptions, url)}'.", "itgenede001", LoggingLevel.Warning);

            return v;
        }
    }
}
