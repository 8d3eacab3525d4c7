/*
 * Exposes translated texts as read-only string properties of the partial TranslationKeys class, so
 * callers reach each text by a compile-time name rather than by a raw number. Each getter is
 * expression-bodied and passes its own fixed integer to Accessors.EmbeddedStringReader.ReadString,
 * returning the result unchanged. Nothing is stored in this part of the class, so every read calls
 * the reader again, and any caching, lookup failure or exception comes from that reader. The
 * properties come in two styles: lowercase fenladex_ keys, and uppercase FENLADEX_ORA_ keys
 * grouped by Oracle error number and constraint name.
 */
using Draritix.Data;

namespace Draritix.Producer.Data
{
  public partial class TranslationKeys : ITranslationKeys
  {
    /// <summary>
    /// The integer is the only link between this name and its text. The getter takes no input and
    /// checks nothing, so a null, empty or exceptional result from ReadString reaches the caller as
    /// is. Across the declarations below, the integers rise in the same order as the properties,
    /// and no two properties share one.
    /// </summary>
    public string fenladex_operating_system_superuser => Accessors.EmbeddedStringReader.ReadString(242647);

    public string fenladex_operation => Accessors.EmbeddedStringReader.ReadString(242724);

    public string fenladex_optimization => Accessors.EmbeddedStringReader.ReadString(242767);

    /// <summary>
    /// Singular and plural forms, such as optimizer_hint and optimizer_hints, are separate
    /// properties with separate integers. Changing the text behind one leaves the other as it was.
    /// </summary>
    public string fenladex_optimizer_hint => Accessors.EmbeddedStringReader.ReadString(242816);

    public string fenladex_optimizer_hints => Accessors.EmbeddedStringReader.ReadString(242869);

    public string fenladex_optional => Accessors.EmbeddedStringReader.ReadString(242924);

    /// <summary>
    /// The abbreviated variant is a property of its own and is not cut from the optional text here,
    /// so its wording is set independently.
    /// </summary>
    public string fenladex_optional_abbreviated => Accessors.EmbeddedStringReader.ReadString(242965);

    public string fenladex_oracle_audit_sessionid => Accessors.EmbeddedStringReader.ReadString(243030);

    public string fenladex_oracle_audit_sessionids => Accessors.EmbeddedStringReader.ReadString(243099);

    /// <summary>
    /// Keys ending in _url, like this one and oracle_rdbms_help_url, are fetched the same way as
    /// any label. Nothing here checks that the returned text is an address, so a caller that opens
    /// it must handle whatever string comes back.
    /// </summary>
    public string fenladex_oracle_download_driver_url => Accessors.EmbeddedStringReader.ReadString(243170);

    public string fenladex_oracle_mysql => Accessors.EmbeddedStringReader.ReadString(243247);

    /// <summary>
    /// The mysql and rdbms connection name prefixes are distinct keys with separate integers, and
    /// neither is built from the other here. Code that chooses a prefix per connection type must
    /// read the matching property.
    /// </summary>
    public string fenladex_oracle_mysql_connection_name_prefix => Accessors.EmbeddedStringReader.ReadString(243296);

    public string fenladex_oracle_nls_date_format => Accessors.EmbeddedStringReader.ReadString(243391);

    public string fenladex_oracle_nls_date_formats => Accessors.EmbeddedStringReader.ReadString(243460);

    public string fenladex_oracle_nls_date_s_format => Accessors.EmbeddedStringReader.ReadString(243531);

    public string fenladex_oracle_nls_date_s_formats => Accessors.EmbeddedStringReader.ReadString(243604);

    public string fenladex_oracle_nls_date_t_format => Accessors.EmbeddedStringReader.ReadString(243679);

    public string fenladex_oracle_nls_date_t_formats => Accessors.EmbeddedStringReader.ReadString(243752);

    public string fenladex_oracle_nls_date_ts_format => Accessors.EmbeddedStringReader.ReadString(243827);

    public string fenladex_oracle_nls_language => Accessors.EmbeddedStringReader.ReadString(243902);

    public string fenladex_oracle_nls_languages => Accessors.EmbeddedStringReader.ReadString(243965);

    /// <summary>
    /// numeric_characters and numeric_chars are two separate keys with different integers. Nothing
    /// in this class ties them together, so a caller gets only the text of the one it names.
    /// </summary>
    public string fenladex_oracle_nls_numeric_characters => Accessors.EmbeddedStringReader.ReadString(244030);

