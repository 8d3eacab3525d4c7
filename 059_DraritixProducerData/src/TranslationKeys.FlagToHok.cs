/*
 * Supplies the read-only text properties of ITranslationKeys. Each property gets its text by
 * passing one fixed integer to EmbeddedStringReader.ReadString and returning the result unchanged.
 * No field, cache or constructor logic appears here, so every read calls ReadString again and
 * these members keep no state in the instance. The integers are all different and rise strictly
 * from the first property to the last. Keeping that order makes a repeated or misplaced number
 * easy to spot when a key is added. Callers reach the texts only through the property names, so
 * each name must keep matching its ITranslationKeys member exactly.
 */
using Accessors;
using Draritix.Data;

namespace Draritix.Producer.Data
{
    /// <summary>
    /// Implementation of the keys used to look up translations.
    /// </summary>
    public partial class TranslationKeys : ITranslationKeys
    {
        /// <summary>
        /// Each property returns the text stored in the built-in string store under the number
        /// passed to EmbeddedStringReader.ReadString. The number is the only link between this
        /// property and its text, so changing it makes the property return a different entry.
        /// </summary>
        public string fenladex_flag_value_yes
        {
            get
            {
                // The getter calls ReadString on every access and this class keeps no copy, so
                // callers that need the same text repeatedly can hold the result themselves.
                return EmbeddedStringReader.ReadString(196031);
            }
        }

        /// <summary>
        /// This class applies no trimming, formatting or fallback to the value. Whatever ReadString
        /// returns for 196084 is exactly what the caller receives.
        /// </summary>
        public string fenladex_folding
        {
            get
            {
                return EmbeddedStringReader.ReadString(196084);
            }
        }

        /// <summary>
        /// The singular and plural keys are separate entries: format reads 196123 and formats reads
        /// 196160. Changing the wording of one does not change the other.
        /// </summary>
        public string fenladex_format
        {
            get
            {
                return EmbeddedStringReader.ReadString(196123);
            }
        }

        public string fenladex_formats
        {
            get
            {
                return EmbeddedStringReader.ReadString(196160);
            }
        }

        /// <summary>
        /// This key works like format and formats. The singular reads 196199 and the plural reads
        /// 196238, so the two texts can differ.
        /// </summary>
        public string fenladex_formula
        {
            get
            {
                return EmbeddedStringReader.ReadString(196199);
            }
        }

        public string fenladex_formulas
        {
            get
            {
                return EmbeddedStringReader.ReadString(196238);
            }
        }

        /// <summary>
        /// The plain key, its _flag form and its _flags form read three different numbers (196279,
        /// 196322 and 196375). All three must be kept when the group is changed.
        /// </summary>
        public string fenladex_forwarded
        {
            get
            {
                return EmbeddedStringReader.ReadString(196279);
            }
        }

        public string fenladex_forwarded_flag
        {
            get
            {
                return EmbeddedStringReader.ReadString(196322);
            }
        }

        public string fenladex_forwarded_flags
        {
            get
            {
                return EmbeddedStringReader.ReadString(196375);
            }
        }

        /// <summary>
        /// This key belongs to none of the numbered free text columns and reads its own entry,
        /// 196430. Changing a column text does not touch it.
        /// </summary>
        public string fenladex_free_columns
        {
            get
            {
                return EmbeddedStringReader.ReadString(196430);
            }
        }

        /// <summary>
        /// The free text column keys run from 1 to 10. The number in each name picks the column the
        /// text belongs to.
        /// </summary>
        public string fenladex_free_text_column_1
        {
            get
            {
                return EmbeddedStringReader.ReadString(196479);
            }
        }

        /// <summary>
        /// The property for column 10 sits between columns 1 and 2 because the members follow
        /// ordinal name order. Its store number also falls between theirs, so neither the member
        /// order nor the number order tracks the column number.
        /// </summary>
        public string fenladex_free_text_column_10
        {
            get
            {
                return EmbeddedStringReader.ReadString(196540);
            }
        }

