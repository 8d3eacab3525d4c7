/*
 * Exposes read-only string properties on the Translations class, one for each key named in a
 * property's summary, across these groups: operation resources, operations, opportunities and
 * their stages, payment conditions, payroll components and groups, payroll entries, general ledger
 * links, payroll periods and years, production areas, projects and project planning. Every getter
 * takes the same two steps. It reads a string from Accessors.EmbeddedStringReader at a fixed
 * integer position, then passes that string to GetTranslation and returns the result. Nothing here
 * keeps state, so every access repeats both calls. The literals rise strictly in property order,
 * from 148556 to 160422.
 */
using System;
using Draritix.Data;

namespace Draritix.Producer.Data
{
  /// <summary>
  /// Wrapper with easy access to translations.
  /// </summary>
  public partial class Translations : TranslationsBase
  {
    /// <summary>
    /// fenladex_eol_operationresources.id
    /// </summary>
    public String fenladex_eol_operationresources_id {
      // Each accessor here is get-only, so these values can be read but never assigned. Each
      // property name is the key from its summary with the dot turned into an underscore, for
      // example operationresources.id becoming operationresources_id.
      get {
        // C# evaluates ReadString(148556) before GetTranslation is entered. If the reader throws,
        // the exception leaves this getter and GetTranslation is never called. The same order
        // holds for every getter below.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(148556));
      }
    }
    
    /// <summary>
    /// fenladex_eol_operationresources.is_active
    /// </summary>
    public String fenladex_eol_operationresources_is_active {
      get {
        // Nothing guards or replaces the result between or after the two calls. Whatever
        // GetTranslation returns for the string read at 148631 goes back to the caller unchanged,
        // and this getter adds no null or empty handling of its own.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(148631));
      }
    }
    
    /// <summary>
    /// fenladex_eol_operationresources.is_primary
    /// </summary>
    public String fenladex_eol_operationresources_is_primary {
      get {
        // Only the integer literal decides what is read. Neither the property name nor the summary
        // text is used at runtime, so renaming a property changes its callers but not the string
        // it returns.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(148720));
      }
    }
    
    /// <summary>
    /// fenladex_eol_operationresources.operation
    /// </summary>
    public String fenladex_eol_operationresources_operation {
      get {
        // The value is recomputed on every access because nothing here stores a result. A caller
        // that needs the same text many times, for example inside a loop, can keep it in a local
        // instead of repeating the read and the lookup.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(148811));
      }
    }
    
    /// <summary>
    /// fenladex_eol_operationresources.type
    /// </summary>
    public String fenladex_eol_operationresources_type {
      get {
        // All literals here are distinct and rise in property order. Moving property blocks around
        // changes nothing at runtime, because each getter carries its own literal. Editing a
        // literal is the only way to change what a getter looks up.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(148900));
      }
    }
    
    /// <summary>
    /// fenladex_eol_operations
    /// </summary>
    public String fenladex_eol_operations {
      get {
        // fenladex_eol_operations is a table-level key with no column part, read at 148979. The
        // operations column keys that follow (code, description, id, status) each have their own
        // literal, so the table label and each column label are fetched separately.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(148979));
      }
    }
    
