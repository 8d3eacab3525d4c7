/*
 * Exposes a run of read-only string properties on TranslationKeys, each of which fetches its text
 * on demand by passing one hard-coded integer to Accessors.EmbeddedStringReader.ReadString and
 * returning whatever comes back. No field, cache or other state lives in this part of the class,
 * so the properties can be read in any order and any number of times, and each read makes a fresh
 * call. The integers rise from the first property to the last and none repeats, so each property
 * here is tied to its own number. Within this file, ReadString is the only code that turns a
 * number into text.
 */
namespace Draritix.Producer.Data
{
    public partial class TranslationKeys : Draritix.Data.ITranslationKeys
    {
        /// <summary>
        /// The class is partial and implements Draritix.Data.ITranslationKeys. Each property here
        /// is get-only and hands back the text stored under one fixed number, so changing a number
        /// changes which text the property shows.
        /// </summary>
        public string fenladex_ug_equals
        {

            // Only a getter is declared, so callers cannot replace the text through this property;
            // an assignment to fenladex_ug_equals fails to compile.
            get
            {
                // Passes 366378, the lowest number in this part of the class. Every later property
                // passes a larger one, up to 380176 for fenladex_ug_lc_animation at the end.
                return Accessors.EmbeddedStringReader.ReadString( 366378 );
            }

        }

        /// <summary>
        /// The gaps between neighbouring numbers are not constant: 43 from fenladex_ug_equals to
        /// here, then 77 to fenladex_ug_error_cell_readonly. No fixed stride links a property's
        /// place to its number.
        /// </summary>
        public string fenladex_ug_errmsgeditorvalnotvalid
        {

            get
            {
                // The result of ReadString goes back unchanged. No trimming, null check or
                // fallback text is applied, so whatever ReadString yields for 366421 is exactly
                // what the caller receives.
                return Accessors.EmbeddedStringReader.ReadString( 366421 );
            }

        }

        public string fenladex_ug_error_cell_readonly
        {

            get
            {
                // Nothing here catches exceptions. If ReadString throws for 366498, the exception
                // surfaces at the point where the caller reads fenladex_ug_error_cell_readonly.
                return Accessors.EmbeddedStringReader.ReadString( 366498 );
            }

        }

