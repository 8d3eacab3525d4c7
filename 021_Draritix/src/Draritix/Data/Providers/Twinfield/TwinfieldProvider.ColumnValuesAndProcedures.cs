/*
 * Supplies the Twinfield provider's derived column values and registers and runs its package
 * procedures. The column getters share one signature and one rule: a value already in the row's
 * sparse array at the field's position is returned, and otherwise a value is derived from header
 * columns found by name in the header column collection. The predefined domains and packages are
 * each built once and cached, with a lock around the first build. RegisterProcedure puts the
 * company code parameter first and stores the action in a ProcedureRegistration tag.
 * InvokeProcedure later takes that tag back, checks it, and runs the action.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using Draritix.Basics;
using Draritix.Data.Providers.Properties;
using Draritix.Data.Providers.Soap;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Twinfield
{
    /// <summary>
    /// Provider for Twinfield.
    /// </summary>
    public partial class TwinfieldProvider : SoapWithOAuthProvider
    {
        #region Operations

        /// <inheritdoc />
        protected override string GetTableName(string operationName)
        {
            // The operation name is used as the table name without change.
            return operationName;
        }

        #endregion

        /// <inheritdoc />
        protected override string GetServerSideFilters(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string topic, string requestedTable, XmlObjectDefinition xmlObjectDefinition, QueryObject queryObject, XmlDatabaseColumnDefinitionCollection fields, out ServerSideFilters serverSideFilters)
        {
            // No filter is pushed to the server: both the out value and the return value are null.
            serverSideFilters = null;

            return null;
        }

        private object GetBankColumnValue(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlNode nodeRow, ObjectDefinition objectDefinition, string fieldName, AdditionalResultInformation additionalResultInformation, ISparseArray sparseArray, XmlDatabaseColumnDefinitionCollection headerXmlDatabaseColumnDefinitionCollection, XmlDatabaseColumnDefinition currentField)
        {
            // Without a row buffer there is nothing to read or derive, so every getter below
            // starts with this check.
            if (sparseArray == null) return null;

            // A value already present in the row wins over any derived one.
            if (sparseArray[currentField.Position] != null) return sparseArray[currentField.Position];

            // Only BankTransactions rows get the BankColumn constant. For other tables the slot,
            // which is null here, is returned as is.
            if (objectDefinition?.TableName != BankTransactions) return sparseArray[currentField.Position];

            return BankColumn;
        }

        private object GetHeadCodeValue(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlNode nodeRow, ObjectDefinition objectDefinition, string fieldName, AdditionalResultInformation additionalResultInformation, ISparseArray sparseArray, XmlDatabaseColumnDefinitionCollection headerXmlDatabaseColumnDefinitionCollection, XmlDatabaseColumnDefinition currentField)
        {
            if (sparseArray == null) return null;

            if (sparseArray[currentField.Position] != null) return sparseArray[currentField.Position];

            if (objectDefinition?.TableName != BankTransactions &&
                objectDefinition?.TableName != CashTransactions)
            {
                return null;
            }

            // The head code is copied from the header's FinTrsHeadCodeColumn slot when that column
            // exists. Otherwise it falls back to the current field's own slot, which is null at
            // this point.
            var headerXmlDatabaseColumnDefinition = headerXmlDatabaseColumnDefinitionCollection?.FieldsByName.TryGetValueOrDefault(FinTrsHeadCodeColumn);

            return headerXmlDatabaseColumnDefinition != null ? sparseArray[headerXmlDatabaseColumnDefinition.Position] : sparseArray[currentField.Position];
        }

        private object GetYearValue(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlNode nodeRow, ObjectDefinition objectDefinition, string fieldName, AdditionalResultInformation additionalResultInformation, ISparseArray sparseArray, XmlDatabaseColumnDefinitionCollection headerXmlDatabaseColumnDefinitionCollection, XmlDatabaseColumnDefinition currentField)
        {
            if (sparseArray == null) return null;

            // `as long?` returns the stored value only when it is a long; a value of any other
            // type yields null.
            if (sparseArray[currentField.Position] != null) return sparseArray[currentField.Position] as long?;

            if (headerXmlDatabaseColumnDefinitionCollection == null) return null;

            // -1 marks a header column that is absent. The year column's position is only checked
            // for presence, because the year itself is parsed from the year/period text.
            var yearPositionOrNegative1 = headerXmlDatabaseColumnDefinitionCollection.FieldsByName.TryGetValueOrDefault("FIN_TRS_HEAD_YEAR")?.Position ?? -1;
            var yearPeriodPositionOrNegative1 = headerXmlDatabaseColumnDefinitionCollection.FieldsByName.TryGetValueOrDefault("FIN_TRS_HEAD_YEARPERIOD")?.Position ?? -1;

            if (yearPeriodPositionOrNegative1 == -1 || yearPositionOrNegative1 == -1) return null;

            // Example: "2024/03" has its slash at index 4, so "2024" is taken and converted to
            // 2024.
            var yearPeriod = DataBasicUtility.ConvertToString(owner, executionOptions, sparseArray[yearPeriodPositionOrNegative1]);

            if (string.IsNullOrEmpty(yearPeriod)) return null;

            var idxSlash = yearPeriod.IndexOf('/');

            // Rejects text with no slash (index -1) and text that starts with a slash (index 0),
            // since neither has a year part.
            if (idxSlash <= 0) return null;

            var yearString = yearPeriod.Substring(0, idxSlash);

            return DataUtility.ConvertToLong(owner, executionOptions, yearString);
        }

        private object GetPeriodValue(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlNode nodeRow, ObjectDefinition objectDefinition, string fieldName, AdditionalResultInformation additionalResultInformation, ISparseArray sparseArray, XmlDatabaseColumnDefinitionCollection headerXmlDatabaseColumnDefinitionCollection, XmlDatabaseColumnDefinition currentField)
        {
            if (sparseArray == null) return null;

            // The same `as long?` rule as in GetYearValue applies here: a stored value that is not
            // a long gives null.
            if (sparseArray[currentField.Position] != null) return sparseArray[currentField.Position] as long?;

            if (headerXmlDatabaseColumnDefinitionCollection == null) return null;

            var periodPositionOrNegative1 = headerXmlDatabaseColumnDefinitionCollection.FieldsByName.TryGetValueOrDefault("FIN_TRS_HEAD_PERIOD")?.Position ?? -1;
            var yearPeriodPositionOrNegative1 = headerXmlDatabaseColumnDefinitionCollection.FieldsByName.TryGetValueOrDefault("FIN_TRS_HEAD_YEARPERIOD")?.Position ?? -1;

            // Both header columns must exist, although only the year/period text is read.
            if (yearPeriodPositionOrNegative1 == -1 || periodPositionOrNegative1 == -1) return null;

            var yearPeriod = DataBasicUtility.ConvertToString(owner, executionOptions, sparseArray[yearPeriodPositionOrNegative1]);

            if (string.IsNullOrEmpty(yearPeriod)) return null;
            
            var idxSlash = yearPeriod.IndexOf('/');

            // Same slash rule as in GetYearValue. A trailing slash passes this check and hands an
            // empty string to ConvertToLong.
            if (idxSlash <= 0) return null;

            // Takes the text after the slash. For example, "2024/03" gives "03", which is
            // converted to 3.
            var periodString = yearPeriod.Substring(idxSlash + 1);

            return DataUtility.ConvertToLong(owner, executionOptions, periodString);
        }

        private string GetYearPeriodText(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, XmlNode nodeRow, ObjectDefinition objectDefinition, string fieldName, AdditionalResultInformation additionalResultInformation, ISparseArray sparseArray, XmlDatabaseColumnDefinitionCollection headerXmlDatabaseColumnDefinitionCollection, XmlDatabaseColumnDefinition currentField)
        {
            if (sparseArray == null) return null;

            // A stored value that is not a string yields null.
            if (sparseArray[currentField.Position] != null) return sparseArray[currentField.Position] as string;

            if (headerXmlDatabaseColumnDefinitionCollection == null) return null;

            var yearPositionOrNegative1 = headerXmlDatabaseColumnDefinitionCollection.FieldsByName.TryGetValueOrDefault("FIN_TRS_HEAD_YEAR")?.Position ?? -1;
            var periodPositionOrNegative1 = headerXmlDatabaseColumnDefinitionCollection.FieldsByName.TryGetValueOrDefault("FIN_TRS_HEAD_PERIOD")?.Position ?? -1;

            if (yearPositionOrNegative1 == -1 || periodPositionOrNegative1 == -1) return null;

            var year = sparseArray[yearPositionOrNegative1];
            var period = sparseArray[periodPositionOrNegative1];

            // Both parts must be present; a missing year or period gives no text rather than a
            // partial one.
            if (year == null || period == null) return null;

            // D4 and D2 zero-pad integral values. For example, year 2024 and period 3 give
            // "2024/03", the form that GetYearValue and GetPeriodValue parse back.
            return $"{year:D4}/{period:D2}";
        }

        /// <inheritdoc />
        public override (ActionResultStatus, ResultSet) PassthroughSqlActionTable(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            string actionSql,
            ParameterList parameters,
            string callSafeNameOverrule = null,
            string originMethod = null, int? originLineNumber = null
        )
        {
            // Passthrough SQL does nothing here and reports success with no result set.
            return (ActionResultStatus.Successful, null);
        }

        /// <inheritdoc />
        public override PredefinedDomains GetPredefinedCodeValueTables(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Double-checked locking: the outer test skips the lock once the cache is filled. The
            // inner test stops a second thread that was waiting on the lock from deserializing
            // again.
            if (PredefinedDomainsCache == null)
            {
                lock (domainsLock)
                {
                    if (PredefinedDomainsCache == null)
                    {
                        try
                        {
                            // The domain values come from JSON embedded in the resources, so they
                            // are the same for every connection.
                            PredefinedDomainsCache = JsonConvert.DeserializeObject<PredefinedDomains>(
                                Resources.twinfield_domain_values
                            );
                        }
                        catch (Exception e)
                        {
                            // Attaches at most the first 4096 characters of the JSON to the
                            // exception's Data for diagnosis. The bare `throw` then rethrows with
                            // the original stack trace.
                            e.Data.AddOrKeepUntyped(
                                owner, executionOptions,
                                $"draritix-twinfield-predefined-json",
                                Resources.twinfield_domain_values?.CutOutWithEllipsis(4096));

                            throw;
                        }

                        // Deserialization can succeed yet give null, for example for a JSON null
                        // literal. Leaving the cache null would retry on every call, so this
                        // throws instead.
                        if (PredefinedDomainsCache == null)
                        {
                            throw new DraritixSystemException(
                                owner,
                                executionOptions,
                                "itgentfr315",
                                $"Could not read predefined code value tables."
                            );
                        }
                    }
                }
            }

            return PredefinedDomainsCache;
        }

        /// <inheritdoc />
        public override PredefinedPackages GetPsqlPackages(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // Same double-checked pattern as the domains, but under its own lock.
            if (PredefinedPackagesCache == null)
            {
                lock (packagesLock)
                {
                    if (PredefinedPackagesCache == null)
                    {
                        // The base provider's packages are extended with one package named
                        // ServiceNameKey, holding the functions from CreateFunctions.
                        var packages = base.GetPsqlPackages(owner, executionOptions, sqlExecutionStep);

                        packages.AddSafe(
                            owner, executionOptions,
                            ServiceNameKey,
                            new PredefinedPackage(
                                owner, executionOptions,
                                ServiceNameKey,
                                $"Actions of Twinfield which are not a row of a table: years and periods, posting, deleting and reversing transactions, matching, blocked amounts, documents, declarations and hierarchies.",
                                null,
                                CreateFunctions(owner, executionOptions)
                            )
                        );

                        // The cache is assigned only after the package has been added, so a thread
                        // reading it outside the lock never sees the list without the Twinfield
                        // package.
                        PredefinedPackagesCache = packages;
                    }
                }
            }

            return PredefinedPackagesCache;
        }

        /// <summary>
        /// Static, so one lock guards the first build across all provider instances.
        /// </summary>
        private static readonly object packagesLock = new object();

        /// <summary>
        /// These helpers each pair a .NET type name with the matching SQL type name: string with
        /// varchar2, decimal with number, and datetime with date.
        /// </summary>
        private static TableFunctionParameter CreateStringParameter(GlobalState owner, ExecutionOptions executionOptions, string name, bool optional, string description)
        {
            return new TableFunctionParameter(owner, executionOptions, name, "string", "varchar2", optional, null, description);
        }

        private static TableFunctionParameter CreateDecimalParameter(GlobalState owner, ExecutionOptions executionOptions, string name, bool optional, string description)
        {
            return new TableFunctionParameter(owner, executionOptions, name, "decimal", "number", optional, null, description);
        }

        private static TableFunctionParameter CreateDateParameter(GlobalState owner, ExecutionOptions executionOptions, string name, bool optional, string description)
        {
            return new TableFunctionParameter(owner, executionOptions, name, "datetime", "date", optional, null, description);
        }

        private static void RegisterProcedure(
            GlobalState owner,
            ExecutionOptions executionOptions,
            PredefinedPackageFunctions predefinedPackageFunctions,
            string procedureName,
            string description,
            string footer,
            Action<ProcedureInvocation> action,
            params TableFunctionParameter[] parameters
        )
        {
            // Capacity is the caller's parameters plus one. The company code goes first and is
            // marked as not optional; the caller's parameters follow in their given order.
            var parametersWithEveryProcedureAddition =
                new TableFunctionParameterList(
                    parameters.Length + 1)
                {
                    CreateStringParameter(
                        owner,
                        executionOptions,
                        CompanyCodeColumn,
                        false,
                        "The office; the only office selected when absent."
                    )
                };

            foreach (var parameter in parameters)
            {
                parametersWithEveryProcedureAddition.Add(parameter);
            }

            // Every procedure shares InvokeProcedure as its handler. The ProcedureRegistration
            // passed last carries the name and the action, and comes back to InvokeProcedure as
            // its tag.
            predefinedPackageFunctions.AddProcedure(
                owner, executionOptions,
                procedureName,
                description, footer,
                InvokeProcedure,
                parametersWithEveryProcedureAddition,
                new ProcedureRegistration(procedureName, action)
            );
        }

        private static void InvokeProcedure(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, SparseArrayPool sparseArrayPool, IQueryStatePerExecution queryStatePerExecution, Dictionary<string, object> arguments, IDataProvider dataProvider, object tag)
        {
            // The handler is static, so it needs the provider passed in. Any other provider type
            // is refused before anything runs.
            if (dataProvider is not TwinfieldProvider twinfieldProvider)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgentfr559",
                    $"A Twinfield package procedure was called on something other than a Twinfield connection."
                );

            }

            // The action lives only in the tag, so a tag of any other type leaves nothing to run.
            if (tag is not ProcedureRegistration procedureRegistration)
            {
                throw new DraritixSystemException(
                    owner,
                    executionOptions,
                    "itgentfr560",
                    $"A Twinfield package procedure was registered without its action."
                );
            }

            // The license is checked on every call, before the trace line and the action.
            twinfieldProvider.CheckModuleLicense(owner, executionOptions, "DraritixSqlUpdate");

            DraritixTrace.WriteLine(
                owner, executionOptions,
                $"Run {ServiceNameKey}.{procedureRegistration.ProcedureName}.", "itgentfr561"
            );

            // The action receives one ProcedureInvocation that bundles the context, the provider,
            // the argument dictionary and the procedure name.
            procedureRegistration.Action(
                new ProcedureInvocation(
                    owner, executionOptions,
                    twinfieldProvider, arguments,
                    procedureRegistration.ProcedureName
                )
            );
        }
    }
}
