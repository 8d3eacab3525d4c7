/*
 * Returns translated text for a fixed set of keys, one public static accessor per key. Each
 * accessor passes its GlobalState and ExecutionOptions unchanged to
 * TranslationsBase.GetTranslationOfKey, together with one string literal, and returns whatever
 * comes back. In every accessor here the literal is identical to the method's own name, so the
 * name tells a caller which key it reads. Nothing here holds state or requires calls in any order,
 * so any difference between results comes from the two arguments passed through. Entries run in
 * ascending order of key: product descriptions, then provider attributes, refresh-token texts,
 * regions and the scr-prefixed keys.
 */
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared;

public partial class DefaultCloudTranslations : DefaultTranslations
{
	/// <summary>
	/// First of the product description accessors. They all share the fenladex_product_description_
	/// prefix and differ only in the suffix. A new product needs a method whose name and literal
	/// match, placed so the ascending key order is kept.
	/// </summary>
	public static string fenladex_product_description_inspectlet(GlobalState owner, ExecutionOptions executionOptions)
	{
		// The key is a literal, not derived from the method name at run time. Renaming the method
		// therefore leaves the lookup unchanged, while editing the literal points the method at
		// another entry without any compile error. Keep the two identical.
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_inspectlet");
	}

	/// <summary>
	/// Underscores inside the suffix are part of the key itself. The method name keeps them so it
	/// matches the literal character for character.
	/// </summary>
	public static string fenladex_product_description_ion_projects(GlobalState owner, ExecutionOptions executionOptions)
	{
		// The global:: alias makes the compiler resolve Draritix.Data from the root namespace. A
		// type or namespace called Draritix declared inside Draritix.Cloud.Shared therefore cannot
		// capture this reference, which the using directive alone would not prevent.
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_ion_projects");
	}

	/// <summary>
	/// Being static, each accessor is called on the class with both arguments and needs no
	/// instance. The lookup goes straight to TranslationsBase, not through any instance member.
	/// </summary>
	public static string fenladex_product_description_jira(GlobalState owner, ExecutionOptions executionOptions)
	{
		// Every accessor forwards owner first and executionOptions second, so a new accessor
		// copied from any of these keeps the same argument order.
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_jira");
	}

	/// <summary>
	/// The value returned is exactly what GetTranslationOfKey returns. This method adds no
	/// trimming, formatting or fallback.
	/// </summary>
	public static string fenladex_product_description_jortt(GlobalState owner, ExecutionOptions executionOptions)
	{
		// Each call goes back to GetTranslationOfKey, and this method keeps nothing between calls.
		// A change carried by owner or executionOptions therefore shows up in the next result.
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_jortt");
	}

	/// <summary>
	/// Data-format suffixes share the product description prefix with the other suffixes. The code
	/// draws no distinction between them, so they are looked up the same way.
	/// </summary>
	public static string fenladex_product_description_json(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_json");
	}

	public static string fenladex_product_description_kadaster(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_kadaster");
	}

	/// <summary>
	/// Static methods cannot be overridden, so a derived class cannot change which key this
	/// accessor reads. It could only hide the method with a new member of the same name.
	/// </summary>
	public static string fenladex_product_description_keepass(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_keepass");
	}

	/// <summary>
	/// This method reads neither parameter itself; both go straight into the lookup call.
	/// </summary>
	public static string fenladex_product_description_knack(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_knack");
	}

	/// <summary>
	/// This accessor and the following eleven share the koop_ segment after the product description
	/// prefix. Only the ascending key order keeps them together; nothing in the code groups them.
	/// </summary>
	public static string fenladex_product_description_koop_bwb(GlobalState owner, ExecutionOptions executionOptions)
	{
		// A multi-part suffix such as koop_bwb is one key string. GetTranslationOfKey receives the
		// whole literal, and no part of it is split off or combined here.
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_koop_bwb");
	}

	public static string fenladex_product_description_koop_cvdr(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_koop_cvdr");
	}

	public static string fenladex_product_description_koop_europese_richtlijnen(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_koop_europese_richtlijnen");
	}

	public static string fenladex_product_description_koop_officiele_publicaties(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_koop_officiele_publicaties");
	}

