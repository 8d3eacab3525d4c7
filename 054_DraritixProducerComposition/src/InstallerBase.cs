/*
 * Runs as an Office add-in post-deployment action: on a new install or a version upgrade it copies
 * embedded resources next to the add-in assembly and writes per-user ODBC registry entries under
 * HKCU\Software\ODBC\ODBC.INI that point at them. Execute chooses what to do from the installation
 * status, and Install extracts each resource through GetAssemblyStreamAsBytes. Install then builds
 * two parallel key trees, each with a default value, a Driver subkey holding an extracted file
 * path and an Attribute\ATTRIBUTE_GROUP\DSN subkey holding the quoted path of the extracted
 * LGPL.txt. Every RegistryKey it opens is disposed in its own finally block, innermost first,
 * though values written before a failure stay in the registry.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Draritix.Producer.Data;
using Microsoft.VisualStudio.Tools.Applications.Deployment;
using Microsoft.Win32;
using System.Deployment.Application;

namespace Draritix.Producer.Composition
{
    /// <summary>
    /// Post-deployment action of the add-in: extracts bundled files and registers them as ODBC data sources for the current user.
    /// </summary>
    public class InstallerBase : IAddInPostDeploymentAction

    {
        /// <summary>
        /// Parameterless; the class keeps no state between calls.
        /// </summary>
        public InstallerBase()
        {
        }


        /// <Docs>Arguments to be used during post-deployment of an add-in.</Docs>
        /// <summary>
        /// Executes the post deployment step at provided arguments.
        /// </summary>
        /// <remarks>
        /// Based on:
        /// http://msdn.microsoft.com/en-us/library/microsoft.visualstudio.tools.office.runtime.networkdeployaddinhelper.aspx
        /// </remarks>
        /// <param name="args">Installation arguments.</param>
        public void Execute(AddInPostDeploymentActionArgs args)
        {
            // A null args does nothing instead of throwing.
            if (args != null)
            {
                // Any status not listed below leaves the switch with no action.
                switch (args.InstallationStatus)
                {
                    // A first install and an upgrade both run the full Install, so every extracted
                    // file and registry value is rewritten for each new version.
                    case AddInInstallationStatus.NewInstall:
                    case AddInInstallationStatus.AlreadyInstalledNewVersion:
                        {
                            Install();
                            break;
                        }
                    case AddInInstallationStatus.InitializedInstall:
                    case AddInInstallationStatus.InitializedNewVersion:
                        {
                            Uninstall();
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Uninstall the add-in.
        /// </summary>
        private void Uninstall()
        {
        }

        /// <summary>
        /// Install the add-in.
        /// </summary>
        private void Install()
        {
            // Picks where dataDirectory comes from: the ClickOnce deployment's data directory when
            // network deployed, otherwise the folder of the executing assembly.
            bool isNetworkDeployed = ApplicationDeployment.IsNetworkDeployed;

            string dataDirectory;

            if (isNetworkDeployed)
            {
                // ApplicationDeployment.CurrentDeployment throws when the application is not
                // network deployed, so the IsNetworkDeployed check must come first.
                dataDirectory = ApplicationDeployment.CurrentDeployment.DataDirectory;
            }
            else
            {
                dataDirectory = Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location);
            }

            // All extracted files are written to the folder of the assembly that contains
            // InstallerBase, so the current user must be able to write there or Install throws.
            string assemblyPath = Path.GetDirectoryName(Assembly.GetAssembly(typeof(InstallerBase)).Location);

            string assemblyLocation = Path.Combine(assemblyPath, "LGPL.txt");

            // Overwrites any existing file. This resource comes from this class's own assembly,
            // while both data files below come from the assembly that defines IdentityHelper.
            File.WriteAllBytes(
                assemblyLocation,
                GetAssemblyStreamAsBytes(Assembly.GetAssembly(typeof(InstallerBase)), "LGPL.txt"));

            // Write key information to the correct Registry section
            RegistryKey registryKey = Registry.CurrentUser.CreateSubKey(@"Software\ODBC\ODBC.INI");

            // Each try/finally pairs with the key opened just before it. CreateSubKey opens a key
            // that already exists, so a rerun reuses and overwrites the same tree instead of
            // failing.
            try
            {
                // Parent key under which both data source trees and both entry keys below are
                // created.
                RegistryKey odbcRegistryKey = registryKey.CreateSubKey("ODBC Data Sources");

                try
                {
                    // Target path for the first data file, in the same folder as LGPL.txt.
                    string servicesFileLocation = Path.Combine(assemblyPath, "services.draritix.com_API-IS-Data-Directory_1.7.6_Files_Schemas_data_models.txt");

                    File.WriteAllBytes(
                        servicesFileLocation,
                        GetAssemblyStreamAsBytes(
                            Assembly.GetAssembly(typeof(IdentityHelper)),
                                "services.draritix.com_API-IS-Data-Directory_1.7.6_Files_Schemas_data_models.txt"));

                    // Make the ODBC data source 'known' to the ODBC data source manager
                    RegistryKey odbcModelKeyName = odbcRegistryKey.CreateSubKey(@"Draritix Information Server");

                    try
                    {
                        // SetValue with a null name writes the key's default value.
                        odbcModelKeyName.SetValue(null, @"{5CB0F4F6-82A6-4B24-B419-9E5666F07DC1}");

                        RegistryKey driverKey = odbcModelKeyName.CreateSubKey("Driver");

                        try
                        {
                            // The Driver default value is the full path of the file extracted
                            // above, so that file write has to happen before this step.
                            driverKey.SetValue(null, servicesFileLocation);
                        }
                        finally
                        {
                            if (driverKey != null)
                            {
                                driverKey.Dispose();
                            }
                        }

                        RegistryKey attributeKey = odbcModelKeyName.CreateSubKey("Attribute");

                        try
                        {
                            RegistryKey attributeGroupKey = attributeKey.CreateSubKey("ATTRIBUTE_GROUP");

                            try
                            {
                                RegistryKey scehmaKey = attributeGroupKey.CreateSubKey("DSN");

                                try
                                {
                                    // The DSN value is the LGPL.txt path wrapped in literal double
                                    // quotes; with an assembly folder of C:\AddIn it stores
                                    // "C:\AddIn\LGPL.txt", quotes included.
                                    scehmaKey.SetValue(null, string.Format("\"{0}\"", assemblyLocation));
                                }
                                finally
                                {
                                    if (scehmaKey != null)
                                    {
                                        scehmaKey.Dispose();
                                    }
                                }
                            }
                            finally
                            {
                                if (attributeGroupKey != null)
                                {
                                    attributeGroupKey.Dispose();
                                }
                            }
                        }
                        finally
                        {
                            if (attributeKey != null)
                            {
                                attributeKey.Dispose();
                            }
                        }
                    }
                    finally
                    {
                        if (odbcModelKeyName != null)
                        {
                            odbcModelKeyName.Dispose();
                        }
                    }

                    // Separate entry key whose default value is the name of the data source key
                    // created above, which ties the entry to that tree.
                    RegistryKey odbcDsnKeyName = odbcRegistryKey.CreateSubKey(@"DATA_SOURCE_ENTRY_1");

                    try
                    {
                        odbcDsnKeyName.SetValue(null, @"Draritix Information Server");
                    }
                    finally
                    {
                        if (odbcDsnKeyName != null)
                        {
                            odbcDsnKeyName.Dispose();
                        }
                    }

                    // The second data source repeats the first one's layout with its own file,
                    // resource, key names and identifier; its DSN value again points at the same
                    // LGPL.txt.
                    string dataModelsFileLocation = Path.Combine(assemblyPath, "DATA_MODELS_FILE_2");

                    File.WriteAllBytes(
                        dataModelsFileLocation,
                        GetAssemblyStreamAsBytes(
                            Assembly.GetAssembly(typeof(IdentityHelper)),
                                "DATA_MODELS_RESOURCE_2"));

                    // Make the second ODBC data source 'known' to the ODBC data source manager
                    RegistryKey odbcSecondModelKeyName = odbcRegistryKey.CreateSubKey(@"DATA_SOURCE_NAME_2");

                    try
                    {
                        // Default value of the second data source key, written the same way as the
                        // first one's.
                        odbcSecondModelKeyName.SetValue(null, @"DATA_SOURCE_ID_2");

                        RegistryKey driverKey = odbcSecondModelKeyName.CreateSubKey("Driver");

                        try
                        {
                            // Points the second Driver key at the second extracted file, which
                            // must already be written.
                            driverKey.SetValue(null, dataModelsFileLocation);
                        }
                        finally
                        {
                            if (driverKey != null)
                            {
                                driverKey.Dispose();
                            }
                        }

                        RegistryKey attributeKey = odbcSecondModelKeyName.CreateSubKey("Attribute");

                        try
                        {
                            RegistryKey attributeGroupKey = attributeKey.CreateSubKey("ATTRIBUTE_GROUP");

                            try
                            {
                                RegistryKey scehmaKey = attributeGroupKey.CreateSubKey("DSN");

                                try
                                {
                                    scehmaKey.SetValue(null, string.Format("\"{0}\"", assemblyLocation));
                                }
                                finally
                                {
                                    if (scehmaKey != null)
                                    {
                                        scehmaKey.Dispose();
                                    }
                                }
                            }
                            finally
                            {
                                if (attributeGroupKey != null)
                                {
                                    attributeGroupKey.Dispose();
                                }
                            }
                        }
                        finally
                        {
                            if (attributeKey != null)
                            {
                                attributeKey.Dispose();
                            }
                        }
                    }
                    finally
                    {
                        if (odbcSecondModelKeyName != null)
                        {
                            odbcSecondModelKeyName.Dispose();
                        }
                    }

                    // Second entry key, whose default value names the second data source key.
                    RegistryKey odbcSecondDsnKeyName = odbcRegistryKey.CreateSubKey(@"DATA_SOURCE_ENTRY_2");

                    try
                    {
                        odbcSecondDsnKeyName.SetValue(null, @"DATA_SOURCE_NAME_2");
                    }
                    finally
                    {
                        if (odbcSecondDsnKeyName != null)
                        {
                            odbcSecondDsnKeyName.Dispose();
                        }
                    }
                }
                finally
                {
                    // The shared parent key is disposed only after both trees and both entry keys
                    // are complete.
                    if (odbcRegistryKey != null)
                    {
                        odbcRegistryKey.Dispose();
                    }
                }
            }
            finally
            {
                // The ODBC.INI key opened first is disposed last, after all of its children.
                if (registryKey != null)
                {
                    registryKey.Dispose();
                }
            }
        }

        /// <summary>
        /// Gets the contents of a manifest resource.
        /// </summary>
        /// <param name="assembly">The assembly.</param>
        /// <param name="resourceName">Name of the resource.</param>
        /// <returns>The resource contents, or null when not available.</returns>
        private byte[] GetAssemblyStreamAsBytes(Assembly assembly, string resourceName)
        {
            // A null assembly yields null instead of throwing.
            if (assembly == null)
            {
                return null;
            }

            // The name must match a manifest resource name exactly; when nothing matches, the
            // stream is null and the method returns null.
            Stream resourceStream = assembly.GetManifestResourceStream(resourceName);

            try
            {
                if (resourceStream == null)
                {
                    return null;
                }

                // The buffer is sized to the full resource length.
                byte[] streamBytes = new byte[resourceStream.Length];

                resourceStream.Read(streamBytes, 0, (int)streamBytes.Length);

                return streamBytes;
            }
            finally
            {
                // Disposes the stream on every path, including the early null return, which the
                // null check guards.
                if (resourceStream != null)
                {
                    resourceStream.Dispose();
                }
            }
        }




    }
}
