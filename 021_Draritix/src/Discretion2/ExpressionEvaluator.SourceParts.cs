/*
 * Resolves each FROM source of a query into rows, then runs one query part over them: join,
 * filter, group, window, project and deduplicate. ResolveSource checks, in turn, CTEs and inline
 * subqueries, table functions, the single-row dual table, cached tables, replica tables, the
 * "bubsh" history naming, versioned parameter tables, catalog functions and compiled view
 * definitions. ExecutePart builds a JoinExecution, places each condition at the earliest source
 * stage it can be checked, and pushes per-source requests down when no right, full or hierarchical
 * join forbids it. Resolved tables are shared through the SubQueryCache passed along every call,
 * and row counts are added to a static counter read by TotalRowCount.
 */
namespace Discretion2
{
  internal sealed partial class ExpressionEvaluator
  {
    /// <summary>
    /// Builds a ColumnDefinition for one FROM source, taking the first branch that matches. Results
    /// are cached in state.Tables under the source name or a CTE key, but only when no non-empty
    /// request has narrowed the rows. A narrowed result must not be reused by a later, unrestricted
    /// reference to the same source. Throws EvaluationException when no branch can supply the
    /// table.
    /// </summary>
    private ExpressionEvaluator.ColumnDefinition ResolveSource (
      ExpressionEvaluator.ColumnSource table,
      Draritix.Data.Providers.Dummy.DummyEstateContext context,
      int depth,
      System.Collections.Generic.Dictionary<string,ExpressionEvaluator.QueryDefinition> ctes,
      ExpressionEvaluator.SubQueryCache state,
      ExpressionEvaluator.Environment2 env,
      ExpressionEvaluator.PartRequest request = null)
    {
      ExpressionEvaluator.ColumnDefinition source = new ExpressionEvaluator.ColumnDefinition () { Table = table };
      string source1;
      ExpressionEvaluator.ColumnDefinition visited;
      // Inline subqueries (Scope) and named CTEs both run as full queries. Only named CTEs are
      // cached, because an inline subquery belongs to this one reference.
      if (table.Scope != null || table.Alias != null && ctes.ContainsKey (table.Alias))
      {
        ExpressionEvaluator.QueryDefinition query = table.Scope ?? ctes[table.Alias ?? throw new Draritix.Basics.DraritixSystemException (context.Replica.Owner, context.Replica.ExecutionOptions, "itgendmy049", "Missing table of the common table expression.", null, null, null, null, false, new System.Guid?(), false, null, null, null, null, null, null, null, null, null)];
        // The key comes from the identity hash of the query object, not from its text. Every
        // reference to the same CTE definition object therefore maps to the same cache entry.
        string key = "cte#" + System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode (query).ToString (System.Globalization.CultureInfo.InvariantCulture);
        ExpressionEvaluator.ColumnDefinition cached;
        // A cached CTE is rebound to this reference's ColumnSource through WithTable, so the alias
        // and join data of this use apply to the shared rows.
        if (table.Scope == null && state.Tables.TryGetValue (key, out cached))
          return cached.WithTable (table);
        // The CTE runs with a null environment, so it cannot see columns of the outer query. Its
        // order keys (Item2) are dropped and only the projected row dictionaries are kept.
        this.FillSourceRows (source, System.Linq.Enumerable.ToList<System.Collections.Generic.Dictionary<string,object>> (System.Linq.Enumerable.Select<(System.Collections.Generic.Dictionary<string,object>, object[]), System.Collections.Generic.Dictionary<string,object>> ((System.Collections.Generic.IEnumerable<(System.Collections.Generic.Dictionary<string, object>, object[])>) this.ExecuteQuery (query, context, depth, ctes, (ExpressionEvaluator.Environment2) null, state, request), (System.Func<(System.Collections.Generic.Dictionary<string, object>, object[]), System.Collections.Generic.Dictionary<string, object>>) (x => x.Item1))), query);
        if (table.Scope == null && (request == null || request.IsEmpty))
          state.Tables[key] = source;
        return source;
      }
      // A named source with a Name is a table function. Its argument expressions are evaluated
      // once in the current environment before the call.
      if (table.Name != null)
      {
        string[] functionColumns;
        System.Collections.Generic.List<System.Collections.Generic.Dictionary<string,object>> functionRows;
        if (!EmulatedCatalog.TryInvokeTable (table.Name, context, System.Linq.Enumerable.ToArray<object> (System.Linq.Enumerable.Select<ExpressionEvaluator.Expression2, object> (table.Expressions, (System.Func<ExpressionEvaluator.Expression2, object>) (ag => ag.EvaluateChecked (env)))), out functionColumns, out functionRows))
          throw new ExpressionEvaluator.EvaluationException ("Table function '" + table.Name + "'.");
        source.Columns = functionColumns;
        source.Rows = System.Linq.Enumerable.ToList<ExpressionEvaluator.RowSource> (System.Linq.Enumerable.Select<System.Collections.Generic.Dictionary<string,object>, ExpressionEvaluator.RowSource> (functionRows, (System.Func<System.Collections.Generic.Dictionary<string,object>, ExpressionEvaluator.RowSource>) (at => new ExpressionEvaluator.RowSource () { Values = at })));
        return source;
      }
      source1 = table.Alias ?? throw new Draritix.Basics.DraritixSystemException (context.Replica.Owner, context.Replica.ExecutionOptions, "itgendmy050", "Missing table of the source.", null, null, null, null, false, new System.Guid?(), false, null, null, null, null, null, null, null, null, null);
      string source2 = source1;
      // Both spellings, in any letter case, yield one row with no columns. Expressions that need
      // no table still produce exactly one result row. This row is never cached.
      if (string.Equals (source2, "dual", System.StringComparison.OrdinalIgnoreCase) || string.Equals (source2, "sys.dual", System.StringComparison.OrdinalIgnoreCase))
      {
        source.Rows.Add (new ExpressionEvaluator.RowSource () { Values = new System.Collections.Generic.Dictionary<string,object> () });
        return source;
      }
      if (state.Tables.TryGetValue (source2, out visited))
        return visited.WithTable (table);
      // A real replica table is preferred. Failing that, the same name with "_v" appended is
      // tried, so "foo" falls back to "foo_v". Otherwise str2 stays null.
      string str2 = context.Replica.HasTable (source2) ? source2 : (context.Replica.HasTable (source2 + "_v") ? source2 + "_v" : (string) null);
      // This path applies only when no replica table matched directly. For example, "bubshabc"
      // captures "abc" and then looks for "bubs_abc_v" before "bubs_abc". The backing table must
      // have at least one column.
      System.Text.RegularExpressions.Match match = System.Text.RegularExpressions.Regex.Match (source2, "^bubsh([a-z0-9_#]+)$", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.CultureInvariant);
      if (str2 == null && match.Success)
      {
        string present = context.Replica.HasTable ("bubs_" + match.Groups[1].Value + "_v") ? "bubs_" + match.Groups[1].Value + "_v" : (context.Replica.HasTable ("bubs_" + match.Groups[1].Value) ? "bubs_" + match.Groups[1].Value : (string) null);
        if (present != null && context.Replica.Columns (present).Count > 0)
        {
          string str3 = context.Replica.PrimaryKey (present);
          source.HasColumnNames = true;
          source.PrefixFirst = true;
          // The prefix is the primary key's text before its first underscore, so a key "ABC_ID"
          // gives "ABC". With no primary key the prefix is empty.
          source.ColumnPrefix = str3?.Split ('_')[0] ?? string.Empty;
          string valUnterminated = match.Groups[1].Value;
          string[] array = System.Linq.Enumerable.ToArray<string> (System.Linq.Enumerable.Concat<string> (new string[3]
          {
            "H_ID",
            "H_DATUM_START",
            "H_DATUM_EINDE"
          }, ReplicaTracking.GetTrackingKeys (valUnterminated, source.ColumnPrefix)));
          // ColumnCount records only the backing table's own columns, before the synthetic ones
          // are appended.
          source.ColumnCount = context.Replica.Columns (present).Count;
          source.Columns = System.Linq.Enumerable.ToArray<string> (System.Linq.Enumerable.Concat<string> (context.Replica.Columns (present), System.Linq.Enumerable.Where<string> (array, (System.Func<string, bool>) (ay => !System.Linq.Enumerable.Contains<string> (context.Replica.Columns (present), ay, System.StringComparer.OrdinalIgnoreCase)))));
          System.Collections.Generic.IReadOnlyList<Draritix.Data.Providers.Dummy.DummyReplicaRow> dummyReplicaRowList = context.Rows (present);
          System.Collections.Generic.List<ExpressionEvaluator.RowSource> cas1 = new System.Collections.Generic.List<ExpressionEvaluator.RowSource> ();
          foreach (Draritix.Data.Providers.Dummy.DummyReplicaRow dummyReplicaRow in dummyReplicaRowList)
          {
            System.Collections.Generic.Dictionary<string,object> dictionary1 = new System.Collections.Generic.Dictionary<string,object> (System.StringComparer.OrdinalIgnoreCase);
            // Overrides use a case-insensitive dictionary, so later lookups by any letter case
            // find these values. H_ID is the row's primary key value, or null when the table has
            // no primary key.
            dictionary1["H_ID"] = str3 == null ? null : dummyReplicaRow[str3];
            dictionary1["H_DATUM_START"] = new System.DateTime (1900, 1, 1, 0, 0, 0, System.DateTimeKind.Utc);
            dictionary1["H_DATUM_EINDE"] = new System.DateTime (4712, 12, 31, 0, 0, 0, System.DateTimeKind.Utc);
            System.Collections.Generic.Dictionary<string,object> dictionary2 = dictionary1;
            ReplicaTracking.AddTrackingValues (context, valUnterminated, source.ColumnPrefix, dummyReplicaRow, dictionary2);
            // Each current row keeps its replica row for ordinary columns. The override dictionary
            // supplies the synthetic history and tracking values.
            cas1.Add (new ExpressionEvaluator.RowSource () { Row = new Draritix.Data.Providers.Dummy.DummyReplicaRow?(dummyReplicaRow), Overrides = dictionary2 });
          }
          // History rows from ReplicaTracking come after all current rows. Each carries its own
          // row and override values.
          foreach ((Draritix.Data.Providers.Dummy.DummyReplicaRow row, System.Collections.Generic.Dictionary<string,object> props) in (System.Collections.Generic.IEnumerable<(Draritix.Data.Providers.Dummy.DummyReplicaRow, System.Collections.Generic.Dictionary<string,object>)>) ReplicaTracking.EnumerateProjectHistory (context, valUnterminated, source.ColumnPrefix, dummyReplicaRowList))
            cas1.Add (new ExpressionEvaluator.RowSource () { Row = new Draritix.Data.Providers.Dummy.DummyReplicaRow?(row), Overrides = props });
          source.Rows = cas1;
          state.Tables[source2] = source;
          return source;
        }
      }
      if (str2 != null && context.Replica.Columns (str2).Count > 0)
      {
        // Applies only when a non-empty request narrows this source, the row count resolver
        // reports zero rows, and the name belongs to no function, picklist or code-value registry.
        // In that case the table's compiled view definition runs with the request pushed down.
        if (request != null && !request.IsEmpty && context.Replica.RowCountResolver != null && context.Replica.RowCountResolver (str2) == 0 && !ExpressionEvaluator.IsRegisteredName (str2))
        {
          ExpressionEvaluator visitor = Draritix.Data.Providers.Dummy.DummyEstateViewDefinitions.GetCompiledQuery (str2, context.Replica.DataFolders);
          if (visitor != null)
          {
            source.HasColumnNames = true;
            source.Columns = System.Linq.Enumerable.ToArray<string> (context.Replica.Columns (str2));
            source.PrefixFirst = !str2.EndsWith ("_v", System.StringComparison.OrdinalIgnoreCase) && !str2.EndsWith ("_r", System.StringComparison.OrdinalIgnoreCase);
            source.ColumnPrefix = context.Replica.PrimaryKey (str2)?.Split ('_')[0] ?? string.Empty;
            System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> customInstanceDefinitionModels1;
            // Recoverable query errors yield an empty source instead of failing the whole query,
            // but only while SQL debugging is off. With debugging on, the exception propagates.
            try
            {
              customInstanceDefinitionModels1 = System.Linq.Enumerable.ToList<System.Collections.Generic.Dictionary<string, object>> (System.Linq.Enumerable.Select<(System.Collections.Generic.Dictionary<string, object>, object[]), System.Collections.Generic.Dictionary<string, object>> ((System.Collections.Generic.IEnumerable<(System.Collections.Generic.Dictionary<string, object>, object[])>) visitor.ExecuteView (context, depth + 1, state, request), (System.Func<(System.Collections.Generic.Dictionary<string, object>, object[]), System.Collections.Generic.Dictionary<string, object>>) (x => x.Item1)));
            }
            catch (System.Exception ex) when (Draritix.Data.Providers.Dummy.DummyEstateViewDefinitions.IsRecoverableQueryError (ex) && !Draritix.Basics.RuntimeSettings.Current.Data.Providers.Estate.SqlDebugEnabled)
            {
              customInstanceDefinitionModels1 = new System.Collections.Generic.List<System.Collections.Generic.Dictionary<string, object>> ();
            }
            // The row counter grows by the number of view rows produced here. This narrowed result
            // is not cached.
            System.Threading.Interlocked.Add (ref ExpressionEvaluator.lastExecutionTicks, (long) customInstanceDefinitionModels1.Count);
            source.Rows = System.Linq.Enumerable.ToList<ExpressionEvaluator.RowSource> (System.Linq.Enumerable.Select<System.Collections.Generic.Dictionary<string, object>, ExpressionEvaluator.RowSource> (customInstanceDefinitionModels1, (System.Func<System.Collections.Generic.Dictionary<string, object>, ExpressionEvaluator.RowSource>) (bn => new ExpressionEvaluator.RowSource () { Values = bn })));
            return source;
          }
        }
        source.HasColumnNames = true;
        source.Columns = System.Linq.Enumerable.ToArray<string> (context.Replica.Columns (str2));
        // Names ending in "_v" or "_r" get PrefixFirst false. All other tables resolve their
        // columns prefix first.
        source.PrefixFirst = !str2.EndsWith ("_v", System.StringComparison.OrdinalIgnoreCase) && !str2.EndsWith ("_r", System.StringComparison.OrdinalIgnoreCase);
        source.ColumnPrefix = context.Replica.PrimaryKey (str2)?.Split ('_')[0] ?? string.Empty;
        // Replica rows are wrapped without copying their values. Lookups read the DummyReplicaRow
        // directly, and no Values dictionary is built.
        source.Rows = System.Linq.Enumerable.ToList<ExpressionEvaluator.RowSource> (System.Linq.Enumerable.Select<Draritix.Data.Providers.Dummy.DummyReplicaRow, ExpressionEvaluator.RowSource> (context.Rows (str2), (System.Func<Draritix.Data.Providers.Dummy.DummyReplicaRow, ExpressionEvaluator.RowSource>) (bq => new ExpressionEvaluator.RowSource () { Row = new Draritix.Data.Providers.Dummy.DummyReplicaRow?(bq) })));
        state.Tables[source2] = source;
        return source;
      }
      // Matches names such as "bubs_abc_par_r" when no replica table had that name. The
      // three-character code "abc" picks a versioned table through FindVersionedTableByPrefix and
      // becomes the column prefix "ABC".
      System.Text.RegularExpressions.Match match1 = System.Text.RegularExpressions.Regex.Match (source2, "^bubs_([a-z0-9]{3})_par_r$", System.Text.RegularExpressions.RegexOptions.IgnoreCase | System.Text.RegularExpressions.RegexOptions.CultureInvariant);
      if (match1.Success)
      {
        string str4 = ExpressionEvaluator.FindVersionedTableByPrefix (context, match1.Groups[1].Value);
        if (str4 != null)
        {
          source.HasColumnNames = true;
          source.Columns = System.Linq.Enumerable.ToArray<string> (context.Replica.Columns (str4));
          source.ColumnPrefix = match1.Groups[1].Value.ToUpperInvariant ();
          source.Rows = System.Linq.Enumerable.ToList<ExpressionEvaluator.RowSource> (System.Linq.Enumerable.Select<Draritix.Data.Providers.Dummy.DummyReplicaRow, ExpressionEvaluator.RowSource> (context.Rows (str4), (System.Func<Draritix.Data.Providers.Dummy.DummyReplicaRow, ExpressionEvaluator.RowSource>) (br => new ExpressionEvaluator.RowSource () { Row = new Draritix.Data.Providers.Dummy.DummyReplicaRow?(br) })));
          state.Tables[source2] = source;
          return source;
        }
      }
      string[] columns;
      System.Collections.Generic.List<System.Collections.Generic.Dictionary<string,object>> customInstanceDefinitionModels2;
      // The catalog is tried as a table function with no arguments, so a bare function name can be
      // used like a table.
      if (EmulatedCatalog.TryInvokeTable (source2, context, System.Array.Empty<object> (), out columns, out customInstanceDefinitionModels2))
      {
        source.Columns = columns;
        source.Rows = System.Linq.Enumerable.ToList<ExpressionEvaluator.RowSource> (System.Linq.Enumerable.Select<System.Collections.Generic.Dictionary<string,object>, ExpressionEvaluator.RowSource> (customInstanceDefinitionModels2, (System.Func<System.Collections.Generic.Dictionary<string,object>, ExpressionEvaluator.RowSource>) (bs => new ExpressionEvaluator.RowSource () { Values = bs })));
        state.Tables[source2] = source;
        return source;
      }
      // The last resort is a compiled view definition. It runs one level deeper with the request
      // pushed down. Its column list falls back to the view's own select labels when it returns no
      // rows.
      ExpressionEvaluator visitor1 = Draritix.Data.Providers.Dummy.DummyEstateViewDefinitions.GetCompiledQuery (source2, context.Replica.DataFolders);
      if (visitor1 != null)
      {
        this.FillSourceRows (source, System.Linq.Enumerable.ToList<System.Collections.Generic.Dictionary<string,object>> (System.Linq.Enumerable.Select<(System.Collections.Generic.Dictionary<string, object>, object[]), System.Collections.Generic.Dictionary<string,object>> ((System.Collections.Generic.IEnumerable<(System.Collections.Generic.Dictionary<string, object>, object[])>) visitor1.ExecuteView (context, depth + 1, state, request), (System.Func<(System.Collections.Generic.Dictionary<string, object>, object[]), System.Collections.Generic.Dictionary<string, object>>) (x => x.Item1))), visitor1.Definition);
        if (request == null || request.IsEmpty)
          state.Tables[source2] = source;
        return source;
      }
      throw new ExpressionEvaluator.EvaluationException ("Table '" + source2 + "' is not in the replica.");
    }