        public string fenladex_free_text_column_2
        {
            get
            {
                // Columns 2 to 9 read numbers that rise with the column: 196603 for column 2 up to
                // 197030 for column 9. Column 1 reads 196479 and column 10 reads 196540. A new
                // column needs a number that no other property here reads.
                return EmbeddedStringReader.ReadString(196603);
            }
        }

        public string fenladex_free_text_column_3
        {
            get
            {
                return EmbeddedStringReader.ReadString(196664);
            }
        }

        public string fenladex_free_text_column_4
        {
            get
            {
                return EmbeddedStringReader.ReadString(196725);
            }
        }

        public string fenladex_free_text_column_5
        {
            get
            {
                return EmbeddedStringReader.ReadString(196786);
            }
        }

        public string fenladex_free_text_column_6
        {
            get
            {
                return EmbeddedStringReader.ReadString(196847);
            }
        }

        public string fenladex_free_text_column_7
        {
            get
            {
                return EmbeddedStringReader.ReadString(196908);
            }
        }

        public string fenladex_free_text_column_8
        {
            get
            {
                return EmbeddedStringReader.ReadString(196969);
            }
        }

        public string fenladex_free_text_column_9
        {
            get
            {
                return EmbeddedStringReader.ReadString(197030);
            }
        }

        /// <summary>
        /// The free text type is a separate key from the ten column keys. Its number, 197091, comes
        /// right after column 9's 197030.
        /// </summary>
        public string fenladex_free_text_type
        {
            get
            {
                return EmbeddedStringReader.ReadString(197091);
            }
        }

        /// <summary>
        /// The properties named after a language, such as this one, return a display text for that
        /// language. They take no part in selecting the program's current language.
        /// </summary>
        public string fenladex_french
        {
            get
            {
                return EmbeddedStringReader.ReadString(197144);
            }
        }

        /// <summary>
        /// The getter takes no arguments, so the text cannot depend on the value it describes. Any
        /// words that surround this text must be added by the caller.
        /// </summary>
        public string fenladex_from
        {
            get
            {
                return EmbeddedStringReader.ReadString(197181);
            }
        }

        /// <summary>
        /// The abbreviated keys are used as they stand: ftn here, and gsy and gtm further down. The
        /// _all, _id and _ids forms each read a separate entry, so changing one does not affect the
        /// others.
        /// </summary>
        public string fenladex_ftn
        {
            get
            {
                return EmbeddedStringReader.ReadString(197214);
            }
        }

        public string fenladex_ftn_all
        {
            get
            {
                return EmbeddedStringReader.ReadString(197245);
            }
        }

        /// <summary>
        /// The singular _id form reads 197284 and the plural _ids form reads 197321. Callers choose
        /// between them by property, not by count.
        /// </summary>
        public string fenladex_ftn_id
        {
            get
            {
                return EmbeddedStringReader.ReadString(197284);
            }
        }

        public string fenladex_ftn_ids
        {
            get
            {
                return EmbeddedStringReader.ReadString(197321);
            }
        }

        public string fenladex_fulah
        {
            get
            {
                return EmbeddedStringReader.ReadString(197360);
            }
        }

        /// <summary>
        /// This key and full_path are plain read-only properties with no setter. Callers can only
        /// read the stored text and cannot replace it through this class.
        /// </summary>
        public string fenladex_full_copyright
        {
            get
            {
                return EmbeddedStringReader.ReadString(197395);
            }
        }

        public string fenladex_full_path
        {
            get
            {
                return EmbeddedStringReader.ReadString(197448);
            }
        }

        public string fenladex_function
        {
            get
            {
                return EmbeddedStringReader.ReadString(197491);
            }
        }

        public string fenladex_function_details
        {
            get
            {
                return EmbeddedStringReader.ReadString(197532);
            }
        }

        /// <summary>
        /// No function name or other detail is passed into this getter, so the returned text is the
        /// same on every call. A caller that shows the missing function's name must add it
        /// separately.
        /// </summary>
        public string fenladex_function_does_not_exist
        {
            get
            {
                return EmbeddedStringReader.ReadString(197589);
            }
        }

