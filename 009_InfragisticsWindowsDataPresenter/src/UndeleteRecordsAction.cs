/*
 * Reverses a record deletion through an UndeleteRecordsStrategy: it holds RecordInfo entries
 * describing the deleted records, asks the strategy to restore them, and then finds the
 * DataRecords created for the restored data items. Perform groups the restored items by
 * RecordManager, tries each item's old index first, then scans the list from the end, and recurses
 * into child record managers for descendants. The resulting old-item-to-new-record map goes to
 * History.FixHistoryAfterUndelete so that other actions can remap. The restored records are
 * selected and returned in a DeleteRecordsAction that redoes the deletion.
 */
namespace Infragistics.Windows.DataPresenter
{
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Text;
    using Infragistics.Windows.Helpers.ActionHistory;

    internal class UndeleteRecordsAction : DataPresenterAction
    {
        /// <summary>
        /// When this is null, CanPerform returns false and Perform does nothing.
        /// </summary>
        private UndeleteRecordsStrategy _strategy;
        private IList<UndeleteRecordsStrategy.RecordInfo> _oldRecords;

        internal UndeleteRecordsAction(DataPresenterBase dp, IList<UndeleteRecordsStrategy.RecordInfo> oldRecords, UndeleteRecordsStrategy strategy)
        : base(dp)
        {
            GridUtilities.ValidateNotNull(oldRecords);
            // The list is wrapped read-only, but its RecordInfo entries still get their
            // RecordManager reassigned by OnRecordsUndeleted and ProcessDescendants.
            _oldRecords = new ReadOnlyCollection<UndeleteRecordsStrategy.RecordInfo>(oldRecords);
            _strategy = strategy;
        }

        #region AddUndeleteDescendantInfo

        /// <summary>
        /// Registers the parent record of each entry's manager, so the owners of deleted child
        /// records are remapped when they are undeleted.
        /// </summary>
        protected internal override void AddUndeleteDescendantInfo(DescendantRecordInfo descendantInfo)
        {
            foreach (UndeleteRecordsStrategy.RecordInfo info in _oldRecords)
            {
                RecordManager rm = info.RecordManager;

                if (rm != null)
                {
                    descendantInfo.AddRecord(rm.ParentRecord);
                }
            }
        }

        #endregion // AddUndeleteDescendantInfo
        #region CanPerform

        protected internal sealed override bool CanPerform(object context)
        {
            return _strategy != null && _strategy.CanUndelete(_oldRecords);
        }
        #endregion //CanPerform

        #region OnRecordsUndeleted

        /// <summary>
        /// When an entry's parent record was recreated, the entry is repointed at the child record
        /// manager of the same expandable field under the new parent. Entries with no manager, an
        /// invalid field or a layout mismatch are left unchanged.
        /// </summary>
        protected internal override void OnRecordsUndeleted(Dictionary<object, DataRecord> oldDataTimeToRecords)
        {
            foreach (UndeleteRecordsStrategy.RecordInfo rinfo in _oldRecords)
            {
                RecordManager rm = rinfo.RecordManager;

                if (rm == null)
                    continue;

                Field recordManagerField = rm.Field;

                if (IsValid(recordManagerField) == false)
                    continue;

                DataRecord parentDataRecord = rm.ParentDataRecord;
                DataRecord updatedRecord;

                if (parentDataRecord.DataItem != null && oldDataTimeToRecords.TryGetValue(parentDataRecord.DataItem, out updatedRecord) &&
                    updatedRecord.FieldLayout == recordManagerField.Owner)
                {
                    ExpandableFieldRecord efd = updatedRecord.ChildRecords[recordManagerField];
                    rinfo.RecordManager = efd.ChildRecordManager;
                }
            }
        }
        #endregion // OnRecordsUndeleted

        #region Perform

