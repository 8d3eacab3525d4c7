/*
 * Maps the names of fields that hold sensitive content to the kind of content they hold, so a
 * lookup by name yields FreeText or CompanyFinancial.
 */
using System.Collections.Generic;
using Draritix.Data;

namespace Catalog;

/// <summary>
/// Discretion types of fields holding sensitive content, by field name.
/// </summary>
internal static class DiscretionTypes3
{
    /// <summary>
    /// Keys compare with OrdinalIgnoreCase, so "Body" finds the "body" entry. Keys are either bare
    /// column names or "Table.column" names, and a name that is not listed finds no entry.
    /// </summary>
    internal static readonly IReadOnlyDictionary<string, DiscretionType> DiscretionByField =
        new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
        {
            ["body"] = DiscretionType.FreeText,
            ["EventInviteeQuestionsAndAnswers.answer"] = DiscretionType.FreeText,
            ["EventInviteeQuestionsAndAnswersByEventUuid.answer"] = DiscretionType.FreeText,
            ["EventTypeCustomQuestionAnswerChoices.answer"] = DiscretionType.FreeText,
            ["EventTypeCustomQuestionAnswerChoicesByOrganizationId.answer"] = DiscretionType.FreeText,
            ["invitees_total"] = DiscretionType.CompanyFinancial,
            ["payment_amount"] = DiscretionType.CompanyFinancial,
            ["result_value_body"] = DiscretionType.FreeText,
            ["RoutingFormQuestionAnswerChoices.answer"] = DiscretionType.FreeText,
            ["RoutingFormQuestionAnswerChoicesByOrganizationId.answer"] = DiscretionType.FreeText,
            ["tracking_utm_content"] = DiscretionType.FreeText,
        };
}
