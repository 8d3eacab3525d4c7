using System;

using Draritix.Basics;

namespace Draritix.Data.Windows;

/// <summary>
/// Utility class to determine the CLR data type from a display control.
/// </summary>
public static class DisplayControlUtility
{
    /// <summary>
    /// Determines the .NET CLR field type for a display control.
    /// </summary>
    /// <param name="entityField">Entity attribute definition.</param>
    /// <param name="displayControl">The display control is leading in determining the type. Priority hierarchy: display control, entity attribute type, string.</param>
    /// <returns>the .NET CLR field type for a display control.</returns>
    public static Type DetermineFieldType(
        GlobalState owner,
        ExecutionOptions executionOptions,
        DatabaseColumn? entityField,
        string displayControl)
    {
        Type result;

        // With no display control, the type falls back to the entity attribute's .NET type, and
        // then to string.
        if (string.IsNullOrEmpty(displayControl))
        {
            if (entityField != null && !string.IsNullOrEmpty(entityField.DotnetDataType))
            {
                // The final argument passed to the type lookup is true; an unknown type name is
                // handled by TypeUtility.
                result = TypeUtility.GetType(owner, executionOptions, entityField.DotnetDataType, true);
            }
            else
            {
                result = typeof(string);
            }

            return result;
        }

        // The match is exact and case-sensitive, so a control name with different casing falls
        // through to the default case.
        switch (displayControl)
        {
            case "Microsoft.Crm.Client.Controls.RegardingOrders":
            case "Microsoft.Crm.Client.Controls.RegardingKnowledgebases":
            case "Microsoft.Crm.Client.Controls.RegardingContracts":
            case "Microsoft.Crm.Client.Controls.RegardingOpportunities":
            case "Microsoft.Crm.Client.Controls.RegardingInvoices":
            case "Microsoft.Crm.Client.Controls.RegardingCampaigns":
            case "Microsoft.Crm.Client.Controls.RegardingCampaignActivities":
            case "Microsoft.Crm.Client.Controls.RegardingCampaignResponses":
            case "Microsoft.Crm.Client.Controls.RegardingRelationshipRoleRelationships":
            case "Microsoft.Crm.Client.Controls.RegardingUncategorized":
            case "Microsoft.Crm.Client.Controls.RegardingAccounts":
            case "Microsoft.Crm.Client.Controls.RegardingSubjects":
            case "Microsoft.Crm.Client.Controls.RegardingQuotes":
            case "Microsoft.Crm.Client.Controls.RegardingCases":
                // All of the Regarding controls map to Guid.
                result = typeof(Guid);
                break;
            case "Microsoft.Crm.Client.Controls.BusinessTypeName":
            case "Microsoft.Crm.Client.Controls.BusinessTypeCodes":
            case "Microsoft.Crm.Client.Controls.ConnectionRoleName":
            case "Microsoft.Crm.Client.Controls.ConnectionRoleCodes":
            case "Microsoft.Crm.Client.Controls.SegmentName":
            case "Microsoft.Crm.Client.Controls.ChannelTypeCode":
            case "Microsoft.Crm.Client.Controls.StatusNameCode":
                result = typeof(Int32);
                break;
            case "Microsoft.Crm.Client.Controls.DateTimeUtc.DateTime":
            case "Microsoft.Crm.Client.Controls.DateOnly.Date":
            case "Microsoft.Crm.Client.Controls.DateTimeUtc.Date":
                result = typeof(DateTime);
                break;
            case "Microsoft.Crm.Client.Controls.Boolean":
                result = typeof(Boolean);
                break;
            case "Microsoft.Crm.Client.Controls.Lookup":
            case "Microsoft.Crm.Client.Controls.Money":
            case "Microsoft.Crm.Client.Controls.Decimal":
            case "Microsoft.Crm.Client.Controls.Percent":
            case "Microsoft.Crm.Client.Controls.Integer":
            case "Microsoft.Crm.Client.Controls.TimeZone":
                // Lookup, Money, Decimal, Percent, Integer and TimeZone all map to Decimal here,
                // including Integer.
                result = typeof(Decimal);
                break;
            case "Microsoft.Crm.Client.Controls.UnknownControl":
            case "Microsoft.Crm.Client.Controls.ImageWebResourceUrl":
            default:
                // The unknown and image URL controls, like an unlisted control, use the same
                // fallback as an empty control: the entity attribute's type, then string.
                if (entityField != null && !string.IsNullOrEmpty(entityField.DotnetDataType))
                {
                    result = TypeUtility.GetType(owner, executionOptions, entityField.DotnetDataType, true);
                }
                else
                {
                    result = typeof(String);
                }

                break;
        }

        return result;
    }
}
