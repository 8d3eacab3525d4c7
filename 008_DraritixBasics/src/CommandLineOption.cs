using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Basics;

/// <summary>
/// An option of a program's command line: its name, the other names it is known by, the name of
/// its value when it takes one, and its description for the usage text.
/// </summary>
public sealed class CommandLineOption
{
    /// <param name="optionKey">Name of the option, as in /name.</param>
    /// <param name="argumentName">Name of the value of the option; null for a flag without a value.</param>
    /// <param name="optionMessage">Description of the option.</param>
    /// <param name="optionLongNames">Other names of the option.</param>
    /// <param name="repeatable">Whether the option may be given more than once, each value kept.</param>
    public CommandLineOption(string optionKey, string argumentName, string optionMessage, string[] optionLongNames = null, bool repeatable = false)
    {
        Name = optionKey;
        ValueName = argumentName;
        Description = optionMessage;
        Aliases = optionLongNames ?? Array.Empty<string>();
        Repeatable = repeatable;
    }

    public string Name { get; }

    public IReadOnlyList<string> Aliases { get; }

    public string ValueName { get; }

    public string Description { get; }

    public bool Repeatable { get; }

    /// <summary>
    /// Whether the option takes a value.
    /// </summary>
    public bool HasValue => ValueName != null;

    /// <summary>
    /// Whether the name, without its leading '/' or '-', is the name or one of the other names of
    /// the option, ignoring case.
    /// </summary>
    public bool Matches(string optionName)
    {
        return string.Equals(optionName, Name, StringComparison.OrdinalIgnoreCase)
               || Aliases.Any(alias => string.Equals(optionName, alias, StringComparison.OrdinalIgnoreCase));
    }

    /// <summary>
    /// /help or /?: show the usage and end.
    /// </summary>
    public static CommandLineOption GetHelp(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new CommandLineOption("help", null, TranslationsManual.Untranslated(owner, executionOptions, "fenladex_opt_help", "Show the options of the program and end."), new[] { "?" });
    }

    /// <summary>
    /// /signal=text: the run signal of this run (see DRARITIX_RUN_SIGNAL).
    /// </summary>
    public static CommandLineOption GetSignal(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new CommandLineOption("signal", "text", TranslationsManual.Untranslated(owner, executionOptions, "fenladex_opt_signal", "Mark the windows of this run with the text."));
    }

    /// <summary>
    /// /agent[=code]: agent mode, as read by <see cref="AiAgentUtility.GetIsAgentOption"/>.
    /// </summary>
    public static CommandLineOption GetAgent(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new CommandLineOption(AiAgentUtility.COMMAND_LINE_OPTION_AGENT, "code", TranslationsManual.Untranslated(owner, executionOptions, "fenladex_opt_agent", "Switch agent mode on, for output read by an AI agent, optionally naming the agent by its code. The environment variable " + AiAgentUtility.ENVIRONMENT_VARIABLE_AGENT_MODE + " with 0 or 1 switches it off or on."));
    }

    /// <summary>
    /// /statement=text: a statement to execute.
    /// </summary>
    public static CommandLineOption GetStatement(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new CommandLineOption("statement", "text", TranslationsManual.Untranslated(owner, executionOptions, "fenladex_opt_statement", "Execute the statement. Without a value the next argument is the statement. May be repeated."), new[] { "s" }, true);
    }

    /// <summary>
    /// /results[=value]: whether the results of the statements are printed.
    /// </summary>
    public static CommandLineOption GetResults(GlobalState owner, ExecutionOptions executionOptions)
    {
        return new CommandLineOption("results", "value", TranslationsManual.Untranslated(owner, executionOptions, "fenladex_opt_results", "Whether to print the results of the statements. Valid values: true or false; without a value true."), new[] { "r" });
    }
}

/// <summary>
/// A command line read against a list of options. An option is written as /name, -name or --name,
/// its value following an equals sign or a colon.
/// </summary>
public sealed class ParsedCommandLine
{
    private readonly Dictionary<string, List<string>> values = new(StringComparer.OrdinalIgnoreCase);

    private readonly List<string> unrecognised = new();

    /// <summary>
    /// The arguments that are no option of the list, in the order given.
    /// </summary>
    public IReadOnlyList<string> Unrecognised => unrecognised;

    public static ParsedCommandLine Parse(IEnumerable<string> arguments, IEnumerable<CommandLineOption> options)
    {
        var result = new ParsedCommandLine();
        var optionList = options?.ToList() ?? new List<CommandLineOption>();

        foreach (string argument in arguments ?? Array.Empty<string>())
        {
            string body = argument == null ? null
                          : argument.StartsWith("--", StringComparison.Ordinal) ? argument.Substring(2)
                          : argument.StartsWith("-", StringComparison.Ordinal) || argument.StartsWith("/", StringComparison.Ordinal) ? argument.Substring(1)
                          : null;

            int separatorIndex = body?.IndexOfAny(new[] { '=', ':' }) ?? -1;
            string name = separatorIndex < 0 ? body : body.Substring(0, separatorIndex);
            CommandLineOption option = name == null ? null : optionList.FirstOrDefault(o => o.Matches(name));

            if (option == null)
            {
                result.unrecognised.Add(argument);
                continue;
            }

            // A flag given more than once, or a value of an option that is not repeatable, keeps
            // the last one given.
            if (!result.values.TryGetValue(option.Name, out List<string> optionValues) || !option.Repeatable)
            {
                optionValues = new List<string>();
                result.values[option.Name] = optionValues;
            }

            optionValues.Add(separatorIndex < 0 ? null : body.Substring(separatorIndex + 1));
        }

        return result;
    }

    /// <summary>
    /// Whether the option was given; a value given with it, as in /trace=false, is read as a
    /// boolean.
    /// </summary>
    public bool Has(GlobalState owner, ExecutionOptions executionOptions, CommandLineOption option)
    {
        if (!values.TryGetValue(option.Name, out List<string> optionValues))
        {
            return false;
        }

        string value = optionValues[optionValues.Count - 1];

        return string.IsNullOrEmpty(value) || DataBasicUtility.ConvertToBoolean(owner, executionOptions, value);
    }

    /// <summary>
    /// The value given with the option; null when the option was not given or without a value.
    /// </summary>
    public string GetValue(CommandLineOption option)
    {
        return values.TryGetValue(option.Name, out List<string> optionValues) ? optionValues[optionValues.Count - 1] : null;
    }

    /// <summary>
    /// The values given with the option, in the order given.
    /// </summary>
    public IReadOnlyList<string> GetValues(CommandLineOption option)
    {
        return values.TryGetValue(option.Name, out List<string> optionValues) ? optionValues.Where(value => value != null).ToList() : new List<string>();
    }

    /// <summary>
    /// Whether the usage was asked for with /help or /?.
    /// </summary>
    public bool GetUsageRequested(GlobalState owner, ExecutionOptions executionOptions)
    {
        return Has(owner, executionOptions, CommandLineOption.GetHelp(owner, executionOptions));
    }
}
