using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// A data container of a database: one connection to a source through a provider, with its alias, its
/// order in the database and how the user enters the log on code and password. Derived classes hold how
/// the connection is made (a connection string, a web service, a credentials server).
/// </summary>
[Serializable]
[System.Text.Json.Serialization.JsonConverter(typeof(DataContainerJsonConverter))]
public abstract class DataContainer
{
    /// <summary>
    /// Owner used where no caller-supplied owner is available, such as in parameterless constructors and
    /// property setters run during deserialization.
    /// </summary>
    protected static readonly GlobalState _owner = GlobalState.ForAuto("DataContainer", "ownerForConstructor");

    private static ExecutionOptions executionOptionsCached;

    /// <summary>
    /// Execution options used together with <see cref="_owner"/>.
    /// </summary>
    protected static ExecutionOptions _executionOptions => ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(_owner, ref executionOptionsCached, nameof(_executionOptions));

    /// <summary>
    /// Constructs a data container.
    /// </summary>
    /// <param name="owner">Global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="isEmpty">True when constructed empty, to be filled by deserialization or cloning.</param>
    /// <param name="order">Order of the data container in its database.</param>
    /// <param name="alias">Alias of the data container.</param>
    /// <param name="comment">Comment.</param>
    /// <param name="userLogonCodeMode">How the user may enter the log on code.</param>
    /// <param name="passwordMode">How the user may enter the password.</param>
    /// <param name="userLogonCodeLabel">Label of the log on code.</param>
    /// <param name="userLogonCodeHint">Hint on the log on code.</param>
    /// <param name="passwordLabel">Label of the password.</param>
    /// <param name="passwordHint">Hint on the password.</param>
    protected DataContainer(
        GlobalState owner,
        ExecutionOptions executionOptions,
        bool isEmpty,
        int order,
        string? alias,
        string? comment,
        Editability userLogonCodeMode,
        Editability passwordMode,
        string? userLogonCodeLabel,
        string? userLogonCodeHint,
        string? passwordLabel,
        string? passwordHint)
    {
        Order = order;
        Comment = comment;
        UserLogonCodeMode = userLogonCodeMode;
        PasswordMode = passwordMode;
        UserLogonCodeLabel = userLogonCodeLabel;
        UserLogonCodeHint = userLogonCodeHint;
        PasswordLabel = passwordLabel;
        PasswordHint = passwordHint;

        // An empty container gets its alias and creation data from deserialization or cloning; a new one
        // records who made it and when.
        if (!isEmpty)
        {
            if (!string.IsNullOrEmpty(alias))
            {
                Alias = alias;
            }

            CreatedBy = Environment.UserName;
            CreatedOn = Environment.MachineName;
            CreationDateUtc = DateTime.UtcNow;
        }
    }

    /// <summary>
    /// Alias of the data container, used to qualify its objects in SQL.
    /// </summary>
    [XmlAttribute(AttributeName = "alias")]
    [System.Text.Json.Serialization.JsonPropertyName("alias")]
    public virtual string? Alias { get; set; }

    /// <summary>
    /// Name of the provider that makes the connection.
    /// </summary>
    [XmlAttribute(AttributeName = "provider")]
    [System.Text.Json.Serialization.JsonPropertyName("provider")]
    public virtual string? ProviderName { get; set; }

    /// <summary>
    /// Order of the data container within its database.
    /// </summary>
    [XmlAttribute(AttributeName = "order")]
    [System.Text.Json.Serialization.JsonPropertyName("order")]
    public int Order { get; set; }

    /// <summary>
    /// Comment on the data container.
    /// </summary>
    [XmlAttribute(AttributeName = "comment")]
    [System.Text.Json.Serialization.JsonPropertyName("comment")]
    public string? Comment { get; set; }

    /// <summary>
    /// Description of the data container.
    /// </summary>
    [XmlAttribute(AttributeName = "description")]
    [System.Text.Json.Serialization.JsonPropertyName("description")]
    public string? Description { get; set; }

    /// <summary>
    /// How the user may enter the log on code.
    /// </summary>
    [XmlAttribute(AttributeName = "userLogonCodeMode")]
    [System.Text.Json.Serialization.JsonPropertyName("userLogonCodeMode")]
    public Editability UserLogonCodeMode { get; set; }

    /// <summary>
    /// How the user may enter the password.
    /// </summary>
    [XmlAttribute(AttributeName = "passwordMode")]
    [System.Text.Json.Serialization.JsonPropertyName("passwordMode")]
    public Editability PasswordMode { get; set; }

    /// <summary>
    /// Label of the log on code; null for the provider's default.
    /// </summary>
    [XmlAttribute(AttributeName = "userLogonCodeLabel")]
    [System.Text.Json.Serialization.JsonPropertyName("userLogonCodeLabel")]
    public string? UserLogonCodeLabel { get; set; }

    /// <summary>
    /// Hint on the log on code.
    /// </summary>
    [XmlAttribute(AttributeName = "userLogonCodeHint")]
    [System.Text.Json.Serialization.JsonPropertyName("userLogonCodeHint")]
    public string? UserLogonCodeHint { get; set; }

    /// <summary>
    /// Label of the password; null for the provider's default.
    /// </summary>
    [XmlAttribute(AttributeName = "passwordLabel")]
    [System.Text.Json.Serialization.JsonPropertyName("passwordLabel")]
    public string? PasswordLabel { get; set; }

    /// <summary>
    /// Hint on the password.
    /// </summary>
    [XmlAttribute(AttributeName = "passwordHint")]
    [System.Text.Json.Serialization.JsonPropertyName("passwordHint")]
    public string? PasswordHint { get; set; }