        protected internal sealed override ActionBase Perform(object context)
        {
            if (!this.CanPerform(context))
                return null;

            // The strategy returns each RecordInfo mapped to the data item now holding it; a null
            // or empty map means nothing was restored, so the action returns null.
            IDictionary<UndeleteRecordsStrategy.RecordInfo, object> oldToNewKeyMap = _strategy.Undelete(_oldRecords);

            if (oldToNewKeyMap == null || oldToNewKeyMap.Count == 0)
                return null;

            List<DataRecord> undeletedRecords = new List<DataRecord>();
            // Keyed by the old data item using the presenter's comparer, so
            // FixHistoryAfterUndelete can find every action's stale records.
            Dictionary<object, DataRecord> oldKeyValueToNewRecord = new Dictionary<object, DataRecord>(this.DataPresenter.DataItemEqualityComparerResolved);

            // Each manager gets a dictionary from data item to RecordInfo using that manager's
            // comparer. Entries without a manager, list or mapped item are skipped, and two
            // entries with equal items collapse into one.
            Dictionary<RecordManager, Dictionary<object, UndeleteRecordsStrategy.RecordInfo>> managerToRecordMap = new Dictionary<RecordManager, Dictionary<object, UndeleteRecordsStrategy.RecordInfo>>();

            // first build a mapping of the records so that we can efficiently lookup the records we're looking for
            foreach (UndeleteRecordsStrategy.RecordInfo info in _oldRecords)
            {
                RecordManager manager = info.RecordManager;

                if (manager == null || manager.List == null)
                    continue;

                object dataItem;

                // find all the matching data items
                if (oldToNewKeyMap.TryGetValue(info, out dataItem) && dataItem != null)
                {
                    Dictionary<object, UndeleteRecordsStrategy.RecordInfo> matchingDataItem;

                    if (managerToRecordMap.TryGetValue(manager, out matchingDataItem) == false)
                    {
                        matchingDataItem = new Dictionary<object, UndeleteRecordsStrategy.RecordInfo>(manager.DataItemComparer);
                        managerToRecordMap[manager] = matchingDataItem;
                    }

                    matchingDataItem[dataItem] = info;
                }
            }

            // now process each of the record managers
            foreach (KeyValuePair<RecordManager, Dictionary<object, UndeleteRecordsStrategy.RecordInfo>> pair in managerToRecordMap)
            {
                RecordManager manager = pair.Key;
                IList dataItems = manager.List;
                Dictionary<object, UndeleteRecordsStrategy.RecordInfo> dataItemToUndeleteInfo = pair.Value;
                IList<DataRecord> records = manager.Unsorted;

                IEqualityComparer<object> equalityComparer = manager.DataItemComparer;

                // first see whether the records are at the same indexes.
                object[] targetDataItems = new object[pair.Value.Keys.Count];
                // The keys are copied to an array because matches are removed from the dictionary
                // inside the loop.
                pair.Value.Keys.CopyTo(targetDataItems, 0);

                for (int i = 0, count = targetDataItems.Length; i < count; i++)
                {
                    object o = targetDataItems[i];
                    UndeleteRecordsStrategy.RecordInfo match = dataItemToUndeleteInfo[o];

                    int dataItemIndex = match.DataItemIndex;

                    // Fast path: the item is back at its old index. For example, an item deleted
                    // from DataItemIndex 4 and reinserted at 4 matches without a scan.
                    if (dataItemIndex >= 0 && dataItemIndex < dataItems.Count && ClipboardOperationInfo.IsSameDataItem(o, dataItems[dataItemIndex], equalityComparer))
                    {
                        // Unsorted is indexed in step with manager.List, so the same index yields
                        // the item's record.
                        DataRecord undeletedRecord = records[dataItemIndex];

                        undeletedRecords.Add(undeletedRecord);
                        oldKeyValueToNewRecord[match.DataItem] = undeletedRecord;
                        dataItemToUndeleteInfo.Remove(o);

                        if (match.Children != null)
                        {
                            ProcessDescendants(_strategy, oldKeyValueToNewRecord, undeletedRecord, match.Children);
                        }
                    }
                }

                if (dataItemToUndeleteInfo.Count != 0)
                {
                    // search the rest of the list from the end for the remaining records
                    for (int i = dataItems.Count - 1; i >= 0; i--)
                    {
                        object dataItem = dataItems[i];
                        UndeleteRecordsStrategy.RecordInfo match;

                        if (dataItem != null && dataItemToUndeleteInfo.TryGetValue(dataItem, out match))
                        {
                            DataRecord undeletedRecord = records[i];

                            undeletedRecords.Add(undeletedRecord);
                            oldKeyValueToNewRecord[match.DataItem] = undeletedRecord;
                            dataItemToUndeleteInfo.Remove(dataItem);

                            if (match.Children != null)
                            {
                                ProcessDescendants(_strategy, oldKeyValueToNewRecord, undeletedRecord, match.Children);
                            }

                            if (dataItemToUndeleteInfo.Count == 0)
                                break;
                        }
                    }
                }
            }

            // The strategy receives the restored records even when the list is empty.
            _strategy.ProcessUndeletedRecords(new ReadOnlyCollection<DataRecord>(undeletedRecords));

            DataPresenterBase dp = this.DataPresenter;

            // The history is fixed before the empty check, so any descendant remaps found are
            // applied even when no top-level record was found.
            dp.History.FixHistoryAfterUndelete(oldKeyValueToNewRecord);

            if (undeletedRecords.Count == 0)
                return null;

            DataRecord[] deleteRecords = undeletedRecords.ToArray();
            // The restored records are selected, and the returned action deletes them again
            // without a prompt.
            SelectRecords(dp, deleteRecords, true, true);

            DeleteRecordsAction action = new DeleteRecordsAction(dp, deleteRecords, false);

            return action;
        }




