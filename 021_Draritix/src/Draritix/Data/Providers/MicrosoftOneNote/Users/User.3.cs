/*
 * Carries one user record read from JSON with Newtonsoft.Json: each public property is tagged with
 * the JSON member name it maps to and just reads or writes its own private backing field.
 * Deserialization builds the object through the public parameterless constructor and then calls
 * the setters for the members present in the input, so members missing from the JSON leave their
 * fields at null. No property checks, trims or converts its value, so empty strings and nulls pass
 * through unchanged.
 */
using Newtonsoft.Json;
using System.Collections.Generic;
using System.Diagnostics;
using Draritix.Data.Providers;
using DRABEDEX;

namespace Draritix.Data.Providers.MicrosoftOneNote.Users
{
    /// <summary>
    /// User as returned by the Microsoft OneNote API.
    /// </summary>
    [QVX(0)]
    [HVX(1)]
    public class User
    {
        /// <summary>
        /// The phone list is held as one shared reference: it is null until a setter assigns it,
        /// and the getter hands out that same List rather than a copy.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private List<string> businessPhones_;

        /// <summary>
        /// None of the string fields has an initializer, so each stays null for any member the JSON
        /// omits and readers must handle null on every text property.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string displayName_;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string givenName_;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string jobTitle_;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mail_;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mobilePhone_;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string officeLocation_;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string preferredLanguage_;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string surname_;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string userPrincipalName_;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string id_;

        /// <summary>
        /// The capitalized name matches its property and the JSON member EmailAddress, which is a
        /// separate member from mail and is filled on its own.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string EmailAddress_;

        /// <summary>
        /// Constructor.
        /// </summary>
        public User()
        {
        }

        /// <summary>
        /// Businss phones.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("businessPhones")]
        public List<string> businessPhones
        {
            // Returns the stored list itself, so adding or removing entries through it changes
            // this user's phones.
            get
            {
                return businessPhones_;
            }

            // Stores the incoming reference as is; a null or empty list replaces any phones held
            // before.
            set
            {
                businessPhones_ = value;
            }
        }

        /// <summary>
        /// Display name.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("displayName")]
        public string displayName
        {
            // The JSON name attribute fixes the serialized name, so renaming this C# property does
            // not change which JSON member fills it.
            get
            {
                return displayName_;
            }

            set
            {
                displayName_ = value;
            }
        }

        /// <summary>
        /// Given name.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("givenName")]
        public string givenName
        {
            get
            {
                return givenName_;
            }

            set
            {
                givenName_ = value;
            }
        }

        /// <summary>
        /// Job title.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("jobTitle")]
        public string jobTitle
        {
            get
            {
                return jobTitle_;
            }

            set
            {
                jobTitle_ = value;
            }
        }

        /// <summary>
        /// Mail.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("mail")]
        public string mail
        {
            get
            {
                return mail_;
            }

            set
            {
                mail_ = value;
            }
        }

        /// <summary>
        /// Mobile phone number.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("mobilePhone")]
        public string mobilePhone
        {
            get
            {
                return mobilePhone_;
            }

            set
            {
                mobilePhone_ = value;
            }
        }

        /// <summary>
        /// Office location.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("officeLocation")]
        public string officeLocation
        {
            get
            {
                return officeLocation_;
            }

            set
            {
                officeLocation_ = value;
            }
        }

        /// <summary>
        /// Preferred language.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("preferredLanguage")]
        public string preferredLanguage
        {
            get
            {
                return preferredLanguage_;
            }

            set
            {
                preferredLanguage_ = value;
            }
        }

        /// <summary>
        /// Surname.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("surname")]
        public string surname
        {
            get
            {
                return surname_;
            }

            set
            {
                surname_ = value;
            }
        }

        /// <summary>
        /// User principal name.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("userPrincipalName")]
        public string userPrincipalName
        {
            get
            {
                return userPrincipalName_;
            }

            set
            {
                userPrincipalName_ = value;
            }
        }

        /// <summary>
        /// Identifier.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("id")]
        public string id
        {
            // The identifier is kept verbatim as a string; nothing here checks that it is present
            // or unique.
            get
            {
                return id_;
            }

            set
            {
                id_ = value;
            }
        }

        /// <summary>
        /// E-mail address.
        /// </summary>
        [Newtonsoft.Json.JsonPropertyAttribute("EmailAddress")]
        public string EmailAddress
        {
            // Stays null when the input has no EmailAddress member, even if mail was set.
            get
            {
                return EmailAddress_;
            }

            // Setting this leaves mail untouched and setting mail leaves this untouched, because
            // the two live in separate fields.
            set
            {
                EmailAddress_ = value;
            }
        }
    }
}
