using System;
using System.Collections.Generic;
using System.Text;

namespace Draritix.Basics;

/// <summary>
/// Detection of AI agents wrapping this driver, e.g. Claude Code, Codex, Cursor, based on their environment variables.
/// </summary>
public static class AiAgentUtility
{
    /// <summary>
    /// Command line option to switch agent mode on, for instance '-agent' or '-agent=value'.
    /// </summary>
    public const string COMMAND_LINE_OPTION_AGENT = "agent";

    /// <summary>
    /// Command line option to switch agent mode off, for instance '-no-agent'.
    /// </summary>
    public const string COMMAND_LINE_OPTION_NO_AGENT = "no-agent";

    /// <summary>
    /// Environment variable to request agent mode at all, e.g. in CI to force everything like interactive.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_AGENT_MODE = "DRARITIX_AGENT_MODE";

    /// <summary>
    /// Text shown on the shield indicating an AI agent.
    /// </summary>
    public const string SHIELD_TEXT = "AI";

    /// <summary>
    /// Generic environment variable identifying an AI agent.
    /// </summary>
    public const string ENVIRONMENT_VARIABLE_AI_AGENT = "AI_AGENT";

    /// <summary>
    /// Agent code assigned to an agent which does not identify itself.
    /// </summary>
    private const string UNKNOWN_AGENT_CODE = "unknown";

    /// <summary>
    /// Maximum length of an agent code. Actual agent codes do not approach this.
    /// </summary>
    private const int MAXIMUM_AGENT_CODE_LENGTH = 40;


    /// <summary>
    /// Maps environment variables to vendor, the first match is leading.
    /// Highly specific, vendor specific variables first, so they never lead to the generic fallback 'unknown'.
    /// </summary>
    private static readonly KeyValuePair<string, string>[] VENDOR_LOOKUP =
        {
            new KeyValuePair<string, string>("CLAUDECODE", "claude-code"),
            new KeyValuePair<string, string>("CODEX_CI", "codex"),
            new KeyValuePair<string, string>("CODEX_SANDBOX", "codex"),
            new KeyValuePair<string, string>("CODEX_THREAD_ID", "codex"),
            new KeyValuePair<string, string>("CURSOR_AGENT", "cursor"),
            new KeyValuePair<string, string>("GEMINI_CLI", "gemini-cli"),
            new KeyValuePair<string, string>("COPILOT_AGENT", "copilot"),
            new KeyValuePair<string, string>("COPILOT_CLI", "copilot"),
            new KeyValuePair<string, string>("COPILOT_AGENT_SESSION_ID", "copilot"),
            new KeyValuePair<string, string>("AI_AGENT", null),                  // Generic, agent identification in its value.
            new KeyValuePair<string, string>("AGENT", null),                     // Generic, agent identification in its value.
        };


    /// <summary>
    /// Known agents, leading over the value of the environment variable AI_AGENT.
    /// </summary>
    private static readonly AgentDescriptor[] KNOWN_AGENTS =
        {
            new AgentDescriptor("claude-code", "Claude Code", "Anthropic"),
            new AgentDescriptor("codex", "Codex", "OpenAI"),
            new AgentDescriptor("cursor", "Cursor", "Anysphere"),
            new AgentDescriptor("gemini-cli", "Gemini CLI", "Google"),
            new AgentDescriptor("copilot", "GitHub Copilot", "GitHub"),
            new AgentDescriptor("goose", "Goose", "Block"),
            new AgentDescriptor("amp", "Amp", "Sourcegraph")
        };


    /// <summary>
    /// One lock serves both lazy initialisations, detection of the agent and of the explicit agent
    /// mode request.
    /// </summary>
    private static readonly object               lockObject = new object();
    private static          AiAgentContext       current;
    private static          bool                 currentDetected;
    private static          bool?                agentModeRequested;
    private static          string               agentModeRequestedBy;
    private static          bool                 detectionTraced;
    private static          bool                 agentModeRequestedDetected;


