/*
 * Gives seventeen fixed tables, whose names all begin with "BUS_", two kinds of description that
 * share the table-name constants declared below. One method passes each table to a registry object
 * in a fixed order. Each call carries the table name, the kind "view", a "{res:...}" text key and
 * an id column name. Another method takes an object definition, switches on its table name and
 * builds that table's column list, numbering the columns from a counter the caller holds. The
 * counter is passed by ref, so a caller that builds several lists in a row gets one unbroken run
 * of indexes across them. A third method checks a name against eight reserved short names. A table
 * outside the set makes the column method return false with a null result, and only a missing
 * object definition throws.
 */
using System.Diagnostics.CodeAnalysis;
using Draritix.Basics;
using Draritix.Data;

namespace A
{
    /// <summary>
    /// Holds nothing but constants and static methods, so it keeps no state between calls. Whatever
    /// the methods change comes in through their arguments: the registry, the collections they
    /// create and the ref column counter.
    /// </summary>
    internal static class x
    {
        /// <summary>
        /// Because this and the other table names are const, they can serve as case labels in the
        /// column switch below, which C# requires to be constants. The articles case builds eight
        /// "ate_" columns, and registration pairs this table with the id column "ate_id".
        /// </summary>
        internal const string ArticlesTable = "BUS_ARTICLES_R";

        /// <summary>
        /// Registered with the id column "cce_id", and its switch case builds the common
        /// eight-column shape with "cce_" names. The same prefix appears on the default cost-centre
        /// columns of the GL accounts list and on cce_code and cce_name in the transaction lines
        /// list.
        /// </summary>
        internal const string CostCentresTable = "BUS_COST_CENTRES_R";

        /// <summary>
        /// Registered with "cut_id", and its case builds eight "cut_" columns. GL accounts carry
        /// cut_default_code and cut_default_name, and transaction lines carry cut_code and
        /// cut_name, under the same prefix.
        /// </summary>
        internal const string CostUnitsTable = "BUS_COST_UNITS_R";

        /// <summary>
        /// Registered with "cre_id", and its case builds eight "cre_" columns in the common order:
        /// code, id, own code, creation date, name, label, partition and site.
        /// </summary>
        internal const string CurrenciesTable = "BUS_CURRENCIES_R";

        /// <summary>
        /// Registered with "dct_id". Its column list is the only one in this class with a binary
        /// column, and it has an original file name where the common shape has its own code and a
        /// name.
        /// </summary>
        internal const string DocumentsTable = "BUS_DOCUMENTS_R";

        /// <summary>
        /// Registered with "gat_id". At twenty-three columns, its list is the second longest after
        /// transaction lines.
        /// </summary>
        internal const string GlAccountsTable = "BUS_GL_ACCOUNTS_R";

        /// <summary>
        /// Registered with "gjl_id", and its case builds eight "gjl_" columns. The GL transactions
        /// list repeats gjl_id, gjl_code and gjl_name under this prefix.
        /// </summary>
        internal const string GlJournalsTable = "BUS_GL_JOURNALS_R";

        /// <summary>
        /// Registered with "gpd_id". Its eleven columns add two period bounds and a gyr_code to the
        /// common eight.
        /// </summary>
        internal const string GlPeriodsTable = "BUS_GL_PERIODS_R";

        /// <summary>
        /// Registered with "gtn_id". Its twelve columns add a date and three "gjl_" columns to the
        /// common eight.
        /// </summary>
        internal const string GlTransactionsTable = "BUS_GL_TRANSACTIONS_R";

        /// <summary>
        /// Registered with "gte_id". At twenty-nine columns it is the longest list, and its two
        /// amount columns are the only ones typed "decimal" with database type "number" in this
        /// class.
        /// </summary>
        internal const string GlTransactionLinesTable = "BUS_GL_TRANSACTION_LINES_R";

        /// <summary>
        /// Registered with "gyr_id". At seven columns it is the shortest list, since it has no
        /// gyr_date_created column.
        /// </summary>
        internal const string GlYearsTable = "BUS_GL_YEARS_R";