	public static string fenladex_product_description_koop_plooi(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_koop_plooi");
	}

	public static string fenladex_product_description_koop_puc_open_data(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_koop_puc_open_data");
	}

	/// <summary>
	/// A new koop_ key needs its own method whose name equals the literal. Otherwise that key has
	/// no entry point in this class.
	/// </summary>
	public static string fenladex_product_description_koop_samenwerkende_catalogi(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_koop_samenwerkende_catalogi");
	}

	public static string fenladex_product_description_koop_sg_digitaal(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_koop_sg_digitaal");
	}

	public static string fenladex_product_description_koop_staatsalmanak(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_koop_staatsalmanak");
	}

	public static string fenladex_product_description_koop_tuchtrecht(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_koop_tuchtrecht");
	}

	public static string fenladex_product_description_koop_verdragenbank(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_koop_verdragenbank");
	}

	/// <summary>
	/// Last of the koop_ run; the accessors after it return to suffixes without that segment.
	/// </summary>
	public static string fenladex_product_description_koop_wetgevingskader(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_koop_wetgevingskader");
	}

	public static string fenladex_product_description_linkedin(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_linkedin");
	}

	public static string fenladex_product_description_localazy(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_localazy");
	}

	public static string fenladex_product_description_logius_cor(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_logius_cor");
	}

	public static string fenladex_product_description_loketnl(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_loketnl");
	}

	public static string fenladex_product_description_magento(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_magento");
	}

	/// <summary>
	/// A short, generic suffix is as specific as any other, because the full literal, prefix
	/// included, is what gets passed. This key therefore does not overlap with a longer key that
	/// merely contains the same word.
	/// </summary>
	public static string fenladex_product_description_mail(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_mail");
	}

	public static string fenladex_product_description_matomo(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_matomo");
	}

	public static string fenladex_product_description_mendix(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_mendix");
	}

	public static string fenladex_product_description_minox(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_minox");
	}

	public static string fenladex_product_description_mkg(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_mkg");
	}

	public static string fenladex_product_description_mollie(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_mollie");
	}

	public static string fenladex_product_description_mondaycom(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_mondaycom");
	}

	/// <summary>
	/// Digits are allowed after the first character of a C# identifier. That is why a key
	/// containing a number can still be mirrored exactly by the method name.
	/// </summary>
	public static string fenladex_product_description_mt940(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_mt940");
	}

	/// <summary>
	/// Every accessor is public, so renaming or removing one breaks callers at compile time.
	/// Changing only its literal alters behaviour silently.
	/// </summary>
	public static string fenladex_product_description_mysql(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_mysql");
	}

	public static string fenladex_product_description_nasa(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_nasa");
	}

	public static string fenladex_product_description_ndjson(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_ndjson");
	}

	public static string fenladex_product_description_nextcloud(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_nextcloud");
	}

	public static string fenladex_product_description_nmbrs(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_nmbrs");
	}

	public static string fenladex_product_description_octopus(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_octopus");
	}

	/// <summary>
	/// Each body is a single return expression, with no branch, loop or error handling to trace. An
	/// exception thrown inside the lookup passes straight through to the caller.
	/// </summary>
	public static string fenladex_product_description_odata(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_odata");
	}

	public static string fenladex_product_description_odoo(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_odoo");
	}

	public static string fenladex_product_description_openarch(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_openarch");
	}

	public static string fenladex_product_description_openexchangerates(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_openexchangerates");
	}

	public static string fenladex_product_description_openspending(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_openspending");
	}

	public static string fenladex_product_description_oracle(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_oracle");
	}

	/// <summary>
	/// Suffix length is not constrained here: this two-letter suffix and the longest koop_ literal
	/// go through the identical call.
	/// </summary>
	public static string fenladex_product_description_os(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_os");
	}

	public static string fenladex_product_description_outlook(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_outlook");
	}

	public static string fenladex_product_description_paypal(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_paypal");
	}

	public static string fenladex_product_description_pipedrive(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_pipedrive");
	}

	public static string fenladex_product_description_postgresql(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_postgresql");
	}

	public static string fenladex_product_description_postman(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_postman");
	}

	public static string fenladex_product_description_quickbooks(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_quickbooks");
	}

