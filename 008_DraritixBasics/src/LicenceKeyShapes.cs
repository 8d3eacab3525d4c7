using Draritix.Basics.Licensing;

namespace Draritix.Basics
{
    /// <summary>
    /// Classifies a licence key without validating it.
    /// </summary>
    /// <remarks>
    /// The set-up currently has two licence systems: the older CryptoLicensing system and
    /// the newer Draritix Licence Service. Which system decodes the key, and which system
    /// issues the key, can diverge. Telling the user that the key can not be validated
    /// gives no direction, so say what the key looks like and what the configuration asks
    /// for.
    /// </remarks>
    public static class LicenceKeyShapes
    {
        /// <summary>
        /// Length is a size heuristic only; a key of 1500 characters or more is taken as
        /// CryptoLicensing.
        /// </summary>
        private const int CRYPTO_LICENSING_KEY_LENGTH = 1500;

        /// <summary>
        /// Indicates what a licence key looks like.
        /// </summary>
        public static LicenceKeyShape Classify(GlobalState owner, ExecutionOptions executionOptions, string licenceKeyText)
        {
            // Surrounding whitespace is ignored both for the empty check and for the length test
            // below.
            var trimmed = licenceKeyText?.Trim();

            if (string.IsNullOrEmpty(trimmed))
            {
                return LicenceKeyShape.None;
            }

            // The Draritix check runs before the length test, so a long text that also passes it
            // is classed as Draritix Licence Service.
            if (DraritixLicenceSystem.IsPossibleDraritixLicenseKey(owner, executionOptions, trimmed))
            {
                return LicenceKeyShape.DraritixLicenceService;
            }

            if (trimmed.Length >= CRYPTO_LICENSING_KEY_LENGTH)
            {
                return LicenceKeyShape.CryptoLicensing;
            }

            return LicenceKeyShape.Unknown;
        }

        /// <summary>
        /// Warns when the configured licence system can not use the key in hand and no
        /// environment variable forces the other licence system.
        /// </summary>
        /// <returns>True when a potential conflict was detected; false when none.</returns>
        public static bool WarnWhenKeyDoesNotFitSystem(GlobalState owner, ExecutionOptions executionOptions, string licenceKeyText)
        {
            var shape = Classify(owner, executionOptions, licenceKeyText);
            var draritixLicenceSystem = LicenseUtility.IsDraritixLicenseServiceType(owner, executionOptions);

            var forcedLicenceSystemVariable = BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(
                owner,
                executionOptions,
                "DRARITIX_LS_NEW");

            // Any non-empty value means the user chose the licence system explicitly, so no
            // warning is given whatever the value says.
            if (!string.IsNullOrEmpty(forcedLicenceSystemVariable))
            {
                return false;
            }

            // Only the mismatch of a CryptoLicensing-sized key under the Draritix Licence Service
            // warns; other combinations, including Unknown shapes, return false.
            if (draritixLicenceSystem && shape == LicenceKeyShape.CryptoLicensing)
            {
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    "The licence key has the size of a CryptoLicensing key, but the Draritix Licence Service is in "
                    + "use. Set the environment variable DRARITIX_LS_NEW to false to use the CryptoLicensing system.",
                    "itgenlks001",
                    loggingLevel: LoggingLevel.Warning,
                    loggingDetails: LoggingTags.License);

                return true;
            }

            return false;
        }
    }
}
