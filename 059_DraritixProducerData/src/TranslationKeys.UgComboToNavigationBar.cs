/*
 * Supplies resource keys as read-only string properties, each getter returning a literal identical
 * to the property's own name, so a caller that reads a property gets the key without retyping its
 * text. The class is declared partial and implements Draritix.Data.ITranslationKeys. It has no
 * fields and no shared state, and no call has to come before another. Every getter stands alone,
 * has no side effects and returns the same interned literal on each read.
 */
namespace Draritix.Producer.Data
{
    /// <summary>
    /// Translation keys for all resources.
    /// </summary>
    public partial class TranslationKeys : Draritix.Data.ITranslationKeys
    {
        
        /// <summary>
        /// The property name and the returned literal match character for character, so
        /// nameof(fenladex_ug_ultracombo_e_valuemembercannotequalcheckstatemember) and a read of
        /// the property yield equal strings. Renaming only the property, or only the literal,
        /// breaks that match without any compiler error.
        /// </summary>
        public string fenladex_ug_ultracombo_e_valuemembercannotequalcheckstatemember
        {
            // The verbatim @ prefix changes nothing here, since the literal holds no backslash or
            // quote; the key is exactly the text between the quotes.
            get { return @"fenladex_ug_ultracombo_e_valuemembercannotequalcheckstatemember"; }
        }
        
        /// <summary>
        /// Only a getter is declared, so callers can't assign the key. C# interns string literals,
        /// so two reads return the same instance and even a reference comparison between them
        /// holds.
        /// </summary>
        public string fenladex_ug_ultracombo_p_autocompletemode
        {
            // Editing this literal changes the key for every caller at once while the property
            // name stays the same, so anything matched against the old text stops matching.
            get { return @"fenladex_ug_ultracombo_p_autocompletemode"; }
        }
        
        /// <summary>
        /// Split on '_', this key gives five segments (fenladex, ug, ultradesktopalert, class,
        /// description), while the navigation bar's classdescription keys further down give four,
        /// so code that splits keys by position can't treat the two forms alike.
        /// </summary>
        public string fenladex_ug_ultradesktopalert_class_description
        {
            get { return @"fenladex_ug_ultradesktopalert_class_description"; }
        }
        
        /// <summary>
        /// The getter reads no instance state, so every TranslationKeys instance returns the same
        /// value and creating several instances changes nothing about the result.
        /// </summary>
        public string fenladex_ug_ultradesktopalert_e_alertbuttonclicked
        {
            get { return @"fenladex_ug_ultradesktopalert_e_alertbuttonclicked"; }
        }
        
        /// <summary>
        /// This key and the one below differ only in their final segment (desktopalertclosed
        /// against desktopalertclosing), so a prefix check on everything before that segment
        /// matches both.
        /// </summary>
        public string fenladex_ug_ultradesktopalert_e_desktopalertclosed
        {
            get { return @"fenladex_ug_ultradesktopalert_e_desktopalertclosed"; }
        }
        
        public string fenladex_ug_ultradesktopalert_e_desktopalertclosing
        {
            get { return @"fenladex_ug_ultradesktopalert_e_desktopalertclosing"; }
        }
        
        public string fenladex_ug_ultradesktopalert_e_desktopalertlinkclicked
        {
            get { return @"fenladex_ug_ultradesktopalert_e_desktopalertlinkclicked"; }
        }
        
        /// <summary>
        /// The final segment dropdownbuttonclicked also differs from the dropdownbuttonvisible
        /// property key below, so the two are distinct keys even though both start with the same
        /// twenty-nine characters after the shared prefix.
        /// </summary>
        public string fenladex_ug_ultradesktopalert_e_dropdownbuttonclicked
        {
            get { return @"fenladex_ug_ultradesktopalert_e_dropdownbuttonclicked"; }
        }
        
        /// <summary>
        /// The final segment autoclosedelay here also appears after _p_ further down; the keys
        /// differ only in the segment between, so each names its own resource.
        /// </summary>
        public string fenladex_ug_ultradesktopalert_exception_autoclosedelay
        {
            get { return @"fenladex_ug_ultradesktopalert_exception_autoclosedelay"; }
        }
        
        /// <summary>
        /// The key is whole in one literal; the getter builds nothing from parts, so nothing is
        /// formatted or concatenated at run time.
        /// </summary>
        public string fenladex_ug_ultradesktopalert_exception_cannotshowwindowwheninitializing
        {
            get { return @"fenladex_ug_ultradesktopalert_exception_cannotshowwindowwheninitializing"; }
        }
        