        /// <summary>
        /// Label, list and details are separate entries for the same subject (197660, 197713 and
        /// 197532). Changing one leaves the others as they are.
        /// </summary>
        public string fenladex_function_label
        {
            get
            {
                return EmbeddedStringReader.ReadString(197660);
            }
        }

        public string fenladex_function_list
        {
            get
            {
                return EmbeddedStringReader.ReadString(197713);
            }
        }

        public string fenladex_functions
        {
            get
            {
                return EmbeddedStringReader.ReadString(197764);
            }
        }

        /// <summary>
        /// This is one more language display text, read like the others with a fixed number.
        /// </summary>
        public string fenladex_gaelic
        {
            get
            {
                return EmbeddedStringReader.ReadString(197807);
            }
        }

        public string fenladex_galician
        {
            get
            {
                return EmbeddedStringReader.ReadString(197844);
            }
        }

        public string fenladex_ganda
        {
            get
            {
                return EmbeddedStringReader.ReadString(197885);
            }
        }

        public string fenladex_general
        {
            get
            {
                return EmbeddedStringReader.ReadString(197920);
            }
        }

        /// <summary>
        /// The name looks like a list of tasks, but the property returns a single string read from
        /// 197959. It does not return a collection.
        /// </summary>
        public string fenladex_generation_tasks
        {
            get
            {
                return EmbeddedStringReader.ReadString(197959);
            }
        }

        public string fenladex_georgian
        {
            get
            {
                return EmbeddedStringReader.ReadString(198016);
            }
        }

        public string fenladex_german
        {
            get
            {
                return EmbeddedStringReader.ReadString(198057);
            }
        }

        /// <summary>
        /// Despite the get_ prefix these are properties, not methods. Reading one only calls
        /// ReadString and returns the text, with no other effect.
        /// </summary>
        public string fenladex_get_data
        {
            get
            {
                return EmbeddedStringReader.ReadString(198094);
            }
        }

        public string fenladex_get_help
        {
            get
            {
                return EmbeddedStringReader.ReadString(198135);
            }
        }

        /// <summary>
        /// The glossary keys form one group: glossaries, glossary, glossary_details, glossary_flag,
        /// glossary_list, glossary_term and the term forms. Each reads its own number, from 198176
        /// to 198600.
        /// </summary>
        public string fenladex_glossaries
        {
            get
            {
                return EmbeddedStringReader.ReadString(198176);
            }
        }

        public string fenladex_glossary
        {
            get
            {
                return EmbeddedStringReader.ReadString(198221);
            }
        }

        public string fenladex_glossary_details
        {
            get
            {
                return EmbeddedStringReader.ReadString(198262);
            }
        }

        public string fenladex_glossary_flag
        {
            get
            {
                return EmbeddedStringReader.ReadString(198319);
            }
        }

        public string fenladex_glossary_list
        {
            get
            {
                return EmbeddedStringReader.ReadString(198370);
            }
        }

        /// <summary>
        /// The term keys work like the glossary keys. There are separate entries for the term, its
        /// details, its list and the plural, so a wording change in one does not reach the others.
        /// </summary>
        public string fenladex_glossary_term
        {
            get
            {
                return EmbeddedStringReader.ReadString(198421);
            }
        }

        public string fenladex_glossary_term_details
        {
            get
            {
                return EmbeddedStringReader.ReadString(198472);
            }
        }

        public string fenladex_glossary_term_list
        {
            get
            {
                return EmbeddedStringReader.ReadString(198539);
            }
        }

        public string fenladex_glossary_terms
        {
            get
            {
                return EmbeddedStringReader.ReadString(198600);
            }
        }

        /// <summary>
        /// This name differs from fenladex_glossary and fenladex_glossaries and reads its own entry.
        /// Renaming it would break the match with the member of ITranslationKeys that it
        /// implements.
        /// </summary>
        public string fenladex_glosss
        {
            get
            {
                return EmbeddedStringReader.ReadString(198653);
            }
        }

        /// <summary>
        /// The base key reads 198690 and its supertip form reads 198747. This shows the number gap
        /// that lets a tip text change without touching the label.
        /// </summary>
        public string fenladex_go_to_definition
        {
            get
            {
                return EmbeddedStringReader.ReadString(198690);
            }
        }

