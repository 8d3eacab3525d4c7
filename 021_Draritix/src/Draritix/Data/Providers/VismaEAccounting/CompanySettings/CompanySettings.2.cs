/*
 * Plain data holder for company settings that Newtonsoft.Json fills from, and writes back to, a
 * JSON object. Each property is bound to the JSON key named in its JsonProperty attribute. The
 * class has no methods, defaults or validation, so whatever the JSON carries is stored as is, and
 * unset string properties stay null.
 */
using System.Reflection;
using Newtonsoft.Json;

using System;
#pragma warning disable 108 // Disable "CS0108 '{derivedDto}.ToJson()' hides inherited member '{dtoBase}.ToJson()'. Use the new keyword if hiding was intended."
#pragma warning disable 114 // Disable "CS0114 '{derivedDto}.RaisePropertyChanged(String)' hides inherited member 'dtoBase.RaisePropertyChanged(String)'. To make the current member override that implementation, add the override keyword. Otherwise add the new keyword."
#pragma warning disable 472 // Disable "CS0472 The result of the expression is always 'false' since a value of type 'Int32' is never equal to 'null' of type 'Int32?'
#pragma warning disable 1573 // Disable "CS1573: Parameter '...' has no matching param tag in the XML comment (but other parameters do)"

#pragma warning disable 1591

namespace Draritix.Data.Providers.VismaEAccounting.CompanySettings
{
    [global::System.Reflection.Obfuscation(Feature = "renaming", Exclude=true, ApplyToMembers=true)]
    public class CompanySettings 
    {

        /// <summary>
        /// Each key is given explicitly, so renaming a C# property does not change the JSON name. A
        /// naming strategy such as camel case leaves these names alone unless that strategy is set
        /// to override specified names.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("Name")]
        public string Name { get; set;}

        [Newtonsoft.Json.JsonProperty("Email")]
        public string Email { get; set;}

        [Newtonsoft.Json.JsonProperty("Phone")]
        public string Phone { get; set;}

        [Newtonsoft.Json.JsonProperty("MobilePhone")]
        public string MobilePhone { get; set;}

        [Newtonsoft.Json.JsonProperty("Address1")]
        public string Address1 { get; set;}

        [Newtonsoft.Json.JsonProperty("Address2")]
        public string Address2 { get; set;}

        /// <summary>
        /// CountryCode, PostalCode and CurrencyCode are free strings with no length or format
        /// check, so an empty string or a lowercase code passes through unchanged.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("CountryCode")]
        public string CountryCode { get; set;}

        [Newtonsoft.Json.JsonProperty("PostalCode")]
        public string PostalCode { get; set;}

        [Newtonsoft.Json.JsonProperty("City")]
        public string City { get; set;}

        [Newtonsoft.Json.JsonProperty("Website")]
        public string Website { get; set;}

        [Newtonsoft.Json.JsonProperty("CurrencyCode")]
        public string CurrencyCode { get; set;}

        /// <summary>
        /// TermsOfPaymentId is text, not a number, so any identifier format in the JSON is kept
        /// without parsing.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("TermsOfPaymentId")]
        public string TermsOfPaymentId { get; set;}

        [Newtonsoft.Json.JsonProperty("CorporateIdentityNumber")]
        public string CorporateIdentityNumber { get; set;}

        [Newtonsoft.Json.JsonProperty("VatCode")]
        public string VatCode { get; set;}

        [Newtonsoft.Json.JsonProperty("BankGiro")]
        public string BankGiro { get; set;}

        [Newtonsoft.Json.JsonProperty("PlusGiro")]
        public string PlusGiro { get; set;}

        [Newtonsoft.Json.JsonProperty("BankAccount")]
        public string BankAccount { get; set;}

        [Newtonsoft.Json.JsonProperty("Iban")]
        public string Iban { get; set;}

        [Newtonsoft.Json.JsonProperty("Gln")]
        public string Gln { get; set;}

        /// <summary>
        /// AccountingLockedTo is a string, so any date in it is not parsed here; callers must
        /// convert it themselves.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("AccountingLockedTo")]
        public string AccountingLockedTo { get; set;}

        /// <summary>
        /// These four int properties cannot be null. A key missing from the JSON leaves 0, which is
        /// indistinguishable from an explicit 0. A JSON null for one of them makes Newtonsoft.Json
        /// throw while deserializing.
        /// </summary>
        [Newtonsoft.Json.JsonProperty("AccountingLockInterval")]
        public int AccountingLockInterval { get; set;}

        [Newtonsoft.Json.JsonProperty("VatPeriod")]
        public int VatPeriod { get; set;}

        [Newtonsoft.Json.JsonProperty("TypeOfBusiness")]
        public int TypeOfBusiness { get; set;}

        [Newtonsoft.Json.JsonProperty("ProductVariant")]
        public int ProductVariant { get; set;}

    }

}

#pragma warning restore 1591
