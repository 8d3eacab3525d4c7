namespace Draritix.Data.Providers.Postman;

/// <summary>
/// Events as a Postman list.
/// </summary>
public class EventList : BaseList<Event>
{
}