        /// <summary>
        /// The _supertip and _tip variants read entries separate from the base key. Changing the
        /// base text leaves the tip text as it is.
        /// </summary>
        public string fenladex_go_to_definition_supertip
        {
            get
            {
                return EmbeddedStringReader.ReadString(198747);
            }
        }

        /// <summary>
        /// This key is spelled goto_line, without the underscore that go_to_definition uses. Both
        /// spellings must stay as they are to match their ITranslationKeys members.
        /// </summary>
        public string fenladex_goto_line
        {
            get
            {
                return EmbeddedStringReader.ReadString(198822);
            }
        }

        /// <summary>
        /// The grant keys come in four families: delete, insert, select and update. Each family has
        /// the same four forms: _flag, _to_user, _to_user_flag and _to_users. When a family is
        /// added or changed, all four forms need to stay together.
        /// </summary>
        public string fenladex_grant_delete_flag
        {
            get
            {
                return EmbeddedStringReader.ReadString(198865);
            }
        }

        /// <summary>
        /// In the delete family, the four forms read 198865 (_flag), 198924 (_to_user), 198989
        /// (_to_user_flag) and 199064 (_to_users). The insert family carries on straight after with
        /// 199131.
        /// </summary>
        public string fenladex_grant_delete_to_user
        {
            get
            {
                return EmbeddedStringReader.ReadString(198924);
            }
        }

        public string fenladex_grant_delete_to_user_flag
        {
            get
            {
                return EmbeddedStringReader.ReadString(198989);
            }
        }

        public string fenladex_grant_delete_to_users
        {
            get
            {
                return EmbeddedStringReader.ReadString(199064);
            }
        }

        /// <summary>
        /// The insert family takes the next block of numbers after delete, from 199131 to 199330.
        /// Adding a fifth form to one family needs a number that no other property here already
        /// reads.
        /// </summary>
        public string fenladex_grant_insert_flag
        {
            get
            {
                return EmbeddedStringReader.ReadString(199131);
            }
        }

        public string fenladex_grant_insert_to_user
        {
            get
            {
                return EmbeddedStringReader.ReadString(199190);
            }
        }

        public string fenladex_grant_insert_to_user_flag
        {
            get
            {
                return EmbeddedStringReader.ReadString(199255);
            }
        }

        public string fenladex_grant_insert_to_users
        {
            get
            {
                return EmbeddedStringReader.ReadString(199330);
            }
        }

        /// <summary>
        /// The select family follows insert and uses 199397 to 199596. The last number of each
        /// family leads into the first number of the next.
        /// </summary>
        public string fenladex_grant_select_flag
        {
            get
            {
                return EmbeddedStringReader.ReadString(199397);
            }
        }

        public string fenladex_grant_select_to_user
        {
            get
            {
                return EmbeddedStringReader.ReadString(199456);
            }
        }

        public string fenladex_grant_select_to_user_flag
        {
            get
            {
                return EmbeddedStringReader.ReadString(199521);
            }
        }

        public string fenladex_grant_select_to_users
        {
            get
            {
                return EmbeddedStringReader.ReadString(199596);
            }
        }

        /// <summary>
        /// The update family is the last of the four, using 199663 to 199862. A fifth grant family
        /// would need a new block of numbers that are not used anywhere in this class.
        /// </summary>
        public string fenladex_grant_update_flag
        {
            get
            {
                return EmbeddedStringReader.ReadString(199663);
            }
        }

        public string fenladex_grant_update_to_user
        {
            get
            {
                return EmbeddedStringReader.ReadString(199722);
            }
        }

        public string fenladex_grant_update_to_user_flag
        {
            get
            {
                return EmbeddedStringReader.ReadString(199787);
            }
        }

        public string fenladex_grant_update_to_users
        {
            get
            {
                return EmbeddedStringReader.ReadString(199862);
            }
        }

        /// <summary>
        /// This is a single display text, read from 199929. No comparison or calculation happens
        /// here.
        /// </summary>
        public string fenladex_greatest_value
        {
            get
            {
                return EmbeddedStringReader.ReadString(199929);
            }
        }

