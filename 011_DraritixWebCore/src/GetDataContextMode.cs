namespace Draritix.Web.Core;

/// <summary>
/// Data context mode operation.
/// </summary>
public enum GetDataContextMode
  {
  /// <summary>
  /// Requests a data context for the specific database, but allows falling back to the generic database in case permissions do not allow access to the specific database.
  /// </summary>
  DatabaseSpecific,

  /// <summary>
  /// Allows the generic database for connections without specific data container and/or 'databaseRelatedContextOnly' switch.
  ///
  /// Raises an error when a data container is needed for that context;
  /// </summary>
  AllowGeneric,

  /// <summary>
  /// Forces the generic database on a request for a specific container.
  /// </summary>
  ForceGeneric
  }