    /// <summary>
    /// True when the function row sources, the picklist registry or the code-value lookup knows the
    /// name. Such names are never replaced by a compiled view in ResolveSource.
    /// </summary>
    private static bool IsRegisteredName (string name)
    {
      return FunctionRegistry.RowSources.ContainsKey (name) || PicklistRegistry.Find (name) != null || CodeValueLookup.CreateCodeValueSource (name) != null;
    }

    internal static long TotalRowCount
    {
      // Interlocked.Read makes the 64-bit read atomic even on 32-bit platforms. It matches the
      // Interlocked.Add calls that increase the counter.
      get => System.Threading.Interlocked.Read (ref ExpressionEvaluator.lastExecutionTicks);
    }

    /// <summary>
    /// Returns the first "_v" table in the replica whose primary key starts with the prefix plus an
    /// underscore, case-insensitively. For "abc" that is a key like "ABC_ID". Returns null when no
    /// table matches.
    /// </summary>
    private static string FindVersionedTableByPrefix (
      Draritix.Data.Providers.Dummy.DummyEstateContext context,
      string prefix)
    {
      string str;
      // The static identifierCache is shared across replicas, so a cached name is used only if the
      // current replica still has that table.
      if (ExpressionEvaluator.identifierCache.TryGetValue (prefix, out str) && str != null && context.Replica.HasTable (str))
        return str;
      string name = System.Linq.Enumerable.FirstOrDefault<string> (context.Replica.TableNames(), (System.Func<string, bool>) (tableName => tableName.EndsWith ("_v", System.StringComparison.OrdinalIgnoreCase) && (context.Replica.PrimaryKey (tableName)?.StartsWith (prefix + "_", System.StringComparison.OrdinalIgnoreCase) ?? false)));
      // Only a found name is cached. A miss scans every table name again on the next call.
      if (name != null)
        ExpressionEvaluator.identifierCache[prefix] = name;
      return name;
    }

