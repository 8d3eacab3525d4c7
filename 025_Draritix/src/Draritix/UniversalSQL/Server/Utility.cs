/*
 * Provides server helpers for building per-request ExecutionOptions, reporting unexpected
 * exceptions and loading the SSL certificate. GetExecutionOptions starts from AspNetCoreHelper
 * defaults, adds cache directories from StaticContext.Config and attaches the request's APM
 * transaction. HandleUnexpectedException forwards to the error handler of the current DataContext.
 * GetUssCertificate checks the configuration, loads a PKCS#12 file and can write PEM files for the
 * certificate and its chain. It then stores the certificate and the PEM text together in two
 * static fields, and later calls return that pair.
 */
using System.Net.Http.Headers;
using System.Runtime.CompilerServices;
using System.Security.Cryptography.X509Certificates;
using Antlr4.Runtime;
using Antlr4.Runtime.Misc;
using Draritix.Basics;
using Draritix.Cloud.Shared;
using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.UniversalSQL.Server.Integration;
using Draritix.UniversalSQL.Server.Models;
using Draritix.UniversalSQL.Server.Models.Configuration;
using Draritix.Web.Core;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace Draritix.UniversalSQL.Server;
public static class Utility
{
	private static bool isInitialized = false;
	private static readonly object initializeLocker = new object();


	/// <summary>
	/// Runs before the class is first used, so it cannot see a request; options are built with a
	/// null HttpContext and passed to Initialize.
	/// </summary>
	static Utility()
	{
		// Use the very first call.
		var owner = GlobalState.ForConstructor(nameof(Utility));
		var executionOptions = AspNetCoreHelper.GetDefaultExecutionOptions(
			owner,
			// Cannot access HTTP Context from here as within constructor.
			httpContext: null);

		Initialize(owner, executionOptions);
	}


	/// <summary>
	/// Passes every argument on to the Error handler of DataContext.GetCurrent and returns its bool
	/// unchanged. By default it logs at Error level, shows the error to the user and does not ask
	/// whether to continue.
	/// </summary>
	public static bool HandleUnexpectedException(
		GlobalState owner,
		ExecutionOptions executionOptions,
		Guid? messageId,
		Exception e,
		bool askContinue = false,
		string customErrorMessage = null,
		bool showErrorToUser = true,
		string parameters = null,
		LoggingLevel level = LoggingLevel.Error)
	{
		var result =
			DataContext.GetCurrent(owner, executionOptions)
						.Error
						.HandleUnexpectedException(
							owner,
							executionOptions,
							messageId,
							e,
							askContinue,
							customErrorMessage,
							showErrorToUser,
							parameters,
							level);

		return result;
	}


	/// <summary>
	/// The unlocked read returns early in most calls. The check is repeated inside the lock so that
	/// concurrent first callers set the flag only once.
	/// </summary>
	private static void Initialize(GlobalState owner,
									ExecutionOptions executionOptions)
	{
		// Only once, ref: https://stackoverflow.com/questions/9859642/static-method-thread-safety
		if (isInitialized)
		{
			return;
		}

		lock (initializeLocker)
		{
			if (!isInitialized)
			{
				isInitialized = true;
			}
		}
	}

	/// <summary>
	/// Assigned only at the end of GetUssCertificate, after validation and any PEM dumping succeed.
	/// While it is null, every call loads the file again.
	/// </summary>
	private static X509Certificate2 cachedSslCertificate = null;

	/// <summary>
	/// PEM text returned together with cachedSslCertificate; both are assigned at the same point.
	/// </summary>
	private static string cachedSslCertificateDumpPemFileContents = null;

	public static ExecutionOptions GetExecutionOptions(
						GlobalState owner,
						HttpContext ctx,
	[CallerMemberName] string origin = default(string))
	{
		// CallerMemberName fills origin with the calling member's name unless the caller passes a
		// value.
		var result = AspNetCoreHelper.GetDefaultExecutionOptions(owner,
																	ctx,
																	origin);

		var currentServerConfig =
				StaticContext.Config;

		result.UserDiskCacheRootDirectory = currentServerConfig.UserHttpDiskCacheRootDirectory;
		result.PublicDiskCacheRootDirectory = currentServerConfig.PublicHttpDiskCacheRootDirectory;
		result.IncDataCacheRootDirectory = currentServerConfig.IncDataCacheRootDirectory;
		result.PermanentDataCacheRootDirectory = currentServerConfig.PermanentDataCacheRootDirectory;

		// With a null ctx, as in the static constructor, transaction is null and is still passed
		// to both decorate calls below.
		var transactionFilterService =
				ctx?.RequestServices.GetRequiredService<ElasticApmTransactionFilterService>();

		var transaction = transactionFilterService?.Transaction;

		result.SetActivityTransactionLocked(owner,
											transaction);

		result.DecorateTransactionLocked(owner,
											ctx,
											transaction);

		return result;
	}

