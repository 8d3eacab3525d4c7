/*
 * Builds the query string of a service URL piece by piece in a shared StringBuilder, and splits
 * comma-separated filter ranges. Each parameter writer first calls AppendSeparator, then writes
 * the name and a trailing "=", so the caller appends the value straight after. Two flags decide
 * whether "?" or "&" comes next. Filter parameters take the form filters[field][op]=. The owner
 * and execution options are only used to build the exceptions thrown here.
 */
using System;
using System.Collections.Concurrent;
using System.Linq;
using System.Text;
using Draritix.Basics;
using Draritix.Data.Providers.Http;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json;

namespace Draritix.Data.Providers.ActiveCampaign;

public partial class ActiveCampaignProvider
{
    private sealed class ServiceUrlState
    {
        /// <summary>
        /// The first call writes "?" and every later call writes "&amp;", so "…/items" becomes
        /// "…/items?a=" and then "…/items?a=&amp;b=". When containsQuestionMark is already true but
        /// nextIsAmpersand is false, nothing is written.
        /// </summary>
        internal void AppendSeparator()
        {
            if (nextIsAmpersand)
            {
                fullServiceUrlStringBuilder.Append("&");
            }
            else
            {
                if (!containsQuestionMark)
                {
                    fullServiceUrlStringBuilder.Append("?");
                    containsQuestionMark = true;
                    nextIsAmpersand = true;
                }
            }
        }

        internal string GetFilterFieldName(SimpleFilter filter)
        {
            var field = filter.Field ?? throw
                new DraritixSystemException(owner, executionOptions, "itgenacn082", "Missing filter field.");

            return field.Name;
        }

        internal void AppendFilterParameter(string fieldName, string op)
        {
            AppendSeparator();

            fullServiceUrlStringBuilder.Append("filters[");
            fullServiceUrlStringBuilder.Append(fieldName);
            fullServiceUrlStringBuilder.Append("]");
            fullServiceUrlStringBuilder.Append("[");
            fullServiceUrlStringBuilder.Append(op);
            fullServiceUrlStringBuilder.Append("]");
            fullServiceUrlStringBuilder.Append("=");
        }

        internal void AppendParameter(string parameterName)
        {
            AppendSeparator();
            fullServiceUrlStringBuilder.Append(parameterName);
            fullServiceUrlStringBuilder.Append("=");
        }

        /// <summary>
        /// A null or empty value gives (null, null). "10,20" gives ("10", "20"), "10" gives ("10",
        /// null), and "1,2,3" throws itgenacn061.
        /// </summary>
        internal (string? Start, string? End) SplitFilterValue(string value)
        {
            if (String.IsNullOrEmpty(value))
            {
                return (null, null);
            }

            string[] parts = value.Split(',');

            if (parts.Length > 2)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenacn061", $"Invalid filter format '{value}'.");
            }

            if (parts.Length == 2)
            {
                return (parts[0], parts[1]);
            }

            if (parts.Length == 1)
            {
                return (parts[0], null);
            }

            return (null, null);
        }

        public bool nextIsAmpersand;

        public StringBuilder fullServiceUrlStringBuilder;

        public bool containsQuestionMark;

        public GlobalState owner;

        public ExecutionOptions executionOptions;
    }
}
