/*
 * Windows Installer custom actions that patch the .NET 4 machine.config files with an ADO.NET
 * provider factory entry, register reference-assembly and Office add-in keys under HKLM, store and
 * restore the install folder, check the installed VSTO runtime, and send install reports through
 * CustomerServiceUtility. Each entry point wraps the DTF Session in a SessionState and fetches the
 * shared StaticValues record. Almost all of them hand any exception to LogUtility.HandleException
 * and rethrow it, so the installer sees the action fail. Data passes between actions through
 * installer properties. SetNonElevatedUserAction is the only action here that calls
 * StaticValues.LoadAsCurrent. It stores the user name, Office details, up to five discovered
 * addresses and contact fields as INSTALL_* properties, which MaintainDraretroBIFCA and
 * RegisterInstallation read back. SaveInstallDir and ReadInstallDir form a pair around one HKLM
 * value.
 */
#pragma warning disable CS1591

namespace Draritix.Deploy.CA
{
    using System;
    using System.IO;
    using System.Linq;
    using Microsoft.Deployment.WindowsInstaller;
    using Draritix.Deploy.Runtime;
    using Microsoft.Win32;
    using System.Reflection;
    using System.Collections.Generic;
    using System.Xml;
    using System.Windows.Forms;
    using System.Security.Principal;
    using System.Diagnostics.CodeAnalysis;
    using WixSharp;

    /// <summary>
    /// The public static methods marked [CustomAction] are the installer's entry points. Each takes
    /// the DTF Session and returns an ActionResult. Either a thrown exception or a Failure result
    /// makes that installer action fail.
    /// </summary>
    [SuppressMessage(
        "Style",
        "IDE1006:Retningslinjer for benaming overholdes ikke.",
        Justification = "Cannot be changed, used by EntryPoint ")]
    [SuppressMessage(
        "Style",
        "CA1707:Identifiers should not contain underscores",
        Justification = "Used at non-.Net entry points.")]
    public class CustomActions
    {
        /// <summary>
        /// Registry value name that SaveInstallDir writes and ReadInstallDir reads, under the key
        /// from GetFrontInstallSubKey. Both sides must use the same name, or ReadInstallDir no
        /// longer finds what an earlier install stored.
        /// </summary>
        private const string PropertyInstallDir = "InstallationDirectory";

        /// <summary>
        /// Entry point for the provider factory patch. It logs the custom action data, then
        /// delegates to MaintainDbProviderFactories. Any exception from that helper is handed to
        /// HandleException together with the shared StaticValues and then rethrown. Success is
        /// returned only when every machine.config found was rewritten.
        /// </summary>
        [CustomAction]
        [ObfuscationAttribute(
            Exclude = true,
            Feature = "-trivialnamereplacement")]
        public static ActionResult MaintainDbProvidersBIFCA(
            Session msiSessionInput)
        {
            // This wrapper is passed to every helper call in the action, and GetCurrent returns
            // the shared record that HandleException receives on failure.
            var sessionState = new SessionState(msiSessionInput, null);
            var sv = StaticValues.GetCurrent(sessionState);

            LogUtility.LogLine(sessionState, "Enter 'MaintainDbProvidersBIFCA'.", "itgenmsi294");
            
            LogElevatedCustomActionData(sessionState);

            try
            {
                MaintainDbProviderFactories(sessionState);
            }
            catch (Exception e)
            {
                LogUtility.HandleException(
                   sessionState,
                   sv,
                   e);

                // A bare throw rethrows the logged exception with its original stack trace, so the
                // installer still gets the failure after it was recorded.
                throw;
            }

            LogUtility.LogLine(sessionState, "Exit 'MaintainDbProvidersBIFCA'.", "itgenmsi221");

            return ActionResult.Success;
        }

        /// <summary>
        /// Visits the 32-bit and the 64-bit .NET 4 framework folders under the Windows directory.
        /// For each machine.config that exists, it builds the patched document with
        /// GetPatchedMachineConfig and saves it over the same file. A missing file is only logged,
        /// so a system without Framework64 still succeeds. An exception from patching or saving
        /// leaves the loop and propagates to the caller.
        /// </summary>
        [ObfuscationAttribute(
             Exclude = true,
             Feature = "renaming")]
        private static void MaintainDbProviderFactories(
            SessionState sessionState)
        {
            LogUtility.LogLine(sessionState, "Enter 'MaintainDbProviderFactories'.", "itgenmsi218");
            
            LogUtility.LogLine(
                sessionState,
                "Maintain DB provider factories.",
                "itgenmsi219");
            
            LogUtility.LogLine(
                sessionState,
                "Context: " + GetExecutingUserDescriptionFront(),
                "itgenmsi220");

            var windows = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Windows);

            // Framework and Framework64 are handled one after the other with the same inputs, so
            // each existing config gets an identical entry.
            foreach (var bitSubDir in new[] { "Framework", "Framework64" })
            {
                // Example: with the Windows folder at C:\Windows and bitSubDir Framework64, the
                // combined path is
                // C:\Windows\Microsoft.NET\Framework64\v4.0.30319\config\machine.config.
                var filePathMachineConfig = Path.Combine(new[] { windows, "Microsoft.NET", bitSubDir, "v4.0.30319", "config", "machine.config" });

                if (System.IO.File.Exists(filePathMachineConfig))
                {
                    LogUtility.LogLine(sessionState, $"Maintain '{filePathMachineConfig}'.", "itgenmsi227");
                    {
                        // Both installer properties are read again for each config file. An empty
                        // invariant name makes GetPatchedMachineConfig throw before the file is
                        // loaded.
                        var providerInvariantName = LogUtility.GetMsiSessionProperty2Value(sessionState, "ADONETPROVIDERINVARIANTNAME");
                        var version3Elements = LogUtility.GetMsiSessionProperty2Value(sessionState, "VERSION3ELEMENTS") + ".0";

                        var providerName = "Draritix Data Provider";

                        var providerDescription = ".Net Framework Data Provider Draritix Bridge";
                        var factoryName = "Draritix.Data.DraritixClientFactory";
                        var factoryAssembly = "Draritix.AdoNet";
                        // The token comes from the assembly running this code. BitConverter
                        // renders the bytes as hyphen-joined pairs such as AB-CD-EF, and removing
                        // the hyphens gives ABCDEF. An empty token makes GetPatchedMachineConfig
                        // throw.
                        var publicKeyToken = BitConverter.ToString(System.Reflection.Assembly.GetExecutingAssembly().GetName().GetPublicKeyToken()).Replace("-", "");
                        var processorArchitecture = System.Reflection.ProcessorArchitecture.MSIL; // Neutral architecture but not AnyCPU.

                        var machineConfig = CustomActions.GetPatchedMachineConfig(
                            sessionState,
                            filePathMachineConfig,
                            providerInvariantName,
                            version3Elements,
                            providerName,
                            providerDescription,
                            factoryName,
                            factoryAssembly,
                            publicKeyToken,
                            processorArchitecture);

                        // C:\Windows\Microsoft.NET\Framework\v4.0.30319\config\machine.config
                        var filePathTargetMachineConfig = filePathMachineConfig;

                        LogUtility.LogLine(
                            sessionState,
                            $"Save new machine.config as '{filePathTargetMachineConfig}'",
                            "itgenmsi217");

                        // Save writes the whole document over the file it was loaded from, so
                        // nothing on disk changes before this call. An exception here ends the
                        // loop, and a later framework folder is then not patched.
                        machineConfig.Save(filePathTargetMachineConfig);
                    }
                }
                else
                {
                    LogUtility.LogLine(sessionState, $"There is no machine.config at '{filePathMachineConfig}'.", "itgenmsi214");
                }
            }

            LogUtility.LogLine(
                sessionState,
                "Maintained db provider factories.",
                "itgenmsi215");

            LogUtility.LogLine(
                sessionState,
                "Exit 'MaintainDbProviderFactories'.",
                "itgenmsi216");
        }

