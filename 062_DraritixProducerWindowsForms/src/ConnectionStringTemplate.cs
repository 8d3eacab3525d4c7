using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using System.Text;

using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// A connection string as it was read, with the field that each of its pairs belongs to: composing it again from the
  /// fields keeps the pairs of no field as written and in their place, writes each field's value in its pair's place
  /// (a field without a value drops its pair) and adds the set fields that the string did not hold. The connection form
  /// and the connection string builder (which names it OriginalFields) compose their strings through it.
  /// </summary>
  public sealed class ConnectionStringTemplate
  {
    private readonly List<(ConnectionStringPair Pair, ConnectionFieldViewModel Field)> parts;

    public ConnectionStringTemplate(string connectionString, Func<ConnectionStringPair, ConnectionFieldViewModel> fieldOf)
    {
      parts = ConnectionString.SplitIntoPairs(connectionString)
                              .Select(pair => (pair, fieldOf(pair)))
                              .ToList();

      NormalizedConnectionString = Join(parts.Select(part => (part.Pair.Name, part.Pair.Value)));
    }

    /// <summary>
    /// The connection string as it was read, its pairs written again in their order.
    /// </summary>
    public string NormalizedConnectionString { get; }

    /// <summary>
    /// The connection string as it was read (the builder's name).
    /// </summary>
    public string Native => NormalizedConnectionString;

    /// <summary>
    /// The keywords of the fields whose value differs from the value read.
    /// </summary>
    public HashSet<string> GetChangedKeywords(IEnumerable<ConnectionFieldViewModel> fields)
    {
      return new HashSet<string>(fields.Where(field => field.IsChanged).Select(field => field.Key), StringComparer.OrdinalIgnoreCase);
    }

    /// <summary>
    /// The connection string of the fields' values over the string read.
    /// </summary>
    public string Compose(IEnumerable<ConnectionFieldViewModel> fields)
    {
      List<ConnectionFieldViewModel> all = fields.ToList();
      var written = new List<(string Name, string Value)>();

      foreach (var part in parts)
      {
        if (part.Field == null)
        {
          written.Add((part.Pair.Name, part.Pair.Value));
        }
        else if (all.Contains(part.Field) && part.Field.IsSet && !written.Any(pair => string.Equals(pair.Name.Trim(), part.Field.Key, StringComparison.OrdinalIgnoreCase)))
        {
          written.Add((part.Field.Key, part.Field.ValueAsText));
        }
      }

      foreach (ConnectionFieldViewModel field in all.Where(field => field.IsSet && !parts.Any(part => part.Field == field)))
      {
        written.Add((field.Key, field.ValueAsText));
      }

      return Join(written);
    }

    /// <summary>
    /// The connection string of the fields' values over the string read (the builder's name).
    /// </summary>
    public string Build(IEnumerable<ConnectionFieldViewModel> fields) => Compose(fields);

    /// <summary>
    /// The keyword under which the driver's own connection string builder takes the name (a synonym gives its keyword),
    /// or null when the driver has no builder or does not take it; error tells why it was not taken.
    /// </summary>
    public static string GetRecognizedKeyword(Func<DbConnectionStringBuilder> createBuilder, string name, string value, out Exception error)
    {
      error = null;

      DbConnectionStringBuilder builder = createBuilder?.Invoke();

      if (builder == null || string.IsNullOrWhiteSpace(name))
      {
        return null;
      }

      try
      {
        builder[name.Trim()] = value;
      }
      catch (Exception exception) when (exception is ArgumentException || exception is FormatException || exception is InvalidCastException || exception is OverflowException)
      {
        error = exception;
        return null;
      }

      // The builder writes what it took under its own keyword.
      return ConnectionString.SplitIntoPairs(builder.ConnectionString).Select(pair => pair.Name.Trim()).FirstOrDefault();
    }

    /// <summary>
    /// The keyword under which the driver takes the name (the builder's name).
    /// </summary>
    public static string NativeKeyword(Func<DbConnectionStringBuilder> createBuilder, string name, string value, out Exception error) =>
      GetRecognizedKeyword(createBuilder, name, value, out error);

    private static string Join(IEnumerable<(string Name, string Value)> pairs)
    {
      var builder = new StringBuilder();

      foreach ((string name, string value) in pairs)
      {
        if (builder.Length > 0)
        {
          builder.Append(';');
        }

        builder.Append(name);

        if (value != null)
        {
          builder.Append('=');
          builder.Append(value.IndexOfAny(new[] { ';', '=' }) >= 0 ? "{" + value + "}" : value);
        }
      }

      return builder.ToString();
    }
  }
}
