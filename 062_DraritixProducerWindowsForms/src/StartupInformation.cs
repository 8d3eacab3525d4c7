using System.Collections.Generic;
using System.Xml.Serialization;


namespace Draritix.Producer.Windows.Forms;

/// <summary>   Information about the startup.    </summary>
public class StartupInformation
{
    /// <summary>   Constructor.    </summary>
    public StartupInformation()
    {
        // The list is always non-null, so callers can add to it without a check.
        Parameters = new List<StartupParameter>();
    }

    /// <summary>   Constructor.    </summary>
    /// <param name="parameters">   Options for controlling the operation. </param>
    public StartupInformation(Dictionary<string, string> parameters)
    {
        // Unlike StartupDocument, a null dictionary is not accepted here: reading Count throws
        // before any parameter is copied.
        Parameters = new List<StartupParameter>(parameters.Count);

        foreach(KeyValuePair<string, string> pair in parameters)
        {
            Parameters.Add(new StartupParameter(pair.Key, pair.Value));
        }
    }

     /// <summary>   Gets the parameters. </summary>
    [XmlArray(ElementName="Parameters")]
    [XmlArrayItem(ElementName="Parameter", Type=typeof(StartupParameter))]
    public List<StartupParameter> Parameters { get; private set; }
}
