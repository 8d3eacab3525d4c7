/*
 * Registers fixed sets of columns for nested JSON shapes and builds a cached list of predefined
 * views. Each Define method walks a fixed list of name, type and property keys resolved through
 * DRABEDEX.MON.J. It passes every triple to GAG with the same catalog, schema, table, base path
 * and parent label, nullable set to true, and null in the slot after the property.
 * DefinePermissionColumns also descends into nested objects: it extends basePath and parentLabel
 * with VIE and AIE, hands two of the results to VRE, and recurses into DefineUserColumns for a
 * third. GetViews builds its list once under a lock and returns that same instance to every later
 * caller.
 */
using System;
using System.Data.Common;

using Draritix.Basics;

using Newtonsoft.Json.Linq;

using TimeSpan = System.TimeSpan;

namespace Draritix.Data.Providers.Atlassian
{
    public partial class JiraProvider
        : AtlassianBaseProvider
    {
        /// <summary>
        /// Registers seven columns in this order, all under the caller's tableName, basePath and
        /// parentLabel, so the caller alone decides where they are placed; five of the seven share
        /// type key 40336, while the fifth and sixth use other type keys.
        /// </summary>
        private void DefineBasicColumns(
            GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata metadata, string catalog, string schema,
            string tableName, string basePath, string parentLabel)
        {
            var name1 = DRABEDEX.MON.J(5737);
            var type1 = DRABEDEX.MON.J(40336);
            // One local feeds every call below, so all seven columns are nullable; to change a
            // single column, pass a literal in that call instead of editing this shared value.
            var nullable = true;
            var property1 = DRABEDEX.MON.J(4420959);
            // Name and property come from separate keys, so a column's name and the property it
            // reads can be changed independently; the argument after the property is null in every
            // call in this file.
            GAG(owner, executionOptions, metadata, catalog, schema, tableName,
                name1,
                type1,
                nullable,
                basePath,
                property1,
                null,
                parentLabel);
            var name2 = DRABEDEX.MON.J(207282);
            var type2 = DRABEDEX.MON.J(40336);
            var property2 = DRABEDEX.MON.J(4442912);
            GAG(owner, executionOptions, metadata, catalog, schema, tableName,
                name2,
                type2,
                nullable,
                basePath,
                property2,
                null,
                parentLabel);
            var name3 = DRABEDEX.MON.J(4406651);
            var type3 = DRABEDEX.MON.J(40336);
            var property3 = DRABEDEX.MON.J(4442981);
            GAG(owner, executionOptions, metadata, catalog, schema, tableName,
                name3,
                type3,
                nullable,
                basePath,
                property3,
                null,
                parentLabel);
            var name4 = DRABEDEX.MON.J(34083);
            var type4 = DRABEDEX.MON.J(40336);
            var property4 = DRABEDEX.MON.J(4421010);
            GAG(owner, executionOptions, metadata, catalog, schema, tableName,
                name4,
                type4,
                nullable,
                basePath,
                property4,
                null,
                parentLabel);
            var name5 = DRABEDEX.MON.J(4406896);
            var type5 = DRABEDEX.MON.J(34861);
            var property5 = DRABEDEX.MON.J(4443052);
            GAG(owner, executionOptions, metadata, catalog, schema, tableName,
                name5,
                type5,
                nullable,
                basePath,
                property5,
                null,
                parentLabel);
            var name6 = DRABEDEX.MON.J(4407143);
            var type6 = DRABEDEX.MON.J(34319);
            var property6 = DRABEDEX.MON.J(4443175);
            GAG(owner, executionOptions, metadata, catalog, schema, tableName,
                name6,
                type6,
                nullable,
                basePath,
                property6,
                null,
                parentLabel);
            var name7 = DRABEDEX.MON.J(4443244);
            var type7 = DRABEDEX.MON.J(40336);
            var property7 = DRABEDEX.MON.J(4443261);
            GAG(owner, executionOptions, metadata, catalog, schema, tableName,
                name7,
                type7,
                nullable,
                basePath,
                property7,
                null,
                parentLabel);
        }

        /// <summary>
        /// Registers eight flat columns under the given path, then three nested branches whose
        /// paths and labels are built from the current ones, so the nesting depth grows with each
        /// level the caller has already added.
        /// </summary>
        private void DefinePermissionColumns(
            GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata metadata, string catalog, string schema,
            string tableName, string basePath, string parentLabel)
        {
            // Shared by all eight calls, so every permission column is passed as nullable.
            var nullable = true;
            // The name key here is the same one DefineBasicColumns uses for its first column, but
            // the property key differs, so both tables can expose a column of that name read from
            // different properties.
            var name1 = DRABEDEX.MON.J(5737);
            var property1 = DRABEDEX.MON.J(4443328);
            var type1 = DRABEDEX.MON.J(40336);
            GAG(owner, executionOptions, metadata, catalog, schema, tableName,
                name1,
                type1,
                nullable,
                basePath,
                property1,
                null,
                parentLabel);
            var name2 = DRABEDEX.MON.J(631657);
            var type2 = DRABEDEX.MON.J(40336);
            var property2 = DRABEDEX.MON.J(4443387);
            GAG(owner, executionOptions, metadata, catalog, schema, tableName,
                name2,
                type2,
                nullable,
                basePath,
                property2,
                null,
                parentLabel);
            var name3 = DRABEDEX.MON.J(723944);
            var type3 = DRABEDEX.MON.J(34457);
            var property3 = DRABEDEX.MON.J(4443595);
            GAG(owner, executionOptions, metadata, catalog, schema, tableName,
                name3,
                type3,
                nullable,
                basePath,
                property3,
                null,
                parentLabel);
            var name4 = DRABEDEX.MON.J(4410607);
            var type4 = DRABEDEX.MON.J(34457);
            var property4 = DRABEDEX.MON.J(4443688);
            GAG(owner, executionOptions, metadata, catalog, schema, tableName,
                name4,
                type4,
                nullable,
                basePath,
                property4,
                null,
                parentLabel);
            var name5 = DRABEDEX.MON.J(4443791);
            var type5 = DRABEDEX.MON.J(34457);
            var property5 = DRABEDEX.MON.J(4443806);
            GAG(owner, executionOptions, metadata, catalog, schema, tableName,
                name5,
                type5,
                nullable,
                basePath,
                property5,
                null,
                parentLabel);
            var name6 = DRABEDEX.MON.J(4444050);
            var type6 = DRABEDEX.MON.J(40336);
            var property6 = DRABEDEX.MON.J(4444069);
            GAG(owner, executionOptions, metadata, catalog, schema, tableName,
                name6,
                type6,
                nullable,
                basePath,
                property6,
                null,
                parentLabel);
            var name7 = DRABEDEX.MON.J(4444545);
            var type7 = DRABEDEX.MON.J(34319);
            var property7 = DRABEDEX.MON.J(4444578);
            GAG(owner, executionOptions, metadata, catalog, schema, tableName,
                name7,
                type7,
                nullable,
                basePath,
                property7,
                null,
                parentLabel);
            var name8 = DRABEDEX.MON.J(4444956);
            var type8 = DRABEDEX.MON.J(40336);
            var property8 = DRABEDEX.MON.J(4444971);
            GAG(owner, executionOptions, metadata, catalog, schema, tableName,
                name8,
                type8,
                nullable,
                basePath,
                property8,
                null,
                parentLabel);
            // VIE and AIE are given the same key, so each nested entry's path and label are built
            // from one key; giving a different key to only one of them would make the path and the
            // label disagree.
            VRE(owner, executionOptions, metadata, catalog, schema, tableName, VIE(basePath, DRABEDEX.MON.J(2383924)), AIE(parentLabel, DRABEDEX.MON.J(2383924)));
            VRE(owner, executionOptions, metadata, catalog, schema, tableName, VIE(basePath, DRABEDEX.MON.J(4412076)), AIE(parentLabel, DRABEDEX.MON.J(4412076)));
            // Reuses DefineUserColumns for a nested object, so a column added there appears both
            // here, under the extended path and label, and wherever else that method is called.
            DefineUserColumns(owner, executionOptions, metadata, catalog, schema, tableName, VIE(basePath, DRABEDEX.MON.J(1416541)), AIE(parentLabel, DRABEDEX.MON.J(1416541)));
        }

        /// <summary>
        /// Registers two columns under whatever path and label the caller passes;
        /// DefinePermissionColumns calls it with a path and label already extended by VIE and AIE,
        /// so edits here change that nested branch too.
        /// </summary>
        private void DefineUserColumns(
            GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata metadata, string catalog, string schema,
            string tableName, string basePath, string parentLabel)
        {
            var nullable = true;
            var name1 = DRABEDEX.MON.J(348186);
            var type1 = DRABEDEX.MON.J(40336);
            var property1 = DRABEDEX.MON.J(4445052);
            GAG(owner, executionOptions, metadata, catalog, schema, tableName,
                name1,
                type1,
                nullable,
                basePath,
                property1,
                null,
                parentLabel);
            var name2 = DRABEDEX.MON.J(122108);
            var type2 = DRABEDEX.MON.J(40336);
            var property2 = DRABEDEX.MON.J(4445204);
            GAG(owner, executionOptions, metadata, catalog, schema, tableName,
                name2,
                type2,
                nullable,
                basePath,
                property2,
                null,
                parentLabel);
        }

        /// <summary>
        /// Registers six columns under the given path, then one nested entry through VNE; the first
        /// two columns use type key 34861 and the rest use 40336.
        /// </summary>
        private void DefineUserDetailColumns(
            GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata metadata, string catalog, string schema,
            string tableName, string basePath, string parentLabel)
        {
            var nullable = true;
            var name1 = DRABEDEX.MON.J(536757);
            var type1 = DRABEDEX.MON.J(34861);
            var property1 = DRABEDEX.MON.J(4445360);
            GAG(owner, executionOptions, metadata, catalog, schema, tableName,
                name1,
                type1,
                nullable,
                basePath,
                property1,
                null,
                parentLabel);
            var name2 = DRABEDEX.MON.J(4445441);
            var type2 = DRABEDEX.MON.J(34861);
            var property2 = DRABEDEX.MON.J(4445472);
            GAG(owner, executionOptions, metadata, catalog, schema, tableName,
                name2,
                type2,
                nullable,
                basePath,
                property2,
                null,
                parentLabel);
            // This name key is also used by the fourth column of DefineBasicColumns, here paired
            // with a different property key.
            var name3 = DRABEDEX.MON.J(34083);
            var type3 = DRABEDEX.MON.J(40336);
            var property3 = DRABEDEX.MON.J(4412185);
            GAG(owner, executionOptions, metadata, catalog, schema, tableName,
                name3,
                type3,
                nullable,
                basePath,
                property3,
                null,
                parentLabel);
            var name4 = DRABEDEX.MON.J(524776);
            var type4 = DRABEDEX.MON.J(40336);
            var property4 = DRABEDEX.MON.J(4412142);
            GAG(owner, executionOptions, metadata, catalog, schema, tableName,
                name4,
                type4,
                nullable,
                basePath,
                property4,
                null,
                parentLabel);
            var name5 = DRABEDEX.MON.J(4445569);
            var type5 = DRABEDEX.MON.J(40336);
            var property5 = DRABEDEX.MON.J(4445600);
            GAG(owner, executionOptions, metadata, catalog, schema, tableName,
                name5,
                type5,
                nullable,
                basePath,
                property5,
                null,
                parentLabel);
            var name6 = DRABEDEX.MON.J(4440163);
            var type6 = DRABEDEX.MON.J(40336);
            var property6 = DRABEDEX.MON.J(4445723);
            GAG(owner, executionOptions, metadata, catalog, schema, tableName,
                name6,
                type6,
                nullable,
                basePath,
                property6,
                null,
                parentLabel);
            // Unlike the nested calls in DefinePermissionColumns, the label here is built by AIE
            // from null rather than from parentLabel, while the path is still built from basePath.
            VNE(owner, executionOptions, metadata, catalog, schema, tableName, VIE(basePath, DRABEDEX.MON.J(4412795)), AIE(null, DRABEDEX.MON.J(4412795)));
        }

        /// <summary>
        /// Gets all the views for JIRA.
        /// </summary>
        public override PredefinedQueryDefinitions GetViews(GlobalState owner, ExecutionOptions executionOptions)
        {
            // The first check skips the lock once the list exists, so later calls return without
            // blocking; only the owner and executionOptions of the call that builds the list
            // affect its contents, and later arguments are ignored.
            if (views == null)
            {
                lock (viewsLock)
                {
                    // Checked again inside the lock because another thread may have built the list
                    // while this one waited; without this check two threads could each build and
                    // assign a list.
                    if (views == null)
                    {
                        // Read once here so the view below is added under the same catalog value
                        // for the whole build.
                        var catalog = MainCatalog;

                        // The list starts from the base provider's views, so this provider returns
                        // those plus the one added below.
                        var defs = base.GetViews(owner, executionOptions);

                        // Adds exactly one view to the base list, under MainCatalog and with the
                        // flag argument false; its name, query and other text come from
                        // DRABEDEX.MON.J keys.
                        defs.Add(owner, executionOptions, null, catalog, DRABEDEX.MON.J(126489), DRABEDEX.MON.J(4445786), false, DRABEDEX.MON.J(4445799), DRABEDEX.MON.J(4446115));

                        // views is assigned only after the extra view has been added, so a thread
                        // that sees it non-null outside the lock never gets a list that is missing
                        // that view. Moving this assignment above the Add would break that.
                        views = defs;
                    }
                }
            }

            // Returns the cached instance itself, so every caller shares one list object.
            return views;
        }
    }
}
