/*
 * Gives each translation key under the fenladex_cloud_powershell and fenladex_cloud_pp prefixes
 * its own public static accessor. Each accessor forwards its two context arguments and one fixed
 * key string to GetTranslationOfKey, and returns that call's result unchanged. In every method the
 * key literal is spelled exactly like the method name, so callers get compile-time names while the
 * lookup itself still runs on strings. None of these methods keeps state or calls another, so they
 * can be used in any order and any number of times. GetTranslationOfKey is called unqualified from
 * static code, so it is a static member reachable through this partial class or its base
 * DefaultTranslations.
 */
namespace Draritix.Cloud.Shared
{
	using global::System;
	using global::System.CodeDom.Compiler;
	using global::System.Diagnostics;
    using global::System.Diagnostics.CodeAnalysis;
    using global::System.Resources;
    using global::System.Globalization;
    using global::System.Reflection;

	public partial class DefaultCloudTranslations : global::Draritix.Data.DefaultTranslations
	{

		/// <summary>
		/// Every accessor below follows this shape. The owner and executionOptions objects are
		/// passed on as received, and the only thing the method adds is its key literal. There is
		/// no null check, empty-string test or fallback here, so whatever GetTranslationOfKey does
		/// with such input is what the caller sees.
		/// </summary>
		public static string fenladex_cloud_powershell(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			// The literal must match the stored key, not the method name. Renaming the method
			// leaves this string, and so the text that is found, unchanged. Editing only the
			// string points the accessor at a different entry while its name stays the same.
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_powershell");
		}

		/// <summary>
		/// This key is separate from fenladex_cloud_powershell and from the _title key below, even
		/// though they share a prefix. Each of the three is looked up on its own.
		/// </summary>
		public static string fenladex_cloud_powershell_connector(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_powershell_connector");
		}

		/// <summary>
		/// Worked example: fenladex_cloud_powershell_connector_title(o, e) reduces to
		/// GetTranslationOfKey(o, e, "fenladex_cloud_powershell_connector_title"). No result from
		/// the connector accessor above is reused or combined here.
		/// </summary>
		public static string fenladex_cloud_powershell_connector_title(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_powershell_connector_title");
		}

		/// <summary>
		/// The unsuffixed key and the "1" variant below are two separate entries. The trailing
		/// digit is part of the string, not an index, and no method takes a number to choose
		/// between them.
		/// </summary>
		public static string fenladex_cloud_pp_business_transaction(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_business_transaction");
		}

		public static string fenladex_cloud_pp_business_transaction1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			// Same forwarding as the unsuffixed accessor above. Only the last character of the
			// literal differs, and that alone selects another stored entry.
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_business_transaction1");
		}

		/// <summary>
		/// Whatever punctuation the name hints at can only come from the stored text. This method
		/// appends nothing to the returned string, and neither does its phone counterpart below.
		/// </summary>
		public static string fenladex_cloud_pp_by_email_colon(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_by_email_colon");
		}

		public static string fenladex_cloud_pp_by_phone_colon(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_by_phone_colon");
		}

		/// <summary>
		/// The changes_pp group is four independent keys: unsuffixed, 1, 2 and 3. A further
		/// numbered entry in the store cannot be reached through this class until a method with its
		/// exact literal is added.
		/// </summary>
		public static string fenladex_cloud_pp_changes_pp(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_changes_pp");
		}

