using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

using Infragistics.Win.UltraWinDataSource;
using Infragistics.Win.UltraWinGrid;

using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// The fields of the newer list base that its other fragments set and read and that no fragment declares (written from
  /// their uses: each field's type is the one that its assignments and its property give it).
  /// </summary>
  public abstract partial class ListBase<T0, T1, T2, EF, R, EI>
  {
    // Set-up state of the control: the first activation's set-up still to run (until it completes), the grid still to be
    // bound, activation completed, and the flags that the activation reads.
    private bool dkw = true;
    private bool dkx;
    private bool dky;
    private bool dkz;
    private bool dlg;

    // The controls and components that the list creates when it is first activated.
    private UltraDataSource dla;
    private ToolStrip dlb;
    private ToolStripSplitButton dlc;
    private Infragistics.Win.ToolTip dlf;
    private System.Windows.Forms.Timer dmc;
    private BackgroundWorker dmq;
    private BackgroundWorker dmr;

    // The rows that the list holds.
    private T0 dle;

    // The values of the list's properties (EnableAdd, EnableEdit, EnableDelete, DisableAutoSave, PreventAddToolbars,
    // PreventPaging, CustomToolStripButtons, CustomContextMenuButtons, VersionToolStripMenuItem, LastFetchedVersionRowPK,
    // DocumentManager, IsRefreshing, RefreshInterval).
    private bool dlo;
    private bool? dlp;
    private bool? dlq;
    private bool dlr;
    private bool dls;
    private bool dlt;
    private ToolStripButtonCollection dlu;
    private ContextMenuItemCollection dlv;
    private ToolStripMenuItem dlw;
    private object dlx;
    private IDocumentManager dmn;
    private bool dms;
    private int dmu;

    // The untyped selection and activation events of IListBase.
    private ItemSelectedEventHandler dmo;
    private ItemActivatedEventHandler dmp;

    // Fetching and refreshing: the row position read ahead from, the last refresh and its next time, the last errors.
    private long dmd;
    private DateTime dmf;
    private DateTime dmt;
    private DateTime? dmi;
    private DateTime? dmj;

    // Saving: the original keys of the rows being edited, whether they changed, and the answer to suppressing key mismatch errors.
    private Dictionary<long, object> dmk = new Dictionary<long, object>();
    private bool dml;
    private bool? dmm;

    // The paste menu item of the grid's context menu, and the cell (or none, for the row) that it pastes into.
    private ToolStripMenuItem dmv;
    private UltraGridCell dmw;
  }
}
