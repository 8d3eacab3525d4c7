using System;
using System.Collections.Generic;
using System.Linq;

using Newtonsoft.Json;

namespace Draritix.Deploy.Runtime
{
    /// <summary>
    /// Translations for texts.
    /// </summary>
    public static partial class Translations
    {
        /// <summary>
        /// Lookup counter used only to limit how often lookups are logged. It is static and shared
        /// by all callers.
        /// </summary>
        static int uc;

        /// <summary>
        /// Translations per language code, then per key. It is read here but never assigned in this
        /// file, so it must be filled before any lookup or the lookup throws.
        /// </summary>
        static Dictionary<string, Dictionary<string, string>> tf;

        /// <summary>
        /// Gets the translations for the specified key for a dialog caption. If the key cannot be translated, it is not changed.
        /// </summary>
        /// 
        /// <param name="sessionState">State of the session.</param>
        ///
        /// <param name="staticValues">        The static values.</param>
        /// <param name="key">                 The key.</param>
        ///
        /// <returns>
        /// The translations of key for label.
        /// </returns>
        public static string GetTranslationOfKeyForLabel(SessionState sessionState, StaticValues staticValues, string key)
        {
            try
            {
                var ret = GetTranslationOfKey(sessionState, staticValues, key, out var found);

                if (!found)
                {
                    // An untranslated key is returned without a colon, so missing translations
                    // stand out in the dialog.
                    return key;
                }
                else
                {
                    // A found key whose text comes back empty still gets a colon. For example,
                    // "Name" becomes "Name:" and an empty text becomes ":".
                    return string.IsNullOrEmpty(ret) ? ":" : ret + ":";
                }
            }
            catch (Exception e1)
            {
                staticValues?.DecorateLogData(sessionState, e1.Data);
                // The key is attached to the exception data before rethrowing. The original stack
                // trace is kept because this uses throw rather than throw e1.
                e1.Data.AddOrKeepUntyped(sessionState, "draritix-tln-get-key", key);

                throw;
            }
        }

        /// <summary>
        /// Gets the translations for the specified key for a required dialog caption. If the key cannot be translated, it is not changed.
        /// </summary>
        /// 
        /// <param name="sessionState">State of the session.</param>
        ///
        /// <param name="staticValues">        The static values.</param>
        /// <param name="key">                 The key.</param>
        ///
        /// <returns>
        /// The translations of key for label.
        /// </returns>
        public static string GetTranslationOfKeyForRequiredLabel(SessionState sessionState, StaticValues staticValues, string key)
        {
            try
            {
                var ret = GetTranslationOfKey(sessionState, staticValues, key, out var found);

                if (!found)
                {
                    // When not found, ret is the key itself, since GetTranslationOfKey(out found)
                    // falls back to the key. As with the plain label, no suffix is added.
                    return ret;
                }
                else
                {
                    // Required fields carry a " (*):" suffix. For example, "Name" becomes "Name
                    // (*):".
                    return string.IsNullOrEmpty(ret) ? "(*):" : ret + " (*):";
                }
            }
            catch (Exception e1)
            {
                staticValues?.DecorateLogData(sessionState, e1.Data);
                e1.Data.AddOrKeepUntyped(sessionState, "draritix-tln-getreqlabel-key", key);

                throw;
            }
        }

        /// <summary>
        /// Gets the translations of key or default.
        /// </summary>
        /// <param name="sessionState">State of the session.</param>
        ///
        /// <param name="staticValues">        The static values.</param>
        /// <param name="key">                 The key.</param>
        /// <param name="defaultValue">        The default value.</param>
        ///
        /// <returns>
        /// The translations of key or default.
        /// </returns>
        public static string GetTranslationOfKeyOrDefault(SessionState sessionState, StaticValues staticValues, string key, string defaultValue)
        {
            try
            {
                uc++;

                // An empty or null user language means the system default language is used
                // instead.
                var languageCode = staticValues.UserLanguageCode;

                if (languageCode == null || string.IsNullOrEmpty(languageCode))
                {
                    languageCode = SystemUtility.GetDefaultLanguageCode(sessionState);
                }

                var (found, ret) = GetTranslationOfKey(sessionState, staticValues, key, languageCode);

                if (!found)
                {
                    // Any miss returns the caller's default, including the case where no language
                    // dictionary exists at all.
                    return defaultValue;
                }
                else
                {
                    // A found entry with null text still falls back to the caller's default.
                    return ret ?? defaultValue;
                }
            }
            catch (Exception e1)
            {
                staticValues?.DecorateLogData(sessionState, e1.Data);
                e1.Data.AddOrKeepUntyped(sessionState, "draritix-tln-getdft-key", key);
                e1.Data.AddOrKeepUntyped(sessionState, "draritix-tln-getdft-default-value", defaultValue);

                throw;
            }
        }

