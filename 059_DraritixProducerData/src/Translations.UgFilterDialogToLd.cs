#pragma warning disable 1591

namespace Draritix.Producer.Data
{
    using System;
    using System.Linq;
    
    using Draritix.Data;
    using Draritix.Configuration;

    /// <summary>
    /// Labels and messages in the current language.
    /// </summary>
    public partial class Translations : TranslationsBase
    {

        /// <summary>
        /// Add until there are nine filter conditions applied to the column
        /// </summary>
        public System.String fenladex_ug_filterdialogconditionaddbuttontext
        {
            get
            {
                // The key passed to GetTranslation must match the store's key exactly, character
                // for character. Here it equals the property name, so renaming a property does not
                // rename its key, and the two must be changed together if they are to stay in
                // step. The summary above each property shows the default text only; what is
                // returned depends on the current language.
                return @GetTranslation(@"fenladex_ug_filterdialogconditionaddbuttontext");
            }
        }

        /// <summary>
        /// Delete this filter condition
        /// </summary>
        public System.String fenladex_ug_filterdialogconditiondeletebuttontext
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_filterdialogconditiondeletebuttontext");
            }
        }

        /// <summary>
        /// Delete this filter condition
        /// </summary>
        public System.String fenladex_ug_filterdialogdeletebutton_accessibledescription
        {
            get
            {
                // Same default text as fenladex_ug_filterdialogconditiondeletebuttontext, but under a
                // separate key used for the accessible description. Each key is translated on its
                // own, so the two can differ in a given language.
                return @GetTranslation(@"fenladex_ug_filterdialogdeletebutton_accessibledescription");
            }
        }

        /// <summary>
        /// OK
        /// </summary>
        public System.String fenladex_ug_filterdialogokbuttonnofilterstext
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_filterdialogokbuttonnofilterstext");
            }
        }

        /// <summary>
        /// OK &amp;&amp;&amp;&amp;
        /// </summary>
        public System.String fenladex_ug_filterdialogokbuttontext
        {
            get
            {
                // In Windows Forms a single '&' marks the next character as the access key, and
                // '&&' shows one literal ampersand. A translation of this key should keep the same
                // count of ampersands as the default, or the button caption changes.
                return @GetTranslation(@"fenladex_ug_filterdialogokbuttontext");
            }
        }

        /// <summary>
        /// Filter conditions for '{0}'
        /// </summary>
        public System.String fenladex_ug_filterdialogtitle
        {
            get
            {
                // The returned text is a composite format string; '{0}' takes the column name. A
                // translation that drops or renumbers the placeholder makes string.Format leave
                // out the name or throw FormatException.
                return @GetTranslation(@"fenladex_ug_filterdialogtitle");
            }
        }

        /// <summary>
        /// Filter Drop-down image (appears when row filtering is enabled for the band or grid)
        /// </summary>
        public System.String fenladex_ug_filter_drop_down_button_image_shown_on_the_column_headers_with_row_filtering_enabled
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_filter_drop_down_button_image_shown_on_the_column_headers_with_row_filtering_enabled");
            }
        }

        /// <summary>
        /// Filter Drop-down image containing an asterisk (appears when row filtering is enabled for the band or grid and has active row filters)
        /// </summary>
        public System.String fenladex_ug_filter_drop_down_button_image_shown_on_the_column_headers_with_row_filtering_enabled_and_has_active_row_filters
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_filter_drop_down_button_image_shown_on_the_column_headers_with_row_filtering_enabled_and_has_active_row_filters");
            }
        }

        /// <summary>
        /// Filter row
        /// </summary>
        public System.String fenladex_ug_filter_row
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_filter_row");
            }
        }

        /// <summary>
        /// &amp;Cancel
        /// </summary>
        public System.String fenladex_ug_filterselectorbutton_cancel
        {
            get
            {
                // The '&' before 'C' sets Alt+C as the access key. Translations should keep
                // exactly one single '&' so the button still has a mnemonic.
                return @GetTranslation(@"fenladex_ug_filterselectorbutton_cancel");
            }
        }

        /// <summary>
        /// &amp;OK
        /// </summary>
        public System.String fenladex_ug_filterselectorbutton_ok
        {
            get
            {
                // The '&' before 'O' sets Alt+O as the access key. It should not share a letter
                // with the Cancel caption in the same dialog.
                return @GetTranslation(@"fenladex_ug_filterselectorbutton_ok");
            }
        }

        /// <summary>
        /// Fired after the filter drop down is populated by the UltraGrid
        /// </summary>
        public System.String fenladex_ug_fired_after_the_filter_drop_down_is_populated_by_the_ultragrid
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_fired_after_the_filter_drop_down_is_populated_by_the_ultragrid");
            }
        }

        /// <summary>
        /// Fired after the user has modified row filters for a column.
        /// </summary>
        public System.String fenladex_ug_fired_after_the_user_has_modified_row_filters_for_a_column
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_fired_after_the_user_has_modified_row_filters_for_a_column");
            }
        }

        /// <summary>
        /// Fired before the data error tooltip is displayed.
        /// </summary>
        public System.String fenladex_ug_fired_before_the_data_error_tooltip_is_displayed
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_fired_before_the_data_error_tooltip_is_displayed");
            }
        }

        /// <summary>
        /// Fired before the filter drop down is populated by the UltraGrid
        /// </summary>
        public System.String fenladex_ug_fired_before_the_filter_drop_down_is_populated_by_the_ultragrid
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_fired_before_the_filter_drop_down_is_populated_by_the_ultragrid");
            }
        }

        /// <summary>
        /// Fired when the user modifies row filters for a column.
        /// </summary>
        public System.String fenladex_ug_fired_when_the_user_modifies_row_filters_for_a_column
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_fired_when_the_user_modifies_row_filters_for_a_column");
            }
        }

        /// <summary>
        /// &amp;Fix Header
        /// </summary>
        public System.String fenladex_ug_fixedheaders_fixheaderswapitem
        {
            get
            {
                // The '&' marks the access key for this menu item. It should stay distinct from
                // the other items shown beside it in the fixed-header menu.
                return @GetTranslation(@"fenladex_ug_fixedheaders_fixheaderswapitem");
            }
        }

        /// <summary>
        /// U&amp;nfix All Headers
        /// </summary>
        public System.String fenladex_ug_fixedheaders_unfixallheadersswapitem
        {
            get
            {
                // The '&' before 'n' sets the access key. 'U' is not used, so the letter differs
                // from the items beside it.
                return @GetTranslation(@"fenladex_ug_fixedheaders_unfixallheadersswapitem");
            }
        }

        /// <summary>
        /// Unfi&amp;x Header
        /// </summary>
        public System.String fenladex_ug_fixedheaders_unfixheaderswapitem
        {
            get
            {
                // The '&' before 'x' sets the access key, which keeps it apart from the Fix Header
                // item that uses 'F'.
                return @GetTranslation(@"fenladex_ug_fixedheaders_unfixheaderswapitem");
            }
        }

        /// <summary>
        /// Fix Header
        /// </summary>
        public System.String fenladex_ug_fix_header
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_fix_header");
            }
        }

        /// <summary>
        /// FLE Standard Time
        /// </summary>
        public System.String fenladex_ug_fle_standard_time
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_fle_standard_time");
            }
        }

        /// <summary>
        /// The function '{0}' is not recognized; See Help for a list of supported functions.
        /// </summary>
        public System.String fenladex_ug_formulaerror_unrecognizedfunction
        {
            get
            {
                // '{0}' is filled with the unrecognized function name. Keep the placeholder in
                // every translation.
                return @GetTranslation(@"fenladex_ug_formulaerror_unrecognizedfunction");
            }
        }

        /// <summary>
        /// The function 'Datediff' with this number of arguments is not supported, only with three arguments: Datediff(part, date1, date2).
        /// </summary>
        public System.String fenladex_ug_formulaerror_unsupportedfunction_datediff
        {
            get
            {
                // The default text fixes the supported form at three arguments. A translation
                // should keep the argument list as written, since it names formula syntax and not
                // prose.
                return @GetTranslation(@"fenladex_ug_formulaerror_unsupportedfunction_datediff");
            }
        }

        /// <summary>
        /// &amp;Further Information
        /// </summary>
        public System.String fenladex_ug_further_information
        {
            get
            {
                // The '&' before 'F' sets the access key for this item.
                return @GetTranslation(@"fenladex_ug_further_information");
            }
        }

        /// <summary>
        /// Add sub task
        /// </summary>
        public System.String fenladex_ug_ganttviewcontextmenuitem_addsubtask_text
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_ganttviewcontextmenuitem_addsubtask_text");
            }
        }

        /// <summary>
        /// Collapse task
        /// </summary>
        public System.String fenladex_ug_ganttviewcontextmenuitem_collapsetask_text
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_ganttviewcontextmenuitem_collapsetask_text");
            }
        }

        /// <summary>
        /// Disable task...
        /// </summary>
        public System.String fenladex_ug_ganttviewcontextmenuitem_disabletask_text
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_ganttviewcontextmenuitem_disabletask_text");
            }
        }

        /// <summary>
        /// Enable task...
        /// </summary>
        public System.String fenladex_ug_ganttviewcontextmenuitem_enabletask_text
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_ganttviewcontextmenuitem_enabletask_text");
            }
        }

        /// <summary>
        /// Expand task
        /// </summary>
        public System.String fenladex_ug_ganttviewcontextmenuitem_expandtask_text
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_ganttviewcontextmenuitem_expandtask_text");
            }
        }

        /// <summary>
        /// Indent task
        /// </summary>
        public System.String fenladex_ug_ganttviewcontextmenuitem_indenttask_text
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_ganttviewcontextmenuitem_indenttask_text");
            }
        }

        /// <summary>
        /// Insert task
        /// </summary>
        public System.String fenladex_ug_ganttviewcontextmenuitem_inserttask_text
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_ganttviewcontextmenuitem_inserttask_text");
            }
        }

        /// <summary>
        /// Outdent task
        /// </summary>
        public System.String fenladex_ug_ganttviewcontextmenuitem_outdenttask_text
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_ganttviewcontextmenuitem_outdenttask_text");
            }
        }

        /// <summary>
        /// Remove task
        /// </summary>
        public System.String fenladex_ug_ganttviewcontextmenuitem_removetask_text
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_ganttviewcontextmenuitem_removetask_text");
            }
        }

        /// <summary>
        /// Show Dialog...
        /// </summary>
        public System.String fenladex_ug_ganttviewcontextmenuitem_showdialog_text
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_ganttviewcontextmenuitem_showdialog_text");
            }
        }

        /// <summary>
        /// GBCR
        /// </summary>
        public System.String fenladex_ug_gbcr
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_gbcr");
            }
        }

        /// <summary>
        /// Column
        /// </summary>
        public System.String fenladex_ug_generatetablecolumnname
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_generatetablecolumnname");
            }
        }

        /// <summary>
        /// Table
        /// </summary>
        public System.String fenladex_ug_generatetablename
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_generatetablename");
            }
        }

        /// <summary>
        /// Georgian Standard Time
        /// </summary>
        public System.String fenladex_ug_georgian_standard_time
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_georgian_standard_time");
            }
        }

        /// <summary>
        /// Occurs when a header or a cell is resized with the mouse in the RowLayout mode.
        /// </summary>
        public System.String fenladex_ug_gets_fired_after_the_user_resizes_a_header_or_a_cell_in_the_row_layout_mode
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_gets_fired_after_the_user_resizes_a_header_or_a_cell_in_the_row_layout_mode");
            }
        }

        /// <summary>
        /// Occurs when the user changes the width or height of a column header, group label or summary footer cell in row layout mode by dragging with the mouse.
        /// </summary>
        public System.String fenladex_ug_gets_fired_when_the_user_resizes_a_header_or_a_cell_in_the_row_layout_mode
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_gets_fired_when_the_user_resizes_a_header_or_a_cell_in_the_row_layout_mode");
            }
        }

        /// <summary>
        /// Gets or sets summary footer (label and caption) substitution strings.&lt;br /&gt; 
        /// </summary>
        public System.String fenladex_ug_gets_or_sets_summary_footer_caption_substitution_string
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_gets_or_sets_summary_footer_caption_substitution_string");
            }
        }

        /// <summary>
        /// Gets/sets the component that will perform spell checking for cells of this column.
        /// </summary>
        public System.String fenladex_ug_gets_sets_the_component_that_will_perform_spell_checking_for_cells_of_this_column
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_gets_sets_the_component_that_will_perform_spell_checking_for_cells_of_this_column");
            }
        }

        /// <summary>
        /// Gets/sets the image used to draw the ascending sort indicator of a grid column
        /// </summary>
        public System.String fenladex_ug_gets_sets_the_image_used_to_draw_the_ascending_sort_indicator_of_a_grid_column
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_gets_sets_the_image_used_to_draw_the_ascending_sort_indicator_of_a_grid_column");
            }
        }

        /// <summary>
        /// Gets/sets the image used to draw the descending sort indicator of a grid column
        /// </summary>
        public System.String fenladex_ug_gets_sets_the_image_used_to_draw_the_descending_sort_indicator_of_a_grid_column
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_gets_sets_the_image_used_to_draw_the_descending_sort_indicator_of_a_grid_column");
            }
        }

        /// <summary>
        /// Gets/sets the mode for automatic completion of text typed in the edit portion
        /// </summary>
        public System.String fenladex_ug_gets_sets_the_mode_for_automatic_completion_of_text_typed_in_the_edit_portion
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_gets_sets_the_mode_for_automatic_completion_of_text_typed_in_the_edit_portion");
            }
        }

        /// <summary>
        /// GMT Standard Time
        /// </summary>
        public System.String fenladex_ug_gmt_standard_time
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_gmt_standard_time");
            }
        }

        /// <summary>
        /// Grand Summaries
        /// </summary>
        public System.String fenladex_ug_grand_summaries
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_grand_summaries");
            }
        }

        /// <summary>
        /// Greater than
        /// </summary>
        public System.String fenladex_ug_greater_than
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_greater_than");
            }
        }

        /// <summary>
        /// Greater than or equal to
        /// </summary>
        public System.String fenladex_ug_greater_than_or_equal_to
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_greater_than_or_equal_to");
            }
        }

        /// <summary>
        /// Greenland Standard Time
        /// </summary>
        public System.String fenladex_ug_greenland_standard_time
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_greenland_standard_time");
            }
        }

        /// <summary>
        /// Greenwich Standard Time
        /// </summary>
        public System.String fenladex_ug_greenwich_standard_time
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_greenwich_standard_time");
            }
        }

        /// <summary>
        /// An error has occured: {0}\n
        /// To log bug reports, visit http://support.infragistics.com/  To view the help file, press F1. 
        /// </summary>
        public System.String fenladex_ug_grid_error_messageboxtext_generic
        {
            get
            {
                // '{0}' takes the error detail, and '\n' appears literally in the default text.
                // Whether it becomes a line break depends on how the caller formats the message,
                // so translations should keep the same sequence.
                return @GetTranslation(@"fenladex_ug_grid_error_messageboxtext_generic");
            }
        }

        /// <summary>
        /// Infragistics - Unhandled Exception
        /// </summary>
        public System.String fenladex_ug_grid_error_messageboxtitle_generic
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_grid_error_messageboxtitle_generic");
            }
        }

        /// <summary>
        /// Infragistics - Unhandled Exception Caught By Grid
        /// </summary>
        public System.String fenladex_ug_grid_error_messageboxtitle_taskexception
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_grid_error_messageboxtitle_taskexception");
            }
        }

        /// <summary>
        /// Groups and Columns
        /// </summary>
        public System.String fenladex_ug_groupby_box
        {
            get
            {
                // Shares its default text with fenladex_ug_groups_and_columns, but is a separate key,
                // so each can be translated on its own.
                return @GetTranslation(@"fenladex_ug_groupby_box");
            }
        }

        /// <summary>
        ///  Drag a column header here to group by that column 
        /// </summary>
        public System.String fenladex_ug_groupbyboxdefaultprompt
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_groupbyboxdefaultprompt");
            }
        }

        /// <summary>
        ///  Drag a header here to group by that header. <br /> 
        /// <b>
        ///  OR
        ///  </b>
        /// <br />
        ///  Right-click to use the sort and group by features<br /> 
        /// <b>
        ///  OR
        ///  </b>
        /// <br />
        ///  View the Summary pane to see summary and filter information.
        /// </summary>
        public System.String fenladex_ug_groupbyboxdefaultpromptmultibandcardview
        {
            get
            {
                // The default text carries HTML-like markup ('<br />', '<b>'). Translations should
                // keep the tags balanced so the formatted prompt still renders.
                return @GetTranslation(@"fenladex_ug_groupbyboxdefaultpromptmultibandcardview");
            }
        }

        /// <summary>
        ///  Drag a header here to group by that header. <br /> 
        /// <b>
        ///  OR
        ///  </b>
        /// <br />
        ///  Right-click to use the sort and group by features      
        /// </summary>
        public System.String fenladex_ug_groupbyboxdefaultpromptsinglebandcardview
        {
            get
            {
                // Holds the same markup as the multi-band prompt without its last part. The tags
                // must stay balanced here too.
                return @GetTranslation(@"fenladex_ug_groupbyboxdefaultpromptsinglebandcardview");
            }
        }

        /// <summary>
        /// This button is used to provide the ability for users to drag header bars to the GroupBy box. This would allow the grouping of records.
        /// </summary>
        public System.String fenladex_ug_groupbybuttontooltip
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_groupbybuttontooltip");
            }
        }

        /// <summary>
        /// Groups and Columns
        /// </summary>
        public System.String fenladex_ug_groups_and_columns
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_groups_and_columns");
            }
        }

        /// <summary>
        /// {0} Date {1}
        /// </summary>
        public System.String fenladex_ug_groupuielementaccessibleobject_displayname_date
        {
            get
            {
                // Two placeholders: '{0}' and '{1}' both have to survive translation. Their order
                // may change, but their indexes must not.
                return @GetTranslation(@"fenladex_ug_groupuielementaccessibleobject_displayname_date");
            }
        }

        /// <summary>
        /// {0} Owner {1}
        /// </summary>
        public System.String fenladex_ug_groupuielementaccessibleobject_displayname_owner
        {
            get
            {
                // Two placeholders: '{0}' and '{1}' both have to survive translation. Their order
                // may change, but their indexes must not.
                return @GetTranslation(@"fenladex_ug_groupuielementaccessibleobject_displayname_owner");
            }
        }

        /// <summary>
        /// GTB Standard Time
        /// </summary>
        public System.String fenladex_ug_gtb_standard_time
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_gtb_standard_time");
            }
        }

        /// <summary>
        /// Hawaiian Standard Time
        /// </summary>
        public System.String fenladex_ug_hawaiian_standard_time
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_hawaiian_standard_time");
            }
        }

        /// <summary>
        /// The headers are too tall to print. They exceed the paper height!
        /// </summary>
        public System.String fenladex_ug_headersaretootalltoprint_text
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_headersaretootalltoprint_text");
            }
        }

        /// <summary>
        /// Horizontal coordinate (zero-based) of where this cell appears in the row layout
        /// </summary>
        public System.String fenladex_ug_horizontal_coordinate_in_the_row_layout
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_horizontal_coordinate_in_the_row_layout");
            }
        }

        /// <summary>
        /// Horizontal span of the cell (gets/sets)
        /// </summary>
        public System.String fenladex_ug_horizontal_span_of_the_cell
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_horizontal_span_of_the_cell");
            }
        }

        /// <summary>
        /// Horizontal weight of the cell (gets/sets)
        /// </summary>
        public System.String fenladex_ug_horizontal_weight_of_the_cell
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_horizontal_weight_of_the_cell");
            }
        }

        /// <summary>
        /// Data was loaded using a character encoding that was different from the stated character encoding. The HTML content stream might need to be reencoded to resolve the mismatch.
        /// </summary>
        public System.String fenladex_ug_htmlparseerror_charsetmismatch_reason
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_htmlparseerror_charsetmismatch_reason");
            }
        }

        /// <summary>
        /// An end tag was encountered where none were expected.
        /// </summary>
        public System.String fenladex_ug_htmlparseerror_endtaginvalidhere_reason
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_htmlparseerror_endtaginvalidhere_reason");
            }
        }

        /// <summary>
        /// This element is a void element, thus it cannot have content and there is no need to close it.
        /// </summary>
        public System.String fenladex_ug_htmlparseerror_endtagnotrequired_reason
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_htmlparseerror_endtagnotrequired_reason");
            }
        }

        /// <summary>
        /// The tag was not closed.
        /// </summary>
        public System.String fenladex_ug_htmlparseerror_tagnotclosed_reason
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_htmlparseerror_tagnotclosed_reason");
            }
        }

        /// <summary>
        /// An end tag was encountered but did not have a matching start tag.
        /// </summary>
        public System.String fenladex_ug_htmlparseerror_tagnotopened_reason
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_htmlparseerror_tagnotopened_reason");
            }
        }

        /// <summary>
        /// Illegal Data Value
        /// </summary>
        public System.String fenladex_ug_illegal_data_value
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_illegal_data_value");
            }
        }

        /// <summary>
        /// Specified date value does not fall within MinDate and MaxDate constraints.
        /// </summary>
        public System.String fenladex_ug_illegal_data_value_specified_date_value_does_not_fall_within_mindate_and_maxdate_constraints
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_illegal_data_value_specified_date_value_does_not_fall_within_mindate_and_maxdate_constraints");
            }
        }

        /// <summary>
        /// Illegal date format
        /// </summary>
        public System.String fenladex_ug_illegal_date_format
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_illegal_date_format");
            }
        }

        /// <summary>
        /// India Standard Time
        /// </summary>
        public System.String fenladex_ug_india_standard_time
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_india_standard_time");
            }
        }

        /// <summary>
        /// Indicates whether the UltraDropDown will exit edit mode and close the dropdown portion when the user tabs to the next control in the tab ordering.
        /// </summary>
        public System.String fenladex_ug_indicates_whether_grid_will_exit_edit_mode_when_left
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_indicates_whether_grid_will_exit_edit_mode_when_left");
            }
        }

        /// <summary>
        /// Indicates whether row filtering is allowed for the band or grid.
        /// </summary>
        public System.String fenladex_ug_indicates_whether_row_filtering_is_allowed
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_indicates_whether_row_filtering_is_allowed");
            }
        }

        /// <summary>
        /// Indicates whether summaries are allowed in the band or grid.
        /// </summary>
        public System.String fenladex_ug_indicates_whether_summaries_are_allowed
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_indicates_whether_summaries_are_allowed");
            }
        }

        /// <summary>
        /// Indicates whether to pre-load rows or load rows as they are needed when displayed in the grid
        /// </summary>
        public System.String fenladex_ug_indicates_whether_to_pre_load_rows_or_load_rows_as_they_are_needed
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_indicates_whether_to_pre_load_rows_or_load_rows_as_they_are_needed");
            }
        }

        /// <summary>
        /// Edit templates are only valid for bands being displayed in cardview.
        /// </summary>
        public System.String fenladex_ug_invalid_datasource_rowedittemplate
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_invalid_datasource_rowedittemplate");
            }
        }

        /// <summary>
        /// For more information, use the Displayformat with Microsoft Excel Number Format Wizard.  (This, and more information is available if you use Microsoft Excel for number formats.)
        /// </summary>
        public System.String fenladex_ug_invalid_displayformat_more_info
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_invalid_displayformat_more_info");
            }
        }

        /// <summary>
        /// Invalid data error message for error provider
        /// </summary>
        public System.String fenladex_ug_invalideditorvalue_error_message
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_invalideditorvalue_error_message");
            }
        }

        /// <summary>
        /// DataError: {0}
        /// </summary>
        public System.String fenladex_ug_invalideditorvalue_error_message_prefix
        {
            get
            {
                // '{0}' receives the underlying error message, which is placed after the prefix.
                return @GetTranslation(@"fenladex_ug_invalideditorvalue_error_message_prefix");
            }
        }

        /// <summary>
        /// Invalid Regular Expression
        /// </summary>
        public System.String fenladex_ug_invalid_regular_expression
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_invalid_regular_expression");
            }
        }

        /// <summary>
        /// Invalid Regular Expression:
        /// </summary>
        public System.String fenladex_ug_invalid_regular_expression_0
        {
            get
            {
                // The trailing colon in the default text means more text is expected after this
                // label. Keep the colon or its equivalent, and don't add a placeholder.
                return @GetTranslation(@"fenladex_ug_invalid_regular_expression_0");
            }
        }

        /// <summary>
        /// Invalid Search Pattern
        /// </summary>
        public System.String fenladex_ug_invalid_search_pattern
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_invalid_search_pattern");
            }
        }

        /// <summary>
        /// Invalid Search Pattern:
        /// </summary>
        public System.String fenladex_ug_invalid_search_pattern_w_text
        {
            get
            {
                // Same as fenladex_ug_invalid_search_pattern, with a trailing colon so the offending
                // text can follow.
                return @GetTranslation(@"fenladex_ug_invalid_search_pattern_w_text");
            }
        }

        /// <summary>
        /// Invalid regular expression
        /// </summary>
        public System.String fenladex_ug_invalid_search_regex
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_invalid_search_regex");
            }
        }

        /// <summary>
        /// Invalid regular expression:
        /// </summary>
        public System.String fenladex_ug_invalid_search_regex_w_text
        {
            get
            {
                // Same as fenladex_ug_invalid_search_regex, with a trailing colon so the offending
                // text can follow.
                return @GetTranslation(@"fenladex_ug_invalid_search_regex_w_text");
            }
        }

        /// <summary>
        /// Invalid selection. The selection must be rectangular.
        /// </summary>
        public System.String fenladex_ug_invalid_selection_the_selection_must_be_rectangular
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_invalid_selection_the_selection_must_be_rectangular");
            }
        }

        /// <summary>
        /// Iran Standard Time
        /// </summary>
        public System.String fenladex_ug_iran_standard_time
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_iran_standard_time");
            }
        }

        /// <summary>
        /// Israel Standard Time
        /// </summary>
        public System.String fenladex_ug_israel_standard_time
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_israel_standard_time");
            }
        }

        /// <summary>
        /// January
        /// </summary>
        public System.String fenladex_ug_january
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_january");
            }
        }

        /// <summary>
        /// Jordan Standard Time
        /// </summary>
        public System.String fenladex_ug_jordan_standard_time
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_jordan_standard_time");
            }
        }

        /// <summary>
        /// July
        /// </summary>
        public System.String fenladex_ug_july
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_july");
            }
        }

        /// <summary>
        /// June
        /// </summary>
        public System.String fenladex_ug_june
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_june");
            }
        }

        /// <summary>
        /// Kamchatka Standard Time
        /// </summary>
        public System.String fenladex_ug_kamchatka_standard_time
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_kamchatka_standard_time");
            }
        }

        /// <summary>
        /// Korea Standard Time
        /// </summary>
        public System.String fenladex_ug_korea_standard_time
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_korea_standard_time");
            }
        }

        /// <summary>
        /// Last Month
        /// </summary>
        public System.String fenladex_ug_last_month
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_last_month");
            }
        }

        /// <summary>
        /// Last Quarter
        /// </summary>
        public System.String fenladex_ug_last_quarter
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_last_quarter");
            }
        }

        /// <summary>
        /// Last Week
        /// </summary>
        public System.String fenladex_ug_last_week
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_last_week");
            }
        }

        /// <summary>
        /// Last Year
        /// </summary>
        public System.String fenladex_ug_last_year
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_last_year");
            }
        }

        /// <summary>
        /// Later This Month
        /// </summary>
        public System.String fenladex_ug_later_this_month
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_later_this_month");
            }
        }

        /// <summary>
        /// Action
        /// </summary>
        public System.String fenladex_ug_lc_action
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_lc_action");
            }
        }

        /// <summary>
        /// Animation
        /// </summary>
        public System.String fenladex_ug_lc_animation
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_lc_animation");
            }
        }

        /// <summary>
        /// Appearance
        /// </summary>
        public System.String fenladex_ug_lc_appearance
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_lc_appearance");
            }
        }

        /// <summary>
        /// Behavior
        /// </summary>
        public System.String fenladex_ug_lc_behavior
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_lc_behavior");
            }
        }

        /// <summary>
        /// Behaviour
        /// </summary>
        public System.String fenladex_ug_lc_behaviour
        {
            get
            {
                // British spelling of fenladex_ug_lc_behavior. Both keys exist, so each spelling has
                // to be present in the store.
                return @GetTranslation(@"fenladex_ug_lc_behaviour");
            }
        }

        /// <summary>
        /// Collection
        /// </summary>
        public System.String fenladex_ug_lc_collection
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_lc_collection");
            }
        }

        /// <summary>
        /// Data
        /// </summary>
        public System.String fenladex_ug_lc_data
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_lc_data");
            }
        }

        /// <summary>
        /// DateTimeInterval
        /// </summary>
        public System.String fenladex_ug_lc_datetimeinterval
        {
            get
            {
                // Default texts written as one identifier, like this one, name members or
                // categories. They may be expected to stay as they are rather than be translated.
                return @GetTranslation(@"fenladex_ug_lc_datetimeinterval");
            }
        }

        /// <summary>
        /// Default
        /// </summary>
        public System.String fenladex_ug_lc_default
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_lc_default");
            }
        }

        /// <summary>
        /// Design
        /// </summary>
        public System.String fenladex_ug_lc_design
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_lc_design");
            }
        }

        /// <summary>
        /// Display
        /// </summary>
        public System.String fenladex_ug_lc_display
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_lc_display");
            }
        }

        /// <summary>
        /// DropDownResizeHandleAppearance
        /// </summary>
        public System.String fenladex_ug_lc_dropdownresizehandleappearance
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_lc_dropdownresizehandleappearance");
            }
        }

        /// <summary>
        /// Layout
        /// </summary>
        public System.String fenladex_ug_lc_layout
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_lc_layout");
            }
        }

        /// <summary>
        /// Mask
        /// </summary>
        public System.String fenladex_ug_lc_mask
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_lc_mask");
            }
        }

        /// <summary>
        /// Misc
        /// </summary>
        public System.String fenladex_ug_lc_misc
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_lc_misc");
            }
        }

        /// <summary>
        /// Mouse
        /// </summary>
        public System.String fenladex_ug_lc_mouse
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_lc_mouse");
            }
        }

        /// <summary>
        /// PreviousLocations
        /// </summary>
        public System.String fenladex_ug_lc_previouslocations
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_lc_previouslocations");
            }
        }

        /// <summary>
        /// Property Changed
        /// </summary>
        public System.String fenladex_ug_lc_property_changed
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_lc_property_changed");
            }
        }

        /// <summary>
        /// Serialization
        /// </summary>
        public System.String fenladex_ug_lc_serialization
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_lc_serialization");
            }
        }

        /// <summary>
        /// Thumbnail
        /// </summary>
        public System.String fenladex_ug_lc_thumbnail
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_lc_thumbnail");
            }
        }

        /// <summary>
        /// Touch
        /// </summary>
        public System.String fenladex_ug_lc_touch
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_lc_touch");
            }
        }

        /// <summary>
        /// UserInteraction
        /// </summary>
        public System.String fenladex_ug_lc_userinteraction
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_lc_userinteraction");
            }
        }

        /// <summary>
        /// ValidatorErrorImage
        /// </summary>
        public System.String fenladex_ug_lc_validatorerrorimage
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_lc_validatorerrorimage");
            }
        }

        /// <summary>
        /// ValidatorNotification
        /// </summary>
        public System.String fenladex_ug_lc_validatornotification
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_lc_validatornotification");
            }
        }

        /// <summary>
        /// ValidatorValidation
        /// </summary>
        public System.String fenladex_ug_lc_validatorvalidation
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_lc_validatorvalidation");
            }
        }

        /// <summary>
        /// ValidatorValidationCriteria
        /// </summary>
        public System.String fenladex_ug_lc_validatorvalidationcriteria
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_lc_validatorvalidationcriteria");
            }
        }

        /// <summary>
        /// Animation Control
        /// </summary>
        public System.String fenladex_ug_ld_animationcontrol
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_ld_animationcontrol");
            }
        }

        /// <summary>
        /// Occurs when the animation of the control state has changed.
        /// </summary>
        public System.String fenladex_ug_ld_animationcontrol_e_statechanged
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_ld_animationcontrol_e_statechanged");
            }
        }

        /// <summary>
        /// The About property is used to get or set which control state to show any animations relative to.
        /// </summary>
        public System.String fenladex_ug_ld_animationcontrol_p_about
        {
            get
            {
                return @GetTranslation(@"fenladex_ug_ld_animationcontrol_p_about");
            }
        }
    }
}
#pragma warning restore 1591
