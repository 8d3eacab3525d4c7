using Draritix.Configuration;
using Draritix.Data;
using Draritix.Data.EmbeddedResources;
using System;
using System.Data.Common;
using System.Resources;
using System.Reflection;
using System.Linq;
using System.Text;

namespace Draritix.Data
{
  /// <summary>
  /// Client provider for the Teradata interface.
  /// </summary>
  public class TeradataProvider : AnsiSqlProviderBase
  {
    /// <summary>
    /// Constructs a new instance.
    /// 
    /// At construction-time a test run is executed to validate the build
    /// happened on the build host and the libraries not injected afterwards.
    /// </summary>
    public TeradataProvider()
    {
      // Runs on every construction, before any property or query can be used.
      BuildValidator.ValidateAssemblyBuildStatus(this.GetType().Assembly);
    }

    /// <inheritdoc />
    /// <summary>
    /// Name of the client provider.
    /// </summary>
    /// <value>Name.</value>
    public override string Name => "Teradata";

    /// <inheritdoc />
    /// <summary>
    /// Format for a prepared parameter.
    /// </summary>
    /// <value>Prepared parameter format.</value>
    public override string SqlParameterFormat => "?";

    /// <summary>
    /// Name of the row-number column the base class uses for virtual indexing.
    /// </summary>
    public override string VirtualIndexColumnName => @"ROWNUMBER";

    /// <inheritdoc />
    /// <summary>
    /// Name of the .NET provider.
    /// </summary>
    /// <value>.NET provider name.</value>
    public override string ProviderName => "Teradata.Client.Provider";

    /// <inheritdoc />
    /// <summary>
    /// Type name of the factory of the .NET provider.
    /// </summary>
    /// <value>Factory type name.</value>
    public override string ProviderFactoryTypeName => "Teradata.Client.Provider.TdFactory";

    /// <inheritdoc />
    /// <summary>
    /// Fully qualified assembly name, including version parameter, of the .NET provider.
    /// </summary>
    /// <value>Fully qualified name of .NET provider assembly, including version parameter.</value>
    public override string AssemblyFullNameWithVersionParameter => "Teradata.Client.Provider.TdFactory, Teradata.Client.Provider, Version=16.20.0.0, Culture=Neutral, PublicKeyToken=70b99ba1f22379e6";

    /// <inheritdoc />
    /// <summary>
    /// Name of the .NET provider assembly.
    /// </summary>
    /// <value>.NET provider assembly name.</value>
    public override string AssemblyName => "Teradata.Client.Provider";

    /// <inheritdoc />
    /// <summary>
    /// Displayable title of the provider.
    /// </summary>
    /// <value>Displayable title.</value>
    public override string ProviderTitle => "Support for Teradata databases.";

    /// <inheritdoc />
    /// <summary>
    /// Displayable description of the provider.
    /// </summary>
    /// <value>Displayable description.</value>
    public override string ProviderDescription => "Support for Teradata databases.";

    /// <inheritdoc />
    public override bool CanOpenConnection()
    {
      // Ordinal, case-sensitive substring test on the configured provider name.
      return Settings.ProviderName.Contains("Teradata");
    }

    /// <inheritdoc />
    protected override string GetDatabaseVersion()
    {
      ResultSet resultSet;

      // Any status other than Success makes the method return null.
      if (PassthroughSqlActionTable("SELECT SITEINFOKEY, SITEINFOVALUE FROM DBC.SITEINFO", null, out resultSet) == ActionResultStatus.Success)
      {
        // A successful call can still yield no result set or no rows container; both also give
        // null.
        if (resultSet != null && resultSet.Result != null)
        {
          var builder = new StringBuilder();

          // The column ordinals come from the embedded numeric data at byte offsets 0 and 4, not
          // from column names.
          int keyOrdinal = NumericBlob.ReadInt32(0);
          int valueOrdinal = NumericBlob.ReadInt32(4);

          // Each row becomes one line such as "key: value"; zero rows give an empty string, not
          // null.
          foreach (var info in resultSet.Result)
          {
            builder.AppendFormat("{0}: {1}", info[keyOrdinal], info[valueOrdinal])
              .AppendLine();
          }

          return builder.ToString();
        }
      }

      return null;
    }
  }
}
