/*
 * Holds four fixed lists of Oracle names: reserved words, built-in functions, data types and
 * pseudo-columns. Each list is built once, when the type is first initialized, by passing an array
 * of strings to KeywordSetFactory.ToKeywordSet. The result is stored in a static readonly field as
 * a HashSet, so callers can check whether a name belongs to a list.
 */
namespace App.Discretion
{
    using global::System.Collections.Generic;
    using ArgumentAccess;

    /// <summary>
    /// The four fields are independent of each other, since none reads another. So the order in
    /// which they are initialized places no constraint on how they are arranged.
    /// </summary>
    internal static class OracleKeywordLists
    {
        /// <summary>
        /// Each array element packs many names into one string, separated by spaces and by CRLF
        /// line breaks followed by indentation. The first element holds SQL and storage words. The
        /// second holds PL/SQL block words such as DECLARE, ELSIF and LOOP.
        /// </summary>
        internal static readonly HashSet<string> SqlReservedWords = 
            KeywordSetFactory.ToKeywordSet(
            new string[]
            {
                "ACCESS AUDIT AUTOMATIC BODY BULK CLUSTER COLLECT COMPRESS CONNECT_BY_ISCYCLE\r\n                CONNECT_BY_ISLEAF CONNECT_BY_ROOT DIRECTORY EXCLUSIVE FILE FLASHBACK FORALL\r\n                IDENTIFIED INCREMENT INITIAL LOCK LOGGING MATERIALIZED MAXEXTENTS MERGE MINEXTENTS\r\n                MINUS MLSLABEL MODEL NOARCHIVELOG NOAUDIT NOCACHE NOCOMPRESS NOCOPY NOCYCLE\r\n                NOLOGGING NOMAXVALUE NOMINVALUE NOORDER NOPARALLEL NOVALIDATE NOWAIT OFFLINE\r\n                ONLINE ORGANIZATION PACKAGE PCTFREE PCTINCREASE PCTUSED PIPELINED PIVOT PRAGMA\r\n                PRESERVE PRIVILEGES PUBLIC PURGE RAISE REBUILD RECORD RECYCLEBIN REFRESH RENAME\r\n                REPLACE RESOURCE RESULT_CACHE RETURNING REUSE REVERSE SAMPLE SEGMENT SHARE\r\n                SIBLINGS STORE SUCCESSFUL SYNONYM TABLESPACE UNPIVOT UNRECOVERABLE UNUSABLE\r\n                VALIDATE VARRAY VERSIONS WAIT WRAPPED",
                "AFTER BEFORE DECLARE ELSIF EXCEPTION EXCEPTION_INIT GOTO INSTEAD LOOP OTHERS\r\n                PIPE ROWTYPE SUBTYPE"
            });

