using Draritix.Basics;

namespace Draritix.Producer.Locale
{
    /// <summary>
    /// The functions of the module and module language editors, under the names of their titles that the editors pass as
    /// their function and check the privilege of.
    /// </summary>
    public static class ApplicationUi
    {
        public const string ModuleEdit_Title = KnownFunctions.fenladex_module_details;

        public const string ModuleLanguageEdit_Title = KnownFunctions.fenladex_module_language_details;
    }
}

namespace Draritix.Producer.Security
{
    /// <summary>
    /// The function whose privilege the application user property grid passes and checks.
    /// </summary>
    public static class SecurityToken
    {
        public const string ADM_PRIV_ENTITY_SECURITY = KnownFunctions.fenladex_application_user_details;
    }
}
