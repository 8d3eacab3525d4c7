using System.Collections.Generic;
using Draritix.Data;

namespace Catalog;

/// <summary>
/// Discretion types of fields holding sensitive content, by field name.
/// </summary>
internal static class DiscretionTypes3
{
    /// <summary>
    /// Keys are either a bare field name or "Entity.field", and lookups ignore case. Because the
    /// entries use the indexer, a key that repeats an earlier one apart from case silently replaces
    /// it instead of throwing.
    /// </summary>
    internal static readonly IReadOnlyDictionary<string, DiscretionType> DiscretionByField =
        new Dictionary<string, DiscretionType>(StringComparer.OrdinalIgnoreCase)
        {
            ["body"] = DiscretionType.UnstructuredText,
            ["EventInviteeQuestionsAndAnswers.answer"] = DiscretionType.UnstructuredText,
            ["EventInviteeQuestionsAndAnswersByEventUuid.answer"] = DiscretionType.UnstructuredText,
            ["EventTypeCustomQuestionAnswerChoices.answer"] = DiscretionType.UnstructuredText,
            ["EventTypeCustomQuestionAnswerChoicesByOrganizationId.answer"] = DiscretionType.UnstructuredText,
            ["invitees_total"] = DiscretionType.FinancialAmount,
            ["payment_amount"] = DiscretionType.FinancialAmount,
            ["result_value_body"] = DiscretionType.UnstructuredText,
            ["RoutingFormQuestionAnswerChoices.answer"] = DiscretionType.UnstructuredText,
            ["RoutingFormQuestionAnswerChoicesByOrganizationId.answer"] = DiscretionType.UnstructuredText,
            ["tracking_utm_content"] = DiscretionType.UnstructuredText,
        };
}
