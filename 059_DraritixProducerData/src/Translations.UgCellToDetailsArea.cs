/*
 * Exposes a block of read-only string properties on the partial Translations class, which extends
 * TranslationsBase. Every getter follows one pattern: it passes a fixed integer offset to
 * Accessors.EmbeddedStringReader.ReadString and hands the string returned to the inherited
 * GetTranslation, returning whatever that method gives back. Nothing in these properties keeps
 * state or caches a result, so every read repeats both calls. The offsets climb in the order the
 * properties are declared, from 329472 up to 342033, and no two properties here pass the same
 * offset.
 */
namespace Draritix.Producer.Data
{
    public partial class Translations : Draritix.Data.TranslationsBase
    {
        /// <summary>
        /// The getter's only input is the constant 329472; the property name plays no part in the
        /// lookup, so renaming the property leaves its returned text unchanged, while editing the
        /// number changes which entry is read.
        /// </summary>
        public string fenladex_ug_cell_is_read_only
        {
            // Only a getter is declared, so callers can read the text but never assign it; because
            // Translations is partial, a property name used here must not be declared in any other
            // part of the class, or the class will not compile.
            get
            {
                // ReadString runs first and its result becomes GetTranslation's argument, so
                // whatever ReadString yields for 329472 is exactly what GetTranslation receives;
                // the property adds no null check or fallback of its own.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(329472));
            }
        }
        /// <summary>
        /// Steps between neighbouring offsets are not uniform: 329472 to 329537 is 65, and 329537
        /// to the next property's 329624 is 87, so no single stride gives the offset of a new
        /// entry.
        /// </summary>
        public string fenladex_ug_cen__australia_standard_time
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(329537));
            }
        }
        /// <summary>
        /// Offset 329624 lies between 329537 and 329713, keeping the ascending order that every
        /// property in this file follows.
        /// </summary>
        public string fenladex_ug_central_america_standard_time
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(329624));
            }
        }
        public string fenladex_ug_central_asia_standard_time
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(329713));
            }
        }
        public string fenladex_ug_central_brazilian_standard_time
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(329796));
            }
        }
        /// <summary>
        /// This property and the next differ in name only after "europe", yet they pass distinct
        /// offsets, 329889 and 329980; swapping the two numbers would make each return the other's
        /// text with no compile error to flag it.
        /// </summary>
        public string fenladex_ug_central_european_standard_time
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(329889));
            }
        }
        public string fenladex_ug_central_europe_standard_time
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(329980));
            }
        }
        public string fenladex_ug_central_pacific_standard_time
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(330067));
            }
        }
        /// <summary>
        /// The plain entry and the __mexico_ entry that follows are separate lookups at 330156 and
        /// 330229, 73 apart; neither falls back to the other, so a caller gets one or the other
        /// only by choosing the property.
        /// </summary>
        public string fenladex_ug_central_standard_time
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(330156));
            }
        }
        public string fenladex_ug_central_standard_time__mexico_
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(330229));
            }
        }
        /// <summary>
        /// The step from 330320 to the next offset, 330472, is 152, the widest so far in the file;
        /// the lookup itself is identical to its neighbours whatever the gap.
        /// </summary>
        public string fenladex_ug_checkedlistsettings_e_checkstatemembercannotequalvaluemember
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(330320));
            }
        }
        /// <summary>
        /// This name and the previous one both mention the check-state member, but they resolve
        /// through separate offsets, 330472 and 330320, so changing one entry leaves the other
        /// untouched.
        /// </summary>
        public string fenladex_ug_checkstatemember_property_error
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(330472));
            }
        }
        /// <summary>
        /// Offset 330565 is only 51 below the next property's 330616, one of the shorter steps in
        /// this stretch.
        /// </summary>
        public string fenladex_ug_child_rows
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(330565));
            }
        }
        public string fenladex_ug_china_standard_time
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(330616));
            }
        }
        public string fenladex_ug_click_here_to_clear_all_filter_criteria
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(330685));
            }
        }
        /// <summary>
        /// The name ends in "for", and the getter returns the translation as it is, appending
        /// nothing after it; any text that completes the phrase has to be added by whoever uses the
        /// value.
        /// </summary>
        public string fenladex_ug_click_here_to_clear_filter_criteria_for
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(330794));
            }
        }
        public string fenladex_ug_click_here_to_show_field_chooser
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(330903));
            }
        }
        /// <summary>
        /// The prompt and _text forms do not pair up for every item: appointment and event have
        /// both, while activity, journal and task have only a prompt entry.
        /// </summary>
        public string fenladex_ug_clicktoaddactivityprompt
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(330998));
            }
        }
        public string fenladex_ug_clicktoaddappointmentprompt
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(331077));
            }
        }
        /// <summary>
        /// This property and fenladex_ug_clicktoaddappointmentprompt above use different offsets,
        /// 331162 and 331077. They are two separate entries even though their names overlap.
        /// </summary>
        public string fenladex_ug_clicktoaddappointment_text
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(331162));
            }
        }
        /// <summary>
        /// Like the appointment pair above, the event prompt at 331245 and the event text at 331318
        /// are independent entries 73 apart; editing one offset does not move the other.
        /// </summary>
        public string fenladex_ug_clicktoaddeventprompt
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(331245));
            }
        }
        public string fenladex_ug_clicktoaddevent_text
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(331318));
            }
        }
        public string fenladex_ug_clicktoaddjournalprompt
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(331389));
            }
        }
        public string fenladex_ug_clicktoaddtaskprompt
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(331466));
            }
        }
        public string fenladex_ug_click_to_toggle_sort_direction
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(331537));
            }
        }
        /// <summary>
        /// This entry at 331628 is separate from fenladex_ug_defaultaction_collapse at 338191
        /// further down; the names share a word but not an offset, so each can carry different
        /// text.
        /// </summary>
        public string fenladex_ug_collapse
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(331628));
            }
        }
        public string fenladex_ug_collection_of_row_layouts
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(331675));
            }
        }
        /// <summary>
        /// The three column-chooser entries read 331756, 331837 and 331920, steps of 81 and 83;
        /// each is a lookup of its own.
        /// </summary>
        public string fenladex_ug_columnchooserallbandsitem
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(331756));
            }
        }
        public string fenladex_ug_columnchooserbuttontooltip
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(331837));
            }
        }
        public string fenladex_ug_columnchooserdialogcaption
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(331920));
            }
        }
        public string fenladex_ug_columnheaderaccessibleobject_defaultaction
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(332003));
            }
        }
        /// <summary>
        /// Offset 332118 follows 332003 by 115; nothing in the getter depends on the size of that
        /// step.
        /// </summary>
        public string fenladex_ug_column_headers
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(332118));
            }
        }
        public string fenladex_ug_columns_collection_editor
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(332177));
            }
        }
        public string fenladex_ug_columnsuitypeeditorlist_none_entry
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(332258));
            }
        }
        /// <summary>
        /// This entry at 332357 is 47 below the next property's 332404, even though the next name
        /// is much longer; offsets are not keyed to the property name.
        /// </summary>
        public string fenladex_ug_contains
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(332357));
            }
        }
        public string fenladex_ug_contains_properties_for_the_empty_rows_functionality
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(332404));
            }
        }
        public string fenladex_ug_contains_row_layout_info_objects_for_all_the_columns
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(332540));
            }
        }
        /// <summary>
        /// The columns and rows paste messages use 332676 and 332828, 152 apart; the two are
        /// separate entries, so a caller must pick the one matching the overflowing dimension.
        /// </summary>
        public string fenladex_ug_contents_being_pasted_have_more_columns_than_whats_available
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(332676));
            }
        }
        public string fenladex_ug_contents_being_pasted_have_more_rows_than_whats_available
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(332828));
            }
        }
        public string fenladex_ug_continue_with_the_remaining_cells
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(332974));
            }
        }
        public string fenladex_ug_copy_error
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(333071));
            }
        }
        /// <summary>
        /// The count, count_desc and countequals entries read 333122, 333163 and 333214, steps of
        /// 41 and 51, each resolved on its own.
        /// </summary>
        public string fenladex_ug_count
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(333122));
            }
        }
        public string fenladex_ug_count_desc
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(333163));
            }
        }
        public string fenladex_ug_countequals
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(333214));
            }
        }
        /// <summary>
        /// The five colour-picker entries run 333267, 333364, 333461, 333564 and 333661, steps of
        /// 97, 97, 103 and 97.
        /// </summary>
        public string fenladex_ug_ctl_activitycategorycolorpicker_b
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(333267));
            }
        }
        public string fenladex_ug_ctl_activitycategorycolorpicker_g
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(333364));
            }
        }
        /// <summary>
        /// This none entry sits between the g and r entries both in declaration order and by
        /// offset, 333461 between 333364 and 333564, so offsets follow declaration order rather
        /// than any grouping by name.
        /// </summary>
        public string fenladex_ug_ctl_activitycategorycolorpicker_none
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(333461));
            }
        }
        public string fenladex_ug_ctl_activitycategorycolorpicker_r
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(333564));
            }
        }
        /// <summary>
        /// After 333661 the next offset, 333774, is 113 higher, where the property names move on to
        /// a different set of entries.
        /// </summary>
        public string fenladex_ug_ctl_activitycategorycolorpicker_rgbvalues
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(333661));
            }
        }
        public string fenladex_ug_custom
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(333774));
            }
        }
        public string fenladex_ug_custom_filter
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(333817));
            }
        }
        public string fenladex_ug_custom_item
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(333874));
            }
        }
        /// <summary>
        /// The three toolbar entries read 333927, 334014 and 334103, steps of 87 and 89.
        /// </summary>
        public string fenladex_ug_customizeimg_toolbar_menubar
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(333927));
            }
        }
        public string fenladex_ug_customizeimg_toolbar_standard
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(334014));
            }
        }
        public string fenladex_ug_customizeimg_toolbar_view
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(334103));
            }
        }
        /// <summary>
        /// This cut_error entry at 334184 is distinct from copy_error at 333071 and delete_error at
        /// 339189; each operation has its own text rather than one shared message.
        /// </summary>
        public string fenladex_ug_cut_error
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(334184));
            }
        }
        public string fenladex_ug_data_area
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(334233));
            }
        }
        public string fenladex_ug_data_error
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(334282));
            }
        }
        /// <summary>
        /// The data-error entries from here on each pass their own offset, starting at 334333, and
        /// the getter applies no formatting, so whatever the translation contains is returned
        /// unchanged.
        /// </summary>
        public string fenladex_ug_dataerrorcalculatedvaluedoesntmatchdatatype
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(334333));
            }
        }
        public string fenladex_ug_dataerrorcellupdateemptyvaluenotallowed
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(334450));
            }
        }
        public string fenladex_ug_dataerrorcellupdateinvaliddatavalue
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(334559));
            }
        }
        public string fenladex_ug_dataerrorcellupdateinvaliddateformat
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(334660));
            }
        }
        public string fenladex_ug_dataerrorcellupdateunabletoconvert
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(334763));
            }
        }
        public string fenladex_ug_dataerrorcellupdateunabletoupdatevalue
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(334862));
            }
        }
        /// <summary>
        /// Offset 334969 is read here; the underscore in the name is not reflected in any way by
        /// the lookup, which uses only the number.
        /// </summary>
        public string fenladex_ug_dataerror_cellvalueretrieval
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(334969));
            }
        }
        public string fenladex_ug_dataerror_currencymanagerretrievalfailure
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(335056));
            }
        }
        public string fenladex_ug_dataerrordeleterowunabletodelete
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(335169));
            }
        }
        /// <summary>
        /// Two title entries follow each other at 335264 and 335347, 83 apart; they are separate
        /// lookups, so a caller must pick the one it needs by property name.
        /// </summary>
        public string fenladex_ug_dataerror_messagebox_title
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(335264));
            }
        }
        public string fenladex_ug_dataerrormessagetitle
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(335347));
            }
        }
        public string fenladex_ug_dataerrorrowaddmessage
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(335420));
            }
        }
        public string fenladex_ug_dataerrorrowupdateunabletoupdaterow
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(335495));
            }
        }
        public string fenladex_ug_dataerrorunabletoconvert
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(335596));
            }
        }
        /// <summary>
        /// The from-start and to-end entries read 335675 and 335784, 109 apart.
        /// </summary>
        public string fenladex_ug_datecontinuationuielement_fromstartdate
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(335675));
            }
        }
        public string fenladex_ug_datecontinuationuielement_toenddate
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(335784));
            }
        }
        public string fenladex_ug_dateline_standard_time
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(335885));
            }
        }
        /// <summary>
        /// Of the four date-navigation entries, backward reads 335960 and forward 336366; the
        /// defaultaction and description_prefix entries at 336092 and 336224 lie between them
        /// because the declaration order, and with it the offset order, is not backward then
        /// forward.
        /// </summary>
        public string fenladex_ug_datenavigationbuttonaccessibleobject_backward_name
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(335960));
            }
        }
        public string fenladex_ug_datenavigationbuttonaccessibleobject_defaultaction
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(336092));
            }
        }
        public string fenladex_ug_datenavigationbuttonaccessibleobject_description_prefix
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(336224));
            }
        }
        public string fenladex_ug_datenavigationbuttonaccessibleobject_forward_name
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(336366));
            }
        }
        /// <summary>
        /// This null-text entry at 336496 is separate from fenladex_ug_dbnull at 337949; neither
        /// property reuses the other's lookup.
        /// </summary>
        public string fenladex_ug_datetimecolumn_nulltext
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(336496));
            }
        }
        /// <summary>
        /// The four continuation tooltip entries read 336573, 336731, 336883 and 337045, covering
        /// end then start, each with a date-and-time and a date-only form; the getter does no
        /// formatting, so the returned value is the entry as GetTranslation gives it.
        /// </summary>
        public string fenladex_ug_datetimecontinuationuielement_tooltiptextformat_end_dateandtime
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(336573));
            }
        }
        public string fenladex_ug_datetimecontinuationuielement_tooltiptextformat_end_dateonly
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(336731));
            }
        }
        public string fenladex_ug_datetimecontinuationuielement_tooltiptextformat_start_dateandtime
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(336883));
            }
        }
        public string fenladex_ug_datetimecontinuationuielement_tooltiptextformat_start_dateonly
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(337045));
            }
        }
        /// <summary>
        /// Offset 337201 is 156 above the last tooltip entry at 337045.
        /// </summary>
        public string fenladex_ug_datetimeinterval_headertextformat_exception
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(337201));
            }
        }
        public string fenladex_ug_datetimeintervallabeluielement_tooltiptext_prefix
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(337318));
            }
        }
        public string fenladex_ug_dayheaderuielementaccessibleobject_displayname
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(337448));
            }
        }
        /// <summary>
        /// Offset 337571 is returned as it comes from GetTranslation; the property applies no
        /// culture or date formatting itself.
        /// </summary>
        public string fenladex_ug_day_of_week_format
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(337571));
            }
        }
        public string fenladex_ug_dayuielementaccessibleobject_displayname
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(337638));
            }
        }
        public string fenladex_ug_dayviewaccessibleobject_displayname
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(337749));
            }
        }
        public string fenladex_ug_dayview_designtime_grouping_prompt
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(337850));
            }
        }
        public string fenladex_ug_dbnull
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(337949));
            }
        }
        /// <summary>
        /// This entry at 337992 is the only month-named property in this file.
        /// </summary>
        public string fenladex_ug_december
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(337992));
            }
        }
        /// <summary>
        /// Twelve default-action entries run from 338039 to 338858 in declaration order, each
        /// reading a distinct offset.
        /// </summary>
        public string fenladex_ug_defaultaction_cell
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(338039));
            }
        }
        public string fenladex_ug_defaultaction_cell_editable
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(338106));
            }
        }
        public string fenladex_ug_defaultaction_collapse
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(338191));
            }
        }
        public string fenladex_ug_defaultaction_entereditmode
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(338266));
            }
        }
        public string fenladex_ug_defaultaction_expand
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(338351));
            }
        }
        public string fenladex_ug_defaultaction_press
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(338422));
            }
        }
        public string fenladex_ug_defaultaction_previewpage
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(338491));
            }
        }
        public string fenladex_ug_defaultaction_row
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(338572));
            }
        }
        public string fenladex_ug_defaultaction_rowcolregion
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(338637));
            }
        }
        public string fenladex_ug_defaultaction_select
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(338720));
            }
        }
        public string fenladex_ug_defaultaction_sort
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(338791));
            }
        }
        /// <summary>
        /// The sortcolumn entry at 338858 is 67 above the plain sort entry at 338791; the two are
        /// independent lookups.
        /// </summary>
        public string fenladex_ug_defaultaction_sortcolumn
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(338858));
            }
        }
        public string fenladex_ug_defaultappointmentsubject
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(338937));
            }
        }
        public string fenladex_ug_defaulttotallabel
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(339018));
            }
        }
        /// <summary>
        /// The delete entries that follow run from 339083 to 339725 and each passes its own offset,
        /// so changing the wording for one delete case does not touch the others.
        /// </summary>
        public string fenladex_ug_delete
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(339083));
            }
        }
        public string fenladex_ug_delete_condition
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(339126));
            }
        }
        public string fenladex_ug_delete_error
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(339189));
            }
        }
        public string fenladex_ug_deletemultiplerowsprompt
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(339244));
            }
        }
        /// <summary>
        /// The singular and plural row entries read 339323 and 339374, 51 apart; a caller choosing
        /// between them by count must do so itself, as the getter takes no argument.
        /// </summary>
        public string fenladex_ug_delete_row
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(339323));
            }
        }
        public string fenladex_ug_delete_rows
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(339374));
            }
        }
        public string fenladex_ug_deleterowsmessagetitle
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(339427));
            }
        }
        public string fenladex_ug_deleteselectedday
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(339502));
            }
        }
        /// <summary>
        /// The single-row title at 339567 and the single-row prompt at 339652 are separate entries
        /// 85 apart.
        /// </summary>
        public string fenladex_ug_deletesinglerowmessagetitle
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(339567));
            }
        }
        public string fenladex_ug_deletesinglerowprompt
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(339652));
            }
        }
        public string fenladex_ug_delete_the_selected_condition
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(339725));
            }
        }
        /// <summary>
        /// Offset 339814 is read here; the property offers no error handling of its own, so
        /// whatever ReadString or GetTranslation does on failure reaches the caller unchanged.
        /// </summary>
        public string fenladex_ug_deserializationerror
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(339814));
            }
        }
        /// <summary>
        /// The two add-button exception entries read 339885 and 340077, steps of 192 and then 182
        /// to the next offset, the widest steps so far.
        /// </summary>
        public string fenladex_ug_desktopalertbuttonscollectionbase_exception_cannotaddbuttontodifferentcollection
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(339885));
            }
        }
        public string fenladex_ug_desktopalertbuttonscollectionbase_exception_cannotaddbuttontosamecollection
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(340077));
            }
        }
        public string fenladex_ug_desktopalertclosebuttonuielement_tooltiptext
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(340259));
            }
        }
        public string fenladex_ug_desktopalertdropdownbuttonuielement_tooltiptext
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(340378));
            }
        }
        /// <summary>
        /// This property and the next differ only in their final suffix and read 340503 and 340647,
        /// 144 apart; the same split repeats for the footer pair at 340811 and 340953 and the text
        /// pair at 341115 and 341253.
        /// </summary>
        public string fenladex_ug_desktopalertlinkuielement_caption_tooltiptext_office2007
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(340503));
            }
        }
        public string fenladex_ug_desktopalertlinkuielement_caption_tooltiptext_windowslivemessenger
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(340647));
            }
        }
        public string fenladex_ug_desktopalertlinkuielement_footer_tooltiptext_office2007
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(340811));
            }
        }
        public string fenladex_ug_desktopalertlinkuielement_footer_tooltiptext_windowslivemessenger
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(340953));
            }
        }
        public string fenladex_ug_desktopalertlinkuielement_text_tooltiptext_office2007
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(341115));
            }
        }
        public string fenladex_ug_desktopalertlinkuielement_text_tooltiptext_windowslivemessenger
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(341253));
            }
        }
        /// <summary>
        /// The pinned and unpinned entries read 341411 and 341541, 130 apart, so the caller must
        /// pick the property matching the current pin state.
        /// </summary>
        public string fenladex_ug_desktopalertpinbuttonuielement_tooltiptext_pinned
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(341411));
            }
        }
        public string fenladex_ug_desktopalertpinbuttonuielement_tooltiptext_unpinned
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(341541));
            }
        }
        /// <summary>
        /// The two visible-buttons exception entries read 341675 and 341863, 188 apart.
        /// </summary>
        public string fenladex_ug_desktopalertvisiblebuttonscollection_exception_buttondoesnotbelongtocollection
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(341675));
            }
        }
        public string fenladex_ug_desktopalertvisiblebuttonscollection_exception_cannotmodifycollection
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(341863));
            }
        }
        /// <summary>
        /// Offset 342033 is the highest in this file; a property added after it keeps the ascending
        /// order only if it passes a larger offset.
        /// </summary>
        public string fenladex_ug_detailsarea_default_textleft
        {
            get
            {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(342033));
            }
        }
    }
}