        /// <summary>
        /// No argument is taken and nothing is validated. Whatever text the key leads to is looked
        /// up elsewhere, and this getter only hands back the name.
        /// </summary>
        public string fenladex_ug_ultradesktopalert_exception_negativesize
        {
            get { return @"fenladex_ug_ultradesktopalert_exception_negativesize"; }
        }
        
        public string fenladex_ug_ultradesktopalert_exception_opacity
        {
            get { return @"fenladex_ug_ultradesktopalert_exception_opacity"; }
        }
        
        public string fenladex_ug_ultradesktopalert_exception_windownotopen
        {
            get { return @"fenladex_ug_ultradesktopalert_exception_windownotopen"; }
        }
        
        /// <summary>
        /// From here to treattextaslink, every key shares the prefix
        /// fenladex_ug_ultradesktopalert_p_ and ends in one more segment, so the set can be told
        /// apart by that last segment alone.
        /// </summary>
        public string fenladex_ug_ultradesktopalert_p_alertbuttons
        {
            get { return @"fenladex_ug_ultradesktopalert_p_alertbuttons"; }
        }
        
        public string fenladex_ug_ultradesktopalert_p_allowmove
        {
            get { return @"fenladex_ug_ultradesktopalert_p_allowmove"; }
        }
        
        /// <summary>
        /// This key and the next share everything up to their ends, autoclose against show, so a
        /// StartsWith check on fenladex_ug_ultradesktopalert_p_animationscrolldirection matches
        /// both.
        /// </summary>
        public string fenladex_ug_ultradesktopalert_p_animationscrolldirectionautoclose
        {
            get { return @"fenladex_ug_ultradesktopalert_p_animationscrolldirectionautoclose"; }
        }
        
        public string fenladex_ug_ultradesktopalert_p_animationscrolldirectionshow
        {
            get { return @"fenladex_ug_ultradesktopalert_p_animationscrolldirectionshow"; }
        }
        
        public string fenladex_ug_ultradesktopalert_p_animationspeed
        {
            get { return @"fenladex_ug_ultradesktopalert_p_animationspeed"; }
        }
        
        /// <summary>
        /// As with the scroll-direction pair above, this key and animationstyleshow differ only at
        /// the end.
        /// </summary>
        public string fenladex_ug_ultradesktopalert_p_animationstyleautoclose
        {
            get { return @"fenladex_ug_ultradesktopalert_p_animationstyleautoclose"; }
        }
        
        public string fenladex_ug_ultradesktopalert_p_animationstyleshow
        {
            get { return @"fenladex_ug_ultradesktopalert_p_animationstyleshow"; }
        }
        
        /// <summary>
        /// This key is a prefix of the next one, which adds a single trailing s. An exact
        /// comparison keeps them apart, but a
        /// StartsWith("fenladex_ug_ultradesktopalert_p_appearance") test matches both.
        /// </summary>
        public string fenladex_ug_ultradesktopalert_p_appearance
        {
            get { return @"fenladex_ug_ultradesktopalert_p_appearance"; }
        }
        
        public string fenladex_ug_ultradesktopalert_p_appearances
        {
            get { return @"fenladex_ug_ultradesktopalert_p_appearances"; }
        }
        
        /// <summary>
        /// This key is likewise a prefix of autoclosedelay two properties down, so only an exact
        /// comparison selects it alone.
        /// </summary>
        public string fenladex_ug_ultradesktopalert_p_autoclose
        {
            get { return @"fenladex_ug_ultradesktopalert_p_autoclose"; }
        }
        
        public string fenladex_ug_ultradesktopalert_p_autoclosedelay
        {
            get { return @"fenladex_ug_ultradesktopalert_p_autoclosedelay"; }
        }
        
        /// <summary>
        /// The appearance, hot-track and pressed variants in this group differ only inside their
        /// final segment; each is returned as its own complete literal.
        /// </summary>
        public string fenladex_ug_ultradesktopalert_p_buttonappearance
        {
            get { return @"fenladex_ug_ultradesktopalert_p_buttonappearance"; }
        }
        
        public string fenladex_ug_ultradesktopalert_p_buttonhottrackappearance
        {
            get { return @"fenladex_ug_ultradesktopalert_p_buttonhottrackappearance"; }
        }
        
