/*
 * Bundles the grid editor's conversion arguments with a caller-supplied tag, so a
 * CustomDataFilterEventHandler receives both in one object. Each property reads from or writes
 * through to the wrapped arguments; when they are null, getters return a default (null, false or
 * ConvertFromString) and setters do nothing.
 */
using System;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;

namespace Draritix.Producer.Windows.Forms
{
  public class CustomDataFilterEventArgs
  {
    public CustomDataFilterEventArgs(EditorDataFilterConvertArgs e, object tag)
    {
      InternalEventArgs = e;
      Tag               = tag;
    }

    private EditorDataFilterConvertArgs InternalEventArgs { get; set; }

    public object Context
    {
      get
      {
        if (InternalEventArgs != null)
        {
          return InternalEventArgs.Context;
        }

        return null;
      }
    }

    public Type DestinationType
    {
      get
      {
        if (InternalEventArgs != null)
        {
          return InternalEventArgs.DestinationType;
        }

        return null;
      }
    }

    public ConversionDirection Direction
    {
      get
      {
        if (InternalEventArgs != null)
        {
          return InternalEventArgs.Direction;
        }

        // This is only a fallback when no arguments are wrapped; it does not mean a conversion
        // from string was detected.
        return ConversionDirection.ConvertFromString;
      }
    }

    public EmbeddableEditorBase Editor
    {
      get
      {
        if (InternalEventArgs != null)
        {
          return InternalEventArgs.Editor;
        }

        return null;
      }
    }

    public bool Handled
    {
      get
      {
        if (InternalEventArgs != null)
        {
          return InternalEventArgs.Handled;
        }

        return false;
      }

      // The value reaches the wrapped arguments, so the editor sees it; without wrapped arguments
      // it is dropped and the getter keeps returning false.
      set
      {
        if (InternalEventArgs != null)
        {
          InternalEventArgs.Handled = value;
        }
      }
    }

    public bool IsValid
    {
      get
      {
        if (InternalEventArgs != null)
        {
          return InternalEventArgs.IsValid;
        }

        return false;
      }
      set
      {
        if (InternalEventArgs != null)
        {
          InternalEventArgs.IsValid = value;
        }
      }
    }

    /// <summary>
    /// Read-only, because the handler returns its converted value instead of assigning it here.
    /// </summary>
    public object Value
    {
      get
      {
        if (InternalEventArgs != null)
        {
          return InternalEventArgs.Value;
        }

        return null;
      }
    }

    public object Tag { get; set; }
  }
}
