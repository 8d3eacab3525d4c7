/*
 * Exposes a set of read-only string properties on the partial class TranslationKeys, which
 * declares that it implements Draritix.Data.ITranslationKeys. Every property works the same way:
 * its getter passes one fixed integer literal to Accessors.EmbeddedStringReader.ReadString and
 * returns that call's result unchanged. No property has a backing field and none depends on
 * another, so they share no state and can be read in any order. The literals rise steadily in the
 * order the properties are declared, from 419888 at the top to 433027 at the bottom, and no two
 * properties use the same literal.
 */
namespace Draritix.Producer.Data
{
    public partial class TranslationKeys : Draritix.Data.ITranslationKeys
    {
        /// <summary>
        /// The first property in this run of literals. Reading it calls ReadString(419888), and the
        /// next property calls ReadString(419973). Because each name is tied to its own literal,
        /// renaming a property leaves the string it returns unchanged, while changing the literal
        /// changes what the property returns.
        /// </summary>
        public string fenladex_ug_moveitemdescriptiondetailed {
            get {
                // Each access makes a new call to ReadString, because nothing is stored between
                // reads. A caller that reads this property twice makes two calls. A null from
                // ReadString is returned as null, and an exception from it reaches the caller,
                // since the getter has no try or catch.
                return global::Accessors.EmbeddedStringReader.ReadString(419888);
            }
        }
        
        /// <summary>
        /// The four msgbox properties (cancel, no, ok and yes) read four different literals:
        /// 419973, 420030, 420079 and 420128. Each button caption can therefore be changed on its
        /// own without affecting the other three.
        /// </summary>
        public string fenladex_ug_msgbox_cancel {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(419973);
            }
        }
        
