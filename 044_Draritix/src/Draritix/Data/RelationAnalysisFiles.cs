using System.Text;
using System.Text.Json;
using System.Text.Json.Serialization;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// An exception to a relation: the id of the row and the reference which has no referenced row or a carried attribute which differs.
/// </summary>
[JsonDocumentation("An exception to a relation: the id of the row and the reference which has no referenced row or a carried attribute which differs.", Title = "Relation Analysis Exception", AvailableSince = "27.1")]
public sealed class RelationAnalysisFileException
{
    /// <summary>
    /// Id of the row of the table with the references.
    /// </summary>
    [JsonDocumentation("Id of the row of the table with the references.", Example = "1234", AvailableSince = "27.1")]
    [JsonPropertyName("RowId")]
    [JsonPropertyOrder(10)]
    public string RowId { get; set; }

    /// <summary>
    /// Full name of the .NET type of this object, Draritix.Data.RelationAnalysisFileException, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Data.RelationAnalysisFileException, which tells a reader what shape the JSON has.", Example = "Draritix.Data.RelationAnalysisFileException", AvailableSince = "27.1")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(RelationAnalysisFileException).FullName;

    /// <summary>
    /// Filled value of the reference.
    /// </summary>
    [JsonDocumentation("Filled value of the reference.", Example = "99", AvailableSince = "27.1")]
    [JsonPropertyName("ReferencedValue")]
    [JsonPropertyOrder(20)]
    public string ReferencedValue { get; set; } = string.Empty;

    /// <summary>
    /// Why the value is an exception.
    /// </summary>
    [JsonDocumentation("Why the value is an exception.", Example = "The referenced row does not exist.", AvailableSince = "27.1")]
    [JsonPropertyName("Reason")]
    [JsonPropertyOrder(30)]
    public string Reason { get; set; } = string.Empty;
}

/// <summary>
/// The number of distinct values of a textual relation found in one referenced table.
/// </summary>
[JsonDocumentation("The number of distinct values of a textual relation found in one referenced table.", Title = "Relation Analysis Found In", AvailableSince = "27.1")]
public sealed class RelationAnalysisFileFoundIn
{
    /// <summary>
    /// Full name of the .NET type of this object, Draritix.Data.RelationAnalysisFileFoundIn, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Data.RelationAnalysisFileFoundIn, which tells a reader what shape the JSON has.", Example = "Draritix.Data.RelationAnalysisFileFoundIn", AvailableSince = "27.1")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(RelationAnalysisFileFoundIn).FullName;

    /// <summary>
    /// Name of the referenced table.
    /// </summary>
    [JsonDocumentation("Name of the referenced table.", Example = "ArchivedDeals", AvailableSince = "27.1")]
    [JsonPropertyName("Table")]
    [JsonPropertyOrder(10)]
    public string Table { get; set; } = string.Empty;

    /// <summary>
    /// Number of distinct values found in it.
    /// </summary>
    [JsonDocumentation("Number of distinct values found in it.", Example = "42", AvailableSince = "27.1")]
    [JsonPropertyName("DistinctValues")]
    [JsonPropertyOrder(20)]
    public long DistinctValues { get; set; }
}

/// <summary>
/// What the analysis established about one relation in one partition.
/// </summary>
[JsonDocumentation("What the analysis established about one relation in one partition.", Title = "Relation Analysis Result", AvailableSince = "27.1")]
public sealed class RelationAnalysisFileResult
{
    /// <summary>
    /// Code of the partition.
    /// </summary>
    [JsonDocumentation("Code of the partition.", Example = "DEFAULT", AvailableSince = "27.1")]
    [JsonPropertyName("Partition")]
    [JsonPropertyOrder(10)]
    public string Partition { get; set; } = string.Empty;

    /// <summary>
    /// Verdict: Open, Confirmed, HoldsCandidate, Contradicted, Counted or NotTestable.
    /// </summary>
    [JsonDocumentation("Verdict: Open, Confirmed, HoldsCandidate, Contradicted, Counted or NotTestable.", Example = "Confirmed", AvailableSince = "27.1")]
    [JsonPropertyName("Verdict")]
    [JsonPropertyOrder(20)]
    public string Verdict { get; set; } = string.Empty;

