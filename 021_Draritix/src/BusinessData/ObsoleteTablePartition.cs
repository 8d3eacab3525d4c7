/*
 * Represents one table partition row and its obsolete version: identifiers, names, version numbers
 * and a partition state, each property tagged with a column name. Assigning the seeding approach
 * character sets UpdateStrategy, and a stored last issued version of -1 reads back as null.
 * ValidateConsistency checks names, the state letter against PartitionStates, and the version
 * numbers in a fixed order, and throws a DraritixSystemException at the first rule broken.
 * EnsureIdentifiersSet checks only the data container and table names.
 */
using System;
using System.Diagnostics.CodeAnalysis;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.DataCache;

namespace BusinessData;

/// <summary>
/// Obsolete table partition.
/// </summary>
internal class ObsoleteTablePartition
{
    /// <summary>
    /// Raw value behind LastIssuedVersion; it keeps -1 exactly as set, and only the getter turns it
    /// into null.
    /// </summary>
    private decimal? lastIssuedVersionValue;

    /// <summary>
    /// Table partition ID.
    /// </summary>
    [ObtaRelbaseColumnName("tpt_id")]
    public decimal TablePartitionId { get; set; }
 
    /// <summary>
    /// Table partition name ID reference.
    /// </summary>
    [ObtaRelbaseColumnName("tpn_id")]
    public decimal? TablePartitionVersionId { get; set; }

    /// <summary>
    /// Table entity ID.
    /// </summary>
    [ObtaRelbaseColumnName("tbe_id")]
    public decimal TableEntityId { get; set; }

    /// <summary>
    /// Data container registration ID.
    /// </summary>
    [ObtaRelbaseColumnName("dcr_id")]
    public decimal DataContainerKey { get; set; }

    /// <summary>
    /// Partition ID.
    /// </summary>
    [ObtaRelbaseColumnName("ptn_id")]
    public decimal PartitionId { get; set; }

    /// <summary>
    /// Data container ID.
    /// </summary>
    [ObtaRelbaseColumnName("dcr_name")]
    public string? DataContainerName { get; set; }

    /// <summary>
    /// Full qualified table name.
    /// </summary>
    [ObtaRelbaseColumnName("tbe_full_qualified_name")]
    public string? FullQualifiedTableName { get; set; }

    /// <summary>
    /// Last version issued on table partition.
    /// </summary>
    [ObtaRelbaseColumnName("tpt_version_last")]
    public decimal? LastIssuedVersion
    {
        get
        {
            // A stored -1 reads as null, so -1 is handled the same as a missing value everywhere
            // the property is read; null stays null and every other number passes through.
            return
                lastIssuedVersionValue == -1
                    ? null
                    : lastIssuedVersionValue;
        }

        // Internal and stores the value unchanged, including -1.
        internal set { lastIssuedVersionValue = value; }
    }

    /// <summary>
    /// Table partition version.
    /// </summary>
    [ObtaRelbaseColumnName("tpn_version")]
    public decimal? TablePartitionVersion { get; set; }

    /// <summary>
    /// State of obsolete: 'I'nit, 'V'alues, 'L'ock, 'P'repare, 'S'eed, 'R'ollback, 'O'bsolete or 'D'one.
    /// </summary>
    [ObtaRelbaseColumnName("tpn_state")]
    public char? PartitionState { get; set; }

    /// <summary>
    /// Partition name.
    /// </summary>
    [ObtaRelbaseColumnName("ptn_name")]
    public string? PartitionName { get; set; }

    /// <summary>
    /// Active flag of table partition.
    /// </summary>
    [SuppressMessage("ReSharper", "IdentifierTypo")]
    [ObtaRelbaseColumnName("tpn_active_flag")]
    public bool? IsActive { get; set; }

    /// <summary>
    /// Update strategy.
    /// </summary>
    public DcUpdateStrategy UpdateStrategy { get; private set; }

    /// <summary>
    /// Update strategy.
    /// 
    /// 'C'ontrolled smart: Always refresh expired data. New larger data will find deleted.
    /// 'S'mall: Only a sample is downloaded restricted in time.
    /// 'T'rickle: Only a sample is downloaded restricted in time and network. Overflow is cached.
    /// 
    /// The semantics 'smart': 1) new data is downloaded, 2) deleted data expires.
    /// </summary>
    [ObtaRelbaseColumnName("tpt_seeding_approach")]
    public char SeedingApproach
    {
        // Write-only, so only the derived UpdateStrategy can be read back. Matching is
        // case-sensitive, so 'c' is rejected like any other unlisted character.
        set
        {
            DcUpdateStrategy dcUpdateStrategy;

            // 'C' maps to the default strategy, 'S' to smart sampling and 'T' to trickle loading.
            switch (value)
            {
                case 'C':
                    dcUpdateStrategy = DcUpdateStrategy.Default;
                    break;

                case 'S':
                    dcUpdateStrategy = DcUpdateStrategy.SmartSampling;
                    break;

                case 'T':
                    dcUpdateStrategy = DcUpdateStrategy.TrickleLoading;
                    break;

                default:
                    {
                        // A property setter has no GlobalState or ExecutionOptions from a caller,
                        // so it builds its own in order to raise the exception; UpdateStrategy
                        // keeps its earlier value because the assignment below is not reached.
                        GlobalState          globalState = GlobalState.ForAuto(nameof(ObsoleteTablePartition), nameof(UpdateStrategy));
                        ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(globalState, null, null, false, nameof(UpdateStrategy));

                        throw new DraritixSystemException(globalState, executionOptions, "itgenotp001", $"Unknown seeding approach '{value}'.");
                    }
            }

            // Reached only for the three known characters.
            UpdateStrategy = dcUpdateStrategy;
        }
    }

