/*
 * Exposes Freshdesk tickets and the solution knowledge base as a browsable file tree. ListChildren
 * switches on a node's kind string to build each level. ReadContent downloads one attachment
 * through the address found in its parent's attachment rows. GetChangedFolders reports which
 * listed folders hold data newer than a given moment. Every read goes through Fetch, filtered
 * either by update time for tickets or by a parsed parent id for child rows, and each row is a
 * positional object array whose order follows the column array passed in.
 */
using System.Globalization;
using System.Text.Json;
using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;

using static Draritix.Basics.TranslationsUtility;
using static Draritix.Basics.StringifyFormat;

namespace Draritix.Data.Providers.Freshdesk;

public partial class FreshdeskProvider
{
  /// <summary>
  /// A mutable set of ticket fields. Only InstanceId and LoadedUtc are fixed, both taken once when
  /// the instance is constructed, and SyncedAt can be set only from inside the assembly.
  /// </summary>
  private class DownloadLogEntry
  {
      public int? GroupId { get; set; }

      public bool IsFlagged { get; set; }

      public string Subject { get; set; }

      public Guid TrackingId { get; set; }

      public Guid InstanceId { get; } = Guid.NewGuid();

      public DateTime LoadedUtc { get; } = DateTime.UtcNow;

      public string Requester { get; set; }

      public string Description2 { get; set; }

      public int Priority { get; set; }

      public long ContactId { get; set; }

      public long CompanyId { get; set; }

      public int Status { get; set; }

      public DateTime? DueDate { get; set; }

      public long? ForumId { get; set; }

      public long? ParentId { get; set; }

      public long? AgentId { get; set; }

      public long? ProductId { get; set; }

      public DateTime? CreatedAt { get; set; }

      public DateTime? UpdatedAt { get; set; }

      public DateTime? ResolvedAt { get; set; }

      public DateTime? ClosedAt { get; set; }

      public long ConversationCount { get; set; }

      public long TotalSize { get; set; }

      public long AttachmentCount { get; set; }

      public DateTime? DueByAt { get; set; }

      public DateTime? FirstRespondedAt { get; set; }

      public DateTime? NextResponseAt { get; set; }

      public DateTime? EscalatedAt { get; set; }

      public string TicketType { get; set; }

      public string Source { get; set; }

      public string Tags { get; set; }

      public bool IsDeleted { get; set; }

      public DateTime? SyncedAt { get; internal set; }
  }

  /// <summary>
  /// File management: a document tree with Tickets (each with its ticket and
  /// conversation attachments) and the solution (knowledge base) categories with
  /// their folders, articles and article attachments.
  /// </summary>
  private sealed partial class FreshdeskFileTree(FreshdeskProvider provider) : FileTreeSource(provider, "Freshdesk")
  {
  /// <summary>
  /// Kind strings tag each tree node and are the cases ListChildren and ApplyItemProperties switch
  /// on. The attachment kinds also key EndpointByKind and ExtraColumnsByKind.
  /// </summary>
  private const string TicketListKind = "TicketList";
  private const string SolutionListKind = "SolutionList";
  private const string TicketKind = "Ticket";
  private const string SolutionCategoryKind = "SolutionCategory";
  private const string SolutionFolderKind = "SolutionFolder";
  private const string ArticleKind = "Article";
  private const string TicketAttachmentKind = "TicketAttachment";
  private const string ConversationAttachmentKind = "ConversationAttachment";
  private const string ArticleAttachmentKind = "ArticleAttachment";

  /// <summary>
  /// Endpoint names passed to Fetch. The ones ending in _by_id are filtered on IdField with the
  /// parent's parsed id (see FetchRowsById), and the ticket endpoint is filtered on
  /// UpdatedSinceField.
  /// </summary>
  private const string TicketsEndpoint = "tickets";
  private const string TicketAttachmentsEndpoint = "ticket_attachments_by_id";
  private const string ConversationAttachmentsEndpoint = "ticket_conversations_attachments_by_id";
  private const string SolutionCategoriesEndpoint = "solution_categories";
  private const string SolutionCategoryFoldersEndpoint = "solution_category_folders_by_id";
  private const string SolutionFolderArticlesEndpoint = "solution_folder_articles_by_id";
  private const string SolutionArticleAttachmentsEndpoint = "solution_article_attachments_by_id";
  private const string IdField = "id";
  private const string UpdatedSinceField = "updated_since";

  /// <summary>
  /// Caps the Tickets folder listing. Because tickets arrive newest first, the most recently
  /// updated ones are the ones kept.
  /// </summary>
  private const int TicketPageLimit = 1000;

