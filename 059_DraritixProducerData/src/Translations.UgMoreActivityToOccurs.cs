/*
 * Exposes a run of read-only string properties; each one turns a fixed integer into a lookup key
 * through EmbeddedStringReader.ReadString and passes that key to the inherited GetTranslation. The
 * path is the same in every getter: the literal number goes to ReadString, its result goes to
 * GetTranslation, and that result goes back to the caller. The getters keep no state of their own
 * and need no call order, so any property can be read at any time. Each read repeats both calls.
 * The literals rise strictly from top to bottom, in the order the properties are declared.
 */
using Accessors;
using Draritix.Data;

namespace Draritix.Producer.Data
    {
    public partial class Translations : TranslationsBase
        {
        /// <summary>
        /// The property name is never passed anywhere; only the literal 419479 decides what is
        /// looked up. Renaming the property leaves the returned text unchanged but breaks every
        /// caller that uses the old name. Changing the literal changes the text without any compile
        /// error. Nothing is stored between reads, so reading this property twice makes two
        /// ReadString calls and two GetTranslation calls. GetTranslation is called on this, so the
        /// result can depend on the Translations instance it is read from.
        /// </summary>
        public string fenladex_ug_moreactivityindicator_tooltip_text { get { return this.GetTranslation(EmbeddedStringReader.ReadString(419479)); } }
        public string fenladex_ug_morocco_standard_time { get { return this.GetTranslation(EmbeddedStringReader.ReadString(419578)); } }
        public string fenladex_ug_mountain_standard_time { get { return this.GetTranslation(EmbeddedStringReader.ReadString(419651)); } }
        /// <summary>
        /// The double underscore and the trailing underscore in this name have no effect at run
        /// time, because only 419726 drives the lookup. Keep such names spelled exactly as they
        /// are, since callers bind to that spelling and a tidied name would no longer compile
        /// against them.
        /// </summary>
        public string fenladex_ug_mountain_standard_time__mexico_ { get { return this.GetTranslation(EmbeddedStringReader.ReadString(419726)); } }
        public string fenladex_ug_moveitemdescription { get { return this.GetTranslation(EmbeddedStringReader.ReadString(419819)); } }
        public string fenladex_ug_moveitemdescriptiondetailed { get { return this.GetTranslation(EmbeddedStringReader.ReadString(419888)); } }
        /// <summary>
        /// This getter and the three after it each read their own literal, rising from 419973 to
        /// 420128. Every button caption is therefore a separate key, and one can be translated
        /// without affecting the others.
        /// </summary>
        public string fenladex_ug_msgbox_cancel { get { return this.GetTranslation(EmbeddedStringReader.ReadString(419973)); } }
        public string fenladex_ug_msgbox_no { get { return this.GetTranslation(EmbeddedStringReader.ReadString(420030)); } }
        public string fenladex_ug_msgbox_ok { get { return this.GetTranslation(EmbeddedStringReader.ReadString(420079)); } }
        public string fenladex_ug_msgbox_yes { get { return this.GetTranslation(EmbeddedStringReader.ReadString(420128)); } }
        /// <summary>
        /// A msg_text getter and the msg_title getter further down that shares the rest of its name
        /// use different literals, for example 420179 here and 421644 for its title counterpart.
        /// Code that needs both must read both properties, because neither value is derived from
        /// the other.
        /// </summary>
        public string fenladex_ug_msg_text_appointmentdateconflict { get { return this.GetTranslation(EmbeddedStringReader.ReadString(420179)); } }
        public string fenladex_ug_msg_text_canteditresource { get { return this.GetTranslation(EmbeddedStringReader.ReadString(420274)); } }
        public string fenladex_ug_msg_text_deleteappointmentprompt { get { return this.GetTranslation(EmbeddedStringReader.ReadString(420355)); } }
        public string fenladex_ug_msg_text_deletecategory { get { return this.GetTranslation(EmbeddedStringReader.ReadString(420450)); } }
        public string fenladex_ug_msg_text_deletejournalprompt { get { return this.GetTranslation(EmbeddedStringReader.ReadString(420527)); } }
        public string fenladex_ug_msg_text_deletetaskprompt { get { return this.GetTranslation(EmbeddedStringReader.ReadString(420614)); } }
        public string fenladex_ug_msg_text_descriptionformatoverwritemessage { get { return this.GetTranslation(EmbeddedStringReader.ReadString(420695)); } }
        /// <summary>
        /// The text read here (420810) and the matching title at 422253 are unrelated as far as
        /// these getters go. Editing one literal changes only that one property's output.
        /// </summary>
        public string fenladex_ug_msg_text_dismissallreminders { get { return this.GetTranslation(EmbeddedStringReader.ReadString(420810)); } }
        public string fenladex_ug_msg_text_duplicatecategoryname { get { return this.GetTranslation(EmbeddedStringReader.ReadString(420897)); } }
        public string fenladex_ug_msg_text_renamecategory { get { return this.GetTranslation(EmbeddedStringReader.ReadString(420988)); } }
        public string fenladex_ug_msg_text_saveprompt { get { return this.GetTranslation(EmbeddedStringReader.ReadString(421065)); } }
        public string fenladex_ug_msg_text_updaterecurrencedurationconflict { get { return this.GetTranslation(EmbeddedStringReader.ReadString(421134)); } }
        public string fenladex_ug_msg_text_updaterecurrenceinvalidpattern { get { return this.GetTranslation(EmbeddedStringReader.ReadString(421247)); } }
        public string fenladex_ug_msg_title_addactivity { get { return this.GetTranslation(EmbeddedStringReader.ReadString(421356)); } }
        public string fenladex_ug_msg_title_addappointment { get { return this.GetTranslation(EmbeddedStringReader.ReadString(421429)); } }
        public string fenladex_ug_msg_title_addjournal { get { return this.GetTranslation(EmbeddedStringReader.ReadString(421508)); } }
        public string fenladex_ug_msg_title_addtask { get { return this.GetTranslation(EmbeddedStringReader.ReadString(421579)); } }
        public string fenladex_ug_msg_title_appointmentdateconflict { get { return this.GetTranslation(EmbeddedStringReader.ReadString(421644)); } }
        public string fenladex_ug_msg_title_canteditresource { get { return this.GetTranslation(EmbeddedStringReader.ReadString(421741)); } }
        public string fenladex_ug_msg_title_deleteappointment { get { return this.GetTranslation(EmbeddedStringReader.ReadString(421824)); } }
        public string fenladex_ug_msg_title_deletecategory { get { return this.GetTranslation(EmbeddedStringReader.ReadString(421909)); } }
        public string fenladex_ug_msg_title_deletejournal { get { return this.GetTranslation(EmbeddedStringReader.ReadString(421988)); } }
        public string fenladex_ug_msg_title_deletetask { get { return this.GetTranslation(EmbeddedStringReader.ReadString(422065)); } }
        public string fenladex_ug_msg_title_descriptionformatoverwritemessage { get { return this.GetTranslation(EmbeddedStringReader.ReadString(422136)); } }
        public string fenladex_ug_msg_title_dismissallreminders { get { return this.GetTranslation(EmbeddedStringReader.ReadString(422253)); } }
        /// <summary>
        /// The drag, edit and resize title getters sit in different places in the list, at 422342,
        /// 422510 and 422980. Their order in the file follows their names, and the lookup does not
        /// depend on that placement.
        /// </summary>
        public string fenladex_ug_msg_title_dragactivity { get { return this.GetTranslation(EmbeddedStringReader.ReadString(422342)); } }
        public string fenladex_ug_msg_title_duplicatecategoryname { get { return this.GetTranslation(EmbeddedStringReader.ReadString(422417)); } }
        public string fenladex_ug_msg_title_editactivity { get { return this.GetTranslation(EmbeddedStringReader.ReadString(422510)); } }
        public string fenladex_ug_msg_title_editappointment { get { return this.GetTranslation(EmbeddedStringReader.ReadString(422585)); } }
        public string fenladex_ug_msg_title_editjournal { get { return this.GetTranslation(EmbeddedStringReader.ReadString(422666)); } }
        public string fenladex_ug_msg_title_edittask { get { return this.GetTranslation(EmbeddedStringReader.ReadString(422739)); } }
        public string fenladex_ug_msg_title_erroreditingcategories { get { return this.GetTranslation(EmbeddedStringReader.ReadString(422806)); } }
        public string fenladex_ug_msg_title_renamecategory { get { return this.GetTranslation(EmbeddedStringReader.ReadString(422901)); } }
        public string fenladex_ug_msg_title_resizeactivity { get { return this.GetTranslation(EmbeddedStringReader.ReadString(422980)); } }
        public string fenladex_ug_msg_title_updateactivity { get { return this.GetTranslation(EmbeddedStringReader.ReadString(423059)); } }
        public string fenladex_ug_msg_title_updateappointment { get { return this.GetTranslation(EmbeddedStringReader.ReadString(423138)); } }
        public string fenladex_ug_msg_title_updatejournal { get { return this.GetTranslation(EmbeddedStringReader.ReadString(423223)); } }
        public string fenladex_ug_msg_title_updaterecurrence { get { return this.GetTranslation(EmbeddedStringReader.ReadString(423300)); } }
        public string fenladex_ug_msg_title_updatetask { get { return this.GetTranslation(EmbeddedStringReader.ReadString(423383)); } }
        /// <summary>
        /// The literals rise in declaration order, 423454 here and 423565 on the next getter, but
        /// no getter computes its number from a neighbour. A new property inserted between two
        /// others needs no change to the ones around it, because each keeps its own literal and so
        /// its own key.
        /// </summary>
        public string fenladex_ug_multicelloperation_error_conversionerror { get { return this.GetTranslation(EmbeddedStringReader.ReadString(423454)); } }
        public string fenladex_ug_multicelloperation_error_crossparentselection { get { return this.GetTranslation(EmbeddedStringReader.ReadString(423565)); } }
        /// <summary>
        /// The continue-question text (423686) and the further-information text (423813) are
        /// fetched separately. A message box that shows both needs two property reads, and the
        /// getters do not join the strings.
        /// </summary>
        public string fenladex_ug_multicelloperation_error_msgbox_continuequestion { get { return this.GetTranslation(EmbeddedStringReader.ReadString(423686)); } }
        public string fenladex_ug_multicelloperation_error_msgbox_furtherinformation { get { return this.GetTranslation(EmbeddedStringReader.ReadString(423813)); } }
        public string fenladex_ug_multicelloperation_error_nocellsselected { get { return this.GetTranslation(EmbeddedStringReader.ReadString(423945)); } }
        public string fenladex_ug_multicelloperation_error_nonrectangularselection { get { return this.GetTranslation(EmbeddedStringReader.ReadString(424056)); } }
        public string fenladex_ug_multicell_paste_error_msgbox_title { get { return this.GetTranslation(EmbeddedStringReader.ReadString(424183)); } }
        public string fenladex_ug_multicell_paste_error_toomanycolumns { get { return this.GetTranslation(EmbeddedStringReader.ReadString(424282)); } }
        public string fenladex_ug_multicell_paste_error_toomanyrows { get { return this.GetTranslation(EmbeddedStringReader.ReadString(424385)); } }
        public string fenladex_ug_multicell_redo_error_msgbox_title { get { return this.GetTranslation(EmbeddedStringReader.ReadString(424482)); } }
        public string fenladex_ug_multicell_undo_error_msgbox_title { get { return this.GetTranslation(EmbeddedStringReader.ReadString(424579)); } }
        public string fenladex_ug_multisymbol_combinator { get { return this.GetTranslation(EmbeddedStringReader.ReadString(424676)); } }
        public string fenladex_ug_myanmar_standard_time { get { return this.GetTranslation(EmbeddedStringReader.ReadString(424751)); } }
        public string fenladex_ug_namibia_standard_time { get { return this.GetTranslation(EmbeddedStringReader.ReadString(424824)); } }
        public string fenladex_ug_navigationbaraccessibleobject_displayname { get { return this.GetTranslation(EmbeddedStringReader.ReadString(424897)); } }
        /// <summary>
        /// The length of this name does not matter to the lookup; only 425010 does. This getter and
        /// the samecollection getter after it differ by one word in their names, yet they read
        /// separate literals, 425010 and 425196, and so return separate texts.
        /// </summary>
        public string fenladex_ug_navigationbaractionbuttonscollection_exception_cannotaddtodifferentcollection { get { return this.GetTranslation(EmbeddedStringReader.ReadString(425010)); } }
        public string fenladex_ug_navigationbaractionbuttonscollection_exception_cannotaddtosamecollection { get { return this.GetTranslation(EmbeddedStringReader.ReadString(425196)); } }
        public string fenladex_ug_navigationbarbuttonelementaccessibleobject_defaultaction { get { return this.GetTranslation(EmbeddedStringReader.ReadString(425372)); } }
        public string fenladex_ug_navigationbarlocationscollection_exception_cannotaddrootlocationtocollection { get { return this.GetTranslation(EmbeddedStringReader.ReadString(425516)); } }
        public string fenladex_ug_navigationbarlocationscollection_exception_cannotaddtodifferentcollection { get { return this.GetTranslation(EmbeddedStringReader.ReadString(425700)); } }
        public string fenladex_ug_navigationbarlocationscollection_exception_cannotaddtosamecollection { get { return this.GetTranslation(EmbeddedStringReader.ReadString(425878)); } }
        public string fenladex_ug_navigationbarpreviouslocationscollection_classdescription { get { return this.GetTranslation(EmbeddedStringReader.ReadString(426046)); } }
        public string fenladex_ug_navigationbarpreviouslocationscollection_exception_mustbeassociatedwithsamecontrol { get { return this.GetTranslation(EmbeddedStringReader.ReadString(426192)); } }
        /// <summary>
        /// The default message (426388) and its caption (426526) are two keys. A language that
        /// translates only one of them changes only that property's result.
        /// </summary>
        public string fenladex_ug_navigationpathparseerroreventargs_defaulterrormessage { get { return this.GetTranslation(EmbeddedStringReader.ReadString(426388)); } }
        public string fenladex_ug_navigationpathparseerroreventargs_defaulterrormessagecaption { get { return this.GetTranslation(EmbeddedStringReader.ReadString(426526)); } }
        public string fenladex_ug_n__central_asia_standard_time { get { return this.GetTranslation(EmbeddedStringReader.ReadString(426678)); } }
        public string fenladex_ug_nepal_standard_time { get { return this.GetTranslation(EmbeddedStringReader.ReadString(426767)); } }
        public string fenladex_ug_newfoundland_standard_time { get { return this.GetTranslation(EmbeddedStringReader.ReadString(426836)); } }
        /// <summary>
        /// The subtask and task texts read 426919 and 426980 respectively. Sharing part of a name
        /// gives them no shared value.
        /// </summary>
        public string fenladex_ug_newsubtask_text { get { return this.GetTranslation(EmbeddedStringReader.ReadString(426919)); } }
        public string fenladex_ug_newtask_text { get { return this.GetTranslation(EmbeddedStringReader.ReadString(426980)); } }
        public string fenladex_ug_new_zealand_standard_time { get { return this.GetTranslation(EmbeddedStringReader.ReadString(427035)); } }
        public string fenladex_ug_next_month { get { return this.GetTranslation(EmbeddedStringReader.ReadString(427116)); } }
        public string fenladex_ug_next_quarter { get { return this.GetTranslation(EmbeddedStringReader.ReadString(427167)); } }
        public string fenladex_ug_next_week { get { return this.GetTranslation(EmbeddedStringReader.ReadString(427222)); } }
        public string fenladex_ug_next_year { get { return this.GetTranslation(EmbeddedStringReader.ReadString(427271)); } }
        /// <summary>
        /// This getter reads 427320, while the nocellsselected getter in the multi-cell group reads
        /// 423945. They are separate keys, so the property a caller picks decides which translation
        /// it gets.
        /// </summary>
        public string fenladex_ug_no_cells_are_selected { get { return this.GetTranslation(EmbeddedStringReader.ReadString(427320)); } }
        public string fenladex_ug_nodeeditclear { get { return this.GetTranslation(EmbeddedStringReader.ReadString(427393)); } }
        public string fenladex_ug_nodeeditdelete { get { return this.GetTranslation(EmbeddedStringReader.ReadString(427450)); } }
        public string fenladex_ug_nodeeditortitle { get { return this.GetTranslation(EmbeddedStringReader.ReadString(427509)); } }
        public string fenladex_ug_nodepropaddchild { get { return this.GetTranslation(EmbeddedStringReader.ReadString(427570)); } }
        public string fenladex_ug_nodepropaddroot { get { return this.GetTranslation(EmbeddedStringReader.ReadString(427633)); } }
        public string fenladex_ug_nodepropaddsibling { get { return this.GetTranslation(EmbeddedStringReader.ReadString(427694)); } }
        public string fenladex_ug_nodepropedit { get { return this.GetTranslation(EmbeddedStringReader.ReadString(427761)); } }
        public string fenladex_ug_nodeproperty { get { return this.GetTranslation(EmbeddedStringReader.ReadString(427816)); } }
        /// <summary>
        /// The cancel label here (427871) and the ok label at 428037 are looked up independently of
        /// the msgbox_cancel and msgbox_ok getters above. A change to one pair's translation does
        /// not carry over to the other pair.
        /// </summary>
        public string fenladex_ug_nodepropertycancel { get { return this.GetTranslation(EmbeddedStringReader.ReadString(427871)); } }
        public string fenladex_ug_nodepropertyeditorlabeleditmessage { get { return this.GetTranslation(EmbeddedStringReader.ReadString(427938)); } }
        public string fenladex_ug_nodepropertyok { get { return this.GetTranslation(EmbeddedStringReader.ReadString(428037)); } }
        public string fenladex_ug_nodepropindent { get { return this.GetTranslation(EmbeddedStringReader.ReadString(428096)); } }
        public string fenladex_ug_nodepropmovedown { get { return this.GetTranslation(EmbeddedStringReader.ReadString(428155)); } }
        public string fenladex_ug_nodepropmoveup { get { return this.GetTranslation(EmbeddedStringReader.ReadString(428218)); } }
        public string fenladex_ug_nodepropoutdent { get { return this.GetTranslation(EmbeddedStringReader.ReadString(428277)); } }
        public string fenladex_ug_nodescollectioneditor_cannotmodifynodes { get { return this.GetTranslation(EmbeddedStringReader.ReadString(428338)); } }
        public string fenladex_ug_no_filters { get { return this.GetTranslation(EmbeddedStringReader.ReadString(428447)); } }
        /// <summary>
        /// fenladex_ug_non_blanks and fenladex_ug_nonblanks read different numbers and so different keys.
        /// Merging them would change which translation callers get.
        /// </summary>
        public string fenladex_ug_non_blanks { get { return this.GetTranslation(EmbeddedStringReader.ReadString(428498)); } }
        public string fenladex_ug_nonblanks { get { return this.GetTranslation(EmbeddedStringReader.ReadString(428549)); } }
        /// <summary>
        /// fenladex_ug_none and fenladex_ug_none_desc are separate lookups, so a label and its
        /// description can differ per language.
        /// </summary>
        public string fenladex_ug_none { get { return this.GetTranslation(EmbeddedStringReader.ReadString(428598)); } }
        public string fenladex_ug_none_desc { get { return this.GetTranslation(EmbeddedStringReader.ReadString(428637)); } }
        public string fenladex_ug_nonerrors { get { return this.GetTranslation(EmbeddedStringReader.ReadString(428686)); } }
        public string fenladex_ug_north_asia_east_standard_time { get { return this.GetTranslation(EmbeddedStringReader.ReadString(428735)); } }
        public string fenladex_ug_north_asia_standard_time { get { return this.GetTranslation(EmbeddedStringReader.ReadString(428824)); } }
        /// <summary>
        /// The not_equals getter (428903) and the not_like getter (431057) are far apart in the
        /// list because the literals follow declaration order, not any grouping by meaning. Moving
        /// a property to another spot in the file changes nothing at run time, because its literal
        /// moves with it.
        /// </summary>
        public string fenladex_ug_not_equals { get { return this.GetTranslation(EmbeddedStringReader.ReadString(428903)); } }
        /// <summary>
        /// Each notesdatabinding_p getter, from 428954 through 429724, resolves its own key. The
        /// longer serializationmode names are not built by adding a suffix to a shorter getter's
        /// result.
        /// </summary>
        public string fenladex_ug_notesdatabinding_p_allpropertiesmember { get { return this.GetTranslation(EmbeddedStringReader.ReadString(428954)); } }
        public string fenladex_ug_notesdatabinding_p_allpropertiesmemberserializationmode { get { return this.GetTranslation(EmbeddedStringReader.ReadString(429061)); } }
        public string fenladex_ug_notesdatabinding_p_datakeymember { get { return this.GetTranslation(EmbeddedStringReader.ReadString(429203)); } }
        public string fenladex_ug_notesdatabinding_p_datemember { get { return this.GetTranslation(EmbeddedStringReader.ReadString(429298)); } }
        public string fenladex_ug_notesdatabinding_p_datemembersserializationmode { get { return this.GetTranslation(EmbeddedStringReader.ReadString(429387)); } }
        public string fenladex_ug_notesdatabinding_p_datetimeformatstring { get { return this.GetTranslation(EmbeddedStringReader.ReadString(429512)); } }
        public string fenladex_ug_notesdatabinding_p_descriptionmember { get { return this.GetTranslation(EmbeddedStringReader.ReadString(429621)); } }
        public string fenladex_ug_notesdatabinding_p_ownerkeymember { get { return this.GetTranslation(EmbeddedStringReader.ReadString(429724)); } }
        /// <summary>
        /// The defaulttext getter reads 429922, and the conversionfailure and requiredvaluemissing
        /// variants below it read 430017 and 430149. The variants are whole separate lookups, not
        /// the base text with something appended.
        /// </summary>
        public string fenladex_ug_notificationsettings_defaultcaption { get { return this.GetTranslation(EmbeddedStringReader.ReadString(429821)); } }
        public string fenladex_ug_notificationsettings_defaulttext { get { return this.GetTranslation(EmbeddedStringReader.ReadString(429922)); } }
        public string fenladex_ug_notificationsettings_defaulttext_conversionfailure { get { return this.GetTranslation(EmbeddedStringReader.ReadString(430017)); } }
        public string fenladex_ug_notificationsettings_defaulttext_requiredvaluemissing { get { return this.GetTranslation(EmbeddedStringReader.ReadString(430149)); } }
        /// <summary>
        /// Nothing in this getter's own code throws; it only returns whatever GetTranslation gives
        /// for the key read from 430287. The outcome for a key without an entry is decided inside
        /// GetTranslation, not here.
        /// </summary>
        public string fenladex_ug_notificationsettings_exception_readonly { get { return this.GetTranslation(EmbeddedStringReader.ReadString(430287)); } }
        public string fenladex_ug_notificationsettings_exception_soundnotvalid { get { return this.GetTranslation(EmbeddedStringReader.ReadString(430396)); } }
        /// <summary>
        /// The five notificationsettings_p getters, from 430515 to 430869, each resolve one key.
        /// Reading one of them has no effect on the others.
        /// </summary>
        public string fenladex_ug_notificationsettings_p_action { get { return this.GetTranslation(EmbeddedStringReader.ReadString(430515)); } }
        public string fenladex_ug_notificationsettings_p_caption { get { return this.GetTranslation(EmbeddedStringReader.ReadString(430604)); } }
        public string fenladex_ug_notificationsettings_p_image { get { return this.GetTranslation(EmbeddedStringReader.ReadString(430695)); } }
        public string fenladex_ug_notificationsettings_p_sound { get { return this.GetTranslation(EmbeddedStringReader.ReadString(430782)); } }
        public string fenladex_ug_notificationsettings_p_text { get { return this.GetTranslation(EmbeddedStringReader.ReadString(430869)); } }
        public string fenladex_ug_notificationsettings_tostring_action { get { return this.GetTranslation(EmbeddedStringReader.ReadString(430954)); } }
        public string fenladex_ug_not_like { get { return this.GetTranslation(EmbeddedStringReader.ReadString(431057)); } }
        public string fenladex_ug_november { get { return this.GetTranslation(EmbeddedStringReader.ReadString(431104)); } }
        /// <summary>
        /// The occurs_after and occurs_before getters that share an ending use distinct literals,
        /// for example 431151 here and 431556 for the before form. The after and before
        /// descriptions are therefore translated independently.
        /// </summary>
        public string fenladex_ug_occurs_after_a_card_row_is_expanded_or_compressed { get { return this.GetTranslation(EmbeddedStringReader.ReadString(431151)); } }
        public string fenladex_ug_occurs_after_summary_rows_dialog_is_closed { get { return this.GetTranslation(EmbeddedStringReader.ReadString(431281)); } }
        public string fenladex_ug_occurs_after_the_user_hides_a_band_via_the_column_chooser_dialog { get { return this.GetTranslation(EmbeddedStringReader.ReadString(431396)); } }
        /// <summary>
        /// This getter reads 431556, the highest literal in the list. The lookup itself needs no
        /// particular order, but a getter added below it keeps the file's ascending pattern only if
        /// its literal is higher. Reusing a literal already in this list would make the new
        /// property return the same text as the existing one.
        /// </summary>
        public string fenladex_ug_occurs_before_a_card_row_is_expanded_or_compressed { get { return this.GetTranslation(EmbeddedStringReader.ReadString(431556)); } }
        }
    }
