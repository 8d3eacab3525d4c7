/*
 * Holds fixed short string keys for known Fenladex tables. Names ending in R carry keys with an _r
 * suffix, and names ending in V carry plain three-letter keys. Each name has its own distinct key.
 */
namespace Draritix.Data;


public static class KnownTableShortKeys
{
  public const string FenladexUsersV           = "usr";
  public const string FenladexContextSettingsV = "csg";

  public const string FenladexMyLgePicklistR = "mlg_r";

  public const string FenladexLicensesV = "lce";

  public const string FenladexMyFunctionsR = "mfn_r";

  public const string FenladexCompositionTemplatesR = "mte_r";
  public const string FenladexCompositionExtensionsR = "cmn_r";
  public const string FenladexCompositionModelsR = "cml_r";
  public const string FenladexControlTemplatesR = "cte_r";
  public const string FenladexControlExtensionsR = "cen_r";
  public const string FenladexQuerytoolTemplatesR = "qte_r";
  public const string FenladexSessionTraceR = "stc_r";
}