    public string fenladex_oracle_nls_numeric_chars => Accessors.EmbeddedStringReader.ReadString(244113);

    public string fenladex_oracle_nls_territories => Accessors.EmbeddedStringReader.ReadString(244186);

    public string fenladex_oracle_nls_territory => Accessors.EmbeddedStringReader.ReadString(244255);

    public string fenladex_oracle_rdbms => Accessors.EmbeddedStringReader.ReadString(244320);

    public string fenladex_oracle_rdbms_connection_name_prefix => Accessors.EmbeddedStringReader.ReadString(244369);

    /// <summary>
    /// The sample text is returned as stored, with no formatting applied here, so if it holds
    /// placeholders they reach the caller unfilled.
    /// </summary>
    public string fenladex_oracle_rdbms_connection_sample => Accessors.EmbeddedStringReader.ReadString(244464);

    public string fenladex_oracle_rdbms_help_url => Accessors.EmbeddedStringReader.ReadString(244549);

    public string fenladex_oracle_sessionid => Accessors.EmbeddedStringReader.ReadString(244616);

    public string fenladex_oracle_sessionids => Accessors.EmbeddedStringReader.ReadString(244673);

    public string fenladex_oracle_session_serial => Accessors.EmbeddedStringReader.ReadString(244732);

    public string fenladex_oracle_session_serials => Accessors.EmbeddedStringReader.ReadString(244799);

    /// <summary>
    /// oracle_sid is the last lowercase key before the uppercase ORA groups. C# treats names that
    /// differ only in case as distinct members, so the uppercase style of the names below is part
    /// of each name.
    /// </summary>
    public string fenladex_oracle_sid => Accessors.EmbeddedStringReader.ReadString(244868);

    /// <summary>
    /// Names starting with FENLADEX_ORA_00001 hold messages for Oracle error ORA-00001, where a unique
    /// constraint was violated. The rest of each name follows a constraint name pattern: NK keys,
    /// UK_ORIG keys and, for a few, other UK columns. The name alone is the key, so renaming a
    /// property breaks any lookup that builds the name from a constraint.
    /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_ALE_NK => Accessors.EmbeddedStringReader.ReadString(244913);

    public string FENLADEX_ORA_00001_FENLADEX_ALE_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(244982);

    public string FENLADEX_ORA_00001_FENLADEX_APN_NK => Accessors.EmbeddedStringReader.ReadString(245061);

    public string FENLADEX_ORA_00001_FENLADEX_APN_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(245130);

    public string FENLADEX_ORA_00001_FENLADEX_ARE_NK => Accessors.EmbeddedStringReader.ReadString(245209);

    public string FENLADEX_ORA_00001_FENLADEX_ARE_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(245278);

    public string FENLADEX_ORA_00001_FENLADEX_AUR_NK => Accessors.EmbeddedStringReader.ReadString(245357);

    public string FENLADEX_ORA_00001_FENLADEX_AUR_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(245426);

    public string FENLADEX_ORA_00001_FENLADEX_CDE_NK => Accessors.EmbeddedStringReader.ReadString(245505);

    public string FENLADEX_ORA_00001_FENLADEX_CDE_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(245574);

    public string FENLADEX_ORA_00001_FENLADEX_CSG_NK => Accessors.EmbeddedStringReader.ReadString(245653);

    public string FENLADEX_ORA_00001_FENLADEX_CSG_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(245722);

    public string FENLADEX_ORA_00001_FENLADEX_CTT_NK => Accessors.EmbeddedStringReader.ReadString(245801);

    public string FENLADEX_ORA_00001_FENLADEX_CTT_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(245870);

    public string FENLADEX_ORA_00001_FENLADEX_CVE_NK => Accessors.EmbeddedStringReader.ReadString(245949);

    public string FENLADEX_ORA_00001_FENLADEX_CVE_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(246018);

    /// <summary>
    /// DAL appears only with an NK suffix in this group, as do GTK, IAN, LGG, NKN and TAN. No
    /// UK_ORIG property is declared here for those prefixes.
    /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_DAL_NK => Accessors.EmbeddedStringReader.ReadString(246097);

    public string FENLADEX_ORA_00001_FENLADEX_DMG_NK => Accessors.EmbeddedStringReader.ReadString(246166);

