/*
 * Keeps a process-wide map from root types to section names and searches those roots for a
 * property whose configuration key name matches a given name. Describe returns the first match
 * found while enumerating the registered roots. Walk performs a depth-limited search that checks a
 * type's own properties before descending into its complex ones. Append adds one such sentence per
 * distinct name to a message. Until Register has been called, Append returns its input unchanged
 * and Describe returns null.
 */
using System.Collections.Concurrent;
using System.Reflection;
using System.Text;

using Microsoft.Extensions.Configuration;

namespace Draritix.Basics;

/// <summary>
/// Turns a named argument into a self-describing error from its <c>[JsonDocumentation]</c>
/// attribute, walking registered configuration roots.
/// </summary>
public static class ConfigurationDocumentation
{
    /// <summary>
    /// Registering the same type again replaces its section name.
    /// </summary>
    private static readonly ConcurrentDictionary<Type, string> Roots = new();
    private const int MaxDepth = 6;

    public static void Register(Type rootType, string sectionName)
    {
        Roots[rootType] = sectionName;
    }

    /// <param name="kindRequest">The sentence whose pattern placeholders name the settings.</param>
    /// <param name="settingNames">The names of the settings to describe.</param>
    public static string Append(string kindRequest, params string[] settingNames)
    {
        if (string.IsNullOrEmpty(kindRequest) || Roots.IsEmpty)
        {
            return kindRequest;
        }

        var extra = new StringBuilder();
        var seen = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        foreach (var name in settingNames)
        {
            // A name repeated in any letter case is described only once. A name with no documented
            // match adds nothing.
            if (!seen.Add(name))
            {
                continue;
            }

            string description = Describe(name);
            if (description != null)
            {
                extra.Append(' ').Append(description);
            }
        }

        // For example, "Port is invalid." becomes "Port is invalid. Setting 'App:Port': Port to
        // listen on."
        return kindRequest + extra;
    }

    public static string Describe(string name)
    {
        foreach (var root in Roots)
        {
            // The root is depth 1 and MaxDepth is 6, so six levels are searched.
            string text = Walk(root.Key, root.Value, name, 1);
            if (text != null)
            {
                return text;
            }
        }

        return null;
    }

    private static string Walk(Type type, string prefix, string name, int depth)
    {
        if (depth > MaxDepth)
        {
            return null;
        }

        var complexMembers = new List<(PropertyInfo Property, string KeyName)>();
        foreach (var member in type.GetProperties(BindingFlags.Public | BindingFlags.Instance)
                     .Select((m) => (Member: m, KeyName: m.GetCustomAttribute<ConfigurationKeyNameAttribute>(true)?.Name ?? m.Name))
                     .ToList())
        {
            var propertyInfo = member.Member;
            var keyName = member.KeyName;
            if (string.Equals(keyName, name, StringComparison.OrdinalIgnoreCase))
            {
                var leaf = propertyInfo.GetCustomAttribute<JsonDocumentationAttribute>(true);
                if (leaf == null)
                {
                    // A matching property without documentation ends the search in this root, and
                    // Describe moves on to the next root.
                    return null;
                }

                var since = string.IsNullOrWhiteSpace(leaf.AvailableSince)
                    ? string.Empty
                    : " Available since release " + leaf.AvailableSince.Trim() + ".";
                return $"Setting '{prefix}:{keyName}': {leaf.Description.TrimEnd()}{since}";
            }

            var type2 = propertyInfo.PropertyType;
            // Primitives, enums, strings, any struct and types in namespaces starting with
            // "System" are never descended into.
            if (type2.IsPrimitive || type2.IsEnum || type2 == typeof(string) || type2.IsValueType || (type2.Namespace?.StartsWith("System", StringComparison.Ordinal) ?? false))
            {
                continue;
            }

            complexMembers.Add((propertyInfo, keyName));
        }

        // Nested types are searched only after every property of this type has been checked, so a
        // match here wins over a deeper one.
        foreach (var (propertyInfo, keyName) in complexMembers)
        {
            var text = Walk(propertyInfo.PropertyType, prefix + ":" + keyName, name, depth + 1);
            if (text != null)
            {
                return text;
            }
        }

        return null;
    }
}