        /// <summary>
        /// Loads a machine.config and makes sure configuration/system.data/DbProviderFactories
        /// exists. It removes the add element whose invariant attribute equals invariantName, then
        /// appends a new add element carrying name, invariant, description and an
        /// assembly-qualified type. The document is returned unsaved, and the caller decides where
        /// to write it. The old entry is removed first, so patching the same file twice leaves one
        /// entry for the invariant name rather than two.
        /// </summary>
        public static XmlDocument GetPatchedMachineConfig(
            SessionState sessionState, 
            string filePathMachineConfig,
            string invariantName,
            string version,
            string providerName,
            string providerDescription,
            string factoryName,
            string factoryAssembly,
            string publicKeyToken,
            System.Reflection.ProcessorArchitecture processorArchitecture)
        {
            try
            {
                // The string arguments are checked in this order, and the first empty one throws a
                // DeployException with its own code. processorArchitecture is an enum and is not
                // checked.
                if (string.IsNullOrEmpty(filePathMachineConfig))
                {
                    throw new DeployException(sessionState, "itgenmsj002", $"Machine.config path is missing.");
                }

                if (string.IsNullOrEmpty(version))
                {
                    throw new DeployException(sessionState, "itgenmsj003", $"Version is missing.");
                }

                if (string.IsNullOrEmpty(invariantName))
                {
                    throw new DeployException(sessionState, "itgenmsj004", $"Invariant name is missing.");
                }

                if (string.IsNullOrEmpty(providerName))
                {
                    throw new DeployException(sessionState, "itgenmsj005", $"Provider name is missing.");
                }

                if (string.IsNullOrEmpty(providerDescription))
                {
                    throw new DeployException(sessionState, "itgenmsj006", $"Provider description is missing.");
                }

                if (string.IsNullOrEmpty(factoryName))
                {
                    throw new DeployException(sessionState, "itgenmsj007", $"Factory name is missing.");
                }

                if (string.IsNullOrEmpty(factoryAssembly))
                {
                    throw new DeployException(sessionState, "itgenmsj008", $"Factory assembly is missing.");
                }
                
                if (string.IsNullOrEmpty(publicKeyToken))
                {
                    throw new DeployException(sessionState, "itgenmsj009", $"Public key token is missing.");
                }

                var doc = new XmlDocument();

                // Load reads and parses the file. A missing file or malformed XML throws here, and
                // the catch adds the arguments to the exception data.
                doc.Load(filePathMachineConfig);

                // Each of the three lookups reuses the node it finds and creates one only when it
                // is absent. A config that already has these sections is therefore changed only
                // inside DbProviderFactories.
                if (!(doc.SelectSingleNode("/configuration") is XmlElement configNode))
                {
                    LogUtility.LogLine(sessionState, "Add configuration node.", "itgenmsi257");
                    
                    configNode = doc.CreateElement("configuration");
                }

                if (!(doc.SelectSingleNode("/configuration/system.data") is XmlElement systemDataNode))
                {
                    LogUtility.LogLine(sessionState, "Add System.data node.", "itgenmsi257");

                    systemDataNode = doc.CreateElement("system.data");

                    configNode.AppendChild(systemDataNode);
                }

                if (!(doc.SelectSingleNode("/configuration/system.data/DbProviderFactories") is XmlElement dbProvFactNode))
                {
                    LogUtility.LogLine(sessionState, "Add DbProviderFactories node.", "itgenmsi256");

                    dbProvFactNode = doc.CreateElement("DbProviderFactories");

                    systemDataNode.AppendChild(dbProvFactNode);
                }

                var nsmgr = new XmlNamespaceManager(doc.NameTable);

                nsmgr.AddNamespace("bind", "urn:schemas-microsoft-com:asm.v1");

                // Example: for invariant name Vendor.Data this selects
                // /configuration/system.data/DbProviderFactories/add[@invariant="Vendor.Data"],
                // which matches only an add element whose attribute equals the name exactly.
                var xpath = $"/configuration/system.data/DbProviderFactories/add[@invariant=\"{invariantName}\"]";
               
                var node = doc.SelectSingleNode(xpath, nsmgr);
                
                // An earlier registration under the same invariant name is removed, so a reinstall
                // or upgrade replaces the entry instead of adding a second one.
                if (node != null)
                {
                    LogUtility.LogLine(sessionState, "Delete existing registration.", "itgenmsi230");
                   
                    dbProvFactNode.RemoveChild(node);
                }

                LogUtility.LogLine(sessionState, "Create new node for Draritix.", "itgenmsi229");

                var bindingNode = doc.CreateElement("add", nsmgr.LookupNamespace("DbProviderFactories"));

                dbProvFactNode.AppendChild(bindingNode);

                bindingNode.SetAttribute("name", providerName);
                bindingNode.SetAttribute("invariant", invariantName);
                bindingNode.SetAttribute("description", providerDescription);
                bindingNode.SetAttribute("type", $"{factoryName}, {factoryAssembly}, Version={version}, Culture=neutral, PublicKeyToken={publicKeyToken}, processorArchitecture={processorArchitecture}");

                dbProvFactNode.AppendChild(bindingNode);

                return doc;
            }
            catch (Exception ex)
            {
                // Each provider argument is attached to the exception's Data under a fixed key
                // before the rethrow. Whoever logs the exception later can see the values that
                // were being written.
                Draritix.Deploy.Runtime.ExtensionMethods.AddOrKeepUntyped(ex.Data, sessionState, "draritix-customactions-patchedmachine-invariantname", invariantName, false);
                Draritix.Deploy.Runtime.ExtensionMethods.AddOrKeepUntyped(ex.Data, sessionState, "draritix-customactions-patchedmachine-version", version, false);
                Draritix.Deploy.Runtime.ExtensionMethods.AddOrKeepUntyped(ex.Data, sessionState, "draritix-customactions-patchedmachine-provider-name", providerName, false);
                Draritix.Deploy.Runtime.ExtensionMethods.AddOrKeepUntyped(ex.Data, sessionState, "draritix-customactions-patchedmachine-provider-description", providerDescription, false);
                Draritix.Deploy.Runtime.ExtensionMethods.AddOrKeepUntyped(ex.Data, sessionState, "draritix-customactions-patchedmachine-factory-name", factoryName, false);
                Draritix.Deploy.Runtime.ExtensionMethods.AddOrKeepUntyped(ex.Data, sessionState, "draritix-customactions-patchedmachine-factory-assembly", factoryAssembly, false);
                Draritix.Deploy.Runtime.ExtensionMethods.AddOrKeepUntyped(ex.Data, sessionState, "draritix-customactions-patchedmachine-public-key-token", publicKeyToken, false);

                throw;
            }
        }

