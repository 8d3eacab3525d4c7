/*
 * Holds one user record as exchanged in JSON, with each stored value exposed through a property
 * whose JsonProperty attribute fixes its key on the wire. The constructor seeds gender and
 * language code. Two computed getters derive display values from the stored ones: an audit address
 * that falls back to the main address, and a label that picks the best available name. The Genders
 * constants give the short codes a Gender string is meant to hold, though the setter accepts any
 * string.
 */
using System;

using DRABEDEX;

using Newtonsoft.Json;

namespace Draritix.Data.Providers.BridgeOnline.Users
{
    [QVX]
    [HVX]
    public partial class UserModel
    {
        /// <summary>
        /// Starts Gender from genderMale and LanguageCode from defaultLanguageCode, so a record
        /// built here, or filled by a deserializer that omits those keys, keeps these values
        /// instead of null.
        /// </summary>
        public UserModel()
        {
            Gender       = genderMale;
            LanguageCode = defaultLanguageCode;
        }

        /// <summary>
        /// Nullable ids and dates let an unset value stay null, whereas dateLogInStartUtc is a
        /// plain DateTime and reads as DateTime.MinValue until assigned, since the constructor
        /// never sets it.
        /// </summary>
        long?            id;
        long?            partyId;
        string           partyName;
        string           cognitoUserId;
        string           providerType;
        string           emailAddress;
        string           auditEmailAddress;
        string           phoneNumberText;
        string           givenName;
        string           familyName;
        string           jobTitle;
        string           fullName;
        string           gender;
        /// <summary>
        /// Newtonsoft.Json writes a byte array as a base64 string, so the icon travels inline,
        /// separately from userIconUrl.
        /// </summary>
        byte[]           userIcon;
        string           userIconUrl;
        bool             userCanChangeProfilePicture;
        string           languageCode;
        DateTime?        dateCreatedUtc;
        DateTime?        dateModifiedUtc;
        DateTime         dateLogInStartUtc;
        DateTime?        dateLogInEndUtc;

        [JsonProperty("Id")]
        public long? Id
        {
            get
            {
                return id;
            }

            set
            {
                id = value;
            }
        }

        [JsonProperty("PartyId")]
        public long? PartyId
        {
            get
            {
                return partyId;
            }

            set
            {
                partyId = value;
            }
        }

        [JsonProperty("PartyName")]
        public string PartyName
        {
            get
            {
                return partyName;
            }

            set
            {
                partyName = value;
            }
        }

        [JsonProperty("CognitoUserId")]
        public string CognitoUserId
        {
            get
            {
                return cognitoUserId;
            }

            set
            {
                cognitoUserId = value;
            }
        }

        [JsonProperty("ProviderType")]
        public string ProviderType
        {
            get
            {
                return providerType;
            }

            set
            {
                providerType = value;
            }
        }

        [JsonProperty("EmailAddress")]
        public string EmailAddress
        {
            get
            {
                return emailAddress;
            }

            set
            {
                emailAddress = value;
            }
        }

        [JsonProperty("AuditEmailAddress")]
        public string AuditEmailAddress
        {
            get
            {
                return auditEmailAddress;
            }

            set
            {
                auditEmailAddress = value;
            }
        }

        /// <summary>
        /// Null and empty are treated alike: with AuditEmailAddress "" and EmailAddress "a@x" this
        /// returns "a@x". The property has no setter, so it is written out but never assigned from
        /// input.
        /// </summary>
        [JsonProperty("AuditEmailAddressDefaulted")]
        public string AuditEmailAddressDefaulted
        {
            get
            {
                if (string.IsNullOrEmpty(AuditEmailAddress))
                {
                    return EmailAddress;
                }
                else
                {
                    return AuditEmailAddress;
                }
            }
        }

        /// <summary>
        /// The JSON key stays PhoneNumber even though the value lives in phoneNumberText, so
        /// renaming the field does not change the wire format.
        /// </summary>
        [JsonProperty("PhoneNumber")]
        public string PhoneNumber
        {
            get
            {
                return phoneNumberText;
            }

            set
            {
                phoneNumberText = value;
            }
        }

