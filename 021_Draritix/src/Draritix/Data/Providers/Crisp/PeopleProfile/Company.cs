using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data.Providers.Crisp.PeopleProfile
{
    /// <summary>
    /// Registered entity of the client organisations.
    /// </summary>
    public class Company
    {
        /// <summary>
        /// Name of the company.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Official name of the company.
        /// </summary>
        public string LegalName { get; set; }

        /// <summary>
        /// Website of the company.
        /// </summary>
        public string Url { get; set; }

        /// <summary>
        /// Domain of the website of the company.
        /// </summary>
        public string Domain { get; set; }

        /// <summary>
        /// Company description.
        /// </summary>
        public string Description { get; set; }

        /// <summary>
        /// GMT timezone.
        /// </summary>
        public int? Timezone { get; set; }

        /// <summary>
        /// Enumeration of phone numbers.
        /// </summary>
        public List<string> Phones { get; set; }

        /// <summary>
        /// Tags/keywords of the company description.
        /// </summary>
        public List<string> Tags { get; set; }

        /// <summary>
        /// Enumeration of email addresses.
        /// </summary>
        public List<string> Emails { get; set; }

        /// <summary>
        /// Geographic location of the company.
        /// </summary>
        public Geolocation Geolocation { get; set; }

        /// <summary>
        /// Measurements of the company.
        /// </summary>
        public Metrics Metrics { get; set; }

        /// <summary>
        /// True when at least one member holds a value. Null or empty strings and null or empty
        /// lists count as unset. Whitespace text and a Timezone of 0 count as set. Geolocation and
        /// Metrics count only when their own IsAnySet returns true, so an empty nested object
        /// leaves this false.
        /// </summary>
        public bool IsAnySet()
        {
            return
                !(
                    string.IsNullOrEmpty(Name)
                    && string.IsNullOrEmpty(LegalName)
                    && string.IsNullOrEmpty(Url)
                    && string.IsNullOrEmpty(Domain)
                    && string.IsNullOrEmpty(Description)
                    && Timezone == null
                    && !(Phones?.Any() ?? false)
                    && !(Tags?.Any() ?? false)
                    && !(Emails?.Any() ?? false)
                    && !(Geolocation?.IsAnySet() ?? false)
                    && !(Metrics?.IsAnySet() ?? false)
                );
        }
    }
}