    /// <summary>
    /// Fills a source from materialized row dictionaries and adds the row count to the shared
    /// counter.
    /// </summary>
    private void FillSourceRows (
      ExpressionEvaluator.ColumnDefinition source,
      System.Collections.Generic.List<System.Collections.Generic.Dictionary<string,object>> rows,
      ExpressionEvaluator.QueryDefinition visitor)
    {
      System.Threading.Interlocked.Add (ref ExpressionEvaluator.lastExecutionTicks, (long) rows.Count);
      // Column names come from the first row's keys. With no rows they fall back to the labels of
      // the first block's non-wildcard select columns, so an empty subquery still exposes its
      // named columns.
      source.Columns = rows.Count > 0 ? System.Linq.Enumerable.ToArray<string> (rows[0].Keys) : System.Linq.Enumerable.ToArray<string> (System.Linq.Enumerable.Select<ExpressionEvaluator.SelectColumn, string> (System.Linq.Enumerable.Where<ExpressionEvaluator.SelectColumn> (visitor.Blocks[0].Columns, (System.Func<ExpressionEvaluator.SelectColumn, bool>) (column => !column.IsWildcard)), (System.Func<ExpressionEvaluator.SelectColumn, string>) (column => column.Label)));
      source.Rows = System.Linq.Enumerable.ToList<ExpressionEvaluator.RowSource> (System.Linq.Enumerable.Select<System.Collections.Generic.Dictionary<string,object>, ExpressionEvaluator.RowSource> (rows, (System.Func<System.Collections.Generic.Dictionary<string,object>, ExpressionEvaluator.RowSource>) (row => new ExpressionEvaluator.RowSource () { Values = row })));
    }

