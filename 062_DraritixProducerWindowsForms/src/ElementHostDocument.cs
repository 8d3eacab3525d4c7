/*
 * Hosts a WPF element inside a Windows Forms document and acts as the document manager for that
 * element when the element is itself a document. Activation state is kept in a flag and passed on
 * to the child. A new child is bound to this host and is activated if the host is active. The tool
 * strip and status strip members forward to the outer document manager set by Initialize.
 */
using System;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Document for WPF elements.
/// </summary>
public class ElementHostDocument : ElementHost, IDocumentManager, IDocument
{
  private GlobalState owner;

  public ElementHostDocument()
  {
    owner = GlobalState.ForWinForms(this, nameof(ElementHostDocument));

    ChildChanged += ElementHostDocument_ChildChanged;
  }

  /// <summary>
  /// Hand the document manager over from the previous child to the new child.
  /// </summary>
  private void ElementHostDocument_ChildChanged(
    object sender,
    ChildChangedEventArgs e)
  {
    // The old child is deactivated and detached only while the host is active; an inactive host
    // just drops it and leaves its manager in place.
    if (activated)
    {
      // Deactivate the old child.
      var oldChild = e.PreviousChild as IDocument;

      if (oldChild != null)
      {
        oldChild.Deactivate();
        oldChild.Initialize(null);
      }
    }

    var child = Child as IDocument;

    if (child != null)
    {
      // The child gets this host as its manager, so its tool strip lookups reach the outer manager
      // through the forwarding properties below.
      child.Initialize(this);

      if (activated) child.Activate();
    }
  }

  private bool activated;

  public void Activate()
  {
    var child = Child as IDocument;

    if (child != null)
    {
      child.Activate();
    }

    activated = true;
  }

  public bool Deactivate()
  {
    var child = Child as IDocument;

    // A child can refuse to deactivate; the flag then stays set and false is returned to the
    // caller. With no child the host always agrees.
    var ret = child == null ? true : child.Deactivate();

    if (ret) activated = false;

    return (ret);
  }

  public void Initialize(IDocumentManager documentManager)
  {
    DocumentManager = documentManager;
  }

  private IDocumentManager documentManager;

  /// <summary>
  /// Document manager or null.
  /// </summary>
  public IDocumentManager DocumentManager
  {
    get => (documentManager);
    private set => documentManager = value;
  }

  /// <summary>
  /// Never serialize the document manager.
  /// </summary>
  /// <returns>Always false.</returns>
  public bool ShouldSerializeDocumentManager()
  {
    return (false);
  }

  /// <summary>
  /// Refresh the content by activating again when active.
  /// </summary>
  public void RefreshContent(
    GlobalState owner, ExecutionOptions executionOptions)
  {
    try
    {
      if (activated)
        Activate();
    }
    catch (Exception ex)
    {
      ApplicationErrorHelper.HandleUnexpectedException(
        owner, executionOptions, null, ex, false, null
      );
    }
  }

  public ToolStripPanel BottomToolStripPanel
  {
    get
    {
      // This is null until Initialize gives a manager, or after Initialize is called with null.
      return DocumentManager?.BottomToolStripPanel;
    }
  }

  public ToolStripPanel DefaultToolStripPanel
  {
    get
    {
      return DocumentManager?.DefaultToolStripPanel;
    }
  }

  public ToolStripPanel LeftToolStripPanel
  {
    get
    {
      return DocumentManager?.LeftToolStripPanel;
    }
  }

  public ToolStripPanel RightToolStripPanel
  {
    get
    {
      return DocumentManager?.RightToolStripPanel;
    }
  }

  public StatusStrip StatusStrip
  {
    get
    {
      return DocumentManager?.StatusStrip;
    }
  }

  public ToolStripContentPanel ToolStripContentPanel
  {
    get
    {
      return DocumentManager?.ToolStripContentPanel;
    }
  }

  public ToolStripPanel TopToolStripPanel
  {
    get
    {
      return DocumentManager?.TopToolStripPanel;
    }
  }
}
