using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Nodes;
using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Determines which of the changes to the definition of a database between two of its versions were not made using a declared provider schema change.
/// </summary>
public static class DefinitionChanges
{
    /// <summary>
    /// A member whose changes are interpreted as changes to the members of the connection string they contain.
    /// </summary>
    public const string MEMBER_CONNECTION_STRING = "connectionString";

    private const string SECTION_DATA_CONTAINERS = "dataContainers";
    private const string MEMBER_NAME_DATA_CONTAINER = "dataContainer";
    private const string MEMBER_KIND = "kind";
    private const string MEMBER_ALIAS = "alias";
    private const string MEMBER_PROVIDER = "provider";
    private const string MEMBER_ORDER = "order";

    /// <summary>
    /// Gets the changes to the definition of a database between a first and a second version of that database.
    /// </summary>
    /// <param name="owner">The owning global state, for error information.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="before">The database as published before the transaction.</param>
    /// <param name="after">The database as declared by the statements of the transaction.</param>
    /// <returns>The changes.</returns>
    public static List<DefinitionChange> Compare(GlobalState owner, ExecutionOptions executionOptions, SerializableDatabase before, SerializableDatabase after)
    {
      JsonObject b = ToJsonObject(owner, executionOptions, before);
      JsonObject a = ToJsonObject(owner, executionOptions, after);
      var result = new List<DefinitionChange>();

      // The data containers are left out here and compared one by one below, so that a change in
      // one container is not reported as a change of the whole section.
      CompareMembers(result, null, b, a, SECTION_DATA_CONTAINERS);
      CompareContainers(result, b?[SECTION_DATA_CONTAINERS] as JsonArray, a?[SECTION_DATA_CONTAINERS] as JsonArray);
      return result;
    }

    /// <summary>
    /// Gets the changes made that were not anticipated in the intended changes.
    /// </summary>
    /// <param name="actual">The changes actually found.</param>
    /// <param name="intended">The changes declared through providers.</param>
    /// <returns>The unexplained changes.</returns>
    public static List<DefinitionChange> GetUnexplained(IEnumerable<DefinitionChange> actual, IEnumerable<DefinitionChange> intended)
    {
      // A change is explained only when it equals an intended change as a whole, so the comparison
      // rests on how DefinitionChange defines equality and its hash.
      HashSet<DefinitionChange> made = new HashSet<DefinitionChange>(intended);
      return actual.Where(d => !made.Contains(d)).ToList();
    }

    /// <summary>
    /// Gets a copy of a database as it would be publicly read, by going via its own JSON.
    /// </summary>
    /// <param name="owner">The owning global state, for error information.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <param name="database">The database.</param>
    /// <returns>The copy.</returns>
    public static SerializableDatabase CopyThroughJson(GlobalState owner, ExecutionOptions executionOptions, SerializableDatabase database)
    {
      SerializableDatabase result =
        JsonSerializer.Deserialize<SerializableDatabase>(database.ToJson(owner, executionOptions), ExtensionMethods.GetJsonSerializerOptions(owner, executionOptions));

      // A null result from deserializing is turned into an error here, so callers never receive a
      // null copy.
      if (result == null)
      {
        throw
          new DraritixSystemException(
            owner, executionOptions,
            "itgensfs026",
            "The definition of the database '" + database.Name + "' could not be read back from its own JSON.");
      }

      return result;
    }

    private static JsonObject ToJsonObject(GlobalState owner, ExecutionOptions executionOptions, SerializableDatabase database)
    {
      // A missing database yields null, so that on a first publication or a removal every member
      // and container counts as changed.
      if (database == null)
      {
        return null;
      }

      return JsonNode.Parse(database.ToJson(owner, executionOptions))?.AsObject();
    }

    #region Comparison of the members.

    private static void CompareMembers(List<DefinitionChange> changes, string dataContainerName, JsonObject before, JsonObject after, string skipMember)
    {
      List<string> names = new List<string>();
      // Names are collected from both sides in order of first appearance, so a member present on
      // only one side still counts as a change, with the missing side read as null.
      foreach (KeyValuePair<string, JsonNode> member in (before ?? new JsonObject()).Concat(after ?? new JsonObject()))
      {
        if (!names.Contains(member.Key, StringComparer.Ordinal) &&
            !string.Equals(member.Key, skipMember, StringComparison.Ordinal))
        {
          names.Add(member.Key);
        }
      }

      foreach (string name in names)
      {
        JsonNode wasBefore = before?[name];
        JsonNode willBe = after?[name];

        if (string.Equals(name, MEMBER_CONNECTION_STRING, StringComparison.Ordinal))
        {
          CompareConnectionStrings(changes, dataContainerName, ValueOf(wasBefore), ValueOf(willBe));
        }
        else if (!string.Equals(wasBefore?.ToJsonString(), willBe?.ToJsonString(), StringComparison.Ordinal))
        {
          changes.Add(new DefinitionChange(dataContainerName, name, null));
        }
      }
    }

    private static string ValueOf(JsonNode node)
    {
      // A JSON string gives its unquoted text, while any other node gives its JSON text, so a
      // non-string connection string can still be compared and split.
      return node is JsonValue value && value.TryGetValue<string>(out string connectionString) ?
        connectionString :
        node?.ToJsonString();
    }

