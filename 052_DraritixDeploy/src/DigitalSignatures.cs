/*
 * Builds and caches one WixSharp DigitalSignature for code signing from
 * DeploymentConfiguration.Current, which must be set before Get is first called because reading
 * Current throws otherwise. Get creates the object lazily under a lock with a second null check,
 * so concurrent first callers share one instance, and later calls ignore their arguments and
 * return that cached instance. The signature uses exactly one key source: a key file in the deploy
 * configuration folder, a certificate store subject name or a SHA1 thumbprint.
 * GetPseudoRandomTimeStamp picks one of its time stamp URLs at random.
 */
using System.Linq;

namespace Draritix.Deploy
{
    using System;
    using Draritix.Deploy.Specification;
    using System.Collections.Generic;
    using System.IO;
    using System.Reflection;
    using Runtime;
    using WixSharp;
    using File = System.IO.File;

    /// <summary>
    /// Utility functions for digital signatures.
    /// </summary>
    public static class DigitalSignatures
    {
        /// <summary>
        /// Code signing object for when a certificate signs.
        /// </summary>
        private static DigitalSignature             digitalSignatureForSigningCertificate = default;
        
        /// <summary>
        /// Only guards the one-time creation in Get; it carries no data.
        /// </summary>
        private static object dummySignatoryLock = new object();
        
        /// <summary>
        /// Get the digital signature object, initializing it when necessary.
        /// </summary>
        public static DigitalSignature Get(SessionState sessionState, Product productSpecification)
        {
            // Fast path without locking once the signature exists.
            if (digitalSignatureForSigningCertificate == null)
            {
                lock (dummySignatoryLock)
                {
                    // Checked again inside the lock because another thread may have created the
                    // signature while this one waited.
                    if (digitalSignatureForSigningCertificate == null)
                    {
                        // The product only supplies the description, so the first caller's product
                        // is the one kept for all later signing.
                        digitalSignatureForSigningCertificate = CreateDigitalSignatureFromCertificateStore(sessionState, productSpecification);
                    }
                }
            }

            return digitalSignatureForSigningCertificate;
        }
        
        /// <summary>
        /// Shared source of the shuffle keys in GetPseudoRandomTimeStamp.
        /// </summary>
        private static Random dummyRandom = new Random();

        internal static Uri GetPseudoRandomTimeStamp(SessionState sessionState, DigitalSignature digitalSignature)
        {
            var timeUrls = digitalSignature.TimeUrls;
            if (timeUrls == null || !timeUrls.Any())
            {
                // Callers must handle null when no time server is set.
                return null;
            }
            
            // Ordering by a fresh random key per element shuffles the list, so with three URLs any
            // of them can come first.
            var shuffledTimeUrls = timeUrls
                  .OrderBy(a => dummyRandom.Next())
                  .ToList();

            var result = shuffledTimeUrls.First();

            return result;
        }
        