        /// <summary>
        /// Uses 420030, which falls between the cancel literal 419973 above and the ok literal
        /// 420079 below, keeping the ascending order of the file.
        /// </summary>
        public string fenladex_ug_msgbox_no {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(420030);
            }
        }
        
        /// <summary>
        /// Not shared with fenladex_ug_ok (432798) or fenladex_ug_nodepropertyok (428037). All
        /// three OK properties read separate literals and can return different strings.
        /// </summary>
        public string fenladex_ug_msgbox_ok {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(420079);
            }
        }
        
        /// <summary>
        /// The last of the msgbox button properties. The msg_text group starts right after it at
        /// 420179.
        /// </summary>
        public string fenladex_ug_msgbox_yes {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(420128);
            }
        }
        
        /// <summary>
        /// Each msg_text property has a msg_title property of the same suffix further down, and the
        /// two read different literals. For example, this one calls ReadString(420179), while
        /// fenladex_ug_msg_title_appointmentdateconflict calls ReadString(421644). A message's body
        /// and its caption are fetched by two separate getter calls.
        /// </summary>
        public string fenladex_ug_msg_text_appointmentdateconflict {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(420179);
            }
        }
        
        /// <summary>
        /// Pairs with fenladex_ug_msg_title_canteditresource, which reads 421741. This property
        /// reads 420274.
        /// </summary>
        public string fenladex_ug_msg_text_canteditresource {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(420274);
            }
        }
        
        /// <summary>
        /// The delete prompts for appointments, journals and tasks are three separate properties
        /// (420355, 420527 and 420614). Each has its own literal even though the three names differ
        /// only in the item kind.
        /// </summary>
        public string fenladex_ug_msg_text_deleteappointmentprompt {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(420355);
            }
        }
        
        /// <summary>
        /// Unlike the three delete properties around it, this name has no "prompt" suffix. It is
        /// still an ordinary pair with fenladex_ug_msg_title_deletecategory, which reads 421909.
        /// </summary>
        public string fenladex_ug_msg_text_deletecategory {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(420450);
            }
        }
        
        public string fenladex_ug_msg_text_deletejournalprompt {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(420527);
            }
        }
        
        public string fenladex_ug_msg_text_deletetaskprompt {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(420614);
            }
        }
        
        /// <summary>
        /// The text and title for descriptionformatoverwritemessage read 420695 and 422136. Callers
        /// must use the exact full identifiers, because no lookup by a shorter key is done here.
        /// </summary>
        public string fenladex_ug_msg_text_descriptionformatoverwritemessage {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(420695);
            }
        }
        
        /// <summary>
        /// Pairs with fenladex_ug_msg_title_dismissallreminders, which reads 422253.
        /// </summary>
        public string fenladex_ug_msg_text_dismissallreminders {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(420810);
            }
        }
        
        /// <summary>
        /// Pairs with fenladex_ug_msg_title_duplicatecategoryname, which reads 422417.
        /// </summary>
        public string fenladex_ug_msg_text_duplicatecategoryname {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(420897);
            }
        }
        
        public string fenladex_ug_msg_text_renamecategory {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(420988);
            }
        }
        
        public string fenladex_ug_msg_text_saveprompt {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(421065);
            }
        }
        
        /// <summary>
        /// The two updaterecurrence text properties (421134 and 421247) share the single title
        /// fenladex_ug_msg_title_updaterecurrence (423300). That title property is the same getter
        /// whichever text it is shown with.
        /// </summary>
        public string fenladex_ug_msg_text_updaterecurrencedurationconflict {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(421134);
            }
        }
        
        public string fenladex_ug_msg_text_updaterecurrenceinvalidpattern {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(421247);
            }
        }
        
        /// <summary>
        /// The msg_title group covers add, edit, update and delete for several item kinds. Each
        /// combination of action and kind is its own property with its own literal, so nothing is
        /// assembled from parts at run time. For example, add-task reads 421579 and edit-task reads
        /// 422739.
        /// </summary>
        public string fenladex_ug_msg_title_addactivity {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(421356);
            }
        }
        
        public string fenladex_ug_msg_title_addappointment {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(421429);
            }
        }
        
        public string fenladex_ug_msg_title_addjournal {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(421508);
            }
        }
        
        public string fenladex_ug_msg_title_addtask {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(421579);
            }
        }
        
        public string fenladex_ug_msg_title_appointmentdateconflict {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(421644);
            }
        }
        
        public string fenladex_ug_msg_title_canteditresource {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(421741);
            }
        }
        
        public string fenladex_ug_msg_title_deleteappointment {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(421824);
            }
        }
        
        public string fenladex_ug_msg_title_deletecategory {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(421909);
            }
        }
        
        public string fenladex_ug_msg_title_deletejournal {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(421988);
            }
        }
        
        public string fenladex_ug_msg_title_deletetask {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(422065);
            }
        }
        
        public string fenladex_ug_msg_title_descriptionformatoverwritemessage {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(422136);
            }
        }
        
        public string fenladex_ug_msg_title_dismissallreminders {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(422253);
            }
        }
        
        /// <summary>
        /// The drag and resize titles (422342 and 422980) have no matching msg_text property with
        /// the same suffix among these members.
        /// </summary>
        public string fenladex_ug_msg_title_dragactivity {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(422342);
            }
        }
        
        public string fenladex_ug_msg_title_duplicatecategoryname {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(422417);
            }
        }
        
        public string fenladex_ug_msg_title_editactivity {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(422510);
            }
        }
        
        public string fenladex_ug_msg_title_editappointment {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(422585);
            }
        }
        
        public string fenladex_ug_msg_title_editjournal {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(422666);
            }
        }
        
        public string fenladex_ug_msg_title_edittask {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(422739);
            }
        }
        
        /// <summary>
        /// Has no msg_text property with the same suffix among these members.
        /// </summary>
        public string fenladex_ug_msg_title_erroreditingcategories {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(422806);
            }
        }
        
        public string fenladex_ug_msg_title_renamecategory {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(422901);
            }
        }
        
        public string fenladex_ug_msg_title_resizeactivity {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(422980);
            }
        }
        
        public string fenladex_ug_msg_title_updateactivity {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(423059);
            }
        }
        
        public string fenladex_ug_msg_title_updateappointment {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(423138);
            }
        }
        
        public string fenladex_ug_msg_title_updatejournal {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(423223);
            }
        }
        
        /// <summary>
        /// The single title used with both the updaterecurrenceduration and
        /// updaterecurrenceinvalidpattern text properties.
        /// </summary>
        public string fenladex_ug_msg_title_updaterecurrence {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(423300);
            }
        }
        
        public string fenladex_ug_msg_title_updatetask {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(423383);
            }
        }
        
        /// <summary>
        /// Starts the multicelloperation error group, which runs from 423454 to 424056. Each error
        /// case is a separate property, so a caller picks the case by choosing which property to
        /// read.
        /// </summary>
        public string fenladex_ug_multicelloperation_error_conversionerror {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(423454);
            }
        }
        
        public string fenladex_ug_multicelloperation_error_crossparentselection {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(423565);
            }
        }
        
        /// <summary>
        /// The continue-question and further-information properties (423686 and 423813) are read
        /// independently. If a caller shows both, it must combine them itself, because nothing here
        /// joins them.
        /// </summary>
        public string fenladex_ug_multicelloperation_error_msgbox_continuequestion {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(423686);
            }
        }
        
        public string fenladex_ug_multicelloperation_error_msgbox_furtherinformation {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(423813);
            }
        }
        
        /// <summary>
        /// Kept apart from fenladex_ug_no_cells_are_selected (427320). The two properties read
        /// different literals and so can return different strings.
        /// </summary>
        public string fenladex_ug_multicelloperation_error_nocellsselected {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(423945);
            }
        }
        
        public string fenladex_ug_multicelloperation_error_nonrectangularselection {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(424056);
            }
        }
        
        /// <summary>
        /// Paste, redo and undo each get their own message-box title (424183, 424482 and 424579),
        /// separate from the multicelloperation error group above.
        /// </summary>
        public string fenladex_ug_multicell_paste_error_msgbox_title {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(424183);
            }
        }
        
        /// <summary>
        /// The too-many-columns and too-many-rows properties read 424282 and 424385 and are
        /// independent of each other.
        /// </summary>
        public string fenladex_ug_multicell_paste_error_toomanycolumns {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(424282);
            }
        }
        
        public string fenladex_ug_multicell_paste_error_toomanyrows {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(424385);
            }
        }
        
        public string fenladex_ug_multicell_redo_error_msgbox_title {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(424482);
            }
        }
        
        public string fenladex_ug_multicell_undo_error_msgbox_title {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(424579);
            }
        }
        
        public string fenladex_ug_multisymbol_combinator {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(424676);
            }
        }
        
        /// <summary>
        /// One of several properties named after time zones, spread through the file in the order
        /// of their literals: myanmar at 424751, namibia at 424824, n__central_asia at 426678,
        /// nepal, newfoundland, new_zealand, north_asia_east and north_asia. Each reads its own
        /// literal.
        /// </summary>
        public string fenladex_ug_myanmar_standard_time {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(424751);
            }
        }
        
        public string fenladex_ug_namibia_standard_time {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(424824);
            }
        }
        
        /// <summary>
        /// The navigationbar properties run from 424897 to 426526. Their getters are identical in
        /// form to the shorter-named ones, so the length of a name has no effect on how the value
        /// is read.
        /// </summary>
        public string fenladex_ug_navigationbaraccessibleobject_displayname {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(424897);
            }
        }
        
        /// <summary>
        /// The two cannotaddtodifferentcollection properties, one under actionbuttonscollection at
        /// 425010 and one under locationscollection at 425700, are separate. They read different
        /// literals even though the ends of their names match.
        /// </summary>
        public string fenladex_ug_navigationbaractionbuttonscollection_exception_cannotaddtodifferentcollection {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(425010);
            }
        }
        
        public string fenladex_ug_navigationbaractionbuttonscollection_exception_cannotaddtosamecollection {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(425196);
            }
        }
        
        public string fenladex_ug_navigationbarbuttonelementaccessibleobject_defaultaction {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(425372);
            }
        }
        
        public string fenladex_ug_navigationbarlocationscollection_exception_cannotaddrootlocationtocollection {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(425516);
            }
        }
        
        public string fenladex_ug_navigationbarlocationscollection_exception_cannotaddtodifferentcollection {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(425700);
            }
        }
        
        public string fenladex_ug_navigationbarlocationscollection_exception_cannotaddtosamecollection {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(425878);
            }
        }
        
        public string fenladex_ug_navigationbarpreviouslocationscollection_classdescription {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(426046);
            }
        }
        
        /// <summary>
        /// The longest name in this file, with the same one-call getter as every other property
        /// here.
        /// </summary>
        public string fenladex_ug_navigationbarpreviouslocationscollection_exception_mustbeassociatedwithsamecontrol {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(426192);
            }
        }
        
        /// <summary>
        /// The default error message and its caption (426388 and 426526) are two independent reads
        /// that callers must fetch separately.
        /// </summary>
        public string fenladex_ug_navigationpathparseerroreventargs_defaulterrormessage {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(426388);
            }
        }
        
        public string fenladex_ug_navigationpathparseerroreventargs_defaulterrormessagecaption {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(426526);
            }
        }
        
        /// <summary>
        /// The double underscore is part of the identifier and must be written exactly so by
        /// callers. It reads 426678.
        /// </summary>
        public string fenladex_ug_n__central_asia_standard_time {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(426678);
            }
        }
        
        public string fenladex_ug_nepal_standard_time {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(426767);
            }
        }
        
        public string fenladex_ug_newfoundland_standard_time {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(426836);
            }
        }
        
        /// <summary>
        /// The subtask and task properties read 426919 and 426980 and are not derived from each
        /// other.
        /// </summary>
        public string fenladex_ug_newsubtask_text {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(426919);
            }
        }
        
        public string fenladex_ug_newtask_text {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(426980);
            }
        }
        
        public string fenladex_ug_new_zealand_standard_time {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(427035);
            }
        }
        
        /// <summary>
        /// Next month, quarter, week and year are four properties (427116, 427167, 427222 and
        /// 427271), one per period, not one property with a parameter.
        /// </summary>
        public string fenladex_ug_next_month {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(427116);
            }
        }
        
        public string fenladex_ug_next_quarter {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(427167);
            }
        }
        
        public string fenladex_ug_next_week {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(427222);
            }
        }
        
        public string fenladex_ug_next_year {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(427271);
            }
        }
        
        /// <summary>
        /// Distinct from fenladex_ug_multicelloperation_error_nocellsselected, which reads 423945.
        /// </summary>
        public string fenladex_ug_no_cells_are_selected {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(427320);
            }
        }
        
        /// <summary>
        /// The nodeedit and nodeprop properties run from 427393 to 428277. Each command name has
        /// its own getter with a separate literal.
        /// </summary>
        public string fenladex_ug_nodeeditclear {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(427393);
            }
        }
        
        public string fenladex_ug_nodeeditdelete {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(427450);
            }
        }
        
        public string fenladex_ug_nodeeditortitle {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(427509);
            }
        }
        
        public string fenladex_ug_nodepropaddchild {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(427570);
            }
        }
        
        public string fenladex_ug_nodepropaddroot {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(427633);
            }
        }
        
        public string fenladex_ug_nodepropaddsibling {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(427694);
            }
        }
        
        public string fenladex_ug_nodepropedit {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(427761);
            }
        }
        
        public string fenladex_ug_nodeproperty {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(427816);
            }
        }
        
        /// <summary>
        /// The node property dialog has its own OK and Cancel keys, separate from msgbox_ok and
        /// msgbox_cancel above and from fenladex_ug_ok below. Changing one of these does not change
        /// the others.
        /// </summary>
        public string fenladex_ug_nodepropertycancel {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(427871);
            }
        }
        
        /// <summary>
        /// Sits between the node property cancel (427871) and OK (428037) properties in literal
        /// order.
        /// </summary>
        public string fenladex_ug_nodepropertyeditorlabeleditmessage {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(427938);
            }
        }
        
        /// <summary>
        /// The OK partner of fenladex_ug_nodepropertycancel. It reads 428037 against that
        /// property's 427871.
        /// </summary>
        public string fenladex_ug_nodepropertyok {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(428037);
            }
        }
        
        /// <summary>
        /// The indent, movedown, moveup and outdent properties read 428096, 428155, 428218 and
        /// 428277. Opposite commands such as indent and outdent still use unrelated literals.
        /// </summary>
        public string fenladex_ug_nodepropindent {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(428096);
            }
        }
        
        public string fenladex_ug_nodepropmovedown {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(428155);
            }
        }
        
        public string fenladex_ug_nodepropmoveup {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(428218);
            }
        }
        
        public string fenladex_ug_nodepropoutdent {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(428277);
            }
        }
        
        /// <summary>
        /// Reads 428338, which is the last literal before the filter-related properties begin.
        /// </summary>
        public string fenladex_ug_nodescollectioneditor_cannotmodifynodes {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(428338);
            }
        }
        
        public string fenladex_ug_no_filters {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(428447);
            }
        }
        
        /// <summary>
        /// Two properties with near-identical names, fenladex_ug_non_blanks at 428498 and
        /// fenladex_ug_nonblanks at 428549, read different literals. A caller choosing the wrong
        /// one can get a different string.
        /// </summary>
        public string fenladex_ug_non_blanks {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(428498);
            }
        }
        
        public string fenladex_ug_nonblanks {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(428549);
            }
        }
        
        /// <summary>
        /// The none and none_desc properties (428598 and 428637) are separate reads, not one string
        /// split in two.
        /// </summary>
        public string fenladex_ug_none {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(428598);
            }
        }
        
        public string fenladex_ug_none_desc {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(428637);
            }
        }
        
        public string fenladex_ug_nonerrors {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(428686);
            }
        }
        
        public string fenladex_ug_north_asia_east_standard_time {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(428735);
            }
        }
        
        public string fenladex_ug_north_asia_standard_time {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(428824);
            }
        }
        
        /// <summary>
        /// Not_equals (428903) and not_like (431057) are separate from fenladex_ug_operator_equals
        /// (432966). Each reads its own literal.
        /// </summary>
        public string fenladex_ug_not_equals {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(428903);
            }
        }
        
        /// <summary>
        /// The notesdatabinding_p properties run from 428954 to 429724. There is one property per
        /// name, with no shared prefix handling.
        /// </summary>
        public string fenladex_ug_notesdatabinding_p_allpropertiesmember {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(428954);
            }
        }
        
        public string fenladex_ug_notesdatabinding_p_allpropertiesmemberserializationmode {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(429061);
            }
        }
        
        public string fenladex_ug_notesdatabinding_p_datakeymember {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(429203);
            }
        }
        
        public string fenladex_ug_notesdatabinding_p_datemember {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(429298);
            }
        }
        
        public string fenladex_ug_notesdatabinding_p_datemembersserializationmode {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(429387);
            }
        }
        
        public string fenladex_ug_notesdatabinding_p_datetimeformatstring {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(429512);
            }
        }
        
        public string fenladex_ug_notesdatabinding_p_descriptionmember {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(429621);
            }
        }
        
        public string fenladex_ug_notesdatabinding_p_ownerkeymember {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(429724);
            }
        }
        
        /// <summary>
        /// The notificationsettings group runs from 429821 to 430954. It covers default caption and
        /// text properties, two exception properties, property names and one tostring property,
        /// each read independently.
        /// </summary>
        public string fenladex_ug_notificationsettings_defaultcaption {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(429821);
            }
        }
        
        public string fenladex_ug_notificationsettings_defaulttext {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(429922);
            }
        }
        
        /// <summary>
        /// The conversionfailure and requiredvaluemissing variants (430017 and 430149) are separate
        /// from the plain defaulttext property (429922). Choosing a variant means reading a
        /// different property.
        /// </summary>
        public string fenladex_ug_notificationsettings_defaulttext_conversionfailure {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(430017);
            }
        }
        
        public string fenladex_ug_notificationsettings_defaulttext_requiredvaluemissing {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(430149);
            }
        }
        
        /// <summary>
        /// Both exception properties (430287 and 430396) return whatever ReadString yields. Nothing
        /// in these getters raises an exception of its own.
        /// </summary>
        public string fenladex_ug_notificationsettings_exception_readonly {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(430287);
            }
        }
        
        public string fenladex_ug_notificationsettings_exception_soundnotvalid {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(430396);
            }
        }
        
        public string fenladex_ug_notificationsettings_p_action {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(430515);
            }
        }
        
        public string fenladex_ug_notificationsettings_p_caption {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(430604);
            }
        }
        
        public string fenladex_ug_notificationsettings_p_image {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(430695);
            }
        }
        
        public string fenladex_ug_notificationsettings_p_sound {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(430782);
            }
        }
        
        public string fenladex_ug_notificationsettings_p_text {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(430869);
            }
        }
        
        public string fenladex_ug_notificationsettings_tostring_action {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(430954);
            }
        }
        
        public string fenladex_ug_not_like {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(431057);
            }
        }
        
        /// <summary>
        /// The month properties November (431104) and October (432206) are not next to each other
        /// in literal order, because the occurs_ properties sit between them.
        /// </summary>
        public string fenladex_ug_november {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(431104);
            }
        }
        
        /// <summary>
        /// The occurs_ properties run from 431151 to 432107. Paired names such as the before and
        /// after card-row properties (431556 and 431151) still read separate literals.
        /// </summary>
        public string fenladex_ug_occurs_after_a_card_row_is_expanded_or_compressed {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(431151);
            }
        }
        
        public string fenladex_ug_occurs_after_summary_rows_dialog_is_closed {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(431281);
            }
        }
        
        public string fenladex_ug_occurs_after_the_user_hides_a_band_via_the_column_chooser_dialog {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(431396);
            }
        }
        
        public string fenladex_ug_occurs_before_a_card_row_is_expanded_or_compressed {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(431556);
            }
        }
        
        public string fenladex_ug_occurs_before_the_user_performs_a_multi_cell_operation {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(431688);
            }
        }
        
        public string fenladex_ug_occurs_when_a_template_add_row_is_initialized {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(431828);
            }
        }
        
        public string fenladex_ug_occurs_when_the_user_hides_a_band_via_the_column_chooser_dialog {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(431949);
            }
        }
        
        public string fenladex_ug_occurs_when_user_scrolls_card_area {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(432107);
            }
        }
        
        public string fenladex_ug_october {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(432206);
            }
        }
        
        /// <summary>
        /// The four office2007moreitemsindicatoraccessibleobject properties (432251 to 432673) are
        /// independent reads.
        /// </summary>
        public string fenladex_ug_office2007moreitemsindicatoraccessibleobject_defaultaction {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(432251);
            }
        }
        
        public string fenladex_ug_office2007moreitemsindicatoraccessibleobject_displayname {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(432399);
            }
        }
        
        public string fenladex_ug_office2007moreitemsindicatoraccessibleobject_down {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(432543);
            }
        }
        
        public string fenladex_ug_office2007moreitemsindicatoraccessibleobject_up {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(432673);
            }
        }
        
        /// <summary>
        /// Reads 432798 and is separate from both msgbox_ok and nodepropertyok.
        /// </summary>
        public string fenladex_ug_ok {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(432798);
            }
        }
        
        public string fenladex_ug_older {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(432833);
            }
        }
        
        /// <summary>
        /// The operand and operator properties read 432874 and 432919.
        /// </summary>
        public string fenladex_ug_operand {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(432874);
            }
        }
        
        public string fenladex_ug_operator {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(432919);
            }
        }
        
        public string fenladex_ug_operator_equals {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(432966);
            }
        }
        
        /// <summary>
        /// Reads 433027, the highest literal in this file, which keeps the ascending order through
        /// to the last property.
        /// </summary>
        public string fenladex_ug_operator_greater_than {
            get {
                return global::Accessors.EmbeddedStringReader.ReadString(433027);
            }
        }
    }
}
