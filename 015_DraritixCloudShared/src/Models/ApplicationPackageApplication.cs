/*
 * Models the application section of an import package as a plain object that System.Text.Json
 * reads and writes. Each property maps to a camelCase JSON name through JsonPropertyName and
 * carries a JsonDocumentation attribute that declares its limits: required, length, pattern,
 * allowed values, example. Long texts have two forms: a JsonElement? that holds either a string or
 * an array of lines, and a sibling string ending in File that holds a path inside a ZIP package.
 * The class holds no logic, so none of these limits is enforced by the type itself.
 */
using Draritix.Basics;

using System.Collections.Generic;
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// Every member is an auto-property with a public setter, so after deserialization any field may be
/// null or default; the declared limits live only in the attributes.
/// </summary>
[JsonDocumentation(
    "The fields of the application. Text over several lines, such as startup SQL, is a string, an array of lines,"
        + " or in a ZIP package a file named by the field ending in File.",
    Title = "Application",
    AvailableSince = "27.1")]
public class ApplicationPackageApplication
{
    /// <summary>
    /// The property is nullable although the attribute marks it required with a minimum length of
    /// one. A package without "code" still deserializes here, leaving null, so readers of this
    /// object must not assume a value.
    /// </summary>
    [JsonDocumentation(
        "Code of the application, by which an import finds it in the organisation it acts for;"
            + " an import onto an application of another code is refused.",
        Required = true,
        Example = "valuta-tools",
        MinLength = 1,
        AvailableSince = "27.1")]
    [JsonPropertyName("code")]
    public string? Code { get; set; }

    /// <summary>
    /// The 250-character limit is declared only in the attribute; the setter accepts a string of
    /// any length.
    /// </summary>
    [JsonDocumentation(
        "Name of the application, at most 250 characters.",
        Example = "Valuta Tools",
        MaxLength = 250,
        AvailableSince = "27.1")]
    [JsonPropertyName("name")]
    public string? Name { get; set; }

    [JsonDocumentation(
        "Description of the application in Markdown, shown on its store page.",
        AvailableSince = "27.1")]
    [JsonPropertyName("description")]
    public string? Description { get; set; }

    [JsonDocumentation(
        "Prefix of the objects of the application, such as its tables and procedures in the app database.",
        Example = "vt",
        AvailableSince = "27.1")]
    [JsonPropertyName("prefix")]
    public string? Prefix { get; set; }

    [JsonDocumentation(
        "Copyright notice of the publisher.",
        AvailableSince = "27.1")]
    [JsonPropertyName("copyright")]
    public string? Copyright { get; set; }

    /// <summary>
    /// JsonElement? keeps whatever JSON shape arrives instead of forcing a string. For example "#
    /// Intro" arrives as a string element, while ["# Intro", "Text"] arrives as an array element
    /// that, joined by a line break, gives two lines. A missing property leaves null, which is the
    /// case where documentationFile is meant to be read. A consumer must check ValueKind before
    /// reading the element as text.
    /// </summary>
    [JsonDocumentation(
        "Documentation of the application. A string, or an array of strings joined by line breaks, so a diff"
            + " shows one changed line.",
        TextLines = true,
        ExclusiveWith = "documentationFile",
        AvailableSince = "27.1")]
    [JsonPropertyName("documentation")]
    public JsonElement? Documentation { get; set; }

    /// <summary>
    /// The path pattern rejects a leading slash, any backslash or colon, any "." or ".." segment,
    /// an empty segment from "//", and control characters; at least one character is needed. So
    /// "docs/application.md" passes, while "/docs/a.md", "../a.md", "docs//a.md" and "C:a.md" all
    /// fail, keeping the path relative inside the package.
    /// </summary>
    [JsonDocumentation(
        "Path of the documentation in the ZIP package. Only in a ZIP package; read when the field itself is"
            + " absent.",
        Example = "docs/application.md",
        Pattern = @"^(?![/])(?!.*[\\:])(?!.*(^|/)\.{1,2}(/|$))(?!.*//)[^\u0000-\u001F]+$",
        MaxLength = 400,
        AvailableSince = "27.1")]
    [JsonPropertyName("documentationFile")]
    public string? DocumentationFile { get; set; }

