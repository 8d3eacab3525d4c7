using Draritix.Basics;
using Newtonsoft.Json;

namespace Draritix.Data;

/// <summary>
/// The core terms of the platform a driver connects to:
/// each with a short definition and a longer explanation, in English.
/// </summary>
[JsonDocumentation(
  "The core terms of the platform a driver connects to, each with a short definition and a longer explanation, in English.",
  Title = "Provider Glossary",
  AvailableSince = "27.0")]
public class ProviderGlossary
{
  /// <summary>
  /// A glossary has either no terms or between 10 and 30. For example, 0 and 30 pass, while 9 and
  /// 31 fail.
  /// </summary>
  public const int MinTerms = 10;
  public const int MaxTerms = 30;
  public const int MaxDefinitionLength = 160;
  public const int MaxDocumentationLength = 2000;

  public ProviderGlossary()
  {
  }

  /// <summary>
  /// Terms are appended unchecked; GetProblems does the checking.
  /// </summary>
  public ProviderGlossary(IEnumerable<ProviderGlossaryTerm> terms)
  {
    Terms.AddRange(terms);
  }
  
  /// <summary>
  /// Yields one readable message per problem, lazily, and nothing for a valid glossary. The count
  /// check is skipped for an empty glossary.
  /// </summary>
  public IEnumerable<string> GetProblems()
  {
    if (Terms.Count != 0 && (Terms.Count < MinTerms || Terms.Count > MaxTerms))
    {
      yield return $"The glossary has {Terms.Count} terms, while it must have none or between {MinTerms} and {MaxTerms}.";
    }

    HashSet<string> seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

    foreach (ProviderGlossaryTerm term in Terms)
    {
      // A nameless term gets no further checks and is not counted for duplicates.
      if (string.IsNullOrWhiteSpace(term.Term))
      {
        yield return "A term has no name.";
        continue;
      }

      // Duplicates are found ignoring case, so "Invoice" and "invoice" clash. The duplicate's
      // definition and documentation are still checked.
      if (!seen.Add(term.Term))
      {
        yield return "The term '" + term.Term + "' occurs more than once.";
      }

      // A definition of only white space counts as missing. Length is counted in UTF-16
      // characters, spaces included.
      if (string.IsNullOrWhiteSpace(term.Definition))
      {
        yield return "The term '" + term.Term + "' has no definition.";
      }
      else if (term.Definition.Length > MaxDefinitionLength)
      {
        yield return $"The definition of '{term.Term}' has {term.Definition.Length} characters, more than {MaxDefinitionLength}.";
      }

      // Documentation may be null or empty; only its length is checked.
      if (term.Documentation != null && term.Documentation.Length > MaxDocumentationLength)
      {
        yield return $"The documentation of '{term.Term}' has {term.Documentation.Length} characters, more than {MaxDocumentationLength}.";
      }
    }
  }

  /// <summary>
  /// The type of this object, that is Draritix.Data.ProviderGlossary, which tells a reader what shape the JSON has.
  /// </summary>
  [JsonProperty("MetadataType")]
  [System.Text.Json.Serialization.JsonPropertyName("MetadataType")]
  [JsonDocumentation(
    "Full name of the .NET type of this object, Draritix.Data.ProviderGlossary, which tells a reader what shape the JSON has.",
    Example = "Draritix.Data.ProviderGlossary",
    AvailableSince = "27.0")]
  public string MetadataType { get; } = typeof(ProviderGlossary).FullName!;

  /// <summary>
  /// The terms, in the order in which they are best read.
  /// </summary>
  [JsonProperty("terms")]
  [System.Text.Json.Serialization.JsonPropertyName("terms")]
  [System.Text.Json.Serialization.JsonInclude]
  [JsonDocumentation(
    "The terms, in the order in which they are best read.",
    AvailableSince = "27.0")]
  public List<ProviderGlossaryTerm> Terms { get; private set; } = new List<ProviderGlossaryTerm>();

  /// <summary>
  /// A driver that does not expose a glossary offers an empty one.
  /// </summary>
  public static readonly ProviderGlossary Empty = new ProviderGlossary();
}

/// <summary>
/// One core term of the platform a driver connects to:
/// its name, a definition of at most 160 characters and an explanation of at most 2000 characters, in English.
/// </summary>
[JsonDocumentation(
  "One core term of the platform a driver connects to: its name, a definition of at most 160 characters and an explanation of at most 2000 characters, in English.",
  Title = "Provider Glossary Term",
  AvailableSince = "27.0")]
public class ProviderGlossaryTerm
{
  [JsonConstructor]
  [System.Text.Json.Serialization.JsonConstructor]
  public ProviderGlossaryTerm(
    string term,
    string definition,
    string documentation)
  {
    // The constructor checks nothing; limits are enforced only by GetProblems.
    Term = term;

    Definition = definition;
    Documentation = documentation;
  }

  /// <summary>
  /// The name of the term as the platform uses it.
  /// </summary>
  [JsonProperty("term")]
  [System.Text.Json.Serialization.JsonPropertyName("term")]
  [JsonDocumentation(
    "The name of the term as the platform uses it.",
    Example = "Sales Invoice",
    AvailableSince = "27.0")]
  public string Term { get; }

  /// <summary>
  /// What the term means, in one sentence of at most 160 characters.
  /// </summary>
  [JsonProperty("definition")]
  [System.Text.Json.Serialization.JsonPropertyName("definition")]
  [JsonDocumentation(
    "What the term means, in one sentence of at most 160 characters.",
    AvailableSince = "27.0")]
  public string Definition { get; }

  /// <summary>
  /// Longer explanation of at most 2000 characters: how the term relates to the others, its states and a typical use.
  /// </summary>
  [JsonProperty("documentation")]
  [System.Text.Json.Serialization.JsonPropertyName("documentation")]
  [JsonDocumentation(
    "Longer explanation of at most 2000 characters: how the term relates to the others, its states and a typical use.",
    AvailableSince = "27.0")]
  public string Documentation { get; }
}
