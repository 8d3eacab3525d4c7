/*
 * Builds a four-tab diagnostics window that shows system facts, lets the user edit and save
 * logging settings, shows counts of locally cached data with buttons to purge each kind, and
 * offers a button that runs the application optimizer. The constructor fills everything once: it
 * sets translated captions, reads counts and flags from DataContext.Current and
 * UtilityBase.Current, and loads LogSettings into ls_current, which saveButton_Click later changes
 * and saves. The system queries share one try block, so a failure there stops the remaining rows
 * and is passed to HandleUnexpectedException, while labels set before the block keep their values.
 * Each purge handler changes shared state on UtilityBase.Current and then reads the count or flag
 * back, so the label shows what is now stored. The constructor and the Resize handler apply the
 * same scrollbar rule to the runtime-version text box.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Infragistics.Win;

using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Trace application events.
  /// </summary>
  public class DiagnosticsForm : System.Windows.Forms.Form
  {
    /// <summary>
    /// Current logging settings.
    /// </summary>
    private LogSettings ls_current;

    /// <summary>
    /// One tooltip shared by all five purge buttons; the hover handlers hide it, set its text and
    /// show it again, so only one tip is visible at a time.
    /// </summary>
    private global::Infragistics.Win.ToolTip tipInfo;
    private System.Windows.Forms.Control tipInfoControl;

    public DiagnosticsForm()
    {
      // This must run first, because every following line sets properties on controls that
      // InitializeComponent creates; the designer texts are only defaults that the translated
      // captions replace.
      InitializeComponent();

      // Produces "<translated diagnostics caption> - <application name>" as the window title.
      this.Text = String.Format(
        "{0} - {1}"
        , Draritix.Producer.Data.DataContext.Current.Translations.fenladex_diagnostics
        , UtilityBase.Current.ApplicationName);
      this.Icon = UtilityBase.Current.ApplicationIcon;

      systemTabPage.Text = DataContext.Current.Translations.fenladex_system;
      clickOnceTabPage.Text = DataContext.Current.Translations.fenladex_microsoft_clickonce;
      dataTabPage.Text = DataContext.Current.Translations.fenladex_data;
      optimizationTabPage.Text = DataContext.Current.Translations.fenladex_optimization;

      productNameLabel.Text = System.Windows.Forms.Application.ProductName;
      copyRightLabel.Text = AssemblyCopyright;
      versionLabel.Text = System.Windows.Forms.Application.ProductVersion;

      logLocationLabel.Text = DataContext.Current.Translations.fenladex_log_location;
      osNameLabel.Text = DataContext.Current.Translations.fenladex_operating_system;
      physicalMemoryLabel.Text = DataContext.Current.Translations.fenladex_physical_memory;
      systemNameLabel.Text = DataContext.Current.Translations.fenladex_system_name;
      userNameLabel.Text = DataContext.Current.Translations.fenladex_user;
      platformVersionLabel.Text = DataContext.Current.Translations.fenladex_clr_platform_version;
      platformBitsLabel.Text = DataContext.Current.Translations.fenladex_clr_platform_bits;
      enableDetailedLoggingCheckBox.Text = DataContext.Current.Translations.fenladex_enable_detailed_logging;
      setDefaultButton.Text = DataContext.Current.Translations.fenladex_set_to_default;
      saveButton.Text = DataContext.Current.Translations.fenladex_save_button;

      translationsInMemoryLabel.Text = DataContext.Current.Translations.fenladex_translations;
      unsentErrorsLabel.Text = DataContext.Current.Translations.fenladex_unsent_error_messages;
      rememberUsersLabel.Text = DataContext.Current.Translations.fenladex_remember_user;
      rememberPasswordsLabel.Text = DataContext.Current.Translations.fenladex_remember_password;
      imagesInLobCacheLabel.Text = DataContext.Current.Translations.fenladex_images;

      // The N0 format groups thousands and drops decimals, so 12345 shows as "12,345" under an
      // English culture and 0 shows as "0".
      translationsInMemoryValueLabel.Text = String.Format("{0:N0}", DataContext.Current.TranslationsCount);
      unsentErrorsValueLabel.Text = String.Format("{0:N0}", UtilityBase.Current.LoggingCache.Count);
      // These check boxes are disabled and have no tab stop in InitializeComponent, so they only
      // display the stored flags; the purge buttons are the only way to change them from this
      // form.
      rememberUsersCheckBox.Checked = UtilityBase.Current.AutoConnect;
      rememberPasswordsCheckBox.Checked = UtilityBase.Current.SavePassword;
      imagesInLobCacheValueLabel.Text = String.Format("{0:N0}", UtilityBase.Current.UrlLobCache.Count);

      this.ngenOptimizerButton.Text = DataContext.Current.Translations.fenladex_run_optimizer_button;

      // The tooltip is attached to the form, and the style and margin set here apply every time a
      // purge button shows it.
      this.tipInfo = new global::Infragistics.Win.ToolTip(this);
      this.tipInfo.ToolTipTextStyle = ToolTipTextStyle.SimpleIcon;
      this.tipInfo.DisplayStyle = ToolTipDisplayStyle.ExcelStyle;
      this.tipInfo.RightMargin = 5;

      this.tipInfoControl = this;

      // Each purge button gets the same hover and leave handler pair and the same bin image; their
      // Click handlers are wired in InitializeComponent.
      this.translationsInMemoryPurgeButton.MouseHover += new EventHandler(Button_MouseHover);
      this.translationsInMemoryPurgeButton.MouseLeave += new EventHandler(Button_MouseLeave);
      this.translationsInMemoryPurgeButton.Image = global::Draritix.Producer.Windows.Forms.Properties.Resources.waste_bin_16;

      this.unsentErrorsPurgeButton.MouseHover += new EventHandler(Button_MouseHover);
      this.unsentErrorsPurgeButton.MouseLeave += new EventHandler(Button_MouseLeave);
      this.unsentErrorsPurgeButton.Image = global::Draritix.Producer.Windows.Forms.Properties.Resources.waste_bin_16;

      this.rememberUsersPurgeButton.MouseHover += new EventHandler(Button_MouseHover);
      this.rememberUsersPurgeButton.MouseLeave += new EventHandler(Button_MouseLeave);
      this.rememberUsersPurgeButton.Image = global::Draritix.Producer.Windows.Forms.Properties.Resources.waste_bin_16;

      this.rememberPasswordsPurgeButton.MouseHover += new EventHandler(Button_MouseHover);
      this.rememberPasswordsPurgeButton.MouseLeave += new EventHandler(Button_MouseLeave);
      this.rememberPasswordsPurgeButton.Image = global::Draritix.Producer.Windows.Forms.Properties.Resources.waste_bin_16;

      this.imagesInLobCachePurgeButton.MouseHover += new EventHandler(Button_MouseHover);
      this.imagesInLobCachePurgeButton.MouseLeave += new EventHandler(Button_MouseLeave);
      this.imagesInLobCachePurgeButton.Image = global::Draritix.Producer.Windows.Forms.Properties.Resources.waste_bin_16;

      // Retrieve logging settings.
      ls_current = LogSettings.Create();

      // The controls start from the loaded settings, and saveButton_Click writes them back into
      // the same ls_current object, so edits stay pending until Save is clicked.
      this.enableDetailedLoggingCheckBox.Checked = ls_current.VerboseLogging;
      this.logLocationTextBox.Text = ls_current.LogFileLocation;

      // Fill in the system information

      try
      {
        //
        // Operating system
        //
        System.Management.WqlObjectQuery sd_query = new System.Management.WqlObjectQuery("select * From Win32_OperatingSystem");
        // Only the first Win32_OperatingSystem instance is used, because the loop breaks after
        // handling it.
        System.Management.ManagementObjectSearcher sd_searcher = new System.Management.ManagementObjectSearcher(sd_query);

        foreach (System.Management.ManagementObject sd_os in sd_searcher.Get())
        {
          // Convert.ToString turns a null property into an empty string, so Split then yields one
          // empty element and the label is blanked rather than throwing.
          String s_detail = Convert.ToString(sd_os["Caption"]);
          // WMI returns the caption as one string; the display value is the text before any '|'.
          osNameValueLabel.Text = s_detail.Split(new[] { '|' })[0];

          break;
        }

        //
        // System name
        //
        String s_system_name = UtilityBase.Current.FullHostName;
        systemNameValueLabel.Text = s_system_name;

        //
        // User
        //
        String s_user_name = UtilityBase.Current.UserNameWithDomain;
        userNameValueLabel.Text = s_user_name;

        //
        // Physical memory
        //
        sd_query = new System.Management.WqlObjectQuery("select * From Win32_ComputerSystem");
        sd_searcher = new System.Management.ManagementObjectSearcher(sd_query);

        // The total is summed over every Win32_ComputerSystem instance returned, and it stays 0 if
        // none of them holds a parseable number.
        Int64 ui64_physical_memory = 0;

        foreach (System.Management.ManagementObject sd_system in sd_searcher.Get())
        {
          // The value is read as text and split on '|' in the same way as the caption, so the text
          // before any '|' counts toward the total when it is a number.
          String s_detail = Convert.ToString(sd_system["TotalPhysicalMemory"]);
          String[] a_details = s_detail.Split(new[] { '|' });

          Int64 ui64_detail;

          // TryParse skips values that are not numbers without throwing, so one bad entry does not
          // stop the rest of the system rows.
          if (Int64.TryParse(a_details[0], out ui64_detail))
          {
            ui64_physical_memory += ui64_detail;
          }
        }

        // Shifting right by 30 divides by 2^30 and truncates, so 17,179,869,184 bytes shows as 16
        // and 8,500,000,000 bytes shows as 7; anything under 1 GiB shows as 0.
        physicalMemoryValueLabel.Text = String.Format(Draritix.Producer.Data.DataContext.Current.Translations.fenladex_nr_of_gigabyte_with_postfix,
          (ui64_physical_memory >> 30).ToString());

        //
        // Runtime Version
        //
        GlobalState owner = GlobalState.ForAuto();
        // The two out results are discarded; each version string returned becomes one line in the
        // text box.
        var clr_versions = SystemUtility.GetNETFrameworkVersions(owner, ProducerExecutionOptions.GetExecutionOptions(owner, null), out _, out _);
        platformVersionTextBox.Text = string.Join(Environment.NewLine, clr_versions);

        int i_nr_of_displayed_lines = platformVersionTextBox.Lines.Count();

        // A scrollbar is added only when both hold: there are more lines than MaximumLineCount (4
        // in InitializeComponent) and the lines are taller than the box; for example, 6 lines with
        // a 13-pixel font need 78 pixels, which exceeds the 71-pixel height.
        if (i_nr_of_displayed_lines > platformVersionTextBox.MaximumLineCount)
        {
          if (i_nr_of_displayed_lines * platformVersionTextBox.Font.Height > platformVersionTextBox.Height)
          {
            platformVersionTextBox.ScrollBars = ScrollBars.Vertical;
          }
        }

        // This reports the bitness of the running process, which can differ from that of the
        // operating system.
        platformBitsValueLabel.Text = (Environment.Is64BitProcess ? "64-bit" : "32-bit");

        //
        // GAC
        //
        UtilityBase.Current.AddShieldToButton(this.ngenOptimizerButton);
      }
      catch (Exception err)
      {
        // Any failure in the block ends the remaining steps; rows not reached keep the designer
        // text "-".
        UtilityBase.Current.HandleUnexpectedException(err, false);
      }
    }

    /// <summary>
    /// Get the anotated copyright in the assembly.
    /// </summary>
    private String AssemblyCopyright
    {
      get
      {
        object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyCopyrightAttribute), false);

        if (attributes.Length == 0)
        {
          return String.Empty;
        }

        return ((AssemblyCopyrightAttribute)attributes[0]).Copyright;
      }
    }

    /// <summary>
    /// Get the product name in the assembly.
    /// </summary>
    private String AssemblyProduct
    {
      get
      {
        object[] attributes = Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false);

        if (attributes.Length == 0)
        {
          return String.Empty;
        }

        return ((AssemblyProductAttribute)attributes[0]).Product;
      }
    }

    /// <summary>
    /// Get the assembly version.
    /// </summary>
    private string AssemblyVersion
    {
      get
      {
        return Assembly.GetExecutingAssembly().GetName().Version.ToString();
      }
    }

    /// <summary>
    /// Get the assembly PEKind.
    /// </summary>
    private string AssemblyPEKind
    {
      get
      {
        PortableExecutableKinds ek_peKind;
        ImageFileMachine if_machine;

        // GetPEKind fills both out values; the result joins the machine type and the PE flags with
        // the translated separator between them.
        Assembly.GetExecutingAssembly().ManifestModule.GetPEKind(out ek_peKind, out if_machine);

        return string.Format(
          "{0}{1}{2}"
          , if_machine.ToString()
          , Draritix.Producer.Data.DataContext.Current.Translations.fenladex_colon_as_separator
          , ek_peKind);
      }
    }

    #region Event Handlers
    private void Button_MouseHover(object sender, System.EventArgs e)
    {
      // Hiding first closes a tip still open from another button before its text and margins are
      // reset and it is shown again.
      this.tipInfo.Hide();

      this.tipInfo.ToolTipText = DataContext.Current.Translations.fenladex_remove_local_cache_supertip;
      this.tipInfo.TopMargin = this.tipInfo.LeftMargin = this.tipInfo.RightMargin = this.tipInfo.LeftMargin = 5;

      this.tipInfo.Show();
    }

    private void Button_MouseLeave(object sender, System.EventArgs e)
    {
      // Leave only hides a tip that is visible; otherwise it does nothing.
      if (this.tipInfo != null)
      {
        if (this.tipInfo.IsVisible)
        {
          this.tipInfo.Hide();
        }
      }
    }

    /// <summary>
    /// Escape closes the form and returns true so the key goes no further; every other key goes to
    /// the base handling. If handling throws, the error is reported and the key is still reported
    /// as handled.
    /// </summary>
    protected override bool ProcessDialogKey(Keys keyData)
    {
      try
      {
        switch (keyData)
        {
          // Close form.
          case Keys.Escape:
            this.Close();

            return true;

          default:
            return base.ProcessDialogKey(keyData);
        }
      }
      catch (Exception err)
      {
        UtilityBase.Current.HandleUnexpectedException(err, false);
      }

      return true;
    }

    /// <summary>
    /// Ask for new log file location.
    /// </summary>
    private void logLocationButton_Click(object sender, EventArgs e)
    {
      // The dialog only chooses a path and fills the text box; nothing is written or saved until
      // saveButton_Click.
      var sfd = new SaveFileDialog();

      sfd.CheckPathExists = true;
      sfd.InitialDirectory = System.IO.Path.Combine(UtilityBase.Current.DraritixCentralSettingsDirectory, "Logging");
      sfd.FileName = "Draritix.log";
      sfd.Filter = "Log files (*.log)|*.log";

      if (sfd.ShowDialog() == DialogResult.OK)
      {
        this.logLocationTextBox.Text = sfd.FileName;
      }
    }

    /// <summary>
    /// Save new settings.
    /// </summary>
    private void saveButton_Click(object sender, EventArgs e)
    {
      // Set new settings.
      this.ls_current.LogFileLocation = this.logLocationTextBox.Text.Trim();

      // If a directory is entered and the file name is empty add the logfile name.
      if (System.IO.Path.GetFileName(this.ls_current.LogFileLocation).Length == 0)
      {
        // GetFileName returns an empty string for a path ending in a separator and for an empty
        // entry; this check keeps an empty entry empty. For example, "C:\Logs\" becomes "C:\Logs\"
        // plus the default log file name, but "C:\Logs" is kept as given, because "Logs" counts as
        // its file name.
        if (this.ls_current.LogFileLocation.Length > 0)
        {
          this.ls_current.LogFileLocation = System.IO.Path.Combine(
            this.ls_current.LogFileLocation, "Draritix.log");

          this.logLocationTextBox.Text = this.ls_current.LogFileLocation;
        }
      }

      // The verbosity level and the verbose flag are always set as a pair, so the two stay in step
      // in the saved settings.
      if (this.enableDetailedLoggingCheckBox.Checked)
      {
        this.ls_current.LogVerbosityLevel = LogVerbosityLevels.VERBOSE;
        this.ls_current.VerboseLogging = true;
      }
      else
      {
        this.ls_current.LogVerbosityLevel = LogVerbosityLevels.INFO;
        this.ls_current.VerboseLogging = false;
      }

      // If Save throws, the error is reported, but ls_current and the text box keep the new
      // values, so a later click tries the same values again.
      try
      {
        // Store logging settings.
        this.ls_current.Save();
      }
      catch (Exception err)
      {
        UtilityBase.Current.HandleUnexpectedException(err, false);
      }
    }

    /// <summary>
    /// Clear all used internal settings and reset to default.
    /// </summary>
    private void setDefaultButton_Click(object sender, EventArgs e)
    {
      // Files and directories.
      String s_logging_directory = System.IO.Path.Combine(
        UtilityBase.Current.DraritixCentralSettingsDirectory, "Logging");

      // The default folder is created if it is missing, so the suggested path exists; the setting
      // itself changes only when Save is clicked.
      if (!System.IO.Directory.Exists(s_logging_directory))
      {
        System.IO.DirectoryInfo di = System.IO.Directory.CreateDirectory(s_logging_directory);
      }

      this.logLocationTextBox.Text = System.IO.Path.Combine(s_logging_directory, "Draritix.log");
    }

    private void translationsInMemoryPurgeButton_Click(object sender, EventArgs e)
    {
      // The translation file is deleted before the reload, so CreateAndLoadTranslations runs
      // without it, and the count label is then read again from DataContext.
      System.IO.File.Delete(UtilityBase.Current.GetTranslationFileName());

      GlobalState owner = GlobalState.ForAuto();
      UtilityBase.Current.CreateAndLoadTranslations(owner, ProducerExecutionOptions.GetExecutionOptions(owner, null));

      this.translationsInMemoryValueLabel.Text = String.Format("{0:N0}", DataContext.Current.TranslationsCount);
    }

    private void unsentErrorsPurgeButton_Click(object sender, EventArgs e)
    {
      // The cache is purged in memory and then saved, so the stored copy is emptied as well; the
      // label shows the count read back afterwards.
      UtilityBase.Current.LoggingCache.Purge();
      UtilityBase.Current.SaveLoggingCache();

      this.unsentErrorsValueLabel.Text = String.Format("{0:N0}", UtilityBase.Current.LoggingCache.Count);
    }

    private void rememberUsersPurgeButton_Click(object sender, EventArgs e)
    {
      // The stored user name is cleared and AutoConnect is turned off together; the check box is
      // then refreshed from the property rather than set directly.
      UtilityBase.Current.UserName = string.Empty;
      UtilityBase.Current.AutoConnect = false;

      this.rememberUsersCheckBox.Checked = UtilityBase.Current.AutoConnect;
    }

    private void rememberPasswordsPurgeButton_Click(object sender, EventArgs e)
    {
      // The saved password is replaced by an empty byte array, and SavePassword is turned off so
      // it is no longer kept.
      UtilityBase.Current.Password = new byte[0];
      UtilityBase.Current.SavePassword = false;

      this.rememberPasswordsCheckBox.Checked = UtilityBase.Current.SavePassword;
    }

    private void imagesInLobCachePurgeButton_Click(object sender, EventArgs e)
    {
      // The cache is cleared and then saved, so the stored cache is emptied too; the label shows
      // the count read back afterwards.
      UtilityBase.Current.UrlLobCache.Clear();
      UtilityBase.Current.SaveLobCache();

      this.imagesInLobCacheValueLabel.Text = String.Format("{0:N0}", UtilityBase.Current.UrlLobCache.Count);
    }

    private void ngenOptimizerButton_Click(object sender, EventArgs e)
    {
      // The button received the shield image from AddShieldToButton in the constructor.
      UtilityBase.Current.OptimizeApplication();
    }

    #endregion

    /// <summary>
    /// Applies the same scrollbar rule as the constructor on every resize, and also sets ScrollBars
    /// back to None whenever the rule no longer holds.
    /// </summary>
    private void DiagnosticsForm_Resize(object sender, EventArgs e)
    {
      var nr_of_lines = platformVersionTextBox.Lines.Count();

      if (nr_of_lines > platformVersionTextBox.MaximumLineCount)
      {
        if (nr_of_lines * platformVersionTextBox.Font.Height > platformVersionTextBox.Height)
        {
          platformVersionTextBox.ScrollBars = ScrollBars.Vertical;

          return;
        }
      }

      platformVersionTextBox.ScrollBars = ScrollBars.None;
    }

    /// <summary>
    /// Clean up any resources being used.
    /// </summary>
    /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
    protected override void Dispose(bool disposing)
    {
      // components is checked for null because InitializeComponent does not assign it.
      if (disposing && (components != null))
      {
        components.Dispose();
      }

      base.Dispose(disposing);
    }

    #region Windows Form Designer generated code

    /// <summary>
    /// Designer-owned container released in Dispose when it is set.
    /// </summary>
    private System.ComponentModel.IContainer components = null;

    private System.Windows.Forms.TabControl diagnosticsTabControl;
    private System.Windows.Forms.TabPage systemTabPage;
    private System.Windows.Forms.TabPage clickOnceTabPage;
    private System.Windows.Forms.Label versionLabel;
    private System.Windows.Forms.Label copyRightLabel;
    private System.Windows.Forms.Label productNameLabel;
    private System.Windows.Forms.Label physicalMemoryValueLabel;
    private Draritix.Windows.Forms.AdvancedLabel physicalMemoryLabel;
    private System.Windows.Forms.Label userNameValueLabel;
    private Draritix.Windows.Forms.AdvancedLabel userNameLabel;
    private System.Windows.Forms.Label systemNameValueLabel;
    private Draritix.Windows.Forms.AdvancedLabel systemNameLabel;
    private System.Windows.Forms.Label osNameValueLabel;
    private Draritix.Windows.Forms.AdvancedLabel osNameLabel;
    private Draritix.Windows.Forms.AdvancedButton logLocationButton;
    private System.Windows.Forms.TextBox logLocationTextBox;
    private Draritix.Windows.Forms.AdvancedCheckBox enableDetailedLoggingCheckBox;
    private Draritix.Windows.Forms.AdvancedButton saveButton;
    private Draritix.Windows.Forms.AdvancedButton setDefaultButton;
    private System.Windows.Forms.TabPage dataTabPage;
    private DBLayoutPanel dataTableLayoutPanel;
    private Draritix.Windows.Forms.AdvancedLabel logLocationLabel;
    private Draritix.Windows.Forms.AdvancedLabel translationsInMemoryLabel;
    private Draritix.Windows.Forms.AdvancedLabel unsentErrorsLabel;
    private Draritix.Windows.Forms.AdvancedLabel rememberUsersLabel;
    private Draritix.Windows.Forms.AdvancedLabel rememberPasswordsLabel;
    private Draritix.Windows.Forms.AdvancedLabel imagesInLobCacheLabel;
    private System.Windows.Forms.Label translationsInMemoryValueLabel;
    private System.Windows.Forms.Label unsentErrorsValueLabel;
    private System.Windows.Forms.Label imagesInLobCacheValueLabel;
    private Draritix.Windows.Forms.AdvancedButton translationsInMemoryPurgeButton;
    private Draritix.Windows.Forms.AdvancedButton unsentErrorsPurgeButton;
    private Draritix.Windows.Forms.AdvancedButton rememberUsersPurgeButton;
    private Draritix.Windows.Forms.AdvancedButton rememberPasswordsPurgeButton;
    private Draritix.Windows.Forms.AdvancedButton imagesInLobCachePurgeButton;
    private System.Windows.Forms.TabPage optimizationTabPage;
    private DBLayoutPanel tableLayoutPanel1;
    private System.Windows.Forms.Button ngenOptimizerButton;
    private Draritix.Windows.Forms.AdvancedLabel ngenOptimizerLabel;
    private System.Windows.Forms.Label platformBitsValueLabel;
    private Draritix.Windows.Forms.AdvancedLabel platformBitsLabel;
    private Draritix.Windows.Forms.AdvancedLabel platformVersionLabel;
    private DBLayoutPanel tableLayoutPanel2;
    private DBLayoutPanel tableLayoutPanel3;
    private Draritix.Windows.Forms.AdvancedLabel elementsLabel;
    private Draritix.Windows.Forms.AdvancedLabel topicLabel;
    /// <summary>
    /// Disabled and without a tab stop, so it only shows SavePassword and the user cannot toggle
    /// it.
    /// </summary>
    private System.Windows.Forms.CheckBox rememberPasswordsCheckBox;
    private System.Windows.Forms.CheckBox rememberUsersCheckBox;
    /// <summary>
    /// MaximumLineCount of 4 and a maximum height of 71 pixels are set in InitializeComponent, and
    /// both feed the scrollbar rule in the constructor and in DiagnosticsForm_Resize.
    /// </summary>
    private Draritix.Windows.Forms.AdvancedTextBox platformVersionTextBox;

    /// <summary>
    /// Required method for Designer support.
    /// </summary>
    private void InitializeComponent()
    {
      this.diagnosticsTabControl = new System.Windows.Forms.TabControl();
      this.systemTabPage = new System.Windows.Forms.TabPage();
      this.tableLayoutPanel2 = new DBLayoutPanel();
      this.productNameLabel = new System.Windows.Forms.Label();
      this.copyRightLabel = new System.Windows.Forms.Label();
      this.physicalMemoryValueLabel = new System.Windows.Forms.Label();
      this.osNameLabel = new Draritix.Windows.Forms.AdvancedLabel();
      this.userNameValueLabel = new System.Windows.Forms.Label();
      this.systemNameLabel = new Draritix.Windows.Forms.AdvancedLabel();
      this.systemNameValueLabel = new System.Windows.Forms.Label();
      this.osNameValueLabel = new System.Windows.Forms.Label();
      this.userNameLabel = new Draritix.Windows.Forms.AdvancedLabel();
      this.versionLabel = new System.Windows.Forms.Label();
      this.physicalMemoryLabel = new Draritix.Windows.Forms.AdvancedLabel();
      this.platformBitsLabel = new Draritix.Windows.Forms.AdvancedLabel();
      this.platformBitsValueLabel = new System.Windows.Forms.Label();
      this.platformVersionLabel = new Draritix.Windows.Forms.AdvancedLabel();
      this.platformVersionTextBox = new Draritix.Windows.Forms.AdvancedTextBox();
      this.clickOnceTabPage = new System.Windows.Forms.TabPage();
      this.tableLayoutPanel3 = new DBLayoutPanel();
      this.enableDetailedLoggingCheckBox = new Draritix.Windows.Forms.AdvancedCheckBox();
      this.logLocationLabel = new Draritix.Windows.Forms.AdvancedLabel();
      this.setDefaultButton = new Draritix.Windows.Forms.AdvancedButton();
      this.logLocationTextBox = new System.Windows.Forms.TextBox();
      this.logLocationButton = new Draritix.Windows.Forms.AdvancedButton();
      this.saveButton = new Draritix.Windows.Forms.AdvancedButton();
      this.dataTabPage = new System.Windows.Forms.TabPage();
      this.dataTableLayoutPanel = new DBLayoutPanel();
      this.elementsLabel = new Draritix.Windows.Forms.AdvancedLabel();
      this.topicLabel = new Draritix.Windows.Forms.AdvancedLabel();
      this.rememberPasswordsCheckBox = new System.Windows.Forms.CheckBox();
      this.translationsInMemoryLabel = new Draritix.Windows.Forms.AdvancedLabel();
      this.unsentErrorsLabel = new Draritix.Windows.Forms.AdvancedLabel();
      this.rememberUsersLabel = new Draritix.Windows.Forms.AdvancedLabel();
      this.rememberPasswordsLabel = new Draritix.Windows.Forms.AdvancedLabel();
      this.imagesInLobCacheLabel = new Draritix.Windows.Forms.AdvancedLabel();
      this.translationsInMemoryValueLabel = new System.Windows.Forms.Label();
      this.unsentErrorsValueLabel = new System.Windows.Forms.Label();
      this.imagesInLobCacheValueLabel = new System.Windows.Forms.Label();
      this.translationsInMemoryPurgeButton = new Draritix.Windows.Forms.AdvancedButton();
      this.unsentErrorsPurgeButton = new Draritix.Windows.Forms.AdvancedButton();
      this.rememberUsersPurgeButton = new Draritix.Windows.Forms.AdvancedButton();
      this.rememberPasswordsPurgeButton = new Draritix.Windows.Forms.AdvancedButton();
      this.imagesInLobCachePurgeButton = new Draritix.Windows.Forms.AdvancedButton();
      this.rememberUsersCheckBox = new System.Windows.Forms.CheckBox();
      this.optimizationTabPage = new System.Windows.Forms.TabPage();
      this.tableLayoutPanel1 = new DBLayoutPanel();
      this.ngenOptimizerButton = new System.Windows.Forms.Button();
      this.ngenOptimizerLabel = new Draritix.Windows.Forms.AdvancedLabel();
      this.diagnosticsTabControl.SuspendLayout();
      this.systemTabPage.SuspendLayout();
      this.tableLayoutPanel2.SuspendLayout();
      this.clickOnceTabPage.SuspendLayout();
      this.tableLayoutPanel3.SuspendLayout();
      this.dataTabPage.SuspendLayout();
      this.dataTableLayoutPanel.SuspendLayout();
      this.optimizationTabPage.SuspendLayout();
      this.tableLayoutPanel1.SuspendLayout();
      this.SuspendLayout();
      // 
      // diagnosticsTabControl
      // 
      this.diagnosticsTabControl.Controls.Add(this.systemTabPage);
      this.diagnosticsTabControl.Controls.Add(this.clickOnceTabPage);
      this.diagnosticsTabControl.Controls.Add(this.dataTabPage);
      this.diagnosticsTabControl.Controls.Add(this.optimizationTabPage);
      this.diagnosticsTabControl.Dock = System.Windows.Forms.DockStyle.Fill;
      this.diagnosticsTabControl.Location = new System.Drawing.Point(0, 0);
      this.diagnosticsTabControl.Name = "diagnosticsTabControl";
      this.diagnosticsTabControl.SelectedIndex = 0;
      this.diagnosticsTabControl.Size = new System.Drawing.Size(584, 362);
      this.diagnosticsTabControl.TabIndex = 0;
      // 
      // systemTabPage
      // 
      this.systemTabPage.Controls.Add(this.tableLayoutPanel2);
      this.systemTabPage.Location = new System.Drawing.Point(4, 22);
      this.systemTabPage.Name = "systemTabPage";
      this.systemTabPage.Padding = new System.Windows.Forms.Padding(3);
      this.systemTabPage.Size = new System.Drawing.Size(576, 336);
      this.systemTabPage.TabIndex = 0;
      this.systemTabPage.Text = "System";
      // 
      // tableLayoutPanel2
      // 
      this.tableLayoutPanel2.ColumnCount = 2;
      this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
      this.tableLayoutPanel2.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel2.Controls.Add(this.productNameLabel, 0, 0);
      this.tableLayoutPanel2.Controls.Add(this.copyRightLabel, 0, 1);
      this.tableLayoutPanel2.Controls.Add(this.physicalMemoryValueLabel, 1, 5);
      this.tableLayoutPanel2.Controls.Add(this.osNameLabel, 0, 2);
      this.tableLayoutPanel2.Controls.Add(this.userNameValueLabel, 1, 4);
      this.tableLayoutPanel2.Controls.Add(this.systemNameLabel, 0, 3);
      this.tableLayoutPanel2.Controls.Add(this.systemNameValueLabel, 1, 3);
      this.tableLayoutPanel2.Controls.Add(this.osNameValueLabel, 1, 2);
      this.tableLayoutPanel2.Controls.Add(this.userNameLabel, 0, 4);
      this.tableLayoutPanel2.Controls.Add(this.versionLabel, 1, 0);
      this.tableLayoutPanel2.Controls.Add(this.physicalMemoryLabel, 0, 5);
      this.tableLayoutPanel2.Controls.Add(this.platformBitsLabel, 0, 6);
      this.tableLayoutPanel2.Controls.Add(this.platformBitsValueLabel, 1, 6);
      this.tableLayoutPanel2.Controls.Add(this.platformVersionLabel, 0, 7);
      this.tableLayoutPanel2.Controls.Add(this.platformVersionTextBox, 1, 7);
      this.tableLayoutPanel2.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanel2.Location = new System.Drawing.Point(3, 3);
      this.tableLayoutPanel2.Name = "tableLayoutPanel2";
      this.tableLayoutPanel2.RowCount = 10;
      this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
      this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
      this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
      this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
      this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
      this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
      this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
      this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 80F));
      this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel2.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tableLayoutPanel2.Size = new System.Drawing.Size(570, 330);
      this.tableLayoutPanel2.TabIndex = 0;
      // 
      // productNameLabel
      // 
      this.productNameLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.productNameLabel.AutoSize = true;
      this.productNameLabel.Location = new System.Drawing.Point(3, 6);
      this.productNameLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
      this.productNameLabel.Name = "productNameLabel";
      this.productNameLabel.Size = new System.Drawing.Size(75, 13);
      this.productNameLabel.TabIndex = 0;
      this.productNameLabel.Text = "Product name";
      this.productNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // copyRightLabel
      // 
      this.copyRightLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.copyRightLabel.AutoSize = true;
      this.tableLayoutPanel2.SetColumnSpan(this.copyRightLabel, 2);
      this.copyRightLabel.Location = new System.Drawing.Point(3, 31);
      this.copyRightLabel.Name = "copyRightLabel";
      this.copyRightLabel.Size = new System.Drawing.Size(51, 13);
      this.copyRightLabel.TabIndex = 2;
      this.copyRightLabel.Text = "Copyright";
      this.copyRightLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // physicalMemoryValueLabel
      // 
      this.physicalMemoryValueLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.physicalMemoryValueLabel.AutoSize = true;
      this.physicalMemoryValueLabel.Location = new System.Drawing.Point(163, 131);
      this.physicalMemoryValueLabel.Name = "physicalMemoryValueLabel";
      this.physicalMemoryValueLabel.Size = new System.Drawing.Size(10, 13);
      this.physicalMemoryValueLabel.TabIndex = 10;
      this.physicalMemoryValueLabel.Text = "-";
      this.physicalMemoryValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // osNameLabel
      // 
      this.osNameLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.osNameLabel.AutoSize = true;
      this.osNameLabel.Location = new System.Drawing.Point(3, 56);
      this.osNameLabel.Name = "osNameLabel";
      this.osNameLabel.Size = new System.Drawing.Size(90, 13);
      this.osNameLabel.TabIndex = 3;
      this.osNameLabel.Text = "Operating system";
      this.osNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // userNameValueLabel
      // 
      this.userNameValueLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.userNameValueLabel.AutoSize = true;
      this.userNameValueLabel.Location = new System.Drawing.Point(163, 106);
      this.userNameValueLabel.Name = "userNameValueLabel";
      this.userNameValueLabel.Size = new System.Drawing.Size(10, 13);
      this.userNameValueLabel.TabIndex = 8;
      this.userNameValueLabel.Text = "-";
      this.userNameValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // systemNameLabel
      // 
      this.systemNameLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.systemNameLabel.AutoSize = true;
      this.systemNameLabel.Location = new System.Drawing.Point(3, 81);
      this.systemNameLabel.Name = "systemNameLabel";
      this.systemNameLabel.Size = new System.Drawing.Size(70, 13);
      this.systemNameLabel.TabIndex = 5;
      this.systemNameLabel.Text = "System name";
      this.systemNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // systemNameValueLabel
      // 
      this.systemNameValueLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.systemNameValueLabel.AutoSize = true;
      this.systemNameValueLabel.Location = new System.Drawing.Point(163, 81);
      this.systemNameValueLabel.Name = "systemNameValueLabel";
      this.systemNameValueLabel.Size = new System.Drawing.Size(10, 13);
      this.systemNameValueLabel.TabIndex = 6;
      this.systemNameValueLabel.Text = "-";
      this.systemNameValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // osNameValueLabel
      // 
      this.osNameValueLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.osNameValueLabel.AutoSize = true;
      this.osNameValueLabel.Location = new System.Drawing.Point(163, 56);
      this.osNameValueLabel.Name = "osNameValueLabel";
      this.osNameValueLabel.Size = new System.Drawing.Size(10, 13);
      this.osNameValueLabel.TabIndex = 4;
      this.osNameValueLabel.Text = "-";
      this.osNameValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // userNameLabel
      // 
      this.userNameLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.userNameLabel.AutoSize = true;
      this.userNameLabel.Location = new System.Drawing.Point(3, 106);
      this.userNameLabel.Name = "userNameLabel";
      this.userNameLabel.Size = new System.Drawing.Size(29, 13);
      this.userNameLabel.TabIndex = 7;
      this.userNameLabel.Text = "User";
      this.userNameLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // versionLabel
      // 
      this.versionLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.versionLabel.AutoSize = true;
      this.versionLabel.Location = new System.Drawing.Point(163, 6);
      this.versionLabel.Name = "versionLabel";
      this.versionLabel.Size = new System.Drawing.Size(42, 13);
      this.versionLabel.TabIndex = 1;
      this.versionLabel.Text = "Version";
      this.versionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // physicalMemoryLabel
      // 
      this.physicalMemoryLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.physicalMemoryLabel.AutoSize = true;
      this.physicalMemoryLabel.Location = new System.Drawing.Point(3, 131);
      this.physicalMemoryLabel.Name = "physicalMemoryLabel";
      this.physicalMemoryLabel.Size = new System.Drawing.Size(86, 13);
      this.physicalMemoryLabel.TabIndex = 9;
      this.physicalMemoryLabel.Text = "Physical memory";
      this.physicalMemoryLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // platformBitsLabel
      // 
      this.platformBitsLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.platformBitsLabel.AutoSize = true;
      this.platformBitsLabel.Location = new System.Drawing.Point(3, 156);
      this.platformBitsLabel.Name = "platformBitsLabel";
      this.platformBitsLabel.Size = new System.Drawing.Size(65, 13);
      this.platformBitsLabel.TabIndex = 11;
      this.platformBitsLabel.Text = "Platform bits";
      this.platformBitsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // platformBitsValueLabel
      // 
      this.platformBitsValueLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.platformBitsValueLabel.AutoSize = true;
      this.platformBitsValueLabel.Location = new System.Drawing.Point(163, 156);
      this.platformBitsValueLabel.Name = "platformBitsValueLabel";
      this.platformBitsValueLabel.Size = new System.Drawing.Size(10, 13);
      this.platformBitsValueLabel.TabIndex = 12;
      this.platformBitsValueLabel.Text = "-";
      this.platformBitsValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // platformVersionLabel
      // 
      this.platformVersionLabel.AutoSize = true;
      this.platformVersionLabel.Location = new System.Drawing.Point(3, 181);
      this.platformVersionLabel.Margin = new System.Windows.Forms.Padding(3, 6, 3, 0);
      this.platformVersionLabel.Name = "platformVersionLabel";
      this.platformVersionLabel.Size = new System.Drawing.Size(82, 13);
      this.platformVersionLabel.TabIndex = 13;
      this.platformVersionLabel.Text = "Platform version";
      this.platformVersionLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // platformVersionTextBox
      // 
      this.platformVersionTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
      this.platformVersionTextBox.BorderStyle = System.Windows.Forms.BorderStyle.None;
      this.platformVersionTextBox.Location = new System.Drawing.Point(163, 181);
      this.platformVersionTextBox.Margin = new System.Windows.Forms.Padding(3, 6, 3, 3);
      this.platformVersionTextBox.MaximumLineCount = 4;
      this.platformVersionTextBox.MaximumSize = new System.Drawing.Size(0, 71);
      this.platformVersionTextBox.Multiline = true;
      this.platformVersionTextBox.Name = "platformVersionTextBox";
      this.platformVersionTextBox.ReadOnly = true;
      this.platformVersionTextBox.Size = new System.Drawing.Size(404, 71);
      this.platformVersionTextBox.TabIndex = 14;
      this.platformVersionTextBox.Text = "-";
      // 
      // clickOnceTabPage
      // 
      this.clickOnceTabPage.Controls.Add(this.tableLayoutPanel3);
      this.clickOnceTabPage.Location = new System.Drawing.Point(4, 22);
      this.clickOnceTabPage.Name = "clickOnceTabPage";
      this.clickOnceTabPage.Padding = new System.Windows.Forms.Padding(3);
      this.clickOnceTabPage.Size = new System.Drawing.Size(576, 336);
      this.clickOnceTabPage.TabIndex = 1;
      this.clickOnceTabPage.Text = "ClickOnce";
      // 
      // tableLayoutPanel3
      // 
      this.tableLayoutPanel3.ColumnCount = 5;
      this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
      this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
      this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
      this.tableLayoutPanel3.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 32F));
      this.tableLayoutPanel3.Controls.Add(this.enableDetailedLoggingCheckBox, 0, 0);
      this.tableLayoutPanel3.Controls.Add(this.logLocationLabel, 0, 1);
      this.tableLayoutPanel3.Controls.Add(this.setDefaultButton, 1, 2);
      this.tableLayoutPanel3.Controls.Add(this.logLocationTextBox, 1, 1);
      this.tableLayoutPanel3.Controls.Add(this.logLocationButton, 4, 1);
      this.tableLayoutPanel3.Controls.Add(this.saveButton, 3, 2);
      this.tableLayoutPanel3.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanel3.Location = new System.Drawing.Point(3, 3);
      this.tableLayoutPanel3.Name = "tableLayoutPanel3";
      this.tableLayoutPanel3.RowCount = 5;
      this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
      this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 32F));
      this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel3.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 20F));
      this.tableLayoutPanel3.Size = new System.Drawing.Size(570, 330);
      this.tableLayoutPanel3.TabIndex = 0;
      // 
      // enableDetailedLoggingCheckBox
      // 
      this.enableDetailedLoggingCheckBox.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.enableDetailedLoggingCheckBox.AutoSize = true;
      this.tableLayoutPanel3.SetColumnSpan(this.enableDetailedLoggingCheckBox, 5);
      this.enableDetailedLoggingCheckBox.Location = new System.Drawing.Point(3, 6);
      this.enableDetailedLoggingCheckBox.Name = "enableDetailedLoggingCheckBox";
      this.enableDetailedLoggingCheckBox.Size = new System.Drawing.Size(139, 17);
      this.enableDetailedLoggingCheckBox.TabIndex = 0;
      this.enableDetailedLoggingCheckBox.Text = "Enable detailed logging";
      this.enableDetailedLoggingCheckBox.UseVisualStyleBackColor = true;
      // 
      // logLocationLabel
      // 
      this.logLocationLabel.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.logLocationLabel.AutoSize = true;
      this.logLocationLabel.Location = new System.Drawing.Point(3, 39);
      this.logLocationLabel.Name = "logLocationLabel";
      this.logLocationLabel.Size = new System.Drawing.Size(66, 13);
      this.logLocationLabel.TabIndex = 1;
      this.logLocationLabel.Text = "Log location";
      this.logLocationLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // setDefaultButton
      // 
      this.setDefaultButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.setDefaultButton.AutoSize = true;
      this.setDefaultButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.tableLayoutPanel3.SetColumnSpan(this.setDefaultButton, 2);
      this.setDefaultButton.Location = new System.Drawing.Point(163, 67);
      this.setDefaultButton.MinimumSize = new System.Drawing.Size(100, 23);
      this.setDefaultButton.Name = "setDefaultButton";
      this.setDefaultButton.Size = new System.Drawing.Size(100, 23);
      this.setDefaultButton.TabIndex = 4;
      this.setDefaultButton.Text = "Set to default";
      this.setDefaultButton.UseVisualStyleBackColor = true;
      this.setDefaultButton.Click += new System.EventHandler(this.setDefaultButton_Click);
      // 
      // logLocationTextBox
      // 
      this.logLocationTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this.tableLayoutPanel3.SetColumnSpan(this.logLocationTextBox, 3);
      this.logLocationTextBox.Location = new System.Drawing.Point(163, 36);
      this.logLocationTextBox.Name = "logLocationTextBox";
      this.logLocationTextBox.Size = new System.Drawing.Size(372, 20);
      this.logLocationTextBox.TabIndex = 2;
      // 
      // logLocationButton
      // 
      this.logLocationButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.logLocationButton.AutoSize = true;
      this.logLocationButton.Image = global::Draritix.Producer.Windows.Forms.Properties.Resources.folder_open;
      this.logLocationButton.Location = new System.Drawing.Point(541, 34);
      this.logLocationButton.Name = "logLocationButton";
      this.logLocationButton.Size = new System.Drawing.Size(26, 24);
      this.logLocationButton.TabIndex = 3;
      this.logLocationButton.UseVisualStyleBackColor = true;
      this.logLocationButton.Click += new System.EventHandler(this.logLocationButton_Click);
      // 
      // saveButton
      // 
      this.saveButton.Anchor = System.Windows.Forms.AnchorStyles.Right;
      this.saveButton.AutoSize = true;
      this.saveButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.tableLayoutPanel3.SetColumnSpan(this.saveButton, 2);
      this.saveButton.Location = new System.Drawing.Point(467, 67);
      this.saveButton.MinimumSize = new System.Drawing.Size(100, 23);
      this.saveButton.Name = "saveButton";
      this.saveButton.Size = new System.Drawing.Size(100, 23);
      this.saveButton.TabIndex = 5;
      this.saveButton.Text = "Save";
      this.saveButton.UseVisualStyleBackColor = true;
      this.saveButton.Click += new System.EventHandler(this.saveButton_Click);
      // 
      // dataTabPage
      // 
      this.dataTabPage.Controls.Add(this.dataTableLayoutPanel);
      this.dataTabPage.Location = new System.Drawing.Point(4, 22);
      this.dataTabPage.Name = "dataTabPage";
      this.dataTabPage.Padding = new System.Windows.Forms.Padding(3);
      this.dataTabPage.Size = new System.Drawing.Size(576, 336);
      this.dataTabPage.TabIndex = 2;
      this.dataTabPage.Text = "Data";
      // 
      // dataTableLayoutPanel
      // 
      this.dataTableLayoutPanel.ColumnCount = 3;
      this.dataTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 200F));
      this.dataTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.dataTableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 32F));
      this.dataTableLayoutPanel.Controls.Add(this.elementsLabel, 1, 0);
      this.dataTableLayoutPanel.Controls.Add(this.topicLabel, 0, 0);
      this.dataTableLayoutPanel.Controls.Add(this.rememberPasswordsCheckBox, 1, 4);
      this.dataTableLayoutPanel.Controls.Add(this.translationsInMemoryLabel, 0, 1);
      this.dataTableLayoutPanel.Controls.Add(this.unsentErrorsLabel, 0, 2);
      this.dataTableLayoutPanel.Controls.Add(this.rememberUsersLabel, 0, 3);
      this.dataTableLayoutPanel.Controls.Add(this.rememberPasswordsLabel, 0, 4);
      this.dataTableLayoutPanel.Controls.Add(this.imagesInLobCacheLabel, 0, 5);
      this.dataTableLayoutPanel.Controls.Add(this.translationsInMemoryValueLabel, 1, 1);
      this.dataTableLayoutPanel.Controls.Add(this.unsentErrorsValueLabel, 1, 2);
      this.dataTableLayoutPanel.Controls.Add(this.imagesInLobCacheValueLabel, 1, 5);
      this.dataTableLayoutPanel.Controls.Add(this.translationsInMemoryPurgeButton, 2, 1);
      this.dataTableLayoutPanel.Controls.Add(this.unsentErrorsPurgeButton, 2, 2);
      this.dataTableLayoutPanel.Controls.Add(this.rememberUsersPurgeButton, 2, 3);
      this.dataTableLayoutPanel.Controls.Add(this.rememberPasswordsPurgeButton, 2, 4);
      this.dataTableLayoutPanel.Controls.Add(this.imagesInLobCachePurgeButton, 2, 5);
      this.dataTableLayoutPanel.Controls.Add(this.rememberUsersCheckBox, 1, 3);
      this.dataTableLayoutPanel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.dataTableLayoutPanel.Location = new System.Drawing.Point(3, 3);
      this.dataTableLayoutPanel.Name = "dataTableLayoutPanel";
      this.dataTableLayoutPanel.RowCount = 7;
      this.dataTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
      this.dataTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.dataTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.dataTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.dataTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.dataTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
      this.dataTableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.dataTableLayoutPanel.Size = new System.Drawing.Size(570, 330);
      this.dataTableLayoutPanel.TabIndex = 0;
      // 
      // elementsLabel
      // 
      this.elementsLabel.AutoSize = true;
      this.dataTableLayoutPanel.SetColumnSpan(this.elementsLabel, 2);
      this.elementsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.elementsLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.elementsLabel.Location = new System.Drawing.Point(203, 0);
      this.elementsLabel.Name = "elementsLabel";
      this.elementsLabel.Size = new System.Drawing.Size(364, 25);
      this.elementsLabel.TabIndex = 1;
      this.elementsLabel.Text = "Elements";
      this.elementsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // topicLabel
      // 
      this.topicLabel.AutoSize = true;
      this.topicLabel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.topicLabel.Font = new System.Drawing.Font("Microsoft Sans Serif", 8.25F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
      this.topicLabel.Location = new System.Drawing.Point(3, 0);
      this.topicLabel.Name = "topicLabel";
      this.topicLabel.Size = new System.Drawing.Size(194, 25);
      this.topicLabel.TabIndex = 0;
      this.topicLabel.Text = "Topic";
      this.topicLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // rememberPasswordsCheckBox
      // 
      this.rememberPasswordsCheckBox.AutoSize = true;
      this.rememberPasswordsCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.rememberPasswordsCheckBox.Enabled = false;
      this.rememberPasswordsCheckBox.Location = new System.Drawing.Point(203, 118);
      this.rememberPasswordsCheckBox.Name = "rememberPasswordsCheckBox";
      this.rememberPasswordsCheckBox.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
      this.rememberPasswordsCheckBox.Size = new System.Drawing.Size(332, 24);
      this.rememberPasswordsCheckBox.TabIndex = 12;
      this.rememberPasswordsCheckBox.TabStop = false;
      this.rememberPasswordsCheckBox.UseVisualStyleBackColor = true;
      // 
      // translationsInMemoryLabel
      // 
      this.translationsInMemoryLabel.AutoSize = true;
      this.translationsInMemoryLabel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.translationsInMemoryLabel.Location = new System.Drawing.Point(3, 25);
      this.translationsInMemoryLabel.Name = "translationsInMemoryLabel";
      this.translationsInMemoryLabel.Size = new System.Drawing.Size(194, 30);
      this.translationsInMemoryLabel.TabIndex = 2;
      this.translationsInMemoryLabel.Text = "Translations";
      this.translationsInMemoryLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // unsentErrorsLabel
      // 
      this.unsentErrorsLabel.AutoSize = true;
      this.unsentErrorsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.unsentErrorsLabel.Location = new System.Drawing.Point(3, 55);
      this.unsentErrorsLabel.Name = "unsentErrorsLabel";
      this.unsentErrorsLabel.Size = new System.Drawing.Size(194, 30);
      this.unsentErrorsLabel.TabIndex = 5;
      this.unsentErrorsLabel.Text = "Unsent error messages";
      this.unsentErrorsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // rememberUsersLabel
      // 
      this.rememberUsersLabel.AutoSize = true;
      this.rememberUsersLabel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.rememberUsersLabel.Location = new System.Drawing.Point(3, 85);
      this.rememberUsersLabel.Name = "rememberUsersLabel";
      this.rememberUsersLabel.Size = new System.Drawing.Size(194, 30);
      this.rememberUsersLabel.TabIndex = 8;
      this.rememberUsersLabel.Text = "Remember user";
      this.rememberUsersLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // rememberPasswordsLabel
      // 
      this.rememberPasswordsLabel.AutoSize = true;
      this.rememberPasswordsLabel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.rememberPasswordsLabel.Location = new System.Drawing.Point(3, 115);
      this.rememberPasswordsLabel.Name = "rememberPasswordsLabel";
      this.rememberPasswordsLabel.Size = new System.Drawing.Size(194, 30);
      this.rememberPasswordsLabel.TabIndex = 11;
      this.rememberPasswordsLabel.Text = "Remember password";
      this.rememberPasswordsLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // imagesInLobCacheLabel
      // 
      this.imagesInLobCacheLabel.AutoSize = true;
      this.imagesInLobCacheLabel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.imagesInLobCacheLabel.Location = new System.Drawing.Point(3, 145);
      this.imagesInLobCacheLabel.Name = "imagesInLobCacheLabel";
      this.imagesInLobCacheLabel.Size = new System.Drawing.Size(194, 30);
      this.imagesInLobCacheLabel.TabIndex = 14;
      this.imagesInLobCacheLabel.Text = "Images";
      this.imagesInLobCacheLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // translationsInMemoryValueLabel
      // 
      this.translationsInMemoryValueLabel.AutoSize = true;
      this.translationsInMemoryValueLabel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.translationsInMemoryValueLabel.Location = new System.Drawing.Point(203, 25);
      this.translationsInMemoryValueLabel.Name = "translationsInMemoryValueLabel";
      this.translationsInMemoryValueLabel.Size = new System.Drawing.Size(332, 30);
      this.translationsInMemoryValueLabel.TabIndex = 3;
      this.translationsInMemoryValueLabel.Text = "0";
      this.translationsInMemoryValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // unsentErrorsValueLabel
      // 
      this.unsentErrorsValueLabel.AutoSize = true;
      this.unsentErrorsValueLabel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.unsentErrorsValueLabel.Location = new System.Drawing.Point(203, 55);
      this.unsentErrorsValueLabel.Name = "unsentErrorsValueLabel";
      this.unsentErrorsValueLabel.Size = new System.Drawing.Size(332, 30);
      this.unsentErrorsValueLabel.TabIndex = 6;
      this.unsentErrorsValueLabel.Text = "0";
      this.unsentErrorsValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // imagesInLobCacheValueLabel
      // 
      this.imagesInLobCacheValueLabel.AutoSize = true;
      this.imagesInLobCacheValueLabel.Dock = System.Windows.Forms.DockStyle.Fill;
      this.imagesInLobCacheValueLabel.Location = new System.Drawing.Point(203, 145);
      this.imagesInLobCacheValueLabel.Name = "imagesInLobCacheValueLabel";
      this.imagesInLobCacheValueLabel.Size = new System.Drawing.Size(332, 30);
      this.imagesInLobCacheValueLabel.TabIndex = 15;
      this.imagesInLobCacheValueLabel.Text = "0";
      this.imagesInLobCacheValueLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
      // 
      // translationsInMemoryPurgeButton
      // 
      this.translationsInMemoryPurgeButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.translationsInMemoryPurgeButton.Location = new System.Drawing.Point(541, 28);
      this.translationsInMemoryPurgeButton.Name = "translationsInMemoryPurgeButton";
      this.translationsInMemoryPurgeButton.Size = new System.Drawing.Size(24, 24);
      this.translationsInMemoryPurgeButton.TabIndex = 4;
      this.translationsInMemoryPurgeButton.UseVisualStyleBackColor = true;
      this.translationsInMemoryPurgeButton.Click += new System.EventHandler(this.translationsInMemoryPurgeButton_Click);
      // 
      // unsentErrorsPurgeButton
      // 
      this.unsentErrorsPurgeButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.unsentErrorsPurgeButton.Location = new System.Drawing.Point(541, 58);
      this.unsentErrorsPurgeButton.Name = "unsentErrorsPurgeButton";
      this.unsentErrorsPurgeButton.Size = new System.Drawing.Size(24, 24);
      this.unsentErrorsPurgeButton.TabIndex = 7;
      this.unsentErrorsPurgeButton.UseVisualStyleBackColor = true;
      this.unsentErrorsPurgeButton.Click += new System.EventHandler(this.unsentErrorsPurgeButton_Click);
      // 
      // rememberUsersPurgeButton
      // 
      this.rememberUsersPurgeButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.rememberUsersPurgeButton.Location = new System.Drawing.Point(541, 88);
      this.rememberUsersPurgeButton.Name = "rememberUsersPurgeButton";
      this.rememberUsersPurgeButton.Size = new System.Drawing.Size(24, 24);
      this.rememberUsersPurgeButton.TabIndex = 10;
      this.rememberUsersPurgeButton.UseVisualStyleBackColor = true;
      this.rememberUsersPurgeButton.Click += new System.EventHandler(this.rememberUsersPurgeButton_Click);
      // 
      // rememberPasswordsPurgeButton
      // 
      this.rememberPasswordsPurgeButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.rememberPasswordsPurgeButton.Location = new System.Drawing.Point(541, 118);
      this.rememberPasswordsPurgeButton.Name = "rememberPasswordsPurgeButton";
      this.rememberPasswordsPurgeButton.Size = new System.Drawing.Size(24, 24);
      this.rememberPasswordsPurgeButton.TabIndex = 13;
      this.rememberPasswordsPurgeButton.UseVisualStyleBackColor = true;
      this.rememberPasswordsPurgeButton.Click += new System.EventHandler(this.rememberPasswordsPurgeButton_Click);
      // 
      // imagesInLobCachePurgeButton
      // 
      this.imagesInLobCachePurgeButton.Anchor = System.Windows.Forms.AnchorStyles.Left;
      this.imagesInLobCachePurgeButton.Location = new System.Drawing.Point(541, 148);
      this.imagesInLobCachePurgeButton.Name = "imagesInLobCachePurgeButton";
      this.imagesInLobCachePurgeButton.Size = new System.Drawing.Size(24, 24);
      this.imagesInLobCachePurgeButton.TabIndex = 16;
      this.imagesInLobCachePurgeButton.UseVisualStyleBackColor = true;
      this.imagesInLobCachePurgeButton.Click += new System.EventHandler(this.imagesInLobCachePurgeButton_Click);
      // 
      // rememberUsersCheckBox
      // 
      this.rememberUsersCheckBox.AutoSize = true;
      this.rememberUsersCheckBox.Dock = System.Windows.Forms.DockStyle.Fill;
      this.rememberUsersCheckBox.Enabled = false;
      this.rememberUsersCheckBox.Location = new System.Drawing.Point(203, 88);
      this.rememberUsersCheckBox.Name = "rememberUsersCheckBox";
      this.rememberUsersCheckBox.Padding = new System.Windows.Forms.Padding(3, 0, 0, 0);
      this.rememberUsersCheckBox.Size = new System.Drawing.Size(332, 24);
      this.rememberUsersCheckBox.TabIndex = 9;
      this.rememberUsersCheckBox.TabStop = false;
      this.rememberUsersCheckBox.UseVisualStyleBackColor = true;
      // 
      // optimizationTabPage
      // 
      this.optimizationTabPage.Controls.Add(this.tableLayoutPanel1);
      this.optimizationTabPage.Location = new System.Drawing.Point(4, 22);
      this.optimizationTabPage.Margin = new System.Windows.Forms.Padding(0);
      this.optimizationTabPage.Name = "optimizationTabPage";
      this.optimizationTabPage.Padding = new System.Windows.Forms.Padding(3);
      this.optimizationTabPage.Size = new System.Drawing.Size(576, 336);
      this.optimizationTabPage.TabIndex = 3;
      this.optimizationTabPage.Text = "Optimization";
      // 
      // tableLayoutPanel1
      // 
      this.tableLayoutPanel1.ColumnCount = 2;
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 160F));
      this.tableLayoutPanel1.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel1.Controls.Add(this.ngenOptimizerButton, 0, 0);
      this.tableLayoutPanel1.Controls.Add(this.ngenOptimizerLabel, 1, 0);
      this.tableLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
      this.tableLayoutPanel1.Location = new System.Drawing.Point(3, 3);
      this.tableLayoutPanel1.Margin = new System.Windows.Forms.Padding(0);
      this.tableLayoutPanel1.Name = "tableLayoutPanel1";
      this.tableLayoutPanel1.RowCount = 2;
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle());
      this.tableLayoutPanel1.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
      this.tableLayoutPanel1.Size = new System.Drawing.Size(570, 330);
      this.tableLayoutPanel1.TabIndex = 0;
      // 
      // ngenOptimizerButton
      // 
      this.ngenOptimizerButton.AutoSize = true;
      this.ngenOptimizerButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
      this.ngenOptimizerButton.Location = new System.Drawing.Point(3, 3);
      this.ngenOptimizerButton.Margin = new System.Windows.Forms.Padding(3);
      this.ngenOptimizerButton.MinimumSize = new System.Drawing.Size(150, 23);
      this.ngenOptimizerButton.Name = "ngenOptimizerButton";
      this.ngenOptimizerButton.Size = new System.Drawing.Size(150, 23);
      this.ngenOptimizerButton.TabIndex = 0;
      this.ngenOptimizerButton.Text = "Run optimizer";
      this.ngenOptimizerButton.UseVisualStyleBackColor = true;
      this.ngenOptimizerButton.Click += new System.EventHandler(this.ngenOptimizerButton_Click);
      // 
      // ngenOptimizerLabel
      // 
      this.ngenOptimizerLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
      this.ngenOptimizerLabel.AutoSize = true;
      this.ngenOptimizerLabel.Location = new System.Drawing.Point(163, 8);
      this.ngenOptimizerLabel.Margin = new System.Windows.Forms.Padding(3, 0, 3, 0);
      this.ngenOptimizerLabel.Name = "ngenOptimizerLabel";
      this.ngenOptimizerLabel.Size = new System.Drawing.Size(404, 13);
      this.ngenOptimizerLabel.TabIndex = 1;
      this.ngenOptimizerLabel.Text = "Optimize the application for this computer.";
      // 
      // DiagnosticsForm
      // 
      this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.ClientSize = new System.Drawing.Size(584, 362);
      this.Controls.Add(this.diagnosticsTabControl);
      this.MinimumSize = new System.Drawing.Size(600, 400);
      this.Name = "DiagnosticsForm";
      this.Text = "DiagnosticsForm";
      this.Resize += new System.EventHandler(this.DiagnosticsForm_Resize);
      this.diagnosticsTabControl.ResumeLayout(false);
      this.systemTabPage.ResumeLayout(false);
      this.tableLayoutPanel2.ResumeLayout(false);
      this.tableLayoutPanel2.PerformLayout();
      this.clickOnceTabPage.ResumeLayout(false);
      this.tableLayoutPanel3.ResumeLayout(false);
      this.tableLayoutPanel3.PerformLayout();
      this.dataTabPage.ResumeLayout(false);
      this.dataTableLayoutPanel.ResumeLayout(false);
      this.dataTableLayoutPanel.PerformLayout();
      this.optimizationTabPage.ResumeLayout(false);
      this.tableLayoutPanel1.ResumeLayout(false);
      this.tableLayoutPanel1.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion
  }
}
