using System.Collections.Generic;

namespace Draritix.Web.Core.Lists
{
    /// <summary>
    /// Viewmodel to render an interactive client side list.
    /// </summary>
    public class ListViewModel
    {
        /// <summary>
        /// No argument is checked for null here.
        /// </summary>
        public ListViewModel(string listApiUrl, IEnumerable<IListColumn> columns, bool enableShowAllItems, ListFormat format)
        {
            ListApiUrl = listApiUrl;
            Columns = columns;
            Format = format;
            EnableShowAllItems = enableShowAllItems;
        }

        public string ListApiUrl { get; }

        public IEnumerable<IListColumn> Columns { get; }

        public bool EnableShowAllItems { get; }

        public ListFormat Format { get; }

        /// <summary>Short note shown below the list.</summary>
        public string ScopeNote { get; init; }

        /// <summary>Use local row data.</summary>
        public bool LocalRows { get; init; }

        /// <summary>
        /// Prefix for the element ids of this list, so that several lists can
        /// coexist on one page without side effects.
        /// </summary>
        public string IdPrefix { get; init; }

        /// <summary>Title of the list.</summary>
        public string Title { get; init; }

        /// <summary>Optional selection texts; null leaves the list without selection options.</summary>
        public ListSelectionTexts Selection { get; init; }
    }
}