        public string fenladex_ug_ultradesktopalert_p_buttonimagesize
        {
            get { return @"fenladex_ug_ultradesktopalert_p_buttonimagesize"; }
        }
        
        public string fenladex_ug_ultradesktopalert_p_buttonpressedappearance
        {
            get { return @"fenladex_ug_ultradesktopalert_p_buttonpressedappearance"; }
        }
        
        public string fenladex_ug_ultradesktopalert_p_buttonstyle
        {
            get { return @"fenladex_ug_ultradesktopalert_p_buttonstyle"; }
        }
        
        public string fenladex_ug_ultradesktopalert_p_captionappearance
        {
            get { return @"fenladex_ug_ultradesktopalert_p_captionappearance"; }
        }
        
        public string fenladex_ug_ultradesktopalert_p_captionareaappearance
        {
            get { return @"fenladex_ug_ultradesktopalert_p_captionareaappearance"; }
        }
        
        public string fenladex_ug_ultradesktopalert_p_captionareaimagesize
        {
            get { return @"fenladex_ug_ultradesktopalert_p_captionareaimagesize"; }
        }
        
        public string fenladex_ug_ultradesktopalert_p_captionhottrackappearance
        {
            get { return @"fenladex_ug_ultradesktopalert_p_captionhottrackappearance"; }
        }
        
        public string fenladex_ug_ultradesktopalert_p_closebuttonvisible
        {
            get { return @"fenladex_ug_ultradesktopalert_p_closebuttonvisible"; }
        }
        
        public string fenladex_ug_ultradesktopalert_p_dropdownbuttonvisible
        {
            get { return @"fenladex_ug_ultradesktopalert_p_dropdownbuttonvisible"; }
        }
        
        /// <summary>
        /// The getter has no side effects, so reading it repeatedly or from several threads at once
        /// returns the same string and changes nothing.
        /// </summary>
        public string fenladex_ug_ultradesktopalert_p_fixedsize
        {
            get { return @"fenladex_ug_ultradesktopalert_p_fixedsize"; }
        }
        
        public string fenladex_ug_ultradesktopalert_p_footertextappearance
        {
            get { return @"fenladex_ug_ultradesktopalert_p_footertextappearance"; }
        }
        
        public string fenladex_ug_ultradesktopalert_p_footertexthottrackappearance
        {
            get { return @"fenladex_ug_ultradesktopalert_p_footertexthottrackappearance"; }
        }
        
        public string fenladex_ug_ultradesktopalert_p_gripareaappearance
        {
            get { return @"fenladex_ug_ultradesktopalert_p_gripareaappearance"; }
        }
        
        public string fenladex_ug_ultradesktopalert_p_imagesize
        {
            get { return @"fenladex_ug_ultradesktopalert_p_imagesize"; }
        }
        
        public string fenladex_ug_ultradesktopalert_p_mainimageareabordercolor
        {
            get { return @"fenladex_ug_ultradesktopalert_p_mainimageareabordercolor"; }
        }
        
        /// <summary>
        /// The compiler rejects a second member with this name anywhere in the partial class, so
        /// each property name appears once. It does not check the literals, so two properties
        /// edited to return the same text would compile and silently share one key.
        /// </summary>
        public string fenladex_ug_ultradesktopalert_p_multiplewindowdisplaystyle
        {
            get { return @"fenladex_ug_ultradesktopalert_p_multiplewindowdisplaystyle"; }
        }
        
        public string fenladex_ug_ultradesktopalert_p_opacity
        {
            get { return @"fenladex_ug_ultradesktopalert_p_opacity"; }
        }
        
        public string fenladex_ug_ultradesktopalert_p_style
        {
            get { return @"fenladex_ug_ultradesktopalert_p_style"; }
        }
        
        public string fenladex_ug_ultradesktopalert_p_textappearance
        {
            get { return @"fenladex_ug_ultradesktopalert_p_textappearance"; }
        }
        
        public string fenladex_ug_ultradesktopalert_p_texthottrackappearance
        {
            get { return @"fenladex_ug_ultradesktopalert_p_texthottrackappearance"; }
        }
        
        /// <summary>
        /// These three treat...aslink keys share their last word, aslink, and differ in the word
        /// before it; each still ends the string, so the whole key has to be compared.
        /// </summary>
        public string fenladex_ug_ultradesktopalert_p_treatcaptionaslink
        {
            get { return @"fenladex_ug_ultradesktopalert_p_treatcaptionaslink"; }
        }
        
