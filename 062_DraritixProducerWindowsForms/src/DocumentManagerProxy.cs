/*
 * Stands in for another document manager. It holds the wrapped manager, a status strip, five tool
 * strip panels, a content panel and an optional tool strip container, all passed to the
 * constructor and not reassigned anywhere in this class. The strip and panel properties return
 * these stored references as they are. RefreshContent hands its owner and execution options
 * unchanged to the wrapped manager, so refresh behaviour is whatever that manager implements.
 */
using Draritix.Basics;

using Draritix.Data;



using System.Windows.Forms;





namespace Draritix.Producer.Windows.Forms;



/// <summary>

/// Proxy for a document manager.

/// </summary>

public class DocumentManagerProxy : IDocumentManager

{

  //---------------------------------------------------------------------

  private IDocumentManager documentManager;

  private System.Windows.Forms.ToolStripContainer topToolStripContainer;

  private System.Windows.Forms.StatusStrip statusBarStrip;

  private System.Windows.Forms.ToolStripPanel defaultToolStripPanel;

  private System.Windows.Forms.ToolStripPanel bottomToolStripPanel;

  private System.Windows.Forms.ToolStripPanel leftToolStripPanel;

  private System.Windows.Forms.ToolStripPanel rightToolStripPanel;

  private System.Windows.Forms.ToolStripPanel topToolStripPanel;

  private System.Windows.Forms.ToolStripContentPanel toolStripContentPanel;



  //---------------------------------------------------------------------



  /// <summary>

  /// Default constructor

  /// </summary>

  public DocumentManagerProxy(

    IDocumentManager                   docManager,

    System.Windows.Forms.StatusStrip         statusStrip,

    System.Windows.Forms.ToolStripPanel      defaultToolStripPanel,

    System.Windows.Forms.ToolStripPanel      bottomToolStripPanel,

    System.Windows.Forms.ToolStripPanel      leftToolStripPanel,

    System.Windows.Forms.ToolStripPanel      rightToolStripPanel,

    System.Windows.Forms.ToolStripPanel      topToolStripPanel,

    System.Windows.Forms.ToolStripContentPanel toolStripContentPanel,

    System.Windows.Forms.ToolStripContainer  tsContainer = null)

  {

    // No null check is made here. RefreshContent dereferences this field, so a null manager only
    // fails once a refresh is requested.
    documentManager = docManager;



    topToolStripContainer = tsContainer;

    statusBarStrip        = statusStrip;



    // The parameters have the same names as the fields, so the this. qualifier is needed to assign
    // the fields instead of assigning each parameter to itself.
    this.defaultToolStripPanel = defaultToolStripPanel;

    this.bottomToolStripPanel  = bottomToolStripPanel;

    this.leftToolStripPanel    = leftToolStripPanel;

    this.rightToolStripPanel   = rightToolStripPanel;

    this.topToolStripPanel     = topToolStripPanel;

    this.toolStripContentPanel = toolStripContentPanel;

  }



  //---------------------------------------------------------------------



  public System.Windows.Forms.StatusStrip StatusStrip

  {

    // Returns the strip received as the statusStrip constructor argument, which is stored under
    // the field name statusBarStrip.
    get { return statusBarStrip; }

  }





  public System.Windows.Forms.ToolStripPanel DefaultToolStripPanel

  {

    get { return defaultToolStripPanel; }

  }





  public System.Windows.Forms.ToolStripPanel BottomToolStripPanel

  {

    get { return bottomToolStripPanel; }

  }





  public System.Windows.Forms.ToolStripPanel LeftToolStripPanel

  {

    get { return leftToolStripPanel; }

  }





  public System.Windows.Forms.ToolStripPanel RightToolStripPanel

  {

    get { return rightToolStripPanel; }

  }





  public System.Windows.Forms.ToolStripPanel TopToolStripPanel

  {

    get { return topToolStripPanel; }

  }





  public System.Windows.Forms.ToolStripContentPanel ToolStripContentPanel

  {

    // Returns the content panel that was passed to the constructor.
    get { return toolStripContentPanel; }

  }
  

  public void RefreshContent(GlobalState owner, ExecutionOptions executionOptions)

  {

    // Passes both arguments through unchanged; the proxy adds no work before or after the call.
    documentManager.RefreshContent(

      owner,

      executionOptions);

  }
}
