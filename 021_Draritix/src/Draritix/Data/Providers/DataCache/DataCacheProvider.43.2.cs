/*
 * Assembles TableSpecification objects for the data cache's tables by calling EnsureTableExists
 * for a table, EnsureColumnExists once per column on the returned specification,
 * ExecuteDeltaStatements with a version tag, and then adding IndexSpecification entries to that
 * specification's Indexes list. The two raw-data methods and the V10 inbound message category
 * method build their table from the start in exactly that order. Every other per-version method
 * first calls the same table's method one version lower and then either returns that result
 * unchanged or adds columns and indexes to it. Calling a high version therefore runs every lower
 * step of its chain first. All methods take the same four arguments, pass them through unchanged
 * and return the specification they built or received.
 */
namespace Draritix.Data.Providers.DataCache
{
    public partial class DataCacheProvider
    {
        #region private members

        #region Raw data processing.

        /// <summary>
        /// Builds the inbound request log specification from the start instead of from an earlier
        /// version: the table call first, then twenty column calls all tagged V001, then the delta
        /// statements for that tag. No index is added to this table here, unlike the data cache
        /// relation method that follows.
        /// </summary>
        private TableSpecification EnsureImdInboundRequestLogV010(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            #region TABLE inbound_request_log

            // Only the alias below is a literal; the table name comes from
            // ImdInboundRequestLogTableName, so a change of name belongs in that helper, not here.
            string tableName = ImdInboundRequestLogTableName();
            // The alias ime is handed to EnsureTableExists together with the name. The same three
            // letters also begin the index name ime_n10, which the V10 inbound message method adds
            // to a different specification.
            string alias = "ime";

            // Every column call below takes this specification as its target, so the table call
            // has to come first; the same object is what the method returns at the end.
            TableSpecification result = EnsureTableExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , tableName
                , alias);

            // Each EnsureColumnExists call passes, after the four shared arguments and the
            // specification, a column name, a type word (string, char, datetime or decimal), a
            // length, two numeric slots, a boolean, two more slots, a version tag, one slot, a
            // description text and a last slot. Here the column is a string of length 2000 with
            // the boolean false.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "receiving_url"
                , "string"
                , 2000
                , null
                , null
                , false
                , null
                , null
                , "V001"
                , null
                , "URL on which the request was received including query string."
                , null);


