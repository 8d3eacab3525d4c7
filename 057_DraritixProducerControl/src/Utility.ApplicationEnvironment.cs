/*
 * Supplies application-level behaviour for an Excel add-in. It picks logos from the product brand
 * and the connection provider, and decides which Excel names are left out of publishing. It reads
 * the host Excel version once and caches it, runs compatibility checks that report exceptions
 * instead of throwing them, and exposes per-user settings with fixed defaults. Working contexts
 * are kept as a stack in systemWorkingContext: CreateSystemWorkingContext pushes one and
 * FreeSystemWorkingContext pops one, and IsSystemCurrentlyWorking is true while any is open.
 * InstallModel pushes its own context, then upgrades the workbook's repository, reads it, and
 * installs handlers and then components.
 */
using System;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Office;

using Draritix.Producer.Windows.Forms;

using Excel = Microsoft.Office.Interop.Excel;

using Microsoft.Office.Interop.Excel;

using DataContext = Draritix.Producer.Data.DataContext;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// Draritix Producer for Draritix Control utility extension methods.
    /// </summary>
    public partial class Utility : UtilityBase
    {
        /// <summary>
        /// The logo in medium size of the current application.
        /// </summary>
        public override Bitmap GetApplicationVariantLogoMedium(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string ultimateProvider = null)
        {
            // The connection manager is fetched on every call, even when a provider name is passed
            // in, but it is only asked for a name when ultimateProvider is null.
            var connectionManager = DataContext.Current.GetConnectionManager(owner, executionOptions);

            // Passing ultimateProvider skips the lookup. The comparisons below are exact and
            // case-sensitive, so "exactonline" matches none of them and falls through to the
            // generic logo.
            var ultProvider = ultimateProvider ?? connectionManager.GetUltimateConnectionProviderName(owner, executionOptions);

            // The OEM check comes before any provider check, so an OEM brand always gets the
            // generic medium logo, even for a known provider.
            if (ProductBrand.GetApplicationBrand(owner, executionOptions).Oem)
            {
                return GetApplicationLogoMedium(owner, executionOptions);
            }

            // All three Exact Online provider variants share the single control_exact_32 resource.
            if (ultProvider == "ExactOnline" || ultProvider == "ExactOnlineRest" || ultProvider == "ExactOnlineAll")
            {
                return Properties.Resources.control_exact_32;
            }

            if (ultProvider == "Twinfield")
            {
                return Properties.Resources.control_twinfield_32;
            }

            if (ultProvider == "Reeleezee")
            {
                return Properties.Resources.control_reeleezee_32;
            }


            if (ultProvider == "Salesforce")
            {
                return Properties.Resources.control_salesforce_32;
            }

            // Any other provider name, including null, falls back to the brand's medium logo.
            return GetApplicationLogoMedium(owner, executionOptions);
        }

        /// <summary>
        /// The logo in large size of the current application.
        /// </summary>
        public override Bitmap GetApplicationLogoLarge(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Three known brands get fixed bitmaps. Every other brand, Exact excluded, gets a
            // seasonal choice.
            switch (ProductBrand.GetApplicationBrand(owner, executionOptions).KnownProductBrand)
            {
                case KnownProductBrand.Zenlalix:
                    return Producer.Windows.Forms.Properties.Resources.logo_zenlalix_64x64;

                case KnownProductBrand.CyteMex:
                    return Producer.Windows.Forms.Properties.Resources.cytemex_64;

                case KnownProductBrand.Exact:
                    return Properties.Resources.excel_addin_for_exact_64;

                default:
                    // The helper chooses among the default, Christmas and New Year bitmaps. The
                    // rule for choosing is inside ChooseSeasonalBitmap.
                    return Producer.Windows.Forms.WindowsUIHelper.ChooseSeasonalBitmap(
                        Properties.Resources.excel_addin_64,
                        Properties.Resources.excel_addin_64_christmas,
                        Properties.Resources.excel_addin_64_newyear);
            }
        }

        /// <summary>
        /// Determines whether a <see cref="Excel.ListObject"/> must be formatted.
        /// </summary>
        /// <param name="owner">Owner in the execution tree.</param>
        /// <param name="executionOptions">Options for the execution.</param>
        /// <param name="listObject">Excel list object to test.</param>
        /// <returns>If true, do <b>not</b> format the list object.</returns>
        internal bool DoNotFormat(GlobalState owner, ExecutionOptions executionOptions, Excel.ListObject listObject)
        {
            // The result is false for any input, including a null list object, so every list
            // object is formatted.
            return false;
        }

        /// <summary>
        /// Determines whether a name must be published.
        /// </summary>
        /// <param name="owner">Owner in the execution tree.</param>
        /// <param name="executionOptions">Options for the execution.</param>
        /// <param name="excelName">Excel name to test.</param>
        /// <returns>If true, do <b>not</b> publish this name.</returns>
        internal bool DoNotPublish(
            GlobalState owner,
            ExecutionOptions executionOptions,
            Excel.Name excelName)
        {
            // A null name counts as publishable (false) instead of raising an error.
            if (excelName == null)
            {
                return false;
            }

            // The name is tested as Excel returns it. For a sheet-scoped name that text includes
            // the sheet prefix, such as "Sheet1!Print_Area", which the EndsWith tests below depend
            // on.
            var strippedName = excelName.Name;

            // Names Excel generates with the "_xlfn." prefix for newer worksheet functions are
            // never published.
            if (strippedName.StartsWith("_xlfn."))
            {
                return true;
            }

            // Names starting "wvu." (for example "wvu.Custom1") are skipped, and so are the "wrn."
            // names below.
            if (strippedName.StartsWith("wvu."))
            {
                return true;
            }

            if (strippedName.StartsWith("wrn."))
            {
                return true;
            }

            // The leading "!" means only sheet-scoped names match, such as
            // "Sheet1!_FilterDatabase". A bare "_FilterDatabase" without a sheet prefix is
            // published.
            if (strippedName.EndsWith("!_FilterDatabase"))
            {
                return true;
            }

            // There is no "!" here, so both "Print_Area" and "Sheet1!Print_Area" match. So does
            // any user name that merely ends in that text, such as "My_Print_Area".
            if (strippedName.EndsWith("Print_Area"))
            {
                return true;
            }

            // "Print_Titles" does not end with "Print_Title", so both spellings need their own
            // test.
            if (strippedName.EndsWith("Print_Title"))
            {
                return true;
            }

            if (strippedName.EndsWith("Print_Titles"))
            {
                return true;
            }

            // Like _FilterDatabase, only the sheet-scoped form such as "Sheet1!Criteria" is
            // caught.
            if (strippedName.EndsWith("!Criteria"))
            {
                return true;
            }

            // Every name that matches none of the patterns above is published.
            return false;
        }

        /// <summary>
        /// The logo in large size of the current application.
        /// </summary>
        public Bitmap GetApplicationVariantLogoLarge(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string ultimateProvider = null)
        {
            // Unlike the medium variant, the connection manager is resolved only when no provider
            // name is passed in.
            var ultProvider = ultimateProvider ?? DataContext.Current.GetConnectionManager(owner, executionOptions).GetUltimateConnectionProviderName(owner, executionOptions);

            // OEM brands always get the generic large logo, whatever the provider.
            if (ProductBrand.GetApplicationBrand(owner, executionOptions).Oem)
            {
                return GetApplicationLogoLarge(owner, executionOptions);
            }

            if (ultProvider == "ExactOnline" || ultProvider == "ExactOnlineRest" || ultProvider == "ExactOnlineAll")
            {
                return Properties.Resources.control_exact_64;
            }

            if (ultProvider == "Twinfield")
            {
                return Properties.Resources.control_twinfield_64;
            }

            if (ultProvider == "Reeleezee")
            {
                return Properties.Resources.control_reeleezee_64;
            }


            if (ultProvider == "Salesforce")
            {
                return Properties.Resources.control_salesforce_64;
            }

            // Unknown or null providers fall back to the brand-dependent large logo, which may be
            // seasonal.
            return GetApplicationLogoLarge(owner, executionOptions);
        }

        /// <summary>
        /// Logo for feedback.
        /// </summary>
        public override Bitmap GetApplicationFeedbackLogo(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The same feedback bitmap is returned for every brand.
            return Producer.Windows.Forms.Properties.Resources.feedback_leeg_413x78;
        }

        /// <summary>
        /// The major technical version of the current application.
        /// </summary>
       public Version GetOfficeVersion(
            GlobalState owner,
            ExecutionOptions executionOptions)
        {
            // After a successful read the version is cached in officeVersion, and later calls
            // return it without touching Excel.
            if (officeVersion == null)
            {
                // Called before the add-in exists, the method logs an error and returns null.
                // Nothing is cached, so a later call tries again.
                if (Globals.ThisAddIn == null)
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "Office version is requested too early. Please delay calling this method.",
                        "itgenuct014",
                        loggingLevel: LoggingLevel.Error);
                }   // if
                else
                {
                        // A null Application also returns null, without logging, and leaves the
                        // cache empty for a retry.
                        if (Globals.ThisAddIn.Application != null)
                        {
                            // Excel's Version property is read on the host UI thread through
                            // InvokeOnHostUIThread, with 2000 passed as the limit and a
                            // description used in its messages.
                            var versionRaw = OfficeUtility.InvokeOnHostUIThread(
                                owner,
                                executionOptions,
                                delegate
                                {
                                    return Globals.ThisAddIn.Application.Version;
                                },
                                "read the version of Excel",
                                2000);

                            // An empty version string is cached as new Version(), which is 0.0, so
                            // it is never read again in this instance.
                            if (string.IsNullOrEmpty(versionRaw))
                            {
                                officeVersion = new Version();
                            }   // if
                            else
                            {
                                // A string such as "16.0" parses to 16.0. A string Version cannot
                                // parse throws here, and then nothing is cached.
                                officeVersion = new Version(versionRaw);
                            }   // else
                        }   // if
                }   // else
            }

            return officeVersion;
        }

        /// <inheritdoc />
        public void ExecuteAfterInstallOrUpgradeActionsVsto(GlobalState owner, ExecutionOptions executionOptions)
        {
        }

        /// <inheritdoc />
        public override string UserFullName
        {
            get
            {
                // With no current user this returns null instead of throwing. The other user
                // properties below behave the same way.
                return CacheManager.Current.CurrentUser?.usr_name;
            }
        }

        /// <inheritdoc />
        public override string UserPhoneNumber
        {
            get
            {
                return CacheManager.Current.CurrentUser?.usr_phone_number;
            }
        }

        /// <inheritdoc />
        public override string UserEmailAddress
        {
            get
            {
                return CacheManager.Current.CurrentUser?.usr_email_address;
            }
        }

        /// <inheritdoc />
        public override string UserLdapUserName
        {
            get
            {
                return CacheManager.Current.CurrentUser?.usr_ldap_user;
            }
        }

        /// <summary>
        /// Determines the directory for installed extensions in the application temporary directory.
        /// </summary>
        public string GetExtensionsTempDirectory(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Only combines the path, e.g. <temp>\extensions. The directory is not created here.
            return System.IO.Path.Combine(FileLocations.GetApplicationTempDirectory(owner, executionOptions), "extensions");
        }

        /// <summary>
        /// Determines the file name of the temporary model in the application temporary directory.
        /// </summary>
        /// <remarks>Can only be used for models within a workbook.</remarks>
        public string GetApplicationTempModelDirectory(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Returns the "models" subdirectory of the application temp directory. Nothing is
            // created on disk.
            return
                Path.Combine(
                    FileLocations.GetApplicationTempDirectory(owner, executionOptions),
                    "models");
        }

        /// <inheritdoc />
        public override bool CheckOfficeDepencies(GlobalState owner, ExecutionOptions executionOptions, bool force)
        {
            try
            {
                // The VSTO check runs first, then the Office version check, then the base checks.
                // An exception from any of them is passed to HandleUnexpectedException and turns
                // into false, so callers get a result rather than an exception.
                OfficeUtility.CheckVstoVersion(owner, executionOptions);
                OfficeUtility.CheckOfficeVersion(owner, executionOptions, this);

                return base.CheckOfficeDepencies(owner, executionOptions, force);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    ex);

                return false;
            }
        }

        /// <inheritdoc />
        public override bool CheckCompatibility(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                // The timestamp is refreshed at most once a day. An unset value reads as
                // DateTime.MinValue, so the first run always stores now and saves the settings.
                // The stamp is written before the memory check, so a run that later fails still
                // counts.
                if (Current.LastRunCompatibilityCheck < DateTime.UtcNow.AddDays(-1))
                {
                    Current.LastRunCompatibilityCheck = DateTime.UtcNow;
                    Current.SaveApplicationSettings(owner, executionOptions, false);
                }   // if

                // The physical memory check runs on every call, whether or not the daily timestamp
                // was updated.
                ApplicationHelper.CheckCompatibilityPhysicalMemory(owner, executionOptions, 2000, 10);

                return base.CheckCompatibility(owner, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    ex);

                return false;
            }
        }

        /// <inheritdoc />
        public override void CheckEarlyCompatibility(GlobalState owner, ExecutionOptions executionOptions)
        {
            try
            {
                // The base checks run before the Office-specific ones. An exception is reported
                // and swallowed, and the method returns normally either way.
                base.CheckEarlyCompatibility(owner, executionOptions);

                OfficeUtility.CheckEarlyCompatibility(owner, executionOptions);
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    owner,
                    executionOptions,
                    null,
                    ex);
            }
        }

        /// <summary>
        /// Pushes a new context onto a stack kept in systemWorkingContext; each new context holds the one below it
        /// as its parent. Callers must free contexts in reverse order with
        /// FreeSystemWorkingContext.
        /// </summary>
        public SystemWorkingContext CreateSystemWorkingContext(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook, SystemWorkingContext previous = null)
        {
            // With no previous context given, the new context stacks on whatever is current. A
            // given previous that is not the current top is only logged, and the new context is
            // still chained to systemWorkingContext, not to the one passed in.
            if (previous == null)
            {
                previous = systemWorkingContext;
            }   // if
            else
            {
                if (!ReferenceEquals(previous, systemWorkingContext))
                {
                    DraritixTrace.WriteLine(
                        owner,
                        executionOptions,
                        "Mismatch in the previous and last system working context.",
                        "itgenuct015",
                        loggingLevel: LoggingLevel.Debug);
                }   // if
            }   // else

            // The assignment makes the new context the top of the stack and returns that same
            // instance.
            return systemWorkingContext = new SystemWorkingContext(owner, executionOptions, workbook, systemWorkingContext);
        }

        /// <summary>
        /// Pops the top context whether or not it is the one passed in. Given a stack A then B,
        /// freeing A still removes B and leaves A current, with only a debug log of the mismatch.
        /// </summary>
        public void FreeSystemWorkingContext(GlobalState owner, ExecutionOptions executionOptions, SystemWorkingContext context)
        {
            if (context == null)
            {
                // A null context is rejected before the stack changes.
                throw new DraritixSystemException(owner, executionOptions, "itgenuty493", "Context cannot be null.");
            }   // if

            if (!ReferenceEquals(systemWorkingContext, context))
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "Mismatch in the current and last context.",
                    "itgenuct016",
                    loggingLevel: LoggingLevel.Debug);
            }   // if

            // The null-conditional keeps an extra free from throwing once the stack is already
            // empty; systemWorkingContext just stays null.
            systemWorkingContext = systemWorkingContext?.Parent;
        }

        /// <summary>
        /// Determines whether the current application is working with Excel.
        /// </summary>
        public bool IsSystemCurrentlyWorking => systemWorkingContext != null;

        /// <summary>
        /// Each of these settings is read and written through ProductUserSettings under the
        /// property's own name, using this instance's owner and executionOptions. The current
        /// settings are fetched on every access, and an unset value falls back to a fixed default,
        /// here 30.
        /// </summary>
        public int MaximumFormulaCalculationDurationSec
        {
            get
            {
                return ProductUserSettings.GetCurrent(owner, executionOptions).GetValueFor<int?>(owner, executionOptions, nameof(MaximumFormulaCalculationDurationSec)) ?? 30;
            }
            set { ProductUserSettings.GetCurrent(owner, executionOptions).SetValueOf(owner, executionOptions, nameof(MaximumFormulaCalculationDurationSec), value); }
        }

        public int MaximumNumberOfThreads
        {
            get
            {
                // Math.Max applies after the fallback. Unset gives Environment.ProcessorCount, and
                // a stored 0 or -4 reads as 1. The setter stores the raw value, so those stored
                // values stay as they are.
                return Math.Max(1, ProductUserSettings.GetCurrent(owner, executionOptions).GetValueFor<int?>(owner, executionOptions, nameof(MaximumNumberOfThreads)) ?? Environment.ProcessorCount);
            }
            set { ProductUserSettings.GetCurrent(owner, executionOptions).SetValueOf(owner, executionOptions, nameof(MaximumNumberOfThreads), value); }
        }

        /// <summary>
        /// Defaults to true when the setting has never been stored.
        /// </summary>
        public bool CreateBackup
        {
            get
            {
                return ProductUserSettings.GetCurrent(owner, executionOptions)
                           .GetValueFor<bool?>(owner, executionOptions, nameof(CreateBackup)) ??
                       true;
            }
            set { ProductUserSettings.GetCurrent(owner, executionOptions).SetValueOf(owner, executionOptions, nameof(CreateBackup), value); }
        }

        /// <summary>
        /// The DateTime.MinValue default makes CheckCompatibility treat a never-run check as
        /// overdue.
        /// </summary>
        public DateTime LastRunCompatibilityCheck
        {
            get
            {
                return ProductUserSettings.GetCurrent(owner, executionOptions)
                           .GetValueFor<DateTime?>(owner, executionOptions, nameof(LastRunCompatibilityCheck)) ??
                       DateTime.MinValue;

            }
            set { ProductUserSettings.GetCurrent(owner, executionOptions).SetValueOf(owner, executionOptions, nameof(LastRunCompatibilityCheck), value); }
        }

        /// <summary>
        /// There is no default: the getter returns null until a value is stored.
        /// </summary>
        public string DebugFormulaBlock
        {
            get { return ProductUserSettings.GetCurrent(owner, executionOptions).GetValueFor<string>(owner, executionOptions, nameof(DebugFormulaBlock)); }
            set { ProductUserSettings.GetCurrent(owner, executionOptions).SetValueOf(owner, executionOptions, nameof(DebugFormulaBlock), value); }
        }

        /// <summary>
        /// The publish toggles default to true, except PublishFormulas and
        /// PublishDraritixControlModel, which default to false.
        /// </summary>
        public bool PublishValues
        {
            get
            {
                return ProductUserSettings.GetCurrent(owner, executionOptions)
                           .GetValueFor<bool?>(owner, executionOptions, nameof(PublishValues)) ??
                       true;
            }
            set { ProductUserSettings.GetCurrent(owner, executionOptions).SetValueOf(owner, executionOptions, nameof(PublishValues), value); }
        }

        public bool PublishFormatting
        {
            get
            {
                return ProductUserSettings.GetCurrent(owner, executionOptions)
                           .GetValueFor<bool?>(owner, executionOptions, nameof(PublishFormatting)) ??
                       true;
            }
            set { ProductUserSettings.GetCurrent(owner, executionOptions).SetValueOf(owner, executionOptions, nameof(PublishFormatting), value); }
        }

        public bool PublishComments
        {
            get
            {
                return ProductUserSettings.GetCurrent(owner, executionOptions)
                           .GetValueFor<bool?>(owner, executionOptions, nameof(PublishComments)) ??
                       true;
            }
            set { ProductUserSettings.GetCurrent(owner, executionOptions).SetValueOf(owner, executionOptions, nameof(PublishComments), value); }
        }

        public bool PublishValidations
        {
            get
            {
                return ProductUserSettings.GetCurrent(owner, executionOptions)
                           .GetValueFor<bool?>(owner, executionOptions, nameof(PublishValidations)) ??
                       true;
            }
            set { ProductUserSettings.GetCurrent(owner, executionOptions).SetValueOf(owner, executionOptions, nameof(PublishValidations), value); }
        }

        public bool PublishDocumentProperties
        {
            get
            {
                return ProductUserSettings.GetCurrent(owner, executionOptions)
                           .GetValueFor<bool?>(owner, executionOptions, nameof(PublishDocumentProperties)) ??
                       true;
            }
            set { ProductUserSettings.GetCurrent(owner, executionOptions).SetValueOf(owner, executionOptions, nameof(PublishDocumentProperties), value); }
        }

        /// <summary>
        /// Off unless the user has stored true.
        /// </summary>
        public bool PublishFormulas
        {
            get
            {
                return ProductUserSettings.GetCurrent(owner, executionOptions)
                           .GetValueFor<bool?>(owner, executionOptions, nameof(PublishFormulas)) ??
                       false;
            }
            set { ProductUserSettings.GetCurrent(owner, executionOptions).SetValueOf(owner, executionOptions, nameof(PublishFormulas), value); }
        }

        public bool PublishNames
        {
            get
            {
                return ProductUserSettings.GetCurrent(owner, executionOptions)
                           .GetValueFor<bool?>(owner, executionOptions, nameof(PublishNames)) ??
                       true;
            }
            set { ProductUserSettings.GetCurrent(owner, executionOptions).SetValueOf(owner, executionOptions, nameof(PublishNames), value); }
        }

        /// <summary>
        /// Off unless the user has stored true.
        /// </summary>
        public bool PublishDraritixControlModel
        {
            get
            {
                return ProductUserSettings.GetCurrent(owner, executionOptions)
                           .GetValueFor<bool?>(owner, executionOptions, nameof(PublishDraritixControlModel)) ??
                       false;
            }
            set { ProductUserSettings.GetCurrent(owner, executionOptions).SetValueOf(owner, executionOptions, nameof(PublishDraritixControlModel), value); }
        }

        protected override void RegisterProviders(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // Base providers are registered first, then DraritixControlProvider with the value
            // 90100. The permission check is passed as a lambda, not a value, so the connection
            // manager decides when it is evaluated.
            base.RegisterProviders(owner, executionOptions, sqlExecutionStep);

            DataContext.Current.GetConnectionManager(owner, executionOptions)
                .RegisterProvider<Provider.DraritixControlProvider>(
                    owner,
                    executionOptions,
                    sqlExecutionStep,
                    90100,
                    () =>
                        KnownProviders.IsProviderAllowed(
                            owner,
                            executionOptions,
                            "DraritixControl"),
                    null,
                    false);
        }

        /// <summary>
        /// This application supplies no server prefix URL.
        /// </summary>
        public override string ServerPrefixUrl => null;

        /// <summary>
        /// The purge is logged at warning level, then the base session invalidation runs before the
        /// local state is reset.
        /// </summary>
        protected override void OnInvalidateSession(GlobalState owner, ExecutionOptions executionOptions)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "Purge all user-specific Draritix Control settings of this session.",
                "itgenuct017",
                loggingLevel: LoggingLevel.Warning);

            base.OnInvalidateSession(owner, executionOptions);

            // Clearing the flag lets initialization be treated as not started again.
            isInitializationStarted = false;

            // The cache is invalidated last. The CurrentUser-based properties read from the cache,
            // so they no longer return values from the invalidated session.
            CacheManager.Current.Invalidate(owner, executionOptions);
        }

        // The name to be used within Excel for the empty worksheet.
        public string EmptyWorksheetName
        {
            get { return "IP_EMPTY"; }
        }

        // The default name to be used within Excel for the layout worksheet.
        public string LayoutWorksheetDefaultName
        {
            get { return "layout"; }
        }

        // The pre to be used within Excel for the repository backup worksheets.
        public string RepositoryBackupWorksheetPrefix
        {
            get { return "IP_BACKUP_"; }
        }

        // Determines whether this worksheet is a backup for a repository.
        public bool IsBackupWorksheet(GlobalState owner, ExecutionOptions executionOptions, string sheetName)
        {
            try
            {
                // A null sheetName throws here. The catch adds the sheet name to the exception's
                // Data and rethrows.
                return sheetName.StartsWith(RepositoryBackupWorksheetPrefix);
            }
            catch (Exception ex)
            {
                // Extend the exception with info which can help fixing the bug.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-is-backup-worksheet-name", sheetName, false);

                // A bare throw keeps the original stack trace after the extra data is added.
                throw;
            }
        }

        // Determines whether this worksheet is a standard part of an Draritix Control model.
        public bool IsModelWorksheet(GlobalState owner, ExecutionOptions executionOptions, string sheetName)
        {
            try
            {
                // The comparisons are exact and case-sensitive, so "Layout" is not a model sheet.
                // For a null sheetName the == tests pass through, and IsBackupWorksheet throws.
                // Both catch blocks then add their own key before the exception leaves.
                return
                    sheetName == LayoutWorksheetDefaultName ||
                    sheetName == EmptyWorksheetName ||
                    IsBackupWorksheet(owner, executionOptions, sheetName);
            }
            catch (Exception ex)
            {
                // Extend the exception with info which can help fixing the bug.
                ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-control-is-model-worksheet-name", sheetName, false);

                throw;
            }                        
        }

        // Format column and row for readability.
        public string FormatColumnAndRowCode(GlobalState owner, ExecutionOptions executionOptions, string column,
            long row)
        {
            // Plain concatenation: column "B" and row 12 give "B12". Neither part is validated.
            return column + row;
        }

        // Determines based on the comment whether the workbook is an Draritix Control model.
        public bool IsDraritixControlModel(GlobalState owner, ExecutionOptions executionOptions, Workbook workbook)
        {
            // A null workbook is simply not a model.
            if (workbook == null)
            {
                return false;
            }   // if

            // Only the presence of a non-empty DRARITIX_REPOSITORY property counts; its value is
            // not checked.
            if (!string.IsNullOrEmpty(GetXmlPropertyValue(owner, executionOptions, workbook, "DRARITIX_REPOSITORY")))
            {
                return true;
            }   // if

            return false;
        }

        // Installs a repository from Excel into the database.
        public void InstallModel(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SystemWorkingContext context,
            Workbook workbook,
            bool msgWhenMissing)
        {
            // A context is required even though a new one is pushed on top of it below.
            if (context == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenuty494", "Context cannot be null.");
            }   // if

            // A null workbook passes the context check and then does nothing, without an error.
            if (workbook != null)
            {
                // Any of the three protections stops the install with a ValidationException before
                // anything is logged or changed.
                bool passwordProtected = workbook.HasPassword;
                bool structureProtected = workbook.ProtectStructure;
                bool windowsProtected = workbook.ProtectWindows;

                if (passwordProtected || windowsProtected || structureProtected)
                {
                    throw new ValidationException(
                        owner,
                        executionOptions,
                        "itgenuty425",
                        DataContext.Current.Translations.fenladex_draritix_control_can_only_be_activated_on_workbooks_that_are_not_protected_by_password,
                        DataContext.Current.Translations.fenladex_please_remove_password_protection_and_then_try_again);
                }   // if

                DraritixTrace.WriteLine(owner, executionOptions, "Install the model.", "itgenuct018", loggingLevel: LoggingLevel.Warning);

                // The passed context becomes the previous one. If it is not the current top,
                // CreateSystemWorkingContext only logs it. The new context is disposed when the
                // block ends, even if a step throws.
                using (context = Current.CreateSystemWorkingContext(owner, executionOptions, workbook, context))
                {
                    // PreventLockingWorkbook is called before any repository step runs.
                    context.PreventLockingWorkbook();

                    // The steps run in a fixed order inside the context: upgrade the workbook's
                    // repository, read it with the true flag, then install handlers and after them
                    // components.
                    RepositoryMigration.UpgradeWorkbookRepository(owner, executionOptions, context, workbook);

                    // Read from Excel.
                    ReadWorkbookRepository(owner, executionOptions, context, workbook, true);

                    // msgWhenMissing is forwarded unchanged to both installers.
                    InstallModelHandlers(owner, executionOptions, context, workbook, msgWhenMissing);
                    InstallModelComponents(owner, executionOptions, context, workbook, msgWhenMissing);
                }
            }   // if
        }
}
}
