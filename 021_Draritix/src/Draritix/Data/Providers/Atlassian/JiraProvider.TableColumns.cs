/*
 * These methods pass fixed lists of entries to GAG on behalf of the Jira provider. All nine
 * private methods share one signature and hand the same eight context values to a run of GAG
 * calls, one call per entry. Each call varies in only three places: two DRABEDEX.MON.J lookups
 * that come before the constant true, and a third lookup that comes after path. Every GAG call in
 * this file passes true, a null, the label and a null DataFormat in the same positions. ZXE alone
 * then calls VRE twice, with a path and label built from its own inputs. None of the methods holds
 * a field or returns a value, so their whole effect comes from what GAG and VRE do with the
 * objects the caller passes in.
 */
using System;
using Draritix.Basics;

namespace Draritix.Data.Providers.Atlassian
{
    #pragma warning disable 1591

    /// <summary>
    /// Provider for Atlassian Jira.
    /// </summary>
    public partial class JiraProvider : AtlassianBaseProvider
    {
        /// <summary>
        /// Sends five entries to GAG, in order. The leading keys 5737, 34083 and 4405929 also open
        /// entries in several other methods here. The third entry is the only one in this method
        /// whose second lookup uses key 34861 rather than 40336.
        /// </summary>
        private void CXE(GlobalState globalState, ExecutionOptions executionOptions, DataContainerMetadata metadata, string catalog, string schema, string table, string path, string label)
        {
            // Across the file, the second lookup uses one of four keys: 40336, 34319, 34861 or
            // 34457. The key chosen depends on the entry, not on the method. For example, 5737 is
            // paired with 40336 here but with 34319 in OXE, MXE and VXE.
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(5737), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4420959), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(34083), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4421010), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(4421065), DRABEDEX.MON.J(34861), true, path, DRABEDEX.MON.J(4421082), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(4405929), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4421191), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(4421278), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4421295), null, label, (System.Nullable<DataFormat>)null);
        }

        /// <summary>
        /// Sends two entries. The first pairs leading key 2261744 with second key 34319. ZXE and
        /// TXE use that same pairing, so changing it here alone would make this method hand GAG a
        /// different second lookup for that key than the others do.
        /// </summary>
        private void SXE(GlobalState globalState, ExecutionOptions executionOptions, DataContainerMetadata metadata, string catalog, string schema, string table, string path, string label)
        {
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(2261744), DRABEDEX.MON.J(34319), true, path, DRABEDEX.MON.J(4407402), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(4421380), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4421399), null, label, (System.Nullable<DataFormat>)null);
        }

        /// <summary>
        /// Sends four entries, each paired with 40336. Its leading keys 5737, 34083, 207282 and
        /// 4405929 appear in the same relative order in both OXE and ZXE, with 4405929 last in
        /// each. Only the third lookup of each entry is specific to this method.
        /// </summary>
        private void PXE(GlobalState globalState, ExecutionOptions executionOptions, DataContainerMetadata metadata, string catalog, string schema, string table, string path, string label)
        {
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(5737), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4421482), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(34083), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4421545), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(207282), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4421612), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(4405929), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4421693), null, label, (System.Nullable<DataFormat>)null);
        }

        /// <summary>
        /// Sends five entries, each paired with second key 40336. None of its leading keys is used
        /// by any other method in this file, so edits here do not have a matching entry elsewhere
        /// to keep in step with.
        /// </summary>
        private void UXE(GlobalState globalState, ExecutionOptions executionOptions, DataContainerMetadata metadata, string catalog, string schema, string table, string path, string label)
        {
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(524776), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4421758), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(4421815), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4421840), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(4421917), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4421954), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(1408054), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4422039), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(1497971), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4422100), null, label, (System.Nullable<DataFormat>)null);
        }

        /// <summary>
        /// Sends seven entries that open with the same three leading keys as PXE. Here, though,
        /// 5737 is paired with 34319 instead of 40336. The entries with leading keys 3249092 and
        /// 378403 are the two that use 34861. The entry with leading key 4405929 again comes last.
        /// </summary>
        private void OXE(GlobalState globalState, ExecutionOptions executionOptions, DataContainerMetadata metadata, string catalog, string schema, string table, string path, string label)
        {
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(5737), DRABEDEX.MON.J(34319), true, path, DRABEDEX.MON.J(4422159), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(34083), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4422214), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(207282), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4422273), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(4422346), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4422359), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(3249092), DRABEDEX.MON.J(34861), true, path, DRABEDEX.MON.J(4422438), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(378403), DRABEDEX.MON.J(34861), true, path, DRABEDEX.MON.J(4422543), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(4405929), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4422652), null, label, (System.Nullable<DataFormat>)null);
        }

        /// <summary>
        /// Sends nine entries to GAG, and only after all of them calls VRE twice. It is the only
        /// method in this file that does more than call GAG.
        /// </summary>
        private void ZXE(GlobalState globalState, ExecutionOptions executionOptions, DataContainerMetadata metadata, string catalog, string schema, string table, string path, string label)
        {
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(5737), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4422719), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(34083), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4422800), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(207282), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4422899), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(4422968), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4422993), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(4423179), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4423212), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(4423482), DRABEDEX.MON.J(34861), true, path, DRABEDEX.MON.J(4423521), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(504583), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4423871), null, label, (System.Nullable<DataFormat>)null);
            // Reuses the 2261744 and 34319 pairing from SXE and TXE, followed by the 4405929 entry
            // that closes the GAG run.
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(2261744), DRABEDEX.MON.J(34319), true, path, DRABEDEX.MON.J(4423976), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(4405929), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4424079), null, label, (System.Nullable<DataFormat>)null);
            // The path goes through VIE and the label through AIE, and both use the same lookup,
            // key 4408277. Changing the key in one argument without the other would give VRE a
            // path and a label built from different lookups.
            VRE(globalState, executionOptions, metadata, catalog, schema, table, VIE(path, DRABEDEX.MON.J(4408277)), AIE(label, DRABEDEX.MON.J(4408277)));
            // Follows the same pattern as the previous call, with key 4424130, and runs after it.
            // Both VRE calls take the method's original path and label, not values returned by an
            // earlier call.
            VRE(globalState, executionOptions, metadata, catalog, schema, table, VIE(path, DRABEDEX.MON.J(4424130)), AIE(label, DRABEDEX.MON.J(4424130)));
        }

        /// <summary>
        /// Sends thirteen entries, the largest set in this file. Unlike PXE, OXE and ZXE, it puts
        /// 207282 before 34083, so the shared keys do not appear in one global order across
        /// methods.
        /// </summary>
        private void TXE(GlobalState globalState, ExecutionOptions executionOptions, DataContainerMetadata metadata, string catalog, string schema, string table, string path, string label)
        {
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(5737), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4424155), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(207282), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4424200), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(34083), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4424263), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(1417577), DRABEDEX.MON.J(34861), true, path, DRABEDEX.MON.J(4424326), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(4407079), DRABEDEX.MON.J(34861), true, path, DRABEDEX.MON.J(4424405), null, label, (System.Nullable<DataFormat>)null);
            // This and three later entries (4424676, 4424841, 4424989) are the only calls in the
            // file whose second lookup uses key 34457.
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(134072), DRABEDEX.MON.J(34457), true, path, DRABEDEX.MON.J(4424615), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(4424676), DRABEDEX.MON.J(34457), true, path, DRABEDEX.MON.J(4424699), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(2158648), DRABEDEX.MON.J(34861), true, path, DRABEDEX.MON.J(4424764), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(4424841), DRABEDEX.MON.J(34457), true, path, DRABEDEX.MON.J(4424868), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(4424989), DRABEDEX.MON.J(34457), true, path, DRABEDEX.MON.J(4425020), null, label, (System.Nullable<DataFormat>)null);
            // Pairs 2261744 with 34319 again, matching SXE and ZXE. The entry with leading key
            // 4425256 still comes between this one and the closing 4405929 entry.
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(2261744), DRABEDEX.MON.J(34319), true, path, DRABEDEX.MON.J(4425143), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(4425256), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4425295), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(4405929), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4425507), null, label, (System.Nullable<DataFormat>)null);
        }

        /// <summary>
        /// Sends two entries. 5737 is paired with 34319, as in OXE and VXE, and 34083 with 40336.
        /// These match the first two leading keys of CXE, PXE and OXE, but not always with the same
        /// second lookups.
        /// </summary>
        private void MXE(GlobalState globalState, ExecutionOptions executionOptions, DataContainerMetadata metadata, string catalog, string schema, string table, string path, string label)
        {
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(5737), DRABEDEX.MON.J(34319), true, path, DRABEDEX.MON.J(4425554), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(34083), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4425597), null, label, (System.Nullable<DataFormat>)null);
        }

        /// <summary>
        /// Sends four entries. The first and last are paired with 34319 and the middle two with
        /// 40336. Apart from 5737, its leading keys 4425703, 624963 and 4426284 are used nowhere
        /// else in this file.
        /// </summary>
        private void VXE(GlobalState globalState, ExecutionOptions executionOptions, DataContainerMetadata metadata, string catalog, string schema, string table, string path, string label)
        {
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(5737), DRABEDEX.MON.J(34319), true, path, DRABEDEX.MON.J(4425658), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(4425703), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4425722), null, label, (System.Nullable<DataFormat>)null);
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(624963), DRABEDEX.MON.J(40336), true, path, DRABEDEX.MON.J(4425858), null, label, (System.Nullable<DataFormat>)null);
            // The final entry of the file. Its third lookup, 4426313, lies outside the range of
            // keys used by the earlier calls in this method, but it is passed exactly like the
            // others.
            GAG(globalState, executionOptions, metadata, catalog, schema, table, DRABEDEX.MON.J(4426284), DRABEDEX.MON.J(34319), true, path, DRABEDEX.MON.J(4426313), null, label, (System.Nullable<DataFormat>)null);
        }
    }
}
