/*
 * Replica table actions that answer single-value questions about the current user: a profile
 * option value, and whether the user follows a given project, organisation, process, document or
 * person. The user is found by matching the context's log-on code against the users view. A
 * profile lookup takes a value specific to that user first, then a value with no user, then the
 * option's standard value. Every action wraps its answer in a result set with one column named
 * colval and one row.
 */
using System;
using System.Globalization;
using System.Linq;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Data.Providers.Dummy;

namespace Discretion2;

internal static class UserProfileActions
{
    /// <summary>
    /// Returns null when parameters is null, because the call is null-conditional.
    /// </summary>
    private static object? GetParameter(ParameterList parameters, DummyReplicaContext context, string parameterName)
    {
        return parameters?.GetValueOrDefault(context.Owner, context.ExecutionOptions, parameterName);
    }

    private static string? GetParameterText(ParameterList parameters, DummyReplicaContext context, string parameterName)
    {
        return DataBasicUtility.ConvertToString(context.Owner, context.ExecutionOptions, GetParameter(parameters, context, parameterName));
    }

    private static ResultSet CreateSingleValueResultSet(DummyReplicaContext context, object? value)
    {
        // The column type is "decimal" for decimal, int or long values and "string" for everything
        // else, including null.
        ResultSet resultSet = context.NewResultSet(new (string, string)[] { ("colval", value is decimal || value is int || value is long ? "decimal" : "string") });
        context.Add(resultSet, new object?[] { value });
        return resultSet;
    }

    /// <summary>
    /// Returns the gbr_id of the first user whose log-on code matches case-insensitively. It
    /// returns null when there is no log-on code or no matching user.
    /// </summary>
    internal static decimal? GetCurrentUserId(DummyReplicaContext context)
    {
        string userLogOnCode = context.UserLogOnCode;
        if (userLogOnCode == null)
        {
            return null;
        }

        foreach (DummyReplicaRow item in context.Rows("bubs_gebruikers_v"))
        {
            if (string.Equals(item.Text("gbr_aanmeld_code"), userLogOnCode, StringComparison.OrdinalIgnoreCase))
            {
                return item.Number("gbr_id");
            }
        }

        return null;
    }

    /// <summary>
    /// Only rows for the option code with a non-null value count. A row for the current user is
    /// returned immediately, while the first row without a user is kept as a fallback. If neither
    /// exists, the result is the standard value of the first matching option, or null.
    /// </summary>
    internal static string? GetProfileValue(DummyReplicaContext context, string optionCode)
    {
        decimal? currentUserId = GetCurrentUserId(context);
        string? defaultValue = null;
        foreach (DummyReplicaRow item in context.Rows("bubs_profiel_waardes_v"))
        {
            if (string.Equals(item.Text("poe_code"), optionCode, StringComparison.OrdinalIgnoreCase) && item.Text("pwe_waarde_l") != null)
            {
                decimal? rowUserId = item.Number("gbr_id");
                if (!rowUserId.HasValue)
                {
                    if (defaultValue == null)
                    {
                        defaultValue = item.Text("pwe_waarde_l");
                    }

                    continue;
                }

                rowUserId = item.Number("gbr_id");
                decimal? userId = currentUserId;
                // Nullable equality spelled out: a match needs both ids to have values and to be
                // equal. Here rowUserId always has a value, so when no current user is resolved,
                // user-specific rows never match and only the fallback applies.
                if (rowUserId.GetValueOrDefault() == userId.GetValueOrDefault() && rowUserId.HasValue == userId.HasValue)
                {
                    return item.Text("pwe_waarde_l");
                }
            }
        }

        if (defaultValue != null)
        {
            return defaultValue;
        }

        foreach (DummyReplicaRow item2 in context.Rows("bubs_profiel_opties_v"))
        {
            if (string.Equals(item2.Text("poe_code"), optionCode, StringComparison.OrdinalIgnoreCase))
            {
                return item2.Text("poe_standaard_waarde_l");
            }
        }

        return null;
    }

    [DummyReplicaTableAction("BubsGetProfileOption")]
    internal static ResultSet GetProfileOption(DummyReplicaContext context, ParameterList parameters)
    {
        // Parameter "1" carries the option code. A missing parameter is passed on as empty text.
        return CreateSingleValueResultSet(context, GetProfileValue(context, GetParameterText(parameters, context, "1") ?? string.Empty));
    }

