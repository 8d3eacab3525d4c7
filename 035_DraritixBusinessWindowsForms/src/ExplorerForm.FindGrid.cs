/*
 * Builds a read-only results grid inside the explorer form and drives it through its events. The
 * grid shows find results, with one visible reference column whose cells carry a thumbnail.
 * InitializeGridComponent creates a formatted tooltip and an unbound data source, turns
 * _transformColumns into display column definitions, adds one data-source column per definition
 * and sets up the matching grid column. After that the event handlers take over: layout setup
 * turns editing off, row setup colours and decorates each row, mouse enter and leave show or hide
 * a score tooltip, and double-click passes the row's FindResult to
 * Utility.Current.ProcessFindResult. Each event handler sends any exception to
 * ApplicationErrorHelper instead of letting it escape the event.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;
using Draritix.Basics;
using static Draritix.Basics.Helpers;
using Draritix.Business.Data;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Properties;
using Infragistics.Shared;
using Infragistics.Win;
using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolTip;
using ToolTip = Infragistics.Win.ToolTip;

namespace Draritix.Business.Windows.Forms
{
   public partial class ExplorerForm : AdvancedForm, IDocumentManager
   {
      private void InitializeGridComponent()
      {
         UltraToolTipManager ultraToolTipManager1 = new UltraToolTipManager();
         ultraToolTipManager1.ContainingControl = this;
         // The form-owned tooltip is kept in a field because the mouse handlers below reuse this
         // one instance for every row.
         this.toolTip = new Infragistics.Win.ToolTip(this);
         this.ultraDataSource = new UltraDataSource();
         // toolTip
         this.toolTip.ToolTipTextStyle = Infragistics.Win.ToolTipTextStyle.Formatted;
         // Formatted text style is what lets the mouse-over handler use b and br markup in the
         // tooltip text.
         this.toolTip.DisplayStyle = Infragistics.Win.ToolTipDisplayStyle.Office2007;

         #region UltraGrid configuration

         // One band with no grouping, filtering, column sizing or column selection. A cell click
         // selects the whole row, extended selection allows several rows, and header clicks sort
         // on more than one column.
         gridFind.DisplayLayout.Appearance.ImageVAlign = VAlign.Top;
         gridFind.DisplayLayout.AutoFitStyle = AutoFitStyle.ExtendLastColumn;
         gridFind.DisplayLayout.CaptionVisible = DefaultableBoolean.False;
         gridFind.DisplayLayout.UseFixedHeaders = false;
         gridFind.DisplayLayout.ViewStyle = ViewStyle.SingleBand;
         gridFind.DisplayLayout.ViewStyleBand = ViewStyleBand.OutlookGroupBy;
         gridFind.DisplayLayout.ScrollStyle = ScrollStyle.Immediate;
         gridFind.DisplayLayout.ScrollBounds = ScrollBounds.ScrollToLastItem;
         gridFind.DisplayLayout.Override.AllowMultiCellOperations = AllowMultiCellOperation.All;
         gridFind.DisplayLayout.Override.AllowColSizing = AllowColSizing.None;
         gridFind.DisplayLayout.Override.AllowRowFiltering = DefaultableBoolean.False;
         gridFind.DisplayLayout.Override.AllowRowSummaries = AllowRowSummaries.True;
         gridFind.DisplayLayout.Override.AllowGroupBy = DefaultableBoolean.False;
         gridFind.DisplayLayout.Override.CellClickAction = CellClickAction.RowSelect;
         gridFind.DisplayLayout.Override.HeaderClickAction = HeaderClickAction.SortMulti;
         gridFind.DisplayLayout.Override.SelectTypeCol = SelectType.None;
         gridFind.DisplayLayout.Override.SelectTypeRow = SelectType.Extended;
         gridFind.DisplayLayout.Override.TipStyleCell = TipStyle.Show;
         // With AutoFixed row sizing, rows take the explicit heights that ugFind_InitializeRow
         // assigns.
         gridFind.DisplayLayout.Bands[0].Override.RowSizing = RowSizing.AutoFixed;
         gridFind.DisplayLayout.LoadStyle = LoadStyle.LoadOnDemand;

         #endregion

         // Each subscription is handed to RegisterEventHandler as an add and a remove lambda.
         // InitializeLayout is attached before the DataSource assignment because binding is what
         // raises that event.
         this.RegisterEventHandler(() => this.gridFind.InitializeLayout += ugFind_InitializeLayout,
                                   () => this.gridFind.InitializeLayout -= ugFind_InitializeLayout);
         this.Controls.Add(gridFind);

         #region UltraGrid datasource

         // Suspends grid painting while the schema below is rebuilt.
         this.gridFind.BeginUpdate();

         gridFind.DataSource = ultraDataSource;

         // Clearing first means a repeated call rebuilds the columns instead of adding duplicate
         // keys.
         ultraDataSource.Band.Columns.Clear();

         // Determine which columns will be used to searching and if required add custom routines
         DisplayColumnDefinitionCollection displayColumnDefinitions = new DisplayColumnDefinitionCollection();

         string labelName;


         // Each entry's key becomes the column key and, except for ReferenceNaturalKey, its label
         // too. The entry's value is handed to the definition unchanged.
         foreach (KeyValuePair<string, string> kvp in _transformColumns)
         {
            if (kvp.Key == "ReferenceNaturalKey")
            {
               // This label is a resource token that GetTranslationOfKey resolves further down. A
               // key such as "Name" instead keeps "Name" as its label, and that label goes through
               // the same translation.
               labelName = "{res:fenladex_results}";
            }
            else
            {
               labelName = kvp.Key;
            }

            displayColumnDefinitions.Add(owner,
                                         executionOptions,
                                         null,
                                         kvp.Key,
                                         labelName,
                                         kvp.Value,
                                         null,
                                         ColumnOptions.None,
                                         null,
                                         null,
                                         true,
                                         true,
                                         true,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null,
                                         null
                                        );
         }

         // Every definition consumes a position, hidden ones included, so header order follows the
         // iteration order of displayColumnDefinitions. For example, three definitions get
         // positions 0, 1 and 2.
         int visiblePosition = 0;

         foreach (KeyValuePair<string, DisplayColumnDefinition> kvp in displayColumnDefinitions)
         {
            DisplayColumnDefinition definition = kvp.Value;

            Type firstEqualityType = null;

            // A column type is derived from the display control only when the definition has no
            // DatabaseColumn. Otherwise firstEqualityType stays null and the column is added
            // without a type.
            if (definition.DatabaseColumn == null)
            {
               firstEqualityType = DisplayControlUtility.DetermineFieldType(owner,
                                                                            executionOptions,
                                                                            null,
                                                                            definition.DisplayControl
                                                                           );
            }
            else
            {
               firstEqualityType = null;
            }

            if (firstEqualityType != null)
            {
               ultraDataSource.Band.Columns.Add(definition.Key, firstEqualityType);
            }
            else
            {
               ultraDataSource.Band.Columns.Add(definition.Key);
            }

            string field = definition.Key;

            // The lookup by key works because the data source is already bound to the grid, so
            // each band column added above appears under the same key.
            UltraGridColumn column = gridFind.DisplayLayout.Bands[0].Columns[field];

            column.Header.VisiblePosition = visiblePosition;
            // ActivateOnly lets a cell take focus but never enter edit mode.
            column.CellActivation = Activation.ActivateOnly;
            // The definition is kept in the column's Tag so code holding only the column can reach
            // it.
            column.Tag = definition;

            // An empty label gives an empty caption; any other label is passed through the
            // translator.
            if (string.IsNullOrEmpty(definition.Label))
            {
               column.Header.Caption = string.Empty;
            }
            else
            {
               column.Header.Caption = ((ITranslator)DataContext.Current.Translations).GetTranslationOfKey(owner, executionOptions, definition.Label);
            }

            // Multiline, untrimmed, top-aligned text wraps inside the taller rows that
            // ugFind_InitializeRow sets.
            column.CellMultiLine             = DefaultableBoolean.True;
            column.CellAppearance.TextTrimming = TextTrimming.None;
            column.CellAppearance.TextVAlign = VAlign.Top;

            // Only ReferenceNaturalKey is shown. ugFind_InitializeRow still reads the hidden
            // Active, ImageUrl and Image cells, so those keys are expected among the columns.
            if (field == "ReferenceNaturalKey")
            {
               column.Hidden = false;
            }
            else
            {
               column.Hidden = true;
            }

            visiblePosition++;
         }

         gridFind.DisplayLayout.Override.RowSelectorNumberStyle = RowSelectorNumberStyle.RowIndex;

         #endregion

         #region Event handlers on grid

         // These handlers are wired after the columns exist, so row and mouse events find the
         // keyed cells they read.
         this.RegisterEventHandler(() => gridFind.DoubleClickRow += ugFind_DoubleClickRow,
                                   () => gridFind.DoubleClickRow -= ugFind_DoubleClickRow);

         this.RegisterEventHandler(() => gridFind.MouseEnterElement += ugFind_MouseOverElement,
                                   () => gridFind.MouseEnterElement -= ugFind_MouseOverElement);

         this.RegisterEventHandler(() => gridFind.MouseLeaveElement += ugFind_MouseLeaveElement,
                                   () => gridFind.MouseLeaveElement -= ugFind_MouseLeaveElement);

         this.RegisterEventHandler(() => gridFind.InitializeRow += ugFind_InitializeRow,
                                   () => gridFind.InitializeRow -= ugFind_InitializeRow);

         #endregion
      }

      /// <summary>
      /// Turns off adding, updating and deleting on both the grid and the data source, so the
      /// results can't be changed from the UI. The row selector is narrowed to one pixel.
      /// </summary>
      private void ugFind_InitializeLayout(object sender, InitializeLayoutEventArgs e)
      {
         try
         {
            #region Allow operations on grid

            gridFind.DisplayLayout.Override.AllowAddNew = AllowAddNew.No;
            gridFind.DisplayLayout.Override.AllowUpdate = DefaultableBoolean.False;
            gridFind.DisplayLayout.Override.AllowDelete = DefaultableBoolean.False;

            ultraDataSource.AllowAdd    = false;
            ultraDataSource.AllowDelete = false;

            #endregion

            gridFind.DisplayLayout.Override.RowSelectorWidth = 1;
         }
         catch (Exception ex1)
         {
            ApplicationErrorHelper.HandleUnexpectedException(owner,
                                                             executionOptions,
                                                             null,
                                                             ex1);
         }
      }

      /// <summary>
      /// Compares with ordinal string equality against id2.ToString(), so id2 must be non-null. For
      /// example, a key of "42" and an integer 42 give "42" == "42", so the method returns true.
      /// </summary>
      private static bool FindResultIdMatches(FindResult findResult, object id2)
      {
         if (findResult.ReferenceNaturalKey == id2.ToString())
         {
            return true;
         }

         return false;
      }

      private void ugFind_DoubleClickRow(object sender,
                                         DoubleClickRowEventArgs e)
      {
         try
         {
            // The wait cursor covers the processing call; the Default assignment after it runs
            // only if the call returns normally.
            System.Windows.Forms.Cursor.Current = Cursors.WaitCursor;

            // A hard cast, so a row whose ListObject is not a FindResult throws here and the
            // exception lands in the catch below.
            FindResult findResult = (FindResult) e.Row.ListObject;

            Utility.Current.ProcessFindResult(owner,
                                              executionOptions,
                                              findResult,
                                              true, true);

            System.Windows.Forms.Cursor.Current = Cursors.Default;
         }
         catch (Exception ex1)
         {
            ApplicationErrorHelper.HandleUnexpectedException(owner,
                                                             executionOptions,
                                                             null,
                                                             ex1);
         }
      }

      private void ugFind_MouseOverElement(object sender,
                                           UIElementEventArgs e)
      {
         try
         {
            // Walks up from the element under the mouse, such as cell text, to its row element.
            // Elements outside any row, such as headers, give null and show no tooltip.
            RowUIElement rowUIElement = e.Element.GetAncestor(typeof(RowUIElement)) as RowUIElement;

            if (rowUIElement != null)
            {
               FindResult findResult = rowUIElement.Row.ListObject as FindResult;

               if (findResult != null)
               {
                  // {1} is the translated colon separator and is used after both bold labels.
                  // Newlines in Explanation become br tags because formatted tooltip text ignores
                  // plain line breaks. For example, Weight 5 with Explanation "a\nb" ends in
                  // "5<br/><br/>…<br/>a<br/>b".
                  toolTip.ToolTipText = StringifyFormat.FormatSafe("<b>{0}{1}</b> {2}" +
                                                              "<br/><br/>" +
                                                              "<b>{3}{1}</b><br/>{4}",

                                                              DataContext.Current.Translations.fenladex_score,
                                                              DataContext.Current.Translations.fenladex_colon_as_separator,
                                                              findResult.Weight,
                                                              DataContext.Current.Translations.fenladex_explanation,
                                                              findResult.Explanation.Replace("\n", "<br/>")
                                                             );
                  // The chained assignment sets the left, right and top margins to 3 and leaves
                  // the bottom margin unchanged.
                  toolTip.LeftMargin = toolTip.RightMargin = toolTip.TopMargin = 3;
                  toolTip.Show();
               }
            }
         }
         catch (Exception ex1)
         {
            ApplicationErrorHelper.HandleUnexpectedException(owner,
                                                             executionOptions,
                                                             null,
                                                             ex1);
         }
      }

      private void ugFind_MouseLeaveElement(object sender,
                                            UIElementEventArgs e)
      {
         try
         {
            // Leaving any element, including moving between cells of the same row, hides a visible
            // tooltip. The next enter event shows it again.
            if (toolTip != null && toolTip.IsVisible)
            {
               toolTip.Hide();
            }
         }
         catch (Exception ex1)
         {
            ApplicationErrorHelper.HandleUnexpectedException(owner,
                                                             executionOptions,
                                                             null,
                                                             ex1);
         }
      }

      private void ugFind_InitializeRow(object sender,
                                        InitializeRowEventArgs e)
      {
         try
         {
            // Rows with no list object are left at their default appearance and height.
            if (e.Row.ListObject != null)
            {
               // This flag keeps its initial true value within the method, so each decorated row
               // ends up 33 high.
               bool bigIconVisible = true;

               UltraGridCell idCell = e.Row.Cells["ReferenceNaturalKey"];

               if (idCell != null)
               {
                  // A negative ListIndex skips only the colouring; the image is still assigned
                  // below.
                  long index = e.Row.ListIndex;

                  // ConvertToBoolean yields a nullable value, and a null result counts as active.
                  bool active = DataUtility.ConvertToBoolean(owner,
                                                             executionOptions,
                                                             e.Row.Cells["Active"]
                                                              .Value)
                                                              .GetValueOrDefault(true);

                  if (index >= 0)
                  {
                     if (active)
                     {
                        e.Row.CellAppearance.ForeColor = Color.Black;
                     }
                     else
                     {
                        e.Row.CellAppearance.ForeColor = Color.DarkGray;
                     }
                  }

                  // Both are hard casts, so a value of another type throws and the rest of this
                  // row's decoration is skipped.
                  string imageUrl = (string) e.Row.Cells["ImageUrl"].Value;
                  byte[] image    = (byte[]) e.Row.Cells["Image"].Value;

                  Image pictureBoxBackground;
                  // The URL wins over stored bytes, and the built-in placeholder is the last
                  // resort. For example, an empty URL with a zero-length array gives no_image.
                  if (!string.IsNullOrEmpty(imageUrl))
                  {
                     pictureBoxBackground = ImageUtility.GetImageFromUrl(owner,
                                                                         executionOptions,
                                                                         DataContext.Current,
                                                                         imageUrl);
                  }
                  else if (image != null && image.Length > 0)
                  {
                     pictureBoxBackground = Image.FromStream(new MemoryStream(image));
                  }
                  else
                  {
                     pictureBoxBackground = Resources.no_image;
                  }

                  // Every source image is resized to WindowsUIHelper.PictureBoxSize. A null result
                  // from the resize falls back to the placeholder just below.
                  pictureBoxBackground
                     = ImageUtility.GetResizedImage(owner,
                                                    executionOptions,
                                                    DataContext.Current.ConnectionManager,
                                                    pictureBoxBackground,
                                                    WindowsUIHelper.PictureBoxSize);

                  if (pictureBoxBackground == null)
                  {
                     pictureBoxBackground = Resources.no_image;
                  }

                  // For inactive rows, the thumbnail is replaced by the image
                  // CreateFinishedIconMedium builds from it, applied after resizing.
                  if (!active)
                  {
                     pictureBoxBackground = WindowsUIHelper.CreateFinishedIconMedium(owner,
                                                                                     executionOptions,
                                                                                     pictureBoxBackground, null);
                  }

                  idCell.Appearance.Image = pictureBoxBackground;
               }

               if (bigIconVisible)
               {
                  e.Row.Height = 33;
               }
               else
               {
                  e.Row.Height = 16;
               }
            }
         }
         catch (Exception ex1)
         {
            // Unlike the other handlers, this one uses the longer overload, passing the extra
            // arguments shown.
            ApplicationErrorHelper.HandleUnexpectedException(owner,
                                                             executionOptions,
                                                             null,
                                                             ex1,
                                                             false,
                                                             null,
                                                             false);
         }
      }

      protected override void Dispose(bool disposing)
      {
         // Only components is disposed here; the tooltip and data source fields are left for the base
         // class or container.
         if (disposing && components != null)
         {
            components.Dispose();
         }

         // The base disposal runs in every case, including when components is null or disposing is
         // false.
         base.Dispose(disposing);
      }
   }
}
