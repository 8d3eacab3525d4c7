/*
 * Exposes read-only text properties on Translations, each of which fetches its value on every
 * read. A getter passes one fixed integer literal to EmbeddedStringReader.ReadString, hands the
 * resulting string to GetTranslation, and returns whatever that call gives back. No property keeps
 * a field, so these members share no state and need no call order. The literal is the only thing
 * that differs from one getter to the next. The declarations are ordered by name with underscores
 * disregarded, and the literals rise in that same order from 472271 to 484452.
 */
using Accessors;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Translations of the text and messages of the provider.
    /// </summary>
    public partial class Translations : Draritix.Data.TranslationsBase
    {
        /// <summary>
        /// Reading this property calls ReadString with 472271 and passes the result to
        /// GetTranslation. It returns that value unchanged, so any handling of null or empty text
        /// happens inside those two calls and not in this getter.
        /// </summary>
        public string fenladex_ug_reminderdismissall_accessibledescription
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(472271)); }
        }

        public string fenladex_ug_reminderduein
        {
            // For example, a read of fenladex_ug_reminderduein runs ReadString(472382) and then
            // GetTranslation on that string. Nothing is cached, so two reads make both calls
            // twice.
            get { return GetTranslation(EmbeddedStringReader.ReadString(472382)); }
        }

        /// <summary>
        /// fenladex_ug_reminderopenitem and its _accessibledescription companion read separate
        /// literals, 472439 and 472502. Changing the text behind one leaves the other untouched,
        /// and the same holds for fenladex_ug_remindersnooze and its companion below.
        /// </summary>
        public string fenladex_ug_reminderopenitem
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(472439)); }
        }

        public string fenladex_ug_reminderopenitem_accessibledescription
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(472502)); }
        }

        public string fenladex_ug_remindersnooze
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(472609)); }
        }

        public string fenladex_ug_remindersnooze_accessibledescription
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(472668)); }
        }

        /// <summary>
        /// This name sorts before the day, hour, minute, month and week snooze-time names because
        /// "before" precedes "day" when underscores are ignored. Its literal, 472771, continues the
        /// ascending run.
        /// </summary>
        public string fenladex_ug_remindersnoozetimebeforeappointmentindicator
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(472771)); }
        }

        /// <summary>
        /// The fenladex_ug_remindersnoozetime properties that follow form five sets, one each for
        /// day, hour, minute, month and week. Each set has singular and plural after-start and
        /// before-start variants plus a unit property, 25 properties in all. Nothing in this class
        /// chooses among them; the reading code picks the property, and each property returns only
        /// its own text.
        /// </summary>
        public string fenladex_ug_remindersnoozetimedayafterstart
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(472890)); }
        }

        public string fenladex_ug_remindersnoozetimedaybeforestart
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(472983)); }
        }

        public string fenladex_ug_remindersnoozetimedaysafterstart
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(473078)); }
        }

        public string fenladex_ug_remindersnoozetimedaysbeforestart
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(473173)); }
        }

        public string fenladex_ug_remindersnoozetimedayunit
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(473270)); }
        }

        public string fenladex_ug_remindersnoozetimehourafterstart
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(473351)); }
        }

        public string fenladex_ug_remindersnoozetimehourbeforestart
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(473446)); }
        }

        public string fenladex_ug_remindersnoozetimehoursafterstart
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(473543)); }
        }

        public string fenladex_ug_remindersnoozetimehoursbeforestart
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(473640)); }
        }

        public string fenladex_ug_remindersnoozetimehourunit
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(473739)); }
        }

        public string fenladex_ug_remindersnoozetimeminuteafterstart
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(473822)); }
        }

        public string fenladex_ug_remindersnoozetimeminutebeforestart
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(473921)); }
        }

        public string fenladex_ug_remindersnoozetimeminutesafterstart
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(474022)); }
        }

        public string fenladex_ug_remindersnoozetimeminutesbeforestart
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(474123)); }
        }

        public string fenladex_ug_remindersnoozetimeminuteunit
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(474226)); }
        }

        public string fenladex_ug_remindersnoozetimemonthafterstart
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(474313)); }
        }

        public string fenladex_ug_remindersnoozetimemonthbeforestart
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(474410)); }
        }

        public string fenladex_ug_remindersnoozetimemonthsafterstart
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(474509)); }
        }

        public string fenladex_ug_remindersnoozetimemonthsbeforestart
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(474608)); }
        }

        public string fenladex_ug_remindersnoozetimemonthunit
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(474709)); }
        }

        public string fenladex_ug_remindersnoozetimeweekafterstart
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(474794)); }
        }

        public string fenladex_ug_remindersnoozetimeweekbeforestart
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(474889)); }
        }

        public string fenladex_ug_remindersnoozetimeweeksafterstart
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(474986)); }
        }

        public string fenladex_ug_remindersnoozetimeweeksbeforestart
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(475083)); }
        }

        public string fenladex_ug_remindersnoozetimeweekunit
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(475182)); }
        }

        /// <summary>
        /// This property comes after the snooze-time names because "remindertostringprefix" sorts
        /// after "remindersnooze…" once the underscores are dropped.
        /// </summary>
        public string fenladex_ug_reminder_tostring_prefix
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(475265)); }
        }

        /// <summary>
        /// Like every property here, fenladex_ug_remove has a getter and no setter, so its text can
        /// be read but never assigned through the property.
        /// </summary>
        public string fenladex_ug_remove
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(475344)); }
        }

        /// <summary>
        /// The remove item, remove range and replace item descriptions each have a detailed twin.
        /// Each pair reads two different literals, so the plain and detailed forms come from two
        /// independent lookups.
        /// </summary>
        public string fenladex_ug_removeitemdescription
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(475387)); }
        }

        public string fenladex_ug_removeitemdescriptiondetailed
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(475460)); }
        }

        public string fenladex_ug_removerangedescription
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(475549)); }
        }

        public string fenladex_ug_removerangedescriptiondetailed
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(475624)); }
        }

        public string fenladex_ug_replaceitemdescription
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(475715)); }
        }

        public string fenladex_ug_replaceitemdescriptiondetailed
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(475790)); }
        }

        public string fenladex_ug_reset
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(475881)); }
        }

        /// <summary>
        /// These two properties only return text. The getter neither throws nor displays anything,
        /// so raising an exception or showing a message box with this text is left to the code that
        /// reads it.
        /// </summary>
        public string fenladex_ug_resourceparseerror_messageboxtext
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(475922)); }
        }

        public string fenladex_ug_resourcescollection_exception_parsefailed
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(476019)); }
        }

        /// <summary>
        /// These long names are ordinary public identifiers. Renaming one changes the public
        /// surface of the class and breaks every reference made by the old name.
        /// </summary>
        public string fenladex_ug_returns_an_enum_indicating_whether_this_rowlayoutcolumninfo_is_associated_with_a_group_or_a_column
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(476132)); }
        }

        public string fenladex_ug_returns_or_sets_a_value_that_determines_the_border_style_of_template_add_rows
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(476360)); }
        }

        /// <summary>
        /// Name length has no effect on the lookup. The getter still makes one ReadString call with
        /// its own literal, here 476546, followed by one GetTranslation call.
        /// </summary>
        public string fenladex_ug_returns_or_sets_a_value_that_determines_which_part_of_the_grids_interface_may_be_used_to_resize_columns
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(476546)); }
        }

        public string fenladex_ug_returns_the_associated_column
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(476784)); }
        }

        public string fenladex_ug_returns_the_associated_column_or_group
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(476873)); }
        }

        public string fenladex_ug_returns_the_associated_group_or_null_if_this_rowlayoutcolumninfo_is_associated_with_a_column
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(476980)); }
        }

        public string fenladex_ug_returns_the_parent_group
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(477196)); }
        }

        /// <summary>
        /// The names ending in standard_time are not grouped together, because declaration order
        /// follows the full names alone. Row-filter names sort between this one and
        /// fenladex_ug_russian_standard_time.
        /// </summary>
        public string fenladex_ug_romance_standard_time
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(477275)); }
        }

        /// <summary>
        /// The six rowfilterdialog properties are three item texts and three column caption texts
        /// by name. Each getter is independent, so their order here does not affect how they are
        /// read.
        /// </summary>
        public string fenladex_ug_rowfilterdialogblanksitem
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(477348)); }
        }

        public string fenladex_ug_rowfilterdialogdbnullitem
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(477429)); }
        }

        public string fenladex_ug_rowfilterdialogemptytextitem
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(477510)); }
        }

        public string fenladex_ug_rowfilterdialogfiltercolumncaptiontext
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(477597)); }
        }

        public string fenladex_ug_rowfilterdialogoperandcolumncaptiontext
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(477704)); }
        }

        public string fenladex_ug_rowfilterdialogoperatorcolumncaptiontext
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(477813)); }
        }

        /// <summary>
        /// The rowfilterdropdown names without _operator_ and those with it both include equals,
        /// greaterthan, greaterthanorequalto, lessthan, lessthanorequalto, like, match and
        /// notequals. The two sets read different literals, for example 478173 and 479774 for the
        /// two equals properties, so editing one leaves its namesake unchanged.
        /// </summary>
        public string fenladex_ug_rowfilterdropdownallitem
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(477924)); }
        }

        public string fenladex_ug_rowfilterdropdownblanksitem
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(478003)); }
        }

        public string fenladex_ug_rowfilterdropdowncustomitem
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(478088)); }
        }

        public string fenladex_ug_rowfilterdropdownequals
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(478173)); }
        }

        /// <summary>
        /// The errorsitem property pairs by name with nonerrorsitem, as blanksitem does with
        /// nonblanksitem. Each of the four reads its own literal.
        /// </summary>
        public string fenladex_ug_rowfilterdropdownerrorsitem
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(478250)); }
        }

        public string fenladex_ug_rowfilterdropdowngreaterthan
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(478335)); }
        }

        public string fenladex_ug_rowfilterdropdowngreaterthanorequalto
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(478422)); }
        }

        public string fenladex_ug_rowfilterdropdownlessthan
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(478527)); }
        }

        public string fenladex_ug_rowfilterdropdownlessthanorequalto
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(478608)); }
        }

        public string fenladex_ug_rowfilterdropdownlike
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(478707)); }
        }

        public string fenladex_ug_rowfilterdropdownmatch
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(478780)); }
        }

        public string fenladex_ug_rowfilterdropdownnonblanksitem
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(478855)); }
        }

        public string fenladex_ug_rowfilterdropdownnonerrorsitem
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(478946)); }
        }

        public string fenladex_ug_rowfilterdropdownnotequals
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(479037)); }
        }

        /// <summary>
        /// The _operator_ set adds contains, doesnotcontain, doesnotendwith, doesnotmatch,
        /// doesnotstartwith, endswith, notlike and startswith to the shared comparisons, sixteen
        /// properties in all, from 479120 to 480713.
        /// </summary>
        public string fenladex_ug_rowfilterdropdown_operator_contains
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(479120)); }
        }

        public string fenladex_ug_rowfilterdropdown_operator_doesnotcontain
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(479221)); }
        }

        public string fenladex_ug_rowfilterdropdown_operator_doesnotendwith
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(479334)); }
        }

        public string fenladex_ug_rowfilterdropdown_operator_doesnotmatch
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(479447)); }
        }

        public string fenladex_ug_rowfilterdropdown_operator_doesnotstartwith
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(479556)); }
        }

        public string fenladex_ug_rowfilterdropdown_operator_endswith
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(479673)); }
        }

        public string fenladex_ug_rowfilterdropdown_operator_equals
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(479774)); }
        }

        public string fenladex_ug_rowfilterdropdown_operator_greaterthan
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(479871)); }
        }

        public string fenladex_ug_rowfilterdropdown_operator_greaterthanorequalto
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(479978)); }
        }

        public string fenladex_ug_rowfilterdropdown_operator_lessthan
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(480103)); }
        }

        public string fenladex_ug_rowfilterdropdown_operator_lessthanorequalto
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(480204)); }
        }

        public string fenladex_ug_rowfilterdropdown_operator_like
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(480323)); }
        }

        public string fenladex_ug_rowfilterdropdown_operator_match
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(480416)); }
        }

        public string fenladex_ug_rowfilterdropdown_operator_notequals
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(480511)); }
        }

        public string fenladex_ug_rowfilterdropdown_operator_notlike
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(480614)); }
        }

        public string fenladex_ug_rowfilterdropdown_operator_startswith
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(480713)); }
        }

        /// <summary>
        /// The and and or properties read 480818 and 480905. As with every getter here, the result
        /// is whatever GetTranslation returns for that lookup, and this class adds no fallback.
        /// </summary>
        public string fenladex_ug_rowfilterlogicaloperator_and
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(480818)); }
        }

        public string fenladex_ug_rowfilterlogicaloperator_or
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(480905)); }
        }

        public string fenladex_ug_rowfilterpatterncaption
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(480990)); }
        }

        /// <summary>
        /// Pattern texts have caption, error and exception properties, and regex texts have error,
        /// errorcaption and exception properties. Each of the six reads its own literal.
        /// </summary>
        public string fenladex_ug_rowfilterpatternerror
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(481067)); }
        }

        public string fenladex_ug_rowfilterpatternexception
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(481140)); }
        }

        public string fenladex_ug_rowfilterregexerror
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(481221)); }
        }

        public string fenladex_ug_rowfilterregexerrorcaption
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(481290)); }
        }

        public string fenladex_ug_rowfilterregexexception
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(481373)); }
        }

        /// <summary>
        /// This property sits far from fenladex_ug_romance_standard_time only because the rowfilter
        /// names sort between the two.
        /// </summary>
        public string fenladex_ug_russian_standard_time
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(481450)); }
        }

        public string fenladex_ug_sa_eastern_standard_time
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(481523)); }
        }

        /// <summary>
        /// The samoa name falls between the sa_eastern and sa_pacific names because underscores are
        /// disregarded: saeastern, samoa, sapacific, sawestern.
        /// </summary>
        public string fenladex_ug_samoa_standard_time
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(481602)); }
        }

        public string fenladex_ug_sa_pacific_standard_time
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(481671)); }
        }

        public string fenladex_ug_sa_western_standard_time
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(481750)); }
        }

        public string fenladex_ug_scrolling_region
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(481829)); }
        }

        public string fenladex_ug_se_asia_standard_time
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(481892)); }
        }

        /// <summary>
        /// The two select_a_ names and select_summaries are split apart because, with underscores
        /// dropped, selectacatalog and selectacube sort before the selected names and
        /// selectsummaries sorts after them.
        /// </summary>
        public string fenladex_ug_select_a_catalog
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(481965)); }
        }

        public string fenladex_ug_select_a_cube
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(482028)); }
        }

        /// <summary>
        /// The caption and text for the default deleting message are separate properties with
        /// literals 482085 and 482239, so either can change without touching the other.
        /// </summary>
        public string fenladex_ug_selectedappointmentsdeletingeventargs_default_message_caption
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(482085)); }
        }

        public string fenladex_ug_selectedappointmentsdeletingeventargs_default_message_text
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(482239)); }
        }

        /// <summary>
        /// Like the error texts above, this is returned as plain text. Nothing in the getter checks
        /// whether any collection is actually empty.
        /// </summary>
        public string fenladex_ug_selecteddayrangecollectionempty
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(482387)); }
        }

        public string fenladex_ug_select_summaries
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(482480)); }
        }

        public string fenladex_ug_select_which_summary_information_to_display_for_the_column
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(482543)); }
        }

        public string fenladex_ug_selnodeedit
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(482691)); }
        }

        public string fenladex_ug_selnodelabel
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(482744)); }
        }

        /// <summary>
        /// This is the only month-name property here. Its position comes from the name ordering,
        /// not from calendar order.
        /// </summary>
        public string fenladex_ug_september
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(482799)); }
        }

        /// <summary>
        /// Like the other error-named properties, this getter only returns text. It performs no
        /// serialization and reports no failure itself.
        /// </summary>
        public string fenladex_ug_serializationerror
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(482848)); }
        }

        public string fenladex_ug_set_this_property_to_false_to_hide_the_summary_footer_captions
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(482915)); }
        }

        public string fenladex_ug_show_description
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(483071)); }
        }

        public string fenladex_ug_show_toolbar
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(483134)); }
        }

        /// <summary>
        /// The six sign_ properties read literals distinct from the rowfilterdropdown comparisons.
        /// fenladex_ug_smaller_than and fenladex_ug_smaller_than_or_equals add two more separate
        /// texts.
        /// </summary>
        public string fenladex_ug_sign_equals
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(483189)); }
        }

        public string fenladex_ug_sign_greater_than
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(483242)); }
        }

        public string fenladex_ug_sign_greater_than_or_equal_to
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(483307)); }
        }

        public string fenladex_ug_sign_less_than
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(483396)); }
        }

        public string fenladex_ug_sign_less_than_or_equal_to
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(483455)); }
        }

        public string fenladex_ug_sign_not_equals
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(483538)); }
        }

        /// <summary>
        /// The singapore name sorts after the sign_ names because "sin" follows "sig".
        /// </summary>
        public string fenladex_ug_singapore_standard_time
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(483599)); }
        }

        public string fenladex_ug_smaller_than
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(483676)); }
        }

        public string fenladex_ug_smaller_than_or_equals
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(483731)); }
        }

        public string fenladex_ug_sort
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(483806)); }
        }

        /// <summary>
        /// There are eight soundeditor properties, all ending in _text. The ordering puts the two
        /// chk names first, then five cmd names, then grpfileorurl.
        /// </summary>
        public string fenladex_ug_soundeditor_chkusefileorurl_text
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(483845)); }
        }

        public string fenladex_ug_soundeditor_chkusesystemsound_text
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(483940)); }
        }

        public string fenladex_ug_soundeditor_cmdbrowse_text
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(484039)); }
        }

        public string fenladex_ug_soundeditor_cmdcancel_text
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(484122)); }
        }

        /// <summary>
        /// fenladex_ug_soundeditor_cmdok_text sorts between cmdcancel and cmdplay, and its literal,
        /// 484205, lies between theirs.
        /// </summary>
        public string fenladex_ug_soundeditor_cmdok_text
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(484205)); }
        }

        public string fenladex_ug_soundeditor_cmdplay_text
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(484280)); }
        }

        public string fenladex_ug_soundeditor_cmdremovesound_text
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(484359)); }
        }

        /// <summary>
        /// This last property carries the highest literal, 484452, and closes the ascending run
        /// that starts at 472271.
        /// </summary>
        public string fenladex_ug_soundeditor_grpfileorurl_text
        {
            get { return GetTranslation(EmbeddedStringReader.ReadString(484452)); }
        }

    }
}
