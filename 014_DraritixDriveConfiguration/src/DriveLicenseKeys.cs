using System;
using System.IO;

using Draritix.Basics;

namespace Draritix.Drive.Configuration;

/// <summary>
/// Picks the Draritix Drive license key for software certificate prompts.
/// </summary>
public static class DriveLicenseKeys
{
    /// <summary>
    /// Chooses the best license key candidate.<br />
    ///
    /// Candidates are taken from the environment first and then from the local
    /// license file.
    /// </summary>
    /// <param name="owner">Engine-like object for state and logging.</param>
    /// <param name="executionOptions">Logging options.</param>
    /// <param name="keyPathOverride">Optional path to the license file.</param>
    /// <returns>The selected candidate.</returns>
    public static LicenceKeyCandidate Choose(
    GlobalState? owner,
    ExecutionOptions? executionOptions,
    string keyPathOverride = null
    )
    {
        // Array order is the priority order: the environment reader runs before the licence file
        // reader.
        return LicenceKeyResolver.Choose(
            owner,
            executionOptions,
            new Func<LicenceKeyCandidate>[]
            {
            () => LicenceKeyResolver.ReadFromEnvironment(owner, executionOptions),
            () => ReadFromLicenseFile(owner, executionOptions, keyPathOverride)
            });
    }

    /// <summary>
    /// Resolves the path of the Draritix Drive license file.<br />
    ///
    /// An explicit override wins over the default discovery at the drive and the
    /// user root.
    /// <i>exists</i> is set when a license file actually is present.
    /// </summary>
    /// <param name="owner">Engine-like object for state and logging.</param>
    /// <param name="executionOptions">Logging options.</param>
    /// <param name="keyPathOverride">Optional path to the license file.</param>
    /// <param name="exists">Whether a license file is present.</param>
    /// <returns>The license file path, possibly not yet existing.</returns>
    public static string GetKeyFilePath(
    GlobalState? owner,
    ExecutionOptions executionOptions,
    string keyPathOverride,
    out bool exists)
    {
        // A non-empty override is used as given, even when no file exists there; default discovery
        // is then skipped.
        if (!string.IsNullOrEmpty(keyPathOverride))
        {
            exists = File.Exists(keyPathOverride);
            return keyPathOverride;
        }

        var (driveLicenseFileNamePath, userLicenseFileNamePath) = LicenseUtility.GetDefaultLicenseFileNamePath(owner, executionOptions);
        // Only a drive-level path counts as present; a path that falls back to the user root
        // always reports false here.
        exists = !string.IsNullOrEmpty(driveLicenseFileNamePath);
        // When the drive path is null the user-root path is returned, which may point to a file
        // not yet created.
        return driveLicenseFileNamePath ?? userLicenseFileNamePath;
    }

    private static LicenceKeyCandidate ReadFromLicenseFile(
    GlobalState? owner,
    ExecutionOptions? executionOptions,
    string keyPathOverride)
    {
        var keyPath = GetKeyFilePath(owner, executionOptions, keyPathOverride, out var exists);

        // Returning null lets the resolver move on, so a missing file is not logged or treated as
        // an error.
        if (keyPath == null || !exists)
        {
            return null;
        }

        try
        {
            var key = LicenseUtility.ExtractLicenseKeyFromText(owner, executionOptions, File.ReadAllText(keyPath));
            // An empty extracted key is treated like no file, so the candidate is never built with
            // an empty key.
            return string.IsNullOrEmpty(key) ? null : new LicenceKeyCandidate(key, LicenceKeyOrigin.File, keyPath);
        }
        catch (Exception ex) when (ex is IOException || ex is UnauthorizedAccessException || ex is ValidationException)
        {
            // Only IO, access and validation failures are caught; they become a warning and null,
            // so the environment candidate still stands and other exceptions propagate.
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                "License file '" + keyPath + "' could not be read or holds no usable license key: " + ex.Message,
                "itgenlhr046",
                LoggingLevel.Warning,
                null,
                null,
                null,
                null,
                LoggingTags.License);
            return null;
        }
    }
}
