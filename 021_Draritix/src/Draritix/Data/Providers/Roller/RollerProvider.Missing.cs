using System;
using Draritix.Basics;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Roller
{
    /// <summary>
    /// What the Roller provider needs to be created and no file of its family holds, written from its callers (the provider
    /// registration, which creates it with the context of the call; RegisterForeignKeys, which nothing called), and what no
    /// file holds, declared absent: the Roller tables (their registration, models and reading), the foreign key lists nru
    /// and nrv, the service URL and the OAuth end point. The provider lists only what its base registers and reads the API
    /// URL from its settings.
    /// </summary>
    public partial class RollerProvider
    {
        /// <summary>
        /// The declared foreign keys (table, column, referenced table, referenced column), which no file holds: none.
        /// </summary>
        private static readonly (string, string, string, string)[] nru = Array.Empty<(string, string, string, string)>();

        /// <summary>
        /// The foreign keys that follow from the names of the columns, which no file holds: none.
        /// </summary>
        private static readonly (string, string, string, string)[] nrv = Array.Empty<(string, string, string, string)>();

        /// <summary>
        /// Constructor, as the provider registration creates each provider.
        /// </summary>
        public RollerProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            : base(owner, executionOptions, sqlExecutionStep)
        {
        }

        /// <summary>
        /// Sets the foreign keys between the registered tables once the base has registered them.
        /// </summary>
        protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
        {
            base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

            RegisterForeignKeys(owner, executionOptions, sqlExecutionStep, dataContainerMetadata);
        }

        /// <summary>
        /// The name under which KnownProviders lists the provider and the registration registers it.
        /// </summary>
        public override string Name => "Roller";

        /// <summary>
        /// No file places Roller in a discovery group: it stands in the group of the databases that belong to no other.
        /// </summary>
        public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupVariousDefaultId;

        public override string DiscoveryGroupName => "{res:fenladex_various}";

        public override int DiscoveryGroupSortingOrder => 7000;

        public override string DiscoveryGroupIconResourceName16 => "various_16.png";

        public override string DiscoveryGroupIconResourceName32 => "various_32.png";

        public override int DiscoveryDatabaseSortingOrder => 0;

        /// <summary>
        /// Roller speaks JSON, not OData.
        /// </summary>
        public override int? SupportedEdmVersion => null;

        /// <summary>
        /// No file licenses the Roller objects one by one: every object may be used, as GenericProvider holds by default.
        /// </summary>
        public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject) => true;

        /// <summary>
        /// No file holds the Roller OAuth end point (client, authorization and token URLs): none, which the OAuth base takes
        /// as no OAuth flow to follow.
        /// </summary>
        public override OAuthAuthEndpoint GetOAuthAuthenticationEndpoint(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string apiUrl, ConnectionStringAttributes connectionAttributes) => null;
    }
}

namespace Draritix.Data.Providers.Roller.Staff
{
    /// <summary>
    /// The staff methods of Roller (the type of RollerProvider's staff field); no file holds a member of it.
    /// </summary>
    public class Staff
    {
    }
}
