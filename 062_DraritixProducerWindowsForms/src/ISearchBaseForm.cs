using System.Collections.Generic;
using Draritix.Data;
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Service form supporting searching objects and closing after selecting one.
    /// </summary>
    public interface ISearchBaseForm : IDocumentManager
    {
        /// <remarks>
        /// Gets the function name.
        /// </remarks>
        string Function { get; }

        /// <remarks>
        /// Gets whether the search is used to extract a reference value. Then target returns <code>true</code>.
        /// </remarks>
        bool IsEditControl { get; }

         /// <remarks>
        /// Gets the title.
        /// </remarks>
        string Title { get; }

        /// <remarks>
        /// Occurs when the title has changed of this instance (<see cref="Title" />) relating
        /// to the active entity.
        /// </remarks>
        event TitleChangedEventHandler TitleChanged;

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

        /// <summary>
        /// Gets or sets the tag.
        /// </summary>
        object Tag { get; set; }
    }
}
