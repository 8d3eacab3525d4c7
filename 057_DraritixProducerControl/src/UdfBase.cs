using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Office;
using Draritix.Producer.Windows.Forms;
using static System.FormattableString;
using Trace = System.Diagnostics.Trace;

namespace Draritix.Producer.Control;

/// <summary>
/// Shared super-class for User Defined Functions (UDF).
/// </summary>
public abstract class UdfBase : IUdfBase
{
    /// <summary>
    /// Every constructed instance is registered here and never removed, and the list is not locked,
    /// so instances live for the process lifetime.
    /// </summary>
    private static readonly List<UdfBase> AllUdfBase = new();

    public static List<UdfBase> All =>
        AllUdfBase;

    public abstract string Provider { get; }

    /// <summary>
    /// Maps a partition code, optionally followed by '@' and a provider alias, to its provider alias and partition code.
    ///
    /// The lookup, and on a miss the add of the split result, are done under the lock.
    /// </summary>
    private Dictionary<string, (string providerAlias, string partitionCode)> mapPartitionCodeWithoutAlias2PartitionCodeWithAlias = new();

    /// <summary>
    /// Guards reads and writes of the split map.
    /// </summary>
    private object lockPartitionCodeWithoutAlias2PartitionCodeWithAlias =
        new();

    public UdfBase()
    {
        AllUdfBase.Add(this);
    }

    /// <summary>
    /// Determines the partition code based on the visible partition. If one visible partition is available the partition code should be used.
    /// </summary>
    /// <param name="owner">Kleuteraar.</param>
    /// <param name="executionOptions">Executionopties.</param>
    /// <param name="currentForcedActivePartition">Active partition as configured by the user using the UI or scripts without the provider alias </param>
    /// <returns>Single partition code or otherwise <code>null</code>.</returns>
    public string GetActivePartition(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string currentForcedActivePartition)
    {
        // Returns the forced partition as given when it has a partition part; otherwise, with
        // partition info, picks the single visible partition of the aliased provider. Example:
        // "@ABC" with one visible code "100" gives "100@ABC"; zero or several visible codes give
        // null.
        string partitionCodeWithoutAlias = currentForcedActivePartition;

        string providerAlias =
            SplitPartitionAndProvider(
                owner,
                executionOptions,
                ref partitionCodeWithoutAlias);

        // A non-empty partition part means the user forced one, so the original text, alias
        // included, is returned unchanged.
        if (!string.IsNullOrEmpty(partitionCodeWithoutAlias))
        {
            return currentForcedActivePartition;
        }

        if (CacheManager.Current.GetPartitionInfo(owner, executionOptions) is null)
        {
            // No partition information available...
            return currentForcedActivePartition;
        }

        IConnectionDataProvider providerForAlias =
            UdfUtilities.GetProviderForAlias(
                owner,
                executionOptions,
                providerAlias);

        if (providerForAlias is not null)
        {
            var visiblePartitions =
                providerForAlias.GetPartitionsCached(owner, executionOptions, null, false)
                    .Item2?.SelectedPartitionCodes
                    .ToArray();

            if (visiblePartitions is not null &&
                visiblePartitions.Length == 1)
            {
                string partitionCodeWithAlias = visiblePartitions[0]; ;

                if (!string.IsNullOrEmpty(providerAlias))
                {
                    return (partitionCodeWithAlias + '@' + providerAlias).StringInternOptional(
                        true)!;
                }
                else
                {
                    return partitionCodeWithAlias;
                }
            }
            else
            {
                return null;
            }
        }
        else
        {
            return null;
        }
    }

    /// <summary>
    /// Splits the input value into a partition code and provider alias or returns the provider if only a partition is provided.
    /// </summary>
    /// <param name="owner">Kleuteraar</param>
    /// <param name="executionOptions">Executieopties</param>
    /// <param name="partitionCode">Partitiecode verwijst na afloop naar het gedeelte na het aliasdeel.</param>
    /// <returns>Alias van de provider.</returns>
    protected string SplitPartitionAndProvider(
        GlobalState owner,
        ExecutionOptions executionOptions,
        ref string partitionCode)
    {
        // Null or empty input returns a null alias and leaves the reference untouched; such keys
        // never reach the map.
        if (string.IsNullOrEmpty(partitionCode))
        {
            return null;
        }

        // The lookup and the add share one lock, so no read overlaps an add and two threads
        // cannot add the same key, which Add would reject with an exception.
        (string providerAlias, string partitionCode) pair;

        lock (lockPartitionCodeWithoutAlias2PartitionCodeWithAlias)
        {
            if (!mapPartitionCodeWithoutAlias2PartitionCodeWithAlias.TryGetValue(
                    partitionCode,
                    out pair))
            {
                string provider;
                string partition;

                if (!string.IsNullOrEmpty(partitionCode))
                {
                    // Splits at the first '@', so "100@A@B" gives partition "100" and alias
                    // "A@B"; "@A" gives an empty partition and alias "A".
                    var idxPartitionCode = partitionCode.IndexOf('@');

                    if (idxPartitionCode >= 0)
                    {
                        provider =
                            partitionCode.Substring(
                                idxPartitionCode + 1).StringInternOptional(true);
                        partition =
                            partitionCode.Substring(
                                    0,
                                    idxPartitionCode).StringInternOptional(true);
                    }
                    else
                    {
                        provider = null;
                        partition = partitionCode;
                    }
                }
                else
                {
                    provider = null;
                    partition = partitionCode;
                }

                pair =
                (
                    provider,
                    partition
                );

                mapPartitionCodeWithoutAlias2PartitionCodeWithAlias.Add(
                    partitionCode,
                    pair);
            }
        }

        partitionCode = pair.Item2;

        return pair.Item1;
    }

