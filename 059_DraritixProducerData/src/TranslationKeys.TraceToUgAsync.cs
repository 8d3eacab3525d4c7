/*
 * Supplies a set of named, read-only text values. Each one is looked up on demand by passing a
 * fixed integer to EmbeddedStringReader.ReadString and returning the result unchanged. The class
 * implements ITranslationKeys and keeps no state of its own: there are no fields and no caching in
 * these getters, so every read repeats the lookup. The integer arguments rise strictly from top to
 * bottom, from 309057 to 322338, and no two properties share one. The names fall into a plain
 * group followed by a ug_ group, but both groups are read the same way.
 */
using Accessors;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    public partial class TranslationKeys : ITranslationKeys
    {
        /// <summary>
        /// Every property below follows this shape: a get-only accessor with no backing field that
        /// returns ReadString for one integer literal. The literal is the only link between a
        /// property's name and its text, and the compiler cannot check that link. Renaming a
        /// property keeps its text. Editing its literal silently points it at a different entry.
        /// </summary>
        public string fenladex_trace_supertip
        {
          get
          {
            // Whatever ReadString produces reaches the caller unchanged, including null or an
            // exception it throws, because the getter has no check, fallback or try block. Reading
            // this property twice makes two calls with 309057; nothing here remembers the first
            // result.
            return EmbeddedStringReader.ReadString(309057);
          }
        }

        public string fenladex_transaction
        {
          get
          {
            // Literals climb down the file: 309057, then 309110, then 309157, and so on. Copying a
            // neighbour's number into a new or edited property would make both properties return
            // the same text with no error anywhere.
            return EmbeddedStringReader.ReadString(309110);
          }
        }

        public string fenladex_transaction_column
        {
          get
          {
            return EmbeddedStringReader.ReadString(309157);
          }
        }

        public string fenladex_transaction_created
        {
          get
          {
            return EmbeddedStringReader.ReadString(309218);
          }
        }

        public string fenladex_transaction_details
        {
          get
          {
            return EmbeddedStringReader.ReadString(309281);
          }
        }

        public string fenladex_transaction_list
        {
          get
          {
            return EmbeddedStringReader.ReadString(309344);
          }
        }

        /// <summary>
        /// This property and fenladex_transaction_numbers below read different literals, 309401 and
        /// 309462. The singular and plural texts are therefore fetched independently, and nothing
        /// here derives one from the other or chooses between them by count.
        /// </summary>
        public string fenladex_transaction_number
        {
          get
          {
            return EmbeddedStringReader.ReadString(309401);
          }
        }

        public string fenladex_transaction_numbers
        {
          get
          {
            return EmbeddedStringReader.ReadString(309462);
          }
        }

        /// <summary>
        /// Declaration order is not ordinal name order: fenladex_transactions comes before
        /// fenladex_transaction_updated even though '_' sorts before 's'. The literals follow
        /// declaration order, 309525 then 309574. Re-sorting the members by name would scramble
        /// that rising sequence without changing what any property returns.
        /// </summary>
        public string fenladex_transactions
        {
          get
          {
            return EmbeddedStringReader.ReadString(309525);
          }
        }

        public string fenladex_transaction_updated
        {
          get
          {
            return EmbeddedStringReader.ReadString(309574);
          }
        }

        /// <summary>
        /// fenladex_translatable_flag and fenladex_translatable_flags are separate entries, 309637
        /// and 309696. A caller that picks between them does so on its own.
        /// </summary>
        public string fenladex_translatable_flag
        {
          get
          {
            return EmbeddedStringReader.ReadString(309637);
          }
        }

        public string fenladex_translatable_flags
        {
          get
          {
            return EmbeddedStringReader.ReadString(309696);
          }
        }

        public string fenladex_translation
        {
          get
          {
            return EmbeddedStringReader.ReadString(309757);
          }
        }

        public string fenladex_translation_details
        {
          get
          {
            return EmbeddedStringReader.ReadString(309804);
          }
        }

        /// <summary>
        /// The getter neither trims nor joins the text. Combining it with a file name, or using it
        /// as a prefix, is up to the caller that reads 309867.
        /// </summary>
        public string fenladex_translation_file_prefix
        {
          get
          {
            return EmbeddedStringReader.ReadString(309867);
          }
        }

        public string fenladex_translation_list
        {
          get
          {
            return EmbeddedStringReader.ReadString(309938);
          }
        }

        /// <summary>
        /// fenladex_translation_part_2, _3 and _4 are three independent properties with literals
        /// 309995, 310056 and 310117. They are not built from a shared base string, so changing one
        /// part's literal leaves the other parts as they were.
        /// </summary>
        public string fenladex_translation_part_2
        {
          get
          {
            return EmbeddedStringReader.ReadString(309995);
          }
        }

        public string fenladex_translation_part_3
        {
          get
          {
            return EmbeddedStringReader.ReadString(310056);
          }
        }

        public string fenladex_translation_part_4
        {
          get
          {
            return EmbeddedStringReader.ReadString(310117);
          }
        }

        public string fenladex_translations
        {
          get
          {
            return EmbeddedStringReader.ReadString(310178);
          }
        }

        public string fenladex_trigger
        {
          get
          {
            return EmbeddedStringReader.ReadString(310227);
          }
        }

        /// <summary>
        /// The language-name properties from fenladex_tsonga to fenladex_twi each fetch one fixed
        /// entry. The getter passes no culture or language argument; 310266 is the only input it
        /// sends to ReadString.
        /// </summary>
        public string fenladex_tsonga
        {
          get
          {
            return EmbeddedStringReader.ReadString(310266);
          }
        }

        public string fenladex_tswana
        {
          get
          {
            return EmbeddedStringReader.ReadString(310303);
          }
        }

        public string fenladex_turkish
        {
          get
          {
            return EmbeddedStringReader.ReadString(310340);
          }
        }

        public string fenladex_turkmen
        {
          get
          {
            return EmbeddedStringReader.ReadString(310379);
          }
        }

        public string fenladex_twi
        {
          get
          {
            return EmbeddedStringReader.ReadString(310418);
          }
        }

        public string fenladex_txt
        {
          get
          {
            return EmbeddedStringReader.ReadString(310449);
          }
        }

        /// <summary>
        /// fenladex_txt and fenladex_txts read 310449 and 310480 respectively. Nothing connects the
        /// two beyond their names.
        /// </summary>
        public string fenladex_txts
        {
          get
          {
            return EmbeddedStringReader.ReadString(310480);
          }
        }

        /// <summary>
        /// No placeholder filling or formatting happens in the getter. If the text holds a pattern,
        /// the caller must substitute into it after reading 310513, for example with string.Format.
        /// </summary>
        public string fenladex_txt_with_file_pattern
        {
          get
          {
            return EmbeddedStringReader.ReadString(310513);
          }
        }

        public string fenladex_type
        {
          get
          {
            return EmbeddedStringReader.ReadString(310580);
          }
        }

        public string fenladex_type_code
        {
          get
          {
            return EmbeddedStringReader.ReadString(310613);
          }
        }

        /// <summary>
        /// From here on the names carry a ug_ segment. The access path is identical to the
        /// properties above, so the segment only groups names and has no effect on how the text is
        /// read.
        /// </summary>
        public string fenladex_ug_accessibleactionpush
        {
          get
          {
            return EmbeddedStringReader.ReadString(310656);
          }
        }

        /// <summary>
        /// The scroll-next default action here (310727) and fenladex_ug_accessible_name_scrollnext
        /// further down (312245) are distinct entries. A control that needs both a name and an
        /// action text has to read both properties.
        /// </summary>
        public string fenladex_ug_accessible_defaultaction_scrollnext
        {
          get
          {
            return EmbeddedStringReader.ReadString(310727);
          }
        }

        public string fenladex_ug_accessible_defaultaction_scrollprevious
        {
          get
          {
            return EmbeddedStringReader.ReadString(310828);
          }
        }

        public string fenladex_ug_accessibledesc_previewpage
        {
          get
          {
            return EmbeddedStringReader.ReadString(310937);
          }
        }

        public string fenladex_ug_accessibledescription_preview
        {
          get
          {
            return EmbeddedStringReader.ReadString(311020);
          }
        }

        public string fenladex_ug_accessibledescription_statusbar
        {
          get
          {
            return EmbeddedStringReader.ReadString(311109);
          }
        }

        public string fenladex_ug_accessibledescription_thumbnail
        {
          get
          {
            return EmbeddedStringReader.ReadString(311202);
          }
        }

        public string fenladex_ug_accessiblename_addnewboxarea
        {
          get
          {
            return EmbeddedStringReader.ReadString(311295);
          }
        }

        public string fenladex_ug_accessiblename_addrow
        {
          get
          {
            return EmbeddedStringReader.ReadString(311382);
          }
        }

        public string fenladex_ug_accessiblename_caption
        {
          get
          {
            return EmbeddedStringReader.ReadString(311455);
          }
        }

        public string fenladex_ug_accessiblename_childbands
        {
          get
          {
            return EmbeddedStringReader.ReadString(311530);
          }
        }

        public string fenladex_ug_accessiblename_columnheaders
        {
          get
          {
            return EmbeddedStringReader.ReadString(311611);
          }
        }

        public string fenladex_ug_accessiblename_dataarea
        {
          get
          {
            return EmbeddedStringReader.ReadString(311698);
          }
        }

        public string fenladex_ug_accessiblename_filterrow
        {
          get
          {
            return EmbeddedStringReader.ReadString(311775);
          }
        }

        public string fenladex_ug_accessiblename_groupbybox
        {
          get
          {
            return EmbeddedStringReader.ReadString(311854);
          }
        }

        public string fenladex_ug_accessiblename_preview
        {
          get
          {
            return EmbeddedStringReader.ReadString(311935);
          }
        }

        public string fenladex_ug_accessiblename_previewpage
        {
          get
          {
            return EmbeddedStringReader.ReadString(312010);
          }
        }

        public string fenladex_ug_accessiblename_row
        {
          get
          {
            return EmbeddedStringReader.ReadString(312093);
          }
        }

        public string fenladex_ug_accessiblename_rowcolregion
        {
          get
          {
            return EmbeddedStringReader.ReadString(312160);
          }
        }

        public string fenladex_ug_accessible_name_scrollnext
        {
          get
          {
            return EmbeddedStringReader.ReadString(312245);
          }
        }

        public string fenladex_ug_accessible_name_scrollprevious
        {
          get
          {
            return EmbeddedStringReader.ReadString(312328);
          }
        }

        public string fenladex_ug_accessiblename_statusbar
        {
          get
          {
            return EmbeddedStringReader.ReadString(312419);
          }
        }

        public string fenladex_ug_accessiblename_templateaddrow
        {
          get
          {
            return EmbeddedStringReader.ReadString(312498);
          }
        }

        public string fenladex_ug_accessiblename_thumbnail
        {
          get
          {
            return EmbeddedStringReader.ReadString(312587);
          }
        }

        /// <summary>
        /// fenladex_ug_accessible_name_week and fenladex_ug_accessible_name_weekof are read
        /// separately, as 312666 and 312737. Any date or week number a caller puts into either text
        /// is added outside the getter.
        /// </summary>
        public string fenladex_ug_accessible_name_week
        {
          get
          {
            return EmbeddedStringReader.ReadString(312666);
          }
        }

        public string fenladex_ug_accessible_name_weekof
        {
          get
          {
            return EmbeddedStringReader.ReadString(312737);
          }
        }

        /// <summary>
        /// The description and display-name properties for the same element read consecutive but
        /// distinct literals, 312812 and 312942. Swapping the two literals would exchange their
        /// texts without any compile or runtime error.
        /// </summary>
        public string fenladex_ug_actionbuttonuielementaccessibleobject_description
        {
          get
          {
            return EmbeddedStringReader.ReadString(312812);
          }
        }

        public string fenladex_ug_actionbuttonuielementaccessibleobject_displayname
        {
          get
          {
            return EmbeddedStringReader.ReadString(312942);
          }
        }

        public string fenladex_ug_activate
        {
          get
          {
            return EmbeddedStringReader.ReadString(313072);
          }
        }

        /// <summary>
        /// A long property name changes nothing about the call: the getter still passes the single
        /// literal 313119 and returns ReadString's result.
        /// </summary>
        public string fenladex_ug_activitiesdatabindingbase_p_datemembersdeserializationmode
        {
          get
          {
            return EmbeddedStringReader.ReadString(313119);
          }
        }

        public string fenladex_ug_activityscrollbuttonaccessibleobject_defaultaction
        {
          get
          {
            return EmbeddedStringReader.ReadString(313267);
          }
        }

        public string fenladex_ug_activityscrollbuttonaccessibleobject_description
        {
          get
          {
            return EmbeddedStringReader.ReadString(313399);
          }
        }

        public string fenladex_ug_activityscrollbuttonaccessibleobject_name
        {
          get
          {
            return EmbeddedStringReader.ReadString(313526);
          }
        }

        public string fenladex_ug_activityscrollbuttonuielement_tooltiptext
        {
          get
          {
            return EmbeddedStringReader.ReadString(313639);
          }
        }

        public string fenladex_ug_add
        {
          get
          {
            return EmbeddedStringReader.ReadString(313752);
          }
        }

        public string fenladex_ug_add_a_condition
        {
          get
          {
            return EmbeddedStringReader.ReadString(313789);
          }
        }

        public string fenladex_ug_additemdescription
        {
          get
          {
            return EmbeddedStringReader.ReadString(313850);
          }
        }

        public string fenladex_ug_additemdescriptiondetailed
        {
          get
          {
            return EmbeddedStringReader.ReadString(313917);
          }
        }

        public string fenladex_ug_additionalintervalstypeconverter_defaulttext
        {
          get
          {
            return EmbeddedStringReader.ReadString(314000);
          }
        }

        public string fenladex_ug_addnew_area
        {
          get
          {
            return EmbeddedStringReader.ReadString(314119);
          }
        }

        public string fenladex_ug_addnewboxdefaultprompt
        {
          get
          {
            return EmbeddedStringReader.ReadString(314172);
          }
        }

        public string fenladex_ug_addrangedescription
        {
          get
          {
            return EmbeddedStringReader.ReadString(314247);
          }
        }

        public string fenladex_ug_addrangedescriptiondetailed
        {
          get
          {
            return EmbeddedStringReader.ReadString(314316);
          }
        }

        public string fenladex_ug_add_row
        {
          get
          {
            return EmbeddedStringReader.ReadString(314401);
          }
        }

        public string fenladex_ug_add_via_ultragrid_designer
        {
          get
          {
            return EmbeddedStringReader.ReadString(314446);
          }
        }

        /// <summary>
        /// The time-zone display names from here onward are plain strings. The getters do not
        /// consult TimeZoneInfo or any clock, so the returned text has no link to the machine's
        /// time-zone settings.
        /// </summary>
        public string fenladex_ug_afghanistan_standard_time
        {
          get
          {
            return EmbeddedStringReader.ReadString(314529);
          }
        }

        public string fenladex_ug_alaskan_standard_time
        {
          get
          {
            return EmbeddedStringReader.ReadString(314610);
          }
        }

        public string fenladex_ug_all
        {
          get
          {
            return EmbeddedStringReader.ReadString(314683);
          }
        }

        public string fenladex_ug_alldayeventareadayuielementaccessibleobject_displayname
        {
          get
          {
            return EmbeddedStringReader.ReadString(314720);
          }
        }

        public string fenladex_ug_alldayeventareascrollbutton_tooltip_text
        {
          get
          {
            return EmbeddedStringReader.ReadString(314862);
          }
        }

        public string fenladex_ug_alldayeventuielementaccessibleobject_appointment_displayname
        {
          get
          {
            return EmbeddedStringReader.ReadString(314973);
          }
        }

        public string fenladex_ug_alldayeventuielementaccessibleobject_holiday_displayname
        {
          get
          {
            return EmbeddedStringReader.ReadString(315125);
          }
        }

        public string fenladex_ug_allnodesdelete
        {
          get
          {
            return EmbeddedStringReader.ReadString(315269);
          }
        }

        public string fenladex_ug_allrowsfilteredout
        {
          get
          {
            return EmbeddedStringReader.ReadString(315328);
          }
        }

        public string fenladex_ug_and
        {
          get
          {
            return EmbeddedStringReader.ReadString(315395);
          }
        }

        /// <summary>
        /// fenladex_ug_and (315395) and fenladex_ug_and_conditions (315432) are separate lookups.
        /// Building a combined phrase from them is the caller's job.
        /// </summary>
        public string fenladex_ug_and_conditions
        {
          get
          {
            return EmbeddedStringReader.ReadString(315432);
          }
        }

        public string fenladex_ug_any
        {
          get
          {
            return EmbeddedStringReader.ReadString(315491);
          }
        }

        public string fenladex_ug_appearance_applied_to_cells_of_empty_rows
        {
          get
          {
            return EmbeddedStringReader.ReadString(315528);
          }
        }

        public string fenladex_ug_appearance_applied_to_empty_rows
        {
          get
          {
            return EmbeddedStringReader.ReadString(315641);
          }
        }

        public string fenladex_ug_appearance_applied_to_row_selectors_of_empty_rows
        {
          get
          {
            return EmbeddedStringReader.ReadString(315736);
          }
        }

        /// <summary>
        /// The appearance descriptions in this run are fetched one literal each, from 315528 up to
        /// 317037, however long the property names grow.
        /// </summary>
        public string fenladex_ug_appearance_applied_to_the_cells_of_the_row_thats_currently_being_hot_tracked
        {
          get
          {
            return EmbeddedStringReader.ReadString(315866);
          }
        }

        public string fenladex_ug_appearance_applied_to_the_cell_thats_currently_being_hot_tracked
        {
          get
          {
            return EmbeddedStringReader.ReadString(316050);
          }
        }

        public string fenladex_ug_appearance_applied_to_the_header_thats_currently_being_hot_tracked
        {
          get
          {
            return EmbeddedStringReader.ReadString(316210);
          }
        }

        public string fenladex_ug_appearance_applied_to_the_read_only_cells
        {
          get
          {
            return EmbeddedStringReader.ReadString(316374);
          }
        }

        public string fenladex_ug_appearance_applied_to_the_row_selector_of_the_row_thats_currently_being_hot_tracked
        {
          get
          {
            return EmbeddedStringReader.ReadString(316487);
          }
        }

        public string fenladex_ug_appearance_applied_to_the_row_thats_currently_being_hot_tracked
        {
          get
          {
            return EmbeddedStringReader.ReadString(316685);
          }
        }

        public string fenladex_ug_appearanceeditor_fontname_default
        {
          get
          {
            return EmbeddedStringReader.ReadString(316843);
          }
        }

        /// <summary>
        /// This value is a string like every other property here. A caller that needs a numeric
        /// font size must parse the text returned for 316940 and handle the case where the text is
        /// not a number.
        /// </summary>
        public string fenladex_ug_appearanceeditor_fontsize_default
        {
          get
          {
            return EmbeddedStringReader.ReadString(316940);
          }
        }

        public string fenladex_ug_appearance_for_the_square_area_at_the_lower_right_corner_where_a_vertical_and_horizontal_scrollbar_meet
        {
          get
          {
            return EmbeddedStringReader.ReadString(317037);
          }
        }

        public string fenladex_ug_appointmentaccessibleobject_defaultaction
        {
          get
          {
            return EmbeddedStringReader.ReadString(317275);
          }
        }

        public string fenladex_ug_appointmentdialogactionfiledialogdefaultext
        {
          get
          {
            return EmbeddedStringReader.ReadString(317388);
          }
        }

        /// <summary>
        /// A caller that hands this text to a file dialog as its filter gets the raw value from
        /// 317505; nothing here checks that it uses filter syntax.
        /// </summary>
        public string fenladex_ug_appointmentdialogactionfiledialogfilter
        {
          get
          {
            return EmbeddedStringReader.ReadString(317505);
          }
        }

        public string fenladex_ug_appointmentdialogactionfiledialogtitle
        {
          get
          {
            return EmbeddedStringReader.ReadString(317614);
          }
        }

        public string fenladex_ug_appointmentdialog_barcolorreset
        {
          get
          {
            return EmbeddedStringReader.ReadString(317721);
          }
        }

        public string fenladex_ug_appointmentdialogbeforedeletechangeditem
        {
          get
          {
            return EmbeddedStringReader.ReadString(317814);
          }
        }

        public string fenladex_ug_appointmentdialogcontentshavechanged
        {
          get
          {
            return EmbeddedStringReader.ReadString(317925);
          }
        }

        public string fenladex_ug_appointmentdialogendtimebeforestarttimeerror
        {
          get
          {
            return EmbeddedStringReader.ReadString(318028);
          }
        }

        public string fenladex_ug_appointmentdialoginvalidtimeerror
        {
          get
          {
            return EmbeddedStringReader.ReadString(318147);
          }
        }

        public string fenladex_ug_appointmentdialogmessagetitle
        {
          get
          {
            return EmbeddedStringReader.ReadString(318244);
          }
        }

        public string fenladex_ug_appointmentdialogrecurrencedescriptionvisible
        {
          get
          {
            return EmbeddedStringReader.ReadString(318333);
          }
        }

        public string fenladex_ug_appointmentdialogremindertimeinvalid
        {
          get
          {
            return EmbeddedStringReader.ReadString(318454);
          }
        }

        public string fenladex_ug_appointmentdialogremindertimepasterror
        {
          get
          {
            return EmbeddedStringReader.ReadString(318557);
          }
        }

        public string fenladex_ug_appointmentdialogsavechangesprompt
        {
          get
          {
            return EmbeddedStringReader.ReadString(318664);
          }
        }

        /// <summary>
        /// The dialog titles come in four variants for all-day events and four for appointments:
        /// plain, locked, untitled, and untitled locked. Each variant has its own literal, from
        /// 318763 to 319526, and choosing the right variant is left to the caller.
        /// </summary>
        public string fenladex_ug_appointmentdialogtitlealldayevent
        {
          get
          {
            return EmbeddedStringReader.ReadString(318763);
          }
        }

        public string fenladex_ug_appointmentdialogtitlealldayeventlocked
        {
          get
          {
            return EmbeddedStringReader.ReadString(318860);
          }
        }

        public string fenladex_ug_appointmentdialogtitlealldayeventuntitled
        {
          get
          {
            return EmbeddedStringReader.ReadString(318969);
          }
        }

        public string fenladex_ug_appointmentdialogtitlealldayeventuntitledlocked
        {
          get
          {
            return EmbeddedStringReader.ReadString(319082);
          }
        }

        public string fenladex_ug_appointmentdialogtitleappointment
        {
          get
          {
            return EmbeddedStringReader.ReadString(319207);
          }
        }

        public string fenladex_ug_appointmentdialogtitleappointmentlocked
        {
          get
          {
            return EmbeddedStringReader.ReadString(319304);
          }
        }

        public string fenladex_ug_appointmentdialogtitleappointmentuntitled
        {
          get
          {
            return EmbeddedStringReader.ReadString(319413);
          }
        }

        public string fenladex_ug_appointmentdialogtitleappointmentuntitledlocked
        {
          get
          {
            return EmbeddedStringReader.ReadString(319526);
          }
        }

        /// <summary>
        /// Although the name mentions a size, the property returns text from 319651, and any
        /// conversion to a size is done by the caller.
        /// </summary>
        public string fenladex_ug_appointmentdialogtoolbarbuttonsize
        {
          get
          {
            return EmbeddedStringReader.ReadString(319651);
          }
        }

        public string fenladex_ug_appointmentdialog_validateappointment_message_invalidtime
        {
          get
          {
            return EmbeddedStringReader.ReadString(319750);
          }
        }

        public string fenladex_ug_appointmentdialog_validateappointment_message_logicaldayduration
        {
          get
          {
            return EmbeddedStringReader.ReadString(319896);
          }
        }

        public string fenladex_ug_appointmentdialog_validateappointment_message_logicaldayoffset
        {
          get
          {
            return EmbeddedStringReader.ReadString(320056);
          }
        }

        public string fenladex_ug_appointmentdialog_validateappointment_title
        {
          get
          {
            return EmbeddedStringReader.ReadString(320212);
          }
        }

        public string fenladex_ug_appointmentdialogwarningadjacentappointment
        {
          get
          {
            return EmbeddedStringReader.ReadString(320329);
          }
        }

        /// <summary>
        /// The multiple, single and unknown recurrence warnings read 320446, 320580 and 320710. The
        /// three texts are independent, and the case is selected outside these getters.
        /// </summary>
        public string fenladex_ug_appointmentdialogwarningadjacentrecurrence_multiple
        {
          get
          {
            return EmbeddedStringReader.ReadString(320446);
          }
        }

        public string fenladex_ug_appointmentdialogwarningadjacentrecurrence_single
        {
          get
          {
            return EmbeddedStringReader.ReadString(320580);
          }
        }

        public string fenladex_ug_appointmentdialogwarningadjacentrecurrence_unknown
        {
          get
          {
            return EmbeddedStringReader.ReadString(320710);
          }
        }

        public string fenladex_ug_appointmentdialogwarningalloccurrencesinpast
        {
          get
          {
            return EmbeddedStringReader.ReadString(320842);
          }
        }

        public string fenladex_ug_appointmentdialogwarningconflict
        {
          get
          {
            return EmbeddedStringReader.ReadString(320961);
          }
        }

        public string fenladex_ug_appointmentdialogwarningconflictingrecurrence_multiple
        {
          get
          {
            return EmbeddedStringReader.ReadString(321056);
          }
        }

        public string fenladex_ug_appointmentdialogwarningconflictingrecurrence_single
        {
          get
          {
            return EmbeddedStringReader.ReadString(321196);
          }
        }

        public string fenladex_ug_appointmentdialogwarningconflictingrecurrence_unknown
        {
          get
          {
            return EmbeddedStringReader.ReadString(321332);
          }
        }

        public string fenladex_ug_appointmentdialogwarningpastappointment
        {
          get
          {
            return EmbeddedStringReader.ReadString(321470);
          }
        }

        public string fenladex_ug_appointmentuielementaccessibleobject_displayname
        {
          get
          {
            return EmbeddedStringReader.ReadString(321579);
          }
        }

        /// <summary>
        /// fenladex_ug_april does not use DateTimeFormatInfo or the current culture's month names.
        /// It returns whatever ReadString gives for 321706.
        /// </summary>
        public string fenladex_ug_april
        {
          get
          {
            return EmbeddedStringReader.ReadString(321706);
          }
        }

        /// <summary>
        /// fenladex_ug_arabian_standard_time, fenladex_ug_arabic_standard_time and
        /// fenladex_ug_arab_standard_time have near-identical names but distinct literals: 321747,
        /// 321820 and 321891. A mix-up between these names or numbers would quietly show the wrong
        /// zone name.
        /// </summary>
        public string fenladex_ug_arabian_standard_time
        {
          get
          {
            return EmbeddedStringReader.ReadString(321747);
          }
        }

        public string fenladex_ug_arabic_standard_time
        {
          get
          {
            return EmbeddedStringReader.ReadString(321820);
          }
        }

        public string fenladex_ug_arab_standard_time
        {
          get
          {
            return EmbeddedStringReader.ReadString(321891);
          }
        }

        public string fenladex_ug_argentina_standard_time
        {
          get
          {
            return EmbeddedStringReader.ReadString(321958);
          }
        }

        public string fenladex_ug_async_export_status_cancel_button
        {
          get
          {
            return EmbeddedStringReader.ReadString(322035);
          }
        }

        /// <summary>
        /// The plural and singular completion texts are separate entries, 322132 and 322233.
        /// Nothing here looks at an item count to choose between them.
        /// </summary>
        public string fenladex_ug_async_export_status_complete_plural
        {
          get
          {
            return EmbeddedStringReader.ReadString(322132);
          }
        }

        public string fenladex_ug_async_export_status_complete_singular
        {
          get
          {
            return EmbeddedStringReader.ReadString(322233);
          }
        }

        /// <summary>
        /// This is the last and highest literal, 322338. A property added after it keeps the file's
        /// rising order only if it is given a larger number, and its text depends entirely on that
        /// number being the intended entry.
        /// </summary>
        public string fenladex_ug_async_export_status_inprogress_plural
        {
          get
          {
            return EmbeddedStringReader.ReadString(322338);
          }
        }
    }
}
