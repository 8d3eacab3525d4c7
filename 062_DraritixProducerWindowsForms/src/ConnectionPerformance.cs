/*
 * Builds a user control that measures the connection's bandwidth and latency and shows them next
 * to the previous measurement, along with session traffic counters. On construction it lays out
 * the controls and shows the last stored bandwidth and latency from UtilityBase.Current as the
 * previous result. It also fills in the session counters. When connected, clicking the calculate
 * button runs a test through DataContext.Current.ActionProcedures and shows the new figures. It
 * then stores them back into UtilityBase.Current, where the next instance reads them as previous,
 * and refreshes the counters. SetBandwidth and SetLatency share one pattern: formatted text in a
 * label and a bar whose scale has a fixed minimum maximum.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

using Draritix.Producer;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Integration;
using Draritix.Windows.Forms;

using Draritix.Data;

using Lookups;

/// <summary>
/// Analyse client/datawarehouse.
/// </summary>
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Connection performance.
    /// </summary>
    public class ConnectionPerformance : UserControl
    {
        /// <summary>
        /// Disposed in Dispose only if not null; InitializeComponent here never assigns it.
        /// </summary>
        private System.ComponentModel.IContainer components;
        private TableLayoutPanel tableLayoutPanel1;
        private AdvancedLabel previousLatencyLabel;
        private AdvancedLabel previousBandwidthLabel;
        private AdvancedLabel previousResultsLabel;
        private ProgressBarWithText previousBandwidthProgressBar;
        private ProgressBarWithText previousLatencyProgressBar;
        private AdvancedLabel currentResultLabel;
        private ProgressBarWithText currentBandwidthProgressBar;
        private ProgressBarWithText currentLatencyProgressBar;
        private AdvancedLabel label2;
        private AdvancedLabel label1;
        private Button calculateButton;
        private AdvancedLabel previousBandwidthResultLabel;
        private AdvancedLabel previousLatencyResultLabel;
        private AdvancedLabel currentBandwidthResultLabel;
        private AdvancedLabel currentLatencyResultLabel;
        private AdvancedLabel sessionStatisticsLabel;
        private AdvancedLabel compressedMbLabel;
        private AdvancedLabel compressedMbResultLabel;
        private AdvancedLabel uncompressedMbLabel;
        private AdvancedLabel totalRequestsLabel;
        private AdvancedLabel cacheHitsLabel;
        private AdvancedLabel uncompressedMbResultLabel;
        private AdvancedLabel totalRequestsResultLabel;
        private AdvancedLabel cacheHitsResultLabel;

        /// <summary>
        /// Constructor.
        /// </summary>
        public ConnectionPerformance()
        {
            try
            {
                // Must run first, because every control field is null until it is created.
                InitializeComponent();

                // Replaces the designer text of the button with the translated caption.
                this.calculateButton.Text                       = DataContext.Current.Translations.fenladex_calculate;

                SetPreviousResult();

                RefreshSessionInfo();
            }
            catch (Exception e)
            {
                // Any failure during setup goes to the shared handler, so the control is still
                // constructed, though possibly half filled.
                UtilityBase.Current.HandleUnexpectedException(e); 
            }
        }

        /// <summary>
        /// Set previous results.
        /// </summary>
        private void SetPreviousResult()
        {
            SetBandwidth(this.previousBandwidthResultLabel, this.previousBandwidthProgressBar, UtilityBase.Current.LastAvailableBandwidth);
            SetLatency(this.previousLatencyResultLabel, this.previousLatencyProgressBar, UtilityBase.Current.LastAvailableLatency);
        }

        /// <summary>
        /// Refresh session info.
        /// </summary>

        private void RefreshSessionInfo()
        {
            // Counters exist only on a web service provider; for any other provider the result
            // labels keep their designer text.
            var activeConnection = ((DataContextBase)DataContext.Current).ConnectionManager.ActiveConnectionProvider;

            if (activeConnection is WebserviceProvider)
            {
                var activeWebservice = (WebserviceProvider) activeConnection;

                // The division runs in double, and N0 then rounds. For example, 1,610,612,736
                // bytes / 1024 / 1024 = 1536, which shows as "1,536" in a culture that groups with
                // commas.
                this.uncompressedMbResultLabel.Text         = String.Format("{0:N0}", Convert.ToDouble(activeWebservice.UnCompressedBytesPassed) / 1024 / 1024);
                this.compressedMbResultLabel.Text           = String.Format("{0:N0}", Convert.ToDouble(activeWebservice.CompressedBytesPassed)   / 1024 / 1024);

                this.totalRequestsResultLabel.Text          = String.Format("{0:N0}", activeWebservice.TotalRequests);
                this.cacheHitsResultLabel.Text              = String.Format("{0:N0}", activeWebservice.CacheHits);
            }
        }

        /// <summary>
        /// Set latency.
        /// </summary>
        private void SetLatency(
            AdvancedLabel label, 
            ProgressBarWithText progressBar,
            double latency)
        {
            // Convert.ToInt32 rounds half to even and throws OverflowException when the value is
            // beyond the Int32 range.
            var    latencyInt = Convert.ToInt32(latency);
            
            label.Text                  = String.Format(DataContext.Current.Translations.fenladex_par_milliseconds, latency);

            progressBar.Minimum         = 0;
            progressBar.MinimumText     = progressBar.Minimum.ToString();

            // The scale never drops below 1000 ms and grows to fit larger values, so Value never
            // exceeds Maximum. For example, 250.4 ms gives 250 on a 0–1000 bar, while 1234.6 ms
            // gives 1235 on a 0–1235 bar, which is full.
            progressBar.Maximum         = Math.Max(latencyInt, 1000);
            progressBar.MaximumText     = progressBar.Maximum.ToString();

            // Assigned only after Minimum and Maximum, so the range already holds it.
            progressBar.Value           = latencyInt;
            progressBar.AverageText     = "";        
        }

        /// <summary>
        /// Set bandwidth.
        /// </summary>
        private void SetBandwidth(
            AdvancedLabel label, 
            ProgressBarWithText progressBar,
            decimal bandwidth)
        {
            var    bandwidthInt = Convert.ToInt32(bandwidth);

            label.Text                  = String.Format(DataContext.Current.Translations.fenladex_par_mb_per_second, bandwidth);

            progressBar.Minimum         = 0;
            progressBar.MinimumText     = progressBar.Minimum.ToString();

            // Same scaling as latency but with a floor of 100. For example, 42.5 rounds to even as
            // 42 on a 0–100 bar.
            progressBar.Maximum         = Math.Max(bandwidthInt, 100);
            progressBar.MaximumText     = progressBar.Maximum.ToString();

            progressBar.Value           = bandwidthInt;
            progressBar.AverageText     = "";        
        }

        /// <summary>
        /// Click on calculate.
        /// </summary>
        private void calculateButton_Click(object sender, EventArgs e)
        {
            // When not connected, the click does nothing and shows no message.
            if (UtilityBase.Current.IsConnected)
            {
                TestBandwidth();
            }
        }

        /// <summary>
        /// Test available bandwidth.
        /// </summary>

        private void TestBandwidth()
        {
            try
            {
                // Cursor.Current is reset in the finally block, so the wait cursor goes away even
                // when the test throws.
                Cursor.Current                  = Cursors.WaitCursor;

                double    elapsed;
                // Returns the bandwidth and passes the test's elapsed time out as the latency in
                // milliseconds; if this throws, none of the displays or stored values change.
                decimal   bandwidth    = DataContext.Current.ActionProcedures.TestFillOutput(out elapsed);


                SetBandwidth(
                    this.currentBandwidthResultLabel, 
                    this.currentBandwidthProgressBar,
                    bandwidth);

                SetLatency(
                    this.currentLatencyResultLabel, 
                    this.currentLatencyProgressBar,
                    elapsed);

                // Stored only after both displays succeed, and read by SetPreviousResult when a
                // later instance of this control is constructed.
                UtilityBase.Current.LastAvailableBandwidth  = bandwidth;
                UtilityBase.Current.LastAvailableLatency    = elapsed;

                // Runs after the test, so the counters show the session state as it stands after
                // the test.
                RefreshSessionInfo();
            }
            catch (Exception e)
            {
                UtilityBase.Current.HandleUnexpectedException(e);
            }
            finally
            {
                Cursor.Current = Cursors.Default;
            }
        }

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Managed components are released only on an explicit Dispose, not from a finalizer;
            // the base call below runs in both cases.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Build the layout.
        /// </summary>
        private void InitializeComponent()
        {
            this.tableLayoutPanel1              = new TableLayoutPanel();
            this.currentBandwidthProgressBar    = new ProgressBarWithText();
            this.currentLatencyProgressBar      = new ProgressBarWithText();
            this.currentResultLabel             = new AdvancedLabel();
            this.previousLatencyProgressBar     = new ProgressBarWithText();
            this.previousLatencyLabel           = new AdvancedLabel();
            this.previousBandwidthLabel         = new AdvancedLabel();
            this.previousResultsLabel           = new AdvancedLabel();
            this.previousBandwidthProgressBar   = new ProgressBarWithText();
            this.label2                         = new AdvancedLabel();
            this.label1                         = new AdvancedLabel();
            this.calculateButton                = new Button();
            this.previousBandwidthResultLabel   = new AdvancedLabel();
            this.previousLatencyResultLabel     = new AdvancedLabel();
            this.currentBandwidthResultLabel    = new AdvancedLabel();
            this.currentLatencyResultLabel      = new AdvancedLabel();
            this.sessionStatisticsLabel         = new AdvancedLabel();
            this.compressedMbLabel              = new AdvancedLabel();
            this.compressedMbResultLabel        = new AdvancedLabel();
            this.uncompressedMbLabel            = new AdvancedLabel();
            this.totalRequestsLabel             = new AdvancedLabel();
            this.cacheHitsLabel                 = new AdvancedLabel();
            this.uncompressedMbResultLabel      = new AdvancedLabel();
            this.totalRequestsResultLabel       = new AdvancedLabel();
            this.cacheHitsResultLabel           = new AdvancedLabel();
            this.tableLayoutPanel1.SuspendLayout();
            this.SuspendLayout();
            //
            // tableLayoutPanel1
            //
            this.tableLayoutPanel1.ColumnCount = EmbeddedDataReader.ReadInt32(20540);
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle((SizeType)EmbeddedDataReader.ReadInt32(20544), EmbeddedDataReader.ReadSingle(20548)));
            this.tableLayoutPanel1.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPanel1.Controls.Add(this.currentBandwidthProgressBar, EmbeddedDataReader.ReadInt32(20552), EmbeddedDataReader.ReadInt32(20556));
            this.tableLayoutPanel1.Controls.Add(this.currentLatencyProgressBar, EmbeddedDataReader.ReadInt32(20560), EmbeddedDataReader.ReadInt32(20564));
            this.tableLayoutPanel1.Controls.Add(this.currentResultLabel, EmbeddedDataReader.ReadInt32(20568), EmbeddedDataReader.ReadInt32(20572));
            this.tableLayoutPanel1.Controls.Add(this.previousLatencyProgressBar, EmbeddedDataReader.ReadInt32(20576), EmbeddedDataReader.ReadInt32(20580));
            this.tableLayoutPanel1.Controls.Add(this.previousLatencyLabel, EmbeddedDataReader.ReadInt32(20584), EmbeddedDataReader.ReadInt32(20588));
            this.tableLayoutPanel1.Controls.Add(this.previousBandwidthLabel, EmbeddedDataReader.ReadInt32(20592), EmbeddedDataReader.ReadInt32(20596));
            this.tableLayoutPanel1.Controls.Add(this.previousResultsLabel, EmbeddedDataReader.ReadInt32(20600), EmbeddedDataReader.ReadInt32(20604));
            this.tableLayoutPanel1.Controls.Add(this.previousBandwidthProgressBar, EmbeddedDataReader.ReadInt32(20608), EmbeddedDataReader.ReadInt32(20612));
            this.tableLayoutPanel1.Controls.Add(this.label2, EmbeddedDataReader.ReadInt32(20616), EmbeddedDataReader.ReadInt32(20620));
            this.tableLayoutPanel1.Controls.Add(this.label1, EmbeddedDataReader.ReadInt32(20624), EmbeddedDataReader.ReadInt32(20628));
            this.tableLayoutPanel1.Controls.Add(this.calculateButton, EmbeddedDataReader.ReadInt32(20632), EmbeddedDataReader.ReadInt32(20636));
            this.tableLayoutPanel1.Controls.Add(this.previousBandwidthResultLabel, EmbeddedDataReader.ReadInt32(20640), EmbeddedDataReader.ReadInt32(20644));
            this.tableLayoutPanel1.Controls.Add(this.previousLatencyResultLabel, EmbeddedDataReader.ReadInt32(20648), EmbeddedDataReader.ReadInt32(20652));
            this.tableLayoutPanel1.Controls.Add(this.currentBandwidthResultLabel, EmbeddedDataReader.ReadInt32(20656), EmbeddedDataReader.ReadInt32(20660));
            this.tableLayoutPanel1.Controls.Add(this.currentLatencyResultLabel, EmbeddedDataReader.ReadInt32(20664), EmbeddedDataReader.ReadInt32(20668));
            this.tableLayoutPanel1.Controls.Add(this.sessionStatisticsLabel, EmbeddedDataReader.ReadInt32(20672), EmbeddedDataReader.ReadInt32(20676));
            this.tableLayoutPanel1.Controls.Add(this.compressedMbLabel, EmbeddedDataReader.ReadInt32(20680), EmbeddedDataReader.ReadInt32(20684));
            this.tableLayoutPanel1.Controls.Add(this.compressedMbResultLabel, EmbeddedDataReader.ReadInt32(20688), EmbeddedDataReader.ReadInt32(20692));
            this.tableLayoutPanel1.Controls.Add(this.uncompressedMbLabel, EmbeddedDataReader.ReadInt32(20696), EmbeddedDataReader.ReadInt32(20700));
            this.tableLayoutPanel1.Controls.Add(this.totalRequestsLabel, EmbeddedDataReader.ReadInt32(20704), EmbeddedDataReader.ReadInt32(20708));
            this.tableLayoutPanel1.Controls.Add(this.cacheHitsLabel, EmbeddedDataReader.ReadInt32(20712), EmbeddedDataReader.ReadInt32(20716));
            this.tableLayoutPanel1.Controls.Add(this.uncompressedMbResultLabel, EmbeddedDataReader.ReadInt32(20720), EmbeddedDataReader.ReadInt32(20724));
            this.tableLayoutPanel1.Controls.Add(this.totalRequestsResultLabel, EmbeddedDataReader.ReadInt32(20728), EmbeddedDataReader.ReadInt32(20732));
            this.tableLayoutPanel1.Controls.Add(this.cacheHitsResultLabel, EmbeddedDataReader.ReadInt32(20736), EmbeddedDataReader.ReadInt32(20740));
            this.tableLayoutPanel1.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(20744);
            this.tableLayoutPanel1.Location = new Point(EmbeddedDataReader.ReadInt32(20748), EmbeddedDataReader.ReadInt32(20752));
            this.tableLayoutPanel1.Name = EmbeddedStringReader.ReadString(4684);
            this.tableLayoutPanel1.RowCount = EmbeddedDataReader.ReadInt32(20756);
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle());
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle((SizeType)EmbeddedDataReader.ReadInt32(20760), EmbeddedDataReader.ReadSingle(20764)));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle((SizeType)EmbeddedDataReader.ReadInt32(20768), EmbeddedDataReader.ReadSingle(20772)));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle((SizeType)EmbeddedDataReader.ReadInt32(20776), EmbeddedDataReader.ReadSingle(20780)));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle((SizeType)EmbeddedDataReader.ReadInt32(20784), EmbeddedDataReader.ReadSingle(20788)));
            this.tableLayoutPanel1.RowStyles.Add(new RowStyle((SizeType)EmbeddedDataReader.ReadInt32(20792), EmbeddedDataReader.ReadSingle(20796)));
            this.tableLayoutPanel1.Size = new Size(EmbeddedDataReader.ReadInt32(20800), EmbeddedDataReader.ReadInt32(20804));
            this.tableLayoutPanel1.TabIndex = EmbeddedDataReader.ReadInt32(20808);
            //
            // currentBandwidthProgressBar
            //
            this.currentBandwidthProgressBar.AutoSize = EmbeddedDataReader.ReadInt32(20812) != 0;
            this.currentBandwidthProgressBar.AverageText = "";
            this.currentBandwidthProgressBar.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(20816);
            this.currentBandwidthProgressBar.Location = new Point(EmbeddedDataReader.ReadInt32(20820), EmbeddedDataReader.ReadInt32(20824));
            this.currentBandwidthProgressBar.Maximum = EmbeddedDataReader.ReadInt32(20828);
            this.currentBandwidthProgressBar.MaximumText = "";
            this.currentBandwidthProgressBar.Minimum = EmbeddedDataReader.ReadInt32(20832);
            this.currentBandwidthProgressBar.MinimumSize = new Size(EmbeddedDataReader.ReadInt32(20836), EmbeddedDataReader.ReadInt32(20840));
            this.currentBandwidthProgressBar.MinimumText = "";
            this.currentBandwidthProgressBar.Name = EmbeddedStringReader.ReadString(23502);
            this.currentBandwidthProgressBar.Size = new Size(EmbeddedDataReader.ReadInt32(20844), EmbeddedDataReader.ReadInt32(20848));
            this.currentBandwidthProgressBar.TabIndex = EmbeddedDataReader.ReadInt32(20852);
            this.currentBandwidthProgressBar.Value = EmbeddedDataReader.ReadInt32(20856);
            //
            // currentLatencyProgressBar
            //
            this.currentLatencyProgressBar.AutoSize = EmbeddedDataReader.ReadInt32(20860) != 0;
            this.currentLatencyProgressBar.AverageText = "";
            this.currentLatencyProgressBar.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(20864);
            this.currentLatencyProgressBar.Location = new Point(EmbeddedDataReader.ReadInt32(20868), EmbeddedDataReader.ReadInt32(20872));
            this.currentLatencyProgressBar.Maximum = EmbeddedDataReader.ReadInt32(20876);
            this.currentLatencyProgressBar.MaximumText = "";
            this.currentLatencyProgressBar.Minimum = EmbeddedDataReader.ReadInt32(20880);
            this.currentLatencyProgressBar.MinimumSize = new Size(EmbeddedDataReader.ReadInt32(20884), EmbeddedDataReader.ReadInt32(20888));
            this.currentLatencyProgressBar.MinimumText = "";
            this.currentLatencyProgressBar.Name = EmbeddedStringReader.ReadString(23557);
            this.currentLatencyProgressBar.Size = new Size(EmbeddedDataReader.ReadInt32(20892), EmbeddedDataReader.ReadInt32(20896));
            this.currentLatencyProgressBar.TabIndex = EmbeddedDataReader.ReadInt32(20900);
            this.currentLatencyProgressBar.Value = EmbeddedDataReader.ReadInt32(20904);
            //
            // currentResultLabel
            //
            this.currentResultLabel.Anchor = (AnchorStyles)EmbeddedDataReader.ReadInt32(20908);
            this.currentResultLabel.AutoSize = EmbeddedDataReader.ReadInt32(20912) != 0;
            this.tableLayoutPanel1.SetColumnSpan(this.currentResultLabel, EmbeddedDataReader.ReadInt32(20916));
            this.currentResultLabel.Font = new Font(EmbeddedStringReader.ReadString(34), EmbeddedDataReader.ReadSingle(20920), (FontStyle)EmbeddedDataReader.ReadInt32(20924), (GraphicsUnit)EmbeddedDataReader.ReadInt32(20928), (byte)EmbeddedDataReader.ReadInt32(20932));
            this.currentResultLabel.Location = new Point(EmbeddedDataReader.ReadInt32(20936), EmbeddedDataReader.ReadInt32(20940));
            this.currentResultLabel.Name = EmbeddedStringReader.ReadString(23608);
            this.currentResultLabel.Size = new Size(EmbeddedDataReader.ReadInt32(20944), EmbeddedDataReader.ReadInt32(20948));
            this.currentResultLabel.TabIndex = EmbeddedDataReader.ReadInt32(20952);
            this.currentResultLabel.Text = EmbeddedStringReader.ReadString(23645);
            //
            // previousLatencyProgressBar
            //
            this.previousLatencyProgressBar.AutoSize = EmbeddedDataReader.ReadInt32(20956) != 0;
            this.previousLatencyProgressBar.AverageText = "";
            this.previousLatencyProgressBar.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(20960);
            this.previousLatencyProgressBar.Location = new Point(EmbeddedDataReader.ReadInt32(20964), EmbeddedDataReader.ReadInt32(20968));
            this.previousLatencyProgressBar.Maximum = EmbeddedDataReader.ReadInt32(20972);
            this.previousLatencyProgressBar.MaximumText = "";
            this.previousLatencyProgressBar.Minimum = EmbeddedDataReader.ReadInt32(20976);
            this.previousLatencyProgressBar.MinimumSize = new Size(EmbeddedDataReader.ReadInt32(20980), EmbeddedDataReader.ReadInt32(20984));
            this.previousLatencyProgressBar.MinimumText = "";
            this.previousLatencyProgressBar.Name = EmbeddedStringReader.ReadString(23698);
            this.previousLatencyProgressBar.Size = new Size(EmbeddedDataReader.ReadInt32(20988), EmbeddedDataReader.ReadInt32(20992));
            this.previousLatencyProgressBar.TabIndex = EmbeddedDataReader.ReadInt32(20996);
            this.previousLatencyProgressBar.Value = EmbeddedDataReader.ReadInt32(21000);
            //
            // previousLatencyLabel
            //
            this.previousLatencyLabel.AutoSize = EmbeddedDataReader.ReadInt32(21004) != 0;
            this.previousLatencyLabel.Location = new Point(EmbeddedDataReader.ReadInt32(21008), EmbeddedDataReader.ReadInt32(21012));
            this.previousLatencyLabel.Name = EmbeddedStringReader.ReadString(23751);
            this.previousLatencyLabel.Size = new Size(EmbeddedDataReader.ReadInt32(21016), EmbeddedDataReader.ReadInt32(21020));
            this.previousLatencyLabel.TabIndex = EmbeddedDataReader.ReadInt32(21024);
            this.previousLatencyLabel.Text = EmbeddedStringReader.ReadString(23792);
            //
            // previousBandwidthLabel
            //
            this.previousBandwidthLabel.AutoSize = EmbeddedDataReader.ReadInt32(21028) != 0;
            this.previousBandwidthLabel.Location = new Point(EmbeddedDataReader.ReadInt32(21032), EmbeddedDataReader.ReadInt32(21036));
            this.previousBandwidthLabel.Name = EmbeddedStringReader.ReadString(23831);
            this.previousBandwidthLabel.Size = new Size(EmbeddedDataReader.ReadInt32(21040), EmbeddedDataReader.ReadInt32(21044));
            this.previousBandwidthLabel.TabIndex = EmbeddedDataReader.ReadInt32(21048);
            this.previousBandwidthLabel.Text = EmbeddedStringReader.ReadString(23876);
            //
            // previousResultsLabel
            //
            this.previousResultsLabel.Anchor = (AnchorStyles)EmbeddedDataReader.ReadInt32(21052);
            this.previousResultsLabel.AutoSize = EmbeddedDataReader.ReadInt32(21056) != 0;
            this.tableLayoutPanel1.SetColumnSpan(this.previousResultsLabel, EmbeddedDataReader.ReadInt32(21060));
            this.previousResultsLabel.Font = new Font(EmbeddedStringReader.ReadString(34), EmbeddedDataReader.ReadSingle(21064), (FontStyle)EmbeddedDataReader.ReadInt32(21068), (GraphicsUnit)EmbeddedDataReader.ReadInt32(21072), (byte)EmbeddedDataReader.ReadInt32(21076));
            this.previousResultsLabel.Location = new Point(EmbeddedDataReader.ReadInt32(21080), EmbeddedDataReader.ReadInt32(21084));
            this.previousResultsLabel.Name = EmbeddedStringReader.ReadString(23919);
            this.previousResultsLabel.Size = new Size(EmbeddedDataReader.ReadInt32(21088), EmbeddedDataReader.ReadInt32(21092));
            this.previousResultsLabel.TabIndex = EmbeddedDataReader.ReadInt32(21096);
            this.previousResultsLabel.Text = EmbeddedStringReader.ReadString(23960);
            //
            // previousBandwidthProgressBar
            //
            this.previousBandwidthProgressBar.AutoSize = EmbeddedDataReader.ReadInt32(21100) != 0;
            this.previousBandwidthProgressBar.AverageText = "";
            this.previousBandwidthProgressBar.Dock = (DockStyle)EmbeddedDataReader.ReadInt32(21104);
            this.previousBandwidthProgressBar.Location = new Point(EmbeddedDataReader.ReadInt32(21108), EmbeddedDataReader.ReadInt32(21112));
            this.previousBandwidthProgressBar.Maximum = EmbeddedDataReader.ReadInt32(21116);
            this.previousBandwidthProgressBar.MaximumText = "";
            this.previousBandwidthProgressBar.Minimum = EmbeddedDataReader.ReadInt32(21120);
            this.previousBandwidthProgressBar.MinimumSize = new Size(EmbeddedDataReader.ReadInt32(21124), EmbeddedDataReader.ReadInt32(21128));
            this.previousBandwidthProgressBar.MinimumText = "";
            this.previousBandwidthProgressBar.Name = EmbeddedStringReader.ReadString(24017);
            this.previousBandwidthProgressBar.Size = new Size(EmbeddedDataReader.ReadInt32(21132), EmbeddedDataReader.ReadInt32(21136));
            this.previousBandwidthProgressBar.TabIndex = EmbeddedDataReader.ReadInt32(21140);
            this.previousBandwidthProgressBar.Value = EmbeddedDataReader.ReadInt32(21144);
            //
            // label2
            //
            this.label2.AutoSize = EmbeddedDataReader.ReadInt32(21148) != 0;
            this.label2.Location = new Point(EmbeddedDataReader.ReadInt32(21152), EmbeddedDataReader.ReadInt32(21156));
            this.label2.Name = EmbeddedStringReader.ReadString(3320);
            this.label2.Size = new Size(EmbeddedDataReader.ReadInt32(21160), EmbeddedDataReader.ReadInt32(21164));
            this.label2.TabIndex = EmbeddedDataReader.ReadInt32(21168);
            this.label2.Text = EmbeddedStringReader.ReadString(23876);
            //
            // label1
            //
            this.label1.AutoSize = EmbeddedDataReader.ReadInt32(21172) != 0;
            this.label1.Location = new Point(EmbeddedDataReader.ReadInt32(21176), EmbeddedDataReader.ReadInt32(21180));
            this.label1.Name = EmbeddedStringReader.ReadString(3266);
            this.label1.Size = new Size(EmbeddedDataReader.ReadInt32(21184), EmbeddedDataReader.ReadInt32(21188));
            this.label1.TabIndex = EmbeddedDataReader.ReadInt32(21192);
            this.label1.Text = EmbeddedStringReader.ReadString(23792);
            //
            // calculateButton
            //
            this.calculateButton.Anchor = (AnchorStyles)EmbeddedDataReader.ReadInt32(21196);
            this.calculateButton.AutoSize = EmbeddedDataReader.ReadInt32(21200) != 0;
            this.calculateButton.Location = new Point(EmbeddedDataReader.ReadInt32(21204), EmbeddedDataReader.ReadInt32(21208));
            this.calculateButton.Name = EmbeddedStringReader.ReadString(24074);
            this.calculateButton.Size = new Size(EmbeddedDataReader.ReadInt32(21212), EmbeddedDataReader.ReadInt32(21216));
            this.calculateButton.TabIndex = EmbeddedDataReader.ReadInt32(21220);
            this.calculateButton.Text = EmbeddedStringReader.ReadString(24105);
            this.calculateButton.UseVisualStyleBackColor = EmbeddedDataReader.ReadInt32(21224) != 0;
            this.calculateButton.Click += new EventHandler(this.calculateButton_Click);
            //
            // previousBandwidthResultLabel
            //
            this.previousBandwidthResultLabel.AutoSize = EmbeddedDataReader.ReadInt32(21228) != 0;
            this.previousBandwidthResultLabel.Location = new Point(EmbeddedDataReader.ReadInt32(21232), EmbeddedDataReader.ReadInt32(21236));
            this.previousBandwidthResultLabel.Name = EmbeddedStringReader.ReadString(24132);
            this.previousBandwidthResultLabel.Size = new Size(EmbeddedDataReader.ReadInt32(21240), EmbeddedDataReader.ReadInt32(21244));
            this.previousBandwidthResultLabel.TabIndex = EmbeddedDataReader.ReadInt32(21248);
            this.previousBandwidthResultLabel.Text = EmbeddedStringReader.ReadString(24189);
            //
            // previousLatencyResultLabel
            //
            this.previousLatencyResultLabel.AutoSize = EmbeddedDataReader.ReadInt32(21252) != 0;
            this.previousLatencyResultLabel.Location = new Point(EmbeddedDataReader.ReadInt32(21256), EmbeddedDataReader.ReadInt32(21260));
            this.previousLatencyResultLabel.Name = EmbeddedStringReader.ReadString(24192);
            this.previousLatencyResultLabel.Size = new Size(EmbeddedDataReader.ReadInt32(21264), EmbeddedDataReader.ReadInt32(21268));
            this.previousLatencyResultLabel.TabIndex = EmbeddedDataReader.ReadInt32(21272);
            this.previousLatencyResultLabel.Text = EmbeddedStringReader.ReadString(24189);
            //
            // currentBandwidthResultLabel
            //
            this.currentBandwidthResultLabel.AutoSize = EmbeddedDataReader.ReadInt32(21276) != 0;
            this.currentBandwidthResultLabel.Location = new Point(EmbeddedDataReader.ReadInt32(21280), EmbeddedDataReader.ReadInt32(21284));
            this.currentBandwidthResultLabel.Name = EmbeddedStringReader.ReadString(24245);
            this.currentBandwidthResultLabel.Size = new Size(EmbeddedDataReader.ReadInt32(21288), EmbeddedDataReader.ReadInt32(21292));
            this.currentBandwidthResultLabel.TabIndex = EmbeddedDataReader.ReadInt32(21296);
            this.currentBandwidthResultLabel.Text = EmbeddedStringReader.ReadString(24189);
            //
            // currentLatencyResultLabel
            //
            this.currentLatencyResultLabel.AutoSize = EmbeddedDataReader.ReadInt32(21300) != 0;
            this.currentLatencyResultLabel.Location = new Point(EmbeddedDataReader.ReadInt32(21304), EmbeddedDataReader.ReadInt32(21308));
            this.currentLatencyResultLabel.Name = EmbeddedStringReader.ReadString(24300);
            this.currentLatencyResultLabel.Size = new Size(EmbeddedDataReader.ReadInt32(21312), EmbeddedDataReader.ReadInt32(21316));
            this.currentLatencyResultLabel.TabIndex = EmbeddedDataReader.ReadInt32(21320);
            this.currentLatencyResultLabel.Text = EmbeddedStringReader.ReadString(24189);
            //
            // sessionStatisticsLabel
            //
            this.sessionStatisticsLabel.Anchor = (AnchorStyles)EmbeddedDataReader.ReadInt32(21324);
            this.sessionStatisticsLabel.AutoSize = EmbeddedDataReader.ReadInt32(21328) != 0;
            this.tableLayoutPanel1.SetColumnSpan(this.sessionStatisticsLabel, EmbeddedDataReader.ReadInt32(21332));
            this.sessionStatisticsLabel.Font = new Font(EmbeddedStringReader.ReadString(34), EmbeddedDataReader.ReadSingle(21336), (FontStyle)EmbeddedDataReader.ReadInt32(21340), (GraphicsUnit)EmbeddedDataReader.ReadInt32(21344), (byte)EmbeddedDataReader.ReadInt32(21348));
            this.sessionStatisticsLabel.Location = new Point(EmbeddedDataReader.ReadInt32(21352), EmbeddedDataReader.ReadInt32(21356));
            this.sessionStatisticsLabel.Name = EmbeddedStringReader.ReadString(24351);
            this.sessionStatisticsLabel.Size = new Size(EmbeddedDataReader.ReadInt32(21360), EmbeddedDataReader.ReadInt32(21364));
            this.sessionStatisticsLabel.TabIndex = EmbeddedDataReader.ReadInt32(21368);
            this.sessionStatisticsLabel.Text = EmbeddedStringReader.ReadString(24396);
            //
            // compressedMbLabel
            //
            this.compressedMbLabel.AutoSize = EmbeddedDataReader.ReadInt32(21372) != 0;
            this.compressedMbLabel.Location = new Point(EmbeddedDataReader.ReadInt32(21376), EmbeddedDataReader.ReadInt32(21380));
            this.compressedMbLabel.Name = EmbeddedStringReader.ReadString(24457);
            this.compressedMbLabel.Size = new Size(EmbeddedDataReader.ReadInt32(21384), EmbeddedDataReader.ReadInt32(21388));
            this.compressedMbLabel.TabIndex = EmbeddedDataReader.ReadInt32(21392);
            this.compressedMbLabel.Text = EmbeddedStringReader.ReadString(24492);
            //
            // compressedMbResultLabel
            //
            this.compressedMbResultLabel.AutoSize = EmbeddedDataReader.ReadInt32(21396) != 0;
            this.compressedMbResultLabel.Location = new Point(EmbeddedDataReader.ReadInt32(21400), EmbeddedDataReader.ReadInt32(21404));
            this.compressedMbResultLabel.Name = EmbeddedStringReader.ReadString(24543);
            this.compressedMbResultLabel.Size = new Size(EmbeddedDataReader.ReadInt32(21408), EmbeddedDataReader.ReadInt32(21412));
            this.compressedMbResultLabel.TabIndex = EmbeddedDataReader.ReadInt32(21416);
            this.compressedMbResultLabel.Text = EmbeddedStringReader.ReadString(24189);
            //
            // uncompressedMbLabel
            //
            this.uncompressedMbLabel.AutoSize = EmbeddedDataReader.ReadInt32(21420) != 0;
            this.uncompressedMbLabel.Location = new Point(EmbeddedDataReader.ReadInt32(21424), EmbeddedDataReader.ReadInt32(21428));
            this.uncompressedMbLabel.Name = EmbeddedStringReader.ReadString(24590);
            this.uncompressedMbLabel.Size = new Size(EmbeddedDataReader.ReadInt32(21432), EmbeddedDataReader.ReadInt32(21436));
            this.uncompressedMbLabel.TabIndex = EmbeddedDataReader.ReadInt32(21440);
            this.uncompressedMbLabel.Text = EmbeddedStringReader.ReadString(24629);
            //
            // totalRequestsLabel
            //
            this.totalRequestsLabel.AutoSize = EmbeddedDataReader.ReadInt32(21444) != 0;
            this.totalRequestsLabel.Location = new Point(EmbeddedDataReader.ReadInt32(21448), EmbeddedDataReader.ReadInt32(21452));
            this.totalRequestsLabel.Name = EmbeddedStringReader.ReadString(24684);
            this.totalRequestsLabel.Size = new Size(EmbeddedDataReader.ReadInt32(21456), EmbeddedDataReader.ReadInt32(21460));
            this.totalRequestsLabel.TabIndex = EmbeddedDataReader.ReadInt32(21464);
            this.totalRequestsLabel.Text = EmbeddedStringReader.ReadString(24721);
            //
            // cacheHitsLabel
            //
            this.cacheHitsLabel.AutoSize = EmbeddedDataReader.ReadInt32(21468) != 0;
            this.cacheHitsLabel.Location = new Point(EmbeddedDataReader.ReadInt32(21472), EmbeddedDataReader.ReadInt32(21476));
            this.cacheHitsLabel.Name = EmbeddedStringReader.ReadString(24774);
            this.cacheHitsLabel.Size = new Size(EmbeddedDataReader.ReadInt32(21480), EmbeddedDataReader.ReadInt32(21484));
            this.cacheHitsLabel.TabIndex = EmbeddedDataReader.ReadInt32(21488);
            this.cacheHitsLabel.Text = EmbeddedStringReader.ReadString(24803);
            //
            // uncompressedMbResultLabel
            //
            this.uncompressedMbResultLabel.AutoSize = EmbeddedDataReader.ReadInt32(21492) != 0;
            this.uncompressedMbResultLabel.Location = new Point(EmbeddedDataReader.ReadInt32(21496), EmbeddedDataReader.ReadInt32(21500));
            this.uncompressedMbResultLabel.Name = EmbeddedStringReader.ReadString(24848);
            this.uncompressedMbResultLabel.Size = new Size(EmbeddedDataReader.ReadInt32(21504), EmbeddedDataReader.ReadInt32(21508));
            this.uncompressedMbResultLabel.TabIndex = EmbeddedDataReader.ReadInt32(21512);
            this.uncompressedMbResultLabel.Text = EmbeddedStringReader.ReadString(24189);
            //
            // totalRequestsResultLabel
            //
            this.totalRequestsResultLabel.AutoSize = EmbeddedDataReader.ReadInt32(21516) != 0;
            this.totalRequestsResultLabel.Location = new Point(EmbeddedDataReader.ReadInt32(21520), EmbeddedDataReader.ReadInt32(21524));
            this.totalRequestsResultLabel.Name = EmbeddedStringReader.ReadString(24899);
            this.totalRequestsResultLabel.Size = new Size(EmbeddedDataReader.ReadInt32(21528), EmbeddedDataReader.ReadInt32(21532));
            this.totalRequestsResultLabel.TabIndex = EmbeddedDataReader.ReadInt32(21536);
            this.totalRequestsResultLabel.Text = EmbeddedStringReader.ReadString(24189);
            //
            // cacheHitsResultLabel
            //
            this.cacheHitsResultLabel.AutoSize = EmbeddedDataReader.ReadInt32(21540) != 0;
            this.cacheHitsResultLabel.Location = new Point(EmbeddedDataReader.ReadInt32(21544), EmbeddedDataReader.ReadInt32(21548));
            this.cacheHitsResultLabel.Name = EmbeddedStringReader.ReadString(24948);
            this.cacheHitsResultLabel.Size = new Size(EmbeddedDataReader.ReadInt32(21552), EmbeddedDataReader.ReadInt32(21556));
            this.cacheHitsResultLabel.TabIndex = EmbeddedDataReader.ReadInt32(21560);
            this.cacheHitsResultLabel.Text = EmbeddedStringReader.ReadString(24189);
            //
            // ConnectionPerformance
            //
            this.AutoScaleDimensions = new SizeF(EmbeddedDataReader.ReadSingle(21564), EmbeddedDataReader.ReadSingle(21568));
            this.AutoScaleMode = (AutoScaleMode)EmbeddedDataReader.ReadInt32(21572);
            this.Controls.Add(this.tableLayoutPanel1);
            this.Name = EmbeddedStringReader.ReadString(24989);
            this.Size = new Size(EmbeddedDataReader.ReadInt32(21576), EmbeddedDataReader.ReadInt32(21580));
            this.tableLayoutPanel1.ResumeLayout(EmbeddedDataReader.ReadInt32(21584) != 0);
            this.tableLayoutPanel1.PerformLayout();
            this.ResumeLayout(EmbeddedDataReader.ReadInt32(21588) != 0);
        }
    }
}
