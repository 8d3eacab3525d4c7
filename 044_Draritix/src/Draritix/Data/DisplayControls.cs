/*
 * Maps the display-control name of a field to the .NET type its values take. DetermineFieldType
 * chooses from the control name when one is given. Otherwise, and for picklists and unlisted
 * control names, it falls back to the entity field's declared FieldType. GetFieldType turns that
 * declared type into decimal, DateTime, bool, string or object. The older alias names reuse the
 * same strings, so they match the same cases.
 */
using System;
using System.IO;

using Draritix.Data;


namespace Draritix.Data
{
  public static class DisplayControls
  {
    public const string Text = "text";
    public const string TextArea = "textarea";
    public const string TextWithButton = "textwithbutton";
    public const string Date = "date";
    public const string DateTime = "datetime";
    public const string Time = "time";
    public const string Picklist = "picklist";
    public const string Checkbox = "checkbox";
    public const string Integer = "integer";
    public const string Amount = "amount";
    public const string Percentage = "percentage";
    public const string PlSql = "plsql";
    public const string Url = "url";
    public const string Telephone = "telephone";
    public const string Currency = "currency";
    public const string EmailAddress = "emailaddress";
    public const string Color = "color";
    public const string File = "file";
    public const string ImageFromUrl = "imagefromurl";
    public const string Icon = "icon";
    public const string XmlDocument = "xmldoc";
    public const string Custom = "custom";
    public const string PicklistWithText = "picklistwithtext";

    // The names of the controls that show these kinds, as the older lists name them
    public const string EditBox = Text;
    public const string Button = TextWithButton;
    public const string ComboBox = Picklist;
    public const string AutoCompleteBox = PicklistWithText;
    public const string CheckBox = Checkbox;
    public const string NumberField = Integer;
    public const string CurrencyField = Currency;
    public const string PercentageField = Percentage;
    /// <summary>
    /// No case in DetermineFieldType matches "timespan", so a duration field's type comes from the
    /// default branch, which reads the entity field's FieldType.
    /// </summary>
    public const string DurationField = "timespan";
    public const string DateField = Date;
    public const string DateTimeField = DateTime;
    public const string DateTimeSecondsField = "datetimeseconds";
    public const string ExpandedTextArea = "expandedtextarea";
    public const string HyperLink = Url;
    public const string HyperLinkCoupled = "hyperlinkcoupled";
    public const string PictureBox = Icon;
    public const string PictureLink = ImageFromUrl;
    public const string MultipleValueField = "multiplevaluefield";
    public const string MultipleValueGrid = "multiplevaluegrid";
    public const string OptionButtons = "optionbuttons";

    /// <summary>
    /// The result is never null: every branch ends in a concrete type or falls back to object or
    /// string.
    /// </summary>
    public static Type DetermineFieldType(EntityField entityField, string displayControl)
    {
      Type result;

      if (string.IsNullOrEmpty(displayControl))
      {
        // The property pattern is false for a null entityField, so a null field with no control
        // name yields object rather than throwing. Derived values also take the object path, even
        // when they declare a type.
        if (entityField is { DerivedValue: false } && !string.IsNullOrEmpty(entityField.FieldType))
        {
          result = GetFieldType(entityField);
        }
        else
        {
          result = typeof(object);
        }
      }
      else
      {
        // Matching is exact and case-sensitive, so "Text" would fall to the default branch, not
        // the string group.
        switch(displayControl)
        {
          case Text:
          case TextArea:
          case TextWithButton:
          case PicklistWithText:
          // A checkbox yields string, not bool. Bool comes only from a declared "boolean" field
          // type without a display control, or on a picklist.
          case Checkbox:
          case Icon:
          case Custom:
          {
            result = typeof(string);
            break;
          }

          case Date:
          {
            result = typeof(System.DateTime);
            break;
          }

          case DateTime:
          case Time:
          {
            result = typeof(System.DateTime);
            break;
          }

          // All numeric controls, integer included, share decimal as one type.
          case Integer:
          case Amount:
          case Percentage:
          case Currency:
          {
            result = typeof(decimal);
            break;
          }

          case Telephone:
          case PlSql:
          case Url:
          case EmailAddress:
          case Color:
          case File:
          case ImageFromUrl:
          case XmlDocument:
          {
            result = typeof(string);
            break;
          }

          // A picklist takes its type from a non-derived field's declared type, for example
          // "boolean" becomes bool. Otherwise it is treated as string.
          case Picklist:
          {
            if (entityField is { DerivedValue: false } && !string.IsNullOrEmpty(entityField.FieldType))
            {
              result = GetFieldType(entityField);
            }
            else
            {
              result = typeof(string);
            }
            break;
          }

          default:
          {
            if (entityField is { DerivedValue: false } && !string.IsNullOrEmpty(entityField.FieldType))
            {
              // Unlike the other fallbacks, this one resolves the raw FieldType through
              // DataUtility.GetType instead of the fixed table in GetFieldType.
              result = DataUtility.GetType(entityField.FieldType, true);
            }
            else
            {
              result = typeof(object);
            }
            break;
          }
        }
      }

      return result;
    }

    private static Type GetFieldType(EntityField entityField)
    {
      Type result;

      // Callers reach this only after checking that FieldType is not null or empty. Lowercasing
      // makes "Number" and "NUMBER" both give decimal.
      switch (entityField.FieldType.ToLower())
      {
        case "number":
        {
          result = typeof(decimal);
          break;
        }

        case "datetime":
        {
          result = typeof(System.DateTime);
          break;
        }

        case "integer":
        {
          result = typeof(decimal);
          break;
        }

        case "boolean":
        {
          result = typeof(bool);
          break;
        }

        case "string":
        case "enum":
        {
          result = typeof(string);
          break;
        }

        // Any unlisted declared type, for example "date", yields object.
        default:
        {
          result = typeof(object);
          break;
        }
      }

      return result;
    }
  }
}
