using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;

namespace Discretion;

/// <summary>
/// Humanization for all objects.
/// </summary>
internal static class DiscretionTypes2
{
  /// <summary>
  /// Returns the discretions for various columns and alternate keys in any object.
  /// </summary>
  internal static readonly IReadOnlyDictionary<string, DiscretionType> DiscretionByColumn
    = new Dictionary<string, DiscretionType>(System.StringComparer.OrdinalIgnoreCase)
        {
          { "AppChangelogEntriesByAppId.ocs_data_content", DiscretionType.FreeText },
          { "biography", DiscretionType.FreeText },
          { "content", DiscretionType.FreeText },
          { "CurrentOutOfOfficeDatasByUserId.ocs_data_shortMessage", DiscretionType.FreeText },
          { "first_message", DiscretionType.FreeText },
          { "last_message", DiscretionType.FreeText },
          { "message", DiscretionType.FreeText },
          { "ocs_data_biography", DiscretionType.FreeText },
          { "ocs_data_message", DiscretionType.FreeText },
          { "ScheduledMessagesByToken_OcsDataParentReactionsSelf.message_2", DiscretionType.FreeText },
          { "ThreadsByToken.ocs_data_first_message", DiscretionType.FreeText },
          { "ThreadsByToken.ocs_data_last_message", DiscretionType.FreeText },
        };
}
