/*
 * Supplies read-only localized strings as instance properties of the partial Translations class,
 * which derives from Draritix.Data.TranslationsBase. Every getter follows the same two-step path:
 * it passes a fixed integer to Accessors.EmbeddedStringReader.ReadString and hands the string that
 * call returns to GetTranslation, returning that result unchanged. The getters keep no fields and
 * cache nothing, so each read repeats both calls, and the properties can be read in any order with
 * no setup in this code. The integer arguments rise strictly in declaration order, from 314862 for
 * the first property to 329397 for the last.
 */
namespace Draritix.Producer.Data {
    /// <summary>
    ///A strongly-typed resource class, for looking up localized strings, etc.
    /// </summary>
    /// <exclude/>
    public partial class Translations: Draritix.Data.TranslationsBase {
        /// <exclude/>
        public string fenladex_ug_alldayeventareascrollbutton_tooltip_text {
            get {
                // Traced for this property: ReadString(314862) is evaluated first, the string it
                // returns becomes the only argument to GetTranslation, and GetTranslation's return
                // value goes back to the caller without change.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(314862));
            }
        }

        /// <exclude/>
        public string fenladex_ug_alldayeventuielementaccessibleobject_appointment_displayname {
            get {
                // Nothing checks for null or empty text between the two calls or on the result, so
                // whatever ReadString yields is passed on, and whatever GetTranslation yields,
                // null included, is what a reader of this property receives.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(314973));
            }
        }

        /// <exclude/>
        public string fenladex_ug_alldayeventuielementaccessibleobject_holiday_displayname {
            get {
                // Neither call sits in a try/catch, so an exception from ReadString(315125) or
                // from GetTranslation surfaces at the property read; if ReadString throws,
                // GetTranslation is never called.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(315125));
            }
        }

        /// <exclude/>
        public string fenladex_ug_allnodesdelete {
            get {
                // The argument 315269 is a literal, so the key this getter reads never depends on
                // input; any difference between two reads can only come from what ReadString or
                // GetTranslation return.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(315269));
            }
        }

        /// <exclude/>
        public string fenladex_ug_allrowsfilteredout {
            get {
                // Being an instance property, it needs a Translations object, and GetTranslation
                // runs on that same object, so two instances can answer differently only if
                // GetTranslation depends on instance state.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(315328));
            }
        }

        /// <exclude/>
        public string fenladex_ug_and {
            get {
                // Despite the very short name, the body is the same two-call chain as the rest;
                // the name plays no part in the lookup, which depends only on 315395.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(315395));
            }
        }

        /// <exclude/>
        public string fenladex_ug_and_conditions {
            get {
                // Separate from fenladex_ug_and above: its own literal, 315432, gives an
                // independent lookup, so a shared name prefix implies no shared key or value.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(315432));
            }
        }

