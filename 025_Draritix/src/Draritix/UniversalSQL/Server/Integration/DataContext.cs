using Draritix.Basics;

#if !NETFRAMEWORK
  using Microsoft.Extensions.Hosting;
#endif

using Draritix.Data;

using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

namespace Draritix.UniversalSQL.Server.Integration
{
  /// <summary>
  ///   Data context for Draritix instantiation from the more generic
  ///   controller.
  /// </summary>
  public class DataContext : DataContextBase
  {
    /// <param name="owner">GlobalState.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="previous">Previous data context, if any.</param>
    internal DataContext(
      GlobalState owner,
      ExecutionOptions executionOptions,
      DataContextBase? previous
      )
      : base
      (
      owner,
      executionOptions,
      new ActionProcedures(),
      new DefaultTranslations(),
      new Rules(),
      new Modules(),
      previous
      )
    {
    }

    /// <param name="owner">GlobalState.</param>
    /// <param name="executionOptions">Execution options.</param>
    public static DataContext GetCurrent(
      GlobalState owner,
      ExecutionOptions executionOptions
      )
    {
      return GetDataContext(
        owner,
        executionOptions,
        (c => new DataContext(owner, executionOptions, c))
        );
    }

    public override string SystemName
    {
      get { return "Draritix"; }
    }

    public override string Version
    {
      get { return "$Id: DataContext.cs 15361 2016-06-27 23:24:05Z jdoe $"; }
    }
  }
}
