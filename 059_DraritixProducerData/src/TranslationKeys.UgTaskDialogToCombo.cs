/*
 * Exposes a long run of read-only string properties, each of which gets its text by calling
 * EmbeddedStringReader.ReadString with a fixed integer literal every time its getter runs. This
 * part of the class holds no fields, no cache and no setters, so two reads of the same property
 * make two separate calls into the reader. No property depends on another, and callers may read
 * them in any order. Because TranslationKeys is declared partial, these members join any other
 * declarations of the same type into one class, and that class is declared to implement
 * ITranslationKeys.
 */
using Draritix.Data;
using Accessors;

#pragma warning disable 1591

namespace Draritix.Producer.Data
{
  /// <summary>
  /// Translation Keys
  /// </summary>
  public partial class TranslationKeys : ITranslationKeys
  {
    
    /// <summary>
    /// Each getter has no branching, validation or fallback. Whatever ReadString yields for the
    /// literal is handed straight to the caller, whether that is text, null or a thrown exception.
    /// The literal is the only thing that ties a property to its text. Editing it changes what the
    /// property returns while its name stays the same, and moving the line elsewhere changes
    /// nothing.
    /// </summary>
    public string fenladex_ug_taskdialog_rownumbercaption { get { return EmbeddedStringReader.ReadString(504673); } }
    /// <summary>
    /// The literals rise strictly in declaration order throughout this class: 504673 above, 504758
    /// here and 504843 below. No two properties share one, so each name maps to its own distinct
    /// argument. When reordering or inserting lines, keep each existing literal with its own
    /// property rather than renumbering by position.
    /// </summary>
    public string fenladex_ug_taskdialog_shownotsupported { get { return EmbeddedStringReader.ReadString(504758); } }
    public string fenladex_ug_taskdialog_taskdependencytypecaption { get { return EmbeddedStringReader.ReadString(504843); } }
    /// <summary>
    /// TranslationKeys is declared to implement ITranslationKeys. Any of these properties that the
    /// interface declares must keep its exact name, public access and string type. Renaming or
    /// removing such a property would stop the class from satisfying the interface and from
    /// compiling.
    /// </summary>
    public string fenladex_ug_taskdialog_tasknamecaption { get { return EmbeddedStringReader.ReadString(504946); } }
    public string fenladex_ug_taskdialog_title { get { return EmbeddedStringReader.ReadString(505029); } }
    public string fenladex_ug_taskdialog_updatefailedtitle { get { return EmbeddedStringReader.ReadString(505092); } }
    /// <summary>
    /// This name and the one on the next line differ only in where the underscores fall. They are
    /// still separate properties with separate literals, so a caller gets different text for each
    /// and must use the exact spelling.
    /// </summary>
    public string fenladex_ug_task_exception_durationcannotbenegative { get { return EmbeddedStringReader.ReadString(505179); } }
    public string fenladex_ug_taskexception_outsideminmaxrange { get { return EmbeddedStringReader.ReadString(505288); } }
    public string fenladex_ug_task_exception_percentcompleteoutofrange { get { return EmbeddedStringReader.ReadString(505383); } }
    public string fenladex_ug_taskexception_startdatetimeconflictswithdependency { get { return EmbeddedStringReader.ReadString(505494); } }
    /// <summary>
    /// Nothing in the getter substitutes a default when ReadString returns something unexpected. A
    /// caller that needs a fallback value must supply it itself after reading the property.
    /// </summary>
    public string fenladex_ug_task_name_unnamed { get { return EmbeddedStringReader.ReadString(505626); } }
    public string fenladex_ug_taskproxy_propertydisplayname_task_constraint { get { return EmbeddedStringReader.ReadString(505691); } }
    public string fenladex_ug_taskproxy_propertydisplayname_task_constraintdatetime { get { return EmbeddedStringReader.ReadString(505812); } }
    public string fenladex_ug_taskproxy_propertydisplayname_task_deadline { get { return EmbeddedStringReader.ReadString(505950); } }
    public string fenladex_ug_taskproxy_propertydisplayname_task_dependencies { get { return EmbeddedStringReader.ReadString(506067); } }
    public string fenladex_ug_taskproxy_propertydisplayname_task_duration { get { return EmbeddedStringReader.ReadString(506192); } }
    public string fenladex_ug_taskproxy_propertydisplayname_task_enddatetime { get { return EmbeddedStringReader.ReadString(506309); } }
    public string fenladex_ug_taskproxy_propertydisplayname_task_milestone { get { return EmbeddedStringReader.ReadString(506432); } }
    public string fenladex_ug_taskproxy_propertydisplayname_task_name { get { return EmbeddedStringReader.ReadString(506551); } }
    public string fenladex_ug_taskproxy_propertydisplayname_task_notes { get { return EmbeddedStringReader.ReadString(506660); } }
    public string fenladex_ug_taskproxy_propertydisplayname_task_percentcomplete { get { return EmbeddedStringReader.ReadString(506771); } }
    public string fenladex_ug_taskproxy_propertydisplayname_task_resource { get { return EmbeddedStringReader.ReadString(506903); } }
    public string fenladex_ug_taskproxy_propertydisplayname_task_resources { get { return EmbeddedStringReader.ReadString(507020); } }
    public string fenladex_ug_taskproxy_propertydisplayname_task_rownumber { get { return EmbeddedStringReader.ReadString(507139); } }
    public string fenladex_ug_taskproxy_propertydisplayname_task_startdatetime { get { return EmbeddedStringReader.ReadString(507258); } }
    /// <summary>
    /// These are ordinary instance properties, even though none of them touches instance state. A
    /// TranslationKeys object, or something typed as ITranslationKeys, is still needed to reach
    /// them; they cannot be read through the class name alone.
    /// </summary>
    public string fenladex_ug_taskscollection_exception_parentingtasktoitself { get { return EmbeddedStringReader.ReadString(507385); } }
    public string fenladex_ug_taskscollection_exception_taskalreadyparented { get { return EmbeddedStringReader.ReadString(507510); } }
    public string fenladex_ug_tasksdatabinding_taskdataerror_dialogmessage { get { return EmbeddedStringReader.ReadString(507631); } }
    public string fenladex_ug_tasksdatabinding_taskdataerror_dialogtitle { get { return EmbeddedStringReader.ReadString(507750); } }
    /// <summary>
    /// The six properties starting here share a long prefix and differ only in their final
    /// segments. Each one still reads on its own, so a caller that shows several of them makes one
    /// ReadString call per property.
    /// </summary>
    public string fenladex_ug_taskworkinghourviolation_messageboxtext_addedtocollection_nonworkday { get { return EmbeddedStringReader.ReadString(507865); } }
    public string fenladex_ug_taskworkinghourviolation_messageboxtext_addedtocollection_nonworkinghour { get { return EmbeddedStringReader.ReadString(508033); } }
    public string fenladex_ug_taskworkinghourviolation_messageboxtext_enddatetime_nonworkday { get { return EmbeddedStringReader.ReadString(508209); } }
    public string fenladex_ug_taskworkinghourviolation_messageboxtext_enddatetime_nonworkinghour { get { return EmbeddedStringReader.ReadString(508365); } }
    public string fenladex_ug_taskworkinghourviolation_messageboxtext_startdatetime_nonworkday { get { return EmbeddedStringReader.ReadString(508529); } }
    public string fenladex_ug_taskworkinghourviolation_messageboxtext_startdatetime_nonworkinghour { get { return EmbeddedStringReader.ReadString(508689); } }
    public string fenladex_ug_taskworkinghourviolation_messageboxtitle { get { return EmbeddedStringReader.ReadString(508857); } }
    /// <summary>
    /// The getter does real work on every access rather than returning a stored value. Code that
    /// reads the same property many times, for example inside a loop, can keep the result in a
    /// local to avoid repeating the call.
    /// </summary>
    public string fenladex_ug_tasmania_standard_time { get { return EmbeddedStringReader.ReadString(508968); } }
    public string fenladex_ug_template_add_row { get { return EmbeddedStringReader.ReadString(509043); } }
    /// <summary>
    /// The before and after variants on this line and the next are unrelated at this level. Each
    /// has its own literal, and neither getter refers to the other.
    /// </summary>
    public string fenladex_ug_the_amount_of_spacing_in_pixels_rendered_after_a_template_add_row { get { return EmbeddedStringReader.ReadString(509106); } }
    public string fenladex_ug_the_amount_of_spacing_in_pixels_rendered_before_a_template_add_row { get { return EmbeddedStringReader.ReadString(509268); } }
    public string fenladex_ug_the_color_of_the_separator_line_that_separates_the_fixed_header_cells_and_non_fixed_header_cells { get { return EmbeddedStringReader.ReadString(509432); } }
    public string fenladex_ug_the_datasource_of_the_grid_cannot_be_assigned_a_rowedittemplate_which_is_assigned_to_a_band_of_the_grid { get { return EmbeddedStringReader.ReadString(509656); } }
    /// <summary>
    /// The text comes from a method call made at the moment of access, not when the object is
    /// built. A property read late in the program's life reflects whatever ReadString returns at
    /// that point.
    /// </summary>
    public string fenladex_ug_the_formula_results_could_not_be_converted_to_the_columns_data_type { get { return EmbeddedStringReader.ReadString(509894); } }
    public string fenladex_ug_the_image_thats_used_to_draw_the_fixed_header_indicator_when_the_header_is_fixed { get { return EmbeddedStringReader.ReadString(510060); } }
    public string fenladex_ug_the_image_thats_used_to_draw_the_fixed_header_indicator_when_the_header_is_not_fixed { get { return EmbeddedStringReader.ReadString(510252); } }
    public string fenladex_ug_the_image_thats_used_to_draw_the_fixed_row_indicator_when_the_row_is_fixed { get { return EmbeddedStringReader.ReadString(510452); } }
    public string fenladex_ug_the_image_thats_used_to_draw_the_fixed_row_indicator_when_the_row_is_not_fixed { get { return EmbeddedStringReader.ReadString(510632); } }
    /// <summary>
    /// The exception-style names in this stretch are plain string properties. Nothing here throws,
    /// builds an exception or formats placeholders, so any argument substitution happens in the
    /// code that uses the returned text.
    /// </summary>
    public string fenladex_ug_the_operation_can_not_be_performed_on_cross_parent_selection { get { return EmbeddedStringReader.ReadString(510820); } }
    public string fenladex_ug_the_valuemember_property_and_checkstatemember_property_both_reference_column { get { return EmbeddedStringReader.ReadString(510972); } }
    public string fenladex_ug_the_valuemember_property_cannot_be_set_to { get { return EmbeddedStringReader.ReadString(511156); } }
    /// <summary>
    /// The four properties starting here sit side by side with the same shape, but no shared helper
    /// or lookup table joins them. Adding a similar one means writing another getter with its own
    /// distinct literal.
    /// </summary>
    public string fenladex_ug_this_month { get { return EmbeddedStringReader.ReadString(511269); } }
    public string fenladex_ug_this_quarter { get { return EmbeddedStringReader.ReadString(511320); } }
    public string fenladex_ug_this_week { get { return EmbeddedStringReader.ReadString(511375); } }
    public string fenladex_ug_this_year { get { return EmbeddedStringReader.ReadString(511424); } }
    public string fenladex_ug_three_weeks_ago { get { return EmbeddedStringReader.ReadString(511473); } }
    public string fenladex_ug_three_weeks_away { get { return EmbeddedStringReader.ReadString(511534); } }
    /// <summary>
    /// The tile collection properties starting here follow the same one-call pattern. The getter
    /// never checks the type or range conditions that the names mention; it only returns text.
    /// </summary>
    public string fenladex_ug_tilecollection_argumentexception_onlycontainsultratiles { get { return EmbeddedStringReader.ReadString(511597); } }
    public string fenladex_ug_tilecollection_argumentoutofrangeexception_insertoutofrange { get { return EmbeddedStringReader.ReadString(511739); } }
    public string fenladex_ug_tilecollectionbase_argumentexception_tilealreadyexists { get { return EmbeddedStringReader.ReadString(511889); } }
    public string fenladex_ug_tilecollectionbase_argumentoutofrangeexception_invalidindex { get { return EmbeddedStringReader.ReadString(512029); } }
    public string fenladex_ug_tilecollectionbase_invalidoperationexception_tilealreadyowned { get { return EmbeddedStringReader.ReadString(512179); } }
    public string fenladex_ug_tilecollection_invalidoperationexception_cannotsettileswithindexer { get { return EmbeddedStringReader.ReadString(512333); } }
    public string fenladex_ug_tiledragoverpositioneventargs_invalidoperationexception_cannotsetallowdrop { get { return EmbeddedStringReader.ReadString(512497); } }
    public string fenladex_ug_timeslotuielementaccessibleobject_displayname { get { return EmbeddedStringReader.ReadString(512677); } }
    /// <summary>
    /// The cancel and OK captions here and on the next line are independent. Nothing in this class
    /// keeps them consistent, so changing one literal has no effect on the other.
    /// </summary>
    public string fenladex_ug_timespaneditor_cmdcancel_text { get { return EmbeddedStringReader.ReadString(512798); } }
    public string fenladex_ug_timespaneditor_cmdok_text { get { return EmbeddedStringReader.ReadString(512887); } }
    /// <summary>
    /// Singular and plural forms are separate properties. Nothing here picks one based on a count;
    /// the caller must choose which property to read, for example by checking whether a value
    /// equals one.
    /// </summary>
    public string fenladex_ug_timespaneditor_daydisplaystring_plural { get { return EmbeddedStringReader.ReadString(512968); } }
    public string fenladex_ug_timespaneditor_daydisplaystring_singular { get { return EmbeddedStringReader.ReadString(513075); } }
    public string fenladex_ug_timespaneditor_hourdisplaystring_plural { get { return EmbeddedStringReader.ReadString(513186); } }
    public string fenladex_ug_timespaneditor_hourdisplaystring_singular { get { return EmbeddedStringReader.ReadString(513295); } }
    public string fenladex_ug_timespaneditor_lbldays_text { get { return EmbeddedStringReader.ReadString(513408); } }
    public string fenladex_ug_timespaneditor_lblhours_text { get { return EmbeddedStringReader.ReadString(513493); } }
    public string fenladex_ug_timespaneditor_lblminutes_text { get { return EmbeddedStringReader.ReadString(513580); } }
    public string fenladex_ug_timespaneditor_minutedisplaystring_plural { get { return EmbeddedStringReader.ReadString(513671); } }
    public string fenladex_ug_timespaneditor_minutedisplaystring_singular { get { return EmbeddedStringReader.ReadString(513784); } }
    public string fenladex_ug_timespaneditor_novaluedisplaystring { get { return EmbeddedStringReader.ReadString(513901); } }
    public string fenladex_ug_timespaneditor_weekdisplaystring_plural { get { return EmbeddedStringReader.ReadString(514002); } }
    public string fenladex_ug_timespaneditor_weekdisplaystring_singular { get { return EmbeddedStringReader.ReadString(514111); } }
    /// <summary>
    /// These properties repeat the same getter shape as those just above, with different literals.
    /// Two properties whose names look alike still return whatever their own literals resolve to.
    /// </summary>
    public string fenladex_ug_timespan_literal_days { get { return EmbeddedStringReader.ReadString(514224); } }
    public string fenladex_ug_timespan_literal_daysandhours { get { return EmbeddedStringReader.ReadString(514297); } }
    public string fenladex_ug_timespan_literal_hours { get { return EmbeddedStringReader.ReadString(514386); } }
    public string fenladex_ug_timespan_literal_hoursbeforestart { get { return EmbeddedStringReader.ReadString(514461); } }
    public string fenladex_ug_timespan_literal_minutes { get { return EmbeddedStringReader.ReadString(514558); } }
    public string fenladex_ug_timespan_literal_minutesbeforestart { get { return EmbeddedStringReader.ReadString(514637); } }
    public string fenladex_ug_timespan_literal_oneday { get { return EmbeddedStringReader.ReadString(514738); } }
    public string fenladex_ug_timespan_literal_onedayandhours { get { return EmbeddedStringReader.ReadString(514815); } }
    public string fenladex_ug_timespan_literal_onehour { get { return EmbeddedStringReader.ReadString(514908); } }
    public string fenladex_ug_timespan_literal_oneminute { get { return EmbeddedStringReader.ReadString(514987); } }
    public string fenladex_ug_timespan_literal_oneweek { get { return EmbeddedStringReader.ReadString(515070); } }
    public string fenladex_ug_timespan_literal_weeks { get { return EmbeddedStringReader.ReadString(515149); } }
    public string fenladex_ug_timespantypeconverter_days { get { return EmbeddedStringReader.ReadString(515224); } }
    public string fenladex_ug_timespantypeconverter_hours { get { return EmbeddedStringReader.ReadString(515307); } }
    public string fenladex_ug_timespantypeconverter_minutes { get { return EmbeddedStringReader.ReadString(515392); } }
    /// <summary>
    /// The property for a missing value is read like any other string. It carries no special
    /// handling for empty or absent input, because the getter receives no input at all.
    /// </summary>
    public string fenladex_ug_timespantypeconverter_novalue { get { return EmbeddedStringReader.ReadString(515481); } }
    public string fenladex_ug_timespantypeconverter_weeks { get { return EmbeddedStringReader.ReadString(515570); } }
    public string fenladex_ug_timespanuitypeconverter_valuestring { get { return EmbeddedStringReader.ReadString(515655); } }
    /// <summary>
    /// The short properties around here are no cheaper than the long ones. Each still makes a full
    /// ReadString call with its literal whenever it is read.
    /// </summary>
    public string fenladex_ug_today { get { return EmbeddedStringReader.ReadString(515756); } }
    public string fenladex_ug_tokyo_standard_time { get { return EmbeddedStringReader.ReadString(515797); } }
    public string fenladex_ug_tomorrow { get { return EmbeddedStringReader.ReadString(515866); } }
    public string fenladex_ug_tonga_standard_time { get { return EmbeddedStringReader.ReadString(515913); } }
    /// <summary>
    /// The tooltip properties starting here have no parameters. Any per-item detail a tooltip needs
    /// must be combined with this text by the caller.
    /// </summary>
    public string fenladex_ug_tooltip_collapse { get { return EmbeddedStringReader.ReadString(515982); } }
    public string fenladex_ug_tooltip_collapse_caption { get { return EmbeddedStringReader.ReadString(516045); } }
    public string fenladex_ug_tooltiperrorlabel { get { return EmbeddedStringReader.ReadString(516124); } }
    public string fenladex_ug_tooltip_expand { get { return EmbeddedStringReader.ReadString(516189); } }
    public string fenladex_ug_tooltip_expand_caption { get { return EmbeddedStringReader.ReadString(516248); } }
    public string fenladex_ug_tooltip_filter { get { return EmbeddedStringReader.ReadString(516323); } }
    public string fenladex_ug_tooltip_remove { get { return EmbeddedStringReader.ReadString(516382); } }
    /// <summary>
    /// The default title and its suffixed variants on the following lines are separate reads. The
    /// base property is not used to derive the others.
    /// </summary>
    public string fenladex_ug_tooltipsettings_defaulttitle { get { return EmbeddedStringReader.ReadString(516441); } }
    public string fenladex_ug_tooltipsettings_defaulttitle_deadline { get { return EmbeddedStringReader.ReadString(516528); } }
    public string fenladex_ug_tooltipsettings_defaulttitle_milestone { get { return EmbeddedStringReader.ReadString(516633); } }
    public string fenladex_ug_tooltipsettings_defaulttitle_percentcomplete { get { return EmbeddedStringReader.ReadString(516740); } }
    public string fenladex_ug_tooltipsettings_defaulttitle_summary { get { return EmbeddedStringReader.ReadString(516859); } }
    /// <summary>
    /// The prefix properties starting here return only text. Any spacing or separator between a
    /// prefix and the value it labels is the responsibility of the code that joins them.
    /// </summary>
    public string fenladex_ug_tooltipsettings_prefix_completethrough { get { return EmbeddedStringReader.ReadString(516962); } }
    public string fenladex_ug_tooltipsettings_prefix_deadline { get { return EmbeddedStringReader.ReadString(517069); } }
    public string fenladex_ug_tooltipsettings_prefix_duration { get { return EmbeddedStringReader.ReadString(517162); } }
    public string fenladex_ug_tooltipsettings_prefix_finish { get { return EmbeddedStringReader.ReadString(517255); } }
    public string fenladex_ug_tooltipsettings_prefix_name { get { return EmbeddedStringReader.ReadString(517344); } }
    public string fenladex_ug_tooltipsettings_prefix_percentcomplete { get { return EmbeddedStringReader.ReadString(517429); } }
    public string fenladex_ug_tooltipsettings_prefix_start { get { return EmbeddedStringReader.ReadString(517536); } }
    /// <summary>
    /// The three dependency prefixes starting here continue the ascending literals: 517623, 517746
    /// and 517873. The rule that no literal repeats still holds across them.
    /// </summary>
    public string fenladex_ug_tooltipsettingstaskdependency_prefix_dependent { get { return EmbeddedStringReader.ReadString(517623); } }
    public string fenladex_ug_tooltipsettingstaskdependency_prefix_predecessor { get { return EmbeddedStringReader.ReadString(517746); } }
    public string fenladex_ug_tooltipsettingstaskdependency_prefix_taskdependencytype { get { return EmbeddedStringReader.ReadString(517873); } }
    public string fenladex_ug_tooltip_sort { get { return EmbeddedStringReader.ReadString(518015); } }
    public string fenladex_ug_two_weeks_ago { get { return EmbeddedStringReader.ReadString(518070); } }
    public string fenladex_ug_two_weeks_away { get { return EmbeddedStringReader.ReadString(518127); } }
    public string fenladex_ug_ulaanbaatar_standard_time { get { return EmbeddedStringReader.ReadString(518186); } }
    /// <summary>
    /// The action list properties starting here have the same shape as the rest. Pairs whose names
    /// end in desc and text are independent, each with its own literal and its own call.
    /// </summary>
    public string fenladex_ug_ultrabuttonactionlist_appearance_header { get { return EmbeddedStringReader.ReadString(518267); } }
    public string fenladex_ug_ultrabuttonactionlist_p_buttonstyle_desc { get { return EmbeddedStringReader.ReadString(518376); } }
    public string fenladex_ug_ultrabuttonactionlist_p_name_desc { get { return EmbeddedStringReader.ReadString(518487); } }
    public string fenladex_ug_ultrabuttonactionlist_p_name_text { get { return EmbeddedStringReader.ReadString(518584); } }
    public string fenladex_ug_ultrabuttonactionlist_p_supportthemes_desc { get { return EmbeddedStringReader.ReadString(518681); } }
    public string fenladex_ug_ultrabuttonactionlist_p_text_desc { get { return EmbeddedStringReader.ReadString(518796); } }
    /// <summary>
    /// This property and the longer ones after it that share its prefix are not nested or grouped
    /// in code. Similar names imply no shared state between them.
    /// </summary>
    public string fenladex_ug_ultracalendarinfo { get { return EmbeddedStringReader.ReadString(518893); } }
    public string fenladex_ug_ultracalendarinfo_exception_invalidlogicaldayduration { get { return EmbeddedStringReader.ReadString(518958); } }
    public string fenladex_ug_ultracalendarinfo_exception_invalidlogicaldayoffset { get { return EmbeddedStringReader.ReadString(519096); } }
    public string fenladex_ug_ultracalendarinfo_p_databindingsfornotes { get { return EmbeddedStringReader.ReadString(519230); } }
    /// <summary>
    /// This is one of the longest names in the file, yet it works exactly like the short ones: it
    /// makes a single ReadString call with one literal and returns the result unchanged.
    /// </summary>
    public string fenladex_ug_ultracalendarinfo_tasknonworkinghourthreshold_exception_argumentoutofrange { get { return EmbeddedStringReader.ReadString(519341); } }
    /// <summary>
    /// This is the last property here, and its literal, 519521, is the highest in the file. A
    /// property appended after it would keep the ascending order only if its literal is larger than
    /// this one.
    /// </summary>
    public string fenladex_ug_ultracombo_e_valuememberandcheckstatememberaresame { get { return EmbeddedStringReader.ReadString(519521); } }

  }
}
