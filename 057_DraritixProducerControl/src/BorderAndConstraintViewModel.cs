/*
 * Binds an editing form to one block record: the constructor copies the block's six nullable
 * constraint limits and six border widths into dependency properties, and each property's change
 * callback writes the edited value back to the block as a long. It also fills four display strings
 * telling where the block and its facts area start and end, each built from a column name and a
 * row number, plus the name of the worksheet the block lies on. The point strings are rebuilt when
 * the block raises PropertyChanged for its start x or y, and some of them when the left, right,
 * top or bottom width is edited; a start z change refreshes the sheet name. Worksheet names are
 * read from the workbook once and cached for the life of the view model.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;
using Microsoft.Office.Interop.Excel;

namespace Draritix.Producer.Control
{
  /// <summary>
  /// Every dependency property below is registered with this type as owner, so the static change
  /// callbacks receive an instance of it as d; their as-casts only skip the work when that is not
  /// the case.
  /// </summary>
  public class BorderAndConstraintViewModel : ViewModelBase
  {
    /// <summary>
    /// The block whose values are shown and edited; the change callbacks write straight into it, so
    /// it has to be set before any property of this class is assigned.
    /// </summary>
    iea_blocks_v _block;
    /// <summary>
    /// Used only to name the block's worksheet; when it is null, CurrentWorkSheetName is never set.
    /// </summary>
    Workbook _workbook;
    /// <summary>
    /// Map from sheet index to sheet name, filled on the first GetSheetName call and reused
    /// afterwards, so sheets added or renamed later are not seen by this instance.
    /// </summary>
    Dictionary<long, string> _indexToSheet;

    /// <summary>
    /// The six constraint properties are nullable with a null default, so copying a null limit from
    /// the block causes no change and no callback, while a limit that is set does run the callback
    /// and is written back to the block.
    /// </summary>
    public static readonly DependencyProperty ConstraintMinXProperty =
      DependencyProperty.Register(
        "ConstraintMinX",
        typeof(decimal?),
        typeof(BorderAndConstraintViewModel),
        new PropertyMetadata(null, ConstraintMinXChangedCallback));

    public static readonly DependencyProperty ConstraintMinYProperty =
      DependencyProperty.Register(
        "ConstraintMinY",
        typeof(decimal?),
        typeof(BorderAndConstraintViewModel),
        new PropertyMetadata(null, ConstraintMinYChangedCallback));

    public static readonly DependencyProperty ConstraintMinZProperty =
      DependencyProperty.Register(
        "ConstraintMinZ",
        typeof(decimal?),
        typeof(BorderAndConstraintViewModel),
        new PropertyMetadata(null, ConstraintMinZChangedCallback));

    public static readonly DependencyProperty ConstraintMaxXProperty =
      DependencyProperty.Register(
        "ConstraintMaxX",
        typeof(decimal?),
        typeof(BorderAndConstraintViewModel),
        new PropertyMetadata(null, ConstraintMaxXChangedCallback));

    public static readonly DependencyProperty ConstraintMaxYProperty =
      DependencyProperty.Register(
        "ConstraintMaxY",
        typeof(decimal?),
        typeof(BorderAndConstraintViewModel),
        new PropertyMetadata(null, ConstraintMaxYChangedCallback));

    public static readonly DependencyProperty ConstraintMaxZProperty =
      DependencyProperty.Register(
        "ConstraintMaxZ",
        typeof(decimal?),
        typeof(BorderAndConstraintViewModel),
        new PropertyMetadata(null, ConstraintMaxZChangedCallback));

    /// <summary>
    /// Border widths are non-nullable decimals defaulting to zero; copying a zero width raises no
    /// callback, while any other left, right, top or bottom width runs its callback and with it a
    /// recomputation of the displayed points.
    /// </summary>
    public static readonly DependencyProperty BorderLeftProperty =
      DependencyProperty.Register(
        "BorderLeft",
        typeof(decimal),
        typeof(BorderAndConstraintViewModel),
        new PropertyMetadata(
          0.0m,
          BorderLeftChangedCallback));

    public static readonly DependencyProperty BorderRightProperty =
      DependencyProperty.Register(
        "BorderRight",
        typeof(decimal),
        typeof(BorderAndConstraintViewModel),
        new PropertyMetadata(
          0.0m,
          BorderRightChangedCallback));

    public static readonly DependencyProperty BorderTopProperty =
      DependencyProperty.Register(
        "BorderTop",
        typeof(decimal),
        typeof(BorderAndConstraintViewModel),
        new PropertyMetadata(
          0.0m,
          BorderTopChangedCallback));

    public static readonly DependencyProperty BorderBottomProperty =
      DependencyProperty.Register(
        "BorderBottom",
        typeof(decimal),
        typeof(BorderAndConstraintViewModel),
        new PropertyMetadata(
          0.0m,
          BorderBottomChangedCallback));

    public static readonly DependencyProperty BorderBehindProperty =
      DependencyProperty.Register(
        "BorderBehind",
        typeof(decimal),
        typeof(BorderAndConstraintViewModel),
        new PropertyMetadata(
          0.0m,
          BorderBehindChangedCallback));

    public static readonly DependencyProperty BorderFrontProperty =
      DependencyProperty.Register(
        "BorderFront",
        typeof(decimal),
        typeof(BorderAndConstraintViewModel),
        new PropertyMetadata(
          0.0m,
          BorderFrontChangedCallback));

    /// <summary>
    /// The four point strings and the sheet name have no callback: they are outputs, set only by
    /// the Update methods of this class.
    /// </summary>
    public static readonly DependencyProperty BorderStartPointProperty =
      DependencyProperty.Register(
        "BorderStartPoint",
        typeof(string),
        typeof(BorderAndConstraintViewModel));

    public static readonly DependencyProperty BorderEndPointProperty =
      DependencyProperty.Register(
        "BorderEndPoint",
        typeof(string),
        typeof(BorderAndConstraintViewModel));

    public static readonly DependencyProperty FactsStartPointProperty =
      DependencyProperty.Register(
        "FactsStartPoint",
        typeof(string),
        typeof(BorderAndConstraintViewModel));

    public static readonly DependencyProperty FactsEndPointProperty =
      DependencyProperty.Register(
        "FactsEndPoint",
        typeof(string),
        typeof(BorderAndConstraintViewModel));

    public static readonly DependencyProperty CurrentWorkSheetNameProperty =
      DependencyProperty.Register(
        "CurrentWorkSheetName",
        typeof(string),
        typeof(BorderAndConstraintViewModel));

    /// <summary>
    /// With a null block nothing is copied and no subscription is made, so all properties keep
    /// their registered defaults.
    /// </summary>
    public BorderAndConstraintViewModel(GlobalState owner, ExecutionOptions executionOptions, iea_blocks_v block, Workbook workbook, long minAllowedConstraintValueX, long maxAllowedConstraintValueX, long minAllowedConstraintValueY, long maxAllowedConstraintValueY) : base(owner, executionOptions)
    {
      // Assigned before the property assignments below, because those assignments can run change
      // callbacks that write into _block and, for borders, read it again.
      _block = block;
      _workbook = workbook;

      if (_block != null)
      {
        // The nullable block value is unwrapped and widened to decimal for the editor; null stays
        // null. A stored 5 becomes 5m, and the callback then writes Convert.ToInt64(5m) = 5 back,
        // so the round trip leaves the block unchanged.
        ConstraintMinX = _block.blk_constrain_min_x != null ? (decimal)(_block.blk_constrain_min_x.GetValueOrDefault()) : (decimal?)null;
        ConstraintMinY = _block.blk_constrain_min_y != null ? (decimal)(_block.blk_constrain_min_y.GetValueOrDefault()) : (decimal?)null;
        ConstraintMinZ = _block.blk_constrain_min_z != null ? (decimal)(_block.blk_constrain_min_z.GetValueOrDefault()) : (decimal?)null;

        ConstraintMaxX = _block.blk_constrain_max_x != null ? (decimal)(_block.blk_constrain_max_x.GetValueOrDefault()) : (decimal?)null;
        ConstraintMaxY = _block.blk_constrain_max_y != null ? (decimal)(_block.blk_constrain_max_y.GetValueOrDefault()) : (decimal?)null;
        ConstraintMaxZ = _block.blk_constrain_max_z != null ? (decimal)(_block.blk_constrain_max_z.GetValueOrDefault()) : (decimal?)null;

        // A non-zero width already triggers a callback that recomputes some points; the explicit
        // Update calls below still run for every non-null block, which covers widths that are
        // zero.
        BorderLeft = _block.blk_border_width_left;
        BorderRight = _block.blk_border_width_right;
        BorderTop = _block.blk_border_width_top;
        BorderBottom = _block.blk_border_width_bottom;
        BorderBehind = _block.blk_border_width_behind;
        BorderFront = _block.blk_border_width_front;

        // Subscribed only after the copies above, so the write-backs made by the constructor's own
        // callbacks happen before this handler is attached.
        _block.PropertyChanged += PropertyChanged;

        // Start point first, then end point, facts start and facts end; each of these methods
        // catches its own exceptions, so a failure in one still lets the others run.
        UpdateStartPoint(owner, executionOptions);
        UpdateBOttomRightPoint(owner, executionOptions);
        UpdateFactsStartPoint(owner, executionOptions);
        UpdateFactsEndPoint(owner, executionOptions);

        // Only the sheet lookup needs the workbook; the point strings are computed from the block
        // alone.
        if (_workbook != null)
        {
          UpdateCurrentWorkSheet(owner, executionOptions);
        }
      }
    }

    /// <summary>
    /// Reacts only to start-position changes of the block; the border and constraint fields written
    /// by this class's own callbacks fall through the switch, so edits made here do not loop back
    /// into recomputation.
    /// </summary>
    private void PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
      ExecutionOptions executionOptions = ExecutionOptions;

      switch (e.PropertyName)
      {
        // Moving the block horizontally or vertically changes every displayed point, so all four
        // strings are rebuilt in the same order as in the constructor.
        case "blk_start_position_x":
        case "blk_start_position_y":
          UpdateStartPoint(Owner, executionOptions);
          UpdateBOttomRightPoint(Owner, executionOptions);
          UpdateFactsStartPoint(Owner, executionOptions);
          UpdateFactsEndPoint(Owner, executionOptions);
          break;

        // The z coordinate selects the worksheet, so only the sheet name depends on it.
        case "blk_start_position_z":
          UpdateCurrentWorkSheet(Owner, executionOptions);
          break;
      }
    }

    /// <summary>
    /// Updates the 'theoretical' start point for the block.
    /// This may not be where data will actually be thanks to constraints in the layouting.
    /// </summary>
    /// <param name="owner">Session context.</param>
    /// <param name="executionOptions">Execution options.</param>
    private void UpdateStartPoint(GlobalState owner, ExecutionOptions executionOptions)
    {
      // A DraritixSystemException thrown below is caught by the catch at the end of this method.
      // In that case BorderStartPoint keeps its previous text.
      try
      {
        // Every path below either assigns a column-and-row text or the unknown text, or throws, so
        // this empty value is never published.
        String value = "";

        // A null layout flag counts as no layout yet. After layout the computed minimum corner is
        // shown; before it, the configured start position is shown instead.
        if (_block.blk_has_done_layout.GetValueOrDefault(false))
        {
          long? minX = _block.blk_current_min_x;
          long? minY = _block.blk_current_min_y;

          if (minX != null && minY != null)
          {
            // ConvertToInt32 yields int?, and subtracting one keeps null as null, so the null test
            // below also covers a failed conversion. GetColumnName receives x minus one here and
            // in every other point method: a stored x of 3 is passed as 2, and with minY 7 the
            // text is that column's name followed by 7.
            int? minColumn1 = DataUtility.ConvertToInt32(owner, executionOptions, minX) - 1;

            if (minColumn1 != null)
            {
              value = String.Format(
                "{0}{1}",
                Utility.Current.GetColumnName(owner, executionOptions, minColumn1.Value),
                minY);
            }
            else
            {
              throw new DraritixSystemException(
                 owner,
                  executionOptions,
                  "itgenbal001",
                  "Cannot determine where the block of the current worksheet will start.");
            }
          }
          else
          {
            // Either corner coordinate missing gives the translated unknown text rather than an
            // exception.
            value = DataContext.Current.Translations.fenladex_unknown;
          }
        }
        else
        {
          // Same conversion as in the layout branch, but taken from the block's start position; a
          // start that is not set yet is shown as unknown.
          long? x = _block.blk_start_position_x != null ? _block.blk_start_position_x.GetValueOrDefault() : (long?)null;
          long? y = _block.blk_start_position_y != null ? _block.blk_start_position_y.GetValueOrDefault() : (long?)null;

          if (x != null && y != null)
          {
            int? minColumn1 = DataUtility.ConvertToInt32(owner, executionOptions, x) - 1;

            if (minColumn1 != null)
            {
              value = String.Format(
                "{0}{1}",
                Utility.Current.GetColumnName(owner, executionOptions, minColumn1.Value),
                y);
            }
            else
            {
              throw new DraritixSystemException(
                 owner,
                executionOptions,
                  "itgenbal001",
                  "Cannot determine where the block of the current worksheet will start.");
            }
          }
          else
          {
            value = DataContext.Current.Translations.fenladex_unknown;
          }
        }

        BorderStartPoint = value;
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, ex);
      }
    }

    /// <summary>
    /// Updates the 'theoretical' end point for the block.
    /// This may not be where data will actually be thanks to constraints in the layouting.
    /// </summary>
    /// <param name="owner">Session context.</param>
    /// <param name="executionOptions">Execution options.</param>
    private void UpdateBOttomRightPoint(GlobalState owner, ExecutionOptions executionOptions)
    {
      try
      {
        String value = "";

        // No end position is read before layout, so until then the end point is the unknown text;
        // the border callbacks call this method too, but its text only changes once
        // blk_current_max_x and blk_current_max_y hold values.
        if (_block.blk_has_done_layout.GetValueOrDefault(false))
        {
          long? maxX = _block.blk_current_max_x;
          long? maxY = _block.blk_current_max_y;

          if (maxX != null && maxY != null)
          {
            // Same column rule as the start point: a current max x of 10 is passed to
            // GetColumnName as 9, and the row is maxY unchanged.
            int? maxColumn1 = DataUtility.ConvertToInt32(owner, executionOptions, maxX) - 1;

            if (maxColumn1 != null)
            {
              value = String.Format(
                "{0}{1}",
                Utility.Current.GetColumnName(owner, executionOptions, maxColumn1.Value),
                maxY);
            }
            else
            {
              throw new DraritixSystemException(
                 owner,
                 executionOptions,
                  "itgenbal002",
                  "Cannot determine where the block of the current worksheet will end.");
            }
          }
          else
          {
            value = DataContext.Current.Translations.fenladex_unknown;
          }
        }
        else
        {
          value = DataContext.Current.Translations.fenladex_unknown;
        }

        BorderEndPoint = value;
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, ex);
      }
    }

    /// <summary>
    /// Updates the 'actual' start point for the facts by taking the constrain and border with into account.
    /// </summary>
    /// <param name="owner">Session context.</param>
    /// <param name="executionOptions">Execution options.</param>
    private void UpdateFactsStartPoint(GlobalState owner, ExecutionOptions executionOptions)
    {
      try
      {
        // Read from the dependency properties rather than the block, so the pre-layout branch uses
        // the values just edited; they come from non-nullable properties, so the nullable copies
        // are never null here.
        decimal? borderWidthLeft = (decimal?)BorderLeft;
        decimal? borderWidthTop = (decimal?)BorderTop;

        String value;

        // After layout the facts start is the minimum corner of the inner border cube derived from
        // the block; before layout it is computed from the start position and the left and top
        // widths.
        if (_block.blk_has_done_layout.GetValueOrDefault(false))
        {
          Cube innerBorder = Utility.Current.GetInnerBorderFromBlock(
            owner, executionOptions,
            _block);
          // A null cube gives the unknown text; a cube without a minimum point is treated as a
          // failure, traced with code itgenbal003 and shown as the error text.
          if (innerBorder != null)
          {
            Point3d minPoint3 = innerBorder.MinPoint;

            if (minPoint3 != null)
            {
              // Same one-less column rule as the other points; the row is the point's Y unchanged.
              long minX = minPoint3.X - 1;

              value = String.Format(
                "{0}{1}",
                Utility.Current.GetColumnName(owner, executionOptions, minX),
                minPoint3.Y);
            }
            else
            {
              DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  "The minimum point of the block '" + _block.blk_code + "' does not exist.",
                  "itgenbal003",
                  null,
                  null,
                  null,
                  null,
                  LoggingLevel.Failure);

              value = DataContext.Current.Translations.fenladex_error;
            }
          }
          else
          {
            value = DataContext.Current.Translations.fenladex_unknown;
          }
        }
        else if (borderWidthLeft.GetValueOrDefault(0.0m) >= 0.0m
                 && borderWidthTop.GetValueOrDefault(0.0m) >= 0.0m)
        {
          // Reached only when both the left and the top width are zero or positive; a negative
          // width in either shows the error text instead. The y coordinate is passed before x,
          // followed by two zeros, and a null result from GetFactsStartPoint also becomes the
          // error text.
          long? x = _block.blk_start_position_x;
          long? y = _block.blk_start_position_y;

          value = Utility.Current.GetFactsStartPoint(
                    owner,
                    executionOptions,
                    borderWidthLeft, borderWidthTop, y, x,
                    0, 0) ?? DataContext.Current.Translations.fenladex_error;
        }
        else
        {
          value = DataContext.Current.Translations.fenladex_error;
        }

        FactsStartPoint = value;
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, ex);
      }
    }

    /// <summary>
    /// Updates the 'actual' end point for the facts by taking the constrain and border with into account.
    /// </summary>
    /// <param name="owner">Session context.</param>
    /// <param name="executionOptions">Execution options.</param>
    private void UpdateFactsEndPoint(GlobalState owner, ExecutionOptions executionOptions)
    {
      try
      {
        String value;

        // There is no pre-layout calculation for the facts end, so before layout, and when no
        // inner border cube is returned, it shows the unknown text; only a cube lacking its
        // maximum point counts as an error, traced with code itgenbal004.
        if (_block.blk_has_done_layout.GetValueOrDefault(false))
        {
          Cube innerBorder = Utility.Current.GetInnerBorderFromBlock(
            owner, executionOptions,
            _block);
          if (innerBorder != null)
          {
            Point3d maxPoint3 = innerBorder.MaxPoint;

            if (maxPoint3 != null)
            {
              // The maximum corner gives the last column and row of the facts area, with x reduced
              // by one like every other point.
              long maxX = maxPoint3.X - 1;

              value = String.Format(
                "{0}{1}",
                Utility.Current.GetColumnName(owner, executionOptions, maxX),
                maxPoint3.Y);
            }
            else
            {
              DraritixTrace.WriteLine(
                  owner,
                  executionOptions,
                  "The maximum point of the block '" + _block.blk_code + "' does not exist.",
                  "itgenbal004",
                  null,
                  null,
                  null,
                  null,
                  LoggingLevel.Failure);

              value = DataContext.Current.Translations.fenladex_error;
            }
          }
          else
          {
            value = DataContext.Current.Translations.fenladex_unknown;
          }
        }
        else
        {
          value = DataContext.Current.Translations.fenladex_unknown;
        }

        FactsEndPoint = value;
      }
      catch (Exception ex)
      {
        ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptions, null, ex);
      }
    }

    private void UpdateCurrentWorkSheet(GlobalState owner, ExecutionOptions executionOptions)
    {
      // The start z is converted to long?; when it is null no sheet is looked up and the current
      // name is kept.
      long? z = DataUtility.ConvertToLong(owner, executionOptions, _block.blk_start_position_z);

      if (_workbook != null && z != null)
      {
        String name = GetSheetName(owner, executionOptions, _workbook, z.Value);

        // GetSheetName returns null for a one-sheet workbook, and an empty name is skipped as
        // well, so in those cases CurrentWorkSheetName keeps what it held before, which is null if
        // it was never set.
        if (!String.IsNullOrEmpty(name))
        {
          CurrentWorkSheetName = name;
        }
      }
    }

    private String GetSheetName(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook, long zIndexToFind)
    {
      // Loaded on first use only; every later call, whatever workbook is passed in, reads this
      // same cache.
      if (_indexToSheet == null)
      {
        _indexToSheet = Utility.Current.GetIndexToWorksheets(owner, executionOptions, workbook);
      }

      // With a single sheet no name is shown, so null is returned and the caller leaves the
      // property unchanged.
      if (_indexToSheet.Count == 1) // Only one sheet, show none.
      {
        return null;
      }

      // Only positive indices are looked up, by comparing each key with the wanted index. With
      // sheets at indexes 1 and 2, z = 2 returns the second name, while z = 0 or z = 3 falls
      // through to the not-available text.
      if (zIndexToFind > 0 && _indexToSheet != null)
      {
        foreach (KeyValuePair<long, String> pairIndexToName in _indexToSheet)
        {
          if (pairIndexToName.Key == zIndexToFind)
          {
            return pairIndexToName.Value;
          }
        }
      }

      // When this translated text is not empty, the caller shows it in place of a sheet name.
      return DataContext.Current.Translations.fenladex_control_formula_not_available;
    }

    /// <summary>
    /// Pushes the edited minimum x into the block. Null clears the limit; otherwise Convert.ToInt64
    /// rounds the decimal to the nearest whole number with ties to even, so 4.6 is stored as 5 and
    /// 4.5 as 4, while the property itself keeps the fraction.
    /// </summary>
    private static void ConstraintMinXChangedCallback(object d, DependencyPropertyChangedEventArgs e)
    {
      BorderAndConstraintViewModel viewModel = d as BorderAndConstraintViewModel;

      if (viewModel != null)
      {
        viewModel._block.blk_constrain_min_x = e.NewValue == null ? (long?)null : Convert.ToInt64(e.NewValue);
      }
    }

    private static void ConstraintMinYChangedCallback(object d, DependencyPropertyChangedEventArgs e)
    {
      BorderAndConstraintViewModel viewModel = d as BorderAndConstraintViewModel;

      if (viewModel != null)
      {
        viewModel._block.blk_constrain_min_y = e.NewValue == null ? (long?)null : Convert.ToInt64(e.NewValue);
      }
    }

    private static void ConstraintMinZChangedCallback(object d, DependencyPropertyChangedEventArgs e)
    {
      BorderAndConstraintViewModel viewModel = d as BorderAndConstraintViewModel;

      if (viewModel != null)
      {
        // The z limits follow the same write-back rule as x and y; no displayed string depends on
        // them, so nothing is recomputed.
        viewModel._block.blk_constrain_min_z = e.NewValue == null ? (long?)null : Convert.ToInt64(e.NewValue);
      }
    }

      /// <summary>
      /// Maximum limits are written back exactly like the minimum ones and likewise trigger no
      /// recomputation of the displayed points.
      /// </summary>
      private static void ConstraintMaxXChangedCallback(object d, DependencyPropertyChangedEventArgs e)
      {
          BorderAndConstraintViewModel viewModel = d as BorderAndConstraintViewModel;

          if (viewModel != null)
          {
              viewModel._block.blk_constrain_max_x = e.NewValue == null ? (long?)null : Convert.ToInt64(e.NewValue);
          }
      }

      private static void ConstraintMaxYChangedCallback(object d, DependencyPropertyChangedEventArgs e)
      {
          BorderAndConstraintViewModel viewModel = d as BorderAndConstraintViewModel;

          if (viewModel != null)
          {
              viewModel._block.blk_constrain_max_y = e.NewValue == null ? (long?)null : Convert.ToInt64(e.NewValue);
          }
      }

      private static void ConstraintMaxZChangedCallback(object d, DependencyPropertyChangedEventArgs e)
      {
          BorderAndConstraintViewModel viewModel = d as BorderAndConstraintViewModel;

          if (viewModel != null)
          {
              viewModel._block.blk_constrain_max_z = e.NewValue == null ? (long?)null : Convert.ToInt64(e.NewValue);
          }
      }

      /// <summary>
      /// The left width affects where the facts begin, so the facts start is rebuilt as well as the
      /// facts end and the end point.
      /// </summary>
      private static void BorderLeftChangedCallback(object d, DependencyPropertyChangedEventArgs e)
    {
      BorderAndConstraintViewModel viewModel = d as BorderAndConstraintViewModel;

      if (viewModel != null)
      {
        ExecutionOptions executionOptions = viewModel.ExecutionOptions;

        // Written to the block before the recomputations, so any of them that reads the block sees
        // the new width; the decimal is rounded to a whole number as in the constraint callbacks,
        // so 1.5 becomes 2.
        viewModel._block.blk_border_width_left = Convert.ToInt64(e.NewValue);

        viewModel.UpdateFactsStartPoint(viewModel.Owner, executionOptions);
        viewModel.UpdateFactsEndPoint(viewModel.Owner, executionOptions);
        viewModel.UpdateBOttomRightPoint(viewModel.Owner, executionOptions);
      }
    }

    /// <summary>
    /// The right and bottom widths cannot move the facts start, so only the facts end and the end
    /// point are rebuilt.
    /// </summary>
    private static void BorderRightChangedCallback(object d, DependencyPropertyChangedEventArgs e)
    {
      BorderAndConstraintViewModel viewModel = d as BorderAndConstraintViewModel;

      if (viewModel != null)
      {
        ExecutionOptions executionOptions = viewModel.ExecutionOptions;

        viewModel._block.blk_border_width_right = Convert.ToInt64(e.NewValue);

        viewModel.UpdateFactsEndPoint(viewModel.Owner, executionOptions);
        viewModel.UpdateBOttomRightPoint(viewModel.Owner, executionOptions);
      }
    }

    private static void BorderTopChangedCallback(object d, DependencyPropertyChangedEventArgs e)
    {
      BorderAndConstraintViewModel viewModel = d as BorderAndConstraintViewModel;

      if (viewModel != null)
      {
        ExecutionOptions executionOptions = viewModel.ExecutionOptions;

        viewModel._block.blk_border_width_top = Convert.ToInt64(e.NewValue);

        viewModel.UpdateFactsStartPoint(viewModel.Owner, executionOptions);
        viewModel.UpdateFactsEndPoint(viewModel.Owner, executionOptions);
        viewModel.UpdateBOttomRightPoint(viewModel.Owner, executionOptions);
      }
    }

    private static void BorderBottomChangedCallback(object d, DependencyPropertyChangedEventArgs e)
    {
      BorderAndConstraintViewModel viewModel = d as BorderAndConstraintViewModel;

      if (viewModel != null)
      {
        ExecutionOptions executionOptions = viewModel.ExecutionOptions;

        viewModel._block.blk_border_width_bottom = Convert.ToInt64(e.NewValue);

        viewModel.UpdateFactsEndPoint(viewModel.Owner, executionOptions);
        viewModel.UpdateBOttomRightPoint(viewModel.Owner, executionOptions);
      }
    }

    /// <summary>
    /// The behind and front widths are stored on the block only; none of the displayed strings
    /// depends on them.
    /// </summary>
    private static void BorderBehindChangedCallback(object d, DependencyPropertyChangedEventArgs e)
    {
      BorderAndConstraintViewModel viewModel = d as BorderAndConstraintViewModel;

      if (viewModel != null)
      {
        viewModel._block.blk_border_width_behind = Convert.ToInt64(e.NewValue);
      }
    }

    private static void BorderFrontChangedCallback(object d, DependencyPropertyChangedEventArgs e)
    {
      BorderAndConstraintViewModel viewModel = d as BorderAndConstraintViewModel;

      if (viewModel != null)
      {
        viewModel._block.blk_border_width_front = Convert.ToInt64(e.NewValue);
      }
    }

    /// <summary>
    /// The wrappers below only forward to the dependency properties, so setting them in code runs
    /// the registered change callbacks just as a binding would.
    /// </summary>
    public decimal? ConstraintMinX
    {
      get
      {
        return GetValue<decimal?>(ConstraintMinXProperty);
      }
      set
      {
        SetValue(ConstraintMinXProperty, value);
      }
    }

    public decimal? ConstraintMinY
    {
      get
      {
        return GetValue<decimal?>(ConstraintMinYProperty);
      }
      set
      {
        SetValue(ConstraintMinYProperty, value);
      }
    }

    public decimal? ConstraintMinZ
    {
      get
      {
        return GetValue<decimal?>(ConstraintMinZProperty);
      }
      set
      {
        SetValue(ConstraintMinZProperty, value);
      }
    }
    
    public decimal? ConstraintMaxX
    {
      get
      {
        return GetValue<decimal?>(ConstraintMaxXProperty);
      }
      set
      {
        SetValue(ConstraintMaxXProperty, value);
      }
    }

    public decimal? ConstraintMaxY
    {
      get
      {
        return GetValue<decimal?>(ConstraintMaxYProperty);
      }
      set
      {
        SetValue(ConstraintMaxYProperty, value);
      }
    }

    public decimal? ConstraintMaxZ
    {
      get
      {
        return GetValue<decimal?>(ConstraintMaxZProperty);
      }
      set
      {
        SetValue(ConstraintMaxZProperty, value);
      }
    }

    public decimal BorderLeft
    {
      get
      {
        return GetValue<decimal>(BorderLeftProperty);
      }
      set
      {
        SetValue(BorderLeftProperty, value);
      }
    }

    public decimal BorderRight
    {
      get
      {
        return GetValue<decimal>(BorderRightProperty);
      }
      set
      {
        SetValue(BorderRightProperty, value);
      }
    }

    public decimal BorderTop
    {
      get
      {
        return GetValue<decimal>(BorderTopProperty);
      }
      set
      {
        SetValue(BorderTopProperty, value);
      }
    }

    public decimal BorderBottom
    {
      get
      {
        return GetValue<decimal>(BorderBottomProperty);
      }
      set
      {
        SetValue(BorderBottomProperty, value);
      }
    }

    public decimal BorderBehind
    {
      get
      {
        return GetValue<decimal>(BorderBehindProperty);
      }
      set
      {
        SetValue(BorderBehindProperty, value);
      }
    }

    public decimal BorderFront
    {
      get
      {
        return GetValue<decimal>(BorderFrontProperty);
      }
      set
      {
        SetValue(BorderFrontProperty, value);
      }
    }

    /// <summary>
    /// Display-only; UpdateStartPoint is called only from the constructor and when the block
    /// reports a start x or y change, so border edits never alter this text.
    /// </summary>
    public string BorderStartPoint
    {
      get
      {
        return GetValue<string>(BorderStartPointProperty);
      }
      set
      {
        SetValue(BorderStartPointProperty, value);
      }
    }

    public string BorderEndPoint
    {
      get
      {
        return GetValue<string>(BorderEndPointProperty);
      }
      set
      {
        SetValue(BorderEndPointProperty, value);
      }
    }

    public string FactsStartPoint
    {
      get
      {
        return GetValue<string>(FactsStartPointProperty);
      }
      set
      {
        SetValue(FactsStartPointProperty, value);
      }
    }

    public string FactsEndPoint
    {
      get
      {
        return GetValue<string>(FactsEndPointProperty);
      }
      set
      {
        SetValue(FactsEndPointProperty, value);
      }
    }

    /// <summary>
    /// Name of the sheet picked by the block's start z, or the not-available text, set only through
    /// UpdateCurrentWorkSheet.
    /// </summary>
    public string CurrentWorkSheetName
    {
      get
      {
        return GetValue<string>(CurrentWorkSheetNameProperty);
      }
      set
      {
        SetValue(CurrentWorkSheetNameProperty, value);
      }
    }
  }
}
