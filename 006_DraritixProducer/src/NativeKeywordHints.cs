/*
 * Maps a native connection-string keyword to a translated description text, choosing a keyword
 * table by provider name. Find normalizes the keyword with Normalize, then picks one of four
 * provider tables through a case-insensitive match on the provider name. It falls back to a shared
 * table when the provider is unknown or its table lacks the key. Each table entry holds a delegate
 * rather than a string, so the text is read from the Translations of the current DataContext only
 * when a lookup hits, not when the static tables are built.
 */
using System;
using System.Collections.Generic;
using System.Text;

using Draritix.Producer.Data;
using DataContext = Draritix.Producer.Data.DataContext;
using Translations = Draritix.Producer.Data.Translations;

namespace Draritix.Producer
{
    /// <summary>
    /// Static hand-maintained per-dialect native database glossary lookups for DDE tooltips.
    /// </summary>
    /// <remarks>
    /// <para>
    /// Used as a secondary source for native database keyword tooltips when the IProvider's
    /// <c>GetCapabilitiesDictionary(GetCapabilitiesDictionaryKind.KeywordDescription)</c> returns
    /// terse one-line descriptions (or no dictionary at all).
    /// </para>
    ///
    /// <para>
    /// Dictionaries are keyed by lowercased alphanumeric-only keyword text.
    /// </para>
    ///
    /// <para>
    /// Population is derived from published vendor documentation:
    /// </para>
    /// <list type="bullet">
    /// <item>Oracle .NET Data Provider (OracleManaged):
    /// Data Source and Providers for .NET Developer's Guide 23ai
    /// (https://docs.oracle.com/en/database/oracle/oracle-database/23/odpnt/featConnecting.html).</item>
    /// <item>SQL Server (SqlServer): Microsoft.Data.SqlClient SqlConnectionStringBuilder
    /// (https://learn.microsoft.com/en-us/dotnet/api/microsoft.data.sqlclient.sqlconnectionstringbuilder).</item>
    /// <item>IBM DB2 for LUW / .NET (IbmDb2Udb): IBM Data Server Provider for .NET
    /// (https://www.ibm.com/docs/en/db2/11.1.0?topic=net-keywords-that-can-be-used-in-connection-strings).</item>
    /// <item>Microsoft ODBC: ODBC Programmer's Reference SQLDriverConnect.
    /// (https://learn.microsoft.com/en-us/sql/odbc/reference/syntax/sqldriverconnect-function).</item>
    /// </list>
    ///
    /// <para>
    /// Keywords common to many providers (for example, BrowsableConnectionString)
    /// are kept in a shared fallback dictionary.
    /// </para>
    /// </remarks>
    public static class NativeKeywordHints
    {
        /// <summary>
        /// Resolved again on every access, so each table delegate reads from whatever
        /// DataContext.Current is at lookup time. The static dictionaries capture no Translations
        /// instance of their own, and building them at type initialization touches no DataContext.
        /// </summary>
        private static Producer.Data.Translations Translations
        {
            get { return DataContext.Current.Translations; }
        }

        /// <summary>
        /// Look up the hand-maintained description for a native database keyword.
        /// </summary>
        /// <remarks>
        /// The provided keyword is lowercased and stripped of non-alphanumeric characters
        /// before lookup; matching is a key lookup (O(1)) against the provider's dictionary
        /// or the shared fallback dictionary.
        /// </remarks>
        /// <returns>The translated description, or <c>null</c> if no hint is known.</returns>
        public static string Find(string providerName, string keyword)
        {
            // Null and empty keywords return null without touching the tables or Translations. A
            // keyword made only of separators, such as " - ", passes this check but normalizes to
            // an empty string, which matches no key, so it also ends with null.
            if (keyword == null || keyword.Length == 0)
            {
                return null;
            }

            // Normalizing brings the caller's spelling to the table key form: "User ID", "user_id"
            // and "USERID" all become "userid", so one entry covers spacing, underscore and case
            // variants of the same keyword.
            var normalized = Normalize(keyword);

            // Stays null when providerName is null or matches none of the four names; in that case
            // only SharedFallback is searched. The comparisons ignore case, so "sqlserver" selects
            // the same table as "SqlServer".
            Dictionary<string, Func<string>> dictionary = null;
            if (string.Equals(providerName, "OracleManaged", StringComparison.OrdinalIgnoreCase))
            {
                dictionary = OracleOdp;
            }
            else if (string.Equals(providerName, "SqlServer", StringComparison.OrdinalIgnoreCase))
            {
                dictionary = SqlServerClient;
            }
            else if (string.Equals(providerName, "IbmDb2Udb", StringComparison.OrdinalIgnoreCase))
            {
                dictionary = Db2Ibm;
            }
            else if (string.Equals(providerName, "Odbc", StringComparison.OrdinalIgnoreCase))
            {
                dictionary = OdbcGeneric;
            }

            // The provider table wins over the shared one. Example: Find("SqlServer", "Data
            // Source") normalizes to "datasource", finds the SqlServer entry and returns its text;
            // the same keyword under "OracleManaged" returns a different text, because each table
            // binds the key to its own Translations member. The delegate runs only here, so
            // Translations is read once per successful lookup.
            if (dictionary != null && dictionary.TryGetValue(normalized, out var provider))
            {
                return provider();
            }

            // Reached when the provider table is absent or lacks the key. Example: Find("Odbc",
            // "Browsable Connection String") misses OdbcGeneric and returns the shared
            // description. A keyword found nowhere returns null, so callers must keep their own
            // text for that case.
            return SharedFallback.TryGetValue(normalized, out var shared) ? shared() : null;
        }

