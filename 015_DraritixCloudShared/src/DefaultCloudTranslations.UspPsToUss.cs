/*
 * Maps every key of the usp text families ps, qlik, qtl, rt, sum, tab, vs and wai, plus one uss
 * key, to a public static accessor on the partial class DefaultCloudTranslations, so callers fetch
 * a text by calling a method instead of spelling out a key string. Each accessor takes the same
 * pair of arguments, a GlobalState and ExecutionOptions, and hands both to GetTranslationOfKey
 * along with one fixed string literal. It then returns that call's string as is. Nothing in this
 * part stores state, caches results, formats text or checks its arguments, so calls may come in
 * any order and any number of times. Under #nullable enable both parameters are non-nullable, so a
 * null argument only draws a compiler warning and is passed on like any other value.
 */
using System.CodeDom.Compiler;

using Draritix.Basics;
using Draritix.Data;

#nullable enable

namespace Draritix.Cloud.Shared;

public partial class DefaultCloudTranslations : DefaultTranslations
{
	/// <summary>
	/// Every member here passes both arguments on unchanged to GetTranslationOfKey, along with a
	/// key string identical to its own name. The string, not the method name, decides which entry
	/// is read. Renaming a method therefore keeps its text, and editing only the string points the
	/// member at a different entry, so keep the two equal.
	/// </summary>
	public static string fenladex_cloud_usp_ps1(GlobalState owner, ExecutionOptions executionOptions)
	{
		// The string from GetTranslationOfKey comes back untouched, so whatever that method yields
		// for a missing entry or language is also what callers of this member receive; no fallback
		// of its own is added here.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_ps1");
	}

