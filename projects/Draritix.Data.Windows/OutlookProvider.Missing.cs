// The part of 030's Outlook provider that no file holds, written from its callers: its constructor and name (Outlook,
// under which 030's registration names it), the names of its tables and identifying columns that its metadata and
// delete switch on, that its stores are its partitions, its two settings flags, and the helpers that its readers and partition list call: the session's
// stores, a table column added by name, a row of a table page as a row of the requested fields, a standard column.
// The table registration, the fetch that calls its readers (mails, contacts, appointments), the record of a folder's
// use and the setting of an item's properties from an update's parameters are in no file: declared absent (the latter
// two throw where they are called).
using System;
using System.Collections.Generic;
using Draritix.Basics;
using Microsoft.Office.Interop.Outlook;

namespace Draritix.Data.Windows.Providers.Office.Outlook
{
    public partial class OutlookProvider
    {
        private const string ContactsTableName = "contacts";
        private const string AppointmentsTableName = "appointments";
        private const string MailsTableName = "mails";
        private const string FolderTableName = "folders";
        private const string StoresTableName = "stores";
        private const string SessionTableName = "session";
        private const string StoreIdColumnName = "StoreID";
        private const string FolderIdColumnName = "FolderID";
        private const string GeneralPartitionName = "GENERAL";
        private const string DefaultCompanyName = "Outlook";

        /// <summary>
        /// Whether a COM failure on one store, folder or item is traced and skipped instead of failing the statement.
        /// </summary>
        private readonly bool d_ = true;

        private bool includeSharedAddressBook;
        private bool updateModifiedAfterFind;

        private readonly Lazy<object> contactProperties = new Lazy<object>(() => throw Absent("the contact properties"));
        private readonly Lazy<object> appointmentProperties = new Lazy<object>(() => throw Absent("the appointment properties"));
        private readonly Lazy<object> mailProperties = new Lazy<object>(() => throw Absent("the mail properties"));

        public OutlookProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            : base(owner, executionOptions, sqlExecutionStep)
        {
        }

        public override string Name => "Outlook";

        /// <summary>
        /// The stores of the session are its partitions, every one selected unless a selection is given.
        /// </summary>
        public override bool SupportsPartitions => true;

        public override bool SupportsMultipleSelectedPartitions => true;

        /// <summary>
        /// The Exchange mailbox server of the session, as the partition list found it.
        /// </summary>
        public string ExchangeMailboxServerName { get; private set; }

        /// <summary>
        /// The company of the partitions: the domain of the Exchange server, or the default.
        /// </summary>
        public string DefaultExchangeCompanyName { get; private set; }

        private IEnumerable<Store> GetOutlookStores(GlobalState owner, ExecutionOptions executionOptions, bool ignoreComException)
            => OfficeGlobals.Outlook.GetApplicationSession(owner, executionOptions, Manager, true).Stores;

        private static void AddOutlookTableColumn(GlobalState owner, ExecutionOptions executionOptions, Table table, string name)
            => table.Columns.Add(name);

        private static DatabaseColumn NewStandardDatabaseColumn(GlobalState owner, ExecutionOptions executionOptions, ref int idCounter, string name, string dotnetDataType, string databaseDataType)
            => new DatabaseColumn(owner, executionOptions, idCounter++, name, dotnetDataType, databaseDataType);

        /// <summary>
        /// A row of a table page as a row of the requested fields: each table column in the field it maps to, the store
        /// and folder ids in their fields (the positions -1 and -2 of the map).
        /// </summary>
        private static ISparseArray RowToSparseArray(GlobalState owner, ExecutionOptions executionOptions, SparseArrayPool sparseArrayPool, object[,] values, int rowNumber, Dictionary<int, DatabaseColumn> namesToPositions, DatabaseColumnDefinitionCollection requestedFields, string storeEntryId, string folderEntryId)
        {
            ISparseArray row = SparseArray.CreateWithPooling(owner, executionOptions, requestedFields.Count, requestedFields.Count, sparseArrayPool);

            foreach (KeyValuePair<int, DatabaseColumn> map in namesToPositions)
            {
                if (map.Value != null)
                {
                    row[map.Value.Position] = map.Key == -1 ? storeEntryId : map.Key == -2 ? folderEntryId : values[rowNumber, map.Key];
                }
            }

            return row;
        }

        private void RegisterFolderUse(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, QueryObject queryObject, MAPIFolder folder, bool ignoreComException)
            => throw Absent(nameof(RegisterFolderUse));

        private static bool SetProperties(GlobalState owner, ExecutionOptions executionOptions, object item, object properties, ParameterList parameters)
            => throw Absent(nameof(SetProperties));

        private static NotSupportedException Absent(string name)
            => new NotSupportedException("OutlookProvider: " + name + " is in no file of the build.");
    }
}