        /// <summary>
        /// Registered with "ogn_id", and its case builds eight "ogn_" columns in the common shape.
        /// ogn_code and ogn_name also appear on transaction lines.
        /// </summary>
        internal const string OrganizationsTable = "BUS_ORGANIZATIONS_R";

        /// <summary>
        /// Registered with "ptn_id", and its case builds eight "ptn_" columns, including
        /// ptn_partition. Every list in this class has a partition column under the table's own
        /// prefix.
        /// </summary>
        internal const string PartitionsTable = "BUS_PARTITIONS_R";

        /// <summary>
        /// Registered with "psn_id". Its nine columns form the one list without an own code or name
        /// column; it carries first name, last name and birth date instead.
        /// </summary>
        internal const string PersonsTable = "BUS_PERSONS_R";

        /// <summary>
        /// Each of the seventeen table-name constants in this class begins with this text and ends
        /// in "_R".
        /// </summary>
        internal const string TablePrefix = "BUS_";

        /// <summary>
        /// Registered with "pjt_id", and its case builds eight "pjt_" columns in the common shape.
        /// pjt_code and pjt_name are repeated on transaction lines.
        /// </summary>
        internal const string ProjectsTable = "BUS_PROJECTS_R";

        /// <summary>
        /// Registered with "vce_id", and its case builds eight "vce_" columns. vce_code and
        /// vce_name also end the GL accounts list.
        /// </summary>
        internal const string VatCodesTable = "BUS_VAT_CODES_R";

        /// <summary>
        /// Registered with "whe_id", and its case builds eight "whe_" columns in the common shape.
        /// No other list reuses the "whe_" prefix.
        /// </summary>
        internal const string WarehousesTable = "BUS_WAREHOUSES_R";

        /// <summary>
        /// Returns true only when name equals one of the eight literals below exactly. The
        /// comparison is ordinal and case-sensitive, so "USR" or "usr " give false. A null name
        /// also gives false rather than throwing, because string equality with null is simply
        /// false. The globalState and executionOptions arguments are accepted but not read.
        /// </summary>
        internal static bool IsReservedName(GlobalState globalState, ExecutionOptions executionOptions, string name)
        {
            // The || chain stops at the first match, so "usr" returns after one comparison, while
            // a name matching nothing is compared eight times. To reserve another name, add one
            // more equality clause to this expression.
            return name == "usr" || name == "mfn_r" || name == "csg" || name == "lce" || name == "mlg_r" || name == "qte_r" || name == "cln_r" || name == "stg";
        }

