/*
 * Data model for a company-settings JSON object handled by Newtonsoft.Json. Each of the 24
 * properties is a plain get/set over a private field hidden from the debugger. Each carries a
 * JsonProperty name equal to its own name, so the JSON keys stay fixed even if a property is
 * renamed. Twenty are strings and four are non-nullable ints, and nothing is validated or
 * converted.
 */
using System.Diagnostics;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.VismaEAccounting.CompanySettings
{
    public class CompanySettings
    {
        /// <summary>
        /// Newtonsoft.Json ignores private fields that have no attributes. Only the public
        /// properties reach the JSON, so the mixed casing of the field names below has no effect on
        /// it.
        /// </summary>
        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string nameField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string emailField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string phoneField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string mobilePhoneField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string address1Field;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string address2Field;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string countryCodeField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string postalCodeField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string cityField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string websiteField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string currencyCodeField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string TermsOfPaymentIdField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string CorporateIdentityNumberField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string vatCodeField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string BankGiroField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string PlusGiroField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string BankAccountField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string IbanField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string GlnField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private string AccountingLockedToField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int AccountingLockIntervalField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int VatPeriodField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int TypeOfBusinessField;

        [DebuggerBrowsable(DebuggerBrowsableState.Never)]
        private int ProductVariantField;

        /// <summary>
        /// The explicit key is written with exact casing. On input, Newtonsoft.Json also accepts a
        /// differently cased key when no exact match exists.
        /// </summary>
        [JsonProperty("Name")]
        public string Name
        {
            get
            {
                return nameField;
            }
            set
            {
                nameField = value;
            }
        }

        /// <summary>
        /// No format check is made, so any text, including an empty string, is accepted.
        /// </summary>
        [JsonProperty("Email")]
        public string Email
        {
            get
            {
                return emailField;
            }
            set
            {
                emailField = value;
            }
        }

        /// <summary>
        /// Phone numbers are kept as strings, so leading zeros and plus signs survive, which a
        /// numeric type would lose.
        /// </summary>
        [JsonProperty("Phone")]
        public string Phone
        {
            get
            {
                return phoneField;
            }
            set
            {
                phoneField = value;
            }
        }

        [JsonProperty("MobilePhone")]
        public string MobilePhone
        {
            get
            {
                return mobilePhoneField;
            }
            set
            {
                mobilePhoneField = value;
            }
        }

        [JsonProperty("Address1")]
        public string Address1
        {
            get
            {
                return address1Field;
            }
            set
            {
                address1Field = value;
            }
        }

        [JsonProperty("Address2")]
        public string Address2
        {
            get
            {
                return address2Field;
            }
            set
            {
                address2Field = value;
            }
        }

        /// <summary>
        /// No length or code check is made; any string is accepted as given.
        /// </summary>
        [JsonProperty("CountryCode")]
        public string CountryCode
        {
            get
            {
                return countryCodeField;
            }
            set
            {
                countryCodeField = value;
            }
        }

        /// <summary>
        /// As a string, a postal code keeps leading zeros and letters intact.
        /// </summary>
        [JsonProperty("PostalCode")]
        public string PostalCode
        {
            get
            {
                return postalCodeField;
            }
            set
            {
                postalCodeField = value;
            }
        }

        [JsonProperty("City")]
        public string City
        {
            get
            {
                return cityField;
            }
            set
            {
                cityField = value;
            }
        }

        [JsonProperty("Website")]
        public string Website
        {
            get
            {
                return websiteField;
            }
            set
            {
                websiteField = value;
            }
        }

        [JsonProperty("CurrencyCode")]
        public string CurrencyCode
        {
            get
            {
                return currencyCodeField;
            }
            set
            {
                currencyCodeField = value;
            }
        }

        /// <summary>
        /// Kept as a string, so the identifier passes through as text without any format check.
        /// </summary>
        [JsonProperty("TermsOfPaymentId")]
        public string TermsOfPaymentId
        {
            get
            {
                return TermsOfPaymentIdField;
            }
            set
            {
                TermsOfPaymentIdField = value;
            }
        }

        [JsonProperty("CorporateIdentityNumber")]
        public string CorporateIdentityNumber
        {
            get
            {
                return CorporateIdentityNumberField;
            }
            set
            {
                CorporateIdentityNumberField = value;
            }
        }

        [JsonProperty("VatCode")]
        public string VatCode
        {
            get
            {
                return vatCodeField;
            }
            set
            {
                vatCodeField = value;
            }
        }

        /// <summary>
        /// BankGiro, PlusGiro, BankAccount and Iban are plain strings with no format validation;
        /// values are kept exactly as sent.
        /// </summary>
        [JsonProperty("BankGiro")]
        public string BankGiro
        {
            get
            {
                return BankGiroField;
            }
            set
            {
                BankGiroField = value;
            }
        }

        [JsonProperty("PlusGiro")]
        public string PlusGiro
        {
            get
            {
                return PlusGiroField;
            }
            set
            {
                PlusGiroField = value;
            }
        }

        [JsonProperty("BankAccount")]
        public string BankAccount
        {
            get
            {
                return BankAccountField;
            }
            set
            {
                BankAccountField = value;
            }
        }

        [JsonProperty("Iban")]
        public string Iban
        {
            get
            {
                return IbanField;
            }
            set
            {
                IbanField = value;
            }
        }

        /// <summary>
        /// Kept as a string, so a numeric identifier keeps any leading zeros.
        /// </summary>
        [JsonProperty("Gln")]
        public string Gln
        {
            get
            {
                return GlnField;
            }
            set
            {
                GlnField = value;
            }
        }

        /// <summary>
        /// Held as raw text and never parsed, so any value format in the JSON is stored unchanged.
        /// Callers must parse it before using it as anything but text.
        /// </summary>
        [JsonProperty("AccountingLockedTo")]
        public string AccountingLockedTo
        {
            get
            {
                return AccountingLockedToField;
            }
            set
            {
                AccountingLockedToField = value;
            }
        }

        /// <summary>
        /// Non-nullable int, so an absent key leaves 0, which looks the same as an explicit 0. A
        /// JSON null here makes Newtonsoft.Json throw during deserialization.
        /// </summary>
        [JsonProperty("AccountingLockInterval")]
        public int AccountingLockInterval
        {
            get
            {
                return AccountingLockIntervalField;
            }
            set
            {
                AccountingLockIntervalField = value;
            }
        }

        /// <summary>
        /// Same rule as AccountingLockInterval: a missing key means 0 and null throws. The number
        /// is stored with no range check.
        /// </summary>
        [JsonProperty("VatPeriod")]
        public int VatPeriod
        {
            get
            {
                return VatPeriodField;
            }
            set
            {
                VatPeriodField = value;
            }
        }

        /// <summary>
        /// Stored as a bare integer with no enum or range mapping, so unknown values pass through
        /// unchanged.
        /// </summary>
        [JsonProperty("TypeOfBusiness")]
        public int TypeOfBusiness
        {
            get
            {
                return TypeOfBusinessField;
            }
            set
            {
                TypeOfBusinessField = value;
            }
        }

        /// <summary>
        /// Like TypeOfBusiness, any integer is accepted and stored as received.
        /// </summary>
        [JsonProperty("ProductVariant")]
        public int ProductVariant
        {
            get
            {
                return ProductVariantField;
            }
            set
            {
                ProductVariantField = value;
            }
        }
    }
}
