/*
 * Holds one DC_EVENT_LOG row as a plain property bag. ObtaRelbaseColumnNameAttribute ties each
 * property to a lowercase column name. The columns are grouped by prefix (elg, dcr, tbe, tpn,
 * ptn), so a single record carries the event fields alongside fields from the rows it refers to.
 * ToString is the only logic: it builds a one-line summary from the start value, the category, the
 * text, three ids and the five free fields.
 */
using System;

namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Defintion of table DC_EVENT_LOG.
/// </summary>
public class DcEventLogR
{
    /// <summary>
    /// Keys and counts are decimal?, so a missing database value stays null instead of becoming
    /// zero. Id is a separate property from ElgId further down.
    /// </summary>
    [ObtaRelbaseColumnNameAttribute("id")]
    public decimal? Id { get; set; }

    [ObtaRelbaseColumnNameAttribute("elg_nk")]
    public string ElgNk { get; set; }

    [ObtaRelbaseColumnNameAttribute("dcr_name")]
    public string DcrName { get; set; }

    [ObtaRelbaseColumnNameAttribute("tbe_full_qualified_name")]
    public string TbeFullQualifiedName { get; set; }

    [ObtaRelbaseColumnNameAttribute("tbe_facts_table_name")]
    public string TbeFactsTableName { get; set; }

    [ObtaRelbaseColumnNameAttribute("tbe_history_table_name")]
    public string TbeHistoryTableName { get; set; }

    [ObtaRelbaseColumnNameAttribute("ptn_name")]
    public string PtnName { get; set; }

    [ObtaRelbaseColumnNameAttribute("elg_id")]
    public decimal? ElgId { get; set; }

    [ObtaRelbaseColumnNameAttribute("elg_txt")]
    public string ElgTxt { get; set; }

    [ObtaRelbaseColumnNameAttribute("elg_category_code")]
    public string ElgCategoryCode { get; set; }

    /// <summary>
    /// ElgDateStarted is a string, not a DateTime like the tpn and audit dates, so ToString prints
    /// it exactly as stored, with no formatting.
    /// </summary>
    [ObtaRelbaseColumnNameAttribute("elg_date_started")]
    public string ElgDateStarted { get; set; }

    /// <summary>
    /// The five free fields have no fixed meaning in this class, and ToString appends all five in
    /// order 1 to 5.
    /// </summary>
    [ObtaRelbaseColumnNameAttribute("elg_free_field_1")]
    public string ElgFreeField1 { get; set; }

    [ObtaRelbaseColumnNameAttribute("elg_free_field_2")]
    public string ElgFreeField2 { get; set; }

    [ObtaRelbaseColumnNameAttribute("elg_free_field_3")]
    public string ElgFreeField3 { get; set; }

    [ObtaRelbaseColumnNameAttribute("elg_free_field_4")]
    public string ElgFreeField4 { get; set; }

    [ObtaRelbaseColumnNameAttribute("elg_free_field_5")]
    public string ElgFreeField5 { get; set; }

    [ObtaRelbaseColumnNameAttribute("dcr_id")]
    public decimal? DcrId { get; set; }

    [ObtaRelbaseColumnNameAttribute("dcr_table_code")]
    public string DcrTableCode { get; set; }

    [ObtaRelbaseColumnNameAttribute("dcr_description")]
    public string DcrDescription { get; set; }

    [ObtaRelbaseColumnNameAttribute("tbe_id")]
    public decimal? TbeId { get; set; }

    [ObtaRelbaseColumnNameAttribute("tbe_table_code")]
    public string TbeTableCode { get; set; }

    /// <summary>
    /// Unlike the tpn date columns below, this tbe date is kept as a string.
    /// </summary>
    [ObtaRelbaseColumnNameAttribute("tbe_date_lv_last_got_created")]
    public string TbeDateLvLastGotCreated { get; set; }

    /// <summary>
    /// The flag, state and approach columns are non-nullable char, so an unset value reads as '\0'
    /// rather than null. Their allowed letters are not defined here.
    /// </summary>
    [ObtaRelbaseColumnNameAttribute("tbe_lv_overall_active_flag")]
    public char TbeLvOverallActiveFlag { get; set; }

    [ObtaRelbaseColumnNameAttribute("tbe_lv_overall_view_name")]
    public string TbeLvOverallViewName { get; set; }

    [ObtaRelbaseColumnNameAttribute("tbe_lv_ptn_active_flag")]
    public char TbeLvPtnActiveFlag { get; set; }

    [ObtaRelbaseColumnNameAttribute("tbe_lv_ptn_view_name_prefix")]
    public string TbeLvPtnViewNamePrefix { get; set; }

    [ObtaRelbaseColumnNameAttribute("tbe_lv_ptn_view_name_postfix")]
    public string TbeLvPtnViewNamePostfix { get; set; }

    [ObtaRelbaseColumnNameAttribute("tpn_id")]
    public decimal? TpnId { get; set; }

    [ObtaRelbaseColumnNameAttribute("tpn_state")]
    public char TpnState { get; set; }

