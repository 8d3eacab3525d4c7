/*
 * Supplies a block of read-only string properties on TranslationKeys, the class that implements
 * ITranslationKeys, each tied to one fixed integer key. Every getter passes its key to
 * Accessors.EmbeddedStringReader.ReadString and returns the result unchanged. No property has a
 * backing field, so the text comes from the reader on each access and this code holds no state of
 * its own. The keys rise with the order of declaration, from 322443 on the first member to 336496
 * on the last. Whatever the reader needs before its first call applies to every property alike.
 */
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Translation keys for all texts available in Producer.Data.
    /// </summary>
    public partial class TranslationKeys : ITranslationKeys
    {
		/// <summary>
		/// The getter has no backing field, so each read of the property calls ReadString again. A
		/// caller that reads it many times in a loop makes that many reader calls unless it keeps
		/// the returned string itself.
		/// </summary>
		public string fenladex_ug_async_export_status_inprogress_singular
		{
			get
			{
				// The literal 322443 is the only link between this property and its text. Changing
				// the number changes which text comes back. Renaming the property keeps the text
				// but breaks every caller that uses the old name.
				return Accessors.EmbeddedStringReader.ReadString(322443);
			}
		}

		/// <summary>
		/// The status texts inprogress_singular, preparing and waiting are three unrelated members
		/// with keys 322443, 322552 and 322641. No shared lookup picks among them, so the caller
		/// must read the one it needs.
		/// </summary>
		public string fenladex_ug_async_export_status_preparing
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(322552);
			}
		}

		public string fenladex_ug_async_export_status_waiting
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(322641);
			}
		}

		/// <summary>
		/// The base asynchronousexportdocumenttype member and its four suffixed forms are five
		/// independent properties with keys 322726 through 323130. Nothing here maps a document
		/// type value to one of them; that choice rests with the caller.
		/// </summary>
		public string fenladex_ug_asynchronousexportdocumenttype
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(322726);
			}
		}

		public string fenladex_ug_asynchronousexportdocumenttype_acrobat
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(322817);
			}
		}

		public string fenladex_ug_asynchronousexportdocumenttype_pdf
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(322924);
			}
		}

		/// <summary>
		/// The _unknown member sorts between _pdf and _xps by name, so its key 323023 sits between
		/// theirs (322924 and 323130) rather than after the last type.
		/// </summary>
		public string fenladex_ug_asynchronousexportdocumenttype_unknown
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(323023);
			}
		}

		public string fenladex_ug_asynchronousexportdocumenttype_xps
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(323130);
			}
		}

		/// <summary>
		/// Its key 323229 is separate from every dataerror title further down, so changing one
		/// title key leaves the others untouched.
		/// </summary>
		public string fenladex_ug_asynchronousexporterror_dialog_title
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(323229);
			}
		}

		/// <summary>
		/// The standard_time names are spread through the class by alphabetical order instead of
		/// forming one block. Atlantic at 323332 is followed by august at 323407 before the aus_
		/// entries resume.
		/// </summary>
		public string fenladex_ug_atlantic_standard_time
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(323332);
			}
		}

		public string fenladex_ug_august
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(323407);
			}
		}

		/// <summary>
		/// The aus_central and aus_eastern names differ only in their middle word and read keys
		/// 323450 and 323531. A caller must name the exact member.
		/// </summary>
		public string fenladex_ug_aus_central_standard_time
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(323450);
			}
		}

		public string fenladex_ug_aus_eastern_standard_time
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(323531);
			}
		}

		/// <summary>
		/// This member opens a run of 21
		/// autoscrollcontainerpanel_invalidoperationexception_cannotmodify properties, keys 323612
		/// to 327132, one per name suffix. Each returns only its own string; none is built from a
		/// shared template here.
		/// </summary>
		public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifyallowdrop
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(323612);
			}
		}

		public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifyanchor
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(323788);
			}
		}

		/// <summary>
		/// The suffixes autoscroll, autoscrollmargin and autoscrollminsize share a stem but are
		/// distinct members with keys 323958, 324136 and 324326. Matching on the stem would pick
		/// the wrong one.
		/// </summary>
		public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifyautoscroll
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(323958);
			}
		}

		public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifyautoscrollmargin
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(324136);
			}
		}

		public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifyautoscrollminsize
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(324326);
			}
		}

		/// <summary>
		/// Likewise autosize at 324518 and autosizemode at 324692 are separate members, one name a
		/// prefix of the other.
		/// </summary>
		public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifyautosize
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(324518);
			}
		}

		public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifyautosizemode
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(324692);
			}
		}

		public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifybackcolor
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(324874);
			}
		}

		public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifyborderstyle
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(325050);
			}
		}

		public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifybounds
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(325230);
			}
		}

		/// <summary>
		/// The clientsize text at 325400 is unrelated to the plain size entry at 326966 and to
		/// maximumsize and minimumsize at 326260 and 326440.
		/// </summary>
		public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifyclientsize
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(325400);
			}
		}

		public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifydock
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(325578);
			}
		}

		public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifyimemode
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(325744);
			}
		}

		public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifylocation
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(325916);
			}
		}

		public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifymargin
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(326090);
			}
		}

		public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifymaximumsize
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(326260);
			}
		}

		public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifyminimumsize
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(326440);
			}
		}

		public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifyname
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(326620);
			}
		}

		public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifyrighttoleft
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(326786);
			}
		}

		public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifysize
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(326966);
			}
		}

		public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifytabindex
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(327132);
			}
		}

		/// <summary>
		/// The average member and average_desc are a pair read separately, keys 327306 and 327351.
		/// The same pattern recurs for count and count_desc.
		/// </summary>
		public string fenladex_ug_average
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(327306);
			}
		}

		public string fenladex_ug_average_desc
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(327351);
			}
		}

		public string fenladex_ug_azerbaijan_standard_time
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(327406);
			}
		}

		public string fenladex_ug_azores_standard_time
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(327485);
			}
		}

		public string fenladex_ug_bangladesh_standard_time
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(327556);
			}
		}

		/// <summary>
		/// The message at 327635 and the title at 327716 are fetched independently. Code that shows
		/// both makes two ReadString calls.
		/// </summary>
		public string fenladex_ug_beforenodesdeletedmessage
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(327635);
			}
		}

		public string fenladex_ug_beforenodesdeletedtitle
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(327716);
			}
		}

		public string fenladex_ug_beyond_next_month
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(327793);
			}
		}

		public string fenladex_ug_blanks
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(327858);
			}
		}

		public string fenladex_ug_blockingerrorliteral
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(327901);
			}
		}

		/// <summary>
		/// This member closes the run of names beginning with b before the button_ members start at
		/// 328061.
		/// </summary>
		public string fenladex_ug_border_style_of_row_selectors
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(327972);
			}
		}

		/// <summary>
		/// The button texts here and fenladex_ug_cancel further down are distinct properties with
		/// distinct keys (328116 and 329016). Code must pick the one it means rather than assume
		/// they are interchangeable.
		/// </summary>
		public string fenladex_ug_button_apply
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(328061);
			}
		}

		public string fenladex_ug_button_cancel
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(328116);
			}
		}

		/// <summary>
		/// The button_ok key 328173 follows button_cancel at 328116 because the keys follow name
		/// order, not any order of buttons on screen.
		/// </summary>
		public string fenladex_ug_button_ok
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(328173);
			}
		}

		public string fenladex_ug_calendarclosebuttontooltip
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(328222);
			}
		}

		/// <summary>
		/// Four calendarheader variants, keys 328305, 328416, 328533 and 328640, differ by
		/// currentuser or otheruser and by default or nondefault calendar. The caller must choose
		/// the member matching both conditions, since no fallback links them.
		/// </summary>
		public string fenladex_ug_calendarheadercurrentuserdefaultcalendar
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(328305);
			}
		}

		public string fenladex_ug_calendarheadercurrentusernondefaultcalendar
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(328416);
			}
		}

		public string fenladex_ug_calendarheaderotheruserdefaultcalendar
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(328533);
			}
		}

		public string fenladex_ug_calendarheaderotherusernondefaultcalendar
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(328640);
			}
		}

		/// <summary>
		/// The back and forward navigation tooltips sit at 328753 and 328838. The forward text has
		/// no default to the back text if either read fails.
		/// </summary>
		public string fenladex_ug_calendarnavigatebacktooltip
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(328753);
			}
		}

		public string fenladex_ug_calendarnavigateforwardtooltip
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(328838);
			}
		}

		public string fenladex_ug_canada_central_standard_time
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(328929);
			}
		}

		public string fenladex_ug_cancel
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(329016);
			}
		}

		public string fenladex_ug_cape_verde_standard_time
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(329059);
			}
		}

		public string fenladex_ug_caption
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(329138);
			}
		}

		public string fenladex_ug_caption_displayed_in_the_column_chooser
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(329183);
			}
		}

		/// <summary>
		/// The name is used as it stands in the interface. Its key, 329292, still sits in
		/// alphabetical order between fenladex_ug_caption_displayed_in_the_column_chooser and
		/// fenladex_ug_caucasus_standard_time.
		/// </summary>
		public string fenladex_ugcaptionvalue_count_countitemsitemitems
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(329292);
			}
		}

		public string fenladex_ug_caucasus_standard_time
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(329397);
			}
		}

		public string fenladex_ug_cell_is_read_only
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(329472);
			}
		}

		/// <summary>
		/// The double underscore after cen is part of the identifier and must be typed exactly as
		/// it stands.
		/// </summary>
		public string fenladex_ug_cen__australia_standard_time
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(329537);
			}
		}

		public string fenladex_ug_central_america_standard_time
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(329624);
			}
		}

		public string fenladex_ug_central_asia_standard_time
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(329713);
			}
		}

		public string fenladex_ug_central_brazilian_standard_time
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(329796);
			}
		}

		/// <summary>
		/// The central_european and central_europe names differ by three letters but read keys
		/// 329889 and 329980. A one-character slip in a caller selects a different string.
		/// </summary>
		public string fenladex_ug_central_european_standard_time
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(329889);
			}
		}

		public string fenladex_ug_central_europe_standard_time
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(329980);
			}
		}

		public string fenladex_ug_central_pacific_standard_time
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(330067);
			}
		}

		public string fenladex_ug_central_standard_time
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(330156);
			}
		}

		/// <summary>
		/// This name and fenladex_ug_central_standard_time are separate members with keys 330229 and
		/// 330156; they differ only by the trailing part of the name.
		/// </summary>
		public string fenladex_ug_central_standard_time__mexico_
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(330229);
			}
		}

		/// <summary>
		/// This member and checkstatemember_property_error at 330472 are separate texts with keys
		/// 330320 and 330472, read on demand like the rest.
		/// </summary>
		public string fenladex_ug_checkedlistsettings_e_checkstatemembercannotequalvaluemember
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(330320);
			}
		}

		public string fenladex_ug_checkstatemember_property_error
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(330472);
			}
		}

		public string fenladex_ug_child_rows
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(330565);
			}
		}

		public string fenladex_ug_china_standard_time
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(330616);
			}
		}

		/// <summary>
		/// The clear-all text at 330685 and the clear_filter_criteria_for text at 330794 are two
		/// members. Nothing here combines the second with a column name; any such joining happens
		/// in the caller.
		/// </summary>
		public string fenladex_ug_click_here_to_clear_all_filter_criteria
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(330685);
			}
		}

		public string fenladex_ug_click_here_to_clear_filter_criteria_for
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(330794);
			}
		}

		public string fenladex_ug_click_here_to_show_field_chooser
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(330903);
			}
		}

		public string fenladex_ug_clicktoaddactivityprompt
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(330998);
			}
		}

		/// <summary>
		/// The appointmentprompt and appointment_text names read 331077 and 331162, and the event
		/// pair likewise reads 331245 and 331318. Each prompt has its own _text companion only
		/// where one is declared here, so activity, journal and task have just the prompt.
		/// </summary>
		public string fenladex_ug_clicktoaddappointmentprompt
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(331077);
			}
		}

		public string fenladex_ug_clicktoaddappointment_text
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(331162);
			}
		}

		public string fenladex_ug_clicktoaddeventprompt
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(331245);
			}
		}

		public string fenladex_ug_clicktoaddevent_text
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(331318);
			}
		}

		public string fenladex_ug_clicktoaddjournalprompt
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(331389);
			}
		}

		public string fenladex_ug_clicktoaddtaskprompt
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(331466);
			}
		}

		public string fenladex_ug_click_to_toggle_sort_direction
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(331537);
			}
		}

		public string fenladex_ug_collapse
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(331628);
			}
		}

		public string fenladex_ug_collection_of_row_layouts
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(331675);
			}
		}

		/// <summary>
		/// The four columnchooser and columnheader members at 331756 to 332003 have unrelated keys
		/// despite the shared stem. Swapping two numbers would swap which text each shows.
		/// </summary>
		public string fenladex_ug_columnchooserallbandsitem
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(331756);
			}
		}

		public string fenladex_ug_columnchooserbuttontooltip
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(331837);
			}
		}

		public string fenladex_ug_columnchooserdialogcaption
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(331920);
			}
		}

		/// <summary>
		/// This defaultaction text at 332003 is not the datenavigationbutton defaultaction at
		/// 336092, though both names end the same way.
		/// </summary>
		public string fenladex_ug_columnheaderaccessibleobject_defaultaction
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(332003);
			}
		}

		public string fenladex_ug_column_headers
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(332118);
			}
		}

		public string fenladex_ug_columns_collection_editor
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(332177);
			}
		}

		public string fenladex_ug_columnsuitypeeditorlist_none_entry
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(332258);
			}
		}

		public string fenladex_ug_contains
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(332357);
			}
		}

		public string fenladex_ug_contains_properties_for_the_empty_rows_functionality
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(332404);
			}
		}

		public string fenladex_ug_contains_row_layout_info_objects_for_all_the_columns
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(332540);
			}
		}

		/// <summary>
		/// The pasted-columns and pasted-rows texts are separate members at 332676 and 332828. Code
		/// choosing between them must test the overflow itself.
		/// </summary>
		public string fenladex_ug_contents_being_pasted_have_more_columns_than_whats_available
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(332676);
			}
		}

		public string fenladex_ug_contents_being_pasted_have_more_rows_than_whats_available
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(332828);
			}
		}

		public string fenladex_ug_continue_with_the_remaining_cells
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(332974);
			}
		}

		public string fenladex_ug_copy_error
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(333071);
			}
		}

		/// <summary>
		/// The count, count_desc and countequals members read three keys, 333122, 333163 and
		/// 333214. countequals is not derived from count.
		/// </summary>
		public string fenladex_ug_count
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(333122);
			}
		}

		public string fenladex_ug_count_desc
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(333163);
			}
		}

		public string fenladex_ug_countequals
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(333214);
			}
		}

		/// <summary>
		/// The colorpicker suffixes b, g, none, r and rgbvalues run 333267 to 333661 in name order,
		/// so r comes after none rather than beside g and b.
		/// </summary>
		public string fenladex_ug_ctl_activitycategorycolorpicker_b
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(333267);
			}
		}

		public string fenladex_ug_ctl_activitycategorycolorpicker_g
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(333364);
			}
		}

		public string fenladex_ug_ctl_activitycategorycolorpicker_none
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(333461);
			}
		}

		public string fenladex_ug_ctl_activitycategorycolorpicker_r
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(333564);
			}
		}

		public string fenladex_ug_ctl_activitycategorycolorpicker_rgbvalues
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(333661);
			}
		}

		public string fenladex_ug_custom
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(333774);
			}
		}

		public string fenladex_ug_custom_filter
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(333817);
			}
		}

		public string fenladex_ug_custom_item
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(333874);
			}
		}

		/// <summary>
		/// Three customizeimg_toolbar entries, menubar, standard and view, read 333927, 334014 and
		/// 334103.
		/// </summary>
		public string fenladex_ug_customizeimg_toolbar_menubar
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(333927);
			}
		}

		public string fenladex_ug_customizeimg_toolbar_standard
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(334014);
			}
		}

		public string fenladex_ug_customizeimg_toolbar_view
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(334103);
			}
		}

		/// <summary>
		/// cut_error at 334184 and copy_error at 333071 are independent. The gap between their keys
		/// only reflects name order with other entries in between.
		/// </summary>
		public string fenladex_ug_cut_error
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(334184);
			}
		}

		public string fenladex_ug_data_area
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(334233);
			}
		}

		/// <summary>
		/// data_error, with its underscore, reads 334282 and is distinct from the dataerror members
		/// that follow.
		/// </summary>
		public string fenladex_ug_data_error
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(334282);
			}
		}

		/// <summary>
		/// Each data-error text up to fenladex_ug_dataerrorunabletoconvert is read on demand. A
		/// failure inside the store reader surfaces from the property getter itself, at the point
		/// the text is first needed.
		/// </summary>
		public string fenladex_ug_dataerrorcalculatedvaluedoesntmatchdatatype
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(334333);
			}
		}

		public string fenladex_ug_dataerrorcellupdateemptyvaluenotallowed
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(334450);
			}
		}

		public string fenladex_ug_dataerrorcellupdateinvaliddatavalue
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(334559);
			}
		}

		public string fenladex_ug_dataerrorcellupdateinvaliddateformat
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(334660);
			}
		}

		public string fenladex_ug_dataerrorcellupdateunabletoconvert
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(334763);
			}
		}

		public string fenladex_ug_dataerrorcellupdateunabletoupdatevalue
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(334862);
			}
		}

		/// <summary>
		/// The underscore after dataerror in this name and in currencymanagerretrievalfailure is
		/// part of each identifier. Both sit in the same alphabetical run as the joined dataerror
		/// names.
		/// </summary>
		public string fenladex_ug_dataerror_cellvalueretrieval
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(334969);
			}
		}

		public string fenladex_ug_dataerror_currencymanagerretrievalfailure
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(335056);
			}
		}

		public string fenladex_ug_dataerrordeleterowunabletodelete
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(335169);
			}
		}

		/// <summary>
		/// dataerror_messagebox_title at 335264 and dataerrormessagetitle at 335347 are two
		/// different titles, so code must not assume either stands for the other.
		/// </summary>
		public string fenladex_ug_dataerror_messagebox_title
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(335264);
			}
		}

		public string fenladex_ug_dataerrormessagetitle
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(335347);
			}
		}

		public string fenladex_ug_dataerrorrowaddmessage
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(335420);
			}
		}

		public string fenladex_ug_dataerrorrowupdateunabletoupdaterow
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(335495);
			}
		}

		public string fenladex_ug_dataerrorunabletoconvert
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(335596);
			}
		}

		/// <summary>
		/// The fromstartdate and toenddate members are a pair at 335675 and 335784. A caller
		/// showing both reads each on its own.
		/// </summary>
		public string fenladex_ug_datecontinuationuielement_fromstartdate
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(335675);
			}
		}

		public string fenladex_ug_datecontinuationuielement_toenddate
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(335784);
			}
		}

		public string fenladex_ug_dateline_standard_time
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(335885);
			}
		}

		/// <summary>
		/// Four datenavigationbuttonaccessibleobject members, backward_name, defaultaction,
		/// description_prefix and forward_name, read 335960 through 336366. backward and forward
		/// are kept apart by the two other suffixes in name order.
		/// </summary>
		public string fenladex_ug_datenavigationbuttonaccessibleobject_backward_name
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(335960);
			}
		}

		public string fenladex_ug_datenavigationbuttonaccessibleobject_defaultaction
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(336092);
			}
		}

		public string fenladex_ug_datenavigationbuttonaccessibleobject_description_prefix
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(336224);
			}
		}

		public string fenladex_ug_datenavigationbuttonaccessibleobject_forward_name
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(336366);
			}
		}

		/// <summary>
		/// With key 336496 this is the last and highest key in the block. Like every other getter
		/// it returns whatever ReadString yields, with no check or default applied here.
		/// </summary>
		public string fenladex_ug_datetimecolumn_nulltext
		{
			get
			{
				return Accessors.EmbeddedStringReader.ReadString(336496);
			}
		}
    }
}
