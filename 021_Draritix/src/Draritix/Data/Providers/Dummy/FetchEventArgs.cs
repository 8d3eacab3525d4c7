using Draritix.Basics;
using System;

namespace Draritix.Data.Providers.Dummy;

/// <summary>
/// Event data for fetching rows of a query.
/// </summary>
public class FetchEventArgs : EventArgs
{
   /// <summary>
   /// The setters are private, so handlers can read Owner and QueryObject but cannot replace them.
   /// </summary>
   public FetchEventArgs(GlobalState owner, ExecutionOptions executionOptions, QueryObject queryObject)
   {
      Owner = owner;
      QueryObject = queryObject;
   }

   public GlobalState Owner { get; private set; }

   public QueryObject QueryObject { get; private set; }
}
