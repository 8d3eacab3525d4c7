/*
 * Builds the column metadata for a tree of entity levels in the JIRA provider by calling
 * AddColumnMetadata once per column and then descending into child levels. Every call forwards the
 * same global state, execution options, container metadata, user name, password and site
 * unchanged, so all columns of one pass are registered against one site and one container. Each
 * descent builds a new column prefix and a new path prefix from the current ones using the same
 * segment value, which keeps the two prefixes in step as the tree deepens. The methods return
 * nothing, so their whole effect comes through AddColumnMetadata and the methods they call below.
 */
using System;

using Draritix.Data;
using Draritix.Data.Providers;
using Draritix.Data.Providers.Atlassian;

using Draritix.Basics;

using LogicNP.CryptoLicensing;

using Newtonsoft.Json.Converters;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Atlassian
{
    /// <summary>
    /// <para type="description">JIRA&#174; provider.</para>
    /// </summary>
    public partial class JiraProvider
        : AtlassianBaseProvider
    {
        /// <summary>
        /// Registers the columns of an entity, including its nested entities.
        /// </summary>
        private void AddEntityColumns(
            GlobalState  gs,
            ExecutionOptions  options,
            DataContainerMetadata     containerMetadata,
            String        user_name,
            String        password,
            String        jira_site,
            String        column_prefix,
            String        path_prefix
        )
        {
            // First of 39 column registrations for this level. Each of them passes column_prefix
            // and path_prefix exactly as received, so these columns belong to the current level
            // rather than a child. This call shares its first value and its column-side value with
            // the last call in AddNestedEntityColumns. It differs in the second value, passes
            // false instead of true, and sets the value that call leaves null, so the same key is
            // registered with different settings at the two levels.
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(5737), DRABEDEX.MON.J(34319), false, column_prefix, DRABEDEX.MON.J(1226978), DRABEDEX.MON.J(516056), path_prefix, null);
            // Only this call and the one above pass false for the flag argument; every later
            // registration in this method passes true.
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(524776), DRABEDEX.MON.J(40336), false, column_prefix, DRABEDEX.MON.J(4391346), DRABEDEX.MON.J(1329722), path_prefix, null);
            // The argument after the column-side value is optional here: this call passes null,
            // while the next one passes a value. Both forms occur throughout the list, so
            // AddColumnMetadata has to handle either. The final argument, by contrast, is null in
            // all 45 registrations across the three methods.
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(4408286), DRABEDEX.MON.J(34457), true, column_prefix, DRABEDEX.MON.J(4408335), null, path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(4408392), DRABEDEX.MON.J(40336), true, column_prefix, DRABEDEX.MON.J(4408415), DRABEDEX.MON.J(4408444), path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(4408469), DRABEDEX.MON.J(40336), true, column_prefix, DRABEDEX.MON.J(4408496), DRABEDEX.MON.J(4408529), path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(4408558), DRABEDEX.MON.J(34861), true, column_prefix, DRABEDEX.MON.J(4408591), DRABEDEX.MON.J(4408632), path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(4408667), DRABEDEX.MON.J(34297), true, column_prefix, DRABEDEX.MON.J(4408714), DRABEDEX.MON.J(4408769), path_prefix, null);
            // These three calls share one second value and all leave the optional argument null.
            // Later calls that reuse the same second value, such as the pair starting at 56, do
            // supply it, so that value does not fix whether the optional argument is set.
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(3095269), DRABEDEX.MON.J(5722), true, column_prefix, DRABEDEX.MON.J(4408818), null, path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(4408841), DRABEDEX.MON.J(5722), true, column_prefix, DRABEDEX.MON.J(4408866), null, path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(4408895), DRABEDEX.MON.J(5722), true, column_prefix, DRABEDEX.MON.J(4408936), null, path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(4408983), DRABEDEX.MON.J(34319), true, column_prefix, DRABEDEX.MON.J(4409002), DRABEDEX.MON.J(544221), path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(4409025), DRABEDEX.MON.J(40336), true, column_prefix, DRABEDEX.MON.J(4409046), DRABEDEX.MON.J(4409071), path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(4409094), DRABEDEX.MON.J(40336), true, column_prefix, DRABEDEX.MON.J(4409117), DRABEDEX.MON.J(1419239), path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(4409144), DRABEDEX.MON.J(34861), true, column_prefix, DRABEDEX.MON.J(4409179), DRABEDEX.MON.J(4409224), path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(4409261), DRABEDEX.MON.J(40336), true, column_prefix, DRABEDEX.MON.J(4409290), DRABEDEX.MON.J(4409325), path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(4409370), DRABEDEX.MON.J(5722), true, column_prefix, DRABEDEX.MON.J(4409407), null, path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(4409450), DRABEDEX.MON.J(5722), true, column_prefix, DRABEDEX.MON.J(4409493), null, path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(4409542), DRABEDEX.MON.J(5722), true, column_prefix, DRABEDEX.MON.J(4409601), null, path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(4409668), DRABEDEX.MON.J(5722), true, column_prefix, DRABEDEX.MON.J(4409687), null, path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(4409710), DRABEDEX.MON.J(5722), true, column_prefix, DRABEDEX.MON.J(4409741), DRABEDEX.MON.J(4409760), path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(4409795), DRABEDEX.MON.J(5722), true, column_prefix, DRABEDEX.MON.J(4409822), DRABEDEX.MON.J(4409853), path_prefix, null);
            // Registrations keep the same shape to the end of the list, and adding a column means
            // adding one more call in this form. The calls run in the order written, so a new line
            // placed here is registered between its neighbours.
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(635207), DRABEDEX.MON.J(34308), true, column_prefix, DRABEDEX.MON.J(4409882), DRABEDEX.MON.J(4409915), path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(4409938), DRABEDEX.MON.J(34861), true, column_prefix, DRABEDEX.MON.J(4409955), DRABEDEX.MON.J(4410010), path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(4410039), DRABEDEX.MON.J(40336), true, column_prefix, DRABEDEX.MON.J(4410068), DRABEDEX.MON.J(4410101), path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(4410132), DRABEDEX.MON.J(40336), true, column_prefix, DRABEDEX.MON.J(4410167), DRABEDEX.MON.J(4410216), path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(4410267), DRABEDEX.MON.J(40336), true, column_prefix, DRABEDEX.MON.J(4410298), DRABEDEX.MON.J(4410335), path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(4410368), DRABEDEX.MON.J(40336), true, column_prefix, DRABEDEX.MON.J(4410413), DRABEDEX.MON.J(4410464), path_prefix, null);
            // Identical in every argument to the second registration in
            // AddReferencedEntityColumns. The two copies differ only in the prefixes they receive,
            // so a change to one should be weighed against the other.
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(723944), DRABEDEX.MON.J(34457), true, column_prefix, DRABEDEX.MON.J(1905367), null, path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(4410511), DRABEDEX.MON.J(40336), true, column_prefix, DRABEDEX.MON.J(4410536), DRABEDEX.MON.J(4410565), path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(937661), DRABEDEX.MON.J(40336), true, column_prefix, DRABEDEX.MON.J(4410592), null, path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(4410607), DRABEDEX.MON.J(34457), true, column_prefix, DRABEDEX.MON.J(4410622), null, path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(3100404), DRABEDEX.MON.J(34457), true, column_prefix, DRABEDEX.MON.J(4410639), null, path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(4410658), DRABEDEX.MON.J(34457), true, column_prefix, DRABEDEX.MON.J(4410687), null, path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(4410720), DRABEDEX.MON.J(34457), true, column_prefix, DRABEDEX.MON.J(4410741), null, path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(538598), DRABEDEX.MON.J(40336), true, column_prefix, DRABEDEX.MON.J(4389734), null, path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(4410766), DRABEDEX.MON.J(40336), true, column_prefix, DRABEDEX.MON.J(4410803), DRABEDEX.MON.J(4410844), path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(4410883), DRABEDEX.MON.J(40336), true, column_prefix, DRABEDEX.MON.J(4410914), DRABEDEX.MON.J(4410949), path_prefix, null);
            // Identical in every argument to the first registration in AddNestedEntityColumns. The
            // same column definition is therefore registered under this level's prefixes and again
            // under the nested segment's prefixes.
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(207282), DRABEDEX.MON.J(40336), true, column_prefix, DRABEDEX.MON.J(1215766), null, path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(123343), DRABEDEX.MON.J(40336), true, column_prefix, DRABEDEX.MON.J(4410982), null, path_prefix, null);

            // Descends into the nested level only after all 39 registrations above, so the columns
            // of the current level are registered before any child columns. The same segment value
            // goes to both AppendColumnPrefix and AppendPathPrefix; passing different values would
            // let a column's name prefix and its path drift apart.
            AddNestedEntityColumns(gs, options, containerMetadata, user_name, password, jira_site, AppendColumnPrefix(column_prefix, DRABEDEX.MON.J(365112)), AppendPathPrefix(path_prefix, DRABEDEX.MON.J(365112)));
            // Three linked branches follow, and they receive identical arguments apart from their
            // segment value. Whatever AddLinkedEntityColumns registers is therefore repeated once
            // per branch, each time under a different pair of prefixes built from the current
            // ones.
            AddLinkedEntityColumns(gs, options, containerMetadata, user_name, password, jira_site, AppendColumnPrefix(column_prefix, DRABEDEX.MON.J(1553686)), AppendPathPrefix(path_prefix, DRABEDEX.MON.J(1553686)));
            AddLinkedEntityColumns(gs, options, containerMetadata, user_name, password, jira_site, AppendColumnPrefix(column_prefix, DRABEDEX.MON.J(4411007)), AppendPathPrefix(path_prefix, DRABEDEX.MON.J(4411007)));
            AddLinkedEntityColumns(gs, options, containerMetadata, user_name, password, jira_site, AppendColumnPrefix(column_prefix, DRABEDEX.MON.J(769558)), AppendPathPrefix(path_prefix, DRABEDEX.MON.J(769558)));
        }

        /// <summary>
        /// Registers the columns of a nested entity.
        /// </summary>
        private void AddNestedEntityColumns(
            GlobalState  gs,
            ExecutionOptions  options,
            DataContainerMetadata     containerMetadata,
            String        user_name,
            String        password,
            String        jira_site,
            String        column_prefix,
            String        path_prefix
        )
        {
            // Four registrations for the nested level, all passing true for the flag and null for
            // the optional argument. Because the prefixes arrive already extended by the caller,
            // these calls look like the top-level ones but land under the nested prefix pair.
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(207282), DRABEDEX.MON.J(40336), true, column_prefix, DRABEDEX.MON.J(1215766), null, path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(4406651), DRABEDEX.MON.J(40336), true, column_prefix, DRABEDEX.MON.J(4411024), null, path_prefix, null);
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(34083), DRABEDEX.MON.J(40336), true, column_prefix, DRABEDEX.MON.J(748532), null, path_prefix, null);
            // Shares its first value and its column-side value with the first registration in
            // AddEntityColumns. Here, though, it passes a different second value, true and no
            // optional value, so the same key carries different settings at this depth.
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(5737), DRABEDEX.MON.J(40336), true, column_prefix, DRABEDEX.MON.J(1226978), null, path_prefix, null);

            // Descends one level further after this level's four columns are registered. Reached
            // from AddEntityColumns, the detail columns end up two segments deep: the nested
            // segment appended by the caller, then this method's own segment appended to both
            // prefixes.
            AddDetailEntityColumns(gs, options, containerMetadata, user_name, password, jira_site, AppendColumnPrefix(column_prefix, DRABEDEX.MON.J(4411043)), AppendPathPrefix(path_prefix, DRABEDEX.MON.J(4411043)));
        }

        /// <summary>
        /// Registers the columns of a referenced entity.
        /// </summary>
        private void AddReferencedEntityColumns(
            GlobalState  gs,
            ExecutionOptions  options,
            DataContainerMetadata     containerMetadata,
            String        user_name,
            String        password,
            String        jira_site,
            String        column_prefix,
            String        path_prefix
        )
        {
            // Uses the same first value as the opening registrations of the other two methods, but
            // with its own column-side value and no optional value. The key therefore maps to a
            // different column-side value at this level than at the top or nested levels.
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(5737), DRABEDEX.MON.J(40336), true, column_prefix, DRABEDEX.MON.J(4411072), null, path_prefix, null);
            // Matches the top-level registration at 64 in every argument, so under these prefixes
            // the column carries the same settings as at the top level.
            AddColumnMetadata(gs, options, containerMetadata, user_name, password, jira_site, DRABEDEX.MON.J(723944), DRABEDEX.MON.J(34457), true, column_prefix, DRABEDEX.MON.J(1905367), null, path_prefix, null);

            // Extends both prefixes by one segment and registers the linked columns beneath this
            // referenced level, after its two own columns. This follows the same pattern the top
            // level uses for its three linked branches.
            AddLinkedEntityColumns(gs, options, containerMetadata, user_name, password, jira_site, AppendColumnPrefix(column_prefix, DRABEDEX.MON.J(2383924)), AppendPathPrefix(path_prefix, DRABEDEX.MON.J(2383924)));
        }
    }
}