        [JsonProperty("GivenName")]
        public string GivenName
        {
            get
            {
                return givenName;
            }

            set
            {
                givenName = value;
            }
        }

        [JsonProperty("FamilyName")]
        public string FamilyName
        {
            get
            {
                return familyName;
            }

            set
            {
                familyName = value;
            }
        }

        [JsonProperty("JobTitle")]
        public string JobTitle
        {
            get
            {
                return jobTitle;
            }

            set
            {
                jobTitle = value;
            }
        }

        /// <summary>
        /// The wire key is "Name", not "FullName"; changing the attribute string changes what is
        /// read and written.
        /// </summary>
        [JsonProperty("Name")]
        public string FullName
        {
            get { return fullName; }

            set
            {
                fullName = value;
            }
        }

        /// <summary>
        /// Any string is stored as given, so the Genders codes are a convention rather than a
        /// checked range.
        /// </summary>
        [JsonProperty("Gender")]
        public string Gender
        {
            get
            {
                return gender;
            }

            set
            {
                gender = value;
            }
        }

        [JsonProperty("UserIcon")]
        public byte[] UserIcon
        {
            get
            {
                return userIcon;
            }

            set
            {
                userIcon = value;
            }
        }

        [JsonProperty("UserIconUrl")]
        public string UserIconUrl
        {
            get
            {
                return userIconUrl;
            }

            set
            {
                userIconUrl = value;
            }
        }

        [JsonProperty("UserCanChangeProfilePicture")]
        public bool UserCanChangeProfilePicture
        {
            get
            {
                return userCanChangeProfilePicture;
            }

            set
            {
                userCanChangeProfilePicture = value;
            }
        }

        [JsonProperty("LanguageCode")]
        public string LanguageCode
        {
            get
            {
                return languageCode;
            }

            set
            {
                languageCode = value;
            }
        }

        [JsonProperty("DateCreatedUtc")]
        public DateTime? DateCreatedUtc
        {
            get
            {
                return dateCreatedUtc;
            }

            set
            {
                dateCreatedUtc = value;
            }
        }

        [JsonProperty("DateModifiedUtc")]
        public DateTime? DateModifiedUtc
        {
            get
            {
                return dateModifiedUtc;
            }

            set
            {
                dateModifiedUtc = value;
            }
        }

        /// <summary>
        /// Unlike the other dates this one is not nullable, so a missing value serializes as
        /// DateTime.MinValue rather than null.
        /// </summary>
        [JsonProperty("DateLogInStartUtc")]
        public DateTime DateLogInStartUtc
        {
            get
            {
                return dateLogInStartUtc;
            }

            set
            {
                dateLogInStartUtc = value;
            }
        }

        [JsonProperty("DateLogInEndUtc")]
        public DateTime? DateLogInEndUtc
        {
            get
            {
                return dateLogInEndUtc;
            }

            set
            {
                dateLogInEndUtc = value;
            }
        }

        /// <summary>
        /// Excluded from JSON and computed on each read, so it always reflects the current name
        /// fields. FullName wins first, then the family name (joined with any given name), then the
        /// email address, and finally CognitoUserId, which may itself be null.
        /// </summary>
        [JsonIgnore]
        public string Label
        {
            get
            {
                if (!string.IsNullOrEmpty(FullName))
                {
                    return FullName;
                }
                else if (!string.IsNullOrEmpty(FamilyName))
                {
                    // Example: FullName empty, FamilyName "Smith" and GivenName null gives
                    // "Smith"; GivenName "Ann" instead gives "Ann Smith".
                    if (string.IsNullOrEmpty(GivenName))
                    {
                        return FamilyName;
                    }
                    else
                    {
                        return GivenName + " " + FamilyName;
                    }
                }
                else if (!string.IsNullOrEmpty(EmailAddress))
                {
                    // Reached only when FullName and FamilyName are both null or empty; a given
                    // name alone is never used.
                    return EmailAddress;
                }
                else return CognitoUserId;
            }
        }

        /// <summary>
        /// Single-letter codes compared against the Gender string; the constructor's genderMale is
        /// what new records start with.
        /// </summary>
        [QVX]
        public static class Genders
        {
            public const string Male        = "M";
            public const string Female      = "F";
            public const string Unspecified = "U";
        }
    }
}
