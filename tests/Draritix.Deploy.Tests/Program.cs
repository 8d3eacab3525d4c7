using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Draritix.Deploy.Example;
using Draritix.Deploy.Runtime;
using Draritix.Deploy.Specification;

namespace Draritix.Deploy.Tests
{
    /// <summary>
    /// The deploy library's jobs: the order of merged release notes, the git check and tag of a release, and the
    /// installer definition of a project type.
    /// </summary>
    public static class Program
    {
        private static readonly string Root = Path.Combine(Path.GetTempPath(), "ws-draritix-deploy-tests");

        public static int Main()
        {
            if (Directory.Exists(Root))
            {
                Directory.Delete(Root, true);
            }

            var tests = new (string Name, Action Run)[]
            {
                (nameof(ReleaseNoteIsMergedInTheLibrarysOrder), ReleaseNoteIsMergedInTheLibrarysOrder),
                (nameof(ReleaseCandidateIsTaggedInGitOnlyWhenAllIsCommitted), ReleaseCandidateIsTaggedInGitOnlyWhenAllIsCommitted),
                (nameof(InstallerDefinitionNamesTheFilesAndFeature), InstallerDefinitionNamesTheFilesAndFeature),
                (nameof(ReleaseNotesHtmlLinksEachBuildToItsPage), ReleaseNotesHtmlLinksEachBuildToItsPage),
                (nameof(ProductSavedWithADialogOffReadsBackOff), ProductSavedWithADialogOffReadsBackOff),
                (nameof(DeploymentConfigurationFileTurnsSigningOffAndNamesItsAccounts), DeploymentConfigurationFileTurnsSigningOffAndNamesItsAccounts),
            };

            int failed = 0;
            foreach (var test in tests)
            {
                try
                {
                    test.Run();
                    Console.WriteLine($"Passed {test.Name}");
                }
                catch (Exception ex)
                {
                    failed++;
                    Console.WriteLine($"Failed {test.Name}: {ex}");
                }
            }

            Console.WriteLine($"{tests.Length - failed} passed, {failed} failed.");
            return failed;
        }

        /// <summary>
        /// A note merged into the release notes comes out where the library orders it: by version (newest first),
        /// then category and sorting order; notes that are not public, or tagged for other parts only, stay out.
        /// </summary>
        private static void ReleaseNoteIsMergedInTheLibrarysOrder()
        {
            var notes = new ReleaseNotes();
            notes.Notes.Add(Note("1.2.3", ReleaseNoteCategory.Enhancement, 2, "Export to CSV", true));
            notes.Notes.Add(Note("1.2.4", ReleaseNoteCategory.Enhancement, 1, "Faster start", true));
            notes.Notes.Add(Note("1.2.4", ReleaseNoteCategory.Enhancement, 9, "Internal logging", false));
            var providerOnly = Note("1.2.4", ReleaseNoteCategory.Unknown, 1, "Provider fix", true);
            providerOnly.Tags = new HashSet<ReleaseNoteTag> { ReleaseNoteTag.ProviderAny };
            notes.Notes.Add(providerOnly);

            // The new note: of version 1.2.3, an Unknown category sorts before Enhancement.
            notes.Notes.Add(Note("1.2.3", ReleaseNoteCategory.Unknown, 5, "New dialog", true));

            var relevant = ReleaseNotes.GetRelevantReleaseNotes(notes, new List<ReleaseNoteTag> { ReleaseNoteTag.Undef }, null, null, true, false, false);

            AreEqual("Faster start|New dialog|Export to CSV", string.Join("|", relevant.Notes.Select(n => n.Description)));
        }

        private static ReleaseNote Note(string version, ReleaseNoteCategory category, long sortingOrder, string description, bool publicVisible)
            => new ReleaseNote("EX", description, version, ProductState.Production, category, null, null, null, null, description,
                sortingOrder, ReleaseNoteStatus.Production, false, null, DateTime.UtcNow, null, null, null, publicVisible)
            {
                Tags = new HashSet<ReleaseNoteTag> { ReleaseNoteTag.Undef },
            };

        /// <summary>
        /// The build of a release candidate checks that the git working copy is committed, and tags the release
        /// (rc-major.minor.patch-package); a file that is not committed stops it before the tag.
        /// </summary>
        private static void ReleaseCandidateIsTaggedInGitOnlyWhenAllIsCommitted()
        {
            var sessionState = new SessionState();
            string repository = Path.Combine(Root, "repository");
            Directory.CreateDirectory(repository);
            Git(repository, "init -q");
            File.WriteAllText(Path.Combine(repository, "Program.cs"), "class Program { }");
            Git(repository, "add .");
            Git(repository, "-c user.name=Test -c user.email=test@example.invalid commit -q -m First");

            File.WriteAllText(Path.Combine(repository, "Draft.cs"), "class Draft { }");
            var project = ReleaseCandidate(sessionState, repository);
            var refused = Throws<DeployException>(() => project.Build(sessionState));
            AreEqual("", Git(repository, "tag"));

            Git(repository, "add .");
            Git(repository, "-c user.name=Test -c user.email=test@example.invalid commit -q -m Second");
            ReleaseCandidate(sessionState, repository).Build(sessionState);
            AreEqual("rc-1.2.3-example-app", Git(repository, "tag").Trim());
        }

