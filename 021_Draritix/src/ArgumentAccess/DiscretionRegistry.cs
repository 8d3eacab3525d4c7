/*
 * Maps column names to a discretion category, with every listed column marked as free text;
 * callers look columns up by name, ignoring case.
 */
using System;
using System.Collections.Generic;

using Draritix.Data;

namespace ArgumentAccess;

internal static class DiscretionRegistry
{
    /// <summary>
    /// Because keys compare ignoring case, adding a name that differs from an existing one only by
    /// case makes the initializer throw during static initialization. A name missing from the table
    /// has no entry, so the indexer throws KeyNotFoundException.
    /// </summary>
    internal static readonly IReadOnlyDictionary<string, DiscretionType> ColumnDiscretions =
        new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
        {
            {"content", DiscretionType.FreeText},
            {"content_1", DiscretionType.FreeText},
            {"content_2", DiscretionType.FreeText},
            {"content_3", DiscretionType.FreeText},
            {"content_4", DiscretionType.FreeText},
            {"content_5", DiscretionType.FreeText},
            {"base64Content", DiscretionType.FreeText},
            {"base64Content_1", DiscretionType.FreeText},
            {"article_content", DiscretionType.FreeText},
            {"article_content_1", DiscretionType.FreeText},
            {"parentArticle_content", DiscretionType.FreeText},
            {"parentArticle_content_1", DiscretionType.FreeText},
            {"parentArticle_content_2", DiscretionType.FreeText},
            {"parentArticle_content_3", DiscretionType.FreeText},
            {"parentArticle_parentArticle_content", DiscretionType.FreeText},
            {"parentArticle_base64Content", DiscretionType.FreeText},
        };
}
