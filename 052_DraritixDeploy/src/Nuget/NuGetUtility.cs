/*
 * Pushes one package file to a NuGet feed. It builds a package source with an empty credential,
 * gets the push resource from a V3 repository, then blocks until the push finishes. If the
 * resource lookup fails, it logs the details and rethrows.
 */
using NuGet.Common;
using NuGet.Configuration;
using NuGet.Protocol;
using NuGet.Protocol.Core.Types;
using Draritix.Deploy.Runtime;
using System;

namespace Draritix.Deploy.Nuget
{
    public static class NuGetUtility
    {
        public static void UploadAsset(SessionState sessionState, string sourceUrl, string fileNamePath)
        {
            var packageSource = new PackageSource(sourceUrl);
            
            // The true flag marks the password as clear text, so it is used without decryption.
            packageSource.Credentials = new PackageSourceCredential(sourceUrl, String.Empty, String.Empty, true, null);

            SourceRepository _sourceRepository = Repository.Factory.GetCoreV3(packageSource);

            ILogger logger = NullLogger.Instance;

            PackageUpdateResource _resource;

            try
            {
                _resource = _sourceRepository.GetResource<PackageUpdateResource>();
            }
            catch (Exception e)
            {
                LogUtility.LogLine(sessionState, $"Retrieval of source repository failed due to {e}", "itgenmsi682");
                LogUtility.LogLine(sessionState, $"URL: {sourceUrl}", "itgenmsi683");
                LogUtility.LogLine(sessionState, $"User: {String.Empty}", "itgenmsi684");
                LogUtility.LogLine(sessionState, $"Password length: {String.Empty?.Length ?? 0}", "itgenmsi685");

                // A bare throw keeps the original stack trace for callers.
                throw;
            }

            // The 30 is the push timeout in seconds, and the API key callback returns null for
            // every source. Wait blocks the caller and surfaces push failures wrapped in an
            // AggregateException.
            _resource.Push(new System.Collections.Generic.List<string> { fileNamePath }, null, 30, false, s => null, null, false, false, null, logger).Wait();
        }
    }
}
