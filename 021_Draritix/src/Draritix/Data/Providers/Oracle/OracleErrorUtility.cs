/*
 * Reads exceptions from the Oracle driver through dynamic member access, so no driver type is
 * referenced at compile time. GetArrayBindRowFailures recognizes an Oracle exception by its
 * runtime type name and turns each per-row error of a summary ORA-24381 failure into a
 * ValidationException that carries an absolute row number. GetMessageCode formats the driver's
 * error collection into one text block and derives a message code from the error number, or from
 * the message text when there is no number. AddDynamicOracleExceptionProperties copies driver
 * properties, that code and that text into the exception's Data. The remaining predicates classify
 * failures by fixed ORA numbers or message prefixes, and two of them recurse through
 * InnerException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using Draritix.Basics;

namespace Draritix.Data.Providers.Oracle;

/// <summary>
/// Analysis of exceptions raised by the Oracle driver, accessed without a compile-time reference.
/// </summary>
public static partial class OracleErrorUtility
{
    /// <summary>
    /// Per-row failures reported in the <c>OracleException.Errors</c> of an array-bind DML statement (ORA-24381).
    /// </summary>
    public static List<Exception> GetArrayBindRowFailures(
        GlobalState         owner,
        ExecutionOptions    executionOptions,
        Exception           ex,
        int                 pageStartRow,
        string              fullQualifiedTableName)
    {
        const int oraNumberArrayBindSuppressed = 24381;

        // Matching on the type name keeps the driver assembly out of the references; any other
        // exception yields null, meaning "not an array-bind failure".
        if (ex.GetType().Name != "OracleException")
        {
            return null;
        }

        dynamic dynEx = ex;

        // Only the summary error 24381 carries per-row entries, so every other Oracle error number
        // also yields null.
        if ((int)dynEx.Number != oraNumberArrayBindSuppressed)
        {
            return null;
        }

        List<Exception> results = new List<Exception>();

        foreach (dynamic oracleError in (System.Collections.IEnumerable)dynEx.Errors)
        {
            int errorNumber = (int)oracleError.Number;
            int batchIndex  = (int)oracleError.ArrayBindIndex;

            // The collection can repeat the summary 24381 entry, and entries with a negative
            // ArrayBindIndex are not tied to a row; both kinds are skipped.
            if (errorNumber == oraNumberArrayBindSuppressed       ||
                batchIndex < 0)
            {
                continue;
            }

            string oraText = ((string)oracleError.Message)?.TrimEndAllWhitespaces() ?? string.Empty;

            // The row shown to the user is absolute and 1-based: with pageStartRow 200 and
            // batchIndex 3 the message says row 204, while the Data entry below stores the 0-based
            // 203.
            ValidationException ve = new ValidationException(
                owner,
                executionOptions,
                "itgenora875",
                StringifyFormat.FormatSafe(
                    ((ITranslator)Helpers.Translations).GetTranslationOfKey(
                                                    owner,
                                                    executionOptions,
                                                    "fenladex_ora_ora875_user_message_par3"),
                    pageStartRow + batchIndex + 1,
                    fullQualifiedTableName,
                    oraText));

            ve.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-dml-batch-row-index", pageStartRow + batchIndex, false);
            ve.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-insert-bulk-error-number", errorNumber, false);

            results.Add(ve);
        }

        // An empty result becomes null, so callers only test for null, as in the non-Oracle case.
        return results.Count == 0
                   ? null
                   : results;
    }

    public static (string Code, string Message, string MoreInfo) GetMessageCode(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        Exception        ex)
    {
        dynamic dynEx = ex;

        // This is true only when ex itself is null, so the Message returned is null too.
        if (dynEx == null)
        {
            return ("itgenora808", ex?.Message, null);
        }

        StringBuilder     sb         = new StringBuilder(256);
        int               idxError   = 0;
        bool              isFirst    = true;

        foreach (dynamic oracleError in (System.Collections.IEnumerable) dynEx.Errors)
        {
            // The first driver error is left out of the text, but the counter still advances. With
            // three errors the text holds lines "#1 …" and "#2 …" for the second and third
            // entries, such as "#1 1400 text in PROC, row 5".
            if (isFirst)
            {
                isFirst = false;
                idxError++;
                continue;
            }

            sb
                .Append("#")
                .Append(idxError)
                .Append(" ")
                .Append(oracleError.Number);
            string textError = oracleError.Message;
            if (textError != null)
            {
                sb
                    .Append(" ")
                    .Append(textError.TrimEndAllWhitespaces());
            }

            string procedure     = oracleError.Procedure;
            int    dmlBatchIndex = oracleError.ArrayBindIndex;

            if (!string.IsNullOrEmpty(procedure))
            {
                sb.AppendFormat(" in {0}", procedure);
            }

            // Both 0 and -1 suppress the row suffix, so an error at batch index 0 shows no row.
            // "N0" groups digits by the current culture, for example 12345 becomes "12,345" in
            // en-US.
            if (dmlBatchIndex != 0 && dmlBatchIndex != -1)
            {
                sb.AppendFormat(", row {0:N0}", dmlBatchIndex);
            }

            sb.AppendLine();
            idxError++;
        }

        // The formatted list is attached to the exception whichever code is chosen below, and it
        // is also returned as MoreInfo.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-errors", sb.ToString(), false);

        // A driver number gives a code built from it, for example Number 942 gives "bubsorac942".
        // Without one, the message decides between the partially-installed code and the generic
        // one.
        if (dynEx.Number != null)
        {
            string message = ex.Message;

            return ($"bubsorac{dynEx.Number}", message, sb.ToString());
        }
        else
        {
            string message = ex.Message;

            return (MessageIndicatesPartiallyInstalledDatabase(message) ? "itgenora807" : "itgenora806", message, sb.ToString());
        }
    }

    // ── connection-loss ORA numbers ─────────────────────────────────────────
    private static readonly HashSet<int> ConnectionLossErrNumbers =
    [
        600,    // Internal Oracle error (generic)
        1000,   // maximum open cursors exceeded
        1031, 1034, 1555, 
        3111, 3112, 3113, 3114, 3115, 3116, 3117, 3118, 3119,
        3135, 3136, 3137,
        4031, 4061, 4065, 4068,
        7445,
        12170, 12537, 12570, 12571,
    ];

    // Pre-converted to string[] for fast Contains(string) use against error messages.
    private static readonly string[] ConnectionLossMessages = [.. ConnectionLossErrNumbers.Select(n => $"ORA-{n:D5}")];

    /// <summary>
    /// A lookup of the exact number only; it does not look at message text.
    /// </summary>
    public static bool IsConnectionLossErrorNumber(int oracleErrorNumber) =>
        ConnectionLossErrNumbers.Contains(oracleErrorNumber);

    /// <summary>
    /// Each number is padded to five digits, for example 600 becomes "ORA-00600". A match anywhere
    /// in the message, ordinal and case-sensitive, returns true at the first hit.
    /// </summary>
    public static bool MessageIndicatesConnectionLoss(string message)
    {
        if (string.IsNullOrEmpty(message))
        {
            return false;
        }

        foreach (string s in ConnectionLossMessages)
        {
            if (message.Contains(s))
            {
                return true;
            }
        }

        return false;
    }

    public static bool ExceptionIndicatesLostApplicationLogOn(Exception ex)
    {
        // Because && binds tighter than ||, ORA-06550 counts only together with PLS-00201, while
        // ORA-00904 and ORA-00942 count on their own. Every check requires the prefix at the very
        // start of the message.
        if (ex.Message.StartsWith("ORA-00904") ||
            ex.Message.StartsWith("ORA-00942") ||
            ex.Message.StartsWith("ORA-06550") && ex.Message.Contains("PLS-00201"))
        {
            return true;
        }

        // The search walks the whole InnerException chain and stops at the first match.
        return ex.InnerException != null && ExceptionIndicatesLostApplicationLogOn(ex.InnerException);
    }

    public static bool TryGetLogOnMessageCode(Exception ex, out string messageCode)
    {
        // A null code becomes an empty string, so messageCode is never null and the result is
        // false exactly when no code was found.
        messageCode = ErrorConstants.GetOracleMessageCode(ex) ?? string.Empty;

        return messageCode.Length > 0;
    }

    public static bool ExceptionIndicatesCommandTimeout(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        Exception        ex)
    {
        // A cancellation requested through the caller's token is not reported as a timeout, even
        // though it raises the same ORA-01013.
        if (executionOptions.CancellationToken.IsCancellationRequested)
        {
            return false;
        }

        if (ex.Message.StartsWith("ORA-01013"))
        {
            return true;
        }

        return ex.InnerException != null && ExceptionIndicatesCommandTimeout(owner, executionOptions, ex.InnerException);
    }

    public static bool MessageIndicatesPartiallyInstalledDatabase(string message)
    {
        if (string.IsNullOrEmpty(message))
        {
            return false;
        }

        // The PL/SQL form needs both ORA-06550 and PLS-00201 plus one of the two identifier
        // markers, as in the sample message below.
        if (message.StartsWith("ORA-06550") &&
            message.Contains("PLS-00201") &&
            (message.Contains("_RESTRICTED_") ||
             message.Contains("_SESSION")))
            // "ORA-06550: line 1, column 949: PLS-00201: identifier 'SYS.DBMS_STANDARD.STANDARD2_V2_RESTRICTED_UPDATABLE_COL_LIST_R' must be declared"
        {
            return true;
        }

        // SQL
        return
            message.StartsWith("ORA-00900") ||   // invalid SQL statement
            message.StartsWith("ORA-00904") ||   // invalid identifier
            message.StartsWith("ORA-00905") ||   // missing keyword
            message.StartsWith("ORA-00911") ||   // invalid character
            message.StartsWith("ORA-00933") ||   // SQL command not properly ended
            message.StartsWith("ORA-00936") ||   // missing expression
            message.StartsWith("ORA-00942") ||   // table or view does not exist
            message.StartsWith("ORA-01008") ||   // not all variables bound
            message.StartsWith("ORA-01733") ||   // virtual column not allowed here
            message.StartsWith("ORA-01779") ||   //  cannot insert into a non-key-preserved table
            message.StartsWith("ORA-01790") ||   // expression data type must match corresponding expression in set
            message.StartsWith("ORA-01791") ||   // not a SELECTed expression
            message.StartsWith("ORA-04063") ||   // line [n], column [n]: object has errors
            message.StartsWith("ORA-04098") ||  // PL/SQL: invalid trigger [string]
            false;
    }

    public static void AddDynamicOracleExceptionProperties(
        GlobalState      owner,
        ExecutionOptions executionOptions,
        Exception        ex)
    {
        // Unlike GetArrayBindRowFailures, this method does not check the runtime type first; the
        // properties are read directly and cast.
        dynamic dynEx = ex;

        // API independence.
        string dataSource             = (string) dynEx.DataSource;
        int    errNumber              = (int) dynEx.Number;
        string dmlSourceOracleProgram = (string) dynEx.Procedure;

        // The three raw driver values are stored before GetMessageCode runs, so they are already
        // present when it adds "draritix-oracle-errors".
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-connection-tnsname",   dataSource,              false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-error-number",         errNumber,               false);
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-oracle-procedure",            dmlSourceOracleProgram,  false);
        // Besides returning the code, this call also stores the formatted error list under
        // "draritix-oracle-errors" on the same exception.
        var messageCode = GetMessageCode(owner, executionOptions, ex);
        string exceptionErrorCode = messageCode.Code;
        string moreInfo           = messageCode.MoreInfo;
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-message-code", exceptionErrorCode, false);
        // MoreInfo, the same formatted list of secondary errors, is stored under this key.
        ex.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-exception-kind-request", moreInfo, false);
    }
}
