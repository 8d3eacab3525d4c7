/*
 * Renames a source result set: passes the given alias, source and qualify flag straight to the
 * FirehoseResultSet base constructor, adding no behavior.
 */
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Sql.V2;

class AliasIterator : FirehoseResultSet
{
  public AliasIterator(
    GlobalState owner,
    ExecutionOptions executionOptions,
    IProviderManager manager,
    string alias,
    FirehoseResultSet sourceFirehoseResultSet,
    bool qualifyAllFields)
    : base(
      owner,
      executionOptions,
      manager,
      alias,
      sourceFirehoseResultSet, qualifyAllFields)
  {
  }
}