        /// <summary>
        /// Keeps letters and digits only, lowercased with the invariant culture so the result does
        /// not depend on the current culture. Example: "Max Pool-Size" gives "maxpoolsize". The
        /// argument must not be null, since keyword.Length is read first; Find checks for that
        /// before calling.
        /// </summary>
        internal static string Normalize(string keyword)
        {
            var sb = new StringBuilder(keyword.Length);
            foreach (var c in keyword)
            {
                // Digits are kept, so a keyword such as "DB2DumpSqlCodes" keeps its "2" and
                // matches "db2dumpsqlcodes". char.IsLetterOrDigit also accepts non-ASCII letters;
                // they survive and simply match no key.
                if (char.IsLetterOrDigit(c))
                {
                    sb.Append(char.ToLowerInvariant(c));
                }
            }

            return sb.ToString();
        }

        /// <summary>
        /// Every table uses ordinal comparison, so its keys must already be in Normalize form:
        /// lowercase letters and digits, with no spaces or punctuation. A key written with a
        /// capital letter or a separator could never be matched. Keys may differ from the suffix of
        /// the Translations member they point to; "incrementpoolsize" reads the member ending in
        /// incrpoolsize, so search by key and by member name separately when editing.
        /// </summary>
        private static readonly Dictionary<string, Func<string>> OracleOdp =
    new Dictionary<string, Func<string>>(StringComparer.Ordinal)
    {
        ["proxyuser"] = () => Translations.fenladex_dde_kw_oracle_proxyuser,
        ["proxypassword"] = () => Translations.fenladex_dde_kw_oracle_proxypassword,
        ["dbaprivilege"] = () => Translations.fenladex_dde_kw_oracle_dbaprivilege,
        ["userid"] = () => Translations.fenladex_dde_kw_oracle_userid,
        ["datasource"] = () => Translations.fenladex_dde_kw_oracle_datasource,
        ["password"] = () => Translations.fenladex_dde_kw_oracle_password,
        ["maxpoolsize"] = () => Translations.fenladex_dde_kw_oracle_maxpoolsize,
        ["minpoolsize"] = () => Translations.fenladex_dde_kw_oracle_minpoolsize,
        ["incrementpoolsize"] = () => Translations.fenladex_dde_kw_oracle_incrpoolsize,
        ["decrementpoolsize"] = () => Translations.fenladex_dde_kw_oracle_decrpoolsize,
        ["connectionlifetime"] = () => Translations.fenladex_dde_kw_oracle_connectionlifetime,
        ["statementcachesize"] = () => Translations.fenladex_dde_kw_oracle_statementcachesize,
        ["selftuning"] = () => Translations.fenladex_dde_kw_oracle_selftuning,
        ["connectiontimeout"] = () => Translations.fenladex_dde_kw_oracle_connectiontimeout,
        ["persistsecurityinfo"] = () => Translations.fenladex_dde_kw_oracle_persistsecurityinfo,
        ["enlist"] = () => Translations.fenladex_dde_kw_oracle_enlist,
        ["metadatapooling"] = () => Translations.fenladex_dde_kw_oracle_metadatapooling,
        ["pooling"] = () => Translations.fenladex_dde_kw_oracle_pooling,
        ["applicationcontinuity"] = () => Translations.fenladex_dde_kw_oracle_applicationcontinuity,
        ["validateconnection"] = () => Translations.fenladex_dde_kw_oracle_validateconnection,
        ["statementcachepurge"] = () => Translations.fenladex_dde_kw_oracle_statementcachepurge,
        ["haevents"] = () => Translations.fenladex_dde_kw_oracle_haevents,
        ["loadbalancing"] = () => Translations.fenladex_dde_kw_oracle_loadbalancing,
        ["contextconnection"] = () => Translations.fenladex_dde_kw_oracle_contextconnection,
        ["promotabletransaction"] = () => Translations.fenladex_dde_kw_oracle_promotabletransaction,
        ["tnsadmin"] = () => Translations.fenladex_dde_kw_oracle_tnsadmin,
        ["walletlocation"] = () => Translations.fenladex_dde_kw_oracle_walletlocation,
        ["walletpassword"] = () => Translations.fenladex_dde_kw_oracle_walletpassword,
        ["tokenauthentication"] = () => Translations.fenladex_dde_kw_oracle_tokenauthentication,
        ["tokenlocation"] = () => Translations.fenladex_dde_kw_oracle_tokenlocation
    };

