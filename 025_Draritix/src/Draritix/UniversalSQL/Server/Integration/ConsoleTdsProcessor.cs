using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Microsoft.Data.Tools.TdsLib.Tokens;
using Microsoft.Data.Tools.TdsLib.Tokens.EnvChange;

namespace Draritix.UniversalSQL.Server.Integration;

/// <summary>
/// Tokens that tell the client of a change of its session's settings.
/// </summary>
internal static class ConsoleTdsProcessor
{
    /// <summary>
    /// The ENVCHANGE token of a changed setting, with its new and its old value.
    /// </summary>
    public static async IAsyncEnumerable<Token> GetChangeParamsToken(EnvChangeTokenSubType subType, string? newValue, string? oldValue)
    {
        await Task.CompletedTask;
        yield return subType switch
        {
            EnvChangeTokenSubType.Database => new DatabaseEnvChangeToken(oldValue, newValue),
            _ => throw new ArgumentOutOfRangeException(nameof(subType), subType, null),
        };
    }
}
