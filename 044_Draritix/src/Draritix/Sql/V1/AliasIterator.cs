/*
 * Wraps a source firehose result set under an alias, passing the alias, the qualify-all-fields
 * flag and FilterSource.Where to the base constructor.
 */
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V1;

/// <summary>
/// A firehose result set with column names prefixed by aliases.
/// </summary>
internal class AliasIterator : FirehoseResultSet
{
    public AliasIterator(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager, string alias, FirehoseResultSet sourceFirehoseResultSet, bool qualifyAllFields)
        : base(owner, executionOptions, manager, alias, sourceFirehoseResultSet, qualifyAllFields, FilterSource.Where)
    {}

    protected override bool IsRowCountPreserving =>
        true;
    
    /// <summary>
    /// Gives access to the wrapped result set that the base class holds.
    /// </summary>
    internal FirehoseResultSet Source => 
        sourceResultSet;
}
