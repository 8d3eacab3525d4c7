/*
 * Gives each translation key a read-only string property whose getter passes one fixed integer to
 * EmbeddedStringReader.ReadString and returns whatever that call yields. The class implements
 * ITranslationKeys, so callers can depend on the interface while these getters supply the texts.
 * The getters share no state. The class declares no fields, nothing is kept between reads, and
 * every access makes a new ReadString call. Properties are declared in rising order of their
 * numbers and no two share a number, so each key maps to exactly one entry.
 */
namespace Draritix.Producer.Data
{
    using Accessors;
    using Draritix.Data;

    /// <summary>
    /// Provider specific implementation for the system keys.
    /// </summary>
    public
        partial
        class
        TranslationKeys
        : ITranslationKeys
    {
        /// <summary>
        /// Five users max_number keys are declared in this run: comp, eca, the plain one, qt and
        /// studio, with the two segment keys placed between eca and the plain one. Each has its own
        /// number, so editing one text leaves the other four as they were.
        /// </summary>
        public
            string fenladex_users_comp_max_number
        {
            get
            {
                // The getter has no branch, check or cache. It hands 563359 to ReadString on every
                // read and returns the result unchanged, so whatever that call returns or throws
                // reaches the caller directly.
                return EmbeddedStringReader.ReadString(563359);
            }
        }

        public
            string fenladex_users_eca_max_number
        {
            get
            {
                // Adjacent numbers are not spaced by a fixed step. Here 563426 minus 563359 is 67,
                // while the next key's 563491 minus 563426 is 65. A number for a new key therefore
                // can't be worked out by adding a constant to its neighbour's number.
                return EmbeddedStringReader.ReadString(563426);
            }
        }

        /// <summary>
        /// The singular and plural keys, such as this one and fenladex_user_segment_deps, are separate
        /// entries with their own numbers. Changing one text leaves the other as it was.
        /// </summary>
        public
            string fenladex_user_segment_dep
        {
            get
            {
                return EmbeddedStringReader.ReadString(563491);
            }
        }

        public
            string fenladex_user_segment_deps
        {
            get
            {
                // Reading this key calls ReadString with 563548 only. It does not call the
                // singular getter or build on its text, so no code here turns one form into the
                // other.
                return EmbeddedStringReader.ReadString(563548);
            }
        }

        public
            string fenladex_users_max_number
        {
            get
            {
                // This key has no word between users and max_number. It is still a distinct entry
                // at 563607, and none of the other max_number getters refer to it or read it in
                // their place.
                return EmbeddedStringReader.ReadString(563607);
            }
        }

        public
            string fenladex_users_qt_max_number
        {
            get
            {
                return EmbeddedStringReader.ReadString(563664);
            }
        }

        public
            string fenladex_users_studio_max_number
        {
            get
            {
                return EmbeddedStringReader.ReadString(563727);
            }
        }

        public
            string fenladex_users_that_may_log_on_more_then_licensed_number_par
        {
            get
            {
                // The gap before the next number is larger than most here: 563925 minus 563798 is
                // 127. This shows again that spacing between numbers can't be used to infer a
                // missing one.
                return EmbeddedStringReader.ReadString(563798);
            }
        }

        /// <summary>
        /// The short keys, such as this one, fenladex_vcn, fenladex_vet and fenladex_viw, each have an
        /// "_all" and sometimes an "_id" sibling with its own number. They do not share a text.
        /// </summary>
        public
            string fenladex_usr
        {
            get
            {
                return EmbeddedStringReader.ReadString(563925);
            }
        }

        public
            string fenladex_usr_all
        {
            get
            {
                // fenladex_usr_all reads 563956, which is 31 above fenladex_usr at 563925. The two
                // getters run independently, so reading one never triggers a read of the other.
                return EmbeddedStringReader.ReadString(563956);
            }
        }

        public
            string fenladex_usr_id
        {
            get
            {
                return EmbeddedStringReader.ReadString(563995);
            }
        }

        public
            string fenladex_usr_ids
        {
            get
            {
                // fenladex_usr_id and fenladex_usr_ids differ by one letter but read 563995 and
                // 564032. Because both names exist, a caller that uses the wrong one compiles
                // without error and silently gets the other entry.
                return EmbeddedStringReader.ReadString(564032);
            }
        }

        public
            string fenladex_uzbek
        {
            get
            {
                // This key continues the rising sequence at 564071. It shares no code with the
                // other language-named keys, such as fenladex_venda or fenladex_vietnamese, and
                // each of those reads its own number.
                return EmbeddedStringReader.ReadString(564071);
            }
        }

        public
            string fenladex_validate_model
        {
            get
            {
                // Like every property here, this one has a getter and no setter, so its text can't
                // be replaced at run time through this class. A different text can only come from
                // what ReadString returns for 564106.
                return EmbeddedStringReader.ReadString(564106);
            }
        }

        public
            string fenladex_validations
        {
            get
            {
                return EmbeddedStringReader.ReadString(564159);
            }
        }

        public
            string fenladex_valid_from
        {
            get
            {
                // fenladex_valid_from and fenladex_valid_till belong together only by name.
                // Neither getter looks at the other, and nothing in the code links their numbers
                // 564206 and 564251.
                return EmbeddedStringReader.ReadString(564206);
            }
        }

        public
            string fenladex_valid_till
        {
            get
            {
                return EmbeddedStringReader.ReadString(564251);
            }
        }

        public
            string fenladex_value
        {
            get
            {
                // The fenladex_value family, from this key through fenladex_value_xmltype, follows
                // number order rather than ordinal character order. fenladex_values at 564547
                // comes before fenladex_value_xmltype at 564584, although an ordinal sort would
                // put the underscore name first.
                return EmbeddedStringReader.ReadString(564296);
            }
        }

        public
            string fenladex_value_blob
        {
            get
            {
                return EmbeddedStringReader.ReadString(564331);
            }
        }

        public
            string fenladex_value_clob
        {
            get
            {
                // Member order in a C# class has no effect at run time, so moving this getter or
                // fenladex_value_blob (564376 and 564331) changes nothing. Only the constant
                // passed to ReadString decides which entry is read.
                return EmbeddedStringReader.ReadString(564376);
            }
        }

        public
            string fenladex_value_natural_key
        {
            get
            {
                return EmbeddedStringReader.ReadString(564421);
            }
        }

        public
            string fenladex_value_orig_system_ref
        {
            get
            {
                // The argument is a literal integer, so a typo here still compiles. Such a typo
                // makes fenladex_value_orig_system_ref read whichever entry 564480 is replaced
                // with, and nothing in this class detects it.
                return EmbeddedStringReader.ReadString(564480);
            }
        }

        public
            string fenladex_values
        {
            get
            {
                return EmbeddedStringReader.ReadString(564547);
            }
        }

        public
            string fenladex_value_xmltype
        {
            get
            {
                return EmbeddedStringReader.ReadString(564584);
            }
        }

        public
            string fenladex_variables
        {
            get
            {
                // fenladex_variables reads 564635, and fenladex_vba_total_edits below it reads
                // 564678. Like every getter here, neither one caches its text, so each read of
                // either property calls ReadString again.
                return EmbeddedStringReader.ReadString(564635);
            }
        }

        public
            string fenladex_vba_total_edits
        {
            get
            {
                return EmbeddedStringReader.ReadString(564678);
            }
        }

        public
            string fenladex_vcn
        {
            get
            {
                // fenladex_vcn at 564733 leads straight into the vcnatr documentation and
                // user_message pairs, which run up to 566515. Within this class, only this getter
                // and those pairs carry the vcn prefix.
                return EmbeddedStringReader.ReadString(564733);
            }
        }

        /// <summary>
        /// Each vcnatr number comes as two keys, one for documentation and one for a user message.
        /// In every pair here the documentation number is 71 below its user message, and the next
        /// documentation is 69 above that user message, as in 564764, 564835, 564904. Code does not
        /// enforce this pattern, so a wrong number still compiles.
        /// </summary>
        public
            string fenladex_vcnatr128_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(564764);
            }
        }

        public
            string fenladex_vcnatr128_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(564835);
            }
        }

        public
            string fenladex_vcnatr129_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(564904);
            }
        }

        public
            string fenladex_vcnatr129_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(564975);
            }
        }

        public
            string fenladex_vcnatr130_documentation
        {
            get
            {
                // A caller that shows both the documentation and the user message for vcnatr130
                // makes two separate ReadString calls, with 565044 and then 565115. The pair is
                // never fetched as one unit.
                return EmbeddedStringReader.ReadString(565044);
            }
        }

        public
            string fenladex_vcnatr130_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(565115);
            }
        }

        public
            string fenladex_vcnatr131_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(565184);
            }
        }

        public
            string fenladex_vcnatr131_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(565255);
            }
        }

        public
            string fenladex_vcnatr132_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(565324);
            }
        }

        public
            string fenladex_vcnatr132_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(565395);
            }
        }

        public
            string fenladex_vcnatr133_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(565464);
            }
        }

        public
            string fenladex_vcnatr133_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(565535);
            }
        }

        public
            string fenladex_vcnatr134_documentation
        {
            get
            {
                // The getter touches no field, so concurrent reads from several threads share no
                // state inside this class. Any interaction between them depends only on what
                // ReadString itself does.
                return EmbeddedStringReader.ReadString(565604);
            }
        }

        public
            string fenladex_vcnatr134_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(565675);
            }
        }

        public
            string fenladex_vcnatr135_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(565744);
            }
        }

        public
            string fenladex_vcnatr135_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(565815);
            }
        }

        public
            string fenladex_vcnatr136_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(565884);
            }
        }

        public
            string fenladex_vcnatr136_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(565955);
            }
        }

        public
            string fenladex_vcnatr142_documentation
        {
            get
            {
                // The attribute numbers in the names jump from 136 to 142, then to 243, 269 and
                // 270. The arguments keep the same 69 and 71 steps, for example 565955 to 566024
                // here, so a gap in the name numbering leaves no gap in the ReadString numbers.
                return EmbeddedStringReader.ReadString(566024);
            }
        }

        public
            string fenladex_vcnatr142_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(566095);
            }
        }

        public
            string fenladex_vcnatr243_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(566164);
            }
        }

        public
            string fenladex_vcnatr243_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(566235);
            }
        }

        public
            string fenladex_vcnatr269_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(566304);
            }
        }

        public
            string fenladex_vcnatr269_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(566375);
            }
        }

        public
            string fenladex_vcnatr270_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(566444);
            }
        }

        public
            string fenladex_vcnatr270_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(566515);
            }
        }

        public
            string fenladex_venda
        {
            get
            {
                // fenladex_venda at 566584 is 69 above the last vcnatr user message at 566515.
                // This is the same step that separates the pairs, so the pattern carries past the
                // end of that group.
                return EmbeddedStringReader.ReadString(566584);
            }
        }

        public
            string fenladex_version
        {
            get
            {
                return EmbeddedStringReader.ReadString(566619);
            }
        }

        public
            string fenladex_version_max
        {
            get
            {
                // fenladex_version_max is declared before fenladex_version_min and reads the lower
                // number, 566658 against 566705. Neither getter compares or checks the other. Both
                // only return text.
                return EmbeddedStringReader.ReadString(566658);
            }
        }

        public
            string fenladex_version_min
        {
            get
            {
                return EmbeddedStringReader.ReadString(566705);
            }
        }

        public
            string fenladex_vet
        {
            get
            {
                return EmbeddedStringReader.ReadString(566752);
            }
        }

        public
            string fenladex_vet_all
        {
            get
            {
                // fenladex_vet_all at 566783 is 31 above fenladex_vet at 566752, the same distance
                // as between fenladex_usr and fenladex_usr_all. Each getter is still read on its
                // own.
                return EmbeddedStringReader.ReadString(566783);
            }
        }

        public
            string fenladex_vetatr013_documentation
        {
            get
            {
                // The vetatr pairs use the same steps as the vcnatr ones. Documentation is at
                // 566822, its user message at 566893, and the next documentation at 566962.
                return EmbeddedStringReader.ReadString(566822);
            }
        }

        public
            string fenladex_vetatr013_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(566893);
            }
        }

        public
            string fenladex_vetatr049_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(566962);
            }
        }

        public
            string fenladex_vetatr049_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(567033);
            }
        }

        public
            string fenladex_vetatr050_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(567102);
            }
        }

        public
            string fenladex_vetatr050_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(567173);
            }
        }

        public
            string fenladex_vetatr051_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(567242);
            }
        }

        public
            string fenladex_vetatr051_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(567313);
            }
        }

        public
            string fenladex_vetatr052_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(567382);
            }
        }

        public
            string fenladex_vetatr052_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(567453);
            }
        }

        public
            string fenladex_vetatr101_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(567522);
            }
        }

        public
            string fenladex_vetatr101_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(567593);
            }
        }

        public
            string fenladex_vetatr212_documentation
        {
            get
            {
                // The names jump from vetatr101 to vetatr212 and then to vetatr244, while the
                // arguments move by the usual 69 each time, for example 567593 to 567662 here.
                return EmbeddedStringReader.ReadString(567662);
            }
        }

        public
            string fenladex_vetatr212_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(567733);
            }
        }

        public
            string fenladex_vetatr244_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(567802);
            }
        }

        public
            string fenladex_vetatr244_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(567873);
            }
        }

        /// <summary>
        /// This key sits after the attribute pairs rather than next to fenladex_vet_all, yet its
        /// number still follows the last pair's number. The declaration order here matches the
        /// number order, not the order of the names.
        /// </summary>
        public
            string fenladex_vet_id
        {
            get
            {
                return EmbeddedStringReader.ReadString(567942);
            }
        }

        public
            string fenladex_vietnamese
        {
            get
            {
                // fenladex_vietnamese reads 567979, 37 above fenladex_vet_id, and has no link to
                // the vetatr group that is declared just before it.
                return EmbeddedStringReader.ReadString(567979);
            }
        }

        public
            string fenladex_view
        {
            get
            {
                // The view keys from here to fenladex_view_with_documents each read one number.
                // Similar names such as fenladex_view_column at 568057 and fenladex_view_columns
                // at 568224 are separate entries, with other keys declared between them.
                return EmbeddedStringReader.ReadString(568024);
            }
        }

        public
            string fenladex_view_column
        {
            get
            {
                return EmbeddedStringReader.ReadString(568057);
            }
        }

        public
            string fenladex_view_column_details
        {
            get
            {
                return EmbeddedStringReader.ReadString(568104);
            }
        }

        public
            string fenladex_view_column_list
        {
            get
            {
                return EmbeddedStringReader.ReadString(568167);
            }
        }

        public
            string fenladex_view_columns
        {
            get
            {
                return EmbeddedStringReader.ReadString(568224);
            }
        }

        public
            string fenladex_view_details
        {
            get
            {
                return EmbeddedStringReader.ReadString(568273);
            }
        }

        public
            string fenladex_view_element
        {
            get
            {
                return EmbeddedStringReader.ReadString(568322);
            }
        }

        public
            string fenladex_view_element_analysis
        {
            get
            {
                // fenladex_view_element_analysis at 568371 is declared before
                // fenladex_view_element_details at 568438. Each getter stands alone, and neither
                // composes its text from fenladex_view_element.
                return EmbeddedStringReader.ReadString(568371);
            }
        }

        public
            string fenladex_view_element_details
        {
            get
            {
                return EmbeddedStringReader.ReadString(568438);
            }
        }

        public
            string fenladex_view_element_list
        {
            get
            {
                return EmbeddedStringReader.ReadString(568503);
            }
        }

        public
            string fenladex_view_elements
        {
            get
            {
                return EmbeddedStringReader.ReadString(568562);
            }
        }

        public
            string fenladex_view_list
        {
            get
            {
                return EmbeddedStringReader.ReadString(568613);
            }
        }

        public
            string fenladex_view_name
        {
            get
            {
                return EmbeddedStringReader.ReadString(568656);
            }
        }

        public
            string fenladex_view_relation
        {
            get
            {
                return EmbeddedStringReader.ReadString(568699);
            }
        }

        public
            string fenladex_view_relations
        {
            get
            {
                return EmbeddedStringReader.ReadString(568750);
            }
        }

        public
            string fenladex_views
        {
            get
            {
                // fenladex_views at 568803 and fenladex_views_with_documents at 568838 come before
                // fenladex_view_template at 568903, in keeping with their lower numbers.
                return EmbeddedStringReader.ReadString(568803);
            }
        }

        public
            string fenladex_views_with_documents
        {
            get
            {
                return EmbeddedStringReader.ReadString(568838);
            }
        }

        public
            string fenladex_view_template
        {
            get
            {
                return EmbeddedStringReader.ReadString(568903);
            }
        }

        public
            string fenladex_view_with_documents
        {
            get
            {
                // fenladex_view_with_documents at 568954 and fenladex_views_with_documents at
                // 568838 differ only by an s after view. Both compile as valid names, so a caller
                // that picks the wrong one gets the other entry without any warning.
                return EmbeddedStringReader.ReadString(568954);
            }
        }

        public
            string fenladex_visible
        {
            get
            {
                return EmbeddedStringReader.ReadString(569017);
            }
        }

        public
            string fenladex_visual_basic
        {
            get
            {
                // fenladex_visual_basic reads 569056, 39 above fenladex_visible at 569017. As with
                // every getter here, the text returned depends only on that number.
                return EmbeddedStringReader.ReadString(569056);
            }
        }

        public
            string fenladex_viw
        {
            get
            {
                return EmbeddedStringReader.ReadString(569105);
            }
        }

        public
            string fenladex_viw_all
        {
            get
            {
                // fenladex_viw_all at 569136 is again 31 above its short key fenladex_viw at
                // 569105.
                return EmbeddedStringReader.ReadString(569136);
            }
        }

        public
            string fenladex_viwatr037
        {
            get
            {
                // fenladex_viwatr037 adds a plain entry ahead of its pair. The plain key reads
                // 569175, which is 43 below the documentation at 569218, and the documentation is
                // 71 below the user message at 569289.
                return EmbeddedStringReader.ReadString(569175);
            }
        }

        public
            string fenladex_viwatr037_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(569218);
            }
        }

        public
            string fenladex_viwatr037_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(569289);
            }
        }

        /// <summary>
        /// This key has the same three-entry shape as fenladex_viwatr037: a plain entry, then
        /// documentation, then user message.
        /// </summary>
        public
            string fenladex_viwatr039
        {
            get
            {
                return EmbeddedStringReader.ReadString(569358);
            }
        }

        public
            string fenladex_viwatr039_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(569401);
            }
        }

        public
            string fenladex_viwatr039_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(569472);
            }
        }

        public
            string fenladex_viwatr042_documentation
        {
            get
            {
                // From fenladex_viwatr042 on, the viwatr keys come as documentation and
                // user_message pairs only. The steps return to 69 and 71: 569472 to 569541, then
                // 569612.
                return EmbeddedStringReader.ReadString(569541);
            }
        }

        public
            string fenladex_viwatr042_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(569612);
            }
        }

        public
            string fenladex_viwatr098_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(569681);
            }
        }

        public
            string fenladex_viwatr098_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(569752);
            }
        }

        public
            string fenladex_viwatr099_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(569821);
            }
        }

        public
            string fenladex_viwatr099_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(569892);
            }
        }

        public
            string fenladex_viwatr100_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(569961);
            }
        }

        public
            string fenladex_viwatr100_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(570032);
            }
        }

        public
            string fenladex_viwatr102_documentation
        {
            get
            {
                // The name numbers skip from viwatr100 to viwatr102, yet 570101 is still 69 above
                // the previous user message at 570032. A skipped name number leaves the argument
                // sequence unbroken.
                return EmbeddedStringReader.ReadString(570101);
            }
        }

        public
            string fenladex_viwatr102_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(570172);
            }
        }

        public
            string fenladex_viwatr103_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(570241);
            }
        }

        public
            string fenladex_viwatr103_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(570312);
            }
        }

        public
            string fenladex_viwatr104_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(570381);
            }
        }

        public
            string fenladex_viwatr104_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(570452);
            }
        }

        public
            string fenladex_viwatr105_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(570521);
            }
        }

        public
            string fenladex_viwatr105_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(570592);
            }
        }

        public
            string fenladex_viwatr106_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(570661);
            }
        }

        public
            string fenladex_viwatr106_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(570732);
            }
        }

        public
            string fenladex_viwatr107_documentation
        {
            get
            {
                // A C# property getter runs on every access. A caller that needs this text several
                // times can keep the returned string in a local variable to avoid repeated
                // ReadString calls with 570801.
                return EmbeddedStringReader.ReadString(570801);
            }
        }

        public
            string fenladex_viwatr107_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(570872);
            }
        }

        public
            string fenladex_viwatr108_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(570941);
            }
        }

        public
            string fenladex_viwatr108_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(571012);
            }
        }

        public
            string fenladex_viwatr109_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(571081);
            }
        }

        public
            string fenladex_viwatr109_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(571152);
            }
        }

        public
            string fenladex_viwatr110_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(571221);
            }
        }

        public
            string fenladex_viwatr110_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(571292);
            }
        }

        public
            string fenladex_viwatr111_documentation
        {
            get
            {
                // Reading this property through an ITranslationKeys reference runs the same getter
                // and passes the same 571361. The interface adds no lookup of its own in the code
                // shown here.
                return EmbeddedStringReader.ReadString(571361);
            }
        }

        public
            string fenladex_viwatr111_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(571432);
            }
        }

        public
            string fenladex_viwatr112_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(571501);
            }
        }

        public
            string fenladex_viwatr112_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(571572);
            }
        }

        public
            string fenladex_viwatr113_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(571641);
            }
        }

        public
            string fenladex_viwatr113_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(571712);
            }
        }

        public
            string fenladex_viwatr114_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(571781);
            }
        }

        public
            string fenladex_viwatr114_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(571852);
            }
        }

        public
            string fenladex_viwatr115_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(571921);
            }
        }

        public
            string fenladex_viwatr115_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(571992);
            }
        }

        public
            string fenladex_viwatr116_documentation
        {
            get
            {
                // If ReadString throws for 572061, this getter neither catches the exception nor
                // substitutes a default, so the failure reaches the code that read the property.
                return EmbeddedStringReader.ReadString(572061);
            }
        }

        public
            string fenladex_viwatr116_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(572132);
            }
        }

        public
            string fenladex_viwatr117_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(572201);
            }
        }

        public
            string fenladex_viwatr117_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(572272);
            }
        }

        public
            string fenladex_viwatr118_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(572341);
            }
        }

        public
            string fenladex_viwatr118_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(572412);
            }
        }

        public
            string fenladex_viwatr205_documentation
        {
            get
            {
                // The names jump from viwatr118 to viwatr205, while the number moves from 572412
                // to 572481, the usual 69. The numbers in the names have no effect on the
                // ReadString arguments.
                return EmbeddedStringReader.ReadString(572481);
            }
        }

        public
            string fenladex_viwatr205_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(572552);
            }
        }

        public
            string fenladex_viwatr206_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(572621);
            }
        }

        public
            string fenladex_viwatr206_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(572692);
            }
        }

        public
            string fenladex_viwatr207_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(572761);
            }
        }

        public
            string fenladex_viwatr207_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(572832);
            }
        }

        public
            string fenladex_viwatr208_documentation
        {
            get
            {
                // fenladex_viwatr208_documentation reads 572901, 69 above the viwatr207 user
                // message at 572832, so the steps stay the same through this part of the group.
                return EmbeddedStringReader.ReadString(572901);
            }
        }

        public
            string fenladex_viwatr208_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(572972);
            }
        }

        public
            string fenladex_viwatr209_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(573041);
            }
        }

        public
            string fenladex_viwatr209_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(573112);
            }
        }

        public
            string fenladex_viwatr210_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(573181);
            }
        }

        public
            string fenladex_viwatr210_user_message
        {
            get
            {
                // At 573252, this is the highest number in the class. A key added after it in the
                // declarations needs a larger argument to keep the rising order that every other
                // getter here follows.
                return EmbeddedStringReader.ReadString(573252);
            }
        }
    }
}
