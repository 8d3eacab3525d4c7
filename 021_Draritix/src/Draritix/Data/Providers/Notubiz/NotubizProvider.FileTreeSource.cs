/*
 * Builds the levels of a browsable file tree for a Notubiz source from rows returned by named
 * `Fetch` queries; the values in each row sit in the same order as the column array passed in. The
 * top level lists gremia plus a Registers folder. Gremium and module folders expand into year
 * folders counting down. A year holds the public events or module items whose local date falls in
 * that year. A meeting expands into its own documents, agenda item folders that carry their
 * document items in `Tag`, and an optional transcript file whose SRT bytes `BuildSubtitleBytes`
 * writes from subtitle cues.
 */
using System;
using System.Linq;
using System.Text;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;

namespace Draritix.Data.Providers.Notubiz;

public partial class NotubizProvider
{
    // ------------------------------------------------------------------------

    internal sealed partial class NotubizFileTreeSource : FileTreeSource
    {
        // ------------------------------------------------------------------------

        private IEnumerable<FileTreeItem> ListGremia(GlobalState globalState, ExecutionOptions executionOptions, FileTreeNode folder)
        {
            // Rows with no id are dropped. The rest sort case-insensitively in the current culture
            // by title, falling back to the id, and the same fallback (then an empty string) gives
            // the folder name.
            List<FileTreeItem> items =
                Fetch(globalState, executionOptions, "Gremia", ["id", "title"], folder.Partition, null, null, true)
                .Where(row => ToText(row[0]) != null)
                .OrderBy(row => ToText(row[1]) ?? ToText(row[0]), StringComparer.CurrentCultureIgnoreCase)
                .Select(row =>
                            new FileTreeItem(ToText(row[1]) ?? ToText(row[0]) ?? string.Empty, true, "Gremium"
                                )
                            {
                                Id = ToText(row[0])
                            })
                .ToList();

            // Registers is added after the sort, so it always comes last. It reuses the parent
            // folder's Id rather than a gremium id.
            items.Add(new FileTreeItem("Registers", true, "Registers")
                      {
                          Id = folder.Id
            });

            return items;
        }

        // ------------------------------------------------------------------------

        private static (DateTime From, DateTime To) YearRange(FileTreeNode folder)
        {
            // The year comes from the folder Id, or from its Name when Id is null, and a
            // non-numeric value makes `int.Parse` throw. For 2023 the window runs from 2022-12-31
            // 22:00 to 2023-12-31 23:59:59, both labelled UTC. The two extra hours at the start
            // widen the query, and callers then keep only rows whose local year matches.
            int year = int.Parse(folder.Id ?? folder.Name, System.Globalization.NumberStyles.Integer,
                                 System.Globalization.CultureInfo.InvariantCulture);

            return (
                DateTime.SpecifyKind(new DateTime(year, 1, 1).AddHours(-2), DateTimeKind.Utc),
                DateTime.SpecifyKind(new DateTime(year, 12, 31, 23, 59, 59), DateTimeKind.Utc)
                );
        }

        private IEnumerable<FileTreeItem> ListEventsByYear(GlobalState globalState, ExecutionOptions executionOptions, FileTreeNode folder)
        {
            // The gremium comes from the nearest ancestor of kind Gremium. With no such ancestor,
            // the filter below compares gremium_id with 0.
            string gremiumId = folder.Ancestor("Gremium")?.Id;

            // Parsed again here because the post-fetch filter needs the plain year, not the UTC
            // window.
            int year = int.Parse(folder.Id ?? folder.Name, System.Globalization.NumberStyles.Integer,
                                 System.Globalization.CultureInfo.InvariantCulture);

            var window = YearRange(folder);

            // Row columns are 0 id, 1 type, 2 title, 3 start_date, 4 permission_group, 5
            // last_modified. Only rows whose permission group is exactly "public" (ordinal,
            // case-sensitive) and whose start date is a DateTime are kept, and they are sorted by
            // start date ascending.
            return
                Fetch(globalState, executionOptions, "Events", ["id", "type", "title", "start_date", "permission_group", "last_modified"],
                      folder.Partition, null, [("gremium_id", CompareOperator.Equals, long.Parse(gremiumId ?? "0", System.Globalization.CultureInfo.InvariantCulture)),
                                               ("start_date", CompareOperator.MoreThanOrEqual, window.From),
                                               ("start_date", CompareOperator.LessThanOrEqual, window.To)
                                              ], true)
                .Where(row => string.Equals(ToText(row[4]), "public", StringComparison.Ordinal) &&
                              // The start date is compared in local time and may differ from the UTC query window.
                              row[3] is DateTime dateTime && NotubizJson.ToLocal(dateTime).Year == year)
                .OrderBy(row => row[3] as DateTime?)
                .Select(row => CreateMeetingItem(ToText(row[0]), ToText(row[1]), ToText(row[2]), row[3] as DateTime?, row[5]))
                .ToList();
        }

