using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

using Draritix.Basics;

using static Draritix.Data.DataModel.DataModelWriter;


namespace Draritix.Data.DataModel;

/// <summary>
/// A readable bundle of a data model: the model and its files as one JSON document.
/// </summary>
/// <remarks>
/// A bundle holds only a comment, its format, its format version and an array of
/// files, each with a path and a content. Exactly one of the files is the model,
/// its name ending in '.datamodel.json'.
/// </remarks>
public sealed class DataModelBundle
{
	private readonly string modelPath;
	private readonly JsonObject model;
	private readonly BundleDataModelFiles files;

	private DataModelBundle(string modelPath, JsonObject model, BundleDataModelFiles files)
	{
		this.modelPath = modelPath;
		this.model = model;
		this.files = files;
	}

	/// <summary>
	/// The file that holds the model in the bundle.
	/// </summary>
	public string ModelPath => modelPath;

	/// <summary>
	/// The model, as parsed from its file.
	/// </summary>
	public JsonObject Model => model;

	/// <summary>
	/// The files, their paths relative to the model.
	/// </summary>
	public BundleDataModelFiles Files => files;

	/// <summary>
	/// Returns whether a JSON document is a bundle.
	/// </summary>
	/// <param name="node">
	/// The root of the document.
	/// </param>
	/// <remarks>
	/// Detection is of the content: the format member names the bundle format.
	/// </remarks>
	public static bool IsBundle(JsonObject node)
	{
		return DataModelWriter.Text(node["format"]) == "draritix-data-model-bundle";
	}

	/// <summary>
	/// Reads a bundle into a model and its files.
	/// </summary>
	public static DataModelBundle Read(GlobalState owner, ExecutionOptions executionOptions, JsonObject bundle)
	{
		foreach (KeyValuePair<string, JsonNode?> member in bundle)
		{
			if (member.Key != "comment" && member.Key != "format" && member.Key != "formatVersion" && member.Key != "files")
			{
				BundleError(owner, executionOptions, "A bundle holds only comment, format, formatVersion and files; '" + member.Key + "' is not allowed.");
			}
		}

		// Checked after the member scan, so an unknown member is reported before a wrong format.
		if (DataModelWriter.Text(bundle["format"]) != "draritix-data-model-bundle")
		{
			BundleError(owner, executionOptions, "The format of a bundle is 'draritix-data-model-bundle'.");
		}

		if (DataModelWriter.Text(bundle["formatVersion"]) != "1")
		{
			BundleError(owner, executionOptions, "The formatVersion of a bundle of this version is '1'.");
		}

		// A files member that is absent or not an array both yield null here.
		JsonArray? files = bundle["files"] as JsonArray;

		if (files == null)
		{
			BundleError(owner, executionOptions, "A bundle has an array files.");
			// BundleError always throws, so this return is never reached; it only satisfies the
			// compiler.
			return null!;
		}

		Dictionary<string, string> texts = new Dictionary<string, string>(StringComparer.Ordinal);
		List<string> modelPaths = new List<string>();

		foreach (JsonNode? item in files)
		{
			string? path = DataModelWriter.Text((item as JsonObject)?["path"]);
			string? content = DataModelWriter.Text((item as JsonObject)?["content"]);

			if (path == null || content == null)
			{
				BundleError(owner, executionOptions, "Every file of a bundle has a path and a content, both texts.");
				// BundleError throws, so this continue is never reached either.
				continue;
			}

			string? refusal = DataModelFilePath.GetRefusal(path);

			if (refusal != null)
			{
				BundleError(owner, executionOptions, refusal);
			}

			// Paths compare ordinally, so "A.txt" and "a.txt" count as two files.
			if (texts.ContainsKey(path))
			{
				BundleError(owner, executionOptions, "The bundle holds the file '" + path + "' twice.");
			}

			texts[path] = content;

			if (path.EndsWith(".datamodel.json", StringComparison.Ordinal))
			{
				modelPaths.Add(path);
			}
		}

		// When the count is not one, BundleError throws, so modelPaths[0] below always exists.
		if (modelPaths.Count != 1)
		{
			BundleError(owner, executionOptions, modelPaths.Count == 0
				? "The bundle holds no file whose name ends in '.datamodel.json'."
				: "The bundle holds more than one model: " + string.Join(", ", modelPaths) + ".");
		}

		string modelPath = modelPaths[0];
		JsonObject model = DataModelReader.Parse(owner, executionOptions, texts[modelPath], "model '" + modelPath + "' of the bundle");

		int slash = modelPath.LastIndexOf('/');
		// Keeps the trailing slash: "db/app.datamodel.json" gives "db/", and a model at the root
		// gives "", which every path starts with.
		string modelFolder = slash < 0 ? "" : modelPath.Substring(0, slash + 1);

		Dictionary<string, string> filesRelative = new Dictionary<string, string>(StringComparer.Ordinal);

		foreach (KeyValuePair<string, string> entry in texts)
		{
			// Only files in the model's folder or below are kept; siblings of a parent folder are
			// dropped, and the model file itself is left out.
			if (entry.Key != modelPath && entry.Key.StartsWith(modelFolder, StringComparison.Ordinal))
			{
				// Stripping the folder makes "db/seed/a.csv" read as "seed/a.csv", relative to the
				// model.
				filesRelative[entry.Key.Substring(modelFolder.Length)] = entry.Value;
			}
		}

		return new DataModelBundle(modelPath, model, new BundleDataModelFiles(filesRelative));
	}

