/*
 * Exposes read-only string properties, each of which produces one piece of text at the moment it
 * is read. Every getter follows the same two-step path: it passes a fixed integer to
 * EmbeddedStringReader.ReadString, then hands that call's string to GetTranslation and returns the
 * result unchanged. Nothing is stored in fields, so each read repeats both calls and reflects
 * whatever GetTranslation yields at that time. The properties share no state with one another in
 * this code and can be read in any order. The integer arguments rise steadily from the first
 * property to the last.
 */
using Accessors;

namespace Draritix.Producer.Data
{
    public partial class Translations: Draritix.Data.TranslationsBase
    {
        /// <summary>
        /// The integer literal is the only thing that tells one getter apart from another. The
        /// property name plays no part in the lookup, so renaming a property leaves its returned
        /// text as it was, while editing the literal changes which string is read.
        /// </summary>
        public string fenladex_ug_ld_ultratilepanel_p_dropareaappearance
        { get { return GetTranslation(EmbeddedStringReader.ReadString(407653)); } }
        /// <summary>
        /// Like every getter here, this one has no null or empty check of its own. Whatever
        /// ReadString returns goes straight into GetTranslation, and any exception thrown by either
        /// call reaches whoever read the property.
        /// </summary>
        public string fenladex_ug_ld_ultratilepanel_p_dropareaborderstyle
        { get { return GetTranslation(EmbeddedStringReader.ReadString(407760)); } }
        public string fenladex_ug_ld_ultratilepanel_p_emptytileareaappearance
        { get { return GetTranslation(EmbeddedStringReader.ReadString(407869)); } }
        public string fenladex_ug_ld_ultratilepanel_p_emptytileareaborderstyle
        { get { return GetTranslation(EmbeddedStringReader.ReadString(407986)); } }
        /// <summary>
        /// Even where a name suggests a non-text setting, the property type is string and the body
        /// is the same two calls, so nothing here returns or converts any other kind of value.
        /// </summary>
        public string fenladex_ug_ld_ultratilepanel_p_imagelist
        { get { return GetTranslation(EmbeddedStringReader.ReadString(408105)); } }
        public string fenladex_ug_ld_ultratilepanel_p_largetileorientation
        { get { return GetTranslation(EmbeddedStringReader.ReadString(408194)); } }
        public string fenladex_ug_ld_ultratilepanel_p_largetileposition
        { get { return GetTranslation(EmbeddedStringReader.ReadString(408305)); } }
        public string fenladex_ug_ld_ultratilepanel_p_maximumcolumns
        { get { return GetTranslation(EmbeddedStringReader.ReadString(408410)); } }
        public string fenladex_ug_ld_ultratilepanel_p_maximumrows
        { get { return GetTranslation(EmbeddedStringReader.ReadString(408509)); } }
        public string fenladex_ug_ld_ultratilepanel_p_maximumvisiblelargetiles
        { get { return GetTranslation(EmbeddedStringReader.ReadString(408602)); } }
        public string fenladex_ug_ld_ultratilepanel_p_minimumcolumns
        { get { return GetTranslation(EmbeddedStringReader.ReadString(408721)); } }
        public string fenladex_ug_ld_ultratilepanel_p_minimumrows
        { get { return GetTranslation(EmbeddedStringReader.ReadString(408820)); } }
        public string fenladex_ug_ld_ultratilepanel_p_minimumtilesize
        { get { return GetTranslation(EmbeddedStringReader.ReadString(408913)); } }
        public string fenladex_ug_ld_ultratilepanel_p_scrollbarlook
        { get { return GetTranslation(EmbeddedStringReader.ReadString(409014)); } }
        public string fenladex_ug_ld_ultratilepanel_p_tiles
        { get { return GetTranslation(EmbeddedStringReader.ReadString(409111)); } }
        public string fenladex_ug_ld_ultratilepanel_p_tilesettings
        { get { return GetTranslation(EmbeddedStringReader.ReadString(409192)); } }
        /// <summary>
        /// The prefix changes to ultratile_p here, but the body does not. The literal 409287
        /// follows 409192 on the property above, which keeps the ascending run intact across the
        /// change of prefix.
        /// </summary>
        public string fenladex_ug_ld_ultratile_p_caption
        { get { return GetTranslation(EmbeddedStringReader.ReadString(409287)); } }
        public string fenladex_ug_ld_ultratile_p_control
        { get { return GetTranslation(EmbeddedStringReader.ReadString(409362)); } }
        public string fenladex_ug_ld_ultratile_p_settings
        { get { return GetTranslation(EmbeddedStringReader.ReadString(409437)); } }
        public string fenladex_ug_ld_ultratile_p_state
        { get { return GetTranslation(EmbeddedStringReader.ReadString(409514)); } }
        /// <summary>
        /// The steps between literals are not uniform. For example, 409585 minus 409514 on the
        /// previous property is 71, while the next step to 409682 is 97. A new property's argument
        /// therefore cannot be worked out by adding a fixed step to its neighbour's.
        /// </summary>
        public string fenladex_ug_ld_ultratilesettings_p_appearance
        { get { return GetTranslation(EmbeddedStringReader.ReadString(409585)); } }
        public string fenladex_ug_ld_ultratilesettings_p_borderstyle
        { get { return GetTranslation(EmbeddedStringReader.ReadString(409682)); } }
        public string fenladex_ug_ld_ultratilesettings_p_closebuttonappearance
        { get { return GetTranslation(EmbeddedStringReader.ReadString(409781)); } }
        /// <summary>
        /// This is one of the longest names in the run, and its getter body is still identical to
        /// the short ones. Name length has no effect on how the property behaves at runtime.
        /// </summary>
        public string fenladex_ug_ld_ultratilesettings_p_closebuttonhottrackappearance
        { get { return GetTranslation(EmbeddedStringReader.ReadString(409900)); } }
        public string fenladex_ug_ld_ultratilesettings_p_headerappearance
        { get { return GetTranslation(EmbeddedStringReader.ReadString(410036)); } }
        public string fenladex_ug_ld_ultratilesettings_p_headerextent
        { get { return GetTranslation(EmbeddedStringReader.ReadString(410145)); } }
        public string fenladex_ug_ld_ultratilesettings_p_headerposition
        { get { return GetTranslation(EmbeddedStringReader.ReadString(410246)); } }
        public string fenladex_ug_ld_ultratilesettings_p_maximumsize
        { get { return GetTranslation(EmbeddedStringReader.ReadString(410351)); } }
        public string fenladex_ug_ld_ultratilesettings_p_showclosebutton
        { get { return GetTranslation(EmbeddedStringReader.ReadString(410450)); } }
        public string fenladex_ug_ld_ultratilesettings_p_showstatechangebutton
        { get { return GetTranslation(EmbeddedStringReader.ReadString(410557)); } }
        public string fenladex_ug_ld_ultratilesettings_p_showtileshadow
        { get { return GetTranslation(EmbeddedStringReader.ReadString(410676)); } }
        public string fenladex_ug_ld_ultratilesettings_p_statechangebuttonlargeappearance
        { get { return GetTranslation(EmbeddedStringReader.ReadString(410781)); } }
        public string fenladex_ug_ld_ultratilesettings_p_statechangebuttonlargehottrackappearance
        { get { return GetTranslation(EmbeddedStringReader.ReadString(410923)); } }
        public string fenladex_ug_ld_ultratilesettings_p_statechangebuttonnormalappearance
        { get { return GetTranslation(EmbeddedStringReader.ReadString(411081)); } }
        public string fenladex_ug_ld_ultratilesettings_p_statechangebuttonnormalhottrackappearance
        { get { return GetTranslation(EmbeddedStringReader.ReadString(411225)); } }
        /// <summary>
        /// The le_ properties are also evaluated on demand. A text fetched while building an
        /// exception message therefore reflects GetTranslation's result at that moment, not one
        /// captured when the object was created.
        /// </summary>
        public string fenladex_ug_le_argumentoutofrangeexception_valueerror
        { get { return GetTranslation(EmbeddedStringReader.ReadString(411385)); } }
        public string fenladex_ug_le_documentencryptedexception_defaultmessage
        { get { return GetTranslation(EmbeddedStringReader.ReadString(411498)); } }
        public string fenladex_ug_le_documentnotset
        { get { return GetTranslation(EmbeddedStringReader.ReadString(411617)); } }
        public string fenladex_ug_le_encryptionalgorithmnotsupportedexception_defaultmessage
        { get { return GetTranslation(EmbeddedStringReader.ReadString(411682)); } }
        /// <summary>
        /// The nine numbered properties, _exception_0 through _exception_8, differ only in their
        /// literals. These step by exactly 61 each time: 411830, 411891, 411952 and so on up to
        /// 412318. Each property still makes its own pair of calls when read.
        /// </summary>
        public string fenladex_ug_le__exception_0
        { get { return GetTranslation(EmbeddedStringReader.ReadString(411830)); } }
        public string fenladex_ug_le__exception_1
        { get { return GetTranslation(EmbeddedStringReader.ReadString(411891)); } }
        public string fenladex_ug_le__exception_2
        { get { return GetTranslation(EmbeddedStringReader.ReadString(411952)); } }
        public string fenladex_ug_le__exception_3
        { get { return GetTranslation(EmbeddedStringReader.ReadString(412013)); } }
        public string fenladex_ug_le__exception_4
        { get { return GetTranslation(EmbeddedStringReader.ReadString(412074)); } }
        public string fenladex_ug_le__exception_5
        { get { return GetTranslation(EmbeddedStringReader.ReadString(412135)); } }
        public string fenladex_ug_le__exception_6
        { get { return GetTranslation(EmbeddedStringReader.ReadString(412196)); } }
        public string fenladex_ug_le__exception_7
        { get { return GetTranslation(EmbeddedStringReader.ReadString(412257)); } }
        public string fenladex_ug_le__exception_8
        { get { return GetTranslation(EmbeddedStringReader.ReadString(412318)); } }
        /// <summary>
        /// The step of 61 carries on once more, from 412318 to 412379, before the spacing becomes
        /// irregular again with 412466 on the next property.
        /// </summary>
        public string fenladex_ug_le_formatexception_typeerror
        { get { return GetTranslation(EmbeddedStringReader.ReadString(412379)); } }
        public string fenladex_ug_le_invalidbuttonextent
        { get { return GetTranslation(EmbeddedStringReader.ReadString(412466)); } }
        public string fenladex_ug_le_invaliddockstyle
        { get { return GetTranslation(EmbeddedStringReader.ReadString(412541)); } }
        public string fenladex_ug_le_invaliddragindicatoropacity
        { get { return GetTranslation(EmbeddedStringReader.ReadString(412610)); } }
        public string fenladex_ug_le_invalidobjectinstance
        { get { return GetTranslation(EmbeddedStringReader.ReadString(412701)); } }
        public string fenladex_ug_le_invalidpasswordexception_defaultmessage
        { get { return GetTranslation(EmbeddedStringReader.ReadString(412780)); } }
        public string fenladex_ug_le_propertyvalueoutofrange
        { get { return GetTranslation(EmbeddedStringReader.ReadString(412895)); } }
        /// <summary>
        /// less_than and less_than_or_equal_to sit among the le_ names, yet their literals 412978
        /// and 413027 still continue the ascending run. Position in the file and argument order
        /// agree here as well.
        /// </summary>
        public string fenladex_ug_less_than
        { get { return GetTranslation(EmbeddedStringReader.ReadString(412978)); } }
        public string fenladex_ug_less_than_or_equal_to
        { get { return GetTranslation(EmbeddedStringReader.ReadString(413027)); } }
        public string fenladex_ug_le_ultraexpandablegroupbox_0
        { get { return GetTranslation(EmbeddedStringReader.ReadString(413100)); } }
        public string fenladex_ug_le_ultraexpandablegroupbox_1
        { get { return GetTranslation(EmbeddedStringReader.ReadString(413187)); } }
        public string fenladex_ug_like
        { get { return GetTranslation(EmbeddedStringReader.ReadString(413274)); } }
        /// <summary>
        /// Four consecutive properties end in accessibleobject names. Each has its own literal
        /// (413313, 413463, 413613, 413751), so changing one does not affect the others even though
        /// their names share most of their text.
        /// </summary>
        public string fenladex_ug_locationdropdownbuttonelementaccessibleobject_defaultaction
        { get { return GetTranslation(EmbeddedStringReader.ReadString(413313)); } }
        public string fenladex_ug_locationdropdownbuttonuielementaccessibleobject_displayname
        { get { return GetTranslation(EmbeddedStringReader.ReadString(413463)); } }
        public string fenladex_ug_locationlistitemuielementaccessibleobject_displayname
        { get { return GetTranslation(EmbeddedStringReader.ReadString(413613)); } }
        public string fenladex_ug_locationtextbuttonuielementaccessibleobject_displayname
        { get { return GetTranslation(EmbeddedStringReader.ReadString(413751)); } }
        /// <summary>
        /// loc_day and loc_days are separate getters with separate literals, 413893 and 413938.
        /// Nothing in this code picks a singular or plural form, so a caller must choose which
        /// property to read. The same holds for the hour, minute, month, week and year pairs below.
        /// </summary>
        public string fenladex_ug_loc_day
        { get { return GetTranslation(EmbeddedStringReader.ReadString(413893)); } }
        public string fenladex_ug_loc_days
        { get { return GetTranslation(EmbeddedStringReader.ReadString(413938)); } }
        public string fenladex_ug_loc_daysofweekcombo_day
        { get { return GetTranslation(EmbeddedStringReader.ReadString(413985)); } }
        public string fenladex_ug_loc_daysofweekcombo_weekday
        { get { return GetTranslation(EmbeddedStringReader.ReadString(414062)); } }
        public string fenladex_ug_loc_daysofweekcombo_weekendday
        { get { return GetTranslation(EmbeddedStringReader.ReadString(414147)); } }
        /// <summary>
        /// loc_first, loc_second, loc_third, loc_fourth and loc_last are spread through the run in
        /// name order rather than kept together. Each is still an independent getter with its own
        /// literal.
        /// </summary>
        public string fenladex_ug_loc_first
        { get { return GetTranslation(EmbeddedStringReader.ReadString(414238)); } }
        public string fenladex_ug_loc_fourth
        { get { return GetTranslation(EmbeddedStringReader.ReadString(414287)); } }
        public string fenladex_ug_loc_hour
        { get { return GetTranslation(EmbeddedStringReader.ReadString(414338)); } }
        public string fenladex_ug_loc_hours
        { get { return GetTranslation(EmbeddedStringReader.ReadString(414385)); } }
        public string fenladex_ug_loc_last
        { get { return GetTranslation(EmbeddedStringReader.ReadString(414434)); } }
        public string fenladex_ug_loc_minute
        { get { return GetTranslation(EmbeddedStringReader.ReadString(414481)); } }
        public string fenladex_ug_loc_minutes
        { get { return GetTranslation(EmbeddedStringReader.ReadString(414532)); } }
        public string fenladex_ug_loc_month
        { get { return GetTranslation(EmbeddedStringReader.ReadString(414585)); } }
        public string fenladex_ug_loc_months
        { get { return GetTranslation(EmbeddedStringReader.ReadString(414634)); } }
        public string fenladex_ug_loc_second
        { get { return GetTranslation(EmbeddedStringReader.ReadString(414685)); } }
        public string fenladex_ug_loc_third
        { get { return GetTranslation(EmbeddedStringReader.ReadString(414736)); } }
        public string fenladex_ug_loc_week
        { get { return GetTranslation(EmbeddedStringReader.ReadString(414785)); } }
        public string fenladex_ug_loc_weeks
        { get { return GetTranslation(EmbeddedStringReader.ReadString(414832)); } }
        public string fenladex_ug_loc_year
        { get { return GetTranslation(EmbeddedStringReader.ReadString(414881)); } }
        public string fenladex_ug_loc_years
        { get { return GetTranslation(EmbeddedStringReader.ReadString(414928)); } }
        /// <summary>
        /// loc_zerominutes is a separate property from loc_minute and loc_minutes, with its own
        /// literal 414977. Reading it involves neither of those properties.
        /// </summary>
        public string fenladex_ug_loc_zerominutes
        { get { return GetTranslation(EmbeddedStringReader.ReadString(414977)); } }
        /// <summary>
        /// These two long-named properties return plain strings like the rest. Any use of them as
        /// tokens happens in code that reads them, not here.
        /// </summary>
        public string fenladex_ug_logicaldayduration_typeconverter_defaultvaluetoken
        { get { return GetTranslation(EmbeddedStringReader.ReadString(415038)); } }
        public string fenladex_ug_logicaldayoffset_typeconverter_defaultvaluetoken
        { get { return GetTranslation(EmbeddedStringReader.ReadString(415170)); } }
        /// <summary>
        /// log_operator_and and log_operator_or evaluate nothing logical. They only return the text
        /// produced for literals 415297 and 415360.
        /// </summary>
        public string fenladex_ug_log_operator_and
        { get { return GetTranslation(EmbeddedStringReader.ReadString(415297)); } }
        public string fenladex_ug_log_operator_or
        { get { return GetTranslation(EmbeddedStringReader.ReadString(415360)); } }
        /// <summary>
        /// Most entries in the ls_spellcheckform group are paired with an _accessibledescription
        /// counterpart. Each member of a pair is an independent getter, so updating one literal
        /// leaves its partner untouched.
        /// </summary>
        public string fenladex_ug_ls_spellcheckform
        { get { return GetTranslation(EmbeddedStringReader.ReadString(415421)); } }
        public string fenladex_ug_ls_spellcheckform_accessibledescription
        { get { return GetTranslation(EmbeddedStringReader.ReadString(415486)); } }
        public string fenladex_ug_ls_spellcheckform_btaddtodictionary
        { get { return GetTranslation(EmbeddedStringReader.ReadString(415595)); } }
        public string fenladex_ug_ls_spellcheckform_btaddtodictionary_accessibledescription
        { get { return GetTranslation(EmbeddedStringReader.ReadString(415696)); } }
        public string fenladex_ug_ls_spellcheckform_btchange
        { get { return GetTranslation(EmbeddedStringReader.ReadString(415842)); } }
        public string fenladex_ug_ls_spellcheckform_btchange_accessibledescription
        { get { return GetTranslation(EmbeddedStringReader.ReadString(415925)); } }
        public string fenladex_ug_ls_spellcheckform_btchangeall
        { get { return GetTranslation(EmbeddedStringReader.ReadString(416052)); } }
        public string fenladex_ug_ls_spellcheckform_btchangeall_accessibledescription
        { get { return GetTranslation(EmbeddedStringReader.ReadString(416141)); } }
        /// <summary>
        /// btclose_1 and btclose_2 are distinct properties with distinct literals, 416275 and
        /// 416490, as are btignoreonce_1 and btignoreonce_2 further down. They may resolve to
        /// different texts even though they share a stem.
        /// </summary>
        public string fenladex_ug_ls_spellcheckform_btclose_1
        { get { return GetTranslation(EmbeddedStringReader.ReadString(416275)); } }
        public string fenladex_ug_ls_spellcheckform_btclose_1_accessibledescription
        { get { return GetTranslation(EmbeddedStringReader.ReadString(416360)); } }
        public string fenladex_ug_ls_spellcheckform_btclose_2
        { get { return GetTranslation(EmbeddedStringReader.ReadString(416490)); } }
        public string fenladex_ug_ls_spellcheckform_btclose_2_accessibledescription
        { get { return GetTranslation(EmbeddedStringReader.ReadString(416575)); } }
        public string fenladex_ug_ls_spellcheckform_btignoreall
        { get { return GetTranslation(EmbeddedStringReader.ReadString(416705)); } }
        public string fenladex_ug_ls_spellcheckform_btignoreall_accessibledescription
        { get { return GetTranslation(EmbeddedStringReader.ReadString(416794)); } }
        public string fenladex_ug_ls_spellcheckform_btignoreonce_1
        { get { return GetTranslation(EmbeddedStringReader.ReadString(416928)); } }
        public string fenladex_ug_ls_spellcheckform_btignoreonce_1_accessibledescription
        { get { return GetTranslation(EmbeddedStringReader.ReadString(417023)); } }
        public string fenladex_ug_ls_spellcheckform_btignoreonce_2
        { get { return GetTranslation(EmbeddedStringReader.ReadString(417163)); } }
        public string fenladex_ug_ls_spellcheckform_btignoreonce_2_accessibledescription
        { get { return GetTranslation(EmbeddedStringReader.ReadString(417258)); } }
        public string fenladex_ug_ls_spellcheckform_btundo
        { get { return GetTranslation(EmbeddedStringReader.ReadString(417398)); } }
        public string fenladex_ug_ls_spellcheckform_btundo_accessibledescription
        { get { return GetTranslation(EmbeddedStringReader.ReadString(417477)); } }
        /// <summary>
        /// The ellipsis property is read through the same ReadString and GetTranslation path as
        /// full captions. Even a short piece of text costs the same two calls per read.
        /// </summary>
        public string fenladex_ug_ls_spellcheckform_ellipsis
        { get { return GetTranslation(EmbeddedStringReader.ReadString(417600)); } }
        public string fenladex_ug_ls_spellcheckform_lbchangeto
        { get { return GetTranslation(EmbeddedStringReader.ReadString(417683)); } }
        public string fenladex_ug_ls_spellcheckform_lbchangeto_accessibledescription
        { get { return GetTranslation(EmbeddedStringReader.ReadString(417770)); } }
        public string fenladex_ug_ls_spellcheckform_lberrorsfound
        { get { return GetTranslation(EmbeddedStringReader.ReadString(417902)); } }
        public string fenladex_ug_ls_spellcheckform_lbsuggestions
        { get { return GetTranslation(EmbeddedStringReader.ReadString(417995)); } }
        /// <summary>
        /// Names ending in _standard_time are scattered among unrelated ones such as march and
        /// match rather than grouped together. Finding every such property means searching by name
        /// across the whole run.
        /// </summary>
        public string fenladex_ug_magadan_standard_time
        { get { return GetTranslation(EmbeddedStringReader.ReadString(418088)); } }
        public string fenladex_ug_march
        { get { return GetTranslation(EmbeddedStringReader.ReadString(418161)); } }
        public string fenladex_ug_match
        { get { return GetTranslation(EmbeddedStringReader.ReadString(418202)); } }
        public string fenladex_ug_matches
        { get { return GetTranslation(EmbeddedStringReader.ReadString(418243)); } }
        public string fenladex_ug_matches_regular_expression
        { get { return GetTranslation(EmbeddedStringReader.ReadString(418288)); } }
        public string fenladex_ug_mauritius_standard_time
        { get { return GetTranslation(EmbeddedStringReader.ReadString(418371)); } }
        /// <summary>
        /// maximum and maximum_desc, like minimum and minimum_desc below, are independent getters
        /// with their own literals. A caller that shows both texts performs four calls in total.
        /// </summary>
        public string fenladex_ug_maximum
        { get { return GetTranslation(EmbeddedStringReader.ReadString(418448)); } }
        public string fenladex_ug_maximum_desc
        { get { return GetTranslation(EmbeddedStringReader.ReadString(418493)); } }
        /// <summary>
        /// This property and its messageboxcaption partner are read separately. Because nothing is
        /// cached, showing the message and its caption together triggers two ReadString calls and
        /// two GetTranslation calls.
        /// </summary>
        public string fenladex_ug_maxselecteddaysexceedederror
        { get { return GetTranslation(EmbeddedStringReader.ReadString(418548)); } }
        public string fenladex_ug_maxselecteddaysexceedederror_messageboxcaption
        { get { return GetTranslation(EmbeddedStringReader.ReadString(418635)); } }
        public string fenladex_ug_may
        { get { return GetTranslation(EmbeddedStringReader.ReadString(418758)); } }
        public string fenladex_ug_members
        { get { return GetTranslation(EmbeddedStringReader.ReadString(418795)); } }
        public string fenladex_ug_mid_atlantic_standard_time
        { get { return GetTranslation(EmbeddedStringReader.ReadString(418840)); } }
        public string fenladex_ug_middle_east_standard_time
        { get { return GetTranslation(EmbeddedStringReader.ReadString(418923)); } }
        public string fenladex_ug_minimum
        { get { return GetTranslation(EmbeddedStringReader.ReadString(419004)); } }
        public string fenladex_ug_minimum_desc
        { get { return GetTranslation(EmbeddedStringReader.ReadString(419049)); } }
        /// <summary>
        /// The two minimum_size properties return descriptive text, not sizes. Their literals,
        /// 419104 and 419183, keep the ascending order.
        /// </summary>
        public string fenladex_ug_minimum_size_of_the_cell
        { get { return GetTranslation(EmbeddedStringReader.ReadString(419104)); } }
        public string fenladex_ug_minimum_size_of_the_label
        { get { return GetTranslation(EmbeddedStringReader.ReadString(419183)); } }
        public string fenladex_ug_montevideo_standard_time
        { get { return GetTranslation(EmbeddedStringReader.ReadString(419264)); } }
        /// <summary>
        /// This is the last property, and its literal 419343 is the highest in the run. A property
        /// appended after it would keep the ascending pattern only with a larger value.
        /// </summary>
        public string fenladex_ug_monthscrollbuttonuielement_accessibility_displayname
        { get { return GetTranslation(EmbeddedStringReader.ReadString(419343)); } }
    }
}
