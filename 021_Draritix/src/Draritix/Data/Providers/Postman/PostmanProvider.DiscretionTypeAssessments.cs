using System;
using System.Collections.Generic;

namespace Draritix.Data.Providers.Postman;

public partial class PostmanProvider
{
  /// <summary>
  /// Assessed discretion types of the Postman columns ("table.column"); the other columns are classified by their names.
  /// The authentication attribute values hold passwords, keys and tokens.
  /// </summary>
  private static readonly IReadOnlyDictionary<string, DiscretionType> DiscretionTypeAssessments =
    new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
    {
      ["AuthProperties.value"] = DiscretionType.Secret,
      ["ItemGroupAuthProperties.value"] = DiscretionType.Secret,
      ["RequestAuthProperties.value"] = DiscretionType.Secret,
      ["Items.request_certificate_passphrase"] = DiscretionType.Secret,
    };
}
