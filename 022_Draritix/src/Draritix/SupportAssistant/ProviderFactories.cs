/*
 * Builds a plain-text diagnostic report on the ADO.NET data providers registered on the machine,
 * and at the same time fills a dictionary of those providers keyed by their Name column. All of
 * the work runs once, in the constructor. It reads the registered factory table and writes every
 * row to the report, registering only complete rows. Then, for each registered provider sorted by
 * key, it lists its connection string builder properties and probes loading of its assembly and of
 * matching assemblies found in the global assembly cache. Headings come from translated keys, each
 * step is traced, and the finished text is kept in LongDescription.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.GACManagedAccess;
using Draritix.Basics;

namespace Draritix.SupportAssistant
{
  /// <summary>
  /// Keyed by the provider's Name column, not its invariant name. A second row with the same Name
  /// makes Add throw an ArgumentException out of the constructor.
  /// </summary>
  internal class ProviderFactories : Dictionary<string, ProviderFactory>
  {
    #region Static methods

    /// <summary>
    /// Tries Assembly.Load on the given display name and returns a block of text describing the
    /// outcome, always ending in a line break. An empty or null name yields "NO ASSEMBLY". A
    /// FileLoadException adds its fusion log when there is one. Other failures, such as a file that
    /// cannot be found, fall to the generic branch, so no load error escapes to the caller.
    /// </summary>
    private static string GetLoadProbeResult(string assemblyName)
    {
      StringBuilder loadProbeResult = new StringBuilder(128);

      if (!string.IsNullOrEmpty(assemblyName))
      {
        try
        {
          var assembly = Assembly.Load(assemblyName);
          loadProbeResult.Append("LOAD SUCCESS");
          loadProbeResult.AppendLine();
          loadProbeResult.Append("Location: ");
          loadProbeResult.AppendLine(assembly.Location);
          loadProbeResult.Append("From GAC: ");
          loadProbeResult.AppendLine($"{assembly.GlobalAssemblyCache}");
          loadProbeResult.Append("Image runtime version: ");
          loadProbeResult.AppendLine(assembly.ImageRuntimeVersion ?? "");

          // Lists only attributes whose type name is not in skippedCustomAttributeNames and whose
          // constructor arguments are not empty. A single empty string argument formats as two
          // quote characters, so that case is skipped as well.
          if (assembly.CustomAttributes != null && assembly.CustomAttributes.Any())
          {
            foreach (var ca in assembly.CustomAttributes)
            {
              var an = ca.AttributeType.Name;
              if (!skippedCustomAttributeNames.Contains(an))
              {
                var constructorArguments =
                  string.Join(", ", ca.ConstructorArguments);
                if (!string.IsNullOrEmpty(constructorArguments) && constructorArguments != "\"\"")
                {
                  loadProbeResult.AppendLine(
                    $"Attribute {an}={constructorArguments}");
                }
              }
            }
          }
        }
        catch (FileLoadException fle)
        {
          loadProbeResult.Append("LOAD FAIL: ");
          loadProbeResult.Append(fle.ToString());

          if (!string.IsNullOrEmpty(fle.FusionLog))
          {
            loadProbeResult.Append(fle.FusionLog);
          }
        }
        catch (Exception e)
        {
          loadProbeResult.Append("GENERIC FAIL: ");
          loadProbeResult.Append(e.ToString());
        }
      }
      else
      {
        loadProbeResult.Append("NO ASSEMBLY");
      }

      loadProbeResult.AppendLine();

      return loadProbeResult.ToString();
    }

    #endregion Static methods

    #region

    /// <summary>
    /// Compared against AttributeType.Name with the default case-sensitive comparer, so an entry
    /// only hides an attribute whose type name matches it exactly, suffix included.
    /// </summary>
    private static HashSet<string> skippedCustomAttributeNames = new HashSet<string>
    {
      "InternalsVisibleToAttribute",
      "PublicKey",
      "CompilationRelaxationsAttribute",
      "RuntimeCompatibilityAttribute",
      "CLSCompliantAttribute",
      "AssemblyKeyFileAttribute",
      "SecurityRulesAttribute",
      "ComVisibleAttribute",
      "AssemblySignatureKeyAttribute",
      "AllowPartiallyTrustedCallersAttribute",
      "ExtensionAttribute",
      "ComCompatibleVersionAttribute",
      "DefaultDllImportSearchPathsAttribute",
      "SatelliteContractVersionAttribute",
      "DependencyAttribute",
      "DebuggableAttribute",
      "AssemblyConnection",
      "AssemblyInfoAttribute",
      "AssemblyDataProvider",
      "AssemblyWindowsUsers",
      "AssemblyWindowsDomains"
    };

    #endregion

    public ProviderFactories(GlobalState owner, ExecutionOptions executionOptions)
    {
      // The returned table normally has the columns Name, Description, InvariantName and
      // AssemblyQualifiedName. The row loop below finds them by column name, so their order does
      // not matter.
      DataTable table = DbProviderFactories.GetFactoryClasses();

      StringBuilder sb = new StringBuilder(1024);

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        "Start analysis.",
        "itgenpfy001");

      sb.AppendLine();
      sb.Append("*** ");
      sb.Append(
        Utility.GetTranslationOfKey(
          owner,
          executionOptions,
          "fenladex_sa_general"));
      sb.Append(" ***");
      sb.AppendLine();
      sb.Append(
        Utility.GetTranslationOfKey(
          owner,
          executionOptions,
          "fenladex_sa_anl_started_par2")
          .FormatSafe(
            DateTime.UtcNow,
            Assembly.GetExecutingAssembly().GetName().Version));
      sb.AppendLine();

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        "Get location of machine.config.",
        "itgenpfy002");

      // Only FilePath is used, so that the report shows which machine.config the provider
      // registrations came from.
      var config = System.Configuration.ConfigurationManager.OpenMachineConfiguration();
      
      sb.AppendLine();
      sb.Append("*** ");
      sb.Append(
        Utility.GetTranslationOfKey(
          owner,
          executionOptions,
          "fenladex_sa_configuration"));
      sb.AppendLine();
      sb.Append(
        Utility.GetTranslationOfKey(
          owner,
          executionOptions,
          "fenladex_sa_machine_config_par1").FormatSafe(
            config.FilePath));
      sb.AppendLine();

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        "Get list of providers installed.",
        "itgenpfy003");

      sb.AppendLine();
      sb.Append("*** ");
      sb.Append(
        Utility.GetTranslationOfKey(
          owner,
          executionOptions,
          "fenladex_sa_inst_providers"));
      sb.Append("***  ***");
      sb.AppendLine();
      sb.AppendLine();

      // Numbers the report rows from zero. It is reset for the later loops.
      long index = 0;

      var rowCondition =
        Utility.GetTranslationOfKey(
          owner,
          executionOptions,
          "fenladex_sa_inst_prov_par2");

      foreach (DataRow row in table.Rows)
      {
        int columnIndex = 0;

        string name = null;
        string invariantName = null;
        string assemblyQualifiedName = null;

        StringBuilder line = new StringBuilder(256);

        // Every column is written as "Column = value", joined with ", ". A DBNull value converts
        // to an empty string, which keeps that row out of the dictionary below.
        foreach (DataColumn column in table.Columns)
        {
          object columnValue = row[column];

          if (column.ColumnName == "Name")
          {
            name = Convert.ToString(columnValue);
          }
          else
          if (column.ColumnName == "InvariantName")
          {
            invariantName = Convert.ToString(columnValue);
          }
          else
          if (column.ColumnName == "AssemblyQualifiedName")
          {
            assemblyQualifiedName = Convert.ToString(columnValue);
          }

          if (columnIndex != 0)
          {
            line.Append(", ");
          }

          line.Append(column.ColumnName);
          line.Append(" = ");
          line.Append(columnValue);

          columnIndex++;
        }

        // The translated template receives the row number and the joined column text.
        sb.Append(rowCondition.FormatSafe(index, line));

        // Rows missing any of the three values still appear in the report but are not registered,
        // so the later property and cache sections skip them.
        if (
          !string.IsNullOrEmpty(name) && 
          !string.IsNullOrEmpty(invariantName) &&
          !string.IsNullOrEmpty(assemblyQualifiedName)
        )
        {
          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Register provider '{invariantName}'.",
            "itgenpfy004");

          this.Add(
            name,
            new ProviderFactory
            {
              Name = name,
              InvariantName = invariantName,
              AssemblyQualifiedTypeName = assemblyQualifiedName
            });
        }

        sb.AppendLine();
        index++;
      }

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        "Get properties of providers installed.",
        "itgenpfy005");

      sb.AppendLine();
      sb.Append(
        Utility.GetTranslationOfKey(
          owner,
          executionOptions,
          "fenladex_sa_anl_provprop"));
      sb.AppendLine();
      sb.AppendLine();

      index = 0;

      // OrderBy is deferred, so both loops that use this sequence sort the dictionary again.
      // Because nothing is added in between, they see the same order.
      var invariantNames = this.OrderBy(x => x.Key);

      foreach (var provider in invariantNames)
      {
        try
        {
          // This is the dictionary key, which is the Name column value, so the heading shows the
          // display name.
          string invariantName = provider.Key;

          sb.AppendLine();
          sb.Append("*** ");
          sb.Append(invariantName);
          sb.Append(" ***");
          sb.AppendLine();

          ProviderFactory providerFactory = provider.Value;

          // The throw stays inside this try, so the failure is written into the report and the
          // loop goes on with the next provider.
          if (providerFactory.InvariantName == null)
          {
            throw new DraritixSystemException(
              owner,
              executionOptions,
              "itgenpfy009",
              "Missing provider invariant name.");
          }

          DraritixTrace.WriteLine(
            owner,
            executionOptions,
            $"Register properties of provider '{providerFactory.InvariantName}'.",
            "itgenpfy006");

          // GetFactory resolves the invariant name through the registered factories. Any failure
          // to resolve or load it lands in the catch blocks below. The base
          // CreateConnectionStringBuilder can return null, and in that case no property section is
          // written.
          DbConnectionStringBuilder builder =
            DbProviderFactories
              .GetFactory(providerFactory.InvariantName)
              .CreateConnectionStringBuilder();

          if (builder != null)
          {
            sb.Append(
              Utility.GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_sa_anl_vvsd"));
            sb.AppendLine($" {builder.BrowsableConnectionString}");
            sb.Append(Utility.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sa_anl_fixsize"));
            sb.AppendLine($" {builder.IsFixedSize}");
            sb.Append(
              Utility.GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_sa_anl_readonly"));
            sb.AppendLine($" {builder.IsReadOnly}");

            // Keys are sorted to make the report stable. A key with an empty value is printed
            // alone. Any other key is padded to 40 characters so the values line up, for example
            // an 11-character key is followed by 29 spaces and then " = ".
            foreach (string key in (builder.Keys.Cast<string>()).OrderBy(y => y))
            {
              var valueAsString = $"{builder[key]}";
              if (string.IsNullOrEmpty(valueAsString))
              {
                sb.Append(key);
              }
              else
              {
                sb.Append(key.PadRight(40));
                sb.Append(" = ");
                sb.Append(valueAsString);
              }

              sb.AppendLine();
            }
          }
        }
        catch (System.Configuration.ConfigurationErrorsException ccse)
        {
          sb.Append(
            Utility.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sa_anl_failed"));
          sb.AppendLine();
          sb.Append(
            Utility.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sa_anl_message_par1")
              .FormatSafe(
                ccse.BareMessage));
          sb.AppendLine();

          if (!string.IsNullOrEmpty(ccse.Filename))
          {
            sb.Append(
              Utility.GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_sa_anl_filename_par1")
                .FormatSafe(
                  ccse.Filename));
            sb.AppendLine();
          }

          if (ccse.Line != 0)
          {
            sb.Append(
              Utility.GetTranslationOfKey(
                owner,
                executionOptions,
                "fenladex_sa_anl_linenr_par1")
                .FormatSafe(
                  ccse.Line));
            sb.AppendLine();
          }

          if (ccse.Errors != null)
          {
            foreach (var error in ccse.Errors)
            {
              sb.Append(error.ToString());
              sb.AppendLine();
            }
          }
        }
        catch (Exception ce)
        {
          sb.Append(
            Utility.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sa_anl_fail_gen_error"));
          sb.AppendLine();
          sb.Append(ce.ToString());
          sb.AppendLine();
        }
      }

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        "Search GAC for similar providers installed.",
        "itgenpfy007");

      index = 0;
      foreach (var provider in invariantNames)
      {
        sb.AppendLine();
        sb.Append("*** ");
        sb.Append(
          Utility.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_sa_anl_gac_search_par1")
            .FormatSafe(
              provider.Value.InvariantName));
        sb.Append(" ***");
        sb.AppendLine();

        sb.Append(
          Utility.GetTranslationOfKey(
            owner,
            executionOptions,
            "fenladex_sa_anl_searched_name_par1")
            .FormatSafe(
              provider.Value.AssemblyQualifiedTypeName));
        sb.AppendLine();
        sb.Append(" -> ");
        // First probes the assembly named in the registration, with version, culture and key
        // token. Then it asks the global assembly cache for entries under the simple name alone
        // and probes each one, which shows other installed builds side by side. The loop ends when
        // GetNextAssembly returns null.
        sb.Append(GetLoadProbeResult(provider.Value.FullQualifiedAssemblyName));

        AssemblyCacheEnum assemblyCacheEnum =
            new AssemblyCacheEnum(provider.Value.AssemblyNameOnly);

        string strAssembly;
        while (
          (strAssembly = assemblyCacheEnum.GetNextAssembly()) != null
        )
        {
          sb.Append(
            Utility.GetTranslationOfKey(
              owner,
              executionOptions,
              "fenladex_sa_anl_gac_search_par1")
              .FormatSafe(
                strAssembly));
          sb.AppendLine();
          sb.Append(" -> ");
          sb.Append(GetLoadProbeResult(strAssembly));
        }
      }

      DraritixTrace.WriteLine(
        owner,
        executionOptions,
        "ADO.Net analysis completed.",
        "itgenpfy008");

      sb.AppendLine();
      sb.Append("*** ");
      sb.Append(
        Utility.GetTranslationOfKey(
          owner,
          executionOptions,
          "fenladex_sa_anl_general"));
      sb.Append(" ***");
      sb.AppendLine();
      sb.Append(
        Utility.GetTranslationOfKey(
          owner,
          executionOptions,
          "fenladex_sa_anl_completed_par2")
          .FormatSafe(
            DateTime.UtcNow,
            Assembly.GetExecutingAssembly().GetName().Version));
      sb.AppendLine();

      // Set only after every section has been written, so the report always covers the whole run.
      LongDescription = sb.ToString();
    }

    public string LongDescription
    {
      get; private set;
    }
  }

  /// <summary>
  /// Holds one registered provider and derives the name pieces used for cache searches and load
  /// probes from AssemblyQualifiedTypeName.
  /// </summary>
  internal class ProviderFactory
  {
    public string Name { get; set; }
    public string InvariantName { get; set; }
    public string AssemblyQualifiedTypeName { get; set; }

    public string TypeName
    {
      get
      {
        string[] parts = this
          .AssemblyQualifiedTypeName
          ?.Split(',')
          .Select(x => x.Trim())
          .Where(x => !x.Contains("="))
          .ToArray();
        if (parts?.Length >= 2)
        {
          return parts[0];
        }
        return null;
      }
    }

    /// <summary>
    /// Uses the same split as TypeName. In the example it returns "Asm", the simple name that the
    /// cache enumeration searches for. A string with a single piece, such as "Asm", returns that
    /// piece, and a null source returns null.
    /// </summary>
    public string AssemblyNameOnly
    {
      get
      {
        string[] parts = this
          .AssemblyQualifiedTypeName
          ?.Split(',')
          .Select(x => x.Trim())
          .Where(x => !x.Contains("="))
          .ToArray();
        if (parts?.Length >= 2)
        {
          return parts[1];
        }
        if (parts?.Length >= 0)
        {
          return parts[0];
        }
        return null;
      }
    }

    public string FullQualifiedAssemblyName
    {
      get
      {
        string[] parts = this
          .AssemblyQualifiedTypeName
          ?.Split(',')
          .Select(x => x.Trim())
          .Where(x => !x.Contains("="))
          .ToArray();

        if (parts?.Length >= 2)
        {
          string separator = ", ";

          var assemblyParts = AssemblyQualifiedTypeName
                      ?.Split(',')
                      .Select(x => x.Trim())
                      .Skip(1)
                    ?? new string[0];

          return string.Join(separator, assemblyParts);
        }

        return AssemblyQualifiedTypeName;
      }
    }
  }
}
