/*
 * A WinForms editor panel that shows one field record through a binding source, with labelled text
 * boxes, check boxes, combo boxes and information buttons. A caller hands in the record through
 * SetDataSource, which stores it in currentField and then points fieldBindingSource at it, so
 * anything bound through that source follows the new object. The constructor, SetDataSource and
 * BindDataSource each wrap their work in a try block. Any exception goes to a shared handler,
 * together with two flags read as nonzero integers from a resource blob and a text value. The run
 * click copies textBox1's text into a TaskContext and starts that context's work on the thread
 * pool.
 */
using System;
using System.Windows.Forms;
using Microsoft.VisualStudio.Tools.Applications.Runtime;

using System.Runtime.CompilerServices;
using System.Threading.Tasks;

using Draritix.Configuration;

namespace Draritix.Producer.Control.Editors
{
  public partial class FieldEdit : EditorBase
  {
    /// <summary>
    /// Holds the record most recently passed to SetDataSource, which BindDataSource reads; it stays
    /// null until the first call.
    /// </summary>
    private iea_fields_v currentField;
    /// <summary>
    /// Holds the designer-created components that Dispose releases when the control is disposed
    /// with disposing true.
    /// </summary>
    private System.ComponentModel.IContainer components;
    /// <summary>
    /// Its DataSource is replaced with currentField on each bind, so it never holds more than the
    /// one current record.
    /// </summary>
    private System.Windows.Forms.BindingSource fieldBindingSource;
    private Draritix.Producer.Windows.Forms.InformationButton infoButton1;
    private Draritix.Producer.Windows.Forms.InformationButton infoButton2;
    private Draritix.Producer.Windows.Forms.InformationButton infoButton3;
    private Draritix.Producer.Windows.Forms.InformationButton infoButton4;
    private System.Windows.Forms.TableLayoutPanel mainLayoutPanel;
    private System.Windows.Forms.TextBox textBox1;
    private Draritix.Producer.Windows.Forms.InformationButton infoButton5;
    private Draritix.Windows.Forms.AdvancedLabel advancedLabel1;
    private Draritix.Windows.Forms.AdvancedLabel advancedLabel2;
    private Draritix.Windows.Forms.AdvancedLabel advancedLabel3;
    private Draritix.Windows.Forms.AdvancedLabel advancedLabel4;
    private Draritix.Windows.Forms.AdvancedLabel advancedLabel5;
    private System.Windows.Forms.TableLayoutPanel detailsLayoutPanel;
    private System.Windows.Forms.Label label1;
    private Draritix.Producer.Windows.Forms.InformationButton infoButton6;
    private Draritix.Windows.Forms.AdvancedLabel advancedLabel6;
    private System.Windows.Forms.CheckBox checkBox1;
    private Draritix.Producer.Windows.Forms.InformationButton infoButton7;
    private Draritix.Windows.Forms.AdvancedLabel advancedLabel7;
    private System.Windows.Forms.TextBox textBox2;
    private Draritix.Producer.Windows.Forms.InformationButton infoButton8;
    private Draritix.Windows.Forms.AdvancedLabel advancedLabel8;
    private System.Windows.Forms.CheckBox checkBox2;
    private Draritix.Producer.Windows.Forms.InformationButton infoButton9;
    private Draritix.Windows.Forms.AdvancedLabel advancedLabel9;
    private System.Windows.Forms.TextBox textBox3;
    private Draritix.Producer.Windows.Forms.InformationButton infoButton10;
    private Draritix.Windows.Forms.AdvancedLabel advancedLabel10;
    private System.Windows.Forms.CheckBox checkBox3;
    private Draritix.Producer.Windows.Forms.InformationButton infoButton11;
    private Draritix.Windows.Forms.AdvancedLabel advancedLabel11;
    private System.Windows.Forms.CheckBox checkBox4;
    private Draritix.Producer.Windows.Forms.InformationButton infoButton12;
    private Draritix.Windows.Forms.AdvancedLabel advancedLabel12;
    private System.Windows.Forms.TextBox textBox4;
    private Draritix.Producer.Windows.Forms.InformationButton infoButton13;
    private Draritix.Windows.Forms.AdvancedLabel advancedLabel13;
    private Draritix.Windows.Forms.AdvancedLabel advancedLabel14;
    private Draritix.Producer.Windows.Forms.InformationButton infoButton14;
    private Draritix.Windows.Forms.AdvancedLabel advancedLabel15;
    private System.Windows.Forms.TextBox textBox5;
    private Draritix.Producer.Windows.Forms.InformationButton infoButton15;
    private Draritix.Windows.Forms.AdvancedLabel advancedLabel16;
    private System.Windows.Forms.TextBox textBox6;
    private Draritix.Producer.Windows.Forms.InformationButton infoButton16;
    private Draritix.Windows.Forms.AdvancedLabel advancedLabel17;
    private System.Windows.Forms.TextBox textBox7;
    private Draritix.Producer.Windows.Forms.InformationButton infoButton17;
    private Draritix.Windows.Forms.AdvancedLabel advancedLabel18;
    private System.Windows.Forms.ComboBox comboBox1;
    private Draritix.Producer.Windows.Forms.InformationButton infoButton18;
    private Draritix.Windows.Forms.AdvancedLabel advancedLabel19;
    private System.Windows.Forms.ComboBox comboBox2;
    private Draritix.Producer.Windows.Forms.InformationButton infoButton19;
    private Draritix.Windows.Forms.AdvancedLabel advancedLabel20;
    private System.Windows.Forms.TextBox textBox8;
    private Draritix.Producer.Windows.Forms.InformationButton infoButton20;
    private Draritix.Windows.Forms.AdvancedLabel advancedLabel21;
    private System.Windows.Forms.TextBox textBox9;
    private Draritix.Producer.Windows.Forms.InformationButton infoButton21;
    public FieldEdit()
    {
      // A failure while building the controls is reported rather than thrown, so the constructor
      // still returns even if not every control was created.
      try
      {
        InitializeComponent();
      }
      catch (System.Exception e)
      {
        // Each offset passed to ReadInt32 selects a stored integer, which becomes a flag by
        // comparing it with zero.
        bool handled = Draritix.Producer.Control.Utility.Current.HandleUnexpectedException(e, Lookups.ResourceBlob.ReadInt32(12296) != 0, null, Lookups.ResourceBlob.ReadInt32(12300) != 0, Lookups.StringHolder.Text);
      }
    }

