/*
 * Builds the shared page footer as one HTML string, with two stylesheet constants for its layout:
 * one that also defines the colour custom properties and one that leaves them to the host.
 * Translator turns the host's translation lookup into a key-to-text function that returns the key
 * when no text exists. Html runs every key through Text, which keeps a real translation and
 * otherwise falls back to the English table, then to the key itself. Each text and link address is
 * HTML-encoded and appended to one StringBuilder in a fixed order: logo, postal block, support
 * block, company block, then tax and bank block. The two host fragments go in unencoded, inside
 * the footer element.
 */
using System.Text;
using System.Text.Encodings.Web;

using Draritix.Basics;

namespace Draritix.Web.Core.Footer;

/// <summary>
/// Draritix BV contact data, domain and the company identification
/// number shown at the bottom of the page, so that every host in the
/// Draritix namespace shows the same footer.
///
/// Holds only constants. The host supplies its language, its owner's
/// Draritix resources and, for one text, extra support items; no
/// state is held here.
/// </summary>
public static class DraritixFooter
{
    /// <summary>
    /// Stylesheet of the footer layout, without the definitions of the
    /// colour custom properties.
    /// </summary>
    public const string Layout =
        ".contactFooter{align-items:flex-start;background:var(--foot);border-top:1px solid var(--accent);box-sizing:border-box;color:var(--foot-ink);display:flex;font-size:10.2px;line-height:normal;justify-content:center;margin:auto;padding:0 25px 0 10px;width:100%}.contactFooter div{margin:5px 25px}.contactFooter div ul{margin:0;padding:0}.contactFooter div ul li{list-style-type:none}.contactFooter div ul li a{color:var(--foot-link)}.contactFooter .contactLine{background:var(--line-strong);height:50%;margin:0;transform:translateY(50%);width:1px}html[lang=\"ar\"] .postalAddress li:nth-child(3){direction:ltr;display:flex}html[lang=\"ar\"] .postalAddress li:nth-child(3) span.postalCode{margin-right:5px}@media only screen and (max-width:767px) and (orientation:portrait){.contactFooter{flex-direction:column;width:auto}}@media only screen and (max-width:1023px) and (orientation:landscape){.contactFooter{box-sizing:border-box;flex-direction:column;width:100%}}@media print{footer{display:none}}";

    /// <summary>
    /// Stylesheet of <see cref="Html" />, holding the footer colours in
    /// custom properties each host may override to match its own colours.
    /// </summary>
    public const string Css =
        ".contactFooter{--foot:#f5f6f7;--foot-ink:#646464;--foot-link:#525252;--accent:#48aff2;--line-strong:#a0a0a0}@media (prefers-color-scheme:dark){.contactFooter{--foot:#575757;--foot-ink:#fff;--foot-link:#fff}}.contactFooter{align-items:flex-start;background:var(--foot);border-top:1px solid var(--accent);box-sizing:border-box;color:var(--foot-ink);display:flex;font-size:10.2px;line-height:normal;justify-content:center;margin:auto;padding:0 25px 0 10px;width:100%}.contactFooter div{margin:5px 25px}.contactFooter div ul{margin:0;padding:0}.contactFooter div ul li{list-style-type:none}.contactFooter div ul li a{color:var(--foot-link)}.contactFooter .contactLine{background:var(--line-strong);height:50%;margin:0;transform:translateY(50%);width:1px}html[lang=\"ar\"] .postalAddress li:nth-child(3){direction:ltr;display:flex}html[lang=\"ar\"] .postalAddress li:nth-child(3) span.postalCode{margin-right:5px}@media only screen and (max-width:767px) and (orientation:portrait){.contactFooter{flex-direction:column;width:auto}}@media only screen and (max-width:1023px) and (orientation:landscape){.contactFooter{box-sizing:border-box;flex-direction:column;width:100%}}@media print{footer{display:none}}";

