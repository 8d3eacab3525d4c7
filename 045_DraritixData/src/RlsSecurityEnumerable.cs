/*
 * Synchronous counterpart of the asynchronous row filter. It yields only the rows whose ACL cell
 * lists at least one configured role and drops unlabelled rows. The constructor validates
 * configuration, source and roles. Each GetEnumerator call re-reads the source lazily with its own
 * counters and logs debug progress and a summary.
 */
#nullable enable

using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Synchronous row by row ACL-based security enumerable.
/// </summary>
/// <typeparam name="T">Type the input enumerable contains; currently expecting only <c>ISparseArray</c>.</typeparam>
internal class RlsSecurityEnumerable<T>
  :
    IRlsSecurityEnumerable< T >
  where T
    :
      ISparseArray
{
  private readonly GlobalState                                  owner;
  private readonly ExecutionOptions                             executionOptions;
  private readonly IEnumerable< T >                             enumerable;
  private readonly RlsEnumerableConfiguration                   rlsEnumerableConfiguration;
  
  private readonly Basics.RlsAclRoleEnumerable                  aclRoles;

  public RlsSecurityEnumerable(
    GlobalState                 owner
  , ExecutionOptions            executionOptions
  , IEnumerable< T >            enumerable
  , RlsEnumerableConfiguration  rlsEnumerableConfiguration
  , string                      tableName
  )
  {
    // The configuration and source are checked before any field is assigned. The table name only
    // feeds the error text.
    if (rlsEnumerableConfiguration == null)
    {
      throw new DraritixSystemException( owner, executionOptions, "itgenrsl001", "Missing ACL configuration for '" + tableName + "'." );
    }

    if (enumerable == null)
    {
      throw new DraritixSystemException( owner, executionOptions, "itgenrsl002", "Missing ACL enumerable for '" + tableName + "'." );
    }

    this.owner            = owner;
    this.executionOptions = executionOptions;
    this.enumerable       = enumerable;

    this.rlsEnumerableConfiguration = rlsEnumerableConfiguration;

    try
    {
      // The catch below enriches this exception's Data with the column index and table name before
      // rethrowing it.
      if (this.rlsEnumerableConfiguration.AclRoles is not { } aclRoles2)
      {
        throw new DraritixSystemException( owner, executionOptions, "itgenrsl003", "Missing ACL roles for '" + tableName + "'." );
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

  public IEnumerator< T > GetEnumerator()
  {
    // ReSharper disable once IdentifierTypo
    long  rowsIn    = 0;
    long  rowsTrashed= 0;
    long  rowsOut   = 0;
    long  rowsNoAcl = 0;
    
    // Sorting a copy keeps the configured roles untouched and gives the traces a stable order.
    var   aclRoleText= this.aclRoles.ToArray();
    Array.Sort(aclRoleText);

    var   aclRolesText= StringifyFormat.JoinNull( ", ", aclRoleText );

    // Foreach disposes the source enumerator when the consumer abandons the iteration.
    foreach (var row in enumerable)
    {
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
        // Splitting on ';' and matching any part against the roles means "x;y" with roles {y} is
        // kept.
        rowOk =
          aclLabels
            .Split( ';' )
            .Any( role =>
                    this.aclRoles.Contains( role )
                );
      }
      else
      {
        // Rows whose label cell converts to null or empty text are never returned.
        rowsNoAcl += 1;

        rowOk = false;
      }

      if ( rowOk
         )
      {
        yield return row;

        // This is counted after the consumer resumes, not when the row is handed out.
        rowsOut += 1;
      }
      else
      {
        rowsTrashed += 1;
      }

      // Emits a trace at input rows 1000, 2000 and so on.
      if (rowsIn % 1000 == 0)
      {        
        DraritixTrace.WriteLine(owner, executionOptions
        , $"So-far secured {rowsIn:N0} rows of input ({rowsNoAcl} without role labels). {rowsOut:N0} rows remain after applying role-based security checks against the roles: {aclRolesText}."
        , "itgenrsl004", LoggingLevel.Debug, number: rowsIn, data1: rowsNoAcl, value1: rowsOut);
      }
    }

    // This summary is written only when the source has been read to its end with at least one row.
    if (rowsIn != 0)
    {
      DraritixTrace.WriteLine(owner, executionOptions
      , $"Secured {rowsIn:N0} rows of input ({rowsNoAcl} without role labels). {rowsOut:N0} rows remain after applying role-based security checks against the roles: {aclRolesText}."
      , "itgenrsl005", LoggingLevel.Debug, number: rowsIn, data1: rowsNoAcl, value1: rowsOut);
    }
  }

  /// <summary>
  /// Routes non-generic callers through the same filtering iterator.
  /// </summary>
  IEnumerator IEnumerable.GetEnumerator()
  {
    return GetEnumerator();
  }
}