  /// <summary>
  /// Kept for the download call and the IsPublicDataSource flag used in ReadContent.
  /// </summary>
  private readonly FreshdeskProvider provider = provider;

  public override IEnumerable<FileTreeItem> ListChildren(GlobalState owner,
                                                         ExecutionOptions executionOptions,
                                                         FileTreeNode folder)
  {
      // A null folder means the root of the tree.
      switch (folder?.Kind)
      {
          case null:
              return [new FileTreeItem("Tickets", true, TicketListKind), new FileTreeItem("Solutions", true, SolutionListKind)];

          // Each item is named "id subject", trimmed so a missing subject leaves just the id; id
          // 42 with subject "Printer" gives "42 Printer". Tag keeps the bare subject so
          // attachments can fall back to it as their parent name.
          case TicketListKind:
              // Recently updated tickets.
              return FetchTicketsUpdatedSince(owner, executionOptions, DateTime.UtcNow - TicketLookback).
                  Take(TicketPageLimit).
                  Select(values => new FileTreeItem((ToText(values[0]) + " " + ToText(values[1])).Trim(), true, TicketKind)
                  {
                      Id = ToText(values[0]),
                      CreatedUtc = ToUtc(values[2]),
                      ModifiedUtc = ToUtc(values[3]),
                      Tag = ToText(values[1])
                  });

          case SolutionListKind:
              // All categories.
              return Fetch(owner, executionOptions, SolutionCategoriesEndpoint, FolderColumns, null, null, null, true, null).
                  Select(values => CreateFileItem(values, SolutionCategoryKind));

          case SolutionCategoryKind:
              return FetchRowsById(owner, executionOptions, SolutionCategoryFoldersEndpoint, FolderColumns, folder.Id).
                  Select(values => CreateFileItem(values, SolutionFolderKind));

          case SolutionFolderKind:
              return FetchRowsById(owner, executionOptions, SolutionFolderArticlesEndpoint, ArticleColumns, folder.Id).
                  Select(values => CreateFileItem(values, ArticleKind));

          // A ticket's own attachments come first, followed by those of its conversations; each
          // list is a separate request.
          case TicketKind:
              // Attachments across both ticket endpoint sets.
              return ListFolderItems(owner, executionOptions, TicketAttachmentKind, folder).
                  Concat(ListFolderItems(owner, executionOptions, ConversationAttachmentKind, folder));

          case ArticleKind:
              return ListFolderItems(owner, executionOptions, ArticleAttachmentKind, folder);

          // Attachment kinds and unknown kinds have no children.
          default:
              return [];
      }
  }

