/*
 * Describes how the Webflow tables relate and supplies small helpers for building requests. It
 * holds static tables of parent/child key pairs, a glossary, the column names common to many
 * tables and the API paths that are scoped to one site. The nested RequestContext carries the
 * state of one operation on one object: the invocation, the object definition, the key filters and
 * the supplied column values. Handlers read values and keys through it, check which columns may
 * change, and send JSON requests through the provider. The paused flag reads and writes the same
 * UseSiteTokenEnabled property.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.Json.Nodes;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Webflow;

/// <summary>
/// Provider for Webflow.
///
/// Webflow offers a CMS, visual website development, hosting, and ecommerce in a single platform.
/// </summary>
/// <remarks>
/// Creation: 10-11-2026
/// Last revision with full review: 10-11-2026
/// Last revision with focus on realistic discretion: 05-12-2026
/// </remarks>

public partial class WebflowProvider : JsonProviderFromHttpWithOAuthBase
{
  /// <summary>
  /// Parent/child relations of the Webflow tables. Each entry: child schema, child table,
  /// foreign key columns on the child, parent schema, parent table, referenced key columns
  /// on the parent.
  /// </summary>
  private static readonly (string, string, string[], string, string, string[])[] ForeignKeyMappings =
  [
    ("Sites", "SiteLocales", new[] { "site_id" }, "Sites", "Sites", new[] { "id" }),
    ("Sites", "CustomDomains", new[] { "site_id" }, "Sites", "Sites", new[] { "id" }),
    ("Sites", "Webhooks", new[] { "site_id" }, "Sites", "Sites", new[] { "id" }),

    ("Pages", "Pages", new[] { "site_id" }, "Sites", "Sites", new[] { "id" }),
    ("Pages", "Pages", new[] { "collection_id" }, "Cms", "Collections", new[] { "id" }),

    ("Cms", "Collections", new[] { "site_id" }, "Sites", "Sites", new[] { "id" }),
    ("Cms", "CollectionFields", new[] { "collection_id" }, "Cms", "Collections", new[] { "id" }),
    (
      "Cms", "CollectionFieldOptions", new[] { "collection_id", "field_id" }, "Cms", "CollectionFields",
      new[] { "collection_id", "field_id" }),
    ("Cms", "CollectionItems", new[] { "collection_id" }, "Cms", "Collections", new[] { "id" }),
    ("Cms", "LiveCollectionItems", new[] { "collection_id" }, "Cms", "Collections", new[] { "id" }),

    ("Assets", "Assets", new[] { "site_id" }, "Sites", "Sites", new[] { "id" }),
    ("Assets", "Assets", new[] { "folder_id" }, "Assets", "AssetFolders", new[] { "id" }),
    ("Assets", "AssetFolders", new[] { "site_id" }, "Sites", "Sites", new[] { "id" }),
    ("Assets", "AssetFolders", new[] { "parent_folder" }, "Assets", "AssetFolders", new[] { "id" }),

    ("Forms", "Forms", new[] { "site_id" }, "Sites", "Sites", new[] { "id" }),
    ("Forms", "Forms", new[] { "page_id" }, "Pages", "Pages", new[] { "id" }),
    ("Forms", "FormFields", new[] { "form_id" }, "Forms", "Forms", new[] { "id" }),
    ("Forms", "FormSubmissions", new[] { "site_id" }, "Sites", "Sites", new[] { "id" }),
    (
      "Forms", "FormSubmissionValues", new[] { "form_submission_id" }, "Forms", "FormSubmissions",
      new[] { "id" }),

    ("Comments", "CommentThreads", new[] { "page_id" }, "Pages", "Pages", new[] { "id" }),

    ("Ecommerce", "ProductSkus", new[] { "product_id" }, "Ecommerce", "Products", new[] { "id" }),
    ("Ecommerce", "Products", new[] { "default_sku_id" }, "Ecommerce", "ProductSkus", new[] { "id" }),
    ("Ecommerce", "OrderLines", new[] { "order_id" }, "Ecommerce", "Orders", new[] { "id" }),
    ("Ecommerce", "OrderLines", new[] { "product_id" }, "Ecommerce", "Products", new[] { "id" }),
    ("Ecommerce", "OrderLines", new[] { "sku_id" }, "Ecommerce", "ProductSkus", new[] { "id" }),

    ("CustomCode", "CustomCodeBlocks", new[] { "script_id" }, "CustomCode", "RegisteredScripts", new[] { "id" }),
    ("CustomCode", "SiteCustomCodeScripts", new[] { "script_id" }, "CustomCode", "RegisteredScripts", new[] { "id" }),
  ];

  /// <summary>
  /// Glossary of Webflow terms. One entry per term.
  /// </summary>
  private static readonly ProviderGlossary Glossary = new ProviderGlossary(new ProviderGlossaryTerm[]
  {
    new ProviderGlossaryTerm(
      "Site",
      "One website built in Webflow, with its pages, CMS collections, assets, forms and settings, published to one or more domains.",
      "Nearly all data in Webflow belongs to a site, and the data of one site is not visible from " +
      "another. A site has a name, a short name used in its address below webflow.io, a time zone, " +
      "and the moments it was created, changed and last published. It sits in a workspace, " +
      "optionally in a folder there. A site can collect visitor data for analytics always, only " +
      "until a visitor opts out, or never. " +
      "The driver treats each site the token may see as a partition, and gives every row the id of " +
      "its site (table Sites.Sites)."),
    new ProviderGlossaryTerm(
      "Workspace",
      "The team space in which sites are kept, together with the people who may work on them.",
      "A workspace groups the sites of a person, team or agency and the people who work on them. " +
      "Sites can be ordered in folders within it. Some functions, such as the members of a site or " +
      "workspace and the activity logs, are only available on the Enterprise level. " +
      "A token issued through OAuth can see sites of several workspaces; a site token sees one site " +
      "of one workspace (columns workspace_id of Sites.Sites and workspace_ids of " +
      "Settings.TokenIntrospections)."),
    new ProviderGlossaryTerm(
      "Site Token",
      "A key made in the settings of one site that gives an application read or write access to that site, per scope.",
      "A site token is created in the site settings under the apps and integrations, and is bound to " +
      "the site it was made in. For each scope, such as the CMS, pages, assets or forms, it grants " +
      "no access, read access or read and write access. A request outside the scopes of the token is " +
      "refused with the missing scope named. Each token has its own limit of requests per minute. " +
      "Besides site tokens, Webflow offers OAuth for applications that act for a user over several " +
      "sites (tables Settings.TokenIntrospections and Settings.AuthorizedUsers)."),
    new ProviderGlossaryTerm(
      "Site Plan",
      "The paid or free level of a site, which sets limits such as the number of CMS items and the API requests per minute.",
      "What a site can do depends on its plan. A site without a paid plan holds at most 50 CMS " +
      "items, and adding one more is refused. The documented API limit is 60 requests per minute on " +
      "the smaller plans and 120 on the CMS, e-commerce and business plans, with a custom limit on " +
      "Enterprise, and a site can be published successfully once per minute. A number of functions " +
      "exist only on Enterprise."),
    new ProviderGlossaryTerm(
      "Publishing",
      "Making the current staged state of a site or of CMS items visible to visitors on the live site.",
      "Changes made in the Designer, the Editor or through the API are staged first and reach " +
      "visitors only after publishing. Publishing a site sends it to its custom domains, to its " +
      "address below webflow.io, or both; it is accepted at once and finished about a minute later. " +
      "CMS items can also be published one by one, but the items of a collection created after the " +
      "last publication of the site can only be published once the site has been published again. " +
      "The package webflow has publish_site and publish_items (columns last_published of " +
      "Sites.Sites and Cms.CollectionItems)."),
    new ProviderGlossaryTerm(
      "Staged and Live",
      "The two versions Webflow keeps of CMS content: staged is the working version, live is what visitors see.",
      "Every CMS item has a staged version, which holds all edits including drafts, and once " +
      "published a live version. The two differ until the next publication: a live item marked as " +
      "draft has staged changes that are not yet published. Reading the staged version shows the " +
      "work in progress; reading the live version shows the published site. " +
      "The driver offers both, with a table per collection in the schemas Collections and " +
      "LiveCollections (tables Cms.CollectionItems and Cms.LiveCollectionItems)."),
    new ProviderGlossaryTerm(
      "Page",
      "One page of a site, with its address, title, search engine and sharing texts, possibly in a folder or as a collection template.",
      "Pages are built in the Designer. A page has a title, a slug that forms its address, the path " +
      "it is published under, and texts for search engines and for sharing on social media. Pages " +
      "can be grouped in folders. A collection template page has no fixed content but shows one " +
      "item of a collection per address. A page can be a draft, left out of publications, or " +
      "archived, and has a version per locale (table Pages.Pages)."),
    new ProviderGlossaryTerm(
      "Collection",
      "A CMS content type, such as blog posts or team members, with its own fields and items.",
      "The CMS of Webflow stores structured content in collections. A collection has a plural and a " +
      "singular name and a slug, which is also the first part of the addresses of its items, and a " +
      "template page that shows each item. The driver gives every collection a table of its own, " +
      "named after its slug, with a column per field, besides the general item tables (tables " +
      "Cms.Collections and Cms.CollectionItems)."),
    new ProviderGlossaryTerm(
      "Collection Field",
      "One field of a collection, with a slug, a name and a type such as plain text, rich text, number, date, image, option or reference.",
      "The fields define what an item of a collection holds. Each field has a slug, which is its " +
      "key in the data of an item and cannot be changed through the API, a name shown to editors, a " +
      "type, whether a value is required and a help text. An option field offers a fixed set of " +
      "choices, each with an id that the item stores. Every collection also has the fields name and " +
      "slug of its items (tables Cms.CollectionFields and Cms.CollectionFieldOptions)."),
    new ProviderGlossaryTerm(
      "Collection Item",
      "One entry of a collection, such as a single blog post, with a value per field and a version per locale.",
      "An item has a name, a slug that forms its address, and the values of the fields of its " +
      "collection. Its id is the same in every locale, with a separate version per locale. An item " +
      "can be a draft, which leaves it out of the next publication, or archived, which keeps it " +
      "without publishing it. A new item whose slug is already taken gets a short suffix instead of " +
      "an error. The item records when it was created, changed and last published (tables " +
      "Cms.CollectionItems and Cms.LiveCollectionItems)."),
    new ProviderGlossaryTerm(
      "Reference Field",
      "A field that links an item to one item, or with a multi-reference to several items, of another collection.",
      "References are how collections relate in Webflow, for instance a blog post to its author or " +
      "a project to several categories. A reference field names the collection it points to, and " +
      "the item stores the id of the item referred to, or a list of ids for a multi-reference, so a " +
      "query joins the item to the items of that collection on their id (column " +
      "referenced_collection_id of Cms.CollectionFields)."),
    new ProviderGlossaryTerm(
      "Locale",
      "A language and region a site is offered in, such as nl-NL, with a primary locale and optional secondary ones.",
      "A site with localisation has one primary locale and can add secondary ones, each with a " +
      "language tag, a subdirectory in the address and a switch to turn it on. Pages and CMS items " +
      "then have a version per locale. A locale has two ids: one used by the site and pages, and one " +
      "used by the CMS; the driver shows an item in three locales as three rows with the same item " +
      "id (tables Sites.SiteLocales and Cms.CollectionItems, column cms_locale_id)."),
    new ProviderGlossaryTerm(
      "Asset",
      "A file uploaded to a site, such as an image or document, stored on the content delivery network of Webflow.",
      "Assets are the images, documents and other files a site uses. Each has a name, the original " +
      "file name, a type, a size, an address on the content delivery network and, for images, a text " +
      "describing it for visitors who cannot see it. Webflow makes responsive variants of images. " +
      "Assets can be ordered in folders, and fonts uploaded for the site are kept apart (tables " +
      "Assets.Assets, Assets.AssetFolders and Assets.CustomFonts)."),
    new ProviderGlossaryTerm(
      "Form",
      "A form on a page of a site through which visitors send data, such as a contact or sign-up form.",
      "A form is placed on a page in the Designer, with fields such as plain text, e-mail, phone, " +
      "number or check box. When the same form element is placed on several pages they share its " +
      "id. A form can send the visitor to another address after submitting and can send a " +
      "confirmation by e-mail (tables Forms.Forms and Forms.FormFields)."),
    new ProviderGlossaryTerm(
      "Form Submission",
      "One sending of a form by a visitor, with the moment, the locale and the value of each field.",
      "Every time a visitor submits a form, Webflow stores the submission with the values entered, " +
      "keyed on the names of the fields. Submissions can be read, and also passed on at once to " +
      "another system with a webhook on form submissions (tables Forms.FormSubmissions and " +
      "Forms.FormSubmissionValues)."),
    new ProviderGlossaryTerm(
      "Custom Domain",
      "A domain name of the customer, such as www.example.com, to which a site is published besides its webflow.io address.",
      "A site always has an address below webflow.io and can be connected to domains of its own. " +
      "Publishing can go to all of them or to a selection, and each domain records when the site was " +
      "last published to it (table Sites.CustomDomains)."),
    new ProviderGlossaryTerm(
      "Component",
      "A reusable piece of design, such as a header or a card, that is kept once and placed on many pages.",
      "Changing a component changes it everywhere it is used. Components are ordered in groups in " +
      "the Designer and can carry a description. A component from a shared library is read-only in " +
      "the site that uses it (table Components.Components)."),
    new ProviderGlossaryTerm(
      "Comment Thread",
      "A discussion left by collaborators on a spot of a page or a CMS item, which can be resolved when settled.",
      "Collaborators comment on a site while it is being built. A thread is tied to a page, " +
      "optionally to an item shown on a template page, to a locale and to a breakpoint such as main " +
      "or tablet. It records its author, the first comment and whether it is resolved (table " +
      "Comments.CommentThreads)."),
    new ProviderGlossaryTerm(
      "Custom Code",
      "Scripts added to a site or a page, in the header or the footer, beyond what the Designer builds.",
      "A script is first registered with the site, with a name and a version; a script hosted " +
      "elsewhere carries a hash that guards its integrity. A registered script is then applied to " +
      "the whole site or to one page, in the header or the footer, with a chosen version (tables " +
      "CustomCode.RegisteredScripts, CustomCode.SiteCustomCodeScripts and " +
      "CustomCode.CustomCodeBlocks)."),
    new ProviderGlossaryTerm(
      "Webhook",
      "An address that Webflow calls when an event occurs on a site, such as a form submission, a publication or a changed CMS item.",
      "A webhook names a trigger and the address to call. A webhook on form submissions can be " +
      "limited to one form by its name. Webflow records when each webhook was registered and last " +
      "sent (table Sites.Webhooks)."),
    new ProviderGlossaryTerm(
      "Product and SKU",
      "An item for sale in a Webflow shop, with one or more SKUs that each carry a price and variant options.",
      "A product describes what is sold, with a name, a description, whether it is shipped and a " +
      "tax category. The SKUs are the variants that can be bought, such as a size or colour, each " +
      "with its own code and a price in the smallest unit of the currency. Like CMS items, products " +
      "can be draft or archived, have a version per locale and record when they were last published " +
      "(tables Ecommerce.Products and Ecommerce.ProductSkus)."),
    new ProviderGlossaryTerm(
      "Order",
      "A purchase in a Webflow shop, with its customer, lines, amounts and a status from pending to fulfilled or refunded.",
      "An order has a short id, a customer, addresses, the payment processor used and the lines " +
      "bought. Its status is pending, unfulfilled, fulfilled, disputed, dispute-lost or refunded, " +
      "with the moment of each step. The order keeps what the customer paid and the net amount left " +
      "after the fee of the application (tables Ecommerce.Orders and Ecommerce.OrderLines)."),
  });

  /// <summary>
  /// Column names shared by many Webflow tables: the site and collection parent keys, the row id,
  /// the CMS locale id, the three timestamps and the archive and draft flags. Several of them also
  /// appear as keys in ForeignKeyMappings, so renaming one here without renaming it there would
  /// leave the two lists out of step.
  /// </summary>
  private static readonly string[] StandardColumnNames =
    [
      "site_id",
      "collection_id",
      "id",
      "cms_locale_id",
      "last_published", "last_updated", "created_on",
      "is_archived", "is_draft",
    ];

  /// <summary>
  /// One lock object for the whole type. Being static, it is shared by every WebflowProvider
  /// instance, not held once per provider.
  /// </summary>
  private static readonly object SyncLock = new object();

  /// <summary>
  /// Fixed creation moment of the driver. Built from year, month and day only, so it falls at
  /// midnight with DateTimeKind.Unspecified and carries no time zone.
  /// </summary>
  private static readonly DateTime DRIVER_CREATED_ON = new DateTime(2026, 11, 10);

  /// <summary>
  /// Fixed moment of the last full review of the driver. Like the creation moment, it is a date at
  /// midnight with unspecified kind.
  /// </summary>
  private static readonly DateTime DRIVER_LAST_FULL_REVIEW_ON = new DateTime(2026, 11, 10);

  /// <summary>
  /// Fixed moment of the last review with a focus on discretion. It has the same unspecified kind
  /// and midnight time as the two fields above.
  /// </summary>
  private static readonly DateTime DRIVER_LAST_DISCRETION_REVIEW_ON = new DateTime(2026, 12, 5);

  /// <summary>
  /// API paths of listings that belong to one site. The literal {site_id} holds the place of a site
  /// id, which has to be substituted before a path can be requested. The placeholder name matches
  /// the site_id column used throughout the mappings above.
  /// </summary>
  private static readonly string[] SiteEndpointTemplates =
    [
      "/sites/{site_id}/pages", "/sites/{site_id}/assets", "/sites/{site_id}/forms", "/sites/{site_id}/form_submissions",
    ];

  /// <summary>
  /// Reports whether processing is paused by returning UseSiteTokenEnabled. Pausing and that
  /// property are therefore one piece of state: SetPaused changes what the property returns, and
  /// setting the property changes what this method returns.
  /// </summary>
  private bool IsPaused(
    GlobalState globalData,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep)
  {
    // Nothing is computed from the invocation state or the step. The result depends only on the
    // current property value, so it is the same for every step until the property is set again.
    return UseSiteTokenEnabled;
  }

  /// <summary>
  /// Sets whether processing is paused.
  /// </summary>
  /// <param name="globalData">State of the invocation.</param>
  /// <param name="executionOptions">Options of the invocation.</param>
  /// <param name="sqlExecutionStep">Execution step.</param>
  /// <param name="value">New value.</param>
  private void SetPaused(
    GlobalState globalData,
    ExecutionOptions executionOptions,
    SqlExecutionStep sqlExecutionStep,
    bool value)
  {
    // Writes straight to UseSiteTokenEnabled. Any code that reads that property to decide how to
    // authenticate sees this new value too.
    UseSiteTokenEnabled = value;
  }

  /// <summary>
  /// Adds a name/value pair to a query string, escaping the value.
  /// </summary>
  private static void AppendQueryParameter(string name, string value, ref QueryStringBuilder query)
  {
    // The separator is added only when the builder already holds text, so the first pair gets no
    // leading '&'. No '?' is ever written here; the caller adds it when joining the path and the
    // query.
    if (query.builder.Length > 0)
    {
      // Example: with "limit=100" already present, appending ("offset", "0") first writes '&' and
      // then yields "limit=100&offset=0".
      query.builder.Append('&');
    }

    // Only the value is escaped; the name is appended as given. Names must therefore already be
    // valid in a query string.
    query.builder.Append(name);
    query.builder.Append('=');
    // The value goes through EscapeSegment, so reserved characters in user data cannot split it
    // into extra pairs. The query is passed by ref, so the append lands in the caller's builder
    // even when QueryStringBuilder is a value type.
    query.builder.Append(EscapeSegment(value));
  }

  /// <summary>
  /// Context of one request on a Webflow object, with access to its keys and values.
  /// </summary>
  private sealed class RequestContext
  {
    /// <summary>
    /// Stores each argument as given, with no null checks. Later calls decide for themselves how to
    /// treat a null Values or Keys.
    /// </summary>
    internal RequestContext(
      WebflowProvider provider,
      GlobalState globalData,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      object state,
      ObjectDefinition objectDefinition,
      QueryObject keys,
      ParameterList values,
      string partitionCode)
    {
      // The provider back-reference lets GetSiteId and SendJsonRequest reach instance methods from
      // inside this nested type.
      Provider = provider;
      GlobalData = globalData;
      ExecutionOptions = executionOptions;
      SqlExecutionStep = sqlExecutionStep;
      State = state;
      ObjectDefinition = objectDefinition;
      Keys = keys;
      Values = values;
      // The partition code is used only as the last fallback when GetSiteId resolves the site.
      PartitionCode = partitionCode;
    }

    internal WebflowProvider Provider { get; }

    internal GlobalState GlobalData { get; }

    internal ExecutionOptions ExecutionOptions { get; }

    internal SqlExecutionStep SqlExecutionStep { get; }

    internal object State { get; }

    internal ObjectDefinition ObjectDefinition { get; }

    /// <summary>
    /// The key filters of the operation. They are read with FindFilterValue using equality only, so
    /// other comparisons on a key column do not supply a key value.
    /// </summary>
    internal QueryObject Keys { get; }

    /// <summary>
    /// The column values supplied for a write. This may be null, and HasValue, GetValue and
    /// EnsureChangeable each treat null as "no values supplied".
    /// </summary>
    internal ParameterList Values { get; }

    internal string PartitionCode { get; }

    /// <summary>
    /// Tells whether a column was supplied at all, whatever its value. A column explicitly set to
    /// null or to an empty string still counts as present, while GetString would return null for
    /// it.
    /// </summary>
    internal bool HasValue(string columnName)
    {
      // Names are compared case-insensitively, so "Site_Id" matches "site_id". A null list yields
      // false instead of throwing.
      return Values is not null
        && Values.Any(parameter => string.Equals(parameter.Name, columnName, StringComparison.OrdinalIgnoreCase));
    }

    internal object GetValue(string columnName)
    {
      // The null-conditional operator returns null when no values were supplied. Otherwise the
      // lookup is left to GetValueOrDefault with the invocation state and options.
      return Values?.GetValueOrDefault(GlobalData, ExecutionOptions, columnName);
    }

    internal string GetString(string columnName)
    {
      // The value is converted with the invariant culture, so numbers and dates produce the same
      // text whatever the culture of the machine or user.
      string value = DataBasicUtility.ConvertToString(GlobalData, ExecutionOptions, GetValue(columnName), CultureInfo.InvariantCulture);

      // Both null and empty strings fall through to null. Callers can then chain lookups with ??
      // and a supplied empty string does not stop the fallback.
      if (!string.IsNullOrEmpty(value))
      {
        return value;
      }

      // Example: a column set to "" gives null here, so GetSiteId moves on to the key filter
      // instead of using an empty site id.
      return null;
    }

    internal string GetRequiredString(string columnName)
    {
      // A missing or empty value raises a ValidationException. Its translated message names the
      // column, which makes it an error about user input, not an internal failure.
      return GetString(columnName) ?? throw CreateValidationException("fenladex_wfl_column_required_par1", columnName);
    }

    internal string GetRequiredKeyValue(string columnName)
    {
      // Looks only for an equality filter on the column among the key filters of the operation.
      string value = FindFilterValue(GlobalData, ExecutionOptions, Keys, columnName, CompareOperator.Equals);

      // Only null is rejected. An empty string found as a key is returned as is, unlike GetString,
      // which turns empty text into null.
      if (value == null)
      {
        // A missing key raises a DraritixSystemException, not a ValidationException. It is
        // reported as an error of the driver with the object's CallSafeName, and no translation is
        // applied.
        throw new DraritixSystemException(GlobalData, ExecutionOptions, "itgenwfl321", $"No value for key column '{columnName}' of '{ObjectDefinition.CallSafeName}'.");
      }

      return value;
    }

    internal string GetKeyValue(string columnName)
    {
      // Same lookup as GetRequiredKeyValue, but a missing key gives null so the caller can fall
      // back to another source.
      return FindFilterValue(GlobalData, ExecutionOptions, Keys, columnName, CompareOperator.Equals);
    }

    internal string GetSiteId()
    {
      // The site id comes from the first source that yields one: the supplied site_id value, then
      // an equality key filter on site_id, then the provider resolving the site from the partition
      // code. Example: an insert that supplies site_id "a" uses "a" even inside the partition of
      // another site; only when both the value and the key are absent does the partition decide.
      return GetString("site_id") ?? GetKeyValue("site_id") ?? Provider.ResolveSiteId(GlobalData, ExecutionOptions, SqlExecutionStep, PartitionCode);
    }

    /// <summary>
    /// Builds the exception but does not throw it. Callers write "throw
    /// CreateValidationException(...)", which also lets it sit on the right side of ?? as in
    /// GetRequiredString.
    /// </summary>
    internal ValidationException CreateValidationException(string translationKey, params object[] arguments)
    {
      // The translation key is looked up first and the arguments are then placed into the
      // translated text with FormatSafe. Every validation error from this context carries the
      // fixed code itgenwfl322, whatever the message.
      return new ValidationException(GlobalData, ExecutionOptions, "itgenwfl322", StringifyFormat.FormatSafe(Translate(GlobalData, ExecutionOptions, translationKey), arguments));
    }

    internal JsonNode SendJsonRequest(string httpMethod, string path, JsonNode body)
    {
      // Forwards to the provider with the object definition, keys and values of this context, so a
      // handler passes only the method, path and body. The final argument is always null here.
      return Provider.SendJsonRequestWithDefaults(GlobalData, ExecutionOptions, SqlExecutionStep, httpMethod, path, body, ObjectDefinition, Keys, Values, null);
    }

    /// <summary>
    /// Guards a write so that only the listed columns may be supplied. The check runs before any
    /// request, so a rejected change sends nothing to Webflow.
    /// </summary>
    internal void EnsureChangeable(params string[] changeableColumns)
    {
      // The list is viewed as IEnumerable<Parameter> so the loop below can substitute an empty
      // sequence when it is null.
      IEnumerable<Parameter> parameters = Values;

      // With no values supplied, the loop has nothing to check and the method returns without
      // error.
      foreach (Parameter parameter in parameters ?? Enumerable.Empty<Parameter>())
      {
        // Names are matched case-insensitively against the allowed list. Each supplied column is
        // checked, including ones whose value is null.
        if (!changeableColumns.Contains(parameter.Name, StringComparer.OrdinalIgnoreCase))
        {
          // Stops at the first column that may not change. Example: with changeable ("name",
          // "slug") and supplied values name and is_draft, the error names is_draft and any
          // columns after it are not checked.
          throw CreateValidationException("fenladex_wfl_column_not_changeable_par1", parameter.Name);
        }
      }
    }
  }
}
