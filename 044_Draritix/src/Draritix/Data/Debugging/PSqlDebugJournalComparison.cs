using Draritix.Basics;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace Draritix.Data.Debugging
{
/// <summary>
/// The distance between two nondeterministic runs.
/// </summary>
/// <remarks>
/// The journals tell where each run stood and what it wrote and read. Steps are compared per worker. Written values
/// name the variable and point at the journal line where they were written. I/O results name their container.
/// </remarks>
public sealed class PSqlDebugJournalComparison
{
    /// <summary>
    /// The version of the files, incremented whenever their contents change.
    /// </summary>
    /// <remarks>
    /// A journal of another version is refused.
    /// </remarks>
    public const int Version = 1;

    private readonly Run first;
    private readonly Run second;

    private PSqlDebugJournalComparison(Run first, Run second)
    {
      this.first = first;
      this.second = second;
    }

    /// <summary>
    /// The record at which the two workers stopped walking the same statements, and the entry of the shorter one.
    /// </summary>
    /// <remarks>
    /// <c>null</c> when the workers step, call and return in exactly the same way.
    /// </remarks>
    public JsonObject PathsParted
    {
      get;
      private set;
    }

    /// <summary>
    /// The first value written differently, the earlier journal line if any.
    /// </summary>
    public JsonObject FirstValueDifference
    {
      get;
      private set;
    }

    /// <summary>
    /// The first I/O that returned different rows, the earlier journal line if any.
    /// </summary>
    public JsonObject FirstIoDifference
    {
      get;
      private set;
    }

    /// <summary>
    /// Whether the two runs ran the same way.
    /// </summary>
    /// <remarks>
    /// The paths, the written values, the I/O results and the outcomes must all be the same.
    /// </remarks>
    public bool Identical => PathsParted is null && FirstValueDifference is null && FirstIoDifference is null && first.Outcome == second.Outcome;

    /// <summary>
    /// Compares the journals written by two runs.
    /// </summary>
    /// <param name="owner">The global state the error is raised in.</param>
    /// <param name="executionOptions">The options the error is raised with.</param>
    /// <param name="firstPath">The journal of the first run.</param>
    /// <param name="secondPath">The journal of the second run.</param>
    /// <returns>The distance between the two runs.</returns>
    public static PSqlDebugJournalComparison Compare(GlobalState owner, ExecutionOptions executionOptions, string firstPath, string secondPath)
    {
      // Both journals are loaded before any comparison. A failure in the first journal is raised
      // before the second is read.
      var result = new PSqlDebugJournalComparison(Run.Load(owner, executionOptions, firstPath), Run.Load(owner, executionOptions, secondPath));
      // The three comparisons are independent. Each fills only its own property.
      result.ComparePaths();
      result.CompareValues();
      result.CompareGalvodor();
      return result;
    }

    /// <summary>
    /// Compares the journals named as a pair of paths separated by a comma.
    /// </summary>
    /// <param name="owner">The global state the error is raised in.</param>
    /// <param name="executionOptions">The options the error is raised with.</param>
    /// <param name="pair">The two journals, separated by a comma.</param>
    /// <returns>The distance between the two runs.</returns>
    public static PSqlDebugJournalComparison Compare(GlobalState owner, ExecutionOptions executionOptions, string pair)
    {
      // Empty pieces are dropped, so "a,,b" still names two journals, while "a" or "a,b,c" is
      // refused.
      var paths = pair.Split(',').Select(c => c.Trim()).Where(c => c.Length > 0).ToArray();

      if (paths.Length != 2)
      {
        throw new ValidationException(owner, executionOptions, "itgendbg016", $"A comparison of two runs names two journals separated by a comma, such as 'first.ndjson,second.ndjson', not '{pair}'.");
      }

      return Compare(owner, executionOptions, paths[0], paths[1]);
    }

    /// <summary>
    /// Only these kinds make up a path. Writes and I/O are compared separately, and start and end
    /// lines are handled apart.
    /// </summary>
    private static readonly HashSet<string> pathKinds = new HashSet<string>(StringComparer.Ordinal) { "step", "call", "return", "exception" };

    /// <summary>
    /// Where the two journals stop walking the same statements, as seen per worker.
    /// </summary>
    private void ComparePaths()
    {
      (int Line, JsonObject Difference)? best = null;

      // The union compares a worker that appears in only one run against an empty trail. The
      // ordering makes the choice between equal candidates the same on every call.
      foreach (var worker in this.first.Path.Keys.Union(this.second.Path.Keys).OrderBy(c => c))
      {
        var firstTrail = this.first.Path.TryGetValue(worker, out var firstFound) ? firstFound : new List<JournalEntry>();
        var secondTrail = this.second.Path.TryGetValue(worker, out var secondFound) ? secondFound : new List<JournalEntry>();

        int i = 0;

        // Walk both trails while their keys agree, so i ends as the length of the common prefix.
        for (; i < firstTrail.Count && i < secondTrail.Count && firstTrail[i].Key == secondTrail[i].Key; i++)
        {
        }

        // Both trails ran out together, so this worker took the same path in both runs and is not
        // reported.
        if (i == firstTrail.Count && i == secondTrail.Count)
        {
          continue;
        }

        // The journal line of the first run's diverging entry orders workers. When only the first
        // trail ran out, int.MaxValue ranks this worker behind any worker whose first trail still
        // had an entry at the split.
        int line = i < firstTrail.Count ? firstTrail[i].Line : int.MaxValue;

        // The comparison is strict, so on equal lines the worker seen first in ascending order
        // keeps its place.
        if (best is null || best.Value.Line > line)
        {
          // "after" is null when the trails differ at their very first entry. A trail that ran out
          // is shown as kind "ended".
          var difference = new JsonObject { ["worker"] = worker, ["after"] = i == 0 ? null : Describe(firstTrail[i - 1].Node), ["first"] = i >= firstTrail.Count ? new JsonObject { ["kind"] = "ended" } : Describe(firstTrail[i].Node), ["second"] = i >= secondTrail.Count ? new JsonObject { ["kind"] = "ended" } : Describe(secondTrail[i].Node) };

          best = (line, difference);
        }
      }

      PathsParted = best?.Difference;
    }

    /// <summary>
    /// The first written value that differs, and the journal line where it was written first.
    /// </summary>
    private void CompareValues()
    {
      // Keys are unique within a run because each one ends in its occurrence count, so
      // ToDictionary finds no duplicates.
      var other = this.second.Writes.ToDictionary(c => c.Key, StringComparer.Ordinal);

      // The first run's write order decides which difference counts as first. A write that only
      // the second run made is never reported.
      foreach (var entry in this.first.Writes)
      {
        other.TryGetValue(entry.Key, out var counterpart);
        string left = entry.Node["value"]?.ToJsonString();
        string right = counterpart?.Node["value"]?.ToJsonString();

        // A write the second run never made counts as a difference. Values are compared as JSON
        // text, so 1 and 1.0 differ.
        if (counterpart is null || left != right)
        {
          var difference = Describe(entry.Node);
          difference["variable"] = entry.Node["variable"]?.DeepClone();
          difference["first"] = entry.Node["value"]?.DeepClone();
          // The text "not written" stands in the second slot when the second run has no matching
          // write.
          difference["second"] = counterpart is null ? "not written" : counterpart.Node["value"]?.DeepClone();
          this.FirstValueDifference = difference;
          break;
        }
      }
    }

    /// <summary>
    /// The first I/O that returned different rows, and the journal line of the earlier execution.
    /// </summary>
    private void CompareGalvodor()
    {
      var other = this.second.Galvodor.ToDictionary(c => c.Key, StringComparer.Ordinal);

      foreach (var execution in this.first.Galvodor)
      {
        other.TryGetValue(execution.Key, out var counterpart);

        // Unlike writes, an I/O the second run never executed is skipped and not reported.
        if (counterpart is null)
        {
          continue;
        }

        // Rows and success are compared together as text. A bar keeps the two parts apart, for
        // example "[1,2]|true".
        string left = $"{execution.Node["rows"]?.ToJsonString()}|{execution.Node["successful"]?.ToJsonString()}";
        string right = $"{counterpart.Node["rows"]?.ToJsonString()}|{counterpart.Node["successful"]?.ToJsonString()}";

        if (left != right)
        {
          var difference = Describe(execution.Node);
          difference["container"] = execution.Node["container"]?.DeepClone();
          difference["first"] = new JsonObject { ["rows"] = execution.Node["rows"]?.DeepClone(), ["successful"] = execution.Node["successful"]?.DeepClone() };
          difference["second"] = new JsonObject { ["rows"] = counterpart.Node["rows"]?.DeepClone(), ["successful"] = counterpart.Node["successful"]?.DeepClone() };
          this.FirstIoDifference = difference;
          break;
        }
      }
    }

    /// <summary>
    /// The part of a journal line that names the point a difference points at: kind, source, line, unit, pass, worker, statement and code.
    /// </summary>
    /// <param name="line">The journal line.</param>
    /// <returns>The part of a journal line that names the point a difference points at.</returns>
    private static JsonObject Describe(JsonObject line)
    {
      var result = new JsonObject();

      foreach (var key in new[] { "kind", "source", "line", "unit", "pass", "worker", "statement", "code" })
      {
        var value = line[key];

        if (value is not null)
        {
          result[key] = value.DeepClone();
        }
      }

      return result;
    }

    /// <summary>
    /// The point a difference describes as a sentence: kind, source and line, unit, pass, code.
    /// </summary>
    /// <param name="node">The point a difference is described by.</param>
    /// <returns>The point as a sentence.</returns>
    private static string Describe(JsonNode node)
    {
      // A missing or non-object node, such as a null "after", reads as the start of the run.
      if (node is not JsonObject difference)
      {
        return "the start";
      }

      // A missing kind casts to null here and falls through to the general sentence.
      if ((string) difference["kind"] == "ended")
      {
        return "the end of the run";
      }

      var sentence = new StringBuilder();
      sentence.Append((string) difference["kind"]);

      if (difference["source"] is not null)
      {
        sentence.Append(" in ").Append((string) difference["source"]);
      }

      var line = difference["line"];

      if (line is not null)
      {
        sentence.Append(" line ").Append(line.ToJsonString());
      }

      if (difference["unit"] is not null)
      {
        sentence.Append(" of ").Append((string) difference["unit"]);
      }

      var pass = difference["pass"];

      if (pass is not null)
      {
        sentence.Append(", pass ").Append(pass.ToJsonString());
      }

      if (difference["code"] is not null)
      {
        sentence.Append(", ").Append((string) difference["code"]);
      }

      return sentence.ToString();
    }

    /// <summary>
    /// The comparison as a journal line.
    /// </summary>
    /// <returns>The comparison as JSON.</returns>
    public JsonObject ToJson()
    {
      return new JsonObject
      {
        ["kind"] = "comparison",
        ["version"] = Version,
        ["first"] = this.first.ToJson(),
        ["second"] = this.second.ToJson(),
        ["identical"] = this.Identical,
        ["pathsParted"] = this.PathsParted?.DeepClone(),
        ["firstValueDifference"] = this.FirstValueDifference?.DeepClone(),
        ["firstIoDifference"] = this.FirstIoDifference?.DeepClone(),
        ["valuesCompared"] = this.first.Writes.Count > 0 && this.second.Writes.Count > 0 // A journal without values holds "none".
      };
    }

    /// <summary>
    /// The comparison as the sentences a person scans.
    /// </summary>
    /// <returns>The comparison in text.</returns>
    public string ToText()
    {
      var result = new StringBuilder();
      // Invariant formatting keeps the text the same whatever the culture of the machine.
      result.Append(FormattableString.Invariant($"Compared {this.first.File} (run {this.first.Id}, {this.first.Outcome ?? "no end"}) with {this.second.File} (run {this.second.Id}, {this.second.Outcome ?? "no end"}).")).Append('\n');

      if (this.Identical)
      {
        result.Append("The runs took the same path, wrote the same values and read the same rows.").Append('\n');
        return result.ToString();
      }

      if (this.PathsParted is not null)
      {
        // The worker is written as JSON text.
        result.Append(FormattableString.Invariant($"The paths part on worker {this.PathsParted["worker"]?.ToJsonString()} after {Describe(this.PathsParted["after"])}: the first run goes to {Describe(this.PathsParted["first"])}, the second to {Describe(this.PathsParted["second"])}.")).Append('\n');
      }
      else
      {
        result.Append("The paths are the same.").Append('\n');
      }

      if (this.FirstValueDifference is not null)
      {
        // The cast to JsonNode picks the sentence overload of Describe, not the one that copies
        // fields.
        result.Append(FormattableString.Invariant($"The first value to differ: {(string) this.FirstValueDifference["variable"]} at {Describe((JsonNode) this.FirstValueDifference)}: {this.FirstValueDifference["first"]?.ToJsonString()} against {this.FirstValueDifference["second"]?.ToJsonString()}.")).Append('\n');
      }
      else if (this.first.Writes.Count == 0 || this.second.Writes.Count == 0)
      {
        result.Append("Written values were not compared: a journal holds none (its \"values\" is \"none\").").Append('\n');
      }

      if (this.FirstIoDifference is not null)
      {
        // The cast to JsonNode picks the sentence overload of Describe, not the one that copies
        // fields.
        result.Append(FormattableString.Invariant($"The first I/O to differ: {(string) this.FirstIoDifference["container"]} at {Describe((JsonNode) this.FirstIoDifference)}: {this.FirstIoDifference["first"]?.ToJsonString()} against {this.FirstIoDifference["second"]?.ToJsonString()}.")).Append('\n');
      }

      // The outcome is compared apart from the path, so runs that walk the same way can still end
      // differently.
      if (this.first.Outcome != this.second.Outcome)
      {
        result.Append(FormattableString.Invariant($"The first run ended {this.first.Outcome ?? "without an end line"}, the second {this.second.Outcome ?? "without an end line"}.")).Append('\n');
      }

      return result.ToString();
    }

    /// <summary>
    /// A journal line that was part of a path.
    /// </summary>
    private sealed class JournalEntry
    {
      public JournalEntry(string key, int line, JsonObject node)
      {
        this.Key = key;
        this.Line = line;
        this.Node = node;
      }

      /// <summary>
      /// What the line does at that point.
      /// </summary>
      public string Key
      {
        get;
      }

      /// <summary>
      /// The journal line number, for pointing the reader at it.
      /// </summary>
      public int Line
      {
        get;
      }

      /// <summary>
      /// The journal line.
      /// </summary>
      public JsonObject Node
      {
        get;
      }
    }

    private sealed class Run
    {
      /// <summary>
      /// The position of a journal line: source, line, unit, pass and worker, separated by a vertical bar.
      /// </summary>
      /// <param name="line">The journal line.</param>
      /// <returns>The position.</returns>
      private static string Position(JsonObject line)
      {
        // Missing parts join as empty strings, so positions with the same parts missing still
        // match. Numbers keep their JSON text.
        return string.Join("|", (string) line["source"], line["line"]?.ToJsonString(), (string) line["unit"], line["pass"]?.ToJsonString(), line["worker"]?.ToJsonString());
      }

      /// <summary>
      /// The run, loaded from a journal.
      /// </summary>
      /// <param name="owner">The global state the error is raised in.</param>
      /// <param name="executionOptions">The options the error is raised with.</param>
      /// <param name="path">The journal.</param>
      /// <returns>The run.</returns>
      public static Run Load(GlobalState owner, ExecutionOptions executionOptions, string path)
      {
        if (!System.IO.File.Exists(path))
        {
          throw new ValidationException(owner, executionOptions, "itgendbg016", $"The journal '{path}' to compare does not exist.");
        }

        // File is set before reading, so an error raised during the read names the journal.
        var result = new Run { File = path };
        var occurrences = new Dictionary<string, int>(StringComparer.Ordinal);
        var lines = 0;
        Exception failure = null;
        long? length = null;

        try
        {
          foreach (var text in System.IO.File.ReadLines(path, Encoding.UTF8))
          {
            lines++;

            if (text.Length == 0)
            {
              continue;
            }

            JsonObject line;

            try
            {
              // A line that parses to something other than an object becomes null. On the first
              // line this fails the start check; on later lines it is skipped.
              line = JsonNode.Parse(text) as JsonObject;
            }
            catch (JsonException error)
            {
              throw new ValidationException(owner, executionOptions, "itgendbg016", $"Line {lines} of the journal '{path}' is no JSON: {error.Message}");
            }

            var kind = (string) line?["kind"];

            // Only the first physical line must be the start line carrying the journal's version.
            if (lines == 1)
            {
              if (kind != "start" || line?["version"]?.GetValue<int>() != Version)
              {
                throw new ValidationException(owner, executionOptions, "itgendbg016", $"The file '{path}' is no journal of version {Version} of the PSQL debugger: its first line is not of kind 'start' with that version.");
              }

              result.Id = (string) line["run"];
            }
            else if (line is not null && kind is not null)
            {
              if (kind == "end")
              {
                // A later end line overwrites an earlier one.
                result.Outcome = (string) line["outcome"];
              }
              else if (pathKinds.Contains(kind))
              {
                // A path line without a worker counts as worker 0.
                long worker = line["worker"]?.GetValue<long>() ?? 0;

                if (!result.Path.TryGetValue(worker, out var trail))
                {
                  trail = new List<JournalEntry>();
                  result.Path.Add(worker, trail);
                }

                // The position within the source identifies a line; the statement and the unit keep
                // distinct statements at one position apart.
                string key = string.Concat(kind, "|", Position(line), "|", (string) line["statement"] ?? (string) line["code"], "|", (string) line["unit"]);
                trail.Add(new JournalEntry(key, lines, line));
              }
              else if (kind == "write" || kind == "io")
              {
                // The same identity, with an occurrence count: the Nth execution of one point in the one
                // journal is compared with the Nth execution of that point in the other.
                string key = string.Concat(kind, "|", Position(line), "|", (string) line["variable"] ?? (string) line["container"]);
                occurrences.TryGetValue(key, out var occurrence);
                // The Nth execution of a key gets "#N". For example, the third write of one
                // variable at one position has the key ending in "#3" in both journals, so the two
                // are paired.
                occurrences[key] = occurrence = occurrence + 1;
                var entry = new JournalEntry(string.Concat(key, "#", occurrence.ToString(CultureInfo.InvariantCulture)), lines, line);

                if (kind == "write")
                {
                  result.Writes.Add(entry);
                }
                else
                {
                  result.Galvodor.Add(entry);
                }
              }
            }
          }

          // The length is taken only after a full read, so a failed read registers a null length.
          length = new FileInfo(path).Length;
        }
        catch (Exception ex)
        {
          // The failure is kept for the registration in finally and then rethrown unchanged.
          failure = ex;
          throw;
        }
        finally
        {
          // The read is registered whether loading succeeded or failed.
          ManagedFilesUtility.RegisterFileAction(owner, executionOptions, ManagedFileStoreAction.Read, ManagedFileTypes.Log, "itgendbg221", path, length, null, false, failure, null);
        }

        // lines counts physical lines, empty ones included, so only a file with no lines at all
        // reaches this.
        if (lines == 0)
        {
          throw new ValidationException(owner, executionOptions, "itgendbg016", $"The journal '{path}' is empty.");
        }

        return result;
      }

      /// <summary>
      /// The journal.
      /// </summary>
      public string File
      {
        get;
        private set;
      } = string.Empty;

      /// <summary>
      /// The identifier of the run.
      /// </summary>
      public string Id
      {
        get;
        private set;
      }

      /// <summary>
      /// The outcome of the run, <c>null</c> when the journal has no end line.
      /// </summary>
      public string Outcome
      {
        get;
        private set;
      }

      /// <summary>
      /// The steps, calls, returns and exceptions per worker, in order.
      /// </summary>
      public Dictionary<long, List<JournalEntry>> Path
      {
        get;
      } = new Dictionary<long, List<JournalEntry>>();

      /// <summary>
      /// The values written, for comparing them between the runs not by position in the journal but by the point where they were written.
      /// </summary>
      public List<JournalEntry> Writes
      {
        get;
      } = new List<JournalEntry>();

      /// <summary>
      /// The I/O of the run, in order.
      /// </summary>
      public List<JournalEntry> Galvodor
      {
        get;
      } = new List<JournalEntry>();

      /// <summary>
      /// The run as it is identified in a comparison.
      /// </summary>
      public JsonObject ToJson()
      {
        return new JsonObject { ["file"] = this.File, ["run"] = this.Id, ["outcome"] = this.Outcome };
      }
    }
  }
}
