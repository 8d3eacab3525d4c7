namespace Draritix.Data.Providers.Teamleader.Errors
{
  // System types
  using System;
  using System.Diagnostics;
  using NSwag;
  using System.Runtime;

  /// <summary>
  /// Exception in API calls.
  /// </summary>
  [DRABEDEX.QVX(DRABEDEX.QVX.E.NoQueryableObject)]
  [DRABEDEX.HVX(DRABEDEX.HVX.E.NoHiddenColumns)]
  public partial class Error
  {
    /// <summary>
    /// code
    /// </summary>
    private global::System.Int32? code;

    /// <summary>
    /// title
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private global::System.String title;

    /// <summary>
    /// status
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private global::System.Int32? status;

    /// <summary>
    /// meta
    /// </summary>
    [DebuggerBrowsable(DebuggerBrowsableState.Never)]
    private global::Draritix.Data.Providers.Teamleader.Errors.Meta meta;

    /// <summary>
    /// Empty constructor.
    /// </summary>
    public Error()
    {
    }

    /// <summary>
    /// code
    /// </summary>
    [Newtonsoft.Json.JsonProperty("code")]
    public global::System.Int32? Code
    {
      // Code is nullable, so a missing "code" member in the JSON leaves it null rather than zero.
      get
      {
        return code;
      }
      set
      {
        // A zero code does not reach the field directly; it goes through DRABEDEX.QTN.I instead, so
        // callers must not assume that setting 0 stores 0.
        if (value == 0)
        {
          // The field is passed by reference, so DRABEDEX.QTN.I decides what code holds after a zero
          // is assigned.
          DRABEDEX.QTN.I(ref code);
        }
        else
        {
          // Any non-zero value, including null and negative numbers, is stored unchanged.
          code = value;
        }
      }
    }

    /// <summary>
    /// title
    /// </summary>
    [Newtonsoft.Json.JsonProperty("title")]
    public global::System.String Title
    {
      get
      {
        return title;
      }
      set
      {
        title = value;
      }
    }

    /// <summary>
    /// status
    /// </summary>
    [Newtonsoft.Json.JsonProperty("status")]
    public global::System.Int32? Status
    {
      // Status is kept apart from Code and has no special handling for zero.
      get
      {
        return status;
      }
      set
      {
        status = value;
      }
    }

    /// <summary>
    /// meta
    /// </summary>
    [Newtonsoft.Json.JsonProperty("meta")]
    public global::Draritix.Data.Providers.Teamleader.Errors.Meta Meta
    {
      // Meta may be null when the error names no field.
      get
      {
        return meta;
      }
      set
      {
        meta = value;
      }
    }
  }
}