    /// <summary>
    /// Translation of a footer text into the host language, each host
    /// sharing its own translation provider.
    /// </summary>
    /// <param name="owner">Global state of the host.</param>
    /// <param name="executionOptions">Execution options of the host.</param>
    public static Func<string, string> Translator(
        GlobalState owner,
        ExecutionOptions executionOptions)
        => code => TranslationsUtility.GetTranslationOfKeyWithDefault(
            owner, executionOptions, code, code);

    /// <summary>
    /// English text of a footer code, the one the footer translations
    /// dump keeps for the host's own languages; codes absent here keep
    /// their code when the host translation has no text.
    /// </summary>
    public static readonly IReadOnlyDictionary<string, string> EnglishTexts =
        new Dictionary<string, string>(StringComparer.Ordinal)
        {
            ["fenladex_cloud_draritix_logo_alt"] = "Draritix Logo",
            ["fenladex_cloud_corp_inv_name_alone"] = "Draritix",
            ["fenladex_cloud_corp_inv_name_lef"] = "BV",
            ["fenladex_cloud_corp_invsw_address1"] = "Examplelaan 1",
            ["fenladex_cloud_corp_invsw_postcode"] = "1000 AA",
            ["fenladex_cloud_corp_invsw_city"] = "Exampletown",
            ["fenladex_cloud_corp_invsw_country_name_shorter"] = "Netherlands",
            ["fenladex_cloud_privacy_policy"] = "Privacy Policy",
            ["fenladex_cloud_support"] = "Support",
            ["fenladex_cloud_start_page"] = "start page",
            ["fenladex_cloud_aria_support_start_page"] = "Draritix support start page",
            ["fenladex_cloud_cloud_aria_support_phone"] = "Draritix Support phone number",
            ["fenladex_cloud_support_forums"] = "Support Forums",
            ["fenladex_cloud_cloud_aria_support_forums"] = "Draritix Support Forums",
            ["fenladex_cloud_videos"] = "Videos",
            ["fenladex_cloud_aria_videos_start_page"] = "Videos page",
            ["fenladex_cloud_sales_phone"] = "Sales Phone",
            ["fenladex_cloud_aria_main_sales_phone"] = "Draritix Sales Phone",
            ["fenladex_cloud_email"] = "Email",
            ["fenladex_cloud_aria_email_address"] = "Draritix email address",
            ["fenladex_cloud_office_hours"] = "Office Hours",
            ["fenladex_cloud_chamber_of_commerce"] = "Chamber of Commerce",
            ["fenladex_cloud_corp_inv_coc_url"] = "https://www.kvk.nl/bestellen/#/00000000000000000000",
            ["fenladex_cloud_corp_inv_coc_number"] = "00000000",
            ["fenladex_cloud_managing_director"] = "Managing Director",
            ["fenladex_cloud_corp_inv_signatory_name"] = "Sam Sample",
            ["fenladex_cloud_company_domiciled_in"] = "Company domiciled in",
            ["fenladex_cloud_corp_inv_domicily_city"] = "Sampleville",
            ["fenladex_cloud_founded"] = "Founded",
            ["fenladex_cloud_2012_naics"] = "2012 NAICS",
            ["fenladex_cloud_corp_inv_naics"] = "511210",
            ["fenladex_cloud_vat"] = "VAT",
            ["fenladex_cloud_corp_inv_vat_number"] = "NL000000000B01",
            ["fenladex_cloud_bank"] = "Bank",
            ["fenladex_cloud_corp_inv_bank_iban"] = "NL00 BUNQ 0000 0000 00",
            ["fenladex_cloud_corp_inv_bank_bic"] = "BUNQNL2A",
        };

