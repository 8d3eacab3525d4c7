/*
 * Pairs a short tag code with a longer description. Clone copies both strings into a new object.
 */
using Draritix.Basics;

namespace Draritix.Data;

[Dependencies(GenerationContexts.NotExplicitlyActivated,
      "")]
public class QaDataTestTag
{
    public QaDataTestTag()
    {
        Code         = null;
        Description  = null;
    }

    /// <summary>
    /// Equals and GetHashCode are not overridden, so a clone is a distinct member of any
    /// HashSet&lt;QaDataTestTag&gt; that already holds the original.
    /// </summary>
    public QaDataTestTag Clone()
    {
        return
            new QaDataTestTag
            {
                Code         = Code
                ,Description  = Description
            };
    }

    public QaDataTestTag(string       code
                           , string       description
                        )
    {
        Code         = code;
        Description  = description;
    }
    
    private string _code;
    
    public string Code { get => _code;
        set => _code = value;
    }
    
    private string _description;
    
    public string Description { get => _description;
        set => _description = value;
    }
}
