using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Data;

/// <summary>
/// The edits that the Producer's details screens make on a repository entity (an application of the repository, as the
/// Studio creates one): a new one is new until saved, its changes are announced and undone, and a copy of a saved one
/// is new again with all its values to insert.
/// </summary>
[TestClass]
public class EntityEditTests
{
    private static readonly GlobalState Owner = GlobalState.ForMethod(nameof(EntityEditTests));
    private static readonly ExecutionOptions Options = new ExecutionOptions(nameof(EntityEditTests));

    [TestMethod]
    public void ANewEntityAnnouncesItsChangesAndUndoesThem()
    {
        var application = new FenladexApplicationsVEntity();
        var announced = new List<(EntityField Field, object Value)>();
        var dispatched = 0;

        application.FieldChanged += (sender, e) => announced.Add((e.EntityField, e.Value));
        application.NotificationDispatcher = notification => { dispatched++; notification(); };

        Assert.IsTrue(application.IsNew);
        Assert.IsNull(application.GetPrimaryKeyValueNullable(Owner, Options));
        Assert.ThrowsExactly<InvalidOperationException>(() => application.GetPrimaryKeyValue(Owner, Options));

        application.apn_code = "DEMO";

        Assert.AreEqual(1, announced.Count);
        Assert.AreEqual(FenladexApplicationsVFields.Current.apn_code.FieldName, announced[0].Field.FieldName, true);
        Assert.AreEqual("DEMO", announced[0].Value);
        Assert.AreEqual(1, dispatched);
        Assert.IsTrue(application.IsDirty);

        application.UndoChanges(Owner, Options);

        Assert.IsNull(application.apn_code);
        Assert.IsFalse(application.IsDirty);
        Assert.IsTrue(application.IsNew);
    }

    [TestMethod]
    public void ACopyOfASavedEntityIsNewWithAllItsValuesToInsert()
    {
        var fields = new List<FieldDefinition> { new FieldDefinition(FenladexApplicationsVFields.Current.apn_id), new FieldDefinition(FenladexApplicationsVFields.Current.apn_code) };
        var application = new FenladexApplicationsVEntity(null, fields, new List<object> { 42m, "DEMO" });

        Assert.IsFalse(application.IsNew);
        Assert.AreEqual(42m, application.GetPrimaryKeyValue(Owner, Options));
        Assert.IsFalse(application.IsDirty);

        var copy = (FenladexApplicationsVEntity)application.CloneAsNew(Owner, Options);

        Assert.IsTrue(copy.IsNew);
        Assert.IsTrue(copy.IsCopy);
        Assert.IsFalse(application.IsCopy);
        Assert.AreEqual("DEMO", copy.apn_code);
        Assert.IsTrue(copy.ChangedFields.ContainsKey(FenladexApplicationsVFields.Current.apn_code.FieldName));
        Assert.IsFalse(copy.ChangedFields.ContainsKey(FenladexApplicationsVFields.Current.apn_id.FieldName));

        copy.UndoChanges();

        Assert.IsNull(copy.apn_code, "a copy has no values as read to go back to");
        Assert.AreEqual(42m, application.GetPrimaryKeyValue(Owner, Options), "the copy leaves the entity it was made from");
    }

    /// <summary>
    /// The empty item that a details screen puts before the rows of a pick list for a nullable field is at index 0 and
    /// announced to the bound control once, also on a pick list without rows.
    /// </summary>
    [TestMethod]
    public void AnEmptyPickListItemIsFirstAndAnnouncedOnce()
    {
        var pickList = new FenladexApplicationsVCollection();
        var added = new List<int>();
        string code = FenladexApplicationsVFields.Current.apn_code.FieldName;

        pickList.ListChanged += (sender, e) => { if (e.ListChangedType == System.ComponentModel.ListChangedType.ItemAdded) added.Add(e.NewIndex); };

        pickList.AddEmptyItem(code, null, code, null);
        pickList.InsertEmptyItem(0, code, "ALL", null, null);

        Assert.AreEqual(2, pickList.Count);
        CollectionAssert.AreEqual(new[] { 0, 0 }, added);
        Assert.AreEqual("ALL", pickList[0].apn_code);
    }
}
