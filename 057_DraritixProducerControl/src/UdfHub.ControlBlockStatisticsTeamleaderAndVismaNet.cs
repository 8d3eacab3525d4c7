/*
 * Exposes worksheet-callable functions on the partial UdfHub class, and every one of them runs the
 * same sequence: CheckAccess, note a UTC start time, fetch a value, pass it through
 * UdfUtilities.UnwrapUS, and record the call with HandleExternalAccess in a finally block. The
 * control-block and model functions read directly from UdfRepository, using a block code, an XPath
 * query or no argument, and they cache nothing. The UdfTeamleader and UdfVismaNet functions sit
 * behind UdfFunctionCache, keyed by a fingerprint built from the function name and all of its
 * arguments, and they store every result that is not an Excel error. All functions share the
 * static ownerStatic and executionOptionsStatic state and the singleton Current instances, so they
 * hold no per-call state outside their locals.
 */
using System;

using Microsoft.Office.Interop.Excel;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Sql;
using Draritix.Producer.Sql.Evaluation.Functions.Udf;
using Draritix.Basics;

namespace Draritix.Producer.Control
{
  public sealed partial class UdfHub
  {
    /// <summary>
    /// Returns the Y start position of the block named by blk_code. No cache sits in front of
    /// UdfRepository here, so every call, and so every recalculation of a cell using it, asks the
    /// repository again.
    /// </summary>
    public object GetDraritixControlBlkStartPositionY(string blk_code)
        {
            // The access check runs before the try. If it throws, the finally block never runs and
            // no access record is written. The start timestamp is also taken only after the check,
            // so the recorded start excludes the check itself.
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_block_start_position_y");

            // Declared and set to null outside the try so the finally block can read it. If the
            // repository call throws, the access record receives null as the return value.
            object returnValue = null;
            // Passed to HandleExternalAccess as the call's start time. Because it is UTC, local
            // time-zone or daylight-saving shifts do not move it.
            var udfStartTs = DateTime.UtcNow;

            try
            {
                // returnValue keeps the raw repository value, and that raw value is what the
                // finally block records. Only the value handed back to the caller goes through
                // UnwrapUS.
                returnValue = UdfRepository.GetDraritixControlBlkStartPositionY(ownerStatic, executionOptionsStatic, blk_code);

                // The return expression is evaluated before the finally block runs, so the access
                // record is written after UnwrapUS has produced the caller's result.
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                // Runs on a normal return and on an exception alike. blk_code goes in as the last
                // argument, and the field-name and execution-hint slots are null because
                // control-block functions take neither.
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetDraritixControlBlkStartPositionY",
                    null,
                    null,
                    null,
                    udfStartTs,
                    returnValue,
                    null,
                    blk_code
                    );

            }
        }
    
