namespace Draritix.Data.Providers.GitHub.Users
{
    /// <summary>
    /// The plan of a user, the type of <see cref="Root.Plan"/>. No file names its members and no code reads them, so it
    /// holds none: the plan object of a reply reads into an empty one.
    /// </summary>
    public class Plan
    {
    }
}