        private static WindowsApplicationProject ReleaseCandidate(SessionState sessionState, string repository)
        {
            var project = ExampleRelease.Create(sessionState, Path.Combine(Root, "release-" + Guid.NewGuid().ToString("N")));
            project.Product.ProductVersion = new ProductVersion(sessionState, 1, 2, 3, ProductState.ReleaseCandidate, 46);
            project.Product.SolutionFolder = repository;
            project.Product.ChocolateyPackageId = "example-app";
            project.Product.CreateMsi = false;
            project.Product.PushGitTags = false;
            return project;
        }

        private static string Git(string folder, string arguments)
        {
            var start = new ProcessStartInfo("git", arguments)
            {
                WorkingDirectory = folder,
                UseShellExecute = false,
                RedirectStandardOutput = true,
                RedirectStandardError = true,
            };
            start.EnvironmentVariables["GIT_CONFIG_NOSYSTEM"] = "1";
            using (var process = Process.Start(start))
            {
                string output = process.StandardOutput.ReadToEnd();
                process.WaitForExit();
                if (process.ExitCode != 0)
                {
                    throw new InvalidOperationException($"git {arguments}: {process.StandardError.ReadToEnd()}");
                }

                return output;
            }
        }

        /// <summary>
        /// The installer definition of a Windows application names its program and library in the installation
        /// folder, with a start menu shortcut to the program, and the feature that holds them.
        /// </summary>
        private static void InstallerDefinitionNamesTheFilesAndFeature()
        {
            var sessionState = new SessionState();
            var project = ExampleRelease.Create(sessionState, Path.Combine(Root, "installer"));
            project.Complete(sessionState);

            var definition = WixSharp.Compiler.ToDefinition(project.WixManagedProjects[string.Empty]);
            var folder = definition.Descendants("Directory").Single();
            AreEqual("INSTALLDIR", (string)folder.Attribute("Id"));
            AreEqual("Example.App.exe|Example.Library.dll", string.Join("|", folder.Descendants("File").Select(f => (string)f.Attribute("Name")).OrderBy(n => n)));
            AreEqual("ProgramMenuFolder", (string)folder.Descendants("Shortcut").Single().Attribute("Directory"));

            var feature = definition.Descendants("Feature").Single();
            AreEqual("Complete", (string)feature.Attribute("Id"));
            AreEqual(2, feature.Elements("ComponentRef").Count());
        }

        /// <summary>
        /// The HTML of release notes grouped by build links each build's heading to that build's page.
        /// </summary>
        private static void ReleaseNotesHtmlLinksEachBuildToItsPage()
        {
            var notes = new ReleaseNotes();
            notes.Notes.Add(Note("1.2.4", ReleaseNoteCategory.Enhancement, 1, "Faster start", true));

            string html = ReleaseNotes.GetReleaseNotesHtml(notes, true, false, "https://example.invalid/builds", false);

            AreEqual(true, html.Contains("<a href=\"https://example.invalid/builds/1.2.4\">"));
        }

        /// <summary>
        /// A product saved with a dialog turned off (its default is on) reads back with the dialog off.
        /// </summary>
        private static void ProductSavedWithADialogOffReadsBackOff()
        {
            var sessionState = new SessionState();
            Directory.CreateDirectory(Root);
            string path = Path.Combine(Root, "product.json");
            new Product { IncludeInstallerEmailDialog = false }.SaveToFile(sessionState, path);

            AreEqual(false, Product.LoadFromFile(sessionState, path).IncludeInstallerEmailDialog);
        }

        /// <summary>
        /// A deployment configuration file turns code signing off and names the accounts to publish to, in place of
        /// the placeholders.
        /// </summary>
        private static void DeploymentConfigurationFileTurnsSigningOffAndNamesItsAccounts()
        {
            Directory.CreateDirectory(Root);
            string path = Path.Combine(Root, "deployment.json");
            File.WriteAllText(path, "{ \"codeSignAssembly\": false, \"dlvrItPublishAccountIds\": [ \"account-1\" ] }");

            var configuration = DeploymentConfiguration.GetConfiguration(new SessionState(), path);

            AreEqual(false, configuration.CodeSignAssembly);
            AreEqual("account-1", string.Join("|", configuration.DlvrItPublishAccountIds));
        }

        private static void AreEqual<T>(T expected, T actual)
        {
            if (!EqualityComparer<T>.Default.Equals(expected, actual))
            {
                throw new Exception($"Expected '{expected}', found '{actual}'.");
            }
        }

        private static T Throws<T>(Action action) where T : Exception
        {
            try
            {
                action();
            }
            catch (T ex)
            {
                return ex;
            }

            throw new Exception($"Expected {typeof(T).Name}.");
        }
    }
}
