namespace Draritix.Data.Providers.DataCache
{
    using System.Collections.Concurrent;
    using System.Diagnostics.CodeAnalysis;

    using Draritix.Basics;

    /// <summary>
    /// Partition for storage of filtered data.
    /// </summary>
    public class DcPartition
    {
        /// <summary>
        /// The id fields are 0 and the name field is null until they are set. The parameterless
        /// constructor skips the Name setter, so ValidateIntialize is what catches an unfilled
        /// instance.
        /// </summary>
        decimal _dcrId;
        decimal _id;
        string _name;
        string? _tableCode;
        string? _viewCode;

        DcDataContainer? _dataContainer;

        /// <summary>
        /// Empty constructor for SQL and JSON.
        /// </summary>
        public DcPartition()
        {
        }

        /// <summary>
        /// Constructor for initialization.
        /// </summary>
        /// <param name="owner">Registration of ownership.</param>
        /// <param name="executionOptions">Options used when executing the request.</param>
        /// <param name="dcrId">Data cache reference identification.</param>
        /// <param name="id">Unique identification of data partition.</param>
        /// <param name="name">Unique name of data partition.</param>
        /// <param name="tableCode">Table code.</param>
        /// <param name="viewCode">View code.</param>
        public DcPartition(GlobalState owner, ExecutionOptions executionOptions,
            decimal dcrId,
            decimal id,
            string name,
            string? tableCode,
            string? viewCode)
        {
            DcrId = dcrId;
            Id = id;
            // Name goes through its setter, so a null or empty name throws here, before TableCode
            // and ViewCode are assigned.
            Name = name;
            TableCode = tableCode;
            ViewCode = viewCode;
        }

        /// <summary>
        /// Id of data cache reference.
        /// </summary>
        [ObtaRelbaseColumnName("dcr_id")]
        public decimal DcrId
        {
            get => _dcrId;
            set => _dcrId = value;
        }

        /// <summary>
        /// Identification of data partition.
        /// </summary>
        [ObtaRelbaseColumnName("id")]
        public decimal Id
        {
            get => _id;
            set => _id = value;
        }

        /// <summary>
        /// Name of data partition.
        /// </summary>
        [ObtaRelbaseColumnName("name")]
        public string Name
        {
            // This returns null on an instance whose Name was never set, despite the non-nullable
            // type.
            get => _name!;
            set
            {
                // Null and empty names are rejected, but a whitespace-only name is accepted.
                if (string.IsNullOrEmpty(value))
                {
                    // The setter has no owner or options in scope, so it builds its own to raise
                    // the exception.
                    GlobalState owner = GlobalState.ForSource();
                    ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, false);
                    throw new DraritixSystemException(owner, executionOptions, "itgendpn001", "Partition name is required.");
                }
                else
                {
                    _name = value;
                }
            }
        }

        /// <summary>
        /// Description of partition.
        /// </summary>
        [ObtaRelbaseColumnName("description")]
        public string? Description { get; set; }

        /// <summary>
        /// Table code of partition.
        /// </summary>
        [ObtaRelbaseColumnName("table_code")]
        public string? TableCode
        {
            get => _tableCode;
            set => _tableCode = value;
        }

        /// <summary>
        /// View code of partition.
        /// </summary>
        [ObtaRelbaseColumnName("view_code")]
        public string? ViewCode
        {
            get => _viewCode;
            set => _viewCode = value;
        }

        /// <summary>
        /// Data container to which the partition belongs.
        /// </summary>
        public DcDataContainer? DataContainer
        {
            get => _dataContainer;
            // Only code in this assembly can attach the container, which Validate and
            // CheckConsistency both require.
            internal set => _dataContainer = value;
        }

        /// <summary>
        /// Label used to pretty print the partition.
        /// </summary>
        public string Label
        {
            // The N0 format uses the current culture and shows no decimals. For example, Id
            // 1234567 with Name "Sales" gives "1,234,567 - Sales" in an English culture.
            get => $"{Id:N0} - {Name}";
        }

        /// <summary>
        /// Pretty printer of label.
        /// </summary>
        /// <returns>Returns label as a string.</returns>
        public override string? ToString()
        {
            return Label;
        }

        /// <summary>
        /// Checks consistency of the partition.
        /// </summary>
        /// <param name="owner">Registration of ownership.</param>
        /// <param name="executionOptions">Options used when executing the request.</param>
        public ConcurrentQueue<DcEventLog> CheckConsistency(
            GlobalState owner, ExecutionOptions executionOptions
            )
        {
            // Nothing is ever added to this queue; every inconsistency found here throws an
            // exception instead.
            ConcurrentQueue<DcEventLog> result = [];

            // This check must come first because the next one reads DataContainer.Partitions.
            if (DataContainer == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch148", $"The data container on the partition '{Name}'.");
            }

            // The container is searched by name only, so a different partition with the same name
            // also passes this check.
            if (string.IsNullOrEmpty(Name)
                || !DataContainer.Partitions.ContainsKey(Name))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendch149", $"The data container '{DataContainer}' on the partition '{Name}' does not contain the partition itself.");
            }

            return result;
        }

        /// <summary>
        /// Validates settings after initialization.
        /// </summary>
        /// <param name="owner">Registration of ownership.</param>
        /// <param name="executionOptions">Options used when executing the request.</param>
        [MemberNotNull(nameof(Name))]
        public void ValidateIntialize(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Zero counts as unset because it is the default value of decimal.
            if (Id == 0)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendci374", $"ID not set.");
            }

            if (string.IsNullOrEmpty(Name))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendci375", $"Partition name not set.");
            }
        }

        /// <summary>
        /// Validates settings after loading the metadata.
        /// </summary>
        /// <param name="owner">Registration of ownership.</param>
        /// <param name="executionOptions">Options used when executing the request.</param>
        [MemberNotNull(nameof(Name))]
        [MemberNotNull(nameof(DataContainer))]
        public void Validate(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Id and Name errors are reported before a missing container.
            ValidateIntialize(owner, executionOptions);

            if (DataContainer == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgendci390", $"Data container not set.");
            }
        }

    }
}
