using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.Versioning;

using Draritix.Basics;
using Draritix.Basics.Helpers;
using Draritix.Basics.Licensing;
using Draritix.Basics.Localization;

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
  /// Yields one eight-column row per glossary term; rows are produced lazily, so translation
  /// lookups happen only once enumeration starts.
  /// </summary>
  private static IEnumerable<ISparseArray> GetRowsGlossaryTerms(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SparseArrayPool sparseArrayPool
  )
  {
    // A missing GUI language falls back to the default language code, so the served-language check
    // always has a value.
    string guiLanguageTerm =
      executionOptions.GuiLanguage
      ?? KnownLanguages.DefaultLanguageCode;

    Dictionary<(string Glossary, string Term), TranslationsFileGlossaryTerm> translationsGlossaryTerms = [];

    // Translations are loaded only for a GUI language in the served list; for any other language
    // the lookup stays empty and every term gets its label without a translation entry.
    if (Array.IndexOf(DefaultTranslationFiles.ServedLanguageCodes, guiLanguageTerm) >= 0)
    {
      foreach (TranslationsFileGlossaryTerm translationsGlossaryTerm in owner.GetLanguageTranslations(executionOptions, guiLanguageTerm)
                                                                             .GlossaryTerms)
      {
        // Indexer assignment lets a later entry with the same glossary and term replace an earlier
        // one instead of throwing on duplicates.
        translationsGlossaryTerms[(translationsGlossaryTerm.Glossary, translationsGlossaryTerm.Term)] = translationsGlossaryTerm;
      }
    }

    foreach (TranslationsFileGlossaryTerm glossaryTerm in GetGlossaryTranslationTerms(owner, executionOptions).GlossaryTerms)
    {
      // When no translation exists, the out value is left at its default and is still passed to
      // the label builder.
      translationsGlossaryTerms.TryGetValue((Glossary: glossaryTerm.Glossary, Term: glossaryTerm.Term), out TranslationsFileGlossaryTerm translationsGlossaryTerm);

      yield return
        SparseArray.CreateWithPooling(
          owner, executionOptions,
          8,
          sparseArrayPool,
          [
            glossaryTerm.Glossary,                                                             // TABLE_NAME
            glossaryTerm.Term,                                                                 // TABLE_CODE
            glossaryTerm.Definition,                                                           // TABLE_DESCRIPTION
            GetNullableTranslationTable(owner, executionOptions, glossaryTerm.Definition),     // TABLE_DESCRIPTION_I18N
            glossaryTerm.LanguageIndependent,                                                  // TABLE_DESCRIPTION_CODE_OR_I18N
            glossaryTerm.Documentation,                                                        // DOCUMENTATION
            glossaryTerm.Resource,                                                             // RESOURCE
            GetLabelGlossaryTerms(glossaryTerm, translationsGlossaryTerm)                      // LABEL
          ]
        );
    }
  }

  #region TABLE_GUI_LANGUAGES

  /// <summary>
  /// One four-column row per display language; IS_TABLE_CODE is always true here.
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
            owner.GetTranslationOfKey(executionOptions, knownLanguage.ResourceCode),            // GLOSSARY_TERM
            true                                                                                // IS_TABLE_CODE
          ]
        );
    }
  }
  #endregion TABLE_GUI_LANGUAGES

  #region TABLE_LICENSE_MODULES

  /// <summary>
  /// Yields one twelve-column row per licensable module, with licensing checked per module at
  /// enumeration time.
  /// </summary>
  private static IEnumerable<ISparseArray> GetRowsLicenseModules(
    GlobalState owner,
    ExecutionOptions executionOptions,
    SparseArrayPool sparseArrayPool
  )
  {
    int numberOfColumns = 12;
    List<KeyValuePair<string, LicenseModule>> licenseModules = LicenseConstants.GetLicenseModules(owner, executionOptions)
                                                                               .ToList();

    // Rows are ordered by dictionary key with the default string comparer, so output order does
    // not depend on the order in which modules are returned.
    licenseModules.Sort((a, b) => Comparer<string>.Default.Compare(a.Key, b.Key));

    foreach (KeyValuePair<string, LicenseModule> pair in licenseModules)
    {
      LicenseModule module = pair.Value;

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
  /// Always yields exactly one single-column row.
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

  /// <summary>
  /// Rows share an eleven-column layout; rows for languages fill only the leading columns.
  /// </summary>
  private IEnumerable<ISparseArray> GetRowsLicenseDetails(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager,
    SqlExecutionStep sqlExecutionStep,
    ObjectDefinition objectDefinition,
    SparseArrayPool sparseArrayPool,
    DataDictionaryProvider thisDataDictionaryProvider
  )
  {
    int numberOfColumns = 11;
    LicenseInfo licenseInfo = owner.GetLicenseInfo();

    // Without licence information the table is empty rather than failing.
    if (licenseInfo == null)
    {
      yield break;
    }

    string langDim = owner.GetExecutionStaticCaseOriginal("A1234", "lang");

    IEnumerator<KeyValuePair<string, IDataProvider>> dps = manager.GetDataProviders();
    LicenseLanguage licenseLanguage = owner.GetEffectiveLicense();
    HashSet<string> loggedAssertions = [];

    try
    {
      foreach (LicenseDetailsEntry licenseInfomationLine in licenseInfo.LicenseInformation)
      {
        // Keys other than "gl", "lang" and "mod" produce no row.
        switch (licenseInfomationLine.Key)
        {
          case "gl":
          {
            // A "gl" line puts its label in LICENSE_VALUE and its value in DESCRIPTION, and LEVEL
            // is always null.
            yield return
              SparseArray.CreateWithPooling(
                owner, executionOptions,
                numberOfColumns,
                sparseArrayPool,
                [
                  licenseInfomationLine.Key,                                                              // LICENSE_DETAIL
                  licenseInfomationLine.Label,                                                            // LICENSE_VALUE
                  licenseInfomationLine.Value,                                                            // DESCRIPTION
                  licenseInfomationLine.Quotum,                                                           // QUOTUM
                  licenseInfomationLine.Matched,                                                          // MODULES_PER_USER
                  null,                                                                                   // LEVEL
                  licenseInfomationLine.Usage,                                                            // USAGE
                  licenseInfomationLine.Unlimited,                                                        // UNLIMITED
                  licenseInfomationLine.NotApplicable,                                                    // NOT_APPLICABLE
                  licenseInfomationLine.Status.ToString(),                                                // STATUS
                  licenseInfomationLine.Module                                                            // MODULE
                ]
              );

            break;
          }

          case "lang":
          {
            // One row per licensed language; only the first three of the eleven columns are
            // filled, the rest left to the sparse array. An empty language list yields no rows for
            // this key.
            foreach (KnownLanguage language in licenseLanguage.Languages)
            {
              yield return
                SparseArray.CreateWithPooling(
                  owner, executionOptions,
                  numberOfColumns,
                  sparseArrayPool,
                  [
                    licenseInfomationLine.Key,                                                            // LICENSE_DETAIL
                    language.Code,                                                                        // LICENSE_VALUE
                    language.Name                                                                         // DESCRIPTION
                  ]
                );
            }

            break;
          }

          case "mod":
          {
            // A module line without a value keeps its key as is, leaves LICENSE_VALUE null and
            // copies quota, usage and status from the line itself.
            if (string.IsNullOrEmpty(licenseInfomationLine.Value))
            {
              yield return
                SparseArray.CreateWithPooling(
                  owner, executionOptions,
                  numberOfColumns,
                  sparseArrayPool,
                  [
                    licenseInfomationLine.Key,                                                          // LICENSE_DETAIL
                    null,                                                                               // LICENSE_VALUE
                    licenseInfomationLine.Label,                                                        // DESCRIPTION
                    licenseInfomationLine.Quotum,                                                       // QUOTUM
                    licenseInfomationLine.Matched,                                                      // MODULES_PER_USER
                    null,                                                                               // LEVEL
                    licenseInfomationLine.Usage,                                                        // USAGE
                    licenseInfomationLine.Unlimited,                                                    // UNLIMITED
                    licenseInfomationLine.NotApplicable,                                                // NOT_APPLICABLE
                    licenseInfomationLine.Status.ToString(),                                            // STATUS
                    licenseInfomationLine.Module                                                        // MODULE
                  ]
                );
            }
            else
            {
              // A module line with a value is reported as fully matched with fixed usage "1,0" and
              // flags "0"; quota and modules-per-user stay null, and the value doubles as the
              // module code.
              yield return
                SparseArray.CreateWithPooling(
                  owner, executionOptions,
                  numberOfColumns,
                  sparseArrayPool,
                  [
                    licenseInfomationLine.Key.Replace("ten", licenseLanguage.CurrentTenant),            // LICENSE_DETAIL
                    licenseInfomationLine.Value,                                                        // LICENSE_VALUE
                    licenseInfomationLine.Label,                                                        // DESCRIPTION
                    null,                                                                               // QUOTUM
                    null,                                                                               // MODULES_PER_USER
                    string.IsNullOrEmpty(licenseInfomationLine.Level)                                   // LEVEL
                      ? null
                      : owner.GetLicenseLevelCaption(licenseInfomationLine.Level),
                    "1,0",                                                                              // USAGE
                    "0",                                                                                // UNLIMITED
                    "0",                                                                                // NOT_APPLICABLE
                    Draritix.Basics.Licensing.LicenseEntryStatus.Matched.ToString(),                  // STATUS
                    licenseInfomationLine.Value                                                         // MODULE
                  ]
                );
            }

            break;
          }
        }
      }
    }
    finally
    {
      // Disposal runs in finally so the enumerator is released even when the caller stops
      // enumerating early or a row fails; iterator finally blocks run on Dispose of the outer
      // enumeration.
      dps.Dispose();
    }
  }
  #endregion TABLE_LICENSE_DETAILS
}