        public string fenladex_ug_ultradesktopalert_p_treatfootertextaslink
        {
            get { return @"fenladex_ug_ultradesktopalert_p_treatfootertextaslink"; }
        }
        
        public string fenladex_ug_ultradesktopalert_p_treattextaslink
        {
            get { return @"fenladex_ug_ultradesktopalert_p_treattextaslink"; }
        }
        
        /// <summary>
        /// The third segment here is ultradesktopalertshowwindowinfo, not ultradesktopalert.
        /// StartsWith("fenladex_ug_ultradesktopalert") matches this key, but
        /// StartsWith("fenladex_ug_ultradesktopalert_") does not.
        /// </summary>
        public string fenladex_ug_ultradesktopalertshowwindowinfo_exception_soundpropertyinvalidtype
        {
            get { return @"fenladex_ug_ultradesktopalertshowwindowinfo_exception_soundpropertyinvalidtype"; }
        }
        
        /// <summary>
        /// This key and the next share the third segment ultradesktopalertwindowinfo and the
        /// exception segment, and differ only in the last one, duplicatekey against nodesktopalert.
        /// </summary>
        public string fenladex_ug_ultradesktopalertwindowinfo_exception_duplicatekey
        {
            get { return @"fenladex_ug_ultradesktopalertwindowinfo_exception_duplicatekey"; }
        }
        
        public string fenladex_ug_ultradesktopalertwindowinfo_exception_nodesktopalert
        {
            get { return @"fenladex_ug_ultradesktopalertwindowinfo_exception_nodesktopalert"; }
        }
        
        /// <summary>
        /// Both groupbox keys carry the segments defaultaction and then collapse or expand, giving
        /// five segments in all; no marker such as p or e sits in the fourth position.
        /// </summary>
        public string fenladex_ug_ultraexpandablegroupbox_defaultaction_collapse
        {
            get { return @"fenladex_ug_ultraexpandablegroupbox_defaultaction_collapse"; }
        }
        
        public string fenladex_ug_ultraexpandablegroupbox_defaultaction_expand
        {
            get { return @"fenladex_ug_ultraexpandablegroupbox_defaultaction_expand"; }
        }
        
        /// <summary>
        /// Split on '_', this key gives four segments with no marker segment like p or e, unlike
        /// the navigation bar keys, so a parser that expects a marker in fourth position would
        /// misread it.
        /// </summary>
        public string fenladex_ug_ultraganttview_activetaskchanged
        {
            get { return @"fenladex_ug_ultraganttview_activetaskchanged"; }
        }
        
        public string fenladex_ug_ultraganttview_activetaskchanging
        {
            get { return @"fenladex_ug_ultraganttview_activetaskchanging"; }
        }
        
        public string fenladex_ug_ultraganttview_cellactivated
        {
            get { return @"fenladex_ug_ultraganttview_cellactivated"; }
        }
        
        public string fenladex_ug_ultraganttview_cellactivating
        {
            get { return @"fenladex_ug_ultraganttview_cellactivating"; }
        }
        
        public string fenladex_ug_ultraganttview_celldeactivating
        {
            get { return @"fenladex_ug_ultraganttview_celldeactivating"; }
        }
        
        public string fenladex_ug_ultraganttview_description
        {
            get { return @"fenladex_ug_ultraganttview_description"; }
        }
        
        /// <summary>
        /// This key has six segments, with exception in the fifth position, while the key below has
        /// exception in the fourth; the position of that word varies from key to key.
        /// </summary>
        public string fenladex_ug_ultraganttview_displaytaskdialog_exception_calendarinfonotassociated
        {
            get { return @"fenladex_ug_ultraganttview_displaytaskdialog_exception_calendarinfonotassociated"; }
        }
        
        public string fenladex_ug_ultraganttview_exception_activetasknotassociated
        {
            get { return @"fenladex_ug_ultraganttview_exception_activetasknotassociated"; }
        }
        
        public string fenladex_ug_ultraganttview_exception_cannotassignunassociatedproject
        {
            get { return @"fenladex_ug_ultraganttview_exception_cannotassignunassociatedproject"; }
        }
        
        /// <summary>
        /// These legend keys split into seven segments each, the longest split here, and differ
        /// only in the last: deadline, milestone, progress, summary and task.
        /// </summary>
        public string fenladex_ug_ultraganttviewprintdocument_legend_key_deadline
        {
            get { return @"fenladex_ug_ultraganttviewprintdocument_legend_key_deadline"; }
        }
        
