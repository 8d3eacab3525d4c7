/*
 * Streams Outlook calendar appointments and contacts as sparse arrays, one row at a time, through
 * lazy iterators. Each method first resolves a folder: the default folder when no folder entry id
 * is given, a lookup by folder id, or a lookup inside a store when both ids are given. It then
 * opens an Outlook Table filtered on message class, lets AddColumnsToTable add the requested
 * columns and return their mapping, and reads the table in pages of 100 rows. RowToSparseArray
 * converts each row, and for appointments the full Body and HTMLBody can be fetched item by item.
 * When ignoreComException is set, COM failures are traced and the affected step is skipped by
 * falling back to null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;

using Microsoft.Office.Interop.Outlook;

using Draritix.Data;
using Draritix.Data.ProviderServices;
using Draritix.Basics;

namespace Draritix.Data.Windows.Providers.Office.Outlook
{
  /// <summary>
  /// Basis for OutlookProvider.
  /// </summary>
  public partial class OutlookProvider : GenericServiceDataProvider
  {
    /// <summary>
    /// Haal Outlook appointments op.
    /// </summary>
    private IEnumerable<ISparseArray> GetOutlookAppointments
      (GlobalState                     owner,
       ExecutionOptions                executionOptions,
       SqlExecutionStep                sqlExecutionStep,
       SparseArrayPool                 sparseArrayPool,
       ObjectDefinition                requestedObjectDefinition,
       DatabaseColumnDefinitionCollection requestedObjectDefinitionFields,
       QueryObject                     queryObject,
       string                          folderEntryId,
       string                          storeEntryId,
       bool                            includeFullBody,
       bool                            ignoreComException)
    {
      // Because the method is an iterator, this session lookup and everything after it run only on
      // the first MoveNext, not when the method is called.
      NameSpace oApp = OfficeGlobals.Outlook.GetApplicationSession(owner, executionOptions, Manager, throwError: true);

      // The qualified name only labels the trace messages, and the null-conditional call leaves it
      // null when no object definition is given.
      String tableName = requestedObjectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);

      MAPIFolder? folder;

      // The folder is chosen in three ways: the default calendar when no folder id is given, a
      // session-wide lookup when only the folder id is given, and a lookup through the store when
      // both ids are given.
      if (String.IsNullOrEmpty(folderEntryId)) {
        try {
          folder = oApp.GetDefaultFolder(OlDefaultFolders.olFolderCalendar);
        }
        catch (COMException ex) when (ignoreComException) {
          DraritixTrace.WriteLine(owner, executionOptions, $"Determination of the default calendar folder failed with: {ex}. Continue without a folder.", "itgenour078", loggingTags: LoggingTags.ExceptionHandlingTags);
          folder = null;
        }
      }
      else if (String.IsNullOrEmpty(storeEntryId)) {
        try {
          folder = oApp.GetFolderFromID(folderEntryId);
        }
        catch (COMException ex) when (ignoreComException) {
          DraritixTrace.WriteLine(owner, executionOptions, $"Determination of the Outlook calendar folder from its entry identifier failed with: {ex}. Continue without a folder.", "itgenour079", loggingTags: LoggingTags.ExceptionHandlingTags);          
          folder = null;
        }
      }
      else {
        // The store starts as null so that a failed store lookup falls through to the branch that
        // leaves the folder null.
        Store? store = null;

        try {
          store = oApp.GetStoreFromID(storeEntryId);
        }
        catch (COMException ex) when (ignoreComException) {
          DraritixTrace.WriteLine(owner, executionOptions, $"Determination of the Outlook store of the calendar from its entry identifier failed with: {ex}. Continue without a store.", "itgenour080", loggingTags: LoggingTags.ExceptionHandlingTags);
        }

        if (store is not null) {
          try {
            folder = store.Session.GetFolderFromID(folderEntryId, storeEntryId);
          }
          catch (COMException ex) when (ignoreComException) {
            DraritixTrace.WriteLine(owner, executionOptions, $"Determination of the Outlook calendar folder from its entry identifier within the store failed with: {ex}. Continue without a folder.", "itgenour081", loggingTags: LoggingTags.ExceptionHandlingTags);
            folder = null;
          }
        }
        else {
          folder = null;
        }
      }

      // Without a folder nothing is yielded, and only the debug trace at the end is written.
      if (folder is not null)
      {
        // The finally runs RegisterFolderUse when enumeration finishes, when it throws, or when
        // the consumer disposes the enumerator early.
        try
        {
          Microsoft.Office.Interop.Outlook.Table? table;
          Dictionary<Int32, DatabaseColumn>? namesToPositions;
          Int32 rowCount;
          Int32 pageCount;
          String actualStoreEntryId;
          String actualFolderEntryId;

          // All table setup shares one try, so any COM failure resets every output together, and
          // the null table then skips reading entirely.
          try {
            // Improve performance: Instruct Outlook to pass the lowest number of fields so it is faster. Outlook uses a DASL syntax which allow you to specify which fields to return and which to filter.
            table = folder.GetTable("[MessageClass] = 'IPM.Appointment'");
            // The returned dictionary is keyed by the column index in the arrays returned by
            // GetArray, which is how the EntryID column is found below.
            namesToPositions = AddColumnsToTable
              (owner,
                executionOptions,
                sqlExecutionStep,
                requestedObjectDefinition,
                requestedObjectDefinitionFields,
                table);
            rowCount = table.GetRowCount();
            // This is the row count divided by 100 and rounded up: 250 rows give 2 + 1 = 3 pages,
            // 200 rows give 2, and 0 rows give no pages.
            pageCount = rowCount / 100 + (rowCount % 100 > 0? 1: 0);
            // The ids come from the resolved folder, not from the arguments, so every row carries
            // the real store and folder ids even when the default folder was used.
            actualStoreEntryId = folder.StoreID;
            actualFolderEntryId = folder.EntryID;
          }
          catch (COMException ex) when (ignoreComException)
          {
            DraritixTrace.WriteLine(owner, executionOptions, $"Opening the table of appointments of the Outlook folder failed with: {ex}. Continue without contents.", "itgenour082", loggingTags: LoggingTags.ExceptionHandlingTags);
            table = null;
            rowCount = 0;
            pageCount = 0;
            actualStoreEntryId = null;
            actualFolderEntryId = null;
            namesToPositions = null;
          }

          if (table is not null) {
            // This is reached only when the table opened but AddColumnsToTable returned no
            // mapping.
            if (namesToPositions is null) {
              throw new DraritixSystemException(owner, executionOptions, "itgenour062", "Missing mapping from names to positions.");
            }

            Int32? entryIdNamedPositionCol;
            Int32? bodyOutputCol;
            Int32? htmlBodyOutputCol;

            if (includeFullBody) {
              // If no mapped column is named EntryID, FirstOrDefault returns a default pair whose
              // key is 0.
              entryIdNamedPositionCol = namesToPositions.FirstOrDefault(j => j.Value.Name == "EntryID")  .Key;
              // These are output positions in the sparse array, and each stays null when its field
              // was not requested, so its assignment is skipped.
              bodyOutputCol           = requestedObjectDefinitionFields.FirstOrDefault(j => j.Name == "Body")?.Position;
              htmlBodyOutputCol       = requestedObjectDefinitionFields.FirstOrDefault(j => j.Name == "HTMLBody")?.Position;
            }
            else {
              entryIdNamedPositionCol = null;
              bodyOutputCol           = null;
              htmlBodyOutputCol       = null;
            }

            // Each GetArray call continues from the table's current row, so successive pages cover
            // the rows counted by GetRowCount when the table was opened.
            for (Int32 pageNumber = 0; pageNumber < pageCount; pageNumber++)
              // Get 100 items per array, speeds up download of the data
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"Retrieve page {pageNumber:N0} with appointments.", "itgenour029", null, null, null, pageNumber, LoggingLevel.Debug, tableName: tableName);

              Object[,]? values;

              try {
                // A failed page is only traced, and the loop still tries the following pages.
                values = table.GetArray(100);
              }
              catch (COMException ex) when (ignoreComException)
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"Reading a page of rows from the Outlook table of appointments failed with: {ex}. Continue without the page.", "itgenour083", loggingTags: LoggingTags.ExceptionHandlingTags);
                values = null;
              }

              if (values is not null) {
                // A short last page has fewer rows; for 250 rows, the third page has 50 rows and
                // an upper bound of 49.
                Int32 valuesUpperBound = values.GetUpperBound(0);

                for (Int32 rowNumber = 0; rowNumber <= valuesUpperBound; rowNumber++) {
                  ISparseArray sparseArray = RowToSparseArray
                    (owner,
                     executionOptions,
                     sparseArrayPool,
                     values,
                     rowNumber,
                     namesToPositions,
                     requestedObjectDefinitionFields,
                     actualStoreEntryId,
                     actualFolderEntryId);

                  if (includeFullBody) {
                    // The entry id is read from the raw row values at the mapped EntryID index and
                    // cast to string.
                    String entryId = (String)values[rowNumber, entryIdNamedPositionCol!.Value];
                    dynamic? mailItem = null;

                    try {
                      // The item is opened with the folder's store id and accessed late-bound
                      // through dynamic; a COM failure here is not filtered by ignoreComException
                      // and ends the enumeration.
                      mailItem = oApp.GetItemFromID(entryId, folder.StoreID);

                      if (bodyOutputCol.HasValue) {
                        // Only the requested body fields overwrite the sparse array, after
                        // RowToSparseArray has filled it.
                        sparseArray[bodyOutputCol.Value] = mailItem.Body;
                      }

                      if (htmlBodyOutputCol.HasValue) {
                        sparseArray[htmlBodyOutputCol!.Value] = mailItem.HTMLBody;
                      }
                    }
                    finally {
                      if (mailItem is not null) {
                        // The COM wrapper of every item is released in the finally, whether or not
                        // the body reads succeed.
                        Marshal.ReleaseComObject(mailItem);
                      }
                    }
                  }

                  // Execution pauses here until the consumer asks for the next row, so the table
                  // and session stay open across the pauses.
                  yield return sparseArray;
                }
              }

              // Dropping the reference lets the page of row values be collected before the next
              // page is fetched.
              values = null;
            }
          }
        }
        finally
        {
          // It runs only when a folder was resolved, including when the table could not be opened.
          RegisterFolderUse
               (owner,
                executionOptions,
                sqlExecutionStep,
                requestedObjectDefinition,
                queryObject,
                folder,
                ignoreComException);
        }
      }
      else
      {
        // This is logged at debug level only, because a missing folder yields an empty result
        // rather than an error.
        DraritixTrace.WriteLine(owner, executionOptions, $"No matching calendar folder found.", "itgenour030", null, null, null, null, LoggingLevel.Debug, tableName: tableName);
      }
    }

    /// <summary>
    /// Haal Outlook contacts op.
    /// </summary>
    private IEnumerable<ISparseArray> GetOutlookContacts
      (GlobalState                     owner,
       ExecutionOptions                executionOptions,
       SqlExecutionStep                sqlExecutionStep,
       SparseArrayPool                 sparseArrayPool,
       ObjectDefinition                requestedObjectDefinition,
       QueryObject                     queryObject,
       string                          folderEntryId,
       string                          storeEntryId,
       bool                            ignoreComException)
    {
      // This name is used only in trace messages.
      String tableName = requestedObjectDefinition?.GetFullQualifiedName(owner, executionOptions, sqlExecutionStep);
      // Unlike the appointment path, the requested fields are read from the object definition here
      // instead of being passed in.
      DatabaseColumnDefinitionCollection requestedObjectDefinitionFields = requestedObjectDefinition.GetFields(owner, executionOptions, sqlExecutionStep);

      NameSpace oApp = OfficeGlobals.Outlook.GetApplicationSession(owner, executionOptions, Manager, throwError: true);
      MAPIFolder? folder;

      if (String.IsNullOrEmpty(folderEntryId)) {
        // This default-folder lookup has no try, so a COM failure propagates even when
        // ignoreComException is set.
        folder = oApp.GetDefaultFolder(OlDefaultFolders.olFolderContacts);
      }
      else if (String.IsNullOrEmpty(storeEntryId)) {
        try {
          folder = oApp.GetFolderFromID(folderEntryId);
        }
        catch (COMException ex) when (ignoreComException) {
          DraritixTrace.WriteLine(owner, executionOptions, $"Determination of the Outlook contacts folder from its entry identifier failed with: {ex}. Continue without a folder.", "itgenour084", loggingTags: LoggingTags.ExceptionHandlingTags);          
          folder = null;
        }
      }
      else {
        Store? store = null;

        try {
          store = oApp.GetStoreFromID(storeEntryId);
        }
        catch (COMException ex) when (ignoreComException) {
          DraritixTrace.WriteLine(owner, executionOptions, $"Determination of the Outlook store of the contacts from its entry identifier failed with: {ex}. Continue without a store.", "itgenour085", loggingTags: LoggingTags.ExceptionHandlingTags);
        }

        if (store is not null) {
          try {
            folder = store.Session.GetFolderFromID(folderEntryId, storeEntryId);
          }
          catch (COMException ex) when (ignoreComException) {
            DraritixTrace.WriteLine(owner, executionOptions, $"Determination of the Outlook contacts folder from its entry identifier within the store failed with: {ex}. Continue without a folder.", "itgenour086", loggingTags: LoggingTags.ExceptionHandlingTags);
            folder = null;
          }
        }
        else {
          folder = null;
        }
      }

      // As with appointments, a null folder yields nothing and writes only a debug trace.
      if (folder is not null)
      {
        try
        {
          Microsoft.Office.Interop.Outlook.Table? table;
          Dictionary<Int32, DatabaseColumn>? namesToPositions;
          Int32 rowCount;
          Int32 pageCount;
          String actualStoreEntryId;
          String actualFolderEntryId;

          try {
            // Improve performance: Instruct Outlook to pass the lowest number of fields so it is faster. Outlook uses a DASL syntax which allow you to specify which fields to return and which to filter.
            table = folder.GetTable("[MessageClass] = 'IPM.Contact'");
            // The mapping is passed on unchecked to RowToSparseArray, because contacts never look
            // up an EntryID column.
            namesToPositions = AddColumnsToTable
              (owner,
                executionOptions,
                sqlExecutionStep,
                requestedObjectDefinition,
                requestedObjectDefinitionFields,
                table);
            rowCount = table.GetRowCount();
            // This uses the same round-up: for example, 101 contacts give 1 + 1 = 2 pages.
            pageCount = rowCount / 100 + (rowCount % 100 > 0? 1: 0);
            actualStoreEntryId = folder.StoreID;
            actualFolderEntryId = folder.EntryID;
          }
          catch (COMException ex) when (ignoreComException)
          {
            // Resetting all outputs keeps every local assigned for the compiler, and the null
            // table skips the read loop.
            DraritixTrace.WriteLine(owner, executionOptions, $"Opening the table of contacts of the Outlook folder failed with: {ex}. Continue without contents.", "itgenour087", loggingTags: LoggingTags.ExceptionHandlingTags);
            table = null;
            namesToPositions = null;
            pageCount = 0;
            rowCount = 0;
            actualFolderEntryId = null;
            actualStoreEntryId = null;
          }

          // Contacts need no per-item body fetch, so each row is converted and yielded directly.
          if (table is not null) {
            for (Int32 pageNumber = 0; pageNumber < pageCount; pageNumber++)
              // Get 100 items per array, speeds up download of the data
            {
              DraritixTrace.WriteLine(owner, executionOptions, $"Retrieve page {pageNumber:N0} with contacts.", "itgenour031", null, null, null, pageNumber, LoggingLevel.Debug, tableName: tableName);

              Object[,]? values;
              
              try {
                // Each call returns up to 100 rows and moves the table's cursor past them.
                values = table.GetArray(100);
              }
              catch (COMException ex) when (ignoreComException)
              {
                DraritixTrace.WriteLine(owner, executionOptions, $"Reading a page of rows from the Outlook table of contacts failed with: {ex}. Continue without the page.", "itgenour088", loggingTags: LoggingTags.ExceptionHandlingTags);
                values = null;
              }

              if (values is not null) {
                Int32 valuesUpperBound = values.GetUpperBound(0);

                for (Int32 rowNumber = 0; rowNumber <= valuesUpperBound; rowNumber++) {
                  // Each converted row is handed out as soon as it is built, so the page array is
                  // held only until its last row has been consumed.
                  yield return RowToSparseArray
                    (owner,
                     executionOptions,
                     sparseArrayPool,
                     values,
                     rowNumber,
                     namesToPositions,
                     requestedObjectDefinitionFields,
                     actualStoreEntryId,
                     actualFolderEntryId);
                }
              }

              values = null;
            }
          }
        }
        finally
        {
          // As with appointments, registration runs even when the consumer stops enumerating
          // early.
          RegisterFolderUse
               (owner,
                executionOptions,
                sqlExecutionStep,
                requestedObjectDefinition,
                queryObject,
                folder,
                ignoreComException);
        }
      }
      else
      {
        DraritixTrace.WriteLine(owner, executionOptions, $"No matching contacts folder found.", "itgenour032", null, null, null, null, LoggingLevel.Debug, tableName: tableName);
      }
    }
  }
}
