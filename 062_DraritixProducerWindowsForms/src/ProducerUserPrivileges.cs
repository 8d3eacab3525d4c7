/*
 * Binds each access name to a function key of KnownFunctions, one const string per kind of object;
 * every member except ProducerConfigAccess names a function ending in _list. Because they are
 * consts, the values are compiled into every assembly that reads them, so a change in
 * KnownFunctions reaches those readers only when they are rebuilt.
 */
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The functions whose privilege lets the user see a kind of object in the content compare: the list of that kind, and
    /// the Producer's configuration for the applications and tables.
    /// </summary>
    public static class ProducerUserPrivileges
    {
        public const string ApplicationLanguageAccess = KnownFunctions.fenladex_application_language_list;

        public const string ApplicationUserAccess = KnownFunctions.fenladex_application_user_list;

        public const string AttributeRuleAccess = KnownFunctions.fenladex_attribute_rule_list;

        public const string CodeAccess = KnownFunctions.fenladex_code_list;

        public const string CodeValueAccess = KnownFunctions.fenladex_code_value_list;

        public const string GlossaryAccess = KnownFunctions.fenladex_glossary_list;

        public const string GlossaryTermAccess = KnownFunctions.fenladex_glossary_term_list;

        public const string IndexAccess = KnownFunctions.fenladex_index_list;

        public const string IndexColumnAccess = KnownFunctions.fenladex_index_column_list;

        public const string ModuleAccess = KnownFunctions.fenladex_module_list;

        public const string ModuleViewUsageAccess = KnownFunctions.fenladex_module_view_usage_list;

        /// <summary>
        /// The only member bound to a function without the _list ending: fenladex_configuration.
        /// </summary>
        public const string ProducerConfigAccess = KnownFunctions.fenladex_configuration;

        public const string RefConstraintAccess = KnownFunctions.fenladex_ref_constraint_list;

        /// <summary>
        /// Its name says usage, but the key it carries is fenladex_ref_constraint_vvr_list.
        /// </summary>
        public const string RefConstraintUsageAccess = KnownFunctions.fenladex_ref_constraint_vvr_list;

        public const string RoleFunctionAccess = KnownFunctions.fenladex_role_function_list;

        public const string TableColumnAccess = KnownFunctions.fenladex_table_column_list;

        public const string TranslationAccess = KnownFunctions.fenladex_translation_list;

        public const string UserRoleAccess = KnownFunctions.fenladex_user_role_list;

        public const string ViewAccess = KnownFunctions.fenladex_view_list;

        public const string ViewColumnAccess = KnownFunctions.fenladex_view_column_list;

        /// <summary>
        /// Each of the 21 members here binds a different function, so no two access names share a
        /// key.
        /// </summary>
        public const string ViewElementAccess = KnownFunctions.fenladex_view_element_list;
    }
}
