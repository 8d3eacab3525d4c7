using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO.Compression;
using System.Runtime.CompilerServices;
using System.Text;
using System.Windows.Forms;
using App.Installer;
using Draritix.Deploy;
using Draritix.Deploy.Runtime;
using Microsoft.Deployment.WindowsInstaller;

namespace Draritix.Deploy.UI
{
	/// <summary>
	/// Inherits SessionState and StaticValues from DraritixManagedForm and overrides its TitleKey,
	/// LoadStaticValues, LoadTranslations and Initialize members.
	/// </summary>
	public class WelcomeDialog : DraritixManagedForm
	{
		public WelcomeDialog()
		{
			// This log call runs before InitializeComponent, so none of the controls exist yet.
			LogUtility.LogLine(
				base.SessionState,
				"Initialize welcome dialog.",
				"itgenmsi738");
			this.InitializeComponent();
		}


		/// <summary>
		/// The container is disposed only when called with disposing true and when it is non-null.
		/// The base form then releases the rest.
		/// </summary>
		protected override void Dispose(bool disposing)
		{
			if (disposing && this.components != null)
			{
				this.components.Dispose();
			}
			base.Dispose(disposing);
		}

		private void InitializeComponent()
		{
			this.imgPanel = new Panel();
			this.textPanel = new TableLayoutPanel();
			this.welcomeTitleLabel = new Label();
			this.welcomeDescription = new Label();
			this.copyrightLabel = new Label();
			this.versionLabel = new LinkLabel();
			this.image = new PictureBox();
			this.bottomPanel = new Panel();
			this.bottomBorder = new Panel();
			this.bottomButtonPanel = new TableLayoutPanel();
			this.supportButton = new Button();
			this.backButton = new Button();
			this.nextButton = new Button();
			this.cancelButton = new Button();
			this.imgPanel.SuspendLayout();
			this.textPanel.SuspendLayout();
			((ISupportInitialize)this.image).BeginInit();
			this.bottomPanel.SuspendLayout();
			this.bottomButtonPanel.SuspendLayout();
			this.SuspendLayout();
			this.imgPanel.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.imgPanel.Controls.Add(this.textPanel);
			this.imgPanel.Controls.Add(this.image);
			this.imgPanel.Location = new Point(0, 0);
			this.imgPanel.Name = "imgPanel";
			this.imgPanel.Size = new Size(494, 312);
			this.imgPanel.TabIndex = 4;
			this.textPanel.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.textPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 326f));
			this.textPanel.Controls.Add(this.welcomeTitleLabel);
			this.textPanel.Controls.Add(this.welcomeDescription);
			this.textPanel.Controls.Add(this.copyrightLabel);
			this.textPanel.Controls.Add(this.versionLabel, 0, 3);
			this.textPanel.Location = new Point(162, 12);
			this.textPanel.Name = "textPanel";
			this.textPanel.RowCount = 4;
			this.textPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 50f));
			this.textPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			this.textPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 60f));
			this.textPanel.RowStyles.Add(new RowStyle(SizeType.Absolute, 20f));
			this.textPanel.Size = new Size(326, 294);
			this.textPanel.TabIndex = 4;
			this.welcomeTitleLabel.BackColor = Color.Transparent;
			this.welcomeTitleLabel.Dock = DockStyle.Fill;
			this.welcomeTitleLabel.Font = new Font("Microsoft Sans Serif", 12f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.welcomeTitleLabel.Location = new Point(3, 0);
			this.welcomeTitleLabel.Name = "welcomeTitleLabel";
			this.welcomeTitleLabel.Size = new Size(320, 50);
			this.welcomeTitleLabel.TabIndex = 2;
			this.welcomeTitleLabel.Text = "[fenladex_msi_welcomedlgtitle]";
			this.welcomeDescription.BackColor = Color.Transparent;
			this.welcomeDescription.Dock = DockStyle.Fill;
			this.welcomeDescription.Location = new Point(3, 50);
			this.welcomeDescription.Name = "welcomeDescription";
			this.welcomeDescription.Size = new Size(320, 164);
			this.welcomeDescription.TabIndex = 3;
			this.welcomeDescription.Text = "[fenladex_msi_welcomedlgdescription]";
			this.copyrightLabel.BackColor = Color.Transparent;
			this.copyrightLabel.Dock = DockStyle.Fill;
			this.copyrightLabel.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.copyrightLabel.Location = new Point(3, 214);
			this.copyrightLabel.Name = "copyrightLabel";
			this.copyrightLabel.Size = new Size(320, 40);
			this.copyrightLabel.TabIndex = 4;
			this.copyrightLabel.Text = "[fenladex_msi_copyright]";
			this.versionLabel.AutoSize = true;
			this.versionLabel.BackColor = Color.Transparent;
			this.versionLabel.Dock = DockStyle.Fill;
			this.versionLabel.Font = new Font("Microsoft Sans Serif", 8f, FontStyle.Regular, GraphicsUnit.Point, 0);
			this.versionLabel.Location = new Point(3, 254);
			this.versionLabel.Name = "versionLabel";
			this.versionLabel.Size = new Size(320, 40);
			this.versionLabel.TabIndex = 4;
			this.versionLabel.LinkClicked += new LinkLabelLinkClickedEventHandler(this.versionLink_Clicked);

			this.image.Anchor = (AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left);
			this.image.BackColor = Color.White;
			this.image.Location = new Point(0, 0);
			this.image.Name = "image";
			this.image.Size = new Size(156, 312);
			this.image.SizeMode = PictureBoxSizeMode.StretchImage;
			this.image.TabIndex = 0;
			this.image.TabStop = false;
			this.bottomPanel.Anchor = (AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right);
			this.bottomPanel.BackColor = SystemColors.Control;
			this.bottomPanel.Controls.Add(this.bottomBorder);
			this.bottomPanel.Controls.Add(this.bottomButtonPanel);
			this.bottomPanel.Location = new Point(0, 312);
			this.bottomPanel.Name = "bottomPanel";
			this.bottomPanel.Size = new Size(494, 49);
			this.bottomPanel.TabIndex = 1;
			this.bottomBorder.Anchor = (AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right);
			this.bottomBorder.BorderStyle = BorderStyle.FixedSingle;
			this.bottomBorder.Location = new Point(0, 0);
			this.bottomBorder.Name = "bottomBorder";
			this.bottomBorder.Size = new Size(494, 1);
			this.bottomBorder.TabIndex = 5;
			this.bottomButtonPanel.ColumnCount = 6;
			this.bottomButtonPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 90f));
			this.bottomButtonPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100f));
			this.bottomButtonPanel.ColumnStyles.Add(new ColumnStyle());
			this.bottomButtonPanel.ColumnStyles.Add(new ColumnStyle());
			this.bottomButtonPanel.ColumnStyles.Add(new ColumnStyle(SizeType.Absolute, 14f));
			this.bottomButtonPanel.ColumnStyles.Add(new ColumnStyle());
			this.bottomButtonPanel.Controls.Add(this.supportButton, 0, 0);
			this.bottomButtonPanel.Controls.Add(this.backButton, 2, 0);
			this.bottomButtonPanel.Controls.Add(this.nextButton, 3, 0);
			this.bottomButtonPanel.Controls.Add(this.cancelButton, 5, 0);
			this.bottomButtonPanel.Dock = DockStyle.Fill;
			this.bottomButtonPanel.Location = new Point(0, 0);
			this.bottomButtonPanel.Name = "bottomButtonPanel";
			this.bottomButtonPanel.Padding = new Padding(4);
			this.bottomButtonPanel.RowCount = 1;
			this.bottomButtonPanel.RowStyles.Add(new RowStyle(SizeType.Percent, 100f));
			this.bottomButtonPanel.Size = new Size(494, 49);
			this.bottomButtonPanel.TabIndex = 6;
			this.supportButton.AllowDrop = true;
			this.supportButton.Anchor = (AnchorStyles.Left | AnchorStyles.Right);
			this.supportButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.supportButton.Location = new System.Drawing.Point(7, 13);
			this.supportButton.MinimumSize = new System.Drawing.Size(100, 23);
			this.supportButton.Name = "supportButton";
			this.supportButton.Size = new System.Drawing.Size(100, 23);
			this.supportButton.TabIndex = 5;
			this.supportButton.TabStop = false;
			this.supportButton.Text = "[fenladex_msi_support]";
			this.supportButton.UseVisualStyleBackColor = true;
			this.supportButton.Click += new EventHandler(this.supportButton_Click);
			this.backButton.Anchor = AnchorStyles.Right;
			this.backButton.AutoSize = true;
			this.backButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.backButton.Enabled = false;
			this.backButton.Location = new Point(97, 13);
			this.backButton.MinimumSize = new Size(100, 23);
			this.backButton.Name = "backButton";
			this.backButton.Size = new Size(120, 23);
			this.backButton.TabIndex = 0;
			this.backButton.Text = "[fenladex_msi_wixuiback]";
			this.backButton.UseVisualStyleBackColor = true;
			this.backButton.Click += new EventHandler(this.backButton_click);
			this.nextButton.Anchor = AnchorStyles.Right;
			this.nextButton.AutoSize = true;
			this.nextButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.nextButton.Location = new Point(223, 13);
			this.nextButton.MinimumSize = new Size(100, 23);
			this.nextButton.Name = "nextButton";
			this.nextButton.Size = new Size(116, 23);
			this.nextButton.TabIndex = 0;
			this.nextButton.Text = "[fenladex_msi_wixuinext]";
			this.nextButton.UseVisualStyleBackColor = true;
			this.nextButton.Click += new EventHandler(this.nextButton_Click);
			this.cancelButton.Anchor = AnchorStyles.Right;
			this.cancelButton.AutoSize = true;
			this.cancelButton.AutoSizeMode = AutoSizeMode.GrowAndShrink;
			this.cancelButton.Location = new Point(359, 13);
			this.cancelButton.MinimumSize = new Size(100, 23);
			this.cancelButton.Name = "cancelButton";
			this.cancelButton.Size = new Size(128, 23);
			this.cancelButton.TabIndex = 0;
			this.cancelButton.Text = "[fenladex_msi_wixuicancel]";
			this.cancelButton.UseVisualStyleBackColor = true;
			this.cancelButton.Click += new EventHandler(this.cancelButton_Click);
			this.AutoScaleDimensions = new SizeF(6f, 13f);
			this.AutoScaleMode = AutoScaleMode.Font;
			this.BackColor = Color.White;
			this.ClientSize = new Size(494, 361);
			this.Controls.Add(this.imgPanel);
			this.Controls.Add(this.bottomPanel);
			this.Name = "WelcomeDialog";
			this.imgPanel.ResumeLayout(false);
			this.textPanel.ResumeLayout(false);
			this.textPanel.PerformLayout();
			((ISupportInitialize)this.image).EndInit();
			this.bottomPanel.ResumeLayout(false);
			this.bottomButtonPanel.ResumeLayout(false);
			this.bottomButtonPanel.PerformLayout();
			this.ResumeLayout(false);
		}

		#region Properties

		/// <summary>
		/// Differs from the title label's key, which has no underscore before "title".
		/// </summary>
		protected override String TitleKey
		{
			get
			{
				return "fenladex_msi_welcomedlg_title";
			}
		}

		#endregion
		#region Data loading

		/// <summary>
		/// Loads the static values.
		/// </summary>
		protected override StaticValues LoadStaticValues()
		{
			// Adds nothing dialog-specific. It passes the session, a message number and a log text
			// to SetupFromSessionAndLoad.
			return StaticValues.SetupFromSessionAndLoad(
				SessionState
				, "itgenmsi022"
				, "Save user record on LoadStaticValues."
			    );
		}

		public override void LoadTranslations()
		{
			this.welcomeTitleLabel.Text = Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_welcomedlgtitle");
			this.welcomeDescription.Text = Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_welcomedlgdescription");
			this.copyrightLabel.Text = Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_copyright");
			this.supportButton.Text = Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_support");
			this.backButton.Text = Translations.GetTranslationOfKey(
				SessionState,
				StaticValues,
				"fenladex_msi_wixuiback");
			this.nextButton.Text = Translations.GetTranslationOfKey(
				SessionState,
				StaticValues,
				"fenladex_msi_wixuinext");
			this.cancelButton.Text = Translations.GetTranslationOfKey(
				SessionState,
				StaticValues,
				"fenladex_msi_wixuicancel");
		}

		protected override void Initialize()
		{
			LogUtility.LogLine(
				base.SessionState,
				"Load on welcome dialog.",
				"itgenmsi776");

			// The base initialization runs before any StaticValues member below is read.
			base.Initialize();

			Bitmap image;

			// DecorateLogData fills this dictionary before each LogMessage call. Every later call
			// in this file builds and decorates a fresh one rather than reusing this instance.
			Dictionary<string, object> data = new Dictionary<string, object>();
			StaticValues.DecorateLogData(
				SessionState
				, data);
			
			CustomerServiceUtility.LogMessage(
				base.SessionState
				, StaticValues
				, LoggingLevel.Debug
				, StaticValues.NonElevatedUserName
				, StaticValues.OfficeUserInformation
				, StaticValues.DiscoveredEmailAddresses
				, StaticValues.GetProductNameWithoutMarksDefaulted(base.SessionState)
				, StaticValues.GetProductVersionDefaulted(base.SessionState)
			    , StaticValues.GetProductBuildDefaulted(base.SessionState)
				, StaticValues.Draretro
				, "itgenmsi021"
				, "Prepare welcome dialog of installer."
				, data
			    );

			LogUtility.LogLine(
				base.SessionState,
				"Prepare image.",
				"itgenmsj420");

			// This resource bitmap is handed on below as the last argument of
			// ApplyBannerOrFallback, after the target picture box.
			image = WixDI.GetResourceBitmap(
				base.SessionState,
				STANDARD_DIALOG_BITMAP_NAME);

			LogUtility.LogLine(
				base.SessionState,
				"Prepared image.",
				"itgenmsj421");

			// The dialog kind and the welcome step select which banner is meant. The PictureBox
			// receives the result that AdjustLayout later measures.
			BannerImageLoader.ApplyBannerOrFallback(
				base.SessionState,
				StaticValues,
				BannerImageKind.Dialog,
				WelcomeDlgStep.step1welcome,
				this.image,
				image);

			LogUtility.LogLine(
				base.SessionState,
				"Set image.",
				"itgenmsj422");
			// A product version of 2.1, for example, displays as "v2.1". Clicking the link opens
			// the details box built in versionLink_Clicked.
			this.versionLabel.Text = "v" + WixDI.GetProductVersion(base.SessionState);
			this.copyrightLabel.Text =
				  Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_copyright1")
				  + Environment.NewLine
				  + Environment.NewLine
				  + String.Format(
				      Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_copyright_par2"),
				      WixDI.GetDatabaseSummaryInfoCreateTime(base.SessionState).Year,
				      WixDI.GetDatabaseSummaryInfoAuthor(base.SessionState))
				  + " "
			      + Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_copyright2");

			// Each block check shows a modal box and then calls Application.Exit. Application.Exit
			// returns to this method, so the later checks and AdjustLayout are still reached.
			if (StaticValues.DraretroCloseApplicationFlag == true)
			{
				LogUtility.LogLine(
					base.SessionState,
					"DRARETRO is blocked.",
					"itgenmsi226");

				data = new Dictionary<string, object>();
				StaticValues.DecorateLogData(
					SessionState
					, data);

				CustomerServiceUtility.LogMessage(
				    base.SessionState
					, StaticValues
				    , LoggingLevel.Debug
					, StaticValues.NonElevatedUserName
				    , StaticValues.OfficeUserInformation
				    , StaticValues.DiscoveredEmailAddresses
					, StaticValues.GetProductNameWithoutMarksDefaulted(base.SessionState)
					, StaticValues.GetProductVersionDefaulted(base.SessionState)
				    , StaticValues.GetProductBuildDefaulted(base.SessionState)
				    , StaticValues.Draretro
					, "itgenmsi027"
					, "DRARETRO requests application closure."
					, data
				    );
				
				System.Windows.Forms.MessageBox.Show(Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_blocked_device_dot"));
				Application.Exit();
			}
			else
			{
				LogUtility.LogLine(
					base.SessionState,
					"DRARETRO is not blocked.",
					"itgenmsi225");
			};

			// Same pattern as the device check, with message number itgenmsi028 and the IPv6
			// address in the log text.
			if (StaticValues.IpAddressCloseApplicationFlag == true)
			{
				LogUtility.LogLine(
					base.SessionState,
					String.Format("IP-address '{0}' is blocked.", StaticValues.IpAddressV6),
					"itgenmsi224");

				data = new Dictionary<string, object>();
				StaticValues.DecorateLogData(
					SessionState
					, data);
					
				CustomerServiceUtility.LogMessage(
				    base.SessionState
					, StaticValues
				    , LoggingLevel.Debug
					, StaticValues.NonElevatedUserName
				    , StaticValues.OfficeUserInformation
				    , StaticValues.DiscoveredEmailAddresses
					, StaticValues.GetProductNameWithoutMarksDefaulted(base.SessionState)
					, StaticValues.GetProductVersionDefaulted(base.SessionState)
				    , StaticValues.GetProductBuildDefaulted(base.SessionState)
				    , StaticValues.Draretro
					, "itgenmsi028"
					, "IP address requests application closure."
					, data
				    );
				
				System.Windows.Forms.MessageBox.Show(Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_blocked_ip_address_dot"));
				Application.Exit();
			}
			else
			{
				LogUtility.LogLine(
					base.SessionState,
					String.Format("IP-address '{0}' is not blocked.", StaticValues.IpAddressV6),
					"itgenmsi222");
			};

			// Only an explicit false enters this branch. The rejection code decides both the user
			// text and the message number.
			if (StaticValues.IsIpAddressAccepted == false)
			{
				LogUtility.LogLine(
					base.SessionState,
					String.Format("IP-address '{0}' is not accepted ({1}).", StaticValues.IpAddressV6, StaticValues.RejectionReasonCode),
					"itgenmsi223");

				data = new Dictionary<string, object>();
				StaticValues.DecorateLogData(
					SessionState
					, data);
				
				String messageTitle;
				String messageDescription;

		       // Takes the four characters after the first one of a new Guid string; for example,
		       // "3f2a9c1e-…" gives "f2a9". The same reference goes into the logged title and the
		       // user text, so a user's report can be matched to the log.
		       String reference = Guid.NewGuid().ToString().Substring(1, 4);
		       

				// Codes 001 to 004 get the "cannot determine location" text. Any other code,
				// including null, gets the "outside service area" text.
				if (new List<String> {"itgenivn001", "itgenivn002", "itgenivn003", "itgenivn004"}.Contains(StaticValues.RejectionReasonCode))
				{
					messageTitle = "IP address uses anonymizer (reference '" + reference + "').";
					messageDescription = String.Format(Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_cannot_determine_location_par1"), reference);
				}
				else
				{
					messageTitle = "IP address outside service area (reference '" + reference + "').";
					messageDescription = String.Format(Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_outside_service_area_par1"), reference);
				}

				// Holds 22 entries: codes 001 to 021 map in order to itgenmsi033 to itgenmsi053,
				// and 029 maps to itgenmsk036. Codes 022 to 028 are absent and fall through to the
				// default below.
				Dictionary<String, String> rejectionCodeToMessageNumberMapping =
					new Dictionary<string, string>()
					{
						{ "itgenivn001", "itgenmsi033" },
						{ "itgenivn002", "itgenmsi034" },
						{ "itgenivn003", "itgenmsi035" },
						{ "itgenivn004", "itgenmsi036" },
						{ "itgenivn005", "itgenmsi037" },
						{ "itgenivn006", "itgenmsi038" },
						{ "itgenivn007", "itgenmsi039" },
						{ "itgenivn008", "itgenmsi040" },
						{ "itgenivn009", "itgenmsi041" },
						{ "itgenivn010", "itgenmsi042" },
						{ "itgenivn011", "itgenmsi043" },
						{ "itgenivn012", "itgenmsi044" },
						{ "itgenivn013", "itgenmsi045" },
						{ "itgenivn014", "itgenmsi046" },
						{ "itgenivn015", "itgenmsi047" },
						{ "itgenivn016", "itgenmsi048" },
						{ "itgenivn017", "itgenmsi049" },
						{ "itgenivn018", "itgenmsi050" },
						{ "itgenivn019", "itgenmsi051" },
						{ "itgenivn020", "itgenmsi052" },
						{ "itgenivn021", "itgenmsi053" },
						{ "itgenivn029", "itgenmsk036" }
					};

				// The null test comes first because Dictionary.TryGetValue throws on a null key.
				// For example, "itgenivn005" gives "itgenmsi037", "itgenivn025" gives
				// "itgenmsi032", and null gives "itgenmsj156".
				String messageNumber = StaticValues.RejectionReasonCode == null ? "itgenmsj156" : rejectionCodeToMessageNumberMapping.TryGetValue(StaticValues.RejectionReasonCode, out var temp) ? temp : "itgenmsi032";
				
				CustomerServiceUtility.LogMessage(
				    base.SessionState
					, StaticValues
					, LoggingLevel.Debug
					, StaticValues.NonElevatedUserName
				    , StaticValues.OfficeUserInformation
				    , StaticValues.DiscoveredEmailAddresses
					, StaticValues.GetProductNameWithoutMarksDefaulted(base.SessionState)
					, StaticValues.GetProductVersionDefaulted(base.SessionState)
				    , StaticValues.GetProductBuildDefaulted(base.SessionState)
				    , StaticValues.Draretro
				    , messageNumber
					, messageTitle
					, data
				    );
				
				// The message number doubles as the box caption, so the user sees the same number
				// that was logged.
				System.Windows.Forms.MessageBox.Show(messageDescription, messageNumber);
				Application.Exit();
			}
			else
			{
				LogUtility.LogLine(
					base.SessionState,
					String.Format("IP-address '{0}' is accepted ({1}).", StaticValues.IpAddressV6, StaticValues.RejectionReasonCode),
					"itgenmsi289");
			};

			this.AdjustLayout();
		}

		private void AdjustLayout()
		{
			// The button height is scaled by 2.3 and truncated; a 23 px button gives 52.9, which
			// becomes 52.
			int cbHeight = (int)(this.nextButton.Height * 2.3);

			int extraCopyright = cbHeight - this.bottomPanel.Height;

			// Moving Top up by the growth keeps the strip's bottom edge fixed. Growing from 49 to
			// 52 moves it up by 3, and imgPanel becomes 361 − 52 = 309 tall.
			this.bottomPanel.Top -= extraCopyright;
			this.bottomPanel.Height = cbHeight;

			this.imgPanel.Height = this.ClientRectangle.Height - this.bottomPanel.Height;


			// Needs image.Image to have been set in Initialize, because a null Image throws here.
			// The division uses float so a ratio below 1 is kept.
			float imgRatio = (float)this.image.Image.Width / (float)this.image.Image.Height;

			// Width follows the bitmap's aspect ratio at the current height. A 1:2 bitmap at 300
			// px high, for example, gets a width of 150.
			this.image.Width = (int)(this.image.Height * imgRatio);
			
			// textPanel fills empty space after placing the picture.
			this.textPanel.Left = this.image.Right + 5;
			// This leaves 5 px on each side of textPanel. With a 494 px strip and a 154 px
			// picture, the width is 494 − 154 − 10 = 330.
			this.textPanel.Width = this.bottomPanel.Width - this.image.Width - 10;
		}

		#endregion

		/// <summary>
		/// Logs, records message itgenmsi023 through CustomerServiceUtility, then asks WixDI to
		/// cancel. An exception from any step is logged under itgenmsj481 with its full text and
		/// goes no further.
		/// </summary>
		private void cancelButton_Click(object sender, EventArgs e)
		{
			try
			{
				LogUtility.LogLine(
					base.SessionState,
					"Button 'Cancel' on welcome dialog.",
					"itgenmsi777");

				Dictionary<string, object> data = new Dictionary<string, object>();
				StaticValues.DecorateLogData(
					SessionState
					, data);

				CustomerServiceUtility.LogMessage(
				    base.SessionState
					, StaticValues
				    , LoggingLevel.Debug
					, StaticValues.NonElevatedUserName
				    , StaticValues.OfficeUserInformation
				    , StaticValues.DiscoveredEmailAddresses
					, StaticValues.GetProductNameWithoutMarksDefaulted(base.SessionState)
					, StaticValues.GetProductVersionDefaulted(base.SessionState)
				    , StaticValues.GetProductBuildDefaulted(base.SessionState)
				    , StaticValues.Draretro
					, "itgenmsi023"
					, "Cancel welcome dialog of installer."
					, data
				    );
				
				WixDI.ShellCancel(
					base.SessionState );
			}
			catch (Exception error)
			{
				LogUtility.LogLine(
					base.SessionState,
					String.Format("Cancel button failed on welcome dialog: {0}",
						error),
					"itgenmsj481");
			}
		}

		/// <summary>
		/// Unlike Cancel, no CustomerServiceUtility message is recorded; only the log line is
		/// written before ShellGoNext.
		/// </summary>
		private void nextButton_Click(object sender, EventArgs e)
		{
			try
			{
				LogUtility.LogLine(
					base.SessionState,
					"Button 'Next' on welcome dialog.",
					"itgenmsi778");

				WixDI.ShellGoNext(
					base.SessionState );
			}
			catch (Exception error)
			{
				LogUtility.LogLine(
					base.SessionState,
					String.Format("Next button failed on welcome dialog: {0}",
						error),
					"itgenmsj480");
			}
		}

		/// <summary>
		/// Same pattern as Next, using ShellGoPrev, with failures logged under itgenmsj479.
		/// </summary>
		private void backButton_click(object sender, EventArgs e)
		{
			try
			{
				LogUtility.LogLine(
					base.SessionState,
					"Button 'Back' on welcome dialog.",
					"itgenmsi779");

				WixDI.ShellGoPrev(
					base.SessionState );
			}
			catch (Exception error)
			{
				LogUtility.LogLine(
					base.SessionState,
					String.Format(
						"Back button failed on welcome dialog: {0}",
						error),
					"itgenmsj479");
			}
		}

		/// <summary>
		/// Builds a details box in this order: product name, version and build, product code,
		/// author and creation time, then user, IPv6, country, time zone and Draretro. After those
		/// come the optional mail lines and one required-or-optional line for each visible form
		/// field.
		/// </summary>
		private void versionLink_Clicked(object sender, LinkLabelLinkClickedEventArgs e)
		{
			try
			{
				LogUtility.LogLine(
					base.SessionState,
					"Button 'Version' on welcome dialog.",
					"itgenmsi780");

				// 500 is only the initial capacity; the builder grows as needed.
				StringBuilder sb = new StringBuilder(500);
				sb.AppendLine(WixDI.GetProductName(base.SessionState));
				sb.AppendFormat(string.Format(Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_version_par1"), WixDI.GetProductVersion(base.SessionState)));
				sb.AppendLine();
				sb.AppendFormat(string.Format(Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_build_par1"), WixDI.GetBuildNumber(base.SessionState)));
				sb.AppendLine();
				sb.AppendLine();
				sb.Append(string.Format(Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_code_par1"), WixDI.GetProductCode(base.SessionState)));
				sb.AppendLine();
				sb.AppendLine();
				sb.Append(string.Format(Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_author_par1"), WixDI.GetDatabaseSummaryInfoAuthor(base.SessionState)));
				sb.AppendLine();
				sb.Append(string.Format(Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_created_par1"), WixDI.GetDatabaseSummaryInfoCreateTime(base.SessionState)));
				sb.AppendLine();
				sb.AppendLine();
				sb.Append(string.Format(Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_user_par1"), StaticValues.NonElevatedUserName));
				sb.AppendLine();
				sb.Append(string.Format(Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_ipv6_par1"), StaticValues.IpAddressV6));
				sb.AppendLine();
				sb.Append(string.Format(Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_country_par1"), StaticValues.CountryIsoCode));
				sb.AppendLine();
				sb.Append(string.Format(Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_time_zone_par1"), StaticValues.TimeZone));
				sb.AppendLine();
				sb.Append(string.Format(Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_draretro_par1"), StaticValues.Draretro));
				sb.AppendLine();

				// The null-conditional access lets a missing OfficeUserInformation skip this line,
				// the same as an empty address.
				if (!String.IsNullOrEmpty(StaticValues.OfficeUserInformation?.EmailAddress))
				{
					sb.Append(string.Format(Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_off_user_par1"), StaticValues.OfficeUserInformation?.EmailAddress));
					sb.AppendLine();
				}

				var otherEmailAddresses = StaticValues.DiscoveredEmailAddressesCsv;
				if (!String.IsNullOrEmpty(otherEmailAddresses))
				{
					sb.Append(string.Format(Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_emailads_par1"), otherEmailAddresses));
					sb.AppendLine();
				}

				// A null visibility or requirement counts as true. Unknown settings therefore list
				// the field as visible and required, and the same rule holds for the first name,
				// last name and phone blocks below.
				if (StaticValues.IsEmailAddressVisible ?? true)
				{
					if (StaticValues.IsEmailAddressRequired ?? true)
					{
						sb.AppendLine(Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_email_req_dot"));
					} else
					{
						sb.AppendLine(Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_email_opt_dot"));
					}
				}

				if (StaticValues.IsFirstNameVisible ?? true)
				{
					if (StaticValues.IsFirstNameRequired ?? true)
					{
						sb.AppendLine(Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_fname_req_dot"));
					}
					else
					{
						sb.AppendLine(Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_fname_opt_dot"));
					}
				}

				if (StaticValues.IsLastNameVisible ?? true)
				{
					if (StaticValues.IsLastNameRequired ?? true)
					{
						sb.AppendLine(Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_lname_req_dot"));
					}
					else
					{
						sb.AppendLine(Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_lname_opt_dot"));
					}
				}

				if (StaticValues.IsPhoneNumberVisible ?? true)
				{
					if (StaticValues.IsPhoneNumberRequired ?? true)
					{
						sb.AppendLine(Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_phone_req_dot"));
					} else
					{
						sb.AppendLine(Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_phone_opt_dot"));
					}
				}
				// Passing this as the owner keeps the box in front of the dialog.
				System.Windows.Forms.MessageBox.Show(
					this,
					sb.ToString(),
					Translations.GetTranslationOfKey(SessionState, this.StaticValues, "fenladex_msi_version_info"));
			}
			catch (Exception error)
			{
				LogUtility.LogLine(
					base.SessionState,
					String.Format("Version label button failed on welcome dialog: {0}",
						error),
					"itgenmsj483");
			}
		}

		/// <summary>
		/// Delegates to the BannerImageLoader instance with the session and StaticValues. Failures
		/// are logged under itgenmsj482.
		/// </summary>
		private void supportButton_Click(object sender, EventArgs e)
		{
			try
			{
				LogUtility.LogLine(
					base.SessionState,
					"Button 'Support' on welcome dialog.",
					"itgenmsi781");

				BannerImageLoader.GetInstance().OpenMsiSupportUrl(SessionState, StaticValues);
			}
			catch (Exception error)
			{
				LogUtility.LogLine(
					base.SessionState,
					String.Format("Support button failed on welcome dialog: {0}",
						error),
					"itgenmsj482");
			}
		}

		#region Controls

		/// <summary>
		/// Dispose releases this container when it is non-null. The other fields are the controls
		/// built in InitializeComponent.
		/// </summary>
		private IContainer components;
		/// <summary>
		/// The left picture; its bitmap's aspect ratio sets its own width and the text panel's
		/// position in AdjustLayout.
		/// </summary>
		private PictureBox image;
		private Panel imgPanel;
		private Button backButton;
		private Button cancelButton;
		private Button nextButton;
		private Label welcomeTitleLabel;
		private Label welcomeDescription;
		private Label copyrightLabel;
		private LinkLabel versionLabel;
		private Panel bottomPanel;
		private Panel bottomBorder;
		private TableLayoutPanel textPanel;
		private TableLayoutPanel bottomButtonPanel;
		private Button supportButton;
		#endregion
	}
}
