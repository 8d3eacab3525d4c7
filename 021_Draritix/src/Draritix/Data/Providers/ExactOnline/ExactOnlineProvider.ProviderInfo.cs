using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Net.Mail;
using NJsonSchema;
using NSwag;

using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Provider for a collection of back-end systems.
/// </summary>
public partial class ExactOnlineProvider : IConnectionDataProvider, IDataProvider, DrabeDexProvider, IBasicProviderInfo, IDmlProvider, ISupportsOAuth, IDocumentManagement
{
  #region Public and Internal Methods

  /// <summary>
  /// Returns whether the provider can discover databases for automatic connection configuration.
  /// </summary>
  /// <returns>Returns <code>true</code> for discovery, <code>false</code> otherwise.</returns>
  public bool Discoverable
  {
    get {
      // Discover returns a fixed list and needs no connection, so discovery is always offered.
      return true;
    }
  }

  public virtual Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupExactDefaultId;

  public virtual string DiscoveryGroupName => "Exact";

  public virtual int DiscoveryGroupSortingOrder => 1000;

  public virtual string DiscoveryGroupIconResourceName16 => "exact_online_16.png";

  public virtual string DiscoveryGroupIconResourceName32 => "exact_online_32.png";

  public virtual int DiscoveryDatabaseSortingOrder => 0;
  #endregion

  #region Public and Internal Properties

  /// <summary>
  /// Name for the provider
  /// </summary>
  public virtual string Name => "ExactOnlineAll";

  /// <summary>
  /// Commercial name, typically including vendors.
  /// </summary>
  public string CommercialName => DisplayName;

  /// <summary>
  /// Short name for the provider.
  /// </summary>
  public string ShortName => "eol";

  /// <summary>
  /// Short name key into resource for localization.
  /// </summary>
  public string ShortNameResource => ShortName;

  /// <summary>
  /// Official abbreviation
  /// </summary>
  public virtual string Abbreviation => "eol";

  /// <summary>
  /// Description
  /// </summary>
  public virtual string Description => "{res:fenladex_eol_provider_description_text}";

  /// <summary>
  /// URL for technical documentation.
  /// </summary>
  public virtual string TechnicalDocumentationURL => "https://developers.exactonline.com";

  /// <summary>
  /// URL for technical documentation.
  /// </summary>
  public virtual string DocumentationURL => null;

  /// <summary>
  /// URL to download rest specification.
  /// </summary>
  public virtual string DownloadImplementationURL => null;

  /// <summary>
  /// The provider name for Draritix products for report publication.
  /// </summary>
  /// <returns>PSql package name.</returns>
  public string PSqlPackageName => Name;

  /// <summary>
  /// Is production use allowed?
  /// </summary>
  public virtual bool IsProductionUseAllowed => true;

  /// <summary>
  /// Returns the default (read-only) user name.
  /// </summary>
  /// <returns>User logon code (user name).</returns>
  public virtual string DefaultUserLogonCode {
    get {
      return null;
    }
  }

  /// <summary>
  /// Returns the default (read-only) password.
  /// </summary>
  /// <returns>Password.</returns>
  public virtual string DefaultPassword {
    get {
      return null;
    }
  }

  /// <summary>
  /// When user logon code can be changed by user.
  /// </summary>
  /// <returns>User logon code (user name).</returns>
  public virtual Editability UserLogonCodeMode {
    get {
      return Editability.Hidden;
    }
  }

  /// <summary>
  /// When password can be changed by user.
  /// </summary>
  /// <returns>Password.</returns>
  public virtual Editability PasswordMode {
    get {
      return Editability.Hidden;
    }
  }

  /// <summary>
  /// The GUID for the key into the SerializableDatabases as presented by Discover on discovery.
  /// </summary>
  /// <returns>GUID for the SerializableDatabase that will be added on discovery.</returns>
  public virtual Guid DefaultConnectionId
  {
    get
    {
      // The value is the same on every call, even though a new Guid is built each time.
      return new Guid("A6937371-4277-432E-A91F-851457A75C97");
    }
  }

  public virtual string UserLogOnCodeLabel {
    get
    {
      return null;
    }
  }

  public virtual string PasswordLabel
  {
    get
    {
      return null;
    }
  }

  public virtual string PasswordHint
  {
    get
    {
      return null;
    }
  }

  public virtual string IconResourceName16 => "exact_online_16.png";

  public virtual string IconResourceName32 => "exact_online_32.png";

  public virtual string UserLogonCodeHint
  {
    get
    {
      return null;
    }
  }


  /// <summary>
  /// Returns whether a public data source is being addressed.
  /// 
  /// Used for data sources which need a loading percentage.
  /// </summary>
  /// <returns><code>true</code> for public data sources like sazrdata.gov.az and <code>false</code> for proprietary data sources.</returns>
  public virtual bool IsPublicDataSource
  {
    get
    {
      return false;
    }
  }

  /// <summary>
  /// Returns whether the actual connection is for working with Community.
  /// </summary>
  /// <returns><code>true</code> if community provider, <code>false</code> otherwise.</returns>
  public virtual bool IsCommunityEdition
  {
    get
    {
      return false;
    }
  }

  /// <summary>
  /// Indication whether the maximimumnamberofjoins provider attribute can be influenced.
  /// </summary>
  /// <returns><code>true</code> when attribute may be influenced, <code>false</code> when not.</returns>
  public virtual bool IsInfluencerMaximumNumberOfJoins
  {
    get
    {
      return true;
    }
  }

