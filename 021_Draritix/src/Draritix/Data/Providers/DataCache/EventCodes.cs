/*
 * Keeps the event codes as string constants whose text equals each constant's own identifier, so
 * code can refer to an event by constant while the recorded text stays readable.
 */
namespace Draritix.Data.Providers.DataCache;

/// <summary>
/// Codes of the events that the data cache registers in its event log; each code is its own value.
/// </summary>
internal static class EventCodes
{
    /// <summary>
    /// Because the value comes from nameof, renaming a constant also changes the text recorded for
    /// that event, without any other edit.
    /// </summary>
    internal const string itgendch161 = nameof(itgendch161);
    internal const string itgendch164 = nameof(itgendch164);
    internal const string itgendch165 = nameof(itgendch165);
    internal const string itgendch172 = nameof(itgendch172);
    internal const string itgendch175 = nameof(itgendch175);
    internal const string itgendch221 = nameof(itgendch221);
    internal const string itgendch290 = nameof(itgendch290);
    internal const string itgendch291 = nameof(itgendch291);
    internal const string itgendch293 = nameof(itgendch293);
    internal const string itgendch294 = nameof(itgendch294);
    internal const string itgendch295 = nameof(itgendch295);
    internal const string itgendch454 = nameof(itgendch454);
    internal const string itgendch529 = nameof(itgendch529);
    internal const string itgendch546 = nameof(itgendch546);
    internal const string itgendch548 = nameof(itgendch548);
    internal const string itgendch724 = nameof(itgendch724);
    internal const string itgendch726 = nameof(itgendch726);
    internal const string itgendch727 = nameof(itgendch727);
    /// <summary>
    /// Two constants can never share a value, since each value is its identifier and the class
    /// cannot declare two members with the same name.
    /// </summary>
    internal const string itgendci172 = nameof(itgendci172);
    internal const string itgendci173 = nameof(itgendci173);
    internal const string itgendci174 = nameof(itgendci174);
    internal const string itgendci175 = nameof(itgendci175);
    internal const string itgendci176 = nameof(itgendci176);
    internal const string itgendci177 = nameof(itgendci177);
    internal const string itgendci178 = nameof(itgendci178);
    internal const string itgendci179 = nameof(itgendci179);
    internal const string itgendci180 = nameof(itgendci180);
    internal const string itgendci181 = nameof(itgendci181);
    internal const string itgendci182 = nameof(itgendci182);
    internal const string itgendci183 = nameof(itgendci183);
    /// <summary>
    /// A new code needs only another line in the same pattern, and its value follows from the name
    /// chosen.
    /// </summary>
    internal const string itgendci228 = nameof(itgendci228);
}
