/*
 * Describes one data connection that can be read from and written to XML or JSON: a provider name,
 * a plain and an encrypted connection string, an alias, and pooling and rewrite flags, layered on
 * DataContainer. Property setters check their input: a bad alias throws, while an unknown provider
 * marks the container invalid and stores "Dummy" in its place. Connection string changes are
 * traced, and the first non-empty value is kept as the original. GetConnectionAttributes decrypts
 * and parses the encrypted string first, then parses the plain one, merging both into one
 * attribute set. Setters cannot take parameters, so they use the static owner and execution
 * options declared below.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using System.Text.Json;
using System.Text.Json.Serialization;

using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Data;

/// <summary>
/// Serializable service data container.
/// </summary>
[Serializable]
public class SerializableDataContainer
    : DataContainer
{
    /// <summary>
    /// Shared by all instances: the parameterless constructor, the property setters and the trace
    /// calls use it because they have no caller-supplied owner.
    /// </summary>
    private static readonly GlobalState ownerForConstructor = GlobalState.ForAuto("SerializableDataContainer", "ownerForConstructor");
            
    /// <summary>
    /// Backing storage that the getter on the next line passes by reference to the ExecutionOptions
    /// helper.
    /// </summary>
    private static ExecutionOptions executionOptionsForConstructorCached;

    /// <summary>
    /// Evaluated on each access by delegating to GetDefaultExecutionOptionsWithoutWaiting with the
    /// cache field above.
    /// </summary>
    private static ExecutionOptions executionOptionsForConstructor => ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(ownerForConstructor, ref executionOptionsForConstructorCached, nameof(executionOptionsForConstructor));
            
    /// <summary>
    /// Constructs a new serializable data container.
    /// </summary>
    public SerializableDataContainer()
        : this(ownerForConstructor, executionOptionsForConstructor)
    {
    }

    /// <summary>
    /// Whether to allow rewriting the connection string to add the server and database name attributes if they do
    /// not exist for the connector. Defaults to 'true' when a data container is constructed.
    /// </summary>
    [JsonDocumentationAttribute("Whether to allow rewriting the connection string for user name value, password or attributes. Optional and required settings are always added. Defaults to 'true' when a data container is constructed and no deviating value is specifed.", AvailableSince = "17.32")]
    [XmlAttribute(AttributeName = "AllowConnectionStringRewrite")]
    [System.Text.Json.Serialization.JsonPropertyName("allowConnectionStringRewrite")]
    [DefaultValue(true)]
    public bool AllowConnectionStringRewrite { get; set; } = true;

    /// <summary>
    /// Whether to allow connection pooling on connections. Defaults to 'true' when a data container is constructed.
    /// </summary>
    [JsonDocumentationAttribute("Whether to allow connection pooling on connections. Defaults to 'true' when a data container is constructed and no deviating value is specifed.", AvailableSince = "17.32")]
    [XmlAttribute(AttributeName = "AllowConnectionPooling")]
    [System.Text.Json.Serialization.JsonPropertyName("allowConnectionPooling")]
    [DefaultValue(true)]
    public bool AllowConnectionPooling { get; set; } = true;

    /// <summary>
    /// Constructs a serializable service data container.
    /// </summary>
    public SerializableDataContainer(GlobalState owner, ExecutionOptions executionOptions)
        : base(owner, executionOptions, true, 0, null, null, Editability.ReadOnly, Editability.ReadOnly, null, null, null, null)
    {
    }

    /// <summary>
    /// Constructs a new serializable data container.
    /// </summary>
    public SerializableDataContainer(
        GlobalState owner,
        ExecutionOptions executionOptions,
        int order,
        string? providerName,
        string? connectionString,
        bool allowConnectionStringRewrite,
        bool allowConnectionPooling,
        string? alias,
        string? comment,
        Editability userLogonCodeMode,
        Editability passwordMode,
        string? userLogonCodeLabel,
        string? userLogonCodeHint,
        string? passwordLabel,
        string? passwordHint)
        : base(owner, executionOptions, false, order, alias, comment, userLogonCodeMode, passwordMode, userLogonCodeLabel, userLogonCodeHint, passwordLabel, passwordHint)
    {
        // The provider is set before the connection string because SetConnectionString traces
        // ToString(), which includes ProviderName. A null or empty provider throws here, so this
        // constructor cannot build a container without a provider.
        ProviderName = providerName;

        // Goes through SetConnectionString so the change is traced and OriginalConnectionString is
        // captured, using the caller's context instead of the static one.
        SetConnectionString(owner, executionOptions, connectionString);

        // These assignments overwrite the true defaults from the property initializers with the
        // caller's values.
        AllowConnectionStringRewrite = allowConnectionStringRewrite;
        AllowConnectionPooling = allowConnectionPooling;
    }

    /// <summary>
    /// Backing field for Alias; CloneAsSerializableDataContainer writes it directly, so cloning
    /// skips the identifier check.
    /// </summary>
    private string @alias;

    /// <summary>
    /// Xml/JSON tag for Alias.
    /// </summary>
    [XmlAttribute(AttributeName = "alias")]
    [System.Text.Json.Serialization.JsonPropertyName("alias")]
    public override string? Alias
    {
        get
        {
            return this.@alias;
        }

        set
        {
            // Null or empty aliases are stored without any check; any other value must pass
            // IsValidDraritixSql1Identifier, which is called with ":" as an extra argument.
            if (!String.IsNullOrEmpty(value) && !SqlBasicsUtility.IsValidDraritixSql1Identifier(_owner, _executionOptions, value, ":"))
            {
                // On failure the exception leaves the previous alias in place, because the
                // assignment below is never reached.
                throw new ValidationException(
                    _owner,
                    _executionOptions,
                    "itgencsg003",
                    TranslationsManual.GetTranslationOfKey(_owner, _executionOptions, "fenladex_sql_csg003_user_message_par1").FormatSafe(value),
                    TranslationsManual.GetTranslationOfKey(_owner, _executionOptions, "fenladex_sql_csg003_hint"));
            }

            this.@alias = value;
        }
    }

    private string _provider;

    /// <summary>
    /// Name of the provider of the data connector.
    /// </summary>
    [XmlAttribute(AttributeName = "provider")]
    [System.Text.Json.Serialization.JsonPropertyName("provider")]
    public override string? ProviderName
    {
        get
        {
            return this._provider;
        }
        set
        {
            // An empty or missing provider is a hard error. A serializer that never calls this
            // setter leaves _provider null, which GetConnectionAttributes handles with a fallback.
            if (String.IsNullOrEmpty(value))
            {
                throw new DraritixSystemException(
                    ownerForConstructor,
                    executionOptionsForConstructor,
                    "itgenscg002",
                    "The name of the provider has not been specified.");
            }

            // Check provider known.

            if (!KnownProviders.IsKnownProvider(ownerForConstructor, executionOptionsForConstructor, value))
            {
                // When the name is not known, it looks for similar known provider names to put in
                // the message shown to the user.
                String alternatives = value.GetSimilarAlternatives(
                    ownerForConstructor,
                    executionOptionsForConstructor,
                    KnownProviders.AllProviders,
                    128);

                String reasonInvalid;

                // If no similar names are found, the message lists every supported provider
                // instead. For example, an empty alternatives string leads to "Please use a
                // supported connector type from the following list instead of …".
                if (String.IsNullOrEmpty(alternatives))
                {
                    reasonInvalid = "Please use a supported connector type from the following list instead of {0}: {1}.".FormatSafe(
                        value,
                        KnownProviders.AllProviderNameList);
                }
                else
                {
                    reasonInvalid = "Some possible alternatives for '{0}' are: {1}.".FormatSafe(
                        value,
                        alternatives);
                }

                DraritixTrace.WriteLine(
                    ownerForConstructor,
                    executionOptionsForConstructor,
                    "Ignore data container for connector '" + value + "'. " + reasonInvalid,
                    ignoreableMessageCodeForCaller: "itgenscg015",
                    loggingLevel: LoggingLevel.Warning);

                // The setter returns normally instead of throwing, so the object stays usable;
                // callers have to check IsValid and InvalidReason to notice the problem.
                this.IsValid = false;
                this.InvalidReason = reasonInvalid;

                // "Dummy" is stored in place of the rejected name, so ProviderName, ToString and
                // the fingerprint show "Dummy", not the value that was given.
                this._provider = "Dummy";
            }
            else
            {
                this._provider = value;
            }
        }
    }

    private string connectionString;

    /// <summary>
    /// Xml/JSON tag for ConnectionString.
    /// </summary>
    [JsonDocumentationAttribute("Connection string to pass to the provider.", AvailableSince = "17.32")]
    [XmlAttribute(AttributeName = "connectionString")]
    [System.Text.Json.Serialization.JsonPropertyName("connectionString")]
    public string? ConnectionString
    {
        get { return this.connectionString; }
        set
        {
            // The public setter has no context of its own, so it passes the static owner and
            // options to SetConnectionString.
            SetConnectionString(ownerForConstructor, executionOptionsForConstructor, value);
        }
    }

    /// <summary>
    /// Does nothing when the value is unchanged, so setting the same string twice produces no trace
    /// and leaves OriginalConnectionString alone. The trace records only whether the new value is
    /// empty, never the value itself.
    /// </summary>
    public void SetConnectionString(GlobalState owner, ExecutionOptions executionOptions, string? value)
    {
        if (this.connectionString != value)
        {
            if (String.IsNullOrEmpty(value))
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Change normal connection string of " + ToString() + " to an empty value.",
                    ignoreableMessageCodeForCaller: "itgenscg014");
            }
            else
            {
                DraritixTrace.WriteLine(
                    ownerForConstructor,
                    executionOptionsForConstructor,
                    "Change normal connection string of " + ToString() + " to a non-empty value.",
                    ignoreableMessageCodeForCaller: "itgenscg013");
            }

            this.connectionString = value;

            // The original is set only while it is still null or empty, so the first non-empty
            // value stays. Example: setting "A" and then "B" leaves the original at "A". Setting
            // null and then "A" gives "A".
            if (String.IsNullOrEmpty(this.OriginalConnectionString))
            {
                this.OriginalConnectionString = value;
            }
        }
    }

    /// <summary>
    /// Xml/JSON tag for OriginalConnectionString.
    /// </summary>
    [JsonDocumentationAttribute("Original connection string.", AvailableSince = "22.0")]
    [XmlIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string OriginalConnectionString { get; private set; }

    /// <summary>
    /// The property below has an XML attribute but is ignored by JSON, so only XML carries the
    /// encrypted string. Unlike the plain string, it has no original copy.
    /// </summary>
    private string encryptedConnectionString;

    /// <summary>
    /// Xml/JSON tag for EncryptedConnectionString.
    /// </summary>
    [JsonDocumentationAttribute("Encrypted connection string to pass to the provider.", AvailableSince = "17.32")]
    [XmlAttribute(AttributeName = "encryptedConnectionString")]
    [System.Text.Json.Serialization.JsonIgnore]
    public string EncryptedConnectionString
    {
        get { return this.encryptedConnectionString; }
        set
        {
            // Follows the same change-only tracing as SetConnectionString: an empty or non-empty
            // message, without the value.
            if (this.encryptedConnectionString != value)
            {
                if (String.IsNullOrEmpty(value))
                {
                    DraritixTrace.WriteLine(
                        ownerForConstructor,
                        executionOptionsForConstructor,
                        "Change encrypted connection string of " + ToString() + " to an empty value.",
                        ignoreableMessageCodeForCaller: "itgenscg012");
                }
                else
                {
                    DraritixTrace.WriteLine(
                        ownerForConstructor,
                        executionOptionsForConstructor,
                        "Change encrypted connection string of " + ToString() + " to a non-empty value.",
                        ignoreableMessageCodeForCaller: "itgenscg011");
                }

                this.encryptedConnectionString = value;
            }
        }
    }
        
    /// <summary>
    /// Clones the data container instance.
    /// </summary>
    /// <param name="owner">Owner for global state.</param>
    /// <param name="executionOptions">Options to use while executing statements.</param>
    /// <returns>Clone of the data container instance.</returns>
    public override DataContainer Clone(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Uses the typed clone, so callers working with the base type still get a
        // SerializableDataContainer.
        return this.CloneAsSerializableDataContainer(owner, executionOptions);
    }

    /// <summary>
    /// Clones the data container instance.
    /// </summary>
    /// <param name="owner">Owner for global state.</param>
    /// <param name="executionOptions">Options to use while executing statements.</param>
    /// <returns>Clone of the data container instance.</returns>
    public SerializableDataContainer CloneAsSerializableDataContainer(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Starts from the two-argument constructor, whose base defaults are then overwritten by
        // CopyDataContainerMembersTo.
        var result = new SerializableDataContainer(owner,executionOptions);

        CopyDataContainerMembersTo(result);

        // Fields are copied directly, not through the setters, so the clone does no alias or
        // provider validation and writes no traces. A "Dummy" provider is copied without a new
        // warning.
        result.@alias = this.@alias;
        result._provider = this._provider;
        result.connectionString = this.connectionString;
        // Copied explicitly because the private setter is the only way to write it, and it cannot
        // be rebuilt from the current connection string once that has changed.
        result.OriginalConnectionString = this.OriginalConnectionString;
        result.encryptedConnectionString = this.encryptedConnectionString;

        result.AllowConnectionStringRewrite = this.AllowConnectionStringRewrite;
        result.AllowConnectionPooling = this.AllowConnectionPooling;

        return result;
    }

    /// <summary>
    /// Provides description on service data container instance.
    /// </summary>
    /// <returns>Textual description.</returns>
    public override string ToString()
    {
        // Example: alias "Main", order 2 and provider "P" give "Data-container-Main-2 @ connector
        // 'P'". An empty alias is passed as null, so the "-Main" part is left out.
        return "Data-container{0}-{1} @ connector '{2}'".FormatSafe(
            String.IsNullOrEmpty(Alias) ? null : "-" + Alias,
            Order,
            ProviderName);
    }

    /// <summary>
    /// Returns the connection attributes for this container.
    /// </summary>
    /// <param name="ignoreDecryptionErrors">Whether to ignore decryption errors.</param>
    /// <param name="decryptionErrorsOccurred">Whether a decryption error occurred.</param>
    /// <returns>The connection attributes for this container.</returns>
    public override ConnectionStringAttributes GetConnectionAttributes(GlobalState owner, ExecutionOptions executionOptions, bool ignoreDecryptionErrors, out bool decryptionErrorsOccurred)
    {
        // Passing null for supportedCodes means no attribute is filtered out.
        return this.GetConnectionAttributes(owner, executionOptions, ignoreDecryptionErrors, null, out decryptionErrorsOccurred);
    }

    /// <summary>
    /// Returns the connection attributes for this container.
    /// </summary>
    /// <param name="ignoreDecryptionErrors">Whether to ignore decryption errors.</param>
    /// <param name="supportedCodes">Codes to include in the connection attributes. <c>null</c> means all codes.</param>
    /// <param name="decryptionErrorsOccurred">Whether a decryption error occurred.</param>
    /// <returns>The connection attributes for this container.</returns>
    public override ConnectionStringAttributes GetConnectionAttributes(GlobalState owner, ExecutionOptions executionOptions, bool ignoreDecryptionErrors, HashSet<string> supportedCodes, out bool decryptionErrorsOccurred)
    {
        // The result starts with the provider name, or with the literal "itgenscg023" when
        // ProviderName is null, for example after deserialization without a provider attribute.
        var result = new ConnectionStringAttributes(owner, executionOptions, this.ProviderName ?? "itgenscg023", null, null);

        // The encrypted string is handled first. The plain string is added afterwards through
        // AddOrReplace, so where the two share an attribute, the plain one is applied last.
        if (!String.IsNullOrEmpty(this.EncryptedConnectionString))
        {
            string decryptedConnectionString;

            try
            {
                // Only a ValidationException with message code "itgenpuy006" is caught below; any
                // other failure from decryption reaches the caller.
                decryptedConnectionString = SecurityUtility.DecryptConnectionStringStrongKeyBase64(owner, executionOptions, this.EncryptedConnectionString);

                decryptionErrorsOccurred = false;
            }
            catch (ValidationException validationException)
                when (validationException.MessageCode == "itgenpuy006")
            {
                decryptionErrorsOccurred = true;

                // When errors may be ignored, a warning is traced and parsing continues with a
                // null string. The out flag is still true, so callers can tell.
                if (ignoreDecryptionErrors)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Ignore decryption error of '{this.Description}', alias '{this.Alias}' for provider '{this.ProviderName}'.",
                        ignoreableMessageCodeForCaller: "itgenscg010",
                        loggingLevel: LoggingLevel.Warning);

                    decryptedConnectionString = null;
                }
                else
                {
                    // Without permission to ignore errors, a translated ValidationException is
                    // thrown that wraps the original one. No attributes are returned.
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenscg003",
                        TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_scg003_user_message_par3").FormatSafe(
                            this.Description,
                            this.Alias,
                            this.ProviderName),
                        innerException: validationException);
                }
            }

            // ConnectionString here is the static ConnectionString type, not this instance's
            // property; its null result is handled in the else branch.
            ConnectionStringAttributes connectionStringAttributes =
                Draritix.Data.ConnectionString.GetConnectionAttributes(
                    owner, executionOptions, this.ProviderName, null, decryptedConnectionString, "Decrypted connection string.");

            if (connectionStringAttributes != null)
            {
                var codeListEncryptedConnectionString = new StringBuilder(128);

                foreach (var attribute in connectionStringAttributes)
                {
                    string key = attribute.Name;

                    // Attributes with an empty name are dropped. Those not in supportedCodes are
                    // skipped when a set was given. Example: with {"user"} and parsed "user" and
                    // "password", only "user" is added and listed.
                    if (!String.IsNullOrEmpty(key))
                    {
                        // Check for supported codes.

                        if (supportedCodes != null && !supportedCodes.Contains(key))
                        {
                            continue;
                        }

                        result.AddOrReplace(owner, executionOptions, attribute);

                        // Collects only attribute names for the trace message, so secret values
                        // are never logged.
                        codeListEncryptedConnectionString.AppendSeparated(key, ", ");
                    }
                }

                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Completed adding encrypted connection string attributes on '{this}' for the following codes: {codeListEncryptedConnectionString}.",
                    ignoreableMessageCodeForCaller: "itgenscg009");
            }
            else
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"No encrypted connection string attributes as properties on '{this}'.",
                    ignoreableMessageCodeForCaller: "itgenscg007");
            }
        }
        else
        {
            // The out parameter has to be assigned on every path; with no encrypted string there
            // can be no decryption error.
            decryptionErrorsOccurred = false;

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"No encrypted connection string attributes on '{this}'.",
                ignoreableMessageCodeForCaller: "itgenscg008");
        }
                
        // Then, try to add the non-encrypted ones.

        if (!String.IsNullOrEmpty(this.ConnectionString))
        {
            // The plain connection string is parsed with the same provider and then filtered with
            // the same rules as the encrypted one.
            ConnectionStringAttributes normalConnectionStringAttributes =
                Draritix.Data.ConnectionString.GetConnectionAttributes(
                    owner, executionOptions, this.ProviderName, null, this.ConnectionString, "Normal connection string.");

            if (normalConnectionStringAttributes != null)
            {
                var codeListNormalConnectionString = new StringBuilder(128);

                foreach (var attribute in normalConnectionStringAttributes)
                {
                    string key = attribute.Name;

                    if (!String.IsNullOrEmpty(key))
                    {
                        // Check for supported codes.

                        if (supportedCodes != null && !supportedCodes.Contains(key))
                        {
                            continue;
                        }

                        result.AddOrReplace(owner, executionOptions, attribute);

                        codeListNormalConnectionString.AppendSeparated(key, ", ");
                    }
                }

                // This trace names the alias, while the encrypted-stage traces name the whole
                // container through ToString.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"Added normal connection string attributes on alias '{this.Alias}': {codeListNormalConnectionString.ToString()}.",
                    ignoreableMessageCodeForCaller: "itgenscg004");
            }
            else
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "No normal connection string attributes as properties on alias '" + this.Alias + "'.",
                    ignoreableMessageCodeForCaller: "itgenscg005");
            }
        }
        else
        {
            // Reached when the plain connection string is null or empty; the result then holds
            // only the attributes from the encrypted stage, if any.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "No normal connection string attributes on alias '" + this.Alias + "'.",
                ignoreableMessageCodeForCaller: "itgenscg006");
        }
                
        // The result can be empty apart from its provider name when both strings are missing or
        // every attribute was filtered out.
        return result;
    }

    /// <summary>
    /// Returns a fingerprint of the data container.
    /// </summary>
    /// <returns>A fingerprint of the data container.</returns>
    public override string GetFingerprint(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The fingerprint starts with the fixed type name and covers the plain connection string,
        // flags, alias, order, comment and logon settings. It leaves out EncryptedConnectionString
        // and OriginalConnectionString, so two containers that differ only in those give the same
        // fingerprint input.
        return StringifyFormat.GetFingerprint(owner, executionOptions,  
            "SerializableDataContainer",
            this.ProviderName,
            this.ConnectionString,
            this.AllowConnectionStringRewrite,
            this.AllowConnectionPooling,
            this.Alias,
            this.Order,
            this.Comment,
            this.UserLogonCodeMode,
            this.PasswordMode,
            this.PasswordLabel,
            this.PasswordHint,
            this.UserLogonCodeLabel,
            this.UserLogonCodeHint);
    }
}
