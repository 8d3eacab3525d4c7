/*
 * Describes the provider's relational model and metadata. It declares the foreign keys between
 * tables as static tuples: six written out by hand, and one per project child table built from a
 * name list. Partition lookup returns a single fixed successful result. A glossary of domain terms
 * points each term at the tables and columns that hold it. Static throughput figures are exposed
 * through both a static and an overriding instance property. Sample SQL statements are produced
 * lazily: two of the provider's own first, then whatever the base class yields.
 */
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Linq;
using System.Net.Http;
using System.Runtime.CompilerServices;

namespace Draritix.Data.Providers.Localazy
{
    /// <summary>
    /// Localazy provider which combines all endpoints and offers these as tables and functions.
    /// </summary>
    public partial class LocalazyProvider
        : JsonProviderFromHttpBase
    {
        /// <summary>
        /// Shared by three entries of ForeignKeyRelationships and by one composite entry, so all of
        /// them point at this same array instance; changing an element here would change every
        /// relationship that uses it.
        /// </summary>
        private static readonly string[] ParentTypeKeys = { "parent_type" };

        /// <summary>
        /// The referenced key of ImportFormats. The same instance is reused by four relationships,
        /// as with ParentTypeKeys.
        /// </summary>
        private static readonly string[] TypeKeys = { "type" };

        /// <summary>
        /// The foreign keys defined by this provider.
        /// </summary>
        private static readonly (string fromSchema, string fromTable, string[] fromColumns, string toSchema, string toTable, string[] toColumns)[] ForeignKeyRelationships =
        {
            ( "Localazy", "ProjectLanguages", new []
                {
                    "project_id"
                }
            , "Localazy", "Projects", new [] {"id"}
            ),
            (
                "Localazy", "ImportFormatPlurals", ParentTypeKeys, "Localazy", "ImportFormats",
                TypeKeys
            ),
            (
                "Localazy", "ImportFormatArrays", ParentTypeKeys, "Localazy", "ImportFormats",
                TypeKeys
            ),
            (
                "Localazy", "ImportFormatTransformers", ParentTypeKeys, "Localazy", "ImportFormats",
                TypeKeys
            ),
            (
                "Localazy", "ImportFormatPluralRequiredParameters", new []
                {
                    "parent_parent_type"
                }, "Localazy", "ImportFormats",
                TypeKeys
            ),
            (
                "Localazy", "ImportFormatPluralRequiredParameters", new []
                {
                    "parent_parent_type", "parent_type"
                }, "Localazy", "ImportFormatPlurals", new [] {"parent_type", "type"}
            )
        };

        /// <summary>
        /// One instance is placed in every one of the fifteen ProjectChildForeignKeys tuples, cast
        /// to IReadOnlyList; the cast does not copy, so all entries share it.
        /// </summary>
        private static readonly string[] ProjectIdKeys = { "project_id" };

        /// <summary>
        /// Like ProjectIdKeys, this one array is the toColumns of every project child relationship.
        /// </summary>
        private static readonly string[] IdKeys = { "id" };

        /// <summary>
        /// Projects each listed table name onto the same tuple: project_id points to id in
        /// Localazy.Projects, with kind Key and no extra condition. The tuple has no fromSchema,
        /// unlike ForeignKeyRelationships, so the child's schema is not stated here. The casts to
        /// IReadOnlyList and the cast of null to string make the lambda's tuple type match the
        /// field's declared element type; without them the tuple would be inferred with string[]
        /// elements and an untyped null. The LINQ pipeline runs once, in the static initializer,
        /// and ToArray fixes the fifteen entries.
        /// </summary>
        private static readonly (string fromTable, IReadOnlyList<string> fromColumns, string toSchema, string toTable, IReadOnlyList<string> toColumns, ForeignKeyKind foreignKeyKind, string foreignKeyCondition)[] ProjectChildForeignKeys =
            new[]
                {
                    "ProjectFiles", "ProjectFileFlavours", "ProjectFileKeys", "ProjectGlossaryTerms", "ProjectGlossaryTermTranslations", "ProjectWebhooks", "ProjectWebhookEvents", "ProjectWebhookSecrets", "ProjectCdnFiles", "ProjectCdns", "ProjectScreenshots", "ProjectScreenshotTags", "ProjectScreenshotPhrases", "ProjectScreenshotAvailableTags", "ProjectLinks"
                }.Select(
                    n => (n, (IReadOnlyList<string>)ProjectIdKeys, "Localazy", "Projects",
                             (IReadOnlyList<string>)IdKeys, ForeignKeyKind.Key,
                             (string)null)).ToArray();

        /// <summary>
        /// Never consults the server and never fails: sqlExecutionStep and
        /// failWhenPartitionListNotAvailable are ignored, and the result is always Successful. The
        /// PartitionInfo is built from the caller's state, the provider's Manager and this
        /// provider, with the last two arguments null.
        /// </summary>
        public override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(GlobalState owner, ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, bool failWhenPartitionListNotAvailable)
        {
            // A new PartitionInfo is created on each call; the name suggests that any caching is
            // left to the caller.
            return (ActionResultStatus.Successful, //
                    new PartitionInfo //
                        (owner, //
                         executionOptions, //
                         Manager, //
                         this, //
                         null, //
                         null));
        }

        /// <summary>
        /// Nineteen terms. Each gives a name, a one-line definition and a longer explanation. Most
        /// explanations end with the tables or columns where the concept appears, so those names
        /// must be kept in step when a table or column is renamed. The whole glossary is built
        /// once, when the class is first initialised.
        /// </summary>
        private static readonly ProviderGlossary Glossary = new(new[] {
            new ProviderGlossaryTerm(
                "Project",
                "The translation project of one app, website or product, holding its source texts, languages, translations and settings.",
                "All work in Localazy is organised in projects. "
                + "A project has a name, a slug that can replace its id in requests, a description, a source language, a type, a tone and an address on the Localazy website. "
                + "The API is used with a project token, which a project owner creates in the developer settings and which gives read and write access to that one project; organisation tokens exist only on request. "
                + "The token decides which projects the driver sees, and the role of the token holder is shown per project (table Localazy.Projects)."),
            new ProviderGlossaryTerm(
                "Organisation",
                "The Localazy customer that owns projects and whose plan decides the number of keys and the features available.",
                "Projects belong to an organisation. "
                + "The plan of the organisation sets how many source keys may be used across its projects and which features are switched on, such as additional machine translation, pre-translation by machine, connected apps, the Figma integration, format conversions, release tags, screenshots and webhooks. "
                + "The driver shows these flags and the number of keys used and available with each project, so the limits that apply to a project are visible next to it (columns organization_* of Localazy.Projects)."),
            new ProviderGlossaryTerm(
                "Project Type",
                "Who may find and join a project: public, private or restricted.",
                "A public project can be found by anyone and is open to contributions from volunteers, which suits community translation of open source software or games. "
                + "A private project is open only to the members invited to it, which Localazy recommends for most projects. "
                + "The API also knows the type restricted. "
                + "For public projects the owner chooses the role that new contributors start with (table CodeValues.ProjectTypes)."),
            new ProviderGlossaryTerm(
                "Project Role",
                "What a member may do in a project, from translator through reviewer and manager to owner or developer.",
                "Each member of a project has one of the roles translator, trusted translator, reviewer, manager, owner or developer, or none. "
                + "The translations of a translator wait for review, while those of a trusted translator skip it. "
                + "The owner of a project creates its API tokens. "
                + "The role of the user of the token is shown with each project. "
                + "Translators and reviewers can be limited to the languages assigned to them (table CodeValues.ProjectRoles)."),
            new ProviderGlossaryTerm(
                "Source Language",
                "The language in which the texts of a project are written first and from which every other language is translated.",
                "Every project has exactly one source language. "
                + "The keys and their source texts are uploaded in it, and each target language is translated from it. "
                + "When a source text changes, the translations of that key are flagged so that translators can check them. "
                + "The glossary of a project is kept in the source language as well, and is not converted when the source language of the project changes (column sourceLanguage of Localazy.Projects)."),
            new ProviderGlossaryTerm(
                "Language",
                "A target language of a project, with counts that show how far its translation has progressed and whether it is published.",
                "A project adds the languages it wants to be translated into, identified by a locale code. "
                + "A language can be enabled or disabled and published or not. "
                + "For each language Localazy counts the active keys, how many are translated, how many are approved and current, how many wait for review, how many need improvement and how many need a check because their source text changed. "
                + "Together these numbers show where translators and reviewers are needed (table Localazy.ProjectLanguages)."),
            new ProviderGlossaryTerm(
                "Key",
                "One translatable text of a project, identified by its key, with its source text and a translation per language.",
                "A key is the unit of translation: a label, message or sentence of the product, named by one or more key parts, where nested formats contain a part per level. "
                + "Per language a key has a value, which is a plain text, an array or a set of plural forms. "
                + "A key can carry a note for translators, a maximum length, and flags for being hidden from translators or deprecated. "
                + "Each translation has a version id, so a change can be detected by comparing it (table Localazy.ProjectFileKeysByProjectFileAndLanguage)."),
            new ProviderGlossaryTerm(
                "Translation State",
                "The progress of one translation: translated, waiting for review, approved, needing improvement, or out of date by a source change.",
                "A translation proposed by a translator first waits for review, unless the translator is trusted. "
                + "A reviewer approves it, after which it is current, or marks it as needing improvement. "
                + "When the source text of the key changes later, the translation is flagged as source changed until someone checks it. "
                + "The driver shows the number of keys per state for each language (columns translated, review, current, needImprovement and sourceChanged of Localazy.ProjectLanguages)."),
            new ProviderGlossaryTerm(
                "File",
                "A resource file of the product uploaded to a project, such as a JSON or Android strings file, holding keys in one format.",
                "Developers upload the resource files of their product, and Localazy reads the keys from them. "
                + "Each file has a name, a type that names its format, and optionally a path, a module and a build type that describe where the file belongs in the code base of the product. "
                + "Android product flavours are kept per file as well. "
                + "A translated file can be downloaded per language in its original format (tables Localazy.ProjectFilesByProjectId, Localazy.ProjectFileFlavoursByProjectId and Localazy.ProjectFileDownloadsByProjectFileAndLanguage)."),
            new ProviderGlossaryTerm(
                "File Format",
                "One of the file types Localazy reads and writes, with what it supports: plain strings, arrays, plurals and nested keys.",
                "Localazy supports many formats of resource files used by programming frameworks and platforms. "
                + "For each format the API states whether it can hold plain strings, arrays of strings, plural forms and structured, nested keys, and which plural styles, array styles and key transformers it accepts when importing. "
                + "This decides how the keys of an uploaded file are read and how they look in the translated file (tables Localazy.ImportFormats, Localazy.ImportFormatPlurals, Localazy.ImportFormatArrays and Localazy.ImportFormatTransformers)."),
            new ProviderGlossaryTerm(
                "Plural",
                "A key whose text changes with a number, stored as several forms, such as one and other, per language.",
                "Languages differ in how many forms a counted noun has: English has two, while other languages have more. "
                + "A plural key therefore holds a set of forms rather than one text, and each target language gets the forms its own grammar needs. "
                + "Formats that support plurals mark them in their own way, which Localazy maps on import (tables Localazy.ImportFormatPlurals and Localazy.ImportFormatPluralRequiredParameters)."),
            new ProviderGlossaryTerm(
                "Key Link",
                "A link from one key to another with the same text, so that the translation is made once and reused.",
                "Products often contain the same text under several keys, such as a button label used on many screens. "
                + "Linking a key to another one, which Localazy calls duplicity linking, makes the linked key take over the translation of its target. "
                + "Each link names the key and the key it is linked to; links across projects are not yet available (table Localazy.ProjectLinksByProjectId)."),
            new ProviderGlossaryTerm(
                "Glossary Term",
                "A word or phrase of the project with a fixed translation, or none, that translators and machine translation must respect.",
                "The glossary of a project lists terms, such as product names and technical words, with a description and, per language, the agreed translation. "
                + "A term can be marked as not to be translated, as case sensitive, or as matching whole words only. "
                + "Localazy highlights glossary terms in the editor, checks translations against them and passes them as context to machine translation. "
                + "Glossaries can be shared between connected projects (tables Localazy.ProjectGlossaryTermsByProjectId and Localazy.ProjectGlossaryTermTranslationsByProjectId)."),
            new ProviderGlossaryTerm(
                "Screenshot",
                "An image of the product that shows translators where a text appears, linked to the keys it contains.",
                "Screenshots give translators the context a bare text lacks, such as the space available or the meaning of a short label. "
                + "Localazy reads the text in an uploaded screenshot by character recognition and keeps the phrases it found. "
                + "Screenshots can carry tags, for instance per screen or feature, to keep a large set manageable (tables Localazy.ProjectScreenshotsByProjectId, Localazy.ProjectScreenshotPhrasesByProjectId and Localazy.ProjectScreenshotTagsByProjectId)."),
            new ProviderGlossaryTerm(
                "Release Tag",
                "A named, frozen copy of the translations of a project, such as staging or production, that can be promoted.",
                "Release tags separate the ongoing work of translators from what the product ships. "
                + "Publishing a tag stores the current translations under its name, and the content under that tag stays as it is until the tag is published again. "
                + "A tested tag, such as staging, can then be promoted to another, such as production. "
                + "Webhooks can report the promotion of a tag, and content delivered through the content delivery network is grouped by tag (columns tagId and tagName of Localazy.ProjectCdnFilesByProjectId)."),
            new ProviderGlossaryTerm(
                "CDN",
                "The content delivery network of Localazy, which serves the translated files to apps and websites directly.",
                "Instead of building the translations into each release, a product can fetch them at run time from the Localazy CDN. "
                + "The project then offers a metadata file that lists the files and languages available, per release tag, with their addresses. "
                + "This way a corrected translation reaches users without a new release of the product (tables Localazy.ProjectCdnByProjectId and Localazy.ProjectCdnFilesByProjectId)."),
            new ProviderGlossaryTerm(
                "Tone",
                "Whether translations of a project should address the reader formally or informally, or have no preference.",
                "Many languages distinguish a formal and an informal way of addressing someone. "
                + "The tone of a project tells translators, and machine translation where it supports this, which of the two to use, or that no preference was set. "
                + "Setting it once keeps the voice of the product consistent across languages and translators (column tone of Localazy.Projects, code values in CodeValues.ProjectTones)."),
            new ProviderGlossaryTerm(
                "Machine Translation",
                "Translation proposed by Localazy AI or providers such as DeepL and Google Translate, as suggestions or to pre-translate.",
                "Besides human translators, Localazy can suggest translations from its translation memory, from its own AI and from external machine translation providers. "
                + "With pre-translation, keys are filled by machine before people review them. "
                + "The project glossary is passed as context, and the results are meant to be reviewed rather than trusted blindly. "
                + "Which machine translation options are available depends on the plan of the organisation (columns organization_mtPretranslate and organization_additionalMt of Localazy.Projects)."),
            new ProviderGlossaryTerm(
                "Webhook",
                "An address Localazy calls when something happens in a project, such as a finished import or a published project.",
                "A webhook has an address, a description, an optional custom id passed along with each call, a flag for being enabled and the events it reacts to: a comment added, an import finished, with or without content, the project published or a release tag promoted. "
                + "A secret per project lets the receiver check that a call really comes from Localazy (tables Localazy.ProjectWebhooksByProjectId, Localazy.ProjectWebhookEventsByProjectId and Localazy.ProjectWebhookSecretsByProjectId; code values in CodeValues.WebhookEventTypes).")});
        /// <summary>
        /// Both fields are set to the same fixed date and are not read anywhere in this file.
        /// </summary>
        static readonly System.DateTime DRIVER_CREATED_ON = new System.DateTime(2024, 9, 17);
        /// <summary>
        /// Set to the same value as DRIVER_CREATED_ON.
        /// </summary>
        static readonly System.DateTime DRIVER_LAST_FULL_REVIEW_ON = new System.DateTime(2024, 9, 17);

        /// <summary>
        /// Holds the throughput table in a nested static class, so it is built apart from the
        /// provider's other static fields.
        /// </summary>
        private static class ThroughputTables
        {
            /// <summary>
            /// The first argument is the figure set used for the provider as a whole. The text
            /// holds three newline-ended lines, one per schema-qualified table name. Each name is
            /// followed by four tab-separated fields, and empty fields stay in place as consecutive
            /// tabs, so the column positions must be kept when editing. The provider-wide first
            /// value, 27.0, equals the first field of the ProjectFileKeysByProjectFileAndLanguage
            /// line.
            /// </summary>
            internal static readonly StaticThroughputTable ProjectsThroughputTable = new StaticThroughputTable(
                new StaticThroughputFigures(27.0, 363000, null, null),
                "Localazy.Localazy.ProjectFileKeysByProjectFileAndLanguage\t27.0\t64100\t\t\nLocalazy.Localazy.ProjectFilesByProjectId\t\t147000\t\t\nLocalazy.Localazy.Projects\t137.0\t1310\t\t\n");
        }

        /// <summary>
        /// Returns the single shared instance from ThroughputTables, so every caller gets the same
        /// object.
        /// </summary>
        public static StaticThroughputTable StaticThroughputOfLocalazyProvider
        {
            // No copy is made; changes to the returned table's state, if it allows any, would be
            // seen by all providers.
            get
            {
                // Accessing the nested class here is what triggers construction of the table, if
                // it has not happened yet.
                return ThroughputTables.ProjectsThroughputTable;
            }
        }

        /// <summary>
        /// Overrides the base property by delegating to the static one, so instance and static
        /// callers see the same table.
        /// </summary>
        public override StaticThroughputTable StaticThroughput
        {
            // Kept as a thin forwarder so the figures live in one place only.
            get
            {
                // Resolves to ThroughputTables.ProjectsThroughputTable through the static
                // property.
                return StaticThroughputOfLocalazyProvider;
            }
        }

        /// <inheritdoc cref="ISynchronousDataProvider.GetSampleSqlStatements"/>
        public override IEnumerable<string> GetSampleSqlStatements(GlobalState owner, ExecutionOptions executionOptions, Draritix.Basics.SqlExecutionStep sqlExecutionStep, long? productBasedLimit)
        {
            // Table.

            yield return ConstructSampleSqlStatement
                (owner, executionOptions, sqlExecutionStep, MainCatalog, "Localazy", Projects, null, productBasedLimit,
                 "{res:fenladex_lcy_sample_query_projects}",
                 "https://documentation.example/2017R2/localazy-data-model/webhelp/localazy-connector-localazy-projects.html",
                 null);

            // A second sample, for ProjectGlossaryTerms, given by literal name; the first sample
            // passes the Projects member instead. Both use the Localazy schema and the same
            // productBasedLimit, with a resource key for the description text and a help page as
            // the remaining arguments.
            yield return ConstructSampleSqlStatement
                (owner, executionOptions, sqlExecutionStep, MainCatalog, "Localazy", "ProjectGlossaryTerms", null, productBasedLimit,
                 "{res:fenladex_lcy_sample_query_project_glossary_terms}",
                 "https://documentation.example/2017R2/localazy-data-model/webhelp/localazy-connector-localazy-project-glossary-terms.html",
                 null);

            // Because this is an iterator, nothing runs until the result is enumerated. The base
            // statements come after the two provider samples, so a consumer that takes only the
            // first statement gets the Projects sample. Stopping early also means the base method
            // is never called.
            foreach (string statement in base.GetSampleSqlStatements(owner, executionOptions, sqlExecutionStep, productBasedLimit))
            {
                // Each base statement is passed on unchanged and in its original order.
                yield return statement;
            }
        }
    }
}
