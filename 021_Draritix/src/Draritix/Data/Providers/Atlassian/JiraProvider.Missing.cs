/*
 * Holds members of the Jira provider's partial class that other members call: the constructor, two
 * property overrides, column-adding wrappers, two-string joiners, and routines that all take the
 * same eight parameters. Each column wrapper hands its arguments unchanged to GAG, which inserts a
 * null third argument and calls AddColumn, so every column added through them follows the same
 * route. Each joiner calls either AddPath or AddColumnPrefix, and the code, not the name, decides
 * which. The eight-parameter routines are the follow-up calls made by
 * RegisterDataContainerMetadata after each AddJiraEntity, which passes the entity's name together
 * with a jsonPath and columnPrefix pair.
 */
using Draritix.Basics;

namespace Draritix.Data.Providers.Atlassian
{
    /// <summary>
    /// The members of the Jira provider that its files call and no file declares, written from those callers. Its
    /// tables, columns and parameters are read through hidden strings (DRABEDEX.MON.J, IZN.I, LTN.I and ____(n)) whose
    /// reader no file holds: they throw when read, so listing its tables fails there. Its fragments call the one column
    /// helper (AddColumn of AtlassianBaseProvider) under several names (GAG, AddColumnMetaData, AddColumnMetadata,
    /// AddContainerBody, _connect_all_get_simple) and the path and prefix joiners under several others: they point at
    /// them, each by the position its callers pass it in. The routines of the nested structures and tables that no file
    /// holds (the three-letter ones below, AddLinkedEntityColumns, AddDetailEntityColumns, the DraritixProviderRest and
    /// BasicQueryAndContainerMetadata forms, _jira_project_roles_get) add no columns.
    /// </summary>
    public partial class JiraProvider
    {
        /// <summary>
        /// The views, built on the first request (GetViews), and the lock of that build.
        /// </summary>
        private PredefinedQueryDefinitions views;

        /// <summary>
        /// Non-static and readonly, so each provider instance locks its own object and the
        /// reference cannot be replaced between builds; a build on one instance never waits on
        /// another instance's lock.
        /// </summary>
        private readonly object viewsLock = new object();

        /// <summary>
        /// The start of a parent path that names no array to step into: the pseudo paths (::ancestor, ::self).
        /// </summary>
        private const string NoInFieldPrefix = "::";

        /// <summary>
        /// Passes all three arguments to AtlassianBaseProvider unchanged and sets nothing of its
        /// own, so views starts as null on every new instance.
        /// </summary>
        public JiraProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
            : base(owner, executionOptions, sqlExecutionStep)
        {
        }

        /// <summary>
        /// The name in KnownProviders.
        /// </summary>
        public override string Name => "JIRA";

        /// <summary>
        /// Returns the same constant on every read and does not depend on owner, options or any
        /// connection state.
        /// </summary>
        public override int DiscoveryDatabaseSortingOrder => 3140;

        /// <summary>
        /// A hidden string, by position: its reader is not part of the source, so it throws when read.
        /// </summary>
        private static string ____(int position) => throw DRABEDEX.HiddenStrings.NotAvailable(nameof(____));

        /// <summary>
        /// Every column wrapper below ends here. GAG adds only one thing, the null third argument
        /// of AddColumn, and forwards the remaining arguments in the same order. When a caller
        /// leaves out format, the default null reaches AddColumn. For example,
        /// AddColumnMetaData(owner, options, meta, c, s, t, "f", type, true, path, doc, src,
        /// prefix) becomes AddColumn(owner, options, null, meta, c, s, t, "f", type, true, path,
        /// doc, src, prefix, null).
        /// </summary>
        private void GAG(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string fieldName, string edmDataType, bool nullable, string jsonPath, string documentation, string sourcePath, string columnPrefix, DataFormat? format = null)
            => AddColumn(owner, executionOptions, null, dataContainerMetadata, catalogName, schemaName, tableName, fieldName, edmDataType, nullable, jsonPath, documentation, sourcePath, columnPrefix, format);

        /// <summary>
        /// Takes no format parameter and calls GAG without one, so columns added here always get a
        /// null format.
        /// </summary>
        private void AddColumnMetaData(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string fieldName, string edmDataType, bool nullable, string jsonPath, string documentation, string sourcePath, string columnPrefix)
            => GAG(owner, executionOptions, dataContainerMetadata, catalogName, schemaName, tableName, fieldName, edmDataType, nullable, jsonPath, documentation, sourcePath, columnPrefix);

