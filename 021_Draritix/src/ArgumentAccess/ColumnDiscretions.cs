/*
 * Maps a fixed set of column keys to the discretion type each carries.
 */
using System;
using System.Collections.Generic;
using Draritix.Data;

namespace ArgumentAccess
{
  /// <summary>
  /// Keys match ignoring case under ordinal rules, so "TrialBalancePerPeriod.Total_Balance" finds
  /// an entry, but only whole keys match, so "balance" does not cover "x.balance".
  /// </summary>
  static class ColumnDiscretions
  {
    /// <summary>
    /// Columns with fixed discretions.
    /// </summary>
    internal static readonly IReadOnlyDictionary<string, DiscretionType> DiscretionByColumn =
      new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
      {
        ["trialbalanceperperiod.total_balance"] = DiscretionType.CompanyFinancial,
        ["trialbalanceperperiod.opening_balance"] = DiscretionType.CompanyFinancial,
        ["counterparties.custsupname"] = DiscretionType.PersonOrCompanyName,
        ["balance"] = DiscretionType.CompanyFinancial
      };
  }
}