        /// <summary>
        /// Create a signature, using a certificate from a certificate store (or from a command line using /f).
        /// </summary>
        private static DigitalSignature CreateDigitalSignatureFromCertificateStore(SessionState sessionState, Product productSpecification)
        {
            // Key file names from the configuration are resolved relative to this folder, and an
            // empty path stops creation even when no key file is used.
            string codeSigningKeysFolderPath = FolderLocations.GetDeployConfigurationPath(sessionState);

            if (string.IsNullOrEmpty(codeSigningKeysFolderPath))
            {
                throw new DeployException(
                                    sessionState,
                                    "itgenmsj167",
                                    $"Missing deployment configuration path.");
            }

            string codeSigningKeyFileName = DeploymentConfiguration.Current.CodeSigningKeyFileName;

            string codeSigningKeyFilePath;
            
            if (!string.IsNullOrEmpty(codeSigningKeyFileName))
            {
                codeSigningKeyFilePath = Path.Combine(codeSigningKeysFolderPath, codeSigningKeyFileName);
                
                // A configured but absent key file fails here rather than later at signing time.
                if (!File.Exists(codeSigningKeyFilePath))
                {
                    throw new DeployException(
                                    sessionState,
                                    "itgenmsi868",
                                    $"The signature file can not be find in the location '{codeSigningKeyFilePath}'.");
                }
            }
            else
            {
                codeSigningKeyFilePath = null;
            }

            string codeSigningContainerName = DeploymentConfiguration.Current.CodeSigningKeyContainerName;
            string codeSigningCertificateThumbprint = DeploymentConfiguration.Current.CodeSigningCertificateSha1Thumbprint;
            
            // At least one of the three key sources must be set.
            if (string.IsNullOrEmpty(codeSigningContainerName) &&
                string.IsNullOrEmpty(codeSigningKeyFileName) &&
                string.IsNullOrEmpty(codeSigningCertificateThumbprint))
            {
                throw new DeployException(
                    sessionState,
                    "itgenmsj559",
                    $"Either a PFX file name, the name of the subject in the certificate store or the SHA1 thumbprint of the certificate must be specified for code signing.");
            }

            // Counts the non-empty sources; for example a key file plus a thumbprint gives 2 and
            // throws, so exactly one source remains after both checks.
            if ((!string.IsNullOrEmpty(codeSigningContainerName) ? 1 : 0) +
                (!string.IsNullOrEmpty(codeSigningKeyFileName) ? 1 : 0) +
                (!string.IsNullOrEmpty(codeSigningCertificateThumbprint) ? 1 : 0) > 1)
            {
                throw new DeployException(
                    sessionState,
                    "itgenmsj560",
                    $"Either a PFX file name, the name of the subject in the certificate store or the SHA1 thumbprint of the certificate must be specified must be specified for code signing.");
            }
            
            var timeUrls = new List<Uri>();

            var timeServers = DeploymentConfiguration.Current.CodeSigningTimeStampServerUrls;
            // Configured servers replace the built-in defaults entirely, and an entry that is not
            // an absolute URI makes the Uri constructor throw.
            if (timeServers != null && timeServers.Any())
            {
                foreach (var timeServer in timeServers)
                {
                    timeUrls.Add(new Uri(timeServer));
                }
            }
            else
            {
                // Fallback servers used only when the configuration lists none.
                timeUrls.Add(new Uri(@"http://timestamp.globalsign.com/tsa/r6advanced1"));
                timeUrls.Add(new Uri(@"http://timestamp.globalsign.com/scripts/timstamp.dll"));
                timeUrls.Add(new Uri(@"http://timestamp.sectigo.com"));
            }

            // The certificate store is used whenever no key file path was resolved, which covers
            // both the subject name and the thumbprint case; Description is null when no product
            // is given.
            var result = new DigitalSignature
            {
                Password            = DeploymentConfiguration.Current.CodeSigningKeyFilePassword,
                UseCertificateStore = string.IsNullOrEmpty(codeSigningKeyFilePath),
                
                Description         = productSpecification?.ProductNameWithoutMarks,
                
                OutputLevel         = SignOutputLevel.verbose,
            };
            
            // Branch order follows the key sources checked above, and exactly one branch matches
            // since only one source can be set.
            if (!string.IsNullOrEmpty(codeSigningKeyFilePath))
            {
                result.CertificateId    = codeSigningKeyFilePath;
                result.CertificateStore = StoreType.file; 
            }
            else if (!string.IsNullOrEmpty(codeSigningContainerName))
            {
                result.CertificateId    = codeSigningContainerName;
                result.CertificateStore = StoreType.commonName; 
            }
            else
            {
                result.CertificateId    = DeploymentConfiguration.Current.CodeSigningCertificateSha1Thumbprint;
                result.CertificateStore = StoreType.sha1Hash;
            }

            result.TimeUrls            = timeUrls;
            // Retry count and sleep value that WixSharp applies when contacting time servers.
            result.MaxTimeUrlRetry     = 5;
            result.UrlRetrySleep       = 3000;
            result.OptionalArguments   = "/v";
            result.WellKnownLocations  = null;
            result.HashAlgorithm       = HashAlgorithmType.sha256;
            
            // Joins all candidate servers for the log, for example three URLs separated by commas.
            string timeUrlUsed = string.Join(", ", timeUrls.Select(x => x.ToString()));
            
            // The logged signature path is empty when the certificate store is used.
            LogUtility.LogLine(
                sessionState,
                $"Use signature '{codeSigningKeyFilePath}' and {timeUrls.Count:N0} possible time servers: {timeUrlUsed}.", 
                "itgenmsj621");

            return result;
        }
    }
}
