namespace Draritix.Data {
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using System.Data;
	using System.Data.Common;
	using Draritix.Basics;

	/// <summary>
	/// Reader for iterating over query result sets.
	/// </summary>
	public class ObtaRelReader : DbDataReader {
		/// <summary>
		/// The result set that every accessor reads from. Each accessor checks it for null first
		/// and reports "No result set." rather than letting a NullReferenceException escape.
		/// </summary>
		private YieldedResultSet yieldedResultSet;
		/// <summary>
		/// This is the row the indexers and getters read. Read() replaces it on each advance and
		/// sets it to null once the iterator is exhausted, so column access after the last row
		/// fails inside the try block.
		/// </summary>
		private ISparseArray     currentRow;

		/// <summary>
		/// This is the source of rows after the first one. Read() calls MoveNext on it, so it must
		/// be non-null whenever firstRow is false and Data is present.
		/// </summary>
		private IEnumerator<ISparseArray> rowsIterator;
		/// <summary>
		/// When this is true, the next Read() only clears the flag and returns true without
		/// advancing rowsIterator. That means currentRow must already hold the first row whenever
		/// this is set to true.
		/// </summary>
		private bool                      firstRow = false;

		/// <summary>
		/// Close() sets this flag and IsClosed reports it. Nothing else in this class checks it, so
		/// accessors still work after Close().
		/// </summary>
		private          bool isClosed = false;

		/// <summary>
		/// Only GetEnumerator uses these static values, for tracing. Every other member takes a
		/// fresh GlobalState and ExecutionOptions on each call.
		/// </summary>
		private static readonly ExecutionOptions     ExecutionOptions = ExecutionOptions.Current;
		private static readonly GlobalState          GlobalState      = GlobalState.ForAuto();

		/// <summary>
		/// Reads the rows of the result set; the first row is loaded at once, so HasRows is known before Read().
		/// </summary>
		internal ObtaRelReader(GlobalState owner, ExecutionOptions executionOptions, YieldedResultSet result) {
			yieldedResultSet = result;
			rowsIterator     = result?.Data?.SelectMany(c => c.Data.ToEnumerable(default)).GetEnumerator();

			if (rowsIterator != null && rowsIterator.MoveNext()) {
				currentRow = rowsIterator.Current;
				firstRow   = true;
				hasRows    = true;
			}
		}

		private readonly bool hasRows;

		/// <summary>
		/// Whether the result set has one or more rows.
		/// </summary>
		public override bool HasRows => hasRows;

