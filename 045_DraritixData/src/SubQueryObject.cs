using Draritix.Basics;



namespace Draritix.Data;

/// <summary>
///    Object containing the information to fetch from a database api object.
/// </summary>
public class SubQueryObject: QueryObject
{
    #region Private fields

    private EntityFieldCollection _filterBase;

    #endregion

    #region Constructor

    /// <summary>
    ///    Initializes a new instance of the SubQueryObject class.
    /// </summary>
    public SubQueryObject(EntityFieldCollection filterBase, DatabaseColumnList fields) : base()
    {
        FilterBase = filterBase;
        SelectFields = fields;
    }

    #endregion

    /// <summary>
    ///    Collection of entity fields the filter is based on.
    /// </summary>
    public EntityFieldCollection FilterBase
    {
        get => _filterBase;
        set => _filterBase = value;
    }

    /// <summary>
    ///    Clone the object.
    /// </summary>
    public override QueryObject Clone(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The subquery clone passes the same FilterBase and SelectFields instances, not copies, so
        // changing the clone's column list also changes this object's list.
        SubQueryObject clone = new SubQueryObject(FilterBase, SelectFields);

        clone.NumberOfRows = NumberOfRows;
        clone.PointInTime = PointInTime;
        clone.StartIndex = StartIndex;

        if (FilterGroups == null)
        {
            clone.FilterGroups = null;
        }
        else
        {
            clone.FilterGroups = FilterGroups.Clone(owner, executionOptions);
        }

        if (SortExpressions == null)
        {
            clone.SortExpressions = null;
        }
        else
        {
            clone.SortExpressions = SortExpressions.Clone(owner, executionOptions);
        }

        return clone;
    }
}
