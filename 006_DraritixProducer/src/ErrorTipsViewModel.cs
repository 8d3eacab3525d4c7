/*
 * Holds one error tip (code, text, link and two question flags) as read-only bindable state; the
 * constructor traces creation, runs each flag through DataUtility.ConvertToBoolean and appends
 * tracking query parameters to the link. All properties are stored through the base
 * GetValue/SetValue, so a getter sees a newly set value even before a non-UI-thread update reaches
 * the UI.
 */
using System;

using Draritix.Basics;

using Draritix.Data;

namespace Draritix.Producer
{
    public class ErrorTipsViewModel :
        AsyncNotifyViewModel
    {
        public ErrorTipsViewModel(GlobalState owner, ExecutionOptions executionOptions, string errorCode, string text, string uri, bool isQuestion, bool hasAnswer)
          : base(owner, executionOptions)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Instantiate tip '{text}' with URL '{uri}'.", "itgenetl001");

            ErrorCode = errorCode;
            Text = text;
            IsQuestion = DataUtility.ConvertToBoolean(owner, executionOptions, isQuestion.ToString());
            HasAnswer = DataUtility.ConvertToBoolean(owner, executionOptions, hasAnswer.ToString());

            var applicationName = Application.GetApplicationName(owner, executionOptions, assembly: null);
            // Both values are URL-encoded so spaces or ampersands cannot break the query, e.g.
            // code "E 1" becomes "E+1".
            var suffix = $"?utm_source={System.Net.WebUtility.UrlEncode(applicationName)}&utm_campaign=tip&utm_medium=interactive&utm_term={System.Net.WebUtility.UrlEncode(errorCode)}";
            // A null uri concatenates as empty, leaving just the suffix.
            Uri = uri + suffix;
         }

        public string ErrorCode
        {
            // The fallback returns empty instead of null when nothing was stored.
            get => GetValue<string>()
                ?? string.Empty;
            private set => SetValue(value);
        }

        public string Text
        {
            get => GetValue<string>()
                ?? string.Empty;
            private set => SetValue(value);
        }

        public string Uri
        {
            get => GetValue<string>()
                ?? string.Empty;
            private set => SetValue(value);
        }

        public bool? IsQuestion
        {
            get => GetValue<bool?>();
            private set => SetValue(value);
        }

        public bool? HasAnswer
        {
            get => GetValue<bool?>();
            private set => SetValue(value);
        }

        /// <summary>
        /// Never null, since the Text getter falls back to empty.
        /// </summary>
        public override string ToString()
        {
            return Text;
        }
    }
}
