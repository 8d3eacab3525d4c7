/*
 * Builds, for a set of query objects, one shared statement prefix from ProcessQueries and a lookup
 * from each finished statement to its parameters. Each query object's SQL is obtained once, and
 * the distinct dependency column names of all objects are passed, sorted, to ProcessQueries. Each
 * statement is the prefix, a space, the query's SQL and the optional sort clause. The returned
 * function finds a statement's ParameterList by exact text match. The view variant wraps each
 * query's SQL in a select-star derived table and gives dependency columns a different default
 * description.
 */
using System.Collections.Generic;
using System;
using System.Data;
using System.Linq;
using System.Text;
using Draritix.Basics;
using Draritix.Data.Operations;
using System.Runtime.CompilerServices;

namespace Draritix.Data
{
  public partial class AnsiSqlProviderBase
  {
    public Func<(string sqlStatement, QueryObject sqlParameters), (string querySql, ParameterList? parameters)>? CreateQueryStatement(
      GlobalState owner,
      ExecutionOptions executionOptions,
      IEnumerable<QueryObject> queryObjects,
      string? sortClause)
    {
      var sb = new StringBuilder();

      var maximumStringConstantLength = executionOptions.SqlMaximumStringConstantLength;

      // With a maximum of 3 this is " (nullable, byte[3], default '   ')", the default being that
      // many spaces.
      var defaultAdjustment = $" (nullable, byte[{maximumStringConstantLength}], default '{new string(' ', maximumStringConstantLength)}')";

      // Distinct drops names shared by several query objects; without it, ToDictionary would throw
      // on the duplicate key.
      var dependencyColumnNames = queryObjects
        .SelectMany(w => w.DependencyColumnNames)
        .Distinct()
        .ToDictionary(w => w, w => defaultAdjustment);

      var queriesReolvedWithParameters = queryObjects
        .Select(w =>
        (
          GetQueryObjectSqlSql(
            owner,
            executionOptions,
            w),
          w
        ))
        .ToArray();

      // The names are passed sorted, so the prefix does not depend on the order in which the query
      // objects list them.
      var sqlStatementBuilderIntermediateResult = this.ProcessQueries(
        owner,
        executionOptions,
        queriesReolvedWithParameters.Select(q => q.Item1).ToArray(),
        dependencyColumnNames.Keys.OrderBy(w => w).ToList());

      var queryResolver = queriesReolvedWithParameters
          .Select(c =>
          {
            // One StringBuilder is reused, so Clear is needed for each query. ToArray forces each
            // statement to be built and copied out with ToString before the next one starts.
            sb.Clear();
            sb.Append(sqlStatementBuilderIntermediateResult);
            sb.Append(' ');
            sb.Append(c.Item1);

            if (!String.IsNullOrEmpty(sortClause))
            {
              sb.Append(" " + sortClause);
            }

            var parameters = this.GetQueryObjectSqlParameters(
              owner,
              executionOptions,
              c.Item2);

            return (sb.ToString(), parameters);
          })
          .ToArray()
        ;

      // Keys are complete statements, sort clause included; two query objects that produce
      // identical text make ToDictionary throw.
      var queryResolverDictionary = queryResolver
        .Select(q => new
        {
          q.Item1,
          q.Item2
        })
        .ToDictionary(w => w.Item1, w => w.Item2);

      // Function to resolve a query string + placeholders to an SQl parameter object.
      //
      return (w =>
        {
          // A statement string not built above raises KeyNotFoundException.
          return queryResolverDictionary[w.sqlStatement];
        }
      );
    }

    public Func<(string sqlStatement, QueryObject sqlParameters), (string querySql, ParameterList? parameters)>? CreateQueryViewStatement(
      GlobalState owner,
      ExecutionOptions executionOptions,
      IEnumerable<QueryObject> queryObjects,
      string? sortClause)
    {
      var sb = new StringBuilder();

      var dependencyColumnNames = queryObjects
        .SelectMany(w => w.DependencyColumnNames)
        .Distinct()
        .ToDictionary(
          w => w,
          w => $" (nullable, text100, default '')");

      // Each query's SQL becomes a parenthesised "select * from" that SQL, with a trailing line
      // comment and a newline after each part.
      var queriesReolvedWithParameters = queryObjects
          .Select(w =>
          (
            $"(select -- itgenase269 \n" +
            $"  * -- itgenase270 \n" +
            $"from {GetQueryObjectSqlSql(owner, executionOptions, w)})",

            w
          ))
          .ToArray()
        ;

      var sqlStatementBuilderIntermediateResult = this.ProcessQueries(
        owner,
        executionOptions,
        queriesReolvedWithParameters.Select(q => q.Item1).ToArray(),
        dependencyColumnNames.Keys.OrderBy(w => w).ToList());

      var queryResolver = queriesReolvedWithParameters
          .Select(c =>
          {
            sb.Clear();
            sb.Append(sqlStatementBuilderIntermediateResult);
            sb.Append(" ");
            sb.Append(c.Item1);

            if (!String.IsNullOrEmpty(sortClause))
            {
              sb.Append(" ");
              sb.Append(sortClause);
            }

            ParameterList? parameters = this.GetQueryObjectSqlParameters(
              owner,
              executionOptions,
              c.Item2);

            var sqlStatement = sb.ToString();

            return
            (
              sqlStatement,
              parameters
            );
          })
          .ToArray()
        ;

      var queryResolverDictionary = queryResolver
        .Select(q => new
        {
          q.Item1,
          q.Item2
        })
        .ToDictionary(w => w.Item1, w => w.Item2);

      // Function to resolve a query string + placeholders to an SQl parameter object.
      //
      return (w =>
      {
        return queryResolverDictionary[w.sqlStatement];
      }
      );
    }
  }
}
