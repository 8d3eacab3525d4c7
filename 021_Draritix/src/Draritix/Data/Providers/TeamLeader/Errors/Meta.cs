namespace Draritix.Data.Providers.Teamleader.Errors
{
  // System types
  using System;
  using System.Diagnostics;
  using NSwag;
  using System.Runtime;

  /// <summary>
  /// Details of an exception in API calls.
  /// </summary>
  [DRABEDEX.QVX(DRABEDEX.QVX.E.NoQueryableObject)]
  [DRABEDEX.HVX(DRABEDEX.HVX.E.NoHiddenColumns)]
  public partial class Meta
  {
    /// <summary>
    /// field
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private global::System.String field;

    /// <summary>
    /// Empty constructor.
    /// </summary>
    public Meta()
    {
    }

    /// <summary>
    /// field
    /// </summary>
    [Newtonsoft.Json.JsonProperty("field")]
    public global::System.String Field
    {
      // Field holds the name of the field the error concerns, read from the "field" JSON member.
      get
      {
        return field;
      }
      set
      {
        // Any string, including null or empty, is stored as given.
        field = value;
      }
    }
  }
}
