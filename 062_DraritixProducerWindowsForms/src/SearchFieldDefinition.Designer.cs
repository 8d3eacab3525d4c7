using System;
using System.Collections.Generic;
using Draritix.Data;


namespace Draritix.Producer.Windows.Forms;

/// <summary>   Definition of a search field.                       </summary>
public class SearchFieldDefinition : ICloneable
{
    /// <summary>   Gets the database field.                    </summary>
    public DatabaseColumn DatabaseColumn { get; private set; }

    /// <summary>   Gets or sets the name.                       </summary>
    public string Name { get; set; }

    /// <summary>   Gets or sets the label.                      </summary>
    public string Label { get; set; }

    /// <summary>   Gets the name of the display control.         </summary>
    public string DisplayControl { get; private set; }

    /// <summary>   Gets the options.                           </summary>
    public SearchFieldOptions? Options { get; private set; }

    /// <summary>   Gets the width.                             </summary>
    public int? Width { get; private set; }

    /// <summary>   Gets the height.                            </summary>
    public int? Height { get; private set; }

    /// <summary>   Gets the position.                          </summary>
    public int Position { get; private set; }

    /// <summary>   Gets the format.                            </summary>
    public string Format { get; private set; }

    /// <summary>   Gets or sets the post text.                 </summary>
    public string PostText { get; set; }

    /// <summary>   Gets the get content.                       </summary>
    public GetContentEventHandler GetContent { get; private set; }

    /// <summary>   Gets the get data source.                   </summary>
    public Func<IEnumerable<object>> GetDataSource { get; private set; }

    /// <summary>   Gets the pick list display member.          </summary>
    public string PickListDisplayMember { get; private set; }

    /// <summary>   Gets the pick list value member.            </summary>
    public string PickListValueMember { get; private set; }

    /// <summary>   Gets the custom query object.               </summary>
    public GetQueryObjectEventHandler GetCustomQueryObject { get; private set; }

    /// <summary>   Gets the text changed.                      </summary>
    public SearchBaseTextChangedEventHandler TextChanged { get; private set; }

    /// <summary>   Gets or sets the control.                   </summary>
    public System.Windows.Forms.Control Control { get; set; }

    /// <summary>   Gets options for controlling the control.   </summary>
    public IGenericUIComponentOptions ControlOptions { get; private set; }

    /// <summary>   Constructor.                                </summary>
    public SearchFieldDefinition()
    {}

    /// <summary>   Constructor.                                        </summary>
    public SearchFieldDefinition(
      DatabaseColumn       entityField,
      string?              label,
      string?              name,
      string?              displayControl,
      IGenericUIComponentOptions controlOptions,
      SearchFieldOptions   options,
      int?                 width,
      int?                 height,
      int                  position,
      string?              format,
      string?              postText,
      GetContentEventHandler? getContent,
      Func<IEnumerable<object>> getDataSource,
      SearchBaseTextChangedEventHandler textChanged,
      GetQueryObjectEventHandler? getCustomQueryObject
    )
    {
      DatabaseColumn = entityField;
      Label = label;
      ControlOptions = controlOptions;

      Options = options;
      Width = width;
      Height = height;
      Position = position;
      Format = format;
      PostText = postText;

      GetContent = getContent;
      GetDataSource = getDataSource;
      TextChanged = textChanged;
      GetCustomQueryObject = getCustomQueryObject;

      // Deduct display control from entity field.
      if (String.IsNullOrEmpty(displayControl) && DatabaseColumn != null)
      {
        if (String.IsNullOrEmpty(entityField.DisplayControl))
        {
          displayControl = "text";
        }
        else
        {
          displayControl = entityField.DisplayControl;
        }
      }

      DisplayControl = displayControl;

      if (!String.IsNullOrEmpty(name))
      {
        Name = name;
      }
      else if (DatabaseColumn != null)
      {
        Name = DatabaseColumn.Name;
      }
      else
      {
        Name = "UNKNOWN";
      }

      // Take label from database.
      if (DatabaseColumn != null && String.IsNullOrEmpty(Label))
      {
        if (!String.IsNullOrEmpty(DatabaseColumn.LabelSingularPrefix))
        {
          if (DisplayControl == "picklist" || DisplayControl == "picklistwithtext" || DisplayControl == "textwithbutton")
          {
            if (!Name.EndsWith("_vlag") && !Name.EndsWith("_flag"))
            {
              Label = DatabaseColumn.LabelSingularPrefix;
              return;
            }
          }
        }

        // Nothing left but to take generic Entity + Name.
        if (!String.IsNullOrEmpty(DatabaseColumn.LabelSingularComposed))
        {
          Label = DatabaseColumn.LabelSingularComposed;
          return;
        }

        // Last chance: take the column name.
        Label = DatabaseColumn.Name;
        return;
      }

      Label = label;
    }

    /// <summary>   Makes a shallow copy of this object.    </summary>
    /// <returns>   A copy of this object. </returns>
    public SearchFieldDefinition Clone()
    {
      return new SearchFieldDefinition
      {
        ControlOptions       = ControlOptions,
        DisplayControl       = DisplayControl,
        DatabaseColumn               = DatabaseColumn,
        Format               = Format,
        GetContent           = GetContent,
        GetCustomQueryObject = GetCustomQueryObject,
        GetDataSource        = GetDataSource,
        Height               = Height,
        Label                = Label,
        Name                 = Name,
        Options              = Options,
        PickListDisplayMember = PickListDisplayMember,
        PickListValueMember  = PickListValueMember,
        Position             = Position,
        PostText             = PostText,
        TextChanged          = TextChanged,
        Width                = Width
      };
    }


    /// <summary>   Clone method.   </summary>
    object ICloneable.Clone()
    {
      return Clone();
    }

    /// <summary>   Empty?  </summary>
    public bool IsEmpty
    {
      get { return DatabaseColumn == null && GetContent == null && GetCustomQueryObject == null; }
    }
  }
