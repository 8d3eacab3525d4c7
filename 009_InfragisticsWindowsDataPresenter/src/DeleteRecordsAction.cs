namespace Infragistics.Windows.DataPresenter
{
    using System;
    using System.Collections.Generic;
    using System.Text;

    using System.Diagnostics.CodeAnalysis;
    
    /// <summary>
    /// Deletes a fixed list of records; Perform returns the undelete action that restores them.
    /// </summary>
    internal class DeleteRecordsAction : DataPresenterAction
    {
        private IList<Record> _records;
        private bool _displayPrompt;

        // It was possible that we would not properly remap a record when multiple records are 
        // deleted and they move sorted together in such a way that the original relative order is maintained
        // such as with cards view when a group is sorted.
        private Dictionary<object, int> _dataItemToIndexMap;
        /// <summary>
        /// Maps a record index to the data item seen when it was captured, so CanDelete can tell
        /// whether that slot now holds a different record.
        /// </summary>
        private Dictionary<int, object> _indexToDataItemMap;

        internal DeleteRecordsAction(DataPresenterBase dp, IList<Record> records, bool displayPromptMessage)
        : base(dp)
        {
            // Records that are not DataRecords, or that have no data item, get no map entry and
            // cannot be remapped.
            GridUtilities.ValidateNotNull(records, "records");

            _dataItemToIndexMap = new Dictionary<object, int>();
            _indexToDataItemMap = new Dictionary<int, object>();

            for (int i = 0; i < records.Count; i++)
            {
                DataRecord record = records[i] as DataRecord;

                if (record != null)
                {
                    // we can't keep the weak references around since we wouldn't be able to 
                    // perform the remap in the event that the reference was lost and we would
                    // lose the mapping information
                    object dataItem = record.DataItem;

                    if (dataItem != null)
                    {
                        _dataItemToIndexMap[dataItem] = i;
                        _indexToDataItemMap[i] = dataItem;
                    }
                }
            }

            _records = records;
            _displayPrompt = displayPromptMessage;
        }
        #region AddUndeleteDescendantInfo

        protected internal override void AddUndeleteDescendantInfo(DescendantRecordInfo descendantInfo)
        {
            foreach (Record record in _records)
            {
                descendantInfo.AddRecord(record);
            }
        }

        #endregion // AddUndeleteDescendantInfo
        #region CanPerform

        /// <summary>
        /// Returns true if the records may be deleted.
        /// </summary>
        /// <param name="context"></param>
        protected internal override bool CanPerform(object context)
        {
            // Succeeds if at least one record can still be deleted; an empty list yields false.
            for (int i = 0; i < _records.Count; i++)
            {
                if (this.CanDelete(i))
                    return true;
            }

            // If no records could be deleted we should not allow the action through.
            // One of the reasons this came up was when commiting an add-record with 
            // a bound collection that doesn't allow new (such as a grouped cards view).
            return false;
        }
        #endregion //CanPerform

        #region OnRecordsUndeleted

        protected internal override void OnRecordsUndeleted(Dictionary<object, DataRecord> oldDataTimeToRecords)
        {
            DataRecord updatedRecord;

            // Only records with a captured data item can be remapped; each new record takes over
            // its old index and its data item is refreshed for later checks.
            foreach (KeyValuePair<object, int> kvp in _dataItemToIndexMap)
            {
                if (oldDataTimeToRecords.TryGetValue(kvp.Key, out updatedRecord))
                {
                    _records[kvp.Value] = updatedRecord;

                    // make sure the data item is updated for the next time
                    _indexToDataItemMap[kvp.Value] = updatedRecord.DataItem;
                }
            }
        }
        #endregion // OnRecordsUndeleted
        #region Perform

        /// <summary>
        /// Method invoked to perform the action.
        /// </summary>
        /// <param name="context"></param>
        [SuppressMessage("Microsoft.Performance", "CA1502:AvoidExcessiveComplexity", Justification = "We have been doing so so well")]
        protected internal override ActionBase Perform(object context)
        {
            int resultingRecordCount = 0;
            List<Record> deleteRecords = new List<Record>();
            DataPresenterBase dp = this.DataPresenter;

            // We now need to see which records can be deleted
            // since some may have remapped if the records were sorted.
            //
            for (int i = 0, count = _records.Count; i < count; i++)
            {
                // Only records still deletable are passed on: present, not the add-record
                // template, and still holding their original data item.
                if (this.CanDelete(i))
                {
                    DataRecord dataRecord = _records[i] as DataRecord;
                    deleteRecords.Add(dataRecord);
                }
            }

            Dictionary<Record, object> data = new Dictionary<Record, object>();
            foreach (DataRecord dr in deleteRecords)
                data[dr] = dr.DataItem;

            UndeleteRecordsAction undeleteAction;
            bool deleted = dp.DeleteRecords(deleteRecords, _displayPrompt, true, out undeleteAction, out resultingRecordCount);

            // Nothing deleted means no history entry; a delete that yields no undelete action is
            // recorded as completed.
            if (!deleted || resultingRecordCount == 0)
                return null;

            if (undeleteAction == null)
                return CompletedAction.Instance;

            return undeleteAction;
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

            sb.AppendLine("DeleteRecords:");

            foreach (DataRecord dr in _records)
            {
                sb.AppendLine("\t" + dr.ToString());
            }

            return sb.ToString();
        }

        #endregion // ToString

        #region CanDelete
        /// <summary>
        /// Out-of-range indexes, deleted records, the add-record template and unbound records never
        /// qualify.
        /// </summary>
        private bool CanDelete(int index)
        {
            if (index < 0 || index >= _records.Count)
                return false;

            DataRecord dr = _records[index] as DataRecord;
            if (dr == null || ClipboardOperationInfo.IsDeleted(dr))
                return false;

            if (dr.IsAddRecordTemplate)
                return false;

            // It isn't safe to use the key value for this since the key could be unbound, empty, or duplicates
            // so the data item is compared to determine whether the record was remapped and 
            // what we should be deleting.
            //
            object currentDataItem = dr.DataItem;

            if (currentDataItem == null)
                return false;

            // A record with no data item captured at construction cannot be matched, so it is
            // not deleted.
            object originalDataItem;
            if (!_indexToDataItemMap.TryGetValue(index, out originalDataItem))
                return false;

            if (false == ClipboardOperationInfo.IsSameDataItem(currentDataItem, originalDataItem, this.DataPresenter.DataItemEqualityComparerResolved)) 
                return false;

            return true;
        }        
        #endregion //CanDelete
    }
}
