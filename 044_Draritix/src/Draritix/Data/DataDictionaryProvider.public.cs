/*
 * Builds the data dictionary rows that describe provider attributes and provider glossary terms,
 * with one pooled sparse array per row. Both methods are iterators, so no work happens until the
 * caller enumerates them. Each method first narrows the active providers with six chained TryWhere
 * calls on the provider identity columns. It then drops OS-level providers when the license check
 * denies access to OS properties. The attribute rows also mask values by their display security
 * level and name the provider or known base type that defines each attribute, while the glossary
 * rows number each provider's terms from one.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data
{
  /// <summary>
  /// A provider for the data dictionary.
  /// </summary>
  public partial class DataDictionaryProvider
  {
    /// <summary>
    /// Returns the rows with the attributes of the active providers.
    /// </summary>
    /// <param name="owner">Owner of the session.</param>
    /// <param name="executionOptions">Options on how to retrieve the information.</param>
    /// <param name="executionStep">SQL execution step information.</param>
    /// <param name="manager">Manager for the providers.</param>
    /// <param name="sparseArrayPool">Pool to create the rows from.</param>
    /// <param name="objectDefinition">Definitions of the object which should be available after calling.</param>
    /// <param name="queryObject">Extra information about the table query.</param>
    private static IEnumerable<ISparseArray> GetProviderAttributeRows(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep executionStep, IProviderManager manager, SparseArrayPool sparseArrayPool, ObjectDefinition? objectDefinition, QueryObject queryObject)
    {
      // As this is an iterator, this line and all that follow run on the first MoveNext, not at
      // call time. When objectDefinition is null, fields is null, and every column definition
      // handed to TryWhere below is null as well.
      var fields = objectDefinition?.GetFields(owner, executionOptions, executionStep);

      // Each TryWhere receives queryObject, the column definition for one identity column and the
      // provider property that feeds that column, so that query conditions on that column can be
      // checked against the property. The final selector casts ObjectId to object? so that its
      // result type matches the object? slot.
      var providers =
        manager.GetActiveDataProvidersSortedByPreference(owner, executionOptions, executionStep)
        .TryWhere(
          owner, executionOptions, queryObject,
          fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_NAME", true),
          provider => provider.Name
        )
        .TryWhere(
          owner, executionOptions, queryObject,
          fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DESCRIPTION", true),
          provider => provider.Description
        )
        .TryWhere(
          owner, executionOptions, queryObject,
          fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_SHORT_NAME", true),
          provider => provider.ShortName
        )
        .TryWhere(
          owner, executionOptions, queryObject,
          fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ALIAS", true),
          provider => provider.DataContainerAlias
        )
        .TryWhere(
          owner, executionOptions, queryObject,
          fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ID", true),
          provider => provider.DataContainerId
        )
        .TryWhere(
          owner, executionOptions, queryObject,
          fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_UID", true),
          provider => (object?)provider.ObjectId
        );

      // This list holds every registered provider that IsProviderVisible accepts, and the reason
      // it reports is discarded. Lazy builds the list at most once per enumeration, and only when
      // its Value is first read.
      var allProviders =
        new Lazy<List<IDataProvider>>(
          () => manager.GetAllRegisteredDataProvidersSortedByPreference(owner, executionOptions)
            .Where(provider => DataDictionaryProvider.IsProviderVisible(owner, executionOptions, provider, out var reason))
            .ToList()
          );

      // The license check is made once and then reused for every provider and attribute below.
      var allowedOsLevelProperties =
        LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);

      foreach (var provider in providers)
      {
        // Without OS access, an OS-level provider is skipped as a whole, so none of its attributes
        // yields a row.
        if (!allowedOsLevelProperties && KnownProviders.IsOsLevelProvider(owner, executionOptions, provider.Name))
        {
          continue;
        }

        foreach (var attribute in provider.ProviderAttributes)
        {
          // This check is separate from the provider check above: a single attribute that reveals
          // OS properties is dropped even when its provider is not OS-level.
          if (!allowedOsLevelProperties && attribute.ValueRevealsOsProperties)
          {
            continue;
          }

          // Because attributes without a getter never reach the row, the HasGetter column is
          // always true in the output.
          if (!attribute.HasGetter)
          {
            continue;
          }

          // These two flags depend only on the provider, so they come out the same for every
          // attribute of one provider.
          var isDefaultProvider = DataDictionaryProvider.IsDefaultProvider(manager, provider);
          var isServiceProvider = provider.IsServiceProvider;

          object? value;
          object? defaultValue;

          if (attribute.ValueDisplaySecurityLevel == ProviderAttributeValueDisplaySecurityLevel.Obfuscate)
          {
            value = "***";
            defaultValue = "***";
          }
          else if (attribute.ValueDisplaySecurityLevel == ProviderAttributeValueDisplaySecurityLevel.Hide)
          {
            // For the Hide level, the Unprovided marker stands in for both values instead.
            value = DataDictionaryProvider.Unprovided;
            defaultValue = DataDictionaryProvider.Unprovided;
          }
          else
          {
            // Only this branch reads the live value. A null result, or a null default value, stays
            // null instead of becoming a string.
            value = attribute.GetValue(owner, executionOptions, executionStep)?.ToString();
            defaultValue = attribute.DefaultValue?.ToString();
          }

          // The attribute's defining type fills six columns: three describe the class and three
          // describe the provider behind it.
          var definingType = attribute.DefiningType;

          string? definingClassName;
          string? definingClassNamespace;
          string? definingClassAssemblyQualifiedName;

          string? definingProviderName;
          string? definingProviderDisplayName;
          string? definingProviderDescription;

          if (definingType != null)
          {
            // The match is looked up from the current provider and the lazy list of visible
            // providers, which is passed unevaluated.
            var definingProvider = _internalGetProviderByType(
              provider: provider,
              allProviders: allProviders,
              definingType: definingType
              );

            definingClassName = definingType.Name;
            definingClassNamespace = definingType.Namespace;
            definingClassAssemblyQualifiedName = definingType.AssemblyQualifiedName;

            if (definingProvider != null)
            {
              definingProviderName = definingProvider.Name;
              definingProviderDisplayName = definingProvider.DisplayName;
              definingProviderDescription = definingProvider.Description;
            }
            else if (definingType.FullName == "Draritix.Data.Providers.OData.JsonProviderFromHttpBase"
                     || definingType.FullName == "Draritix.Data.Providers.OData.JsonProviderFromHttpWithOAuthBase")
            {
              definingProviderName = "OData";
              definingProviderDisplayName = "OData";
              definingProviderDescription = "{res:fenladex_dd_odata_template}";
            }
            else if (definingType == typeof(XmlProviderBase))
            {
              definingProviderName = "XML";
              definingProviderDisplayName = "XML";
              definingProviderDescription = "{res:fenladex_dd_xml_template}";
            }
            else if (definingType == typeof(GenericProvider))
            {
              definingProviderName = "Shared";
              definingProviderDisplayName = "Shared";
              definingProviderDescription = "{res:fenladex_dd_generic_conn}";
            }
            else if (definingType == typeof(Draritix.Sql.V1.SqlEngine))
            {
              definingProviderName = "SQL Engine V1";
              definingProviderDisplayName = "SQL Engine V1";
              definingProviderDescription = "{res:fenladex_dd_sql_eng_v1}";
            }
            else
            {
              // Any other type keeps its class columns but leaves the three provider columns null.
              definingProviderName = null;
              definingProviderDisplayName = null;
              definingProviderDescription = null;
            }
          }
          else
          {
            // With no defining type, all six defining columns are null.
            definingClassName = null;
            definingClassNamespace = null;
            definingClassAssemblyQualifiedName = null;

            definingProviderName = null;
            definingProviderDisplayName = null;
            definingProviderDescription = null;
          }
          
          // Exactly 52 values follow the pool argument, in column order, matching the count passed
          // here; adding or removing a column means changing both. The Show column is true only
          // for the Show level. AllowedValues is joined with commas, so a list of A and B becomes
          // "A,B", while a null list stays null.
          yield return
            SparseArray.CreateWithPooling(
              owner,
              executionOptions,
              52
            ,
              sparseArrayPool,
            provider.Name,
            provider.Description,
            provider.ShortName,
            provider.DataContainerAlias,
            provider.DataContainerId,
            provider.ObjectId,
            provider.IsProductionUseAllowed,
            provider.IsPublicDataSource,
            provider.IsCommunityEdition,
            provider.IsInfluencerMaximumNumberOfJoins,
            provider.PlatformTechnicalDocumentationURL,
            provider.PlatformTechnicalSupportEmailAddress,
            provider.PlatformTechnicalSupportUrl,
            provider.PlatformTechnicalSupportPhoneNumber,
            provider.PlatformTechnicalSupportDiscordCommunity,
            provider.PlatformFunctionalDocumentationURL,
            provider.PlatformFunctionalSupportEmailAddress,
            provider.PlatformFunctionalSupportUrl,
            provider.PlatformFunctionalSupportPhoneNumber,
            provider.PlatformFunctionalSupportDiscordCommunity,
            provider.DownloadImplementationURL,
            provider.DocumentationURL,
            provider.PlatformMarketplaceUrl,
            isDefaultProvider,
            isServiceProvider,
            provider.Documentation,
            attribute.Code,
            attribute.Description,
            attribute.Explanation,
            value,
            DataBasicUtility.ConvertToString(owner, executionOptions, attribute.Origin),
            defaultValue,
            attribute.ValueDisplaySecurityLevel == ProviderAttributeValueDisplaySecurityLevel.Show,
            attribute.AllowSetFromConnectionString,
            attribute.AllowSetFromLogOn,
            attribute.AllowSetFromProviderFile,
            attribute.AllowSetFromSetStatement,
            attribute.HasGetter,
            attribute.HasSetter,
            attribute.DisplayOrder,
            attribute.Category?.Name,
            attribute.ValueRevealsOsProperties,
            attribute.Obsoleted,
            definingClassName,
            definingClassNamespace,
            definingClassAssemblyQualifiedName,
            definingProviderName,
            definingProviderDisplayName,
            definingProviderDescription,
            DataBasicUtility.ConvertToString(owner, executionOptions, attribute.ValueKind),
            attribute.AllowedValues == null
              ? null
              : string.Join(",", attribute.AllowedValues),
            attribute.Required
          );
        }
      }
    }

    /// <summary>
    /// Returns the rows with the glossary terms of the active providers.
    /// </summary>
    /// <param name="owner">Owner of the session.</param>
    /// <param name="executionOptions">Options on how to retrieve the information.</param>
    /// <param name="executionStep">SQL execution step information.</param>
    /// <param name="manager">Manager for the providers.</param>
    /// <param name="sparseArrayPool">Pool to create the rows from.</param>
    /// <param name="objectDefinition">Definitions of the object which should be available after calling.</param>
    /// <param name="queryObject">Extra information about the table query.</param>
    private static IEnumerable<ISparseArray> GetProviderGlossaryTermRows(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep executionStep, IProviderManager manager, SparseArrayPool sparseArrayPool, ObjectDefinition? objectDefinition, QueryObject queryObject)
    {
      // This filtering matches the attribute rows, so the same query conditions on the provider
      // identity columns select the same providers in both tables.
      var fields = objectDefinition?.GetFields(owner, executionOptions, executionStep);

      // The six TryWhere calls cover the same columns and selectors as for the attribute rows,
      // each pairing a column definition with its provider property.
      var providers =
        manager.GetActiveDataProvidersSortedByPreference(owner, executionOptions, executionStep)
          .TryWhere(
            owner, executionOptions, queryObject,
            fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_NAME", true),
            provider => provider.Name
          )
          .TryWhere(
            owner, executionOptions, queryObject,
            fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DESCRIPTION", true),
            provider => provider.Description
          )
          .TryWhere(
            owner, executionOptions, queryObject,
            fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_SHORT_NAME", true),
            provider => provider.ShortName
          )
          .TryWhere(
            owner, executionOptions, queryObject,
            fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ALIAS", true),
            provider => provider.DataContainerAlias
          )
          .TryWhere(
            owner, executionOptions, queryObject,
            fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_DATA_CONTAINER_ID", true),
            provider => provider.DataContainerId
          )
          .TryWhere(
            owner, executionOptions, queryObject,
            fields?.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, "PROVIDER_UID", true),
            provider => (object?)provider.ObjectId
          );

      // The license check is read once for the whole enumeration.
      var allowedOsLevelProperties =
        LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);

      foreach (var provider in providers)
      {
        // OS-level providers are left out entirely when OS access is denied. Unlike the attribute
        // rows, no check is made on individual terms.
        if (!allowedOsLevelProperties && KnownProviders.IsOsLevelProvider(owner, executionOptions, provider.Name))
        {
          continue;
        }

        // The glossary is fetched once per provider that passes the filters.
        var glossary =
          provider.GetGlossary(owner, executionOptions);

        // The ordinal restarts for each provider, so term numbers are local to that provider.
        var ordinalNumber = 0;

        foreach (var glossaryTerm in glossary.Terms)
        {
          // Exactly 10 values follow the pool argument: six provider identity columns, the ordinal
          // and three term columns. The ordinal is emitted as ordinalNumber + 1, so a provider
          // with three terms yields 1, 2 and 3.
          yield return
            SparseArray.CreateWithPooling(
              owner,
              executionOptions,
              10
            ,
              sparseArrayPool,
            provider.Name,
            provider.Description,
            provider.ShortName,
            provider.DataContainerAlias,
            provider.DataContainerId,
            provider.ObjectId,
            ordinalNumber + 1,
            glossaryTerm.Term,
            glossaryTerm.Definition,
            glossaryTerm.Documentation
          );

          // The increment runs only when the consumer asks for the next row, after the previous
          // yield has resumed.
          ordinalNumber++;
        }
      }
    }
  }
}
