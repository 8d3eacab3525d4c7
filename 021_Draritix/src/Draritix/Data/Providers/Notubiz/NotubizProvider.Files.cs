/*
 * Lists the items shown under one meeting node of the file tree. First come the documents of the
 * meeting itself, then one item for each agenda item that holds documents, in agenda order, and
 * finally transcript.srt when a recording of the meeting has subtitles. ReadMeetingItems reads
 * Meetings, MeetingDocuments, AgendaItems, AgendaItemDocuments and MediaByEventId through Fetch,
 * all limited to the meeting id and the node's partition. It stores extra data in Tag: the public
 * url on the meeting node's item, and the list of documents on each agenda item.
 */
using System.Globalization;

using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;

namespace Draritix.Data.Providers.Notubiz;

public partial class NotubizProvider
{
  /// <summary>
  /// Lists the folders and files a body keeps in Notubiz.
  /// </summary>
  internal sealed partial class MeetingFileTreeSource : FileTreeSource
  {
    internal const string OrganisationNodeKind = "Organisation";
    internal const string GremiumNodeKind = "Gremium";
    internal const string YearNodeKind = "Year";
    internal const string AssemblyNodeKind = "Assembly";
    internal const string MeetingNodeKind = "Meeting";
    internal const string AgendaItemNodeKind = "AgendaItem";
    internal const string DocumentNodeKind = "Document";
    internal const string TranscriptNodeKind = "Transcript";
    internal const string RegistersNodeKind = "Registers";
    internal const string ModuleNodeKind = "Module";
    internal const string ModuleYearNodeKind = "ModuleYear";
    internal const string ModuleItemNodeKind = "ModuleItem";
    internal const string RegistersFolderKind = "Registers";
    internal const string TranscriptFileName = "transcript.srt";
    private const int MaxLabelLength = 80;
    private readonly NotubizProvider provider;

    private IEnumerable<FileTreeItem> ReadMeetingItems(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode node)
    {
      // A node without an id is read as meeting 0. An id that is not a number makes long.Parse
      // throw.
      long idValue = long.Parse(node.Id ?? "0", CultureInfo.InvariantCulture);

      var constraints = new[] { ("meeting_id", CompareOperator.Equal, (object)idValue) };
      var columnNames = new[] { "document_id", "title", "file_name", "file_size", "version", "last_modified" };
      // The url is used only when exactly one meeting row comes back; otherwise Tag is cleared to
      // null.
      var meetings = Fetch(owner, executionOptions, "Meetings", ["url"], node.Partition, null, [("id", CompareOperator.Equal, (object)idValue)]);

      // The node of the meeting is tagged with the public address of the meeting.
      node.Item.Tag = meetings.Count == 1 ? ToText(meetings[0][0]) : null;

      var result = Fetch(owner, executionOptions, "MeetingDocuments", columnNames, node.Partition, null, constraints)
        .Select<object[], FileTreeItem>(A)
        .ToList();

      // The agenda items that hold documents, in the order of the agenda.
      var items = Fetch(owner, executionOptions, "AgendaItems", ["id", "title_prefix", "title", "position"], node.Partition, null, constraints);
      // The columns are columnNames plus agenda_item_id, so index 6 holds the agenda item id used
      // as the lookup key.
      var perItem = Fetch(owner, executionOptions, "AgendaItemDocuments", [.. columnNames, "agenda_item_id"], node.Partition, null, constraints)
        .ToLookup(static row => ToText(row[6]));

      // Orders by the position column whether it arrives as int or long; any other value sorts as
      // 0.
      foreach (var agendaRow in items.OrderBy(static row => row[3] as int? ?? (row[3] is long l ? (int)l : 0)))
      {
        var id = ToText(agendaRow[0]);
        if (!perItem.Contains(id))
        {
          continue;
        }

        // Joins the title prefix and title with a space and skips blank parts; for example "3.1"
        // and "Budget" give "3.1 Budget". When the result is empty, the agenda item id is used as
        // the label.
        var label = A(string.Join(" ", new[] { ToText(agendaRow[1]), ToText(agendaRow[2]) }.Where(static text => !string.IsNullOrWhiteSpace(text))));
        result.Add(new FileTreeItem(!string.IsNullOrEmpty(label) ? label : id ?? string.Empty, true, "AgendaItem") { Id = id, Tag = perItem[id!].Select<object[], FileTreeItem>(A).ToList() });
      }

      // A transcript is listed when a recording of the meeting has subtitles.
      if (Fetch(owner, executionOptions, "MediaByEventId", ["id", "subtitles_url"], node.Partition, [("event_id", (object)idValue)], null).Any(static row => ToText(row[1]) is not null))
      {
        result.Add(new FileTreeItem(TranscriptFileName, false, TranscriptNodeKind) { Id = node.Id });
      }

      return result;
    }
  }
}
