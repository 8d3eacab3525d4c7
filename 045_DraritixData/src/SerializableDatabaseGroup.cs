using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Text.Json.Serialization;
using System.Xml.Serialization;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// A group of databases in the settings files, such as all databases of one provider found by discovery.
/// </summary>
[JsonDocumentation(
    "A group of databases, such as all databases of one provider found by discovery.",
    AvailableSince = "17.32",
    Title = "Serializable Database Group")]
[Serializable]
public class SerializableDatabaseGroup
{
    /// <summary>
    /// Identifier of the group of various databases that belong to no other group.
    /// </summary>
    public static readonly Guid GroupVariousDefaultId = new Guid("8d0c4f1e-2b7a-4e39-9a51-6c3f0e2d7b10");

    /// <summary>
    /// Identifier of the group of ODBC data sources.
    /// </summary>
    public static readonly Guid GroupMicrosoftOdbcDefaultId = new Guid("5b7e1c42-9d3a-4f60-8e21-a4c9f07d3b58");

    /// <summary>
    /// Identifier of the group of IBM DB2 databases.
    /// </summary>
    public static readonly Guid GroupDb2DefaultId = new Guid("5b1e7c3a-9d24-4f60-8a13-2c7e4b9f0d51");

    /// <summary>
    /// Identifier of the group of PostgreSQL databases.
    /// </summary>
    public static readonly Guid GroupPostgreSqlDefaultId = new Guid("7e3d9b52-0a61-4c8f-9f27-b6d41e8a35c9");

    /// <summary>
    /// Identifier of the group of Oracle databases.
    /// </summary>
    public static readonly Guid GroupOracleDefaultId = new Guid("c2a84f17-6e3b-4d95-b071-8f5d1a2e6c34");

    /// <summary>
    /// Identifier of the group of Microsoft SQL Server databases.
    /// </summary>
    public static readonly Guid GroupMicrosoftSqlServerDefaultId = new Guid("4a9c2e71-3b58-4f06-9d1e-7c2b5a80e4f3");

    /// <summary>
    /// Identifier of the group of Draritix UniversalSQL Server databases.
    /// </summary>
    public static readonly Guid GroupDraritixUniversalSqlServerDefaultId = new Guid("e61f0b38-72d4-4c9a-a5e3-1d8b6f274c05");

    /// <summary>
    /// Identifier of the group of business applications.
    /// </summary>
    public static readonly Guid GroupBusinessAppsDefaultId = new Guid("3f6b2a90-5c1d-4e87-b2a4-9d0e7c51f863");

    /// <summary>
    /// Identifier of the group of Exact databases (Exact Online and its sub-providers).
    /// </summary>
    public static readonly Guid GroupExactDefaultId = new Guid("af03ccf0-10f4-4074-aec1-473f2188615f");

    /// <summary>
    /// Identifier of the group of public data sources.
    /// </summary>
    public static readonly Guid GroupPublicDataDefaultId = new Guid("9e2d4b61-7a3c-4f18-8c05-b1e6d2a9f437");

    private ObservableCollection<SerializableDatabase> databases;

    /// <summary>
    /// Constructs an empty group, to be filled by deserialization.
    /// </summary>
    public SerializableDatabaseGroup()
    {
        Databases = new ObservableCollection<SerializableDatabase>();
    }

    /// <summary>
    /// Constructs a group of databases.
    /// </summary>
    public SerializableDatabaseGroup(
        GlobalState owner,
        ExecutionOptions executionOptions,
        Guid id,
        string? name,
        int sortingOrder,
        string? shortDescription,
        string? comment,
        string? description,
        string? iconResourceName16,
        string? iconResourceName32,
        IEnumerable<SerializableDatabase>? databases = null)
        : this()
    {
        Id = id;
        IdExplicit = id != Guid.Empty;
        Name = name;
        SortingOrder = sortingOrder;
        ShortDescription = shortDescription;
        Comment = comment;
        Description = description;
        IconResourceName16 = iconResourceName16;
        IconResourceName32 = iconResourceName32;

        if (databases != null)
        {
            foreach (var database in databases)
            {
                Databases.Add(database);
            }
        }
    }

