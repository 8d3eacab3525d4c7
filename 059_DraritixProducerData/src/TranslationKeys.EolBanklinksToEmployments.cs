/*
 * Exposes read-only string properties on the partial TranslationKeys class, each of which returns
 * the text that Accessors.EmbeddedStringReader.ReadString gives for one fixed integer key. The
 * object keeps no state of its own, because every get calls ReadString again with its constant.
 * Any caching, lookup or failure handling is left to the reader. Across the members here the keys
 * rise strictly in declaration order, from 113914 to 125083. No two properties share a key, even
 * where their names differ only by an underscore or by singular and plural.
 */
namespace Draritix.Producer.Data {
    using Draritix.Data;

    public partial class TranslationKeys
        : ITranslationKeys
    {
        /// <summary>
        /// Heads the banklinks group, which has no singular form. This key and the eleven
        /// fenladex_eol_banklinks_ members after it run from 113914 to 114743. Because each getter
        /// holds its own literal, changing one key leaves all the others unchanged.
        /// </summary>
        public string fenladex_eol_banklinks
        {
            get
            {
                // Nothing is stored between reads. Reading this property twice makes two
                // ReadString calls, each with 113914.
                return Accessors.EmbeddedStringReader.ReadString(113914);
            }
        }
        public string fenladex_eol_banklinks_account
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(113965);
            }
        }
        public string fenladex_eol_banklinks_active
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(114032);
            }
        }
        public string fenladex_eol_banklinks_administration
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(114097);
            }
        }
        /// <summary>
        /// Distinct from fenladex_eol_banklinks_account, which reads 113965. Both names end in
        /// account, but this one reads 114178, so the two labels can differ.
        /// </summary>
        public string fenladex_eol_banklinks_bank_account
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(114178);
            }
        }
        /// <summary>
        /// This is one of three permission labels in the group. It reads 114255, while the payments
        /// and transactions permissions read 114476 and 114743, so each label can be changed on its
        /// own.
        /// </summary>
        public string fenladex_eol_banklinks_collections_permission
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(114255);
            }
        }
        /// <summary>
        /// Several groups have their own id member: banklinks_id reads 114352, billofmaterials_id
        /// reads 115459 and documents_id reads 122311. None of them falls back on another.
        /// </summary>
        public string fenladex_eol_banklinks_id
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(114352);
            }
        }
        public string fenladex_eol_banklinks_mailbox
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(114409);
            }
        }
        public string fenladex_eol_banklinks_payments_permission
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(114476);
            }
        }
        public string fenladex_eol_banklinks_sequence_number
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(114567);
            }
        }
        public string fenladex_eol_banklinks_synchronization_code
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(114650);
            }
        }
        public string fenladex_eol_banklinks_transactions_permission
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(114743);
            }
        }
        /// <summary>
        /// The singular fenladex_eol_billofmaterial reads 114842 and the plural
        /// fenladex_eol_billofmaterials reads 114903. Switching a caller from one to the other can
        /// change the text it shows.
        /// </summary>
        public string fenladex_eol_billofmaterial
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(114842);
            }
        }
        public string fenladex_eol_billofmaterials
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(114903);
            }
        }
        /// <summary>
        /// The billofmaterials_ members run from 114966 to 115528 in declaration order. Their names
        /// are used exactly as declared, including long ones such as bill_of_material_item_details.
        /// </summary>
        public string fenladex_eol_billofmaterials_assemble_at_delivery
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(114966);
            }
        }
        public string fenladex_eol_billofmaterials_batch_quantity
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(115071);
            }
        }
        public string fenladex_eol_billofmaterials_bill_of_material_item_details
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(115164);
            }
        }
        public string fenladex_eol_billofmaterials_cost_price
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(115287);
            }
        }
        public string fenladex_eol_billofmaterials_description
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(115372);
            }
        }
        public string fenladex_eol_billofmaterials_id
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(115459);
            }
        }
        public string fenladex_eol_billofmaterials_item
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(115528);
            }
        }
        /// <summary>
        /// The budget group has three separate top-level keys. fenladex_eol_budget reads 115601,
        /// fenladex_eol_budgetcenario reads 115646 and fenladex_eol_budgets reads 115705.
        /// </summary>
        public string fenladex_eol_budget
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(115601);
            }
        }
        /// <summary>
        /// The name is spelled as declared, and callers must bind to this exact spelling. It is a
        /// separate member from fenladex_eol_budgetscenarios, which reads 115825.
        /// </summary>
        public string fenladex_eol_budgetcenario
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(115646);
            }
        }
        public string fenladex_eol_budgets
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(115705);
            }
        }
        /// <summary>
        /// Declared between fenladex_eol_budgets and the budgetscenarios block, so its key 115752
        /// sits between theirs. Keys follow the order of declaration.
        /// </summary>
        public string fenladex_eol_budgets_budget_lines
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(115752);
            }
        }
        public string fenladex_eol_budgetscenarios
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(115825);
            }
        }
        public string fenladex_eol_budgetscenarios_code
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(115888);
            }
        }
        public string fenladex_eol_budgetscenarios_description
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(115961);
            }
        }
        /// <summary>
        /// The from and to financial-year labels read 116048 and 116151. They are separate from
        /// fenladex_eol_budgets_financial_year, which reads 116250.
        /// </summary>
        public string fenladex_eol_budgetscenarios_from_financial_year
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(116048);
            }
        }
        public string fenladex_eol_budgetscenarios_to_financial_year
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(116151);
            }
        }
        /// <summary>
        /// This member and fenladex_eol_budgets_scenario carry the budgets_ prefix but come after
        /// the budgetscenarios members. Their keys, 116250 and 116327, continue upward from that
        /// position rather than from the other budgets_ members, which shows that keys track
        /// declaration order, not name prefix.
        /// </summary>
        public string fenladex_eol_budgets_financial_year
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(116250);
            }
        }
        public string fenladex_eol_budgets_scenario
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(116327);
            }
        }
        /// <summary>
        /// The business type group follows the singular, plural, code and description pattern seen
        /// in several groups. Its keys run 116392, 116449, 116508 and 116577.
        /// </summary>
        public string fenladex_eol_businesstype
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(116392);
            }
        }
        public string fenladex_eol_businesstypes
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(116449);
            }
        }
        public string fenladex_eol_businesstypes_code
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(116508);
            }
        }
        public string fenladex_eol_businesstypes_description
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(116577);
            }
        }
        /// <summary>
        /// fenladex_eol_companies comes before the singular fenladex_eol_company, and its key
        /// 116660 is below 116711. Each reads its own key, so the plural is not derived from the
        /// singular.
        /// </summary>
        public string fenladex_eol_companies
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(116660);
            }
        }
        public string fenladex_eol_company
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(116711);
            }
        }
        /// <summary>
        /// Access rights have a singular and a plural of their own, reading 116758 and 116831.
        /// Neither shares a key with fenladex_eol_company.
        /// </summary>
        public string fenladex_eol_company_access_right
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(116758);
            }
        }
        public string fenladex_eol_company_access_rights
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(116831);
            }
        }
        /// <summary>
        /// Company sizes repeat the four-member pattern: singular 116906, plural 116961, code
        /// 117018 and description 117085.
        /// </summary>
        public string fenladex_eol_companysize
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(116906);
            }
        }
        public string fenladex_eol_companysizes
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(116961);
            }
        }
        public string fenladex_eol_companysizes_code
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(117018);
            }
        }
        public string fenladex_eol_companysizes_description
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(117085);
            }
        }
        public string fenladex_eol_cost_center
        {
            get
            {
                // Cost centers appear twice, under fenladex_eol_cost_center and fenladex_eol_costcenter,
                // with distinct keys 117166 and 117221. Each pair of names is independent and may
                // yield different text, so callers keep using the exact member they bind to.
                return Accessors.EmbeddedStringReader.ReadString(117166);
            }
        }
        public string fenladex_eol_costcenter
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(117221);
            }
        }
        /// <summary>
        /// The doubled spelling noted for cost centers continues in the plural and in the code and
        /// description members. The cost_centers and costcenters forms alternate in declaration
        /// order, at 117274 and 117331, 117386 and 117453, then 117518 and 117599.
        /// </summary>
        public string fenladex_eol_cost_centers
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(117274);
            }
        }
        public string fenladex_eol_costcenters
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(117331);
            }
        }
        public string fenladex_eol_cost_centers_code
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(117386);
            }
        }
        public string fenladex_eol_costcenters_code
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(117453);
            }
        }
        public string fenladex_eol_cost_centers_description
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(117518);
            }
        }
        public string fenladex_eol_costcenters_description
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(117599);
            }
        }
        /// <summary>
        /// The singular fenladex_eol_costtransaction reads 117678 and the plural reads 117741. The
        /// twelve costtransactions_ field members that follow run from 117806 to 118683.
        /// </summary>
        public string fenladex_eol_costtransaction
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(117678);
            }
        }
        public string fenladex_eol_costtransactions
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(117741);
            }
        }
        public string fenladex_eol_costtransactions_account
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(117806);
            }
        }
        public string fenladex_eol_costtransactions_attachment
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(117887);
            }
        }
        public string fenladex_eol_costtransactions_date
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(117974);
            }
        }
        /// <summary>
        /// This label is separate from the employee group further down. It reads 118049, while
        /// fenladex_eol_employee reads 122963, so changing one does not affect the other.
        /// </summary>
        public string fenladex_eol_costtransactions_employee
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(118049);
            }
        }
        public string fenladex_eol_costtransactions_expense
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(118132);
            }
        }
        public string fenladex_eol_costtransactions_item
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(118213);
            }
        }
        /// <summary>
        /// The note and number members sit next to each other with keys 118288 and 118363. Each
        /// getter holds its literal directly, so no key is computed from another.
        /// </summary>
        public string fenladex_eol_costtransactions_note
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(118288);
            }
        }
        public string fenladex_eol_costtransactions_number
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(118363);
            }
        }
        public string fenladex_eol_costtransactions_price
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(118442);
            }
        }
        public string fenladex_eol_costtransactions_project
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(118519);
            }
        }
        public string fenladex_eol_costtransactions_quantity
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(118600);
            }
        }
        public string fenladex_eol_costtransactions_status
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(118683);
            }
        }
        public string fenladex_eol_cost_unit
        {
            get
            {
                // Cost units repeat the doubled pattern used for cost centers. fenladex_eol_cost_unit
                // is at 118762 and fenladex_eol_costunit is at 118813.
                return Accessors.EmbeddedStringReader.ReadString(118762);
            }
        }
        public string fenladex_eol_costunit
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(118813);
            }
        }
        public string fenladex_eol_cost_units_
        {
            get
            {
                // The trailing underscore belongs to the member name and is used as it stands.
                // This property reads 118862, which is a different key from fenladex_eol_costunits at
                // 118917.
                return Accessors.EmbeddedStringReader.ReadString(118862);
            }
        }
        public string fenladex_eol_costunits
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(118917);
            }
        }
        /// <summary>
        /// The code and description members for cost units keep both spellings. cost_units_code
        /// reads 118968 and costunits_code reads 119031, and the description pair reads 119092 and
        /// 119169.
        /// </summary>
        public string fenladex_eol_cost_units_code
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(118968);
            }
        }
        public string fenladex_eol_costunits_code
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(119031);
            }
        }
        public string fenladex_eol_cost_units_description
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(119092);
            }
        }
        public string fenladex_eol_costunits_description
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(119169);
            }
        }
        /// <summary>
        /// The name is spelled as declared, and callers must use it exactly. It reads 119244, while
        /// the plural fenladex_eol_creditmanagementscenarios reads 119323.
        /// </summary>
        public string fenladex_eol_creditmanagementcenario
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(119244);
            }
        }
        public string fenladex_eol_creditmanagementscenarios
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(119323);
            }
        }
        /// <summary>
        /// The plural statuses member comes before its singular counterpart, so its key 119406 is
        /// below the 119487 read by fenladex_eol_creditmanagementtatus.
        /// </summary>
        public string fenladex_eol_creditmanagementstatuses
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(119406);
            }
        }
        /// <summary>
        /// The name is used as it stands. It is the last of the four credit management members, and
        /// its key 119487 closes that block before the ddmandate keys begin.
        /// </summary>
        public string fenladex_eol_creditmanagementtatus
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(119487);
            }
        }
        /// <summary>
        /// The singular and plural mandate labels read 119562 and 119613. There are no field
        /// members for this group here.
        /// </summary>
        public string fenladex_eol_ddmandate
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(119562);
            }
        }
        public string fenladex_eol_ddmandates
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(119613);
            }
        }
        /// <summary>
        /// fenladex_eol_deliveries comes before its nine deliveries_ field members, which run from
        /// 119719 to 120347. The singular fenladex_eol_delivery follows them at 120432, so the
        /// singular has the higher key.
        /// </summary>
        public string fenladex_eol_deliveries
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(119666);
            }
        }
        public string fenladex_eol_deliveries_account
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(119719);
            }
        }
        public string fenladex_eol_deliveries_contact
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(119788);
            }
        }
        /// <summary>
        /// The delivery_address, delivery_line and delivery_number members read 119857, 119944 and
        /// 120025. Each field label is looked up on its own.
        /// </summary>
        public string fenladex_eol_deliveries_delivery_address
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(119857);
            }
        }
        public string fenladex_eol_deliveries_delivery_line
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(119944);
            }
        }
        public string fenladex_eol_deliveries_delivery_number
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(120025);
            }
        }
        public string fenladex_eol_deliveries_description
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(120110);
            }
        }
        public string fenladex_eol_deliveries_entry_date
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(120187);
            }
        }
        public string fenladex_eol_deliveries_shipping_method
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(120262);
            }
        }
        public string fenladex_eol_deliveries_tracking_number
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(120347);
            }
        }
        public string fenladex_eol_delivery
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(120432);
            }
        }
        /// <summary>
        /// The department group reads 120481 for the singular and 120534 for the plural, then code,
        /// costcenter and description members.
        /// </summary>
        public string fenladex_eol_department
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(120481);
            }
        }
        public string fenladex_eol_departments
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(120534);
            }
        }
        public string fenladex_eol_departments_code
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(120589);
            }
        }
        /// <summary>
        /// This cost center label belongs to departments and reads 120654. It is independent of
        /// fenladex_eol_costcenter at 117221 and fenladex_eol_cost_center at 117166.
        /// </summary>
        public string fenladex_eol_departments_costcenter
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(120654);
            }
        }
        public string fenladex_eol_departments_description
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(120731);
            }
        }
        /// <summary>
        /// The group-level names use an underscore, as in depreciation_method and
        /// depreciation_methods. The field members use the joined prefix depreciationmethods_, so
        /// the exact names differ and must be matched as declared.
        /// </summary>
        public string fenladex_eol_depreciation_method
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(120810);
            }
        }
        public string fenladex_eol_depreciation_methods
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(120881);
            }
        }
        public string fenladex_eol_depreciationmethods_code
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(120954);
            }
        }
        public string fenladex_eol_depreciationmethods_country
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(121035);
            }
        }
        public string fenladex_eol_depreciationmethods_description
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(121122);
            }
        }
        /// <summary>
        /// The type member closes the depreciation methods group at 121217. The code, country,
        /// description and type members run from 120954 upward in that order.
        /// </summary>
        public string fenladex_eol_depreciationmethods_type
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(121217);
            }
        }
        /// <summary>
        /// The document group has the largest set of field members here. After the singular at
        /// 121298 and the plural at 121347, twenty-three documents_ members run from 121398 to
        /// 122896.
        /// </summary>
        public string fenladex_eol_document
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(121298);
            }
        }
        public string fenladex_eol_documents
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(121347);
            }
        }
        public string fenladex_eol_documents_account
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(121398);
            }
        }
        public string fenladex_eol_documents_amount
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(121465);
            }
        }
        public string fenladex_eol_documents_asset
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(121530);
            }
        }
        public string fenladex_eol_documents_assortment
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(121593);
            }
        }
        public string fenladex_eol_documents_attachments
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(121666);
            }
        }
        public string fenladex_eol_documents_body
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(121741);
            }
        }
        public string fenladex_eol_documents_date
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(121802);
            }
        }
        /// <summary>
        /// The end-date member is declared before the start-date member, so date_end reads 121863
        /// and date_start reads 121932. The plain date member reads 121802.
        /// </summary>
        public string fenladex_eol_documents_date_end
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(121863);
            }
        }
        public string fenladex_eol_documents_date_start
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(121932);
            }
        }
        public string fenladex_eol_documents_ddview
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(122005);
            }
        }
        public string fenladex_eol_documents_description
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(122070);
            }
        }
        /// <summary>
        /// The category and type members read 122145 and 122232. They are distinct from the
        /// top-level fenladex_eol_document key, 121298.
        /// </summary>
        public string fenladex_eol_documents_document_category
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(122145);
            }
        }
        public string fenladex_eol_documents_document_type
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(122232);
            }
        }
        public string fenladex_eol_documents_id
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(122311);
            }
        }
        public string fenladex_eol_documents_images
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(122368);
            }
        }
        public string fenladex_eol_documents_item
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(122433);
            }
        }
        public string fenladex_eol_documents_language
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(122494);
            }
        }
        public string fenladex_eol_documents_number
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(122563);
            }
        }
        public string fenladex_eol_documents_publish
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(122628);
            }
        }
        public string fenladex_eol_documents_references
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(122695);
            }
        }
        /// <summary>
        /// The share and status members read 122768 and 122831, and subject follows at 122896. Each
        /// access calls ReadString again with its key.
        /// </summary>
        public string fenladex_eol_documents_share
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(122768);
            }
        }
        public string fenladex_eol_documents_status
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(122831);
            }
        }
        public string fenladex_eol_documents_subject
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(122896);
            }
        }
        /// <summary>
        /// The singular employee reads 122963 and the plural reads 123012. Sixteen employees_ field
        /// members follow, from 123063 to 124232.
        /// </summary>
        public string fenladex_eol_employee
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(122963);
            }
        }
        public string fenladex_eol_employees
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(123012);
            }
        }
        public string fenladex_eol_employees_bank_accounts
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(123063);
            }
        }
        public string fenladex_eol_employees_business_email
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(123142);
            }
        }
        public string fenladex_eol_employees_business_fax
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(123223);
            }
        }
        public string fenladex_eol_employees_business_mobile
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(123300);
            }
        }
        /// <summary>
        /// The phone and phone extension labels are separate, reading 123383 and 123464. A caller
        /// showing both makes two lookups.
        /// </summary>
        public string fenladex_eol_employees_business_phone
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(123383);
            }
        }
        public string fenladex_eol_employees_business_phone_ext
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(123464);
            }
        }
        /// <summary>
        /// The name is used as declared. It reads 123553, which sits between the business_phone_ext
        /// and code members in both declaration and key order.
        /// </summary>
        public string fenladex_eol_employees_casonumber
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(123553);
            }
        }
        public string fenladex_eol_employees_code
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(123626);
            }
        }
        public string fenladex_eol_employees_commission_percentage
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(123687);
            }
        }
        /// <summary>
        /// The hid suffix appears in two groups. employees_employee_hid reads 123782 and
        /// employments_hid reads 125083, so the two labels are independent.
        /// </summary>
        public string fenladex_eol_employees_employee_hid
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(123782);
            }
        }
        /// <summary>
        /// The end-date label for employees reads 123859. The one for employments reads 125010, so
        /// changing one leaves the other unchanged.
        /// </summary>
        public string fenladex_eol_employees_end_date
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(123859);
            }
        }
        public string fenladex_eol_employees_gender
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(123928);
            }
        }
        public string fenladex_eol_employees_location_description
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(123993);
            }
        }
        public string fenladex_eol_employees_manager
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(124086);
            }
        }
        public string fenladex_eol_employees_partner_phone
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(124153);
            }
        }
        /// <summary>
        /// The start-date member closes the employees block at 124232. The next key, 124305,
        /// belongs to fenladex_eol_employment.
        /// </summary>
        public string fenladex_eol_employees_start_date
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(124232);
            }
        }
        /// <summary>
        /// The employment group begins here. The singular reads 124305, the contract singular and
        /// plural read 124358 and 124429, and the plural fenladex_eol_employments reads 124502.
        /// </summary>
        public string fenladex_eol_employment
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(124305);
            }
        }
        public string fenladex_eol_employment_contract
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(124358);
            }
        }
        public string fenladex_eol_employment_contracts
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(124429);
            }
        }
        public string fenladex_eol_employments
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(124502);
            }
        }
        public string fenladex_eol_employments_employee
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(124557);
            }
        }
        /// <summary>
        /// The name, with its final letters, is used as it stands. Callers must bind to this exact
        /// spelling to get the text at 124630.
        /// </summary>
        public string fenladex_eol_employments_employment_clas
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(124630);
            }
        }
        /// <summary>
        /// The contracts label on employments reads 124717. This is a different key from
        /// fenladex_eol_employment_contracts at 124429, even though the wording overlaps.
        /// </summary>
        public string fenladex_eol_employments_employment_contracts
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(124717);
            }
        }
        public string fenladex_eol_employments_employment_number
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(124814);
            }
        }
        /// <summary>
        /// The organizations member reads 124905. The employments_ field members run from 124557 to
        /// 125083 in declaration order.
        /// </summary>
        public string fenladex_eol_employments_employment_organizations
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(124905);
            }
        }
        public string fenladex_eol_employments_end_date
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(125010);
            }
        }
        /// <summary>
        /// The last member here holds the highest key, 125083. Any member added after it with a key
        /// below 125083 would break the ascending order that every other member keeps.
        /// </summary>
        public string fenladex_eol_employments_hid
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(125083);
            }
        }
    }
}
