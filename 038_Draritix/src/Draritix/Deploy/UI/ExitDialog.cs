/*
 * Shows the final page of the installer wizard and acts on the user's last choices. Initialize
 * reads shared installer state from StaticValues and WixDI. It then picks one of three outcomes
 * (interrupted, failed, completed), sets the texts, reports the outcome through
 * CustomerServiceUtility and sizes the banner image. The Finish handler may start the single
 * executable found in the install folder before calling ShellExit. The two links write a temporary
 * text file with a header and either the log or the trace, then open it. The support button opens
 * the support address.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using App.Installer;
using Draritix.Deploy.Runtime;
using Microsoft.Deployment.WindowsInstaller;
using WixSharp;
using WixSharp.UI.Forms;

namespace Draritix.Deploy.UI
{
    /// <summary>
    /// The exit dialog.
    /// </summary>
    public class ExitDialog : DraritixManagedForm
    {
        /// <summary>
        /// Starts true but is overwritten in Initialize from StaticValues.AutoStart, where a null
        /// value becomes false.
        /// </summary>
        private bool _autoStart = true;
        /// <summary>
        /// Set after the first start attempt, whether it succeeded or failed, so a later Finish
        /// click never launches the executable a second time.
        /// </summary>
        private bool _autoStarted = false;
        /// <summary>
        /// Captured in Initialize and read only by next_Click, which skips auto-start when the
        /// value is null or empty.
        /// </summary>
        private string _installDir;

        /// <summary>
        /// Holds designer components released in Dispose; nothing in InitializeComponent adds to
        /// it, so it stays null unless assigned elsewhere.
        /// </summary>
        private IContainer components = null;
        private Label description;
        private Label title;
        private Label windowMessageCode;
        private Panel bottomPanel;
        private PictureBox image;
        private LinkLabel viewLog;
        private LinkLabel viewTrace;
        private Panel imgPanel;
        private Panel border1;
        private TableLayoutPanel bottomButtonPanel;
        private Button back;
        private Button next;
        private Button cancel;
        private TableLayoutPanel textPanel;
        private Button supportButton;
        private FlowLayoutPanel flowLayoutPanel1;

        /// <summary>
        /// Gets or sets whether to auto-start the product.
        /// </summary>
        public bool AutoStart
        {
            // next_Click reads this property, so any change made after Initialize still decides
            // whether Finish starts the product.
            get
            {
                return _autoStart;
            }
            set
            {
                _autoStart = value;
            }
        }

        /// <summary>
        /// Creates a new instance, initializing it first.
        /// </summary>

        public ExitDialog()
        {
            // The log line is written before the controls exist, so it must not touch any control.
            LogUtility.LogLine
                (
                SessionState
                , "Initialize exit dialog."
                , "itgenmsi743"
                );

            // Creates every control and wires the click handlers; LoadTranslations and Initialize
            // dereference these controls, so they rely on this having run.
            InitializeComponent
                ();
        }

        /// <summary>
        /// Translation key for the window title, supplied to the base form.
        /// </summary>
        protected override string TitleKey
        {
            get
            {
                return "fenladex_msi_exitdialog_title";
            }
        }

        /// <summary>
        /// Fills the default "completed" texts; Initialize replaces title, code and description
        /// only for the interrupted and error outcomes.
        /// </summary>
        public override void LoadTranslations()
        {
            viewLog.Text = Runtime.Translations.GetTranslationOfKey(SessionState, StaticValues, "fenladex_msi_viewlog");
            viewTrace.Text = Runtime.Translations.GetTranslationOfKey(SessionState, StaticValues, "fenladex_msi_viewtrace");
            title.Text = Runtime.Translations.GetTranslationOfKey(SessionState, StaticValues, "fenladex_msi_exitdialogtitle");
            // The message code label stays empty for a successful install; only the two failure
            // branches in Initialize put a code in it.
            windowMessageCode.Text = null;
            description.Text = Runtime.Translations.GetTranslationOfKey(SessionState, StaticValues, "fenladex_msi_exitdialogdescription");

            supportButton.Text = Runtime.Translations.GetTranslationOfKey(SessionState, StaticValues, "fenladex_msi_support");
            back.Text = Runtime.Translations.GetTranslationOfKey(SessionState, StaticValues, "fenladex_msi_wixuiback");
            next.Text = Runtime.Translations.GetTranslationOfKey(SessionState, StaticValues, "fenladex_msi_wixuifinish");
            cancel.Text = Runtime.Translations.GetTranslationOfKey(SessionState, StaticValues, "fenladex_msi_wixuicancel");
        }

        /// <inheritdoc />
        protected override void Initialize
            ()
        {
            // Base initialization runs first so SessionState and StaticValues are ready before
            // they are read below.
            base.Initialize();

            try
            {
                // GetValueOrDefault turns an unset AutoStart into false, so auto-start happens
                // only when it was set to true.
                AutoStart = StaticValues.AutoStart.GetValueOrDefault();
                _installDir = StaticValues.InstallFolder;

                LogUtility.LogLine
                    (
                    SessionState
                    , $"Prepare exit window with auto-start '{StaticValues.AutoStart}' for installation into '{_installDir}'."
                    , "itgenmsi287"
                    );

                // The product details are read once here and passed to all three outcome reports.
                String manufacturerName  = StaticValues.GetManufacturerNameDefaulted(SessionState);
                String productNameClean = StaticValues.GetProductNameWithoutMarksDefaulted(SessionState);
                String productVersion   = StaticValues.GetProductVersionDefaulted(SessionState);
                Int32  productBuild     = StaticValues.GetProductBuildDefaulted(SessionState);
                String elevatedUserName = StaticValues.NonElevatedUserName;
                if (String.IsNullOrEmpty(elevatedUserName))
                {
                    String userDomainName = Environment.UserDomainName?.ToLower();
                    String userName       = Environment.UserName?.ToLower();

                    elevatedUserName              = userDomainName + "\\" + userName;
                    StaticValues.NonElevatedUserName = elevatedUserName;
                }

                // Office user information and discovered addresses are fetched only when
                // StaticValues has none yet, then cached there, so this dialog reuses earlier
                // results instead of querying again.
                if (StaticValues.OfficeUserInformation == null)
                {
                    StaticValues.OfficeUserInformation = SystemUtility.GetOfficeUserInformation(SessionState);
                }
                OfficeUserInformation OfficeUserInfo               = StaticValues.OfficeUserInformation;

                if (StaticValues.DiscoveredEmailAddresses == null)
                {
                    StaticValues.DiscoveredEmailAddresses = SystemUtility.GetUserDiscoveredEmailAddresses(SessionState, StaticValues, false, false, false, false);
                }
                List<DiscoveredEmailAddress> DiscoveredEmailAddresses = StaticValues.DiscoveredEmailAddresses;

                String                       draretro                     = CustomerServiceUtility.GetCurrentDraretro(SessionState, StaticValues, "ExitDialog");

                // StaticValues adds its own entries, then the shell log path is added, and the
                // same dictionary goes with whichever outcome report is sent below.
                Dictionary<string, object> logData = new Dictionary<string, object>();
                StaticValues.DecorateLogData(SessionState, logData);
                logData.Add("shell-log", WixDI.LogFilePath);

                // Puts the dialog banner, or the standard bitmap as fallback, into the image
                // control; ResizeImage later reads image.Image for its aspect ratio, so this call
                // has to come first.
                BannerImageLoader.ApplyBannerOrFallback(SessionState, StaticValues, BannerImageKind.Dialog, WelcomeDlgStep.step5exit, image, WixDI.GetResourceBitmap(SessionState, STANDARD_DIALOG_BITMAP_NAME));

                // Interruption is checked before ErrorDetected, so when both flags are set the
                // user-exit texts and a Warning report win.
                if (WixDI.UserInterrupted)
                {
                    LogUtility.LogLine(SessionState, $"User interrupted installation using Draritix Deploy {SystemUtility.AssemblyVersion}.", "itgenmsi253");
                    title.Text =  Runtime.Translations.GetTranslationOfKey(SessionState, StaticValues, "fenladex_msi_userexittitle");
                    windowMessageCode.Text =  "itgenmsi782";
                    description.Text = Runtime.Translations.GetTranslationOfKey(SessionState, StaticValues, "fenladex_msi_userexitdescription1");
                    // Called after the texts are replaced so it works on the final outcome texts.
                    Localize();

                    CustomerServiceUtility.LogMessage(SessionState, StaticValues, LoggingLevel.Warning, elevatedUserName, OfficeUserInfo, DiscoveredEmailAddresses, productNameClean, productVersion, productBuild, draretro, "itgenmsi013", "User interrupted installation.", logData);
                }
                else if (WixDI.ErrorDetected)
                {
                    LogUtility.LogLine(SessionState, $"Installation had an error using Draritix Deploy {SystemUtility.AssemblyVersion}.", "itgenmsi252");
                    title.Text =  Runtime.Translations.GetTranslationOfKey(SessionState, StaticValues, "fenladex_msi_fatalerrortitle");
                    windowMessageCode.Text =  "itgenmsi783";
                    description.Text = Runtime.Translations.GetTranslationOfKey(SessionState, StaticValues, "fenladex_msi_fatalerrordescription1");
                    Localize();

                    CustomerServiceUtility.LogMessage(SessionState, StaticValues, LoggingLevel.Error, elevatedUserName, OfficeUserInfo, DiscoveredEmailAddresses, productNameClean, productVersion, productBuild, draretro, "itgenmsi014", "Erroneous installation.", logData);
                }
                else
                {
                    // The success branch keeps the texts set by LoadTranslations and only logs and
                    // reports at Info level.
                    LogUtility.LogLine(SessionState, $"Installation completed using Draritix Deploy {SystemUtility.AssemblyVersion} for version {productVersion} of product '{productNameClean}'.", "itgenmsi254");

                    CustomerServiceUtility.LogMessage(SessionState, StaticValues, LoggingLevel.Info, elevatedUserName, OfficeUserInfo, DiscoveredEmailAddresses, productNameClean, productVersion, productBuild, draretro, "itgenmsi015", "Successful installation.", logData);
                }

                // Runs last, after the banner has been applied and the texts are set.
                ResizeImage();
            }
            catch (Exception e)
            {
                // Any failure in preparing the window is only logged, so the dialog still opens
                // with whatever texts and image were already in place.
                LogUtility.LogLine
                    (
                    SessionState
                    , $"Load failed: {e}"
                    , "itgenmsi255"
                    );
            }
        }

        /// <summary>
        /// Makes the button strip 2.3 times the Finish button height, gives the rest of the client
        /// area to the image panel, and fits the banner width to its aspect ratio. Example:
        /// next.Height 23 gives (int)52.9 = 52. With bottomPanel at 49, extraHeight is 3, so the
        /// panel moves up from 312 to 309 and grows to 52. In a 361-high client area imgPanel
        /// becomes 309.
        /// </summary>
        private void ResizeImage()
        {
            // bottomPanel has to have exactly 15 pixels below the button if we make it 2.3 times as high.

            double expectedButtonHeightFactor = 2.3;

            // A negative result shrinks the strip; the cast truncates rather than rounds.
            int extraHeight = (int) (expectedButtonHeightFactor * next.Height) - bottomPanel.Height;

            // Calculated the extra height.
            bottomPanel.Top -= extraHeight;
            // Moving Top up by the same amount the height grows keeps the bottom edge where it
            // was.
            bottomPanel.Height += extraHeight;

            // Adjust the background image panel height.
            imgPanel.Height = ClientRectangle.Height - bottomPanel.Height;

            // Force resizing in width for the background image to respect the aspect ratio.
            float aspectRatio = (float) image.Image.Width / image.Image.Height;
            // Example: a 400x800 bitmap gives a ratio of 0.5, so an image height of 312 makes the
            // width 156.
            image.Width = (int) (image.Height * aspectRatio);

            // Respect width.
            textPanel.Left = image.Right + 5;
            // With a 156-wide image, the text starts at x 161 and is 494 - 156 - 10 = 328 wide in
            // a 494-wide strip, leaving a 5-pixel gap on each side of it.
            textPanel.Width = bottomPanel.Width - image.Width - 10;
        }

        /// <summary>
        /// The Cancel button is created disabled, so this handler runs only if something enables
        /// it; it logs, flushes and ends the shell.
        /// </summary>
        private void cancel_Click(object sender, EventArgs e)
        {
            // Only the log write is guarded; a failure there is logged under a different code.
            try
            {
                LogUtility.LogLine
                             (
                              SessionState
                              ,
                              "Button 'Cancel' on exit dialog."
                              , "itgenmsj113"
                              );
            }
            catch (Exception ex)
            {
                LogUtility.LogLine
                             (
                              SessionState
                              ,
                              $"Finish button failed on exit dialog: {ex}"
                              , "itgenmsj501"
                              );
            }
            finally
            {
                // Pending log entries are written before ShellExit so they are not left in memory.
                LogUtility.WriteUnwrittenLogEntries(SessionState);
            }

            // Outside the try, so the shell exits even if logging threw.
            WixDI.ShellExit(SessionState);
        }

        /// <summary>
        /// Finish handler: it may start the product and then always exits the shell. The product
        /// starts only when AutoStart is true, no start was tried yet, the install folder is set
        /// and exists, and it holds exactly one .exe at its top level.
        /// </summary>
        private void next_Click(object sender, EventArgs e)
        {
            try
            {
                LogUtility.LogLine
                             (
                              SessionState
                              ,
                              "Button 'Finish' on exit dialog."
                              , "itgenmsi750"
                              );

                // If AutoStart is true but a start was already tried, control falls to the "not
                // configured" log line in the else branch.
                if (AutoStart && !_autoStarted)
                {
                    String installDir = _installDir;

                    LogUtility.LogLine
                        (
                        SessionState
                        , $"Auto-starting application after closing requested. Installation folder '{installDir}'."
                        , "itgenmsi250"
                        );

                    if (!String.IsNullOrEmpty(installDir))
                    {
                        if (Directory.Exists(installDir))
                        {
                            // GetFiles with a pattern and no search option looks only at the top
                            // level of the folder, not at subfolders.
                            String[] exes = Directory.GetFiles(installDir, "*.exe");
                            // Zero or several executables are only logged; with several there is
                            // no way to choose, so nothing is started.
                            if (exes.Length == 1)
                            {
                                String productExe = exes.FirstOrDefault();
                                LogUtility.LogLine
                                    (
                                    SessionState
                                    , $"Starting single found executable '{productExe}'."
                                    , "itgenmsi249"
                                    );

                                try
                                {
                                    try
                                    {
                                        // A failure to start is logged and shown to the user in a
                                        // translated message box; the dialog then carries on and
                                        // exits.
                                        Process.Start(productExe);
                                    }
                                    catch (Exception pe)
                                    {
                                        LogUtility.LogLine
                                            (
                                            SessionState
                                            , $"Starting executable ended with error: {pe}"
                                            , "itgenmsi804"
                                            );

                                        MessageBox.Show(this, Runtime.Translations.GetTranslationOfKey(SessionState, StaticValues, "fenladex_msi_autostart_failed"), Runtime.Translations.GetTranslationOfKey(SessionState, StaticValues, "fenladex_msi_error"));
                                    }
                                }
                                finally
                                {
                                    // In finally, so the flag is set whether or not the start
                                    // worked.
                                    _autoStarted = true;
                                }
                            }
                            else if (exes.Length == 0)
                            {
                                LogUtility.LogLine
                                    (
                                    SessionState
                                    , "Found no executables for auto-starting application after closing."
                                    , "itgenmsi248"
                                    );
                            }
                            else
                            {
                                LogUtility.LogLine
                                    (
                                    SessionState
                                    , $"Found {exes.Length:N0} executables for auto-starting application after closing: {String.Join(",", exes)}."
                                    , "itgenmsi247"
                                    );
                            }
                        }
                        else
                        {
                            LogUtility.LogLine
                                (
                                SessionState
                                , $"Installation folder '{installDir}' does not exist. Skip auto-start."
                                , "itgenmsj464"
                                );
                        }
                    }
                    else
                    {
                        LogUtility.LogLine
                            (
                            SessionState
                            , $"No installation folder set. Skip auto-start."
                            , "itgenmsi246"
                            );
                    }
                }
                else
                {
                    if (!AutoStart)
                    {
                        LogUtility.LogLine
                            (
                            SessionState
                            , $"Auto-start not requested."
                            , "itgenmsi245"
                            );
                    }
                    else
                    {
                        LogUtility.LogLine
                                (
                                SessionState
                                , $"Auto-start not configured."
                                , "itgenmsi244"
                                );
                    }
                }
            }
            catch (Exception ex)
            {
                LogUtility.LogLine
                             (
                              SessionState
                              ,
                              $"Finish button failed on exit dialog: {ex}"
                              , "itgenmsj500"
                              );
            }
            finally
            {
                // Log entries are written before the shell exits on every path through the
                // handler.
                LogUtility.WriteUnwrittenLogEntries(SessionState);
            }

            // Runs after the try block, so the installer closes even when auto-start or logging
            // failed.
            WixDI.ShellExit(SessionState);
        }

        /// <summary>
        /// Writes a text file under a "Draritix" folder in the user's temp path and opens it. The
        /// file name is prefix + product name + "-" + version + postfix; C# concatenation treats
        /// null as empty, so a null prefix with "Foo", "1.2" and "-log.txt" gives
        /// "Foo-1.2-log.txt". The file begins with a translated header of product, user, time zone
        /// and address details, followed by the given contents. Errors are logged and rethrown to
        /// the caller.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private void CreateAndOpenTextFile
            (SessionState         sessionState
            ,StaticValues     staticValues
            ,String             contents
            ,String             fileNamePrefix
            ,String             fileNamePostfix
            )
        {
            String file = null;
            try
            {
                String folder =
                    Path.Combine
                        (
                         Path.GetTempPath()
                         ,
                         "Draritix"
                        );

                // CreateDirectory also succeeds when the folder exists, so this check only skips a
                // needless call.
                if (!Directory.Exists(folder))
                {
                    Directory.CreateDirectory(folder);
                }

                string productNameClean = staticValues.ProductNameWithoutMarks;
                string productVersion   = staticValues.ProductVersion;

                LogUtility.LogLine
                    (
                    SessionState
                    , $"Product name '{productNameClean}' (version {productVersion}) for file with {contents?.Length:N0} characters."
                    , "itgenmsj551"
                    );

                file =
                    Path.Combine
                        (
                         folder
                         ,
                         fileNamePrefix + productNameClean + "-" + productVersion + fileNamePostfix
                        );

                // Each line comes from a translated format string whose {0} is replaced by one
                // value; the creation time is the current UTC time.
                var title =
                    $"{String.Format(Runtime.Translations.GetTranslationOfKey(sessionState, staticValues, "fenladex_msi_contents_file_par1"), file)}{Environment.NewLine}{Environment.NewLine}" +
                    $"{String.Format(Runtime.Translations.GetTranslationOfKey(sessionState, staticValues, "fenladex_msi_created_par1"), DateTime.UtcNow)}{Environment.NewLine}" +
                    $"{String.Format(Runtime.Translations.GetTranslationOfKey(sessionState, staticValues, "fenladex_msi_product_name_par1"), staticValues.ProductNameWithoutMarks)}{Environment.NewLine}" +
                    $"{String.Format(Runtime.Translations.GetTranslationOfKey(sessionState, staticValues, "fenladex_msi_product_version_par1"), staticValues.ProductVersion)}{Environment.NewLine}" +
                    $"{String.Format(Runtime.Translations.GetTranslationOfKey(sessionState, staticValues, "fenladex_msi_country_iso_code_par1"), staticValues.CountryIsoCode)}{Environment.NewLine}" +
                    $"{String.Format(Runtime.Translations.GetTranslationOfKey(sessionState, staticValues, "fenladex_msi_manufacturer_name_par1"), staticValues.ManufacturerName)}{Environment.NewLine}" +
                    $"{String.Format(Runtime.Translations.GetTranslationOfKey(sessionState, staticValues, "fenladex_msi_non_elevated_user_name_par1"), staticValues.NonElevatedUserName)}{Environment.NewLine}" +
                    $"{String.Format(Runtime.Translations.GetTranslationOfKey(sessionState, staticValues, "fenladex_msi_timezone_par1"), staticValues.TimeZone)}{Environment.NewLine}" +
                    $"{String.Format(Runtime.Translations.GetTranslationOfKey(sessionState, staticValues, "fenladex_msi_ip_address_par1"), staticValues.IpAddressV6)}{Environment.NewLine}" +
                    $"{String.Format(Runtime.Translations.GetTranslationOfKey(sessionState, staticValues, "fenladex_msi_draretro_par1"), staticValues.Draretro)}";

                var contentsExtended = $"{title}{Environment.NewLine}{Environment.NewLine}{contents}";

                // WriteAllText replaces any file of the same name, so opening the same view twice
                // overwrites the earlier copy.
                File.WriteAllText(file, contentsExtended);

                Process.Start(file);
            }
            catch (Exception e)
            {
                LogUtility.LogLine
                    (
                    SessionState
                    , $"Could not open '{file}' due to: {e}"
                    , "itgenmsj466"
                    );
                // Rethrown after logging with the file path, so the link handler also logs the
                // failure under its own code.
                throw;
            }
        }

        /// <summary>
        /// Opens the log in a text file with the "-log.txt" suffix; any failure is logged and the
        /// dialog stays open.
        /// </summary>
        [Obfuscation(Feature = "renaming", Exclude = true)]
        private void viewLog_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Open the log file in the standard viewer.

            LogUtility.LogLine
                (
                SessionState
                , "Follow view log link on exit dialog."
                , "itgenmsi751"
                );

            try
            {
                // Pending entries are written first so that what is opened includes everything
                // logged so far.
                LogUtility.WriteUnwrittenLogEntries(SessionState);

                // The return values are not kept; the file header reads ProductVersion directly
                // from StaticValues.
                StaticValues.GetProductVersionDefaulted
                    (SessionState);
                StaticValues.GetProductBuildDefaulted
                    (SessionState);

                CreateAndOpenTextFile(SessionState, StaticValues, WixDI.LogFilePath, null, "-log.txt");
            }
            catch (Exception ex)
            {
                LogUtility.LogLine
                             (
                              SessionState
                              ,
                              $"View log link failed: {ex}"
                              , "itgenmsi295"
                              );
            }
        }

        /// <summary>
        /// Works like the log link, but the file body is the in-memory LogUtility.Contents and the
        /// suffix is "-trace.txt".
        /// </summary>
        private void viewTrace_LinkClicked(object sender, LinkLabelLinkClickedEventArgs e)
        {
            // Open the trace in the standard viewer.

            LogUtility.LogLine
                (
                SessionState
                , "Follow view trace link on exit dialog."
                , "itgenmsi798"
                );

            try
            {
                LogUtility.WriteUnwrittenLogEntries(SessionState);

                StaticValues.GetProductVersionDefaulted
                                (SessionState);
                StaticValues.GetProductBuildDefaulted
                                (SessionState);

                CreateAndOpenTextFile(SessionState, StaticValues, LogUtility.Contents, null, "-trace.txt");
            }
            catch (Exception ex)
            {
                LogUtility.LogLine
                             (
                              SessionState
                              ,
                              $"View trace link failed: {ex}"
                              , "itgenmsi799"
                              );
            }
        }

        /// <summary>
        /// Passes opening the support address to the BannerImageLoader instance; a failure is only
        /// logged, so the dialog stays usable.
        /// </summary>
        private void support_Click(object sender, EventArgs e)
        {
            try
            {
                LogUtility
                    .LogLine
                        (
                         SessionState
                         ,
                         "Button 'Support' on exit dialog."
                         , "itgenmsi752"
                        );
                BannerImageLoader.GetInstance().OpenMsiSupportUrl(SessionState, StaticValues);
            }
            catch (Exception ex)
            {
                LogUtility.LogLine
                             (
                              SessionState
                              ,
                              $"Support button failed: {ex}"
                              , "itgenmsj465"
                              );
            }
        }

        /// <summary>
        /// Releases the components container, if one was set, before the base form disposes its
        /// controls.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Builds the layout. On top there is the banner image with a four-row text table: title, a
        /// fixed 25-pixel code row, the description that fills the remaining height, and a 25-pixel
        /// row of the two links. At the bottom there is a strip with a one-pixel border and six
        /// button columns: Support at 90 pixels, a stretching spacer, Back, Finish, a 14-pixel gap
        /// and Cancel. Back and Cancel start disabled, and only Finish, Support, Cancel and the two
        /// links get click handlers.
        /// </summary>
        private void InitializeComponent()
        {
            this.imgPanel = new System.Windows.Forms.Panel();
            this.textPanel = new System.Windows.Forms.TableLayoutPanel();
            this.title = new System.Windows.Forms.Label();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.viewLog = new System.Windows.Forms.LinkLabel();
            this.viewTrace = new System.Windows.Forms.LinkLabel();
            this.windowMessageCode = new System.Windows.Forms.Label();
            this.description = new System.Windows.Forms.Label();
            this.image = new System.Windows.Forms.PictureBox();
            this.bottomPanel = new System.Windows.Forms.Panel();
            this.bottomButtonPanel = new System.Windows.Forms.TableLayoutPanel();
            this.supportButton = new System.Windows.Forms.Button();
            this.back = new System.Windows.Forms.Button();
            this.next = new System.Windows.Forms.Button();
            this.cancel = new System.Windows.Forms.Button();
            this.border1 = new System.Windows.Forms.Panel();
            this.imgPanel.SuspendLayout();
            this.textPanel.SuspendLayout();
            this.flowLayoutPanel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.image)).BeginInit();
            this.bottomPanel.SuspendLayout();
            this.bottomButtonPanel.SuspendLayout();
            this.SuspendLayout();
            // 
            // imgPanel
            // 
            this.imgPanel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.imgPanel.Controls.Add(this.textPanel);
            this.imgPanel.Controls.Add(this.image);
            this.imgPanel.Location = new System.Drawing.Point(0, 0);
            this.imgPanel.Name = "imgPanel";
            this.imgPanel.Size = new System.Drawing.Size(494, 312);
            this.imgPanel.TabIndex = 8;
            // 
            // textPanel
            // 
            this.textPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.textPanel.Controls.Add(this.title, 0, 0);
            this.textPanel.Controls.Add(this.flowLayoutPanel1, 0, 3);
            this.textPanel.Controls.Add(this.windowMessageCode, 0, 1);
            this.textPanel.Controls.Add(this.description, 0, 2);
            this.textPanel.Location = new System.Drawing.Point(177, 17);
            this.textPanel.Name = "textPanel";
            this.textPanel.RowCount = 4;
            this.textPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.textPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.textPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.textPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 25F));
            this.textPanel.Size = new System.Drawing.Size(305, 289);
            this.textPanel.TabIndex = 8;
            // 
            // title
            // 
            this.title.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.title.BackColor = System.Drawing.Color.Transparent;
            this.title.Font = new System.Drawing.Font("Microsoft Sans Serif", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.title.Location = new System.Drawing.Point(3, 0);
            this.title.Name = "title";
            this.title.Size = new System.Drawing.Size(299, 48);
            this.title.TabIndex = 6;
            this.title.Text = "[ProductName]-installatiewizard is voltooid";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.Controls.Add(this.viewLog);
            this.flowLayoutPanel1.Controls.Add(this.viewTrace);
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 267);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Size = new System.Drawing.Size(299, 19);
            this.flowLayoutPanel1.TabIndex = 8;
            // 
            // viewLog
            // 
            this.viewLog.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.viewLog.AutoSize = true;
            this.viewLog.BackColor = System.Drawing.Color.Transparent;
            this.viewLog.Location = new System.Drawing.Point(3, 0);
            this.viewLog.Name = "viewLog";
            this.viewLog.Size = new System.Drawing.Size(99, 13);
            this.viewLog.TabIndex = 1;
            this.viewLog.TabStop = true;
            this.viewLog.Text = "[fenladex_msi_viewlog]";
            this.viewLog.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.viewLog_LinkClicked);
            // 
            // viewTrace
            // 
            this.viewTrace.Anchor = System.Windows.Forms.AnchorStyles.Left;
            this.viewTrace.AutoSize = true;
            this.viewTrace.BackColor = System.Drawing.Color.Transparent;
            this.viewTrace.Location = new System.Drawing.Point(108, 0);
            this.viewTrace.Name = "viewTrace";
            this.viewTrace.Size = new System.Drawing.Size(109, 13);
            this.viewTrace.TabIndex = 1;
            this.viewTrace.TabStop = true;
            this.viewTrace.Text = "[fenladex_msi_viewtrace]";
            this.viewTrace.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.viewTrace_LinkClicked);
            // 
            // windowMessageCode
            // 
            this.windowMessageCode.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.windowMessageCode.BackColor = System.Drawing.Color.Transparent;
            this.windowMessageCode.Location = new System.Drawing.Point(3, 48);
            this.windowMessageCode.Name = "windowMessageCode";
            this.windowMessageCode.Size = new System.Drawing.Size(299, 25);
            this.windowMessageCode.TabIndex = 7;
            // 
            // description
            // 
            this.description.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.description.BackColor = System.Drawing.Color.Transparent;
            this.description.Location = new System.Drawing.Point(3, 73);
            this.description.Name = "description";
            this.description.Size = new System.Drawing.Size(299, 191);
            this.description.TabIndex = 7;
            this.description.Text = "[fenladex_msi_exitdialogdescription]";
            // 
            // image
            // 
            this.image.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left)));
            this.image.Location = new System.Drawing.Point(0, 0);
            this.image.Name = "image";
            this.image.Size = new System.Drawing.Size(156, 312);
            this.image.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.image.TabIndex = 4;
            this.image.TabStop = false;
            // 
            // bottomPanel
            // 
            this.bottomPanel.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.bottomPanel.BackColor = System.Drawing.SystemColors.Control;
            this.bottomPanel.Controls.Add(this.bottomButtonPanel);
            this.bottomPanel.Controls.Add(this.border1);
            this.bottomPanel.Location = new System.Drawing.Point(0, 312);
            this.bottomPanel.Name = "bottomPanel";
            this.bottomPanel.Size = new System.Drawing.Size(494, 49);
            this.bottomPanel.TabIndex = 5;
            // 
            // bottomButtonPanel
            // 
            this.bottomButtonPanel.ColumnCount = 6;
            this.bottomButtonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 90F));
            this.bottomButtonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.bottomButtonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.bottomButtonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.bottomButtonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 14F));
            this.bottomButtonPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.bottomButtonPanel.Controls.Add(this.supportButton, 0, 0);
            this.bottomButtonPanel.Controls.Add(this.back, 2, 0);
            this.bottomButtonPanel.Controls.Add(this.next, 3, 0);
            this.bottomButtonPanel.Controls.Add(this.cancel, 5, 0);
            this.bottomButtonPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.bottomButtonPanel.Location = new System.Drawing.Point(0, 0);
            this.bottomButtonPanel.Name = "bottomButtonPanel";
            this.bottomButtonPanel.Padding = new System.Windows.Forms.Padding(4);
            this.bottomButtonPanel.RowCount = 1;
            this.bottomButtonPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.bottomButtonPanel.Size = new System.Drawing.Size(494, 49);
            this.bottomButtonPanel.TabIndex = 7;
            // 
            // supportButton
            // 
            this.supportButton.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.supportButton.AutoSize = true;
            this.supportButton.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.supportButton.Location = new System.Drawing.Point(3, 13);
            this.supportButton.MinimumSize = new System.Drawing.Size(100, 23);
            this.supportButton.Name = "supportButton";
            this.supportButton.Size = new System.Drawing.Size(100, 23);
            this.supportButton.TabIndex = 3;
            this.supportButton.TabStop = false;
            this.supportButton.Text = "[fenladex_msi_support]";
            this.supportButton.UseVisualStyleBackColor = true;
            this.supportButton.Click += new System.EventHandler(this.support_Click);
            // 
            // back
            // 
            this.back.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.back.AutoSize = true;
            this.back.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.back.Enabled = false;
            this.back.Location = new System.Drawing.Point(97, 13);
            this.back.MinimumSize = new System.Drawing.Size(100, 23);
            this.back.Name = "back";
            this.back.Size = new System.Drawing.Size(120, 23);
            this.back.TabIndex = 0;
            this.back.Text = "[fenladex_msi_wixuiback]";
            this.back.UseVisualStyleBackColor = true;
            // 
            // next
            // 
            this.next.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.next.AutoSize = true;
            this.next.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.next.Location = new System.Drawing.Point(223, 13);
            this.next.MinimumSize = new System.Drawing.Size(100, 23);
            this.next.Name = "next";
            this.next.Size = new System.Drawing.Size(120, 23);
            this.next.TabIndex = 0;
            this.next.Text = "[fenladex_msi_wixuifinish]";
            this.next.UseVisualStyleBackColor = true;
            this.next.Click += new System.EventHandler(this.next_Click);
            // 
            // cancel
            // 
            this.cancel.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.cancel.AutoSize = true;
            this.cancel.AutoSizeMode = System.Windows.Forms.AutoSizeMode.GrowAndShrink;
            this.cancel.Enabled = false;
            this.cancel.Location = new System.Drawing.Point(363, 13);
            this.cancel.MinimumSize = new System.Drawing.Size(100, 23);
            this.cancel.Name = "cancel";
            this.cancel.Size = new System.Drawing.Size(128, 23);
            this.cancel.TabIndex = 0;
            this.cancel.Text = "[fenladex_msi_wixuicancel]";
            this.cancel.UseVisualStyleBackColor = true;
            this.cancel.Click += new System.EventHandler(this.cancel_Click);
            // 
            // border1
            // 
            this.border1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.border1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.border1.Location = new System.Drawing.Point(0, 0);
            this.border1.Name = "border1";
            this.border1.Size = new System.Drawing.Size(494, 1);
            this.border1.TabIndex = 9;
            // 
            // ExitDialog
            // 
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(494, 361);
            this.Controls.Add(this.imgPanel);
            this.Controls.Add(this.bottomPanel);
            this.Name = "ExitDialog";
            this.imgPanel.ResumeLayout(false);
            this.textPanel.ResumeLayout(false);
            this.flowLayoutPanel1.ResumeLayout(false);
            this.flowLayoutPanel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.image)).EndInit();
            this.bottomPanel.ResumeLayout(false);
            this.bottomButtonPanel.ResumeLayout(false);
            this.bottomButtonPanel.PerformLayout();
            this.ResumeLayout(false);
        }
    }
}