    public void SetDataSource(Draritix.Producer.Control.ModelCache modelCache, iea_models_v model, iea_fields_v @field)
    {
      try
      {
        // The field must be stored before binding because BindDataSource reads currentField rather
        // than taking a parameter; swapping these two lines would bind the previous record
        // instead.
        currentField = @field;
        BindDataSource();
      }
      catch (System.Exception e)
      {
        // Uses the same reporting path as the constructor, with its own pair of resource offsets.
        bool handled = Draritix.Producer.Control.Utility.Current.HandleUnexpectedException(e, Lookups.ResourceBlob.ReadInt32(8340) != 0, null, Lookups.ResourceBlob.ReadInt32(8344) != 0, Lookups.StringHolder.Text);
      }
    }

    private void BindDataSource()
    {
      try
      {
        // Assigning a new DataSource makes the binding source rebind to this object, so bound
        // controls show the newly set record.
        fieldBindingSource.DataSource = currentField;
      }
      catch (System.Exception e)
      {
        // Binding failures get a separate offset pair from SetDataSource's, so each call site
        // passes its own flags.
        bool handled = Draritix.Producer.Control.Utility.Current.HandleUnexpectedException(e, Lookups.ResourceBlob.ReadInt32(8348) != 0, null, Lookups.ResourceBlob.ReadInt32(8352) != 0, Lookups.StringHolder.Text);
      }
    }

    /// <summary>
    /// Captures textBox1's text on the UI thread before handing off, because the work then runs on
    /// a thread pool thread that should not read WinForms controls directly; Owner gives the
    /// context a reference back to this editor.
    /// </summary>
    private void HandleRunClick(object sender, System.EventArgs e)
    {
      TaskContext context = new TaskContext();
      context.Owner = this;
      context.OriginalText = textBox1.Text;
      // Task.Run with a Func<Task> runs the async method and unwraps its task; the handler returns
      // as soon as the work is queued, so the click does not block the UI.
      System.Threading.Tasks.Task task = System.Threading.Tasks.Task.Run(new System.Func<System.Threading.Tasks.Task>(context.RunAsync));
    }

    /// <summary>
    /// Managed components are released only when disposing is true, not on the finalizer path, and
    /// base.Dispose runs last in both cases.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing)
      {
        if (components != null)
        {
          components.Dispose();
        }
      }

      base.Dispose(disposing);
    }
  }
}
