/*
 * Shares one built plan of a correlated subquery among evaluations that have the same query tree
 * and execution identity, re-opening it instead of building a new one. Fetch claims a per-key
 * holder through an interlocked flag. The first claimant builds the plan, and later claimants
 * re-open it only while it is marked reopenable and the fixed date/time matches. Any evaluation
 * that cannot claim or adopt the plan falls back to a fresh plan of its own. When the plan is kept
 * for re-opening, the claim passes to Evaluation and ReleasingEnumerator, which give it back when
 * enumeration ends or is disposed.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading;

using Draritix.Basics;
using Draritix.Data;




namespace Draritix.Sql.V1
{
  /// <summary>
  /// A plan of a correlated subquery which is opened once and re-opened per evaluation
  /// when adhering to the adoption criterion.
  /// </summary>
  internal sealed class ReopenableSubqueryPlan
  {
    /// <summary>
    /// A holder starts not built, and BuildAndFetch moves it to reopenable or not reopenable. A
    /// failure in Fetch also sets not reopenable, and no code moves a holder out of that state
    /// again.
    /// </summary>
    private const int STATUS_NOT_BUILT    = 0;
    private const int STATUS_REOPENABLE   = 1;
    private const int STATUS_NOT_REOPENABLE = 2;

    /// <summary>
    /// Reopenable subquery plans per query tree and per execution identity, both held weakly.
    /// </summary>
    private static readonly ConditionalWeakTable<QueryTree, ConditionalWeakTable<object, ReopenableSubqueryPlan>> plansPerQueryTree
      = new();

    /// <summary>
    /// Read by Fetch and TryClaim outside any lock, hence volatile, so the status written by the
    /// building evaluation is seen by the others.
    /// </summary>
    private volatile int status;
    /// <summary>
    /// Claim flag: 0 means free and 1 means one evaluation owns plan, state and snapshot. It is set
    /// only by compare-exchange from 0 and cleared by Volatile.Write, so at most one evaluation
    /// reads the shared plan at a time.
    /// </summary>
    private          int inUse;

    /// <summary>
    /// Kept from the build; Reopen rebinds the state and reads the plan again, raising itgensql937
    /// if either is still null.
    /// </summary>
    private QueryPlan                        plan;
    private CorrelatedQueryStatePerExecution state;

    /// <summary>
    /// UTC date/time fixed for the execution that built the plan. A later evaluation adopts the
    /// plan only when its own fixed date/time equals this value, and Reopen passes this value on to
    /// the rebound state.
    /// </summary>
    private DateTime fixedUtcNowDateTime;

    /// <summary>
    /// Set only when the build created no per-execution state and NewIfAdoptable returned a
    /// snapshot; Reopen applies it before each read.
    /// </summary>
    private PlanExecutionSnapshot? snapshot;

    /// <summary>
    /// The claim, the build and the adoption checks all happen during this call, before any row of
    /// the returned sequence is enumerated.
    /// </summary>
    internal static IEnumerable<ISparseArray> Fetch
    (
      GlobalState                  owner,
      ExecutionOptions             executionOptions,
      SqlExecutionStep             sqlExecutionStep,
      QueryState               queryState,
      QueryTree                    queryTree,
      IQueryStatePerExecution      queryStatePerExecution,
      ISparseArray?                enclosingRow,
      ISparseArray?                pSqlVariableRow,
      SqlColumnDefinitionCollection oldNewTriggerFields,
      ISparseArray?                oldTriggerRow,
      ISparseArray?                newTriggerRow,
      SqlColumnDefinitionCollection sourceTriggerFields,
      ISparseArray?                sourceTriggerRow
    )
    {
      // Captures the arguments so that the fallback, the build and later re-enumerations of an
      // Evaluation all use the values of this call.
      var binding
        = new Binding
          (
            owner,
            executionOptions,
            sqlExecutionStep,
            queryState,
            queryTree,
            queryStatePerExecution,
            enclosingRow,
            pSqlVariableRow,
            oldNewTriggerFields,
            oldTriggerRow,
            newTriggerRow,
            sourceTriggerFields,
            sourceTriggerRow
          );

      // ConditionalWeakTable.GetValue stores one value per key, so concurrent callers for the same
      // query tree get the same inner table.
      var plansForQueryTree
        = plansPerQueryTree.GetValue(queryTree, _ => new ConditionalWeakTable<object, ReopenableSubqueryPlan>());

      // Keyed by the object GetExecutionIdentity returns; evaluations that yield the same identity
      // share one holder.
      var holder
        = plansForQueryTree.GetValue
          (
            CorrelatedQueryStatePerExecution.GetExecutionIdentity(queryStatePerExecution),
            _ => new ReopenableSubqueryPlan()
          );

      // Plan already in use, for instance by a concurrent or recursive evaluation:
      // plan of its own.
      if (Interlocked.CompareExchange(ref holder.inUse, 1, 0) != 0)
      {
        // The compare-exchange failed, so this path holds no claim and releases nothing.
        PlanReuseControl.CountSubPlanBusy();
        return binding.FetchFromAPlanOfItsOwn();
      }

      // Claimed.
      try
      {
        // A holder marked not reopenable is never adopted again; the claim is released first
        // because the fresh plan does not touch the holder.
        if (holder.status == STATUS_NOT_REOPENABLE)
        {
          Volatile.Write(ref holder.inUse, 0);
          return binding.FetchFromAPlanOfItsOwn();
        }

        // Because the claim is held, only one evaluation can see not built here; BuildAndFetch
        // keeps or releases the claim depending on the outcome.
        if (holder.status == STATUS_NOT_BUILT)
        {
          // Build and read this very one.
          return holder.BuildAndFetch(binding);
        }

        // Built. Adopt only when fixed date/time matches the moment the plan was built.
        if (holder.fixedUtcNowDateTime != queryStatePerExecution.GetFixedUtcNowDateTime(owner, executionOptions))
        {
          // A mismatch leaves the holder reopenable for later evaluations whose date/time matches;
          // only this evaluation falls back to a fresh plan.
          Volatile.Write(ref holder.inUse, 0);
          return binding.FetchFromAPlanOfItsOwn();
        }

        PlanReuseControl.CountSubPlanReopened();
        // The claim passes to the Evaluation, whose enumerator releases it when the rows are read
        // to the end or disposed.
        return new Evaluation(holder, binding, holder.Reopen(binding));
      }
      catch (Exception)
      {
        // Never re-open after a failure; later evaluations use a plan of their own.
        holder.status = STATUS_NOT_REOPENABLE;
        // The status is written before the release, so an evaluation that claims the holder next
        // sees it as not reopenable.
        Volatile.Write(ref holder.inUse, 0);

        throw;
      }
    }

    /// <summary>
    /// Runs while the caller holds the claim and the status is not built. It builds a plan whose
    /// state tracks the per-execution state created during the build, then records plan, state and
    /// fixed date/time and marks the holder reopenable or not. On the reopenable path the claim
    /// stays held for the returned Evaluation; otherwise it is released here. A failure propagates
    /// to Fetch, which marks the holder not reopenable.
    /// </summary>
    private IEnumerable<ISparseArray> BuildAndFetch
    (
      Binding binding
    )
    {
      var owner            = binding.Owner;
      var executionOptions = binding.ExecutionOptions;

      // State which records whether the build creates per-execution state.
      var stateToBuild
        = CorrelatedQueryStatePerExecution.ForReopenableSubquery
          (
            owner,
            executionOptions,
            binding.QueryState.Manager,
            binding.QueryStatePerExecution,
            binding.EnclosingRow
          );

      var planToBuild
        = new QueryPlan
          (
            owner,
            executionOptions,
            binding.SqlExecutionStep,
            binding.QueryTree,
            binding.QueryState.Manager,
            binding.QueryState.Parameters,
            null,
            null,
            stateToBuild
          );

      // BeginBuild and EndBuild bracket the first refresh of the firehose, so EndBuild reports
      // whether that refresh created per-execution state.
      stateToBuild.BeginBuild();

      FirehoseResultSet firehoseResultSet;
      bool              createdPerExecutionState;

      try
      {
        firehoseResultSet
          = planToBuild.RefreshCurrentFirehose(owner, executionOptions, binding.SqlExecutionStep);
      }
      finally
      {
        // Placed in finally so the build bracket is closed even when the refresh throws.
        createdPerExecutionState = stateToBuild.EndBuild();
      }

      // Stored on both paths, though Reopen is reached only once the status is reopenable.
      plan  = planToBuild;
      state = stateToBuild;

      fixedUtcNowDateTime
        = binding.QueryStatePerExecution.GetFixedUtcNowDateTime(owner, executionOptions);

      // Re-open only when the build created no per-execution state.
      if (!createdPerExecutionState)
      {
        // NewIfAdoptable may return null, which also refuses re-opening.
        snapshot
          = PlanExecutionSnapshot.NewIfAdoptable
            (
              owner,
              executionOptions,
              firehoseResultSet
            );

        if (snapshot is not null)
        {
          status = STATUS_REOPENABLE;
          PlanReuseControl.CountSubPlanBuilt();

          // The first rows come from the plan just built; Evaluation hands them to its first
          // enumerator and re-opens the plan for any later enumeration.
          return new Evaluation(this, binding, binding.FetchFrom(planToBuild));
        }
      }

      // A plan is never re-opened; it is built per evaluation from now on.
      status = STATUS_NOT_REOPENABLE;
      PlanReuseControl.CountSubPlanRefused();

      // The built plan serves this evaluation once and is not kept for re-opening.
      var fetchedRows = binding.FetchFrom(planToBuild);

      // Not re-opened, so the claim is released right away.
      Volatile.Write(ref inUse, 0);

      return fetchedRows;
    }

    /// <summary>
    /// Makes the built plan serve a new evaluation. It binds the stored state to this evaluation's
    /// per-execution state and enclosing row through a fixed-date state carrying the build's
    /// date/time, then applies the snapshot and fetches with this binding's variable and trigger
    /// rows. The caller must hold the claim.
    /// </summary>
    private IEnumerable<ISparseArray> Reopen
    (
      Binding binding
    )
    {
      var owner            = binding.Owner;
      var executionOptions = binding.ExecutionOptions;

      if (plan is null || state is null)
      {
        throw
          new DraritixSystemException
          (
            owner,
            executionOptions,
            "itgensql937",
            "Missing plan of a re-opened subquery."
          );
      }

      // Bind the state to this evaluation, keeping the fixed date/time of the build.
      state.Rebind
      (
        owner,
        executionOptions,
        new QueryStatePerExecutionFixedDate
            (
              owner,
              executionOptions,
              binding.QueryState.Manager,
              fixedUtcNowDateTime,
              nameof (Reopen)
            ),
        binding.QueryStatePerExecution,
        binding.EnclosingRow
      );

      // Applied after rebinding and before the fetch, so the plan reads again from what the
      // snapshot holds.
      snapshot?.Apply();

      return binding.FetchFrom(plan);
    }

    /// <summary>
    /// The write is unconditional, so only the current holder of the claim may call this.
    /// </summary>
    private void Release()
    {
      Volatile.Write(ref inUse, 0);
    }

    /// <summary>
    /// Succeeds only for a reopenable, free holder; for a holder that is not built or not
    /// reopenable it returns false and Evaluation falls back to a plan of its own.
    /// </summary>
    private bool TryClaim()
    {
      return
        status == STATUS_REOPENABLE
        && Interlocked.CompareExchange(ref inUse, 1, 0) == 0;
    }

    /// <summary>
    /// The arguments of one evaluation of the subquery.
    /// </summary>
    private sealed class Binding
    {
      internal Binding
      (
        GlobalState                   owner,
        ExecutionOptions              executionOptions,
        SqlExecutionStep              sqlExecutionStep,
        QueryState                queryState,
        QueryTree                     queryTree,
        IQueryStatePerExecution       queryStatePerExecution,
        ISparseArray?                 enclosingRow,
        ISparseArray?                 pSqlVariableRow,
        SqlColumnDefinitionCollection oldNewTriggerFields,
        ISparseArray?                 oldTriggerRow,
        ISparseArray?                 newTriggerRow,
        SqlColumnDefinitionCollection sourceTriggerFields,
        ISparseArray?                 sourceTriggerRow
      )
      {
        Owner                = owner;
        ExecutionOptions     = executionOptions;
        SqlExecutionStep     = sqlExecutionStep;
        QueryState           = queryState;
        QueryTree            = queryTree;
        QueryStatePerExecution = queryStatePerExecution;
        EnclosingRow         = enclosingRow;
        PSqlVariableRow      = pSqlVariableRow;
        OldNewTriggerFields  = oldNewTriggerFields;
        OldTriggerRow        = oldTriggerRow;
        NewTriggerRow        = newTriggerRow;
        SourceTriggerFields  = sourceTriggerFields;
        SourceTriggerRow     = sourceTriggerRow;
      }

      internal GlobalState                    Owner                  { get; }
      internal ExecutionOptions               ExecutionOptions       { get; }
      internal SqlExecutionStep               SqlExecutionStep       { get; }
      internal QueryState                 QueryState             { get; }
      internal QueryTree                      QueryTree              { get; }
      internal IQueryStatePerExecution        QueryStatePerExecution { get; }
      internal ISparseArray?                  EnclosingRow           { get; }
      internal ISparseArray?                  PSqlVariableRow        { get; }
      internal SqlColumnDefinitionCollection  OldNewTriggerFields    { get; }
      internal ISparseArray?                  OldTriggerRow          { get; }
      internal ISparseArray?                  NewTriggerRow          { get; }
      internal SqlColumnDefinitionCollection  SourceTriggerFields    { get; }
      internal ISparseArray?                  SourceTriggerRow       { get; }

      /// <summary>
      /// The enclosing row and per-execution state are not passed here; they reach the plan through
      /// the state it was built with or rebound to.
      /// </summary>
      internal IEnumerable<ISparseArray> FetchFrom
      (
        QueryPlan queryPlan
      )
      {
        return
          queryPlan.Fetch
          (
            Owner,
            ExecutionOptions,
            SqlExecutionStep,
            PSqlVariableRow,
            OldNewTriggerFields,
            OldTriggerRow,
            NewTriggerRow,
            SourceTriggerFields,
            SourceTriggerRow
          );
      }

      /// <summary>
      /// Fallback whenever the shared plan cannot be claimed or adopted. Each call builds a fresh
      /// ForSubquery state and a fresh plan, so it shares nothing with the holder and needs no
      /// claim.
      /// </summary>
      internal IEnumerable<ISparseArray> FetchFromAPlanOfItsOwn()
      {
        var queryStatePerExecution
          = CorrelatedQueryStatePerExecution.ForSubquery
            (
              Owner,
              ExecutionOptions,
              QueryState.Manager,
              QueryStatePerExecution,
              EnclosingRow
            );

        var planOfItsOwn
          = new QueryPlan
            (
              Owner,
              ExecutionOptions,
              SqlExecutionStep,
              QueryTree,
              QueryState.Manager,
              QueryState.Parameters,
              null,
              null,
              queryStatePerExecution
            );

        return FetchFrom(planOfItsOwn);
      }
    }

    /// <summary>
    /// Claims the plan of the subquery on first enumeration and re-opens it afterwards.
    /// </summary>
    private sealed class Evaluation
      : IEnumerable<ISparseArray>
    {
      private readonly ReopenableSubqueryPlan                holder;
      private readonly Binding                               binding;
      private          IEnumerable<ISparseArray>?            firstRows;

      internal Evaluation
      (
        ReopenableSubqueryPlan    holder,
        Binding                   binding,
        IEnumerable<ISparseArray> firstRows
      )
      {
        this.holder    = holder;
        this.binding   = binding;
        this.firstRows = firstRows;
      }

      /// <summary>
      /// The first call takes firstRows by interlocked exchange, so exactly one enumerator receives
      /// the rows opened under the current claim and releases that claim. Any later call must claim
      /// the holder again and re-open it, and reads a fresh plan if it cannot. Example: enumerating
      /// twice reads the built rows first, then re-opened rows, or fresh rows if another evaluation
      /// holds the claim.
      /// </summary>
      public IEnumerator<ISparseArray> GetEnumerator()
      {
        // The rows which have been fetched by build or re-open already.
        var rows = Interlocked.Exchange(ref firstRows, null);

        if (rows is not null)
        {
          return new ReleasingEnumerator(holder, binding, rows);
        }

        // Enumerated again: re-open when the plan can be claimed, otherwise a plan of its own.
        if (!holder.TryClaim())
        {
          return binding.FetchFromAPlanOfItsOwn().GetEnumerator();
        }

        try
        {
          return new ReleasingEnumerator(holder, binding, holder.Reopen(binding));
        }
        catch (Exception)
        {
          // Reopen failed after the claim was taken, and no enumerator exists yet to release it,
          // so it is released here.
          holder.Release();

          throw;
        }
      }

      System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
      {
        return GetEnumerator();
      }
    }

    /// <summary>
    /// Releases the plan once when enumeration ends or stops.
    /// </summary>
    private sealed class ReleasingEnumerator
      : IEnumerator<ISparseArray>
    {
      private readonly ReopenableSubqueryPlan     holder;
      private readonly Binding                    binding;
      private readonly IEnumerable<ISparseArray>  rows;
      private          IEnumerator<ISparseArray>? inner;
      /// <summary>
      /// Stays 0 until the first Dispose; the interlocked exchange makes Release run once even when
      /// Dispose is called again or from MoveNext.
      /// </summary>
      private          int                        released;

      internal ReleasingEnumerator
      (
        ReopenableSubqueryPlan      holder,
        Binding                     binding,
        IEnumerable<ISparseArray>   rows
      )
      {
        this.holder  = holder;
        this.binding = binding;
        this.rows    = rows;
      }

      public ISparseArray Current
      {
        get
        {
          // Null before the first MoveNext, after disposal or for a null row, and each of these
          // raises itgensql938.
          var current = inner?.Current;

          if (current is null)
          {
            throw
              new DraritixSystemException
              (
                binding.Owner,
                binding.ExecutionOptions,
                "itgensql938",
                "No current row of a re-opened subquery."
              );
          }

          return current;
        }
      }

      object System.Collections.IEnumerator.Current => Current;

      public bool MoveNext()
      {
        // After release another evaluation may already own the plan, so no more rows are read from
        // it.
        if (Volatile.Read(in released) != 0)
        {
          return false;
        }

        try
        {
          // The inner enumerator is created on the first MoveNext.
          inner ??= rows.GetEnumerator();

          if (inner.MoveNext())
          {
            return true;
          }
        }
        catch (Exception)
        {
          // Releases the claim before rethrowing, so a failed read does not leave the holder
          // claimed.
          Dispose();

          throw;
        }

        // At the end of the rows the claim is released at once instead of waiting for the caller's
        // Dispose, so the next evaluation can claim the plan.
        Dispose();

        return false;
      }

      public void Reset()
      {
        // The claim is given up at the end, so reading again goes through a new GetEnumerator call
        // on Evaluation.
        throw
          new DraritixSystemException
          (
            binding.Owner,
            binding.ExecutionOptions,
            "itgensql939",
            "The rows of a re-opened subquery can not be read from the start again."
          );
      }

      public void Dispose()
      {
        if (Interlocked.Exchange(ref released, 1) != 0)
        {
          return;
        }

        try
        {
          // Release sits in finally so the claim is given back even when disposing the inner
          // enumerator throws.
          inner?.Dispose();
        }
        finally
        {
          holder.Release();
        }
      }
    }
  }
}
