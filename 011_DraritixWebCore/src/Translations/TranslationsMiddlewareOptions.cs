using System.Collections.Generic;

namespace Draritix.Web.Core.Translations
{
    /// <summary>
    /// Options for handling languages.
    /// </summary>
    public class TranslationsMiddlewareOptions
    {
        /// <summary>
        /// The pattern used to add routes to the script.
        /// </summary>
        public string? Pattern { get; set; } = null;

        /// <summary>
        /// Keys for which translations need to be written.
        /// </summary>
        public IEnumerable<string>? TranslationKeysToWrite { get; set; }

        /// <summary>
        /// Sets the languages being available for localization or null if all available languages.
        /// </summary>
        /// <remarks>Typically all available languages.</remarks>
        public string[]? SupportedLanguages { get; set; }

        /// <summary>
        /// Sets the language being used by default.
        /// </summary>
        /// <remarks>Typically not set.</remarks>
        public string? DefaultLanguage { get; set; }
    }
}
