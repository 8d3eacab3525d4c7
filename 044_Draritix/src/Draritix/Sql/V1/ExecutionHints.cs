using System.Collections.Generic;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// A collection of execution hints.
/// </summary>
public class ExecutionHints : List<ExecutionHint>
{
}

/// <summary>
/// An execution hint.
/// </summary>
public abstract class ExecutionHint
{
}

/// <summary>
/// Hint that a result set should be omitted when empty/zero rows.
/// </summary>
public class ResultSetOmitWhenEmptyExecutionHint : ExecutionHint
{
    public static void Handle(
        IProviderManager manager,
        ExecutionHints executionHints,
        FirehoseResultSet resultSet
    )
    {
        // A null hint collection counts as no hint, and only the presence of a hint matters, so
        // duplicates act like one.
        if (
            executionHints?.OfType<ResultSetOmitWhenEmptyExecutionHint>().FirstOrDefault() == null
            || resultSet.AuditInformation == null
        )
        {
            return;
        }

        // Only sets the flag; results without audit information are left untouched.
        resultSet.AuditInformation.OmitWhenEmpty = true;
    }
}

/// <summary>
/// Hint that a result set should be materialized to allow large result sets by disconnecting the concerning source
/// system before exhausting actual data.
///
/// The result set is therefore entirely read into memory and processing ends.
/// </summary>
public class MaterializeResultSetExecutionHint : ExecutionHint
{
    public static void Handle(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IProviderManager manager,
        ExecutionHints executionHints,
        ref FirehoseResultSet resultSet
    )
    {
        // A null hint collection leaves the result set unchanged.
        if (
            executionHints?.OfType<MaterializeResultSetExecutionHint>().FirstOrDefault() == null
        )
        {
            return;
        }

        // Replaces the caller's result set through the ref parameter, with the original wrapped
        // inside the materializing iterator, so later steps read the materialized rows.
        resultSet = new MaterializeResultSetIterator(owner, executionOptions, manager, resultSet);
    }
}
