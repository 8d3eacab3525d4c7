/*
 * Exposes one public static accessor per translation key for the keys in this part of
 * DefaultCloudTranslations, a class derived from DefaultTranslations. Every accessor forwards the
 * caller's GlobalState and ExecutionOptions untouched to GetTranslationOfKey, together with a
 * string literal that spells the method's own name, and returns whatever that call returns. The
 * methods hold no state and never call one another, so they can be called in any order and any
 * number of times. The only thing they share is the GetTranslationOfKey helper. Callers get a
 * compile-time name for each key, so a misspelled accessor name fails to build, while a misspelled
 * literal here only changes which key is looked up.
 */
using Draritix.Data;

namespace Draritix.Cloud.Shared {
  /// <summary>
  /// Translations for Draritix Cloud which are standard.
  /// </summary>
  public partial class DefaultCloudTranslations: DefaultTranslations {

    /// <summary>
    /// Returns the text stored under fenladex_cloud_csp_20. The method adds no logic of its own, so
    /// whatever GetTranslationOfKey yields for a missing or empty entry reaches the caller
    /// unchanged.
    /// </summary>
    public static string fenladex_cloud_csp_20(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        // Neither owner nor executionOptions is checked for null here. Both go to the helper
        // exactly as received, so any null handling is decided there and not in this accessor.
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_20");
    }

    /// <summary>
    /// Methods are ordered by plain character comparison of their names, not by numeric value. That
    /// is why fenladex_cloud_csp_3_par2 sits after fenladex_cloud_csp_29_par2, and
    /// fenladex_cloud_csp_5a_par2 after fenladex_cloud_csp_58_par1. Put new accessors where that ordering
    /// places them so a key can be found by scanning.
    /// </summary>
    public static string fenladex_cloud_csp_21(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        // The literal must stay identical to the method name, character for character. If only one
        // of them is edited, callers still compile but quietly read a different key.
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_21");
    }

    /// <summary>
    /// Same shape as every accessor here: one call, no branching and nothing cached in this class.
    /// Two calls in a row each go through GetTranslationOfKey again.
    /// </summary>
    public static string fenladex_cloud_csp_22(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_22");
    }

    /// <summary>
    /// The suffix is part of the key itself. fenladex_cloud_csp_23_par1 and a bare fenladex_cloud_csp_23
    /// would be two distinct lookups, so keep the suffix exactly as it is stored.
    /// </summary>
    public static string fenladex_cloud_csp_23_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_23_par1");
    }

