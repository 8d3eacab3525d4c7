using System.Data;
using System.Data.Common;
using Draritix.Basics;

namespace Draritix.Data
{
    /// <summary>
    /// Fills a <see cref="DataSet" /> through the select command of the provider, a <see cref="DraritixCommand" />.
    /// </summary>
    public class ObtaRelAdapter : DbDataAdapter
    {
    }

    /// <summary>
    /// Lists the databases defined for the current data context, one row each, in the columns of a data source enumerator.
    /// </summary>
    public class ObtaRelSourceEnumerator : DbDataSourceEnumerator
    {
        public override DataTable GetDataSources()
        {
            DataTable result = new DataTable("DataSources");
            result.Columns.Add("ServerName", typeof(string));
            result.Columns.Add("InstanceName", typeof(string));
            result.Columns.Add("IsClustered", typeof(bool));
            result.Columns.Add("Version", typeof(string));

            GlobalState owner = GlobalState.ForAuto();
            var definedDatabases = DataContext.GetCurrent(owner, ExecutionOptions.Current).ConnectionManager.DefinedDatabases;

            foreach (SerializableDatabaseGroup group in definedDatabases?.DatabaseGroups ?? new System.Collections.Generic.List<SerializableDatabaseGroup>())
            {
                foreach (SerializableDatabase database in group.Databases)
                {
                    result.Rows.Add(database.FullName, null, false, null);
                }
            }

            return result;
        }
    }
}