        public string fenladex_gsy
        {
            get
            {
                return EmbeddedStringReader.ReadString(199982);
            }
        }

        /// <summary>
        /// The _all form reads 200013 and the plain gsy reads 199982. They are separate texts even
        /// though the names share a stem.
        /// </summary>
        public string fenladex_gsy_all
        {
            get
            {
                return EmbeddedStringReader.ReadString(200013);
            }
        }

        /// <summary>
        /// The gsyatr232 and gtmatr233 keys each have a _documentation entry and a _user_message
        /// entry. Each reads its own number.
        /// </summary>
        public string fenladex_gsyatr232_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(200052);
            }
        }

        public string fenladex_gsyatr232_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(200123);
            }
        }

        /// <summary>
        /// The gsy_id key reads 200192. This number has nothing to do with the gsy, gsy_all or
        /// gsyatr232 entries, so changing any of those leaves this text alone.
        /// </summary>
        public string fenladex_gsy_id
        {
            get
            {
                return EmbeddedStringReader.ReadString(200192);
            }
        }

        public string fenladex_gtm
        {
            get
            {
                return EmbeddedStringReader.ReadString(200229);
            }
        }

        /// <summary>
        /// The gtm keys follow the same pattern as gsy: a plain entry at 200229 and an _all entry
        /// at 200260, each read on its own.
        /// </summary>
        public string fenladex_gtm_all
        {
            get
            {
                return EmbeddedStringReader.ReadString(200260);
            }
        }

        public string fenladex_gtmatr233_documentation
        {
            get
            {
                return EmbeddedStringReader.ReadString(200299);
            }
        }

        /// <summary>
        /// The user message for gtmatr233 reads 200370, separate from that key's documentation
        /// entry at 200299. The two texts can be worded differently.
        /// </summary>
        public string fenladex_gtmatr233_user_message
        {
            get
            {
                return EmbeddedStringReader.ReadString(200370);
            }
        }

        public string fenladex_guarani
        {
            get
            {
                return EmbeddedStringReader.ReadString(200439);
            }
        }

        /// <summary>
        /// Each gui_ key has a singular form and a plural form, such as action and actions. They
        /// read neighbouring numbers, 200478 and 200523.
        /// </summary>
        public string fenladex_gui_action
        {
            get
            {
                return EmbeddedStringReader.ReadString(200478);
            }
        }

        public string fenladex_gui_actions
        {
            get
            {
                return EmbeddedStringReader.ReadString(200523);
            }
        }

        public string fenladex_gui_column
        {
            get
            {
                return EmbeddedStringReader.ReadString(200570);
            }
        }

        public string fenladex_gui_columns
        {
            get
            {
                return EmbeddedStringReader.ReadString(200615);
            }
        }

        public string fenladex_gui_context
        {
            get
            {
                return EmbeddedStringReader.ReadString(200662);
            }
        }

        public string fenladex_gui_contexts
        {
            get
            {
                return EmbeddedStringReader.ReadString(200709);
            }
        }

        /// <summary>
        /// The external and internal address labels are two separate entries, 200758 and 200829. A
        /// caller that shows both must read both properties.
        /// </summary>
        public string fenladex_gui_ip_address_external
        {
            get
            {
                return EmbeddedStringReader.ReadString(200758);
            }
        }

        public string fenladex_gui_ip_address_internal
        {
            get
            {
                return EmbeddedStringReader.ReadString(200829);
            }
        }

        public string fenladex_gui_machine
        {
            get
            {
                return EmbeddedStringReader.ReadString(200900);
            }
        }

        public string fenladex_gui_machines
        {
            get
            {
                return EmbeddedStringReader.ReadString(200947);
            }
        }

        public string fenladex_gui_module
        {
            get
            {
                return EmbeddedStringReader.ReadString(200996);
            }
        }

        public string fenladex_gui_modules
        {
            get
            {
                return EmbeddedStringReader.ReadString(201041);
            }
        }

        /// <summary>
        /// The operating system user label has singular and plural forms, read from 201088 and
        /// 201135.
        /// </summary>
        public string fenladex_gui_os_user
        {
            get
            {
                return EmbeddedStringReader.ReadString(201088);
            }
        }

        public string fenladex_gui_os_users
        {
            get
            {
                return EmbeddedStringReader.ReadString(201135);
            }
        }

        public string fenladex_gujarati
        {
            get
            {
                return EmbeddedStringReader.ReadString(201184);
            }
        }

        public string fenladex_haitian
        {
            get
            {
                return EmbeddedStringReader.ReadString(201225);
            }
        }

        /// <summary>
        /// This is the base of the hard coded definition group. It reads 201264, and the _l form,
        /// the plural and every numbered form read numbers above it.
        /// </summary>
        public string fenladex_hard_coded_definition
        {
            get
            {
                return EmbeddedStringReader.ReadString(201264);
            }
        }

        /// <summary>
        /// This key ends in _l and is a separate entry from fenladex_hard_coded_definition and
        /// fenladex_hard_coded_definitions.
        /// </summary>
        public string fenladex_hard_coded_definition_l
        {
            get
            {
                return EmbeddedStringReader.ReadString(201331);
            }
        }

        public string fenladex_hard_coded_definitions
        {
            get
            {
                return EmbeddedStringReader.ReadString(201402);
            }
        }

        /// <summary>
        /// The suffix 1par belongs to this key only. No other numbered hard coded definition uses
        /// it.
        /// </summary>
        public string fenladex_hard_coded_definition_1par
        {
            get
            {
                return EmbeddedStringReader.ReadString(201471);
            }
        }

        /// <summary>
        /// Both fenladex_hard_coded_definition_10 and fenladex_hard_coded_definition10 exist, one with
        /// the underscore and one without. They read different store numbers, and the same is true
        /// for each pair from 2 to 16. Merging or renaming either one would break the member of
        /// ITranslationKeys with that exact name.
        /// </summary>
        public string fenladex_hard_coded_definition_10
        {
            get
            {
                return EmbeddedStringReader.ReadString(201548);
            }
        }

        /// <summary>
        /// For example, the _10 form reads 201548 and this form without the underscore reads
        /// 201621. Someone looking for column ten can easily read the wrong one of the pair.
        /// </summary>
        public string fenladex_hard_coded_definition10
        {
            get
            {
                return EmbeddedStringReader.ReadString(201621);
            }
        }

        public string fenladex_hard_coded_definition_11
        {
            get
            {
                return EmbeddedStringReader.ReadString(201692);
            }
        }

        public string fenladex_hard_coded_definition11
        {
            get
            {
                return EmbeddedStringReader.ReadString(201765);
            }
        }

        public string fenladex_hard_coded_definition_12
        {
            get
            {
                return EmbeddedStringReader.ReadString(201836);
            }
        }

        public string fenladex_hard_coded_definition12
        {
            get
            {
                return EmbeddedStringReader.ReadString(201909);
            }
        }

        public string fenladex_hard_coded_definition_13
        {
            get
            {
                return EmbeddedStringReader.ReadString(201980);
            }
        }

        public string fenladex_hard_coded_definition13
        {
            get
            {
                return EmbeddedStringReader.ReadString(202053);
            }
        }

        public string fenladex_hard_coded_definition_14
        {
            get
            {
                return EmbeddedStringReader.ReadString(202124);
            }
        }

        public string fenladex_hard_coded_definition14
        {
            get
            {
                return EmbeddedStringReader.ReadString(202197);
            }
        }

        public string fenladex_hard_coded_definition_15
        {
            get
            {
                return EmbeddedStringReader.ReadString(202268);
            }
        }

        public string fenladex_hard_coded_definition15
        {
            get
            {
                return EmbeddedStringReader.ReadString(202341);
            }
        }

        /// <summary>
        /// The pair for 16 reads 202412 for the underscore form and 202485 for this pair's form
        /// without the underscore. These are the highest numbers among the pairs from 10 to 16.
        /// </summary>
        public string fenladex_hard_coded_definition_16
        {
            get
            {
                return EmbeddedStringReader.ReadString(202412);
            }
        }

        public string fenladex_hard_coded_definition16
        {
            get
            {
                return EmbeddedStringReader.ReadString(202485);
            }
        }

        /// <summary>
        /// The numbered hard coded definitions from 2 to 9 come after 10 to 16 because the names
        /// sort as text, not as numbers.
        /// </summary>
        public string fenladex_hard_coded_definition_2
        {
            get
            {
                return EmbeddedStringReader.ReadString(202556);
            }
        }

        /// <summary>
        /// The pair for 2 reads 202556 for the underscore form and 202627 for this form without the
        /// underscore. The pairs for 3 to 9 continue with rising numbers up to 203607.
        /// </summary>
        public string fenladex_hard_coded_definition2
        {
            get
            {
                return EmbeddedStringReader.ReadString(202627);
            }
        }

        public string fenladex_hard_coded_definition_3
        {
            get
            {
                return EmbeddedStringReader.ReadString(202696);
            }
        }

        public string fenladex_hard_coded_definition3
        {
            get
            {
                return EmbeddedStringReader.ReadString(202767);
            }
        }

        public string fenladex_hard_coded_definition_4
        {
            get
            {
                return EmbeddedStringReader.ReadString(202836);
            }
        }

        public string fenladex_hard_coded_definition4
        {
            get
            {
                return EmbeddedStringReader.ReadString(202907);
            }
        }

        public string fenladex_hard_coded_definition_5
        {
            get
            {
                return EmbeddedStringReader.ReadString(202976);
            }
        }

        public string fenladex_hard_coded_definition5
        {
            get
            {
                return EmbeddedStringReader.ReadString(203047);
            }
        }

        public string fenladex_hard_coded_definition_6
        {
            get
            {
                return EmbeddedStringReader.ReadString(203116);
            }
        }

        public string fenladex_hard_coded_definition6
        {
            get
            {
                return EmbeddedStringReader.ReadString(203187);
            }
        }

        public string fenladex_hard_coded_definition_7
        {
            get
            {
                return EmbeddedStringReader.ReadString(203256);
            }
        }

        public string fenladex_hard_coded_definition7
        {
            get
            {
                return EmbeddedStringReader.ReadString(203327);
            }
        }

        public string fenladex_hard_coded_definition_8
        {
            get
            {
                return EmbeddedStringReader.ReadString(203396);
            }
        }

        public string fenladex_hard_coded_definition8
        {
            get
            {
                return EmbeddedStringReader.ReadString(203467);
            }
        }

        public string fenladex_hard_coded_definition_9
        {
            get
            {
                return EmbeddedStringReader.ReadString(203536);
            }
        }

        /// <summary>
        /// This is the last numbered definition, and it reads 203607. The next property,
        /// hard_coded_flag, goes on from there with 203676.
        /// </summary>
        public string fenladex_hard_coded_definition9
        {
            get
            {
                return EmbeddedStringReader.ReadString(203607);
            }
        }

        /// <summary>
        /// The flag and flags keys are separate from the numbered definitions. They read 203676 and
        /// 203731.
        /// </summary>
        public string fenladex_hard_coded_flag
        {
            get
            {
                return EmbeddedStringReader.ReadString(203676);
            }
        }

        public string fenladex_hard_coded_flags
        {
            get
            {
                return EmbeddedStringReader.ReadString(203731);
            }
        }

        public string fenladex_hausa
        {
            get
            {
                return EmbeddedStringReader.ReadString(203788);
            }
        }

        public string fenladex_header_change
        {
            get
            {
                return EmbeddedStringReader.ReadString(203823);
            }
        }

        /// <summary>
        /// The search_for key and the searchresults key, which has no underscore, are two different
        /// entries (203874 and 203933). Both spellings must stay as they are to match their
        /// members.
        /// </summary>
        public string fenladex_header_search_for
        {
            get
            {
                return EmbeddedStringReader.ReadString(203874);
            }
        }

        public string fenladex_header_searchresults
        {
            get
            {
                return EmbeddedStringReader.ReadString(203933);
            }
        }

        /// <summary>
        /// This is the longest key in the file, but it still reads exactly one entry. Its name
        /// alone decides where it sorts among the header keys.
        /// </summary>
        public string fenladex_header_total_usage_by_user_in_period
        {
            get
            {
                return EmbeddedStringReader.ReadString(203998);
            }
        }

        public string fenladex_headlines
        {
            get
            {
                return EmbeddedStringReader.ReadString(204095);
            }
        }

        public string fenladex_hebrew
        {
            get
            {
                return EmbeddedStringReader.ReadString(204138);
            }
        }

        /// <summary>
        /// The help group has three separate entries: the base text at 204175, the supertip at
        /// 204263 and the tip at 204314. Changing the tip leaves the label as it is.
        /// </summary>
        public string fenladex_help
        {
            get
            {
                return EmbeddedStringReader.ReadString(204175);
            }
        }

        /// <summary>
        /// This key only holds the label text read from 204208. Any number a caller shows next to
        /// it is not supplied by this getter.
        /// </summary>
        public string fenladex_helpdesk_number
        {
            get
            {
                return EmbeddedStringReader.ReadString(204208);
            }
        }

        public string fenladex_help_supertip
        {
            get
            {
                return EmbeddedStringReader.ReadString(204263);
            }
        }

        public string fenladex_help_tip
        {
            get
            {
                return EmbeddedStringReader.ReadString(204314);
            }
        }

        public string fenladex_herero
        {
            get
            {
                return EmbeddedStringReader.ReadString(204355);
            }
        }

        public string fenladex_hidden
        {
            get
            {
                return EmbeddedStringReader.ReadString(204392);
            }
        }

        /// <summary>
        /// The hidden key and the hide_details key are unrelated entries, 204392 and 204429, even
        /// though their names look alike.
        /// </summary>
        public string fenladex_hide_details
        {
            get
            {
                return EmbeddedStringReader.ReadString(204429);
            }
        }

        public string fenladex_hindi
        {
            get
            {
                return EmbeddedStringReader.ReadString(204478);
            }
        }

        public string fenladex_hint_legendary
        {
            get
            {
                return EmbeddedStringReader.ReadString(204513);
            }
        }

        public string fenladex_hiri_motu
        {
            get
            {
                return EmbeddedStringReader.ReadString(204566);
            }
        }

        public string fenladex_history
        {
            get
            {
                return EmbeddedStringReader.ReadString(204609);
            }
        }

        /// <summary>
        /// The history key and the history_form key read 204609 and 204648. A form title and a
        /// plain label can therefore differ.
        /// </summary>
        public string fenladex_history_form
        {
            get
            {
                return EmbeddedStringReader.ReadString(204648);
            }
        }

        /// <summary>
        /// The hok keys are all tip texts, one for each field: active flag, code, comment,
        /// definition, description and language. Each tip has its own store number, so every
        /// field's tip can be changed on its own.
        /// </summary>
        public string fenladex_hok_active_flag_tip
        {
            get
            {
                return EmbeddedStringReader.ReadString(204697);
            }
        }

        public string fenladex_hok_code_tip
        {
            get
            {
                return EmbeddedStringReader.ReadString(204760);
            }
        }

        /// <summary>
        /// Each hok tip reads its own number, from 204697 to 204988. The numbers rise in the same
        /// order as the fields appear here.
        /// </summary>
        public string fenladex_hok_comment_tip
        {
            get
            {
                return EmbeddedStringReader.ReadString(204809);
            }
        }

        public string fenladex_hok_definition_tip
        {
            get
            {
                return EmbeddedStringReader.ReadString(204864);
            }
        }

        public string fenladex_hok_description_tip
        {
            get
            {
                return EmbeddedStringReader.ReadString(204925);
            }
        }

        public string fenladex_hok_language_tip
        {
            get
            {
                // The number 204988 is the highest one read in this class. A new key placed after
                // this one needs a higher number that no other property reads, so that the numbers
                // keep rising without repeats.
                return EmbeddedStringReader.ReadString(204988);
            }
        }
    }
}
