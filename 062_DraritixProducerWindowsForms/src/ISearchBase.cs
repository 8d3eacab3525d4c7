using System.Collections.Generic;
using Draritix.Data;
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Service component supporting searching objects and closing after selecting one.
    /// </summary>
    public interface ISearchBase : IDocument
    {
        /// <remarks>
        /// Sets the data source.
        /// </remarks>
        void SetDataSource(QueryObject customFilter, string selectedReferenceTable, string selectedReferenceNaturalKey, string[] allowedTableReferences, Dictionary<string, object> arguments);

        /// <summary>
        /// Gets the active record.
        /// </summary>
        IEntity SelectedRow { get; }

        /// <summary>
        /// Gets the selected items.
        /// </summary>
        IEntityCollection SelectedRows { get; }

        /// <summary>
        /// Occurs when a selection has been done in a child search form.
        /// </summary>
        event SearchItemSelectedEventHandler ItemSelected;
    }
}
