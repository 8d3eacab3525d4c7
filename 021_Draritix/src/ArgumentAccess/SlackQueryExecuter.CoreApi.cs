/*
 * Holds a fixed lookup from field name to DiscretionType, built once in a static initializer.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace ArgumentAccess;

internal static class FieldDiscretionRegistry
{
  /// <summary>
  /// Keys compare ordinally, ignoring case, so "Content" finds FreeText; a dotted key matches only
  /// the whole dotted string, so "message" alone finds nothing.
  /// </summary>
  internal static readonly IReadOnlyDictionary<string, DiscretionType> DiscretionByField =
    new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
    {
      ["content"]                                     = DiscretionType.FreeText,
      ["answer"]                                      = DiscretionType.FreeText,
      ["ImChatSessions_MessagesBySessionId.message"]  = DiscretionType.FreeText,
      ["Report_Telephony_usageTelephone.total"]       = DiscretionType.FreeText,
      ["Accounts.account_name"]                       = DiscretionType.PersonOrCompanyName,
    };
}
