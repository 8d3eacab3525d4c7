/*
 * Adapts the ANSI SQL provider base to MySQL by supplying its names, its client factory type and
 * assembly, "?" as the parameter placeholder, and a zero command timeout for connection settings.
 * The constructor checks the assembly's build status first, CanOpenConnection compares the
 * configured provider name, and GetDatabaseVersion reads the version through the base passthrough
 * scalar query.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

using Draritix.Data;
using Draritix.Configuration;

namespace Draritix.Data
{
    public class MySqlProvider : AnsiSqlProviderBase
    {
        public MySqlProvider()
        {
            BuildValidator.ValidateAssemblyBuildStatus(this.GetType().Assembly);
        }

        public override string Name
        {
            get { return Constants.DATA_PROVIDER_ALIAS; }
        }

        public override string SqlParameterFormat
        {
            get { return "?"; }
        }

        protected override Dictionary<string, string> ConnectionSettings
        {
            get
            {
                // A new dictionary is built on each read, so a caller that changes it does not
                // affect later reads.
                return new Dictionary<string, string>
                {
                    { "Command Timeout", "0" },
                };
            }
        }

        public override string VirtualIndexColumnName { get { return "LIMIT"; } }

        public override string ProviderName => Constants.DATA_PROVIDER_ALIAS;
        public override string ProviderFactoryTypeName => "MySql.Data.MySqlClient.MySqlClientFactory";
        public override string AssemblyFullNameWithVersionParameter => "Version=8.0.17.0";
        public override string AssemblyName => "MySql.Data.DLL";
        public override string ProviderTitle => "MySql";
        public override string ProviderDescription => "MySql";

        public override bool CanOpenConnection()
        {
            // Case is ignored under the current culture, so the configured name matches whatever
            // its casing.
            return string.Equals(Settings.ProviderName, ProviderName, StringComparison.CurrentCultureIgnoreCase);
        }

        protected override string GetDatabaseVersion()
        {
            object result;
            // The version is read from the lookup row whose upper-cased dataDictionary is
            // SERVER_VERSION.
            ActionResultStatus status = this.PassthroughSqlActionScalar("SELECT version from data_dictionary_source where upper(dataDictionary)='SERVER_VERSION'", null, out result);

            if (status == ActionResultStatus.Success)
            {
                return DataUtility.ConvertToString(result);
            }
            else
            {
                // Any status other than Success gives null, so callers must handle a missing
                // version.
                return null;
            }
        }
    }
}