    /// <summary>
    /// Number of rows of the table with the references which were tested.
    /// </summary>
    [JsonDocumentation("Number of rows of the table with the references which were tested.", Example = "18250", AvailableSince = "27.1")]
    [JsonPropertyName("Rows")]
    [JsonPropertyOrder(30)]
    public long Rows { get; set; }

    /// <summary>
    /// Number of filled values tested.
    /// </summary>
    [JsonDocumentation("Number of filled values tested.", Example = "17990", AvailableSince = "27.1")]
    [JsonPropertyName("FilledValues")]
    [JsonPropertyOrder(40)]
    public long FilledValues { get; set; }

    /// <summary>
    /// Number of distinct filled values.
    /// </summary>
    [JsonDocumentation("Number of distinct filled values.", Example = "412", AvailableSince = "27.1")]
    [JsonPropertyName("DistinctValues")]
    [JsonPropertyOrder(50)]
    public long DistinctValues { get; set; }

    /// <summary>
    /// Number of distinct values without a referenced row, after asking again live.
    /// </summary>
    [JsonDocumentation("Number of distinct values without a referenced row, after asking again live.", Example = "0", AvailableSince = "27.1")]
    [JsonPropertyName("ValuesWithoutParent")]
    [JsonPropertyOrder(60)]
    public long ValuesWithoutParent { get; set; }

    /// <summary>
    /// Number of values whose carried attribute differs from that of the referenced row.
    /// </summary>
    [JsonDocumentation("Number of values whose carried attribute differs from that of the referenced row.", Example = "0", AvailableSince = "27.1")]
    [JsonPropertyName("ValuesWithDifferingAttribute")]
    [JsonPropertyOrder(70)]
    public long ValuesWithDifferingAttribute { get; set; }

    /// <summary>
    /// Number of values which looked without a referenced row but exist when asked again live.
    /// </summary>
    [JsonDocumentation("Number of values which looked without a referenced row but exist when asked again live.", Example = "1", AvailableSince = "27.1")]
    [JsonPropertyName("ValuesMovedWhileReading")]
    [JsonPropertyOrder(80)]
    public long ValuesMovedWhileReading { get; set; }

    /// <summary>
    /// Number of rows of the referenced table which were read.
    /// </summary>
    [JsonDocumentation("Number of rows of the referenced table which were read.", Example = "412", AvailableSince = "27.1")]
    [JsonPropertyName("ParentRows")]
    [JsonPropertyOrder(90)]
    public long ParentRows { get; set; }

    /// <summary>
    /// Whether the referenced key is not unique in the data.
    /// </summary>
    [JsonDocumentation("Whether the referenced key is not unique in the data.", Example = "false", AvailableSince = "27.1")]
    [JsonPropertyName("ParentKeyNotUnique")]
    [JsonPropertyOrder(100)]
    public bool ParentKeyNotUnique { get; set; }

    /// <summary>
    /// Whether the test ended at the first confirmed exception, so that the counts are those up to it.
    /// </summary>
    [JsonDocumentation("Whether the test ended at the first confirmed exception, so that the counts are those up to it.", Example = "false", AvailableSince = "27.1")]
    [JsonPropertyName("StoppedAtFirstException")]
    [JsonPropertyOrder(110)]
    public bool StoppedAtFirstException { get; set; }

    /// <summary>
    /// At most 20 exceptions as an example.
    /// </summary>
    [JsonDocumentation("At most 20 exceptions as an example.", AvailableSince = "27.1")]
    [JsonPropertyName("Exceptions")]
    [JsonPropertyOrder(130)]
    public List<RelationAnalysisFileException> Exceptions { get; set; } = new();

    /// <summary>
    /// Why the verdict was given, such as why the relation is not testable; absent while the verdict is open.
    /// </summary>
    [JsonDocumentation("Why the verdict was given, such as why the relation is not testable; absent while the verdict is open.", Example = "The column has no filled value.", AvailableSince = "27.1")]
    [JsonPropertyName("Reason")]
    [JsonPropertyOrder(115)]
    public string Reason { get; set; }