    /// <summary>
    /// Identifier of the group.
    /// </summary>
    [XmlAttribute("id")]
    [JsonPropertyName("id")]
    public Guid Id { get; set; }

    /// <summary>
    /// Whether the identifier was given in the settings rather than made up when reading them.
    /// </summary>
    [XmlIgnore]
    [JsonIgnore]
    public bool IdExplicit { get; set; }

    /// <summary>
    /// Name of the group; the first part of the full names of its databases.
    /// </summary>
    [XmlAttribute("name")]
    [JsonPropertyName("name")]
    public string? Name { get; set; }

    /// <summary>
    /// Label shown instead of the name; null to show the name.
    /// </summary>
    [XmlAttribute("label")]
    [JsonPropertyName("label")]
    public string? Label { get; set; }

    /// <summary>
    /// Order of the group in lists.
    /// </summary>
    [XmlAttribute("order")]
    [JsonPropertyName("order")]
    public int SortingOrder { get; set; }

    /// <summary>
    /// Short description of the group.
    /// </summary>
    [XmlAttribute("shortDescription")]
    [JsonPropertyName("shortDescription")]
    public string? ShortDescription { get; set; }

    /// <summary>
    /// Description of the group.
    /// </summary>
    [XmlAttribute("description")]
    [JsonPropertyName("description")]
    public string? Description { get; set; }

    /// <summary>
    /// Comment on the group.
    /// </summary>
    [XmlAttribute("comment")]
    [JsonPropertyName("comment")]
    public string? Comment { get; set; }

    /// <summary>
    /// Resource name of the 16x16 icon of the group.
    /// </summary>
    [XmlAttribute("icon16")]
    [JsonPropertyName("icon16")]
    public string? IconResourceName16 { get; set; }

    /// <summary>
    /// Resource name of the 32x32 icon of the group.
    /// </summary>
    [XmlAttribute("icon32")]
    [JsonPropertyName("icon32")]
    public string? IconResourceName32 { get; set; }

    /// <summary>
    /// The databases of the group; a database added gets the group as its parent.
    /// </summary>
    [XmlElement("database")]
    [JsonPropertyName("databases")]
    public ObservableCollection<SerializableDatabase> Databases
    {
        get => databases;
        set
        {
            if (databases != null)
            {
                databases.CollectionChanged -= OnDatabasesChanged;
            }

            databases = value ?? new ObservableCollection<SerializableDatabase>();
            databases.CollectionChanged += OnDatabasesChanged;

            foreach (var database in databases)
            {
                database.Parent = this;
            }
        }
    }

    private void OnDatabasesChanged(object? sender, NotifyCollectionChangedEventArgs e)
    {
        if (e.NewItems != null)
        {
            foreach (SerializableDatabase database in e.NewItems)
            {
                database.Parent = this;
            }
        }

        if (e.OldItems != null)
        {
            foreach (SerializableDatabase database in e.OldItems)
            {
                if (database.Parent == this)
                {
                    database.Parent = null;
                }
            }
        }
    }

    /// <summary>
    /// Label of the group in a tree: its label, else its name.
    /// </summary>
    [XmlIgnore]
    [JsonIgnore]
    public string? TreeLabel => string.IsNullOrEmpty(Label) ? Name : Label;

    /// <summary>
    /// Tool tip of the group: its description, else its short description.
    /// </summary>
    [XmlIgnore]
    [JsonIgnore]
    public string? ToolTip => string.IsNullOrEmpty(Description) ? ShortDescription : Description;

    /// <inheritdoc/>
    public override string ToString()
    {
        return Name ?? Id.ToString();
    }
}