        /// <summary>
        /// Two-stage action. First, CustomerServiceUtility.MaintainCentralDraretro returns the
        /// DRARETRO value. Then the properties that SetNonElevatedUserAction fills are read back
        /// and passed, together with that value, to RegisterInstallation. Each stage has its own
        /// catch that logs through HandleException and rethrows, so a failure in either stage fails
        /// the action.
        /// </summary>
        [CustomAction]
        [ObfuscationAttribute(
            Exclude = true,
            Feature = "-trivialnamereplacement")]
        public static ActionResult MaintainDraretroBIFCA(
            Session msiSessionInput)
        {
            var sessionState = new SessionState(msiSessionInput, null);
            var sv = StaticValues.GetCurrent(sessionState);

            LogUtility.LogLine(sessionState, "Enter 'MaintainDraretroBIFCA'.", "itgenmsi135");

            LogElevatedCustomActionData(sessionState);

            string draretro;

            try
            {
                // If the DRARETRO cannot be maintained, the action fails here and no report is sent.
                draretro = CustomerServiceUtility.MaintainCentralDraretro(sessionState, sv);
            }
            catch (Exception e)
            {
                LogUtility.HandleException(
                    sessionState,
                    sv,
                    e);

                throw;
            }

            // Post processing by contacting customer service.
            try
            {
                // Product identity comes from installer properties rather than from StaticValues,
                // so the report describes the package being run.
                LogUtility.LogLine(sessionState, "Lookup product.", "itgenmsi161");

                var productNameWithoutMarks = LogUtility.GetMsiSessionProperty2Value(sessionState, "PRODUCTNAMEWITHOUTMARKS");
                var productVersion = LogUtility.GetMsiSessionProperty2Value(sessionState, "VERSION3ELEMENTS");
                // The TryParse result is ignored. A BUILD property that is missing or not an
                // integer leaves productBuild at 0 and the report still goes out.
                int.TryParse(
                    LogUtility.GetMsiSessionProperty2Value(sessionState, "BUILD"),
                    out int productBuild);
                var manufacturerName = LogUtility.GetMsiSessionProperty2Value(sessionState, "COMPANYNAME");

                var nonElevatedUserName = LogUtility.GetMsiSessionProperty2Value(sessionState, "INSTALL_USERNONELEVATED");

                LogUtility.LogLine(
                    sessionState, 
                    "Lookup Office information.",
                    "itgenmsi136");

                // The three Office fields are read back from the NON_ELEVATED properties that
                // SetNonElevatedUserAction wrote, not looked up again in this action.
                var officeUserInformation = new OfficeUserInformation
                {
                    EmailAddress = LogUtility.GetMsiSessionProperty2Value(sessionState, "INSTALL_USER_OFFICE_INFORMATION_NON_ELEVATED_EMAIL"),
                    FirstName = LogUtility.GetMsiSessionProperty2Value(sessionState, "INSTALL_USER_OFFICE_INFORMATION_NON_ELEVATED_FIRST_NAME"),
                    LastName = LogUtility.GetMsiSessionProperty2Value(sessionState, "INSTALL_USER_OFFICE_INFORMATION_NON_ELEVATED_LAST_NAME")
                };

                LogUtility.LogLine(
                    sessionState,
                    "Lookup discovered information.",
                    "itgenmsi137");

                // Slots 1 to 5 are checked in order. A slot is added only when both its source and
                // its email are non-empty, so the list keeps slot order and holds at most five
                // entries. Example: slots 1 and 3 fully set and slot 2 with a source but no email
                // give a list of two, slot 1 then slot 3.
                var discoveredEmailAddresses = new List<DiscoveredEmailAddress>();

                {
                    var source = LogUtility.GetMsiSessionProperty2Value(sessionState, "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS1_SOURCE");
                    
                    if (source != null && !string.IsNullOrEmpty(source))
                    {
                        var email = LogUtility.GetMsiSessionProperty2Value(sessionState, "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS1_EMAIL");

                        if (email != null && !string.IsNullOrEmpty(email))
                        {
                            discoveredEmailAddresses.Add(new DiscoveredEmailAddress(source, email));
                        }
                    }
                }

                {
                    var source = LogUtility.GetMsiSessionProperty2Value(sessionState, "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS2_SOURCE");

                    if (source != null && !string.IsNullOrEmpty(source))
                    {
                        var email = LogUtility.GetMsiSessionProperty2Value(sessionState, "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS2_EMAIL");

                        if (email != null && !string.IsNullOrEmpty(email))
                        {
                            discoveredEmailAddresses.Add(new DiscoveredEmailAddress(source, email));
                        }
                    }
                }

                {
                    var source = LogUtility.GetMsiSessionProperty2Value(sessionState, "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS3_SOURCE");

                    if (source != null && !string.IsNullOrEmpty(source))
                    {
                        var email = LogUtility.GetMsiSessionProperty2Value(sessionState, "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS3_EMAIL");

                        if (email != null && !string.IsNullOrEmpty(email))
                        {
                            discoveredEmailAddresses.Add(new DiscoveredEmailAddress(source, email));
                        }
                    }
                }

                {
                    var source = LogUtility.GetMsiSessionProperty2Value(sessionState, "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS4_SOURCE");

                    if (source != null && !string.IsNullOrEmpty(source))
                    {
                        var email = LogUtility.GetMsiSessionProperty2Value(sessionState, "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS4_EMAIL");

                        if (email != null && !string.IsNullOrEmpty(email))
                        {
                            discoveredEmailAddresses.Add(new DiscoveredEmailAddress(source, email));
                        }
                    }
                }

                {
                    var source = LogUtility.GetMsiSessionProperty2Value(sessionState, "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS5_SOURCE");

                    if (source != null && !string.IsNullOrEmpty(source))
                    {
                        var email = LogUtility.GetMsiSessionProperty2Value(sessionState, "INSTALL_USER_DISCOVERED_EMAIL_ADDRESS5_EMAIL");

                        if (email != null && !string.IsNullOrEmpty(email))
                        {
                            discoveredEmailAddresses.Add(new DiscoveredEmailAddress(source, email));
                        }
                    }
                }

                // RegisterInstallation records its own arguments in the exception data before the
                // catch here logs the exception and rethrows it.
                RegisterInstallation(
                    sessionState,
                    sv,
                    nonElevatedUserName,
                    officeUserInformation,
                    discoveredEmailAddresses,
                    productNameWithoutMarks,
                    productVersion,
                    productBuild,
                    draretro);
            }
            catch (Exception e)
            {
                LogUtility.HandleException(
                   sessionState,
                   sv,
                   e);

                throw;
            }

            LogUtility.LogLine(sessionState, "Exit 'MaintainDraretroBIFCA'.", "itgenmsi138");

            return ActionResult.Success;
        }