    public string FENLADEX_ORA_00001_FENLADEX_DMG_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(246235);

    public string FENLADEX_ORA_00001_FENLADEX_DRW_NK => Accessors.EmbeddedStringReader.ReadString(246314);

    public string FENLADEX_ORA_00001_FENLADEX_DRW_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(246383);

    public string FENLADEX_ORA_00001_FENLADEX_DST_NK => Accessors.EmbeddedStringReader.ReadString(246462);

    public string FENLADEX_ORA_00001_FENLADEX_DST_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(246531);

    public string FENLADEX_ORA_00001_FENLADEX_FTN_NK => Accessors.EmbeddedStringReader.ReadString(246610);

    public string FENLADEX_ORA_00001_FENLADEX_FTN_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(246679);

    public string FENLADEX_ORA_00001_FENLADEX_GSY_NK => Accessors.EmbeddedStringReader.ReadString(246758);

    public string FENLADEX_ORA_00001_FENLADEX_GSY_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(246827);

    public string FENLADEX_ORA_00001_FENLADEX_GTK_NK => Accessors.EmbeddedStringReader.ReadString(246906);

    public string FENLADEX_ORA_00001_FENLADEX_GTM_NK => Accessors.EmbeddedStringReader.ReadString(246975);

    public string FENLADEX_ORA_00001_FENLADEX_GTM_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(247044);

    public string FENLADEX_ORA_00001_FENLADEX_IAN_NK => Accessors.EmbeddedStringReader.ReadString(247123);

    public string FENLADEX_ORA_00001_FENLADEX_ICN_NK => Accessors.EmbeddedStringReader.ReadString(247192);

    public string FENLADEX_ORA_00001_FENLADEX_ICN_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(247261);

    /// <summary>
    /// ICN_UK_TCN names a unique key whose suffix is another prefix of this group. TCN still has
    /// its own NK and UK_ORIG entries further down, and all three are separate texts.
    /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_ICN_UK_TCN => Accessors.EmbeddedStringReader.ReadString(247340);

    public string FENLADEX_ORA_00001_FENLADEX_IDX_NK => Accessors.EmbeddedStringReader.ReadString(247417);

    public string FENLADEX_ORA_00001_FENLADEX_IDX_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(247486);

    public string FENLADEX_ORA_00001_FENLADEX_LCE_NK => Accessors.EmbeddedStringReader.ReadString(247565);

    public string FENLADEX_ORA_00001_FENLADEX_LCE_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(247634);

    public string FENLADEX_ORA_00001_FENLADEX_LGE_NK => Accessors.EmbeddedStringReader.ReadString(247713);

    public string FENLADEX_ORA_00001_FENLADEX_LGE_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(247782);

    public string FENLADEX_ORA_00001_FENLADEX_LGG_NK => Accessors.EmbeddedStringReader.ReadString(247861);

    public string FENLADEX_ORA_00001_FENLADEX_MDE_NK => Accessors.EmbeddedStringReader.ReadString(247930);

    public string FENLADEX_ORA_00001_FENLADEX_MDE_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(247999);

    public string FENLADEX_ORA_00001_FENLADEX_MLE_NK => Accessors.EmbeddedStringReader.ReadString(248078);

    public string FENLADEX_ORA_00001_FENLADEX_MLE_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(248147);

    public string FENLADEX_ORA_00001_FENLADEX_MPR_NK => Accessors.EmbeddedStringReader.ReadString(248226);

    public string FENLADEX_ORA_00001_FENLADEX_MPR_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(248295);

    /// <summary>
    /// MPR carries a third unique-key entry, UK_SORTING_ORDER, beside NK and UK_ORIG, so it has its
    /// own message for that column.
    /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_MPR_UK_SORTING_ORDER => Accessors.EmbeddedStringReader.ReadString(248374);

    public string FENLADEX_ORA_00001_FENLADEX_MVE_NK => Accessors.EmbeddedStringReader.ReadString(248471);

    public string FENLADEX_ORA_00001_FENLADEX_MVE_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(248540);

    public string FENLADEX_ORA_00001_FENLADEX_NKN_NK => Accessors.EmbeddedStringReader.ReadString(248619);

    public string FENLADEX_ORA_00001_FENLADEX_RCT_NK => Accessors.EmbeddedStringReader.ReadString(248688);

