/*
 * Holds the wider set of contact fields: active and archived state, update and last-contact times,
 * score, postal address parts, function and division, payment term, bank and VAT details, tags,
 * the receives and allows preferences, customer, supplier, prospect, partner and blocked flags,
 * and social handles. Every property carries the ObtaRelbaseColumnName attribute, and none has
 * logic. Each flag is a non-nullable bool, so an unset flag reads false and looks the same as an
 * explicit false. The timestamps and the numbers Score, PaymentTerm and Discount are nullable and
 * read null when unset.
 */
using System;
using Draritix.Data;

using Draritix.Basics;

namespace Draritix.Data.Providers.TeamLeader
{
    /// <summary>
    /// Internal and unrelated by type to TeamLeaderContact. It has no Id property, so any link
    /// between these values and a specific contact has to be kept outside this class.
    /// </summary>
    internal class TeamLeaderContactExtended
    {
        /// <summary>
        /// Plain bool, so an unset value reads false and cannot be told apart from an inactive
        /// contact.
        /// </summary>
        [ObtaRelbaseColumnName]
        public bool IsActive { get; set; }

        /// <summary>
        /// Nullable, so an unset update time stays null instead of becoming a default date.
        /// </summary>
        [ObtaRelbaseColumnName]
        public DateTime? UpdatedAt { get; set; }

        /// <summary>
        /// Nullable decimal, so null means no score was set, which differs from a score of 0.
        /// </summary>
        [ObtaRelbaseColumnName]
        public decimal? Score { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string Street { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string HouseNumber { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string PostalCode { get; set; }


        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string City { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string Country { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string Region { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string Function { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string Division { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public decimal? PaymentTerm { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string Iban { get; set; }

        /// <summary>
        /// Kept apart from IsActive. Nothing here keeps the two flags consistent, so both may be
        /// true, or both false, at the same time.
        /// </summary>
        [ObtaRelbaseColumnName]
        public bool IsArchived { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string Bic { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string VatNumber { get; set; }

        /// <summary>
        /// Nullable, so a caller must check for null before using this time in date arithmetic or
        /// comparisons.
        /// </summary>
        [ObtaRelbaseColumnName]
        public DateTime? LastContactedAt { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string Tags { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public bool ReceivesNewsletter { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public bool ReceivesInvoices { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public bool ReceivesQuotations { get; set; }

        /// <summary>
        /// This is one of four separate Receives flags, with newsletter, invoices and quotations.
        /// Each is an independent bool that defaults to false.
        /// </summary>
        [ObtaRelbaseColumnName]
        public bool ReceivesReminders { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public bool IsDecisionMaker { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public bool IsPrimaryContact { get; set; }


        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public bool HasPortalAccess { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public bool AllowsPhoneCalls { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public bool AllowsEmails { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string PreferredCurrency { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string PreferredLanguage { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public bool AllowsSms { get; set; }

        /// <summary>
        /// This belongs with the AllowsPhoneCalls, AllowsEmails and AllowsSms channel flags.
        /// Because an unset flag is false, an unknown permission reads as not allowed.
        /// </summary>
        [ObtaRelbaseColumnName]
        public bool AllowsPost { get; set; }

        /// <summary>
        /// Stored on its own. This class does not derive it from the channel flags or from any
        /// other property.
        /// </summary>
        [ObtaRelbaseColumnName]
        public bool AllowsMarketing { get; set; }

        /// <summary>
        /// Nullable decimal like Score and PaymentTerm, so null means no discount was set, not a
        /// discount of 0.
        /// </summary>
        [ObtaRelbaseColumnName]
        public decimal? Discount { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string Source { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public bool IsSupplier { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public bool IsCustomer { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string CustomerType { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public bool IsProspect { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string Segment { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public bool IsPartner { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public bool IsBlocked { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string ExternalId { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string Twitter { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string LinkedIn { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string Facebook { get; set; }
    }
}
