/*
 * Shows an About dialog whose layout and text come almost entirely from two lookup tables, and
 * supplies what those tables and an embedded assembly need. ConstantTable and StringTable each
 * load one manifest resource the first time they are touched, pass the stream to ResourceDecoder,
 * and then read numbers or length-prefixed UTF-16 text at byte offsets. ResourceDecoder reads a
 * flag header and, depending on it, DES-decrypts and Deflate-decompresses the stream through
 * static buffers that a lock guards. EmbeddedAssemblyResolver hooks the AppDomain resolve events
 * so that an assembly stored as a resource can be loaded by name.
 */
using System;
using System.Windows.Forms;

namespace Draritix.Producer.Control
{
    /// <summary>
    /// About dialog showing product name, version, copyright and logo.
    /// </summary>
    internal class AboutForm : System.Windows.Forms.Form
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// <see cref="Form">Init form</see>
        /// </summary>
        public AboutForm()
        {
            components = null;

            // Every step that touches the tables, the data context or deployment information is
            // wrapped here, so a failure is reported through HandleUnexpectedException instead of
            // escaping the constructor, and the form keeps whatever text was set before the
            // failure.
            try
            {
                // Must come first: it creates the labels and picture box that the next lines
                // assign to, and they are still null before it runs.
                InitializeComponent();

                // The title is a resource format filled with the application name and the
                // translated about text; a format such as "{0} - {1}" would give "App - About".
                Text = string.Format(Properties.Resources.WindowNameFormat, Utility.Current.ApplicationName, Draritix.Producer.Data.DataContext.Current.Translations.fenladex_about);
                labelProductname.Text = Utility.Current.ApplicationSystemName;
                labelCopyright.Text = ((Draritix.Data.DataContextBase) Draritix.Producer.Data.DataContext.Current).CopyrightText;
                // This text is also what the Click handler hands to Process.Start.
                labelCompanyname.Text = StringTable.GetString(378);
                pictureBoxLogo.Image = Utility.Current.ApplicationLogoLarge;

                string versionText;
                // Whether the application is network deployed (ClickOnce), as 1 or 0, is compared
                // with a table value, and the result picks between the deployment version and
                // fixed text.
                if ((System.Deployment.Application.ApplicationDeployment.IsNetworkDeployed ? 1 : 0) != ConstantTable.GetInt32(480))
                {
                    // ApplicationDeployment.CurrentDeployment throws when the application is not
                    // network deployed, so this branch relies on the comparison above choosing it
                    // only in that case.
                    Version currentVersion = System.Deployment.Application.ApplicationDeployment.CurrentDeployment.CurrentVersion;
                    string versionFormat = StringTable.GetString(429);
                    object[] versionParts = new object[ConstantTable.GetInt32(484)];
                    versionParts[ConstantTable.GetInt32(488)] = currentVersion.Major;
                    versionParts[ConstantTable.GetInt32(492)] = currentVersion.Minor;
                    versionParts[ConstantTable.GetInt32(496)] = currentVersion.Build;
                    versionParts[ConstantTable.GetInt32(500)] = currentVersion.Revision;
                    versionText = string.Format(versionFormat, versionParts);
                }
                else
                {
                    // Fixed text from the string table stands in for a version number in this
                    // branch.
                    versionText = StringTable.GetString(462);
                }

                // The label is a table format that joins the translated word for version with the
                // text chosen above.
                labelVersion.Text = string.Format(StringTable.GetString(501), Draritix.Producer.Data.DataContext.Current.Translations.fenladex_version, versionText);
            }
            catch (Exception ex)
            {
                // The two options are table values turned into booleans by testing them against
                // zero.
                Utility.Current.HandleUnexpectedException(ex, ConstantTable.GetInt32(504) != 0, null, ConstantTable.GetInt32(508) != 0);
            }
        }

        private void linkLabelSetupShow_Click(object sender, EventArgs e)
        {
            // In .NET Framework a single-string Process.Start goes through the shell, so the
            // label's text is opened with whatever handler is registered for it.
            System.Diagnostics.Process process =  System.Diagnostics.Process.Start(((LinkLabel) sender).Text);
        }

