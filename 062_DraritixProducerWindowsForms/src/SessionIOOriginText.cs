using Draritix.Basics;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// The text of what caused a call to another system (the activity window's origin column): the translations of the user's
/// and the metadata's origin; the other origins (pre-emptive, loader, migrator), which no translation names, by their
/// name.
/// </summary>
public static class SessionIOOriginText
{
  public static string Describe(SessionIOOrigin origin)
  {
    switch (origin)
    {
      case SessionIOOrigin.User:
        return DataContext.Current.Translations.fenladex_connection_activity_origin_user;

      case SessionIOOrigin.Metadata:
        return DataContext.Current.Translations.fenladex_connection_activity_origin_metadata;

      default:
        return origin.ToString();
    }
  }
}