        private static FileTreeItem CreateMeetingItem(string id, string type, string title, DateTime? startDate, object lastModified)
        {
            // The prefix uses local time, so a meeting at 19:30 local on 2023-03-14 gets
            // "2023-03-14 1930 ". Without a start date there is no prefix.
            string datePrefix = !startDate.HasValue
                                ? string.Empty
                                : NotubizJson.ToLocal(startDate.Value).ToString("yyyy-MM-dd HHmm", System.Globalization.CultureInfo.InvariantCulture) + " ";

            // Only the exact lowercase type "assembly" yields an Assembly folder; every other
            // value, including null, yields Meeting.
            string kind = string.Equals(type, "assembly", StringComparison.Ordinal) ? "Assembly" : "Meeting";

            // The name falls back from title to id to an empty string, and the prefix counts
            // towards the 80-character limit of `TruncateTitle`.
            return new FileTreeItem(TruncateTitle(datePrefix + (title ?? id ?? string.Empty)), true, kind)
                   {
                       Id = id,
                       ModifiedUtc = ToUtc(lastModified)
                   };
        }

        // ------------------------------------------------------------------------

        private IEnumerable<FileTreeItem> ListAssemblyMeetings(GlobalState globalState, ExecutionOptions executionOptions, FileTreeNode folder)
        {
            // The folder Id is the assembly id, and a null Id is queried as 0.
            List<object[]> meetings = Fetch(globalState, executionOptions, "AssemblyMeetings", ["meeting_id", "start_date", "meeting_order"],
                                           folder.Partition, null, [("assembly_id", CompareOperator.Equals, long.Parse(folder.Id ?? "0", System.Globalization.CultureInfo.InvariantCulture))], true);

            List<FileTreeItem> items = [];

            // Meetings are taken in meeting_order. Values that are not boxed longs become null and
            // sort first.
            foreach (object[] meeting in meetings.OrderBy(r => r[2] as long?))
            {
                // One extra query runs per meeting. Unlike the list queries, the meeting id goes
                // in the argument before the filter list.
                List<object[]> details = Fetch(globalState, executionOptions, "MeetingById",
                                               ["id", "type", "title", "start_date", "last_modified"],
                                               folder.Partition, [("meeting_id", meeting[0])], null, true);

                // A meeting whose lookup returns no row or several rows is left out without error.
                if (details.Count == 1)
                {
                    // The fetched type column is ignored and "meeting" is passed, so these items
                    // are always of kind Meeting. Start date and title come from the detail row.
                    items.Add(CreateMeetingItem(ToText(details[0][0]), "meeting", ToText(details[0][2]), details[0][3] as DateTime?, details[0][4]));
                }
            }

            return items;
        }

        // ------------------------------------------------------------------------

