/*
 * Wraps one read-only string that is set once through the constructor and never changed
 * afterwards.
 */
namespace Draritix.Data.Providers.AutoTask;

public class AutoTaskObjectTag
{
    public AutoTaskObjectTag(string requiredFilterField)
    {
        RequiredFilterField = requiredFilterField;
    }

    public string RequiredFilterField { get; }
}
