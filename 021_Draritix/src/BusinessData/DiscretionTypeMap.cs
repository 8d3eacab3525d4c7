using System;
using System.Collections.Generic;
using Draritix.Data;

namespace BusinessData
{
    /// <summary>
    /// Keys come in two forms: a bare column name, and a name with a prefix and a dot. This code
    /// does no splitting, so a lookup matches only the exact form stored.
    /// </summary>
    internal static class DiscretionTypeMap
    {
        /// <summary>
        /// The ordinal case-insensitive comparer lets "Body" find "body". Two keys that differ only
        /// in case make the initializer's Add throw at type initialization, which leaves the whole
        /// class unusable. An unlisted name makes the indexer throw KeyNotFoundException, so
        /// TryGetValue suits unknown columns.
        /// </summary>
        internal static readonly IReadOnlyDictionary<string, Draritix.Data.DiscretionType> DiscretionByName = new System.Collections.Generic.Dictionary<string, Draritix.Data.DiscretionType>(System.StringComparer.OrdinalIgnoreCase)
        {
            { "alternativePrice", Draritix.Data.DiscretionType.COMMERCIALLY_SENSITIVE },
            { "amount", Draritix.Data.DiscretionType.COMMERCIALLY_SENSITIVE },
            { "balanceAvailabilityDurationValue", Draritix.Data.DiscretionType.COMMERCIALLY_SENSITIVE },
            { "billingInfo_address_locality", Draritix.Data.DiscretionType.QUASI_IDENTIFYING },
            { "body", Draritix.Data.DiscretionType.POTENTIALLY_HURTFUL },
            { "ContactInfoByEmail._DETECTED_REGION", Draritix.Data.DiscretionType.PERSON_DEFINING },
            { "Contacts._DETECTED_REGION", Draritix.Data.DiscretionType.PERSON_DEFINING },
            { "ContactsByListId._DETECTED_REGION", Draritix.Data.DiscretionType.PERSON_DEFINING },
            { "content", Draritix.Data.DiscretionType.POTENTIALLY_HURTFUL },
            { "CorporateMasterAccounts.planInfo_price", Draritix.Data.DiscretionType.COMMERCIALLY_SENSITIVE },
            { "htmlContent", Draritix.Data.DiscretionType.POTENTIALLY_HURTFUL },
            { "PaymentRequestsById.cart_specificAmount", Draritix.Data.DiscretionType.COMMERCIALLY_SENSITIVE },
            { "price", Draritix.Data.DiscretionType.COMMERCIALLY_SENSITIVE },
            { "revenue", Draritix.Data.DiscretionType.COMMERCIALLY_SENSITIVE },
            { "SmsEvents.reply", Draritix.Data.DiscretionType.POTENTIALLY_HURTFUL },
            { "SMSTemplates.message", Draritix.Data.DiscretionType.POTENTIALLY_HURTFUL },
            { "subtractBalanceValue", Draritix.Data.DiscretionType.COMMERCIALLY_SENSITIVE },
            { "total", Draritix.Data.DiscretionType.COMMERCIALLY_SENSITIVE },
            { "totals_revenue", Draritix.Data.DiscretionType.COMMERCIALLY_SENSITIVE },
            { "TransacBlockedContacts.reason_message", Draritix.Data.DiscretionType.POTENTIALLY_HURTFUL },
            { "utmContent", Draritix.Data.DiscretionType.POTENTIALLY_HURTFUL },
            { "EmailEvents.from", Draritix.Data.DiscretionType.DIRECTLY_IDENTIFYING }
        };
    }
}
