/*
 * Passes on only those rows of an asynchronous stream whose ACL cell names at least one configured
 * role, handing each kept row to the consumer as it is pulled. The constructor validates its
 * inputs once. Each call to GetAsyncEnumerator walks the source anew with fresh counters and
 * writes debug traces of rows in, rows without labels and rows kept.
 */
#nullable enable

using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Asynchronous row by row ACL-based security enumerable.
/// </summary>
/// <typeparam name="T">Type the input enumerable contains; currently expecting only <c>ISparseArray</c>.</typeparam>
internal class RlsSecurityAsyncEnumerable<T>
  :
    IAsyncRlsSecurityEnumerable< T >
  where T
    :
      ISparseArray
{
  private readonly GlobalState                                  owner;
  private readonly ExecutionOptions                             executionOptions;
  private readonly IAsyncEnumerable< T >                        enumerable;
  private readonly RlsEnumerableConfiguration                   rlsEnumerableConfiguration;
  private readonly Basics.RlsAclRoleEnumerable                  aclRoles;

  public RlsSecurityAsyncEnumerable(
    GlobalState                 owner
  , ExecutionOptions            executionOptions
  , IAsyncEnumerable< T >       enumerable
  , RlsEnumerableConfiguration  rlsEnumerableConfiguration
  , string                      tableName
  )
  {
    if (rlsEnumerableConfiguration == null)
    {
      throw new DraritixSystemException( owner, executionOptions, "itgenrsl006", "Missing ACL configuration for '" + tableName + "'." );
    }

    if (enumerable == null)
    {
      throw new DraritixSystemException( owner, executionOptions, "itgenrsl007", "Missing ACL enumerable for '" + tableName + "'." );
    }

    this.owner                        = owner;
    this.executionOptions             = executionOptions;
    this.enumerable                   = enumerable;
    this.rlsEnumerableConfiguration   = rlsEnumerableConfiguration;

    try
    {
      // Only the role check sits inside the try. The catch adds the column index and table name to
      // the exception's Data, then rethrows it unchanged.
      if (this.rlsEnumerableConfiguration.AclRoles is not { } aclRoles2)
      {
        throw new DraritixSystemException( owner, executionOptions, "itgenrsl008", "Missing ACL roles for '" + tableName + "'." );
      }

      aclRoles = aclRoles2;
    }
    catch (Exception exc)
    {
      exc.Data.AddOrKeepUntyped( owner, executionOptions, "draritix-rls-column-index", this.rlsEnumerableConfiguration.AclColumnIndex);
      exc.Data.AddOrKeepUntyped( owner, executionOptions, "draritix-rls-table-name", tableName);
      throw;
    }
  }

  public async IAsyncEnumerator< T > GetAsyncEnumerator(CancellationToken cancellationToken = default(CancellationToken))
  {
    long  rowsIn     = 0;
    long  rowsTrashed= 0;
    long  rowsOut    = 0;
    long  rowsNoAcl  = 0;

    // A sorted copy of the roles is joined once per enumeration, so every trace lists them in the
    // same order.
    var   aclRoleText= this.aclRoles.ToArray();
    Array.Sort(aclRoleText);

    var   aclRolesText= StringifyFormat.JoinNull( ", ", aclRoleText );

    // The token is passed to the source. Await using disposes the source enumerator even when the
    // consumer stops early.
    await using var enumerator = enumerable.WithCancellation(cancellationToken).ConfigureAwait(false).GetAsyncEnumerator();

    while ( await enumerator.MoveNextAsync()
    )
    {
      var row = enumerator.Current;

      rowsIn += 1;

      var aclLabels =
        DataBasicUtility.ConvertToString(
            owner
          , executionOptions
          , row[ rlsEnumerableConfiguration.AclColumnIndex ]
          );

      bool rowOk;

      if ( !string.IsNullOrEmpty( aclLabels )
         )
      {
        // A row is kept when any semicolon-separated label is contained in the roles. For example,
        // labels "a;b" with roles {b} pass, while "a;c" does not. Parts are checked as split,
        // without trimming.
        rowOk =
          aclLabels
            .Split( ';' )
            .Any( role =>
                    this.aclRoles.Contains( role )
                );
      }
      else
      {
        // A null or empty label cell always drops the row and is counted separately.
        rowsNoAcl += 1;

        rowOk = false;
      }

      if ( rowOk
         )
      {
        yield return row;

        // This runs only when the consumer asks for the next row.
        rowsOut += 1;
      }
      else
      {
        rowsTrashed += 1;
      }

      // Progress is traced at every 1000th input row, kept or not.
      if (rowsIn % 1000 == 0)
      {        
        DraritixTrace.WriteLine(owner, executionOptions
        , $"So-far secured {rowsIn:N0} rows of input ({rowsNoAcl} without role labels). {rowsOut:N0} rows remain after applying role-based security checks against the roles: {aclRolesText}."
        , "itgenrsl009", LoggingLevel.Debug, number: rowsIn, data1: rowsNoAcl, value1: rowsOut);
      }
    }

    // Skipped for an empty source. It is not reached if the consumer stops before the source ends.
    if (rowsIn != 0)
    {
      DraritixTrace.WriteLine(owner, executionOptions
      , $"Secured {rowsIn:N0} rows of input ({rowsNoAcl} without role labels). {rowsOut:N0} rows remain after applying role-based security checks against the roles: {aclRolesText}."
      , "itgenrsl010", LoggingLevel.Debug, number: rowsIn, data1: rowsNoAcl, value1: rowsOut);
    }
  }
}