    /// <summary>
    /// Answers "Y" when some row of tableName passes the filter, has userColumnName equal to the
    /// current user's id, and has a drl_code equal case-insensitively to the role from the profile
    /// option; otherwise it answers "N". With no resolved user it answers "N" without scanning. If
    /// no role is configured, rows whose drl_code is null count as matches.
    /// </summary>
    private static ResultSet IsFollowing(DummyReplicaContext context, string tableName, string roleOptionCode, Func<DummyReplicaRow, bool> isTheOneFilter, string userColumnName)
    {
        Func<DummyReplicaRow, bool> isTheOne = isTheOneFilter;
        string userColumn = userColumnName;
        decimal? userId = GetCurrentUserId(context);
        string? role = GetProfileValue(context, roleOptionCode);
        bool isFollowing = userId.HasValue && context.Rows(tableName).Any(delegate(DummyReplicaRow row)
        {
            if (isTheOne(row))
            {
                decimal? rowUserId = row.Number(userColumn);
                decimal? currentUserId = userId;
                if (rowUserId.GetValueOrDefault() == currentUserId.GetValueOrDefault() && rowUserId.HasValue == currentUserId.HasValue)
                {
                    return string.Equals(row.Text("drl_code"), role, StringComparison.OrdinalIgnoreCase);
                }
            }

            return false;
        });
        return CreateSingleValueResultSet(context, isFollowing ? "Y" : "N");
    }

    [DummyReplicaTableAction("BubsIsFollowingProject")]
    internal static ResultSet IsFollowingProject(DummyReplicaContext context, ParameterList parameters)
    {
        string? code = GetParameterText(parameters, context, "1");
        // The project code is compared case-sensitively, as are the codes in the other filters.
        return IsFollowing(context, "bubs_pjt_gbr_v", "bubs-news-pjt-involvement-role", (DummyReplicaRow row) => string.Equals(row.Text("pjt_code"), code, StringComparison.Ordinal), "gbr_id");
    }

    [DummyReplicaTableAction("BubsIsFollowingOrganisation")]
    internal static ResultSet IsFollowingOrganisation(DummyReplicaContext context, ParameterList parameters)
    {
        string? code = GetParameterText(parameters, context, "1");
        // Same check against organisation rows, keyed by lvr_code.
        return IsFollowing(context, "bubs_lvr_gbr_v", "bubs-news-lvr-involvement-role", (DummyReplicaRow row) => string.Equals(row.Text("lvr_code"), code, StringComparison.Ordinal), "gbr_id");
    }

    [DummyReplicaTableAction("BubsIsFollowingProcess")]
    internal static ResultSet IsFollowingProcess(DummyReplicaContext context, ParameterList parameters)
    {
        string? code = GetParameterText(parameters, context, "1");
        // Same check against process rows, keyed by tak_code.
        return IsFollowing(context, "bubs_tak_gbr_v", "bubs-news-tak-involvement-role", (DummyReplicaRow row) => string.Equals(row.Text("tak_code"), code, StringComparison.Ordinal), "gbr_id");
    }

    [DummyReplicaTableAction("BubsIsFollowingDocument")]
    internal static ResultSet IsFollowingDocument(DummyReplicaContext context, ParameterList parameters)
    {
        object? value = GetParameter(parameters, context, "1");
        // The parameter is converted to decimal using the invariant culture, and text that is not
        // numeric makes Convert throw. A null parameter becomes null, and the filter then matches
        // only rows whose dct_seq is also null.
        decimal? sequence = value == null ? null : Convert.ToDecimal(value, CultureInfo.InvariantCulture);
        return IsFollowing(context, "bubs_dct_gbr_v", "bubs-news-dct-involvement-role", delegate(DummyReplicaRow row)
        {
            decimal? rowSequence = row.Number("dct_seq");
            decimal? wantedSequence = sequence;
            return rowSequence.GetValueOrDefault() == wantedSequence.GetValueOrDefault() && rowSequence.HasValue == wantedSequence.HasValue;
        }, "gbr_id");
    }

    [DummyReplicaTableAction("BubsIsFollowingPerson")]
    internal static ResultSet IsFollowingPerson(DummyReplicaContext context, ParameterList parameters)
    {
        string? name = GetParameterText(parameters, context, "1");
        // Person rows are matched on gbr_van_naam, and the current user is compared with
        // gbr_naar_id rather than gbr_id.
        return IsFollowing(context, "bubs_gbr_gbr_v", "bubs-news-gbr-involvement-role", (DummyReplicaRow row) => string.Equals(row.Text("gbr_van_naam"), name, StringComparison.Ordinal), "gbr_naar_id");
    }
}
