/*
 * Builds the list of result columns for a named pseudo table and hands out result ordinals while
 * doing so. GetPseudoTableColumns first rejects the dual table definition with an exception. It
 * then switches on the table name. Each recognised name gets a new
 * DatabaseColumnDefinitionCollection, filled in a fixed order, and the method returns true. The
 * caller's ordinal counter is passed by ref and moves forward once per column, so successive calls
 * that share one counter produce ordinals that do not overlap. An unrecognised name yields null
 * columns, false and an untouched counter, while column names and types all come from PRN
 * constants.
 */
using Draritix.Basics;
using Draritix.Data;
using Draritix.DRABEDEX.Resources;
using DatabaseColumn=Draritix.Data.DatabaseColumn;

namespace DRABEDEX
{
    /// <summary>
    /// Helper methods for provider-specific pseudo tables functions.
    /// </summary>
    static internal partial class SUN
    {
        /// <summary>
        /// Gets the columns available for a pseudo table.
        /// </summary>
        /// <param name="p_globalState">Global execution state.</param>
        /// <param name="p_executionOptions">Execution options.</param>
        /// <param name="p_schemaTable">Metadata of table to get columns from.</param>
        /// <param name="p_nextResultColumnOrdinal">Ordinal for next column in result.</param>
        /// <param name="o_columns">Columns made available for this table.</param>
        /// <returns>Whether the specified pseudo table is known.</returns>
        static public bool GetPseudoTableColumns(GlobalState p_globalState, ExecutionOptions p_executionOptions, ObjectDefinition p_schemaTable, ref int p_nextResultColumnOrdinal, out DatabaseColumnDefinitionCollection o_columns)
        {
            // The dual table is checked before the name switch, so it ends in an exception rather
            // than a false return. The check compares the definition with
            // DRABEDEX.DUN.s_dualTableDefinition through the == operator of ObjectDefinition. That
            // operator is reference equality unless the type overloads it, so this is not a name
            // comparison.
            if (p_schemaTable == DRABEDEX.DUN.s_dualTableDefinition)
            {
                // The throw happens before any column is built, so p_nextResultColumnOrdinal
                // leaves the method unchanged and o_columns is never assigned. C# accepts that
                // because this path ends in a throw rather than a return. A caller therefore never
                // gets a false result for the dual table; it has to catch the exception or avoid
                // passing that definition. The message text is looked up under
                // ERR_PSEUDO_NOT_WORKING, with the dual table's name constant, wrapped by
                // Common.Substitute.Parentheses, as its substitution argument. Every optional
                // argument after it is left null or false.
                throw new DraritixSystemException(p_globalState, p_executionOptions, "20210410-083334"
                    , RM.GetString("ERR_PSEUDO_NOT_WORKING", Common.Substitute.Parentheses(DRABEDEX.DUN.c_dualTable))
                    , message: null
                    , additionalInformation: null
                    , remarks: null
                    , inner: null
                    , calledExternalCode: false
                    , communicationsLinkUrl: null
                    , universalCulture: false
                );
            }
            else
            {
                // Each case below is chosen by exact equality with a PRN constant. When TableName
                // is a string, C# compares it ordinally and case-sensitively, and a null name
                // matches no case and falls to default. C# rejects duplicate case labels at
                // compile time, so two table constants with the same value would stop this file
                // from compiling. If p_schemaTable is null and gets past the dual check, reading
                // TableName throws before any case is chosen, and neither o_columns nor the
                // counter is touched.
                switch(p_schemaTable.TableName)
                {
                    // Every recognised case follows one recipe: create the collection, add columns
                    // in a fixed order, return true. Each column takes its ordinal from
                    // p_nextResultColumnOrdinal++, a post-increment. The column gets the counter's
                    // current value, and because the counter is passed by ref, the caller's
                    // variable moves on by one at once. For this table, a counter of 5 gives its
                    // nine columns ordinals 5 through 13 and returns the counter as 14.
                    case PRN.c_pseudoTable01:
                        // The number given to the constructor equals the count of Add calls that
                        // follow in its case: nine here. The same holds for every case in this
                        // switch. Changing this number along with the columns when a table gains
                        // or loses one keeps that match intact.
                        o_columns = new DatabaseColumnDefinitionCollection(9);
                        // Every recognised table begins with the same two columns, c_sharedColumn1
                        // and c_sharedColumn2. Both have data type c_dataType1, provider data type
                        // c_providerDataType1 and p_hasChildren set to false. They therefore
                        // always take the first two ordinals a call hands out: the counter's
                        // starting value and the one after it. Putting any column before them
                        // would shift both and every later column by one.
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn1, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn2, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        // Columns of type c_dataType2 pass that same constant as both the data
                        // type and the provider data type. By contrast, c_dataType1 columns pair
                        // their type with c_providerDataType1. The c_dataType2 columns also omit
                        // p_hasChildren, so the DatabaseColumn constructor's own value for that
                        // parameter applies. In this table the c_dataType2 column is third,
                        // whereas most other tables put it fourth.
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable01Column3, PRN.c_dataType2, PRN.c_dataType2));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable01Column4, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable01Column5, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable01Column6, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        // These two columns omit p_hasChildren, unlike the four before them, so
                        // they take whatever the constructor uses when the argument is left out.
                        // Whether a column passes false or relies on that value is decided line by
                        // line, not per table. Adding or removing the argument on one line affects
                        // only that column.
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable01Column7, PRN.c_dataType1, PRN.c_providerDataType1));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable01Column8, PRN.c_dataType1, PRN.c_providerDataType1));
                        // The second c_dataType2 column in this table is built the same way as the
                        // third and takes the last ordinal, the starting value plus eight. Within
                        // a case, an own column constant's number equals its 1-based position, so
                        // its ordinal is the starting value plus that number minus one.
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable01Column9, PRN.c_dataType2, PRN.c_dataType2));
                        // Returning here leaves the caller's counter advanced by exactly the nine
                        // columns above. No case falls through to another, because C# requires
                        // each switch section to end in a jump such as this return.
                        return true;
                    // This case has a shape that the cases for c_pseudoTable04, 05, 06, 08, 09,
                    // 10, 11, 12 and 17 repeat. The two shared columns come first, then one
                    // c_dataType1 column, a c_dataType2 column in fourth place, and four more
                    // c_dataType1 columns. Starting from 0, the columns get ordinals 0 through 7,
                    // the c_dataType2 column gets 3, and the counter comes back as 8.
                    case PRN.c_pseudoTable02:
                        o_columns = new DatabaseColumnDefinitionCollection(8);
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn1, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn2, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        // In this table every c_dataType1 column passes p_hasChildren false
                        // explicitly. Table 16 reuses this column's name constant, and the one two
                        // lines below, without that argument. The flag therefore belongs to the
                        // column entry built in each case, not to the name constant.
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable02Column3, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable02Column4, PRN.c_dataType2, PRN.c_dataType2));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable02Column5, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable02Column6, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable02Column7, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable02Column8, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        // After this return, the caller's counter is eight higher than on entry. A
                        // caller that passes the same variable for a further table continues
                        // numbering from there, with no gap.
                        return true;
                    // This eight-column table does not follow the common shape. Its c_dataType2
                    // column is third, its fourth column omits p_hasChildren, and its sixth column
                    // uses c_dataType3 with c_providerDataType3, also without the flag. This case
                    // is the only one in the switch that uses c_dataType3. Starting at 20, the
                    // columns get ordinals 20 through 27, the c_dataType3 column gets 25, and the
                    // counter returns as 28.
                    case PRN.c_pseudoTable03:
                        o_columns = new DatabaseColumnDefinitionCollection(8);
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn1, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn2, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable03Column3, PRN.c_dataType2, PRN.c_dataType2));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable03Column4, PRN.c_dataType1, PRN.c_providerDataType1));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable03Column5, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable03Column6, PRN.c_dataType3, PRN.c_providerDataType3));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable03Column7, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable03Column8, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        return true;
                    // This table has the common eight-column shape, with all six c_dataType1
                    // columns passing p_hasChildren false. Starting at 3, the c_dataType2 column
                    // gets ordinal 6, the last column gets 10, and the counter returns as 11.
                    case PRN.c_pseudoTable04:
                        o_columns = new DatabaseColumnDefinitionCollection(8);
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn1, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn2, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable04Column3, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable04Column4, PRN.c_dataType2, PRN.c_dataType2));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable04Column5, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable04Column6, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable04Column7, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable04Column8, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        return true;
                    // This table is structurally the same as the previous case; only the column
                    // name constants differ. Its third and fifth column names are borrowed again
                    // by table 16, where both omit p_hasChildren.
                    case PRN.c_pseudoTable05:
                        o_columns = new DatabaseColumnDefinitionCollection(8);
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn1, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn2, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable05Column3, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable05Column4, PRN.c_dataType2, PRN.c_dataType2));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable05Column5, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable05Column6, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable05Column7, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable05Column8, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        return true;
                    // This case again uses the common eight-column shape, with its own name
                    // constants for columns three through eight. No other case borrows these
                    // names.
                    case PRN.c_pseudoTable06:
                        o_columns = new DatabaseColumnDefinitionCollection(8);
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn1, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn2, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable06Column3, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable06Column4, PRN.c_dataType2, PRN.c_dataType2));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable06Column5, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable06Column6, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable06Column7, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable06Column8, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        return true;
                    // This is the second-largest table, with 23 columns. After the usual first
                    // eight columns, the ninth and tenth use c_dataType4 with c_providerDataType4,
                    // and the remaining thirteen omit p_hasChildren. Starting at 0, the
                    // c_dataType4 columns get ordinals 8 and 9, the last column gets 22, and the
                    // counter returns as 23.
                    case PRN.c_pseudoTable07:
                        // The constructor value of 23 matches the 23 Add calls below. This case,
                        // 29 for table 16, 12 for table 15 and 11 for table 14 are the values
                        // above nine in this switch.
                        o_columns = new DatabaseColumnDefinitionCollection(23);
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn1, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn2, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable07Column3, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable07Column4, PRN.c_dataType2, PRN.c_dataType2));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable07Column5, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable07Column6, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable07Column7, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable07Column8, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        // The two c_dataType4 columns are the only ones in the switch with that
                        // type. Like the c_dataType1 columns, they pair their type with a matching
                        // provider type constant and pass p_hasChildren false.
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable07Column9, PRN.c_dataType4, PRN.c_providerDataType4, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable07Column10, PRN.c_dataType4, PRN.c_providerDataType4, p_hasChildren: false));
                        // From here to the end of this case, all thirteen columns omit
                        // p_hasChildren. This is the longest run in the method that relies on the
                        // constructor's own value for it.
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable07Column11, PRN.c_dataType1, PRN.c_providerDataType1));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable07Column12, PRN.c_dataType1, PRN.c_providerDataType1));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable07Column13, PRN.c_dataType1, PRN.c_providerDataType1));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable07Column14, PRN.c_dataType1, PRN.c_providerDataType1));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable07Column15, PRN.c_dataType1, PRN.c_providerDataType1));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable07Column16, PRN.c_dataType1, PRN.c_providerDataType1));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable07Column17, PRN.c_dataType1, PRN.c_providerDataType1));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable07Column18, PRN.c_dataType1, PRN.c_providerDataType1));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable07Column19, PRN.c_dataType1, PRN.c_providerDataType1));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable07Column20, PRN.c_dataType1, PRN.c_providerDataType1));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable07Column21, PRN.c_dataType1, PRN.c_providerDataType1));
                        // This name constant and the next are reused by table 09 at its third and
                        // fifth positions. There they pass p_hasChildren false, while here both
                        // omit it. The same name can therefore carry a different flag and a
                        // different ordinal depending on the table being built.
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable07Column22, PRN.c_dataType1, PRN.c_providerDataType1));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable07Column23, PRN.c_dataType1, PRN.c_providerDataType1));
                        return true;
                    // This table has the common eight-column shape. Table 15 borrows this table's
                    // third and fifth column name constants for its last two columns, keeping the
                    // false flag they have here.
                    case PRN.c_pseudoTable08:
                        o_columns = new DatabaseColumnDefinitionCollection(8);
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn1, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn2, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable08Column3, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable08Column4, PRN.c_dataType2, PRN.c_dataType2));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable08Column5, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable08Column6, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable08Column7, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable08Column8, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        return true;
                    // This table mixes its own constants with two names from table 07. In table 07
                    // those names sit at the starting value plus 21 and plus 22; here they sit at
                    // plus 2 and plus 4. A name constant does not fix an ordinal, which depends
                    // only on line order within the case being run. Starting at 40, the borrowed
                    // columns get 42 and 44 and the counter returns as 48.
                    case PRN.c_pseudoTable09:
                        o_columns = new DatabaseColumnDefinitionCollection(8);
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn1, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn2, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        // The third column carries the name constant of table 07's column 22, with
                        // the data type, provider data type and a false p_hasChildren spelled out
                        // here rather than inherited from that table's entry.
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable07Column22, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable09Column4, PRN.c_dataType2, PRN.c_dataType2));
                        // The fifth column carries the name constant of table 07's column 23. Like
                        // every other entry, it is a fresh DatabaseColumn built by this line.
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable07Column23, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable09Column6, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable09Column7, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable09Column8, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        return true;
                    // This table has the common eight-column shape, with all c_dataType1 columns
                    // passing p_hasChildren false. Starting at 8, the columns get ordinals 8
                    // through 15 and the counter returns as 16.
                    case PRN.c_pseudoTable10:
                        o_columns = new DatabaseColumnDefinitionCollection(8);
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn1, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn2, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable10Column3, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable10Column4, PRN.c_dataType2, PRN.c_dataType2));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable10Column5, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable10Column6, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable10Column7, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable10Column8, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        return true;
                    // This table has the common eight-column shape. Its third and fifth column
                    // name constants reappear near the end of table 16, where both omit
                    // p_hasChildren.
                    case PRN.c_pseudoTable11:
                        o_columns = new DatabaseColumnDefinitionCollection(8);
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn1, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn2, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable11Column3, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable11Column4, PRN.c_dataType2, PRN.c_dataType2));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable11Column5, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable11Column6, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable11Column7, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable11Column8, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        return true;
                    // This table has the common eight-column shape. Its third and fifth column
                    // name constants are also borrowed by table 16, taking positions 19 and 20
                    // there.
                    case PRN.c_pseudoTable12:
                        o_columns = new DatabaseColumnDefinitionCollection(8);
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn1, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn2, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable12Column3, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable12Column4, PRN.c_dataType2, PRN.c_dataType2));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable12Column5, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable12Column6, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable12Column7, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable12Column8, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        return true;
                    // This is the smallest table, with seven columns and no c_dataType2 column.
                    // Its fourth column omits p_hasChildren, unlike the rest. Starting at 10, the
                    // columns get ordinals 10 through 16 and the counter returns as 17. Its third
                    // column name is borrowed by tables 14 and 16.
                    case PRN.c_pseudoTable13:
                        o_columns = new DatabaseColumnDefinitionCollection(7);
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn1, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn2, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable13Column3, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        // This is the only column in this table that leaves p_hasChildren to the
                        // constructor; the other six pass false.
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable13Column4, PRN.c_dataType1, PRN.c_providerDataType1));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable13Column5, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable13Column6, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable13Column7, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        return true;
                    // This table has eleven columns. Its fifth, ninth and tenth columns omit
                    // p_hasChildren. Its last column reuses table 13's third column name with the
                    // flag set to false. Starting at 0, that borrowed column gets ordinal 10 and
                    // the counter returns as 11.
                    case PRN.c_pseudoTable14:
                        // The constructor value of 11 counts ten columns built from this table's
                        // own or shared constants, plus the borrowed one at the end.
                        o_columns = new DatabaseColumnDefinitionCollection(11);
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn1, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn2, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable14Column3, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable14Column4, PRN.c_dataType2, PRN.c_dataType2));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable14Column5, PRN.c_dataType1, PRN.c_providerDataType1));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable14Column6, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable14Column7, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable14Column8, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable14Column9, PRN.c_dataType1, PRN.c_providerDataType1));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable14Column10, PRN.c_dataType1, PRN.c_providerDataType1));
                        // The borrowed column comes last, so its ordinal is the starting value
                        // plus ten. Inserting any column above it would raise that ordinal by one.
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable13Column3, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        return true;
                    // This table has twelve columns. After its own constants for columns three
                    // through ten, it borrows the third and fifth column names of table 08. Its
                    // fifth column omits p_hasChildren. Starting at 50, the borrowed columns get
                    // ordinals 60 and 61 and the counter returns as 62.
                    case PRN.c_pseudoTable15:
                        // The constructor value of 12 matches the ten own or shared columns plus
                        // the two borrowed at the end.
                        o_columns = new DatabaseColumnDefinitionCollection(12);
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn1, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn2, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable15Column3, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable15Column4, PRN.c_dataType2, PRN.c_dataType2));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable15Column5, PRN.c_dataType1, PRN.c_providerDataType1));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable15Column6, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable15Column7, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable15Column8, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable15Column9, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable15Column10, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        // These last two lines borrow table 08's name constants while keeping the
                        // same type, provider type and false flag that table 08 gives them. They
                        // take the eleventh and twelfth positions.
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable08Column3, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable08Column5, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        return true;
                    // This is the largest table, with 29 columns. Its own constants cover
                    // positions 3 to 12 and 21 to 24, and borrowed names fill positions 13 to 20
                    // and 25 to 29. Its own constants' numbers equal their positions, so starting
                    // at 100, c_pseudoTable16Column21 gets ordinal 120 and the counter returns as
                    // 129.
                    case PRN.c_pseudoTable16:
                        // The constructor value of 29 is 12 own or shared columns, 8 borrowed, 4
                        // own, and 5 borrowed, which matches the Add calls below.
                        o_columns = new DatabaseColumnDefinitionCollection(29);
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn1, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn2, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable16Column3, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable16Column4, PRN.c_dataType2, PRN.c_dataType2));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable16Column5, PRN.c_dataType1, PRN.c_providerDataType1));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable16Column6, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable16Column7, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable16Column8, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        // The two c_dataType5 columns, at positions 9 and 11, are the only ones in
                        // the switch with that type. Both omit p_hasChildren.
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable16Column9, PRN.c_dataType5, PRN.c_providerDataType5));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable16Column10, PRN.c_dataType1, PRN.c_providerDataType1));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable16Column11, PRN.c_dataType5, PRN.c_providerDataType5));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable16Column12, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        // Eight borrowed names begin here, taken from tables 15, 13, 02, 05 and 12
                        // in that order. Only the first two pass p_hasChildren false; the six
                        // after them omit it, even where their source table passes false.
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable15Column3, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable13Column3, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        // These columns carry table 02's third and fifth names without the flag,
                        // whereas table 02's own entries pass false. The column built by each case
                        // is what that case returns, whatever another case does with the same
                        // name.
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable02Column3, PRN.c_dataType1, PRN.c_providerDataType1));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable02Column5, PRN.c_dataType1, PRN.c_providerDataType1));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable05Column3, PRN.c_dataType1, PRN.c_providerDataType1));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable05Column5, PRN.c_dataType1, PRN.c_providerDataType1));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable12Column3, PRN.c_dataType1, PRN.c_providerDataType1));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable12Column5, PRN.c_dataType1, PRN.c_providerDataType1));
                        // Own constants resume at 21 and run to 24, matching positions 21 to 24.
                        // All four omit p_hasChildren.
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable16Column21, PRN.c_dataType1, PRN.c_providerDataType1));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable16Column22, PRN.c_dataType1, PRN.c_providerDataType1));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable16Column23, PRN.c_dataType1, PRN.c_providerDataType1));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable16Column24, PRN.c_dataType1, PRN.c_providerDataType1));
                        // The final five columns borrow names from tables 11, 07 and 14. Of these,
                        // the columns named after table 07's third column and table 14's third
                        // column pass false, and the other three omit the flag.
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable11Column3, PRN.c_dataType1, PRN.c_providerDataType1));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable11Column5, PRN.c_dataType1, PRN.c_providerDataType1));
                        // Table 07 passes p_hasChildren false for both its third and fifth
                        // columns. Here only the third does, while the next line omits the flag
                        // for the fifth.
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable07Column3, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable07Column5, PRN.c_dataType1, PRN.c_providerDataType1));
                        // This last column gets the starting value plus 28. Returning after it
                        // leaves the caller's counter 29 higher than on entry.
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable14Column3, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        return true;
                    // This table has the common eight-column shape and uses only its own and
                    // shared name constants. Starting at 0, the columns get ordinals 0 through 7
                    // and the counter returns as 8.
                    case PRN.c_pseudoTable17:
                        o_columns = new DatabaseColumnDefinitionCollection(8);
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn1, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_sharedColumn2, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable17Column3, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable17Column4, PRN.c_dataType2, PRN.c_dataType2));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable17Column5, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable17Column6, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable17Column7, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        o_columns.Add(p_globalState, p_executionOptions, new DatabaseColumn(p_globalState, p_executionOptions, p_nextResultColumnOrdinal++, PRN.c_pseudoTable17Column8, PRN.c_dataType1, PRN.c_providerDataType1, p_hasChildren: false));
                        return true;
                    // An unrecognised name builds nothing, so no ordinal is consumed and the
                    // caller's counter is returned as it came in. A caller can therefore try this
                    // method first and number columns from another source without leaving a gap.
                    default:
                        // An out parameter has to be assigned on every path that returns, so null
                        // is set explicitly here to go with the false result.
                        o_columns = null;
                        // This false return separates an unknown name from the dual table, which
                        // throws instead. Only names matching one of the cases above produce a
                        // collection.
                        return false;
                }
            }
        }
    }
}
