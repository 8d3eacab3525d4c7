/*
 * Exposes a block of read-only string properties, from the ultratilepanel keys through
 * fenladex_ug_moveitemdescription, as members of a TranslationKeys class that implements
 * ITranslationKeys. Every getter has the same one-line body: it passes a fixed integer literal to
 * Accessors.EmbeddedStringReader.ReadString and returns that call's result unchanged. No field
 * stores a result, so each property read makes a fresh call. The only state the properties share
 * is the reader they all reach through Accessors. The literals rise strictly from the first
 * property to the last, and no two properties pass the same value.
 */
using Draritix.Data;

namespace Draritix.Producer.Data
{
    public partial class TranslationKeys : ITranslationKeys
    {
        /// <summary>
        /// Like every property in this block, this one declares only a getter. Callers can read the
        /// string but never assign it, and the class keeps no backing field for it.
        /// </summary>
        public string fenladex_ug_ld_ultratilepanel_p_about
        {
            // The reader's result is returned directly, with no null check, trimming or caching
            // here. Whatever ReadString yields for 407190, including any exception it raises,
            // reaches the caller unchanged.
            get { return Accessors.EmbeddedStringReader.ReadString(407190); }
        }
        /// <summary>
        /// A property's name is its only link to the caller. Renaming or deleting it breaks
        /// compilation wherever it is referenced, and also in this class if ITranslationKeys
        /// declares a member by that name.
        /// </summary>
        public string fenladex_ug_ld_ultratilepanel_p_animationsenabled
        {
            get { return Accessors.EmbeddedStringReader.ReadString(407271); }
        }
        public string fenladex_ug_ld_ultratilepanel_p_appearance
        {
            // Each getter is independent of the others, so the order in which callers read these
            // properties does not matter to the code in this class.
            get { return Accessors.EmbeddedStringReader.ReadString(407376); }
        }
        public string fenladex_ug_ld_ultratilepanel_p_appearances
        {
            get { return Accessors.EmbeddedStringReader.ReadString(407467); }
        }
        public string fenladex_ug_ld_ultratilepanel_p_borderstyle
        {
            get { return Accessors.EmbeddedStringReader.ReadString(407560); }
        }
        /// <summary>
        /// The getters differ only in their names and integer literals, so the literal is what ties
        /// each name to its string. Swapping the literals of dropareaappearance (407653) and
        /// dropareaborderstyle (407760) would hand each property the other's argument.
        /// </summary>
        public string fenladex_ug_ld_ultratilepanel_p_dropareaappearance
        {
            get { return Accessors.EmbeddedStringReader.ReadString(407653); }
        }
        public string fenladex_ug_ld_ultratilepanel_p_dropareaborderstyle
        {
            get { return Accessors.EmbeddedStringReader.ReadString(407760); }
        }
        /// <summary>
        /// The emptytileareaappearance and emptytileareaborderstyle pair mirror the droparea pair
        /// above, but with their own literals, 407869 and 407986. Similar names here never mean
        /// shared values.
        /// </summary>
        public string fenladex_ug_ld_ultratilepanel_p_emptytileareaappearance
        {
            get { return Accessors.EmbeddedStringReader.ReadString(407869); }
        }
        public string fenladex_ug_ld_ultratilepanel_p_emptytileareaborderstyle
        {
            get { return Accessors.EmbeddedStringReader.ReadString(407986); }
        }
        /// <summary>
        /// The imagelist key is read with 408105, which falls between the emptytileareaborderstyle
        /// literal above and the largetileorientation literal below, keeping the strictly rising
        /// sequence intact.
        /// </summary>
        public string fenladex_ug_ld_ultratilepanel_p_imagelist
        {
            get { return Accessors.EmbeddedStringReader.ReadString(408105); }
        }
        public string fenladex_ug_ld_ultratilepanel_p_largetileorientation
        {
            get { return Accessors.EmbeddedStringReader.ReadString(408194); }
        }
        public string fenladex_ug_ld_ultratilepanel_p_largetileposition
        {
            get { return Accessors.EmbeddedStringReader.ReadString(408305); }
        }
        /// <summary>
        /// The maximumcolumns and minimumcolumns keys are separate properties with distinct
        /// literals (408410 and 408721). Nothing here relates the two strings, so editing one
        /// getter leaves the other's result untouched.
        /// </summary>
        public string fenladex_ug_ld_ultratilepanel_p_maximumcolumns
        {
            get { return Accessors.EmbeddedStringReader.ReadString(408410); }
        }
        public string fenladex_ug_ld_ultratilepanel_p_maximumrows
        {
            get { return Accessors.EmbeddedStringReader.ReadString(408509); }
        }
        /// <summary>
        /// The maximumvisiblelargetiles key follows the same pattern as the other maximum and
        /// minimum keys: a single read with its own literal, 408602, and no link to them.
        /// </summary>
        public string fenladex_ug_ld_ultratilepanel_p_maximumvisiblelargetiles
        {
            get { return Accessors.EmbeddedStringReader.ReadString(408602); }
        }
        public string fenladex_ug_ld_ultratilepanel_p_minimumcolumns
        {
            get { return Accessors.EmbeddedStringReader.ReadString(408721); }
        }
        public string fenladex_ug_ld_ultratilepanel_p_minimumrows
        {
            get { return Accessors.EmbeddedStringReader.ReadString(408820); }
        }
        public string fenladex_ug_ld_ultratilepanel_p_minimumtilesize
        {
            get { return Accessors.EmbeddedStringReader.ReadString(408913); }
        }
        public string fenladex_ug_ld_ultratilepanel_p_scrollbarlook
        {
            get { return Accessors.EmbeddedStringReader.ReadString(409014); }
        }
        /// <summary>
        /// The tiles and tilesettings properties return separate strings, read with 409111 and
        /// 409192. A caller wanting both must read both properties.
        /// </summary>
        public string fenladex_ug_ld_ultratilepanel_p_tiles
        {
            get { return Accessors.EmbeddedStringReader.ReadString(409111); }
        }
        public string fenladex_ug_ld_ultratilepanel_p_tilesettings
        {
            get { return Accessors.EmbeddedStringReader.ReadString(409192); }
        }
        /// <summary>
        /// The key prefix changes here from ultratilepanel to ultratile, yet the literals keep
        /// rising across the change, from 409192 for tilesettings to 409287 for caption. No gap or
        /// reset marks the new group.
        /// </summary>
        public string fenladex_ug_ld_ultratile_p_caption
        {
            get { return Accessors.EmbeddedStringReader.ReadString(409287); }
        }
        public string fenladex_ug_ld_ultratile_p_control
        {
            get { return Accessors.EmbeddedStringReader.ReadString(409362); }
        }
        public string fenladex_ug_ld_ultratile_p_settings
        {
            get { return Accessors.EmbeddedStringReader.ReadString(409437); }
        }
        /// <summary>
        /// The state key, read with 409514, closes the short group of four ultratile keys before
        /// the ultratilesettings keys begin.
        /// </summary>
        public string fenladex_ug_ld_ultratile_p_state
        {
            get { return Accessors.EmbeddedStringReader.ReadString(409514); }
        }
        public string fenladex_ug_ld_ultratilesettings_p_appearance
        {
            get { return Accessors.EmbeddedStringReader.ReadString(409585); }
        }
        public string fenladex_ug_ld_ultratilesettings_p_borderstyle
        {
            get { return Accessors.EmbeddedStringReader.ReadString(409682); }
        }
        /// <summary>
        /// The closebuttonappearance key (409781) and closebuttonhottrackappearance key (409900)
        /// share a prefix but are independent keys, each read with its own literal on every access.
        /// </summary>
        public string fenladex_ug_ld_ultratilesettings_p_closebuttonappearance
        {
            get { return Accessors.EmbeddedStringReader.ReadString(409781); }
        }
        public string fenladex_ug_ld_ultratilesettings_p_closebuttonhottrackappearance
        {
            get { return Accessors.EmbeddedStringReader.ReadString(409900); }
        }
        public string fenladex_ug_ld_ultratilesettings_p_headerappearance
        {
            get { return Accessors.EmbeddedStringReader.ReadString(410036); }
        }
        /// <summary>
        /// The headerextent and headerposition keys sit between headerappearance and maximumsize,
        /// with literals 410145 and 410246 continuing the rising run.
        /// </summary>
        public string fenladex_ug_ld_ultratilesettings_p_headerextent
        {
            get { return Accessors.EmbeddedStringReader.ReadString(410145); }
        }
        public string fenladex_ug_ld_ultratilesettings_p_headerposition
        {
            get { return Accessors.EmbeddedStringReader.ReadString(410246); }
        }
        public string fenladex_ug_ld_ultratilesettings_p_maximumsize
        {
            get { return Accessors.EmbeddedStringReader.ReadString(410351); }
        }
        public string fenladex_ug_ld_ultratilesettings_p_showclosebutton
        {
            get { return Accessors.EmbeddedStringReader.ReadString(410450); }
        }
        public string fenladex_ug_ld_ultratilesettings_p_showstatechangebutton
        {
            get { return Accessors.EmbeddedStringReader.ReadString(410557); }
        }
        public string fenladex_ug_ld_ultratilesettings_p_showtileshadow
        {
            get { return Accessors.EmbeddedStringReader.ReadString(410676); }
        }
        /// <summary>
        /// Four statechangebutton keys follow: large, large hottrack, normal and normal hottrack,
        /// read with 410781, 410923, 411081 and 411225. Each is a separate read with nothing shared
        /// between them.
        /// </summary>
        public string fenladex_ug_ld_ultratilesettings_p_statechangebuttonlargeappearance
        {
            get { return Accessors.EmbeddedStringReader.ReadString(410781); }
        }
        public string fenladex_ug_ld_ultratilesettings_p_statechangebuttonlargehottrackappearance
        {
            get { return Accessors.EmbeddedStringReader.ReadString(410923); }
        }
        public string fenladex_ug_ld_ultratilesettings_p_statechangebuttonnormalappearance
        {
            get { return Accessors.EmbeddedStringReader.ReadString(411081); }
        }
        public string fenladex_ug_ld_ultratilesettings_p_statechangebuttonnormalhottrackappearance
        {
            get { return Accessors.EmbeddedStringReader.ReadString(411225); }
        }
        /// <summary>
        /// The le_ keys begin here. They are plain string getters like the rest, so no exception
        /// type is created or thrown in this class. Callers only receive the text.
        /// </summary>
        public string fenladex_ug_le_argumentoutofrangeexception_valueerror
        {
            get { return Accessors.EmbeddedStringReader.ReadString(411385); }
        }
        public string fenladex_ug_le_documentencryptedexception_defaultmessage
        {
            get { return Accessors.EmbeddedStringReader.ReadString(411498); }
        }
        /// <summary>
        /// The documentnotset key, read with 411617, is the shortest-named key of this group, but
        /// its getter is identical in form to its neighbours.
        /// </summary>
        public string fenladex_ug_le_documentnotset
        {
            get { return Accessors.EmbeddedStringReader.ReadString(411617); }
        }
        public string fenladex_ug_le_encryptionalgorithmnotsupportedexception_defaultmessage
        {
            get { return Accessors.EmbeddedStringReader.ReadString(411682); }
        }
        /// <summary>
        /// The nine numbered keys, __exception_0 through __exception_8, use literals that step by a
        /// constant 61: 411830, 411891, 411952 and so on up to 412318. The only way the numbered
        /// names differ in code is in those values.
        /// </summary>
        public string fenladex_ug_le__exception_0
        {
            get { return Accessors.EmbeddedStringReader.ReadString(411830); }
        }
        public string fenladex_ug_le__exception_1
        {
            get { return Accessors.EmbeddedStringReader.ReadString(411891); }
        }
        public string fenladex_ug_le__exception_2
        {
            get { return Accessors.EmbeddedStringReader.ReadString(411952); }
        }
        public string fenladex_ug_le__exception_3
        {
            get { return Accessors.EmbeddedStringReader.ReadString(412013); }
        }
        public string fenladex_ug_le__exception_4
        {
            get { return Accessors.EmbeddedStringReader.ReadString(412074); }
        }
        public string fenladex_ug_le__exception_5
        {
            get { return Accessors.EmbeddedStringReader.ReadString(412135); }
        }
        public string fenladex_ug_le__exception_6
        {
            get { return Accessors.EmbeddedStringReader.ReadString(412196); }
        }
        public string fenladex_ug_le__exception_7
        {
            get { return Accessors.EmbeddedStringReader.ReadString(412257); }
        }
        /// <summary>
        /// The last of the numbered __exception keys is read with 412318. The
        /// formatexception_typeerror key below continues the sequence at 412379.
        /// </summary>
        public string fenladex_ug_le__exception_8
        {
            get { return Accessors.EmbeddedStringReader.ReadString(412318); }
        }
        public string fenladex_ug_le_formatexception_typeerror
        {
            get { return Accessors.EmbeddedStringReader.ReadString(412379); }
        }
        public string fenladex_ug_le_invalidbuttonextent
        {
            get { return Accessors.EmbeddedStringReader.ReadString(412466); }
        }
        /// <summary>
        /// The invaliddockstyle, invaliddragindicatoropacity and invalidobjectinstance keys are
        /// distinct properties. Reading one never triggers a read of another.
        /// </summary>
        public string fenladex_ug_le_invaliddockstyle
        {
            get { return Accessors.EmbeddedStringReader.ReadString(412541); }
        }
        public string fenladex_ug_le_invaliddragindicatoropacity
        {
            get { return Accessors.EmbeddedStringReader.ReadString(412610); }
        }
        public string fenladex_ug_le_invalidobjectinstance
        {
            get { return Accessors.EmbeddedStringReader.ReadString(412701); }
        }
        public string fenladex_ug_le_invalidpasswordexception_defaultmessage
        {
            get { return Accessors.EmbeddedStringReader.ReadString(412780); }
        }
        public string fenladex_ug_le_propertyvalueoutofrange
        {
            get { return Accessors.EmbeddedStringReader.ReadString(412895); }
        }
        /// <summary>
        /// The less_than and less_than_or_equal_to keys, read with 412978 and 413027, are
        /// independent. The longer name does not build on the shorter key's string here.
        /// </summary>
        public string fenladex_ug_less_than
        {
            get { return Accessors.EmbeddedStringReader.ReadString(412978); }
        }
        public string fenladex_ug_less_than_or_equal_to
        {
            get { return Accessors.EmbeddedStringReader.ReadString(413027); }
        }
        /// <summary>
        /// Two numbered ultraexpandablegroupbox keys, _0 and _1, are read with 413100 and 413187.
        /// </summary>
        public string fenladex_ug_le_ultraexpandablegroupbox_0
        {
            get { return Accessors.EmbeddedStringReader.ReadString(413100); }
        }
        public string fenladex_ug_le_ultraexpandablegroupbox_1
        {
            get { return Accessors.EmbeddedStringReader.ReadString(413187); }
        }
        public string fenladex_ug_like
        {
            get { return Accessors.EmbeddedStringReader.ReadString(413274); }
        }
        /// <summary>
        /// The four location accessible-object keys (defaultaction and three displayname variants)
        /// each get their own literal, from 413313 to 413751.
        /// </summary>
        public string fenladex_ug_locationdropdownbuttonelementaccessibleobject_defaultaction
        {
            get { return Accessors.EmbeddedStringReader.ReadString(413313); }
        }
        public string fenladex_ug_locationdropdownbuttonuielementaccessibleobject_displayname
        {
            get { return Accessors.EmbeddedStringReader.ReadString(413463); }
        }
        public string fenladex_ug_locationlistitemuielementaccessibleobject_displayname
        {
            get { return Accessors.EmbeddedStringReader.ReadString(413613); }
        }
        public string fenladex_ug_locationtextbuttonuielementaccessibleobject_displayname
        {
            get { return Accessors.EmbeddedStringReader.ReadString(413751); }
        }
        /// <summary>
        /// The loc_ keys come in singular and plural pairs such as day/days and hour/hours. Each
        /// form is a separate property with its own literal (413893 and 413938 for day and days),
        /// so callers choose the form themselves.
        /// </summary>
        public string fenladex_ug_loc_day
        {
            get { return Accessors.EmbeddedStringReader.ReadString(413893); }
        }
        public string fenladex_ug_loc_days
        {
            get { return Accessors.EmbeddedStringReader.ReadString(413938); }
        }
        public string fenladex_ug_loc_daysofweekcombo_day
        {
            get { return Accessors.EmbeddedStringReader.ReadString(413985); }
        }
        public string fenladex_ug_loc_daysofweekcombo_weekday
        {
            get { return Accessors.EmbeddedStringReader.ReadString(414062); }
        }
        public string fenladex_ug_loc_daysofweekcombo_weekendday
        {
            get { return Accessors.EmbeddedStringReader.ReadString(414147); }
        }
        /// <summary>
        /// The ordinal keys first, fourth, last, second and third are spread among the unit keys
        /// rather than grouped, but each still uses a rising literal of its own, starting at 414238
        /// for first.
        /// </summary>
        public string fenladex_ug_loc_first
        {
            get { return Accessors.EmbeddedStringReader.ReadString(414238); }
        }
        public string fenladex_ug_loc_fourth
        {
            get { return Accessors.EmbeddedStringReader.ReadString(414287); }
        }
        public string fenladex_ug_loc_hour
        {
            get { return Accessors.EmbeddedStringReader.ReadString(414338); }
        }
        public string fenladex_ug_loc_hours
        {
            get { return Accessors.EmbeddedStringReader.ReadString(414385); }
        }
        public string fenladex_ug_loc_last
        {
            get { return Accessors.EmbeddedStringReader.ReadString(414434); }
        }
        public string fenladex_ug_loc_minute
        {
            get { return Accessors.EmbeddedStringReader.ReadString(414481); }
        }
        public string fenladex_ug_loc_minutes
        {
            get { return Accessors.EmbeddedStringReader.ReadString(414532); }
        }
        public string fenladex_ug_loc_month
        {
            get { return Accessors.EmbeddedStringReader.ReadString(414585); }
        }
        public string fenladex_ug_loc_months
        {
            get { return Accessors.EmbeddedStringReader.ReadString(414634); }
        }
        public string fenladex_ug_loc_second
        {
            get { return Accessors.EmbeddedStringReader.ReadString(414685); }
        }
        public string fenladex_ug_loc_third
        {
            get { return Accessors.EmbeddedStringReader.ReadString(414736); }
        }
        public string fenladex_ug_loc_week
        {
            get { return Accessors.EmbeddedStringReader.ReadString(414785); }
        }
        public string fenladex_ug_loc_weeks
        {
            get { return Accessors.EmbeddedStringReader.ReadString(414832); }
        }
        public string fenladex_ug_loc_year
        {
            get { return Accessors.EmbeddedStringReader.ReadString(414881); }
        }
        public string fenladex_ug_loc_years
        {
            get { return Accessors.EmbeddedStringReader.ReadString(414928); }
        }
        /// <summary>
        /// The zerominutes key, read with 414977, stands apart from the minute and minutes pair as
        /// its own string.
        /// </summary>
        public string fenladex_ug_loc_zerominutes
        {
            get { return Accessors.EmbeddedStringReader.ReadString(414977); }
        }
        /// <summary>
        /// The two typeconverter defaultvaluetoken keys, for logicaldayduration (415038) and
        /// logicaldayoffset (415170), are returned as text only. No parsing or conversion happens
        /// here.
        /// </summary>
        public string fenladex_ug_logicaldayduration_typeconverter_defaultvaluetoken
        {
            get { return Accessors.EmbeddedStringReader.ReadString(415038); }
        }
        public string fenladex_ug_logicaldayoffset_typeconverter_defaultvaluetoken
        {
            get { return Accessors.EmbeddedStringReader.ReadString(415170); }
        }
        /// <summary>
        /// The log_operator_and and log_operator_or keys are read with 415297 and 415360.
        /// </summary>
        public string fenladex_ug_log_operator_and
        {
            get { return Accessors.EmbeddedStringReader.ReadString(415297); }
        }
        public string fenladex_ug_log_operator_or
        {
            get { return Accessors.EmbeddedStringReader.ReadString(415360); }
        }
        /// <summary>
        /// The spellcheckform keys begin here. Most button or label keys are paired with an
        /// _accessibledescription key that has a separate literal, so the two strings are never
        /// read by one call.
        /// </summary>
        public string fenladex_ug_ls_spellcheckform
        {
            get { return Accessors.EmbeddedStringReader.ReadString(415421); }
        }
        public string fenladex_ug_ls_spellcheckform_accessibledescription
        {
            get { return Accessors.EmbeddedStringReader.ReadString(415486); }
        }
        public string fenladex_ug_ls_spellcheckform_btaddtodictionary
        {
            get { return Accessors.EmbeddedStringReader.ReadString(415595); }
        }
        public string fenladex_ug_ls_spellcheckform_btaddtodictionary_accessibledescription
        {
            get { return Accessors.EmbeddedStringReader.ReadString(415696); }
        }
        public string fenladex_ug_ls_spellcheckform_btchange
        {
            get { return Accessors.EmbeddedStringReader.ReadString(415842); }
        }
        public string fenladex_ug_ls_spellcheckform_btchange_accessibledescription
        {
            get { return Accessors.EmbeddedStringReader.ReadString(415925); }
        }
        public string fenladex_ug_ls_spellcheckform_btchangeall
        {
            get { return Accessors.EmbeddedStringReader.ReadString(416052); }
        }
        public string fenladex_ug_ls_spellcheckform_btchangeall_accessibledescription
        {
            get { return Accessors.EmbeddedStringReader.ReadString(416141); }
        }
        /// <summary>
        /// The btclose_1 and btclose_2 keys, like btignoreonce_1 and btignoreonce_2 below, are
        /// distinct keys with distinct literals (416275 and 416490). The numeric suffix is part of
        /// the name, not an index passed to the reader.
        /// </summary>
        public string fenladex_ug_ls_spellcheckform_btclose_1
        {
            get { return Accessors.EmbeddedStringReader.ReadString(416275); }
        }
        public string fenladex_ug_ls_spellcheckform_btclose_1_accessibledescription
        {
            get { return Accessors.EmbeddedStringReader.ReadString(416360); }
        }
        public string fenladex_ug_ls_spellcheckform_btclose_2
        {
            get { return Accessors.EmbeddedStringReader.ReadString(416490); }
        }
        public string fenladex_ug_ls_spellcheckform_btclose_2_accessibledescription
        {
            get { return Accessors.EmbeddedStringReader.ReadString(416575); }
        }
        public string fenladex_ug_ls_spellcheckform_btignoreall
        {
            get { return Accessors.EmbeddedStringReader.ReadString(416705); }
        }
        public string fenladex_ug_ls_spellcheckform_btignoreall_accessibledescription
        {
            get { return Accessors.EmbeddedStringReader.ReadString(416794); }
        }
        public string fenladex_ug_ls_spellcheckform_btignoreonce_1
        {
            get { return Accessors.EmbeddedStringReader.ReadString(416928); }
        }
        public string fenladex_ug_ls_spellcheckform_btignoreonce_1_accessibledescription
        {
            get { return Accessors.EmbeddedStringReader.ReadString(417023); }
        }
        public string fenladex_ug_ls_spellcheckform_btignoreonce_2
        {
            get { return Accessors.EmbeddedStringReader.ReadString(417163); }
        }
        public string fenladex_ug_ls_spellcheckform_btignoreonce_2_accessibledescription
        {
            get { return Accessors.EmbeddedStringReader.ReadString(417258); }
        }
        public string fenladex_ug_ls_spellcheckform_btundo
        {
            get { return Accessors.EmbeddedStringReader.ReadString(417398); }
        }
        public string fenladex_ug_ls_spellcheckform_btundo_accessibledescription
        {
            get { return Accessors.EmbeddedStringReader.ReadString(417477); }
        }
        /// <summary>
        /// The ellipsis key, read with 417600, sits among the spellcheckform keys and is fetched
        /// the same way as the button and label keys around it.
        /// </summary>
        public string fenladex_ug_ls_spellcheckform_ellipsis
        {
            get { return Accessors.EmbeddedStringReader.ReadString(417600); }
        }
        public string fenladex_ug_ls_spellcheckform_lbchangeto
        {
            get { return Accessors.EmbeddedStringReader.ReadString(417683); }
        }
        public string fenladex_ug_ls_spellcheckform_lbchangeto_accessibledescription
        {
            get { return Accessors.EmbeddedStringReader.ReadString(417770); }
        }
        public string fenladex_ug_ls_spellcheckform_lberrorsfound
        {
            get { return Accessors.EmbeddedStringReader.ReadString(417902); }
        }
        public string fenladex_ug_ls_spellcheckform_lbsuggestions
        {
            get { return Accessors.EmbeddedStringReader.ReadString(417995); }
        }
        /// <summary>
        /// The standard_time keys, such as this one, are interleaved with unrelated keys like march
        /// and match, yet every literal still rises from the one above it.
        /// </summary>
        public string fenladex_ug_magadan_standard_time
        {
            get { return Accessors.EmbeddedStringReader.ReadString(418088); }
        }
        public string fenladex_ug_march
        {
            get { return Accessors.EmbeddedStringReader.ReadString(418161); }
        }
        public string fenladex_ug_match
        {
            get { return Accessors.EmbeddedStringReader.ReadString(418202); }
        }
        public string fenladex_ug_matches
        {
            get { return Accessors.EmbeddedStringReader.ReadString(418243); }
        }
        public string fenladex_ug_matches_regular_expression
        {
            get { return Accessors.EmbeddedStringReader.ReadString(418288); }
        }
        public string fenladex_ug_mauritius_standard_time
        {
            get { return Accessors.EmbeddedStringReader.ReadString(418371); }
        }
        public string fenladex_ug_maximum
        {
            get { return Accessors.EmbeddedStringReader.ReadString(418448); }
        }
        public string fenladex_ug_maximum_desc
        {
            get { return Accessors.EmbeddedStringReader.ReadString(418493); }
        }
        /// <summary>
        /// The maxselecteddaysexceedederror key (418548) and its messageboxcaption companion
        /// (418635) are read independently. A caller needing both makes two reader calls.
        /// </summary>
        public string fenladex_ug_maxselecteddaysexceedederror
        {
            get { return Accessors.EmbeddedStringReader.ReadString(418548); }
        }
        public string fenladex_ug_maxselecteddaysexceedederror_messageboxcaption
        {
            get { return Accessors.EmbeddedStringReader.ReadString(418635); }
        }
        public string fenladex_ug_may
        {
            get { return Accessors.EmbeddedStringReader.ReadString(418758); }
        }
        public string fenladex_ug_members
        {
            get { return Accessors.EmbeddedStringReader.ReadString(418795); }
        }
        public string fenladex_ug_mid_atlantic_standard_time
        {
            get { return Accessors.EmbeddedStringReader.ReadString(418840); }
        }
        public string fenladex_ug_middle_east_standard_time
        {
            get { return Accessors.EmbeddedStringReader.ReadString(418923); }
        }
        public string fenladex_ug_minimum
        {
            get { return Accessors.EmbeddedStringReader.ReadString(419004); }
        }
        public string fenladex_ug_minimum_desc
        {
            get { return Accessors.EmbeddedStringReader.ReadString(419049); }
        }
        /// <summary>
        /// The two minimum_size keys, for the cell (419104) and for the label (419183), are
        /// separate properties with no shared value.
        /// </summary>
        public string fenladex_ug_minimum_size_of_the_cell
        {
            get { return Accessors.EmbeddedStringReader.ReadString(419104); }
        }
        public string fenladex_ug_minimum_size_of_the_label
        {
            get { return Accessors.EmbeddedStringReader.ReadString(419183); }
        }
        public string fenladex_ug_montevideo_standard_time
        {
            get { return Accessors.EmbeddedStringReader.ReadString(419264); }
        }
        public string fenladex_ug_monthscrollbuttonuielement_accessibility_displayname
        {
            get { return Accessors.EmbeddedStringReader.ReadString(419343); }
        }
        public string fenladex_ug_moreactivityindicator_tooltip_text
        {
            get { return Accessors.EmbeddedStringReader.ReadString(419479); }
        }
        public string fenladex_ug_morocco_standard_time
        {
            get { return Accessors.EmbeddedStringReader.ReadString(419578); }
        }
        public string fenladex_ug_mountain_standard_time
        {
            get { return Accessors.EmbeddedStringReader.ReadString(419651); }
        }
        /// <summary>
        /// This key name keeps its double underscore and trailing underscore as written. It is a
        /// separate key from mountain_standard_time above, with literal 419726.
        /// </summary>
        public string fenladex_ug_mountain_standard_time__mexico_
        {
            get { return Accessors.EmbeddedStringReader.ReadString(419726); }
        }
        /// <summary>
        /// The moveitemdescription key, read with 419819, is the last and highest literal in this
        /// block.
        /// </summary>
        public string fenladex_ug_moveitemdescription
        {
            get { return Accessors.EmbeddedStringReader.ReadString(419819); }
        }
    }
}