    /// <summary>
    /// Number of calls the live checks cost.
    /// </summary>
    [JsonDocumentation("Number of calls the live checks cost.", Example = "1", AvailableSince = "27.1")]
    [JsonPropertyName("LiveChecks")]
    [JsonPropertyOrder(120)]
    public long LiveChecks { get; set; }

    /// <summary>
    /// For a textual relation, the distinct values found per referenced table.
    /// </summary>
    [JsonDocumentation("For a textual relation, the distinct values found per referenced table.", AvailableSince = "27.1")]
    [JsonPropertyName("FoundIn")]
    [JsonPropertyOrder(140)]
    public List<RelationAnalysisFileFoundIn> FoundIn { get; set; } = new();

    /// <summary>
    /// For a textual relation, the distinct values found in none of the referenced tables.
    /// </summary>
    [JsonDocumentation("For a textual relation, the distinct values found in none of the referenced tables.", Example = "3", AvailableSince = "27.1")]
    [JsonPropertyName("FoundInNone")]
    [JsonPropertyOrder(150)]
    public long FoundInNone { get; set; }

    /// <summary>
    /// Moment the table with the references was read completely, in UTC.
    /// </summary>
    [JsonDocumentation("Moment the table with the references was read completely, in UTC.", Example = "2026-10-31T08:04:10Z", AvailableSince = "27.1")]
    [JsonPropertyName("ChildCompleteUtc")]
    [JsonPropertyOrder(160)]
    public DateTime? ChildCompleteUtc { get; set; }

    /// <summary>
    /// Moment the referenced table was read completely, in UTC.
    /// </summary>
    [JsonDocumentation("Moment the referenced table was read completely, in UTC.", Example = "2026-10-31T08:01:02Z", AvailableSince = "27.1")]
    [JsonPropertyName("ParentCompleteUtc")]
    [JsonPropertyOrder(170)]
    public DateTime? ParentCompleteUtc { get; set; }

    /// <summary>
    /// Full name of the .NET type of this object, Draritix.Data.RelationAnalysisFileResult, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Data.RelationAnalysisFileResult, which tells a reader what shape the JSON has.", Example = "Draritix.Data.RelationAnalysisFileResult", AvailableSince = "27.1")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(RelationAnalysisFileResult).FullName;
}

/// <summary>
/// One relation between two tables with where it comes from, its statement and the verdict per partition.
/// </summary>
[JsonDocumentation("One relation between two tables with where it comes from, its statement and the verdict per partition.", Title = "Relation Analysis Relation", AvailableSince = "27.1")]
public sealed class RelationAnalysisFileRelation
{
    /// <summary>
    /// Identification of the relation within the analysis.
    /// </summary>
    [JsonDocumentation("Identification of the relation within the analysis.", Example = "Invoices(company_id)->Companies(id)", AvailableSince = "27.1")]
    [JsonPropertyName("Id")]
    [JsonPropertyOrder(10)]
    public string Id { get; set; } = string.Empty;

    /// <summary>
    /// Kind of the relation: EnforcedKey, VendorKey, NestingKey, Textual or Candidate.
    /// </summary>
    [JsonDocumentation("Kind of the relation: EnforcedKey, VendorKey, NestingKey, Textual or Candidate.", Example = "VendorKey", AvailableSince = "27.1")]
    [JsonPropertyName("Kind")]
    [JsonPropertyOrder(20)]
    public string Kind { get; set; } = string.Empty;

    /// <summary>
    /// Name of the table with the references.
    /// </summary>
    [JsonDocumentation("Name of the table with the references.", Example = "Invoices", AvailableSince = "27.1")]
    [JsonPropertyName("ChildTable")]
    [JsonPropertyOrder(30)]
    public string ChildTable { get; set; } = string.Empty;

    /// <summary>
    /// Columns of the table with the references.
    /// </summary>
    [JsonDocumentation("Columns of the table with the references.", Example = "company_id", AvailableSince = "27.1")]
    [JsonPropertyName("ChildColumns")]
    [JsonPropertyOrder(40)]
    public List<string> ChildColumns { get; set; } = new();