        /// <exclude/>
        public string fenladex_ug_any {
            get {
                // Renaming this property would leave its lookup untouched, because only the
                // literal 315491 feeds ReadString; callers referring to the old name would break,
                // not the text.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(315491));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appearance_applied_to_cells_of_empty_rows {
            get {
                // Opens a run of appearance-prefixed properties whose arguments climb from 315528
                // here to 317037 at the scrollbar-corner entry, in the same order as the
                // declarations.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(315528));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appearance_applied_to_empty_rows {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(315641));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appearance_applied_to_row_selectors_of_empty_rows {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(315736));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appearance_applied_to_the_cells_of_the_row_thats_currently_being_hot_tracked {
            get {
                // The length of this name has no bearing on the result; the key is fixed by
                // ReadString(315866) alone, and the name only decides how callers refer to it.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(315866));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appearance_applied_to_the_cell_thats_currently_being_hot_tracked {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(316050));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appearance_applied_to_the_header_thats_currently_being_hot_tracked {
            get {
                // Reads are not memoized here, so a caller that reads this property in a loop
                // calls ReadString(316210) and GetTranslation once per iteration unless it keeps
                // the value itself.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(316210));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appearance_applied_to_the_read_only_cells {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(316374));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appearance_applied_to_the_row_selector_of_the_row_thats_currently_being_hot_tracked {
            get {
                // The property has no setter, so its text cannot be assigned through this class;
                // the value comes only from the two calls with literal 316487.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(316487));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appearance_applied_to_the_row_thats_currently_being_hot_tracked {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(316685));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appearanceeditor_fontname_default {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(316843));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appearanceeditor_fontsize_default {
            get {
                // Although the name speaks of a font size, the result is a string; a caller
                // needing a number has to parse the text GetTranslation returns for
                // ReadString(316940), and nothing here ensures it parses.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(316940));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appearance_for_the_square_area_at_the_lower_right_corner_where_a_vertical_and_horizontal_scrollbar_meet {
            get {
                // Closes the appearance run with literal 317037; the next property's literal,
                // 317275, continues the rising sequence.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(317037));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentaccessibleobject_defaultaction {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(317275));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialogactionfiledialogdefaultext {
            get {
                // The result is a plain string with no format check here, so the shape of whatever
                // GetTranslation returns for ReadString(317388) reaches the caller as is.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(317388));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialogactionfiledialogfilter {
            get {
                // Read independently of the two neighbouring filedialog properties; reading one
                // neither triggers nor caches the lookup for the others.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(317505));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialogactionfiledialogtitle {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(317614));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialog_barcolorreset {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(317721));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialogbeforedeletechangeditem {
            get {
                // The getter itself has no side effects; anything that happens during a read
                // belongs to ReadString(317814) or GetTranslation.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(317814));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialogcontentshavechanged {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(317925));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialogendtimebeforestarttimeerror {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(318028));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialoginvalidtimeerror {
            get {
                // Two invalid-time properties exist, this one at 318147 and the
                // validateappointment one at 319750; they carry separate keys and their texts are
                // not linked.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(318147));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialogmessagetitle {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(318244));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialogrecurrencedescriptionvisible {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(318333));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialogremindertimeinvalid {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(318454));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialogremindertimepasterror {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(318557));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialogsavechangesprompt {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(318664));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialogtitlealldayevent {
            get {
                // First of four alldayevent title properties (318763, 318860, 318969, 319082) that
                // differ only by locked and untitled suffixes; each has its own literal, and no
                // code here picks among them.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(318763));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialogtitlealldayeventlocked {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(318860));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialogtitlealldayeventuntitled {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(318969));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialogtitlealldayeventuntitledlocked {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(319082));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialogtitleappointment {
            get {
                // The appointment title properties mirror the alldayevent four above, with
                // literals 319207 through 319526; the two sets never share a key.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(319207));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialogtitleappointmentlocked {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(319304));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialogtitleappointmentuntitled {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(319413));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialogtitleappointmentuntitledlocked {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(319526));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialogtoolbarbuttonsize {
            get {
                // As with the font size entry, the name suggests a size, but the value is the
                // unparsed string GetTranslation returns for ReadString(319651).
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(319651));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialog_validateappointment_message_invalidtime {
            get {
                // First of three validateappointment_message properties, with a matching title at
                // 320212; a caller showing a message and its title makes two independent reads,
                // each with its own pair of calls.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(319750));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialog_validateappointment_message_logicaldayduration {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(319896));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialog_validateappointment_message_logicaldayoffset {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(320056));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialog_validateappointment_title {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(320212));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialogwarningadjacentappointment {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(320329));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialogwarningadjacentrecurrence_multiple {
            get {
                // First of a _multiple, _single and _unknown trio (320446, 320580, 320710); each
                // runs its own lookup and nothing in this class selects a variant, so any choice
                // among them happens in the code that reads them.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(320446));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialogwarningadjacentrecurrence_single {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(320580));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialogwarningadjacentrecurrence_unknown {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(320710));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialogwarningalloccurrencesinpast {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(320842));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialogwarningconflict {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(320961));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialogwarningconflictingrecurrence_multiple {
            get {
                // The conflictingrecurrence trio repeats that structure with literals 321056,
                // 321196 and 321332.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(321056));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialogwarningconflictingrecurrence_single {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(321196));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialogwarningconflictingrecurrence_unknown {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(321332));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentdialogwarningpastappointment {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(321470));
            }
        }

        /// <exclude/>
        public string fenladex_ug_appointmentuielementaccessibleobject_displayname {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(321579));
            }
        }

        /// <exclude/>
        public string fenladex_ug_april {
            get {
                // A month name with the same getter as every other entry; fenladex_ug_august
                // further down reads its own literal, 323407, not a value derived from this one.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(321706));
            }
        }

        /// <exclude/>
        public string fenladex_ug_arabian_standard_time {
            get {
                // This property and the two that follow have close names but separate literals,
                // 321747, 321820 and 321891, so changing one literal moves only that property's
                // lookup.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(321747));
            }
        }

        /// <exclude/>
        public string fenladex_ug_arabic_standard_time {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(321820));
            }
        }

        /// <exclude/>
        public string fenladex_ug_arab_standard_time {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(321891));
            }
        }

        /// <exclude/>
        public string fenladex_ug_argentina_standard_time {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(321958));
            }
        }

        /// <exclude/>
        public string fenladex_ug_async_export_status_cancel_button {
            get {
                // Export cancel text at 322035, a separate key from both fenladex_ug_button_cancel
                // and fenladex_ug_cancel further down.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(322035));
            }
        }

        /// <exclude/>
        public string fenladex_ug_async_export_status_complete_plural {
            get {
                // Plural and singular forms are two properties, 322132 and 322233; the getter does
                // no pluralisation, so picking a form by count is left to whoever reads them.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(322132));
            }
        }

        /// <exclude/>
        public string fenladex_ug_async_export_status_complete_singular {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(322233));
            }
        }

        /// <exclude/>
        public string fenladex_ug_async_export_status_inprogress_plural {
            get {
                // The inprogress pair follows the same split, with literals 322338 and 322443.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(322338));
            }
        }

        /// <exclude/>
        public string fenladex_ug_async_export_status_inprogress_singular {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(322443));
            }
        }

        /// <exclude/>
        public string fenladex_ug_async_export_status_preparing {
            get {
                // The preparing and waiting statuses, 322552 and 322641, are plain lookups with no
                // tie to the progress properties before them.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(322552));
            }
        }

        /// <exclude/>
        public string fenladex_ug_async_export_status_waiting {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(322641));
            }
        }

        /// <exclude/>
        public string fenladex_ug_asynchronousexportdocumenttype {
            get {
                // The base documenttype property (322726) is a lookup of its own, separate from
                // the four suffixed variants that follow, acrobat, pdf, unknown and xps, in that
                // declared and numeric order.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(322726));
            }
        }

        /// <exclude/>
        public string fenladex_ug_asynchronousexportdocumenttype_acrobat {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(322817));
            }
        }

