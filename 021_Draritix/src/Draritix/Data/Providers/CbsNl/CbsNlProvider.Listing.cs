using System.Data.Common;
using System.Diagnostics;
using Draritix.Data.Providers.OData;
using Draritix.Basics;
#if NET10_0
using Newtonsoft.Json;
#elif (NET8_0 || NET10_0)
using System.Text.Json;
#endif

namespace Draritix.Data.Providers.CbsNl;

/// <summary>
/// Provides access to the cbs.nl data files. 
/// </summary>
public partial class CbsNlProvider: ODataV2ProviderBase
{
    #region CbsDataSetMetadata

    private partial class CbsDataSetMetadata: ODataFeedQueryResponse<CbsTableMetadata>
    {
#if NET10_0
        /// <summary>
        /// Gets or sets the @odata.context tag.
        /// </summary>
        /// <value>The odata context.</value>
        [JsonProperty("@odata.context")]
        public string OdataContext { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        [JsonProperty("value")]
        public CbsTableMetadata[] value { get; set; }
#else
        /// <summary>
        /// Gets or sets the @odata.context tag.
        /// </summary>
        /// <value>The odata context.</value>
        [System.Text.Json.Serialization.JsonPropertyName("@odata.context")]
        public string OdataContext { get; set; }

        /// <summary>
        /// Gets or sets the value.
        /// </summary>
        /// <value>The value.</value>
        [System.Text.Json.Serialization.JsonPropertyName("value")]
        public CbsTableMetadata[] value { get; set; }
#endif
    }

#if NET10_0
    private partial class CbsTableMetadata
    {
        /// <summary>
        /// Gets or sets the identification.
        /// </summary>
        /// <value>The identification.</value>
        [JsonProperty("Identifier")]
        public string Identifier {  get; set; }
        
        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        /// <remarks>
        /// May be <c>null</c>.
        /// </remarks>
        [JsonProperty("ShortTitle")]
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the full title.
        /// </summary>
        /// <value>The full title.</value>
        [JsonProperty("Title")]
        public string TitleFull { get; set; }

        /// <summary>
        /// Gets or sets the output status.
        /// </summary>
        /// <value>The output status.</value>
        [JsonProperty("OutputStatus")]
        public string? OutputStatus { get; set; }
        
        /// <summary>
        /// Gets or sets the status description.
        /// </summary>
        /// <value>The status description.</value>
        [JsonProperty("StatusDescription")]
        public string? StatusDescription { get; set; }
    }

    private partial class CbsDataSetMetadata: ODataFeedQueryResponse<CbsTableMetadata>
    {
        /// <summary>
        /// Gets or sets the next page link.
        /// </summary>
        /// <value>The next page link.</value>
        [JsonProperty("odata.nextLink")]
        public string? NextPageLink { get; set; }
    }
#else
    private partial class CbsTableMetadata
    {
        /// <summary>
        /// Gets or sets the identification.
        /// </summary>
        /// <value>The identification.</value>
        [System.Text.Json.Serialization.JsonPropertyName("Identifier")]
        public string Identifier {  get; set; }
        
        /// <summary>
        /// Gets or sets the title.
        /// </summary>
        /// <value>The title.</value>
        /// <remarks>
        /// May be <c>null</c>.
        /// </remarks>
        [System.Text.Json.Serialization.JsonPropertyName("ShortTitle")]
        public string Title { get; set; }

        /// <summary>
        /// Gets or sets the full title.
        /// </summary>
        /// <value>The full title.</value>
        [System.Text.Json.Serialization.JsonPropertyName("Title")]
        public string TitleFull { get; set; }

        /// <summary>
        /// Gets or sets the output status.
        /// </summary>
        /// <value>The output status.</value>
        [System.Text.Json.Serialization.JsonPropertyName("OutputStatus")]
        public string? OutputStatus { get; set; }
        
        /// <summary>
        /// Gets or sets the status description.
        /// </summary>
        /// <value>The status description.</value>
        [System.Text.Json.Serialization.JsonPropertyName("StatusDescription")]
        public string? StatusDescription { get; set; }
    }

    private partial class CbsDataSetMetadata: ODataFeedQueryResponse<CbsTableMetadata>
    {
        /// <summary>
        /// Gets or sets the next page link.
        /// </summary>
        /// <value>The next page link.</value>
        [System.Text.Json.Serialization.JsonPropertyName("odata.nextLink")]
        public string? NextPageLink { get; set; }
    }
#endif

#endregion

