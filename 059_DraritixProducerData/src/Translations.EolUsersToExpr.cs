/*
 * Provides read-only string properties on Translations, and every one of them gets its text in the
 * same two steps. First, EmbeddedStringReader.ReadString is called with a fixed integer literal.
 * Second, the string it returns is passed to GetTranslation, and the getter returns that call's
 * result unchanged. No fields are declared here, so nothing is cached and each read repeats both
 * calls. The properties share no state and need no call order, and the integer literals rise
 * strictly from the first property to the last.
 */
namespace Draritix.Producer.Data
{
	using Accessors;
	using Draritix.Data;

	/// <summary>
	/// Vertalingen.
	/// </summary>
	public partial class Translations : TranslationsBase
	{

/// <summary>
/// Reading this property passes 182225 to ReadString and hands the returned string to
/// GetTranslation. The property name itself plays no part in that lookup, so renaming it leaves the
/// text the same but breaks any caller that uses the old name.
/// </summary>
public string fenladex_eol_users_gender
{
  get
  {
    // Because the calls are nested, ReadString always runs first. If it throws, the exception
    // leaves the getter before GetTranslation is ever called.
    return GetTranslation(EmbeddedStringReader.ReadString(182225));
  }
}

/// <summary>
/// There is no setter, so callers can only read this value. To change the text it yields, the
/// string read for 182282 or the behaviour of GetTranslation must change, not this property.
/// </summary>
public string fenladex_eol_users_id
{
  get
  {
    // Traced: the getter calls ReadString(182282), passes that result straight to GetTranslation,
    // and returns whatever GetTranslation returns, with no trimming or formatting in between.
    return GetTranslation(EmbeddedStringReader.ReadString(182282));
  }
}

public string fenladex_eol_users_nick_name
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(182331));
  }
}

public string fenladex_eol_users_start_date
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(182394));
  }
}

/// <summary>
/// Each property in this file has its own integer. If a copied property kept 182459, it would
/// return exactly the same text as this one.
/// </summary>
public string fenladex_eol_users_user_administrations
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(182459));
  }
}

public string fenladex_eol_users_username
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(182544));
  }
}

/// <summary>
/// Nothing here is stored, so reading fenladex_eol_users_user_types twice in a row makes two
/// ReadString calls and two GetTranslation calls. A caller that needs the value repeatedly can hold
/// it in a local variable.
/// </summary>
public string fenladex_eol_users_user_types
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(182605));
  }
}

/// <summary>
/// The singular fenladex_eol_usertype and the plural fenladex_eol_usertypes below use different
/// literals, 182670 and 182719. Their texts are therefore read independently, and a change to one
/// does not carry over to the other.
/// </summary>
public string fenladex_eol_usertype
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(182670));
  }
}

public string fenladex_eol_usertypes
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(182719));
  }
}

public string fenladex_eol_usertypes_code
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(182770));
  }
}

public string fenladex_eol_usertypes_description
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(182831));
  }
}

/// <summary>
/// This follows the same singular-and-plural pairing as the user-type properties. Here 182906
/// serves the single form and 182957 serves fenladex_eol_warehouses.
/// </summary>
public string fenladex_eol_warehouse
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(182906));
  }
}

public string fenladex_eol_warehouses
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(182957));
  }
}

/// <summary>
/// The three address-line properties differ only in the suffix of their names and in their
/// literals, 183010, 183091 and 183172. Swapping two of these literals would swap the texts the
/// lines return without any compile error.
/// </summary>
public string fenladex_eol_warehouses_address_line1
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(183010));
  }
}

public string fenladex_eol_warehouses_address_line2
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(183091));
  }
}

public string fenladex_eol_warehouses_address_line3
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(183172));
  }
}

public string fenladex_eol_warehouses_city
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(183253));
  }
}

public string fenladex_eol_warehouses_code
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(183316));
  }
}

public string fenladex_eol_warehouses_country
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(183379));
  }
}

/// <summary>
/// The getter adds no fallback of its own. Whatever GetTranslation returns for the string read from
/// 183448 is exactly what the caller receives.
/// </summary>
public string fenladex_eol_warehouses_description
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(183448));
  }
}

public string fenladex_eol_warehouses_email
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(183525));
  }
}

public string fenladex_eol_warehouses_fax
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(183590));
  }
}