    /// <summary>
    /// Same two-form text as documentation, paired with startUpSqlFile; an array such as ["set x =
    /// 1", "set y = 2"] stands for two lines of SQL.
    /// </summary>
    [JsonDocumentation(
        "Startup SQL, run in the data context of every session of the application. A string, or an array of"
            + " strings joined by line breaks, so a diff shows one changed line.",
        TextLines = true,
        ExclusiveWith = "startUpSqlFile",
        AvailableSince = "27.1")]
    [JsonPropertyName("startUpSql")]
    public JsonElement? StartUpSql { get; set; }

    /// <summary>
    /// Uses the same relative-path pattern as documentationFile, so "sql/startup.sql" passes and
    /// "sql\startup.sql" fails on the backslash rule.
    /// </summary>
    [JsonDocumentation(
        "Path of the startup SQL in the ZIP package. Only in a ZIP package; read when the field itself is"
            + " absent.",
        Example = "sql/startup.sql",
        Pattern = @"^(?![/])(?!.*[\\:])(?!.*(^|/)\.{1,2}(/|$))(?!.*//)[^\u0000-\u001F]+$",
        MaxLength = 400,
        AvailableSince = "27.1")]
    [JsonPropertyName("startUpSqlFile")]
    public string? StartUpSqlFile { get; set; }

    /// <summary>
    /// Paired with managedStartUpSqlFile in the same way as startUpSql is paired with its file
    /// field.
    /// </summary>
    [JsonDocumentation(
        "Startup SQL managed by Draritix, run before the startup SQL of the publisher. A string, or an array of"
            + " strings joined by line breaks, so a diff shows one changed line.",
        TextLines = true,
        ExclusiveWith = "managedStartUpSqlFile",
        AvailableSince = "27.1")]
    [JsonPropertyName("managedStartUpSql")]
    public JsonElement? ManagedStartUpSql { get; set; }

    /// <summary>
    /// Same relative-path pattern and 400-character limit as the other file fields, but declares no
    /// example.
    /// </summary>
    [JsonDocumentation(
        "Path of the startup SQL managed by Draritix in the ZIP package. Only in a ZIP package; read when"
            + " the field itself is absent.",
        Pattern = @"^(?![/])(?!.*[\\:])(?!.*(^|/)\.{1,2}(/|$))(?!.*//)[^\u0000-\u001F]+$",
        MaxLength = 400,
        AvailableSince = "27.1")]
    [JsonPropertyName("managedStartUpSqlFile")]
    public string? ManagedStartUpSqlFile { get; set; }

    /// <summary>
    /// Paired with staffStartUpSqlFile; the same string-or-array rules apply as for the other
    /// startup SQL fields.
    /// </summary>
    [JsonDocumentation(
        "Startup SQL run only in sessions of Draritix staff. A string, or an array of strings joined by"
            + " line breaks, so a diff shows one changed line.",
        TextLines = true,
        ExclusiveWith = "staffStartUpSqlFile",
        AvailableSince = "27.1")]
    [JsonPropertyName("staffStartUpSql")]
    public JsonElement? StaffStartUpSql { get; set; }

    [JsonDocumentation(
        "Path of the startup SQL for staff in the ZIP package. Only in a ZIP package; read when the field"
            + " itself is absent.",
        Pattern = @"^(?![/])(?!.*[\\:])(?!.*(^|/)\.{1,2}(/|$))(?!.*//)[^\u0000-\u001F]+$",
        MaxLength = 400,
        AvailableSince = "27.1")]
    [JsonPropertyName("staffStartUpSqlFile")]
    public string? StaffStartUpSqlFile { get; set; }

    /// <summary>
    /// Holds only a name segment; the type has no field for credentials, so none can be carried in
    /// a package.
    /// </summary>
    [JsonDocumentation(
        "Segment in the Bridge Online URL of the app database in the importing organisation, which must"
            + " already exist there with its credentials; never the credentials themselves.",
        Example = "valutatools-db",
        AvailableSince = "27.1")]
    [JsonPropertyName("appDatabase")]
    public string? AppDatabase { get; set; }

    /// <summary>
    /// This and the three hook fields below are plain strings. Nothing in this type ties them to an
    /// ApplicationPackageModule, so renaming a module's code means changing the matching value here
    /// as well.
    /// </summary>
    [JsonDocumentation(
        "Code of the module the application opens with; must be one of the modules.",
        Example = "start",
        AvailableSince = "27.1")]
    [JsonPropertyName("startModule")]
    public string? StartModule { get; set; }

    [JsonDocumentation(
        "Code of the module the app store runs once in the data context of a new installation; a failure is"
            + " logged and never blocks the installation.",
        Example = "on_install",
        AvailableSince = "27.1")]
    [JsonPropertyName("onInstallModule")]
    public string? OnInstallModule { get; set; }

