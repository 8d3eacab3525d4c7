/*
 * Holds a contact's core fields: identity, name, salutation and gender, primary email, telephone
 * and mobile, website, language, birth date, remarks, added time, status and marketing-mail
 * consent. Every property carries the ObtaRelbaseColumnName attribute and has no logic, so the
 * class only carries values from whatever fills it to whatever reads it.
 */
using System;
using Draritix.Data;

using Draritix.Basics;

namespace Draritix.Data.Providers.TeamLeader
{
    /// <summary>
    /// Internal, so only code in this assembly can use it. Any property left unset keeps its
    /// default: null for the strings and the two nullable dates, and false for the consent flag.
    /// </summary>
    internal class TeamLeaderContact
    {
        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string Id { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string FirstName { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string LastName { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string Salutation { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string Gender { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string PrimaryEmail { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string PrimaryTelephone { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string PrimaryMobile { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string Website { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string Language { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public DateTime? BirthDate { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string Remarks { get; set; }

        /// <summary>
        /// Nullable like BirthDate, so an unset added time reads as null instead of a default date.
        /// </summary>
        [ObtaRelbaseColumnName]
        public DateTime? AddedAt { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public string Status { get; set; }

        // https://developer.teamleader.eu/#/reference/companies/get-contact
        [ObtaRelbaseColumnName]
        public bool MarketingMailsConsent { get; set; }
    }
}
