/*
 * Builds the SQL command text for one block and works out which columns that SQL returns. A block
 * either carries a complete SQL statement, which only gets its parameters replaced, or is built
 * from a business object plus select, filter and ordering clauses. In the second case a
 * $$REPLACE_SELECT$$ placeholder is appended to the select clause so extra columns can be slotted
 * in later. Column metadata is read through the connection manager and stored per block code in
 * modelCache.BlockInfoCache, so later calls with allowLoadFromCache can skip the database round
 * trips. An uncached business-object build also writes the real column names and .NET types of the
 * key and transaction expressions back onto the block.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Reflection;
using System.Data;

using Draritix.Basics;
using System.Windows.Forms;
using Infragistics.Win.UltraWinEditors;
using Infragistics.Win.UltraWinGrid;
using Draritix.Producer.Control.Addons;

using static Draritix.Producer.Data.DataContext;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Windows.Forms;
using Draritix.Producer.Runscript;

namespace Draritix.Producer.Control
{
    public partial class Utility:
        Draritix.Producer.Windows.Forms.UtilityBase
    {
        /// <summary>
        /// Constructs the SQL for the block.
        /// </summary>
        /// <param name="owner">Owner of resources consumed, which is typically the caller.</param>
        /// <param name="executionOptions">Options for execution.</param>
        /// <param name="modelCache">Cached information about the model.</param>
        /// <param name="block">The block to construct the command text for.</param>
        /// <param name="originalSelectFields">Contains per original select field a definition.</param>
        /// <param name="additionalSelectFields">Contains per additional select field (which is needed to execute this block) a definition, which can be <code>null</code>.</param>
        /// <param name="addAdditionalSelectFields">If additional select fields, which are not part of the original select, need to be retrieved.</param>
        /// <param name="formatStatement">Apply formatting to the output.</param>
        /// <param name="replaceWhere">Replaces the filter clause for the query if needed. If <code>null</code>, the predefined filter expression will be used.</param>
        /// <returns>SQL Command Text for execution by Draritix Query Tool.</returns>
        public string ConstructSql(GlobalState owner, ExecutionOptions executionOptions, ModelCache modelCache, iea_blocks_v block, out ParameterList parameterList, out Dictionary<string, DatabaseColumn> originalSelectFields, out Dictionary<string, DatabaseColumn> additionalSelectFields, bool addAdditionalSelectFields = false, bool formatStatement = false, string replaceWhere = null, bool allowLoadFromCache = true, bool outputFields = true)
        {
            // Both checks run before anything else, so a missing cache or block raises a system
            // exception rather than failing later inside the parameter or field lookups.
            if (modelCache == null)
            {
                throw new DraritixSystemException(owner,
                    executionOptions,
                    "itgenuty022",
                    "Model cache cannot be null.");
            }

            if (block == null)
            {
                throw new DraritixSystemException(owner,
                    executionOptions,
                    "itgenuty023",
                    "Block cannot be null.");
            }

            // Every metadata call below goes through this connection manager, so the method
            // refuses to run without a logged-on connection; describing columns needs a live
            // database.
            var connectionManager = Draritix.Producer.Data.DataContext.Current.GetConnectionManager(owner, executionOptions);
            if (!connectionManager.IsLoggedOn)
            {
                throw new DraritixSystemException(owner,
                    executionOptions,
                    "itgenuty024",
                    "Active connection is required.");
            }

            List<iea_parameters_v> parameters;

            if (modelCache != null)
            {
                // The parameter definitions come from the model settings and are passed to
                // ReplaceParametersInQuery, which fills parameterList as it substitutes them into
                // the text.
                parameters = ModelRepository.GetParameters(owner, executionOptions, modelCache.Settings);
            }
            else
            {
                parameters = new List<iea_parameters_v>();
            }

            // A block in SqlStatement mode is used as written. It never gets the placeholder or
            // any extra key, transaction or sync-back columns, so additionalSelectFields is always
            // null on this path.
            if (block.blk_sql_mode == iea_blocks_vBlk_sql_mode.SqlStatement)
            {
                parameterList = new ParameterList();

                var result = ReplaceParametersInQuery(
                    owner,
                    executionOptions,
                    block,
                    parameterList,
                    parameters,
                    block.blk_sql_statement);

                // Additional fields are fields which have been determined as additions to ensure the
                // query retrieves the fields required for success write in the backend.
                additionalSelectFields = null;

                // When the caller does not want field information, the method returns the
                // parameterised SQL with an empty original field map and makes no metadata call.
                if (!outputFields)
                {
                    originalSelectFields = new Dictionary<string, DatabaseColumn>();
                    return result;
                }

                BlockInfoCache blockInfoCache = null;

                // The cache entry is looked up by blk_code. Passing allowLoadFromCache as false
                // forces a fresh metadata query and overwrites any stored entry.
                var blockInfoCacheLoaded = allowLoadFromCache && modelCache != null && modelCache.BlockInfoCache.TryGetValue(block.blk_code, out blockInfoCache);
                addAdditionalSelectFields = false;

                if (blockInfoCacheLoaded)
                {
                    // On a cache hit the stored original fields are cloned and returned without
                    // contacting the database.
                    originalSelectFields = blockInfoCache.OriginalSelectFields.Clone();
                }
                else
                {
                    // Get the query metadata to retrieve information about the select fields.
                    var dccBlock = connectionManager.GetQueryMetadata(owner, executionOptions, null, result, parameterList);

                    // On this path the map uses the default string comparer, unlike the
                    // case-insensitive maps built for business-object blocks further down.
                    originalSelectFields = new Dictionary<string, DatabaseColumn>();

                    foreach (var dc in dccBlock)
                    {
                        originalSelectFields.AddSafe(owner, executionOptions, dc.Name, dc);
                    }

                    // Here the cache entry is built with a null additional-field map, because this
                    // mode never adds extra columns.
                    blockInfoCache = new BlockInfoCache(owner, executionOptions, originalSelectFields, additionalSelectFields);

                    if (modelCache != null)
                    {
                        // Cached the query metadata for this block, enabling faster future use.
                        modelCache.BlockInfoCache[block.blk_code] = blockInfoCache;
                    }
                }

                return result;
            }

            // A business-object block needs both a select clause and a business object before a
            // query can be generated; each missing one raises its own validation error.
            if (String.IsNullOrEmpty(block.blk_select_clause))
            {
                throw new ValidationException(owner,
                    executionOptions,
                    "itgenuty004",
                    Draritix.Producer.Data.DataContext.Current.Translations.fenladex_select_clause_must_be_provided_query_metadata);
            }

            if (String.IsNullOrEmpty(block.blk_select_business_object))
            {
                throw new ValidationException(owner,
                    executionOptions,
                    "itgenuty005",
                    Draritix.Producer.Data.DataContext.Current.Translations.fenladex_business_object_must_be_provided_query_metadata);
            }

            // A non-empty replaceWhere takes the place of the block's own filter clause. The
            // placeholder is appended directly after the select clause text. For example, with the
            // select clause "name, city" it later becomes "name, city" on its own or "name, city,
            // id" when the key expression id has to be added.
            var commandText = Current.GetQueryForBusinessObject(owner,
                executionOptions,
                block.blk_select_business_object,
                block.blk_select_clause + "$$REPLACE_SELECT$$",
                String.IsNullOrEmpty(replaceWhere) ? block.blk_select_filter_clause : replaceWhere,
                block.blk_select_ordering_clause,
                formatStatement);

            // An empty result from query generation is treated as a lost session, and the message
            // asks the user to log on again.
            if (String.IsNullOrEmpty(commandText))
            {
                throw new DraritixSystemException(owner,
                    executionOptions,
                    "itgenuty056",
                    "Could not retrieve the SQL statement.",
                    "Please recover log on.");                
            }

            // Parameters are replaced while the placeholder is still in the text, so the same
            // parameterList is valid for every variant of the query derived below.
            parameterList = new ParameterList();
            commandText = ReplaceParametersInQuery(
                owner,
                executionOptions,
                block,
                parameterList,
                parameters,
                commandText);

            // commandTextFirst is the query with only the configured columns. It is returned
            // whenever the caller does not ask for the additional fields.
            var commandTextFirst = commandText
                .Replace("$$REPLACE_SELECT$$", null);

            if (!outputFields)
            {
                additionalSelectFields = null;
                originalSelectFields = new Dictionary<string, DatabaseColumn>();
                return commandTextFirst;
            }

            BlockInfoCache blockInfoCache2 = null;

            // A cache hit here returns from the method in every case, so the code after this block
            // runs only when the metadata has to be queried afresh.
            var blockInfoCacheLoaded2 = allowLoadFromCache && modelCache != null && modelCache.BlockInfoCache.TryGetValue(block.blk_code, out blockInfoCache2);

            if (blockInfoCacheLoaded2)
            {
                originalSelectFields = blockInfoCache2.OriginalSelectFields.Clone();

                // Without addAdditionalSelectFields the cached additional fields are ignored and
                // the plain query is returned.
                if (!addAdditionalSelectFields)
                {
                    additionalSelectFields = null;
                    return commandTextFirst;
                }

                // The cached map keys additional columns by their database names. Before they go
                // back into the SQL, those names have to be mapped back to expressions.
                additionalSelectFields = blockInfoCache2.AdditionalSelectFields.Clone();

                // Construct additional select field list, normally empty.
                StringBuilder additionalSelectFieldsExpressions = new StringBuilder(additionalSelectFields.Count * 24);
                // Each cached entry must have been matched to a returned column when the cache was
                // built. An entry still holding null means the database never returned a column of
                // that name, and that raises itgenuty263.
                foreach (var kvp in additionalSelectFields)
                {
                    if (kvp.Value != null)
                    {
                        var expression = kvp.Key;
                        // The key and transaction columns are stored under the real names the
                        // database gave their expressions. They are therefore matched
                        // case-insensitively and replaced by the block's original expressions,
                        // because the real name alone may not be valid select syntax. Sync-back
                        // fields are emitted by name.
                        if (string.Equals(kvp.Key, block.blk_primary_key_expression_real_name, StringComparison.OrdinalIgnoreCase))
                        {
                            expression = block.blk_primary_key_expression;
                        }
                        else if (string.Equals(kvp.Key, block.blk_transaction_expression_real_name, StringComparison.OrdinalIgnoreCase))
                        {
                            expression = block.blk_transaction_expression;
                        }
                        additionalSelectFieldsExpressions.AppendFormat(", {0}", expression);
                    }
                    else
                    {
                        // A null entry means the stored column was never resolved, so the SQL
                        // cannot be completed reliably for that field.
                        throw new ValidationException(owner,
                            executionOptions,
                            "itgenuty263",
                            Draritix.Producer.Data.DataContext.Current.Translations.fenladex_uty263_user_message_par1.FormatSafe(kvp.Key));
                    }
                }

                // Final construction of the query.
                return commandText
                    .Replace("$$REPLACE_SELECT$$", additionalSelectFieldsExpressions.ToString());
            }

            // From here on the cache is rebuilt. Column names are compared case-insensitively, so
            // a database that changes the case of an identifier still matches the names read from
            // the model.
            additionalSelectFields = new Dictionary<string, DatabaseColumn>(
                StringComparer.OrdinalIgnoreCase);

            var finalCommandText = commandText
                .Replace("$$REPLACE_SELECT$$", null);

            // The first metadata call describes the query exactly as the user configured it. Its
            // columns become originalSelectFields and decide which required expressions are
            // already present.
            var queryMetadata = connectionManager.GetQueryMetadata(owner, executionOptions, block.blk_select_business_object, finalCommandText, parameterList);

            if (queryMetadata == null)
            {
                throw new ValidationException(owner, executionOptions,
                    "itgenuty007",
                    Draritix.Producer.Data.DataContext.Current.Translations.fenladex_control_can_not_retrieve_metadata_disconnected.FormatSafe(block.blk_select_business_object)
                    );
            }

            originalSelectFields = new Dictionary<string, DatabaseColumn>(queryMetadata.Count, StringComparer.OrdinalIgnoreCase);
            foreach (var dc in queryMetadata)
            {
                originalSelectFields.AddSafe(owner, executionOptions, dc.Name, dc);
            }

            bool outputExpressionsFound = false;
            bool transactionExpressionsFound = false;

            // A query returning no columns cannot be used for editing, so it is rejected before
            // any key resolution takes place.
            if (originalSelectFields.Count == 0)
            {
                throw new ValidationException(owner, executionOptions,
                    "itgenuty008",
                    Draritix.Producer.Data.DataContext.Current.Translations.fenladex_query_for_block_does_not_contain_columns.FormatSafe(block.blk_code)
                    );
            }

            // Set the names for this block for required/ mandatory fields.
            if (!String.IsNullOrEmpty(block.blk_primary_key_expression) &&
                !String.IsNullOrEmpty(block.blk_transaction_expression))
            {
                // If the key and transaction expressions are identical, only one column is
                // selected, and both real names and both types come from that single column.
                if (block.blk_primary_key_expression == block.blk_transaction_expression)
                {
                    // A query such as "select id", a line break, then "from orders" is only
                    // described, never run, to learn the column name and type the database assigns
                    // to the expression.
                    string metadataCommandText = "select {0}{1}from {2}".FormatSafe(block.blk_primary_key_expression, Environment.NewLine, block.blk_select_business_object);

                    var dccBlock = connectionManager.GetQueryMetadata(owner, executionOptions, block.blk_select_business_object, metadataCommandText, parameterList);

                    if (dccBlock == null)
                    {
                        throw new ValidationException(owner, executionOptions,
                            "itgenuty264",
                            Draritix.Producer.Data.DataContext.Current.Translations.fenladex_control_can_not_retrieve_metadata_disconnected.FormatSafe(block.blk_select_business_object)
                        );
                    }

                    // The expression must yield exactly one column; an expression containing a
                    // top-level comma, for example, would produce more and is rejected.
                    if (dccBlock.Count != 1)
                    {
                        throw new ValidationException(owner, executionOptions, 
                            "itgenuty593",
                            Draritix.Producer.Data.DataContext.Current.Translations.fenladex_uty593_msg_par1.FormatSafe(dccBlock.Count)
                            );
                    }

                    // These assignments mutate the block passed in, so the resolved names stay
                    // available to callers and to later cached calls that map names back to
                    // expressions.
                    block.blk_transaction_expression_real_name = dccBlock[0].Name;
                    block.blk_primary_key_expression_real_name = dccBlock[0].Name;

                    block.blk_transaction_expression_dotnet_datatype = dccBlock[0].DotnetDataType;
                    block.blk_primary_key_expression_dotnet_datatype = dccBlock[0].DotnetDataType;

                    transactionExpressionsFound =
                        originalSelectFields.ContainsKey(block.blk_transaction_expression_real_name);

                    outputExpressionsFound =
                        originalSelectFields.ContainsKey(block.blk_primary_key_expression_real_name);
                }
                else
                {
                    // With different expressions both are described in one query. The column order
                    // follows the select list, so index 0 is the key and index 1 is the
                    // transaction.
                    string metadataCommandText = "select {0},{1}{2}from {3}".FormatSafe(block.blk_primary_key_expression, block.blk_transaction_expression, Environment.NewLine, block.blk_select_business_object);

                    var dccBlock = connectionManager.GetQueryMetadata(owner, executionOptions, block.blk_select_business_object, metadataCommandText, parameterList);

                    if (dccBlock == null)
                    {
                        throw new ValidationException(owner, executionOptions,
                            "itgenuty265",
                            Draritix.Producer.Data.DataContext.Current.Translations.fenladex_control_can_not_retrieve_metadata_disconnected.FormatSafe(block.blk_select_business_object)
                        );
                    }

                    // Exactly two columns are required so that the positional mapping below is
                    // sound.
                    if (dccBlock.Count != 2)
                    {
                        throw new ValidationException(owner, executionOptions, 
                            "itgenuty594",
                            Draritix.Producer.Data.DataContext.Current.Translations.fenladex_uty594_msg_par1.FormatSafe(dccBlock.Count)
                            );
                    }

                    // Whether each expression is already present is decided by the real name
                    // appearing among the original columns, not by comparing expression text.
                    block.blk_primary_key_expression_real_name = dccBlock[0].Name;
                    block.blk_primary_key_expression_dotnet_datatype = dccBlock[0].DotnetDataType;
                    block.blk_transaction_expression_real_name = dccBlock[1].Name;
                    block.blk_transaction_expression_dotnet_datatype = dccBlock[1].DotnetDataType;

                    outputExpressionsFound =
                        originalSelectFields.ContainsKey(block.blk_primary_key_expression_real_name);

                    transactionExpressionsFound =
                        originalSelectFields.ContainsKey(block.blk_transaction_expression_real_name);
                }
            }
            else if (!String.IsNullOrEmpty(block.blk_primary_key_expression))
            {
                // With only a key expression, its real name is resolved the same way and the
                // transaction real name and type are cleared, so stale values from an earlier
                // configuration are not reused.
                string metadataCommandText = "select {0}{1}from {2}".FormatSafe(block.blk_primary_key_expression, Environment.NewLine, block.blk_select_business_object);

                var dccBlock = connectionManager.GetQueryMetadata(owner, executionOptions, block.blk_select_business_object, metadataCommandText, parameterList);

                if (dccBlock == null)
                {
                    throw new ValidationException(owner, executionOptions,
                        "itgenuty266",
                        Draritix.Producer.Data.DataContext.Current.Translations.fenladex_control_can_not_retrieve_metadata_disconnected.FormatSafe(block.blk_select_business_object)
                    );
                }

                if (dccBlock.Count != 1)
                {
                    throw new ValidationException(owner, executionOptions, 
                        "itgenuty595",
                        Draritix.Producer.Data.DataContext.Current.Translations.fenladex_uty595_msg_par1.FormatSafe(dccBlock.Count)
                        );
                }

                block.blk_primary_key_expression_real_name = dccBlock[0].Name;
                block.blk_primary_key_expression_dotnet_datatype = dccBlock[0].DotnetDataType;

                outputExpressionsFound =
                    originalSelectFields.ContainsKey(block.blk_primary_key_expression_real_name);

                block.blk_transaction_expression_real_name = null;
                block.blk_transaction_expression_dotnet_datatype = null;
            }
            else if (!String.IsNullOrEmpty(block.blk_transaction_expression))
            {
                // With only a transaction expression, the key name and type are cleared in the
                // same way. Unlike the other branches, the number of returned columns is not
                // checked here and index 0 is taken.
                string metadataCommandText = "select {0}{1}from {2}".FormatSafe(block.blk_transaction_expression, Environment.NewLine, block.blk_select_business_object);

                var dccBlock = connectionManager.GetQueryMetadata(owner, executionOptions, block.blk_select_business_object, metadataCommandText, parameterList);

                if (dccBlock == null)
                {
                    throw new ValidationException(owner, executionOptions,
                        "itgenuty267",
                        Draritix.Producer.Data.DataContext.Current.Translations.fenladex_control_can_not_retrieve_metadata_disconnected.FormatSafe(block.blk_select_business_object)
                    );
                }

                block.blk_transaction_expression_real_name = dccBlock[0].Name;
                block.blk_transaction_expression_dotnet_datatype = dccBlock[0].DotnetDataType;

                transactionExpressionsFound =
                    originalSelectFields.ContainsKey(block.blk_transaction_expression_real_name);

                block.blk_primary_key_expression_real_name = null;
                block.blk_primary_key_expression_dotnet_datatype = null;
            }
            else
            {
                // With neither expression configured, all four derived values are reset, so no key
                // or transaction column is added below.
                block.blk_primary_key_expression_real_name = null;
                block.blk_primary_key_expression_dotnet_datatype = null;

                block.blk_transaction_expression_real_name = null;
                block.blk_transaction_expression_dotnet_datatype = null;
            }

            // The block's field definitions are taken from the model in fid_sorting_order, so
            // extra sync-back columns are appended in a stable order.
            var fields = ModelRepository.GetFields(owner, executionOptions, modelCache.Settings).Where(i => i.blk_id == block.blk_id).OrderBy(i => i.fid_sorting_order);

            // The capacity is only an estimate: roughly 24 characters per field plus room for the
            // key and transaction expressions.
            StringBuilder addExps = new StringBuilder(fields.Count() * 24 + 48);

            // The key expression is appended only when the configured select does not already
            // return its real name, so a key already in the select is not selected twice.
            if (!outputExpressionsFound &&
                !String.IsNullOrEmpty(block.blk_primary_key_expression))
            {
                addExps.AppendFormat(", {0}", block.blk_primary_key_expression);

                if (!blockInfoCacheLoaded2)
                {
                    var pkExpFld = block.blk_primary_key_expression_real_name;

                    if (String.IsNullOrEmpty(pkExpFld) || pkExpFld == null)
                    {
                        throw new DraritixSystemException(owner, executionOptions,
                            "itgenuct331",
                            "Missing real name.");
                    }

                    additionalSelectFields.AddSafe(owner, executionOptions,
                        pkExpFld, null);
                }
            }

            // The transaction expression is skipped when it equals the key expression, because
            // that column was already appended just above.
            if (!transactionExpressionsFound &&
                block.blk_transaction_expression != block.blk_primary_key_expression &&
                !String.IsNullOrEmpty(block.blk_transaction_expression))
            {
                addExps.AppendFormat(", {0}", block.blk_transaction_expression);

                if (!blockInfoCacheLoaded2)
                {
                    // Like the key, the transaction entry is keyed by its real name. It is filled
                    // in below when the database returns a column with that name.
                    additionalSelectFields.AddSafe(owner, executionOptions,
                        block.blk_transaction_expression_real_name, null);
                }
            }

            // Sync-back fields must always be retrieved, even if not editable on screen.
            foreach (var fld in fields)
            {
                // If an expression is synchronized back, but not part of the query to retrieve fields, we need to add it as last columns.
                if (fld.fid_expression_flag && fld.fid_sync_back_flag &&
                    !string.IsNullOrEmpty(fld.fid_expression_sync_back_field) && fld.fid_expression_sync_back_field != fld.fid_name &&
                    !originalSelectFields.ContainsKey(fld.fid_expression_sync_back_field) && !additionalSelectFields.ContainsKey(fld.fid_expression_sync_back_field))
                {
                    // A sync-back target that neither the configured select nor earlier additions
                    // return is added by its field name. Without it, the value could not be
                    // written back after an edit, even when the field is not shown.
                    addExps.AppendFormat(", {0}", fld.fid_expression_sync_back_field);

                    if (!blockInfoCacheLoaded2)
                    {
                        additionalSelectFields.AddSafe(owner, executionOptions,
                            fld.fid_expression_sync_back_field, null);
                    }
                }
            }

            // This fills the placeholder with every added expression. With no additions it becomes
            // empty and the result equals commandTextFirst.
            commandText = commandText
                .Replace("$$REPLACE_SELECT$$", addExps.ToString());

            // The full query is described once more to get the actual column metadata for the
            // added expressions.
            var dcc = connectionManager.GetQueryMetadata(owner, executionOptions, block.blk_select_business_object, commandText, parameterList);

            if (dcc == null)
            {
                throw new ValidationException(owner, executionOptions,
                    "itgenuty268",
                    Draritix.Producer.Data.DataContext.Current.Translations.fenladex_control_can_not_retrieve_metadata_disconnected.FormatSafe(block.blk_select_business_object)
                );
            }

            foreach (DatabaseColumn with in dcc)
            {
                if (additionalSelectFields.ContainsKey(with.Name))
                {
                    additionalSelectFields[with.Name] = with;
                }
            }
            // The cache stores both the original and the additional maps together with the two
            // found flags, so later calls can rebuild either query variant without any metadata
            // calls.
            BlockInfoCache newBlockInfoCache = new BlockInfoCache(owner, executionOptions, originalSelectFields, additionalSelectFields, outputExpressionsFound, transactionExpressionsFound);

            if (modelCache != null)
            {
                // Cached the query metadata for this block, enabling faster future use.
                modelCache.BlockInfoCache[block.blk_code] = newBlockInfoCache;
            }

            // The cache is filled whether or not the caller wants the additions; only the returned
            // values differ.
            if (!addAdditionalSelectFields)
            {
                additionalSelectFields = null;
                return commandTextFirst;
            }

            // The returned SQL includes the extra key, transaction and sync-back columns, and
            // additionalSelectFields describes exactly those columns.
            return commandText;
        }

    }
}
