/*
 * Exposes a long run of read-only string properties on the Translations class, each computed on
 * demand by one fixed pipeline. An integer literal goes to
 * Accessors.EmbeddedStringReader.ReadString, whatever that returns is passed straight to
 * GetTranslation, and GetTranslation's result becomes the property value. No property stores
 * anything, so every read repeats both calls and shares no state with the others beyond what those
 * two methods keep themselves. Only the property name and the integer literal differ between
 * members, and the literals rise strictly from 498347 to 512798 in declaration order.
 */
using Draritix.Data;
namespace Draritix.Producer.Data
{
public partial class Translations : Draritix.Data.TranslationsBase {
/// <summary>
/// Every getter keeps the same order: ReadString runs first, and its return value is the only
/// argument GetTranslation receives, so GetTranslation never sees the integer literal itself.
/// Nothing is cached, so reading this property twice makes both calls twice. A caller that reads it
/// in a loop pays for both calls on every pass.
/// </summary>
public string fenladex_ug_taskconstraint_muststarton_displaytext { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(498347)); } }
/// <summary>
/// Neither call is wrapped in any handling, so an exception thrown by ReadString or by
/// GetTranslation passes straight out of the getter to whoever read the property.
/// </summary>
public string fenladex_ug_taskconstraint_startnoearlierthan_displaytext { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(498454)); } }
public string fenladex_ug_taskconstraint_startnolaterthan_displaytext { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(498575)); } }
/// <summary>
/// These three dependencyconflict properties, with literals 498692, 498830 and 498968, are fully
/// independent. No getter here builds its text from another property, so any joining of constraint,
/// dependency and summary texts is left to the caller.
/// </summary>
public string fenladex_ug_taskconstraintviolation_dependencyconflict_constraint { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(498692)); } }
public string fenladex_ug_taskconstraintviolation_dependencyconflict_dependency { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(498830)); } }
public string fenladex_ug_taskconstraintviolation_dependencyconflict_summary { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(498968)); } }
/// <summary>
/// There is no null check between the two calls. If ReadString returns null, that value reaches
/// GetTranslation unchanged, and whatever GetTranslation returns is returned as is, with no
/// fallback text added here.
/// </summary>
public string fenladex_ug_taskconstraintviolation_messageboxtitle { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(499100)); } }
public string fenladex_ug_taskconstraintviolation_startdatetimeconflict { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(499209)); } }
public string fenladex_ug_taskconstraintviolation_startdatetimeprecedesprojectstartdate { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(499330)); } }
public string fenladex_ug_taskconstraintviolation_subtaskconflict { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(499484)); } }
public string fenladex_ug_taskconstraintviolation_summaryconflict { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(499593)); } }
/// <summary>
/// The compiler accepts any int as this argument. Any problem with 499702 as a value for ReadString
/// can only surface at run time, inside ReadString or GetTranslation, when the property is first
/// read.
/// </summary>
public string fenladex_ug_taskdependenciescollection_exception_duplicate { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(499702)); } }
public string fenladex_ug_taskdependenciescollection_exception_parsefailed { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(499825)); } }
/// <summary>
/// The seven taskdependencyexception properties on this and the following lines use literals 499952
/// to 500606. Like every member here, each is an instance property, so a Translations object is
/// needed before any of them can be read.
/// </summary>
public string fenladex_ug_taskdependencyexception_cannotindent { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(499952)); } }
public string fenladex_ug_taskdependencyexception_cannotlinkself { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(500055)); } }
public string fenladex_ug_taskdependencyexception_cannotlinksubtask { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(500162)); } }
public string fenladex_ug_taskdependencyexception_cannotoutdent { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(500275)); } }
public string fenladex_ug_taskdependencyexception_circularreference { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(500380)); } }
public string fenladex_ug_taskdependencyexception_invalidforsummary { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(500493)); } }
public string fenladex_ug_taskdependencyexception_parseerror { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(500606)); } }
/// <summary>
/// Each of the four dependency types has separate _long and _short properties with different
/// literals. For example, finishtofinish uses 500705 for the long form and 500837 for the short
/// one, so the two texts are fetched by separate calls and can be changed independently.
/// </summary>
public string fenladex_ug_taskdependencytype_finishtofinish_displaytext_long { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(500705)); } }
public string fenladex_ug_taskdependencytype_finishtofinish_displaytext_short { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(500837)); } }
public string fenladex_ug_taskdependencytype_finishtostart_displaytext_long { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(500971)); } }
public string fenladex_ug_taskdependencytype_finishtostart_displaytext_short { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(501101)); } }
public string fenladex_ug_taskdependencytype_starttofinish_displaytext_long { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(501233)); } }
public string fenladex_ug_taskdependencytype_starttofinish_displaytext_short { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(501363)); } }
public string fenladex_ug_taskdependencytype_starttostart_displaytext_long { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(501495)); } }
public string fenladex_ug_taskdependencytype_starttostart_displaytext_short { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(501622)); } }
/// <summary>
/// The 41 properties from here through updatefailedtitle all share the fenladex_ug_taskdialog_ name
/// prefix. Apart from their names and their literals, from 501752 to 505092, their bodies are
/// identical.
/// </summary>
public string fenladex_ug_taskdialog_advancedtab { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(501752)); } }
public string fenladex_ug_taskdialog_btncancel { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(501827)); } }
public string fenladex_ug_taskdialog_btnok { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(501898)); } }
public string fenladex_ug_taskdialog_calendarinfonullerror { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(501961)); } }
public string fenladex_ug_taskdialog_errortitle { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(502056)); } }
public string fenladex_ug_taskdialog_generaltab { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(502129)); } }
public string fenladex_ug_taskdialog_invalidownererror { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(502202)); } }
public string fenladex_ug_taskdialog_invalidresourcenameerror { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(502289)); } }
public string fenladex_ug_taskdialog_invalidrownumbererror { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(502390)); } }
public string fenladex_ug_taskdialog_invalidtabkeyerror { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(502485)); } }
/// <summary>
/// The spelling contraint in this name is part of the identifier as declared, and callers must use
/// it exactly. Only the literal 502574 reaches ReadString, so the name has no effect on the text
/// returned.
/// </summary>
public string fenladex_ug_taskdialog_invalidtaskcontraint { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(502574)); } }
public string fenladex_ug_taskdialog_invalidtaskdependencytypeerror { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(502667)); } }
public string fenladex_ug_taskdialog_invalidtasknameerror { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(502780)); } }
public string fenladex_ug_taskdialog_invalidtasknameorrownumber { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(502873)); } }
/// <summary>
/// The three constraint label properties here use literals 502978, 503065 and 503152. They are
/// separate lookups, and no getter links one label's text to another's.
/// </summary>
public string fenladex_ug_taskdialog_lblconstraintdate { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(502978)); } }
public string fenladex_ug_taskdialog_lblconstrainttask { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(503065)); } }
public string fenladex_ug_taskdialog_lblconstrainttype { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(503152)); } }
public string fenladex_ug_taskdialog_lbldates { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(503239)); } }
public string fenladex_ug_taskdialog_lbldeadline { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(503308)); } }
public string fenladex_ug_taskdialog_lblduration { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(503383)); } }
public string fenladex_ug_taskdialog_lblenddate { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(503458)); } }
public string fenladex_ug_taskdialog_lblmilestone { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(503531)); } }
public string fenladex_ug_taskdialog_lblname { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(503608)); } }
public string fenladex_ug_taskdialog_lblnotes { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(503675)); } }
/// <summary>
/// The spelling precentage belongs to the declared name and must be used as written. Renaming the
/// property would change only how callers refer to it, because the name is never passed to either
/// call.
/// </summary>
public string fenladex_ug_taskdialog_lblprecentagecomplete { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(503744)); } }
public string fenladex_ug_taskdialog_lblpredecessors { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(503839)); } }
public string fenladex_ug_taskdialog_lblresources { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(503922)); } }
public string fenladex_ug_taskdialog_lblstartdate { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(503999)); } }
public string fenladex_ug_taskdialog_notestab { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(504076)); } }
public string fenladex_ug_taskdialog_nullownererror { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(504145)); } }
public string fenladex_ug_taskdialog_numericeditordurationmaskdays { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(504226)); } }
public string fenladex_ug_taskdialog_predecessorstab { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(504337)); } }
public string fenladex_ug_taskdialog_projectnullerror { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(504420)); } }
public string fenladex_ug_taskdialog_resourcenamecaption { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(504505)); } }
public string fenladex_ug_taskdialog_resourcestab { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(504596)); } }
public string fenladex_ug_taskdialog_rownumbercaption { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(504673)); } }
public string fenladex_ug_taskdialog_shownotsupported { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(504758)); } }
public string fenladex_ug_taskdialog_taskdependencytypecaption { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(504843)); } }
public string fenladex_ug_taskdialog_tasknamecaption { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(504946)); } }
public string fenladex_ug_taskdialog_title { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(505029)); } }
public string fenladex_ug_taskdialog_updatefailedtitle { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(505092)); } }
/// <summary>
/// Names in this group mix the task_exception and taskexception prefixes. Each is a distinct
/// property with its own literal, from 505179 to 505494, so a caller has to use the exact form
/// declared for each entry.
/// </summary>
public string fenladex_ug_task_exception_durationcannotbenegative { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(505179)); } }
public string fenladex_ug_taskexception_outsideminmaxrange { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(505288)); } }
public string fenladex_ug_task_exception_percentcompleteoutofrange { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(505383)); } }
public string fenladex_ug_taskexception_startdatetimeconflictswithdependency { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(505494)); } }
public string fenladex_ug_task_name_unnamed { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(505626)); } }
/// <summary>
/// The 14 taskproxy property-display-name members run from here through task_startdatetime. Among
/// them, task_resource and task_resources are two different properties with literals 506903 and
/// 507020, so reading one never yields the other's lookup.
/// </summary>
public string fenladex_ug_taskproxy_propertydisplayname_task_constraint { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(505691)); } }
public string fenladex_ug_taskproxy_propertydisplayname_task_constraintdatetime { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(505812)); } }
public string fenladex_ug_taskproxy_propertydisplayname_task_deadline { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(505950)); } }
public string fenladex_ug_taskproxy_propertydisplayname_task_dependencies { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(506067)); } }
public string fenladex_ug_taskproxy_propertydisplayname_task_duration { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(506192)); } }
public string fenladex_ug_taskproxy_propertydisplayname_task_enddatetime { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(506309)); } }
public string fenladex_ug_taskproxy_propertydisplayname_task_milestone { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(506432)); } }
public string fenladex_ug_taskproxy_propertydisplayname_task_name { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(506551)); } }
public string fenladex_ug_taskproxy_propertydisplayname_task_notes { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(506660)); } }
public string fenladex_ug_taskproxy_propertydisplayname_task_percentcomplete { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(506771)); } }
public string fenladex_ug_taskproxy_propertydisplayname_task_resource { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(506903)); } }
public string fenladex_ug_taskproxy_propertydisplayname_task_resources { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(507020)); } }
public string fenladex_ug_taskproxy_propertydisplayname_task_rownumber { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(507139)); } }
public string fenladex_ug_taskproxy_propertydisplayname_task_startdatetime { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(507258)); } }
/// <summary>
/// The two taskscollection properties use literals 507385 and 507510. Like the others, each getter
/// returns only text; it does not raise or check the condition its name refers to.
/// </summary>
public string fenladex_ug_taskscollection_exception_parentingtasktoitself { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(507385)); } }
public string fenladex_ug_taskscollection_exception_taskalreadyparented { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(507510)); } }
/// <summary>
/// The message and title for the same data-error case come from two separate properties, 507631 and
/// 507750. A caller showing both therefore triggers four calls in total, two per property.
/// </summary>
public string fenladex_ug_tasksdatabinding_taskdataerror_dialogmessage { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(507631)); } }
public string fenladex_ug_tasksdatabinding_taskdataerror_dialogtitle { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(507750)); } }
/// <summary>
/// Six messageboxtext properties combine addedtocollection, enddatetime and startdatetime with
/// nonworkday and nonworkinghour, and one title follows at 104. No method here chooses among them,
/// so the caller picks by name. For example, the startdatetime and nonworkday case maps to the
/// property whose literal is 508529.
/// </summary>
public string fenladex_ug_taskworkinghourviolation_messageboxtext_addedtocollection_nonworkday { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(507865)); } }
public string fenladex_ug_taskworkinghourviolation_messageboxtext_addedtocollection_nonworkinghour { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(508033)); } }
public string fenladex_ug_taskworkinghourviolation_messageboxtext_enddatetime_nonworkday { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(508209)); } }
public string fenladex_ug_taskworkinghourviolation_messageboxtext_enddatetime_nonworkinghour { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(508365)); } }
public string fenladex_ug_taskworkinghourviolation_messageboxtext_startdatetime_nonworkday { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(508529)); } }
public string fenladex_ug_taskworkinghourviolation_messageboxtext_startdatetime_nonworkinghour { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(508689)); } }
public string fenladex_ug_taskworkinghourviolation_messageboxtitle { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(508857)); } }
/// <summary>
/// This member has the same getter shape as its neighbours, even though its name is unrelated to
/// them. Membership in this run depends only on the pattern, not on topic.
/// </summary>
public string fenladex_ug_tasmania_standard_time { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(508968)); } }
public string fenladex_ug_template_add_row { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(509043)); } }
/// <summary>
/// The long sentence-like names from here through the valuemember entries make no difference to the
/// lookup. The text returned depends only on the literal, for example 509106 here and 509268 on the
/// next line.
/// </summary>
public string fenladex_ug_the_amount_of_spacing_in_pixels_rendered_after_a_template_add_row { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(509106)); } }
public string fenladex_ug_the_amount_of_spacing_in_pixels_rendered_before_a_template_add_row { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(509268)); } }
public string fenladex_ug_the_color_of_the_separator_line_that_separates_the_fixed_header_cells_and_non_fixed_header_cells { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(509432)); } }
/// <summary>
/// This property has one of the longest names in the run, yet it still makes exactly one ReadString
/// call and one GetTranslation call, with 509656 as the literal.
/// </summary>
public string fenladex_ug_the_datasource_of_the_grid_cannot_be_assigned_a_rowedittemplate_which_is_assigned_to_a_band_of_the_grid { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(509656)); } }
public string fenladex_ug_the_formula_results_could_not_be_converted_to_the_columns_data_type { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(509894)); } }
public string fenladex_ug_the_image_thats_used_to_draw_the_fixed_header_indicator_when_the_header_is_fixed { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(510060)); } }
public string fenladex_ug_the_image_thats_used_to_draw_the_fixed_header_indicator_when_the_header_is_not_fixed { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(510252)); } }
public string fenladex_ug_the_image_thats_used_to_draw_the_fixed_row_indicator_when_the_row_is_fixed { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(510452)); } }
public string fenladex_ug_the_image_thats_used_to_draw_the_fixed_row_indicator_when_the_row_is_not_fixed { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(510632)); } }
public string fenladex_ug_the_operation_can_not_be_performed_on_cross_parent_selection { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(510820)); } }
public string fenladex_ug_the_valuemember_property_and_checkstatemember_property_both_reference_column { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(510972)); } }
public string fenladex_ug_the_valuemember_property_cannot_be_set_to { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(511156)); } }
/// <summary>
/// The relative-period properties here and through three_weeks_away use literals 511269 to 511534.
/// They return text only and do no date arithmetic, so no result depends on the current date inside
/// these getters.
/// </summary>
public string fenladex_ug_this_month { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(511269)); } }
public string fenladex_ug_this_quarter { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(511320)); } }
public string fenladex_ug_this_week { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(511375)); } }
public string fenladex_ug_this_year { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(511424)); } }
/// <summary>
/// The ago and away forms are two separate properties with literals 511473 and 511534. Both must be
/// read to get both texts.
/// </summary>
public string fenladex_ug_three_weeks_ago { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(511473)); } }
public string fenladex_ug_three_weeks_away { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(511534)); } }
/// <summary>
/// The seven tile-related properties from here through tiledragoverpositioneventargs use literals
/// 511597 to 512497. Each supplies text only and performs no collection or index checks itself.
/// </summary>
public string fenladex_ug_tilecollection_argumentexception_onlycontainsultratiles { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(511597)); } }
public string fenladex_ug_tilecollection_argumentoutofrangeexception_insertoutofrange { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(511739)); } }
public string fenladex_ug_tilecollectionbase_argumentexception_tilealreadyexists { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(511889)); } }
public string fenladex_ug_tilecollectionbase_argumentoutofrangeexception_invalidindex { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(512029)); } }
public string fenladex_ug_tilecollectionbase_invalidoperationexception_tilealreadyowned { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(512179)); } }
public string fenladex_ug_tilecollection_invalidoperationexception_cannotsettileswithindexer { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(512333)); } }
public string fenladex_ug_tiledragoverpositioneventargs_invalidoperationexception_cannotsetallowdrop { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(512497)); } }
/// <summary>
/// This property follows the same pipeline with literal 512677. The name suffix displayname does
/// not change how the value is produced.
/// </summary>
public string fenladex_ug_timeslotuielementaccessibleobject_displayname { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(512677)); } }
/// <summary>
/// This is the last member of the run and has the highest literal, 512798. Like the rest, it has
/// only a getter, so assigning to it does not compile; its text can change only through what
/// ReadString and GetTranslation return.
/// </summary>
public string fenladex_ug_timespaneditor_cmdcancel_text { get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(512798)); } }
}

}