    /// <summary>
    /// Returns the highest source index any column in the expression binds to. A condition on
    /// sources 0 and 2 gives 2, so it can be checked once source 2 joins. Returns 0 when no column
    /// is bound. Returns -1 when CollectStages refuses the expression, so it is applied only after
    /// the join.
    /// </summary>
    private static int GetMaxStage (ExpressionEvaluator.Expression2 expression, ExpressionEvaluator.Environment2 env)
    {
      System.Collections.Generic.HashSet<int> levels = new System.Collections.Generic.HashSet<int>();
      return !ExpressionEvaluator.CollectStages (expression, env, levels) ? -1 : (levels.Count != 0 ? System.Linq.Enumerable.Max (levels) : 0);
    }

    /// <summary>
    /// Walks the tree and adds the source index of every bound column. A column that does not bind
    /// is ignored, unless it is an unqualified "level" or "rownum", which makes the walk fail. Any
    /// node whose children are null also makes it fail.
    /// </summary>
    private static bool CollectStages (ExpressionEvaluator.Expression2 expression, ExpressionEvaluator.Environment2 env, System.Collections.Generic.HashSet<int> stages)
    {
      if (expression is ExpressionEvaluator.ColumnReference cbb)
      {
        ExpressionEvaluator.ColumnBinding depthAndTable = cbb.EvaluateChecked (env);
        if (depthAndTable != null)
        {
          stages.Add (depthAndTable.Index);
          return true;
        }
        return cbb.TableAlias != null || !string.Equals (cbb.ColumnName, "level", System.StringComparison.OrdinalIgnoreCase) && !string.Equals (cbb.ColumnName, "rownum", System.StringComparison.OrdinalIgnoreCase);
      }
      System.Collections.Generic.IEnumerable<ExpressionEvaluator.Expression2> childs = expression.GetChildren ();
      if (childs == null)
        return false;
      foreach (ExpressionEvaluator.Expression2 cay in childs)
      {
        if (!ExpressionEvaluator.CollectStages (cay, env, stages))
          return false;
      }
      return true;
    }