        public string fenladex_ug_ultraganttviewprintdocument_legend_key_milestone
        {
            get { return @"fenladex_ug_ultraganttviewprintdocument_legend_key_milestone"; }
        }
        
        public string fenladex_ug_ultraganttviewprintdocument_legend_key_progress
        {
            get { return @"fenladex_ug_ultraganttviewprintdocument_legend_key_progress"; }
        }
        
        public string fenladex_ug_ultraganttviewprintdocument_legend_key_summary
        {
            get { return @"fenladex_ug_ultraganttviewprintdocument_legend_key_summary"; }
        }
        
        public string fenladex_ug_ultraganttviewprintdocument_legend_key_task
        {
            get { return @"fenladex_ug_ultraganttviewprintdocument_legend_key_task"; }
        }
        
        /// <summary>
        /// The taskadded, taskadding, taskdeleted and taskdeleting keys form two pairs that differ
        /// only in their endings, so an exact match is needed to pick one.
        /// </summary>
        public string fenladex_ug_ultraganttview_taskadded
        {
            get { return @"fenladex_ug_ultraganttview_taskadded"; }
        }
        
        public string fenladex_ug_ultraganttview_taskadding
        {
            get { return @"fenladex_ug_ultraganttview_taskadding"; }
        }
        
        public string fenladex_ug_ultraganttview_taskdeleted
        {
            get { return @"fenladex_ug_ultraganttview_taskdeleted"; }
        }
        
        public string fenladex_ug_ultraganttview_taskdeleting
        {
            get { return @"fenladex_ug_ultraganttview_taskdeleting"; }
        }
        
        public string fenladex_ug_ultraganttview_taskdialogdisplaying
        {
            get { return @"fenladex_ug_ultraganttview_taskdialogdisplaying"; }
        }
        
        /// <summary>
        /// The ordinal common prefix of this key and the ultraganttviewprintdocument keys ends at
        /// fenladex_ug_ultragant, so grouping keys by the ultraganttview prefix leaves this one
        /// out.
        /// </summary>
        public string fenladex_ug_ultragantviewprintdocument_error_title
        {
            get { return @"fenladex_ug_ultragantviewprintdocument_error_title"; }
        }
        
        /// <summary>
        /// The third segment ultramonthviewsinglebase begins with ultramonthviewsingle, so
        /// StartsWith("fenladex_ug_ultramonthviewsingle") matches this key along with the two
        /// below.
        /// </summary>
        public string fenladex_ug_ultramonthviewsinglebase_p_showclicktoaddindicator
        {
            get { return @"fenladex_ug_ultramonthviewsinglebase_p_showclicktoaddindicator"; }
        }
        
        public string fenladex_ug_ultramonthviewsingle_e_weekheaderclicked
        {
            get { return @"fenladex_ug_ultramonthviewsingle_e_weekheaderclicked"; }
        }
        
        public string fenladex_ug_ultramonthviewsingle_p_weekheaderdisplaystyle
        {
            get { return @"fenladex_ug_ultramonthviewsingle_p_weekheaderdisplaystyle"; }
        }
        
        /// <summary>
        /// The order of properties in the source has no effect on what any getter returns; each
        /// stands alone.
        /// </summary>
        public string fenladex_ug_ultranavigationbaractionbutton_classdescription
        {
            get { return @"fenladex_ug_ultranavigationbaractionbutton_classdescription"; }
        }
        
        public string fenladex_ug_ultranavigationbaractionbutton_p_settings
        {
            get { return @"fenladex_ug_ultranavigationbaractionbutton_p_settings"; }
        }
        
        public string fenladex_ug_ultranavigationbaractionbutton_p_tooltiptext
        {
            get { return @"fenladex_ug_ultranavigationbaractionbutton_p_tooltiptext"; }
        }
        
        public string fenladex_ug_ultranavigationbaractionbutton_p_visible
        {
            get { return @"fenladex_ug_ultranavigationbaractionbutton_p_visible"; }
        }
        
        public string fenladex_ug_ultranavigationbaractionbuttonsettings_classdescription
        {
            get { return @"fenladex_ug_ultranavigationbaractionbuttonsettings_classdescription"; }
        }
        