    /// <summary>
    /// Context about the AI agent this driver is running within, or null in case no agent was detected.
    /// </summary>
    public static AiAgentContext Current {
        get {
            // This is a double-checked lazy initialisation. current is written before
            // currentDetected is set, so a caller that sees the flag true reads the finished
            // result.
            if (!currentDetected)
            {
                lock (lockObject)
                {
                    if (!currentDetected)
                    {
                        current = null;

                        // Any failure in detection counts as no agent. The flag is still set
                        // afterwards, so detection runs at most once per process and is never
                        // retried.
                        try
                        {
                            current = Detect(Environment.GetCommandLineArgs(), environmentVariableName => Environment.GetEnvironmentVariable(environmentVariableName));
                        }
                        catch (Exception)
                        {
                            current = null;
                        }

                        currentDetected = true;
                    }
                }
            }

            return current;
        }
    }

    /// <summary>
    /// True whenever the process runs within an AI agent.
    /// </summary>
    public static bool IsWithinAgent {
        get {
            return Current != null;
        }
    }

    /// <summary>
    /// Explicit request for agent mode, through a command line option or the environment variable
    /// DRARITIX_AGENT_MODE. Null in case agent mode was neither requested nor refused explicitly,
    /// in which case agent mode follows from passive detection.
    /// </summary>
    public static bool? AgentModeRequested {
        get
        {
            DetectAgentModeRequested();

            return agentModeRequested;
        }
    }


    /// <summary>
    /// 'Agent mode' treats standard output as interactive, rich text instead of a parsing oriented stream.
    /// </summary>
    public static bool GetIsAgentModeOn(bool outputIsRedirected)
    {
        // An explicit request, from the command line or DRARITIX_AGENT_MODE, overrides passive
        // detection in both directions.
        bool? requested = AgentModeRequested;

        if (requested != null)
        {
            return (bool)requested;
        }

        // Without an explicit request, agent mode needs both redirected output and a detected
        // agent. Output to a terminal stays non-agent even inside an agent.
        return outputIsRedirected && IsWithinAgent;
    }


    /// <summary>
    /// Returns the explicit agent mode request, or null when there is none. Command line options
    /// win over the environment variable. Among the options the last one wins, so "-agent
    /// -no-agent" gives false and "-no-agent -agent" gives true.
    /// </summary>
    public static bool? GetAgentModeRequested(IReadOnlyList<string> commandLineArguments,
                                              Func<string, string>  getEnvironmentVariable,
                                              out string            requestedBy)
    {
        requestedBy = null;
        bool? requested = null;

        if (commandLineArguments != null)
        {
            // Index 0 is the executable and is skipped.
            for (int argumentIndex = 1;
                argumentIndex < commandLineArguments.Count;
                argumentIndex++)
            {
                string argument
                    = commandLineArguments[argumentIndex];

                if (GetIsNoAgentOption(argument))
                {
                    requested    = false;
                    requestedBy = "-" + COMMAND_LINE_OPTION_NO_AGENT;
                    continue;
                }

                if (GetIsAgentOption(argument, out _))
                {
                    requested    = true;
                    requestedBy = "-" + COMMAND_LINE_OPTION_AGENT;
                }
            }
        }

        if (requested != null)
        {
            return requested;
        }

        // getEnvironmentVariable must not be null. The variable is read only when no option was
        // found on the command line.
        string environmentVariableValue = getEnvironmentVariable.Invoke(ENVIRONMENT_VARIABLE_AGENT_MODE)?.Trim();

        if (string.IsNullOrEmpty(environmentVariableValue))
        {
            return null;
        }

        requestedBy = ENVIRONMENT_VARIABLE_AGENT_MODE;

        // A non-empty value other than "0" or "false" switches agent mode on, so "no" or "off"
        // still count as on.
        return GetIsSwitchOn(environmentVariableValue);
    }


    /// <summary>
    /// Lazy initialization of explicit agent mode request.
    /// </summary>
    private static void DetectAgentModeRequested()
    {
        if (agentModeRequestedDetected)
        {
            return;
        }

        lock (lockObject)
        {
            if (agentModeRequestedDetected)
            {
                return;
            }

            try
            {
                // If reading the request fails, it is treated as no explicit request, and the flag
                // below prevents a retry.
                agentModeRequested = GetAgentModeRequested(Environment.GetCommandLineArgs(), Environment.GetEnvironmentVariable, out agentModeRequestedBy);
            }
            catch (Exception)
            {
                agentModeRequested   = null;
                agentModeRequestedBy = null;
            }

            agentModeRequestedDetected = true;
        }
    }


