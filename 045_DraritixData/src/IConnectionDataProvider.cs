using System;

namespace Draritix.Data {
    /// <summary>
    /// An Unified Data Access provider to be hosted by the DraritixUnifiedDataProvider.
    /// </summary>
    public interface IConnectionDataProvider : IDataProvider {
        /// <summary>
        /// Used to open a connection to the data provider when it was not yet defined.
        /// Result will be processed when it was true. When false then execute ReInitializeConnection.
        /// </summary>
        Boolean Open(SerializableConnection connection, ConnectionSetting setting);

        /// <summary>
        /// Format of the parameter in the SQL statement.
        /// For example ':{0}' for OmniDataArchive, '@{0}'.
        /// </summary>
        String SqlParameterFormat {
            // A composite format string whose {0} takes the parameter name, so ':{0}' with "id"
            // gives ':id'.
            get;
        }
        /// <summary>
        /// Last executed SQL action set by the data provider.
        /// </summary>
        String LastActionSql {
            // Callers can only read this; the provider sets it after each SQL action it runs.
            get;
        }
        /// <summary>
        /// Data provider is only accessable remote to the user (e.g. ODBC/OLEDB drivers).
        /// </summary>
        Boolean IsRemote { get; }
    }
}