        /// <summary>
        /// Intercepts the closing key to close the form.
        /// </summary>
        /// <param name="keyData"></param>
        /// <returns></returns>
        protected override bool ProcessDialogKey(Keys keyData)
        {
            try
            {
                // The key that closes the dialog is a table value cast to Keys; every other key
                // goes to the base dialog-key handling.
                if (keyData == (Keys)ConstantTable.GetInt32(0))
                {
                    // Close
                    this.Close();
                    // The returned flag tells Windows Forms whether the key was consumed, and it
                    // too comes from the table.
                    return ConstantTable.GetInt32(4) != 0;
                }

                return base.ProcessDialogKey(keyData);
            }
            catch (Exception ex)
            {
                Utility.Current.HandleUnexpectedException(ex, ConstantTable.GetInt32(8) != 0, null, ConstantTable.GetInt32(12) != 0);
            }

            // Reached only after an exception was reported; the key's handled state is again a
            // table value.
            return ConstantTable.GetInt32(16) != 0;
        }

        /// <summary>
        /// Cleanup
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if ((disposing ? (components == null ? 1 : 0) : ConstantTable.GetInt32(20)) == 0)
            {
                components.Dispose();
            }
            // Runs whatever the branch above decided, so the form's own handle and child controls
            // are always released.
            base.Dispose(disposing);
        }

    #region Windows Form Designer generated code

    /// <summary>
    /// Required designer variable.
    /// </summary>
    private System.Windows.Forms.TableLayoutPanel tableLayoutPanel;

    /// <summary>
    /// Product name.
    /// </summary>
    private Draritix.Windows.Forms.AdvancedLabel labelProductname;

    /// <summary>
    /// Version.
    /// </summary>
    private Draritix.Windows.Forms.AdvancedLabel labelVersion;

    /// <summary>
    /// Copyright.
    /// </summary>
    private System.Windows.Forms.Label labelCopyright;

    /// <summary>
    /// Link.
    /// </summary>
    private System.Windows.Forms.LinkLabel labelCompanyname;

    /// <summary>
    /// Close button
    /// </summary>
    private System.Windows.Forms.Button okButton;

    /// <summary>
    /// Logo.
    /// </summary>
    private System.Windows.Forms.PictureBox pictureBoxLogo;

    /// <summary>
    /// Init controls.
    /// </summary>
    private void InitializeComponent()
    {
        this.tableLayoutPanel = new System.Windows.Forms.TableLayoutPanel();
        this.labelProductname = new Draritix.Windows.Forms.AdvancedLabel();
        this.labelVersion = new Draritix.Windows.Forms.AdvancedLabel();
        this.labelCopyright = new System.Windows.Forms.Label();
        this.labelCompanyname = new System.Windows.Forms.LinkLabel();
        this.okButton = new System.Windows.Forms.Button();
        this.pictureBoxLogo = new System.Windows.Forms.PictureBox();
        this.tableLayoutPanel.SuspendLayout();
        ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).BeginInit();
        this.SuspendLayout();
        // 
        // tableLayoutPanel
        // 
        this.tableLayoutPanel.ColumnCount = ConstantTable.GetInt32(24);
        this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle((System.Windows.Forms.SizeType)ConstantTable.GetInt32(28), ConstantTable.GetSingle(32)));
        this.tableLayoutPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
        this.tableLayoutPanel.Controls.Add(this.labelProductname, ConstantTable.GetInt32(36), ConstantTable.GetInt32(40));
        this.tableLayoutPanel.Controls.Add(this.labelVersion, ConstantTable.GetInt32(44), ConstantTable.GetInt32(48));
        this.tableLayoutPanel.Controls.Add(this.labelCopyright, ConstantTable.GetInt32(52), ConstantTable.GetInt32(56));
        this.tableLayoutPanel.Controls.Add(this.labelCompanyname, ConstantTable.GetInt32(60), ConstantTable.GetInt32(64));
        this.tableLayoutPanel.Controls.Add(this.okButton, ConstantTable.GetInt32(68), ConstantTable.GetInt32(72));
        this.tableLayoutPanel.Controls.Add(this.pictureBoxLogo, ConstantTable.GetInt32(76), ConstantTable.GetInt32(80));
        this.tableLayoutPanel.Dock = (System.Windows.Forms.DockStyle)ConstantTable.GetInt32(84);
        this.tableLayoutPanel.Location = new System.Drawing.Point(ConstantTable.GetInt32(88), ConstantTable.GetInt32(92));
        this.tableLayoutPanel.Name = StringTable.GetString(1);
        this.tableLayoutPanel.RowCount = ConstantTable.GetInt32(96);
        this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle((System.Windows.Forms.SizeType)ConstantTable.GetInt32(100), ConstantTable.GetSingle(104)));
        this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle((System.Windows.Forms.SizeType)ConstantTable.GetInt32(108), ConstantTable.GetSingle(112)));
        this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle());
        this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle((System.Windows.Forms.SizeType)ConstantTable.GetInt32(116), ConstantTable.GetSingle(120)));
        this.tableLayoutPanel.RowStyles.Add(new System.Windows.Forms.RowStyle((System.Windows.Forms.SizeType)ConstantTable.GetInt32(124), ConstantTable.GetSingle(128)));
        this.tableLayoutPanel.Size = new System.Drawing.Size(ConstantTable.GetInt32(132), ConstantTable.GetInt32(136));
        this.tableLayoutPanel.TabIndex = ConstantTable.GetInt32(140);
        // 
        // labelProductname
        // 
        this.labelProductname.Dock = (System.Windows.Forms.DockStyle)ConstantTable.GetInt32(144);
        this.labelProductname.Font = new System.Drawing.Font(StringTable.GetString(34), ConstantTable.GetSingle(148), (System.Drawing.FontStyle)ConstantTable.GetInt32(152), (System.Drawing.GraphicsUnit)ConstantTable.GetInt32(156), (byte)ConstantTable.GetInt32(160));
        this.labelProductname.Location = new System.Drawing.Point(ConstantTable.GetInt32(164), ConstantTable.GetInt32(168));
        this.labelProductname.Margin = new System.Windows.Forms.Padding(ConstantTable.GetInt32(172), ConstantTable.GetInt32(176), ConstantTable.GetInt32(180), ConstantTable.GetInt32(184));
        this.labelProductname.MaximumSize = new System.Drawing.Size(ConstantTable.GetInt32(188), ConstantTable.GetInt32(192));
        this.labelProductname.Name = StringTable.GetString(75);
        this.labelProductname.Size = new System.Drawing.Size(ConstantTable.GetInt32(196), ConstantTable.GetInt32(200));
        this.labelProductname.TabIndex = ConstantTable.GetInt32(204);
        this.labelProductname.Text = StringTable.GetString(108);
        this.labelProductname.TextAlign = (System.Drawing.ContentAlignment)ConstantTable.GetInt32(208);
        // 
        // labelVersion
        // 
        this.labelVersion.Dock = (System.Windows.Forms.DockStyle)ConstantTable.GetInt32(212);
        this.labelVersion.Location = new System.Drawing.Point(ConstantTable.GetInt32(216), ConstantTable.GetInt32(220));
        this.labelVersion.Margin = new System.Windows.Forms.Padding(ConstantTable.GetInt32(224), ConstantTable.GetInt32(228), ConstantTable.GetInt32(232), ConstantTable.GetInt32(236));
        this.labelVersion.MaximumSize = new System.Drawing.Size(ConstantTable.GetInt32(240), ConstantTable.GetInt32(244));
        this.labelVersion.Name = StringTable.GetString(155);
        this.labelVersion.Size = new System.Drawing.Size(ConstantTable.GetInt32(248), ConstantTable.GetInt32(252));
        this.labelVersion.TabIndex = ConstantTable.GetInt32(256);
        this.labelVersion.Text = StringTable.GetString(180);
        this.labelVersion.TextAlign = (System.Drawing.ContentAlignment)ConstantTable.GetInt32(260);
        // 
        // labelCopyright
        // 
        this.labelCopyright.Dock = (System.Windows.Forms.DockStyle)ConstantTable.GetInt32(264);
        this.labelCopyright.Location = new System.Drawing.Point(ConstantTable.GetInt32(268), ConstantTable.GetInt32(272));
        this.labelCopyright.Margin = new System.Windows.Forms.Padding(ConstantTable.GetInt32(276), ConstantTable.GetInt32(280), ConstantTable.GetInt32(284), ConstantTable.GetInt32(288));
        this.labelCopyright.Name = StringTable.GetString(217);
        this.labelCopyright.Size = new System.Drawing.Size(ConstantTable.GetInt32(292), ConstantTable.GetInt32(296));
        this.labelCopyright.TabIndex = ConstantTable.GetInt32(300);
        this.labelCopyright.Text = StringTable.GetString(246);
        // 
        // labelCompanyname
        // 
        this.labelCompanyname.Dock = (System.Windows.Forms.DockStyle)ConstantTable.GetInt32(304);
        this.labelCompanyname.Location = new System.Drawing.Point(ConstantTable.GetInt32(308), ConstantTable.GetInt32(312));
        this.labelCompanyname.Margin = new System.Windows.Forms.Padding(ConstantTable.GetInt32(316), ConstantTable.GetInt32(320), ConstantTable.GetInt32(324), ConstantTable.GetInt32(328));
        this.labelCompanyname.MaximumSize = new System.Drawing.Size(ConstantTable.GetInt32(332), ConstantTable.GetInt32(336));
        this.labelCompanyname.Name = StringTable.GetString(265);
        this.labelCompanyname.Size = new System.Drawing.Size(ConstantTable.GetInt32(340), ConstantTable.GetInt32(344));
        this.labelCompanyname.TabIndex = ConstantTable.GetInt32(348);
        this.labelCompanyname.TabStop = ConstantTable.GetInt32(352) != 0;
        this.labelCompanyname.Text = StringTable.GetString(282);
        this.labelCompanyname.TextAlign = (System.Drawing.ContentAlignment)ConstantTable.GetInt32(356);
        this.labelCompanyname.Click += new EventHandler(this.linkLabelSetupShow_Click);
        // 
        // okButton
        // 
        this.okButton.Anchor = (System.Windows.Forms.AnchorStyles)ConstantTable.GetInt32(360);
        this.okButton.DialogResult = (System.Windows.Forms.DialogResult)ConstantTable.GetInt32(364);
        this.okButton.Location = new System.Drawing.Point(ConstantTable.GetInt32(368), ConstantTable.GetInt32(372));
        this.okButton.Name = StringTable.GetString(297);
        this.okButton.Size = new System.Drawing.Size(ConstantTable.GetInt32(376), ConstantTable.GetInt32(380));
        this.okButton.TabIndex = ConstantTable.GetInt32(384);
        this.okButton.Text = StringTable.GetString(314);
        // 
        // pictureBoxLogo
        // 
        this.pictureBoxLogo.Dock = (System.Windows.Forms.DockStyle)ConstantTable.GetInt32(388);
        this.pictureBoxLogo.Location = new System.Drawing.Point(ConstantTable.GetInt32(392), ConstantTable.GetInt32(396));
        this.pictureBoxLogo.Name = StringTable.GetString(321);
        this.tableLayoutPanel.SetRowSpan(this.pictureBoxLogo, ConstantTable.GetInt32(400));
        this.pictureBoxLogo.Size = new System.Drawing.Size(ConstantTable.GetInt32(404), ConstantTable.GetInt32(408));
        this.pictureBoxLogo.SizeMode = (System.Windows.Forms.PictureBoxSizeMode)ConstantTable.GetInt32(412);
        this.pictureBoxLogo.TabIndex = ConstantTable.GetInt32(416);
        this.pictureBoxLogo.TabStop = ConstantTable.GetInt32(420) != 0;
        // 
        // AboutForm
        // 
        this.AcceptButton = this.okButton;
        this.AutoScaleDimensions = new System.Drawing.SizeF(ConstantTable.GetSingle(424), ConstantTable.GetSingle(428));
        this.AutoScaleMode = (System.Windows.Forms.AutoScaleMode)ConstantTable.GetInt32(432);
        this.ClientSize = new System.Drawing.Size(ConstantTable.GetInt32(436), ConstantTable.GetInt32(440));
        this.Controls.Add(this.tableLayoutPanel);
        this.FormBorderStyle = (System.Windows.Forms.FormBorderStyle)ConstantTable.GetInt32(444);
        this.MaximizeBox = ConstantTable.GetInt32(448) != 0;
        this.MinimizeBox = ConstantTable.GetInt32(452) != 0;
        this.Name = StringTable.GetString(350);
        this.Padding = new System.Windows.Forms.Padding(ConstantTable.GetInt32(456));
        this.ShowIcon = ConstantTable.GetInt32(460) != 0;
        this.ShowInTaskbar = ConstantTable.GetInt32(464) != 0;
        this.StartPosition = (System.Windows.Forms.FormStartPosition)ConstantTable.GetInt32(468);
        this.Text = StringTable.GetString(367);
        this.tableLayoutPanel.ResumeLayout(ConstantTable.GetInt32(472) != 0);
        ((System.ComponentModel.ISupportInitialize)(this.pictureBoxLogo)).EndInit();
        this.ResumeLayout(ConstantTable.GetInt32(476) != 0);
    }

    #endregion
    }

    [global::System.Diagnostics.DebuggerNonUserCode()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "11.0.0.0")]
    internal sealed partial class ThisRibbonCollection : Microsoft.Office.Tools.Ribbon.RibbonCollectionBase
    {
        /// <summary>
        /// Typed accessor that asks the ribbon collection for its ActionsRibbon instance through
        /// GetRibbon.
        /// </summary>
        internal Draritix.Producer.Control.ActionsRibbon ActionsRibbon
        {
            get
            {
                return this.GetRibbon<Draritix.Producer.Control.ActionsRibbon>();
            }
        }
    }

    /// <summary>
    /// Resolves resources and an assembly that are embedded in the executing assembly.
    /// </summary>
    internal class EmbeddedAssemblyResolver {
        /// <summary>
        /// The handlers are attached before Assembly.Load on purpose: loading the suffixed name
        /// below only works because AssemblyResolve answers it from the resource.
        /// </summary>
        static EmbeddedAssemblyResolver()
        {
            AppDomain.CurrentDomain.ResourceResolve += ResolveResource;
            AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;

            System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            string embeddedName = GetEmbeddedAssemblyName(executingAssembly);
            // When the runtime cannot locate this name by itself it raises AssemblyResolve, which
            // ResolveAssembly serves, and the result is kept for ResolveResource.
            embeddedAssembly = System.Reflection.Assembly.Load(embeddedName);
        }

        public EmbeddedAssemblyResolver()
        {
        }

        /// <summary>
        /// Any call runs the static constructor once per AppDomain, so callers use it to attach the
        /// handlers and load the embedded assembly before they need them.
        /// </summary>
        internal static void EnsureInitialized()
        {
            // This code placed here only to force a static constructor to be called.
        }

        private static System.Reflection.Assembly ResolveAssembly(object sender, ResolveEventArgs args)
        {
            System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            string embeddedName = GetEmbeddedAssemblyName(executingAssembly);
            // The embedded name ends in '&', so a request for "Sample.Lib&" matches when this
            // assembly is Sample.Lib, while ordinary requests fall through to null.
            if(args.Name.StartsWith(embeddedName))
            {
              System.IO.Stream resourceStream = executingAssembly.GetManifestResourceStream(embeddedName);
              // Each matching request reads and decodes the resource again, and
              // Assembly.Load(byte[]) then loads the assembly from that image.
              byte[] assemblyBytes = ResourceDecoder.Decode(97L, resourceStream);
              return System.Reflection.Assembly.Load(assemblyBytes);
            } else
              return null;
        }

        private static string GetEmbeddedAssemblyName(System.Reflection.Assembly assembly)
        {
            string name = assembly.FullName;

            int commaPosition = name.IndexOf(',');
            if(commaPosition >= 0) name = name.Substring(0, commaPosition);
            return string.Concat(name, '&');
        }

        private static System.Reflection.Assembly ResolveResource(object sender, ResolveEventArgs args)
        {
            // Answers a resource request with the embedded assembly only when one of its manifest
            // resources has exactly the requested name; while the static constructor is still
            // running, the field is null and null is returned.
            if(embeddedAssembly != null)
            {
              string[] resourceNames = embeddedAssembly.GetManifestResourceNames();
              foreach(string resourceName in resourceNames)
                if(resourceName == args.Name) return embeddedAssembly;
              return null;
            } else
              return embeddedAssembly;
        }

        /// <summary>
        /// The assembly loaded from the embedded resource.
        /// </summary>
        static private readonly System.Reflection.Assembly embeddedAssembly;
    }

    /// <summary>
    /// Numeric values read from an embedded resource.
    /// </summary>
    internal class ConstantTable
    {
        /// <summary>
        /// Decoded bytes of the constant resource, set once by the static constructor; every getter
        /// indexes into it by byte offset.
        /// </summary>
        internal static readonly byte[] data;

        internal readonly int reserved;

        /// <summary>
        /// The resource name is kept as Base64 of UTF-8 text and turned back into a string before
        /// the lookup.
        /// </summary>
        static ConstantTable()
        {
            if(data == null)
            {
              // Load data from resources built in.
              string resourceName = "SW52YW50aXZlLlByb2R1Y2VyLkNvbnRyb2wl";
              byte[] nameBytes = System.Convert.FromBase64String(resourceName);
              resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);

              System.IO.Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
              data = ResourceDecoder.Decode(97L, resourceStream);
            }
        }

        public ConstantTable()
        {
        }

        internal static int GetInt32(int offset)
        {
            // BitConverter reads four bytes at the offset in machine byte order; the offsets used
            // in this file are multiples of four, so offset 24 reads bytes 24 to 27.
            return System.BitConverter.ToInt32(data, offset);
        }

        internal static long GetInt64(int offset)
        {
            return System.BitConverter.ToInt64(data, offset);
        }

        internal static float GetSingle(int offset)
        {
            return System.BitConverter.ToSingle(data, offset);
        }

        internal static double GetDouble(int offset)
        {
            return System.BitConverter.ToDouble(data, offset);
        }

        /// <summary>
        /// Copies a length-prefixed byte block into the start of the target array, which must be a
        /// primitive array with room for the count in bytes.
        /// </summary>
        internal static void CopyBlock(System.Array target, int offset)
        {
            int count = 0;
            // A first byte with the high bit clear is itself the length, 0 to 127, taking one
            // byte; 10 in the top bits gives a 14-bit length from two bytes, so 0x81 0x2C gives
            // 300; 11 gives a 30-bit length from four bytes.
            if((data[offset] & 0x80) == 0)
            {
              count = data[offset];
              offset += 1;
            } else if((data[offset] & 0x40) == 0)
            {
              count = ((data[offset] & ~0x80) << 8);
              count |= data[offset+1];
              offset += 2;
            } else {
              count = ((data[offset] & ~0xC0) << 24);
              count |= data[offset+1] << 16;
              count |= data[offset+2] << 8;
              count |= data[offset+3];
              offset += 4;
            }
            // A zero length copies nothing and leaves the target unchanged.
            if(count < 1) return;
            System.Buffer.BlockCopy(data, offset, target, 0, count);
        }
    }

    /// <summary>
    /// Text values read from an embedded resource.
    /// </summary>
    internal class StringTable
    {
        internal static readonly byte[] data;

        static StringTable()
        {
            if(data == null)
            {
              // Load data from resources built in.
              string resourceName = "SW52YW50aXZlLlByb2R1Y2VyLkNvbnRyb2wk";
              byte[] nameBytes = System.Convert.FromBase64String(resourceName);
              resourceName = System.Text.Encoding.UTF8.GetString(nameBytes, 0, nameBytes.Length);

              System.IO.Stream resourceStream = System.Reflection.Assembly.GetExecutingAssembly().GetManifestResourceStream(resourceName);
              data = ResourceDecoder.Decode(97L, resourceStream);
            }
        }

        public StringTable()
        {
        }

        /// <summary>
        /// The length prefix is decoded exactly as in ConstantTable.CopyBlock, and a zero length
        /// returns an empty string.
        /// </summary>
        internal static string GetString(int offset)
        {
            int count = 0;
            if((data[offset] & 0x80) == 0)
            {
              count = data[offset];
              offset += 1;
            } else if((data[offset] & 0x40) == 0)
            {
              count = ((data[offset] & ~0x80) << 8);
              count |= data[offset+1];
              offset += 2;
            } else {
              count = ((data[offset] & ~0xC0) << 24);
              count |= data[offset+1] << 16;
              count |= data[offset+2] << 8;
              count |= data[offset+3];
              offset += 4;
            }
            if(count < 1) return string.Empty;
            // The count is in bytes of UTF-16 little-endian text, so a count of 10 yields five
            // characters.
            string text = System.Text.Encoding.Unicode.GetString(data, offset, count);
            // Interning makes repeated reads of the same text return one shared instance instead
            // of a new string per call.
            return string.Intern(text);
        }
    }

    /// <summary>
    /// Decrypts and decompresses embedded resource streams.
    /// </summary>
    internal class ResourceDecoder {
        /// <summary>
        /// Guards the two shared buffers in Decode(Stream) so that concurrent decodes do not write
        /// into them at the same time.
        /// </summary>
        private static readonly object syncRoot;
        private static readonly int decryptCapacity;
        private static readonly int inflateCapacity;
        /// <summary>
        /// Reused by every decode: each decode rewinds them to position 0 and writes over earlier
        /// content, and the result is copied out with ToArray.
        /// </summary>
        private static readonly System.IO.MemoryStream decryptBuffer;
        private static readonly System.IO.MemoryStream inflateBuffer;
        private static readonly byte reservedFlag;

        static ResourceDecoder()
        {
          decryptBuffer = null;
          inflateBuffer = null;

          decryptCapacity = int.MaxValue;
          inflateCapacity = int.MinValue;
          decryptBuffer = new System.IO.MemoryStream(0);
          inflateBuffer = new System.IO.MemoryStream(0);
          syncRoot = new Object();
        }

        public ResourceDecoder()
        {
        }

        private static string GetAssemblyShortName(System.Reflection.Assembly assembly)
        {
          string assemblyName = assembly.FullName;
          int pos = assemblyName.IndexOf(',');
          if(pos >= 0) assemblyName = assemblyName.Substring(0, pos);
          return assemblyName;
        }

        /// <summary>
        /// Returns the public key token of the assembly, an empty array when not strong named.
        /// </summary>
        /// <param name="assembly"></param>
        /// <returns></returns>
        private static byte[] GetPublicKeyToken(System.Reflection.Assembly assembly)
        {
          try
          {
              string assemblyName = assembly.FullName;
              // The token is searched in the two spellings shown; if neither appears, an empty
              // array is returned.
              int keyPos = assemblyName.IndexOf("PublicKeyToken=");
              if(keyPos < 0)
              {
                keyPos = assemblyName.IndexOf("publickeytoken=");
              }
              if(keyPos < 0)
              {
                // Not strong named.
                return new byte[0];
              }
              // Moves past the 15 characters of "PublicKeyToken=" to the token's first digit.
              keyPos += 15; // "PublicKeyToken=".Length;
              // A token written as "null" starts with n or N and also yields an empty array.
              if(assemblyName[keyPos] == 'n' || assemblyName[keyPos] == 'N')
              {
                // Not strong named.
                return new byte[0];
              }
              // The 16 hex digits are parsed as a long, and the bytes are reversed after GetBytes
              // so that on a little-endian machine "0123456789abcdef" gives 01 23 45 67 89 AB CD
              // EF in text order.
              string tokenText = assemblyName.Substring(keyPos, 16);
              long token = long.Parse(tokenText, System.Globalization.NumberStyles.HexNumber);
              byte[] tokenBytes = BitConverter.GetBytes(token);
              System.Array.Reverse(tokenBytes);
              return tokenBytes;
          } catch {
              // Failed at determine key.
          }
          // Null, unlike the empty array, means that parsing failed, for example on a name that
          // ends before 16 digits.
          return null;
        }

        /// <summary>
        /// Returns an array with the contents of the stream.
        /// </summary>
        internal static byte[] Decode(System.IO.Stream input)
        {
          // Holding the lock for the whole decode keeps the shared buffers consistent from the
          // first write to the final ToArray.
          lock(syncRoot)
          {
            return DecodeCore(97L, input);
          }
        }

        /// <summary>
        /// Returns an array with the contents of the stream.
        /// </summary>
        internal static byte[] Decode(long unused, System.IO.Stream input)
        {
          // Tries the locked path first and calls DecodeCore directly, without the lock, if a
          // HostProtectionException is thrown.
          try {
            return Decode(input);
          } catch(System.Security.HostProtectionException) {
            return DecodeCore(97L, input);
          }
        }

        internal static byte[] DecodeCore(long unused, System.IO.Stream input)
        {
          System.IO.Stream source = input;
          System.IO.MemoryStream result = null;

          // The first byte is stored inverted: 0xF5 becomes 0xFF0A, which sets bits 2 and 8
          // (decrypt, then inflate), while 0xFF sets neither; an empty stream gives ReadByte -1,
          // which inverts to 0, and an empty array is returned.
          ushort flags = (ushort) input.ReadByte();
          flags = (ushort) ~flags;
          // Two more header bytes are skipped, so the header is three bytes long.
          for(int index = 1; index < 3; index++)
          {
              // Skip alignment.
              input.ReadByte();
          }

          if((flags & 2) != 0)
          {
              // DES decryption
              System.Security.Cryptography.DESCryptoServiceProvider des = new System.Security.Cryptography.DESCryptoServiceProvider();
              // After the header come the 8-byte IV and then the 8-byte key, so the ciphertext
              // starts at byte 19.
              byte[] iv = new byte[8];
              input.Read(iv, 0, 8);
              des.IV = iv;

              byte[] key = new byte[8];
              input.Read(key, 0, 8);
              bool keyIsEmpty = true;
              foreach(byte keyByte in key)
              {
                  if(keyByte != 0)
                  {
                      keyIsEmpty = false;
                      break;
                  }
              }
              if(keyIsEmpty)
                 key = GetPublicKeyToken(System.Reflection.Assembly.GetExecutingAssembly());

              des.Key = key;

              if(decryptBuffer == null)
                  if(decryptCapacity == int.MaxValue) decryptBuffer.Capacity = (int) input.Length;
                  else decryptBuffer.Capacity = decryptCapacity;
              // Rewinds the shared buffer so this decode writes from its start.
              decryptBuffer.Position = 0;
              System.Security.Cryptography.ICryptoTransform decryptor = des.CreateDecryptor();
              int inputBlockSize = decryptor.InputBlockSize;
              byte[] outputBlock = new byte[decryptor.OutputBlockSize];
              byte[] inputBlock = new byte[decryptor.InputBlockSize];
              int position = (int) input.Position;
              // The strict comparison keeps the last block for TransformFinalBlock, which removes
              // padding: with 43 bytes and a start at 19, blocks are read at 19 and 27, and 35 to
              // 43 goes to the final call.
              while(position + inputBlockSize < input.Length)
              {
                  input.Read(inputBlock, 0, inputBlockSize);
                  int written = decryptor.TransformBlock(inputBlock, 0, inputBlockSize, outputBlock, 0);
                  decryptBuffer.Write(outputBlock, 0, written);
                  position += inputBlockSize;
              }
              input.Read(inputBlock, 0, (int)(input.Length-position));
              byte[] finalBlock = decryptor.TransformFinalBlock(inputBlock, 0, (int)(input.Length-position));
              decryptBuffer.Write(finalBlock, 0, finalBlock.Length);

              // If inflation follows, it reads the decrypted bytes from the start of the buffer,
              // not from the raw input.
              source = decryptBuffer;
              source.Position = 0;
              result = decryptBuffer;
          }

          // Deflate decompression
          if((flags & 8) != 0)
          {
              // Any exception during inflation is swallowed, which leaves the result as the
              // decrypted buffer or null.
              try
              {
                  if(inflateBuffer == null)
                      if(inflateCapacity == int.MinValue) inflateBuffer.Capacity = (int) source.Length * 2;
                      else inflateBuffer.Capacity = inflateCapacity;
                  inflateBuffer.Position = 0;
                  // DeflateStream expects raw Deflate data with no zlib header, read here in
                  // 1000-byte chunks that are added to the shared buffer.
                  System.IO.Compression.DeflateStream inflater = new System.IO.Compression.DeflateStream(source, System.IO.Compression.CompressionMode.Decompress);
                  int chunkSize = 1000;
                  byte[] chunk = new byte[chunkSize];
                  int read;
                  do
                  {
                      read = inflater.Read(chunk, 0, chunkSize);
                      if(read > 0) inflateBuffer.Write(chunk, 0, read);
                  } while(read >= chunkSize);
                  result = inflateBuffer;
              } catch(System.Exception) {
              }
          }

          // ToArray copies the buffer's contents, so the caller's array does not change when a
          // later decode reuses the buffer.
          if(result != null) return result.ToArray();

          // With neither flag set, the bytes after the three-byte header are returned as they are.
          byte[] remaining = new byte[input.Length-input.Position];
          input.Read(remaining, 0, remaining.Length);
          return remaining;
        }
    }
}
