/*
 * Builds the standard set of audit column definitions and appends them to a table's column
 * collection. AddAuditColumns adds twelve DatabaseColumn entries in a fixed order: five about
 * record creation, five about the last update, then two about the originating system. Each column
 * is named by concatenating tableName with a suffix returned by a Get...ColumnName method that
 * receives the same globalState and executionOptions. The shared columnId counter is passed by
 * ref, so the caller's next free identifier moves past every column added here.
 */
using Draritix.Basics;
using Draritix.Data.Providers;

namespace Draritix.Data.Providers.DataCache;

public partial class DataCacheProvider
{
	/// <summary>
	/// Adds the audit columns to the table metadata.
	/// </summary>
	/// <param name="globalState">State of the global.</param>
	/// <param name="executionOptions">The execution options.</param>
	/// <param name="sqlExecutionStep">The currently executing step.</param>
	/// <param name="columnsForTable">The columns for the table.</param>
	/// <param name="tableName">Name of the table.</param>
	/// <param name="columnId">The column identifier.</param>
	private void AddAuditColumns(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, DatabaseColumnDefinitionCollection columnsForTable, string tableName, ref int columnId)
	{
		// The creation timestamp comes first, so it takes the caller's current columnId; the
		// post-increment then hands the next value to the following column. For example, entering
		// with columnId 5 numbers these twelve columns 5 through 16 and leaves 17 for the caller.
		// Reordering the Add calls therefore renumbers the columns. The name is a plain
		// concatenation with no separator inserted here, so any separator must come from tableName
		// or from the returned suffix. Both type strings are "datetime" and the length argument is
		// a null int, unlike the varchar2 columns below.
		columnsForTable.Add(globalState, executionOptions,
		new DatabaseColumn(globalState, executionOptions,
		columnId++,
		tableName + GetDateCreatedColumnName(globalState, executionOptions),
		"datetime",
		"datetime",
		(int?)null, false,
		"The system time in UTC at which the record was created. This value will never change after creation of the record.",
		null,
		null,
		(short?)null, (short?)null,
		"{res:fenladex_created_at}",//userModifiableDescriptionResourceName
		null,
		null,
		null,
		null,
		null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Left,
		(string)null,
		(string)null,
		(string)null,
		(string)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(object?)null
		));

		// The creator column is a varchar2 of length 60, the same width used for the
		// last-updated-by column further down. Apart from its identifier, name, width, description
		// and resource key, its arguments repeat the same null and false run used by every column
		// in this method.
		columnsForTable.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions,
		columnId++,
		tableName + GetCreatedByColumnName(globalState, executionOptions),
		"string", "varchar2", 60, false,
		"Who created the record.",
		null,
		null,
		(short?)null, (short?)null,
		"{res:fenladex_created_by}",//userModifiableDescriptionResourceName
		null,
		null,
		null,
		null,
		null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Left,
		(string)null,
		(string)null,
		(string)null,
		(string)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(object?)null
		));

		// The name suffix comes from GetCreatedAtColumnName, while the description and the
		// fenladex_created_in resource key describe the module function in which the record was
		// created. Its width of 60 matches the column added from GetModifiedAtColumnName later on.
		columnsForTable.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions,
		columnId++,
		tableName + GetCreatedAtColumnName(globalState, executionOptions),
		"string", "varchar2", 60, false,
		"The code of the function in the modules table from within which the user created the record. This value will never change after creation of the record.",
		null,
		null,
		(short?)null, (short?)null,
		"{res:fenladex_created_in}",//userModifiableDescriptionResourceName
		null,
		null,
		null,
		null,
		null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Left,
		(string)null,
		(string)null,
		(string)null,
		(string)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(object?)null
		));

		// Session identifiers get a width of 240, four times the user and module columns, and both
		// session columns use that width. The description states that the value does not change
		// after insert.
		columnsForTable.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnId++,
		tableName + GetSessionCreatedColumnName(globalState, executionOptions),
		"string", "varchar2", 240, false,
		"The ID of the session which created the record. This value will not change after insert.",
		null,
		null,
		(short?)null, (short?)null,
		"{res:fenladex_session_created}",//userModifiableDescriptionResourceName
		null,
		null,
		null,
		null,
		null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Left,
		(string)null,
		(string)null,
		(string)null,
		(string)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(object?)null
		));

		// The creating transaction's identifier is stored as varchar2 240, the same width as the
		// session columns, so the five creation columns end with two 240-wide identifiers.
		columnsForTable.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnId++,
		tableName + GetTransactionCreatedColumnName(globalState, executionOptions),
		"string", "varchar2", 240, false,
		"The ID of the transaction which created the record.",
		null,
		null,
		(short?)null, (short?)null,
		"{res:fenladex_transaction_created}",//userModifiableDescriptionResourceName
		null,
		null,
		null,
		null,
		null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Left,
		(string)null,
		(string)null,
		(string)null,
		(string)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(object?)null
		));

		// The last-update timestamp starts the second group of five columns and mirrors the
		// creation timestamp: "datetime" for both type strings and no length. Its description
		// states that it changes on every mutation, in contrast with the creation values that stay
		// fixed.
		columnsForTable.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions,
		columnId++,
		tableName + GetDateModifiedColumnName(globalState, executionOptions),
		"datetime",
		"datetime",
		(int?)null, false, "The system time in UTC at which the record was last updated. This value will change for every mutation of the record.",
		null,
		null,
		(short?)null, (short?)null,
		"{res:fenladex_updated_at}",//userModifiableDescriptionResourceName
		null,
		null,
		null,
		null,
		null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Left,
		(string)null,
		(string)null,
		(string)null,
		(string)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(object?)null));

		// Holds the user behind the last update, with the same width of 60 as the creator column.
		// It keeps the same position in the update group that the creator column has in the
		// creation group, so the two groups line up one-to-one.
		columnsForTable.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnId++,
		tableName + GetModifiedByColumnName(globalState, executionOptions),
		"string", "varchar2", 60, false,
		"The name of the user in the users table whom last updated the record. This value will change for every update of the record.",
		null,
		null,
		(short?)null, (short?)null,
		"{res:fenladex_updated_by}",//userModifiableDescriptionResourceName
		null,
		null,
		null,
		null,
		null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Left,
		(string)null,
		(string)null,
		(string)null,
		(string)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(object?)null
		));

		// Counterpart of the creation-module column, named from GetModifiedAtColumnName with the
		// fenladex_updated_in resource key and a width of 60.
		columnsForTable.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnId++,
		tableName + GetModifiedAtColumnName(globalState, executionOptions),
		"string", "varchar2", 60, false,
		"The code of the function in the modules table from within which the user last updated the record. This value will change for every mutation of the record.",
		null,
		null,
		(short?)null, (short?)null,
		"{res:fenladex_updated_in}",//userModifiableDescriptionResourceName
		null,
		null,
		null,
		null,
		null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Left,
		(string)null,
		(string)null,
		(string)null,
		(string)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(object?)null
		));

		// The session of the last update, 240 wide like the session that created the record.
		// Unlike the creation session column, its description does not say the value is fixed.
		columnsForTable.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnId++,
		tableName + GetSessionModifiedColumnName(globalState, executionOptions),
		"string", "varchar2", 240, false,
		"The ID of the session which last updated the record.",
		null,
		null,
		(short?)null, (short?)null,
		"{res:fenladex_session_updated}",//userModifiableDescriptionResourceName
		null,
		null,
		null,
		null,
		null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Left,
		(string)null,
		(string)null,
		(string)null,
		(string)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(object?)null
		));

		// Closes the update group with the last updating transaction, paralleling the creation
		// group's transaction column in width and position.
		columnsForTable.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnId++,
		tableName + GetTransactionModifiedColumnName(globalState, executionOptions),
		"string", "varchar2", 240, false,
		"The ID of the transaction which last updated the record.",
		null,
		null,
		(short?)null, (short?)null,
		"{res:fenladex_transaction_updated}",//userModifiableDescriptionResourceName
		null,
		null,
		null,
		null,
		null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Left,
		(string)null,
		(string)null,
		(string)null,
		(string)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(object?)null
		));

		// The two originating-system columns differ from the other ten in one argument: the first
		// boolean in the long run after the four null slots is true here and false everywhere
		// else. Both are varchar2 240. Per its description, this one groups records from the
		// source system for later validation.
		columnsForTable.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions,
		columnId++,
		tableName + GetOrigSystemGroupColumnName(globalState, executionOptions),
		"string", "varchar2", 240, false,
		"Reference for identifying the group of records on the system from which it originated. It is commonly used to group records for later validation in an application control.",
		null,
		null,
		(short?)null, (short?)null,
		"{res:fenladex_orig_system_group}",//userModifiableDescriptionResourceName
		null,
		null,
		null,
		null,
		null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Left,
		(string)null,
		(string)null,
		(string)null,
		(string)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(object?)null));

		// The final column identifies the individual source record. Being added last, it takes the
		// highest identifier in the set, so on return columnId is exactly twelve more than it was
		// on entry.
		columnsForTable.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions,
		columnId++,
		tableName + GetOrigSystemReferenceColumnName(globalState, executionOptions),
		"string", "varchar2", 240, false,
		"Reference for identifying the record on the system from which it originated.",
		null,
		null,
		(short?)null, (short?)null,
		"{res:fenladex_orig_system_reference}",//userModifiableDescriptionResourceName
		null,
		null,
		null,
		null,
		null, true, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Left,
		(string)null,
		(string)null,
		(string)null,
		(string)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(bool?)null,
		(object?)null));
	}
}
