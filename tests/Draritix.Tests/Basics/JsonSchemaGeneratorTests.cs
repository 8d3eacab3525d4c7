using System.Text.Json;
using Draritix.Basics;
using Microsoft.VisualStudio.TestTools.UnitTesting;

namespace Draritix.Tests.Basics;

[TestClass]
public class JsonSchemaGeneratorTests
{
    [JsonDocumentation("A documented settings group.", Title = "Sample Settings", RequiredOneOf = new[] { nameof(Name), nameof(Code) })]
    public sealed class SampleSettings
    {
        [JsonDocumentation("Name.", Required = true, MaxLength = 20)]
        public string Name { get; set; }

        [JsonDocumentation("Code.", ExclusiveWith = nameof(Name))]
        public string Code { get; set; }

        [JsonDocumentation("Secret.", Format = "password")]
        public string Password { get; set; }

        [JsonDocumentation("Mode.", AllowedValues = new[] { "Local", "Cloud" }, IgnoreCase = true, Default = "Local")]
        public string Mode { get; set; }
    }

    public sealed class TreeNode
    {
        public string Name { get; set; }

        public TreeNode Child { get; set; }
    }

    /// <summary>
    /// The schema follows the documentation attributes: title, required, lengths, formats, allowed values as declared and in lower and upper case and the
    /// combination rules of the properties.
    /// </summary>
    [TestMethod]
    public void SchemaFollowsDocumentation()
    {
        using JsonDocument schema = JsonDocument.Parse(JsonSchemaGenerator.Generate(typeof(SampleSettings), new JsonSchemaOptions()));
        JsonElement root = schema.RootElement;

        Assert.AreEqual("Sample Settings", root.GetProperty("title").GetString());
        CollectionAssert.Contains(root.GetProperty("required").EnumerateArray().Select(_e => _e.GetString()).ToList(), "Name");

        JsonElement properties = root.GetProperty("properties");
        Assert.AreEqual(20, properties.GetProperty("Name").GetProperty("maxLength").GetInt32());
        Assert.AreEqual("password", properties.GetProperty("Password").GetProperty("format").GetString());

        List<string> modes = properties.GetProperty("Mode").GetProperty("enum").EnumerateArray().Select(_e => _e.GetString()).ToList();
        CollectionAssert.AreEquivalent(new[] { "Local", "local", "LOCAL", "Cloud", "cloud", "CLOUD" }, modes);

        string text = root.GetRawText();
        StringAssert.Contains(text, "anyOf");
        StringAssert.Contains(text, "\"not\"");
    }

    /// <summary>
    /// An undocumented class that holds its own type, such as a tree node, is moved to $defs and referenced there instead of being
    /// inlined without end.
    /// </summary>
    [TestMethod]
    public void SelfReferencingClassEndsInDefinition()
    {
        using JsonDocument schema = JsonDocument.Parse(JsonSchemaGenerator.Generate(typeof(TreeNode), new JsonSchemaOptions()));

        Assert.IsTrue(schema.RootElement.GetProperty("$defs").TryGetProperty("treeNode", out _));
    }
}
