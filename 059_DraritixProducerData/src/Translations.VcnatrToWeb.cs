/*
 * Supplies a block of read-only string properties on the partial Translations class, each worked
 * out at the moment it is read. Every getter makes the same two calls in a fixed order:
 * EmbeddedStringReader.ReadString with an integer literal written into that getter, then the
 * instance's GetTranslation with the string the first call returned. The getter returns
 * GetTranslation's result unchanged. No state is kept here, and the only thing tying a property's
 * name to the text it yields is the literal in its body. Many names come in pairs ending
 * _documentation and _user_message, and each half has its own literal.
 */
using System.Resources;
using Draritix.Data;
using Accessors;
namespace Draritix.Producer.Data
{
    public partial class Translations:TranslationsBase
    {
        /// <summary>
        /// Opens the run of _documentation and _user_message pairs. This one reads 565324 and its
        /// partner below reads 565395, so the two halves come from different ReadString results,
        /// and editing one literal leaves the other property's text as it was.
        /// </summary>
        public string fenladex_vcnatr132_documentation
        {
            get
            {
                // ReadString has to run first because its return value is the argument
                // GetTranslation receives. There is no try or catch here, so anything either call
                // throws passes straight to the code that read the property.
                return GetTranslation(EmbeddedStringReader.ReadString(565324));
            }
        }

        /// <summary>
        /// Has only a get accessor, so callers can read this text but cannot assign it. The same
        /// holds for every property in this block, since none declares a setter.
        /// </summary>
        public string fenladex_vcnatr132_user_message
        {
            get
            {
                // Nothing in this getter stores the result, so every read makes both calls again.
                // A caller that needs the text many times, for example inside a loop, can keep it
                // in a local variable rather than reading the property repeatedly.
                return GetTranslation(EmbeddedStringReader.ReadString(565395));
            }
        }

        public string fenladex_vcnatr133_documentation
        {
            get
            {
                // Reading fenladex_vcnatr133_documentation traces as ReadString(565464), then
                // GetTranslation on that string, then return. The property name never takes part
                // in the lookup, so renaming the property changes only what callers write, not the
                // text they get.
                return GetTranslation(EmbeddedStringReader.ReadString(565464));
            }
        }

        public string fenladex_vcnatr133_user_message
        {
            get
            {
                // The literal 565535 is the one thing that links this property to its text. If a
                // getter is copied to make a new entry and the number is left unchanged, two
                // properties will yield the same string.
                return GetTranslation(EmbeddedStringReader.ReadString(565535));
            }
        }

