using System.Diagnostics.CodeAnalysis;
using System.IO;

using Draritix.Basics;

namespace Draritix.Producer;

/// <summary>
/// The cached copy of the texts of the user interface in one language: the fingerprint, the moment of last confirmation, the database it
/// came from and the texts themselves.
/// </summary>
[JsonDocumentation(
    "The texts of the user interface in one language as last retrieved from the repository, together with when and from which database they were retrieved.",
    Title = "Translations Cache File Format", AvailableSince = "27.0")]
public class TranslationsCacheFileFormat: TranslationsFileFormat
{
    /// <summary>
    /// These names are shared by the serializer attributes and 'TryReadHeader', so a rename stays
    /// consistent in both.
    /// </summary>
    private const string HashPropertyName = "hash";
    private const string RetrievedUtcPropertyName = "retrievedUtc";
    private const string DatabaseFullNamePropertyName = "databaseFullName";
    private const string TranslationsPropertyName = "translations";

    private string? _hash;

    /// <summary>
    /// The fingerprint of the cached texts.
    /// </summary>
    [JsonDocumentation(
        "Fingerprint of the texts as returned by the repository, used to ask whether the texts changed since.",
        AvailableSince = "27.0")]
    [Newtonsoft.Json.JsonProperty(HashPropertyName, Order = -4)]
    [System.Text.Json.Serialization.JsonPropertyName(HashPropertyName)]
    [System.Text.Json.Serialization.JsonPropertyOrder(-3)]
    public string? Hash
    {
        get => _hash;
        set => _hash = value;
    }

    private System.DateTime? _retrievedUtc;

    /// <summary>
    /// When the cached texts were confirmed or retrieved, in UTC.
    /// </summary>
    [JsonDocumentation(
        "Moment (UTC) the repository last confirmed or returned these texts.",
        AvailableSince = "27.0")]
    [Newtonsoft.Json.JsonProperty(RetrievedUtcPropertyName, Order = -3)]
    [System.Text.Json.Serialization.JsonPropertyName(RetrievedUtcPropertyName)]
    [System.Text.Json.Serialization.JsonPropertyOrder(-2)]
    public System.DateTime? RetrievedUtc
    {
        get => _retrievedUtc;
        set => _retrievedUtc = value;
    }

    private string? _databaseFullName;

    /// <summary>
    /// The database the cached texts came from.
    /// </summary>
    [JsonDocumentation(
        "Full name of the database the texts were retrieved from, in the format GROUP\\DATABASE.",
        AvailableSince = "27.0")]
    [Newtonsoft.Json.JsonProperty(DatabaseFullNamePropertyName, Order = -2)]
    [System.Text.Json.Serialization.JsonPropertyName(DatabaseFullNamePropertyName)]
    [System.Text.Json.Serialization.JsonPropertyOrder(-1)]
    public string? DatabaseFullName
    {
        get => _databaseFullName;
        set => _databaseFullName = value;
    }

    /// <summary>
    /// Reads the cache bookkeeping and the hash of the stored texts from a translations cache file.
    /// </summary>
    /// <remarks>
    /// Only the bookkeeping and the hash are read; reading stops before the texts themselves are parsed.
    /// </remarks>
    /// <param name="text">The file as text.</param>
    /// <param name="hash">The fingerprint of the cached texts, provided that they are present.</param>
    /// <param name="retrievedUtc">When the cached texts were last confirmed or retrieved, in UTC, provided that they are present.</param>
    /// <param name="databaseFullName">The database the cached texts came from, provided that they are present.</param>
    /// <param name="hasTranslations">Whether the cached texts are present.</param>
    /// <returns>Whether the file was in cache format and provides a hash.</returns>
    public static bool TryReadHeader(
        System.String? text,
        [NotNullWhen(true)] out System.String? hash,
        out System.DateTime? retrievedUtc,
        out System.String? databaseFullName,
        out System.Boolean hasTranslations)
    {
        hash = null;
        retrievedUtc = null;
        databaseFullName = null;
        hasTranslations = false;

        if (string.IsNullOrEmpty(text))
        {
            return false;
        }

        try
        {
            using var textReader = new StringReader(text);

            using var jsonTextReader = new Newtonsoft.Json.JsonTextReader(textReader)
            {
                DateTimeZoneHandling = Newtonsoft.Json.DateTimeZoneHandling.Utc
            };

            // Anything other than a JSON object at the top, including an array or a bare value,
            // counts as not being in cache format.
            if (!jsonTextReader.Read() || jsonTextReader.TokenType != Newtonsoft.Json.JsonToken.StartObject)
            {
                return false;
            }

            // The loop stops at the first token that is not a property name, such as the end of
            // the object; 'ReadAsString' and 'ReadAsDateTime' have already consumed each value, so
            // the next 'Read' lands on the following property.
            while (jsonTextReader.Read() && jsonTextReader.TokenType == Newtonsoft.Json.JsonToken.PropertyName)
            {
                var propertyName = jsonTextReader.Value?.ToString();

                /* 27.1: only the bookkeeping and the hash are read; on reaching the texts, or any other property, reading stops, so the
                         texts themselves are not parsed. */
                if (propertyName == HashPropertyName)
                {
                    hash = jsonTextReader.ReadAsString();
                }
                else if (propertyName == RetrievedUtcPropertyName)
                {
                    // The reader is set to 'DateTimeZoneHandling.Utc', so a time given with an
                    // offset comes back converted to UTC.
                    retrievedUtc = jsonTextReader.ReadAsDateTime();
                }
                else if (propertyName == DatabaseFullNamePropertyName)
                {
                    databaseFullName = jsonTextReader.ReadAsString();
                }
                else if (propertyName == TranslationsPropertyName)
                {
                    // True only when the texts value is an object holding at least one property:
                    // an empty object, null or an array leaves it false. Only the first property
                    // is read, not the whole object.
                    hasTranslations = jsonTextReader.Read() && jsonTextReader.TokenType == Newtonsoft.Json.JsonToken.StartObject
                                                            && jsonTextReader.Read() && jsonTextReader.TokenType == Newtonsoft.Json.JsonToken.PropertyName;

                    // The header must come before the texts, since properties after them are never
                    // read; a hash written after the texts makes the result false.
                    return !string.IsNullOrEmpty(hash);
                }
                else
                {
                    // Any unknown property also ends reading, so a header field placed after it is
                    // not returned.
                    return !string.IsNullOrEmpty(hash);
                }
            }
        }
        catch (Newtonsoft.Json.JsonException)
        {
            // The out values are reset so a parse error partway through never leaves a half-filled
            // header, such as a hash without its date.
            hash = null;
            retrievedUtc = null;
            databaseFullName = null;
            hasTranslations = false;

            return false;
        }

        // Reached when the object ends, or the text ends, without a texts property;
        // hasTranslations then stays false, but a hash alone still makes the result true.
        return !string.IsNullOrEmpty(hash);
    }
}