        /// <summary>
        /// The elements group the names by kind: general scalar functions, REGEXP functions, TO_
        /// conversions, statistics, aggregates, JSON, XML, and finally context, SCN and vector
        /// functions. REPLACE is also listed in SqlReservedWords, so one name can belong to more
        /// than one set.
        /// </summary>
        internal static readonly HashSet<string> SqlBuiltInFunctions = 
            KeywordSetFactory.ToKeywordSet(
            new string[]
            {
                "ADD_MONTHS ASCIISTR ATAN2 BFILENAME BIN_TO_NUM BITAND CHARTOROWID CHR COMPOSE\r\n                CONCAT DECODE DECOMPOSE DUMP EMPTY_BLOB EMPTY_CLOB GREATEST HEXTORAW INITCAP INSTR\r\n                INSTRB INSTRC LAST_DAY LEAST LENGTH LENGTHB LENGTHC LNNVL LPAD LTRIM MONTHS_BETWEEN\r\n                NANVL NCHR NEW_TIME NEXT_DAY NLS_CHARSET_ID NLS_CHARSET_NAME NLS_INITCAP NLS_LOWER\r\n                NLS_UPPER NLSSORT NULLIF NUMTODSINTERVAL NUMTOYMINTERVAL NVL NVL2 ORA_HASH POWER\r\n                RAWTOHEX RAWTONHEX REMAINDER REPLACE ROUND ROWIDTOCHAR ROWIDTONCHAR RPAD RTRIM\r\n                SIGN SOUNDEX STANDARD_HASH SUBSTR SUBSTRB SUBSTRC TRANSLATE TRUNC TZ_OFFSET\r\n                UNISTR USERENV VSIZE",
                "REGEXP_COUNT REGEXP_INSTR REGEXP_LIKE REGEXP_REPLACE REGEXP_SUBSTR",
                "TO_BINARY_DOUBLE TO_BINARY_FLOAT TO_BLOB TO_CHAR TO_CLOB TO_DATE TO_DSINTERVAL\r\n                TO_LOB TO_NCHAR TO_NCLOB TO_NUMBER TO_SINGLE_BYTE TO_MULTI_BYTE TO_TIMESTAMP\r\n                TO_TIMESTAMP_TZ TO_YMINTERVAL",
                "CORR_K CORR_S GROUP_ID GROUPING_ID MEDIAN RATIO_TO_REPORT STATS_BINOMIAL_TEST\r\n                STATS_CROSSTAB STATS_KS_TEST STATS_MODE STATS_ONE_WAY_ANOVA STATS_T_TEST_INDEP\r\n                STATS_T_TEST_ONE STATS_T_TEST_PAIRED STATS_WSR_TEST STDDEV VARIANCE",
                "FIRST LAST LISTAGG NTH_VALUE SYS_CONNECT_BY_PATH",
                "JSON_MERGEPATCH JSON_SERIALIZE JSON_TRANSFORM JSON_EQUAL",
                "XMLAGG XMLCAST XMLCOLATTVAL XMLCONCAT XMLDIFF XMLELEMENT XMLEXISTS XMLFOREST\r\n                XMLISVALID XMLPARSE XMLPATCH XMLPI XMLQUERY XMLROOT XMLSEQUENCE XMLSERIALIZE\r\n                XMLTABLE XMLTRANSFORM EXISTSNODE EXTRACTVALUE UPDATEXML",
                "CARDINALITY POWERMULTISET SET SYS_CONTEXT SYS_GUID SYS_TYPEID\r\n                SCN_TO_TIMESTAMP TIMESTAMP_TO_SCN VECTOR_DISTANCE VECTOR_NORM COSINE_DISTANCE\r\n                INNER_PRODUCT L1_DISTANCE L2_DISTANCE"
            });

        /// <summary>
        /// ROWID is listed both here and in SqlPseudoColumns, so a lookup in either set matches it.
        /// </summary>
        internal static readonly HashSet<string> SqlDataTypes = 
            KeywordSetFactory.ToKeywordSet(
            new string[]
            {
                "BFILE BINARY_DOUBLE BINARY_FLOAT BINARY_INTEGER JSON LONG NATURAL NATURALN\r\n                NUMBER NVARCHAR2 PLS_INTEGER POSITIVE POSITIVEN RAW ROWID SDO_GEOMETRY\r\n                SIGNTYPE SIMPLE_DOUBLE SIMPLE_FLOAT SIMPLE_INTEGER STRING UROWID VARCHAR2 VECTOR\r\n                XMLTYPE YMINTERVAL_UNCONSTRAINED"
            });

        /// <summary>
        /// The first element holds session and clock values such as SYSDATE and SESSIONTIMEZONE.
        /// The second holds row and query values such as ROWNUM and LEVEL, plus the sequence
        /// accessors NEXTVAL and CURRVAL.
        /// </summary>
        internal static readonly HashSet<string> SqlPseudoColumns = 
            KeywordSetFactory.ToKeywordSet(
            new string[]
            {
                "DBTIMEZONE SESSIONTIMEZONE SYSDATE SYSTIMESTAMP UID",
                "COLUMN_VALUE LEVEL OBJECT_ID OBJECT_VALUE ORA_ROWSCN ROWID ROWNUM VERSIONS_ENDSCN\r\n                VERSIONS_ENDTIME VERSIONS_OPERATION VERSIONS_STARTSCN VERSIONS_STARTTIME\r\n                NEXTVAL CURRVAL"
            });
    }
}
