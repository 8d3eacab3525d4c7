/*
 * Maps a display control name to the .NET type of a field's values, falling back on the field's
 * declared data type. A null or empty name, a picklist name or an unrecognised name resolves the
 * field's DotnetDataType through TypeUtility.GetType when that is set. Otherwise the fallback is
 * object, or string for picklists. Each known name maps to a fixed type, and the value types among
 * them are nullable so a field can hold no value.
 */
using Draritix.Basics;

using System;
using System.Drawing;

namespace Draritix.Data;

/// <summary>
/// Methods for handling of display controls.
/// </summary>
public static class DisplayControlUtility
{
    /// <summary>
    /// Types this display control.
    /// </summary>
    /// <param name="owner">The owning global state.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="entityField">The field.</param>
    /// <param name="displayControl">The display control.</param>
    /// <returns>The type of this display control.</returns>
    public static Type DetermineFieldType(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn entityField, string displayControl)
    {
        Type theType;

        // Null and empty names are treated alike: only the field's declared type, if any, decides.
        if (string.IsNullOrEmpty(displayControl))
        {
            if (entityField != null && !string.IsNullOrEmpty(entityField.DotnetDataType))
            {
                theType = TypeUtility.GetType(owner, executionOptions, entityField.DotnetDataType, true);
            }
            else
            {
                theType = typeof(object);
            }
        }
        else
        {
            // String switch matching is exact and case sensitive, so "Checkbox" falls through to
            // the default branch.
            switch (displayControl)
            {
                case "checkbox":
                    theType = typeof(bool?);
                    break;
                case "color":
                    theType = typeof(Color?);
                    break;
                case "file":
                    theType = typeof(byte[]);
                    break;
                case "currency":
                case "amount":
                // Every numeric control maps to decimal?, so an integer control yields decimal?
                // rather than an integral type.
                case "integer":
                case "percentage":
                    theType = typeof(decimal?);
                    break;
                case "datetime":
                // Date-only and time-only controls share DateTime? with full date-time controls.
                case "date":
                case "time":
                    theType = typeof(DateTime?);
                    break;
                case "timespan":
                    theType = typeof(TimeSpan?);
                    break;
                case "textarea":
                case "plsql":
                case "text":
                case "xmldoc":
                case "emailaddress":
                case "telephone":
                case "textwithbutton":
                case "url":
                    theType = typeof(string);
                    break;
                case "icon":
                // Both image controls map to System.Drawing.Image.
                case "imagefromurl":
                    theType = typeof(Image);
                    break;
                case "picklist":
                case "picklistwithtext":
                    // Picklists take the field's declared type when one is set, so a
                    // DotnetDataType naming an integer type gives that type instead of string.
                    if (entityField != null && !string.IsNullOrEmpty(entityField.DotnetDataType))
                    {
                        theType = TypeUtility.GetType(owner, executionOptions, entityField.DotnetDataType, true);
                    }
                    else
                    {
                        theType = typeof(string);
                    }

                    break;
                default:
                    // Unknown control names defer to the declared type and fall back to object, as
                    // an empty name does.
                    if (entityField != null && !string.IsNullOrEmpty(entityField.DotnetDataType))
                    {
                        theType = TypeUtility.GetType(owner, executionOptions, entityField.DotnetDataType, true);
                    }
                    else
                    {
                        theType = typeof(object);
                    }

                    break;
            }
        }

        return theType;
    }
}
