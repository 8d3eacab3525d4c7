using System.Globalization;

namespace Draritix.Basics;

/// <summary>
/// Limits and settings of the process that can be changed through an environment variable named
/// after the setting, such as a message code.
/// </summary>
public static class EnvironmentSettings
{
    /// <summary>
    /// The value of the environment variable <paramref name="key"/> converted to
    /// <typeparamref name="T"/> (invariant culture); <paramref name="defaultValue"/> when not set,
    /// and also, with a warning in the trace, when the value does not convert.
    /// </summary>
    public static T GetValueOrDefault<T>(GlobalState owner, ExecutionOptions executionOptions, string key, T defaultValue)
    {
        string? value = BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(owner, executionOptions, key);

        if (string.IsNullOrWhiteSpace(value))
        {
            return defaultValue;
        }

        try
        {
            Type type = Nullable.GetUnderlyingType(typeof(T)) ?? typeof(T);

            return (T)Convert.ChangeType(value.Trim(), type, CultureInfo.InvariantCulture);
        }
        catch (Exception exception) when (exception is FormatException or InvalidCastException or OverflowException)
        {
            DraritixTrace.WriteLine(owner, executionOptions, $"Environment variable '{key}' has value '{value}' which is no {typeof(T).Name}: {exception.Message} Use the default {defaultValue}.", "itgenbeh004", LoggingLevel.Warning);

            return defaultValue;
        }
    }
}
