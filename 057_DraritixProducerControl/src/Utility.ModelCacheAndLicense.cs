/*
 * Checks a model's license criteria against the running environment, reads the model repository
 * stored in a workbook, and keeps the per-workbook model cache of Utility. ValidateModelLicense
 * checks each license criterion set on the model through one shared mismatch handler. That handler
 * either throws a license exception or, for a privileged user, reports it and carries on.
 * GetModelCache looks up modelNamesToModelCache by the workbook's URL-encoded full name; on a miss
 * it reads the workbook repository and looks again. RemoveRepositorySettings drops that entry and
 * the entries of workbooks no longer open. The remaining helpers evaluate an extension location,
 * map a hook language and find a loaded assembly by path.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;
using System.Text;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms;

using Draritix.Producer.Data.Provider;
using Microsoft.Office.Interop.Excel;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Control specific utilities.
    /// </summary>
    public partial class Utility : UtilityBase
    {
        /// <summary>
        /// Checks every license criterion the model sets: start and end dates, provider, license
        /// codes, user, machine, draretro, application version and label, and build dates. An unset
        /// criterion is skipped. For an unprivileged user the first failing criterion throws, so
        /// later criteria are not checked. For a privileged user each failure is reported and
        /// checking goes on. If at least one criterion was set, a final informational license
        /// exception is reported but not thrown.
        /// </summary>
        private void ValidateModelLicense(Draritix.Basics.GlobalState currentOwner, 
            Draritix.Basics.ExecutionOptions currentExecutionOptions, 
            ModelCache modelCache, 
            iea_models_v modelToValidate)
        {
            // Local copies of the parameters that the handleMismatch lambda below captures.
            var model = modelToValidate;
            var owner = currentOwner;
            var executionOptions = currentExecutionOptions;

            if (modelCache == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty463", "Model cache cannot be null.");
            }

            if (model == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty464", "Model cannot be null.");
            }

            // Read once and captured by the lambda, so every criterion uses the same decision on
            // whether a mismatch blocks or is only reported.
            var allowChangingModelLicense = IsUserPrivileged(owner, executionOptions, "fenladex_control_accept_different_model_license");

            // Shared mismatch handler. The two ids are the exception ids for the blocked and
            // bypassed cases, parameterKey is the translated criterion name, and current and
            // required are the found and demanded values. Both values go into the message and into
            // the exception's Data.
            Action<string, string, string, object, object> handleMismatch = (blockedExceptionId, bypassedExceptionId, parameterKey, current, required) =>
            {
                // Allow users to specifically bypass this error.
                // Sometimes external factors change license criteria.

                var reason = new StringBuilder();
                string message;
                string messageinternalexceptionid;

                // A privileged user gets the message that also shows the required value. The
                // unprivileged message shows only the current value and the author.
                if (allowChangingModelLicense)
                {
                    message = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_control_draritix_model_license_dev_par4, 
                        parameterKey, 
                        current, 
                        required, 
                        model.mdl_author);
                    messageinternalexceptionid = bypassedExceptionId;
                }
                else
                {
                    message = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_control_draritix_model_license_par3, 
                        parameterKey, 
                        current, 
                        model.mdl_author);
                    messageinternalexceptionid = blockedExceptionId;
                }

                reason.Append(message);

                // Author contact data and the model's license notification are only appended when
                // set. The notification is set off by a blank line.
                if (!string.IsNullOrEmpty(model.mdl_author_contact_data))
                {
                    reason.Append(Environment.NewLine);
                    reason.Append(StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_control_contact_info_par1, model.mdl_author_contact_data));
                }

                if (!string.IsNullOrEmpty(model.mdl_license_notification))
                {
                    reason.Append(Environment.NewLine);
                    reason.Append(Environment.NewLine);
                    reason.Append(model.mdl_license_notification);
                }

                var reasonString = reason.ToString();

                // The model code is passed as the natural key, so the exception names the model it
                // refers to.
                var licenseException = new DraritixLicenceException(owner, executionOptions, messageinternalexceptionid, reasonString, naturalKey: model.mdl_code);

                // The Data entries record the failing criterion, both values and the model's
                // identity for whoever handles or logs the exception.
                licenseException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-validate-license-field", parameterKey);
                licenseException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-validate-license-value-current", current);
                licenseException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-validate-license-value-required", required);
                licenseException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-validate-model-code", model.mdl_code);
                licenseException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-validate-model-company", model.mdl_company);
                licenseException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-validate-model-author", model.mdl_author_contact_data);
                licenseException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-validate-model-name", model.mdl_name);

                // Bypass path: the exception is reported through ApplicationErrorHelper and the
                // lambda returns, so ValidateModelLicense moves on to the next criterion.
                // Otherwise the throw ends validation.
                if (allowChangingModelLicense)
                {
                    ApplicationErrorHelper.HandleUnexpectedException(owner, 
                        executionOptions, 
                        null, 
                        licenseException,
                        false,
                        null,
                        true);
                    return;
                }
                throw licenseException;
            };

            // Becomes true as soon as any criterion is set on the model, whether it passes or not.
            // It decides whether the informational exception at the end is reported.
            var modelMandatorySpecified = false;

            if (model.mdl_license_start_date.HasValue)
            {
                modelMandatorySpecified = true;

                // Compared in UTC against the stored start date. For example, a start date one day
                // ahead of now fails with "itgenuty465", or "itgenuty531" for a privileged user.
                if (DateTime.UtcNow < model.mdl_license_start_date)
                {
                    handleMismatch
                    (
                        "itgenuty465",
                        "itgenuty531",
                        DataContext.Current.Translations.fenladex_mdl_license_start_date,
                        DateTime.UtcNow,
                        model.mdl_license_start_date
                    );
                }
            }

            if (model.mdl_license_end_date.HasValue)
            {
                modelMandatorySpecified = true;

                // The license has ended once the current UTC time is later than the end date. A
                // time equal to the end date still passes.
                if (DateTime.UtcNow > model.mdl_license_end_date)
                {
                    handleMismatch
                    (
                        "itgenuty466",
                        "itgenuty532",
                        DataContext.Current.Translations.fenladex_mdl_license_end_date,
                        DateTime.UtcNow,
                        model.mdl_license_end_date
                    );
                }
            }

            // The active connection provider may be absent, so its name is read with a
            // null-conditional and can be null.
            IBasicProviderInfo provider = DataContext.Current.GetConnectionManager(owner, executionOptions)
                .ActiveConnectionProvider;

            var providerName = provider?.Name;

            if (!string.IsNullOrEmpty(model.mdl_license_provider))
            {
                modelMandatorySpecified = true;

                // Without an active provider name the check passes. Otherwise the names must match
                // exactly, because string != compares ordinally and case-sensitively.
                if (!string.IsNullOrEmpty(providerName) && model.mdl_license_provider != providerName)
                {
                    handleMismatch
                    (
                        "itgenuty467",
                        "itgenuty533",
                        DataContext.Current.Translations.fenladex_mdl_license_provider,
                        providerName,
                        model.mdl_license_provider
                    );
                }
            }

            // The model lists allowed license codes separated by commas. Each entry is put through
            // TrimAllWhitespaces and must equal the installed contract code. For example, "A1, B2"
            // accepts a contract code "B2".
            if (!string.IsNullOrEmpty(model.mdl_license_license_codes))
            {
                modelMandatorySpecified = true;
                var parts = model.mdl_license_license_codes.Split(',');

                var li = Draritix.Basics.LicenseUtility.GetLicenseInfo(owner, executionOptions);

                // Without license information or a contract code the check is skipped, although
                // the criterion still counts as set.
                if (li != null)
                {
                    if (!string.IsNullOrEmpty(li.LicenseContractCode))
                    {
                        if (!parts.Any(x => x.TrimAllWhitespaces() == li.LicenseContractCode))
                        {
                            handleMismatch
                            (
                                "itgenuty468",
                                "itgenuty534",
                                DataContext.Current.Translations.fenladex_mdl_license_license_code,
                                li.LicenseContractCode,
                                model.mdl_license_license_codes
                            );
                        }
                    }
                }
            }

            // Each comma-separated entry is matched against the Windows user name by
            // SqlUtility.MatchesValueLike. One matching entry is enough to pass.
            if (!string.IsNullOrEmpty(model.mdl_license_pattern_appl_users))
            {
                modelMandatorySpecified = true;
                var parts = model.mdl_license_pattern_appl_users.Split(',');

                if (!parts.Any(x => SqlUtility.MatchesValueLike(owner, executionOptions, Environment.UserName, x.TrimAllWhitespaces(), true)))
                {
                    handleMismatch
                    (
                        "itgenuty469",
                        "itgenuty536",
                        DataContext.Current.Translations.fenladex_mdl_license_pattern_appl_users,
                        Environment.UserName,
                        model.mdl_license_pattern_appl_users
                    );
                }
            }

            // Same entry-by-entry matching as for users, applied to the machine name.
            if (!string.IsNullOrEmpty(model.mdl_license_pattern_machine_name))
            {
                modelMandatorySpecified = true;
                var parts = model.mdl_license_pattern_machine_name.Split(',');

                if (!parts.Any(x => SqlUtility.MatchesValueLike(owner, executionOptions, Environment.MachineName, x.TrimAllWhitespaces(), true)))
                {
                    handleMismatch
                    (
                        "itgenuty470",
                        "itgenuty535",
                        DataContext.Current.Translations.fenladex_mdl_license_pattern_machine_name,
                        Environment.MachineName,
                        model.mdl_license_pattern_machine_name
                    );
                }
            }

            if (!string.IsNullOrEmpty(model.mdl_license_pattern_draretro))
            {
                modelMandatorySpecified = true;
                var parts = model.mdl_license_pattern_draretro.Split(',');

                // The draretro value is fetched inside the lambda and again for the message, so it
                // is read once per entry tried and once more on a mismatch.
                if (!parts.Any(x => SqlUtility.MatchesValueLike(owner, executionOptions, Draritix.Basics.DraretroUtility.GetDraretro(owner, executionOptions), x.TrimAllWhitespaces(), true)))
                {
                    handleMismatch
                    (
                        "itgenuty471",
                        "itgenuty537",
                        DataContext.Current.Translations.fenladex_mdl_license_pattern_draretro,
                        Draritix.Basics.DraretroUtility.GetDraretro(owner, executionOptions),
                        model.mdl_license_pattern_draretro
                    );
                }
            }

            if (!string.IsNullOrEmpty(model.mdl_license_pattern_appl_version))
            {
                modelMandatorySpecified = true;
                var parts = model.mdl_license_pattern_appl_version.Split(',');

                // The version criterion is matched against the short application version. The
                // label criterion below is matched against GetApplicationVersion with the
                // arguments false and null.
                if (!parts.Any(x => SqlUtility.MatchesValueLike(owner, executionOptions, Draritix.Basics.Application.GetApplicationVersionShort(owner, executionOptions), x.TrimAllWhitespaces(), true)))
                {
                    handleMismatch
                    (
                        "itgenuty472",
                        "itgenuty538",
                        DataContext.Current.Translations.fenladex_mdl_license_pattern_appl_version,
                        Draritix.Basics.Application.GetApplicationVersionShort(owner, executionOptions),
                        model.mdl_license_pattern_appl_version
                    );
                }
            }

            if (!string.IsNullOrEmpty(model.mdl_license_pattern_appl_label))
            {
                modelMandatorySpecified = true;
                var parts = model.mdl_license_pattern_appl_label.Split(',');

                if (!parts.Any(x => SqlUtility.MatchesValueLike(owner, executionOptions, Draritix.Basics.Application.GetApplicationVersion(owner, executionOptions, false, null), x.TrimAllWhitespaces(), true)))
                {
                    handleMismatch
                    (
                        "itgenuty473",
                        "itgenuty539",
                        DataContext.Current.Translations.fenladex_mdl_license_pattern_appl_label,
                        Draritix.Basics.Application.GetApplicationVersion(owner, executionOptions, false, null),
                        model.mdl_license_pattern_appl_label
                    );
                }
            }

            // Build dates are compared with the build date of the assembly holding this class.
            // When that date is unknown, both build checks pass, yet the criterion still counts as
            // set.
            if (model.mdl_license_build_start_date != null || model.mdl_license_build_end_date != null)
            {
                modelMandatorySpecified = true;
                var info = AssemblyInfo.FromAssembly(owner, executionOptions, GetType().Assembly);

                if (model.mdl_license_build_start_date != null)
                {
                    if (info.BuildDateUtc != null && info.BuildDateUtc < model.mdl_license_build_start_date)
                    {
                        handleMismatch
                        (
                            "itgenuty474",
                            "itgenuty540",
                            DataContext.Current.Translations.fenladex_mdl_license_build_start_date,
                            info.BuildDateUtc,
                            model.mdl_license_build_start_date
                        );
                    }
                }

                if (model.mdl_license_build_end_date != null)
                {
                    if (info.BuildDateUtc != null && info.BuildDateUtc > model.mdl_license_build_end_date)
                    {
                        handleMismatch
                        (
                            "itgenuty475",
                            "itgenuty541",
                            DataContext.Current.Translations.fenladex_mdl_license_build_end_date,
                            info.BuildDateUtc,
                            model.mdl_license_build_end_date
                        );
                    }
                }
            }

            // Reported at LoggingLevel.Info rather than thrown, so a model with license criteria
            // leaves a record each time it is validated, even when all criteria pass.
            if(modelMandatorySpecified)
            {
                var modelLicenseSpecifiedException = new DraritixLicenceException(owner, executionOptions,
                                "itgenlic338", DataContext.Current.Translations.fenladex_lic338_user_message,
                                naturalKey: model.mdl_code);

                modelLicenseSpecifiedException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-validate-model-code", model.mdl_code);
                modelLicenseSpecifiedException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-validate-model-company", model.mdl_company);
                modelLicenseSpecifiedException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-validate-model-author", model.mdl_author_contact_data);
                modelLicenseSpecifiedException.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-validate-model-name", model.mdl_name);

                ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, modelLicenseSpecifiedException,
                        false, null, false, null, LoggingLevel.Info);
            }
        }

        /// <summary>
        /// Returns the model repository XML stored in the workbook's "DRARITIX_REPOSITORY" XML
        /// property, or null when that property is missing or empty.
        /// </summary>
        public string ReadRepositoryAsString(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Workbook workbook)
        {
            var value = GetXmlPropertyValue(owner, executionOptions, workbook, "DRARITIX_REPOSITORY");

            if (!string.IsNullOrEmpty(value))
            {
                // The property holds a serialized ModelStorage whose Payload is undone in the
                // reverse order of storing. It is decrypted first, then decompressed, then decoded
                // as UTF-8 without a byte order mark. Swapping the first two steps would hand
                // ciphertext to the decompressor.
                var modelStorage = value.FromXml<ModelStorage>(owner, executionOptions, true);

                var modelStorageProtectedBytes = modelStorage.Payload;
                var modelStorageCompressedBytes = SecurityUtility.DecryptFixedKey(owner, executionOptions, modelStorageProtectedBytes);
                var modelStorageXmlBytes = CompressionUtility.DecompressBytes(owner, executionOptions, modelStorageCompressedBytes);
                var modelStorageXml = EncodingUtility.Utf8NoBom.GetString(modelStorageXmlBytes);

                return modelStorageXml;

            }

            return null;
        }

        /// <summary>
        /// Runs the hook location through EvaluateScriptingExpression and returns the evaluated
        /// text. Debug lines before and after show the raw expression and its result side by side.
        /// </summary>
        private string EvaluateExtensionLocation(GlobalState currentOwner,
            ExecutionOptions currentExecutionOptions,
            string hookLocationUrl)
        {
            var result = hookLocationUrl;

            var owner = currentOwner;
            var executionOptions = currentExecutionOptions;

            owner.WriteDebugLine(
                executionOptions,
                $"Expression for extension location is '{result}' before evaluation.",
                logbit: "itgenuct128");

            result = EvaluateScriptingExpression(owner, executionOptions, result);

            owner.WriteDebugLine(
                executionOptions,
                $"Expression for extension location is '{result}' after evaluation.",
                logbit: "itgenuct129");

            return result;
        }

        /// <summary>
        /// Only PowerShell and CSharp hooks map to a compiler language. A missing language throws
        /// "itgencuy018", and any other enum value throws "itgenuty003" with that value in the
        /// message.
        /// </summary>
        private CompilerLanguage GetCompilerLanguage(
            GlobalState owner,
            ExecutionOptions executionOptions,
            iea_hooks_vHok_language? hookLanguage)
        {
            if (!hookLanguage.HasValue)
            {
                throw new ValidationException(owner, executionOptions, "itgencuy018", DataContext.Current.Translations.fenladex_control_comp_language_missing);
            }

            CompilerLanguage language;

            switch (hookLanguage)
            {
                case iea_hooks_vHok_language.PowerShell:

                    language = CompilerLanguage.PowerShell;
                    break;

                case iea_hooks_vHok_language.CSharp:

                    language = CompilerLanguage.CSharp;
                    break;

                default:

                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenuty003",
                        StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_control_comp_language_unknown_par1, hookLanguage));
            }

            return language;
        }

        /// <summary>
        /// Returns the first loaded assembly whose Location equals the given path, ignoring case,
        /// or null if none does.
        /// </summary>
        private System.Reflection.Assembly FindLoadedAssemblyByLocation(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string location)
        {
            var result = AppDomain.CurrentDomain.GetAssemblies();

            foreach (var item in result)
            {
                // Assembly.Location can throw for some assemblies, for example dynamic ones. Such
                // an error is reported and the scan goes on with the next assembly instead of
                // failing.
                try
                {
                    if (item.Location.Equals(location, StringComparison.OrdinalIgnoreCase))
                    {
                        return item;
                    }
                }
                catch (Exception ex)
                {
                    ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, ex);
                }
            }
            return null;
        }

        /// <summary>
        /// The cache key is workbook.FullNameURLEncoded. A null workbook returns null. A hit is
        /// returned without touching the workbook. With readIfNotFound false a miss returns null
        /// instead of reading.
        /// </summary>
        public ModelCache GetModelCache(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook, SystemWorkingContext context = null, bool readIfNotFound = true, bool readIfNeedsUpgrade = true)
        {
            if (workbook == null)
            {
                return null;
            }

            if (modelNamesToModelCache.TryGetValue(workbook.FullNameURLEncoded, out ModelCache result))
            {
                return result;
            }

            if (!readIfNotFound)
            {
                return null;
            }

            // The working context is created for this read and disposed by the using block when
            // the read ends. readIfNeedsUpgrade is passed through to the repository read.
            using (context = Current.CreateSystemWorkingContext(owner, executionOptions, workbook, context))
            {
                var ok = ReadWorkbookRepository(owner, executionOptions, context, workbook, readIfNeedsUpgrade);

                if (!ok)
                {
                    owner.WriteLogLine(executionOptions, $"Reading repository failed.", logbit: "itgenuct130", logLevel: LoggingLevel.Warning);
                    return null;
                }
            }

            // The cache is looked up again, so a successful read is expected to have registered
            // the model cache under the same key. If it did not, a warning is logged and null is
            // returned.
            if (modelNamesToModelCache.TryGetValue(workbook.FullNameURLEncoded, out result))
            {
                return result;
            }

            owner.WriteLogLine(
                executionOptions,
                $"Model cache could not be established using the workbook due to previously reported errors. Returning without model cache.",
                logbit: "itgenuct131",
                logLevel: LoggingLevel.Warning);

            return null;
        }

        /// <summary>
        /// Removes the cache entry of the given workbook, then sweeps out entries whose workbooks
        /// are no longer open.
        /// </summary>
        public void RemoveRepositorySettings(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook)
        {
            owner.WriteDebugLine(executionOptions, $"Remove repository settings for workbook '{workbook.FullName}'.", logbit: "itgenuct132");

            modelNamesToModelCache.Remove(workbook.FullNameURLEncoded);

            // Clean up all 'random' workbooks which are no longer there.

            var toBeRemoved = new List<string>();

            // Keys are collected first and removed after the loop, so the collection is not
            // changed while it is being enumerated.
            foreach (var pair in modelNamesToModelCache)
            {
                try
                {
                    if (!IsWorkbookStillOpen(owner, executionOptions, pair.Value?.Workbook))
                    {
                        toBeRemoved.Add(pair.Key);
                    }
                }
                catch (COMException ex)
                {
                    owner.WriteLogLine(executionOptions,
                        $"Could not establish whether the workbook registered under '{pair.Key}' is still open: {ex}. Its repository settings are kept.",
                        logbit: "itgenuct339", logLevel: LoggingLevel.Warning, logAreas: LoggingTags.ExceptionHandlingTags);
                }
            }

            foreach (var z in toBeRemoved)
            {
                owner.WriteDebugLine(executionOptions, $"Remove repository settings registered under '{z}'; that workbook is no longer open.", logbit: "itgenuct336");

                modelNamesToModelCache.Remove(z);
            }
        }
    }
}
