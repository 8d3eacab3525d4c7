/*
 * Read-only holder for what a list view needs: the data URL, the column set, whether showing all
 * items is allowed, and a format value. Each getter returns its constructor argument unchanged,
 * and nothing is checked, so nulls pass straight through.
 */
using System.Collections.Generic;

namespace Draritix.Cloud.Shared.Models
{
    public class ListViewModel
    {
        private readonly string _dataTablesApiUrl;
        private readonly IEnumerable<IDataTablesColumn> _columns;
        private readonly bool _enableShowAllItems;
        private readonly DataTablesFormat _format;

        public ListViewModel(string dataTablesApiUrl, IEnumerable<IDataTablesColumn> columns, bool enableShowAllItems, DataTablesFormat format)
        {
            _dataTablesApiUrl = dataTablesApiUrl;
            _columns = columns;
            _format = format;
            _enableShowAllItems = enableShowAllItems;
        }

        public string DataTablesApiUrl => _dataTablesApiUrl;

        public IEnumerable<IDataTablesColumn> Columns => _columns;

        public bool EnableShowAllItems => _enableShowAllItems;

        public DataTablesFormat Format => _format;
    }
}
