/*
 * Registers the server's services at startup from the "Server" configuration section, and adds a
 * helper that applies IP validation to admin paths only. ConfigureServices binds that section
 * twice: into the options system and into the shared StaticContext.Config object, which the later
 * checks and deferred callbacks read. It traces the bound settings, then throws a
 * DraritixSystemException at the first missing setting or directory, so no later registration runs
 * with an incomplete configuration. It then sets up data-protection keys (after a write test of
 * the key directory), HSTS, execution options, IP validation, APM, request statistics, antiforgery
 * and MVC with JSON and XML output. UseAdminIpValidationGate works on the IApplicationBuilder
 * rather than on the service collection.
 */
using System;
using System.Net;
using System.IO;
using System.Text.Json;
using Microsoft.AspNetCore.Antiforgery;
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Http.Features;
using Microsoft.AspNetCore.HttpsPolicy;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Hosting;
using Draritix.Basics;
using Draritix.UniversalSQL.Server.Admin;
using Draritix.UniversalSQL.Server.Logic;
using Draritix.UniversalSQL.Server.Models.Configuration;
using Draritix.Web.Core.ExecutionOptionsResolver;
using Draritix.Web.Core;
using Draritix.Web.Core.BotScoring;
using Draritix.Web.Core.IpValidation;
using Draritix.Web.Core.RequestStatistics;
using Draritix.Web.Core.Site;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.Extensions.Options;
using Microsoft.Net.Http.Headers;

