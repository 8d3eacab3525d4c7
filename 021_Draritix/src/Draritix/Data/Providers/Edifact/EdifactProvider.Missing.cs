using System;
using System.Collections.Generic;
using System.Reflection;

using Draritix.Basics;

namespace Draritix.Data.Providers.Edifact
{
    /// <summary>
    /// What the EDIFACT provider needs to be created and no file of its family holds, written from its callers (the provider
    /// registration, which creates it with the context of the call; GetObjectDefinitionFields, which reads the columns of an
    /// EDI message class from the EdiFabric assembly), and what no file holds, declared absent. The EDI message tables come
    /// from the EdiFabric assembly at run time; that assembly is not served and no file loads it or registers a table (neither
    /// the message classes nor the unbdefaults pseudo table), so the provider lists no table.
    /// </summary>
    public partial class EdifactProvider
    {
        /// <summary>
        /// Constructor, as the provider registration creates each provider.
        /// </summary>
        public EdifactProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            : base(owner, executionOptions, sqlExecutionStep)
        {
        }

        /// <summary>
        /// No file places EDIFACT in a discovery group: it stands in the group of the databases that belong to no other.
        /// </summary>
        public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupVariousDefaultId;

        public override string DiscoveryGroupName => "{res:fenladex_various}";

        public override int DiscoveryGroupSortingOrder => 7000;

        public override string DiscoveryGroupIconResourceName16 => "various_16.png";

        public override string DiscoveryGroupIconResourceName32 => "various_32.png";

        public override int DiscoveryDatabaseSortingOrder => 0;

        /// <summary>
        /// The EdiFabric assembly, which holds the EDI message classes. It is not served and no file loads it (declared absent):
        /// a class is not found in it (itgenedi015).
        /// </summary>
        private static Assembly GetEdifabricAssembly(GlobalState owner, ExecutionOptions executionOptions)
        {
            return edifabricAssembly ?? throw new DraritixSystemException(owner, executionOptions, "itgenedi015", "Could not find the Edifabric assembly.");
        }

        /// <summary>
        /// The columns of an EDI message class. How the classes of the EdiFabric assembly map onto columns is in no file
        /// (declared absent); it is reached only with a class of that assembly, which GetEdifabricAssembly does not find.
        /// </summary>
        private List<DatabaseColumn> GetClassColumns(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, EdiObjectDefinition ediClass, Type classType, ref int columnId, string tableName, string path, string titlePath)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenedi015", "Could not find Edifabric class '" + ediClass.ClassName + "'.");
        }
    }
}
