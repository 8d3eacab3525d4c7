/*
 * Supplies read-only string properties on the partial Translations class for print preview tools,
 * project and property-page captions, quarters and the recurrence dialog. Every getter passes a
 * fixed integer literal to EmbeddedStringReader.ReadString and hands the result straight to
 * GetTranslation, returning that string unchanged. The properties keep no fields of their own,
 * share no state with one another and need no call order. Any state lies inside
 * EmbeddedStringReader or the translation lookup. The integer literals rise through the file, and
 * each one is the only link between a property and its text.
 */
using Draritix.Data;
using Accessors;
 
namespace Draritix.Producer.Data
{
	/// <summary>
	/// Each property here resolves its key through EmbeddedStringReader and then GetTranslation.
	/// Nothing in this class caches the result, so every read repeats both calls.
	/// </summary>
	public partial class Translations : TranslationsBase
	{
	/// <summary>
	/// Callers bind to the property names, so renaming one breaks them even though the number
	/// inside stays the same. The number passed to ReadString is the only thing that tells one
	/// property from another. A copied property whose number is not changed returns the text of the
	/// property it was copied from.
	/// </summary>
	public string fenladex_ug_printpreview_tool_snapshot_tool
	{
		// Only a get accessor is declared, so callers cannot assign a text. Changing the wording
		// means changing what the lookup yields for 445158, not this property.
		get
		{
			// The numbers rise in declaration order through the whole class, from 445158 here to
			// 458521 in the last property. A new entry placed between two others needs its own
			// number; it must not reuse a neighbour's.
			return GetTranslation(EmbeddedStringReader.ReadString(445158));
		}
	}
	/// <summary>
	/// The accessibledescription variants follow their visible-text property and take a separate
	/// number. The spoken description can therefore be translated apart from the caption. For
	/// example, this one uses 445251 while the tool caption uses 445158.
	/// </summary>
	public string fenladex_ug_printpreview_tool_snapshot_tool_accessibledescription
	{
		get
		{
			// The gaps between neighbouring numbers are uneven. From 445158 to 445251 is 93, and
			// from 445251 to the next entry, 445389, is 138. A number for a new entry therefore
			// cannot be found by adding a fixed step to a neighbour.
			return GetTranslation(EmbeddedStringReader.ReadString(445251));
		}
	}
	/// <summary>
	/// Translations is partial, so this name must be unique across every declaration of the class.
	/// A second property with the same name fails to compile, but a second property with the same
	/// number compiles and runs without complaint.
	/// </summary>
	public string fenladex_ug_printpreview_tool_thumbnails
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(445389));
		}
	}
	public string fenladex_ug_printpreview_tool_thumbnails_accessibledescription
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(445476));
		}
	}
	/// <summary>
	/// Tooltip and tool entries go through the same two calls. Only the number passed in decides
	/// whether a caption or a tooltip text comes back.
	/// </summary>
	public string fenladex_ug_printpreview_tooltip_closepreview
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(445608));
		}
	}
	/// <summary>
	/// tooltip_zoom at 445705 and tool_zoom at 446397 are separate lookups. Editing the text behind
	/// one leaves the other unchanged.
	/// </summary>
	public string fenladex_ug_printpreview_tooltip_zoom
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(445705));
		}
	}
	public string fenladex_ug_printpreview_tool_tools
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(445786));
		}
	}
	public string fenladex_ug_printpreview_tool_tools_accessibledescription
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(445863));
		}
	}
	public string fenladex_ug_printpreview_tool_view
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(445984));
		}
	}
	public string fenladex_ug_printpreview_tool_view_accessibledescription
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(446059));
		}
	}
	/// <summary>
	/// tool_whole_page at 446178 and zoomlistitem_wholepage at 447768 are distinct keys. A caller
	/// that shows both must read both properties, and their wordings can drift apart.
	/// </summary>
	public string fenladex_ug_printpreview_tool_whole_page
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(446178));
		}
	}
	public string fenladex_ug_printpreview_tool_whole_page_accessibledescription
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(446265));
		}
	}
	public string fenladex_ug_printpreview_tool_zoom
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(446397));
		}
	}
	public string fenladex_ug_printpreview_tool_zoom_accessibledescription
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(446472));
		}
	}
	/// <summary>
	/// zoom_in, zoom_in_tool and their descriptions share a stem but read 446591, 446894 and their
	/// own description numbers. The common part of the names plays no role in the lookup.
	/// </summary>
	public string fenladex_ug_printpreview_tool_zoom_in
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(446591));
		}
	}
	public string fenladex_ug_printpreview_tool_zoom_in_accessibledescription
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(446672));
		}
	}
	/// <summary>
	/// zoom_increments sits between zoom_in and zoom_in_tool, and its number, 446797, falls between
	/// theirs. Order in the class matches the order of the numbers, not alphabetical order.
	/// </summary>
	public string fenladex_ug_printpreview_tool_zoom_increments
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(446797));
		}
	}
	public string fenladex_ug_printpreview_tool_zoom_in_tool
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(446894));
		}
	}
	public string fenladex_ug_printpreview_tool_zoom_in_tool_accessibledescription
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(446985));
		}
	}
	/// <summary>
	/// The zoom_out entries mirror the zoom_in ones: a caption, an accessible description, a tool
	/// text and a tool description, four properties in each set. Keeping the two sets parallel
	/// means editing both when one changes.
	/// </summary>
	public string fenladex_ug_printpreview_tool_zoom_out
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(447121));
		}
	}
	public string fenladex_ug_printpreview_tool_zoom_out_accessibledescription
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(447204));
		}
	}
	public string fenladex_ug_printpreview_tool_zoom_out_tool
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(447331));
		}
	}
	public string fenladex_ug_printpreview_tool_zoom_out_tool_accessibledescription
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(447424));
		}
	}
	/// <summary>
	/// The three zoomlistitem properties are read independently. A caller filling a list with all
	/// three makes three ReadString calls and three GetTranslation calls.
	/// </summary>
	public string fenladex_ug_printpreview_zoomlistitem_marginwidth
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(447562));
		}
	}
	public string fenladex_ug_printpreview_zoomlistitem_pagewidth
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(447667));
		}
	}
	public string fenladex_ug_printpreview_zoomlistitem_wholepage
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(447768));
		}
	}
	/// <summary>
	/// The string is returned exactly as GetTranslation yields it for 447869. No counter or suffix
	/// is added here, so any numbering of default names is left to the caller.
	/// </summary>
	public string fenladex_ug_project_defaultname
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(447869));
		}
	}
	/// <summary>
	/// This property only returns the exception message; it neither throws nor checks any project.
	/// The caller that raises the exception decides when the text is used.
	/// </summary>
	public string fenladex_ug_projectscollection_exception_cannotaddunassignedproject
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(447938));
		}
	}
	public string fenladex_ug_properties
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(448080));
		}
	}
	/// <summary>
	/// The short and detailed property-change descriptions are separate keys, 448131 and 448212.
	/// Shortening one does not shorten the other.
	/// </summary>
	public string fenladex_ug_propertychangedescription
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(448131));
		}
	}
	public string fenladex_ug_propertychangedescriptiondetailed
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(448212));
		}
	}
	/// <summary>
	/// Callers reach this caption only by this exact name. The property holds no link to any group
	/// or column data; it returns text.
	/// </summary>
	public string fenladex_ug_propertypagecaptiongroupsandcolumns
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(448309));
		}
	}
	/// <summary>
	/// The long name is used as it stands. Callers reference it by this exact spelling.
	/// </summary>
	public string fenladex_ug_provides_a_hint_to_the_ultragrid_that_the_column_chooser_user_interface_is_enabled
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(448410));
		}
	}
	/// <summary>
	/// The gap before this entry is 448606 - 448410 = 196, much wider than most others nearby. It
	/// shows again that spacing between numbers follows no rule a maintainer can compute.
	/// </summary>
	public string fenladex_ug_push
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(448606));
		}
	}
	/// <summary>
	/// The four quarter properties use numbers that step by exactly 49: 448645, 448694, 448743,
	/// 448792. Their keys are stored back to back, so changing one of these numbers would likely
	/// land on a neighbouring entry.
	/// </summary>
	public string fenladex_ug_quarter_1
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(448645));
		}
	}
	public string fenladex_ug_quarter_2
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(448694));
		}
	}
	public string fenladex_ug_quarter_3
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(448743));
		}
	}
	public string fenladex_ug_quarter_4
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(448792));
		}
	}
	/// <summary>
	/// The step of 49 from the quarter entries runs on once more, 448792 + 49 = 448841, although
	/// this property starts the recurrence texts. An even gap does not show that two entries belong
	/// together.
	/// </summary>
	public string fenladex_ug_recurrence_daily
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(448841));
		}
	}
	/// <summary>
	/// The daily text and its _withtime form are separate keys, 448841 and 448904. A caller that
	/// shows a time reads the second one, which is edited on its own.
	/// </summary>
	public string fenladex_ug_recurrence_daily_withtime
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(448904));
		}
	}
	public string fenladex_ug_recurrence_day
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(448985));
		}
	}
	/// <summary>
	/// The gap from here into the dayofweek series is 449115 - 449044 = 71, not 73. The fixed step
	/// therefore starts only at dayofweek2.
	/// </summary>
	public string fenladex_ug_recurrence_daynumber
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(449044));
		}
	}
	/// <summary>
	/// The dayofweek properties also step by a fixed 73, from 449115 through 449480. Keep each one
	/// paired with its own number when reordering.
	/// </summary>
	public string fenladex_ug_recurrence_dayofweek2
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(449115));
		}
	}
	public string fenladex_ug_recurrence_dayofweek3
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(449188));
		}
	}
	public string fenladex_ug_recurrence_dayofweek4
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(449261));
		}
	}
	public string fenladex_ug_recurrence_dayofweek5
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(449334));
		}
	}
	public string fenladex_ug_recurrence_dayofweek6
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(449407));
		}
	}
	public string fenladex_ug_recurrence_dayofweek7
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(449480));
		}
	}
	/// <summary>
	/// The 73 step runs on past dayofweek7 into this unrelated entry: 449480 + 73 = 449553. The
	/// regular spacing crosses group boundaries and cannot be used to find where a group ends.
	/// </summary>
	public string fenladex_ug_recurrence_description
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(449553));
		}
	}
	/// <summary>
	/// Unlike the recurrencedialog_ names that follow, this name has no underscore after
	/// recurrencedialog. Code that selects entries by the recurrencedialog_ prefix will not include
	/// it.
	/// </summary>
	public string fenladex_ug_recurrencedialogadjustmentpercent
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(449628));
		}
	}
	public string fenladex_ug_recurrencedialog_appointment_duration_accessibledescription
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(449725));
		}
	}
	public string fenladex_ug_recurrencedialog_appointment_end_accessibledescription
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(449875));
		}
	}
	public string fenladex_ug_recurrencedialog_appointment_start_accessibledescription
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(450015));
		}
	}
	/// <summary>
	/// The dialog's Cancel and OK texts are its own entries, 450159 and 450252. They appear in the
	/// same order as their numbers, with cancel first.
	/// </summary>
	public string fenladex_ug_recurrencedialog_cmdcancel_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(450159));
		}
	}
	public string fenladex_ug_recurrencedialog_cmdok_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(450252));
		}
	}
	public string fenladex_ug_recurrencedialog_cmdremoverecurrence_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(450337));
		}
	}
	public string fenladex_ug_recurrencedialog_daily_alldays_accessibledescription
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(450450));
		}
	}
	/// <summary>
	/// The accessible name and accessible description for the all-days option are two lookups,
	/// 450586 and 450450. A change to how the option is announced may need both.
	/// </summary>
	public string fenladex_ug_recurrencedialog_daily_alldays_accessiblename
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(450586));
		}
	}
	public string fenladex_ug_recurrencedialog_daily_weekdays_accessibledescription
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(450707));
		}
	}
	/// <summary>
	/// Only the message is returned. The comparison between duration and frequency is not made in
	/// this property.
	/// </summary>
	public string fenladex_ug_recurrencedialog_error_durationcannotexceedfrequency
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(450845));
		}
	}
	/// <summary>
	/// The error caption at 450981 and the daterecurrence caption at 456872 are different keys, so
	/// the two message boxes can carry different titles.
	/// </summary>
	public string fenladex_ug_recurrencedialog_error_messagebox_caption
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(450981));
		}
	}
	/// <summary>
	/// "recurrencepatterisinvalid" is spelled this way in the property name. Callers depend on that
	/// spelling, so it must not be corrected here alone.
	/// </summary>
	public string fenladex_ug_recurrencedialog_error_recurrencepatterisinvalid
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(451094));
		}
	}
	/// <summary>
	/// The three fra entries are read independently of each other. Nothing besides their adjacent
	/// numbers ties these frame texts together.
	/// </summary>
	public string fenladex_ug_recurrencedialog_fraappointmenttime_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(451221));
		}
	}
	public string fenladex_ug_recurrencedialog_frarecurrencepattern_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(451332));
		}
	}
	public string fenladex_ug_recurrencedialog_frarecurrencerange_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(451447));
		}
	}
	public string fenladex_ug_recurrencedialog_lblcalculatedyearly_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(451558));
		}
	}
	public string fenladex_ug_recurrencedialog_lblendtime_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(451671));
		}
	}
	public string fenladex_ug_recurrencedialog_lbloccurrenceduration_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(451766));
		}
	}
	public string fenladex_ug_recurrencedialog_lbloccurrencestarttime_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(451883));
		}
	}
	/// <summary>
	/// The lblpatterninterval variants carry digits 1 to 4 for monthly and 1 to 2 for weekly. The
	/// digit is only part of the name; it is not passed to the lookup and has no effect on which
	/// text is read.
	/// </summary>
	public string fenladex_ug_recurrencedialog_lblpatternintervaldaily_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(452002));
		}
	}
	public string fenladex_ug_recurrencedialog_lblpatterninterval1monthly_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(452123));
		}
	}
	/// <summary>
	/// This name has an underscore before "weekly" that the other lblpatterninterval names lack.
	/// Code that builds or matches these names by pattern will not find it.
	/// </summary>
	public string fenladex_ug_recurrencedialog_lblpatterninterval1_weekly_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(452250));
		}
	}
	public string fenladex_ug_recurrencedialog_lblpatterninterval2monthly_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(452377));
		}
	}
	public string fenladex_ug_recurrencedialog_lblpatterninterval2weekly_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(452504));
		}
	}
	public string fenladex_ug_recurrencedialog_lblpatterninterval3monthly_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(452629));
		}
	}
	public string fenladex_ug_recurrencedialog_lblpatterninterval4monthly_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(452756));
		}
	}
	/// <summary>
	/// The three lblrange entries, end date, maximum occurrences and start date, each resolve their
	/// own number. Relabelling the range frame means reading and editing each one.
	/// </summary>
	public string fenladex_ug_recurrencedialog_lblrangeenddate_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(452883));
		}
	}
	public string fenladex_ug_recurrencedialog_lblrangemaxoccurrences_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(452988));
		}
	}
	public string fenladex_ug_recurrencedialog_lblrangestartdate_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(453107));
		}
	}
	public string fenladex_ug_recurrencedialog_lblyearlyexplicitlabel_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(453216));
		}
	}
	/// <summary>
	/// The loc_ entries often come in pairs: a value text, then a separate "label" text such as
	/// loc_duration and loc_durationlabel. Each pair member has its own number and is translated on
	/// its own.
	/// </summary>
	public string fenladex_ug_recurrencedialog_loc_duration
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(453335));
		}
	}
	public string fenladex_ug_recurrencedialog_loc_durationlabel
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(453424));
		}
	}
	public string fenladex_ug_recurrencedialog_loc_endafter
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(453523));
		}
	}
	public string fenladex_ug_recurrencedialog_loc_endafterlabel
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(453612));
		}
	}
	/// <summary>
	/// loc_endby is followed by a _daterecurrence variant at 453794 rather than a label entry. The
	/// variant is returned only to code that asks for it by that name.
	/// </summary>
	public string fenladex_ug_recurrencedialog_loc_endby
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(453711));
		}
	}
	public string fenladex_ug_recurrencedialog_loc_endby_daterecurrence
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(453794));
		}
	}
	public string fenladex_ug_recurrencedialog_loc_endtime
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(453907));
		}
	}
	public string fenladex_ug_recurrencedialog_loc_endtimelabel
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(453994));
		}
	}
	/// <summary>
	/// The monthcalc and monthexp entries hold parallel pieces under different keys: interval,
	/// months label, of-every label and option. The calc set adds dayofweek and qualifier, and the
	/// exp set adds a day entry.
	/// </summary>
	public string fenladex_ug_recurrencedialog_loc_monthcalcdayofweek
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(454091));
		}
	}
	public string fenladex_ug_recurrencedialog_loc_monthcalcinterval
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(454200));
		}
	}
	public string fenladex_ug_recurrencedialog_loc_monthcalcmonthslabel
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(454307));
		}
	}
	public string fenladex_ug_recurrencedialog_loc_monthcalcofeverylabel
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(454420));
		}
	}
	public string fenladex_ug_recurrencedialog_loc_monthcalcoption
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(454535));
		}
	}
	public string fenladex_ug_recurrencedialog_loc_monthcalcqualifier
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(454638));
		}
	}
	public string fenladex_ug_recurrencedialog_loc_monthexpday
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(454747));
		}
	}
	public string fenladex_ug_recurrencedialog_loc_monthexpinterval
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(454842));
		}
	}
	public string fenladex_ug_recurrencedialog_loc_monthexpmonthslabel
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(454947));
		}
	}
	public string fenladex_ug_recurrencedialog_loc_monthexpofeverylabel
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(455058));
		}
	}
	public string fenladex_ug_recurrencedialog_loc_monthexpoption
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(455171));
		}
	}
	/// <summary>
	/// optendafter, optendby and optnoend are separate from loc_endafter and loc_endby above. The
	/// option texts and the loc texts each need their own edit.
	/// </summary>
	public string fenladex_ug_recurrencedialog_loc_optendafter
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(455272));
		}
	}
	public string fenladex_ug_recurrencedialog_loc_optendby
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(455367));
		}
	}
	public string fenladex_ug_recurrencedialog_loc_optnoend
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(455456));
		}
	}
	public string fenladex_ug_recurrencedialog_loc_rangestart
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(455545));
		}
	}
	public string fenladex_ug_recurrencedialog_loc_rangestartlabel
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(455638));
		}
	}
	public string fenladex_ug_recurrencedialog_loc_starttime
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(455741));
		}
	}
	public string fenladex_ug_recurrencedialog_loc_starttimelabel
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(455832));
		}
	}
	/// <summary>
	/// The yearcalc entries, dayofweek, monthofyear, of label, option and qualifier, parallel the
	/// yearexp entries that follow. The yearexp entries are dayofmonth, month, option and years
	/// label, and every one of them is a separate key.
	/// </summary>
	public string fenladex_ug_recurrencedialog_loc_yearcalcdayofweek
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(455933));
		}
	}
	public string fenladex_ug_recurrencedialog_loc_yearcalcmonthofyear
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(456040));
		}
	}
	public string fenladex_ug_recurrencedialog_loc_yearcalcoflabel
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(456151));
		}
	}
	public string fenladex_ug_recurrencedialog_loc_yearcalcoption
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(456254));
		}
	}
	public string fenladex_ug_recurrencedialog_loc_yearcalcqualifier
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(456355));
		}
	}
	public string fenladex_ug_recurrencedialog_loc_yearexpdayofmonth
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(456462));
		}
	}
	public string fenladex_ug_recurrencedialog_loc_yearexpmonth
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(456569));
		}
	}
	public string fenladex_ug_recurrencedialog_loc_yearexpoption
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(456666));
		}
	}
	public string fenladex_ug_recurrencedialog_loc_yearexpyearslabel
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(456765));
		}
	}
	/// <summary>
	/// This caption belongs to the daterecurrence form, alongside loc_endby_daterecurrence. A
	/// caller showing that form reads it in place of the general error caption.
	/// </summary>
	public string fenladex_ug_recurrencedialog_messagebox_caption_daterecurrence
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(456872));
		}
	}
	/// <summary>
	/// The monthly dayofweek and monthly interval options each have an accessible description and
	/// an accessible name, four lookups in all, from 457004 to 457420.
	/// </summary>
	public string fenladex_ug_recurrencedialog_monthly_dayofweek_accessibledescription
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(457004));
		}
	}
	public string fenladex_ug_recurrencedialog_monthly_dayofweek_accessiblename
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(457148));
		}
	}
	public string fenladex_ug_recurrencedialog_monthly_interval_accessibledescription
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(457278));
		}
	}
	public string fenladex_ug_recurrencedialog_monthly_interval_accessiblename
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(457420));
		}
	}
	public string fenladex_ug_recurrencedialog_optalldays_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(457547));
		}
	}
	public string fenladex_ug_recurrencedialog_optallweekdays_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(457642));
		}
	}
	/// <summary>
	/// The calculated and explicit options for monthly and yearly use four separate keys,
	/// interleaved with optdaily at 457973. The options can be worded independently even where the
	/// screen text matches.
	/// </summary>
	public string fenladex_ug_recurrencedialog_optcalculatedmonthly_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(457745));
		}
	}
	public string fenladex_ug_recurrencedialog_optcalculatedyearly_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(457860));
		}
	}
	public string fenladex_ug_recurrencedialog_optdaily_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(457973));
		}
	}
	public string fenladex_ug_recurrencedialog_optexplicitmonthly_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(458064));
		}
	}
	public string fenladex_ug_recurrencedialog_optexplicityearly_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(458175));
		}
	}
	/// <summary>
	/// optlimitbydate and optlimitbynumberofoccurrences are distinct from optendby and optendafter.
	/// Two sets of range wording are kept, and each returns only its own key's text.
	/// </summary>
	public string fenladex_ug_recurrencedialog_optlimitbydate_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(458284));
		}
	}
	public string fenladex_ug_recurrencedialog_optlimitbynumberofoccurrences_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(458387));
		}
	}
	/// <summary>
	/// optmonthly at 458521 and optexplicitmonthly at 458064 are different keys. The plain
	/// frequency choice and the explicit monthly sub-option are translated separately.
	/// </summary>
	public string fenladex_ug_recurrencedialog_optmonthly_text
	{
		get
		{
			return GetTranslation(EmbeddedStringReader.ReadString(458521));
		}
	}
} //Translations
} //Draritix.Producer.Data
