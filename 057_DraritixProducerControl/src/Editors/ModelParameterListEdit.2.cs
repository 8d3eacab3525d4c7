using System;
using System.Collections.Generic;

using Draritix.Basics;
using Draritix.Producer.Control.Editors;


namespace Draritix.Producer.Control.Editors;

/// <summary>
/// Editor to change the values of user parameters.
/// </summary>
public class ModelParameterListEdit : EditorBase
{
  /// <summary>
  /// Created only in InitializeComponent and docked to fill the editor; SetDataSource passes
  /// everything on to it.
  /// </summary>
  private ModelParameterList parameterList1;

  /// <summary>
  /// Creates a new parameter list editor.
  /// </summary>
  public
    ModelParameterListEdit()
  {
    // Construction errors are reported rather than thrown, so the editor object is still created
    // even if its layout fails.
    try
    {
      InitializeComponent();
    }
    catch (Exception exception)
    {
      ApplicationErrorHelper.HandleUnexpectedException(ownerClass, executionOptionsClass, null, exception);
    }
  }

  /// <summary>
  /// Sets the parameters based on model and parameters of a job.
  /// </summary>
  /// <param name="owner">Owning item.</param>
  /// <param name="executionOptions">Execution options.</param>
  /// <param name="modelCache">Model structure cache.</param>
  /// <param name="model">Model to show.</param>
  /// <param name="parameters">List of parameters to show.</param>
  public void
    SetDataSource(GlobalState owner, ExecutionOptions executionOptions, ModelCache modelCache, iea_models_v model, List<iea_parameters_v> parameters)
  {
    try
    {
      // All loading is delegated to the inner list, so any failure while filling it is reported
      // with the caller's owner and options. If construction failed, this field may still be null;
      // the resulting exception is also reported here.
      parameterList1.SetDataSource(owner, executionOptions, modelCache, model, parameters);
    }
    catch (Exception exception)
    {
      ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
    }
  }

  #region Component Designer generated code
  /// <summary>
  /// Required method for Designer support - do not modify
  /// the contents of this method with the code editor.
  /// </summary>
  private void
    InitializeComponent()
  {
    parameterList1 = new();
    SuspendLayout();
    // 
    // parameterList1 
    // 
    parameterList1.Dock          = System.Windows.Forms.DockStyle.Fill;
    parameterList1.Location      = new(0, 0);
    parameterList1.Name          = "parameterList1";
    parameterList1.Size          = new(700, 650);
    parameterList1.TabIndex      = 0;
    // 
    // parameterListEdit
    // 
    AutoScaleDimensions = new(6F, 13F);
    AutoScaleMode       = System.Windows.Forms.AutoScaleMode.Font;
    Controls.Add(parameterList1);
    Name                =  "parameterListEdit";
    Size                =  new(700, 650);
    ResumeLayout(false);
  }
  #endregion
}
