using System.Collections.Generic;

using Draritix.Producer.Windows.Forms.Properties;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Jasper information.
/// </summary>
public class JasperReportTranslation
{
  /// <summary>
  /// Resources of the translation item.
  /// </summary>
  public class Resource
  {
    /// <summary>
    /// Set once at construction; a resource always belongs to the translation that created it
    /// through AddResource.
    /// </summary>
    private readonly JasperReportTranslation _parent;

    /// <summary>
    /// Protected constructor.
    /// </summary>
    /// <param name="parent">      The translation item.</param>
    /// <param name="originalText">Untranslated text from the report.</param>
    /// <param name="originalResourceType">The original resource type.</param>
    protected Resource(
      JasperReportTranslation parent,
      string originalText,
      JasperReportResourceType originalResourceType)
    {
      _parent  = parent;
      _OriginalText = originalText;
      _OriginalResourceType = originalResourceType;
    }

    /// <summary>
    /// Returns the parent translation item.
    /// </summary>
    public JasperReportTranslation Parent => _parent;

    private readonly string _OriginalText;

    /// <summary>
    /// Returns untranslated text from the report.
    /// </summary>
    public string OriginalText => _OriginalText;

    private readonly JasperReportResourceType _OriginalResourceType;

    /// <summary>
    /// Returns the original resource type.
    /// </summary>
    public JasperReportResourceType OriginalResourceType => _OriginalResourceType;
  }

  /// <summary>
  /// Only this nested subclass can call the protected Resource constructor, so resources can be
  /// created only through AddResource.
  /// </summary>
  private class JasperReportResource : Resource
  {
    public JasperReportResource(
      JasperReportTranslation parent,
      string originalText,
      JasperReportResourceType originalResourceType) : base(parent, originalText, originalResourceType)
    {
    }
  }

  /// <summary>
  /// Owned by this translation and never replaced; callers see and change the same list through
  /// Resources.
  /// </summary>
  private readonly List<Resource> _resources = new List<Resource>();

  /// <summary>
  /// Constructor.
  /// </summary>
  /// <param name="key">Unique key of this translation.</param>
  public JasperReportTranslation(string key)
  {
    Key = key;
  }

  /// <summary>
  /// Add another reference to this translation.
  /// </summary>
  /// <param name="originalText">Untranslated text from the report.</param>
  /// <param name="originalResourceType">The original resource type.</param>
  public Resource AddResource(string originalText, JasperReportResourceType originalResourceType)
  {
    // The new resource is appended, not merged; adding the same text twice gives two entries in
    // Resources.
    Resource resource = new JasperReportResource(this, originalText, originalResourceType);

    Resources.Add(resource);

    return resource;
  }

  /// <summary>
  /// Used by the overview as the filter value that links a grid row to its rows in the
  /// "Translations" table, so it should be unique among the translations shown together.
  /// </summary>
  private string _key;

  /// <summary>
  /// Returns unique key of this translation.
  /// </summary>
  public string Key
  {
    get
    {
      return _key;
    }
    set
    {
      _key = value;
    }
  }
  
  /// <summary>
  /// Defaults to false, so a new translation is excluded until the grid or a caller sets it.
  /// </summary>
  private bool _included;
  
  /// <summary>
  /// Returns whether the resource will be included in the output document.
  /// </summary>
  public bool IsIncluded
  {
    get
    {
      return _included;
    }
    set
    {
      _included = value;
    }
  }

  /// <summary>
  /// No default is set, so this stays null until assigned, and NumberOfPossibleKeys and
  /// SetDataSource then throw NullReferenceException.
  /// </summary>
  private List<string> _replacementPossibleKeys;

  /// <summary>
  /// Returns the possible replacement keys.
  /// </summary>
  public List<string> ReplacementPossibleKeys
  {
    get
    {
      return _replacementPossibleKeys;
    }
    set
    {
      _replacementPossibleKeys = value;
    }
  }

  /// <summary>
  /// Not checked against ReplacementPossibleKeys; any string, or null, can be stored here.
  /// </summary>
  private string _replacementKey;

  /// <summary>
  /// Returns the replacement key.
  /// </summary>
  public string ReplacementKey 
  { 
    get
    {
      return _replacementKey;
    }
    set
    {
      _replacementKey = value;
    }
  }

  /// <summary>
  /// Returns the number of possible keys.
  /// </summary>
  public int NumberOfPossibleKeys => ReplacementPossibleKeys.Count;
  
  /// <summary>
  /// Returns current resources.
  /// </summary>
  public List<Resource> Resources => _resources;
}
