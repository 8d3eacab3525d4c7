using System.Collections.Generic;
using Draritix.Data;


namespace Draritix.Producer.Windows.Forms;

/// <summary>   A single startup document with optional parameters as from the file system.   </summary>
public class StartupDocument : ISerializableQueryable
{
    /// <summary>   Constructor. </summary>
    public StartupDocument() : this(null, null)
    {}

    /// <summary>   Constructor. </summary>
    /// <param name="document">     The document. </param>
    /// <param name="parameters">   Options for controlling the operation. </param>
    public StartupDocument(string document, Dictionary<string, string> parameters)
    {
        // The parameterless constructor chains here with nulls, giving a null Document and an
        // empty, non-null Parameters list.
        Document = document;

        Parameters = new List<StartupParameter>();
        if (parameters != null)
        {
            // The capacity is preset to the dictionary size. The resulting order follows
            // dictionary enumeration, which is not a guaranteed order.
            Parameters.Capacity = parameters.Count;

            foreach (KeyValuePair<string, string> pair in parameters)
            {
                Parameters.Add(new StartupParameter(pair.Key, pair.Value));
            }
        }
    }

    /// <summary>   Query if this object is loaded.    </summary>
    /// <returns>   True if loaded, false if not.    </returns>
    public bool IsLoaded()
    {
        // The loaded flag lives in a private field behind methods, so XML serialization neither
        // writes nor reads it.
        return _IsLoaded;
    }

    /// <summary>   Sets a loaded.  </summary>
    /// <param name="loaded">   True to loaded. </param>
    public void SetLoaded(bool loaded)
    {
        _IsLoaded = loaded;
    }

    /// <summary>   Gets the parameters. </summary>
    /// <value> The parameters. </value>
    [System.Xml.Serialization.XmlArray(ElementName = "Parameters")]
    [System.Xml.Serialization.XmlArrayItem(ElementName = "Parameter", Type = typeof(StartupParameter))]
    public List<StartupParameter> Parameters { get; private set; }

    /// <summary>   Gets or sets the document.    </summary>
    /// <value> The document.   </value>
    public string Document { get; set; }

    // Internals
    private bool _IsLoaded;
}
