using System.Collections.Generic;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Converter from <see cref="NamedArray"/> values to a dictionary with only the requested values.
/// </summary>
public sealed class NamedArrayRowConverter
{
  /// <summary>
  /// Holds only retrieved fields that have at least one visible index, in the order of the
  /// retrieved fields.
  /// </summary>
  private readonly Column[] columns;

  /// <summary>
  /// Holds the same index arrays as columns. If two fields share a name, the later one overwrites
  /// the earlier entry here.
  /// </summary>
  private readonly Dictionary<string, int[]> visibleIndexesByName;

  private readonly int requestedFieldCount;

  private readonly SparseArrayPool? sparseArrayPool;

  private readonly bool shareValues;

  public NamedArrayRowConverter(IEnumerable<DatabaseColumn> retrievedFields,
                                int requestedFieldCount,
                                Dictionary<int, List<int>>? allToVisibleColumns,
                                SparseArrayPool? sparseArrayPool) :
    this(retrievedFields, requestedFieldCount, allToVisibleColumns, sparseArrayPool, true)
  {
  }

  public NamedArrayRowConverter(IEnumerable<DatabaseColumn>  retrievedFields,
                                int requestedFieldCount,
                                Dictionary<int, List<int>>? allToVisibleColumns,
                                SparseArrayPool?            sparseArrayPool,
                                bool                        shareValues)
  {
    this.shareValues = shareValues;

    var valueColumns = new List<Column>();

    var index = 0;

    foreach (var field in retrievedFields)
    {
      // Without a mapping, the field at position i goes to visible index i, e.g. the third
      // retrieved field goes to index 2.
      if (allToVisibleColumns == null)
      {
        valueColumns.Add(new Column(field.Name, [index]));
      }
      else
      {
        // Fields with no entry or an empty list are left out and are never written by Convert.
        if (allToVisibleColumns.TryGetValue(index, out var mappedVisibleIndexes) &&
            mappedVisibleIndexes is { Count: > 0 })
        {
          valueColumns.Add(new Column(field.Name, mappedVisibleIndexes.ToArray()));
        }
      }

      // Incremented for every retrieved field, including skipped ones, because the mapping keys
      // are positions in the full retrieved list.
      index++;
    }

    columns = valueColumns.ToArray();

    this.requestedFieldCount = requestedFieldCount;
    this.sparseArrayPool     = sparseArrayPool;
    visibleIndexesByName     = new Dictionary<string, int[]>(columns.Length);

    foreach (var column in columns)
    {
      visibleIndexesByName[column.Name] = column.VisibleIndexes;
    }
  }

  /// <summary>
  /// Number of retrieved fields.
  /// </summary>
  public int ColumnCount => columns.Length;

  /// <summary>
  /// Number of fields requested to be converted to.
  /// </summary>
  public int RequestedFieldCount => requestedFieldCount;

  /// <summary>
  /// Pool of sparse arrays.
  /// </summary>
  public SparseArrayPool? SparseArrayPool => sparseArrayPool;

  /// <summary>
  /// Indicator of allowing for setting unique structures in the shared memory-space for a specific value.
  /// </summary>
  public bool ShareValues => shareValues;

  /// <summary>
  /// Indicator of allowing for setting unique structures in the shared memory-space for a decimal value.
  /// </summary>
  private readonly bool shareDecimals = true;

  /// <summary>
  /// Indicator of allowing for setting unique structures in the shared memory-space for a decimal value.
  /// </summary>
  public bool ShareDecimals => shareDecimals;

  /// <summary>
  /// Returns this same instance when both flags are unchanged, so no allocation is made. Otherwise
  /// the copy shares the column and index arrays with this instance, so neither may change them.
  /// </summary>
  public NamedArrayRowConverter WithValueSharing(bool shareValues, bool shareDecimals = true)
  {
    return shareValues != this.shareValues ||
           shareDecimals != this.shareDecimals
        ?
          new NamedArrayRowConverter(this, shareValues, shareDecimals)
        : this;
  }

  private NamedArrayRowConverter(NamedArrayRowConverter source, bool shareValues, bool shareDecimals)
  {
    columns              = source.columns;
    visibleIndexesByName = source.visibleIndexesByName;
    requestedFieldCount  = source.requestedFieldCount;
    sparseArrayPool      = source.sparseArrayPool;

    this.shareValues  = shareValues;
    this.shareDecimals = shareDecimals;
  }

  public void SetValue(GlobalState                                       owner,
                       ExecutionOptions                                  executionOptions,
                       SparseArray                                       row,
                       int                                               index,
                       object?                                           value)
  {
    // shareDecimals only takes effect on the unshared path.
    if (shareValues)
    {
      row.SetValue(owner, executionOptions, index, value);
    }
    else
    {
      row.SetValueUnshared(owner, executionOptions, index, value, shareDecimals);
    }
  }

  /// <summary>
  /// Returns the visible column indexes for a named retrieved field.
  /// </summary>
  /// <param name="fieldName">Name of the retrieved field.</param>
  /// <returns>Visible indexes, or <see langword="null"/> when the field is unknown.</returns>
  public int[]? GetVisibleIndexes(string fieldName)
  {
    return visibleIndexesByName.TryGetValue(fieldName, out var indexes) ? indexes : null;
  }

  /// <summary>
  /// Creates a new destination array for a native sparse-array read.
  /// </summary>
  /// <param name="owner">Global state owning shared values.</param>
  /// <param name="executionOptions">Options which apply to the current execution.</param>
  /// <param name="expectedValues">Upper bound for number of expected values, but can be lower.</param>
  /// <returns>Result.</returns>
  public SparseArray CreateRow(GlobalState owner, ExecutionOptions executionOptions, int expectedValues)
  {
    return SparseArray.CreateWithPooling(owner, executionOptions, expectedValues, requestedFieldCount, sparseArrayPool);
  }

  /// <summary>
  /// Convert a named array to a sparse array.
  /// </summary>
  /// <param name="owner">Global state.</param>
  /// <param name="executionOptions">Options which apply to the current execution.</param>
  /// <param name="row">Row to convert.</param>
  /// <returns>Result.</returns>
  public SparseArray Convert(GlobalState owner, ExecutionOptions executionOptions, NamedArray row)
  {
    // row.Count is passed as the expected number of values. requestedFieldCount sets the width of
    // the destination.
    var destination = SparseArray.CreateWithPooling(
                                                    owner,
                                                    executionOptions,
                                                    row.Count,
                                                    requestedFieldCount,
                                                    sparseArrayPool);

    // Assumption: there are only 100 - 200 columns, so this is just a fast execution.

    foreach (var valueColumn in columns)
    {
      // A name missing from the row leaves value as null, and that null is still written to the
      // column's visible indexes.
      row.TryGetValue(valueColumn.Name, out var value);

      var visibleIndexes = valueColumn.VisibleIndexes;

      // One retrieved field can fill several visible positions, e.g. indexes [1, 4] both receive
      // the same value.
      for (var visibleIndex = 0; visibleIndex < visibleIndexes.Length; visibleIndex++)
      {
        SetValue(owner, executionOptions, destination, visibleIndexes[visibleIndex], value);
      }
    }

    return destination;
  }

  private readonly struct Column
  {
    public Column(string name, int[] visibleIndexes)
    {
      Name = name;
      VisibleIndexes = visibleIndexes;
    }

    public string Name { get; }

    public int[] VisibleIndexes { get; }
  }
}
