/*
 * Header handling choices; NotSpecified comes first, so it is the default value.
 */
namespace Draritix.Producer.DraritixScriptLanguage
{
    public enum HeaderMode
    {
        NotSpecified,
        Include,
        IncludeTechnical,
        Exclude
    }
}
