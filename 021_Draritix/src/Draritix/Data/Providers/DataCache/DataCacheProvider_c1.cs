/*
 * Copies query results into fixed-layout rows in a caller-supplied ConcurrentBag, with one method
 * for each kind of record: incoming messages, message summaries, message history, tables and
 * notes. Each method runs a query through A with no sort expression or filter. It then resolves
 * the position of every wanted column by name once, walks resultSet.Data, and builds one
 * SparseArray per source row by appending cells in a fixed order. The Add sequence sets the output
 * column order, not the source result set, so consumers must read rows in that order. Every layout
 * puts the key column named by V() first and ends with the same twelve columns named by aI()
 * through an().
 */
using System.Collections.Concurrent;
using ExecutionOptions = Draritix.Basics.ExecutionOptions;
using GlobalState = Draritix.Basics.GlobalState;

namespace Draritix.Data.Providers.DataCache;
public partial class DataCacheProvider : GenericServiceDataProvider
{
    /// <summary>
    /// Builds incoming-message rows of 43 values each. The key is at index 0, then 30 message
    /// columns at indices 1 to 30, then the twelve shared columns at 31 to 42. This layout carries
    /// date_forwarded at 7 and table_full_qualified_name at 9, so action lands at index 8 and
    /// object_entity at 10. The history layout drops both columns, so indices after forwarded_flag
    /// differ between the two methods.
    /// </summary>
    void AddIncomingMessageRows(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager providerManager, ConcurrentBag<ISparseArray> rows)
    {
        long recordLimit;
        // Assigned only through A's out parameter; every column lookup and row copy below reads
        // from this result set.
        ResultSet resultSet;
        // Only the query runs while the lock on mwd is held, so it cannot overlap with any other
        // code locked on mwd. The column lookups and row copying below run after the lock is
        // released, working only on the local resultSet.
        lock (mwd)
        {
            // No sort expression or filter is passed, so every row A places in resultSet.Data is
            // copied, in the order A yields them. The query to run comes from q(); the other
            // methods pass R(), r(), n() and N() in this slot.
            A(globalState, executionOptions, sqlExecutionStep, q(), sortExpression: null, filter: null, resultSet: out resultSet, actualRecordLimit: out recordLimit, 0);
        }
        // Each column's position is resolved by name once, before the loop, so the per-row work is
        // plain indexing into sourceRow. The key column's name comes from V(), and every method
        // here reads it first.
        int keyPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, V(), true);
        // Lookup order here does not set output order; the Add sequence in the loop does. The two
        // happen to match in this method, but they differ in AddIncomingMessageSummaryRows.
        int receivingUrlPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "receiving_url", true);
        int typePosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "type", true);
        int verbPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "verb", true);
        int senderIpAddressPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ip_address_external_sender", true);
        int dateReceivedPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_received", true);
        int forwardedFlagPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "forwarded_flag", true);
        int dateForwardedPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_forwarded", true);
        int actionPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "action", true);
        // table_full_qualified_name is read only by this method; the history variant has no such
        // lookup.
        int tableFullQualifiedNamePosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "table_full_qualified_name", true);
        int objectEntityPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "object_entity", true);
        int objectKeyPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "object_key", true);
        int descriptionPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "description", true);
        int applClientIdPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "appl_client_id", true);
        int providerNamePosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "provider_name", true);
        int licenseContractCodePosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "license_contract_code", true);
        int objectUrlPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "object_url", true);
        int draretroPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "draretro", true);
        int iuidPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "iuid", true);
        int sessionIdPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "session_id", true);
        int dataContainerIdPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "data_container_id", true);
        int applPartitionPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "appl_partition_c", true);
        int dateDownloadedPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_downloaded", true);
        int messageKeyPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "message_key", true);
        int subobjectEntityPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "subobject_entity", true);
        int subobjectKeyPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "subobject_key", true);
        int dateOccurredPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_occurred", true);
        int textPayloadPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "text_payload", true);
        int csRefKeyPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "cs_ref_key", true);
        int csMessageKeyPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "cs_message_key", true);
        int dateOccurredServerLocalPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_occurred_server_local", true);
        // The twelve shared columns are resolved by the names returned from aI(), ai(), aJ(),
        // aj(), aK(), ak(), aL(), al(), aM(), am(), aN() and an(), in that order. All five methods
        // use the same sequence, so these columns always sit at the end of a row in this order.
        int standardColumn1Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aI(), true);
        int standardColumn2Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, ai(), true);
        int standardColumn3Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aJ(), true);
        int standardColumn4Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aj(), true);
        int standardColumn5Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aK(), true);
        int standardColumn6Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, ak(), true);
        int standardColumn7Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aL(), true);
        int standardColumn8Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, al(), true);
        int standardColumn9Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aM(), true);
        int standardColumn10Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, am(), true);
        int standardColumn11Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aN(), true);
        int standardColumn12Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, an(), true);
        // If the query returns no rows, the loop body never runs and nothing is added to the bag.
        foreach (ISparseArray sourceRow in resultSet.Data)
        {
            // A new target is built for every source row, so no two entries in the bag share one
            // SparseArray instance.
            SparseArray targetRow = new(globalState, executionOptions, 41);
            // Index 0 of every output row is the key value, in all five layouts.
            targetRow.Add(sourceRow[keyPosition]);
            targetRow.Add(sourceRow[receivingUrlPosition]);
            targetRow.Add(sourceRow[typePosition]);
            targetRow.Add(sourceRow[verbPosition]);
            targetRow.Add(sourceRow[senderIpAddressPosition]);
            targetRow.Add(sourceRow[dateReceivedPosition]);
            targetRow.Add(sourceRow[forwardedFlagPosition]);
            // date_forwarded is placed at index 7, directly after forwarded_flag at 6.
            targetRow.Add(sourceRow[dateForwardedPosition]);
            targetRow.Add(sourceRow[actionPosition]);
            // table_full_qualified_name goes to index 9, between action at 8 and object_entity at
            // 10.
            targetRow.Add(sourceRow[tableFullQualifiedNamePosition]);
            targetRow.Add(sourceRow[objectEntityPosition]);
            targetRow.Add(sourceRow[objectKeyPosition]);
            targetRow.Add(sourceRow[descriptionPosition]);
            targetRow.Add(sourceRow[applClientIdPosition]);
            targetRow.Add(sourceRow[providerNamePosition]);
            targetRow.Add(sourceRow[licenseContractCodePosition]);
            targetRow.Add(sourceRow[objectUrlPosition]);
            targetRow.Add(sourceRow[draretroPosition]);
            targetRow.Add(sourceRow[iuidPosition]);
            targetRow.Add(sourceRow[sessionIdPosition]);
            targetRow.Add(sourceRow[dataContainerIdPosition]);
            targetRow.Add(sourceRow[applPartitionPosition]);
            targetRow.Add(sourceRow[dateDownloadedPosition]);
            // message_key sits at index 23 here and at 21 in the history layout, two places
            // earlier because that layout drops date_forwarded and table_full_qualified_name.
            targetRow.Add(sourceRow[messageKeyPosition]);
            targetRow.Add(sourceRow[subobjectEntityPosition]);
            targetRow.Add(sourceRow[subobjectKeyPosition]);
            targetRow.Add(sourceRow[dateOccurredPosition]);
            targetRow.Add(sourceRow[textPayloadPosition]);
            targetRow.Add(sourceRow[csRefKeyPosition]);
            targetRow.Add(sourceRow[csMessageKeyPosition]);
            targetRow.Add(sourceRow[dateOccurredServerLocalPosition]);
            // The twelve shared columns occupy indices 31 to 42, the last of the 43 values.
            targetRow.Add(sourceRow[standardColumn1Position]);
            targetRow.Add(sourceRow[standardColumn2Position]);
            targetRow.Add(sourceRow[standardColumn3Position]);
            targetRow.Add(sourceRow[standardColumn4Position]);
            targetRow.Add(sourceRow[standardColumn5Position]);
            targetRow.Add(sourceRow[standardColumn6Position]);
            targetRow.Add(sourceRow[standardColumn7Position]);
            targetRow.Add(sourceRow[standardColumn8Position]);
            targetRow.Add(sourceRow[standardColumn9Position]);
            targetRow.Add(sourceRow[standardColumn10Position]);
            targetRow.Add(sourceRow[standardColumn11Position]);
            targetRow.Add(sourceRow[standardColumn12Position]);
            // The concrete SparseArray is passed on as ISparseArray, the element type of the bag.
            ISparseArray newRow = targetRow;
            // ConcurrentBag allows concurrent adds from several threads but keeps no insertion
            // order, so consumers cannot rely on rows matching resultSet.Data order. Nothing here
            // clears the bag or checks for duplicates, so calling this method twice adds every row
            // twice.
            rows.Add(newRow);
        }
    }
    /// <summary>
    /// Builds summary rows of 23 values each: the key, ten grouping and count columns, then the
    /// twelve shared columns at indices 11 to 22. Unlike AddIncomingMessageRows, it runs its query
    /// without taking the lock on mwd.
    /// </summary>
    void AddIncomingMessageSummaryRows(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager providerManager, ConcurrentBag<ISparseArray> rows)
    {
        long recordLimit;
        ResultSet resultSet;
        // Same call shape as the other methods, but the query comes from R(). There is no sort or
        // filter, so every returned row is copied.
        A(globalState, executionOptions, sqlExecutionStep, R(), sortExpression: null, filter: null, resultSet: out resultSet, actualRecordLimit: out recordLimit, 0);
        int keyPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, V(), true);
        // Lookups here follow a different order from the Add calls in the loop; the output layout
        // follows the Add calls only.
        int actionPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "action", true);
        // date_received_first and date_received_last are separate source columns, copied as they
        // are. Nothing here computes or compares them.
        int dateReceivedFirstPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_received_first", true);
        int dateReceivedLastPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_received_last", true);
        int objectEntityPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "object_entity", true);
        int providerNamePosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "provider_name", true);
        int dataContainerIdPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "data_container_id", true);
        int applPartitionPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "appl_partition_c", true);
        int subobjectEntityPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "subobject_entity", true);
        // cnt and download_cnt are read by name as the source provides them; this method does not
        // count anything itself.
        int countPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "cnt", true);
        int downloadCountPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "download_cnt", true);
        int standardColumn1Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aI(), true);
        int standardColumn2Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, ai(), true);
        int standardColumn3Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aJ(), true);
        int standardColumn4Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aj(), true);
        int standardColumn5Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aK(), true);
        int standardColumn6Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, ak(), true);
        int standardColumn7Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aL(), true);
        int standardColumn8Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, al(), true);
        int standardColumn9Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aM(), true);
        int standardColumn10Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, am(), true);
        int standardColumn11Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aN(), true);
        int standardColumn12Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, an(), true);
        foreach (ISparseArray sourceRow in resultSet.Data)
        {
            // The output order is key 0, provider_name 1, data_container_id 2, appl_partition_c 3,
            // action 4, object_entity 5, subobject_entity 6, date_received_first 7,
            // date_received_last 8, cnt 9, download_cnt 10.
            SparseArray targetRow = new(globalState, executionOptions, 22);
            targetRow.Add(sourceRow[keyPosition]);
            // provider_name moves ahead of action here even though it was looked up after it, so
            // action ends up at index 4 rather than 1.
            targetRow.Add(sourceRow[providerNamePosition]);
            targetRow.Add(sourceRow[dataContainerIdPosition]);
            targetRow.Add(sourceRow[applPartitionPosition]);
            targetRow.Add(sourceRow[actionPosition]);
            targetRow.Add(sourceRow[objectEntityPosition]);
            targetRow.Add(sourceRow[subobjectEntityPosition]);
            targetRow.Add(sourceRow[dateReceivedFirstPosition]);
            targetRow.Add(sourceRow[dateReceivedLastPosition]);
            // cnt sits at index 9 and download_cnt at 10, directly before the shared columns.
            targetRow.Add(sourceRow[countPosition]);
            targetRow.Add(sourceRow[downloadCountPosition]);
            // The shared columns start at index 11 in this layout.
            targetRow.Add(sourceRow[standardColumn1Position]);
            targetRow.Add(sourceRow[standardColumn2Position]);
            targetRow.Add(sourceRow[standardColumn3Position]);
            targetRow.Add(sourceRow[standardColumn4Position]);
            targetRow.Add(sourceRow[standardColumn5Position]);
            targetRow.Add(sourceRow[standardColumn6Position]);
            targetRow.Add(sourceRow[standardColumn7Position]);
            targetRow.Add(sourceRow[standardColumn8Position]);
            targetRow.Add(sourceRow[standardColumn9Position]);
            targetRow.Add(sourceRow[standardColumn10Position]);
            targetRow.Add(sourceRow[standardColumn11Position]);
            targetRow.Add(sourceRow[standardColumn12Position]);
            ISparseArray newRow = targetRow;
            // As in the other methods, rows are appended to the caller's bag with no ordering or
            // de-duplication.
            rows.Add(newRow);
        }
    }
    /// <summary>
    /// Builds message history rows of 41 values each, with the same columns as
    /// AddIncomingMessageRows minus date_forwarded and table_full_qualified_name. Every column
    /// after forwarded_flag sits earlier than in that layout: action at 7 instead of 8,
    /// object_entity at 8 instead of 10, and the shared columns at 29 to 40.
    /// </summary>
    void AddIncomingMessageHistoryRows(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager providerManager, ConcurrentBag<ISparseArray> rows)
    {
        long recordLimit;
        ResultSet resultSet;
        // The query comes from r(), and there is no lock around this call.
        A(globalState, executionOptions, sqlExecutionStep, r(), sortExpression: null, filter: null, resultSet: out resultSet, actualRecordLimit: out recordLimit, 0);
        int keyPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, V(), true);
        int receivingUrlPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "receiving_url", true);
        int typePosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "type", true);
        int verbPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "verb", true);
        int senderIpAddressPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ip_address_external_sender", true);
        int dateReceivedPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_received", true);
        // forwarded_flag is kept, but there is no date_forwarded lookup after it; action follows
        // directly in both the lookups and the output.
        int forwardedFlagPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "forwarded_flag", true);
        int actionPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "action", true);
        // There is no table_full_qualified_name lookup before object_entity here, which is why
        // object_entity lands at index 8.
        int objectEntityPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "object_entity", true);
        int objectKeyPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "object_key", true);
        int descriptionPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "description", true);
        int applClientIdPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "appl_client_id", true);
        int providerNamePosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "provider_name", true);
        int licenseContractCodePosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "license_contract_code", true);
        int objectUrlPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "object_url", true);
        int draretroPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "draretro", true);
        int iuidPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "iuid", true);
        int sessionIdPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "session_id", true);
        int dataContainerIdPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "data_container_id", true);
        int applPartitionPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "appl_partition_c", true);
        int dateDownloadedPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_downloaded", true);
        int messageKeyPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "message_key", true);
        int subobjectEntityPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "subobject_entity", true);
        int subobjectKeyPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "subobject_key", true);
        int dateOccurredPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_occurred", true);
        int textPayloadPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "text_payload", true);
        int csRefKeyPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "cs_ref_key", true);
        int csMessageKeyPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "cs_message_key", true);
        int dateOccurredServerLocalPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_occurred_server_local", true);
        // Shared columns are looked up with the same twelve names and order as in every other
        // method.
        int standardColumn1Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aI(), true);
        int standardColumn2Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, ai(), true);
        int standardColumn3Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aJ(), true);
        int standardColumn4Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aj(), true);
        int standardColumn5Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aK(), true);
        int standardColumn6Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, ak(), true);
        int standardColumn7Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aL(), true);
        int standardColumn8Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, al(), true);
        int standardColumn9Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aM(), true);
        int standardColumn10Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, am(), true);
        int standardColumn11Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aN(), true);
        int standardColumn12Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, an(), true);
        foreach (ISparseArray sourceRow in resultSet.Data)
        {
            // One fresh row per history record; the field order below must stay in step with
            // whatever reads history rows by index.
            SparseArray targetRow = new(globalState, executionOptions, 39);
            targetRow.Add(sourceRow[keyPosition]);
            targetRow.Add(sourceRow[receivingUrlPosition]);
            targetRow.Add(sourceRow[typePosition]);
            targetRow.Add(sourceRow[verbPosition]);
            targetRow.Add(sourceRow[senderIpAddressPosition]);
            targetRow.Add(sourceRow[dateReceivedPosition]);
            targetRow.Add(sourceRow[forwardedFlagPosition]);
            // action is at index 7 here, one place earlier than in the incoming-message layout.
            targetRow.Add(sourceRow[actionPosition]);
            // object_entity is at index 8, two places earlier than in the incoming-message layout,
            // after both omitted columns.
            targetRow.Add(sourceRow[objectEntityPosition]);
            targetRow.Add(sourceRow[objectKeyPosition]);
            targetRow.Add(sourceRow[descriptionPosition]);
            targetRow.Add(sourceRow[applClientIdPosition]);
            targetRow.Add(sourceRow[providerNamePosition]);
            targetRow.Add(sourceRow[licenseContractCodePosition]);
            targetRow.Add(sourceRow[objectUrlPosition]);
            targetRow.Add(sourceRow[draretroPosition]);
            targetRow.Add(sourceRow[iuidPosition]);
            targetRow.Add(sourceRow[sessionIdPosition]);
            targetRow.Add(sourceRow[dataContainerIdPosition]);
            targetRow.Add(sourceRow[applPartitionPosition]);
            targetRow.Add(sourceRow[dateDownloadedPosition]);
            targetRow.Add(sourceRow[messageKeyPosition]);
            targetRow.Add(sourceRow[subobjectEntityPosition]);
            targetRow.Add(sourceRow[subobjectKeyPosition]);
            targetRow.Add(sourceRow[dateOccurredPosition]);
            targetRow.Add(sourceRow[textPayloadPosition]);
            targetRow.Add(sourceRow[csRefKeyPosition]);
            targetRow.Add(sourceRow[csMessageKeyPosition]);
            // date_occurred_server_local closes the record-specific part at index 28.
            targetRow.Add(sourceRow[dateOccurredServerLocalPosition]);
            // The shared columns fill indices 29 to 40.
            targetRow.Add(sourceRow[standardColumn1Position]);
            targetRow.Add(sourceRow[standardColumn2Position]);
            targetRow.Add(sourceRow[standardColumn3Position]);
            targetRow.Add(sourceRow[standardColumn4Position]);
            targetRow.Add(sourceRow[standardColumn5Position]);
            targetRow.Add(sourceRow[standardColumn6Position]);
            targetRow.Add(sourceRow[standardColumn7Position]);
            targetRow.Add(sourceRow[standardColumn8Position]);
            targetRow.Add(sourceRow[standardColumn9Position]);
            targetRow.Add(sourceRow[standardColumn10Position]);
            targetRow.Add(sourceRow[standardColumn11Position]);
            targetRow.Add(sourceRow[standardColumn12Position]);
            ISparseArray newRow = targetRow;
            // Appended to the caller's bag with no ordering guarantee.
            rows.Add(newRow);
        }
    }
    /// <summary>
    /// Builds table rows of 18 values each: key 0, dcr_id 1, name 2, description 3, table_code 4,
    /// view_code 5, then the twelve shared columns at 6 to 17.
    /// </summary>
    void AddTableRows(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager providerManager, ConcurrentBag<ISparseArray> rows)
    {
        long recordLimit;
        ResultSet resultSet;
        // The query comes from n(), called with the same arguments and with no sort, filter or
        // lock.
        A(globalState, executionOptions, sqlExecutionStep, n(), sortExpression: null, filter: null, resultSet: out resultSet, actualRecordLimit: out recordLimit, 0);
        int keyPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, V(), true);
        // dcr_id is copied as a plain value; this method does not resolve it to a label, unlike
        // the note layout, which carries dcr_label alongside.
        int dcrIdPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "dcr_id", true);
        int namePosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "name", true);
        int descriptionPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "description", true);
        // table_code and view_code are separate source columns, kept side by side at indices 4 and
        // 5.
        int tableCodePosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "table_code", true);
        int viewCodePosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "view_code", true);
        int standardColumn1Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aI(), true);
        int standardColumn2Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, ai(), true);
        int standardColumn3Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aJ(), true);
        int standardColumn4Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aj(), true);
        int standardColumn5Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aK(), true);
        int standardColumn6Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, ak(), true);
        int standardColumn7Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aL(), true);
        int standardColumn8Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, al(), true);
        int standardColumn9Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aM(), true);
        int standardColumn10Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, am(), true);
        int standardColumn11Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aN(), true);
        int standardColumn12Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, an(), true);
        foreach (ISparseArray sourceRow in resultSet.Data)
        {
            // Lookup order and output order match one to one in this method.
            SparseArray targetRow = new(globalState, executionOptions, 18);
            targetRow.Add(sourceRow[keyPosition]);
            targetRow.Add(sourceRow[dcrIdPosition]);
            targetRow.Add(sourceRow[namePosition]);
            targetRow.Add(sourceRow[descriptionPosition]);
            targetRow.Add(sourceRow[tableCodePosition]);
            targetRow.Add(sourceRow[viewCodePosition]);
            // The shared columns start right after view_code, at index 6.
            targetRow.Add(sourceRow[standardColumn1Position]);
            targetRow.Add(sourceRow[standardColumn2Position]);
            targetRow.Add(sourceRow[standardColumn3Position]);
            targetRow.Add(sourceRow[standardColumn4Position]);
            targetRow.Add(sourceRow[standardColumn5Position]);
            targetRow.Add(sourceRow[standardColumn6Position]);
            targetRow.Add(sourceRow[standardColumn7Position]);
            targetRow.Add(sourceRow[standardColumn8Position]);
            targetRow.Add(sourceRow[standardColumn9Position]);
            targetRow.Add(sourceRow[standardColumn10Position]);
            targetRow.Add(sourceRow[standardColumn11Position]);
            targetRow.Add(sourceRow[standardColumn12Position]);
            ISparseArray newRow = targetRow;
            // Rows reach the bag in no guaranteed order and are never merged with existing
            // entries.
            rows.Add(newRow);
        }
    }
    /// <summary>
    /// Builds note rows of 31 values each: key 0, txt 1, five ids at 2 to 6, category_code 7,
    /// date_started 8, five free fields at 9 to 13, five labels at 14 to 18, and shared columns at
    /// 19 to 30.
    /// </summary>
    void AddNoteRows(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IProviderManager providerManager, ConcurrentBag<ISparseArray> rows)
    {
        long recordLimit;
        ResultSet resultSet;
        // The query comes from N(), with no sort, filter or lock, like the other methods besides
        // AddIncomingMessageRows.
        A(globalState, executionOptions, sqlExecutionStep, N(), sortExpression: null, filter: null, resultSet: out resultSet, actualRecordLimit: out recordLimit, 0);
        int keyPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, V(), true);
        // The text column is named txt in the source, not text.
        int textPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "txt", true);
        // The five id columns dcr_id, tbe_id, tpn_id, tpt_id and ptn_id are read in a fixed order
        // that the label columns repeat further down.
        int dcrIdPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "dcr_id", true);
        int tbeIdPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "tbe_id", true);
        int tpnIdPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "tpn_id", true);
        int tptIdPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "tpt_id", true);
        int ptnIdPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ptn_id", true);
        int categoryCodePosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "category_code", true);
        int dateStartedPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "date_started", true);
        // free_field_1 through free_field_5 are copied in numeric order to indices 9 to 13.
        int freeField1Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "free_field_1", true);
        int freeField2Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "free_field_2", true);
        int freeField3Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "free_field_3", true);
        int freeField4Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "free_field_4", true);
        int freeField5Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "free_field_5", true);
        // Labels follow the same order as the ids, so each label sits twelve places after its id.
        // For example, dcr_id is at index 2 and dcr_label at 14, and ptn_id is at 6 and ptn_label
        // at 18.
        int dcrLabelPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "dcr_label", true);
        int tbeLabelPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "tbe_label", true);
        int tpnLabelPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "tpn_label", true);
        int tptLabelPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "tpt_label", true);
        int ptnLabelPosition = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, "ptn_label", true);
        int standardColumn1Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aI(), true);
        int standardColumn2Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, ai(), true);
        int standardColumn3Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aJ(), true);
        int standardColumn4Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aj(), true);
        int standardColumn5Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aK(), true);
        int standardColumn6Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, ak(), true);
        int standardColumn7Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aL(), true);
        int standardColumn8Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, al(), true);
        int standardColumn9Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aM(), true);
        int standardColumn10Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, am(), true);
        int standardColumn11Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, aN(), true);
        int standardColumn12Position = resultSet.Fields.GetPositionByColumnNameSafe(globalState, executionOptions, an(), true);
        foreach (ISparseArray sourceRow in resultSet.Data)
        {
            // Output order follows the lookup order exactly in this method.
            SparseArray targetRow = new(globalState, executionOptions, 31);
            targetRow.Add(sourceRow[keyPosition]);
            targetRow.Add(sourceRow[textPosition]);
            // The ids occupy indices 2 to 6; reordering them here without reordering the labels
            // would break the twelve-place pairing.
            targetRow.Add(sourceRow[dcrIdPosition]);
            targetRow.Add(sourceRow[tbeIdPosition]);
            targetRow.Add(sourceRow[tpnIdPosition]);
            targetRow.Add(sourceRow[tptIdPosition]);
            targetRow.Add(sourceRow[ptnIdPosition]);
            targetRow.Add(sourceRow[categoryCodePosition]);
            targetRow.Add(sourceRow[dateStartedPosition]);
            targetRow.Add(sourceRow[freeField1Position]);
            targetRow.Add(sourceRow[freeField2Position]);
            targetRow.Add(sourceRow[freeField3Position]);
            targetRow.Add(sourceRow[freeField4Position]);
            targetRow.Add(sourceRow[freeField5Position]);
            // The labels start at index 14, matching ids 2 to 6 in the same sequence.
            targetRow.Add(sourceRow[dcrLabelPosition]);
            targetRow.Add(sourceRow[tbeLabelPosition]);
            targetRow.Add(sourceRow[tpnLabelPosition]);
            targetRow.Add(sourceRow[tptLabelPosition]);
            targetRow.Add(sourceRow[ptnLabelPosition]);
            // The shared columns fill indices 19 to 30, closing the 31-value row.
            targetRow.Add(sourceRow[standardColumn1Position]);
            targetRow.Add(sourceRow[standardColumn2Position]);
            targetRow.Add(sourceRow[standardColumn3Position]);
            targetRow.Add(sourceRow[standardColumn4Position]);
            targetRow.Add(sourceRow[standardColumn5Position]);
            targetRow.Add(sourceRow[standardColumn6Position]);
            targetRow.Add(sourceRow[standardColumn7Position]);
            targetRow.Add(sourceRow[standardColumn8Position]);
            targetRow.Add(sourceRow[standardColumn9Position]);
            targetRow.Add(sourceRow[standardColumn10Position]);
            targetRow.Add(sourceRow[standardColumn11Position]);
            targetRow.Add(sourceRow[standardColumn12Position]);
            ISparseArray newRow = targetRow;
            // Added to the caller's bag; as elsewhere, order is not kept and duplicates are not
            // filtered.
            rows.Add(newRow);
        }
    }
}