        /// <summary>
        /// Shares several keys with the other tables, such as "datasource", "password" and
        /// "pooling". Each table maps them to its own Translations member, so editing one
        /// provider's entry leaves the others unchanged. Adding a key here that also exists in
        /// SharedFallback hides the shared text for "SqlServer" only.
        /// </summary>
        private static readonly Dictionary<string, Func<string>> SqlServerClient =
    new Dictionary<string, Func<string>>(StringComparer.Ordinal)
    {
        ["applicationintent"] = () => Translations.fenladex_dde_kw_sqlserver_applicationintent,
        ["applicationname"] = () => Translations.fenladex_dde_kw_sqlserver_applicationname,
        ["attachdbfilename"] = () => Translations.fenladex_dde_kw_sqlserver_attachdbfilename,
        ["attestationprotocol"] = () => Translations.fenladex_dde_kw_sqlserver_attestationprotocol,
        ["authentication"] = () => Translations.fenladex_dde_kw_sqlserver_authentication,
        ["columnencryptionsetting"] = () => Translations.fenladex_dde_kw_sqlserver_columnencryptionsetting,
        ["commandtimeout"] = () => Translations.fenladex_dde_kw_sqlserver_commandtimeout,
        ["connectretrycount"] = () => Translations.fenladex_dde_kw_sqlserver_connectretrycount,
        ["connectretryinterval"] = () => Translations.fenladex_dde_kw_sqlserver_connectretryinterval,
        ["connecttimeout"] = () => Translations.fenladex_dde_kw_sqlserver_connecttimeout,
        ["currentlanguage"] = () => Translations.fenladex_dde_kw_sqlserver_currentlanguage,
        ["datasource"] = () => Translations.fenladex_dde_kw_sqlserver_datasource,
        ["enclaveattestationurl"] = () => Translations.fenladex_dde_kw_sqlserver_enclaveattestationurl,
        ["encrypt"] = () => Translations.fenladex_dde_kw_sqlserver_encrypt,
        ["enlist"] = () => Translations.fenladex_dde_kw_sqlserver_enlist,
        ["failoverpartner"] = () => Translations.fenladex_dde_kw_sqlserver_failoverpartner,
        ["failoverpartnerspn"] = () => Translations.fenladex_dde_kw_sqlserver_failoverpartnerspn,
        ["hostnameincertificate"] = () => Translations.fenladex_dde_kw_sqlserver_hostnameincertificate,
        ["initialcatalog"] = () => Translations.fenladex_dde_kw_sqlserver_initialcatalog,
        ["integratedsecurity"] = () => Translations.fenladex_dde_kw_sqlserver_integratedsecurity,
        ["ipaddresspreference"] = () => Translations.fenladex_dde_kw_sqlserver_ipaddresspreference,
        ["loadbalancetimeout"] = () => Translations.fenladex_dde_kw_sqlserver_loadbalancetimeout,
        ["maxpoolsize"] = () => Translations.fenladex_dde_kw_sqlserver_maxpoolsize,
        ["minpoolsize"] = () => Translations.fenladex_dde_kw_sqlserver_minpoolsize,
        ["multipleactiveresultsets"] = () => Translations.fenladex_dde_kw_sqlserver_multipleactiveresultsets,
        ["multisubnetfailover"] = () => Translations.fenladex_dde_kw_sqlserver_multisubnetfailover,
        ["packetsize"] = () => Translations.fenladex_dde_kw_sqlserver_packetsize,
        ["password"] = () => Translations.fenladex_dde_kw_sqlserver_password,
        ["persistsecurityinfo"] = () => Translations.fenladex_dde_kw_sqlserver_persistsecurityinfo,
        ["poolblockingperiod"] = () => Translations.fenladex_dde_kw_sqlserver_poolblockingperiod,
        ["pooling"] = () => Translations.fenladex_dde_kw_sqlserver_pooling,
        ["replication"] = () => Translations.fenladex_dde_kw_sqlserver_replication,
        ["servercertificate"] = () => Translations.fenladex_dde_kw_sqlserver_servercertificate,
        ["serverspn"] = () => Translations.fenladex_dde_kw_sqlserver_serverspn,
        ["transactionbinding"] = () => Translations.fenladex_dde_kw_sqlserver_transactionbinding,
        ["trustservercertificate"] = () => Translations.fenladex_dde_kw_sqlserver_trustservercertificate,
        ["typesystemversion"] = () => Translations.fenladex_dde_kw_sqlserver_typesystemversion,
        ["userid"] = () => Translations.fenladex_dde_kw_sqlserver_userid,
        ["userinstance"] = () => Translations.fenladex_dde_kw_sqlserver_userinstance,
        ["workstationid"] = () => Translations.fenladex_dde_kw_sqlserver_workstationid
    };

