/*
 * Deletes the grid's selected entities after a yes/no confirmation and then reloads the list. It
 * also supplies group and sort selectors for reporting menu trees, raises the title-change event,
 * and repeats a content refresh until no refetch is requested. The nested handler classes hold
 * their state in public fields, which the creator must fill before it attaches their methods as
 * event handlers. Three of them reload the owner when a form closes with OK. Exceptions from
 * deletion and from those close handlers go to the application's unexpected-exception handler and
 * do not propagate.
 */
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.Diagnostics;
using System.Threading;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Data.Provider;
using Draritix.Producer.Data;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Draritix.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
{
   public abstract partial class ListBase<C, E, F, EF, R>
     : AdvancedControl
     , IDataSourceCollection<C, E, F, EF, R>, IDocument, IListBase, IGenericUIComponent
     where C : EntityCollectionBase<E>
     where E : EntityBase
     where F : FactoryBase<E, C, EF, R>, new()
     where EF : Draritix.Data.EntityFieldCollection
     where R : Draritix.Data.RelationCollection
   {
      #region Deletion

      /// <summary>
      /// Handles the deletion action for the grid.
      /// </summary>
      /// <param name="sender">The object calling this procedure.</param>
      /// <param name="e">The custom event arguments.</param>
      private void DeleteSelectedRows(object sender, EventArgs e)
      {
         // The try covers the prompt, every Delete call and the refresh. If any of them fails, the
         // error is reported through HandleUnexpectedException and the grid is not refreshed.
         try
         {
            // With a null or empty selection the method returns silently, without showing a
            // prompt.
            if (null != SelectedRows)
            {
               if (SelectedRows.Count > 0)
               {
                  // If three rows are selected, the plural text is formatted with 3. A single row
                  // uses the singular text, which takes no count.
                  string confirmMessage =
                      SelectedRows.Count > 1
                      ? String.Format(DataContext.Current.Translations.fenladex_confirm_delete_rows, SelectedRows.Count)
                      : DataContext.Current.Translations.fenladex_confirm_delete_row;

                  // The default button is Button2, which is No, so pressing Enter cancels the
                  // deletion.
                  DialogResult result =
                      MessageBox.Show(
                        confirmMessage,
                        UtilityBase.Current.ApplicationName,
                         MessageBoxButtons.YesNo,
                         MessageBoxIcon.Question,
                         MessageBoxDefaultButton.Button2
                            );

                  if (DialogResult.Yes == result)
                  {
                     // Delete is called on each selected entity in turn. If one call throws, the
                     // entities before it have already been deleted and the refresh below is
                     // skipped.
                     foreach (E entity
                        in SelectedRows)
                     {
                        entity.Delete();
                     }

                     // The list is reloaded once, after the whole loop, so the deleted rows leave
                     // the grid together.
                     RefreshContent();
                  }
               }
            }
         }
         catch (Exception ex)
         {
            UtilityBase.Current
               .HandleUnexpectedException(
                   ex,
                   false
                  );
         }
      }

      #endregion

      #region Grouped Value Sort

      /// <summary>
      /// Value to show when grouping.
      /// </summary>
      /// <param name="n">Value for the group.</param>
      /// <returns>String to show in header row.</returns>
      private static string GetMenuGroup(Tree<string, ReportingMenuItem> n)
      {
         // Returns the group text of the node's menu item, which is used as the grouping key.
         return n.Value.Group;
      }

      /// <summary>
      /// Sorting value for specific group.
      /// </summary>
      /// <param name="n">Value for the group.</param>
      /// <returns>Value to use to sort the group.</returns>
      private static decimal GetSortingOrder(Tree<string, ReportingMenuItem> n)
      {
         // Returns the menu item's decimal sorting order, which is used as the sort key within a
         // group.
         return n.Value.SortingOrder;
      }

      #endregion

      #region Events

      /// <summary>
      /// Notifies that the collection has been refreshed and the title should be changed
      /// to reflect the updated row count.
      /// </summary>
      private void RaiseTitleChanged()
      {
         // Notifies by triggering the event.
         //
         titleChangedHandler(
             this,
             new TitleChangedEventArgs(this)
             );
      }

      /// <summary>
      /// This method blocks its calling thread for 200 ms. It does so only when the document
      /// manager implements ISummaryBase, and it reads RowCount purely for the side effect of that
      /// read; the value is discarded.
      /// </summary>
      private void RefreshRowCountDelayed()
      {
         ISummaryBase summaryBase =
             documentManager as ISummaryBase;

         if (summaryBase != null)
         {
            // 200 is a compromise. 50 and 1000 are too fast and too slow, respectively.
            Thread.Sleep(200);

            // The control may have been disposed while the thread was sleeping, so the count is
            // not read in that case.
            if (!IsDisposed)
            {
               // Retrieve the count. The generated summary class has this trigger
               // it is computation.
               //
               int value = RowCount;
            }
         }
      }
      #endregion

      #region prepare

      /// <summary>
      /// Refreshes the content until no refetch is requested anymore.
      /// </summary>
      private void RefreshUntilStable()
      {
         // needsRefetch is cleared at the start of each pass. Another pass therefore happens only
         // if the flag is set again while RefreshContent runs.
         do
         {
            needsRefetch = false;

            // IsRefreshing is true only for the duration of the RefreshContent call inside each
            // pass.
            IsRefreshing = true;
            RefreshContent();
            IsRefreshing = false;

            if (needsRefetch)
            {
               // Traces a timestamp and the control's Name for each pass that will be repeated.
               Trace.WriteLine(
                  String.Format(
                     "{0:yyyy-MM-dd HH:mm:ss} UI '{1}': refetching unchanged schema.",
                     DateTime.Now,
                     Name
                  ));
            }
         }
         while (needsRefetch);
      }
      #endregion

      #region Handlers

      /// <summary>
      /// Opens the audit form for the selected row.
      /// </summary>
      private sealed class AuditFormOpener
      {
         /// <summary>
         /// The three fields must be set before OpenAuditForm is attached; the method reads the
         /// selected row, factory and enable flags from the owner at the moment it is called.
         /// </summary>
         public bool allowEdit;
         public bool allowView;
         public ListBase<C, E, F, EF, R> owner;

         public void OpenAuditForm(object sender, EventArgs e)
         {
            // A new modeless audit form is created on each call. Show returns at once and nothing
            // is refreshed when the form closes.
            AuditForm auditForm = new AuditForm();

            auditForm.SetDataSource(
               owner.SelectedRow,
               owner.Factory,
               owner.function,
               allowView,
               allowEdit,
               owner.EnableAdd,
               owner.EnableEdit,
               owner.EnableDelete
               );

            auditForm.Show();
         }
      }

      /// <summary>
      /// Adjusts the filter drop down of a column.
      /// </summary>
      private sealed class ColumnContext
      {
         public AuditFormOpener auditOpener;
         /// <summary>
         /// The column definition whose Key decides which grid column this handler adjusts.
         /// </summary>
         public ColumnDefinition columnDefinition;

         public void HandleBeforeRowFilterDropDown(object sender1, BeforeRowFilterDropDownEventArgs e1)
         {
            // The handler only acts when the dropped-down column's key matches its definition, so
            // other columns pass through unchanged.
            if (string.Equals(columnDefinition.Key, e1.Column.Key))
            {
               if (!string.IsNullOrEmpty(columnDefinition.GroupedValueSortSeperator))
               {
                  // The grouped values are computed on the first drop-down and cached in the
                  // column's Tag. Later drop-downs reuse the cache, so values added afterwards do
                  // not show up until Tag is cleared.
                  if (e1.Column.Tag == null)
                  {
                     e1.Column.Tag =
                        UltraGridExtensionMethods.groupedValueSort_ColumnFilter(
                           columnDefinition,
                           e1.Column,
                           new GroupedValueSortEventArgs(e1.ValueList, columnDefinition.GroupedValueSortSeperator)
                           );
                  }

                  Dictionary<string, string> groupedValues =
                     e1.Column.Tag as Dictionary<string, string>;

                  // Removes every item after index 2 and keeps the first three. With 10 items,
                  // indexes 9 down to 3 are removed, leaving 0 to 2. Going backwards keeps the
                  // indexes still to be visited valid.
                  for (int index = e1.ValueList.ValueListItems.Count - 1; index > 2; index -= 1)
                  {
                     e1.ValueList.ValueListItems.RemoveAt(index);
                  }

                  if (groupedValues != null)
                  {
                     // Inserting from position 3 places the grouped keys right after the three
                     // kept items, in the dictionary's enumeration order.
                     int position = 3;

                     foreach (KeyValuePair<string, string> groupedValue in groupedValues)
                     {
                        // Each entry filters the column by equality with the grouped key and uses
                        // that key as its display text.
                        FilterCondition condition =
                           new FilterCondition(
                              e1.Column.Band.Columns[e1.Column.Key],
                              FilterComparisionOperator.Equals,
                              groupedValue.Key
                              );

                        e1.ValueList.ValueListItems.Insert(position, condition, groupedValue.Key);

                        position += 1;
                     }
                  }
               }
               else if (e1.Column.DataType == typeof(bool))
               {
                  foreach (Infragistics.Win.ValueListItem item in e1.ValueList.ValueListItems)
                  {
                     if (item.DisplayText == bool.FalseString)
                     {
                        item.DisplayText = DataContext.Current.Translations.fenladex_no;
                     }
                     else if (item.DisplayText == bool.TrueString)
                     {
                        item.DisplayText = DataContext.Current.Translations.fenladex_yes;
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// Refreshes the content after the form has been closed with OK.
      /// </summary>
      private sealed class AddFormHandler
      {
         /// <summary>
         /// form must be the form whose FormClosed event this handler is attached to, because its
         /// DialogResult decides whether the owner reloads.
         /// </summary>
         public Form form;
         public ListBase<C, E, F, EF, R> owner;

         public void RefreshOnFormClosed(object sender1, FormClosedEventArgs e1)
         {
            try
            {
               // Only an OK result reloads the list; a cancel or any other close leaves the grid
               // as it is.
               if (form.DialogResult == DialogResult.OK)
               {
                  owner.RefreshContent();
               }
            }
            catch (Exception ex)
            {
               UtilityBase.Current
                  .HandleUnexpectedException(
                      ex,
                      false
                     );
            }
         }
      }

      /// <summary>
      /// Refreshes the content after the list form has been closed with OK.
      /// </summary>
      private sealed class ListFormClosedRefresher
      {
         /// <summary>
         /// Same contract as AddFormHandler: form is the closed list form and owner is the list to
         /// reload.
         /// </summary>
         public Form form;
         public ListBase<C, E, F, EF, R> owner;

         public void RefreshOnListFormClosed(object sender1, FormClosedEventArgs e1)
         {
            try
            {
               // A failed reload is reported and does not propagate out of the FormClosed event.
               if (form.DialogResult == DialogResult.OK)
               {
                  owner.RefreshContent();
               }
            }
            catch (Exception ex)
            {
               UtilityBase.Current
                  .HandleUnexpectedException(
                      ex,
                      false
                     );
            }
         }
      }

      /// <summary>
      /// Refreshes the content after the dialog has been closed with OK.
      /// </summary>
      private sealed class DialogClosedRefresher
      {
         /// <summary>
         /// form is the closed dialog, and its DialogResult is checked after closing.
         /// </summary>
         public Form form;
         public ListBase<C, E, F, EF, R> owner;

         public void RefreshOnDialogClosed(object sender1, FormClosedEventArgs e1)
         {
            try
            {
               // Any result other than OK leaves the list untouched.
               if (form.DialogResult == DialogResult.OK)
               {
                  owner.RefreshContent();
               }
            }
            catch (Exception ex)
            {
               UtilityBase.Current
                  .HandleUnexpectedException(
                      ex,
                      false
                     );
            }
         }
      }

      /// <summary>
      /// Matches an element against a keyword.
      /// </summary>
      private sealed class KeywordEntry
      {
         /// <summary>
         /// The keyword that elements are compared with.
         /// </summary>
         public string keyword;

         public bool Matches(string element)
         {
            // The comparison is an exact, case-sensitive ordinal comparison. A null element throws
            // NullReferenceException, while a null keyword simply yields false.
            return element.Equals(keyword);
         }
      }

      /// <summary>
      /// Sets the text on the owner.
      /// </summary>
      private sealed class TextInvoker
      {
         public ListBase<C, E, F, EF, R> owner;
         public string text;

         /// <summary>
         /// Wraps the call in a parameterless void method, so the captured text can be passed
         /// through a delegate that takes no arguments.
         /// </summary>
         public void SetTextOnOwner()
         {
            owner.SetTextThreadSave(text);
         }
      }

      #endregion
   }
}
