/*
 * Places one downloaded database row into the Excel workbook, and later registers, in parallel,
 * the pending changes gathered from such rows. SyncDownloadRow checks its inputs and reads the
 * row's key and transaction value. It works out the row's start cell from the block's repeat
 * settings and stores that cell and the key text in metadataCellContents. It then either fills the
 * shared excelValuesPasteArray or writes each cell on its own, adding ExpressionChange entries to
 * a bag, and counts the row in the form's _rowsDownloaded field. RegisterPendingChanges takes the
 * collected changes as an array, indexes the stored pending changes and changed fields by id,
 * checks each change in a Parallel.For and merges the results back into the model settings.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

// ReSharper disable LocalizableElement
namespace Draritix.Producer.Control
{
    public partial class SyncToDatabaseForm : AdvancedForm
    {
        /// <summary>
        /// Sync downloaded data to the database.
        /// </summary>
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        private void SyncDownloadRow(
            GlobalState                                    owner
            , ExecutionOptions                             executionOptions
            , SystemWorkingContext                         context
            , long                                         currentRowNumber
            , iea_blocks_v                                 block
            , long                                         numberOfRows
            , long                                         fakeRowCount
            , int                                          numberOfColumns
            , ResultSet                                    resultTable
            , decimal                                      step
            , int                                          currentBlock
            , int                                          idColumnNumber
            , int                                          transactionColumnNumber
            , Point3d                                      dataStartPoint
            , Dictionary<string, DatabaseColumn>           additionalSelectFields
            , Dictionary<string, iea_fields_v>             fieldsByNameDictionary
            , Dictionary<string, Cube>                     columnBeginAndEndPoints
            , Dictionary<string, iea_blocks_v>             blocksByCodeDictionary
            , List<iea_fields_v>                           fields
            , Dictionary<string, Cube>                     blockDimensions
            , ConcurrentBag<ExpressionChange>              expressionFieldForCheckPendingChange
            , Cube                                         innerBorder
            , int?                                         taskId
            , Dictionary<string, DatabaseColumn>           fieldDefinitionsByName
            , Dictionary<string, int>                      idByFieldName
            , object[,]                                    excelValuesPasteArray
            , string[,]                                    metadataCellContents
        )
        {
            // Every required argument is checked before any work starts, so a null shows up as a
            // DraritixSystemException with its own code instead of a NullReferenceException raised
            // halfway through filling the sheet or the paste array.
            if (resultTable == null)
            {
                throw new DraritixSystemException(
                      owner
                    , executionOptions
                    , "itgensdf173"
                    , "Missing result set.");
            }

            // Fields gives the downloaded field count that bounds both column loops, and it is
            // indexed by exColumnIndex to find each field's name.
            if (resultTable.Fields == null)
            {
                throw new DraritixSystemException(
                      owner
                    , executionOptions
                    , "itgensdf174"
                    , "Missing result set fields.");
            }

            // Data is indexed by the row number further down, one sparse row per call.
            if (resultTable.Data == null)
            {
                throw new DraritixSystemException(
                      owner
                    , executionOptions
                    , "itgensdf175"
                    , "Missing result set data.");
            }

            // The block drives every layout choice below: the rows and columns repeat axes and
            // directions, the insert, update and delete flags, the layout range and the block
            // code.
            if (block == null)
            {
                throw new DraritixSystemException(
                      owner
                    , executionOptions
                    , "itgensdf176"
                    , "Missing block.");
            }

            // The start point is cloned below and then offset by row and column, so it is never
            // changed itself.
            if (dataStartPoint == null)
            {
                throw new DraritixSystemException(
                      owner
                    , executionOptions
                    , "itgensdf177"
                    , "Missing data start point.");
            }

            // The metadata array gets one entry per row: the start cell address in column 0 and
            // the key and transaction text in column 1.
            if (metadataCellContents == null)
            {
                throw new DraritixSystemException(
                      owner
                    , executionOptions
                    , "itgensdf178"
                    , "Missing metadata cell contents.");
            }

            // Every downloaded field that is placed in the sheet must be found here by name. A
            // name that is not found fails the row with a validation error.
            if (fieldsByNameDictionary == null)
            {
                throw new DraritixSystemException(
                      owner
                    , executionOptions
                    , "itgensdf179"
                    , "Missing list fields by name.");
            }

            // The bounds of each field's column are looked up here by field name. On the
            // paste-array path a stored null entry is rejected.
            if (columnBeginAndEndPoints == null)
            {
                throw new DraritixSystemException(
                      owner
                    , executionOptions
                    , "itgensdf180"
                    , "Missing column begin and end points.");
            }

            // This map turns a field name into its index within the downloaded row, so the
            // original value of a field can be read from data when a change is recorded.
            if (idByFieldName == null)
            {
                throw new DraritixSystemException(
                      owner
                    , executionOptions
                    , "itgensdf181"
                    , "Missing list ID by field name.");
            }

            // The bag receives one ExpressionChange for each field whose downloaded value is
            // recorded for a later change check.
            if (expressionFieldForCheckPendingChange == null)
            {
                throw new DraritixSystemException(
                      owner
                    , executionOptions
                    , "itgensdf182"
                    , "Missing expression field for check pending change.");
            }

            // The array is written only on the paste-array path, but the check runs for every
            // layout.
            if (excelValuesPasteArray == null)
            {
                throw new DraritixSystemException(
                      owner
                    , executionOptions
                    , "itgensdf183"
                    , "Missing Excel values paste array.");
            }

            // A single Utility instance supplies the tracking rule, the id conversion, the address
            // conversion and the Excel helpers used in the rest of the method.
            Utility utility = Utility.Current;

            // Decides whether every field records its downloaded value for later change checks, or
            // only sync-back fields do.
            bool trackAllChanges = utility.IsBlockRequiringTrackAllChanges(block);
            // crCol is the paste-array column of the current field. It is set in the column switch
            // of the paste-array path and read when the value is stored.
            int  crCol           = 0;

            // This count bounds both column loops. It includes the additional select fields, which
            // are skipped inside the loops.
            int numberOfDownloadedFields = resultTable.Fields.Count;

            // The row number is cast to int to index the downloaded rows. A missing row is an
            // error, not a skip.
            ISparseArray data = resultTable.Data[(int)currentRowNumber];

            // A null row entry fails the whole call rather than leaving blank cells in the sheet.
            if (data == null)
            {
                throw new DraritixSystemException(
                      owner
                    , executionOptions
                    , "itgensdf184"
                    , "Missing row.");
            }

            // When there is no key the row is stamped with an empty key. When there is no
            // transaction, valueTransaction stays null.
            string sourcePrimaryKeyValue = String.Empty;
            string valueTransaction      = null;

            // -1 means there is no key column. That is accepted only for blocks that allow no
            // insert, update or delete, because changes cannot be written back without a key.
            if (idColumnNumber == -1)
            {
                // Any one of the three flags is enough to demand a key column, since each of those
                // actions needs to find the row again.
                if (block.blk_allow_insert_flag || block.blk_allow_update_flag || block.blk_allow_delete_flag)
                {
                    throw new ValidationException(
                          owner
                        , executionOptions
                        , "itgensnc006"
                        , DataContext.Current.Translations.fenladex_snc006_user_message
                        , DataContext.Current.Translations.fenladex_snc006_hint);
                }
            }
            else
            {
                // A null key value in an existing key column follows the same rule as a missing
                // column. Read-only blocks accept it and sourcePrimaryKeyValue stays empty.
                if (data[idColumnNumber] == null)
                {
                    if (block.blk_allow_insert_flag || block.blk_allow_update_flag || block.blk_allow_delete_flag)
                    {
                        // The message uses a 1-based row number. For example, row index 0 is
                        // reported as row 1.
                        throw new ValidationException(
                              owner
                            , executionOptions
                            , "itgensnc001"
                            , StringifyFormat.FormatSafe(
                                  DataContext.Current.Translations.fenladex_sync_error_pk_value_null
                                , currentRowNumber + 1)
                            , DataContext.Current.Translations.fenladex_sync_error_pk_value_null_hint);
                    }
                }
                else
                {
                    // The key is kept as text, both for the row's metadata comment and for every
                    // ExpressionChange made from this row.
                    sourcePrimaryKeyValue = Convert.ToString(data[idColumnNumber]);
                }
            }

            // The transaction column has the same rule as the key: it may be absent or null only
            // for read-only blocks.
            if (transactionColumnNumber == -1 || data[transactionColumnNumber] == null)
            {
                if (block.blk_allow_insert_flag || block.blk_allow_update_flag || block.blk_allow_delete_flag)
                {
                    throw new ValidationException(
                          owner
                        , executionOptions
                        , "itgensnc002"
                        , StringifyFormat.FormatSafe(
                              DataContext.Current.Translations.
                                  fenladex_sync_error_transaction_last_updated_value_null
                            , currentRowNumber + 1));
                }
            }
            else
            {
                // The raw transaction value is turned into text. The same string goes into the row
                // metadata and into each ExpressionChange from this row.
                valueTransaction = utility.TransactionIdToString(owner, executionOptions, data[transactionColumnNumber]);

                // A null result is reported as a transaction value that is not numeric.
                if (valueTransaction == null)
                {
                    // As with the missing key, the message shows the row number plus one.
                    throw new ValidationException(
                          owner
                        , executionOptions
                        , "itgensnc003"
                        , StringifyFormat.FormatSafe(
                              DataContext.Current.Translations.
                                  fenladex_sync_error_transaction_last_updated_not_numeric
                            , currentRowNumber + 1));
                }
            }

            // ReSharper disable once PossibleInvalidOperationException
            Point3d currentPoint = dataStartPoint.Clone();

            // Shifts the start point by the row number along the axis the rows repeat on. For
            // example, with start X 5 and row 3, VERDER gives 8 and the other direction gives 2.
            switch (block.blk_repeat_rows_along)
                    {
                        // Rows repeat along X for RIJ and along Y for VELD. Every other value,
                        // WERKBLAD included, moves the point along Z.
                        case iea_blocks_vBlk_repeat_rows_along.RIJ:
                            if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.VERDER)
                            {
                                currentPoint.X += currentRowNumber;
                            }
                            else
                            {
                                // Any direction other than VERDER subtracts the offset. For
                                // example, start Y 10 at row 4 gives Y 6 under VELD.
                                currentPoint.X -= currentRowNumber;
                            }

                            break;

                        case iea_blocks_vBlk_repeat_rows_along.VELD:
                            if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.VERDER)
                            {
                                currentPoint.Y += currentRowNumber;
                            }
                            else
                            {
                                currentPoint.Y -= currentRowNumber;
                            }

                            break;

                        // This branch also covers WERKBLAD, so a block that gets a new worksheet
                        // per row still shifts its point by the row number along Z.
                        default:
                            if (block.blk_repeat_rows_direction == iea_blocks_vBlk_repeat_rows_direction.VERDER)
                            {
                                currentPoint.Z += currentRowNumber;
                            }
                            else
                            {
                                currentPoint.Z -= currentRowNumber;
                            }

                            break;
                    }

                    // ReSharper disable once PossibleInvalidOperationException
                    Point3d maxColumnPoint = currentPoint.Clone();

                    // Moves to the last cell of the row. That cell is numberOfColumns - 1 cells
                    // away; for example, 4 columns adds 3.
                    switch (block.blk_repeat_columns_along)
                    {
                        // Columns repeat along X for KOLOM and along Y for RIJ, and every other
                        // value uses Z. The rows enum and the columns enum are separate types,
                        // although both have a RIJ member.
                        case iea_blocks_vBlk_repeat_columns_along.KOLOM:
                            // LATER adds the offset and any other direction subtracts it. With
                            // numberOfColumns 1 the offset is 0, so the last cell is the start
                            // cell.
                            if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.LATER)
                            {
                                maxColumnPoint.X += numberOfColumns - 1;
                            }
                            else
                            {
                                maxColumnPoint.X -= numberOfColumns - 1;
                            }

                            break;

                        case iea_blocks_vBlk_repeat_columns_along.RIJ:
                            if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.LATER)
                            {
                                maxColumnPoint.Y += numberOfColumns - 1;
                            }
                            else
                            {
                                maxColumnPoint.Y -= numberOfColumns - 1;
                            }

                            break;

                        default:
                            if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.LATER)
                            {
                                maxColumnPoint.Z += numberOfColumns - 1;
                            }
                            else
                            {
                                maxColumnPoint.Z -= numberOfColumns - 1;
                            }

                            break;
                    }

                    // WERKBLAD adds a new worksheet for the row and, when a layout range is set,
                    // copies that range into it.
                    if (block.blk_repeat_rows_along == iea_blocks_vBlk_repeat_rows_along.WERKBLAD)
                    {
                        // Before and After are both Type.Missing and Count is 1, so Excel adds one
                        // new worksheet at its default position, before the active sheet.
                        Excel.Worksheet detailWorksheet = (Excel.Worksheet)this._workbook.Worksheets.Add(
                              Type.Missing
                            , Type.Missing
                            , 1
                            , Excel.XlSheetType.xlWorksheet);

                        // With an empty or null layout range no copy is made, and the new sheet
                        // gets only the values written later.
                        if (!String.IsNullOrEmpty(block.blk_layout_range))
                        {
                            // The layout range address is resolved against the newly added
                            // worksheet. CopyRange is then given that range together with the same
                            // worksheet.
                            Excel.Range layoutRange =
                                utility.GetExcelRangeWithinWorksheet(
                                      owner
                                    , executionOptions
                                    , detailWorksheet
                                    , block.blk_layout_range
                                    , null);

                            utility.CopyRange(
                                  owner
                                , executionOptions
                                , layoutRange
                                , detailWorksheet);
                        }
                    }

                    // Converts the row's start point to an Excel address. The cell-by-cell path
                    // uses the same conversion, with each column's offset added, to address every
                    // cell.
                    string sheetStartPoint =
                        utility.ConvertXyzToExcelRange(
                              owner
                            , executionOptions
                            , this._modelCache
                            , this._workbook
                            , currentPoint.X
                            , currentPoint.Y
                            , currentPoint.Z
                            , false
                            , false
                            , 0
                            , null);

                    // Builds the per-row text from the key and the transaction. For read-only
                    // blocks the key may be empty and the transaction may be null.
                    String rowMetadataAsCommentText = utility.FormatRowMetadataAsCommentText(
                          owner
                        , executionOptions
                        , sourcePrimaryKeyValue
                        , valueTransaction
                        , null);

                    // Column 0 holds the row's start cell address and column 1 holds the key and
                    // transaction text, one entry per row.
                    metadataCellContents[currentRowNumber, 0] = sheetStartPoint;
                    metadataCellContents[currentRowNumber, 1] = rowMetadataAsCommentText;

                    // The debug formula block is matched by its exact code. It sends the block
                    // down the cell-by-cell path and turns on tracing for each cell.
                    bool debugFormulas = block.blk_code.Equals(utility.DebugFormulaBlock);

                    // The paste-array path is used only when rows repeat along RIJ or VELD,
                    // columns repeat along KOLOM or RIJ, and the block is not the debug formula
                    // block. Every other layout, including WERKBLAD and the debug block, writes
                    // each cell on its own in the else branch.
                    if ((block.blk_repeat_rows_along == iea_blocks_vBlk_repeat_rows_along.RIJ
                         || block.blk_repeat_rows_along == iea_blocks_vBlk_repeat_rows_along.VELD)
                        &&
                        (block.blk_repeat_columns_along == iea_blocks_vBlk_repeat_columns_along.KOLOM
                         || block.blk_repeat_columns_along == iea_blocks_vBlk_repeat_columns_along.RIJ)
                        &&
                        !debugFormulas)
                    {
                        // crColumn counts only the fields placed in the paste array. exColumnIndex
                        // counts every downloaded field, including the skipped additional ones.
                        int   crColumn      = 0;
                        int   exColumnIndex = 0;

                        // Throttles tracing to rows 0, 1, 2 and 10, then every 100th row below
                        // 1000, then every 1000th row. For example, row 300 is logged, row 1500 is
                        // not, and row 2000 is.
                        if (currentRowNumber == 0 || currentRowNumber == 1 || currentRowNumber == 2
                            || currentRowNumber      == 10 || (currentRowNumber                 < 1000
                                                               && currentRowNumber % 100        == 0
                                                               || currentRowNumber % 1000 == 0))
                        {
                            // The field count is also passed as a separate trace argument next to
                            // the formatted message.
                            DraritixTrace.WriteLine(
                                  owner
                                , executionOptions
                                , $"Prepare values array starting at row {currentRowNumber:N0} with data from {numberOfDownloadedFields:N0} fields from within parallel task ID {taskId:N0}."
                                , "itgensdf163"
                                , null
                                , null
                                , null
                                , numberOfDownloadedFields);
                        }

                        // data is read by currentOriginColumn and Fields by exColumnIndex. Both
                        // start at 0 and both go up once per pass, on the skip path and the normal
                        // path, so they always point at the same downloaded field.
                        for (int currentOriginColumn = 0; currentOriginColumn < numberOfDownloadedFields;
                             currentOriginColumn++)
                        {
                            // The raw value is read by its position in the row. A field expression
                            // may replace it before it reaches GetFieldValue.
                            object currentExpression = data[currentOriginColumn];
                            // The field's name comes from the result set metadata at the same
                            // position as the value read from data.
                            DatabaseColumn          resultField    = resultTable.Fields[exColumnIndex];

                            // Additional select fields are downloaded but never placed in the
                            // sheet. exColumnIndex still goes up, so later fields keep their sheet
                            // offset, but crColumn does not, so the paste array has no gap for
                            // them.
                            if (additionalSelectFields != null
                                &&
                                additionalSelectFields.ContainsKey(resultField.Name))
                            {
                                exColumnIndex++;
                                continue;
                            }

                            // A downloaded name with no field definition stops the row, because
                            // the code cannot tell where the value belongs or how to format it.
                            if (!fieldsByNameDictionary.TryGetValue(
                                      resultField.Name
                                    , out iea_fields_v fieldDefinitionCurrent))
                            {
                                // Searches the known field names for close matches to build a
                                // hint. The numeric and flag arguments tune that search and are
                                // passed as they stand.
                                string similarCurrent = resultField.Name.GetSimilarAlternatives(
                                      owner
                                    , executionOptions
                                    , fieldsByNameDictionary.Keys.ToArray()
                                    , 128
                                    , 8
                                    , true
                                    , 0
                                    , 8
                                    , 75
                                    , true
                                    , true
                                    , null);

                                // The hint is null when no similar name is found, so the error
                                // then carries only the main message naming the field and the
                                // block title.
                                throw new ValidationException(
                                      owner
                                    , executionOptions
                                    , "itgensnc004"
                                    , StringifyFormat.FormatSafe(
                                          DataContext.Current.Translations.fenladex_could_not_find_field_information
                                        , resultField.Name
                                        , GetBlockTitle(block))
                                    , String.IsNullOrEmpty(similarCurrent)
                                          ? null
                                          : StringifyFormat.FormatSafe(
                                              DataContext.Current.Translations.fenladex_unknown_column_tip_par1
                                            , similarCurrent));
                            }

                            // A field expression replaces the downloaded value as the source
                            // passed to GetValueFromSourceByType.
                            if (!String.IsNullOrEmpty(fieldDefinitionCurrent.fid_expression))
                            {
                                currentExpression = fieldDefinitionCurrent.fid_expression;
                            }

                            DatabaseColumn syncBackFieldCurrent = null;

                            // An expression field that syncs back must name its sync-back field,
                            // or its changes cannot be registered.
                            if (fieldDefinitionCurrent.fid_expression_flag && fieldDefinitionCurrent.fid_sync_back_flag)
                            {
                                if (String.IsNullOrEmpty(fieldDefinitionCurrent.fid_expression_sync_back_field))
                                {
                                    throw new ValidationException(
                                          owner
                                        , executionOptions
                                        , "itgensdm010"
                                        , StringifyFormat.FormatSafe(
                                              DataContext.Current.Translations.
                                                  fenladex_cannot_register_changes_missing_sync_back_field_par2
                                            , block.blk_code, fieldDefinitionCurrent.fid_name));
                                }

                                // The sync-back field's column definition is looked up by name.
                                // The dictionary indexer throws KeyNotFoundException if that name
                                // has no entry.
                                syncBackFieldCurrent = fieldDefinitionsByName[
                                    fieldDefinitionCurrent.fid_expression_sync_back_field];
                            }

                            // The indexer throws if the field has no entry at all. An entry that
                            // is present but null is caught by the check that follows.
                            Cube boundsCurrent = columnBeginAndEndPoints[fieldDefinitionCurrent.fid_name];

                            if (boundsCurrent == null)
                            {
                                throw new DraritixSystemException(
                                      owner
                                    , executionOptions
                                    , "itgensdf185"
                                    , "Missing column start and end point.");
                            }

                            // ReSharper disable once UnusedVariable
                            Point3d beginOfColumnPointCurrent = boundsCurrent.MinPoint;

                            // ReSharper disable once UnusedVariable
                            Point3d endOfColumnPointCurrent   = boundsCurrent.MaxPoint;
                            // Cloned so the per-column offset leaves currentPoint unchanged for
                            // the next field.
                            Point3d currentColumnPointCurrent = currentPoint.Clone();

                            // This switch sets both the cell position used for GetFieldValue and
                            // the change record, and the paste-array column used when storing the
                            // value.
                            switch (block.blk_repeat_columns_along)
                            {
                                case iea_blocks_vBlk_repeat_columns_along.KOLOM:
                                    if (block.blk_repeat_columns_direction
                                        == iea_blocks_vBlk_repeat_columns_direction.LATER)
                                    {
                                        // The sheet offset uses exColumnIndex, so it counts
                                        // skipped additional fields too. The array index uses
                                        // crColumn.
                                        currentColumnPointCurrent.X += exColumnIndex;
                                        crCol                       =  crColumn;
                                    }
                                    else
                                    {
                                        currentColumnPointCurrent.X -= exColumnIndex;
                                        // Backward direction fills the paste array from its far
                                        // end. For example, with numberOfColumns 5, crColumn 0
                                        // goes to index 4 and crColumn 4 goes to index 0.
                                        crCol                       =  numberOfColumns - crColumn - 1;
                                    }

                                    break;

                                case iea_blocks_vBlk_repeat_columns_along.RIJ:
                                    if (block.blk_repeat_columns_direction
                                        == iea_blocks_vBlk_repeat_columns_direction.LATER)
                                    {
                                        // RIJ columns step along Y by the same downloaded-field
                                        // index that KOLOM columns use along X.
                                        currentColumnPointCurrent.Y += exColumnIndex;
                                        crCol                       =  crColumn;
                                    }
                                    else
                                    {
                                        currentColumnPointCurrent.Y -= exColumnIndex;
                                        // Uses the same reversed array index as the backward KOLOM
                                        // case, so both column axes fill the paste array from its
                                        // far end.
                                        crCol                       =  numberOfColumns - crColumn - 1;
                                    }

                                    break;

                            default:
                                // Not reachable while the outer condition allows only KOLOM and
                                // RIJ. It stays as a guard if that condition is widened.
                                crCol = 0;
                                throw new DraritixSystemException(
                                      owner
                                    , executionOptions
                                    , "itgensdf029"
                                    , "Repeat columns along: no other options possible in this method.");
                        }

                        // Passes the raw value or the expression, the field definition and the
                        // cell's coordinates to GetFieldValue. Its result is what ends up in the
                        // paste array.
                        object currentResult =
                            GetFieldValue(
                                  owner
                                , executionOptions
                                , blocksByCodeDictionary
                                , fields
                                , block
                                , blockDimensions
                                , resultTable
                                , currentExpression
                                , fieldDefinitionCurrent
                                , currentColumnPointCurrent.X
                                , currentColumnPointCurrent.Y
                                , currentColumnPointCurrent.Z);

                        // Sync-back fields record the downloaded value of their sync-back column,
                        // looked up through idByFieldName, and not the value of the field itself.
                        if (syncBackFieldCurrent != null)
                        {
                            // Reads the original value from the sync-back field's own position in
                            // the row. For example, if that field sits at index 7, the record
                            // stores data[7].
                            int columnIndexCurrent = idByFieldName[syncBackFieldCurrent.Name];

                            lock (expressionFieldForCheckPendingChange)
                            {
                                expressionFieldForCheckPendingChange.Add(
                                    new ExpressionChange(
                                          owner
                                        , executionOptions
                                        , sourcePrimaryKeyValue
                                        , valueTransaction
                                        , currentColumnPointCurrent
                                        , sheetStartPoint
                                        , data[columnIndexCurrent]
                                        , block
                                        , fieldDefinitionCurrent));
                            }
                        }
                        else if (trackAllChanges)
                        {
                            // With trackAllChanges set, a field that is not a sync-back field
                            // records its own downloaded value, found through its own name in
                            // idByFieldName.
                            int columnIndexCurrent = idByFieldName[resultField.Name];

                            lock (expressionFieldForCheckPendingChange)
                            {
                                expressionFieldForCheckPendingChange.Add(
                                    new ExpressionChange(
                                          owner
                                        , executionOptions
                                        , sourcePrimaryKeyValue
                                        , valueTransaction
                                        , currentColumnPointCurrent
                                        , sheetStartPoint
                                        , data[columnIndexCurrent]
                                        , block
                                        , fieldDefinitionCurrent));
                            }
                        }

                        switch (block.blk_repeat_columns_along)
                        {
                            case iea_blocks_vBlk_repeat_columns_along.KOLOM:
                                // KOLOM gives one array row per data row ([row, column]). RIJ
                                // stores the array transposed ([column, row]), so the caller must
                                // size the array to match the layout.
                                excelValuesPasteArray[(int)currentRowNumber, crCol] = currentResult;
                                break;

                            case iea_blocks_vBlk_repeat_columns_along.RIJ:
                                // For example, row 3 with crCol 2 is written to [2, 3] here, while
                                // under KOLOM the same cell goes to [3, 2].
                                excelValuesPasteArray[crCol, (int)currentRowNumber] = currentResult;
                                break;

                            default:
                                throw new DraritixSystemException(
                                      owner
                                    , executionOptions
                                    , "itgensdf030"
                                    , "Repeat columns along: no other options possible in this method.");
                        }

                        // Both counters go up together on a normal pass. Only the skip path above
                        // moves exColumnIndex without crColumn.
                        exColumnIndex++;
                        crColumn++;
                    }
                }
                else
                {
                    // The cell-by-cell path needs only exColumnIndex, since each value goes
                    // straight to its own cell and not into a shared array.
                    int exColumnIndex = 0;

                    for (int currentOriginColumn = 0; currentOriginColumn < numberOfDownloadedFields;
                         currentOriginColumn++)
                    {
                        object currentExpression = data[currentOriginColumn];
                        DatabaseColumn          resultField    = resultTable.Fields[exColumnIndex];

                        // Unlike the paste-array path, a null field entry is reported here before
                        // its Name is read.
                        if (resultField == null)
                        {
                            throw new DraritixSystemException(
                                  owner
                                , executionOptions
                                , "itgensdf186"
                                , "Missing field definition.");
                        }

                        string fieldName = resultField.Name;

                        if (additionalSelectFields != null
                            &&
                            additionalSelectFields.ContainsKey(fieldName))
                        {
                            exColumnIndex++;
                            continue;
                        }

                        // Every downloaded field other than the additional select fields must have
                        // a field definition in the block.
                        if (!fieldsByNameDictionary.TryGetValue(fieldName, out var fieldDefinitionCurrent))
                        {
                            // This path gives no similar-name hint, only the message naming the
                            // field and the block title.
                            throw new ValidationException(
                                  owner
                                , executionOptions
                                , "itgensnc005"
                                , StringifyFormat.FormatSafe(
                                      DataContext.Current.Translations.fenladex_could_not_find_field_information
                                    , fieldName
                                    , GetBlockTitle(block)));
                        }

                        if (!String.IsNullOrEmpty(fieldDefinitionCurrent.fid_expression))
                        {
                            currentExpression = fieldDefinitionCurrent.fid_expression;
                        }

                        DatabaseColumn syncBackFieldCurrent = null;

                        if (fieldDefinitionCurrent.fid_expression_flag && fieldDefinitionCurrent.fid_sync_back_flag)
                        {
                            // The sync-back name is used straight as the dictionary key. A name
                            // with no entry throws KeyNotFoundException from the indexer.
                            syncBackFieldCurrent =
                                fieldDefinitionsByName[fieldDefinitionCurrent.fid_expression_sync_back_field];
                        }

                        // Cloned so each field's offset starts again from the row's start point
                        // and does not build on the previous field.
                        Point3d currentColumnPointCurrent = currentPoint.Clone();

                        // ReSharper disable once UnusedVariable
                        Cube boundsCurrent = columnBeginAndEndPoints[fieldDefinitionCurrent.fid_name];

                        // ReSharper disable once UnusedVariable
                        Point3d beginOfColumnPointCurrent = boundsCurrent.MinPoint;

                        // ReSharper disable once UnusedVariable
                        Point3d endOfColumnPointCurrent = boundsCurrent.MaxPoint;

                        // Unlike the paste-array path, any columns axis other than KOLOM or RIJ is
                        // accepted here and steps along Z.
                        switch (block.blk_repeat_columns_along)
                        {
                            case iea_blocks_vBlk_repeat_columns_along.KOLOM:
                                if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.LATER)
                                {
                                    currentColumnPointCurrent.X += exColumnIndex;
                                }
                                else
                                {
                                    currentColumnPointCurrent.X -= exColumnIndex;
                                }

                                break;

                            case iea_blocks_vBlk_repeat_columns_along.RIJ:
                                if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.LATER)
                                {
                                    currentColumnPointCurrent.Y += exColumnIndex;
                                }
                                else
                                {
                                    currentColumnPointCurrent.Y -= exColumnIndex;
                                }

                                break;

                            default:
                                if (block.blk_repeat_columns_direction == iea_blocks_vBlk_repeat_columns_direction.LATER)
                                {
                                    currentColumnPointCurrent.Z += exColumnIndex;
                                }
                                else
                                {
                                    currentColumnPointCurrent.Z -= exColumnIndex;
                                }

                                break;
                        }

                        // Each cell gets its own address from its own point, so this path makes
                        // one conversion, one range lookup and one write per placed field.
                        string rangeToChange =
                            utility.ConvertXyzToExcelRange(
                                  owner
                                , executionOptions
                                , this._modelCache
                                , this._workbook
                                , currentColumnPointCurrent.X
                                , currentColumnPointCurrent.Y
                                , currentColumnPointCurrent.Z
                                , false
                                , false
                                , 0
                                , null);

                        object currentResult =
                            GetFieldValue(
                                  owner
                                , executionOptions
                                , blocksByCodeDictionary
                                , fields
                                , block
                                , blockDimensions
                                , resultTable
                                , currentExpression
                                , fieldDefinitionCurrent
                                , currentColumnPointCurrent.X
                                , currentColumnPointCurrent.Y
                                , currentColumnPointCurrent.Z);

                        // Traces every cell written for the debug formula block only.
                        if (block.blk_code.Equals(utility.DebugFormulaBlock))
                        {
                            DraritixTrace.WriteLine(
                                  owner
                                , executionOptions
                                , $"Block {GetBlockTitle(block)}: setting value of range {rangeToChange} to {currentResult} within parallel task ID {taskId:N0}."
                                , "itgensdf164");
                        }

                        // The address is resolved to a range before the change is recorded, and
                        // the value is set right after.
                        Excel.Range currentRange = utility.GetExcelRange(
                              owner
                            , executionOptions
                            , rangeToChange
                            , null);

                        // The cell-by-cell path records only sync-back fields. trackAllChanges is
                        // not checked here.
                        if (syncBackFieldCurrent != null)
                        {
                            // Reads the sync-back field's original value by its position in the
                            // row, as on the paste-array path. Here the add is not wrapped in a
                            // lock.
                            int columnIndexCurrent = idByFieldName[syncBackFieldCurrent.Name];
                            expressionFieldForCheckPendingChange.Add(
                                new ExpressionChange(
                                      owner
                                    , executionOptions
                                    , sourcePrimaryKeyValue
                                    , valueTransaction
                                    , currentColumnPointCurrent
                                    , sheetStartPoint
                                    , data[columnIndexCurrent]
                                    , block
                                    , fieldDefinitionCurrent));
                        }

                        // Writes this single cell's value. A failure here stops the row partway,
                        // after the earlier cells of the row were already written.
                        utility.SetExcelRangeValue(
                              owner
                            , executionOptions
                            , currentRange
                            , currentResult
                            , null);

                        exColumnIndex++;
                    }
                }

                // _rowsDownloaded belongs to the form, not to this call, so it counts rows across
                // calls and is compared against this call's numberOfRows for the percentage.
                ++this._rowsDownloaded;

                // Reports progress every 10,000 rows across calls. The numberOfRows check avoids a
                // division by zero. For example, at count 20,000 of 80,000 rows it reports 25.
                if (this._rowsDownloaded % 10000 == 0 && numberOfRows != 0)
                {
                    // Integer division truncates the result. For example, 10,000 of 30,000 rows
                    // reports 33.
                    long percentage = this._rowsDownloaded * 100 / numberOfRows;

                    DraritixTrace.WriteLine(
                          owner
                        , executionOptions
                        , $"Prepared {percentage:N0} % of the values array."
                        , "itgensdf165"
                        , null
                        , null
                        , null
                        , percentage);
                }
        }

        /// <summary>
        /// Registers the pending changes in the backoffice.
        /// </summary>
        private void RegisterPendingChanges(
              GlobalState                          owner
            , ExecutionOptions                     executionOptions
            , SystemWorkingContext                 context
            , ExpressionChange[]                           expressionFieldForCheckPendingChange)
        {
            // With nothing to register, returns before any data is loaded or progress is reported.
            if (expressionFieldForCheckPendingChange.Length <= 0)
            {
                return;
            }
        
                // The logon, host name and UTC time are each read once here, before the parallel
                // loop starts.
                string userLogon    = ApplicationHelper.UserLogonCodeWithDomain;
                string computerName = ApplicationHelper.FullHostName;
                DateTime   registrationDateUtc = DateTime.UtcNow;
        
                // A single ChangeSet instance is handed to every parallel task.
                ChangeSet          registeredPendingChanges = new ChangeSet();

                // blockRanges starts empty, maps a string key to an object[,] paired with a
                // Point3d, and the same instance goes to every task.
                Dictionary<string, KeyValuePair<object[,], Point3d>> blockRanges =
                    new Dictionary<string, KeyValuePair<object[,], Point3d>>();
        
                // Loading the needed data happens in sequence.

                List<iea_changed_fields_v> changedFields =
                    ModelRepository.GetChangedFields(
                        owner
                        , executionOptions
                        , this._modelCache.Settings);

                // Both lists are loaded in turn from the cached model settings, and both are fully
                // indexed before any task starts.
                List<iea_pending_changes_v> pendingChanges =
                    ModelRepository.GetPendingChanges(
                        owner
                        , executionOptions
                        , this._modelCache.Settings);

                // Indexed by id for lookup from the parallel tasks. On a duplicate id, TryAdd
                // keeps the first entry.
                ConcurrentDictionary<long, iea_pending_changes_v> pendingChangeDictionary = new ConcurrentDictionary<long, iea_pending_changes_v>();
                // Changed fields are indexed by cfd_id in the same way that pending changes are
                // indexed by pce_id.
                ConcurrentDictionary<long, iea_changed_fields_v> changedFieldDictionary = new ConcurrentDictionary<long, iea_changed_fields_v>();

                foreach (var pendingChange in pendingChanges)
                {
                    pendingChangeDictionary.TryAdd(pendingChange.pce_id, pendingChange);
                }

                foreach (var changedField in changedFields)
                {
                    changedFieldDictionary.TryAdd(changedField.cfd_id, changedField);
                }

                // The change count sets the Parallel.For range and is the input to the thread
                // count, and it is reported as the final done count.
                int maximumForCurrent = expressionFieldForCheckPendingChange.Length;

                // Also returns a message describing the chosen thread count, which is reported
                // right after.
                long overriddenMaximumOfThreads =
                    this.AdjustNumberOfThreads(
                        owner
                        , executionOptions
                        , maximumForCurrent
                        , out string msgMaximumOfThreads);

                // Both messages use progress 90, so the percentage does not move between the
                // thread-count message and the detail message.
                this._syncBackgroundWorker.ReportProgress(
                    90
                    , StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_synchronizing_starting_threads
                        , overriddenMaximumOfThreads));

                this._syncBackgroundWorker.ReportProgress(
                    90
                    , msgMaximumOfThreads);

                // Each index into the change array is passed on as taskId. The shared
                // dictionaries, ChangeSet and blockRanges are used by all tasks.
                Parallel.For(
                    0
                    , maximumForCurrent
                    , new ParallelOptions { MaxDegreeOfParallelism = (int)overriddenMaximumOfThreads }
                    , taskId => { this.CheckExpressionFieldChange(
                        owner
                        , executionOptions
                        , context
                        , taskId
                        , expressionFieldForCheckPendingChange
                        , blockRanges
                        , registeredPendingChanges
                        , changedFieldDictionary
                        , pendingChangeDictionary); }
                    );

                // Everything done. Take changes into account via a single thread to avoid heavy locking.

                this._modelCache.Settings.pending_changes = Utility.Current.MergeBackPendingChanges(pendingChangeDictionary);
                // Runs only after Parallel.For has finished with every index.
                this._modelCache.Settings.changed_fields  = Utility.Current.MergeBackChangedFields(changedFieldDictionary);

                // Reports the full count as done, since all tasks have ended here.
                this._syncBackgroundWorker.ReportProgress(
                    95
                    , StringifyFormat.FormatSafe(
                        "{0} ({1:N0}/{2:N0})"
                        , DataContext.Current.Translations.fenladex_registering_pending_changes
                        , maximumForCurrent
                        , maximumForCurrent));
        }
    }
}
