/*
 * Holds one row of a configuration report: the setting's key, environment variable, state and
 * source, plus an optional code, requirement, actual value and hint.
 */
namespace Draritix.Basics;

public sealed class ConfigurationReportRow
{
    public string Key {
        get;
        set;
    } = string.Empty;

    public string EnvironmentVariable {
        get;
        set;
    } = string.Empty;

    public ConfigurationSettingState State {
        get;
        set;
    }

    public string Source {
        get;
        set;
    } = string.Empty;

    public string Code {
        get;
        set;
    }

    public string Requirement {
        get;
        set;
    }

    public string Actual {
        get;
        set;
    }

    public string Hint {
        get;
        set;
    }

    public bool IsFailure {
        get {
            // Only the Missing and Invalid states count as failures.
            return State == ConfigurationSettingState.Missing || State == ConfigurationSettingState.Invalid;
        }
    }
}