    [JsonDocumentation(
        "Code of the module the app store runs at each opening of an installation; a failure is logged and"
            + " never blocks the opening.",
        Example = "on_startup",
        AvailableSince = "27.1")]
    [JsonPropertyName("onStartupModule")]
    public string? OnStartupModule { get; set; }

    [JsonDocumentation(
        "Code of the module the app store runs before an installation is removed; a failure is logged and"
            + " never blocks the removal.",
        Example = "on_removal",
        AvailableSince = "27.1")]
    [JsonPropertyName("onRemovalModule")]
    public string? OnRemovalModule { get; set; }

    /// <summary>
    /// The attribute lists three values and declares that case is ignored, so "Public" is meant to
    /// match "public"; the property itself keeps the text exactly as it arrived.
    /// </summary>
    [JsonDocumentation(
        "Who sees the application in the store: private for the organisation itself, customers for the"
            + " customers of the publisher, public for everyone after the review of Draritix. Customers and"
            + " public need an organisation allowed to publish.",
        Example = "public",
        AllowedValues = new string[] { "private", "customers", "public" },
        IgnoreCase = true,
        AvailableSince = "27.1")]
    [JsonPropertyName("visibility")]
    public string? Visibility { get; set; }

    /// <summary>
    /// The pattern needs one letter or digit at each end and 1 to 58 letters, digits or hyphens
    /// between them, which gives 3 to 60 characters. "valuta-tools" (12 characters) passes; "ab"
    /// fails because the middle part needs at least one character; "-tools" and "Tools" fail on the
    /// first character.
    /// </summary>
    [JsonDocumentation(
        "Address of the application in the store, as /apps/<storeCode>: 3 to 60 lower-case letters,"
            + " digits and hyphens, not starting or ending with a hyphen.",
        Example = "valuta-tools",
        Pattern = "^[a-z0-9][a-z0-9-]{1,58}[a-z0-9]$",
        AvailableSince = "27.1")]
    [JsonPropertyName("storeCode")]
    public string? StoreCode { get; set; }

    [JsonDocumentation(
        "One line under the name on the tile in the store, at most 140 characters.",
        Example = "Daily exchange rates in Exact Online, with ICP and foreign currency reports.",
        MaxLength = 140,
        AvailableSince = "27.1")]
    [JsonPropertyName("tagline")]
    public string? Tagline { get; set; }

    /// <summary>
    /// Exactly six hex digits after "#", in either case: "#1e6fb8" passes, while "#FFF" and
    /// "1E6FB8" fail.
    /// </summary>
    [JsonDocumentation(
        "Brand colour of the store page as #RRGGBB.",
        Example = "#1E6FB8",
        Pattern = "^#[0-9A-Fa-f]{6}$",
        AvailableSince = "27.1")]
    [JsonPropertyName("accentColor")]
    public string? AccentColor { get; set; }

    /// <summary>
    /// A non-nullable bool, so a package that leaves out "free" deserializes as false and reads as
    /// paid; the price text is then the only source for what the application costs.
    /// </summary>
    [JsonDocumentation(
        "Whether the application is free; when false, the price text tells what it costs.",
        AvailableSince = "27.1")]
    [JsonPropertyName("free")]
    public bool Free { get; set; }

    /// <summary>
    /// Like the other limits, the 4,000-character maximum is only declared; the property holds any
    /// length.
    /// </summary>
    [JsonDocumentation(
        "Price text of the publisher, at most 4,000 characters; publisher and user settle between"
            + " themselves.",
        MaxLength = 4000,
        AvailableSince = "27.1")]
    [JsonPropertyName("pricingModel")]
    public string? PricingModel { get; set; }

    [JsonDocumentation(
        "Where the app database runs, such as Netherlands.",
        Example = "Netherlands",
        MaxLength = 100,
        AvailableSince = "27.1")]
    [JsonPropertyName("dataLocation")]
    public string? DataLocation { get; set; }

    [JsonDocumentation(
        "What the application reads and writes in the data containers of the user, at most 4,000 characters.",
        MaxLength = 4000,
        AvailableSince = "27.1")]
    [JsonPropertyName("dataUsageDescription")]
    public string? DataUsageDescription { get; set; }

