using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

// The combined provider's metadata of its sub-providers, as its fragments read it, declared by no file; written from
// its callers: the definitions that InitializeLazyMetadata (ExactOnlineProvider.Execution.cs) registers on first use,
// loaded by EnsureMetadataLoaded (ExactOnlineProvider.SubscriptionsAndRoutines.cs).
public partial class ExactOnlineProvider
{
  /// <summary>
  /// The object definitions of the sub-providers, each with the sub-provider it came from.
  /// </summary>
  public CombinedDataContainerMetadata GetDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    EnsureMetadataLoaded(owner, executionOptions, sqlExecutionStep);

    return combinedMetadata;
  }
}

// The registration of the sub-providers' metadata (RegisterDataContainerMetadata of ExactOnlineProvider.ViewsAndObjectMetadata.cs) records
// one result per sub-provider and logs them, in a type and method no file declares; written from that caller.
public partial class ExactOnlineProvider
{
  /// <summary>
  /// Forgets the metadata of the sub-providers and the combined definitions, so both are registered again on next use
  /// (ExactOnlineProvider.RecordInformation.cs).
  /// </summary>
  private void ResetDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
  {
    foreach (GenericProvider provider in GetRelatedProviders(owner, executionOptions).OfType<GenericProvider>())
    {
      provider.ForgetDataContainerMetadata(owner, executionOptions, sqlExecutionStep);
    }

    lock (metadataLock)
    {
      InitializeLazyMetadata(owner, executionOptions, sqlExecutionStep);
    }
  }

  /// <summary>
  /// The sub-providers that exist, REST, XML and premium, for the merge of their attributes (ExactOnlineProvider.ConstructorAndOpen.cs):
  /// each gives the attributes it registered when it was initialized, as a provider base registers its attributes once
  /// (asked again, it would register them twice).
  /// </summary>
  private IEnumerable<SubProviderAttributes> GetDirectConnectionDataProviders(GlobalState owner, ExecutionOptions executionOptions)
    => GetRelatedProviders(owner, executionOptions).OfType<GenericProvider>().Select(provider => new SubProviderAttributes(provider));

  /// <summary>
  /// The attributes of a sub-provider: those it registered, else (not initialized yet) those it registers now.
  /// </summary>
  private sealed class SubProviderAttributes(GenericProvider provider)
  {
    internal ProviderAttributes GetProviderAttributes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
      => provider.ProviderAttributes.Any() ? provider.ProviderAttributes : provider.GetProviderAttributes(owner, executionOptions, sqlExecutionStep);
  }

  /// <summary>
  /// Traces the outcome of the registration of each sub-provider's metadata; a failed one with its exception.
  /// </summary>
  private static void LogRegistrationStatus(GlobalState owner, ExecutionOptions executionOptions, List<DataProviderBaseMetadataRegistrationResult> results)
  {
    foreach (DataProviderBaseMetadataRegistrationResult result in results)
    {
      DraritixTrace.WriteLine(owner, executionOptions, $"Metadata of sub provider '{result.ProviderName}' registered with status {result.Status}{(result.Exception == null ? "" : ": " + result.Exception.Message)}.", "itgeneor950", result.Status.IsSuccessState() ? LoggingLevel.Debug : LoggingLevel.Warning);
    }
  }
}

/// <summary>
/// The outcome of the registration of one provider's metadata: its name, status, message and exception (null when none).
/// </summary>
internal sealed record DataProviderBaseMetadataRegistrationResult(string ProviderName, ActionResultStatus Status, string Message, Exception Exception);
