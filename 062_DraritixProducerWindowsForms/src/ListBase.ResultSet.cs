using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Forms;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms;

public abstract partial class ListBase<T0, T1, T2, EF, R, EI>: AdvancedControl, IDataSourceCollection<T0, T1, T2, EF, R>, IGenericUIComponent, IEventHandlerHelper, IDocument, IListBase, IChangeFunctionSource where T0 : Draritix.Data.EntityCollectionBase<T1>, new() where T1 : Draritix.Data.EntityBase where T2 : Draritix.Data.FactoryBase<T1, T0, EF, R>, new() where EF : Draritix.Data.EntityFieldCollection where R : Draritix.Data.RelationCollection where EI : EntityInformation<T1>, new()
{
    private ResultSet getResultSetPrivate()
    {
        var result = new ResultSet();

        // With no collection an empty result is returned, without fields or rows.
        if (Collection != null)
        {
            // Keep the caller's cursor so the finally block restores it even when fetching or
            // reading throws.
            var previousCursor = Cursor.Current;

            try
            {
                Cursor.Current = Cursors.WaitCursor;

                // Ensure fetching all records.

                helpFetchAll();

                var columns =
                    ultraDataSource.Band.Columns.All.Cast<Infragistics.Win.UltraWinDataSource.UltraDataColumn>().Select(l => l.Key)
                        .ToArray();

                foreach (var column in columns)
                {
                    result.Fields.Add(new DatabaseColumn(ownerClass, executionOptionsClass, column));
                }

                var pool = executionOptionsClass.GetSparseArrayObjectPool();

                // Heavy part: reading in SparseArray.

                var limit = ultraDataSource.Rows.Count;
                // Also checks the live row count, so the loop stops early if the rows shrink while
                // cells are read.
                for (var rowIndex = 0; rowIndex < limit && rowIndex < ultraDataSource.Rows.Count; rowIndex++)
                {
                    var row = ultraDataSource.Rows[rowIndex];
                    var sparse = SparseArray.CreateWithPooling(ownerClass, executionOptionsClass, columns.Length, pool);

                    var columnCounter = 0;
                    foreach (var column in columns)
                    {
                        // Values go in the same order as the columns array, so each slot matches
                        // the field added above at that index.
                        sparse[columnCounter++] = row.GetCellValue(column);
                    }

                    result.Data.Add(sparse);
                }
            }
            finally
            {
                Cursor.Current = previousCursor;
            }
        }

        return result;
    }

    private void helpFetchAll()
    {
        if (Collection == null)
        {
            return;
        }

        var previousFetchedRowsCount = -1L;

        // The source may make available more records if it needs a new fetch to retrieve
        // the next batch, so this loop is needed.
        // Siebel 8.1.1 may return only a subset even if the number fetched is lower then the pagesize and therefore
        // suggests there are no more records.

        while (Collection.HasMoreRows &&
               Collection.FetchedRowsCount != previousFetchedRowsCount)
        {
            // Snapshot the count before fetching; if a fetch adds no rows while HasMoreRows stays
            // true, the next check sees the same count and stops, so the loop cannot spin forever.
            previousFetchedRowsCount = Collection.FetchedRowsCount;

            // Asks for 200 rows beyond what is already fetched, e.g. 400 fetched means a request
            // up to 600.
            Collection.EnsureRowsFetched(ownerClass, executionOptionsClass, previousFetchedRowsCount + 200);
        }

        // Adjust the recordset in UWG.
        if (ultraDataSource.Rows.Count != Collection.Count)
        {
            // Resizes the grid rows to match the collection, so the export below reads every
            // fetched record.
            ultraDataSource.Rows.SetCount(Collection.Count);
        }
    }
}
