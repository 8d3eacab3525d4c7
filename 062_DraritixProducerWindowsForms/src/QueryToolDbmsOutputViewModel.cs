using System;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// A tool pane of the query tool showing the DBMS output written while the document's queries run (written from its
/// callers: QueryToolDocumentViewModel creates and disposes it, QueryToolDbmsOutput shows its store and switches it
/// on and off). While it is on, every DBMS output write of the connection manager goes into its line store.
/// </summary>
public class QueryToolDbmsOutputViewModel : QueryToolToolPaneViewModel, IDisposable
{
    private readonly GlobalState owner;
    private readonly ExecutionOptions executionOptions;
    private readonly DbmsOutputBuffer buffer;
    private ConnectionManager listenedTo;
    private DrabeDexDbmsOutputHelper helper;

    public QueryToolDbmsOutputViewModel(GlobalState owner, ExecutionOptions executionOptions, QueryToolDocumentViewModel document)
        : base(owner, executionOptions, DataContext.Current.Translations.fenladex_querytool_dbms_output, true)
    {
        this.owner = owner;
        this.executionOptions = executionOptions;
        // Key under which the pane's settings are stored.
        SettingsKey = "DbmsOutput";
        Document = document;
        buffer = new DbmsOutputBuffer(owner, executionOptions);
    }

    /// <summary>The document whose DBMS output is shown.</summary>
    public QueryToolDocumentViewModel Document { get; }

    /// <summary>The lines written so far.</summary>
    public DbmsOutputLineStore DbmsOutputStore => buffer.Store;

    /// <summary>Whether the DBMS output of the connection is collected.</summary>
    public bool IsDbmsOutputEnabled => listenedTo != null;

    /// <summary>The view that shows the pane; it hears when the collection is switched.</summary>
    public void SetSqlDbmsOutputHelper(DrabeDexDbmsOutputHelper sqlDbmsOutputHelper)
    {
        helper = sqlDbmsOutputHelper;
    }

    /// <summary>Starts or stops collecting the DBMS output of the current connection.</summary>
    public void SetDbmsOutputEnabled(GlobalState owner, ExecutionOptions executionOptions, bool enabled)
    {
        if (enabled == IsDbmsOutputEnabled)
            return;

        if (enabled)
        {
            listenedTo = DataContext.Current.GetConnectionManager(owner, executionOptions);
            listenedTo.DbmsOutputWritten += ConnectionManager_DbmsOutputWritten;
        }
        else
        {
            listenedTo.DbmsOutputWritten -= ConnectionManager_DbmsOutputWritten;
            listenedTo = null;
        }

        helper?.SetDbmsOutputEnabledUi(enabled);
    }

    private void ConnectionManager_DbmsOutputWritten(object sender, DbmsOutputWriteEventArgs e)
    {
        buffer.Write(owner, executionOptions, e);
    }

    public void Dispose()
    {
        if (listenedTo != null)
        {
            listenedTo.DbmsOutputWritten -= ConnectionManager_DbmsOutputWritten;
            listenedTo = null;
        }

        buffer.Dispose();
    }
}