        /// <summary>
        /// These three keys differ only in their final segment (appearance, hottrackappearance,
        /// pressedappearance), and the first is a suffix of the other two, so an
        /// EndsWith("appearance") test matches all three.
        /// </summary>
        public string fenladex_ug_ultranavigationbarbuttonappearances_p_appearance
        {
            get { return @"fenladex_ug_ultranavigationbarbuttonappearances_p_appearance"; }
        }
        
        public string fenladex_ug_ultranavigationbarbuttonappearances_p_hottrackappearance
        {
            get { return @"fenladex_ug_ultranavigationbarbuttonappearances_p_hottrackappearance"; }
        }
        
        public string fenladex_ug_ultranavigationbarbuttonappearances_p_pressedappearance
        {
            get { return @"fenladex_ug_ultranavigationbarbuttonappearances_p_pressedappearance"; }
        }
        
        public string fenladex_ug_ultranavigationbar_classdescription
        {
            get { return @"fenladex_ug_ultranavigationbar_classdescription"; }
        }
        
        /// <summary>
        /// Every key from here through selectedlocationchanging has e as its fourth segment and one
        /// more segment after it, so a split on '_' gives exactly five parts for each.
        /// </summary>
        public string fenladex_ug_ultranavigationbar_e_actionbuttonclicked
        {
            get { return @"fenladex_ug_ultranavigationbar_e_actionbuttonclicked"; }
        }
        
        public string fenladex_ug_ultranavigationbar_e_actionbuttontooltipdisplaying
        {
            get { return @"fenladex_ug_ultranavigationbar_e_actionbuttontooltipdisplaying"; }
        }
        
        /// <summary>
        /// The activelocationchanged and activelocationchanging keys differ only after
        /// activelocationchang, so code that trims endings would merge them; only the full string
        /// tells them apart.
        /// </summary>
        public string fenladex_ug_ultranavigationbar_e_activelocationchanged
        {
            get { return @"fenladex_ug_ultranavigationbar_e_activelocationchanged"; }
        }
        
        public string fenladex_ug_ultranavigationbar_e_activelocationchanging
        {
            get { return @"fenladex_ug_ultranavigationbar_e_activelocationchanging"; }
        }
        
        /// <summary>
        /// The four edit-mode keys form two pairs, entered/entering and exited/exiting, each pair
        /// differing only in its ending.
        /// </summary>
        public string fenladex_ug_ultranavigationbar_e_enterededitmode
        {
            get { return @"fenladex_ug_ultranavigationbar_e_enterededitmode"; }
        }
        
        public string fenladex_ug_ultranavigationbar_e_enteringeditmode
        {
            get { return @"fenladex_ug_ultranavigationbar_e_enteringeditmode"; }
        }
        
        public string fenladex_ug_ultranavigationbar_e_exitededitmode
        {
            get { return @"fenladex_ug_ultranavigationbar_e_exitededitmode"; }
        }
        
        public string fenladex_ug_ultranavigationbar_e_exitingeditmode
        {
            get { return @"fenladex_ug_ultranavigationbar_e_exitingeditmode"; }
        }
        
        public string fenladex_ug_ultranavigationbar_e_initializelocations
        {
            get { return @"fenladex_ug_ultranavigationbar_e_initializelocations"; }
        }
        
        /// <summary>
        /// Three location keys share locationexpand or locationcollapse in their last segment;
        /// locationexpanded and locationexpanding share all but their last three letters.
        /// </summary>
        public string fenladex_ug_ultranavigationbar_e_locationcollapsed
        {
            get { return @"fenladex_ug_ultranavigationbar_e_locationcollapsed"; }
        }
        
        public string fenladex_ug_ultranavigationbar_e_locationexpanded
        {
            get { return @"fenladex_ug_ultranavigationbar_e_locationexpanded"; }
        }
        
        public string fenladex_ug_ultranavigationbar_e_locationexpanding
        {
            get { return @"fenladex_ug_ultranavigationbar_e_locationexpanding"; }
        }
        
        public string fenladex_ug_ultranavigationbar_e_locationtooltipdisplaying
        {
            get { return @"fenladex_ug_ultranavigationbar_e_locationtooltipdisplaying"; }
        }
        
        /// <summary>
        /// The final segment navigationpathparseerror is one unsplit word; the getter returns it
        /// unchanged as part of the key and does no parsing of its own.
        /// </summary>
        public string fenladex_ug_ultranavigationbar_e_navigationpathparseerror
        {
            get { return @"fenladex_ug_ultranavigationbar_e_navigationpathparseerror"; }
        }
        
