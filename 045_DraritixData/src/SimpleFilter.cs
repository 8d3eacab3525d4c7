using Draritix.Basics;

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text;

using static Draritix.Basics.ExtensionMethods;

namespace Draritix.Data;

#pragma warning disable CS1591

/// <summary>
/// A simple filter for a connector column.
/// </summary>
[DebuggerDisplay("{Label}")]

public class SimpleFilter
  :
    IFilterable
{
  private DatabaseColumn _field;
  private object _constant;
  private CompareOperator _compareOperator;
  private object _value;
  private object _value2;
  private SubQueryObject                      _subQueryObject;
  private LogicalOperator _logicalOperator;

  private bool _isFromJoinOnClause;
  private EquationOperation _equationOperation;

  public SimpleFilter()
  {
  }

  public SimpleFilter(
    GlobalState                owner
  , ExecutionOptions           executionOptions
  , DatabaseColumn             field
  , CompareOperator            compareOperator
  , object                     val
  , object                     val2             = null
  , LogicalOperator            logicalOperator  = LogicalOperator.And
  , SubQueryObject             subQueryObject   = null
  , EquationOperation          equationOperation   = EquationOperation.None
  , object                     constant         = null
  )
  {
    try
    {
      // With a null column all checks are skipped and the values are stored as given, without
      // conversion.
      if (field != null)
      {
        if (field.DotnetDataType == null)
        {
          throw new DraritixSystemException(
                      owner
                    , executionOptions
                    , "itgenfir003"
                    , $"The .NET data type is missing for the column named '{field.Name}'."
                    );
        }

        if (field.DotnetDataType == null)
        {
          throw new DraritixSystemException(
                      owner
                    , executionOptions
                    , "itgenfir004"
                    , $"The .NET data type is unknown for the column named '{field.Name}'."
                    );
        }

        // A column typed as plain object cannot be filtered on, since there is no concrete type to
        // convert filter values to.
        if (field.DotnetDataType == "object")
        {
          throw new DraritixSystemException(
                      owner
                    , executionOptions
                    , "itgenfir005"
                    , $"The .NET data type is unsupported for the column named '{field.Name}'."
                    );
        }

        if (    compareOperator == CompareOperator.In
             || compareOperator == CompareOperator.NotIn
           )
        {
          if (val is IEnumerable enm && !(val is string) && !(val is byte[]))
          {
            Type fieldType = DotnetDataType.GetType(
                               owner
                             , executionOptions
                             , field.DotnetDataType
                             , true
                             );

            // For IN and NOT IN, an enumerable value is replaced by a set of values converted to
            // the column's .NET type, so duplicates collapse and later matching compares converted
            // values. Strings and byte arrays are left untouched because they are enumerable but
            // count as single values.
            val =
              new HashSet<object>(
                enm.Cast<object>()
                    .Select(
                      b => DataUtility.ConvertTo(
                             owner
                           , executionOptions
                           , fieldType
                           , b
                           )
                    )
                  ,   GenericDataComparer
                        .CaseSensitiveVariant
              );
          }
        }
        else
        {
          // Outside IN and NOT IN an array is rejected, because only the set operators accept
          // several values.
          if (val != null &&
               val.GetType().IsArray)
          {
            throw new DraritixSystemException(
                        owner
                      , executionOptions
                      , "itgenfir002"
                      , $"Arrays may only be used with IN and NOT IN compare operator for the column named '{field.Name}'."
                     );
          }
        }
      }

      Field           = field;
      Constant        = constant;
      CompareOperator = compareOperator;
      Value           = val;
      Value2          = val2;
      LogicalOperator = logicalOperator;
      SubQueryObject  = subQueryObject;

      EquationOperation = equationOperation;
    }
    catch (Exception exception)
    // Needed for adding parameters.
    {
      if (field != null)
      {
        // On any failure, the column's details are attached to the exception data before it is
        // rethrown, so the caller can tell which column caused it.
        Basics.ExtensionMethods.AddOrKeepUntyped(
          exception.Data
        , owner
        , executionOptions
        , "draritix-simple-filter-column-name"
        , field.Name
        , false
        );
        Basics.ExtensionMethods.AddOrKeepUntyped(
          exception.Data
        , owner
        , executionOptions
        , "draritix-simple-filter-column-position"
        , field.Position
        , false
        );
        Basics.ExtensionMethods.AddOrKeepUntyped(
          exception.Data
        , owner
        , executionOptions
        , "draritix-simple-filter-column-dotnet-data-type"
        , field.DotnetDataType
        , false
        );
        Basics.ExtensionMethods.AddOrKeepUntyped(
          exception.Data
        , owner
        , executionOptions
        , "draritix-simple-filter-column-database-data-type"
        , field.DatabaseDataType
        , false
        );
        Basics.ExtensionMethods.AddOrKeepUntyped(
          exception.Data
        , owner
        , executionOptions
        , "draritix-simple-filter-column-label-singular"
        , field.LabelSingular
        , false
        );
      }

      // Rethrows with the original stack trace; the column details have already been added to the
      // exception data.
      throw;
    }
  }

  /// <summary>
  /// The column to be used in the filter.
  /// </summary>
  public DatabaseColumn Field { get => _field; set => _field = value; }

  /// <summary>
  /// The constant expression to be used for the column/equation operation in the filter.
  /// </summary>
  public object Constant { get => _constant; set => _constant = value; }

  /// <summary>
  /// Compare operator to be used in the filter: single value (=, >, >=, <(>), <=) or sets (in (), not in ()).
  /// </summary>
  public CompareOperator CompareOperator { get => _compareOperator; set => _compareOperator = value; }

  /// <summary>
  /// Value or set of values to filter on.
  /// </summary>
  public object Value { get => _value; set => _value = value; }

  /// <summary>
  /// Second value for the between operator.
  /// </summary>
  public object Value2 { get => _value2; set => _value2 = value; }

  /// <summary>
  /// Sub-query for in/not in.
  /// </summary>
  public SubQueryObject SubQueryObject { get => _subQueryObject; set => _subQueryObject = value; }

  /// <summary>
  /// And, or.
  /// </summary>
  public LogicalOperator LogicalOperator { get => _logicalOperator; set => _logicalOperator = value; }

  /// <summary>
  /// Indication whether the filter is specified in the on-clause of the query/join or in the where-clause.
  /// </summary>
  public bool IsFromJoinOnClause { get => _isFromJoinOnClause; set => _isFromJoinOnClause = value; }

  /// <summary>
  /// Indicates the operation to apply: -, +, *, /.
  /// </summary>
  public EquationOperation EquationOperation
  {
    get => _equationOperation;
    set => _equationOperation = value;
  }

  /// <summary>
  /// Determines whether this filter has the same semantic condition as another filter, without requiring
  /// the same reference instance.
  /// </summary>
  /// <remarks>
  /// Two filters match only when their structural parts are identical:
  /// the compared column (<see cref="Field"/> — both column name and join alias when set),
  /// comparison operator, 'from JOIN ON' flag, equation operator and all value constants.
  /// Filters with a sub-query never match another filter.
  /// Constants are compared structurally:
  /// embedded <see cref="DatabaseColumn"/> instances by their
  /// <see cref="DatabaseColumn.NameWithSourceAlias"/>, embedded <see cref="HashSet{Object}"/> sets by
  /// their elements, and all remaining constants by type and equality.
  /// </remarks>
  /// <param name="other">The filter to compare with; may be null.</param>
  /// <returns>
  /// <code>true</code> when the filters are the same semantic condition.
  /// <code>false</code> when <paramref name="other"/> is null or any structural part differs.
  /// </returns>
  public bool IsSameConditionAs(SimpleFilter other)
  {
    if (other == null)
    {
      return false;
    }

    if (ReferenceEquals(this, other))
    {
      return true;
    }

    // A filter with a sub-query never matches, not even an equal copy; only the reference check
    // above makes it match itself. The logical operator is not compared, so an AND filter and an
    // OR filter on the same condition count as the same.
    return CompareOperator      == other.CompareOperator
     && EquationOperation       == other.EquationOperation
     && IsFromJoinOnClause      == other.IsFromJoinOnClause
     && SubQueryObject          == null
     && other.SubQueryObject    == null
     && SameConstant(Field,          other.Field)
     && SameConstant(Constant,       other.Constant)
     && SameConstant(Value,          other.Value)
     && SameConstant(Value2,         other.Value2);
  }

  /// <summary>
  /// Determines whether two filter constants are structurally the same, with semantics for shared types:
  ///   <code>DatabaseColumn</code> uses <code>NameWithSourceAlias</code>/OIC equality,
  ///   <code>HashSet&lt;object&gt;</code> uses set equality,
  ///   all remaining constants use type and equality.
  /// </summary>
  private static bool SameConstant(object left, object right)
  {
    if (ReferenceEquals(left, right))
    {
      return true;
    }

    if (left == null || right == null)
    {
      return false;
    }

    switch (left)
    {
      case DatabaseColumn leftColumn:
        // Column name and alias must both match.
        return right is DatabaseColumn rightColumn
            && string.Equals(
                 leftColumn.NameWithSourceAlias
               , rightColumn.NameWithSourceAlias
               , StringComparison.OrdinalIgnoreCase
               );

      case HashSet<object> leftSet:
        // The counts are compared first, so the superset check proves both sets hold the same
        // elements. Copying the right set means the check uses the default comparer, not the right
        // set's own.
        return right is HashSet<object> rightSet
            && leftSet.Count == rightSet.Count
            && new HashSet<object>(rightSet).IsSupersetOf(leftSet);

      default:
        // Other collections are never considered the same.
        if (left is IEnumerable && !(left is string))
        {
          return false;
        }

        // Compare both type and value.
        return left.GetType() == right.GetType() && left.Equals(right);
    }
  }

  public SimpleFilter Clone(
    GlobalState        owner
  , ExecutionOptions   executionOptions
  )
  {
    // Creating the filter with the parameterless constructor skips the type checks and conversion
    // of the full constructor, because the values were already checked when this filter was built.
    var result = new SimpleFilter
    {
      CompareOperator = CompareOperator
    , Field           = Field?.Clone(
                          owner
                        , executionOptions
                        )
    , LogicalOperator = LogicalOperator
    , IsFromJoinOnClause = IsFromJoinOnClause
    };

    // Cloneable values such as arrays are copied, so a change to the copy's Value does not reach
    // the original; a HashSet is not ICloneable and is shared.
    if (Value is ICloneable cloneable)
    {
      result.Value = cloneable.Clone();
    }
    else
    {
      result.Value = Value;
    }

    if (Value2 is ICloneable cloneable2)
    {
      result.Value2 = cloneable2.Clone();
    }
    else
    {
      result.Value2 = Value2;
    }

    result.EquationOperation = EquationOperation;
    // The constant is shared between the original and the copy, not copied.
    result.Constant          = Constant;

    if (SubQueryObject != null)
    {
      result.SubQueryObject =
        (SubQueryObject)SubQueryObject.Clone(
          owner
        , executionOptions
        );
    }

    return result;
  }

  /// <summary>
  /// The debugger display uses this label, so evaluating it runs ToString over up to 10 elements of
  /// each value.
  /// </summary>
  public string Label => ToString();

  public override string ToString()
  {
    StringBuilder result = new StringBuilder(64);

    result.Append("Filter operator '");
    result.Append(LogicalOperator.ToString());
    result.Append("': ");

    if (!string.IsNullOrEmpty(Field?.NameWithSourceAlias))
    {
      result.Append("column '");
      result.Append(Field.NameWithSourceAlias);
      result.Append("'");
    }

    result.Append(" ");
    result.Append(CompareOperator.ToString());
    result.Append(" ");

    bool hasAnyValue = false;

    if (Constant != null)
    {
      hasAnyValue = true;

      result.Append("constant ");
      result.Append(Constant);
    }

    if (Value != null)
    {
      hasAnyValue = true;

      if (Value is IEnumerable enm &&
          Value.GetType() != typeof(string) &&
          Value.GetType() != typeof(byte[]))
      {
        result.Append("values ");

        bool isFirst = true;
        int  max     = 0;

        foreach (object val in enm)
        {
          // At most 10 elements are written, then "...", so the text stays short for large IN
          // lists.
          if (max >= 10)
          {
            result.Append("...");
            break;
          }

          if (isFirst)
          {
            isFirst = false;
          }
          else
          {
            result.Append(", ");
          }

          result.Append(DataUtility.ConvertToString(val));
          max++;
        }
      }
      else
      {
        result.Append("value ");
        result.Append(DataUtility.ConvertToString(Value));
      }
    }

    if (Value2 != null)
    {
      hasAnyValue = true;

      if (Value2 is IEnumerable enm &&
          Value2.GetType() != typeof(string) &&
          Value2.GetType() != typeof(byte[]))
      {
        result.Append(" and values ");

        bool isFirst = true;
        int  max     = 0;

        foreach (object val in enm)
        {
          if (max >= 10)
          {
            result.Append("...");
            break;
          }

          if (isFirst)
          {
            isFirst = false;
          }
          else
          {
            result.Append(", ");
          }

          result.Append(DataUtility.ConvertToString(val));
          max++;
        }
      }
      else
      {
        result.Append(" and value ");
        result.Append(DataUtility.ConvertToString(Value2));
      }
    }

    // Writes "null" only when the constant, Value and Value2 are all null.
    if (!hasAnyValue)
    {
      result.Append("null");
    }

    if (EquationOperation != EquationOperation.None)
    {
      result.Append(", equation operation ");
      result.Append(EquationOperation.ToString());
    }

    if (SubQueryObject != null)
    {
      result.Append(", sub query ");
      result.Append(SubQueryObject.ToString());
    }

    return result.ToString();
  }
}
