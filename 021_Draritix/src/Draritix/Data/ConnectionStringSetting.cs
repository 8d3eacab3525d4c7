using System.Collections.Generic;

namespace Draritix.Data
{
  /// <summary>
  /// Provides a key value pair for a connection string setting.
  /// </summary>
  public class ConnectionStringSetting
  {
    /// <summary>
    /// Key identifying the setting.
    /// </summary>
    public string Key
    {
      get;
      private set;
    }

    /// <summary>
    /// Value of the setting.
    /// </summary>
    public object Value
    {
      get;
      private set;
    }

    /// <summary>
    /// Values to search for as alternative keys. For instance "host" or "server".
    /// </summary>
    public IEnumerable<string> AlternativeKeys
    {
      get;
      private set;
    }
    
    /// <summary>
    /// New setting.
    /// </summary>
    public ConnectionStringSetting(string key, object value, IEnumerable<string> alternativeKeys = null)
    {
      Key = key;
      Value = value;
      // Stays null when no alternative keys are passed, so readers must handle null as well as an
      // empty sequence.
      AlternativeKeys = alternativeKeys;
    }
  }
}
