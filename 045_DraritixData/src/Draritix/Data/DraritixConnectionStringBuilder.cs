using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;

namespace Draritix.Data;

/// <summary>
/// Whether the statements of a connection report their timing.
/// </summary>
public enum ConnectionStringBuilderTiming
{
    No,
    Yes
}

/// <summary>
/// Whether a connection writes debug information, and also its progress.
/// </summary>
public enum ConnectionStringBuilderDebug
{
    No,
    Yes,
    WithProgress
}

/// <summary>
/// A connection string that does not parse, such as one with an unbalanced quote.
/// </summary>
public class DraritixConnectionStringParseException : ArgumentException
{
    public DraritixConnectionStringParseException(string message, Exception innerException)
        : base(message, innerException)
    {
    }
}

/// <summary>
/// Builds and parses the connection strings of Draritix, such as
/// <c>data source=api.example.com; user id=someone; password=***; Timing=Y; Debug=Y; Language=EN_US</c>. Keywords do not
/// depend on case; the usual other names of the keywords, such as uid, pwd and server, are accepted.
/// </summary>
public class DraritixConnectionStringBuilder : DbConnectionStringBuilder
{
    /// <summary>
    /// Other names of keywords, by the keyword they stand for, in upper case.
    /// </summary>
    private static readonly Dictionary<string, string> Synonyms = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
    {
        ["Data Source"] = "DATA SOURCE",
        ["DataSource"] = "DATA SOURCE",
        ["Server"] = "DATA SOURCE",
        ["Host"] = "DATA SOURCE",
        ["User ID"] = "USER ID",
        ["UserId"] = "USER ID",
        ["User"] = "USER ID",
        ["UID"] = "USER ID",
        ["Password"] = "PASSWORD",
        ["PWD"] = "PASSWORD",
    };

    public DraritixConnectionStringBuilder()
    {
    }

    public DraritixConnectionStringBuilder(string connectionString)
    {
        ConnectionString = connectionString;
    }

    /// <summary>
    /// The keyword that a keyword or one of its other names stands for, in upper case; null for another text.
    /// </summary>
    public string GetKeyWord(string keyword)
    {
        return keyword != null && Synonyms.TryGetValue(keyword.Trim(), out var result) ? result : null;
    }

    /// <summary>
    /// The keywords present.
    /// </summary>
    public ICollection<string> GetKeys()
    {
        return Keys.Cast<string>().ToList();
    }

    /// <summary>
    /// The server or service to connect to.
    /// </summary>
    public string DataSource
    {
        get => Get("Data Source");
        set => Set("Data Source", value);
    }

    /// <summary>
    /// The user to log on as.
    /// </summary>
    public string User
    {
        get => Get("User ID");
        set => Set("User ID", value);
    }

    public string Password
    {
        get => Get("Password");
        set => Set("Password", value);
    }

    /// <summary>
    /// The role of the user.
    /// </summary>
    public string Role
    {
        get => Get("Role");
        set => Set("Role", value);
    }

    /// <summary>
    /// Where the service is hosted.
    /// </summary>
    public string Hosting
    {
        get => Get("Hosting");
        set => Set("Hosting", value);
    }

    /// <summary>
    /// Yes when the value is Y, Yes or True, without regard to case.
    /// </summary>
    public ConnectionStringBuilderTiming Timing
    {
        get => IsYes(Get("Timing")) ? ConnectionStringBuilderTiming.Yes : ConnectionStringBuilderTiming.No;
        set => Set("Timing", value == ConnectionStringBuilderTiming.Yes ? "Y" : "N");
    }

    /// <summary>
    /// Yes when the value is Y, Yes or True; WithProgress when it is P or Progress; without regard to case.
    /// </summary>
    public ConnectionStringBuilderDebug Debug
    {
        get
        {
            string value = Get("Debug")?.Trim();

            if (string.Equals(value, "P", StringComparison.OrdinalIgnoreCase) || string.Equals(value, "Progress", StringComparison.OrdinalIgnoreCase))
            {
                return ConnectionStringBuilderDebug.WithProgress;
            }

            return IsYes(value) ? ConnectionStringBuilderDebug.Yes : ConnectionStringBuilderDebug.No;
        }
        set => Set("Debug", value switch { ConnectionStringBuilderDebug.Yes => "Y", ConnectionStringBuilderDebug.WithProgress => "P", _ => "N" });
    }

    /// <summary>
    /// The language of the messages, such as EN_US.
    /// </summary>
    public string Language
    {
        get => Get("Language");
        set => Set("Language", value);
    }

    /// <summary>
    /// The decimal separator of numbers in text.
    /// </summary>
    public string DecimalSeparator
    {
        get => Get("DecimalSeparator");
        set => Set("DecimalSeparator", value);
    }

    /// <summary>
    /// The naming convention of the names of tables and columns.
    /// </summary>
    public string NamingConvention
    {
        get => Get("NamingConvention");
        set => Set("NamingConvention", value);
    }

    private static bool IsYes(string value)
    {
        value = value?.Trim();

        return string.Equals(value, "Y", StringComparison.OrdinalIgnoreCase)
               || string.Equals(value, "Yes", StringComparison.OrdinalIgnoreCase)
               || string.Equals(value, "True", StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// The value of the keyword or of one of its other names; null when absent.
    /// </summary>
    private string Get(string keyword)
    {
        if (TryGetValue(keyword, out object value))
        {
            return value?.ToString();
        }

        foreach (var synonym in Synonyms.Where(s => s.Value == GetKeyWord(keyword)))
        {
            if (TryGetValue(synonym.Key, out value))
            {
                return value?.ToString();
            }
        }

        return null;
    }

    private void Set(string keyword, string value)
    {
        if (value == null)
        {
            Remove(keyword);
        }
        else
        {
            this[keyword] = value;
        }
    }
}
