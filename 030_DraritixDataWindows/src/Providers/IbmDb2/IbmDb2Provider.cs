using System;
using System.Data.Common;
using System.Linq;
using System.Net;

using Draritix.Basics;
using Draritix.Data;

using Microsoft.Win32;
using System.Reflection;
using System.Text;
using System.Data;

using Draritix.Data.Binding.Query;

namespace Draritix.Data.Windows.Providers.IbmDb2
{
  /// <summary>
  /// Enables access to IBM DB2 via Draritix SQL
  /// </summary>
  public class IbmDb2Provider : AnsiSqlProviderBaseAutoResolve
  {
    /// <summary>
    /// CTor.
    /// </summary>
    public IbmDb2Provider(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
      : base(owner, executionOptions)
    {
    }

    #region Discovery

    /// <summary>
    /// Gets the id of discovery group of this provider.
    /// </summary>
    public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupDb2DefaultId;

    /// <summary>
    /// Gets the name of the discovery group of this provider.
    /// </summary>
    public override string DiscoveryGroupName => "DB2"; 

    /// <summary>
    /// Gets the sorting order for the discovery group with respect to other groups.
    /// </summary>
    public override int DiscoveryGroupSortingOrder => 9600;

    /// <summary>
    /// Gets the 16x16 sized icon for the discovery group of this provider. 
    /// </summary>
    public override string DiscoveryGroupIconResourceName16 => "oracle-16.png";

    /// <summary>
    /// Gets the 32x32 sized icon for the discovery group of this provider. 
    /// </summary>
    public override string DiscoveryGroupIconResourceName32 => "oracle-32.png";

    /// <summary>
    /// Gets the sorting order for an entry in this discovery group with respect to other entries. 
    /// </summary>
    public override int DiscoveryDatabaseSortingOrder => 2000;

    #endregion

    #region Properties

    /// <summary>
    /// This name is the same string as ProviderInvariantName and AssemblyName.
    /// </summary>
    public override string Name
    {
      get
      {
        return "DB2-LUW";
      }
    }

    /// <summary>
    /// Gets the 'friendly' name of this provider.
    /// </summary>
    public override string DisplayName => "DB2 (LUW) through Community";

    /// <summary>
    /// Gets the short label for this provider. 
    /// </summary>
    public override string ShortName => "IBMDB2";

    /// <summary>
    /// Gets the 'friendly' abbreviation of this provider.
    /// </summary>
    public override string Abbreviation => "IBMDB2";

    /// <summary>
    /// Gets the description of this provider.
    /// </summary>
    public override string Description => "Enables access to Oracle through ODBC";

    /// <summary>
    /// Gets the technical documentation of this provider.
    /// </summary>
    public override string Documentation => string.Empty;

    /// <summary>
    /// Gets the URL pointing to the technical documentation of this provider.
    /// </summary>
    public override string TechnicalDocumentationURL => string.Empty;

    /// <summary>
    /// Gets the default login name to access data through this provider.
    /// </summary>
    public override string DefaultUserLogonCode => string.Empty;

    /// <summary>
    /// Gets the default password to access data through this provider.
    /// </summary>
    public override string DefaultPassword => string.Empty;

    /// <summary>
    /// Gets the mode of the login name being required for this provider.
    /// </summary>
    public override Editability UserLogonCodeMode => Editability.Optional;

    /// <summary>
    /// Gets the mode of the password being required for this provider.
    /// </summary>
    public override Editability PasswordMode => Editability.Optional;

    /// <summary>
    /// Gets the identification of a default connection for this provider.
    /// </summary>
    public override Guid DefaultConnectionId => new Guid("AD63CBC8-B413-4A5F-BD16-E44E78EFED5D");

    /// <summary>
    /// Gets the label to be used for the user/login code when providing the connection name.
    /// </summary>
    public override string UserLogOnCodeLabel => string.Empty;

    /// <summary>
    /// Gets the label to be used for the password when providing the connection name.
    /// </summary>
    public override string PasswordLabel => string.Empty;

    /// <summary>
    /// Gets the hint to be used for the password when providing the connection name.
    /// </summary>
    public override string PasswordHint => string.Empty;

    /// <summary>
    /// Gets the 16x16 sized icon for this provider. 
    /// </summary>
    public override string IconResourceName16 => "oracle-16.png";

    /// <summary>
    /// Gets the 32x32 sized icon for this provider. 
    /// </summary>
    public override string IconResourceName32 => "oracle-32.png";

    /// <summary>
    /// Gets the hint to be used for the login when providing the connection name.
    /// </summary>
    public override string UserLogonCodeHint => string.Empty;

    /// <summary>
    /// Gets documentation URL for connecting with this provider.
    /// </summary>
    public override string DocumentationURL => string.Empty;

    /// <summary>
    /// Gets URL for downloading 3rd party implementations enabling this provider.
    /// </summary>
    public override string DownloadImplementationURL => "https://www.draritix.com/en/products/sql-on-windows/12.0/connection/oracle";

    /// <summary>
    /// Gets the allowed list of keys in the connection string to be used for login code.
    /// </summary>
    protected override string[] AllowedUserLogonCodeConnectionStringAttributes => new[] {
      "USR",
      "UID",
    };

    /// <summary>
    /// Gets the allowed list of keys in the connection string to be used for password.
    /// </summary>
    protected override string[] AllowedPasswordConnectionStringAttributes => new[] { "PWD", "Password" };

    /// <summary>
    /// Gets the maximum size in bytes of an index entry with respect to column sizes.
    /// </summary>
    protected override int IndexEntryMaxBytes => 1000;

    /// <summary>
    /// Gets the prefix for a SQL provider parameter.
    /// </summary>
    public override string SqlPrefixParameter
    {
      get
      {
  	    // Parameters are positional "?" markers, so they are bound by order and not by name.
  	    return "?";
      }
    }

    /// <summary>
    /// Gets the wildcard character used in comparison for table names.
    /// </summary>
    public override char SqlLikeWildcardCharacter
    {
      get
      {
        return '%';
      }
    }

    /// <summary>
    /// Gets the name of the virtual index column (if any).
    /// </summary>
    public override string VirtualIndexColumnName
    {
      get
      {
        return "ORA_ROWSCN";
      }
    }
    
    /// <summary>
    /// Gets if the use of this provider is allowed in a production environment.
    /// </summary>
    public override bool IsProductionUseAllowed => true;

    /// <summary>
    /// Gets if this provider enabled access to a public source through Draritix PSI.
    /// </summary>
    public override bool IsPublicDataSource => false;

    /// <summary>
    /// Gets if the provider is in the community edition.
    /// </summary>
    public override bool IsCommunityEdition => false;

    /// <summary>
    /// Gets if multiple joins in the same query are limited by server resources.
    /// </summary>
    public override bool IsInfluencerMaximumNumberOfJoins => true;

    #endregion

    #region Naming

    /// <summary>
    /// Gets the invariant name of the provider.
    /// </summary>
    public override string ProviderInvariantName
    {
      get
      {
        return "DB2-LUW";
      }
    }

    /// <summary>
    /// Gets the type name of the provider factory in the .Net framework.
    /// </summary>
    public override string ProviderFactoryTypeName
    {
      get
      {
        return "IBM.Data.DB2.MobileBridge.iSeriesConnection";
      }
    }

    /// <summary>
    /// Gets the full assembly name of this provider.
    /// </summary>
    public override string AssemblyFullName
    {
      get
      {
        return "IBM.Data.ODBC, Version=1.0.3300.0, Culture=neutral, PublicKeyToken=7c307b91aa13d208";
      }
    }

    /// <summary>
    /// Gets the assembly name of this provider.
    /// </summary>
    public override string AssemblyName
    {
      get
      {
        return "DB2-LUW";
      }
    }

    /// <summary>
    /// Gets the 'friendly' name of this provider.
    /// </summary>
    public override string ProviderFriendlyName
    {
      get
      {
        return "Native DB2/400 provider (BETA)";
      }
    }

    /// <summary>
    /// Gets a description of the provider.
    /// </summary>
    public override string ProviderDescription
    {
      get
      {
        return "Native DB2/400 provider (BETA)";
      }
    }

    #endregion

    #region Partitions

    /// <summary>
    /// Gets if this provider supports partitioning.
    /// </summary>
    public override bool SupportsPartitions => false;

    /// <summary>
    /// Gets if this provider supports no selected partitions being allowed as a virtual column in a query.
    /// </summary>
    public override bool SupportsNoSelectedPartitions => false;

    /// <summary>
    /// Gets if this provider supports multiple partitions can be selected as a virtual column in a query.
    /// </summary>
    public override bool SupportsMultipleSelectedPartitions => false;

    /// <summary>
    /// Gets partition information for this provider.
    /// </summary>
    /// <returns></returns>
    protected override (ActionResultStatus, PartitionInfo) GetPartitionsUncached(GlobalState owner, ExecutionOptions executionOptions, bool failWhenPartitionListNotAvailable) => (ActionResultStatus.Success, new PartitionInfo(owner, executionOptions, Manager, this, null));

    /// <summary>
    /// The null check runs before anything else, so a missing connection throws with code 2E06F342.
    /// A valid connection always yields an empty partition name, which matches SupportsPartitions
    /// being false.
    /// </summary>
    protected override string GetCurrentPartition(GlobalState owner, ExecutionOptions executionOptions, IConnection connection)
    {
      if (connection == null)
      {
        throw new DraritixSystemException(owner, executionOptions, "Connection must be provided", "2E06F342", null, null, null, null, false, null);
      }

      return String.Empty;
    }

    /// <summary>
    /// Gets the user information for this provider.
    /// </summary>
    /// <param name="owner">Governing global state container.</param>
    /// <param name="executionOptions">Where applicable, the options to provide during execution.</param>
    /// <param name="connection">Connection to use to retrieve from the database.</param>
    /// <returns>Current database user.</returns>
    protected override UserInformation GetClientInfo(GlobalState owner, ExecutionOptions executionOptions, Connection connection)
    {
      // Determine client address.
      //
      if (connection != null && connection.DatabaseConnection.State == ConnectionState.Open)

      {
          // Any failure in the query is only traced and then swallowed, so an error never stops
          // the connection from being described. The session fields then keep whatever values they
          // held before.
          try
          {
              using (var command =
                  CreateCommand(owner,
                                executionOptions,
                                connection,
                                executionOptions?.TimeoutSec))
              {
                  // SUBSTR from position 11 keeps SERVICE_LEVEL from its eleventh character
                  // onward, and that tail is passed on as the database version.
                  command.CommandText =
@"select client_ipaddr
     , client_userid
     , SUBSTR(SERVICE_LEVEL, 11)
  from sysibmadm.env_inst_info";

                  DraritixTrace.WriteLine(owner, executionOptions, $"Statement: {command.CommandText}");

                  using (var reader = command.ExecuteReader())
                  {
                      // Only the first row is read. With no row, the else branch resets every
                      // session field to empty so values from an earlier call are not kept.
                      if (reader.Read())
                      {
                          // A value that does not parse leaves clientIpAddress null, so the
                          // ternary on the next line falls back to IPAddress.None instead of
                          // throwing.
                          IPAddress.TryParse(reader.GetString(0), out IPAddress clientIpAddress);

                          base.ClientIpAddress = clientIpAddress != null ? clientIpAddress.MapToIPv6() : IPAddress.None;

                          base.DbSessionUser = reader.GetString(1);

                          // The version comes from the same query, so when this runs it is set in
                          // one round trip together with the address and user.
                          SetDatabaseVersion(owner, executionOptions, reader.GetString(2));
                          // These tiers and the pool description are always empty for this
                          // provider, whether or not a row is found.
                          DatabaseServiceTier = string.Empty;
                          DatabasePricingTier = string.Empty;
                          DatabasePoolDescription = string.Empty;
                      }
                      else
                      {
                          base.ClientIpAddress = IPAddress.None;
                          base.DbSessionUser = string.Empty;
                          SetDatabaseVersion(owner, executionOptions, string.Empty);
                          DatabaseServiceTier = string.Empty;
                          DatabasePricingTier = string.Empty;
                          DatabasePoolDescription = string.Empty;
                      }
                  }
              }
          }
          catch (Exception)
          {
              // The exception itself is not written to the trace, only this fixed message.
              DraritixTrace.WriteLine(owner, executionOptions, "Error obtaining the client IP.");
          }
      }

      // When the query failed, was skipped or returned an empty user, the logon code from the
      // connection settings is used instead. userId can still end up empty if both are empty.
      var userId = DbSessionUser;

      if(string.IsNullOrEmpty(userId))
      {
        userId = UserLogOnCode;
      }

      // The user name is always reported without the first value, which is passed as null.
      return new UserInformation(owner, executionOptions, null, userId, GetUserLanguage(owner, executionOptions, connection));
    }

    /// <summary>
    /// Gets the language of the user for this provider.
    /// </summary>
    /// <param name="owner">Governing global state container.</param>
    /// <param name="executionOptions">Where applicable, the options to provide during execution.</param>
    /// <param name="connection">Connection to use to retrieve.</param>
    /// <returns>Current database user.</returns>
    protected override string GetUserLanguage(GlobalState owner, ExecutionOptions executionOptions, Connection connection)
    {
      // The language is fixed and no query is made, so the connection argument is not used.
      return "eng";
    }

    /// <summary>
    /// Gets the data container identifier for this provider.
    /// </summary>
    /// <param name="owner">Governing global state container.</param>
    /// <param name="executionOptions">Where applicable, the options to provide during execution.</param>
    /// <param name="connection">Connection to use to retrieve from the database.</param>
    /// <returns>Business identifier of the content.</returns>
    protected override string GetDataContainerId(GlobalState owner, ExecutionOptions executionOptions, Connection connection)
    {
      // "select 1" returns the same value on every database, so this identifier does not tell one
      // data container from another. When the scalar cannot be converted, an empty string is
      // returned.
      return DataUtility.ConvertToString(owner
                                       , executionOptions
                                       , RetrieveSimpleScalar(owner
                                                            , executionOptions
                                                            , connection
                                                            , "select 1"
                                                            , null
                                                            , "sql"
                                                              )
                                       , string.Empty
                                        );
    }

    /// <summary>
    /// Gets the version name of the database.
    /// </summary>
    /// <param name="owner">Governing global state container.</param>
    /// <param name="executionOptions">Where applicable, the options to provide during execution.</param>
    /// <param name="connection">Active connection.</param>
    /// <returns>Name of the database version.</returns>
    protected override string GetDatabaseVersion(GlobalState owner, ExecutionOptions executionOptions, Connection connection)
    {
      // Takes the name from the row with the newest versiontimestamp in sysibm.sysversions; an
      // empty string is returned when there is no usable value.
      return DataUtility.ConvertToString(owner
                                       , executionOptions
                                       , RetrieveSimpleScalar(owner
                                                            , executionOptions
                                                            , connection
                                                            , @"select name from sysibm.sysversions order by versiontimestamp desc fetch first row only"
                                                            , null
                                                            , "sql"
                                                              )
                                       , string.Empty
                                        );
    }

    /// <summary>
    /// Gets the version number of the database.
    /// </summary>
    /// <param name="owner">Governing global state container.</param>
    /// <param name="executionOptions">Where applicable, the options to provide during execution.</param>
    /// <param name="connection">Active connection.</param>
    /// <returns>Number of the database version.</returns>
    protected override string GetDatabaseVersionNumber(GlobalState owner, ExecutionOptions executionOptions, Connection connection)
    {
      // No separate version number is reported, so callers always get an empty string.
      return string.Empty;
    }

    /// <summary>
    /// Gets the session timezone in UTC offset in seconds for this provider.
    /// </summary>
    /// <param name="owner">Governing global state container.</param>
    /// <param name="executionOptions">Where applicable, the options to provide during execution.</param>
    /// <param name="connection">Connection to use to retrieve from the database.</param>
    /// <returns>UTC offset in seconds, negative in timezones west of UTC.</returns>
    protected override int GetSessionTimeUtcOffsetSeconds(GlobalState owner, ExecutionOptions executionOptions, Connection connection)
    {
      // Session time is always treated as UTC, with an offset of 0 seconds, whatever the server's
      // own setting.
      return 0;
    }

    #endregion
    
    /// <summary>
    /// The limit is capped at 128 characters. A configured SqlIdentifierMaximumLength can only
    /// lower it; for example 200 gives 128 and 30 gives 30. With no configured value, 128 is used.
    /// </summary>
    public override int GetSqlIdentifierMaximumLength(GlobalState owner, ExecutionOptions executionOptions)
    {
      const int psqlMaximumIdentifierLength = 128;

      return !SqlIdentifierMaximumLength.HasValue
                 ? psqlMaximumIdentifierLength
                 : Math.Min(psqlMaximumIdentifierLength, SqlIdentifierMaximumLength.Value);
    }
  }
}
