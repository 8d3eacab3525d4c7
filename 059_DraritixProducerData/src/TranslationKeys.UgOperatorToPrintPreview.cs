using System;
using System.Linq;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    ///<summary>
    /// Wrapper class for translations keys (translationKeys).
    ///</summary>
    public partial class TranslationKeys : ITranslationKeys
    {
		// fenladex_ug_operator_greater_than_or_equals
		///<summary>
		/// <md>&gt;=</md>
		///</summary>
		public String fenladex_ug_operator_greater_than_or_equals
		{
			get {
				// Each getter calls the reader on every access and keeps no copy, so a caller that
				// needs the text repeatedly should hold the returned string itself. The number is
				// the only link between this property and its text; changing it silently shows a
				// different entry.
				return Accessors.EmbeddedStringReader.ReadString(433100);
				}
    }
		// fenladex_ug_or
		///<summary>
		/// <md>Or</md>
		///</summary>
		public String fenladex_ug_or
		{
			get {
				// The numbers rise in the same order as the properties are declared. A number that
				// breaks that order here points to the wrong entry rather than a misplaced
				// property.
				return Accessors.EmbeddedStringReader.ReadString(433193);
				}
    }
		// fenladex_ug_or_conditions
		///<summary>
		/// <md>set with 'OR' conditions (used for grouping a field)</md>
		///</summary>
		public String fenladex_ug_or_conditions
		{
			get {
				// The summary holds the text as this file records it. The number, not the summary,
				// decides what the reader returns.
				return Accessors.EmbeddedStringReader.ReadString(433228);
				}
    }
		// fenladex_ug_outlook_groupbymode_description_beyondnextmonth
		///<summary>
		/// <md>Beyond Next Month</md>
		///</summary>
		public String fenladex_ug_outlook_groupbymode_description_beyondnextmonth
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(433285);
				}
    }
		// fenladex_ug_outlook_groupbymode_description_dayofweekformatstring
		///<summary>
		/// <md>dddd, MMMM dd</md>
		///</summary>
		public String fenladex_ug_outlook_groupbymode_description_dayofweekformatstring
		{
			get {
				// If the stored text matches the summary, it is a date format pattern rather than
				// display text. It should go to DateTime.ToString or a {0:...} format item and not
				// be shown on its own. For example, a Monday, 3 March date gives "Monday, March
				// 03" under an English culture. Translating the letters themselves would break the
				// pattern.
				return Accessors.EmbeddedStringReader.ReadString(433410);
				}
    }
		// fenladex_ug_outlook_groupbymode_description_earlierthismonth
		///<summary>
		/// <md>Earlier This Month</md>
		///</summary>
		public String fenladex_ug_outlook_groupbymode_description_earlierthismonth
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(433548);
				}
    }
		// fenladex_ug_outlook_groupbymode_description_lastmonth
		///<summary>
		/// <md>Last Month</md>
		///</summary>
		public String fenladex_ug_outlook_groupbymode_description_lastmonth
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(433675);
				}
    }
		// fenladex_ug_outlook_groupbymode_description_lastweek
		///<summary>
		/// <md>Last Week</md>
		///</summary>
		public String fenladex_ug_outlook_groupbymode_description_lastweek
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(433788);
				}
    }
		// fenladex_ug_outlook_groupbymode_description_laterthismonth
		///<summary>
		/// <md>Later This Month</md>
		///</summary>
		public String fenladex_ug_outlook_groupbymode_description_laterthismonth
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(433899);
				}
    }
		// fenladex_ug_outlook_groupbymode_description_nextmonth
		///<summary>
		/// <md>Next Month</md>
		///</summary>
		public String fenladex_ug_outlook_groupbymode_description_nextmonth
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(434022);
				}
    }
		// fenladex_ug_outlook_groupbymode_description_nextweek
		///<summary>
		/// <md>Next Week</md>
		///</summary>
		public String fenladex_ug_outlook_groupbymode_description_nextweek
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(434135);
				}
    }
		// fenladex_ug_outlook_groupbymode_description_none
		///<summary>
		/// <md>None</md>
		///</summary>
		public String fenladex_ug_outlook_groupbymode_description_none
		{
			get {
				// This "None" entry is separate from any other "None" text, so each one can be
				// translated on its own.
				return Accessors.EmbeddedStringReader.ReadString(434246);
				}
    }
		// fenladex_ug_outlook_groupbymode_description_older
		///<summary>
		/// <md>Older</md>
		///</summary>
		public String fenladex_ug_outlook_groupbymode_description_older
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(434349);
				}
    }
		// fenladex_ug_outlook_groupbymode_description_threeweeksago
		///<summary>
		/// <md>Three Weeks Ago</md>
		///</summary>
		public String fenladex_ug_outlook_groupbymode_description_threeweeksago
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(434454);
				}
    }
		// fenladex_ug_outlook_groupbymode_description_threeweeksaway
		///<summary>
		/// <md>Three Weeks Away</md>
		///</summary>
		public String fenladex_ug_outlook_groupbymode_description_threeweeksaway
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(434575);
				}
    }
		// fenladex_ug_outlook_groupbymode_description_today
		///<summary>
		/// <md>Today</md>
		///</summary>
		public String fenladex_ug_outlook_groupbymode_description_today
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(434698);
				}
    }
		// fenladex_ug_outlook_groupbymode_description_twoweeksago
		///<summary>
		/// <md>Two Weeks Ago</md>
		///</summary>
		public String fenladex_ug_outlook_groupbymode_description_twoweeksago
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(434803);
				}
    }
		// fenladex_ug_outlook_groupbymode_description_twoweeksaway
		///<summary>
		/// <md>Two Weeks Away</md>
		///</summary>
		public String fenladex_ug_outlook_groupbymode_description_twoweeksaway
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(434920);
				}
    }
		// fenladex_ug_outlook_groupbymode_description_yesterday
		///<summary>
		/// <md>Yesterday</md>
		///</summary>
		public String fenladex_ug_outlook_groupbymode_description_yesterday
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(435039);
				}
    }
		// fenladex_ug_outlook2007colorschemecollection_basecolornotfound
		///<summary>
		/// <md>A base color could not be found for the current value: &apos;{0}&apos;</md>
		///</summary>
		public String fenladex_ug_outlook2007colorschemecollection_basecolornotfound
		{
			get {
				// If the stored text matches the summary, it carries one format item {0}. The
				// caller must pass it through String.Format with at least one argument; with none,
				// String.Format throws FormatException.
				return Accessors.EmbeddedStringReader.ReadString(435152);
				}
    }
		// fenladex_ug_overlaybuttonisinoverlaymodetooltip
		///<summary>
		/// <md>A button is in &quot;overlay mode&quot;, meaning that editing is in progress. Click the button to replace all values with  new values.</md>
		///</summary>
		public String fenladex_ug_overlaybuttonisinoverlaymodetooltip
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(435284);
				}
    }
		// fenladex_ug_overlaybuttonisnotinoverlaymodetooltip
		///<summary>
		/// <md>A button is NOT in &quot;overlay mode&quot;, meaning that editing is NOT in progress. Click the button to switch to &quot;overlay mode&quot; and start editing.</md>
		///</summary>
		public String fenladex_ug_overlaybuttonisnotinoverlaymodetooltip
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(435385);
				}
    }
		// fenladex_ug_ownerheaderuielementaccessibleobject_displayname
		///<summary>
		/// <md>OwnerHeaderUIElementAccessibleObject</md>
		///</summary>
		public String fenladex_ug_ownerheaderuielementaccessibleobject_displayname
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(435492);
				}
    }
		// fenladex_ug_pacific_sa_standard_time
		///<summary>
		/// <md>(UTC-04:00) Santiago</md>
		///</summary>
		public String fenladex_ug_pacific_sa_standard_time
		{
			get {
				// The label text includes its UTC offset. If it changes, the displayed offset can
				// disagree with the time zone the caller actually applies; this getter does not
				// compute the offset.
				return Accessors.EmbeddedStringReader.ReadString(435619);
				}
    }
		// fenladex_ug_pacific_standard_time
		///<summary>
		/// <md>(UTC-08:00) Pacific Time (US &amp; Canada)</md>
		///</summary>
		public String fenladex_ug_pacific_standard_time
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(435698);
				}
    }
		// fenladex_ug_pacific_standard_time__mexico_
		///<summary>
		/// <md>(UTC-08:00) Baja California</md>
		///</summary>
		public String fenladex_ug_pacific_standard_time__mexico_
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(435771);
				}
    }
		// fenladex_ug_pakistan_standard_time
		///<summary>
		/// <md>(UTC+05:00) Islamabad, Karachi</md>
		///</summary>
		public String fenladex_ug_pakistan_standard_time
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(435862);
				}
    }
		// fenladex_ug_paraguay_standard_time
		///<summary>
		/// <md>(UTC-03:00) Asuncion</md>
		///</summary>
		public String fenladex_ug_paraguay_standard_time
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(435937);
				}
    }
		// fenladex_ug_paste_error
		///<summary>
		/// <md>Paste Error</md>
		///</summary>
		public String fenladex_ug_paste_error
		{
			get {
				// This caption and the one in fenladex_ug_pasteerrormessagecaption read from
				// different numbers even though their summaries are equal. Merging them would stop
				// them from being translated differently.
				return Accessors.EmbeddedStringReader.ReadString(436012);
				}
    }
		// fenladex_ug_pasteerrormessage
		///<summary>
		/// <md>Clipboard content cannot be pasted because a paste error occurred.
		/// Source Text: {0}</md>
		///</summary>
		public String fenladex_ug_pasteerrormessage
		{
			get {
				// If the stored text matches the summary, it spans a line break and ends with {0}.
				// For example, formatting it with "abc" ends the second line with "Source Text:
				// abc". An argument containing braces is inserted as is, because only the format
				// string is parsed.
				return Accessors.EmbeddedStringReader.ReadString(436065);
				}
    }
		// fenladex_ug_pasteerrormessagecaption
		///<summary>
		/// <md>Paste Error</md>
		///</summary>
		public String fenladex_ug_pasteerrormessagecaption
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(436130);
				}
    }
		// fenladex_ug_preferred_size_of_the_cell
		///<summary>
		/// <md>Preferred size of the cell</md>
		///</summary>
		public String fenladex_ug_preferred_size_of_the_cell
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(436209);
				}
    }
		// fenladex_ug_preferred_size_of_the_label
		///<summary>
		/// <md>Preferred size of the label</md>
		///</summary>
		public String fenladex_ug_preferred_size_of_the_label
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(436292);
				}
    }
		// fenladex_ug_previewrowcolselection_cancel
		///<summary>
		/// <md>Cancel</md>
		///</summary>
		public String fenladex_ug_previewrowcolselection_cancel
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(436377);
				}
    }
		// fenladex_ug_previewrowcolselection_selectedpages
		///<summary>
		/// <md>Selected Pages</md>
		///</summary>
		public String fenladex_ug_previewrowcolselection_selectedpages
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(436466);
				}
    }
		// fenladex_ug_previouslocationsdropdownbuttonuielementaccessibleobject_description
		///<summary>
		/// <md>This button displays a dropdown of previously entered locations and may immediately update (CalendarInfo.View) the active view (CalendarInfo.ActiveView) to display the new
		/// location. This button also appears on the UltraCalendarInfo&apos;s ActiveViewUIElement and is not visible when the PreviewableViewScopes (CalendarInfo.PreviewableViewScopes) are present in
		/// the calendar&apos;s UIElement.</md>
		///</summary>
		public String fenladex_ug_previouslocationsdropdownbuttonuielementaccessibleobject_description
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(436569);
				}
    }
		// fenladex_ug_previouslocationsdropdownbuttonuielementaccessibleobject_displayname
		///<summary>
		/// <md>Previous Locations Dropdown Button</md>
		///</summary>
		public String fenladex_ug_previouslocationsdropdownbuttonuielementaccessibleobject_displayname
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(436737);
				}
    }
		// fenladex_ug_printcalendardetailsapptdescriptionrepeated
		///<summary>
		/// <md>{0} (appointment description repeated)</md>
		///</summary>
		public String fenladex_ug_printcalendardetailsapptdescriptionrepeated
		{
			get {
				// If the stored text matches the summary, {0} is the only format item, so one
				// argument is enough.
				return Accessors.EmbeddedStringReader.ReadString(436905);
				}
    }
		// fenladex_ug_printcalendardetailsapptsubjectlocationcombined
		///<summary>
		/// <md>{0} in {1}</md>
		///</summary>
		public String fenladex_ug_printcalendardetailsapptsubjectlocationcombined
		{
			get {
				// If the stored text matches the summary, the caller needs two arguments. For
				// example, "Review" and "Room 4" give "Review in Room 4". A translation may swap
				// {0} and {1} to suit word order.
				return Accessors.EmbeddedStringReader.ReadString(437022);
				}
    }
		// fenladex_ug_printcalendardetailsappttimerange
		///<summary>
		/// <md>{0:t} {1}</md>
		///</summary>
		public String fenladex_ug_printcalendardetailsappttimerange
		{
			get {
				// If the stored text matches the summary, {0:t} needs a DateTime or another
				// IFormattable that accepts "t". The second item has no format specifier and is
				// printed through its own ToString.
				return Accessors.EmbeddedStringReader.ReadString(437147);
				}
    }
		// fenladex_ug_printcalendardetailsappttimerangeallday
		///<summary>
		/// <md>{0:t} to {1:t}</md>
		///</summary>
		public String fenladex_ug_printcalendardetailsappttimerangeallday
		{
			get {
				// The name says all-day, but the summary shows a start-to-end time range, so go by
				// the stored text rather than the name. Both items take the "t" short-time format;
				// for example, 9:00 and 17:30 give "9:00 AM to 5:30 PM" under an English culture.
				return Accessors.EmbeddedStringReader.ReadString(437244);
				}
    }
		// fenladex_ug_printcalendardetailscontinueddateheader
		///<summary>
		/// <md>{0} -- Continued</md>
		///</summary>
		public String fenladex_ug_printcalendardetailscontinueddateheader
		{
			get {
				// If the stored text matches the summary, {0} is printed unformatted. A date
				// passed here takes its default ToString form unless the caller formats it first.
				return Accessors.EmbeddedStringReader.ReadString(437353);
				}
    }
		// fenladex_ug_printcalendarinfonotesareaheader
		///<summary>
		/// <md>Notes and Tasks</md>
		///</summary>
		public String fenladex_ug_printcalendarinfonotesareaheader
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(437462);
				}
    }
		// fenladex_ug_printerrorcaption
		///<summary>
		/// <md>Printing Error</md>
		///</summary>
		public String fenladex_ug_printerrorcaption
		{
			get {
				// This caption and fenladex_ug_printingerror_dialog_title share the same summary but
				// use separate numbers, so their translations can differ.
				return Accessors.EmbeddedStringReader.ReadString(437557);
				}
    }
		// fenladex_ug_printerrormessage
		///<summary>
		/// <md>See inner exceptions for more information.</md>
		///</summary>
		public String fenladex_ug_printerrormessage
		{
			get {
				// The text refers the reader to inner exceptions. It makes sense only as an
				// exception message where the caught exceptions are attached as inner exceptions.
				return Accessors.EmbeddedStringReader.ReadString(437622);
				}
    }
		// fenladex_ug_printingerror_dialog_title
		///<summary>
		/// <md>Printing Error</md>
		///</summary>
		public String fenladex_ug_printingerror_dialog_title
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(437687);
				}
    }
		// fenladex_ug_printing_failed
		///<summary>
		/// <md>Failed to prepare print data for printing.</md>
		///</summary>
		public String fenladex_ug_printing_failed
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(437770);
				}
    }
		// fenladex_ug_printing_failed_header_area
		///<summary>
		/// <md>Failed to prepare the header area for printing.</md>
		///</summary>
		public String fenladex_ug_printing_failed_header_area
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(437831);
				}
    }
		// fenladex_ug_printmemolabel_end
		///<summary>
		/// <md>End:</md>
		///</summary>
		public String fenladex_ug_printmemolabel_end
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(437916);
				}
    }
		// fenladex_ug_printmemolabel_location
		///<summary>
		/// <md>Location:</md>
		///</summary>
		public String fenladex_ug_printmemolabel_location
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(437983);
				}
    }
		// fenladex_ug_printmemolabel_recurrence
		///<summary>
		/// <md>Recurrence:</md>
		///</summary>
		public String fenladex_ug_printmemolabel_recurrence
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(438060);
				}
    }
		// fenladex_ug_printmemolabel_recurrencepattern
		///<summary>
		/// <md>Recurrence Pattern:</md>
		///</summary>
		public String fenladex_ug_printmemolabel_recurrencepattern
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(438141);
				}
    }
		// fenladex_ug_printmemolabel_start
		///<summary>
		/// <md>Start:</md>
		///</summary>
		public String fenladex_ug_printmemolabel_start
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(438236);
				}
    }
		// fenladex_ug_printmemolabel_subject
		///<summary>
		/// <md>Subject:</md>
		///</summary>
		public String fenladex_ug_printmemolabel_subject
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(438307);
				}
    }
		// fenladex_ug_printmemo_norecurrenceinformation
		///<summary>
		/// <md>No Recurrence Information.</md>
		///</summary>
		public String fenladex_ug_printmemo_norecurrenceinformation
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(438382);
				}
    }
		// fenladex_ug_printmemo_recurrencedaily
		///<summary>
		/// <md>Every {1} day(s) from {2:d} to {3:d}</md>
		///</summary>
		public String fenladex_ug_printmemo_recurrencedaily
		{
			get {
				// If the stored text matches the summary, the format items start at {1}. The
				// caller must still pass at least four arguments, because String.Format throws
				// FormatException whenever an index is at or beyond the argument count. Argument
				// {0} is passed but never printed. For example, arguments (x, 2, 1 May, 31 May)
				// give "Every 2 day(s) from 5/1 to 5/31" in short-date form.
				return Accessors.EmbeddedStringReader.ReadString(438479);
				}
    }
		// fenladex_ug_printmemo_recurrencemonthly
		///<summary>
		/// <md>Monthly on {2:MMMM}, the {1:d}th day(s) from {3:d} to {4:d}</md>
		///</summary>
		public String fenladex_ug_printmemo_recurrencemonthly
		{
			get {
				// If the stored text matches the summary, it uses indices 1 to 4, so at least five
				// arguments are required. {2:MMMM} needs a date-like value from which only the
				// month name is taken. {1:d} applied to an integer prints it as a plain decimal,
				// but applied to a DateTime it prints a short date. A translation must keep each
				// index with its format specifier.
				return Accessors.EmbeddedStringReader.ReadString(438560);
				}
    }
		// fenladex_ug_printmemo_recurrenceweekly
		///<summary>
		/// <md>Every {1} week(s) on {2} from {3:d} to {4:d}</md>
		///</summary>
		public String fenladex_ug_printmemo_recurrenceweekly
		{
			get {
				// If the stored text matches the summary, at least five arguments are required
				// because {4} is the highest index. {2} has no specifier, so the caller supplies
				// the day list already as text or as a value whose ToString gives it.
				return Accessors.EmbeddedStringReader.ReadString(438645);
				}
    }
		// fenladex_ug_printmemo_recurrenceyearly
		///<summary>
		/// <md>Yearly on {2:MMMM} {1:d} from {3:d} to {4:d}</md>
		///</summary>
		public String fenladex_ug_printmemo_recurrenceyearly
		{
			get {
				// If the stored text matches the summary, it uses the same argument layout as the
				// monthly text: {2:MMMM} is the month name, {1:d} the day, and {3:d} and {4:d} the
				// date range. At least five arguments are required.
				return Accessors.EmbeddedStringReader.ReadString(438728);
				}
    }
		// fenladex_ug_printnotesareaheader
		///<summary>
		/// <md>Memos and Tasks</md>
		///</summary>
		public String fenladex_ug_printnotesareaheader
		{
			get {
				// This header and fenladex_ug_printcalendarinfonotesareaheader have different texts
				// and numbers. Each must stay paired with its own print layout.
				return Accessors.EmbeddedStringReader.ReadString(438811);
				}
    }
		// fenladex_ug_printpreview_dialogcaption
		///<summary>
		/// <md>UltraPrintPreviewControl</md>
		///</summary>
		public String fenladex_ug_printpreview_dialogcaption
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(438882);
				}
    }
		// fenladex_ug_printpreview_document_notset
		///<summary>
		/// <md>Document must be set first: A Document is typically an UltraPrintDocument.</md>
		///</summary>
		public String fenladex_ug_printpreview_document_notset
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(438965);
				}
    }
		// fenladex_ug_printpreview_page_number_scrolltip
		///<summary>
		/// <md>Page Number {0} of {1}</md>
		///</summary>
		public String fenladex_ug_printpreview_page_number_scrolltip
		{
			get {
				// If the stored text matches the summary, it takes two arguments, the current page
				// and the total. For example, 3 and 10 give "Page Number 3 of 10".
				return Accessors.EmbeddedStringReader.ReadString(439052);
				}
    }
		// fenladex_ug_printpreview_previewcontrol_notset
		///<summary>
		/// <md>The PreviewControl must be set, and a Document must&quot; + &quot; be set on the control.</md>
		///</summary>
		public String fenladex_ug_printpreview_previewcontrol_notset
		{
			get {
				// The summary includes a quote-plus-quote sequence inside the sentence. Whatever
				// the stored entry holds is returned unchanged; this getter does no concatenation
				// or cleanup.
				return Accessors.EmbeddedStringReader.ReadString(439151);
				}
    }
		// fenladex_ug_printpreview_snapshot_text
		///<summary>
		/// <md>No image is in the clipboard to print.</md>
		///</summary>
		public String fenladex_ug_printpreview_snapshot_text
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(439250);
				}
    }
		// fenladex_ug_printpreview_toolcategory_context_menus
		///<summary>
		/// <md>Context Menus</md>
		///</summary>
		public String fenladex_ug_printpreview_toolcategory_context_menus
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(439333);
				}
    }
		// fenladex_ug_printpreview_toolcategory_file
		///<summary>
		/// <md>File</md>
		///</summary>
		public String fenladex_ug_printpreview_toolcategory_file
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(439442);
				}
    }
		// fenladex_ug_printpreview_toolcategory_menus
		///<summary>
		/// <md>Menus</md>
		///</summary>
		public String fenladex_ug_printpreview_toolcategory_menus
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(439533);
				}
    }
		// fenladex_ug_printpreview_toolcategory_tools
		///<summary>
		/// <md>Tools</md>
		///</summary>
		public String fenladex_ug_printpreview_toolcategory_tools
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(439626);
				}
    }
		// fenladex_ug_printpreview_toolcategory_view
		///<summary>
		/// <md>View</md>
		///</summary>
		public String fenladex_ug_printpreview_toolcategory_view
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(439719);
				}
    }
		// fenladex_ug_printpreview_toolcategory_zoom_mode
		///<summary>
		/// <md>Zoom Mode</md>
		///</summary>
		public String fenladex_ug_printpreview_toolcategory_zoom_mode
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(439810);
				}
    }
		// fenladex_ug_printpreview_tool_closepreview
		///<summary>
		/// <md>Close Preview</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_closepreview
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(439911);
				}
    }
		// fenladex_ug_printpreview_tool_closepreview_accessibledescription
		///<summary>
		/// <md>Close the documents preview</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_closepreview_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(440002);
				}
    }
		// fenladex_ug_printpreview_tool_contextmenupreviewhand
		///<summary>
		/// <md>&lt;P&gt;HandTool&lt;/P&gt;</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_contextmenupreviewhand
		{
			get {
				// If the stored text matches the summary, it contains paragraph markup that is
				// escaped in the summary. The consumer must accept that markup; a plain label
				// would show the tags literally.
				return Accessors.EmbeddedStringReader.ReadString(440138);
				}
    }
		// fenladex_ug_printpreview_tool_contextmenupreviewzoom
		///<summary>
		/// <md>&lt;P&gt;Zoom&lt;/P&gt;</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_contextmenupreviewzoom
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(440249);
				}
    }
		// fenladex_ug_printpreview_tool_contextmenuthumbnail
		///<summary>
		/// <md>&lt;P&gt;Thumbnails&lt;/P&gt;</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_contextmenuthumbnail
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(440360);
				}
    }
		// fenladex_ug_printpreview_tool_continuous
		///<summary>
		/// <md>Continuous</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_continuous
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(440467);
				}
    }
		// fenladex_ug_printpreview_tool_continuous_accessibledescription
		///<summary>
		/// <md>Display continuous pages</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_continuous_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(440554);
				}
    }
		// fenladex_ug_printpreview_tool_current_page
		///<summary>
		/// <md>Page {0} of {1}</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_current_page
		{
			get {
				// If the stored text matches the summary, it needs two arguments. For example, 1
				// and 4 give "Page 1 of 4".
				return Accessors.EmbeddedStringReader.ReadString(440686);
				}
    }
		// fenladex_ug_printpreview_tool_current_page_accessibledescription
		///<summary>
		/// <md>Current Page</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_current_page_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(440777);
				}
    }
		// fenladex_ug_printpreview_tool_dynamic_zoom_tool
		///<summary>
		/// <md>Dynamic Zoom</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_dynamic_zoom_tool
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(440913);
				}
    }
		// fenladex_ug_printpreview_tool_dynamic_zoom_tool_accessibledescription
		///<summary>
		/// <md>Zoom tool for dynamic zooming</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_dynamic_zoom_tool_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(441014);
				}
    }
		// fenladex_ug_printpreview_tool_enlarge_page_thumbnails
		///<summary>
		/// <md>Enlarge Page Thumbnails</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_enlarge_page_thumbnails
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(441160);
				}
    }
		// fenladex_ug_printpreview_tool_enlarge_page_thumbnails_accessibledescription
		///<summary>
		/// <md>Enlarge the size of the page thumbnails</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_enlarge_page_thumbnails_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(441273);
				}
    }
		// fenladex_ug_printpreview_tool_exit
		///<summary>
		/// <md>Exit</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_exit
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(441431);
				}
    }
		// fenladex_ug_printpreview_tool_exit_accessibledescription
		///<summary>
		/// <md>Close Preview</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_exit_accessibledescription
		{
			get {
				// This accessible description and the closepreview texts share a summary but read
				// separate numbers. Changing one does not change the others.
				return Accessors.EmbeddedStringReader.ReadString(441506);
				}
    }
		// fenladex_ug_printpreview_tool_file
		///<summary>
		/// <md>File</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_file
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(441625);
				}
    }
		// fenladex_ug_printpreview_tool_file_accessibledescription
		///<summary>
		/// <md>Print, Preview, and Page Setu items</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_file_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(441700);
				}
    }
		// fenladex_ug_printpreview_tool_first_page
		///<summary>
		/// <md>First Page</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_first_page
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(441819);
				}
    }
		// fenladex_ug_printpreview_tool_first_page_accessibledescription
		///<summary>
		/// <md>Show the first page</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_first_page_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(441906);
				}
    }
		// fenladex_ug_printpreview_tool_go_to
		///<summary>
		/// <md>Go to...</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_go_to
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(442038);
				}
    }
		// fenladex_ug_printpreview_tool_go_to_accessibledescription
		///<summary>
		/// <md>Go to a specific page</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_go_to_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(442115);
				}
    }
		// fenladex_ug_printpreview_tool_hand_tool
		///<summary>
		/// <md>Hand Tool</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_hand_tool
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(442236);
				}
    }
		// fenladex_ug_printpreview_tool_hand_tool_accessibledescription
		///<summary>
		/// <md>Hand tool for panning the preview area</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_hand_tool_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(442321);
				}
    }
		// fenladex_ug_printpreview_tool_last_page
		///<summary>
		/// <md>Last Page</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_last_page
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(442451);
				}
    }
		// fenladex_ug_printpreview_tool_last_page_accessibledescription
		///<summary>
		/// <md>Show the last page</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_last_page_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(442536);
				}
    }
		// fenladex_ug_printpreview_tool_margin_width
		///<summary>
		/// <md>Margin Width</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_margin_width
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(442666);
				}
    }
		// fenladex_ug_printpreview_tool_margin_width_accessibledescription
		///<summary>
		/// <md>Zoom In/Out to Fit Page Margins</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_margin_width_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(442757);
				}
    }
		// fenladex_ug_printpreview_tool_next_page
		///<summary>
		/// <md>Next Page</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_next_page
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(442893);
				}
    }
		// fenladex_ug_printpreview_tool_next_page_accessibledescription
		///<summary>
		/// <md>Show the next page</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_next_page_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(442978);
				}
    }
		// fenladex_ug_printpreview_tool_next_view
		///<summary>
		/// <md>Next View</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_next_view
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(443108);
				}
    }
		// fenladex_ug_printpreview_tool_next_view_accessibledescription
		///<summary>
		/// <md>Show the next view in the preview area</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_next_view_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(443193);
				}
    }
		// fenladex_ug_printpreview_tool_page_layout
		///<summary>
		/// <md>Page Layout</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_page_layout
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(443323);
				}
    }
		// fenladex_ug_printpreview_tool_page_layout_accessibledescription
		///<summary>
		/// <md>Choose to view one or two pages</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_page_layout_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(443412);
				}
    }
		// fenladex_ug_printpreview_tool_page_setup
		///<summary>
		/// <md>Page Setup...</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_page_setup
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(443546);
				}
    }
		// fenladex_ug_printpreview_tool_page_setup_accessibledescription
		///<summary>
		/// <md>Change the print settings and the page setup</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_page_setup_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(443633);
				}
    }
		// fenladex_ug_printpreview_tool_page_width
		///<summary>
		/// <md>Page Width</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_page_width
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(443765);
				}
    }
		// fenladex_ug_printpreview_tool_page_width_accessibledescription
		///<summary>
		/// <md>Zoom In/Out to Fit Page Width</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_page_width_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(443852);
				}
    }
		// fenladex_ug_printpreview_tool_previous_page
		///<summary>
		/// <md>Previous Page</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_previous_page
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(443984);
				}
    }
		// fenladex_ug_printpreview_tool_previous_page_accessibledescription
		///<summary>
		/// <md>Show the previous page</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_previous_page_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(444077);
				}
    }
		// fenladex_ug_printpreview_tool_previous_view
		///<summary>
		/// <md>Previous View</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_previous_view
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(444215);
				}
    }
		// fenladex_ug_printpreview_tool_previous_view_accessibledescription
		///<summary>
		/// <md>Show the previous view in the preview area</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_previous_view_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(444308);
				}
    }
		// fenladex_ug_printpreview_tool_print
		///<summary>
		/// <md>Print...</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_print
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(444446);
				}
    }
		// fenladex_ug_printpreview_tool_print_accessibledescription
		///<summary>
		/// <md>Print the documents contents</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_print_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(444523);
				}
    }
		// fenladex_ug_printpreview_tool_reduce_page_thumbnails
		///<summary>
		/// <md>Reduce Page Thumbnails</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_reduce_page_thumbnails
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(444644);
				}
    }
		// fenladex_ug_printpreview_tool_reduce_page_thumbnails_accessibledescription
		///<summary>
		/// <md>Reduce the size of the page thumbnails</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_reduce_page_thumbnails_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(444755);
				}
    }
		// fenladex_ug_printpreview_tool_show_page_numbers
		///<summary>
		/// <md>Show Page Numbers</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_show_page_numbers
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(444911);
				}
    }
		// fenladex_ug_printpreview_tool_show_page_numbers_accessibledescription
		///<summary>
		/// <md>Show or hide the page numbers</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_show_page_numbers_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(445012);
				}
    }
		// fenladex_ug_printpreview_tool_snapshot_tool
		///<summary>
		/// <md>Snapshot Tool</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_snapshot_tool
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(445158);
				}
    }
		// fenladex_ug_printpreview_tool_snapshot_tool_accessibledescription
		///<summary>
		/// <md>Tool for copying the pages to the clipboard as a picture</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_snapshot_tool_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(445251);
				}
    }
		// fenladex_ug_printpreview_tool_thumbnails
		///<summary>
		/// <md>Thumbnails</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_thumbnails
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(445389);
				}
    }
		// fenladex_ug_printpreview_tool_thumbnails_accessibledescription
		///<summary>
		/// <md>Show the thumbnails view with page thumbnails</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_thumbnails_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(445476);
				}
    }
		// fenladex_ug_printpreview_tooltip_closepreview
		///<summary>
		/// <md>Close Preview</md>
		///</summary>
		public String fenladex_ug_printpreview_tooltip_closepreview
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(445608);
				}
    }
		// fenladex_ug_printpreview_tooltip_zoom
		///<summary>
		/// <md>Zoom ({0}%)</md>
		///</summary>
		public String fenladex_ug_printpreview_tooltip_zoom
		{
			get {
				// If the stored text matches the summary, {0} is followed by a literal percent
				// sign. The caller passes the bare number; for example, 75 gives "Zoom (75%)".
				// Passing a value already formatted as a percentage would print the sign twice.
				return Accessors.EmbeddedStringReader.ReadString(445705);
				}
    }
		// fenladex_ug_printpreview_tool_tools
		///<summary>
		/// <md>Tools</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_tools
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(445786);
				}
    }
		// fenladex_ug_printpreview_tool_tools_accessibledescription
		///<summary>
		/// <md>Tools for operating on the page contents</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_tools_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(445863);
				}
    }
		// fenladex_ug_printpreview_tool_view
		///<summary>
		/// <md>View</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_view
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(445984);
				}
    }
		// fenladex_ug_printpreview_tool_view_accessibledescription
		///<summary>
		/// <md>Select the view type for the document</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_view_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(446059);
				}
    }
		// fenladex_ug_printpreview_tool_whole_page
		///<summary>
		/// <md>Whole Page</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_whole_page
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(446178);
				}
    }
		// fenladex_ug_printpreview_tool_whole_page_accessibledescription
		///<summary>
		/// <md>Zoom In/Out to Fit the Whole Page</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_whole_page_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(446265);
				}
    }
		// fenladex_ug_printpreview_tool_zoom
		///<summary>
		/// <md>Zoom</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_zoom
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(446397);
				}
    }
		// fenladex_ug_printpreview_tool_zoom_accessibledescription
		///<summary>
		/// <md>Zoom in or out on the documents contents</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_zoom_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(446472);
				}
    }
		// fenladex_ug_printpreview_tool_zoom_in
		///<summary>
		/// <md>Zoom In</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_zoom_in
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(446591);
				}
    }
		// fenladex_ug_printpreview_tool_zoom_in_accessibledescription
		///<summary>
		/// <md>Zoom in to the document</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_zoom_in_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(446672);
				}
    }
		// fenladex_ug_printpreview_tool_zoom_increments
		///<summary>
		/// <md>Increments of {0}%</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_zoom_increments
		{
			get {
				// If the stored text matches the summary, one argument is needed. For example, 25
				// gives "Increments of 25%". As with the zoom tooltip, the percent sign comes from
				// the text itself.
				return Accessors.EmbeddedStringReader.ReadString(446797);
				}
    }
		// fenladex_ug_printpreview_tool_zoom_in_tool
		///<summary>
		/// <md>Zoom In Tool</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_zoom_in_tool
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(446894);
				}
    }
		// fenladex_ug_printpreview_tool_zoom_in_tool_accessibledescription
		///<summary>
		/// <md>Zoom in tool for magnifying the preview</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_zoom_in_tool_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(446985);
				}
    }
		// fenladex_ug_printpreview_tool_zoom_out
		///<summary>
		/// <md>Zoom Out</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_zoom_out
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(447121);
				}
    }
		// fenladex_ug_printpreview_tool_zoom_out_accessibledescription
		///<summary>
		/// <md>Zoom out from the document</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_zoom_out_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(447204);
				}
    }
		// fenladex_ug_printpreview_tool_zoom_out_tool
		///<summary>
		/// <md>Zoom Out Tool</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_zoom_out_tool
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(447331);
				}
    }
		// fenladex_ug_printpreview_tool_zoom_out_tool_accessibledescription
		///<summary>
		/// <md>Zoom out tool for magnifying the preview</md>
		///</summary>
		public String fenladex_ug_printpreview_tool_zoom_out_tool_accessibledescription
		{
			get {
				return Accessors.EmbeddedStringReader.ReadString(447424);
				}
    }
		// fenladex_ug_printpreview_zoomlistitem_marginwidth
		///<summary>
		/// <md>Margin Width</md>
		///</summary>
		public String fenladex_ug_printpreview_zoomlistitem_marginwidth
		{
			get {
				// This list-item text reads a different number from
				// fenladex_ug_printpreview_tool_margin_width even though the summaries match, so the
				// two can be translated independently.
				return Accessors.EmbeddedStringReader.ReadString(447562);
				}
    }
    }
}
