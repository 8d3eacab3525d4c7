namespace Draritix.Data.Providers.DataCache
{
    using System.Collections.Concurrent;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq;

    using Draritix.Basics;

    /// <summary>
    /// Data container in the data cache: a bundle of partitions and tables with data of one physical source.
    /// </summary>
    public class DcDataContainer
    {
        /// <summary>
        /// Identification of the data container.
        /// </summary>
        [ObtaRelbaseColumnName("id")]
        public decimal Id { get; set; }

        /// <summary>
        /// Identification of the data container, as its partitions and tables refer to it.
        /// </summary>
        public decimal DcrId => Id;

        /// <summary>
        /// Unique name of the data container.
        /// </summary>
        [ObtaRelbaseColumnName("name")]
        public string Name { get; set; } = null!;

        /// <summary>
        /// Unique code of at most 5 characters of the data container (the table_code column of its table).
        /// </summary>
        [ObtaRelbaseColumnName("table_code")]
        public string? TableCode { get; set; }

        /// <summary>
        /// Prefix of the names of the logical overall views.
        /// </summary>
        [ObtaRelbaseColumnName("lv_overall_view_name_prefix")]
        public string? LogicalViewOverallViewsNamePrefix { get; set; }

        /// <summary>
        /// Postfix of the names of the logical overall views.
        /// </summary>
        [ObtaRelbaseColumnName("lv_overall_view_name_postfix")]
        public string? LogicalViewOverallViewsNamePostfix { get; set; }

        /// <summary>
        /// Tables of the data container by their full qualified name.
        /// </summary>
        public Dictionary<string, DcTable> Tables { get; } = [];

        /// <summary>
        /// Partitions of the data container by their name.
        /// </summary>
        public Dictionary<string, DcPartition> Partitions { get; } = [];

        /// <summary>
        /// Label used to pretty print the data container.
        /// </summary>
        public string Label => $"{Id:N0} - {Name}";

        /// <summary>
        /// Pretty printer of label.
        /// </summary>
        public override string ToString() => Label;

        /// <summary>
        /// The table partitions of all tables of the data container.
        /// </summary>
        public IEnumerable<DcTablePartition> GetTablePartitions() => Tables.Values.SelectMany(table => table.TablePartitions);

        /// <summary>
        /// Checks that the tables and partitions of the data container refer back to it.
        /// </summary>
        /// <param name="owner">Registration of ownership.</param>
        /// <param name="executionOptions">Options used when executing the request.</param>
        public ConcurrentQueue<DcEventLog> CheckConsistency(GlobalState owner, ExecutionOptions executionOptions)
        {
            ConcurrentQueue<DcEventLog> result = [];

            foreach (DcTable table in Tables.Values)
            {
                if (table.DataContainer != this)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendch150", $"The data container on table '{table.Label}' is different from the containing data container '{Label}'.");
                }
            }

            foreach (DcPartition partition in Partitions.Values)
            {
                if (partition.DataContainer != this)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgendch151", $"The data container on partition '{partition.Label}' is different from the containing data container '{Label}'.");
                }
            }

            return result;
        }

        /// <summary>
        /// Validates settings after loading the metadata.
        /// </summary>
        /// <param name="owner">Registration of ownership.</param>
        /// <param name="executionOptions">Options used when executing the request.</param>
        [MemberNotNull(nameof(Name))]
        public void Validate(GlobalState owner, ExecutionOptions executionOptions)
        {
            if (Id == 0)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendci376", "ID not set.");
            }

            if (string.IsNullOrEmpty(Name))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendci377", "Data container name not set.");
            }
        }
    }
}
