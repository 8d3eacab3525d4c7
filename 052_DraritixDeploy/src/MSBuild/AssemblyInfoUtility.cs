/*
 * Helpers that read a version string from the first capture group of a regex Match and return it
 * with either the patch or the build number raised by one. Exceptions from parsing and a null
 * parse result each become a DeployException with its own message code.
 */
using System;
using System.Text.RegularExpressions;
using Draritix.Deploy.Runtime;
using Draritix.Deploy.Semver;

namespace Draritix.Deploy.MSBuild;

internal class AssemblyInfoUtility
{
    private static string IncrementPatch(SessionState sessionState, Match m)
    {
        string originalString = m.Groups[1].Value;
        
        SemVersion sv;

        try
        {
            sv = SemVersion.Parse(originalString);
        }
        catch (Exception e)
        {
            throw new DeployException(sessionState, "itgenmsi911", $"Could not determine semantic version of version '{originalString}'.", null, null, null, e);
        }

        if (sv == null)
        {
            throw new DeployException(sessionState, "itgenmsj148", $"Could not parse version '{originalString}'.");
        }

        // Only patch is passed to Change, set to one more than before, so 2.3.4 yields patch 5.
        var newVersionString = sv.Change(patch: 1 + sv.Patch).ToString();

        return newVersionString;
    }
        
    private static string IncrementBuild(SessionState sessionState, Match m)
    {
        string originalString = m.Groups[1].Value;
        
        SemVersion sv;

        try
        {
            sv = SemVersion.Parse(originalString);
        }
        catch (Exception e)
        {
            throw new DeployException(sessionState, "itgenmsi912", $"Could not determine semantic version of version '{originalString}'.", null, null, null, e);
        }

        if (sv == null)
        {
            throw new DeployException(sessionState, "itgenmsj149", $"Can not parse version '{originalString}' to increment build on.");
        }

        // A null or empty build counts as 0, so a version without a build gets build 1 and build
        // 41 gets 42; non-numeric build text makes Convert.ToInt32 throw FormatException rather
        // than DeployException.
        var buildNumber = 1 + Convert.ToInt32(string.IsNullOrEmpty(sv.Build) ? "0" : sv.Build);
        SemVersion nsv = sv.Change(build: $"{buildNumber}");

        return nsv.ToString();
    }
}
