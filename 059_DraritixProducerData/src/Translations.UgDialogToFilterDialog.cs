using System.Linq;
using System.Data.Common;
using Draritix.Data;

namespace Draritix.Producer.Data
{
  /// <summary>
  /// Translations.
  /// </summary>
  public partial class Translations : TranslationsBase
  {
		/// <summary>
		/// Minutes.
		/// </summary>
		public string fenladex_ug_dlg_recurrence_duration_minutes
		{
		  // Each getter passes a key equal to its own property name, so renaming a property
		  // without changing its string breaks the match between the name and the text that is
		  // shown. The key decides which text comes back.
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_duration_minutes"); }
		}
		/// <summary>
		/// None.
		/// </summary>
		public string fenladex_ug_dlg_recurrence_duration_none
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_duration_none"); }
		}
		/// <summary>
		/// {0} day
		/// </summary>
		public string fenladex_ug_dlg_recurrence_duration_oneday
		{
		  // The one-unit forms (day, hour, minute, week) hold a {0} placeholder. Translations must
		  // keep that placeholder so string formatting can fill in the count, for example "1 day".
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_duration_oneday"); }
		}
		/// <summary>
		/// {0} hour
		/// </summary>
		public string fenladex_ug_dlg_recurrence_duration_onehour
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_duration_onehour"); }
		}
		/// <summary>
		/// {0} minute
		/// </summary>
		public string fenladex_ug_dlg_recurrence_duration_oneminute
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_duration_oneminute"); }
		}
		/// <summary>
		/// {0} week
		/// </summary>
		public string fenladex_ug_dlg_recurrence_duration_oneweek
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_duration_oneweek"); }
		}
		/// <summary>
		/// {0} weeks
		/// </summary>
		public string fenladex_ug_dlg_recurrence_duration_weeks
		{
		  // This is the plural partner of the one-week text. Which of the two is chosen depends on
		  // the count the caller formats into {0}, for example "3 weeks".
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_duration_weeks"); }
		}
		/// <summary>
		/// Complex monthly recurrence: CoreElement order.
		/// </summary>
		public string fenladex_ug_dlg_recurrence_monthlypattern_complex_elementorder
		{
		  // The element-order texts are read as a setting for the complex monthly layout rather
		  // than shown as a label. A translation here changes the order of the pieces, not only
		  // their wording.
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_monthlypattern_complex_elementorder"); }
		}
		/// <summary>
		/// of every {0} month(s)
		/// </summary>
		public string fenladex_ug_dlg_recurrence_monthlypattern_literal_complextextfield2
		{
		  // This text sits after the month count in the complex monthly layout, so it must keep
		  // {0}. For example, with 2 the text reads "of every 2 month(s)".
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_monthlypattern_literal_complextextfield2"); }
		}
		/// <summary>
		/// Repeat every
		/// </summary>
		public string fenladex_ug_dlg_recurrence_monthlypattern_literal_complextextfield4
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_monthlypattern_literal_complextextfield4"); }
		}
		/// <summary>
		/// Repeat on the
		/// </summary>
		public string fenladex_ug_dlg_recurrence_monthlypattern_literal_complextextfield6
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_monthlypattern_literal_complextextfield6"); }
		}
		/// <summary>
		/// day(s)
		/// </summary>
		public string fenladex_ug_dlg_recurrence_monthlypattern_literal_day
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_monthlypattern_literal_day"); }
		}
		/// <summary>
		/// Day(s)
		/// </summary>
		public string fenladex_ug_dlg_recurrence_monthlypattern_literal_daycapitalized
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_monthlypattern_literal_daycapitalized"); }
		}
		/// <summary>
		/// first
		/// </summary>
		public string fenladex_ug_dlg_recurrence_monthlypattern_literal_ordinal_first
		{
		  // The first, second, third, fourth and last ordinal texts form one set of choices. A
		  // missing or duplicated translation makes two choices look the same to the user.
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_monthlypattern_literal_ordinal_first"); }
		}
		/// <summary>
		/// fourth
		/// </summary>
		public string fenladex_ug_dlg_recurrence_monthlypattern_literal_ordinal_fourth
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_monthlypattern_literal_ordinal_fourth"); }
		}
		/// <summary>
		/// last
		/// </summary>
		public string fenladex_ug_dlg_recurrence_monthlypattern_literal_ordinal_last
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_monthlypattern_literal_ordinal_last"); }
		}
		/// <summary>
		/// second
		/// </summary>
		public string fenladex_ug_dlg_recurrence_monthlypattern_literal_ordinal_second
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_monthlypattern_literal_ordinal_second"); }
		}
		/// <summary>
		/// third
		/// </summary>
		public string fenladex_ug_dlg_recurrence_monthlypattern_literal_ordinal_third
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_monthlypattern_literal_ordinal_third"); }
		}
		/// <summary>
		/// on the
		/// </summary>
		public string fenladex_ug_dlg_recurrence_monthlypattern_literal_the
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_monthlypattern_literal_the"); }
		}
		/// <summary>
		/// weekday(s)
		/// </summary>
		public string fenladex_ug_dlg_recurrence_monthlypattern_literal_weekday
		{
		  // Weekday and weekend-day texts are chosen alongside the ordinals, so their wording must
		  // fit after "on the".
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_monthlypattern_literal_weekday"); }
		}
		/// <summary>
		/// weekend day(s)
		/// </summary>
		public string fenladex_ug_dlg_recurrence_monthlypattern_literal_weekendday
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_monthlypattern_literal_weekendday"); }
		}
		/// <summary>
		/// Daily
		/// </summary>
		public string fenladex_ug_dlg_recurrence_pattern_literal_daily
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_pattern_literal_daily"); }
		}
		/// <summary>
		/// Monthly
		/// </summary>
		public string fenladex_ug_dlg_recurrence_pattern_literal_monthly
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_pattern_literal_monthly"); }
		}
		/// <summary>
		/// Weekly
		/// </summary>
		public string fenladex_ug_dlg_recurrence_pattern_literal_weekly
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_pattern_literal_weekly"); }
		}
		/// <summary>
		/// Yearly
		/// </summary>
		public string fenladex_ug_dlg_recurrence_pattern_literal_yearly
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_pattern_literal_yearly"); }
		}
		/// <summary>
		/// End After:
		/// </summary>
		public string fenladex_ug_dlg_recurrence_range_literal_endafter
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_range_literal_endafter"); }
		}
		/// <summary>
		/// End By:
		/// </summary>
		public string fenladex_ug_dlg_recurrence_range_literal_endby
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_range_literal_endby"); }
		}
		/// <summary>
		/// No End Date
		/// </summary>
		public string fenladex_ug_dlg_recurrence_range_literal_noenddate
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_range_literal_noenddate"); }
		}
		/// <summary>
		/// occurrence(s)
		/// </summary>
		public string fenladex_ug_dlg_recurrence_range_literal_occurrences
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_range_literal_occurrences"); }
		}
		/// <summary>
		/// Start:
		/// </summary>
		public string fenladex_ug_dlg_recurrence_range_literal_start
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_range_literal_start"); }
		}
		/// <summary>
		/// Should show recurrence description.
		/// </summary>
		public string fenladex_ug_dlg_recurrence_shouldshowrecurrencedescription
		{
		  // The key name reads like a switch rather than a label. Its value is returned as a
		  // string like every other entry, and any reading of it as a flag happens in the caller.
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_shouldshowrecurrencedescription"); }
		}
		/// <summary>
		/// Recur every
		/// </summary>
		public string fenladex_ug_dlg_recurrence_weeklypattern_literal_recurevery
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_weeklypattern_literal_recurevery"); }
		}
		/// <summary>
		/// week(s) on:
		/// </summary>
		public string fenladex_ug_dlg_recurrence_weeklypattern_literal_weekson
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_weeklypattern_literal_weekson"); }
		}
		/// <summary>
		/// Complex yearly recurrence: CoreElement order.
		/// </summary>
		public string fenladex_ug_dlg_recurrence_yearlypattern_complex_elementorder
		{
		  // Complex yearly element order. As with the monthly key, this value arranges the layout
		  // rather than labelling it.
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_yearlypattern_complex_elementorder"); }
		}
		/// <summary>
		/// of
		/// </summary>
		public string fenladex_ug_dlg_recurrence_yearlypattern_literal_complextextfield2
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_yearlypattern_literal_complextextfield2"); }
		}
		/// <summary>
		/// Repeat every
		/// </summary>
		public string fenladex_ug_dlg_recurrence_yearlypattern_literal_complextextfield4
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_yearlypattern_literal_complextextfield4"); }
		}
		/// <summary>
		/// Repeat on the
		/// </summary>
		public string fenladex_ug_dlg_recurrence_yearlypattern_literal_complextextfield6
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_yearlypattern_literal_complextextfield6"); }
		}
		/// <summary>
		/// on:
		/// </summary>
		public string fenladex_ug_dlg_recurrence_yearlypattern_literal_on
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_yearlypattern_literal_on"); }
		}
		/// <summary>
		/// on the
		/// </summary>
		public string fenladex_ug_dlg_recurrence_yearlypattern_literal_onthe
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_yearlypattern_literal_onthe"); }
		}
		/// <summary>
		/// Recur every:
		/// </summary>
		public string fenladex_ug_dlg_recurrence_yearlypattern_literal_recurevery
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_yearlypattern_literal_recurevery"); }
		}
		/// <summary>
		/// Simple yearly recurrence.
		/// </summary>
		public string fenladex_ug_dlg_recurrence_yearlypattern_literal_simpletextfield
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_yearlypattern_literal_simpletextfield"); }
		}
		/// <summary>
		/// year(s)
		/// </summary>
		public string fenladex_ug_dlg_recurrence_yearlypattern_literal_years
		{
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_yearlypattern_literal_years"); }
		}
		/// <summary>
		/// Simple yearly recurrence: CoreElement order.
		/// </summary>
		public string fenladex_ug_dlg_recurrence_yearlypattern_simple_elementorder
		{
		  // Simple yearly element order. This value is kept apart from the complex yearly one so
		  // the two layouts can be ordered independently.
		  get { return GetTranslation("fenladex_ug_dlg_recurrence_yearlypattern_simple_elementorder"); }
		}
		/// <summary>
		/// Dismiss
		/// </summary>
		public string fenladex_ug_dlg_reminder_literal_dismiss
		{
		  get { return GetTranslation("fenladex_ug_dlg_reminder_literal_dismiss"); }
		}
		/// <summary>
		/// Dismiss All
		/// </summary>
		public string fenladex_ug_dlg_reminder_literal_dismissall
		{
		  get { return GetTranslation("fenladex_ug_dlg_reminder_literal_dismissall"); }
		}
		/// <summary>
		/// Due in:
		/// </summary>
		public string fenladex_ug_dlg_reminder_literal_duein
		{
		  get { return GetTranslation("fenladex_ug_dlg_reminder_literal_duein"); }
		}
		/// <summary>
		/// Open Item
		/// </summary>
		public string fenladex_ug_dlg_reminder_literal_openitem
		{
		  get { return GetTranslation("fenladex_ug_dlg_reminder_literal_openitem"); }
		}
		/// <summary>
		/// {0}: Selected Reminders
		/// </summary>
		public string fenladex_ug_dlg_reminder_literal_remindersselected
		{
		  // The selected-reminders text starts with {0}, which is filled with the count. For
		  // example, 3 gives "3: Selected Reminders".
		  get { return GetTranslation("fenladex_ug_dlg_reminder_literal_remindersselected"); }
		}
		/// <summary>
		/// Snooze
		/// </summary>
		public string fenladex_ug_dlg_reminder_literal_snooze
		{
		  get { return GetTranslation("fenladex_ug_dlg_reminder_literal_snooze"); }
		}
		/// <summary>
		/// Select a snooze duration from the following list, or type the duration that you would like to snooze for.
		/// 
		/// The duration should be in the form "DD:HH:MM". Examples: 10 minutes would be "00:00:10", 3 days: "03:00:00".
		/// </summary>
		public string fenladex_ug_dlg_reminder_literal_snoozeprompt
		{
		  // The snooze prompt describes the DD:HH:MM input format. Any translation must keep the
		  // examples consistent with that format. For example, 10 minutes is "00:00:10", and 1 day
		  // 2 hours 30 minutes is "01:02:30".
		  get { return GetTranslation("fenladex_ug_dlg_reminder_literal_snoozeprompt"); }
		}
		/// <summary>
		/// Start Time
		/// </summary>
		public string fenladex_ug_dlg_reminder_literal_starttimedescription
		{
		  get { return GetTranslation("fenladex_ug_dlg_reminder_literal_starttimedescription"); }
		}
		/// <summary>
		/// Subject
		/// </summary>
		public string fenladex_ug_dlg_reminder_literal_subject
		{
		  get { return GetTranslation("fenladex_ug_dlg_reminder_literal_subject"); }
		}
		/// <summary>
		/// (Overdue)
		/// </summary>
		public string fenladex_ug_dlg_reminder_overdue
		{
		  // The overdue marker carries its own parentheses, so callers that add it to a line do
		  // not add brackets themselves.
		  get { return GetTranslation("fenladex_ug_dlg_reminder_overdue"); }
		}
		/// <summary>
		/// Reminder
		/// </summary>
		public string fenladex_ug_dlg_reminder_title
		{
		  get { return GetTranslation("fenladex_ug_dlg_reminder_title"); }
		}
		/// <summary>
		/// Cancel
		/// </summary>
		public string fenladex_ug_dlg_scheduledialog_btn_cancel
		{
		  get { return GetTranslation("fenladex_ug_dlg_scheduledialog_btn_cancel"); }
		}
		/// <summary>
		/// OK
		/// </summary>
		public string fenladex_ug_dlg_scheduledialog_btn_ok
		{
		  get { return GetTranslation("fenladex_ug_dlg_scheduledialog_btn_ok"); }
		}
		/// <summary>
		/// Due: {0}
		/// </summary>
		public string fenladex_ug_dlg_task_core_duedate
		{
		  // The due-date text keeps {0} for the formatted date, for example "Due: 5/3". The same
		  // rule applies to the start-date text.
		  get { return GetTranslation("fenladex_ug_dlg_task_core_duedate"); }
		}
		/// <summary>
		/// Due in {0} days
		/// </summary>
		public string fenladex_ug_dlg_task_core_dueindays
		{
		  // Due in {0} days and overdue by {0} days expect a count to be filled in. The today,
		  // tomorrow and yesterday texts have no placeholder, so a day count of 0, 1 or -1 is
		  // expected to use those fixed texts instead.
		  get { return GetTranslation("fenladex_ug_dlg_task_core_dueindays"); }
		}
		/// <summary>
		/// Due today
		/// </summary>
		public string fenladex_ug_dlg_task_core_duetoday
		{
		  get { return GetTranslation("fenladex_ug_dlg_task_core_duetoday"); }
		}
		/// <summary>
		/// Due tomorrow
		/// </summary>
		public string fenladex_ug_dlg_task_core_duetomorrow
		{
		  get { return GetTranslation("fenladex_ug_dlg_task_core_duetomorrow"); }
		}
		/// <summary>
		/// Due yesterday
		/// </summary>
		public string fenladex_ug_dlg_task_core_dueyesterday
		{
		  get { return GetTranslation("fenladex_ug_dlg_task_core_dueyesterday"); }
		}
		/// <summary>
		/// Overdue by {0} days
		/// </summary>
		public string fenladex_ug_dlg_task_core_overduebydays
		{
		  get { return GetTranslation("fenladex_ug_dlg_task_core_overduebydays"); }
		}
		/// <summary>
		/// {0}% Complete
		/// </summary>
		public string fenladex_ug_dlg_task_core_percentcomplete
		{
		  // Only the number is formatted into {0}, and the percent sign is part of the text. For
		  // example, 40 gives "40% Complete".
		  get { return GetTranslation("fenladex_ug_dlg_task_core_percentcomplete"); }
		}
		/// <summary>
		/// Start: {0}
		/// </summary>
		public string fenladex_ug_dlg_task_core_startdate
		{
		  get { return GetTranslation("fenladex_ug_dlg_task_core_startdate"); }
		}
		/// <summary>
		/// Time Zone
		/// </summary>
		public string fenladex_ug_dlg_timezonechooser_header
		{
		  get { return GetTranslation("fenladex_ug_dlg_timezonechooser_header"); }
		}
		/// <summary>
		/// Change the time zone for your task. Reminders and the due date will be adjusted accordingly. 
		/// 
		/// Make a selection below to preview how Reminders will be affected.
		/// </summary>
		public string fenladex_ug_dlg_timezonechooser_literal_message
		{
		  // The time-zone message spans two paragraphs. Its line breaks belong to the translated
		  // text itself.
		  get { return GetTranslation("fenladex_ug_dlg_timezonechooser_literal_message"); }
		}
		/// <summary>
		/// Select a time zone:
		/// </summary>
		public string fenladex_ug_dlg_timezonechooser_literal_selector
		{
		  get { return GetTranslation("fenladex_ug_dlg_timezonechooser_literal_selector"); }
		}
		/// <summary>
		/// does not contain
		/// </summary>
		public string fenladex_ug_does_not_contain
		{
		  // The filter operator texts (does not contain, ends with, equals and the rest) are short
		  // phrases placed between a column and a value. Translations must read correctly in that
		  // position.
		  get { return GetTranslation("fenladex_ug_does_not_contain"); }
		}
		/// <summary>
		/// does not end with
		/// </summary>
		public string fenladex_ug_does_not_end_with
		{
		  get { return GetTranslation("fenladex_ug_does_not_end_with"); }
		}
		/// <summary>
		/// does not equal
		/// </summary>
		public string fenladex_ug_does_not_equal
		{
		  get { return GetTranslation("fenladex_ug_does_not_equal"); }
		}
		/// <summary>
		/// does not match
		/// </summary>
		public string fenladex_ug_does_not_match
		{
		  get { return GetTranslation("fenladex_ug_does_not_match"); }
		}
		/// <summary>
		/// does not start with
		/// </summary>
		public string fenladex_ug_does_not_start_with
		{
		  get { return GetTranslation("fenladex_ug_does_not_start_with"); }
		}
		/// <summary>
		/// Drag a card label here to group by that column.
		/// </summary>
		public string fenladex_ug_drag_a_card_label_here_to_group_by_that_column
		{
		  get { return GetTranslation("fenladex_ug_drag_a_card_label_here_to_group_by_that_column"); }
		}
		/// <summary>
		/// Drag a column header here to group by that column.
		/// </summary>
		public string fenladex_ug_drag_a_column_header_here_to_group_by_that_column
		{
		  get { return GetTranslation("fenladex_ug_drag_a_column_header_here_to_group_by_that_column"); }
		}
		/// <summary>
		/// Drag a column header or card label here to group by that column.
		/// </summary>
		public string fenladex_ug_drag_a_column_header_or_card_label_here_to_group_by_that_column
		{
		  get { return GetTranslation("fenladex_ug_drag_a_column_header_or_card_label_here_to_group_by_that_column"); }
		}
		/// <summary>
		/// Drag a column here to group by that column.
		/// </summary>
		public string fenladex_ug_drag_a_column_here_to_group_by_that_column
		{
		  get { return GetTranslation("fenladex_ug_drag_a_column_here_to_group_by_that_column"); }
		}
		/// <summary>
		/// Drop a column header or card label here to remove column level
		/// </summary>
		public string fenladex_ug_dropareatext_column
		{
		  get { return GetTranslation("fenladex_ug_dropareatext_column"); }
		}
		/// <summary>
		/// Drop columns here to set up report filters
		/// </summary>
		public string fenladex_ug_dropareatext_filter
		{
		  get { return GetTranslation("fenladex_ug_dropareatext_filter"); }
		}
		/// <summary>
		/// Drop columns here to set up report measures
		/// </summary>
		public string fenladex_ug_dropareatext_measure
		{
		  get { return GetTranslation("fenladex_ug_dropareatext_measure"); }
		}
		/// <summary>
		/// Drop a column header or card label here to remove row level
		/// </summary>
		public string fenladex_ug_dropareatext_row
		{
		  get { return GetTranslation("fenladex_ug_dropareatext_row"); }
		}
		/// <summary>
		/// Africa Standard Time
		/// </summary>
		public string fenladex_ug_e__africa_standard_time
		{
		  // The time-zone key names use a double underscore where the display text has "E. ", as
		  // in E. Africa. Keys must be looked up exactly as written, including this spelling.
		  get { return GetTranslation("fenladex_ug_e__africa_standard_time"); }
		}
		/// <summary>
		/// Earlier This Month
		/// </summary>
		public string fenladex_ug_earlier_this_month
		{
		  get { return GetTranslation("fenladex_ug_earlier_this_month"); }
		}
		/// <summary>
		/// Eastern Standard Time
		/// </summary>
		public string fenladex_ug_eastern_standard_time
		{
		  get { return GetTranslation("fenladex_ug_eastern_standard_time"); }
		}
		/// <summary>
		/// Australia Standard Time
		/// </summary>
		public string fenladex_ug_e__australia_standard_time
		{
		  get { return GetTranslation("fenladex_ug_e__australia_standard_time"); }
		}
		/// <summary>
		/// Edit
		/// </summary>
		public string fenladex_ug_edit
		{
		  get { return GetTranslation("fenladex_ug_edit"); }
		}
		/// <summary>
		/// Europe Standard Time
		/// </summary>
		public string fenladex_ug_e__europe_standard_time
		{
		  get { return GetTranslation("fenladex_ug_e__europe_standard_time"); }
		}
		/// <summary>
		/// Egypt Standard Time
		/// </summary>
		public string fenladex_ug_egypt_standard_time
		{
		  get { return GetTranslation("fenladex_ug_egypt_standard_time"); }
		}
		/// <summary>
		/// Ekaterinburg Standard Time
		/// </summary>
		public string fenladex_ug_ekaterinburg_standard_time
		{
		  get { return GetTranslation("fenladex_ug_ekaterinburg_standard_time"); }
		}
		/// <summary>
		/// Empty cell value not allowed in column '{0}'
		/// </summary>
		public string fenladex_ug_empty_cell_value_not_allowed_in_column_0
		{
		  // {0} is filled with the column name, and the quotes around it are part of the text.
		  get { return GetTranslation("fenladex_ug_empty_cell_value_not_allowed_in_column_0"); }
		}
		/// <summary>
		/// (empty)
		/// </summary>
		public string fenladex_ug_empty_text
		{
		  get { return GetTranslation("fenladex_ug_empty_text"); }
		}
		/// <summary>
		/// Enables row layout functionality. Layout is <b>enabled</b> by default.
		/// </summary>
		public string fenladex_ug_enables_row_layout_functionality
		{
		  // This description contains HTML bold tags. It is returned unchanged, so whatever
		  // displays it decides how the tags appear.
		  get { return GetTranslation("fenladex_ug_enables_row_layout_functionality"); }
		}
		/// <summary>
		/// Enables row layout functionality in the band, overriding the RowLayoutStyle property in the containing Grid. 
		/// Layout is initially disabled in some bands because the column layout for these bands may not allow for display of row-layout style record presentation (for example, if column-spanning or row-spanning is required). 
		/// Usually, layout is disabled as a last attempt to fit cells vertically, without requiring a vertical scrollbar in the band.
		/// </summary>
		public string fenladex_ug_enables_row_layout_functionality_in_the_band
		{
		  // This is a multi-line description returned as one string.
		  get { return GetTranslation("fenladex_ug_enables_row_layout_functionality_in_the_band"); }
		}
		/// <summary>
		/// Enables the fix headers functionality. Fixed headers are <b>disabled</b> by default.
		/// </summary>
		public string fenladex_ug_enables_the_fixed_headers_functionality
		{
		  get { return GetTranslation("fenladex_ug_enables_the_fixed_headers_functionality"); }
		}
		/// <summary>
		/// The end date of a recurring task is outside of current view.
		/// </summary>
		public string fenladex_ug_enddateoutofview
		{
		  get { return GetTranslation("fenladex_ug_enddateoutofview"); }
		}
		/// <summary>
		/// ends with
		/// </summary>
		public string fenladex_ug_ends_with
		{
		  get { return GetTranslation("fenladex_ug_ends_with"); }
		}
		/// <summary>
		/// Enter filter criteria for
		/// </summary>
		public string fenladex_ug_enter_filter_criteria_for
		{
		  get { return GetTranslation("fenladex_ug_enter_filter_criteria_for"); }
		}
		/// <summary>
		/// equals
		/// </summary>
		public string fenladex_ug_equals
		{
		  get { return GetTranslation("fenladex_ug_equals"); }
		}
		/// <summary>
		/// Value '{0}' is not valid for the type '{1}'.
		/// </summary>
		public string fenladex_ug_errmsgeditorvalnotvalid
		{
		  // This text has two placeholders: {0} is the value and {1} is the type name. A
		  // translation may move them but must keep both indices, or formatting will fail or drop
		  // one of them.
		  get { return GetTranslation("fenladex_ug_errmsgeditorvalnotvalid"); }
		}
		/// <summary>
		/// This column is read-only. The value can not be changed.
		/// </summary>
		public string fenladex_ug_error_cell_readonly
		{
		  get { return GetTranslation("fenladex_ug_error_cell_readonly"); }
		}
		/// <summary>
		/// Error Parsing Pattern
		/// </summary>
		public string fenladex_ug_error_parsing_pattern
		{
		  get { return GetTranslation("fenladex_ug_error_parsing_pattern"); }
		}
		/// <summary>
		/// '{0}' is not a valid search pattern. Please enter a valid search pattern.
		/// </summary>
		public string fenladex_ug_error_parsing_pattern_please_enter_a_valid_search_pattern
		{
		  // {0} is filled with the rejected pattern text. The regular-expression message that
		  // follows works the same way.
		  get { return GetTranslation("fenladex_ug_error_parsing_pattern_please_enter_a_valid_search_pattern"); }
		}
		/// <summary>
		/// Error Parsing Regular Expression
		/// </summary>
		public string fenladex_ug_error_parsing_regex
		{
		  get { return GetTranslation("fenladex_ug_error_parsing_regex"); }
		}
		/// <summary>
		/// '{0}' is not a valid regular expression. Please enter a valid regular expression.
		/// </summary>
		public string fenladex_ug_error_parsing_regular_expression_please_enter_a_valid_regular_expression
		{
		  get { return GetTranslation("fenladex_ug_error_parsing_regular_expression_please_enter_a_valid_regular_expression"); }
		}
		/// <summary>
		/// An error has occurred while performing the {0} operation: {1}
		/// </summary>
		public string fenladex_ug_error_performing_copy_operation_0_1
		{
		  // The copy, cut, delete and paste error texts share one shape. {0} is the operation name
		  // and {1} is the error detail, for example "copy" and a reason.
		  get { return GetTranslation("fenladex_ug_error_performing_copy_operation_0_1"); }
		}
		/// <summary>
		/// An error has occurred while performing the {0} operation:
		/// {1}
		/// </summary>
		public string fenladex_ug_error_performing_cut_operation_0_1
		{
		  // Unlike its siblings, the cut variant puts {1} on a new line. The line break is part of
		  // the text.
		  get { return GetTranslation("fenladex_ug_error_performing_cut_operation_0_1"); }
		}
		/// <summary>
		/// An error has occurred while performing the {0} operation: {1}
		/// </summary>
		public string fenladex_ug_error_performing_delete_operation_0_1
		{
		  get { return GetTranslation("fenladex_ug_error_performing_delete_operation_0_1"); }
		}
		/// <summary>
		/// An error has occurred while performing the {0} operation: {1}
		/// </summary>
		public string fenladex_ug_error_performing_paste_operation_0_1
		{
		  get { return GetTranslation("fenladex_ug_error_performing_paste_operation_0_1"); }
		}
		/// <summary>
		/// An error has occurred while performing the redo operation.
		/// </summary>
		public string fenladex_ug_error_performing_redo_operation
		{
		  // The redo and undo error texts have no placeholders. Any arguments passed to them are
		  // not shown.
		  get { return GetTranslation("fenladex_ug_error_performing_redo_operation"); }
		}
		/// <summary>
		/// An error has occurred while performing the undo operation.
		/// </summary>
		public string fenladex_ug_error_performing_undo_operation
		{
		  get { return GetTranslation("fenladex_ug_error_performing_undo_operation"); }
		}
		/// <summary>
		/// Errors
		/// </summary>
		public string fenladex_ug_errors
		{
		  get { return GetTranslation("fenladex_ug_errors"); }
		}
		/// <summary>
		/// E. South America Standard Time
		/// </summary>
		public string fenladex_ug_e__south_america_standard_time
		{
		  get { return GetTranslation("fenladex_ug_e__south_america_standard_time"); }
		}
		/// <summary>
		/// This event is fired after a key action is performed
		/// </summary>
		public string fenladex_ug_event_fired_after_a_key_action_is_performed
		{
		  get { return GetTranslation("fenladex_ug_event_fired_after_a_key_action_is_performed"); }
		}
		/// <summary>
		/// This event is fired before a key action is about to be performed. You can perform your own action by cancelling this event. 
		/// </summary>
		public string fenladex_ug_event_fired_before_a_key_action_is_about_to_be_performed
		{
		  // This text says the event can be cancelled so the application can run its own action
		  // instead.
		  get { return GetTranslation("fenladex_ug_event_fired_before_a_key_action_is_about_to_be_performed"); }
		}
		/// <summary>
		/// The data source is already servicing an asynchronous request.
		/// </summary>
		public string fenladex_ug_exception_asyncoperationpending
		{
		  get { return GetTranslation("fenladex_ug_exception_asyncoperationpending"); }
		}
		/// <summary>
		/// Cannot edit data-bound nodes. In order to edit the node, you must provide a delegate for the NodeBeforeEditMode event, and set the event to completed.
		/// </summary>
		public string fenladex_ug_exception_cannoteditdataboundnode
		{
		  // This message names an event, NodeBeforeEditMode. It should stay as written in every
		  // language, because it refers to an identifier.
		  get { return GetTranslation("fenladex_ug_exception_cannoteditdataboundnode"); }
		}
		/// <summary>
		/// Cannot modify the 0 {0}. The 0 is either not selectable or does not support a new selection state.
		/// </summary>
		public string fenladex_ug_exception_cannotmodifyselection
		{
		  get { return GetTranslation("fenladex_ug_exception_cannotmodifyselection"); }
		}
		/// <summary>
		/// The OLAP data source has timed out while initializing or processing a query.
		/// </summary>
		public string fenladex_ug_exception_datasourceinitializationtimeoutelapsed
		{
		  get { return GetTranslation("fenladex_ug_exception_datasourceinitializationtimeoutelapsed"); }
		}
		/// <summary>
		/// Cannot find specified key '{0}' in collection.
		/// </summary>
		public string fenladex_ug_exception_keynotfound
		{
		  // {0} is filled with the key that was not found, and the quotes are part of the text.
		  get { return GetTranslation("fenladex_ug_exception_keynotfound"); }
		}
		/// <summary>
		/// The data source specified does not support OLAP functionality.
		/// </summary>
		public string fenladex_ug_exception_nonolapdatasource
		{
		  get { return GetTranslation("fenladex_ug_exception_nonolapdatasource"); }
		}
		/// <summary>
		/// 0 '{1}' is already in the process of updating its settings and cannot update its settings again until the pending update has been completed.
		/// </summary>
		public string fenladex_ug_exception_updateinprogress_class
		{
		  get { return GetTranslation("fenladex_ug_exception_updateinprogress_class"); }
		}
		/// <summary>
		/// Expand
		/// </summary>
		public string fenladex_ug_expand
		{
		  get { return GetTranslation("fenladex_ug_expand"); }
		}
		/// <summary>
		/// An error occurred and the transaction was rolled back.
		/// </summary>
		public string fenladex_ug_fallbacktransactiondescription
		{
		  get { return GetTranslation("fenladex_ug_fallbacktransactiondescription"); }
		}
		/// <summary>
		/// February
		/// </summary>
		public string fenladex_ug_february
		{
		  get { return GetTranslation("fenladex_ug_february"); }
		}
		/// <summary>
		/// Field Chooser
		/// </summary>
		public string fenladex_ug_field_chooser
		{
		  get { return GetTranslation("fenladex_ug_field_chooser"); }
		}
		/// <summary>
		/// Fiji Standard Time
		/// </summary>
		public string fenladex_ug_fiji_standard_time
		{
		  get { return GetTranslation("fenladex_ug_fiji_standard_time"); }
		}
		/// <summary>
		/// Filter Based On {0} of the Following Conditions:
		/// </summary>
		public string fenladex_ug_filter_based_on_of_the_following_conditions
		{
		  // {0} is filled with one of the All or Any combo texts. For example, "Filter Based On
		  // All of the Following Conditions:".
		  get { return GetTranslation("fenladex_ug_filter_based_on_of_the_following_conditions"); }
		}
		/// <summary>
		/// Clear filters
		/// </summary>
		public string fenladex_ug_filterclearbuttontooltip_filtercell
		{
		  get { return GetTranslation("fenladex_ug_filterclearbuttontooltip_filtercell"); }
		}
		/// <summary>
		/// Clear all filters
		/// </summary>
		public string fenladex_ug_filterclearbuttontooltip_rowselector
		{
		  get { return GetTranslation("fenladex_ug_filterclearbuttontooltip_rowselector"); }
		}
		/// <summary>
		/// All
		/// </summary>
		public string fenladex_ug_filterdialogallcomboitem
		{
		  // The All and Any combo items are formatted into the filter-based-on sentence, so their
		  // translations must fit grammatically inside it.
		  get { return GetTranslation("fenladex_ug_filterdialogallcomboitem"); }
		}
		/// <summary>
		/// Any
		/// </summary>
		public string fenladex_ug_filterdialoganycomboitem
		{
		  get { return GetTranslation("fenladex_ug_filterdialoganycomboitem"); }
		}
		/// <summary>
		/// Apply Filter
		/// </summary>
		public string fenladex_ug_filterdialogapplylabeltext
		{
		  get { return GetTranslation("fenladex_ug_filterdialogapplylabeltext"); }
		}
		/// <summary>
		/// Cancel
		/// </summary>
		public string fenladex_ug_filterdialogcancelbuttontext
		{
		  // This uses its own key even though the schedule dialog also has a Cancel text, so each
		  // dialog can be translated separately.
		  get { return GetTranslation("fenladex_ug_filterdialogcancelbuttontext"); }
		}
	}
}
