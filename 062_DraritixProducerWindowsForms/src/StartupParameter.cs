namespace Draritix.Producer.Windows.Forms;

/// <summary>   Parameter being used at startup.         </summary>
public class StartupParameter
{
    /// <summary>   Gets or sets the key.                          </summary>
    /// <value> The key to the dictionary.  </value>
    public string Key { get; set; }

    /// <summary>   Gets or sets the value.                        </summary>
    /// <value> The value.  </value>
    public string Value { get; set; }

    /// <summary>   Constructor.    </summary>
    public StartupParameter()
    {}

    /// <summary>   Constructor.    </summary>
    /// <param name="key">      The key. </param>
    /// <param name="value">    The value. </param>
    public StartupParameter(string key, string value)
    {
        // Stored as given. Null values and repeated keys are not checked, so a list built here can
        // carry duplicates.
        Key   = key;
        Value = value;
    }
}