        /// <exclude/>
        public string fenladex_ug_asynchronousexportdocumenttype_pdf {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(322924));
            }
        }

        /// <exclude/>
        public string fenladex_ug_asynchronousexportdocumenttype_unknown {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(323023));
            }
        }

        /// <exclude/>
        public string fenladex_ug_asynchronousexportdocumenttype_xps {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(323130));
            }
        }

        /// <exclude/>
        public string fenladex_ug_asynchronousexporterror_dialog_title {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(323229));
            }
        }

        /// <exclude/>
        public string fenladex_ug_atlantic_standard_time {
            get {
                // Time zone names are spread through the alphabetical order instead of grouped;
                // this one uses 323332, between the export error title and fenladex_ug_august.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(323332));
            }
        }

        /// <exclude/>
        public string fenladex_ug_august {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(323407));
            }
        }

        /// <exclude/>
        public string fenladex_ug_aus_central_standard_time {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(323450));
            }
        }

        /// <exclude/>
        public string fenladex_ug_aus_eastern_standard_time {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(323531));
            }
        }

        /// <exclude/>
        public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifyallowdrop {
            get {
                // First of 21 autoscrollcontainerpanel_invalidoperationexception properties, with
                // literals from 323612 here to 327132 for cannotmodifytabindex; the getter only
                // returns text and has no throw of its own.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(323612));
            }
        }

        /// <exclude/>
        public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifyanchor {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(323788));
            }
        }

        /// <exclude/>
        public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifyautoscroll {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(323958));
            }
        }

        /// <exclude/>
        public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifyautoscrollmargin {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(324136));
            }
        }

        /// <exclude/>
        public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifyautoscrollminsize {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(324326));
            }
        }

        /// <exclude/>
        public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifyautosize {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(324518));
            }
        }

        /// <exclude/>
        public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifyautosizemode {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(324692));
            }
        }

        /// <exclude/>
        public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifybackcolor {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(324874));
            }
        }

        /// <exclude/>
        public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifyborderstyle {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(325050));
            }
        }

        /// <exclude/>
        public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifybounds {
            get {
                // Mid-run entry with literal 325230; like its neighbours it keeps the rising
                // order, with 325050 before it and 325400 after.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(325230));
            }
        }

        /// <exclude/>
        public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifyclientsize {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(325400));
            }
        }

        /// <exclude/>
        public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifydock {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(325578));
            }
        }

        /// <exclude/>
        public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifyimemode {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(325744));
            }
        }

        /// <exclude/>
        public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifylocation {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(325916));
            }
        }

        /// <exclude/>
        public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifymargin {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(326090));
            }
        }

        /// <exclude/>
        public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifymaximumsize {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(326260));
            }
        }

        /// <exclude/>
        public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifyminimumsize {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(326440));
            }
        }

        /// <exclude/>
        public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifyname {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(326620));
            }
        }

        /// <exclude/>
        public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifyrighttoleft {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(326786));
            }
        }

        /// <exclude/>
        public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifysize {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(326966));
            }
        }

        /// <exclude/>
        public string fenladex_ug_autoscrollcontainerpanel_invalidoperationexception_cannotmodifytabindex {
            get {
                // Closes the autoscrollcontainerpanel run: ReadString(327132) feeds
                // GetTranslation, and the following average entry resumes at 327306.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(327132));
            }
        }

        /// <exclude/>
        public string fenladex_ug_average {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(327306));
            }
        }

        /// <exclude/>
        public string fenladex_ug_average_desc {
            get {
                // The _desc variant is its own lookup (327351) and is not built by appending to
                // fenladex_ug_average's result, so the two texts are independent.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(327351));
            }
        }

        /// <exclude/>
        public string fenladex_ug_azerbaijan_standard_time {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(327406));
            }
        }

        /// <exclude/>
        public string fenladex_ug_azores_standard_time {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(327485));
            }
        }

        /// <exclude/>
        public string fenladex_ug_bangladesh_standard_time {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(327556));
            }
        }

        /// <exclude/>
        public string fenladex_ug_beforenodesdeletedmessage {
            get {
                // Message and title for the same action are two properties, 327635 and 327716,
                // each fetched afresh on every read.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(327635));
            }
        }

        /// <exclude/>
        public string fenladex_ug_beforenodesdeletedtitle {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(327716));
            }
        }

        /// <exclude/>
        public string fenladex_ug_beyond_next_month {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(327793));
            }
        }

        /// <exclude/>
        public string fenladex_ug_blanks {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(327858));
            }
        }

        /// <exclude/>
        public string fenladex_ug_blockingerrorliteral {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(327901));
            }
        }

        /// <exclude/>
        public string fenladex_ug_border_style_of_row_selectors {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(327972));
            }
        }

        /// <exclude/>
        public string fenladex_ug_button_apply {
            get {
                // The apply, cancel and ok buttons use literals 328061, 328116 and 328173, each
                // looked up on its own.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(328061));
            }
        }

        /// <exclude/>
        public string fenladex_ug_button_cancel {
            get {
                // fenladex_ug_button_cancel and fenladex_ug_cancel further down read different
                // literals, 328116 and 329016, so they are two lookups whose results need not
                // match.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(328116));
            }
        }

        /// <exclude/>
        public string fenladex_ug_button_ok {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(328173));
            }
        }

        /// <exclude/>
        public string fenladex_ug_calendarclosebuttontooltip {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(328222));
            }
        }

        /// <exclude/>
        public string fenladex_ug_calendarheadercurrentuserdefaultcalendar {
            get {
                // Four calendarheader properties split by current or other user and by default or
                // nondefault calendar, with literals 328305 to 328640; none is computed from
                // another.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(328305));
            }
        }

        /// <exclude/>
        public string fenladex_ug_calendarheadercurrentusernondefaultcalendar {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(328416));
            }
        }

        /// <exclude/>
        public string fenladex_ug_calendarheaderotheruserdefaultcalendar {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(328533));
            }
        }

        /// <exclude/>
        public string fenladex_ug_calendarheaderotherusernondefaultcalendar {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(328640));
            }
        }

        /// <exclude/>
        public string fenladex_ug_calendarnavigatebacktooltip {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(328753));
            }
        }

        /// <exclude/>
        public string fenladex_ug_calendarnavigateforwardtooltip {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(328838));
            }
        }

        /// <exclude/>
        public string fenladex_ug_canada_central_standard_time {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(328929));
            }
        }

        /// <exclude/>
        public string fenladex_ug_cancel {
            get {
                // Plain cancel entry at 329016, independent of the button and export cancel
                // properties above.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(329016));
            }
        }

        /// <exclude/>
        public string fenladex_ug_cape_verde_standard_time {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(329059));
            }
        }

        /// <exclude/>
        public string fenladex_ug_caption {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(329138));
            }
        }

        /// <exclude/>
        public string fenladex_ug_caption_displayed_in_the_column_chooser {
            get {
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(329183));
            }
        }

        /// <exclude/>
        public string fenladex_ugcaptionvalue_count_countitemsitemitems {
            get {
                // This name lacks the underscore after ug that its neighbours have, yet its
                // literal 329292 still sits between 329183 and 329397, keeping the rising order.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(329292));
            }
        }

        /// <exclude/>
        public string fenladex_ug_caucasus_standard_time {
            get {
                // Last property declared here, with the highest literal, 329397; like the rest, it
                // returns GetTranslation's result for that key without storing it.
                return GetTranslation(Accessors.EmbeddedStringReader.ReadString(329397));
            }
        }
    }
}
