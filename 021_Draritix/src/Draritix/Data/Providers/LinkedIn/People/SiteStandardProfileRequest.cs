/*
 * Carries the url nested in a profile's siteStandardProfileRequest.
 */
namespace Draritix.Data.Providers.LinkedIn.People
{
    public class SiteStandardProfileRequest
    {
        public string url { get; set; }
    }
}
