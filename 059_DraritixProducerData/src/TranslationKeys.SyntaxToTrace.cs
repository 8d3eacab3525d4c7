/*
 * Exposes a run of text keys, from fenladex_syntax_sql to fenladex_trace_file, as read-only string
 * properties of TranslationKeys. Each getter passes one fixed integer literal to
 * Accessors.EmbeddedStringReader.ReadString and returns the result as is, so all of the text flows
 * through that one reader. The getters share no state with each other and need no call order, so
 * any property can be read first or alone. The literals run from 299729 up to 309012 in the order
 * the properties appear.
 */
namespace Draritix.Producer.Data
{
    /// <summary>
    /// Implements Draritix.Data.ITranslationKeys by mapping each key to a fixed argument for
    /// Accessors.EmbeddedStringReader.ReadString. The class keeps no fields, so it holds no state
    /// between calls and every getter reads again on each access.
    /// </summary>
    public partial class TranslationKeys: Draritix.Data.ITranslationKeys
	{
        /// <summary>
        /// Properties follow key-name order, and the arguments rise with them. When adding or
        /// reordering a key, keep its argument paired with the key it already has, because the name
        /// is the only link between a caller and its text.
        /// </summary>
        public string fenladex_syntax_sql
        {
            // The property has only a get accessor, so callers can read the text but not assign
            // it; an assignment to this property will not compile.
            get
            {
                // The integer literal is the whole identity of this entry. Changing it makes this
                // property return another entry's text without any compile-time error.
                return Accessors.EmbeddedStringReader.ReadString(
299729);
            }
        }
        /// <summary>
        /// Reads the entry after fenladex_syntax_sql: 299774 is the next literal above 299729,
        /// following the ascending run that holds from the first property to the last.
        /// </summary>
        public string fenladex_syntax_xml
        {
            get
            {
                // The result of ReadString goes straight back with no null check, trim or
                // fallback, so whatever the reader yields for 299774 is exactly what the caller
                // gets.
                return Accessors.EmbeddedStringReader.ReadString(
299774);
            }
        }
        /// <summary>
        /// fenladex_system and fenladex_system_column are separate keys; the longer name does not
        /// read the shorter one's text and append to it, it passes its own literal.
        /// </summary>
        public string fenladex_system
        {
            get
            {
                // Each access calls ReadString again, because nothing here stores the result; a
                // caller that needs this text many times, such as inside a loop, can hold the
                // string in a local instead.
                return Accessors.EmbeddedStringReader.ReadString(
299819);
            }
        }
        public string fenladex_system_column
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
299856);
            }
        }
        /// <summary>
        /// The literal is not computed from the key name; nothing links 299907 to
        /// fenladex_system_name except this return statement.
        /// </summary>
        public string fenladex_system_name
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
299907);
            }
        }
        /// <summary>
        /// fenladex_table, fenladex_tables and the many fenladex_table_* keys each pass a different
        /// literal, so every variant is looked up on its own and none is built from another.
        /// </summary>
        public string fenladex_table
        {
            get
            {
                // There is no try/catch in the getter, so if ReadString throws for this literal
                // the exception passes straight to whoever read the property.
                return Accessors.EmbeddedStringReader.ReadString(
299954);
            }
        }
        public string fenladex_table_alias
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
299989);
            }
        }
        public string fenladex_table_code
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
300036);
            }
        }
        public string fenladex_table_column
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
300081);
            }
        }
        /// <summary>
        /// Kept apart from fenladex_table_column and fenladex_table_column_list; each key has its own
        /// argument, so the three can be translated differently.
        /// </summary>
        public string fenladex_table_column_details
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
300130);
            }
        }
        public string fenladex_table_column_list
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
300195);
            }
        }
        /// <summary>
        /// The "from" and "to" role keys are separate entries with separate arguments; swapping
        /// them swaps the labels shown to the user.
        /// </summary>
        public string fenladex_table_column_role_from
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
300254);
            }
        }
        public string fenladex_table_column_role_to
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
300323);
            }
        }
        /// <summary>
        /// fenladex_table_columns reads 300388 and fenladex_table_column reads 300081; the plural
        /// sits several properties after the singular because of name order, with the details, list
        /// and role keys in between.
        /// </summary>
        public string fenladex_table_columns
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
300388);
            }
        }
        public string fenladex_table_contents
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
300439);
            }
        }
        public string fenladex_table_details
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
300492);
            }
        }
        /// <summary>
        /// fenladex_table_list returns one fixed text and takes no list or count, so any items
        /// shown with it are supplied by the caller.
        /// </summary>
        public string fenladex_table_list
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
300543);
            }
        }
        public string fenladex_table_name
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
300588);
            }
        }
        /// <summary>
        /// Each fenladex_table_name_* key has its own argument, though the names share a prefix, so
        /// none of them falls back to fenladex_table_name.
        /// </summary>
        public string fenladex_table_name_code_cache
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
300633);
            }
        }
        /// <summary>
        /// The order is not plain character order: fenladex_table_name_codes comes before
        /// fenladex_table_name_code_values even though '_' has a lower character code than 's'.
        /// Place a new key by its neighbours in this listing, not by an ordinal string comparison.
        /// </summary>
        public string fenladex_table_name_codes
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
300700);
            }
        }
        public string fenladex_table_name_code_values
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
300757);
            }
        }
        public string fenladex_table_name_interactions
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
300826);
            }
        }
        /// <summary>
        /// fenladex_table_names lands among the fenladex_table_name_* keys, between interactions
        /// and transactions, because of name order; moving the property would not change its text,
        /// which depends only on 300897.
        /// </summary>
        public string fenladex_table_names
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
300897);
            }
        }
        public string fenladex_table_name_transactions
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
300944);
            }
        }
        public string fenladex_table_name_values
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
301015);
            }
        }
        /// <summary>
        /// fenladex_table_reference (301074) and fenladex_table_references (301129) are read
        /// separately; neither getter takes a count, so choosing the singular or plural text is
        /// left to the caller.
        /// </summary>
        public string fenladex_table_reference
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
301074);
            }
        }
        public string fenladex_table_references
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
301129);
            }
        }
        /// <summary>
        /// fenladex_tables reads 301186, far from fenladex_table at 299954; the plural has its own
        /// literal and is not found by offsetting the singular's.
        /// </summary>
        public string fenladex_tables
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
301186);
            }
        }
        /// <summary>
        /// fenladex_tables_in_view and fenladex_tables_in_views, which follows it, are another
        /// singular and plural pair, at 301223 and 301276.
        /// </summary>
        public string fenladex_tables_in_view
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
301223);
            }
        }
        public string fenladex_tables_in_views
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
301276);
            }
        }
        /// <summary>
        /// Language-name keys such as this one sit among unrelated keys because the properties
        /// follow key-name order, not topic.
        /// </summary>
        public string fenladex_tagalog
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
301331);
            }
        }
        /// <summary>
        /// The getter passes only the literal, with no culture or language argument, so any choice
        /// of language for the returned text is not made in this getter.
        /// </summary>
        public string fenladex_tahitian
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
301370);
            }
        }
        public string fenladex_tajik
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
301411);
            }
        }
        public string fenladex_tamil
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
301446);
            }
        }
        /// <summary>
        /// fenladex_tan and fenladex_tan_all are two distinct entries; the "_all" variant is not built
        /// from the base text here.
        /// </summary>
        public string fenladex_tan
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
301481);
            }
        }
        public string fenladex_tan_all
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
301512);
            }
        }
        /// <summary>
        /// fenladex_target begins a group of target keys; fenladex_target_column and the longer
        /// target keys below each read their own entry rather than extending this one.
        /// </summary>
        public string fenladex_target
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
301551);
            }
        }
        public string fenladex_target_column
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
301588);
            }
        }
        /// <summary>
        /// The returned text is only a label; this getter does not look at any folder or path on
        /// disk.
        /// </summary>
        public string fenladex_target_folder_installation
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
301639);
            }
        }
        /// <summary>
        /// The longest key in the target group still follows the same one-line pattern: a literal,
        /// 301716, passed to ReadString and returned unchanged.
        /// </summary>
        public string fenladex_target_of_referential_constraint
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
301716);
            }
        }
        /// <summary>
        /// fenladex_tatar sits after the target keys and before fenladex_tbe because of name order.
        /// The properties here offer no collection or lookup by name, so code that needs every
        /// language key must name each property.
        /// </summary>
        public string fenladex_tatar
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
301805);
            }
        }
        /// <summary>
        /// fenladex_tbe is the base entry of a tbe group that runs through
        /// fenladex_tbe_joined_codes, with the tbeatr rule pairs placed inside it by name order.
        /// </summary>
        public string fenladex_tbe
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
301840);
            }
        }
        /// <summary>
        /// Like fenladex_tan_all, this _all key passes its own literal, 301871, and does not read
        /// fenladex_tbe.
        /// </summary>
        public string fenladex_tbe_all
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
301871);
            }
        }
        /// <summary>
        /// Attribute rule texts come in pairs: a _documentation key and a _user_message key with
        /// the same rule code. Adding a rule means adding both properties, each with its own
        /// argument.
        /// </summary>
        public string fenladex_tbeatr038_documentation
        {
            // The two literals of one rule sit next to each other, 301910 here and 301981 for the
            // user message, so each rule pair takes two consecutive places in the ascending run.
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
301910);
            }
        }
        /// <summary>
        /// The user message for a rule is read independently of its documentation, so the two texts
        /// can differ.
        /// </summary>
        public string fenladex_tbeatr038_user_message
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
301981);
            }
        }
        /// <summary>
        /// The tbeatr rule codes here skip numbers (038, 041, 053, 125, 240); a rule code with no
        /// property pair among these has no getter to read its texts by.
        /// </summary>
        public string fenladex_tbeatr041_documentation
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
302050);
            }
        }
        public string fenladex_tbeatr041_user_message
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
302121);
            }
        }
        public string fenladex_tbeatr053_documentation
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
302190);
            }
        }
        public string fenladex_tbeatr053_user_message
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
302261);
            }
        }
        public string fenladex_tbeatr125_documentation
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
302330);
            }
        }
        public string fenladex_tbeatr125_user_message
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
302401);
            }
        }
        public string fenladex_tbeatr240_documentation
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
302470);
            }
        }
        public string fenladex_tbeatr240_user_message
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
302541);
            }
        }
        /// <summary>
        /// The singular and plural keys (_id and _ids) are separate entries. Nothing here derives a
        /// plural from a singular text.
        /// </summary>
        public string fenladex_tbe_id
        {
            // fenladex_tbe_id follows all the fenladex_tbeatr* keys, another case where
            // underscores do not sort first; by character code it would come before
            // fenladex_tbeatr038_documentation.
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
302610);
            }
        }
        public string fenladex_tbe_ids
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
302647);
            }
        }
        /// <summary>
        /// fenladex_tbe_joined_alias and fenladex_tbe_joined_aliases are a singular and plural pair
        /// with separate literals, 302686 and 302743; the joined_code pair below works the same
        /// way.
        /// </summary>
        public string fenladex_tbe_joined_alias
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
302686);
            }
        }
        public string fenladex_tbe_joined_aliases
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
302743);
            }
        }
        public string fenladex_tbe_joined_code
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
302804);
            }
        }
        public string fenladex_tbe_joined_codes
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
302859);
            }
        }
        /// <summary>
        /// fenladex_tcn and fenladex_tcn_all open the tcn group with the same base and _all split
        /// as tan and tbe, at 302916 and 302947.
        /// </summary>
        public string fenladex_tcn
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
302916);
            }
        }
        public string fenladex_tcn_all
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
302947);
            }
        }
        /// <summary>
        /// Same _documentation and _user_message pairing as the tbeatr rules, keyed by the tcnatr
        /// rule code.
        /// </summary>
        public string fenladex_tcnatr004_documentation
        {
            // The tcnatr codes run 004 through 012 without a gap, then jump to 036, 047, 096, 097,
            // 127 and 241; every listed code has both its _documentation and its _user_message
            // property.
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
302986);
            }
        }
        public string fenladex_tcnatr004_user_message
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
303057);
            }
        }
        public string fenladex_tcnatr005_documentation
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
303126);
            }
        }
        public string fenladex_tcnatr005_user_message
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
303197);
            }
        }
        public string fenladex_tcnatr006_documentation
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
303266);
            }
        }
        public string fenladex_tcnatr006_user_message
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
303337);
            }
        }
        public string fenladex_tcnatr007_documentation
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
303406);
            }
        }
        public string fenladex_tcnatr007_user_message
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
303477);
            }
        }
        public string fenladex_tcnatr008_documentation
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
303546);
            }
        }
        public string fenladex_tcnatr008_user_message
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
303617);
            }
        }
        public string fenladex_tcnatr009_documentation
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
303686);
            }
        }
        public string fenladex_tcnatr009_user_message
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
303757);
            }
        }
        /// <summary>
        /// Rule codes are written with three digits, as in 010, which keeps them in numeric order
        /// within the name order; keeping that padding places a new code where a reader expects it.
        /// </summary>
        public string fenladex_tcnatr010_documentation
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
303826);
            }
        }
        public string fenladex_tcnatr010_user_message
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
303897);
            }
        }
        public string fenladex_tcnatr011_documentation
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
303966);
            }
        }
        public string fenladex_tcnatr011_user_message
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
304037);
            }
        }
        public string fenladex_tcnatr012_documentation
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
304106);
            }
        }
        public string fenladex_tcnatr012_user_message
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
304177);
            }
        }
        public string fenladex_tcnatr036_documentation
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
304246);
            }
        }
        public string fenladex_tcnatr036_user_message
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
304317);
            }
        }
        public string fenladex_tcnatr047_documentation
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
304386);
            }
        }
        public string fenladex_tcnatr047_user_message
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
304457);
            }
        }
        public string fenladex_tcnatr096_documentation
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
304526);
            }
        }
        public string fenladex_tcnatr096_user_message
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
304597);
            }
        }
        public string fenladex_tcnatr097_documentation
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
304666);
            }
        }
        public string fenladex_tcnatr097_user_message
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
304737);
            }
        }
        public string fenladex_tcnatr127_documentation
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
304806);
            }
        }
        public string fenladex_tcnatr127_user_message
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
304877);
            }
        }
        public string fenladex_tcnatr241_documentation
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
304946);
            }
        }
        public string fenladex_tcnatr241_user_message
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
305017);
            }
        }
        /// <summary>
        /// fenladex_tcn_id follows the last tcnatr pair, 241, again because name order treats the
        /// underscore as no barrier; its literal is 305086.
        /// </summary>
        public string fenladex_tcn_id
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
305086);
            }
        }
        /// <summary>
        /// The _from and _to id keys read separate entries; code that labels both ends of a link
        /// needs both properties.
        /// </summary>
        public string fenladex_tcn_id_from
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
305123);
            }
        }
        /// <summary>
        /// fenladex_tcn_ids falls between fenladex_tcn_id_from and fenladex_tcn_id_to in this
        /// listing, so the from and to getters are not adjacent even though they form a pair.
        /// </summary>
        public string fenladex_tcn_ids
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
305170);
            }
        }
        public string fenladex_tcn_id_to
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
305209);
            }
        }
        /// <summary>
        /// The text is a label only; this getter does not check or format any telephone number.
        /// </summary>
        public string fenladex_telephone_number
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
305252);
            }
        }
        public string fenladex_telugu
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
305309);
            }
        }
        /// <summary>
        /// fenladex_template returns the stored text under 305346 and substitutes no values into
        /// it; any filling-in is left to the caller.
        /// </summary>
        public string fenladex_template
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
305346);
            }
        }
        /// <summary>
        /// The text returned here is whatever the store holds under this key; this class does not
        /// build or check its content.
        /// </summary>
        public string fenladex_teradata_download_driver_url
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
305387);
            }
        }
        /// <summary>
        /// fenladex_term, fenladex_terminal and fenladex_terms are three separate entries; the
        /// plural fenladex_terms comes after fenladex_terminal because of name order.
        /// </summary>
        public string fenladex_term
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
305468);
            }
        }
        public string fenladex_terminal
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
305501);
            }
        }
        public string fenladex_terms
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
305542);
            }
        }
        /// <summary>
        /// The base label, read through 305577, and its supertip, read through 305632, come from
        /// two properties, so code that shows both must read both.
        /// </summary>
        public string fenladex_test_connection
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
305577);
            }
        }
        /// <summary>
        /// A _supertip key is a separate, longer entry beside its base label; each is read on its
        /// own.
        /// </summary>
        public string fenladex_test_connection_supertip
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
305632);
            }
        }
        /// <summary>
        /// fenladex_test_duration follows the same base and supertip split as
        /// fenladex_test_connection, with literals 305705 and 305756.
        /// </summary>
        public string fenladex_test_duration
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
305705);
            }
        }
        public string fenladex_test_duration_supertip
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
305756);
            }
        }
        /// <summary>
        /// fenladex_text and fenladex_texts, at 305825 and 305858, are another singular and plural
        /// pair, each read on its own.
        /// </summary>
        public string fenladex_text
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
305825);
            }
        }
        public string fenladex_texts
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
305858);
            }
        }
        public string fenladex_thai
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
305893);
            }
        }
        /// <summary>
        /// Message-style keys return the full sentence as stored, so any wording or punctuation
        /// changes belong in the store, not here.
        /// </summary>
        public string fenladex_thanks_for_sending_feedback
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
305926);
            }
        }
        /// <summary>
        /// Both "there are no" messages are fixed texts; the getters do not check whether any
        /// connections or parameters exist, so the caller decides when to show them.
        /// </summary>
        public string fenladex_there_are_no_connections_defined
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
306005);
            }
        }
        public string fenladex_there_are_no_parameters_to_edit
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
306094);
            }
        }
        /// <summary>
        /// fenladex_this_session_trace reads its own entry, 306181, and is not built from
        /// fenladex_trace, which comes much later in the listing.
        /// </summary>
        public string fenladex_this_session_trace
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
306181);
            }
        }
        public string fenladex_tibetan
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
306242);
            }
        }
        public string fenladex_tigrinya
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
306281);
            }
        }
        /// <summary>
        /// fenladex_time heads a long group of time keys; each of them, down to fenladex_times,
        /// reads a separate literal.
        /// </summary>
        public string fenladex_time
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
306322);
            }
        }
        public string fenladex_time_created
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
306355);
            }
        }
        /// <summary>
        /// fenladex_time_cs and fenladex_time_cses are singular and plural forms kept as separate
        /// entries.
        /// </summary>
        public string fenladex_time_cs
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
306404);
            }
        }
        public string fenladex_time_cses
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
306443);
            }
        }
        /// <summary>
        /// fenladex_time_first and fenladex_time_last are a pair read through 306486 and 306531;
        /// neither getter takes or formats a time value.
        /// </summary>
        public string fenladex_time_first
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
306486);
            }
        }
        public string fenladex_time_last
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
306531);
            }
        }
        /// <summary>
        /// fenladex_time_last_printed and fenladex_time_last_saved follow fenladex_time_last by
        /// name order; the shared prefix does not make them reuse its text.
        /// </summary>
        public string fenladex_time_last_printed
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
306574);
            }
        }
        public string fenladex_time_last_saved
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
306633);
            }
        }
        public string fenladex_time_number
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
306688);
            }
        }
        /// <summary>
        /// fenladex_times comes after fenladex_time_number, not right after fenladex_time, because
        /// the listing follows the order of the names.
        /// </summary>
        public string fenladex_times
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
306735);
            }
        }
        /// <summary>
        /// Only the tip text is returned; this class never reads or handles the password itself.
        /// </summary>
        public string fenladex_tip_ldap_password_producer_web
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
306770);
            }
        }
        /// <summary>
        /// fenladex_title reads 306855 and carries nothing over from the tip key above it.
        /// </summary>
        public string fenladex_title
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
306855);
            }
        }
        /// <summary>
        /// fenladex_tln and fenladex_tln_all repeat the base and _all split seen for tan, tbe and
        /// tcn, at 306890 and 306921.
        /// </summary>
        public string fenladex_tln
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
306890);
            }
        }
        public string fenladex_tln_all
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
306921);
            }
        }
        /// <summary>
        /// Same _documentation and _user_message pairing, keyed by the tlnatr rule code.
        /// </summary>
        public string fenladex_tlnatr126_documentation
        {
            // The tlnatr codes here are 126, 222, 224, 245 and 259, and each has both texts. As
            // with the other rule groups, the literals of a pair are adjacent in the run.
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
306960);
            }
        }
        public string fenladex_tlnatr126_user_message
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
307031);
            }
        }
        public string fenladex_tlnatr222_documentation
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
307100);
            }
        }
        public string fenladex_tlnatr222_user_message
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
307171);
            }
        }
        public string fenladex_tlnatr224_documentation
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
307240);
            }
        }
        public string fenladex_tlnatr224_user_message
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
307311);
            }
        }
        public string fenladex_tlnatr245_documentation
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
307380);
            }
        }
        public string fenladex_tlnatr245_user_message
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
307451);
            }
        }
        public string fenladex_tlnatr259_documentation
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
307520);
            }
        }
        public string fenladex_tlnatr259_user_message
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
307591);
            }
        }
        /// <summary>
        /// fenladex_to (307660) and fenladex_to_code (307689) are neighbours, but
        /// fenladex_to_report_error_goto_inv_support is placed much later, after the top corner
        /// keys, because of name order.
        /// </summary>
        public string fenladex_to
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
307660);
            }
        }
        public string fenladex_to_code
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
307689);
            }
        }
        /// <summary>
        /// fenladex_tonga sits between fenladex_to_code and the too_many keys, a language key
        /// placed among unrelated keys as the listing's order requires.
        /// </summary>
        public string fenladex_tonga
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
307728);
            }
        }
        /// <summary>
        /// The licence-limit messages return text only. The limits they refer to are checked
        /// elsewhere, and this class does no counting.
        /// </summary>
        public string fenladex_too_many_attribute_rules_for_license
        {
            // Each licence message names its own kind of item, and each reads a separate entry, so
            // adding a new limited item means adding a new property and literal.
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
307763);
            }
        }
        public string fenladex_too_many_modules_for_license
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
307860);
            }
        }
        /// <summary>
        /// Unlike its neighbours, this message concerns restricted logon rather than a licence, yet
        /// it is read the same way, through literal 307941.
        /// </summary>
        public string fenladex_too_many_owners_for_restricted_logon
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
307941);
            }
        }
        /// <summary>
        /// This message text is returned without any count. Any figure shown to the user has to be
        /// supplied by the caller.
        /// </summary>
        public string fenladex_too_many_rows_during_read_back
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
308038);
            }
        }
        /// <summary>
        /// fenladex_too_many_table_columns_for_license (308123) comes between the read-back message
        /// and the tables message by name order, not by topic.
        /// </summary>
        public string fenladex_too_many_table_columns_for_license
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
308123);
            }
        }
        public string fenladex_too_many_tables_for_license
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
308216);
            }
        }
        public string fenladex_too_many_views_for_license
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
308295);
            }
        }
        /// <summary>
        /// fenladex_topic sorts before the fenladex_top_* corner keys because, in name order,
        /// "topic" precedes "topleft".
        /// </summary>
        public string fenladex_topic
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
308372);
            }
        }
        /// <summary>
        /// The four corner keys are separate entries; together with the other three, they make up
        /// one set of position labels.
        /// </summary>
        public string fenladex_top_left_back
        {
            // The corner keys read 308407, 308458, 308511 and 308564 in that order; the getters
            // take no position argument, so the caller chooses which label to show.
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
308407);
            }
        }
        public string fenladex_top_left_front
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
308458);
            }
        }
        public string fenladex_top_right_back
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
308511);
            }
        }
        public string fenladex_top_right_front
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
308564);
            }
        }
        /// <summary>
        /// Though its name starts with fenladex_to, this key comes after the top corner keys and
        /// reads its own literal, 308619; it shares no text with fenladex_to.
        /// </summary>
        public string fenladex_to_report_error_goto_inv_support
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
308619);
            }
        }
        public string fenladex_total_requests
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
308708);
            }
        }
        /// <summary>
        /// Only the label is returned; no rows are counted here, and any number shown beside the
        /// label comes from the caller.
        /// </summary>
        public string fenladex_total_rows_count
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
308761);
            }
        }
        public string fenladex_totals
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
308818);
            }
        }
        /// <summary>
        /// fenladex_total_usage_of_storage follows fenladex_totals by name order and reads 308855;
        /// the getter measures no storage.
        /// </summary>
        public string fenladex_total_usage_of_storage
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
308855);
            }
        }
        /// <summary>
        /// fenladex_trace, fenladex_trace_activity and fenladex_trace_file each read their own entry; none
        /// is formed by joining another key's text.
        /// </summary>
        public string fenladex_trace
        {
            // fenladex_trace opens the last group of keys; fenladex_this_session_trace, though
            // related by name, lies far earlier in the listing.
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
308924);
            }
        }
        public string fenladex_trace_activity
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
308959);
            }
        }
        /// <summary>
        /// fenladex_trace_file is the last property here and holds the highest literal, 309012,
        /// closing the ascending run that began at 299729.
        /// </summary>
        public string fenladex_trace_file
        {
            get
            {
                return Accessors.EmbeddedStringReader.ReadString(
309012);
            }
        }
    }
}
