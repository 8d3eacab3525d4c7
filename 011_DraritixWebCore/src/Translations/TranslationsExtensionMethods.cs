/*
 * Serves a generated JavaScript file holding UI translations for a fixed set of keys, one object
 * per supported language. MapTranslations runs once at startup: it reads the options, computes a
 * version stamp from the application's informational version and the sorted key set, publishes the
 * cache-busted URL in ScriptRelativeUrl, and registers the route. GetTranslationsHandler runs per
 * request with the values captured at mapping time, asking ITranslator for each key in each
 * language and writing the script with long-lived cache headers. Pages should read
 * ScriptRelativeUrl only after MapTranslations has run, since it stays empty until then.
 */
using Microsoft.AspNetCore.Builder;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Routing;
using Microsoft.Extensions.DependencyInjection;
using Draritix.Basics;
using System.Text;
using System.Text.Json;
using System.Security.Cryptography;
using System;
using System.Linq;
using System.Collections.Generic;
using System.Reflection;
using System.Threading.Tasks;

namespace Draritix.Web.Core.Translations
{
    /// <summary>
    /// Extensions for translation functionality.
    /// </summary>
    public static class TranslationsExtensionMethods
    {
        /// <summary>
        /// The relative URL where the HTML pages can reference the script after adding the cache token of the translations.
        /// </summary>
        public static string ScriptRelativeUrl { get; private set; } = String.Empty;

        /// <summary>
        /// Registers the translations script endpoint and sets ScriptRelativeUrl as a side effect;
        /// calling it more than once overwrites that URL with the last call's values.
        /// </summary>
        public static IEndpointRouteBuilder MapTranslations(this IEndpointRouteBuilder endpoints, Action<TranslationsMiddlewareOptions>? configure = null)
        {
            TranslationsMiddlewareOptions options = new TranslationsMiddlewareOptions();

            if (configure != null)
            {
                configure(options);
            }

            // Pattern may be null despite the null-forgiving operator; the empty check below
            // covers both null and empty.
            string scriptRelativePath = options.Pattern!;
            
            if (string.IsNullOrEmpty(scriptRelativePath))
            {
                scriptRelativePath = "translations.js";
            }

            // Duplicates are removed here so that repeated keys neither change the version stamp
            // nor produce repeated entries.
            var translationKeysToWrite =
                (options.TranslationKeysToWrite ?? Enumerable.Empty<string>())
                .Distinct()
                .ToList();

            // The version is based upon:
            // - The informational version of the application (entry assembly, else this library).
            // - The set of keys for which the translation is supported.
            //
            var libraryVersion =
                  (Assembly.GetEntryAssembly() ?? typeof(TranslationsExtensionMethods).Assembly)
                      .GetCustomAttribute<AssemblyInformationalVersionAttribute>()
                      ?.InformationalVersion
                  ?? string.Empty;

            // Keys are sorted ordinally so the stamp depends only on the set of keys, not on the
            // order they were configured in.
            var versionSource =
                libraryVersion
              + "\n"
              + string.Join("\n", translationKeysToWrite.OrderBy(a => a, StringComparer.Ordinal));
            
            // Any change to the informational version or to the key set yields a different hash
            // and therefore a new URL.
            var hashBytes =
                SHA256.HashData(
                    Encoding.UTF8.GetBytes(versionSource));
            
            // 48 bits should be enough.
            //
            var translationVersionStamp =
                Convert.ToHexString(hashBytes, 0, 6)
                       .ToLowerInvariant();

            // Cache busting and server relative.
            //
            ScriptRelativeUrl = "~/" + scriptRelativePath.TrimStart('/') + "?v=" + translationVersionStamp;
            
            // Without an explicit list, every language known to KnownLanguages is written into the
            // script.
            var supportedLanguages = options.SupportedLanguages ?? KnownLanguages.DisplayLanguages.Keys.ToArray();

            string defaultLanguageCode;
            
            if (!string.IsNullOrEmpty(options.DefaultLanguage))
            {
                defaultLanguageCode = options.DefaultLanguage;
            }
            else
            {
                defaultLanguageCode = KnownLanguages.DefaultLanguageCode;
            }

            // Maps the client library at "/translations.js" (default option.Pattern).
            //
            endpoints.Map(
                scriptRelativePath,
                ctx => GetTranslationsHandler(ctx, translationKeysToWrite, supportedLanguages, defaultLanguageCode));
            
            return endpoints;
        }

