/*
 * Streams the mail messages of one Outlook folder as sparse arrays, one per message, for a query
 * step. The folder comes from a folder entry ID, or a folder and store entry ID pair, or defaults
 * to the Inbox. Its table is filtered to IPM.Note items and read in pages of 100 rows, each row
 * converted by RowToSparseArray using the column map built by AddColumnsToTable. When full bodies
 * are requested, each message is reopened by entry ID to fill Body and HTMLBody. COM failures at
 * the guarded steps are logged and skipped only when ignoreComException is set.
 */
using Microsoft.Office.Interop.Outlook;

using Draritix.Basics;

using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.Data.Query;
using Draritix.Data.Query.ADO;
using Draritix.Data.Query.Windows;
using Draritix.Data.Querying;
using Draritix.Data.Windows;
using Draritix.Data.Subquery;
using Draritix.Data.Types;

using Draritix.Producer.ExecutionPlan;

using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace Draritix.Data.Windows.Providers.Office.Outlook
{
  public partial class OutlookProvider : GenericServiceDataProvider
  {
    /// <summary>
    /// Iterator method: nothing, not even the folder lookup, runs until the caller starts
    /// enumerating, and rows are produced one at a time as the caller pulls them.
    /// </summary>
    private IEnumerable<ISparseArray> GetOutlookMails(
      GlobalState owner,
      ExecutionOptions executionOptions,
      SqlExecutionStep sqlExecutionStep,
      SparseArrayPool sparseArrayPool,
      ObjectDefinition requestedObjectDefinition,
      DatabaseColumnDefinitionCollection requestedObjectDefinitionFields,
      QueryObject queryObject,
      string folderEntryId,
      string storeEntryId,
      bool includeFullBody,
      bool ignoreComException)
    {
      // Null when no object definition is given; used only as the object name in trace messages.
      string fullQualifiedName = requestedObjectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
      NameSpace applicationSession = OfficeGlobals.Outlook.GetApplicationSession(owner, executionOptions, Manager, true);

      //
      // Get the entry point folder.
      //
      MAPIFolder folder = null;
      // Three lookup paths: no folder ID means the Inbox; a folder ID alone is resolved through
      // the session; a folder ID with a store ID first resolves the store, then the folder within
      // it.
      if (string.IsNullOrEmpty(folderEntryId))
      {
        // Not set, thus use a default: the Inbox.
        try
        {
          folder = applicationSession.GetDefaultFolder(OlDefaultFolders.olFolderInbox);
        }
        catch (COMException ex) when (ignoreComException)
        {
          // The folder stays null, so the method ends with the "no matching mail folder" trace and
          // yields nothing. Without ignoreComException the filter does not match and the
          // COMException propagates to the caller.
          DraritixTrace.WriteLine(
            owner, executionOptions,
            $"Determination of the default inbox folder failed with: {ex}." + " Continue without a folder.",
            "itgenour072",
            tags: LoggingTags.ExceptionHandlingTags,
            level: LoggingLevel.Warning);
        }
      }
      else if (string.IsNullOrEmpty(storeEntryId))
      {
        try
        {
          folder = applicationSession.GetFolderFromID(folderEntryId);
        }
        catch (COMException ex) when (ignoreComException)
        {
          DraritixTrace.WriteLine(
            owner, executionOptions,
            $"Determination of the Outlook folder from its entry identifier failed with: {ex}." + " Continue without a folder.",
            "itgenour073",
            tags: LoggingTags.ExceptionHandlingTags,
            level: LoggingLevel.Warning);
        }
      }
      else
      {
        Microsoft.Office.Interop.Outlook.Store store;

        try
        {
          store = applicationSession.GetStoreFromID(storeEntryId);
        }
        catch (COMException ex) when (ignoreComException)
        {
          DraritixTrace.WriteLine(
            owner, executionOptions,
            $"Determination of the Outlook store from its entry identifier failed with: {ex}." + " Continue without a store.",
            "itgenour074",
            tags: LoggingTags.ExceptionHandlingTags,
            level: LoggingLevel.Warning);

          // Assigned here so that store is definitely assigned for the null check below.
          store = null;
        }

        if (store != null)
        {
          try
          {
            // Both IDs are passed so the folder is looked up within the resolved store.
            folder = store.Session.GetFolderFromID(folderEntryId, storeEntryId);
          }
          catch (COMException ex) when (ignoreComException)
          {
            DraritixTrace.WriteLine(
              owner, executionOptions,
              $"Determination of the Outlook folder from its entry identifier within the store failed with: {ex}." + " Continue without a folder.",
              "itgenour075",
              tags: LoggingTags.ExceptionHandlingTags,
              level: LoggingLevel.Warning);
          }
        }
        else
        {
          folder = null;
        }
      }

      if (folder != null)
      {
        try
        {
          //
          // Get the table for the folder.
          //
          Dictionary<int, DatabaseColumn> namesToPositions;
          Table table;
          long rowCount;
          long pageCount;
          string actualStoreEntryId;
          string actualFolderEntryId;

          try
          {
            // Only rows whose MessageClass is exactly IPM.Note are in the table, so other item
            // classes are not returned.
            table = folder.GetTable("[MessageClass] = 'IPM.Note'");
            rowCount = table.GetRowCount();
            // Ceiling division by the page size of 100, e.g. 250 rows gives 2 + 1 = 3 pages, 200
            // rows gives 2, and 0 rows gives 0 pages so the page loop never runs.
            pageCount = rowCount / 100 + (rowCount % 100 > 0 ? 1 : 0);

            //
            // Add all columns required to determine the values for requested properties.
            //
            actualStoreEntryId = folder.StoreID;
            // Both IDs are read once from the folder and passed unchanged to every row conversion.
            actualFolderEntryId = folder.EntryID;

            namesToPositions = AddColumnsToTable(owner, executionOptions, sqlExecutionStep, requestedObjectDefinition, requestedObjectDefinitionFields, table);
          }
          catch (COMException ex) when (ignoreComException)
          {
            DraritixTrace.WriteLine(
              owner, executionOptions,
              $"Opening the table of mail messages of the Outlook folder failed with: {ex}." + " Continue without contents.",
              "itgenour076",
              tags: LoggingTags.ExceptionHandlingTags,
              level: LoggingLevel.Warning);

            // All outputs are reset so they are definitely assigned; a null table skips reading,
            // but the finally block still registers the folder use.
            table = null;
            pageCount = 0;
            rowCount = 0;
            actualFolderEntryId = null;
            actualStoreEntryId = null;
            namesToPositions = null;
          }

          if (table != null)
          {
            //
            // Check validity of table informance.
            //
            if (namesToPositions == null)
              throw new DraritixSystemException(owner, executionOptions, "itgenour061", "Missing mapping from names to positions.");

            //
            // Pre computation.
            //
            int? entryIdNamedPositionCol;
            int? bodyOutputCol;
            int? htmlBodyOutputCol;

            if (includeFullBody)
            {
              // Keys of namesToPositions are column indexes into the page arrays returned by
              // GetArray, so this key locates each row's entry ID.
              entryIdNamedPositionCol = namesToPositions.FirstOrDefault(j => j.Value.Name == "EntryID").Key;
              // Position is null when the field was not requested, and then that body is not
              // filled in.
              bodyOutputCol = requestedObjectDefinitionFields.FirstOrDefault(j => j.Name == "Body")?.Position;
              htmlBodyOutputCol = requestedObjectDefinitionFields.FirstOrDefault(j => j.Name == "HTMLBody")?.Position;
            }
            else {
              // Without full bodies the per-row item lookup below is skipped entirely.
              entryIdNamedPositionCol = null;
              bodyOutputCol = null;
              htmlBodyOutputCol = null;
            }

            //
            // Start requesting pages (page = 0 .. n-1) in chunks of 100.
            //
            for (int pageNumber = 0; pageNumber < pageCount; pageNumber++)
            {
              DraritixTrace.WriteLine(
                  owner, executionOptions,
                  $"Retrieve page {pageNumber:N0} with mails.",
                  "itgenour027",
                  level: LoggingLevel.Debug,
                  parameter1: pageNumber, objectName: fullQualifiedName);
              object[,] values;

              try
              {
                // Each call returns up to 100 rows as a two-dimensional array of rows by columns
                // and moves the table's current row forward, so successive calls read successive
                // pages.
                values = (object[,]) (object) table.GetArray(100);
              }
              catch (COMException ex) when (ignoreComException)
              {
                DraritixTrace.WriteLine(
                  owner, executionOptions,
                  $"Reading a page of rows from the Outlook table of mail messages failed with: {ex}." + " Continue without the page.",
                  "itgenour077",
                  tags: LoggingTags.ExceptionHandlingTags,
                  level: LoggingLevel.Warning);

                values = null;
              }

              if (values != null)
              {
                //
                // Process all rows on the page (row = 0 .. m-1).
                //
                int valuesUpperBound = values.GetUpperBound(0);

                // The last page can hold fewer than 100 rows, so the bound comes from the array
                // itself, e.g. 50 rows give an upper bound of 49 and the inclusive loop visits
                // rows 0 to 49.
                for (
                  int rowNumber = 0;
                  rowNumber <= valuesUpperBound;
                  rowNumber++)
                {
                  //
                  // Convert the values from the row to a sparse array.
                  //

                  ISparseArray result
                    = RowToSparseArray(
                      owner,
                      executionOptions,
                      sparseArrayPool,
                      values,
                      rowNumber,
                      namesToPositions,
                      requestedObjectDefinitionFields,
                      actualStoreEntryId,
                      actualFolderEntryId);

                  // Body and HTMLBody are fetched from the message object itself rather than from
                  // the table row. This costs one extra session lookup per row.
                  if (includeFullBody)
                  {
                    //
                    // Recover the item to include full body and/or HTML body.
                    //
                    var entryIdValue = (string) values[rowNumber, entryIdNamedPositionCol.Value];
                    MailItem mail = null;

                    try
                    {
                      // No exception filter guards this block, so a failure here propagates
                      // regardless of ignoreComException; only the release in finally is ensured.
                      mail = applicationSession.GetItemFromID(entryIdValue, folder.StoreID);

                      if (bodyOutputCol.HasValue)
                      {
                        result[bodyOutputCol.Value] = mail.Body;
                      }

                      if (htmlBodyOutputCol.HasValue)
                      {
                        result[htmlBodyOutputCol.Value] = mail.HTMLBody;
                      }
                    }
                    finally
                    {
                      if (mail != null)
                      {
                        // Releases the COM reference for each message right away, whether or not
                        // reading the bodies succeeded, instead of leaving it until garbage
                        // collection.
                        Marshal.ReleaseComObject(mail);
                      }
                    }
                  }

                  // The caller processes each row before the next row, or the next page, is read
                  // from Outlook.
                  yield return result;
                }
              }

              //
              // Free memory for entire page.
              //
              values = null;
            }
          }
        }
        finally
        {
          // Runs after the last page, on an exception, or when the caller disposes the enumerator
          // early, so the folder use is registered in each of these cases.
          RegisterFolderUse(owner, executionOptions, sqlExecutionStep, requestedObjectDefinition, queryObject, folder, ignoreComException);
        }
      }
      else
      {
        // Reached when no folder could be resolved; the enumeration then yields no rows.
        DraritixTrace.WriteLine(
          owner, executionOptions,
          "No matching mail folder found.",
          "itgenour028",
          level: LoggingLevel.Debug,
          objectName: fullQualifiedName);
      }
    }
  }
}
