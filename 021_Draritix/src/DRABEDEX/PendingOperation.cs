namespace DRABEDEX
{
  /// <summary>
  /// Pending operatie.
  /// </summary>
  internal class PendingOperation
  {
    /// <summary>
    /// Insert (van een nieuwe rij).
    /// </summary>
    public const char INSERT = 'I';

    /// <summary>
    /// Update van een bestaande row.
    /// </summary>
    public const char UPDATE = 'U';

    /// <summary>
    /// Verwijderen van een bestaande row.
    /// </summary>
    public const char DELETE = 'D';
  }
}
