/*
 * Answers every licensing query from fixed data rather than from a real key check. Validate, the
 * presence and validity checks and GetLicenseInfo all go through GetLastValidationResult, which
 * builds one successful result the first time it is called, under a lock, and keeps it in a static
 * field shared by every instance. Provider and module permissions come from string switches that
 * allow only a short fixed list. A key can still be supplied through an environment variable,
 * which GetForcedLicenseKey trims and registers as a secret. The timing and counter properties are
 * never assigned here, so they keep their default values.
 */
using Draritix.Basics.Licensing;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Basics.Licensing
{  
    using static Draritix.Basics.LicenseModules;
    using LicenseModule = Draritix.Basics.LicenseModules;

    /// <summary>
    /// Implementation of ILicenceSystem whose results do not depend on any licence key, file or
    /// clock; only the first caller's owner and options end up inside the cached result.
    /// </summary>
    public class StubLicenseSystem : ILicenceSystem
    {        
        /// <summary>
        /// Static, so one result serves all instances for the whole process and is never reset; it
        /// stays null only until the first GetLastValidationResult call.
        /// </summary>
        private static LicenseValidationResult? _licenseValidationResult;
        
        /// <summary>
        /// Guards only the first construction of _licenseValidationResult, so that concurrent first
        /// callers build a single shared result.
        /// </summary>
        private static Object licensingLock = new Object();
        
        /// <summary>
        /// Nothing to prepare: the result is built lazily, so calling or skipping Initialize has no
        /// effect on later answers.
        /// </summary>
        void ILicenceSystem.Initialize(GlobalState gs, ExecutionOptions executionOptions)
        {
        }
        
        /// <summary>
        /// Fixed name, independent of gs and executionOptions.
        /// </summary>
        string ILicenceSystem.GetLicenseFileName(GlobalState gs, ExecutionOptions executionOptions)
        {
            return "draritix.licx";
        }


        /// <summary>
        /// Has at least any licence been installed?
        /// </summary>
        /// <param name="owner"></param>
        /// <returns>
        /// True if any licence present; else false.
        /// </returns>
        public bool GetIsLicensePresent(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Builds or reuses the cached result; presence then means the result carries a License
            // object, and a null result gives false.
            var validationResult = GetLastValidationResult(owner, executionOptions);
            var result = validationResult?.License != null;
            return result;
        }
        

        /// <summary>
        /// Is a valid licence present?
        /// </summary>
        /// <param name="owner"></param>
        /// <returns>
        /// True if any valid licence present; else false.
        /// </returns>
        public bool GetIsLicenseValid(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Comparing with true turns a null result or a null IsValid into false, so the method
            // never throws on a missing result.
            var result = GetLastValidationResult(owner, executionOptions)?.IsValid == true;
            return result;
        }

        /// <summary>
        /// Every argument is ignored, including licenseKey and forceValidation, so any key, even
        /// null or empty, yields the same cached result.
        /// </summary>
        public LicenseValidationResult Validate(
            GlobalState owner, 
            ExecutionOptions executionOptions, 
            IBasicProviderManager manager, 
            string licenseKey,
            string prolongationKey,
            bool forceValidation,
            string fileOrigin)
        {            
            // Returns the very instance stored in the static field, so callers share it with every
            // other caller in the process.
            return GetLastValidationResult(owner, executionOptions);
        }
        

        /// <summary>
        /// String switches compare ordinally and case-sensitively, so "providerpostgresql" falls to
        /// default; a null module name also reaches default and gives false.
        /// </summary>
        public bool IsProviderAllowed(GlobalState owner, ExecutionOptions executionOptions, String providerLicenseModule)
        {
            switch (providerLicenseModule)
            {
                // nameof yields the bare identifier, for example nameof(ProviderMail) is the
                // string "ProviderMail", so each case matches that module name exactly.
                case nameof(ProviderInternal):
                case nameof(ProviderTeamViewer):
                case nameof(ProviderKeePass):
                case nameof(ProviderOAuthHeadless):
                case nameof(ProviderOAuthCredentialsServer):
                case nameof(ProviderMail):
                case nameof(ProviderObtaRelCache):
                case nameof(ProviderDataDictionary):
                case nameof(ProviderInMemoryStorage):
                case nameof(ProviderConversion):
                case nameof(ProviderOssus):               
                    // These named providers get the same false as the default branch; listing them
                    // keeps the deny list visible.
                    return false;

                // The only two names that are allowed; they are plain literals rather than nameof
                // values.
                case "ProviderLastResort":
                case "ProviderPostgreSql":
                    return true;

                // Any provider not named above is refused.
                default:
                    return false;
            }
        }


        /// <summary>
        /// Determines the label of the license system.
        /// </summary>
        /// <returns>Draritix.</returns>
        public string GetLicenseSystemLabel(
            GlobalState owner,
            ExecutionOptions executionOptions
        )
        {
            return "Draritix";
        }


        /// <summary>
        /// Remove any non-functional characters from a text with a license key.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="textWithLicenseKey"></param>
        /// <returns></returns>
        public string ExtractLicenseKeyFromText(
            GlobalState owner,
            ExecutionOptions executionOptions,
            string textWithLicenseKey
        )
        {
            // TrimAllWhitespaces is called on the input as given, so what happens on a null text
            // depends on that helper.
            var textLicenseKeyWithoutTrailingWhiteSpace = textWithLicenseKey.TrimAllWhitespaces();

            // Text that is empty after trimming gives an empty key rather than null.
            if (String.IsNullOrEmpty(textLicenseKeyWithoutTrailingWhiteSpace)) return string.Empty;

            // Removes line breaks inside the key, so a key pasted over two lines, such as "AB" +
            // newline + "CD", comes out as "ABCD".
            var licenseKey = StringifyFormat.ReplaceLineEndings(
                textLicenseKeyWithoutTrailingWhiteSpace,
                string.Empty
            );

            return licenseKey;
        }

        /// <summary>
        /// Retrieves the last validation result.
        /// </summary>
        /// <remarks>
        /// Result is always a stub.
        /// </remarks>
        /// <param name="owner"></param>
        /// <returns></returns>
        public LicenseValidationResult? GetLastValidationResult(
              GlobalState owner
            , ExecutionOptions executionOptions
        )
        {
            // First, lock-free check: after the first build, every call returns without taking the
            // lock.
            if (_licenseValidationResult == null)
            {
                // Only threads that saw null contend here; the first one through builds the
                // result.
                lock (licensingLock)
                {
                    // Second check inside the lock: a thread that waited while another built the
                    // result must not build it again and replace the instance others already hold.
                    if (_licenseValidationResult == null)
                    {
                        // Support, licensee, licensor and dealer details are fixed literals; none
                        // of them are read from the owner or the options.
                        var supportInfo = new SupporterInfo(
                            emailAddress: "support@licensor.example",
                            phoneNumber: "+31000000000",
                            website: "https://licensor.example",
                            maintenanceStartDateUtc: null,
                            dailyRateSeniorConsultant: null,
                            dailyRateTechnicalConsultant: null,
                            communityForumsUrl: "https://forums.licensor.example",
                            communityForumsUrlTagFormat: "https://forums.licensor.example/tag/{0}"
                        );

                        var licensee = new LicenseeInfo(
                           name: "Draritix B.V.",
                           address: "Example Street 1",
                           postalCode: "0000 AA",
                           city: "Sampletown",
                           country: "NL",
                           emailAddress: "info@licensor.example",
                           phoneNumber: "+31000000000",
                           cocNumber: "00000000",
                           website: "https://licensor.example",
                           contactPersonName: "Unnamed",
                           contactPersonEmailAddress: "info@licensor.example",
                           signatoryName: "Unnamed",
                           signatoryTitle: "Employee"
                        );

                        var licensor = new LicensorInfo(
                           name: "Draritix B.V.",
                           address: "Example Street 1",
                           postalCode: "0000 AA",
                           city: "Sampletown",
                           country: "NL",
                           emailAddress: "info@licensor.example",
                           phoneNumber: "+31000000000",
                           cocNumber: "00000000",
                           website: "https://licensor.example",
                           contactPersonName: "Unnamed",
                           contactPersonEmailAddress: "info@licensor.example",
                           signatoryName: "Unnamed",
                           signatoryTitle: "Employee",
                           salesEmailAddress: "sales@licensor.example"
                        );

                        var dealer = new DealerInfo(
                            name: "Draritix B.V.",
                            address: "Example Street 1",
                            postalCode: "0000 AA",
                            city: "Sampletown",
                            country: "NL",
                            emailAddress: "info@licensor.example",
                            phoneNumber: "+31000000000",
                            cocNumber: "00000000",
                            website: "https://licensor.example",
                            contactPersonName: "Unnamed",
                            contactPersonEmailAddress: "info@licensor.example"
                        );

                        // Every limit is null, including host names, partitions, executions and
                        // instances, so the licence carries no usage limits; only the supported
                        // interface languages are filled in.
                        var constraintsInfo = new UsageConstraintsInfo(
                            hostNames: null,
                            windowsDomains: null,
                            windowsUsers: null,
                            databaseNames: null,
                            dataContainerIds: null,
                            partitionCodes: null,
                            versions: null,
                            applicationUsers: null,
                            maxAvailablePartitions: null,
                            maxUsablePartitions: null,
                            maxParallelRequests: null,
                            maxExecutions: null,
                            remainingExecutions: null,
                            maxCumulativeRuntime: null,
                            remainingCumulativeRuntime: null,
                            maxInstances: null,
                            remainingInstances: null,
                            userInterfaceLanguageCodesSupported: KnownLanguages
                                .DisplayLanguages
                                .Select(c => c.Key)
                                .ToArray()
                        );

                        // The owner and executionOptions passed here are those of the first
                        // caller; later callers get a licence that still refers to them.
                        var licenseInfo = new LicenseInfo(
                            owner: owner,
                            executionOptions: executionOptions,
                            keyFileOrigin: null,
                            modelVersion: 0,
                            id: "L977702766",
                            licenseContractCode: null,
                            variantCode: null,
                            productCode: null,
                            processCode: null,
                            localMachineCode: null,
                            edition: LicenseEdition.Global,
                            startDateUtc: null,
                            expirationDateUtc: null,
                            generationDateUtc: null,
                            signingDateUtc: null,
                            signingLocation: null,
                            paymentForms: new[] { LicensePaymentForm.Unpaid },
                            description: "Stub-itgenslm002",
                            oneLineDescription: null,
                            isTrialLicense: false,
                            isFreemium: false,
                            isOpenData: false,
                            isUnpaid: true,
                            licensor: licensor,
                            licensee: licensee,
                            supporter: supportInfo,
                            dealer: dealer,
                            usageConstraints: constraintsInfo,
                            detailsEntries: new List<LicenseDetailsEntry>(),
                            licensedModuleCodes: new HashSet<string>()
                        );

                        // Stored only after all parts are built, so a thread that sees a non-null
                        // field through the lock-free check gets a fully formed result.
                        _licenseValidationResult = 
                            LicenseValidationResult.Success(
                                owner: owner,
                                executionOptions: executionOptions,
                                messageCode: "itgenslm001",
                                licenseInfo: licenseInfo,
                                licenseKey: null,
                                licenseKeyFileOrigin: string.Empty);
                    }
                }
            }
            // The same instance on every call, from every caller.
            return _licenseValidationResult;
        }

        /// <summary>
        /// Retrieves the license of the last validation result.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <returns></returns>
        public LicenseInfo? GetLicenseInfo(
              GlobalState owner
            , ExecutionOptions executionOptions
        )
        {
            // Null only if the cached result has no License; the null-conditional also covers a
            // null result.
            var result = GetLastValidationResult(owner, executionOptions)?.License;
            return result;
        }


        /// <summary>
        /// First point in time of license validation at start-up.
        /// </summary>
        public DateTime? FirstLicenseValidationStartUtc { get; private set; }

        
        /// <summary>
        /// First point in time of license validation at end.
        /// </summary>
        public DateTime? FirstLicenseValidationEndUtc { get; private set; }

        
        /// <summary>
        /// Last point in time of license validation at start.
        /// </summary>
        public DateTime? LastLicenseValidationStartUtc { get; private set; }

        
        /// <summary>
        /// Last point in time of license validation at end.
        /// </summary>
        public DateTime? LastLicenseValidationEndUtc { get; private set; }
        

        /// <summary>
        /// Number of license validations during the current invocation of Draritix BASE.
        /// </summary>
        public int NumberOfLicenseValidations { get; private set; }

        /// <summary>
        /// Include license properties in an exception.
        /// </summary>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        /// <param name="ex"></param>
        public void AddLicensePropertiesToException(
              GlobalState owner
            , ExecutionOptions executionOptions
            , Exception ex
        )
        {
            // Since NumberOfLicenseValidations is never assigned in this class, the recorded count
            // is always 0.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ils-validation-count", NumberOfLicenseValidations);
            // LastLicenseValidationStartUtc is never assigned here either, so this always records
            // null.
            ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-ils-last-validation-utc", LastLicenseValidationStartUtc);
        }

        /// <summary>
        /// Cleanup any received crypto information after the actual information has been obtained.
        /// </summary>
        /// <remarks>
        /// Always to be called after any license checks.
        /// </remarks>
        /// <param name="owner"></param>
        /// <param name="executionOptions"></param>
        public void Cleanup(
              GlobalState owner
            , ExecutionOptions executionOptions
        )
        {
        }

        /// <summary>
        /// Decides module access from the name alone; the cached licence's empty set of module
        /// codes plays no part in this method.
        /// </summary>
        public bool IsModuleLicensed(
              GlobalState owner
            , ExecutionOptions executionOptions
            , string moduleCode
        )
        {
            // Case-sensitive string match; a null or unknown module code reaches default and is
            // refused.
            switch (moduleCode)
            {
                // List all modules which should be denied.
                case nameof(LicenseModule.VariousOnlineAssistance):

                case nameof(LicenseModule.DraritixSqlFuncXmlHttp):

                case nameof(LicenseModule.DraritixSqlSetIterator):

                case nameof(LicenseModule.ProdObtaRelLoader):
                case nameof(LicenseModule.DraritixSqlFuncStandard):
                case nameof(LicenseModule.DraritixSqlFuncAdvanced):
                case nameof(LicenseModule.DraritixSqlMessageFeeds):
                case nameof(LicenseModule.DraritixSqlFuncGroup):
                case nameof(LicenseModule.DraritixSqlFuncAdvancedGroup):
                case nameof(LicenseModule.AllowDmsSaveFile):
                case nameof(LicenseModule.AllowDmsOpenFile):
                case nameof(LicenseModule.UserTypeHosting):
                case nameof(LicenseModule.ProdDraritixProducerRuntime):
                case nameof(LicenseModule.ProdDraritixCompositionModelViewParameters):
                case nameof(LicenseModule.ProdDraritixCompositionModelViewExtensions):
                case nameof(LicenseModule.ProdDraritixControlModelViewPendingChanges):
                case nameof(LicenseModule.DraritixSqlAdvancedSetIterator):
                case nameof(LicenseModule.ProdDraritixCompositionModelViewBlocks):
                case nameof(LicenseModule.ProdDraritixControlModelViewExtensions):
                case nameof(LicenseModule.ProdDraritixControlModelViewParameters):
                case nameof(LicenseModule.ProdDraritixControlModelViewStatistics):
                case nameof(LicenseModule.ProdDraritixCompositionModelViewDocumentProperties):
                case nameof(LicenseModule.ProdDraritixCompositionModelViewResources):
                case nameof(LicenseModule.ProdDraritixCompositionModelViewRevisions):
                case nameof(LicenseModule.ProdDraritixControlModelViewRevisions):
                case nameof(LicenseModule.ProdDraritixControlModelViewTriggers):
                case nameof(LicenseModule.ProdDraritixControlModelViewBlocks):
                case nameof(LicenseModule.ProdDraritixControlModelViewLicense):
                case nameof(LicenseModule.UdfStandard):
                case nameof(LicenseModule.UdfProducer):
                case nameof(LicenseModule.UdfSync):
                case nameof(LicenseModule.UdfOdoo):
                case nameof(LicenseModule.UdfModel):
                case nameof(LicenseModule.UdfNmbrs):
                case nameof(LicenseModule.UdfVision):
                case nameof(LicenseModule.UdfTeamleader):
                case nameof(LicenseModule.UdfEcbExchangeRates):
                case nameof(LicenseModule.UdfFreshdesk):
                case nameof(LicenseModule.UdfJiraCloud):
                case nameof(LicenseModule.UdfCyteMex):

                    // Every module on the deny list above is refused, the same answer default
                    // gives, so only the allowed list below grants anything.
                    return false;

                // Grants only these six codes, which cover basic SQL select, insert, update,
                // delete and connection pooling; "ProviderPostgreSql" also appears in the provider
                // switch.
                case "AllowAnsiSqlConnectionPooling":
                case "DraritixSqlDelete":
                case "ProviderPostgreSql":
                case "DraritixSqlUpdate":
                case "DraritixSqlInsert":
                case "DraritixSqlSelect":
                    return true;

                // Refuses anything not granted above, including any module added to LicenseModules
                // later.
                default:
                    return false;
            }
        }

        /// <summary>
        /// Zero, independent of owner and options; paired with GetLicenseKeyMaximumLength, which
        /// also returns zero.
        /// </summary>
        public int GetLicenseKeyMinimumLength(
            GlobalState owner,
            ExecutionOptions executionOptions
        )
        {
            return 0;
        }

        /// <summary>
        /// Zero, the same value as the minimum, independent of owner and options.
        /// </summary>
        public int GetLicenseKeyMaximumLength(
          GlobalState owner,
          ExecutionOptions executionOptions
        )
        {
            return 0;
        }

        /// <summary>
        /// Returns the key forced through the DRARITIX_LICX_KEY environment variable, or null when
        /// the variable is unset or blank.
        /// </summary>
        public string GetForcedLicenseKey(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The helper chooses among the places the variable may be set; this method only reads
            // the value it returns.
            var licenseFromEnvironmentVariable =
                BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(
                    owner,
                    executionOptions,
                    "DRARITIX_LICX_KEY"
                );

            // Null, rather than an empty string, both for an unset variable and for one holding
            // only whitespace.
            if (string.IsNullOrWhiteSpace(licenseFromEnvironmentVariable))
                return null;

            // Trimming before registering makes the registered secret exactly the string that is
            // returned.
            licenseFromEnvironmentVariable = licenseFromEnvironmentVariable.Trim();
            // Registered before the key is returned, so the secret is known to SecurityUtility
            // before any caller can use the key.
            SecurityUtility.RegisterSecretValue(licenseFromEnvironmentVariable);

            return licenseFromEnvironmentVariable;
        } 

        /// <summary>
        /// Fixed name, independent of owner and options.
        /// </summary>
        public string GetTypeName(
            GlobalState owner,
            ExecutionOptions executionOptions
        )
        {
            return "Stub";
        }
    }
}
