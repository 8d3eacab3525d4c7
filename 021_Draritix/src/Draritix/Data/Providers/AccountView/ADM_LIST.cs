/*
 * Declares a row shape for ADM_LIST with no logic, only settable public properties, each marked
 * with the ObtaRelbaseColumnName attribute. Text, date, decimal and integer members are nullable,
 * so an absent value stays null, while flag members are plain bool. The System import is needed
 * only for DateTime.
 */
using System;

namespace Draritix.Data.Providers.AccountView;

/// <summary>
/// No access modifier is given, so the class is internal and can be used only inside its own
/// assembly. A new instance has every nullable member set to null and every bool member set to
/// false until something assigns them.
/// </summary>
class ADM_LIST
{
  /// <summary>
  /// The attribute takes no arguments here, so whatever column name it needs comes from the
  /// attribute's own rules rather than from a value written on this line.
  /// </summary>
  [ObtaRelbaseColumnName]
  public string? ADM_CODE               { get; set; }
  
  [ObtaRelbaseColumnName]
  public string? ADM_DESC               { get; set; }
  
  [ObtaRelbaseColumnName]
  public string? ADM_HOLD               { get; set; }
  
  [ObtaRelbaseColumnName]
  public string? ATS_DESC               { get; set; }
  
  [ObtaRelbaseColumnName]
  public string? ADM_HOLD2              { get; set; }
  
  [ObtaRelbaseColumnName]
  public string? ADM_PREV               { get; set; }
  
  [ObtaRelbaseColumnName]
  public string? ADM_DIR                { get; set; }
  
  [ObtaRelbaseColumnName]
  public string? DBC_NAME               { get; set; }
  
  [ObtaRelbaseColumnName]
  public string? ATS_YEAR               { get; set; }
  
  [ObtaRelbaseColumnName]
  public string? ATS_LOC                { get; set; }
  
  /// <summary>
  /// DateTime? lets a missing date stay null instead of being forced to DateTime.MinValue.
  /// </summary>
  [ObtaRelbaseColumnName]
  public DateTime? CNG_DATE             { get; set; }
  
  [ObtaRelbaseColumnName]
  public string? CNG_USR                { get; set; }
  
  [ObtaRelbaseColumnName]
  public DateTime? INP_DATE             { get; set; }
  
  [ObtaRelbaseColumnName]
  public string? INP_USR                { get; set; }
  
  /// <summary>
  /// Unlike the string and date members, bool members cannot hold null, so reading one before it is
  /// set gives false.
  /// </summary>
  [ObtaRelbaseColumnName]
  public bool ADM_ARCH                  { get; set; }
  
  [ObtaRelbaseColumnName]
  public bool NET_USE                   { get; set; }
  
  [ObtaRelbaseColumnName]
  public string? ADM_COMM               { get; set; }
  
  [ObtaRelbaseColumnName]
  public bool ADM_MODEL                 { get; set; }
  
  [ObtaRelbaseColumnName]
  public bool SYNC_LOG                  { get; set; }
  
  [ObtaRelbaseColumnName]
  public string? MSG_STGY               { get; set; }
  
  [ObtaRelbaseColumnName]
  public string? MSG_DEST               { get; set; }
  
  [ObtaRelbaseColumnName]
  public bool MC_BLOCK                  { get; set; }
  
  [ObtaRelbaseColumnName]
  public string? BLCK_USER              { get; set; }
  
  [ObtaRelbaseColumnName]
  public DateTime? BLCK_DATE            { get; set; }
  
  [ObtaRelbaseColumnName]
  public bool ADM_REMOTE                { get; set; }
  
  [ObtaRelbaseColumnName]
  public string? CICO_USR               { get; set; }
  
  [ObtaRelbaseColumnName]
  public DateTime? CICO_DATE            { get; set; }
  
  [ObtaRelbaseColumnName]
  public bool ADV_ORG                   { get; set; }
  
  [ObtaRelbaseColumnName]
  public bool ORG_ADM                   { get; set; }
  
  [ObtaRelbaseColumnName]
  public bool LIC_CNG                   { get; set; }
  
  /// <summary>
  /// decimal? keeps exact decimal values and null when absent; CNL_PCT2 below has the same type.
  /// </summary>
  [ObtaRelbaseColumnName]
  public decimal? CNL_PCT               { get; set; }
  
  [ObtaRelbaseColumnName]
  public decimal? CNL_PCT2              { get; set; }
  
  [ObtaRelbaseColumnName]
  public string? ATS_CODE               { get; set; }
  
  [ObtaRelbaseColumnName]
  public string? ATS_EXTRA              { get; set; }
  
  [ObtaRelbaseColumnName]
  public bool SCHED_BLK                 { get; set; }
  
  /// <summary>
  /// CNG_NR is the only integer member, and it is nullable like the text and date members.
  /// </summary>
  [ObtaRelbaseColumnName]
  public int? CNG_NR                    { get; set; }
  
  [ObtaRelbaseColumnName]
  public string? INST_CODE              { get; set; }
  
  [ObtaRelbaseColumnName]
  public DateTime? BOOK_DATE            { get; set; }
  
  [ObtaRelbaseColumnName]
  public bool ALL_TBL                   { get; set; }
}
