/*
 * Holds static sets of Firebird SQL words, grouped as reserved keywords, built-in function names,
 * the INT128 type and context variables. Each set is built by handing
 * KeywordSetFactory.ToKeywordSet a one-element array whose single verbatim string carries many
 * words separated by spaces and line breaks. The readonly fields are filled once when the class is
 * first used, and callers can only read them. Some words sit in more than one set, such as IIF,
 * which is listed both as a reserved keyword and as a built-in function.
 */
using System.Linq;
using System.Runtime.CompilerServices;
using System.Collections.Generic;

using ArgumentAccess;

namespace Discretion2
{
    /// <summary>
    /// Firebird SQL keywords.
    ///
    /// Definitions taken from https://firebirdsql.org/refdocs/langrefupd21-intfunc.html
    /// </summary>
    internal static class ReservedWords
    {
        /// <summary>
        /// Reserved keywords.
        /// </summary>
        internal static readonly HashSet<string> ReservedKeywords = KeywordSetFactory.ToKeywordSet(new string[] { @"ACTIVE AUTO AUTONOMOUS BASE64_DECODE BASE64_ENCODE BLOCK BODY COMPUTED CONTAINING
                COUNTER CSTRING DATABASE DDL DECLARE DESCENDING DETERMINISTIC DIFFERENCE ENCRYPT
                ENGINE ENTRY_POINT EXCEPTION EXIT EXTERNAL FILE FILTER FIRSTNAME GDSCODE GENERATOR
                GRANTED IDLE IIF INACTIVE INCREMENT INDEX LEAVE LOCK LOGFILE MANUAL MAPPING
                MIDDLENAME NATIVE NEXT PACKAGE PAGE PAGES PAGE_SIZE PLAN PLUGIN POST_EVENT
                PRESERVE PRIVILEGE PROTECTED PUBLICATION RDB$DB_KEY RDB$RECORD_VERSION RECREATE
                RESERVING RESTART RESTRICT RETURNING_VALUES REUSE ROLE ROW_COUNT SEGMENT SEQUENCE
                SHADOW SINGULAR SKIP SNAPSHOT SORT SQLCODE SQLSTATE STABILITY STARTING STARTS
                STATEMENT SUB_TYPE SUSPEND TARGET TRANSACTION TRUSTED VARIABLE WAIT WHILE WORK" });

        /// <summary>
        /// Built-in functions.
        /// </summary>
        internal static readonly HashSet<string> BuiltInFunctions = KeywordSetFactory.ToKeywordSet(new string[] { @"ASCII_CHAR ASCII_VAL ATAN2 BIN_AND BIN_NOT BIN_OR BIN_SHL BIN_SHR BIN_XOR
                BIT_LENGTH BLOB_APPEND CHAR_TO_UUID COT CRYPT_HASH DATEADD DATEDIFF DECODE
                DECRYPT ENCRYPT_FUNC FIRST_DAY GEN_ID GEN_UUID HASH IIF LAST_DAY LEFT LIST LPAD
                LTRIM MAKE_DBKEY MAXVALUE MINVALUE OVERLAY PI POSITION RAND RDB$ERROR
                RDB$GET_CONTEXT RDB$GET_TRANSACTION_CN RDB$ROLE_IN_USE RDB$SET_CONTEXT
                RDB$SYSTEM_PRIVILEGE REPLACE REVERSE RIGHT ROUND RPAD RSA_DECRYPT RSA_ENCRYPT
                RSA_PRIVATE RSA_PUBLIC RSA_SIGN_HASH RSA_VERIFY_HASH SIGN SQRT TRUNC
                UNICODE_CHAR UNICODE_VAL UUID_TO_CHAR" });

        /// <summary>
        /// INT128 gets a set of its own instead of joining the keyword lists, so it can be checked
        /// or combined separately from the other groups. It goes through the same factory call as
        /// the larger lists.
        /// </summary>
        internal static readonly HashSet<string> Int128Type = KeywordSetFactory.ToKeywordSet(new string[] { @"INT128" });

        /// <summary>
        /// Internal functions and keywords additions.
        /// </summary>
        internal static readonly HashSet<string> ContextVariables = KeywordSetFactory.ToKeywordSet(new string[] { @"CURRENT_CONNECTION CURRENT_TRANSACTION NOW TODAY TOMORROW YESTERDAY" });

    }
}
