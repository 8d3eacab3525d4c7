namespace Draritix.Basics;

using System;
using System.Collections.Concurrent;
using System.Text;
using System.Xml.Serialization;

/// <summary>
/// Assembly-scoped cached factory for XmlSerializers.
/// Avoids repeated creation of serializers and improves performance.
/// </summary>
public static class XmlSerializerUtility
{
    /// <summary>
    /// Keyed by type, extra types and variant; the Lazy keeps concurrent first callers from
    /// building the same serializer twice.
    /// </summary>
    private static readonly ConcurrentDictionary<string, Lazy<XmlSerializer>> Serializers = new ConcurrentDictionary<string, Lazy<XmlSerializer>>();

    /// <summary>
    /// Gets a cached serializer for the specified type.
    /// </summary>
    public static XmlSerializer GetSerializer(Type type) => GetSerializer(type, null, null, null);

    /// <summary>
    /// Gets a cached serializer for the specified type with optional extra types.
    /// </summary>
    public static XmlSerializer GetSerializer(Type type, Type[] extraTypes) => GetSerializer(type, extraTypes, null, null);

    /// <summary>
    /// Gets a cached serializer, optionally distinguished by a 'variant' string.
    /// Use variant for special serializer configurations (e.g. different namespace, root, overrides).
    /// </summary>
    public static XmlSerializer GetSerializer(Type type, Type[] extraTypes, string variant, Action<XmlSerializer> configure)
    {
        if (type == null)
            throw new ArgumentNullException(nameof(type));

        var extraTypesEffective = extraTypes ?? Type.EmptyTypes;

        // Build a stable cache key
        var keyBuilder = new StringBuilder();
        // Assembly-qualified names keep same-named types from different assemblies apart in the
        // key.
        keyBuilder.Append(type.AssemblyQualifiedName ?? type.FullName ?? type.Name);

        foreach (var et in extraTypesEffective)
        {
            keyBuilder.Append('|').Append(et.AssemblyQualifiedName ?? et.FullName ?? et.Name);
        }

        if (!string.IsNullOrEmpty(variant))
        {
            // The variant separates entries with the same types but a different configure action;
            // configure is not part of the key.
            keyBuilder.Append('#').Append(variant);
        }

        var key = keyBuilder.ToString();

        // Create or reuse the lazy serializer for this cache key
        var lazy = Serializers.GetOrAdd(
            key,
            k =>
            {
                return new Lazy<XmlSerializer>(
                    () =>
                {
                    // This is the ONLY place that should use 'new XmlSerializer(...)'
                    var serializer = new XmlSerializer(type, null, extraTypesEffective, null, null);
                    // Runs only once per key, so a later call with a different configure gets the
                    // first call's serializer unless a variant tells them apart.
                    configure?.Invoke(serializer);
                    return serializer;
                },
                    System.Threading.LazyThreadSafetyMode.ExecutionAndPublication);
            });

        // With ExecutionAndPublication a failed Lazy caches its exception, so the entry must be
        // removed for a later call to try again.
        try
        {
            return lazy.Value;
        }
        catch (Exception)
        {
            // If the serializer creation itself fails, remove the bad Lazy
            // from the cache so we can retry later.
            Serializers.TryRemove(new System.Collections.Generic.KeyValuePair<string, Lazy<XmlSerializer>>(key, lazy));
            throw;
        }
    }
}