        /// <summary>
        /// Makes seventeen registry.A calls, one per table constant, in this order: persons,
        /// organizations, documents, warehouses, projects, partitions, GL accounts, journals, VAT
        /// codes, currencies, cost units, cost centres, years, periods, transactions, transaction
        /// lines and articles. Apart from the table name, the "{res:...}" key and the id column,
        /// every call passes the same literal arguments. The state, options, execution step and
        /// metadata parameters go through unchanged. A table registered here without a matching
        /// case in the switch below gets false and no columns from that method.
        /// </summary>
        public static void A(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Y registry, DataContainerMetadata dataContainerMetadata)
        {
            // Each key is "{res:" plus the table constant in lower case plus "}". Each id column
            // is the table's three-letter column prefix plus "_id". For example, "BUS_PERSONS_R"
            // gives "{res:bus_persons_r}" and "psn_id", and "psn" is the prefix of the person
            // columns built below. The literals "Business" and "view" recur unchanged in all
            // seventeen calls.
            registry.A(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, "Business", null, x.PersonsTable, "view", "{res:bus_persons_r}", null, null, null, false, false, null, 0L, 0, 0, 0, "psn_id", null, false, true, false, false, false, null, null, null, null, false);
            // Organizations use the prefix "ogn", so the id column is "ogn_id". The same three
            // letters start the organization columns built in the switch.
            registry.A(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, "Business", null, x.OrganizationsTable, "view", "{res:bus_organizations_r}", null, null, null, false, false, null, 0L, 0, 0, 0, "ogn_id", null, false, true, false, false, false, null, null, null, null, false);
            // Documents pair "{res:bus_documents_r}" with "dct_id", matching the "dct_" prefix of
            // the document columns, among them the blob contents column.
            registry.A(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, "Business", null, x.DocumentsTable, "view", "{res:bus_documents_r}", null, null, null, false, false, null, 0L, 0, 0, 0, "dct_id", null, false, true, false, false, false, null, null, null, null, false);
            // Warehouses pair their key with "whe_id". The "whe" prefix is used only by the
            // warehouse column list in this class.
            registry.A(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, "Business", null, x.WarehousesTable, "view", "{res:bus_warehouses_r}", null, null, null, false, false, null, 0L, 0, 0, 0, "whe_id", null, false, true, false, false, false, null, null, null, null, false);
            // Projects use "pjt_id". Their "pjt_" prefix also names two columns of the transaction
            // lines list.
            registry.A(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, "Business", null, x.ProjectsTable, "view", "{res:bus_projects_r}", null, null, null, false, false, null, 0L, 0, 0, 0, "pjt_id", null, false, true, false, false, false, null, null, null, null, false);
            // Partitions use "ptn_id". Every table's list also has its own partition column, such
            // as psn_partition, apart from the partitions table itself.
            registry.A(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, "Business", null, x.PartitionsTable, "view", "{res:bus_partitions_r}", null, null, null, false, false, null, 0L, 0, 0, 0, "ptn_id", null, false, true, false, false, false, null, null, null, null, false);
            // GL accounts use the prefix "gat", so the id column is "gat_id", matching the gat_
            // column names built for this table.
            registry.A(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, "Business", null, x.GlAccountsTable, "view", "{res:bus_gl_accounts_r}", null, null, null, false, false, null, 0L, 0, 0, 0, "gat_id", null, false, true, false, false, false, null, null, null, null, false);
            // GL journals use "gjl_id". The transactions list declares a column with this same
            // name, gjl_id, next to gjl_code and gjl_name.
            registry.A(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, "Business", null, x.GlJournalsTable, "view", "{res:bus_gl_journals_r}", null, null, null, false, false, null, 0L, 0, 0, 0, "gjl_id", null, false, true, false, false, false, null, null, null, null, false);
            // VAT codes use "vce_id", matching the vce_ columns of their own list and the vce_code
            // and vce_name columns of the GL accounts list.
            registry.A(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, "Business", null, x.VatCodesTable, "view", "{res:bus_vat_codes_r}", null, null, null, false, false, null, 0L, 0, 0, 0, "vce_id", null, false, true, false, false, false, null, null, null, null, false);
            // Currencies use "cre_id", matching the cre_ columns built in the currencies case.
            registry.A(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, "Business", null, x.CurrenciesTable, "view", "{res:bus_currencies_r}", null, null, null, false, false, null, 0L, 0, 0, 0, "cre_id", null, false, true, false, false, false, null, null, null, null, false);
            // Cost units use "cut_id". The same prefix appears in the accounts defaults and on
            // transaction lines.
            registry.A(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, "Business", null, x.CostUnitsTable, "view", "{res:bus_cost_units_r}", null, null, null, false, false, null, 0L, 0, 0, 0, "cut_id", null, false, true, false, false, false, null, null, null, null, false);
            // Cost centres use "cce_id". The same prefix appears in the accounts defaults and on
            // transaction lines.
            registry.A(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, "Business", null, x.CostCentresTable, "view", "{res:bus_cost_centres_r}", null, null, null, false, false, null, 0L, 0, 0, 0, "cce_id", null, false, true, false, false, false, null, null, null, null, false);
            // GL years use "gyr_id". gyr_code is declared again on the periods and transaction
            // lines lists.
            registry.A(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, "Business", null, x.GlYearsTable, "view", "{res:bus_gl_years_r}", null, null, null, false, false, null, 0L, 0, 0, 0, "gyr_id", null, false, true, false, false, false, null, null, null, null, false);
            // GL periods use "gpd_id". gpd_code appears again as the last column of the
            // transaction lines list.
            registry.A(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, "Business", null, x.GlPeriodsTable, "view", "{res:bus_gl_periods_r}", null, null, null, false, false, null, 0L, 0, 0, 0, "gpd_id", null, false, true, false, false, false, null, null, null, null, false);
            // GL transactions use "gtn_id". That same name is also declared as a column on the
            // transaction lines list, next to gtn_code.
            registry.A(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, "Business", null, x.GlTransactionsTable, "view", "{res:bus_gl_transactions_r}", null, null, null, false, false, null, 0L, 0, 0, 0, "gtn_id", null, false, true, false, false, false, null, null, null, null, false);
            // Transaction lines use "gte_id". Their key, "{res:bus_gl_transaction_lines_r}", is
            // the lower-case form of the longest table name here.
            registry.A(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, "Business", null, x.GlTransactionLinesTable, "view", "{res:bus_gl_transaction_lines_r}", null, null, null, false, false, null, 0L, 0, 0, 0, "gte_id", null, false, true, false, false, false, null, null, null, null, false);
            // Unlike the calls above, ArticlesTable is written without the x. qualifier. Inside
            // this class both forms name the same constant, so this call passes "BUS_ARTICLES_R"
            // like the others.
            registry.A(globalState, executionOptions, sqlExecutionStep, dataContainerMetadata, "Business", null, ArticlesTable, "view", "{res:bus_articles_r}", null, null, null, false, false, null, 0L, 0, 0, 0, "ate_id", null, false, true, false, false, false, null, null, null, null, false);
        }