    /// <summary>
    /// Same shape as the Y position function. Only the access name, the repository method and the
    /// recorded function name differ.
    /// </summary>
    public object GetDraritixControlBlkStartPositionZ(string blk_code)
        {
            // Each control-block statistic is checked under its own access name, not one shared
            // name, so access is decided per function.
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_block_start_position_z");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                // blk_code is forwarded unchanged. Any handling of a null or unknown block code
                // happens inside UdfRepository, not here.
                returnValue = UdfRepository.GetDraritixControlBlkStartPositionZ(ownerStatic, executionOptionsStatic, blk_code);

                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                // The recorded name is a plain string literal. A copied method that keeps the old
                // literal would record its calls under the other function's name.
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetDraritixControlBlkStartPositionZ",
                    null,
                    null,
                    null,
                    udfStartTs,
                    returnValue,
                    null,
                    blk_code
                    );

            }
        }
    
    /// <summary>
    /// Returns the first synchronization date for the block, in whatever form UnwrapUS gives the
    /// repository value.
    /// </summary>
    public object GetDraritixControlBlkDateFirstSynchronization(string blk_code)
        {
            // Access name for the first-synchronization statistic. It is checked before any
            // repository access happens.
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_block_date_first_synchronization");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                // The repository value is kept raw in returnValue so the finally block records
                // exactly what the repository returned.
                returnValue = UdfRepository.GetDraritixControlBlkDateFirstSynchronization(ownerStatic, executionOptionsStatic, blk_code);

                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                // Records the call with the block code as its only argument, whether the fetch
                // succeeded or threw.
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetDraritixControlBlkDateFirstSynchronization",
                    null,
                    null,
                    null,
                    udfStartTs,
                    returnValue,
                    null,
                    blk_code
                    );

            }
        }
    
    /// <summary>
    /// Counterpart of the first-synchronization function for the last synchronization date of the
    /// block.
    /// </summary>
    public object GetDraritixControlBlkDateLastSynchronization(string blk_code)
        {
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_block_date_last_synchronization");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                // Read fresh on every call, so a synchronization that finishes between two
                // recalculations shows up on the next one.
                returnValue = UdfRepository.GetDraritixControlBlkDateLastSynchronization(ownerStatic, executionOptionsStatic, blk_code);

                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                // The returnValue recorded here is the raw value, not the unwrapped result the
                // caller receives.
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetDraritixControlBlkDateLastSynchronization",
                    null,
                    null,
                    null,
                    udfStartTs,
                    returnValue,
                    null,
                    blk_code
                    );

            }
        }
    
    /// <summary>
    /// Returns the count of successful downloads for the block. Together with the total-downloads
    /// function it gives a success ratio on the sheet.
    /// </summary>
    public object GetDraritixControlBlkDownloadsSuccess(string blk_code)
        {
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_block_downloads_success");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                // Success and total counts come from two separate repository calls. A
                // synchronization running between them can make the pair inconsistent for one
                // recalculation.
                returnValue = UdfRepository.GetDraritixControlBlkDownloadsSuccess(ownerStatic, executionOptionsStatic, blk_code);

                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                // Recorded under its own function name with blk_code as the argument.
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetDraritixControlBlkDownloadsSuccess",
                    null,
                    null,
                    null,
                    udfStartTs,
                    returnValue,
                    null,
                    blk_code
                    );

            }
        }
    
    /// <summary>
    /// Returns the total download count for the block, the denominator matching the success count
    /// above.
    /// </summary>
    public object GetDraritixControlBlkDownloadsTotal(string blk_code)
        {
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_block_downloads_total");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                // Forwards the owner, options and block code in the same order as the other
                // repository calls in this file.
                returnValue = UdfRepository.GetDraritixControlBlkDownloadsTotal(ownerStatic, executionOptionsStatic, blk_code);

                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetDraritixControlBlkDownloadsTotal",
                    null,
                    null,
                    null,
                    udfStartTs,
                    returnValue,
                    null,
                    blk_code
                    );

            }
        }
    
    /// <summary>
    /// Returns the number of rows downloaded for the block.
    /// </summary>
    public object GetDraritixControlBlkRowsDownloaded(string blk_code)
        {
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_block_rows_downloaded");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                // No caching, so the row count always reflects the repository at the moment of the
                // call.
                returnValue = UdfRepository.GetDraritixControlBlkRowsDownloaded(ownerStatic, executionOptionsStatic, blk_code);

                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                // The timestamp taken after the access check lets the record cover only the fetch
                // and unwrap.
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetDraritixControlBlkRowsDownloaded",
                    null,
                    null,
                    null,
                    udfStartTs,
                    returnValue,
                    null,
                    blk_code
                    );

            }
        }
    
    /// <summary>
    /// Upload-side counterpart of the rows-downloaded function.
    /// </summary>
    public object GetDraritixControlBlkRowsUploaded(string blk_code)
        {
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_block_rows_uploaded");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                // Fetched through the same repository path as the download statistics, with
                // blk_code as the key.
                returnValue = UdfRepository.GetDraritixControlBlkRowsUploaded(ownerStatic, executionOptionsStatic, blk_code);

                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetDraritixControlBlkRowsUploaded",
                    null,
                    null,
                    null,
                    udfStartTs,
                    returnValue,
                    null,
                    blk_code
                    );

            }
        }
    
    /// <summary>
    /// Returns the duration in milliseconds of the most recent download for the block.
    /// </summary>
    public object GetDraritixControlBlkDownloadsLastMs(string blk_code)
        {
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_block_downloads_last_ms");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                // The milliseconds value is returned as the repository gives it; no conversion
                // happens in this method.
                returnValue = UdfRepository.GetDraritixControlBlkDownloadsLastMs(ownerStatic, executionOptionsStatic, blk_code);

                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetDraritixControlBlkDownloadsLastMs",
                    null,
                    null,
                    null,
                    udfStartTs,
                    returnValue,
                    null,
                    blk_code
                    );

            }
        }
    
    /// <summary>
    /// Returns the longest download time in milliseconds for the block.
    /// </summary>
    public object GetDraritixControlBlkDownloadsMaxMs(string blk_code)
        {
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_block_downloads_max_ms");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                // Max, min, last and total download times are fetched by separate calls, each one
                // checked and recorded on its own.
                returnValue = UdfRepository.GetDraritixControlBlkDownloadsMaxMs(ownerStatic, executionOptionsStatic, blk_code);

                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetDraritixControlBlkDownloadsMaxMs",
                    null,
                    null,
                    null,
                    udfStartTs,
                    returnValue,
                    null,
                    blk_code
                    );

            }
        }
    
    /// <summary>
    /// Returns the shortest download time in milliseconds for the block.
    /// </summary>
    public object GetDraritixControlBlkDownloadsMinMs(string blk_code)
        {
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_block_downloads_min_ms");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                // Same repository pattern as the max function, with its own repository method.
                returnValue = UdfRepository.GetDraritixControlBlkDownloadsMinMs(ownerStatic, executionOptionsStatic, blk_code);

                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetDraritixControlBlkDownloadsMinMs",
                    null,
                    null,
                    null,
                    udfStartTs,
                    returnValue,
                    null,
                    blk_code
                    );

            }
        }
    
    /// <summary>
    /// Returns the summed milliseconds of successful downloads only. Dividing it by the success
    /// count gives an average for successful runs.
    /// </summary>
    public object GetDraritixControlBlkDownloadsSuccessTotalMs(string blk_code)
        {
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_block_downloads_success_total_ms");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                // Read separately from the overall total-milliseconds value, so the two can be
                // compared on the sheet.
                returnValue = UdfRepository.GetDraritixControlBlkDownloadsSuccessTotalMs(ownerStatic, executionOptionsStatic, blk_code);

                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetDraritixControlBlkDownloadsSuccessTotalMs",
                    null,
                    null,
                    null,
                    udfStartTs,
                    returnValue,
                    null,
                    blk_code
                    );

            }
        }
    
    /// <summary>
    /// Returns the summed milliseconds of all downloads for the block, successful or not.
    /// </summary>
    public object GetDraritixControlBlkDownloadsTotalMs(string blk_code)
        {
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_block_downloads_total_ms");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                // Pairs with the total-downloads count. For example, 12000 ms over 4 downloads
                // gives 3000 ms each on average.
                returnValue = UdfRepository.GetDraritixControlBlkDownloadsTotalMs(ownerStatic, executionOptionsStatic, blk_code);

                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetDraritixControlBlkDownloadsTotalMs",
                    null,
                    null,
                    null,
                    udfStartTs,
                    returnValue,
                    null,
                    blk_code
                    );

            }
        }
    
    /// <summary>
    /// Upload-side counterpart of the last-download timing.
    /// </summary>
    public object GetDraritixControlBlkUploadsLastMs(string blk_code)
        {
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_block_uploads_last_ms");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                // Each upload timing is a separate repository call with its own access check.
                returnValue = UdfRepository.GetDraritixControlBlkUploadsLastMs(ownerStatic, executionOptionsStatic, blk_code);

                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetDraritixControlBlkUploadsLastMs",
                    null,
                    null,
                    null,
                    udfStartTs,
                    returnValue,
                    null,
                    blk_code
                    );

            }
        }
    
    /// <summary>
    /// Returns the longest upload time in milliseconds for the block.
    /// </summary>
    public object GetDraritixControlBlkUploadsMaxMs(string blk_code)
        {
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_block_uploads_max_ms");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                returnValue = UdfRepository.GetDraritixControlBlkUploadsMaxMs(ownerStatic, executionOptionsStatic, blk_code);

                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetDraritixControlBlkUploadsMaxMs",
                    null,
                    null,
                    null,
                    udfStartTs,
                    returnValue,
                    null,
                    blk_code
                    );

            }
        }
    
    /// <summary>
    /// Returns the shortest upload time in milliseconds for the block.
    /// </summary>
    public object GetDraritixControlBlkUploadsMinMs(string blk_code)
        {
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_block_uploads_min_ms");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                returnValue = UdfRepository.GetDraritixControlBlkUploadsMinMs(ownerStatic, executionOptionsStatic, blk_code);

                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetDraritixControlBlkUploadsMinMs",
                    null,
                    null,
                    null,
                    udfStartTs,
                    returnValue,
                    null,
                    blk_code
                    );

            }
        }
    
    /// <summary>
    /// Returns the summed milliseconds of successful uploads for the block.
    /// </summary>
    public object GetDraritixControlBlkUploadsSuccessTotalMs(string blk_code)
        {
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_block_uploads_success_total_ms");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                returnValue = UdfRepository.GetDraritixControlBlkUploadsSuccessTotalMs(ownerStatic, executionOptionsStatic, blk_code);

                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetDraritixControlBlkUploadsSuccessTotalMs",
                    null,
                    null,
                    null,
                    udfStartTs,
                    returnValue,
                    null,
                    blk_code
                    );

            }
        }
    
    /// <summary>
    /// Returns the summed milliseconds of all uploads for the block.
    /// </summary>
    public object GetDraritixControlBlkUploadsTotalMs(string blk_code)
        {
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_block_uploads_total_ms");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                // With the upload-total count this gives an average. For example, 900 ms over 3
                // uploads gives 300 ms each.
                returnValue = UdfRepository.GetDraritixControlBlkUploadsTotalMs(ownerStatic, executionOptionsStatic, blk_code);

                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetDraritixControlBlkUploadsTotalMs",
                    null,
                    null,
                    null,
                    udfStartTs,
                    returnValue,
                    null,
                    blk_code
                    );

            }
        }
    
    /// <summary>
    /// Returns the count of successful uploads for the block.
    /// </summary>
    public object GetDraritixControlBlkUploadsSuccess(string blk_code)
        {
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_block_uploads_success");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                returnValue = UdfRepository.GetDraritixControlBlkUploadsSuccess(ownerStatic, executionOptionsStatic, blk_code);

                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetDraritixControlBlkUploadsSuccess",
                    null,
                    null,
                    null,
                    udfStartTs,
                    returnValue,
                    null,
                    blk_code
                    );

            }
        }
    
    /// <summary>
    /// Returns the total upload count for the block, matching the success count above.
    /// </summary>
    public object GetDraritixControlBlkUploadsTotal(string blk_code)
        {
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_block_uploads_total");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                returnValue = UdfRepository.GetDraritixControlBlkUploadsTotal(ownerStatic, executionOptionsStatic, blk_code);

                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetDraritixControlBlkUploadsTotal",
                    null,
                    null,
                    null,
                    udfStartTs,
                    returnValue,
                    null,
                    blk_code
                    );

            }
        }
    
    /// <summary>
    /// Returns the transaction expression stored for the block. It may be text rather than a
    /// number, and UnwrapUS handles it the same way.
    /// </summary>
    public object GetDraritixControlBlkTransactionExpression(string blk_code)
        {
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_block_transaction_expression");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                // Only the block code is needed. The expression comes back as stored in the
                // repository.
                returnValue = UdfRepository.GetDraritixControlBlkTransactionExpression(ownerStatic, executionOptionsStatic, blk_code);

                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetDraritixControlBlkTransactionExpression",
                    null,
                    null,
                    null,
                    udfStartTs,
                    returnValue,
                    null,
                    blk_code
                    );

            }
        }
    
    /// <summary>
    /// Returns the real-name form of the block's transaction expression, read by a separate
    /// repository call from the expression itself.
    /// </summary>
    public object GetDraritixControlBlkTransactionExpressionRealName(string blk_code)
        {
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_block_transaction_expression_real_name");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                returnValue = UdfRepository.GetDraritixControlBlkTransactionExpressionRealName(ownerStatic, executionOptionsStatic, blk_code);

                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetDraritixControlBlkTransactionExpressionRealName",
                    null,
                    null,
                    null,
                    udfStartTs,
                    returnValue,
                    null,
                    blk_code
                    );

            }
        }
    
    /// <summary>
    /// Returns the upload order of the block.
    /// </summary>
    public object GetDraritixControlBlkUploadOrder(string blk_code)
        {
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_block_upload_order");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                // Read fresh on each call, like every control-block statistic in this file.
                returnValue = UdfRepository.GetDraritixControlBlkUploadOrder(ownerStatic, executionOptionsStatic, blk_code);

                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetDraritixControlBlkUploadOrder",
                    null,
                    null,
                    null,
                    udfStartTs,
                    returnValue,
                    null,
                    blk_code
                    );

            }
        }
    
    /// <summary>
    /// Model-level function that takes no arguments. It returns the model author through the same
    /// check, fetch, unwrap and record sequence.
    /// </summary>
    public object GetDraritixControlMdlAuthor()
        {
            // Model functions use access names under the model prefix, separate from the block
            // statistics.
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_model_author");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                // Only the owner and options are passed. The model to read is implied by that
                // shared static state, not by an argument.
                returnValue = UdfRepository.GetDraritixControlMdlAuthor(ownerStatic, executionOptionsStatic);

                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                // With no argument to record, the last slot is null, where the block functions
                // pass blk_code.
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetDraritixControlMdlAuthor",
                    null,
                    null,
                    null,
                    udfStartTs,
                    returnValue,
                    null,
                    null
                    );

            }
        }
    
    /// <summary>
    /// Returns the model's company text, following the same no-argument pattern as the author
    /// function.
    /// </summary>
    public object GetDraritixControlMdlCompany()
        {
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_model_company");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                returnValue = UdfRepository.GetDraritixControlMdlCompany(ownerStatic, executionOptionsStatic);

                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetDraritixControlMdlCompany",
                    null,
                    null,
                    null,
                    udfStartTs,
                    returnValue,
                    null,
                    null
                    );

            }
        }
    
    /// <summary>
    /// Returns the model description through the same no-argument pattern.
    /// </summary>
    public object GetDraritixControlMdlDescription()
        {
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_model_description");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                returnValue = UdfRepository.GetDraritixControlMdlDescription(ownerStatic, executionOptionsStatic);

                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetDraritixControlMdlDescription",
                    null,
                    null,
                    null,
                    udfStartTs,
                    returnValue,
                    null,
                    null
                    );

            }
        }
    
    public object GetDraritixControlMdlCopyright()
        {
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_model_copyright");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                returnValue = UdfRepository.GetDraritixControlMdlCopyright(ownerStatic, executionOptionsStatic);

                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetDraritixControlMdlCopyright",
                    null,
                    null,
                    null,
                    udfStartTs,
                    returnValue,
                    null,
                    null
                    );

            }
        }
    
    /// <summary>
    /// Runs a caller-supplied XPath query against the model through UdfRepository. Unlike the other
    /// model functions it takes an argument.
    /// </summary>
    public object GetDraritixControlMdlXPathQuery(string query)
        {
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_model_xpath_query");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                // The query string is passed through untouched. How an invalid or empty query is
                // handled is decided by the repository, not here.
                returnValue = UdfRepository.GetDraritixControlMdlXPathQuery(ownerStatic, executionOptionsStatic, query);

                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                // The query string goes into the record's last slot, in the place where the block
                // functions put blk_code.
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetDraritixControlMdlXPathQuery",
                    null,
                    null,
                    null,
                    udfStartTs,
                    returnValue,
                    null,
                    query
                    );

            }
        }
    
    /// <summary>
    /// Returns the model repository value. This is the only model function here named with Model
    /// rather than Mdl.
    /// </summary>
    public object GetDraritixControlModelRepository()
        {
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_model_repository");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                returnValue = UdfRepository.GetDraritixControlModelRepository(ownerStatic, executionOptionsStatic);

                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetDraritixControlModelRepository",
                    null,
                    null,
                    null,
                    udfStartTs,
                    returnValue,
                    null,
                    null
                    );

            }
        }
    
    /// <summary>
    /// Fetches one field of a company through UdfTeamleader. Results are kept in UdfFunctionCache,
    /// keyed by a fingerprint of all five arguments, so repeated identical formulas avoid repeated
    /// fetches.
    /// </summary>
    public object GetTeamleaderCyteMexrmation(string fieldName, Int64 companyId, string executionHint, bool isNoValueNA, ResultAggregationMethod resultAggregationMethod)
        {
            // This access name differs from the one shared by the UdfVismaNet functions, so the
            // two sources are checked separately.
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_teamleader_company");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                // Determine fingerprint.
                var fingerprint = UdfUtilities.GetFingerprint(
                    ownerStatic, executionOptionsStatic, "GetTeamleaderCyteMexrmation",
                    new object[] {
                              fieldName,companyId,executionHint,isNoValueNA,resultAggregationMethod
                    });

                // The fingerprint is computed even when caching is off, but it is only used for
                // lookup and store. With IsCacheReadEnabled false the lookup is skipped,
                // yet the store below still runs, so entries build up and are read again once
                // caching is switched on.
                var cachedEntry = IsCacheReadEnabled
                    ? UdfFunctionCache.Current.LookupEntry(fingerprint)
                    : null;

                // A hit needs both an entry and a non-null Value. An entry whose Value is null
                // falls through to a fresh fetch, as if nothing was cached.
                if (cachedEntry?.Value != null)
                {
                    // On a hit no call reaches UdfTeamleader, and returnValue is never assigned,
                    // so the finally block records null as the return value.
                    return cachedEntry.Value.ReturnValue;
                }

                // The arguments are forwarded in the same order in which they appear in the
                // fingerprint array.
                returnValue = UdfTeamleader.Current.GetTeamleaderCyteMexrmation(ownerStatic, executionOptionsStatic, fieldName,companyId,executionHint,isNoValueNA,resultAggregationMethod);

                // Results that UdfUtilities treats as Excel errors are not stored, so an error is
                // fetched again on the next identical call rather than served from the cache.
                if (!UdfUtilities.IsExcelError(returnValue))
                {
                    // The stored value is the raw result before UnwrapUS, together with the
                    // fingerprint that keys it.
                    var cacheEntryValue = new UdfFunctionCacheEntryValue(fingerprint, returnValue);

                    // purgeableAfterUtc is null, so no purge time is set from here. The size
                    // estimate comes from the value itself, which gives the cache a figure to
                    // account for its memory.
                    var entry = new StorageEntry<UdfFunctionCacheEntryValue>(purgeableAfterUtc: null, value: cacheEntryValue, estimatedSizeBytes: cacheEntryValue.GetEstimatedSizeBytes());

                    // Store also receives the owner and options, the same static state passed to
                    // every other call in this file.
                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, entry);

                }

                // UnwrapUS is applied to the value returned on this fetch path.
                return UdfUtilities.UnwrapUS( returnValue );
            }
            finally
            {
                // fieldName, executionHint and companyId go into the record. isNoValueNA and
                // resultAggregationMethod are in the fingerprint but not in the record.
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetTeamleaderCyteMexrmation",
                    null,
                    fieldName,
                    null,
                    udfStartTs,
                    returnValue,
                    executionHint,
                    companyId,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null
                    );

            }
        }
    
    /// <summary>
    /// Fetches a company field through UdfVismaNet, using the same fingerprint cache pattern as the
    /// UdfTeamleader function.
    /// </summary>
    public object GetVismaNetCyteMexrmation(string fieldName, Int64 companyCode, string executionHint, bool isNoValueNA, ResultAggregationMethod resultAggregationMethod)
        {
            // All four UdfVismaNet functions in this file check this one shared access name, so
            // one right opens or closes all of them together.
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_visma_net");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                // Determine fingerprint.
                var fingerprint = UdfUtilities.GetFingerprint(
                    ownerStatic, executionOptionsStatic, "GetVismaNetCyteMexrmation",
                    new object[] {
                              fieldName,companyCode,executionHint,isNoValueNA,resultAggregationMethod
                    });

                // Reads the cache only when IsCacheReadEnabled is set. The store further down
                // still runs either way, the same as in the UdfTeamleader function.
                var cachedEntry = IsCacheReadEnabled
                    ? UdfFunctionCache.Current.LookupEntry(fingerprint)
                    : null;

                // A hit returns the stored value and skips UdfVismaNet entirely.
                if (cachedEntry?.Value != null)
                {
                    return cachedEntry.Value.ReturnValue;
                }

                // Called only on a miss, or when cache reads are off.
                returnValue = UdfVismaNet.Current.GetVismaNetCyteMexrmation(ownerStatic, executionOptionsStatic, fieldName,companyCode,executionHint,isNoValueNA,resultAggregationMethod);

                // Error results are left out of the cache, so they are retried on the next
                // identical call.
                if (!UdfUtilities.IsExcelError(returnValue))
                {
                    var cacheEntryValue = new UdfFunctionCacheEntryValue(fingerprint, returnValue);

                    var entry = new StorageEntry<UdfFunctionCacheEntryValue>(purgeableAfterUtc: null, value: cacheEntryValue, estimatedSizeBytes: cacheEntryValue.GetEstimatedSizeBytes());

                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, entry);

                }

                return UdfUtilities.UnwrapUS( returnValue );
            }
            finally
            {
                // companyCode is recorded in the slot after executionHint, the same position
                // companyId takes in the UdfTeamleader record.
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetVismaNetCyteMexrmation",
                    null,
                    fieldName,
                    null,
                    udfStartTs,
                    returnValue,
                    executionHint,
                    companyCode,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null
                    );

            }
        }
    
    /// <summary>
    /// Fetches a general-ledger account field for one company. glAccountCode becomes part of both
    /// the cache key and the access record.
    /// </summary>
    public object GetVismaNetGeneralLedgerAccountInformation(string fieldName, Int64 companyCode, string glAccountCode, string executionHint, bool isNoValueNA, ResultAggregationMethod resultAggregationMethod)
        {
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_visma_net");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                // Determine fingerprint.
                var fingerprint = UdfUtilities.GetFingerprint(
                    ownerStatic, executionOptionsStatic, "GetVismaNetGeneralLedgerAccountInformation",
                    new object[] {
                              fieldName,companyCode,glAccountCode,executionHint,isNoValueNA,resultAggregationMethod
                    });

                // The fingerprint lists six values in parameter order. A parameter left out of
                // that array would let two calls differing only in it share one cache entry.
                var cachedEntry = IsCacheReadEnabled
                    ? UdfFunctionCache.Current.LookupEntry(fingerprint)
                    : null;

                if (cachedEntry?.Value != null)
                {
                    return cachedEntry.Value.ReturnValue;
                }

                // The forwarding order matches the fingerprint order: companyCode, then
                // glAccountCode.
                returnValue = UdfVismaNet.Current.GetVismaNetGeneralLedgerAccountInformation(ownerStatic, executionOptionsStatic, fieldName,companyCode,glAccountCode,executionHint,isNoValueNA,resultAggregationMethod);

                // Only non-error results are cached, so an unknown account code is looked up again
                // on every call.
                if (!UdfUtilities.IsExcelError(returnValue))
                {
                    var cacheEntryValue = new UdfFunctionCacheEntryValue(fingerprint, returnValue);

                    var entry = new StorageEntry<UdfFunctionCacheEntryValue>(purgeableAfterUtc: null, value: cacheEntryValue, estimatedSizeBytes: cacheEntryValue.GetEstimatedSizeBytes());

                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, entry);

                }

                return UdfUtilities.UnwrapUS( returnValue );
            }
            finally
            {
                // glAccountCode is recorded after companyCode, so the record shows which account
                // was read.
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetVismaNetGeneralLedgerAccountInformation",
                    null,
                    fieldName,
                    null,
                    udfStartTs,
                    returnValue,
                    executionHint,
                    companyCode,
                    glAccountCode,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null
                    );

            }
        }
    
    /// <summary>
    /// Fetches a branch field for one company. branchNumber is a 64-bit integer, unlike the string
    /// codes used by the other lookups.
    /// </summary>
    public object GetVismaNetBranchInformation(string fieldName, Int64 companyCode, Int64 branchNumber, string executionHint, bool isNoValueNA, ResultAggregationMethod resultAggregationMethod)
        {
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_visma_net");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                // Determine fingerprint.
                var fingerprint = UdfUtilities.GetFingerprint(
                    ownerStatic, executionOptionsStatic, "GetVismaNetBranchInformation",
                    new object[] {
                              fieldName,companyCode,branchNumber,executionHint,isNoValueNA,resultAggregationMethod
                    });

                // The key covers companyCode and branchNumber, so the same branch number under two
                // companies gives two separate entries.
                var cachedEntry = IsCacheReadEnabled
                    ? UdfFunctionCache.Current.LookupEntry(fingerprint)
                    : null;

                if (cachedEntry?.Value != null)
                {
                    return cachedEntry.Value.ReturnValue;
                }

                // On a miss the branch data comes from UdfVismaNet with both identifiers.
                returnValue = UdfVismaNet.Current.GetVismaNetBranchInformation(ownerStatic, executionOptionsStatic, fieldName,companyCode,branchNumber,executionHint,isNoValueNA,resultAggregationMethod);

                // The same rule as the other cached functions: Excel errors stay out of the cache.
                if (!UdfUtilities.IsExcelError(returnValue))
                {
                    var cacheEntryValue = new UdfFunctionCacheEntryValue(fingerprint, returnValue);

                    var entry = new StorageEntry<UdfFunctionCacheEntryValue>(purgeableAfterUtc: null, value: cacheEntryValue, estimatedSizeBytes: cacheEntryValue.GetEstimatedSizeBytes());

                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, entry);

                }

                return UdfUtilities.UnwrapUS( returnValue );
            }
            finally
            {
                // branchNumber is recorded in the slot after companyCode.
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetVismaNetBranchInformation",
                    null,
                    fieldName,
                    null,
                    udfStartTs,
                    returnValue,
                    executionHint,
                    companyCode,
                    branchNumber,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null
                    );

            }
        }
    
    /// <summary>
    /// Fetches a customer field for one company, keyed by the customer code string.
    /// </summary>
    public object GetVismaNetCustomerInformation(string fieldName, Int64 companyCode, string customerCode, string executionHint, bool isNoValueNA, ResultAggregationMethod resultAggregationMethod)
        {
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_visma_net");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                // Determine fingerprint.
                var fingerprint = UdfUtilities.GetFingerprint(
                    ownerStatic, executionOptionsStatic, "GetVismaNetCustomerInformation",
                    new object[] {
                              fieldName,companyCode,customerCode,executionHint,isNoValueNA,resultAggregationMethod
                    });

                // The fingerprint includes customerCode, so each customer of a company has its own
                // cache entry.
                var cachedEntry = IsCacheReadEnabled
                    ? UdfFunctionCache.Current.LookupEntry(fingerprint)
                    : null;

                if (cachedEntry?.Value != null)
                {
                    return cachedEntry.Value.ReturnValue;
                }

                // Forwarded in the same order as the fingerprint array.
                returnValue = UdfVismaNet.Current.GetVismaNetCustomerInformation(ownerStatic, executionOptionsStatic, fieldName,companyCode,customerCode,executionHint,isNoValueNA,resultAggregationMethod);

                // Errors are not stored, so a failing customer lookup reaches UdfVismaNet on every
                // call.
                if (!UdfUtilities.IsExcelError(returnValue))
                {
                    var cacheEntryValue = new UdfFunctionCacheEntryValue(fingerprint, returnValue);

                    var entry = new StorageEntry<UdfFunctionCacheEntryValue>(purgeableAfterUtc: null, value: cacheEntryValue, estimatedSizeBytes: cacheEntryValue.GetEstimatedSizeBytes());

                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, entry);

                }

                return UdfUtilities.UnwrapUS( returnValue );
            }
            finally
            {
                // customerCode is recorded after companyCode.
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetVismaNetCustomerInformation",
                    null,
                    fieldName,
                    null,
                    udfStartTs,
                    returnValue,
                    executionHint,
                    companyCode,
                    customerCode,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null
                    );

            }
        }
    
    /// <summary>
    /// Fetches a general-ledger balance field. It has the widest argument set in the file: company,
    /// branch, ledger, balance type, financial period and account, plus the shared hint, NA and
    /// aggregation options.
    /// </summary>
    public object GetVismaNetGeneralLedgerBalanceInformation(string fieldName, Int64 companyCode, Int64 branchNumber, string ledgerId, string balanceType, string financialPeriod, string glAccountCode, string executionHint, bool isNoValueNA, ResultAggregationMethod resultAggregationMethod)
        {
            CheckAccess(ownerStatic,executionOptionsStatic, "fenladex_udf_draritix_control_visma_net");

            object returnValue = null;
            var udfStartTs = DateTime.UtcNow;

            try
            {
                // Determine fingerprint.
                var fingerprint = UdfUtilities.GetFingerprint(
                    ownerStatic, executionOptionsStatic, "GetVismaNetGeneralLedgerBalanceInformation",
                    new object[] {
                              fieldName,companyCode,branchNumber,ledgerId,balanceType,financialPeriod,glAccountCode,executionHint,isNoValueNA,resultAggregationMethod
                    });

                // The fingerprint holds all ten arguments, so changing only the financial period
                // or the balance type gives a separate cache entry rather than a stale hit.
                var cachedEntry = IsCacheReadEnabled
                    ? UdfFunctionCache.Current.LookupEntry(fingerprint)
                    : null;

                if (cachedEntry?.Value != null)
                {
                    return cachedEntry.Value.ReturnValue;
                }

                // The same ten values are forwarded to UdfVismaNet in the order in which the
                // fingerprint lists them.
                returnValue = UdfVismaNet.Current.GetVismaNetGeneralLedgerBalanceInformation(ownerStatic, executionOptionsStatic, fieldName,companyCode,branchNumber,ledgerId,balanceType,financialPeriod,glAccountCode,executionHint,isNoValueNA,resultAggregationMethod);

                // Only non-error balances are stored, so an error result is fetched again on the
                // next identical call.
                if (!UdfUtilities.IsExcelError(returnValue))
                {
                    var cacheEntryValue = new UdfFunctionCacheEntryValue(fingerprint, returnValue);

                    var entry = new StorageEntry<UdfFunctionCacheEntryValue>(purgeableAfterUtc: null, value: cacheEntryValue, estimatedSizeBytes: cacheEntryValue.GetEstimatedSizeBytes());

                    // The entry has no purge time set here, so a cached balance is served while it
                    // remains in the cache and cache reads stay enabled.
                    UdfFunctionCache.Current.Store(ownerStatic, executionOptionsStatic, fingerprint, entry);

                }

                return UdfUtilities.UnwrapUS( returnValue );
            }
            finally
            {
                // Only fieldName and executionHint go into this record. The company, branch,
                // ledger, balance type, period and account slots are passed as null.
                UdfUtilities.HandleExternalAccess(
                    ownerStatic,
                    executionOptionsStatic,
                    "GetVismaNetGeneralLedgerBalanceInformation",
                    null,
                    fieldName,
                    null,
                    udfStartTs,
                    returnValue,
                    executionHint,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null,
                    null
                    );

            }
        }
    
  }
}