        private IEnumerable<FileTreeItem> ListMeetingContents(GlobalState globalState, ExecutionOptions executionOptions, FileTreeNode folder)
        {
            // The folder Id is the meeting id, and a null Id parses as 0.
            long meetingId = long.Parse(folder.Id ?? "0", System.Globalization.CultureInfo.InvariantCulture);

            // This one filter is shared by the documents, agenda items and agenda item documents
            // queries.
            ValueTuple<string, CompareOperator, object>[] meetingFilter =
                [("meeting_id", CompareOperator.Equals, meetingId)];

            // The order must match the indexes `CreateDocumentItem` reads: 0 id, 1 title, 2 file
            // name, 3 size, 4 version, 5 last modified.
            string[] documentColumns = ["document_id", "title", "file_name", "file_size", "version", "last_modified"];

            // The url is stored only when exactly one row comes back. Otherwise the tag is set to
            // null, replacing any earlier value.
            List<object[]> landingPages = Fetch(globalState, executionOptions, "Meetings", ["url"],
                                                folder.Partition, null, [("id", CompareOperator.Equals, meetingId)], true);

            // The meeting landing page is kept on the folder item.
            folder.Item.Tag = landingPages.Count == 1 ? ToText(landingPages[0][0]) : null;

            // Documents attached to the meeting itself come first in the list, ahead of agenda
            // folders and the transcript.
            List<FileTreeItem> items =
                Fetch(globalState, executionOptions, "MeetingDocuments", documentColumns, folder.Partition, null, meetingFilter, true)
                .Select(CreateDocumentItem)
                .ToList();

            // The position column at index 3 gives the order in the loop below.
            List<object[]> agendaItems = Fetch(globalState, executionOptions, "AgendaItems", ["id", "title_prefix", "title", "position"],
                                               folder.Partition, null, meetingFilter, true);

            // agenda_item_id is appended as index 6 so the first six columns still suit
            // `CreateDocumentItem`. Rows are grouped by the id's text form.
            ILookup<string, object[]> documentsPerAgendaItem = Fetch(globalState, executionOptions, "AgendaItemDocuments",
                                                                     documentColumns.Concat(["agenda_item_id"]).ToArray(),
                                                                     folder.Partition, null, meetingFilter, true)
                                                              .ToLookup(row => ToText(row[6]));

            // The position may arrive as an int or a long. A long is cast to int, and any other
            // value sorts as 0.
            foreach (object[] agendaItem in agendaItems.OrderBy(r => { int? p = r[3] as int?; return p ?? (r[3] is long l ? (int)l : 0); }))
            {
                string id = ToText(agendaItem[0]);

                // Agenda items without documents get no folder.
                if (!documentsPerAgendaItem.Contains(id))
                {
                    continue;
                }

                // Blank parts are dropped before joining, so prefix "3." and title "Budget" give
                // "3. Budget", and a missing prefix leaves just "Budget".
                string title = TruncateTitle(string.Join(" ", new[] { ToText(agendaItem[1]), ToText(agendaItem[2]) }
                                                                 .Where(s => !string.IsNullOrWhiteSpace(s))));

                // An empty title falls back to the id. The Tag holds the document items built from
                // this agenda item's rows.
                items.Add(new FileTreeItem(
                              string.IsNullOrEmpty(title) ? id ?? string.Empty : title, true, "AgendaItem"
                              )
                          {
                              Id = id,
                              Tag = documentsPerAgendaItem[id].Select(CreateDocumentItem).ToList()
                          });
            }

            // The video transcript, if any, is shown as a file.
            if (Fetch(globalState, executionOptions, "MediaByEventId", ["id", "subtitles_url"], folder.Partition,
                      [("event_id", meetingId)], null, true).Any(row => ToText(row[1]) != null))
            {
                // The Id is the meeting id, the same value used as event_id in the media check
                // above.
                items.Add(new FileTreeItem(TranscriptFileName, false, TranscriptKind)
                          {
                              Id = folder.Id
                });
            }

            return items;
        }

        private static FileTreeItem CreateDocumentItem(object[] row)
        {
            // A null version counts as version 1.
            long id = Convert.ToInt64(row[0], System.Globalization.CultureInfo.InvariantCulture);
            long version = row[4] == null ? 1L : Convert.ToInt64(row[4], System.Globalization.CultureInfo.InvariantCulture);

            string fileName = ToText(row[2]);

            // A missing file name is built from the title or the id plus ".pdf", so document 42
            // with no title becomes "42.pdf".
            if (fileName == null)
            {
                fileName = (ToText(row[1]) ?? id.ToString(System.Globalization.CultureInfo.InvariantCulture)) + ".pdf";
            }

            // The Tag keeps the numeric (id, version) pair, and Version repeats the version as
            // invariant text.
            FileTreeItem item = new FileTreeItem(fileName, false, "Document")
            {
                Id = id.ToString(System.Globalization.CultureInfo.InvariantCulture),
                Tag = (id, version),
                Size = ToSize(row[3]),
                ModifiedUtc = ToUtc(row[5]),
                Version = version.ToString(System.Globalization.CultureInfo.InvariantCulture)
            };

            // The document title is kept under the System.Title property, apart from the file
            // name.
            item.Set("System.Title", ToText(row[1]));

            return item;
        }

