/*
 * Holds one row of the administration list as a plain property bag with no logic of its own. Each
 * public property carries ObtaRelbaseColumnNameAttribute and is only set and read through its
 * auto-accessors. Text, date, number and count columns are nullable, while the flag columns are
 * plain bool.
 */
using System;

#nullable enable

namespace Draritix.Data.Providers.AccountView
{
    /// <summary>
    /// Administration
    /// Table maintenance for administratie
    /// </summary>
    internal class ADM_LIST
    {
        /// <summary>
        /// The attribute is applied without arguments throughout, so any column name linked to it
        /// can only come from the property's own name; keep spelling and casing as they stand.
        /// </summary>
        [ObtaRelbaseColumnNameAttribute]
        public string? ADM_CODE { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? ADM_DESC { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? ADM_HOLD { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? ATS_DESC { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? ADM_HOLD2 { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? ADM_PREV { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? ADM_DIR { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? DBC_NAME { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? ATS_YEAR { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? ATS_LOC { get; set; }

        /// <summary>
        /// DateTime? lets a row without a value keep null instead of DateTime.MinValue; the later
        /// date columns follow the same rule.
        /// </summary>
        [ObtaRelbaseColumnNameAttribute]
        public DateTime? CNG_DATE { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? CNG_USR { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public DateTime? INP_DATE { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? INP_USR { get; set; }

        /// <summary>
        /// Plain bool, not bool?, so a new instance holds false, and a missing value in the source
        /// cannot be told apart from false here.
        /// </summary>
        [ObtaRelbaseColumnNameAttribute]
        public bool ADM_ARCH { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public bool NET_USE { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? ADM_COMM { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public bool ADM_MODEL { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public bool SYNC_LOG { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? MSG_STGY { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? MSG_DEST { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public bool MC_BLOCK { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? BLCK_USER { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public DateTime? BLCK_DATE { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public bool ADM_REMOTE { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? CICO_USR { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public DateTime? CICO_DATE { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public bool ADV_ORG { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public bool ORG_ADM { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public bool LIC_CNG { get; set; }

        /// <summary>
        /// decimal? keeps the value exactly, without the binary rounding a double would bring, and
        /// allows null; CNL_PCT2 below uses the same type.
        /// </summary>
        [ObtaRelbaseColumnNameAttribute]
        public decimal? CNL_PCT { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public decimal? CNL_PCT2 { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? ATS_CODE { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? ATS_EXTRA { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public bool SCHED_BLK { get; set; }

        /// <summary>
        /// Typed int? here, while DCT_FILE types its property of the same name as decimal?, so
        /// copying between the two needs a conversion.
        /// </summary>
        [ObtaRelbaseColumnNameAttribute]
        public int? CNG_NR { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? INST_CODE { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public DateTime? BOOK_DATE { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public bool ALL_TBL { get; set; }
    }
}
