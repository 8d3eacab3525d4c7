using System.Globalization;
using System.Text;
using System.Xml;

using Draritix.Basics;

namespace Draritix.Data.Providers.TweedeKamerV2;

/// <summary>
/// An entity read out of an entry of the SyncFeed.
///
/// The columns are keyed by the column names the open data gives.
/// </summary>
public sealed class TweedeKamerV2SyncFeedEntity
{
    /// <summary>
    /// Taken from the entry category with its first letter raised, so 'zaak' gives 'Zaak'.
    /// </summary>
    public string EntityTypeName
    {
        get;
        internal set;
    } = String.Empty;

    public string Id
    {
        get;
        internal set;
    } = String.Empty;

    /// <summary>
    /// Columns of the entity itself.
    /// </summary>
    public Dictionary<string, string?> ColumnValues
    {
        get;
    } = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Collections the entity lists inside itself.
    /// </summary>
    public List<TweedeKamerV2SyncFeedReference> CollectionReferences
    {
        get;
    } = new();

    /// <summary>
    /// Elements of the content the reader had no column for.
    /// </summary>
    public List<string> DroppedProperties
    {
        get;
    } = new();

    public TweedeKamerV2SyncFeedEntity()
    {
    }
}

/// <summary>
/// A reference to the entity with the given id, under the navigation the feed names it with.
/// </summary>
public sealed class TweedeKamerV2SyncFeedReference
{
    public string NavigationName
    {
        get;
        internal set;
    } = String.Empty;

    public string TargetId
    {
        get;
        internal set;
    } = String.Empty;

    public TweedeKamerV2SyncFeedReference()
    {
    }
}

/// <summary>
/// Reads the entity out of the content of one entry of the SyncFeed.
/// </summary>
public static class TweedeKamerV2SyncFeedEntityReader
{
    private const string TK_DATA_NAMESPACE = "http://www.tweedekamer.nl/xsd/tkData/v1-0";

    /// <summary>
    /// Composes an entity out of an entry.
    ///
    /// The element names of the content are translated into column names by the vocabulary. References
    /// are turned into collection references or foreign keys with the help of the caller's model.
    /// </summary>
    public static TweedeKamerV2SyncFeedEntity? ReadEntity(
        GlobalState owner, ExecutionOptions executionOptions, TweedeKamerV2SyncFeedEntry? entry,
        Func<string, string, bool> isCollectionNavigation,
        Func<string, string, string?> getForeignKeyColumnName)
    {
        // A null entry is a caller error rather than an empty result.
        if (entry == null)
        {
            throw new DraritixSystemException(
                owner, executionOptions, "itgentkv029",
                "An entry is needed to read an entity from."
            );
        }

        if (entry.EntityXml == null)
        {
            // A withdrawn entry carries no entity; the caller reads deletions from the category and the id.
            return null;
        }

        // Raises only the first letter, undoing GetCategoryTerm: 'activiteitActor' becomes
        // 'ActiviteitActor'. The rest keeps the feed's case.
        var entityTypeName =
            Char.ToUpperInvariant(entry.Category![0]) + entry.Category.Substring(1);

        var entity = new TweedeKamerV2SyncFeedEntity
        {
            EntityTypeName = entityTypeName,
            Id = entry.Id!
        };

        var settings = new XmlReaderSettings
        {
            DtdProcessing        = DtdProcessing.Prohibit,
            XmlResolver          = null,
            IgnoreComments       = true,
            IgnoreProcessingInstructions = true,
            IgnoreWhitespace     = true
        };

        using (var stringReader = new StringReader(entry.EntityXml))
        using (var reader = XmlReader.Create(stringReader, settings))
        {
            // The entity element is looked up by the category exactly as the entry gave it, in the
            // data namespace. Anything before it is passed over.
            if (!reader.ReadToFollowing(entry.Category, TK_DATA_NAMESPACE))
            {
                throw new DraritixSystemException(
                    owner, executionOptions, "itgentkv030",
                    "The entity of a '" + entry.Category + "' entry does not carry an element of that name."
                );
            }

            var idAttribute = reader.GetAttribute("id");

            // A missing or empty id attribute keeps the id from the entry title.
            if (!String.IsNullOrEmpty(idAttribute))
            {
                // The entry title names the same id; the element of the data namespace carries it as well.
                entity.Id = idAttribute;
            }

            // Id, GewijzigdOp and Verwijderd are written before the properties. ColumnValues
            // ignores case, so a property of the same name read below overwrites them.
            entity.ColumnValues["Id"] = entity.Id;

            // Without a bijgewerkt attribute GewijzigdOp is left out rather than set to null.
            var updatedAttribute = reader.GetAttribute("bijgewerkt", TK_DATA_NAMESPACE);

            if (!String.IsNullOrEmpty(updatedAttribute))
            {
                entity.ColumnValues["GewijzigdOp"] = NormaliseTimestamp(updatedAttribute);
            }

            // Written as the text 'true' or 'false' so every entity carries the column.
            entity.ColumnValues["Verwijderd"] = (entry.IsDeleted ? "true" : "false");

            // A self-closing entity has no end tag; only the columns above are returned.
            if (reader.IsEmptyElement)
            {
                return entity;
            }

            var entityDepth = reader.Depth;

            // ReadPropertyText positions on the next node; do not read past it a second time.
            var readNext = true;

            while (!readNext || reader.Read())
            {
                readNext = true;

                if (reader.NodeType == XmlNodeType.EndElement && reader.Depth == entityDepth)
                {
                    break;
                }

                if (reader.NodeType != XmlNodeType.Element)
                {
                    continue;
                }

                if (reader.Depth != entityDepth + 1)
                {
                    // Nested content under a property, for instance markup inside Notitie.
                    continue;
                }

                var feedName = reader.LocalName;

                // Any element with a ref attribute, even an empty one, is a reference. It bypasses
                // the vocabulary and never becomes a plain column under its own name.
                var referenceId = reader.GetAttribute("ref");

                if (referenceId != null)
                {
                    AddReference(
                        entity, entityTypeName, feedName, referenceId,
                        isCollectionNavigation, getForeignKeyColumnName
                    );

                    continue;
                }

                var columnName = TweedeKamerV2SyncFeedVocabulary.GetColumnName(owner, executionOptions, entityTypeName, feedName);

                // A property known to have no column is recorded here and not written.
                if (columnName == null)
                {
                    entity.DroppedProperties.Add(feedName);
                    continue;
                }

                // This is taken before reading, because ReadPropertyText moves the
                // reader. A self-closing element gives null; an element with an empty body gives
                // an empty string.
                var isEmpty = reader.IsEmptyElement;

                entity.ColumnValues[columnName] = isEmpty ? null : ReadPropertyText(reader);

                // After ReadPropertyText the reader is already on the next node. After a
                // self-closing element it is not, so the loop must read.
                readNext = isEmpty;
            }
        }

        return entity;
    }