	public static (X509Certificate2, String) GetUssCertificate(GlobalState owner,
											ExecutionOptions executionOptions,
											ServerConfig serverConfig)
	{
		// Once a certificate is cached, serverConfig is no longer read, so later calls with a
		// different config get the first pair.
		if (cachedSslCertificate == null)
		{
			String pkcs12FileNamePath = serverConfig.SslCertificateFileNamePath;
			String password = serverConfig.SslCertificatePassword;

			// Checks run in order: path, then password, then file existence. Each throws a
			// ValidationException with its own code before the file is opened.
			if (String.IsNullOrWhiteSpace(pkcs12FileNamePath))
			{
				throw new ValidationException(owner,
												executionOptions,
												"itgenpgm009",
												Translations.GetTranslationOfKey(owner,
																					executionOptions,
																					"fenladex_uss_pgm009_msg"),
												StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner,
																											executionOptions,
																											"fenladex_uss_set_cfg_option_par1"),
																			"SslCertificateFileNamePath"));
			}

			if (String.IsNullOrWhiteSpace(password))
			{
				throw new ValidationException(owner,
												executionOptions,
												"itgenpgm010",
												Translations.GetTranslationOfKey(owner,
																					executionOptions,
																					"fenladex_uss_pgm010_msg"),
												StringifyFormat.FormatSafe(Translations.GetTranslationOfKey(owner,
																											executionOptions,
																											"fenladex_uss_set_cfg_option_par1"),
																			"SslCertificatePassword"));
			}

			if (!FileBasicUtility.CheckFileExists(owner,
												executionOptions,
												pkcs12FileNamePath))
			{
				throw new ValidationException(owner,
												executionOptions,
												"itgenpgm076",
												StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner,
																										executionOptions,
																										"{res:fenladex_uss_pgm076_msg_par1}"),
																			pkcs12FileNamePath));
			}

			var cert = X509CertificateLoader.LoadPkcs12FromFile(pkcs12FileNamePath, password);

			String chain;

			var pemDumpFile = serverConfig.SslCertificateDumpPemFileNamePath;

			// Configured PEM contents in StaticContext.Config take precedence over the
			// serverConfig parameter. Without them, the text is only the loaded certificate's own
			// PEM.
			if (!String.IsNullOrEmpty(StaticContext.Config.SslCertificateDumpPemFileContents))
			{
				chain = StaticContext.Config.SslCertificateDumpPemFileContents;
			}
			else
			{
				chain = cert.ExportCertificatePem();
			}

			// Dumping happens only when a dump path is configured. The chain text is written there
			// and reported on the console.
			if (!String.IsNullOrEmpty(pemDumpFile))
			{
				FileBasicUtility.WriteAllTextToFile(owner, executionOptions, pemDumpFile, chain);

				DraritixConsole.Write(owner, executionOptions, "- ", "itgenpgm151");
				DraritixConsole.WriteLine(owner, executionOptions, StringifyFormat.FormatSafe(Helpers.Translations.GetTranslation(owner, executionOptions, "{res:fenladex_uss_dump_pem_par1}"), pemDumpFile), "itgenpgm152");

				var targetDirectory = Path.GetDirectoryName(pemDumpFile);

				// A dump path with no directory part gives an empty targetDirectory, so only the
				// main dump file is written.
				if (!String.IsNullOrEmpty(targetDirectory))
				{
					using (X509Chain newChain = new X509Chain())
					{
						// Allow downloading missing intermediate certificates.
						newChain.ChainPolicy.DisableCertificateDownloads = false;

						// No CRL check
						newChain.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;

						// If Build fails, no issuer files are written, but the dump file above
						// already exists.
						if (newChain.Build(cert))
						{
							// Elements run from the certificate itself to the root. For leaf,
							// intermediate and root this writes certificate-01-intermediate.pem
							// and certificate-02-root.pem; a subject equal to its issuer marks the
							// root.
							for (int i = 1; i < newChain.ChainElements.Count; i++) // 0 = eigen cert
							{
								var intermediate = newChain.ChainElements[i].Certificate;

								var subject = intermediate.Subject;
								var issuer = intermediate.Issuer;

								string variePath = subject == issuer
														? $"certificate-{i:00}-root.pem"
														: $"certificate-{i:00}-intermediate.pem";

								var intermediatePem = intermediate.ExportCertificatePem();

								FileBasicUtility.WriteAllTextToFile(owner, executionOptions, Path.Combine(targetDirectory, variePath), intermediatePem);
							}
						}
					}
				}
			}

			// Caching happens only after everything above succeeds. Any exception leaves both
			// fields null, so the next call retries.
			cachedSslCertificate = cert;
			cachedSslCertificateDumpPemFileContents = chain;
		}

		return (cachedSslCertificate, cachedSslCertificateDumpPemFileContents);
	}
}
