/*
 * A fixed-size, topmost dialog shown while a calculation retrieves data, holding a message line
 * that UpdateWaitingSeconds refreshes with the elapsed seconds, a hint and a stop button. A click
 * asks CalculationAbort to stop the calculation for the owner and options captured at
 * construction, then hides the dialog; failures are traced rather than thrown.
 */
using System;
using System.Drawing;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

using Draritix.Basics;

using JetBrains.Annotations;

namespace Draritix.Producer.Control
{
  /// <summary>
  /// Dialog for showing when retrieving data.
  /// </summary>
  internal sealed class CalculationForm : Form
  {
    /// <inheritdoc />
    [UsedImplicitly]
    internal CalculationForm(
      [NotNull] GlobalState     owner
     , ExecutionOptions executionOptions)
    {
      // Kept so that the stop button, clicked later, addresses the same calculation this dialog
      // was opened for.
      this.owner = owner;
      this.executionOptions = executionOptions;

      Text = Data.DataContext.Current.Translations.fenladex_control_calculating_sentence;

      // A fixed border, no control box and no taskbar entry leave the stop button as the dialog's
      // visible action, and TopMost keeps it above other windows while the work runs.
      FormBorderStyle = FormBorderStyle.FixedDialog;
      ControlBox = false;
      MaximizeBox = false;
      MinimizeBox = false;
      ShowInTaskbar = false;
      StartPosition = FormStartPosition.CenterScreen;
      TopMost = true;
      ClientSize = new Size(460, 130);

      txtMessage = new Label();
      txtMessage.AutoSize = false;
      txtMessage.Location = new Point(12, 15);
      txtMessage.Size = new Size(436, 20);
      txtMessage.Text = String.Empty;

      var lblRequest = new Label();
      lblRequest.AutoSize = false;
      lblRequest.Location = new Point(12, 42);
      lblRequest.Size = new Size(436, 40);
      lblRequest.Text = Data.DataContext.Current.Translations.fenladex_control_stop_calculation_hint;

      var btnRequest = new Button();
      btnRequest.Location = new Point(348, 92);
      btnRequest.Size = new Size(100, 26);
      btnRequest.Text = Data.DataContext.Current.Translations.fenladex_control_stop_calculation;
      btnRequest.Click += btnRequest_Click;

      Controls.Add(txtMessage);
      Controls.Add(lblRequest);
      Controls.Add(btnRequest);

      // Making the stop button the accept button lets Enter send the same abort request as a
      // click.
      AcceptButton = btnRequest;
    }

    internal void UpdateWaitingSeconds(
       [NotNull] GlobalState       owner
     , ExecutionOptions      executionOptions
     , TimeSpan              waitingTime)
    {
      // The cast to long truncates toward zero, so a waiting time of 12.9 seconds is shown as 12.
      txtMessage.Text = StringifyFormat.FormatSafe(Data.DataContext.Current.Translations.fenladex_control_retrieving_data_par1, (long) waitingTime.TotalSeconds);
    }

    private void btnRequest_Click(object sender, EventArgs e)
    {
      try
      {
        CalculationAbort.RequestAbort(owner, executionOptions, CalculationAbortReason.StopRequested);
        // Hide runs only after RequestAbort returns, so if the request throws, the dialog stays
        // visible and the error is traced instead of escaping the click handler.
        Hide();
      }
      catch (Exception ex)
      {
        DraritixTrace.WriteLine(
          owner
        , executionOptions
        , $"Requesting the calculation to stop failed with: {ex}."
        , "itgencab014"
        , null
        , null
        , null
        , null
        , LoggingLevel.Error
        , LoggingTags.ExceptionHandlingTags
        );
      }
    }

    private readonly GlobalState owner;
    private readonly ExecutionOptions executionOptions;
    private readonly Label txtMessage;
  }
}
