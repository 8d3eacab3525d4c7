/*
 * Runs a model's startup triggers once a database connection is open, and checks the software
 * recorded in a model against the running application. RunModelStartupTriggersWhenNecessary uses
 * the ModelCache.NeedsToRunStartupTriggers flag so the two triggers fire once per cache.
 * CheckSoftwareBrand compares the model's stored software description with the top-level
 * assembly's Product. On a mismatch it either closes the workbook and throws a licence exception,
 * or passes a warning to the error handler and leaves the model alone. A model with no description
 * is stamped through UpdateSoftwareUsed, which copies the assembly details into the model and
 * counts what changed.
 */
using System;
using System.Windows.Forms;

using Microsoft.Office.Interop.Excel;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Control.Integration;
using Draritix.Producer.ExcelIntegration;
using Draritix.Producer.Windows.Forms;
using Draritix.Producer.Windows.Forms.Query;
using Draritix.Producer.Windows.Forms.Help;
using Draritix.Producer.Windows.Forms.Blueprints;
using Draritix.Producer.Windows.Forms.Producing;
using Draritix.Producer.Windows.Forms.Querying;
using Draritix.SqlParser;
using Microsoft.Office.Core;
using Draritix.Basics.PartialParsing;

using Draritix.Producer.Windows.Forms.Receiving;
using Draritix.Download;
using Draritix.Server;
using Draritix.Data.Functions.Blueprints;
using Draritix.Cryptography;
using Microsoft.Office.Tools.Excel;
using Draritix.Data.Functions;
using Draritix.Producer.Controlling.Key;
using Draritix.Basics.Parsing;
using Draritix.Data.Display;
using Draritix.Producer;
using ErrorCodes = Draritix.Producer.Control.Messages.MessageCodes; // the add-in's message codes, under their older name

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Utility to control all described methods.
    /// </summary>
  public partial class Utility : UtilityBase
  {
    /// <summary>
    /// Runs parameter triggers on models when applicable.
    /// Is done here and not in cache since we need to raise an evet which is listened to by environment classes.
    /// </summary>
    public void RunModelStartupTriggersWhenNecessary(
            GlobalState owner,
            ExecutionOptions executionOptions,
            ModelCache modelCache)
    {
        // All three conditions must hold, otherwise nothing happens and the flag stays set, so a
        // later call can still run the triggers once a model is loaded and the connection is open.
        if (  modelCache.NeedsToRunStartupTriggers
           && modelCache.Model != null
           && DataContext.Current.GetConnectionManager(owner, executionOptions).IsOpened
           )
        {
            iea_models_v model = modelCache.Model;

            // Avoid possible recurring dispatch.

            modelCache.NeedsToRunStartupTriggers = false;

            // The after-connect trigger always runs before the after-open-workbook trigger, each
            // with parameters freshly fetched from ModelRepository for the cache's settings; since
            // the flag is already cleared, a failing trigger is not retried by a later call.
            Utility.Current.RunTrigger(
                owner,
                executionOptions,
                "fenladex_control_model_triggers", // Title for the dialog.
                TriggerType.AfterConnectDatabase,
                DataContext.Current.Translations.fenladex_on_after_connect_database,
                null,                                                           // Info field.
                null,                                                           // Url.
                ModelRepository.GetParameters(owner, executionOptions, modelCache.Settings),
                model.mdl_on_after_connect_database);

            // Run the after open workbook model trigger.

            Utility.Current.RunTrigger(
                 owner,
                 executionOptions,
                "fenladex_control_model_triggers",  // Title for the dialog.
                TriggerType.AfterOpenWorkbook,
                DataContext.Current.Translations.fenladex_on_after_open_workbook,
                null,                                                           // Info field.
                null,                                                           // url
                ModelRepository.GetParameters(owner, executionOptions, modelCache.Settings),
                model.mdl_on_after_open_workbook);
        }
    }

    /// <summary>
    /// Validates both arguments, then ends in one of four ways: licence exception with the workbook
    /// closed, a reported warning, stamping the model with this application's details, or doing
    /// nothing when the descriptions already match.
    /// </summary>
    private void CheckSoftwareBrand(GlobalState owner, ExecutionOptions executionOptions, ModelCache modelCache, iea_models_v model)
    {
        // Each null argument throws its own message code, so the log shows which one was missing.
        if (modelCache == null)
        {
            throw new DraritixSystemException(owner, executionOptions, ErrorCodes.itgenuty460, "Model cache cannot be null.");
        }

        if (model == null)
        {
            throw new DraritixSystemException(owner, executionOptions, ErrorCodes.itgenuty461, "Model cannot be null.");
        }

        // When no top-level assembly information is available the whole check is skipped and the
        // model is neither compared nor stamped.
        AssemblyInfo aiApplication = AssemblyInfo.GetTopLevelAssemblyInformation(owner, executionOptions);

        if (aiApplication != null)
        {
            // A null or empty description means no software has been recorded in the model yet,
            // which sends control to the stamping branch below instead of the comparison.
            if (!String.IsNullOrEmpty(model.mdl_used_software_description))
            {
                string applicationProduct = aiApplication.Product;

                // The string comparison is ordinal and case-sensitive, so descriptions differing
                // only in letter case still count as a mismatch.
                if (model.mdl_used_software_description != applicationProduct)
                {
                    // OEM Restrictions are ignored when developing.

                    bool isChangePrivileged = IsUserPrivileged(owner, executionOptions, "fenladex_control_accept_different_brand");

                    // Only an OEM application brand combined with a user lacking the
                    // accept-different-brand privilege leads to the hard failure; a non-OEM brand
                    // or a privileged user falls through to the warning path.
                    if (ProductBrand.GetApplicationBrand(owner, executionOptions).Oem && !isChangePrivileged)
                    {
                        // Both the message and the request text take the model's recorded
                        // description as the first argument and the running application's product
                        // as the second.
                        string message = StringifyFormat.FormatSafe(
                            DataContext.Current.Translations.fenladex_control_invalid_software_used_par2,
                            model.mdl_used_software_description,
                            applicationProduct);

                        string messageRequest = StringifyFormat.FormatSafe(
                            DataContext.Current.Translations.fenladex_control_invalid_software_used_request_par2,
                            model.mdl_used_software_description,
                            applicationProduct);

                        // When we don't close, we may not see the message that appears for a date mismatch.
                        // -> Exception in CheckErrorState executed twice.
                        // For that reason immediately close.

                        CloseWorkbook(owner, executionOptions, modelCache.Workbook, false);

                        // Logs the model's recorded software details at error level before
                        // throwing, so the log keeps both sides of the mismatch.
                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"Model used software build date {model.mdl_used_software_build_date}, used license contract code '{model.mdl_used_software_license_code}', product '{model.mdl_used_software_product}', release '{model.mdl_used_software_release}', trademark '{model.mdl_used_software_trademark}'.",
                            ErrorCodes.itgenuct117,
                            null,
                            null,
                            null,
                            null,
                            LoggingLevel.Error);

                        // The second entry records the running assembly's build configuration,
                        // build date and tag for comparison with the model values above.
                        DraritixTrace.WriteLine(
                            owner, executionOptions,
                            $"Assembly build configuration '{aiApplication.Configuration}', built on {aiApplication.BuildDateUtc}, tag '{aiApplication.BuildTag}'.",
                            ErrorCodes.itgenuct118,
                            null,
                            null,
                            null,
                            null,
                            LoggingLevel.Error);

                        // The exception carries the user message, the request text and the
                        // application product; the Data entries below attach the running
                        // assembly's details for whoever catches it.
                        DraritixLicenceException exception = new (owner, executionOptions, ErrorCodes.itgenlic326, message, messageRequest, null, null, applicationProduct);

                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-assembly-description-short", aiApplication.DescriptionShort);
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-assembly-description", aiApplication.Description);
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-assembly-title", aiApplication.Title);
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-assembly-trademark", aiApplication.Trademark);
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-assembly-version", aiApplication.VersionThreeDigits);
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-assembly-build-date", aiApplication.BuildDateUtc);
                        exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-assembly-product", aiApplication.Product);

                        // By this point the workbook is already closed, so the caller receives the
                        // exception with the workbook gone.
                        throw exception;
                    }

                    // Reached only when the brand is not OEM or the user holds the privilege.
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Do not close on an OEM model when you are not using an OEM license and can change the brand and product.",
                        ErrorCodes.itgenuct119,
                        null,
                        null,
                        null,
                        null,
                        LoggingLevel.Warning);

                    // Give warning when not privileged to change where we're warning.

                    string warningMessage = StringifyFormat.FormatSafe(
                        DataContext.Current.Translations.fenladex_control_invalid_software_used_dev_par2,
                        model.mdl_used_software_description,
                        applicationProduct);

                    // The warning path uses separate translation entries from the error path,
                    // again with the model value first and the application product second.
                    string warningMessageRequest = StringifyFormat.FormatSafe(
                        DataContext.Current.Translations.fenladex_control_invalid_software_used_request_upd_par2,
                        model.mdl_used_software_description,
                        applicationProduct);

                    // Same details as the error path, logged at warning level under their own
                    // message codes.
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        $"Model used software build date {model.mdl_used_software_build_date}, used license contract code '{model.mdl_used_software_license_code}', product '{model.mdl_used_software_product}', release '{model.mdl_used_software_release}', trademark '{model.mdl_used_software_trademark}'.",
                        ErrorCodes.itgenuct120,
                        null,
                        null,
                        null,
                        null,
                        LoggingLevel.Warning);

                    DraritixTrace.WriteLine(
                        owner, executionOptions,
                        $"Assembly build configuration '{aiApplication.Configuration}', built on {aiApplication.BuildDateUtc}, tag '{aiApplication.BuildTag}'.",
                        ErrorCodes.itgenuct121,
                        null,
                        null,
                        null,
                        null,
                        LoggingLevel.Warning);

                    // This exception is never thrown; it is only built to carry the warning and
                    // the assembly details to the error handler.
                    Exception exceptionWarning = new DraritixLicenceException(owner, executionOptions, ErrorCodes.itgenlic329, warningMessage, warningMessageRequest, null, null, applicationProduct);

                    exceptionWarning.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-assembly-description-short", aiApplication.DescriptionShort);
                    exceptionWarning.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-assembly-description", aiApplication.Description);
                    exceptionWarning.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-assembly-title", aiApplication.Title);
                    exceptionWarning.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-assembly-trademark", aiApplication.Trademark);
                    exceptionWarning.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-assembly-version", aiApplication.VersionThreeDigits);
                    exceptionWarning.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-assembly-build-date", aiApplication.BuildDateUtc);
                    exceptionWarning.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-assembly-product", aiApplication.Product);

                    // Reporting through HandleUnexpectedException shows the warning without
                    // unwinding this method.
                    ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exceptionWarning);

                    // Returning here leaves the model's recorded software untouched, so the
                    // mismatching description is not overwritten with this application's product.
                    return;
                }
            }
            else
            {
                // Add.
                int changeCount;
                // Both counts are discarded by this caller; only the changes written into the
                // model matter here.
                int essentialChangeCount;

                // Stamping happens only in this empty-description branch, never after a mismatch.
                UpdateSoftwareUsed(owner, executionOptions, model, aiApplication, out changeCount, out essentialChangeCount);
            }
        }
    }

    /// <summary>
    /// Checks six recorded fields one by one; each field that differs from the assembly is logged
    /// with its old and new value, overwritten, and counted in changeCount, while license code,
    /// product and trademark also count in essentialChangeCount. Example: a model stamped by
    /// another build of the same product and licence, differing only in build date and release,
    /// gives changeCount 2 and essentialChangeCount 0; when all six fields differ the result is 6
    /// and 3.
    /// </summary>
    public static void UpdateSoftwareUsed(GlobalState owner, ExecutionOptions executionOptions, iea_models_v model, AssemblyInfo ai, out int changeCount, out int essentialChangeCount)
    {
        // Both out values start at zero, so they count only the changes made by this call.
        changeCount = 0;
        essentialChangeCount = 0;

        // The description is taken from Product, so after stamping both fields hold the same
        // value, yet only the product change counts as essential.
        string applicationBrand = ai.Product;

        if (model.mdl_used_software_build_date != ai.BuildDateUtc)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                $"Change software build date in model from '{model.mdl_used_software_build_date}' to '{ai.BuildDateUtc}'.",
                ErrorCodes.itgenuct122,
                null,
                null,
                null,
                null,
                LoggingLevel.Info);

            // The build date is overwritten without touching the essential count, so a
            // build-date-only change gives changeCount 1 and essentialChangeCount 0.
            model.mdl_used_software_build_date = ai.BuildDateUtc;
            changeCount++;
        }

        if (model.mdl_used_software_description != applicationBrand)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Change software description in model from '" + model.mdl_used_software_description + "' to '" + applicationBrand + "'.",
                ErrorCodes.itgenuct123,
                null,
                null,
                null,
                null,
                LoggingLevel.Info);

            // A description change counts in changeCount only, even though it is the value
            // CheckSoftwareBrand compares against.
            model.mdl_used_software_description = applicationBrand;
            changeCount++;
        }

        if (model.mdl_used_software_license_code != ai.LicenseCode)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Change software license code in model from '" + model.mdl_used_software_license_code + "' to '" + ai.LicenseCode + "'.",
                ErrorCodes.itgenuct124,
                null,
                null,
                null,
                null,
                LoggingLevel.Info);

            model.mdl_used_software_license_code = ai.LicenseCode;
            changeCount++;

            // A license code change is one of the three essential changes.
            essentialChangeCount++;
        }

        if (model.mdl_used_software_product != ai.Product)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Change software product in model from '" + model.mdl_used_software_product + "' to '" + ai.Product + "'.",
                ErrorCodes.itgenuct125,
                null,
                null,
                null,
                null,
                LoggingLevel.Info);

            model.mdl_used_software_product = ai.Product;
            changeCount++;

            // A product change counts as essential, as does the license code above and the
            // trademark below.
            essentialChangeCount++;
        }

        // The release is stored from VersionLabel, whereas the exception data above reports
        // VersionThreeDigits.
        if (model.mdl_used_software_release != ai.VersionLabel)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Change software release in model from '" + model.mdl_used_software_release + "' to '" + ai.VersionLabel + "'.",
                ErrorCodes.itgenuct126,
                null,
                null,
                null,
                null,
                LoggingLevel.Info);

            model.mdl_used_software_release = ai.VersionLabel;
            changeCount++;
        }

        if (model.mdl_used_software_trademark != ai.Trademark)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Change software trademark in model from '" + model.mdl_used_software_trademark + "' to '" + ai.Trademark + "'.",
                ErrorCodes.itgenuct127,
                null,
                null,
                null,
                null,
                LoggingLevel.Info);

            model.mdl_used_software_trademark = ai.Trademark;
            changeCount++;

            // The trademark is the last of the three fields that raise essentialChangeCount.
            essentialChangeCount++;
        }
    }
}
}