public string fenladex_eol_warehouses_main
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(183651));
  }
}

public string fenladex_eol_warehouses_manager
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(183714));
  }
}

public string fenladex_eol_warehouses_phone
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(183783));
  }
}

public string fenladex_eol_warehouses_phone_ext
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(183848));
  }
}

public string fenladex_eol_warehouses_postcode
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(183921));
  }
}

public string fenladex_eol_warehouses_state
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(183992));
  }
}

/// <summary>
/// fenladex_eol_warehouses_storage_locations and fenladex_eol_warehouses_use_storage_locations have
/// similar names but separate literals, 184057 and 184146, so each one resolves to its own text.
/// </summary>
public string fenladex_eol_warehouses_storage_locations
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(184057));
  }
}

public string fenladex_eol_warehouses_use_storage_locations
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(184146));
  }
}

public string fenladex_eol_warehouses_warehouse_items
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(184243));
  }
}

/// <summary>
/// The literals keep rising through the file, from 182225 at the top to 192064 at the end. When
/// adding a property, give it a value that no other property in the class uses.
/// </summary>
public string fenladex_eol_warehousetransfer
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(184328));
  }
}

public string fenladex_eol_warehousetransfers
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(184395));
  }
}

public string fenladex_eol_warehousetransfers_description
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(184464));
  }
}

public string fenladex_eol_warehousetransfers_entry_date
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(184557));
  }
}

/// <summary>
/// Like every getter here, this one takes no arguments. Any date or other value that the returned
/// text may refer to has to be supplied by the caller after reading it.
/// </summary>
public string fenladex_eol_warehousetransfers_planned_transfer_date
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(184648));
  }
}

public string fenladex_eol_warehousetransfers_remark
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(184761));
  }
}

public string fenladex_eol_warehousetransfers_status
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(184844));
  }
}

public string fenladex_eol_warehousetransfers_transfer_number
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(184927));
  }
}

public string fenladex_eol_warehousetransfers_warehouse_from
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(185028));
  }
}

public string fenladex_eol_warehousetransfers_warehouse_to
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(185127));
  }
}

/// <summary>
/// The long property name has no effect on the call. Only 185222 reaches ReadString, and only the
/// string read for it reaches GetTranslation.
/// </summary>
public string fenladex_eol_warehousetransfers_warehouse_transfer_line
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(185222));
  }
}

/// <summary>
/// fenladex_eol_wbstemplate and fenladex_eol_wbstemplates form another singular-and-plural pair,
/// with literals 185339 and 185394 looked up separately.
/// </summary>
public string fenladex_eol_wbstemplate
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(185339));
  }
}

public string fenladex_eol_wbstemplates
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(185394));
  }
}

public string fenladex_eol_wbstemplates_code
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(185451));
  }
}

public string fenladex_eol_wbstemplates_description
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(185518));
  }
}

public string fenladex_eol_workbreakdownstructure
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(185599));
  }
}

public string fenladex_eol_workbreakdownstructures
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(185676));
  }
}

public string fenladex_eol_workbreakdownstructures_project
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(185755));
  }
}

/// <summary>
/// The workcenter properties from here to fenladex_eol_workcenters_type use the same two-call
/// pattern. None of them reads another property, so they can be accessed in any order.
/// </summary>
public string fenladex_eol_workcenter
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(185850));
  }
}

public string fenladex_eol_workcenters
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(185903));
  }
}

public string fenladex_eol_workcenters_code
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(185958));
  }
}

public string fenladex_eol_workcenters_costcenter
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(186023));
  }
}

public string fenladex_eol_workcenters_costunit
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(186100));
  }
}

public string fenladex_eol_workcenters_description
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(186173));
  }
}

/// <summary>
/// The getter returns text only. Although the name mentions a rate, no number is computed or parsed
/// here, and the result is the string that GetTranslation returns for the string read at 186252.
/// </summary>
public string fenladex_eol_workcenters_general_burden_rate
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(186252));
  }
}

public string fenladex_eol_workcenters_id
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(186347));
  }
}

/// <summary>
/// Here too a string, not a bool, is returned, even though the name reads like a flag. The value is
/// the GetTranslation result for the string read at 186408.
/// </summary>
public string fenladex_eol_workcenters_is_labor_burden_percent
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(186408));
  }
}