        /// <summary>
        /// Produces the whole script in memory and writes it as one response; only the header
        /// timestamp differs between requests with the same configuration.
        /// </summary>
        private static async Task GetTranslationsHandler(
            HttpContext ctx,
            IEnumerable<string> translationKeysToWrite,
            string[] supportedLanguages,
            string defaultLanguageCode)
        {
            var owner =
                GlobalState.FromAspNetCore(
                    nameof(GetTranslationsHandler));
            
            var executionOptions =
                AspNetCoreHelper.GetExecutionOptions(owner, ctx);

            // Throws if no ITranslator is registered, so the endpoint fails rather than serving an
            // empty script.
            var translator =
                ctx.RequestServices.
                    GetRequiredService<ITranslator>();
            
            // Typically a while.
            //
            const int maxAgeSeconds  = 24 * 60 * 60;       // 24 hours default
            // With the 86400-second max-age this allows 172800 seconds of serving a stale copy
            // while revalidating.
            const int staleWhileSeconds = 2 * maxAgeSeconds;

            // Caching for a day as immutable relies on the version stamp in ScriptRelativeUrl
            // changing whenever the key set or application version changes.
            ctx.Response.Headers["Cache-Control"] =
                $"public," +
                $"immutable," +                           // immutable here, since we use some kind of
                                                          //  cache busting (version stamp on URL).
                $"max-age={maxAgeSeconds}," +
                $"stale-while-revalidate={staleWhileSeconds}";

            ctx.Response.ContentType = "text/javascript; charset=utf-8";

            var sb = new StringBuilder(16 * 1024);

            sb.Append("//");
            sb.AppendLine();
            sb.Append("// User interface translations (");
            sb.Append("itgented002");
            sb.Append(").");
            sb.AppendLine();
            sb.Append("// Generated ");
            sb.Append(DateTime.UtcNow.ToString("dd'-'MM'-'yyyy' 'HH':'mm':'ss"));
            sb.Append(" UTC.");
            sb.AppendLine();
            sb.Append("//");
            sb.AppendLine();

            // The "translations || " guard reuses an existing global object if the script runs
            // twice, so language tables are reassigned on it rather than replaced.
            sb.Append("var translations = translations || { currentLanguage: '");
            sb.Append(defaultLanguageCode);
            // The client format helper replaces only the first "{0}", "{1}" or "{2}" placeholder,
            // optionally with a ":word" suffix, because the regexes lack the global flag; a falsy
            // text is returned unchanged.
            sb.AppendLine("', current: function()" +
                          "\r\n  {" +
                          "\r\n    var c = this[this.currentLanguage];" +
                          "\r\n    if (c) return c;" +
                          "\r\n    alert('itgenthr002: Translations for ' + this.currentLanguage + ' not available.');" +
                          "\r\n  }" +
                          "\r\n, format(text, par0, par1, par2)" +
                          "\r\n  {" +
                          "\r\n    var result;" +
                          "\r\n  " +
                          "\r\n    if (text)" +
                          "\r\n    {" +
                          "\r\n      var regex0 = /\\{0(|\\:\\w+?)\\}/;" +
                          "\r\n      var regex1 = /\\{1(|\\:\\w+?)\\}/;" +
                          "\r\n      var regex2 = /\\{2(|\\:\\w+?)\\}/;" +
                          "\r\n" +
                          "\r\n      result = text.replace(regex0, par0)" +
                          "\r\n                   .replace(regex1, par1)" +
                          "\r\n                   .replace(regex2, par2)" +
                          "\r\n                   ;" +
                          "\r\n    }" +
                          "\r\n    else" +
                          "\r\n    {" +
                          "\r\n      result = text;" +
                          "\r\n    }" +
                          "\r\n  " +
                          "\r\n    return result;" +
                          "\r\n  }" +
                          "\r\n};" +
                          "\r\n");

            // Languages are emitted in sorted order so the script layout is stable across
            // requests.
            foreach (var languageCode in supportedLanguages.OrderBy(a => a))
            {
                var languageTranslations =
                    new Dictionary<string, string>();

                // Fall back to the key for non-existing translations in the requested language.
                //
                foreach (var translationKey in translationKeysToWrite.Distinct())
                {
                    // A missing translation falls back to the key itself, so the client never sees
                    // a null value.
                    languageTranslations.AddSafe(
                        owner,
                        executionOptions,
                        translationKey,
                        translator.GetTranslationOfKey(owner, executionOptions, translationKey, languageCode, out _) ??
                        translationKey);
                }
                
                // Uses the shared default serializer options so the JSON matches the rest of the
                // application's output.
                var languageJson =
                    JsonSerializer.Serialize(
                        languageTranslations,
                        AspNetCoreHelper.GetDefaultJsonSerializerOptions(owner, executionOptions));
                
                sb.Append("//");
                sb.AppendLine();
                sb.Append("// Translations for language code ");
                sb.Append(languageCode);
                sb.Append(".");
                sb.AppendLine();
                sb.Append("//");
                sb.AppendLine();

                // Each language table becomes a property named after its language code, which the
                // client's current() looks up via currentLanguage.
                sb.Append("translations.");
                sb.Append(languageCode);
                sb.Append(" = ");
                sb.Append(languageJson);
                sb.Append(";");
                sb.AppendLine();
            }

            var stringVal = sb.ToString();

            // Logs the generated length in characters at debug level before writing.
            DraritixTrace.WriteLine(owner, executionOptions, "Generated JavaScript translations.", "itgented001", LoggingLevel.Debug, null, null, null, stringVal.Length);

            await ctx.Response.WriteAsync(stringVal);
        }
    }
}