        /// <summary>
        /// Builds the subject code and action text from the session state and sends one
        /// information-level report. A missing product name or DRARETRO throws before anything is sent.
        /// </summary>
        public static void RegisterInstallation(
            SessionState sessionState,
            StaticValues staticValues,
            string nonElevatedUserName,
            OfficeUserInformation officeUserInformation,
            List<DiscoveredEmailAddress> discoveredEmailAddresses,
            string productNameWithoutMarks,
            string productVersion,
            int productBuild,
            string draretro)
        {
            try
            {
                LogUtility.LogLine(sessionState, "Register installation.", "itgenmsi139");

                if (string.IsNullOrEmpty(productNameWithoutMarks))
                {
                    throw new DeployException(sessionState, "itgenmsi890", "Product name missing.");
                }

                if (string.IsNullOrEmpty(draretro))
                {
                    throw new DeployException(sessionState, "itgenmsi889", "DRARETRO missing.");
                }

                // ExtractBrand maps the product name to a brand string. The switches below compare
                // it case-sensitively, so only the exact spellings listed get their own subject
                // codes.
                var installingBrand = KnownBrands.ExtractBrand(productNameWithoutMarks);

                LogUtility.LogLine(sessionState, $"Brand: {installingBrand}", "itgenmsi054");

                string subject;

                string action;

                // With no installer session, either because sessionState is null or because it has
                // no MsiSession, a report is still sent, labelled Test with its own subject code.
                var session = sessionState?.MsiSession;

                if (session == null)
                {
                    action = "Test";
                    subject = "itgenmsi008";
                }
                else
                {
                    // The WixSharp checks are tried in a fixed order, and the first that holds
                    // sets the action: installing, uninstalling, upgrading, modifying, repairing,
                    // installed, and finally Something when none holds. Only installing and
                    // uninstalling get per-brand subject codes. The other states use one code for
                    // every brand.
                    if (WixSharp.Extensions.IsInstalling(session))
                    {
                        action = "Installing";

                        // Example: the third listed brand gives itgenmsi011 on install and
                        // itgenmsi012 on uninstall, while a brand not listed falls to itgenmsi001
                        // or itgenmsi002.
                        switch (installingBrand)
                        {
                            case "Zenlalix":
                                subject = "itgenmsi009";
                                break;
                            case "Company.info":
                                subject = "itgenmsi017";
                                break;
                            case "exact":
                                subject = "itgenmsi011";
                                break;
                            default:
                                subject = "itgenmsi001";
                                break;
                        }
                    }
                    else
                    {
                        if (WixSharp.Extensions.IsUninstalling(session))
                        {
                            action = "Uninstalling";

                            switch (installingBrand)
                            {
                                case "Zenlalix":
                                    subject = "itgenmsi010";
                                    break;
                                case "Company.info":
                                    subject = "itgenmsi018";
                                    break;
                                case "exact":
                                    subject = "itgenmsi012";
                                    break;
                                default:
                                    subject = "itgenmsi002";
                                    break;
                            }
                        }
                        else
                        {
                            if (WixSharp.Extensions.IsUpgradingInstalledVersion(session))
                            {
                                action = "Upgrading";
                                subject = "itgenmsi003";
                            }
                            else
                            {
                                if (WixSharp.Extensions.IsModifying(session))
                                {
                                    action = "Modifying";
                                    subject = "itgenmsi004";
                                }
                                else
                                {
                                    if (WixSharp.Extensions.IsRepairing(session))
                                    {
                                        action = "Repairing";
                                        subject = "itgenmsi006";
                                    }
                                    else
                                    {
                                        if (WixSharp.Extensions.IsInstalled(session))
                                        {
                                            action = "Installed";
                                            subject = "itgenmsi005";
                                        }
                                        else
                                        {
                                            action = "Something";
                                            subject = "itgenmsi007";
                                        }
                                    }
                                }
                            }
                        }
                    }
                }

                // The contact fields are added only when sessionState is non-null; otherwise an
                // empty dictionary is passed on. Values are stored as read, empty or not. The five
                // keys are distinct, so Add cannot hit a duplicate.
                var additionalSupportPersonDictionary = new Dictionary<string, object>();

                if (sessionState != null)
                {
                    var emailAddress = LogUtility.GetMsiSessionProperty2Value(sessionState, "INSTALL_USER_EMAIL_ADDRESS");
                    var firstName = LogUtility.GetMsiSessionProperty2Value(sessionState, "INSTALL_USER_FIRST_NAME");
                    var lastName = LogUtility.GetMsiSessionProperty2Value(sessionState, "INSTALL_USER_LAST_NAME");
                    var phoneNumber = LogUtility.GetMsiSessionProperty2Value(sessionState, "INSTALL_USER_PHONE_NUMBER");
                    var languageCode = LogUtility.GetMsiSessionProperty2Value(sessionState, "INSTALL_USER_LANGUAGE_CODE");

                    additionalSupportPersonDictionary.Add("draritix-support-person-email-address", emailAddress);
                    additionalSupportPersonDictionary.Add("draritix-support-person-first-name", firstName);
                    additionalSupportPersonDictionary.Add("draritix-support-person-last-name", lastName);
                    additionalSupportPersonDictionary.Add("draritix-support-person-phone-work", phoneNumber);
                    additionalSupportPersonDictionary.Add("draritix-support-person-language-code", languageCode);
                }

                // This is the single Info-level report, carrying the subject code and action text
                // chosen above together with all user and product details.
                CustomerServiceUtility.LogMessage(
                    sessionState,
                    staticValues,
                    LoggingLevel.Info,
                    nonElevatedUserName,
                    officeUserInformation,
                    discoveredEmailAddresses,
                    productNameWithoutMarks,
                    productVersion,
                   productBuild,
                    draretro,
                    subject,
                    action,
                    additionalSupportPersonDictionary);
            }
            catch (Exception ex)
            {
                // The catch enriches ex.Data with the shared values, the Office details when
                // present, and each argument. For the email list it records the count rather than
                // the entries. It then rethrows the original exception.
                staticValues.DecorateLogData(sessionState, ex.Data);
                officeUserInformation?.DecorateLogData(sessionState, ex.Data);

                Draritix.Deploy.Runtime.ExtensionMethods.AddOrKeepUntyped(ex.Data, sessionState, "draritix-customiiid-register-user-name-ne", nonElevatedUserName, false);
                Draritix.Deploy.Runtime.ExtensionMethods.AddOrKeepUntyped(ex.Data, sessionState, "draritix-customiiid-register-product-namewm", productNameWithoutMarks, false);
                Draritix.Deploy.Runtime.ExtensionMethods.AddOrKeepUntyped(ex.Data, sessionState, "draritix-customiiid-register-product-version", productVersion, false);
                Draritix.Deploy.Runtime.ExtensionMethods.AddOrKeepUntyped(ex.Data, sessionState, "draritix-customiiid-register-product-build", productBuild, false);
                Draritix.Deploy.Runtime.ExtensionMethods.AddOrKeepUntyped(ex.Data, sessionState, "draritix-customiiid-register-draretro", draretro, false);
                Draritix.Deploy.Runtime.ExtensionMethods.AddOrKeepUntyped(ex.Data, sessionState, "draritix-customiiid-register-email-addresses-count", discoveredEmailAddresses?.Count, false);
                
                throw;
            }
        }

        /// <summary>
        /// Labels the account running this code for the Context log lines of the two maintenance
        /// helpers. The label is Administrative User when WixSharp's IsAdmin holds for the current
        /// Windows identity, and Normal User otherwise.
        /// </summary>
        private static string GetExecutingUserDescriptionFront()
        {
            return
                WixSharp.Extensions.IsAdmin(WindowsIdentity.GetCurrent())
                    ? "Administrative User"
                    : "Normal User";
        }

        /// <summary>
        /// Returns a negative value when left is the lower version. When both strings parse as
        /// System.Version, the comparison is numeric: 1.2.10 against 1.2.9 is positive, where a
        /// plain string comparison would call 1.2.10 lower. 1.2 parses with no build part and
        /// counts as lower than 1.2.0. If either string fails to parse, string.Compare decides.
        /// </summary>
        private static int CompareProductVersions(string left, string right)
        {
            if (Version.TryParse(left, out var leftVersion) && Version.TryParse(right, out var rightVersion))
            {
                return leftVersion.CompareTo(rightVersion);
            }

            return string.Compare(left, right);
        }

        /// <summary>
        /// Builds the HKLM-relative key
        /// Software\&lt;COMPANYNAME&gt;\&lt;PRODUCTNAMEWITHOUTMARKS&gt; that SaveInstallDir and
        /// ReadInstallDir share. Example: company Vendor and product Tool give
        /// Software\Vendor\Tool. An empty value for either property throws a DeployException before
        /// any registry access.
        /// </summary>
        private static string GetFrontInstallSubKey(
            SessionState sessionState)
        {
            var productNameWithoutMarks = LogUtility.GetMsiSessionProperty2Value(sessionState, "PRODUCTNAMEWITHOUTMARKS");

            if (string.IsNullOrEmpty(productNameWithoutMarks))
            {
                throw new DeployException(sessionState, "itgenmsj442", "The product name could not be determined.");
            }

            var installingCompanyName = LogUtility.GetMsiSessionProperty2Value(sessionState, "COMPANYNAME");

            if (string.IsNullOrEmpty(installingCompanyName))
            {
                throw new DeployException(sessionState, "itgenmsj443", "The manufacturer name could not be determined.");
            }

            var subKeyName = "Software\\" + installingCompanyName + "\\" + productNameWithoutMarks;

            LogUtility.LogLine(
                sessionState,
                "Subkey is '" + subKeyName + "'.",
                "itgenmsi285");

            return subKeyName;
        }

        /// <summary>
        /// Writes every CustomActionData key, sorted, with its value to the log, between a start
        /// line and an end line. Keys with empty values get a separate "without value" line.
        /// Without a session, only the two bracket lines are written. Each value is fetched through
        /// GetMsiSessionCustomActionDatum, so a lookup failure propagates out of this method.
        /// </summary>
        [ObfuscationAttribute(
            Exclude = true,
            Feature = "renaming")]
        private static void LogElevatedCustomActionData(
            SessionState sessionState)
        {
            LogUtility.LogLine(sessionState, "Custom action data keys and their values in elevated mode:", "itgenmsi284");

            if (sessionState != null && sessionState.MsiSession != null)
            {
                foreach (var key in sessionState.MsiSession.CustomActionData.Keys.OrderBy(k => k))
                {
                    var value = GetMsiSessionCustomActionDatum(sessionState, key);
                 
                    if (string.IsNullOrEmpty(value))
                    {
                        LogUtility.LogLine(sessionState, "Key: '" + key + "' without value.", "itgenmsi282");
                    }
                    else
                    {
                        LogUtility.LogLine(sessionState, "Key: '" + key + "', value '" + value + "'.", "itgenmsi283");
                    }
                }
            }

            LogUtility.LogLine(sessionState, "End of list of custom action data keys and their values in elevated mode.", "itgenmsi286");
        }

        /// <summary>
        /// Returns the CustomActionData value for key, or null when there is no wrapper or no
        /// installer session. A failure of the indexer is wrapped in a DeployException that keeps
        /// it as the inner exception. The outer catch then adds the key to that exception's Data
        /// before rethrowing.
        /// </summary>
        private static string GetMsiSessionCustomActionDatum(
           SessionState sessionState, 
           string key)
        {
            try
            {
                if (sessionState == null)
                {
                    return null;
                }

                if (sessionState.MsiSession == null)
                {
                    return null;
                }

                try
                {
                    var value = sessionState.MsiSession.CustomActionData[key];

                    return value;
                }
                catch (Exception ex)
                {
                    throw new DeployException(sessionState, "itgenmsi888", "Could not retrieve value for property '" + key + "'.", ex);
                }
            }
            catch (Exception ex)
            {
                Draritix.Deploy.Runtime.ExtensionMethods.AddOrKeepUntyped(ex.Data, sessionState, "draritix-customactions-getvalue-key", key, false);

                throw;
            }
        }

