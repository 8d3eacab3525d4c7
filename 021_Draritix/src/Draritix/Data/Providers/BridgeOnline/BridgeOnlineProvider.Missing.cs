using Draritix.Basics;

namespace Draritix.Data.Providers.BridgeOnline
{
    /// <summary>
    /// The members of the Bridge Online provider that its files call or its base holds abstract and that no file
    /// declares, written from those callers. No file registers its tables (the five tables of the Draritix schema whose
    /// columns GetObjectDefinitionFields gives) or hands their rows to the readers of BridgeOnlineProvider.SessionAndRequestRows.cs and
    /// .SystemLoad.cs: that registration is absent, so the provider lists no tables.
    /// </summary>
    public partial class BridgeOnlineProvider
    {
        /// <summary>
        /// The tables of the Draritix schema, in capitals without separators (as the data dictionary's *_UC names).
        /// </summary>
        private const string TABLE_ME_UC = "ME";
        private const string TABLE_DATABASES_UC = "DATABASES";
        private const string TABLE_REQUESTS_UC = "REQUESTS";
        private const string TABLE_SESSIONS_UC = "SESSIONS";
        private const string TABLE_SYSTEM_LOADS_UC = "SYSTEMLOADS";

        public BridgeOnlineProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            : base(owner, executionOptions, sqlExecutionStep)
        {
        }

        /// <summary>
        /// The name in KnownProviders.
        /// </summary>
        public override string Name => "DraritixBridgeOnline";

        public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupVariousDefaultId;

        public override string DiscoveryGroupName => "{res:fenladex_various}";

        public override int DiscoveryGroupSortingOrder => 9000;

        public override string DiscoveryGroupIconResourceName16 => "various_16.png";

        public override string DiscoveryGroupIconResourceName32 => "various_32.png";

        public override int DiscoveryDatabaseSortingOrder => 100;

        /// <summary>
        /// No file gives the licence answer of this service's objects: none counts as licensed (the fetch refuses them
        /// with the licence message).
        /// </summary>
        public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject) => false;

        /// <summary>
        /// No file holds a log-on to the monitoring interface: there is none.
        /// </summary>
        protected override bool Login(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Credentials credentials) => true;
    }
}

namespace Draritix.Data.Providers.BridgeOnline.Users
{
    /// <summary>
    /// The defaults of a user that its constructor sets, as Models/User.cs sets them.
    /// </summary>
    public partial class UserModel
    {
        private const string genderMale = Genders.Male;

        private static readonly string defaultLanguageCode = KnownLanguages.DefaultLanguageCode;
    }
}
