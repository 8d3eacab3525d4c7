/*
 * Lets the user map target columns to source columns between two data sources. The constructor
 * seeds Label and Columns from an existing TransformationInfo, then starts a background task that
 * loads both column lists and rebuilds Columns on the dispatcher thread, keeping one row per
 * target column that influences inserts. RefreshFieldsCommand runs the same rebuild. ScrapeChanges
 * stores cloned rows in _columns, and ConstructTransformationInfo builds its result from those
 * clones, so ScrapeChanges has to run first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// View model for the map columns transformation window.
/// </summary>
public class MapColumnsTransformationViewModel : DataLoaderViewModelBase
{
    public static readonly DependencyProperty LabelProperty =
        DependencyProperty.Register(nameof(Label), typeof(string), typeof(MapColumnsTransformationViewModel));

    public static readonly DependencyProperty ColumnsProperty =
        DependencyProperty.Register(nameof(Columns), typeof(AsyncObservableCollection<ColumnMappingViewModel>), typeof(MapColumnsTransformationViewModel));

    public static readonly DependencyProperty SourceProperty =
        DependencyProperty.Register(nameof(Source), typeof(DataSourceInfo), typeof(MapColumnsTransformationViewModel));
    
    public static readonly DependencyProperty SourceColumnsProperty =
        DependencyProperty.Register(nameof(SourceColumns), typeof(AsyncObservableCollection<string>), typeof(MapColumnsTransformationViewModel));

    public static readonly DependencyProperty TargetProperty =
        DependencyProperty.Register(nameof(Target), typeof(DataSourceInfo), typeof(MapColumnsTransformationViewModel));

    public static readonly DependencyProperty RefreshFieldsCommandProperty =
        DependencyProperty.Register(nameof(RefreshFieldsCommand), typeof(ICommand), typeof(MapColumnsTransformationViewModel));

    /// <summary>
    /// Snapshot of cloned rows taken by ScrapeChanges; stays null until that call.
    /// </summary>
    private List<ColumnMappingViewModel>? _columns;

    /// <summary>
    /// Constructs a new view model for data loader transformations.
    /// </summary>
    public MapColumnsTransformationViewModel(
        GlobalState owner,
        ExecutionOptions executionOptions,
        TransformationInfo? selectedObject,
        DataSourceInfo? source,
        DataSourceInfo? target)
        : base(owner, executionOptions)
    {
        Source = source;
        Target = target;

        if (selectedObject != null)
        {
            Label = selectedObject.Label;

            // Each stored mapping becomes an editable row in its saved order; the background
            // refresh below may replace these rows.
            Columns = selectedObject.Columns != null
                ? new AsyncObservableCollection<ColumnMappingViewModel>(
                    selectedObject.Columns.Select(c =>
                        new ColumnMappingViewModel(owner, executionOptions, c.From, c.To)
                    ))
                : [];
        }
        else
            Columns = [];

        RefreshFieldsCommand = new RelayCommand(_ => RefreshColumns());

        // The token is copied into a local so the task and its catch filter both use the token the
        // view model has at construction.
        var cancellationToken= BackgroundWorkToken;
        Task.Run(() =>
        {
            try
            {
                // A cancellation through that token ends the task quietly.
                RefreshColumns();
            }
            catch (OperationCanceledException) when (cancellationToken.IsCancellationRequested)
            {
            }
        }, cancellationToken);
    }

    private void RefreshColumns()
    {
        var executionOptionsForRefresh =
            GetBackgroundWorkExecutionOptions(
                owner,
                ProducerExecutionOptions.GetExecutionOptions(owner, null, null));

        // A null column list for either side stops the refresh, leaving the current rows and
        // SourceColumns unchanged.
        var sourceColumns = DataLoaderHelper.GetColumns(owner, executionOptionsForRefresh, Source)?.Select(c => c.Name).ToArray();
        var targetColumns = DataLoaderHelper.GetColumns(owner, executionOptionsForRefresh, Target)?.Where(c => c.InfluencesInsert).Select(c => c.Name).ToArray();

        if (sourceColumns == null || targetColumns == null)
        {
            return;
        }

        // Loading can be slow, so a view model disposed in the meantime, for example by its window
        // closing, is not touched.
        if (IsDisposed)
        {
            return;
        }

        // Columns and SourceColumns are dependency properties, so they are set on the dispatcher's
        // thread rather than from the background task.
        Dispatcher.Invoke(() =>
        {
            try
            {
                // The empty string comes first, ahead of the source names in their loaded order.
                SourceColumns = new AsyncObservableCollection<string>([string.Empty, .. sourceColumns]);

                // Existing rows are keyed by target column name; rows with an empty target are
                // dropped.
                var mappings = Columns.Where(c => !string.IsNullOrEmpty(c.To))
                    .ToDictionarySafe(owner, executionOptionsForRefresh, c => c.To, c => c)!;

                var newMappings = new AsyncObservableCollection<ColumnMappingViewModel>();
                // Rows follow the target's column order. With targets [Id, Name], sources [Id,
                // FullName] and a saved Name<-FullName row: Id has no saved row and a same-named
                // source exists, so it maps Id<-Id; Name keeps FullName. A saved source that is no
                // longer present becomes null.
                foreach (var column in targetColumns)
                {
                    if (mappings.TryGetValue(column, out var mapping))
                        newMappings.Add(new ColumnMappingViewModel(Owner, executionOptionsForRefresh,
                            !string.IsNullOrEmpty(mapping.From) && sourceColumns.Contains(mapping.From)
                                ? mapping.From
                                : null,
                            mapping.To));
                    else
                        newMappings.Add(new ColumnMappingViewModel(Owner, executionOptionsForRefresh,
                            sourceColumns.Contains(column) ? column : null,
                            column));
                }

                // The existing collection is refilled in place rather than replaced, so anything
                // already holding it sees the new rows.
                Columns.Clear();
                foreach (var c in newMappings)
                {
                    Columns.Add(c);
                }
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(Owner, executionOptionsForRefresh, null, ex);
            }
        });
    }

    public string Label
    {
        get => GetValue<string>(LabelProperty);
        set => SetValue(LabelProperty, value);
    }

    public AsyncObservableCollection<ColumnMappingViewModel> Columns
    {
        get => GetValue<AsyncObservableCollection<ColumnMappingViewModel>>(ColumnsProperty);
        set => SetValue(ColumnsProperty, value);
    }

    public DataSourceInfo Source
    {
        get => GetValue<DataSourceInfo>(SourceProperty);
        set => SetValue(SourceProperty, value);
    }

    public AsyncObservableCollection<string> SourceColumns
    {
        get => GetValue<AsyncObservableCollection<string>>(SourceColumnsProperty);
        set => SetValue(SourceColumnsProperty, value);
    }

    public DataSourceInfo Target
    {
        get => GetValue<DataSourceInfo>(TargetProperty);
        set => SetValue(TargetProperty, value);
    }

    public ICommand RefreshFieldsCommand
    {
        get => GetValue<ICommand>(RefreshFieldsCommandProperty);
        set => SetValue(RefreshFieldsCommandProperty, value);
    }

    public TransformationInfo? ConstructTransformationInfo()
    {
        if (Columns != null)
        {
            // The label falls back to "Column mappings" when empty; the mappings come from the
            // ScrapeChanges snapshot, not from the live rows.
            return
                new()
                {
                    Label = Label.IfNullOrEmpty("Column mappings"),
                    Columns = _columns!.Select(c => new ColumnMapping(c.From, c.To)).ToList()
                };
        }

        return null;
    }

    internal void ScrapeChanges()
    {
        // Each row is cloned, so later edits to Columns do not change the stored snapshot.
        _columns = Columns?.Select(c => c.Clone(owner, executionOptions)).ToList();
    }
}
