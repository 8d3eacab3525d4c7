/*
 * Turns Knack record data into relational tables on the provider. For a field seen on an object or
 * on a page view, it builds a normalized table name and registers an OData-style entity whose rows
 * are the elements of that field's raw array inside each record of the JSON records response. Each
 * such entity then gets two string columns through AddUniqueField, which picks a column name not
 * yet used before handing off to AddField. The same existingObjectNames set is passed to every
 * DataUtility.NormalizeObjectName call here.
 */
using System;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data.Providers;
using Draritix.Data.Providers.OData;
using Draritix.Data.Providers.Knack.Applications;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.Knack
{
    public partial class KnackProvider
    :
        JsonProviderFromHttpBase,
        IFileManagementProvider
    {
        /// <summary>
        /// Appends the prefix directly after the application name with no separator, so "Orders"
        /// and "Lines" give "OrdersLines" before normalization; a null or empty prefix leaves the
        /// application name as it is.
        /// </summary>
        private string BuildObjectName(
            GlobalState                         owner,
            ExecutionOptions                    executionOptions,
            HashSet<string>                     existingObjectNames,
            string                              safeApplicationName,
            string?                             prefix)
        {
            var safeName = string.IsNullOrEmpty(prefix)
                ? safeApplicationName
                : safeApplicationName + prefix;

            // The existing names set and the literal "c" are passed through unchanged; the
            // normalized result is what the method returns.
            safeName = DataUtility.NormalizeObjectName(owner, executionOptions, safeName, existingObjectNames, "c");

            return safeName;
        }

        /// <summary>
        /// Registers a table for a field of reverseObject, read from that object's records
        /// endpoint, with one row per element of the field's raw value array.
        /// </summary>
        private void AddObjectRecordEntity(
            GlobalState                         owner,
            ExecutionOptions                    executionOptions,
            SqlExecutionStep                    sqlExecutionStep,
            DataContainerMetadata               resultMetadata,
            string                              catalogName,
            string                              schemaName,
            HashSet<string>                     existingObjectNames,
            Applications.Object                 reverseObject,
            Applications.Field                  reverseField)
        {
            // Object name and field name are joined without a separator, so "Customer" and "Tags"
            // give "CustomerTags" before normalization.
            var safeViewApplicationName = reverseObject.Name + reverseField.Name;

            safeViewApplicationName = DataUtility.NormalizeObjectName(owner, executionOptions, safeViewApplicationName, existingObjectNames, "c");

            var safeViewObjectKey = reverseObject.Key;

            // If Inflections is null the null-conditional yields null, and string concatenation
            // treats it as empty, leaving the caption as "Multiple choices for " with a trailing
            // space.
            var viewCaption       = "Multiple choices for " + reverseObject.Inflections?.Plural;
            // The same endpoint string is passed twice to AddODataEntity, once as the entity
            // endpoint and again further down the argument list.
            var endpoint          = "/objects/" + safeViewObjectKey + "/records";
            // "record_id" is named as the key column, and the row path "records[*]." + field key +
            // "_raw[*]" makes each element of the field's raw array its own row; a field key
            // "field_12" gives "records[*].field_12_raw[*]".
            var objectDefinition =
                AddODataEntity(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    resultMetadata,
                    catalogName,
                    schemaName,
                    safeViewApplicationName,
                    "table",
                    viewCaption,
                    endpoint,
                    null,
                    null,
                    false,
                    "record_id",
                    ODataFieldSelectionMethod.NotRequired,
                    null,
                    STATIC_AVG_LATENCY_MS,
                    STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                    STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                    STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                    "records[*]." + reverseField.Key + "_raw[*]",
                    null,
                    endpoint,
                    null,
                    null,
                    true,
                    true,
                    true,
                    true,
                    null,
                    null,
                    null,
                    null,
                    null,
                    true,
                    true,
                    true,
                    null,
                    null);

            // record_id is a non-nullable string with original name "::ancestor.id", while the
            // value column below takes "::self"; both go through AddUniqueField, so a clash with
            // an existing column name yields a numbered variant instead.
            AddUniqueField(
                owner,
                executionOptions,
                sqlExecutionStep,
                objectDefinition,
                "record_id",
                "string",
                false,
                null,
                "::ancestor.id");

            AddUniqueField(
                owner,
                executionOptions,
                sqlExecutionStep,
                objectDefinition,
                "value",
                "string",
                false,
                null,
                "::self");
        }

        /// <summary>
        /// Builds the same two-column table shape as AddObjectRecordEntity, but rooted at a view on
        /// a scene: the name comes from view and field names and the caption is the view label.
        /// </summary>
        private void AddViewRecordEntity(
            GlobalState                         owner,
            ExecutionOptions                    executionOptions,
            SqlExecutionStep                    sqlExecutionStep,
            DataContainerMetadata               resultMetadata,
            string                              catalogName,
            string                              schemaName,
            HashSet<string>                     existingObjectNames,
            Applications.Scene                  scene,
            Applications.View                   view,
            Applications.Field                  field)
        {
            var safeViewApplicationName = view.Name + field.Name;

            safeViewApplicationName = DataUtility.NormalizeObjectName(owner, executionOptions, safeViewApplicationName, existingObjectNames, "c");

            var viewKey           = view.Key;
            var viewCaption       = view.Label;
            // Scene key "scene_1" and view key "view_3" give
            // "/pages/scene_1/views/view_3/records".
            var endpoint          = $"/pages/{scene.Key}/views/{viewKey}/records";
            // The arguments match AddObjectRecordEntity except for the name, caption, endpoint and
            // the row path built from this field's key.
            var objectDefinition =
                AddODataEntity(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    resultMetadata,
                    catalogName,
                    schemaName,
                    safeViewApplicationName,
                    "table",
                    viewCaption,
                    endpoint,
                    null,
                    null,
                    false,
                    "record_id",
                    ODataFieldSelectionMethod.NotRequired,
                    null,
                    STATIC_AVG_LATENCY_MS,
                    STATIC_AVG_FULL_SCAN_ROWS_PER_MINUTE,
                    STATIC_AVG_POINT_QUERY_ROWS_PER_MINUTE,
                    STATIC_AVG_POINT_WRITE_ROWS_PER_MINUTE,
                    "records[*]." + field.Key + "_raw[*]",
                    null,
                    endpoint,
                    null,
                    null,
                    true,
                    true,
                    true,
                    true,
                    null,
                    null,
                    null,
                    null,
                    null,
                    true,
                    true,
                    true,
                    null,
                    null);

            // Same pair of columns as the object variant: the key column mapped from
            // "::ancestor.id", then the element value from "::self".
            AddUniqueField(
                owner,
                executionOptions,
                sqlExecutionStep,
                objectDefinition,
                "record_id",
                "string",
                false,
                null,
                "::ancestor.id");

            AddUniqueField(
                owner,
                executionOptions,
                sqlExecutionStep,
                objectDefinition,
                "value",
                "string",
                false,
                null,
                "::self");
        }

        /// <summary>
        /// Gets the entity's fully qualified name and field collection, finds a column name not yet
        /// in that collection, and forwards it to AddField with most options left null; isCustom is
        /// passed in two argument positions.
        /// </summary>
        void AddUniqueField(
            GlobalState                  owner,
            ExecutionOptions             executionOptions,
            SqlExecutionStep             sqlExecutionStep,
            ObjectDefinition             objectDefinition,
            string                      fieldName,
            string                      edmDataType,
            bool                        isNullable,
            JsonGetValueDelegate?       customValueSelector = null,
            string?                     originalName = null,
            string                      unit              = null,
            string                      defaultExpression = null,
            DataFormat?                 format              = null,
            bool?                       isCustom            = null,
            string                      documentation       = null,
            string                      enumerationClassName = null,
            string                      relationshipObjectName = null)
        {
            var fullyQualifiedObjectName =
                objectDefinition.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

            var columns =
                objectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

            // Only when the requested name is already found does the loop run; otherwise fieldName
            // goes to AddField untouched.
            if (columns.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, fieldName, true) != null)
            {
                var originalFieldName = fieldName;

                // Numbering starts at 2, so "value" taken leads to "value2", and if that is taken
                // too, "value3".
                var suffix = 2;

                do
                {
                    // The post-increment uses the current suffix and then raises it, so each pass
                    // tries the next number after the original name, never appending to a previous
                    // attempt.
                    fieldName = $"{originalFieldName}{suffix++}";
                }
                while (columns.GetDatabaseColumnDefinitionByColumnNameUnsafe(owner, executionOptions, fieldName, true) != null);
            }

            // The columns collection checked above is the one passed here, and originalName is
            // forwarded unchanged even when fieldName was renamed with a suffix.
            AddField(
                owner,
                executionOptions,
                sqlExecutionStep,
                columns,
                fullyQualifiedObjectName,
                fieldName,
                edmDataType,
                isNullable,
                null,
                null,
                null,
                originalName,
                format,
                null,
                unit,
                customValueSelector,
                true,
                null,
                defaultExpression,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                isCustom,
                null,
                isCustom,
                documentation,
                enumerationClassName,
                relationshipObjectName,
                null,
                false,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null,
                null);
        }
    }
}
