using System;
using Draritix.Producer.Control.ExceptionHandling;
using Draritix.Producer.Windows.Forms.ExceptionHandling;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using System.Reflection;
using Draritix.Producer.Windows.Forms.ImageMapping;
using System.Threading.Tasks;


namespace Draritix.Producer.Control.Editors
{
    /// <summary>
    /// Editor based on the built-in TextBox editor, which has feature support for translations.
    /// </summary>
    public partial class FieldEdit : EditorBase
    {
        private sealed class TaskContext
        {
            public String OriginalText;
            public FieldEdit Owner;

            /// <summary>
            /// Shows the translation of the text once the text has stayed unchanged for a short delay.
            /// </summary>
            public async Task RunAsync()
            {
                try
                {
                    await Task.Delay(100);

                    // If the text changed during the delay, nothing is shown, so only text
                    // unchanged for 100 ms is looked up.
                    if (String.Equals(Owner.textBox1.Text, OriginalText))
                    {
                        String lTranslatedText = Draritix.Producer.Data.DataContext.Current.GetTranslation(Owner.textBox1.Text);
                        // Invoke updates the label on the control's owning thread; it throws once
                        // the control is disposed, and the catch reports that.
                        Owner.Invoke(new MethodInvoker(delegate { Owner.label1.Text = lTranslatedText; }));
                    }
                }
                catch (Exception e)
                {
                    // Otherwise exceptions would stay only in the returned Task.
                    Utility.Current.HandleUnexpectedException(e,
                        true, null, false, "");
                }
            }
        }
    }
}
