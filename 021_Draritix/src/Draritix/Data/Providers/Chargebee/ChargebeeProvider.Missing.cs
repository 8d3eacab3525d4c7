using Draritix.Basics;

namespace Draritix.Data.Providers.Chargebee
{
    /// <summary>
    /// The members of the Chargebee provider that its files call and no file declares, written from those callers. No
    /// file registers its tables (the table and resource names of ChargebeeProvider.cs and ChargebeeProvider_FromHttp.cs
    /// name them, the reading of ChargebeeProvider.JsonReading.cs and the filters of ChargebeeProvider_FromHttp.cs serve them):
    /// that registration is absent, so the provider lists no tables.
    /// </summary>
    public partial class ChargebeeProvider
    {
        /// <summary>
        /// A filter value as the service reads it in a query string: its text in the invariant culture.
        /// </summary>
        private static string ToODataConstant(GlobalState owner, ExecutionOptions executionOptions, object value)
            => DataBasicUtility.ConvertToString(owner, executionOptions, value);

        /// <summary>
        /// The e-mail address of the user that the open holds.
        /// </summary>
        private string UserEmailAddress => UserInformation?.EmailAddress;

        /// <summary>
        /// The full name of the user that the open holds.
        /// </summary>
        private string UserFullName => UserInformation?.FullName;
    }
}

namespace Draritix.Data.Providers
{
    /// <summary>
    /// Message codes that the providers share, as their callers name them.
    /// </summary>
    internal static class DraritixProviderShared
    {
        /// <summary>
        /// The trace, after the open, of the objects of the current schema being checked against those the provider needs.
        /// </summary>
        internal const string MessageCodeTraceToVerifyTheObjectsInTheCurrentSchemaMatchTheRequiredObjects = "itgenprs001";
    }
}
