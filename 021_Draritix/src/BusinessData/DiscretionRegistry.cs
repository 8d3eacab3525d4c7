/*
 * Holds a fixed lookup from result field names to discretion levels, marking three attachment and
 * comment fields as person attributes.
 */
using System;
using System.Collections.Generic;

using Draritix.Data;

namespace BusinessData;
#nullable enable

/// <summary>
/// Discretion levels of result fields, keyed by "table.column".
/// </summary>
internal static class DiscretionRegistry
{
  /// <summary>
  /// Keys compare ordinally and ignore case, so "issuecommentsbyidorkey.BODY" finds the same entry
  /// as "IssueCommentsByIdOrKey.body".
  /// </summary>
  internal static readonly IReadOnlyDictionary<string, DiscretionType> FieldDiscretions
    = new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
      {
        ["AttachmentMetadataById.content"]       = DiscretionType.PersonAttribute,
        ["IssueCommentsByIdOrKey.body"]          = DiscretionType.PersonAttribute,
        ["IssueCommentsByIdOrKey.renderedBody"]  = DiscretionType.PersonAttribute,
      };
}
