/*
 * Holds one row of the accounting package's table dictionary as mutable auto-properties with no
 * behaviour of its own. The type of each property decides what an unassigned column looks like.
 * The many bool flags are non-nullable, so an unset flag reads as false and cannot be told apart
 * from a stored false. Dates and the three numeric codes are nullable, so they stay null instead
 * of taking a default value.
 */
namespace Draritix.Data.Providers.AccountView
{
    /// <summary>
    /// Metadata for one table in the accounting package's dictionary. Property names keep the
    /// column names as written, upper case with underscores, and each carries
    /// ObtaRelbaseColumnName.
    /// </summary>
    internal class DCT_FILE
    {
        /// <summary>
        /// Non-nullable, like every flag in this class: an unassigned value reads as false.
        /// </summary>
        [ObtaRelbaseColumnName]
        public bool ADD_BASE { get; set; }
        /// <summary>
        /// Nullable, so a row without a change date keeps null rather than DateTime.MinValue;
        /// INP_DATE behaves the same way.
        /// </summary>
        [ObtaRelbaseColumnName]
        public DateTime? CNG_DATE { get; set; }
        /// <summary>
        /// Held as decimal? rather than an integer type, so a stored value is kept as is and a
        /// missing one stays null; DBF_TYPE and OBJ_TYPE use the same type.
        /// </summary>
        [ObtaRelbaseColumnName]
        public decimal? CNG_NR { get; set; }
        [ObtaRelbaseColumnName]
        public string CNG_USR { get; set; }
        [ObtaRelbaseColumnName]
        public string DBF_BASE { get; set; }
        [ObtaRelbaseColumnName]
        public string DBF_CATEG { get; set; }
        [ObtaRelbaseColumnName]
        public string DBF_EXTRA { get; set; }
        /// <summary>
        /// DCT_FLD has a property of the same name, which its ToString prints as the table part of
        /// "table.field".
        /// </summary>
        [ObtaRelbaseColumnName]
        public string DBF_NAME { get; set; }
        [ObtaRelbaseColumnName]
        public string DBF_DESC { get; set; }
        [ObtaRelbaseColumnName]
        public decimal? DBF_TYPE { get; set; }
        [ObtaRelbaseColumnName]
        public bool DBF_VIRT { get; set; }
        [ObtaRelbaseColumnName]
        public string DESC_EXPN { get; set; }
        [ObtaRelbaseColumnName]
        public string FILE_EXTRA { get; set; }
        [ObtaRelbaseColumnName]
        public DateTime? INP_DATE { get; set; }
        [ObtaRelbaseColumnName]
        public string INP_USR { get; set; }
        [ObtaRelbaseColumnName]
        public bool LOG_DEL { get; set; }
        [ObtaRelbaseColumnName]
        public bool LOG_INS { get; set; }
        [ObtaRelbaseColumnName]
        public bool LOG_UPD { get; set; }
        [ObtaRelbaseColumnName]
        public bool NO_COPY { get; set; }
        [ObtaRelbaseColumnName]
        public bool NO_DELETE { get; set; }
        [ObtaRelbaseColumnName]
        public bool NO_INSERT { get; set; }
        [ObtaRelbaseColumnName]
        public bool NO_UPDATE { get; set; }
        [ObtaRelbaseColumnName]
        public bool NO_XML_UPD { get; set; }
        [ObtaRelbaseColumnName]
        public bool OBJ_ACTIVE { get; set; }
        [ObtaRelbaseColumnName]
        public string OBJ_CODE { get; set; }
        [ObtaRelbaseColumnName]
        public string OBJ_GRP { get; set; }
        [ObtaRelbaseColumnName]
        public bool OBJ_IMP { get; set; }
        [ObtaRelbaseColumnName]
        public bool OBJ_LIST { get; set; }
        [ObtaRelbaseColumnName]
        public bool OBJ_TASK { get; set; }
        [ObtaRelbaseColumnName]
        public decimal? OBJ_TYPE { get; set; }
        [ObtaRelbaseColumnName]
        public string OBJ_WHEN { get; set; }
        [ObtaRelbaseColumnName]
        public bool REC_BLK { get; set; }
        [ObtaRelbaseColumnName]
        public bool REC_CUST { get; set; }
        [ObtaRelbaseColumnName]
        public string REC_DESC { get; set; }
        [ObtaRelbaseColumnName]
        public bool SETUP_DATA { get; set; }
        [ObtaRelbaseColumnName]
        public string SORT_EXPN { get; set; }
        [ObtaRelbaseColumnName]
        public bool STD_VIEW { get; set; }
        [ObtaRelbaseColumnName]
        public bool TBL_ACTIVE { get; set; }
        [ObtaRelbaseColumnName]
        public string TBL_CHILD { get; set; }
        [ObtaRelbaseColumnName]
        public string TBL_HDR { get; set; }
        [ObtaRelbaseColumnName]
        public string TXT_ID { get; set; }
        [ObtaRelbaseColumnName]
        public string WHEN_EXPN { get; set; }
    }
}
