/*
 * Holds one QA data test's descriptive values and a set of tag objects, and can copy itself. Both
 * constructors pass UniqueId through its setter, so a null or empty id becomes a freshly generated
 * GUID string, while every other value is stored as given. Clone copies each field into a new
 * instance with its own HashSet, and AssignedTags turns the tag codes into a single
 * comma-separated string.
 */
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data;

[Dependencies(GenerationContexts.NotExplicitlyActivated,
      "")]
public class QaDataTest
{
    /// <summary>
    /// Assigning null to UniqueId goes through its setter, so every instance made this way gets a
    /// new GUID string instead of a null id, and Tags starts as an empty set.
    /// </summary>
    public QaDataTest()
    {
        UniqueId           = null;
        ShortTitle         = null;
        SortingOrder       = null;
        Description        = null;
        Tags               = [];
        PictureUrl         = null;
        UsageInstructions  = null;
        Specification      = null;
    }

    /// <summary>
    /// The copy keeps the same UniqueId. The new HashSet means adding or removing tags on the copy
    /// leaves the original's set alone, but the QaDataTestTag objects inside are the same
    /// references, so editing a tag's Code shows in both.
    /// </summary>
    public QaDataTest Clone()
    {
        return
            new QaDataTest
            {
                UniqueId           = UniqueId
                ,ShortTitle         = ShortTitle
                ,SortingOrder       = SortingOrder
                ,Description        = Description
                ,Tags               = new HashSet<QaDataTestTag>(Tags)
                ,PictureUrl         = PictureUrl
                ,UsageInstructions  = UsageInstructions
                ,Specification      = Specification
            };
    }

    /// <summary>
    /// The tags set is stored by reference, not copied, so later changes to the caller's set show
    /// up here. Leaving uniqueId at its null default gives a generated GUID through the setter.
    /// </summary>
    public QaDataTest(string             description
                        , string               pictureUrl
                        , HashSet<QaDataTestTag> tags
                        , string               usageInstructions
                        , string               shortTitle
                        , long?               sortingOrder
            , string               specification = null
                        , string               uniqueId = null
                     )
    {
        UniqueId           = uniqueId;
        Description        = description;
        Tags               = tags;
        PictureUrl         = pictureUrl;
        UsageInstructions  = usageInstructions;
        ShortTitle         = shortTitle;
        SortingOrder       = sortingOrder;
        Specification      = specification;
    }


    private string _uniqueId;
    
    /// <summary>
    /// Identifier which is unique within the metadata repository (frozen).
    /// </summary>
    public string UniqueId { get => _uniqueId;
        // Null or empty input never sticks: it is replaced by Guid.NewGuid().ToString(), a
        // 36-character hyphenated string, so UniqueId is non-empty after any assignment.
        set
        {
            if (string.IsNullOrEmpty(value))
            {
                _uniqueId = System.Guid.NewGuid().ToString();
                
                return;
            }
            
            this._uniqueId = value;
        }
    }
    
    private long? _sortingOrder;
    
    public long? SortingOrder { get => _sortingOrder;
        set => _sortingOrder = value;
    }
    
    private string _shortTitle;
    
    public string ShortTitle { get => _shortTitle;
        set => _shortTitle = value;
    }
    public HashSet<QaDataTestTag> Tags = [];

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

    private string _specification;
    
    public string Specification { get => _specification;
        set => _specification = value;
    }
    
    public string AssignedTags
    {
        // Select is called on Tags directly, so Tags must be non-null here. Codes follow the
        // HashSet's enumeration order, which is not guaranteed to match insertion order, and are
        // handed to JoinNull with ", " as the separator.
        get { return StringifyFormat.JoinNull(", ", Tags.Select(d => d.Code)); }
    }
}
