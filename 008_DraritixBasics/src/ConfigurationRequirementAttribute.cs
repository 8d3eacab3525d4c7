namespace Draritix.Basics;

/// <summary>
/// A requirement of a configuration setting, stated in the vocabulary of configuration requirements.
/// </summary>
/// <remarks>
/// A property can carry more than one requirement; each of them must be satisfied.
/// 
/// For the vocabulary, see <see cref="ConfigurationRequirement"/>.
/// </remarks>
[AttributeUsage(AttributeTargets.Property, AllowMultiple = true, Inherited = true)]
public sealed class ConfigurationRequirementAttribute : System.Attribute
{
  /// <summary>
  /// Initialises a requirement with a sentence of the vocabulary of configuration requirements.
  /// </summary>
  public ConfigurationRequirementAttribute(string sentence)
  {
    // The sentence is parsed only when the report is built, so a wrong sentence shows up there as
    // an invalid row, not here.
    Sentence = sentence;
  }

  /// <summary>
  /// The requirement, a sentence of the vocabulary of configuration requirements.
  /// </summary>
  public string Sentence { get; }

  /// <summary>
  /// A code in the trace and in the start-up report when the requirement is not satisfied, default based on
  /// the kind of requirement.
  /// </summary>
  public string? MessageCode { get; set; }
}
