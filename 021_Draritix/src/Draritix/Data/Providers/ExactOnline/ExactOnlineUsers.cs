/*
 * Keeps a per-customer memory cache of Exact Online users and answers lookups of one user by ID.
 * GetCustomerUsers loads a customer's set on first use or on forceReload through
 * fetchExactOnlineCustomerUsers. That method projects seven columns for one division, runs the
 * REST fetch and keys each converted row by UserId. GetUserInformationById reads through the
 * cache, reloads once without reading HTTP caches when the ID is missing, and throws if the user
 * is still absent.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Unlike the mailbox cache, a miss is not recorded here, so every lookup of an unknown user ID
/// triggers a fresh reload and then throws.
/// </summary>
public class ExactOnlineUsers 
{
      /// <summary>
      /// Cached users by customer ID.
      /// </summary>
      public Dictionary<Guid, ExactOnlineCustomerUsers> Users { get; private set;} = new Dictionary<Guid, ExactOnlineCustomerUsers> (4);

      /// <summary>
      /// Adds a string/varchar2 column at the given ordinal and returns it; the actual typing is
      /// done later through DataUtility when rows are converted.
      /// </summary>
      private DatabaseColumn AddDatabaseColumnString (GlobalState owner, ExecutionOptions executionOptions, int ordinalPosition, DatabaseColumnList databaseColumnList, string columnName)
      {
              var databaseColumn = new DatabaseColumn (owner, executionOptions, ordinalPosition, columnName, "string", "varchar2");

          databaseColumnList.Add (databaseColumn);
            return databaseColumn;
      }
    
      private ExactOnlineCustomerUsers fetchExactOnlineCustomerUsers (GlobalState owner, ExecutionOptions executionOptions, ExactOnlineProvider exactOnlineProvider, Guid customerId, int divisionNumber, bool? allowRetrieveFromHttpDiskCache, int? httpDiskCacheMaxAgeSec, bool? allowStoreInHttpDiskCache, bool? allowRetrieveFromHttpMemoryCache, int? httpMemoryCacheMaxAgeSec, bool? allowStoreInHttpMemoryCache, SqlExecutionStep sqlExecutionStep)
      {
                        DraritixTrace.WriteLine (owner, executionOptions, $"Place users for customer ID '{customerId}' into object memory cache. Use division {divisionNumber:N0}.", "itgenexl187");
          // The set is built fresh and only placed in Users by GetCustomerUsers, so a failed fetch
          // leaves the earlier cached set untouched.
          ExactOnlineCustomerUsers exactOnlineCustomerUsers = new ExactOnlineCustomerUsers { CustomerId = customerId };

          #region Build projection fields.

          var fieldList =
              new DynamicEntityFieldCollection ("UsersByDivision");
          var databaseColumnList =
              new DatabaseColumnList ();

          // Ordinals run 0 to 6 in the order listed: UserId at 0 and LastLogin at 6.
          var ordinalPosition = 0;

          AddDatabaseColumnString (owner, executionOptions, ordinalPosition++, databaseColumnList, "UserId");
AddDatabaseColumnString (owner, executionOptions, ordinalPosition++, databaseColumnList, "UserName");
AddDatabaseColumnString (owner, executionOptions, ordinalPosition++, databaseColumnList, "Created");
AddDatabaseColumnString (owner, executionOptions, ordinalPosition++, databaseColumnList, "Modified");
AddDatabaseColumnString (owner, executionOptions, ordinalPosition++, databaseColumnList, "StartDate");
AddDatabaseColumnString (owner, executionOptions, ordinalPosition++, databaseColumnList, "EndDate");
AddDatabaseColumnString (owner, executionOptions, ordinalPosition++, databaseColumnList, "LastLogin");

          var queryObject = new QueryObject { SelectFields = databaseColumnList, };

          var parameters =
              new ParameterList ();
          // The division number serves both as the query parameter and as the only partition; for
          // example, division 12345 gives the partition "12345".
          parameters.Add (owner, executionOptions, "division", "int32", divisionNumber, null, false, false);

          // Null cache flags fall back to false, while the max ages pass through unchanged, null
          // included.
          var localExecutionOptions =
              new ExecutionOptions (executionOptions, "FetchCustomerUsersFromBackingProvider")
              {
                  Partitions = new[] { $"{divisionNumber}" },
                  ForcePartitionsOutOfContext = true,
                  RetrieveFromDiskCache = allowRetrieveFromHttpDiskCache ?? false,
                  RetrieveFromDiskCacheMaxAgeSec = httpDiskCacheMaxAgeSec,
                  StoreInDiskCache = allowStoreInHttpDiskCache ?? false,

                  RetrieveFromHttpMemoryCache = allowRetrieveFromHttpMemoryCache ?? false,
                  RetrieveFromHttpMemoryCacheMaxAgeSec = httpMemoryCacheMaxAgeSec,
                  StoreInHttpMemoryCache = allowStoreInHttpMemoryCache ?? false,
              };
          #endregion Build projection fields.

          #region Retrieve resultset.
          var actionStatusResultSet =
              exactOnlineProvider.RestProvider.Fetch (owner, localExecutionOptions, sqlExecutionStep, fieldList, queryObject, parameters, false, false, 0, false);

          // A status that is not a success state throws itgeneou001 before the result set is read.
          if (!actionStatusResultSet.Item1.IsSuccessState ())
          {
                                    throw new DraritixSystemException(owner, executionOptions, "itgeneou001", $"Could not fetch '{fieldList.FullQualifiedName}'. Invalid result status '{actionStatusResultSet.Item1}'.");
          }

          var resultSet =
              actionStatusResultSet.Item2;
          #endregion Retrieve resultset.

          #region Get field positions.
          // Positions come from the returned field names, not from the ordinals requested above.
          var userIdCol = resultSet.Fields.GetPositionByColumnNameSafe (owner, executionOptions, "UserId");
          var userNameCol = resultSet.Fields.GetPositionByColumnNameSafe (owner, executionOptions, "UserName");
          var createdCol = resultSet.Fields.GetPositionByColumnNameSafe (owner, executionOptions, "Created");
          var modifiedCol = resultSet.Fields.GetPositionByColumnNameSafe (owner, executionOptions, "Modified");
          var startDateCol = resultSet.Fields.GetPositionByColumnNameSafe (owner, executionOptions, "StartDate");
          var endDateCol = resultSet.Fields.GetPositionByColumnNameSafe (owner, executionOptions, "EndDate");
          var lastLoginCol = resultSet.Fields.GetPositionByColumnNameSafe (owner, executionOptions, "LastLogin");
          #endregion Get field positions.

          #region Load data.

          foreach (var row in resultSet.Data)
          {
              // A row whose UserId converts to null throws InvalidOperationException at .Value and
              // ends the whole load. Created and Modified fall back to DateTime.MinValue, while
              // StartDate, EndDate and LastLogin stay null when empty.
              var userId = DataUtility.ConvertToGuid (owner, executionOptions, row[userIdCol])!.Value;
              var userName = DataUtility.ConvertToString (owner, executionOptions, row[userNameCol])!;
              var created = DataUtility.ConvertToDateTime (owner, executionOptions, row[createdCol]).GetValueOrDefault ();
              var modified = DataUtility.ConvertToDateTime (owner, executionOptions, row[modifiedCol]).GetValueOrDefault ();
              var startDate = DataUtility.ConvertToDateTime (owner, executionOptions, row[startDateCol]);
              var endDate = DataUtility.ConvertToDateTime (owner, executionOptions, row[endDateCol]);
              var lastLogin = DataUtility.ConvertToDateTime (owner, executionOptions, row[lastLoginCol]);

              var customerUser =
                  new ExactOnlineCustomerUser

                  {
                  UserId = userId,
                  UserName = userName,
                  Created = created,
                  Modified = modified,
                  StartDate = startDate,
                  EndDate = endDate,
                  LastLogin = lastLogin
          };

                          // Keyed by UserId, the same key GetUserInformationById looks up.
                          exactOnlineCustomerUsers.Users.AddSafe (owner, executionOptions, userId, customerUser);
          }
          #endregion Load data.

          return exactOnlineCustomerUsers;
      }

      /// <summary>
      /// Locates user information by user ID.
      /// <param name="customerId">Customer ID.</param>
      /// <param name="userId">Cached user identifier.</param>
      /// <returns>Information on user.</returns>
      /// </summary>
     public ExactOnlineCustomerUser GetUserInformationById(GlobalState owner, ExecutionOptions executionOptions, ExactOnlineProvider exactOnlineProvider, Guid customerId, Guid userId, int divisionNumber, SqlExecutionStep sqlExecutionStep)
      {
          // The first lookup does not force a reload. If a load is needed, it may reuse a
          // disk-cached response up to 86400 seconds old or a memory-cached one with no max age
          // passed, and it stores what it fetches in both.
          var customerUsersUsed =
              GetCustomerUsers (owner, executionOptions, exactOnlineProvider, customerId, divisionNumber, false,
                                    true, 86400, true,
                                    true, null, true,
                                    sqlExecutionStep);

          if (!customerUsersUsed.Users
                                 .TryGetValue (userId, out var userInformation))
          {
              DraritixTrace.WriteLine (owner, executionOptions, $"The user with ID '{userId}' in customer '{customerId}' with division {divisionNumber:N0} is unknown in object cache. Reload users of customer fresh from Exact Online.", "itgenexl188");

              // The reload forces a fetch with HTTP cache reads off but storing on, and replaces
              // the customer's whole set in Users.
              var customerUsersUsedFresh =
                  GetCustomerUsers (owner, executionOptions, exactOnlineProvider, customerId, divisionNumber,
                                        true,
                                        false, null, true,
                                        false, null, true,
                                        sqlExecutionStep);

              // A user still missing after the fresh fetch is an error (itgeneou002), so this
              // method returns a user or throws.
              if (!customerUsersUsedFresh.Users
                                             .TryGetValue (userId, out userInformation))
              {
                                        throw new DraritixSystemException(owner, executionOptions, "itgeneou002", $"The user with ID '{userId}' in customer '{customerId}' is unknown with division {divisionNumber}.");
              }
          }

          return userInformation;
      }


    /// <summary>
    /// Provides an overview of the cached users for a customer.
    /// <param name="customerId">Customer ID.</param>
    /// <param name="forceReload">Reload if the users for the customer are already present?</param>
    /// <returns>Overview of users.</returns>
    /// </summary>
    public ExactOnlineCustomerUsers GetCustomerUsers(GlobalState owner, ExecutionOptions executionOptions, ExactOnlineProvider exactOnlineProvider, Guid customerId, int divisionNumber, bool forceReload, bool? allowRetrieveFromHttpDiskCache, int? httpDiskCacheMaxAgeSec, bool? allowStoreInHttpDiskCache, bool? allowRetrieveFromHttpMemoryCache, int? httpMemoryCacheMaxAgeSec, bool? allowStoreInHttpMemoryCache, SqlExecutionStep sqlExecutionStep)
    {
      // The cache is keyed by customer only. divisionNumber is used only when a load runs, so
      // later calls with another division get the set loaded earlier. The second check under the
      // lock keeps concurrent first callers from fetching twice, while forceReload fetches every
      // time. The outer lock keeps the reads off the dictionary while another caller writes it,
      // as in GetCustomerMailboxes.
      lock (Users)
      {
      if (!Users.ContainsKey(customerId) || forceReload)
      {
        lock (Users)
        {
          if (!Users.ContainsKey(customerId) || forceReload)
          {
                        // The fetch runs while the lock is held, so lookups for all customers on
                        // this instance wait until it returns; a fetch that throws leaves the
                        // earlier entry in place.
                        Users[customerId] = fetchExactOnlineCustomerUsers(owner, executionOptions, exactOnlineProvider, customerId, divisionNumber, allowRetrieveFromHttpDiskCache, httpDiskCacheMaxAgeSec, allowStoreInHttpDiskCache, allowRetrieveFromHttpMemoryCache, httpMemoryCacheMaxAgeSec, allowStoreInHttpMemoryCache, sqlExecutionStep);
          }
        }
      }
                                            
      return Users[customerId];
      }
    }

}
