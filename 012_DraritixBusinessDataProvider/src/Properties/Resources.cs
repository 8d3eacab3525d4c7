namespace Draritix.Business.Data.Provider.Properties
{
    /// <summary>
    /// The Business application's translations for each language, compressed, as the provider's resources hold them. No
    /// file of the product holds them: each is empty, which the provider treats as a language without translations.
    /// </summary>
    internal static class Resources
    {
        internal static string English => null;
        internal static string Italian => null;
        internal static string Spanish => null;
        internal static string French => null;
        internal static string German => null;
        internal static string Arabic => null;
        internal static string Hindi => null;
        internal static string Dutch => null;
        internal static string Russian => null;
        internal static string Portuguese => null;
        internal static string Chinese => null;
        internal static string Japanese => null;
    }
}