    /// <summary>
    /// Detects the agent based on the arguments of the process and its environment variables.
    /// </summary>
    /// <param name="commandLineArguments">Command line arguments of the process, first one the executable.</param>
    /// <param name="getEnvironmentVariable">Access to the environment variables.</param>
    public static AiAgentContext Detect(IReadOnlyList<string> commandLineArguments, Func<string, string> getEnvironmentVariable)
    {
        // Only here does the first agent option win. A code given with it, as in "-agent=codex",
        // bypasses the environment lookup entirely.
        bool  forced           = DetectFromCommandLine(commandLineArguments, out string codeFromCommandLine);

        if (forced && codeFromCommandLine != null)
        {
            return CreateAgentContext(codeFromCommandLine, "-" + COMMAND_LINE_OPTION_AGENT, forced: true);
        }

        // Plain "-agent" still runs the environment lookup so the real agent can be named. Forced
        // is then carried into whatever context is found.
        foreach (KeyValuePair<string, string> variable in VENDOR_LOOKUP)
        {
            string value = getEnvironmentVariable.Invoke(variable.Key);

            // A value '0' or 'false' counts as absent.
            if (!GetIsSwitchOn(value))
            {
                continue;
            }

            // The vendor specific entries supply their own code. The generic AI_AGENT and AGENT
            // entries use the variable's value as the code, so AI_AGENT=goose resolves to Goose.
            return CreateAgentContext(variable.Value ?? value, variable.Key, forced);
        }

        if (forced)
        {
            // Forced without any identifying variable yields the code "unknown".
            return CreateAgentContext(UNKNOWN_AGENT_CODE, "-" + COMMAND_LINE_OPTION_AGENT, forced: true);
        }

        return null;
    }


    public static string GetExecutedWithinAgentText(GlobalState owner, ExecutionOptions executionOptions)
    {
        AiAgentContext context = Current;

        if (context == null)
        {
            return null;
        }

        return StringifyFormat.FormatSafe(TranslationsManual.Untranslated(owner, executionOptions, "fenladex_agent_executed_within_par1", "Executed within the context of an AI agent of {0}."), context.VendorDescription);
    }


    public static string GetShieldToolTipText(GlobalState owner, ExecutionOptions executionOptions)
    {
        AiAgentContext context = Current;

        if (context == null)
        {
            return null;
        }

        return StringifyFormat.FormatSafe(TranslationsManual.Untranslated(owner, executionOptions, "fenladex_agent_shield_tip_par1", "AI agent: {0}"), context.VendorDescription);
    }