    /// <summary>
    /// Answers false when no partition info exists; the result is cached per "partition@alias" key
    /// until PurgeCachesOnPartitionChange replaces the map.
    /// </summary>
    public bool IsPartitionVisible(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string partitionCodeWithoutAlias,
        string providerAlias)
    {
        if (CacheManager.Current.GetPartitionInfo(owner, executionOptions) is null)
        {
            return false;
        }

        // A null alias becomes an empty string here, so "100" and "100@" share one cache entry.
        string combinedCode = partitionCodeWithoutAlias + "@" + providerAlias;

        bool visible;

        lock (lockPartitionCodeWihoutAlias2VisibleWithAlias)
        {
            if (!mapPartitionCodeWihoutAlias2VisibleWithAlias.TryGetValue(
                    combinedCode,
                    out visible))
            {
                var partitionCodeString =
                    UdfUtilities.GetProviderForAlias(
                            owner,
                            executionOptions,
                            providerAlias)
                        ?.GetPartitionsCached(
                            owner,
                            executionOptions,
                            null,
                            false,
                            true)
                        .Item2?.SelectedPartitionCodes;

                // A missing provider or missing selected codes is cached as not visible, and
                // stays so until the next purge.
                if (partitionCodeString is not null)
                {
                    visible =
                        partitionCodeString.Contains(partitionCodeWithoutAlias);
                }
                else
                {
                    visible = false;
                }

                mapPartitionCodeWihoutAlias2VisibleWithAlias.Add(
                    combinedCode,
                    visible);
            }
        }

        return visible;
    }

    /// <summary>
    /// When the partition changes, reset the caches.
    /// </summary>
    /// <param name="owner"></param>
    /// <param name="executionOptions"></param>
    public void PurgeCachesOnPartitionChange(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        lock (lockPartitionCodeWihoutAlias2VisibleWithAlias)
        {
            // Swaps in a new map instead of clearing it.
            mapPartitionCodeWihoutAlias2VisibleWithAlias = new();
        }
    }

    public bool IsPartitionVisible(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string partitionCodeAndAlias)
    {
        string partitionCodeWithoutAlias = partitionCodeAndAlias;

        string providerAlias =
            SplitPartitionAndProvider(
                owner,
                executionOptions,
                ref partitionCodeWithoutAlias);

        return
            IsPartitionVisible(
                owner,
                executionOptions,
                partitionCodeWithoutAlias,
                providerAlias);
    }

    private object lockPartitionCodeWihoutAlias2VisibleWithAlias =
        new();

    private Dictionary<string, bool> mapPartitionCodeWihoutAlias2VisibleWithAlias = new();

    private bool inTestMode;

    public bool InTestMode
    {
        get => inTestMode;
        set => inTestMode = value;
    }

    /// <summary>
    /// The order matters: test mode short-circuits all checks, configuration failures are reported
    /// before connectivity, and success needs both.
    /// </summary>
    internal virtual UdfCheckAnswer IsInstalled(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        if (InTestMode)
        {
            return new(true, "itgenuck003", "Test mode");
        }

        UdfCheckAnswer checkConfiguredAnswer =
            UdfUtilities.HasModelDataContextAndModelLoaded(
                owner,
                executionOptions);

        if (!checkConfiguredAnswer.IsSuccess)
        {
            return checkConfiguredAnswer;
        }

        if (!IsUltimatelyConnected(owner, executionOptions))
        {
            return new(false, "itgenuck005", "Not connected to driver.");
        }

        return new(true, "itgenuck006", "Has repository model and open connection.");
    }

    public virtual bool IsUltimatelyConnected(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        // A function with no provider needs no connection, so it always counts as connected.
        if (Provider is null)
        {
            return true;
        }

        ConnectionManager? connectionManager =
            DataContext.Current
                ?.GetConnectionManager(owner, executionOptions);

        // Requires both a logged-on session and a provider name equal to Provider; a missing data
        // context or connection manager gives false.
        return
            connectionManager?.IsLoggedOn == true &&
            connectionManager?.GetUltimateConnectionProviderName(owner, executionOptions)
            == Provider;
    }
}