            // type is a string of length 30 with the boolean false; it is one of the few columns
            // in this table that carries a description text.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "type"
                , "string"
                , 30
                , null
                , null
                , false
                , null
                , null
                , "V001"
                , null
                , "Currently always 'WEBHOOK'."
                , null);

            // verb is the first column in this table with the boolean set to true; the calls that
            // follow mix both settings, so each call's boolean belongs to its own column and must
            // move with it if calls are reordered.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "verb"
                , "string"
                , 30
                , null
                , null
                , true
                , null
                , null
                , "V001"
                , null
                , "HTTP verb."
                , null);

            // A string of length 240 with the boolean false and null in the description slot, so
            // this column gets no description text.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "ip_address_external_sender"
                , "string"
                , 240
                , null
                , null
                , false
                , null
                , null
                , "V001"
                , null
                , null
                , null);

            // datetime columns pass null for the length; only string and char columns give one,
            // and the decimal columns further down use the two numeric slots instead.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "date_received"
                , "datetime"
                , null
                , null
                , null
                , false
                , null
                , null
                , "V001"
                , null
                , "Receipt moment at Data Cache (UTC)."
                , null);

            // forwarded_flag is a char of length 1 with the boolean false, the same boolean as
            // date_received just above.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "forwarded_flag"
                , "char"
                , 1
                , null
                , null
                , false
                , null
                , null
                , "V001"
                , null
                , "Whether it was processed."
                , null);

            // action is a char of length 1 with the boolean true; the same name, type and boolean
            // recur in the inbound message category table.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "action"
                , "char"
                , 1
                , null
                , null
                , true
                , null
                , null
                , "V001"
                , null
                , null
                , null);

            // From object_entity to iuid, nine string columns share one shape: boolean true, no
            // description text and length 240, except object_url, which uses 2000.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "object_entity"
                , "string"
                , 240
                , null
                , null
                , true
                , null
                , null
                , "V001"
                , null
                , null
                , null);

            // object_key follows the shape of object_entity exactly, differing only in name.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "object_key"
                , "string"
                , 240
                , null
                , null
                , true
                , null
                , null
                , "V001"
                , null
                , null
                , null);

            // This column is named description, while the description-text argument of the call is
            // null, so the column itself gets no text.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "description"
                , "string"
                , 240
                , null
                , null
                , true
                , null
                , null
                , "V001"
                , null
                , null
                , null);

            // appl_client_id: string of length 240, boolean true, tagged V001 like every other
            // column of this table.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "appl_client_id"
                , "string"
                , 240
                , null
                , null
                , true
                , null
                , null
                , "V001"
                , null
                , null
                , null);

            // provider_name has the same name, type, length and boolean as the first column of the
            // inbound message category table.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "provider_name"
                , "string"
                , 240
                , null
                , null
                , true
                , null
                , null
                , "V001"
                , null
                , null
                , null);

            // license_contract_code: string of length 240 with the boolean true and no description
            // text.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "license_contract_code"
                , "string"
                , 240
                , null
                , null
                , true
                , null
                , null
                , "V001"
                , null
                , null
                , null);

            // object_url takes length 2000, the same as receiving_url; the other string columns in
            // this table stay at 240 or less.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "object_url"
                , "string"
                , 2000
                , null
                , null
                , true
                , null
                , null
                , "V001"
                , null
                , null
                , null);

            // draretro: string of length 240, boolean true, no description text.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "draretro"
                , "string"
                , 240
                , null
                , null
                , true
                , null
                , null
                , "V001"
                , null
                , null
                , null);

            // iuid is the last of the nine columns with the shared shape that starts at
            // object_entity.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "iuid"
                , "string"
                , 240
                , null
                , null
                , true
                , null
                , null
                , "V001"
                , null
                , null
                , null);

            // session_id is the only column of this table that fills the second slot after the
            // boolean, with '?' written in its own single quotes as an SQL string literal; its
            // boolean is false.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "session_id"
                , "string"
                , 240
                , null
                , null
                , false
                , null
                , "'?'"
                , "V001"
                , null
                , null
                , null);

            // data_container_id is a string of length 100, shorter than the 240 used by most
            // string columns; the category table repeats this exact shape.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "data_container_id"
                , "string"
                , 100
                , null
                , null
                , false
                , null
                , null
                , "V001"
                , null
                , null
                , null);

            // appl_partition_c: string of length 240, boolean false; the category table repeats it
            // and indexes it.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "appl_partition_c"
                , "string"
                , 240
                , null
                , null
                , false
                , null
                , null
                , "V001"
                , null
                , null
                , null);

            // date_downloaded is the last column call; like date_received it is a datetime with
            // the boolean false and a description text.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "date_downloaded"
                , "datetime"
                , null
                , null
                , null
                , false
                , null
                , null
                , "V001"
                , null
                , "Download information."
                , null);


            // Runs only after all twenty column calls and uses the same V001 tag that each of them
            // carries.
            ExecuteDeltaStatements(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "V001");

            #endregion TABLE inbound_request_log

            // The specification returned is the one EnsureTableExists produced, now the target of
            // every column call above.
            return result;
        }

        /// <summary>
        /// Builds the data cache relation specification from the start in the same pattern as the
        /// method above: three V001 columns, the delta statements, and then two index
        /// specifications, each with the boolean true.
        /// </summary>
        private TableSpecification EnsureDiaDataCacheRelationV010(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            #region TABLE data_cache_relation

            // The name comes from ImdDataCacheRelationTableName; the alias dcr below reappears
            // inside both index names at the end of the method.
            string tableName = ImdDataCacheRelationTableName();
            string alias = "dcr";

            TableSpecification result = EnsureTableExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , tableName
                , alias);

            // table_code is a string of length 5 with the boolean false; it is the single column
            // of the second index, dcr_uk_2.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "table_code"
                , "string"
                , 5
                , null
                , null
                , false
                , null
                , null
                , "V001"
                , null
                , null
                , null);

            // name is a string of length 240 with the boolean false; it is the single column of
            // the first index, dcr_uk_1.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "name"
                , "string"
                , 240
                , null
                , null
                , false
                , null
                , null
                , "V001"
                , null
                , null
                , null);

            // description is a string of length 5 and the only one of the three columns with the
            // boolean true.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "description"
                , "string"
                , 5
                , null
                , null
                , true
                , null
                , null
                , "V001"
                , null
                , null
                , null);


            // In this method the order is columns, then delta statements for V001, then the index
            // specifications; the indexes are added to the specification only after the delta
            // call.
            ExecuteDeltaStatements(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "V001");

            // Index name is GetLocalIndexPrefix() plus dcr_uk_1; with a prefix of ab_ it reads
            // ab_dcr_uk_1. The boolean is true here and for each other _uk_ name in this document,
            // and false for each _n name.
            result.Indexes.Add(new IndexSpecification(
                owner
                , executionOptions
                , GetLocalIndexPrefix() + "dcr_uk_1"
                , true
                , new string[] { "name" }));

            // Second index on the same specification, this time over table_code; the two names
            // differ only in their last digit.
            result.Indexes.Add(new IndexSpecification(
                owner
                , executionOptions
                , GetLocalIndexPrefix() + "dcr_uk_2"
                , true
                , new string[] { "table_code" }));

            #endregion TABLE data_cache_relation

            // The result carries three columns and two index specifications, in the order they
            // were added.
            return result;
        }

        #endregion

        #region Data model V10.


        /// <summary>
        /// Adds nothing for V10: it returns the V09 inbound request log result as it is. The V11,
        /// V12 and V13 methods of this table only call down this chain, so all of them yield that
        /// same V09 specification.
        /// </summary>
        private TableSpecification EnsureInboundRequestLogForDataModelV10(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            return EnsureInboundRequestLogForDataModelV09(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);
        }

        /// <summary>
        /// Another unchanged hand-through: the data cache relation has no V10 additions, and its
        /// V11 and V12 methods below add none either, so each returns what the V09 method built.
        /// </summary>
        private TableSpecification EnsureDataCacheRelationForDataModelV10(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            return EnsureDataCacheRelationForDataModelV09(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);
        }

        /// <summary>
        /// Takes the V09 inbound message specification and adds two columns and one index
        /// specification to it. Unlike the raw-data methods, no ExecuteDeltaStatements call follows
        /// these columns.
        /// </summary>
        private TableSpecification EnsureInboundMessageForDataModelV10(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            // Core table.
            TableSpecification result = EnsureInboundMessageForDataModelV09(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);

            // String of length 240 with the boolean true. The version slot holds bJ, where the
            // raw-data methods pass the literal V001.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "table_full_qualified_name"
                , "string"
                , 240
                , null
                , null
                , true
                , null
                , null
                , bJ
                , null
                , "Fully qualified name of target table for message to be loaded into."
                , null);

            // date_forwarded is a datetime with the boolean true; it has to be added before the
            // index below, which names it.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "date_forwarded"
                , "datetime"
                , null
                , null
                , null
                , true
                , null
                , null
                , bJ
                , null
                , "Processing finished moment by Data Cache (UTC)."
                , null);

            // Index specification ime_n10, boolean false, over the single column date_forwarded
            // that the previous call added.
            result.Indexes.Add(new IndexSpecification(
                owner
                , executionOptions
                , GetLocalIndexPrefix() + "ime_n10"
                , false
                , new string[] { "date_forwarded" }));

            // Returns the V09 specification object, now extended with the two bJ columns and
            // ime_n10.
            return result;
        }

        /// <summary>
        /// Though grouped with V10, this method does not call a V09 method: it builds
        /// inbound_message_category from the start with ten columns tagged bJ, runs the delta
        /// statements for bJ and adds three single-column index specifications, each with the
        /// boolean false.
        /// </summary>
        private TableSpecification EnsureInboundMessageCategoryForDataModelV10(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            #region TABLE inbound_message_category

            // The alias imc matches the imc_ prefix of the index names here and of the unique
            // index added by the V11 method.
            string tableName = ImdInboundMessageCategoryTableName();
            string alias = "imc";

            // Every column call and index in this method targets this specification, so the table
            // call comes first.
            TableSpecification result = EnsureTableExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , tableName
                , alias);

            // provider_name is the first of six columns that together make up the V11 index
            // imc_uk_1; its boolean is true, as are those of action, object_entity and
            // subobject_entity, while data_container_id and appl_partition_c are false.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "provider_name"
                , "string"
                , 240
                , null
                , null
                , true
                , null
                , null
                , bJ
                , null
                , null
                , null);

            // Same name, type, length 100 and boolean as data_container_id in the inbound request
            // log.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "data_container_id"
                , "string"
                , 100
                , null
                , null
                , false
                , null
                , null
                , bJ
                , null
                , null
                , null);

            // appl_partition_c is the single column of imc_n1, added after the delta statements.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "appl_partition_c"
                , "string"
                , 240
                , null
                , null
                , false
                , null
                , null
                , bJ
                , null
                , null
                , null);

            // action: char of length 1 with the boolean true, the same shape as in the inbound
            // request log.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "action"
                , "char"
                , 1
                , null
                , null
                , true
                , null
                , null
                , bJ
                , null
                , null
                , null);

            // object_entity is the single column of imc_n2.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "object_entity"
                , "string"
                , 240
                , null
                , null
                , true
                , null
                , null
                , bJ
                , null
                , null
                , null);

            // subobject_entity is the single column of imc_n3 and the last of the six columns
            // covered by imc_uk_1.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "subobject_entity"
                , "string"
                , 240
                , null
                , null
                , true
                , null
                , null
                , bJ
                , null
                , "Sub-object, such as line with header."
                , null);

            // date_received_first and date_received_last carry the same description text; only
            // their names tell them apart. Both are datetimes with the boolean false.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "date_received_first"
                , "datetime"
                , null
                , null
                , null
                , false
                , null
                , null
                , bJ
                , null
                , "Receipt moment at Customer Service (UTC)."
                , null);

            // Second of the pair, identical in every argument to the call above except the column
            // name.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "date_received_last"
                , "datetime"
                , null
                , null
                , null
                , false
                , null
                , null
                , bJ
                , null
                , "Receipt moment at Customer Service (UTC)."
                , null);

            // Decimal columns leave the length slot null and fill the two numeric slots with 15
            // and 0; no other column type in this document uses those two slots.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "cnt"
                , "decimal"
                , null
                , 15
                , 0
                , false
                , null
                , null
                , bJ
                , null
                , "Number of messages in this category."
                , null);

            // download_cnt has the same type, numbers and boolean as cnt; only the name and
            // description text differ.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "download_cnt"
                , "decimal"
                , null
                , 15
                , 0
                , false
                , null
                , null
                , bJ
                , null
                , "Number of downloads in this category."
                , null);

            // Delta statements run with bJ, the same value passed as the tag to each column call
            // above. The three index specifications come after this call, each over one column:
            // imc_n1 on appl_partition_c, then imc_n2 and imc_n3.
            ExecuteDeltaStatements(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , bJ);

            // Indexes
            result.Indexes.Add(new IndexSpecification(
                owner
                , executionOptions
                , GetLocalIndexPrefix() + "imc_n1"
                , false
                , new string[] { "appl_partition_c" }));

            // imc_n2 over object_entity, boolean false like imc_n1.
            result.Indexes.Add(new IndexSpecification(
                owner
                , executionOptions
                , GetLocalIndexPrefix() + "imc_n2"
                , false
                , new string[] { "object_entity" }));

            // imc_n3 over subobject_entity, the last index added in this method.
            result.Indexes.Add(new IndexSpecification(
                owner
                , executionOptions
                , GetLocalIndexPrefix() + "imc_n3"
                , false
                , new string[] { "subobject_entity" }));

            #endregion TABLE inbound_message_category

            // The returned specification holds three index specifications; the V11 method appends
            // a fourth to this same object.
            return result;
        }

        /// <summary>
        /// The outbound request log has no V10 additions; this and its V11 and V12 methods only
        /// hand back the V09 result.
        /// </summary>
        private TableSpecification EnsureOutboundRequestLogForDataModelV10(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            return EnsureOutboundRequestLogForDataModelV09(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);
        }

        /// <summary>
        /// Passes straight through to the V09 data source method; V11 and V12 do the same one step
        /// up.
        /// </summary>
        private TableSpecification EnsureRiaDataSourceForDataModelV10(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            return EnsureRiaDataSourceForDataModelV09(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);
        }

        /// <summary>
        /// Passes through to V09; the V11 method also passes through, and the first change to this
        /// table in this document comes in V12.
        /// </summary>
        private TableSpecification EnsureTablePartitionForDataModelV10(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            return EnsureTablePartitionForDataModelV09(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);
        }

        /// <summary>
        /// The RMS object table gains nothing at V10, V11 or V12; each of those methods returns the
        /// one below it.
        /// </summary>
        private TableSpecification EnsureRmsObjectForDataModelV10(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            return EnsureRmsObjectForDataModelV09(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);
        }

        /// <summary>
        /// Passes through to V09; the V11 method below builds on this result with two columns and a
        /// unique index.
        /// </summary>
        private TableSpecification EnsureTableEntityForDataModelV10(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            return EnsureTableEntityForDataModelV09(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);
        }

        /// <summary>
        /// Passes through to V09; the V11 method below adds two flag columns to this result.
        /// </summary>
        private TableSpecification EnsureEntityCompilationForDataModelV10(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            return EnsureEntityCompilationForDataModelV09(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);
        }

        /// <summary>
        /// No additions at V10; the V11 and V12 methods for this table also just return the lower
        /// version's result.
        /// </summary>
        private TableSpecification EnsureRmsSecurityFieldForDataModelV10(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            return EnsureRmsSecurityFieldForDataModelV09(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);
        }

        #endregion

        #region Data model V11.


        /// <summary>
        /// Returns the V10 result, which is itself the V09 result unchanged.
        /// </summary>
        private TableSpecification EnsureInboundRequestLogForDataModelV11(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            return EnsureInboundRequestLogForDataModelV10(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);
        }

        /// <summary>
        /// Data cache relation V11 returns V10, which returns V09; nothing is added along the way.
        /// </summary>
        private TableSpecification EnsureDataCacheRelationForDataModelV11(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            return EnsureDataCacheRelationForDataModelV10(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);
        }

        /// <summary>
        /// The V10 result this returns already carries table_full_qualified_name, date_forwarded
        /// and ime_n10 on top of V09.
        /// </summary>
        private TableSpecification EnsureInboundMessageForDataModelV11(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            return EnsureInboundMessageForDataModelV10(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);
        }

        /// <summary>
        /// Takes the V10 category specification with its three index specifications and appends a
        /// unique one over six columns. All six columns come from the V10 method, so V10 has to run
        /// first, as it does here.
        /// </summary>
        private TableSpecification EnsureInboundMessageCategoryForDataModelV11(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            // Core table.
            TableSpecification result = EnsureInboundMessageCategoryForDataModelV10(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);

            // Indexes
            result.Indexes.Add(new IndexSpecification(
                owner
                , executionOptions
                , GetLocalIndexPrefix() + "imc_uk_1"
                , true
                , new string[] { "provider_name", "data_container_id", "appl_partition_c", "action", "object_entity", "subobject_entity" }));

            // Index order on the returned specification is imc_n1, imc_n2, imc_n3, then imc_uk_1.
            return result;
        }

        /// <summary>
        /// Returns the V10 outbound request log result, which is the V09 result.
        /// </summary>
        private TableSpecification EnsureOutboundRequestLogForDataModelV11(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            return EnsureOutboundRequestLogForDataModelV10(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);
        }

        /// <summary>
        /// Data source V11 hands through V10 to V09 unchanged.
        /// </summary>
        private TableSpecification EnsureRiaDataSourceForDataModelV11(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            return EnsureRiaDataSourceForDataModelV10(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);
        }

        /// <summary>
        /// Table partition V11 adds nothing; the four datetime columns for this table appear only
        /// in V12.
        /// </summary>
        private TableSpecification EnsureTablePartitionForDataModelV11(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            return EnsureTablePartitionForDataModelV10(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);
        }

        /// <summary>
        /// RMS object V11 returns V10, which returns V09.
        /// </summary>
        private TableSpecification EnsureRmsObjectForDataModelV11(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            return EnsureRmsObjectForDataModelV10(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);
        }

        /// <summary>
        /// Extends the V10 table entity specification with two char(1) flag columns, each with the
        /// SQL literal 'Y', and a unique index specification.
        /// </summary>
        private TableSpecification EnsureTableEntityForDataModelV11(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            // Core table.
            TableSpecification result = EnsureTableEntityForDataModelV10(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);

            // char of length 1 with the boolean false and 'Y' in the same slot session_id uses for
            // '?'. The version slot holds bj, lower-case j, which C# treats as an identifier
            // distinct from the bJ used in the V10 methods.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "index_facts_table_flag"
                , "char"
                , 1
                , null
                , null
                , false
                , null
                , "'Y'"
                , bj
                , null
                , null
                , null);

            // index_history_table_flag has exactly the same arguments as the call above apart from
            // its name.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "index_history_table_flag"
                , "char"
                , 1
                , null
                , null
                , false
                , null
                , "'Y'"
                , bj
                , null
                , null
                , null);


            // Indexes
            result.Indexes.Add(new IndexSpecification(
                owner
                , executionOptions
                , GetLocalIndexPrefix() + "tbe_uk_5"
                , true
                , new string[] { "lv_overall_view_name" }));

            // The tbe_uk_5 index added just above names lv_overall_view_name, which no call in
            // this method adds, so that column has to be on the specification the V10 call
            // returned.
            return result;
        }

        /// <summary>
        /// Extends the V10 entity compilation specification with two flag columns shaped like those
        /// on the table entity. These names use tables in the plural, unlike the table entity's
        /// index_facts_table_flag, and each name must be kept as written.
        /// </summary>
        private TableSpecification EnsureEntityCompilationForDataModelV11(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            #region TABLE imd_entity_compilation

            // Every step in this method works on the object returned here; no table call of its
            // own is made.
            TableSpecification result = EnsureEntityCompilationForDataModelV10(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);

            // char of length 1, boolean false, 'Y' as SQL literal and bj as tag, the same
            // arguments as the table entity's facts flag.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "index_facts_tables_flag"
                , "char"
                , 1
                , null
                , null
                , false
                , null
                , "'Y'"
                , bj
                , null
                , null
                , null);

            // The history counterpart, identical in every argument except the name.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "index_history_tables_flag"
                , "char"
                , 1
                , null
                , null
                , false
                , null
                , "'Y'"
                , bj
                , null
                , null
                , null);


            #endregion TABLE imd_entity_compilation

            // No index is added here, unlike the table entity V11 method, and no delta statements
            // are run.
            return result;
        }

        /// <summary>
        /// Security field V11 returns V10, which returns V09 unchanged.
        /// </summary>
        private TableSpecification EnsureRmsSecurityFieldForDataModelV11(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            return EnsureRmsSecurityFieldForDataModelV10(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);
        }

        #endregion

        #region Data model V12.


        /// <summary>
        /// Inbound request log V12 reaches V09 through V11 and V10 without any additions.
        /// </summary>
        private TableSpecification EnsureInboundRequestLogForDataModelV12(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            return EnsureInboundRequestLogForDataModelV11(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);
        }

        /// <summary>
        /// Returns the V11 data cache relation result unchanged.
        /// </summary>
        private TableSpecification EnsureDataCacheRelationForDataModelV12(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            return EnsureDataCacheRelationForDataModelV11(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);
        }

        /// <summary>
        /// Returns V11, which is the V10 inbound message specification with its two bJ columns and
        /// ime_n10.
        /// </summary>
        private TableSpecification EnsureInboundMessageForDataModelV12(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            return EnsureInboundMessageForDataModelV11(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);
        }

        /// <summary>
        /// Returns the V11 category specification, which already holds four index specifications,
        /// including imc_uk_1.
        /// </summary>
        private TableSpecification EnsureInboundMessageCategoryForDataModelV12(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            return EnsureInboundMessageCategoryForDataModelV11(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);
        }

        /// <summary>
        /// Outbound request log V12 hands back the V11 result.
        /// </summary>
        private TableSpecification EnsureOutboundRequestLogForDataModelV12(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            return EnsureOutboundRequestLogForDataModelV11(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);
        }

        /// <summary>
        /// Data source V12 hands back the V11 result, which is the V09 one.
        /// </summary>
        private TableSpecification EnsureRiaDataSourceForDataModelV12(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            return EnsureRiaDataSourceForDataModelV11(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);
        }

        /// <summary>
        /// Extends the table partition specification with four datetime columns, each with the
        /// boolean true. The version slot holds bK, a third identifier distinct from bJ and bj; no
        /// index or delta statements are added here.
        /// </summary>
        private TableSpecification EnsureTablePartitionForDataModelV12(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            // Core table.
            TableSpecification result = EnsureTablePartitionForDataModelV11(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);

            // First of four datetime columns that share every argument except their names.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "date_trickle_activated"
                , "datetime"
                , null
                , null
                , null
                , true
                , null
                , null
                , bK
                , null
                , null
                , null);

            // date_copy_activated: same datetime shape with the boolean true and bK as tag.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "date_copy_activated"
                , "datetime"
                , null
                , null
                , null
                , true
                , null
                , null
                , bK
                , null
                , null
                , null);

            // date_smart_activated: same shape again, added to the same specification.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "date_smart_activated"
                , "datetime"
                , null
                , null
                , null
                , true
                , null
                , null
                , bK
                , null
                , null
                , null);

            // date_trickle_first_message is the fourth and last column added at V12.
            EnsureColumnExists(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider
                , result
                , "date_trickle_first_message"
                , "datetime"
                , null
                , null
                , null
                , true
                , null
                , null
                , bK
                , null
                , null
                , null);

            // Returns the V11 partition specification, which is the V09 one, now carrying the four
            // bK columns.
            return result;
        }

        /// <summary>
        /// RMS object V12 adds nothing to the V11 result.
        /// </summary>
        private TableSpecification EnsureRmsObjectForDataModelV12(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            return EnsureRmsObjectForDataModelV11(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);
        }

        /// <summary>
        /// Returns V11, so the result includes the two flag columns and tbe_uk_5.
        /// </summary>
        private TableSpecification EnsureTableEntityForDataModelV12(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            return EnsureTableEntityForDataModelV11(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);
        }

        /// <summary>
        /// Returns V11, so the result includes the two plural-named flag columns.
        /// </summary>
        private TableSpecification EnsureEntityCompilationForDataModelV12(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            return EnsureEntityCompilationForDataModelV11(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);
        }

        /// <summary>
        /// Security field V12 hands back V11 unchanged.
        /// </summary>
        private TableSpecification EnsureRmsSecurityFieldForDataModelV12(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            return EnsureRmsSecurityFieldForDataModelV11(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);
        }

        #endregion

        #region Data model V13.


        /// <summary>
        /// The inbound request log is the only table given a V13 method here. It reaches V09
        /// through four hops, V13 to V12 to V11 to V10 to V09, and none of them adds anything.
        /// </summary>
        private TableSpecification EnsureInboundRequestLogForDataModelV13(
            Draritix.Basics.GlobalState
                owner
            , Draritix.Basics.ExecutionOptions
                executionOptions
            , SqlExecutionStep sqlExecutionStep
            , AnsiSqlProviderBase
                backingDatabaseProvider)
        {
            // A call here runs every method of this table's chain above, each returning the same
            // V09 specification.
            return EnsureInboundRequestLogForDataModelV12(
                owner
                , executionOptions
                , sqlExecutionStep
                , backingDatabaseProvider);
        }

        #endregion

        #endregion
    }
}
