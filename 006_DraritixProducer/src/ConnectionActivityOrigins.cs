using Draritix.Basics;

namespace Draritix.Producer;

/// <summary>
/// The descriptions of the origins of the calls towards a data container, used by the connection monitoring window and its export.
/// </summary>
public static class ConnectionActivityOrigins
{
    /// <summary>
    /// Tells the description of the given origin.
    /// </summary>
    public static string GetText(SessionIOOrigin origin)
    {
        // Texts come from the translations active at the moment of the call.
        var translations = Data.DataContext.Current.Translations;

        return origin switch
        {
            SessionIOOrigin.User => translations.fenladex_connection_activity_origin_user,
            SessionIOOrigin.Metadata => translations.fenladex_connection_activity_origin_metadata,
            SessionIOOrigin.Preemptive => translations.fenladex_connection_activity_fetching_ahead,
            _ => origin.ToString()
        };
    }
}
