using System;
using System.Collections.Generic;

namespace ArgumentAccess;

/// <summary>
/// One field of a Webflow CMS collection as its table reads and writes it: the items of <see cref="RequestOptions"/>.
/// Written from its callers: the registration of a collection's table (WebflowProvider.RegisterCollectionTable), the
/// description of its columns (DescribeCollectionField), the reading of an item (ItemToJsonWithFields) and the field data
/// of a write (BuildFieldData).
/// </summary>
internal sealed class CollectionField
{
  internal CollectionField(string id, string slug, string displayName, string fieldType, string columnName, bool isRequired, bool isEditable)
  {
    Id = id;
    Slug = slug;
    DisplayName = displayName;
    FieldType = fieldType;
    ColumnName = columnName;
    IsRequired = isRequired;
    IsEditable = isEditable;
  }

  internal string Id { get; }

  /// <summary>
  /// The key of the field in the field data of an item.
  /// </summary>
  internal string Slug { get; }

  internal string DisplayName { get; }

  /// <summary>
  /// The Webflow type of the field, such as PlainText, Number, Switch, DateTime, Image, Option or MultiReference.
  /// </summary>
  internal string FieldType { get; }

  /// <summary>
  /// The column of the field in the table.
  /// </summary>
  internal string ColumnName { get; }

  internal bool IsRequired { get; }

  internal bool IsEditable { get; }

  /// <summary>
  /// The collection a reference field points to.
  /// </summary>
  internal string CollectionId { get; set; }

  /// <summary>
  /// A number field in the integer format: whole numbers only.
  /// </summary>
  internal bool IsInteger { get; set; }

  /// <summary>
  /// The number of decimals of a number field in the decimal format; null when not limited.
  /// </summary>
  internal int? Decimals { get; set; }

  internal bool AllowNegative { get; set; } = true;

  /// <summary>
  /// The names of the choices of an option field by their id.
  /// </summary>
  internal Dictionary<string, string> OptionLabels { get; } = new Dictionary<string, string>(StringComparer.Ordinal);

  /// <summary>
  /// The database type of the column named after the field: the Webflow type of the field.
  /// </summary>
  internal string DatabaseType => FieldType;
}
