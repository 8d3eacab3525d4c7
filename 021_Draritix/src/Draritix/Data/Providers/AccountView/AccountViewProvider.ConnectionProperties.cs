/*
 * Adds private accessor methods and a constant figures table to the AccountView provider. Each
 * getter takes the owner state, execution options and an execution step and returns one piece of
 * provider state; each setter takes the same three plus a value. A getter and its setter share one
 * name and differ only in the trailing value parameter, so overload resolution picks by argument
 * count. The getters ignore their three context arguments. Only the DirectoryList and SearchPath
 * setters pass any of them on, to setDatabaseDirectories and setDatabaseDbcPath. The nested
 * ThroughputTables class builds one StaticThroughputTable from default figures and a tab-separated
 * text block with one line per table.
 */
using System.Collections.Concurrent;
using System.Data.Common;
using System.Text.Json;
using System.Text.Json.Serialization;

using Microsoft.Data.SqlClient;

using Draritix.Basics;
using Draritix.Data.Providers.Foxpro;

using Draritix.Data;

// Ignore Spelling: Acl

namespace Draritix.Data.Providers.AccountView;

/// <summary>
/// ADO.NET data provider for the AccountView database.
/// </summary>
public partial class AccountViewProvider : GenericConnectionDataProvider
{
  #region Properties