	/// <summary>
	/// The previous key is a prefix of this one, yet the two accessors pass different literals.
	/// They address separate entries, and neither falls back on the other.
	/// </summary>
	public static string fenladex_product_description_quickbooksonline(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_quickbooksonline");
	}

	public static string fenladex_product_description_rdw(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_rdw");
	}

	public static string fenladex_product_description_robaws(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_robaws");
	}

	public static string fenladex_product_description_roller(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_roller");
	}

	public static string fenladex_product_description_rss(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_rss");
	}

	public static string fenladex_product_description_salesforce(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_salesforce");
	}

	public static string fenladex_product_description_sendinblue(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_sendinblue");
	}

	public static string fenladex_product_description_servicenow(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_servicenow");
	}

	/// <summary>
	/// Method names follow the keys' lowercase, underscore-separated form rather than the usual C#
	/// PascalCase, because each name is kept equal to its literal.
	/// </summary>
	public static string fenladex_product_description_sie(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_sie");
	}

	public static string fenladex_product_description_simplicate(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_simplicate");
	}

	public static string fenladex_product_description_slack(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_slack");
	}

	public static string fenladex_product_description_smartsheet(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_smartsheet");
	}

	public static string fenladex_product_description_snelstart(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_snelstart");
	}

	public static string fenladex_product_description_sqlserver(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_sqlserver");
	}

	public static string fenladex_product_description_stackexchange(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_stackexchange");
	}

	public static string fenladex_product_description_sugarcrm(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_sugarcrm");
	}

	public static string fenladex_product_description_teamleader(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_teamleader");
	}

	/// <summary>
	/// This accessor and the next extend the key just above with further segments. Each passes its
	/// full literal, so the three read distinct entries even though their names nest.
	/// </summary>
	public static string fenladex_product_description_teamleader_orbit(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_teamleader_orbit");
	}

	public static string fenladex_product_description_teamleader_orbit_reporting(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_teamleader_orbit_reporting");
	}

	public static string fenladex_product_description_teradata(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_teradata");
	}

	public static string fenladex_product_description_tixly(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_tixly");
	}

	public static string fenladex_product_description_tweedekamernl(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_tweedekamernl");
	}

	public static string fenladex_product_description_twinfield(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_twinfield");
	}

	public static string fenladex_product_description_twitter(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_twitter");
	}

	public static string fenladex_product_description_virustotal(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_virustotal");
	}

	/// <summary>
	/// This accessor and the next two share a stem and differ only in what follows it. As with
	/// every group here, the shared stem means nothing to the code; only the full literal does.
	/// </summary>
	public static string fenladex_product_description_vismaeaccounting(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_vismaeaccounting");
	}

	public static string fenladex_product_description_vismanet(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_vismanet");
	}

	public static string fenladex_product_description_vismasevera(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_vismasevera");
	}

	/// <summary>
	/// The key is a literal constant written once in this file. Searching for the key text leads
	/// straight to this accessor when tracing a displayed string back to its method.
	/// </summary>
	public static string fenladex_product_description_wikipedia(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_wikipedia");
	}

	public static string fenladex_product_description_wmi(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_wmi");
	}

	public static string fenladex_product_description_woocommerce(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_woocommerce");
	}

	/// <summary>
	/// This key and the next two differ only in their last letter. A typo in any of these literals
	/// could read a neighbour's entry, so check them character by character when editing.
	/// </summary>
	public static string fenladex_product_description_xaa(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_xaa");
	}

	public static string fenladex_product_description_xaf(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_xaf");
	}

	public static string fenladex_product_description_xas(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_xas");
	}

	public static string fenladex_product_description_xero(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_xero");
	}

	public static string fenladex_product_description_xml(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_xml");
	}

	/// <summary>
	/// The underscore splits the suffix into words but is also part of the key. An accessor with
	/// the same letters but no underscore would address a different entry.
	/// </summary>
	public static string fenladex_product_description_you_track(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_you_track");
	}

	public static string fenladex_product_description_yuki(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_yuki");
	}

	public static string fenladex_product_description_zendesk(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_zendesk");
	}

