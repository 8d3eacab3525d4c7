/*
 * Asks the user to pick fields from a business object and writes a query over them into an Excel
 * workbook, optionally followed by a pivot table. AssignArrayFormulaByBusinessObject first runs a
 * preview query for the object and shows its result set in FactsForm, where the user chooses
 * columns and sort order. It then sizes a target block from the preview and lets the user confirm
 * range and options in RangeSelectionForm. Next it builds a second query from those choices and
 * hands it to InsertQueryInTargetExpected or InsertQueryInTarget. Any exception raised inside the
 * try block gets context entries and goes to ApplicationErrorHelper.HandleUnexpectedException.
 */
namespace Draritix.Producer.Control {
    using System.Linq;
    using Control.Properties;
    using Data;
    using Basics;
    using Basics.Threading;
    using DataDictionary;
    using Producer;
    using ProducerWindowsFormsHelper;
    using Windows.Forms;
    using Microsoft.Office.Interop.Excel;
    using Microsoft.Office.Tools.Excel;
    using PowerPoint = Microsoft.Office.Interop.PowerPoint;
    using Office = Microsoft.Office.Interop.Excel;
    using System;
    using EntityType = DataDictionary.EntityType;
    using Draritix.Data; // For datacontainer association to save it.
    using Property = Basics.Property;
    using Field = Draritix.Producer.DataDictionary.Field;
    using DialogResult = System.Windows.Forms.DialogResult;
    using System.Text.RegularExpressions;
    using Draritix.Producer.ExcelCOMHelper;

    using Draritix_Com_Helpers;
    using Draritix.Producer.Data.Provider;
    using Draritix.Data.Interfaces;

    /// <summary>
    /// Application integration utilities for Excel.
    /// </summary>
    public partial class Utility : UtilityBase {

        #region Business objects in array