  /// <summary>
  /// Returns whatever DatabaseDirectory currently holds; the owner, options and step arguments are
  /// not read.
  /// </summary>
  private string DirectoryList(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
  {
    // The ! operator only silences the nullable warning and adds no run-time check, so a null
    // DatabaseDirectory reaches the caller unchanged.
    return DatabaseDirectory!;
  }

  /// <summary>
  /// The setter does not store value. It splits the text with FileUtility.SplitDirectoryList and
  /// hands the result to setDatabaseDirectories, so what the getter later returns depends on that
  /// method and not on the string passed here.
  /// </summary>
  private void DirectoryList(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, string value)
  {
    // Only owner and executionOptions are forwarded; the execution step is not passed to
    // setDatabaseDirectories, unlike the SearchPath setter below.
    setDatabaseDirectories(owner, executionOptions, FileUtility.SplitDirectoryList(value));
  }

  /// <summary>
  /// Returns DatabaseDbcPath directly, without using any of its three arguments.
  /// </summary>
  private string SearchPath(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
  {
    // No null-forgiving operator is used here, unlike the DirectoryList getter.
    return DatabaseDbcPath;
  }

  /// <summary>
  /// Passes the raw value on without splitting it, unlike DirectoryList, so any parsing of the path
  /// happens inside setDatabaseDbcPath.
  /// </summary>
  private void SearchPath(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, string value)
  {
    // All three context arguments, including the execution step, are forwarded so
    // setDatabaseDbcPath has the same context the caller had.
    setDatabaseDbcPath(owner, executionOptions, _sqlExecutionStep, value);
  }

  /// <summary>
  /// There is only a getter here; ignoreCaseOverride is not written anywhere in this file.
  /// </summary>
  private bool? IgnoreCaseOverride(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
  {
    // The result has three states, true, false or null, and null is returned unchanged.
    return ignoreCaseOverride;
  }

  /// <summary>
  /// Reads DatabaseFileNameSearchIgnoreCase as a nullable bool, so a null setting reaches the
  /// caller as null.
  /// </summary>
  private bool? IgnoreCaseSearch(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
  {
    return DatabaseFileNameSearchIgnoreCase;
  }

  /// <summary>
  /// Writes the property directly with no check, so true, false and null are all kept as given.
  /// </summary>
  private void IgnoreCaseSearch(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, bool? value)
  {
    // Assigning the property directly means any logic in its setter still runs; nothing else
    // changes in this method.
    DatabaseFileNameSearchIgnoreCase = value;
  }

  /// <summary>
  /// Returns the stored flag as it is; the context arguments are not read.
  /// </summary>
  private bool IncludeHidden(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
  {
    return logEnabled;
  }

  /// <summary>
  /// Stores the given bool as it is, with no other side effect in this method.
  /// </summary>
  private void IncludeHidden(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, bool value)
  {
    logEnabled = value;
  }

  /// <summary>
  /// Returns the stored long without reading its context arguments.
  /// </summary>
  private long CacheSizeBytes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep)
  {
    return _queryOffset;
  }

  /// <summary>
  /// The value is stored as given with no range check. For example, passing -1 leaves -1 in the
  /// field, and the getter returns -1.
  /// </summary>
  private void CacheSizeBytes(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep _sqlExecutionStep, long value)
  {
    _queryOffset = value;
  }

  #endregion Properties

  #region Constants

  /// <summary>
  /// A static nested class with one static readonly field. The field is built once during the
  /// class's static initialization, before its first use, and the same instance is then shared by
  /// every provider object.
  /// </summary>
  private static class ThroughputTables
  {
    /// <summary>
    /// The constructor receives four default figures, the last of them null, and a text block. Each
    /// line in the block starts with a table name, followed by tab-separated fields, many of them
    /// empty. For example, the ADM_LIST line has an empty first field, 360000 in the second and
    /// empty third and fourth fields. The IMP_TEMP line has 712.0 in the first field and 84 in the
    /// third. The BANK line fills both of the first two fields, with 12.0 and 75000. Every line,
    /// including the last, ends with a newline.
    /// </summary>
    internal static readonly StaticThroughputTable ThroughputTable = new(new StaticThroughputFigures(584d, 166000, 102, null),
      "AccountView..ACL_CHCK\t759.0\t\t\t\n" +
      "AccountView..ACL_CHKS\t572.0\t\t\t\n" +
      "AccountView..ACTION\t\t14300\t\t\n" +
      "AccountView..ACT_MARE\t523.0\t267\t\t\n" +
      "AccountView..ACT_SARE\t\t2210\t\t\n" +
      "AccountView..ACT_SUBS\t670.0\t255\t\t\n" +
      "AccountView..ACT_TMPL\t565.0\t\t\t\n" +
      "AccountView..ADM_LIST\t\t360000\t\t\n" +
      "AccountView..ADM_LOCK\t488.0\t355\t\t\n" +
      "AccountView..ADM_MON\t617.0\t\t\t\n" +
      "AccountView..ADM_PER\t\t1080\t\t\n" +
      "AccountView..ADM_RNG\t543.0\t\t\t\n" +
      "AccountView..AG_SPL\t510.0\t\t\t\n" +
      "AccountView..ANR_GRP\t\t2590\t\t\n" +
      "AccountView..ANR_POOL\t\t2550\t\t\n" +
      "AccountView..API_REG\t542.0\t\t\t\n" +
      "AccountView..ARTICLE\t\t3410\t\t\n" +
      "AccountView..ART_BM\t552.0\t617\t\t\n" +
      "AccountView..ART_GRP\t586.0\t615\t\t\n" +
      "AccountView..ART_HDR\t\t8730\t\t\n" +
      "AccountView..ART_LINE\t\t28900\t\t\n" +
      "AccountView..ART_MOD\t588.0\t\t\t\n" +
      "AccountView..ART_PACK\t547.0\t749\t\t\n" +
      "AccountView..ART_SELL\t526.0\t475\t\t\n" +
      "AccountView..ART_SUP\t508.0\t3660\t\t\n" +
      "AccountView..ASS_HDR\t519.0\t\t\t\n" +
      "AccountView..ASS_LINE\t532.0\t\t\t\n" +
      "AccountView..AUTH_PRO\t3.0\t\t\t\n" +
      "AccountView..AV_SMQ\t3.0\t\t\t\n" +
      "AccountView..BANK\t12.0\t75000\t\t\n" +
      "AccountView..BANK_ASS\t547.0\t\t\t\n" +
      "AccountView..BNK_CODE\t\t7760\t\t\n" +
      "AccountView..BUD_DCOD\t477.0\t389\t\t\n" +
      "AccountView..BUD_DLIN\t\t4750\t\t\n" +
      "AccountView..BUD_PER\t\t255000\t\t\n" +
      "AccountView..BUD_SCEN\t\t21900\t\t\n" +
      "AccountView..BUD_SCOD\t552.0\t297\t\t\n" +
      "AccountView..CHK_DESC\t619.0\t\t\t\n" +
      "AccountView..CLI_LOG\t496.0\t\t\t\n" +
      "AccountView..CLT_ADM\t571.0\t\t\t\n" +
      "AccountView..CLT_LIC\t631.0\t\t\t\n" +
      "AccountView..CLT_LOG\t483.0\t\t\t\n" +
      "AccountView..CLT_MSGS\t543.0\t\t\t\n" +
      "AccountView..CNV_DAIL\t582.0\t\t\t\n" +
      "AccountView..CNV_PD\t529.0\t\t\t\n" +
      "AccountView..COMB_DFS\t489.0\t203\t\t\n" +
      "AccountView..CONTACT\t286.0\t81000\t\t\n" +
      "AccountView..CON_CON\t539.0\t\t\t\n" +
      "AccountView..CON_EMP\t\t6300\t\t\n" +
      "AccountView..CON_LINK\t589.0\t621\t\t\n" +
      "AccountView..CON_PP\t\t7630\t\t\n" +
      "AccountView..COR_GRP\t587.0\t274\t\t\n" +
      "AccountView..COR_LET\t632.0\t259\t\t\n" +
      "AccountView..COR_REG\t\t945\t\t\n" +
      "AccountView..COST\t564.0\t497\t\t\n" +
      "AccountView..CUR_CODE\t633.0\t262\t\t\n" +
      "AccountView..CUR_RATE\t732.0\t\t\t\n" +
      "AccountView..CVG_METH\t679.0\t\t\t\n" +
      "AccountView..DAILY\t\t2090\t\t\n" +
      "AccountView..DCT_ASP\t714.0\t\t\t\n" +
      "AccountView..DCT_DRL\t689.0\t\t\t\n" +
      "AccountView..DCT_FILE\t\t821000\t\t\n" +
      "AccountView..DCT_FLD\t\t2140000\t\t\n" +
      "AccountView..DCT_LNG\t851.0\t\t\t\n" +
      "AccountView..DCT_SQL\t655.0\t\t\t\n" +
      "AccountView..DCT_STGY\t755.0\t\t\t\n" +
      "AccountView..DEL_ADDR\t668.0\t898\t\t\n" +
      "AccountView..DEPT\t712.0\t506\t\t\n" +
      "AccountView..DEP_HDR\t723.0\t332\t\t\n" +
      "AccountView..DEP_LINE\t\t27700\t\t\n" +
      "AccountView..DJB_HDR\t725.0\t\t\t\n" +
      "AccountView..DJB_LINE\t624.0\t\t\t\n" +
      "AccountView..DJIP_MAP\t585.0\t\t\t\n" +
      "AccountView..DJI_MAPL\t696.0\t\t\t\n" +
      "AccountView..DJ_LINE\t\t69700\t\t\n" +
      "AccountView..DJ_PAGE\t\t108000\t\t\n" +
      "AccountView..DOCK_FRM\t568.0\t\t\t\n" +
      "AccountView..DOC_HDR\t687.0\t277\t\t\n" +
      "AccountView..DST_CODE\t541.0\t269\t\t\n" +
      "AccountView..DST_LINE\t\t1350\t\t\n" +
      "AccountView..EA_AT\t601.0\t\t\t\n" +
      "AccountView..EA_ATLN\t46.0\t\t\t\n" +
      "AccountView..EA_CORR\t52.0\t\t\t\n" +
      "AccountView..EA_LEAD\t\t18300\t\t\n" +
      "AccountView..EA_TMP\t24.0\t\t\t\n" +
      "AccountView..EA_TMPLN\t43.0\t\t\t\n" +
      "AccountView..EFS_CHK\t23.0\t197\t\t\n" +
      "AccountView..EFS_HDR\t56.0\t929\t\t\n" +
      "AccountView..EFS_LINE\t\t361000\t\t\n" +
      "AccountView..EFS_RPTD\t\t2720\t\t\n" +
      "AccountView..EFS_RPTH\t74.0\t246\t\t\n" +
      "AccountView..EFS_RPTL\t\t40200\t\t\n" +
      "AccountView..EFS_STAT\t\t34800\t\t\n" +
      "AccountView..EMAIL\t75.0\t\t\t\n" +
      "AccountView..EMPLOYEE\t\t4500\t\t\n" +
      "AccountView..EMP_STAT\t568.0\t7870\t\t\n" +
      "AccountView..ERR_LOG\t51.0\t\t\t\n" +
      "AccountView..EXP_CANC\t59.0\t\t\t\n" +
      "AccountView..EXP_FORM\t650.0\t\t\t\n" +
      "AccountView..EXP_HDR\t54.0\t265\t\t\n" +
      "AccountView..EXP_HIST\t537.0\t36500\t\t\n" +
      "AccountView..EXP_LINE\t589.0\t2910\t\t\n" +
      "AccountView..EXP_SPEC\t683.0\t5110\t\t\n" +
      "AccountView..FA_GRP\t80.0\t1660\t\t\n" +
      "AccountView..FA_HDR\t68.0\t2670\t\t\n" +
      "AccountView..FA_LINE\t\t5120\t\t\n" +
      "AccountView..FS_HDR\t118.0\t466\t\t\n" +
      "AccountView..FS_LINE\t\t30600\t\t\n" +
      "AccountView..FVW_GRID\t105.0\t\t\t\n" +
      "AccountView..FVW_HDR\t94.0\t\t\t\n" +
      "AccountView..GL_LEAD\t125.0\t48400\t\t\n" +
      "AccountView..GL_STAT\t\t48500\t\t\n" +
      "AccountView..GO_DISC\t109.0\t\t\t\n" +
      "AccountView..GO_PER\t112.0\t\t\t\n" +
      "AccountView..HOST_LIC\t117.0\t\t\t\n" +
      "AccountView..HST_AH\t\t8180\t\t\n" +
      "AccountView..HST_AL\t\t27600\t\t\n" +
      "AccountView..HST_FAL\t\t22500\t\t\n" +
      "AccountView..HST_GJH\t\t24300\t\t\n" +
      "AccountView..HST_GJL\t\t539000\t\t\n" +
      "AccountView..ICL_BASE\t105.0\t\t\t\n" +
      "AccountView..ICL_HDR\t110.0\t\t\t\n" +
      "AccountView..ICL_LINE\t106.0\t\t\t\n" +
      "AccountView..IMP_TEMP\t712.0\t\t84\t\n" +
      "AccountView..INO_HDR\t113.0\t\t\t\n" +
      "AccountView..INO_HIST\t87.0\t\t\t\n" +
      "AccountView..INO_LINE\t108.0\t\t\t\n" +
      "AccountView..INP_LIST\t662.0\t\t\t\n" +
      "AccountView..IN_HDR\t111.0\t\t\t\n" +
      "AccountView..IN_LINE\t104.0\t\t\t\n" +
      "AccountView..IN_TRN\t103.0\t452\t\t\n" +
      "AccountView..ISO_CNT\t\t20600\t\t\n" +
      "AccountView..ISO_CUR\t\t15800\t\t\n" +
      "AccountView..IS_CATEG\t479.0\t760\t\t\n" +
      "AccountView..IS_CNT\t\t22000\t\t\n" +
      "AccountView..IS_COMOD\t\t1920\t\t\n" +
      "AccountView..IS_FACT\t460.0\t527\t\t\n" +
      "AccountView..IS_SHIP\t480.0\t592\t\t\n" +
      "AccountView..IS_SYS\t80.0\t993\t\t\n" +
      "AccountView..IS_TYPE\t109.0\t757\t\t\n" +
      "AccountView..IS_UNIT\t\t2300\t\t\n" +
      "AccountView..L5_HDR\t\t174000\t\t\n" +
      "AccountView..L5_LINE\t\t697000\t\t\n" +
      "AccountView..LANGUAGE\t114.0\t706\t\t\n" +
      "AccountView..LBL_DEF\t108.0\t\t\t\n" +
      "AccountView..LDG_STAT\t105.0\t\t\t\n" +
      "AccountView..LEAD\t169.0\t6950\t\t\n" +
      "AccountView..LEAD_EA\t\t5440\t\t\n" +
      "AccountView..LEDGER\t\t147000\t\t\n" +
      "AccountView..LONGDESC\t523.0\t11200\t\t\n" +
      "AccountView..LVE\t112.0\t\t\t\n" +
      "AccountView..LVE_APP\t132.0\t\t\t\n" +
      "AccountView..LVE_DAY\t491.0\t\t\t\n" +
      "AccountView..LVE_PRT\t15.0\t\t\t\n" +
      "AccountView..LVE_TYPE\t491.0\t\t\t\n" +
      "AccountView..MAIL_ACT\t12.0\t\t\t\n" +
      "AccountView..MAP_CC1\t94.0\t545\t\t\n" +
      "AccountView..MAP_CM1\t\t8570\t\t\n" +
      "AccountView..MAP_CU1\t469.0\t315\t\t\n" +
      "AccountView..MAP_DJ1\t\t2160\t\t\n" +
      "AccountView..MAP_EM1\t\t2850\t\t\n" +
      "AccountView..MAP_GL1\t\t27000\t\t\n" +
      "AccountView..MAP_PA2\t501.0\t\t\t\n" +
      "AccountView..MAP_PC1\t480.0\t212\t\t\n" +
      "AccountView..MAP_PJ1\t475.0\t1370\t\t\n" +
      "AccountView..MAP_RPY\t484.0\t937\t\t\n" +
      "AccountView..MAP_TKN\t526.0\t\t\t\n" +
      "AccountView..MAP_VA1\t\t1540\t\t\n" +
      "AccountView..MAP_WT1\t491.0\t\t\t\n" +
      "AccountView..MFG_HDR\t468.0\t\t\t\n" +
      "AccountView..MFG_LINE\t494.0\t\t\t\n" +
      "AccountView..MOD_LST\t465.0\t\t\t\n" +
      "AccountView..NFD_GRP\t483.0\t279\t\t\n" +
      "AccountView..NFD_PER\t\t1420\t\t\n" +
      "AccountView..NMB_HDR\t481.0\t\t\t\n" +
      "AccountView..NMB_LINE\t463.0\t\t\t\n" +
      "AccountView..NPS_REG\t473.0\t\t\t\n" +
      "AccountView..OPENITEM\t78.0\t76200\t\t\n" +
      "AccountView..OPP_CHN\t455.0\t747\t\t\n" +
      "AccountView..OPP_COMP\t474.0\t506\t\t\n" +
      "AccountView..OPP_CON\t\t3410\t\t\n" +
      "AccountView..OPP_EMP\t\t1840\t\t\n" +
      "AccountView..OPP_REC\t\t1640\t\t\n" +
      "AccountView..OPP_RSN\t524.0\t285\t\t\n" +
      "AccountView..OPP_SRC\t86.0\t418\t\t\n" +
      "AccountView..OPP_TYPE\t110.0\t611\t\t\n" +
      "AccountView..OW_HDR\t125.0\t\t\t\n" +
      "AccountView..OW_LINE\t96.0\t\t\t\n" +
      "AccountView..OW_LINK\t129.0\t\t\t\n" +
      "AccountView..OW_SETUP\t110.0\t\t\t\n" +
      "AccountView..PAGE_WF\t110.0\t\t\t\n" +
      "AccountView..PAY_COND\t\t1410\t\t\n" +
      "AccountView..PC_TYPE\t\t1080\t\t\n" +
      "AccountView..PEOPLE\t\t7700\t\t\n" +
      "AccountView..PJT_HDR\t128.0\t\t\t\n" +
      "AccountView..PJT_LINE\t96.0\t\t\t\n" +
      "AccountView..PJT_TRN\t119.0\t\t\t\n" +
      "AccountView..PJ_RATE\t103.0\t\t\t\n" +
      "AccountView..PJ_SETL\t118.0\t\t\t\n" +
      "AccountView..PJ_TYPE\t104.0\t\t\t\n" +
      "AccountView..PKG_DICT\t111.0\t\t\t\n" +
      "AccountView..POI_HDR\t97.0\t\t\t\n" +
      "AccountView..POI_LINE\t104.0\t\t\t\n" +
      "AccountView..POL_SOL\t108.0\t\t\t\n" +
      "AccountView..POR_HDR\t95.0\t\t\t\n" +
      "AccountView..POR_LINE\t109.0\t\t\t\n" +
      "AccountView..POS_ID\t494.0\t\t\t\n" +
      "AccountView..PO_BUFF\t98.0\t\t\t\n" +
      "AccountView..PO_EXPN\t105.0\t\t\t\n" +
      "AccountView..PO_HDR\t117.0\t542\t\t\n" +
      "AccountView..PO_LINE\t104.0\t619\t\t\n" +
      "AccountView..PROF_DST\t461.0\t\t\t\n" +
      "AccountView..PROJ_GRP\t467.0\t\t\t\n" +
      "AccountView..PROJ_KPI\t49.0\t\t\t\n" +
      "AccountView..PRO_INVM\t453.0\t\t\t\n" +
      "AccountView..PXLIST\t481.0\t361\t\t\n" +
      "AccountView..QTH_HDR\t\t602\t\t\n" +
      "AccountView..QTH_LINE\t\t9430\t\t\n" +
      "AccountView..REC_TMPL\t473.0\t\t\t\n" +
      "AccountView..REP_YEAR\t463.0\t\t\t\n" +
      "AccountView..RPL_GRP\t856.0\t210\t\t\n" +
      "AccountView..RPT_HDR\t782.0\t\t\t\n" +
      "AccountView..RPT_LINE\t667.0\t\t\t\n" +
      "AccountView..SBS_CANC\t689.0\t\t\t\n" +
      "AccountView..SBS_GRP\t714.0\t\t\t\n" +
      "AccountView..SBS_HDR\t732.0\t\t\t\n" +
      "AccountView..SBS_LINE\t746.0\t\t\t\n" +
      "AccountView..SCAN_TP\t830.0\t\t\t\n" +
      "AccountView..SCAN_USE\t928.0\t\t\t\n" +
      "AccountView..SEC_DJ1\t\t9430\t\t\n" +
      "AccountView..SEC_DJ1G\t643.0\t\t\t\n" +
      "AccountView..SEC_TMPG\t522.0\t\t\t\n" +
      "AccountView..SEC_TMPL\t484.0\t\t\t\n" +
      "AccountView..SELL_GRP\t484.0\t\t\t\n" +
      "AccountView..SHP_MTH\t480.0\t274\t\t\n" +
      "AccountView..SIC_GRP\t\t2120\t\t\n" +
      "AccountView..SIC_NR\t\t136000\t\t\n" +
      "AccountView..SIH_DEL\t482.0\t\t\t\n" +
      "AccountView..SM_LNG\t465.0\t\t\t\n" +
      "AccountView..SOC_LOG\t471.0\t\t\t\n" +
      "AccountView..SOC_METH\t486.0\t\t\t\n" +
      "AccountView..SOC_PAY\t471.0\t\t\t\n" +
      "AccountView..SOI_HDR\t114.0\t\t\t\n" +
      "AccountView..SOP_DET\t78.0\t\t\t\n" +
      "AccountView..SOP_HDR\t107.0\t\t\t\n" +
      "AccountView..SOP_LINE\t113.0\t\t\t\n" +
      "AccountView..SO_HDR\t529.0\t\t\t\n" +
      "AccountView..STMT_HDR\t123.0\t\t\t\n" +
      "AccountView..SUB_INST\t78.0\t\t\t\n" +
      "AccountView..SUB_PART\t118.0\t\t\t\n" +
      "AccountView..SYS_LOG\t93.0\t\t\t\n" +
      "AccountView..SYS_MSG\t103.0\t\t\t\n" +
      "AccountView..SYS_PRF\t102.0\t\t\t\n" +
      "AccountView..SYS_TASK\t96.0\t\t\t\n" +
      "AccountView..SYS_TREE\t107.0\t\t\t\n" +
      "AccountView..SYS_WORK\t178.0\t\t\t\n" +
      "AccountView..TAG_LINE\t119.0\t\t\t\n" +
      "AccountView..TBL_LTYP\t\t3490\t\t\n" +
      "AccountView..TB_SRC\t122.0\t205\t\t\n" +
      "AccountView..TIM_GRP\t107.0\t\t\t\n" +
      "AccountView..TIM_HISD\t104.0\t\t\t\n" +
      "AccountView..TIM_TG\t106.0\t\t\t\n" +
      "AccountView..TLB_HDR\t96.0\t\t\t\n" +
      "AccountView..TLB_LINE\t100.0\t\t\t\n" +
      "AccountView..TRANSACT\t7.0\t208000\t\t\n" +
      "AccountView..TRANSIT\t96.0\t\t\t\n" +
      "AccountView..TRN_CHK\t92.0\t\t\t\n" +
      "AccountView..TRN_HDR\t\t12200\t\t\n" +
      "AccountView..TST_BEN\t99.0\t\t\t\n" +
      "AccountView..TST_HST\t99.0\t\t\t\n" +
      "AccountView..TST_SET\t124.0\t\t\t\n" +
      "AccountView..UNT_ART\t115.0\t\t\t\n" +
      "AccountView..UNT_DESC\t698.0\t\t\t\n" +
      "AccountView..UNT_RATE\t636.0\t\t\t\n" +
      "AccountView..UPD_RULE\t639.0\t\t\t\n" +
      "AccountView..USR_LINK\t\t9610\t\t\n" +
      "AccountView..USR_LIST\t704.0\t\t\t\n" +
      "AccountView..USR_MEN\t728.0\t\t\t\n" +
      "AccountView..USR_RPT\t593.0\t\t\t\n" +
      "AccountView..USR_VAL\t\t1960\t\t\n" +
      "AccountView..VAT\t\t1160\t\t\n" +
      "AccountView..VAT_BASE\t836.0\t\t\t\n" +
      "AccountView..VAT_FORM\t\t2130\t\t\n" +
      "AccountView..VAT_HDR\t632.0\t\t\t\n" +
      "AccountView..VAT_LINE\t611.0\t\t\t\n" +
      "AccountView..VEND_CLS\t687.0\t\t\t\n" +
      "AccountView..W1S_HDR\t\t1220000\t\t\n" +
      "AccountView..W1S_LINE\t\t1560000\t\t\n" +
      "AccountView..W1S_PER\t\t965000\t\t\n" +
      "AccountView..WEB_CANC\t724.0\t\t\t\n" +
      "AccountView..WEB_EDIT\t691.0\t\t\t\n" +
      "AccountView..WEB_GRP\t624.0\t\t\t\n" +
      "AccountView..WEB_LINE\t785.0\t\t\t\n" +
      "AccountView..WEB_ORD\t605.0\t\t\t\n" +
      "AccountView..WFEX_EMP\t619.0\t\t\t\n" +
      "AccountView..WF_INV\t585.0\t\t\t\n" +
      "AccountView..WHS_LOC\t\t215\t\t\n" +
      "AccountView..WHS_QTY\t486.0\t487\t\t\n" +
      "AccountView..WIZ_TAGS\t469.0\t\t\t\n" +
      "AccountView..WL_QTY\t\t522\t\t\n" +
      "AccountView..WRK_FLW\t103.0\t\t\t\n" +
      "AccountView..WRK_ITEM\t128.0\t\t\t\n" +
      "AccountView..XBRL_DIL\t102.0\t\t\t\n" +
      "AccountView..XBRL_DIM\t122.0\t\t\t\n" +
      "AccountView..XBRL_EXT\t87.0\t\t\t\n" +
      "AccountView..XBRL_SPV\t144.0\t\t\t\n" +
      "AccountView..XBRL_VL\t115.0\t\t\t\n");
  }

  #endregion Constants
}
