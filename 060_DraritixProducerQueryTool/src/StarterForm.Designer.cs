using Draritix.Configuration;
using Draritix.Producer.Data;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DataContext=Draritix.Producer.Data.DataContext;

namespace Draritix.Producer.QueryTool
{
  public class StarterForm : Form
  {
    // The state and options of the start's calls (the form has no caller that hands them).
    private static readonly Draritix.Basics.GlobalState owner = Draritix.Basics.GlobalState.ForAuto(nameof(StarterForm));

    private static readonly Draritix.Basics.ExecutionOptions executionOptions = Draritix.Data.ProducerExecutionOptions.GetExecutionOptions(owner, null);

    private ApplicationContext applicationContext;

    public StarterForm(ApplicationContext applicationContext)
    {
      InitializeComponent();

      this.applicationContext = applicationContext;

      Text = Utility.Current.
        ApplicationName;

      Icon = Utility.Current.
        ApplicationIcon;

      // The translations of the user's language are made and loaded (the utility's translations file of another version).
      Utility.Current.
        CreateAndLoadTranslations(owner, executionOptions);
    }

    protected override void OnShown(EventArgs e)
    {
      base.OnShown(e);

      try
      {
        var sfn = Utility.Current.UsedSettingsFileName;

        if ( ! String.IsNullOrEmpty(sfn) )
          Draritix.Data.DataContextProvider.Current.
            ReadSettingsFromFile(sfn);
      }
      catch ( Exception ex )
      {
        Utility.Current.
          HandleUnexpectedException(ex, false);
      }

      try
      {
        var keyboard = new Microsoft.VisualBasic.Devices.Keyboard();

        if ( ( keyboard.CtrlKeyDown ||
               Draritix.Data.DataContextProvider.Current.Connections.Count == 0 ) )
        {
          var cf = new Windows.Forms.ConfigurationForm();

          if ( cf.ShowDialog() != DialogResult.OK )
          {
            Close();

            return;
          }
        }
      }
      catch ( Exception ex )
      {
        Utility.Current.
          HandleUnexpectedException(ex, false);
      }

      try
      {
        DataContext.Current.
          GetConnectionManager(owner, executionOptions).
          DelayedLogOn +=
          (sender1, e1) =>
          {
            try
            {
              var userName = e1.CredentialsContainer?.FirstOrDefault().Value?.UserLogOnCode;

              var externalJobId = String.
                Format("IQ-{0}-{1}",
                       Utility.Current.
                         FullHostName,
                       DateTime.
                         Now.
                         ToString("yyyyMMddHHmmss"));

              var sc = Draritix.Data.
                DataContextProvider.Current.
                ActiveConnection;

              var isDbConnection = sc != null &&
                                   sc.AuthenticationMode == Draritix.Data.AuthenticationMode.Database;

              var softwareVersionText = String.
                Format("{0} ({1})",
                       Utility.Current.
                         ApplicationName,
                       Utility.Current.
                         CurrentVersion);

              var sw = DateTime.Now;

              try
              {
                sw = DateTime.Now;

                Draritix.Data.
                  DataContextProvider.Current.
                  FireEvent(Draritix.Data.EventType.StatusReport,
                            DataContext.Current.Translations.
                              fenladex_logging_on);

                if ( ! isDbConnection )
                {
                  var ipAddress = Draritix.Basics.BaseSystemHelper.GetIpV6AddressDeviceInternal(e1.Owner, e1.ExecutionOptions, DataContext.Current.GetConnectionManager(owner, executionOptions));

                  Trace.WriteLine(String.Format("Connect using restricted login as {0} from IP {1}.", userName, ipAddress));

                  DataContext.Current.
                    ActionProcedures.
                    RestrictedAccessLogOn(e1.Owner, e1.ExecutionOptions,
                                          softwareVersionText,
                                          "Login",
                                          userName,
                                          e1.CredentialsContainer?.FirstOrDefault().Value?.Password,
                                          "Login",
                                          ipAddress,
                                          Utility.Current.
                                            FullHostName,
                                          "N/A",
                                          externalJobId,
                                          UserSettings.GetAutoLogOn(owner, executionOptions),
                                          null,
                                          Utility.Current.ApplicationName,
                                          Utility.Current.CurrentVersion,
                                          Environment.UserName);
                }
                else
                {
                  userName = DataContext.
                    Current.
                    ActionProcedures.
                    GetCurrentUserName();

                  Debug.Assert(!String.IsNullOrEmpty(userName),
                               "The username for a direct database connection can not be determined.");
                }

                Trace.WriteLine(String.Format("Action {0} took {1:N0} ms.",
                                              "Restricted logon",
                                              (DateTime.Now - sw).
                                                TotalMilliseconds));

                sw = DateTime.Now;

                Draritix.Data.
                  DataContextProvider.Current.
                  FireEvent(Draritix.Data.EventType.StatusReport,
                            DataContext.Current.Translations.
                              fenladex_checking_compatibility);

                DataContext.Current.ActionProcedures.ExecuteLogonChecks(e1.Owner, e1.ExecutionOptions,
                                                                        "fenladex_querytool",
                                                                        Utility.Current.UsedSettingsFileName,
                                                                        Utility.Current.ConnectionName,
                                                                        null,
                                                                        Utility.Current.UserNameWithDomain,
                                                                        Utility.Current.FullHostName,
                                                                        softwareVersionText,
                                                                        "Login",
                                                                        null, null);

                Trace.WriteLine(String.Format("Action {0} took {1:N0} ms.",
                                              "Executing logon checks",
                                              (DateTime.Now - sw).
                                                TotalMilliseconds));

                sw = DateTime.Now;

                Draritix.Data.
                  DataContextProvider.Current.
                  FireEvent(Draritix.Data.EventType.StatusReport,
                            DataContext.Current.Translations.
                              fenladex_checking_license);

                Utility.Current.CheckLicense();

                Trace.WriteLine(String.Format("Action {0} took {1:N0} ms.",
                                              "Checking license",
                                              (DateTime.Now - sw).
                                                TotalMilliseconds));
              }
              catch
              {
                if ( ! isDbConnection )
                  throw;
              }

              try
              {
                if ( ! String.IsNullOrEmpty(userName) )
                  Utility.Current.
                    SetCurrentUser();
              }
              catch
              {
                if ( ! isDbConnection )
                  throw;
              }

              return;
            }
            catch ( Exception ex1 )
            {
              Utility.Current.
                HandleUnexpectedException(ex1, false);

              // A refused log-on fails the open (044's DelayedLogOn is an EventHandler).
              throw;
            }
          };

        if ( Utility.Current.
             CheckConnection(false,
                             false) )
        {
          var qm = new Windows.Forms.QueryToolForm();
          applicationContext.MainForm = qm;
          qm.SetDataSource(true);
          qm.Show();

          qm.
            FormClosing +=
            (sender1, e1) => { DataContext.Current.SaveTranslations(); };
        }

        Close();
      }
      catch ( Exception ex )
      {
        Utility.Current.HandleUnexpectedException(ex, false);
      }
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      if ( disposing && ( components != null ) )
      {
        components.
          Dispose();
      }

      base.
        Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required method for Designer support - do not modify
    /// the contents of this method with the code editor.
    /// </summary>
    private void InitializeComponent()
    {
      this.label1 = new System.Windows.Forms.Label();
      this.progressBar1 = new System.Windows.Forms.ProgressBar();
      this.SuspendLayout();

      // 
      // label1
      // 
      this.label1.Anchor =
        ( ( (AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right) );

      this.label1.Location = new System.Drawing.Point(12, 9);

      this.label1.Name = "label1";

      this.label1.Size = new System.Drawing.Size(360, 23);

      this.label1.TabIndex = 0;

      this.label1.Text = "Connecting...";

      this.label1.TextAlign = System.Drawing.ContentAlignment.TopCenter;
      // 
      // progressBar1
      // 
      this.progressBar1.Location = new System.Drawing.Point(12, 45);

      this.progressBar1.Name = "progressBar1";

      this.progressBar1.Size = new System.Drawing.Size(360, 23);

      this.progressBar1.Style = ProgressBarStyle.Marquee;

      this.progressBar1.TabIndex = 1;
      // 
      // StarterForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);

      this.AutoScaleMode = AutoScaleMode.Font;

      this.ClientSize = new System.Drawing.Size(384, 81);

      this.ControlBox = false;

      this.Controls.Add(this.progressBar1);

      this.Controls.Add(this.label1);

      this.Name = "StarterForm";

      this.Text = "StarterForm";

      this.ResumeLayout(false);
    }

    #endregion

    #region Local fields

    #region Private fields

    private global::System.ComponentModel.IContainer components = null;

    private Label label1;
    private ProgressBar progressBar1;

    #endregion

    #endregion
  }
}
