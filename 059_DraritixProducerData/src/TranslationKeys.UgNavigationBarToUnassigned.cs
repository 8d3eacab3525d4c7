/*
 * Gives every translation key from the navigation bar keys down to
 * fenladex_ug_unassignedowner_defaultname a text by passing one constant integer to
 * EmbeddedStringReader.ReadString. The class keeps no fields and no shared state, so it puts no
 * order on which properties a caller reads first. These expression-bodied getters act the same as
 * the block getters in the partial that holds the recurrence and reminder keys: each becomes a
 * get-only property whose whole body is that one call. In this file the integers rise in
 * declaration order from 535400 to 551958, and no value appears twice.
 */
using Accessors;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Draritix translated keys.
    /// </summary>
    public partial class TranslationKeys : ITranslationKeys
    {
        /// <summary>
        /// Each property is expression-bodied, so every read calls EmbeddedStringReader.ReadString
        /// again; this class keeps no cached copy. A caller that reads a key in a loop pays for the
        /// lookup on each pass.
        /// </summary>
        public string fenladex_ug_ultranavigationbar_p_hottrackappearance => EmbeddedStringReader.ReadString(535400);
        /// <summary>
        /// An expression body gives no setter, so assigning to this key or any other here fails to
        /// compile. A different text can come only from what ReadString returns, never from a
        /// caller.
        /// </summary>
        public string fenladex_ug_ultranavigationbar_p_imagesize => EmbeddedStringReader.ReadString(535509);
        public string fenladex_ug_ultranavigationbar_p_locationsettings => EmbeddedStringReader.ReadString(535600);
        /// <summary>
        /// A key inserted after this one would need a value strictly between 535705 and 535804 to
        /// keep the rising order this file follows. Reusing 535705 would send both keys through the
        /// identical call.
        /// </summary>
        public string fenladex_ug_ultranavigationbar_p_pathseparator => EmbeddedStringReader.ReadString(535705);
        /// <summary>
        /// The keys inside this settings group use the prefix
        /// ultranavigationbarpreviouslocationssettings, with no underscore after
        /// ultranavigationbar. Callers reach each key only by its exact member name, so the two
        /// spellings cannot be merged.
        /// </summary>
        public string fenladex_ug_ultranavigationbar_p_previouslocationssettings => EmbeddedStringReader.ReadString(535804);
        /// <summary>
        /// A key for exception text sits among property-description keys. The "exception" part of
        /// the name is what marks it, not its place in the file.
        /// </summary>
        public string fenladex_ug_ultranavigationbarpreviouslocationscollection_exception_cannotparsepathintolocation => EmbeddedStringReader.ReadString(535927);
        /// <summary>
        /// This is a different member from the dropdownbuttontooltiptext key in the settings group
        /// below. This one passes 536125 and that one passes 536977, so the two can carry different
        /// texts.
        /// </summary>
        public string fenladex_ug_ultranavigationbar_previouslocationsdropdownbuttontooltiptext => EmbeddedStringReader.ReadString(536125);
        /// <summary>
        /// All nine keys of this settings group start with the same prefix: one classdescription
        /// key followed by eight p_ keys. A search on that prefix finds the whole set.
        /// </summary>
        public string fenladex_ug_ultranavigationbarpreviouslocationssettings_classdescription => EmbeddedStringReader.ReadString(536279);
        public string fenladex_ug_ultranavigationbarpreviouslocationssettings_p_dropdownbuttonappearance => EmbeddedStringReader.ReadString(536431);
        /// <summary>
        /// The plain, hottrack and pressed dropdownbutton appearance keys each read their own
        /// argument (536431, 536603, 536791). One state's text can therefore change without
        /// touching the other two.
        /// </summary>
        public string fenladex_ug_ultranavigationbarpreviouslocationssettings_p_dropdownbuttonhottrackappearance => EmbeddedStringReader.ReadString(536603);
        public string fenladex_ug_ultranavigationbarpreviouslocationssettings_p_dropdownbuttonpressedappearance => EmbeddedStringReader.ReadString(536791);
        public string fenladex_ug_ultranavigationbarpreviouslocationssettings_p_dropdownbuttontooltiptext => EmbeddedStringReader.ReadString(536977);
        public string fenladex_ug_ultranavigationbarpreviouslocationssettings_p_dropdownbuttonvisible => EmbeddedStringReader.ReadString(537151);
        public string fenladex_ug_ultranavigationbarpreviouslocationssettings_p_dropdownlistappearance => EmbeddedStringReader.ReadString(537317);
        /// <summary>
        /// maximumdropdownitems and maximumitems are separate members with arguments 537485 and
        /// 537649. Reading one never yields the other's text.
        /// </summary>
        public string fenladex_ug_ultranavigationbarpreviouslocationssettings_p_maximumdropdownitems => EmbeddedStringReader.ReadString(537485);
        public string fenladex_ug_ultranavigationbarpreviouslocationssettings_p_maximumitems => EmbeddedStringReader.ReadString(537649);
        /// <summary>
        /// After the settings group the file returns to the ultranavigationbar_ prefix. Declaration
        /// order here follows the rising arguments, 537649 then 537797, rather than keeping every
        /// ultranavigationbar_ key together.
        /// </summary>
        public string fenladex_ug_ultranavigationbar_p_rootlocation => EmbeddedStringReader.ReadString(537797);
        public string fenladex_ug_ultranavigationbar_p_selectedlocationimagevisible => EmbeddedStringReader.ReadString(537894);
        /// <summary>
        /// Like every key, this exception-named key yields only a plain string. Building the
        /// message and throwing are left to whoever reads it.
        /// </summary>
        public string fenladex_ug_ultranavigationbarrootlocation_exception_cannotsetdropdownbuttonvisible => EmbeddedStringReader.ReadString(538024);
        /// <summary>
        /// The "h" keys here and the "v" keys below are the horizontal and vertical scroll menu
        /// entries of this control. Both sets have to stay complete, because each direction's menu
        /// reads its own keys.
        /// </summary>
        public string fenladex_ug_ultrapanel_contextmenuitem_h_leftedge => EmbeddedStringReader.ReadString(538198);
        public string fenladex_ug_ultrapanel_contextmenuitem_h_pageleft => EmbeddedStringReader.ReadString(538303);
        public string fenladex_ug_ultrapanel_contextmenuitem_h_pageright => EmbeddedStringReader.ReadString(538408);
        public string fenladex_ug_ultrapanel_contextmenuitem_h_rightedge => EmbeddedStringReader.ReadString(538515);
        /// <summary>
        /// scrollhere is in both the h and v sets, with 538622 here and 539367 below. A caller that
        /// reads the wrong member gets the other set's text.
        /// </summary>
        public string fenladex_ug_ultrapanel_contextmenuitem_h_scrollhere => EmbeddedStringReader.ReadString(538622);
        public string fenladex_ug_ultrapanel_contextmenuitem_h_scrollleft => EmbeddedStringReader.ReadString(538731);
        public string fenladex_ug_ultrapanel_contextmenuitem_h_scrollright => EmbeddedStringReader.ReadString(538840);
        /// <summary>
        /// The v set also has seven keys. top, bottom, pageup, pagedown, scrollup and scrolldown
        /// stand where the h set has its left and right edge, page and scroll keys, and scrollhere
        /// appears in both.
        /// </summary>
        public string fenladex_ug_ultrapanel_contextmenuitem_v_bottom => EmbeddedStringReader.ReadString(538951);
        public string fenladex_ug_ultrapanel_contextmenuitem_v_pagedown => EmbeddedStringReader.ReadString(539052);
        public string fenladex_ug_ultrapanel_contextmenuitem_v_pageup => EmbeddedStringReader.ReadString(539157);
        public string fenladex_ug_ultrapanel_contextmenuitem_v_scrolldown => EmbeddedStringReader.ReadString(539258);
        public string fenladex_ug_ultrapanel_contextmenuitem_v_scrollhere => EmbeddedStringReader.ReadString(539367);
        public string fenladex_ug_ultrapanel_contextmenuitem_v_scrollup => EmbeddedStringReader.ReadString(539476);
        public string fenladex_ug_ultrapanel_contextmenuitem_v_top => EmbeddedStringReader.ReadString(539581);
        /// <summary>
        /// This ultrapanel controls key is separate from the tilepanel key about adding a tile to
        /// the controls collection further down. They read 539676 and 544272.
        /// </summary>
        public string fenladex_ug_ultrapanel_invalidoperationexception_cannotmodifycontrols => EmbeddedStringReader.ReadString(539676);
        /// <summary>
        /// This is the only ultrasplitter key in this file.
        /// </summary>
        public string fenladex_ug_ultrasplitter_p_buttonstyle => EmbeddedStringReader.ReadString(539822);
        /// <summary>
        /// The print dialog has four keys. title and printingtitle are distinct members, 540186 and
        /// 540083, so each can hold its own caption.
        /// </summary>
        public string fenladex_ug_ultrastatusprintdialog_cancel => EmbeddedStringReader.ReadString(539907);
        public string fenladex_ug_ultrastatusprintdialog_label => EmbeddedStringReader.ReadString(539996);
        public string fenladex_ug_ultrastatusprintdialog_printingtitle => EmbeddedStringReader.ReadString(540083);
        public string fenladex_ug_ultrastatusprintdialog_title => EmbeddedStringReader.ReadString(540186);
        /// <summary>
        /// The three tile button tooltip keys cover close, large and normal. Their names join
        /// ultratile to the rest with no underscore, unlike the ultratile_ keys below.
        /// </summary>
        public string fenladex_ug_ultratilebuttontooltipclose => EmbeddedStringReader.ReadString(540273);
        public string fenladex_ug_ultratilebuttontooltipstatechangelarge => EmbeddedStringReader.ReadString(540358);
        public string fenladex_ug_ultratilebuttontooltipstatechangenormal => EmbeddedStringReader.ReadString(540465);
        public string fenladex_ug_ultratile_invalidoperationexception_cannotmodifymargin => EmbeddedStringReader.ReadString(540574);
        public string fenladex_ug_ultratile_invalidoperationexception_cannotsetdock => EmbeddedStringReader.ReadString(540714);
        public string fenladex_ug_ultratile_invalidoperationexception_cannotsetminimumsize => EmbeddedStringReader.ReadString(540844);
        public string fenladex_ug_ultratile_invalidoperationexception_cannotsetpositioninnormalmode => EmbeddedStringReader.ReadString(540988);
        /// <summary>
        /// The column and row out-of-range keys are separate members, 541150 and 541326. The key
        /// read has to match the coordinate that failed.
        /// </summary>
        public string fenladex_ug_ultratile_invalidoperationexception_positioninnormalmodecolumnoutofrange => EmbeddedStringReader.ReadString(541150);
        public string fenladex_ug_ultratile_invalidoperationexception_positioninnormalmoderowoutofrange => EmbeddedStringReader.ReadString(541326);
        /// <summary>
        /// large_defaultaction and normal_defaultaction pair with the large and normal tooltip keys
        /// above. Each reads its own argument.
        /// </summary>
        public string fenladex_ug_ultratile_large_defaultaction => EmbeddedStringReader.ReadString(541496);
        public string fenladex_ug_ultratile_normal_defaultaction => EmbeddedStringReader.ReadString(541585);
        /// <summary>
        /// The tile panel has six range keys: maximum and minimum columns and rows,
        /// maximumvisiblelargetiles and minimumtilesize. Each is an independent member, so code
        /// that checks a value reads the key for that value.
        /// </summary>
        public string fenladex_ug_ultratilepanel_argumentoutofrangeexception_maximumcolumnsoutofrange => EmbeddedStringReader.ReadString(541676);
        public string fenladex_ug_ultratilepanel_argumentoutofrangeexception_maximumrowsoutofrange => EmbeddedStringReader.ReadString(541842);
        public string fenladex_ug_ultratilepanel_argumentoutofrangeexception_maximumvisiblelargetilesoutofrange => EmbeddedStringReader.ReadString(542002);
        public string fenladex_ug_ultratilepanel_argumentoutofrangeexception_minimumcolumnsoutofrange => EmbeddedStringReader.ReadString(542188);
        public string fenladex_ug_ultratilepanel_argumentoutofrangeexception_minimumrowsoutofrange => EmbeddedStringReader.ReadString(542354);
        public string fenladex_ug_ultratilepanel_argumentoutofrangeexception_minimumtilesizeoutofrange => EmbeddedStringReader.ReadString(542514);
        /// <summary>
        /// This set matches the ultrapanel scroll menu set above key for key, but it reads its own
        /// arguments. Changing one set's text does not change the other's.
        /// </summary>
        public string fenladex_ug_ultratilepanel_contextmenuitem_h_leftedge => EmbeddedStringReader.ReadString(542682);
        public string fenladex_ug_ultratilepanel_contextmenuitem_h_pageleft => EmbeddedStringReader.ReadString(542795);
        public string fenladex_ug_ultratilepanel_contextmenuitem_h_pageright => EmbeddedStringReader.ReadString(542908);
        public string fenladex_ug_ultratilepanel_contextmenuitem_h_rightedge => EmbeddedStringReader.ReadString(543023);
        public string fenladex_ug_ultratilepanel_contextmenuitem_h_scrollhere => EmbeddedStringReader.ReadString(543138);
        public string fenladex_ug_ultratilepanel_contextmenuitem_h_scrollleft => EmbeddedStringReader.ReadString(543255);
        public string fenladex_ug_ultratilepanel_contextmenuitem_h_scrollright => EmbeddedStringReader.ReadString(543372);
        public string fenladex_ug_ultratilepanel_contextmenuitem_v_bottom => EmbeddedStringReader.ReadString(543491);
        public string fenladex_ug_ultratilepanel_contextmenuitem_v_pagedown => EmbeddedStringReader.ReadString(543600);
        public string fenladex_ug_ultratilepanel_contextmenuitem_v_pageup => EmbeddedStringReader.ReadString(543713);
        public string fenladex_ug_ultratilepanel_contextmenuitem_v_scrolldown => EmbeddedStringReader.ReadString(543822);
        public string fenladex_ug_ultratilepanel_contextmenuitem_v_scrollhere => EmbeddedStringReader.ReadString(543939);
        public string fenladex_ug_ultratilepanel_contextmenuitem_v_scrollup => EmbeddedStringReader.ReadString(544056);
        public string fenladex_ug_ultratilepanel_contextmenuitem_v_top => EmbeddedStringReader.ReadString(544169);
        public string fenladex_ug_ultratilepanel_invalidoperationexception_cannotaddtiletocontrolscollection => EmbeddedStringReader.ReadString(544272);
        /// <summary>
        /// cannotsetnormalmodedimensions and getpositionwheninlargemode are the tile panel's
        /// mode-related keys. They sit beside the column and row checks, but each reads its own
        /// argument.
        /// </summary>
        public string fenladex_ug_ultratilepanel_invalidoperationexception_cannotsetnormalmodedimensions => EmbeddedStringReader.ReadString(544452);
        public string fenladex_ug_ultratilepanel_invalidoperationexception_getpositionwheninlargemode => EmbeddedStringReader.ReadString(544624);
        /// <summary>
        /// This maximum-below-minimum key has a mirror further down,
        /// minimumcolumnsgreaterthanmaximumcolumns. The two are different members, 544790 and
        /// 545156, so each can phrase the same conflict from its own side.
        /// </summary>
        public string fenladex_ug_ultratilepanel_invalidoperationexception_maximumcolumnslessthanminimumcolumns => EmbeddedStringReader.ReadString(544790);
        /// <summary>
        /// This name says "minimumcolumns" while its neighbour below says "minimumrows". It stands
        /// as written because callers bind to the exact name.
        /// </summary>
        public string fenladex_ug_ultratilepanel_invalidoperationexception_maximumrowslessthanminimumcolumns => EmbeddedStringReader.ReadString(544976);
        /// <summary>
        /// Together with the key above and the two around it, this makes four conflict messages:
        /// two whose names mention only columns and two whose names mention rows.
        /// </summary>
        public string fenladex_ug_ultratilepanel_invalidoperationexception_minimumcolumnsgreaterthanmaximumcolumns => EmbeddedStringReader.ReadString(545156);
        public string fenladex_ug_ultratilepanel_invalidoperationexception_minimumrowsgreaterthanmaximumrows => EmbeddedStringReader.ReadString(545348);
        /// <summary>
        /// This key uses argumentexception and the next uses argumentoutofrangeexception. Both
        /// return only a string, so the exception type actually thrown is decided by the code that
        /// throws it.
        /// </summary>
        public string fenladex_ug_ultratilesettings_argumentexception_maximumsizeoutofrange => EmbeddedStringReader.ReadString(545528);
        public string fenladex_ug_ultratilesettings_argumentoutofrangeexception_headerextentoutofrange => EmbeddedStringReader.ReadString(545674);
        /// <summary>
        /// The timelineview keys use two infixes, e_ and exception_. Both kinds are plain strings
        /// and sit in one rising run from 545842 to 546366.
        /// </summary>
        public string fenladex_ug_ultratimelineview_e_datetimeintervalassociatedwithothercontrol => EmbeddedStringReader.ReadString(545842);
        public string fenladex_ug_ultratimelineview_e_ensureownervisible => EmbeddedStringReader.ReadString(545998);
        public string fenladex_ug_ultratimelineview_exception_beginappointmentedit => EmbeddedStringReader.ReadString(546105);
        /// <summary>
        /// minimumactivityduration and minimumappointmentresizeduration are separate keys, 546232
        /// and 546366, one for each duration limit.
        /// </summary>
        public string fenladex_ug_ultratimelineview_exception_minimumactivityduration => EmbeddedStringReader.ReadString(546232);
        public string fenladex_ug_ultratimelineview_exception_minimumappointmentresizeduration => EmbeddedStringReader.ReadString(546366);
        /// <summary>
        /// Ten ultratree keys follow, grouped by sub-prefix: ultratree_, ultratreenodecolumn_,
        /// ultratreenode_, ultratreenodelayoutinfo_ and ultratreeprintdocument_.
        /// </summary>
        public string fenladex_ug_ultratree_exception_activecellcolumnhasnodisplaycolumn => EmbeddedStringReader.ReadString(546518);
        public string fenladex_ug_ultratree_exception_cannotsettopnodetohiddennode => EmbeddedStringReader.ReadString(546658);
        public string fenladex_ug_ultratreenodecolumn_editorvalueinvalid => EmbeddedStringReader.ReadString(546785);
        public string fenladex_ug_ultratreenodecolumn_exception_maxlength => EmbeddedStringReader.ReadString(546892);
        public string fenladex_ug_ultratreenode_defaulttext => EmbeddedStringReader.ReadString(547001);
        public string fenladex_ug_ultratreenode_exception_bringcellintoview => EmbeddedStringReader.ReadString(547082);
        public string fenladex_ug_ultratreenodelayoutinfo_exception_invalidsize => EmbeddedStringReader.ReadString(547195);
        /// <summary>
        /// The three printdocument keys share the error_ infix. The title is read apart from the
        /// two messages, so any code that shows them together has to read both.
        /// </summary>
        public string fenladex_ug_ultratreeprintdocument_error_nodeistootall => EmbeddedStringReader.ReadString(547316);
        public string fenladex_ug_ultratreeprintdocument_error_nothingtoprint => EmbeddedStringReader.ReadString(547431);
        public string fenladex_ug_ultratreeprintdocument_error_title => EmbeddedStringReader.ReadString(547548);
        /// <summary>
        /// The validator run holds 32 keys from 547647 to 550990, in this order: class description,
        /// e_ keys, exception keys, extender keys, then p_ keys.
        /// </summary>
        public string fenladex_ug_ultravalidator_class_description => EmbeddedStringReader.ReadString(547647);
        public string fenladex_ug_ultravalidator_e_validating => EmbeddedStringReader.ReadString(547742);
        public string fenladex_ug_ultravalidator_e_validationerror => EmbeddedStringReader.ReadString(547827);
        /// <summary>
        /// cannotchangepropertyvaluewhilevalidating and validationalreadyinprogress below both name
        /// a validation already under way. They are still different members, 547922 and 548452.
        /// </summary>
        public string fenladex_ug_ultravalidator_exception_cannotchangepropertyvaluewhilevalidating => EmbeddedStringReader.ReadString(547922);
        public string fenladex_ug_ultravalidator_exception_errorimageblinkrate => EmbeddedStringReader.ReadString(548084);
        public string fenladex_ug_ultravalidator_exception_errorimagesize => EmbeddedStringReader.ReadString(548203);
        /// <summary>
        /// Four keys share the exception_validate_ infix. validationgroupnotassociated and
        /// validationgroupnotfound read 548606 and 548762 and cannot replace each other.
        /// </summary>
        public string fenladex_ug_ultravalidator_exception_validate_controlnotassociated => EmbeddedStringReader.ReadString(548312);
        public string fenladex_ug_ultravalidator_exception_validate_validationalreadyinprogress => EmbeddedStringReader.ReadString(548452);
        public string fenladex_ug_ultravalidator_exception_validate_validationgroupnotassociated => EmbeddedStringReader.ReadString(548606);
        public string fenladex_ug_ultravalidator_exception_validate_validationgroupnotfound => EmbeddedStringReader.ReadString(548762);
        /// <summary>
        /// The keys ending in 1 and 2 are separate entries with separate arguments. Neither one can
        /// stand in for the other.
        /// </summary>
        public string fenladex_ug_ultravalidator_exception_validationsettingsalreadyassociatedwithcontrol1 => EmbeddedStringReader.ReadString(548908);
        public string fenladex_ug_ultravalidator_exception_validationsettingsalreadyassociatedwithcontrol2 => EmbeddedStringReader.ReadString(549084);
        /// <summary>
        /// Unlike the two control keys above, this key names a validator. It is its own member with
        /// argument 549260.
        /// </summary>
        public string fenladex_ug_ultravalidator_exception_validationsettingsalreadyassociatedwithvalidator => EmbeddedStringReader.ReadString(549260);
        /// <summary>
        /// The two extender keys differ by the disposed-control case. The longer one, at 549578, is
        /// the key whose name covers a disposed control.
        /// </summary>
        public string fenladex_ug_ultravalidator_extender_cannotextendvalidationsettings => EmbeddedStringReader.ReadString(549438);
        public string fenladex_ug_ultravalidator_extender_cannotextendvalidationsettingsfordisposedcontrol => EmbeddedStringReader.ReadString(549578);
        /// <summary>
        /// The validator's p_ keys run down to validationtrigger, and six of them start with
        /// errorimage.
        /// </summary>
        public string fenladex_ug_ultravalidator_p_errorappearance => EmbeddedStringReader.ReadString(549754);
        public string fenladex_ug_ultravalidator_p_errorimagealignment => EmbeddedStringReader.ReadString(549849);
        /// <summary>
        /// p_errorimageblinkrate and exception_errorimageblinkrate are different members, 549952
        /// and 548084. The same holds for the two errorimagesize keys, 550259 and 548203, so a
        /// property text and its error text are looked up separately.
        /// </summary>
        public string fenladex_ug_ultravalidator_p_errorimageblinkrate => EmbeddedStringReader.ReadString(549952);
        public string fenladex_ug_ultravalidator_p_errorimageblinkstyle => EmbeddedStringReader.ReadString(550055);
        public string fenladex_ug_ultravalidator_p_errorimagepadding => EmbeddedStringReader.ReadString(550160);
        public string fenladex_ug_ultravalidator_p_errorimagesize => EmbeddedStringReader.ReadString(550259);
        public string fenladex_ug_ultravalidator_p_errorimagetransparentcolor => EmbeddedStringReader.ReadString(550352);
        public string fenladex_ug_ultravalidator_p_messageboxicon => EmbeddedStringReader.ReadString(550469);
        public string fenladex_ug_ultravalidator_p_notificationsettings => EmbeddedStringReader.ReadString(550562);
        public string fenladex_ug_ultravalidator_p_validatehiddencontrols => EmbeddedStringReader.ReadString(550667);
        public string fenladex_ug_ultravalidator_p_validationgroups => EmbeddedStringReader.ReadString(550776);
        public string fenladex_ug_ultravalidator_p_validationsettingsextender => EmbeddedStringReader.ReadString(550873);
        public string fenladex_ug_ultravalidator_p_validationtrigger => EmbeddedStringReader.ReadString(550990);
        /// <summary>
        /// The keys from here on name data-binding failures in plain words instead of following the
        /// control_kind_detail pattern above. Callers look them up by these exact names.
        /// </summary>
        public string fenladex_ug_unable_to_add_a_row => EmbeddedStringReader.ReadString(551089);
        /// <summary>
        /// There are two convert keys: the general from_to key and the one for a column's data
        /// type. They read 551158 and 551239.
        /// </summary>
        public string fenladex_ug_unable_to_convert_from_to => EmbeddedStringReader.ReadString(551158);
        public string fenladex_ug_unable_to_convert_the_value_to_the_columns_data_type => EmbeddedStringReader.ReadString(551239);
        public string fenladex_ug_unable_to_delete_the_row => EmbeddedStringReader.ReadString(551375);
        /// <summary>
        /// The currencymanager and list object keys name lookups that fail before any row is
        /// touched. Each still maps to one argument, 551454 and 551695.
        /// </summary>
        public string fenladex_ug_unable_to_get_the_currencymanager => EmbeddedStringReader.ReadString(551454);
        public string fenladex_ug_unable_to_retrieve_cell_value_propertydescriptorgetvalue => EmbeddedStringReader.ReadString(551551);
        public string fenladex_ug_unable_to_retrieve_list_object => EmbeddedStringReader.ReadString(551695);
        public string fenladex_ug_unable_to_update_the_data_value => EmbeddedStringReader.ReadString(551786);
        /// <summary>
        /// The update keys for data value and row are separate members, 551786 and 551879. A caller
        /// picks the one that matches what failed to update.
        /// </summary>
        public string fenladex_ug_unable_to_update_the_row => EmbeddedStringReader.ReadString(551879);
        /// <summary>
        /// This is the last key. A new key added after it needs its own argument, distinct from
        /// every one above.
        /// </summary>
        public string fenladex_ug_unassignedowner_defaultname => EmbeddedStringReader.ReadString(551958);
    }
}