  public override byte[] ReadContent(GlobalState owner, ExecutionOptions executionOptions, FileTreeNode file)
  {
      // Only nodes with a parent and a kind that has an endpoint can be read; anything else yields
      // null instead of an error.
      if (file.Parent is null
          || !EndpointByKind.TryGetValue(file.Kind, out var endPoint))
      {
          return null;
      }

      // Cached responses are dropped first, and only then are the parent's attachment rows
      // requested.
      ForgetCachedResponses(owner, executionOptions);

      // Lists all attachments of the parent and picks the row whose id matches the file. A
      // vanished attachment therefore returns null.
      var attachment = FetchRowsById(owner, executionOptions, endPoint, CommonColumns, file.Parent.Id).
                         FirstOrDefault(values => ToText(values[0]) == file.Id);

      if (attachment == null)
      {
          return null;
      }

      // Column 3 of the common columns holds the download address.
      var downloadUrl = ToText(attachment[3]);

      if (string.IsNullOrEmpty(downloadUrl))
      {
          throw new ValidationException(owner,
                                        executionOptions,
                                        "itgenfpr302",
                                        FormatSafe(GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_fpr302_msg_par2", "The attachment '{0}' cannot be read: Freshdesk answered no address for attachment '{1}'."), file.Path, file.Id));
      }

      // Starts from the all-user-disabled preset and merges it as a temporary cache, using the
      // provider's public-source flag.
      var contentCaching = PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, provider.IsPublicDataSource);

      return provider.GetBytes(owner, executionOptions, null, downloadUrl, null, null, "application/octet-stream", "DEFAULT", contentCaching, false, true, false, "AttachmentContent", null, true, null, out _);
  }

  public override (IReadOnlyCollection<string> Paths, DateTime AskedUtc)? GetChangedFolders(GlobalState owner,
                                                                                                      ExecutionOptions executionOptions,
                                                                                                      DateTime sinceUtc,
                                                                                                      IReadOnlyList<FileTreeNode> listedFolders)
  {
      // Compared case-insensitively, so a path reached by several tickets or articles is reported
      // once.
      var folders = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
      // latest only moves forward. With sinceUtc at 10:00 and tickets updated at 10:05 and 10:02,
      // it ends at 10:05; with no changes, sinceUtc itself is returned.
      var latest = sinceUtc;

      // Tickets are queried only when a ticket list or a ticket folder is among the listed
      // folders.
      if (listedFolders.Any(folder => folder.Kind == TicketListKind
                                      || folder.Kind == TicketKind))
      {
          foreach (var values in FetchTicketsUpdatedSince(owner, executionOptions, sinceUtc))
          {
              var updated = ToUtc(values[3]);
              latest = updated > latest ? updated : latest;

              var ticketId = ToText(values[0]);

              var ticketFolders = listedFolders.Where(folder => folder.Kind == TicketKind && folder.Id == ticketId).ToList();

              // If the ticket's own folder was listed, that folder is marked. Otherwise every
              // listed ticket list is marked, so a ticket never opened as a folder still flags the
              // list that shows it.
              foreach (var folder in ticketFolders.Count > 0 ? ticketFolders : listedFolders.Where(folder => folder.Kind == TicketListKind))
              {
                  folders.Add(folder.Path);
              }
          }
      }

      // At most ChangeFolderLimit solution folders are checked, each with its own request.
      // Solution categories and the solution list are not checked here.
      foreach (var solutionFolder in listedFolders.Where(folder => folder.Kind == SolutionFolderKind).Take(ChangeFolderLimit))
      {
          // Only articles updated strictly after sinceUtc count.
          foreach (var values in FetchRowsById(owner, executionOptions, SolutionFolderArticlesEndpoint, ArticleColumns, solutionFolder.Id).
                                   Where(values => ToUtc(values[3]) > sinceUtc))
          {
              var updated = ToUtc(values[3]);
              latest = updated > latest ? updated : latest;

              folders.Add(solutionFolder.Path);

              var articleId = ToText(values[0]);

              // ReferenceEquals requires the article node's parent to be this exact solution
              // folder instance, so an article with the same id under another folder is not
              // marked.
              foreach (var article in listedFolders.Where(folder => folder.Kind == ArticleKind && ReferenceEquals(folder.Parent, solutionFolder) && folder.Id == articleId))
              {
                  folders.Add(article.Path);
              }
          }
      }

      return (folders, latest);
  }

  /// <summary>
  /// Tickets modified since the given moment, newest first; the common code for
  /// listing and delta detection.
  /// </summary>
  private IEnumerable<object[]> FetchTicketsUpdatedSince(GlobalState owner,
                                                         ExecutionOptions executionOptions,
                                                         DateTime sinceUtc)
  {
      // OrderByDescending sorts the whole filtered set before any Take in the caller, so the cap
      // keeps the newest rows.
      return Fetch(owner, executionOptions, TicketsEndpoint, TicketColumns, null, [(UpdatedSinceField, sinceUtc)], null, true, null).
             Where(IsNotDeletedOrSpam).
             OrderByDescending(values => ToUtc(values[3]));
  }

  private List<object[]> FetchRowsById(GlobalState owner,
                                       ExecutionOptions executionOptions,
                                       string endPoint,
                                       string[] attributes,
                                       string id)
  {
      // The id text is parsed by ParseIdentifier and sent as the IdField filter. The result is a
      // List, so the rows are fetched once.
      return Fetch(owner, executionOptions, endPoint, attributes, null, [(IdField, ParseIdentifier(owner, executionOptions, id))], null, true, null);
  }

  private IEnumerable<FileTreeItem> ListFolderItems(GlobalState owner,
                                                    ExecutionOptions executionOptions,
                                                    string kind,
                                                    FileTreeNode parent)
  {
      // Row layout is the common columns followed by the kind's extras; ApplyItemProperties reads
      // the extras starting at CommonColumns.Length.
      string[] columns = [.. CommonColumns, .. ExtraColumnsByKind[kind]];

      return FetchRowsById(owner, executionOptions, EndpointByKind[kind], columns, parent.Id).
          Where(values => ToText(values[0]) != null).
          Select(values =>
          {
              // Common positions: 0 is the id, 1 the name, 2 the size, 4 the creation time and 5
              // the update time.
              var updated = ToUtc(values[5]);

              // Rows without an id were dropped above, so a nameless attachment is named by its
              // id. Version is the update time in ticks, written in invariant digits, so it
              // changes whenever the update time does.
              var item = new FileTreeItem(ToText(values[1]) ?? ToText(values[0]) ?? string.Empty, false, kind)
              {
                  Id = ToText(values[0]),
                  Size = ToSize(values[2]),
                  CreatedUtc = ToUtc(values[4]),
                  ModifiedUtc = updated,
                  Version = updated.Ticks.ToString(CultureInfo.InvariantCulture)
              };

              ApplyItemProperties(item, kind, parent, values);

              return item;
          });
  }

  /// <summary>
  /// Standardized properties per attachment kind; the kind specific columns
  /// follow the common ones.
  /// </summary>
  private static void ApplyItemProperties(FileTreeItem item, string kind, FileTreeNode parent, object[] values)
  {
      // Index of the first kind-specific column.
      var extras = CommonColumns.Length;

      // Column 6 of the common columns is the MIME type for every kind.
      item.Set("System.MIMEType", ToText(values[6]));

      switch (kind)
      {
          // Ticket extras, in order: subject, status, priority, due date, group and agent. A
          // missing subject falls back to the ticket node's Tag.
          case TicketAttachmentKind:
              // The ticket is the parent; its subject the parent's name.
              var priority = MapTicketPriority(ToText(values[extras + 2]));

              item.Set("Draritix.Drive.ParentType", "Ticket").
                  Set("Draritix.Drive.ParentCode", parent.Id).
                  Set("Draritix.Drive.ParentName", ToText(values[extras]) ?? parent.Item.Tag as string).
                  Set("System.ContentStatus", MapTicketStatus(ToText(values[extras + 1]))).
                  Set("System.Priority", DocumentProperties.MapPriority(priority)).
                  SetDate("Draritix.Drive.DueDate", ToUtc(values[extras + 3]));

              // Only an urgent priority is repeated in the extra text; other levels are carried by
              // System.Priority alone.
              if (string.Equals(priority, "Urgent", StringComparison.Ordinal))
              {
                  AppendExtraProperty(item, "Priority", priority);
              }

              AppendExtraProperty(item, "Group", ToText(values[extras + 4]));
              AppendExtraProperty(item, "Agent", ToText(values[extras + 5]));
              break;

          case ConversationAttachmentKind:
              item.Set("Draritix.Drive.ParentType", "Ticket reply").
                  Set("Draritix.Drive.ParentCode", parent.Id).
                  Set("Draritix.Drive.ParentName", parent.Item.Tag as string);

              // Only a boolean true in the first extra column marks the item private; null or any
              // other value leaves access unset.
              if (values[extras] is bool deleted && deleted)
              {
                  item.Set("Draritix.Drive.Access", "private");
              }

              AppendExtraProperty(item, "User", ToText(values[extras + 1]));
              AppendExtraProperty(item, "Sender", ToText(values[extras + 2]));
              break;

          case ArticleAttachmentKind:
              // Article attachments take the article node's Name as parent name and set no
              // ParentCode. Their extras are keywords, status and agent.
              item.Set("Draritix.Drive.ParentType", ArticleKind).
                  Set("Draritix.Drive.ParentName", parent.Item.Name).
                  Set("System.Keywords", ToText(values[extras])).
                  Set("System.ContentStatus", MapArticleStatus(ToText(values[extras + 1])));
              AppendExtraProperty(item, "Agent", ToText(values[extras + 2]));
              break;
      }
  }

  /// <summary>
  /// Codes not listed, including null, pass through unchanged; "6" stays "6".
  /// </summary>
  private static string MapTicketStatus(string value) => value switch
  {
      "2" => "Open",
      "3" => "Pending",
      "4" => "Resolved",
      "5" => "Closed",
      _ => value
  };

  private static string MapArticleStatus(string value) => value switch
  {
      "1" => "Draft",
      "2" => "Published",
      _ => value
  };

  /// <summary>
  /// The mapped word feeds DocumentProperties.MapPriority and the urgent check. "4" becomes
  /// "Urgent", while an unknown code is passed on as is.
  /// </summary>
  private static string MapTicketPriority(string value) => value switch
  {
      "1" => "Low",
      "2" => "Medium",
      "3" => "High",
      "4" => "Urgent",
      _ => value
  };

  /// <summary>
  /// Blank values are skipped. Each call appends one line to the newline-separated extra text, so
  /// Group followed by Agent gives two lines in that order.
  /// </summary>
  private static void AppendExtraProperty(FileTreeItem item, string name, string value)
  {
      if (!string.IsNullOrWhiteSpace(value))
      {
          item.Properties.TryGetValue("Draritix.Drive.Extra", out string existing);

          item.Properties["Draritix.Drive.Extra"] = (existing == null ? string.Empty : existing + "\n") + DocumentProperties.ExtraLine(name, value);
      }
  }
  }
}