        /// <summary>
        /// Creates the key from GetFrontInstallSubKey under HKEY_LOCAL_MACHINE, or opens it when it
        /// exists, and stores INSTALLDIR there under PropertyInstallDir. Any earlier value is
        /// overwritten, and ReadInstallDir later reads the same key and value back.
        /// </summary>
        [CustomAction]
        [ObfuscationAttribute(
            Exclude = true,
            Feature = "-trivialnamereplacement")]
        public static ActionResult SaveInstallDir(
            Session msiSessionInput)
        {
            var sessionState = new SessionState(msiSessionInput, null);
            var sv = StaticValues.GetCurrent(sessionState);
            
            try
            {
                Registry
                   .LocalMachine
                   .CreateSubKey(GetFrontInstallSubKey(sessionState))
                   .SetValue(PropertyInstallDir, LogUtility.GetMsiSessionProperty2Value(sessionState, "INSTALLDIR"));
            }
            catch (Exception e)
            {
                LogUtility.HandleException(
                    sessionState,
                    sv,
                    e);

                throw;
            }

            return ActionResult.Success;
        }

        /// <summary>
        /// Sets INSTALLDIR from the value SaveInstallDir stored. If the key or the value is absent,
        /// the call chain throws and the action fails once the error has been logged.
        /// </summary>
        [CustomAction]
        [ObfuscationAttribute(
            Exclude = true,
            Feature = "-trivialnamereplacement")]
        public static ActionResult ReadInstallDir(
            Session msiSessionInput)
        {
            var sessionState = new SessionState(msiSessionInput, null);
            var sv = StaticValues.GetCurrent(sessionState);
            
            try
            {
                msiSessionInput["INSTALLDIR"] =
                    Registry
                        .LocalMachine
                        .OpenSubKey(GetFrontInstallSubKey(sessionState))
                        .GetValue(PropertyInstallDir)
                        .ToString();
            }
            catch (Exception e)
            {
                LogUtility.HandleException(
                    sessionState,
                    sv,
                    e);
                
                throw;
            }

            return ActionResult.Success;
        }

        /// <summary>
        /// Only writes an enter line and an exit line, then returns Success.
        /// </summary>
        [CustomAction]
        [ObfuscationAttribute(
            Exclude = true,
            Feature = "-trivialnamereplacement")]
        public static ActionResult NOPCustomAction(
            Session msiSessionInput)
        {
            var sessionState = new SessionState(msiSessionInput, null);
            var sv = StaticValues.GetCurrent(sessionState);

            LogUtility.LogLine(sessionState, "Enter 'NOPCustomAction'.", "itgenmsi275");

            LogUtility.LogLine(sessionState, "Exit 'NOPCustomAction'.", "itgenmsi276");

            return ActionResult.Success;
        }

