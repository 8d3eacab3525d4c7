using System;
using System.Collections.Generic;

using Draritix.Data;

namespace ArgumentAccess;

/// <summary>
/// Holds the fixed column-name lookup, built once on first use.
/// </summary>
internal static class DiscretionRegistry
{
    /// <summary>
    /// Keys compare by ordinal, ignoring case, so "Content" finds the "content" entry. A new key
    /// that differs from an existing one only by case throws when the type initializes. Unlisted
    /// columns have no entry.
    /// </summary>
    internal static readonly IReadOnlyDictionary<string, DiscretionType> ColumnDiscretions =
        new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
        {
            {"content", DiscretionType.Large},
            {"content_1", DiscretionType.Large},
            {"content_2", DiscretionType.Large},
            {"content_3", DiscretionType.Large},
            {"content_4", DiscretionType.Large},
            {"content_5", DiscretionType.Large},
            {"base64Content", DiscretionType.Large},
            {"base64Content_1", DiscretionType.Large},
            {"article_content", DiscretionType.Large},
            {"article_content_1", DiscretionType.Large},
            {"parentArticle_content", DiscretionType.Large},
            {"parentArticle_content_1", DiscretionType.Large},
            {"parentArticle_content_2", DiscretionType.Large},
            {"parentArticle_content_3", DiscretionType.Large},
            {"parentArticle_parentArticle_content", DiscretionType.Large},
            {"parentArticle_base64Content", DiscretionType.Large},
        };
}
