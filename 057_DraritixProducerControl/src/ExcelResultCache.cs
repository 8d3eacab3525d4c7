/*
 * Turns a list of rows and an object definition into an in-memory table that expires after a set
 * number of seconds. The constructor checks its input, builds a result set from the definition's
 * fields and the rows, and makes sure a "rowid$" column exists, either by appending it or by
 * replacing the existing definition. It then numbers cloned rows from zero. The table and both
 * timestamps are set once in the constructor. The properties only read them, and IsInvalid
 * compares the expiry with the current UTC time on each call.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.InMemory;

namespace Draritix.Producer.Control
{
    class ExcelResultCache
    {
        private readonly InMemoryTable _inMemoryTable;
        private readonly DateTime _dateCreated;
        /// <summary>
        /// UTC moment after which IsInvalid reports true; it equals _dateCreated plus the lifetime
        /// given to the constructor.
        /// </summary>
        private readonly DateTime _dateInvalidation;

        public ExcelResultCache(GlobalState theGlobalState, ExecutionOptions theExecutionOptions, IProviderManager providerManager, ObjectDefinition objectDefinition, List<ISparseArray> wkbData, int secondsLifeTime)
        {
            if (wkbData == null)
            {
                throw new DraritixSystemException(theGlobalState, theExecutionOptions, "itgenere001",
                    "Missing data to store in Excel result cache."
                );
            }

            if (objectDefinition == null)
            {
                throw new DraritixSystemException(theGlobalState, theExecutionOptions, "itgenere002",
                    "Missing object definition."
                );
            }

            // The fields are read outside the try block, so a failure here carries none of the
            // context that the catch below adds.
            var dcdc = objectDefinition.GetFields(theGlobalState, theExecutionOptions, null);

            try
            {
                var ebwSource = new ResultSet(theGlobalState, theExecutionOptions, providerManager, new DatabaseColumnDefinitionCollection(theGlobalState, theExecutionOptions, dcdc), wkbData);

                var rowid = ebwSource.Fields.GetPositionByColumnNameUnchecked(theGlobalState, theExecutionOptions, "rowid$");

                // A negative position is treated as "no rowid$ column in the definition", which
                // selects the append path in both branches below.
                var newDefinition = rowid < 0;

                if (newDefinition)
                {
                    // The new column takes the next free position; with 5 existing fields it gets
                    // index 5.
                    rowid = ebwSource.Fields.Count;
                }

                var theColumn = new DatabaseColumn(theGlobalState, theExecutionOptions, rowid, "rowid$", "int64",
                    "number",
                    null, 
                    true /*readonlyColumn*/,
                    "Artificial primary key of an in-memory table.",
                    null /*defaultEscape*/,
                    null /*constraints*/, 
                    DotnetDataType.Int64Precision, DotnetDataType.Int64Scale,
                    "{res:fenladex_row_id}"
                );

                if (newDefinition)
                {
                    ebwSource.Fields.Add(theGlobalState, theExecutionOptions, theColumn);
                } else
                {
                    // An existing rowid$ column is replaced in place, so it always ends up as a
                    // read-only int64 key, whatever it was defined as before.
                    ebwSource.Fields[rowid] = theColumn;
                } 

                long newId = 0;

                var newList = new List<ISparseArray>(wkbData.Count);

                // Each row is cloned and the clone gets the id, and the clones then replace the
                // result set's data. Ids follow enumeration order, so three rows get 0, 1 and 2.
                foreach (var wkb in ebwSource.Data)
                {
                    var newValue = wkb.Clone(theGlobalState, theExecutionOptions);

                    if (newDefinition)
                    {
                        // With a new column the id is appended to the row; otherwise the value at
                        // the rowid$ position is overwritten.
                        newValue.Add(theGlobalState, theExecutionOptions, (object)newId);
                    }
                    else
                    {
                        newValue[rowid] = newId;
                    }

                    newList.Add(newValue);

                    newId++;
                }

                ebwSource.Data = newList;

                var imt = new InMemoryTable(theGlobalState, theExecutionOptions, null, providerManager, objectDefinition, ebwSource, 0);

                _inMemoryTable = imt;
                
                _dateCreated = DateTime.UtcNow;
                // A lifetime of 300 makes the cache invalid five minutes after creation; zero or a
                // negative value makes it invalid almost at once.
                _dateInvalidation = _dateCreated.AddSeconds(secondsLifeTime);

                DraritixTrace.WriteLine(theGlobalState, theExecutionOptions, $"Create Excel result cache of {newList.Count:N0} rows with lifetime of {secondsLifeTime:N0} seconds for {objectDefinition.GetFullQualifiedName(theGlobalState, theExecutionOptions)}.",
                    "itgenere003",
                    null /*startedUtc*/,
                    null,
                    null /*elapsedSeconds*/,
                    (long?)newList.Count,
                    LoggingLevel.Debug,
                    null,
                    null,
                    objectDefinition.GetFullQualifiedName(theGlobalState, theExecutionOptions)
                );
            }
            catch (Exception ex)
            {
                // The row count, table name and lifetime are attached to the exception's Data, and
                // the bare throw rethrows the same exception.
                ex.Data.AddOrKeepUntyped(theGlobalState, theExecutionOptions, "draritix-excel-result-cache-data-count",        wkbData.Count);
                ex.Data.AddOrKeepUntyped(theGlobalState, theExecutionOptions, "draritix-excel-result-cache-full-table-name",   objectDefinition.GetFullQualifiedName(theGlobalState, theExecutionOptions));
                ex.Data.AddOrKeepUntyped(theGlobalState, theExecutionOptions, "draritix-excel-result-cache-life-time-sec",      secondsLifeTime);
                throw;
            }
        }

        public InMemoryTable InMemoryTable
        {
            get
            {
                return _inMemoryTable;
            }
        }

        /// <summary>
        /// Returns null if the table, its result set or its row list is missing; otherwise it
        /// returns the number of stored rows.
        /// </summary>
        public long? Count
        {
            get
            {
                if (InMemoryTable == null)
                {
                    return null;
                }

                if (InMemoryTable.Data == null)
                {
                    return null;
                }

                if (InMemoryTable.Data.Data == null)
                {
                    return null;
                }

                return InMemoryTable.Data.Data.Count;
            }
        }

        public DateTime DateCreated
        {
            get
            {
                return _dateCreated;
            }
        }

        public DateTime DateInvalidation
        {
            get
            {
                return _dateInvalidation;
            }
        }

        public bool IsInvalid
        {
            get
            {
                // The comparison is strict, so the cache still counts as valid at exactly the
                // invalidation moment.
                return DateInvalidation < DateTime.UtcNow;
            }
        }
    }
}
