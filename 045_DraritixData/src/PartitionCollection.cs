using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Draritix.Basics;



namespace Draritix.Data
{
    /// <summary>
    /// Partitions are helpful when leveraging visibility of rows such that data from one business environment (partition) is not automatically mistaken for data coming from another partition.
    /// <para>
    ///    Terminology: a partition is a grouping - such as a subset of all rows - within one connectivity space
    ///    - either within the metadata or within the data (or both). For example, in SAP R3
    ///    a partition can be a certain client or a sub component such as a permission group.
    ///    <example>
    ///Examples of partitions are:
    ///<list type="table">
    ///      <listheader>
    ///      <term>System</term>
    ///      <definition>Partition</definition>
    ///      </listheader>
    ///   <item>
    ///      <term>
    ///SAP R3
    ///      </term>
    ///      <definition>
    ///SAP clients (one SAP R3 instance can have many SAP clients);
    ///partner groups
    ///      </definition>
    ///   </item>
    ///   <item>
    ///      <term>
    ///Jira
    ///      </term>
    ///      <definition>
    ///projects
    ///      </definition>
    ///   </item>
    ///   <item>
    ///      <term>
    ///Active Directory
    ///      </term>
    ///      <definition>
    ///-
    ///      </definition>
    ///   </item>
    ///</list>
    ///    </example>
    ///    </para>
    /// </summary>
    public class PartitionCollection : IEnumerable<Partition>
    {
        /// <summary>
        /// Partitions keyed by code; a code can be present only once, as Add goes through AddSafe
        /// on this dictionary.
        /// </summary>
        private readonly Dictionary<string, Partition> _partitions;

        /// <summary>
        /// Registration of the selected partitions.
        /// </summary>
        private readonly Dictionary<string, Partition> _selectedPartitionsPartitionSet = new Dictionary<string, Partition>();



        /// <summary>
        /// Constructor.
        /// </summary>
        public PartitionCollection() : this(0)
        {
        }
        

        /// <summary>
        /// Constructor.
        /// </summary>
        public PartitionCollection(int capacity)
        {
           // A capacity of zero is allowed and only sizes the initial storage; the dictionary
           // still grows as partitions are added.
           _partitions = new Dictionary<string, Partition>(capacity);
        }



        public void Add(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Partition partition)
        {
            // Checked outside the try block so that the catch never dereferences a null partition
            // when adding exception properties.
            if (partition == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenpcn001", "Missing partition.");
            }

            try
            {
                // Registration in the dictionary comes first, so a duplicate code fails before the
                // partition is told it belongs to this collection.
                _partitions.AddSafe(owner, executionOptions, partition.Code, partition);
                
                // If this registration throws, the partition stays in the dictionary; the catch
                // only decorates the exception and rethrows.
                partition.SetDataSource(owner, executionOptions, this);
            }
            catch (Exception e)
            {
                // Adds the partition's properties with this prefix to the exception before it
                // propagates unchanged.
                partition.AddExceptionProperties(owner, executionOptions, e, "draritix-partition-add-");
                throw;
            }
        }
        

        public Partition Get(GlobalState owner, ExecutionOptions executionOptions, string partitionCode)
        {
            try
            {
                // A null or empty code is rejected rather than looked up, because the dictionary
                // lookup would throw on a null key.
                if (string.IsNullOrEmpty(partitionCode))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenpcn003", "Missing partition code.");
                }

                if (_partitions.TryGetValue(partitionCode, out Partition? partition))
                {
                    return partition;
                }

                // An unknown code is an error here; callers that expect absence should use TryGet
                // instead.
                throw new DraritixSqlException(owner, executionOptions, "itgenpcn004", StringifyFormat.FormatSafe(Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_pcn004_msg_par1"), partitionCode), null, null, partitionCode);
            }
            catch (Exception e)
            {
                // The requested code is attached to any exception, including the ones raised
                // above, before rethrowing.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-get-code", partitionCode, false);

                throw;
            }
        }


        public bool TryGet(
            GlobalState owner, ExecutionOptions executionOptions,
            string partitionCode, [NotNullWhen(true)] out Partition? partition)
        {
            try
            {
                // Unlike the missing-key case, an empty code still throws here instead of
                // returning false.
                if (string.IsNullOrEmpty(partitionCode))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenpcn002", "Missing partition code.");
                }

                bool result = _partitions.TryGetValue(partitionCode, out partition);

                return result;
            }
            catch (Exception e)
            {
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-partition-tryget-code", partitionCode, false);

                throw;
            }
        }


