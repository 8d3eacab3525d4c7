using System.Xml.Serialization;
using Draritix.Basics;
using Draritix.Data;
using Microsoft.VisualStudio.TestTools.UnitTesting;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Tests.Data;

/// <summary>
/// The data layer's objects that the jobs rest on: a web service data container kept in a database's settings and
/// copied, a row copied before its original is changed or returned to the pool, and a tree written as a JSON body.
/// </summary>
[TestClass]
public class DataObjectsTests
{
    private static readonly GlobalState owner = GlobalState.ForMethod(nameof(DataObjectsTests));
    private static readonly ExecutionOptions executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner, null, null, true, nameof(DataObjectsTests));

    /// <summary>
    /// A web service container's rewrite permission and test duration come back from the settings XML as written, and
    /// its copy keeps the log on and password settings.
    /// </summary>
    [TestMethod]
    public void WebServiceDataContainerKeepsItsSettings()
    {
        var container = new SerializableWebServiceDataContainer(owner, executionOptions, 1, "https://service.sample.example/api", "json",
            default, null, true, 5000, "remote", true, "ws", null, Editability.ReadOnly, Editability.Hidden, "Account", null, "Key", null);
        var database = new SerializableDatabase { DataContainers = { container } };

        var serializer = new XmlSerializer(typeof(SerializableDatabase));
        var writer = new StringWriter();
        serializer.Serialize(writer, database);
        var read = (SerializableWebServiceDataContainer)((SerializableDatabase)serializer.Deserialize(new StringReader(writer.ToString()))).DataContainers.Single();

        Assert.IsTrue(read.AllowConnectionStringRewrite);
        Assert.AreEqual(5000, read.MaxTestDurationMs);

        var copy = container.Clone(owner, executionOptions);
        Assert.AreEqual(Editability.Hidden, copy.PasswordMode);
        Assert.AreEqual("Account", copy.UserLogonCodeLabel);
        Assert.AreEqual(container.GetFingerprint(owner, executionOptions), copy.GetFingerprint(owner, executionOptions));
    }

    /// <summary>
    /// A copy of a row keeps its values when the original is changed or cleared, and a cleared row reports the hash of
    /// an empty row.
    /// </summary>
    [TestMethod]
    public void SparseArrayCopyStandsApartFromItsOriginal()
    {
        var original = new SparseArray();
        original[0] = "A1";
        original[1] = "Main street";

        ISparseArray copy = original.Clone(owner, executionOptions);
        original[0] = "B2";
        Assert.AreEqual("A1", copy[0]);

        original.GetHashCode();
        original.Clear();
        Assert.AreEqual("Main street", copy[1]);
        Assert.AreEqual(new SparseArray().GetHashCode(), original.GetHashCode());
    }

    /// <summary>
    /// A leaf that holds a list is written as a JSON array.
    /// </summary>
    [TestMethod]
    public void TreeWithAListLeafIsWrittenAsJson()
    {
        var tree = new NullAcceptingTree<string, object>();
        tree.Add(owner, executionOptions, "name", "Jane");
        tree.Add(owner, executionOptions, "tags", new List<string> { "new", "vip" });

        var json = JObject.Parse(JsonConvert.SerializeObject(tree, new TreeToJsonConverter(owner, executionOptions)));

        Assert.AreEqual("Jane", (string)json["name"]);
        CollectionAssert.AreEqual(new[] { "new", "vip" }, json["tags"].Values<string>().ToArray());
    }
}
