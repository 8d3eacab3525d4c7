/*
 * Holds an ordered, observable list of JSON column definitions and keeps two derived views in step
 * with it. One view is a dictionary keyed by column name using the SQL column name comparer; the
 * other is the list of columns that carry a GetValue delegate. Both views are updated only by the
 * change handler on the list, so every addition, removal, replacement or reset of Fields flows
 * into them. Single-name lookups throw with suggested alternatives when nothing matches, while
 * multi-name lookups skip unknown names and return renumbered clones.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Draritix.Basics;
using static Draritix.Basics.TranslationsManual;

namespace Draritix.Data;

/// <summary>
/// A collection of 'JsonDatabaseColumnDefinition' table columns.
/// </summary>
public class JsonDatabaseColumnDefinitionCollection : IEnumerable<JsonDatabaseColumnDefinition>
{
  /// <summary>
  /// Kept so that the change handler, which has no other access to them, can pass them to AddSafe
  /// when it registers new fields.
  /// </summary>
  private readonly Basics.GlobalState      owner;
  private readonly Basics.ExecutionOptions executionOptionsClass;

  public JsonDatabaseColumnDefinitionCollection (
    Basics.GlobalState      owner,
    Basics.ExecutionOptions executionOptions) : this (
    owner,
    executionOptions,
    Enumerable.Empty<JsonDatabaseColumnDefinition> ())
  {
  }

  /// <summary>
  /// A column that already is a JSON column is kept as the same instance. Any other column is
  /// wrapped in a new JSON column through the conversion constructor, which leaves its GetValue
  /// empty. A null source collection produces an empty collection.
  /// </summary>
  public JsonDatabaseColumnDefinitionCollection (
    Basics.GlobalState            owner,
    Basics.ExecutionOptions       executionOptions,
    DatabaseColumnDefinitionCollection? databaseColumnDefinitionCollection)
  {
    this.owner          = owner;
    this.executionOptionsClass = executionOptions;

    var collectedFields = new List<JsonDatabaseColumnDefinition>();

    if (databaseColumnDefinitionCollection != null)
      foreach (var field in databaseColumnDefinitionCollection)
        collectedFields.Add (field as JsonDatabaseColumnDefinition ??
                             new JsonDatabaseColumnDefinition (
                               owner: owner,
                               executionOptions: executionOptions,
                               field: field));

    Init(collectedFields);
  }

  
  public JsonDatabaseColumnDefinitionCollection (
    Basics.GlobalState                owner,
    Basics.ExecutionOptions           executionOptions,
    IEnumerable<JsonDatabaseColumnDefinition> fields)
  {
    this.owner = owner;
    this.executionOptionsClass = executionOptions;

    Init (fields);
  }

  /// <summary>
  /// Creates the list and attaches the change handler before adding any field. Each field therefore
  /// passes through the handler, which puts it into FieldsByName and, when it has a GetValue
  /// delegate, into PostProcessFields. If the handler were attached after the loop, both views
  /// would stay empty.
  /// </summary>
  [MemberNotNull("Fields")]
  [MemberNotNull("FieldsByName")]
  [MemberNotNull("PostProcessFields")]
  private void
    Init (IEnumerable<JsonDatabaseColumnDefinition> fields)
  {
    Fields          = new ObservableCollection<JsonDatabaseColumnDefinition> ();
    Fields.CollectionChanged += OnCollectionChanged;

    FieldsByName    = new Dictionary<string, JsonDatabaseColumnDefinition> (SqlUtility.ColumnNameComparer);
    PostProcessFields = [];

    // A null fields sequence leaves all three collections empty but usable.
    if (fields != null)
      foreach (var field in fields)
        Fields.Add (field);

    FieldsByName.EnsureCapacity(Fields.Count);
  }

  public ObservableCollection<JsonDatabaseColumnDefinition>
           Fields
  {
    get; private set;
  }

  /// <summary>
  /// The fields which imply post-processing to assure consistent results.
  /// </summary>
  public List<JsonDatabaseColumnDefinition>
           PostProcessFields
  {
    get; private set;
  }

  public Dictionary<string, JsonDatabaseColumnDefinition>
           FieldsByName
  {
    get; private set;
  }

  public int Count
  {
    get { return Fields.Count; }
  }

  /// <summary>
  /// The two switches run one after the other, so a Replace first unregisters the old items and
  /// then registers the new ones. A Move changes neither names nor membership and matches no case.
  /// </summary>
  private void OnCollectionChanged (object sender, NotifyCollectionChangedEventArgs e)
  {
    switch (e.Action)
    {
      case NotifyCollectionChangedAction.Remove:
      case NotifyCollectionChangedAction.Replace:
        if (e.OldItems != null)
        {
          foreach (JsonDatabaseColumnDefinition oldObject in e.OldItems)
          {
            // The old entry is removed by the item's Name, under the same comparer used when it
            // was added.
            FieldsByName.Remove (oldObject.Name);

            // Only columns that have a delegate were ever added to PostProcessFields, so only
            // those are looked for there.
            if (oldObject.GetValue != null)
            {
              PostProcessFields.Remove (oldObject);
            }
          }
        }

        break;
      // A Reset event carries no old items, so both views are emptied completely instead of item
      // by item.
      case NotifyCollectionChangedAction.Reset:
        FieldsByName.Clear();
        PostProcessFields.Clear();
        break;
    }

    switch (e.Action)
    {
      case NotifyCollectionChangedAction.Add:
      case NotifyCollectionChangedAction.Replace:
        if (e.NewItems != null)
          foreach (JsonDatabaseColumnDefinition newObject in e.NewItems)
          {
            FieldsByName.AddSafe(owner, executionOptionsClass, newObject.Name, newObject, null, "Fields by name");

            // Membership in PostProcessFields follows GetValue, not PostProcessGetValue. A virtual
            // column is listed even when its PostProcessGetValue flag is false.
            if (newObject.GetValue != null)
            {
              PostProcessFields.Add(newObject);
            }
          }

        break;
    }
  }

  /// <summary>
  /// Resolves one column name to its definition and returns the stored instance, not a copy, so
  /// changes to the result affect this collection.
  /// </summary>
  public JsonDatabaseColumnDefinition
    GetDatabaseColumnDefinitionByColumnNameSafe (Basics.GlobalState      owner,
                                                 Basics.ExecutionOptions executionOptions,
                                                 string                  columnName,
                                                 bool                    aliasMustMatch=true)
  {
    // A null or empty name throws at once, using the same code, itgenjdn003, as a name that is not
    // found.
    if (string.IsNullOrEmpty (columnName))
      throw new DraritixSystemException (
        owner,
        executionOptions,
        "itgenjdn003",
        $"Missing column name to retrieve definition for.");

    JsonDatabaseColumnDefinition? field;

    // The first attempt is a dictionary lookup of the full name under the SQL column name
    // comparer.
    if (FieldsByName.TryGetValue (columnName, out field))
      return field;

    // When aliasMustMatch is false, each stored name is cut down to the part after its last dot,
    // but only when it has a dot after the first character. The stored name t.amount therefore
    // matches a request for amount, and the first match in dictionary order wins. A name such as
    // .amount, whose only dot is at index 0, is compared whole.
    if (!aliasMustMatch)
    {
      field = (from match in FieldsByName
               select new
               {
                 Field = match.Value,
                 Name  = match.Value.Name.IndexOf ('.') > 0
                           ? match.Value
                                  .Name.Substring (
                                    match.Value.Name.LastIndexOf ('.') + 1)
                           : match.Value.Name
               } into a
               where SqlUtility.ColumnNameComparer.Equals (a.Name, columnName)
               select a.Field).FirstOrDefault();
    }

    // When nothing matched, a validation exception is raised. Its translated message receives the
    // requested name and the count of known names, and a hint listing similar names is added only
    // when there are any.
    if (field == null)
    {
      var allAlternatives =
        FieldsByName
          .Keys
          .ToArray ();

      int length = allAlternatives.Length;

      var similarAlternatives =
        Basics.ExtensionMethods.GetSimilarAlternatives(
          columnName,
          owner,
          executionOptions,
          allAlternatives);

      throw new ValidationException(
        owner,
        executionOptions,
        "itgenjdn003",
        GetTranslationOfKey(
          owner,
          executionOptions,
          "fenladex_sql_jdn003_user_message_par2").FormatSafe(
          columnName,
          length),
        similarAlternatives is {Length: > 0}
        ? GetTranslationOfKey(
          owner,
          executionOptions,
          "fenladex_sql_jdn003_hint_par1").FormatSafe(
          similarAlternatives)
        : null);
    }

    return field;
  }

  /// <summary>
  /// Returns a new generic collection of clones for the named columns. When columnNames is null,
  /// the collection is built from Fields directly, without cloning here.
  /// </summary>
  public DatabaseColumnDefinitionCollection
    GetDatabaseColumnDefinitionByColumnNames (Basics.GlobalState      owner,
                                              Basics.ExecutionOptions executionOptions,
                                              string[]                columnNames,
                                              bool                    caseSensitive)

  {
    if (columnNames == null)
      return
        new DatabaseColumnDefinitionCollection(
          owner,
          executionOptions,
          Fields);

    // Unknown names are dropped without error. With caseSensitive set, a match found by the
    // comparer is kept only if the stored Name equals the requested name exactly; for example, if
    // the comparer matched ID to a stored Id, that match is dropped. Positions are counted over
    // the kept columns only, so the names a, x and b, with x unknown, give a at 0 and b at 1.
    return
      new DatabaseColumnDefinitionCollection(
        owner,
        executionOptions,
        columnNames
          .Select (
            columnName =>
              FieldsByName.TryGetValue (columnName, out var value)
                ? (Success: true, Key: columnName, Value: value)
                : (Success: false, Key: columnName, Value: (JsonDatabaseColumnDefinition)null))
          .Where (
            column =>
              column.Success &&
              column.Value != null &&
              (!caseSensitive ||
               column.Value.Name == column.Key))
          .Select (
            (column, position) =>
              (DatabaseColumn)
              (column.Value ??
               throw new DraritixSystemException (
                 owner,
                 executionOptions,
                 "itgenjdn004",
                 "Missing column definition."))
                .Clone (
                  owner,
                  executionOptions,
                  position)));
  }

  /// <summary>
  /// Yields the fields in list order, which is the order they were added in, not dictionary order.
  /// </summary>
  public IEnumerator<JsonDatabaseColumnDefinition> GetEnumerator ()
  {
    foreach (JsonDatabaseColumnDefinition field in Fields)
      yield
        return field;
  }

  IEnumerator IEnumerable.GetEnumerator ()
  {
    return
      GetEnumerator();
  }

  /// <summary>
  /// Indexes the list by position; an index outside the range throws as the underlying
  /// ObservableCollection does.
  /// </summary>
  public JsonDatabaseColumnDefinition this[int index]
  {
    get
    {
      return Fields[index];
    }
  }

  /// <summary>
  /// Joins the dictionary keys with commas for display, so the order follows the dictionary rather
  /// than Fields.
  /// </summary>
  public override string ToString ()
  {
    return
      StringifyFormat.JoinNull (
        ", ",
        FieldsByName
          .Select (
            a =>
              a.Key));
  }
}