    /// <summary>
    /// Obtains the metadata for data containers asynchronously.
    /// </summary>
    /// <param name="owner">Statement processing state.</param>
    /// <param name="executionOptions">Execution Options for tracing and runtime.</param>
    /// <param name="sqlExecutionStep">Optional step running this action.</param>
    /// <param name="defaultCatalog">Default catalog to add default when no catalog is specified for names.</param>
    /// <param name="parameters">List of parameters found in clause. Parameters in names are extracted.</param>
    /// <param name="waitForReady">(optional) Whether wait for the provider to get ready.</param>
    /// <returns>Metadata about tables, columns, and relationships.</returns>
    /// <remarks>
    /// Metadata retrieved for known endpoints. For an unknown endpoint, information is retrieved about the tables (exposed as feeds)
    /// during preparation.
    /// </remarks>
    public override async Task<DataContainerMetadata> GetMetadataForDataContainerAsync(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep? sqlExecutionStep,
        string? defaultCatalog,
        ParameterList? parameters,
        bool? waitForReady = null)
    {
        executionOptions ??= ExecutionOptions.Current;

        await WaitForMetadataReadyAsync(owner, executionOptions, waitForReady);
        
        var dataContainerMetadata = new DataContainerMetadata(owner, executionOptions, this);

        // Some tables are unused, some are used as a "break" in browsing.

        var obsoletedOutputStatus = new HashSet<string>
        {
            "Verweesd",
            "Stopgezet",
            "Vervallen"
        };
        
        Stopwatch? sw;
        var sequential = await OpenPerFileReadSequential(owner, executionOptions);
        if (sequential == true)
        {
            sw = new Stopwatch();
                
            sw.Start();
        }
        else
        {
            sw = null;
        }

        try
        {
            var queryObject =
                new QueryObject();

            var odata = GetOdataUrlForCatalog(CatalogType.BROWSE).TrimToNull();
            var table = GetTableNameForCatalog(CatalogType.BROWSE).TrimToNull();

            var tasks = new List<Task<IEnumerable<(string Item1, CbsTableMetadata Item2)>>>();

            foreach (var m in new[]
                {
                    (odata, table, 150),
                    (PublicOdataPrivateCbsNl, PublicCatalogPrivateCbsNl, 150),
                    (PublicOdataPrivateGovernment, PublicCatalogPrivateGovernment, 150),
                    (PublicOdataPrivateSociety, PublicCatalogPrivateSociety, 150),
                    (PublicOdataPrivatePopulation, PublicCatalogPrivatePopulation, 150),
                    (PublicOdataPrivateHealthWellbeing, PublicCatalogPrivateHealthWellbeing, 150),
                    (PublicOdataPrivateEducation, PublicCatalogPrivateEducation, 150),
                    (PublicOdataPrivateEnvironment, PublicCatalogPrivateEnvironment, 150),
                    (PublicOdataPrivateEconomy, PublicCatalogPrivateEconomy, 150),
                })
            {
                tasks.Add(Task.Run(() =>
                    GetAndDeserializeJson<CbsDataSetMetadata>(
                        owner,
                        executionOptions,
                        sqlExecutionStep,
                        m.Item1!,
                        null,
                        queryObject,
                        null,
                        GetMetadataCacheSettings(owner, executionOptions).CloneAndMerge(
                            owner,
                            executionOptions,
                            CacheType.Temporary,
                            IsPublicDataSource),
                        allowRetryOnConnectionLoss: true,
                        preventRetryOnAuthenticationFailure: false,
                        parameters: parameters,
                        out var _,
                        callSafeNameOverrule: "Tables")?.value?.
                            Where(x => x.OutputStatus == null || !obsoletedOutputStatus.Contains(x.OutputStatus)).
                            Take(m.Item3).
                            Select(table => (m.Item2!, table)) ?? []));
            }

            var dataSets = new List<(string Item1, CbsTableMetadata Item2)>();

            foreach (var catalogDataSets in await Task.WhenAll(tasks))
            {
                dataSets.AddRange(catalogDataSets);
            }

            dataSets.
                AsParallel().
                WithExecutionMode(sequential == true ? ParallelExecutionMode.ForceParallelism : ParallelExecutionMode.Default).
                WithDegreeOfParallelism(GetInternalBuildParallelism(owner, executionOptions)).
                ForAll(dataSet =>
                {
                    try
                    {
                        GetMetadataForDataSet(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            defaultCatalog,
                            $"{dataSet.Item1}{dataSet.Item2.Identifier}/",
                            dataSet.Item2,
                            dataContainerMetadata);                        
                    }
                    catch (Exception exception)
                        when (exception is not ValidationException)
                    {
                        throw new
                            DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgencmt006",
				                $"Can not retrieve metadata for CBS data set '{dataSet.Item2.Identifier}' (status '{dataSet.Item2.OutputStatus}').",
                                innerException: exception);
                    };
                });
        }
        finally
        {
            if (sw != null)
            {
                sw.Stop();

                await CalculateAndUpdatePerFileMetricsAsync(owner, executionOptions, sw);
            }
        }

        return dataContainerMetadata;
    }
}