        /// <summary>
        /// This short form and the long
        /// fenladex_ug_error_parsing_pattern_please_enter_a_valid_search_pattern are separate
        /// members with separate numbers, 366567 and 366640. Editing one number leaves the other
        /// property's text as it was.
        /// </summary>
        public string fenladex_ug_error_parsing_pattern
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 366567 );
            }

        }

        public string fenladex_ug_error_parsing_pattern_please_enter_a_valid_search_pattern
        {

            get
            {
                // The length of the property name has no effect on the lookup. Only the number
                // 366640 decides which text comes back.
                return Accessors.EmbeddedStringReader.ReadString( 366640 );
            }

        }

        /// <summary>
        /// Pairs with the long regular-expression property below in the same way as the pattern
        /// pair above: 366786 here and 366855 there, each read independently.
        /// </summary>
        public string fenladex_ug_error_parsing_regex
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 366786 );
            }

        }

        public string fenladex_ug_error_parsing_regular_expression_please_enter_a_valid_regular_expression
        {

            get
            {
                // Passes 366855, which lies between the short regex property's 366786 and the
                // copy-operation property's 367031. This keeps the numbers ascending down the
                // file.
                return Accessors.EmbeddedStringReader.ReadString( 366855 );
            }

        }

        /// <summary>
        /// The getter takes no arguments even though the name ends in _0_1. The stored text is
        /// returned as it is, so if callers use it as a format string, the filling in happens
        /// outside this getter.
        /// </summary>
        public string fenladex_ug_error_performing_copy_operation_0_1
        {

            get
            {
                // 367031 belongs to copy. The cut, delete and paste siblings pass 367132, 367231
                // and 367336, so each of the four reads its own entry.
                return Accessors.EmbeddedStringReader.ReadString( 367031 );
            }

        }

        public string fenladex_ug_error_performing_cut_operation_0_1
        {

            get
            {
                // Follows the same pattern as the copy getter. Changing 367132 affects only
                // fenladex_ug_error_performing_cut_operation_0_1.
                return Accessors.EmbeddedStringReader.ReadString( 367132 );
            }

        }

        public string fenladex_ug_error_performing_delete_operation_0_1
        {

            get
            {
                // Sits between cut at 367132 and paste at 367336 in the number order, matching its
                // position between them in the file.
                return Accessors.EmbeddedStringReader.ReadString( 367231 );
            }

        }

        public string fenladex_ug_error_performing_paste_operation_0_1
        {

            get
            {
                // Last of the four _0_1 operation getters. The redo and undo properties that
                // follow have no such suffix and pass 367439 and 367532.
                return Accessors.EmbeddedStringReader.ReadString( 367336 );
            }

        }

        public string fenladex_ug_error_performing_redo_operation
        {

            get
            {
                // Like every getter here, this one calls ReadString on each access. Reading the
                // property twice makes two calls with 367439.
                return Accessors.EmbeddedStringReader.ReadString( 367439 );
            }

        }

        public string fenladex_ug_error_performing_undo_operation
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 367532 );
            }

        }

        public string fenladex_ug_errors
        {

            get
            {
                // Passes 367625. The property just below it,
                // fenladex_ug_e__south_america_standard_time, continues upward with 367668.
                return Accessors.EmbeddedStringReader.ReadString( 367625 );
            }

        }

        /// <summary>
        /// The name is used as it stands. Its getter follows the same single-call rule as the rest,
        /// and 367668 keeps the ascending order between 367625 and 367759.
        /// </summary>
        public string fenladex_ug_e__south_america_standard_time
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 367668 );
            }

        }

        /// <summary>
        /// The after and before event properties pass 367759 and 367876. Swapping these two numbers
        /// would swap the texts the two properties return.
        /// </summary>
        public string fenladex_ug_event_fired_after_a_key_action_is_performed
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 367759 );
            }

        }

        public string fenladex_ug_event_fired_before_a_key_action_is_about_to_be_performed
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 367876 );
            }

        }

        /// <summary>
        /// This property and the six exception_ properties after it only return text. None of these
        /// getters creates or throws an exception object itself.
        /// </summary>
        public string fenladex_ug_exception_asyncoperationpending
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 368020 );
            }

        }

        public string fenladex_ug_exception_cannoteditdataboundnode
        {

            get
            {
                // 368113 follows asyncoperationpending's 368020. The exception_ group runs from
                // 368020 to 368588 without another property in between.
                return Accessors.EmbeddedStringReader.ReadString( 368113 );
            }

        }

        public string fenladex_ug_exception_cannotmodifyselection
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 368210 );
            }

        }

        public string fenladex_ug_exception_datasourceinitializationtimeoutelapsed
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 368303 );
            }

        }

        public string fenladex_ug_exception_keynotfound
        {

            get
            {
                // As with every getter here, a number missing from whatever ReadString reads is
                // not detected here. The outcome for 368430 is whatever ReadString does with it.
                return Accessors.EmbeddedStringReader.ReadString( 368430 );
            }

        }

        public string fenladex_ug_exception_nonolapdatasource
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 368503 );
            }

        }

        public string fenladex_ug_exception_updateinprogress_class
        {

            get
            {
                // Last of the exception_ group at 368588. fenladex_ug_expand follows with 368683.
                return Accessors.EmbeddedStringReader.ReadString( 368588 );
            }

        }

        public string fenladex_ug_expand
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 368683 );
            }

        }

        public string fenladex_ug_fallbacktransactiondescription
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 368726 );
            }

        }

        /// <summary>
        /// Month properties follow file order, not calendar order. fenladex_ug_february passes
        /// 368817, while fenladex_ug_january further down passes the larger 379520.
        /// </summary>
        public string fenladex_ug_february
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 368817 );
            }

        }

        public string fenladex_ug_field_chooser
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 368864 );
            }

        }

        public string fenladex_ug_fiji_standard_time
        {

            get
            {
                // Passes 368921. The time-zone-named properties in this file are spread among the
                // others rather than grouped, and each has its own number.
                return Accessors.EmbeddedStringReader.ReadString( 368921 );
            }

        }

        public string fenladex_ug_filter_based_on_of_the_following_conditions
        {

            get
            {
                // 368988 here. The next property, fenladex_ug_filterclearbuttontooltip_filtercell,
                // uses 369105.
                return Accessors.EmbeddedStringReader.ReadString( 368988 );
            }

        }

        public string fenladex_ug_filterclearbuttontooltip_filtercell
        {

            get
            {
                // The filtercell and rowselector tooltip properties pass 369105 and 369206 and are
                // read independently of each other.
                return Accessors.EmbeddedStringReader.ReadString( 369105 );
            }

        }

        public string fenladex_ug_filterclearbuttontooltip_rowselector
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 369206 );
            }

        }

        public string fenladex_ug_filterdialogallcomboitem
        {

            get
            {
                // The all and any combo-item properties pass 369309 and 369388. They are separate
                // members with separate numbers.
                return Accessors.EmbeddedStringReader.ReadString( 369309 );
            }

        }

        public string fenladex_ug_filterdialoganycomboitem
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 369388 );
            }

        }

        public string fenladex_ug_filterdialogapplylabeltext
        {

            get
            {
                // The filterdialog properties run from 369467 to 370140 in file order, so their
                // numbers also rise in file order.
                return Accessors.EmbeddedStringReader.ReadString( 369467 );
            }

        }

        public string fenladex_ug_filterdialogcancelbuttontext
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 369550 );
            }

        }

        public string fenladex_ug_filterdialogconditionaddbuttontext
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 369637 );
            }

        }

        public string fenladex_ug_filterdialogconditiondeletebuttontext
        {

            get
            {
                // Passes 369736. The accessible-description property after it uses 369841.
                return Accessors.EmbeddedStringReader.ReadString( 369736 );
            }

        }

        public string fenladex_ug_filterdialogdeletebutton_accessibledescription
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 369841 );
            }

        }

        public string fenladex_ug_filterdialogokbuttonnofilterstext
        {

            get
            {
                // The no-filters OK text, 369964, and the plain OK text, 370061, are separate
                // entries. Callers choosing between them do so outside this class.
                return Accessors.EmbeddedStringReader.ReadString( 369964 );
            }

        }

        public string fenladex_ug_filterdialogokbuttontext
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 370061 );
            }

        }

        public string fenladex_ug_filterdialogtitle
        {

            get
            {
                // 370140 ends the filterdialog run. The long drop-down image properties continue
                // at 370205.
                return Accessors.EmbeddedStringReader.ReadString( 370140 );
            }

        }

        public string fenladex_ug_filter_drop_down_button_image_shown_on_the_column_headers_with_row_filtering_enabled
        {

            get
            {
                // This property and the next one, which adds the _and_has_active_row_filters
                // suffix, pass 370205 and 370405. Each returns only its own entry.
                return Accessors.EmbeddedStringReader.ReadString( 370205 );
            }

        }

        public string fenladex_ug_filter_drop_down_button_image_shown_on_the_column_headers_with_row_filtering_enabled_and_has_active_row_filters
        {

            get
            {
                // Passes 370405. The following fenladex_ug_filter_row uses 370659.
                return Accessors.EmbeddedStringReader.ReadString( 370405 );
            }

        }

        public string fenladex_ug_filter_row
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 370659 );
            }

        }

        public string fenladex_ug_filterselectorbutton_cancel
        {

            get
            {
                // The cancel and OK filter-selector properties pass 370710 and 370795.
                return Accessors.EmbeddedStringReader.ReadString( 370710 );
            }

        }

        public string fenladex_ug_filterselectorbutton_ok
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 370795 );
            }

        }

        public string fenladex_ug_fired_after_the_filter_drop_down_is_populated_by_the_ultragrid
        {

            get
            {
                // The before and after drop-down properties are not adjacent in the file. The
                // after one passes 370872 here, and the before one passes 371303 further down.
                return Accessors.EmbeddedStringReader.ReadString( 370872 );
            }

        }

        public string fenladex_ug_fired_after_the_user_has_modified_row_filters_for_a_column
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 371028 );
            }

        }

        public string fenladex_ug_fired_before_the_data_error_tooltip_is_displayed
        {

            get
            {
                // Passes 371176, which lies between the two row-filter event properties at 371028
                // and 371461.
                return Accessors.EmbeddedStringReader.ReadString( 371176 );
            }

        }

        public string fenladex_ug_fired_before_the_filter_drop_down_is_populated_by_the_ultragrid
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 371303 );
            }

        }

        public string fenladex_ug_fired_when_the_user_modifies_row_filters_for_a_column
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 371461 );
            }

        }

        public string fenladex_ug_fixedheaders_fixheaderswapitem
        {

            get
            {
                // The three fixedheaders properties pass 371599, 371690 and 371793.
                // fenladex_ug_fix_header follows at 371888.
                return Accessors.EmbeddedStringReader.ReadString( 371599 );
            }

        }

        public string fenladex_ug_fixedheaders_unfixallheadersswapitem
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 371690 );
            }

        }

        public string fenladex_ug_fixedheaders_unfixheaderswapitem
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 371793 );
            }

        }

        public string fenladex_ug_fix_header
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 371888 );
            }

        }

        public string fenladex_ug_fle_standard_time
        {

            get
            {
                // Passes 371939 for this time-zone-named property. Nothing in the getter depends
                // on what the name says.
                return Accessors.EmbeddedStringReader.ReadString( 371939 );
            }

        }

        public string fenladex_ug_formulaerror_unrecognizedfunction
        {

            get
            {
                // The two formulaerror properties pass 372004 and 372101, with the datediff one
                // second.
                return Accessors.EmbeddedStringReader.ReadString( 372004 );
            }

        }

        public string fenladex_ug_formulaerror_unsupportedfunction_datediff
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 372101 );
            }

        }

        public string fenladex_ug_further_information
        {

            get
            {
                // Passes 372214. It is the last property before the ganttview context-menu group
                // starts at 372283.
                return Accessors.EmbeddedStringReader.ReadString( 372214 );
            }

        }

        public string fenladex_ug_ganttviewcontextmenuitem_addsubtask_text
        {

            get
            {
                // The ten ganttviewcontextmenuitem properties run from 372283 to 373290. Each
                // getter follows the same single-call form.
                return Accessors.EmbeddedStringReader.ReadString( 372283 );
            }

        }

        public string fenladex_ug_ganttviewcontextmenuitem_collapsetask_text
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 372394 );
            }

        }

        public string fenladex_ug_ganttviewcontextmenuitem_disabletask_text
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 372509 );
            }

        }

        public string fenladex_ug_ganttviewcontextmenuitem_enabletask_text
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 372622 );
            }

        }

        public string fenladex_ug_ganttviewcontextmenuitem_expandtask_text
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 372733 );
            }

        }

        public string fenladex_ug_ganttviewcontextmenuitem_indenttask_text
        {

            get
            {
                // The indent and outdent properties pass 372844 and 373066. The inserttask
                // property's 372955 sits between them in both file order and number order.
                return Accessors.EmbeddedStringReader.ReadString( 372844 );
            }

        }

        public string fenladex_ug_ganttviewcontextmenuitem_inserttask_text
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 372955 );
            }

        }

        public string fenladex_ug_ganttviewcontextmenuitem_outdenttask_text
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 373066 );
            }

        }

        public string fenladex_ug_ganttviewcontextmenuitem_removetask_text
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 373179 );
            }

        }

        public string fenladex_ug_ganttviewcontextmenuitem_showdialog_text
        {

            get
            {
                // Closes the ganttview group at 373290. fenladex_ug_gbcr follows at 373401.
                return Accessors.EmbeddedStringReader.ReadString( 373290 );
            }

        }

        public string fenladex_ug_gbcr
        {

            get
            {
                // The short name has no bearing on the lookup. This getter passes 373401 like any
                // other.
                return Accessors.EmbeddedStringReader.ReadString( 373401 );
            }

        }

        public string fenladex_ug_generatetablecolumnname
        {

            get
            {
                // The table-column-name and table-name properties pass 373440 and 373517.
                return Accessors.EmbeddedStringReader.ReadString( 373440 );
            }

        }

        public string fenladex_ug_generatetablename
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 373517 );
            }

        }

        public string fenladex_ug_georgian_standard_time
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 373582 );
            }

        }

        public string fenladex_ug_gets_fired_after_the_user_resizes_a_header_or_a_cell_in_the_row_layout_mode
        {

            get
            {
                // The after-resize property passes 373657, and the during-resize property that
                // follows passes 373839. These are two independent entries.
                return Accessors.EmbeddedStringReader.ReadString( 373657 );
            }

        }

        public string fenladex_ug_gets_fired_when_the_user_resizes_a_header_or_a_cell_in_the_row_layout_mode
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 373839 );
            }

        }

        public string fenladex_ug_gets_or_sets_summary_footer_caption_substitution_string
        {

            // The name contains gets_or_sets, but the C# property has only a getter. Nothing in
            // this class lets the text be set.
            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 374019 );
            }

        }

        public string fenladex_ug_gets_sets_the_component_that_will_perform_spell_checking_for_cells_of_this_column
        {

            get
            {
                // The same holds for the gets_sets properties from here to 816: each can be read
                // and none can be assigned.
                return Accessors.EmbeddedStringReader.ReadString( 374161 );
            }

        }

        public string fenladex_ug_gets_sets_the_image_used_to_draw_the_ascending_sort_indicator_of_a_grid_column
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 374355 );
            }

        }

        public string fenladex_ug_gets_sets_the_image_used_to_draw_the_descending_sort_indicator_of_a_grid_column
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 374543 );
            }

        }

        public string fenladex_ug_gets_sets_the_mode_for_automatic_completion_of_text_typed_in_the_edit_portion
        {

            get
            {
                // Passes 374733, the last of the gets_sets run that began at 374161.
                return Accessors.EmbeddedStringReader.ReadString( 374733 );
            }

        }

        public string fenladex_ug_gmt_standard_time
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 374919 );
            }

        }

        public string fenladex_ug_grand_summaries
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 374984 );
            }

        }

        public string fenladex_ug_greater_than
        {

            get
            {
                // The greater_than and greater_than_or_equal_to properties pass 375045 and 375100.
                return Accessors.EmbeddedStringReader.ReadString( 375045 );
            }

        }

        public string fenladex_ug_greater_than_or_equal_to
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 375100 );
            }

        }

        public string fenladex_ug_greenland_standard_time
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 375179 );
            }

        }

        public string fenladex_ug_greenwich_standard_time
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 375256 );
            }

        }

        public string fenladex_ug_grid_error_messageboxtext_generic
        {

            get
            {
                // The three grid_error properties pass 375333, 375430 and 375529, and each returns
                // text only.
                return Accessors.EmbeddedStringReader.ReadString( 375333 );
            }

        }

        public string fenladex_ug_grid_error_messageboxtitle_generic
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 375430 );
            }

        }

        public string fenladex_ug_grid_error_messageboxtitle_taskexception
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 375529 );
            }

        }

        public string fenladex_ug_groupby_box
        {

            get
            {
                // The groupby properties from here to fenladex_ug_groupbybuttontooltip run from
                // 375640 to 375994.
                return Accessors.EmbeddedStringReader.ReadString( 375640 );
            }

        }

        public string fenladex_ug_groupbyboxdefaultprompt
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 375693 );
            }

        }

        public string fenladex_ug_groupbyboxdefaultpromptmultibandcardview
        {

            get
            {
                // The multiband and singleband card-view prompts pass 375770 and 375881. They are
                // distinct from the default prompt's 375693.
                return Accessors.EmbeddedStringReader.ReadString( 375770 );
            }

        }

        public string fenladex_ug_groupbyboxdefaultpromptsinglebandcardview
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 375881 );
            }

        }

        public string fenladex_ug_groupbybuttontooltip
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 375994 );
            }

        }

        public string fenladex_ug_groups_and_columns
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 376065 );
            }

        }

        public string fenladex_ug_groupuielementaccessibleobject_displayname_date
        {

            get
            {
                // The date and owner display-name properties pass 376132 and 376257.
                return Accessors.EmbeddedStringReader.ReadString( 376132 );
            }

        }

        public string fenladex_ug_groupuielementaccessibleobject_displayname_owner
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 376257 );
            }

        }

        public string fenladex_ug_gtb_standard_time
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 376384 );
            }

        }

        public string fenladex_ug_hawaiian_standard_time
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 376449 );
            }

        }

        public string fenladex_ug_headersaretootalltoprint_text
        {

            get
            {
                // Passes 376524 and returns the text without any formatting.
                return Accessors.EmbeddedStringReader.ReadString( 376524 );
            }

        }

        public string fenladex_ug_horizontal_coordinate_in_the_row_layout
        {

            get
            {
                // The horizontal coordinate, span and weight properties pass 376613, 376722 and
                // 376807.
                return Accessors.EmbeddedStringReader.ReadString( 376613 );
            }

        }

        public string fenladex_ug_horizontal_span_of_the_cell
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 376722 );
            }

        }

        public string fenladex_ug_horizontal_weight_of_the_cell
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 376807 );
            }

        }

        public string fenladex_ug_htmlparseerror_charsetmismatch_reason
        {

            get
            {
                // The five htmlparseerror properties pass numbers from 376896 up to 377318, in
                // file order.
                return Accessors.EmbeddedStringReader.ReadString( 376896 );
            }

        }

        public string fenladex_ug_htmlparseerror_endtaginvalidhere_reason
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 377001 );
            }

        }

        public string fenladex_ug_htmlparseerror_endtagnotrequired_reason
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 377110 );
            }

        }

        public string fenladex_ug_htmlparseerror_tagnotclosed_reason
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 377219 );
            }

        }

        public string fenladex_ug_htmlparseerror_tagnotopened_reason
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 377318 );
            }

        }

        public string fenladex_ug_illegal_data_value
        {

            get
            {
                // The short illegal-data-value property passes 377417. The long date-constraint
                // variant passes 377484 and is read independently.
                return Accessors.EmbeddedStringReader.ReadString( 377417 );
            }

        }

        public string fenladex_ug_illegal_data_value_specified_date_value_does_not_fall_within_mindate_and_maxdate_constraints
        {

            get
            {
                // The long name does not change the call. Only 377484 selects the text.
                return Accessors.EmbeddedStringReader.ReadString( 377484 );
            }

        }

        public string fenladex_ug_illegal_date_format
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 377700 );
            }

        }

        public string fenladex_ug_india_standard_time
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 377769 );
            }

        }

        public string fenladex_ug_indicates_whether_grid_will_exit_edit_mode_when_left
        {

            get
            {
                // Passes 377838. The indicates_whether properties through 1176 rise to 378198.
                return Accessors.EmbeddedStringReader.ReadString( 377838 );
            }

        }

        public string fenladex_ug_indicates_whether_row_filtering_is_allowed
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 377974 );
            }

        }

        public string fenladex_ug_indicates_whether_summaries_are_allowed
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 378089 );
            }

        }

        public string fenladex_ug_indicates_whether_to_pre_load_rows_or_load_rows_as_they_are_needed
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 378198 );
            }

        }

        public string fenladex_ug_invalid_datasource_rowedittemplate
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 378362 );
            }

        }

        public string fenladex_ug_invalid_displayformat_more_info
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 378461 );
            }

        }

        public string fenladex_ug_invalideditorvalue_error_message
        {

            get
            {
                // The error message and its _prefix variant pass 378554 and 378649 as separate
                // entries.
                return Accessors.EmbeddedStringReader.ReadString( 378554 );
            }

        }

        public string fenladex_ug_invalideditorvalue_error_message_prefix
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 378649 );
            }

        }

        public string fenladex_ug_invalid_regular_expression
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 378758 );
            }

        }

        public string fenladex_ug_invalid_regular_expression_0
        {

            get
            {
                // The name ends in _0, but no argument is passed or applied here. 378841 is the
                // only input to ReadString.
                return Accessors.EmbeddedStringReader.ReadString( 378841 );
            }

        }

        public string fenladex_ug_invalid_search_pattern
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 378928 );
            }

        }

        public string fenladex_ug_invalid_search_pattern_w_text
        {

            get
            {
                // The _w_text variants pass 379003 and 379163, each paired with a shorter name at
                // 378928 and 379092.
                return Accessors.EmbeddedStringReader.ReadString( 379003 );
            }

        }

        public string fenladex_ug_invalid_search_regex
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 379092 );
            }

        }

        public string fenladex_ug_invalid_search_regex_w_text
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 379163 );
            }

        }

        public string fenladex_ug_invalid_selection_the_selection_must_be_rectangular
        {

            get
            {
                // Passes 379248. It is followed by the time-zone-named properties at 379382 and
                // 379449.
                return Accessors.EmbeddedStringReader.ReadString( 379248 );
            }

        }

        public string fenladex_ug_iran_standard_time
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 379382 );
            }

        }

        public string fenladex_ug_israel_standard_time
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 379449 );
            }

        }

        public string fenladex_ug_january
        {

            get
            {
                // 379520 here, but february passes 368817 earlier in the file. The number order
                // follows file position, not month order.
                return Accessors.EmbeddedStringReader.ReadString( 379520 );
            }

        }

        public string fenladex_ug_jordan_standard_time
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 379565 );
            }

        }

        public string fenladex_ug_july
        {

            get
            {
                // The july and june properties pass 379636 and 379675, again in file order rather
                // than calendar order.
                return Accessors.EmbeddedStringReader.ReadString( 379636 );
            }

        }

        public string fenladex_ug_june
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 379675 );
            }

        }

        public string fenladex_ug_kamchatka_standard_time
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 379714 );
            }

        }

        public string fenladex_ug_korea_standard_time
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 379791 );
            }

        }

        public string fenladex_ug_last_month
        {

            get
            {
                // The last_month, last_quarter, last_week and last_year properties pass 379860,
                // 379911, 379966 and 380015.
                return Accessors.EmbeddedStringReader.ReadString( 379860 );
            }

        }

        public string fenladex_ug_last_quarter
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 379911 );
            }

        }

        public string fenladex_ug_last_week
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 379966 );
            }

        }

        public string fenladex_ug_last_year
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 380015 );
            }

        }

        public string fenladex_ug_later_this_month
        {

            get
            {
                return Accessors.EmbeddedStringReader.ReadString( 380064 );
            }

        }

        public string fenladex_ug_lc_action
        {

            get
            {
                // Passes 380127. It is one of the two lc_ properties that end this part of the
                // class.
                return Accessors.EmbeddedStringReader.ReadString( 380127 );
            }

        }

        public string fenladex_ug_lc_animation
        {

            get
            {
                // Passes 380176, the highest number here. A property added after this one would
                // keep the ascending order only if it used a larger number.
                return Accessors.EmbeddedStringReader.ReadString( 380176 );
            }

        }

    }

}
