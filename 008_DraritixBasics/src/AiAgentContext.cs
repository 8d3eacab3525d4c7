namespace Draritix.Basics;

/// <summary>
/// Context about the AI agent this driver is running within.
/// </summary>
public sealed class AiAgentContext
{
    private readonly string _agentCode;
    private readonly string _agentName;
    private readonly string _vendorName;
    private readonly string _detectedBy;
    private readonly bool _forced;

    /// <summary>
    /// All values are kept as given. Through AiAgentUtility, agentName and vendorName are either
    /// both set from a known agent or both null.
    /// </summary>
    public AiAgentContext(string agentCode, string agentName, string vendorName, string detectedBy, bool forced)
    {
        this._agentCode  = agentCode;
        this._agentName  = agentName;
        this._vendorName = vendorName;
        this._detectedBy = detectedBy;
        this._forced     = forced;
    }

    /// <summary>
    /// Code of the agent, typically the environment variable value or agent slug ('claude-code').
    /// </summary>
    public string AgentCode {
        get
        {
            return this._agentCode;
        }
    }

    /// <summary>
    /// Human readable name of the agent ('Claude Code'), null when unknown.
    /// </summary>
    public string AgentName {
        get
        {
            return this._agentName;
        }
    }

    /// <summary>
    /// Name of the vendor of the agent ('Anthropic'), null when unknown.
    /// </summary>
    public string VendorName {
        get
        {
            return _vendorName;
        }
    }

    /// <summary>
    /// What triggered detection, an environment variable name or a command line switch.
    /// </summary>
    public string DetectedBy {
        get
        {
            return _detectedBy;
        }
    }

    /// <summary>
    /// True in case the agent mode was requested through the command line,
    /// rather than passively detected from environment variables of the agent host.
    /// </summary>
    public bool Forced {
        get
        {
            return _forced;
        }
    }

    /// <summary>
    /// Description of the combination of vendor and agent, for user notification.
    /// </summary>
    public string VendorDescription {
        get
        {
            // The vendor name alone decides the wording. For a known agent this gives "Anthropic
            // (Claude Code)". For an unrecognised code such as "pi" it gives "an unknown vendor
            // (agent 'pi')", and the agent name is not consulted.
            return _vendorName != null
                 ? $"{_vendorName} ({_agentName})"
                 : $"an unknown vendor (agent '{_agentCode}')";
        }
    }
}