    /// <summary>
    /// Selects equality conditions that can drive a lookup for the given source. One side must bind
    /// only to that source, and the other only to earlier sources or to none. The pair is returned
    /// as (this source's side, other side), swapping the operands when needed. For source 2, "b.x =
    /// a.y" with a at index 0 gives (b.x, a.y).
    /// </summary>
    private static System.Collections.Generic.List<(ExpressionEvaluator.Expression2, ExpressionEvaluator.Expression2)> FindJoinPairs (
      System.Collections.Generic.List<ExpressionEvaluator.Expression2> conditions,
      int source,
      ExpressionEvaluator.Environment2 env)
    {
      System.Collections.Generic.List<(ExpressionEvaluator.Expression2, ExpressionEvaluator.Expression2)> valuesUnterminated = new System.Collections.Generic.List<(ExpressionEvaluator.Expression2, ExpressionEvaluator.Expression2)>();
      foreach (ExpressionEvaluator.Expression2 cay in conditions)
      {
        if (cay is ExpressionEvaluator.BinaryExpression cbf && cbf.IsEquals)
        {
          System.Collections.Generic.HashSet<int> levels1 = new System.Collections.Generic.HashSet<int> ();
          System.Collections.Generic.HashSet<int> levels2 = new System.Collections.Generic.HashSet<int> ();
          if (ExpressionEvaluator.CollectStages (cbf.Left, env, levels1) && ExpressionEvaluator.CollectStages (cbf.Right, env, levels2))
          {
            if (levels1.Count == 1 && levels1.Contains (source) && System.Linq.Enumerable.All<int> (levels2, (System.Func<int, bool>) (ad => ad < source)))
              valuesUnterminated.Add ((cbf.Left, cbf.Right));
            else if (levels2.Count == 1 && levels2.Contains (source) && System.Linq.Enumerable.All<int> (levels1, (System.Func<int, bool>) (aj => aj < source)))
              valuesUnterminated.Add ((cbf.Right, cbf.Left));
          }
        }
      }
      return valuesUnterminated;
    }

