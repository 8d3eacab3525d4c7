/*
 * Groups rows by join key values and pushes correlation values from outer rows down onto the inner
 * query as a filter. Compute evaluates the key projections for one row, BuildBuckets hashes rows
 * into lists under KeyComparer, and GetPartition reuses the same hash to spread keys over
 * partitions. PushOuterValuesDownAsync buffers outer rows up to a limit. When the single-key
 * conditions hold and the limit is not exceeded, it filters the inner column to the distinct outer
 * values. ChainAsync replays the buffered rows and then the rest of the outer enumerator.
 */
using Draritix.Basics;
using Draritix.Data;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

namespace Draritix.Sql.V1
{
	internal static class ProbeKey
	{
		/// <summary>
		/// Compares keys element by element. Strings go through SqlTextComparison for both equality
		/// and hashing, so two keys that are equal under SQL text rules also share a hash and land
		/// in the same bucket.
		/// </summary>
		private sealed class KeyComparer : IEqualityComparer<object[]>
		{
			public static readonly KeyComparer Instance = new KeyComparer();

			public bool Equals(object[] x, object[] y)
			{
				if (x == y)
				{
					return true;
				}
				if (x == null || y == null || x.Length != y.Length)
				{
					return false;
				}
				for (int i = 0; i < x.Length; i++)
				{
					// If either element is not a string, object.Equals decides, so a string and a
					// non-string are equal only if object.Equals says so.
					if (!(x[i] is string strX) || !(y[i] is string strY))
					{
						if (!object.Equals(x[i], y[i]))
						{
							return false;
						}
					}
					else if (!SqlTextComparison.AreEqual(strX, strY))
					{
						return false;
					}
				}
				return true;
			}

			public int GetHashCode(object[] obj)
			{
				// Combines the element hashes as hash * 31 + element. For the int key [2, 3]: 17 *
				// 31 + 2 = 529, then 529 * 31 + 3 = 16402. Elements are never null for keys from
				// Compute, which returns null rather than a key holding null.
				int hash = 17;
				foreach (object element in obj)
				{
					hash = hash * 31 + ((element is string strElement) ? SqlTextComparison.GetTextHashCode(strElement) : element.GetHashCode());
				}
				return hash;
			}
		}

		/// <summary>
		/// A single shared instance, so anything added to it is seen by every user.
		/// </summary>
		public static readonly List<ISparseArray> NoRows = new List<ISparseArray>();

		private const int DEFAULT_MAXIMUM_NUMBER_OF_PUSHED_VALUES = 10000;

		/// <summary>
		/// Rows whose key contains a null are left out, because a null key part can never match.
		/// Each bucket keeps its rows in input order.
		/// </summary>
		public static Dictionary<object[], List<ISparseArray>> BuildBuckets(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, IReadOnlyList<ProjectionMeta> innerKeys, List<ISparseArray> rows, ISparseArray pSqlVariableRow, SqlColumnDefinitionCollection oldNewTriggerFields, ISparseArray oldTriggerRow, ISparseArray newTriggerRow, SqlColumnDefinitionCollection sourceTriggerFields, ISparseArray sourceTriggerRow)
		{
			Dictionary<object[], List<ISparseArray>> buckets = new Dictionary<object[], List<ISparseArray>>(KeyComparer.Instance);
			foreach (ISparseArray row in rows)
			{
				object[] key = Compute(owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryStatePerExecution, innerKeys, row, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow);
				if (key == null)
				{
					continue;
				}
				if (!buckets.TryGetValue(key, out var bucket))
				{
					bucket = new List<ISparseArray>();
					buckets.Add(key, bucket);
				}
				bucket.Add(row);
			}
			return buckets;
		}