        /// <summary>
        /// The vcnatr134 pair reads 565604 and 565675. Like every pair in this file, the
        /// _documentation half is declared first and has the lower literal.
        /// </summary>
        public string fenladex_vcnatr134_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(565604));
            }
        }

        public string fenladex_vcnatr134_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(565675));
            }
        }

        /// <summary>
        /// The vcnatr135 pair follows the same shape with 565744 and 565815. The getters differ
        /// only in name and literal, so a change to how lookups work would have to be made in every
        /// getter here.
        /// </summary>
        public string fenladex_vcnatr135_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(565744));
            }
        }

        public string fenladex_vcnatr135_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(565815));
            }
        }

        /// <summary>
        /// The vcnatr136 pair reads 565884 and 565955. This is the last of the consecutively
        /// numbered vcnatr names before the jump to 142.
        /// </summary>
        public string fenladex_vcnatr136_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(565884));
            }
        }

        public string fenladex_vcnatr136_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(565955));
            }
        }

        /// <summary>
        /// The name numbering jumps from vcnatr136 to vcnatr142 and later to 243, 269 and 270,
        /// while the literals keep rising in declaration order. Name suffix and literal are
        /// independent, so no literal can be worked out from a name.
        /// </summary>
        public string fenladex_vcnatr142_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(566024));
            }
        }

        public string fenladex_vcnatr142_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(566095));
            }
        }

        /// <summary>
        /// The vcnatr243 pair uses 566164 and 566235. It is matched to its text only by these
        /// literals, not by the 243 in its name.
        /// </summary>
        public string fenladex_vcnatr243_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(566164));
            }
        }

        public string fenladex_vcnatr243_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(566235));
            }
        }

        /// <summary>
        /// The vcnatr269 and vcnatr270 pairs close the vcnatr group with literals 566304 through
        /// 566515.
        /// </summary>
        public string fenladex_vcnatr269_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(566304));
            }
        }

        public string fenladex_vcnatr269_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(566375));
            }
        }

        public string fenladex_vcnatr270_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(566444));
            }
        }

        public string fenladex_vcnatr270_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(566515));
            }
        }

        /// <summary>
        /// fenladex_venda through fenladex_vet_all are single entries with no _documentation or
        /// _user_message partner. Each still uses the same two-call getter, here with 566584.
        /// </summary>
        public string fenladex_venda
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(566584));
            }
        }

        public string fenladex_version
        {
            get
            {
                // fenladex_version reads 566619. fenladex_version_max and fenladex_version_min
                // below read 566658 and 566705, so the three are separate strings and none is
                // built from another.
                return GetTranslation(EmbeddedStringReader.ReadString(566619));
            }
        }

        public string fenladex_version_max
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(566658));
            }
        }

        public string fenladex_version_min
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(566705));
            }
        }

        /// <summary>
        /// fenladex_vet (566752) and fenladex_vet_all (566783) are separate properties with their
        /// own literals. Reading one never triggers a read of the other.
        /// </summary>
        public string fenladex_vet
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(566752));
            }
        }

        public string fenladex_vet_all
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(566783));
            }
        }

        /// <summary>
        /// Opens the vetatr pairs. vetatr013 reads 566822 for documentation and 566893 for the user
        /// message, so the same two-literal pattern as the vcnatr group applies.
        /// </summary>
        public string fenladex_vetatr013_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(566822));
            }
        }

        public string fenladex_vetatr013_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(566893));
            }
        }

        /// <summary>
        /// The vetatr049 through vetatr052 pairs run from 566962 to 567453. Each property issues
        /// its own ReadString call, and no result is shared between them.
        /// </summary>
        public string fenladex_vetatr049_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(566962));
            }
        }

        public string fenladex_vetatr049_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(567033));
            }
        }

        public string fenladex_vetatr050_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(567102));
            }
        }

        public string fenladex_vetatr050_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(567173));
            }
        }

        public string fenladex_vetatr051_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(567242));
            }
        }

        public string fenladex_vetatr051_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(567313));
            }
        }

        public string fenladex_vetatr052_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(567382));
            }
        }

        public string fenladex_vetatr052_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(567453));
            }
        }

        /// <summary>
        /// The vetatr101 pair reads 567522 and 567593, and the 101 in the name has no arithmetic
        /// tie to either number.
        /// </summary>
        public string fenladex_vetatr101_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(567522));
            }
        }

        public string fenladex_vetatr101_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(567593));
            }
        }

        /// <summary>
        /// fenladex_vetatr212_documentation and fenladex_viwatr212_documentation further down share
        /// the 212 suffix but read different literals, 567662 and 573461. The name prefix decides
        /// which property callers reach, and only the literal decides the text.
        /// </summary>
        public string fenladex_vetatr212_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(567662));
            }
        }

        public string fenladex_vetatr212_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(567733));
            }
        }

        /// <summary>
        /// The vetatr244 pair reads 567802 and 567873 and ends the vetatr pairs.
        /// </summary>
        public string fenladex_vetatr244_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(567802));
            }
        }

        public string fenladex_vetatr244_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(567873));
            }
        }

        /// <summary>
        /// fenladex_vet_id is declared after the vetatr pairs rather than next to fenladex_vet. Its
        /// literal 567942 still follows 567873 from the entry before it, because the literals rise
        /// in the order the properties are declared.
        /// </summary>
        public string fenladex_vet_id
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(567942));
            }
        }

        /// <summary>
        /// fenladex_vietnamese is a single entry that reads 567979, declared between the vet and
        /// view groups.
        /// </summary>
        public string fenladex_vietnamese
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(567979));
            }
        }

        /// <summary>
        /// fenladex_view opens a cluster of view_ names. Singular and plural forms such as
        /// view_column (568057) and view_columns (568224) are distinct properties with their own
        /// literals, so a change to one leaves the other untouched.
        /// </summary>
        public string fenladex_view
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(568024));
            }
        }

        public string fenladex_view_column
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(568057));
            }
        }

        /// <summary>
        /// view_column_details (568104) and view_column_list (568167) are separate entries from
        /// view_column. A caller needing all three text variants reads three properties and so
        /// makes six calls.
        /// </summary>
        public string fenladex_view_column_details
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(568104));
            }
        }

        public string fenladex_view_column_list
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(568167));
            }
        }

        public string fenladex_view_columns
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(568224));
            }
        }

        public string fenladex_view_details
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(568273));
            }
        }

        /// <summary>
        /// view_element, view_element_analysis, view_element_details and view_element_list use
        /// 568322, 568371, 568438 and 568503. Each is read on demand, and none depends on the
        /// others having been read first.
        /// </summary>
        public string fenladex_view_element
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(568322));
            }
        }

        public string fenladex_view_element_analysis
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(568371));
            }
        }

        public string fenladex_view_element_details
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(568438));
            }
        }

        public string fenladex_view_element_list
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(568503));
            }
        }

        public string fenladex_view_elements
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(568562));
            }
        }

        public string fenladex_view_list
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(568613));
            }
        }

        /// <summary>
        /// view_name and view_relation read 568656 and 568699. view_relations below has its own
        /// literal, 568750, rather than deriving a plural from the singular.
        /// </summary>
        public string fenladex_view_name
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(568656));
            }
        }

        public string fenladex_view_relation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(568699));
            }
        }

        public string fenladex_view_relations
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(568750));
            }
        }

        /// <summary>
        /// fenladex_views, fenladex_views_with_documents and fenladex_view_template read 568803,
        /// 568838 and 568903. The literals follow the order these properties are declared in.
        /// </summary>
        public string fenladex_views
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(568803));
            }
        }

        public string fenladex_views_with_documents
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(568838));
            }
        }

        public string fenladex_view_template
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(568903));
            }
        }

        /// <summary>
        /// fenladex_view_with_documents (568954) and fenladex_views_with_documents (568838) differ
        /// by one letter in the name but read separate literals, so callers must pick the exact
        /// property they mean.
        /// </summary>
        public string fenladex_view_with_documents
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(568954));
            }
        }

        /// <summary>
        /// fenladex_visible and fenladex_visual_basic are single entries reading 569017 and 569056.
        /// </summary>
        public string fenladex_visible
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(569017));
            }
        }

        public string fenladex_visual_basic
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(569056));
            }
        }

        /// <summary>
        /// fenladex_viw (569105) and fenladex_viw_all (569136) are a plain entry and its _all form,
        /// each with its own getter.
        /// </summary>
        public string fenladex_viw
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(569105));
            }
        }

        public string fenladex_viw_all
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(569136));
            }
        }

        /// <summary>
        /// fenladex_viwatr037 has a bare entry as well as its _documentation and _user_message
        /// forms, three literals in all: 569175, 569218 and 569289. viwatr039 below has the same
        /// three-part shape.
        /// </summary>
        public string fenladex_viwatr037
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(569175));
            }
        }

        public string fenladex_viwatr037_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(569218));
            }
        }

        public string fenladex_viwatr037_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(569289));
            }
        }

        /// <summary>
        /// The bare viwatr039 reads 569358, separate from its documentation (569401) and user
        /// message (569472), so each of the three can yield a different text.
        /// </summary>
        public string fenladex_viwatr039
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(569358));
            }
        }

        public string fenladex_viwatr039_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(569401));
            }
        }

        public string fenladex_viwatr039_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(569472));
            }
        }

        /// <summary>
        /// From viwatr042 onward the viwatr entries have only the two-property pair, with no bare
        /// form. viwatr042 reads 569541 and 569612.
        /// </summary>
        public string fenladex_viwatr042_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(569541));
            }
        }

        public string fenladex_viwatr042_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(569612));
            }
        }

        /// <summary>
        /// Starts a long run of viwatr pairs, 098 through 118, with literals from 569681 up to
        /// 572412. The numbers 101 and 212 are absent from this viwatr run even though they appear
        /// under vetatr.
        /// </summary>
        public string fenladex_viwatr098_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(569681));
            }
        }

        public string fenladex_viwatr098_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(569752));
            }
        }

        public string fenladex_viwatr099_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(569821));
            }
        }

        public string fenladex_viwatr099_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(569892));
            }
        }

        public string fenladex_viwatr100_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(569961));
            }
        }

        public string fenladex_viwatr100_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(570032));
            }
        }

        public string fenladex_viwatr102_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(570101));
            }
        }

        public string fenladex_viwatr102_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(570172));
            }
        }

        /// <summary>
        /// viwatr103 reads 570241 for documentation and 570312 for the user message. A missing or
        /// renamed property here surfaces as a compile error in callers, while a wrong literal
        /// compiles and only shows up as wrong text at run time.
        /// </summary>
        public string fenladex_viwatr103_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(570241));
            }
        }

        public string fenladex_viwatr103_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(570312));
            }
        }

        public string fenladex_viwatr104_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(570381));
            }
        }

        public string fenladex_viwatr104_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(570452));
            }
        }

        public string fenladex_viwatr105_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(570521));
            }
        }

        public string fenladex_viwatr105_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(570592));
            }
        }

        public string fenladex_viwatr106_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(570661));
            }
        }

        public string fenladex_viwatr106_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(570732));
            }
        }

        public string fenladex_viwatr107_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(570801));
            }
        }

        public string fenladex_viwatr107_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(570872));
            }
        }

        public string fenladex_viwatr108_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(570941));
            }
        }

        /// <summary>
        /// Reading fenladex_viwatr108_user_message calls ReadString(571012) and passes its result
        /// to GetTranslation. The return type is string, so whatever GetTranslation gives back,
        /// including null if it returns null, reaches the caller unchanged.
        /// </summary>
        public string fenladex_viwatr108_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(571012));
            }
        }

        public string fenladex_viwatr109_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(571081));
            }
        }

        public string fenladex_viwatr109_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(571152));
            }
        }

        public string fenladex_viwatr110_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(571221));
            }
        }

        public string fenladex_viwatr110_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(571292));
            }
        }

        public string fenladex_viwatr111_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(571361));
            }
        }

        public string fenladex_viwatr111_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(571432));
            }
        }

        public string fenladex_viwatr112_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(571501));
            }
        }

        public string fenladex_viwatr112_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(571572));
            }
        }

        public string fenladex_viwatr113_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(571641));
            }
        }

        public string fenladex_viwatr113_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(571712));
            }
        }

        public string fenladex_viwatr114_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(571781));
            }
        }

        public string fenladex_viwatr114_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(571852));
            }
        }

        /// <summary>
        /// The viwatr115 through viwatr118 pairs continue the rise from 571921 to 572412, and that
        /// last number ends the 098 to 118 run.
        /// </summary>
        public string fenladex_viwatr115_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(571921));
            }
        }

        public string fenladex_viwatr115_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(571992));
            }
        }

        public string fenladex_viwatr116_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(572061));
            }
        }

        public string fenladex_viwatr116_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(572132));
            }
        }

        public string fenladex_viwatr117_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(572201));
            }
        }

        public string fenladex_viwatr117_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(572272));
            }
        }

        public string fenladex_viwatr118_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(572341));
            }
        }

        public string fenladex_viwatr118_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(572412));
            }
        }

        /// <summary>
        /// A second viwatr run, 205 through 213, starts here with 572481 and 572552. It follows
        /// directly on from the previous run's last literal.
        /// </summary>
        public string fenladex_viwatr205_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(572481));
            }
        }

        public string fenladex_viwatr205_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(572552));
            }
        }

        public string fenladex_viwatr206_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(572621));
            }
        }

        public string fenladex_viwatr206_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(572692));
            }
        }

        public string fenladex_viwatr207_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(572761));
            }
        }

        public string fenladex_viwatr207_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(572832));
            }
        }

        public string fenladex_viwatr208_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(572901));
            }
        }

        public string fenladex_viwatr208_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(572972));
            }
        }

        public string fenladex_viwatr209_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(573041));
            }
        }

        public string fenladex_viwatr209_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(573112));
            }
        }

        public string fenladex_viwatr210_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(573181));
            }
        }

        public string fenladex_viwatr210_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(573252));
            }
        }

        public string fenladex_viwatr211_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(573321));
            }
        }

        public string fenladex_viwatr211_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(573392));
            }
        }

        /// <summary>
        /// fenladex_viwatr212_documentation (573461) sits in the viwatr run. It shares only its
        /// number suffix with the vetatr212 entry declared near the top.
        /// </summary>
        public string fenladex_viwatr212_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(573461));
            }
        }

        public string fenladex_viwatr212_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(573532));
            }
        }

        public string fenladex_viwatr213_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(573601));
            }
        }

        public string fenladex_viwatr213_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(573672));
            }
        }

        /// <summary>
        /// The viwatr242 and viwatr251 pairs read 573741 through 573952 and are the last viwatr
        /// pairs.
        /// </summary>
        public string fenladex_viwatr242_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(573741));
            }
        }

        public string fenladex_viwatr242_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(573812));
            }
        }

        public string fenladex_viwatr251_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(573881));
            }
        }

        public string fenladex_viwatr251_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(573952));
            }
        }

        /// <summary>
        /// fenladex_viw_id (574021) and fenladex_viw_ids (574058) are singular and plural entries
        /// with independent literals.
        /// </summary>
        public string fenladex_viw_id
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(574021));
            }
        }

        public string fenladex_viw_ids
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(574058));
            }
        }

        /// <summary>
        /// fenladex_volapuk and fenladex_walloon are single entries reading 574097 and 574136.
        /// </summary>
        public string fenladex_volapuk
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(574097));
            }
        }

        public string fenladex_walloon
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(574136));
            }
        }

        /// <summary>
        /// fenladex_wce (574175) is a bare entry, followed by one wceatr219 pair reading 574206 and
        /// 574277.
        /// </summary>
        public string fenladex_wce
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(574175));
            }
        }

        public string fenladex_wceatr219_documentation
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(574206));
            }
        }

        public string fenladex_wceatr219_user_message
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(574277));
            }
        }

        /// <summary>
        /// fenladex_web_cache (574346) and fenladex_web_caches (574389) are again separate singular
        /// and plural properties.
        /// </summary>
        public string fenladex_web_cache
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(574346));
            }
        }

        public string fenladex_web_caches
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(574389));
            }
        }

        /// <summary>
        /// The two supertip entries, web_edit_profile_supertip and web_favorites_supertip, read
        /// 574434 and 574509 through the same getter pattern.
        /// </summary>
        public string fenladex_web_edit_profile_supertip
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(574434));
            }
        }

        public string fenladex_web_favorites_supertip
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(574509));
            }
        }

        /// <summary>
        /// fenladex_web_function closes the block with literal 574578, the highest in this file, so
        /// every literal above it is lower.
        /// </summary>
        public string fenladex_web_function
        {
            get
            {
                return GetTranslation(EmbeddedStringReader.ReadString(574578));
            }
        }
    }
}