    /// <summary>
    /// Reads the text of a property element, passing over nested markup, and leaves the reader
    /// on the node after its end tag.
    /// </summary>
    private static string ReadPropertyText(XmlReader reader)
    {
        var depth = reader.Depth;
        var text = new StringBuilder();

        while (reader.Read() && reader.Depth > depth)
        {
            if (reader.NodeType == XmlNodeType.Text || reader.NodeType == XmlNodeType.CDATA
                || reader.NodeType == XmlNodeType.SignificantWhitespace || reader.NodeType == XmlNodeType.Whitespace)
            {
                text.Append(reader.Value);
            }
        }

        // Moves past the end tag of the property.
        reader.Read();

        return text.ToString();
    }

    private static void AddReference(
        TweedeKamerV2SyncFeedEntity entity, string entityTypeName, string feedName, string targetId,
        Func<string, string, bool> isCollectionNavigation,
        Func<string, string, string?> getForeignKeyColumnName)
    {
        // 'persoon' becomes 'Persoon', matching the navigation names the model is asked about.
        var navigationName = Char.ToUpperInvariant(feedName[0]) + feedName.Substring(1);

        if (isCollectionNavigation(entityTypeName, navigationName))
        {
            entity.CollectionReferences.Add(
                new TweedeKamerV2SyncFeedReference { NavigationName = navigationName, TargetId = targetId }
            );

            return;
        }

        // A reference into an entity: if the model knows no foreign key for the navigation, the
        // navigation name + "_Id" convention is used.
        var foreignKeyColumn = getForeignKeyColumnName(entityTypeName, navigationName)
                               ?? (navigationName + "_Id");

        // A navigation 'Persoon' with no known key fills 'Persoon_Id'. A value already held under
        // that column, in any case, is overwritten.
        entity.ColumnValues[foreignKeyColumn] = targetId;
    }

    /// <summary>
    /// Normalises a feed timestamp to millisecond precision in an invariant representation.
    /// </summary>
    private static string NormaliseTimestamp(string value)
    {
        // An unreadable timestamp is passed through unchanged rather than failing the entity.
        if (!DateTimeOffset.TryParse(value, CultureInfo.InvariantCulture, DateTimeStyles.RoundtripKind, out var offset))
        {
            return value;
        }

        // Rebuilding from the parts drops ticks below the millisecond and keeps the offset.
        // Seconds of 05.1234567 at +01:00 are written as 05.123+01:00, and a value ending in Z is
        // written with +00:00.
        var truncated = new DateTimeOffset(
            offset.Year, offset.Month, offset.Day, offset.Hour, offset.Minute, offset.Second,
            offset.Millisecond, offset.Offset);

        return truncated.ToString("yyyy-MM-ddTHH:mm:ss.fffzzz", CultureInfo.InvariantCulture);
    }
}
