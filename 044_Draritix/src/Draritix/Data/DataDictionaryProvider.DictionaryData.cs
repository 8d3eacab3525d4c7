/*
 * Produces the rows of several data dictionary tables as sparse arrays, each drawn from a pool
 * with a width that matches the number of values passed. The provider table pairs the manager's
 * active data containers, passed through TryWhere with the query's six provider columns, with each
 * container's filter-to-table-function parameter mapping, and yields one row per parameter. The
 * function table lists each known function with its license state. The glossary, term and
 * translation tables read the translation files: English for the glossary list, and every served
 * language for terms. Every method is an iterator, so no lookups or license checks run until the
 * caller enumerates the result, and rows are handed out one at a time rather than collected.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using static Draritix.Basics.Helpers;

namespace Draritix.Data;

/// <summary>
/// Provides the DataDictionary.
/// </summary>
public partial class DataDictionaryProvider
    : GenericServiceDataProvider
{
    /// <summary>
    /// Builds one row for each parameter of each function of each provider that passes the
    /// OS-property check. A provider without a mapping yields no rows. Rows follow the providers'
    /// preference order, then function name, then parameter source column name, so the same input
    /// gives the same output.
    /// </summary>
    public IEnumerable<ISparseArray> GetDictionaryDataObjectFieldRows(GlobalState          owner, 
                                                                               ExecutionOptions     executionOptions, 
                                                                               SparseArrayPool      sparseArrayPool, 
                                                                               ObjectDefinition     objectDefinition,
                                                                               SqlExecutionStep     sqlExecutionStep,
                                                                               IProviderManager     manager, 
                                                                               QueryObject          queryObject)
    {
        // objectDefinition may be null; then fields is null, all six column variables below are
        // null, and those nulls are what reach TryWhere.
        DatabaseColumnDefinitionCollection fields = objectDefinition?.GetFields(owner, executionOptions, sqlExecutionStep);

        // Each lookup passes true, and the column it finds is handed to the TryWhere call that
        // reads the provider property of the same name.
        DatabaseColumn providerNameField              = fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_NAME",                  true);
        DatabaseColumn providerDescriptionField       = fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DESCRIPTION",           true);
        DatabaseColumn providerShortNameField         = fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_SHORT_NAME",             true);
        DatabaseColumn providerDataContainerAliasField= fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ALIAS",   true);
        DatabaseColumn providerDataContainerIdField   = fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ID",      true);
        DatabaseColumn providerObjectIdField          = fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_INSTANCE_UID",          true);

        // Each TryWhere call gets the queryObject, one of the looked-up columns and a selector for
        // the matching provider property, in the same order as the lookups above. The input is the
        // manager's active containers with their aliases, sorted by preference.
        IEnumerable <KeyValuePair<string, IDataProvider>> ipl
            = manager.GetActiveDataContainersWithAliasSortedByPreference(owner, executionOptions, sqlExecutionStep)
                     .TryWhere(owner, executionOptions, queryObject, providerNameField, providerId => providerId.Value.Name)
                     .TryWhere(owner, executionOptions, queryObject, providerDescriptionField, providerId => providerId.Value.Description)
                     .TryWhere(owner, executionOptions, queryObject, providerShortNameField, providerId => providerId.Value.ShortName)
                     .TryWhere(owner, executionOptions, queryObject, providerDataContainerAliasField, providerId => providerId.Value.DataContainerAlias)
                     .TryWhere(owner, executionOptions, queryObject, providerDataContainerIdField, providerId => providerId.Value.DataContainerId)
                     .TryWhere(owner, executionOptions, queryObject, providerObjectIdField, providerId => providerId.Value.ObjectId)
                ;

        // The license check runs once, before the loop, and its result is reused for every
        // provider passed to RestrictOsQueries.
        var hasAccessToOsProperties  = LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);
        
        foreach (KeyValuePair<string, IDataProvider> provider in ipl)
        {
            var genericProviderState = provider.Value;

            // Only providers for which RestrictOsQueries returns true, given the license result
            // and the provider name, contribute rows; the rest are skipped entirely.
            if (RestrictOsQueries(owner, executionOptions, hasAccessToOsProperties, genericProviderState.Name))
            {
                SimpleFilterToTableFunctionParameterMapping? mapping = genericProviderState.GetFilterToTableFunctionParameterMapping(owner, executionOptions, sqlExecutionStep);

                // A null mapping means this provider has no table functions to describe, so it
                // yields nothing.
                if (mapping != null)
                {
                    // Copying the mapping into a new list lets it be sorted by function key
                    // without changing the mapping itself; the default string comparer is
                    // culture-sensitive.
                    List<KeyValuePair<string, SimpleFilterToTableFunctionParameter[]>> parameterNamesPerFunction
                        = mapping.ToList();

                    // Make deterministic to make testing easier.
                    parameterNamesPerFunction.Sort((a, b) => Comparer<string>.Default.Compare(a.Key, b.Key));

                    foreach (var functionKey in parameterNamesPerFunction)
                    {
                        // Array.Clone makes a shallow copy, so the in-place sort below reorders
                        // only this copy and not the array held by the mapping; the parameter
                        // objects themselves are shared.
                        SimpleFilterToTableFunctionParameter[] parametersClone = (SimpleFilterToTableFunctionParameter[])functionKey.Value.Clone();

                        // Parameters are ordered by SourceColumnName, a value used only for
                        // sorting and not put in the row.
                        Array.Sort(parametersClone, (ar, to) => Comparer<string>.Default.Compare(ar.SourceColumnName, to.SourceColumnName));

                        foreach (var parameter in parametersClone)
                        {
                            // The 11 passed as the width must match the number of values that
                            // follow. The values are in catalogue column order, and each column
                            // name is noted beside its value. PROVIDER_FUNCTION_NAME is filled
                            // from the function key.
                            var result
                                = SparseArray.CreateWithPooling(owner, executionOptions, 11, sparseArrayPool,
                                                                provider.Value.Name,                             // PROVIDER_NAME
                                                                provider.Value.Description,                      // PROVIDER_DESCRIPTION
                                                                provider.Value.ShortName,                        // PROVIDER_SHORT_NAME
                                                                provider.Value.DataContainerAlias,               // PROVIDER_DATA_CONTAINER_ALIAS
                                                                provider.Value.DataContainerId,                  // PROVIDER_DATA_CONTAINER_ID
                                                                provider.Value.ObjectId,                         // PROVIDER_INSTANCE_UID
                                                                functionKey.Key,                                 // PROVIDER_FUNCTION_NAME
                                                                parameter.FromParameterName,                     // PROVIDER_FUNCTION_PARAMETER_FROM
                                                                parameter.ToParameterName,                       // PROVIDER_FUNCTION_PARAMETER_TO
                                                                parameter.Documentation,                         // PROVIDER_FUNCTION_PARAMETER_DOCUMENTATION
                                                                parameter.AdditionalInformation                  // PROVIDER_FUNCTION_PARAMETER_ADDITIONAL_INFORMATION
                                                                );

                            // Each row goes to the caller as soon as it is built, and the loops
                            // resume here on the next MoveNext.
                            yield return result;
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// Provides information about Draritix Data Viewer Query functions.
    /// </summary>
    public IEnumerable<ISparseArray> GetDictionaryDataFunctionRows(GlobalState      owner, 
                                                                            ExecutionOptions executionOptions, 
                                                                            SparseArrayPool  sparseArrayPool)
    {
        // One row per function name from KnownFunctions.GetAllFunctions, in the order it returns
        // them.
        foreach (var keyValue in KnownFunctions.GetAllFunctions(owner, executionOptions))
        {
            // The license requirements object and the application are fetched again for each
            // function. IsLicensed returns the licensed flag and sets isPartof through its out
            // parameter, which fills IS_PART_OF_LICENSE.
            bool isLicensed = FunctionLicenseRequirementsBase.GetCurrent(owner, executionOptions)
                                                             .IsLicensed(owner, executionOptions, Application.GetMyApp(owner, executionOptions, false, null),
                                                                         keyValue, out bool isPartof);

            // Width 3 matches the three values: the function name, the licensed flag and the
            // part-of-license flag.
            var result
                = SparseArray.CreateWithPooling(owner, executionOptions, 3, sparseArrayPool,
                                                keyValue, // FUNCTION_NAME
                                                isLicensed, // IS_LICENSED
                                                isPartof // IS_PART_OF_LICENSE
                );

            yield return result;
        }
    }

    /// <summary>
    /// Provides information about the glossaries.
    /// </summary>
    public IEnumerable<ISparseArray> GetDictionaryDataGlossaries(GlobalState      owner, 
                                                                          ExecutionOptions executionOptions, 
                                                                          SparseArrayPool  sparseArrayPool)
    {
        // Glossaries are read from the English translations only, so each glossary gives exactly
        // one row whatever languages are served.
        foreach (TranslationsFileGlossary file in Translations.GetLanguageTranslations(owner, executionOptions, "en").Glossaries)
        {
            // GLOSSARY_DESCRIPTION holds the raw description and GLOSSARY_DESCRIPTION_TRANSLATED
            // holds GetTrimmedTranslation applied to it under the current execution options; width
            // 6 matches the six values.
            var result
                = SparseArray.CreateWithPooling(
                                                owner
                                                , executionOptions
                                                , 6
                                                , sparseArrayPool

                                                , file.Code           // GLOSSARY_CODE
                                                , file.Description    // GLOSSARY_DESCRIPTION
                                                , GetTrimmedTranslation(owner, executionOptions, file.Description)
                                                                      // GLOSSARY_DESCRIPTION_TRANSLATED
                                                , file.Language       // GLOSSARY_LANGUAGE_CODE
                                                , file.Copyright      // GLOSSARY_COPYRIGHT 
                                                , file.Documentation  // GLOSSARY_DOCUMENTATION
                                                );

            yield return result;
        }
    }

    /// <summary>
    /// Provides information about the glossary terms.
    /// </summary>
    public IEnumerable<ISparseArray> GetDictionaryDataGlossaryTerms(GlobalState      owner, 
                                                                             ExecutionOptions executionOptions, 
                                                                             SparseArrayPool  sparseArrayPool)
    {
        // Rows are grouped by served language code, and within a language they keep the order of
        // that language's GlossaryTerms, so a term appears once for each language that defines it.
        foreach (string languageCode in DefaultTranslationFiles.ServedLanguageCodes)
        {
            foreach (TranslationsFileGlossaryTerm glossarTerm in Translations.GetLanguageTranslations(owner, executionOptions, languageCode).GlossaryTerms)
            {
                // LANGUAGE_CODE comes from the loop, not from the term, and the same term object
                // is passed as both arguments to GetGlossaryTermText; width 5 matches the five
                // values.
                var result
                    = SparseArray.CreateWithPooling(
                                                    owner
                                                    , executionOptions
                                                    , 5
                                                    , sparseArrayPool
                                                    
                                                    , glossarTerm.Glossary  // GLOSSARY_CODE
                                                    , glossarTerm.Term      // GLOSSARY_TERM
                                                    , languageCode          // LANGUAGE_CODE
                                                    , GetGlossaryTermText(glossarTerm, glossarTerm)
                                                                            // TRANSLATION
                                                    , glossarTerm.Resource  // RESOURCE
                                                    );

                yield return result;
            }
        }
    }

    /// <summary>
    /// Provides information about the translations by resource.
    /// </summary>
    public IEnumerable<ISparseArray> GetDictionaryDataTranslations(GlobalState      owner, 
                                                                           ExecutionOptions executionOptions, 
                                                                           SparseArrayPool  sparseArrayPool)
    {
        // The key is term plus language only, not glossary, so two glossaries sharing a term in
        // one language give one entry, the first one met. Example: term T listed in glossary A and
        // then in glossary B for language de yields a single de row, taken from A.
        var resourcesByGlossaryTermLanguageCodes 
            = new Dictionary<(string glossaryTermCode, string languageCode), TranslationsFileGlossaryTerm>();

        foreach (TranslationsFileGlossary file in Translations.GetLanguageTranslations(owner, executionOptions, "en").Glossaries)
        {
            foreach (string languageCode in DefaultTranslationFiles.ServedLanguageCodes)
            {
                foreach (TranslationsFileGlossaryTerm glossarTerm in Translations.GetLanguageTranslations(owner, executionOptions, languageCode).GlossaryTerms)
                {
                    // Checking before Add keeps the first term seen for each key; Dictionary.Add
                    // would throw ArgumentException on a repeated key.
                    if (!resourcesByGlossaryTermLanguageCodes.TryGetValue((glossarTerm.Term, languageCode), out var _))
                    {
                        resourcesByGlossaryTermLanguageCodes.Add((glossarTerm.Term, languageCode), glossarTerm);
                    }
                }
            }
        }
        
        // One row per distinct term and language pair, built only after all languages have been
        // read.
        foreach (var keyValue in resourcesByGlossaryTermLanguageCodes)
        {
            // The fourth value has no column note; it is GetGlossaryTermText for the stored term,
            // as in the per-language term rows, and width 5 matches the five values.
            var result
                = SparseArray.CreateWithPooling(
                                                owner
                                                , executionOptions
                                                , 5
                                                , sparseArrayPool
                                                
                                                , keyValue.Value.Glossary              // GLOSSARY_CODE
                                                , keyValue.Value.Term                  // GLOSSARY_TERM
                                                , keyValue.Key.languageCode            // LANGUAGE_CODE
                                                , GetGlossaryTermText(keyValue.Value, keyValue.Value)
                                                , keyValue.Value.Resource              // RESOURCE
                                                );

            yield return result;
        }
    }
}
