/*
 * Builds the Jira provider's column metadata for work-log and time-log data, with one private
 * method per data shape. Each method hands a fixed series of entries to AddContainerBody, passing
 * the caller's globalState, executionOptions, metadata, catalog, schema and tableName unchanged to
 * every call. As a result, all entries target the same table and differ only in their J-supplied
 * arguments and the column prefix. Nested shapes come from calling another shape's method with a
 * prefix extended through AppendPrefix and remarks built by AppendRemarks, so one shape's entries
 * can appear under another's prefix. Calls run in source order, one after another, against the one
 * metadata object.
 */
using Draritix.Basics;

using Newtonsoft.Json.Linq;
using static DRABEDEX.MON;

namespace Draritix.Data.Providers.Atlassian
{
    /// <summary>
    /// Implements the Atlassian JiraProvider provider metadata handling.
    /// </summary>
    public partial class JiraProvider : AtlassianBaseProvider
    {
        /// <summary>
        /// Sends three entries to AddContainerBody under the caller's prefix and remarks. It nests
        /// no other shape, so the entries from this method are only these three rows.
        /// </summary>
        private void ClosedBasicQueryAndContainerMetadata(
            GlobalState                     globalState,
            ExecutionOptions                executionOptions,
            DataContainerMetadata           metadata,
            string                          catalog,
            string                          schema,
            string                          tableName,
            string                          columnPrefix,
            string                          remarks
            )
        {
            // All three calls here share the same second J argument, J(40336), and the flag true.
            // They differ only in the first and the descriptive J value passed after the prefix.
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(95232), J(40336), true, columnPrefix, J(4420294), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(4437928), J(40336), true, columnPrefix, J(4437951), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(4438034), J(40336), true, columnPrefix, J(4438053), null, remarks);
        }

