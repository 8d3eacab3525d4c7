/*
 * Holds a fixed, case-insensitive table that maps column keys to DiscretionType categories, built
 * once when the class is first used. Keys come in two shapes: qualified "Object.Field" names such
 * as "Campaign.ActualCost", and bare field names such as "Amount" or "Body" with no object prefix.
 * The entries use four categories: PersonName, PersonAttribute, CompanyFinancial and PartyAddress.
 */
using System;
using System.Collections.Generic;

using Draritix.Data;

namespace App.Discretion {
  /// <summary>
  /// The class is static and has no state besides the read-only table, so callers read the field
  /// directly without creating an instance.
  /// </summary>
  internal static class DiscretionRegistry3 {
    /// <summary>
    /// The OrdinalIgnoreCase comparer lets "account.name" or "ACCOUNT.NAME" find the Account.Name
    /// entry. The collection initializer calls Add, so a new key that equals an existing one when
    /// case is ignored, such as "amount", throws ArgumentException during type initialization. That
    /// error surfaces as TypeInitializationException on first access. Typing the field as
    /// IReadOnlyDictionary keeps callers from adding entries through it.
    /// </summary>
    internal static readonly IReadOnlyDictionary<string, DiscretionType> ColumnDiscretions = new Dictionary<string, DiscretionType>(
      StringComparer.OrdinalIgnoreCase)
    {
      {@"Account.Name", DiscretionType.PersonName},
      {@"ActionLinkTemplate.RequestBody", DiscretionType.PersonAttribute},
      {@"Amount", DiscretionType.CompanyFinancial},
      {@"AnnualRevenue", DiscretionType.CompanyFinancial},
      {@"ApexPageInfo.NameSpacePrefix", DiscretionType.PersonAttribute},
      {@"Asset.Price", DiscretionType.CompanyFinancial},
      {@"Body", DiscretionType.PersonAttribute},
      {@"Campaign.ActualCost", DiscretionType.CompanyFinancial},
      {@"Campaign.AmountAllOpportunities", DiscretionType.CompanyFinancial},
      {@"Campaign.AmountWonOpportunities", DiscretionType.CompanyFinancial},
      {@"Campaign.BudgetedCost", DiscretionType.CompanyFinancial},
      {@"CollaborationGroup.InformationBody", DiscretionType.PersonAttribute},
      {@"CollaborationGroupMemberRequest.ResponseMessage", DiscretionType.PersonAttribute},
      {@"CollaborationInvitation.OptionalMessage", DiscretionType.PersonAttribute},
      {@"CommentBody", DiscretionType.PersonAttribute},
      {@"DandBCompany.Latitude", DiscretionType.PartyAddress},
      {@"DandBCompany.Longitude", DiscretionType.PartyAddress},
      {@"DataAssessmentMetric.NumTotal", DiscretionType.CompanyFinancial},
      {@"DatacloudDandBCompany.Latitude", DiscretionType.PartyAddress},
      {@"DatacloudDandBCompany.Longitude", DiscretionType.PartyAddress},
      {@"DatacloudDandBCompany.Revenue", DiscretionType.CompanyFinancial},
      {@"EmailCapture.RawMessage", DiscretionType.PersonAttribute},
      {@"ExpectedRevenue", DiscretionType.CompanyFinancial},
      {@"FeedPollChoice.ChoiceBody", DiscretionType.PersonAttribute},
      {@"HtmlBody", DiscretionType.PersonAttribute},
      {@"Idea.VoteTotal", DiscretionType.CompanyFinancial},
      {@"ListPrice", DiscretionType.CompanyFinancial},
      {@"Message", DiscretionType.PersonAttribute},
      {@"Order.TotalAmount", DiscretionType.CompanyFinancial},
      {@"SalesTurnoverGrowthRate", DiscretionType.CompanyFinancial},
      {@"Salutation", DiscretionType.PersonAttribute},
      {@"TenantUsageEntitlement.AmountUsed", DiscretionType.CompanyFinancial},
      {@"TenantUsageEntitlement.CurrentAmountAllowed", DiscretionType.CompanyFinancial},
      {@"TextBody", DiscretionType.PersonAttribute},
      {@"TotalPrice", DiscretionType.CompanyFinancial},
    };
  }
}
