/*
 * Describes the Stripo tables to the rest of the provider and exposes Stripo content as a
 * browsable file tree. Static tables record which columns of one table refer to another, a link
 * kept apart with a note on why it is uncertain, the folder path columns with a note on their
 * uniqueness, and a glossary of Stripo terms. StripoFileAdapter builds the tree one level per
 * call: the root gives four sections, and email and template sections are filled from their folder
 * and item tables, hiding folders with nothing below them. Modules and transformers carry their
 * text inside the tree item, while email and template HTML is fetched only when a file is read.
 * StripoRequestContext holds the arguments of one change request and offers the parameter reading,
 * validation and endpoint call that such a request needs.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Numerics;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.Json.Serialization;

using App.Discretion;
using Draritix.Basics;
using Draritix.Configuration;
using Draritix.Data.Providers;
using Draritix.Data.Providers.FileManagement;
using Draritix.Data.Providers.OData;

using DataBasicUtility = Draritix.Basics.DataBasicUtility;


namespace Draritix.Data.Providers.Stripo;

/// <summary>
/// Retrieves information from Stripo.
/// </summary>
public partial class StripoProvider
  : JsonProviderFromHttpBase
  , IFileManagementProvider
  , IConnectionDataProvider
  , IDataProvider
  , DrabeDexProvider
  , IBasicProviderInfo
  , IDmlProvider
  , IFileManagementWebAddressProvider
{
  /// <summary>
  /// Each entry names a schema and table with the columns that refer out, then the schema, table
  /// and columns they point to. For example, folder_id of Emails.Emails points to folder_id of
  /// Emails.EmailFolders. The folder tables point to themselves through parent_folder_id.
  /// Emails.EmailTranslatedVersions has two entries, one for original_email_id and one for
  /// email_id, both pointing to Emails.Emails.
  /// </summary>
  private static readonly (string box, string item, string[] mine, string target, string parent, string[] key)[] ForeignKeySpecs = [("Emails", "Emails", new[] { "folder_id" }, "Emails", "EmailFolders", new[] { "folder_id" }),
    ("Emails", "EmailFolders", new[] { "parent_folder_id" }, "Emails", "EmailFolders", new[] { "folder_id" }),
    ("Emails", "EmailContents", new[] { "email_id" }, "Emails", "Emails", new[] { "email_id" }),
    ("Emails", "EmailCustomUtms", new[] { "email_id" }, "Emails", "Emails", new[] { "email_id" }),
    ("Emails", "EmailTranslatedVersions", new[] { "original_email_id" }, "Emails", "Emails", new[] { "email_id" }),
    ("Emails", "EmailTranslatedVersions", new[] { "email_id" }, "Emails", "Emails", new[] { "email_id" }),
    ("Templates", "Templates", new[] { "folder_id" }, "Templates", "TemplateFolders", new[] { "folder_id" }),
    ("Templates", "TemplateFolders", new[] { "parent_folder_id" }, "Templates", "TemplateFolders", new[] { "folder_id" }),
    ("Templates", "TemplateContents", new[] { "template_id" }, "Templates", "Templates", new[] { "template_id" }),
    ("Templates", "TemplateTranslatedVersions", new[] { "original_template_id" }, "Templates", "Templates", new[] { "template_id" }),
    ("Modules", "ModuleTags", new[] { "module_id" }, "Modules", "Modules", new[] { "module_id" }),
    ("Modules", "ModuleCategories", new[] { "module_id" }, "Modules", "Modules", new[] { "module_id" })];

  /// <summary>
  /// Holds the same shape as ForeignKeySpecs plus a note. The template_id link of
  /// Templates.TemplateTranslatedVersions is kept here instead of beside its email counterpart, and
  /// the note records why it is uncertain.
  /// </summary>
  private static readonly (string box, string item, string[] mine, string target, string parent, string[] key, string note)[] TextForeignKeySpecs = [("Templates", "TemplateTranslatedVersions", new[] { "template_id" }, "Templates", "Templates", new[] { "template_id" },
      "A translated version is a template of its own; whether Stripo lists it among the templates is not established.")];

  /// <summary>
  /// Names the tree_ref column of both folder tables, each with a note that records where its
  /// uniqueness rests.
  /// </summary>
  private static readonly (string box, string item, string parent, string name)[] FolderTreeRefs = [("Emails", "EmailFolders", "tree_ref", "The path of a folder is unique: it holds in every folder read from the test project on 2026-11-17; Stripo builds it from the ids of the folders above it and states no uniqueness."),
    ("Templates", "TemplateFolders", "tree_ref", "The path of a folder is unique: it holds in every folder read from the test project on 2026-11-17; Stripo builds it from the ids of the folders above it and states no uniqueness.")];

  /// <summary>
  /// Glossary terms, each with a name, a one-line definition and a longer explanation that names
  /// the tables and columns involved.
  /// </summary>
  private static readonly ProviderGlossary Glossary = new(
  [
    new ProviderGlossaryTerm("Project", "A container in Stripo for the emails, templates and settings of one brand, client or team, reached with its own API key.", "Stripo divides the work of an organisation into projects, which act as separate folders with their own settings: the name and logo, merge tags and special links that match the email service provider used, custom fonts, languages, link shortening and the members invited to it. An API key is generated on the settings page of one project and only gives access to that project; the project is written inside the key. The driver therefore reads exactly one project per connection, and features such as translations can be on in one project and off in another (table Account.TokenValidations)."),
    new ProviderGlossaryTerm("Organisation", "The Stripo customer that owns the projects and whose subscription sets the quotas for emails, templates, exports and timers.", "The organisation sits above the projects. Its plan decides how many emails and templates may exist together, how many exports may be made in a period and how many timers may be used, and extra capacity can be bought on top. Each quota has a count, a limit and, where it renews, the moment the count starts again. Because the quotas are shared by all projects, creating or copying an email in one project uses capacity that the others can no longer use (tables Account.OrganizationLimits and CodeValues.Quotas)."),
    new ProviderGlossaryTerm("Email", "A finished email message designed in Stripo, with a subject, preheader, HTML and CSS, ready to be exported and sent.", "An email is the message a company actually sends, usually through a separate email service provider. It has a name for use within the project, a subject line, a preheader, a language, links to edit and preview it, and its content as HTML and CSS, optionally with an AMP version. Stripo trims the subject and preheader and folds runs of white space into one space. New emails count against the quota of the organisation. Content is replaced by writing new HTML and CSS for the email, while name, subject and preheader are changed separately (tables Emails.Emails and Emails.EmailContents)."),
    new ProviderGlossaryTerm("Template", "A reusable design from which emails are made, kept apart from the emails themselves.", "Templates hold the layout and fixed content, such as header, footer and styling, that many emails share. They have the same parts as an email, apart from the tracking parameters, and also count against the quota of emails and templates. A template intended for generation through the API contains one or more generation areas into which content is placed. Templates and emails each have their own folders (tables Templates.Templates and Templates.TemplateContents)."),
    new ProviderGlossaryTerm("Folder", "A place in the tree of a project in which emails, or templates, are kept; the two kinds have separate trees.", "Folders can be nested, and each belongs either to the email tree or to the template tree. Emails and templates are created in a folder or at the top, and are moved or copied between folders later. Through the API a folder can be created but not renamed or removed. The driver returns each tree flattened, with the parent and depth of every folder (tables Emails.EmailFolders, Templates.TemplateFolders and CodeValues.FolderTypes)."),
    new ProviderGlossaryTerm("Module", "A saved building block of an email, such as a banner or product card, kept in the module library.", "Modules are pieces of layout that are made once and reused in many emails. A static module is placed as it is, for instance a separator or a banner. A dynamic module has smart properties, such as a title, image, link or price, whose values are filled in each time it is used, which makes it the building block for generated emails. A module saved as synchronised passes later changes on to every email that contains it. Modules carry tags and categories that help find them in the library (tables Modules.Modules, Modules.ModuleTags and Modules.ModuleCategories)."),
    new ProviderGlossaryTerm("Generation Area", "A marked, empty stripe of a template into which the API places modules when it generates an email.", "To generate emails through the API, a template keeps its fixed parts, such as the header and footer, and leaves one or more empty single-column stripes marked as generation areas, each with a name of its own choosing. Generating an email fills those areas with modules from the library, in the order and with the data the request gives, and saves the result as a new email in the project. The driver offers this as the function generate_email of the package stripo."),
    new ProviderGlossaryTerm("Data Source", "The data, such as products or articles, that fills the dynamic modules of a generated email.", "When an email is generated, the request carries data sources: lists of items whose values are mapped to the smart properties of dynamic modules, so that each item becomes, for instance, a product card. In the simple form the request lists modules from top to bottom with their data. In the advanced form the data is kept apart from the layout, and transformers and composers decide which modules are used and in which order."),
    new ProviderGlossaryTerm("SRT Transformer", "A saved set of rules that turns a data source into the sections of a generated email.", "An SRT transformer describes how the items of a data source map to sections of the email, with rules for a start, a repeatable part and a tail. Transformers are stored in the project under a name and are referred to by that name when an email is generated. Stripo offers no change of a transformer through the API: a new version is saved under the name after the old one has been removed (table Transformers.SrtTransformers)."),
    new ProviderGlossaryTerm("Subject and Preheader", "The subject line of an email and the short text that mail clients show after it in the inbox.", "Stripo calls the subject the title of an email or template. The preheader is the snippet that many mail clients show next to or below the subject, which helps a reader decide to open the message. Both are stored with the email or template. They can be changed for many emails at once, which Stripo carries out as a background operation (columns title and preheader of Emails.Emails and Templates.Templates)."),
    new ProviderGlossaryTerm("UTM Parameters", "Tracking parameters that Stripo adds to the links of an email, so analytics tools can tell where visits came from.", "An email can carry the standard UTM values for source, medium, campaign, content and term, plus custom parameters with a name and a value. Stripo adds them to the links in the email, so that a web analytics tool attributes a visit to the right campaign and message. Templates do not carry these parameters; they are set on the emails (tables Emails.Emails and Emails.EmailCustomUtms)."),
    new ProviderGlossaryTerm("MJML", "An open markup language for responsive email, which Stripo can turn into an email or template, or into plain HTML.", "MJML describes an email in a few high level tags, from which a compiler produces HTML that displays well in many mail clients. Stripo accepts MJML as an alternative to HTML and CSS when a new email or template is created, and can compile MJML into HTML without saving anything in the project (table Mjml.CompiledMjml)."),
    new ProviderGlossaryTerm("AMP", "An interactive version of an email, built with AMP for Email, shown by mail clients that support it.", "Besides the regular HTML, an email or template can hold AMP content, which lets the reader do things inside the message, such as browsing a carousel or filling in a form. Mail clients without AMP support show the regular HTML instead. A flag tells whether an email or template has AMP content, and an export can ask for the AMP version (column has_amp of Emails.Emails and Templates.Templates)."),
    new ProviderGlossaryTerm("Translated Version", "A copy of an email or template in another language, linked to the original, made with the translations feature.", "With translations switched on for a project, Stripo creates versions of an email or template in other languages. Each version is itself an email or template, with its own language, links and preview, and refers to the original. The texts to translate can be downloaded as JSON, edited or translated elsewhere, and applied again. While the feature is off, Stripo refuses these requests and the driver answers no rows (tables Emails.EmailTranslatedVersions and Templates.TemplateTranslatedVersions)."),
    new ProviderGlossaryTerm("Export", "Delivering an email as a ready HTML file or to an email service provider, which uses the export quota.", "Exporting is the step from design to sending: Stripo produces the final HTML, or hands the email to a connected email service provider such as eSputnik. Each export counts against the export quota of the organisation. Reading the HTML and CSS as edited does not, so the driver reads content without exporting and offers exports only as explicit functions of the package stripo, such as export_email_html and export_esputnik."),
    new ProviderGlossaryTerm("Quota", "A limit of the organisation on emails and templates together, on exports per period and on timers.", "Stripo meters three things. Emails and templates together count against one limit as they are created and copied. Exports count per period and start again at the renewal moment. Timers, the countdowns shown in emails, have a limit of their own. Extra capacity can be bought beside each quota, and for a time the quota of emails and templates may not be enforced (table Account.OrganizationLimits)."),
    new ProviderGlossaryTerm("Operation", "A background task of Stripo for changes to many emails or templates at once, such as copy, move or rename.", "Copying, moving and changing the name, subject or preheader of emails and templates run in the background. Stripo answers with an operation id, and the operation is in progress, completed or failed. Its result lists per id whether it was updated, copied, moved or failed, and why it failed, for example because the item was not found, is a draft, is a translated version or is open in the editor. A completed operation can still contain failed items (tables Operations.OperationsByOperationId and Operations.OperationResultsByOperationId)."),
    new ProviderGlossaryTerm("Editor", "The drag and drop environment of Stripo in which emails, templates and modules are designed.", "Most work in Stripo happens in its visual editor, where emails are built from structures, containers and blocks, either in the Stripo application or in the editor embedded as a plugin in another product. Each email and template has an address that opens it in the editor and one that shows a preview which can be shared. While an item is open in the editor, background operations may skip it (columns editor_url and preview_url of Emails.Emails and Templates.Templates).")
  ]);

  private static readonly object syncLock = new();

  private static readonly DateTime DRIVER_CREATED_ON          = new(2026, 11, 04);
  private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new(2026, 11, 04);
  private static readonly DateTime DRIVER_LAST_DISCRETION_REVIEW_ON = new(2026, 12, 05);


  /// <summary>
  /// Returns the provider's OperationTimeoutMs2 value, so whatever SetCursorValue last stored is
  /// read back here.
  /// </summary>
  private int GetCursorValue(
    GlobalState                  owner,
    ExecutionOptions             executionOptions,
    SqlExecutionStep             _sqlExecutionStep
  )
  {
    return OperationTimeoutMs2;
  }


  /// <summary>
  /// Stores the limit in OperationTimeoutMs2. That is the same provider field GetCursorValue
  /// returns, so the two share state across calls on this instance.
  /// </summary>
  private void SetCursorValue(
    GlobalState       owner,
    ExecutionOptions  executionOptions,
    SqlExecutionStep  _sqlExecutionStep,
    int               limit
  )
  {
    OperationTimeoutMs2 = limit;
  }


  /// <inheritdoc />
  private sealed class StripoFileAdapter : FileTreeSource
  {
    /// <summary>
    /// The kind strings are stamped on every FileTreeItem this adapter creates. ListChildren,
    /// ReadContent and GetWebAddress switch on them, so a kind added here must be handled in those
    /// switches or it lists nothing and reads as null.
    /// </summary>
    private const string emailsSectionKind = "EmailsSection";
    private const string templatesSectionKind = "TemplatesSection";
    private const string modulesSectionKind = "ModulesSection";
    private const string transformersSectionKind = "TransformersSection";
    private const string emailFolderKind = "EmailFolder";
    private const string templateFolderKind = "TemplateFolder";
    private const string emailKind = "Email";
    private const string templateKind = "Template";
    private const string moduleKind = "Module";
    private const string transformerKind = "Transformer";
    /// <summary>
    /// Fully qualified table names, passed to Fetch to read the rows behind the tree.
    /// </summary>
    private const string emailsTable = "Stripo.Emails.Emails";
    private const string emailFoldersTable = "Stripo.Emails.EmailFolders";
    private const string emailContentsTable = "Stripo.Emails.EmailContents";
    private const string templatesTable = "Stripo.Templates.Templates";
    private const string templateFoldersTable = "Stripo.Templates.TemplateFolders";
    private const string templateContentsTable = "Stripo.Templates.TemplateContents";
    private const string modulesTable = "Stripo.Modules.Modules";
    private const string srtTransformersTable = "Stripo.Transformers.SrtTransformers";

    /// <summary>
    /// Registers the adapter with the base tree source under the name "Stripo" and links it to its
    /// provider.
    /// </summary>
    public StripoFileAdapter(StripoProvider provider) : base(provider, "Stripo")
    {
    }

    /// <inheritdoc />
    public override TimeSpan ChangeInterval => TimeSpan.FromMinutes(10);

    /// <inheritdoc />
    public override IEnumerable<FileTreeItem> ListChildren(
      GlobalState       owner,
      ExecutionOptions  executionOptions,
      FileTreeNode?     folder
    )
    {
      // A null folder means the root of the tree; every other node is dispatched on the kind given
      // to it when it was listed.
      switch (folder?.Kind)
      {
        // The root is fixed: four section folders that need no request to Stripo.
        case null:
          return
          [
            new FileTreeItem("Emails", true, emailsSectionKind),
            new FileTreeItem("Templates", true, templatesSectionKind),
            new FileTreeItem("Modules", true, modulesSectionKind),
            new FileTreeItem("Transformers", true, transformersSectionKind)
          ];

        // A section lists its top level, which is the folders and items whose parent column gives
        // no number.
        case emailsSectionKind:
          return ListFolderContents(owner, executionOptions, true, null);

        // The node id is the folder_id text set in ListFolderContents. If it does not parse as a
        // number, ParseId gives null and the top level of the section is listed instead.
        case emailFolderKind:
          return ListFolderContents(owner, executionOptions, true, ParseId(folder.Id));

        case templatesSectionKind:
          return ListFolderContents(owner, executionOptions, false, null);

        case templateFolderKind:
          return ListFolderContents(owner, executionOptions, false, ParseId(folder.Id));

        // The module name becomes the file name, falling back to module_id and then to empty text.
        // The markup column becomes the file text held in the item.
        case modulesSectionKind:
          return Fetch(owner, executionOptions, modulesTable, ["module_id", "name", "markup"], null, null, null, true, null).Select(row => CreateTextItem(ToText(row[1]) ?? ToText(row[0]) ?? string.Empty, ".html", moduleKind, ToText(row[0]), ToText(row[2])));

        // Transformers have no separate id, so the name serves both as the file name and as the
        // id. The configuration column becomes the JSON text.
        case transformersSectionKind:
          return Fetch(owner, executionOptions, srtTransformersTable, ["name", "configuration"], null, null, null, true, null).Select(row => CreateTextItem(ToText(row[0]) ?? string.Empty, ".json", transformerKind, ToText(row[0]), ToText(row[1])));
      }

      // File kinds and unknown kinds have no children.
      return [];
    }

    /// <inheritdoc />
    public override byte[]? ReadContent(
      GlobalState       owner,
      ExecutionOptions  executionOptions,
      FileTreeNode      file
    )
    {
      // Content is chosen by the kind of the file node.
      switch (file.Kind)
      {
        case emailKind:
        case templateKind:
        {
          // Emails and templates share this path and differ only in the contents table and id
          // column they read.
          var isEmail = file.Kind == emailKind;

          // Fetches the html column filtered on the numeric id of the file, and only the first
          // matching row is used.
          var row = Fetch(owner, executionOptions, isEmail ? emailContentsTable : templateContentsTable, ["html"], null, null, [(isEmail ? "email_id" : "template_id", CompareOperator.Equals, (object?)ParseId(file.Id))], true, null).FirstOrDefault();

          // No matching row gives null, while a row whose html is null gives an empty byte array,
          // so a missing item can be told apart from empty content.
          if (row != null)
          {
            return Encoding.UTF8.GetBytes(ToText(row[0]) ?? string.Empty);
          }

          return null;
        }

        case moduleKind:
        case transformerKind:
          // Modules and transformers already carry the full text of the file.
          return Encoding.UTF8.GetBytes(file.Item.Tag as string ?? string.Empty);

        // Folders, sections and unknown kinds have no content.
        default:
          return null;
      }
    }

    /// <inheritdoc />
    public override string? GetWebAddress(
      GlobalState       owner,
      ExecutionOptions  executionOptions,
      FileTreeNode      node
    )
    {
      // For emails and templates, Tag holds editor_url as set in ListFolderContents. Modules and
      // transformers keep their text in Tag, so they are excluded to avoid returning file text as
      // an address.
      return node.Kind is emailKind or templateKind ? node.Item.Tag as string : null;
    }

    /// <summary>
    /// Both full tables of the kind are read on every call and then filtered by parentId, so each
    /// level of the tree reads all folders and all items again.
    /// </summary>
    private IEnumerable<FileTreeItem> ListFolderContents(
      GlobalState       owner,
      ExecutionOptions  executionOptions,
      bool              emails,
      long?             parentId
    )
    {
      // The folder columns are read by position: 0 folder_id, 1 name, 2 parent_folder_id.
      var folders = Fetch(owner, executionOptions, emails ? emailFoldersTable : templateFoldersTable, ["folder_id", "name", "parent_folder_id"], null, null, null, true, null);

      // The prefix forms the id column name, email_id or template_id.
      var prefix = emails ? "email" : "template";

      // The item columns are read by position: 0 id, 1 name, 2 folder_id, 3 created_time, 4
      // updated_time, 5 editor_url.
      var items = Fetch(owner, executionOptions, emails ? emailsTable : templatesTable, [prefix + "_id", "name", "folder_id", "created_time", "updated_time", "editor_url"], null, null, null, true, null);

      // The folders that hold an email or template, directly or in a folder below.
      var holding = CollectHoldingFolderIds(folders, items);

      // Keeps the folders whose parent equals parentId and that appear in holding. With a null
      // parentId, the lifted comparison matches folders whose parent is null or not a number. A
      // folder with no email or template anywhere below it is left out.
      var below =
        folders.Where(row => ParseId(ToText(row[2])) == parentId && ParseId(ToText(row[0])) is { } id && holding.Contains(id)).Select(row => new FileTreeItem(ToText(row[1]) ?? ToText(row[0]) ?? string.Empty, true, emails ? emailFolderKind : templateFolderKind) { Id = ToText(row[0])
        });

      // Files are the items whose folder_id equals parentId, each named with ".html" added.
      var files =
        items.Where(row => ParseId(ToText(row[2])) == parentId).Select(row => {
          // The Version is the tick count of updated_time, so any change of that time gives the
          // file a new version.
          var modified = ToUtc(row[4]);

          // Tag carries editor_url, which GetWebAddress returns.
          return new FileTreeItem((ToText(row[1]) ?? ToText(row[0]) ?? string.Empty) + ".html", false, emails ? emailKind : templateKind) { Id = ToText(row[0]), CreatedUtc = ToUtc(row[3]), ModifiedUtc = modified, Version = modified.Ticks.ToString(CultureInfo.InvariantCulture), Tag = ToText(row[5])
          };
        });

      // Folders come before files, and ToList runs both queries once, here.
      return below.Concat(files).ToList();
    }

    /// <summary>
    /// Parses an identifier as a number, or null when it is none.
    /// </summary>
    private static long? ParseId(string? text)
    {
      // NumberStyles.Integer accepts a leading sign and surrounding white space but no decimal
      // point. So " 42 " gives 42, while "4.2", empty text and null give null.
      return long.TryParse(text, NumberStyles.Integer, CultureInfo.InvariantCulture, out var id) ? id : null;
    }

    /// <summary>
    /// The folders that hold a file, in this kind, either directly or in a folder below.
    /// </summary>
    private static HashSet<long> CollectHoldingFolderIds(
      List<object[]>   folders,
      List<object[]>   items
    )
    {
      // Maps each folder id to its parent id; for a repeated folder id the last row wins.
      var parents = new Dictionary<long, long?>();

      foreach (var row in folders)
      {
        if (ParseId(ToText(row[0])) is { } id)
        {
          parents[id] = ParseId(ToText(row[2]));
        }
      }

      // Collects every folder that holds an item directly or through a folder below it.
      var holding = new HashSet<long>();

      // From the folder of each item, the loop walks upward through the parents and adds each
      // folder it passes.
      foreach (var row in items)
      {
        long? folderId = ParseId(ToText(row[2]));

        // The walk stops at the top or at a folder already in the set. That saves walking shared
        // ancestors twice and ends on a loop of parents. For example, an item in folder 7 under 3
        // adds 7 and then 3. A second item in folder 9 under 3 adds 9 and stops at 3. A folder_id
        // missing from the folder rows is still added, and its parent counts as none.
        while (folderId is { } id && holding.Add(id))
        {
          folderId = parents.TryGetValue(id, out var parent) ? parent : null;
        }
      }

      return holding;
    }

    /// <summary>
    /// A module or transformer, which carries its own text.
    /// </summary>
    private static FileTreeItem CreateTextItem(
      string  name,
      string  extension,
      string  kind,
      string? id,
      string? text
    )
    {
      // Modules and transformers are passed on with their own text, the same bytes as travel with the file.
      var content = text ?? string.Empty;
      // Size is the length of the UTF-8 bytes, not the number of characters.
      var bytes = Encoding.UTF8.GetBytes(content);

      using var hash = SHA256.Create();

      // Version is the first 8 bytes of the SHA-256 hash as 16 hex digits, so equal text always
      // gives an equal version. Tag keeps the text that ReadContent returns without another
      // request.
      return new FileTreeItem(name + extension, false, kind) { Id = id, Size = bytes.Length, Version = BitConverter.ToString(hash.ComputeHash(bytes), 0, 8).Replace("-", string.Empty), Tag = content };
    }
  }

  /// <summary>
  /// Bundles the arguments of one change request so that the helpers below read them without
  /// passing them along. The constructor's keys argument becomes Query, and its values argument
  /// becomes Parameters.
  /// </summary>
  private sealed class StripoRequestContext
  {
    private readonly StripoProvider provider;
    private readonly GlobalState globalState;
    private readonly ExecutionOptions executionOptions;
    private readonly SqlExecutionStep sqlStep;
    private readonly TableKind operation;
    private readonly ObjectDefinition definition;
    private readonly QueryObject query;
    private readonly ParameterList parameters;

    internal StripoRequestContext(
      StripoProvider    provider,
      GlobalState       globalState,
      ExecutionOptions  executionOptions,
      SqlExecutionStep  sqlExecutionStep,
      TableKind         operation,
      ObjectDefinition  definition,
      QueryObject       keys,
      ParameterList     values
    )
    {
      this.provider = provider;
      this.globalState = globalState;
      this.executionOptions = executionOptions;
      this.sqlStep = sqlExecutionStep;
      this.operation = operation;
      this.definition = definition;
      this.query = keys;
      this.parameters = values;
    }

    internal StripoProvider Provider => provider;

    internal GlobalState GlobalState => globalState;

    internal ExecutionOptions ExecutionOptions => executionOptions;

    internal SqlExecutionStep SqlStep => sqlStep;

    internal TableKind Operation => operation;

    internal ObjectDefinition Definition => definition;

    internal QueryObject Query => query;

    internal ParameterList Parameters => parameters;

    /// <summary>
    /// Whether a value is given for the column, matched case-insensitively.
    /// </summary>
    internal bool HasParameter(string columnName)
    {
      // A null parameter list counts as no value. A column given with empty text still counts as
      // given here, whereas GetParameterText treats it as absent.
      return Parameters is not null && Parameters.Any(parameter => string.Equals(parameter.Name, columnName, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// The value given for the column as text, or null when none or empty.
    /// </summary>
    internal string? GetParameterText(string columnName)
    {
      // The value is converted with the invariant culture, and empty text is turned into null, so
      // callers cannot tell empty from missing.
      var text = DataBasicUtility.ConvertToString(GlobalState, ExecutionOptions, Parameters?.GetValueOrDefault(GlobalState, ExecutionOptions, columnName), CultureInfo.InvariantCulture);

      if (!string.IsNullOrEmpty(text))
      {
        return text;
      }

      return null;
    }

    /// <summary>
    /// Reads a column as a whole number, or null when it is missing or empty.
    /// </summary>
    internal long? GetParameterId(string columnName)
    {
      var text = GetParameterText(columnName);

      if (text == null)
      {
        return null;
      }

      // NumberStyles.Float allows a sign, a decimal point and an exponent, so "1e3" gives 1000.
      // Group separators are not allowed, so "1,000" fails and raises the not-a-number validation
      // error naming the column.
      if (!decimal.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out var number))
      {
        throw CreateValidationError("fenladex_stp_column_not_a_number_par1", columnName);
      }

      // The cast to long truncates toward zero, so "12.9" gives 12. A value outside the range of
      // long throws an OverflowException instead of a validation error.
      return (long)number;
    }

    internal string GetRequiredText(string columnName)
    {
      // A missing or empty value raises the required-column validation error naming the column.
      return GetParameterText(columnName) ?? throw CreateValidationError("fenladex_stp_column_required_par1", columnName);
    }

    internal string GetKeyColumnValue(string columnName)
    {
      // The value comes from the filter of the query, not from the given parameters.
      var value = StripoProvider.GetFilterValue(GlobalState, ExecutionOptions, Query, columnName);

      if (value == null)
      {
        // A missing key value is raised as a system error naming the table, not as a validation
        // error.
        throw new DraritixSystemException(GlobalState, ExecutionOptions, "itgenstp316", $"No value for key column '{columnName}' of '{Definition.CallSafeName}'.", null, null, null, null, false, null, false, null, null, null, null, null, null, null, null, null);
      }

      return value;
    }

    internal ValidationException CreateValidationError(string messageCode, params object[] arguments)
    {
      // The message code is translated and then formatted with the arguments. The error is
      // returned, not thrown, so each caller writes the throw itself.
      return new ValidationException(GlobalState, ExecutionOptions, "itgenstp317", StringifyFormat.FormatSafe(StripoProvider.Translate(GlobalState, ExecutionOptions, messageCode), arguments), null, null, null, null, false, null, null, null, null, null, null, null, null, null, null, null, null, null);
    }

    internal JsonNode CallProviderEndpoint(string method, string url, JsonNode body)
    {
      // Sends the request with the definition, query and parameters of this request attached.
      return Provider.SendJsonRequestDefault(GlobalState, ExecutionOptions, SqlStep, method, url, body, Definition, Query, Parameters, null);
    }

    /// <summary>
    /// Refuses any given column outside the changeable ones.
    /// </summary>
    internal void CheckChangeableColumns(params string[] changeableColumns)
    {
      // Given columns are compared with the changeable names case-insensitively, and the first
      // outsider raises a validation error. A null parameter list passes unchecked, and an empty
      // changeable list refuses any given column. For example, with changeable columns "name" and
      // "title", a given "TITLE" passes and a given "folder_id" is refused.
      IEnumerable<Parameter> given = Parameters;

      foreach (var parameter in given ?? Enumerable.Empty<Parameter>())
      {
        if (!changeableColumns.Contains(parameter.Name, StringComparer.OrdinalIgnoreCase))
        {
          throw CreateValidationError("fenladex_stp_column_not_changeable_par1", parameter.Name);
        }
      }
    }
  }
}