        /// <summary>
        /// Sends five entries to AddContainerBody for the list form of the shape above. None of its
        /// five first-J keys are reused by ClosedBasicQueryAndContainerMetadata, though J(5737) and
        /// J(34083) do recur in other methods of this file.
        /// </summary>
        private void ClosedBasicQueryAndContainerMetadataList(
            GlobalState                     globalState,
            ExecutionOptions                executionOptions,
            DataContainerMetadata           metadata,
            string                          catalog,
            string                          schema,
            string                          tableName,
            string                          columnPrefix,
            string                          remarks
            )
        {
            // J(5737) and J(34083) also open TimeLogsBasicQueryAndContainerMetadata, paired there
            // with different trailing J values. The same first argument can therefore appear under
            // several shapes, told apart by prefix and trailing argument.
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(5737), J(40336), true, columnPrefix, J(4436700), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(34083), J(40336), true, columnPrefix, J(4436765), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(4436834), J(40336), true, columnPrefix, J(4436851), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(4436920), J(40336), true, columnPrefix, J(4436937), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(4437016), J(40336), true, columnPrefix, J(4437037), null, remarks);
        }

        /// <summary>
        /// Smallest nested shape, with a single entry. TimeLogsBasicQueryAndContainerMetadata calls
        /// it, so the prefix it receives has already been extended at least once.
        /// </summary>
        private void TimeLogsQueryAndContainerMetadata(
            GlobalState                     globalState,
            ExecutionOptions                executionOptions,
            DataContainerMetadata           metadata,
            string                          catalog,
            string                          schema,
            string                          tableName,
            string                          columnPrefix,
            string                          remarks
            )
        {
            // J(348186) is also the first argument of entries in
            // TimeLoggedQueryAndContainerMetadata, WorkLogsBasicQueryAndContainerMetadata and
            // WorkLoggedQueryAndContainerMetadata, each under its own prefix.
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(348186), J(40336), true, columnPrefix, J(4438134), null, remarks);
        }

        /// <summary>
        /// Sends five entries of its own, then nests TimeLogsQueryAndContainerMetadata beneath
        /// them. Through that nesting, its rows and its child's row all go to the same table's
        /// metadata.
        /// </summary>
        private void TimeLogsBasicQueryAndContainerMetadata(
            GlobalState                     globalState,
            ExecutionOptions                executionOptions,
            DataContainerMetadata           metadata,
            string                          catalog,
            string                          schema,
            string                          tableName,
            string                          columnPrefix,
            string                          remarks
            )
        {
            // Unlike most calls in this file, this one passes J(34319) rather than J(40336) as the
            // second J argument. The two calls after the next one pass J(34861) in that position.
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(5737), J(34319), true, columnPrefix, J(4422159), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(34083), J(40336), true, columnPrefix, J(4422214), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(207282), J(40336), true, columnPrefix, J(4422273), null, remarks);
            // This call and the next share J(34861) as their second argument.
            // WorkLoggedNonFreeQueryAndContainerMetadata uses that same value for each of its
            // seven direct calls.
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(3249092), J(34861), true, columnPrefix, J(4422438), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(378403), J(34861), true, columnPrefix, J(4422543), null, remarks);

            // The nested call gets AppendPrefix(columnPrefix, J(121195)), so for a caller prefix p
            // its single entry sits under p extended by that segment. Remarks are rebuilt from
            // null plus the segment, so the remarks this method received are not carried into the
            // child.
            TimeLogsQueryAndContainerMetadata(
                globalState,
                executionOptions,
                metadata,
                catalog,
                schema,
                tableName,
                AppendPrefix(columnPrefix, J(121195)),
                AppendRemarks(null, J(121195)));
        }

        /// <summary>
        /// Top of the deepest chain in this file. It sends two entries directly, then nests three
        /// shapes, each under its own segment appended to columnPrefix. Through
        /// TimeLogsBasicQueryAndContainerMetadata the prefix grows twice: first by J(523642), then
        /// by J(121195).
        /// </summary>
        private void TimeLoggedQueryAndContainerMetadata(
            GlobalState                     globalState,
            ExecutionOptions                executionOptions,
            DataContainerMetadata           metadata,
            string                          catalog,
            string                          schema,
            string                          tableName,
            string                          columnPrefix,
            string                          remarks
            )
        {
            // The two direct entries use the caller's unmodified prefix and remarks, as in every
            // shape in this file. Only the nested calls below change them.
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(5737), J(40336), true, columnPrefix, J(4438171), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(348186), J(40336), true, columnPrefix, J(4438264), null, remarks);

            // BasicQueryAndContainerMetadata receives the same metadata and table arguments. Its
            // entries differ from the ones above only through the J(504583) prefix segment and
            // remarks built from null.
            BasicQueryAndContainerMetadata(
                globalState,
                executionOptions,
                metadata,
                catalog,
                schema,
                tableName,
                AppendPrefix(columnPrefix, J(504583)),
                AppendRemarks(null, J(504583)));

            // Nests the five time-log entries plus their own nested child, all under the J(523642)
            // segment added to this method's prefix.
            TimeLogsBasicQueryAndContainerMetadata(
                globalState,
                executionOptions,
                metadata,
                catalog,
                schema,
                tableName,
                AppendPrefix(columnPrefix, J(523642)),
                AppendRemarks(null, J(523642)));

            // Nests the single non-free time-log entry under the J(383701) segment. As with the
            // two calls before it, the remarks start from null rather than from this method's
            // remarks.
            TimeLogsNonFreeQueryAndContainerMetadata(
                globalState,
                executionOptions,
                metadata,
                catalog,
                schema,
                tableName,
                AppendPrefix(columnPrefix, J(383701)),
                AppendRemarks(null, J(383701)));
        }

        /// <summary>
        /// A single entry, added only when a caller nests this shape. In this file,
        /// TimeLoggedQueryAndContainerMetadata is that caller.
        /// </summary>
        private void TimeLogsNonFreeQueryAndContainerMetadata(
            GlobalState                     globalState,
            ExecutionOptions                executionOptions,
            DataContainerMetadata           metadata,
            string                          catalog,
            string                          schema,
            string                          tableName,
            string                          columnPrefix,
            string                          remarks
            )
        {
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(34083), J(40336), true, columnPrefix, J(4439718), null, remarks);
        }

        /// <summary>
        /// Sends six direct entries and nests nothing, so the caller's prefix and remarks apply to
        /// each of the six unchanged.
        /// </summary>
        private void WorkLogsBasicQueryAndContainerMetadata(
            GlobalState                     globalState,
            ExecutionOptions                executionOptions,
            DataContainerMetadata           metadata,
            string                          catalog,
            string                          schema,
            string                          tableName,
            string                          columnPrefix,
            string                          remarks
            )
        {
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(348186), J(40336), true, columnPrefix, J(4417862), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(636390), J(40336), true, columnPrefix, J(4417917), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(1415764), J(40336), true, columnPrefix, J(4418073), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(4402056), J(40336), true, columnPrefix, J(4418182), null, remarks);
            // Fifth of six calls, and the only one in this method that passes J(34319) as the
            // second J argument. The other five pass J(40336).
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(4418289), J(34319), true, columnPrefix, J(4418306), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(3166551), J(40336), true, columnPrefix, J(4418425), null, remarks);
        }

        /// <summary>
        /// Sends eight direct entries with no nesting. Every one passes J(40336) and the caller's
        /// prefix and remarks.
        /// </summary>
        private void WorkLoggedQueryAndContainerMetadata(
            GlobalState                     globalState,
            ExecutionOptions                executionOptions,
            DataContainerMetadata           metadata,
            string                          catalog,
            string                          schema,
            string                          tableName,
            string                          columnPrefix,
            string                          remarks
            )
        {
            // J(5737), J(122108), J(34083) and J(348186) are first arguments that other shapes in
            // this file also use. They are kept apart here by the distinct trailing J values and
            // by whatever prefix the caller supplies.
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(5737), J(40336), true, columnPrefix, J(4439755), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(122108), J(40336), true, columnPrefix, J(4439885), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(34083), J(40336), true, columnPrefix, J(4439914), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(42777), J(40336), true, columnPrefix, J(4439989), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(348186), J(40336), true, columnPrefix, J(4440078), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(4440163), J(40336), true, columnPrefix, J(4440188), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(4440281), J(40336), true, columnPrefix, J(4440296), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(4440311), J(40336), true, columnPrefix, J(4440338), null, remarks);
        }

        /// <summary>
        /// Sends seven entries, each with J(34861) as the second J argument, then nests
        /// DeprecatedBasicQueryAndContainerMetadata under the J(4441498) segment.
        /// </summary>
        private void WorkLoggedNonFreeQueryAndContainerMetadata(
            GlobalState                     globalState,
            ExecutionOptions                executionOptions,
            DataContainerMetadata           metadata,
            string                          catalog,
            string                          schema,
            string                          tableName,
            string                          columnPrefix,
            string                          remarks
            )
        {
            // Each of the seven calls passes a distinct first J value and its own trailing J
            // value. Reordering them changes only the sequence in which AddContainerBody receives
            // them.
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(4440407), J(34861), true, columnPrefix, J(4440434), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(4440553), J(34861), true, columnPrefix, J(4440584), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(4440699), J(34861), true, columnPrefix, J(4440746), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(4440865), J(34861), true, columnPrefix, J(4440896), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(4441019), J(34861), true, columnPrefix, J(4441058), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(4441151), J(34861), true, columnPrefix, J(4441190), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(4441340), J(34861), true, columnPrefix, J(4441377), null, remarks);

            // This nested call builds its remarks from the remarks this method received rather
            // than from null. Every other nested call in this file builds them from null, so here
            // the caller's remarks reach the child's entries along with the segment.
            DeprecatedBasicQueryAndContainerMetadata(
                globalState,
                executionOptions,
                metadata,
                catalog,
                schema,
                tableName,
                AppendPrefix(columnPrefix, J(4441498)),
                AppendRemarks(remarks, J(4441498)));
        }

        /// <summary>
        /// Sends eight direct entries with no nesting. It shares its first two keys, J(122108) and
        /// J(1215791), and its last key, J(4442440), with
        /// NonFreeWorkLoggedBasicQueryAndContainerMetadata.
        /// </summary>
        private void WorkLoggedBasicQueryAndContainerMetadata(
            GlobalState                     globalState,
            ExecutionOptions                executionOptions,
            DataContainerMetadata           metadata,
            string                          catalog,
            string                          schema,
            string                          tableName,
            string                          columnPrefix,
            string                          remarks
            )
        {
            // The trailing J values differ from those of the matching calls in
            // NonFreeWorkLoggedBasicQueryAndContainerMetadata, even where the first argument is
            // the same.
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(122108), J(40336), true, columnPrefix, J(4441549), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(1215791), J(40336), true, columnPrefix, J(4441592), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(4412323), J(40336), true, columnPrefix, J(4441653), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(4412655), J(40336), true, columnPrefix, J(4441847), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(4442023), J(40336), true, columnPrefix, J(4442032), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(4442212), J(40336), true, columnPrefix, J(4442221), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(4442338), J(40336), true, columnPrefix, J(4442357), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(4442440), J(40336), true, columnPrefix, J(4442451), null, remarks);
        }

        /// <summary>
        /// Sends four direct entries. Three of its first-J keys also appear in
        /// WorkLoggedBasicQueryAndContainerMetadata, while J(4442642) appears only here.
        /// </summary>
        private void NonFreeWorkLoggedBasicQueryAndContainerMetadata(
            GlobalState                     globalState,
            ExecutionOptions                executionOptions,
            DataContainerMetadata           metadata,
            string                          catalog,
            string                          schema,
            string                          tableName,
            string                          columnPrefix,
            string                          remarks
            )
        {
            // Matching keys here are paired with their own trailing J values, for example
            // J(4442526) rather than J(4441549) after J(122108). Each call still passes true, null
            // and the caller's prefix and remarks, like every AddContainerBody call in this file.
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(122108), J(40336), true, columnPrefix, J(4442526), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(1215791), J(40336), true, columnPrefix, J(4442575), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(4442642), J(40336), true, columnPrefix, J(4442655), null, remarks);
            AddContainerBody(globalState, executionOptions, metadata, catalog, schema, tableName, J(4442440), J(40336), true, columnPrefix, J(4442831), null, remarks);
        }
    }
}