    /// <summary>
    /// Writes the agents context to tracing, once.
    /// </summary>
    public static void TraceDetection(GlobalState owner, ExecutionOptions executionOptions)
    {
        if (detectionTraced)
        {
            return;
        }

        // The flag is set before tracing, so the trace is written at most once even if a later
        // write fails.
        detectionTraced = true;

        AiAgentContext context = Current;

        if (context == null)
        {
            DraritixTrace.WriteLine(owner, executionOptions, "No AI agent detected.", "itgenagt002", LoggingLevel.Debug);
        } else {
            DraritixTrace.WriteLine
            (
                owner,
                executionOptions,
                $"Running within the context of an AI agent of {context.VendorDescription}, detected by {context.DetectedBy}.",
                "itgenagt001",
                LoggingLevel.Info
            );
        }

        bool? requested = AgentModeRequested;

        if (requested != null)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Agent mode switched {((bool)requested ? "on" : "off")} by {agentModeRequestedBy}.", "itgenagt003", LoggingLevel.Info);
        }
    }


    public static Tuple<string, string, string> GetStatusLine()
    {
        AiAgentContext context = Current;
        // The result is a label, a value and a code. The value is "none" when no agent is
        // detected, and an explicit request is appended either way.
        string         value   = context == null
                                ? "none"
                                : $"{context.VendorDescription}, detected by {context.DetectedBy}";

        bool? requested = AgentModeRequested;

        if (requested != null)
        {
            value = $"{value}; agent mode switched {((bool)requested ? "on" : "off")} by {agentModeRequestedBy}";
        }

        return new Tuple<string, string, string>("AI Agent", value, "itgentuy099");
    }


    /// <summary>
    /// True whenever the command line contains an agent option, the agent code value passed along.
    /// </summary>
    private static bool DetectFromCommandLine(IReadOnlyList<string> commandLineArguments, out string agentCode)
    {
        agentCode = null;

        if (commandLineArguments == null)
        {
            return false;
        }

        // Returns on the first agent option found. A "-no-agent" option is not considered here.
        for (int argumentIndex = 1; argumentIndex < commandLineArguments.Count; argumentIndex++)
        {
            if (GetIsAgentOption(commandLineArguments[argumentIndex], out agentCode))
            {
                return true;
            }
        }

        return false;
    }


    /// <summary>
    /// True whenever the argument is one of the agent mode command line options, '-agent' or '-agent=value'.
    /// </summary>
    /// <param name="argument">Argument of the process, e.g. from Environment.GetCommandLineArgs.</param>
    /// <param name="agentCode">Value of the option, an agent code, when supplied.</param>
    public static bool GetIsAgentOption(string argument, out string agentCode)
    {
        agentCode = null;

        if (string.IsNullOrEmpty(argument))
        {
            return false;
        }

        string body;

        // "--" must be tested before "-". Otherwise "--agent" would leave the body "-agent", which
        // never matches.
        if (argument.StartsWith("--", StringComparison.Ordinal))
        {
            body = argument.Substring(2);
        } else if (argument.StartsWith("-", StringComparison.Ordinal) || argument.StartsWith("/", StringComparison.Ordinal))
        {
            body = argument.Substring(1);
        } else {
            return false;
        }

        // The first ':' or '=' separates name from value. For "/agent:cursor" the name is "agent"
        // and the value is "cursor".
        int separatorIndex = body.IndexOfAny(new char[] { ':', '=' });
        string name      = separatorIndex < 0
                           ? body
                           : body.Substring(0, separatorIndex);

        if (!string.Equals(name, COMMAND_LINE_OPTION_AGENT, StringComparison.OrdinalIgnoreCase))
        {
            return false;
        }

        // A trailing separator, as in "-agent=", still counts as the option but supplies no code.
        if (separatorIndex >= 0 && separatorIndex < body.Length - 1)
        {
            agentCode = body.Substring(separatorIndex + 1);
        }

        return true;
    }


    /// <summary>
    /// True whenever the argument is the agent mode off command line option, '-no-agent'.
    /// </summary>
    /// <param name="argument">Argument of the process, e.g. from Environment.GetCommandLineArgs.</param>
    public static bool GetIsNoAgentOption(string argument)
    {
        if (string.IsNullOrEmpty(argument))
        {
            return false;
        }

        string body;

        if (argument.StartsWith("--", StringComparison.Ordinal))
        {
            body = argument.Substring(2);
        } else if (argument.StartsWith("-", StringComparison.Ordinal) || argument.StartsWith("/", StringComparison.Ordinal))
        {
            body = argument.Substring(1);
        } else {
            return false;
        }

        // The off option takes no value, so "-no-agent=x" is not recognised and is left in the
        // arguments.
        return string.Equals(body, COMMAND_LINE_OPTION_NO_AGENT, StringComparison.OrdinalIgnoreCase);
    }


    /// <summary>
    /// The command line arguments with the agent mode command line options removed,
    /// needed in case of an options parser not recognizing or otherwise impacted by them.
    /// </summary>
    /// <param name="arguments">Command line arguments of the process, first one the executable.</param>
    public static string[] RemoveAgentOption(string[] arguments)
    {
        // A null array gives an empty array. Unlike detection, every argument including index 0 is
        // tested. This only matters if the executable path itself starts with '-' or '/'.
        if (arguments == null)
        {
            return Array.Empty<string>();
        }

        var result = new List<string>(arguments.Length);

        foreach (string argument in arguments)
        {
            // Both options are removed wherever they appear, with or without a value. All other
            // arguments keep their order.
            if (GetIsAgentOption(argument, out _) ||
                GetIsNoAgentOption(argument)
               )
            {
                continue;
            }

            result.Add(argument);
        }

        return result.ToArray();
    }


    private static bool GetIsSwitchOn(string value)
    {
        // Null, empty or whitespace counts as off, the same as "0" and "false" in any letter case.
        if (string.IsNullOrWhiteSpace(value))
        {
            return false;
        }

        string text = value.Trim();

        return !string.Equals(text, "0",     StringComparison.Ordinal) &&
               !string.Equals(text, "false", StringComparison.OrdinalIgnoreCase);
    }


    /// <summary>
    /// Context of an agent, resolving the code to a known agent.
    /// </summary>
    /// <param name="code">Code of the agent, typically agent code of the value of AI_AGENT, or match of the known lookup.</param>
    /// <param name="detectedBy">What triggered detection, environment variable name or command line switch.</param>
    /// <param name="forced">True in case the agent mode was forced through the command line.</param>
    private static AiAgentContext CreateAgentContext(string code, string detectedBy, bool forced)
    {
        // The code must not be null. A known code matches exactly or as a dash-separated prefix:
        // "claude-code-v2" maps to Claude Code, while "codexx" matches nothing.
        string agentCode = SanitizeAgentCode(code);

        foreach (AgentDescriptor agent in KNOWN_AGENTS)
        {
            if (agentCode == agent.Code ||
                agentCode.StartsWith(agent.Code + "-", StringComparison.Ordinal)
               )
            {
                return new AiAgentContext(agent.Code, agent.Name, agent.Vendor, detectedBy, forced);
            }
        }

        return new AiAgentContext(agentCode, agentName: null, vendorName: null, detectedBy, forced);
    }


    /// <summary>
    /// Agent codes come from environment variables, limit unexpected values to letters, digits and dashes.
    /// </summary>
    private static string SanitizeAgentCode(string code)
    {
        // Lowercasing happens first, so "True" and "CODEX" are handled like "true" and "codex".
        string value = code.Trim().ToLowerInvariant();

        // Only the part before an underscore counts, e.g. 'pi_coding_agent/1.2.3'.
        int harnessSeparatorIndex = value.IndexOf('_');

        if (harnessSeparatorIndex >= 0)
        {
            value = value.Substring(0, harnessSeparatorIndex);
        }

        var builder = new StringBuilder();

        // Characters outside a-z, 0-9, '-' and '.' are dropped rather than rejected, so "Gemini
        // CLI" becomes "geminicli".
        foreach (char character in value)
        {
            // The limit applies to kept characters, so the result is at most 40 characters long.
            if (builder.Length >= MAXIMUM_AGENT_CODE_LENGTH)
            {
                break;
            }

            if (character >= 'a' && character <= 'z' ||
                character >= '0' && character <= '9' ||
                character == '-' || character == '.')
            {
                builder.Append(character);
            }
        }

        // A value that is nothing but a switch identifies no agent.
        if (builder.Length == 0 ||
            string.Equals(builder.ToString(), "1",     StringComparison.Ordinal) ||
            string.Equals(builder.ToString(), "true",  StringComparison.Ordinal)
           )
        {
            return UNKNOWN_AGENT_CODE;
        }

        return builder.ToString();
    }


    /// <summary>
    /// Description of a known agent.
    /// </summary>
    private sealed class AgentDescriptor
    {
        private readonly string _code;
        private readonly string _name;
        private readonly string _vendor;

        public AgentDescriptor(string code, string name, string vendor)
        {
            _code   = code;
            _name   = name;
            _vendor = vendor;
        }

        public string Code {
            get
            {
                return _code;
            }
        }

        public string Name {
            get
            {
                return _name;
            }
        }

        public string Vendor {
            get
            {
                return _vendor;
            }
        }
    }
}
