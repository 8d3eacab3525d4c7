using System.Text.RegularExpressions;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer;

/// <summary>
/// Names written as <c>`:name`</c> in a SQL statement, and their values as supplied for one execution.
/// </summary>
public static class SqlBindVariables
{
    /// <summary>
    /// First character of a name: a letter or an underscore.
    /// </summary>
    private const string IdentifierStart =
        "[a-zA-Z_]";

    /// <summary>
    /// Further characters of a name: letters, digits and underscores.
    /// </summary>
    private const string IdentifierPart =
        "[a-zA-Z0-9_]";

    /// <summary>
    /// Kept out of quoted literals: a name is only taken when the quotes following it are balanced, so in
    /// <c>LIKE '%:name%'</c> the <c>:name</c> is not a parameter.
    /// </summary>
    private const string OutsideQuotes =
        "(?=([^\"'\\\\]*(\\\\.|(?:\"|')([^\"'\\\\]*\\\\.)*[^\"'\\\\]*(?:\"|')))*[^\"']*$)";

    /// <summary>
    /// Distinct names, each once, preceded by the prefix, in the order in which they first appear in the
    /// statement. Names differing only in casing count as the same name.
    ///
    /// They carry no values, as nothing here knows any yet.
    /// </summary>
    public static IReadOnlyList<string> FindNames(string statement, char? parameterPrefix)
    {
        // Stays empty when the statement is empty or no prefix is given, so a caller always gets a
        // list, never null.
        List<string> names = new List<string>();

        if (string.IsNullOrEmpty(statement)
         || parameterPrefix == null)
        {
            return names;
        }

        // The lookbehind keeps a prefix glued to a word out, so in "a:b" or "@:x" nothing is
        // taken; escaping lets a prefix such as '$' or '?' match literally.
        string pattern =
            "(?<![a-zA-Z0-9_@])"
                    + Regex.Escape(
                          parameterPrefix.Value.ToString())
                    + "(" + IdentifierStart + IdentifierPart + "*)" + OutsideQuotes;

        HashSet<string> seen =
            new HashSet<string>(
                StringComparer.OrdinalIgnoreCase);

        // Matches come in statement order, so the list follows first appearance.
        foreach (Match match in Regex.Matches(statement, pattern))
        {
            // Group 1 holds the name without the prefix, in the casing of its first appearance.
            string name = match.Groups[1].Value;

            // `Add` answers true the first time a name comes along, so the `if`-clause may read as well as
            // work.
            if (seen.Add(name))
            {
                names.Add(name);
            }
        }

        return names;
    }

    /// <summary>
    /// Typed, as execution parameters require.
    ///
    /// A type name is converted into the .NET data type it represents; the value is converted into that type.
    /// </summary>
    public static ParameterList ToParameterList(
        GlobalState                                  owner,
        ExecutionOptions                             executionOptions,
        IEnumerable<(string Name, string TypeName, string Value)>    variables)
    {
        ParameterList list =
            new ParameterList();

        // Each variable adds one parameter; a name given twice is added twice, as nothing here
        // checks for duplicates.
        foreach ((string name, string typeName, string value) in variables)
        {
            // An empty type name leaves the parameter untyped instead of asking for a type named
            // "".
            string? dotnetTypeName =
                string.IsNullOrEmpty(typeName)
                    ? null
                    : DotnetDataType.DatabaseDataTypeToDotnetDataType(
                          owner,
                          executionOptions,
                          typeName,
                          null,
                          true);

            Type? type =
                DotnetDataType.GetType(owner, executionOptions, dotnetTypeName, true);

            // An empty value becomes null rather than being converted, so "" never reaches the
            // conversion, whatever the type.
            object? convertedValue =
                string.IsNullOrEmpty(value)
                    ? null
                    : DataUtility.ConvertTo(owner, executionOptions, type, value, null, false);

            // The .NET type name is stored rather than the database one, so the parameter carries
            // the type its value was converted into.
            list.Add(
                owner,
                executionOptions,
                name,
                dotnetTypeName,
                convertedValue,
                null,
                false,
                false);
        }

        return list;
    }
}
