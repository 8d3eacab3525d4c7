/*
 * Describes a data container that reaches its data through a credentials server, located by a
 * database segment, a server URL and a comma-separated list of data container aliases, and read
 * from or written to XML attributes and JSON properties. The provider name and alias are fixed at
 * null, and setting either to a non-empty value throws. Clone copies the base members first and
 * then this type's own fields. Connection attributes carry only a provider code, and use is
 * allowed only when a specific license module is present.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Serialization;
using System.Xml;
using System.Xml.Serialization;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Connection with Draritix Cloud data container.
/// </summary>
[Serializable]
public class SerializableCredentialsDataContainer: DataContainer
{
    /// <summary>
    /// List selector for all data containers in the data source.
    /// </summary>
    public const string DataContainerListSelectAll = "*";

    /// <summary>
    /// Constructor.
    /// </summary>
    public SerializableCredentialsDataContainer()
        : this(_owner, _executionOptions)
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public SerializableCredentialsDataContainer(
        GlobalState owner
        , ExecutionOptions executionOptions)
        : base(owner, executionOptions, true, 0, null, null, Editability.ReadOnly, Editability.ReadOnly, null, null, null, null)
    {
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public SerializableCredentialsDataContainer(
        GlobalState owner
        , ExecutionOptions executionOptions
        , int order
        , string databaseSegment
        , string serverUrl
        , string dataContainerAliasList
    ) : this(owner, executionOptions)
    {
        // The two-argument constructor runs first and applies the base defaults (order 0,
        // read-only editability), so these lines replace only the order and the three connection
        // fields.
        Order = order;
        DatabaseSegment = databaseSegment;
        ServerUrl = serverUrl;
        DataContainerList = dataContainerAliasList;
    }

    /// <summary>
    /// Name of the data source provider to use for making this connection.
    /// </summary>
    [XmlAttribute(AttributeName = "provider")]
    [JsonPropertyName("provider")]
    public override string ProviderName
    {
        // Because this getter returns null, the ProviderName ?? fallback in
        // GetConnectionAttributes always takes the fallback code.
        get => null;
        set
        {
            // Null or empty values are accepted without effect, so a serializer that assigns an
            // empty or missing attribute does not fail; any other value throws.
            if (!string.IsNullOrEmpty(value))
            {
                // The getter returns null, so the "from" part of this message is always empty.
                throw new DraritixSystemException(_owner, _executionOptions, "itgencsg016", $"The provider name of an Draritix Cloud connected data container can not be changed from '{ProviderName}' to '{value}'.");
            }
        }
    }

    /// <summary>
    /// Alias of the data source to connect with.
    /// </summary>
    /// <remarks>The alias should be unique on the local machine.</remarks>
    [XmlAttribute(AttributeName = "alias")]
    [JsonPropertyName("alias")]
    public override string Alias
    {
        // The getter is always null, so the Alias value passed to the fingerprint and written to
        // the license trace is always null.
        get => null;
        set
        {
            // The same rule as ProviderName applies: only null or empty values are accepted.
            if (!string.IsNullOrEmpty(value))
            {
                throw new DraritixSystemException(_owner, _executionOptions, "itgencsg018", $"The alias of an Draritix Cloud connected data container can not be changed from '{ProviderName}' to '{value}'.");
            }
        }
    }

    /// <summary>
    /// URL segment of the database to connect with.
    /// </summary>
    [XmlAttribute(AttributeName = "database")]
    [JsonPropertyName("databaseSegment")]
    [JsonDocumentation("Database name, specified by the unique URL Segment.", AvailableSince = "25.0")]
    public string DatabaseSegment
    {
        get;
        set;
    }

    /// <summary>
    /// URL of the Draritix Cloud server to connect with.
    /// </summary>
    [XmlAttribute(AttributeName = "server")]
    [JsonPropertyName("server")]
    [JsonDocumentation("URL of the Draritix Credentials Server to use, for example 'http://credentials.example/'.", AvailableSince = "25.0")]
    public string ServerUrl
    {
        get;
        set;
    }

    /// <summary>
    /// Identification of the data container on the server.
    /// </summary>
    [XmlAttribute(AttributeName = "datacontainers")]
    [JsonPropertyName("dataContainers")]
    [JsonDocumentation("Comma-separated list data container aliases to connect to. DataContainerListSelectAll (\"*\") denotes all.", AvailableSince = "25.0")]
    public string DataContainerList
    {
        // The value is kept as one raw string; "*" (DataContainerListSelectAll) stands for all
        // containers.
        get;
        set;
    }

    /// <summary>
    /// BEARER token provider.
    /// </summary>
    [XmlIgnore]
    [JsonIgnore]
    public Func<GlobalState, ExecutionOptions, string> BearerTokenProvider
    {
        // This property is ignored by both the XML and JSON serializers, so it is carried over by
        // Clone but lost in a serialization round trip.
        get;
        set;
    }

    /// <summary>
    /// Name for logging and monitoring.
    /// </summary>
    protected override string GetKindName()
    {
        return "credentials";
    }

    /// <inheritdoc />
    public override DataContainer Clone(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Using the two-argument constructor means every field starts at its base default before
        // any values are copied over.
        SerializableCredentialsDataContainer result = new SerializableCredentialsDataContainer(owner, executionOptions);

        CopyDataContainerMembersTo(result);

        result.DatabaseSegment = DatabaseSegment;
        result.ServerUrl = ServerUrl;
        result.DataContainerList = DataContainerList;
        // Only the delegate reference is copied, so the clone and the original call the same
        // provider.
        result.BearerTokenProvider = BearerTokenProvider;

        return result;
    }

    /// <summary>
    /// To string.
    /// </summary>
    public override string ToString()
    {
        string result;

        if (!string.IsNullOrEmpty(ServerUrl))
        {
            result = $"Draritix Cloud data container connection-{Order}:{DataContainerList} @ {DatabaseSegment} ({ServerUrl}).";
        }
        else
        {
            result = $"Draritix Cloud data container connection-{Order}:{DataContainerList} @ {DatabaseSegment}.";
        }

        return result;
    }

    /// <inheritdoc />
    public override ConnectionStringAttributes GetConnectionAttributes(
        GlobalState owner
        , ExecutionOptions executionOptions
        , bool ignoreDecryptionErrors
        , out bool decryptionErrorsOccurred)
    {
        // Forwards to the overload below with no code filter; that overload ignores the filter
        // anyway.
        return GetConnectionAttributes(
            owner
            , executionOptions
            , ignoreDecryptionErrors
            , null
            , out decryptionErrorsOccurred);
    }

    /// <inheritdoc />
    public override ConnectionStringAttributes GetConnectionAttributes(
        GlobalState owner
        , ExecutionOptions executionOptions
        , bool ignoreDecryptionErrors
        , HashSet<string> supportedCodes
        , out bool decryptionErrorsOccurred)
    {
        // No decryption takes place here, so the flag is always false whatever
        // ignoreDecryptionErrors holds.
        decryptionErrorsOccurred = false;

        // Because ProviderName is always null, the provider argument is always "itgencsg017", and
        // the two trailing values are passed as null.
        return new ConnectionStringAttributes(
            owner
            , executionOptions
            , ProviderName ?? "itgencsg017"
            , null
            , null);
    }

    /// <inheritdoc />
    public override string GetFingerprint(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The fingerprint is built from the type name and the listed values; DataContainerList and
        // BearerTokenProvider are not among them.
        return StringifyFormat.GetFingerprint(
            owner
            , executionOptions
            , nameof(SerializableCredentialsDataContainer)
            , DatabaseSegment
            , ServerUrl
            , Alias
            , Order
            , Comment
            , UserLogonCodeMode
            , PasswordMode
            , PasswordLabel
            , PasswordHint
            , UserLogonCodeLabel
            , UserLogonCodeHint
        );
    }

    /// <inheritdoc cref="DataContainer.IsUseLicensed" />
    public override bool IsUseLicensed(GlobalState owner, ExecutionOptions executionOptions)
    {
        try
        {
            bool licensed = LicenseUtility.IsModuleLicensed(owner, executionOptions, "ProviderDraritixCredentialsServer");

            if (!licensed)
            {
                return false;
            }

            return true;
        }
        catch (DraritixLicenceException e)
        {
            // A license exception is logged at Info level and treated as unlicensed instead of
            // being rethrown; exceptions of other types still propagate to the caller.
            DraritixTrace.WriteLine(owner, executionOptions, $"Ignore license exception on test for Draritix Credentials Server connection of {Alias} with segment {DatabaseSegment}: {e}", "itgencsg019", LoggingLevel.Info);

            return false;
        }
    }
}
