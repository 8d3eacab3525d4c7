/*
 * Builds display text and a move timestamp string for a division row. The timestamp reflects the
 * later of the move date and the HR link/unlink date.
 */
using Draritix.Basics;

using Newtonsoft.Json;

namespace Exact.Web.Api.Models.SystemDivision
{
    public partial class Row
    {
        private int code;
        private string customerCode;

        [JsonIgnore]
        public string Label => $"{HID} - {Description} ({Code})";

        /// <summary>
        /// The suffix used when neither date is set. It is internal, so other code can recognise
        /// this case.
        /// </summary>
        internal const string DIVISION_TIMESTAMP_NEVER_MOVED = "never-moved";

        // Move prefix.
        private const string DIVISION_TIMESTAMP_MOVE_PREFIX = "move-";
        private const string DIVISION_TIMESTAMP_HR_UNLINK_PREFIX = "hr-";
        /// <summary>
        /// This format has 14 digits and no separators, from year down to second, so equal values
        /// of the same kind compare as equal strings.
        /// </summary>
        private const string DIVISION_TIMESTAMP_DT_FORMAT = "yyyyMMddHHmmss";

        /// <summary>
        /// Returns the prefix plus a suffix. With prefix "env-", no dates gives "env-never-moved",
        /// and only a move date gives "env-move-" followed by 14 digits. The owner and options
        /// parameters are not used here.
        /// </summary>
        public string GetMoveTimestampEnvironment(GlobalState owner, ExecutionOptions executionOptions, string moveTimestampEnvironmentPrefix)
        {
            if (!DivisionHRLinkUnlinkDate.HasValue
                && !DivisionMoveDate.HasValue)
                return moveTimestampEnvironmentPrefix + DIVISION_TIMESTAMP_NEVER_MOVED;

            if (!DivisionHRLinkUnlinkDate.HasValue
                && DivisionMoveDate.HasValue)
            {
                string lastMoveTimestamp = DivisionMoveDate.Value.ToString(DIVISION_TIMESTAMP_DT_FORMAT);
                return moveTimestampEnvironmentPrefix + DIVISION_TIMESTAMP_MOVE_PREFIX + lastMoveTimestamp;
            }

            if (DivisionHRLinkUnlinkDate.HasValue
                && !DivisionMoveDate.HasValue)
            {
                string lastMoveTimestamp = DivisionHRLinkUnlinkDate.Value.ToString(DIVISION_TIMESTAMP_DT_FORMAT);
                return moveTimestampEnvironmentPrefix + DIVISION_TIMESTAMP_HR_UNLINK_PREFIX + lastMoveTimestamp;
            }

            // Both dates are set at this point. The HR date wins only if it is strictly later, so
            // equal dates produce the "move-" form.
            if (DivisionHRLinkUnlinkDate.Value > DivisionMoveDate.Value)
            {
                string lastMoveTimestamp = DivisionHRLinkUnlinkDate.Value.ToString(DIVISION_TIMESTAMP_DT_FORMAT);
                return moveTimestampEnvironmentPrefix + DIVISION_TIMESTAMP_HR_UNLINK_PREFIX + lastMoveTimestamp;
            }
            else
            {
                string lastMoveTimestamp = DivisionMoveDate.Value.ToString(DIVISION_TIMESTAMP_DT_FORMAT);
                return moveTimestampEnvironmentPrefix + DIVISION_TIMESTAMP_MOVE_PREFIX + lastMoveTimestamp;
            }
        }
    }
}
