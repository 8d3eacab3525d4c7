/*
 * Copies the signed-in user's identity, contact, role and division details into an exception's
 * Data collection. Each value goes under its own fixed key so that error reports carry the account
 * context. DecorateException makes 22 calls to AddOrKeepUntyped, one per property, all passing the
 * same owner and execution options.
 */
using Draritix.Basics;

using System;

namespace Exact.Web.Api.Models.CurrentMe
{
    public partial class Result
    {
        /// <summary>
        /// These private fields hold values that DecorateException reads through properties of the
        /// same names.
        /// </summary>
        private string divisionCustomerCode;
        private string customerCode;
        private string divisionCustomerName;
        /// <summary>
        /// Nullable, so an absent employee id is passed on as null under its key.
        /// </summary>
        private Guid? employeeID;

        /// <summary>
        /// Adds the signed-in user's and divisions' details to ex.Data under "draritix-eol-user-"
        /// keys. This method neither throws nor catches, so the caller decides what happens to the
        /// exception.
        /// </summary>
        public void DecorateException(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Exception ex)
        {
            // Every key starts with "draritix-eol-user-", and "div" marks division values. For
            // example, DivisionCustomerId is stored under "draritix-eol-user-div-customer".
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-customer-code", CustomerCode);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-customer-name", CustomerName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-div-customer-code", DivisionCustomerCode);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-div-customer-name", DivisionCustomerName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-div-customer-vat-number", DivisionCustomerVatNumber);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-email", Email);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-first-name", FirstName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-id", UserID);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-div-customer", DivisionCustomerId);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-employee-id", EmployeeID);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-language-code", LanguageCode);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-last-name", LastName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-middle-name", MiddleName);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-mobile", Mobile);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-phone", Phone);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-user-name", UserName);
            // The two flags are stored under the short keys "client-user" and "my-firm".
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-client-user", IsClientUser);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-my-firm", IsMyFirmPortalUser);
            // The server UTC offset and the three division numbers end the list.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-server-offset", ServerUtcOffset);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-div-current", CurrentDivision);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-div-accounting", AccountingDivision);
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-eol-user-div-dossier", DossierDivision);
        }
    }
}
