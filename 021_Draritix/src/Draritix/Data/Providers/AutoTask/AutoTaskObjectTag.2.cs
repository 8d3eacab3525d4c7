/*
 * Wraps one field name, set by the constructor and read-only afterwards.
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
