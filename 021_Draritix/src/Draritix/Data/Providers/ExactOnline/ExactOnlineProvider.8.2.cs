using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.ExactOnline
{
    public partial class ExactOnlineProvider : IConnectionDataProvider, ISupportsOAuth, IDocumentManagement
    {
        /// <summary>
        /// Runs the statement on every target provider in turn. A provider that throws does not
        /// stop the others; its simplified exception is recorded instead. EvaluateExecutionStatus
        /// then decides the overall status from all records. The row count returned is that of the
        /// last provider that returned normally, or -1 if none did or this provider is not open.
        /// </summary>
        public (ActionResultStatus status, long rowsAffected) PassthroughSqlAction(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string? callSafeNameOverrule)
        {
            ActionResultStatus status;

            long rowsAffected;

            // When the provider is not open, nothing is sent to any provider and nothing is
            // thrown. The caller gets Failed and -1.
            if (!IsOpened)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Pass-through SQL action not possible since provider not open.", "itgeneor656");

                rowsAffected = -1;
                
                status = ActionResultStatus.Failed;
            } else
            {
                rowsAffected = -1;
                
                status = ActionResultStatus.Executed;

                List<ProviderActionResult> executedWriters = new List<ProviderActionResult>();

                // actionSql is passed by ref, so every provider receives the text as
                // GetTargetProviders leaves it.
                foreach (IConnectionDataProvider provider in GetTargetProviders(owner, executionOptions, ref actionSql))
                {
                    Exception? exception = null;

                    try
                    {
                        (status, rowsAffected) = provider.PassthroughSqlAction(owner, executionOptions, sqlExecutionStep, actionSql, parameters, callSafeNameOverrule);
                    } catch (Exception ex)
                    {
                        // The exception is captured rather than rethrown, so the loop goes on with
                        // the next provider.
                        exception = ErrorConstants.SimplifyException(owner, executionOptions, ex);
                    } finally
                    {
                        // This runs on success and failure alike, so each provider gets exactly
                        // one record.
                        executedWriters.Add(
                                new ProviderActionResult(
                                    provider.Name,
                                    status,
                                    null,
                                    exception
                                )
                            );
                    }

                }

                // The last provider's status is replaced by the combined result.
                status = EvaluateExecutionStatus(owner, executionOptions, executedWriters);
            }

            return (status, rowsAffected);
        }

        /// <summary>
        /// Same pattern as PassthroughSqlAction. The scalar returned comes from the last provider
        /// that returned normally, or is null otherwise.
        /// </summary>
        public (ActionResultStatus status, object? scalar) PassthroughSqlActionScalar(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string? callSafeNameOverrule = null)
        {
            ActionResultStatus status;

            object? scalar;

            if (!IsOpened)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Pass-through scalar SQL action not possible since provider not open.", "itgeneor657");
                scalar = null;
                
                status = ActionResultStatus.Failed;
            }
            else
            {
                scalar = null;
                
                status = ActionResultStatus.Executed;

                List<ProviderActionResult> executedWriters = new List<ProviderActionResult>();

                foreach (IConnectionDataProvider provider in GetTargetProviders(owner, executionOptions, ref actionSql))
                {
                    Exception? exception = null;

                    try
                    {
                        (status, scalar) = provider.PassthroughSqlActionScalar(owner, executionOptions, sqlExecutionStep, actionSql, parameters, callSafeNameOverrule);
                    }
                    catch (Exception ex)
                    {
                        exception = ErrorConstants.SimplifyException(owner, executionOptions, ex);
                    }
                    finally
                    {
                        executedWriters.Add(
                                new ProviderActionResult(
                                    provider.Name,
                                    status,
                                    null,
                                    exception
                                )
                            );
                    }

                }

                status = EvaluateExecutionStatus(owner, executionOptions, executedWriters);
            }

            return (status, scalar);
        }

        /// <summary>
        /// Same pattern. Each provider's result set is kept in its record, and the one returned is
        /// from the last provider that returned normally.
        /// </summary>
        public (ActionResultStatus status, ResultSet? resultSet) PassthroughSqlActionTable(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string? callSafeNameOverrule = null, string? originMethod = null, int? originLineNumber = null)
        {
            ActionResultStatus status;

            ResultSet? resultSet;

            if (!IsOpened)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Pass-through scalar SQL action table not possible since provider not open.", "itgeneor658");

                resultSet = null;
                
                status = ActionResultStatus.Failed;
            }
            else
            {
                resultSet = null;
                
                status = ActionResultStatus.Executed;

                List<ProviderActionResult> executedWriters = new List<ProviderActionResult>();

                foreach (IConnectionDataProvider provider in GetTargetProviders(owner, executionOptions, ref actionSql))
                {
                    Exception? exception = null;

                    try
                    {
                        (status, resultSet) = provider.PassthroughSqlActionTable(owner, executionOptions, sqlExecutionStep, actionSql, parameters, callSafeNameOverrule);
                    }
                    catch (Exception ex)
                    {
                        exception = ErrorConstants.SimplifyException(owner, executionOptions, ex);
                    }
                    finally
                    {
                        executedWriters.Add(
                                new ProviderActionResult(
                                    provider.Name,
                                    status,
                                    resultSet,
                                    exception
                                )
                            );
                    }

                }

                status = EvaluateExecutionStatus(owner, executionOptions, executedWriters);
            }

            return (status, resultSet);
        }

        /// <summary>
        /// Same pattern, with yielded results recorded in ProviderYieldedActionResult.
        /// </summary>
        public (ActionResultStatus status, YieldedResultSet? resultSet) PassthroughSqlActionTableYield(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string actionSql, ParameterList parameters, string? callSafeNameOverrule = null)
        {
            ActionResultStatus status;

            YieldedResultSet? resultSet;

            if (!IsOpened)
            {
                DraritixTrace.WriteLine(owner, executionOptions, "Pass-through SQL action not possible since provider not open.", "itgeneor659");

                resultSet = null;
                
                status = ActionResultStatus.Failed;
            }
            else
            {
                resultSet = null;
                
                status = ActionResultStatus.Executed;

                List<ProviderYieldedActionResult> executedWriters = new List<ProviderYieldedActionResult>();

                foreach (IConnectionDataProvider provider in GetTargetProviders(owner, executionOptions, ref actionSql))
                {
                    Exception? exception = null;

                    try
                    {
                        (status, resultSet) = provider.PassthroughSqlActionTableYield(owner, executionOptions, sqlExecutionStep, actionSql, parameters, callSafeNameOverrule);
                    }
                    catch (Exception ex)
                    {
                        exception = ErrorConstants.SimplifyException(owner, executionOptions, ex);
                    }
                    finally
                    {
                        executedWriters.Add(
                                new ProviderYieldedActionResult(
                                    provider.Name,
                                    status,
                                    resultSet,
                                    exception
                                )
                            );
                    }

                }

                status = EvaluateExecutionStatus(owner, executionOptions, executedWriters);
            }

            return (status, resultSet);
        }

        /// <summary>
        /// This is true only when both the REST and XML models are static; without an XML provider
        /// it is false.
        /// </summary>
        public bool IsDataModelStatic => RestProvider.IsDataModelStatic && (XmlProvider?.IsDataModelStatic ?? false);

        /// <summary>
        /// The label and partition support members delegate to the REST provider only.
        /// </summary>
        public string GetPartitionsLabelSingular(GlobalState owner, ExecutionOptions executionOptions)
        {
            return RestProvider.GetPartitionsLabelSingular(owner, executionOptions);
        }

        public string GetPartitionsLabelPlural(GlobalState owner, ExecutionOptions executionOptions)
        {
            return RestProvider.GetPartitionsLabelPlural(owner, executionOptions);
        }

        public string GetPartitionsRollupLabel(GlobalState owner, ExecutionOptions executionOptions)
        {
            return RestProvider.GetPartitionsRollupLabel(owner, executionOptions);
        }

        public string GetPartitionsMasterRollupLabel(GlobalState owner, ExecutionOptions executionOptions)
        {
            return RestProvider.GetPartitionsMasterRollupLabel(owner, executionOptions);
        }

        public string GetPreferredUiLabelSingular(GlobalState owner, ExecutionOptions executionOptions)
        {
            return RestProvider.GetPreferredUiLabelSingular(owner, executionOptions);
        }

        public string GetPreferredUiLabelPlural(GlobalState owner, ExecutionOptions executionOptions)
        {
            return RestProvider.GetPreferredUiLabelPlural(owner, executionOptions);
        }

        public string GetPreferredUiLabelSelector(GlobalState owner, ExecutionOptions executionOptions)
        {
            return RestProvider.GetPreferredUiLabelSelector(owner, executionOptions);
        }

        public bool SupportsPartitions => RestProvider.SupportsPartitions;

        public bool SupportsNoSelectedPartitions => RestProvider.SupportsNoSelectedPartitions;

        public bool SupportsMultipleSelectedPartitions => RestProvider.SupportsMultipleSelectedPartitions;

        /// <summary>
        /// Creates a string column with database type varchar2 at the given position and adds it to
        /// columns. The caller receives the same instance to adjust further.
        /// </summary>
        private DatabaseColumn AddVarchar2Column(GlobalState owner, ExecutionOptions executionOptions, int position, DatabaseColumnList columns, string name)
        {
            DatabaseColumn column = new DatabaseColumn(owner, executionOptions, position, name, "string", "varchar2");
            
            columns.Add(column);
            
            return column;
        }

        /// <summary>
        /// Fills partition.Statistics with defined and active user counts, plus yearly transaction
        /// line quantities and amounts per type extrapolated from one financial period. Throws when
        /// the subscription customer ID, the customer list, the customer or an active division is
        /// missing.
        /// </summary>
        public void LoadPartitionStatistics(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Partition partition, string dataContainerId, string providerShortName, IProviderManager manager)
        {
            // Statistics are created on demand; existing statistics are added to, not replaced.
            if (partition.Statistics == null)
            {
                partition.Statistics = new PartitionStatistics(owner, executionOptions);
            }

            Guid? customerId = SubscriptionCustomerId;

            if (customerId == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenerr123", "Customer ID missing.");
            }

            if (subscriptionCustomers == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgeneor762", "Could not find customers.");
            }

            if (!subscriptionCustomers.TryGetValue((Guid)customerId, out ExactOnlineCustomer? customer))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenerr124", $"Could not find a customer with ID '{customerId}'.");
            }

            // Users are read through the customer's first active division. partition.Code is used
            // only for the volume queries below.
            int? customerDivision = customer.GetFirstActiveDivision();
            
            if (customerDivision == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenerr125", $"Could not find an active division on customer with ID '{customerId}' and name '{customer.GetName()}'. This customer has {customer.GetDivisionCount():N0} divisions of which {customer.GetFirstActiveDivision():N0} is the first active division, {customer.GetFirstInactiveDivision():N0} the first inactive division and {customer.GetFirstArchivedDivision():N0} the first archived division.");
            }

            ExactOnlineCustomerUsers users;
            
            try
            {
                // The first attempt accepts a cached user list. The value 69 * 24 * 3600 =
                // 5,961,600 is the number of seconds in 69 days.
                users = kjt.GetCustomerUsers(owner, executionOptions, this, (System.Guid)customerId, (int)customerDivision, false, allowCached: true /* User count does not differ much. */, 69 * 24 * 3600, showsProgressBar: true, insertMode: true, sqlOrderByAndLimit: null, personContactDivisionFilter: true, sqlExecutionStep);
            }
            catch(Exception bex)
            {
                try
                {
                    // On any failure the call is repeated with 366 * 24 * 3600 = 31,622,400, the
                    // seconds in 366 days. If that also fails, a ValidationException is thrown
                    // with the first failure as inner exception. It is raised before the later
                    // try, so that try's catch does not handle it.
                    users = kjt.GetCustomerUsers(owner, executionOptions, this, (System.Guid)customerId, (int)customerDivision, false, allowCached: true /* User count does not differ much. */, 366 * 24 * 3600, showsProgressBar: true, insertMode: true, sqlOrderByAndLimit: null, personContactDivisionFilter: true, sqlExecutionStep);
                }
                catch(Exception)
                {
                    throw new ValidationException(owner, executionOptions, "itgeneor233", Helpers.Translations.GetTranslationOfKey(owner, executionOptions,  "fenladex_sql_eor233_user_message"), innerException: bex);
                }
            }

            partition.Statistics.NumberOfDefinedUsers = users.Users.Count;

            // All users are compared against one instant. A user whose ProhibitedFrom equals that
            // instant counts as inactive.
            DateTime utcNow = DateTime.UtcNow;

            partition.Statistics.NumberOfActiveUsers = users.Users
                .Select(r => r.Value)
                .Where(
                    dataRecord => !dataRecord.IsBlocked &&
                                  (dataRecord.ProhibitedFrom == null || dataRecord.ProhibitedFrom > utcNow)
                        )
                .Count();

            string code = partition.Code;

            try
            {
                var utcNow2 = DateTime.UtcNow;

                // The target year is the year of the moment 31 days ago, minus one. During the
                // first 31 days of year Y the figures come from year Y-2, and after that from year
                // Y-1.
                DateTime firstOfLastMonth = utcNow2.AddDays(-31);

                DateTime firstOfLastYear = new DateTime(firstOfLastMonth.Year - 1, 1, 1, 0, 0, 0, firstOfLastMonth.Kind);

                DateTime lastOfLastYear = new DateTime(firstOfLastMonth.Year - 1, 12, 31, 0, 0, 0, firstOfLastMonth.Kind);

                var firstOfLastYearString = DataUtility.ToRfc3339DateString(owner, executionOptions, firstOfLastYear);
                var lastOfLastYearString = DataUtility.ToRfc3339DateString(owner, executionOptions, lastOfLastYear);

                //// Retrieve the last financial period of the last year.

                string query = $"/api/v1/{code}/financial/FinancialPeriods/?$select=FinYear,FinPeriod,EndDate,StartDate&$filter=EndDate+le+datetime'{lastOfLastYearString}'&$orderby=EndDate+desc&$top=1";

                CacheSettings cacheSettings = PredefinedCacheSettings.AllEnabledMax30DaysSettings.ClonePredefinedAndMerge(executionOptions);

                // This asks for the latest financial period whose EndDate is on or before 31
                // December of the target year.
                Exact.Web.Api.Models.FinancialPeriod.RootObject? filter =
                    RestProvider.GetAndDeserializeJson<Exact.Web.Api.Models.FinancialPeriod.RootObject>(owner, executionOptions, sqlExecutionStep, query,
                        null, out ExecutionStatistics _, out ODataErrorProcessingInstructions restConfiguration,
                        null, null, code, cacheSettings,
                        true, false, "application/json", "ExactOnlineREST.Financial.FinancialPeriods.Licensing"
                    );

                if (filter == null)
                {
                    Exception? exception = restConfiguration?.GetException(owner, executionOptions);

                    throw new DraritixSystemException(owner, executionOptions, "itgeneor545", "Could not retrieve list of financial periods.", innerException: exception);
                }

                var firstPeriodOfLastCompleteYear = filter.Rows?.FirstOrDefault();

                // If no period exists for the target year, no volume statistics are added and the
                // method returns normally with only the user counts set.
                if (firstPeriodOfLastCompleteYear != null)
                {
                    // With $top=1 at most one row is expected; more than one is treated as a
                    // system error.
                    if (filter?.Rows.Count > 1)
                    {
                        throw new DraritixSystemException(owner, executionOptions, "itgeneor312", $"Too many rows when determining last financial period of last completed year.");
                    }

                    //// Get the yearly totals.

                    decimal timesToYear;

                    // Both ends are inclusive. The 1st to the 31st of a month differ by 30 days,
                    // and adding one gives 31.
                    int numberOfDaysInPeriod = (int)(firstPeriodOfLastCompleteYear.EndDate - firstPeriodOfLastCompleteYear.StartDate).TotalDays + 1;

                    // Any period of 28 to 31 days counts as a calendar month, so the factor is 12.
                    // This holds even for a 28-day period in a year of 13 periods.
                    if ((numberOfDaysInPeriod >= 28) &&
                        (numberOfDaysInPeriod <= 31)
                        )
                    {
                        timesToYear = 12;
                    }
                    else

                    {
                        // This is integer division before conversion to decimal. A 92-day quarter
                        // gives 3, a 7-day week gives 52, and any period longer than 365 days
                        // gives 0.
                        timesToYear = 365 / numberOfDaysInPeriod;
                    }

                    Dictionary<string, long> typeCountCollection = new Dictionary<string, long>(64);
                    Dictionary<string, decimal> typeAmountCollection = new Dictionary<string, decimal>(64);

                    string nextLink = $"/api/v1/{code}/financial/ReportingBalance/?$select=Type,Count,BalanceType,Amount&$filter=ReportingYear+eq+{firstPeriodOfLastCompleteYear.FinYear}+and+ReportingPeriod+eq+{firstPeriodOfLastCompleteYear.FinPeriod}";

                    do
                    {
                        Exact.Web.Api.Models.ReportingBalance.RootObject? root =
                            RestProvider.GetAndDeserializeJson<Exact.Web.Api.Models.ReportingBalance.RootObject>(owner, executionOptions, sqlExecutionStep, nextLink,
                                null, out ExecutionStatistics _, out ODataErrorProcessingInstructions balanceErrorInstructions,
                                null, null, code, cacheSettings,
                                true, false, "application/json", "ExactOnlineREST.Financial.ReportingBalance.Licensing"
                            );

                        if (root == null)
                        {
                            Exception? exception = balanceErrorInstructions?.GetException(owner, executionOptions);

                            throw new DraritixSystemException(owner, executionOptions, "itgeneor546", "Could not retrieve division statistics.", innerException: exception);
                        }

                        if (root?.Data != null)
                        {
                            // The URL of the next page comes from the response. The loop ends when
                            // that URL is empty or a response carries no Data.
                            nextLink = root.Data.NextUrl;

                            foreach (Exact.Web.Api.Models.ReportingBalance.Row row in root.Data.Rows)
                            {
                                string balanceType = row.BalanceType;
                                int type = row.Type;
                                long count = row.Count;
                                // Each row is rounded to 5 decimals before summing, so the totals
                                // equal the sum of the rounded rows.
                                decimal amount = decimal.Round(row.Amount, 5);

                                // Type codes not found in kih are all counted under "Unknown".
                                if (!kih.TryGetValue(type, out string? typeName))
                                {
                                    typeName = "Unknown";
                                }

                                // Counts are keyed by type name only, so rows with the same name
                                // are added together across all balance types.
                                if (!typeCountCollection.TryGetValue(typeName, out long oldCount))
                                {
                                    oldCount = 0;
                                }

                                typeCountCollection[typeName] = oldCount + count;

                                // Amounts are kept apart per balance type. Balance type "B" with
                                // type "Unknown" gives "B-Unknown", later stored as
                                // "exact-online-b-unknown-transaction-line-amount-year".
                                string totalKey = balanceType + "-" + typeName;

                                if (!typeAmountCollection.TryGetValue(totalKey, out decimal oldAmount))
                                {
                                    oldAmount = 0;
                                }

                                typeAmountCollection[totalKey] = oldAmount + amount;
                            }
                        }
                        else

                        {
                            nextLink = null;
                        }
                    }
                    while (!string.IsNullOrEmpty(nextLink));

                    // This sums the per-type yearly values after truncation. It can therefore fall
                    // a few units below an extrapolation of the raw total.
                    long grandHistoricTotal = 0;

                    foreach (KeyValuePair<string, long> typeCountKvp in typeCountCollection)
                    {
                        try
                        {
                            string key = "exact-online-" + typeCountKvp.Key.ToLower() + "-transaction-line-quantity-year";

                            // The yearly value is one period's count times the factor, truncated
                            // toward zero by the cast. For example, 1,250 lines in a monthly
                            // period give 15,000. A result beyond the long range throws
                            // OverflowException, which the catch below tags with the key and
                            // value.
                            long value = (long)(typeCountKvp.Value * timesToYear);

                            PartitionStatistic stat = new PartitionStatistic(key, null, value);

                            partition.Statistics.NonStandardizedStatistics.AddOrKeep(owner, executionOptions, key, stat);

                            grandHistoricTotal += value;
                        }
                        catch (Exception ex)
                        {
                            // The failing type name and count are attached before rethrowing, so
                            // the failure can be traced to one statistic.
                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-get-partition-statistics-key", typeCountKvp.Key);
                            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-get-partition-statistics-value", typeCountKvp.Value);

                            throw;
                        }
                    }

                    {
                        string overallQuantityKey = "exact-online-overall-transaction-line-quantity-year";

                        {
                            PartitionStatistic stat = new PartitionStatistic(overallQuantityKey, null, grandHistoricTotal);

                            partition.Statistics.NonStandardizedStatistics.AddOrKeep(owner, executionOptions, overallQuantityKey, stat);
                        }

                        long grandHistoricTotalBalance = 0;
                        long grandHistoricTotalProfit = 0;

                        foreach (KeyValuePair<string, decimal> typeAmountKvp in typeAmountCollection)
                        {
                            try
                            {
                                string name = typeAmountKvp.Key.ToLower();

                                string key = "exact-online-" + name + "-transaction-line-amount-year";

                                // Amounts use the same extrapolation. For example, 1,234.56 in a
                                // monthly period gives 14,814.72, stored as 14,814; negative
                                // amounts are also truncated toward zero.
                                long value = (long)(typeAmountKvp.Value * timesToYear);

                                PartitionStatistic stat = new PartitionStatistic(key, null, value);

                                partition.Statistics.NonStandardizedStatistics.AddOrKeep(owner, executionOptions, key, stat);

                                // The name starts with the balance type, so only balance types
                                // beginning with "b" go to the balance total. Every other balance
                                // type is added to the P&L total stored under the "w" key.
                                if (name.StartsWith("b"))
                                {
                                    grandHistoricTotalBalance += value;
                                }
                                else
                                {
                                    grandHistoricTotalProfit += value;
                                }
                            }
                            catch (Exception ex)
                            {
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-get-partition-statistics-key", typeAmountKvp.Key);
                                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-get-partition-statistics-value", typeAmountKvp.Value);

                                throw;
                            }
                        }

                        {
                            string key = "exact-online-b-overall-transaction-line-amount-year";

                            {
                                PartitionStatistic stat = new PartitionStatistic(key, null, grandHistoricTotalBalance);

                                partition.Statistics.NonStandardizedStatistics.AddOrKeep(owner, executionOptions, key, stat);
                            }
                        }
                        
                        {
                            string key = "exact-online-w-overall-transaction-line-amount-year";
                        
                            {
                                PartitionStatistic stat = new PartitionStatistic(key, null, grandHistoricTotalProfit);
                        
                                partition.Statistics.NonStandardizedStatistics.AddOrKeep(owner, executionOptions, key, stat);

                                DraritixTrace.WriteLine(owner, executionOptions, $"Size statistics on division '{partition.Code}' of owner '{customer.GetName()}' for SQL engine: owner has {partition.Statistics.NumberOfDefinedUsers:N0} users of which {partition.Statistics.NumberOfActiveUsers:N0} active, yearly total balance amount {grandHistoricTotalBalance:N0} and P&L amount {grandHistoricTotalProfit} across {grandHistoricTotal:N0} transaction lines.", "itgeneor537");
                            }
                        }
                    }
                }
            }
            catch (ValidationException vex)
            {
                // Only ValidationException is handled here; other exceptions propagate without the
                // context added below. The user counts set earlier stay in partition.Statistics
                // either way.
                DraritixTrace.WriteLine(owner, executionOptions, $"Can not determine division volume statistics for {partition.Code} on data container ID '{dataContainerId}': {vex}", "itgeneor538");

                // These two codes end the method normally without volume statistics. Any other
                // code gets the partition and data container attached and is rethrown, keeping its
                // stack trace.
                if ((vex.MessageCode == "itgenoda136") ||
                    (vex.MessageCode == "itgenoda330")
                    )
                {
                    // Diplomatically ignore insufficient permissions
                    // Diplomatisch onvoldoende rechten negeren

                    return;
                }

                vex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-get-partition-statistics-code", partition.Code);
                vex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-get-partition-statistics-label", partition.Label);
                vex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exactonline-get-partition-statistics-data-container", dataContainerId);

                throw;
            }
        }

        /// <summary>
        /// The status and partitions returned are those of the REST provider.
        /// </summary>
        public (ActionResultStatus status, PartitionInfo? resultSet) GetPartitionsCached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool failWhenPartitionListNotAvailable = true, bool allowRetrieval = true)
        {
            (ActionResultStatus restStatus, PartitionInfo? restPartitions) = RestProvider.GetPartitionsCached(owner, executionOptions, sqlExecutionStep, failWhenPartitionListNotAvailable, allowRetrieval);
            
            (ActionResultStatus xmlStatus, PartitionInfo? xmlPartitions) = XmlProvider.GetPartitionsCached(owner, executionOptions, sqlExecutionStep, failWhenPartitionListNotAvailable, allowRetrieval);

            {
                // The returned partition info points at this provider instead of the REST provider
                // that produced it.
                if (restPartitions != null)
                {
                    restPartitions.Provider = this;
                }
            }

            return (restStatus, restPartitions);
        }

        /// <summary>
        /// The underlying REST/OData 3 and OData 4 providers have their own caches, hence this class can just delegate the request for divisions to that provider.
        /// </summary>
        protected (ActionResultStatus status, PartitionInfo resultSet) GetPartitionsUncached(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, bool failWhenPartitionListNotAvailable)
        {
            return (ActionResultStatus.Executed, null);
        }
    }
}