    public string FENLADEX_ORA_00001_FENLADEX_RCT_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(248757);

    public string FENLADEX_ORA_00001_FENLADEX_RFN_NK => Accessors.EmbeddedStringReader.ReadString(248836);

    public string FENLADEX_ORA_00001_FENLADEX_RFN_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(248905);

    public string FENLADEX_ORA_00001_FENLADEX_RLE_NK => Accessors.EmbeddedStringReader.ReadString(248984);

    public string FENLADEX_ORA_00001_FENLADEX_RLE_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(249053);

    public string FENLADEX_ORA_00001_FENLADEX_SPE_NK => Accessors.EmbeddedStringReader.ReadString(249132);

    public string FENLADEX_ORA_00001_FENLADEX_SPE_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(249201);

    public string FENLADEX_ORA_00001_FENLADEX_STG_NK => Accessors.EmbeddedStringReader.ReadString(249280);

    public string FENLADEX_ORA_00001_FENLADEX_STG_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(249349);

    public string FENLADEX_ORA_00001_FENLADEX_TAN_NK => Accessors.EmbeddedStringReader.ReadString(249428);

    public string FENLADEX_ORA_00001_FENLADEX_TBE_NK => Accessors.EmbeddedStringReader.ReadString(249497);

    /// <summary>
    /// Within each prefix, the suffixes are ordered alphabetically. For example, TBE_UK_NAME comes
    /// before TBE_UK_ORIG, and MPR_UK_SORTING_ORDER comes after MPR_UK_ORIG. Position carries no
    /// meaning for the reader, however; only the integer decides which text is returned.
    /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_TBE_UK_NAME => Accessors.EmbeddedStringReader.ReadString(249566);

    public string FENLADEX_ORA_00001_FENLADEX_TBE_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(249645);

    public string FENLADEX_ORA_00001_FENLADEX_TCN_NK => Accessors.EmbeddedStringReader.ReadString(249724);

    public string FENLADEX_ORA_00001_FENLADEX_TCN_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(249793);

    public string FENLADEX_ORA_00001_FENLADEX_TLN_NK => Accessors.EmbeddedStringReader.ReadString(249872);

    public string FENLADEX_ORA_00001_FENLADEX_TLN_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(249941);

    public string FENLADEX_ORA_00001_FENLADEX_URE_NK => Accessors.EmbeddedStringReader.ReadString(250020);

    public string FENLADEX_ORA_00001_FENLADEX_URE_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(250089);

    public string FENLADEX_ORA_00001_FENLADEX_USR_NK => Accessors.EmbeddedStringReader.ReadString(250168);

    /// <summary>
    /// USR and VET also carry a named unique key, LOGON_CODE and ALIAS respectively, besides
    /// UK_ORIG. A violation of either key therefore has a property of its own rather than sharing
    /// the UK_ORIG text.
    /// </summary>
    public string FENLADEX_ORA_00001_FENLADEX_USR_UK_LOGON_CODE => Accessors.EmbeddedStringReader.ReadString(250237);

    public string FENLADEX_ORA_00001_FENLADEX_USR_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(250328);

    public string FENLADEX_ORA_00001_FENLADEX_VCN_NK => Accessors.EmbeddedStringReader.ReadString(250407);

    public string FENLADEX_ORA_00001_FENLADEX_VCN_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(250476);

    public string FENLADEX_ORA_00001_FENLADEX_VET_NK => Accessors.EmbeddedStringReader.ReadString(250555);

    public string FENLADEX_ORA_00001_FENLADEX_VET_UK_ALIAS => Accessors.EmbeddedStringReader.ReadString(250624);

    public string FENLADEX_ORA_00001_FENLADEX_VET_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(250705);

    public string FENLADEX_ORA_00001_FENLADEX_VIW_NK => Accessors.EmbeddedStringReader.ReadString(250784);

    public string FENLADEX_ORA_00001_FENLADEX_VIW_UK_NAME => Accessors.EmbeddedStringReader.ReadString(250853);

    public string FENLADEX_ORA_00001_FENLADEX_VIW_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(250932);

    public string FENLADEX_ORA_00001_FENLADEX_WCE_NK => Accessors.EmbeddedStringReader.ReadString(251011);

    public string FENLADEX_ORA_00001_FENLADEX_WCE_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(251080);