        /// <summary>
        /// Asks the user to select fields for a selection on an Excelent business object and assigns it to a new matrix formula.
        /// </summary>
        public void AssignArrayFormulaByBusinessObject(GlobalState owner
                                                            , ExecutionOptions executionOptions
                                                            , Microsoft.Office.Interop.Excel.Workbook workbook
                                                            , Microsoft.Office.Interop.Excel.Range targetRange
                                                            , IDataProvider provider
                                                            , ExpressionObject expressionObject
                                                            , string buildingBlockLabel
                                                               ) {

            // These argument checks run before the try block, so the exceptions they throw skip
            // the context annotation and error handler in the catch below and reach the caller
            // directly.
            if (expressionObject == null)
            {
                // A null expression would make every later step fail, because the object name,
                // fields, filters and sorting all come from it.
                throw new DraritixSystemException(owner
                                                     , executionOptions
                                                     , "itgenuty566"
                                                     , "Missing expression."
                                                      );
            }

            // The target range is required because the cube that positions the output is derived
            // from it.
            if (targetRange == null)
            {
                throw new DraritixSystemException(owner
                                                     , executionOptions
                                                     , "itgenuty567"
                                                     , "Missing target range."
                                                      );
            }

            // Declared outside the try so the catch block can record it; it is still null if the
            // failure happens before the name is built, for example while creating the working
            // context.
            string objectNameFull = null;

            try {
                // Everything else runs inside this working context, which the using block disposes
                // on normal exit and when an exception propagates to the catch.
                using (SystemWorkingContext systemWorkingContext = Current.CreateSystemWorkingContext(owner
                                                                                                    , executionOptions
                                                                                                    , workbook
                                                                                                    , null
                                                                                                     )) {
                    // The escaped object name is the base of the name used in both queries, and
                    // the catch block records the same property.
                    var objectName = expressionObject.ObjectNameEscaped;

                    // When the provider is a connection provider whose data container has a
                    // non-empty alias, the alias is appended after an "@", so object "Orders" with
                    // alias "dc1" becomes "Orders@dc1"; otherwise the plain escaped name is used.
                    if (provider is IConnectionDataProvider consolidatedDatabaseProvider
                     && !string.IsNullOrEmpty(consolidatedDatabaseProvider.DataContainer?.Alias)
                    ) {
                        objectNameFull = objectName + "@" + consolidatedDatabaseProvider.DataContainer!.Alias;
                    }
                    else {
                        objectNameFull = objectName;
                    }
                    
                    // The preview query uses the expression's own fields, filters and sorting and
                    // passes no row limit, unlike the second query built after the dialogs.
                    var queryCommand = Current.GetQueryForBusinessObject(owner
                                                                        , executionOptions
                                                                        , objectNameFull
                                                                        , expressionObject.ObjectFields
                                                                        , expressionObject.ObjectFilters
                                                                        , expressionObject.ObjectSorting
                                                                        , false
                                                                        );

                    // The preview query goes through the connection manager's passthrough call,
                    // and its result set is reused three times: to fill the column dialog, to set
                    // the height of the target block, and as the pivot table's source.
                    var oResultSet = DataContext.Current
                                                .GetConnectionManager(owner, executionOptions)
                                                .PassthroughSqlActionTable(owner
                                                                         , executionOptions
                                                                         , queryCommand
                                                                         , null
                                                                         , null
                                                                         , null
                                                                          );
                    
                    // A null result, no rows or no fields all end in ValidationException
                    // itgenuty374, so the dialogs only ever open on a non-empty preview.
                    if (oResultSet != null
                     && oResultSet.Data.Count > 0
                     && oResultSet.Fields.Count > 0)
                    {
                        // The form is disposed by the using block whether the user confirms or
                        // cancels.
                        using (FactsForm factsForm = new FactsForm(owner
                                                                 , executionOptions
                                                                 , true
                                                                  )) {
                            // The full object name is passed with the data, so a container alias
                            // also reaches the form.
                            factsForm.SetDataSource(owner
                                                  , executionOptions
                                                  , oResultSet
                                                  , objectNameFull
                                                   );

                            #region UI

                            // The window title joins the building block label with the translated
                            // "select your data" text.
                            factsForm.Text = Producer.GenericUIHelper.FormatWindowTitle(owner
                                                                                      , executionOptions
                                                                                      , buildingBlockLabel
                                                                                      , DataContext.Current.Translations.fenladex_select_your_data
                                                                                       );

                            // DefaultVisibleColumns is a comma-separated list, and each entry has
                            // all its whitespace trimmed, so " Name , Amount" becomes "Name" and
                            // "Amount"; because Split keeps empty parts, "A,,B" also yields an
                            // empty entry.
                            if (!string.IsNullOrEmpty(expressionObject.DefaultVisibleColumns))
                            {
                                var selectedColumns = expressionObject.DefaultVisibleColumns
                                                                      .Split(',')
                                                                      .Select(i => i.TrimAllWhitespaces())
                                                                      .ToArray();

                                // When no defaults are set, nothing is hidden and the trace below
                                // records that every column is shown.
                                factsForm.DetermineColumnVisibility(selectedColumns);
                            }
                            else
                            {
                                DraritixTrace.WriteLine(owner
                                                        , executionOptions
                                                        , "There are no default visible columns defined. Showing all available columns in the UltraGrid."
                                                        , "itgenuct280"
                                                        );
                            }

                            // Any result other than OK only writes a trace and the method returns
                            // without touching the workbook.
                            if (factsForm.ShowDialog() == DialogResult.OK)
                            {
                                // The chosen columns decide both the width of the target block and
                                // the field list of the final query, and sortingExpressions
                                // supplies its order clause.
                                var selectedColumns = factsForm.GetSelectedColumns()
                                                               .ToArray();

                                var sortingExpressions = factsForm.GetOrderByColumns()
                                                                  .ToArray();

                                int columnCountSelected = selectedColumns.Length;

                                // A confirmed dialog with no columns chosen is treated as a user
                                // error and raises ValidationException itgenuty362 with the full
                                // object name.
                                if (columnCountSelected > 0)
                                {
                                    // Only return data for the selected columns.
                                    // Take the upper-left corner of the current selection.
                                    Microsoft.Office.Interop.Excel.Range activeTopLeftCellRange;

                                    // The cube keeps the minimum point that GetCubeFromExcelRange
                                    // derived from the target range, and only its maximum point is
                                    // overwritten below.
                                    var cubeTarget = GetCubeFromExcelRange(owner
                                                                         , executionOptions
                                                                         , targetRange);

                                    // Determine the cube to fill.
                                    cubeTarget.MaxPoint.X = cubeTarget.MinPoint.X + columnCountSelected - 1;
                                    // The width comes from the chosen column count and the height
                                    // from the preview row count, so a minimum point of (3, 5)
                                    // with 4 columns and 10 rows gives a maximum point of (6, 14).
                                    cubeTarget.MaxPoint.Y = cubeTarget.MinPoint.Y + oResultSet.Data.Count - 1;

                                    // A null workbook is only detected here, after the user has
                                    // already completed the column dialog.
                                    if (workbook != null)
                                    {
                                        // The resized cube is turned back into a range label in
                                        // this workbook so it can be resolved to a live Range.
                                        var cubeLabel = ConvertCubeToExcelRangeLabel(owner
                                                                                    , executionOptions
                                                                                    , null
                                                                                    , workbook
                                                                                    , cubeTarget
                                                                                    , true
                                                                                   );
                                        
                                        // If no label comes back, the caller's original target
                                        // range is used unchanged as the proposal.
                                        if (!string.IsNullOrEmpty(cubeLabel))
                                        {
                                            activeTopLeftCellRange = GetExcelRange(owner
                                                                                    , executionOptions
                                                                                    , cubeLabel
                                                                                   );
                                        }
                                        else
                                        {
                                            activeTopLeftCellRange = targetRange;
                                        }
                                    }
                                    else
                                    {
                                        // This exception is raised inside the try block, so unlike
                                        // the argument checks at the top it passes through the
                                        // catch annotation.
                                        throw new DraritixSystemException(owner
                                                                         , executionOptions
                                                                         , "itgenuty373"
                                                                         , "Cannot retrieve active workbook."
                                                                         );
                                    }

                                    // The proposed range name is "Data" followed by the translated
                                    // label, so a label translating to "Sales" gives the candidate
                                    // "DataSales" before GetValidRangeNameForLabel adjusts it.
                                    var rangeName = GetValidRangeNameForLabel(owner
                                                                             , executionOptions
                                                                             , $"{"Data"}{Basics.Helpers.Translations.GetTranslation(owner, executionOptions, buildingBlockLabel)}"
                                                                              );

                                    // The form starts with the computed range and proposed name,
                                    // and the user may change both before confirming.
                                    using (RangeSelectionForm rangeSelectionForm = new RangeSelectionForm(owner
                                                                                                        , executionOptions
                                                                                                        , expressionObject
                                                                                                        , buildingBlockLabel
                                                                                                        , activeTopLeftCellRange
                                                                                                        , rangeName
                                                                                                         ))
                                    {


                                        // Cancelling here only writes trace itgenuct281, and
                                        // nothing is written to the workbook.
                                        if (rangeSelectionForm.ShowDialog() == DialogResult.OK)
                                        {
                                            // A confirmed dialog without a resolvable range raises
                                            // ValidationException itgenuty411, whose hint asks the
                                            // user to check that the range lies within the current
                                            // worksheet.
                                            if (rangeSelectionForm.TargetRange != null)
                                            {
                                                // The name the user typed is passed through
                                                // GetValidRangeNameForLabel again, because the
                                                // default proposed earlier may have been edited.
                                                var targetRangeName = Current.GetValidRangeNameForLabel(owner
                                                                                         , executionOptions
                                                                                         , rangeSelectionForm.TargetRangeName
                                                                                          );
                                                
                                                // The final query asks for the chosen columns by
                                                // their entity fields' FullyUniqueName values, in
                                                // the order the form returns them.
                                                var fields = selectedColumns.Select(i => i.EntityField.FullyUniqueName)
                                                                            .ToArray();

                                                string orderBys;

                                                // Sort columns set in the column dialog take
                                                // precedence, and the expression's own ObjectSorting
                                                // is used only when none were set.
                                                if (sortingExpressions.Length > 0)
                                                {
                                                    // Each sort column becomes its Name, a space, and
                                                    // the text ConvertSortDirectionToString returns; the
                                                    // parts are joined with ", " and the whole string is
                                                    // then lowercased, column names included.
                                                    orderBys = StringifyFormat.JoinNull(", ", sortingExpressions.Select(i => i.Name + " " + Current.ConvertSortDirectionToString(owner
                                                                                                                                                                               , executionOptions
                                                                                                                                                                               , i.Sorting
                                                                                                                                                                                )
                                                                                                                   )
                                                                           )
                                                                     .ToLower();
                                                }
                                                else
                                                {
                                                    // The fallback sorting is passed as stored, without
                                                    // lowercasing.
                                                    orderBys = expressionObject.ObjectSorting;
                                                }

                                                // Unlike the preview query, this one uses only the
                                                // chosen fields, the resolved order clause and the
                                                // user's MaximumRowsToRetrieve, while keeping the
                                                // expression's filters.
                                                var queryCommandFull = Current.GetQueryForBusinessObject(owner
                                                                                                , executionOptions
                                                                                                , objectNameFull
                                                                                                , fields
                                                                                                , expressionObject.ObjectFilters
                                                                                                , orderBys
                                                                                                , rangeSelectionForm.MaximumRowsToRetrieve
                                                                                                , false
                                                                                                 );


                                                // The form's FillCellsUsingArrayFormula flag chooses
                                                // between two insertion calls; only this branch also
                                                // passes the selected columns and the two "exceeds
                                                // expected rows/columns" error settings.
                                                if (rangeSelectionForm.FillCellsUsingArrayFormula) {
                                                    InsertQueryInTargetExpected(owner
                                                                              , executionOptions
                                                                              , workbook
                                                                              , queryCommandFull
                                                                              , selectedColumns
                                                                              , rangeSelectionForm.TargetRange
                                                                              , targetRangeName
                                                                              , rangeSelectionForm.IncludeColumnHeaders
                                                                              , rangeSelectionForm.ErrorExceedsExpectedRows
                                                                              , rangeSelectionForm.ErrorExceedsExpectedColumns
                                                                              , rangeSelectionForm.FormatData
                                                                              , rangeSelectionForm.MaximumRowsToRetrieve
                                                                                 );
                                                } else {
                                                    // This branch receives the same query, range, name,
                                                    // header, format and row-limit options but no column
                                                    // list and no exceeds settings.
                                                    InsertQueryInTarget(owner
                                                                      , executionOptions
                                                                      , workbook
                                                                      , queryCommandFull
                                                                      , rangeSelectionForm.TargetRange
                                                                      , targetRangeName
                                                                      , rangeSelectionForm.IncludeColumnHeaders
                                                                      , rangeSelectionForm.FormatData
                                                                      , rangeSelectionForm.MaximumRowsToRetrieve
                                                                       );
                                                }

                                                // The pivot step runs after the data is inserted,
                                                // and only if the user asked for it in the range
                                                // dialog.
                                                if (rangeSelectionForm.IncludePivotTable)
                                                {
                                                  // Cancelling the pivot options dialog skips the
                                                  // pivot and leaves the inserted data in place.
                                                  using (PivotTableOptionsForm pivotTableOptionsForm = new PivotTableOptionsForm(owner
                                                                                                                               , executionOptions))

                                                  {
                                                      if (pivotTableOptionsForm.ShowDialog() == DialogResult.OK)
                                                      {
                                                          // The pivot name follows the same pattern as the
                                                          // data name, with "Pivot" in front of the translated
                                                          // label.
                                                          var pivotRangeName = GetValidRangeNameForLabel(owner
                                                                                                        , executionOptions
                                                                                                        , 
                                                                         $"{"Pivot"}{Basics.Helpers.Translations.GetTranslation(owner, executionOptions, buildingBlockLabel)}"
                                                                                                        );

                                                          // The pivot is built from the preview result set and
                                                          // the computed range, not from the second query or
                                                          // the range confirmed in the form; UseExistingSheet
                                                          // comes from the options dialog.
                                                          InsertDataInPivot(owner
                                                                           , executionOptions
                                                                           , workbook
                                                                           , oResultSet
                                                                           , activeTopLeftCellRange
                                                                           , pivotRangeName
                                                                           , pivotTableOptionsForm.UseExistingSheet
                                                                            );
                                                      }
                                                  }
                                                }
                                            }
                                            else
                                            {
                                                // Translated message and hint texts are passed so
                                                // the user sees why no range could be determined.
                                                throw new ValidationException(owner
                                                                            , executionOptions
                                                                            , "itgenuty411"
                                                                            , DataContext.Current.Translations.fenladex_cannot_determine_range_matrix_formula
                                                                            , DataContext.Current.Translations.fenladex_verify_range_provided_is_within_boundaries_of_current_worksheet
                                                                             );
                                            }
                                        }
                                        else
                                        {
                                            // Trace only, and the method returns normally.
                                            DraritixTrace.WriteLine(owner
                                                                    , executionOptions
                                                                    , "User canceled range selection to use for matrix formula."
                                                                    , "itgenuct281"
                                                                     );
                                        }
                                    }
                                }
                                else
                                {
                                    // The full object name is attached so the message can name the
                                    // object whose columns were missing.
                                    throw new ValidationException(owner
                                                                , executionOptions
                                                                , "itgenuty362"
                                                                , DataContext.Current.Translations.fenladex_cannot_determine_columns_used_in_matrix_formula
                                                                , DataContext.Current.Translations.fenladex_please_check_data_want_to_use_in_matrix_formula
                                                                , null
                                                                , objectNameFull
                                                                 );
                                }
                            }
                            else
                            {
                                // The trace includes the full object name, alias suffix included,
                                // so a cancelled selection can be traced back to its object.
                                DraritixTrace.WriteLine(owner
                                                        , executionOptions
                                                        , "User canceled selection of columns to use in the matrix formula for " + objectNameFull + "."
                                                        , "itgenuct282"
                                                         );
                            }

                            #endregion
                        }
                    }
                    else
                    {
                        // The same full object name is attached when the preview returned no rows
                        // or no fields.
                        throw new ValidationException(owner
                                                    , executionOptions
                                                    , "itgenuty374"
                                                    , DataContext.Current.Translations.fenladex_uty374_msg
                                                    , DataContext.Current.Translations.fenladex_uty374_hint
                                                    , null
                                                    , objectNameFull
                                                     );
                    }
                }
            } catch (Exception e) {
                // Every exception from the try block, including the validation exceptions thrown
                // above, gets its inputs attached under fixed keys; expressionObject is known to
                // be non-null here because it was checked before the try.
                e.Data.AddOrKeepUntyped(owner
                                      , executionOptions 
                                      , "draritix-control-assign-array-formula-object-name"
                                      , expressionObject.ObjectNameEscaped
                                       );
                // Can be null when the failure happened before the full name was assigned.
                e.Data.AddOrKeepUntyped(owner
                                      , executionOptions 
                                      , "draritix-control-assign-array-formula-full-object-name"
                                      , objectNameFull
                                       );
                // Fields, filters and sorting recorded here are the expression's originals, not
                // the columns or order chosen in the dialogs.
                e.Data.AddOrKeepUntyped(owner
                                      , executionOptions 
                                      , "draritix-control-assign-array-formula-object-fields"
                                      , expressionObject.ObjectFields
                                       );
                e.Data.AddOrKeepUntyped(owner
                                      , executionOptions 
                                      , "draritix-control-assign-array-formula-object-filter"
                                      , expressionObject.ObjectFilters
                                       );
                e.Data.AddOrKeepUntyped(owner
                                      , executionOptions 
                                      , "draritix-control-assign-array-formula-object-sorting"
                                      , expressionObject.ObjectSorting
                                       );
                // Records the raw comma-separated default column list as it was before splitting.
                e.Data.AddOrKeepUntyped(owner
                                      , executionOptions 
                                      , "draritix-control-assign-array-formula-default-visible-columns"
                                      , expressionObject.DefaultVisibleColumns
                                       );
                // The building block label is recorded as passed in, untranslated.
                e.Data.AddOrKeepUntyped(owner
                                      , executionOptions 
                                      , "draritix-control-assign-array-formula-label"
                                      , buildingBlockLabel
                                       );

                // The catch does not rethrow, so whether the caller sees a failure depends on
                // HandleUnexpectedException.
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
            }
        }

        #endregion
  }
}
