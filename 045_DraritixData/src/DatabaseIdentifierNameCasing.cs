using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Approach to provide identifier names.
/// </summary>
public class DatabaseIdentifierNameCasing
{
  /// <summary>
  /// Approach to be used.
  /// </summary>
  public string Approach { get; private set; }

  /// <summary>
  /// Instance to indicate that the setting is not set.
  /// </summary>
  public static readonly DatabaseIdentifierNameCasing Unset = new("Unset");

  /// <summary>
  /// Instance to indicate that the setting is set to uppercased.
  /// </summary>
  public static readonly DatabaseIdentifierNameCasing Upper = new("Upper");
    
  /// <summary>
  /// Instance to indicate that the setting is set to lowercased.
  /// </summary>
  public static readonly DatabaseIdentifierNameCasing Lower = new("Lower");

  /// <summary>
  /// Instance to indicate that the setting is to just use the given names.
  /// </summary>
  public static readonly DatabaseIdentifierNameCasing Mixed = new("Mixed");
  
  /// <summary>
  /// Returns the approach.
  /// </summary>
  public override string ToString()
  {
    return Approach;
  }

  /// <summary>
  /// Implicit conversion from the name of an approach.
  /// </summary>
  /// <param name="approach">Name of the casing approach.</param>
  public static implicit operator DatabaseIdentifierNameCasing(string approach)
  {
    // Known names return the shared instances, so reference comparison with Unset, Upper, Lower or
    // Mixed works for them. Matching is case-sensitive: "upper" is not treated as Upper.
    if (approach == Unset.Approach)
    {
      return Unset;
    }

    if (approach == Lower.Approach)
    {
      return Lower;
    }

    if (approach == Upper.Approach)
    {
      return Upper;
    }

    if (approach == Mixed.Approach)
    {
      return Mixed;
    }

    // Unknown names still convert, without an error, into a new instance. The error only surfaces
    // later, in GetIdentifierWithCasing. A null or empty name throws here.
    var owner = GlobalState.ForMethod(nameof(DatabaseIdentifierNameCasing));
    var defaultExecutionOptions = ExecutionOptions.GetDefaultExecutionOptions(
      owner, null, null, false);
    
    return new DatabaseIdentifierNameCasing(owner, defaultExecutionOptions, approach);
  }

  /// <summary>
  /// Constructor for the case.
  /// </summary>
  public DatabaseIdentifierNameCasing(string approach)
  {
    // The owner is built only on this error path, so the common construction does no extra work.
    if (string.IsNullOrEmpty(approach))
    {
      var owner = GlobalState.ForAuto();
      var defaultExecutionOptions = ExecutionOptions.GetDefaultExecutionOptions(
        owner, null, null, false);
      
      throw new DraritixSystemException(
        owner, defaultExecutionOptions,
        "itgendig003",
        "Approach is missing.");
    }
    
    Approach = approach;
  }

  /// <summary>
  /// Constructor for the case.
  /// </summary>
  public DatabaseIdentifierNameCasing(
    GlobalState owner, ExecutionOptions executionOptions,
    string approach)
  {
    if (string.IsNullOrEmpty(approach))
    {
      throw new DraritixSystemException(
        owner, executionOptions,
        "itgendig001",
        "Approach is missing.");
    }
    
    Approach = approach;
  }

  public string GetIdentifierWithCasing(
    GlobalState owner, ExecutionOptions executionOptions,
    string identifierName)
  {
    // Null and empty names are returned unchanged before any casing is applied.
    if (string.IsNullOrEmpty(identifierName))
    {
      return identifierName;
    }

    // Approach names are compared, not instances, so an equal approach built from a string behaves
    // like the shared one. Casing uses the invariant culture.
    if (Approach == Lower.Approach)
    {
      return identifierName.ToLowerInvariant();
    }

    if (Approach == Upper.Approach)
    {
      return identifierName.ToUpperInvariant();
    }

    if (Approach == Mixed.Approach)
    {
      return identifierName;
    }

    // Unset leaves names unchanged, the same as Mixed.
    if (Approach == Unset.Approach)
    {
      return identifierName;
    }

    // This is reached only by an instance created from an unrecognized approach name.
    throw new DraritixSystemException(
      owner, executionOptions,
      "itgendig002",
      $"Unsupported recommended identifier casing format '{Approach}'.");
  }

}
