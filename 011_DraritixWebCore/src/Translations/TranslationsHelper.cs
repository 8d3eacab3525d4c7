/*
 * Resolves a single translation key for the current request, preferring an ITranslator from
 * request services and falling back to TranslationsManual when none is registered or the service
 * throws. An empty or null result is replaced by the key itself, and the value is returned as an
 * already completed task.
 */
using System;
using System.Threading.Tasks;
using Draritix.Basics;
using Microsoft.AspNetCore.Http;
using Microsoft.Extensions.DependencyInjection;

namespace Draritix.Web.Core.Translations
{
    /// <summary>
    /// Helper object for translations
    /// </summary>
    public static class TranslationsHelper
    {
        public static Task<string> GetTranslationUsingTranslatorService(
            GlobalState owner,
            ExecutionOptions executionOptions,
            HttpContext httpContext,            
            string translationKey)
        {            
            // GetService returns null instead of throwing when no translator is registered, which
            // selects the manual fallback below.
            var adminTranslator = httpContext.RequestServices.GetService<ITranslator>();

            string translatedValue;
            if (adminTranslator != null)
            {
                try
                {
                    translatedValue = adminTranslator.GetTranslationOfKey(owner, executionOptions, translationKey);
                }
                catch (Exception)
                {
                    // Any exception from the translator is logged as a warning and swallowed, so
                    // callers always get a value.
                    DraritixTrace.WriteLine(owner, executionOptions, "Could not get the translation for '" + translationKey + "', Defaulting to English variant.", "itgenthr021", LoggingLevel.Warning);

                    translatedValue = TranslationsManual.GetTranslationOfKey(owner, executionOptions, translationKey);
                }
            }
            else
            {
                translatedValue = TranslationsManual.GetTranslationOfKey(owner, executionOptions, translationKey);
            }            

            // Returning the key keeps the UI readable when neither source has a translation.
            if (string.IsNullOrEmpty(translatedValue))
            {
                translatedValue = translationKey;
            }

            return Task.FromResult(translatedValue);
        }
    }
}
