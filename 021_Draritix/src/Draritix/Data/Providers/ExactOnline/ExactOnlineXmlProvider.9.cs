using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Schema;
using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// HTTP(S) result provider.
/// </summary>
public partial class ExactOnlineXmlProvider
    : XmlProviderFromHttpBase
{
    /// <summary>
    /// Updates the single row matched by queryObject and returns the outcome with the number of
    /// rows affected.
    /// </summary>
    public override (ActionResultStatus actionResultStatus, long rowsAffected)
        Update(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, Basics.SqlExecutionStep sqlExecutionStep, EntityFieldCollection entityFields, QueryObject queryObject, ParameterList parameterList, ResultSet sourceContext)
    {
        ActionResultStatus actionResultStatus;
        long rowsAffected;

        if (IsOpened)
        {
            // The licence is checked before any metadata lookup or fetch.
            if (!Basics.LicenseUtility.IsModuleLicensed(owner, executionOptions, "DraritixSqlUpdate"))
            {
                throw new Basics.DraritixLicenceException (
                    owner, executionOptions, "itgenlic318"
                    , Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic318_user_message")
                    , Basics.Helpers.Translations.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_lic318_hint"));
            }

            string           dataTableName      = entityFields.GetFullQualifiedName(owner, executionOptions);
            // Taken before the pre-update fetch, so the timing passed on includes that fetch.
            DateTime         startedUtc         = DateTime.UtcNow;

            // An update inside an active transaction keeps the current transaction id, while a
            // standalone update gets a new one.
            if (!IsTransactionActive)
            {
                IncrementTransactionId();
            }

            XmlObjectDefinition? tableDefinition
                = GetDataContainerMetadata(owner, executionOptions, sqlExecutionStep)
                                     .GetObjectDefinitionByName(owner, executionOptions, sqlExecutionStep, dataTableName)
                    as XmlObjectDefinition;

            if (tableDefinition == null)
            {
                ThrowErrorForUnknownTable(owner, executionOptions, sqlExecutionStep, dataTableName);
            }

            List<Tuple<XmlDatabaseColumnDefinition , object?>> criteria = [];

            if (queryObject == null)
            {
                throw new Basics.DraritixSystemException(owner, executionOptions, "itgenexl017"
                    , "There is no filter defined when updating '" + dataTableName + "'."
                );
            }

            (ActionResultStatus retryResult, ResultSet? resultSet, long _) = Fetch(owner, executionOptions, sqlExecutionStep, entityFields, queryObject, null, true, false, 0, false);
            // This fetch status is overwritten by the status that SendInsertUpdate reports.
            actionResultStatus = retryResult;

            // The filter must match exactly one row: no row, or a null first row, throws here, and
            // more than one throws below.
            if (resultSet == null || resultSet.Data == null || resultSet.Data.Count < 1 || resultSet.Data[0] == null)
            {
                throw new Basics.DraritixSystemException(owner, executionOptions, "itgenexl018"
                    , StringifyFormat.FormatSafe("The row being updated in the table '{0}' could not be found in the table using the row's unique criteria."
                                               , dataTableName
                )
                );
            }

            if (resultSet.Data.Count
              > 1)
            {
                throw new Basics.DraritixSystemException(owner, executionOptions, "itgenexl019"
                    , StringifyFormat.FormatSafe("When updating one row, multiple rows were found in the table '{0}' that match the unique criteria."
                                               , dataTableName
                )
                );
            }

            ISparseArray oldTableData = resultSet.Data[0];

            XmlSchema?                    xmlSchema                        = GetXmlSchema(owner, executionOptions, sqlExecutionStep, tableDefinition);
            XmlDatabaseColumnDefinitionCollection? fieldsForCollectionType = GetFieldsForCollectionType(owner, executionOptions, sqlExecutionStep, xmlSchema, tableDefinition);

            DatabaseColumn?                 database_primary = entityFields.GetPrimaryKeyField(owner, executionOptions);
            XmlDatabaseColumnDefinition? primaryKeyDatabaseColumn;
            // The primary key must be defined on the entity fields and must also appear by name
            // among the schema fields for the table.
            if (database_primary == null || !fieldsForCollectionType.FieldsByName.TryGetValue(database_primary.Name, out primaryKeyDatabaseColumn)
             || primaryKeyDatabaseColumn == null
            )
            {
                throw new Basics.DraritixSystemException(owner, executionOptions, "itgenexl020"
                    , "Table '" + dataTableName + "' can't be updated since it doesn't have a primary key defined."
                );
            }

            // The fetched result set's own column is matched case-insensitively, because its
            // Position is what indexes the fetched row.
            DatabaseColumn? primaryKeyColumn =
                resultSet.Fields.Where(ba => string.Equals(ba.Name, primaryKeyDatabaseColumn.Name, StringComparison.OrdinalIgnoreCase))
                         .FirstOrDefault();

            if (primaryKeyColumn == null)
            {
                throw new Basics.DraritixSystemException(owner, executionOptions, "itgenexl021"
                    , "Pre-update fetch on '" + dataTableName + "' didn't yield a primary key column."
                );
            }

            object? primaryKeyObject = oldTableData[primaryKeyColumn.Position];

            Basics.DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Update using primary key value '{0}'.", primaryKeyObject), "itgenexl255");

            // The update is keyed on the primary key value read back from the fetched row, not on
            // the caller's filter.
            criteria.Add(new Tuple<XmlDatabaseColumnDefinition, object?>(primaryKeyDatabaseColumn, primaryKeyObject));

            string primaryObjectAsString
                = DataBasicUtility.ConvertToString(owner, executionOptions, primaryKeyObject);

            SendInsertUpdate(owner, executionOptions, sqlExecutionStep, tableDefinition, parameterList, criteria, oldTableData, primaryObjectAsString, queryObject, startedUtc, out rowsAffected, out actionResultStatus);
        }
        else
        {
            // A closed provider does not throw; it reports Failed with rowsAffected set to -1.
            Basics.DraritixTrace.WriteLine(owner, executionOptions, "Update not possible since provider not open.", "itgenexl195");
            rowsAffected = -1;
            actionResultStatus = ActionResultStatus.Failed;
        }

        return
            (actionResultStatus
           , rowsAffected
            );
    }

}
