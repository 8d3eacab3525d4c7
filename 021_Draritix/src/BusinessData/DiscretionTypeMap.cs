/*
 * Maps data field names to the DiscretionType category each one falls under, such as
 * BusinessSecret for amounts and prices or FreeText for message bodies. Keys come in two forms: a
 * bare field name like "amount", or a name qualified by its source, such as "SmsEvents.reply" or
 * "ContactsByListId._DETECTED_REGION". The table is built once, when the class is first used.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace BusinessData
{
    internal static class DiscretionTypeMap
    {
        /// <summary>
        /// Keys compare with OrdinalIgnoreCase, so "Price", "PRICE" and "price" all find the
        /// BusinessSecret entry. Two keys that differ only in case would make the initializer throw
        /// when the class is first used. A name that is not listed is absent: the indexer throws
        /// KeyNotFoundException, while TryGetValue returns false.
        /// </summary>
        internal static readonly IReadOnlyDictionary<string, Draritix.Data.DiscretionType> DiscretionByName = new System.Collections.Generic.Dictionary<string, Draritix.Data.DiscretionType>(System.StringComparer.OrdinalIgnoreCase)
        {
            { "alternativePrice", Draritix.Data.DiscretionType.BusinessSecret },
            { "amount", Draritix.Data.DiscretionType.BusinessSecret },
            { "balanceAvailabilityDurationValue", Draritix.Data.DiscretionType.BusinessSecret },
            { "billingInfo_address_locality", Draritix.Data.DiscretionType.PartyCity },
            { "body", Draritix.Data.DiscretionType.FreeText },
            { "ContactInfoByEmail._DETECTED_REGION", Draritix.Data.DiscretionType.PersonAttribute },
            { "Contacts._DETECTED_REGION", Draritix.Data.DiscretionType.PersonAttribute },
            { "ContactsByListId._DETECTED_REGION", Draritix.Data.DiscretionType.PersonAttribute },
            { "content", Draritix.Data.DiscretionType.FreeText },
            { "CorporateMasterAccounts.planInfo_price", Draritix.Data.DiscretionType.BusinessSecret },
            { "htmlContent", Draritix.Data.DiscretionType.FreeText },
            { "PaymentRequestsById.cart_specificAmount", Draritix.Data.DiscretionType.BusinessSecret },
            { "price", Draritix.Data.DiscretionType.BusinessSecret },
            { "revenue", Draritix.Data.DiscretionType.BusinessSecret },
            { "SmsEvents.reply", Draritix.Data.DiscretionType.FreeText },
            { "SMSTemplates.message", Draritix.Data.DiscretionType.FreeText },
            { "subtractBalanceValue", Draritix.Data.DiscretionType.BusinessSecret },
            { "total", Draritix.Data.DiscretionType.BusinessSecret },
            { "totals_revenue", Draritix.Data.DiscretionType.BusinessSecret },
            { "TransacBlockedContacts.reason_message", Draritix.Data.DiscretionType.FreeText },
            { "utmContent", Draritix.Data.DiscretionType.FreeText },
            { "EmailEvents.from", Draritix.Data.DiscretionType.PersonEmailAddress }
        };
    }
}
