/*
 * Describes an Outlook folder as a data object by passing its per-folder values up to the
 * ObjectDefinition base. Everything else the base constructor takes is fixed here.
 */
namespace OutlookAppointments
{
    using Draritix.Basics;

    using Draritix.Data;

    /// <summary>
    /// Outlook folder object definition object.
    /// </summary>
    internal class OutlookFolderDefinition
        : ObjectDefinition
    {
        /// <summary>
        /// Only the names, paths, descriptions, row estimate, alias, source and documentation vary
        /// from one folder to the next. The remaining base arguments are constant nulls and boolean
        /// flags. resourcePath fills two of the base slots, so every folder definition repeats it
        /// in both places.
        /// </summary>
        internal OutlookFolderDefinition(GlobalState globalState, ExecutionOptions executionOptions,
            string objectName,
            string baseObjectName,
            string resourcePath,
            string objectType,
            string objectCategory,
            string objectDescription,
            string isDeletable,
            string objectRemarks,
            long? estimatedRows,
            string defaultAlias,
            string objectSource,
            string technicalDocumentation) 

        : base(
               globalState, 
               executionOptions,
               objectName,
               baseObjectName,
               resourcePath, 
               objectType, 
               objectCategory,
               resourcePath, 
               null, 
               objectDescription, 
               isDeletable, 
               objectRemarks, 
               null, 
               null, 
               estimatedRows, 
               null, 
               true, 
               false,
               false,
               false, 
               defaultAlias,
               objectSource,
               null,
               false,
               null,
               null, 
               null, 
               null, 
               null, 
               null,
               null, 
               technicalDocumentation,
               false,
               null,
               null,
               null,
               null,
               null)
        {
        }
    }
}
