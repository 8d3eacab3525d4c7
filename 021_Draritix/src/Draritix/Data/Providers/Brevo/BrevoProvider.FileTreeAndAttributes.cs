/*
 * Exposes Brevo CRM files as a three-level folder tree and adds Brevo-specific provider settings.
 * BrevoFileTreeSource works in three steps. The root lists a fixed set of entity types. An entity
 * type folder lists the distinct record keys found in the file rows for that entity. A record
 * folder lists the file rows whose key column matches the record. Reading a file first fetches its
 * details by ID, then downloads the returned fileUrl. Change detection scans file rows created
 * since a millisecond timestamp and maps each row's foreign keys back to folders that were already
 * listed.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.Swagger;
using Draritix.Data.Providers.Swagger.Http;

using Newtonsoft.Json.Linq;

using NSwag;

namespace Draritix.Data.Providers.Brevo;

public partial class BrevoProvider
  : SwaggerHttpProvider, IFileManagementProvider
{
  /// <summary>
  /// Retry settings for internal server errors: up to 5 tries, with the sleep starting at 1000 ms
  /// and capped at 5000 ms.
  /// </summary>
  internal class BrevoHttpWorkerConfig : HttpWorkerConfig
  {
    public override int DefaultInternalServerErrorMaxTries => 5;

    public override long DefaultInternalErrorSleepInitialMs => 1000;

    public override long DefaultInternalErrorSleepMaxMs => 5000;
  }

  /// <summary>
  /// Ignores all of its parameters and returns the AutomationKey member as it stands.
  /// </summary>
  private string GetAutomationKey (
       GlobalState owner
     , ExecutionOptions executionOptions
     , SqlExecutionStep _sqlExecutionStep
     )
  {
    return AutomationKey;
  }

  /// <summary>
  /// Stores the value in AutomationKey without checking it; the other parameters are ignored.
  /// </summary>
  private void SetAutomationKey (
       GlobalState owner
     , ExecutionOptions executionOptions
     , SqlExecutionStep _sqlExecutionStep
     , string value
     )
  {
    AutomationKey = value;
  }

  /// <summary>
  /// Immutable holder filled once by the constructor; the constructor's labelSingular argument is
  /// exposed as SingularLabel.
  /// </summary>
  private sealed class AttributeColumn
  {
    private readonly String name;
    private readonly String key;
    private readonly String label;
    private readonly Boolean isEnabled;
    private readonly String sourceSingularLabel;

    internal AttributeColumn (
         String name
       , String key
       , String label
       , Boolean isEnabled
       , String labelSingular
       )
    {
      this.name = name;
      this.key = key;
      this.label = label;
      this.isEnabled = isEnabled;
      sourceSingularLabel = labelSingular;
    }

    internal String Name => name;
    internal String Key => key;

    internal String Label => label;

    internal Boolean IsEnabled => isEnabled;

    internal String SingularLabel => sourceSingularLabel;

    /// <summary>
    /// Shows the name followed by the label in parentheses.
    /// </summary>
    public override String ToString ( ) => $"{Name} ({Label})";
  }

  /// <summary>
  /// Folder and file tree backed by the Brevo Files API (<c>GET /crm/files</c>): entity type, then
  /// record, then file. Reading a file downloads its <c>fileUrl</c>.
  /// </summary>
  private sealed class BrevoFileTreeSource
    : FileTreeSource
  {
    // Columns read from the files table.
    private static readonly string[] FileColumns = [ "id", "name", "size", "createdAt", "companyId", "dealId", "contactId", "authorId" ];

    // Entity types that carry files: folder name, API name and key column.
    private static readonly (string Tag, string ApiName, string IdColumn)[] EntityTypes =
      [ ("Companies", "companies", "companyId")
      , ("Deals", "deals", "dealId")
      , ("Contacts", "contacts", "contactId")
      ];

    /// <summary>
    /// ListChildren switches on these kinds, so an item created with one kind is expanded by the
    /// matching case there.
    /// </summary>
    private const string EntityTypeKind = "EntityType";
    private const string RecordKind = "Record";
    private const string FileKind = "File";

    /// <summary>
    /// Both FetchRecordRows and GetChangedFolders read this table with FileColumns, so row
    /// positions always follow the FileColumns order.
    /// </summary>
    private const string FilesTableName = "Brevo.Files.CrmFiles";

    // Only the first records get their display name looked up; the others are named by their ID.
    private const Int32 MaxRecordNameLookups = 100;
    /// <summary>
    /// Used for the HTTP calls: record-name lookups, file details and the download.
    /// </summary>
    private readonly BrevoProvider provider;

    public BrevoFileTreeSource (BrevoProvider provider)
      : base(provider, "Brevo")
    {
      this.provider = provider;
    }

    public override TimeSpan ChangeInterval => TimeSpan.FromMinutes(10d);

    public override IEnumerable<FileTreeItem> ListChildren (GlobalState owner, ExecutionOptions executionOptions, FileTreeNode folder)
    {
      // A null folder and a folder with a null Kind both land in the root case; File folders and
      // unknown kinds fall through to an empty result.
      switch (folder?.Kind)
        {
          case null:
            // Root: one folder per entity type that carries files.
            return EntityTypes.Select(t => new FileTreeItem(t.Tag, isFolder: true, kind: EntityTypeKind) { Id = t.ApiName });
          case EntityTypeKind:
            return ListEntityRecords(owner, executionOptions, folder);
          case RecordKind:
            // Record level: scan the files of the entity and keep the ones that belong to this record.
            String entity = folder.Parent?.Id ?? String.Empty;
            String recordId = folder.Id;

            // Example: "deals" maps to "dealId", which is index 5 in FileColumns.
            Int32 position = GetColumnIndex(entity);

            // The fetch already filters on entityIds, but rows are checked again with an ordinal
            // text comparison, so only rows whose own key column equals the folder Id are kept.
            return FetchRecordRows(owner, executionOptions, entity, recordId)
                  .Where(p => String.Equals(ToText(p[position]), recordId, StringComparison.Ordinal))
                  .Select(p => BuildFileItem(p, folder));
        }

      return Array.Empty<FileTreeItem>();
    }

    public override byte[] ReadContent (GlobalState owner, ExecutionOptions executionOptions, FileTreeNode file)
    {
      // The file Id is escaped into the path; a null Id becomes an empty segment.
      JObject details = provider.GetJsonObject(owner, executionOptions, "/crm/files/" + Uri.EscapeDataString(file.Id ?? String.Empty));
      String url = details?.Value<String>("fileUrl");

      // A missing or empty fileUrl fails with a ValidationException that names the file path
      // instead of attempting a download.
      if (String.IsNullOrEmpty(url))
        {
          throw new ValidationException(owner, executionOptions, "itgensib096", StringifyFormat.FormatSafe(TranslationsUtility.GetTranslationOfKeyWithDefault(owner, executionOptions, "fenladex_sib096_msg_par1", "'{0}' cannot be read: Brevo answered no download address for the file."), file.Path));
        }

      return provider.DownloadContent(owner, executionOptions, url);
    }

    /// <summary>
    /// Changes since the previous scan: the entity type folders and the record folders named by the
    /// touched file rows.
    /// </summary>
    public override (IReadOnlyCollection<String> Paths, DateTime AskedUtc)? GetChangedFolders (GlobalState owner, ExecutionOptions executionOptions, DateTime sinceUtc, IReadOnlyList<FileTreeNode> listedFolders)
    {
      // Paths that differ only in case are counted once.
      HashSet<String> affected = new HashSet<String>(StringComparer.OrdinalIgnoreCase);
      // Starts at sinceUtc and only moves forward to the latest createdAt seen, so with no rows
      // the returned time equals sinceUtc.
      DateTime newBaseline = sinceUtc;

      // The Files API filters on 'dateFrom', milliseconds: startup collection uses '0'.
      Int64 dateFrom = sinceUtc <= DateTime.MinValue.AddDays(1) ? 0 : new DateTimeOffset(sinceUtc).ToUnixTimeMilliseconds();

      // Example: a sinceUtc at or within a day of DateTime.MinValue sends dateFrom 0, which asks
      // for every file row.
      foreach (object[] values in this.Fetch(owner, executionOptions, FilesTableName, FileColumns, null, [ ("dateFrom", dateFrom) ], null))
        {
          // Index 3 is createdAt in FileColumns.
          DateTime fileUtc = ToUtc(values[3]);

          if (fileUtc > newBaseline)
            newBaseline = fileUtc;

          // Resolve the folders back from the foreign key, using the ordinal text form of the ID.
          foreach ((String tag, String entity, String column) in EntityTypes)
            {
              // Example: a row with companyId "12" marks the Companies folder and the record
              // folder with Id "12" under it.
              String recordId = ToText(values[Array.IndexOf(FileColumns, column)]);

              // Rows without a key for this entity type add nothing for it.
              if (String.IsNullOrEmpty(recordId))
                continue;

              // Only folders already present in listedFolders are reported; for a record not yet
              // listed, only its entity type folder is reported.
              foreach (FileTreeNode entityFolder in listedFolders.Where(p => p.Kind == EntityTypeKind && p.Id == entity))
                affected.Add(entityFolder.Path);

              foreach (FileTreeNode ownRecordFolder in listedFolders.Where(p => p.Kind == RecordKind && p.Parent?.Id == entity && String.Equals(p.Id, recordId, StringComparison.Ordinal)))
                affected.Add(ownRecordFolder.Path);
            }
        }

      // Always returns a tuple, never null, even when the set is empty.
      return (affected, newBaseline);
    }

    /// <summary>
    /// One folder per record of the entity type that has files, named after the record where known.
    /// </summary>
    private IEnumerable<FileTreeItem> ListEntityRecords (GlobalState owner, ExecutionOptions executionOptions, FileTreeNode folder)
    {
      GlobalState owner1 = owner;
      ExecutionOptions executionOptions1 = executionOptions;
      // A null Id becomes an empty entity, which GetColumnIndex maps to the contactId column.
      string entity = folder.Id ?? String.Empty;

      Int32 position = GetColumnIndex(entity);

      // Keeps the distinct non-empty keys in first-seen order. Example: keys "7", "7", "" and "9"
      // give ["7", "9"].
      List<String> ids = FetchRecordRows(owner1, executionOptions1, entity, null).Select(
                s => ToText(s[position])).OfType<String>().Where(t => t.Length > 0).Distinct(StringComparer.Ordinal).ToList();

      // The key list is built now, but the Select is deferred, so name lookups run each time the
      // result is enumerated.
      return ids.Select((u, v) => {
                   // Only the first MaxRecordNameLookups keys (indexes 0 to 99) trigger an HTTP
                   // lookup; the 101st key onward is shown by its key alone.
                   String title = v < MaxRecordNameLookups ? ResolveRecordName(owner1, executionOptions1, entity, u) : null;

                   // Example: title "Acme" and key "42" give "Acme (42)"; with no title the name
                   // is just "42". Tag keeps the title, or null, and BuildFileItem reads it back
                   // through folder.Item.Tag as the parent name.
                   return new FileTreeItem(String.IsNullOrWhiteSpace(title) ? u : $"{title} ({u})", isFolder: true, kind: RecordKind) { Id = u, Tag = title };
                 }
               );
    }

    /// <summary>
    /// All file rows of an entity type, or just the ones bound to the given record.
    /// </summary>
    private List<object[]> FetchRecordRows (GlobalState owner, ExecutionOptions executionOptions, string entity, string recordId)
    {
      // The entity filter is always sent; entityIds is added only when a record key is given.
      var filters = new List<ValueTuple<string, object>>
      {
          ("entity",    entity)
      };

      if (recordId is not null)
        filters.Add(("entityIds", recordId));

      return Fetch(owner, executionOptions, FilesTableName, FileColumns, null, filters, null);
    }

    private string ResolveRecordName (GlobalState owner, ExecutionOptions executionOptions, String entity, String recordId)
    {
      // The key is escaped before it is placed in the request path.
      String? relID = Uri.EscapeDataString(recordId);

      String? title;

      switch (entity)
        {
          // Companies take attributes.name; a null response or missing attributes object yields
          // null.
          case "companies":
            title = provider.GetJsonObject(owner, executionOptions, $"/companies/{relID}")?[ "attributes"] as JObject is { } token ? token.Value<String>("name") : null;

            break;

          // Deals take attributes.deal_name from the CRM deals endpoint.
          case "deals":
            title = provider.GetJsonObject(owner, executionOptions, $"/crm/deals/{relID}")?[ "attributes"] as JObject is {} value
                ? value.Value<String>("deal_name")
                : (String? )null;

            break;

          // Contacts are looked up by contact ID and take the top-level value named by
          // EmailColumn.
          case "contacts":
            title = provider.GetJsonObject(owner, executionOptions, $"/contacts/{relID}?identifierType=contact_id")?.Value<String>(EmailColumn);

            break;

          // An unknown entity returns null without sending a request.
          default:
            return null;
        }

      // Empty or whitespace-only names are turned into null, so callers fall back to the key.
      if (!String.IsNullOrWhiteSpace(title))
          return title;

      return null;
    }

    private static Int32 GetColumnIndex (String entity)
    {
      // An unmatched entity yields the default tuple, whose null Item3 makes IndexOf return -1.
      String column = EntityTypes.FirstOrDefault(t => t.Item2 == entity).Item3;

      Int32 position = Array.IndexOf(FileColumns, column);

      // Falls back to the contactId index (6) whenever the entity has no known column.
      return position >= 0 ? position : Array.IndexOf(FileColumns, "contactId");
    }

    /// <summary>
    /// Builds the file item from its scan row, labelled with its parent record and carrying the
    /// record and author keys as extra properties.
    /// </summary>
    private static FileTreeItem BuildFileItem (object[] values, FileTreeNode folder)
    {
      // Indexes 0, 2 and 3 are id, size and createdAt in FileColumns.
      String? fileId = ToText(values[0]);
      Int64 size = ToSize(values[2]);
      DateTime utc = ToUtc(values[3]);

      // The display name falls back to the file Id, then to an empty string. Version joins the Id
      // and size. Example: Id "abc" with size 2048 gives "abc-2048", so a change in size changes
      // the version.
      FileTreeItem item = new FileTreeItem(ToText(values[1]) ?? fileId ?? String.Empty, false, FileKind)
      {
          Id = fileId,
          Size = size,
          CreatedUtc = utc,
          ModifiedUtc = utc,
          Version = fileId + "-" + size.ToString(System.Globalization.CultureInfo.InvariantCulture)
      };

      String? parentName = folder.Item.Tag as String;

      String? parentEntity = folder.Parent?.Id;

      // Any parent entity other than the three known ones gives an empty parent type.
      String? parentType = parentEntity switch {
            "companies" => "Company", "deals" => "Deal", "contacts" => "Contact", _ => String.Empty
          };

      item.Set("Draritix.Drive.ParentType", parentType).Set("Draritix.Drive.ParentName", parentName);

      // RelationName is set only for files under a company record.
      if (parentEntity == "companies")
          item.Set("Draritix.Drive.RelationName", parentName);

      // The call order fixes the line order in Extra: author, company, deal, contact. Blank keys
      // are skipped.
      AddExtraProperty(item, "Author ID", ToText(values[7]));

      AddExtraProperty(item, "Company ID", ToText(values[4]));
      AddExtraProperty(item, "Deal ID", ToText(values[5]));
      AddExtraProperty(item, "Contact ID", ToText(values[6]));

      return item;
    }

    /// <summary>
    /// Adds one related key to the item's 'Extra' property.
    /// </summary>
    private static void AddExtraProperty (FileTreeItem item, string label, String value)
    {
      // A blank value leaves Extra unchanged.
      if (String.IsNullOrWhiteSpace(value))
          return;

      // An existing Extra value is kept, and the new line is appended after a newline.
      item.Properties.TryGetValue("Draritix.Drive.Extra", out String? current);

      item.Properties[ "Draritix.Drive.Extra"] = (current is null ? String.Empty : current + "\n") + DocumentProperties.ExtraLine(label, value);
    }
  }

  // Measured throughput per table and statement.
  private static class ThroughputCatalog
  {
    /// <summary>
    /// Each line is a tab-separated row that starts with a table or statement name; fields left
    /// empty between tabs carry no figure.
    /// </summary>
    internal static readonly StaticThroughputTable Entries = new StaticThroughputTable(
      new StaticThroughputFigures(126.0, 414000, 476, 496),
      "AddContactEvent\t\t\t\t938\n" +
      "AddContactToList\t\t\t\t563\n" +
      "Brevo.Account.SubscriptionAccount\t63.0\t974\t\t\n" +
      "Brevo.Companies.Companies\t\t364000\t\t\n" +
      "Brevo.Companies.CrmAttributesCompanies\t\t17200\t\t\n" +
      "Brevo.Contacts.AttributeValues\t\t248000\t\t\n" +
      "Brevo.Contacts.Attributes\t\t43000\t\t\n" +
      "Brevo.Contacts.ContactAdminUnsubscriptionsByEmail\t124.0\t\t\t\n" +
      "Brevo.Contacts.ContactClickStatisticsByEmail\t122.0\t\t\t\n" +
      "Brevo.Contacts.ContactComplaintStatisticsByEmail\t121.0\t\t\t\n" +
      "Brevo.Contacts.ContactDetailAdminUnsubscriptionsByEmail\t127.0\t\t\t\n" +
      "Brevo.Contacts.ContactDetailClickStatisticsByEmail\t124.0\t\t\t\n" +
      "Brevo.Contacts.ContactDetailComplaintStatisticsByEmail\t120.0\t\t\t\n" +
      "Brevo.Contacts.ContactDetailHardBounceStatisticsByEmail\t125.0\t\t\t\n" +
      "Brevo.Contacts.ContactDetailLinkClickStatisticsByEmail\t125.0\t\t\t\n" +
      "Brevo.Contacts.ContactDetailMessageSentStatisticsByEmail\t124.0\t\t\t\n" +
      "Brevo.Contacts.ContactDetailOpenStatisticsByEmail\t122.0\t\t\t\n" +
      "Brevo.Contacts.ContactDetailSoftBounceStatisticsByEmail\t124.0\t\t\t\n" +
      "Brevo.Contacts.ContactDetailTransactionAttributesByEmail\t123.0\t\t\t\n" +
      "Brevo.Contacts.ContactDetailUserUnsubscriptionsByEmail\t121.0\t\t\t\n" +
      "Brevo.Contacts.ContactHardBounceStatisticsByEmail\t123.0\t\t\t\n" +
      "Brevo.Contacts.ContactInfoByEmail\t139.0\t654\t\t\n" +
      "Brevo.Contacts.ContactLinkClicksByEmail\t119.0\t\t\t\n" +
      "Brevo.Contacts.ContactMessageSentStatisticsByEmail\t121.0\t\t\t\n" +
      "Brevo.Contacts.ContactOpenStatisticsByEmail\t113.0\t\t\t\n" +
      "Brevo.Contacts.ContactSoftBounceStatisticsByEmail\t121.0\t\t\t\n" +
      "Brevo.Contacts.ContactTransactionAttributesByEmail\t121.0\t\t\t\n" +
      "Brevo.Contacts.ContactUserUnsubscriptionsByEmail\t121.0\t\t\t\n" +
      "Brevo.Contacts.Contacts\t99.0\t1000\t\t\n" +
      "Brevo.Contacts.FolderById\t94.0\t809\t\t\n" +
      "Brevo.Contacts.Folders\t\t23000\t\t\n" +
      "Brevo.Contacts.ListById\t78.0\t965\t\t\n" +
      "Brevo.Contacts.ListCampaignStatisticsByListId\t82.0\t\t\t\n" +
      "Brevo.Contacts.Lists\t48.0\t77900\t\t\n" +
      "Brevo.Contacts.ListsByFolderId\t58.0\t49200\t\t\n" +
      "Brevo.Contacts.Segments\t\t23300\t\t\n" +
      "Brevo.Deals.CrmAttributesDeals\t\t10600\t\t\n" +
      "Brevo.Deals.CrmDeals\t62.0\t1170\t\t\n" +
      "Brevo.Deals.CrmPipelineDetails\t54.0\t1280\t\t\n" +
      "Brevo.Deals.PipelineStages\t\t9880\t\t\n" +
      "Brevo.Deals.Pipelines\t54.0\t1180\t\t\n" +
      "Brevo.Domains.Domains\t100.0\t785\t\t\n" +
      "Brevo.EmailCampaigns.AbTestCampaignResultById\t54.0\t1170\t\t\n" +
      "Brevo.EmailCampaigns.EmailCampaignById\t75.0\t1120\t\t\n" +
      "Brevo.EmailCampaigns.EmailCampaigns\t\t3070\t\t\n" +
      "Brevo.EmailCampaigns.SharedTemplateUrlByCampaignId\t59.0\t1260\t\t\n" +
      "Brevo.ExternalFeeds.ExternalFeeds\t66.0\t\t\t\n" +
      "Brevo.Files.CrmFiles\t66.0\t\t\t\n" +
      "Brevo.InboundParsing.InboundEmailEvents\t93.0\t\t\t\n" +
      "Brevo.Native.NATIVEPLATFORMSCALARREQUESTS\t\t\t\t496\n" +
      "Brevo.Notes.CrmNotes\t\t255000\t\t\n" +
      "Brevo.Process.BackgroundProcessById\t53.0\t1280\t\t\n" +
      "Brevo.Process.BackgroundProcesses\t\t67900\t\t\n" +
      "Brevo.Program.LoyaltyPrograms\t70.0\t\t\t\n" +
      "Brevo.SMSCampaigns.SmsCampaignById\t75.0\t843\t\t\n" +
      "Brevo.SMSCampaigns.SmsCampaigns\t75.0\t821\t\t\n" +
      "Brevo.SMSTemplates.SMSTemplates\t79.0\t\t\t\n" +
      "Brevo.Senders.IpAddresses\t86.0\t\t\t\n" +
      "Brevo.Senders.IpAddressesBySenderId\t105.0\t\t\t\n" +
      "Brevo.Senders.Senders\t89.0\t1610\t\t\n" +
      "Brevo.Tasks.CrmTasks\t64.0\t3160\t\t\n" +
      "Brevo.Tasks.CrmTasktypes\t\t8830\t\t\n" +
      "Brevo.TransactionalEmails.AggregatedSmtpReports\t85.0\t366\t\t\n" +
      "Brevo.TransactionalEmails.BlockedDomains\t56.0\t\t\t\n" +
      "Brevo.TransactionalEmails.EmailEvents\t\t65100\t\t\n" +
      "Brevo.TransactionalEmails.SmtpReports\t\t4090\t\t\n" +
      "Brevo.TransactionalEmails.SmtpTemplateById\t51.0\t1140\t\t\n" +
      "Brevo.TransactionalEmails.SmtpTemplates\t\t31800\t\t\n" +
      "Brevo.TransactionalEmails.TransacBlockedContacts\t55.0\t2960\t\t\n" +
      "Brevo.TransactionalEmails.TransacEmailsList_TransactionalEmailsTags\t95.0\t\t\t\n" +
      "Brevo.TransactionalSMS.SmsEvents\t\t96500\t\t\n" +
      "Brevo.TransactionalSMS.TransactionAggregatedSmsReports\t45.0\t1290\t\t\n" +
      "Brevo.TransactionalSMS.TransactionalSmsReports\t\t17100\t\t\n" +
      "Brevo.TransactionalWhatsApp.WhatsappEventReports\t62.0\t\t\t\n" +
      "Brevo.User.InvitedUsers\t82.0\t3550\t\t\n" +
      "Brevo.WhatsAppCampaigns.WhatsAppCampaigns\t122.0\t\t\t\n" +
      "Brevo.WhatsAppCampaigns.WhatsAppConfigurations\t67.0\t1480\t\t\n" +
      "Brevo.WhatsAppCampaigns.WhatsAppTemplates\t78.0\t\t\t\n" +
      "account\t126.0\t\t476\t\n" +
      "company\t177.0\t7290\t\t\n" +
      "company attributes\t\t9420\t\t\n" +
      "contact\t\t18900\t\t\n" +
      "contact attributes\t\t22000\t\t\n" +
      "deal\t168.0\t4680\t\t\n" +
      "deal attributes\t\t5860\t\t\n");
  }
}
