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
          { "AppChangelogEntriesByAppId.ocs_data_content", DiscretionType.Sensitive },
          { "biography", DiscretionType.Sensitive },
          { "content", DiscretionType.Sensitive },
          { "CurrentOutOfOfficeDatasByUserId.ocs_data_shortMessage", DiscretionType.Sensitive },
          { "first_message", DiscretionType.Sensitive },
          { "last_message", DiscretionType.Sensitive },
          { "message", DiscretionType.Sensitive },
          { "ocs_data_biography", DiscretionType.Sensitive },
          { "ocs_data_message", DiscretionType.Sensitive },
          { "ScheduledMessagesByToken_OcsDataParentReactionsSelf.message_2", DiscretionType.Sensitive },
          { "ThreadsByToken.ocs_data_first_message", DiscretionType.Sensitive },
          { "ThreadsByToken.ocs_data_last_message", DiscretionType.Sensitive },
        };
}