    private static void CompareConnectionStrings(List<DefinitionChange> changes, string dataContainerName, string before, string after)
    {
      if (string.Equals(before, after, StringComparison.Ordinal))
      {
        return;
      }

      Dictionary<string, string> oldPairs = PairsOf(before);
      Dictionary<string, string> newPairs = PairsOf(after);

      int found = changes.Count;
      // Names are matched without regard to case, so a change only in the case of a name does not
      // count as a change, while values are compared with case.
      foreach (string name in oldPairs.Keys.Union(newPairs.Keys, StringComparer.OrdinalIgnoreCase))
      {
        bool wasBefore = oldPairs.TryGetValue(name, out string oldValue);
        bool willBe = newPairs.TryGetValue(name, out string newValue);
        if (wasBefore != willBe || !string.Equals(oldValue, newValue, StringComparison.Ordinal))
        {
          changes.Add(new DefinitionChange(dataContainerName, MEMBER_CONNECTION_STRING, name));
        }
      }

      // No pair was added for a pair of strings that differ, as when only the order of the pairs
      // or the spacing differs; one change of the whole connection string is then recorded so that
      // the difference is never lost.
      if (changes.Count == found)
      {
        // Different strings which did not differ as name=value pairs, e.g. a different member order: it cannot be made out which part was
        // changed, so the whole connection string is counted as the change.
        changes.Add(new DefinitionChange(dataContainerName, MEMBER_CONNECTION_STRING, null));
      }
    }

    private static Dictionary<string, string> PairsOf(string connectionString)
    {
      Dictionary<string, string> result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
      foreach (ConnectionStringPair pair in ConnectionString.SplitIntoPairs(connectionString))
      {
        // Names are trimmed so that spacing around a name does not count as a change; if a name
        // occurs more than once, the last value wins.
        result[pair.Name.Trim()] = pair.Value;
      }
      return result;
    }

    #endregion Comparison of the members.

    #region Comparison of the data containers.

    /// <summary>
    /// Compares the data containers, matching them on some meaningful property so that a change in the order does not result in a change of the containers themselves,
    /// and a definition change is counted as a change of the container which is actually meant.
    /// </summary>
    /// <remarks>
    /// First on the alias together with the kind, then on the kind, the provider and the order, then on the kind and the provider alone,
    /// whereafter what still does not match counts as an added or a removed data container.
    /// </remarks>
    private static void CompareContainers(List<DefinitionChange> changes, JsonArray before, JsonArray after)
    {
      List<JsonObject> removed = (before ?? new JsonArray()).OfType<JsonObject>().ToList();
      List<JsonObject> added = (after ?? new JsonArray()).OfType<JsonObject>().ToList();
      List<(JsonObject Before, JsonObject After)> matched = new List<(JsonObject Before, JsonObject After)>();

      // The passes run from the most to the least specific key, so a container is paired on its
      // alias and kind before a looser key can pair it with another container of the same kind and
      // provider. A container without an alias is left to the later passes.
      Match(removed, added, matched, container =>
        !string.IsNullOrEmpty(ValueOf(container[MEMBER_ALIAS])) ?
          ValueOf(container[MEMBER_KIND]) + "|" + ValueOf(container[MEMBER_ALIAS])?.ToUpperInvariant() :
          null);
      Match(removed, added, matched, container => ValueOf(container[MEMBER_KIND]) + "|" + ValueOf(container[MEMBER_PROVIDER]) + "|" + ValueOf(container[MEMBER_ORDER]));
      Match(removed, added, matched, container => ValueOf(container[MEMBER_KIND]) + "|" + ValueOf(container[MEMBER_PROVIDER]));

      foreach ((JsonObject wasBefore, JsonObject willBe) in matched)
      {
        // The name after the change is reported, so a renamed alias is listed under its new name.
        CompareMembers(changes, DataContainerNameOf(willBe), wasBefore, willBe, skipMember: null);
      }

      // Containers left unmatched by all three passes count as removed or added, each reported as
      // a change of the data container member under its own name.
      foreach (JsonObject container in removed)
      {
        changes.Add(new DefinitionChange(DataContainerNameOf(container), MEMBER_NAME_DATA_CONTAINER, null));
      }
      foreach (JsonObject container in added)
      {
        changes.Add(new DefinitionChange(DataContainerNameOf(container), MEMBER_NAME_DATA_CONTAINER, null));
      }
    }

    private static void Match(List<JsonObject> removed, List<JsonObject> added, List<(JsonObject Before, JsonObject After)> pairs, Func<JsonObject, string> keyOf)
    {
      // The loop runs over a copy because matched containers are taken out of both lists while it
      // runs; each container is matched at most once, to the first unmatched counterpart with an
      // equal key.
      foreach (JsonObject container in added.ToList())
      {
        string key = keyOf(container);
        if (key == null)
        {
          continue;
        }

        // Keys are compared for both sides with the same function, so a removed container whose
        // key is null is never matched on this pass, because a non-null key never equals null.
        JsonObject counterpart = removed.FirstOrDefault(d => string.Equals(keyOf(d), key, StringComparison.Ordinal));
        if (counterpart != null)
        {
          pairs.Add((counterpart, container));
          removed.Remove(counterpart);
          added.Remove(container);
        }
      }
    }

    private static string DataContainerNameOf(JsonObject container)
    {
      string alias = ValueOf(container[MEMBER_ALIAS]);
      return !string.IsNullOrEmpty(alias) ?
        alias :
        (ValueOf(container[MEMBER_PROVIDER]) ?? ValueOf(container[MEMBER_KIND])) + " " + ValueOf(container[MEMBER_ORDER]);
    }

    #endregion Comparison of the data containers.
}
