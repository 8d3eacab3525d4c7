using System.Reflection;
using System.Data.Common;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.AdoNet.Helpers
{
    /// <summary>
    /// The assembly of the ADO.NET provider.
    /// </summary>
    internal static class AssemblyHolder
    {
        internal static readonly Assembly LoadedAssembly = typeof(AssemblyHolder).Assembly;
    }

    /// <summary>
    /// The default execution options of the provider.
    /// </summary>
    internal static class ExecutionOptionsHolder
    {
        internal static ExecutionOptions Options => ExecutionOptions.Current;
    }

    /// <summary>
    /// The translation store of the data contexts of the provider; null uses the one of the session.
    /// </summary>
    internal static class TranslationStoreHolder
    {
        internal static readonly TranslationStore Translations = null;
    }

    /// <summary>
    /// The version information of an assembly that states none.
    /// </summary>
    internal static class AssemblyInfoHolder
    {
        internal static readonly AssemblyInfo AssemblyInfo = null;
    }

    /// <summary>
    /// The empty parameters of a command without parameters, and the engine's parameter list for them.
    /// </summary>
    internal static class DbParameterCollectionHolder
    {
        internal static readonly DbParameterCollection Collection = new DraritixParameterCollection();
    }

    internal static class ParameterListHolder
    {
        internal static readonly ParameterList Parameters = new ParameterList(0);
    }
}
