/*
 * Turns the text of one Atom SyncFeed page into a TweedeKamerV2SyncFeedPage, in one forward pass
 * of an XmlReader. At the feed level it collects the next and resume link targets. For each entry
 * it collects the id (from title), category, updated timestamp and resume link, and hands the
 * content element to ReadEntityFromContent. The currentEntry variable is shared state across loop
 * passes: it is open from an entry's start tag to its end tag, and the entry is only added to the
 * list at that end tag. A Debug trace then reports the counts.
 */
using Draritix.Basics;

using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Xml;

namespace Draritix.Data.Providers.TweedeKamerV2;

/// <summary>
/// Read one page of the SyncFeed register.
/// </summary>
public static partial class TweedeKamerV2SyncFeedReader
{
    private const string ATOM_NAMESPACE = "http://www.w3.org/2005/Atom";
    private const string TK_DATA_NAMESPACE = "http://www.tweedekamer.nl/xsd/tkData/v1-0";

    /// <summary>
    /// Parse one page of the feed.
    /// </summary>
    public static TweedeKamerV2SyncFeedPage ReadPage(GlobalState owner, ExecutionOptions executionOptions, string feedXml)
    {
        // Null and empty input both raise an error instead of giving an empty page.
        if (string.IsNullOrEmpty (feedXml))
        {
            throw new DraritixSystemException(
                owner
                , executionOptions
                , "itgentkv024"
                , "The SyncFeed answered no content where a feed was expected."
            );
        }

        var page = new TweedeKamerV2SyncFeedPage ();

        var entries = new List<TweedeKamerV2SyncFeedEntry> ();
        // Stays null outside a depth-1 entry, so every per-entry case below skips title, category,
        // updated or content elements that appear at feed level.
        TweedeKamerV2SyncFeedEntry? currentEntry = null;

        // Walk the document with an XmlReader; entity properties are read from the <content>
        // element of an entry.
        var settings = new XmlReaderSettings
        {
            DtdProcessing = DtdProcessing.Prohibit,
            XmlResolver = null,
            IgnoreComments = true,
            IgnoreProcessingInstructions = true,
            IgnoreWhitespace = true
        };

        // With DtdProcessing.Prohibit, a DOCTYPE in feedXml makes Read throw an XmlException,
        // which is not caught here.
        using (var textReader = new StringReader (feedXml))
        using (var xmlReader = XmlReader.Create (textReader, settings))
        {
            var advance = true;

            // When advance is false, ReadElementContentAsString has already moved the reader onto
            // the next node. Calling Read again would skip that node, for example a category
            // element that directly follows a title.
            while (advance ? xmlReader.Read () : true)
            {
                advance = true;

                if (xmlReader.NodeType == XmlNodeType.EndElement)
                {
                    // Only the end of a depth-1 entry closes the open entry, so an end tag of a
                    // nested entry leaves currentEntry unchanged.
                    if (xmlReader.Depth == 1                         // direct child of <feed>
                        && xmlReader.NamespaceURI == ATOM_NAMESPACE
                        && xmlReader.LocalName == "entry"
                        && currentEntry is not null)
                    {
                        entries.Add (currentEntry);
                        currentEntry = null;
                    }
                }
                else if (xmlReader.NodeType == XmlNodeType.Element && xmlReader.NamespaceURI == ATOM_NAMESPACE)
                {
                    var localName = xmlReader.LocalName;

                    switch (localName)
                    {
                        case "entry":
                            // The feed root is at depth 0, so a depth-1 entry is a direct child;
                            // deeper entries neither start nor reset currentEntry.
                            if (xmlReader.Depth == 1)        // ignore nested <entry> elements
                            {
                                currentEntry = new TweedeKamerV2SyncFeedEntry ();
                            }

                            break;

                        case "link":
                            {
                                var relValue = xmlReader.GetAttribute ("rel");
                                var href = xmlReader.GetAttribute ("href");

                                // A depth-1 link seen while no entry is open belongs to the feed.
                                // Inside an entry, a link of any depth with rel "next" becomes the
                                // entry's ResumeUrl, and other rel values are ignored there.
                                if (xmlReader.Depth == 1 && currentEntry is null)
                                {
                                    // Feed-level links.
                                    if (string.Equals (relValue, "next", StringComparison.Ordinal))
                                    {
                                        page.NextUrl = href;
                                    }
                                    else if (string.Equals (relValue, "resume", StringComparison.Ordinal))
                                    {
                                        page.ResumeUrl = href;
                                    }
                                }
                                else if (currentEntry is not null)
                                {
                                    if (string.Equals (relValue, "next", StringComparison.Ordinal))
                                    {
                                        currentEntry.ResumeUrl = href;
                                    }
                                }

                                break;
                            }

                        case "title":
                            if (currentEntry is not null)
                            {
                                // The title's text serves as the entry Id, and the reader ends up
                                // past the title element, hence advance is set to false.
                                currentEntry.Id = xmlReader.ReadElementContentAsString ();
                                advance = false;
                            }

                            break;

                        case "category":
                            if (currentEntry is not null)
                            {
                                // A category without a term attribute gives an empty string, not
                                // null.
                                currentEntry.Category = xmlReader.GetAttribute ("term") ?? string.Empty;
                            }

                            break;

                        case "updated":
                            if (currentEntry is not null)
                            {
                                var updatedText = xmlReader.ReadElementContentAsString ();

                                // Text that does not parse gives null instead of an exception;
                                // RoundtripKind keeps the offset that is written in the text.
                                currentEntry.Updated = DateTimeOffset.TryParse (
                                    updatedText
                                    , CultureInfo.InvariantCulture
                                    , DateTimeStyles.RoundtripKind
                                    , out var updated
                                )
                                    ? updated
                                    : null;

                                advance = false;
                            }

                            break;

                        case "content":
                            if (currentEntry is not null)
                            {
                                // The reader is on the content start tag here, and advance stays
                                // true, so the loop calls Read once after the helper returns.
                                ReadEntityFromContent (xmlReader, currentEntry);
                            }

                            break;
                    }
                }
            }
        }

        // Entries keep document order, and only those whose end tag was reached are included.
        page.Entries = entries;

        // rowWritten carries the entry count, so the trace records how many entries this page
        // produced.
        DraritixTrace.WriteLine (
            owner
            , executionOptions
            , $"Read a SyncFeed page of {entries.Count:N0} entries, of which {CountDeleted (entries):N0} withdrawn; page continues: {!page.IsLastPage}."
            , "itgentkv025"
            , LoggingLevel.Debug
            , rowWritten: entries.Count
        );

        return page;
    }
}