	/// <summary>
	/// Last product description accessor. The provider attribute keys come next because "provider"
	/// sorts after "product" at the fourth letter.
	/// </summary>
	public static string fenladex_product_description_zoom(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_product_description_zoom");
	}

	/// <summary>
	/// Starts a pair of provider attribute keys: this base key, and one with a _description suffix.
	/// The two are looked up independently of each other.
	/// </summary>
	public static string fenladex_provider_attribute_gitlab_server(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_provider_attribute_gitlab_server");
	}

	/// <summary>
	/// The description variant is a key of its own. Nothing here appends _description to the
	/// previous literal to build it.
	/// </summary>
	public static string fenladex_provider_attribute_gitlab_server_description(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_provider_attribute_gitlab_server_description");
	}

	/// <summary>
	/// Paired with the _tip accessor below. Each passes its own literal, and nothing here ties one
	/// result to the other.
	/// </summary>
	public static string fenladex_refresh_token_changed_count(GlobalState owner, ExecutionOptions executionOptions)
	{
		// No count is computed or inserted here. The method returns only what GetTranslationOfKey
		// yields for this key.
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_refresh_token_changed_count");
	}

	/// <summary>
	/// The _tip variant is a separate entry, so the text returned for the base key does not change
	/// what this accessor returns.
	/// </summary>
	public static string fenladex_refresh_token_changed_count_tip(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_refresh_token_changed_count_tip");
	}

	/// <summary>
	/// Region accessors start here: one be_ key, four ie_ keys and eight nl_ keys. Each key is a
	/// two-letter prefix followed by a short code, used as it stands.
	/// </summary>
	public static string fenladex_region_be_vlg(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_region_be_vlg");
	}

	/// <summary>
	/// The four ie_ keys differ by a single letter each, so the literal is the only thing that
	/// tells them apart.
	/// </summary>
	public static string fenladex_region_ie_c(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_region_ie_c");
	}

	public static string fenladex_region_ie_l(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_region_ie_l");
	}

	public static string fenladex_region_ie_m(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_region_ie_m");
	}

	public static string fenladex_region_ie_u(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_region_ie_u");
	}

	/// <summary>
	/// The eight nl_ keys follow in ascending order of the code after nl_.
	/// </summary>
	public static string fenladex_region_nl_dr(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_region_nl_dr");
	}

	public static string fenladex_region_nl_ge(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_region_nl_ge");
	}

	public static string fenladex_region_nl_li(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_region_nl_li");
	}

	public static string fenladex_region_nl_nb(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_region_nl_nb");
	}

	public static string fenladex_region_nl_nh(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_region_nl_nh");
	}

	public static string fenladex_region_nl_ov(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_region_nl_ov");
	}

	public static string fenladex_region_nl_ut(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_region_nl_ut");
	}

	/// <summary>
	/// Ends the region keys. The following accessor sorts after them because "rob" comes after
	/// "reg".
	/// </summary>
	public static string fenladex_region_nl_zh(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_region_nl_zh");
	}

	/// <summary>
	/// This key puts the provider name before "_provider_description" rather than after
	/// "fenladex_product_description_". That order is part of the key, so this method is not
	/// interchangeable with fenladex_product_description_robaws.
	/// </summary>
	public static string fenladex_robaws_provider_description(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_robaws_provider_description");
	}

	/// <summary>
	/// The scr accessors close the file. The digits in each key are part of the literal and are not
	/// parsed or computed here.
	/// </summary>
	public static string fenladex_scr003_msg_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_scr003_msg_par1");
	}

	/// <summary>
	/// This key differs from the one above only in its digits. Both end in _msg_par1, yet they read
	/// separate entries.
	/// </summary>
	public static string fenladex_scr004_msg_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_scr004_msg_par1");
	}

	/// <summary>
	/// Unlike the two keys above, this one ends in _hint rather than _msg_par1; it is still a plain
	/// lookup with the same two arguments.
	/// </summary>
	public static string fenladex_scr642_hint(GlobalState owner, ExecutionOptions executionOptions)
	{
		// Last accessor in ascending key order, so a new key that sorts after this one belongs
		// below it.
		return global::Draritix.Data.TranslationsBase.GetTranslationOfKey(owner, executionOptions, "fenladex_scr642_hint");
	}
}
