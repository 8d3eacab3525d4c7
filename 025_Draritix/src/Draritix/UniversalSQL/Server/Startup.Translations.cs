using Draritix.Basics;

namespace Draritix.UniversalSQL.Server;

public partial class Startup
{
    /// <summary>
    /// The translations of the program, for the texts of the start-up ("{res:...}" texts and keys).
    /// </summary>
    private static ITranslator Translations => (ITranslator)Helpers.Translations;
}
