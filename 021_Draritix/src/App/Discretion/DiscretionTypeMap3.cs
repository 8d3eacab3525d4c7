/*
 * Provides a fixed, case-insensitive lookup from field names, some bare and some prefixed with a
 * dotted qualifier, to the DiscretionType each one falls under. Every entry maps to
 * CompanyFinancial except CustomerById.addressSuburb, which maps to PartyAddress.
 */
using System;
using System.Collections.Generic;

using Draritix.Data;

namespace App.Discretion;

internal static class DiscretionTypeMap3
{
  /// <summary>
  /// Keys match as whole strings under OrdinalIgnoreCase, so "Total" finds the "total" entry, but
  /// "Revenues.total" does not. Adding two keys that differ only in case makes this initializer
  /// throw the first time the class is used. For a name that is not listed, the indexer throws
  /// KeyNotFoundException, while TryGetValue returns false. A null key throws
  /// ArgumentNullException.
  /// </summary>
  internal static readonly IReadOnlyDictionary<string, DiscretionType> DiscretionTypesByName =
    new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
    {
      { "booking_total", DiscretionType.CompanyFinancial },
      { "BookingItemsByBookingId.booking_discount", DiscretionType.CompanyFinancial },
      { "BookingItemsByBookingId.booking_fees", DiscretionType.CompanyFinancial },
      { "BookingItemsByDate.discountAmount", DiscretionType.CompanyFinancial },
      { "cost", DiscretionType.CompanyFinancial },
      { "CustomerById.addressSuburb", DiscretionType.PartyAddress },
      { "discount", DiscretionType.CompanyFinancial },
      { "discount_amountOff", DiscretionType.CompanyFinancial },
      { "Discounts.amountOff", DiscretionType.CompanyFinancial },
      { "fees", DiscretionType.CompanyFinancial },
      { "GiftCardsByDate.balance", DiscretionType.CompanyFinancial },
      { "MembershipCreditsByDate.creditValue", DiscretionType.CompanyFinancial },
      { "Modifiers.amount", DiscretionType.CompanyFinancial },
      { "Revenues.accountsReceivable", DiscretionType.CompanyFinancial },
      { "Revenues.deferredRevenue", DiscretionType.CompanyFinancial },
      { "Revenues.deferredRevenueGiftCards", DiscretionType.CompanyFinancial },
      { "Revenues.deferredRevenueOther", DiscretionType.CompanyFinancial },
      { "Revenues.feeRevenue", DiscretionType.CompanyFinancial },
      { "Revenues.netRevenue", DiscretionType.CompanyFinancial },
      { "Revenues.recognisedDiscount", DiscretionType.CompanyFinancial },
      { "Revenues.taxPayable", DiscretionType.CompanyFinancial },
      { "TillReconciliations.actualCashBalance", DiscretionType.CompanyFinancial },
      { "TillReconciliations.expectedCashBalance", DiscretionType.CompanyFinancial },
      { "total", DiscretionType.CompanyFinancial },
      { "transactionFeeAmount", DiscretionType.CompanyFinancial },
      { "Venues.feePerTransaction", DiscretionType.CompanyFinancial }
    };
}