	/// <summary>
	/// Reads a bundle and inlines the files its model references.
	/// </summary>
	/// <remarks>
	/// A statement with a platform gets the text of its file; a statement with a key
	/// or maintain gets the rows of its file as values.
	/// </remarks>
	public static JsonObject Inline(GlobalState owner, ExecutionOptions executionOptions, JsonObject bundle)
	{
		DataModelBundle read = Read(owner, executionOptions, bundle);

		// Works on a copy, so the parsed Model of the bundle stays as read.
		JsonObject result = (JsonObject)read.Model.DeepClone();
		InlineReferences(owner, executionOptions, result, read.Files);

		return result;
	}

	private static void InlineReferences(GlobalState owner, ExecutionOptions executionOptions, JsonNode? node, IDataModelFiles files)
	{
		if (node is JsonArray array)
		{
			foreach (JsonNode? item in array)
			{
				InlineReferences(owner, executionOptions, item, files);
			}

			return;
		}

		if (node is not JsonObject statement)
		{
			return;
		}

		string? file = DataModelWriter.Text(statement["file"]);

		if (file != null)
		{
			// A failed read throws in BundleError, so text is only used after a successful read.
			if (!files.TryRead(file, out string text, out string? problem))
			{
				BundleError(owner, executionOptions, problem ?? "The file '" + file + "' is not in the bundle.");
			}

			// A statement with a file but neither platform, key nor maintain keeps its file member
			// unchanged.
			if (statement.ContainsKey("platform"))
			{
				RenameMember(statement, "file", "text", JsonValue.Create(text));
			}
			else if (statement.ContainsKey("key") || statement.ContainsKey("maintain"))
			{
				RenameMember(statement, "file", "values", RowsFromText(owner, executionOptions, file, text));
			}
		}

		// Names are copied first because RenameMember rebuilds the object while it is being
		// walked.
		foreach (string name in statement.Select(pair => pair.Key).ToList())
		{
			// Values and set hold data, not statements, so inlined rows are not searched again for
			// file members.
			if (name != "values" && name != "set")
			{
				InlineReferences(owner, executionOptions, statement[name], files);
			}
		}
	}

	/// <summary>
	/// Renames one member of a statement, keeping its position.
	/// </summary>
	private static void RenameMember(JsonObject statement, string from, string to, JsonNode? value)
	{
		// JsonObject has no rename, so all members are taken out and put back in order with the
		// one replaced.
		List<KeyValuePair<string, JsonNode?>> members = statement.ToList();
		// Clearing detaches the nodes from this parent, so they can be added to it again.
		statement.Clear();

		foreach (KeyValuePair<string, JsonNode?> member in members)
		{
			if (member.Key == from)
			{
				statement[to] = value;
			}
			else
			{
				statement[member.Key] = member.Value;
			}
		}
	}

