using System;

using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Provider for the Exact Online Premium extensions, the third sub-provider of the combined Exact Online provider
/// (declared by no file; written from the combined provider's calls). Its name is the KnownProviders name
/// ExactOnlinePremium, under which the combined provider opens it. No file holds its tables or the address of its
/// premium database: it registers no table, and connecting to the premium database fails with its own error
/// (itgeneor697), which the combined provider traces without failing the open.
/// </summary>
public class ExactOnlinePremiumProvider : GenericConnectionDataProvider
{
  /// <summary>
  /// The combined Exact Online provider this provider serves.
  /// </summary>
  private readonly ExactOnlineProvider exactOnlineProvider;

  /// <summary>
  /// Creates the Premium provider of a combined Exact Online provider.
  /// </summary>
  public ExactOnlinePremiumProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineProvider exactOnlineProvider)
    : base(owner, executionOptions, sqlExecutionStep)
  {
    // As the XML provider, no instance exists without its combined provider.
    this.exactOnlineProvider = exactOnlineProvider ?? throw new DraritixSystemException(owner, executionOptions, "itgenexl234", "Combined Exact Online provider missing.");
  }

  /// <summary>
  /// Creates the Premium provider under its own name (ExactOnlinePremium): the Premium provider of a combined provider of
  /// its own.
  /// </summary>
  public ExactOnlinePremiumProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    : this(owner, executionOptions, sqlExecutionStep, new ExactOnlineProvider(owner, executionOptions, sqlExecutionStep))
  {
    exactOnlineProvider.TakeSubProvider(this);
  }

  /// <summary>
  /// Name of the provider.
  /// </summary>
  public override string Name => "ExactOnlinePremium";

  public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupExactDefaultId;

  public override string DiscoveryGroupName => "Exact";

  public override int DiscoveryGroupSortingOrder => 1000;

  public override string DiscoveryGroupIconResourceName16 => "exact_online_16.png";

  public override string DiscoveryGroupIconResourceName32 => "exact_online_32.png";

  public override int DiscoveryDatabaseSortingOrder => 0;

  /// <summary>
  /// Connects to the premium database of the signed-in subscription.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="sqlExecutionStep">Execution step.</param>
  /// <param name="context">Textual sub context of the open.</param>
  /// <param name="throwWhenUnavailable">Whether an unavailable premium database throws rather than being traced.</param>
  /// <returns>Whether the premium database is connected.</returns>
  public bool TryConnectToPremiumDatabase(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context, bool throwWhenUnavailable)
  {
    // No file gives the address of the premium database: it is declared absent.
    DraritixTrace.WriteLine(owner, executionOptions, $"No premium database for '{exactOnlineProvider.Name}' ({context}).", "itgeneor697", LoggingLevel.Warning);

    if (throwWhenUnavailable)
    {
      throw new DraritixSystemException(owner, executionOptions, "itgeneor697", "The Exact Online Premium database is not available.");
    }

    return false;
  }

  /// <summary>
  /// Connects to the premium database, as <see cref="TryConnectToPremiumDatabase(GlobalState, ExecutionOptions, SqlExecutionStep, string, bool)"/> without a context.
  /// </summary>
  public bool TryConnectToPremiumDatabase(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool throwWhenUnavailable)
    => TryConnectToPremiumDatabase(owner, executionOptions, sqlExecutionStep, null, throwWhenUnavailable);
}