    /// <summary>
    /// Name of the referenced table.
    /// </summary>
    [JsonDocumentation("Name of the referenced table.", Example = "Companies", AvailableSince = "27.1")]
    [JsonPropertyName("ParentTable")]
    [JsonPropertyOrder(50)]
    public string ParentTable { get; set; } = string.Empty;

    /// <summary>
    /// Columns of the referenced table.
    /// </summary>
    [JsonDocumentation("Columns of the referenced table.", Example = "id", AvailableSince = "27.1")]
    [JsonPropertyName("ParentColumns")]
    [JsonPropertyOrder(60)]
    public List<string> ParentColumns { get; set; } = new();

    /// <summary>
    /// What the driver guarantees: Declared, Enforced or EnforcedIgnoringTrailingBlanks.
    /// </summary>
    [JsonDocumentation("What the driver guarantees: Declared, Enforced or EnforcedIgnoringTrailingBlanks.", Example = "Declared", AvailableSince = "27.1")]
    [JsonPropertyName("Guarantee")]
    [JsonPropertyOrder(70)]
    public string Guarantee { get; set; } = string.Empty;

    /// <summary>
    /// Text of a textual or candidate relation, in words.
    /// </summary>
    [JsonDocumentation("Text of a textual or candidate relation, in words.", Example = "While the deal is open.", AvailableSince = "27.1")]
    [JsonPropertyName("Description")]
    [JsonPropertyOrder(80)]
    public string Description { get; set; }

    /// <summary>
    /// Whether the driver declares the relation.
    /// </summary>
    [JsonDocumentation("Whether the driver declares the relation.", Example = "true", AvailableSince = "27.1")]
    [JsonPropertyName("DeclaredByDriver")]
    [JsonPropertyOrder(90)]
    public bool DeclaredByDriver { get; set; }

    /// <summary>
    /// Whether the analysis tested the relation.
    /// </summary>
    [JsonDocumentation("Whether the analysis tested the relation.", Example = "true", AvailableSince = "27.1")]
    [JsonPropertyName("Selected")]
    [JsonPropertyOrder(100)]
    public bool Selected { get; set; }

    /// <summary>
    /// Why the relation cannot be tested at all.
    /// </summary>
    [JsonDocumentation("Why the relation cannot be tested at all.", Example = "The connection has no table Settings.", AvailableSince = "27.1")]
    [JsonPropertyName("NotTestableReason")]
    [JsonPropertyOrder(110)]
    public string NotTestableReason { get; set; }

    /// <summary>
    /// Verdict over the partitions analysed.
    /// </summary>
    [JsonDocumentation("Verdict over the partitions analysed.", Example = "Confirmed", AvailableSince = "27.1")]
    [JsonPropertyName("Verdict")]
    [JsonPropertyOrder(120)]
    public string Verdict { get; set; } = string.Empty;

    /// <summary>
    /// Statement of the consultant, when there is one.
    /// </summary>
    [JsonDocumentation("Statement of the consultant, when there is one.", AvailableSince = "27.1")]
    [JsonPropertyName("Statement")]
    [JsonPropertyOrder(130)]
    public RelationAnalysisFileStatement Statement { get; set; }

    /// <summary>
    /// Carried attributes which are compared as well as the references.
    /// </summary>
    [JsonDocumentation("Carried attributes which are compared as well as the references.", AvailableSince = "27.1")]
    [JsonPropertyName("CarriedAttributes")]
    [JsonPropertyOrder(140)]
    public List<RelationAnalysisFileCarried> CarriedAttributes { get; set; } = new();

    /// <summary>
    /// Result per partition.
    /// </summary>
    [JsonDocumentation("Result per partition.", AvailableSince = "27.1")]
    [JsonPropertyName("Results")]
    [JsonPropertyOrder(150)]
    public List<RelationAnalysisFileResult> Results { get; set; } = new();