        /// <summary>
        /// Collects details about the user running the installer into the shared StaticValues and
        /// into INSTALL_* properties that later actions read back. These are the account name,
        /// Office user, discovered addresses, contact fields, DRARETRO and IUID. It then compares
        /// the session's product identity with the loaded record. A lower version of the same
        /// product is only logged. Anything else sends a Warning-level report and saves the record.
        /// </summary>
        [CustomAction]
        [ObfuscationAttribute(
            Exclude = true,
            Feature = "-trivialnamereplacement")]
        public static ActionResult SetNonElevatedUserAction(
            Session msiSessionInput)
        {
            var sessionState = new SessionState(msiSessionInput, null);

            LogUtility.LogLine(sessionState, "Enter 'SetNonElevatedUserAction'.", "itgenmsi140");

            // LoadAsCurrent is called here, while the other actions call GetCurrent. Changes to sv
            // in this method are persisted only by the Save call in the else branch further down.
            var sv = StaticValues.LoadAsCurrent(sessionState);

            // Example: domain DOMAIN and user Name give domain\name. A null part becomes empty in
            // the concatenation, giving for instance \name.
            var nonElevatedUserName = System.Environment.UserDomainName?.ToLower() + @"\" + System.Environment.UserName?.ToLower();

            try
            {
                LogUtility.LogLine(sessionState, $"Memorize non-elevated user in property 'INSTALL_USERNONELEVATED' as '{nonElevatedUserName}'.", "itgenmsi162");

                // Each property write is guarded for a missing installer session, while the
                // matching sv field is set either way.
                if (sessionState != null && sessionState.MsiSession != null)
                {
                    sessionState.MsiSession["INSTALL_USERNONELEVATED"] = nonElevatedUserName;
                }

                sv.NonElevatedUserName = nonElevatedUserName;

            }
            catch (Exception e)
            {
                LogUtility.HandleException(
                    sessionState,
                    sv,
                    e);

                throw;
            }

            // Use setting now to update setting later.
            var nonElevatedOfficeUserInformation = SystemUtility.GetOfficeUserInformation(sessionState);

            LogUtility.LogLine(
                sessionState, 
                $"Memorize non-elevated Office user in property 'INSTALL_USER_OFFICE_INFORMATION_NON_ELEVATED_EMAIL'" +
                $" as '{nonElevatedOfficeUserInformation?.EmailAddress}'.", 
                "itgenmsi141");

            try
            {
                if (sessionState != null && sessionState.MsiSession != null)
                {
                    sessionState.MsiSession["INSTALL_USER_OFFICE_INFORMATION_NON_ELEVATED_EMAIL"] = nonElevatedOfficeUserInformation?.EmailAddress;
                    sessionState.MsiSession["INSTALL_USER_OFFICE_INFORMATION_NON_ELEVATED_FIRST_NAME"] = nonElevatedOfficeUserInformation?.FirstName;
                    sessionState.MsiSession["INSTALL_USER_OFFICE_INFORMATION_NON_ELEVATED_LAST_NAME"] = nonElevatedOfficeUserInformation?.LastName;
                }

                sv.OfficeUserInformation = nonElevatedOfficeUserInformation;
            }
            catch (Exception e)
            {
                LogUtility.HandleException(
                    sessionState,
                    sv,
                    e);

                throw;
            }

            var discoveredEmailAddresses = SystemUtility.GetUserDiscoveredEmailAddresses(
                sessionState, sv, false, false, false, false);
            
            var discoveredEmailAddressesCount = discoveredEmailAddresses?.Count ?? 0;
            
            // Only the first five discovered addresses get slot properties; the full list still
            // goes to sv.DiscoveredEmailAddresses. A null list counts as zero. Example: with three
            // addresses, slots 1 to 3 are filled and slots 4 and 5 are set to null.
            var discoveredEmailAddress1 = discoveredEmailAddresses == null ? null : discoveredEmailAddressesCount > 0 ? discoveredEmailAddresses[0] : null;
            var discoveredEmailAddress2 = discoveredEmailAddresses == null ? null : discoveredEmailAddressesCount > 1 ? discoveredEmailAddresses[1] : null;
            var discoveredEmailAddress3 = discoveredEmailAddresses == null ? null : discoveredEmailAddressesCount > 2 ? discoveredEmailAddresses[2] : null;
            var discoveredEmailAddress4 = discoveredEmailAddresses == null ? null : discoveredEmailAddressesCount > 3 ? discoveredEmailAddresses[3] : null;
            var discoveredEmailAddress5 = discoveredEmailAddresses == null ? null : discoveredEmailAddressesCount > 4 ? discoveredEmailAddresses[4] : null;

            LogUtility.LogLine(
                sessionState,
                $"Memorize '{discoveredEmailAddress1?.EmailAddress}', '{discoveredEmailAddress2?.EmailAddress}'," +
                $" '{discoveredEmailAddress3?.EmailAddress}', '{discoveredEmailAddress4?.EmailAddress}' and '{discoveredEmailAddress5?.EmailAddress}'.",
                "itgenmsi142");

            try
            {
                if (sessionState != null && sessionState.MsiSession != null)
                {
                    // These slot properties are read again in MaintainDraretroBIFCA, where a slot
                    // counts only when both its source and its email are set.
                    sessionState.MsiSession["INSTALL_USER_DISCOVERED_EMAIL_ADDRESS1_SOURCE"] = discoveredEmailAddress1?.Source;
                    sessionState.MsiSession["INSTALL_USER_DISCOVERED_EMAIL_ADDRESS1_EMAIL"] = discoveredEmailAddress1?.EmailAddress;
                    sessionState.MsiSession["INSTALL_USER_DISCOVERED_EMAIL_ADDRESS2_SOURCE"] = discoveredEmailAddress2?.Source;
                    sessionState.MsiSession["INSTALL_USER_DISCOVERED_EMAIL_ADDRESS2_EMAIL"] = discoveredEmailAddress2?.EmailAddress;
                    sessionState.MsiSession["INSTALL_USER_DISCOVERED_EMAIL_ADDRESS3_SOURCE"] = discoveredEmailAddress3?.Source;
                    sessionState.MsiSession["INSTALL_USER_DISCOVERED_EMAIL_ADDRESS3_EMAIL"] = discoveredEmailAddress3?.EmailAddress;
                    sessionState.MsiSession["INSTALL_USER_DISCOVERED_EMAIL_ADDRESS4_SOURCE"] = discoveredEmailAddress4?.Source;
                    sessionState.MsiSession["INSTALL_USER_DISCOVERED_EMAIL_ADDRESS4_EMAIL"] = discoveredEmailAddress4?.EmailAddress;
                    sessionState.MsiSession["INSTALL_USER_DISCOVERED_EMAIL_ADDRESS5_SOURCE"] = discoveredEmailAddress5?.Source;
                    sessionState.MsiSession["INSTALL_USER_DISCOVERED_EMAIL_ADDRESS5_EMAIL"] = discoveredEmailAddress5?.EmailAddress;
                }

                sv.DiscoveredEmailAddresses = discoveredEmailAddresses;
            }
            catch (Exception e)
            {
                LogUtility.HandleException(
                    sessionState,
                    sv,
                    e);

                throw;
            }

            // Each contact value is taken from sv, logged, and written to its INSTALL_USER_*
            // property. RegisterInstallation and the report further down read the values back from
            // these properties.
            if (sessionState != null && sessionState.MsiSession != null)
            {
                LogUtility.LogLine(sessionState, "Memorize user email in property 'INSTALL_USER_EMAIL_ADDRESS' as '" + sv.UserEmailAddress + "'.", "itgenmsi143");

                sessionState.MsiSession["INSTALL_USER_EMAIL_ADDRESS"] = sv.UserEmailAddress;
            }

            if (sessionState != null && sessionState.MsiSession != null)
            {
                LogUtility.LogLine(sessionState, "Memorize user first name in property 'INSTALL_USER_FIRST_NAME' as '" + sv.UserFirstName + "'.", "itgenmsi144");

                sessionState.MsiSession["INSTALL_USER_FIRST_NAME"] = sv.UserFirstName;
            }

            if (sessionState != null && sessionState.MsiSession != null)
            {
                LogUtility.LogLine(sessionState, "Memorize user last name in property 'INSTALL_USER_LAST_NAME' as '" + sv.UserLastName + "'.", "itgenmsi145");

                sessionState.MsiSession["INSTALL_USER_LAST_NAME"] = sv.UserLastName;
            }

            if (sessionState != null && sessionState.MsiSession != null)
            {
                // The phone number is fetched once, and that same string is both logged and
                // stored.
                var userPhoneNumberE164 = sv.GetUserPhoneNumberE164(sessionState);

                LogUtility.LogLine(sessionState, "Memorize user phone number in property 'INSTALL_USER_PHONE_NUMBER' as '" + userPhoneNumberE164 + "'.", "itgenmsi146");

                sessionState.MsiSession["INSTALL_USER_PHONE_NUMBER"] = userPhoneNumberE164;
            }

            if (sessionState != null && sessionState.MsiSession != null)
            {
                LogUtility.LogLine(sessionState, "Memorize user language code in property 'INSTALL_USER_LANGUAGE_CODE' as '" + sv.UserLanguageCode + "'.", "itgenmsi320");

                sessionState.MsiSession["INSTALL_USER_LANGUAGE_CODE"] = sv.UserLanguageCode;
            }

            if (sessionState != null && sessionState.MsiSession != null)
            {
                LogUtility.LogLine(sessionState, "Memorize DRARETRO in property 'INSTALL_DRARETRO' as '" + sv.Draretro + "'.", "itgenmsi147");

                sessionState.MsiSession["INSTALL_DRARETRO"] = sv.Draretro;
            }

            if (sessionState != null && sessionState.MsiSession != null)
            {
                LogUtility.LogLine(sessionState, "Memorize IUID in property 'INSTALL_IUID' as '" + sv.GetIuid(sessionState) + "'.", "itgenmsi326");

                sessionState.MsiSession["INSTALL_IUID"] = sv.GetIuid(sessionState);
            }

            // After requesting installation information.
            var productManufacturerName = sv.GetManufacturerNameDefaulted(sessionState);
            var productNameWithoutMarks = sv.GetProductNameWithoutMarksDefaulted(sessionState);
            var productVersion = sv.GetProductVersionDefaulted(sessionState);
            var productBuild = sv.GetProductBuildDefaulted(sessionState);
            sv.GetInstallFolderDefaulted(sessionState);

            // Downgrade test: same manufacturer and product, with a session version lower than the
            // stored one. Example: stored 5.2.0 against session 5.1.3 compares below zero, so only
            // the log line is written and no report or save follows. Equal versions, higher
            // versions or another product take the else branch.
            if (productManufacturerName == sv.ManufacturerName
                && productNameWithoutMarks == sv.ProductNameWithoutMarks
                && CompareProductVersions(productVersion, sv.ProductVersion) < 0 )
            {
                LogUtility.LogLine(
                    sessionState, 
                    $"Probably uninstall for '{productNameWithoutMarks}' of '{productManufacturerName}' going from version {sv.ProductVersion} to {productVersion}.", 
                    "itgenmsi148");
            }
            else
            {
                // The DRARETRO is read before the stored fields below are overwritten, so the lookup
                // still sees the earlier record.
                var overriddenDraretro = CustomerServiceUtility.GetCurrentDraretro(sessionState, sv, nameof(SetNonElevatedUserAction));

                // The stored identity is replaced by the session's values, so the next comparison
                // in this method is made against this installation.
                sv.ManufacturerName = sv.GetManufacturerNameDefaulted(sessionState);
                sv.ProductNameWithoutMarks = sv.GetProductNameWithoutMarksDefaulted(sessionState);
                sv.ProductVersion = sv.GetProductVersionDefaulted(sessionState);
                sv.ProductBuild = sv.GetProductBuildDefaulted(sessionState);
                sv.InstallFolder = sv.GetInstallFolderDefaulted(sessionState);

                // Same five contact keys as in RegisterInstallation, read back from the properties
                // written just above.
                var additionalSupportPersonDictionary = new Dictionary<string, object>();

                {
                    var emailAddress = LogUtility.GetMsiSessionProperty2Value(sessionState, "INSTALL_USER_EMAIL_ADDRESS");
                    var firstName = LogUtility.GetMsiSessionProperty2Value(sessionState, "INSTALL_USER_FIRST_NAME");
                    var lastName = LogUtility.GetMsiSessionProperty2Value(sessionState, "INSTALL_USER_LAST_NAME");
                    var phoneNumber = LogUtility.GetMsiSessionProperty2Value(sessionState, "INSTALL_USER_PHONE_NUMBER");
                    var languageCode = LogUtility.GetMsiSessionProperty2Value(sessionState, "INSTALL_USER_LANGUAGE_CODE");

                    additionalSupportPersonDictionary.Add("draritix-support-person-email-address", emailAddress);
                    additionalSupportPersonDictionary.Add("draritix-support-person-first-name", firstName);
                    additionalSupportPersonDictionary.Add("draritix-support-person-last-name", lastName);
                    additionalSupportPersonDictionary.Add("draritix-support-person-phone-work", phoneNumber);
                    additionalSupportPersonDictionary.Add("draritix-support-person-language-code", languageCode);
                }

                // Warning-level report with the fixed subject itgenmsi020, carrying the DRARETRO
                // that was read before the overwrite.
                CustomerServiceUtility.LogMessage(
                    sessionState,
                    sv,
                    LoggingLevel.Warning,
                    nonElevatedUserName,
                    nonElevatedOfficeUserInformation,
                    discoveredEmailAddresses,
                    productNameWithoutMarks,
                    productVersion,
                    productBuild,
                    overriddenDraretro,
                    "itgenmsi020",
                    $"Determined non-elevated user '{nonElevatedUserName}'.",
                    additionalSupportPersonDictionary);

                // Only this branch persists sv. On the downgrade branch the in-memory changes are
                // not saved.
                sv.Save(sessionState, "itgenmsi031", "Save user record from SetNonElevatedUserAction.");
            }

            LogUtility.LogLine(sessionState, "Exit 'SetNonElevatedUserAction'.", "itgenmsi149");

            return ActionResult.Success;
        }
     
