#pragma warning disable 1591

using Draritix.Data;

namespace Draritix.Producer.Data
{
    public partial class Translations : TranslationsBase
    {
        #region Properties

        /// <summary>
        /// The literal 431688 is the only thing that differs from its neighbours. ReadString turns
        /// it into a string and GetTranslation resolves that string, so editing the number changes
        /// which text this property returns while its name stays the same.
        /// </summary>
        public string fenladex_ug_occurs_before_the_user_performs_a_multi_cell_operation
        {
            // The calls nest, so ReadString always runs first and its result is the sole argument
            // to GetTranslation. The getter has no try block and no fallback value, so an
            // exception from either call reaches whoever reads the property.
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(431688)); }
        }

        /// <summary>
        /// The property is get-only, so callers cannot assign a different text. Because the getter
        /// recomputes on every access instead of keeping a copy, a change in what GetTranslation
        /// returns shows up on the next read.
        /// </summary>
        public string fenladex_ug_occurs_when_a_template_add_row_is_initialized
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(431828)); }
        }

        /// <summary>
        /// Long and short names follow the same two-step lookup. The length of a property name has
        /// no effect on the result; only the integer passed to ReadString does.
        /// </summary>
        public string fenladex_ug_occurs_when_the_user_hides_a_band_via_the_column_chooser_dialog
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(431949)); }
        }

        /// <summary>
        /// Reading this property traces as ReadString(432107), then GetTranslation on that result,
        /// then return. No other member of this class is involved.
        /// </summary>
        public string fenladex_ug_occurs_when_user_scrolls_card_area
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(432107)); }
        }

        /// <summary>
        /// The literals rise strictly in declaration order through this code, from 431688 at the
        /// top to 445012 at the bottom. No number appears twice, so no two properties here resolve
        /// from the same ReadString call.
        /// </summary>
        public string fenladex_ug_october
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(432206)); }
        }

        /// <summary>
        /// This property and the next three share one name prefix and differ only in the suffix.
        /// Each has its own literal, so changing one of them leaves the other three unaffected.
        /// </summary>
        public string fenladex_ug_office2007moreitemsindicatoraccessibleobject_defaultaction
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(432251)); }
        }

        public string fenladex_ug_office2007moreitemsindicatoraccessibleobject_displayname
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(432399)); }
        }

        /// <summary>
        /// The down and up variants are separate lookups, 432543 and 432673. Swapping the two
        /// literals would swap the texts the two properties return, and no check here would catch
        /// it.
        /// </summary>
        public string fenladex_ug_office2007moreitemsindicatoraccessibleobject_down
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(432543)); }
        }

        public string fenladex_ug_office2007moreitemsindicatoraccessibleobject_up
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(432673)); }
        }

        /// <summary>
        /// A short name still takes the full path. Reading it calls ReadString(432798), passes that
        /// result to GetTranslation and returns what comes back.
        /// </summary>
        public string fenladex_ug_ok
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(432798)); }
        }

        public string fenladex_ug_older
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(432833)); }
        }

        /// <summary>
        /// Operand and operator are separate members with separate literals. Reading one never
        /// triggers the lookup for the other.
        /// </summary>
        public string fenladex_ug_operand
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(432874)); }
        }

        public string fenladex_ug_operator
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(432919)); }
        }

        /// <summary>
        /// The operator_ properties each resolve one string on their own. Any joining of operator
        /// text with operands happens wherever the values are used, since nothing here combines
        /// strings.
        /// </summary>
        public string fenladex_ug_operator_equals
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(432966)); }
        }

        public string fenladex_ug_operator_greater_than
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(433027)); }
        }

        public string fenladex_ug_operator_greater_than_or_equals
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(433100)); }
        }

        /// <summary>
        /// The or and or_conditions properties use adjacent literals, 433193 and 433228, but
        /// otherwise share no state.
        /// </summary>
        public string fenladex_ug_or
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(433193)); }
        }

        public string fenladex_ug_or_conditions
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(433228)); }
        }

        /// <summary>
        /// The outlook_groupbymode_description_ properties that follow form a run of independent
        /// getters. Which one is shown for a given date is not decided here; this code only
        /// supplies the text for each name.
        /// </summary>
        public string fenladex_ug_outlook_groupbymode_description_beyondnextmonth
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(433285)); }
        }

        /// <summary>
        /// Despite the formatstring suffix, this getter only returns text. Any formatting that uses
        /// the returned string takes place in the code that reads it, not in this class.
        /// </summary>
        public string fenladex_ug_outlook_groupbymode_description_dayofweekformatstring
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(433410)); }
        }

        public string fenladex_ug_outlook_groupbymode_description_earlierthismonth
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(433548)); }
        }

        public string fenladex_ug_outlook_groupbymode_description_lastmonth
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(433675)); }
        }

        public string fenladex_ug_outlook_groupbymode_description_lastweek
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(433788)); }
        }

        public string fenladex_ug_outlook_groupbymode_description_laterthismonth
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(433899)); }
        }

        public string fenladex_ug_outlook_groupbymode_description_nextmonth
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(434022)); }
        }

        public string fenladex_ug_outlook_groupbymode_description_nextweek
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(434135)); }
        }

        /// <summary>
        /// The none entry is an ordinary lookup with its own literal, 434246. Nothing in this
        /// getter tests for an empty or missing result before returning it.
        /// </summary>
        public string fenladex_ug_outlook_groupbymode_description_none
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(434246)); }
        }

        public string fenladex_ug_outlook_groupbymode_description_older
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(434349)); }
        }

        public string fenladex_ug_outlook_groupbymode_description_threeweeksago
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(434454)); }
        }

        public string fenladex_ug_outlook_groupbymode_description_threeweeksaway
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(434575)); }
        }

        /// <summary>
        /// Today and yesterday are resolved on every read, like the others. A caller that needs the
        /// same text many times pays for both calls each time unless it keeps the value itself.
        /// </summary>
        public string fenladex_ug_outlook_groupbymode_description_today
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(434698)); }
        }

        public string fenladex_ug_outlook_groupbymode_description_twoweeksago
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(434803)); }
        }

        public string fenladex_ug_outlook_groupbymode_description_twoweeksaway
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(434920)); }
        }

        public string fenladex_ug_outlook_groupbymode_description_yesterday
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(435039)); }
        }

        /// <summary>
        /// The name ends in notfound, but the property does no search of its own. It returns text
        /// through the same ReadString and GetTranslation path as any other entry.
        /// </summary>
        public string fenladex_ug_outlook2007colorschemecollection_basecolornotfound
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(435152)); }
        }

        /// <summary>
        /// The two overlay tooltip properties that start here are a matched pair: one has
        /// isinoverlaymode and the other isnotinoverlaymode. They read literals 435284 and 435385,
        /// so choosing which one to show is left to the caller.
        /// </summary>
        public string fenladex_ug_overlaybuttonisinoverlaymodetooltip
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(435284)); }
        }

        public string fenladex_ug_overlaybuttonisnotinoverlaymodetooltip
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(435385)); }
        }

        public string fenladex_ug_ownerheaderuielementaccessibleobject_displayname
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(435492)); }
        }

        /// <summary>
        /// The time-zone-named properties that start here are plain text lookups. They do not
        /// convert times or consult system time-zone data; they only return whatever GetTranslation
        /// yields for their literal.
        /// </summary>
        public string fenladex_ug_pacific_sa_standard_time
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(435619)); }
        }

        public string fenladex_ug_pacific_standard_time
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(435698)); }
        }

        /// <summary>
        /// The double underscores in this name are part of the identifier as declared. Code that
        /// reads it must use that exact spelling, because C# property access is by exact name.
        /// </summary>
        public string fenladex_ug_pacific_standard_time__mexico_
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(435771)); }
        }

        public string fenladex_ug_pakistan_standard_time
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(435862)); }
        }

        public string fenladex_ug_paraguay_standard_time
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(435937)); }
        }

        /// <summary>
        /// The paste_error, pasteerrormessage and pasteerrormessagecaption properties are three
        /// separate lookups, 436012, 436065 and 436130. A caption and its message can be read in
        /// either order.
        /// </summary>
        public string fenladex_ug_paste_error
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(436012)); }
        }

        public string fenladex_ug_pasteerrormessage
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(436065)); }
        }

        public string fenladex_ug_pasteerrormessagecaption
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(436130)); }
        }

        public string fenladex_ug_preferred_size_of_the_cell
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(436209)); }
        }

        public string fenladex_ug_preferred_size_of_the_label
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(436292)); }
        }

        /// <summary>
        /// Each previewrowcolselection_ property resolves its own literal. The getters have no
        /// parameters, so they cannot vary the returned text by page or selection.
        /// </summary>
        public string fenladex_ug_previewrowcolselection_cancel
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(436377)); }
        }

        public string fenladex_ug_previewrowcolselection_selectedpages
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(436466)); }
        }

        /// <summary>
        /// The description and displayname properties of the same accessible object use different
        /// literals, 436569 and 436737. Changing one leaves the other as it was.
        /// </summary>
        public string fenladex_ug_previouslocationsdropdownbuttonuielementaccessibleobject_description
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(436569)); }
        }

        public string fenladex_ug_previouslocationsdropdownbuttonuielementaccessibleobject_displayname
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(436737)); }
        }

        /// <summary>
        /// Names starting with printcalendardetails return the text as GetTranslation gives it. The
        /// getter takes no arguments and inserts no values, so any placeholder filling, such as a
        /// time range, belongs to the caller.
        /// </summary>
        public string fenladex_ug_printcalendardetailsapptdescriptionrepeated
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(436905)); }
        }

        public string fenladex_ug_printcalendardetailsapptsubjectlocationcombined
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(437022)); }
        }

        public string fenladex_ug_printcalendardetailsappttimerange
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(437147)); }
        }

        public string fenladex_ug_printcalendardetailsappttimerangeallday
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(437244)); }
        }

        public string fenladex_ug_printcalendardetailscontinueddateheader
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(437353)); }
        }

        public string fenladex_ug_printcalendarinfonotesareaheader
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(437462)); }
        }

        /// <summary>
        /// Printerrorcaption and printerrormessage pair up by name and differ only in their
        /// literals, 437557 and 437622. Nothing here keeps them in step.
        /// </summary>
        public string fenladex_ug_printerrorcaption
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(437557)); }
        }

        public string fenladex_ug_printerrormessage
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(437622)); }
        }

        public string fenladex_ug_printingerror_dialog_title
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(437687)); }
        }

        public string fenladex_ug_printing_failed
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(437770)); }
        }

        public string fenladex_ug_printing_failed_header_area
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(437831)); }
        }

        /// <summary>
        /// The printmemolabel_ properties from here to the subject label are independent. Their
        /// order in the source does not set any display order; that depends on how callers read
        /// them.
        /// </summary>
        public string fenladex_ug_printmemolabel_end
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(437916)); }
        }

        public string fenladex_ug_printmemolabel_location
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(437983)); }
        }

        public string fenladex_ug_printmemolabel_recurrence
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(438060)); }
        }

        public string fenladex_ug_printmemolabel_recurrencepattern
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(438141)); }
        }

        public string fenladex_ug_printmemolabel_start
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(438236)); }
        }

        public string fenladex_ug_printmemolabel_subject
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(438307)); }
        }

        /// <summary>
        /// The printmemo_ recurrence entries, from norecurrenceinformation to recurrenceyearly,
        /// each map one name to one literal. Selecting the entry that matches a recurrence kind
        /// happens outside this getter.
        /// </summary>
        public string fenladex_ug_printmemo_norecurrenceinformation
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(438382)); }
        }

        public string fenladex_ug_printmemo_recurrencedaily
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(438479)); }
        }

        public string fenladex_ug_printmemo_recurrencemonthly
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(438560)); }
        }

        public string fenladex_ug_printmemo_recurrenceweekly
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(438645)); }
        }

        public string fenladex_ug_printmemo_recurrenceyearly
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(438728)); }
        }

        public string fenladex_ug_printnotesareaheader
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(438811)); }
        }

        /// <summary>
        /// Print preview strings begin here and run to the end of the file. They use the same
        /// pattern, with literals continuing upward from 438882.
        /// </summary>
        public string fenladex_ug_printpreview_dialogcaption
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(438882)); }
        }

        public string fenladex_ug_printpreview_document_notset
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(438965)); }
        }

        /// <summary>
        /// The scrolltip text is returned as it comes from GetTranslation. Adding a page number to
        /// it, if that is wanted, is left to the code that reads it.
        /// </summary>
        public string fenladex_ug_printpreview_page_number_scrolltip
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(439052)); }
        }

        public string fenladex_ug_printpreview_previewcontrol_notset
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(439151)); }
        }

        public string fenladex_ug_printpreview_snapshot_text
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(439250)); }
        }

        /// <summary>
        /// The toolcategory_ properties each return one category label. They are separate members,
        /// so renaming a category means editing only the literal of that one property.
        /// </summary>
        public string fenladex_ug_printpreview_toolcategory_context_menus
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(439333)); }
        }

        public string fenladex_ug_printpreview_toolcategory_file
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(439442)); }
        }

        public string fenladex_ug_printpreview_toolcategory_menus
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(439533)); }
        }

        public string fenladex_ug_printpreview_toolcategory_tools
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(439626)); }
        }

        public string fenladex_ug_printpreview_toolcategory_view
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(439719)); }
        }

        public string fenladex_ug_printpreview_toolcategory_zoom_mode
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(439810)); }
        }

        /// <summary>
        /// From here on, most tool names come in pairs: a base property and one ending in
        /// _accessibledescription. Within each pair the two use different literals; for example,
        /// closepreview reads 439911 and its description reads 440002.
        /// </summary>
        public string fenladex_ug_printpreview_tool_closepreview
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(439911)); }
        }

        public string fenladex_ug_printpreview_tool_closepreview_accessibledescription
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(440002)); }
        }

        /// <summary>
        /// The three contextmenu properties have no _accessibledescription partner in this code.
        /// Reading them works the same way as reading the paired ones.
        /// </summary>
        public string fenladex_ug_printpreview_tool_contextmenupreviewhand
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(440138)); }
        }

        public string fenladex_ug_printpreview_tool_contextmenupreviewzoom
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(440249)); }
        }

        public string fenladex_ug_printpreview_tool_contextmenuthumbnail
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(440360)); }
        }

        public string fenladex_ug_printpreview_tool_continuous
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(440467)); }
        }

        public string fenladex_ug_printpreview_tool_continuous_accessibledescription
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(440554)); }
        }

        /// <summary>
        /// Current_page returns a fixed string per lookup. The getter has no page index input, so
        /// it cannot include the page number in its result.
        /// </summary>
        public string fenladex_ug_printpreview_tool_current_page
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(440686)); }
        }

        public string fenladex_ug_printpreview_tool_current_page_accessibledescription
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(440777)); }
        }

        public string fenladex_ug_printpreview_tool_dynamic_zoom_tool
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(440913)); }
        }

        public string fenladex_ug_printpreview_tool_dynamic_zoom_tool_accessibledescription
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(441014)); }
        }

        public string fenladex_ug_printpreview_tool_enlarge_page_thumbnails
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(441160)); }
        }

        public string fenladex_ug_printpreview_tool_enlarge_page_thumbnails_accessibledescription
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(441273)); }
        }

        public string fenladex_ug_printpreview_tool_exit
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(441431)); }
        }

        public string fenladex_ug_printpreview_tool_exit_accessibledescription
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(441506)); }
        }

        public string fenladex_ug_printpreview_tool_file
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(441625)); }
        }

        public string fenladex_ug_printpreview_tool_file_accessibledescription
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(441700)); }
        }

        /// <summary>
        /// The first, previous, next and last page tools each have their own pair of literals. A
        /// reader who swaps the first_page and last_page numbers would swap both the labels and
        /// their accessible descriptions.
        /// </summary>
        public string fenladex_ug_printpreview_tool_first_page
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(441819)); }
        }

        public string fenladex_ug_printpreview_tool_first_page_accessibledescription
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(441906)); }
        }

        public string fenladex_ug_printpreview_tool_go_to
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(442038)); }
        }

        public string fenladex_ug_printpreview_tool_go_to_accessibledescription
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(442115)); }
        }

        public string fenladex_ug_printpreview_tool_hand_tool
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(442236)); }
        }

        public string fenladex_ug_printpreview_tool_hand_tool_accessibledescription
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(442321)); }
        }

        public string fenladex_ug_printpreview_tool_last_page
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(442451)); }
        }

        public string fenladex_ug_printpreview_tool_last_page_accessibledescription
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(442536)); }
        }

        /// <summary>
        /// Margin_width and page_width are distinct members whose literals, 442666 and 443765, are
        /// far apart because the file is in name order. The distance between literals has no
        /// bearing on behaviour here.
        /// </summary>
        public string fenladex_ug_printpreview_tool_margin_width
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(442666)); }
        }

        public string fenladex_ug_printpreview_tool_margin_width_accessibledescription
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(442757)); }
        }

        public string fenladex_ug_printpreview_tool_next_page
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(442893)); }
        }

        public string fenladex_ug_printpreview_tool_next_page_accessibledescription
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(442978)); }
        }

        public string fenladex_ug_printpreview_tool_next_view
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(443108)); }
        }

        public string fenladex_ug_printpreview_tool_next_view_accessibledescription
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(443193)); }
        }

        public string fenladex_ug_printpreview_tool_page_layout
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(443323)); }
        }

        public string fenladex_ug_printpreview_tool_page_layout_accessibledescription
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(443412)); }
        }

        public string fenladex_ug_printpreview_tool_page_setup
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(443546)); }
        }

        public string fenladex_ug_printpreview_tool_page_setup_accessibledescription
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(443633)); }
        }

        public string fenladex_ug_printpreview_tool_page_width
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(443765)); }
        }

        public string fenladex_ug_printpreview_tool_page_width_accessibledescription
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(443852)); }
        }

        public string fenladex_ug_printpreview_tool_previous_page
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(443984)); }
        }

        public string fenladex_ug_printpreview_tool_previous_page_accessibledescription
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(444077)); }
        }

        /// <summary>
        /// The previous_view pair reads 444215 and 444308. Like next_view, it only supplies text;
        /// this code keeps no record of which view is current.
        /// </summary>
        public string fenladex_ug_printpreview_tool_previous_view
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(444215)); }
        }

        public string fenladex_ug_printpreview_tool_previous_view_accessibledescription
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(444308)); }
        }

        public string fenladex_ug_printpreview_tool_print
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(444446)); }
        }

        public string fenladex_ug_printpreview_tool_print_accessibledescription
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(444523)); }
        }

        /// <summary>
        /// Reduce_page_thumbnails and enlarge_page_thumbnails are separate lookups. Reading one
        /// never affects what the other returns.
        /// </summary>
        public string fenladex_ug_printpreview_tool_reduce_page_thumbnails
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(444644)); }
        }

        public string fenladex_ug_printpreview_tool_reduce_page_thumbnails_accessibledescription
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(444755)); }
        }

        public string fenladex_ug_printpreview_tool_show_page_numbers
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(444911)); }
        }

        public string fenladex_ug_printpreview_tool_show_page_numbers_accessibledescription
        {
            get { return GetTranslation(Accessors.EmbeddedStringReader.ReadString(445012)); }
        }

        #endregion
    }
}
#pragma warning restore 1591
