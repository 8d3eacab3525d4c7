using Discretion2;
using Draritix.Basics;
using Draritix.Data.Providers.Dummy;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Data;

/// <summary>
/// The visibility of the projects of the estate in the active context settings, with replica rows read as the Dummy
/// provider reads its files.
/// </summary>
[TestClass]
public class AccessHelpersTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(AccessHelpersTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(AccessHelpersTests));

    private static DummyReplicaRow Row(string table, string record)
        => DummyNdjsonTables.Parse(owner, executionOptions, table + ".ndjson", ["""{ "@table": { "columns": [ { "name": "gbr_por_id", "type": "int32" } ] } }""", record], DateTime.UtcNow).RowViews[0];

    /// <summary>
    /// A project owner set in the context settings keeps the projects of other owners out of the context.
    /// </summary>
    [TestMethod]
    public void ProjectOwnerOfContextSettingsKeepsOtherOwnersOut()
    {
        DummyReplicaRow settings = Row("bubs_context_instellingen_v", """{ "gbr_por_id": 7 }""");

        Assert.IsTrue(AccessHelpers.MatchesPermissionScope(Row("bubs_projecten_v", """{ "gbr_por_id": 7 }"""), settings));
        Assert.IsFalse(AccessHelpers.MatchesPermissionScope(Row("bubs_projecten_v", """{ "gbr_por_id": 8 }"""), settings));
    }
}
