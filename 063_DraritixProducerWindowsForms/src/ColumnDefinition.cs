/*
 * Describes one grid column and, when built from an entity field, fills in whatever the caller
 * left unset: key, display control, label, mandatory and read-only flags, and a pixel width. The
 * full constructor works these out in a fixed order, because the label rule reads the chosen
 * display control and the width limits read the minimum width for that control. Values the caller
 * supplies win over derived ones. The one exception is width, which is always held between the
 * control's minimum and 300 pixels. The parameterless constructor leaves every property at its
 * default and serves Clone, which copies finished values rather than working them out again.
 */
using Draritix.Data;
using System;
using System.Drawing;

namespace Draritix.Producer.Windows.Forms
{
  public class ColumnDefinition
    : ICloneable
  {
    private const int AVERAGE_PIXEL_WIDTH_CHARACTER = 5;

    private const int PIXEL_ROUNDING_FACTOR = 10;

    private const int PIXEL_MINIMUM_WIDTH = 60;

    private const int PIXEL_MAXIMUM_WIDTH = 300;

    /// <summary>
    /// Leaves every property at its default (Width 0, strings and references null); Clone fills
    /// them in afterwards.
    /// </summary>
    public ColumnDefinition()
    {
    }

    public ColumnDefinition(
      EntityField entityField,
      string key,
      string label,
      string displayControl,
      Int32? width,
      ColumnOptions options,
      int position,
      String format,
      Boolean? mandatory,
      Boolean showFilter,
      Boolean showGroupBy,
      Boolean showSummary,
      CustomDataFilterEventHandler customDataFilter,
      String groupedValueSortSeperator,
      Type customDataType,
      GetDataSourceEventHandler getDataSource,
      IFactory pickListFactory,
      String pickListDisplayMember,
      String pickListValueMember,
      EntityField pickListDisplayField,
      EntityField pickListValueField,
      GetListFilterObjectEventHandler getPickListFilterObject,
      EntityField imageEntityField,
      Image emptyImage,
      Boolean? readOnly
      )
    {
      EntityField = entityField;
      Label       = label;

      // An empty key is kept as given; only a null key falls back to the field name, and only when
      // a field exists.
      Key = entityField != null && key == null
        ? entityField.FieldName
        : key;

      // A non-empty control name from the caller wins; without an entity field the caller's value
      // is taken as is, even when it is null or empty.
      if (entityField != null && String.IsNullOrEmpty(displayControl))
      {
        if (!String.IsNullOrEmpty(entityField.DisplayControl))
        {
          DisplayControl = entityField.DisplayControl;
        }
        else
        {
          // A null FieldType falls through to the default branch; the match ignores case, so
          // "Integer" and "integer" both give NumberField.
          switch (entityField.FieldType?.ToLower())
          {
            case "bit":
              DisplayControl = DisplayControls.CheckBox;
            break;
            case "char":
              DisplayControl = DisplayControls.Text;
            break;
            case "integer":
              DisplayControl = DisplayControls.NumberField;
            break;
            case "number":
              DisplayControl = DisplayControls.NumberField;
            break;
            default:
              // Any other field type becomes a combo box only when a pick list factory is
              // supplied, otherwise a text box.
              if (pickListFactory !=
                  null)
              {
                DisplayControl = DisplayControls.ComboBox;
              }
              else
              {
                DisplayControl = DisplayControls.Text;
              }
              break;
          }
        }
      }
      else
      {
        DisplayControl = displayControl;
      }

      if (entityField != null)
      {
        // The label depends on DisplayControl, so it must be worked out after the control above.
        if (String.IsNullOrEmpty(Label))
        {
          // For check box, precoded, combo box and popup numeric controls the prefix alone is the
          // label; prefix "Is" with singular "Active" gives "Is Active" on a text box but just
          // "Is" on a check box.
          if (!String.IsNullOrEmpty(entityField.LabelSingularPrefix)
            && (DisplayControl == "CheckBox" || DisplayControl == DisplayControls.CheckBox
              || DisplayControl == "Precoded" || DisplayControl == DisplayControls.ComboBox
              || DisplayControl == "PopupNumeric"))
          {
            Label = entityField.LabelSingularPrefix;
          }
          else if (!String.IsNullOrEmpty(entityField.LabelSingular)
            && !String.IsNullOrEmpty(entityField.LabelSingularPrefix))
          {
            Label = String.Format(
              "{0} {1}",
              entityField.LabelSingularPrefix,
              entityField.LabelSingular);
          }
          else if (!String.IsNullOrEmpty(entityField.LabelSingular))
          {
            Label = entityField.LabelSingular;
          }
          else
          {
            // As a last resort the raw field name is used with underscores turned into spaces, so
            // "order_date" becomes "order date".
            Label = entityField.FieldName.Replace(
              "_",
              " ");
          }
        }
        else
        {
          Label = label;
        }
      }

      Options  = options;
      Position = position;
      Format   = format;

      // With no explicit value, a column is mandatory only when its field's Nullable equals false;
      // without a field, Mandatory stays null.
      if (!mandatory.HasValue)
      {
        if (entityField != null)
        {
          mandatory = entityField.Nullable == false;
        }
      }

      Mandatory        = mandatory;
      ShowFilter       = showFilter;
      ShowGroupBy      = showGroupBy;
      ShowSummary      = showSummary;
      CustomDataFilter = customDataFilter;

      GroupedValueSortSeperator = groupedValueSortSeperator;
      GetDataSource             = getDataSource;

      PickListFactory      = pickListFactory;
      PickListDisplayMember = pickListDisplayMember;
      PickListValueMember   = pickListValueMember;
      PickListDisplayField = pickListDisplayField;
      PickListValueField   = pickListValueField;

      GetPickListFilterObject = getPickListFilterObject;

      ImageEntityField = imageEntityField;
      EmptyImage       = emptyImage;

      if (!readOnly.HasValue)
      {
        if (entityField != null)
        {
          // The derived read-only flag is true when the field takes no part in inserts or when
          // UserChangeable is explicitly false.
          readOnly = !entityField.InfluencesInsert || entityField.UserChangeable == false
                                  ? true
                                  : false;
        }
      }

      // No explicit value and no field means the column is editable.
      ReadOnly = readOnly ?? false;

      int pixels;

      // Without an explicit width, the code estimates a width in characters, multiplies it by 5
      // pixels each, and rounds up to a multiple of 10.
      if (width == null)
      {
        int? avgPixels;
        if (entityField != null)
        {
          if (entityField.DisplayLengthAverage != null)
          {
            if (entityField.DisplayLengthSD != null)
            {
              // The average plus two standard deviations covers most values; an average of 12 with
              // an SD of 4 gives 20 characters.
              avgPixels = (entityField.DisplayLengthAverage ?? 0) + 2 * (entityField.DisplayLengthSD ?? 0);
            }
            else
            {
              // Without a spread, three characters of slack are added to the average.
              avgPixels = (entityField.DisplayLengthAverage ?? 0) + 3;
            }
          }
          else
          {
            // A field with no length statistics gets 10 characters; a column with no field at all
            // gets 200.
            avgPixels = 10;
          }
        }
        else
        {
          avgPixels = 200;
        }

        if (entityField != null)
        {
          // The estimate never exceeds the field's MaxLength, so a 40-character field with an
          // estimate of 60 is cut to 40 characters.
          avgPixels = Math.Min (
            entityField.MaxLength,
            avgPixels.Value);
        }
        else
        {
          avgPixels = Math.Min (
            200,
            avgPixels.Value);
        }

        // Trace: 11 characters give 55 pixels, which the rounding lifts to 60, while 20 characters
        // give 100, already a multiple of 10.
        pixels = avgPixels.Value * 5;

        if (pixels % 10 !=
            0)
        {
          pixels = pixels + 10 - (pixels % 10);
        }
      }
      else
      {
        pixels = width.Value;
      }

      // Every width, explicit or derived, ends up between the control's minimum and 300. For
      // example, 100 pixels stays 100, 200 characters (1000 pixels) drops to 300, and an explicit
      // 20 on a "CheckBox" rises to 92.
      Width = Math.Min (
        300,
        Math.Max (
          pixels,
          GetMinimumWidth ()));
    }

    /// <summary>
    /// Returns the minimum pixel width for a display control name, matched exactly and
    /// case-sensitively; names not listed, including null, get 60. It reads DisplayControl, so it
    /// only gives the intended value once that property is set.
    /// </summary>
    private int GetMinimumWidth()
    {
      switch (DisplayControl)
      {
        case "Text":
          return 60;
        case "FileName":
          return 64;
        case "FolderName":
          return 68;
        case "Image":
          return 72;
        case "Multilinetext":
          return 76;
        case "YesNoRadio":
          return 80;
        case "PasswordText":
          return 84;
        case "Hyperlink":
          return 88;
        case "CheckBox":
          return 92;
        case "TriState":
          return 96;
        case "Integer":
          return 100;
        case "Decimal":
          return 104;
        case "Amount":
          return 108;
        case "Quantity":
          return 112;
        case "Percentage":
          return 116;
        case "Seconds":
          return 120;
        case "Days":
          return 124;
        case "Date":
          return 128;
        case "DateTimeMinute":
          return 132;
        case "DateTimeSecond":
          return 136;
        case "DateTimeMilliSeconds":
          return 140;
        case "Time":
          return 144;
        case "UserReference":
          return 148;
        case "Precoded":
          return 152;
        case "Autonumber":
          return 156;
        case "BasicDimensionCode":
          return 160;
        case "BasicDimensionCode-MinusID":
          return 164;
        case "BDIds":
          return 168;
      }

      return 60;
    }

    public String Key
    {
      get;
      set;
    }

    public EntityField EntityField
    {
      get;
      set;
    }

    public String Label
    {
      get;
      set;
    }

    public String DisplayControl
    {
      get;
      set;
    }

    public ColumnOptions Options
    {
      get;
      set;
    }

    public int Width
    {
      get;
      set;
    }

    public int Position
    {
      get;
      set;
    }

    public string Format
    {
      get;
      set;
    }

    public Boolean? Mandatory
    {
      get;
      set;
    }

    public Boolean ShowFilter
    {
      get;
      set;
    }

    public Boolean ShowGroupBy
    {
      get;
      set;
    }

    public Boolean ShowSummary
    {
      get;
      set;
    }

    public CustomDataFilterEventHandler CustomDataFilter
    {
      get;
      set;
    }

    public string GroupedValueSortSeperator
    {
      get;
      set;
    }

    public GetDataSourceEventHandler GetDataSource
    {
      get;
      set;
    }

    public IFactory PickListFactory
    {
      get;
      set;
    }

    public String PickListDisplayMember
    {
      get;
      set;
    }

    public String PickListValueMember
    {
      get;
      set;
    }

    public EntityField PickListDisplayField
    {
      get;
      set;
    }

    public EntityField PickListValueField
    {
      get;
      set;
    }

    public GetListFilterObjectEventHandler GetPickListFilterObject
    {
      get;
      set;
    }

    public EntityField ImageEntityField
    {
      get;
      set;
    }

    public Image EmptyImage
    {
      get;
      set;
    }

    public Boolean ReadOnly
    {
      get;
      set;
    }

    /// <summary>
    /// Copies every property value into a new instance built by the parameterless constructor, so
    /// nothing is worked out again. Entity fields, the image, the factory and the delegates are
    /// shared references, not duplicated. A property added to the class must also be copied here,
    /// or it will be lost on cloning.
    /// </summary>
    public ColumnDefinition Clone()
    {
      var clone = new ColumnDefinition();

      clone.CustomDataFilter = CustomDataFilter;
      clone.DisplayControl = DisplayControl;
      clone.EmptyImage = EmptyImage;
      clone.EntityField = EntityField;
      clone.Format = Format;
      clone.GetDataSource = GetDataSource;
      clone.GetPickListFilterObject = GetPickListFilterObject;
      clone.GroupedValueSortSeperator = GroupedValueSortSeperator;
      clone.ImageEntityField = ImageEntityField;
      clone.Key = Key;
      clone.Label = Label;
      clone.Mandatory = Mandatory;
      clone.Options = Options;
      clone.PickListDisplayField = PickListDisplayField;
      clone.PickListDisplayMember = PickListDisplayMember;
      clone.PickListFactory = PickListFactory;
      clone.PickListValueField = PickListValueField;
      clone.PickListValueMember = PickListValueMember;
      clone.Position = Position;
      clone.ReadOnly = ReadOnly;
      clone.ShowFilter = ShowFilter;
      clone.ShowGroupBy = ShowGroupBy;
      clone.ShowSummary = ShowSummary;
      clone.Width = Width;
      
      return clone;
    }


    /// <summary>
    /// The explicit ICloneable form returns the typed copy as an object.
    /// </summary>
    Object ICloneable.Clone()
    {
      return Clone();
    }
  }
}