        /// <summary>
        /// Gets the translations of key or default.
        /// </summary>
        /// <param name="sessionState">State of the session.</param>
        ///
        /// <param name="staticValues">        The static values.</param>
        /// <param name="key">                 The key.</param>
        /// <param name="defaultValue">        The default value.</param>
        /// <param name="languageCode">        The language code.</param>
        ///
        /// <returns>
        /// The translations of key or default.
        /// </returns>
        public static string GetTranslationOfKeyOrDefault(SessionState sessionState, StaticValues staticValues, string key, string defaultValue, string languageCode)
        {
            // Unlike the overload without a language, this one has no catch that adds log data.
            // Exceptions pass through without the key being attached.
            uc++;

            var (found, ret) = GetTranslationOfKey(sessionState, staticValues, key, languageCode);

            if (!found)
            {
                return defaultValue;
            }
            else
            {
                return ret ?? defaultValue;
            }
        }

        /// <summary>
        /// Gets the translations of key.
        /// </summary>
        /// 
        /// <param name="sessionState">State of the session.</param>
        ///
        /// <param name="staticValues">        The static values.</param>
        /// <param name="key">                 The key.</param>
        ///
        /// <returns>
        /// The translations of key or default.
        /// </returns>
        public static string GetTranslationOfKey(SessionState sessionState, StaticValues staticValues, string key)
        {
            try
            {
                uc++;

                var languageCode = staticValues.UserLanguageCode;

                if (languageCode == null || string.IsNullOrEmpty(languageCode))
                {
                    languageCode = SystemUtility.GetDefaultLanguageCode(sessionState);
                }

                var (_, ret) = GetTranslationOfKey(sessionState, staticValues, key, languageCode);

                // A missing key yields the key itself, so callers always get a non-null string.
                return ret ?? key;
            }
            catch (Exception e1)
            {
                staticValues?.DecorateLogData(sessionState, e1.Data);
                e1.Data.AddOrKeepUntyped(sessionState, "draritix-tln-get-key", key);

                throw;
            }
        }

        /// <summary>
        /// Gets the translations of key.
        /// </summary>
        /// <param name="sessionState">State of the session.</param>
        ///
        /// <param name="staticValues">        The static values.</param>
        /// <param name="key">                 The key.</param>
        /// <param name="found">               [out] True if found, false if not.</param>
        ///
        /// <returns>
        /// The translations of key or default.
        /// </returns>
        public static string GetTranslationOfKey(SessionState sessionState, StaticValues staticValues, string key, out bool found)
        {
            try
            {
                uc++;

                var languageCode = staticValues.UserLanguageCode;

                if (languageCode == null || string.IsNullOrEmpty(languageCode))
                {
                    languageCode = SystemUtility.GetDefaultLanguageCode(sessionState);
                }

                var (flg, ret) = GetTranslationOfKey(sessionState, staticValues, key, languageCode);

                // This is false for a missing key and for a missing language dictionary. It is
                // true when the key exists even with an empty text.
                found = flg;

                return ret ?? key;
            }
            catch (Exception e1)
            {
                staticValues?.DecorateLogData(sessionState, e1.Data);
                e1.Data.AddOrKeepUntyped(sessionState, "draritix-tln-get-key", key);

                throw;
            }
        }