    /// <summary>
    /// fenladex_eol_operations.code
    /// </summary>
    public String fenladex_eol_operations_code {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(149032));
      }
    }
    
    /// <summary>
    /// fenladex_eol_operations.description
    /// </summary>
    public String fenladex_eol_operations_description {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(149095));
      }
    }
    
    /// <summary>
    /// fenladex_eol_operations.id
    /// </summary>
    public String fenladex_eol_operations_id {
      get {
        // The operations id key at 149172 is a different key from the operationresources id key at
        // 148556. The two id properties can therefore return different text even though their
        // column part matches.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(149172));
      }
    }
    
    /// <summary>
    /// fenladex_eol_operations.status
    /// </summary>
    public String fenladex_eol_operations_status {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(149231));
      }
    }
    
    /// <summary>
    /// fenladex_eol_opportunities
    /// </summary>
    public String fenladex_eol_opportunities {
      get {
        // fenladex_eol_opportunities is the table-level key for the opportunities group. Its
        // fifteen column getters, from account to sales_type, follow in alphabetical order of
        // their column part.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(149298));
      }
    }
    
    /// <summary>
    /// fenladex_eol_opportunities.account
    /// </summary>
    public String fenladex_eol_opportunities_account {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(149357));
      }
    }
    
    /// <summary>
    /// fenladex_eol_opportunities.action_date
    /// </summary>
    public String fenladex_eol_opportunities_action_date {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(149432));
      }
    }
    
    /// <summary>
    /// fenladex_eol_opportunities.amount
    /// </summary>
    public String fenladex_eol_opportunities_amount {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(149515));
      }
    }
    
    /// <summary>
    /// fenladex_eol_opportunities.close_date
    /// </summary>
    public String fenladex_eol_opportunities_close_date {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(149588));
      }
    }
    
    /// <summary>
    /// fenladex_eol_opportunities.lead_source
    /// </summary>
    public String fenladex_eol_opportunities_lead_source {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(149669));
      }
    }
    
    /// <summary>
    /// fenladex_eol_opportunities.name
    /// </summary>
    public String fenladex_eol_opportunities_name {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(149752));
      }
    }
    
    /// <summary>
    /// fenladex_eol_opportunities.next_action
    /// </summary>
    public String fenladex_eol_opportunities_next_action {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(149821));
      }
    }
    
    /// <summary>
    /// fenladex_eol_opportunities.notes
    /// </summary>
    public String fenladex_eol_opportunities_notes {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(149904));
      }
    }
    
    /// <summary>
    /// fenladex_eol_opportunities.number
    /// </summary>
    public String fenladex_eol_opportunities_number {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(149975));
      }
    }
    
    /// <summary>
    /// fenladex_eol_opportunities.opportunity_stage
    /// </summary>
    public String fenladex_eol_opportunities_opportunity_stage {
      get {
        // The opportunities.opportunity_stage key read at 150048 differs from
        // fenladex_eol_opportunity.stage further down at 150591, so the two properties may yield
        // different text.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(150048));
      }
    }
    
    /// <summary>
    /// fenladex_eol_opportunities.owner
    /// </summary>
    public String fenladex_eol_opportunities_owner {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(150143));
      }
    }
    
    /// <summary>
    /// fenladex_eol_opportunities.probability
    /// </summary>
    public String fenladex_eol_opportunities_probability {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(150214));
      }
    }
    
    /// <summary>
    /// fenladex_eol_opportunities.project
    /// </summary>
    public String fenladex_eol_opportunities_project {
      get {
        // The opportunities.project key is read at 150297, apart from the table-level
        // fenladex_eol_project key at 159903. Changing one literal leaves the other property
        // untouched.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(150297));
      }
    }
    
    /// <summary>
    /// fenladex_eol_opportunities.reason_code
    /// </summary>
    public String fenladex_eol_opportunities_reason_code {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(150372));
      }
    }
    
    /// <summary>
    /// fenladex_eol_opportunities.sales_type
    /// </summary>
    public String fenladex_eol_opportunities_sales_type {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(150455));
      }
    }
    
    /// <summary>
    /// fenladex_eol_opportunity
    /// </summary>
    public String fenladex_eol_opportunity {
      get {
        // fenladex_eol_opportunity (singular) and fenladex_eol_opportunities (plural, at 149298)
        // are separate keys with separate literals. Callers must pick the property whose spelling
        // matches the key they want.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(150536));
      }
    }
    
    /// <summary>
    /// fenladex_eol_opportunity.stage
    /// </summary>
    public String fenladex_eol_opportunity_stage {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(150591));
      }
    }
    
    /// <summary>
    /// fenladex_eol_opportunity_stages
    /// </summary>
    public String fenladex_eol_opportunity_stages {
      get {
        // Two stage key spellings sit next to each other: fenladex_eol_opportunity_stages here,
        // with an underscore, and fenladex_eol_opportunitystages for the columns below. Property
        // names copy each spelling exactly, so callers must use them as written.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(150658));
      }
    }
    
    /// <summary>
    /// fenladex_eol_opportunitystages.active
    /// </summary>
    public String fenladex_eol_opportunitystages_active {
      get {
        // The opportunitystages columns run active, code, description, notes, opportunity_status,
        // probability, sort_order. Its probability key at 151160 is separate from the
        // opportunities probability key at 150214.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(150727));
      }
    }
    
    /// <summary>
    /// fenladex_eol_opportunitystages.code
    /// </summary>
    public String fenladex_eol_opportunitystages_code {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(150808));
      }
    }
    
    /// <summary>
    /// fenladex_eol_opportunitystages.description
    /// </summary>
    public String fenladex_eol_opportunitystages_description {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(150885));
      }
    }
    
    /// <summary>
    /// fenladex_eol_opportunitystages.notes
    /// </summary>
    public String fenladex_eol_opportunitystages_notes {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(150976));
      }
    }
    
    /// <summary>
    /// fenladex_eol_opportunitystages.opportunity_status
    /// </summary>
    public String fenladex_eol_opportunitystages_opportunity_status {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(151055));
      }
    }
    
    /// <summary>
    /// fenladex_eol_opportunitystages.probability
    /// </summary>
    public String fenladex_eol_opportunitystages_probability {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(151160));
      }
    }
    
    /// <summary>
    /// fenladex_eol_opportunitystages.sort_order
    /// </summary>
    public String fenladex_eol_opportunitystages_sort_order {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(151251));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payment_condition
    /// </summary>
    public String fenladex_eol_payment_condition {
      get {
        // The payment condition keys come as a singular and plural pair at 151340 and 151407.
        // Neither has column keys here.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(151340));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payment_conditions
    /// </summary>
    public String fenladex_eol_payment_conditions {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(151407));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payroll_component
    /// </summary>
    public String fenladex_eol_payroll_component {
      get {
        // Three table-level keys follow: payroll_component, payroll_component_group and
        // payroll_component_groups, at 151476, 151543 and 151622. The group columns below use the
        // joined prefix payrollcomponentgroups instead.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(151476));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payroll_component_group
    /// </summary>
    public String fenladex_eol_payroll_component_group {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(151543));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payroll_component_groups
    /// </summary>
    public String fenladex_eol_payroll_component_groups {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(151622));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponentgroups.agency_subtype
    /// </summary>
    public String fenladex_eol_payrollcomponentgroups_agency_subtype {
      get {
        // The group column agency_subtype has no underscore inside subtype, while the components
        // column at 153578 is agency_sub_type. Each property name follows its own key, so one name
        // cannot be built from the other by pattern.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(151703));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponentgroups.agency_type
    /// </summary>
    public String fenladex_eol_payrollcomponentgroups_agency_type {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(151810));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponentgroups.code
    /// </summary>
    public String fenladex_eol_payrollcomponentgroups_code {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(151911));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponentgroups.description
    /// </summary>
    public String fenladex_eol_payrollcomponentgroups_description {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(151998));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponentgroups.end_date
    /// </summary>
    public String fenladex_eol_payrollcomponentgroups_end_date {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(152099));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponentgroups.external_code1
    /// </summary>
    public String fenladex_eol_payrollcomponentgroups_external_code1 {
      get {
        // external_code1 through external_code5 are five separate properties with literals from
        // 152194 to 152622. There is no indexed accessor, so code that loops over them must name
        // each property, and a sixth code would need its own property and literal.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(152194));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponentgroups.external_code2
    /// </summary>
    public String fenladex_eol_payrollcomponentgroups_external_code2 {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(152301));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponentgroups.external_code3
    /// </summary>
    public String fenladex_eol_payrollcomponentgroups_external_code3 {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(152408));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponentgroups.external_code4
    /// </summary>
    public String fenladex_eol_payrollcomponentgroups_external_code4 {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(152515));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponentgroups.external_code5
    /// </summary>
    public String fenladex_eol_payrollcomponentgroups_external_code5 {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(152622));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponentgroups.hours_week
    /// </summary>
    public String fenladex_eol_payrollcomponentgroups_hours_week {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(152729));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponentgroups.hyperlink
    /// </summary>
    public String fenladex_eol_payrollcomponentgroups_hyperlink {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(152828));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponentgroups.notes
    /// </summary>
    public String fenladex_eol_payrollcomponentgroups_notes {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(152925));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponentgroups.parent_group
    /// </summary>
    public String fenladex_eol_payrollcomponentgroups_parent_group {
      get {
        // parent_group at 153014 belongs to the group keys. The components set has its own
        // parent_component key at 155407, so the two parent labels are fetched independently.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(153014));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponentgroups.reason_modified
    /// </summary>
    public String fenladex_eol_payrollcomponentgroups_reason_modified {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(153117));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponentgroups.start_date
    /// </summary>
    public String fenladex_eol_payrollcomponentgroups_start_date {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(153226));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponentgroups.status
    /// </summary>
    public String fenladex_eol_payrollcomponentgroups_status {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(153325));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponentgroups.version
    /// </summary>
    public String fenladex_eol_payrollcomponentgroups_version {
      get {
        // version and status exist in both the group set (153416 and 153325) and the components
        // set (156732 and 156489). Each has its own literal, so they can differ.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(153416));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payroll_components
    /// </summary>
    public String fenladex_eol_payroll_components {
      get {
        // fenladex_eol_payroll_components is the table-level key for the largest column set here.
        // Thirty-three payrollcomponents getters, from agency_sub_type through version, follow it
        // under the joined prefix.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(153509));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.agency_sub_type
    /// </summary>
    public String fenladex_eol_payrollcomponents_agency_sub_type {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(153578));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.agency_type
    /// </summary>
    public String fenladex_eol_payrollcomponents_agency_type {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(153677));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.calculate
    /// </summary>
    public String fenladex_eol_payrollcomponents_calculate {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(153768));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.calculation_method
    /// </summary>
    public String fenladex_eol_payrollcomponents_calculation_method {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(153855));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.changes_annually
    /// </summary>
    public String fenladex_eol_payrollcomponents_changes_annually {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(153960));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.classification1
    /// </summary>
    public String fenladex_eol_payrollcomponents_classification1 {
      get {
        // classification1 through classification6 are six independent properties. As with the
        // external codes, there is no indexed form, so a loop over them must list each name.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(154061));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.classification2
    /// </summary>
    public String fenladex_eol_payrollcomponents_classification2 {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(154160));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.classification3
    /// </summary>
    public String fenladex_eol_payrollcomponents_classification3 {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(154259));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.classification4
    /// </summary>
    public String fenladex_eol_payrollcomponents_classification4 {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(154358));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.classification5
    /// </summary>
    public String fenladex_eol_payrollcomponents_classification5 {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(154457));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.classification6
    /// </summary>
    public String fenladex_eol_payrollcomponents_classification6 {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(154556));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.code
    /// </summary>
    public String fenladex_eol_payrollcomponents_code {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(154655));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.description
    /// </summary>
    public String fenladex_eol_payrollcomponents_description {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(154732));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.editable_by_employee
    /// </summary>
    public String fenladex_eol_payrollcomponents_editable_by_employee {
      get {
        // The three editable_by keys (employee, employer, transaction) are separate lookups at
        // 154823, 154932 and 155041.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(154823));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.editable_by_employer
    /// </summary>
    public String fenladex_eol_payrollcomponents_editable_by_employer {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(154932));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.editable_by_transaction
    /// </summary>
    public String fenladex_eol_payrollcomponents_editable_by_transaction {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(155041));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.end_date
    /// </summary>
    public String fenladex_eol_payrollcomponents_end_date {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(155156));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.hyperlink
    /// </summary>
    public String fenladex_eol_payrollcomponents_hyperlink {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(155241));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.notes
    /// </summary>
    public String fenladex_eol_payrollcomponents_notes {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(155328));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.parent_component
    /// </summary>
    public String fenladex_eol_payrollcomponents_parent_component {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(155407));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.payroll_component_criteria
    /// </summary>
    public String fenladex_eol_payrollcomponents_payroll_component_criteria {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(155508));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.payroll_component_group
    /// </summary>
    public String fenladex_eol_payrollcomponents_payroll_component_group {
      get {
        // payroll_component_group here is a column of payrollcomponents. It is a different key
        // from the table-level fenladex_eol_payroll_component_group at 151543, and the two
        // properties are read separately.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(155629));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.payroll_component_inputs
    /// </summary>
    public String fenladex_eol_payrollcomponents_payroll_component_inputs {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(155744));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.payroll_component_outputs
    /// </summary>
    public String fenladex_eol_payrollcomponents_payroll_component_outputs {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(155861));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.payroll_subtotal_links
    /// </summary>
    public String fenladex_eol_payrollcomponents_payroll_subtotal_links {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(155980));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.payroll_transaction_type
    /// </summary>
    public String fenladex_eol_payrollcomponents_payroll_transaction_type {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(156093));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.reason_modified
    /// </summary>
    public String fenladex_eol_payrollcomponents_reason_modified {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(156210));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.search_code
    /// </summary>
    public String fenladex_eol_payrollcomponents_search_code {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(156309));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.start_date
    /// </summary>
    public String fenladex_eol_payrollcomponents_start_date {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(156400));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.status
    /// </summary>
    public String fenladex_eol_payrollcomponents_status {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(156489));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.template
    /// </summary>
    public String fenladex_eol_payrollcomponents_template {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(156570));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.type
    /// </summary>
    public String fenladex_eol_payrollcomponents_type {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(156655));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollcomponents.version
    /// </summary>
    public String fenladex_eol_payrollcomponents_version {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(156732));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollentries
    /// </summary>
    public String fenladex_eol_payrollentries {
      get {
        // fenladex_eol_payrollentries is the plural table-level key at 156815. Its singular,
        // fenladex_eol_payrollentry, comes after the column keys at 157706, so here the pair is
        // not adjacent as it is for payment conditions.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(156815));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollentries.code
    /// </summary>
    public String fenladex_eol_payrollentries_code {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(156876));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollentries.description
    /// </summary>
    public String fenladex_eol_payrollentries_description {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(156947));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollentries.employee_hid
    /// </summary>
    public String fenladex_eol_payrollentries_employee_hid {
      get {
        // employee_hid is used as it stands. Like every other column here, the property reads its
        // literal 157032 and returns what GetTranslation gives for it.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(157032));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollentries.entry_field_type
    /// </summary>
    public String fenladex_eol_payrollentries_entry_field_type {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(157119));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollentries.notes
    /// </summary>
    public String fenladex_eol_payrollentries_notes {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(157214));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollentries.payroll_component
    /// </summary>
    public String fenladex_eol_payrollentries_payroll_component {
      get {
        // The entries columns payroll_component, payroll_period and payroll_year are keys of their
        // own. They are distinct from the table-level payroll_component, payroll_period and
        // payrollyear keys elsewhere here.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(157287));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollentries.payroll_period
    /// </summary>
    public String fenladex_eol_payrollentries_payroll_period {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(157384));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollentries.payroll_year
    /// </summary>
    public String fenladex_eol_payrollentries_payroll_year {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(157475));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollentries.type
    /// </summary>
    public String fenladex_eol_payrollentries_type {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(157562));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollentries.value
    /// </summary>
    public String fenladex_eol_payrollentries_value {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(157633));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollentry
    /// </summary>
    public String fenladex_eol_payrollentry {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(157706));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payroll_general_ledger_link
    /// </summary>
    public String fenladex_eol_payroll_general_ledger_link {
      get {
        // The general ledger link keys come as singular and plural at 157763 and 157850. Their
        // columns use the shorter prefix payrollgllinks.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(157763));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payroll_general_ledger_links
    /// </summary>
    public String fenladex_eol_payroll_general_ledger_links {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(157850));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollgllinks.glaccount
    /// </summary>
    public String fenladex_eol_payrollgllinks_glaccount {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(157939));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollgllinks.glclassification
    /// </summary>
    public String fenladex_eol_payrollgllinks_glclassification {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(158020));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollgllinks.offset_glaccount
    /// </summary>
    public String fenladex_eol_payrollgllinks_offset_glaccount {
      get {
        // glaccount at 157939 and offset_glaccount at 158115 are separate keys, so changing the
        // text behind one has no effect on the other.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(158115));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollgllinks.payroll_component
    /// </summary>
    public String fenladex_eol_payrollgllinks_payroll_component {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(158210));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollgllinks.sequence_number
    /// </summary>
    public String fenladex_eol_payrollgllinks_sequence_number {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(158307));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payroll_period
    /// </summary>
    public String fenladex_eol_payroll_period {
      get {
        // payroll_period and payroll_periods at 158400 and 158461 have no column keys here. The
        // payrollyears.payroll_period column at 158784 is a distinct key.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(158400));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payroll_periods
    /// </summary>
    public String fenladex_eol_payroll_periods {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(158461));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollyear
    /// </summary>
    public String fenladex_eol_payrollyear {
      get {
        // The singular payrollyear and plural payrollyears keys are followed by four payrollyears
        // columns: frequency, number, payroll_period and year_changes.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(158524));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollyears
    /// </summary>
    public String fenladex_eol_payrollyears {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(158579));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollyears.frequency
    /// </summary>
    public String fenladex_eol_payrollyears_frequency {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(158636));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollyears.number
    /// </summary>
    public String fenladex_eol_payrollyears_number {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(158713));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollyears.payroll_period
    /// </summary>
    public String fenladex_eol_payrollyears_payroll_period {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(158784));
      }
    }
    
    /// <summary>
    /// fenladex_eol_payrollyears.year_changes
    /// </summary>
    public String fenladex_eol_payrollyears_year_changes {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(158871));
      }
    }
    
    /// <summary>
    /// fenladex_eol_productionarea
    /// </summary>
    public String fenladex_eol_productionarea {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(158954));
      }
    }
    
    /// <summary>
    /// fenladex_eol_productionareas
    /// </summary>
    public String fenladex_eol_productionareas {
      get {
        // fenladex_eol_productionareas is the table-level key for nine columns, from code to id.
        // Its singular, productionarea, sits just before it at 158954.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(159015));
      }
    }
    
    /// <summary>
    /// fenladex_eol_productionareas.code
    /// </summary>
    public String fenladex_eol_productionareas_code {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(159078));
      }
    }
    
    /// <summary>
    /// fenladex_eol_productionareas.costcenter
    /// </summary>
    public String fenladex_eol_productionareas_costcenter {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(159151));
      }
    }
    
    /// <summary>
    /// fenladex_eol_productionareas.costunit
    /// </summary>
    public String fenladex_eol_productionareas_costunit {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(159236));
      }
    }
    
    /// <summary>
    /// fenladex_eol_productionareas.description
    /// </summary>
    public String fenladex_eol_productionareas_description {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(159317));
      }
    }
    
    /// <summary>
    /// fenladex_eol_productionareas.glgeneral_burden_applied
    /// </summary>
    public String fenladex_eol_productionareas_glgeneral_burden_applied {
      get {
        // The four gl…applied keys (general burden, labor, labor burden, machine burden) are
        // separate lookups at 159404, 159517, 159612 and 159721.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(159404));
      }
    }
    
    /// <summary>
    /// fenladex_eol_productionareas.gllabor_applied
    /// </summary>
    public String fenladex_eol_productionareas_gllabor_applied {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(159517));
      }
    }
    
    /// <summary>
    /// fenladex_eol_productionareas.gllabor_burden_applied
    /// </summary>
    public String fenladex_eol_productionareas_gllabor_burden_applied {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(159612));
      }
    }
    
    /// <summary>
    /// fenladex_eol_productionareas.glmachine_burden_applied
    /// </summary>
    public String fenladex_eol_productionareas_glmachine_burden_applied {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(159721));
      }
    }
    
    /// <summary>
    /// fenladex_eol_productionareas.id
    /// </summary>
    public String fenladex_eol_productionareas_id {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(159834));
      }
    }
    
    /// <summary>
    /// fenladex_eol_project
    /// </summary>
    public String fenladex_eol_project {
      get {
        // fenladex_eol_project at 159903 has no column keys here. The projectplanning keys that
        // follow begin with their own table-level key at 159950.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(159903));
      }
    }
    
    /// <summary>
    /// fenladex_eol_projectplanning
    /// </summary>
    public String fenladex_eol_projectplanning {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(159950));
      }
    }
    
    /// <summary>
    /// fenladex_eol_projectplanning.account
    /// </summary>
    public String fenladex_eol_projectplanning_account {
      get {
        // The projectplanning columns are account, activity, description, employee, end_date and
        // id, each read at its own rising literal from 160013.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(160013));
      }
    }
    
    /// <summary>
    /// fenladex_eol_projectplanning.activity
    /// </summary>
    public String fenladex_eol_projectplanning_activity {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(160092));
      }
    }
    
    /// <summary>
    /// fenladex_eol_projectplanning.description
    /// </summary>
    public String fenladex_eol_projectplanning_description {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(160173));
      }
    }
    
    /// <summary>
    /// fenladex_eol_projectplanning.employee
    /// </summary>
    public String fenladex_eol_projectplanning_employee {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(160260));
      }
    }
    
    /// <summary>
    /// fenladex_eol_projectplanning.end_date
    /// </summary>
    public String fenladex_eol_projectplanning_end_date {
      get {
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(160341));
      }
    }
    
    /// <summary>
    /// fenladex_eol_projectplanning.id
    /// </summary>
    public String fenladex_eol_projectplanning_id {
      get {
        // This last getter carries the highest literal, 160422. Nothing in the code enforces the
        // rising order, so a property added here only keeps that pattern if its literal is chosen
        // to fit.
        return GetTranslation(Accessors.EmbeddedStringReader.ReadString(160422));
      }
    }
  }
}
