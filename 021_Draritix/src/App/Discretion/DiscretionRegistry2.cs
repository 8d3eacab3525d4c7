/*
 * Assigns a discretion type to single columns, keyed as "Table.Column". The nine balance and
 * amount columns of the BankStatements and BankStatementLines tables are all marked as company
 * financial data.
 */
using System;
using System.Collections.Generic;

using Draritix.Data;

namespace App.Discretion;

internal static class DiscretionRegistry2
{
    /// <summary>
    /// Keys match without regard to case, so "bankstatementlines.amount" finds the same entry as
    /// "BankStatementLines.Amount". A column not listed here has no entry. Callers get a read-only
    /// view of the dictionary.
    /// </summary>
    internal static readonly IReadOnlyDictionary<string, DiscretionType> ColumnDiscretions =
        new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
        {
            ["BankStatements.OpeningBalanceAmount"] = DiscretionType.CompanyFinancial,
            ["BankStatements.ClosingBalanceAmount"] = DiscretionType.CompanyFinancial,
            ["BankStatements.ClosingAvailableBalanceAmount"] = DiscretionType.CompanyFinancial,
            ["BankStatements.ForwardValueBalanceAmount"] = DiscretionType.CompanyFinancial,

            ["BankStatementLines.StatementOpeningBalanceAmount"] = DiscretionType.CompanyFinancial,
            ["BankStatementLines.StatementClosingBalanceAmount"] = DiscretionType.CompanyFinancial,
            ["BankStatementLines.StatementClosingAvailableBalanceAmount"] = DiscretionType.CompanyFinancial,
            ["BankStatementLines.StatementForwardValueBalanceAmount"] = DiscretionType.CompanyFinancial,
            ["BankStatementLines.Amount"] = DiscretionType.CompanyFinancial,
        };
}
