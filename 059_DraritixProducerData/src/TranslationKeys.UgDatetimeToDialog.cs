using Draritix.Data;

#pragma warning disable 1591

namespace Draritix.Producer.Data
{
    public partial class TranslationKeys : ITranslationKeys {
        /// <summary>
        /// Every getter here has this shape: no setter, no backing field and no check on the value.
        /// Whatever ReadString returns, including null or an empty string if it produces them,
        /// reaches the caller unchanged, and any exception it throws passes straight out of the
        /// property.
        /// </summary>
        public string fenladex_ug_datetimecontinuationuielement_tooltiptextformat_end_dateandtime { get { return Accessors.EmbeddedStringReader.ReadString(336573);} }
        /// <summary>
        /// The literal is the only thing that sets this getter apart from the one above: 336731
        /// here against 336573 there. Copying a line and forgetting to change the number would make
        /// two keys return the same text while everything still compiles.
        /// </summary>
        public string fenladex_ug_datetimecontinuationuielement_tooltiptextformat_end_dateonly { get { return Accessors.EmbeddedStringReader.ReadString(336731);} }
        public string fenladex_ug_datetimecontinuationuielement_tooltiptextformat_start_dateandtime { get { return Accessors.EmbeddedStringReader.ReadString(336883);} }
        public string fenladex_ug_datetimecontinuationuielement_tooltiptextformat_start_dateonly { get { return Accessors.EmbeddedStringReader.ReadString(337045);} }
        /// <summary>
        /// A name ending in format or prefix changes nothing in the getter: the text is returned as
        /// read and no formatting happens here, so filling in any placeholders the text may hold is
        /// up to the caller.
        /// </summary>
        public string fenladex_ug_datetimeinterval_headertextformat_exception { get { return Accessors.EmbeddedStringReader.ReadString(337201);} }
        public string fenladex_ug_datetimeintervallabeluielement_tooltiptext_prefix { get { return Accessors.EmbeddedStringReader.ReadString(337318);} }
        public string fenladex_ug_dayheaderuielementaccessibleobject_displayname { get { return Accessors.EmbeddedStringReader.ReadString(337448);} }
        public string fenladex_ug_day_of_week_format { get { return Accessors.EmbeddedStringReader.ReadString(337571);} }
        /// <summary>
        /// Names ending in displayname are plain strings to this code, like every other key; how
        /// the text is used is decided wherever the property is read.
        /// </summary>
        public string fenladex_ug_dayuielementaccessibleobject_displayname { get { return Accessors.EmbeddedStringReader.ReadString(337638);} }
        public string fenladex_ug_dayviewaccessibleobject_displayname { get { return Accessors.EmbeddedStringReader.ReadString(337749);} }
        public string fenladex_ug_dayview_designtime_grouping_prompt { get { return Accessors.EmbeddedStringReader.ReadString(337850);} }
        /// <summary>
        /// Despite the name, nothing here touches DBNull. Like the others, this getter only returns
        /// the reader's result for 337949.
        /// </summary>
        public string fenladex_ug_dbnull { get { return Accessors.EmbeddedStringReader.ReadString(337949);} }
        /// <summary>
        /// Worked example: reading this property calls ReadString(337992) once and returns that
        /// result. Reading it twice makes two calls, because the getter caches nothing.
        /// </summary>
        public string fenladex_ug_december { get { return Accessors.EmbeddedStringReader.ReadString(337992);} }
        public string fenladex_ug_defaultaction_cell { get { return Accessors.EmbeddedStringReader.ReadString(338039);} }
        public string fenladex_ug_defaultaction_cell_editable { get { return Accessors.EmbeddedStringReader.ReadString(338106);} }
        public string fenladex_ug_defaultaction_collapse { get { return Accessors.EmbeddedStringReader.ReadString(338191);} }
        public string fenladex_ug_defaultaction_entereditmode { get { return Accessors.EmbeddedStringReader.ReadString(338266);} }
        public string fenladex_ug_defaultaction_expand { get { return Accessors.EmbeddedStringReader.ReadString(338351);} }
        public string fenladex_ug_defaultaction_press { get { return Accessors.EmbeddedStringReader.ReadString(338422);} }
        public string fenladex_ug_defaultaction_previewpage { get { return Accessors.EmbeddedStringReader.ReadString(338491);} }
        /// <summary>
        /// Callers bind to the property name. Renaming a getter changes the public surface of the
        /// class and breaks code that uses the old name, while changing only the literal keeps
        /// callers compiling but changes the text they get.
        /// </summary>
        public string fenladex_ug_defaultaction_row { get { return Accessors.EmbeddedStringReader.ReadString(338572);} }
        public string fenladex_ug_defaultaction_rowcolregion { get { return Accessors.EmbeddedStringReader.ReadString(338637);} }
        public string fenladex_ug_defaultaction_select { get { return Accessors.EmbeddedStringReader.ReadString(338720);} }
        public string fenladex_ug_defaultaction_sort { get { return Accessors.EmbeddedStringReader.ReadString(338791);} }
        public string fenladex_ug_defaultaction_sortcolumn { get { return Accessors.EmbeddedStringReader.ReadString(338858);} }
        public string fenladex_ug_defaultappointmentsubject { get { return Accessors.EmbeddedStringReader.ReadString(338937);} }
        public string fenladex_ug_defaulttotallabel { get { return Accessors.EmbeddedStringReader.ReadString(339018);} }
        /// <summary>
        /// The order of the lines has no effect on results, because each getter stands alone. Lines
        /// can be added, moved or removed without touching their neighbours, as long as each keeps
        /// its own literal.
        /// </summary>
        public string fenladex_ug_delete { get { return Accessors.EmbeddedStringReader.ReadString(339083);} }
        public string fenladex_ug_delete_condition { get { return Accessors.EmbeddedStringReader.ReadString(339126);} }
        public string fenladex_ug_delete_error { get { return Accessors.EmbeddedStringReader.ReadString(339189);} }
        /// <summary>
        /// A name ending in prompt or messagetitle gets the same treatment as any other key;
        /// nothing in this class knows or controls how its strings are shown.
        /// </summary>
        public string fenladex_ug_deletemultiplerowsprompt { get { return Accessors.EmbeddedStringReader.ReadString(339244);} }
        public string fenladex_ug_delete_row { get { return Accessors.EmbeddedStringReader.ReadString(339323);} }
        public string fenladex_ug_delete_rows { get { return Accessors.EmbeddedStringReader.ReadString(339374);} }
        public string fenladex_ug_deleterowsmessagetitle { get { return Accessors.EmbeddedStringReader.ReadString(339427);} }
        public string fenladex_ug_deleteselectedday { get { return Accessors.EmbeddedStringReader.ReadString(339502);} }
        public string fenladex_ug_deletesinglerowmessagetitle { get { return Accessors.EmbeddedStringReader.ReadString(339567);} }
        public string fenladex_ug_deletesinglerowprompt { get { return Accessors.EmbeddedStringReader.ReadString(339652);} }
        public string fenladex_ug_delete_the_selected_condition { get { return Accessors.EmbeddedStringReader.ReadString(339725);} }
        public string fenladex_ug_deserializationerror { get { return Accessors.EmbeddedStringReader.ReadString(339814);} }
        /// <summary>
        /// A long member name like this one costs nothing extra at run time. The body has the same
        /// form as the shortest getters and differs only in passing 339885.
        /// </summary>
        public string fenladex_ug_desktopalertbuttonscollectionbase_exception_cannotaddbuttontodifferentcollection { get { return Accessors.EmbeddedStringReader.ReadString(339885);} }
        public string fenladex_ug_desktopalertbuttonscollectionbase_exception_cannotaddbuttontosamecollection { get { return Accessors.EmbeddedStringReader.ReadString(340077);} }
        public string fenladex_ug_desktopalertclosebuttonuielement_tooltiptext { get { return Accessors.EmbeddedStringReader.ReadString(340259);} }
        public string fenladex_ug_desktopalertdropdownbuttonuielement_tooltiptext { get { return Accessors.EmbeddedStringReader.ReadString(340378);} }
        /// <summary>
        /// This getter and the next differ only in the tail of the name and in their literals,
        /// 340503 and 340647. The code treats the two variants alike, and choosing between them is
        /// left to whoever reads them.
        /// </summary>
        public string fenladex_ug_desktopalertlinkuielement_caption_tooltiptext_office2007 { get { return Accessors.EmbeddedStringReader.ReadString(340503);} }
        public string fenladex_ug_desktopalertlinkuielement_caption_tooltiptext_windowslivemessenger { get { return Accessors.EmbeddedStringReader.ReadString(340647);} }
        public string fenladex_ug_desktopalertlinkuielement_footer_tooltiptext_office2007 { get { return Accessors.EmbeddedStringReader.ReadString(340811);} }
        public string fenladex_ug_desktopalertlinkuielement_footer_tooltiptext_windowslivemessenger { get { return Accessors.EmbeddedStringReader.ReadString(340953);} }
        public string fenladex_ug_desktopalertlinkuielement_text_tooltiptext_office2007 { get { return Accessors.EmbeddedStringReader.ReadString(341115);} }
        public string fenladex_ug_desktopalertlinkuielement_text_tooltiptext_windowslivemessenger { get { return Accessors.EmbeddedStringReader.ReadString(341253);} }
        /// <summary>
        /// The pinned and unpinned texts are two separate reads. No getter here takes a parameter,
        /// so choosing the one that matches the current state happens outside these properties.
        /// </summary>
        public string fenladex_ug_desktopalertpinbuttonuielement_tooltiptext_pinned { get { return Accessors.EmbeddedStringReader.ReadString(341411);} }
        public string fenladex_ug_desktopalertpinbuttonuielement_tooltiptext_unpinned { get { return Accessors.EmbeddedStringReader.ReadString(341541);} }
        /// <summary>
        /// A name containing exception carries no throwing logic. This getter only returns a string
        /// and raises nothing of its own, apart from whatever ReadString itself may throw.
        /// </summary>
        public string fenladex_ug_desktopalertvisiblebuttonscollection_exception_buttondoesnotbelongtocollection { get { return Accessors.EmbeddedStringReader.ReadString(341675);} }
        public string fenladex_ug_desktopalertvisiblebuttonscollection_exception_cannotmodifycollection { get { return Accessors.EmbeddedStringReader.ReadString(341863);} }
        public string fenladex_ug_detailsarea_default_textleft { get { return Accessors.EmbeddedStringReader.ReadString(342033);} }
        /// <summary>
        /// The run of determines_the_appearance getters that starts here passes ascending literals
        /// from 342120 to 346611. Each is a separate read, and none depends on another or on the
        /// order in which they are called.
        /// </summary>
        public string fenladex_ug_determines_the_appearance_of_active_row_cells { get { return Accessors.EmbeddedStringReader.ReadString(342120);} }
        public string fenladex_ug_determines_the_appearance_of_add_rows { get { return Accessors.EmbeddedStringReader.ReadString(342241);} }
        public string fenladex_ug_determines_the_appearance_of_cells_associated_with_headers_that_are_fixed { get { return Accessors.EmbeddedStringReader.ReadString(342346);} }
        public string fenladex_ug_determines_the_appearance_of_cells_in_filter_row { get { return Accessors.EmbeddedStringReader.ReadString(342524);} }
        public string fenladex_ug_determines_the_appearance_of_cells_in_filter_row_that_have_active_filters { get { return Accessors.EmbeddedStringReader.ReadString(342651);} }
        public string fenladex_ug_determines_the_appearance_of_cells_of_add_rows { get { return Accessors.EmbeddedStringReader.ReadString(342829);} }
        public string fenladex_ug_determines_the_appearance_of_cells_of_filtered_in_rows { get { return Accessors.EmbeddedStringReader.ReadString(342952);} }
        public string fenladex_ug_determines_the_appearance_of_cells_of_filtered_out_rows { get { return Accessors.EmbeddedStringReader.ReadString(343092);} }
        public string fenladex_ug_determines_the_appearance_of_cells_of_fixed_rows { get { return Accessors.EmbeddedStringReader.ReadString(343234);} }
        public string fenladex_ug_determines_the_appearance_of_cells_of_template_add_rows { get { return Accessors.EmbeddedStringReader.ReadString(343361);} }
        /// <summary>
        /// No culture, language or other argument is passed besides the integer. If the returned
        /// text varies by language, that choice has to happen inside the reader or its own state,
        /// not in this call.
        /// </summary>
        public string fenladex_ug_determines_the_appearance_of_cells_with_data_error_as_indicated_by_idataerrorinfo { get { return Accessors.EmbeddedStringReader.ReadString(343503);} }
        public string fenladex_ug_determines_the_appearance_of_cells_with_formula_errors { get { return Accessors.EmbeddedStringReader.ReadString(343697);} }
        public string fenladex_ug_determines_the_appearance_of_clear_filter_buttons_in_filter_row { get { return Accessors.EmbeddedStringReader.ReadString(343837);} }
        public string fenladex_ug_determines_the_appearance_of_filtered_in_rows { get { return Accessors.EmbeddedStringReader.ReadString(343995);} }
        public string fenladex_ug_determines_the_appearance_of_filtered_out_rows { get { return Accessors.EmbeddedStringReader.ReadString(344116);} }
        public string fenladex_ug_determines_the_appearance_of_filter_rows { get { return Accessors.EmbeddedStringReader.ReadString(344239);} }
        public string fenladex_ug_determines_the_appearance_of_filter_rows_that_have_active_filters { get { return Accessors.EmbeddedStringReader.ReadString(344350);} }
        public string fenladex_ug_determines_the_appearance_of_fixed_rows { get { return Accessors.EmbeddedStringReader.ReadString(344512);} }
        public string fenladex_ug_determines_the_appearance_of_headers_that_are_fixed { get { return Accessors.EmbeddedStringReader.ReadString(344621);} }
        public string fenladex_ug_determines_the_appearance_of_horizontal_splitter_bar_and_the_split_box { get { return Accessors.EmbeddedStringReader.ReadString(344755);} }
        public string fenladex_ug_determines_the_appearance_of_merged_cells { get { return Accessors.EmbeddedStringReader.ReadString(344927);} }
        public string fenladex_ug_determines_the_appearance_of_operator_indicators_in_filter_row { get { return Accessors.EmbeddedStringReader.ReadString(345040);} }
        public string fenladex_ug_determines_the_appearance_of_prompts_in_template_add_rows { get { return Accessors.EmbeddedStringReader.ReadString(345196);} }
        public string fenladex_ug_determines_the_appearance_of_row_selectors_of_fixed_rows { get { return Accessors.EmbeddedStringReader.ReadString(345342);} }
        public string fenladex_ug_determines_the_appearance_of_row_selectors_of_rows_with_data_error_as_indicated_by_idataerrorinfo { get { return Accessors.EmbeddedStringReader.ReadString(345486);} }
        public string fenladex_ug_determines_the_appearance_of_rows_with_data_error_as_indicated_by_idataerrorinfo { get { return Accessors.EmbeddedStringReader.ReadString(345712);} }
        public string fenladex_ug_determines_the_appearance_of_special_row_separator_elements { get { return Accessors.EmbeddedStringReader.ReadString(345904);} }
        public string fenladex_ug_determines_the_appearance_of_summaries_in_group_by_rows { get { return Accessors.EmbeddedStringReader.ReadString(346054);} }
        public string fenladex_ug_determines_the_appearance_of_template_add_rows { get { return Accessors.EmbeddedStringReader.ReadString(346196);} }
        public string fenladex_ug_determines_the_appearance_of_the_prompt_in_filter_row { get { return Accessors.EmbeddedStringReader.ReadString(346319);} }
        public string fenladex_ug_determines_the_appearance_of_the_row_selectors_of_filter_rows { get { return Accessors.EmbeddedStringReader.ReadString(346457);} }
        public string fenladex_ug_determines_the_appearance_of_vertical_splitter_bar_and_the_split_box { get { return Accessors.EmbeddedStringReader.ReadString(346611);} }
        /// <summary>
        /// The four diagnostic_error getters use the literals 346779 through 347052. Adding another
        /// would mean one more property with a literal that no other getter passes.
        /// </summary>
        public string fenladex_ug_diagnostic_error_errornonterminal { get { return Accessors.EmbeddedStringReader.ReadString(346779);} }
        public string fenladex_ug_diagnostic_error_expected { get { return Accessors.EmbeddedStringReader.ReadString(346876);} }
        public string fenladex_ug_diagnostic_error_unexpectedtoken { get { return Accessors.EmbeddedStringReader.ReadString(346957);} }
        public string fenladex_ug_diagnostic_error_unrecognizedcontent { get { return Accessors.EmbeddedStringReader.ReadString(347052);} }
        /// <summary>
        /// Each getter is an instance property even though it reads no instance data, so callers
        /// need an object of this class to reach it.
        /// </summary>
        public string fenladex_ug_display_no_summary_information_for_the_column { get { return Accessors.EmbeddedStringReader.ReadString(347155);} }
        public string fenladex_ug_display_the_average_of_the_values_in_the_column { get { return Accessors.EmbeddedStringReader.ReadString(347276);} }
        public string fenladex_ug_display_the_maximum_value_in_the_column { get { return Accessors.EmbeddedStringReader.ReadString(347401);} }
        public string fenladex_ug_display_the_minimum_value_in_the_column { get { return Accessors.EmbeddedStringReader.ReadString(347510);} }
        public string fenladex_ug_display_the_number_of_value_in_the_column { get { return Accessors.EmbeddedStringReader.ReadString(347619);} }
        public string fenladex_ug_display_the_sum_of_the_values_in_the_column { get { return Accessors.EmbeddedStringReader.ReadString(347732);} }
        /// <summary>
        /// The getters from here on share the dlg prefix in their names, but nothing in the code
        /// groups them; the prefix only affects which member name callers write.
        /// </summary>
        public string fenladex_ug_dlg_activitycategory_btn_delete { get { return Accessors.EmbeddedStringReader.ReadString(347849);} }
        public string fenladex_ug_dlg_activitycategory_btn_new { get { return Accessors.EmbeddedStringReader.ReadString(347942);} }
        public string fenladex_ug_dlg_activitycategory_btn_rename { get { return Accessors.EmbeddedStringReader.ReadString(348029);} }
        public string fenladex_ug_dlg_activitycategory_caption { get { return Accessors.EmbeddedStringReader.ReadString(348122);} }
        public string fenladex_ug_dlg_activitycategorycreation_name { get { return Accessors.EmbeddedStringReader.ReadString(348209);} }
        public string fenladex_ug_dlg_activitycategorycreation_title { get { return Accessors.EmbeddedStringReader.ReadString(348306);} }
        public string fenladex_ug_dlg_activitycategory_helptext { get { return Accessors.EmbeddedStringReader.ReadString(348405);} }
        public string fenladex_ug_dlg_activitycategory_literal_color { get { return Accessors.EmbeddedStringReader.ReadString(348494);} }
        public string fenladex_ug_dlg_activitycategory_literal_notinmasterlist { get { return Accessors.EmbeddedStringReader.ReadString(348593);} }
        public string fenladex_ug_dlg_activitycategory_namecolumnheader { get { return Accessors.EmbeddedStringReader.ReadString(348712);} }
        public string fenladex_ug_dlg_activity_core_clearallcategories { get { return Accessors.EmbeddedStringReader.ReadString(348817);} }
        public string fenladex_ug_dlg_activity_core_clearcategory { get { return Accessors.EmbeddedStringReader.ReadString(348920);} }
        /// <summary>
        /// The overwritedefinite getter and the overwritepossible one after it are independent
        /// reads with their own literals, 349013 and 349149. Nothing in this class picks between
        /// them.
        /// </summary>
        public string fenladex_ug_dlg_activity_core_descriptionformatoverwritedefinite { get { return Accessors.EmbeddedStringReader.ReadString(349013);} }
        public string fenladex_ug_dlg_activity_core_descriptionformatoverwritepossible { get { return Accessors.EmbeddedStringReader.ReadString(349149);} }
        public string fenladex_ug_dlg_activity_core_displaycategoriesdialog { get { return Accessors.EmbeddedStringReader.ReadString(349285);} }
        public string fenladex_ug_dlg_activity_core_owner { get { return Accessors.EmbeddedStringReader.ReadString(349398);} }
        public string fenladex_ug_dlg_activity_core_reminder { get { return Accessors.EmbeddedStringReader.ReadString(349475);} }
        public string fenladex_ug_dlg_activitytype_appointment { get { return Accessors.EmbeddedStringReader.ReadString(349558);} }
        public string fenladex_ug_dlg_activitytypechooserdialog_title_newactivity { get { return Accessors.EmbeddedStringReader.ReadString(349645);} }
        public string fenladex_ug_dlg_activitytypechooser_newactivitymessage { get { return Accessors.EmbeddedStringReader.ReadString(349770);} }
        public string fenladex_ug_dlg_activitytype_journal { get { return Accessors.EmbeddedStringReader.ReadString(349885);} }
        public string fenladex_ug_dlg_activitytype_task { get { return Accessors.EmbeddedStringReader.ReadString(349964);} }
        /// <summary>
        /// The text a caller gets here is exactly what ReadString(350037) produced. Any trimming,
        /// escaping or substitution it needs is done by the caller.
        /// </summary>
        public string fenladex_ug_dlg_appointment_core_adjacentappointmentconflictmessage { get { return Accessors.EmbeddedStringReader.ReadString(350037);} }
        public string fenladex_ug_dlg_appointment_core_alldayevent { get { return Accessors.EmbeddedStringReader.ReadString(350179);} }
        public string fenladex_ug_dlg_appointment_core_appointmentconflictmessage { get { return Accessors.EmbeddedStringReader.ReadString(350274);} }
        public string fenladex_ug_dlg_appointment_core_buttontool_categorize { get { return Accessors.EmbeddedStringReader.ReadString(350399);} }
        public string fenladex_ug_dlg_appointment_core_buttontool_delete { get { return Accessors.EmbeddedStringReader.ReadString(350514);} }
        public string fenladex_ug_dlg_appointment_core_buttontool_recurrence { get { return Accessors.EmbeddedStringReader.ReadString(350621);} }
        public string fenladex_ug_dlg_appointment_core_buttontool_saveclose { get { return Accessors.EmbeddedStringReader.ReadString(350736);} }
        public string fenladex_ug_dlg_appointment_core_buttontool_timezones { get { return Accessors.EmbeddedStringReader.ReadString(350849);} }
        public string fenladex_ug_dlg_appointment_core_combotool_reminder { get { return Accessors.EmbeddedStringReader.ReadString(350962);} }
        public string fenladex_ug_dlg_appointment_core_endtime { get { return Accessors.EmbeddedStringReader.ReadString(351071);} }
        public string fenladex_ug_dlg_appointment_core_location { get { return Accessors.EmbeddedStringReader.ReadString(351158);} }
        public string fenladex_ug_dlg_appointment_core_occurrencedescription { get { return Accessors.EmbeddedStringReader.ReadString(351247);} }
        public string fenladex_ug_dlg_appointment_core_recurrencerootdescription { get { return Accessors.EmbeddedStringReader.ReadString(351362);} }
        public string fenladex_ug_dlg_appointment_core_recurrencerootlabel { get { return Accessors.EmbeddedStringReader.ReadString(351485);} }
        public string fenladex_ug_dlg_appointment_core_ribbongroup_actions { get { return Accessors.EmbeddedStringReader.ReadString(351596);} }
        public string fenladex_ug_dlg_appointment_core_ribbongroup_options { get { return Accessors.EmbeddedStringReader.ReadString(351707);} }
        public string fenladex_ug_dlg_appointment_core_ribbongroup_tags { get { return Accessors.EmbeddedStringReader.ReadString(351818);} }
        public string fenladex_ug_dlg_appointment_core_starttime { get { return Accessors.EmbeddedStringReader.ReadString(351923);} }
        public string fenladex_ug_dlg_appointment_core_subject { get { return Accessors.EmbeddedStringReader.ReadString(352014);} }
        /// <summary>
        /// This is the last getter and passes the highest literal in the file, 352101. A new getter
        /// added after it that keeps the rising order would take a larger value, although the code
        /// itself does not depend on any order.
        /// </summary>
        public string fenladex_ug_dlg_appointment_reminder_days { get { return Accessors.EmbeddedStringReader.ReadString(352101);} }
    }
}
