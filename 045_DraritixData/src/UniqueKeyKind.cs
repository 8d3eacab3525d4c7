namespace Draritix.Data
{
  /// <summary>
  /// De aard van de unieke sleutel.
  /// </summary>
  public enum UniqueKeyKind
  {
    /// <summary>
    /// De sleutel is in werkelijk een sleutel.
    /// Een record is eenduidig gerelateerd aan het andere record.
    /// </summary>
    Key,

    /// <summary>
    /// De sleutel is eigenlijk een kanidaat sleutel.
    /// Een record is niet eenduidig gerelateerd aan het andere record.
    /// </summary>
    Candidate,
  }
}
