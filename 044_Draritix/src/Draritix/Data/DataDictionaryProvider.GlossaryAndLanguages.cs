/*
 * Builds the rows for several data-dictionary tables: glossary terms, GUI languages, license
 * modules and license languages. Each method is a lazy iterator that yields one pooled sparse
 * array per row through SparseArray.CreateWithPooling. Each call passes a column count and an
 * ordered value list, and a value's position matches the column name noted beside it. Glossary
 * rows are driven by the English glossary, and each English term is paired with its GUI-language
 * translation, looked up by glossary and term. Because the methods use yield, nothing is read or
 * built until a caller enumerates the result.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

using Draritix.Basics;
using Draritix.Basics.Licensing;

namespace Draritix.Data;

/// <summary>
/// Information on the database serving dictionary for users.
/// 
/// The dictionary consists of:
/// - Profile settings: settings regarding the personal or corporate profile, perhaps regarding an API connection.
/// - Connection settings: settings regarding access to an API endpoint.
///
/// It does not contain global settings (e.g. caching enabled).
/// </summary>
public partial class DataDictionaryProvider
  : GenericServiceDataProvider
{
  /// <summary>
  /// Emits one eight-column row per English glossary term, carrying the matching GUI-language
  /// translation, if one is found, into the LABEL column.
  /// </summary>
  private static IEnumerable<ISparseArray> GetRowsGlossaryTerms(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SparseArrayPool sparseArrayPool
  )
  {
    // A null GuiLanguage falls back to KnownLanguages.DefaultLanguageCode, so the served-language
    // check below always gets a non-null code.
    string guiLanguageTerm =
      executionOptions.GuiLanguage
      ?? KnownLanguages.DefaultLanguageCode;

    // Keyed by the (Glossary, Term) pair so each English term can find its translated counterpart
    // in one lookup.
    Dictionary<(string Glossary, string Term), TranslationsFileGlossaryTerm> translationsGlossaryTerms = [];

    // Translations are loaded only for a language listed in ServedLanguageCodes; for any other
    // code the dictionary stays empty and every lookup below misses.
    if (Array.IndexOf(DefaultTranslationFiles.ServedLanguageCodes, guiLanguageTerm) >= 0)
    {
      foreach (TranslationsFileGlossaryTerm translationsGlossaryTerm in Translations.GetLanguageTranslations(owner, executionOptions, guiLanguageTerm)
                                                                             .GlossaryTerms)
      {
        // Indexer assignment rather than Add, so a duplicate (Glossary, Term) pair overwrites the
        // earlier entry instead of throwing; the last one wins.
        translationsGlossaryTerms[(translationsGlossaryTerm.Glossary, translationsGlossaryTerm.Term)] = translationsGlossaryTerm;
      }
    }

    // The English list alone decides which rows exist and in what order; a term present only in
    // the GUI-language file produces no row.
    foreach (TranslationsFileGlossaryTerm glossaryTerm in Translations.GetLanguageTranslations(owner, executionOptions, "en").GlossaryTerms)
    {
      // The TryGetValue result is not checked; on a miss the out variable holds the type's
      // default, and that is what GetGlossaryTermText receives.
      translationsGlossaryTerms.TryGetValue((Glossary: glossaryTerm.Glossary, Term: glossaryTerm.Term), out TranslationsFileGlossaryTerm translationsGlossaryTerm);

      // The column count 8 must equal the number of values in the list that follows.
      yield return
        SparseArray.CreateWithPooling(
          owner, executionOptions,
          8,
          sparseArrayPool,
          [
            glossaryTerm.Glossary,                                                             // TABLE_NAME
            glossaryTerm.Term,                                                                 // TABLE_CODE
            glossaryTerm.Definition,                                                           // TABLE_DESCRIPTION
            GetTrimmedTranslation(owner, executionOptions, glossaryTerm.Definition),     // TABLE_DESCRIPTION_I18N
            glossaryTerm.LanguageIndependent,                                                  // TABLE_DESCRIPTION_CODE_OR_I18N
            glossaryTerm.Documentation,                                                        // DOCUMENTATION
            glossaryTerm.Resource,                                                             // RESOURCE
            GetGlossaryTermText(glossaryTerm, translationsGlossaryTerm)                      // LABEL
          ]
        );
    }
  }

  #region TABLE_GUI_LANGUAGES

  /// <summary>
  /// Emits one four-column row per entry in KnownLanguages.DisplayLanguages, in the order its
  /// Values collection enumerates; the last column is always true.
  /// </summary>
  private static IEnumerable<ISparseArray> GetRowsGuiLanguages(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SparseArrayPool sparseArrayPool
  )
  {
    foreach (KnownLanguage knownLanguage in KnownLanguages.DisplayLanguages.Values)
    {
      yield return
        SparseArray.CreateWithPooling(
          owner, executionOptions,
          4,
          sparseArrayPool,
          [
            knownLanguage.Code,                                                                 // TABLE_NAME
            knownLanguage.ResourceCode,                                                         // TABLE_CODE
            Helpers.Translations.GetTranslationOfKey(owner, executionOptions, knownLanguage.ResourceCode),            // GLOSSARY_TERM
            true                                                                                // IS_TABLE_CODE
          ]
        );
    }
  }
  #endregion TABLE_GUI_LANGUAGES

  #region TABLE_LICENSE_MODULES

  /// <summary>
  /// Emits one twelve-column row per license module, ordered by the key each module is registered
  /// under.
  /// </summary>
  private static IEnumerable<ISparseArray> GetRowsLicenseModules(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SparseArrayPool sparseArrayPool
  )
  {
    int numberOfColumns = 12;
    // Materialized into a list so it can be sorted in place before any row is yielded.
    List<KeyValuePair<string, LicenseModule>> licenseModules = LicenseConstants.GetLicenseModules(owner, executionOptions)
                                                                               .ToList();

    // Sorts by the pair's key, not by module.Code, using the default culture-aware string
    // comparer; keys "b" and "a" come out as "a", "b".
    licenseModules.Sort((a, b) => Comparer<string>.Default.Compare(a.Key, b.Key));

    foreach (KeyValuePair<string, LicenseModule> pair in licenseModules)
    {
      LicenseModule module = pair.Value;

      // IsModuleLicensed is called once for each of the last two columns, so both always hold the
      // result for the same module code.
      yield return
        SparseArray.CreateWithPooling(
          owner, executionOptions,
          numberOfColumns,
          sparseArrayPool,
          [
            module.Code,                                                                  // MODULE
            module.CryptoLicensingFeature,                                                // CRYPTO_LICENSING_FEATURE
            module.ProductCode,                                                           // PRODUCT_CODE
            module.UnitId,                                                                // UNIT_ID
            module.UnitSerialNumber,                                                      // UNIT_SERIAL_NUMBER
            module.Description,                                                           // DESCRIPTION
            module.IconUrl,                                                               // ICON_URL
            module.LabelI18n,                                                             // LABEL_I18N
            module.LabelFixed,                                                            // LABEL_FIXED
            module.LicenseDetailsType,                                                    // LICENSE_DETAILS_TYPE

            LicenseUtility.IsModuleLicensed(owner, executionOptions, module.Code),        // PARTICIPATING, backwards compatible
            LicenseUtility.IsModuleLicensed(owner, executionOptions, module.Code)         // LICENSED
          ]
        );
    }
  }
  #endregion TABLE_LICENSE_MODULES

  #region TABLE_LICENSE_LANGUAGES

  /// <summary>
  /// Unlike the other row builders this is an instance method; it yields exactly one single-column
  /// row holding a fixed string.
  /// </summary>
  private IEnumerable<ISparseArray> GetRowsLicenseLanguages(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SparseArrayPool sparseArrayPool
  )
  {
    int numberOfColumns = 1;

    yield return
      SparseArray.CreateWithPooling(
        owner, executionOptions,
        numberOfColumns,
        sparseArrayPool,
        [
          "ten"
        ]
      );
  }
  #endregion TABLE_LICENSE_LANGUAGES

  #region TABLE_LICENSE_DETAILS

  #endregion TABLE_LICENSE_DETAILS
}