    /// <summary>
    /// The tpn date properties carry a Utc suffix that the column names lack. Nothing in this class
    /// converts the values or checks their DateTimeKind.
    /// </summary>
    [ObtaRelbaseColumnNameAttribute("tpn_date_last_got_created")]
    public DateTime? TpnDateLastGotCreatedUtc { get; set; }

    [ObtaRelbaseColumnNameAttribute("tpn_date_last_got_seeding")]
    public DateTime? TpnDateLastGotSeedingUtc { get; set; }

    [ObtaRelbaseColumnNameAttribute("tpn_date_last_load_start")]
    public DateTime? TpnDateLastLoadStartUtc { get; set; }

    [ObtaRelbaseColumnNameAttribute("tpn_date_last_got_ready")]
    public DateTime? TpnDateLastGotReadyUtc { get; set; }

    [ObtaRelbaseColumnNameAttribute("tpn_date_last_got_obsoleted")]
    public DateTime? TpnDateLastGotObsoletedUtc { get; set; }

    [ObtaRelbaseColumnNameAttribute("tpn_date_last_got_dropped")]
    public DateTime? TpnDateLastGotDroppedUtc { get; set; }

    [ObtaRelbaseColumnNameAttribute("tpn_date_lv_last_got_created")]
    public DateTime? TpnDateLvLastGotCreatedUtc { get; set; }

    [ObtaRelbaseColumnNameAttribute("tpn_date_becomes_obsolete")]
    public DateTime? TpnDateBecomesObsoleteUtc { get; set; }

    [ObtaRelbaseColumnNameAttribute("tpn_date_becomes_droppable")]
    public DateTime? TpnDateBecomesDroppableUtc { get; set; }

    [ObtaRelbaseColumnNameAttribute("tpn_date_metadata_is_droppable")]
    public DateTime? TpnDateMetadataIsDroppableUtc { get; set; }

    [ObtaRelbaseColumnNameAttribute("tpn_seeding_approach_used")]
    public char TpnSeedingApproachUsed { get; set; }

    /// <summary>
    /// Row count and estimated size are decimal? like the ids, so an unknown total stays null
    /// rather than reading as zero.
    /// </summary>
    [ObtaRelbaseColumnNameAttribute("tpn_count_rows")]
    public decimal? TpnCountRows { get; set; }

    [ObtaRelbaseColumnNameAttribute("tpn_estimated_size_characters")]
    public decimal? TpnEstimatedSizeCharacters { get; set; }

    [ObtaRelbaseColumnNameAttribute("ptn_table_code")]
    public string PtnTableCode { get; set; }

    [ObtaRelbaseColumnNameAttribute("ptn_description")]
    public string PtnDescription { get; set; }

    [ObtaRelbaseColumnNameAttribute("ptn_view_code")]
    public string PtnViewCode { get; set; }

    /// <summary>
    /// The audit columns come in two matching sets, created and modified, each with a nullable date
    /// and three strings.
    /// </summary>
    [ObtaRelbaseColumnNameAttribute("elg_date_created")]
    public DateTime? ElgDateCreatedUtc { get; set; }

    [ObtaRelbaseColumnNameAttribute("elg_created_by")]
    public string ElgCreatedBy { get; set; }

    [ObtaRelbaseColumnNameAttribute("elg_created_at")]
    public string ElgCreatedAt { get; set; }

    [ObtaRelbaseColumnNameAttribute("elg_session_created")]
    public string ElgSessionCreated { get; set; }

    [ObtaRelbaseColumnNameAttribute("elg_date_modified")]
    public DateTime? ElgDateModifiedUtc { get; set; }

    [ObtaRelbaseColumnNameAttribute("elg_modified_by")]
    public string ElgModifiedBy { get; set; }

    [ObtaRelbaseColumnNameAttribute("elg_modified_at")]
    public string ElgModifiedAt { get; set; }

    [ObtaRelbaseColumnNameAttribute("elg_session_modified")]
    public string ElgSessionModified { get; set; }

    [ObtaRelbaseColumnNameAttribute("elg_orig_system_group")]
    public string ElgOrigSystemGroup { get; set; }

    [ObtaRelbaseColumnNameAttribute("elg_orig_system_reference")]
    public string ElgOrigSystemReference { get; set; }

    [global::System.Reflection.Obfuscation(Exclude = true, Feature = "Renaming")]
    public override string ToString()
    {
      // Null values become empty text in the interpolated string, so every hyphen stays even when
      // ids are missing. For example, with ElgDateStarted "S", ElgCategoryCode "E", ElgTxt
      // "failed", DcrId 3, TbeId 7 and everything else null, the result is "S category E: failed
      // (3-7------)".
      return $"{ElgDateStarted} category {ElgCategoryCode}: {ElgTxt} ({DcrId}-{TbeId}-{TpnId}-{ElgFreeField1}-{ElgFreeField2}-{ElgFreeField3}-{ElgFreeField4}-{ElgFreeField5})";
    }
  }
