/*
 * Collects the ADO.NET data providers registered on the machine into this dictionary, keyed by
 * provider name, and writes a translated text report about them into Report. All the work happens
 * in the constructor, in three fixed stages. First it lists every row of the provider factory
 * table and registers the rows that are complete. Then it creates each registered provider's
 * factory and lists its connection string keys. Last it loads each provider's assembly and every
 * assembly of the same simple name found in the global assembly cache. The second and third stages
 * read only the entries the first stage added, in key order.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text;
using Draritix.Basics;
using Draritix.SupportAssistant;


namespace OfficeAddIns
{
    /// <summary>
    /// Entries are added through AddSafe with the provider Name as key, not the invariant name.
    /// </summary>
    class ProviderRegistry : Dictionary<string, ProviderInfo>
    {
        /// <summary>
        /// Set once, as the last step of the constructor, to everything the stages appended.
        /// </summary>
        public string Report { get; private set; }

        // Analyseert de ADO.Net providers.
        public ProviderRegistry(
            GlobalState owner,
            ExecutionOptions executionOptions
        )
        {
            // One row per registered factory. Only the Name, InvariantName and
            // AssemblyQualifiedName columns are read into fields, but every column is printed.
            var dt = DbProviderFactories.GetFactoryClasses();

            StringBuilder builder = new StringBuilder(1024);

            DraritixTrace.WriteLine(owner, executionOptions, "Start analysis.", "itgenpfy001");

            builder.AppendLine();

            builder.Append("*** ");
            builder.Append(Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_general"));
            builder.Append(" ***");

            builder.AppendLine();

            // Takes two arguments, the current UTC time and the version of the executing assembly.
            // The closing line at the end uses the same pair.
            builder.Append(
                Utility
                    .GetTranslationOfKey(owner, executionOptions, "fenladex_sa_anl_started_par2")
                    .FormatSafe(DateTime.UtcNow, System.Reflection.Assembly.GetExecutingAssembly().GetName().Version));

            builder.AppendLine();

            DraritixTrace.WriteLine(owner, executionOptions, "Get location of machine.config.", "itgenpfy002");
            // Only the file path is used, for the report. An exception here is not caught and
            // leaves the constructor, so no registry is built.
            var machine = ConfigurationManager.OpenMachineConfiguration();

            builder.AppendLine();
            builder.Append("*** ");
            builder.Append(Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_configuration"));

            builder.AppendLine();

            builder.Append(
                Utility
                    .GetTranslationOfKey(owner, executionOptions, "fenladex_sa_machine_config_par1")
                    .FormatSafe(machine.FilePath));

            builder.AppendLine();

            DraritixTrace.WriteLine(owner, executionOptions, "Get list of providers installed.", "itgenpfy003");

            builder.AppendLine();
            builder.Append("*** ");
            builder.Append(Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_inst_providers"));
            builder.Append("***  ***");

            builder.AppendLine();
            builder.AppendLine();

            long rowNumber = 0;

            // Looked up once, before the loop. It takes the row index and the joined column text
            // of that row.
            var provPattern = Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_inst_prov_par2");
            foreach (DataRow dataRow in dt.Rows)
            {
                // Puts ', ' before every column but the first, so a row reads like 'Name = X,
                // InvariantName = Y, ...'.
                var columnNumber = 0;

                string? name = null;
                string? invariantName = null;
                string? assemblyQualifiedName = null;

                var valueText = new StringBuilder(256);

                foreach (DataColumn dataColumn in dt.Columns)
                {
                    var value = dataRow[dataColumn];

                    if (dataColumn.ColumnName == "Name")
                    {
                        // Convert.ToString turns DBNull into an empty string, which keeps the row
                        // out of the registry below.
                        name = Convert.ToString(value);
                    }
                    else if (dataColumn.ColumnName == "InvariantName")
                    {
                        invariantName = Convert.ToString(value);
                    }
                    else if (dataColumn.ColumnName == "AssemblyQualifiedName")
                    {
                        assemblyQualifiedName = Convert.ToString(value);
                    }

                    if (columnNumber != 0)
                    {
                        valueText.Append(", ");
                    }

                    valueText.Append(dataColumn.ColumnName);
                    valueText.Append(" = ");
                    valueText.Append(value);

                    columnNumber++;
                }

                // Every row is reported, whether or not it is registered.
                builder.Append(provPattern.FormatSafe(rowNumber, valueText));

                // A provider is registered only when all three values are non-empty.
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

                    this.AddSafe(
                        owner,
                        executionOptions,
                        name,
                        new()
                        {
                            Name = name,
                            InvariantName = invariantName,
                            AssemblyQualifiedName = assemblyQualifiedName
                        });
                }

                builder.AppendLine();
                rowNumber++;
            }

            DraritixTrace.WriteLine(owner, executionOptions, "Get properties of providers installed.", "itgenpfy005");

            builder.AppendLine();
            builder.Append(Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_anl_provprop"));

            builder.AppendLine();
            builder.AppendLine();
            rowNumber = 0;

            // Each provider has its own try. If one factory throws, the error is written into the
            // report and the loop goes on to the next key.
            foreach (var kvp in this.OrderBy(n => n.Key))
            {
                try
                {
                    var key = kvp.Key;

                    builder.AppendLine();
                    builder.Append("*** ");
                    builder.Append(key);
                    builder.Append(" ***");
                    builder.AppendLine();

                    var provider = kvp.Value;

                    // Entries from the first stage always have an invariant name. If one does not,
                    // this throw is caught below and reported as text.
                    if (provider.InvariantName == null)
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
                        $"Register properties of provider '{provider.InvariantName}'.",
                        "itgenpfy006");

                    // Looks the provider up again by invariant name and creates its factory. If
                    // the factory cannot be found or loaded, the exception ends in one of the
                    // catch blocks.
                    var factory = DbProviderFactories.GetFactory(
                        provider.InvariantName);

                    var connectionStringBuilder = factory.CreateConnectionStringBuilder();

                    // The base DbProviderFactory returns null here. In that case only the heading
                    // is written for this provider.
                    if (connectionStringBuilder != null)
                    {
                        builder.Append(Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_anl_vvsd"));
                        builder.AppendLine($" {connectionStringBuilder.BrowsableConnectionString}");

                        builder.Append(Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_anl_fixsize"));
                        builder.AppendLine($" {connectionStringBuilder.IsFixedSize}");

                        builder.Append(Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_anl_readonly"));
                        builder.AppendLine($" {connectionStringBuilder.IsReadOnly}");

                        // Sorted so the keys appear in a stable order. Each key shows the new
                        // builder's current value, usually its default.
                        var keys = connectionStringBuilder.Keys.Cast<string>().ToList();

                        keys.Sort();

                        foreach (var keyName in keys)
                        {
                            var keyValue = $"{connectionStringBuilder[keyName]}";

                            // Interpolation turns a null value into an empty string, and such keys
                            // are written bare. Other keys are padded to 40 characters before ' =
                            // value'.
                            if (string.IsNullOrEmpty(keyValue))
                            {
                                builder.Append(keyName);
                            }
                            else
                            {
                                builder.Append(keyName.PadRight(40));
                                builder.Append(" = ");
                                builder.Append(keyValue);
                            }

                            builder.AppendLine();
                        }
                    }
                }
                catch (ConfigurationErrorsException e)
                {
                    // Configuration errors are unpacked in this order: the bare message always,
                    // the file name only when set, the line only when not 0, then each nested
                    // error on its own line.
                    builder.Append(Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_anl_failed"));

                    builder.AppendLine();

                    builder.Append(
                        Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_anl_message_par1")
                                .FormatSafe(e.BareMessage));

                    builder.AppendLine();

                    if (!string.IsNullOrEmpty(e.Filename))
                    {
                        builder.Append(Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_anl_filename_par1")
                            .FormatSafe(e.Filename));
                        builder.AppendLine();
                    }


                    if (e.Line != 0)
                    {
                        builder.Append(Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_anl_linenr_par1")
                            .FormatSafe(e.Line));
                        builder.AppendLine();
                    }

                    if (e.Errors != null)
                    {
                        foreach (var subE in e.Errors)
                        {
                            builder.Append(subE.ToString());
                            builder.AppendLine();
                        }
                    }
                }
                catch (Exception e)
                {
                    // Any other exception is written with its full ToString, stack trace included.
                    builder.Append(Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_anl_fail_gen_error"));
                    builder.AppendLine();
                    builder.Append(e.ToString());
                    builder.AppendLine();
                }
            }

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Search GAC for similar providers installed.",
                "itgenpfy007");

            rowNumber = 0;

            // This loop has no try. DescribeAssembly catches its own load exceptions, but an
            // exception from the cache enumeration leaves the constructor.
            foreach (var kvp in this.OrderBy(o => o.Key))
            {
                builder.AppendLine();
                builder.Append("*** ");
                builder.Append(
                    Utility
                        .GetTranslationOfKey(owner, executionOptions, "fenladex_sa_anl_gac_search_par1")
                        .FormatSafe(kvp.Value.InvariantName));
                builder.Append(" ***");
                builder.AppendLine();

                builder.Append(
                    Utility
                        .GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_sa_anl_searched_name_par1")
                        .FormatSafe(kvp.Value.AssemblyQualifiedName));
                builder.AppendLine();


                builder.Append(" -> ");
                builder.Append(DescribeAssembly(kvp.Value.AssemblyDetails));

                // Searched by simple name only, so every version of that assembly in the cache is
                // listed. Each display name returned is described in turn, until the enumerator
                // returns null.
                var assemblyCacheEnum = new System.GACManagedAccess.AssemblyCacheEnum(kvp.Value.AssemblyName);
                string assemblyName;

                while ((assemblyName = assemblyCacheEnum.GetNextAssembly()) != null)
                {
                    builder.Append(
                        Utility
                            .GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sa_anl_gac_search_par1")
                            .FormatSafe(assemblyName));
                    builder.AppendLine();

                    builder.Append(" -> ");
                    builder.Append(DescribeAssembly(assemblyName));
                }
            }

            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "ADO.Net analysis completed.",
                "itgenpfy008");

            builder.AppendLine();
            builder.Append("*** ");
            builder.Append(Utility.GetTranslationOfKey(owner, executionOptions, "fenladex_sa_anl_general"));
            builder.Append(" ***");

            builder.AppendLine();

            builder.Append(
                Utility
                    .GetTranslationOfKey(owner, executionOptions, "fenladex_sa_anl_completed_par2")
                    .FormatSafe(DateTime.UtcNow, System.Reflection.Assembly.GetExecutingAssembly().GetName().Version));

            builder.AppendLine();

            // Assigned only after all three stages. If anything throws before this point, the
            // constructor does not complete.
            this.Report = builder.ToString();
        }

        /// <summary>
        /// Loads the assembly by display name and describes it: location, image runtime version and
        /// custom attributes. Exceptions are caught and written as text, and the result always ends
        /// with a line break. A null or empty name gives 'NO ASSEMBLY'.
        /// </summary>
        private static string DescribeAssembly(string assemblyName)
        {
            var textBuilder = new System.Text.StringBuilder(128);

            if (!string.IsNullOrEmpty(assemblyName))
            {
                try
                {
                    // Loading has a side effect: the assembly stays loaded in the running process
                    // afterwards.
                    var assembly = System.Reflection.Assembly.Load(assemblyName);

                    textBuilder.Append("LOAD SUCCESS");
                    textBuilder.AppendLine();

                    textBuilder.Append("Location: ");
                    textBuilder.AppendLine(assembly.Location);

                    textBuilder.Append("Image runtime version: ");
                    textBuilder.AppendLine($"{assembly.ImageRuntimeVersion}");

                    if (assembly.CustomAttributes != null && assembly.CustomAttributes.Any())
                    {
                        foreach (var customAttribute in assembly.CustomAttributes)
                        {
                            var name = customAttribute.AttributeType.Name;

                            // Matched by short type name, exactly and case-sensitively.
                            if (SystemAttributes.Contains(name))
                            {
                                continue;
                            }

                            // Typed arguments print strings with quotes, so an attribute built
                            // with an empty string yields '""' and one with no arguments yields
                            // empty text; both are skipped. A title attribute built with "Lib" is
                            // written as 'Attribute AssemblyTitleAttribute="Lib"'.
                            var arguments = string.Join(", ", customAttribute.ConstructorArguments);

                            if (!string.IsNullOrEmpty(arguments) && arguments != "\"\"")
                            {
                                textBuilder.AppendLine($"Attribute {name}={arguments}");
                            }
                        }
                    }
                }
                catch (System.IO.FileLoadException ex)
                {
                    // A file that is found but cannot be loaded lands here, with the fusion log
                    // appended when one was captured. A file that is not found at all raises
                    // FileNotFoundException, which is not a FileLoadException, so it goes to the
                    // generic branch.
                    textBuilder.Append("LOAD FAIL: ");
                    textBuilder.Append(ex.ToString());

                    if (!string.IsNullOrEmpty(ex.FusionLog))
                    {
                        textBuilder.Append(ex.FusionLog);
                    }
                }
                catch (Exception e)
                {
                    textBuilder.Append("GENERIC FAIL: ");
                    textBuilder.Append(e.ToString());
                }
            }
            else
            {
                textBuilder.Append("NO ASSEMBLY");
            }

            textBuilder.AppendLine();

            return textBuilder.ToString();
        }

        /// <summary>
        /// Attribute type names left out of the description. Lookup uses the default ordinal
        /// comparer, so an entry without the Attribute suffix matches only a type named exactly
        /// that.
        /// </summary>
        private static readonly HashSet<string> SystemAttributes = new HashSet<string>()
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
    }
}