        /// <summary>
        /// Gets the translations of key.
        /// </summary>
        /// <param name="sessionState">State of the session.</param>
        ///
        /// <param name="staticValues">        The static values.</param>
        /// <param name="key">                 The key.</param>
        /// <param name="languageCode">        The language code.</param>
        ///
        /// <returns>
        /// The translations of key or default.
        /// </returns>
        public static (bool found, string? value) GetTranslationOfKey(SessionState sessionState, StaticValues staticValues, string key, string languageCode)
        {
            try
            {
                // uc counts lookups made through the public overloads, so only the first five
                // lookups are logged per process. Later calls skip this line, and the counter is
                // never reset here.
                if (uc <= 5)
                {
                    LogUtility.LogLine(sessionState, "Translate key '" + key + "' in '" + languageCode + "'.", "itgenmsi323");
                }

                // Only the requested language is tried first, then "en". The fallback applies to
                // the whole dictionary: if the language exists but lacks this key, English is not
                // consulted for it.
                if (!tf.TryGetValue(languageCode, out var trs))
                {
                    if (!tf.TryGetValue("en", out trs))
                    {
                        trs = null;
                    }
                }

                // Neither the requested language nor "en" has a dictionary. The key itself comes
                // back with found=false, unlike the missing-key path below, which returns null.
                if (trs == null)
                {
                    LogUtility.LogLine(sessionState, "No translations available for language '" + languageCode + "'.", "itgenmsi332");

                    return (false, key);
                }

                // A key present with an empty or null text counts as found but yields the key
                // itself. Callers therefore see found=true with the raw key.
                if (trs.TryGetValue(key, out string trsln))
                {
                    if (string.IsNullOrEmpty(trsln))
                    {
                        return (true, key);
                    }

                    // The product name is looked up only for keys that exist with a non-empty
                    // text. It falls back to "Unknown" when the lookup yields null.
                    var pv = staticValues.GetProductNameWithoutMarksDefaulted(sessionState) ?? "Unknown";

                    // Both "[PRODUCT]" and "[ProductName]" placeholders are replaced with the same
                    // product name. Every occurrence of each is substituted.
                    if (trsln.Contains("[PRODUCT]"))
                    {
                        trsln = trsln.Replace("[PRODUCT]", pv);
                    }

                    if (trsln.Contains("[ProductName]"))
                    {
                        trsln = trsln.Replace("[ProductName]", pv);
                    }

                    return (true, trsln);
                }

                // These keys are looked up without expecting a translation. A miss on them is
                // silently ignored, while any other missing key is logged on every call.
                switch (key)
                {
                    case "fenladex_msi_advancedwelcomeeuladlgbannerbitmap":
                    case "fenladex_msi_advanced_font_normal_size":
                    case "fenladex_msi_advanced_font_bigger_size":
                    case "fenladex_msi_installdirdlgbannerbitmap":
                    case "fenladex_msi_advanced_font_facename":
                    case "fenladex_msi_filesinusebannerbitmap":
                    case "fenladex_msi_advanced_font_title_size":
                    case "fenladex_msi_customizedlgbannerbitmap":
                    case "fenladex_msi_outofdiskdlgbannerbitmap":
                    case "fenladex_msi_setuptypedlgbannerbitmap":
                    case "fenladex_msi_advanced_font_emphasized_size":
                    case "fenladex_msi_browsedlgwixui_bmp_up":
                    case "fenladex_msi_browsedlgbannerbitmap":
                    case "fenladex_msi_diskcostdlgvolumelist":
                    case "fenladex_msi_waitforcostingdlgicon":
                    case "fenladex_msi_browsedlgnewfolder":
                    case "fenladex_msi_canceldlgicon":
                    case "fenladex_msi_customizedlgitemdescription":
                    case "fenladex_msi_installscopedlgbannerbitmap":
                    case "fenladex_msi_maintenancewelcomedlgbitmap":
                    case "fenladex_msi_msirmfilesinusebannerbitmap":
                    case "fenladex_msi_customizedlgitemsize":
                    case "fenladex_msi_customizedlglocation":
                    case "fenladex_msi_welcomeeuladlgbitmap":
                    case "fenladex_msi_diskcostdlgbannerbitmap":
                    case "fenladex_msi_featuresdlgbannerbitmap":
                    case "fenladex_msi_progressdlgbannerbitmap":
                    case "fenladex_msi_errordlgerroricon":
                    case "fenladex_msi_invaliddirdlgicon":
                    case "fenladex_msi_exitdialogbitmap":
                    case "fenladex_msi_fatalerrorbitmap":
                    case "fenladex_msi_preparedlgbitmap":
                    case "fenladex_msi_welcomedlgbitmap":
                    case "fenladex_msi_featuresdlgitemsize":
                    case "fenladex_msi_featuresdlgitemdescription":
                    case "fenladex_msi_outofrbdiskdlgbannerbitmap":
                    case "fenladex_msi_verifyreadydlgbannerbitmap":
                    case "fenladex_msi_licenseagreementdlgbannerbitmap":
                    case "fenladex_msi_maintenancetypedlgbannerbitmap":
                    case "fenladex_msi_resumedlgbitmap":
                    case "fenladex_msi_userexitbitmap":
                    case "fenladex_msi_productversion":
                    case "fenladex_msi_productname":
                    case "fenladex_msi_productcode":
                        break;
                    default:
                        LogUtility.LogLine(sessionState, "No translation available for key '" + key + "' in '" + languageCode + "'.", "itgenmsi333");
                        break;
                }

                // A missing key returns null rather than the key. The public overloads turn null
                // into the key or the caller's default.
                return (false, null);
            }
            catch (Exception e1)
            {
                staticValues?.DecorateLogData(sessionState, e1.Data);
                e1.Data.AddOrKeepUntyped(sessionState, "draritix-tln-get-key", key);
                e1.Data.AddOrKeepUntyped(sessionState, "draritix-tln-get-language", languageCode);

                throw;
            }
        }

