/*
 * Holds the shared declarations of the DeepL provider: static tables that link columns across
 * DeepL tables, parameter lists for document, quality evaluation and voice job functions, and
 * accessors that map generic setting slots onto provider properties. It also has helpers that copy
 * optional request parameters into a JSON options object, and a context class for a single
 * request. Each setting accessor reads or writes one property of the provider instance, so a value
 * set through it is seen by every later request served by that instance. The options helpers add a
 * key only when the request supplied a value, so absent options stay out of the JSON body.
 * ObjectRequestContext captures the provider, state, options, step, target object, key filter and
 * parameter list once. Its methods then read parameters, resolve key values, raise validation
 * errors and send JSON requests through the provider, reusing that captured state on every call.
 */
using BusinessData;

using Draritix.Basics;
using Draritix.Data.Providers.OData;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json.Nodes;

namespace Draritix.Data.Providers.DeepL;

/// <summary>
/// DeepL driver for access to its REST API.
/// </summary>
public partial class DeepLProvider
  :
    JsonProviderFromHttpBase
{
    /// <summary>
    /// Each tuple gives a schema, a table and a list of its columns, followed by a second schema,
    /// table and column list to which those columns are linked. The column lists pair up by
    /// position, so glossary_id, source_lang and target_lang on GlossaryEntries match the same
    /// three columns on GlossaryDictionaries. A table can appear several times, once per linked
    /// table: GlossaryEntries is linked to Glossaries by glossary_id alone and to
    /// GlossaryDictionaries by the three-column key.
    /// </summary>
    private static readonly (string, string, string[], string, string, string[])[] ForeignKeySpecs =
    {
      ("Glossaries", "GlossaryDictionaries", new[] { "glossary_id" }, "Glossaries", "Glossaries",
        new[] { "glossary_id" }),
      ("Glossaries", "GlossaryEntries", new[] { "glossary_id" }, "Glossaries", "Glossaries",
        new[] { "glossary_id" }),
      ("Glossaries", "GlossaryEntries", new[] { "glossary_id", "source_lang", "target_lang" },
        "Glossaries", "GlossaryDictionaries",
        new[] { "glossary_id", "source_lang", "target_lang" }),

      ("StyleRules", "StyleRuleListConfiguredRules", new[] { "style_id" }, "StyleRules",
        "StyleRuleLists", new[] { "style_id" }),
      ("StyleRules", "StyleRuleListCustomInstructions", new[] { "style_id" }, "StyleRules",
        "StyleRuleLists", new[] { "style_id" }),

      ("TranslationMemories", "TranslationMemoryTargetLanguages",
        new[] { "translation_memory_id" }, "TranslationMemories", "TranslationMemories",
        new[] { "translation_memory_id" }),

      ("Voice", "SpokenTermLists", new[] { "spoken_terms_id" }, "Voice", "SpokenTermCollections",
        new[] { "spoken_terms_id" }),
      ("Voice", "SpokenTerms", new[] { "spoken_terms_id" }, "Voice", "SpokenTermCollections",
        new[] { "spoken_terms_id" }),
      ("Voice", "SpokenTerms", new[] { "spoken_terms_id", "lang" }, "Voice", "SpokenTermLists",
        new[] { "spoken_terms_id", "lang" })
    };

    /// <summary>
    /// Uses the same tuple layout as ForeignKeySpecs but sits in its own array. Every entry
    /// includes the resource column. The last two entries add lang or feature, which links
    /// LanguageFeatures to Languages and to LanguageResourceFeatures by two-column keys.
    /// </summary>
    private static readonly (string, string, string[], string, string, string[])[] ConditionalForeignKeySpecs =
    {
      ("Languages", "Languages", new[] { "resource" }, "Languages", "LanguageResources",
        new[] { "resource" }),
      ("Languages", "LanguageFeatures", new[] { "resource" }, "Languages", "LanguageResources",
        new[] { "resource" }),
      ("Languages", "LanguageResourceFeatures", new[] { "resource" }, "Languages",
        "LanguageResources", new[] { "resource" }),

      ("Languages", "LanguageFeatures", new[] { "resource", "lang" }, "Languages", "Languages",
        new[] { "resource", "lang" }),
      ("Languages", "LanguageFeatures", new[] { "resource", "feature" }, "Languages",
        "LanguageResourceFeatures", new[] { "resource", "feature" })
    };

    /// <summary>
    /// Being static, this one lock object is shared by all instances of the provider in the
    /// process. Any lock taken on it therefore excludes holders in every instance, not just in the
    /// current one.
    /// </summary>
    private static readonly object packagesLock =
      new object();

    /// <summary>
    /// Creation date of this driver development.
    /// </summary>
    private static readonly DateTime
      DRIVER_CREATED_ON = new(2026, 9, 28);

    /// <summary>
    /// Date of the last full review of the driver.
    /// </summary>
    private static readonly DateTime
      DRIVER_LAST_FULL_REVIEW_ON = new(2026, 9, 28);

    /// <summary>
    /// Date of the last discretion review of the driver.
    /// </summary>
    private static readonly DateTime
      DRIVER_LAST_DISCRETION_REVIEW_ON = new(2026, 12, 5);

    /// <summary>
    /// Glossary of the terms of this driver.
    /// </summary>
    private static readonly ProviderGlossary
      glossary = new(new[]
      {
        new ProviderGlossaryTerm("Account",
          "A DeepL API subscription on the Free or the Pro plan, which owns the keys, the character quota and all glossaries, style rules and memories.",
          "Everything the API offers is used on behalf of one account. The account decides the plan and therefore the host: keys of the Free plan talk to api-free.deepl.com, keys of the Pro plan to api.deepl.com. Its quota of characters and minutes is shared by every key of the account, and so are the glossaries, style rule lists, translation memories and spoken terms collections it holds: a glossary made by one application is visible to every other application using a key of the same account. What an account may use depends on its plan, and several functions are betas which DeepL opens per account on request (tables Account.BillingPeriodUsages and Account.BillingPeriodProductUsages)."),

        new ProviderGlossaryTerm("API Key",
          "The secret that identifies an account on every request; a key ending in :fx belongs to the Free plan.",
          "A key is created in the account on the DeepL website and is sent in the Authorization header of each request. The suffix :fx marks a key of the Free plan, which only works on the Free host. Keys can be limited to a set of scopes, in which case a request outside those scopes is refused even though the key itself is valid. A key that may have leaked is deactivated and replaced by a new one. Usage is counted per key as well as per account, so the usage figures show both what this key used and what the whole account used."),

        new ProviderGlossaryTerm("Developer Key",
          "A key of the organisation managed through the Admin API, with its own label and optional monthly limits on characters and speech.",
          "The Admin API lets an organisation on a Pro subscription manage its keys by software, using a separate admin key. Each developer key has a label and may carry a monthly ceiling on characters, covering text, documents and text improvement, and on milliseconds of speech to text; zero blocks the key, no value means no ceiling. This makes it possible to give each application or test its own key with a budget. A key is never removed: it is deactivated, which cannot be undone, and stays listed with the time of deactivation (table Admin.DeveloperKeys)."),

        new ProviderGlossaryTerm("Billing Period",
          "The recurring period over which DeepL counts usage against the limits of the account, starting on the day of the month the subscription began.",
          "Usage is not counted per calendar month but from the start day of the subscription to the same day a month later, at midnight UTC. Within a period DeepL counts characters for text translation, document translation and text improvement, and minutes for speech to text and speech to speech. The limit shown is that of the plan, or a lower Cost Control limit when the account has set one. Once a limit is reached, DeepL refuses further billable requests until the next period starts, so a large translation run should be compared against the end of the period before it starts (tables Account.BillingPeriodUsages and Account.BillingPeriodProductUsages)."),

        new ProviderGlossaryTerm("Billed Characters",
          "The unit of cost for text, documents and Write: the characters of the source text, counted on every request.",
          "DeepL counts the Unicode characters of the text sent, not of the result, and does so on each request, even when the same text was translated before or when source and target language are the same. Text passed as context is not counted. For documents the count is made from the content, with a minimum per document for the Office formats and PDF, and it is only charged once the translated document has been downloaded. The answer of a text translation reports the characters billed for it (column billed_characters of Translate.TranslationsByText)."),

        new ProviderGlossaryTerm("Resource",
          "One area of DeepL, such as text translation, document translation, glossaries, Write, style rules, translation memories or voice, each with its own languages.",
          "DeepL does not offer one list of languages for everything. Each resource supports its own set of languages, and a language may be usable as source, as target or both, and may be stable, in beta or in early access. Text translation supports far more languages than Write or glossaries, so a language that can be translated cannot necessarily be improved or used with a glossary. The language lists also tell which features each language supports per resource (tables Languages.LanguageResources and Languages.Languages)."),

        new ProviderGlossaryTerm("Source and Target Language",
          "The language of the text sent and the language of the result, given as codes such as EN, DE or EN-GB.",
          "The target language is always required for a translation; the source language may be left out, in which case DeepL detects it. Some target languages come in variants, such as British and American English or Brazilian and European Portuguese, and the variant decides spelling and word choice. Translating a document with a glossary needs an explicit source language, because DeepL has to know the language pair before it starts (table Languages.LanguagesByResource)."),

        new ProviderGlossaryTerm("Language Feature",
          "A capability that a language supports within a resource, such as formality or glossary use, and whether source or target must support it.",
          "Whether an option works depends on the language pair. For each resource DeepL lists the features and states per feature whether the source language, the target language or both must support it; per language it then lists which features that language has. Asking for formality in a language without it, for instance, is either refused or ignored depending on how the option was set. Checking the features first avoids requests that cannot succeed (tables Languages.LanguageFeatures and Languages.LanguageResourceFeatures)."),

        new ProviderGlossaryTerm("Text Translation",
          "Translating one or more texts into a target language in a single request, optionally steered by glossaries, style rules and a memory.",
          "A text translation sends the text, the target language and any options, and answers the translated text together with the detected source language and the characters billed. One request may carry many texts, up to a size limit per request. Options decide the tone (formality), the model to use, how sentences are split, whether markup is kept, and which glossaries, style rule list or translation memory apply. Every execution is billed again, so a translation that is needed twice is better stored than requested twice (tables Translate.TranslationsByText and Translate.TranslationsByTextList)."),

        new ProviderGlossaryTerm("Formality",
          "An option that asks for a more formal or a more informal form of address in the translation, in languages that distinguish them.",
          "Many languages address the reader differently in formal and informal writing, such as Sie and du in German. Formality chooses between them: more or less formal, or the same with the prefix prefer_, which applies the choice where the language supports it and otherwise translates without it. Without the prefix, asking for formality in a language that does not distinguish forms is an error. The languages that support it are listed as a feature of text translation."),

        new ProviderGlossaryTerm("Context",
          "Extra text sent along with a translation to help DeepL choose the right meaning, which is neither translated nor billed.",
          "A short text on its own is often ambiguous: a single word or a heading can be read in several ways. Context passes surrounding text, such as the paragraph a sentence comes from or a description of the subject, so that DeepL picks the fitting meaning and terminology. The context itself does not appear in the result and does not count towards the billed characters, which makes it a cheap way to improve translations of short fragments."),

        new ProviderGlossaryTerm("Document Translation",
          "Translating a whole file, such as a Word, PowerPoint or PDF document, with its layout, in an upload, a wait and a single download.",
          "A document is uploaded with its target language and options, upon which DeepL answers a document id and a document key. The key encrypts the document at DeepL and is needed with the id for every later step; DeepL does not keep it for the caller. The document then passes the states queued, translating and done, or ends in error, and while translating DeepL estimates the seconds remaining. The result can be downloaded exactly once, after which DeepL deletes it, and only then are the characters billed. The driver uploads with the procedure deepl_documents.upload_document (tables Documents.DocumentStatusesByDocumentId and Documents.DocumentResultsByDocumentId)."),

        new ProviderGlossaryTerm("Quality Evaluation",
          "A report, requested with a document translation, that scores each translated segment and lists the issues found in it.",
          "When asked for at the upload of a document, DeepL also evaluates the translation. The report splits the document into segments in reading order and gives each a score from 0 to 100. Each issue found has a type (accuracy, fluency, style or miscellaneous), a finer sub type, a severity of critical, major or minor and an explanation, with the places in source and translation it concerns. The report also shows where glossary terms were applied. It is a beta for selected customers and is kept for 24 hours (tables Documents.QualityEvaluationsByJobId, Documents.QualityEvaluationSegmentsByJobId and Documents.QualityEvaluationIssuesByJobId)."),

        new ProviderGlossaryTerm("DeepL Write",
          "The part of DeepL that improves text within one language: rephrasing it for fluency, or only correcting spelling and grammar.",
          "Write does not translate but works on text in a single language, of which it supports far fewer than translation does. Rephrasing rewrites a text to read better and can follow a writing style, such as academic, business, casual or simple, or a tone, such as diplomatic or friendly; with the prefix prefer_ the choice is applied only where the language supports it. Correcting keeps the text as close to the original as possible and changes only what is wrong. Both are billed per character like a translation (tables Write.TextImprovementsByText and Write.TextCorrectionsByText)."),

        new ProviderGlossaryTerm("Language Detection",
          "Recognising the language of a text without translating it; a beta which an account has to be admitted to.",
          "A translation already reports the language it detected, but detection on its own answers only the language and whether DeepL was sure: a text may be in a language DeepL does not support, too short to be certain, or contain no language at all. Detection handles up to 50 texts per request. It is a beta of DeepL that is opened per account (tables Translate.LanguageDetectionsByText and Translate.LanguageDetectionsByTextList)."),

        new ProviderGlossaryTerm("Glossary",
          "A named collection of fixed term translations of the account, which DeepL applies when a translation request names it.",
          "A glossary makes sure that product names, technical terms and house style are translated the same way every time. It holds one dictionary per language pair, so one glossary can serve English to Dutch and English to German alike, and a request names the glossary rather than the dictionary: DeepL picks the dictionary that matches the pair. A request can apply up to five glossaries at once. Names need not be unique within the account. The older API version kept one language pair per glossary; glossaries made with either version can be used by both, but changes are best made through the newer one only (table Glossaries.Glossaries)."),

        new ProviderGlossaryTerm("Glossary Dictionary",
          "The part of a glossary for one language pair, holding the entries that translate from that source into that target language.",
          "A dictionary is made for a root language, such as English or Portuguese, and then serves all its variants, so one English dictionary covers both British and American English as target. Replacing a dictionary sends its full list of entries, as tab- or comma-separated lines, and removes every entry not in that list; adding to it keeps what is there. Glossaries are available for a smaller set of languages than translation itself, and the size of a dictionary and the length of each term are limited (table Glossaries.GlossaryDictionaries)."),

        new ProviderGlossaryTerm("Glossary Entry",
          "One pair of a source term and the target term DeepL must use for it in one dictionary of a glossary.",
          "An entry fixes how a term is translated. DeepL matches it without regard to case, unless both a capitalised and a lower-case version are entries, and it also matches inflected forms: the target term is then inflected to fit the sentence, for instance in the plural. A short term matches whole words only, and a longer entry wins over a shorter one that overlaps it. An entry whose target equals its source keeps a name untranslated. Each source term occurs once per dictionary (table Glossaries.GlossaryEntries)."),

        new ProviderGlossaryTerm("Style Rule List",
          "A named set of house-style rules and instructions for one language, which a translation can apply so its result follows that style.",
          "A style rule list holds configured rules and custom instructions for a single target language, chosen when the list is made and fixed after. A translation request names the list to apply. Each change raises the version of the list, which helps to tell which style a stored translation was made with (table StyleRules.StyleRuleLists)."),

        new ProviderGlossaryTerm("Configured Rule",
          "One choice within a style rule list, such as how dates, numbers or punctuation are written, picked from options DeepL defines.",
          "DeepL offers a fixed catalogue of rules, grouped in categories such as dates and times, numbers and punctuation, each with options to choose from. A style rule list records which option it chose per rule. The catalogue changes with the releases of DeepL, which validates the choices itself. The rules of a list are replaced as a whole, so two changes to the same list at the same moment can undo each other (table StyleRules.StyleRuleListConfiguredRules)."),

        new ProviderGlossaryTerm("Custom Instruction",
          "A free-text instruction in a style rule list or a request, telling DeepL how to word the translation, such as using a certain term.",
          "Where the catalogue of configured rules does not suffice, a custom instruction states the wish in plain words, with a label to recognise it and optionally limited to one source language. A request can also carry up to ten instructions of its own of limited length. Instructions steer the wording but do not guarantee it as strictly as a glossary entry does (table StyleRules.StyleRuleListCustomInstructions)."),

        new ProviderGlossaryTerm("Translation Memory",
          "A store of earlier approved translations, imported as a TMX file, which DeepL reuses when a new text matches a stored segment.",
          "A translation memory holds segments: a source text with its translations into one or more target languages. It is filled by importing a file in the TMX exchange format and can be exported again the same way. A translation request names the memory and a threshold, the minimum match percentage, which is at least 50. Import and export run as jobs which pass the states awaiting input, processing, completed, failed or expired. The driver starts them with the procedures deepl_translation_memories.start_import and start_export (tables TranslationMemories.TranslationMemories, TranslationMemories.TranslationMemorySegmentsByTranslationMemoryId and TranslationMemories.TranslationMemoryJobsByJobId)."),

        new ProviderGlossaryTerm("Spoken Terms",
          "Collections of words and names, per language, that help DeepL recognise speech correctly before it is translated.",
          "Speech recognition easily mishears names of products, people and places. A spoken terms collection lists such terms in a term list per language, with a small limit on the total length of each list, and a voice translation or session names the collection to use. Terms are matched with regard to case (tables Voice.SpokenTermCollections, Voice.SpokenTermLists and Voice.SpokenTerms)."),

        new ProviderGlossaryTerm("Voice Translation Job",
          "The translation of a recorded audio file into text, subtitles or speech in one or more target languages, processed in the background.",
          "An audio file is uploaded together with the targets wanted, each a language with an output format. DeepL then processes the job and reports a state per target: pending, uploaded, processing, complete, downloaded or failed. The result of each completed target is downloaded separately. Jobs use storage at DeepL for the source and the results. For live speech DeepL offers a real-time session instead, which streams audio over a WebSocket connection outside the scope of SQL. The driver starts a job with the procedure deepl_voice.start_translate_job (tables Voice.VoiceTranslateJobsByJobId, Voice.VoiceTranslateJobResultsByJobId and Voice.VoiceTranslateJobResultFilesByJobId)."),

        new ProviderGlossaryTerm("Reporting Tag",
          "A free label sent with a request so that the usage it causes can later be reported per tag, for instance per customer or project.",
          "Usage per key shows which application spent the characters, but not for what. A reporting tag adds that: each request may carry a tag of its own choosing, and the usage analytics of the Admin API then total the characters and minutes per tag, over a period or per day. Next to it, the analytics report usage per developer key, in total or per day (tables Admin.UsageAnalyticsByStartDate and Admin.CustomTagUsageAnalyticsByStartDate).")
      });

    /// <summary>
    /// Seven resource names, written as lower-case identifiers with underscores. They cover text
    /// and document translation, glossaries, voice, Write, style rules and translation memories.
    /// </summary>
    private static readonly string[]
      DefaultResources =
      {
        "translate_text", "translate_document", "glossary", "voice", "write", "style_rules",
        "translation_memory"
      };

    /// <summary>
    /// Builds the two string parameters that identify an uploaded document, document_id and
    /// document_key. The context is passed by reference, and its owner and execution options are
    /// handed to each parameter, so both belong to the same request.
    /// </summary>
    private static TableFunctionParameterList
      BuildDocumentParameters(
        ref RequestContext n)
    {
      // The initial capacity of two is sized for the two entries added below.
      TableFunctionParameterList parameters = new TableFunctionParameterList(2);

      // The two parameters differ only in name and description. Their type names, flags and the
      // null argument are identical.
      parameters.Add(new TableFunctionParameter(n.owner, n.executionOptions,
        "document_id", "string", "varchar2",
        true, null, "The document id deepl_documents.upload_document answered."));
      parameters.Add(new TableFunctionParameter(n.owner, n.executionOptions,
        "document_key", "string", "varchar2",
        true, null, "The document key deepl_documents.upload_document answered."));

      return parameters;
    }

    private static TableFunctionParameterList
      BuildQualityEvaluationParameters(
        ref RequestContext n)
    {
      // Reuses CreateSourceTextParameterList with job_id as the parameter name. Quality evaluation
      // functions therefore take the job id that the document upload answered, not the document id
      // and key used by BuildDocumentParameters.
      return CreateSourceTextParameterList(n.owner, n.executionOptions, "job_id", "The quality_evaluation_job_id deepl_documents.upload_document answered.");
    }

    private static TableFunctionParameterList
      BuildVoiceJobParameters(
        ref CallContext n)
    {
      // Follows the same pattern as BuildQualityEvaluationParameters, naming the parameter job_id.
      // Its description points to the job id that the voice translate job procedure answered.
      return CreateSourceTextParameterList(n.owner, n.executionOptions, "job_id", "The job id deepl_voice.start_translate_job answered.");
    }

    /// <summary>
    /// Has the generic getter signature but reads none of its state, options or step arguments. It
    /// only returns ExplicitApiKey as the first string setting.
    /// </summary>
    private string
      GetFirstSetting(
        GlobalState
          globalState,
        ExecutionOptions
          executionOptions,
        SqlExecutionStep
          sqlExecutionStep)
    {
      return ExplicitApiKey;
    }

    private void
      SetFirstSetting(
        GlobalState
          globalState,
        ExecutionOptions
          executionOptions,
        SqlExecutionStep
          sqlExecutionStep,
        string
          value)
    {
      // Blank or whitespace-only input clears the property to null instead of storing it. Any
      // other value is trimmed first, so a value pasted with a trailing newline is stored without
      // it.
      ExplicitApiKey = string.IsNullOrWhiteSpace(value) ? null : value.Trim();
    }

    /// <summary>
    /// Exposes DefaultReportingTag as the second string setting. Like the first getter, it ignores
    /// its arguments.
    /// </summary>
    private string
      GetSecondSetting(
        GlobalState
          globalState,
        ExecutionOptions
          executionOptions,
        SqlExecutionStep
          sqlExecutionStep)
    {
      return DefaultReportingTag;
    }

    private void
      SetSecondSetting(
        GlobalState
          globalState,
        ExecutionOptions
          executionOptions,
        SqlExecutionStep
          sqlExecutionStep,
        string
          value)
    {
      // Normalises the input the same way as SetFirstSetting: " project-a " is stored as
      // "project-a", and "   " or an empty text resets the tag to null.
      DefaultReportingTag = string.IsNullOrWhiteSpace(value) ? null : value.Trim();
    }

    /// <summary>
    /// Exposes CharacterLimit as the first long setting.
    /// </summary>
    private long
      GetFirstLongSetting(
        GlobalState
          globalState,
        ExecutionOptions
          executionOptions,
        SqlExecutionStep
          sqlExecutionStep)
    {
      return this.CharacterLimit;
    }

    private void
      SetFirstLongSetting(
        GlobalState
          globalState,
        ExecutionOptions
          executionOptions,
        SqlExecutionStep
          sqlExecutionStep,
        long
          value)
    {
      // The value is stored as given, with no range check, so zero or negative numbers pass
      // through unchanged.
      this.CharacterLimit = value;
    }

    /// <summary>
    /// Exposes BilledCharacters as the second long setting. This slot is read through a getter
    /// only.
    /// </summary>
    private long
      GetSecondLongSetting(
        GlobalState
          globalState,
        ExecutionOptions
          executionOptions,
        SqlExecutionStep
          sqlExecutionStep)
    {
      return this.BilledCharacters;
    }

    /// <summary>
    /// Exposes MaxRequestSizeBytes as the integer count setting, even though its name speaks of
    /// bytes.
    /// </summary>
    private int
      GetCountSetting(
        GlobalState
          globalState,
        ExecutionOptions
          executionOptions,
        SqlExecutionStep
          sqlExecutionStep)
    {
      return MaxRequestSizeBytes;
    }

    private void
      SetCountSetting(
        GlobalState
          globalState,
        ExecutionOptions
          executionOptions,
        SqlExecutionStep
          sqlExecutionStep,
        int
          value)
    {
      // The value is stored as given, without validation, so it takes effect for later requests of
      // this provider instance.
      MaxRequestSizeBytes = value;
    }

    /// <summary>
    /// Copies the named request parameter into the options under the same name. Only a null value
    /// is skipped, so an empty text returned by GetParameterText would still be written as an empty
    /// option.
    /// </summary>
    private static void
      SetOptionalString(
        string name,
        ref OptionsBuilder builder)
    {
      string
        value = builder.request.GetParameterText(name);

      if (value != null)
      {
        builder.options[name] = value;
      }
    }

    /// <summary>
    /// Works like SetOptionalString but for booleans. A null bool? stands for an absent parameter,
    /// so nothing is written in that case. An explicitly given false is still written into the
    /// options.
    /// </summary>
    private static void
      SetOptionalBool(
        string name,
        ref OptionsBuilder builder)
    {
      bool?
        value = builder.request.GetParameterBool(name);

      if (value.HasValue)
      {
        builder.options[name] = value.Value;
      }
    }

    /// <summary>
    /// Turns a comma-separated parameter into a JSON array of trimmed, non-empty items. For
    /// example, "EN, DE,,  FR " becomes ["EN","DE","FR"].
    /// </summary>
    private static void SetOptionalStringList(
      string name,
      ref OptionsBuilder builder)
    {
      string value = builder.request.GetParameterText(name);
      // A null value writes no option at all. An empty text, or one made only of commas and
      // spaces, still writes an empty array, because every part is filtered out.
      if (value != null)
      {
        JsonArray list = new JsonArray();
        // Each part is trimmed before the length test, so parts of only spaces are dropped as
        // well. The order of the items is kept, and duplicates are not removed.
        foreach (string item in (from part in value.Split (',')
              select part.Trim ()
              into part
              where part.Length > 0
              select part))
        {
          list.Add (item);
        }
        builder.options[name] = list;
      }
    }

    /// <summary>
    /// Static table with throughput figures.
    /// </summary>
    private static class ThroughputTables
    {
      /// <summary>
      /// Table with the figures.
      /// </summary>
      internal static readonly StaticThroughputTable Throughput = new(
        new StaticThroughputFigures(31d, null, null, null),
        "DeepL.Glossaries.Glossaries\t32.0\t\t\t\nDeepL.Glossaries.GlossaryDictionaries\t38.0\t\t\t\n" +
        "DeepL.Glossaries.GlossaryEntries\t40.0\t\t\t\nDeepL.Languages.LanguageFeatures\t33.0\t\t\t\n" +
        "DeepL.Languages.Languages\t31.0\t\t\t\nDeepL.Languages.LanguagesByResource\t29.0\t\t\t\n" +
        "DeepL.Translate.TranslationsByTextList\t45.0\t\t\t\nusage\t152.0\t\t\t\n");
    }

    /// <summary>
    /// Context of a single request on an object of the driver.
    /// </summary>
    private sealed class ObjectRequestContext
    {
      /// <summary>
      /// Every field is readonly and set once in the constructor, so a context keeps describing the
      /// same request for as long as it lives.
      /// </summary>
      private readonly DeepLProvider
        provider;

      private readonly GlobalState
        globalState;

      private readonly ExecutionOptions
        executionOptions;

      private readonly SqlExecutionStep
        executionStep;

      private readonly DeepLOperation
        reader;

      private readonly ObjectDefinition
        objectDefinition;

      /// <summary>
      /// Holds the query filter from which GetKeyValue reads the value of each key column.
      /// </summary>
      private readonly QueryObject
        keys;

      /// <summary>
      /// May be null. HasParameter, GetParameterValue and CheckChangeableColumns each handle a null
      /// list instead of dereferencing it.
      /// </summary>
      private readonly ParameterList
        parameters;

      internal ObjectRequestContext(
        DeepLProvider
          provider,
        GlobalState
          globalState,
        ExecutionOptions
          executionOptions,
        SqlExecutionStep
          executionStep,
        DeepLOperation
          reader,
        ObjectDefinition
          objectDefinition,
        QueryObject
          keys,
        ParameterList
          parameters)
      {
        this.provider         = provider;
        this.globalState      = globalState;
        this.executionOptions = executionOptions;
        this.executionStep    = executionStep;
        this.reader           = reader;
        this.objectDefinition = objectDefinition;
        this.keys             = keys;
        this.parameters       = parameters;
      }

      internal DeepLProvider
        Provider =>
        provider;

      internal GlobalState
        GlobalState =>
        globalState;

      internal ExecutionOptions
        ExecutionOptions =>
        executionOptions;

      internal SqlExecutionStep
        ExecutionStep =>
        executionStep;

      internal DeepLOperation
        Reader =>
        reader;

      /// <summary>
      /// Exposes objectDefinition under the name TargetObject. Error messages use its CallSafeName,
      /// and SendRequest passes it on to the provider.
      /// </summary>
      internal ObjectDefinition
        TargetObject =>
        objectDefinition;

      internal QueryObject
        Keys =>
        keys;

      internal ParameterList
        Parameters =>
        parameters;

      /// <summary>
      /// Whether the parameter list holds the named column.
      /// </summary>
      internal bool
        HasParameter(
          string
            columnName)
      {
        // Names are compared case-insensitively, so "Glossary_Id" matches "glossary_id". A null
        // list gives false rather than an exception.
        return Parameters != null
          && Parameters.Any(o => string.Equals(o.Name, columnName, StringComparison.OrdinalIgnoreCase));
      }

      /// <summary>
      /// Text value of the given column in the parameter list, or null when absent or empty.
      /// </summary>
      internal string
        GetParameterValue(
          string
            columnName)
      {
        // When the parameter list is null, the ?. operator yields null before the conversion.
        // Otherwise the column value, whatever its type, is converted to text with the state and
        // options of this request.
        string text =
          DataBasicUtility.ConvertToString(GlobalState, ExecutionOptions,
            Parameters?.GetValueOrDefault(GlobalState, ExecutionOptions, columnName));

        // Both null and empty text end up as null. Callers therefore cannot tell an empty value
        // from an absent column, and any text that is returned is non-empty.
        if (!string.IsNullOrEmpty(text))
        {
          return text;
        }

        return
          null;
      }

      /// <summary>
      /// Text value of the given column.
      /// </summary>
      internal string
        GetRequiredValue(
          string
            columnName)
      {
        // Builds on GetParameterValue, so an empty value counts as missing. Such a value raises
        // the validation error for a required column, with the column name as the message
        // argument.
        return
          GetParameterValue(columnName)
          ?? throw CreateValidationError("fenladex_dpl_column_required_par1", columnName);
      }

      /// <summary>
      /// Value of the given key column, the key of the object on which the request runs.
      /// </summary>
      internal string
        GetKeyValue(
          string
            columnName)
      {
        // Takes the value that the query's filter gives for the key column. When no value is
        // found, the request ends with a system exception naming the column and the object, not
        // with the validation error used for parameters.
        string text = DeepLProvider.GetEqualityFilterValue(GlobalState, ExecutionOptions, Keys, columnName);

        if (text == null)
        {
          throw new DraritixSystemException(GlobalState, ExecutionOptions,
            "itgendpl024", $"No value for key column '{columnName}' of '{TargetObject.CallSafeName}'.");
        }

        return
          text;
      }

      /// <summary>
      /// Validation error in the style of the other erroneous requests.
      /// </summary>
      internal ValidationException
        CreateValidationError(
          string
            problem,
          params object[]
            arguments)
      {
        // Looks up the translated message for the problem code and fills its placeholders with the
        // arguments through FormatSafe. For example, fenladex_dpl_column_required_par1 gets the
        // column name as its argument. All of these errors share the code itgendpl020, so the
        // problem code only shapes the message text.
        return
          new ValidationException(GlobalState, ExecutionOptions, "itgendpl020",
            StringifyFormat.FormatSafe(DeepLProvider.GetTranslation(GlobalState, ExecutionOptions, problem), arguments));
      }

      /// <summary>
      /// Sends the JSON body to the url; a change on glossaries clears the translation cache.
      /// </summary>
      internal JsonNode
        SendRequest(
          string
            callableRoute,
          string
            url,
          JsonNode
            body,
          bool
            jSONMIMEIsExpected = false)
      {
        // Clears the cache for any URL containing /glossaries in any letter case. The check looks
        // only at the URL, so reads of glossaries clear the cache too. A translation cached before
        // a glossary change is therefore not served after it.
        if (url.Contains("/glossaries", StringComparison.OrdinalIgnoreCase))
        {
          Provider.ClearTranslationCache();
        }

        // Passes the request to the provider together with this context's state, step, target
        // object, keys and parameters, plus cache settings read at the moment of the call. When
        // jSONMIMEIsExpected is true, the authorization headers are passed and the flag after them
        // is false. Otherwise no headers are passed and that flag is true.
        return Provider.SendJsonRequest(GlobalState, ExecutionOptions, ExecutionStep, callableRoute, url, body,
          true, false,
          Provider.GetCacheSettings2(GlobalState, ExecutionOptions), TargetObject, Keys, Parameters,
          jSONMIMEIsExpected ? Provider.GetAuthorizationHeaders() : null,
          !jSONMIMEIsExpected, null);
      }

      /// <summary>
      /// Validates that only the given columns are changed.
      /// </summary>
      internal void
        CheckChangeableColumns(
          params string[]
            changeableColumns)
      {
        // The cast to IEnumerable<Parameter> gives both operands of ?? a common type. A null list
        // then acts as an empty sequence, so a request without parameters passes the check.
        foreach (Parameter parameter in (IEnumerable<Parameter>)Parameters ?? Enumerable.Empty<Parameter>())
        {
          // Names are compared case-insensitively, and the first parameter outside the allowed set
          // stops the loop. For example, CheckChangeableColumns("name") with the parameters name
          // and entries fails on entries, and any later offending column is not reported.
          if (!changeableColumns.Contains(parameter.Name, StringComparer.OrdinalIgnoreCase))
          {
            throw CreateValidationError("fenladex_dpl_column_not_changeable_par1", parameter.Name);
          }
        }
      }
    }
  }