    /// <summary>
    /// Translates a footer text, falling back to the English text when
    /// the translation is empty or equal to the code.
    /// </summary>
    /// <param name="code">Translation key.</param>
    /// <param name="translate">Host translation provider.</param>
    public static string Text(string code, Func<string, string> translate)
    {
        // Translator passes the key as its own default, so a missing translation comes back equal
        // to the key; both that and a blank result count as "no text" below.
        var translated = translate(code);

        // Ordinal comparison, so a translation that differs from the key only in letter case is
        // still kept. Example: translate("fenladex_cloud_support") returning "" or
        // "fenladex_cloud_support" falls through to the English "Support".
        if (!string.IsNullOrWhiteSpace(translated)
            && !string.Equals(translated, code, StringComparison.Ordinal))
        {
            // A real translation always wins over the English table, even for the company data
            // keys.
            return translated;
        }

        // Second and last fallback. A key absent from EnglishTexts whose translation is blank or
        // equal to the key comes back as the key itself, so a missing text shows in the footer as
        // its key rather than as an empty string.
        return EnglishTexts.TryGetValue(code, out var english)
            ? english
            : code;
    }

    /// <summary>
    /// Footer block with its markup and layout; the subscribe and
    /// company blocks stay with the host.
    /// </summary>
    /// <param name="config">Footer switches of the host.</param>
    /// <param name="links">Addresses of the host.</param>
    /// <param name="translate">Host translation provider.</param>
    /// <param name="moreSupportItemsHtml">Host items shown after the
    /// operating hours, such as custom links.</param>
    /// <param name="trailingHtml">Host fragments rendered after the
    /// footer block, such as subscribe modals.</param>
    /// <returns>The footer markup, already encoded for HTML.</returns>
    public static string Html(
        DraritixFooterConfig config,
        DraritixFooterLinks links,
        Func<string, string> translate,
        string moreSupportItemsHtml,
        string trailingHtml)
    {
        // One encoder serves every inserted value. HtmlEncoder.Default encodes markup characters
        // and also characters outside Basic Latin, so non-Latin translations become character
        // references that still display the same.
        var html = HtmlEncoder.Default;

        // Encoded output is safe inside element content and inside double-quoted attributes, which
        // is why T also fills alt and aria-label values.
        string T(string code) => html.Encode(Text(code, translate));

        // Only encodes for HTML; it does not check the scheme or form of the address, so a
        // malformed address is rendered as given.
        string Url(string url) => html.Encode(url);

        // The footer element stays open until the very end, so trailingHtml lands inside it but
        // outside the contactFooter flex container.
        var sb = new StringBuilder(
            "<footer data-elastic-exclude><div class=\"contactFooter\">");

        // Logo block. The fixed 70 by 119 size reserves its space before the image loads.
        sb.Append("<div><img alt=\"").Append(T("fenladex_cloud_draritix_logo_alt"))
          .Append("\" src=\"").Append(Url(links.LogoUrl))
          .Append("\" height=\"70\" width=\"119\" /></div>");

        // Postal block. The third list item, holding postcode and city, is matched by position in
        // the stylesheet: it is forced left-to-right on Arabic pages and its postalCode span gets
        // a margin. Adding or removing an item before it moves that rule onto another line.
        sb.Append("<div><ul class=\"postalAddress\">")
          .Append("<li><span translate=\"no\">")
          .Append(T("fenladex_cloud_corp_inv_name_alone"))
          .Append("<sup>®</sup> ")
          .Append(T("fenladex_cloud_corp_inv_name_lef"))
          .Append("</span></li>")
          .Append("<li><span translate=\"no\">")
          .Append(T("fenladex_cloud_corp_invsw_address1"))
          .Append("</span></li>")
          .Append("<li><span class=\"postalCode\" translate=\"no\">")
          .Append(T("fenladex_cloud_corp_invsw_postcode"))
          .Append("</span> <span translate=\"no\">")
          .Append(T("fenladex_cloud_corp_invsw_city"))
          .Append("</span></li>")
          .Append("<li><span>")
          .Append(T("fenladex_cloud_corp_invsw_country_name_shorter"))
          .Append("</span></li>")
          .Append("<li><a href=\"").Append(Url(links.PrivacyUrl))
          .Append("\" aria-label=\"").Append(T("fenladex_cloud_privacy_policy"))
          .Append("\">").Append(T("fenladex_cloud_privacy_policy"))
          .Append("</a></li></ul></div>");

        // The contactLine div is the 1px vertical separator from the stylesheet; each following
        // block starts with one.
        sb.Append("<div class=\"contactLine\"></div>")
          .Append("<div><ul>");

        // Support items are each optional. This one needs only its switch, because its address
        // comes from links rather than from config.
        if (config.DisplayFooterSupportStartPage)
        {
            sb.Append("<li>").Append(T("fenladex_cloud_support"))
              .Append(": <a href=\"").Append(Url(links.SupportStartPageUrl))
              .Append("\" aria-label=\"").Append(T("fenladex_cloud_aria_support_start_page"))
              .Append("\" data-transaction-name=\"Draritix support start page\" " +
                      "insp-label=\"Draritix support start page\" translate=\"no\">")
              .Append(T("fenladex_cloud_start_page"))
              .Append("</a></li>");
        }

        // Both a non-empty number and the switch are required; a switch set to on with an empty
        // number still hides the item.
        if (!string.IsNullOrEmpty(config.SupportPhoneNumber)
            && config.DisplayFooterSupportPhoneNumber)
        {
            // The tel: href takes the number after RemoveWhitespaces, while the visible text keeps
            // the number as configured.
            sb.Append("<li>").Append(T("fenladex_cloud_support"))
              .Append(": <a href=\"tel:")
              .Append(Url(config.SupportPhoneNumber.RemoveWhitespaces()))
              .Append("\" aria-label=\"").Append(T("fenladex_cloud_cloud_aria_support_phone"))
              .Append("\" data-transaction-name=\"Draritix support phone\" " +
                      "insp-label=\"Draritix support phone\" translate=\"no\">")
              .Append(Url(config.SupportPhoneNumber))
              .Append("</a></li>");
        }

        // Same rule as the phone: the item needs both a non-empty address and its switch.
        if (!string.IsNullOrEmpty(config.CommunityForumsUrl)
            && config.DisplayFooterCommunityForumsUrl)
        {
            // The forum address is also the visible link text, encoded the same way as in the
            // href.
            sb.Append("<li>").Append(T("fenladex_cloud_support_forums"))
              .Append(": <a href=\"").Append(Url(config.CommunityForumsUrl))
              .Append("\" aria-label=\"").Append(T("fenladex_cloud_cloud_aria_support_forums"))
              .Append("\" data-transaction-name=\"Draritix Support Forums\" " +
                      "insp-label=\"Draritix Support Forums\" translate=\"no\">")
              .Append(Url(config.CommunityForumsUrl))
              .Append("</a></li>");
        }

        // Like the start page, this depends only on the switch, because the address comes from
        // links.
        if (config.DisplayFooterVideosPage)
        {
            // The same key serves as the label and as the link text, so one translation fills
            // both.
            sb.Append("<li>").Append(T("fenladex_cloud_videos"))
              .Append(": <a href=\"").Append(Url(links.VideosUrl))
              .Append("\" aria-label=\"").Append(T("fenladex_cloud_aria_videos_start_page"))
              .Append("\" data-transaction-name=\"Draritix video start page\" " +
                      "insp-label=\"Draritix video start page\" translate=\"no\">")
              .Append(T("fenladex_cloud_videos"))
              .Append("</a></li>");
        }

        // Sales phone needs a non-empty number and its switch. Unlike the support phone, only the
        // inner span carries translate="no", not the link.
        if (!string.IsNullOrEmpty(config.GeneralPhoneNumber)
            && config.DisplayFooterGeneralPhoneNumber)
        {
            sb.Append("<li>").Append(T("fenladex_cloud_sales_phone"))
              .Append(": <a href=\"tel:")
              .Append(Url(config.GeneralPhoneNumber.RemoveWhitespaces()))
              .Append("\" aria-label=\"").Append(T("fenladex_cloud_aria_main_sales_phone"))
              .Append("\" data-transaction-name=\"Draritix main phone\" " +
                      "insp-label=\"Draritix main phone\"><span translate=\"no\">")
              .Append(Url(config.GeneralPhoneNumber))
              .Append("</span></a></li>");
        }

        // The email address goes into the mailto: href HTML-encoded only, not URL-encoded, and is
        // also the visible text.
        if (!string.IsNullOrEmpty(config.GeneralEmailAddress)
            && config.DisplayFooterGeneralEmailAddress)
        {
            sb.Append("<li>").Append(T("fenladex_cloud_email"))
              .Append(": <a href=\"mailto:").Append(Url(config.GeneralEmailAddress))
              .Append("\" aria-label=\"").Append(T("fenladex_cloud_aria_email_address"))
              .Append("\"><span translate=\"no\">")
              .Append(Url(config.GeneralEmailAddress))
              .Append("</span></a></li>");
        }

        // The office hours are literal and not configurable: the data element carries a
        // machine-readable value beside the fixed visible text. moreSupportItemsHtml is appended
        // as given, inside the support list; a null value appends nothing.
        sb.Append("<li>").Append(T("fenladex_cloud_office_hours"))
          .Append(": <data value=\"Mo-Fr 09:00-17:00 Europe/Amsterdam\">")
          .Append("09:00 - 17:00 CET")
          .Append("</data></li>")
          .Append(moreSupportItemsHtml);

        // Closes the support list whichever optional items were written, so the block exists even
        // when every switch is off.
        sb.Append("</ul></div>");

        // Company block.
        sb.Append("<div class=\"contactLine\"></div>")
          .Append("<div><ul>");

        // The chamber of commerce address comes from a translation key, not from links, so it is
        // encoded like a text and can differ per language. The founding year is literal.
        sb.Append("<li>").Append(T("fenladex_cloud_chamber_of_commerce"))
          .Append(": <a href=\"").Append(T("fenladex_cloud_corp_inv_coc_url"))
          .Append("\" target=\"_blank\" rel=\"nofollow noopener\" translate=\"no\">")
          .Append(T("fenladex_cloud_corp_inv_coc_number"))
          .Append("</a></li>")
          .Append("<li>").Append(T("fenladex_cloud_managing_director"))
          .Append(": <span translate=\"no\">")
          .Append(T("fenladex_cloud_corp_inv_signatory_name"))
          .Append("</span></li>")
          .Append("<li>").Append(T("fenladex_cloud_company_domiciled_in"))
          .Append(": ").Append(T("fenladex_cloud_corp_inv_domicily_city"))
          .Append("</li>")
          .Append("<li>").Append(T("fenladex_cloud_founded")).Append(": 1992</li>")
          .Append("<li>").Append(T("fenladex_cloud_2012_naics"))
          .Append(": <span translate=\"no\">")
          .Append(T("fenladex_cloud_corp_inv_naics"))
          .Append("</span></li>");

        // Closes the company list.
        sb.Append("</ul></div>");

        // Tax and bank block.
        sb.Append("<div class=\"contactLine\"></div>")
          .Append("<div><ul>");

        // The IBAN and BIC prefixes are literal and untranslated. The numbers sit in
        // translate="no" spans so browser page translation leaves them as they are.
        sb.Append("<li>").Append(T("fenladex_cloud_vat"))
          .Append(": <span translate=\"no\">")
          .Append(T("fenladex_cloud_corp_inv_vat_number"))
          .Append("</span></li>")
          .Append("<li>").Append(T("fenladex_cloud_bank")).Append(": ")
          .Append("<span translate=\"no\">IBAN ")
          .Append(T("fenladex_cloud_corp_inv_bank_iban"))
          .Append("</span>, ")
          .Append("<span translate=\"no\">BIC ")
          .Append(T("fenladex_cloud_corp_inv_bank_bic"))
          .Append("</span></li>");

        // Closes the tax and bank list.
        sb.Append("</ul></div>");

        // Closes the contactFooter container. Anything after this point falls outside the flex
        // layout.
        sb.Append("</div>");

        // trailingHtml goes in unencoded, after the contact blocks and before the closing footer
        // tag; a null value appends nothing.
        return sb.Append(trailingHtml)
                 .Append("</footer>")
                 .ToString();
    }
}