public string fenladex_eol_workcenters_labor_burden_rate
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(186511));
  }
}

public string fenladex_eol_workcenters_machine_burden_rate
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(186602));
  }
}

public string fenladex_eol_workcenters_production_area
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(186697));
  }
}

public string fenladex_eol_workcenters_run_labor_rate
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(186784));
  }
}

public string fenladex_eol_workcenters_sell_rate
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(186869));
  }
}

public string fenladex_eol_workcenters_setup_labor_rate
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(186944));
  }
}

public string fenladex_eol_workcenters_status
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(187033));
  }
}

public string fenladex_eol_workcenters_type
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(187102));
  }
}

/// <summary>
/// Short names and long names are handled the same way. This one, fenladex_erd, passes 187167
/// through the same two calls as all the others.
/// </summary>
public string fenladex_erd
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(187167));
  }
}

/// <summary>
/// fenladex_error_can_not_remove_sys and fenladex_error_can_not_remove_system have near-identical
/// names but distinct literals, 187198 and 187271. Callers should pick the intended one by name,
/// because their texts are read separately.
/// </summary>
public string fenladex_error_can_not_remove_sys
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(187198));
  }
}

public string fenladex_error_can_not_remove_system
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(187271));
  }
}

public string fenladex_error_can_not_remove_system_related_user
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(187350));
  }
}

/// <summary>
/// The getter does not evaluate anything. It only returns the text read for 187455 and passed
/// through GetTranslation, so any evaluation and error handling happen wherever this text is used.
/// </summary>
public string fenladex_error_evaluating_expression
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(187455));
  }
}

public string fenladex_error_evaluating_sql_statement
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(187534));
  }
}

public string fenladex_error_evaluating_sql_statement_for_block
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(187619));
  }
}

public string fenladex_error_in_customization_contact_implementation_partner
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(187724));
  }
}

/// <summary>
/// This property returns the text alone. Whether that text is shown, and when, is decided by the
/// code that reads it, not by this getter.
/// </summary>
public string fenladex_error_no_privileges_to_change_data
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(187856));
  }
}

public string fenladex_error_not_connected
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(187949));
  }
}

public string fenladex_error_package
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(188012));
  }
}

/// <summary>
/// No check is made here on any parameter number. The property just returns the GetTranslation
/// result for the string read at 188063.
/// </summary>
public string fenladex_error_parameter_number_not_one_digit
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(188063));
  }
}

/// <summary>
/// The fenladex_error_req group, from this property through fenladex_error_req_txn_number, consists
/// of separate properties with their own literals, from 188160 to 188522. Adding a variant means
/// adding a new property with a new literal.
/// </summary>
public string fenladex_error_req
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(188160));
  }
}

public string fenladex_error_req_table
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(188203));
  }
}

public string fenladex_error_req_table_reference
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(188258));
  }
}

public string fenladex_error_req_txn_addr
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(188333));
  }
}

public string fenladex_error_req_txn_login
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(188394));
  }
}

public string fenladex_error_req_txn_module
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(188457));
  }
}

public string fenladex_error_req_txn_number
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(188522));
  }
}

public string fenladex_error_requested_unknown_action_pre_laden
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(188587));
  }
}

/// <summary>
/// fenladex_errors is separate from the singular-looking error properties around it, and its text
/// comes from 188692.
/// </summary>
public string fenladex_errors
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(188692));
  }
}

public string fenladex_error_styles_cannot_be_loaded_from_location
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(188729));
  }
}

/// <summary>
/// The _continue and _no_continue header properties use 188840 and 188921. Mixing them up at a call
/// site would show the other header text, and the compiler could not catch it.
/// </summary>
public string fenladex_error_window_header_continue
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(188840));
  }
}

public string fenladex_error_window_header_no_continue
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(188921));
  }
}

/// <summary>
/// Language-name properties such as fenladex_esperanto and fenladex_estonian work the same way as
/// the rest: a fixed literal goes to ReadString, and the result goes through GetTranslation.
/// </summary>
public string fenladex_esperanto
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(189008));
  }
}

public string fenladex_estonian
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(189051));
  }
}

public string fenladex_event
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(189092));
  }
}

public string fenladex_event_categories
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(189127));
  }
}

public string fenladex_event_category
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(189184));
  }
}