		public static string fenladex_cloud_pp_changes_pp1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_changes_pp1");
		}

		public static string fenladex_cloud_pp_changes_pp2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_changes_pp2");
		}

		public static string fenladex_cloud_pp_changes_pp3(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_changes_pp3");
		}

		/// <summary>
		/// The contact_us key and contact_us1 below are looked up separately. A caller wanting both
		/// makes two calls, because nothing in this class joins results.
		/// </summary>
		public static string fenladex_cloud_pp_contact_us(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_contact_us");
		}

		public static string fenladex_cloud_pp_contact_us1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_contact_us1");
		}

		/// <summary>
		/// This key shares the word "cookies" with fenladex_cloud_pp_def_cookies and the
		/// fenladex_cloud_pp_tr_cookies_data group. Each is a whole, separate literal, so their
		/// lookups share nothing.
		/// </summary>
		public static string fenladex_cloud_pp_cookies(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_cookies");
		}

		/// <summary>
		/// This unsuffixed data_controller key differs from the def_data_controller keys further
		/// down, which carry the suffixes 1 and 2. Matching is on the full string, so the def_
		/// prefix alone makes them different entries.
		/// </summary>
		public static string fenladex_cloud_pp_data_controller(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_data_controller");
		}

		/// <summary>
		/// The data_retention group is unsuffixed, 1 and 2, each passed through on its own. Their
		/// order in this file has no effect on what any call returns.
		/// </summary>
		public static string fenladex_cloud_pp_data_retention(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_data_retention");
		}

		public static string fenladex_cloud_pp_data_retention1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_data_retention1");
		}

		public static string fenladex_cloud_pp_data_retention2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_data_retention2");
		}

		public static string fenladex_cloud_pp_def_cookies(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_def_cookies");
		}

		/// <summary>
		/// The def_data_controller keys start at 1 and go to 2. Each accessor returns a single
		/// entry, and combining the two is left to whoever calls them.
		/// </summary>
		public static string fenladex_cloud_pp_def_data_controller1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_def_data_controller1");
		}

		public static string fenladex_cloud_pp_def_data_controller2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_def_data_controller2");
		}

		/// <summary>
		/// This def_ds_or_user key and fenladex_cloud_pp_ds_or_user further down differ only by the
		/// def_ prefix. Swapping one literal for the other would quietly return the other entry,
		/// with no error at this level.
		/// </summary>
		public static string fenladex_cloud_pp_def_ds_or_user(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_def_ds_or_user");
		}

		/// <summary>
		/// The def_dsp_or_sp keys are numbered 1 and 2. The plain fenladex_cloud_pp_dsp_or_sp key
		/// further down is a third, independent lookup, even though all three share the dsp_or_sp
		/// stem.
		/// </summary>
		public static string fenladex_cloud_pp_def_dsp_or_sp1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_def_dsp_or_sp1");
		}

		public static string fenladex_cloud_pp_def_dsp_or_sp2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_def_dsp_or_sp2");
		}

		/// <summary>
		/// Three keys look alike: def_pers_data here, pers_data and personal_data. Each is a
		/// different literal, so each reaches its own stored entry.
		/// </summary>
		public static string fenladex_cloud_pp_def_pers_data(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_def_pers_data");
		}

		/// <summary>
		/// This key is distinct from fenladex_cloud_pp_service near the end of the file. Both names
		/// end in "service", but only the full string is passed on.
		/// </summary>
		public static string fenladex_cloud_pp_def_service(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_def_service");
		}

		public static string fenladex_cloud_pp_def_usage_data(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_def_usage_data");
		}

		public static string fenladex_cloud_pp_disclosure_data(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_disclosure_data");
		}

		/// <summary>
		/// The law_enf key and its "1" variant differ by one character, and each accessor passes
		/// exactly one of them. Here that is the unsuffixed form.
		/// </summary>
		public static string fenladex_cloud_pp_disclosure_law_enf(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_disclosure_law_enf");
		}

		public static string fenladex_cloud_pp_disclosure_law_enf1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_disclosure_law_enf1");
		}

		/// <summary>
		/// The do_not_track_caloppa group runs unsuffixed, 1 and 2. All three share the same two
		/// forwarded arguments, so they resolve against the same owner and options a caller
		/// supplies.
		/// </summary>
		public static string fenladex_cloud_pp_do_not_track_caloppa(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_do_not_track_caloppa");
		}

		public static string fenladex_cloud_pp_do_not_track_caloppa1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_do_not_track_caloppa1");
		}

		public static string fenladex_cloud_pp_do_not_track_caloppa2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_do_not_track_caloppa2");
		}

		/// <summary>
		/// The dpr_gdpr group is the largest numbered run in this class. It has an unsuffixed key,
		/// then 1 to 3, then lettered pairs from 4 to 9, then 10 and 11.
		/// </summary>
		public static string fenladex_cloud_pp_dpr_gdpr(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_dpr_gdpr");
		}

		public static string fenladex_cloud_pp_dpr_gdpr1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_dpr_gdpr1");
		}

		/// <summary>
		/// Keys are compared as whole strings. "fenladex_cloud_pp_dpr_gdpr10" therefore never
		/// matches "fenladex_cloud_pp_dpr_gdpr1", even though the shorter one is a prefix of the
		/// longer. Listing 10 and 11 before 2 in this file does not change any lookup.
		/// </summary>
		public static string fenladex_cloud_pp_dpr_gdpr10(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_dpr_gdpr10");
		}

		public static string fenladex_cloud_pp_dpr_gdpr11(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_dpr_gdpr11");
		}

		public static string fenladex_cloud_pp_dpr_gdpr2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_dpr_gdpr2");
		}

		public static string fenladex_cloud_pp_dpr_gdpr3(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_dpr_gdpr3");
		}

		/// <summary>
		/// From 4 to 9 the numbers come as a and b pairs. The letter is part of the literal, so
		/// gdpr4a and gdpr4b are two unrelated lookups rather than halves of one value.
		/// </summary>
		public static string fenladex_cloud_pp_dpr_gdpr4a(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_dpr_gdpr4a");
		}

		public static string fenladex_cloud_pp_dpr_gdpr4b(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_dpr_gdpr4b");
		}

		public static string fenladex_cloud_pp_dpr_gdpr5a(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_dpr_gdpr5a");
		}

		public static string fenladex_cloud_pp_dpr_gdpr5b(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_dpr_gdpr5b");
		}

		public static string fenladex_cloud_pp_dpr_gdpr6a(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_dpr_gdpr6a");
		}

		public static string fenladex_cloud_pp_dpr_gdpr6b(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_dpr_gdpr6b");
		}

		public static string fenladex_cloud_pp_dpr_gdpr7a(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_dpr_gdpr7a");
		}

		public static string fenladex_cloud_pp_dpr_gdpr7b(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_dpr_gdpr7b");
		}

		public static string fenladex_cloud_pp_dpr_gdpr8a(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_dpr_gdpr8a");
		}

		public static string fenladex_cloud_pp_dpr_gdpr8b(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_dpr_gdpr8b");
		}

		/// <summary>
		/// This is the last lettered pair in the dpr_gdpr run. Like the others, it returns one
		/// entry per call and does not combine 9a with 9b.
		/// </summary>
		public static string fenladex_cloud_pp_dpr_gdpr9a(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_dpr_gdpr9a");
		}

		public static string fenladex_cloud_pp_dpr_gdpr9b(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_dpr_gdpr9b");
		}

		/// <summary>
		/// Unprefixed counterpart of fenladex_cloud_pp_def_ds_or_user above. The two are kept apart
		/// only by the exact key text.
		/// </summary>
		public static string fenladex_cloud_pp_ds_or_user(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_ds_or_user");
		}

		public static string fenladex_cloud_pp_dsp_or_sp(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_dsp_or_sp");
		}

		/// <summary>
		/// Returns the stored text exactly as GetTranslationOfKey hands it back. Any value placed
		/// after it on screen is supplied elsewhere, since this method takes no argument for it.
		/// </summary>
		public static string fenladex_cloud_pp_effective_date_colon(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_effective_date_colon");
		}

		/// <summary>
		/// The ic_use key and its "1" variant are each fetched with their own call. Their results
		/// stay independent.
		/// </summary>
		public static string fenladex_cloud_pp_ic_use(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_ic_use");
		}

		public static string fenladex_cloud_pp_ic_use1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_ic_use1");
		}

		/// <summary>
		/// The draritix series runs unsuffixed, then 2 through 5. Each number is part of its own
		/// literal, so a caller cannot step through the series by arithmetic on these methods.
		/// </summary>
		public static string fenladex_cloud_pp_draritix(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_draritix");
		}

		public static string fenladex_cloud_pp_draritix2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_draritix2");
		}

		public static string fenladex_cloud_pp_draritix3(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_draritix3");
		}

		public static string fenladex_cloud_pp_draritix4(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_draritix4");
		}

		public static string fenladex_cloud_pp_draritix5(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_draritix5");
		}

		/// <summary>
		/// The legal_requirements group has an unsuffixed key, a "1" key and lettered keys 2a to
		/// 2e. That makes seven separate lookups in all.
		/// </summary>
		public static string fenladex_cloud_pp_legal_requirements(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_legal_requirements");
		}

		public static string fenladex_cloud_pp_legal_requirements1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_legal_requirements1");
		}

		/// <summary>
		/// The letters a to e after the 2 each mark a standalone key. Nothing ties 2a to 2e into a
		/// list, so a caller that shows them together makes five calls.
		/// </summary>
		public static string fenladex_cloud_pp_legal_requirements2a(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_legal_requirements2a");
		}

		public static string fenladex_cloud_pp_legal_requirements2b(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_legal_requirements2b");
		}

		public static string fenladex_cloud_pp_legal_requirements2c(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_legal_requirements2c");
		}

		public static string fenladex_cloud_pp_legal_requirements2d(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_legal_requirements2d");
		}

		public static string fenladex_cloud_pp_legal_requirements2e(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_legal_requirements2e");
		}

		/// <summary>
		/// The legb_gdpr group mirrors the legal_requirements layout on a smaller scale. It has an
		/// unsuffixed key, 1, 2, and then lettered 3a to 3c.
		/// </summary>
		public static string fenladex_cloud_pp_legb_gdpr(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_legb_gdpr");
		}

		public static string fenladex_cloud_pp_legb_gdpr1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_legb_gdpr1");
		}

		public static string fenladex_cloud_pp_legb_gdpr2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_legb_gdpr2");
		}

		/// <summary>
		/// Here the letters follow a 3. They are still only part of the string passed on, not a
		/// sub-index that GetTranslationOfKey receives separately.
		/// </summary>
		public static string fenladex_cloud_pp_legb_gdpr3a(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_legb_gdpr3a");
		}

		public static string fenladex_cloud_pp_legb_gdpr3b(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_legb_gdpr3b");
		}

		public static string fenladex_cloud_pp_legb_gdpr3c(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_legb_gdpr3c");
		}

		/// <summary>
		/// The pers_data key is distinct from both fenladex_cloud_pp_def_pers_data and
		/// fenladex_cloud_pp_personal_data. A typo between these near-identical literals would
		/// return a different entry without complaint at this level.
		/// </summary>
		public static string fenladex_cloud_pp_pers_data(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_pers_data");
		}

		public static string fenladex_cloud_pp_personal_data(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_personal_data");
		}

		/// <summary>
		/// The personal_data_bullet keys run from 1 to 6, one accessor each. A seventh bullet needs
		/// both a stored entry and a new method whose literal matches it, because no accessor here
		/// is indexed.
		/// </summary>
		public static string fenladex_cloud_pp_personal_data_bullet1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_personal_data_bullet1");
		}

		public static string fenladex_cloud_pp_personal_data_bullet2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_personal_data_bullet2");
		}

		public static string fenladex_cloud_pp_personal_data_bullet3(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_personal_data_bullet3");
		}

		public static string fenladex_cloud_pp_personal_data_bullet4(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_personal_data_bullet4");
		}

		public static string fenladex_cloud_pp_personal_data_bullet5(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_personal_data_bullet5");
		}

		public static string fenladex_cloud_pp_personal_data_bullet6(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_personal_data_bullet6");
		}

		/// <summary>
		/// The personal_data1 and personal_data2 keys are separate from the bullet keys above, even
		/// though all of them begin with personal_data.
		/// </summary>
		public static string fenladex_cloud_pp_personal_data1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_personal_data1");
		}

		public static string fenladex_cloud_pp_personal_data2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_personal_data2");
		}

		/// <summary>
		/// This rev_history key and rev_history1 below differ from the rev1 to rev4 keys that
		/// follow. The underscore and "history" are part of the literal, so none of these lookups
		/// overlap.
		/// </summary>
		public static string fenladex_cloud_pp_rev_history(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_rev_history");
		}

		public static string fenladex_cloud_pp_rev_history1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_rev_history1");
		}

		/// <summary>
		/// The rev keys run from 1 to 4 and are each fetched independently. Because each call
		/// forwards the options it is given, two calls with different executionOptions may yield
		/// different text for the same key.
		/// </summary>
		public static string fenladex_cloud_pp_rev1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_rev1");
		}

		public static string fenladex_cloud_pp_rev2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_rev2");
		}

		public static string fenladex_cloud_pp_rev3(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_rev3");
		}

		public static string fenladex_cloud_pp_rev4(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_rev4");
		}

		/// <summary>
		/// The security_data key and its "1" variant are two lookups, with the same forwarding as
		/// every other accessor in this class.
		/// </summary>
		public static string fenladex_cloud_pp_security_data(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_security_data");
		}

		public static string fenladex_cloud_pp_security_data1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_security_data1");
		}

		/// <summary>
		/// The serv_prov group is unsuffixed, 1 and 2. It is unrelated to fenladex_cloud_pp_service
		/// and fenladex_cloud_pp_def_service despite the similar stem.
		/// </summary>
		public static string fenladex_cloud_pp_serv_prov(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_serv_prov");
		}

		public static string fenladex_cloud_pp_serv_prov1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_serv_prov1");
		}

		public static string fenladex_cloud_pp_serv_prov2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_serv_prov2");
		}

		public static string fenladex_cloud_pp_service(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_service");
		}

		/// <summary>
		/// The tr_cookies_data group has an unsuffixed key, 1 to 4, and then a lettered pair 5a and
		/// 5b. That makes seven accessors, each with its own literal.
		/// </summary>
		public static string fenladex_cloud_pp_tr_cookies_data(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_tr_cookies_data");
		}

		public static string fenladex_cloud_pp_tr_cookies_data1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_tr_cookies_data1");
		}

		public static string fenladex_cloud_pp_tr_cookies_data2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_tr_cookies_data2");
		}

		public static string fenladex_cloud_pp_tr_cookies_data3(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_tr_cookies_data3");
		}

		public static string fenladex_cloud_pp_tr_cookies_data4(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_tr_cookies_data4");
		}

		/// <summary>
		/// The lettered pair that ends the tr_cookies_data group follows the same rule as the
		/// dpr_gdpr pairs. The letter selects a different stored entry; it does not mark part of
		/// one.
		/// </summary>
		public static string fenladex_cloud_pp_tr_cookies_data5a(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_tr_cookies_data5a");
		}

		public static string fenladex_cloud_pp_tr_cookies_data5b(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
		{
			// Last accessor in this part of the class. Like every other one, it returns the lookup
			// result directly, with no caching, trimming or formatting in between.
			return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_pp_tr_cookies_data5b");
		}
	}
}
