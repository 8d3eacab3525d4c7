/*
 * Supplies DB2-specific names, parameter format and connection check to the ANSI SQL provider
 * base, and reads the server version through a scalar passthrough query.
 */
namespace Draritix.Data
{
    using System;

    using Configuration;

    public class IbmDb2Provider : AnsiSqlProviderBase
    {
        public IbmDb2Provider()
        {
            BuildValidator.ValidateAssemblyBuildStatus(GetType().Assembly);
        }

        public override String Name { get => "ibmdb2"; }

        /// <summary>
        /// The placeholder is used as-is, with no prefix character added around the parameter name.
        /// </summary>
        public override String SqlParameterFormat { get => "{0}"; }

        public override String VirtualIndexColumnName { get => "NEXTVALUE FOR IVESQLINDEX"; }

        public override String ProviderName { get => "IBM.Data.DB2.iSeries"; }

        public override String ProviderFactoryTypeName { get => "IBM.Data.DB2.iSeries.iDB2Factory, IBM.Data.DB2.iSeries"; }

        public override String AssemblyFullNameWithVersionParameter { get => "Arguments=\"%1 -r IBM.Data.DB2.iSeries.dll -r IBM.Data.DB2.iSeries.dll -r System.Data.dll -r System.Transactions.dll\" TargetType=\"Library\" AddModules=\"Draritix.Data.Providers.IbmDb2.dll\""; }

        /// <summary>
        /// Reuses ProviderName, so changing that property also changes the assembly name.
        /// </summary>
        public override String AssemblyName { get => ProviderName; }

        public override String ProviderTitle { get => "IBM DB2 Provider"; }

        public override String ProviderDescription { get => "IBM DB2 Provider"; }

        public override bool CanOpenConnection()
        {
            // Contains is case-sensitive, so a configured name such as "db2" without uppercase
            // letters fails this check.
            return Settings.ProviderName.Contains("DB2");
        }

        protected override string GetDatabaseVersion()
        {
            object result;

            // sysibm.sysdummy1 is DB2's one-row table, so the select yields a single value.
            var status = PassthroughSqlActionScalar("select GETVARIABLE (\'SYSIBM.VERSION\') from sysibm.sysdummy1", null, out result);

            if (ActionResultStatus.Success == status)
            {
                return DataUtility.ConvertToString(result);
            }
            else
            {
                // A failed status gives null instead of an exception, so callers must allow a
                // missing version.
                return null;
            }
        }
    }
}
