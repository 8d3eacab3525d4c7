using System;
using System.Windows.Forms;

using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The event log of the data replicator on the describe view's data replicator tab (DescribeDataReplicator). Its
    /// content is in no file: the control is declared absent, so giving it the replicated table to show fails with that
    /// reason (which the tab reports); the tab lays it out.
    /// </summary>
    public class DataReplicatorEventLog : UserControl
    {
        public void SetDataSource(ObjectDefinition objectDefinition, string dataContainerAlias)
        {
            throw new NotSupportedException("The data replicator's event log is not part of the source.");
        }
    }
}
