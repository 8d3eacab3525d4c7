using System.Drawing;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// These options are immutable after construction; every property has a private setter.
  /// </summary>
  public class
    PicklistOptions : IGenericUIComponentOptions
  {
    /// <summary>
    /// This overload binds by DatabaseColumn and leaves DisplayMember and ValueMember null.
    /// </summary>
    public PicklistOptions(IFactory factory, DatabaseColumn displayField, DatabaseColumn valueField, DatabaseColumn imageField = null, GetQueryObjectEventHandler getQueryObject = null, QueryObject queryObject = null, Image emptyImage = null, Image couldNotFindImage=null)
    {
      Factory = factory;
      DisplayField = displayField;
      ValueField = valueField;
      ImageField = imageField;
      QueryObject = queryObject;
      GetQueryObject = getQueryObject;
      DisplayMember = null;
      ValueMember = null;
      EmptyImage = emptyImage;
      CouldNotFindImage = couldNotFindImage;
    }

    /// <summary>
    /// This overload binds by member name and leaves DisplayField and ValueField null; only one of
    /// the two pairs is set on any instance.
    /// </summary>
    public PicklistOptions(IFactory factory, string displayMember, string valueMember, DatabaseColumn imageField = null, GetQueryObjectEventHandler getQueryObject = null, QueryObject queryObject = null, Image emptyImage = null, Image couldNotFindImage = null)
    {
      Factory = factory;
      DisplayField = null;
      ValueField = null;
      ImageField = imageField;
      QueryObject = queryObject;
      GetQueryObject = getQueryObject;
      DisplayMember = displayMember;
      ValueMember = valueMember;
      EmptyImage = emptyImage;
      CouldNotFindImage = couldNotFindImage;
    }

    public DatabaseColumn ImageField { get; private set; }
    public Image EmptyImage { get; private set; }
    public Image CouldNotFindImage { get; private set; }
    public IFactory Factory { get; private set; }
    public GetQueryObjectEventHandler GetQueryObject { get; private set; }
    public DatabaseColumn DisplayField { get; private set; }
    public DatabaseColumn ValueField { get; private set; }
    public QueryObject QueryObject { get; private set; }
    public string DisplayMember { get; private set; }
    public string ValueMember { get; private set; }

    /// <summary>
    /// The older screens' form: a filter object callback (and a fixed filter object) in place of the query object's;
    /// calls that leave both out take the form above.
    /// </summary>
    [System.Runtime.CompilerServices.OverloadResolutionPriority(-1)]
    public PicklistOptions(IFactory factory, DatabaseColumn displayField, DatabaseColumn valueField, DatabaseColumn imageField, GetFilterObjectEventHandler getFilterObject, FilterObject filterObject = null, Image emptyImage = null, Image couldNotFindImage = null)
      : this(factory, displayField, valueField, imageField, (GetQueryObjectEventHandler)null, null, emptyImage, couldNotFindImage)
    {
      GetFilterObject = getFilterObject;
      FilterObject = filterObject;
    }

    public PicklistOptions(IFactory factory, DatabaseColumn displayField, DatabaseColumn valueField, GetFilterObjectEventHandler getFilterObject)
      : this(factory, displayField, valueField, null, getFilterObject)
    {
    }

    /// <summary>
    /// The dataset row edit's form: a field of descriptions under the captions, and whether a change replaces the current
    /// value; neither has a place in these options.
    /// </summary>
    public PicklistOptions(IFactory factory, DatabaseColumn displayField, DatabaseColumn valueField, DatabaseColumn descriptionField, GetQueryObjectEventHandler getQueryObject, QueryObject queryObject, Image emptyImage, bool replaceCurrentValue)
      : this(factory, displayField, valueField, null, getQueryObject, queryObject, emptyImage)
    {
    }

    /// <summary>
    /// The view edit's form: how the pick list completes what the user types, last.
    /// </summary>
    public PicklistOptions(IFactory factory, DatabaseColumn displayField, DatabaseColumn valueField, DatabaseColumn imageField, GetQueryObjectEventHandler getQueryObject, QueryObject queryObject, Image emptyImage, DataPickListDataAutoCompleteMode autoCompleteMode)
      : this(factory, displayField, valueField, imageField, getQueryObject, queryObject, emptyImage)
    {
      AutoCompleteMode = autoCompleteMode;
    }

    /// <summary>
    /// How the pick list completes what the user types.
    /// </summary>
    public DataPickListDataAutoCompleteMode AutoCompleteMode { get; private set; }

    public GetFilterObjectEventHandler GetFilterObject { get; private set; }
    public FilterObject FilterObject { get; private set; }
  }

  /// <summary>
  /// How a pick list completes what the user types.
  /// </summary>
  public enum DataPickListDataAutoCompleteMode
  {
    /// <summary>
    /// Offers the matching items while typing, without forcing a pick.
    /// </summary>
    Suggest
  }
}
