using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime;
using System.Runtime.CompilerServices;

using Draritix.Basics;



namespace Draritix.Data
{
    /// <summary>
    /// Container of partition-level information on [a part of] a data source for one data provider.
    /// 
    /// This is one-to-one with a data provider instance.
    /// </summary>
    public class PartitionInfo
    {
        /// <summary>
        /// Fixed per instance and used to correlate trace output for this container.
        /// </summary>
        private readonly Guid _objectId = Guid.NewGuid();
        private IProviderManager _manager;
        private IDataProvider _provider;
        private readonly PartitionCollection _partitions;
        private string[] _defaultPartitions;



        /// <summary>
        /// Constructor.
        /// 
        /// There must be a provider.
        /// All the partitions allowed must be registered.
        /// </summary>
        public
            PartitionInfo(
            GlobalState owner, ExecutionOptions executionOptions,
            IProviderManager manager,
            IDataProvider provider,
            PartitionCollection partitions,
            string[] defaultPartitions
        )
        {
            _manager = manager;
            Provider = provider;
            DefaultPartitions = defaultPartitions;

            // A null collection is replaced by an empty one, so Partitions is never null after
            // construction.
            _partitions = partitions ?? new PartitionCollection();

            // The bootstrap collection comes from the provider and is read only to copy over
            // earlier statistics.
            PartitionCollection partitionCollectionBootstrap = provider.GetPartitionCollectionBootstrap(owner, executionOptions);

            // Migrate statistics, prevent resetting to zero.
            foreach (Partition partitionNew in Partitions)
            {
                // Partitions are matched by code; new partitions without an earlier counterpart
                // keep their own statistics.
                if (partitionCollectionBootstrap != null && partitionCollectionBootstrap.TryGet(owner, executionOptions, partitionNew.Code, out Partition? partitionOld))
                {
                    // Only rate limit information is carried over, so throttling state is not
                    // reset to zero when the container is rebuilt.
                    RateLimitInfo? rateLimitInfo = partitionOld.Statistics.RateLimitInfo;
                    partitionNew.Statistics.RateLimitInfo = rateLimitInfo;
                }
            }

            // Provider does not support partitions but enables multiple selected partitions.
            if (!provider.SupportsPartitions && provider.SupportsMultipleSelectedPartitions)
            {
                // The checks below run after the statistics migration and reject inconsistent
                // provider settings before the container is used.
                throw new DraritixSystemException(owner, executionOptions, "itgenpio005", provider.Name + " does not support partitions, but enabled multiple selected partitions.");
            }

            // Provider does not support partitions but has partitions other than the default one.
            if (!provider.SupportsPartitions)
            {
                // Without partition support, the only allowed partition name is "DEFAULT"; an
                // empty collection also passes.
                if (Partitions.Any(a => a.Name != "DEFAULT"))
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenpio006", $"{provider.Name} does not support partitions, but has partitions.");
                }
            }

            // Provider requires a selected partition, but none is selected by default.
            if (!provider.SupportsNoSelectedPartitions)
            {
                // A null default list gives a null length here and does not trigger this check;
                // only an empty array does.
                if (DefaultPartitions?.Length == 0)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenpio001", $"{provider.Name} requires at least one selected partition, but no partition was selected by default.");
                }
            }

            // Provider allows at most one selected partition, but more are selected by default.
            if (!provider.SupportsMultipleSelectedPartitions)
            {
                // Again null passes; for example two default partitions on a single-selection
                // provider throw.
                if (DefaultPartitions?.Length > 1)
                {
                    throw new DraritixSystemException(owner, executionOptions, "itgenpio002", $"{provider.Name} requires at most one selected partition, but there are {DefaultPartitions.Length:N0} partitions selected by default.");
                }
            }

            // Some traceability.
            DraritixTrace.WriteLine(owner, executionOptions, $"Create partition information container on {Provider.Name} with {DefaultPartitions?.Length:N0} default partitions out of {Partitions.Count:N0} partitions.", "itgenpio008", LoggingLevel.Debug, null, ObjectId.ToString(), null, Partitions.Count);
        }



        public Guid ObjectId => _objectId;

        /// <summary>
        /// Returns the <see cref="IDataProvider"/>.
        /// </summary>
        public IDataProvider Provider
        {
            get => _provider;
            set => _provider = value;
        }

        /// <summary>
        /// Returns the partitions for the data provider.
        /// </summary>
        public PartitionCollection Partitions => _partitions;

        /// <summary>
        /// Gets or sets the default partitions for a data provider which can be used in data queries.
        /// 
        /// Pulling data from partitions is quite expensive. By default a selection is made. Although ALL and DEFAULT are not uncommon, it can be useful to limit the amount of data retrieved.
        /// </summary>
        public string[] DefaultPartitions
        {
            get => _defaultPartitions;
            set => _defaultPartitions = value;
        }


        /// <summary>
        /// Picks the UI label: none, all, the single partition's name (falling back to its code),
        /// or a count such as "3" inserted into a translated text.
        /// </summary>
        public string GetPreferredUiLabelSelectedElements(GlobalState owner, ExecutionOptions executionOptions)
        {
            Partition[]? selected = SelectedPartitions.ToArray();

            // Checked before AllPartitionsSelected because an empty collection with nothing
            // selected also counts as all selected.
            if (selected == null || selected.Length == 0)
            {
                return Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_none_selected");
            }
            else if (AllPartitionsSelected)
            {
                return Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_all_selected");
            }
            else if (selected.Length == 1)
            {
                Partition partition = selected[0];

                string? partitionName = partition.Name;

                return string.IsNullOrEmpty(partitionName) ? partition.Code : partitionName;
            }
            else
            {
                return StringifyFormat.FormatSafe(
                    Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_par1_selected"),
                    selected.Length);
            }
        }


        /// <summary>
        /// Indication whether all partitions are selected.
        /// </summary>
        public bool AllPartitionsSelected => Partitions != null && Partitions.AllPartitionsSelected;


        public bool ContainsPartitionCode(GlobalState owner, ExecutionOptions executionOptions, string partitionCode)
        {
            // With a non-null collection this still returns false early when it is empty, skipping
            // the code check that TryGet performs.
            if (Partitions == null)
            {
                return false;
            }

            if (Partitions.Count == 0)
            {
                return false;
            }

            // A null or empty code throws from TryGet instead of returning false.
            return Partitions.TryGet(owner, executionOptions, partitionCode, out _);
        }


        /// <summary>
        /// Returns the selected partitions.
        /// </summary>
        public IEnumerable<Partition> SelectedPartitions => Partitions.SelectedPartitions;


        /// <summary>
        /// Returns the partition codes of selected partitions.
        /// </summary>
        public IEnumerable<string> SelectedPartitionCodes => Partitions.SelectedPartitionCodes;


        /// <summary>
        /// Returns all partition codes.
        /// </summary>
        public IEnumerable<string> PartitionCodes => Partitions.PartitionCodes;


        /// <summary>
        /// Returns all partition short names.
        /// </summary>
        public IEnumerable<string> PartitionShortNames => Partitions.PartitionShortNames;


        /// <summary>
        /// Returns all partition names.
        /// </summary>
        public IEnumerable<string> PartitionNames => Partitions.PartitionNames;


        /// <summary>
        /// Returns all partition descriptions.
        /// </summary>
        public IEnumerable<string> PartitionDescriptions => Partitions.PartitionDescriptions;
    }
}
