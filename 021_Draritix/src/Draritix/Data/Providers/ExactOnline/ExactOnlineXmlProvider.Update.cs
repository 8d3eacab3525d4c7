/*
 * Updates exactly one row of an XML-backed table over HTTP. It first checks that the provider is
 * open and that updates are licensed, then resolves the table definition and fetches the target
 * row through the base Fetch using the update's filter. The filter must match exactly one row, and
 * that row must carry the primary key. The key value and the fetched row then go to
 * SendInsertUpdate, which sets the affected-record count and the final status. When the provider
 * is not open, nothing is fetched or sent, and the method returns Error with -1.
 */
namespace Draritix.Data.Providers.ExactOnline;

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Xml.Serialization;
using Draritix.Data;
using Draritix.Data.Provider;
using Microsoft.OData.Edm;
using Draritix.Basics;

/// <summary>
/// Provider for XML-based connections.
/// </summary>
public partial class ExactOnlineXmlProvider : XmlProviderFromHttpBase
{
    /// <summary>
    /// Updates the record using the SQL execution step.
    /// </summary>
    /// <param name="owner">     Global state for optional cancellation and tracing.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="sqlExecutionStep">Step in the execution plan that should be performed.</param>
    /// <param name="entityFields">    Field definitions of the entity to fetch.</param>
    /// <param name="queryObject">          The entity query.</param>
    /// <param name="parameterList">     Bind variables.</param>
    /// <param name="sourceContext"> The source context.</param>
    public override (ActionResultStatus, long) Update(GlobalState                owner,
                                                      ExecutionOptions            executionOptions,
                                                      SqlExecutionStep           sqlExecutionStep,
                                                      EntityFieldCollection      entityFields,
                                                      QueryObject                queryObject,
                                                      ParameterList              parameterList,
                                                      ResultSet                  sourceContext)
    {
        // Both locals are assigned on each branch below, so the single return at the end always
        // has values.
        ActionResultStatus    resultStatus;
        long                  recordsEffected;

        if (IsOpened)
        {
            // The license check runs before any metadata lookup or fetch, so an unlicensed call
            // does no remote work.
            if (!SoftLicenseValidation.AllowDraritixSqlUpdate)
            {
                throw new DraritixLicenseException(owner,
                                                    executionOptions,
                                                    "itgenlic318",
                                                    Helpers.Translations.GetTranslationOfKey(owner,
                                                                                             executionOptions,
                                                                                             "fenladex_sql_lic318_user_message"),
                                                    Helpers.Translations.GetTranslationOfKey(owner,
                                                                                             executionOptions,
                                                                                             "fenladex_sql_lic318_hint"));
            }

            // The fully qualified name is used both to look up the object definition and in every
            // error message below.
            var              tableName = entityFields.FullQualifiedName;
            // The UTC time is taken once, before the fetch, and passed unchanged to
            // SendInsertUpdate.
            var              now       = DateTime.UtcNow;

            // Outside an active transaction, the transaction id is advanced, so this update runs
            // under an id of its own.
            if (!IsTransactionActive)
            {
                IncrementTransactionId();
            }
            
            // The cast with as gives null both for an unknown name and for a definition that is
            // not an XmlObjectDefinition, and the next check handles either case.
            var table = GetDataContainerMetadata(owner,
                                                 executionOptions,
                                                 sqlExecutionStep)
                .GetObjectDefinitionByName(owner,
                                           executionOptions,
                                           sqlExecutionStep,
                                           tableName) as XmlObjectDefinition;

            if (table == null)
            {
                ThrowErrorForUnknownTable(owner,
                                          executionOptions,
                                          sqlExecutionStep,
                                          tableName);
            }

            // Collects column/value pairs for SendInsertUpdate; in this method it only ever
            // receives the primary key pair.
            var groups = new List<Tuple<XmlDatabaseColumnDefinition, object>>();

            // A filter is required because it is the only way the pre-update fetch can select the
            // target row.
            if (queryObject == null)
            {
                throw new DraritixSystemException(owner,
                                                   executionOptions,
                                                   "itgenexl017",
                                                   $"There is no filter defined when updating '{tableName}'.");
            }

            (resultStatus, var checkResult, _) = base.Fetch(owner,
                                                            executionOptions,
                                                            sqlExecutionStep,
                                                            entityFields,
                                                            queryObject,
                                                            null,
                                                            true,
                                                            false, 0, false);

            // checkResult comes from the base Fetch, called with the update's own filter. A null
            // result, no data, or a null first row all mean the row was not found.
            if (checkResult == null || checkResult.Data == null || checkResult.Data.Count < 1 ||
                checkResult.Data[0] == null)
            {
                throw new DraritixSystemException(owner,
                                                   executionOptions,
                                                   "itgenexl018",
                                                   $"The row being updated in the table '{tableName}' could not be found in the table using the row's unique criteria.");
            }

            // More than one match is rejected before anything is sent. For example, a filter
            // matching 2 rows fails here with itgenexl019 rather than updating either one.
            if (checkResult.Data.Count > 1)
            {
                throw new DraritixSystemException(owner,
                                                   executionOptions,
                                                   "itgenexl019",
                                                   $"When updating one row, multiple rows were found in the table '{tableName}' that match the unique criteria.");
            }

            // The current field values of the matched row are passed to SendInsertUpdate along
            // with the new parameters.
            var actual = checkResult.Data[0];

            // The XML schema and its collection type supply FieldsByName, which maps column names
            // to XML fields for the key lookup below.
            var xmlSchema = GetXmlSchema(owner,
                                         executionOptions,
                                         sqlExecutionStep,
                                         table);

            var collectionType =
                GetFieldsForCollectionType(owner, executionOptions, sqlExecutionStep, xmlSchema, table);

            // The key has to exist both among the entity's fields and in the collection type's XML
            // fields. Otherwise the update is refused with itgenexl020.
            var primaryKeyField = entityFields.GetPrimaryKeyField(owner, executionOptions);

            if (primaryKeyField == null ||
                !collectionType.FieldsByName.TryGetValue(primaryKeyField.Name, out var keyXmlField) ||
                keyXmlField == null)
            {
                throw new DraritixSystemException(owner,
                                                   executionOptions,
                                                   "itgenexl020",
                                                   $"Table '{tableName}' can't be updated since it doesn't have a primary key defined.");
            }

            // The key column is located in the fetched result's own field list, ignoring case, so
            // "ID" matches "Id". Its Position gives the index into the row values.
            var primaryKeyFieldExisting = checkResult.Fields.Where(x => string.Equals(x.Name,
                                                                                primaryKeyField.Name,
                                                                                StringComparison.OrdinalIgnoreCase)).FirstOrDefault();

            if (primaryKeyFieldExisting == null)
            {
                throw new DraritixSystemException(owner,
                                                   executionOptions,
                                                   "itgenexl021",
                                                   $"Pre-update fetch on '{tableName}' didn't yield a primary key column.");
            }

            // The key value is taken from the fetched row, not from the parameters, so the update
            // targets the row as it currently stands.
            var primaryKeyFieldExistingValue = actual[primaryKeyFieldExisting.Position];

            // The key value is logged at Debug level through FormatSafe.
            DraritixTrace.WriteLine(owner,
                                     executionOptions,
                                     StringifyFormat.FormatSafe("Update using primary key value '{0}'.", primaryKeyFieldExistingValue),
                                     "itgenexl255",
                                     null,
                                     null,
                                     null,
                                     null,
                                     LoggingLevel.Debug);

            // The pair sent is the XML key field with the fetched key value.
            groups.Add(Tuple.Create(keyXmlField, primaryKeyFieldExistingValue));

            // The key value is converted to a string and passed to SendInsertUpdate as keyName.
            var keyName = DataUtility.ConvertToString(
                owner,
                executionOptions,
                primaryKeyFieldExistingValue);

            // SendInsertUpdate overwrites resultStatus, which until now held the status of the
            // pre-update fetch, and sets recordsEffected.
            SendInsertUpdate(owner,
                     executionOptions,
                     sqlExecutionStep,
                     table,
                     parameterList,
                     groups,
                     actual,
                     keyName,
                     queryObject,
                     now,
                     out recordsEffected,
                     out resultStatus);
        }
        else
        {
            // When the provider is not open, the method returns a status instead of throwing; only
            // a Debug trace records the attempt.
            DraritixTrace.WriteLine(owner,
                                     executionOptions,
                                     $@"Update not possible since provider not open.",
                                     "itgenexl195",
                                     null,
                                     null,
                                     null,
                                     null,
                                     LoggingLevel.Debug);
            // A count of -1 marks that no count is available, as distinct from an update that
            // affected 0 rows.
            recordsEffected = -1;
            resultStatus    = ActionResultStatus.Error;
        }

        // The caller receives the status together with the affected count, or Error and -1 when
        // the provider was not open.
        return (resultStatus, recordsEffected);
    }
}
