using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data.Providers.Http;

namespace Draritix.Data.Providers.Postman;

public partial class PostmanProvider : HttpBasedProvider
{
    /// <summary>
    /// Create sample SQL statements for the tables of this provider.
    /// </summary>
    /// <param name="gs">Global state.</param>
    /// <param name="eo">Execution options.</param>
    /// <param name="astStep">Context for obtaining information from the SQL statement.</param>
    /// <param name="rowCount">Maximum number of rows in the sample.</param>
    /// <returns>SQL statements as a sample.</returns>
    protected override IEnumerable<string> GetSampleSqlStatements(
        GlobalState gs,
        ExecutionOptions eo,
        SqlExecutionStep astStep,
        long? rowCount
    )
    {
        // The Items sample is yielded before any general sample, so it comes first in the list
        // shown to the user.
        yield return ConstructSampleSqlStatement(
            gs,
            eo,
            astStep,
            this.MainCatalog,
            "Postman",
            "Items",
            null,
            rowCount,
            "{res:fenladex_pmn_sample_query_items}",
            "https://docs.example/2017R2/postman-data-model/webhelp/postman-connector-postman-projects.html",
            null
        );

        // The general samples from the base provider follow, in the order the base class yields
        // them.
        foreach (var sampleSqlStatement in base.GetSampleSqlStatements(
                     gs,
                     eo,
                     astStep,
                     rowCount
                 )
                )
        {
            yield return sampleSqlStatement;
        }
    }

    /// <summary>
    /// Converts collection item groups to a flat structure with paths.
    /// 
    /// Nested item groups (so group in a group) are flattened.
    /// The full path for all items down the structure is given including the path to the item group itself.
    /// 
    /// Naming conventions in the Postman project structure are not that strict.
    /// </summary>
    private IEnumerable<(string path, ItemGroup itemGroup)> ItemGroupsToItems(
        GlobalState gs,
        ExecutionOptions eo,
        ItemsAndGroups itemsAndGroups,
        string path
    )
    {
        foreach (var itemGroup in itemsAndGroups.ItemGroups)
        {
            /*
             * Groups without a name are skipped.
             */
            if (string.IsNullOrEmpty(itemGroup.Name))
            {
                // Skipping an unnamed group also drops every group nested inside it, since the
                // recursion below never runs for it.
                continue;
            }

            // Each name is prefixed with a slash. A top-level group "A" gets "/A", and its child
            // "B" gets "/A/B".
            var other = "/" + itemGroup.Name;

            string newPath;

            if (!string.IsNullOrEmpty(path))
            {
                newPath = path + other;
            }
            else
            {
                newPath = other;
            }

            // The group is yielded before its nested groups, so a parent always precedes its
            // descendants.
            yield return (newPath, itemGroup);

            foreach (var (nestedPath, nestedItem) in ItemGroupsToItems(
                         gs,
                         eo,
                         itemGroup.ItemsAndGroups,
                         newPath
                     )
                    )
            {
                yield return (nestedPath, nestedItem);
            }
        }
    }

    /// <summary>
    /// Converts collection items to a flat structure with paths.
    /// 
    /// Nested items (so item in an item) are flattened.
    /// The full path for all items down the structure is given including the path to the item group itself.
    /// 
    /// Naming conventions in the Postman project structure are not that strict.
    /// </summary>
    private IEnumerable<(string path, Item item)> ItemsAndGroupsToItems(
        GlobalState gs,
        ExecutionOptions eo,
        ItemsAndGroups itemsAndGroups,
        string path
        )
    {
        foreach (var itemGroup in itemsAndGroups.ItemGroups)
        {
            /*
             * Groups without a name are skipped.
             */
            if (string.IsNullOrEmpty(itemGroup.Name))
            {
                // Skipping an unnamed group also drops every item inside it and inside its nested
                // groups.
                continue;
            }

            var other = "/" + itemGroup.Name;

            string newPath;

            if (!string.IsNullOrEmpty(path))
            {
                newPath = path + other;
            }
            else
            {
                newPath = other;
            }

            // Items of nested groups are yielded before the items at this level.
            foreach (var (nestedPath, nestedItem) in ItemsAndGroupsToItems(
                         gs,
                         eo,
                         itemGroup.ItemsAndGroups,
                         newPath
                     )
                    )
            {
                yield return (nestedPath, nestedItem);
            }
        }

        foreach (var item in itemsAndGroups.Items)
        {
            // Items carry the path of the group holding them. Items at the top level get the path
            // passed in, which may be empty or null.
            yield return (path, item);
        }
    }
}
