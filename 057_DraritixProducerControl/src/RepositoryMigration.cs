/*
 * Upgrades the repository XML stored in an Excel workbook to the latest schema version and writes
 * it back into the workbook. UpgradeWorkbookRepository checks whether an upgrade is needed. It
 * takes the XML from the bundled default when the found version is 0, and otherwise reads it from
 * the workbook and passes it to UpgradeRepositoryXml. That method walks a chain of single-version
 * steps, each done by UpgradeRepositoryXmlOneStep, which validates the XML, deserializes the older
 * typed model by reflection, converts it with a ConvertModel overload and serializes the newer
 * model. The final XML is parsed as the current model and saved while the workbook's protection is
 * lifted and then restored with the password held in that model.
 */
using System;
using System.Runtime.ExceptionServices;

using Draritix.Basics;
using Draritix.Producer.Data;
using Draritix.Producer.Office;
using Microsoft.Office.Interop.Excel;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Perform migration of the repository stored in a workbook between versions.
    /// </summary>
    public static partial class RepositoryMigration
    {
        /// <summary>
        /// Upgrades the workbook repository to the latest version.
        /// </summary>
        /// <param name="owner">Current Draritix Producer global state.</param>
        /// <param name="executionOptions">Options controlling execution.</param>
        /// <param name="context">Reference to the working context, may be a place holder which leads to the creation of a specific context.</param>
        /// <param name="workbook">Contains worksheets.</param>
        public static void UpgradeWorkbookRepository(
             GlobalState owner,
             ExecutionOptions executionOptions,
             SystemWorkingContext context,
             Workbook workbook)
        {
            // The context passed in is replaced by the one CreateSystemWorkingContext returns, and
            // the using block disposes that returned context whether the upgrade finishes or
            // throws.
            using (context = Utility.Current.CreateSystemWorkingContext(owner, executionOptions, workbook, context))
            {
                // When the repository is not outdated the method does nothing further, so the
                // workbook's protection and sheets stay untouched.
                if (Utility.Current.IsWorkbookRepositoryOutdated(owner, executionOptions, workbook, out long foundVersion, out long latestVersion))
                {
                    DraritixTrace.WriteLine(owner, executionOptions, $"Upgrade repository from old version {foundVersion}.", "itgenrym007", null, null, null, null, LoggingLevel.Info);

                    string xmlContentsily;
                    long convertedVersion;
                    bool firstTimeConversion;

                    // Found version 0 is handled without reading the workbook: the bundled default
                    // XML is taken as is, already at version 20, so no conversion chain runs.
                    if (foundVersion == 0)
                    {
                        xmlContentsily = Properties.Resources.repository_xml;
                        convertedVersion = 20;
                        firstTimeConversion = true;
                    }
                    else
                    {
                        // Any other outdated version is read from the workbook and pushed through
                        // the step-by-step chain; for example, found version 17 runs the three
                        // steps 17→18, 18→19 and 19→20.
                        string currentXmlContentsily = Utility.Current.ReadRepositoryAsString(owner, executionOptions, workbook);
                        UpgradeRepositoryXml(owner, executionOptions, currentXmlContentsily, foundVersion, out xmlContentsily, out convertedVersion);
                        firstTimeConversion = false;
                    }

                    // Both branches meet here. The XML is parsed as the current-version model,
                    // which is then used for the identifier reset and to read the access password.
                    var repositoryInMemory = iea_database_v.Deserialize(xmlContentsily);

                    // Override the loaded GUIDs for when they are all identical.
                    if (firstTimeConversion)
                    {
                        // The bundled default carries the same identifiers for every workbook, so
                        // each new workbook gets fresh GUIDs. The XML saved below is serialized
                        // again from the in-memory copy so it carries them.
                        foreach (var model in repositoryInMemory.models)
                        {
                            model.mdl_unique_identifier = Guid.NewGuid().ToString();
                        }

                        xmlContentsily = repositoryInMemory.Serialize();
                    }

                    // The first model's password is used to lift and restore the workbook
                    // protection and to unprotect the old sheet. The models list must hold at
                    // least one entry, or indexing models[0] fails before anything in the workbook
                    // is changed.
                    var materialPassword = Utility.Current.DecryptPassword(owner, executionOptions, repositoryInMemory.models[0].mdl_password_access);

                    // Unprotect runs before the try block, so if it throws, the Protect call in
                    // the finally block below is not reached.
                    workbook.Unprotect(materialPassword);

                    // The finally block re-protects the workbook with the same password even when
                    // deleting the old sheet or saving the model throws, so an error in this
                    // region does not leave the workbook unprotected.
                    try
                    {
                        // Remove previous repository. Treat special case first.
                        if (foundVersion < 18)
                        {
                            // If the workbook is new, it does not have this worksheet.
                            Worksheet repository;

                            // In Excel interop, looking up a missing sheet name through the Sheets
                            // indexer raises COMException rather than returning null, so that case
                            // is caught and treated as no sheet. The as cast also yields null if
                            // the name belongs to a non-worksheet sheet.
                            try
                            {
                                repository = workbook.Sheets["IP_REPOS"] as Worksheet;
                            }
                            catch (System.Runtime.InteropServices.COMException e)
                            {
                                // This is logged only at Debug level because a missing sheet is an
                                // expected state, for example in a new workbook.
                                DraritixTrace.WriteLine(owner, executionOptions, $"Ignore exception when trying to get the IP_REPOS worksheet. Exception: {e}", "itgenrym008", null, null, null, null, LoggingLevel.Debug);
                                repository = null;
                            }

                            if (repository != null)
                            {
                                repository.Visible = XlSheetVisibility.xlSheetVisible;

                                Utility.Current.UnprotectWorksheet(owner, executionOptions, repository, materialPassword);

                                // Deleting a sheet makes Excel show a confirmation prompt unless
                                // DisplayAlerts is off. The user's current setting is saved first
                                // and restored in the finally block, so it survives a failed
                                // Delete.
                                bool displayAlerts = workbook.Application.DisplayAlerts;

                                workbook.Application.DisplayAlerts = false;

                                try
                                {
                                    repository.Delete();
                                }
                                finally
                                {
                                    workbook.Application.DisplayAlerts = displayAlerts;
                                }
                            }
                        }

                        // Save the upgraded version.
                        Utility.Current.SaveModelToWorkbook(owner, executionOptions, workbook, xmlContentsily);
                    }
                    finally
                    {
                        // Type.Missing leaves the Structure and Windows arguments of Protect at
                        // their defaults; only the password is passed.
                        workbook.Protect(materialPassword, Type.Missing, Type.Missing);
                    }
                }
            }
        }

        /// <summary>
        /// Upgrades a repository with the XML content at <paramref name="xmlContentsOld"/> of a current version to the latest version, one version at a time.
        /// </summary>
        /// <param name="owner">Current Draritix Producer global state.</param>
        /// <param name="executionOptions">Options controlling execution.</param>
        /// <param name="xmlContentsOld">XML contents of the old repository.</param>
        /// <param name="currentVersion">Current version as specified in the repository of the old version.</param>
        /// <param name="xmlContentsNew">The new XML contents.</param>
        /// <param name="targetVersion">The latest version after this conversion according to the conversion logic.</param>
        public static void UpgradeRepositoryXml(
             GlobalState owner,
             ExecutionOptions executionOptions,
             string xmlContentsOld,
             long currentVersion,
             out string xmlContentsNew,
             out long targetVersion)
        {
            // Starting from the input means that a version no step matches, such as 0, comes back
            // with its XML unchanged.
            xmlContentsNew = xmlContentsOld;

            // Version 1 has no conversion path. Instead of running a step, it is logged and the
            // error is handed to HandleUnexpectedException, naming 20 as the version that cannot
            // be reached.
            if (currentVersion == 1L)
            {
                // Upgrading - No way back.

                DraritixTrace.WriteLine(owner, executionOptions, $"Upgrade repository from old version {currentVersion}.", "itgenrym009", null, null, null, null, LoggingLevel.Error);
                Exception exception = new DraritixSystemException(owner, executionOptions, "itgenrym005", StringifyFormat.FormatSafe("Conversion from version {0} to {1} not possible.", currentVersion, 20L));
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
            }

            // The steps are sequential if statements, not else-if, so each step raises
            // currentVersion and the next check fires. Version 5, for example, passes through
            // fifteen calls from 5→6 up to 19→20. Each step validates against the schema of its
            // source version. ConvertModel binds to the overload whose signature matches the Func
            // built from the explicit type arguments.
            if (currentVersion == 2L)
            {
                // targetVersion is written here for the step call and then overwritten after the
                // chain with wherever the chain stopped.
                targetVersion = currentVersion + 1;
                xmlContentsNew = UpgradeRepositoryXmlOneStep<RepositoryV2.iea_database_v, RepositoryV3.iea_database_v>(
                    owner,
                    executionOptions,
                    xmlContentsNew,
                    xsdDefinitionContents: Properties.Resources.repository_v2_xsd,
                    currentVersion,
                    targetVersion,
                    conversionAction: ConvertModel
                );
                // Advancing currentVersion is what lets the next block run; without it the chain
                // would stop after this single step.
                currentVersion = targetVersion;
            }

            if (currentVersion == 3L)
            {
                targetVersion = currentVersion + 1;
                xmlContentsNew = UpgradeRepositoryXmlOneStep<RepositoryV3.iea_database_v, RepositoryV4.iea_database_v>(
                    owner,
                    executionOptions,
                    xmlContentsNew,
                    xsdDefinitionContents: Properties.Resources.repository_v3_xsd,
                    currentVersion,
                    targetVersion,
                    conversionAction: ConvertModel
                );
                currentVersion = targetVersion;
            }

            if (currentVersion == 4L)
            {
                targetVersion = currentVersion + 1;
                xmlContentsNew = UpgradeRepositoryXmlOneStep<RepositoryV4.iea_database_v, RepositoryV5.iea_database_v>(
                    owner,
                    executionOptions,
                    xmlContentsNew,
                    xsdDefinitionContents: Properties.Resources.repository_v4_xsd,
                    currentVersion,
                    targetVersion,
                    conversionAction: ConvertModel
                );
                currentVersion = targetVersion;
            }

            if (currentVersion == 5L)
            {
                targetVersion = currentVersion + 1;
                xmlContentsNew = UpgradeRepositoryXmlOneStep<RepositoryV5.iea_database_v, RepositoryV6.iea_database_v>(
                    owner,
                    executionOptions,
                    xmlContentsNew,
                    xsdDefinitionContents: Properties.Resources.repository_v5_xsd,
                    currentVersion,
                    targetVersion,
                    conversionAction: ConvertModel
                );
                currentVersion = targetVersion;
            }

            if (currentVersion == 6L)
            {
                targetVersion = currentVersion + 1;
                xmlContentsNew = UpgradeRepositoryXmlOneStep<RepositoryV6.iea_database_v, RepositoryV7.iea_database_v>(
                    owner,
                    executionOptions,
                    xmlContentsNew,
                    xsdDefinitionContents: Properties.Resources.repository_v6_xsd,
                    currentVersion,
                    targetVersion,
                    conversionAction: ConvertModel
                );
                currentVersion = targetVersion;
            }

            if (currentVersion == 7L)
            {
                targetVersion = currentVersion + 1;
                xmlContentsNew = UpgradeRepositoryXmlOneStep<RepositoryV7.iea_database_v, RepositoryV8.iea_database_v>(
                    owner,
                    executionOptions,
                    xmlContentsNew,
                    xsdDefinitionContents: Properties.Resources.repository_v7_xsd,
                    currentVersion,
                    targetVersion,
                    conversionAction: ConvertModel
                );
                currentVersion = targetVersion;
            }

            if (currentVersion == 8L)
            {
                targetVersion = currentVersion + 1;
                xmlContentsNew = UpgradeRepositoryXmlOneStep<RepositoryV8.iea_database_v, RepositoryV9.iea_database_v>(
                    owner,
                    executionOptions,
                    xmlContentsNew,
                    xsdDefinitionContents: Properties.Resources.repository_v8_xsd,
                    currentVersion,
                    targetVersion,
                    conversionAction: ConvertModel

                );
                currentVersion = targetVersion;
            }

            if (currentVersion == 9L)
            {
                targetVersion = currentVersion + 1;
                xmlContentsNew = UpgradeRepositoryXmlOneStep<RepositoryV9.iea_database_v, RepositoryV10.iea_database_v>(
                    owner,
                    executionOptions,
                    xmlContentsNew,
                    xsdDefinitionContents: Properties.Resources.repository_v9_xsd,
                    currentVersion,
                    targetVersion,
                    conversionAction: ConvertModel

                );
                currentVersion = targetVersion;
            }

            if (currentVersion == 10L)
            {
                targetVersion = currentVersion + 1;
                xmlContentsNew = UpgradeRepositoryXmlOneStep<RepositoryV10.iea_database_v, RepositoryV11.iea_database_v>(
                    owner,
                    executionOptions,
                    xmlContentsNew,
                    xsdDefinitionContents: Properties.Resources.repository_v10_xsd,
                    currentVersion,
                    targetVersion,
                    conversionAction: ConvertModel
                );
                currentVersion = targetVersion;
            }

            if (currentVersion == 11L)
            {
                targetVersion = currentVersion + 1;
                xmlContentsNew = UpgradeRepositoryXmlOneStep<RepositoryV11.iea_database_v, RepositoryV12.iea_database_v>(
                    owner,
                    executionOptions,
                    xmlContentsNew,
                    xsdDefinitionContents: Properties.Resources.repository_v11_xsd,
                    currentVersion,
                    targetVersion,
                    conversionAction: ConvertModel

                );
                currentVersion = targetVersion;
            }

            if (currentVersion == 12L)
            {
                targetVersion = currentVersion + 1;
                xmlContentsNew = UpgradeRepositoryXmlOneStep<RepositoryV12.iea_database_v, RepositoryV13.iea_database_v>(
                    owner,
                    executionOptions,
                    xmlContentsNew,
                    xsdDefinitionContents: Properties.Resources.repository_v12_xsd,
                    currentVersion,
                    targetVersion,
                    conversionAction: ConvertModel
                );
                currentVersion = targetVersion;
            }

            if (currentVersion == 13L)
            {
                targetVersion = currentVersion + 1;
                xmlContentsNew = UpgradeRepositoryXmlOneStep<RepositoryV13.iea_database_v, RepositoryV14.iea_database_v>(
                    owner,
                    executionOptions,
                    xmlContentsNew,
                    xsdDefinitionContents: Properties.Resources.repository_v13_xsd,
                    currentVersion,
                    targetVersion,
                    conversionAction: ConvertModel
                );
                currentVersion = targetVersion;
            }

            if (currentVersion == 14L)
            {
                targetVersion = currentVersion + 1;
                xmlContentsNew = UpgradeRepositoryXmlOneStep<RepositoryV14.iea_database_v, RepositoryV15.iea_database_v>(
                    owner,
                    executionOptions,
                    xmlContentsNew,
                    xsdDefinitionContents: Properties.Resources.repository_v14_xsd,
                    currentVersion,
                    targetVersion,
                    conversionAction: ConvertModel
                );
                currentVersion = targetVersion;
            }

            if (currentVersion == 15L)
            {
                targetVersion = currentVersion + 1;
                xmlContentsNew = UpgradeRepositoryXmlOneStep<RepositoryV15.iea_database_v, RepositoryV16.iea_database_v>(
                    owner,
                    executionOptions,
                    xmlContentsNew,
                    xsdDefinitionContents: Properties.Resources.repository_v15_xsd,
                    currentVersion,
                    targetVersion,
                    conversionAction: ConvertModel

                );
                currentVersion = targetVersion;
            }

            if (currentVersion == 16L)
            {
                targetVersion = currentVersion + 1;
                xmlContentsNew = UpgradeRepositoryXmlOneStep<RepositoryV16.iea_database_v, RepositoryV17.iea_database_v>(
                    owner,
                    executionOptions,
                    xmlContentsNew,
                    xsdDefinitionContents: Properties.Resources.repository_v16_xsd,
                    currentVersion,
                    targetVersion,
                    conversionAction: ConvertModel

                );
                currentVersion = targetVersion;
            }

            if (currentVersion == 17L)
            {
                targetVersion = currentVersion + 1;
                xmlContentsNew = UpgradeRepositoryXmlOneStep<RepositoryV17.iea_database_v, RepositoryV18.iea_database_v>(
                    owner,
                    executionOptions,
                    xmlContentsNew,
                    xsdDefinitionContents: Properties.Resources.repository_v17_xsd,
                    currentVersion,
                    targetVersion,
                    conversionAction: ConvertModel
                );
                currentVersion = targetVersion;
            }

            if (currentVersion == 18L)
            {
                targetVersion = currentVersion + 1;
                xmlContentsNew = UpgradeRepositoryXmlOneStep<RepositoryV18.iea_database_v, RepositoryV19.iea_database_v>(
                    owner,
                    executionOptions,
                    xmlContentsNew,
                    xsdDefinitionContents: Properties.Resources.repository_v18_xsd,
                    currentVersion,
                    targetVersion,
                    conversionAction: ConvertModel
                );
                currentVersion = targetVersion;
            }

            if (currentVersion == 19L)
            {
                targetVersion = currentVersion + 1;
                // The last step converts into the current, unversioned iea_database_v, the same
                // type UpgradeWorkbookRepository deserializes into. Adding a version means adding
                // a step here and moving the literal 20 used below and in
                // UpgradeWorkbookRepository.
                xmlContentsNew = UpgradeRepositoryXmlOneStep<RepositoryV19.iea_database_v, iea_database_v>(
                    owner,
                    executionOptions,
                    xmlContentsNew,
                    xsdDefinitionContents: Properties.Resources.repository_v19_xsd,
                    currentVersion,
                    targetVersion,
                    conversionAction: ConvertModel

                );
                currentVersion = targetVersion;
            }

            // Reaching 20 means either the chain completed or the input was already current; that
            // is only logged.
            if (currentVersion == 20L)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Upgrade repository from old version {currentVersion}. No conversion needed anymore.", "itgenrym010", null, null, null, null, LoggingLevel.Debug);
            }
            else if (currentVersion > 20L)
            {
                DraritixTrace.WriteLine(owner, executionOptions, $"Upgrade repository from old version {currentVersion}. No conversion path known.", "itgenrym011", null, null, null, null, LoggingLevel.Error);
                Exception javax = new DraritixSystemException(owner, executionOptions, "itgenrym006", StringifyFormat.FormatSafe(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_control_version_to_old_for_model, currentVersion));
                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, javax);
            }

            // targetVersion reports where the chain stopped. This equals the input version when no
            // step matched, for example 0 or 1.
            targetVersion = currentVersion;

            // Null old XML counts as length 0, so it never triggers the shrink check below.
            int oldXmlLength = (xmlContentsOld)?.Length ?? 0;
            int newXmlLength = xmlContentsNew.Length;
            // A smaller result is treated as data loss, but only for inputs above 10,000
            // characters: 12,000 → 11,500 throws, while 8,000 → 5,000 passes. The check runs after
            // all steps, so it compares the first input with the final output, not the sizes at
            // each step.
            if (oldXmlLength > 10000 && oldXmlLength > newXmlLength)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenrym004", $"The XML size of the repository decreased from {oldXmlLength:N0} to {newXmlLength:N0} during an upgrade, which never occurs.");
            }
        }

        /// <summary>
        /// General method which handles a migration to another version.
        /// </summary>
        /// <typeparam name="F">Class to convert from.</typeparam>
        /// <typeparam name="T">Class to convert to.</typeparam>
        /// <param name="owner">Current Draritix Producer global state.</param>
        /// <param name="executionOptions">Options controlling execution.</param>
        /// <param name="xmlContents">XML contents which should be of format <typeparamref name="F"/>.</param>
        /// <param name="xsdDefinitionContents">SCHEMATRON definition used to validate the contents.</param>
        /// <param name="fromVersion">Version to migrate from.</param>
        /// <param name="toVersion">Version to migrate to.</param>
        /// <param name="conversionAction">Action which converts from object model <typeparamref name="F"/> to <typeparamref name="T"/>.</param>
        /// <returns>Format of object <typeparamref name="T"/> at version <paramref name="toVersion"/>.</returns>
        public static string UpgradeRepositoryXmlOneStep<F, T>(
             GlobalState owner,
             ExecutionOptions executionOptions,
             string xmlContents,
             string xsdDefinitionContents,
             long fromVersion,
             long toVersion,
             Func<GlobalState, ExecutionOptions, F, T> conversionAction
            )
            where F : class
            where T : class
        {
            // One call performs exactly one version step; the caller supplies matching types,
            // schema and version numbers, and this method only uses the numbers for logging and
            // validation.
            DraritixTrace.WriteLine(owner, executionOptions, $"Upgrade repository from old version {fromVersion}.", "itgenrym012", null, null, null, null, LoggingLevel.Debug);

            // The validator's return value replaces the input, so the text it returns is what gets
            // deserialized.
            xmlContents = SchematronUtility.ValidateXmlAgainstSchematronXsd(owner, executionOptions, fromVersion, xsdDefinitionContents, xmlContents);

            DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Deserialize the database in the old version format. Original XML size is {0:N0} characters.", xmlContents.Length), "itgenrym013", null, null, null, xmlContents.Length, LoggingLevel.Debug);

            F oldModelInMemory;
            Exception exception;

            // F must declare its own public static Deserialize(string, out F, out Exception).
            // DeclaredOnly excludes inherited methods, and the by-ref types are needed to match
            // the two out parameters.
            var deserializeMethodInfo = typeof(F).GetMethod(
                "Deserialize",
                System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly,
                binder: null,
                new Type[] { typeof(String), typeof(F).MakeByRefType(), typeof(Exception).MakeByRefType() },
                null);
            // Reflection writes out-parameter values back into this array, which is why slots 1
            // and 2 are read after Invoke.
            object[] parametersForDeserializeMethodInfo = new object[] { xmlContents, null, null };
            if (deserializeMethodInfo == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenrym001", StringifyFormat.FormatSafe("Can not determine deserialization method for type {0}.", typeof(F).Name));
            }

            // Deserialize reports failure through its bool result instead of throwing. The
            // exception it hands back is rethrown with ExceptionDispatchInfo so its original stack
            // trace is kept.
            bool deserializationSucceeded = (bool)deserializeMethodInfo.Invoke(null, parametersForDeserializeMethodInfo);

            oldModelInMemory = (F)parametersForDeserializeMethodInfo[1];
            exception = (Exception)parametersForDeserializeMethodInfo[2];

            if (!deserializationSucceeded)
            {
                ExceptionDispatchInfo.Capture(exception).Throw();
            }

            DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Convert the model from version {0:N0} to {1:N0}.", fromVersion, toVersion), "itgenrym014", null, null, null, null, LoggingLevel.Debug);

            // This check comes after deserialization, so malformed XML fails first even when no
            // conversion action is given.
            if (conversionAction == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenrym002", $"Can not determine conversion action.");
            }

            // The conversion works on typed models, so field renames and restructuring between
            // adjacent versions live in the action, not in this method.
            var latestModelInMemory = conversionAction(owner, executionOptions, oldModelInMemory);

            DraritixTrace.WriteLine(owner, executionOptions, $"Generate XML results in the format of version {toVersion}.", "itgenrym015", null, null, null, null, LoggingLevel.Debug);

            // Save in new Schema.
            var xmlContentsNew = typeof(T).GetMethod(
                "Serialize",
                System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.DeclaredOnly
            );
            if (xmlContentsNew == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenrym003", StringifyFormat.FormatSafe("Can not determine serialization method for type {0}.", typeof(T).Name));
            }

            // The returned string is the new version's XML; UpgradeRepositoryXml feeds it into the
            // next step or returns it as the final result.
            String result = (String)xmlContentsNew.Invoke(latestModelInMemory, null);

            DraritixTrace.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe("Successfully migrated repository to version {0:N0}. Resulting XML size is {1:N0} characters.", toVersion, result.Length), "itgenrym016", null, null, null, result.Length, LoggingLevel.Debug);

            return result;
        }
    }
}
