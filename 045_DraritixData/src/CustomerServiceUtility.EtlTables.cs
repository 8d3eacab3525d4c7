/*
 * Builds the schema definitions of two customer-service tables: one for partitions of data
 * containers, and one for relationships that the data loads use to match rows across systems. Both
 * methods follow the same sequence. NewTableSpecification creates the specification from a table
 * name and code constant, and the Documentation text is set. AddColumn then appends the columns
 * one by one, and AddDefaultCentralLoggingMetrics adds its own columns. Finally, index definitions
 * named after the table code are added and the specification is returned. Neither method reads
 * anything the other produces; all they use comes in through the owner, execution options and
 * provider manager arguments.
 */
using Draritix.Basics;

namespace Draritix.Data
{
    public static partial class CustomerServiceUtility
    {
        /// <summary>
        /// Returns the specification of the partitions table, in which a row describes a partition
        /// of a data container with the details of two companies: the one that owns the partition
        /// (owner_company_*) and the one inside it (company_*). The manager argument is used only
        /// when passed on to AddDefaultCentralLoggingMetrics.
        /// </summary>
        public static TableSpecification GetCsDataContainerPartitionsTableSpecificationV9(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
        {
            // The table code given here also forms the name of every index further down, so
            // changing CsDcrPartitionsTableCode renames all seven indexes.
            TableSpecification temp_table_specification = NewTableSpecification(owner, executionOptions, CsDcrPartitionsTableName, CsDcrPartitionsTableCode);
            temp_table_specification.Documentation = "Partitions, such as Exact Online divisions, of the data containers that Draritix applications reported.";

            // dcr_id, code and the guid identifier column near the end pass false in the flag that
            // follows the size arguments, while every other column of this table passes true.
            // dcr_id and code together make up the nk index below.
            AddColumn(owner, executionOptions, temp_table_specification, "dcr_id", "decimal", null, 15, 0, false, null, null, null, null, "Identifier of the data container that the partition belongs to.", null, null);

            // Code is not indexed on its own with true; it is paired with dcr_id in nk, and it is
            // indexed alone in n2 for lookups by code across all containers.
            AddColumn(owner, executionOptions, temp_table_specification, "code", "string", IUID_COLUMN_MAX_LENGTH, null, null, false, null, null, null, null, "Code of the partition within the data container, such as the division number in Exact Online.", null, null);
            // description is indexed on its own in n1, so searching by the label the connector
            // shows does not need the container or the code.
            AddColumn(owner, executionOptions, temp_table_specification, "description", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Label of the partition as shown by the connector, such as the number and name of an Exact Online division.", null, null);

            // The owner_company_* columns run alphabetically and mostly mirror the company_* block
            // below, but the sets differ. Only this block has code, guid and sbi_code. Only the
            // other has server_move, state, tradenames and twitter_account. The IBAN column is
            // owner_company_iban here but company_iban_number below. So one block cannot be copied
            // into the other by swapping the prefix alone.
            AddColumn(owner, executionOptions, temp_table_specification, "owner_company_address_line_1", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "First address line of the company that owns the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "owner_company_address_line_2", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Second address line of the company that owns the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "owner_company_address_line_3", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Third address line of the company that owns the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "owner_company_bic", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Bank identifier code (BIC) of the company that owns the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "owner_company_city", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "City of the company that owns the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "owner_company_coc_number", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Chamber of Commerce number of the company that owns the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "owner_company_code", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Code on the platform of the company that owns the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "owner_company_country", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Country of the company that owns the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "owner_company_currency_code", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Code of the main currency of the company that owns the partition, such as EUR.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "owner_company_email_address", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Email address of the company that owns the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "owner_company_gln_number", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Global Location Number (GLN) of the company that owns the partition.", null, null);
            // owner_company_guid, owner_company_id, owner_company_rsin_number and
            // owner_company_siret_number take a fixed length of 100 instead of
            // IUID_COLUMN_MAX_LENGTH. In the company block only company_id and
            // company_siret_number do, while company_rsin_number uses IUID_COLUMN_MAX_LENGTH.
            AddColumn(owner, executionOptions, temp_table_specification, "owner_company_guid", "string", 100, null, null, true, null, null, null, null, "Globally unique identifier on the platform of the company that owns the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "owner_company_iban", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "IBAN of the company that owns the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "owner_company_id", "string", 100, null, null, true, null, null, null, null, "Identifier on the platform of the company that owns the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "owner_company_legal_structure", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Legal form of the company that owns the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "owner_company_name", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Name of the company that owns the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "owner_company_paypal_identifier", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "PayPal identifier of the company that owns the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "owner_company_phone", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Phone number of the company that owns the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "owner_company_rsin_number", "string", 100, null, null, true, null, null, null, null, "Dutch RSIN number of the company that owns the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "owner_company_sbi_code", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Dutch SBI code of the main activity of the company that owns the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "owner_company_siret_number", "string", 100, null, null, true, null, null, null, null, "French SIRET number of the company that owns the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "owner_company_vat_number", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "VAT number of the company that owns the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "owner_company_wage_tax_number", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Wage tax number of the company that owns the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "owner_company_web_site", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Website of the company that owns the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "owner_company_zip_code", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Postcode of the company that owns the partition.", null, null);

            // owner_name sits between the two company blocks and may hold the owner of the data
            // container instead. A filled owner_name therefore does not show that the
            // owner_company_* columns are filled for this partition.
            AddColumn(owner, executionOptions, temp_table_specification, "owner_name", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Name of the owner of the partition, or of the owner of the data container when not known for the partition.", null, null);

            // The company_* block describes the company inside the partition and is the one that
            // bubs_lvr_id, at the end, links to a company in Draritix Estate.
            AddColumn(owner, executionOptions, temp_table_specification, "company_address_line_1", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "First address line of the company in the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "company_address_line_2", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Second address line of the company in the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "company_address_line_3", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Third address line of the company in the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "company_bic", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Bank identifier code (BIC) of the company in the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "company_city", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "City of the company in the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "company_coc_number", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Chamber of Commerce number of the company in the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "company_country", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Country of the company in the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "company_currency_code", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Code of the main currency of the company in the partition, such as EUR.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "company_email_address", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Email address of the company in the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "company_gln_number", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Global Location Number (GLN) of the company in the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "company_iban_number", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "IBAN of the company in the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "company_id", "string", 100, null, null, true, null, null, null, null, "Identifier on the platform of the company in the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "company_legal_structure", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Legal form of the company in the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "company_name", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Name of the company in the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "company_paypal_identifier", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "PayPal identifier of the company in the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "company_phone", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Phone number of the company in the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "company_rsin_number", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Dutch RSIN number of the company in the partition.", null, null);
            // company_server_move is one of three datetime columns, with registered and
            // last_modified. All three are documented as UTC, and nothing in this method converts
            // values, so whatever fills the table has to supply UTC.
            AddColumn(owner, executionOptions, temp_table_specification, "company_server_move", "datetime", null, null, null, true, null, null, null, null, "Moment at which the platform moves the company in the partition to another server, in UTC.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "company_siret_number", "string", 100, null, null, true, null, null, null, null, "French SIRET number of the company in the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "company_state", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "State or province of the company in the partition.", null, null);
            // company_tradenames gets 1000 characters, the widest string column in this table, so
            // a single value can hold several trade names.
            AddColumn(owner, executionOptions, temp_table_specification, "company_tradenames", "string", 1000, null, null, true, null, null, null, null, "Trade names of the company in the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "company_twitter_account", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Twitter account of the company in the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "company_vat_number", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "VAT number of the company in the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "company_wage_tax_number", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Wage tax number of the company in the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "company_web_site", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Website of the company in the partition.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "company_zip_code", "string", IUID_COLUMN_MAX_LENGTH, null, null, true, null, null, null, null, "Postcode of the company in the partition.", null, null);

            AddColumn(owner, executionOptions, temp_table_specification, "registered", "datetime", null, null, null, true, null, null, null, null, "Day on which the partition was first registered, in UTC.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "last_modified", "datetime", null, null, null, true, null, null, null, null, "Day on which the details of the partition last changed, in UTC.", null, null);

            // The column named by CsUnmappedIuidsTableCode holds a guid and passes false like
            // dcr_id and code. The uk_uid index covers it alone. The relationships table declares
            // the same column as its first one, so both tables share this identifier column name.
            AddColumn(owner, executionOptions, temp_table_specification, CsUnmappedIuidsTableCode, "guid", null, null, null, false, null, null, null, null, "Unique identifier of the partition.", null, null);
            // Same numeric shape as dcr_id, whole numbers of up to 15 digits, but nullable. A
            // partition can exist before it is linked to a company in Draritix Estate.
            AddColumn(owner, executionOptions, temp_table_specification, "bubs_lvr_id", "decimal", null, 15, 0, true, null, null, null, null, "Identifier in Draritix Estate of the company in the partition; empty when not related yet.", null, null);

            // Called after all of this table's own columns and before the indexes. The false and
            // true arguments are the same as in the relationships method, so both tables are set
            // up alike by it.
            AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, temp_table_specification, false, true);

            // Index names follow cs_{table code}_{suffix}; with a table code of abc, this one
            // would be cs_abc_pk and the next cs_abc_nk.
            temp_table_specification.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{CsDcrPartitionsTableCode}_pk", true, new string[] { ID_COLUMN }));
            // Column order in nk matters: dcr_id leads, so a lookup on code alone cannot use the
            // leading column of this index, which is why n2 exists.
            temp_table_specification.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{CsDcrPartitionsTableCode}_nk", true, new string[] { "dcr_id", "code" }));
            // Built with true, like pk, nk and uk_uid; the n1, n2 and dcr_fk indexes below pass
            // false.
            temp_table_specification.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{CsDcrPartitionsTableCode}_uk_ose", true, new string[] { ORIG_SYSTEM_REFERENCE }));
            temp_table_specification.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{CsDcrPartitionsTableCode}_uk_uid", true, new string[] { CsUnmappedIuidsTableCode }));
            // n1 and n2 give their columns with collection expressions instead of new string[];
            // the column lists are the same kind of value either way.
            temp_table_specification.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{CsDcrPartitionsTableCode}_n1", false, [ "description" ]));
            temp_table_specification.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{CsDcrPartitionsTableCode}_n2", false, [ "code" ]));
            // dcr_fk indexes the column that ties each partition to its data container, for
            // finding all partitions of one container.
            temp_table_specification.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{CsDcrPartitionsTableCode}_dcr_fk", false, [ "dcr_id" ]));

            return temp_table_specification;
        }

        /// <summary>
        /// Returns the specification of the relationships table, where a row links an identifier in
        /// a source system to one in a target system under a kind given by table_alias. A pair can
        /// be found from either side through the source_id and target_id indexes, or by kind and
        /// key through nk.
        /// </summary>
        public static TableSpecification GetCsEtlRelationshipsTableSpecificationV9(GlobalState owner, ExecutionOptions executionOptions, IProviderManager manager)
        {
            // CsEtlRelationshipsTableCode forms the names of all six indexes below, as the table
            // code does in the partitions method.
            TableSpecification temp_table_specification = NewTableSpecification(owner, executionOptions, CsEtlRelationshipsTableName, CsEtlRelationshipsTableCode);
            temp_table_specification.Documentation = "Relationships between rows in different systems, which the data loads keep to match them.";

            // Every column this method adds passes false in the flag that most partition columns
            // set to true, as dcr_id and code do there. In this table the guid column comes first,
            // while the partitions table adds it last.
            AddColumn(owner, executionOptions, temp_table_specification, CsUnmappedIuidsTableCode, "guid", null, null, null, false, null, null, null, null, "Unique identifier of the relationship.", null, null);
            // table_alias is limited to 30 characters; the example 'bubs-lvr-2-eol-act' uses 18,
            // so the code of any new kind of relationship has to fit that limit.
            AddColumn(owner, executionOptions, temp_table_specification, "table_alias", "string", 30, null, null, false, null, null, null, null, "Code of the kind of relationship, such as 'bubs-lvr-2-eol-act' for a party in Draritix Estate and an account in Exact Online.", null, null);
            // source_id and target_id are strings of up to 250 characters, so numeric codes and
            // guid text fit the same columns. Each has its own index below, built with false.
            AddColumn(owner, executionOptions, temp_table_specification, "source_id", "string", 250, null, null, false, null, null, null, null, "Identifier of the row in the source system, such as the code of the party.", null, null);
            AddColumn(owner, executionOptions, temp_table_specification, "target_id", "string", 250, null, null, false, null, null, null, null, "Identifier of the matching row in the target system, such as the unique identifier of the Exact Online account.", null, null);
            // identity_key, not source_id, is what nk pairs with table_alias. For Exact Online
            // accounts it combines the division number with the account code, so the same account
            // code in two divisions gives two distinct keys under one alias.
            AddColumn(owner, executionOptions, temp_table_specification, "identity_key", "string", 250, null, null, false, null, null, null, null, "Key that identifies the relationship within its kind, such as the Exact Online division number with the account code.", null, null);

            AddDefaultCentralLoggingMetrics(owner, executionOptions, manager, temp_table_specification, false, true);

            // The pk, uk_ose and uk_uid indexes repeat the pattern of the partitions table, with
            // only the table code in their names changed.
            temp_table_specification.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{CsEtlRelationshipsTableCode}_pk", true, new string[] { ID_COLUMN }));
            temp_table_specification.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{CsEtlRelationshipsTableCode}_uk_ose", true, new string[] { ORIG_SYSTEM_REFERENCE }));
            temp_table_specification.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{CsEtlRelationshipsTableCode}_uk_uid", true, new string[] { CsUnmappedIuidsTableCode }));
            // Built with true like the pk and uk indexes; its columns leave out source_id and
            // target_id, which the two indexes below cover separately.
            temp_table_specification.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{CsEtlRelationshipsTableCode}_nk", true, new string[] { "table_alias", "identity_key" }));
            // The index names here carry the column as a suffix (n1_source_id, n2_target_id),
            // whereas the partitions table uses bare n1 and n2.
            temp_table_specification.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{CsEtlRelationshipsTableCode}_n1_source_id", false, new string[] { "source_id" }));
            temp_table_specification.Indexes.Add(new IndexSpecification(owner, executionOptions, $"cs_{CsEtlRelationshipsTableCode}_n2_target_id", false, new string[] { "target_id" }));

            return temp_table_specification;
        }
    }

}
