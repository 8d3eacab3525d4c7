using System.Linq;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

public partial class GroupByIterator : FirehoseResultSet
{
    /// <summary>
    /// Computes the value of an aggregate over the rows of one group.
    /// </summary>
    /// <param name="group">Rows of the group.</param>
    /// <param name="isToApplyDefaults">Whether the group counts as empty, giving the value of an empty group.</param>
    /// <param name="rowFunctionContext">Row of the PSQL variables.</param>
    /// <param name="sourceColumnDefinitions">Fields of the old and new trigger rows.</param>
    /// <param name="evaluationContext">Old trigger row.</param>
    /// <param name="evaluationContextCurrent">New trigger row.</param>
    /// <param name="targetColumnDefinitions">Fields of the source trigger row.</param>
    /// <param name="physicalPreviousTargetRow">Source trigger row.</param>
    public delegate object ConstantProjectionFunction(
        GlobalState                     owner,
        ExecutionOptions                executionOptions,
        SqlExecutionStep                sqlExecutionStep,
        SparseArrayPool                 sparseArrayPool,
        IGrouping<object, ISparseArray> group,
        bool                            isToApplyDefaults,
        ISparseArray                    rowFunctionContext,
        SqlColumnDefinitionCollection   sourceColumnDefinitions,
        ISparseArray                    evaluationContext,
        ISparseArray                    evaluationContextCurrent,
        SqlColumnDefinitionCollection   targetColumnDefinitions,
        ISparseArray                    physicalPreviousTargetRow);
}
