using Draritix.Basics;
using Draritix.Data.Providers.MySql;
using System;
using System.Collections.ObjectModel;
using System.Data.Common;

namespace Draritix.Data.Providers.UniversalSqlMsTds;

/// <summary>
/// MySQL provider for UniversalSQL Server.
/// </summary>
public class UniversalSqlMySqlProvider : MySqlProvider
{
  #region Constants and constructor

  private readonly String _iconResourceName16 = "universalsqlserver_mysql_16.png";
  private readonly String _iconResourceName32 = "universalsqlserver_mysql_16.png";
  /// <summary>
  /// A plain literal, unlike Description, which uses a resource placeholder.
  /// </summary>
  private readonly String _documentation = "The Draritix UniversalSQL Server client on MySQL uses the MySQL protocol to connect to Draritix UniversalSQL Server.";

  private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2024, 12, 16);
  private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2024, 12, 16);

  /// <summary>
  /// Constructs a MySql provider for UniversalSQL Server.
  /// </summary>
  /// <param name="owner">The global state owning the connector.</param>
  /// <param name="executionOptions">Controls execution.</param>
  /// <param name="sqlExecutionStep">The query to execute as a step; used for feedback.</param>
  public UniversalSqlMySqlProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep) : base(owner, executionOptions, sqlExecutionStep)
  {
  }

  #endregion Constants and constructor

  /// <summary>
  /// Determines whether catalog keys are read.
  /// </summary>
  protected override bool CatalogKeysAreRead => false;

  /// <summary>
  /// Always true, so Discover always builds its entry.
  /// </summary>
  public override Boolean Discoverable
  {
    get
    {
      return true;
    }
  }

  /// <summary>
  /// Returns the resource string for a 16x16 icon.
  /// </summary>
  public override string IconResourceName16
  {
    get
    {
      return this._iconResourceName16;
    }
  }

  /// <summary>
  /// Returns the resource string for a 32x32 icon.
  /// </summary>
  public override string IconResourceName32
  {
    get
    {
      return this._iconResourceName32;
    }
  }

  public override string Name
  {
    get
    {
      // Also used as the data container name in Discover, so renaming it changes the discovered
      // container as well.
      return "UniversalSqlMySql";
    }
  }

  public override string DisplayName
  {
    get
    {
      // Passed to the translation lookup in Discover, so changing this text also changes what that
      // lookup receives.
      return "Draritix UniversalSQL Server (MySQL)";
    }
  }

  public override string ShortName
  {
    get
    {
      return "usqlsrv-mys";
    }
  }

  /// <summary>
  /// Returns the abbreviation for this provider.
  /// </summary>
  public override String Abbreviation
  {
    get
    {
      return "usm";
    }
  }

  public override String Description
  {
    get
    {
      // A resource placeholder, not literal text; it is passed unresolved to both the database and
      // the group in Discover.
      return "{res:fenladex_universalsql_server_mysql_provider_description}";
    }
  }

  public override String Documentation
  {
    get
    {
      return _documentation;
    }
  }
  /// <summary>
  /// URL to technical documentation of this connector for the Draritix Cloud Platform.
  /// </summary>
  public override string PlatformTechnicalDocumentationURL
  {
    get
    {
      return "https://cloud.vendor.example/product-manuals";
    }
  }

  /// <summary>
  /// Email address for technical support of this connector for the Draritix Cloud Platform.
  /// </summary>
  public override string PlatformTechnicalSupportEmailAddress
  {
    get
    {
      // No email address is listed. The phone, Discord and marketplace entries below are null as
      // well.
      return null;
    }
  }

  /// <summary>
  /// URL for technical support of this connector for the Draritix Cloud Platform.
  /// </summary>
  public override string PlatformTechnicalSupportUrl
  {
    get
    {
      return "https://forums.vendor.example";
    }
  }

  /// <summary>
  /// Phone number for technical support of this connector for the Draritix Cloud Platform.
  /// </summary>
  public override string PlatformTechnicalSupportPhoneNumber
  {
    get
    {
      return null;
    }
  }

  /// <summary>
  /// URL for Discord support of this connector for the Draritix Cloud Platform.
  /// </summary>
  public override string PlatformTechnicalSupportDiscordCommunity
  {
    get
    {
      return null;
    }
  }

  /// <summary>
  /// URL to functional documentation of this connector for the Draritix Cloud Platform.
  /// </summary>
  public override string PlatformFunctionalDocumentationURL
  {
    get
    {
      return "https://cloud.vendor.example/data-models";
    }
  }

  /// <summary>
  /// Email address for functional support of this connector for the Draritix Cloud Platform.
  /// </summary>
  public override string PlatformFunctionalSupportEmailAddress
  {
    get
    {
      return null;
    }
  }

  /// <summary>
  /// URL for functional support of this connector for the Draritix Cloud Platform.
  /// </summary>
  public override string PlatformFunctionalSupportUrl
  {
    get
    {
      return "https://forums.vendor.example";
    }
  }

  /// <summary>
  /// Phone number for functional support of this connector for the Draritix Cloud Platform.
  /// </summary>
  public override string PlatformFunctionalSupportPhoneNumber
  {
    get
    {
      return null;
    }
  }

  /// <summary>
  /// URL for Discord support of this connector for the Draritix Cloud Platform.
  /// </summary>
  public override string PlatformFunctionalSupportDiscordCommunity
  {
    get
    {
      return null;
    }
  }

  /// <summary>
  /// URL to connector project page on Draritix Cloud Platform.
  /// </summary>
  public override string PlatformMarketplaceUrl
  {
    get
    {
      return null;
    }
  }

  /// <summary>
  /// Builds a one-entry discovery tree: one group holding one database with one data container.
  /// When Discoverable is false it returns null rather than an empty array, so callers must handle
  /// null.
  /// </summary>
  public override SerializableDatabaseGroup[] Discover(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    // Discoverable is always true in this class, so the null return is reached only if a subclass
    // overrides it.
    if (Discoverable)
    {
      ObservableCollection<SerializableDatabase> databases = new ObservableCollection<SerializableDatabase>();

      // Only DisplayName is run through translation here; Description is passed on as the raw
      // resource placeholder.
      SerializableDatabase database = new SerializableDatabase(owner, executionOptions,
        DefaultConnectionId,
        Helpers.Translations.GetTranslation(owner, executionOptions, DisplayName),
        Description,
        null,
        DiscoveryDatabaseSortingOrder,
        AuthenticationMode.Default,
        AuthenticationMode.Default,
        false,
        false,
        [
          new SerializableDataContainer(owner, executionOptions,
            10,
            Name,
            "xxx=false",
            true,
            false,
            null,
            null,
            default(Draritix.Basics.Editability),
            default(Draritix.Basics.Editability),
            null,
            null,
            null,
            null)
        ],
        null,
        null,
        null,
        null,
        IconResourceName16,
        false,
        null,
        null,
        SerializableDefinedDatabases.GetDiscoverySettingsFileNamePath(owner, executionOptions));

      databases.Add(database);

      // Group id, name, sort order and icons are not overridden in this class, so they come from
      // the base provider.
      SerializableDatabaseGroup group = new SerializableDatabaseGroup(owner, executionOptions,
        DiscoveryGroupId,
        DiscoveryGroupName,
        DiscoveryGroupSortingOrder,
        null,
        null,
        Description,
        DiscoveryGroupIconResourceName16,
        DiscoveryGroupIconResourceName32,
        databases);

      // Collection expression; yields a one-element array.
      return [group];
    }

    return null;
  }
}
