namespace Draritix.Web.Core.Monitoring;

/// <summary>The defined kinds of a reader.</summary>
public static class ReaderKinds
{
    /// <summary>
    /// Lower-case kind values; compare against these constants rather than literal text.
    /// </summary>
    public const string PERSON = "person";

    public const string ENGINE = "engine";

    public const string AGENT = "agent";

    public const string ROBOT = "robot";
}
