/*
 * Localizes the form's texts and binds the designer's binding sources to the live Settings.Default
 * and Utility.Current objects, then, when a settings file is in use and exists, reads it to show
 * the connection count. Choosing a file in the dialog or typing an existing path both go through
 * UpdateFromSettingsFile, which stores the path, rereads settings, refreshes the count and
 * reinitializes the cache manager. OK checks the connection when connected and closes with
 * DialogResult.OK; any other close reloads Settings.Default, undoing bound edits. The folder and
 * file buttons open the displayed paths through Process.Start.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

using AboutDialogs;
using Draritix.Data;
using Draritix.Producer.Control.Properties;
using Draritix.Producer.Data;

namespace Draritix.Producer.Control
{
  public partial class ConfigurationForm : Form
  {
    /// <summary>
    /// Creates a new form.
    /// </summary>
    public
    ConfigurationForm()
    {
      // An exception at any step is passed to HandleUnexpectedException and the rest of the setup
      // is skipped, so later labels keep their designer text while the form still opens.
      try
      {
        InitializeComponent();

        this.ola_general.Text = DataContext.Current.Translations.fenladex_general;
        this.ola_advanced.Text = DataContext.Current.Translations.fenladex_advanced;

        this.Icon = Utility.Current.ApplicationIcon;
        this.Text = string.Format(Resources2.WindowNameFormat, CacheManager.Current.ApplicationName, DataContext.Current.Translations.fenladex_ola_configuration);

        this.ok.Text = DataContext.Current.Translations.fenladex_ok;
        this.cancel.Text = DataContext.Current.Translations.fenladex_cancel;

        this.ola_retrieveSettingsFromFile.Text = DataContext.Current.Translations.fenladex_retrieve_settings_from;
        this.ola_numberOfAvailableConnections.Text = DataContext.Current.Translations.fenladex_number_of_available_connections;
        this.ola_availableBandwidth.Text = DataContext.Current.Translations.fenladex_available_bandwidth + ":";

        this.oba_calculate.Text = DataContext.Current.Translations.fenladex_calculate;

        this.ola_enableDebugFormulas.Text = DataContext.Current.Translations.fenladex_enable_debug_formulas;
        this.ola_enableDebugMode.Text = DataContext.Current.Translations.fenladex_enable_debug_mode;

        this.ola_installLocation.Text = DataContext.Current.Translations.fenladex_install_location;
        this.ola_targetFolderInstallation.Text = DataContext.Current.Translations.fenladex_target_folder_installation;
        this.ola_configurationFile.Text = DataContext.Current.Translations.fenladex_configuration_file;

        // Replacing the designer's type-only data sources with instances makes the bound controls
        // (debug mode, debug formulas, custom settings file, maximum rows) read and write these
        // objects directly.
        this.settingsBindingSource.DataSource = Settings.Default;
        this.utilityBindingSource.DataSource = Utility.Current;

        // Specific settings.

        String configurationFile = Utility.Current.GetUsedSettingsFileName();
        // An empty name or a missing file skips the read, leaving the connection count at the
        // designer's "0" and the connection binding source without data.
        if (!string.IsNullOrEmpty(configurationFile))
        {
          if (File.Exists(configurationFile))
          {
            bool read = DataContextProvider.Current.ReadSettingsFromFile(configurationFile);
            this.connectionSetBindingSource.DataSource = DataContextProvider.Current.Connections;

            // Formatted with "N0", so 1234 connections show as "1,234" under an English culture.
            numberOfAvailableConnections.Text = DataContextProvider.Current.Connections.Count.ToString("N0");
          }
        }
        this.oba_installFolder.Text = Utility.Current.GetInstallationFolder();
        this.oba_applicationFolder.Text = Utility.Current.GetApplicationFolder();
        this.oba_configurationFile.Text = Utility.Current.GetUserConfigFileLocation();

        // Last test.

        this.ola_availableBandwidthNumbers.Text = Settings.Default.LastAvailableBandwidth;
      }
      catch (Exception exception)
      {
        Utility.Current.HandleUnexpectedException(exception);
      }
    }

    private
    void OK_Click(object sender, EventArgs eventArgs)
    {
      try
      {
        // The connection is checked only when the cache manager is connected; if CheckConnection
        // throws, DialogResult is never set and the form stays open.
        if (CacheManager.Current.IsConnected)
        {
          Utility.Current.CheckConnection(true);
        }

        this.DialogResult = DialogResult.OK;
        this.Close();
      }
      catch (Exception exception)
      {
        Utility.Current.HandleUnexpectedException(exception);
      }
    }

    private
    void ConfigurationForm_FormClosed(object sender, FormClosedEventArgs eventArgs)
    {
      try
      {
        // The Cancel button, Escape (via CancelButton) and the close box all leave DialogResult
        // other than OK, so Reload drops bound edits to Settings.Default, including a
        // LastAvailableBandwidth written by Calculate.
        if (this.DialogResult != DialogResult.OK)
        {
          Settings.Default.Reload();
        }
      }
      catch (Exception exception)
      {
        Utility.Current.HandleUnexpectedException(exception);
      }
    }

    private
    void selectSourceConfigFileButton_Click(object sender, EventArgs e)
    {
      try
      {
        var ofd = new OpenFileDialog();

        // The dialog starts at the current custom file; only a confirmed choice reaches
        // UpdateFromSettingsFile.
        ofd.FileName = Utility.Current.CustomSettingsFile;
        ofd.Filter = "Configuration XML files (*.xml)|*.xml";

        if (DialogResult.OK == ofd.ShowDialog())
        {
          UpdateFromSettingsFile(ofd.FileName);
        }
      }
      catch (Exception exception)
      {
        Utility.Current.HandleUnexpectedException(exception);
      }
    }

    private void changeInstallFolderButton_Click(object sender, EventArgs e)
    {
      try
      {
        // An empty path returns silently; otherwise Process.Start hands the path to the shell,
        // which opens the folder or file with its associated program.
        if (string.IsNullOrEmpty(this.oba_installFolder.Text))
        {
          return;
        }

        Process.Start(this.oba_installFolder.Text);
      }
      catch (Exception exception)
      {
        Utility.Current.HandleUnexpectedException(exception);
      }
    }

    private void changeApplicationFolderButton_Click(object sender, EventArgs e)
    {
      try
      {
        if (string.IsNullOrEmpty(this.oba_applicationFolder.Text))
        {
          return;
        }

        Process.Start(this.oba_applicationFolder.Text);
      }
      catch (Exception exception)
      {
        Utility.Current.HandleUnexpectedException(exception);
      }
    }

    private void changeConfigurationFileButton_Click(object sender, EventArgs e)
    {
      try
      {
        if (string.IsNullOrEmpty(this.oba_configurationFile.Text))
        {
          return;
        }

        Process.Start(this.oba_configurationFile.Text);
      }
      catch (Exception exception)
      {
        Utility.Current.HandleUnexpectedException(exception);
      }
    }

    private void OK_loadFromFile_Click(object sender, EventArgs e)
    {
      try
      {
        // Wired to the file box's TextChanged, so it runs on every edit; only text that names an
        // existing file triggers a reload, and partial paths are ignored.
        String fileToLoad = this.tbb_fileToLoad.Text;
        if (File.Exists(fileToLoad))
        {
          UpdateFromSettingsFile(fileToLoad);
        }
      }
      catch (Exception exception)
      {
        Utility.Current.HandleUnexpectedException(exception);
      }
    }

    private
    void UpdateFromSettingsFile(string fileName)
    {
      // The file actually read is whatever GetUsedSettingsFileName returns after
      // CustomSettingsFile is set, and the cache manager is reinitialized only after the new
      // connections are loaded.
      Utility.Current.CustomSettingsFile = fileName;

      bool read = DataContextProvider.Current.ReadSettingsFromFile(Utility.Current.GetUsedSettingsFileName());
      this.connectionSetBindingSource.DataSource = DataContextProvider.Current.Connections;
      this.numberOfAvailableConnections.Text = DataContextProvider.Current.Connections.Count.ToString("N0");

      CacheManager.Current.Initialize();
    }

    private
    void CalculateAvailableWork()
    {
      double timeElaspedInMilliseconds;

      // The first number shown is the returned row count and the second the elapsed milliseconds,
      // each rounded by N0: 1500 rows in 250.4 ms give "1,500 rows/s 250 columns/s".
      decimal numberOfRows = DataContext.Current.ActionProcedures.TestFillOutput(out timeElaspedInMilliseconds);

      this.ola_availableBandwidthNumbers.Text = string.Format("{0:N0} rows/s {1:N0} columns/s", numberOfRows, timeElaspedInMilliseconds);
      Settings.Default.LastAvailableBandwidth = this.ola_availableBandwidthNumbers.Text;
    }

    private void calculateAvailableBandwidthButton_Click(object sender, EventArgs e)
    {
      // The measurement runs only while connected; otherwise the click does nothing, and
      // exceptions from the test are not caught in this handler.
      if (CacheManager.Current.IsConnected)
      {
        CalculateAvailableWork();
      }
    }
  }
}