        /// <summary>
        /// Same wrapper pattern as MaintainDbProvidersBIFCA: log the custom action data, run
        /// MaintainVisualStudioReferences, and log and rethrow any exception.
        /// </summary>
        [CustomAction]
        [Obfuscation(
            Exclude = true,
            Feature = "renaming")]
        public static ActionResult MaintainVisualStudioReferencesBIFCA(
            Session msiSessionInput)
        {
            var sessionState = new SessionState(msiSessionInput, null);
            var sv = StaticValues.GetCurrent(sessionState);
            
            LogUtility.LogLine(sessionState, "Enter 'MaintainVisualStudioReferencesBIFCA'.", "itgenmsi280");

            LogElevatedCustomActionData(sessionState);

            try
            {
                MaintainVisualStudioReferences(sessionState);
            }
            catch (Exception e)
            {
                LogUtility.HandleException(
                   sessionState,
                   sv,
                   e);

                throw;
            }

            LogUtility.LogLine(sessionState, "Exit 'MaintainVisualStudioReferencesBIFCA'.", "itgenmsi281");

            return ActionResult.Success;
        }

        /// <summary>
        /// Registers INSTALLDIR as a reference-assembly folder by setting the default value of an
        /// AssemblyFoldersEx subkey named after the product. Example: product Tool gives
        /// SOFTWARE\Microsoft\.NETFramework\v4.0.30319\AssemblyFoldersEx\Tool. An empty product
        /// name throws before the registry is touched.
        /// </summary>
        private static void MaintainVisualStudioReferences(
            SessionState sessionState)
        {
            LogUtility.LogLine(sessionState, "Enter 'MaintainVisualStudioReferences'.", "itgenmsi290");

            LogUtility.LogLine(
                sessionState,
                "Maintain Visual Studio references.",
                "itgenmsi291");

            LogUtility.LogLine(
                sessionState,
                "Context: " + GetExecutingUserDescriptionFront(),
                "itgenmsi292");

            var installFolder = LogUtility.GetMsiSessionProperty2Value(sessionState, "INSTALLDIR");

            var productNameWithoutMarks = LogUtility.GetMsiSessionProperty2Value(sessionState, "PRODUCTNAMEWITHOUTMARKS");
            if (string.IsNullOrEmpty(productNameWithoutMarks))
            {
                throw new DeployException(sessionState, "itgenmsj444", "The product name could not be determined.");
            }

            LogUtility.LogLine(
                sessionState,
                "Register Visual Studio reference assemblies in '" + installFolder + "' for '" + productNameWithoutMarks + "'.",
                "itgenmsi277");

            // The 32-bit registry view is requested explicitly, so on 64-bit Windows the key goes
            // to the WOW6432Node branch of HKLM regardless of the process bitness.
            using (var key = Microsoft.Win32.RegistryKey.OpenBaseKey(
                RegistryHive.LocalMachine,
                RegistryView.Registry32))
            {
                var subKeyName = @"SOFTWARE\Microsoft\.NETFramework\v" + "4.0.30319" + @"\AssemblyFoldersEx\" + productNameWithoutMarks;

                using (var subKey = key.CreateSubKey(subKeyName))
                {
                    // An empty value name addresses the key's default value. CreateSubKey opens
                    // the key if it already exists, so a rerun overwrites the stored folder.
                    subKey.SetValue("", installFolder);
                }
            }

            LogUtility.LogLine(
                sessionState,
                "Maintained Visual Studio references.",
                "itgenmsi278");

            LogUtility.LogLine(sessionState, "Exit 'MaintainVisualStudioReferences'.", "itgenmsi279");
        }

