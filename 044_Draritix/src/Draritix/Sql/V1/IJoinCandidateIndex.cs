/*
 * Returns, for one outer row, the candidate inner rows of a join.
 */
using Draritix.Data;
using Draritix.Basics;

namespace Draritix.Sql.V1;

interface IJoinCandidateIndex
{
  bool CanShortCut { get; }

  bool NeedsAdditionalCheck { get; }

  ISparseArray[] GetMatchingInnerRows(
    GlobalState owner,
    ExecutionOptions executionOptions,
    ISparseArray outerRow);
}
