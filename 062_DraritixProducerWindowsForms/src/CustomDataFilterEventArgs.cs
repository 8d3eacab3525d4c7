/*
 * Wraps an Infragistics editor data-filter conversion argument object so that a handler receives
 * it together with the owning global state, the execution options and a free Tag value. Every read
 * of a wrapped member first checks the inner arguments for null. If the wrapper was built with
 * null arguments, reads return null, false or the zero enum value instead of throwing, and the
 * Handled and IsValid setters discard what is assigned.
 */
using Draritix.Basics;



using Infragistics.Win;



using System;



namespace Draritix.Producer.Windows.Forms;



/// <summary>

/// Event arguments of a (whatever) custom data filter.

/// </summary>

public class CustomDataFilterEventArgs

{

  // ----------------------------------------------------------------------

  /// <summary>

  /// Constructor.

  /// </summary>

  /// <param name="owner">The owning global state. Required for diagnostics, tracing, profiling and mailing.</param>

  /// <param name="executionOptions">Options to control the execution instance.</param>

  public CustomDataFilterEventArgs(GlobalState owner, ExecutionOptions executionOptions, EditorDataFilterConvertArgs e, object tag)

  {

    Owner            = owner;

    ExecutionOptions = executionOptions;

    // Kept private and reached only through the properties below. Handled and IsValid write back
    // into this same object, so the code that raised the conversion sees changes made through the
    // wrapper.
    _innerEventArgs  = e;

    Tag              = tag;

  }

  

  // ----------------------------------------------------------------------

  /// <summary>

  /// The owning global state.

  /// </summary>

  public GlobalState Owner { get; }



  // ----------------------------------------------------------------------

  /// <summary>

  /// Optional options to control the execution instance.

  /// </summary>

  public ExecutionOptions ExecutionOptions { get; }



  // ----------------------------------------------------------------------

  private EditorDataFilterConvertArgs _innerEventArgs;

  

  // ----------------------------------------------------------------------

  public object Context

  {

    get

    {

      return _innerEventArgs?.Context;

    }

  }



  // ----------------------------------------------------------------------

  public Type DestinationType

  {

    get

    {

      return _innerEventArgs?.TargetType;

    }

  }



  // ----------------------------------------------------------------------

  public ConversionDirection Direction

  {

    get

    {

      // With no inner arguments this yields the zero value of the enum, not a real direction.
      return _innerEventArgs?.Direction ?? default;

    }

  }

  // ----------------------------------------------------------------------

  public EmbeddableEditorBase Editor

  {

    get

    {

      return _innerEventArgs?.Editor;

    }

  }



  // ----------------------------------------------------------------------

  public bool Handled

  {

    get

    {

      return _innerEventArgs?.Handled ?? false;

    }
    set

    {

      // Without inner arguments the assignment is dropped, so a later read still returns false.
      if (_innerEventArgs != null)

      {

        _innerEventArgs.Handled = value;

      }

    }
  }



  // ----------------------------------------------------------------------

  public bool IsValid

  {

    get

    {

      return _innerEventArgs?.IsValid ?? false;

    }

    set

    {

      if (_innerEventArgs != null)

      {

        _innerEventArgs.IsValid = value;

      }

    }
  }
  

  // ----------------------------------------------------------------------

  public object Value

  {

    get

    {

      return _innerEventArgs?.Value;

    }

  }



  // ----------------------------------------------------------------------

  public object Tag { get; set; }

}
