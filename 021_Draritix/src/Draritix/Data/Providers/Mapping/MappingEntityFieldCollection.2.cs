/*
 * Builds a field collection that wraps another one for a given table and its time-travel table. It
 * stores both table names and the wrapped collection, then fills its own entries from the wrapped
 * collection.
 */
using System.Collections.Generic;
using System.Diagnostics;
using Draritix.Basics;

namespace Draritix.Data.Providers.Mapping;

public partial class MappingEntityFieldCollection : EntityFieldCollection
{
  #region Constructor

  public MappingEntityFieldCollection(GlobalState                owner
                                    , ExecutionOptions           executionOptions
                                    , EntityFieldCollection      wrappedEntityFieldCollection
                                    , string                     fullQualifiedTableName
                                    , string                     timeTravelTableFullQualifiedName
                                    )
  {
    // These checks use Trace.Assert rather than exceptions. The IsNullOrEmpty checks also reject
    // empty names, although their messages mention only null.
    Trace.Assert(wrappedEntityFieldCollection != null, "Wrapped entity field collection cannot be null!");
    Trace.Assert(!string.IsNullOrEmpty(fullQualifiedTableName), "Table name cannot be null!");
    Trace.Assert(!string.IsNullOrEmpty(timeTravelTableFullQualifiedName), "Time travel table name cannot be null!");

    WrappedEntityFieldCollection          = wrappedEntityFieldCollection;
    _fullQualifiedTableName               = fullQualifiedTableName;
    _timeTravelTableFullQualifiedName     = timeTravelTableFullQualifiedName;

    // Each key and column pair is copied once, at construction, so the entries reflect the wrapped
    // collection as it was at that point.
    foreach (KeyValuePair<string, DatabaseColumn> entry in wrappedEntityFieldCollection)
    {
      // Calling base.Add explicitly uses the EntityFieldCollection implementation, even if this
      // class defines its own Add.
      base.Add(owner, executionOptions, entry.Key, entry.Value);
    }
  }

  #endregion
}
