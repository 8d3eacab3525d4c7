using System;
using System.Collections.Generic;

using Draritix.Data;

namespace App.Discretion;

internal static class DiscretionRegistry2
{
    /// <summary>
    /// Keys are "Table.Column" and compared case-insensitively. Only the listed balance and amount
    /// columns count as values. Statement lines repeat their statement's balances under a
    /// "Statement" prefix.
    /// </summary>
    internal static readonly IReadOnlyDictionary<string, DiscretionType> ColumnDiscretions =
        new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
        {
            ["BankStatements.OpeningBalanceAmount"] = DiscretionType.Value,
            ["BankStatements.ClosingBalanceAmount"] = DiscretionType.Value,
            ["BankStatements.ClosingAvailableBalanceAmount"] = DiscretionType.Value,
            ["BankStatements.ForwardValueBalanceAmount"] = DiscretionType.Value,

            ["BankStatementLines.StatementOpeningBalanceAmount"] = DiscretionType.Value,
            ["BankStatementLines.StatementClosingBalanceAmount"] = DiscretionType.Value,
            ["BankStatementLines.StatementClosingAvailableBalanceAmount"] = DiscretionType.Value,
            ["BankStatementLines.StatementForwardValueBalanceAmount"] = DiscretionType.Value,
            ["BankStatementLines.Amount"] = DiscretionType.Value,
        };
}
