/*
 * Keeps a per-customer memory cache of mailbox records read through the Exact Online REST provider
 * and answers lookups of one mailbox by ID. GetCustomerMailboxes fills the Mailboxes dictionary on
 * first use or on forceReload by calling fetchExactOnlineCustomerMailboxes. That method builds a
 * sixteen-column projection for one division, runs the fetch and turns each row into an
 * ExactOnlineCustomerMailbox keyed by its Id. GetMailboxInformationById reads through that cache
 * and reloads it once, without reading HTTP caches, when the ID is missing. It then records a miss
 * as a null entry and checks access to the division the found mailbox points to.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;
                                                                                    

namespace Draritix.Data.Providers.ExactOnline;

/// <summary>
/// Mailboxes is keyed by customer only, so a set loaded for one division is returned to later calls
/// that name another division, until a forceReload replaces it.
/// </summary>
public class ExactOnlineMailboxes 
{
      /// <summary>
      /// Cached mailboxes by customer ID.
      /// </summary>
      public Dictionary<Guid, ExactOnlineCustomerMailboxes> Mailboxes { get; private set;} = new Dictionary<Guid, ExactOnlineCustomerMailboxes> (4);
    
      /// <summary>
      /// Appends a column at the given ordinal to the projection and returns it. Every column is
      /// declared string/varchar2, and real typing happens later when rows pass through
      /// DataUtility. A null list or an empty name throws before anything is added.
      /// </summary>
      private DatabaseColumn AddDatabaseColumnString (GlobalState owner, ExecutionOptions executionOptions, int ordinalPosition, DatabaseColumnList databaseColumnList, string columnName)
      {
              if (databaseColumnList == null)
          {
              throw new DraritixSystemException(owner, executionOptions, "itgeneox005", "List of columns missing.");
          }
          if (string.IsNullOrEmpty (columnName))
          {
              throw new DraritixSystemException(owner, executionOptions, "itgeneox006", "Name missing.");
          }

            var databaseColumn = new DatabaseColumn (owner, executionOptions, ordinalPosition, columnName, "string", "varchar2");

          databaseColumnList.Add (databaseColumn);
            return databaseColumn;
      }
    
      private ExactOnlineCustomerMailboxes fetchExactOnlineCustomerMailboxes (GlobalState owner, ExecutionOptions executionOptions, ExactOnlineProvider exactOnlineProvider, Guid customerId, int divisionNumber, bool? allowRetrieveFromHttpDiskCache, int? httpDiskCacheMaxAgeSec, bool? allowStoreInHttpDiskCache, bool? allowRetrieveFromHttpMemoryCache, int? httpMemoryCacheMaxAgeSec, bool? allowStoreInHttpMemoryCache, SqlExecutionStep sqlExecutionStep)
      {
                        DraritixTrace.WriteLine (owner, executionOptions, $"Place mailboxes for customer ID '{customerId}' into object memory cache. Use division {divisionNumber:N0}.", "itgenexl180");
          // The set is built fresh and only reaches the shared cache when GetCustomerMailboxes
          // stores it, so a fetch that fails part-way leaves the earlier cached set in place.
          ExactOnlineCustomerMailboxes exactOnlineCustomerMailboxes = new ExactOnlineCustomerMailboxes { CustomerId = customerId };

          #region Build projection fields.

          var fieldList =
              new DynamicEntityFieldCollection ("MailboxesByDivision");
          var databaseColumnList =
              new DatabaseColumnList ();

          // ordinalPosition++ passes the current value and then increments it, so the sixteen
          // columns get positions 0 through 15 in the order listed: Id at 0 and ValidTo at 15.
          var ordinalPosition = 0;

          AddDatabaseColumnString (owner, executionOptions, ordinalPosition++, databaseColumnList, "Id");
AddDatabaseColumnString (owner, executionOptions, ordinalPosition++, databaseColumnList, "Account");
AddDatabaseColumnString (owner, executionOptions, ordinalPosition++, databaseColumnList, "AccountName");
AddDatabaseColumnString (owner, executionOptions, ordinalPosition++, databaseColumnList, "Created");
AddDatabaseColumnString (owner, executionOptions, ordinalPosition++, databaseColumnList, "Creator");
AddDatabaseColumnString (owner, executionOptions, ordinalPosition++, databaseColumnList, "CreatorFullName");
AddDatabaseColumnString (owner, executionOptions, ordinalPosition++, databaseColumnList, "Description");
AddDatabaseColumnString (owner, executionOptions, ordinalPosition++, databaseColumnList, "ForDivision");
AddDatabaseColumnString (owner, executionOptions, ordinalPosition++, databaseColumnList, "ForDivisionDescription");
AddDatabaseColumnString (owner, executionOptions, ordinalPosition++, databaseColumnList, "Mailbox");
AddDatabaseColumnString (owner, executionOptions, ordinalPosition++, databaseColumnList, "Modified");
AddDatabaseColumnString (owner, executionOptions, ordinalPosition++, databaseColumnList, "ModifierFullName");
AddDatabaseColumnString (owner, executionOptions, ordinalPosition++, databaseColumnList, "Publish");
AddDatabaseColumnString (owner, executionOptions, ordinalPosition++, databaseColumnList, "Type");
AddDatabaseColumnString (owner, executionOptions, ordinalPosition++, databaseColumnList, "ValidFrom");
AddDatabaseColumnString (owner, executionOptions, ordinalPosition++, databaseColumnList, "ValidTo");

          var queryObject = new QueryObject { SelectFields = databaseColumnList, };

          var parameters =
              new ParameterList ();
          // The division is passed both as the query parameter and, below, as the only partition,
          // so the REST call is scoped to that one division.
          parameters.Add (owner, executionOptions, "division", "int32", divisionNumber, null, false, false);

          // Each nullable cache flag falls back to false, so null turns that cache use off; the
          // max ages pass through unchanged, null included. For example, the first lookup in
          // GetMailboxInformationById passes true, 86400, true for the disk cache, so a
          // disk-cached response up to one day old may be reused.
          var localExecutionOptions =
              new ExecutionOptions (executionOptions, "FetchCustomerMailboxesFromBackingProvider")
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

          // Item1 carries the status and Item2 the result set; any status that is not a success
          // state aborts the load with itgeneox001 before Item2 is read.
          if (!actionStatusResultSet.Item1.IsSuccessState ())
          {
                              throw new DraritixSystemException(owner, executionOptions, "itgeneox001", $"Could not fetch '{fieldList.FullQualifiedName}'. Invalid result status '{actionStatusResultSet.Item1}'.");
          }

          var resultSet =
              actionStatusResultSet.Item2;
          #endregion Retrieve resultset.

          #region Get field positions.
          // Positions are looked up by name in the returned fields rather than taken from the
          // ordinals requested above, so the code does not depend on the order the provider
          // returns columns in.
          var idCol = resultSet.Fields.GetPositionByColumnNameSafe (owner, executionOptions, "Id");
          var accountCol = resultSet.Fields.GetPositionByColumnNameSafe (owner, executionOptions, "Account");
          var accountNameCol = resultSet.Fields.GetPositionByColumnNameSafe (owner, executionOptions, "AccountName");
          var createdCol = resultSet.Fields.GetPositionByColumnNameSafe (owner, executionOptions, "Created");
          var creatorCol = resultSet.Fields.GetPositionByColumnNameSafe (owner, executionOptions, "Creator");
          var creatorFullNameCol = resultSet.Fields.GetPositionByColumnNameSafe (owner, executionOptions, "CreatorFullName");
          var descriptionCol = resultSet.Fields.GetPositionByColumnNameSafe (owner, executionOptions, "Description");
          var forDivisionCol = resultSet.Fields.GetPositionByColumnNameSafe (owner, executionOptions, "ForDivision");
          var forDivisionDescriptionCol = resultSet.Fields.GetPositionByColumnNameSafe (owner, executionOptions, "ForDivisionDescription");
          var mailboxCol = resultSet.Fields.GetPositionByColumnNameSafe (owner, executionOptions, "Mailbox");
          var modifiedCol = resultSet.Fields.GetPositionByColumnNameSafe (owner, executionOptions, "Modified");
          var modifierFullNameCol = resultSet.Fields.GetPositionByColumnNameSafe (owner, executionOptions, "ModifierFullName");
          var publishCol = resultSet.Fields.GetPositionByColumnNameSafe (owner, executionOptions, "Publish");
          var typeCol = resultSet.Fields.GetPositionByColumnNameSafe (owner, executionOptions, "Type");
          var validFromCol = resultSet.Fields.GetPositionByColumnNameSafe (owner, executionOptions, "ValidFrom");
          var validToCol = resultSet.Fields.GetPositionByColumnNameSafe (owner, executionOptions, "ValidTo");
          #endregion Get field positions.

          #region Load data.

          // An exception on any row ends the load, and nothing from it reaches the cache because
          // the set has not been stored yet.
          foreach (var row in resultSet.Data)
          {
              // A row whose Id converts to null makes .Value throw InvalidOperationException.
              // Created and Modified fall back to DateTime.MinValue, Publish to false and Type to
              // 0 when empty, while ValidFrom, ValidTo and the other optional fields stay null.
              var id = DataUtility.ConvertToGuid (owner, executionOptions, row[idCol])!.Value;
              var account = DataUtility.ConvertToGuid (owner, executionOptions, row[accountCol]);
              var accountName = DataUtility.ConvertToString (owner, executionOptions, row[accountNameCol]);
              var created = DataUtility.ConvertToDateTime (owner, executionOptions, row[createdCol]).GetValueOrDefault ();
              var creator = DataUtility.ConvertToGuid (owner, executionOptions, row[creatorCol]);
              var creatorFullName = DataUtility.ConvertToString (owner, executionOptions, row[creatorFullNameCol]);
              var description = DataUtility.ConvertToString (owner, executionOptions, row[descriptionCol]);
              var forDivision = DataUtility.ConvertToInt32 (owner, executionOptions, row[forDivisionCol]);
              var forDivisionDescription = DataUtility.ConvertToString (owner, executionOptions, row[forDivisionDescriptionCol]);
              var mailbox = DataUtility.ConvertToString (owner, executionOptions, row[mailboxCol])!;
              var modified = DataUtility.ConvertToDateTime (owner, executionOptions, row[modifiedCol]).GetValueOrDefault ();
              var modifierFullName = DataUtility.ConvertToString (owner, executionOptions, row[modifierFullNameCol]);
              var publish = DataUtility.ConvertToBoolean (owner, executionOptions, row[publishCol]) ?? false;
              var type = DataUtility.ConvertToInt32 (owner, executionOptions, row[typeCol]) ?? 0;
              var validFrom = DataUtility.ConvertToDateTime (owner, executionOptions, row[validFromCol]);
              var validTo = DataUtility.ConvertToDateTime (owner, executionOptions, row[validToCol]);

              var customerMailbox =
                  new ExactOnlineCustomerMailbox

                  {
                  Id = id,
                  Account = account,
                  AccountName = accountName,
                  Created = created,
                  Creator = creator,
                  CreatorFullName = creatorFullName,
                  Description = description,
                  ForDivision = forDivision,
                  ForDivisionDescription = forDivisionDescription,
                  Mailbox = mailbox,
                  Modified = modified,
                  ModifierFullName = modifierFullName,
                  Publish = publish,
                  Type = type,
                  ValidFrom = validFrom,
                  ValidTo = validTo
          };

              lock (exactOnlineCustomerMailboxes.Mailboxes)
            {
                            // Entries are keyed by mailbox Id, the same key
                            // GetMailboxInformationById looks up.
                            exactOnlineCustomerMailboxes.Mailboxes.AddSafe (owner, executionOptions, id, customerMailbox);
            }
          }
          #endregion Load data.

          return exactOnlineCustomerMailboxes;
      }

      /// <summary>
      /// Locates mailbox information by mailbox ID.
      /// <param name="customerId">Customer ID.</param>
      /// <param name="mailboxId">Cached mailbox identifier.</param>
      /// <returns>Information on mailbox.</returns>
      /// </summary>
     public ExactOnlineCustomerMailbox GetMailboxInformationById(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ExactOnlineProvider exactOnlineProvider, Guid customerId, Guid mailboxId, int divisionNumber)
      {
        // These three stay null on this path; they are only handed on to ValidatePartitionUse
        // below.
        QueryObject? queryObject = null;
        ObjectDefinition? currentObject = null;
        ParameterList? parameters = null;

              if (exactOnlineProvider == null)
          {
                            throw new DraritixSystemException(owner, executionOptions, "itgeneox007", "Exact Online provider missing.");
          }

          // The first lookup uses the cache as it is (forceReload false). If a load is needed, it
          // may reuse a disk-cached response up to 86400 seconds old or a memory-cached one with
          // no max age passed, and it stores what it fetches in both.
          var customerMailboxesUsed =
              GetCustomerMailboxes (owner, executionOptions, exactOnlineProvider, customerId, divisionNumber, false,
                                    true, 86400, true,
                                    true, null, true,
                                    sqlExecutionStep);

      if (customerMailboxesUsed == null)
      {
                        throw new DraritixSystemException(owner, executionOptions, "itgeneox008", "Customer mailboxes missing.");
      }

      if (customerMailboxesUsed.Mailboxes == null)
      {
                        throw new DraritixSystemException(owner, executionOptions, "itgeneox009", "Customer mailboxes empty.");
      }

      // TryGetValue also succeeds for a key stored with a null value, so a mailbox ID recorded as
      // missing by an earlier call skips the reload and yields null.
      if (!customerMailboxesUsed.Mailboxes
                                 .TryGetValue (mailboxId, out var mailboxInformation))
      {
              DraritixTrace.WriteLine (owner, executionOptions, $"The mailbox with ID '{mailboxId}' in customer '{customerId}' with division {divisionNumber:N0} is unknown in object cache. Reload mailboxes of customer fresh from Exact Online.", "itgenexl181");

                  // The reload forces a fetch with both HTTP caches off for reading but on for
                  // storing, so the data comes from Exact Online again. It replaces the customer's
                  // whole cached set.
                  var customerMailboxesUsedFresh =
                      GetCustomerMailboxes (owner, executionOptions, exactOnlineProvider, customerId, divisionNumber,
                                            true,
                                            false, null, true,
                                            false, null, true,
                                            sqlExecutionStep);

                  if (!customerMailboxesUsedFresh.Mailboxes
                                                 .TryGetValue (mailboxId, out mailboxInformation))
                  {
                      // When the fresh set still lacks the ID, a null entry is added under that
                      // set's own lock, re-checked first so two callers do not both add it. Later
                      // calls then find the key and return null without another reload, until a
                      // forceReload replaces the set.
                      lock (customerMailboxesUsedFresh.Mailboxes)
                      {
                          if (!customerMailboxesUsedFresh.Mailboxes
                                                    .TryGetValue (mailboxId, out mailboxInformation))
                          {
                              mailboxInformation = null;
                              customerMailboxesUsedFresh.Mailboxes.AddSafe (owner, executionOptions, mailboxId, mailboxInformation);
                          }
                      }
                  }
      }

          // Only a found mailbox that names a division is checked; a null result or a mailbox with
          // no ForDivision is returned without an authorization check.
          if (mailboxInformation != null)
          {
              var divisionMailbox =
                  mailboxInformation.ForDivision;

              if (divisionMailbox != null)
              {
                  try
                  {
                      // The division is checked as a partition string; for example, ForDivision
                      // 12345 becomes "12345". Any exception from the check is replaced by
                      // itgeneox004, which names the mailbox description, the address and the IDs.
                      exactOnlineProvider.ValidatePartitionUse (owner, executionOptions, sqlExecutionStep, $"{mailboxInformation.ForDivision}", currentObject, queryObject, parameters);
                  }
                  catch (Exception)
                  {
                                        throw new DraritixSystemException(owner, executionOptions, "itgeneox004", $"The authorization on division {mailboxInformation.ForDivision:N0} could not be determined. It is referred to from a Mailbox '{mailboxInformation.Description}' with address '{mailboxInformation.Mailbox}' retrieved through division ID '{mailboxId}' of the customer with '{customerId}'.");
                  }
              }
          }

      // The result is null when the mailbox is unknown even after the reload, so callers must
      // handle a null return.
      return mailboxInformation;
   }

   /// <summary>
    /// Provides an overview of the cached mailboxes for a customer.
    /// <param name="customerId">Customer ID.</param>
    /// <param name="forceReload">Reload if the mailboxes for the customer are already present?</param>
    /// <returns>Overview of mailboxes.</returns>
    /// </summary>
    public ExactOnlineCustomerMailboxes GetCustomerMailboxes(GlobalState owner, ExecutionOptions executionOptions, ExactOnlineProvider exactOnlineProvider, Guid customerId, int divisionNumber, bool forceReload, bool? allowRetrieveFromHttpDiskCache, int? httpDiskCacheMaxAgeSec, bool? allowStoreInHttpDiskCache, bool? allowRetrieveFromHttpMemoryCache, int? httpMemoryCacheMaxAgeSec, bool? allowStoreInHttpMemoryCache, SqlExecutionStep sqlExecutionStep)
    {
                  if (exactOnlineProvider == null)
          {
                            throw new DraritixSystemException(owner, executionOptions, "itgeneox010", "Exact Online provider missing.");
          }

      // The fetch runs while the lock on Mailboxes is held, so lookups for every customer on this
      // instance wait until it finishes. The inner lock and second check re-enter the same
      // monitor, which C# allows on the same thread.
      lock (Mailboxes)
      {
      if (!Mailboxes.ContainsKey(customerId) || forceReload)
      {
        lock (Mailboxes)
        {
          if (!Mailboxes.ContainsKey(customerId) || forceReload)
          {
                                        // Assigning by index replaces any earlier set, which is
                                        // how forceReload takes effect; if the fetch throws, the
                                        // old entry stays.
                                        Mailboxes[customerId] = fetchExactOnlineCustomerMailboxes(owner, executionOptions, exactOnlineProvider, customerId, divisionNumber, allowRetrieveFromHttpDiskCache, httpDiskCacheMaxAgeSec, allowStoreInHttpDiskCache, allowRetrieveFromHttpMemoryCache, httpMemoryCacheMaxAgeSec, allowStoreInHttpMemoryCache, sqlExecutionStep);
                  DraritixTrace.WriteLine (owner, executionOptions, $"Placed {Mailboxes[customerId].Mailboxes.Count:N0} mailboxes for customer ID '{customerId}' into object memory cache.", "itgenexl182");
          }
        }
      }
                                            
      // After the block above, the key is present, and it is read while still under the lock.
      return Mailboxes[customerId];
      }
    }
}
