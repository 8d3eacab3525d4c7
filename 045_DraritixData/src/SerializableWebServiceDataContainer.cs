using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Xml.Serialization;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
///   2020-10: WEBSERVICE data container for serialisation XML
/// </summary>
[Serializable]
public class SerializableWebServiceDataContainer : DataContainer
{
  /// <summary>
  /// Owner handed to the base class when the parameterless constructor is used, as XmlSerializer
  /// requires a public parameterless constructor.
  /// </summary>
  private static readonly GlobalState auto_constructor_owner =
    GlobalState.ForAuto("SerializableWebServiceDataContainer", "ownerForConstructor");

  /// <summary>
  /// Null execution options are passed for constructor-created instances; the serializer has no
  /// options to give.
  /// </summary>
  private const ExecutionOptions auto_constructor_clone_options = null;

  private string url;
  private string messageEncoding;
  private WebServiceCompressionType useCompression;
  private string testUrl;
  private int? maxTestDurationMs;
  private bool testConnection;
  private string remoteConnectionName;
  private bool allowConnectionStringRewrite = true;

  /// <summary>
  ///   2020-10: Default constructor is required for serialisation XML
  /// </summary>
  public SerializableWebServiceDataContainer() : this(auto_constructor_owner, auto_constructor_clone_options)
  {
  }

  /// <summary>
  ///   2020-10: The constructor.
  /// </summary>
  public SerializableWebServiceDataContainer(
    GlobalState owner,
    ExecutionOptions executionOptions)
    : base
    (
     owner,
     executionOptions,
     true,
     0,
     null,
     null,
     default,
     default,
     null,
     null,
     null,
     null
    )
  {
  }

  /// <summary>
  /// Ctor.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <param name="order"></param>
  /// <param name="url"></param>
  /// <param name="messageEncoding"></param>
  /// <param name="useCompression"></param>
  /// <param name="testUrl"></param>
  /// <param name="testConnection"></param>
  /// <param name="maxTestDurationMs"></param>
  /// <param name="remoteConnectionName"></param>
  /// <param name="allowConnectionStringRewrite"></param>
  /// <param name="alias"></param>
  /// <param name="comment"></param>
  /// <param name="userLogonCodeMode"></param>
  /// <param name="passwordMode"></param>
  /// <param name="userLogonCodeLabel"></param>
  /// <param name="userLogonCodeHint"></param>
  /// <param name="passwordLabel"></param>
  /// <param name="passwordHint"></param>
  public SerializableWebServiceDataContainer(
    GlobalState owner,
    ExecutionOptions executionOptions,
    int order,
    string url,
    string messageEncoding,
    WebServiceCompressionType useCompression,
    string testUrl,
    bool testConnection,
    int? maxTestDurationMs,
    string remoteConnectionName,
    bool allowConnectionStringRewrite,
    string alias,
    string comment,
    Editability userLogonCodeMode,
    Editability passwordMode,
    string userLogonCodeLabel,
    string userLogonCodeHint,
    string passwordLabel,
    string passwordHint) : base
                           (
                            owner,
                            executionOptions,
                            false,
                            order,
                            alias,
                            comment,
                            userLogonCodeMode,
                            passwordMode,
                            userLogonCodeLabel,
                            userLogonCodeHint,
                            passwordLabel,
                            passwordHint
                           )
  {
    // Properties are set after the base constructor has run, so any base state they depend on
    // already exists.
    this.Url                        = url;
    this.MessageEncoding            = messageEncoding;
    this.UseCompression             = useCompression;
    this.TestUrl                    = testUrl;
    // The testConnection argument feeds TestDatabaseConnection, which is serialized as
    // "testconnection".
    this.TestDatabaseConnection     = testConnection;
    this.MaxTestDurationMs          = maxTestDurationMs;
    // The remoteConnectionName argument feeds RemoteFullDatabaseName, serialized as
    // "remoteconnectionname".
    this.RemoteFullDatabaseName     = remoteConnectionName;
    this.AllowConnectionStringRewrite = allowConnectionStringRewrite;
  }

  /// <summary>
  ///   2020-10: The url to use.
  /// </summary>
  [XmlAttribute(AttributeName = "url")]
  public string Url
  {
    get => url;
    set => url = value;
  }

