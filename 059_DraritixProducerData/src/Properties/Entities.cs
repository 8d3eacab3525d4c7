namespace Draritix.Producer.Data.Properties
{
    /// <summary>
    /// Labels of the entities that read them from the resources.
    /// </summary>
    internal static class Entities
    {
        internal static string ModuleLanguage => "Module language";

        internal static string ModuleLanguages => "Module languages";
    }
}
