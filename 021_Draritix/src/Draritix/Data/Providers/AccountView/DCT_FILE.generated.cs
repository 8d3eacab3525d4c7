/*
 * Holds one row of the table definitions list in the same property-bag form as the other row
 * classes: each public property carries ObtaRelbaseColumnNameAttribute and no member holds logic.
 * DCT_FLD also has a property named DBF_NAME and prints it in front of each field name in its
 * description.
 */
using System;

#nullable enable

namespace Draritix.Data.Providers.AccountView
{
    /// <summary>
    /// Table Editor
    /// File (table) definitions
    /// </summary>
    internal class DCT_FILE
    {
        /// <summary>
        /// Bool flags such as this one are non-nullable, so a fresh instance reads false for every
        /// flag until a reader sets it.
        /// </summary>
        [ObtaRelbaseColumnNameAttribute]
        public bool ADD_BASE { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public DateTime? CNG_DATE { get; set; }

        /// <summary>
        /// This is decimal? rather than the int? that ADM_LIST uses for its own CNG_NR, so treat
        /// the two as different types when moving values between them.
        /// </summary>
        [ObtaRelbaseColumnNameAttribute]
        public decimal? CNG_NR { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? CNG_USR { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? DBF_BASE { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? DBF_CATEG { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? DBF_EXTRA { get; set; }

        /// <summary>
        /// DBF_NAME is nullable like every string property here, so code that groups or matches
        /// rows by it has to allow for null.
        /// </summary>
        [ObtaRelbaseColumnNameAttribute]
        public string? DBF_NAME { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? DBF_DESC { get; set; }

        /// <summary>
        /// Numeric codes such as DBF_TYPE and OBJ_TYPE are held as decimal?, so comparing them with
        /// integer values needs decimal literals or a conversion.
        /// </summary>
        [ObtaRelbaseColumnNameAttribute]
        public decimal? DBF_TYPE { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public bool DBF_VIRT { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? DESC_EXPN { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? FILE_EXTRA { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public DateTime? INP_DATE { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? INP_USR { get; set; }

        /// <summary>
        /// The three LOG_ flags are separate bools; nothing in the class ties them to each other or
        /// to the NO_ flags below.
        /// </summary>
        [ObtaRelbaseColumnNameAttribute]
        public bool LOG_DEL { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public bool LOG_INS { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public bool LOG_UPD { get; set; }

        /// <summary>
        /// The five NO_ flags are likewise independent, and the class enforces no combination of
        /// them.
        /// </summary>
        [ObtaRelbaseColumnNameAttribute]
        public bool NO_COPY { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public bool NO_DELETE { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public bool NO_INSERT { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public bool NO_UPDATE { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public bool NO_XML_UPD { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public bool OBJ_ACTIVE { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? OBJ_CODE { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? OBJ_GRP { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public bool OBJ_IMP { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public bool OBJ_LIST { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public bool OBJ_TASK { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public decimal? OBJ_TYPE { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? OBJ_WHEN { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public bool REC_BLK { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public bool REC_CUST { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? REC_DESC { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public bool SETUP_DATA { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? SORT_EXPN { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public bool STD_VIEW { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public bool TBL_ACTIVE { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? TBL_CHILD { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? TBL_HDR { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? TXT_ID { get; set; }

        [ObtaRelbaseColumnNameAttribute]
        public string? WHEN_EXPN { get; set; }
    }
}
