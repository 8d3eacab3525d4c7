/*
 * Turns Moneybird records into file-tree folders and files, and turns files dropped into a year
 * folder into new typeless documents with an attachment. A folder's "Kind" ancestor is matched
 * against the static DocumentKinds table, and the kind's table name is resolved to a
 * TableDescriptor and ObjectDefinition from the connection's metadata; most request helpers here
 * take that pair together. Listing works in two steps: GetRecordVersions asks the synchronization
 * endpoint for ids and versions within a year, then GetRecordsByIds fetches the full records in
 * batches. CreateRecordItem and CreateAttachmentItem shape records and attachments into
 * FileTreeItems, and writes go through UploadAttachment, which re-reads the record to find what
 * was added.
 */
using Discretion;
using Draritix.Basics;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

namespace Draritix.Data.Providers.Moneybird;

public partial class MoneybirdProvider
  : JsonProviderFromHttpWithOAuthBase,
    IFileManagementProvider,
    IFileManagementWebAddressProvider
{
  /// <summary>
  /// The administrations of Moneybird. Each contains its collections of kinds of documents.
  /// </summary>
  private sealed partial class DocumentFileTreeSource : FileTreeSource
  {
    /// <summary>
    /// Both conditions must hold: "sign_online" must read "true" in any letter case, and
    /// "accepted_at" must be present and non-empty. The estimates' " signed.pdf" variant in
    /// DocumentKinds takes this as its condition; it is the only variant there with one.
    /// </summary>
    private static bool IsSignedOnline(JsonObject record)
    {
      return string.Equals(JsonNodeHelpers.GetPropertyText(record, "sign_online"), "true", StringComparison.OrdinalIgnoreCase)
        && !string.IsNullOrEmpty(JsonNodeHelpers.GetPropertyText(record, "accepted_at"));
    }

    /// <summary>
    /// Creates a typeless document from a file added to its folder.
    /// </summary>
    private FileTreeItem CreateTypelessDocument(GlobalState globalState, ExecutionOptions executionOptions, FileTreeNode folder, string fileName, byte[] contents, string path)
    {
      // The partition holds the administration id, which every request path below starts with, so
      // nothing can be created without it.
      if (folder.Partition == null)
      {
        throw new DraritixSystemException(globalState, executionOptions, "itgenmbd036", $"The folder '{folder.Path}' belongs to no administration of Moneybird.");
      }

      DocumentKind documentKind = FindDocumentKind(globalState, executionOptions, folder);
      var resolved = ResolveDocumentKindObject(globalState, executionOptions, documentKind);
      TableDescriptor
        table = resolved.subject;
      ObjectDefinition
        definition = resolved.definition;

      // The folder's Id, or its Name when Id is null, must be a whole number; otherwise int.Parse
      // throws before any request is sent.
      int year = ParseYearOfNode(folder);

      DateTime today = DateTime.Today;
      // The document date stays inside the folder's year, so the new record is listed under that
      // year: the current year gets today, an earlier year gets its December 31, a later year gets
      // its January 1.
      DateTime date = today.Year == year ? today : today.Year > year ? new DateTime(year, 12, 31) : new DateTime(year, 1, 1);

      // For "scan.pdf" the reference becomes "scan"; for a name such as ".pdf", which leaves only
      // whitespace or nothing, the whole file name is used instead.
      string reference = System.IO.Path.GetFileNameWithoutExtension(fileName);

      var body =
        new JsonObject
        {
          ["typeless_document"] =
            new JsonObject
            {
              ["reference"] = string.IsNullOrWhiteSpace(reference) ? fileName : reference,
              ["date"]      = date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture)
            }
        };

      // Caching is switched off for this POST so the created record comes straight from Moneybird
      // and not from a stored response.
      JsonNode answer =
        provider.SendJsonRequest(globalState, executionOptions, null, "POST", "/" + Uri.EscapeDataString(folder.Partition) + table.Path + ".json",
          body, true, false, provider.GetDisabledCacheSettings(globalState, executionOptions), definition, null, null, folder.Partition, table.TableName + "-create");

      string
        id = JsonNodeHelpers.GetPropertyText(answer, "id") ?? throw NotFoundAfterChange(globalState, executionOptions, path);

      DraritixTrace.WriteLine(globalState, executionOptions, $"Created typeless document '{id}' in administration '{folder.Partition}' for '{path}'.", "itgenmbd039", LoggingLevel.Debug);

      // The create answer is passed as the record's state before the upload, so any attachments it
      // already lists are not mistaken for the uploaded file.
      FileTreeItem item = UploadAttachment(globalState, executionOptions, folder.Partition, documentKind, table, definition, id, answer as JsonObject, fileName, contents, path, out _);

      // Cached listings would otherwise still lack the new record until they expire.
      ForgetCachedResponses(globalState, executionOptions);

      return item;
    }

    /// <summary>
    /// Finds the new attachment by comparing attachment ids before and after the upload, because
    /// the upload request's own answer is discarded. The out record is the freshly read record,
    /// which includes the new attachment.
    /// </summary>
    private FileTreeItem UploadAttachment(GlobalState globalState, ExecutionOptions executionOptions, string administrationId, DocumentKind documentKind, TableDescriptor table, ObjectDefinition definition, string recordId, JsonObject before, string fileName, byte[] contents, string path, out JsonObject record)
    {
      string name = fileName;

      var known = new HashSet<string>(StringComparer.Ordinal);

      // With a null or attachment-less "before", known stays empty and every attachment of the
      // re-read record counts as new.
      if (before?["attachments"] is JsonArray previousAttachments)
      {
        known.UnionWith(previousAttachments.Select(node => JsonNodeHelpers.GetPropertyText(node, "id")).OfType<string>());
      }

      byte[]
        formData = MultipartFormData.Build(new List<MultipartFormDataPart> { MultipartFormDataPart.File("file", name, GetMimeType(name), contents) }, out var contentType);

      string
        recordPath = BuildRecordPath(administrationId, table, recordId);

      // The upload goes to the record path plus the kind's Endpoint, sent as multipart form data
      // with a single part named "file".
      provider.SendRequest(globalState, executionOptions, null, "POST", recordPath + documentKind.Endpoint + ".json", formData, contentType, true, false, provider.GetDisabledCacheSettings(globalState, executionOptions),
        definition, null, null, administrationId, out _, table.TableName + "-attachment-upload");

      record = GetRecord(globalState, executionOptions, administrationId, table, definition, recordId);

      var attachments = record["attachments"] as JsonArray ?? new JsonArray();

      // Only attachments with an id that was not known before the upload qualify; ids are compared
      // ordinally.
      var added =
        attachments.OfType<JsonObject>()
           .Where
           (
             attachment =>
             {
               string attachmentId = JsonNodeHelpers.GetPropertyText(attachment, "id");

               return attachmentId != null && !known.Contains(attachmentId);
             }
           )
           .ToList();

      // Prefers the last new attachment whose filename equals the uploaded name exactly; if
      // Moneybird renamed the file, the last new attachment of any name is taken; if nothing is
      // new, the change is reported as not found.
      var
        found = added.LastOrDefault(attachment => string.Equals(JsonNodeHelpers.GetPropertyText(attachment, "filename"), name, StringComparison.Ordinal))
          ?? added.LastOrDefault()
          ?? throw NotFoundAfterChange(globalState, executionOptions, path);

      DraritixTrace.WriteLine(globalState, executionOptions, $"Uploaded '{path}' as attachment '{(JsonNodeHelpers.GetPropertyText(found, "id"))}' of {table.TableName} '{recordId}' in administration '{administrationId}'.", "itgenmbd037", LoggingLevel.Info);

      // The result keeps the uploaded file name rather than the name Moneybird stored, and copies
      // identity, size, times and version from the item built from the server's attachment.
      FileTreeItem
        attachmentItem = CreateAttachmentItem(found, recordId),

        result =
          new FileTreeItem
            (name, false, AttachmentKind)
          {
            Id = attachmentItem.Id,
            Tag = attachmentItem.Tag,
            Size = attachmentItem.Size,
            CreatedUtc = attachmentItem.CreatedUtc,
            ModifiedUtc = attachmentItem.ModifiedUtc,
            Version = attachmentItem.Version
          };

      // Properties are copied one by one, so the MIME type set by CreateAttachmentItem carries
      // over to the result.
      foreach (var property in attachmentItem.Properties)
      {
        result.Properties[property.Key] = property.Value;
      }

      return result;
    }

    /// <summary>
    /// The ids of every record of a kind of document within a year, with its version.
    /// </summary>
    private Dictionary<string, long?> GetRecordVersions(GlobalState globalState, ExecutionOptions executionOptions, string administrationId, DocumentKind documentKind, TableDescriptor table, ObjectDefinition definition, int year, CacheSettings cacheSettings)
    {
      // A non-empty HelpText of the table is put in front of each filter, separated by a comma.
      string prefix = string.IsNullOrEmpty(table.HelpText) ? string.Empty : table.HelpText + ",";

      // The year is padded to four digits; year 5 yields "period:00050101..00051231", covering the
      // whole calendar year.
      var filters = new List<string> { prefix + $"period:{year.ToString("D4", CultureInfo.InvariantCulture)}0101..{year.ToString("D4", CultureInfo.InvariantCulture)}1231" };

      // Nested kinds get a second request filtered on draft state; its entries merge into the same
      // dictionary, so an id listed twice keeps the version from the later request.
      if (documentKind.IsNested)
      {
        filters.Add("state:draft");
      }

      var versions = new Dictionary<string, long?>(StringComparer.Ordinal);

      try
      {
        foreach (string filter in filters)
        {
          var answer = provider.SendJsonRequest(globalState, executionOptions, null, "GET", (string)$"/{Uri.EscapeDataString(administrationId)}{table.Path}/synchronization.json?filter={Uri.EscapeDataString(filter)}", null, false, true, cacheSettings, definition, null, null, administrationId, table.TableName + "-ids") as JsonArray ?? new JsonArray();

          foreach (JsonObject entry in answer.OfType<JsonObject>())
          {
            string
              id = JsonNodeHelpers.GetPropertyText(entry, "id");

            if (id != null)
            {
              // A version that is missing or not an integer is stored as null, while the id is
              // still kept.
              versions[id] = long.TryParse(JsonNodeHelpers.GetPropertyText(entry, "version"), NumberStyles.Integer, CultureInfo.InvariantCulture, out long version) ? version : null;
            }
          }
        }
      }
      catch (Exception e) when (MoneybirdProvider.IsFatalError(e, table))
      {
        // A token of Moneybird without the right scope may not be able to list the records at all.
        // The folder then shows no records.

        DraritixTrace.WriteLine(globalState, executionOptions, $"Moneybird refused the list of {table.TableName} in administration '{administrationId}', which needs one of the scopes '{table.Scopes}'; the folder stays empty: {e.Message}", "itgenmbd040", LoggingLevel.Debug);

        // Returns null rather than an empty dictionary, so callers must tell "no access" apart
        // from "no records". Other exceptions pass through.
        return null;
      }

      return versions;
    }

    /// <summary>
    /// The full records of a kind of document, keyed by their id.
    ///
    /// The records are requested in batches,
    /// so far less round trips of HTTP are needed than per record apart.
    /// </summary>
    private Dictionary<string, JsonObject> GetRecordsByIds(GlobalState globalState, ExecutionOptions executionOptions, string administrationId, TableDescriptor table, ObjectDefinition definition, IReadOnlyList<string> ids, CacheSettings cacheSettings)
    {
      var records = new Dictionary<string, JsonObject>(StringComparer.Ordinal);

      // Ids are sent 100 per POST; 250 ids take three requests of 100, 100 and 50, and an empty
      // list sends none and returns an empty dictionary.
      for (int offset = 0; offset < ids.Count; offset += 100)
      {
        var batch = new JsonArray();

        foreach (string id in ids.Skip(offset).Take(100))
        {
          batch.Add(id);
        }

        var answer = provider.SendJsonRequest(globalState, executionOptions, null, "POST", "/" + Uri.EscapeDataString(administrationId) + table.Path + "/synchronization.json", new JsonObject{["ids"] = batch}, false, true, cacheSettings, definition, null, null, administrationId, table.TableName + "-records") as JsonArray ?? new JsonArray();

        // ToList takes a snapshot first, because each record is removed from the answer array
        // inside this loop.
        foreach (JsonObject record in answer.OfType<JsonObject>().ToList())
        {
          string
            id = JsonNodeHelpers.GetPropertyText(record, "id");

          if (id != null)
          {
            // A JsonNode can have only one parent, so each record is detached from the answer
            // array before being kept; otherwise adding it to another JSON tree later would throw.
            // A record without an id is skipped, and a repeated id keeps the last record.
            record.Parent?.AsArray().Remove(record);
            records[id] = record;
          }
        }
      }

      return records;
    }

    /// <summary>
    /// Reads a single record with caching disabled, so callers such as UploadAttachment see the
    /// state right after a change.
    /// </summary>
    private JsonObject GetRecord(GlobalState globalState, ExecutionOptions executionOptions, string administrationId, TableDescriptor table, ObjectDefinition definition, string recordId)
    {
      var record =
        provider.SendJsonRequest(globalState, executionOptions, null, "GET", BuildRecordPath(administrationId, table, recordId) + ".json", null, false, true,
          provider.GetDisabledCacheSettings(globalState, executionOptions), definition, null, null, administrationId, table.TableName + "-record") as JsonObject;

      // An answer that is not a JSON object, including no answer at all, is treated as an error,
      // not as an empty record.
      if (record == null)
      {
        throw new DraritixSystemException(globalState, executionOptions, "itgenmbd041", $"Moneybird answered no record for {table.TableName} '{recordId}' in administration '{administrationId}'.");
      }

      return record;
    }

    private DocumentKind FindDocumentKind(GlobalState globalState, ExecutionOptions executionOptions, FileTreeNode node)
    {
      // The id of the nearest "Kind" ancestor names the kind and is compared ordinally, so letter
      // case must match exactly; a node with no such ancestor falls through to the error below.
      var folderName = node.Ancestor("Kind")?.Id;

      var documentKind = DocumentKinds.FirstOrDefault(kind => string.Equals(kind.Kind, folderName, StringComparison.Ordinal));

      if (documentKind == null)
      {
        throw new DraritixSystemException(globalState, executionOptions, "itgenmbd036", "The path '" + node.Path + "' does not belong to a kind of document of Moneybird.");
      }

      return documentKind;
    }

    private (TableDescriptor subject, ObjectDefinition definition) ResolveDocumentKindObject(GlobalState globalState, ExecutionOptions executionOptions, DocumentKind documentKind)
    {
      return ResolveTableObject(globalState, executionOptions, documentKind.TableName);
    }

    private (TableDescriptor subject, ObjectDefinition definition) ResolveTableObject(GlobalState globalState, ExecutionOptions executionOptions, string tableName)
    {
      ObjectDefinition
        definition = provider.GetDataContainerMetadata(globalState, executionOptions, null).GetObjectDefinitionByName(globalState, executionOptions, null, tableName);

      // The definition must exist and carry a TableDescriptor in its Tag; a missing definition
      // fails the same way as a wrong Tag.
      if (!(definition?.Tag is TableDescriptor table))
      {
        throw new DraritixSystemException(globalState, executionOptions, "itgenmbd036", $"The table '{tableName}' of Draritix Drive is not known to this connection to Moneybird.");
      }

      return (table, definition);
    }

    private static string BuildRecordPath(string administrationId, TableDescriptor table, string recordId)
    {
      // Both the administration id and the record id are URL-escaped; table.Path is inserted as it
      // stands and so must already begin with its own slash.
      return $"/{Uri.EscapeDataString(administrationId)}{table.Path}/{Uri.EscapeDataString(recordId)}";
    }

    private static int ParseYearOfNode(FileTreeNode node)
    {
      return int.Parse(node.Id ?? node.Name, NumberStyles.Integer, CultureInfo.InvariantCulture);
    }

    private static DateTime? GetRecordDate(DocumentKind documentKind, JsonObject record)
    {
      // The kind's Label names the record property that holds its date, parsed only in exact
      // yyyy-MM-dd form.
      string text = JsonNodeHelpers.GetPropertyText(record, documentKind.Label);

      if (text != null
        && DateTime.TryParseExact(text, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime
          date))
      {
        return date;
      }

      DateTime
        created = FileTreeSource.ToUtc(JsonNodeHelpers.GetPropertyText(record, "created_at"));

      // Without a usable date property, the local calendar date of "created_at" is used;
      // DateTime.MinValue from ToUtc is treated as no creation time, which yields null.
      return created == DateTime.MinValue ? null : created.ToLocalTime().Date;
    }

    private static int GetRecordYear(DocumentKind documentKind, JsonObject record)
    {
      // A record with no date at all yields year 0, which matches no real year folder.
      return GetRecordDate(documentKind, record)?.Year ?? 0;
    }

    private static string GetRecordName(DocumentKind documentKind, JsonObject record)
    {
      // The kind's Path names the property holding the record's reference or number; it is
      // trimmed, and a blank one falls back to the record id, then to an empty string.
      string reference = JsonNodeHelpers.GetPropertyText(record, documentKind.Path);

      if (!string.IsNullOrWhiteSpace(reference))
      {
        return reference.Trim();
      }

      return JsonNodeHelpers.GetPropertyText(record, "id") ?? string.Empty;
    }

    private static string GetContactName(JsonObject record)
    {
      // A missing "contact", or one that is not a JSON object, gives no contact name.
      if (!(record["contact"] is JsonObject contact))
      {
        return null;
      }

      string
        companyName = JsonNodeHelpers.GetPropertyText(contact, "company_name");

      if (!string.IsNullOrWhiteSpace(companyName))
      {
        return companyName.Trim();
      }

      // Blank parts are dropped before joining, so a contact with only a last name gives just that
      // name without a leading space.
      string
        personName = string.Join(" ", new[] { JsonNodeHelpers.GetPropertyText(contact, "firstname"), JsonNodeHelpers.GetPropertyText(contact, "lastname") }.Where(part => !string.IsNullOrWhiteSpace(part))).Trim();

      return personName.Length == 0 ? null : personName;
    }

    private static FileTreeItem CreateRecordItem(DocumentKind documentKind, JsonObject record)
    {
      string
        recordName = GetRecordName(documentKind, record),
        contactName = GetContactName(record);

      // The contact name follows the record name after a space, and the whole is cut to 80
      // characters.
      string
        name = TruncateFileName(contactName == null ? recordName : recordName + " " + contactName);

      // An empty name falls back to the record id so the item always has a name; the full record
      // goes into Tag, and the record's "version" text becomes the item version.
      return
        new FileTreeItem
          (name.Length == 0 ? JsonNodeHelpers.GetPropertyText(record, "id") ?? string.Empty : name, true, "Record")
        {
          Id = JsonNodeHelpers.GetPropertyText(record, "id"),
          Tag = record,
          CreatedUtc = FileTreeSource.ToUtc(JsonNodeHelpers.GetPropertyText(record, "created_at")),
          ModifiedUtc = FileTreeSource.ToUtc(JsonNodeHelpers.GetPropertyText(record, "updated_at")),
          Version = JsonNodeHelpers.GetPropertyText(record, "version")
        };
    }

    private static FileTreeItem CreateAttachmentItem(JsonObject attachment, string recordId)
    {
      string id = JsonNodeHelpers.GetPropertyText(attachment, "id");

      DateTime
        created = FileTreeSource.ToUtc(JsonNodeHelpers.GetPropertyText(attachment, "created_at")),
        updated = FileTreeSource.ToUtc(JsonNodeHelpers.GetPropertyText(attachment, "updated_at"));

      // The name falls back from "filename" to the attachment id to an empty string. The
      // attachment id also serves as the version, so the version stays the same for as long as the
      // attachment keeps its id.
      return
        new FileTreeItem(JsonNodeHelpers.GetPropertyText(attachment, "filename") ?? id ?? string.Empty, false, AttachmentKind)
        {
          Id = id,
          Tag = new AttachmentRef(recordId, null),
          Size = FileTreeSource.ToSize(JsonNodeHelpers.GetPropertyText(attachment, "size")),
          CreatedUtc = created,
          ModifiedUtc = updated == DateTime.MinValue ? created : updated,
          Version = id
        }
        .Set("System.MIMEType", JsonNodeHelpers.GetPropertyText(attachment, "content_type"));
    }

    private static string TruncateFileName(string name)
    {
      string trimmed = name.Trim();

      // Trailing whitespace left by the cut is removed, so the result can be shorter than 80
      // characters: an 85-character name with a space as its 80th character becomes 79 characters
      // long.
      return trimmed.Length > 80 ? trimmed.Substring(0, 80).TrimEnd() : trimmed;
    }

    private static string GetMimeType(string fileName)
    {
      // The extension is lower-cased first, so ".PDF" also maps to application/pdf; a missing or
      // unlisted extension gives application/octet-stream.
      return System.IO.Path.GetExtension(fileName).ToLowerInvariant() switch
      {
        ".pdf" => "application/pdf",
        ".png" => "image/png",
        ".jpg" => "image/jpeg",
        ".jpeg" => "image/jpeg",
        ".gif" => "image/gif",
        ".xml" => "application/xml",
        ".txt" => "text/plain",

        _ => "application/octet-stream"
      };
    }

    /// <summary>
    /// Builds, but does not throw, the error for changing a file that Moneybird generates from its
    /// record, with the path put into the translated message.
    /// </summary>
    private static ValidationException CreateGeneratedFileError(GlobalState globalState, ExecutionOptions executionOptions, string path)
    {
      return
        new ValidationException
        (
          globalState, executionOptions, "itgenmbd032",
          StringifyFormat.FormatSafe(MoneybirdProvider.Translate(globalState, executionOptions, "fenladex_mbd_drive_generated_file_par1", "'{0}' cannot be changed: Moneybird generates the file from its record. Change the record in Moneybird, or add a file of another name as an attachment."), path)
        );
    }

    /// <summary>
    /// Builds, but does not throw, the error for changing a folder, since each folder level stands
    /// for something in Moneybird itself.
    /// </summary>
    private static ValidationException CreateFolderFixedError(GlobalState globalState, ExecutionOptions executionOptions, string path)
    {
      return
        new ValidationException
        (
          globalState, executionOptions, "itgenmbd033",
          StringifyFormat.FormatSafe(MoneybirdProvider.Translate(globalState, executionOptions, "fenladex_mbd_drive_folder_fixed_par1", "'{0}' cannot be changed: a folder is an administration, a kind of document, a year or a record of Moneybird. Change the record in Moneybird."), path)
        );
    }

    /// <summary>
    /// FindDocumentKind returns the first entry whose Kind matches, so the order of this array only
    /// matters if two entries share a Kind. Several kinds use the same "documents" table name.
    /// </summary>
    private static readonly DocumentKind[] DocumentKinds =
      new[]
      {
        new DocumentKind
        (
          "Sales Invoices", "Sales.SalesInvoices", "invoice_id", "invoice_date", true, "/attachments", "sales_invoices", false, "Sales Invoice",
          new AttachmentVariant[]
          {
            new AttachmentVariant(".pdf", "download_pdf", true, null),
            new AttachmentVariant(" packing slip.pdf", "download_packing_slip_pdf", false, null),
            new AttachmentVariant(".xml", "download_ubl", false, null)
          }
        ),

        new DocumentKind
        (
          "External Sales Invoices", "Sales.ExternalSalesInvoices", "reference", "date",
          false, "/attachment", "external_sales_invoices", false, "External Sales Invoice", Array.Empty<AttachmentVariant>()
        ),

        new DocumentKind
        (
          "Estimates", "Sales.Estimates", "estimate_id", "estimate_date", true, "/attachments", "estimates", false, "Estimate",
          new AttachmentVariant[]
          {
            new AttachmentVariant(".pdf", "download_pdf", true, null),
            new AttachmentVariant(" signed.pdf", "download_signed_pdf", false, IsSignedOnline)
          }
        ),

        new DocumentKind("Purchase Invoices", "Purchases.PurchaseInvoices", "reference", "date", false, "/attachments", "documents", false, "Purchase Invoice", Array.Empty<AttachmentVariant>()),
        new DocumentKind("Receipts", "Purchases.Receipts", "reference", "date", false, "/attachments", "documents", false, "Receipt", Array.Empty<AttachmentVariant>()),
        new DocumentKind("General Documents", "Purchases.GeneralDocuments", "reference", "date", false, "/attachments", "documents", false, "General Document", Array.Empty<AttachmentVariant>()),
        new DocumentKind("General Journal Documents", "Ledger.GeneralJournalDocuments", "reference", "date", false, "/attachments", "documents", false, "General Journal Document", Array.Empty<AttachmentVariant>()),
        new DocumentKind("Typeless Documents", "Purchases.TypelessDocuments", "reference", "date", false, "/attachments", "documents", true, "Typeless Document", Array.Empty<AttachmentVariant>())
      };
  }
}
