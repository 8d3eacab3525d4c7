using Newtonsoft.Json;
using System;
using System.Text.Json.Serialization;
using System.Text.RegularExpressions;

namespace Draritix.Basics;

/// <summary>
/// A pattern used to recognise email addresses of a known kind, expressed as a regular expression.
/// </summary>
[JsonDocumentation("A pattern used to recognise email addresses of a known kind, expressed as a regular expression.", Title = "Email Address Pattern", AvailableSince = "25.0")]
public class EmailAddressPattern : IEquatable<EmailAddressPattern>
{
  /// <summary>
  /// Serialised so readers of the JSON can tell its shape; always the full type name.
  /// </summary>
  readonly string metadataType = typeof(EmailAddressPattern).FullName;

  string regularExpression;

  Regex compiledRegularExpression;

  /// <summary>
  /// Constructor.
  /// </summary>
  /// <returns>An instance.</returns>
  public EmailAddressPattern() { }

  /// <summary>
  /// Constructor initializing the regular expression.
  /// </summary>
  /// <returns>An instance.</returns>
  /// <param name="regularExpression">Regular expression that matches email addresses of this pattern.</param>
  public EmailAddressPattern(string regularExpression)
  {
    RegularExpression = regularExpression;
  }

  /// <summary>
  /// Full name of the .NET type of this object, <c>Draritix.Basics.EmailAddressPattern</c>, which tells a reader what shape the JSON has.
  /// </summary>
  /// <returns>The metadata type.</returns>
  [JsonProperty("MetadataType")]
  [JsonPropertyName("MetadataType")]
  [JsonDocumentation("Full name of the .NET type of this object, Draritix.Basics.EmailAddressPattern, which tells a reader what shape the JSON has.", Example = "Draritix.Basics.EmailAddressPattern", AvailableSince = "25.0")]
  public string MetadataType => metadataType;

  /// <summary>
  /// Regular expression that matches email addresses of this pattern.
  /// </summary>
  /// <returns>The regular expression.</returns>
  [JsonProperty("regularExpression")]
  [JsonPropertyName("regularExpression")]
  [JsonDocumentation("Regular expression that matches email addresses of this pattern.", AvailableSince = "25.0")]
  public string RegularExpression
  {
    get => regularExpression;
    set
    {
      regularExpression = value;
      // Dropping the compiled form forces Matches to rebuild it from the new expression.
      compiledRegularExpression = null;
    }
  }

  /// <summary>
  /// Returns whether the email address in lower case matches this pattern.
  /// </summary>
  /// <param name="owner">Tracer, performance monitor and statistics.</param>
  /// <param name="executionOptions">User, password and the non-default connection options.</param>
  /// <param name="emailAddressLower">Email address, lower cased.</param>
  public bool Matches(GlobalState owner, ExecutionOptions executionOptions, string emailAddressLower)
  {
    // A null or empty expression matches nothing.
    if (!string.IsNullOrEmpty(regularExpression))
    {
      if (compiledRegularExpression == null)
      {
        // Compiled lazily on first match and reused; concurrent first calls may each compile, the
        // last one kept.
        compiledRegularExpression = new(regularExpression, RegexOptions.Compiled);
      }

      // Unanchored unless the expression anchors itself, so a match anywhere in the address
      // counts; owner and executionOptions are not used.
      return compiledRegularExpression.Match(emailAddressLower).Success;
    }

    return false;
  }

  /// <summary>
  /// Returns whether another pattern has the same regular expression as this.
  /// </summary>
  /// <remarks>
  /// Part of IEquatable&lt;EmailAddressPattern&gt;.
  /// </remarks>
  public bool Equals(EmailAddressPattern pattern)
  {
    if (pattern == null)
    {
      return false;
    }

    // Ordinal comparison: expressions differing only in case are different patterns.
    return string.Equals(regularExpression, pattern.regularExpression, StringComparison.Ordinal);
  }

  //---------------------------------------------------------------------------
  // Override Default Object Implementation
  //---------------------------------------------------------------------------

  /// <summary>
  /// Returns whether the object has the same regular expression as this.
  /// </summary>
  public override bool Equals(
    object obj)
  {
    return Equals(obj as EmailAddressPattern);
  }

  /// <summary>
  /// Returns an accompanying GetHashCode function for equality to work.
  /// </summary>
  public override int GetHashCode()
  {
    // Consistent with Equals: equal expressions hash equally, and null hashes to 0.
    return
      regularExpression != null ?
        StringComparer.Ordinal.GetHashCode(regularExpression) :
        0;
  }

  /// <summary>
  /// Returns the identifier.
  /// </summary>
  public override string ToString()
  {
    return
      !string.IsNullOrEmpty(regularExpression) ?
        "RE: " + regularExpression
        :
        "No expression";
  }
}