    public override string ToString()
    {
        // Used in every validation message, so it has to work on incomplete rows: null names
        // interpolate as empty text and a null TablePartitionVersionId formats as empty. For
        // example, ids 1234 and 5 give '(1,234-5)' under a culture that groups digits with commas.
        return $"{FullQualifiedTableName}@{PartitionName} on {DataContainerName} ({TablePartitionId:N0}-{TablePartitionVersionId:N0})";
    }

    /// <summary>
    /// Checks stop at the first failure, so the error code shows the earliest broken rule: required
    /// names, then the state letter, then state and version set together, then positive versions,
    /// then the version against the last issued one.
    /// </summary>
    public void ValidateConsistency(GlobalState globalState, ExecutionOptions executionOptions)
    {
        if (string.IsNullOrEmpty(PartitionName))
        {
            throw new DraritixSystemException(globalState, executionOptions, "itgendch673", $"The partition name is missing on '{ToString()}'.");
        }

        if (string.IsNullOrEmpty(FullQualifiedTableName))
        {
            throw new DraritixSystemException(globalState, executionOptions, "itgendch674", $"The full qualified table name is missing on '{ToString()}'.");
        }

        if (string.IsNullOrEmpty(DataContainerName))
        {
            throw new DraritixSystemException(globalState, executionOptions, "itgendch675", $"The data container ID is missing on '{ToString()}'.");
        }

        // A null state is allowed here; only a letter that is present must be in
        // PartitionStates.ValidStates.
        if (PartitionState != null && !PartitionStates.IsValidState(PartitionState.Value))
        {
            throw new DraritixSystemException(globalState, executionOptions, "itgendch813", $"The state '{PartitionState}' is not valid on '{ToString()}'.");
        }

        // This check and the next one require the state and TablePartitionVersion to be either
        // both set or both null.
        if (PartitionState.HasValue == false && TablePartitionVersion.HasValue)
        {
            throw new DraritixSystemException(globalState, executionOptions, "itgendch818", $"The state must have a value when the table partition version is present on '{ToString()}'.");
        }

        if (PartitionState.HasValue && TablePartitionVersion.HasValue == false)
        {
            throw new DraritixSystemException(globalState, executionOptions, "itgendch819", $"The table partition version must have a value when the state is present on '{ToString()}'.");
        }

        // Lifted comparison: a null version compares as false, so only a set value of zero or less
        // throws.
        if (TablePartitionVersion <= 0)
        {
            throw new DraritixSystemException(globalState, executionOptions, "itgendch815", $"The version '{TablePartitionVersion}' is not valid on '{ToString()}'.");
        }

        // A stored -1 already reads as null and passes; stored values such as 0 or -2 throw.
        if (LastIssuedVersion <= 0)
        {
            throw new DraritixSystemException(globalState, executionOptions, "itgendch816", $"The version last issued '{LastIssuedVersion}' is not valid on '{ToString()}'.");
        }

        // If LastIssuedVersion is null the lifted > is false, so this block is skipped and the
        // check below reports the missing last version. Example: version 5 with last issued 3
        // throws itgendch676 in state 'R', 'O' or 'D', and itgendch808 in any other state.
        if (TablePartitionVersion.HasValue && TablePartitionVersion.Value > LastIssuedVersion)
        {
            if (PartitionState is 'R' or 'O' or 'D')
            {
                throw new DraritixSystemException(globalState, executionOptions, "itgendch676", $"The completed version {TablePartitionVersion:N0} in state '{PartitionState}' is beyond the last version {LastIssuedVersion:N0} as registered on table partition on '{ToString()}'.");
            }

            throw new DraritixSystemException(globalState, executionOptions, "itgendch808", $"The incomplete version {TablePartitionVersion:N0} in state '{PartitionState}' is beyond the last version {LastIssuedVersion:N0} as registered on table partition on '{ToString()}'.");
        }

        // Example: version 5 with the last issued version stored as -1 skips the block above and
        // throws here with itgendch797.
        if (TablePartitionVersion.HasValue && LastIssuedVersion.HasValue == false)
        {
            throw new DraritixSystemException(globalState, executionOptions, "itgendch797", $"The obsolete version {TablePartitionVersion:N0} is available, but there is no last issued version on table partition on '{ToString()}'.");
        }
    }

    /// <summary>
    /// MemberNotNull lets the compiler treat both names as non-null after a normal return, so
    /// callers can use them without their own null checks; null and empty both throw, and the
    /// partition name is not checked.
    /// </summary>
    [MemberNotNull(nameof(DataContainerName))]
    [MemberNotNull(nameof(FullQualifiedTableName))]
    public void EnsureIdentifiersSet(GlobalState globalState, ExecutionOptions executionOptions)
    {
        if (string.IsNullOrEmpty(DataContainerName))
        {
            throw new DraritixSystemException(globalState, executionOptions, "itgendci381", "Data container ID not set.");
        }

        if (string.IsNullOrEmpty(FullQualifiedTableName))
        {
            throw new DraritixSystemException(globalState, executionOptions, "itgendci382", "Full qualified name not set.");
        }
    }

}
