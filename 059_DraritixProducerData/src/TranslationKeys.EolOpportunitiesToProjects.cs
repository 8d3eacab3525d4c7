/*
 * Supplies part of the TranslationKeys class as a long run of read-only string properties, each of
 * whose getter passes one hard-coded integer to EmbeddedStringReader.ReadString and returns
 * whatever string that call gives back. No field holds any result, so every property read makes a
 * fresh ReadString call, and the reader is the only thing the properties share. The integers rise
 * strictly from the first property to the last, so no two properties in this part pass the same
 * value. This code imposes no order of calls: any property can be read at any time, in any
 * sequence.
 */
using Draritix.Data;
using Accessors;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Draritix.Producer.Data specific translation keys for producer objects and fields.
    /// </summary>
    /// <seealso cref="ITranslationKeys"/>
    public partial class TranslationKeys : ITranslationKeys
    {
        /// <summary>
        /// Opens the run of getters with 149515, the smallest argument in this part. Every later
        /// property passes a larger integer, up to 162208 for the last one, so the arguments follow
        /// declaration order.
        /// </summary>
        public string fenladex_eol_opportunities_amount
        {
            // Nothing is cached. Reading the property twice calls ReadString twice, and whether
            // the two results are equal rests entirely on EmbeddedStringReader.
            get
            {
                // The getter neither catches exceptions nor checks for null. Whatever ReadString
                // throws or returns reaches the caller unchanged, and the string is not trimmed,
                // formatted or combined with anything here.
                return EmbeddedStringReader.ReadString(149515);
            }
        }
        /// <summary>
        /// The step from the previous argument is 73 (149588 minus 149515), while the next step is
        /// 81 (149669 minus 149588). The gaps are not uniform, so a new property cannot derive its
        /// integer from a fixed stride.
        /// </summary>
        public string fenladex_eol_opportunities_close_date
        {
            get
            {
                return EmbeddedStringReader.ReadString(149588);
            }
        }
        public string fenladex_eol_opportunities_lead_source
        {
            get
            {
                return EmbeddedStringReader.ReadString(149669);
            }
        }
        /// <summary>
        /// Because TranslationKeys is partial, this name, like every member name in this part, must
        /// stay unique across all parts of the class, or the program will not compile.
        /// </summary>
        public string fenladex_eol_opportunities_name
        {
            get
            {
                return EmbeddedStringReader.ReadString(149752);
            }
        }
        public string fenladex_eol_opportunities_next_action
        {
            get
            {
                return EmbeddedStringReader.ReadString(149821);
            }
        }
        public string fenladex_eol_opportunities_notes
        {
            get
            {
                return EmbeddedStringReader.ReadString(149904);
            }
        }
        public string fenladex_eol_opportunities_number
        {
            get
            {
                return EmbeddedStringReader.ReadString(149975);
            }
        }
        /// <summary>
        /// The argument 150048 sits between its neighbours 149975 and 150143, which keeps the
        /// strictly ascending order that holds for every property in this part.
        /// </summary>
        public string fenladex_eol_opportunities_opportunity_stage
        {
            get
            {
                return EmbeddedStringReader.ReadString(150048);
            }
        }
        public string fenladex_eol_opportunities_owner
        {
            get
            {
                return EmbeddedStringReader.ReadString(150143);
            }
        }
        public string fenladex_eol_opportunities_probability
        {
            get
            {
                return EmbeddedStringReader.ReadString(150214);
            }
        }
        public string fenladex_eol_opportunities_project
        {
            get
            {
                return EmbeddedStringReader.ReadString(150297);
            }
        }
        public string fenladex_eol_opportunities_reason_code
        {
            get
            {
                return EmbeddedStringReader.ReadString(150372);
            }
        }
        public string fenladex_eol_opportunities_sales_type
        {
            get
            {
                return EmbeddedStringReader.ReadString(150455);
            }
        }
        /// <summary>
        /// The fenladex_eol_opportunity key has a shorter prefix than the fields above it, yet its
        /// argument 150536 still follows 150455 in sequence. The gap to the next key is only 55.
        /// </summary>
        public string fenladex_eol_opportunity
        {
            get
            {
                return EmbeddedStringReader.ReadString(150536);
            }
        }
        public string fenladex_eol_opportunity_stage
        {
            get
            {
                return EmbeddedStringReader.ReadString(150591);
            }
        }
        /// <summary>
        /// Singular and plural forms such as fenladex_eol_opportunity_stage and
        /// fenladex_eol_opportunity_stages are separate properties with separate integers (150591
        /// and 150658). Reading one never yields the other's string through this code.
        /// </summary>
        public string fenladex_eol_opportunity_stages
        {
            get
            {
                return EmbeddedStringReader.ReadString(150658);
            }
        }
        /// <summary>
        /// The fenladex_eol_opportunitystages_ keys begin here at 150727, 69 above the previous
        /// argument. Like all the others, each is a get-only property that a caller can read but
        /// never assign.
        /// </summary>
        public string fenladex_eol_opportunitystages_active
        {
            get
            {
                return EmbeddedStringReader.ReadString(150727);
            }
        }
        public string fenladex_eol_opportunitystages_code
        {
            get
            {
                return EmbeddedStringReader.ReadString(150808);
            }
        }
        public string fenladex_eol_opportunitystages_description
        {
            get
            {
                return EmbeddedStringReader.ReadString(150885);
            }
        }
        public string fenladex_eol_opportunitystages_notes
        {
            get
            {
                return EmbeddedStringReader.ReadString(150976);
            }
        }
        public string fenladex_eol_opportunitystages_opportunity_status
        {
            get
            {
                return EmbeddedStringReader.ReadString(151055);
            }
        }
        public string fenladex_eol_opportunitystages_probability
        {
            get
            {
                return EmbeddedStringReader.ReadString(151160);
            }
        }
        public string fenladex_eol_opportunitystages_sort_order
        {
            get
            {
                return EmbeddedStringReader.ReadString(151251);
            }
        }
        /// <summary>
        /// This singular and plural pair passes 151340 and 151407, which differ by 67. The two
        /// properties do not depend on each other; each makes its own ReadString call.
        /// </summary>
        public string fenladex_eol_payment_condition
        {
            get
            {
                return EmbeddedStringReader.ReadString(151340);
            }
        }
        public string fenladex_eol_payment_conditions
        {
            get
            {
                return EmbeddedStringReader.ReadString(151407);
            }
        }
        public string fenladex_eol_payroll_component
        {
            get
            {
                return EmbeddedStringReader.ReadString(151476);
            }
        }
        /// <summary>
        /// The group key's argument 151543 is 67 above fenladex_eol_payroll_component, while the
        /// plural group key after it is 79 higher again, at 151622.
        /// </summary>
        public string fenladex_eol_payroll_component_group
        {
            get
            {
                return EmbeddedStringReader.ReadString(151543);
            }
        }
        public string fenladex_eol_payroll_component_groups
        {
            get
            {
                return EmbeddedStringReader.ReadString(151622);
            }
        }
        /// <summary>
        /// This starts the fenladex_eol_payrollcomponentgroups_ keys. The agency subtype at 151703
        /// is declared before the agency type at 151810, and the integers follow that declaration
        /// order.
        /// </summary>
        public string fenladex_eol_payrollcomponentgroups_agency_subtype
        {
            get
            {
                return EmbeddedStringReader.ReadString(151703);
            }
        }
        public string fenladex_eol_payrollcomponentgroups_agency_type
        {
            get
            {
                return EmbeddedStringReader.ReadString(151810);
            }
        }
        public string fenladex_eol_payrollcomponentgroups_code
        {
            get
            {
                return EmbeddedStringReader.ReadString(151911);
            }
        }
        public string fenladex_eol_payrollcomponentgroups_description
        {
            get
            {
                return EmbeddedStringReader.ReadString(151998);
            }
        }
        public string fenladex_eol_payrollcomponentgroups_end_date
        {
            get
            {
                return EmbeddedStringReader.ReadString(152099);
            }
        }
        /// <summary>
        /// The five numbered external code keys pass 152194, 152301, 152408, 152515 and 152622.
        /// Each is exactly 107 above the one before it, and each remains a distinct call.
        /// </summary>
        public string fenladex_eol_payrollcomponentgroups_external_code1
        {
            get
            {
                return EmbeddedStringReader.ReadString(152194);
            }
        }
        public string fenladex_eol_payrollcomponentgroups_external_code2
        {
            get
            {
                return EmbeddedStringReader.ReadString(152301);
            }
        }
        public string fenladex_eol_payrollcomponentgroups_external_code3
        {
            get
            {
                return EmbeddedStringReader.ReadString(152408);
            }
        }
        public string fenladex_eol_payrollcomponentgroups_external_code4
        {
            get
            {
                return EmbeddedStringReader.ReadString(152515);
            }
        }
        public string fenladex_eol_payrollcomponentgroups_external_code5
        {
            get
            {
                return EmbeddedStringReader.ReadString(152622);
            }
        }
        /// <summary>
        /// 152729 is again 107 above the last external code argument, 152622. The keys after it
        /// step by different amounts, so that regularity stops here.
        /// </summary>
        public string fenladex_eol_payrollcomponentgroups_hours_week
        {
            get
            {
                return EmbeddedStringReader.ReadString(152729);
            }
        }
        public string fenladex_eol_payrollcomponentgroups_hyperlink
        {
            get
            {
                return EmbeddedStringReader.ReadString(152828);
            }
        }
        public string fenladex_eol_payrollcomponentgroups_notes
        {
            get
            {
                return EmbeddedStringReader.ReadString(152925);
            }
        }
        /// <summary>
        /// The parent group key passes 153014 and returns a plain string. No link to any other
        /// property or value is made here.
        /// </summary>
        public string fenladex_eol_payrollcomponentgroups_parent_group
        {
            get
            {
                return EmbeddedStringReader.ReadString(153014);
            }
        }
        public string fenladex_eol_payrollcomponentgroups_reason_modified
        {
            get
            {
                return EmbeddedStringReader.ReadString(153117);
            }
        }
        public string fenladex_eol_payrollcomponentgroups_start_date
        {
            get
            {
                return EmbeddedStringReader.ReadString(153226);
            }
        }
        public string fenladex_eol_payrollcomponentgroups_status
        {
            get
            {
                return EmbeddedStringReader.ReadString(153325);
            }
        }
        public string fenladex_eol_payrollcomponentgroups_version
        {
            get
            {
                return EmbeddedStringReader.ReadString(153416);
            }
        }
        /// <summary>
        /// Declared after fenladex_eol_payrollcomponentgroups_version rather than beside the other
        /// plural payroll keys, this property passes 153509, which follows 153416. The integers
        /// track declaration order, not alphabetical order of the names.
        /// </summary>
        public string fenladex_eol_payroll_components
        {
            get
            {
                return EmbeddedStringReader.ReadString(153509);
            }
        }
        /// <summary>
        /// This starts the fenladex_eol_payrollcomponents_ keys at 153578, 69 above the plural key
        /// just before it. The run continues through fenladex_eol_payrollcomponents_version at
        /// 156732.
        /// </summary>
        public string fenladex_eol_payrollcomponents_agency_sub_type
        {
            get
            {
                return EmbeddedStringReader.ReadString(153578);
            }
        }
        public string fenladex_eol_payrollcomponents_agency_type
        {
            get
            {
                return EmbeddedStringReader.ReadString(153677);
            }
        }
        public string fenladex_eol_payrollcomponents_calculate
        {
            get
            {
                return EmbeddedStringReader.ReadString(153768);
            }
        }
        public string fenladex_eol_payrollcomponents_calculation_method
        {
            get
            {
                return EmbeddedStringReader.ReadString(153855);
            }
        }
        public string fenladex_eol_payrollcomponents_changes_annually
        {
            get
            {
                return EmbeddedStringReader.ReadString(153960);
            }
        }
        /// <summary>
        /// The six numbered classification keys pass 154061, 154160, 154259, 154358, 154457 and
        /// 154556. Each is 99 above the previous one.
        /// </summary>
        public string fenladex_eol_payrollcomponents_classification1
        {
            get
            {
                return EmbeddedStringReader.ReadString(154061);
            }
        }
        public string fenladex_eol_payrollcomponents_classification2
        {
            get
            {
                return EmbeddedStringReader.ReadString(154160);
            }
        }
        public string fenladex_eol_payrollcomponents_classification3
        {
            get
            {
                return EmbeddedStringReader.ReadString(154259);
            }
        }
        public string fenladex_eol_payrollcomponents_classification4
        {
            get
            {
                return EmbeddedStringReader.ReadString(154358);
            }
        }
        public string fenladex_eol_payrollcomponents_classification5
        {
            get
            {
                return EmbeddedStringReader.ReadString(154457);
            }
        }
        public string fenladex_eol_payrollcomponents_classification6
        {
            get
            {
                return EmbeddedStringReader.ReadString(154556);
            }
        }
        public string fenladex_eol_payrollcomponents_code
        {
            get
            {
                return EmbeddedStringReader.ReadString(154655);
            }
        }
        public string fenladex_eol_payrollcomponents_description
        {
            get
            {
                return EmbeddedStringReader.ReadString(154732);
            }
        }
        /// <summary>
        /// The three editable-by keys pass 154823, 154932 and 155041, each 109 above the one
        /// before. The end date key after them jumps by 115 to 155156.
        /// </summary>
        public string fenladex_eol_payrollcomponents_editable_by_employee
        {
            get
            {
                return EmbeddedStringReader.ReadString(154823);
            }
        }
        public string fenladex_eol_payrollcomponents_editable_by_employer
        {
            get
            {
                return EmbeddedStringReader.ReadString(154932);
            }
        }
        public string fenladex_eol_payrollcomponents_editable_by_transaction
        {
            get
            {
                return EmbeddedStringReader.ReadString(155041);
            }
        }
        public string fenladex_eol_payrollcomponents_end_date
        {
            get
            {
                return EmbeddedStringReader.ReadString(155156);
            }
        }
        public string fenladex_eol_payrollcomponents_hyperlink
        {
            get
            {
                return EmbeddedStringReader.ReadString(155241);
            }
        }
        public string fenladex_eol_payrollcomponents_notes
        {
            get
            {
                return EmbeddedStringReader.ReadString(155328);
            }
        }
        public string fenladex_eol_payrollcomponents_parent_component
        {
            get
            {
                return EmbeddedStringReader.ReadString(155407);
            }
        }
        /// <summary>
        /// The payroll component criteria key passes 155508. The next argument, 155629, is 121
        /// higher, one of the wider steps in this part.
        /// </summary>
        public string fenladex_eol_payrollcomponents_payroll_component_criteria
        {
            get
            {
                return EmbeddedStringReader.ReadString(155508);
            }
        }
        public string fenladex_eol_payrollcomponents_payroll_component_group
        {
            get
            {
                return EmbeddedStringReader.ReadString(155629);
            }
        }
        public string fenladex_eol_payrollcomponents_payroll_component_inputs
        {
            get
            {
                return EmbeddedStringReader.ReadString(155744);
            }
        }
        public string fenladex_eol_payrollcomponents_payroll_component_outputs
        {
            get
            {
                return EmbeddedStringReader.ReadString(155861);
            }
        }
        /// <summary>
        /// Like every getter in this part, this one has no branches and no parameters. Its only
        /// input is the fixed integer 155980, so it holds no invariant beyond passing that value.
        /// </summary>
        public string fenladex_eol_payrollcomponents_payroll_subtotal_links
        {
            get
            {
                return EmbeddedStringReader.ReadString(155980);
            }
        }
        public string fenladex_eol_payrollcomponents_payroll_transaction_type
        {
            get
            {
                return EmbeddedStringReader.ReadString(156093);
            }
        }
        public string fenladex_eol_payrollcomponents_reason_modified
        {
            get
            {
                return EmbeddedStringReader.ReadString(156210);
            }
        }
        public string fenladex_eol_payrollcomponents_search_code
        {
            get
            {
                return EmbeddedStringReader.ReadString(156309);
            }
        }
        public string fenladex_eol_payrollcomponents_start_date
        {
            get
            {
                return EmbeddedStringReader.ReadString(156400);
            }
        }
        public string fenladex_eol_payrollcomponents_status
        {
            get
            {
                return EmbeddedStringReader.ReadString(156489);
            }
        }
        /// <summary>
        /// The template key's argument 156570 falls between 156489 and 156655. The type key that
        /// follows uses the plain name fenladex_eol_payrollcomponents_type.
        /// </summary>
        public string fenladex_eol_payrollcomponents_template
        {
            get
            {
                return EmbeddedStringReader.ReadString(156570);
            }
        }
        public string fenladex_eol_payrollcomponents_type
        {
            get
            {
                return EmbeddedStringReader.ReadString(156655);
            }
        }
        public string fenladex_eol_payrollcomponents_version
        {
            get
            {
                return EmbeddedStringReader.ReadString(156732);
            }
        }
        /// <summary>
        /// The fenladex_eol_payrollentries_ keys open here with the plural key at 156815. The first
        /// field key, code, follows 61 later at 156876.
        /// </summary>
        public string fenladex_eol_payrollentries
        {
            get
            {
                return EmbeddedStringReader.ReadString(156815);
            }
        }
        public string fenladex_eol_payrollentries_code
        {
            get
            {
                return EmbeddedStringReader.ReadString(156876);
            }
        }
        public string fenladex_eol_payrollentries_description
        {
            get
            {
                return EmbeddedStringReader.ReadString(156947);
            }
        }
        /// <summary>
        /// The fenladex_eol_payrollentries_employee_hid name is used as it stands. Its getter works
        /// like the others, passing 157032.
        /// </summary>
        public string fenladex_eol_payrollentries_employee_hid
        {
            get
            {
                return EmbeddedStringReader.ReadString(157032);
            }
        }
        public string fenladex_eol_payrollentries_entry_field_type
        {
            get
            {
                return EmbeddedStringReader.ReadString(157119);
            }
        }
        public string fenladex_eol_payrollentries_notes
        {
            get
            {
                return EmbeddedStringReader.ReadString(157214);
            }
        }
        public string fenladex_eol_payrollentries_payroll_component
        {
            get
            {
                return EmbeddedStringReader.ReadString(157287);
            }
        }
        public string fenladex_eol_payrollentries_payroll_period
        {
            get
            {
                return EmbeddedStringReader.ReadString(157384);
            }
        }
        public string fenladex_eol_payrollentries_payroll_year
        {
            get
            {
                return EmbeddedStringReader.ReadString(157475);
            }
        }
        public string fenladex_eol_payrollentries_type
        {
            get
            {
                return EmbeddedStringReader.ReadString(157562);
            }
        }
        public string fenladex_eol_payrollentries_value
        {
            get
            {
                return EmbeddedStringReader.ReadString(157633);
            }
        }
        /// <summary>
        /// The singular fenladex_eol_payrollentry key comes after the entry fields, at 157706, 73
        /// above the value key's argument, 157633. Its position in the file sets its place in the
        /// sequence.
        /// </summary>
        public string fenladex_eol_payrollentry
        {
            get
            {
                return EmbeddedStringReader.ReadString(157706);
            }
        }
        /// <summary>
        /// The general ledger link pair passes 157763 and 157850. The five
        /// fenladex_eol_payrollgllinks_ keys that follow run from 157939 to 158307.
        /// </summary>
        public string fenladex_eol_payroll_general_ledger_link
        {
            get
            {
                return EmbeddedStringReader.ReadString(157763);
            }
        }
        public string fenladex_eol_payroll_general_ledger_links
        {
            get
            {
                return EmbeddedStringReader.ReadString(157850);
            }
        }
        public string fenladex_eol_payrollgllinks_glaccount
        {
            get
            {
                return EmbeddedStringReader.ReadString(157939);
            }
        }
        public string fenladex_eol_payrollgllinks_glclassification
        {
            get
            {
                return EmbeddedStringReader.ReadString(158020);
            }
        }
        public string fenladex_eol_payrollgllinks_offset_glaccount
        {
            get
            {
                return EmbeddedStringReader.ReadString(158115);
            }
        }
        public string fenladex_eol_payrollgllinks_payroll_component
        {
            get
            {
                return EmbeddedStringReader.ReadString(158210);
            }
        }
        public string fenladex_eol_payrollgllinks_sequence_number
        {
            get
            {
                return EmbeddedStringReader.ReadString(158307);
            }
        }
        /// <summary>
        /// The period and year keys pass 158400, 158461, 158524 and 158579, with steps of 61, 63
        /// and 55 between them.
        /// </summary>
        public string fenladex_eol_payroll_period
        {
            get
            {
                return EmbeddedStringReader.ReadString(158400);
            }
        }
        public string fenladex_eol_payroll_periods
        {
            get
            {
                return EmbeddedStringReader.ReadString(158461);
            }
        }
        public string fenladex_eol_payrollyear
        {
            get
            {
                return EmbeddedStringReader.ReadString(158524);
            }
        }
        public string fenladex_eol_payrollyears
        {
            get
            {
                return EmbeddedStringReader.ReadString(158579);
            }
        }
        /// <summary>
        /// This starts the fenladex_eol_payrollyears_ field keys at 158636. The four of them end
        /// with year_changes at 158871.
        /// </summary>
        public string fenladex_eol_payrollyears_frequency
        {
            get
            {
                return EmbeddedStringReader.ReadString(158636);
            }
        }
        public string fenladex_eol_payrollyears_number
        {
            get
            {
                return EmbeddedStringReader.ReadString(158713);
            }
        }
        public string fenladex_eol_payrollyears_payroll_period
        {
            get
            {
                return EmbeddedStringReader.ReadString(158784);
            }
        }
        public string fenladex_eol_payrollyears_year_changes
        {
            get
            {
                return EmbeddedStringReader.ReadString(158871);
            }
        }
        /// <summary>
        /// The production area keys begin here: the singular passes 158954 and the plural 159015,
        /// 61 apart.
        /// </summary>
        public string fenladex_eol_productionarea
        {
            get
            {
                return EmbeddedStringReader.ReadString(158954);
            }
        }
        public string fenladex_eol_productionareas
        {
            get
            {
                return EmbeddedStringReader.ReadString(159015);
            }
        }
        public string fenladex_eol_productionareas_code
        {
            get
            {
                return EmbeddedStringReader.ReadString(159078);
            }
        }
        public string fenladex_eol_productionareas_costcenter
        {
            get
            {
                return EmbeddedStringReader.ReadString(159151);
            }
        }
        public string fenladex_eol_productionareas_costunit
        {
            get
            {
                return EmbeddedStringReader.ReadString(159236);
            }
        }
        public string fenladex_eol_productionareas_description
        {
            get
            {
                return EmbeddedStringReader.ReadString(159317);
            }
        }
        /// <summary>
        /// The four keys whose names end in _applied pass 159404, 159517, 159612 and 159721, with
        /// steps of 113, 95 and 109.
        /// </summary>
        public string fenladex_eol_productionareas_glgeneral_burden_applied
        {
            get
            {
                return EmbeddedStringReader.ReadString(159404);
            }
        }
        public string fenladex_eol_productionareas_gllabor_applied
        {
            get
            {
                return EmbeddedStringReader.ReadString(159517);
            }
        }
        public string fenladex_eol_productionareas_gllabor_burden_applied
        {
            get
            {
                return EmbeddedStringReader.ReadString(159612);
            }
        }
        public string fenladex_eol_productionareas_glmachine_burden_applied
        {
            get
            {
                return EmbeddedStringReader.ReadString(159721);
            }
        }
        /// <summary>
        /// The production area id key passes 159834. It is 113 above the machine burden key's
        /// argument and ends this group.
        /// </summary>
        public string fenladex_eol_productionareas_id
        {
            get
            {
                return EmbeddedStringReader.ReadString(159834);
            }
        }
        /// <summary>
        /// fenladex_eol_project passes 159903. The next property, fenladex_eol_projectplanning,
        /// passes 159950, only 47 higher.
        /// </summary>
        public string fenladex_eol_project
        {
            get
            {
                return EmbeddedStringReader.ReadString(159903);
            }
        }
        /// <summary>
        /// The fenladex_eol_projectplanning_ field keys run from 160013 to 160975. Each one reads
        /// its string separately, with no shared state among them.
        /// </summary>
        public string fenladex_eol_projectplanning
        {
            get
            {
                return EmbeddedStringReader.ReadString(159950);
            }
        }
        public string fenladex_eol_projectplanning_account
        {
            get
            {
                return EmbeddedStringReader.ReadString(160013);
            }
        }
        public string fenladex_eol_projectplanning_activity
        {
            get
            {
                return EmbeddedStringReader.ReadString(160092);
            }
        }
        public string fenladex_eol_projectplanning_description
        {
            get
            {
                return EmbeddedStringReader.ReadString(160173);
            }
        }
        public string fenladex_eol_projectplanning_employee
        {
            get
            {
                return EmbeddedStringReader.ReadString(160260);
            }
        }
        public string fenladex_eol_projectplanning_end_date
        {
            get
            {
                return EmbeddedStringReader.ReadString(160341);
            }
        }
        public string fenladex_eol_projectplanning_id
        {
            get
            {
                return EmbeddedStringReader.ReadString(160422);
            }
        }
        public string fenladex_eol_projectplanning_item
        {
            get
            {
                return EmbeddedStringReader.ReadString(160491);
            }
        }
        public string fenladex_eol_projectplanning_notes
        {
            get
            {
                return EmbeddedStringReader.ReadString(160564);
            }
        }
        /// <summary>
        /// The over-allocate key passes 160639. The 91 step to the project key's 160730 is wider
        /// than the steps around most other planning fields.
        /// </summary>
        public string fenladex_eol_projectplanning_over_allocate
        {
            get
            {
                return EmbeddedStringReader.ReadString(160639);
            }
        }
        public string fenladex_eol_projectplanning_project
        {
            get
            {
                return EmbeddedStringReader.ReadString(160730);
            }
        }
        public string fenladex_eol_projectplanning_quantity
        {
            get
            {
                return EmbeddedStringReader.ReadString(160809);
            }
        }
        public string fenladex_eol_projectplanning_start_date
        {
            get
            {
                return EmbeddedStringReader.ReadString(160890);
            }
        }
        public string fenladex_eol_projectplanning_status
        {
            get
            {
                return EmbeddedStringReader.ReadString(160975);
            }
        }
        /// <summary>
        /// The plural fenladex_eol_projects key passes 161052. The fenladex_eol_projects_ field
        /// keys start 49 later, at 161101.
        /// </summary>
        public string fenladex_eol_projects
        {
            get
            {
                return EmbeddedStringReader.ReadString(161052);
            }
        }
        public string fenladex_eol_projects_account
        {
            get
            {
                return EmbeddedStringReader.ReadString(161101);
            }
        }
        public string fenladex_eol_projects_alert_time
        {
            get
            {
                return EmbeddedStringReader.ReadString(161166);
            }
        }
        public string fenladex_eol_projects_block_entry
        {
            get
            {
                return EmbeddedStringReader.ReadString(161237);
            }
        }
        public string fenladex_eol_projects_block_rebilling
        {
            get
            {
                return EmbeddedStringReader.ReadString(161310);
            }
        }
        public string fenladex_eol_projects_budgeted_amount
        {
            get
            {
                return EmbeddedStringReader.ReadString(161391);
            }
        }
        public string fenladex_eol_projects_budgeted_costs
        {
            get
            {
                return EmbeddedStringReader.ReadString(161472);
            }
        }
        public string fenladex_eol_projects_budgeted_revenue
        {
            get
            {
                return EmbeddedStringReader.ReadString(161551);
            }
        }
        public string fenladex_eol_projects_budgeted_time
        {
            get
            {
                return EmbeddedStringReader.ReadString(161634);
            }
        }
        /// <summary>
        /// The projects code key passes 161711, 77 above the budgeted time key's 161634. The
        /// ascending order holds across the budget keys that come before it.
        /// </summary>
        public string fenladex_eol_projects_code
        {
            get
            {
                return EmbeddedStringReader.ReadString(161711);
            }
        }
        public string fenladex_eol_projects_customer_ponumber
        {
            get
            {
                return EmbeddedStringReader.ReadString(161770);
            }
        }
        public string fenladex_eol_projects_description
        {
            get
            {
                return EmbeddedStringReader.ReadString(161855);
            }
        }
        public string fenladex_eol_projects_employees
        {
            get
            {
                return EmbeddedStringReader.ReadString(161928);
            }
        }
        public string fenladex_eol_projects_end_date
        {
            get
            {
                return EmbeddedStringReader.ReadString(161997);
            }
        }
        public string fenladex_eol_projects_fixed_price_item
        {
            get
            {
                return EmbeddedStringReader.ReadString(162064);
            }
        }
        /// <summary>
        /// The items key passes 162147, and the final property follows 61 later.
        /// </summary>
        public string fenladex_eol_projects_items
        {
            get
            {
                return EmbeddedStringReader.ReadString(162147);
            }
        }
        /// <summary>
        /// Closes this part with 162208, the largest argument here. A property added below it would
        /// keep the ascending order only if it passed a larger integer.
        /// </summary>
        public string fenladex_eol_projects_markup_percentage
        {
            get
            {
                return EmbeddedStringReader.ReadString(162208);
            }
        }
    }
}
