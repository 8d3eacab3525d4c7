using System;
using System.Collections.Generic;

using Discretion2;

namespace Draritix.Data.Providers.ExactOnline;

// The combined provider's customers under the name its fragments and its XML provider read them (Customers),
// declared by no file: the customers found by the division listing, ConnectionsById (ExactOnlineProvider.SystemCustomers.cs).
public partial class ExactOnlineProvider
{
  /// <summary>
  /// The customers of the signed-in user by ID; null until the divisions are listed.
  /// </summary>
  internal Dictionary<Guid, CustomerAdministration> Customers => ConnectionsById;
}

// Two flags of the combined provider that its fragments read and no file declares, written from their callers.
public partial class ExactOnlineProvider
{
  /// <summary>
  /// Whether the note that a development workstation has no limit on parallel requests was traced (ExactOnlineProvider.AuthenticationAndSql.cs).
  /// </summary>
  private bool unlimitedParallelRequestsTraced;

  /// <summary>
  /// Whether the licence allows connecting to the premium subscription and its database, set when the provider closes
  /// (ExactOnlineProvider.Divisions.cs).
  /// </summary>
  private bool khl;
}

// The providers the combined provider is made of, as AddProviderPropertiesToException reads them (ExactOnlineProvider.DocumentsAndWebhooks.cs),
// declared by no file: written from that caller.
public partial class ExactOnlineProvider
{
  /// <summary>
  /// The REST, XML and premium providers of this combined provider that exist, in that order.
  /// </summary>
  private IEnumerable<IConnectionDataProvider> GetRelatedProviders(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
  {
    if (RestProvider != null)
    {
      yield return RestProvider;
    }

    if (XmlProvider != null)
    {
      yield return XmlProvider;
    }

    if (PremiumProvider != null)
    {
      yield return PremiumProvider;
    }
  }
}

// The combined provider's initialization in its constructor, before its sub-providers are created (ExactOnlineProvider.ConstructorAndOpen.cs),
// declared by no file. It is not the Initialize of ExactOnlineProvider.Initialization.cs, which needs the manager and the sub-providers.
public partial class ExactOnlineProvider
{
  /// <summary>
  /// Absent: what the constructor initializes before it creates the sub-providers, which no file holds; nothing is done.
  /// </summary>
  private void Initialize(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep)
  {
  }
}

// The status of the sub-providers' streamed results (ExactOnlineProvider.Passthrough.cs), for which no file declares the
// aggregation: written from that caller on the aggregation of ExactOnlineProvider.Execution.cs, which reads only the
// statuses and the exceptions.
public partial class ExactOnlineProvider
{
  /// <summary>
  /// The status of the sub-providers' streamed results, as for their other results.
  /// </summary>
  private ActionResultStatus AggregateSubProviderStatus(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, List<ProviderYieldedResultTuple> results)
    => AggregateSubProviderStatus(owner, executionOptions, System.Linq.Enumerable.ToList(System.Linq.Enumerable.Select(results, r => (r.Item1, r.Item2, (string)null, r.Item4))));
}

// The names and descriptions the REST provider's category listing takes from a source it calls "Cc" beside the system
// divisions (ExactOnlineRestProvider.BackupDivisions.cs), which no file fills or names: declared absent (null, so the listing holds
// the system divisions' names and descriptions alone, none flagged as coming from that source).
public partial class ExactOnlineProvider
{
  /// <summary>The customer names of the "Cc" source: in no file, so none.</summary>
  internal List<string> OriginCcCustomerNames => null;

  /// <summary>The division descriptions of the "Cc" source: in no file, so none.</summary>
  internal List<string> OriginCcDivisionDescriptions => null;
}

// The XML provider hands its reauthentication to the combined provider (ExactOnlineXmlProvider.Authentication.cs), whose OAuth
// token is its REST provider's; written from that caller.
public partial class ExactOnlineProvider
{
  /// <summary>
  /// Authenticates again through the REST provider, which holds the OAuth token; whether that succeeded.
  /// </summary>
  internal bool Reauthenticate(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep)
    => ((Draritix.Data.Providers.Http.IHttpBasedProvider)RestProvider).Reauthenticate(owner, executionOptions, sqlExecutionStep);
}

// A sub-provider created under its own name (ExactOnlineRest, ExactOnline, ExactOnlinePremium: the KnownProviders names under
// which 032 registers them, as the provider manager creates a provider by its type) is served by a combined provider of its
// own, in which it takes the place of the sub-provider of its kind; written from those constructors.
public partial class ExactOnlineProvider
{
  internal void TakeSubProvider(ExactOnlineRestProvider restProvider) => RestProvider = restProvider;

  internal void TakeSubProvider(ExactOnlineXmlProvider xmlProvider) => XmlProvider = xmlProvider;

  internal void TakeSubProvider(ExactOnlinePremiumProvider premiumProvider) => PremiumProvider = premiumProvider;
}
