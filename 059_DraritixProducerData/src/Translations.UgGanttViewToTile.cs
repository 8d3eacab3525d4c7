/*
 * Exposes a long run of read-only string properties on Translations, each of which passes a fixed
 * integer literal to EmbeddedStringReader.ReadString and hands that result straight to
 * GetTranslation, returning whatever comes back. The properties share no state of their own, none
 * calls another, and they can be read in any order. No getter stores its result, so every read
 * repeats both calls. Names fall into runs by common prefix (ultraganttview, ultramonthview,
 * ultranavigationbar, ultrapanel, ultrasplitter, ultrastatusprintdialog, ultratile), and the
 * integer literals rise from the first property to the last.
 */
namespace Draritix.Producer.Data
{
    using Accessors;
    using Draritix.Data;

    public partial class Translations : TranslationsBase
    {
        /// <summary>
        /// Every getter in the class has the same two-step body: the inner call to
        /// EmbeddedStringReader.ReadString runs first, and its string becomes the only argument to
        /// GetTranslation. The property declares only get, so any assignment to it fails to
        /// compile, and its text can change only through what those two calls return.
        /// </summary>
        public string fenladex_ug_ultraganttview_celldeactivating
        {
            // The accessor has no backing field, so nothing is kept between reads. Two reads of
            // this property can return different strings if ReadString or GetTranslation gives
            // different results between the calls; the getter adds no guarantee of its own.
            get
            {
                // The literal alone decides which embedded string this property looks up, so
                // editing it changes the text for every caller at once while the property name
                // stays the same. If ReadString throws, GetTranslation is never reached and the
                // exception passes to whoever read the property.
                return GetTranslation(EmbeddedStringReader.ReadString(525977));
            }
        }
        /// <summary>
        /// This getter works the same way as the one above and differs only in its literal. Because
        /// the properties are independent, reading this one neither needs nor triggers a read of
        /// any other.
        /// </summary>
        public string fenladex_ug_ultraganttview_description
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(526070));
            }
        }
        /// <summary>
        /// Exception-style wording in a property name only labels the text. The getter throws
        /// nothing of its own and only returns the string; whether that string ends up in an
        /// exception depends on the code that reads it.
        /// </summary>
        public string fenladex_ug_ultraganttview_displaytaskdialog_exception_calendarinfonotassociated
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(526153));
            }
        }
        public string fenladex_ug_ultraganttview_exception_activetasknotassociated
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(526321));
            }
        }
        /// <summary>
        /// Each exception-named entry has its own literal, so two messages on related topics are
        /// separate lookups. Editing one literal leaves the other message as it is.
        /// </summary>
        public string fenladex_ug_ultraganttview_exception_cannotassignunassociatedproject
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(526448));
            }
        }
        /// <summary>
        /// Five ultraganttviewprintdocument_legend_key names start here, one for each of the
        /// suffixes deadline, milestone, progress, summary and task. Each is looked up on its own,
        /// so reading all five makes five separate ReadString calls and five GetTranslation calls.
        /// </summary>
        public string fenladex_ug_ultraganttviewprintdocument_legend_key_deadline
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(526592));
            }
        }
        public string fenladex_ug_ultraganttviewprintdocument_legend_key_milestone
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(526717));
            }
        }
        public string fenladex_ug_ultraganttviewprintdocument_legend_key_progress
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(526844));
            }
        }
        public string fenladex_ug_ultraganttviewprintdocument_legend_key_summary
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(526969));
            }
        }
        public string fenladex_ug_ultraganttviewprintdocument_legend_key_task
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(527092));
            }
        }
        /// <summary>
        /// The taskadded, taskadding, taskdeleted and taskdeleting names come in pairs, but each
        /// one is a separate lookup with its own literal. No string is built from another, so
        /// changing one tense leaves the other as it was.
        /// </summary>
        public string fenladex_ug_ultraganttview_taskadded
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(527209));
            }
        }
        public string fenladex_ug_ultraganttview_taskadding
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(527288));
            }
        }
        public string fenladex_ug_ultraganttview_taskdeleted
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(527369));
            }
        }
        public string fenladex_ug_ultraganttview_taskdeleting
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(527452));
            }
        }
        public string fenladex_ug_ultraganttview_taskdialogdisplaying
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(527537));
            }
        }
        /// <summary>
        /// Whatever GetTranslation returns, null included, is handed back unchanged. The getter has
        /// no check and no fallback, so a caller that needs usable text must test the value itself.
        /// </summary>
        public string fenladex_ug_ultragantviewprintdocument_error_title
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(527638));
            }
        }
        /// <summary>
        /// Two ultramonthview names sit between the gantt and navigation bar runs. The order of
        /// properties in the class has no effect on behaviour, because each getter stands alone and
        /// none calls another.
        /// </summary>
        public string fenladex_ug_ultramonthviewsinglebase_p_showclicktoaddindicator
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(527745));
            }
        }
        public string fenladex_ug_ultramonthviewsingle_e_weekheaderclicked
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(527877));
            }
        }
        public string fenladex_ug_ultramonthviewsingle_p_weekheaderdisplaystyle
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(527988));
            }
        }
        /// <summary>
        /// The ultranavigationbaractionbutton names begin with a classdescription entry, followed
        /// by _p_ names for settings, tooltiptext and visible. The _p_ and _e_ segments are part of
        /// the names as they stand and do not change how the value is read.
        /// </summary>
        public string fenladex_ug_ultranavigationbaractionbutton_classdescription
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(528109));
            }
        }
        public string fenladex_ug_ultranavigationbaractionbutton_p_settings
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(528234));
            }
        }
        public string fenladex_ug_ultranavigationbaractionbutton_p_tooltiptext
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(528347));
            }
        }
        public string fenladex_ug_ultranavigationbaractionbutton_p_visible
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(528466));
            }
        }
        /// <summary>
        /// This entry is separate from the actionbutton run above even though the prefix is shared.
        /// Its literal is its own, so editing either one leaves the other's text untouched.
        /// </summary>
        public string fenladex_ug_ultranavigationbaractionbuttonsettings_classdescription
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(528577));
            }
        }
        public string fenladex_ug_ultranavigationbarbuttonappearances_p_appearance
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(528719));
            }
        }
        public string fenladex_ug_ultranavigationbarbuttonappearances_p_hottrackappearance
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(528846));
            }
        }
        public string fenladex_ug_ultranavigationbarbuttonappearances_p_pressedappearance
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(528990));
            }
        }
        /// <summary>
        /// The plain ultranavigationbar run starts here with a classdescription and goes on through
        /// _e_, _exception_ and _p_ names. Entries with longer prefixes, such as
        /// ultranavigationbarlocation and ultranavigationbarpreviouslocations, are mixed in among
        /// them.
        /// </summary>
        public string fenladex_ug_ultranavigationbar_classdescription
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(529132));
            }
        }
        public string fenladex_ug_ultranavigationbar_e_actionbuttonclicked
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(529233));
            }
        }
        public string fenladex_ug_ultranavigationbar_e_actionbuttontooltipdisplaying
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(529344));
            }
        }
        public string fenladex_ug_ultranavigationbar_e_activelocationchanged
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(529476));
            }
        }
        public string fenladex_ug_ultranavigationbar_e_activelocationchanging
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(529591));
            }
        }
        public string fenladex_ug_ultranavigationbar_e_enterededitmode
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(529708));
            }
        }
        public string fenladex_ug_ultranavigationbar_e_enteringeditmode
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(529811));
            }
        }
        public string fenladex_ug_ultranavigationbar_e_exitededitmode
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(529916));
            }
        }
        public string fenladex_ug_ultranavigationbar_e_exitingeditmode
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(530017));
            }
        }
        public string fenladex_ug_ultranavigationbar_e_initializelocations
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(530120));
            }
        }
        public string fenladex_ug_ultranavigationbar_e_locationcollapsed
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(530231));
            }
        }
        public string fenladex_ug_ultranavigationbar_e_locationexpanded
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(530338));
            }
        }
        public string fenladex_ug_ultranavigationbar_e_locationexpanding
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(530443));
            }
        }
        public string fenladex_ug_ultranavigationbar_e_locationtooltipdisplaying
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(530550));
            }
        }
        /// <summary>
        /// Each getter is one expression with no branching, so the property has no input to check
        /// and no empty, zero or duplicate case to handle. All variation comes from the two methods
        /// it calls.
        /// </summary>
        public string fenladex_ug_ultranavigationbar_e_navigationpathparseerror
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(530673));
            }
        }
        public string fenladex_ug_ultranavigationbar_e_previouslocationsdropdownbuttontooltipdisplaying
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(530794));
            }
        }
        public string fenladex_ug_ultranavigationbar_e_selectedlocationchanged
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(530964));
            }
        }
        public string fenladex_ug_ultranavigationbar_e_selectedlocationchanging
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(531083));
            }
        }
        /// <summary>
        /// Renaming any of these public properties breaks every compiled caller that uses the old
        /// name. For that reason long names like this one must be used exactly as written.
        /// </summary>
        public string fenladex_ug_ultranavigationbar_exception_cannotperformoperationonhiddenlocation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(531204));
            }
        }
        public string fenladex_ug_ultranavigationbar_exception_expandedlocation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(531370));
            }
        }
        public string fenladex_ug_ultranavigationbar_exception_locationtextcannotcontainseparator
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(531491));
            }
        }
        public string fenladex_ug_ultranavigationbar_exception_mustbeassociatedwiththiscontrol
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(531649));
            }
        }
        public string fenladex_ug_ultranavigationbar_exception_pathseparator
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(531801));
            }
        }
        public string fenladex_ug_ultranavigationbar_exception_pathseparatorcannotbeempty
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(531916));
            }
        }
        /// <summary>
        /// The ultranavigationbarlocation names follow. A new entry of this kind is a copy of the
        /// same getter body with its own name and its own literal.
        /// </summary>
        public string fenladex_ug_ultranavigationbarlocation_classdescription
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(532058));
            }
        }
        public string fenladex_ug_ultranavigationbarlocation_exception_cannotactivate
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(532175));
            }
        }
        public string fenladex_ug_ultranavigationbarlocation_exception_cannotdeselectrootlocation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(532309));
            }
        }
        public string fenladex_ug_ultranavigationbarlocation_exception_cannotexpand
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(532467));
            }
        }
        public string fenladex_ug_ultranavigationbarlocation_p_displaytext
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(532597));
            }
        }
        public string fenladex_ug_ultranavigationbarlocation_p_includetextinfullpath
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(532708));
            }
        }
        public string fenladex_ug_ultranavigationbarlocation_p_locations
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(532840));
            }
        }
        public string fenladex_ug_ultranavigationbarlocation_p_settings
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(532947));
            }
        }
        public string fenladex_ug_ultranavigationbarlocation_p_text
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(533052));
            }
        }
        public string fenladex_ug_ultranavigationbarlocation_p_tooltiptext
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(533149));
            }
        }
        public string fenladex_ug_ultranavigationbarlocation_p_visible
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(533260));
            }
        }
        /// <summary>
        /// The location settings names start here and include both an _exception_ entry and a _p_
        /// entry for maximumdropdownitems. The two share a topic but are read through different
        /// literals, so they can hold different text.
        /// </summary>
        public string fenladex_ug_ultranavigationbarlocationsettings_classdescription
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(533363));
            }
        }
        public string fenladex_ug_ultranavigationbarlocationsettings_exception_maximumdropdownitems
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(533497));
            }
        }
        public string fenladex_ug_ultranavigationbarlocationsettings_p_activeappearance
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(533659));
            }
        }
        public string fenladex_ug_ultranavigationbarlocationsettings_p_dropdownbuttonvisible
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(533797));
            }
        }
        public string fenladex_ug_ultranavigationbarlocationsettings_p_locationsdropdownlistappearance
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(533945));
            }
        }
        public string fenladex_ug_ultranavigationbarlocationsettings_p_maximumdropdownitems
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(534113));
            }
        }
        public string fenladex_ug_ultranavigationbarlocationsettings_p_maximumtextbuttonwidth
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(534259));
            }
        }
        public string fenladex_ug_ultranavigationbarlocationsettings_p_selectedappearance
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(534409));
            }
        }
        public string fenladex_ug_ultranavigationbarlocationsettings_p_textbuttondisplaystyle
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(534551));
            }
        }
        /// <summary>
        /// After the location settings run, the plain ultranavigationbar_p_ names start again.
        /// Splitting one prefix across separate runs changes nothing at run time, because callers
        /// reach each property by its own name.
        /// </summary>
        public string fenladex_ug_ultranavigationbar_p_actionbuttons
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(534701));
            }
        }
        public string fenladex_ug_ultranavigationbar_p_actionbuttonsettings
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(534800));
            }
        }
        public string fenladex_ug_ultranavigationbar_p_appearance
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(534913));
            }
        }
        public string fenladex_ug_ultranavigationbar_p_appearances
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(535006));
            }
        }
        public string fenladex_ug_ultranavigationbar_p_autosize
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(535101));
            }
        }
        public string fenladex_ug_ultranavigationbar_p_drawsfocusrect
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(535190));
            }
        }
        public string fenladex_ug_ultranavigationbar_p_editmodeappearance
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(535291));
            }
        }
        public string fenladex_ug_ultranavigationbar_p_hottrackappearance
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(535400));
            }
        }
        public string fenladex_ug_ultranavigationbar_p_imagesize
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(535509));
            }
        }
        public string fenladex_ug_ultranavigationbar_p_locationsettings
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(535600));
            }
        }
        public string fenladex_ug_ultranavigationbar_p_pathseparator
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(535705));
            }
        }
        public string fenladex_ug_ultranavigationbar_p_previouslocationssettings
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(535804));
            }
        }
        /// <summary>
        /// The length of the identifier has no effect on the lookup, which depends only on the
        /// literal passed to ReadString.
        /// </summary>
        public string fenladex_ug_ultranavigationbarpreviouslocationscollection_exception_cannotparsepathintolocation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(535927));
            }
        }
        public string fenladex_ug_ultranavigationbar_previouslocationsdropdownbuttontooltiptext
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(536125));
            }
        }
        /// <summary>
        /// The previouslocationssettings names are one classdescription and eight _p_ entries, each
        /// with its own literal. Changing maximumitems, for example, leaves maximumdropdownitems
        /// untouched.
        /// </summary>
        public string fenladex_ug_ultranavigationbarpreviouslocationssettings_classdescription
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(536279));
            }
        }
        public string fenladex_ug_ultranavigationbarpreviouslocationssettings_p_dropdownbuttonappearance
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(536431));
            }
        }
        public string fenladex_ug_ultranavigationbarpreviouslocationssettings_p_dropdownbuttonhottrackappearance
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(536603));
            }
        }
        public string fenladex_ug_ultranavigationbarpreviouslocationssettings_p_dropdownbuttonpressedappearance
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(536791));
            }
        }
        public string fenladex_ug_ultranavigationbarpreviouslocationssettings_p_dropdownbuttontooltiptext
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(536977));
            }
        }
        public string fenladex_ug_ultranavigationbarpreviouslocationssettings_p_dropdownbuttonvisible
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(537151));
            }
        }
        public string fenladex_ug_ultranavigationbarpreviouslocationssettings_p_dropdownlistappearance
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(537317));
            }
        }
        public string fenladex_ug_ultranavigationbarpreviouslocationssettings_p_maximumdropdownitems
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(537485));
            }
        }
        public string fenladex_ug_ultranavigationbarpreviouslocationssettings_p_maximumitems
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(537649));
            }
        }
        /// <summary>
        /// The ultranavigationbar_p_ names return once more for rootlocation and
        /// selectedlocationimagevisible. The navigation bar entries end with the rootlocation
        /// exception name just below.
        /// </summary>
        public string fenladex_ug_ultranavigationbar_p_rootlocation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(537797));
            }
        }
        public string fenladex_ug_ultranavigationbar_p_selectedlocationimagevisible
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(537894));
            }
        }
        public string fenladex_ug_ultranavigationbarrootlocation_exception_cannotsetdropdownbuttonvisible
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(538024));
            }
        }
        /// <summary>
        /// The ultrapanel context menu names come in two sets of seven. The _h_ set is leftedge,
        /// pageleft, pageright, rightedge, scrollhere, scrollleft and scrollright. The _v_ set is
        /// bottom, pagedown, pageup, scrolldown, scrollhere, scrollup and top.
        /// </summary>
        public string fenladex_ug_ultrapanel_contextmenuitem_h_leftedge
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(538198));
            }
        }
        public string fenladex_ug_ultrapanel_contextmenuitem_h_pageleft
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(538303));
            }
        }
        public string fenladex_ug_ultrapanel_contextmenuitem_h_pageright
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(538408));
            }
        }
        public string fenladex_ug_ultrapanel_contextmenuitem_h_rightedge
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(538515));
            }
        }
        public string fenladex_ug_ultrapanel_contextmenuitem_h_scrollhere
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(538622));
            }
        }
        public string fenladex_ug_ultrapanel_contextmenuitem_h_scrollleft
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(538731));
            }
        }
        public string fenladex_ug_ultrapanel_contextmenuitem_h_scrollright
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(538840));
            }
        }
        public string fenladex_ug_ultrapanel_contextmenuitem_v_bottom
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(538951));
            }
        }
        public string fenladex_ug_ultrapanel_contextmenuitem_v_pagedown
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(539052));
            }
        }
        public string fenladex_ug_ultrapanel_contextmenuitem_v_pageup
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(539157));
            }
        }
        public string fenladex_ug_ultrapanel_contextmenuitem_v_scrolldown
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(539258));
            }
        }
        /// <summary>
        /// This entry shares its last name segment with the _h_ scrollhere entry, but its literal
        /// is different. The two can therefore return different text, and neither one reads the
        /// other.
        /// </summary>
        public string fenladex_ug_ultrapanel_contextmenuitem_v_scrollhere
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(539367));
            }
        }
        public string fenladex_ug_ultrapanel_contextmenuitem_v_scrollup
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(539476));
            }
        }
        public string fenladex_ug_ultrapanel_contextmenuitem_v_top
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(539581));
            }
        }
        /// <summary>
        /// The ultrapanel run ends with an invalidoperationexception name. Like every entry, its
        /// getter only returns a string and raises nothing itself.
        /// </summary>
        public string fenladex_ug_ultrapanel_invalidoperationexception_cannotmodifycontrols
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(539676));
            }
        }
        /// <summary>
        /// This is the only ultrasplitter entry. A run of one uses the same body as a larger run,
        /// so no shared code changes when a run grows or shrinks.
        /// </summary>
        public string fenladex_ug_ultrasplitter_p_buttonstyle
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(539822));
            }
        }
        /// <summary>
        /// The four ultrastatusprintdialog names are cancel, label, printingtitle and title. Each
        /// is fetched when its property is read, never before.
        /// </summary>
        public string fenladex_ug_ultrastatusprintdialog_cancel
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(539907));
            }
        }
        public string fenladex_ug_ultrastatusprintdialog_label
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(539996));
            }
        }
        public string fenladex_ug_ultrastatusprintdialog_printingtitle
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(540083));
            }
        }
        public string fenladex_ug_ultrastatusprintdialog_title
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(540186));
            }
        }
        /// <summary>
        /// The three ultratilebuttontooltip names have no underscore after the prefix. The shape of
        /// the identifier has no effect; only the literal decides what is looked up.
        /// </summary>
        public string fenladex_ug_ultratilebuttontooltipclose
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(540273));
            }
        }
        public string fenladex_ug_ultratilebuttontooltipstatechangelarge
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(540358));
            }
        }
        public string fenladex_ug_ultratilebuttontooltipstatechangenormal
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(540465));
            }
        }
        /// <summary>
        /// The last run is five ultratile invalidoperationexception names. They differ from each
        /// other only in name and literal.
        /// </summary>
        public string fenladex_ug_ultratile_invalidoperationexception_cannotmodifymargin
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(540574));
            }
        }
        public string fenladex_ug_ultratile_invalidoperationexception_cannotsetdock
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(540714));
            }
        }
        public string fenladex_ug_ultratile_invalidoperationexception_cannotsetminimumsize
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(540844));
            }
        }
        public string fenladex_ug_ultratile_invalidoperationexception_cannotsetpositioninnormalmode
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(540988));
            }
        }
        public string fenladex_ug_ultratile_invalidoperationexception_positioninnormalmodecolumnoutofrange
        {
            get
            {
                // This is the highest literal in the class, since the values rise from the first
                // property down to this last one.
                return GetTranslation(EmbeddedStringReader.ReadString(541150));
            }
        }
    }
}