    [JsonDocumentation(
        "Address of the data processing agreement of the publisher; https only.",
        Format = "uri",
        Pattern = "^https://",
        MaxLength = 1000,
        AvailableSince = "27.1")]
    [JsonPropertyName("dataProcessingAgreementUrl")]
    public string? DataProcessingAgreementUrl { get; set; }

    [JsonDocumentation(
        "Address of the privacy policy of the publisher; https only.",
        Format = "uri",
        Pattern = "^https://",
        MaxLength = 1000,
        AvailableSince = "27.1")]
    [JsonPropertyName("privacyPolicyUrl")]
    public string? PrivacyPolicyUrl { get; set; }

    [JsonDocumentation(
        "Address of the terms of the publisher; https only.",
        Format = "uri",
        Pattern = "^https://",
        MaxLength = 1000,
        AvailableSince = "27.1")]
    [JsonPropertyName("tosUrl")]
    public string? TosUrl { get; set; }

    [JsonDocumentation(
        "Address of the website of the application; https only.",
        Format = "uri",
        Pattern = "^https://",
        MaxLength = 1000,
        AvailableSince = "27.1")]
    [JsonPropertyName("websiteUrl")]
    public string? WebsiteUrl { get; set; }

    [JsonDocumentation(
        "Address of the manual; https only.",
        Format = "uri",
        Pattern = "^https://",
        MaxLength = 1000,
        AvailableSince = "27.1")]
    [JsonPropertyName("manualUrl")]
    public string? ManualUrl { get; set; }

    [JsonDocumentation(
        "Address of the knowledge base; https only.",
        Format = "uri",
        Pattern = "^https://",
        MaxLength = 1000,
        AvailableSince = "27.1")]
    [JsonPropertyName("knowledgeBaseUrl")]
    public string? KnowledgeBaseUrl { get; set; }

    [JsonDocumentation(
        "Address of a YouTube video or channel of the application; https only.",
        Format = "uri",
        Pattern = "^https://",
        MaxLength = 1000,
        AvailableSince = "27.1")]
    [JsonPropertyName("youTubeUrl")]
    public string? YouTubeUrl { get; set; }

    [JsonDocumentation(
        "Address of the support page; https only.",
        Format = "uri",
        Pattern = "^https://",
        MaxLength = 1000,
        AvailableSince = "27.1")]
    [JsonPropertyName("supportUrl")]
    public string? SupportUrl { get; set; }

    /// <summary>
    /// Unlike the address fields, no maximum length is declared; only the email format is.
    /// </summary>
    [JsonDocumentation(
        "E-mail address of the support of the publisher.",
        Format = "email",
        AvailableSince = "27.1")]
    [JsonPropertyName("supportEmailAddress")]
    public string? SupportEmailAddress { get; set; }

    /// <summary>
    /// No pattern is declared, so the international notation in the description is not expressed as
    /// a rule in the attribute.
    /// </summary>
    [JsonDocumentation(
        "Telephone number of the support of the publisher, in international notation.",
        Example = "+31 20 123 4567",
        AvailableSince = "27.1")]
    [JsonPropertyName("supportPhone")]
    public string? SupportPhone { get; set; }

    /// <summary>
    /// Null when the package has no logo; the same holds for icon and banner below.
    /// </summary>
    [JsonDocumentation(
        "Logo of the application, square, preferably SVG.",
        AvailableSince = "27.1")]
    [JsonPropertyName("logo")]
    public ApplicationPackageAsset? Logo { get; set; }

    [JsonDocumentation(
        "Icon of the application on the tile in the store, square, preferably SVG.",
        AvailableSince = "27.1")]
    [JsonPropertyName("icon")]
    public ApplicationPackageAsset? Icon { get; set; }

    [JsonDocumentation(
        "Banner across the top of the store page.",
        AvailableSince = "27.1")]
    [JsonPropertyName("banner")]
    public ApplicationPackageAsset? Banner { get; set; }

    /// <summary>
    /// Keys must be exactly two lower-case letters, so "nl" and "de" pass, while "NL" and "nld"
    /// fail. The dictionary is null when the package has no translations, so a reader must check
    /// for null before looking up a language.
    /// </summary>
    [JsonDocumentation(
        "The store texts per ISO 639-1 language code, such as nl or de; a text left out shows the one of"
            + " the application. The descriptions of a requirement and the captions of a medium are translated"
            + " on the requirement and the medium.",
        KeyPattern = "^[a-z]{2}$",
        AvailableSince = "27.1")]
    [JsonPropertyName("translations")]
    public Dictionary<string, ApplicationPackageTranslation>? Translations { get; set; }
}
