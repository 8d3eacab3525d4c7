using System;

using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

// The XML provider's identity, declared by no file: its name is the KnownProviders name ExactOnline (the XML API of
// the ExactOnline/ExactOnlineRest/ExactOnlineAll family); its discovery group is the combined provider's (Exact).
public partial class ExactOnlineXmlProvider
{
  /// <summary>
  /// Name of the provider.
  /// </summary>
  public override string Name => "ExactOnline";

  public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupExactDefaultId;

  public override string DiscoveryGroupName => "Exact";

  public override int DiscoveryGroupSortingOrder => 1000;

  public override string DiscoveryGroupIconResourceName16 => "exact_online_16.png";

  public override string DiscoveryGroupIconResourceName32 => "exact_online_32.png";

  public override int DiscoveryDatabaseSortingOrder => 0;

  /// <summary>
  /// Creates the XML provider under its own name (ExactOnline): the XML provider of a combined provider of its own.
  /// </summary>
  public ExactOnlineXmlProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    : this(owner, executionOptions, sqlExecutionStep, new ExactOnlineProvider(owner, executionOptions, sqlExecutionStep))
  {
    combinedExactOnlineProvider.TakeSubProvider(this);
  }
}
