using System;
using System.Linq;
using Draritix.Drive.Repository;

namespace Draritix.Drive.Configuration
{
    /// <summary>
    /// One row with call of the activity of the driver.
    /// </summary>
    public sealed class DriveActivityRow
    {
        private readonly DriveActivityCall call;

        /// <summary>The row around the specified call.</summary>
        public DriveActivityRow(DriveActivityCall call)
        {
            this.call = call;
        }

        /// <summary>The call.</summary>
        public DriveActivityCall Call => call;

        /// <summary>The start of the call.</summary>
        public string Start => Call.StartUtc.ToLocalTime().ToString(
            "HH:mm:ss",
            System.Globalization.CultureInfo.CurrentCulture);

        /// <summary>The duration of the call.</summary>
        public string Time => Call.DurationMs.HasValue
            ? DriveActivityRow.formatMilliseconds(Call.DurationMs.Value)
            : string.Empty;

        /// <summary>The database and connection on which the call was made.</summary>
        public string Connection => Call.Connection ?? string.Empty;

        /// <summary>The action of the call.</summary>
        public string Action => Call.Action ?? string.Empty;

        /// <summary>The web address which was called.</summary>
        public string Address => Call.Address ?? string.Empty;

        /// <summary>The screen or process which caused the call.</summary>
        public string Cause
        {
            get
            {
                (string verb, string what) = Draritix.Drive.Repository.DriveCause.Parse(Call.Cause);

                // Unknown verbs show the raw cause text, or an empty string when there is none.
                string format = verb switch
                {
                    "explorer"  => "fenladex_drv_cause_explorer",
                    "download"  => "fenladex_drv_cause_download",
                    "upload"    => "fenladex_drv_cause_upload",
                    "newfolder" => "fenladex_drv_cause_newfolder",
                    "delete"    => "fenladex_drv_cause_delete",
                    "move"      => "fenladex_drv_cause_move",
                    "search"    => "fenladex_drv_cause_search",
                    "poller"    => "fenladex_drv_cause_poller",
                    _           => null
                };

                // An empty target is replaced by the generic drive text, so the sentence never has
                // a blank.
                return format != null
                    ? DriveTexts.Current.Format(format, what.Length == 0 ? DriveTexts.Current.Get("fenladex_drv_cm_drive") : what)
                    : Call.Cause ?? string.Empty;
            }
        }

        /// <summary>Whether the call was not asked for.</summary>
        public bool NotAskedFor => Call.NotAskedFor;

        /// <summary>The result of the call.</summary>
        public string Result => Call.Result;

        /// <summary>The result of the call, including the http code when known.</summary>
        public string ResultWithCode => Call.HttpStatusCode.HasValue && !Call.Running
            ? $"{Call.Result} ({Call.HttpStatusCode.Value.ToString(System.Globalization.CultureInfo.InvariantCulture)})"
            : Call.Result;

        /// <summary>Whether the call failed.</summary>
        public bool Failed => Call.Failed;

        /// <summary>One line about the call, tab separated, to copy the whole activity.</summary>
        public string ToCopyLine()
        {
            // Empty columns are kept so the tabs stay aligned across rows. Unlike Description, the
            // copy line includes Action and the HTTP code.
            var columns = new[] { Start, Time, Connection, Action, Address, Cause, ResultWithCode };

            const char tab = '\t';

            return string.Join(tab, columns);
        }

        /// <summary>One line about the call.</summary>
        public string Description => string.Join(
            ", ",
            new[] { Start, Time, Connection, Address, Cause, Result }
                .Where(a => a.Length > 0));

        private static string formatMilliseconds(double milliseconds)
        {
            // 850 gives "850 ms" and 1234 gives "1.2 s". A value just under 1000, such as 999.6,
            // rounds to "1000 ms".
            return milliseconds < 1000
                ? $"{milliseconds:0} ms"
                : $"{milliseconds / 1000.0:0.0} s";
        }
    }
}