		public static object[] Compute(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, IReadOnlyList<ProjectionMeta> keys, ISparseArray row, ISparseArray pSqlVariableRow, SqlColumnDefinitionCollection oldNewTriggerFields, ISparseArray oldTriggerRow, ISparseArray newTriggerRow, SqlColumnDefinitionCollection sourceTriggerFields, ISparseArray sourceTriggerRow)
		{
			object[] key = new object[keys.Count];
			for (int i = 0; i < keys.Count; i++)
			{
				object value = keys[i].Projection(owner, executionOptions, sqlExecutionStep, sparseArrayPool, queryStatePerExecution, row, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow);
				// Stops at the first null part and returns null for the whole key, so callers
				// treat the row as having no key.
				if (value == null)
				{
					return null;
				}
				// Replaces any zero, including negative zero, with positive zero so that all zeros
				// share one boxed value for equality and hashing.
				if (value is double dValue && dValue == 0.0)
				{
					value = 0.0;
				}
				else if (value is float fValue && fValue == 0f)
				{
					value = 0f;
				}
				key[i] = value;
			}
			return key;
		}

		public static int GetPartition(object[] key, int partitionCount)
		{
			if (key == null)
			{
				return 0;
			}
			// Casting to uint keeps negative hashes in range: a hash of -1 becomes 4294967295, and
			// 4294967295 % 4 gives partition 3. partitionCount must be above zero, or the division
			// throws.
			return (int)((uint)KeyComparer.Instance.GetHashCode(key) % (uint)partitionCount);
		}

