namespace Draritix.Data.Providers.SilverEssence.Users
{
    /// <summary>
    /// User Rest of the profile information of a SilverEssence appuser
    /// </summary>
    public class User
    {
        /// <summary>
        /// The property names are the raw JSON keys, age_range included, so they bind without
        /// attributes. Every value, birthday too, stays a string.
        /// </summary>
        public string id { get; set; }

        public string about { get; set; }

        public string age_range { get; set; }

        public string bio { get; set; }

        public string birthday { get; set; }

        public string context { get; set; }

        public string cover { get; set; }

        public string currency { get; set; }

        public string name { get; set; }

        public string email { get; set; }
    }
}