  /// <summary>
  /// Whether UPDATE with constant value is supported.
  /// </summary>
  public virtual bool SupportsSimpleFilterUpdate => true;

  /// <summary>
  /// Whether DELETE with constant value is supported.
  /// </summary>
  public virtual bool SupportsSimpleFilterDelete => true;

  /// <summary>
  /// Access to the statistics of all DataContainers combined for this provider.
  /// </summary>
  public SessionIOStatistic SessionIOStatistic
  {
    get {
      // The REST, XML and premium statistics are merged in that order, so every call reflects all
      // three embedded providers. The Read, Write and Other totals below use the same order.
      return RestProvider.SessionIOStatistic.Merge(XmlProvider.SessionIOStatistic).Merge(PremiumProvider.SessionIOStatistic);
    }
  }

  /// <summary>
  /// Access to the statistics of all DataContainers combined for this provider.
  /// </summary>
  public SessionIOStatistic SessionIOStatisticRead
  {
    get {
      return RestProvider.SessionIOStatisticRead.Merge(XmlProvider.SessionIOStatisticRead).Merge(PremiumProvider.SessionIOStatisticRead);
    }
  }

  /// <summary>
  /// Access to the statistics of all DataContainers combined for this provider.
  /// </summary>
  public SessionIOStatistic SessionIOStatisticWrite
  {
    get {
      return RestProvider.SessionIOStatisticWrite.Merge(XmlProvider.SessionIOStatisticWrite).Merge(PremiumProvider.SessionIOStatisticWrite);
    }
  }

  /// <summary>
  /// Access to the statistics of all DataContainers combined for this provider.
  /// </summary>
  public SessionIOStatistic SessionIOStatisticOther
  {
    get {
      return RestProvider.SessionIOStatisticOther.Merge(XmlProvider.SessionIOStatisticOther).Merge(PremiumProvider.SessionIOStatisticOther);
    }
  }

  /// <summary>
  /// Merges per-partition dictionaries by key. A key found in one source keeps that source's value,
  /// and a key found in several sources gets their values merged in argument order. The result is
  /// always a new dictionary, so adding or removing keys in it leaves the embedded providers'
  /// dictionaries unchanged. With no sources, or only empty ones, the result is empty.
  /// </summary>
  private ConcurrentDictionary<string, SessionIOStatistic> AggregateStatistics(params ConcurrentDictionary<string, SessionIOStatistic>[] allStatistics)
  {
    var combined = new ConcurrentDictionary<string, SessionIOStatistic>();

    foreach (var kvp in allStatistics.SelectMany(d => d))
    {
#pragma warning disable CS0168
      if (!combined.TryGetValue(kvp.Key, out var existing))
#pragma warning restore CS0168
        combined.TryAdd(kvp.Key, kvp.Value);
      else
      {
        // The merged statistic replaces the stored entry. For example, partitions {A, B} from REST
        // and {B, C} from XML give A and C as they were and B merged from both. A third source for
        // B is then merged onto that result.
        SessionIOStatistic statistic = ((SessionIOStatistic)existing).Merge(kvp.Value);

        combined[kvp.Key] = statistic;
      }
    }

    return combined;
  }

  /// <summary>
  /// Access to the statistics of all data containers combined for this provider per data container name.
  /// </summary>
  public ConcurrentDictionary<string, SessionIOStatistic> SessionIOStatisticReadByPartition
  {
    get {
      return AggregateStatistics(RestProvider.SessionIOStatisticReadByPartition, XmlProvider.SessionIOStatisticReadByPartition, PremiumProvider.SessionIOStatisticReadByPartition);
  }
  }

  /// <summary>
  /// Access to the statistics of all data containers combined for this provider per data container name.
  /// </summary>
  public ConcurrentDictionary<string, SessionIOStatistic> SessionIOStatisticWriteByPartition
  {
    get {
      return AggregateStatistics(RestProvider.SessionIOStatisticWriteByPartition, XmlProvider.SessionIOStatisticWriteByPartition, PremiumProvider.SessionIOStatisticWriteByPartition);
  }
  }

  /// <summary>
  /// Access to the statistics of all data containers combined for this provider per data container name.
  /// </summary>
  public ConcurrentDictionary<string, SessionIOStatistic> SessionIOStatisticOtherByPartition
  {
    get {
      return AggregateStatistics(RestProvider.SessionIOStatisticOtherByPartition, XmlProvider.SessionIOStatisticOtherByPartition, PremiumProvider.SessionIOStatisticOtherByPartition);
  }
  }

  /// <summary>
  /// Serializable database for the instance after networking is established.
  /// </summary>
  public SerializableDatabase Database
  {
    get { return database; }
    private set { database = value; }
  }

  /// <summary>
  /// Contains the default data container for optionally connecting to multiple partitions, such as Exact Online multiple divisions.
  /// </summary>
  public DataContainer DataContainer
  {
    get { return dataContainer; }
    private set { dataContainer = value; }
  }

  /// <summary>
  ///   Indicates whether the provider has been opened.
  /// </summary>
  public bool IsOpened { get; protected set; }

  /// <summary>
  ///   Indicates whether the provider AfterOpen function has been called.
  /// </summary>
  public bool IsAfterOpened { get; protected set; }

  #endregion

  /// <summary>
  /// Specifies whether the provider supports pure Native SQL or the DrabeDex variant.
  /// </summary>
  public bool SupportsNativeSql => false;
}
