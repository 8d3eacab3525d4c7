using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Builds the queries behind the glossary Translate tab.
/// </summary>
public static class GlossaryTermTranslationQuery
{
  /// <summary>
  /// Gets the maximum number of translation keys displayed for one term.
  /// </summary>
  public const int MaximumKeys = 500;

  /// <summary>
  /// Gets the language code of the source texts.
  /// </summary>
  public const string SourceLanguageCode = "en";

  /// <summary>
  /// Gets an expression deriving a translation of a term into a target language.
  /// </summary>
  /// <param name="term">
  /// expression yielding the source term
  /// </param>
  /// <param name="targetLanguage">
  /// expression yielding the target language code
  /// </param>
  /// <param name="application">
  /// expression yielding the application code
  /// </param>
  /// <returns>
  /// expression yielding the translation, or nil when the term has none
  /// </returns>
  public static string Derivation(
    string term,
    string targetLanguage,
    string application)
  {
    // Of several source resources with the same text, the one with the highest resource flag wins,
    // then the lowest resource code, so the result is deterministic; min therefore returns a
    // single text, or null when there is no match.
    string result = "( select min(tgt.tln_text) keep (dense_rank first order by src.tln_resource_flag desc, src.tln_resource_code) "
                    + " from   fenladex_translations_v src "
                    + " join   fenladex_translations_v tgt "
                    + " on     tgt.apn_code = src.apn_code "
                    + " and    tgt.lge_code = " + targetLanguage + " "
                    + " and    tgt.tln_resource_code = src.tln_resource_code "
                    + " where  src.apn_code = " + application + " "
                    + " and    src.lge_code = :source_lge_code "
                    + " and    src.tln_text = " + term
                    + ")";

    return result;
  }

  /// <summary>
  /// Creates a query of all terms of the application with their translation into the target language.
  /// </summary>
  /// <returns>
  /// query text
  /// </returns>
  public static string TermsOfApplication()
  {
    string result = "select gtm.gsy_code, "
                    + "     gtm.gtm_term, "
                    + "     gtm.gtm_definition, "
                    + "     gtm.gtm_language_independent_flag, "
                    + "     " + Derivation("gtm.gtm_term", ":target_lge_code", "gtm.apn_code") + " gtm_translation"
                    + " from   fenladex_glossary_terms_v gtm"
                    + " where  gtm.apn_code = :apn_code"
                    + " order  by gtm.gsy_code, gtm.gtm_term";

    return result;
  }

  /// <summary>
  /// Creates a query of a term translated into every language of the application.
  /// </summary>
  /// <returns>
  /// query text
  /// </returns>
  public static string TermInEveryLanguage()
  {
    string result = "select apl.lge_code, "
                    + "     " + Derivation(":term", "apl.lge_code", ":apn_code") + " gtm_translation"
                    + " from   fenladex_apn_languages_v apl"
                    + " where  apl.apn_code = :apn_code"
                    + " and    apl.ale_usable_in_ui_flag = 'Y'"
                    + " order  by apl.lge_code";

    return result;
  }

  /// <summary>
  /// Creates a query of the resources that carry the term in the source language.
  /// </summary>
  /// <returns>
  /// query text
  /// </returns>
  public static string ResourcesCarryingTerm()
  {
    string result = "select src.tln_resource_code, "
                    + "     src.tln_resource_flag"
                    + " from   fenladex_translations_v src"
                    + " where  src.apn_code = :apn_code"
                    + " and    src.lge_code = :source_lge_code"
                    + " and    src.tln_text = :term"
                    + " order  by src.tln_resource_flag desc, src.tln_resource_code";

    return result;
  }

  /// <summary>
  /// Creates a query yielding up to <see cref="MaximumKeys"/> keys whose source text
  /// contains the term, with their translation in every language.
  /// </summary>
  /// <returns>
  /// query text
  /// </returns>
  public static string KeysHoldingTerm()
  {
    string result = "select src.tln_resource_code, "
                    + "     src.source_text, "
                    + "     tln.lge_code, "
                    + "     tln.tln_text"
                    + " from   ( select s.tln_resource_code"
                    + "          ,      s.tln_text source_text"
                    + "          from   fenladex_translations_v s"
                    + "          where  s.apn_code = :apn_code"
                    + "          and    s.lge_code = :source_lge_code"
                    + "          and    upper(s.tln_text) like '%' || upper(:term) || '%'"
                    + "          order  by s.tln_resource_code"
                    + "          offset 0 rows fetch next " + GlossaryTermTranslationQuery.MaximumKeys.ToString(System.Globalization.CultureInfo.InvariantCulture) + " rows only"
                    + "        ) src"
                    + " join   fenladex_translations_v tln"
                    + " on     tln.apn_code = :apn_code"
                    + " and    tln.tln_resource_code = src.tln_resource_code"
                    + " order  by src.tln_resource_code, tln.lge_code";

    return result;
  }

  /// <summary>
  /// Creates a query of the number of keys whose source text contains the term.
  /// </summary>
  /// <returns>
  /// query text
  /// </returns>
  public static string CountOfKeysHoldingTerm()
  {
    string result = "select count(*) keys"
                    + " from   fenladex_translations_v s"
                    + " where  s.apn_code = :apn_code"
                    + " and    s.lge_code = :source_lge_code"
                    + " and    upper(s.tln_text) like '%' || upper(:term) || '%'";

    return result;
  }
}
