using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The routines of a data container as the object list shows them (written from its callers): the routines a
    /// provider reads, a routine's parameters and the names it stands under.
    /// </summary>
    public static class NativeRoutineHelper
    {
        /// <summary>
        /// The routines that the provider reads of its source (none for a provider that reads no routines).
        /// </summary>
        public static NativeRoutines GetNativeRoutines(this IDataProvider provider, GlobalState owner, ExecutionOptions executionOptions)
        {
            return (provider as GenericProvider)?.GetNativeRoutines(owner, executionOptions, null) ?? new NativeRoutines();
        }

        /// <summary>
        /// The parameters of the routine, as the provider of the data container of the alias reads them; those the
        /// routine holds when no open data container has the alias.
        /// </summary>
        public static IReadOnlyList<NativeRoutineParameter> ProvideParameters(GlobalState owner, ExecutionOptions executionOptions, string dataContainerAlias, NativeRoutine routine)
        {
            var provider = DataContext.Current.GetConnectionManager(owner, executionOptions).GetActiveProviderByConnectionAlias(owner, executionOptions, null, dataContainerAlias, false) as GenericProvider;

            return provider?.GetNativeRoutineParameters(owner, executionOptions, null, routine) ?? routine.Parameters ?? new NativeRoutineParameters();
        }

        /// <summary>
        /// The catalog and schema that the routine stands in.
        /// </summary>
        public static (string CatalogName, string SchemaName) GetParentNames(GlobalState owner, ExecutionOptions executionOptions, string dataContainerAlias, NativeRoutine routine)
        {
            return (routine.CatalogName, routine.SchemaName);
        }
    }
}
