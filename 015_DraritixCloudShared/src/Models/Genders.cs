/*
 * Turns a one-letter gender code into a display name, using a translation for each of the three
 * known codes and returning any other value unchanged.
 */
using Draritix.Basics;

using System.Diagnostics.CodeAnalysis;
using System.Text.Json.Serialization;

using Newtonsoft.Json;

namespace Draritix.Cloud.Shared.Models
{
    public static class Genders
    {
        public const string Male = "M";

        public const string Female = "F";

        public const string Unspecified = "U";

        /// <summary>
        /// A null gender matches no case label, so the default branch returns null, which is what
        /// this attribute declares.
        /// </summary>
        [return: NotNullIfNotNull(nameof(gender))]
        public static string GetGenderName(GlobalState owner, ExecutionOptions executionOptions, string gender)
        {
            switch (gender)
            {
                case Male:
                    return DefaultCloudTranslations.fenladex_cloud_male(owner, executionOptions);
                case Female:
                    return DefaultCloudTranslations.fenladex_cloud_female(owner, executionOptions);
                case Unspecified:
                    return DefaultCloudTranslations.fenladex_cloud_unspecified(owner, executionOptions);
                default:
                    // Unknown codes, for example "X", come back exactly as given rather than
                    // translated.
                    return gender;
            }
        }
    }
}
