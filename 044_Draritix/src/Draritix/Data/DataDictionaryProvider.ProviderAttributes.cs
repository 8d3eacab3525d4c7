/*
 * Builds rows for three data dictionary views as pooled sparse arrays: the attributes of each
 * active provider, the list of countries with a service area flag, and the live system columns of
 * each active data container. Both provider methods get the view's field definitions first and use
 * them to narrow the provider manager's preference-sorted containers through a chain of TryWhere
 * calls. They then skip operating-system-level providers unless the license allows access to OS
 * properties. All three methods are iterators, so no provider is queried and no array is taken
 * from the pool until the caller enumerates the result.
 */
using Draritix.Basics;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data;

/// <summary>
/// Exposes objects, columns and functions to query.
/// </summary>
public partial class DataDictionaryProvider : GenericServiceDataProvider
{
    /// <summary>
    /// Provides the active provider attributes.
    /// </summary>
    /// <param name="providerManager">             The provider manager. </param>
    /// <param name="executionOptions">             Options for controlling the execution. </param>
    /// <param name="sqlExecutionStep">             The SQL execution step. </param>
    /// <param name="objectDefinition">             Definition for the object. </param>
    /// <param name="queryObject">                  The query object. </param>
    /// <param name="sparseArrayPool">              The arrays pool. </param>
    /// <param name="owner">                        The owner. </param>
    /// <returns>
    /// Provider attributes.
    /// </returns>
    private static IEnumerable<ISparseArray> GetActiveProviderAttributes(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
        IProviderManager providerManager, ObjectDefinition objectDefinition, QueryObject queryObject,
        SparseArrayPool sparseArrayPool)
    {
        // When objectDefinition is null, columns stays null and every column lookup below passes
        // null to TryWhere instead of failing.
        var columns = objectDefinition
            ?.GetFields(owner, executionOptions, sqlExecutionStep);

        // Each TryWhere pairs one named output column with the container property that fills it,
        // so filters in the query on that column can narrow the container list before any
        // attribute rows are built.
        var dataContainers = providerManager.GetActiveDataContainersWithAliasSortedByPreference(
            owner, executionOptions, sqlExecutionStep)
            .TryWhere(
                owner, executionOptions, queryObject,
                columns
                    ?.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                        owner, executionOptions, "PROVIDER_NAME"),
                ar => ar.Value.Name)
            .TryWhere(
                owner, executionOptions, queryObject,
                columns
                    ?.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                        owner, executionOptions, "PROVIDER_DESCRIPTION"),
                ar => ar.Value.Description)
            .TryWhere(
                owner, executionOptions, queryObject,
                columns
                    ?.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                        owner, executionOptions, "PROVIDER_SHORT_NAME"),
                ar => ar.Value.ShortName)
            .TryWhere(
                owner, executionOptions, queryObject,
                columns
                    ?.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                        owner, executionOptions, "PROVIDER_DATA_CONTAINER_ALIAS"),
                ar => ar.Value.DataContainerAlias)
            .TryWhere(
                owner, executionOptions, queryObject,
                columns
                    ?.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                        owner, executionOptions, "PROVIDER_DATA_CONTAINER_ID"),
                ar => ar.Value.DataContainerId)
            .TryWhere(
                owner, executionOptions, queryObject,
                columns
                    ?.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                        owner, executionOptions, "PROVIDER_INSTANCE_UID"),
                ar => ar.Value.ObjectId);

        // The license check runs once per enumeration and guards both the whole-provider skip and
        // the per-attribute skip below.
        var allowOs = LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);

        foreach (var dataContainer in dataContainers)
        {
            var dataProvider = dataContainer.Value;

            // A provider that is itself OS-level is dropped with all its attributes when the
            // license forbids OS properties.
            if (!allowOs
                && KnownProviders.IsOsLevelProvider(owner, executionOptions, dataProvider.Name))
            {
                continue;
            }

            foreach (var providerAttribute in dataProvider.ProviderAttributes)
            {
                // Attributes that reveal OS properties are dropped individually, even when their
                // provider is not OS-level.
                if (!allowOs
                    && providerAttribute.ValueRevealsOsProperties)
                {
                    continue;
                }

                string value;
                string defaultValue;

                // Attributes without a getter get a null display value, and GetValue is never
                // called for them.
                var displayValue = providerAttribute.HasGetter
                    ? providerAttribute.GetValue(owner, executionOptions, sqlExecutionStep)?.ToString()
                    : null;

                var displayDefaultValue = providerAttribute.DefaultValue?.ToString();

                // Null and empty compare as equal here, and getter-less attributes are never
                // marked changed. For example, value "10" with default "10" gives false, and value
                // null with default "5" on an attribute with a getter gives true.
                var isChanged = providerAttribute.HasGetter && !string.Equals(
                    displayValue ?? string.Empty,
                    displayDefaultValue ?? string.Empty);

                // isChanged was computed from the real strings before masking, so a masked or
                // hidden row still reports whether its value differs from the default.
                if (providerAttribute.ValueDisplaySecurityLevel
                    == ProviderAttributeValueDisplaySecurityLevel.Obfuscate)
                {
                    // The default is masked too, since showing it could expose the value whenever
                    // isChanged is false.
                    value = "***";
                    defaultValue = "***";
                }
                else if (providerAttribute.ValueDisplaySecurityLevel
                         == ProviderAttributeValueDisplaySecurityLevel.Hide)
                {
                    // A hidden attribute gets the Unprovided marker in both columns instead of
                    // asterisks.
                    value = Unprovided;
                    defaultValue = Unprovided;
                }
                else
                {
                    value = displayValue;
                    defaultValue = displayDefaultValue;
                }

                // The Type is read once here and unwrapped in the row below, so a nullable
                // property such as int? is reported by its underlying type name, Int32.
                var propertyType = providerAttribute.Type;

                // The arguments are positional and their count matches the 28 passed here. Adding
                // or moving a column means changing both this count and the argument order. The
                // fourth-last value is true only for the Show security level. Allowed values are
                // joined with a bare comma.
                yield return SparseArray.CreateWithPooling(
                    owner,
                    executionOptions,
                    28,
                    sparseArrayPool,
                    dataProvider.Name,
                    dataProvider.Description,
                    dataProvider.ShortName,
                    dataProvider.DataContainerAlias,
                    dataProvider.DataContainerId,
                    dataProvider.ObjectId,
                    providerAttribute.Code,
                    providerAttribute.Description,
                    value,
                    DataBasicUtility.ConvertToString(owner, executionOptions, providerAttribute.Origin),
                    defaultValue,
                    providerAttribute.ValueDisplaySecurityLevel
                    == ProviderAttributeValueDisplaySecurityLevel.Show,
                    providerAttribute.AllowSetFromConnectionString,
                    providerAttribute.AllowSetFromLogOn, providerAttribute.AllowSetFromProviderFile,
                    providerAttribute.AllowSetFromSetStatement, providerAttribute.HasGetter,
                    providerAttribute.HasSetter, providerAttribute.Obsoleted,
                    DataBasicUtility.ConvertToString(owner, executionOptions, providerAttribute.ValueKind),
                    providerAttribute.AllowedValues == null
                        ? null
                        : string.Join(",", providerAttribute.AllowedValues),
                    providerAttribute.Required, providerAttribute.Label, isChanged,
                    providerAttribute.Category?.Name, providerAttribute.Category?.Label, propertyType == null
                        ? null
                        : (Nullable.GetUnderlyingType(propertyType) ?? propertyType).Name,
                    providerAttribute.Explanation
                );
            }
        }
    }

    /// <summary>
    /// Gets the live service area countries.
    /// <para/>
    /// Service area defines a group of countries with different online data availability in Draritix Query.
    /// </summary>
    /// <param name="sparseArrayPool">              The arrays pool. </param>
    /// <param name="executionOptions">             Options for controlling the execution. </param>
    /// <param name="owner">                        The owner. </param>
    /// <returns>
    /// The service area countries.
    /// </returns>
    private static IEnumerable<ISparseArray> GetServiceAreaCountries(
        GlobalState owner, ExecutionOptions executionOptions,
        SparseArrayPool sparseArrayPool)
    {
        // The mapping serves only as a set of ISO codes here; its values are never read.
        var serviceAreaCountriesMapping = CountryInfo.ServiceAreaCountriesMapping;
        // Every known country gets a row; the service area only sets a flag and does not filter
        // the list.
        var countries = CountryInfo.All;

        foreach (var country
                 in countries)
        {
            // A country is in the service area exactly when its ISO code is a key of the mapping.
            var serviceAreaCountry = serviceAreaCountriesMapping.ContainsKey(country.IsoCode);

            // Twelve positional values. UTC offsets are sorted by name before being joined with ",
            // ", so the text is stable regardless of their stored order.
            yield return SparseArray.CreateWithPooling(
                owner, executionOptions,
                12,
                sparseArrayPool,
                country.Name,
                country.IsoCode,
                country.CountryCallingCode,
                country.NationalDialingPlanPrefix,
                country.TopLevelDomain,
                country.SingleLanguageCode,
                country.NameResourceKey,
                country.IbanLength,
                StringifyFormat.JoinNull(
                    ", ",
                    country.UtcOffsets?.OrderBy(ar => ar.Name)),
                country.IsEuMember,
                country.IsSepaMember,
                serviceAreaCountry
            );
        }
    }

    /// <summary>
    /// Gets the live system columns of the active data containers.
    /// </summary>
    /// <param name="executionOptions">             Options for controlling the execution. </param>
    /// <param name="sqlExecutionStep">             The SQL execution step. </param>
    /// <param name="providerManager">             The provider manager. </param>
    /// <param name="objectDefinition">             Definition for the object. </param>
    /// <param name="queryObject">                  The query object. </param>
    /// <param name="sparseArrayPool">              The arrays pool. </param>
    /// <param name="owner">                        The owner. </param>
    /// <returns>
    /// The system columns.
    /// </returns>
    private static IEnumerable<ISparseArray> GetSystemColumnsSynchronized(
        GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep,
        IProviderManager providerManager, ObjectDefinition objectDefinition, QueryObject queryObject,
        SparseArrayPool sparseArrayPool)
    {
        // As in the attribute view, a null object definition gives null columns, and each filter
        // lookup then receives null.
        var columns = objectDefinition
            ?.GetFields(owner, executionOptions, sqlExecutionStep);

        // Only the alias and instance UID columns can narrow the containers here, because system
        // column rows are produced by the provider itself.
        var dataContainers = providerManager.GetActiveDataContainersWithAliasSortedByPreference(
                owner, executionOptions, sqlExecutionStep)
            .TryWhere(
                owner, executionOptions, queryObject,
                columns
                    ?.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                        owner, executionOptions, "DATA_CONTAINER_ALIAS"),
                ar => ar.Value.DataContainerAlias)
            .TryWhere(
                owner, executionOptions, queryObject,
                columns
                    ?.GetDatabaseColumnDefinitionByColumnNameUnsafe(
                        owner, executionOptions, "PROVIDER_INSTANCE_UID"),
                ar => ar.Value.ObjectId);

        // The same license check is applied, but only at provider level, because system columns
        // are not checked one by one.
        var allowOs = LicenseUtility.AllowAccessToOsProperties(owner, executionOptions);

        foreach (var dataContainer in dataContainers)
        {
            var dataProvider = dataContainer.Value;

            if (!allowOs
                && KnownProviders.IsOsLevelProvider(owner, executionOptions, dataProvider.Name))
            {
                continue;
            }

            // The columns are collected in a list first, because C# does not allow yield return
            // inside a try block that has a catch clause.
            List<ISparseArray> systemColumns;

            try
            {
                // ToList forces the provider's whole live enumeration inside the try, so a failure
                // part-way drops that provider's partial columns instead of emitting half of them.
                systemColumns = dataProvider.GetSystemColumnsLive(owner, executionOptions, sqlExecutionStep)
                                            .ToList();
            }
            catch (Exception e) when (e is not OperationCanceledException)
            {
                // Other failures are traced, and only this container is left out; the remaining
                // containers are still listed.
                TraceDataContainerLeftOut(owner, executionOptions, dataProvider, "live columns", e);
                continue;
            }

            // Rows come straight from the provider and are passed on without copying or
            // re-pooling.
            foreach (var systemColumn in systemColumns)
            {
                yield return systemColumn;
            }
        }
    }
}