        /// <summary>
        /// Returns the first partition.
        /// </summary>
        public Partition? FirstOrDefault()
        {
            // Dictionary order is not guaranteed, so "first" is whichever partition enumeration
            // yields first, not necessarily the first one added.
            Partition? firstOrDefault = _partitions.Values.FirstOrDefault();

            return firstOrDefault;
        }


        /// <summary>
        /// Order the partitions.
        /// </summary>
        public IOrderedEnumerable<Partition> OrderBy(Func<Partition, Partition?> p)
        {
            return _partitions.Values.OrderBy(p);
        }
        

        internal void RegisterForSelection(
            GlobalState owner,
            ExecutionOptions executionOptions,
           Partition partition)
        {
            try
            {
                // Selecting an already selected partition is a no-op for the set, but its selected
                // flag is still set again below.
                if (!_selectedPartitionsPartitionSet.ContainsKey(partition.Code))
                {
                _selectedPartitionsPartitionSet.AddSafe(
                    owner, executionOptions, partition.Code, partition, null, "itgenpcn007");
                }

                // The flag on the partition is set after the set is updated, keeping both in step
                // when this call succeeds.
                partition.SetIsSelected(owner, executionOptions, true, "itgenpcn005");
            }
            catch (Exception e)
            {
                partition.AddExceptionProperties(owner, executionOptions, e, "draritix-partition-add-");
                throw;
            }
        }


        internal void DeregisterForSelection(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Partition partition)
        {
            try
            {
                // Removing a code that was not selected is allowed; the result is discarded on
                // purpose.
                _ = _selectedPartitionsPartitionSet.Remove(partition.Code);
                
                partition.SetIsSelected(owner, executionOptions, false, "itgenpcn006");
            }
            catch (Exception e)
            {
                partition.AddExceptionProperties(owner, executionOptions, e, "draritix-partition-add-");
                throw;
            }
        }


        /// <summary>
        /// Returns the partition codes of partitions within all these applying to the provider.
        /// </summary>
        public IEnumerable<string> PartitionCodes => _partitions.Keys;

        /// <summary>
        /// Returns the partition names of partitions within all these applying to the provider.
        /// </summary>
        public IEnumerable<string> PartitionNames => _partitions.Select(b => b.Value.Name);

        /// <summary>
        /// Returns the descriptions of all partitions within all these applying to the provider which are not null nor empty.
        /// </summary>
        public IEnumerable<string> PartitionDescriptions => _partitions.Select(b => b.Value.Description).WhereNotNullOrEmpty()!;

        /// <summary>
        /// Returns the short names of all partitions within all these applying to the provider which are not null nor empty..
        /// </summary>
        public IEnumerable<string> PartitionShortNames => _partitions.Select(b => b.Value.ShortName).WhereNotNullOrEmpty()!;

        /// <summary>
        /// Returns the partition codes of partitions all those of all these applying to the provider and selected.
        /// </summary>
        public IEnumerable<string> SelectedPartitionCodes => _selectedPartitionsPartitionSet.Keys;

        /// <summary>
        /// Returns the partitions of partitions within all these applying to the provider and selected.
        /// </summary>
        public IEnumerable<Partition> SelectedPartitions => _selectedPartitionsPartitionSet.Values;


        /// <summary>
        /// Returns the indication whether all partitions are selected.
        /// </summary>
        public bool AllPartitionsSelected => _partitions.Count == _selectedPartitionsPartitionSet.Count;


        /// <summary>
        /// Returns the number of partitions.
        /// </summary>
        public int Count => _partitions.Count;


        /// <summary>
        /// Returns an enumerator over the partitions.
        /// </summary>
        public IEnumerator<Partition> GetEnumerator()
        {
            // Defensive only: the constructor always assigns this field.
            if (_partitions == null)
            {
                return Enumerable.Empty<Partition>().GetEnumerator();
            }

            IEnumerator<Partition> result = _partitions.Values.GetEnumerator();

            return result;
        }

        /// <summary>
        /// See <see cref="System.Collections.IEnumerable.GetEnumerator"/>.
        /// </summary>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        
        /// <summary>
        /// Returns a list of the contained partitions in an arbitrary order.
        /// </summary>
        public List<Partition> ToList()
        {
            List<Partition> partitions = _partitions.Values.ToList();

            return partitions;
        }
        

        public override string ToString()
        {
           // With zero partitions there is no first partition to mention, so only the count is
           // shown, e.g. "0 partitions".
           if (_partitions.Count == 0)
            {
                return $"{_partitions.Count:N0} partitions";
            }

            // For example, three partitions give "3 partitions including " followed by one
            // arbitrary partition's text.
            return $"{_partitions.Count:N0} partitions including {FirstOrDefault()?.ToString()}";
        }
    }
}
