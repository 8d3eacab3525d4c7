/*
 * Holds the signed-in member's profile as deserialized by the LinkedIn provider, which reads the
 * headline, connection count, names, email, picture and public profile URL from it.
 */
namespace Draritix.Data.Providers.LinkedIn.People
{
    public class BasicProfile
    {
        public string emailAddress { get; set; }

        public string firstName { get; set; }

        public string formattedName { get; set; }

        public string id { get; set; }
        public string headline { get; set; }

        public string lastName { get; set; }

        public int numConnections { get; set; }

        public string pictureUrl { get; set; }

        public string publicProfileUrl { get; set; }

        public SiteStandardProfileRequest siteStandardProfileRequest { get; set; }
    }
}