        /// <summary>
        /// Differs from AddColumnMetaData only in the case of one letter, which C# treats as a
        /// separate name. This form requires a format argument, nullable but not optional, and
        /// forwards it to GAG.
        /// </summary>
        private void AddColumnMetadata(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string fieldName, string edmDataType, bool nullable, string jsonPath, string documentation, string sourcePath, string columnPrefix, DataFormat? format)
            => GAG(owner, executionOptions, dataContainerMetadata, catalogName, schemaName, tableName, fieldName, edmDataType, nullable, jsonPath, documentation, sourcePath, columnPrefix, format);

        /// <summary>
        /// Same shape and result as AddColumnMetaData: no format is taken, so GAG supplies null.
        /// </summary>
        private void AddContainerBody(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string fieldName, string edmDataType, bool nullable, string jsonPath, string documentation, string sourcePath, string columnPrefix)
            => GAG(owner, executionOptions, dataContainerMetadata, catalogName, schemaName, tableName, fieldName, edmDataType, nullable, jsonPath, documentation, sourcePath, columnPrefix);

        /// <summary>
        /// Same shape and result as AddColumnMetadata: format is required and passed through, so a
        /// null argument and a given format both reach AddColumn unchanged.
        /// </summary>
        private void _connect_all_get_simple(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string fieldName, string edmDataType, bool nullable, string jsonPath, string documentation, string sourcePath, string columnPrefix, DataFormat? format)
            => GAG(owner, executionOptions, dataContainerMetadata, catalogName, schemaName, tableName, fieldName, edmDataType, nullable, jsonPath, documentation, sourcePath, columnPrefix, format);

        // The joiners, by the place their callers pass the result: a JSON path or a column prefix.
        private string VIE(string path, string toAdd) => AddPath(path, toAdd);

        /// <summary>
        /// Joins through AddColumnPrefix. Across these joiners, the first parameter's name tracks
        /// the base joiner used: path for AddPath and prefix for AddColumnPrefix.
        /// </summary>
        private string AIE(string prefix, string toAdd) => AddColumnPrefix(prefix, toAdd);

        /// <summary>
        /// Despite the word ColumnPrefix in its name, this joiner calls AddPath, as its first
        /// parameter's name shows.
        /// </summary>
        private string AppendColumnPrefix(string path, string toAdd) => AddPath(path, toAdd);

        /// <summary>
        /// Despite the word Path in its name, this joiner calls AddColumnPrefix, so its result is a
        /// column prefix.
        /// </summary>
        private string AppendPathPrefix(string prefix, string toAdd) => AddColumnPrefix(prefix, toAdd);

        /// <summary>
        /// Calls AddPath with both arguments in the order given.
        /// </summary>
        private string CombineUrlPath(string path, string toAdd) => AddPath(path, toAdd);

        /// <summary>
        /// Despite the word JsonPath in its name, this joiner calls AddColumnPrefix.
        /// </summary>
        private string CombineJsonPath(string prefix, string toAdd) => AddColumnPrefix(prefix, toAdd);

        /// <summary>
        /// Calls AddPath, so its result is a JSON path and not a column prefix.
        /// </summary>
        private string AppendPrefix(string path, string toAdd) => AddPath(path, toAdd);

        /// <summary>
        /// Calls AddColumnPrefix with both arguments in the order given.
        /// </summary>
        private string AppendRemarks(string prefix, string toAdd) => AddColumnPrefix(prefix, toAdd);

        /// <summary>
        /// Calls AddPath, like VIE, CombineUrlPath and AppendPrefix.
        /// </summary>
        private string _combine_path(string path, string toAdd) => AddPath(path, toAdd);

        /// <summary>
        /// Calls AddColumnPrefix, like AIE, AppendPathPrefix, CombineJsonPath and AppendRemarks.
        /// </summary>
        private string _combine_odata_method(string prefix, string toAdd) => AddColumnPrefix(prefix, toAdd);