        /// <summary>
        /// Entries are added through the indexer, so a key listed twice in one initializer does not
        /// throw; the later entry silently replaces the earlier one. Keep keys unique when
        /// extending this table. Matching is exact, never by prefix, so "db2dumpsqlcodes" and
        /// "db2dumpsqlcodesinterval" are independent entries.
        /// </summary>
        private static readonly Dictionary<string, Func<string>> Db2Ibm =
    new Dictionary<string, Func<string>>(StringComparer.Ordinal)
    {
        ["authentication"] = () => Translations.fenladex_dde_kw_db2_authentication,
        ["clientaccountingstring"] = () => Translations.fenladex_dde_kw_db2_clientaccountingstring,
        ["clientapplicationname"] = () => Translations.fenladex_dde_kw_db2_clientapplicationname,
        ["clientuserid"] = () => Translations.fenladex_dde_kw_db2_clientuserid,
        ["clientworkstationname"] = () => Translations.fenladex_dde_kw_db2_clientworkstationname,
        ["clientcorrelationtoken"] = () => Translations.fenladex_dde_kw_db2_clientcorrelationtoken,
        ["clientencalg"] = () => Translations.fenladex_dde_kw_db2_clientencalg,
        ["clischema"] = () => Translations.fenladex_dde_kw_db2_clischema,
        ["codepage"] = () => Translations.fenladex_dde_kw_db2_codepage,
        ["concurrentaccessresolution"] = () => Translations.fenladex_dde_kw_db2_concurrentaccessresolution,
        ["connecttimeout"] = () => Translations.fenladex_dde_kw_db2_connecttimeout,
        ["connectnodenumber"] = () => Translations.fenladex_dde_kw_db2_connectnodenumber,
        ["connectionlifetime"] = () => Translations.fenladex_dde_kw_db2_connectionlifetime,
        ["connectionreset"] = () => Translations.fenladex_dde_kw_db2_connectionreset,
        ["currentfunctionpath"] = () => Translations.fenladex_dde_kw_db2_currentfunctionpath,
        ["currentpackageset"] = () => Translations.fenladex_dde_kw_db2_currentpackageset,
        ["currentschema"] = () => Translations.fenladex_dde_kw_db2_currentschema,
        ["currentsqlid"] = () => Translations.fenladex_dde_kw_db2_currentsqlid,
        ["database"] = () => Translations.fenladex_dde_kw_db2_database,
        ["db2dumpsqlcodes"] = () => Translations.fenladex_dde_kw_db2_db2dumpsqlcodes,
        ["db2dumpsqlcodesinterval"] = () => Translations.fenladex_dde_kw_db2_db2dumpsqlcodesinterval,
        ["delimident"] = () => Translations.fenladex_dde_kw_db2_delimident,
        ["enlist"] = () => Translations.fenladex_dde_kw_db2_enlist,
        ["ensuredefaultdfrm"] = () => Translations.fenladex_dde_kw_db2_ensuredefaultdfrm,
        ["fetchbuffersize"] = () => Translations.fenladex_dde_kw_db2_fetchbuffersize,
        ["fithighprecisiontype"] = () => Translations.fenladex_dde_kw_db2_fithighprecisiontype,
        ["hostvarparameters"] = () => Translations.fenladex_dde_kw_db2_hostvarparameters,
        ["interrupt"] = () => Translations.fenladex_dde_kw_db2_interrupt,
        ["isolationlevel"] = () => Translations.fenladex_dde_kw_db2_isolationlevel,
        ["librarylist"] = () => Translations.fenladex_dde_kw_db2_librarylist,
        ["mapdate"] = () => Translations.fenladex_dde_kw_db2_mapdate,
        ["maptime"] = () => Translations.fenladex_dde_kw_db2_maptime,
        ["maptimestamp"] = () => Translations.fenladex_dde_kw_db2_maptimestamp,
        ["maxpoolsize"] = () => Translations.fenladex_dde_kw_db2_maxpoolsize,
        ["minpoolsize"] = () => Translations.fenladex_dde_kw_db2_minpoolsize,
        ["newpwd"] = () => Translations.fenladex_dde_kw_db2_newpwd,
        ["password"] = () => Translations.fenladex_dde_kw_db2_password,
        ["persistsecurityinfo"] = () => Translations.fenladex_dde_kw_db2_persistsecurityinfo,
        ["pooling"] = () => Translations.fenladex_dde_kw_db2_pooling,
        ["programid"] = () => Translations.fenladex_dde_kw_db2_programid,
        ["programname"] = () => Translations.fenladex_dde_kw_db2_programname,
        ["querytimeout"] = () => Translations.fenladex_dde_kw_db2_querytimeout,
        ["schemalist"] = () => Translations.fenladex_dde_kw_db2_schemalist,
        ["security"] = () => Translations.fenladex_dde_kw_db2_security,
        ["server"] = () => Translations.fenladex_dde_kw_db2_server,
        ["sslclientkeystash"] = () => Translations.fenladex_dde_kw_db2_sslclientkeystash,
        ["sslclientkeystoredb"] = () => Translations.fenladex_dde_kw_db2_sslclientkeystoredb,
        ["sslclientkeystoredbpassword"] = () => Translations.fenladex_dde_kw_db2_sslclientkeystoredbpassword,
        ["sslclientlabel"] = () => Translations.fenladex_dde_kw_db2_sslclientlabel,
        ["sslservercertificate"] = () => Translations.fenladex_dde_kw_db2_sslservercertificate,
        ["statementconcentrator"] = () => Translations.fenladex_dde_kw_db2_statementconcentrator,
        ["targetprincipal"] = () => Translations.fenladex_dde_kw_db2_targetprincipal,
        ["tlsversion"] = () => Translations.fenladex_dde_kw_db2_tlsversion,
        ["trustedcontextsystemuserid"] = () => Translations.fenladex_dde_kw_db2_trustedcontextsystemuserid,
        ["trustedcontextsystempassword"] = () => Translations.fenladex_dde_kw_db2_trustedcontextsystempassword,
        ["trustedcontextuserregistryname"] = () => Translations.fenladex_dde_kw_db2_trustedcontextuserregistryname,
        ["userid"] = () => Translations.fenladex_dde_kw_db2_userid
    };

        /// <summary>
        /// Holds only the two keywords "driver" and "dsn". Any other keyword looked up under "Odbc"
        /// goes on to SharedFallback and otherwise yields null.
        /// </summary>
        private static readonly Dictionary<string, Func<string>> OdbcGeneric =
    new Dictionary<string, Func<string>>(StringComparer.Ordinal)
    {
        ["driver"] = () => Translations.fenladex_dde_kw_odbc_driver,
        ["dsn"] = () => Translations.fenladex_dde_kw_odbc_dsn
    };

        /// <summary>
        /// Consulted for every provider name, including null and unknown ones, but only after the
        /// provider table misses. A key placed here gives text wherever no provider table defines
        /// that key. A key placed in a provider table overrides this entry for that provider alone.
        /// </summary>
        private static readonly Dictionary<string, Func<string>> SharedFallback =
    new Dictionary<string, Func<string>>(StringComparer.Ordinal)
    {
        ["browsableconnectionstring"] = () => Translations.fenladex_dde_kw_browsableconnectionstring
    };
    }
}
