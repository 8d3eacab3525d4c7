/*
 * Exposes a block of read-only string properties on the partial TranslationKeys class, each
 * returning what Accessors.EmbeddedStringReader.ReadString yields for one fixed integer key. No
 * property holds a field or caches a result, so every get makes a fresh ReadString call, and any
 * exception the reader raises reaches the caller unchanged because nothing here catches it. The
 * keys are literals that rise strictly in declaration order, from 380231 for
 * fenladex_ug_lc_appearance to 393387 for fenladex_ug_ld_ultraformattedtexteditor, and no two
 * properties here share a key. The class is partial and names Draritix.Data.ITranslationKeys, so
 * the members here and those in other parts of the class together form its implementation, and the
 * properties can be read in any order.
 */
namespace Draritix.Producer.Data
{
    public partial class TranslationKeys : Draritix.Data.ITranslationKeys
    {
        /// <summary>
        /// fenladex_ug_lc_appearance reads the lowest key in this part, 380231. Like every property
        /// below, it has only a getter and no backing field, so callers can't assign it, and its
        /// value is looked up again on each read.
        /// </summary>
        public string fenladex_ug_lc_appearance
        {
            get
            {
                // The key goes straight to ReadString as a compile-time literal, with no check or
                // change first. The string that comes back, or any exception, is whatever the
                // reader produces for 380231.
                return Accessors.EmbeddedStringReader.ReadString(380231);
            }
        }
        public string fenladex_ug_lc_behavior
        {
            get
            {
                // Reading this property twice makes two ReadString(380288) calls. Nothing in this
                // class stores the result, so a caller that reads it in a loop pays for a reader
                // lookup on every pass.
                return Accessors.EmbeddedStringReader.ReadString(380288);
            }
        }
        /// <summary>
        /// This property and fenladex_ug_lc_behavior differ only in spelling and read different keys,
        /// 380341 and 380288. Callers that use one spelling get that key's text, not the other's.
        /// Merging the two properties would change what one group of callers sees.
        /// </summary>
        public string fenladex_ug_lc_behaviour
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(380341);
            }
        }
        /// <summary>
        /// fenladex_ug_lc_collection reads 380396. It keeps the shape of its neighbours: one
        /// literal, one call, no branch, so editing one getter never affects another.
        /// </summary>
        public string fenladex_ug_lc_collection
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(380396);
            }
        }
        public string fenladex_ug_lc_data
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(380453);
            }
        }
        /// <summary>
        /// The gap between neighbouring keys changes from pair to pair. It is 45 from
        /// fenladex_ug_lc_data (380453) to this one (380498), then 69 to fenladex_ug_lc_default
        /// (380567), so no key can be worked out from its neighbour by a fixed step. Each one has
        /// to be read from its own getter.
        /// </summary>
        public string fenladex_ug_lc_datetimeinterval
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(380498);
            }
        }
        /// <summary>
        /// The name ends in default, a C# keyword, but as part of a longer identifier it needs no @
        /// prefix. The getter reads 380567.
        /// </summary>
        public string fenladex_ug_lc_default
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(380567);
            }
        }
        public string fenladex_ug_lc_design
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(380618);
            }
        }
        public string fenladex_ug_lc_display
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(380667);
            }
        }
        /// <summary>
        /// fenladex_ug_lc_dropdownresizehandleappearance reads 380718. It is the longest lc_ name,
        /// but the length of a name has no bearing on its key, which is the next lc_ literal after
        /// fenladex_ug_lc_display's 380667.
        /// </summary>
        public string fenladex_ug_lc_dropdownresizehandleappearance
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(380718);
            }
        }
        public string fenladex_ug_lc_layout
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(380815);
            }
        }
        public string fenladex_ug_lc_mask
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(380864);
            }
        }
        public string fenladex_ug_lc_misc
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(380909);
            }
        }
        public string fenladex_ug_lc_mouse
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(380954);
            }
        }
        public string fenladex_ug_lc_previouslocations
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(381001);
            }
        }
        /// <summary>
        /// The last segment of this name, property_changed, keeps an inner underscore, so the name
        /// has one more underscore-separated part than its neighbours. The getter still reads just
        /// one key, 381072.
        /// </summary>
        public string fenladex_ug_lc_property_changed
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(381072);
            }
        }
        public string fenladex_ug_lc_serialization
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(381141);
            }
        }
        public string fenladex_ug_lc_thumbnail
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(381204);
            }
        }
        public string fenladex_ug_lc_touch
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(381259);
            }
        }
        public string fenladex_ug_lc_userinteraction
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(381306);
            }
        }
        /// <summary>
        /// Four validator-named lc_ properties follow in a row, with keys 381373, 381448, 381527
        /// and 381602. Each returns its own text, so a caller that picks the wrong one of these
        /// close names gets a different string with no compile error.
        /// </summary>
        public string fenladex_ug_lc_validatorerrorimage
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(381373);
            }
        }
        public string fenladex_ug_lc_validatornotification
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(381448);
            }
        }
        public string fenladex_ug_lc_validatorvalidation
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(381527);
            }
        }
        /// <summary>
        /// fenladex_ug_lc_validatorvalidationcriteria extends the name of
        /// fenladex_ug_lc_validatorvalidation only by a suffix, yet it reads 381602 rather than
        /// 381527. It holds the highest lc_ key before the ld_ names begin.
        /// </summary>
        public string fenladex_ug_lc_validatorvalidationcriteria
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(381602);
            }
        }
        /// <summary>
        /// From here the names switch from the fenladex_ug_lc_ prefix to fenladex_ug_ld_, and the keys
        /// keep rising without a break. The _e_ and _p_ segments in later names follow the pattern
        /// of the opening description, which speaks of events and properties. The code itself
        /// treats both kinds the same: one key, one string.
        /// </summary>
        public string fenladex_ug_ld_animationcontrol
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(381693);
            }
        }
        public string fenladex_ug_ld_animationcontrol_e_statechanged
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(381762);
            }
        }
        /// <summary>
        /// This is the first of several names ending in _p_about. The others read 384809
        /// (menuiteminfo), 387592 (ultrabutton), 388393 (ultradropdownbutton) and 391790
        /// (ultraformattedlinklabel), while this one reads 381861. A shared ending never means a
        /// shared key.
        /// </summary>
        public string fenladex_ug_ld_animationcontrol_p_about
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(381861);
            }
        }
        public string fenladex_ug_ld_animationcontrol_p_animationsource
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(381946);
            }
        }
        public string fenladex_ug_ld_animationcontrol_p_autocenter
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(382051);
            }
        }
        public string fenladex_ug_ld_animationcontrol_p_autoplay
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(382146);
            }
        }
        /// <summary>
        /// Three properties end in borderstyle and read separate keys: this one 382237,
        /// fenladex_ug_ld_previewsettings_p_borderstyle 385076 and
        /// fenladex_ug_ld_ultraformattedlinklabel_p_autosize's neighbour
        /// fenladex_ug_ld_ultraformattedlinklabel_p_borderstyle 392233.
        /// </summary>
        public string fenladex_ug_ld_animationcontrol_p_borderstyle
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(382237);
            }
        }
        public string fenladex_ug_ld_animationcontrol_p_filename
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(382334);
            }
        }
        public string fenladex_ug_ld_animationcontrol_p_transparent
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(382425);
            }
        }
        /// <summary>
        /// fenladex_ug_ld_animationcontrol_p_usetimer reads 382522 and closes the animationcontrol
        /// group, whose keys run from 381693 to this one.
        /// </summary>
        public string fenladex_ug_ld_animationcontrol_p_usetimer
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(382522);
            }
        }
        /// <summary>
        /// fenladex_ug_ld_autosizecontrolbase_p_autosize reads 382613, and
        /// fenladex_ug_ld_ultraformattedlinklabel_p_autosize reads 392128. The two properties end
        /// in the same word but never return the same lookup.
        /// </summary>
        public string fenladex_ug_ld_autosizecontrolbase_p_autosize
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(382613);
            }
        }
        /// <summary>
        /// At least four properties end in appearance, each with its own key:
        /// fenladex_ug_lc_appearance 380231, this one 382710,
        /// fenladex_ug_ld_previewsettings_p_appearance 384983 and
        /// fenladex_ug_ld_ultraformattedlinklabel_p_appearance 392019.
        /// </summary>
        public string fenladex_ug_ld_controlbase_p_appearance
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(382710);
            }
        }
        /// <summary>
        /// This name differs from fenladex_ug_ld_controlbase_p_appearance by a single final s, and
        /// it reads 382795 instead of 382710. Both are string, so swapping one for the other at a
        /// call site compiles but changes the text shown.
        /// </summary>
        public string fenladex_ug_ld_controlbase_p_appearances
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(382795);
            }
        }
        public string fenladex_ug_ld_controlbase_p_hottrackappearance
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(382882);
            }
        }
        public string fenladex_ug_ld_controlbase_p_hottracking
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(382983);
            }
        }
        /// <summary>
        /// fenladex_ug_ld_controlbase_p_imagelist reads 383070. The next two image-related
        /// controlbase properties read 383153 and 383236, and they stay independent lookups despite
        /// the shared prefix.
        /// </summary>
        public string fenladex_ug_ld_controlbase_p_imagelist
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(383070);
            }
        }
        public string fenladex_ug_ld_controlbase_p_imagesize
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(383153);
            }
        }
        public string fenladex_ug_ld_controlbase_p_imagetransparentcolor
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(383236);
            }
        }
        /// <summary>
        /// fenladex_ug_ld_controlbase_p_padding reads 383343, while
        /// fenladex_ug_ld_ultraformattedlinklabel_p_padding reads 392595, so a padding string has
        /// to come from the property for the matching group.
        /// </summary>
        public string fenladex_ug_ld_controlbase_p_padding
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(383343);
            }
        }
        /// <summary>
        /// fenladex_ug_ld_controlbase_p_hottracking (382983) and this usehottracking property
        /// (383422) are two separate keys in the controlbase group. The same pair of endings
        /// appears again under ultraexpandablegroupbox with 390316 and 390534.
        /// </summary>
        public string fenladex_ug_ld_controlbase_p_usehottracking
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(383422);
            }
        }
        public string fenladex_ug_ld_controlbase_p_usemnemonic
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(383515);
            }
        }
        /// <summary>
        /// fenladex_ug_ld_controlbase_p_wraptext reads 383602 and is the last controlbase entry.
        /// fenladex_ug_ld_ultraformattedlinklabel_p_wraptext, near the end of this part, reads
        /// 393282.
        /// </summary>
        public string fenladex_ug_ld_controlbase_p_wraptext
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(383602);
            }
        }
        /// <summary>
        /// The controllayoutmanagerbase properties run from 383683 to 384145. They have the same
        /// one-call getter as every other property and share nothing with the controlbase group
        /// above, apart from the reader they call.
        /// </summary>
        public string fenladex_ug_ld_controllayoutmanagerbase_p_containercontrol
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(383683);
            }
        }
        public string fenladex_ug_ld_controllayoutmanagerbase_p_includeinlayout
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(383806);
            }
        }
        public string fenladex_ug_ld_controllayoutmanagerbase_p_margins
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(383927);
            }
        }
        public string fenladex_ug_ld_controllayoutmanagerbase_p_minimumsize
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(384032);
            }
        }
        public string fenladex_ug_ld_controllayoutmanagerbase_p_preferredsize
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(384145);
            }
        }
        /// <summary>
        /// The formattedlinkeditor entries read 384262 through 384688. The three event-style names
        /// come first, and the two hideselection and textsectionbreakmode names follow.
        /// </summary>
        public string fenladex_ug_ld_formattedlinkeditor_e_editstatechanged
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(384262);
            }
        }
        public string fenladex_ug_ld_formattedlinkeditor_e_parseerror
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(384375);
            }
        }
        public string fenladex_ug_ld_formattedlinkeditor_e_valuechanged
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(384476);
            }
        }
        public string fenladex_ug_ld_formattedlinkeditor_p_hideselection
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(384581);
            }
        }
        public string fenladex_ug_ld_formattedlinkeditor_p_textsectionbreakmode
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(384688);
            }
        }
        /// <summary>
        /// fenladex_ug_ld_menuiteminfo_p_about is the only menuiteminfo entry in this part and
        /// reads 384809.
        /// </summary>
        public string fenladex_ug_ld_menuiteminfo_p_about
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(384809);
            }
        }
        /// <summary>
        /// fenladex_ug_ld_previewsettings_p_acceptsfocus reads 384886, and
        /// fenladex_ug_ld_ultrabuttonbase_p_acceptsfocus reads 387002. This property opens the
        /// previewsettings run, which ends at 386617.
        /// </summary>
        public string fenladex_ug_ld_previewsettings_p_acceptsfocus
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(384886);
            }
        }
        public string fenladex_ug_ld_previewsettings_p_appearance
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(384983);
            }
        }
        public string fenladex_ug_ld_previewsettings_p_borderstyle
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(385076);
            }
        }
        public string fenladex_ug_ld_previewsettings_p_columns
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(385171);
            }
        }
        /// <summary>
        /// currentpageappearance and pageappearance are separate properties that read 385258 and
        /// 385597. The same is true of currentpagenumberappearance and pagenumberappearance, at
        /// 385373 and 385698.
        /// </summary>
        public string fenladex_ug_ld_previewsettings_p_currentpageappearance
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(385258);
            }
        }
        public string fenladex_ug_ld_previewsettings_p_currentpagenumberappearance
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(385373);
            }
        }
        public string fenladex_ug_ld_previewsettings_p_mousepanning
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(385500);
            }
        }
        public string fenladex_ug_ld_previewsettings_p_pageappearance
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(385597);
            }
        }
        public string fenladex_ug_ld_previewsettings_p_pagenumberappearance
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(385698);
            }
        }
        /// <summary>
        /// fenladex_ug_ld_previewsettings_p_pagenumberdisplaystyle reads 385811. Its name begins
        /// like pagenumberappearance's but it returns a different lookup.
        /// </summary>
        public string fenladex_ug_ld_previewsettings_p_pagenumberdisplaystyle
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(385811);
            }
        }
        public string fenladex_ug_ld_previewsettings_p_rows
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(385928);
            }
        }
        /// <summary>
        /// fenladex_ug_ld_previewsettings_p_scrollbarlook reads 386009, and
        /// fenladex_ug_ld_scrollbarlook_p_scrollbarlook further down reads 386706. Both end in
        /// scrollbarlook, yet each belongs to its own group and key.
        /// </summary>
        public string fenladex_ug_ld_previewsettings_p_scrollbarlook
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(386009);
            }
        }
        public string fenladex_ug_ld_previewsettings_p_scrollmode
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(386108);
            }
        }
        public string fenladex_ug_ld_previewsettings_p_scrolltipstyle
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(386201);
            }
        }
        /// <summary>
        /// The horizontal and vertical scrollbar properties read 386302 and 386421. Their names
        /// differ only in the direction word, so they are easy to swap by mistake.
        /// </summary>
        public string fenladex_ug_ld_previewsettings_p_showhorizontalscrollbar
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(386302);
            }
        }
        public string fenladex_ug_ld_previewsettings_p_showverticalscrollbar
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(386421);
            }
        }
        public string fenladex_ug_ld_previewsettings_p_zoom
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(386536);
            }
        }
        /// <summary>
        /// fenladex_ug_ld_previewsettings_p_zoommode reads 386617, and
        /// fenladex_ug_ld_previewsettings_p_zoom just above reads 386536. This is the last
        /// previewsettings key.
        /// </summary>
        public string fenladex_ug_ld_previewsettings_p_zoommode
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(386617);
            }
        }
        public string fenladex_ug_ld_scrollbarlook_p_scrollbarlook
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(386706);
            }
        }
        /// <summary>
        /// The two timepicker names carry no _e_ or _p_ segment, and they read 386801 for hours and
        /// 386870 for minutes.
        /// </summary>
        public string fenladex_ug_ld_timepicker_hours
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(386801);
            }
        }
        public string fenladex_ug_ld_timepicker_minutes
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(386870);
            }
        }
        /// <summary>
        /// fenladex_ug_ld_ultrabutton reads 386943. The ultrabuttonbase properties that follow read
        /// 387002 to 387497, and the ultrabutton_p_ ones after them read 387592 to 387948.
        /// Declaration order has no effect on which key a property uses.
        /// </summary>
        public string fenladex_ug_ld_ultrabutton
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(386943);
            }
        }
        public string fenladex_ug_ld_ultrabuttonbase_p_acceptsfocus
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(387002);
            }
        }
        public string fenladex_ug_ld_ultrabuttonbase_p_buttonstyle
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(387099);
            }
        }
        public string fenladex_ug_ld_ultrabuttonbase_p_dialogresult
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(387194);
            }
        }
        public string fenladex_ug_ld_ultrabuttonbase_p_pressedappearance
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(387291);
            }
        }
        /// <summary>
        /// fenladex_ug_ld_ultrabuttonbase_p_showfocusrect reads 387398, while
        /// fenladex_ug_ld_ultraexpandablegroupbox_p_showfocus reads 390427. The two names end
        /// differently and return different lookups.
        /// </summary>
        public string fenladex_ug_ld_ultrabuttonbase_p_showfocusrect
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(387398);
            }
        }
        public string fenladex_ug_ld_ultrabuttonbase_p_showoutline
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(387497);
            }
        }
        public string fenladex_ug_ld_ultrabutton_p_about
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(387592);
            }
        }
        public string fenladex_ug_ld_ultrabutton_p_autorepeat
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(387667);
            }
        }
        /// <summary>
        /// The two autorepeat timing properties read 387752 for delay and 387847 for interval.
        /// fenladex_ug_ld_ultrabutton_p_autorepeat, just above, has its own key, 387667.
        /// </summary>
        public string fenladex_ug_ld_ultrabutton_p_autorepeatdelay
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(387752);
            }
        }
        public string fenladex_ug_ld_ultrabutton_p_autorepeatinterval
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(387847);
            }
        }
        public string fenladex_ug_ld_ultrabutton_p_shapeimage
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(387948);
            }
        }
        /// <summary>
        /// fenladex_ug_ld_ultradesktopalert_about has no _p_ before about, unlike the other about
        /// names, and reads 388033. A caller that builds the name with _p_ would find no such
        /// property here.
        /// </summary>
        public string fenladex_ug_ld_ultradesktopalert_about
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(388033);
            }
        }
        /// <summary>
        /// The ultradropdownbutton entries run from 388116 for the bare name through 388694 for the
        /// style property, with the closedup and droppingdown names at 388191 and 388288.
        /// </summary>
        public string fenladex_ug_ld_ultradropdownbutton
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(388116);
            }
        }
        public string fenladex_ug_ld_ultradropdownbutton_e_closedup
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(388191);
            }
        }
        public string fenladex_ug_ld_ultradropdownbutton_e_droppingdown
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(388288);
            }
        }
        public string fenladex_ug_ld_ultradropdownbutton_p_about
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(388393);
            }
        }
        public string fenladex_ug_ld_ultradropdownbutton_p_popupitem
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(388484);
            }
        }
        public string fenladex_ug_ld_ultradropdownbutton_p_rightalignpopup
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(388583);
            }
        }
        public string fenladex_ug_ld_ultradropdownbutton_p_style
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(388694);
            }
        }
        public string fenladex_ug_ld_ultraexpandablegroupbox
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(388785);
            }
        }
        /// <summary>
        /// expandedstatechanged reads 388868 and expandedstatechanging reads 388998. Only the
        /// ending of the names differs, so choosing the wrong one compiles and returns the other
        /// text.
        /// </summary>
        public string fenladex_ug_ld_ultraexpandablegroupbox_e_expandedstatechanged
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(388868);
            }
        }
        public string fenladex_ug_ld_ultraexpandablegroupbox_e_expandedstatechanging
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(388998);
            }
        }
        public string fenladex_ug_ld_ultraexpandablegroupbox_p_expanded
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(389130);
            }
        }
        public string fenladex_ug_ld_ultraexpandablegroupbox_p_expansiondirection
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(389235);
            }
        }
        public string fenladex_ug_ld_ultraexpandablegroupbox_p_expansionindicator
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(389360);
            }
        }
        /// <summary>
        /// The three expansionindicator properties read 389360 for the plain one, 389485 for
        /// collapsed and 389629 for expanded.
        /// </summary>
        public string fenladex_ug_ld_ultraexpandablegroupbox_p_expansionindicatorcollapsed
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(389485);
            }
        }
        public string fenladex_ug_ld_ultraexpandablegroupbox_p_expansionindicatorexpanded
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(389629);
            }
        }
        public string fenladex_ug_ld_ultraexpandablegroupbox_p_headerclickaction
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(389771);
            }
        }
        /// <summary>
        /// The three header appearance properties read 389894 for collapsed, 390034 for expanded
        /// and 390172 for hot tracking. Each one is a separate lookup.
        /// </summary>
        public string fenladex_ug_ld_ultraexpandablegroupbox_p_headercollapsedappearance
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(389894);
            }
        }
        public string fenladex_ug_ld_ultraexpandablegroupbox_p_headerexpandedappearance
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(390034);
            }
        }
        public string fenladex_ug_ld_ultraexpandablegroupbox_p_headerhottrackingappearance
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(390172);
            }
        }
        public string fenladex_ug_ld_ultraexpandablegroupbox_p_hottracking
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(390316);
            }
        }
        public string fenladex_ug_ld_ultraexpandablegroupbox_p_showfocus
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(390427);
            }
        }
        /// <summary>
        /// fenladex_ug_ld_ultraexpandablegroupbox_p_usehottracking reads 390534 and closes the
        /// expandablegroupbox run, which began at 388785.
        /// </summary>
        public string fenladex_ug_ld_ultraexpandablegroupbox_p_usehottracking
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(390534);
            }
        }
        public string fenladex_ug_ld_ultraflowlayoutmanager
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(390651);
            }
        }
        /// <summary>
        /// fenladex_ug_ld_ultraflowlayoutmanager_p_alignment (390732) is separate from the
        /// horizontalalignment (390837) and verticalalignment (391184) properties.
        /// </summary>
        public string fenladex_ug_ld_ultraflowlayoutmanager_p_alignment
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(390732);
            }
        }
        public string fenladex_ug_ld_ultraflowlayoutmanager_p_horizontalalignment
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(390837);
            }
        }
        /// <summary>
        /// The horizontal and vertical gap properties read 390962 and 391305. The orientation and
        /// verticalalignment properties sit between them in both key and declaration order.
        /// </summary>
        public string fenladex_ug_ld_ultraflowlayoutmanager_p_horizontalgap
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(390962);
            }
        }
        public string fenladex_ug_ld_ultraflowlayoutmanager_p_orientation
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(391075);
            }
        }
        public string fenladex_ug_ld_ultraflowlayoutmanager_p_verticalalignment
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(391184);
            }
        }
        public string fenladex_ug_ld_ultraflowlayoutmanager_p_verticalgap
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(391305);
            }
        }
        public string fenladex_ug_ld_ultraflowlayoutmanager_p_wrapitems
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(391414);
            }
        }
        /// <summary>
        /// fenladex_ug_ld_ultraflowlayoutpanel reads 391519. It is separate from the
        /// ultraflowlayoutmanager entries above, whose keys end at 391414.
        /// </summary>
        public string fenladex_ug_ld_ultraflowlayoutpanel
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(391519);
            }
        }
        public string fenladex_ug_ld_ultraformattedlinklabel
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(391596);
            }
        }
        public string fenladex_ug_ld_ultraformattedlinklabel_e_linkclicked
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(391679);
            }
        }
        public string fenladex_ug_ld_ultraformattedlinklabel_p_about
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(391790);
            }
        }
        /// <summary>
        /// The four link appearance properties of ultraformattedlinklabel read separate keys:
        /// activelinkappearance 391889, hottracklinkappearance 392344, linkappearance 392478 and
        /// visitedlinkappearance 393150.
        /// </summary>
        public string fenladex_ug_ld_ultraformattedlinklabel_p_activelinkappearance
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(391889);
            }
        }
        public string fenladex_ug_ld_ultraformattedlinklabel_p_appearance
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(392019);
            }
        }
        public string fenladex_ug_ld_ultraformattedlinklabel_p_autosize
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(392128);
            }
        }
        public string fenladex_ug_ld_ultraformattedlinklabel_p_borderstyle
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(392233);
            }
        }
        public string fenladex_ug_ld_ultraformattedlinklabel_p_hottracklinkappearance
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(392344);
            }
        }
        public string fenladex_ug_ld_ultraformattedlinklabel_p_linkappearance
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(392478);
            }
        }
        public string fenladex_ug_ld_ultraformattedlinklabel_p_padding
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(392595);
            }
        }
        public string fenladex_ug_ld_ultraformattedlinklabel_p_showtitletooltips
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(392698);
            }
        }
        /// <summary>
        /// fenladex_ug_ld_ultraformattedlinklabel_p_treatvalueas reads 392821, and
        /// fenladex_ug_ld_ultraformattedlinklabel_p_value reads 393051. The shared word value
        /// doesn't link the two lookups.
        /// </summary>
        public string fenladex_ug_ld_ultraformattedlinklabel_p_treatvalueas
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(392821);
            }
        }
        public string fenladex_ug_ld_ultraformattedlinklabel_p_underlinelinks
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(392934);
            }
        }
        public string fenladex_ug_ld_ultraformattedlinklabel_p_value
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(393051);
            }
        }
        public string fenladex_ug_ld_ultraformattedlinklabel_p_visitedlinkappearance
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(393150);
            }
        }
        public string fenladex_ug_ld_ultraformattedlinklabel_p_wraptext
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(393282);
            }
        }
        /// <summary>
        /// fenladex_ug_ld_ultraformattedtexteditor holds the highest key in this part, 393387. No
        /// property here follows it, so it closes the rising sequence that began at 380231.
        /// </summary>
        public string fenladex_ug_ld_ultraformattedtexteditor
        {
            get
            {
                // Like every getter in this part, this one returns the reader's result directly.
                // Whatever ReadString gives for 393387, including null or an empty string, reaches
                // the caller unchanged.
                return Accessors.EmbeddedStringReader.ReadString(393387);
            }
        }
    }
}
