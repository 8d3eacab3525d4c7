/*
 * Static helpers for building a deployment: joining release-note text, turning text into
 * identifiers, deciding which files may be precompiled with Ngen or must stay out of vendor
 * packages, collapsing AggregateException chains, and describing the product for a WixSharp
 * installer. SimplifyAggregateException and SimplifyAggregateExceptions call each other, so a
 * nested chain of single-inner aggregates is unwrapped down to the innermost exception while each
 * layer's Data entries are copied onto the result. The simplify methods also tag an exception
 * passing through their handlers with Data keys that record the stage that failed, then rethrow
 * it.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

using Draritix.Deploy.Runtime;

using System.Collections;
using System.Collections.Generic;

namespace Draritix.Deploy
{
    [Obfuscation(Feature = "renaming", Exclude = true, ApplyToMembers = true)]
    public static class Utility
    {
        /// <summary>
        /// Builds up to two sections separated by a blank line; components "A" and notes "B" give
        /// "Included components:\n\nA\n\nB", a single non-empty input gives only its own section,
        /// and two empty inputs give "".
        /// </summary>
        [Obfuscation(Exclude = true, Feature = "Renaming")]
        internal static string CombineIncludedProductsReleaseNotes(
            string bundledComponents,
            string releaseNotes)
        {
            var sb = new StringBuilder();

            bool prefixed = false;

            if (!string.IsNullOrEmpty(bundledComponents))
            {
                if (prefixed)
                {
                    sb.Append("\n\n");
                }

                sb.Append("Included components:\n\n");
                sb.Append(bundledComponents);
                prefixed = true;
            }

            if (!string.IsNullOrEmpty(releaseNotes))
            {
                // The blank-line separator is added only when the components section was written
                // first.
                if (prefixed)
                {
                    sb.Append("\n\n");
                }

                sb.Append(releaseNotes);
                prefixed = true;
            }

            return sb.ToString();
        }

        /// <summary>
        /// WiX IDs can not contain some special characters.
        /// </summary>
        internal static string GenerateIdFromText(string txt)
        {
            // Every character outside letters, digits, underscore and dot becomes an underscore,
            // so "My App-1.0" gives "My_App_1.0"; a null txt makes Regex.Replace throw.
            return Regex.Replace(txt, @"[^a-zA-Z0-9_.]", "_");
        }

        [Obfuscation(Exclude = true, Feature = "Renaming")]
        public static void FinishBuildDeployment(SessionState sessionState)
        {
            LogUtility.LogLine(sessionState, "Finish build of deployment.", "itgenmsj319");

            // Complete.

            LogUtility.WriteUnwrittenLogEntries(sessionState, true, 10, 250);
        }

        internal static bool IsOptimizableUsingNgen(SessionState? sessionState, string filePath)
        {
            // Only the file name counts, and the ".dll" test is case-sensitive, so "Foo.dll"
            // returns true, "Foo.DLL" returns false, and "libSkiaSharp.dll" is rejected by the
            // case-insensitive set.
            string fileName = Path.GetFileName(filePath);
            if (!fileName.EndsWith(".dll"))
            {
                return false;
            }

            return !Utility.nonOptimizableDlls.Contains(fileName);
        }

        /// <summary>
        /// Based on some file name patterns of deployment and tests, they are not in scope for vendors.
        /// </summary>
        /// <param name="sessionState">Session infos.</param>
        /// <param name="filePath">File path relative or absolute.</param>
        /// <returns>True if the File should be excluded.</returns>
        internal static bool IsInternalOnlyFileNamePath(SessionState? sessionState, string filePath)
        {
            // Matching is done on the file name alone with case-sensitive suffix and prefix tests,
            // so "bin/Foo.Setup.exe" and "Microsoft.Testing.Platform.dll" both return true.
            string fileName = Path.GetFileName(filePath);

            if (
                fileName.EndsWith(".Setup.exe") ||
                fileName.EndsWith(".Setup.exe.config") ||
                fileName.EndsWith(".Setup.xml") ||
                fileName.EndsWith(".Setup.pdb") ||
                fileName.EndsWith(".Setup.UnitTest.exe") ||
                fileName.EndsWith(".Setup.UnitTest.exe.config") ||
                fileName.StartsWith("Microsoft.TestPlatform") ||
                fileName.StartsWith("Microsoft.VisualStudio.CodeCoverage") ||
                fileName.StartsWith("Microsoft.VisualStudio.TestPlatform.") ||
                fileName.StartsWith("Microsoft.Testing.Extensions.Telemetry") ||
                fileName.StartsWith("Microsoft.Testing.Extensions.VSTestBridge") ||
                fileName.StartsWith("Microsoft.Testing.Platform.MSBuild") ||
                fileName.StartsWith("Microsoft.Testing.Platform"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Based on some name patterns of deployment and tests, they are not in scope for vendors.
        /// </summary>
        /// <param name="sessionState">Session infos.</param>
        /// <param name="folderName">Name of folder (relative, no path)</param>
        /// <returns>True if the File should be excluded.</returns>
        internal static bool ExcludeFolderFromNuget(SessionState? sessionState, string folderName)
        {
            // Matches only name endings, so "Product.Setup" and "Product.TestApp" are excluded
            // while "Product.Setup.Data" is not.
            if (folderName.EndsWith(".Setup") ||
                folderName.EndsWith("Draritix.Deploy.UnitTest") ||
                folderName.EndsWith("Draritix.Deploy.Setup.UnitTest") ||
                folderName.EndsWith(".TestApp"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Simplify some complex exceptions.
        /// </summary>
        [Obfuscation(Exclude = true, Feature = "Renaming")]
        public static Exception SimplifyAggregateException(SessionState? sessionState, AggregateException aggregateException)
        {
            if (aggregateException == null)
            {
                throw new DeployException(sessionState, "itgenmsj061", "No exceptions provided.");
            }

            if (aggregateException.InnerExceptions == null)
            {
                return aggregateException;
            }

            // Zero inner exceptions or two or more leave the aggregate as it is; only a single
            // wrapped exception is unwrapped.
            if (aggregateException.InnerExceptions.Count() != 1)
            {
                return aggregateException;
            }

            Exception firstException;
            try
            {
                firstException = Utility.SimplifyAggregateExceptions(sessionState, aggregateException.InnerExceptions);
            }
            catch (Exception)
            {
                throw;
            }

            // Recursion yields null when the single inner exception is itself an aggregate with no
            // inner exceptions; the outer aggregate is then kept.
            if (firstException == null)
            {
                firstException = aggregateException;
            }

            // Copy all annotations of the outer exception.
            //

            try
            {
                foreach (Object o in aggregateException.Data)
                {
                    // Enumerating an IDictionary yields DictionaryEntry items; anything else is
                    // skipped by the default branch.
                    switch (o)
                    {
                        case DictionaryEntry DataItem:
                            {
                                firstException.Data.AddOrKeepUntyped(sessionState, DataItem.Key, DataItem.Value);
                                break;
                            }
                        default:
                            {
                                break;
                            }
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }

            return firstException;
        }

        /// <summary>
        /// Simplify some complex exceptions.
        /// </summary>
        [Obfuscation(Exclude = true, Feature = "Renaming")]
        public static Exception SimplifyAggregateExceptions(SessionState? sessionState, IEnumerable<Exception> exceptions)
        {
            Exception firstException;
            try
            {
                if (exceptions == null)
                {
                    throw new DeployException(sessionState, "itgenmsj060", "No exceptions provided.");
                }

                // Converting once avoids enumerating the sequence again for the count.
                var exceptionList = exceptions as List<Exception> ?? exceptions.ToList();
                var exceptionCount = exceptionList.Count;
                if (exceptionCount == 0)
                {
                    return null;
                }

                // Several exceptions are wrapped in a new AggregateException instead of being
                // reduced to one.
                if (exceptionCount > 1)
                {
                    return new AggregateException(exceptions);
                }
            }
            catch (Exception ex1)
            {
                // The "draritix-error-simplify-*" keys mark which stage failed on an exception
                // passing through. Each handler rethrows, so the original stack trace is kept.
                ex1.Data.AddOrKeepUntyped(sessionState, "draritix-error-simplify-init", true);
                throw;
            }

            // At this point the sequence holds exactly one exception.
            firstException = exceptions.First();

            try
            {
                // A nested aggregate is unwrapped recursively, so
                // Aggregate(Aggregate(IOException)) ends as the IOException.
                if (firstException is AggregateException aggregateException && aggregateException.InnerExceptions != null)
                {
                    try
                    {
                        firstException = Utility.SimplifyAggregateExceptions(sessionState, aggregateException.InnerExceptions);
                        try
                        {
                            // Copy all annotations of the outer exception.
                            //

                            if (aggregateException.Data != null)
                            {
                                foreach (DictionaryEntry DataItem in aggregateException.Data)
                                {
                                    try
                                    {
                                        // The null-conditional covers a recursion that returned
                                        // null for an empty aggregate; its Data is then dropped
                                        // and null is returned.
                                        firstException?.Data.AddOrKeepUntyped(sessionState, DataItem.Key, DataItem.Value);
                                    }
                                    catch (Exception ex3)
                                    {
                                        ex3.Data.AddOrKeepUntyped(sessionState, "draritix-error-simplify-parameter-name", $"{DataItem.Key}");
                                        throw;
                                    }
                                }
                            }
                        }
                        catch (Exception ex2)
                        {
                            ex2.Data.AddOrKeepUntyped(sessionState, "draritix-error-simplify-parameter-count", aggregateException.Data.Count);
                            throw;
                        }
                    }
                    catch (Exception ex2)
                    {
                        // If the recursive call threw, firstException still holds the nested
                        // aggregate, so that type is what gets recorded.
                        ex2.Data.AddOrKeepUntyped(sessionState, "draritix-error-simplify-first-type", firstException?.GetType().FullName);
                        throw;
                    }
                }
            }
            catch (Exception ex1)
            {
                ex1.Data.AddOrKeepUntyped(sessionState, "draritix-error-simplify-inner", true);
                throw;
            }

            return firstException;
        }

        /// <summary>
        /// Supplies the installer's contact, help, about and manufacturer details; "[INSTALLDIR]"
        /// is a Windows Installer property reference that is resolved at install time.
        /// </summary>
        internal static WixSharp.ProductInfo GetProductInfo(SessionState? sessionState)
        {
            var team = "Draritix Software B.V.";
            var product = "Draritix";
            return new WixSharp.ProductInfo()
            {
                Contact = team + ", https://www.vendor.example",
                HelpLink = "https://cloud.vendor.example/support",
                UrlInfoAbout = "https://documentation.vendor.example",
                Manufacturer = team,
                Comments = $"{product} is a registered trademark of {team}",
                HelpTelephone = null,
                SystemComponent = null,
                InstallLocation = "[INSTALLDIR]"
            };
        }

        /// <summary>
        /// Compared case-insensitively against bare file names, so these DLLs are never reported as
        /// Ngen candidates.
        /// </summary>
        private static HashSet<string> nonOptimizableDlls = new HashSet<string>(StringComparer.InvariantCultureIgnoreCase)
        {
            "WebView2Loader.dll",
            "libHarfBuzzSharp.dll",
            "libSkiaSharp.dll"
        };
    }
}