    /// <summary>
    /// Keys 24_par1 through 27_par1 form a run with the same suffix, yet each names its own entry.
    /// Copying a neighbour to add a new accessor means changing both the method name and the
    /// literal.
    /// </summary>
    public static string fenladex_cloud_csp_24_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_24_par1");
    }

    public static string fenladex_cloud_csp_25_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_25_par1");
    }

    public static string fenladex_cloud_csp_26_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_26_par1");
    }

    public static string fenladex_cloud_csp_27_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_27_par1");
    }

    /// <summary>
    /// From 28 the suffix switches to _par2. Copy the suffix for a new accessor from the stored
    /// key, not from the nearest method, because neighbouring numbers do not follow one pattern.
    /// </summary>
    public static string fenladex_cloud_csp_28_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_28_par2");
    }

    public static string fenladex_cloud_csp_29_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_29_par2");
    }

    /// <summary>
    /// In this listing csp_3_par2 follows csp_29_par2 and precedes csp_30_par2. Against "29" it
    /// first differs at '3' versus '2'. Against "30" it first differs at '_' versus '0', and the
    /// underscore is placed first.
    /// </summary>
    public static string fenladex_cloud_csp_3_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_3_par2");
    }

    public static string fenladex_cloud_csp_30_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_30_par2");
    }

    /// <summary>
    /// csp_31 through csp_39 carry no suffix, so the literal is the bare stem. If a suffixed
    /// variant is needed, add it as its own accessor whose name equals its literal.
    /// </summary>
    public static string fenladex_cloud_csp_31(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_31");
    }

    public static string fenladex_cloud_csp_32(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_32");
    }

    public static string fenladex_cloud_csp_33(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_33");
    }

    public static string fenladex_cloud_csp_34(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_34");
    }

    public static string fenladex_cloud_csp_35(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_35");
    }

    public static string fenladex_cloud_csp_36(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_36");
    }

    public static string fenladex_cloud_csp_37(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_37");
    }

    public static string fenladex_cloud_csp_38(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_38");
    }

    public static string fenladex_cloud_csp_39(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_39");
    }

    /// <summary>
    /// csp_4_par1 sits after csp_39 and before csp_40 by the same comparison. '4' comes after '3',
    /// and after "csp_4" the underscore is placed ahead of the digit 0 in csp_40.
    /// </summary>
    public static string fenladex_cloud_csp_4_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_4_par1");
    }

    public static string fenladex_cloud_csp_40(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_40");
    }

    public static string fenladex_cloud_csp_41(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_41");
    }

    /// <summary>
    /// The suffix is _par1 for 42 to 45 and _par2 for 46 to 48. Check the exact stored key before
    /// writing a new literal in this range.
    /// </summary>
    public static string fenladex_cloud_csp_42_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_42_par1");
    }

    public static string fenladex_cloud_csp_43_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_43_par1");
    }

    public static string fenladex_cloud_csp_44_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_44_par1");
    }

    public static string fenladex_cloud_csp_45_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_45_par1");
    }

    public static string fenladex_cloud_csp_46_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_46_par2");
    }

    public static string fenladex_cloud_csp_47_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_47_par2");
    }

    public static string fenladex_cloud_csp_48_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_48_par2");
    }

    public static string fenladex_cloud_csp_49_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_49_par1");
    }

    /// <summary>
    /// csp_5_par2 falls between csp_49_par1 and csp_50_par1, matching the csp_4_par1 case: '5'
    /// comes after '4', and the underscore comes before '0'.
    /// </summary>
    public static string fenladex_cloud_csp_5_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_5_par2");
    }

    public static string fenladex_cloud_csp_50_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_50_par1");
    }

    public static string fenladex_cloud_csp_51_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_51_par1");
    }

    public static string fenladex_cloud_csp_52_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_52_par1");
    }

    public static string fenladex_cloud_csp_53_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_53_par1");
    }

    public static string fenladex_cloud_csp_54_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_54_par1");
    }

    public static string fenladex_cloud_csp_55_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_55_par1");
    }

    public static string fenladex_cloud_csp_56_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_56_par2");
    }

    public static string fenladex_cloud_csp_57_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_57_par2");
    }

    /// <summary>
    /// csp_58_par1 is the highest numbered entry in this run. The letter-suffixed 5a to 5e keys
    /// follow it because in this listing a letter is placed after every digit.
    /// </summary>
    public static string fenladex_cloud_csp_58_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_58_par1");
    }

    /// <summary>
    /// These letter-suffixed keys from 5a through 5e are independent of fenladex_cloud_csp_5_par2.
    /// Nothing here derives one from another, and each one is a lookup of its own.
    /// </summary>
    public static string fenladex_cloud_csp_5a_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_5a_par2");
    }

    public static string fenladex_cloud_csp_5b_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_5b_par2");
    }

    public static string fenladex_cloud_csp_5c_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_5c_par2");
    }

    public static string fenladex_cloud_csp_5d_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_5d_par2");
    }

    /// <summary>
    /// 5e closes the lettered run. The next key, csp_6, starts a new stem and comes after every
    /// 5-stem key, since '6' follows '5'.
    /// </summary>
    public static string fenladex_cloud_csp_5e_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_5e_par2");
    }

    /// <summary>
    /// Two keys can share a stem, such as fenladex_cloud_csp_6 and fenladex_cloud_csp_6_par1, and still
    /// be fetched separately. Neither one falls back to the other within this class.
    /// </summary>
    public static string fenladex_cloud_csp_6(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_6");
    }

    /// <summary>
    /// The bare csp_6 is listed before csp_6_par1 because a name that is a prefix of another is
    /// placed first.
    /// </summary>
    public static string fenladex_cloud_csp_6_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_6_par1");
    }

    public static string fenladex_cloud_csp_7_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_7_par1");
    }

    public static string fenladex_cloud_csp_8_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_8_par1");
    }

    /// <summary>
    /// csp_9_par1 opens the group of 9-stem keys. Its underscore form comes before 9npd, 9npnd, 9pd
    /// and 9pnd, since the underscore is placed ahead of letters.
    /// </summary>
    public static string fenladex_cloud_csp_9_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_9_par1");
    }

    /// <summary>
    /// 9npd_par2 precedes 9npnd because after "9np" the letter 'd' comes before 'n'.
    /// </summary>
    public static string fenladex_cloud_csp_9npd_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_9npd_par2");
    }

    /// <summary>
    /// csp_9npnd has both a bare accessor and a _par1 accessor just below it. As with csp_6, these
    /// are two lookups, and the bare one is listed first.
    /// </summary>
    public static string fenladex_cloud_csp_9npnd(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_9npnd");
    }

    public static string fenladex_cloud_csp_9npnd_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_9npnd_par1");
    }

    public static string fenladex_cloud_csp_9pd_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_9pd_par2");
    }

    public static string fenladex_cloud_csp_9pnd_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csp_9pnd_par1");
    }

    /// <summary>
    /// From here the prefix changes to cspadf. These entries follow all csp_ keys because after
    /// "csp" the underscore is placed before 'a'.
    /// </summary>
    public static string fenladex_cloud_cspadf_11_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cspadf_11_par2");
    }

    public static string fenladex_cloud_cspadf_27_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cspadf_27_par1");
    }

    /// <summary>
    /// cspadf_30 and its 30a, 30b and 30c siblings are four separate entries. The accessor for 30
    /// does not combine them or choose among the lettered ones.
    /// </summary>
    public static string fenladex_cloud_cspadf_30(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cspadf_30");
    }

    public static string fenladex_cloud_cspadf_30a(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cspadf_30a");
    }

    public static string fenladex_cloud_cspadf_30b(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cspadf_30b");
    }

    public static string fenladex_cloud_cspadf_30c(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cspadf_30c");
    }

    /// <summary>
    /// csptab_27 follows the cspadf entries because 't' comes after 'a'. It is the only accessor
    /// with that prefix in this part of the class.
    /// </summary>
    public static string fenladex_cloud_csptab_27(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_csptab_27");
    }

    /// <summary>
    /// cst_13_par1 comes after every csp-prefixed key because the third letter of that segment is
    /// 't', which follows 'p'.
    /// </summary>
    public static string fenladex_cloud_cst_13_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_cst_13_par1");
    }

    /// <summary>
    /// currency_code follows cst_13_par1 because 'u' comes after 's'. It returns the stored text
    /// for this key and does no formatting or checking of any code value.
    /// </summary>
    public static string fenladex_cloud_currency_code(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_currency_code");
    }

    /// <summary>
    /// The name contains html, but this accessor does not encode, escape or parse the result. The
    /// text comes back exactly as GetTranslationOfKey returns it, so any markup handling belongs to
    /// the caller.
    /// </summary>
    public static string fenladex_cloud_current_month_balance_html_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_current_month_balance_html_par2");
    }

    /// <summary>
    /// Among the custom_a1 keys, data_platform_par1 is listed before data_tool_and_platform_par2,
    /// which comes before data_tool_par1. "tool_and" and "tool_par" first differ at 'a' versus 'p'.
    /// </summary>
    public static string fenladex_cloud_custom_a1_data_platform_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_custom_a1_data_platform_par1");
    }

    public static string fenladex_cloud_custom_a1_data_tool_and_platform_par2(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_custom_a1_data_tool_and_platform_par2");
    }

    public static string fenladex_cloud_custom_a1_data_tool_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_custom_a1_data_tool_par1");
    }

    /// <summary>
    /// exchange_data and exchange_with_platform_par1 are separate keys. Nothing here joins the data
    /// text with the platform text, so a caller needing both makes two calls.
    /// </summary>
    public static string fenladex_cloud_custom_a1_exchange_data(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_custom_a1_exchange_data");
    }

    public static string fenladex_cloud_custom_a1_exchange_with_platform_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_custom_a1_exchange_with_platform_par1");
    }

    /// <summary>
    /// replicate_data and replicate_platform_par1 are another such pair. Only the second carries a
    /// suffix, and each literal must keep its own form.
    /// </summary>
    public static string fenladex_cloud_custom_a1_replicate_data(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_custom_a1_replicate_data");
    }

    public static string fenladex_cloud_custom_a1_replicate_platform_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_custom_a1_replicate_platform_par1");
    }

    /// <summary>
    /// customer_code follows all custom_a1 keys because after "custom" the underscore is placed
    /// before 'e'.
    /// </summary>
    public static string fenladex_cloud_customer_code(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_customer_code");
    }

    public static string fenladex_cloud_customer_number(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_customer_number");
    }

    public static string fenladex_cloud_customer_reference(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_customer_reference");
    }

    /// <summary>
    /// The key ends in message_key, but the accessor returns only the text stored under that key.
    /// It does not resolve a second key from that text.
    /// </summary>
    public static string fenladex_cloud_customer_service_message_key(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_customer_service_message_key");
    }

    /// <summary>
    /// daily_rate_limit_reset and its _tip counterpart, just below, are fetched independently.
    /// Showing both means two calls, each passing the same owner and options.
    /// </summary>
    public static string fenladex_cloud_daily_rate_limit_reset(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_daily_rate_limit_reset");
    }

    public static string fenladex_cloud_daily_rate_limit_reset_tip(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_daily_rate_limit_reset_tip");
    }

    /// <summary>
    /// daily_rows_dot_par1 precedes daily100k_rows_dot because after "daily" the underscore is
    /// placed before the digit 1. This is the same rule seen with csp_4_par1 and csp_40.
    /// </summary>
    public static string fenladex_cloud_daily_rows_dot_par1(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_daily_rows_dot_par1");
    }

    /// <summary>
    /// daily100k_rows_dot has no suffix. The digits and letters of 100k are part of the key string
    /// and must be copied exactly.
    /// </summary>
    public static string fenladex_cloud_daily100k_rows_dot(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_daily100k_rows_dot");
    }

    /// <summary>
    /// The dashboard keys share the fenladex_cloud_dashboard_ prefix and mostly end in _description.
    /// Each method still returns exactly one text, and none of them combine several keys.
    /// </summary>
    public static string fenladex_cloud_dashboard(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        // The bare dashboard key is listed ahead of all dashboard_ keys because it is a prefix of
        // them. It returns its own text only.
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dashboard");
    }

    public static string fenladex_cloud_dashboard_agreements_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dashboard_agreements_description");
    }

    public static string fenladex_cloud_dashboard_applications_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dashboard_applications_description");
    }

    public static string fenladex_cloud_dashboard_audit_events_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dashboard_audit_events_description");
    }

    /// <summary>
    /// blocked_agreements is a separate key from agreements_description. It is listed after
    /// audit_events because 'b' follows 'a', not next to its agreements namesake.
    /// </summary>
    public static string fenladex_cloud_dashboard_blocked_agreements_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dashboard_blocked_agreements_description");
    }

    public static string fenladex_cloud_dashboard_bridge_configuration_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dashboard_bridge_configuration_description");
    }

    public static string fenladex_cloud_dashboard_components_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dashboard_components_description");
    }

    public static string fenladex_cloud_dashboard_concept_invoice_line_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dashboard_concept_invoice_line_description");
    }

    public static string fenladex_cloud_dashboard_data_containers_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dashboard_data_containers_description");
    }

    /// <summary>
    /// data_containers, need_repair and running_out precede databases because after "data" the
    /// underscore is placed before 'b'.
    /// </summary>
    public static string fenladex_cloud_dashboard_data_containers_need_repair_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dashboard_data_containers_need_repair_description");
    }

    public static string fenladex_cloud_dashboard_data_containers_running_out_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dashboard_data_containers_running_out_description");
    }

    public static string fenladex_cloud_dashboard_databases_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dashboard_databases_description");
    }

    public static string fenladex_cloud_dashboard_delegations_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dashboard_delegations_description");
    }

    public static string fenladex_cloud_dashboard_discounts_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dashboard_discounts_description");
    }

    /// <summary>
    /// incoming_message_statistics precedes incoming_messages because "message_" and "messages"
    /// differ at an underscore versus 's'.
    /// </summary>
    public static string fenladex_cloud_dashboard_incoming_message_statistics_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dashboard_incoming_message_statistics_description");
    }

    public static string fenladex_cloud_dashboard_incoming_messages_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dashboard_incoming_messages_description");
    }

    public static string fenladex_cloud_dashboard_invoices_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dashboard_invoices_description");
    }

    /// <summary>
    /// invoices_status_description is separate from invoices_description. Neither accessor appends
    /// a status to the other's text.
    /// </summary>
    public static string fenladex_cloud_dashboard_invoices_status_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dashboard_invoices_status_description");
    }

    /// <summary>
    /// known_data_container_partitions precedes known_data_containers for the same underscore-first
    /// reason: "container_" and "containers" differ at '_' versus 's'.
    /// </summary>
    public static string fenladex_cloud_dashboard_known_data_container_partitions_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dashboard_known_data_container_partitions_description");
    }

    public static string fenladex_cloud_dashboard_known_data_containers_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dashboard_known_data_containers_description");
    }

    /// <summary>
    /// license_key_activation_attempts, license_key_activations and license_keys are three distinct
    /// keys. The attempts entry is listed first because "activation_" differs from "activations" at
    /// the underscore.
    /// </summary>
    public static string fenladex_cloud_dashboard_license_key_activation_attempts_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dashboard_license_key_activation_attempts_description");
    }

    public static string fenladex_cloud_dashboard_license_key_activations_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dashboard_license_key_activations_description");
    }

    /// <summary>
    /// This is the last accessor in this part of the class. A new key that sorts after license_keys
    /// goes below it, just before the closing brace of the class.
    /// </summary>
    public static string fenladex_cloud_dashboard_license_keys_description(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions) {
        return GetTranslationOfKey(owner, executionOptions, "fenladex_cloud_dashboard_license_keys_description");
    }
  }

}