    /// <summary>
    /// Label to show for the log on code: the label of the data container, or the general one.
    /// </summary>
    [XmlIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string UserLogonCodeLabelPreferred => string.IsNullOrEmpty(UserLogonCodeLabel) ? "User" : UserLogonCodeLabel!;

    /// <summary>
    /// Label to show for the password: the label of the data container, or the general one.
    /// </summary>
    [XmlIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string PasswordLabelPreferred => string.IsNullOrEmpty(PasswordLabel) ? "Password" : PasswordLabel!;

    /// <summary>
    /// Log on code used when the user does not enter one.
    /// </summary>
    [XmlAttribute(AttributeName = "defaultUserLogonCode")]
    [System.Text.Json.Serialization.JsonPropertyName("defaultUserLogonCode")]
    public string? DefaultUserLogonCode { get; set; }

    /// <summary>
    /// Password used when the user does not enter one.
    /// </summary>
    [XmlAttribute(AttributeName = "defaultPassword")]
    [System.Text.Json.Serialization.JsonPropertyName("defaultPassword")]
    public string? DefaultPassword { get; set; }

    /// <summary>
    /// Whether the data container can be used; false when for example its provider is unknown.
    /// </summary>
    [XmlIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public bool IsValid { get; protected set; } = true;

    /// <summary>
    /// Why the data container can not be used; null when valid.
    /// </summary>
    [XmlIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string? InvalidReason { get; protected set; }

    /// <summary>
    /// User who made the data container.
    /// </summary>
    [XmlIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string? CreatedBy { get; private set; }

    /// <summary>
    /// Machine on which the data container was made.
    /// </summary>
    [XmlIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public string? CreatedOn { get; private set; }

    /// <summary>
    /// When the data container was made (UTC).
    /// </summary>
    [XmlIgnore]
    [System.Text.Json.Serialization.JsonIgnore]
    public DateTime? CreationDateUtc { get; private set; }

    /// <summary>
    /// Serialization form of <see cref="CreatedBy"/>.
    /// </summary>
    [XmlAttribute(AttributeName = "createdBy")]
    [System.Text.Json.Serialization.JsonPropertyName("createdBy")]
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string? __CreatedBy { get => CreatedBy; set => CreatedBy = value; }

    /// <summary>
    /// Serialization form of <see cref="CreatedOn"/>.
    /// </summary>
    [XmlAttribute(AttributeName = "createdOn")]
    [System.Text.Json.Serialization.JsonPropertyName("createdOn")]
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public string? __CreatedOn { get => CreatedOn; set => CreatedOn = value; }

    /// <summary>
    /// Serialization form of <see cref="CreationDateUtc"/>.
    /// </summary>
    [XmlIgnore]
    [System.Text.Json.Serialization.JsonPropertyName("creationDateUtc")]
    [Browsable(false)]
    [EditorBrowsable(EditorBrowsableState.Never)]
    public DateTime? __CreationDateUtc { get => CreationDateUtc; set => CreationDateUtc = value; }

    /// <summary>
    /// Name of the kind of data container, used in messages.
    /// </summary>
    protected virtual string GetKindName() => "data container";

    /// <summary>
    /// Copies the members held by this base class to another data container.
    /// </summary>
    protected void CopyDataContainerMembersTo(DataContainer target)
    {
        target.Order = Order;
        target.Comment = Comment;
        target.Description = Description;
        target.UserLogonCodeMode = UserLogonCodeMode;
        target.PasswordMode = PasswordMode;
        target.UserLogonCodeLabel = UserLogonCodeLabel;
        target.UserLogonCodeHint = UserLogonCodeHint;
        target.PasswordLabel = PasswordLabel;
        target.PasswordHint = PasswordHint;
        target.DefaultUserLogonCode = DefaultUserLogonCode;
        target.DefaultPassword = DefaultPassword;
        target.IsValid = IsValid;
        target.InvalidReason = InvalidReason;
        target.CreatedBy = CreatedBy;
        target.CreatedOn = CreatedOn;
        target.CreationDateUtc = CreationDateUtc;
    }

    /// <summary>
    /// Whether the licence allows the use of this kind of data container; true unless a derived class
    /// restricts it.
    /// </summary>
    public virtual bool IsUseLicensed(GlobalState owner, ExecutionOptions executionOptions) => true;

    /// <summary>
    /// Makes a copy of the data container.
    /// </summary>
    public abstract DataContainer Clone(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// The attributes of the connection, decrypted where needed.
    /// </summary>
    public abstract ConnectionStringAttributes GetConnectionAttributes(GlobalState owner, ExecutionOptions executionOptions, bool ignoreDecryptionErrors, out bool decryptionErrorsOccurred);

    /// <summary>
    /// The attributes of the connection with a code in <paramref name="supportedCodes"/> (all when null),
    /// decrypted where needed.
    /// </summary>
    public abstract ConnectionStringAttributes GetConnectionAttributes(GlobalState owner, ExecutionOptions executionOptions, bool ignoreDecryptionErrors, HashSet<string> supportedCodes, out bool decryptionErrorsOccurred);

    /// <summary>
    /// Fingerprint of the settings of the data container; equal settings give equal fingerprints.
    /// </summary>
    public abstract string GetFingerprint(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Label of the data container: its alias and provider, such as "sales (PostgreSql)".
    /// </summary>
    public string GetLabel()
    {
        return string.IsNullOrEmpty(ProviderName) ? Alias ?? string.Empty : $"{Alias} ({ProviderName})";
    }
}