    /// <summary>
    /// The TEMPLATE names use the NK and UK_ORIG suffixes seen above, plus GEN, but have no table
    /// prefix. Nothing in this class falls back from a table-specific property to a template; each
    /// one is read on its own.
    /// </summary>
    public string FENLADEX_ORA_00001_TEMPLATE_GEN => Accessors.EmbeddedStringReader.ReadString(251159);

    public string FENLADEX_ORA_00001_TEMPLATE_NK => Accessors.EmbeddedStringReader.ReadString(251228);

    public string FENLADEX_ORA_00001_TEMPLATE_UK_ORIG => Accessors.EmbeddedStringReader.ReadString(251295);

    /// <summary>
    /// This lowercase key sits between the two uppercase ORA groups and refers to ORA-01031,
    /// Oracle's insufficient-privileges error, in the situation its name gives. It is read like
    /// every other key, with no error-number handling here.
    /// </summary>
    public string fenladex_ora01031_during_setting_variable => Accessors.EmbeddedStringReader.ReadString(251372);

    /// <summary>
    /// Names starting with FENLADEX_ORA_02292 hold messages for Oracle error ORA-02292. That error
    /// fires when a parent row cannot be deleted because a child record still refers to it through
    /// the named foreign key.
    /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_ALE_APN_FK => Accessors.EmbeddedStringReader.ReadString(251461);

    /// <summary>
    /// A prefix can appear in more than one foreign-key name. ALE has separate entries for APN and
    /// LGE, so each constraint gets its own text rather than one text per table.
    /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_ALE_LGE_FK => Accessors.EmbeddedStringReader.ReadString(251538);

    public string FENLADEX_ORA_02292_FENLADEX_APN_LGE_FK => Accessors.EmbeddedStringReader.ReadString(251615);

    public string FENLADEX_ORA_02292_FENLADEX_ARE_TBE_FK => Accessors.EmbeddedStringReader.ReadString(251692);

    public string FENLADEX_ORA_02292_FENLADEX_AUR_APN_FK => Accessors.EmbeddedStringReader.ReadString(251769);

    public string FENLADEX_ORA_02292_FENLADEX_AUR_USR_FK => Accessors.EmbeddedStringReader.ReadString(251846);

    public string FENLADEX_ORA_02292_FENLADEX_CDE_APN_FK => Accessors.EmbeddedStringReader.ReadString(251923);

    public string FENLADEX_ORA_02292_FENLADEX_CSG_ALE_FK => Accessors.EmbeddedStringReader.ReadString(252000);

    public string FENLADEX_ORA_02292_FENLADEX_CSG_LGE_FK => Accessors.EmbeddedStringReader.ReadString(252077);

    /// <summary>
    /// CSG has three foreign-key entries, for ALE, LGE and USR, listed alphabetically by the second
    /// prefix. Adding a constraint in that place does not change lookups, because the integer alone
    /// selects the text.
    /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_CSG_USR_FK => Accessors.EmbeddedStringReader.ReadString(252154);

    public string FENLADEX_ORA_02292_FENLADEX_CTT_TCN_FK => Accessors.EmbeddedStringReader.ReadString(252231);

    public string FENLADEX_ORA_02292_FENLADEX_CVE_CDE_FK => Accessors.EmbeddedStringReader.ReadString(252308);

    public string FENLADEX_ORA_02292_FENLADEX_DMG_DST_FK => Accessors.EmbeddedStringReader.ReadString(252385);

    public string FENLADEX_ORA_02292_FENLADEX_DMG_VIW_FK => Accessors.EmbeddedStringReader.ReadString(252462);

    public string FENLADEX_ORA_02292_FENLADEX_DRW_DST_FK => Accessors.EmbeddedStringReader.ReadString(252539);

    public string FENLADEX_ORA_02292_FENLADEX_DST_APN_FK => Accessors.EmbeddedStringReader.ReadString(252616);

    /// <summary>
    /// GSY_APN_FK is the last property in this part of the class. The ORA-02292 names follow the
    /// same case and underscore pattern as the ORA-00001 names, but they end in _FK instead of the
    /// _NK or _UK_ suffixes.
    /// </summary>
    public string FENLADEX_ORA_02292_FENLADEX_GSY_APN_FK => Accessors.EmbeddedStringReader.ReadString(252693);
  }
}