        /// <summary>
        /// Picks a table's column list by an exact, case-sensitive match of
        /// objectDefinition.TableName against the seventeen constants. It then builds a new
        /// collection and numbers each column from columnIndex upward in Add order. On a match it
        /// returns true with result set and columnIndex advanced by the column count. Otherwise it
        /// returns false with result null and columnIndex unchanged. NotNullWhen(true) lets callers
        /// use result without a null check after a true return. Example: columnIndex 4 with
        /// "BUS_GL_YEARS_R" numbers seven columns 4 to 10 and leaves columnIndex at 11.
        /// </summary>
        public static bool A(GlobalState globalState, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, ObjectDefinition objectDefinition, ref int columnIndex, [NotNullWhen(returnValue: true)] out DatabaseColumnDefinitionCollection result)
        {
            // A null definition throws instead of returning false, before result or columnIndex is
            // touched. C# does not require an out parameter to be assigned on a path that throws.
            if (objectDefinition == null)
            {
                throw new DraritixSystemException(globalState, executionOptions, "itgenbut001", "The object definition is missing for the system table metadata retrieval.");
            }

            // A null TableName matches no case and falls to default, giving false rather than an
            // exception. Matching is ordinal, so a lower-case "bus_persons_r" also falls to
            // default. If a constructor or Add call throws partway through a case, the increments
            // already made stay visible to the caller, because columnIndex is passed by ref.
            switch (objectDefinition.TableName)
            {
                // Persons do not follow the common shape. After code and id come the creation
                // date, then label, partition and site. The list ends with first name, last name
                // and birth date, with no psn_code or psn_name.
                case PersonsTable:
                    {
                        // The number given to the collection equals the count of Add calls in the
                        // case, nine here. Every case keeps these two in step, so keep both
                        // matched when adding or removing a column.
                        result = new DatabaseColumnDefinitionCollection(9);
                        // columnIndex++ hands over the current value and then increments it. With
                        // columnIndex 0, this "code" column gets index 0 and the counter moves to
                        // 1; each later column repeats this, giving consecutive numbers in Add
                        // order.
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        // Every case begins with "code" then "id", both in the longer constructor
                        // form, so these two hold positions start and start+1 in every list.
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "id", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        // Creation dates use the short constructor form, which takes only the name
                        // and the two type names after the index. They give "datetime" for both
                        // type names, while text columns pair "string" with "varchar2".
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "psn_date_created", "datetime", "datetime"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "psn_label", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "psn_partition", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "psn_site", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        // First and last name use the short form, while the label, partition and
                        // site columns before them spell out the longer argument list.
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "psn_first_name", "string", "varchar2"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "psn_last_name", "string", "varchar2"));
                        // Ninth and last column: when numbering starts at 0 it gets index 8, and
                        // the caller's counter ends at 9.
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "psn_date_birth", "datetime", "datetime"));
                        // Each case returns from inside its own block. C# does not let a case
                        // section fall through to the next one, so every case here either returns
                        // true or, for default, false.
                        return true;
                    }
                // Organizations follow the common eight-column shape shared by most tables: code,
                // id, own code, creation date, name, label, partition and site, in that order.
                case OrganizationsTable:
                    {
                        // Eight columns, matching the eight Add calls below. Starting from
                        // columnIndex 9, as after a persons list built from 0, they get indexes 9
                        // to 16.
                        result = new DatabaseColumnDefinitionCollection(8);
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "id", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        // The table's own code column sits at start+2, after the generic code and
                        // id. It is in the longer form, like the name, label, partition and site
                        // columns.
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "ogn_code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        // In this list only the creation date uses the short form; the other seven
                        // columns use the longer form.
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "ogn_date_created", "datetime", "datetime"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "ogn_name", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "ogn_label", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "ogn_partition", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "ogn_site", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        return true;
                    }
                // Documents keep eight columns but have no dct_code or dct_name. An original file
                // name and a binary contents column stand in their place.
                case DocumentsTable:
                    {
                        // Eight, matching the eight Add calls: code, id, creation date, file name,
                        // label, contents, partition and site.
                        result = new DatabaseColumnDefinitionCollection(8);
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "id", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "dct_date_created", "datetime", "datetime"));
                        // The file name column uses the short form, as do the creation date and
                        // contents columns, while label, partition and site use the longer form.
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "dct_original_filename", "string", "varchar2"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "dct_label", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        // The only column in this class typed "byte[]" with database type "blob".
                        // Every other column here is a string, date, boolean or decimal.
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "dct_contents", "byte[]", "blob"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "dct_partition", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "dct_site", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        return true;
                    }
                // Warehouses use the same eight-column shape and order as organizations, with the
                // "whe_" prefix.
                case WarehousesTable:
                    {
                        // Eight columns, matching the Add calls below. From columnIndex 0 the last
                        // one, whe_site, gets 7.
                        result = new DatabaseColumnDefinitionCollection(8);
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "id", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "whe_code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "whe_date_created", "datetime", "datetime"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "whe_name", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "whe_label", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "whe_partition", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "whe_site", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        return true;
                    }
                // Projects use the common eight-column shape with the "pjt_" prefix.
                case ProjectsTable:
                    {
                        // Eight, matching the Add calls below; the counter ends eight above its
                        // starting value.
                        result = new DatabaseColumnDefinitionCollection(8);
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "id", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "pjt_code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "pjt_date_created", "datetime", "datetime"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "pjt_name", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "pjt_label", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "pjt_partition", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "pjt_site", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        return true;
                    }
                // Partitions use the common shape with "ptn_", including a ptn_partition column of
                // their own.
                case PartitionsTable:
                    {
                        // Eight, matching the Add calls below.
                        result = new DatabaseColumnDefinitionCollection(8);
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "id", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "ptn_code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "ptn_date_created", "datetime", "datetime"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "ptn_name", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "ptn_label", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "ptn_partition", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "ptn_site", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        return true;
                    }
                // GL accounts start with the common eight columns and add fifteen more, for
                // twenty-three.
                case GlAccountsTable:
                    {
                        // Twenty-three, matching the Add calls. From columnIndex 0 the columns get
                        // 0 to 22 and the counter ends at 23.
                        result = new DatabaseColumnDefinitionCollection(23);
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "id", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gat_code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gat_date_created", "datetime", "datetime"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gat_name", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gat_label", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gat_partition", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gat_site", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        // The two flag columns are the only ones in this class typed "boolean"
                        // with database type "bit", and both use the longer form.
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gat_blocked_flag", "boolean", "bit", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gat_compress_flag", "boolean", "bit", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        // From here to the end of the case every column uses the short form. The
                        // indicator and reporting-group columns are typed as strings.
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gat_short_name", "string", "varchar2"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gat_balance_side_ind", "string", "varchar2"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gat_balance_type_ind", "string", "varchar2"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gat_type_ind", "string", "varchar2"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gat_reporting_group", "string", "varchar2"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gat_use_cut_ind", "string", "varchar2"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gat_use_cce_ind", "string", "varchar2"));
                        // The default cost-centre and cost-unit columns reuse the cce_ and cut_
                        // prefixes of the cost centres and cost units tables. vce_code and
                        // vce_name below reuse the VAT codes prefix.
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "cce_default_code", "string", "varchar2"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "cce_default_name", "string", "varchar2"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "cut_default_code", "string", "varchar2"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "cut_default_name", "string", "varchar2"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "vce_code", "string", "varchar2"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "vce_name", "string", "varchar2"));
                        return true;
                    }
                // GL journals use the common eight-column shape with the "gjl_" prefix.
                case GlJournalsTable:
                    {
                        // Eight, matching the Add calls below.
                        result = new DatabaseColumnDefinitionCollection(8);
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "id", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gjl_code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gjl_date_created", "datetime", "datetime"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gjl_name", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gjl_label", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gjl_partition", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gjl_site", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        return true;
                    }
                // VAT codes use the common eight-column shape with the "vce_" prefix.
                case VatCodesTable:
                    {
                        // Eight, matching the Add calls below.
                        result = new DatabaseColumnDefinitionCollection(8);
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "id", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "vce_code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "vce_date_created", "datetime", "datetime"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "vce_name", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "vce_label", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "vce_partition", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "vce_site", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        return true;
                    }
                // Currencies use the common eight-column shape with the "cre_" prefix.
                case CurrenciesTable:
                    {
                        // Eight, matching the Add calls below.
                        result = new DatabaseColumnDefinitionCollection(8);
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "id", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "cre_code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "cre_date_created", "datetime", "datetime"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "cre_name", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "cre_label", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "cre_partition", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "cre_site", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        return true;
                    }
                // Cost units use the common eight-column shape with the "cut_" prefix.
                case CostUnitsTable:
                    {
                        // Eight, matching the Add calls below.
                        result = new DatabaseColumnDefinitionCollection(8);
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "id", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "cut_code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "cut_date_created", "datetime", "datetime"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "cut_name", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "cut_label", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "cut_partition", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "cut_site", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        return true;
                    }
                // Cost centres use the common eight-column shape with the "cce_" prefix.
                case CostCentresTable:
                    {
                        // Eight, matching the Add calls below.
                        result = new DatabaseColumnDefinitionCollection(8);
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "id", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "cce_code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "cce_date_created", "datetime", "datetime"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "cce_name", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "cce_label", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "cce_partition", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "cce_site", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        return true;
                    }
                // GL years have seven columns: the common shape without a creation date. Unlike
                // the common-shape tables, their name column uses the short form.
                case GlYearsTable:
                    {
                        // Seven, one fewer than the common shape, matching the seven Add calls.
                        // From columnIndex 0 the last column gets 6 and the counter ends at 7.
                        result = new DatabaseColumnDefinitionCollection(7);
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "id", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gyr_code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gyr_name", "string", "varchar2"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gyr_label", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gyr_partition", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gyr_site", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        return true;
                    }
                // GL periods take the common eight columns and add a date-from, a date-till and a
                // year code, for eleven.
                case GlPeriodsTable:
                    {
                        // Eleven, matching the Add calls below. From columnIndex 20 the columns
                        // get 20 to 30 and the counter ends at 31.
                        result = new DatabaseColumnDefinitionCollection(11);
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "id", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gpd_code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gpd_date_created", "datetime", "datetime"));
                        // gpd_name uses the short form, unlike the name columns of the
                        // common-shape tables, which use the longer one.
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gpd_name", "string", "varchar2"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gpd_label", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gpd_partition", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gpd_site", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        // Both period bounds are declared with "string" and "varchar2", not
                        // "datetime", so they are described as text, unlike the creation-date
                        // column above.
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gpd_date_from", "string", "varchar2"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gpd_date_till", "string", "varchar2"));
                        // gyr_code has the same name as the GL years table's own code column and
                        // uses the longer form.
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gyr_code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        return true;
                    }
                // GL transactions take the common eight columns and add a date and three journal
                // columns, for twelve.
                case GlTransactionsTable:
                    {
                        // Twelve, matching the Add calls below.
                        result = new DatabaseColumnDefinitionCollection(12);
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "id", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gtn_code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gtn_date_created", "datetime", "datetime"));
                        // gtn_name uses the short form, as gpd_name does for periods.
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gtn_name", "string", "varchar2"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gtn_label", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gtn_partition", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gtn_site", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        // The transaction date, like the period bounds, is declared as a string
                        // column, here in the longer form.
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gtn_date", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        // gjl_id, gjl_code and gjl_name use the GL journals prefix. gjl_id is the
                        // same name that registration passes as the journals' id column.
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gjl_id", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gjl_code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gjl_name", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        return true;
                    }
                // Transaction lines take the common eight columns with gte_description where a
                // name would be. Then come two amounts around a line number, and eighteen columns
                // named with other tables' prefixes.
                case GlTransactionLinesTable:
                    {
                        // Twenty-nine, the largest count here, matching the Add calls. From
                        // columnIndex 10 the columns get 10 to 38 and the counter ends at 39.
                        result = new DatabaseColumnDefinitionCollection(29);
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "id", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gte_code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gte_date_created", "datetime", "datetime"));
                        // The description column uses the short form, while the neighbouring
                        // label, partition and site columns use the longer one.
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gte_description", "string", "varchar2"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gte_label", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gte_partition", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gte_site", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        // gte_gl_amount and gte_src_amount are the only "decimal"/"number" columns
                        // in this class. The line number between them is declared as a string.
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gte_gl_amount", "decimal", "number"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gte_line_number", "string", "varchar2"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gte_src_amount", "decimal", "number"));
                        // From here on the list holds columns named with other tables' prefixes:
                        // transaction id and code, year code, then code and name pairs. Those
                        // pairs cover organization, project, cost centre, two "cry" pairs, cost
                        // unit and account, ending with the period code.
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gtn_id", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gtn_code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gyr_code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        // ogn_code and the pairs after it use the short form, while gtn_id,
                        // gtn_code and gyr_code above use the longer form. gat_code and gpd_code
                        // further down return to the longer form.
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "ogn_code", "string", "varchar2"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "ogn_name", "string", "varchar2"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "pjt_code", "string", "varchar2"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "pjt_name", "string", "varchar2"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "cce_code", "string", "varchar2"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "cce_name", "string", "varchar2"));
                        // The "cry" columns come in a "gl" pair and a "src" pair, the same split
                        // as gte_gl_amount and gte_src_amount above.
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "cry_gl_code", "string", "varchar2"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "cry_gl_name", "string", "varchar2"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "cry_src_code", "string", "varchar2"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "cry_src_name", "string", "varchar2"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "cut_code", "string", "varchar2"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "cut_name", "string", "varchar2"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gat_code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gat_name", "string", "varchar2"));
                        // Last column of the list. Starting from 0 it gets index 28, and the
                        // counter ends at 29.
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "gpd_code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        return true;
                    }
                // Articles use the common shape with the "ate_" prefix. ate_description stands
                // where a name column would be, in the longer form.
                case ArticlesTable:
                    {
                        // Eight, matching the Add calls below.
                        result = new DatabaseColumnDefinitionCollection(8);
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "id", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "ate_code", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "ate_date_created", "datetime", "datetime"));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "ate_description", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "ate_label", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "ate_partition", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        result.Add(globalState, executionOptions, new DatabaseColumn(globalState, executionOptions, columnIndex++, "ate_site", "string", "varchar2", null, false, null, null, null, null, null, null, null, null, null, null, null, false, false, false, false, null, null, null, null, false, false, false, false, false, false, 0, TextPadding.Default, null, null, null));
                        return true;
                    }
                // Reached for any table name not listed above, including null and names that
                // differ only in case.
                default:
                    {
                        // Setting result to null meets C#'s rule that an out parameter is assigned
                        // on every normal return, and fits NotNullWhen(true) for a false result.
                        // columnIndex is not touched on this path, so the caller's counter keeps
                        // the value it had before the call.
                        result = null;
                        return false;
                    }
            }
        }
    }
}