        private byte[] BuildSubtitleBytes(GlobalState globalState, ExecutionOptions executionOptions, FileTreeNode folder)
        {
            // The folder Id is used as the event id. Cues are written in the order the query
            // returns them, with no sort applied here.
            List<object[]> cues = Fetch(globalState, executionOptions, "SubtitleCuesByEventId",
                                        ["cue_number", "start_seconds", "end_seconds", "text"],
                                        folder.Partition, [("event_id", long.Parse(folder.Id ?? "0", System.Globalization.CultureInfo.InvariantCulture))], null, true);

            // With no cues the result is null rather than an empty array.
            if (cues.Count == 0)
            {
                return null;
            }

            StringBuilder sb = new();

            foreach (object[] cue in cues)
            {
                // Each SRT block is the cue number, a timing line, the text and a blank line, all
                // with CRLF line ends.
                sb.Append(ToText(cue[0])).Append("\r\n");
                sb.Append(FormatSrtTime(cue[1])).Append(" --> ").Append(FormatSrtTime(cue[2])).Append("\r\n");
                // A null text gives an empty text line, and bare LF characters in the text become
                // CRLF.
                sb.Append((ToText(cue[3]) ?? string.Empty).Replace("\n", "\r\n")).Append("\r\n\r\n");
            }

            // `Encoding.UTF8.GetBytes` adds no byte order mark.
            return Encoding.UTF8.GetBytes(sb.ToString());
        }

        internal static string FormatSrtTime(object seconds)
        {
            // Seconds become whole milliseconds through decimal rounding, which rounds midpoints
            // to even. 3723.4567 gives 3723457 ms and "01:02:03,457", and null gives
            // "00:00:00,000". Hours come from TotalHours, so 90000 seconds prints as
            // "25:00:00,000".
            TimeSpan time = TimeSpan.FromMilliseconds((double)Math.Round((seconds == null ? 0 : Convert.ToDecimal(seconds, System.Globalization.CultureInfo.InvariantCulture)) * 1000));

            return string.Format(System.Globalization.CultureInfo.InvariantCulture, "{0:00}:{1:00}:{2:00},{3:000}",
                                 (int)time.TotalHours, time.Minutes, time.Seconds, time.Milliseconds);
        }

        // ------------------------------------------------------------------------

        private IEnumerable<FileTreeItem> ListModules(GlobalState globalState, ExecutionOptions executionOptions, FileTreeNode folder)
        {
            // Modules without an id are skipped.
            List<object[]> modules =
                Fetch(globalState, executionOptions, "Modules",
                      ["id", "name", "custom_name"], folder.Partition, null, null, true)
                    .Where(row => ToText(row[0]) != null)
                    .ToList();

            // Sorting and naming both use `ModuleTitle`, so the order matches the displayed names.
            return modules
                   .OrderBy(row => ModuleTitle(row), StringComparer.CurrentCultureIgnoreCase)
                   .Select(row => new FileTreeItem(ModuleTitle(row), true, ModuleKind)
                           {
                               Id = ToText(row[0])
                           })
                   .ToList();
        }

        // Notubiz modules carry either a machine name ('name') or a user-given one ('custom_name').
        private static string ModuleTitle(object[] row)
        {
            // A custom name that is empty or only whitespace does not count. The fallback then
            // goes to the machine name, then the id, then an empty string.
            string custom = ToText(row[2]);

            if (!string.IsNullOrWhiteSpace(custom))
            {
                return custom;
            }

            return ToText(row[1]) ?? ToText(row[0]) ?? string.Empty;
        }

