using System;
using System.Collections.Generic;

using Draritix.Data;

namespace App.Discretion;

/// <summary>
/// Fixed lookup marking money fields as Identifying and the customer suburb as IndirectIdentifying.
/// Bare names such as "total" and dotted names such as "Revenues.netRevenue" are separate keys.
/// </summary>
internal static class DiscretionTypeMap3
{
  /// <summary>
  /// Keys compare ordinally, ignoring case. Adding a key that differs from an existing one only by
  /// case throws during type initialization, so any later use of the class fails.
  /// </summary>
  internal static readonly IReadOnlyDictionary<string, DiscretionType> DiscretionTypesByName =
    new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
    {
      { "booking_total", DiscretionType.Identifying },
      { "BookingItemsByBookingId.booking_discount", DiscretionType.Identifying },
      { "BookingItemsByBookingId.booking_fees", DiscretionType.Identifying },
      { "BookingItemsByDate.discountAmount", DiscretionType.Identifying },
      { "cost", DiscretionType.Identifying },
      { "CustomerById.addressSuburb", DiscretionType.IndirectIdentifying },
      { "discount", DiscretionType.Identifying },
      { "discount_amountOff", DiscretionType.Identifying },
      { "Discounts.amountOff", DiscretionType.Identifying },
      { "fees", DiscretionType.Identifying },
      { "GiftCardsByDate.balance", DiscretionType.Identifying },
      { "MembershipCreditsByDate.creditValue", DiscretionType.Identifying },
      { "Modifiers.amount", DiscretionType.Identifying },
      { "Revenues.accountsReceivable", DiscretionType.Identifying },
      { "Revenues.deferredRevenue", DiscretionType.Identifying },
      { "Revenues.deferredRevenueGiftCards", DiscretionType.Identifying },
      { "Revenues.deferredRevenueOther", DiscretionType.Identifying },
      { "Revenues.feeRevenue", DiscretionType.Identifying },
      { "Revenues.netRevenue", DiscretionType.Identifying },
      { "Revenues.recognisedDiscount", DiscretionType.Identifying },
      { "Revenues.taxPayable", DiscretionType.Identifying },
      { "TillReconciliations.actualCashBalance", DiscretionType.Identifying },
      { "TillReconciliations.expectedCashBalance", DiscretionType.Identifying },
      { "total", DiscretionType.Identifying },
      { "transactionFeeAmount", DiscretionType.Identifying },
      { "Venues.feePerTransaction", DiscretionType.Identifying }
    };
}
