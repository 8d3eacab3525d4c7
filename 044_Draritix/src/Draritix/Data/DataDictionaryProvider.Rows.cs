using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// What the row generators of the data dictionary share.
/// </summary>
public partial class DataDictionaryProvider
{
    /// <summary>
    /// The marker shown instead of the value of a provider attribute whose value is not shown at all.
    /// </summary>
    internal const string Unprovided = "Unprovided";

    /// <summary>
    /// The unique identifier in the single row of the test tables DUAL and DOUBLE.
    /// </summary>
    private static readonly Guid DualRowGuid = new Guid(1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11);

    /// <summary>
    /// The binary value in the single row of the test tables DUAL and DOUBLE.
    /// </summary>
    private static readonly byte[] DualRowBinary = { 0x00, 0x01, 0x7F, 0x80, 0xFF };

    /// <summary>
    /// The record types of the products which describe their files through an OpenAPI specification derived at run
    /// time, with the options of that specification. The views describe the types, so no file name mask is given.
    /// </summary>
    private static readonly (Type, Func<NdjsonOpenApiOptions>)[] NdjsonOpenApiDataSources =
    {
        (typeof(ExecutionLog), () => ExecutionLog.GetOpenApiOptions(null)),
        (typeof(LoggedSessionIO), () => LoggedSessionIO.GetOpenApiOptions(null)),
        (typeof(TraceContext), () => TraceContext.GetOpenApiOptions(null)),
    };

    /// <summary>
    /// The glossary of the data dictionary itself; its sources hold no terms for it.
    /// </summary>
    private static readonly ProviderGlossary DataDictionaryGlossary = new ProviderGlossary();

    /// <summary>
    /// The properties of the active licence contract key and their values, as the licence system lists them for the
    /// user: the rubric in LICENSE_DETAIL, the property in LICENSE_VALUE and its value in DESCRIPTION. Empty without a
    /// licence.
    /// </summary>
    private static IEnumerable<ISparseArray> GetRowsLicenseProperties(GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool)
    {
        LicenseInfo licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);

        if (licenseInfo == null)
        {
            yield break;
        }

