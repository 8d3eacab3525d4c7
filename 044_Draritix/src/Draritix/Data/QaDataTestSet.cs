/*
 * Groups a list of QaDataTest objects under a sort key, title, picture URL, description and usage
 * instructions. The list given to the constructor is kept by reference, and GetEnumerator exposes
 * it so a set can be walked with foreach.
 */
using System.Collections;
using System.Collections.Generic;

using Draritix.Basics;

namespace Draritix.Data;

[Dependencies(GenerationContexts.NotExplicitlyActivated,
      "")]
public class QaDataTestSet
{
    public QaDataTestSet()
    {
        Tests              = [];
        SortingOrder       = null;
        ShortTitle         = null;
        PictureUrl         = null;
        Description        = null;
        UsageInstructions  = null;
    }

    public QaDataTestSet(long?         sortingOrder
                         ,   string         shortTitle
                         ,   string         pictureUrl
                         ,   string         description
                         ,   string         usageInstructions
                         ,   List<QaDataTest> tests
                        )
    {
        // No copy is made: the set and the caller share the same List, and a null list is stored
        // as null.
        Tests              = tests;
        SortingOrder       = sortingOrder;
        ShortTitle         = shortTitle;
        PictureUrl         = pictureUrl;
        Description        = description;
        UsageInstructions  = usageInstructions;
    }

    private long? _sortingOrder;

    public long? SortingOrder { get => _sortingOrder;
        set => _sortingOrder = value;
    }

    private string _shortTitle;

    public string ShortTitle { get => _shortTitle;
        set => _shortTitle = value;
    }

    private string _pictureUrl;

    /// <summary>
    /// URL to picture which is the visual representation for this test or
    /// 
    /// NULL when no such picture is applicable.
    /// </summary>
    public string PictureUrl { get => _pictureUrl;
        set => _pictureUrl = value;
    }

    private string _description;

    public string Description { get => _description;
        set => _description = value;
    }

    private string _usageInstructions;

    public string UsageInstructions { get => _usageInstructions;
        set => _usageInstructions = value;
    }

    public List<QaDataTest> Tests = [];

    /// <summary>
    /// When Tests is null, this returns null rather than an enumerator, so code that iterates the
    /// set needs Tests to be non-null first.
    /// </summary>
    public IEnumerator<QaDataTest> GetEnumerator()
    {
        if (Tests == null)
            return null;

        return Tests.GetEnumerator();
    }
}