    /// <summary>
    /// Full name of the .NET type of this object, Draritix.Data.RelationAnalysisFileRelation, which tells a reader what shape the JSON has.
    /// </summary>
    [JsonDocumentation("Full name of the .NET type of this object, Draritix.Data.RelationAnalysisFileRelation, which tells a reader what shape the JSON has.", Example = "Draritix.Data.RelationAnalysisFileRelation", AvailableSince = "27.1")]
    [JsonPropertyName("MetadataType")]
    public string MetadataType { get; } = typeof(RelationAnalysisFileRelation).FullName;
}

/// <summary>
/// Where relation analysis results are stored as a file.
/// </summary>
public static class RelationAnalysisFiles
{
    /// <summary>
    /// This is the folder name under the profile directory, not a file name; the file itself is
    /// named after the connection.
    /// </summary>
    private const string RelationAnalysisFilename = "RelationAnalysis";

    /// <summary>
    /// The path of a connection's analysis file under the user profile directory.
    ///
    /// The connection alias is used as it is written, with only the characters a file name cannot hold replaced.
    /// A connection without its own alias is called based on its driver instead.
    /// </summary>
    public static string GetDefaultPath(GlobalState owner, ExecutionOptions executionOptions, string connectionAlias, string driverName)
    {
        // When the alias is blank or whitespace, the driver name alone is the file name, so every
        // connection without an alias on the same driver shares one file. With an alias, the
        // driver name comes first, so "Sales" on two drivers gives two files, such as "odbc-Sales"
        // and "rest-Sales". A null driver name with an alias gives a name starting with "-",
        // because string concatenation treats null as empty; only when both are missing does
        // "connection" take over.
        var raw = !string.IsNullOrWhiteSpace(connectionAlias) ? driverName + "-" + connectionAlias : (driverName ?? "connection");

        // Each character a file name cannot hold becomes an underscore, one for one, so the length
        // stays the same and an alias such as "a/b" becomes "a_b". Two aliases that differ only in
        // such characters map to the same file. The invalid set is asked for once per character,
        // and what it holds depends on the operating system, so the same alias can give a
        // different file name on another platform.
        var safe = new string(raw.Select(static c => System.IO.Path.GetInvalidFileNameChars().Contains(c) ? '_' : c).ToArray());

        // The layout is profile, then "Draritix", then the RelationAnalysis folder, then the name
        // with ".json" added. Changing any part of it makes files saved earlier invisible to a
        // later load, which looks the file up through this same path.
        return System.IO.Path.Combine(FileBasicUtility.GetUserProfileDirectory(owner, executionOptions), "Draritix", RelationAnalysisFilename, $"{safe}.json");
    }

    /// <summary>
    /// Saves an analysis into a file, so that it can be picked up again in another session.
    ///
    /// Written without a byte order mark, so that the usual reading parses it as JSON.
    /// </summary>
    public static void Save(GlobalState owner, ExecutionOptions executionOptions, string path, RelationAnalysisFile file)
    {
        // GetDirectoryName gives null for a root path and an empty string for a bare file name.
        // Both skip the creation below, so a bare name is written into the current directory.
        var directory = System.IO.Path.GetDirectoryName(path);

        if (!string.IsNullOrEmpty(directory))
        {
            // CreateDirectory does nothing when the directory exists and creates every missing
            // level, so the first save for a profile needs no setup beforehand.
            Directory.CreateDirectory(directory);
        }

        // The false argument is passed on unchanged to the helper; the encoding with false leaves
        // out the byte order mark. Writing with a byte order mark would put a leading U+FEFF in
        // front of the text, and JSON parsing of the loaded string would then fail at its first
        // character.
        FileBasicUtility.WriteAllTextToFile(owner, executionOptions, path, RelationAnalysis.ToJson(file), false, new UTF8Encoding(false));
    }

    /// <summary>
    /// Reads an analysis saved into a file.
    /// </summary>
    public static RelationAnalysisFile Load(GlobalState owner, ExecutionOptions executionOptions, string path)
    {
        // A null read is turned into an empty string before parsing, so a load never hands null to
        // FromJson. What an empty or malformed text yields, a default file or an exception,
        // depends on FromJson.
        return RelationAnalysis.FromJson(FileBasicUtility.ReadAllTextFromFile(owner, executionOptions, path) ?? string.Empty);
    }
}