	/// <summary>
	/// Reads the rows of a seed file into values.
	/// </summary>
	/// <remarks>
	/// A .json seed file already is values; any other seed file is read as .csv into
	/// the same form, its first line the names of the columns. A cell that is empty
	/// reads as NULL. A .csv file wraps text that holds a delimiter, a quote or a line
	/// break in double quotes; within one, a quote is written twice.
	/// </remarks>
	internal static JsonArray RowsFromText(GlobalState owner, ExecutionOptions executionOptions, string path, string text)
	{
		// Compared without case, so ".JSON" seed files are parsed as JSON too; every other
		// extension is read as CSV.
		if (path.EndsWith(".json", StringComparison.OrdinalIgnoreCase))
		{
			JsonNode? values;

			try
			{
				values = JsonNode.Parse(text);
			}
			catch (JsonException exception)
			{
				BundleError(owner, executionOptions, "The seed file '" + path + "' is not valid JSON: " + exception.Message);
				return null!;
			}

			if (values is not JsonArray array)
			{
				BundleError(owner, executionOptions, "The seed file '" + path + "' is not a JSON array.");
				return null!;
			}

			return array;
		}

		List<List<string>> records = CsvRecords(text);
		JsonArray rows = new JsonArray();

		if (records.Count == 0)
		{
			return rows;
		}

		List<string> header = records[0];

		for (int recordNumber = 1; recordNumber < records.Count; recordNumber++)
		{
			List<string> record = records[recordNumber];

			// A blank line is not a row.
			if (record.Count == 1 && string.IsNullOrEmpty(record[0]))
			{
				continue;
			}

			if (record.Count != header.Count)
			{
				// Line numbers count from 1 with the header as line 1; this holds only when no
				// quoted field spans a line break.
				BundleError(owner, executionOptions, $"Line {recordNumber + 1} of the seed file '{path}' has {record.Count} fields; the header has {header.Count}.");
			}

			JsonObject row = new JsonObject();

			for (int field = 0; field < header.Count; field++)
			{
				// An empty cell and a quoted empty cell ("") both become JSON null; a row cannot
				// hold an empty text.
				row[header[field] ?? ""] = string.IsNullOrEmpty(record[field]) ? null : JsonValue.Create(record[field]);
			}

			rows.Add(row);
		}

		return rows;
	}

	/// <summary>
	/// The records of a .csv file: quoted text, and a quote written twice.
	/// </summary>
	internal static List<List<string>> CsvRecords(string text)
	{
		List<List<string>> records = new List<List<string>>();
		List<string> record = new List<string>();
		StringBuilder field = new StringBuilder();
		bool quoted = false;
		bool started = false;

		for (int index = 0; index < text.Length; index++)
		{
			char ch = text[index];

			// Inside quotes, commas and line breaks are text; only a quote can end the quoted
			// part.
			if (quoted)
			{
				if (ch == '"')
				{
					// A doubled quote is one literal quote: "a""b" reads as a"b.
					if (index + 1 < text.Length && text[index + 1] == '"')
					{
						field.Append('"');
						index++;
					}
					else
					{
						quoted = false;
					}
				}
				else
				{
					field.Append(ch);
				}
			}
			else
			{
				switch (ch)
				{
					// A carriage return outside quotes is dropped, so lines ending in CRLF read
					// like LF; inside quotes it is kept.
					case '\r':
						break;

					case '"':
						// A quote starts quoting anywhere in a field, so ab"c,d"e reads as one
						// field abc,de.
						quoted = true;
						started = true;
						break;

					case ',':
						record.Add(field.ToString());
						field.Clear();
						started = true;
						break;

					case '\n':
						record.Add(field.ToString());
						field.Clear();
						records.Add(record);
						record = new List<string>();
						started = false;
						break;

					default:
						field.Append(ch);
						started = true;
						break;
				}
			}
		}

		// Flushes a last line without a trailing line break; a text ending in a line break adds no
		// empty record.
		if (started || field.Length > 0)
		{
			record.Add(field.ToString());
			records.Add(record);
		}

		return records;
	}

	private static void BundleError(GlobalState owner, ExecutionOptions executionOptions, string detail)
	{
		// Every bundle problem shares this one code; only the detail tells them apart.
		throw new ValidationException(owner, executionOptions, "itgendmj033", detail);
	}
}
