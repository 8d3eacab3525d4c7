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
    private bool mustInitialize = true;
    private bool mustBindGrid;
    private bool isDataSourceSet;
    private bool isActivated;
    private bool userRightsChanged;

    // The controls and components that the list creates when it is first activated.
    private UltraDataSource ultraDataSource;
    private ToolStrip listToolStrip;
    private ToolStripSplitButton refreshSplitButton;
    private Infragistics.Win.ToolTip gridToolTip;
    private System.Windows.Forms.Timer readAheadTimer;
    private BackgroundWorker refreshWaitWorker;
    private BackgroundWorker applyRefreshWorker;

    // The rows that the list holds.
    private T0 rowCollection;

    // The values of the list's properties (EnableAdd, EnableEdit, EnableDelete, DisableAutoSave, PreventAddToolbars,
    // PreventPaging, CustomToolStripButtons, CustomContextMenuButtons, VersionToolStripMenuItem, LastFetchedVersionRowPK,
    // DocumentManager, IsRefreshing, RefreshInterval).
    private bool enableAdd;
    private bool? enableEdit;
    private bool? enableDelete;
    private bool disableAutoSave;
    private bool preventAddToolbars;
    private bool preventPaging;
    private ToolStripButtonCollection customToolStripButtonCollection;
    private ContextMenuItemCollection customContextMenuItemCollection;
    private ToolStripMenuItem versionToolStripMenuItem;
    private object lastFetchedVersionRowPK;
    private IDocumentManager currentDocumentManager;
    private bool refreshInProgress;
    private int refreshIntervalSeconds;

    // The untyped selection and activation events of IListBase.
    private ItemSelectedEventHandler itemSelectedHandler;
    private ItemActivatedEventHandler itemActivatedHandler;

    // Fetching and refreshing: the row position read ahead from, the last refresh and its next time, the last errors.
    private long readAheadRowIndex;
    private DateTime lastTitleRefreshUtc;
    private DateTime nextRefreshUtc;
    private DateTime? lastErrorReportUtc;
    private DateTime? lastErrorPopupUtc;

    // Saving: the original keys of the rows being edited, whether they changed, and the answer to suppressing key mismatch errors.
    private Dictionary<long, object> originalRowKeys = new Dictionary<long, object>();
    private bool rowKeysChanged;
    private bool? suppressKeyMismatchErrors;

    // The paste menu item of the grid's context menu, and the cell (or none, for the row) that it pastes into.
    private ToolStripMenuItem pasteMenuItem;
    private UltraGridCell pasteTargetCell;
  }
}
