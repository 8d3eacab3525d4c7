using System;
using Draritix.Basics;

namespace Draritix.Data.Providers.Ubl;

/// <summary>
/// Abstract class for Ubl providers.
/// </summary>
public abstract class UblProvider : XmlProviderFromFileBase
{

  #region Constructor and internal variables

  /// <summary>
  /// Each concrete UBL provider must state the specification version it reads; this base gives no
  /// default.
  /// </summary>
  protected abstract String SpecificationVersion { get; }

  /// <summary>
  /// Constructs a Ubl provider.
  /// </summary>
  /// <param name="owner">The global state owning the connector.</param>
  /// <param name="executionOptions">Controls execution.</param>
  /// <param name="sqlExecutionStep">The query to execute as a step; used for feedback.</param>
  public UblProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    : base(owner, executionOptions, sqlExecutionStep)
  {
  }

  #endregion Constructor and internal variables


  #region Properties

  /// <summary>
  /// The unique identifier of a discovery group which makes it possible to see objects from multiple providers combined.
  /// </summary>
  public override Guid DiscoveryGroupId
  {
    get
    {
      // Uses the shared "various" group id, so every UBL provider that inherits this lands in the
      // same discovery group as any other provider using that id.
      return SerializableDatabaseGroup.GroupVariousDefaultId;
    }
  }

  /// <summary>
  /// The name of the discovery group.
  /// </summary>
  public override string DiscoveryGroupName
  {
    get
    {
      return "{res:fenladex_various}";
    }
  }

  /// <summary>
  /// The sorting order in discovery to order among various discovery groups.
  /// </summary>
  public override int DiscoveryGroupSortingOrder
  {
    get
    {
      // Orders this group relative to other discovery groups; all UBL providers share the value
      // 7000.
      return 7000;
    }
  }

  /// <summary>
  /// Returns the resource string for a 16x16 icon.
  /// </summary>
  public override string DiscoveryGroupIconResourceName16
  {
    get
    {
      return "various_16.png";
    }
  }

  /// <summary>
  /// Returns the resource string for a 32x32 icon.
  /// </summary>
  public override string DiscoveryGroupIconResourceName32
  {
    get
    {
      return "various_32.png";
    }
  }

  /// <summary>
  /// Determines whether the definition is available at this time.
  /// </summary>
  /// <param name="owner">The global state owning the connector.</param>
  /// <param name="executionOptions">Controls execution.</param>
  /// <param name="objectDefinition">Definition.</param>
  /// <param name="queryObject">The query for the definition; used for feedback.</param>
  /// <returns><code>true</code> if the definition is available; <code>false</code> otherwise.</returns>
  public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject)
  {
    // Reports every definition as licensed without looking at any of the arguments.
    return true;
  }

  /// <summary>
  /// Determines whether the data model is static.
  /// </summary>
  public override bool IsDataModelStatic
  {
    get
    {
      // Every UBL provider inherits a static data model unless it overrides this property.
      return true;
    }
  }

  #endregion Properties
}
