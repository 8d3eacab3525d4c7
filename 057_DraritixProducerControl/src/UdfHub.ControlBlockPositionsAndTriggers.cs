/*
 * Turns each stored block setting into a worksheet function. Each method takes a block code and
 * passes its own tag to CheckAccess. It then reads one setting from UdfRepository with the shared
 * ownerStatic and executionOptionsStatic, returns what UdfUtilities.UnwrapUS makes of the raw
 * value, and records the call through UdfUtilities.HandleExternalAccess in a finally block. The
 * constrain and current minimum and maximum functions, the download order and the fixed position
 * also time the call with a Stopwatch and use a longer logging overload. The rest log only the
 * start time, the raw value and the code. Every method runs the same order: access check, start
 * time, lookup, unwrap, log.
 */
using Draritix.Basics;
using System;
using System.Diagnostics;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// User Defined Function Router
    /// </summary>
    public sealed partial class UdfHub
    {
        /// <summary>
        /// Returns the setting for the block named by blk_code, formatted for a worksheet cell.
        /// Each call is timed, and the call is logged even when the repository lookup throws. The
        /// exception is not caught here, so it still reaches the caller after the log entry is
        /// written.
        /// </summary>
        public object GetDraritixControlBlkConstrainMaxX(string blk_code)
        {
            // Enter runs before startedAt and the stopwatch start, so its own cost is not part of
            // the logged duration. The tag passed here is the worksheet-side name of this function
            // and differs from the method name passed to LogUdf2 below.
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_constrain_max_x");
            bool wereThereExceptions = false;

            bool succes = true; // Unless timeout.
            // Declared outside the try with a null initializer because the finally block reads it,
            // and C# only lets a finally block read a local that is definitely assigned before the
            // try begins.
            object returnValue = null;

            // Wall-clock start in UTC for the log record. The Stopwatch below measures the
            // duration instead, because it is monotonic and is not affected by system clock
            // changes during the call.
            var startedAt = DateTime.UtcNow;
            // A new Stopwatch for each call, held in a local, so repeated or overlapping calls of
            // this function never share timing state.
            var sw = new Stopwatch();
            // Started right after startedAt is read, so the logged elapsed span begins a moment
            // after the logged start time.
            sw.Start();

            // Only the lookup and the unwrap are inside the try. CheckAccess sits before it, so a
            // call refused there throws without any stopwatch reading or log entry.
            try
            {
                // returnValue is assigned before formatting so the finally block logs the raw
                // repository value, not the formatted cell value. If the repository throws,
                // returnValue stays null and null is what gets logged.
                returnValue = UdfRepository.GetDraritixControlBlkConstrainMaxX(ownerStatic, executionOptionsStatic, blk_code);
                succes = false;
                // FormatResult runs inside the try, so an exception from formatting is also
                // followed by the log call below.
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                // The stopwatch is stopped before logging so that the time spent writing the log
                // is not counted in sw.Elapsed.
                sw.Stop();

                // The finally block runs on both the normal return and an exception. The
                // positional order of the arguments must stay the same across all these methods:
                // name, three nulls, start time, the two flags, elapsed, result, a null, then
                // blk_code in the first input slot. A value passed in a different slot would be
                // logged as a different field.
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkConstrainMaxX", null, null, null, startedAt, wereThereExceptions, succes, sw.Elapsed, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null, false);
            }
        }

        /// <summary>
        /// Same timed pattern as the constrain max X function. Only the repository call and the two
        /// name strings differ.
        /// </summary>
        public object GetDraritixControlBlkConstrainMaxY(string blk_code)
        {
            // The tag ends in constrain_max_y and the log name below is
            // GetDraritixControlBlkConstrainMaxY. The two are written out separately, so copying
            // this method for a new setting means editing both literals and the repository member
            // by hand.
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_constrain_max_y");
            bool wereThereExceptions = false;

            bool succes = true; // Unless timeout.
            object returnValue = null;

            // UtcNow rather than Now keeps logged start times independent of the machine's time
            // zone and daylight saving changes.
            var startedAt = DateTime.UtcNow;
            var sw = new Stopwatch();
            sw.Start();

            try
            {
                // The same blk_code is the repository key and the value in the log's first input
                // slot. This method does no checking of its own, so a null or unknown code reaches
                // the repository unchanged.
                returnValue = UdfRepository.GetDraritixControlBlkConstrainMaxY(ownerStatic, executionOptionsStatic, blk_code);
                succes = false;
                // C# evaluates the return expression before the finally block runs. UnwrapUS's
                // work therefore falls inside the timed span, because sw.Stop is reached only
                // after the unwrapped value exists.
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                sw.Stop();

                // After blk_code come nine null input slots and a closing false, so this
                // one-parameter function fills only the first input slot of the record.
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkConstrainMaxY", null, null, null, startedAt, wereThereExceptions, succes, sw.Elapsed, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null, false);
            }
        }

        /// <summary>
        /// Same timed pattern. The Enter tag and the LogUdf2 name must both be changed if this
        /// function is renamed.
        /// </summary>
        public object GetDraritixControlBlkConstrainMaxZ(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_constrain_max_z");
            bool wereThereExceptions = false;

            bool succes = true; // Unless timeout.
            // The null start value is what a failed lookup leaves behind, so the log cannot tell a
            // repository that returned null from one that threw before assigning.
            object returnValue = null;

            var startedAt = DateTime.UtcNow;
            var sw = new Stopwatch();
            sw.Start();

            try
            {
                // When the lookup throws, sw.Elapsed covers only the time up to the throw. Failed
                // calls can therefore log shorter durations than successful calls of the same
                // setting.
                returnValue = UdfRepository.GetDraritixControlBlkConstrainMaxZ(ownerStatic, executionOptionsStatic, blk_code);
                succes = false;
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                sw.Stop();

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkConstrainMaxZ", null, null, null, startedAt, wereThereExceptions, succes, sw.Elapsed, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null, false);
            }
        }

        /// <summary>
        /// Same timed pattern, reading the constrain minimum on X.
        /// </summary>
        public object GetDraritixControlBlkConstrainMinX(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_constrain_min_x");
            bool wereThereExceptions = false;

            bool succes = true; // Unless timeout.
            object returnValue = null;

            // The two clocks have separate jobs. For example, a call begun at 10:00:00.000 UTC
            // that spends 40 ms in the lookup logs that start time and an elapsed time of about 40
            // ms.
            var startedAt = DateTime.UtcNow;
            var sw = new Stopwatch();
            sw.Start();

            try
            {
                // The sibling methods differ only in which UdfRepository member they call. A wrong
                // member here would quietly return another axis's or limit's value, with no error.
                returnValue = UdfRepository.GetDraritixControlBlkConstrainMinX(ownerStatic, executionOptionsStatic, blk_code);
                succes = false;
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                sw.Stop();

                // The elapsed time goes in as the TimeSpan itself, in the slot between the two
                // flags and the raw value.
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkConstrainMinX", null, null, null, startedAt, wereThereExceptions, succes, sw.Elapsed, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null, false);
            }
        }

        /// <summary>
        /// Same timed pattern, reading the constrain minimum on Y.
        /// </summary>
        public object GetDraritixControlBlkConstrainMinY(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_constrain_min_y");
            bool wereThereExceptions = false;

            bool succes = true; // Unless timeout.
            object returnValue = null;

            var startedAt = DateTime.UtcNow;
            var sw = new Stopwatch();
            sw.Start();

            try
            {
                // If UnwrapUS throws after this line, returnValue already holds the raw value.
                // That failure is logged with a non-null result, unlike a failure inside the
                // repository call.
                returnValue = UdfRepository.GetDraritixControlBlkConstrainMinY(ownerStatic, executionOptionsStatic, blk_code);
                succes = false;
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                sw.Stop();

                // Runs on every exit from the try, the return path included, so one log call is
                // made for each call that gets past CheckAccess.
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkConstrainMinY", null, null, null, startedAt, wereThereExceptions, succes, sw.Elapsed, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null, false);
            }
        }

        /// <summary>
        /// Same timed pattern, reading the constrain minimum on Z.
        /// </summary>
        public object GetDraritixControlBlkConstrainMinZ(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_constrain_min_z");
            bool wereThereExceptions = false;

            bool succes = true; // Unless timeout.
            object returnValue = null;

            var startedAt = DateTime.UtcNow;
            var sw = new Stopwatch();
            sw.Start();

            try
            {
                // The repository gets the static owner and options that every method here uses,
                // not per-call values, so all these lookups run under the same context.
                returnValue = UdfRepository.GetDraritixControlBlkConstrainMinZ(ownerStatic, executionOptionsStatic, blk_code);
                succes = false;
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                sw.Stop();

                // If HandleExternalAccess itself throws while an exception from the try is in
                // flight, the new exception replaces the original one for the caller, as any
                // exception thrown in a finally block does.
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkConstrainMinZ", null, null, null, startedAt, wereThereExceptions, succes, sw.Elapsed, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null, false);
            }
        }

        /// <summary>
        /// Same timed pattern, reading the current maximum on X rather than the constrain limit.
        /// </summary>
        public object GetDraritixControlBlkCurrentMaxX(string blk_code)
        {
            // The six current minimum and maximum functions repeat the constrain functions' steps
            // exactly. Only the tag, the repository member and the log name change.
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_current_max_x");
            bool wereThereExceptions = false;

            bool succes = true; // Unless timeout.
            object returnValue = null;

            var startedAt = DateTime.UtcNow;
            var sw = new Stopwatch();
            sw.Start();

            try
            {
                // The repository's result is stored as object and nothing converts it before
                // UnwrapUS, so the logged value keeps the type the repository returned.
                returnValue = UdfRepository.GetDraritixControlBlkCurrentMaxX(ownerStatic, executionOptionsStatic, blk_code);
                succes = false;
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                sw.Stop();

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkCurrentMaxX", null, null, null, startedAt, wereThereExceptions, succes, sw.Elapsed, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null, false);
            }
        }

        /// <summary>
        /// Same timed pattern, reading the current maximum on Y.
        /// </summary>
        public object GetDraritixControlBlkCurrentMaxY(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_current_max_y");
            bool wereThereExceptions = false;

            bool succes = true; // Unless timeout.
            object returnValue = null;

            // Each call reads the clock itself, so two cells calling this function get separate
            // start times in the log.
            var startedAt = DateTime.UtcNow;
            var sw = new Stopwatch();
            sw.Start();

            try
            {
                returnValue = UdfRepository.GetDraritixControlBlkCurrentMaxY(ownerStatic, executionOptionsStatic, blk_code);
                succes = false;
                // Callers only ever receive UnwrapUS's result. returnValue itself never leaves
                // this method except through the log.
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                sw.Stop();

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkCurrentMaxY", null, null, null, startedAt, wereThereExceptions, succes, sw.Elapsed, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null, false);
            }
        }

        /// <summary>
        /// Same timed pattern, reading the current maximum on Z.
        /// </summary>
        public object GetDraritixControlBlkCurrentMaxZ(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_current_max_z");
            bool wereThereExceptions = false;

            bool succes = true; // Unless timeout.
            object returnValue = null;

            var startedAt = DateTime.UtcNow;
            var sw = new Stopwatch();
            sw.Start();

            try
            {
                // blk_code is passed exactly as the caller gave it. This method does no trimming,
                // case folding or null check before the lookup.
                returnValue = UdfRepository.GetDraritixControlBlkCurrentMaxZ(ownerStatic, executionOptionsStatic, blk_code);
                succes = false;
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                sw.Stop();

                // Same argument layout as the other timed calls: counting after the two context
                // arguments, the raw value is ninth and blk_code eleventh.
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkCurrentMaxZ", null, null, null, startedAt, wereThereExceptions, succes, sw.Elapsed, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null, false);
            }
        }

        /// <summary>
        /// Same timed pattern, reading the current minimum on X.
        /// </summary>
        public object GetDraritixControlBlkCurrentMinX(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_current_min_x");
            bool wereThereExceptions = false;

            bool succes = true; // Unless timeout.
            object returnValue = null;

            var startedAt = DateTime.UtcNow;
            var sw = new Stopwatch();
            sw.Start();

            try
            {
                // For an unknown block code this method forwards whatever the repository returns
                // or throws. It adds no error value of its own.
                returnValue = UdfRepository.GetDraritixControlBlkCurrentMinX(ownerStatic, executionOptionsStatic, blk_code);
                succes = false;
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                sw.Stop();

                // A null blk_code is logged as null in the first input slot, where it looks the
                // same as the unused slots that follow.
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkCurrentMinX", null, null, null, startedAt, wereThereExceptions, succes, sw.Elapsed, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null, false);
            }
        }

        /// <summary>
        /// Same timed pattern, reading the current minimum on Y.
        /// </summary>
        public object GetDraritixControlBlkCurrentMinY(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_current_min_y");
            bool wereThereExceptions = false;

            bool succes = true; // Unless timeout.
            object returnValue = null;

            var startedAt = DateTime.UtcNow;
            var sw = new Stopwatch();
            sw.Start();

            try
            {
                returnValue = UdfRepository.GetDraritixControlBlkCurrentMinY(ownerStatic, executionOptionsStatic, blk_code);
                succes = false;
                // Returning from inside the try lets the single finally block log every exit, so
                // each path needs no log call of its own.
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                sw.Stop();

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkCurrentMinY", null, null, null, startedAt, wereThereExceptions, succes, sw.Elapsed, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null, false);
            }
        }

        /// <summary>
        /// Same timed pattern, reading the current minimum on Z.
        /// </summary>
        public object GetDraritixControlBlkCurrentMinZ(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_current_min_z");
            bool wereThereExceptions = false;

            bool succes = true; // Unless timeout.
            object returnValue = null;

            var startedAt = DateTime.UtcNow;
            var sw = new Stopwatch();
            sw.Start();

            try
            {
                // The current minimum on Z comes from its own repository member, separate from the
                // constrain minimum on Z read further up, so the two values can differ for the
                // same block.
                returnValue = UdfRepository.GetDraritixControlBlkCurrentMinZ(ownerStatic, executionOptionsStatic, blk_code);
                succes = false;
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                sw.Stop();

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkCurrentMinZ", null, null, null, startedAt, wereThereExceptions, succes, sw.Elapsed, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null, false);
            }
        }

        /// <summary>
        /// Same timed pattern, returning the block's download order.
        /// </summary>
        public object GetDraritixControlBlkDownloadOrder(string blk_code)
        {
            // The download order and fixed position functions are timed like the position
            // functions, although each reads one plain setting, as the untimed functions do. Their
            // log records carry the elapsed time and the two flags.
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_download_order");
            bool wereThereExceptions = false;

            bool succes = true; // Unless timeout.
            object returnValue = null;

            var startedAt = DateTime.UtcNow;
            var sw = new Stopwatch();
            sw.Start();

            try
            {
                // The download order is returned through UnwrapUS like every other setting. This
                // method does nothing order-specific with it.
                returnValue = UdfRepository.GetDraritixControlBlkDownloadOrder(ownerStatic, executionOptionsStatic, blk_code);
                succes = false;
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                sw.Stop();

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkDownloadOrder", null, null, null, startedAt, wereThereExceptions, succes, sw.Elapsed, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null, false);
            }
        }

        /// <summary>
        /// Same timed pattern, returning the fixed position setting.
        /// </summary>
        public object GetDraritixControlBlkFixedPosition(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_fixed_position");
            bool wereThereExceptions = false;

            bool succes = true; // Unless timeout.
            object returnValue = null;

            var startedAt = DateTime.UtcNow;
            var sw = new Stopwatch();
            sw.Start();

            try
            {
                // Reads the fixed position setting for blk_code. Like the other lookups, the raw
                // value is logged and only the unwrapped value is returned.
                returnValue = UdfRepository.GetDraritixControlBlkFixedPosition(ownerStatic, executionOptionsStatic, blk_code);
                succes = false;
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {
                sw.Stop();

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkFixedPosition", null, null, null, startedAt, wereThereExceptions, succes, sw.Elapsed, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null, false);
            }
        }

        /// <summary>
        /// From here on, the methods use the shorter LogUdf2 overload, which takes no stopwatch,
        /// exception flag or success flag. Only the start time, the raw result and blk_code are
        /// recorded.
        /// </summary>
        public object GetDraritixControlBlkHasDoneLayout(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_has_done_layout");

            // The untimed methods declare only this variable and startedAt. Their log records hold
            // a start time but no duration.
            object returnValue = null;

            var startedAt = DateTime.UtcNow;

            // Both a repository failure and an UnwrapUS failure reach the same finally block,
            // because both calls sit inside this try.
            try
            {
                // If this lookup throws, the finally block still logs, with returnValue still
                // null, and the exception then propagates to the caller.
                returnValue = UdfRepository.GetDraritixControlBlkHasDoneLayout(ownerStatic, executionOptionsStatic, blk_code);
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {

                // The argument order here matches the shorter overload: name, three nulls, start
                // time, result, a null, then blk_code. It does not match the timed overload used
                // above, so parameters should not be copied between the two forms.
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkHasDoneLayout", null, null, null, startedAt, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null);
            }
        }

        /// <summary>
        /// Untimed pattern, returning the block id for blk_code.
        /// </summary>
        public object GetDraritixControlBlkId(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_id");

            object returnValue = null;

            var startedAt = DateTime.UtcNow;

            try
            {
                // Nothing here caches the id. Every evaluation calls UdfRepository again with
                // blk_code.
                returnValue = UdfRepository.GetDraritixControlBlkId(ownerStatic, executionOptionsStatic, blk_code);
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {

                // In the short overload, counting after ownerStatic and executionOptionsStatic,
                // the raw value is sixth and blk_code eighth, then nine nulls follow. For example,
                // a lookup that throws logs null in the sixth slot.
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkId", null, null, null, startedAt, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null);
            }
        }

        /// <summary>
        /// Untimed pattern, returning the id this block is anchored to.
        /// </summary>
        public object GetDraritixControlBlkIdAnchorTo(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_id_anchor_to");

            object returnValue = null;

            var startedAt = DateTime.UtcNow;

            try
            {
                // The anchor id comes from its own repository member. This method does not call
                // GetDraritixControlBlkId or derive one value from the other.
                returnValue = UdfRepository.GetDraritixControlBlkIdAnchorTo(ownerStatic, executionOptionsStatic, blk_code);
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkIdAnchorTo", null, null, null, startedAt, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null);
            }
        }

        /// <summary>
        /// The next three methods return the instead-of handlers for delete, insert and update, all
        /// in the untimed pattern.
        /// </summary>
        public object GetDraritixControlBlkInsteadOfDelete(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_instead_of_delete");

            object returnValue = null;

            var startedAt = DateTime.UtcNow;

            try
            {
                // Returns the delete setting as the repository gives it, through UnwrapUS. The
                // worksheet receives the stored value; nothing is run here.
                returnValue = UdfRepository.GetDraritixControlBlkInsteadOfDelete(ownerStatic, executionOptionsStatic, blk_code);
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkInsteadOfDelete", null, null, null, startedAt, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null);
            }
        }

        /// <summary>
        /// Same untimed steps as the delete function above; the tag ends in instead_of_insert and
        /// the log name matches this method's name.
        /// </summary>
        public object GetDraritixControlBlkInsteadOfInsert(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_instead_of_insert");

            object returnValue = null;

            var startedAt = DateTime.UtcNow;

            try
            {
                // The insert setting is read by blk_code alone, so blocks sharing a code would
                // share this value as far as this method is concerned.
                returnValue = UdfRepository.GetDraritixControlBlkInsteadOfInsert(ownerStatic, executionOptionsStatic, blk_code);
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkInsteadOfInsert", null, null, null, startedAt, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null);
            }
        }

        /// <summary>
        /// Same untimed steps; the tag ends in instead_of_update and the repository member is the
        /// update one.
        /// </summary>
        public object GetDraritixControlBlkInsteadOfUpdate(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_instead_of_update");

            object returnValue = null;

            var startedAt = DateTime.UtcNow;

            try
            {
                returnValue = UdfRepository.GetDraritixControlBlkInsteadOfUpdate(ownerStatic, executionOptionsStatic, blk_code);
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkInsteadOfUpdate", null, null, null, startedAt, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null);
            }
        }

        /// <summary>
        /// Untimed pattern, returning the last transaction recorded as seen for the block.
        /// </summary>
        public object GetDraritixControlBlkLastTransactionSeen(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_last_transaction_seen");

            object returnValue = null;

            var startedAt = DateTime.UtcNow;

            try
            {
                // A fresh repository read on every call. This method keeps no last-seen value of
                // its own between calls.
                returnValue = UdfRepository.GetDraritixControlBlkLastTransactionSeen(ownerStatic, executionOptionsStatic, blk_code);
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkLastTransactionSeen", null, null, null, startedAt, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null);
            }
        }

        /// <summary>
        /// Untimed pattern. The layout range is passed through FormatResult like every other value,
        /// so its cell shape depends on that helper.
        /// </summary>
        public object GetDraritixControlBlkLayoutRange(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_layout_range");

            object returnValue = null;

            var startedAt = DateTime.UtcNow;

            try
            {
                // The raw layout range goes to the log exactly as returned. Only the value handed
                // back to the worksheet passes through UnwrapUS.
                returnValue = UdfRepository.GetDraritixControlBlkLayoutRange(ownerStatic, executionOptionsStatic, blk_code);
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkLayoutRange", null, null, null, startedAt, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null);
            }
        }

        /// <summary>
        /// The next two methods return the border and data named ranges, both in the untimed
        /// pattern.
        /// </summary>
        public object GetDraritixControlBlkNamedRangeBorder(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_named_range_border");

            object returnValue = null;

            var startedAt = DateTime.UtcNow;

            try
            {
                // The border and data named ranges are read by separate repository members, so one
                // method never returns the other's range.
                returnValue = UdfRepository.GetDraritixControlBlkNamedRangeBorder(ownerStatic, executionOptionsStatic, blk_code);
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkNamedRangeBorder", null, null, null, startedAt, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null);
            }
        }

        /// <summary>
        /// Same untimed steps as the border function, with the data tag, repository member and log
        /// name.
        /// </summary>
        public object GetDraritixControlBlkNamedRangeData(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_named_range_data");

            object returnValue = null;

            var startedAt = DateTime.UtcNow;

            try
            {
                returnValue = UdfRepository.GetDraritixControlBlkNamedRangeData(ownerStatic, executionOptionsStatic, blk_code);
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkNamedRangeData", null, null, null, startedAt, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null);
            }
        }

        /// <summary>
        /// The next four methods return the before and after hooks for download and upload, all in
        /// the untimed pattern.
        /// </summary>
        public object GetDraritixControlBlkOnAfterDownload(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_on_after_download");

            object returnValue = null;

            var startedAt = DateTime.UtcNow;

            try
            {
                // The after-download setting is looked up by its own member, separate from the
                // before-download one further down.
                returnValue = UdfRepository.GetDraritixControlBlkOnAfterDownload(ownerStatic, executionOptionsStatic, blk_code);
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkOnAfterDownload", null, null, null, startedAt, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null);
            }
        }

        public object GetDraritixControlBlkOnAfterUpload(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_on_after_upload");

            object returnValue = null;

            var startedAt = DateTime.UtcNow;

            try
            {
                // The after-upload setting is logged under GetDraritixControlBlkOnAfterUpload,
                // which keeps it apart in the log from the download hooks.
                returnValue = UdfRepository.GetDraritixControlBlkOnAfterUpload(ownerStatic, executionOptionsStatic, blk_code);
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkOnAfterUpload", null, null, null, startedAt, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null);
            }
        }

        public object GetDraritixControlBlkOnBeforeDownload(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_on_before_download");

            object returnValue = null;

            var startedAt = DateTime.UtcNow;

            try
            {
                // Each hook lookup is an independent call. Reading the before-download setting
                // does not also read the after-download one.
                returnValue = UdfRepository.GetDraritixControlBlkOnBeforeDownload(ownerStatic, executionOptionsStatic, blk_code);
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkOnBeforeDownload", null, null, null, startedAt, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null);
            }
        }

        public object GetDraritixControlBlkOnBeforeUpload(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_on_before_upload");

            object returnValue = null;

            var startedAt = DateTime.UtcNow;

            try
            {
                // Last of the four hooks; as with the others, a throwing lookup is logged with a
                // null result before the exception moves on.
                returnValue = UdfRepository.GetDraritixControlBlkOnBeforeUpload(ownerStatic, executionOptionsStatic, blk_code);
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkOnBeforeUpload", null, null, null, startedAt, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null);
            }
        }

        /// <summary>
        /// Untimed pattern, returning the primary key expression. The method that follows returns
        /// its real-name form through a separate repository call.
        /// </summary>
        public object GetDraritixControlBlkPrimaryKeyExpression(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_primary_key_expression");

            object returnValue = null;

            var startedAt = DateTime.UtcNow;

            try
            {
                // The primary key expression is returned in its stored form. The real-name form
                // comes only from the next method's own repository call.
                returnValue = UdfRepository.GetDraritixControlBlkPrimaryKeyExpression(ownerStatic, executionOptionsStatic, blk_code);
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkPrimaryKeyExpression", null, null, null, startedAt, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null);
            }
        }

        /// <summary>
        /// Same untimed steps, tagged primary_key_expression_real_name. The tag and the log name
        /// are the longest here, and each must be spelled out in full.
        /// </summary>
        public object GetDraritixControlBlkPrimaryKeyExpressionRealName(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_primary_key_expression_real_name");

            object returnValue = null;

            var startedAt = DateTime.UtcNow;

            try
            {
                returnValue = UdfRepository.GetDraritixControlBlkPrimaryKeyExpressionRealName(ownerStatic, executionOptionsStatic, blk_code);
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkPrimaryKeyExpressionRealName", null, null, null, startedAt, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null);
            }
        }

        /// <summary>
        /// The next four methods return the repeat along and direction settings for columns and
        /// rows, all in the untimed pattern.
        /// </summary>
        public object GetDraritixControlBlkRepeatColumnsAlong(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_repeat_columns_along");

            object returnValue = null;

            var startedAt = DateTime.UtcNow;

            try
            {
                // The four repeat settings are read one by one. A caller who needs both the along
                // and direction values for columns makes two function calls, each logged.
                returnValue = UdfRepository.GetDraritixControlBlkRepeatColumnsAlong(ownerStatic, executionOptionsStatic, blk_code);
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkRepeatColumnsAlong", null, null, null, startedAt, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null);
            }
        }

        public object GetDraritixControlBlkRepeatColumnsDirection(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_repeat_columns_direction");

            object returnValue = null;

            var startedAt = DateTime.UtcNow;

            try
            {
                // Column direction is logged under its own name, so its entries stay apart from
                // the column along setting's entries.
                returnValue = UdfRepository.GetDraritixControlBlkRepeatColumnsDirection(ownerStatic, executionOptionsStatic, blk_code);
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkRepeatColumnsDirection", null, null, null, startedAt, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null);
            }
        }

        public object GetDraritixControlBlkRepeatRowsAlong(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_repeat_rows_along");

            object returnValue = null;

            var startedAt = DateTime.UtcNow;

            try
            {
                // The rows-along setting uses the same key and logging as the columns version.
                // Only the tag, the repository member and the log name differ.
                returnValue = UdfRepository.GetDraritixControlBlkRepeatRowsAlong(ownerStatic, executionOptionsStatic, blk_code);
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkRepeatRowsAlong", null, null, null, startedAt, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null);
            }
        }

        public object GetDraritixControlBlkRepeatRowsDirection(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_repeat_rows_direction");

            object returnValue = null;

            var startedAt = DateTime.UtcNow;

            try
            {
                // Last of the repeat settings; the returned value is UnwrapUS's result, the logged
                // one the raw repository value.
                returnValue = UdfRepository.GetDraritixControlBlkRepeatRowsDirection(ownerStatic, executionOptionsStatic, blk_code);
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkRepeatRowsDirection", null, null, null, startedAt, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null);
            }
        }

        /// <summary>
        /// The next four methods return the business object and the select, filter and ordering
        /// clauses, all in the untimed pattern.
        /// </summary>
        public object GetDraritixControlBlkSelectBusinessObject(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_select_business_object");

            object returnValue = null;

            var startedAt = DateTime.UtcNow;

            try
            {
                // The business object and the three clauses after it are separate repository
                // reads, so this method does not combine them into a query.
                returnValue = UdfRepository.GetDraritixControlBlkSelectBusinessObject(ownerStatic, executionOptionsStatic, blk_code);
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkSelectBusinessObject", null, null, null, startedAt, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null);
            }
        }

        public object GetDraritixControlBlkSelectClause(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_select_clause");

            object returnValue = null;

            var startedAt = DateTime.UtcNow;

            try
            {
                // The select clause is returned as stored. Nothing here checks or rewrites its
                // text.
                returnValue = UdfRepository.GetDraritixControlBlkSelectClause(ownerStatic, executionOptionsStatic, blk_code);
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkSelectClause", null, null, null, startedAt, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null);
            }
        }

        public object GetDraritixControlBlkSelectFilterClause(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_select_filter_clause");

            object returnValue = null;

            var startedAt = DateTime.UtcNow;

            try
            {
                // The filter clause comes from its own repository member, independent of the
                // select clause above.
                returnValue = UdfRepository.GetDraritixControlBlkSelectFilterClause(ownerStatic, executionOptionsStatic, blk_code);
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkSelectFilterClause", null, null, null, startedAt, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null);
            }
        }

        public object GetDraritixControlBlkSelectOrderingClause(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_select_ordering_clause");

            object returnValue = null;

            var startedAt = DateTime.UtcNow;

            try
            {
                // The ordering clause is read and logged the same way. Its raw text appears in the
                // log next to blk_code.
                returnValue = UdfRepository.GetDraritixControlBlkSelectOrderingClause(ownerStatic, executionOptionsStatic, blk_code);
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkSelectOrderingClause", null, null, null, startedAt, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null);
            }
        }

        /// <summary>
        /// Untimed pattern. The SQL mode and the SQL statement that follows are fetched
        /// independently, so one call does not read the other's value.
        /// </summary>
        public object GetDraritixControlBlkSqlMode(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_sql_mode");

            object returnValue = null;

            var startedAt = DateTime.UtcNow;

            try
            {
                // The SQL mode is returned as stored. This method does not use it to pick which
                // statement to read.
                returnValue = UdfRepository.GetDraritixControlBlkSqlMode(ownerStatic, executionOptionsStatic, blk_code);
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkSqlMode", null, null, null, startedAt, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null);
            }
        }

        public object GetDraritixControlBlkSqlStatement(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_sql_statement");

            object returnValue = null;

            var startedAt = DateTime.UtcNow;

            try
            {
                // The statement text is logged in full as the raw value, next to blk_code in the
                // input slot.
                returnValue = UdfRepository.GetDraritixControlBlkSqlStatement(ownerStatic, executionOptionsStatic, blk_code);
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {

                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkSqlStatement", null, null, null, startedAt, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null);
            }
        }

        /// <summary>
        /// Untimed pattern, returning the start position on X. It is logged through the shorter
        /// overload, unlike the timed min and max position functions above.
        /// </summary>
        public object GetDraritixControlBlkStartPositionX(string blk_code)
        {
            CheckAccess(ownerStatic, executionOptionsStatic, "fenladex_udf_draritix_control_block_start_position_x");

            object returnValue = null;

            var startedAt = DateTime.UtcNow;

            try
            {
                // The start position on X is read like the untimed settings above, so its log
                // record has no elapsed time, unlike the minimum and maximum on X.
                returnValue = UdfRepository.GetDraritixControlBlkStartPositionX(ownerStatic, executionOptionsStatic, blk_code);
                return UdfUtilities.UnwrapUS(returnValue);
            }
            finally
            {

                // Short overload again: name, three nulls, start time, raw value, null, blk_code,
                // then nine nulls, with no closing false.
                UdfUtilities.HandleExternalAccess(ownerStatic, executionOptionsStatic, "GetDraritixControlBlkStartPositionX", null, null, null, startedAt, returnValue, null, blk_code, null, null, null, null, null, null, null, null, null);
            }
        }

    }
}