		/// <summary>
		/// Gets the value of the specified column.
		/// </summary>
		/// <param name="name">The name of the column.</param>
		/// <returns>The value of the specified column</returns>
		public override object this[string name] {
			// Lookup by name needs both Fields, to map the name to a position, and Data, to show
			// that rows exist. The fields check therefore comes before the position lookup.
			get {
				var gs = GlobalState.ForAuto();
				var eo = ExecutionOptions.Current;

				if (InternalTrace.TraceEnabled) {
					InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public,
						DraritixTraceTag.Entry, null);
				}

				if (yieldedResultSet == null) {
					throw new DraritixSystemException(gs, eo, "No result set.",
						"The object structure to base query rows onto is not available (yet).");
				}

				if (yieldedResultSet.Fields == null) {
					throw new DraritixSystemException(gs, eo, "No result set fields.",
						"The object structure to base query rows onto is not available (yet).");
				}

				if (yieldedResultSet.Data == null) {
					throw new DraritixSystemException(gs, eo, "No query rows available.",
						"Have you called ObtaRelReader.Read() ?");
				}

				try {
					// The last argument is passed as true to the lookup. GetOrdinal passes the
					// same value, so a name resolves to the same position in both places.
					var position = yieldedResultSet.Fields.GetPositionByColumnNameSafe(gs, eo, name);

					// The position is used as an index into the current row. If Read() has not yet
					// produced a row, or has passed the last one, currentRow is null and the
					// failure is routed through the catch below.
					return currentRow[position];
				} catch (Exception e) {
					// HandleAndThrowError is expected to throw. The rethrow that follows only
					// matters if it returns, and it keeps the compiler satisfied that every path
					// returns or throws.
					DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, e);

					/*
					 * Never supposed to get here.
					 */

					throw;
				}
			}
		}

		/// <summary>
		/// Gets the value of the specified column.
		/// </summary>
		/// <param name="i">The index of the column.</param>
		/// <returns>The value of the specified column.</returns>
		public override object this[int i] {
			// Positional access skips the Fields check because it reads currentRow directly and
			// never consults column metadata.
			get {
				var gs = GlobalState.ForAuto();
				var eo = ExecutionOptions.Current;

				if (InternalTrace.TraceEnabled) {
					InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
				}

				if (yieldedResultSet == null) {
					throw new DraritixSystemException(gs, eo, "No result set.",
						"The object structure to base query rows onto is not available (yet).");
				}

				if (yieldedResultSet.Data == null) {
					throw new DraritixSystemException(gs, eo, "No query rows available.",
						"Have you called ObtaRelReader.Read() ?");
				}

				try {
					// A stored null comes back as null here, not DBNull. GetValue and GetValues do
					// the translation to DBNull for callers that expect it.
					return currentRow[i];
				} catch (Exception e) {
					DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, e);

					/*
					 * Never supposed to get here.
					 */

					throw;
				}
			}
		}

		/// <summary>
		/// Gets a value indicating the depth of nesting for the current row.
		/// </summary>
		/// <value>The depth of nesting for the current row.</value>
		public override int Depth {
			get {
				var gs = GlobalState.ForAuto();
				var eo = ExecutionOptions.Current;

				if (InternalTrace.TraceEnabled) {
					InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
				}

				// Rows are never nested, so depth is always 0.
				return 0;
			}
		}

		/// <summary>
		/// Gets the number of columns in the current row.
		/// </summary>
		/// <value>The number of columns in the current row.</value>
		public override int FieldCount {
			get {
				var gs = GlobalState.ForAuto();
				var eo = ExecutionOptions.Current;

				if (InternalTrace.TraceEnabled) {
					InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
				}

				if (yieldedResultSet == null) {
					throw new DraritixSystemException(gs, eo, "No result set.",
						"The object structure to base query rows onto is not available (yet).");
				}

				try {
					// A result set without field metadata reports zero columns instead of
					// throwing. This differs from GetName and GetOrdinal, which throw in that
					// case.
					return yieldedResultSet.Fields == null ? 0 : yieldedResultSet.Fields.Count;
				} catch (Exception e) {
					DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, e);

					/*
					 * Never supposed to get here.
					 */

					throw;
				}
			}
		}

		/// <summary>
		/// Gets a value indicating whether the data reader is closed.
		/// </summary>
		/// <value><c>true</c> if this instance is closed; otherwise, <c>false</c>.</value>
		public override bool IsClosed {
			get {
				var gs = GlobalState.ForAuto();
				var eo = ExecutionOptions.Current;

				if (InternalTrace.TraceEnabled) {
					InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
				}

				try {
					return isClosed;
				} catch (Exception e) {
					DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, e);

					/*
					 * Never supposed to get here.
					 */

					throw;
				}
			}
		}

		/// <summary>
		/// Gets the number of rows changed, inserted, or deleted by execution of the Transact-SQL statement.
		/// </summary>
		/// <value>The number of rows changed, inserted, or deleted.</value>
		public override int RecordsAffected {
			get {
				var gs = GlobalState.ForAuto();
				var eo = ExecutionOptions.Current;

				if (InternalTrace.TraceEnabled) {
					InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
				}

				if (yieldedResultSet == null) {
					throw new DraritixSystemException(gs, eo, "No result set.",
						"The object structure to base query rows onto is not available (yet).");
				}


				try {
					// This always returns 1 once a result set exists, whatever the query did.
					return 1;
				} catch (Exception e) {
					DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, e);

					/*
					 * Never supposed to get here.
					 */

					throw;
				}
			}
		}

		/// <summary>
		/// Closes the reader. This must be called before the associated command can be executed again.
		/// </summary>
		public override void Close() {
			var gs = GlobalState.ForAuto();
			var eo = ExecutionOptions.Current;

			if (InternalTrace.TraceEnabled) {
				InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
			}

			try {
				// Only the flag changes here. The iterator and current row are left as they are.
				isClosed = true;
			} catch (Exception e) {
				DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, e);

				/*
				 * Never supposed to get here.
				 */
			}
		}

		/// <summary>
		/// Disposes the specified disposing.
		/// </summary>
		/// <param name="disposing">if set to <c>true</c> [disposing].</param>
		protected override void Dispose(bool disposing) {
			var gs = GlobalState.ForAuto();
			var eo = ExecutionOptions.Current;

			if (InternalTrace.TraceEnabled) {
				InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
			}

			// Nothing is released beyond what the base class does, and Close() is not called from
			// here.
			base.Dispose(disposing);
		}

		/// <summary>
		/// This is the shared guard for the typed getters. A stored null is rejected with a message
		/// that points callers to IsDBNull, so a missing value never silently turns into 0, false
		/// or a default date.
		/// </summary>
		private object GetValueOrThrowExceptionIfNull(GlobalState gs, ExecutionOptions eo, int i) {
			// This goes through the positional indexer, so the result set and data checks apply,
			// and a null currentRow surfaces as the caller's error.
			var value = this[i];

			if (value == null) {
				throw new DraritixSystemException(gs, eo, "Attempt to convert null field value",
					"Specified field is null. Use specific conversions to test for null values.");
			}
			else {
				return value;
			}
		}

		/// <summary>
		/// Gets the value of the specified column as a Boolean.
		/// </summary>
		/// <param name="i">The zero-based column ordinal.</param>
		/// <returns>The value of the column.</returns>
		public override Boolean GetBoolean(int i) {
			var gs = GlobalState.ForAuto();
			var eo = ExecutionOptions.Current;

			if (InternalTrace.TraceEnabled) {
				InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
			}

			try {
				var value = GetValueOrThrowExceptionIfNull(gs, eo, i);

				// GetValueOrDefault only takes effect when the conversion yields null for a
				// non-null input. In that case the result is false, not an exception. The other
				// typed getters follow the same pattern and yield 0 or their type's default.
				return DataUtility.ConvertToBoolean(gs, eo, value).GetValueOrDefault();
			} catch (Exception e) {
				DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, e);

				/*
				 * Never supposed to get here.
				 */

				throw;
			}
		}

		/// <summary>
		/// Gets the value of the specified column as a byte.
		/// </summary>
		/// <param name="i">The zero-based column ordinal.</param>
		/// <returns>The value of the column.</returns>
		public override byte GetByte(int i) {
			var gs = GlobalState.ForAuto();
			var eo = ExecutionOptions.Current;

			if (InternalTrace.TraceEnabled) {
				InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
			}

			try {
				var value = GetValueOrThrowExceptionIfNull(gs, eo, i);

				return DataUtility.ConvertToByte(gs, eo, value).GetValueOrDefault();
			} catch (Exception e) {
				DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, e);

				/*
				 * Never supposed to get here.
				 */

				throw;
			}
		}

		/// <summary>
		/// Reads a stream of bytes from the specified column, starting at location indicated by dataIndex, into the buffer, 
		/// starting at the location indicated by bufferIndex.
		/// </summary>
		/// <param name="i">The index of the field.</param>
		/// <param name="fieldOffset">The index within the field from which to begin the read operation.</param>
		/// <param name="buffer">byte array</param>
		/// <param name="bufferoffset">The index for <i>buffer</i> to begin the write operation.</param>
		/// <param name="length">The number of bytes to read.</param>
		/// <returns>The bytes read.</returns>
		public override Int64 GetBytes(int i, Int64 fieldOffset, Byte[] buffer, int bufferoffset, int length) {
			var gs = GlobalState.ForAuto();
			var eo = ExecutionOptions.Current;

			if (InternalTrace.TraceEnabled) {
				InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
			}

			try {
				// Streaming byte reads are not supported. The exception is thrown inside the try
				// so that it passes through the same error handling as every other failure.
				throw new NotSupportedException();
			} catch (Exception e) {
				DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, e);

				/*
				 * Never supposed to get here.
				 */

				throw;
			}
		}

		/// <summary>
		/// Gets the value of the specified column as a character.
		/// </summary>
		/// <param name="i">The zero-based column ordinal.</param>
		/// <returns>Char</returns>
		public override Char GetChar(int i) {
			var gs = GlobalState.ForAuto();
			var eo = ExecutionOptions.Current;

			if (InternalTrace.TraceEnabled) {
				InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
			}

			try {
				var value = GetValueOrThrowExceptionIfNull(gs, eo, i);

				// A conversion that yields null produces '\0' here.
				return DataUtility.ConvertToChar(gs, eo, value).GetValueOrDefault();
			} catch (Exception e) {
				DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, e);

				/*
				 * Never supposed to get here.
				 */

				throw;
			}
		}

		/// <summary>
		/// Reads a stream of characters from the specified column, starting at location 
		/// indicated by dataIndex, into the buffer, starting at the location indicated by bufferIndex.
		/// </summary>
		/// <param name="i">The index of the field.</param>
		/// <param name="fieldoffset">The index within the row from which to begin the read operation.</param>
		/// <param name="buffer">The buffer into which to copy data.</param>
		/// <param name="bufferoffset">The index with the buffer to which the data will be copied.</param>
		/// <param name="length">The maximum length to copy into the buffer.</param>
		/// <returns>The actual number of characters read.</returns>
		public override Int64 GetChars(int i, Int64 fieldoffset, Char[] buffer, int bufferoffset, int length) {
			var gs = GlobalState.ForAuto();
			var eo = ExecutionOptions.Current;

			if (InternalTrace.TraceEnabled) {
				InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
			}

			try {
				// Streaming character reads are not supported either. Use GetString to get the
				// whole value.
				throw new NotSupportedException();
			} catch (Exception e) {
				DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, e);

				/*
				 * Never supposed to get here.
				 */

				throw;
			}
		}

		/// <summary>
		/// Gets an System.Data.Common.DbDataReader for the column ordinal. Use this method to access nested
		/// query results by column.
		/// </summary>
		/// <param name="i">The zero-based column ordinal.</param>
		/// <returns>
		/// An System.Data.Common.DbDataReader
		/// </returns>
		protected override DbDataReader GetDbDataReader(int i) {
			var gs = GlobalState.ForAuto();
			var eo = ExecutionOptions.Current;

			if (InternalTrace.TraceEnabled) {
				InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
			}

			// Nested readers are not supported. This one throws directly, without the error
			// handler used elsewhere.
			throw new NotSupportedException();
		}

		/// <summary>
		/// Gets the name of the data type.
		/// </summary>
		/// <param name="i">The zero-based column ordinal.</param>
		/// <returns>
		/// The data type name.
		/// </returns>
		public override string GetDataTypeName(int i) {
			var gs = GlobalState.ForAuto();
			var eo = ExecutionOptions.Current;

			if (InternalTrace.TraceEnabled) {
				InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
			}

			if (yieldedResultSet == null) {
				throw new DraritixSystemException(gs, eo, "No result set.",
					"The object structure to base query rows onto is not available (yet).");
			}

			if (yieldedResultSet.Fields == null) {
				throw new DraritixSystemException(gs, eo, "No result set fields.",
					"The object structure to base query rows onto is not available (yet).");
			}

			try {
				// This returns the .NET type name stored on the field, not the database type name.
				// The database type is exposed only as AttributeDataType in the schema table. An
				// ordinal out of range fails inside the try block.
				return yieldedResultSet.Fields[i].DotnetDataType;
			} catch (Exception e) {
				DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, e);

				/*
				 * Never supposed to get here.
				 */

				throw;
			}
		}

		/// <summary>
		/// Gets the value of the specified column as a DateTime.
		/// </summary>
		/// <param name="i">The zero-based column ordinal.</param>
		/// <returns>The value of the column.</returns>
		public override DateTime GetDateTime(int i) {
			var gs = GlobalState.ForAuto();
			var eo = ExecutionOptions.Current;

			if (InternalTrace.TraceEnabled) {
				InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
			}

			try {
				var value = GetValueOrThrowExceptionIfNull(gs, eo, i);

				// A conversion that yields null produces DateTime.MinValue, the default for
				// DateTime.
				return DataUtility.ConvertToDateTime(gs, eo, value).GetValueOrDefault();
			} catch (Exception e) {
				DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, e);

				/*
				 * Never supposed to get here.
				 */

				throw;
			}
		}

		/// <summary>
		/// Gets the value of the specified column as a <see cref="Decimal"/> object.
		/// </summary>
		/// <param name="i">The zero-based column ordinal.</param>
		/// <returns>
		/// The value of the column.
		/// </returns>
		public override Decimal GetDecimal(int i) {
			var gs = GlobalState.ForAuto();
			var eo = ExecutionOptions.Current;

			if (InternalTrace.TraceEnabled) {
				InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
			}

			try {
				var value = GetValueOrThrowExceptionIfNull(gs, eo, i);

				return DataUtility.ConvertToDecimal(gs, eo, value).GetValueOrDefault();

			} catch (Exception e) {
				DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, e);

				/*
				 * Never supposed to get here.
				 */

				throw;
			}
		}

		/// <summary>
		/// Gets the value of the specified column as a double-precision floating point number.
		/// </summary>
		/// <param name="i">The zero-based column ordinal.</param>
		/// <returns>
		/// The value of the column.
		/// </returns>
		public override double GetDouble(int i) {
			var gs = GlobalState.ForAuto();
			var eo = ExecutionOptions.Current;

			if (InternalTrace.TraceEnabled) {
				InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
			}

			try {
				var value = GetValueOrThrowExceptionIfNull(gs, eo, i);

				return DataUtility.ConvertToDouble(gs, eo, value).GetValueOrDefault();
			} catch (Exception e) {
				DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, e);

				/*
				 * Never supposed to get here.
				 */

				throw;
			}
		}

		/// <summary>
		/// Gets the System.Type information corresponding to the type of System.Object that would be returned
		/// from System.Data.IDataRecord.GetValue(System.Int32).
		/// </summary>
		/// <param name="i">The zero-based column ordinal.</param>
		/// <returns>System.Type</returns>
		public override Type GetFieldType(int i) {
			var gs = GlobalState.ForAuto();
			var eo = ExecutionOptions.Current;

			if (InternalTrace.TraceEnabled) {
				InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
			}

			try {
				// The type is resolved from the name that GetDataTypeName returns, so the same
				// null checks and the same range failure apply here. The schema table's DataType
				// column is resolved the same way.
				return DotnetDataType.GetType(gs, eo, GetDataTypeName(i), false);
			} catch (Exception e) {
				DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, e);

				/*
				 * Never supposed to get here.
				 */

				throw;
			}
		}

		/// <summary>
		/// Gets the value of the specified column as a single-precision floating point number.
		/// </summary>
		/// <param name="i">The zero-based column ordinal.</param>
		/// <returns>The value of the column</returns>
		public override float GetFloat(int i) {
			var gs = GlobalState.ForAuto();
			var eo = ExecutionOptions.Current;

			if (InternalTrace.TraceEnabled) {
				InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
			}

			try {
				var value = GetValueOrThrowExceptionIfNull(gs, eo, i);

				return DataUtility.ConvertToFloat(gs, eo, value).GetValueOrDefault();
			} catch (Exception e) {
				DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, e);

				/*
				 * Never supposed to get here.
				 */

				throw;
			}
		}

		/// <summary>
		/// Gets the value of the specified column as a globally-unique identifier (GUID).
		/// </summary>
		/// <param name="i">The zero-based column ordinal.</param>
		/// <returns>The value of the column.</returns>
		public override Guid GetGuid(int i) {
			var gs = GlobalState.ForAuto();
			var eo = ExecutionOptions.Current;

			if (InternalTrace.TraceEnabled) {
				InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
			}

			try {
				var value = GetValueOrThrowExceptionIfNull(gs, eo, i);

				return DataUtility.ConvertToGuid(gs, eo, value).GetValueOrDefault();
			} catch (Exception e) {
				DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, e);

				/*
				 * Never supposed to get here.
				 */

				throw;
			}
		}

		/// <summary>
		/// Gets the value of the specified column as a 16-bit signed integer.
		/// </summary>
		/// <param name="i">The zero-based column ordinal.</param>
		/// <returns>
		/// The value of the column.
		/// </returns>
		public override Int16 GetInt16(int i) {
			var gs = GlobalState.ForAuto();
			var eo = ExecutionOptions.Current;

			if (InternalTrace.TraceEnabled) {
				InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
			}

			try {
				var value = GetValueOrThrowExceptionIfNull(gs, eo, i);

				// The value is converted with ConvertToShort to match the Int16 return type.
				return DataUtility.ConvertToShort(gs, eo, value).GetValueOrDefault();
			} catch (Exception e) {
				DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, e);

				/*
				 * Never supposed to get here.
				 */

				throw;
			}
		}

		/// <summary>
		/// Gets the value of the specified column as a 32-bit signed integer.
		/// </summary>
		/// <param name="i">The zero-based column ordinal.</param>
		/// <returns>
		/// The value of the column.
		/// </returns>
		public override Int32 GetInt32(int i) {
			var gs = GlobalState.ForAuto();
			var eo = ExecutionOptions.Current;

			if (InternalTrace.TraceEnabled) {
				InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
			}

			try {
				var value = GetValueOrThrowExceptionIfNull(gs, eo, i);

				return DataUtility.ConvertToInt32(gs, eo, value).GetValueOrDefault();
			} catch (Exception e) {
				DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, e);

				/*
				 * Never supposed to get here.
				 */

				throw;
			}
		}

		/// <summary>
		/// Gets the value of the specified column as a 64-bit signed integer.
		/// </summary>
		/// <param name="i">The zero-based column ordinal.</param>
		/// <returns>
		/// The value of the column.
		/// </returns>
		public override Int64 GetInt64(int i) {
			var gs = GlobalState.ForAuto();
			var eo = ExecutionOptions.Current;

			if (InternalTrace.TraceEnabled) {
				InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
			}

			try {
				var value = GetValueOrThrowExceptionIfNull(gs, eo, i);

				// The value is converted with ConvertToLong to match the Int64 return type.
				return DataUtility.ConvertToLong(gs, eo, value).GetValueOrDefault();
			} catch (Exception e) {
				DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, e);

				/*
				 * Never supposed to get here.
				 */

				throw;
			}
		}

		/// <summary>
		/// Gets the name for the field to find.
		/// </summary>
		/// <param name="i">The zero-based column ordinal.</param>
		/// <returns>
		/// The name of the field or the empty string (""), if there is no value to return.
		/// </returns>
		public override String GetName(int i) {
			var gs = GlobalState.ForAuto();
			var eo = ExecutionOptions.Current;

			if (InternalTrace.TraceEnabled) {
				InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
			}

			if (yieldedResultSet == null) {
				throw new DraritixSystemException(gs, eo, "No result set.",
					"The object structure to base query rows onto is not available (yet).");
			}

			if (yieldedResultSet.Fields == null) {
				throw new DraritixSystemException(gs, eo, "No result set fields.",
					"The object structure to base query rows onto is not available (yet).");
			}

			try {
				// Fields is indexed by ordinal. The value at index i is expected to be the column
				// whose Position is i, which is what ColumnOrdinal reports in the schema table.
				return yieldedResultSet.Fields[i].Name;
			} catch (Exception e) {
				DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, e);

				/*
				 * Never supposed to get here.
				 */

				throw;
			}
		}

		/// <summary>
		/// Return the index of the named field.
		/// </summary>
		/// <param name="name">The name of the field to find.</param>
		/// <returns>
		/// The index of the named field.
		/// </returns>
		public override Int32 GetOrdinal(string name) {
			var gs = GlobalState.ForAuto();
			var eo = ExecutionOptions.Current;

			if (InternalTrace.TraceEnabled) {
				InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
			}

			if (yieldedResultSet == null) {
				throw new DraritixSystemException(gs, eo, "No result set.",
					"The object structure to base query rows onto is not available (yet).");
			}

			if (yieldedResultSet.Fields == null) {
				throw new DraritixSystemException(gs, eo, "No result set fields.",
					"The object structure to base query rows onto is not available (yet).");
			}

			try {
				// This uses the same lookup as the string indexer, so GetOrdinal(name) and
				// this[name] always agree on the column.
				return yieldedResultSet.Fields.GetPositionByColumnNameSafe(gs, eo, name);
			} catch (Exception e) {
				DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, e);

				/*
				 * Never supposed to get here.
				 */

				throw;
			}
		}

		/// <summary>
		/// Returns a System.Data.DataTable that describes the column metadata of the System.Data.Common.DbDataReader.
		/// </summary>
		/// <returns>
		/// A <see cref="T:System.Data.DataTable" /> that describes the column metadata.
		/// </returns>
		public override DataTable GetSchemaTable() {
			var gs = GlobalState.ForAuto();
			var eo = ExecutionOptions.Current;

			if (InternalTrace.TraceEnabled) {
				InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
			}

			if (yieldedResultSet == null) {
				throw new DraritixSystemException(gs, eo, "No result set.",
					"The object structure to base query rows onto is not available (yet).");
			}

			if (yieldedResultSet.Fields == null) {
				throw new DraritixSystemException(gs, eo, "No result set fields.",
					"The object structure to base query rows onto is not available (yet).");
			}

			// The schema is built from Fields alone and never reads row data, so it is available
			// before the first Read().
			try {
				// https://msdn.microsoft.com/en-us/library/system.data.idbcolumnschemagenerator

				DataTable returnValue = new DataTable();

				// Required
				DataColumn allowDBNullColumn = returnValue.Columns.Add("AllowDBNull", typeof(bool));
				// The standard schema columns come first, in the order many consumers expect.
				// Consumers usually look them up by name, though.
				DataColumn columnNameColumn = returnValue.Columns.Add("ColumnName", typeof(string));
				DataColumn columnOrdinalColumn = returnValue.Columns.Add("ColumnOrdinal", typeof(Int32));
				DataColumn columnSizeColumn = returnValue.Columns.Add("ColumnSize", typeof(Int32));
				DataColumn dataTypeColumn = returnValue.Columns.Add("DataType", typeof(System.Type));
				DataColumn providerTypeColumn = returnValue.Columns.Add("ProviderType", typeof(string));
				DataColumn numericPrecisionColumn = returnValue.Columns.Add("NumericPrecision", typeof(Int32));

				// Optional
				DataColumn numericScaleColumn = returnValue.Columns.Add("NumericScale", typeof(Int32));
				DataColumn isAliasedColumn = returnValue.Columns.Add("IsAliased", typeof(bool));
				DataColumn isExpressionColumn = returnValue.Columns.Add("IsExpression", typeof(bool));
				DataColumn isUniqueColumn = returnValue.Columns.Add("IsUnique", typeof(bool));
				DataColumn isKeyColumn = returnValue.Columns.Add("IsKey", typeof(bool));
				DataColumn isLongColumn = returnValue.Columns.Add("IsLong", typeof(bool));

				// Nonstandard
				DataColumn attributeCheckSpelling = returnValue.Columns.Add("AttributeCheckSpelling", typeof(bool));

				// AttributeDataType carries the database's own type name, while ProviderType below
				// carries the .NET type name.
				DataColumn attributeDataType = returnValue.Columns.Add("AttributeDataType", typeof(string));

				// This column is named "DerivedValue" without the Attribute prefix that its
				// neighbours have. Consumers have to use that exact name.
				DataColumn attributeDerivedValue = returnValue.Columns.Add("DerivedValue", typeof(bool));

				DataColumn attributeDisplayControl = returnValue.Columns.Add("AttributeDisplayControl", typeof(string));

				DataColumn attributeDisplayInFilter = returnValue.Columns.Add("AttributeDisplayInFilter", typeof(bool));

				DataColumn attributeDisplayInLOV = returnValue.Columns.Add("AttributeDisplayInLOV", typeof(bool));

				DataColumn attributeDisplayInRecord = returnValue.Columns.Add("AttributeDisplayInRecord", typeof(bool));

				DataColumn attributeDisplayInResults = returnValue.Columns.Add("AttributeDisplayInResults", typeof(bool));

				DataColumn attributeDisplayLengthAverage = returnValue.Columns.Add("AttributeDisplayLengthAverage",
					typeof(int));

				DataColumn attributeDisplayLengthSD = returnValue.Columns.Add("AttributeDisplayLengthSD", typeof(int));

				DataColumn attributeDisplayOrder = returnValue.Columns.Add("AttributeDisplayOrder", typeof(int));

				DataColumn attributeDocumentation = returnValue.Columns.Add("AttributeDocumentation", typeof(string));

				DataColumn attributeExample = returnValue.Columns.Add("AttributeExample", typeof(string));

				DataColumn attributeFetchByDefault = returnValue.Columns.Add("AttributeFetchByDefault", typeof(bool));

				DataColumn attributeInfluencesInsert = returnValue.Columns.Add("AttributeInfluencesInsert", typeof(bool));

				DataColumn attributeLabelHeading = returnValue.Columns.Add("AttributeLabelHeading", typeof(string));

				DataColumn attributeLabelPlural = returnValue.Columns.Add("AttributeLabelPlural", typeof(string));

				DataColumn attributeLabelPluralPrefix = returnValue.Columns.Add("AttributeLabelPluralPrefix", typeof(string));

				DataColumn attributeLabelPluralPostfix = returnValue.Columns.Add("AttributeLabelPluralPostfix", typeof(string));

				DataColumn attributeLabelSingular = returnValue.Columns.Add("AttributeLabelSingular", typeof(string));

				DataColumn attributeLabelSingularPrefix = returnValue.Columns.Add("AttributeLabelSingularPrefix", typeof(string));

				DataColumn attributeLabelSingularPostfix = returnValue.Columns.Add("AttributeLabelSingularPostfix", typeof(string));

				// These are all column names, so they must stay unchanged for anyone reading the
				// table by name.
				DataColumn detMinimumLengthCharacters = returnValue.Columns.Add("DotMinimumLengthCharacters", typeof(int));

				DataColumn detMostUnqualifiedName = returnValue.Columns.Add("DotMostUnqualifiedName", typeof(string));

				DataColumn detSourcePath = returnValue.Columns.Add("DotSourcePath", typeof(string));

				DataColumn detPosition = returnValue.Columns.Add("DotPosition", typeof(int));

				// The schema table gets one row per field, in the order Fields enumerates them. An
				// empty field list gives a table with all the columns and no rows.
				foreach (var databaseColumn in yieldedResultSet.Fields) {
					DataRow datarow = returnValue.NewRow();

					/*
					 * Required.
					 */

					datarow[allowDBNullColumn] = databaseColumn.Nullable ?? true;
					// A column is reported as nullable when its nullability is unknown.
					datarow[columnNameColumn] = databaseColumn.Name;
					// ColumnOrdinal and DotPosition both come from Position, so the two always
					// match.
					datarow[columnOrdinalColumn] = databaseColumn.Position;

					// -1 means no maximum length is known.
					datarow[columnSizeColumn] = databaseColumn.MaximumLengthCharacters ?? -1;
					// The DataType column gets the resolved Type, while ProviderType keeps the
					// unresolved name.
					datarow[dataTypeColumn] = DotnetDataType.GetType(gs, eo, databaseColumn.DotnetDataType, false);
					// ProviderType holds the .NET type name string as stored on the field.
					datarow[providerTypeColumn] = databaseColumn.DotnetDataType;

					// The cast to object lets ?? combine a boxed int with DBNull.Value. Without it
					// the two operand types would not match. An unknown precision is stored as
					// DBNull.
					datarow[numericPrecisionColumn] = (object) (int?) databaseColumn.Precision ?? DBNull.Value;

					/*
					 * Optional.
					 */

					datarow[numericScaleColumn] = (object) (int?) databaseColumn.Scale ?? DBNull.Value;

					// These flags are always false because no expression, uniqueness, key or
					// long-value information is available.
					datarow[isExpressionColumn] = false;
					// IsAliased is filled from UserChangeable.
					datarow[isAliasedColumn] = databaseColumn.UserChangeable;
					datarow[isUniqueColumn] = false;
					datarow[isKeyColumn] = false;
					datarow[isLongColumn] = false;

					/*
					 * Nonstandard.
					 */

					datarow[attributeCheckSpelling] = databaseColumn.CheckSpelling;
					datarow[attributeDataType] = databaseColumn.DatabaseDataType;

					datarow[attributeDerivedValue] = databaseColumn.DerivedValue;
					datarow[attributeDisplayControl] = databaseColumn.DisplayControl;
					datarow[attributeDisplayInFilter] = databaseColumn.DisplayInFilter;
					datarow[attributeDisplayInLOV] = databaseColumn.DisplayInLOV;
					datarow[attributeDisplayInRecord] = databaseColumn.DisplayInRecord;
					datarow[attributeDisplayInResults] = databaseColumn.DisplayInResults;
					// -1 marks an unknown average display length, and 0 marks an unknown standard
					// deviation.
					datarow[attributeDisplayLengthAverage] = databaseColumn.DisplayLengthAverage ?? -1;
					datarow[attributeDisplayLengthSD] = databaseColumn.DisplayLengthSD ?? 0;
					// -1 marks an unknown display order.
					datarow[attributeDisplayOrder] = databaseColumn.DisplayOrder ?? -1;
					datarow[attributeDocumentation] = databaseColumn.Documentation;
					datarow[attributeExample] = databaseColumn.Example;
					datarow[attributeFetchByDefault] = databaseColumn.FetchByDefault;
					datarow[attributeInfluencesInsert] = databaseColumn.InfluencesInsert;
					datarow[attributeLabelHeading] = databaseColumn.LabelHeading;
					datarow[attributeLabelPlural] = databaseColumn.LabelPlural;
					datarow[attributeLabelPluralPrefix] = databaseColumn.LabelPluralPrefix;
					datarow[attributeLabelPluralPostfix] = databaseColumn.LabelPluralPostfix;
					datarow[attributeLabelSingular] = databaseColumn.LabelSingular;
					datarow[attributeLabelSingularPrefix] = databaseColumn.LabelSingularPrefix;
					datarow[attributeLabelSingularPostfix] = databaseColumn.LabelSingularPostfix;
					datarow[detMinimumLengthCharacters] = databaseColumn.MinimumLengthCharacters;
					datarow[detMostUnqualifiedName] = databaseColumn.MostUnqualifiedName;
					datarow[detSourcePath] = databaseColumn.SourcePath;
					datarow[detPosition] = databaseColumn.Position;

					returnValue.Rows.Add(datarow);
				}

				return returnValue;
			} catch (Exception e) {
				DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, e);

				/*
				 * Never supposed to get here.
				 */

				throw;
			}
		}

		/// <summary>
		/// Gets the value of the specified column as a string.
		/// </summary>
		/// <param name="i">The zero-based column ordinal.</param>
		/// <returns>
		/// The value of the column.
		/// </returns>
		public override String GetString(int i) {
			var gs = GlobalState.ForAuto();
			var eo = ExecutionOptions.Current;

			if (InternalTrace.TraceEnabled) {
				InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
			}

			try {
				var value = GetValueOrThrowExceptionIfNull(gs, eo, i);

				// A null format provider is passed, so formatting is left to the conversion's own
				// default.
				return DataUtility.ConvertToString(gs, eo, value);
			} catch (Exception e) {
				DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, e);

				/*
				 * Never supposed to get here.
				 */

				throw;
			}
		}

		/// <summary>
		/// Gets the value of the specified column as an instance of System.Object.
		/// </summary>
		/// <param name="i">The zero-based column ordinal.</param>
		/// <returns>
		/// The value of the column.
		/// </returns>
		public override object GetValue(int i) {
			var gs = GlobalState.ForAuto();
			var eo = ExecutionOptions.Current;

			if (InternalTrace.TraceEnabled) {
				InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
			}

			try {
				// A stored null is reported as DBNull.Value, as ADO.NET callers expect. The
				// indexer itself returns null.
				return this[i] ?? DBNull.Value;
			} catch (Exception e) {
				DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, e);

				/*
				 * Never supposed to get here.
				 */

				throw;
			}
		}

		/// <summary>
		/// Gets all the attribute columns in the current row.
		/// </summary>
		/// <param name="values">An array of System.Object into which to copy the attribute columns.</param>
		/// <returns>The number of instances of System.Object in the array.</returns>
		public override int GetValues(object[] values) {
			var gs = GlobalState.ForAuto();
			var eo = ExecutionOptions.Current;

			if (InternalTrace.TraceEnabled) {
				InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
			}

			if (yieldedResultSet == null) {
				throw new DraritixSystemException(gs, eo, "No result set.",
					"The object structure to base query rows onto is not available (yet).");
			}

			if (yieldedResultSet.Data == null) {
				throw new DraritixSystemException(gs, eo, "No query rows available.",
					"Have you called ObtaRelReader.Read() ?");
			}

			try {
				// Only values already in currentRow are copied, and there is no Fields check
				// because metadata is not needed.
				ISparseArray row = this.currentRow;
				int rowLength = row.Length;
				int count = 0;
				// The number copied is the smaller of the array length and the row length. For
				// example, a 3-slot array with a 5-column row copies 3. A 5-slot array with a
				// 3-column row also copies 3, and slots 3 and 4 are left untouched.
				for (int i = 0; i < values.Length; i++) {
					if (i < rowLength) {
						// Nulls become DBNull here, matching GetValue.
						values[i] = row[i] == null ? DBNull.Value : row[i];
						count++;
					} else {
						break;
					}
				}

				return count;
			} catch (Exception e) {
				DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, e);

				/*
				 * Never supposed to get here.
				 */

				throw;
			}
		}

		/// <summary>
		/// Gets a value that indicates whether the column contains nonexistent or missing values.
		/// </summary>
		/// <param name="i">The zero-based column ordinal.</param>
		/// <returns>
		/// true if the specified column is equivalent to System.DBNull; otherwise false.
		/// </returns>
		/// <exception cref="System.IndexOutOfRangeException">No column with the specified ordinal exists.</exception>
		public override bool IsDBNull(int i) {
			var gs = GlobalState.ForAuto();
			var eo = ExecutionOptions.Current;

			if (InternalTrace.TraceEnabled) {
				InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
			}

			try {
				var value = this[i];

				// A missing value is stored as null, so null is what this checks for. Comparing
				// against DBNull would always be false here.
				return value == null;
			} catch (Exception e) {
				DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, e);

				/*
				 * Never supposed to get here.
				 */

				throw;
			}
		}

		/// <summary>
		/// Move to the next result - not supported.
		/// </summary>
		/// <returns>false</returns>
		public override bool NextResult() {
			var gs = GlobalState.ForAuto();
			var eo = ExecutionOptions.Current;

			if (InternalTrace.TraceEnabled) {
				InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
			}

			// Only one result set exists per reader, so there is never a next one.
			return false;
		}

		/// <summary>
		/// Advances the data reader to the next record in a result set.
		/// </summary>
		/// <returns>If there are more rows, true; otherwise, false.</returns>
		public override bool Read() {
			var gs = GlobalState.ForAuto();
			var eo = ExecutionOptions.Current;

			if (InternalTrace.TraceEnabled) {
				InternalTrace.WriteTrace(gs, eo, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
			}

			if (yieldedResultSet == null) {
				throw new DraritixSystemException(gs, eo, "No result set.",
					"The object structure to base query rows onto is not available (yet).");
			}


			if (yieldedResultSet.Data == null) {
				throw new DraritixSystemException(gs, eo, "No query rows available.",
					"Have you called ObtaRelReader.Read() ?");
			}

			try {
				// This returns the row that was already loaded without advancing, so the first row
				// is not skipped.
				if (firstRow) {
					firstRow = false;

					return true;
				}

				// When MoveNext returns true, the enumerator's current row becomes the reader's
				// current row.
				if (rowsIterator.MoveNext()) {
					currentRow = rowsIterator.Current;
					return true;
				}

				// Clearing the row once the rows are exhausted makes any later column access fail
				// instead of returning stale values from the last row.
				currentRow = null;

				return false;
			} catch (Exception e) {
				DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, e);

				/*
				 * Never supposed to get here.
				 */

				throw;
			}
		}

		/// <summary>
		/// Returns an enumerator that iterates through the collection.
		/// </summary>
		/// <returns>
		/// A IEnumerator that can be used to iterate through the collection.
		/// </returns>
		public override IEnumerator GetEnumerator() {
			if (InternalTrace.TraceEnabled) {
				InternalTrace.WriteTrace(GlobalState, ExecutionOptions, DraritixTraceLevel.Public, DraritixTraceTag.Entry, null);
			}

			try {
				// DbEnumerator drives iteration by calling Read() on this reader. Enumerating
				// consumes the same forward-only position as direct Read() calls, so the two
				// cannot be mixed without skipping rows.
				return new DbEnumerator(this);
			} catch (Exception e) {
				DraritixException.HandleAndThrowError(DraritixTraceLevel.Error, DraritixTraceTag.Error, e);

				/*
				 * Never supposed to get here.
				 */

				throw;
			}
		}
	}
}