    /// <summary>
    /// Runs one query part and returns each output row with its evaluated order keys. The RowLimit
    /// path returns early, after the join and the remaining conditions, without grouping, the
    /// Offset filter, window functions, DISTINCT or order keys.
    /// </summary>
    private System.Collections.Generic.List<(System.Collections.Generic.Dictionary<string, object>, object[])> ExecutePart (
      ExpressionEvaluator.QueryPart specification,
      System.Collections.Generic.List<ExpressionEvaluator.Expression2> order,
      Draritix.Data.Providers.Dummy.DummyEstateContext context,
      int depth,
      System.Collections.Generic.Dictionary<string,ExpressionEvaluator.QueryDefinition> ctes,
      ExpressionEvaluator.Environment2 outer,
      ExpressionEvaluator.SubQueryCache state,
      ExpressionEvaluator.PreparedPart request = null)
    {
      ExpressionEvaluator.JoinExecution execution = new ExpressionEvaluator.JoinExecution ();
      execution.Owner = this;
      execution.context = context;
      execution.depth = depth;
      execution.ctes = ctes;
      execution.state = state;
      execution.part = specification;
      execution.request = request;
      // The environment starts with empty resolver and row arrays. They are replaced once the
      // sources are resolved, because resolving sources may already evaluate expressions in this
      // environment.
      execution.env = new ExpressionEvaluator.Environment2 ()
      {
        Context = context,
        Evaluator = this,
        Options = state,
        RowNumber = depth,
        Scopes = ctes,
        Parent = outer,
        Resolvers = System.Array.Empty<ExpressionEvaluator.ColumnDefinition> (),
        CurrentRow = System.Array.Empty<ExpressionEvaluator.RowSource> ()
      };
      execution.hierarchical = specification.RightSide != null || specification.LeftSide != null;
      // Conditions may be pushed to a join stage only without hierarchical clauses and without
      // right or full joins. Under those joins, filtering early would wrongly drop rows that must
      // survive as unmatched.
      bool flag2 = !execution.hierarchical && !System.Linq.Enumerable.Any<ExpressionEvaluator.ColumnSource> (specification.Sources, (System.Func<ExpressionEvaluator.ColumnSource, bool>) (bc => bc.JoinType == ExpressionEvaluator.JoinKind.Right || bc.JoinType == ExpressionEvaluator.JoinKind.Full));
      System.Collections.Generic.List<ExpressionEvaluator.Expression2> cayList = new System.Collections.Generic.List<ExpressionEvaluator.Expression2> ();
      if (specification.Where != null)
        ExpressionEvaluator.CollectColumnReferences (specification.Where, cayList);
      if (request != null)
        cayList.AddRange (request.Expressions);
      // Without pushdown each source gets a null request, so ResolveSource loads and may cache the
      // full table.
      execution.requests = flag2 ? this.BuildSourceRequests (specification, cayList, order, execution.env) : new ExpressionEvaluator.PartRequest[specification.Sources.Count];
      // CreateSource is called with each ColumnSource and its index, resolving the sources in FROM
      // order.
      execution.sources = System.Linq.Enumerable.ToArray<ExpressionEvaluator.ColumnDefinition> (System.Linq.Enumerable.Select<ExpressionEvaluator.ColumnSource, ExpressionEvaluator.ColumnDefinition> (specification.Sources, new System.Func<ExpressionEvaluator.ColumnSource, int, ExpressionEvaluator.ColumnDefinition> (execution.CreateSource)));
      execution.env.Resolvers = execution.sources;
      execution.env.CurrentRow = new ExpressionEvaluator.RowSource[execution.sources.Length];
      execution.atStage = new System.Collections.Generic.List<ExpressionEvaluator.Expression2>[execution.sources.Length];
      execution.remaining = new System.Collections.Generic.List<ExpressionEvaluator.Expression2> ();
      for (int index = 0; index < execution.atStage.Length; ++index)
        execution.atStage[index] = new System.Collections.Generic.List<ExpressionEvaluator.Expression2> ();
      foreach (ExpressionEvaluator.Expression2 cay in cayList)
      {
        // Conditions go to the stage of their highest source when that source joins as inner,
        // inner-alternate or full-alternate. Everything else, including every condition when
        // pushdown is off, goes to remaining and is checked after the full join.
        int a = flag2 ? ExpressionEvaluator.GetMaxStage (cay, execution.env) : -1;
        if (a >= 0)
        {
          switch (execution.sources[a].Table.JoinType)
          {
            case ExpressionEvaluator.JoinKind.Inner:
            case ExpressionEvaluator.JoinKind.InnerAlternate:
            case ExpressionEvaluator.JoinKind.FullAlternate:
              execution.atStage[a].Add (cay);
              continue;
          }
        }
        execution.remaining.Add (cay);
      }
      execution.prepared = new ExpressionEvaluator.ExpressionPlan[execution.sources.Length];
      execution.passed = new decimal();
      execution.rowCapacity = 0;
      // With a row limit the first source is joined in growing batches of 8, 32, 128, 512, 2048
      // and then 4096 rows. Work stops soon after enough output exists. The last batch is added
      // whole, so the result can exceed the limit.
      bool hasValue = request != null && request.RowLimit.HasValue;
      if (hasValue)
      {
        System.Collections.Generic.List<(System.Collections.Generic.Dictionary<string, object>, object[])> valuesUnterminated = new System.Collections.Generic.List<(System.Collections.Generic.Dictionary<string, object>, object[])>();
        System.Collections.Generic.List<ExpressionEvaluator.RowSource> firstRows = execution.sources[0].Rows;
        int num4 = 0;
        int num5 = 8;
        int repeatIndex = 0;
        while (num4 < firstRows.Count && (long) valuesUnterminated.Count < request.RowLimit.Value)
        {
          int count = System.Math.Min (num5, firstRows.Count - num4);
          System.Collections.Generic.List<ExpressionEvaluator.RowSource[]> tuples = execution.ApplyRemaining (execution.Join (firstRows.GetRange (num4, count)));
          num4 += count;
          num5 = System.Math.Min (num5 * 4, 4096);
          foreach (ExpressionEvaluator.RowSource[] rows in tuples)
          {
            ExpressionEvaluator.HierarchyState p = new ExpressionEvaluator.HierarchyState () { CurrentRow = rows };
            execution.env.Bind (p, repeatIndex);
            // Total is the 1-based count of rows produced so far, set after binding each row.
            execution.env.Total = (decimal) (repeatIndex = repeatIndex + 1);
            valuesUnterminated.Add ((execution.BuildRow (p), System.Array.Empty<object> ()));
          }
        }
        return valuesUnterminated;
      }
      System.Collections.Generic.List<ExpressionEvaluator.RowSource[]> tupleList = execution.ApplyRemaining (execution.Join (execution.sources[0].Rows));
      System.Collections.Generic.List<ExpressionEvaluator.HierarchyState> rows1 = new System.Collections.Generic.List<ExpressionEvaluator.HierarchyState>();
      if (specification.HasAggregate || specification.GroupBy.Count > 0)
      {
        // Plain GROUP BY is treated as a single grouping set. An aggregate with no GROUP BY
        // becomes one set with no expressions.
        System.Collections.Generic.List<System.Collections.Generic.List<ExpressionEvaluator.Expression2>> source1 = specification.GroupingSets;
        if (source1 == null)
        {
          source1 = [];
          source1.Add (specification.GroupBy);
        }
        foreach (System.Collections.Generic.List<ExpressionEvaluator.Expression2> groupBy in source1)
        {
          // For grouping sets, Visited holds the keys of GROUP BY expressions missing from the
          // current set. It is null when there are no grouping sets.
          System.Collections.Generic.HashSet<string> unterminatedTableLocals = specification.GroupingSets == null ? (System.Collections.Generic.HashSet<string>) null : new System.Collections.Generic.HashSet<string>(System.Linq.Enumerable.Where<string>(System.Linq.Enumerable.Select<ExpressionEvaluator.Expression2, string> (specification.GroupBy, (System.Func<ExpressionEvaluator.Expression2, string>) (bz => bz.Key)), (System.Func<string, bool>) (ca =>
          {
            string sig = ca;
            return !System.Linq.Enumerable.Any<ExpressionEvaluator.Expression2> (groupBy, (System.Func<ExpressionEvaluator.Expression2, bool>) (cb => cb.Key == sig));
          })), System.StringComparer.Ordinal);
          System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<ExpressionEvaluator.RowSource[]>> dictionary = new System.Collections.Generic.Dictionary<string, System.Collections.Generic.List<ExpressionEvaluator.RowSource[]>> (System.StringComparer.Ordinal);
          System.Collections.Generic.List<string> stringList = new System.Collections.Generic.List<string>();
          foreach (ExpressionEvaluator.RowSource[] current in tupleList)
          {
            execution.env.SetTuple (current);
            string key = string.Join ("\u0001", System.Linq.Enumerable.Select<ExpressionEvaluator.Expression2, string> (groupBy, execution.NameOf ?? (execution.NameOf = new System.Func<ExpressionEvaluator.Expression2, string> (execution.ToKeyString))));
            System.Collections.Generic.List<ExpressionEvaluator.RowSource[]> groupRows;
            if (!dictionary.TryGetValue (key, out groupRows))
            {
              dictionary[key] = groupRows = new System.Collections.Generic.List<ExpressionEvaluator.RowSource[]> ();
              // stringList keeps groups in the order first seen, which the dictionary does not
              // guarantee. Output groups follow input order.
              stringList.Add (key);
            }
            groupRows.Add (current);
          }
          // Aggregation over no rows with no grouping expressions still yields one group. An
          // aggregate over an empty table returns one row. With GROUP BY expressions, empty input
          // yields no rows.
          if (dictionary.Count == 0 && groupBy.Count == 0)
          {
            dictionary[string.Empty] = new System.Collections.Generic.List<ExpressionEvaluator.RowSource[]>();
            stringList.Add (string.Empty);
          }
          foreach (string groupKey in stringList)
          {
            System.Collections.Generic.List<ExpressionEvaluator.RowSource[]> groupRows = dictionary[groupKey];
            System.Collections.Generic.List<ExpressionEvaluator.HierarchyState> rowLoop = rows1;
            ExpressionEvaluator.HierarchyState p = new ExpressionEvaluator.HierarchyState ();
            p.Paths = groupRows;
            // An empty group gets a row array of nulls, one slot per source, so column lookups
            // find no row instead of failing.
            p.CurrentRow = groupRows.Count > 0 ? groupRows[0] : new ExpressionEvaluator.RowSource[execution.sources.Length];
            p.Visited = unterminatedTableLocals;
            rowLoop.Add (p);
          }
        }
      }
      else
      {
        rows1.AddRange (System.Linq.Enumerable.Select<ExpressionEvaluator.RowSource[], ExpressionEvaluator.HierarchyState> (tupleList, (System.Func<ExpressionEvaluator.RowSource[], ExpressionEvaluator.HierarchyState>) (cc => new ExpressionEvaluator.HierarchyState () { CurrentRow = cc })));
      }
      // Offset is evaluated per row after grouping. Only rows where it yields boolean true are
      // kept, and null or non-boolean results drop the row.
      if (specification.Offset != null)
      {
        System.Collections.Generic.List<ExpressionEvaluator.HierarchyState> pList = new System.Collections.Generic.List<ExpressionEvaluator.HierarchyState>();
        for (int index = 0; index < rows1.Count; ++index)
        {
          execution.env.Bind (rows1[index], index);
          object obj = specification.Offset.EvaluateChecked (execution.env);
          if (obj is bool && (bool) obj)
            pList.Add (rows1[index]);
        }
        rows1 = pList;
      }
      if (specification.WindowFunctions.Count > 0)
      {
        // Window values are computed once over the full filtered row list and stored per
        // expression. Projection then reads each row's value instead of evaluating the window
        // again.
        execution.env.CachedValues = new System.Collections.Generic.Dictionary<ExpressionEvaluator.ListExpression, object[]> ();
        foreach (ExpressionEvaluator.ListExpression cbs in specification.WindowFunctions)
          execution.env.CachedValues[cbs] = cbs.EvaluateWindow (execution.env, rows1);
      }
      System.Collections.Generic.List<(System.Collections.Generic.Dictionary<string, object>, object[])> valuesUnterminated1 = new System.Collections.Generic.List<(System.Collections.Generic.Dictionary<string, object>, object[])>();
      System.Collections.Generic.HashSet<string> stringSet = new System.Collections.Generic.HashSet<string>(System.StringComparer.Ordinal);
      for (int index1 = 0; index1 < rows1.Count; ++index1)
      {
        ExpressionEvaluator.RowValueResolver resolver = new ExpressionEvaluator.RowValueResolver ();
        resolver.Execution = execution;
        ExpressionEvaluator.HierarchyState row1 = rows1[index1];
        execution.env.Bind (row1, index1);
        // Total is set before the DISTINCT check, so it counts every row, including rows later
        // dropped as duplicates.
        execution.env.Total = (decimal) (index1 + 1);
        resolver.row = execution.BuildRow (row1);
        // Duplicates are found by joining the display strings of the built row's values. Two rows
        // whose values display the same count as equal even if their types differ.
        if (specification.Distinct && !stringSet.Add (string.Join ("\u0001", System.Linq.Enumerable.Select<object, string> (resolver.row.Values, (System.Func<object, string>) ExpressionEvaluator.ToDisplayString))))
          continue;
        // Order keys are resolved only for rows that are kept, and an empty array is used when
        // there is no ORDER BY.
        object[] objArray = order == null ? System.Array.Empty<object> () : System.Linq.Enumerable.ToArray<object> (System.Linq.Enumerable.Select<ExpressionEvaluator.Expression2, object> (order, new System.Func<ExpressionEvaluator.Expression2, object> (resolver.ResolveValue)));
        valuesUnterminated1.Add ((resolver.row, objArray));
      }
      return valuesUnterminated1;
    }