        /// <summary>
        /// Gets a validation text.
        /// </summary>
        /// <param name="sessionState">State of the session.</param>

        /// <param name="staticValues">                   The static values.</param>
        /// <param name="messageCode">                    The message code.</param>
        /// <param name="fieldNameTranslationKey">        The field name translation key.</param>
        /// <param name="hintTranslationKey">             The hint translation key.</param>
        ///
        /// <returns>
        /// The validation text.
        /// </returns>
        public static string GetValidationText(SessionState? sessionState, StaticValues? staticValues, string? messageCode, string fieldNameTranslationKey, string hintTranslationKey)
        {
            try
            {
                // The field name and hint are both translated before formatting. An untranslated
                // key is passed through as the key text.
                return SystemUtility.FormatErrorProviderError(
                                     sessionState,
                                     GetTranslationOfKey(sessionState, staticValues, fieldNameTranslationKey),
                                     GetTranslationOfKey(sessionState, staticValues, hintTranslationKey),
                                     messageCode);
            }
            catch (Exception e1)
            {
                staticValues?.DecorateLogData(sessionState, e1.Data);
                e1.Data.AddOrKeepUntyped(sessionState, "draritix-tln-getval-message-code", messageCode);
                e1.Data.AddOrKeepUntyped(sessionState, "draritix-tln-getval-key-translation", fieldNameTranslationKey);
                e1.Data.AddOrKeepUntyped(sessionState, "draritix-tln-getval-key-hint", hintTranslationKey);

                throw;
            }
        }

        /// <summary>
        /// Get action translations based on the messagecode.
        /// </summary>
        ///
        /// <param name="sessionState">  State of the session.</param>
        /// <param name="staticValues">  The static values.</param>
        /// <param name="messageCode">                    The message code.</param>
        ///
        /// <returns>
        /// The action translations.
        /// </returns>
        public static (bool found, string? value) GetActionTranslations(SessionState? sessionState, StaticValues staticValues, string? messageCode)
        {
            try
            {
                // An empty message code returns (false, null) without any lookup, so nothing is
                // logged.
                if (messageCode == null || string.IsNullOrEmpty(messageCode))
                {
                    return (false, null);
                }

                // The message code is lowercased and prefixed. For example, "InstallFiles" becomes
                // the key "fenladex_msi_action_installfiles". Lowercasing uses the invariant culture.
                var translatedValue = GetTranslationOfKey(sessionState, staticValues, "fenladex_msi_action_" + messageCode.ToLowerInvariant(), out var found);

                // When not found, the value is the generated key itself rather than null. Callers
                // should check found before showing it.
                return (found, translatedValue);
            }
            catch (Exception e1)
            {
                staticValues?.DecorateLogData(sessionState, e1.Data);
                e1.Data.AddOrKeepUntyped(sessionState, "draritix-tln-getatn-message-code", messageCode);

                throw;
            }
        }
    }
}