        public string fenladex_ug_ultranavigationbar_e_previouslocationsdropdownbuttontooltipdisplaying
        {
            get { return @"fenladex_ug_ultranavigationbar_e_previouslocationsdropdownbuttontooltipdisplaying"; }
        }
        
        public string fenladex_ug_ultranavigationbar_e_selectedlocationchanged
        {
            get { return @"fenladex_ug_ultranavigationbar_e_selectedlocationchanged"; }
        }
        
        public string fenladex_ug_ultranavigationbar_e_selectedlocationchanging
        {
            get { return @"fenladex_ug_ultranavigationbar_e_selectedlocationchanging"; }
        }
        
        /// <summary>
        /// From here through pathseparatorcannotbeempty, each key has exception as its fourth
        /// segment; reading any of them returns only the key text, not an exception object.
        /// </summary>
        public string fenladex_ug_ultranavigationbar_exception_cannotperformoperationonhiddenlocation
        {
            get { return @"fenladex_ug_ultranavigationbar_exception_cannotperformoperationonhiddenlocation"; }
        }
        
        public string fenladex_ug_ultranavigationbar_exception_expandedlocation
        {
            get { return @"fenladex_ug_ultranavigationbar_exception_expandedlocation"; }
        }
        
        public string fenladex_ug_ultranavigationbar_exception_locationtextcannotcontainseparator
        {
            get { return @"fenladex_ug_ultranavigationbar_exception_locationtextcannotcontainseparator"; }
        }
        
        public string fenladex_ug_ultranavigationbar_exception_mustbeassociatedwiththiscontrol
        {
            get { return @"fenladex_ug_ultranavigationbar_exception_mustbeassociatedwiththiscontrol"; }
        }
        
        /// <summary>
        /// This key is a prefix of the next one, pathseparatorcannotbeempty, so StartsWith matches
        /// both and only an exact comparison isolates it.
        /// </summary>
        public string fenladex_ug_ultranavigationbar_exception_pathseparator
        {
            get { return @"fenladex_ug_ultranavigationbar_exception_pathseparator"; }
        }
        
        public string fenladex_ug_ultranavigationbar_exception_pathseparatorcannotbeempty
        {
            get { return @"fenladex_ug_ultranavigationbar_exception_pathseparatorcannotbeempty"; }
        }
        
        public string fenladex_ug_ultranavigationbarlocation_classdescription
        {
            get { return @"fenladex_ug_ultranavigationbarlocation_classdescription"; }
        }
        
        /// <summary>
        /// The third segment here is ultranavigationbarlocation, which begins with
        /// ultranavigationbar; StartsWith("fenladex_ug_ultranavigationbar") matches this key as
        /// well as the bar's own keys.
        /// </summary>
        public string fenladex_ug_ultranavigationbarlocation_exception_cannotactivate
        {
            get { return @"fenladex_ug_ultranavigationbarlocation_exception_cannotactivate"; }
        }
        
        public string fenladex_ug_ultranavigationbarlocation_exception_cannotdeselectrootlocation
        {
            get { return @"fenladex_ug_ultranavigationbarlocation_exception_cannotdeselectrootlocation"; }
        }
        
        public string fenladex_ug_ultranavigationbarlocation_exception_cannotexpand
        {
            get { return @"fenladex_ug_ultranavigationbarlocation_exception_cannotexpand"; }
        }
        
        /// <summary>
        /// The key ending displaytext and the key ending text below share the trailing text, so an
        /// EndsWith("_text") test matches only the latter, while EndsWith("text") matches both.
        /// </summary>
        public string fenladex_ug_ultranavigationbarlocation_p_displaytext
        {
            get { return @"fenladex_ug_ultranavigationbarlocation_p_displaytext"; }
        }
        
        public string fenladex_ug_ultranavigationbarlocation_p_includetextinfullpath
        {
            get { return @"fenladex_ug_ultranavigationbarlocation_p_includetextinfullpath"; }
        }
        
        public string fenladex_ug_ultranavigationbarlocation_p_locations
        {
            get { return @"fenladex_ug_ultranavigationbarlocation_p_locations"; }
        }
        
        public string fenladex_ug_ultranavigationbarlocation_p_settings
        {
            get { return @"fenladex_ug_ultranavigationbarlocation_p_settings"; }
        }
        