    /// <summary>
    /// Adds every column reference in the tree to the list. Returns false when any node has null
    /// children, and All then stops at that child, so collection may be partial.
    /// </summary>
    private static bool CollectColumnReferences (ExpressionEvaluator.Expression2 expression, System.Collections.Generic.List<ExpressionEvaluator.ColumnReference> columns)
    {
      if (expression is ExpressionEvaluator.ColumnReference cbb)
      {
        columns.Add (cbb);
        return true;
      }
      System.Collections.Generic.IEnumerable<ExpressionEvaluator.Expression2> childs = expression.GetChildren ();
      return childs != null && System.Linq.Enumerable.All<ExpressionEvaluator.Expression2> (childs, (System.Func<ExpressionEvaluator.Expression2, bool>) (child => ExpressionEvaluator.CollectColumnReferences (child, columns)));
    }

    /// <summary>
    /// True only when the tree has no column reference and every node reports its children.
    /// </summary>
    private static bool HasNoColumnReferences (ExpressionEvaluator.Expression2 expression)
    {
      if (expression is ExpressionEvaluator.ColumnReference)
        return false;
      System.Collections.Generic.IEnumerable<ExpressionEvaluator.Expression2> childs = expression.GetChildren ();
      return childs != null && System.Linq.Enumerable.All<ExpressionEvaluator.Expression2> (childs, new System.Func<ExpressionEvaluator.Expression2, bool>(ExpressionEvaluator.HasNoColumnReferences));
    }

    /// <summary>
    /// Plain substring checks on the expression's Key text, looking for either column marker.
    /// </summary>
    private static bool ReferencesRownumOrLevel (ExpressionEvaluator.Expression2 expression)
    {
      string ks = expression.Key;
      return ks.Contains ("col:.rownum") || ks.Contains ("col:.level");
    }

    /// <summary>
    /// Each access asks for default execution options without waiting, passing the shared
    /// globalState and the static executionOptions field by reference.
    /// </summary>
    private static Draritix.Basics.ExecutionOptions PushDownExecutionOptions => Draritix.Basics.ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting (ExpressionEvaluator.globalState, ref ExpressionEvaluator.executionOptions, "PushDownExecutionOptions");
  }
}