/// <summary>
/// The event-category properties, from _all through _update, each read their own literal between
/// 189237 and 189499. Nothing in the getters ties them together or orders them.
/// </summary>
public string fenladex_event_category_all
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(189237));
  }
}

public string fenladex_event_category_delete
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(189298));
  }
}

public string fenladex_event_category_insert
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(189365));
  }
}

public string fenladex_event_category_mutate
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(189432));
  }
}

public string fenladex_event_category_update
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(189499));
  }
}

public string fenladex_event_ind
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(189566));
  }
}

public string fenladex_event_invalid_value
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(189609));
  }
}

/// <summary>
/// The getter does not substitute any value for the x in the name. It returns the GetTranslation
/// result as is, and any substitution would be up to the caller.
/// </summary>
public string fenladex_every_x_minutes
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(189672));
  }
}

public string fenladex_every_x_seconds
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(189727));
  }
}

public string fenladex_ewe
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(189782));
  }
}

public string fenladex_exact_online
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(189813));
  }
}

public string fenladex_exact_online_samples
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(189862));
  }
}

/// <summary>
/// fenladex_example and fenladex_examples are separate properties, with 189927 and 190096 read
/// independently.
/// </summary>
public string fenladex_example
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(189927));
  }
}

public string fenladex_example_natural_key
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(189966));
  }
}

public string fenladex_example_none_provided
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(190029));
  }
}

public string fenladex_examples
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(190096));
  }
}

public string fenladex_example_see_table_1_par
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(190137));
  }
}

public string fenladex_excel
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(190208));
  }
}

public string fenladex_excel_2000_2003_workbook
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(190243));
  }
}

public string fenladex_excel_2007_and_later_workbook
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(190316));
  }
}

public string fenladex_executable_location
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(190399));
  }
}

public string fenladex_execute
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(190462));
  }
}

public string fenladex_executing
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(190501));
  }
}

public string fenladex_execution_start
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(190544));
  }
}

public string fenladex_execution_time
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(190599));
  }
}

public string fenladex_exit
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(190652));
  }
}

public string fenladex_explain_plan
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(190685));
  }
}

public string fenladex_explanation
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(190734));
  }
}

/// <summary>
/// fenladex_export and the fenladex_export_to_ properties that follow each read a different
/// literal. Choosing an export target at a call site means choosing the matching property name.
/// </summary>
public string fenladex_export
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(190781));
  }
}

public string fenladex_export_failed
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(190818));
  }
}

public string fenladex_export_format
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(190869));
  }
}

public string fenladex_export_to
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(190920));
  }
}

public string fenladex_export_to_csv
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(190963));
  }
}

public string fenladex_export_to_excel
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(191014));
  }
}

public string fenladex_export_to_image
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(191069));
  }
}

public string fenladex_export_to_pdf
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(191124));
  }
}

public string fenladex_export_to_printer
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(191175));
  }
}

public string fenladex_export_to_sql
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(191234));
  }
}

public string fenladex_export_to_txt
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(191285));
  }
}

public string fenladex_export_to_word
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(191336));
  }
}

public string fenladex_export_to_xml
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(191389));
  }
}

public string fenladex_export_to_xps
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(191440));
  }
}

/// <summary>
/// This is a single property with a single literal, 191491. Even though the name mentions a type,
/// an application and a file, the getter takes no inputs for them.
/// </summary>
public string fenladex_exporttype_of_application_x_saved_to_file
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(191491));
  }
}

public string fenladex_expr_effective_date
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(191598));
  }
}

public string fenladex_expression
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(191661));
  }
}

public string fenladex_expression_point_in_time
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(191706));
  }
}

public string fenladex_expression_sync_back_field
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(191779));
  }
}

/// <summary>
/// The property returns a translated string and runs no query or expression. Its value comes only
/// from ReadString(191856) followed by GetTranslation.
/// </summary>
public string fenladex_expression_to_get_last_identity_assigned
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(191856));
  }
}

public string fenladex_expression_to_get_session_user_identity
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(191961));
  }
}

/// <summary>
/// As the last property in the file, this one has the highest literal, 192064. Like the rest, it
/// calls ReadString and GetTranslation on each read, and its name plays no part in the lookup.
/// </summary>
public string fenladex_expr_get_all_translations
{
  get
  {
    return GetTranslation(EmbeddedStringReader.ReadString(192064));
  }
}
	}
}