        foreach (LicenseDetailsEntry entry in licenseInfo.GetDetailsEntries(owner, executionOptions).Where(entry => entry.DisplayToUser))
        {
            yield return SparseArray.CreateWithPooling(owner, executionOptions, 11, sparseArrayPool, entry.Type, entry.Name, entry.Value?.ToString());
        }
    }

    /// <summary>
    /// Adds the views of the database behind the data dictionary to its tables.
    /// </summary>
    private void AddViewsOfBackingDatabases(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
        => AddObjectsOfBackingDatabase(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "view");

    /// <summary>
    /// Adds the indexes of the database behind the data dictionary to its tables.
    /// </summary>
    private void AddIndexesOfBackingDatabases(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata)
        => AddObjectsOfBackingDatabase(owner, executionOptions, sqlExecutionStep, dataContainerMetadata, "index");

    /// <summary>
    /// Adds the objects of a type of the database behind the data dictionary, when it is opened, to its tables;
    /// names already known are kept as they are.
    /// </summary>
    private void AddObjectsOfBackingDatabase(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DataContainerMetadata dataContainerMetadata, string tableType)
    {
        if (BackingDatabaseProvider == null)
        {
            return;
        }

        DataContainerMetadata backingMetadata = TryGetDataContainerMetadata(owner, executionOptions, sqlExecutionStep, BackingDatabaseProvider);

        if (backingMetadata == null)
        {
            return;
        }

        foreach (ObjectDefinition objectDefinition in backingMetadata.Values.Where(o => string.Equals(o.TableType, tableType, StringComparison.OrdinalIgnoreCase)).ToList())
        {
            string fullQualifiedName = objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            if (dataContainerMetadata.GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, fullQualifiedName) == null)
            {
                dataContainerMetadata.Add(owner, executionOptions, sqlExecutionStep, fullQualifiedName, objectDefinition);
            }
        }
    }

    /// <summary>
    /// Whether the provider is shown in the data dictionary: a provider that gives access to the operating system only
    /// when the licence allows it; <paramref name="reason"/> tells why not.
    /// </summary>
    internal static bool IsProviderVisible(GlobalState owner, ExecutionOptions executionOptions, IDataProvider provider, out string reason)
    {
        reason = RestrictOsQueries(owner, executionOptions, LicenseUtility.AllowAccessToOsProperties(owner, executionOptions), provider.Name)
            ? null
            : $"The provider '{provider.Name}' gives access to the operating system, which the licence does not allow.";

        return reason == null;
    }

    /// <summary>
    /// The provider of a type: the provider itself when it is of that type, else the first of the providers.
    /// </summary>
    private static IDataProvider _internalGetProviderByType(IDataProvider provider, Lazy<List<IDataProvider>> allProviders, Type definingType)
    {
        return provider.GetType() == definingType
            ? provider
            : allProviders.Value.FirstOrDefault(candidate => candidate.GetType() == definingType);
    }

    /// <summary>
    /// Whether a client may cache the rows of the table.
    /// </summary>
    private static bool GetClientSideCacheableDefaulted(ObjectDefinition objectDefinition)
        => objectDefinition.ClientSideCacheable;

    /// <summary>
    /// Builds the rows of the keys of the tables: the state that the rows of one request share.
    /// </summary>
    private sealed partial class KeyColumnRowBuilder
    {
        private readonly GlobalState owner;
        private readonly ExecutionOptions executionOptions;
        private readonly SqlExecutionStep sqlExecutionStep;
        private readonly SparseArrayPool sparseArrayPool;

        /// <summary>
        /// Number of values of a row.
        /// </summary>
        private readonly int columns;

        /// <summary>
        /// Whether the rows are of foreign keys rather than of primary and unique keys.
        /// </summary>
        private readonly bool foreignKeys;

        /// <summary>
        /// Identification of the next row, starting at 1.
        /// </summary>
        private long id = 1;

        internal KeyColumnRowBuilder(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, int columns, bool foreignKeys)
        {
            this.owner = owner;
            this.executionOptions = executionOptions;
            this.sqlExecutionStep = sqlExecutionStep;
            this.sparseArrayPool = sparseArrayPool;
            this.columns = columns;
            this.foreignKeys = foreignKeys;
        }
    }

    /// <summary>
    /// The bounds which the conditions of a query put on one column, as far as they can be read from conditions that
    /// must all hold.
    /// </summary>
    private sealed class ColumnBounds
    {
        private readonly GenericDataComparer comparer;
        private readonly SimpleFilter[] filters;

        public ColumnBounds(GlobalState owner, ExecutionOptions executionOptions, GenericDataComparer comparer, QueryObject queryObject, string columnName)
        {
            this.comparer = comparer;

            filters = queryObject == null || !queryObject.HasAnyFilter || !FilterGroup.AreJoinedByAnd(queryObject.FilterGroups)
                ? Array.Empty<SimpleFilter>()
                : queryObject
                    .GetAllFilters()
                    .Where(f => f.Field != null
                                && f.SubQueryObject == null
                                && f.EquationOperation == EquationOperation.None
                                && SqlUtility.ColumnNameComparer.Equals(f.Field.Name, columnName))
                    .ToArray();
        }

        /// <summary>
        /// The lowest and the highest value the conditions allow, both included; null where no condition bounds the
        /// column on that side.
        /// </summary>
        public void GetBounds<T>(GlobalState owner, ExecutionOptions executionOptions, out T lowest, out T highest)
        {
            object low = null;
            object high = null;

            foreach (SimpleFilter filter in filters)
            {
                switch (filter.CompareOperator)
                {
                    case CompareOperator.Equals:
                        low = Tighter(low, filter.Value, true);
                        high = Tighter(high, filter.Value, false);
                        break;
                    case CompareOperator.MoreThan:
                    case CompareOperator.MoreThanOrEqual:
                        low = Tighter(low, filter.Value, true);
                        break;
                    case CompareOperator.LessThan:
                    case CompareOperator.LessThanOrEqual:
                        high = Tighter(high, filter.Value, false);
                        break;
                    case CompareOperator.Between:
                        low = Tighter(low, filter.Value, true);
                        high = Tighter(high, filter.Value2, false);
                        break;
                }
            }

            lowest = Convert<T>(low);
            highest = Convert<T>(high);
        }

        private object Tighter(object current, object candidate, bool lower)
        {
            if (candidate == null)
            {
                return current;
            }

            if (current == null)
            {
                return candidate;
            }

            int comparison = comparer.Compare(candidate, current);

            return lower ? (comparison > 0 ? candidate : current) : (comparison < 0 ? candidate : current);
        }

        private static T Convert<T>(object value)
        {
            if (value == null)
            {
                return default;
            }

            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);

            return (T)System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
        }
    }
}