	/// <summary>
	/// The a and b forms of 1 carry a _par1 suffix, while ba and bb do not. Callers rely on the
	/// exact key, so the suffix cannot be dropped or added without changing which entry is read.
	/// </summary>
	public static string fenladex_cloud_usp_ps1a_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		// The a and b variants differ by a single letter in the literal, so swapping that letter
		// would silently return the sibling's text rather than fail to compile.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_ps1a_par1");
	}

	/// <summary>
	/// Sits ahead of the 1ba and 1bb keys; the extra a or b after 1b in those names makes them
	/// entries of their own, not forms of this one.
	/// </summary>
	public static string fenladex_cloud_usp_ps1b_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_ps1b_par1");
	}

	public static string fenladex_cloud_usp_ps1ba(GlobalState owner, ExecutionOptions executionOptions)
	{
		// Example: fenladex_cloud_usp_ps1ba(owner, options) evaluates GetTranslationOfKey(owner,
		// options, "fenladex_cloud_usp_ps1ba") and returns its result; nothing else runs.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_ps1ba");
	}

	public static string fenladex_cloud_usp_ps1bb(GlobalState owner, ExecutionOptions executionOptions)
	{
		// ps1bb carries no _par1 suffix even though ps1b_par1 does, so the literal has to be
		// copied exactly as written.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_ps1bb");
	}

	/// <summary>
	/// The ps family, like qlik, sum, tab and vs, has no 5 or 6 key; its numbers run 1, 2, 3, 4, 7,
	/// 8, 9, so a caller needing a step between 4 and 7 has no member to call in this family.
	/// </summary>
	public static string fenladex_cloud_usp_ps2_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_ps2_par1");
	}

	/// <summary>
	/// Among the numbered keys after 1, only 2, 3 and 7 carry _par1 in this family; 4, 8 and 9 are
	/// plain.
	/// </summary>
	public static string fenladex_cloud_usp_ps3_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_ps3_par1");
	}

	public static string fenladex_cloud_usp_ps4(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_ps4");
	}

	public static string fenladex_cloud_usp_ps7_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		// ps7_par1 is the only key numbered 7 in the family; there is no plain ps7 member to fall
		// back on.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_ps7_par1");
	}

	public static string fenladex_cloud_usp_ps8(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_ps8");
	}

	/// <summary>
	/// The two free keys sit beside the plain 8 key as separate entries. Asking for ps8 never
	/// yields the text of ps8_free1 or ps8_free2.
	/// </summary>
	public static string fenladex_cloud_usp_ps8_free1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_ps8_free1");
	}

	public static string fenladex_cloud_usp_ps8_free2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_ps8_free2");
	}

	/// <summary>
	/// ps9 closes the ps family, which then holds thirteen keys: 1, 1a_par1, 1b_par1, 1ba, 1bb,
	/// 2_par1, 3_par1, 4, 7_par1, 8, 8_free1, 8_free2 and 9.
	/// </summary>
	public static string fenladex_cloud_usp_ps9(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_ps9");
	}

	/// <summary>
	/// The qlik family repeats the ps set key for key, thirteen in all, with only the family part
	/// of the literal changed; a key added to one family is not mirrored in the others unless a
	/// member is written for each.
	/// </summary>
	public static string fenladex_cloud_usp_qlik1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_qlik1");
	}

	/// <summary>
	/// Example: this member asks for "fenladex_cloud_usp_qlik1a_par1", not
	/// "fenladex_cloud_usp_qlik1a"; a caller expecting the short form has no member for it.
	/// </summary>
	public static string fenladex_cloud_usp_qlik1a_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_qlik1a_par1");
	}

	public static string fenladex_cloud_usp_qlik1b_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_qlik1b_par1");
	}

	public static string fenladex_cloud_usp_qlik1ba(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_qlik1ba");
	}

	public static string fenladex_cloud_usp_qlik1bb(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_qlik1bb");
	}

	public static string fenladex_cloud_usp_qlik2_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		// Example: fenladex_cloud_usp_qlik2_par1(owner, options) evaluates
		// GetTranslationOfKey(owner, options, "fenladex_cloud_usp_qlik2_par1"); no value is filled
		// into the text here, since the member takes only the two context objects.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_qlik2_par1");
	}

	public static string fenladex_cloud_usp_qlik3_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_qlik3_par1");
	}

	public static string fenladex_cloud_usp_qlik4(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_qlik4");
	}

	public static string fenladex_cloud_usp_qlik7_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_qlik7_par1");
	}

	public static string fenladex_cloud_usp_qlik8(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_qlik8");
	}

	public static string fenladex_cloud_usp_qlik8_free1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_qlik8_free1");
	}

	public static string fenladex_cloud_usp_qlik8_free2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_qlik8_free2");
	}

	/// <summary>
	/// qlik9 ends the family; the next member starts the qtl keys, which sort after qlik because t
	/// follows l.
	/// </summary>
	public static string fenladex_cloud_usp_qlik9(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_qlik9");
	}

	/// <summary>
	/// The qtl family carries the shared suffix set plus a 6 entry.
	/// </summary>
	public static string fenladex_cloud_usp_qtl1(GlobalState owner, ExecutionOptions executionOptions)
	{
		// The qtl set is fourteen keys: the thirteen of ps and qlik plus qtl6, which sits between
		// qtl4 and qtl7_par1.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_qtl1");
	}

	public static string fenladex_cloud_usp_qtl1a_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_qtl1a_par1");
	}

	public static string fenladex_cloud_usp_qtl1b_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_qtl1b_par1");
	}

	public static string fenladex_cloud_usp_qtl1ba(GlobalState owner, ExecutionOptions executionOptions)
	{
		// Like the other 1ba keys, qtl1ba is plain while the neighbouring qtl1b_par1 is suffixed;
		// editing one literal never changes the other.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_qtl1ba");
	}

	public static string fenladex_cloud_usp_qtl1bb(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_qtl1bb");
	}

	public static string fenladex_cloud_usp_qtl2_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_qtl2_par1");
	}

	public static string fenladex_cloud_usp_qtl3_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_qtl3_par1");
	}

	/// <summary>
	/// qtl4 is followed by qtl6 rather than qtl7_par1, and qtl5 has no member.
	/// </summary>
	public static string fenladex_cloud_usp_qtl4(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_qtl4");
	}

	/// <summary>
	/// qtl6 is the only key with suffix 6 in this class. Other families have no member to mirror
	/// it.
	/// </summary>
	public static string fenladex_cloud_usp_qtl6(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_qtl6");
	}

	public static string fenladex_cloud_usp_qtl7_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		// qtl7_par1 keeps the _par1 form that each family here uses for its 7 key.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_qtl7_par1");
	}

	public static string fenladex_cloud_usp_qtl8(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_qtl8");
	}

	public static string fenladex_cloud_usp_qtl8_free1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_qtl8_free1");
	}

	public static string fenladex_cloud_usp_qtl8_free2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_qtl8_free2");
	}

	/// <summary>
	/// Example: fenladex_cloud_usp_qtl9(owner, options) returns GetTranslationOfKey(owner, options,
	/// "fenladex_cloud_usp_qtl9") directly.
	/// </summary>
	public static string fenladex_cloud_usp_qtl9(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_qtl9");
	}

	/// <summary>
	/// The rt family departs from the shared set. It has rt1_par1 but no plain rt1, no 1a, 1b, 1ba
	/// or 1bb keys, a plain rt3 instead of a _par1 form, rt5, rt6 and rt10, and no rt9.
	/// </summary>
	public static string fenladex_cloud_usp_rt1_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		// Counting this one, the rt family has fourteen keys: 1_par1, 10, 2_par1, 3, the four 4
		// keys, 5, 6, 7_par1, 8, 8_free1 and 8_free2.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_rt1_par1");
	}

	/// <summary>
	/// Members are listed in sorted key order with the underscore ranked ahead of digits. That is
	/// why rt10 follows rt1_par1 and comes before rt2_par1. Insert new members by the same rule so
	/// each family stays together.
	/// </summary>
	public static string fenladex_cloud_usp_rt10(GlobalState owner, ExecutionOptions executionOptions)
	{
		// rt10 is the only key in the class whose number has two digits.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_rt10");
	}

	public static string fenladex_cloud_usp_rt2_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_rt2_par1");
	}

	/// <summary>
	/// rt3 is plain while rt2_par1 and rt7_par1 keep the suffix, so the suffix is set per key and
	/// cannot be inferred from the number.
	/// </summary>
	public static string fenladex_cloud_usp_rt3(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_rt3");
	}

	/// <summary>
	/// rt4 comes in four keys: free and non-free, each with par1 and par2. They are separate
	/// entries, so choosing the free or non-free text is up to the caller.
	/// </summary>
	public static string fenladex_cloud_usp_rt4_free_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		// Within rt4, the free pair precedes the plain pair because f sorts before p, and par1
		// precedes par2 in each pair.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_rt4_free_par1");
	}

	public static string fenladex_cloud_usp_rt4_free_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_rt4_free_par2");
	}

	public static string fenladex_cloud_usp_rt4_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_rt4_par1");
	}

	public static string fenladex_cloud_usp_rt4_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		// Example: fenladex_cloud_usp_rt4_par2(owner, options) evaluates
		// GetTranslationOfKey(owner, options, "fenladex_cloud_usp_rt4_par2"); the free form is not
		// consulted as a fallback here.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_rt4_par2");
	}

	/// <summary>
	/// rt5 and rt6 fill the gap that the ps, qlik, sum, tab and vs families leave between 4 and 7.
	/// </summary>
	public static string fenladex_cloud_usp_rt5(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_rt5");
	}

	public static string fenladex_cloud_usp_rt6(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_rt6");
	}

	public static string fenladex_cloud_usp_rt7_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_rt7_par1");
	}

	public static string fenladex_cloud_usp_rt8(GlobalState owner, ExecutionOptions executionOptions)
	{
		// rt8 is the highest single-digit rt key; with no rt9, the family's numbering resumes only
		// at rt10 near the top.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_rt8");
	}

	/// <summary>
	/// As in the other families, rt8 has its own two free keys alongside the plain key.
	/// </summary>
	public static string fenladex_cloud_usp_rt8_free1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_rt8_free1");
	}

	public static string fenladex_cloud_usp_rt8_free2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_rt8_free2");
	}

	/// <summary>
	/// sum follows rt in sort order and returns to the thirteen-key set used by ps and qlik.
	/// </summary>
	public static string fenladex_cloud_usp_sum1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_sum1");
	}

	public static string fenladex_cloud_usp_sum1a_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_sum1a_par1");
	}

	public static string fenladex_cloud_usp_sum1b_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_sum1b_par1");
	}

	public static string fenladex_cloud_usp_sum1ba(GlobalState owner, ExecutionOptions executionOptions)
	{
		// sum1ba and sum1bb carry no _par1 suffix even though sum1b_par1 does; each literal must
		// be copied exactly.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_sum1ba");
	}

	public static string fenladex_cloud_usp_sum1bb(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_sum1bb");
	}

	public static string fenladex_cloud_usp_sum2_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_sum2_par1");
	}

	public static string fenladex_cloud_usp_sum3_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_sum3_par1");
	}

	public static string fenladex_cloud_usp_sum4(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_sum4");
	}

	public static string fenladex_cloud_usp_sum7_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_sum7_par1");
	}

	public static string fenladex_cloud_usp_sum8(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_sum8");
	}

	public static string fenladex_cloud_usp_sum8_free1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_sum8_free1");
	}

	public static string fenladex_cloud_usp_sum8_free2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_sum8_free2");
	}

	public static string fenladex_cloud_usp_sum9(GlobalState owner, ExecutionOptions executionOptions)
	{
		// sum9 closes the sum family; tab follows because t sorts after s.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_sum9");
	}

	/// <summary>
	/// tab is another family with the same thirteen keys; its literals differ from the sum ones
	/// only in the family part.
	/// </summary>
	public static string fenladex_cloud_usp_tab1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_tab1");
	}

	public static string fenladex_cloud_usp_tab1a_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_tab1a_par1");
	}

	public static string fenladex_cloud_usp_tab1b_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_tab1b_par1");
	}

	public static string fenladex_cloud_usp_tab1ba(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_tab1ba");
	}

	public static string fenladex_cloud_usp_tab1bb(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_tab1bb");
	}

	public static string fenladex_cloud_usp_tab2_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_tab2_par1");
	}

	public static string fenladex_cloud_usp_tab3_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_tab3_par1");
	}

	public static string fenladex_cloud_usp_tab4(GlobalState owner, ExecutionOptions executionOptions)
	{
		// Example: fenladex_cloud_usp_tab4(owner, options) returns GetTranslationOfKey(owner,
		// options, "fenladex_cloud_usp_tab4"); the member adds no text of its own.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_tab4");
	}

	public static string fenladex_cloud_usp_tab7_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_tab7_par1");
	}

	public static string fenladex_cloud_usp_tab8(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_tab8");
	}

	public static string fenladex_cloud_usp_tab8_free1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_tab8_free1");
	}

	public static string fenladex_cloud_usp_tab8_free2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_tab8_free2");
	}

	public static string fenladex_cloud_usp_tab9(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_tab9");
	}

	/// <summary>
	/// vs has the shortest family prefix here and still sorts after tab because v follows t.
	/// </summary>
	public static string fenladex_cloud_usp_vs1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_vs1");
	}

	public static string fenladex_cloud_usp_vs1a_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_vs1a_par1");
	}

	public static string fenladex_cloud_usp_vs1b_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_vs1b_par1");
	}

	public static string fenladex_cloud_usp_vs1ba(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_vs1ba");
	}

	public static string fenladex_cloud_usp_vs1bb(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_vs1bb");
	}

	public static string fenladex_cloud_usp_vs2_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		// Like every 2 key in the class, vs2_par1 keeps the _par1 suffix.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_vs2_par1");
	}

	public static string fenladex_cloud_usp_vs3_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_vs3_par1");
	}

	public static string fenladex_cloud_usp_vs4(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_vs4");
	}

	public static string fenladex_cloud_usp_vs7_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_vs7_par1");
	}

	public static string fenladex_cloud_usp_vs8(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_vs8");
	}

	public static string fenladex_cloud_usp_vs8_free1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_vs8_free1");
	}

	public static string fenladex_cloud_usp_vs8_free2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_vs8_free2");
	}

	public static string fenladex_cloud_usp_vs9(GlobalState owner, ExecutionOptions executionOptions)
	{
		// vs9 is the last vs key before the wai family begins.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_vs9");
	}

	/// <summary>
	/// The wai family also departs from the shared set. Its 1 entry exists only as the four keys
	/// wai1_free_par1, wai1_free_par2, wai1_par1 and wai1_par2, with no plain wai1. It has a plain
	/// wai3 and wai4 but no 1a, 1b, 1ba or 1bb.
	/// </summary>
	public static string fenladex_cloud_usp_wai1_free_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		// Inside wai1 the free pair precedes the plain pair, matching the layout of rt4; with
		// these four, the wai set totals twelve keys.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_wai1_free_par1");
	}

	public static string fenladex_cloud_usp_wai1_free_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_wai1_free_par2");
	}

	public static string fenladex_cloud_usp_wai1_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_wai1_par1");
	}

	public static string fenladex_cloud_usp_wai1_par2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_wai1_par2");
	}

	/// <summary>
	/// wai2_par1 keeps the suffix used by 2 in every other family, while wai3 drops the _par1 that
	/// ps, qlik, qtl, sum, tab and vs use for 3.
	/// </summary>
	public static string fenladex_cloud_usp_wai2_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_wai2_par1");
	}

	public static string fenladex_cloud_usp_wai3(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_wai3");
	}

	public static string fenladex_cloud_usp_wai4(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_wai4");
	}

	public static string fenladex_cloud_usp_wai7_par1(GlobalState owner, ExecutionOptions executionOptions)
	{
		// wai7_par1 matches the 7_par1 form each family uses for its 7 key.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_wai7_par1");
	}

	public static string fenladex_cloud_usp_wai8(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_wai8");
	}

	/// <summary>
	/// wai8 follows the common pattern of a plain key plus free1 and free2 keys.
	/// </summary>
	public static string fenladex_cloud_usp_wai8_free1(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_wai8_free1");
	}

	public static string fenladex_cloud_usp_wai8_free2(GlobalState owner, ExecutionOptions executionOptions)
	{
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_wai8_free2");
	}

	public static string fenladex_cloud_usp_wai9(GlobalState owner, ExecutionOptions executionOptions)
	{
		// wai9 is the last usp key; unlike rt, wai keeps a 9 entry.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_usp_wai9");
	}

	/// <summary>
	/// This key alone uses the uss prefix instead of usp, and it has no family suffix. The string
	/// must keep that prefix to reach its entry, and it sorts after every usp key because s follows
	/// p.
	/// </summary>
	public static string fenladex_cloud_uss_login_count(GlobalState owner, ExecutionOptions executionOptions)
	{
		// Example: fenladex_cloud_uss_login_count(owner, options) evaluates
		// GetTranslationOfKey(owner, options, "fenladex_cloud_uss_login_count"); like every member
		// here it adds no formatting, caching or argument check of its own.
		return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_uss_login_count");
	}
}