        /// <summary>
        /// Reads the VSTO runtime keys under HKLM and, when a main window exists, validates them.
        /// If neither version is found, or one is below its minimum, it shows an error dialog and
        /// returns Failure. Without a window it returns Success whatever the registry holds. The
        /// VSTORFeature_CLR40 result is only logged.
        /// </summary>
        [CustomAction]
        [Obfuscation(
            Exclude = true,
            Feature = "renaming")]
        public static ActionResult CheckVstorInstalledCa(
            Session msiSessionInput)
        {
            var sessionState = new SessionState(msiSessionInput, null);            
            var sv = StaticValues.GetCurrent(sessionState);

            LogUtility.LogLine(sessionState, "Enter 'CheckVstorInstalledCa'.", "itgenmsi274");

            ActionResult result;

            try
            {
                // VSTORFeature_CLR40:
                // If this DWORD registry key value exists, VSTO 4.0 Runtime is installed.
                //
                // FullVersion:
                // The full version string. If not, VSTO 4.0 Runtime is not installed.
                //
                // Version:
                // The X1.X2.X3 version. If not, VSTO 4.0 Runtime is not installed.
                // If you require VSTO 4.0 Runtime, check that X1 is 10 (X3 is the Build number).
                // That will distinguish VSTO 4.0 from VSTO 3.0 Runtimes. 
                bool? runtime40Installed;
                Version runtimeVersion;
                Version version;

                // A missing root key leaves all three results null. That later counts as a missing
                // installation when a window is present.
                using (var vstorRootKey = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Wow6432Node\Microsoft\VSTO Runtime Setup"))
                {
                    // Runtime.
                    if (vstorRootKey != null)
                    {
                        // v4R supplies the feature flag and the runtime version; when it is
                        // missing, both stay null.
                        using (var v4RSubKey = vstorRootKey.OpenSubKey(@"v4R"))
                        {
                            if (v4RSubKey != null)
                            {
                                var vstorFeatureClr40Value = v4RSubKey.GetValue("VSTORFeature_CLR40");
                                runtime40Installed = vstorFeatureClr40Value != null;

                                var vstorFeatureVersionValue = v4RSubKey.GetValue("Version");
                                if (vstorFeatureVersionValue != null)
                                {
                                    // The as cast gives null for a value that is not a string, and
                                    // the Version constructor throws on null or an unparsable
                                    // string. The catch then logs the error and rethrows it,
                                    // failing the action.
                                    runtimeVersion = new Version(vstorFeatureVersionValue as string);
                                }
                                else
                                {
                                    runtimeVersion = null;
                                }
                            }
                            else
                            {
                                runtime40Installed = null;
                                runtimeVersion = null;
                            }
                        }

                        // The v4 subkey is read independently of v4R, so either version can be
                        // found without the other.
                        using (var vSubKey = vstorRootKey.OpenSubKey(@"v4"))
                        {
                            if (vSubKey != null)
                            {
                                var vstorFeatureVersionValue = vSubKey.GetValue("Version");

                                if (vstorFeatureVersionValue != null)
                                {
                                    version = new Version(vstorFeatureVersionValue as string);
                                }
                                else
                                {
                                    version = null;
                                }
                            }
                            else
                            {
                                version = null;
                            }
                        }
                    }
                    else
                    {
                        runtime40Installed = null;
                        runtimeVersion = null;
                        version = null;
                    }
                }

                LogUtility.LogLine(
                    sessionState,
                    $"VSTO Runtime installation feature: {runtime40Installed}, runtime version: {runtimeVersion}, version: {version}.",
                    "itgenmsi273");

                // Dialogs are parented to this window. When it is null, none of the checks below
                // run and the result is Success.
                var window = Extensions.GetMainWindow(sessionState);

                if (window != null)
                {
                    // The checks run in order and the first that applies decides. They are: both
                    // versions absent, runtime version below 10.0.40303, then v4 version below
                    // 10.0.21022. Example: runtime 10.0.31125 fails the second check, while a
                    // missing runtime version with v4 at 10.0.30000 passes. A value such as
                    // 10.0.40303.0 counts as higher than the three-part minimum, because Version
                    // ranks a missing revision below 0.
                    if (runtimeVersion == null && version == null)
                    {
                        System.Windows.Forms.MessageBox.Show(
                            window,
                            Translations.GetTranslationOfKey(sessionState, sv, "fenladex_msi_missing_installation_txt"),
                            Translations.GetTranslationOfKey(sessionState, sv, "fenladex_msi_missing_installation"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);

                        // Returning Failure reports the problem to the installer without going
                        // through HandleException.
                        result = ActionResult.Failure;
                    }
                    else if (runtimeVersion != null && runtimeVersion < new Version(10, 0, 40303))
                    {
                        System.Windows.Forms.MessageBox.Show(
                            window,
                            Translations.GetTranslationOfKey(sessionState, sv, "fenladex_msi_vstor_runtimev_issue_txt"),
                            Translations.GetTranslationOfKey(sessionState, sv, "fenladex_msi_vstor_runtimev_issue"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);

                        result = ActionResult.Failure;
                    }
                    else if (version != null && version < new Version(10, 0, 21022))
                    {
                        System.Windows.Forms.MessageBox.Show(
                            window,
                            Translations.GetTranslationOfKey(sessionState, sv, "fenladex_msi_vstor_runtimev_issue_txt"),
                            Translations.GetTranslationOfKey(sessionState, sv, "fenladex_msi_vstor_v_issue"),
                            MessageBoxButtons.OK,
                            MessageBoxIcon.Error);

                        result = ActionResult.Failure;
                    }
                    else
                    {
                        result = ActionResult.Success;
                    }
                }
                else
                {
                    result = ActionResult.Success;
                }
            }
            catch (Exception e)
            {
                LogUtility.HandleException(
                    sessionState,
                    sv,
                    e);

                throw;
            }

            LogUtility.LogLine(sessionState, "Exit 'CheckVstorInstalledCa'.", "itgenmsi272");

            return result;
        }

        /// <summary>
        /// Both registry views of HKLM. The register and unregister actions loop over them so the
        /// add-in key is written or deleted in the 32-bit and the 64-bit branch alike.
        /// </summary>
        private static readonly RegistryView[] AssemblyViews = new[] { RegistryView.Registry32, RegistryView.Registry64 };

        /// <summary>
        /// Writes the Office add-in registration from four CustomActionData values: manifest file,
        /// description, friendly name and Office product. The same key and four values are written
        /// in each view from AssemblyViews.
        /// </summary>
        [CustomAction]
        [Obfuscation(
            Exclude = true,
            Feature = "renaming")]
        public static ActionResult RegisterVstoAddInCA(
            Session msiSessionInput)
        {
            var sessionState = new SessionState(msiSessionInput, null);
            var sv = StaticValues.GetCurrent(sessionState);
            
            LogUtility.LogLine(sessionState, "Enter 'RegisterVstoAddInCA'.", "itgenmsi271");

            try
            {
                LogElevatedCustomActionData(sessionState);

                var manifestFilePath = GetMsiSessionCustomActionDatum(sessionState, "VSTO_MANIFESTFILE");
                var description = GetMsiSessionCustomActionDatum(sessionState, "VSTO_DESCRIPTION");
                var friendlyName = GetMsiSessionCustomActionDatum(sessionState, "VSTO_FRIENDLYNAME");
                var officeProduct = GetMsiSessionCustomActionDatum(sessionState, "VSTO_OFFICEPRODUCT");

                // The manifest check is made twice. The first only logs which case applies. The
                // second throws the DeployException that the catch logs and rethrows.
                if (string.IsNullOrEmpty(manifestFilePath))
                {
                    LogUtility.LogLine(sessionState, "VSTO manifest file value is empty.", "itgenmsj541");
                }
                else
                {
                    LogUtility.LogLine(sessionState, "Do not enter VSTO emergency mode in 'RegisterVstoAddInCA'.", "itgenmsj547");
                }

                if (string.IsNullOrEmpty(manifestFilePath))
                {
                    throw new DeployException(sessionState, "itgenmsj532", "Can't register VSTO package. Missing VSTO add-in manifest file.");                    
                }

                LogUtility.LogLine(
                    sessionState,
                    "Register VSTO add-in '" + description + "' on '" + officeProduct + "' with manifest '" + manifestFilePath + "'.",
                    "itgenmsi268");

                // Example: Office product P and description D give
                // Software\Microsoft\Office\P\Addins\D. The description is both the key name and
                // the Description value.
                var subKey = @"Software\Microsoft\Office\" + officeProduct + @"\Addins\" + description;
                var registryHive = RegistryHive.LocalMachine;

                foreach (var view in AssemblyViews)
                {
                    LogUtility.LogLine(
                        sessionState, 
                        $"Open registry view '{view}' on '{registryHive}'.",
                        "itgenmsi269");

                    using (var baseKey = Microsoft.Win32.RegistryKey.OpenBaseKey(registryHive, view))
                    {
                        LogUtility.LogLine(sessionState, "Add to registry sub key '" + subKey + "'.", "itgenmsi270");

                        using (var key = baseKey.CreateSubKey(subKey))
                        {
                            var fileUri = new Uri(manifestFilePath);
                            var manifestLoc = fileUri.AbsoluteUri + "|vstolocal";

                            // CreateSubKey opened any existing key, so a reinstall overwrites
                            // these four values in place, each with an explicit value kind.
                            key.SetValue("Description", description, RegistryValueKind.String);
                            key.SetValue("FriendlyName", friendlyName, RegistryValueKind.String);
                            key.SetValue("Manifest", manifestLoc, RegistryValueKind.String);
                            key.SetValue("LoadBehavior", 3, RegistryValueKind.DWord);
                        }
                    }
                }
            }
            catch (Exception e)
            {
                LogUtility.HandleException(
                    sessionState,
                    sv,
                    e);

                throw;
            }

            LogUtility.LogLine(sessionState, "Exit 'RegisterVstoAddInCA'.", "itgenmsi264");

            return ActionResult.Success;
        }

        /// <summary>
        /// Removes the add-in key that RegisterVstoAddInCA creates, built from the same description
        /// and Office product values, in both registry views. Passing false to DeleteSubKey makes
        /// an absent key a no-op, so the action succeeds when nothing was registered. A key that
        /// still has subkeys makes DeleteSubKey throw.
        /// </summary>
        [CustomAction]
        [Obfuscation(
            Exclude = true,
            Feature = "renaming")]
        public static ActionResult UnregisterVstoAddInCa(
            Session msiSessionInput)
        {
            var sessionState = new SessionState(msiSessionInput, null);
            var sv = StaticValues.GetCurrent(sessionState);

            LogUtility.LogLine(sessionState, "Enter 'UnregisterVstoAddInCa'.", "itgenmsi263");

            try
            {
                var description = GetMsiSessionCustomActionDatum(sessionState, "VSTO_DESCRIPTION");
                var officeProduct = GetMsiSessionCustomActionDatum(sessionState, "VSTO_OFFICEPRODUCT");
                var subKey = @"Software\Microsoft\Office\" + officeProduct + @"\Addins\" + description;

                foreach (var view in AssemblyViews)
                {
                    LogUtility.LogLine(
                        sessionState,
                        $"Open registry view '{view}' on '{RegistryHive.LocalMachine}'.",
                        "itgenmsi265");

                    using (var root = Microsoft.Win32.RegistryKey.OpenBaseKey(
                               RegistryHive.LocalMachine,
                               view))
                    {
                        LogUtility.LogLine(sessionState, "Remove registry sub key '" + subKey + "'.", "itgenmsi266");

                        root.DeleteSubKey(subKey, false);
                    }
                }
            }
            catch (Exception e)
            {
                LogUtility.HandleException(
                    sessionState,
                    sv,
                    e);

                throw;
            }

            LogUtility.LogLine(sessionState, "Exit 'UnregisterVstoAddInCa'.", "itgenmsi267");

            return ActionResult.Success;
        }
    }
}
