/*
 * Lists configuration settings by reflecting over the public, writable instance properties of a
 * root type and joining their key segments with colons. It recurses into class-typed properties
 * only when they come from assemblies whose name starts with "Draritix". It stops past the depth
 * limit and at any type already on the current path. Each leaf records its documentation, its
 * requirement attributes, its defaults rendered as invariant-culture strings, and its secret flag.
 * GetDefaults flattens these defaults into configuration-style keys: scalars go under the key,
 * collection items under key:0, key:1 and so on.
 */
using System.Globalization;
using System.Reflection;

using Microsoft.Extensions.Configuration;

namespace Draritix.Basics;

public static class ConfigurationDeclarations
{
    /// <summary>
    /// The test is depth &gt; 5 and the root starts at 0, so six levels of nesting are scanned.
    /// </summary>
    private const int MAX_SCAN_DEPTH = 5;

    public static IReadOnlyList<ConfigurationDeclaredSetting> Enumerate(Type rootType, string sectionName)
    {
        var result = new List<ConfigurationDeclaredSetting>();
        Enumerate(rootType, sectionName, 0, new HashSet<Type>(), result);
        return result;
    }

    public static IReadOnlyDictionary<string, string> GetDefaults(Type rootType, string sectionName)
    {
        var result = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase);
        foreach (var setting in Enumerate(rootType, sectionName).Where((candidate) => candidate.Defaults.Count > 0))
        {
            // For example, "App:Ports" on a List<int> with defaults 80 and 443 yields
            // "App:Ports:0"="80" and "App:Ports:1"="443". The comparer ignores case, so a later
            // key differing only in case overwrites an earlier one.
            if (setting.Defaults.Count == 1 && !IsCollectionProperty(setting.Property.PropertyType))
            {
                result[setting.Key] = setting.Defaults[0];
                continue;
            }

            for (int ix = 0; ix < setting.Defaults.Count; ix++)
            {
                result[setting.Key + ":" + ix] = setting.Defaults[ix];
            }
        }

        return result;
    }

    private static void Enumerate(
        Type type,
        string parentKey,
        int depth,
        HashSet<Type> path,
        List<ConfigurationDeclaredSetting> result)
    {
        // Enumeration is a re-entrant pure function: never clear a caller-owned set.
        // The active path lets helper namespaces recur across branches while cycles stop.
        if (depth > MAX_SCAN_DEPTH || !path.Add(type))
        {
            // Nothing needs undoing on this exit, because either the depth test short-circuits
            // before Add or Add found the type already on the path.
            return;
        }

        foreach (var property in type.GetProperties(BindingFlags.Instance | BindingFlags.Public))
        {
            // Indexers and read-only properties produce no setting at all.
            if (property.GetIndexParameters().Length > 0 || !property.CanWrite)
            {
                continue;
            }

            // ConfigurationKeyNameAttribute replaces the property name as the key segment.
            var keyName = property.GetCustomAttribute<ConfigurationKeyNameAttribute>()?.Name ?? property.Name;
            var key = parentKey + ":" + keyName;
            // A complex property produces no row of its own; only its leaf properties are listed,
            // under its key as prefix.
            if (IsConfigurationComplex(property.PropertyType))
            {
                Enumerate(property.PropertyType, key, depth + 1, path, result);
                continue;
            }

            var documentation = property.GetCustomAttribute<JsonDocumentationAttribute>();
            result.Add(new ConfigurationDeclaredSetting(property) {
                Key = key,
                ParentKey = parentKey,
                Documentation = documentation,
                Requirements = property.GetCustomAttributes<ConfigurationRequirementAttribute>().ToList(),
                Defaults = ReadSchemaDefaults(documentation),
                IsSecret = ConfigurationSampleWriter.IsSecret(property, documentation)
            });
        }

        path.Remove(type);
    }

    private static IReadOnlyList<string> ReadSchemaDefaults(JsonDocumentationAttribute documentation)
    {
        var rawDefault = documentation?.Default;
        if (rawDefault == null)
        {
            return Array.Empty<string>();
        }

        // Strings must be tested before IEnumerable, or "abc" would split into three one-character
        // defaults.
        if (rawDefault is string text)
        {
            return new[] { text };
        }

        if (rawDefault is System.Collections.IEnumerable values)
        {
            // Each element is rendered separately, and a null element becomes an empty string.
            return values.Cast<object>().Select((value) => RenderDefault(value)).ToList();
        }

        return new[] { RenderDefault(rawDefault) };
    }

    private static string RenderDefault(object value)
    {
        // Booleans become lowercase "true" or "false", and formattable values use the invariant
        // culture, so 1.5 stays "1.5" under a comma-decimal culture.
        return value switch {
            null => string.Empty,
            bool boolean => boolean ? "true" : "false",
            IFormattable formattable => formattable.ToString(null, CultureInfo.InvariantCulture),
            _ => value.ToString() ?? string.Empty
        };
    }

    private static bool IsCollectionProperty(Type propertyType)
    {
        return propertyType != typeof(string) && typeof(System.Collections.IEnumerable).IsAssignableFrom(propertyType);
    }

    private static bool IsConfigurationComplex(Type type)
    {
        var nonNullableType = Nullable.GetUnderlyingType(type) ?? type;
        // Structs, including the type underlying a Nullable, strings and collections are all
        // leaves.
        if (!nonNullableType.IsClass || nonNullableType == typeof(string) || IsCollectionProperty(nonNullableType))
        {
            return false;
        }

        // Do not recurse into vendor/framework object graphs.
        string assemblyName = nonNullableType.Assembly.GetName().Name;
        // Only types from assemblies named with the "Draritix" prefix are walked.
        return assemblyName != null && assemblyName.StartsWith("Draritix", StringComparison.Ordinal);
    }
}
