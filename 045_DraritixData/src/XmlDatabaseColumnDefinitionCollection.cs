/*
 * Keeps a list of XML column definitions together with three derived lookups: by name and by
 * source path, both case-insensitive, and a list of the columns that carry a value delegate. The
 * first constructor turns plain database columns into XML columns and fills the list through
 * setupEntityFields, whose change handler registers each added item. The second constructor
 * registers the given array directly and only then subscribes. After construction, each add,
 * remove, replace or reset on Fields runs through fields_CollectionChanged, which keeps the
 * lookups in step with the list.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Xml.Schema;
using System.Xml.Serialization;

using Draritix.Basics;


namespace Draritix.Data;

/// <summary>
/// Collection of XML database columns.
/// </summary>
public class XmlDatabaseColumnDefinitionCollection
{
  private readonly GlobalState?     _owner;
  private readonly ExecutionOptions   _executionOptions;

  private ObservableCollection<XmlDatabaseColumnDefinition> _entityFields;
  private List<XmlDatabaseColumnDefinition>                 _postProcessFields;
  private Dictionary<string, XmlDatabaseColumnDefinition>   _entityFieldsByName;
  private Dictionary<string, XmlDatabaseColumnDefinition>   _entityFieldsBySourcePath;

  /// <summary>
  /// Constructor.
  /// </summary>
  public XmlDatabaseColumnDefinitionCollection(
    GlobalState?        owner,
    ExecutionOptions    executionOptions,
    DatabaseColumnDefinitionCollection? databaseColumnDefinitionCollection = null)
  {
    _owner = owner;
    _executionOptions = executionOptions;

    // The list is created only when a source collection is given; with null, setupEntityFields
    // receives null and the collection starts empty.
    var xmlDatabaseColumnDefinitions = databaseColumnDefinitionCollection is not null
      ? new List<XmlDatabaseColumnDefinition>(databaseColumnDefinitionCollection.Count)
      : null;

    if (databaseColumnDefinitionCollection is not null)
    {
      foreach (var column in databaseColumnDefinitionCollection)
      {
        if (column is XmlDatabaseColumnDefinition xmlColumn)
        {
          xmlDatabaseColumnDefinitions!.Add(xmlColumn);
        }
        else
        {
          // A column that is not already an XML column is wrapped with no source path and the
          // String XML type. It is therefore indexed by name only, and with no delegate it never
          // enters PostProcessFields.
          xmlDatabaseColumnDefinitions!.Add(new XmlDatabaseColumnDefinition(
            owner,
            executionOptions,
            column.Position,
            column.Name,
            column.DotnetDataType,
            column.DatabaseDataType,
            null,
            XmlTypeCode.String,
            column.MaximumLengthCharacters,
            column.Scale,
            column.Precision,
            column.LabelSingular,
            column.Documentation,
            column.Nullable,
            false));
        }
      }
    }

    setupEntityFields(xmlDatabaseColumnDefinitions);
  }

  /// <summary>
  /// Constructor.
  /// </summary>
  public XmlDatabaseColumnDefinitionCollection(
    GlobalState?     owner,
    ExecutionOptions executionOptions,
    XmlDatabaseColumnDefinition[] columns,
    int              spareCapacity)
  {
    _owner = owner;
    _executionOptions = executionOptions;

    // The items are copied into the observable collection before the handler is attached, so the
    // loop below registers each of them exactly once.
    Fields = new ObservableCollection<XmlDatabaseColumnDefinition>(columns);

    // The name lookup gets extra room for columns added later through AddField; the source-path
    // lookup is sized for the initial columns only.
    FieldsByName = new Dictionary<string, XmlDatabaseColumnDefinition>(columns.Length + spareCapacity, StringComparer.OrdinalIgnoreCase);
    FieldsBySourcePath  = new Dictionary<string, XmlDatabaseColumnDefinition>(columns.Length, StringComparer.OrdinalIgnoreCase);

    PostProcessFields = new List<XmlDatabaseColumnDefinition>();

    foreach (var definition in columns)
    {
      register(definition);
    }

    Fields.CollectionChanged += fields_CollectionChanged;
  }

  /// <summary>
  /// Adds one definition to the lookups. A column with an empty source path can be found by name
  /// only. A column enters PostProcessFields whenever GetValue is set, whatever its
  /// PostProcessGetValue flag says.
  /// </summary>
  private void register(XmlDatabaseColumnDefinition d)
  {
    FieldsByName!.AddSafe(_owner, _executionOptions, d.Name, d);

    if (!string.IsNullOrEmpty(d.SourcePath))
    {
      FieldsBySourcePath!.AddSafe(_owner, _executionOptions, d.SourcePath, d);
    }

    if (d.GetValue != null)
    {
      PostProcessFields!.Add(d);
    }
  }

  /// <summary>
  /// Constructor, with columns.
  /// </summary>
  [MemberNotNull(nameof(Fields), nameof(FieldsByName), nameof(FieldsBySourcePath), nameof(PostProcessFields))]
  private void setupEntityFields(IEnumerable<XmlDatabaseColumnDefinition>? entityFields)
  {
    Fields = new();
    // The handler is attached before any item is added, so each Fields.Add below registers its
    // field; this is why the dictionaries and list must exist before the loop runs.
    Fields.CollectionChanged += fields_CollectionChanged;

    FieldsByName       = new(StringComparer.OrdinalIgnoreCase);
    FieldsBySourcePath = new(StringComparer.OrdinalIgnoreCase);

    PostProcessFields = new() ;

    if (entityFields is not null)
    {
      foreach (var entityField in entityFields)
      {
        Fields.Add(entityField);
      }
    }

    // When the loop has run, both dictionaries already hold their entries, so these calls only
    // make sure the capacity covers the current count.
    FieldsByName.EnsureCapacity(Fields.Count);
    FieldsBySourcePath.EnsureCapacity(Fields.Count);
  }

  /// <summary>
  /// Fields to return in a source query.
  /// </summary>
  public ObservableCollection<XmlDatabaseColumnDefinition>? Fields
  {
    get => _entityFields;

    private set => _entityFields = value;
  }

  /// <summary>
  /// Fields requiring run-time post-processing in an 'updatable where in' statement, with resp. constant values to filter on.
  /// </summary>
  public List<XmlDatabaseColumnDefinition>? PostProcessFields
  {
    get => _postProcessFields;

    private set => _postProcessFields = value;
  }

  /// <summary>
  /// Fields by dotnet name.
  /// </summary>
  public Dictionary<string, XmlDatabaseColumnDefinition>? FieldsByName
  {
    get =>_entityFieldsByName;

    private set => _entityFieldsByName = value;
  }

  /// <summary>
  /// Fields by SourcePath.
  /// </summary>
  public Dictionary<string, XmlDatabaseColumnDefinition>? FieldsBySourcePath
  {
    get => _entityFieldsBySourcePath;

    private set => _entityFieldsBySourcePath = value;
  }

  /// <summary>
  /// Number of columns.
  /// </summary>
  public int Count => Fields!.Count;

  private void fields_CollectionChanged(object? sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
  {
    // Two passes run in sequence. The first drops old items on Remove or Replace and empties the
    // lookups on Reset; the second registers new items on Add or Replace. For a Replace, the
    // removal comes first, so a replacement with the same name, for example swapping one "Date"
    // column for another, can take over the freed key.
    switch (e.Action)
    {
      case System.Collections.Specialized.NotifyCollectionChangedAction.Remove:
      case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
        if (e.OldItems is not null)
        {
          foreach (XmlDatabaseColumnDefinition oldField in e.OldItems)
          {
            FieldsByName!.Remove(oldField.Name);
            if (!string.IsNullOrEmpty(oldField.SourcePath))
            {
              FieldsBySourcePath!.Remove(oldField.SourcePath);
            }

            if (oldField.GetValue != null)
            {
              PostProcessFields!.Remove(oldField);
            }
          }
        }

        break;

      // A Reset, such as clearing the collection, carries no old items, so every lookup is emptied
      // at once.
      case System.Collections.Specialized.NotifyCollectionChangedAction.Reset:
        FieldsByName!.Clear();
        FieldsBySourcePath!.Clear();
        PostProcessFields!.Clear();
        break;
    }

    switch (e.Action)
    {
      case System.Collections.Specialized.NotifyCollectionChangedAction.Add:
      case System.Collections.Specialized.NotifyCollectionChangedAction.Replace:
        if (e.NewItems is not null)
        {
          foreach (XmlDatabaseColumnDefinition newField in e.NewItems)
          {
            register(newField);
          }
        }

        break;
    }
  }

  /// <summary>
  /// Adds a new column to the end of this collection, to be able to construct a data column source on the fly.
  /// </summary>
  public XmlDatabaseColumnDefinition AddField(
    GlobalState owner,
    ExecutionOptions executionOptions,
    int id,
    string nameXmlCasing,
    string dotnetDataType,
    string databaseDataType,
    string xmlPath,
    System.Xml.Schema.XmlTypeCode xmlType,
    int? maxLength,
    short? scale,
    short? precision,
    string? labelSingular = null,
    string? documentation = null,
    bool? nullable = null,
    bool postProcessGetValue = false,
    XmlGetValueDelegate? getValue = null,
    DataFormat? dataFormat = null,
    string? customDataFormat = null,
    string? origin = null)
  {
    XmlDatabaseColumnDefinition definition =
      new(
        owner,
        executionOptions,
        id,
        nameXmlCasing,
        dotnetDataType,
        databaseDataType,
        xmlPath,
        xmlType,
        maxLength,
        scale,
        precision,
        labelSingular,
        documentation,
        nullable,
        postProcessGetValue,
        getValue!,
        dataFormat,
        customDataFormat,
        origin);

    // Adding to Fields raises the change handler, which registers the new definition by name, by
    // source path and, when it has a delegate, as a post-process field; the id becomes its
    // Position.
    Fields!.Add(definition);

    return definition;
  }
}