        public string fenladex_ug_ultranavigationbarlocation_p_text
        {
            get { return @"fenladex_ug_ultranavigationbarlocation_p_text"; }
        }
        
        public string fenladex_ug_ultranavigationbarlocation_p_tooltiptext
        {
            get { return @"fenladex_ug_ultranavigationbarlocation_p_tooltiptext"; }
        }
        
        public string fenladex_ug_ultranavigationbarlocation_p_visible
        {
            get { return @"fenladex_ug_ultranavigationbarlocation_p_visible"; }
        }
        
        public string fenladex_ug_ultranavigationbarlocationsettings_classdescription
        {
            get { return @"fenladex_ug_ultranavigationbarlocationsettings_classdescription"; }
        }
        
        public string fenladex_ug_ultranavigationbarlocationsettings_exception_maximumdropdownitems
        {
            get { return @"fenladex_ug_ultranavigationbarlocationsettings_exception_maximumdropdownitems"; }
        }
        
        public string fenladex_ug_ultranavigationbarlocationsettings_p_activeappearance
        {
            get { return @"fenladex_ug_ultranavigationbarlocationsettings_p_activeappearance"; }
        }
        
        public string fenladex_ug_ultranavigationbarlocationsettings_p_dropdownbuttonvisible
        {
            get { return @"fenladex_ug_ultranavigationbarlocationsettings_p_dropdownbuttonvisible"; }
        }
        
        public string fenladex_ug_ultranavigationbarlocationsettings_p_locationsdropdownlistappearance
        {
            get { return @"fenladex_ug_ultranavigationbarlocationsettings_p_locationsdropdownlistappearance"; }
        }
        
        public string fenladex_ug_ultranavigationbarlocationsettings_p_maximumdropdownitems
        {
            get { return @"fenladex_ug_ultranavigationbarlocationsettings_p_maximumdropdownitems"; }
        }
        
        /// <summary>
        /// Like the other getters, this one needs no setup and returns the same interned literal on
        /// every call.
        /// </summary>
        public string fenladex_ug_ultranavigationbarlocationsettings_p_maximumtextbuttonwidth
        {
            get { return @"fenladex_ug_ultranavigationbarlocationsettings_p_maximumtextbuttonwidth"; }
        }
        
        public string fenladex_ug_ultranavigationbarlocationsettings_p_selectedappearance
        {
            get { return @"fenladex_ug_ultranavigationbarlocationsettings_p_selectedappearance"; }
        }
        
        public string fenladex_ug_ultranavigationbarlocationsettings_p_textbuttondisplaystyle
        {
            get { return @"fenladex_ug_ultranavigationbarlocationsettings_p_textbuttondisplaystyle"; }
        }
        
        /// <summary>
        /// This key is a prefix of actionbuttonsettings below, so StartsWith alone matches both.
        /// </summary>
        public string fenladex_ug_ultranavigationbar_p_actionbuttons
        {
            get { return @"fenladex_ug_ultranavigationbar_p_actionbuttons"; }
        }
        
        public string fenladex_ug_ultranavigationbar_p_actionbuttonsettings
        {
            get { return @"fenladex_ug_ultranavigationbar_p_actionbuttonsettings"; }
        }
        
        /// <summary>
        /// As with the desktop-alert pair, this key is a prefix of appearances on the next property
        /// and differs from it by a trailing s.
        /// </summary>
        public string fenladex_ug_ultranavigationbar_p_appearance
        {
            get { return @"fenladex_ug_ultranavigationbar_p_appearance"; }
        }
        
        public string fenladex_ug_ultranavigationbar_p_appearances
        {
            get { return @"fenladex_ug_ultranavigationbar_p_appearances"; }
        }
        
        public string fenladex_ug_ultranavigationbar_p_autosize
        {
            get { return @"fenladex_ug_ultranavigationbar_p_autosize"; }
        }
        
        public string fenladex_ug_ultranavigationbar_p_drawsfocusrect
        {
            get { return @"fenladex_ug_ultranavigationbar_p_drawsfocusrect"; }
        }
        
        /// <summary>
        /// This last key follows the same pattern: a getter with no parameters, no state and no
        /// side effects, whose literal matches the property name exactly.
        /// </summary>
        public string fenladex_ug_ultranavigationbar_p_editmodeappearance
        {
            get { return @"fenladex_ug_ultranavigationbar_p_editmodeappearance"; }
        }
    }
}