		/// <summary>
		/// Pushes the distinct outer correlation values down onto the inner firehose when there is a
		/// single outer key and a single inner key that is a column reference, and the number of
		/// enclosing rows does not exceed the configured maximum. Otherwise the enclosing rows are
		/// returned without pushing values down.
		/// </summary>
		public static async Task<(IAsyncEnumerable<ISparseArray> outerRows, List<ISparseArray> bufferedRows)> PushOuterValuesDownAsync(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, FirehoseResultSet leftFirehoseResultSet, FirehoseResultSet rightFirehoseResultSet, IReadOnlyList<ProjectionMeta> outerKeys, IReadOnlyList<ProjectionMeta> innerKeys, ISparseArray outerRow, ISparseArray pSqlVariableRow, SqlColumnDefinitionCollection oldNewTriggerFields, ISparseArray oldTriggerRow, ISparseArray newTriggerRow, SqlColumnDefinitionCollection sourceTriggerFields, ISparseArray sourceTriggerRow)
		{
			IAsyncEnumerable<ISparseArray> allOuterRows = leftFirehoseResultSet.GetDataEnumerator(owner, executionOptions, queryStatePerExecution, sqlExecutionStep, sparseArrayPool, outerRow, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow);
			// Pushing down needs exactly one outer key and one inner key.
			if (outerKeys?.Count != 1 || innerKeys?.Count != 1)
			{
				return (outerRows: allOuterRows, bufferedRows: null);
			}
			DatabaseColumn[] innerFields = innerKeys[0].FieldsUsed;
			// The inner key must be a plain column reference with exactly one field, because the
			// filter is built on that column.
			if (innerFields == null || innerFields.Length != 1 || !(innerKeys[0].Data is DatabaseColumn))
			{
				return (outerRows: allOuterRows, bufferedRows: null);
			}
			// The limit comes from the itgensql001 setting and defaults to 10000.
			int maximumNumberOfValues = EnvironmentSettings.GetValueOrDefault(owner, executionOptions, "itgensql001", 10000);
			List<ISparseArray> buffered = new List<ISparseArray>();
			IAsyncEnumerator<ISparseArray> enumerator = allOuterRows.GetAsyncEnumerator(executionOptions.CancellationToken);
			while (buffered.Count < maximumNumberOfValues && await enumerator.MoveNextAsync().ConfigureAwait(continueOnCapturedContext: false))
			{
				buffered.Add(enumerator.Current);
			}
			// One extra read checks whether rows remain past the limit. With a limit of 3 and 5
			// rows, rows 1 to 3 are buffered and this read yields row 4, which becomes Current.
			if (await enumerator.MoveNextAsync().ConfigureAwait(continueOnCapturedContext: false))
			{
				// The number of enclosing rows exceeds the maximum for pushing values down, so the
				// correlation values are not pushed down. The buffered rows and the remainder are
				// replayed so no enclosing row is lost.
				DraritixTrace.WriteLine(owner, executionOptions, $"More than {maximumNumberOfValues:N0} enclosing rows, so the correlation values are not pushed down.", "itgensql820", LoggingLevel.Info, null, null, null, null, LoggingTags.UniversalSqlTags);
				// bufferedRows is null here, so callers cannot assume all outer rows are in
				// memory.
				return (outerRows: ChainAsync(buffered, enumerator.Current, enumerator), bufferedRows: null);
			}
			HashSet<object> distinctValues = new HashSet<object>(SqlUtility.ValueComparer);
			foreach (ISparseArray outerCandidate in buffered)
			{
				// Each outer value is evaluated with query state tied to that row. Null values are
				// skipped since they can never match.
				object value = outerKeys[0].Projection(owner, executionOptions, sqlExecutionStep, sparseArrayPool, CorrelatedQueryStatePerExecution.ForRow(queryStatePerExecution, outerCandidate), outerCandidate, pSqlVariableRow, oldNewTriggerFields, oldTriggerRow, newTriggerRow, sourceTriggerFields, sourceTriggerRow);
				if (value != null)
				{
					distinctValues.Add(value);
				}
			}
			if (distinctValues.Count > 0)
			{
				QueryObject pushedDownFilters = new QueryObject();
				FilterGroup filterGroup = new FilterGroup(owner, executionOptions);
				pushedDownFilters.FilterGroups = new FilterGroups(1);
				((List<FilterGroup>)pushedDownFilters.FilterGroups).Add(filterGroup);
				DatabaseColumn innerColumn = innerFields[0];
				// A single distinct value becomes an Equals filter, and several become an In
				// filter over the whole set.
				SimpleFilter pushedDownFilter = ((distinctValues.Count != 1) ? new SimpleFilter(owner, executionOptions, innerColumn.Clone(owner, executionOptions, innerColumn.MostUnqualifiedName), CompareOperator.In, distinctValues) : new SimpleFilter(owner, executionOptions, innerColumn.Clone(owner, executionOptions, innerColumn.MostUnqualifiedName), CompareOperator.Equals, distinctValues.First()));
				filterGroup.Add(owner, executionOptions, pushedDownFilter);
				// The filter is added to the inner result set's minimum filter and marked as
				// coming from the join.
				rightFirehoseResultSet.ExtendMinimumFilterQueryObject(owner, executionOptions, pushedDownFilters, FilterSource.Join);
				CorrelatedProbeStatistics.CountPushedValues(sqlExecutionStep, distinctValues.Count);
				DraritixTrace.WriteLine(owner, executionOptions, $"Pushed {distinctValues.Count:N0} distinct correlation values down on column {innerColumn.MostUnqualifiedName}.", "itgensql821", LoggingLevel.Info, null, null, null, distinctValues.Count, LoggingTags.UniversalSqlTags);
			}
			// Also reached when every outer value was null, in which case no filter was added. A
			// non-null bufferedRows tells callers that every outer row is held in the list.
			return (outerRows: buffered.ToAsyncEnumerable(), bufferedRows: buffered);
		}

		/// <summary>
		/// Yields the buffered rows, then the row read by the probe, then whatever the enumerator
		/// still has, so every outer row comes out once and in its original order.
		/// </summary>
		private static async IAsyncEnumerable<ISparseArray> ChainAsync(List<ISparseArray> buffered, ISparseArray current, IAsyncEnumerator<ISparseArray> remainder)
		{
			foreach (ISparseArray row in buffered)
			{
				yield return row;
			}
			yield return current;
			while (await remainder.MoveNextAsync().ConfigureAwait(continueOnCapturedContext: false))
			{
				yield return remainder.Current;
			}
		}
	}
}