  /// <summary>
  ///   2020-10: The message encoding to use, like "json" or "edifact".
  /// </summary>
  [XmlAttribute(AttributeName = "encoding")]
  public string MessageEncoding
  {
    get => messageEncoding;
    set => messageEncoding = value;
  }

  /// <summary>
  /// Compression to use in the communication with the server. Not available via XML serialization, instead it must be encrypted (in next version).
  /// </summary>
  [XmlIgnore]
  public WebServiceCompressionType UseCompression
  {
    get => useCompression;
    set => useCompression = value;
  }

  /// <summary>
  /// Compression to use in the communication with the server. Hidden method for auto-generating screens.
  /// </summary>
  [XmlAttribute(AttributeName = "compression")]
  [Browsable(false)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
  public string __compressionXml
  {
    // UseCompression is written to XML as its enum name through this string property, since the
    // typed property carries XmlIgnore.
    get => UseCompression.ToString();
    // A null parse result becomes the enum default value, so an unrecognized or empty attribute
    // does not throw here but falls back to the zero member.
    set => UseCompression = ((WebServiceCompressionType?) DataUtility
                                                        .EnumParse
                                                         (
                                                          GlobalState.ForProperty
                                                          (
                                                           "__compressionXml"
                                                          ),
                                                          null,
                                                          typeof(WebServiceCompressionType),
                                                          value,
                                                          false,
                                                          true
                                                         )).GetValueOrDefault();
  }

  /// <summary>
  ///   2021-06: The url to use for testing connectivity (a failing url or a url requiring authentication).
  /// </summary>
  [XmlAttribute(AttributeName = "testurl")]
  public string TestUrl
  {
    get => testUrl;
    set => testUrl = value;
  }

  /// <summary>
  ///   2020-12: Maximum duration required for a test call.
  /// </summary>
  [XmlIgnore]
  public int? MaxTestDurationMs
  {
    // MaxTestDurationMs is XmlIgnore because XmlSerializer cannot write a nullable int as an
    // attribute; "testduration" goes through __MaxTestDurationMs instead.
    get => maxTestDurationMs;
    set => maxTestDurationMs = value;
  }

  /// <summary>
  ///   2020-12: Needed for dumb deserialization (sigh).
  /// </summary>
  [XmlAttribute(AttributeName = "testduration")]
  [Browsable(false)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public int __MaxTestDurationMs
  {
    // This property reads and writes MaxTestDurationMs, so a value read from the
    // "testduration" attribute lands in MaxTestDurationMs.
    get => MaxTestDurationMs.GetValueOrDefault();
    set => MaxTestDurationMs = value;
  }

  /// <summary>
  ///   2020-12: One must be able to skip the serialization since a default value is also persisted then.
  /// </summary>
  /// <returns></returns>
  [Browsable(false)]
  [EditorBrowsable(EditorBrowsableState.Never)]
  public bool ShouldSerialize__MaxTestDurationMs()
  {
    // XmlSerializer calls ShouldSerialize plus the property name; when MaxTestDurationMs is null
    // the "testduration" attribute is left out instead of written as 0.
    return MaxTestDurationMs != null;
  }

  /// <summary>
  ///   2020-12: Should we test the connection.
  /// </summary>
  [XmlAttribute(AttributeName = "testconnection")]
  [DefaultValue(false)]
  public bool TestDatabaseConnection
  {
    // With DefaultValue(false), XmlSerializer omits the attribute when the value is false.
    get => testConnection;
    set => testConnection = value;
  }

  /// <summary>
  ///   2020-12: Full database name used for the call.
  /// </summary>
  [XmlAttribute(AttributeName = "remoteconnectionname")]
  public string RemoteFullDatabaseName
  {
    get => remoteConnectionName;
    set => remoteConnectionName = value;
  }

  /// <summary>
  ///   2020-12: Is the connection string rewriting allowed? This value determines whether the Production interface is integrated inside a database swap call. In this way tuning and more expensive function subscriptions can be decoupled.
  /// </summary>
  [XmlAttribute(AttributeName = "AllowConnectionStringRewrite")]
  [DefaultValue(true)]
  public bool AllowConnectionStringRewrite
  {
    // DefaultValue(true) makes XmlSerializer omit the attribute when true, and the field itself
    // starts as true, so an omitted attribute reads back as true.
    get => allowConnectionStringRewrite;
    set => allowConnectionStringRewrite = value;
  }

  /// <summary>
  ///   2020-10: Makes a clone of the object.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <returns></returns>
  public override DataContainer Clone(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The full constructor hands the logon and password modes, labels and hints to the base; the
    // values it does not take are set below.
    var result = new SerializableWebServiceDataContainer(owner, executionOptions, Order, Url, MessageEncoding,
      UseCompression, TestUrl, TestDatabaseConnection, MaxTestDurationMs, RemoteFullDatabaseName,
      AllowConnectionStringRewrite, Alias, Comment, UserLogonCodeMode, PasswordMode, UserLogonCodeLabel,
      UserLogonCodeHint, PasswordLabel, PasswordHint);

    result.Alias                     = Alias;
    result.ProviderName              = ProviderName;
    result.Description               = Description;
    // The created fields are copied through their serialization setters so the clone keeps the
    // original creation data.
    result.__CreatedBy               = CreatedBy;
    result.__CreatedOn               = CreatedOn;
    result.__CreationDateUtc         = CreationDateUtc;

    return result;
  }

  /// <summary>
  ///   2020-10: Default ToString of a data container.
  /// </summary>
  /// <returns></returns>
  public override string ToString()
  {
    // FormatSafe fills the placeholders in order: Order, Url, MessageEncoding, UseCompression,
    // RemoteFullDatabaseName.
    return
      "Database connection-{0} @ {1}, encoding {2}, compression {3}, remote connection name '{4}'"
        .FormatSafe(Order, Url, MessageEncoding, UseCompression, RemoteFullDatabaseName);
  }

  /// <summary>
  /// Returns only the attributes from the container with extra Production connection attributes.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <param name="ignoreDecryptionErrors"></param>
  /// <param name="decryptionErrorsOccurred"></param>
  /// <returns></returns>
  public override ConnectionStringAttributes GetConnectionAttributes(
    GlobalState   owner,
    ExecutionOptions executionOptions,
    bool          ignoreDecryptionErrors,
    out bool      decryptionErrorsOccurred)
  {
    // Delegates with null supportedCodes, meaning no restriction on codes.
    return GetConnectionAttributes(owner, executionOptions, ignoreDecryptionErrors, null, out decryptionErrorsOccurred);
  }

  /// <summary>
  /// Returns the connection attributes, optionally limited to the supported codes.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <param name="ignoreDecryptionErrors"></param>
  /// <param name="supportedCodes"></param>
  /// <param name="decryptionErrorsOccurred"></param>
  /// <returns></returns>
  public override ConnectionStringAttributes GetConnectionAttributes(
    GlobalState      owner,
    ExecutionOptions executionOptions,
    bool             ignoreDecryptionErrors,
    HashSet<string>  supportedCodes,
    out bool         decryptionErrorsOccurred)
  {
    // Always returns empty attributes and never reports decryption errors, whatever the inputs.
    decryptionErrorsOccurred = false;
    // For now we do not support connections via connection strings.
    var result = new ConnectionStringAttributes(owner, executionOptions);

    return result;
  }

  /// <summary>
  /// Returns the fingerprint of the Data Container.
  /// </summary>
  /// <param name="owner"></param>
  /// <param name="executionOptions"></param>
  /// <returns></returns>
  public override string
    GetFingerprint(GlobalState owner, ExecutionOptions executionOptions)
  {
    // The "DataContainer" tag and the member list define the fingerprint; adding, removing or
    // reordering members changes fingerprints of existing containers. ProviderName, Description
    // and the created fields are not part of it.
    return StringifyFormat.GetFingerprint(owner,
                                       executionOptions,
                                       "DataContainer",
                                       Url,
                                       MessageEncoding,
                                       UseCompression,
                                       TestUrl,
                                       TestDatabaseConnection,
                                       MaxTestDurationMs,
                                       RemoteFullDatabaseName,
                                       AllowConnectionStringRewrite,
                                       Alias,
                                       Order,
                                       Comment,
                                       UserLogonCodeMode,
                                       PasswordMode,
                                       PasswordLabel,
                                       PasswordHint,
                                       UserLogonCodeLabel,
                                       UserLogonCodeHint
                                      );
  }
}
