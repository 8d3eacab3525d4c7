namespace Draritix.Data.Providers.TeamleaderFocus.CustomFields.V2
{
    /// <summary>
    /// A custom field definition of the account, the type of TeamleaderFocusProvider's customFieldDefinitions. Its members
    /// are in no file and nothing reads them.
    /// </summary>
    public class CustomFieldData
    {
    }
}

namespace Draritix.Data.Providers.TeamleaderFocus.Users.UserNew
{
    /// <summary>
    /// The signed-in user, the type of TeamleaderFocusProvider's currentUser. Its members are in no file and nothing reads
    /// them.
    /// </summary>
    public class Data
    {
    }
}
