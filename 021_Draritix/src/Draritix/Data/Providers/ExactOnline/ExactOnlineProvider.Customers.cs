using System;
using System.Collections.Generic;

using Discretion2;

namespace Draritix.Data.Providers.ExactOnline;

// The combined provider's customers under the name its fragments and its XML provider read them (Customers),
// declared by no file: the customers found by the division listing, ConnectionsById (ExactOnlineProvider.11.cs).
public partial class ExactOnlineProvider
{
  /// <summary>
  /// The customers of the signed-in user by ID; null until the divisions are listed.
  /// </summary>
  internal Dictionary<Guid, CustomerAdministration> Customers => ConnectionsById;
}
