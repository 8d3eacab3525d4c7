using System.Globalization;
using System.Xml;

using Draritix.Basics;

namespace Draritix.Data.Providers.TweedeKamerV2;

/// <summary>
/// Reads single pages of the SyncFeed.
///
/// A page holds entries plus two pointers: one to the next page of entries and one to resume from.
/// Withdrawn entries no longer carry their entity.
/// </summary>
public static class TweedeKamerV2SyncFeedReader
{
    /// <summary>
    /// Only elements of this namespace shape the page; the entity inside content belongs to the
    /// data namespace.
    /// </summary>
    private const string ATOM_NAMESPACE = "http://www.w3.org/2005/Atom";

    private const string TK_DATA_NAMESPACE = "http://www.tweedekamer.nl/xsd/tkData/v1-0";

    /// <summary>
    /// The SyncFeed category of an entity: the first letter in lower case.
    ///
    /// The service does not check the category of a category request against the registered feeds. An
    /// unknown category walks a feed of its own that stays empty, unreadable and silent.
    /// </summary>
    public static string GetCategoryTerm(GlobalState owner, ExecutionOptions executionOptions, string entityTypeName)
    {
        if (String.IsNullOrEmpty(entityTypeName))
        {
            throw new DraritixSystemException(
                owner, executionOptions, "itgentkv023",
                "An entity type name is needed to compose a SyncFeed category."
            );
        }

        // Only the first letter changes: 'ActiviteitActor' becomes 'activiteitActor' and 'Zaak'
        // becomes 'zaak'. A name of one letter yields that letter alone.
        return Char.ToLowerInvariant(entityTypeName[0]) + entityTypeName.Substring(1);
    }

