/*
 * Holds one record describing a version of a table partition: the table, partition and data
 * container keys and names, the partition's current version and state, and its last version. Two
 * properties change values as they pass: VersionLast reports a stored -1 as null, and the
 * write-only SeedingApproach turns a letter code into UpdateStrategy. Verify is called with all
 * values loaded and checks them in a fixed order. It throws DraritixSystemException at the first
 * rule broken, with ToString output naming the record, and uses TablePartitionVersionStates to
 * judge the state letter.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.DataCache;
using System;
using System.Diagnostics;

namespace DRABEDEX
{
    internal class TablePartitionVersion
    {
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal tablePartitionId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? tablePartitionVersionId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal tableId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal dataContainerIdId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal partitionId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string dataContainerId;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string fullQualifiedName;

        /// <summary>
        /// This is the only field the debugger shows, so it displays the raw stored value,
        /// including the -1 that the property reports as null.
        /// </summary>
        private decimal? versionLast;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private decimal? version;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private char? state;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string partitionName;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private bool? tablePartitionVersionIsActiveFlag;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private DcUpdateStrategy updateStrategy;

        [ObtaRelbaseColumnName("tpt_id")]
        public decimal TablePartitionId { get => tablePartitionId; set => tablePartitionId = value; }

        [ObtaRelbaseColumnName("tpn_id")]
        public decimal? TablePartitionVersionId { get => tablePartitionVersionId; set => tablePartitionVersionId = value; }

        [ObtaRelbaseColumnName("tbe_id")]
        public decimal TableId { get => tableId; set => tableId = value; }

        [ObtaRelbaseColumnName("dcr_id")]
        public decimal DataContainerIdId { get => dataContainerIdId; set => dataContainerIdId = value; }

        [ObtaRelbaseColumnName("ptn_id")]
        public decimal PartitionId { get => partitionId; set => partitionId = value; }

        [ObtaRelbaseColumnName("dcr_name")]
        public string DataContainerId { get => dataContainerId; set => dataContainerId = value; }

        [ObtaRelbaseColumnName("tbe_full_qualified_name")]
        public string FullQualifiedName { get => fullQualifiedName; set => fullQualifiedName = value; }

        [ObtaRelbaseColumnName("tpt_version_last")]
        public decimal? VersionLast
        {
            get
            {
                // A stored -1 means no last version, so callers and Verify see null; for example,
                // a record with Version -2 and stored -1 fails the check that requires both
                // versions to be given together.
                if (versionLast == -1m)
                {
                    return null;
                }

                return versionLast;
            }
            // The value is stored as given, so writing -1 reads back as null.
            internal set
            {
                versionLast = value;
            }
        }

        [ObtaRelbaseColumnName("tpn_version")]
        public decimal? Version { get => version; set => version = value; }

        [ObtaRelbaseColumnName("tpn_state")]
        public char? State { get => state; set => state = value; }

        [ObtaRelbaseColumnName("ptn_name")]
        public string PartitionName { get => partitionName; set => partitionName = value; }

        [ObtaRelbaseColumnName("tpn_active_flag")]
        public bool? TablePartitionVersionIsActiveFlag { get => tablePartitionVersionIsActiveFlag; set => tablePartitionVersionIsActiveFlag = value; }

        /// <summary>
        /// This is assigned only through SeedingApproach and holds default(DcUpdateStrategy) until
        /// that setter runs.
        /// </summary>
        public DcUpdateStrategy UpdateStrategy { get => updateStrategy; private set => updateStrategy = value; }

        [ObtaRelbaseColumnName("tpt_seeding_approach")]
        public char SeedingApproach
        {
            // The setter is write-only and keeps only the mapped strategy: 'C' gives Default, 'S'
            // gives SmartSampling and 'T' gives TrickleLoading. Any other character, lowercase
            // letters included, throws and leaves UpdateStrategy as it was.
            set
            {
                if (value == 'C')
                {
                    UpdateStrategy = DcUpdateStrategy.Default;
                }
                else
                {
                    if (value == 'S')
                    {
                        UpdateStrategy = DcUpdateStrategy.SmartSampling;
                    }
                    else if (value == 'T')
                    {
                        UpdateStrategy = DcUpdateStrategy.TrickleLoading;
                    }
                    else
                    {
                        throw new DraritixSystemException(GlobalState.ForAuto(MON.J(3540325)), RMN.I, "9ac942b7-5bf4-44d1-8f38-3e216417d96c", string.Format("The seeding approach '{0}' is unknown.", value));
                    }
                }
            }
        }

        /// <summary>
        /// Every Verify message appends this text to identify the record; the TableState slot
        /// prints TablePartitionVersionId.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Table: {0}, Partition: {1}, Datacontainer: {2}, TableId: {3}, TableState: {4}", FullQualifiedName, PartitionName, DataContainerId, TablePartitionId, TablePartitionVersionId);
        }

        /// <summary>
        /// Verifies the values.
        /// </summary>
        public void Verify(GlobalState globalState, ExecutionOptions executionOptions)
        {
            // Checks stop at the first failure, so a record with several problems reports only the
            // earliest one in this order; an empty string fails the same way as null.
            if (string.IsNullOrEmpty(PartitionName))
            {
                throw new DraritixSystemException(globalState, executionOptions, "97ac8b18-57e5-4040-8298-0be3a65988f3", "The partition name is mandatory in " + ToString() + ".");
            }

            if (string.IsNullOrEmpty(FullQualifiedName))
            {
                throw new DraritixSystemException(globalState, executionOptions, "e45a93c9-b4b4-4efd-97f6-fec99f048013", "The full qualified name is mandatory in " + ToString() + ".");
            }

            if (string.IsNullOrEmpty(DataContainerId))
            {
                throw new DraritixSystemException(globalState, executionOptions, "073f6b2c-72b5-4e3b-8b86-c90adcaf472f", "The data container is mandatory in " + ToString() + ".");
            }

            // State may be absent, but if present it must be one of the eight letters in
            // TablePartitionVersionStates.
            if (State != null && !TablePartitionVersionStates.IsKnown(State.Value))
            {
                throw new DraritixSystemException(globalState, executionOptions, "cf4a5004-e5f2-4696-8de8-ca31c008fb9b", string.Format("The variant '{0}' of the state has an unknown value in one part in {1}.", State, ToString()));
            }

            // This check and the next one require State and Version to be either both null or both
            // set.
            if (State == null && Version != null)
            {
                throw new DraritixSystemException(globalState, executionOptions, "0f4fbe45-46e7-4ce9-8e8b-f18cdd93361e", "State and Version have to be specified equally in " + ToString() + ".");
            }

            if (State != null && Version == null)
            {
                throw new DraritixSystemException(globalState, executionOptions, "ef9b3bf7-9107-4fbc-9c19-e0680078238c", "State and Version have to be specified equally in " + ToString() + ".");
            }

            // Versions must be zero or negative; a null Version compares as false here and passes,
            // and the same holds for VersionLast below.
            if (Version > 0)
            {
                throw new DraritixSystemException(globalState, executionOptions, "5276bfd1-7667-4113-90ef-b1e305c6404d", string.Format("The variant '{0}' of the version has an unknown value above zero in one part in {1}.", Version, ToString()));
            }

            if (VersionLast > 0)
            {
                throw new DraritixSystemException(globalState, executionOptions, "b7787a68-11be-455a-88be-ecbb348dfda5", string.Format("The variant '{0}' of the lower version has an unknown value above zero in one part in {1}.", VersionLast, ToString()));
            }

            // Version may not exceed VersionLast: Version -1 with VersionLast -2 throws, while
            // Version -3 with VersionLast -2 passes. When VersionLast is null the lifted
            // comparison is false, so that case falls through to the next check.
            if (Version != null && Version > VersionLast)
            {
                // States R, O and D get a separate error id from the other states; the message
                // text is the same for both.
                if (State == TablePartitionVersionStates.StateR || State == TablePartitionVersionStates.StateO || State == TablePartitionVersionStates.StateD)
                {
                    throw new DraritixSystemException(globalState, executionOptions, "c96a7e28-7cde-47ca-860f-445385f375e3", string.Format("The variant '{0}' of the version of state {1} has an unknown value below the lower version {2} below zero in one part in {3}.", Version, State, VersionLast, ToString()));
                }

                throw new DraritixSystemException(globalState, executionOptions, "35c7ce82-3324-435a-8877-b256adcc97d7", string.Format("The variant '{0}' of the version of state {1} has an unknown value below the lower version {2} below zero in one part in {3}.", Version, State, VersionLast, ToString()));
            }

            // This rejects a Version that has no last version, including one whose stored last
            // version is -1.
            if (Version != null && VersionLast == null)
            {
                throw new DraritixSystemException(globalState, executionOptions, "04ab7619-a8e7-4fb7-a4c0-01c61508ffef", string.Format("Version {0} and lower version have to be specified equally in {1}.", Version, ToString()));
            }
        }
    }
}
