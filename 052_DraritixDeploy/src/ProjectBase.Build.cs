/*
 * Runs a product's release pipeline. It starts with a check that the working tree is committed and
 * with NuGet packaging and publication. Then, for each MSI target platform, it builds the MSI with
 * WixSharp and may create a Chocolatey package, upload to S3, upload to anti-virus parties and
 * publish the Chocolatey package. It ends with Git tagging and a push of the tags. Build drives
 * these steps in that order, with switches read from Product and DeploymentConfiguration.Current.
 * Failures in the S3, anti-virus and Chocolatey publication steps are collected so that later
 * steps and platforms still run; they are rethrown only after tagging, and Product then records
 * the version as last failed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using Amazon;
using Amazon.Runtime;
using Amazon.S3;
using Draritix.Deploy.AntiVirus;
using Draritix.Deploy.AWS;
using Draritix.Deploy.Chocolatey;
using Draritix.Deploy.Runtime;
using Draritix.Deploy.Specification;
using Newtonsoft.Json;
using WixSharp;
using WixSharp.CommonTasks;
using Encoding = System.Text.Encoding;
using File = System.IO.File;

namespace Draritix.Deploy
{
  public abstract partial class ProjectBase
  {
    /// <summary>
    /// Runs every release step for the current Product in sequence. A failure outside the collected
    /// publication steps aborts at once. On success the version is stored as the last successful
    /// publication. On any exception it is stored as the last failed publication and the exception
    /// is rethrown unchanged.
    /// </summary>
    public virtual void Build(SessionState sessionState)
    {
      var startUtc = DateTime.UtcNow;
      // Collects failures from the S3, anti-virus and Chocolatey publication steps of every
      // platform, so that one failed upload doesn't stop the remaining uploads, platforms or Git
      // tagging.
      var exceptions = new List<Exception>();

      try
      {
        // The commit check runs only when the state's process order is at or beyond that of the RC
        // state. Earlier states skip it, so they can be built from a working tree with uncommitted
        // changes.
        if (ProductState.GetStateProcessOrder(sessionState, Product.ProductVersion.State) >=
            ProductState.GetStateProcessOrder(sessionState, "RC"))
        {
          CheckGitCommitedWithRetries(sessionState);
        }
        else
        {
          LogUtility.LogLine(sessionState, "Check on GIT status is unnecessary.", "itgenmsi629");
        }

        if (Product.CreateNuGetPackage)
        {
          CreateNuGetPackage(sessionState);
        }
        else
        {
          LogUtility.LogLine(sessionState, "Creation of NuGet package is not needed.", "itgenmsi630");
        }

        // Publishing needs both flags, because it publishes the package created just above;
        // PublishNuGetPackage alone does nothing.
        if (Product.CreateNuGetPackage && Product.PublishNuGetPackage)
        {
          PublishNuGetPackage(sessionState);
        }
        else
        {
          LogUtility.LogLine(sessionState, "Publication of NuGet package is not needed.", "itgenmsi631");
        }

        if (Product.CreateMsi)
        {
          foreach (var msiTargetPlatform in MsiTargetPlatforms)
          {
            ManagedProject wixManagedProject = null;
            // The null-conditional returns null when the dictionary itself is null, and null ==
            // true is false, so a missing dictionary and a missing platform entry both fall
            // through to the log in the else branch.
            if (WixManagedProjects?.TryGetValue(msiTargetPlatform, out wixManagedProject) == true)
            {
              var doBuildWxs = true;
              var doBuildMsiBatch = false;
              // All three paths are computed before the build. The WXS and batch archives go to
              // the product's temporary deployment folder, while the MSI goes to the product's own
              // output path for this platform.
              var targetFile = Product.GetMsiOutFilePath(sessionState, msiTargetPlatform);
              var msiBatchTargetArchive = Path.Combine(GetProductDeploymentTemporaryFolder(sessionState),
                Product.GetMsiBatchArchiveFileName(sessionState));
              var wxsTargetFile = Path.Combine(GetProductDeploymentTemporaryFolder(sessionState),
                Product.GetWxsArchiveFileName(sessionState));

              if (wixManagedProject == null)
              {
                throw new
                  DeployException(sessionState, "itgenmsj163",
                    "Missing Wix managed project.");
              }

              // These five assemblies are added to WixSharp's default reference assemblies, so
              // they are packaged alongside the managed custom actions and UI of the MSI. This
              // happens once per platform, on that platform's own project.
              wixManagedProject.DefaultRefAssemblies.Add(
                GetDeployRuntimeCustomActionsFile(sessionState));
              wixManagedProject.DefaultRefAssemblies.Add(GetDeployUiFile(sessionState));
              wixManagedProject.DefaultRefAssemblies.Add(GetDeployCaFile(sessionState));
              wixManagedProject.DefaultRefAssemblies.Add(
                GetNewtonSoftJsonAssemblyFilePath(sessionState));
              wixManagedProject.DefaultRefAssemblies.Add(
                GetPhonenumbersAssemblyFilePath(sessionState));

              if (doBuildWxs)
              {
                LogUtility.LogLine(sessionState, $"Build WXS archive file '{wxsTargetFile}'.",
                  "itgenmsi632");
                wixManagedProject.BuildWxs(WixSharp.Compiler.OutputType.MSI, wxsTargetFile);
                LogUtility.LogLine(sessionState, "WXS has been built.", "itgenmsi633");

                if (!File.Exists(wxsTargetFile))
                {
                  // It will not be found in multi-product scenario since the WixSharp BuildWxs object has been disposed already.

                  throw new
                    DeployException(sessionState, "itgenmsi999",
                      $"The WXS archive file '{wxsTargetFile}' was not created.") ;
                }
              }

              if (doBuildMsiBatch)
              {
                LogUtility.LogLine(sessionState,
                  $"Build MSI batch archive file '{msiBatchTargetArchive}'.",
                  "itgenmsi634");
                wixManagedProject.BuildMsiCmd(msiBatchTargetArchive);
                LogUtility.LogLine(sessionState, "MSI batch archive file has been built.",
                  "itgenmsi635");

                if (!File.Exists(msiBatchTargetArchive))
                {
                  // It will not be found in multi-product scenario since the WixSharp BuildWxs object has been disposed already.

                  throw new
                    DeployException(sessionState, "itgenmsj048",
                      $"The MSI batch archive file '{msiBatchTargetArchive}' was not created.");
                }
              }

              // Times only the WixSharp MSI build, separately from the overall start time, so the
              // log shows how long the MSI compile took.
              var startBuildMsi = DateTime.UtcNow;
              LogUtility.LogLine(sessionState, $"Build MSI '{targetFile}' using WixSharp.",
                "itgenmsi636");
              wixManagedProject.BuildMsi(targetFile);
              var endBuildMsi = DateTime.UtcNow;
              LogUtility.LogLine(sessionState, $"MSI has been built using WixSharp in {(endBuildMsi - startBuildMsi).TotalSeconds:N0} seconds.",
                "itgenmsi637");

              var downloadS3BucketPath = DeploymentConfiguration.Current.DownloadS3BucketPath;

              // The S3 path is required even when S3 upload is off, because the published URL
              // built from it is stored on Product and used by the Chocolatey specification.
              if (String.IsNullOrEmpty(downloadS3BucketPath))
              {
                throw new
                  DeployException(sessionState, "itgenmsj140", "The S3 path is missing.");
              }

              var fileName = Product.GetMsiOutFileName(sessionState, msiTargetPlatform);
              // The path and file name are concatenated directly, so the configured path must end
              // with a separator. For path "setups/" and file "My App.msi" the object key is
              // "setups/My App.msi", while the URL escapes only the file name and ends in
              // "setups/My%20App.msi".
              var s3ObjectKey = downloadS3BucketPath + fileName;
              var urlPublishedMsi = "https://" + DeploymentConfiguration.Current.DownloadS3BucketName + "/" +
                                    downloadS3BucketPath + Uri.EscapeDataString(fileName);
              // Every platform appends its URL, so with two target platforms UrlPublishedMsis
              // gains two entries in a single Build.
              Product.UrlPublishedMsis.Add(urlPublishedMsi);

              // The MSI is read into memory once. Its length is stored as the last published size,
              // and the same bytes feed the Chocolatey checksum below.
              var bytesMsi = File.ReadAllBytes(targetFile);
              Product.SizeLastPublishedMsi = bytesMsi.Length;

              var isInternalUseOnlyProduct = IsInternalUseOnlyProduct;

              if (Product.CreateChocolateyPackage)
              {
                LogUtility.LogLine(sessionState,
                  $"Creation of a Chocolatey package requested.",
                  "itgenmsi596");

                // The Chocolatey specification needs the SHA-256 of the exact MSI bytes served at
                // urlPublishedMsi, encoded as hex text.
                String checkSumHex;
                using (var sha256Hash = SHA256.Create())
                {
                  // Convert byte[] to Hex string: https://stackoverflow.com/questions/311165/how-do-you-convert-a-byte-array-to-a-hexadecimal-string-and-vice-versa
                  checkSumHex = sha256Hash.ComputeHash(bytesMsi).EncodeToHex();
                }

                // A fresh Package is assigned for each platform, so with several platforms
                // ChocolateyPackage ends up describing the last one built.
                ChocolateyPackage = new Package();
                ChocolateyPackage.GenerateSpecification(sessionState, Product, urlPublishedMsi, checkSumHex,
                  BundledComponentsAsText);

                CreateChocolateyPackage(sessionState);
              }
              else
              {
                LogUtility.LogLine(sessionState,
                  $"Creation of Chocolatey package is not needed.",
                  "itgenmsi595");
              }

              // && binds tighter than ||, so this reads PublishMsiOnS3 == true ||
              // (PublishMsiOnS3NonInternal && !internal). An explicit request always uploads. The
              // non-internal flag uploads only products that aren't marked internal use only.
              if (Product.PublishMsiOnS3 == true ||
                  Product.PublishMsiOnS3NonInternal &&
                  !isInternalUseOnlyProduct)
              {
                // Any failure in this block is added to exceptions rather than thrown, so
                // anti-virus upload and Chocolatey publication for this platform still run.
                try
                {
                  LogUtility.LogLine(sessionState, "MSI is published on S3.",
                    "itgenmsi597");

                  var region = DeploymentConfiguration.Current.DownloadS3Region;
                  var serviceUrl = DeploymentConfiguration.Current.DownloadS3ServiceUrl;
                  // At least one of region or service URL must be set. When both are set, both are
                  // applied to the client config below.
                  if (String.IsNullOrEmpty(region) && String.IsNullOrEmpty(serviceUrl))
                  {
                    throw new
                      DeployException(sessionState, "itgenmsj143",
                        "Missing region and missing service URL for upload to S3.",
                        "Specify exactly one of region name or service URL.");
                  }

                  var accessKeyName = DeploymentConfiguration.Current.DownloadS3AccessKeyName;
                  LogUtility.LogLine(sessionState,
                    $"Upload MSI to S3 in region {region} / service URL {serviceUrl} using access key '{accessKeyName}'.",
                    "itgenmsi598");

                  var amazonS3Config = new AmazonS3Config();
                  if (!String.IsNullOrEmpty(region))
                  {
                    amazonS3Config.RegionEndpoint = RegionEndpoint.GetBySystemName(region);
                  }

                  if (!String.IsNullOrEmpty(serviceUrl))
                  {
                    amazonS3Config.ServiceURL = serviceUrl;
                  }

                  // The client is created with the configured access key and secret for this one
                  // upload and disposed right after it. Gzip, cache control and the
                  // remove-after-upload switch are passed through from configuration.
                  using (IAmazonS3 amazonS3Client = new AmazonS3Client(
                    accessKeyName,
                    DeploymentConfiguration.Current.DownloadS3SecretKey,
                    amazonS3Config)
                  )
                  {
                    S3Utility.UploadFile(sessionState, amazonS3Client, targetFile,
                      DeploymentConfiguration.Current.DownloadS3BucketName,
                      s3ObjectKey, DeploymentConfiguration.Current.DownloadS3Gzip,
                      "application/octet-stream", DeploymentConfiguration.Current.DownloadS3CacheControl,
                      DeploymentConfiguration.Current.RemoveAfterS3Upload);
                  }

                  // The release notes text and bundled components are sent as an attachment on the
                  // deploy event, which the generic handler receives only after the upload
                  // succeeded.
                  var releaseNotesText = Product.ReleaseNotes.GetAsTextPerVersion(sessionState, false, false,
                    Product.ProductName, asHtml: false,
                    Product.GetHeadSemanticVersionLabel(sessionState));

                  var attachements = new List<DeployEventAttachment>
                  {
                    new ("Release Notes", BundledComponentsAsHtml, releaseNotesText),
                  };

                  GenericDeployEventHandler.Handle(sessionState,
                    new DeployEvent("deploy001",
                      $"Uploaded new release to 'https://{DeploymentConfiguration.Current.DownloadS3BucketName}/{s3ObjectKey}'.",
                      Product, attachements));
                }
                catch (Exception ex)
                {
                  exceptions.Add(ex);
                }
              }
              else
              {
                // The two logs are independent, so both can be written when no upload was
                // requested and the product is also internal use only.
                if (Product.PublishMsiOnS3 == false)
                {
                  LogUtility.LogLine(sessionState, "MSI is not published on S3 since not requested.",
                    "itgenmsk038");
                }

                if (isInternalUseOnlyProduct && !Product.PublishMsiOnS3NonInternal)
                {
                  LogUtility.LogLine(sessionState,
                    "MSI is not published on S3 since internal use only and publish not requested.",
                    "itgenmsi599");
                }
              }

              if (Product.PublishMsiOnAntiVirus == true ||
                  Product.PublishMsiOnAntiVirusNonInternal &&
                  !isInternalUseOnlyProduct)
              {
                try
                {
                  LogUtility.LogLine(sessionState, "MSI is published to anti-virus parties.",
                    "itgenmsi600");

                  var antiVirusUploadTasks = new HashSet<AntiVirusUploadTask>();
                  foreach (var antiVirusRegistration in AntiVirusRegistrations.AllParties)
                  {
                    var fileExtensionPatterns = new[] {"*.dll", "*.exe"};

                    antiVirusUploadTasks.Add(new AntiVirusUploadTask(antiVirusRegistration, targetFile, null));

                    foreach (var fileExtensionPattern in fileExtensionPatterns)
                    {
                      var filesInPostObfuscation = Directory.EnumerateFiles(Product.PostObfuscationFullFolder,
                        fileExtensionPattern, SearchOption.AllDirectories);

                      foreach (var fileInPostObfuscation in filesInPostObfuscation)
                      {
                        antiVirusUploadTasks.Add(new AntiVirusUploadTask(antiVirusRegistration, fileInPostObfuscation, null));
                      }
                    }
                  }

                  try
                  {
                    // The tasks are passed through Shuffle and uploaded with at most the
                    // configured number running at once. Each task calls its party's own
                    // UploadHandler.
                    Parallel.ForEach(antiVirusUploadTasks.Shuffle(),
                      new ParallelOptions() {MaxDegreeOfParallelism = DeploymentConfiguration.Current.AntiVirusUploadParallelUploads},
                      (fileToUpload) =>
                      {
                        fileToUpload.AntiVirusRegistration.UploadHandler.Invoke(sessionState,
                          fileToUpload.AntiVirusRegistration, fileToUpload.SourceFileNamePath, fileToUpload.TargetFileName);
                      });
                  }
                  catch (AggregateException ae)
                  {
                    // Parallel.ForEach wraps worker failures in an AggregateException, which the
                    // utility converts before it lands in the outer catch and the exceptions list.
                    throw Utility.SimplifyAggregateException(sessionState, ae);
                  }

                  LogUtility.LogLine(sessionState,
                    "MSI publication to anti-virus parties has finished.",
                    "itgenmsi638");
                }
                catch (Exception ex)
                {
                  exceptions.Add(ex);
                }
              }
              else
              {
                LogUtility.LogLine(sessionState,
                  "MSI is not published to anti-virus parties.",
                  "itgenmsi639");
              }

              // Publication needs both the Chocolatey creation flag and the publish flag, because
              // it publishes the package generated earlier in this same platform iteration.
              if (Product.CreateChocolateyPackage && Product.PublishChocolateyPackage)
              {
                try
                {
                  PublishChocolateyPackage(sessionState);
                }
                catch (Exception ex)
                {
                  exceptions.Add(ex);
                }
              }
              else
              {
                LogUtility.LogLine(sessionState,
                  $"Publication of Chocolatey package is not needed.",
                  "itgenmsi640");
              }
            }
            else
            {
              LogUtility.LogLine(sessionState, $"There is no WIX definition for target platform '{msiTargetPlatform}'.",
                "itgenmsj178");
            }
          }
        }
        else
        {
          // When no MSI is built, release notes can still be announced through a deploy event if
          // PublishReleaseNotes is exactly true.
          if (Product.PublishReleaseNotes == true)
          {
            LogUtility.LogLine(sessionState, "Release notes are requested for publication.",
              "itgenmsi641");

            var releaseNotesText = Product.ReleaseNotes.GetAsTextPerVersion(sessionState, false, false,
              Product.ProductName, asHtml: false,
              Product.GetHeadSemanticVersionLabel(sessionState));

            var attachements = new List<DeployEventAttachment>
            {
              new ("Release Notes", BundledComponentsAsHtml, releaseNotesText),
            };

            GenericDeployEventHandler.Handle(sessionState,
              new DeployEvent("deploy004", "Finished building new.", Product, attachements));
          }
        }

        if (ProductState.StateRequiresTag(Product.ProductVersion.State))
        {
          LogUtility.LogLine(sessionState,
            $"Product state '{Product.ProductVersion.State}' requires a GIT tag.",
            "itgenmsi642");

          // Skips tagging and pushing when the Chocolatey package id equals the fixed id of the
          // tool's own unit-test setup.
          if (Product.ChocolateyPackageId != "draritix-deploy-setup-unit-test")
          {
            if (Product.TagGitRelease)
            {
              var startTagUtc = DateTime.UtcNow;
              // Builds the tag as "<state prefix>-<major>.<minor>.<patch>-<package id>". For
              // version 2.4.1 and package id "my-app" that is "<prefix>-2.4.1-my-app", so each
              // product gets its own tag in a shared repository.
              var sb = new StringBuilder();
              sb.Append(ProductState.GetStateTagPrefix(sessionState, Product.ProductVersion.State));
              sb.Append("-");
              sb.Append(Product.ProductVersion.Major);
              sb.Append(".");
              sb.Append(Product.ProductVersion.Minor);
              sb.Append(".");
              sb.Append(Product.ProductVersion.Patch);
              sb.Append("-");
              sb.Append(Product.ChocolateyPackageId);

              var releaseTag = sb.ToString();

              GitAddTagWithRetries(sessionState, releaseTag, Product.SolutionFolder);

              LogUtility.LogLine(sessionState, $"Tagged GIT release in {(DateTime.UtcNow - startTagUtc).TotalSeconds:N0} seconds.",
                "itgenmsi644");
            }
            else
            {
              LogUtility.LogLine(sessionState, $"Product does not require adding a GIT tag.", "itgenmsi645");
            }

            // Pushing is controlled separately from tagging, so tags created now or earlier are
            // pushed even when TagGitRelease is off.
            if (Product.PushGitTags)
            {
              const Int32 maxTries = 10;
              var retry = true;
              var tryNr = 0;

              // Tries the push up to 10 times with no pause between tries. Tries 1 to 9 only log
              // their failure, and the 10th failure throws.
              while (retry)
              {
                tryNr++;

                try
                {
                  var processStartInfo = GitUtility.GetGitProcessStartInfo("git.exe push --tags", Product.SolutionFolder);

                  processStartInfo.ErrorDialog = false;
                  processStartInfo.CreateNoWindow = false;
                  processStartInfo.WindowStyle = ProcessWindowStyle.Normal;
                  LogUtility.WriteUnwrittenLogEntries(sessionState);
                  var process = Process.Start(processStartInfo);

                  // WaitForExit waits at most 30 seconds. If git is still running, reading
                  // ExitCode throws InvalidOperationException, and that counts as a failed try.
                  process.WaitForExit(30000);

                  var output = process.StandardOutput.ReadToEnd();
                  var error = process.StandardError.ReadToEnd();

                  if (process.ExitCode != 0)
                  {
                    throw new
                      DeployException(sessionState, "itgenmsj049",
                        $"Pushing tags failed. Error: {error}");
                  }

                  retry = false;
                }
                catch (Exception pte)
                {
                  if (tryNr < maxTries)
                  {
                    // The GIT failing is typically some file locking issue.

                    LogUtility.LogLine(sessionState, $"Pushing tags to GIT failed on try #{tryNr:N0} of at most {maxTries:N0} tries.",
                      "itgenmsi646");
                  }
                  else
                  {
                    // A rejection because the tag already exists on the remote gets its own
                    // message id, so callers can tell it apart from other push failures.
                    var msgId = pte.Message.Contains(
                      "Updates were rejected because the tag already exists in the remote.")
                      ? "itgenmsj180"
                      : "itgenmsj050";

                    throw new
                      DeployException(sessionState, msgId,
                        $"Pushing tags to git failed all {maxTries:N0} tries.", pte);
                  }
                }
              }
            }

          }
          else
          {
            LogUtility.LogLine(sessionState, $"Product is a unit test of Deploy. No GIT tagging.",
              "itgenmsi647");
          }
        }
        else
        {
          LogUtility.LogLine(sessionState, $"Creation of GIT tag is not needed for product state '{Product.ProductVersion.State}'.",
            "itgenmsi648");
        }

        // Collected publication failures surface only here, after tagging. A single failure is
        // rethrown as is, and several are wrapped together in an AggregateException.
        if (exceptions.Any())
        {
          if (exceptions.Count == 1)
          {
            throw exceptions.First();
          }
          else
          {
            throw new AggregateException(exceptions);
          }
        }

        // Reached only when no step threw, so a version with any failed upload is never recorded
        // as successfully published.
        Product.ProductVersionLastSuccessfulPublication = Product.ProductVersion;
      }
      catch (Exception ex)
      {
        LogUtility.LogLine(sessionState,
          $"Deployment failed, memorize that version {Product.ProductVersion} failed.",
          "itgenmsi649");
        // Records the failed version before rethrowing, so Product keeps the outcome even though
        // Build ends in an exception.
        Product.ProductVersionLastFailedPublication = Product.ProductVersion;

        throw;
      }

      LogUtility.LogLine(sessionState,
        $"Base build completed in {(DateTime.UtcNow - startUtc).TotalSeconds:N0} seconds.",
        "itgenmsi650");
    }

    [SuppressMessage("Minor Code Smell", "S3776:Cognitive Complexity of methods should not be too high", Justification="We accept complexity here - one day we may refactor this to make easier to read.")]
    private void CheckGitCommitedWithRetries(SessionState sessionState, Boolean ignoreAssemblyInfo = true, Boolean ignoreSetupProgram = true,
      Boolean ignoreReleaseNotesXml = true, Boolean ignoreDocumentationXml = true, Boolean ignoreProjectFiles = true)
    {
      // Makes up to 5 attempts. Attempts 1 to 4 log the exception and sleep BUILD_VERSION_MINIMUM
      // milliseconds, and a 5th failure rethrows the exception from CheckGitCommited. A successful
      // check returns at once.
      int tryCount = 0;

      while (tryCount < 5)
      {
        tryCount++;

        try
        {
          CheckGitCommited(sessionState, ignoreAssemblyInfo, ignoreSetupProgram,
            ignoreReleaseNotesXml, ignoreDocumentationXml, ignoreProjectFiles);
        }
        catch (Exception ex)
        {
          if (tryCount < 5)
          {
            LogUtility.LogLine(sessionState, $"Git committed check failed on try {tryCount:N0}, try again after {BUILD_VERSION_MINIMUM} ms: {ex}",
              "itgenmsi840");
            Thread.Sleep(BUILD_VERSION_MINIMUM);
            continue;
          }
          else
          {
            throw;
          }
        }

        return;
      }
      
      if (tryCount >= 5)
      {
        throw new
          DeployException(sessionState, "itgenmsj034",
            $"Failed to check Git committed after {tryCount:N0} tries.");
      }
    }


    /// <summary>
    /// Tags with up to 5 attempts, sleeping BUILD_VERSION_MINIMUM milliseconds after each failed
    /// one. A failure on the 5th attempt rethrows the DeployException that GitAddTag raised.
    /// </summary>
    private void GitAddTagWithRetries(SessionState sessionState, [DisallowNull()] String gitTag, String workingDirectory)
    {
      int tryCount = 0;

      while (tryCount < 5)
      {
        tryCount++;

        try
        {
          GitAddTag(sessionState, gitTag, workingDirectory);
        }
        catch (Exception ex)
        {
          if (tryCount >= 5)
          {
            throw;
          }

          LogUtility.LogLine(sessionState, $"Add git tag '{gitTag}' failed on try {tryCount:N0}, try again after {BUILD_VERSION_MINIMUM} ms: {ex}",
            "itgenmsi841");
          Thread.Sleep(BUILD_VERSION_MINIMUM);
          continue;
        }

        return;
      }

      if (tryCount >= 5)
      {
        throw new
          DeployException(sessionState, "itgenmsj051",
            $"Failed to add tag '{gitTag}' after {tryCount:N0} tries on '{workingDirectory}'.");
      }
    }

    /// <summary>
    /// Creates an annotated tag with a fixed message in workingDirectory. --force replaces an
    /// existing local tag with the same name, so repeated tries and repeated builds of one version
    /// move the tag instead of failing.
    /// </summary>
    static void GitAddTag(SessionState sessionState, [DisallowNull()] String gitTag, String workingDirectory)
    {
      try
      {
        LogUtility.LogLine(sessionState, $"Add GIT tag '{gitTag}' to {workingDirectory}.",
          "itgenmsi643");

        // The tag is embedded in a git command line. Whitespace, double quotes and the characters
        // & | < > ^ are rejected before any process starts. A null tag gives null from the
        // null-conditional call, which isn't >= 0, so it passes this check.
        if (gitTag?.IndexOfAny(new[] { ' ', '\t', '\r', '\n', '"', '&', '|', '<', '>', '^' }) >= 0)
        {
          throw new ArgumentException($"The git tag '{gitTag}' contains characters that are not allowed.", nameof(gitTag));
        }

        var processStartInfo = GitUtility.GetGitProcessStartInfo(
          $"git.exe tag{" "}{gitTag}{" "}{"--force"}{" "}{"--annotate"}{" "}{"--message"}{" "}{"\"Deployment.\""}",
          workingDirectory);

        processStartInfo.ErrorDialog = false;
        processStartInfo.CreateNoWindow = false;
        processStartInfo.WindowStyle = ProcessWindowStyle.Normal;
        LogUtility.WriteUnwrittenLogEntries(sessionState);
        var process = Process.Start(processStartInfo);

        process.WaitForExit(30000);

        var output = process.StandardOutput.ReadToEnd();
        var error = process.StandardError.ReadToEnd();

        if (process.ExitCode != 0)
        {
          throw new
            DeployException(sessionState, "itgenmsj052",
              $"Tagging the release failed. Error: {error}");
        }
      }
      catch (Exception ex)
      {
        // Every failure, including the argument check and a non-zero exit code, reaches the caller
        // wrapped in one DeployException whose inner exception holds the cause.
        throw
          new DeployException(sessionState, "itgenmsj036",
            "Adding tag to git failed.", ex);
      }
    }

    /// <summary>
    /// Writes a plain-text listing of the WixSharp project. Files are sorted by name as
    /// "Id-Name-TargetFileName" lines, followed by directories as "Id-Name" lines, and any existing
    /// file at fileNamePath is overwritten.
    /// </summary>
    private void DumpComponents(SessionState sessionState, ManagedProject? wixManagedProject, [DisallowNull()] String fileNamePath)
    {
      if (String.IsNullOrEmpty(fileNamePath))
      {
        throw new
          DeployException(sessionState, "itgenmsj035",
            "File name path missing for dump components.");
      }

      if (wixManagedProject == null)
      {
        throw new
          DeployException(sessionState, "itgenmsj164",
            "Missing Wix managed project.");
      }

      var sb = new StringBuilder(4096);

      sb.AppendLine("Files:");
      foreach (var file in wixManagedProject.AllFiles.OrderBy(x => x.Name))
      {
        sb.AppendLine(file.Id + "-" + file.Name + "-" + file.TargetFileName);
      }

      sb.AppendLine("Directories:");
      foreach (var dir in wixManagedProject.AllDirs.OrderBy(x => x.Name))
      {
        sb.AppendLine(dir.Id + "-" + dir.Name);
      }

      File.WriteAllText(fileNamePath, sb.ToString());
    }

    /// <summary>
    /// Runs git status --short in the solution folder and throws if any listed path is not covered
    /// by the ignore switches. Empty git output counts as a clean tree. A failing or timed-out git
    /// process is wrapped in a DeployException, and the retry wrapper then tries again.
    /// </summary>
    private void CheckGitCommited(SessionState sessionState, bool ignoreAssemblyInfo = true, bool ignoreSetupProgram = true,
      bool ignoreReleaseNotesXml = true, bool ignoreDocumentationXml = true, bool ignoreProjectFiles = true)
    {
      LogUtility.LogLine(sessionState, "Check that all files have been committed to the local repository.",
        "itgenmsi676");

      String gitStatusOutput;
      try
      {
        var processStartInfo = GitUtility.GetGitProcessStartInfo("git.exe status --short", Product.SolutionFolder);

        processStartInfo.ErrorDialog = false;
        processStartInfo.CreateNoWindow = false;
        processStartInfo.WindowStyle = ProcessWindowStyle.Normal;
        LogUtility.WriteUnwrittenLogEntries(sessionState);
        var process = Process.Start(processStartInfo);

        process.WaitForExit(30000);

        gitStatusOutput = process.StandardOutput.ReadToEnd();
        var error = process.StandardError.ReadToEnd();

        if (process.ExitCode != 0)
        {
          throw new
            DeployException(sessionState, "itgenmsj033",
              $"Get status on GIT failed. Error: {error}");
        }
      }
      catch (Exception ex)
      {
        throw
          new DeployException(sessionState, "itgenmsj032",
            "Could not get git short status.", ex);
      }


      if (!String.IsNullOrEmpty(gitStatusOutput))
      {
        LogUtility.LogLine(sessionState, $"Parse output of git command.", "itgenmsi677");

        // Splits on all three line-ending styles. The trailing newline from git produces an empty
        // last entry, which the filter below drops.
        var lines = gitStatusOutput.Split(new[] { "\r\n", "\r", "\n" }, StringSplitOptions.None);

        var notCommitedFiles =
          lines.Where(fileName =>
          {
            // For the unsupported status columns see https://git-scm.com/docs/git-status#_short_format.

            // We only support the single-character status flags pointing to a file which is not committed anymore to the local repository.
            // Examples of invalid output are AM, RM, TD where it is unclear if the last character means: issue with file or issue with index entry.
            // In contrast, we have these valid output lines:
            // git status --short
            //  M Tooling/Draritix.Deploy.SharePoint/Product.cs
            //  M Tooling/Draritix.Deploy.SharePoint/project.deploy
            // ?? Tooling/Draritix.Deploy.SharePoint/SharePointProject.cs
            if (fileName.StartsWith(" M "))
            {
              // Only " M ", "D  ", " ? " and "?? " prefixes are stripped, all three characters
              // long. For " M src/App.cs" the path becomes "src/App.cs". Other status codes keep
              // their prefix and still count as uncommitted unless an ignore rule matches.
              fileName = fileName.Substring(" M ".Length);
            }
            else if (fileName.StartsWith("D  "))
            {
              fileName = fileName.Substring("D  ".Length);
            }
            else if (fileName.StartsWith(" ? "))
            {
              fileName = fileName.Substring(" M ".Length);
            }
            else if (fileName.StartsWith("?? "))
            {
              fileName = fileName.Substring("?? ".Length);
            }

            // Trims spaces and the double quotes that git puts around paths with special
            // characters, so the EndsWith checks below see the bare path.
            fileName = fileName.Trim(new[] { ' ', '"' });

            try
            {
              if (String.IsNullOrEmpty(fileName)) return false;

              // The ignore rules compare path endings with forward slashes, as git prints them.
              // For example "Setup/Program.cs" or "product.json" is ignored while
              // ignoreSetupProgram is on.
              if (ignoreAssemblyInfo && fileName.EndsWith(@"/AssemblyInfo.cs")) return false;

              // Because the setup assumes the current product after increment, all builds against an unpublished git version fail.
              if (ignoreSetupProgram)
              {
                if (fileName.EndsWith(@"Setup/Program.cs") || fileName.EndsWith(@"Setup.Test/Program.cs") ||
                    fileName.EndsWith(@"Setup.UnitTest/Program.cs") || fileName.EndsWith(@"product-version.json") ||
                    fileName.EndsWith(@"product-orig.json") || fileName.EndsWith("product.json") ||
                    fileName.EndsWith("wix-config.wxi"))
                {
                  return false;
                }
              }

              if (ignoreReleaseNotesXml && fileName.EndsWith(@"/releasenotes.xml")) return false;

              if (ignoreProjectFiles && fileName.EndsWith(@".csproj")) return false;

              // Ignore documentation.
              if (ignoreDocumentationXml &&
                  (Path.GetFileNameWithoutExtension(fileName).StartsWith("Draritix") ||
                   Path.GetFileNameWithoutExtension(fileName).StartsWith("ThisAddIn")))
                if (fileName.EndsWith(@".xml")) return false;

              LogUtility.LogLine(sessionState, "File not committed: " + fileName, "itgenmsj087");
              return true;
            }
            catch (Exception ex)
            {
              throw
                new DeployException(sessionState, "itgenmsj031",
                  $"Could not analyze file name '{fileName}' for GIT commit check.", ex);
            }
          });

        // notCommitedFiles is a lazy query. Any stops at the first match, and String.Join runs the
        // filter again over all lines, so the per-file log lines can repeat for the same path.
        if (notCommitedFiles.Any())
        {
          LogUtility.LogLine(sessionState, "Output indicates uncommitted contents:\n" + gitStatusOutput,
            "itgenmsj088");
          throw new
            DeployException(sessionState, "itgenmsj030",
              $"Commit the following files first: {String.Join(Environment.NewLine, notCommitedFiles)}");
        }
      }
      else
      {
        LogUtility.LogLine(sessionState, "No output of git command.", "itgenmsj086");
      }
    }
  }
}
