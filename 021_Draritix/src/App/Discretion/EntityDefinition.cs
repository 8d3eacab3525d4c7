namespace App.Discretion
{
  using System;
  using System.Collections.Generic;
  using System.Text;

  /// <summary>
  /// Entiteitsdefinitie van een tabel of API-methode.
  /// </summary>
  internal sealed class EntityDefinition
  {
    /// <summary>
    /// The constructor sets these six values. The rest come from initializers or are added
    /// afterwards.
    /// </summary>
    internal EntityDefinition(string office, string tableName, string title, string kind, string remarks, string? version)
    {
      Office = office;
      TableName = tableName;
      Title = title;
      Kind = kind;
      Remarks = remarks;
      Version = version;
    }

    /// <summary>
    /// Office.
    /// </summary>
    internal string Office { get; }

    /// <summary>
    /// Table name.
    /// </summary>
    internal string TableName { get; }

    /// <summary>
    /// Title.
    /// </summary>
    internal string Title { get; }

    /// <summary>
    /// Kind.
    /// </summary>
    internal string Kind { get; }

    /// <summary>
    /// Remarks.
    /// </summary>
    internal string Remarks { get; }

    /// <summary>
    /// Version.
    /// </summary>
    internal string? Version { get; }

    /// <summary>
    /// Alias.
    /// </summary>
    internal string? Alias { get; init; }

    /// <summary>
    /// Parent.
    /// </summary>
    internal EntityDefinition? Parent { get; init; }

    /// <summary>
    /// Source.
    /// </summary>
    internal string? Source { get; init; }

    /// <summary>
    /// Is read-only?
    /// </summary>
    internal bool IsReadOnly { get; init; }

    /// <summary>
    /// Endpoint.
    /// </summary>
    internal string? Endpoint { get; init; }

    /// <summary>
    /// Keys.
    /// </summary>
    internal string[] Keys { get; init; } = Array.Empty<string>();

    /// <summary>
    /// Is hidden?
    /// </summary>
    internal bool IsHidden { get; init; }

    /// <summary>
    /// Attributes.
    /// </summary>
    internal Dictionary<string, string> Attributes { get; } = new(StringComparer.OrdinalIgnoreCase);

    /// <summary>
    /// Columns.
    /// </summary>
    internal List<WriteModelColumn> Columns { get; } = new();

    /// <summary>
    /// Qualified name.
    /// </summary>
    internal string QualifiedName => $"Twinfield.{Office}.{TableName}";

    /// <summary>
    /// Adds a column.
    /// </summary>
    internal EntityDefinition AddColumn(string name, string dataType, string path, string? documentation)
    {
      // Returns this so several columns can be added in one chained expression.
      this.Columns.Add(new WriteModelColumn(name, dataType, path, documentation));
      return this;
    }
  }

  /// <summary>
  /// Kolom in Twinfield.
  /// </summary>
  /// <param name="Name">Name of the column.</param>
  /// <param name="DataType">Data type.</param>
  /// <param name="Path">Documented path.</param>
  /// <param name="Documentation">Documentation provided by the provider.</param>
  internal sealed record WriteModelColumn(string Name, string DataType, string Path, string? Documentation)
  {
    /// <summary>
    /// Replaces the record's generated type name with "TwinfieldWriteModelColumn". Members are
    /// still printed by the compiler-generated PrintMembers.
    /// </summary>
    public override string ToString()
    {
      var builder = new StringBuilder();
      builder.Append("TwinfieldWriteModelColumn");
      builder.Append(" { ");
      // PrintMembers returns true when it wrote any member, so a space goes before the brace, as
      // in "TwinfieldWriteModelColumn { Name = A, ... }".
      if (PrintMembers(builder))
      {
        builder.Append(' ');
      }

      builder.Append('}');
      return builder.ToString();
    }
  }
}
