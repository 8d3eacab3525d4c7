using System;
using System.Collections.Generic;

using Draritix.Data;

namespace App.Discretion {
  /// <summary>
  /// Static lookup from field names to the kind of sensitive data those fields may hold. It is
  /// built once, on first use of the class.
  /// </summary>
  internal static class DiscretionRegistry3 {
    /// <summary>
    /// Keys match ordinally and ignoring case, so "account.name" finds "Account.Name". The
    /// initializer adds entries one by one, so two keys differing only in case throw on first use
    /// of the class and every lookup fails. Keys come either as "Object.Field" or as bare field
    /// names such as "Amount". The map treats these as unrelated strings, so "Order.TotalAmount" is
    /// not found by "TotalAmount", or the reverse.
    /// </summary>
    internal static readonly IReadOnlyDictionary<string, DiscretionType> ColumnDiscretions = new Dictionary<string, DiscretionType>(
      StringComparer.OrdinalIgnoreCase)
    {
      {@"Account.Name", DiscretionType.PersonNames},
      {@"ActionLinkTemplate.RequestBody", DiscretionType.OtherPersonalInformation},
      {@"Amount", DiscretionType.FinancialInformation},
      {@"AnnualRevenue", DiscretionType.FinancialInformation},
      {@"ApexPageInfo.NameSpacePrefix", DiscretionType.SalutationAndLanguageProfile},
      {@"Asset.Price", DiscretionType.FinancialInformation},
      {@"Body", DiscretionType.OtherPersonalInformation},
      {@"Campaign.ActualCost", DiscretionType.FinancialInformation},
      {@"Campaign.AmountAllOpportunities", DiscretionType.FinancialInformation},
      {@"Campaign.AmountWonOpportunities", DiscretionType.FinancialInformation},
      {@"Campaign.BudgetedCost", DiscretionType.FinancialInformation},
      {@"CollaborationGroup.InformationBody", DiscretionType.OtherPersonalInformation},
      {@"CollaborationGroupMemberRequest.ResponseMessage", DiscretionType.OtherPersonalInformation},
      {@"CollaborationInvitation.OptionalMessage", DiscretionType.OtherPersonalInformation},
      {@"CommentBody", DiscretionType.OtherPersonalInformation},
      {@"DandBCompany.Latitude", DiscretionType.GeographicalData},
      {@"DandBCompany.Longitude", DiscretionType.GeographicalData},
      {@"DataAssessmentMetric.NumTotal", DiscretionType.FinancialInformation},
      {@"DatacloudDandBCompany.Latitude", DiscretionType.GeographicalData},
      {@"DatacloudDandBCompany.Longitude", DiscretionType.GeographicalData},
      {@"DatacloudDandBCompany.Revenue", DiscretionType.FinancialInformation},
      {@"EmailCapture.RawMessage", DiscretionType.OtherPersonalInformation},
      {@"ExpectedRevenue", DiscretionType.FinancialInformation},
      {@"FeedPollChoice.ChoiceBody", DiscretionType.OtherPersonalInformation},
      {@"HtmlBody", DiscretionType.OtherPersonalInformation},
      {@"Idea.VoteTotal", DiscretionType.FinancialInformation},
      {@"ListPrice", DiscretionType.FinancialInformation},
      {@"Message", DiscretionType.OtherPersonalInformation},
      {@"Order.TotalAmount", DiscretionType.FinancialInformation},
      {@"SalesTurnoverGrowthRate", DiscretionType.FinancialInformation},
      {@"Salutation", DiscretionType.SalutationAndLanguageProfile},
      {@"TenantUsageEntitlement.AmountUsed", DiscretionType.FinancialInformation},
      {@"TenantUsageEntitlement.CurrentAmountAllowed", DiscretionType.FinancialInformation},
      {@"TextBody", DiscretionType.OtherPersonalInformation},
      {@"TotalPrice", DiscretionType.FinancialInformation},
    };
  }
}
