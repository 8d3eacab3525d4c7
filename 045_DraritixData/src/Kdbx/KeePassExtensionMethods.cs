/*
 * Helpers over the KeePass model: a three-state KdbxBoolean becomes a nullable bool, entry strings
 * are found, read or set by key, and a group tree is walked. SetOrAddString reuses
 * GetStringByName, so both act only on the first string whose key matches.
 */
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data.Kdbx;

public static class KeePassExtensionMethods
{
    public static bool? ToBoolean(this KdbxBoolean b)
    {
        if (b == KdbxBoolean.@null)
        {
            return null;
        }

        // Both @true and True map to true; any other value maps to false.
        return b == KdbxBoolean.@true || b == KdbxBoolean.True;
    }

    public static String GetStringByName(this List<String> strings, string name)
    {
        return strings.FirstOrDefault(a => a.Key == name);
    }

    public static string GetStringValueByName(this List<String> strings, string name)
    {
        // Null when no string has the key or its value is missing.
        return strings.GetStringByName(name)?.Value?.Value;
    }

    public static String SetOrAddString(
        this List<String> strings,
        string name,
        string value)
    {
        String result = strings.GetStringByName(name);

        if (result == null)
        {
            result = new String
                     {
                         Key   = name,
                         Value = new StringValue()
                     };

            result.Value.Value = value;
            strings.Add(result);
            return result;
        }

        if (result.Value == null)
        {
            result.Value = new StringValue();
        }

        result.Value.Value = value;
        return result;
    }

    public static IEnumerable<Group> AllGroups(this Group group)
    {
        // Pre-order: each child comes before its descendants; the starting group itself is not
        // yielded, and a null group or Groups yields nothing.
        if (group != null && group.Groups != null)
        {
            foreach (Group childGroup in group.Groups)
            {
                yield return childGroup;

                foreach (Group descendantGroup in childGroup.AllGroups())
                {
                    yield return descendantGroup;
                }
            }
        }
    }
}
