/*
 * Builds the column list for a business table whose name is taken from an object definition, for
 * the metadata lookup that TryGetColumns serves. The single method switches on the table name and,
 * for each name it knows, fills a new DatabaseColumnDefinitionCollection with DatabaseColumn
 * entries in a fixed order, returning true. Each column takes the next value of a caller-owned
 * counter passed by ref, so consecutive calls keep numbering from where the previous call stopped.
 * Unknown names return false with a null result and leave the counter unchanged, while a null
 * definition throws. The table-name constants used as case labels live in the other parts of this
 * partial class.
 */
using System.Diagnostics.CodeAnalysis;
using Draritix.Basics;
using Draritix.Data;

namespace BusinessData
{
    internal static partial class BusTableNames {

        /// <summary>
        /// Returns the column definitions of the table.
        /// </summary>
        public static bool TryGetColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, ref int columnOrdinalCounter, [NotNullWhen(true)] out DatabaseColumnDefinitionCollection result)
        {
            // Checked before the switch so a missing definition fails loudly instead of being
            // treated as an unknown table; nothing has been built or counted yet, so the caller's
            // counter is unchanged when this throws.
            if (objectDefinition == null)
            {
                // The throw leaves the out parameter unset and skips the false return, so callers
                // must handle this exception separately from the not-found case; "itgenbut001" is
                // the error code handed to the exception along with the owner and options.
                throw new DraritixSystemException(
                    owner
                    , executionOptions
                    , "itgenbut001"
                    , $"The object definition is missing for the system table metadata retrieval.");
            }

            // A C# string switch compares the exact text, case-sensitively, and a null TableName
            // matches no case label, so it falls through to default and yields false rather than
            // throwing. Case labels must be compile-time constants, so two labels with the same
            // value would not compile.
            switch (objectDefinition.TableName)
            {
                // Every case below follows the same shape: create the collection, add columns
                // whose names start with "code" and "id", then columns prefixed with a short table
                // tag, and return true.
                case PersonsTable:
                {
                    // The number given to the constructor equals the count of Add calls that
                    // follow (nine here); when a column is added or removed in any case, keep that
                    // number in step with the list.
                    result = new DatabaseColumnDefinitionCollection(9);

                    // Post-increment gives this column the counter's current value and then
                    // advances the caller's variable, so order of the Add calls is the order of
                    // the values; reordering lines changes which column gets which number.
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "code", "string", "varchar2", nullable: false));
                    // Both leading columns pass nullable: false in every case of this method, so
                    // every table described here has non-null "code" and "id" string columns.
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "id", "string", "varchar2", nullable: false));
                    // Columns that pass no nullable argument take whatever default the
                    // DatabaseColumn constructor declares; only the explicit nullable: false and
                    // nullable: true arguments are fixed by this file.
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "psn_date_created", "datetime", "datetime"));
                    // Label, partition and site are non-null in this case and in every other case
                    // below, each under the table's own prefix.
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "psn_label", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "psn_partition", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "psn_site", "string", "varchar2", nullable: false));
                    // The name columns give no nullable argument, unlike label, partition and
                    // site, so they take the constructor's default.
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "psn_first_name", "string", "varchar2"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "psn_last_name", "string", "varchar2"));
                    // Worked example: a counter of 0 on entry gives the nine columns of this case
                    // values 0 through 8 and leaves the caller's counter at 9. If DatabaseColumn
                    // or Add throws midway, columns already built have advanced the counter,
                    // because the ref variable is updated at each increment.
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "psn_date_birth", "datetime", "datetime"));

                    // Returning true here is what satisfies the NotNullWhen(true) promise on
                    // result, since the collection was assigned just above.
                    return true;
                }

                // Unlike the persons case, this one has both the generic "code" column and a
                // prefixed ogn_code column, both non-null; the same pairing recurs in most cases
                // below.
                case OrganizationsTable:
                {
                    // Eight columns follow, matching this constructor argument.
                    result = new DatabaseColumnDefinitionCollection(8);

                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "id", "string", "varchar2", nullable: false));
                    // ogn_code and ogn_name reappear, without the non-null flag, among the columns
                    // of the transaction-lines case further down.
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "ogn_code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "ogn_date_created", "datetime", "datetime"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "ogn_name", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "ogn_label", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "ogn_partition", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "ogn_site", "string", "varchar2", nullable: false));

                    return true;
                }

                // This case has no prefixed code column: after "code" and "id" it goes straight to
                // the dct_ columns.
                case DocumentsTable:
                {
                    result = new DatabaseColumnDefinitionCollection(8);

                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "id", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "dct_date_created", "datetime", "datetime"));
                    // The original file name is optional here, while the label stays non-null.
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "dct_original_filename", "string", "varchar2"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "dct_label", "string", "varchar2", nullable: false));
                    // The only column in this method with the "byte[]" and "blob" type pair; every
                    // other column uses string, datetime, boolean or decimal with their matching
                    // second type name.
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "dct_contents", "byte[]", "blob"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "dct_partition", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "dct_site", "string", "varchar2", nullable: false));

                    return true;
                }

                // Same eight-column layout as the organizations case, with the whe_ prefix.
                case WarehousesTable:
                {
                    result = new DatabaseColumnDefinitionCollection(8);

                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "id", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "whe_code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "whe_date_created", "datetime", "datetime"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "whe_name", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "whe_label", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "whe_partition", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "whe_site", "string", "varchar2", nullable: false));

                    return true;
                }

                // Same eight-column layout as the organizations case, with the pjt_ prefix;
                // pjt_code and pjt_name are reused later by the transaction-lines case.
                case ProjectsTable:
                {
                    result = new DatabaseColumnDefinitionCollection(8);

                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "id", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "pjt_code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "pjt_date_created", "datetime", "datetime"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "pjt_name", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "pjt_label", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "pjt_partition", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "pjt_site", "string", "varchar2", nullable: false));

                    return true;
                }

                // Same eight-column layout with the ptn_ prefix; this table also carries its own
                // ptn_partition column like every other table here.
                case PartitionsTable:
                {
                    result = new DatabaseColumnDefinitionCollection(8);

                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "id", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "ptn_code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "ptn_date_created", "datetime", "datetime"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "ptn_name", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "ptn_label", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "ptn_partition", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "ptn_site", "string", "varchar2", nullable: false));

                    return true;
                }

                // The widest master-data case: the eight standard columns, then two flags,
                // optional descriptive indicator strings, and default code and name pairs whose
                // names reuse prefixes of other cases.
                case GlAccountsTable:
                {
                    // Twenty-three Add calls follow; a counter of 10 on entry ends at 33.
                    result = new DatabaseColumnDefinitionCollection(23);

                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "id", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gat_code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gat_date_created", "datetime", "datetime"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gat_name", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gat_label", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gat_partition", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gat_site", "string", "varchar2", nullable: false));
                    // The two flag columns are the only "boolean"/"bit" columns in this method,
                    // and both are non-null, so a row always carries a value for each.
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gat_blocked_flag", "boolean", "bit", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gat_compress_flag", "boolean", "bit", nullable: false));
                    // From the short name down to the end of this case, every column omits the
                    // nullable argument and takes the constructor's default.
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gat_short_name", "string", "varchar2"));
                    // The _ind columns are typed as strings, so their values are text, not numbers
                    // or booleans.
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gat_balance_side_ind", "string", "varchar2"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gat_balance_type_ind", "string", "varchar2"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gat_type_ind", "string", "varchar2"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gat_reporting_group", "string", "varchar2"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gat_use_cut_ind", "string", "varchar2"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gat_use_cce_ind", "string", "varchar2"));
                    // The cce_ and cut_ prefixes match those of the cost-centres and cost-units
                    // cases below, but here they name default values and carry no non-null flag.
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "cce_default_code", "string", "varchar2"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "cce_default_name", "string", "varchar2"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "cut_default_code", "string", "varchar2"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "cut_default_name", "string", "varchar2"));
                    // vce_code and vce_name use the same names as columns in the VAT codes case,
                    // where they are non-null; here they are optional.
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "vce_code", "string", "varchar2"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "vce_name", "string", "varchar2"));

                    return true;
                }

                // Same eight-column layout, with the gjl_ prefix.
                case GlJournalsTable:
                {
                    result = new DatabaseColumnDefinitionCollection(8);

                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "id", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gjl_code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gjl_date_created", "datetime", "datetime"));
                    // gjl_name is the only column in this case that passes nullable: true
                    // explicitly; the same explicit flag appears on gjl_name in the transactions
                    // case.
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gjl_name", "string", "varchar2", nullable: true));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gjl_label", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gjl_partition", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gjl_site", "string", "varchar2", nullable: false));

                    return true;
                }

                // Same eight-column layout with the vce_ prefix; here vce_code and vce_name are
                // non-null, unlike the same names in the GL accounts case.
                case VatCodesTable:
                {
                    result = new DatabaseColumnDefinitionCollection(8);

                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "id", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "vce_code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "vce_date_created", "datetime", "datetime"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "vce_name", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "vce_label", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "vce_partition", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "vce_site", "string", "varchar2", nullable: false));

                    return true;
                }

                // Same eight-column layout with the cre_ prefix.
                case CurrenciesTable:
                {
                    result = new DatabaseColumnDefinitionCollection(8);

                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "id", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "cre_code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "cre_date_created", "datetime", "datetime"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "cre_name", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "cre_label", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "cre_partition", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "cre_site", "string", "varchar2", nullable: false));

                    return true;
                }

                // Same eight-column layout with the cut_ prefix; cut_code and cut_name appear
                // again in the transaction-lines case.
                case CostUnitsTable:
                {
                    result = new DatabaseColumnDefinitionCollection(8);

                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "id", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "cut_code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "cut_date_created", "datetime", "datetime"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "cut_name", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "cut_label", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "cut_partition", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "cut_site", "string", "varchar2", nullable: false));

                    return true;
                }

                // This label is a string literal rather than a named constant, so the table name
                // must match this exact text, including case, to reach this branch.
                case "BUS_COST_CENTRES_R":
                {
                    // Eight columns follow with the cce_ prefix, the same names the GL accounts
                    // and transaction-lines cases reuse.
                    result = new DatabaseColumnDefinitionCollection(8);

                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "id", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "cce_code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "cce_date_created", "datetime", "datetime"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "cce_name", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "cce_label", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "cce_partition", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "cce_site", "string", "varchar2", nullable: false));

                    return true;
                }

                // Seven columns only: unlike its neighbours this case has no date-created column,
                // and gyr_name carries no non-null flag.
                case GlYearsTable:
                {
                    // With a counter of 5 on entry, the seven columns take 5 through 11 and the
                    // caller's counter ends at 12.
                    result = new DatabaseColumnDefinitionCollection(7);

                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "id", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gyr_code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gyr_name", "string", "varchar2"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gyr_label", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gyr_partition", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gyr_site", "string", "varchar2", nullable: false));

                    return true;
                }

                // Eleven columns: the eight standard ones, a date range, and the gyr_ code of the
                // years case.
                case GlPeriodsTable:
                {
                    result = new DatabaseColumnDefinitionCollection(11);

                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "id", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gpd_code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gpd_date_created", "datetime", "datetime"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gpd_name", "string", "varchar2"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gpd_label", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gpd_partition", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gpd_site", "string", "varchar2", nullable: false));
                    // Both range bounds are declared as "string"/"varchar2", not as datetime like
                    // the date-created column, so consumers of these columns receive text.
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gpd_date_from", "string", "varchar2"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gpd_date_till", "string", "varchar2"));
                    // gyr_code is added last and is non-null, so every period row names a year
                    // code; it keeps the highest counter value in this case.
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gyr_code", "string", "varchar2", nullable: false));

                    return true;
                }

                // Twelve columns: the eight standard gtn_ columns, a transaction date, and three
                // journal columns named with the gjl_ prefix.
                case GlTransactionsTable:
                {
                    result = new DatabaseColumnDefinitionCollection(12);

                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "id", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gtn_code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gtn_date_created", "datetime", "datetime"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gtn_name", "string", "varchar2"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gtn_label", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gtn_partition", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gtn_site", "string", "varchar2", nullable: false));
                    // gtn_date is non-null but declared as "string"/"varchar2", whereas
                    // gtn_date_created is datetime.
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gtn_date", "string", "varchar2", nullable: false));
                    // gjl_id and gjl_code are non-null and share names with the journals case;
                    // gjl_name repeats that case's explicit nullable: true.
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gjl_id", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gjl_code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gjl_name", "string", "varchar2", nullable: true));

                    return true;
                }

                // The largest case: the eight standard gte_ columns, two amounts and a line
                // number, then columns whose names reuse the prefixes of the transactions, years,
                // organizations, projects, cost centres, cost units, GL accounts and periods
                // cases, plus a cry_ group.
                case GlTransactionLinesTable:
                {
                    // Twenty-nine Add calls follow. Worked example: a counter of 40 on entry gives
                    // values 40 through 68 and leaves 69 in the caller's variable.
                    result = new DatabaseColumnDefinitionCollection(29);

                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "id", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gte_code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gte_date_created", "datetime", "datetime"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gte_description", "string", "varchar2"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gte_label", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gte_partition", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gte_site", "string", "varchar2", nullable: false));
                    // The two amount columns are the only "decimal"/"number" columns in this
                    // method.
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gte_gl_amount", "decimal", "number"));
                    // The line number is typed as a string, so it is not treated as a number.
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gte_line_number", "string", "varchar2"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gte_src_amount", "decimal", "number"));
                    // gtn_id, gtn_code and gyr_code are non-null, so every line carries them.
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gtn_id", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gtn_code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gyr_code", "string", "varchar2", nullable: false));
                    // Organization, project and cost-centre columns give no nullable argument and
                    // take the constructor's default.
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "ogn_code", "string", "varchar2"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "ogn_name", "string", "varchar2"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "pjt_code", "string", "varchar2"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "pjt_name", "string", "varchar2"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "cce_code", "string", "varchar2"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "cce_name", "string", "varchar2"));
                    // The cry_ columns come in GL and source pairs, one pair for each of the two
                    // amount columns above, all without a nullable argument.
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "cry_gl_code", "string", "varchar2"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "cry_gl_name", "string", "varchar2"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "cry_src_code", "string", "varchar2"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "cry_src_name", "string", "varchar2"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "cut_code", "string", "varchar2"));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "cut_name", "string", "varchar2"));
                    // gat_code is non-null while gat_name takes the default, so a line always
                    // names an account code.
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gat_code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gat_name", "string", "varchar2"));
                    // gpd_code is the last column and is non-null.
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "gpd_code", "string", "varchar2", nullable: false));

                    return true;
                }

                // Like the cost-centres case, this branch is keyed by a string literal and only
                // matches that exact text.
                case "BUS_ARTICLES_R":
                {
                    result = new DatabaseColumnDefinitionCollection(8);

                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "id", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "ate_code", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "ate_date_created", "datetime", "datetime"));
                    // ate_description is non-null here, whereas the description column of the
                    // transaction-lines case takes the constructor's default.
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "ate_description", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "ate_label", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "ate_partition", "string", "varchar2", nullable: false));
                    result.Add(owner, executionOptions, new DatabaseColumn(owner, executionOptions, columnOrdinalCounter++, "ate_site", "string", "varchar2", nullable: false));

                    return true;
                }

                // Reached for any name not listed above, including a null TableName.
                default:
                    // The out parameter must be assigned on every path; null here matches
                    // NotNullWhen(true), which guarantees a value only on a true return.
                    result = null;
                    break;
            }

            // Only the default branch reaches this line, because every named case returns true
            // from inside its block; the counter is untouched on this path because no column was
            // built.
            return false;
        }
    }
}
