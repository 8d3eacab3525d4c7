using System.Text.Json.Nodes;

namespace Draritix.Data.DataModel;

/// <summary>
/// A problem found in a data model: the rule broken, where and what.
/// </summary>
public sealed class DataModelIssue
{
    /// <summary>
    /// Constructs an issue.
    /// </summary>
    /// <param name="code">Code of the rule broken, such as M-1.</param>
    /// <param name="path">Where in the model, as a JSON path.</param>
    /// <param name="message">What is wrong.</param>
    public DataModelIssue(string code, string path, string message)
    {
        Code = code;
        Path = path;
        Message = message;
    }

    /// <summary>
    /// Code of the rule broken.
    /// </summary>
    public string Code { get; }

    /// <summary>
    /// Where in the model, as a JSON path.
    /// </summary>
    public string Path { get; }

    /// <summary>
    /// What is wrong.
    /// </summary>
    public string Message { get; }

    /// <summary>
    /// The issue as a JSON object.
    /// </summary>
    public JsonObject ToJson()
    {
        return new JsonObject
               {
                   ["code"]    = Code,
                   ["path"]    = Path,
                   ["message"] = Message
               };
    }

    /// <inheritdoc/>
    public override string ToString() => $"{Code} at {Path}: {Message}";
}