        private IEnumerable<FileTreeItem> ListModuleItems(GlobalState globalState, ExecutionOptions executionOptions, FileTreeNode folder)
        {
            // The module id comes from the nearest ModuleKind ancestor, and the current folder is
            // the year.
            long moduleId = long.Parse(folder.Ancestor(ModuleKind)?.Id ?? "0", System.Globalization.CultureInfo.InvariantCulture);

            int year = int.Parse(folder.Id ?? folder.Name, System.Globalization.NumberStyles.Integer,
                                 System.Globalization.CultureInfo.InvariantCulture);

            var window = YearRange(folder);

            // As with events, the UTC window is narrowed by local year. Items must also report a
            // document_count above zero, where null counts as 0.
            List<object[]> moduleItems = Fetch(globalState, executionOptions, "ModuleItems",
                                               ["id", "title", "main_date", "document_count", "last_modified"],
                                               folder.Partition, null,
                                               [("module_id", CompareOperator.Equals, moduleId),
                                                ("main_date", CompareOperator.MoreThanOrEqual, window.From),
                                                ("main_date", CompareOperator.LessThanOrEqual, window.To)], true)
                                         .Where(row => row[2] is DateTime date && NotubizJson.ToLocal(date).Year == year &&
                                                       Convert.ToInt64(row[3] ?? 0, System.Globalization.CultureInfo.InvariantCulture) > 0)
                                         .ToList();

            // Returning early here means the In filter below never runs with an empty id list.
            if (moduleItems.Count == 0)
            {
                return [];
            }

            // Ids are converted to long and boxed as objects for the In comparison.
            object[] moduleItemIds = moduleItems.Select(row => (object)Convert.ToInt64(row[0], System.Globalization.CultureInfo.InvariantCulture)).ToArray();

            // Column 6, module_item_id, is the grouping key, and the first six columns suit
            // `CreateDocumentItem`.
            ILookup<string, object[]> documents = Fetch(globalState, executionOptions, "ModuleItemDocuments",
                                                        ["document_id", "title", "file_name", "file_size", "version", "last_modified", "module_item_id"],
                                                        folder.Partition, null,
                                                        [("module_id", CompareOperator.Equals, moduleId),
                                                         ("module_item_id", CompareOperator.In, moduleItemIds)], true)
                                                 .ToLookup(row => ToText(row[6]));

            // The name is the local main date as "yyyy-MM-dd " plus the title or id, cut to 80
            // characters.
            return moduleItems
                   .OrderBy(row => row[2] as DateTime?)
                   .Where(row => documents.Contains(ToText(row[0])))   // Only items with downloadable documents.
                   .Select(row =>
                               new FileTreeItem(
                                   TruncateTitle((row[2] is DateTime date ? NotubizJson.ToLocal(date).ToString("yyyy-MM-dd", System.Globalization.CultureInfo.InvariantCulture) + " " : string.Empty)
                                                    + (ToText(row[1]) ?? ToText(row[0]))), true, ModuleItemKind
                                   )
                               {
                                   // The Tag holds the document items built for this module item
                                   // from the lookup.
                                   Id = ToText(row[0]),
                                   ModifiedUtc = ToUtc(row[4]),
                                   Tag = documents[ToText(row[0])].Select(CreateDocumentItem).ToList()
                               })
                   .ToList();
        }

        /// <summary>
        /// For a 100-character title, the first 80 characters are kept and any trailing whitespace
        /// in them is removed.
        /// </summary>
        private static string TruncateTitle(string title)
        {
            string trimmed = title.Trim();

            return trimmed.Length <= 80 ? trimmed : trimmed[..80].TrimEnd();
        }

        // ------------------------------------------------------------------------

        // Years run from the most recent one down to the first year with events.
        private IEnumerable<FileTreeItem> ListYearFolders(FileTreeNode folder)
        {
            // Under a Gremium the years are "Year" folders. Everywhere else they use the kind ModuleYear.
            string yearKind = folder.Kind == "Gremium" ? "Year" : ModuleYearKind;

            // Years run inclusively from the provider's effective end year down to its start year,
            // and none are produced if the start year is later. Name and Id both hold the year
            // text that `YearRange` parses.
            for (int year = provider.EffectiveEventsToDate.Year; year >= provider.EventsFromDate.Year; year--)
            {
                yield return new FileTreeItem(year.ToString(System.Globalization.CultureInfo.InvariantCulture), true, yearKind)
                             {
                                 Id = year.ToString(System.Globalization.CultureInfo.InvariantCulture)
                             };
            }
        }
    }

    // ------------------------------------------------------------------------
}