        #endregion // Perform

        #region ToString

        /// <summary>
        /// Returns a string representation of the object.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();

            sb.AppendLine("UndeleteRecords:");

            foreach (UndeleteRecordsStrategy.RecordInfo key in _oldRecords)
            {
                if (key == null)
                {
                    sb.AppendLine("\t{null}");
                    continue;
                }

                sb.AppendLine("\t" + key.ToString());
            }


            return sb.ToString();
        }

        #endregion // ToString

        #region ProcessDescendants

        /// <summary>
        /// For each child field whose owner is the new parent's layout, it repoints the child infos
        /// at the new child manager, asks the strategy for their data items, and matches them by
        /// old index and then by scanning the list, recording each match in oldKeyValueToNewRecord
        /// and recursing for grandchildren.
        /// </summary>
        private static void ProcessDescendants(UndeleteRecordsStrategy _strategy, Dictionary<object, DataRecord> oldKeyValueToNewRecord, DataRecord dataRecord, Dictionary<Field, IList<UndeleteRecordsStrategy.RecordInfo>> children)
        {
            foreach (KeyValuePair<Field, IList<UndeleteRecordsStrategy.RecordInfo>> pair in children)
            {
                if (dataRecord.FieldLayout == pair.Key.Owner)
                {
                    ExpandableFieldRecord exp = dataRecord.ChildRecords[pair.Key];
                    RecordManager rm = exp.ChildRecordManager;

                    // update each of the record infos so that they have the new record manager for the expanded field record
                    foreach (UndeleteRecordsStrategy.RecordInfo info in pair.Value)
                        info.RecordManager = rm;

                    IEqualityComparer<object> equalityComparer = rm.DataItemComparer;

                    IDictionary<UndeleteRecordsStrategy.RecordInfo, object> descendantInfoToKeyValue = _strategy.ProvideDescendantMapping(pair.Value);

                    if (descendantInfoToKeyValue != null && descendantInfoToKeyValue.Count > 0)
                    {
                        IList dataItems = rm.List;
                        IList<DataRecord> records = rm.Unsorted;

                        // first see if any of the records are in the same indexes as the crefs
                        for (int i = 0, count = pair.Value.Count; i < count; i++)
                        {
                            UndeleteRecordsStrategy.RecordInfo info = pair.Value[i];
                            object o;

                            if (descendantInfoToKeyValue.TryGetValue(info, out o))
                            {
                                int index = info.DataItemIndex;

                                if (index >= 0 && index < dataItems.Count && ClipboardOperationInfo.IsSameDataItem(o, dataItems[index], equalityComparer))
                                {
                                    DataRecord updated = records[index];
                                    oldKeyValueToNewRecord[info.DataItem] = updated;
                                    descendantInfoToKeyValue.Remove(info);

                                    if (info.Children != null)
                                    {
                                        ProcessDescendants(_strategy, oldKeyValueToNewRecord, updated, info.Children);
                                    }
                                }
                            }
                        }

                        if (descendantInfoToKeyValue.Count != 0)
                        {
                            // now build a dictioanry of key values to records
                            Dictionary<object, UndeleteRecordsStrategy.RecordInfo> keyValuesToRecords = new Dictionary<object, UndeleteRecordsStrategy.RecordInfo>();

                            foreach (KeyValuePair<UndeleteRecordsStrategy.RecordInfo, object> mapping in descendantInfoToKeyValue)
                            {
                                if (mapping.Value != null)
                                    keyValuesToRecords[mapping.Value] = mapping.Key;
                            }

                            // Every list index is scanned, so a data item found at several indexes
                            // remaps to the record at the last one.
                            for (int i = 0, count = dataItems.Count; i < count; i++)
                            {
                                object dataItem = dataItems[i];

                                UndeleteRecordsStrategy.RecordInfo info;

                                if (dataItem != null && keyValuesToRecords.TryGetValue(dataItem, out info))
                                {
                                    DataRecord updated = records[i];
                                    oldKeyValueToNewRecord[info.DataItem] = updated;

                                    if (info.Children != null)
                                    {
                                        ProcessDescendants(_strategy, oldKeyValueToNewRecord, updated, info.Children);
                                    }
                                }
                            }
                        }
                    }
                }
            }
        } 
        #endregion //ProcessDescendants
    }
}
