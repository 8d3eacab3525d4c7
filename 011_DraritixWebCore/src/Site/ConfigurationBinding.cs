using System.Collections;
using System.Reflection;

using Microsoft.Extensions.Configuration;

namespace Draritix.Web.Core.Site;

/// <summary>
/// Binden van configuratie, waarbij geleverde lijsten de standaardlijsten vervangen.
/// </summary>
/// <remarks>
/// De standaard binder voegt elementen van een lijst uit de configuratie toe aan de
/// elementen die al in de lijst staan. Hier worden lijsten waarvoor configuratie
/// aanwezig is eerst geleegd, zodat alleen de geleverde elementen overblijven.
/// </remarks>
public static class ConfigurationBinding
{
    /// <summary>
    /// Maximale diepte waarop geneste klassen worden doorlopen.
    /// </summary>
    private const int MaxDepth = 8;

    /// <summary>
    /// Bindt de sectie aan <paramref name="options"/>, waarbij geleverde lijsten
    /// de bestaande lijsten vervangen in plaats van aanvullen.
    /// </summary>
    /// <param name="section">
    /// De te binden configuratiesectie.
    /// </param>
    /// <param name="options">
    /// Het object waarin de configuratie wordt geladen.
    /// </param>
    public static void BindReplacingLists(IConfigurationSection section, object options)
    {
        // Lists must be emptied before binding; binding first and clearing afterwards would throw
        // away the values just read from configuration.
        ReplaceProvidedLists(section, options, 0);

        section.Bind(options);
    }

    /// <summary>
    /// Vervangt elke lijst waarvoor de sectie waarden levert door een lege lijst,
    /// en daalt af in geneste klassen.
    /// </summary>
    private static void ReplaceProvidedLists(IConfigurationSection section, object options, int depth)
    {
        // Depth limit stops the walk on object graphs that refer back to themselves; below depth 8
        // lists are left as they are, so the binder appends to them.
        if (depth > MaxDepth)
        {
            return;
        }

        foreach (var property in options.GetType().GetProperties(
                     BindingFlags.Instance | BindingFlags.Public))
        {
            // Indexers and read-only or write-only properties are skipped because the list cannot
            // be replaced through them.
            if (!property.CanRead ||
                !property.CanWrite ||
                property.GetIndexParameters().Length != 0)
            {
                continue;
            }

            var child = section.GetSection(property.Name);

            // Only lists that configuration actually mentions are emptied; a list without a
            // section keeps its default elements.
            if (!child.Exists())
            {
                continue;
            }

            var type = property.PropertyType;

            // Arrays and interface-typed lists fail these tests and are not emptied here; only
            // concrete generic lists with a parameterless constructor are replaced.
            if (type.IsGenericType &&
                typeof(IList).IsAssignableFrom(type) &&
                type.GetConstructor(Type.EmptyTypes) != null)
            {
                // Geleverde lijst: vervangen door een lege lijst, zodat alleen de geleverde elementen worden gebonden.
                property.SetValue(options, Activator.CreateInstance(type));
            }
            else if (type.IsClass && type != typeof(string) &&
                     !typeof(IEnumerable).IsAssignableFrom(type))
            {
                // Geneste klasse: daarin afdalen.
                var value = property.GetValue(options);

                // A null nested object has no lists to empty; the binder creates and fills it
                // afterwards.
                if (value != null)
                {
                    ReplaceProvidedLists(child, value, depth + 1);
                }
            }
        }
    }
}