        // The routines of nested structures that no file holds (absent): they add no columns.
        private void VRE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        /// <summary>
        /// The registration calls this first, with jsonPath null and columnPrefix DRABEDEX.IZN.I,
        /// for three entities. For six others it is the second call, after TNE, with the pair
        /// DRABEDEX.MON.J(618748) and DRABEDEX.MON.J(126460).
        /// </summary>
        private void ENE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        /// <summary>
        /// Always the first follow-up in the registration, with null and DRABEDEX.IZN.I. Each of
        /// its seven entities is followed by ENE except the last, which is followed by DNE.
        /// </summary>
        private void TNE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        /// <summary>
        /// Called in three positions. It is first, with null and DRABEDEX.IZN.I, for two entities.
        /// It is second, with DRABEDEX.MON.J(618748), for one entity and third, with
        /// DRABEDEX.MON.J(4451983), for another. In both of those later calls the columnPrefix
        /// stays DRABEDEX.MON.J(4451962), so only jsonPath changes.
        /// </summary>
        private void KNE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        /// <summary>
        /// First call for one entity. For two others it follows LNE or HNE with the pair
        /// DRABEDEX.MON.J(618748) and DRABEDEX.MON.J(4450505).
        /// </summary>
        private void XNE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        /// <summary>
        /// Used as the only follow-up for three parameterised entities: one with parameter list 1,
        /// one with list 6 and one with list 7.
        /// </summary>
        private void HJE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        /// <summary>
        /// First call for one entity. It is the second call after PNE and after UNE, both times
        /// with DRABEDEX.MON.J(618748) and DRABEDEX.MON.J(2480155).
        /// </summary>
        private void GNE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void ZNE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        /// <summary>
        /// The only follow-up for two entities, both registered with the alternative option and no
        /// key columns.
        /// </summary>
        private void YXE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void RXE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        /// <summary>
        /// First call for one entity and second call for another, after EJE, with
        /// DRABEDEX.MON.J(618748) and DRABEDEX.MON.J(1330798).
        /// </summary>
        private void RGE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        /// <summary>
        /// First call for one entity. It follows DJE for another, with DRABEDEX.MON.J(618748) and
        /// DRABEDEX.MON.J(3563976).
        /// </summary>
        private void NJE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void LJE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        /// <summary>
        /// First call for one entity. It follows TNE for another, with DRABEDEX.MON.J(618748) and
        /// DRABEDEX.MON.J(4450362).
        /// </summary>
        private void DNE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        /// <summary>
        /// First call for one entity. It follows SNE for another, with DRABEDEX.MON.J(618748) and
        /// DRABEDEX.MON.J(383701).
        /// </summary>
        private void CNE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        /// <summary>
        /// The only follow-up for two consecutive entities, each with the alternative option and
        /// null key columns.
        /// </summary>
        private void ANE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void AddLinkedEntityColumns(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void AXE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void BNE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        /// <summary>
        /// Called only in second position, after DXE, with DRABEDEX.MON.J(618748) and
        /// DRABEDEX.MON.J(4452781). It is never a first call.
        /// </summary>
        private void CJE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void DJE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        /// <summary>
        /// First call for a parameterised entity that uses list 1. CJE follows it on the same name.
        /// </summary>
        private void DXE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        /// <summary>
        /// Starts the longest chain, which has four calls. RGE, KNE and QJE follow it, each with
        /// its own jsonPath string.
        /// </summary>
        private void EJE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void EXE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void FNE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void FXE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void GXE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        /// <summary>
        /// First call for one entity, followed by XNE on the same name.
        /// </summary>
        private void HNE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void HXE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void INE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void IXE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void JNE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void KXE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void LNE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void LXE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        /// <summary>
        /// The follow-up for the only entity that AddJiraEntity receives with a null option and a
        /// trailing extra value.
        /// </summary>
        private void NNE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void NXE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        /// <summary>
        /// First call for one entity, followed by GNE with DRABEDEX.MON.J(618748) and
        /// DRABEDEX.MON.J(2480155).
        /// </summary>
        private void PNE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        /// <summary>
        /// First call for one entity, followed by QJE with DRABEDEX.MON.J(618748) and
        /// DRABEDEX.MON.J(504583).
        /// </summary>
        private void QXE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void SNE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        /// <summary>
        /// First call for one entity, followed by GNE with the same pair that follows PNE.
        /// </summary>
        private void UNE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void WNE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void WXE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void XJE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void XXE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        /// <summary>
        /// The only follow-up for a parameterised entity that uses parameter list 1, called with
        /// null and DRABEDEX.IZN.I.
        /// </summary>
        private void YNE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void JJE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void VNE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void JXE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void MNE(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void AddDetailEntityColumns(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void BasicQueryAndContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void DeprecatedBasicQueryAndContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void _jira_project_roles_get(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void DraritixProviderRest27(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void DraritixProviderRest28(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void DraritixProviderRest29(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }

        private void DraritixProviderRest30(GlobalState owner, ExecutionOptions executionOptions, DataContainerMetadata dataContainerMetadata, string catalogName, string schemaName, string tableName, string jsonPath, string columnPrefix) { }
    }
}