    /// <summary>
    /// Compares two categories the way the feed compares them, which is not case sensitive.
    /// </summary>
    public static bool IsSameCategory(GlobalState owner, ExecutionOptions executionOptions, string? left, string? right)
    {
        // Two nulls count as the same category; null and any text do not.
        return String.Equals(left, right, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Reads one page of the feed.
    /// </summary>
    public static TweedeKamerV2SyncFeedPage ReadPage(GlobalState owner, ExecutionOptions executionOptions, string? feedXml)
    {
        if (String.IsNullOrEmpty(feedXml))
        {
            throw new DraritixSystemException(
                owner, executionOptions, "itgentkv024",
                "The SyncFeed answered no content where a feed was expected."
            );
        }

        var page = new TweedeKamerV2SyncFeedPage();
        var entries = new List<TweedeKamerV2SyncFeedEntry>();
        TweedeKamerV2SyncFeedEntry? current = null;

        // The feed is parsed with no DTD and no outside resolution. Comments, processing
        // instructions and whitespace never reach the switch below.
        var settings = new XmlReaderSettings
        {
            DtdProcessing        = DtdProcessing.Prohibit,
            XmlResolver          = null,
            IgnoreComments       = true,
            IgnoreProcessingInstructions = true,
            IgnoreWhitespace     = true
        };

        using (var stringReader = new StringReader(feedXml))
        using (var reader = XmlReader.Create(stringReader, settings))
        {
            // ReadElementContentAsString positions on the next node; do not read past it a second time.
            var readNext = true;

            while (!readNext || reader.Read())
            {
                readNext = true;

                if (reader.NodeType == XmlNodeType.EndElement)
                {
                    // The feed root sits at depth 0, so entries and feed-level children close at
                    // depth 1. End tags inside an entry or its content are passed over.
                    if (reader.Depth != 1 || reader.NamespaceURI != ATOM_NAMESPACE)
                    {
                        continue;
                    }

                    var endName = reader.LocalName;

                    // An entry joins the page only at its own end tag, so entries keep document
                    // order.
                    if (endName == "entry" && current != null)
                    {
                        entries.Add(current);
                        current = null;
                    }

                    continue;
                }

                if (reader.NodeType != XmlNodeType.Element)
                {
                    continue;
                }

                if (reader.NamespaceURI != ATOM_NAMESPACE)
                {
                    continue;
                }

                var name = reader.LocalName;

                switch (name)
                {
                    case "entry":
                        // Only an entry directly under the feed root opens a new entry.
                        if (reader.Depth == 1)
                        {
                            current = new TweedeKamerV2SyncFeedEntry();
                        }

                        break;

                    case "link":
                    {
                        var rel  = reader.GetAttribute("rel");
                        var href = reader.GetAttribute("href");

                        // Links directly under the feed root, outside any entry, give the page's
                        // next and resume positions. Other rel values are ignored, and a later
                        // link of the same rel overwrites an earlier one.
                        if (reader.Depth == 1 && current == null)
                        {
                            if (String.Equals(rel, "next", StringComparison.Ordinal))
                            {
                                page.NextUrl = href;
                            }
                            else if (String.Equals(rel, "resume", StringComparison.Ordinal))
                            {
                                page.ResumeUrl = href;
                            }
                        }
                        else if (current != null)
                        {
                            if (String.Equals(rel, "next", StringComparison.Ordinal))
                            {
                                current.ResumeUrl = href;
                            }
                        }

                        break;
                    }

                    case "title":
                        // The title of an entry is its id; the title of the feed is not an entry.
                        if (current != null)
                        {
                            current.Id = reader.ReadElementContentAsString();
                            readNext = false;
                        }

                        break;

                    case "category":
                        if (current != null)
                        {
                            // A category without a term leaves an empty string rather than null.
                            current.Category = reader.GetAttribute("term") ?? String.Empty;
                        }

                        break;

                    case "updated":
                        if (current != null)
                        {
                            var text = reader.ReadElementContentAsString();

                            // An unreadable timestamp leaves Updated null instead of failing the
                            // page. RoundtripKind keeps the offset the feed wrote.
                            current.Updated = DateTimeOffset.TryParse(
                                text, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var when)
                                ? when
                                : (DateTimeOffset?)null;

                            readNext = false;
                        }

                        break;

                    case "content":
                        if (current != null)
                        {
                            ReadEntityFromContent(reader, current);
                            // ReadEntityFromContent leaves the reader on the end of the content element.
                        }

                        break;

                    default:
                        break;
                }
            }
        }

        page.Entries = entries;

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Read a SyncFeed page of {entries.Count:N0} entries, of which {CountDeleted(entries):N0} withdrawn; page continues: {!page.IsLastPage}.",
            "itgentkv025", LoggingLevel.Warning,
            quantity: entries.Count
        );

        return page;
    }

    /// <summary>
    /// Reads the entity carried by an entry. Withdrawn entries carry none, so nothing is kept there.
    /// </summary>
    private static void ReadEntityFromContent(XmlReader reader, TweedeKamerV2SyncFeedEntry entry)
    {
        // A self-closing content element has no end tag to wait for. Reading on would step into
        // the entry's next sibling and lose it to this loop.
        if (reader.IsEmptyElement)
        {
            return;
        }

        // The content's own end tag is the one at this depth; deeper end tags belong to the
        // entity.
        var contentDepth = reader.Depth;

        while (reader.Read())
        {
            if (reader.NodeType == XmlNodeType.EndElement && reader.Depth == contentDepth)
            {
                return;
            }

            if (reader.NodeType != XmlNodeType.Element)
            {
                continue;
            }

            // Elements of other namespaces are skipped. The first element of the data namespace is
            // taken as the entity and ends the search.
            if (reader.NamespaceURI != TK_DATA_NAMESPACE)
            {
                continue;
            }

            // A missing verwijderd attribute means not withdrawn. 'True' and 'TRUE' both count as
            // withdrawn.
            entry.IsDeleted = String.Equals(
                reader.GetAttribute("verwijderd", TK_DATA_NAMESPACE), "true", StringComparison.OrdinalIgnoreCase);

            // The first element below content is the entity itself; its name depends on the category.
            var entityXml = reader.ReadOuterXml();

            // The entity is read even when withdrawn, because ReadOuterXml is what moves the
            // reader past it; only then is it dropped. With a single child this leaves the reader
            // on the content's end tag.
            entry.EntityXml = entry.IsDeleted ? null : entityXml;

            return;
        }
    }

    /// <summary>
    /// Used only for the page trace.
    /// </summary>
    private static int CountDeleted(List<TweedeKamerV2SyncFeedEntry> entries)
    {
        var result = 0;

        foreach (var entry in entries)
        {
            if (entry.IsDeleted)
            {
                result++;
            }
        }

        return result;
    }
}
