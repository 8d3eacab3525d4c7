#pragma warning disable 1591   // Ignore "Missing XML comment for publicly visible type".
#pragma warning disable 419  // Ignore ambiguous reference in cref

namespace Draritix.Producer.Data
{
    using Draritix.Data;

    /// <summary>
    /// Dynamically generated class to capture language constants.
    /// 
    /// See file "Translations.[language].resx" for the defined constants.
    /// </summary>
    public partial class Translations : TranslationsBase
    {
        /// <summary>
        /// Metadata group name for grpSystemSounds
        /// </summary>
        public string fenladex_ug_soundeditor_grpsystemsounds_text 
        { 
            // The key keeps its mixed case and the ".Text" suffix, while the property name is
            // lowercased with the dot turned into an underscore. Renaming the property leaves the
            // looked-up key unchanged. The key has to be edited separately to match the entry name
            // in the resource files.
            get { return GetTranslation(@"fenladex_ug_soundeditor_grpSystemSounds.Text"); } 
        }
        /// <summary>
        /// Metadata display name for None
        /// </summary>
        public string fenladex_ug_soundeditor_none 
        { 
            // Nothing is stored in this class, so every read calls GetTranslation again. Any
            // language change made through the base class shows up on the next read.
            get { return GetTranslation(@"fenladex_ug_soundeditor_None"); } 
        }
        /// <summary>
        /// Metadata filter for openFileDialog
        /// </summary>
        public string fenladex_ug_soundeditor_openfiledialog_filter 
        { 
            // The ".Filter" suffix is part of the key, not a member access. It sits beside the
            // ".Text" key for the same dialog, so these two keys differ only after the dot.
            get { return GetTranslation(@"fenladex_ug_soundeditor_openFileDialog.Filter"); } 
        }
        /// <summary>
        /// Metadata text for openFileDialog
        /// </summary>
        public string fenladex_ug_soundeditor_openfiledialog_text 
        { 
            // This key and the filter key above share the "openFileDialog" prefix. Both must exist
            // in each language file for the dialog's texts to resolve.
            get { return GetTranslation(@"fenladex_ug_soundeditor_openFileDialog.Text"); } 
        }
        /// <summary>
        /// Metadata title for soundEditor
        /// </summary>
        public string fenladex_ug_soundeditor_title 
        { 
            // The key spells "soundEditor" with a capital E, unlike the "soundeditor" keys above
            // it. Its casing therefore can't be derived from the property name and has to be
            // copied exactly.
            get { return GetTranslation(@"fenladex_ug_soundEditor_Title"); } 
        }
        /// <summary>
        /// Metadata default title for SouthAfricaStandardTime
        /// </summary>
        public string fenladex_ug_south_africa_standard_time 
        { 
            // Time zone keys use underscores between words, while the summary names the zone in
            // one word. The key string, not the summary, is what must match the resource entry.
            get { return GetTranslation(@"fenladex_ug_South_Africa_Standard_Time"); } 
        }
        /// <summary>
        /// Metadata description for April
        /// </summary>
        public string fenladex_ug_specialfilteroperand_april 
        { 
            // The month and period keys below all share the "SpecialFilterOperand_" prefix
            // followed by one capitalized word. A new entry of this family should follow the same
            // shape so its key and property stay in step.
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_April"); } 
        }
        /// <summary>
        /// Metadata description for August
        /// </summary>
        public string fenladex_ug_specialfilteroperand_august 
        { 
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_August"); } 
        }
        /// <summary>
        /// Metadata description for December
        /// </summary>
        public string fenladex_ug_specialfilteroperand_december 
        { 
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_December"); } 
        }
        /// <summary>
        /// Metadata description for February
        /// </summary>
        public string fenladex_ug_specialfilteroperand_february 
        { 
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_February"); } 
        }
        /// <summary>
        /// Metadata description for January
        /// </summary>
        public string fenladex_ug_specialfilteroperand_january 
        { 
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_January"); } 
        }
        /// <summary>
        /// Metadata description for July
        /// </summary>
        public string fenladex_ug_specialfilteroperand_july 
        { 
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_July"); } 
        }
        /// <summary>
        /// Metadata description for June
        /// </summary>
        public string fenladex_ug_specialfilteroperand_june 
        { 
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_June"); } 
        }
        /// <summary>
        /// Metadata description for LastMonth
        /// </summary>
        public string fenladex_ug_specialfilteroperand_lastmonth 
        { 
            // The relative periods (Last, This, Next) are separate keys from the fixed month and
            // quarter names. Each needs its own entry in every language file.
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_LastMonth"); } 
        }
        /// <summary>
        /// Metadata description for LastQuarter
        /// </summary>
        public string fenladex_ug_specialfilteroperand_lastquarter 
        { 
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_LastQuarter"); } 
        }
        /// <summary>
        /// Metadata description for LastWeek
        /// </summary>
        public string fenladex_ug_specialfilteroperand_lastweek 
        { 
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_LastWeek"); } 
        }
        /// <summary>
        /// Metadata description for LastYear
        /// </summary>
        public string fenladex_ug_specialfilteroperand_lastyear 
        { 
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_LastYear"); } 
        }
        /// <summary>
        /// Metadata description for March
        /// </summary>
        public string fenladex_ug_specialfilteroperand_march 
        { 
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_March"); } 
        }
        /// <summary>
        /// Metadata description for May
        /// </summary>
        public string fenladex_ug_specialfilteroperand_may 
        { 
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_May"); } 
        }
        /// <summary>
        /// Metadata description for NextMonth
        /// </summary>
        public string fenladex_ug_specialfilteroperand_nextmonth 
        { 
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_NextMonth"); } 
        }
        /// <summary>
        /// Metadata description for NextQuarter
        /// </summary>
        public string fenladex_ug_specialfilteroperand_nextquarter 
        { 
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_NextQuarter"); } 
        }
        /// <summary>
        /// Metadata description for NextWeek
        /// </summary>
        public string fenladex_ug_specialfilteroperand_nextweek 
        { 
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_NextWeek"); } 
        }
        /// <summary>
        /// Metadata description for NextYear
        /// </summary>
        public string fenladex_ug_specialfilteroperand_nextyear 
        { 
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_NextYear"); } 
        }
        /// <summary>
        /// Metadata description for November
        /// </summary>
        public string fenladex_ug_specialfilteroperand_november 
        { 
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_November"); } 
        }
        /// <summary>
        /// Metadata description for October
        /// </summary>
        public string fenladex_ug_specialfilteroperand_october 
        { 
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_October"); } 
        }
        /// <summary>
        /// Metadata description for Quarter1
        /// </summary>
        public string fenladex_ug_specialfilteroperand_quarter1 
        { 
            // The quarter number is part of the key and the property name alike. Quarter1 and
            // Quarter2 are therefore two distinct keys, not one key with an index.
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_Quarter1"); } 
        }
        /// <summary>
        /// Metadata description for Quarter2
        /// </summary>
        public string fenladex_ug_specialfilteroperand_quarter2 
        { 
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_Quarter2"); } 
        }
        /// <summary>
        /// Metadata description for Quarter3
        /// </summary>
        public string fenladex_ug_specialfilteroperand_quarter3 
        { 
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_Quarter3"); } 
        }
        /// <summary>
        /// Metadata description for Quarter4
        /// </summary>
        public string fenladex_ug_specialfilteroperand_quarter4 
        { 
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_Quarter4"); } 
        }
        /// <summary>
        /// Metadata description for September
        /// </summary>
        public string fenladex_ug_specialfilteroperand_september 
        { 
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_September"); } 
        }
        /// <summary>
        /// Metadata description for ThisMonth
        /// </summary>
        public string fenladex_ug_specialfilteroperand_thismonth 
        { 
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_ThisMonth"); } 
        }
        /// <summary>
        /// Metadata description for ThisQuarter
        /// </summary>
        public string fenladex_ug_specialfilteroperand_thisquarter 
        { 
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_ThisQuarter"); } 
        }
        /// <summary>
        /// Metadata description for ThisWeek
        /// </summary>
        public string fenladex_ug_specialfilteroperand_thisweek 
        { 
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_ThisWeek"); } 
        }
        /// <summary>
        /// Metadata description for ThisYear
        /// </summary>
        public string fenladex_ug_specialfilteroperand_thisyear 
        { 
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_ThisYear"); } 
        }
        /// <summary>
        /// Metadata description for Today
        /// </summary>
        public string fenladex_ug_specialfilteroperand_today 
        { 
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_Today"); } 
        }
        /// <summary>
        /// Metadata description for Tomorrow
        /// </summary>
        public string fenladex_ug_specialfilteroperand_tomorrow 
        { 
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_Tomorrow"); } 
        }
        /// <summary>
        /// Metadata description for YearToDate
        /// </summary>
        public string fenladex_ug_specialfilteroperand_yeartodate 
        { 
            // YearToDate is one key even though it names a span rather than a single period.
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_YearToDate"); } 
        }
        /// <summary>
        /// Metadata description for Yesterday
        /// </summary>
        public string fenladex_ug_specialfilteroperand_yesterday 
        { 
            get { return GetTranslation(@"fenladex_ug_SpecialFilterOperand_Yesterday"); } 
        }
        /// <summary>
        /// Metadata description for AdjustColumnWidth
        /// </summary>
        public string fenladex_ug_specifies_column_autosizing_mode_if_allowcolsizing_is_set_to_none_then_this_is_ignored 
        { 
            // This key is a full sentence turned into an identifier, and the summary text above
            // differs from it. Only the literal string decides which resource entry is read.
            get { return GetTranslation(@"fenladex_ug_Specifies_column_autosizing_mode_if_AllowColSizing_is_set_to_None_then_this_is_ignored"); } 
        }
        /// <summary>
        /// Metadata description for How merged cells are displayed to the end-user.
        /// </summary>
        public string fenladex_ug_specifies_how_cell_merging_is_performed 
        { 
            get { return GetTranslation(@"fenladex_ug_Specifies_how_cell_merging_is_performed"); } 
        }
        /// <summary>
        /// Metadata description for How the cells are navigated when the  END-User presses the UP and DOWN keys.
        /// </summary>
        public string fenladex_ug_specifies_how_cells_are_navigated_when_using_up_and_down_arrow_keys 
        { 
            // The key keeps "UP" and "DOWN" in capitals while the property name is fully
            // lowercased. The two can't be generated from each other by case alone.
            get { return GetTranslation(@"fenladex_ug_Specifies_how_cells_are_navigated_when_using_UP_and_DOWN_arrow_keys"); } 
        }
        /// <summary>
        /// Metadata description for How the multiple cells are range selected using mouse or keyboard.
        /// </summary>
        public string fenladex_ug_specifies_how_multiple_cells_are_range_selected_using_mouse_and_keyboard 
        { 
            get { return GetTranslation(@"fenladex_ug_Specifies_how_multiple_cells_are_range_selected_using_mouse_and_keyboard"); } 
        }
        /// <summary>
        /// Metadata description for How the cells get rendered in the UI element.
        /// </summary>
        public string fenladex_ug_specifies_how_the_cells_get_rendered 
        { 
            get { return GetTranslation(@"fenladex_ug_Specifies_how_the_cells_get_rendered"); } 
        }
        /// <summary>
        /// Metadata description for How the empty rows are displayed in the UI element.
        /// </summary>
        public string fenladex_ug_specifies_how_the_empty_rows_are_displayed 
        { 
            get { return GetTranslation(@"fenladex_ug_Specifies_how_the_empty_rows_are_displayed"); } 
        }
        /// <summary>
        /// Metadata description for How to load/show new bands in data source.
        /// </summary>
        public string fenladex_ug_specifies_how_to_load_new_bands_in_data_source 
        { 
            get { return GetTranslation(@"fenladex_ug_Specifies_how_to_load_new_bands_in_data_source"); } 
        }
        /// <summary>
        /// Metadata description for How to load/show new columns in data source.
        /// </summary>
        public string fenladex_ug_specifies_how_to_load_new_columns_in_data_source 
        { 
            get { return GetTranslation(@"fenladex_ug_Specifies_how_to_load_new_columns_in_data_source"); } 
        }
        /// <summary>
        /// Metadata description for If and how headers are displayed.
        /// </summary>
        public string fenladex_ug_specifies_if_and_how_headers_are_displayed 
        { 
            get { return GetTranslation(@"fenladex_ug_Specifies_if_and_how_headers_are_displayed"); } 
        }
        /// <summary>
        /// Metadata description for If and which of the multi-cell operations the user is allowed to perform in the UI element.
        /// </summary>
        public string fenladex_ug_specifies_if_and_which_of_the_multi_cell_operations_the_user_is_allowed_to_perform 
        { 
            get { return GetTranslation(@"fenladex_ug_Specifies_if_and_which_of_the_multi_cell_operations_the_user_is_allowed_to_perform"); } 
        }
        /// <summary>
        /// Metadata description for Specifies the action to take on the filtered out rows.
        /// </summary>
        public string fenladex_ug_specifies_the_action_to_take_on_filtered_out_rows 
        { 
            get { return GetTranslation(@"fenladex_ug_Specifies_the_action_to_take_on_filtered_out_rows"); } 
        }
        /// <summary>
        /// Metadata description for The behavior when the user attempts to leave a cell after entering a value that is invalid.
        /// </summary>
        public string fenladex_ug_specifies_the_behavior_when_the_user_attempts_to_leave_a_cell_after_entering_an_invalid_value 
        { 
            // The key says "an_invalid_value" while the summary says "a value that is invalid".
            // The key string is authoritative.
            get { return GetTranslation(@"fenladex_ug_Specifies_the_behavior_when_the_user_attempts_to_leave_a_cell_after_entering_an_invalid_value"); } 
        }
        /// <summary>
        /// Metadata description for Gets/sets the cell value  delimiter when copying to clipboard.
        /// </summary>
        public string fenladex_ug_specifies_the_cell_value_delimiter_when_copying_to_the_clipboard 
        { 
            // The delimiter key and the separator key below differ by one word. Swapping them
            // would show the other option's text without any error at compile time.
            get { return GetTranslation(@"fenladex_ug_Specifies_the_cell_value_delimiter_when_copying_to_the_clipboard"); } 
        }
        /// <summary>
        /// Metadata description for Gets/sets the cell value  separator when copying to clipboard.
        /// </summary>
        public string fenladex_ug_specifies_the_cell_value_separator_when_copying_to_the_clipboard 
        { 
            get { return GetTranslation(@"fenladex_ug_Specifies_the_cell_value_separator_when_copying_to_the_clipboard"); } 
        }
        /// <summary>
        /// Metadata description for Specifies the insets around the cell.
        /// </summary>
        public string fenladex_ug_specifies_the_insets_around_the_cell 
        { 
            get { return GetTranslation(@"fenladex_ug_Specifies_the_insets_around_the_cell"); } 
        }
        /// <summary>
        /// Metadata description for Specifies the insets around the label area.
        /// </summary>
        public string fenladex_ug_specifies_the_insets_around_the_label 
        { 
            get { return GetTranslation(@"fenladex_ug_Specifies_the_insets_around_the_label"); } 
        }
        /// <summary>
        /// Metadata description for Gets/sets the logical row separator when copying to clipboard.
        /// </summary>
        public string fenladex_ug_specifies_the_logical_row_separator_when_copying_to_the_clipboard 
        { 
            // Logical row separator is a third clipboard key, distinct from the cell value
            // separator above.
            get { return GetTranslation(@"fenladex_ug_Specifies_the_logical_row_separator_when_copying_to_the_clipboard"); } 
        }
        /// <summary>
        /// Metadata description for Specifies the minimum row height.
        /// </summary>
        public string fenladex_ug_specifies_the_minimum_row_height 
        { 
            get { return GetTranslation(@"fenladex_ug_Specifies_the_minimum_row_height"); } 
        }
        /// <summary>
        /// Metadata description for Specifies the order in which cells are tabbed (navigation) when TabKeyNavigation is specified at the control-level.
        /// </summary>
        public string fenladex_ug_specifies_the_order_in_which_cells_are_tabbed 
        { 
            get { return GetTranslation(@"fenladex_ug_Specifies_the_order_in_which_cells_are_tabbed"); } 
        }
        /// <summary>
        /// Metadata description for Specifies where the column labels are drawn.
        /// </summary>
        public string fenladex_ug_specifies_where_the_column_labels_are_displayed 
        { 
            get { return GetTranslation(@"fenladex_ug_Specifies_where_the_column_labels_are_displayed"); } 
        }
        /// <summary>
        /// Metadata description for Specifies the type of presentation for the cell, column or grid label.
        /// </summary>
        public string fenladex_ug_specifies_where_the_label_is_displayed 
        { 
            get { return GetTranslation(@"fenladex_ug_Specifies_where_the_label_is_displayed"); } 
        }
        /// <summary>
        /// Metadata description for Specifies whether a calculating message gets/is shown.
        /// </summary>
        public string fenladex_ug_specifies_whether_a_calculating_message_is_shown 
        { 
            get { return GetTranslation(@"fenladex_ug_Specifies_whether_a_calculating_message_is_shown"); } 
        }
        /// <summary>
        /// Metadata description for Specifies whether a calculating message gets/is shown in cells.
        /// </summary>
        public string fenladex_ug_specifies_whether_a_calculating_message_is_shown_in_cells 
        { 
            // The plain, "in_cells" and "in_summaries" variants are three separate keys. Each
            // property reads only its own.
            get { return GetTranslation(@"fenladex_ug_Specifies_whether_a_calculating_message_is_shown_in_cells"); } 
        }
        /// <summary>
        /// Metadata description for Specifies whether a calculating message gets/is shown in summaries.
        /// </summary>
        public string fenladex_ug_specifies_whether_a_calculating_message_is_shown_in_summaries 
        { 
            get { return GetTranslation(@"fenladex_ug_Specifies_whether_a_calculating_message_is_shown_in_summaries"); } 
        }
        /// <summary>
        /// Metadata description for Specifies whether ink editor buttons gets/is shown in cells.
        /// </summary>
        public string fenladex_ug_specifies_whether_ink_editor_buttons_get_shown_in_cells 
        { 
            get { return GetTranslation(@"fenladex_ug_Specifies_whether_ink_editor_buttons_get_shown_in_cells"); } 
        }
        /// <summary>
        /// Metadata description for Specifies whether the row selectors of empty rows are displayed.
        /// </summary>
        public string fenladex_ug_specifies_whether_the_row_selectors_of_empty_rows_are_displayed 
        { 
            get { return GetTranslation(@"fenladex_ug_Specifies_whether_the_row_selectors_of_empty_rows_are_displayed"); } 
        }
        /// <summary>
        /// Metadata description for Specifies whether the user is allowed to fix/unfix headers.
        /// </summary>
        public string fenladex_ug_specifies_whether_the_user_is_allowed_to_fix_or_unfix_headers 
        { 
            get { return GetTranslation(@"fenladex_ug_Specifies_whether_the_user_is_allowed_to_fix_or_unfix_headers"); } 
        }
        /// <summary>
        /// Metadata description for Specifies whether to exclude the column from the column chooser.
        /// </summary>
        public string fenladex_ug_specifies_whether_to_exclude_the_column_from_the_column_chooser 
        { 
            get { return GetTranslation(@"fenladex_ug_Specifies_whether_to_exclude_the_column_from_the_column_chooser"); } 
        }
        /// <summary>
        /// Metadata description for Specifies whether to fill the empty area after the last row with empty rows.
        /// </summary>
        public string fenladex_ug_specifies_whether_to_fill_the_empty_area_after_the_last_row_with_empty_rows 
        { 
            get { return GetTranslation(@"fenladex_ug_Specifies_whether_to_fill_the_empty_area_after_the_last_row_with_empty_rows"); } 
        }
        /// <summary>
        /// Metadata description for Specifies whether to ignore multi cell operations on cells of this column.
        /// </summary>
        public string fenladex_ug_specifies_whether_to_ignore_multi_cell_operations_on_cells_of_this_column 
        { 
            get { return GetTranslation(@"fenladex_ug_Specifies_whether_to_ignore_multi_cell_operations_on_cells_of_this_column"); } 
        }
        /// <summary>
        /// Metadata description for Specifies whether to invalidate the cell when the mouse enters/leaves it.
        /// </summary>
        public string fenladex_ug_specifies_whether_to_invalidate_the_cell_when_the_mouse_enters_or_leaves_it 
        { 
            get { return GetTranslation(@"fenladex_ug_Specifies_whether_to_invalidate_the_cell_when_the_mouse_enters_or_leaves_it"); } 
        }
        /// <summary>
        /// Metadata description for Specifies whether to merge cells based on their values or display text.
        /// </summary>
        public string fenladex_ug_specifies_whether_to_merge_cells_based_on_their_values_or_display_text 
        { 
            get { return GetTranslation(@"fenladex_ug_Specifies_whether_to_merge_cells_based_on_their_values_or_display_text"); } 
        }
        /// <summary>
        /// Metadata description for Specifies whether to position the contents of a merged cell to the center of the entire merged area or to the visible area on the screen.
        /// </summary>
        public string fenladex_ug_specifies_whether_to_position_the_contents_of_a_merged_cell 
        { 
            get { return GetTranslation(@"fenladex_ug_Specifies_whether_to_position_the_contents_of_a_merged_cell"); } 
        }
        /// <summary>
        /// Metadata description for Specifies whether to stop scrolling further down once the last row becomes fully visible.
        /// </summary>
        public string fenladex_ug_specifies_whether_to_stop_scrolling_further_down_once_the_last_row_becomes_visible 
        { 
            // The key ends at "becomes_visible" while the summary says "fully visible". The
            // property mirrors the key, not the summary.
            get { return GetTranslation(@"fenladex_ug_Specifies_whether_to_stop_scrolling_further_down_once_the_last_row_becomes_visible"); } 
        }
        /// <summary>
        /// Metadata description for Gets/sets whether to use the editor's mask related settings instead of column's mask related settings.
        /// </summary>
        public string fenladex_ug_specifies_whether_to_use_the_editors_mask_related_settings_instead_of_columns_mask_related_settings 
        { 
            // The apostrophes in "editor's" and "column's" from the summary are dropped in the key
            // and the property, which leaves "editors" and "columns".
            get { return GetTranslation(@"fenladex_ug_Specifies_whether_to_use_the_editors_mask_related_settings_instead_of_columns_mask_related_settings"); } 
        }
        /// <summary>
        /// Metadata caption for MoreSuggestions
        /// </summary>
        public string fenladex_ug_spellcheckercontextsubmenuitem_moresuggestions 
        { 
            // The key keeps the PascalCase segment "SpellCheckerContextSubMenuItem", which the
            // property flattens to lowercase.
            get { return GetTranslation(@"fenladex_ug_SpellCheckerContextSubMenuItem_MoreSuggestions"); } 
        }
        /// <summary>
        /// Metadata description for SpellCheckerSettings
        /// </summary>
        public string fenladex_ug_spellcheckersettingstostringliteral 
        { 
            get { return GetTranslation(@"fenladex_ug_SpellCheckerSettingsToStringLiteral"); } 
        }
        /// <summary>
        /// Metadata description for SpellOptions.
        /// </summary>
        public string fenladex_ug_spelloptionstostringliteral_1 
        { 
            // The trailing number distinguishes two keys of the same family. The property suffix
            // repeats it, so _1 always reads the "_1" key.
            get { return GetTranslation(@"fenladex_ug_SpellOptionsToStringLiteral_1"); } 
        }
        /// <summary>
        /// Metadata description for SpellOptions.ConsecutiveRepeatingWords
        /// </summary>
        public string fenladex_ug_spelloptionstostringliteral_2 
        { 
            get { return GetTranslation(@"fenladex_ug_SpellOptionsToStringLiteral_2"); } 
        }
        /// <summary>
        /// Metadata display name for SriLankaStandardTime
        /// </summary>
        public string fenladex_ug_sri_lanka_standard_time 
        { 
            get { return GetTranslation(@"fenladex_ug_Sri_Lanka_Standard_Time"); } 
        }
        /// <summary>
        /// Metadata string 'StartDateOutOfView'
        /// </summary>
        public string fenladex_ug_startdateoutofview 
        { 
            // The summary only repeats the key name. The key carries no prefix group, unlike the
            // status bar keys below.
            get { return GetTranslation(@"fenladex_ug_StartDateOutOfView"); } 
        }
        /// <summary>
        /// Metadata display name for Starts With
        /// </summary>
        public string fenladex_ug_starts_with 
        { 
            get { return GetTranslation(@"fenladex_ug_Starts_With"); } 
        }
        /// <summary>
        /// Metadata text within the information bar for the dynamic zoom operation.
        /// </summary>
        public string fenladex_ug_statusbar_dynamiczoom_instructions 
        { 
            get { return GetTranslation(@"fenladex_ug_StatusBar_DynamicZoom_Instructions"); } 
        }
        /// <summary>
        /// Metadata text within the information bar for the hand operation.
        /// </summary>
        public string fenladex_ug_statusbar_hand_instructions 
        { 
            get { return GetTranslation(@"fenladex_ug_StatusBar_Hand_Instructions"); } 
        }
        /// <summary>
        /// Metadata string to page navigation text (i.e. Page 1 of 2).
        /// </summary>
        public string fenladex_ug_statusbar_page_x_of_x 
        { 
            // The "X_of_X" in the key is part of the name. This getter returns the stored text as
            // it is and fills in nothing.
            get { return GetTranslation(@"fenladex_ug_StatusBar_Page_X_of_X"); } 
        }
        /// <summary>
        /// Metadata text within the information bar for the snapshot operation.
        /// </summary>
        public string fenladex_ug_statusbar_snapshot_instructions 
        { 
            get { return GetTranslation(@"fenladex_ug_StatusBar_Snapshot_Instructions"); } 
        }
        /// <summary>
        /// Metadata text within the information bar for the zoom-in operation.
        /// </summary>
        public string fenladex_ug_statusbar_zoomin_instructions 
        { 
            get { return GetTranslation(@"fenladex_ug_StatusBar_ZoomIn_Instructions"); } 
        }
        /// <summary>
        /// Metadata text within the information bar for the zoom-out operation.
        /// </summary>
        public string fenladex_ug_statusbar_zoomout_instructions 
        { 
            get { return GetTranslation(@"fenladex_ug_StatusBar_ZoomOut_Instructions"); } 
        }
        /// <summary>
        /// Metadata display name for Sum
        /// </summary>
        public string fenladex_ug_sum 
        { 
            get { return GetTranslation(@"fenladex_ug_Sum"); } 
        }
        /// <summary>
        /// Metadata description for Sum
        /// </summary>
        public string fenladex_ug_sum_desc 
        { 
            get { return GetTranslation(@"fenladex_ug_Sum_desc"); } 
        }
        /// <summary>
        /// Metadata string [OBSOLETE] for ScrollTip
        /// </summary>
        public string fenladex_ug_summaries_forbandheader_scrolltipfield 
        { 
            // The summary marks this key as obsolete, but the getter still reads it like any
            // other.
            get { return GetTranslation(@"fenladex_ug_Summaries_ForBandHeader_ScrollTipField"); } 
        }
        /// <summary>
        /// Metadata string 'Summaries_For_CBNGBR'
        /// </summary>
        public string fenladex_ug_summaries_for_cbngbr 
        { 
            // The key segment "CBNGBR" is kept as it stands, and the property only lowercases it.
            get { return GetTranslation(@"fenladex_ug_Summaries_For_CBNGBR"); } 
        }
        /// <summary>
        /// Metadata string 'Summaries_ForGroupByRowValue'
        /// </summary>
        public string fenladex_ug_summaries_forgroupbyrowvalue 
        { 
            get { return GetTranslation(@"fenladex_ug_Summaries_ForGroupByRowValue"); } 
        }
        /// <summary>
        /// Metadata description for Summary button image shown at the column headers when a column is setup with summaries enabled.
        /// </summary>
        public string fenladex_ug_summary_button_image_shown_on_the_column_headers_with_summaries_enabled 
        { 
            get { return GetTranslation(@"fenladex_ug_Summary_Button_Image_Shown_on_the_Column_Headers_with_Summaries_Enabled"); } 
        }
        /// <summary>
        /// Metadata  for Average
        /// </summary>
        public string fenladex_ug_summarydialogaverage 
        { 
            // The SummaryDialog keys come in pairs, one for the label and one ending in
            // "_AccessibleDescription". Both keys of a pair must exist for each language.
            get { return GetTranslation(@"fenladex_ug_SummaryDialogAverage"); } 
        }
        /// <summary>
        /// Metadata accessible description for Average
        /// </summary>
        public string fenladex_ug_summarydialogaverage_accessibledescription 
        { 
            get { return GetTranslation(@"fenladex_ug_SummaryDialogAverage_AccessibleDescription"); } 
        }
        /// <summary>
        /// Metadata button text for Cancel
        /// </summary>
        public string fenladex_ug_summarydialog_button_cancel 
        { 
            get { return GetTranslation(@"fenladex_ug_SummaryDialog_Button_Cancel"); } 
        }
        /// <summary>
        /// Metadata button text for &OK
        /// </summary>
        public string fenladex_ug_summarydialog_button_ok 
        { 
            // The summary shows "&OK" with an ampersand, but the key itself is plain "Button_OK".
            // Any ampersand lives only in the translated text.
            get { return GetTranslation(@"fenladex_ug_SummaryDialog_Button_OK"); } 
        }
        /// <summary>
        /// Metadata  for Count
        /// </summary>
        public string fenladex_ug_summarydialogcount 
        { 
            get { return GetTranslation(@"fenladex_ug_SummaryDialogCount"); } 
        }
        /// <summary>
        /// Metadata accessible description for Count
        /// </summary>
        public string fenladex_ug_summarydialogcount_accessibledescription 
        { 
            get { return GetTranslation(@"fenladex_ug_SummaryDialogCount_AccessibleDescription"); } 
        }
        /// <summary>
        /// Metadata  for Maximum
        /// </summary>
        public string fenladex_ug_summarydialogmaximum 
        { 
            get { return GetTranslation(@"fenladex_ug_SummaryDialogMaximum"); } 
        }
        /// <summary>
        /// Metadata accessible description for Maximum
        /// </summary>
        public string fenladex_ug_summarydialogmaximum_accessibledescription 
        { 
            get { return GetTranslation(@"fenladex_ug_SummaryDialogMaximum_AccessibleDescription"); } 
        }
        /// <summary>
        /// Metadata  for Minimum
        /// </summary>
        public string fenladex_ug_summarydialogminimum 
        { 
            get { return GetTranslation(@"fenladex_ug_SummaryDialogMinimum"); } 
        }
        /// <summary>
        /// Metadata accessible description for Minimum
        /// </summary>
        public string fenladex_ug_summarydialogminimum_accessibledescription 
        { 
            get { return GetTranslation(@"fenladex_ug_SummaryDialogMinimum_AccessibleDescription"); } 
        }
        /// <summary>
        /// Metadata  for (none)
        /// </summary>
        public string fenladex_ug_summarydialognone 
        { 
            // "None" here is the SummaryDialog key, separate from the sound editor's "None" key
            // above. The two are read from different entries.
            get { return GetTranslation(@"fenladex_ug_SummaryDialogNone"); } 
        }
        /// <summary>
        /// Metadata accessible description for (none)
        /// </summary>
        public string fenladex_ug_summarydialognone_accessibledescription 
        { 
            get { return GetTranslation(@"fenladex_ug_SummaryDialogNone_AccessibleDescription"); } 
        }
        /// <summary>
        /// Metadata  for Sum
        /// </summary>
        public string fenladex_ug_summarydialogsum 
        { 
            get { return GetTranslation(@"fenladex_ug_SummaryDialogSum"); } 
        }
        /// <summary>
        /// Metadata accessible description for Sum
        /// </summary>
        public string fenladex_ug_summarydialogsum_accessibledescription 
        { 
            get { return GetTranslation(@"fenladex_ug_SummaryDialogSum_AccessibleDescription"); } 
        }
        /// <summary>
        /// Metadata text for child band non-groupby rows summary footer caption
        /// </summary>
        public string fenladex_ug_summaryfootercaption_childbandnongroupbyrows 
        { 
            get { return GetTranslation(@"fenladex_ug_SummaryFooterCaption_ChildBandNonGroupByRows"); } 
        }
        /// <summary>
        /// Metadata text for groupby child rows summary footer caption
        /// </summary>
        public string fenladex_ug_summaryfootercaption_groupbychildrows 
        { 
            get { return GetTranslation(@"fenladex_ug_SummaryFooterCaption_GroupByChildRows"); } 
        }
        /// <summary>
        /// Metadata text for root band rows summary footer caption
        /// </summary>
        public string fenladex_ug_summaryfootercaption_rootrows 
        { 
            get { return GetTranslation(@"fenladex_ug_SummaryFooterCaption_RootRows"); } 
        }
        /// <summary>
        /// Metadata  for Cannot change Time scale (Year header and month label settings)
        /// </summary>
        public string fenladex_ug_summarytaskexception_cannotchangetime 
        { 
            // The SummaryTaskException keys are message texts. Their properties return the text
            // only and throw nothing themselves.
            get { return GetTranslation(@"fenladex_ug_SummaryTaskException_CannotChangeTime"); } 
        }
        /// <summary>
        /// Metadata  for Cannot specify a value for PercentComplete for a summary task
        /// </summary>
        public string fenladex_ug_summarytaskexception_cannotsetpercentcomplete 
        { 
            get { return GetTranslation(@"fenladex_ug_SummaryTaskException_CannotSetPercentComplete"); } 
        }
        /// <summary>
        /// Metadata  for Cannot specify any value other than 'As Soon As Possible' or 'As Late As Possible' for a summary task
        /// </summary>
        public string fenladex_ug_summarytaskexception_constraintinvalidforsummary 
        { 
            // This message names two constraint choices whose display texts come from separate
            // TaskConstraint keys below. Rewording one set doesn't update the other.
            get { return GetTranslation(@"fenladex_ug_SummaryTaskException_ConstraintInvalidForSummary"); } 
        }
        /// <summary>
        /// Metadata description for SummaryType.Average
        /// </summary>
        public string fenladex_ug_summarytypeaverage 
        { 
            // The SummaryType keys form a set separate from the SummaryDialog keys, even for the
            // same operation such as Average.
            get { return GetTranslation(@"fenladex_ug_SummaryTypeAverage"); } 
        }
        /// <summary>
        /// Metadata description for SummaryType.Count
        /// </summary>
        public string fenladex_ug_summarytypecount 
        { 
            get { return GetTranslation(@"fenladex_ug_SummaryTypeCount"); } 
        }
        /// <summary>
        /// Metadata description for SummaryType.Custom
        /// </summary>
        public string fenladex_ug_summarytypecustom 
        { 
            get { return GetTranslation(@"fenladex_ug_SummaryTypeCustom"); } 
        }
        /// <summary>
        /// Metadata description for SummaryType.Maximum
        /// </summary>
        public string fenladex_ug_summarytypemaximum 
        { 
            get { return GetTranslation(@"fenladex_ug_SummaryTypeMaximum"); } 
        }
        /// <summary>
        /// Metadata description for SummaryType.Minimum
        /// </summary>
        public string fenladex_ug_summarytypeminimum 
        { 
            get { return GetTranslation(@"fenladex_ug_SummaryTypeMinimum"); } 
        }
        /// <summary>
        /// Metadata description for SummaryType.Sum
        /// </summary>
        public string fenladex_ug_summarytypesum 
        { 
            get { return GetTranslation(@"fenladex_ug_SummaryTypeSum"); } 
        }
        /// <summary>
        /// Metadata string  for Invalid summary displayformat.
        /// </summary>
        public string fenladex_ug_summaryvalueinvaliddisplayformat 
        { 
            get { return GetTranslation(@"fenladex_ug_SummaryValueInvalidDisplayFormat"); } 
        }
        /// <summary>
        /// Metadata default title for SyriaStandardTime
        /// </summary>
        public string fenladex_ug_syria_standard_time 
        { 
            get { return GetTranslation(@"fenladex_ug_Syria_Standard_Time"); } 
        }
        /// <summary>
        /// Metadata display name for Asterisk
        /// </summary>
        public string fenladex_ug_systemsound_displayname_asterisk 
        { 
            // The key keeps a lowercase "systemsound" followed by a PascalCase "DisplayName". Its
            // casing has to be copied as is.
            get { return GetTranslation(@"fenladex_ug_systemsound_DisplayName_Asterisk"); } 
        }
        /// <summary>
        /// Metadata display name for Beep
        /// </summary>
        public string fenladex_ug_systemsound_displayname_beep 
        { 
            get { return GetTranslation(@"fenladex_ug_systemsound_DisplayName_Beep"); } 
        }
        /// <summary>
        /// Metadata display name for Exclamation
        /// </summary>
        public string fenladex_ug_systemsound_displayname_exclamation 
        { 
            get { return GetTranslation(@"fenladex_ug_systemsound_DisplayName_Exclamation"); } 
        }
        /// <summary>
        /// Metadata display name for Hand
        /// </summary>
        public string fenladex_ug_systemsound_displayname_hand 
        { 
            get { return GetTranslation(@"fenladex_ug_systemsound_DisplayName_Hand"); } 
        }
        /// <summary>
        /// Metadata display name for Question
        /// </summary>
        public string fenladex_ug_systemsound_displayname_question 
        { 
            get { return GetTranslation(@"fenladex_ug_systemsound_DisplayName_Question"); } 
        }
        /// <summary>
        /// Metadata default title for TaipeiStandardTime
        /// </summary>
        public string fenladex_ug_taipei_standard_time 
        { 
            get { return GetTranslation(@"fenladex_ug_Taipei_Standard_Time"); } 
        }
        /// <summary>
        /// Metadata display text for AsLateAsPossible (MS Project: As Late as Possible)
        /// </summary>
        public string fenladex_ug_taskconstraint_aslateaspossible_displaytext 
        { 
            // The TaskConstraint keys all end in "_DisplayText". The constraint name in the middle
            // is the only part that differs between them.
            get { return GetTranslation(@"fenladex_ug_TaskConstraint_AsLateAsPossible_DisplayText"); } 
        }
        /// <summary>
        /// Metadata display text for AsSoonAsPossible (MS Project: As Soon as Possible)
        /// </summary>
        public string fenladex_ug_taskconstraint_assoonaspossible_displaytext 
        { 
            get { return GetTranslation(@"fenladex_ug_TaskConstraint_AsSoonAsPossible_DisplayText"); } 
        }
        /// <summary>
        /// Metadata display text for FinishNoEarlierThan (MS Project: Finish no Earlier than)
        /// </summary>
        public string fenladex_ug_taskconstraint_finishnoearlierthan_displaytext 
        { 
            get { return GetTranslation(@"fenladex_ug_TaskConstraint_FinishNoEarlierThan_DisplayText"); } 
        }
        /// <summary>
        /// Metadata display text for FinishNoLaterThan (MS Project: Finish no Later than)
        /// </summary>
        public string fenladex_ug_taskconstraint_finishnolaterthan_displaytext 
        { 
            get { return GetTranslation(@"fenladex_ug_TaskConstraint_FinishNoLaterThan_DisplayText"); } 
        }
        /// <summary>
        /// Metadata display text for MustFinishOn (MS Project: Must Finish on)
        /// </summary>
        public string fenladex_ug_taskconstraint_mustfinishon_displaytext 
        { 
            get { return GetTranslation(@"fenladex_ug_TaskConstraint_MustFinishOn_DisplayText"); } 
        }
    }
}