namespace Draritix.UniversalSQL.Server
{
    public partial class Startup
    {
        /// <summary>
        /// Order matters here: binding must come before every check and log line that reads the
        /// shared config, and the checks must pass before keys, HSTS and MVC are registered. Any
        /// failure is thrown out of startup as a DraritixSystemException, and each one carries its
        /// own code string.
        /// </summary>
        public void ConfigureServices(IServiceCollection services)
        {
            // The global state and default execution options built here are passed to every trace
            // call and exception in this method.
            GlobalState lDraritixGlobalState = GlobalState.FromBootState();
            ExecutionOptions lExecutionOptions = ExecutionOptions.GetDefaultExecutionOptions(lDraritixGlobalState);

            DraritixTrace.WriteLine(lDraritixGlobalState, lExecutionOptions, "Configure Draritix Licence Service API services.", "itgenutp003");

            // Check config.
            //
            if (ConfigurationRoot == null)
            {
                // Thrown before anything is registered, because every later step reads settings
                // that come from ConfigurationRoot.
                throw new DraritixSystemException(
                    lDraritixGlobalState
                , lExecutionOptions
                , "itgenutp004"
                , "Configuration not loaded."
                );
            }

            // Location 0003.
            //
            var lDraritixGlobalStateConfigServiceConfig = StaticContext.Config;

            // Register config with DI
            //

            services.AddOptions();

            // GetSection returns an empty section rather than null when "Server" is absent, so a
            // missing section only shows up in the checks below.
            IConfigurationSection lDraritixConfigurationSection = ConfigurationRoot.GetSection("Server");

            // This registers ServerConfig for IOptions consumers. The Bind on the next line
            // separately fills the static instance from the same section.
            services.Configure<ServerConfig>(lDraritixConfigurationSection);
            lDraritixConfigurationSection.Bind(lDraritixGlobalStateConfigServiceConfig);

            // Called after Bind, so the Statistics subsection it receives already holds the
            // configured values.
            UssAdminPages.ApplyBounds(lDraritixGlobalStateConfigServiceConfig.Statistics);
            UssAdminPages.AddUssAdminSignIn(services, lDraritixGlobalStateConfigServiceConfig);

            DraritixTrace.WriteLine(lDraritixGlobalState, lExecutionOptions, $"Server section: {lDraritixConfigurationSection.Value}", "itgenutp005");

            // A null ForwardedHeaders subsection counts as false, so no ForwardedHeadersOptions
            // are configured.
            if (lDraritixGlobalStateConfigServiceConfig.ForwardedHeaders?.UseKestrelHeaderForwarding ?? false)
            {
                // The lambda runs when the options are first resolved, and it captures the bound
                // config object rather than a copy of its values.
                services.Configure<ForwardedHeadersOptions>(c =>
                    Web.Core.ConfigurationUtility.ConfigureHeaderForwarding(lDraritixGlobalState, lExecutionOptions, c, lDraritixGlobalStateConfigServiceConfig.ForwardedHeaders));
            }

            services.AddBotScoring(ConfigurationRoot, "Draritix UniversalSQL Server");

            DraritixTrace.WriteLine(lDraritixGlobalState, lExecutionOptions, $"Configuration", "itgenutp007");
            DraritixTrace.WriteLine(lDraritixGlobalState, lExecutionOptions, $"Node Name: {lDraritixGlobalStateConfigServiceConfig.NodeName}", "itgenutp008");
            DraritixTrace.WriteLine(lDraritixGlobalState, lExecutionOptions, $"User HTTP disk cache root directory: {lDraritixGlobalStateConfigServiceConfig.UserHttpDiskCacheRootDirectory}", "itgenutp009");
            DraritixTrace.WriteLine(lDraritixGlobalState, lExecutionOptions, $"Public HTTP disk cache root directory: {lDraritixGlobalStateConfigServiceConfig.PublicHttpDiskCacheRootDirectory}", "itgenutp010");
            DraritixTrace.WriteLine(lDraritixGlobalState, lExecutionOptions, $"Incremental data cache root directory: {lDraritixGlobalStateConfigServiceConfig.IncDataCacheRootDirectory}", "itgenutp011");
            DraritixTrace.WriteLine(lDraritixGlobalState, lExecutionOptions, $"Permanent data cache root directory: {lDraritixGlobalStateConfigServiceConfig.PermanentDataCacheRootDirectory}", "itgenutp012");
            DraritixTrace.WriteLine(lDraritixGlobalState, lExecutionOptions, $"Key storage AWS SSM application name: {lDraritixGlobalStateConfigServiceConfig.KeyStorage?.AwsSsmApplicationName}", "itgenutp018");
            DraritixTrace.WriteLine(lDraritixGlobalState, lExecutionOptions, $"Key storage persistent key storage directory: {lDraritixGlobalStateConfigServiceConfig.KeyStorage?.PersistentKeyStorageDirectory}", "itgenutp019");
            DraritixTrace.WriteLine(lDraritixGlobalState, lExecutionOptions, $"Supported language codes: {StringifyFormat.JoinNull(", ", lDraritixGlobalStateConfigServiceConfig.SupportedLanguageCodes)}", "itgenutp020");
            DraritixTrace.WriteLine(lDraritixGlobalState, lExecutionOptions, $"Supported language codes defaulted: {StringifyFormat.JoinNull(", ", lDraritixGlobalStateConfigServiceConfig.SupportedLanguageCodesDefaulted)}", "itgenutp021");
            DraritixTrace.WriteLine(lDraritixGlobalState, lExecutionOptions, $"Default language code: {lDraritixGlobalStateConfigServiceConfig.DefaultLanguageCode}", "itgenutp022");
            DraritixTrace.WriteLine(lDraritixGlobalState, lExecutionOptions, $"Redirect to HTTPS: {lDraritixGlobalStateConfigServiceConfig.RedirectHttps}", "itgenutp023");
            DraritixTrace.WriteLine(lDraritixGlobalState, lExecutionOptions, $"SpamHaus: {lDraritixGlobalStateConfigServiceConfig.SpamHausConfig?.Enable}", "itgenutp024");

            // Serializes the whole bound config with the shared helper options, so the trace shows
            // every setting, including ones not listed above.
            var configString = JsonSerializer.Serialize(lDraritixGlobalStateConfigServiceConfig, AspNetCoreHelper.GetDefaultJsonSerializerOptionsComplete(lDraritixGlobalState, lExecutionOptions));

            DraritixTrace.WriteLine(lDraritixGlobalState, lExecutionOptions, $"Full JSON: {configString}", "itgenutp025");

            // Runs before the explicit checks below.
            lDraritixGlobalStateConfigServiceConfig.PreflightCheck(lDraritixGlobalState, lExecutionOptions);

            // Each check throws on its own, so only the first missing value is reported per start.
            // For example, if NodeName and IncDataCacheRootDirectory are both empty, only
            // itgenutp026 is raised.
            if (string.IsNullOrEmpty(lDraritixGlobalStateConfigServiceConfig.NodeName))
            {
                throw new DraritixSystemException(
                    lDraritixGlobalState
                , lExecutionOptions
                , "itgenutp026"
                , "No node name defined in Server section."
                , ConfigurationDocumentation.Append("Please set configuration option 'NodeName'.", "NodeName")
                );
            }

            // Only one key store is required. The error is raised only when both
            // PersistentKeyStorageDirectory and AwsSsmApplicationName are empty, and a null
            // KeyStorage counts as both empty.
            if (string.IsNullOrEmpty(lDraritixGlobalStateConfigServiceConfig.KeyStorage?.PersistentKeyStorageDirectory))
            {
                if (string.IsNullOrEmpty(lDraritixGlobalStateConfigServiceConfig.KeyStorage?.AwsSsmApplicationName))
                {
                    throw new DraritixSystemException(
                    lDraritixGlobalState
                    , lExecutionOptions
                    , "itgenutp027"
                    , "No Persistent Key Storage Directory or AWS SSM application name defined in Server section."
                    , ConfigurationDocumentation.Append("Please configure 'PersistentKeyStorageDirectory' or 'AwsSsmApplicationName' in 'KeyStorage' section.", "PersistentKeyStorageDirectory", "AwsSsmApplicationName", "KeyStorage")
                    );
                }
            }

            if (string.IsNullOrEmpty(lDraritixGlobalStateConfigServiceConfig.IncDataCacheRootDirectory))
            {
                throw new DraritixSystemException(
                    lDraritixGlobalState
                , lExecutionOptions
                , "itgenutp028"
                , "No incremental data cache directory defined in Server section."
                , ConfigurationDocumentation.Append("Please set configuration option 'IncDataCacheRootDirectory'.", "IncDataCacheRootDirectory")
                );
            }

            if (string.IsNullOrEmpty(lDraritixGlobalStateConfigServiceConfig.PermanentDataCacheRootDirectory))
            {
                throw new DraritixSystemException(
                    lDraritixGlobalState
                , lExecutionOptions
                , "itgenutp029"
                , "No permanent cache directory defined in Server section."
                , ConfigurationDocumentation.Append("Please set configuration option 'PermanentDataCacheRootDirectory'.", "PermanentDataCacheRootDirectory")
                );
            }

            // The empty-string checks come before the Directory.Exists checks, so an unset value
            // gets its own message instead of a "does not exist" error.
            if (string.IsNullOrEmpty(lDraritixGlobalStateConfigServiceConfig.UserHttpDiskCacheRootDirectory))
            {
                throw new DraritixSystemException(
                    lDraritixGlobalState
                    , lExecutionOptions
                    , "itgenutp031"
                    , "User HTTP disk cache root directory is not configured."
                    , "Please configure the appsettings.* file."
                );
            }

            if (string.IsNullOrEmpty(lDraritixGlobalStateConfigServiceConfig.PublicHttpDiskCacheRootDirectory))
            {
                throw new DraritixSystemException(
                    lDraritixGlobalState
                    , lExecutionOptions
                    , "itgenutp032"
                    , "Public HTTP disk cache root directory is not configured."
                    , "Please configure the appsettings.* file."
                );
            }

            if (!Directory.Exists(lDraritixGlobalStateConfigServiceConfig.UserHttpDiskCacheRootDirectory))
            {
                throw new DraritixSystemException(
                    lDraritixGlobalState
                    , lExecutionOptions
                    , "itgenutp033"
                    , $"User HTTP disk cache root directory '{lDraritixGlobalStateConfigServiceConfig.UserHttpDiskCacheRootDirectory}' does not exist."
                    , "Please configure the appsettings.* file."
                );
            }

            if (!Directory.Exists(lDraritixGlobalStateConfigServiceConfig.PublicHttpDiskCacheRootDirectory))
            {
                throw new DraritixSystemException(
                    lDraritixGlobalState
                    , lExecutionOptions
                    , "itgenutp034"
                    , $"Public HTTP disk cache root directory '{lDraritixGlobalStateConfigServiceConfig.PublicHttpDiskCacheRootDirectory}' does not exist."
                    , "Please configure the appsettings.* file."
                );
            }

            if (!Directory.Exists(lDraritixGlobalStateConfigServiceConfig.PermanentDataCacheRootDirectory))
            {
                throw new DraritixSystemException(
                    lDraritixGlobalState
                    , lExecutionOptions
                    , "itgenutp035"
                    , $"Permanent disk cache root directory '{lDraritixGlobalStateConfigServiceConfig.PermanentDataCacheRootDirectory}' does not exist."
                    , "Please configure the appsettings.* file."
                );
            }

            if (!lDraritixGlobalStateConfigServiceConfig.CustomAntiForgery.HasValue)
            {
                throw new DraritixSystemException(
                    lDraritixGlobalState
                    , lExecutionOptions
                    , "itgenutp101"
                    , "The custom anti-forgery set."
                    , ConfigurationDocumentation.Append("Please set configuration option 'CustomAntiForgery'.", "CustomAntiForgery")
                );
            }

            if (!Directory.Exists(lDraritixGlobalStateConfigServiceConfig.IncDataCacheRootDirectory))
            {
                throw new DraritixSystemException(
                    lDraritixGlobalState
                    , lExecutionOptions
                    , "itgenutp037"
                    , $"Incremental disk cache root directory '{lDraritixGlobalStateConfigServiceConfig.IncDataCacheRootDirectory}' does not exist."
                    , "Please configure the appsettings.* file."
                );
            }

            // Data protection is always added. When only AwsSsmApplicationName is set, this method
            // adds no file-system key persistence.
            IDataProtectionBuilder lIDataProtectionBuilder = services.AddDataProtection();

	        // Reaching here means KeyStorage was non-null, because a null KeyStorage throws
	        // itgenutp027 above. So direct member access is used.
	        if (!string.IsNullOrEmpty(lDraritixGlobalStateConfigServiceConfig.KeyStorage.PersistentKeyStorageDirectory))
	        {
		        string keysDirectory = lDraritixGlobalStateConfigServiceConfig.KeyStorage.PersistentKeyStorageDirectory;

		        if (!Directory.Exists(keysDirectory))
				{
		            throw new DraritixSystemException(
		                lDraritixGlobalState
		                , lExecutionOptions
		                , "itgenutp043"
		                , $"The keys directory must exist."
		                );
		        }

		        // Validate access rights: let's test-write to it. UniversalSQL didn't start on non-root when the key storage was in shared folder, however the Aspnet code responsible
		        // is not trapping the IO exception meaning that UniversalSQL couldn't start without messages. Possibly the detail info logging level is needed.
		        //
		        // https://github.com/dotnet/aspnetcore/blob/main/src/DataProtection/DataProtection/src/KeyManagement/XmlKeyManager.cs
		        // Line 108: if (!_keyRepository.StoreKeyElement(keyElement, friendlyNameToUse)).
		        //
		        var timestamp = DateTime.UtcNow.ToString("yyyyMMddHHmmss");
		        // Each start appends one line with the UTC timestamp, machine name and logon user,
		        // so the file keeps a history of successful access checks.
		        var message = $"Validated read and write access to keys directory '{keysDirectory}' at {timestamp} on {DeviceInfoUtility.MachineNameFull} as {DeviceInfoUtility.UserLogonCodeWithDomain}.\n";
		        var fileName = Path.Combine(keysDirectory, "access-test.log");

		        try
		        {
		            // Any exception from the append, such as missing write rights, is wrapped as
		            // itgenutp044 with the original as the inner exception. Startup therefore
		            // stops with a clear message instead of failing later inside key storage.
		            FileBasicUtility.AppendAllTextToFile(lDraritixGlobalState, lExecutionOptions, fileName, message, false, null, false, 1, 250, 100, null, null, true);
		        }
		        catch (Exception ex)
		        {
		            throw new DraritixSystemException(
		                lDraritixGlobalState
		                , lExecutionOptions
		                , "itgenutp044"
		                , $"The access test of the keys directory failed."
		                , innerException: ex
		                );
		        }

		        // Keys are stored as files in the checked directory. The fixed application name
		        // isolates the key ring, so only apps using the same name and directory can read
		        // each other's protected payloads, such as cookies.
		        lIDataProtectionBuilder
		            .PersistKeysToFileSystem(new DirectoryInfo(keysDirectory)) // constant names for integration
		            .SetApplicationName("Draritix.LicenseService.Api");

		        DraritixTrace.WriteLine(lDraritixGlobalState, lExecutionOptions, $"Store keys for cookies sharing in folder '{keysDirectory}'.", "itgenutp045");
	        }

            if (lDraritixGlobalStateConfigServiceConfig.RedirectHttps)
            {
                // These are HSTS options only: preload, subdomains included, and a max age of
                // 31536000 seconds, which is 365 days.
                services.AddHsts(c =>
                {
                     c.Preload = true;
                     c.IncludeSubDomains = true;
                     c.MaxAge = TimeSpan.FromSeconds(31536000);
                 });
            }

            // The resolver is stored as a delegate, so ResolveExecutionOptions is called later,
            // when options are needed, and not during registration.
            services.AddDraritixExecutionOptions(
                c =>
                {
                    c.GetExecutionOptions = ResolveExecutionOptions;
                }
            );

            services
                .AddIpValidationOptions(c =>
                {
                    // Both values are copied as references from the bound config, so a null
                    // subsection is passed on as null.
                    c.SpamHaus = lDraritixGlobalStateConfigServiceConfig.SpamHausConfig;
                    c.IpValidation = lDraritixGlobalStateConfigServiceConfig.IpValidationConfig;
                }
            );

            ElasticApmUtility.ConfigureWeb(
                lDraritixGlobalState
                , lExecutionOptions
                , lDraritixGlobalStateConfigServiceConfig.ElasticApm
                , services
            );

            services
                .AddDraritixRequestStatistics(
                    c =>
                    {
                        c.NodeName = StaticContext.Config.NodeName;
                    }
                );

            // Must be included in this version, otherwise issues with sign-in flow, accessing cookies. Sign-in to Entra ID ok, but then blocked in afterwards.
            //

            services.AddHttpContextAccessor();
            // A single DataContextService instance is shared by all requests.
            services.AddSingleton<IDataContextService, DataContextService>();

            // One ErrorAnswerOptions instance is registered, with a single path prefix in
            // ApiPathPrefixes and the OData JSON profile.
            services.AddSingleton(new ErrorAnswerOptions
            {
                ApiPathPrefixes = { "/database.pem" },
                JsonProfile = ErrorAnswerJsonProfile.OData
            });

            services.AddDefaultCompression();

            // When the flag is false, no antiforgery options are set in this method. When true,
            // the cookie gets a fixed name and the Secure flag, so browsers send it only over
            // HTTPS.
            if (lDraritixGlobalStateConfigServiceConfig.CustomAntiForgery.Value)
			{
                services.AddAntiforgery(c =>
                {
                    c.Cookie.Name = ".Draritix.USS.Antiforgery";
                    c.Cookie.SecurePolicy = CookieSecurePolicy.Always;
                });
            }

			// Registered as scoped, one instance per request scope, before MVC adds the filter
			// that runs in each request.
			services.AddScoped<ElasticApmTransactionFilterService>();

			services
				.AddControllersWithViews(
					c =>
					{
						// Added as a type filter, so it is created per request through dependency
						// injection instead of being one shared instance.
						c.Filters.Add<ElasticApmTransactionFilter>();

						// Enable web api also support xml-formatting.
						//
						c.FormatterMappings.SetMediaTypeMappingForFormat("xml", MediaTypeHeaderValue.Parse("application/xml"));

						// The XML output keeps the declaration, is indented, keeps attributes on
						// one line, and is written as UTF-8 without a byte-order mark.
						var xmlWriterSettings = new System.Xml.XmlWriterSettings
						{
							OmitXmlDeclaration = false,
							Indent = true,
							Encoding = EncodingUtility.Utf8NoBom,
                            NewLineOnAttributes = false,
						};

						// This formatter uses the settings above and is added to the output
						// formatter list alongside the ones registered by
						// AddXmlSerializerFormatters.
						c.OutputFormatters.Add(new Microsoft.AspNetCore.Mvc.Formatters.XmlSerializerOutputFormatter(xmlWriterSettings));
				    }
                )
                .AddXmlSerializerFormatters()
                .AddJsonOptions(c => c.JsonSerializerOptions.Converters.Add(new Web.Core.STJIPAddressConverter()))
                ;
        }

        /// <summary>
        /// The gate applies only when the request path starts with the admin path as whole
        /// segments, ignoring case. For example, with an admin path of /admin, the paths /admin and
        /// /Admin/x match, while /administrator does not. Other paths skip this gate, and env is
        /// passed through to UseIpValidationGate.
        /// </summary>
        internal static IApplicationBuilder UseAdminIpValidationGate(IApplicationBuilder c, IHostEnvironment env)
        {
            return c.UseIpValidationGate(
                    "itgenwed128",
                    d =>
                    {
                        return d.Request.Path.StartsWithSegments(AdminAddressGate.AdminPath, StringComparison.OrdinalIgnoreCase);
                    },
                    env
                );
        }
    }
}
