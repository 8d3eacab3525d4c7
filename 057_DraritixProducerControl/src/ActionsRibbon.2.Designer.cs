using Helpers.Conversions;
using Microsoft.Office.Tools.Ribbon;

namespace Draritix.Producer.Control
{
    public partial class ActionsRibbon : RibbonBase
    {
        private void BuildRibbon()
        {
            this.MainTab = this.Factory.CreateRibbonTab();
            this.ExtrasSecondaryGroup = this.Factory.CreateRibbonGroup();
            this.ConnectButton = this.Factory.CreateRibbonButton();
            this.ConnectGroup = this.Factory.CreateRibbonGroup();
            this.ExportSplitButton = this.Factory.CreateRibbonSplitButton();
            this.HistoryForwardButton = this.Factory.CreateRibbonButton();
            this.HistoryBackButton = this.Factory.CreateRibbonButton();
            this.HistoryClearButton = this.Factory.CreateRibbonButton();
            this.HistoryExportButton = this.Factory.CreateRibbonButton();
            this.LicenseButton = this.Factory.CreateRibbonButton();
            this.ExportGroup = this.Factory.CreateRibbonGroup();
            this.ExportExcelButton = this.Factory.CreateRibbonButton();
            this.SettingsGroup = this.Factory.CreateRibbonGroup();
            this.StatusLabel = this.Factory.CreateRibbonLabel();
            this.VersionLabel = this.Factory.CreateRibbonLabel();
            this.FeedbackButton = this.Factory.CreateRibbonButton();
            this.HelpGroup = this.Factory.CreateRibbonGroup();
            this.HelpButton = this.Factory.CreateRibbonButton();
            this.AboutButton = this.Factory.CreateRibbonButton();
            this.ExtrasGroup = this.Factory.CreateRibbonGroup();
            this.ExtrasButton = this.Factory.CreateRibbonButton();
            this.ActionsGroup = this.Factory.CreateRibbonGroup();
            this.DiagnosticsLogButton = this.Factory.CreateRibbonButton();
            this.DiagnosticsTraceButton = this.Factory.CreateRibbonButton();
            this.DiagnosticsDumpButton = this.Factory.CreateRibbonButton();
            this.DiagnosticsClearButton = this.Factory.CreateRibbonButton();
            this.DiagnosticsCheckButton = this.Factory.CreateRibbonButton();
            this.DiagnosticsReportButton = this.Factory.CreateRibbonButton();
            this.DiagnosticsHelpButton = this.Factory.CreateRibbonButton();
            this.DiagnosticsSendButton = this.Factory.CreateRibbonButton();
            this.DiagnosticsTestButton = this.Factory.CreateRibbonButton();
            this.DiagnosticsCopyButton = this.Factory.CreateRibbonButton();
            this.ObjectsGroup = this.Factory.CreateRibbonGroup();
            this.HistorySplitButton = this.Factory.CreateRibbonSplitButton();
            this.ExtrasSecondaryButton = this.Factory.CreateRibbonButton();
            this.RefreshButton = this.Factory.CreateRibbonButton();
            this.SupportButton = this.Factory.CreateRibbonButton();
            this.QueryGroup = this.Factory.CreateRibbonGroup();
            this.QuerySplitButton = this.Factory.CreateRibbonSplitButton();
            this.RunQueryButton = this.Factory.CreateRibbonButton();
            this.StopQueryButton = this.Factory.CreateRibbonButton();
            this.SaveQueryButton = this.Factory.CreateRibbonButton();
            this.LoadQueryButton = this.Factory.CreateRibbonButton();
            this.SecondaryTab = this.Factory.CreateRibbonTab();
            this.FilterGroup = this.Factory.CreateRibbonGroup();
            this.FilterToggle = this.Factory.CreateRibbonToggleButton();
            this.FilterAddButton = this.Factory.CreateRibbonButton();
            this.FilterRemoveButton = this.Factory.CreateRibbonButton();
            this.FilterClearButton = this.Factory.CreateRibbonButton();
            this.FilterApplyButton = this.Factory.CreateRibbonButton();
            this.FilterEditButton = this.Factory.CreateRibbonButton();
            this.HistoryGroup = this.Factory.CreateRibbonGroup();
            this.FilterSaveButton = this.Factory.CreateRibbonButton();
            this.FilterLoadButton = this.Factory.CreateRibbonButton();
            this.ToolsGroup = this.Factory.CreateRibbonGroup();
            this.ToolsLabel = this.Factory.CreateRibbonLabel();
            this.ToolsHintLabel = this.Factory.CreateRibbonLabel();
            this.ToolsNoteLabel = this.Factory.CreateRibbonLabel();
            this.TemplatesGroup = this.Factory.CreateRibbonGroup();
            this.TemplatesLabel = this.Factory.CreateRibbonLabel();
            this.TemplatesHintLabel = this.Factory.CreateRibbonLabel();
            this.TemplatesNoteLabel = this.Factory.CreateRibbonLabel();
            this.OptionsGroup = this.Factory.CreateRibbonGroup();
            this.AutoRefreshToggle = this.Factory.CreateRibbonToggleButton();
            this.OptionsButton = this.Factory.CreateRibbonButton();
            this.ResetButton = this.Factory.CreateRibbonButton();
            this.ApplyButton = this.Factory.CreateRibbonButton();
            this.ObjectsMenu = this.Factory.CreateRibbonMenu();
            this.ExportCsvButton = this.Factory.CreateRibbonButton();

            this.MainTab.SuspendLayout();
            this.ExtrasSecondaryGroup.SuspendLayout();
            this.ConnectGroup.SuspendLayout();
            this.ExportGroup.SuspendLayout();
            this.SettingsGroup.SuspendLayout();
            this.HelpGroup.SuspendLayout();
            this.ExtrasGroup.SuspendLayout();
            this.ActionsGroup.SuspendLayout();
            this.ObjectsGroup.SuspendLayout();
            this.QueryGroup.SuspendLayout();
            this.SecondaryTab.SuspendLayout();
            this.FilterGroup.SuspendLayout();
            this.HistoryGroup.SuspendLayout();
            this.ToolsGroup.SuspendLayout();
            this.TemplatesGroup.SuspendLayout();
            this.OptionsGroup.SuspendLayout();

            // MainTab
            this.MainTab.Groups.Add(this.ExtrasSecondaryGroup);
            this.MainTab.Groups.Add(this.ConnectGroup);
            this.MainTab.Groups.Add(this.ExportGroup);
            this.MainTab.Groups.Add(this.SettingsGroup);
            this.MainTab.Groups.Add(this.HelpGroup);
            this.MainTab.Groups.Add(this.ExtrasGroup);
            this.MainTab.Groups.Add(this.ActionsGroup);
            this.MainTab.Groups.Add(this.ObjectsGroup);
            this.MainTab.Groups.Add(this.QueryGroup);
            this.MainTab.KeyTip = StringConstants.Get(2669);
            this.MainTab.Label = StringConstants.Get(2672);
            this.MainTab.Name = StringConstants.Get(2707);

            // ExtrasSecondaryGroup
            this.ExtrasSecondaryGroup.Items.Add(this.ConnectButton);
            this.ExtrasSecondaryGroup.Label = StringConstants.Get(2728);
            this.ExtrasSecondaryGroup.Name = StringConstants.Get(2767);

            // ConnectButton
            this.ConnectButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2512);
            this.ConnectButton.Description = StringConstants.Get(2814);
            this.ConnectButton.KeyTip = StringConstants.Get(2883);
            this.ConnectButton.Label = StringConstants.Get(2886);
            this.ConnectButton.Name = StringConstants.Get(2951);
            this.ConnectButton.OfficeImageId = StringConstants.Get(2992);
            this.ConnectButton.ShowImage = IntegerConstants.Get(2516) != 0;
            this.ConnectButton.Click += new RibbonControlEventHandler(this.OpenTemplateFromDms);

            // ConnectGroup
            this.ConnectGroup.Items.Add(this.ExportSplitButton);
            this.ConnectGroup.Items.Add(this.LicenseButton);
            this.ConnectGroup.Label = StringConstants.Get(3009);
            this.ConnectGroup.Name = StringConstants.Get(3040);

            // ExportSplitButton
            this.ExportSplitButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2520);
            this.ExportSplitButton.Image = ButtonImages.synchronize_32;
            this.ExportSplitButton.Items.Add(this.HistoryForwardButton);
            this.ExportSplitButton.Items.Add(this.HistoryBackButton);
            this.ExportSplitButton.Items.Add(this.HistoryClearButton);
            this.ExportSplitButton.Items.Add(this.HistoryExportButton);
            this.ExportSplitButton.ItemSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2524);
            this.ExportSplitButton.KeyTip = StringConstants.Get(3081);
            this.ExportSplitButton.Label = StringConstants.Get(3084);
            this.ExportSplitButton.Name = StringConstants.Get(3093);
            this.ExportSplitButton.OfficeImageId = StringConstants.Get(3114);
            this.ExportSplitButton.Click += new RibbonControlEventHandler(this.OnSynchronizeClick);

            // HistoryForwardButton
            this.HistoryForwardButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2528);
            this.HistoryForwardButton.Image = ButtonImages.upload_48;
            this.HistoryForwardButton.KeyTip = StringConstants.Get(3147);
            this.HistoryForwardButton.Label = StringConstants.Get(3150);
            this.HistoryForwardButton.Name = StringConstants.Get(3173);
            this.HistoryForwardButton.ShowImage = IntegerConstants.Get(2532) != 0;
            this.HistoryForwardButton.Click += new RibbonControlEventHandler(this.OnUploadClick);

            // HistoryBackButton
            this.HistoryBackButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2536);
            this.HistoryBackButton.Image = ButtonImages.download_48;
            this.HistoryBackButton.KeyTip = StringConstants.Get(3214);
            this.HistoryBackButton.Label = StringConstants.Get(3217);
            this.HistoryBackButton.Name = StringConstants.Get(3244);
            this.HistoryBackButton.ShowImage = IntegerConstants.Get(2540) != 0;
            this.HistoryBackButton.Click += new RibbonControlEventHandler(this.OnDownloadClick);

            // HistoryClearButton
            this.HistoryClearButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2544);
            this.HistoryClearButton.Image = ButtonImages.download_empty_48;
            this.HistoryClearButton.KeyTip = StringConstants.Get(3289);
            this.HistoryClearButton.Label = StringConstants.Get(3292);
            this.HistoryClearButton.Name = StringConstants.Get(3333);
            this.HistoryClearButton.ShowImage = IntegerConstants.Get(2548) != 0;
            this.HistoryClearButton.Click += new RibbonControlEventHandler(this.PublishToNewModel);

            // HistoryExportButton
            this.HistoryExportButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2552);
            this.HistoryExportButton.Image = ButtonImages.download_empty_48;
            this.HistoryExportButton.KeyTip = StringConstants.Get(3380);
            this.HistoryExportButton.Label = StringConstants.Get(3383);
            this.HistoryExportButton.Name = StringConstants.Get(3430);
            this.HistoryExportButton.ShowImage = IntegerConstants.Get(2556) != 0;
            this.HistoryExportButton.Click += new RibbonControlEventHandler(this.RemoveFactsFromModel);

            // LicenseButton
            this.LicenseButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2560);
            this.LicenseButton.Image = ButtonImages.pending_change_32;
            this.LicenseButton.KeyTip = StringConstants.Get(3289);
            this.LicenseButton.Label = StringConstants.Get(3485);
            this.LicenseButton.Name = StringConstants.Get(3516);
            this.LicenseButton.ShowImage = IntegerConstants.Get(2564) != 0;
            this.LicenseButton.Click += new RibbonControlEventHandler(this.OnPendingChangesClick);

            // ExportGroup
            this.ExportGroup.Items.Add(this.ExportExcelButton);
            this.ExportGroup.Label = StringConstants.Get(3557);
            this.ExportGroup.Name = StringConstants.Get(3578);

            // ExportExcelButton
            this.ExportExcelButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2568);
            this.ExportExcelButton.Image = ButtonImages.publish_32;
            this.ExportExcelButton.KeyTip = StringConstants.Get(3289);
            this.ExportExcelButton.Label = StringConstants.Get(3609);
            this.ExportExcelButton.Name = StringConstants.Get(3624);
            this.ExportExcelButton.ShowImage = IntegerConstants.Get(2572) != 0;
            this.ExportExcelButton.Click += new RibbonControlEventHandler(this.PublishWorkbook);

            // SettingsGroup
            this.SettingsGroup.Items.Add(this.StatusLabel);
            this.SettingsGroup.Items.Add(this.VersionLabel);
            this.SettingsGroup.Items.Add(this.FeedbackButton);
            this.SettingsGroup.KeyTip = StringConstants.Get(3651);
            this.SettingsGroup.Label = StringConstants.Get(3654);
            this.SettingsGroup.Name = StringConstants.Get(3689);

            // StatusLabel
            this.StatusLabel.Label = StringConstants.Get(3732);
            this.StatusLabel.Name = StringConstants.Get(3751);

            // VersionLabel
            this.VersionLabel.Label = StringConstants.Get(3780);
            this.VersionLabel.Name = StringConstants.Get(3801);

            // FeedbackButton
            this.FeedbackButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2576);
            this.FeedbackButton.Image = ButtonImages.parameter_32;
            this.FeedbackButton.KeyTip = StringConstants.Get(3289);
            this.FeedbackButton.Label = StringConstants.Get(3834);
            this.FeedbackButton.Name = StringConstants.Get(3865);
            this.FeedbackButton.ShowImage = IntegerConstants.Get(2580) != 0;
            this.FeedbackButton.Click += new RibbonControlEventHandler(this.EditParameters);

            // HelpGroup
            this.HelpGroup.Items.Add(this.HelpButton);
            this.HelpGroup.Items.Add(this.AboutButton);
            this.HelpGroup.KeyTip = StringConstants.Get(3906);
            this.HelpGroup.Label = StringConstants.Get(3909);
            this.HelpGroup.Name = StringConstants.Get(3936);

            // HelpButton
            this.HelpButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2584);
            this.HelpButton.KeyTip = StringConstants.Get(3971);
            this.HelpButton.Label = StringConstants.Get(3974);
            this.HelpButton.Name = StringConstants.Get(3989);
            this.HelpButton.OfficeImageId = StringConstants.Get(4014);
            this.HelpButton.ShowImage = IntegerConstants.Get(2588) != 0;
            this.HelpButton.Click += new RibbonControlEventHandler(this.OnBlockVersionClick);

            // AboutButton
            this.AboutButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2592);
            this.AboutButton.KeyTip = StringConstants.Get(3380);
            this.AboutButton.Label = StringConstants.Get(4055);
            this.AboutButton.Name = StringConstants.Get(4076);
            this.AboutButton.OfficeImageId = StringConstants.Get(4107);
            this.AboutButton.ShowImage = IntegerConstants.Get(2596) != 0;
            this.AboutButton.Click += new RibbonControlEventHandler(this.OnSelectionVersionClick);

            // ExtrasGroup
            this.ExtrasGroup.Items.Add(this.ExtrasButton);
            this.ExtrasGroup.KeyTip = StringConstants.Get(4166);
            this.ExtrasGroup.Label = StringConstants.Get(4169);
            this.ExtrasGroup.Name = StringConstants.Get(4196);

            // ExtrasButton
            this.ExtrasButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2600);
            this.ExtrasButton.Image = ButtonImages.choose_value_32;
            this.ExtrasButton.KeyTip = StringConstants.Get(4231);
            this.ExtrasButton.Label = StringConstants.Get(4234);
            this.ExtrasButton.Name = StringConstants.Get(4263);
            this.ExtrasButton.ShowImage = IntegerConstants.Get(2604) != 0;
            this.ExtrasButton.Click += new RibbonControlEventHandler(this.OnChooseFieldValueClick);

            // ActionsGroup
            this.ActionsGroup.Items.Add(this.DiagnosticsLogButton);
            this.ActionsGroup.Items.Add(this.DiagnosticsTraceButton);
            this.ActionsGroup.Items.Add(this.DiagnosticsDumpButton);
            this.ActionsGroup.Items.Add(this.DiagnosticsClearButton);
            this.ActionsGroup.Items.Add(this.DiagnosticsCheckButton);
            this.ActionsGroup.Items.Add(this.DiagnosticsReportButton);
            this.ActionsGroup.Items.Add(this.DiagnosticsHelpButton);
            this.ActionsGroup.Items.Add(this.DiagnosticsSendButton);
            this.ActionsGroup.Items.Add(this.DiagnosticsTestButton);
            this.ActionsGroup.Items.Add(this.DiagnosticsCopyButton);
            this.ActionsGroup.KeyTip = StringConstants.Get(4231);
            this.ActionsGroup.Label = StringConstants.Get(4308);
            this.ActionsGroup.Name = StringConstants.Get(4321);
            this.ActionsGroup.Visible = IntegerConstants.Get(2608) != 0;

            // DiagnosticsLogButton
            this.DiagnosticsLogButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2612);
            this.DiagnosticsLogButton.Label = StringConstants.Get(4360);
            this.DiagnosticsLogButton.Name = StringConstants.Get(4377);
            this.DiagnosticsLogButton.ShowImage = IntegerConstants.Get(2616) != 0;
            this.DiagnosticsLogButton.Visible = IntegerConstants.Get(2620) != 0;
            this.DiagnosticsLogButton.Click += new RibbonControlEventHandler(this.DispatchButtonClick);

            // DiagnosticsTraceButton
            this.DiagnosticsTraceButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2624);
            this.DiagnosticsTraceButton.Label = StringConstants.Get(4404);
            this.DiagnosticsTraceButton.Name = StringConstants.Get(4421);
            this.DiagnosticsTraceButton.ShowImage = IntegerConstants.Get(2628) != 0;
            this.DiagnosticsTraceButton.Visible = IntegerConstants.Get(2632) != 0;
            this.DiagnosticsTraceButton.Click += new RibbonControlEventHandler(this.DispatchButtonClick);

            // DiagnosticsDumpButton
            this.DiagnosticsDumpButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2636);
            this.DiagnosticsDumpButton.Label = StringConstants.Get(4448);
            this.DiagnosticsDumpButton.Name = StringConstants.Get(4465);
            this.DiagnosticsDumpButton.ShowImage = IntegerConstants.Get(2640) != 0;
            this.DiagnosticsDumpButton.Visible = IntegerConstants.Get(2644) != 0;
            this.DiagnosticsDumpButton.Click += new RibbonControlEventHandler(this.DispatchButtonClick);

            // DiagnosticsClearButton
            this.DiagnosticsClearButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2648);
            this.DiagnosticsClearButton.Label = StringConstants.Get(4492);
            this.DiagnosticsClearButton.Name = StringConstants.Get(4509);
            this.DiagnosticsClearButton.ShowImage = IntegerConstants.Get(2652) != 0;
            this.DiagnosticsClearButton.Visible = IntegerConstants.Get(2656) != 0;
            this.DiagnosticsClearButton.Click += new RibbonControlEventHandler(this.DispatchButtonClick);

            // DiagnosticsCheckButton
            this.DiagnosticsCheckButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2660);
            this.DiagnosticsCheckButton.Label = StringConstants.Get(4536);
            this.DiagnosticsCheckButton.Name = StringConstants.Get(4553);
            this.DiagnosticsCheckButton.ShowImage = IntegerConstants.Get(2664) != 0;
            this.DiagnosticsCheckButton.Visible = IntegerConstants.Get(2668) != 0;
            this.DiagnosticsCheckButton.Click += new RibbonControlEventHandler(this.DispatchButtonClick);

            // DiagnosticsReportButton
            this.DiagnosticsReportButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2672);
            this.DiagnosticsReportButton.Label = StringConstants.Get(4580);
            this.DiagnosticsReportButton.Name = StringConstants.Get(4597);
            this.DiagnosticsReportButton.ShowImage = IntegerConstants.Get(2676) != 0;
            this.DiagnosticsReportButton.Visible = IntegerConstants.Get(2680) != 0;
            this.DiagnosticsReportButton.Click += new RibbonControlEventHandler(this.DispatchButtonClick);

            // DiagnosticsHelpButton
            this.DiagnosticsHelpButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2684);
            this.DiagnosticsHelpButton.Label = StringConstants.Get(4624);
            this.DiagnosticsHelpButton.Name = StringConstants.Get(4641);
            this.DiagnosticsHelpButton.ShowImage = IntegerConstants.Get(2688) != 0;
            this.DiagnosticsHelpButton.Visible = IntegerConstants.Get(2692) != 0;
            this.DiagnosticsHelpButton.Click += new RibbonControlEventHandler(this.DispatchButtonClick);

            // DiagnosticsSendButton
            this.DiagnosticsSendButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2696);
            this.DiagnosticsSendButton.Label = StringConstants.Get(4668);
            this.DiagnosticsSendButton.Name = StringConstants.Get(4685);
            this.DiagnosticsSendButton.ShowImage = IntegerConstants.Get(2700) != 0;
            this.DiagnosticsSendButton.Visible = IntegerConstants.Get(2704) != 0;
            this.DiagnosticsSendButton.Click += new RibbonControlEventHandler(this.DispatchButtonClick);

            // DiagnosticsTestButton
            this.DiagnosticsTestButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2708);
            this.DiagnosticsTestButton.Label = StringConstants.Get(4712);
            this.DiagnosticsTestButton.Name = StringConstants.Get(4729);
            this.DiagnosticsTestButton.ShowImage = IntegerConstants.Get(2712) != 0;
            this.DiagnosticsTestButton.Visible = IntegerConstants.Get(2716) != 0;
            this.DiagnosticsTestButton.Click += new RibbonControlEventHandler(this.DispatchButtonClick);

            // DiagnosticsCopyButton
            this.DiagnosticsCopyButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2720);
            this.DiagnosticsCopyButton.Label = StringConstants.Get(4756);
            this.DiagnosticsCopyButton.Name = StringConstants.Get(4775);
            this.DiagnosticsCopyButton.ShowImage = IntegerConstants.Get(2724) != 0;
            this.DiagnosticsCopyButton.Visible = IntegerConstants.Get(2728) != 0;
            this.DiagnosticsCopyButton.Click += new RibbonControlEventHandler(this.DispatchButtonClick);

            // ObjectsGroup
            this.ObjectsGroup.Items.Add(this.HistorySplitButton);
            this.ObjectsGroup.Items.Add(this.SupportButton);
            this.ObjectsGroup.KeyTip = StringConstants.Get(4231);
            this.ObjectsGroup.Label = StringConstants.Get(4804);
            this.ObjectsGroup.Name = StringConstants.Get(4825);

            // HistorySplitButton
            this.HistorySplitButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2732);
            this.HistorySplitButton.Image = ButtonImages.connect_32;
            this.HistorySplitButton.Items.Add(this.ExtrasSecondaryButton);
            this.HistorySplitButton.Items.Add(this.RefreshButton);
            this.HistorySplitButton.ItemSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2736);
            this.HistorySplitButton.KeyTip = StringConstants.Get(4231);
            this.HistorySplitButton.Label = StringConstants.Get(4856);
            this.HistorySplitButton.Name = StringConstants.Get(4871);
            this.HistorySplitButton.Click += new RibbonControlEventHandler(this.OnConnectClick);

            // ExtrasSecondaryButton
            this.ExtrasSecondaryButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2740);
            this.ExtrasSecondaryButton.Image = ButtonImages.disconnect_32;
            this.ExtrasSecondaryButton.Label = StringConstants.Get(4908);
            this.ExtrasSecondaryButton.Name = StringConstants.Get(4937);
            this.ExtrasSecondaryButton.ShowImage = IntegerConstants.Get(2744) != 0;
            this.ExtrasSecondaryButton.Click += new RibbonControlEventHandler(this.OnDisconnectClick);

            // RefreshButton
            this.RefreshButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2748);
            this.RefreshButton.Image = ButtonImages.settings_32;
            this.RefreshButton.KeyTip = StringConstants.Get(4231);
            this.RefreshButton.Label = StringConstants.Get(4970);
            this.RefreshButton.Name = StringConstants.Get(5003);
            this.RefreshButton.ShowImage = IntegerConstants.Get(2752) != 0;
            this.RefreshButton.Click += new RibbonControlEventHandler(this.OnSettingsClick);

            // SupportButton
            this.SupportButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2756);
            this.SupportButton.Image = ButtonImages.preferences_32;
            this.SupportButton.Label = StringConstants.Get(5042);
            this.SupportButton.Name = StringConstants.Get(5065);
            this.SupportButton.ShowImage = IntegerConstants.Get(2760) != 0;
            this.SupportButton.Click += new RibbonControlEventHandler(this.OnPreferencesClick);

            // QueryGroup
            this.QueryGroup.Items.Add(this.QuerySplitButton);
            this.QueryGroup.Label = StringConstants.Get(5104);
            this.QueryGroup.Name = StringConstants.Get(5113);

            // QuerySplitButton
            this.QuerySplitButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2764);
            this.QuerySplitButton.Image = ButtonImages.help_32;
            this.QuerySplitButton.Items.Add(this.RunQueryButton);
            this.QuerySplitButton.Items.Add(this.StopQueryButton);
            this.QuerySplitButton.Items.Add(this.SaveQueryButton);
            this.QuerySplitButton.Items.Add(this.LoadQueryButton);
            this.QuerySplitButton.KeyTip = StringConstants.Get(5132);
            this.QuerySplitButton.Label = StringConstants.Get(5104);
            this.QuerySplitButton.Name = StringConstants.Get(5135);
            this.QuerySplitButton.Click += new RibbonControlEventHandler(this.OnHelpClick);

            // RunQueryButton
            this.RunQueryButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2768);
            this.RunQueryButton.Image = Draritix.Producer.Windows.Forms.Properties.Resources.url;
            this.RunQueryButton.KeyTip = StringConstants.Get(5166);
            this.RunQueryButton.Label = StringConstants.Get(5169);
            this.RunQueryButton.Name = StringConstants.Get(5204);
            this.RunQueryButton.ShowImage = IntegerConstants.Get(2772) != 0;
            this.RunQueryButton.Click += new RibbonControlEventHandler(this.OnWebsiteClick);

            // StopQueryButton
            this.StopQueryButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2776);
            this.StopQueryButton.Image = ButtonImages.diagnostics_16;
            this.StopQueryButton.KeyTip = StringConstants.Get(3214);
            this.StopQueryButton.Label = StringConstants.Get(5239);
            this.StopQueryButton.Name = StringConstants.Get(5268);
            this.StopQueryButton.ShowImage = IntegerConstants.Get(2780) != 0;
            this.StopQueryButton.Click += new RibbonControlEventHandler(this.OnDiagnosticsClick);

            // SaveQueryButton
            this.SaveQueryButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2784);
            this.SaveQueryButton.Image = ButtonImages.feedback_16;
            this.SaveQueryButton.KeyTip = StringConstants.Get(3906);
            this.SaveQueryButton.Label = StringConstants.Get(5303);
            this.SaveQueryButton.Name = StringConstants.Get(5336);
            this.SaveQueryButton.ShowImage = IntegerConstants.Get(2788) != 0;
            this.SaveQueryButton.Click += new RibbonControlEventHandler(this.OnFeedbackClick);

            // LoadQueryButton
            this.LoadQueryButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2792);
            this.LoadQueryButton.Image = ButtonImages.about_32;
            this.LoadQueryButton.KeyTip = StringConstants.Get(3971);
            this.LoadQueryButton.Label = StringConstants.Get(5365);
            this.LoadQueryButton.Name = StringConstants.Get(5382);
            this.LoadQueryButton.ShowImage = IntegerConstants.Get(2796) != 0;
            this.LoadQueryButton.Click += new RibbonControlEventHandler(this.ShowSettingsDialog);

            // SecondaryTab
            this.SecondaryTab.Groups.Add(this.FilterGroup);
            this.SecondaryTab.Groups.Add(this.HistoryGroup);
            this.SecondaryTab.Groups.Add(this.ToolsGroup);
            this.SecondaryTab.Groups.Add(this.TemplatesGroup);
            this.SecondaryTab.Groups.Add(this.OptionsGroup);
            this.SecondaryTab.Label = StringConstants.Get(5405);
            this.SecondaryTab.Name = StringConstants.Get(5428);

            // FilterGroup
            this.FilterGroup.Items.Add(this.FilterToggle);
            this.FilterGroup.Items.Add(this.FilterAddButton);
            this.FilterGroup.Items.Add(this.FilterRemoveButton);
            this.FilterGroup.Items.Add(this.FilterClearButton);
            this.FilterGroup.Items.Add(this.FilterApplyButton);
            this.FilterGroup.Items.Add(this.FilterEditButton);
            this.FilterGroup.Label = StringConstants.Get(5453);
            this.FilterGroup.Name = StringConstants.Get(5466);

            // FilterToggle
            this.FilterToggle.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2800);
            this.FilterToggle.KeyTip = StringConstants.Get(3214);
            this.FilterToggle.Label = StringConstants.Get(5489);
            this.FilterToggle.Name = StringConstants.Get(5512);
            this.FilterToggle.OfficeImageId = StringConstants.Get(5557);
            this.FilterToggle.ShowImage = IntegerConstants.Get(2804) != 0;
            this.FilterToggle.Click += new RibbonControlEventHandler(this.OnFilterToggleClick);

            // FilterAddButton
            this.FilterAddButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2808);
            this.FilterAddButton.Image = ButtonImages.edit_model_32;
            this.FilterAddButton.KeyTip = StringConstants.Get(5578);
            this.FilterAddButton.Label = StringConstants.Get(5581);
            this.FilterAddButton.Name = StringConstants.Get(5602);
            this.FilterAddButton.ShowImage = IntegerConstants.Get(2812) != 0;
            this.FilterAddButton.Click += new RibbonControlEventHandler(this.OnEditModelClick);

            // FilterRemoveButton
            this.FilterRemoveButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2816);
            this.FilterRemoveButton.Image = ButtonImages.check_database_32;
            this.FilterRemoveButton.KeyTip = StringConstants.Get(5633);
            this.FilterRemoveButton.Label = StringConstants.Get(5636);
            this.FilterRemoveButton.Name = StringConstants.Get(5665);
            this.FilterRemoveButton.ShowImage = IntegerConstants.Get(2820) != 0;
            this.FilterRemoveButton.Click += new RibbonControlEventHandler(this.OnCheckDatabaseClick);

            // FilterClearButton
            this.FilterClearButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2824);
            this.FilterClearButton.Image = ButtonImages.convert_to_excel_addin_32;
            this.FilterClearButton.KeyTip = StringConstants.Get(5704);
            this.FilterClearButton.Label = StringConstants.Get(5707);
            this.FilterClearButton.Name = StringConstants.Get(5740);
            this.FilterClearButton.ShowImage = IntegerConstants.Get(2828) != 0;
            this.FilterClearButton.Click += new RibbonControlEventHandler(this.OnConvertToAddInClick);

            // FilterApplyButton
            this.FilterApplyButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2832);
            this.FilterApplyButton.Image = ButtonImages.upgrade_database_32;
            this.FilterApplyButton.KeyTip = StringConstants.Get(3147);
            this.FilterApplyButton.Label = StringConstants.Get(5783);
            this.FilterApplyButton.Name = StringConstants.Get(5816);
            this.FilterApplyButton.ShowImage = IntegerConstants.Get(2836) != 0;
            this.FilterApplyButton.Click += new RibbonControlEventHandler(this.OnUpgradeDatabaseClick);

            // FilterEditButton
            this.FilterEditButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2840);
            this.FilterEditButton.Image = ButtonImages.remove_excel_addin_32;
            this.FilterEditButton.KeyTip = StringConstants.Get(3380);
            this.FilterEditButton.Label = StringConstants.Get(5873);
            this.FilterEditButton.Name = StringConstants.Get(5904);
            this.FilterEditButton.ShowImage = IntegerConstants.Get(2844) != 0;
            this.FilterEditButton.Click += new RibbonControlEventHandler(this.OnRemoveAddInClick);

            // HistoryGroup
            this.HistoryGroup.Items.Add(this.FilterSaveButton);
            this.HistoryGroup.Items.Add(this.FilterLoadButton);
            this.HistoryGroup.Label = StringConstants.Get(5945);
            this.HistoryGroup.Name = StringConstants.Get(5956);

            // FilterSaveButton
            this.FilterSaveButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2848);
            this.FilterSaveButton.Image = ButtonImages.sql_query_32;
            this.FilterSaveButton.KeyTip = StringConstants.Get(5977);
            this.FilterSaveButton.Label = StringConstants.Get(5980);
            this.FilterSaveButton.Name = StringConstants.Get(6001);
            this.FilterSaveButton.ShowImage = IntegerConstants.Get(2852) != 0;
            this.FilterSaveButton.Click += new RibbonControlEventHandler(this.OnSqlQueryClick);

            // FilterLoadButton
            this.FilterLoadButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2856);
            this.FilterLoadButton.Image = ButtonImages.studio_32;
            this.FilterLoadButton.KeyTip = StringConstants.Get(3081);
            this.FilterLoadButton.Label = StringConstants.Get(6032);
            this.FilterLoadButton.Name = StringConstants.Get(6045);
            this.FilterLoadButton.ShowImage = IntegerConstants.Get(2860) != 0;
            this.FilterLoadButton.Click += new RibbonControlEventHandler(this.OnStudioClick);

            // ToolsGroup
            this.ToolsGroup.Items.Add(this.ToolsLabel);
            this.ToolsGroup.Items.Add(this.ToolsHintLabel);
            this.ToolsGroup.Items.Add(this.ToolsNoteLabel);
            this.ToolsGroup.KeyTip = StringConstants.Get(3906);
            this.ToolsGroup.Label = StringConstants.Get(6070);
            this.ToolsGroup.Name = StringConstants.Get(6105);

            // ToolsLabel
            this.ToolsLabel.Label = StringConstants.Get(6148);
            this.ToolsLabel.Name = StringConstants.Get(6161);

            // ToolsHintLabel
            this.ToolsHintLabel.Label = StringConstants.Get(6182);
            this.ToolsHintLabel.Name = StringConstants.Get(6197);

            // ToolsNoteLabel
            this.ToolsNoteLabel.Label = StringConstants.Get(6230);
            this.ToolsNoteLabel.Name = StringConstants.Get(6259);

            // TemplatesGroup
            this.TemplatesGroup.Items.Add(this.TemplatesLabel);
            this.TemplatesGroup.Items.Add(this.TemplatesHintLabel);
            this.TemplatesGroup.Items.Add(this.TemplatesNoteLabel);
            this.TemplatesGroup.KeyTip = StringConstants.Get(3380);
            this.TemplatesGroup.Label = StringConstants.Get(6306);
            this.TemplatesGroup.Name = StringConstants.Get(6337);

            // TemplatesLabel
            this.TemplatesLabel.Label = StringConstants.Get(6376);
            this.TemplatesLabel.Name = StringConstants.Get(6397);

            // TemplatesHintLabel
            this.TemplatesHintLabel.Label = StringConstants.Get(6430);
            this.TemplatesHintLabel.Name = StringConstants.Get(6445);

            // TemplatesNoteLabel
            this.TemplatesNoteLabel.Label = StringConstants.Get(6474);
            this.TemplatesNoteLabel.Name = StringConstants.Get(6487);

            // OptionsGroup
            this.OptionsGroup.Items.Add(this.AutoRefreshToggle);
            this.OptionsGroup.Items.Add(this.OptionsButton);
            this.OptionsGroup.Items.Add(this.ResetButton);
            this.OptionsGroup.Items.Add(this.ApplyButton);
            this.OptionsGroup.KeyTip = StringConstants.Get(3214);
            this.OptionsGroup.Label = StringConstants.Get(6508);
            this.OptionsGroup.Name = StringConstants.Get(6545);

            // AutoRefreshToggle
            this.AutoRefreshToggle.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2864);
            this.AutoRefreshToggle.Image = ButtonImages.database_32;
            this.AutoRefreshToggle.KeyTip = StringConstants.Get(5166);
            this.AutoRefreshToggle.Label = StringConstants.Get(6596);
            this.AutoRefreshToggle.Name = StringConstants.Get(6639);
            this.AutoRefreshToggle.ShowImage = IntegerConstants.Get(2868) != 0;
            this.AutoRefreshToggle.Click += new RibbonControlEventHandler(this.OnToggleRepositoryClick);

            // OptionsButton
            this.OptionsButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2872);
            this.OptionsButton.Image = ButtonImages.debug;
            this.OptionsButton.KeyTip = StringConstants.Get(2883);
            this.OptionsButton.Label = StringConstants.Get(6688);
            this.OptionsButton.Name = StringConstants.Get(6709);
            this.OptionsButton.ShowImage = IntegerConstants.Get(2876) != 0;
            this.OptionsButton.Click += new RibbonControlEventHandler(this.OnDebugTraceClick);

            // ResetButton
            this.ResetButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2880);
            this.ResetButton.Image = ButtonImages.mark_row_as_new_32;
            this.ResetButton.KeyTip = StringConstants.Get(3651);
            this.ResetButton.Label = StringConstants.Get(6740);
            this.ResetButton.Name = StringConstants.Get(6771);
            this.ResetButton.ShowImage = IntegerConstants.Get(2884) != 0;
            this.ResetButton.Click += new RibbonControlEventHandler(this.OnSelectBlockClick);

            // ApplyButton
            this.ApplyButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2888);
            this.ApplyButton.Image = ButtonImages.mark_row_as_updated_32;
            this.ApplyButton.KeyTip = StringConstants.Get(3147);
            this.ApplyButton.Label = StringConstants.Get(6808);
            this.ApplyButton.Name = StringConstants.Get(6847);
            this.ApplyButton.ShowImage = IntegerConstants.Get(2892) != 0;
            this.ApplyButton.Click += new RibbonControlEventHandler(this.RunSelectedBlock);

            // ObjectsMenu
            this.ObjectsMenu.Image = ButtonImages.excel_addin_32;
            this.ObjectsMenu.Items.Add(this.ExportCsvButton);
            this.ObjectsMenu.ItemSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2896);
            this.ObjectsMenu.KeyTip = StringConstants.Get(5704);
            this.ObjectsMenu.Label = StringConstants.Get(2672);
            this.ObjectsMenu.Name = StringConstants.Get(6892);
            this.ObjectsMenu.ShowImage = IntegerConstants.Get(2900) != 0;
            this.ObjectsMenu.Title = StringConstants.Get(6947);

            // ExportCsvButton
            this.ExportCsvButton.ControlSize = (Microsoft.Office.Core.RibbonControlSize)IntegerConstants.Get(2904);
            this.ExportCsvButton.Image = ButtonImages.about_32;
            this.ExportCsvButton.KeyTip = StringConstants.Get(3971);
            this.ExportCsvButton.Label = StringConstants.Get(5365);
            this.ExportCsvButton.Name = StringConstants.Get(7014);
            this.ExportCsvButton.ShowImage = IntegerConstants.Get(2908) != 0;
            this.ExportCsvButton.Click += new RibbonControlEventHandler(this.ShowSettingsDialog);

            // ActionsRibbon
            this.Name = StringConstants.Get(7049);
            this.OfficeMenu.Items.Add(this.ObjectsMenu);
            this.RibbonType = StringConstants.Get(7076);
            this.Tabs.Add(this.MainTab);
            this.Tabs.Add(this.SecondaryTab);
            this.Load += new RibbonUIEventHandler(this.OnRibbonLoad);

            this.MainTab.ResumeLayout(IntegerConstants.Get(2912) != 0);
            this.MainTab.PerformLayout();
            this.ExtrasSecondaryGroup.ResumeLayout(IntegerConstants.Get(2916) != 0);
            this.ExtrasSecondaryGroup.PerformLayout();
            this.ConnectGroup.ResumeLayout(IntegerConstants.Get(2920) != 0);
            this.ConnectGroup.PerformLayout();
            this.ExportGroup.ResumeLayout(IntegerConstants.Get(2924) != 0);
            this.ExportGroup.PerformLayout();
            this.SettingsGroup.ResumeLayout(IntegerConstants.Get(2928) != 0);
            this.SettingsGroup.PerformLayout();
            this.HelpGroup.ResumeLayout(IntegerConstants.Get(2932) != 0);
            this.HelpGroup.PerformLayout();
            this.ExtrasGroup.ResumeLayout(IntegerConstants.Get(2936) != 0);
            this.ExtrasGroup.PerformLayout();
            this.ActionsGroup.ResumeLayout(IntegerConstants.Get(2940) != 0);
            this.ActionsGroup.PerformLayout();
            this.ObjectsGroup.ResumeLayout(IntegerConstants.Get(2944) != 0);
            this.ObjectsGroup.PerformLayout();
            this.QueryGroup.ResumeLayout(IntegerConstants.Get(2948) != 0);
            this.QueryGroup.PerformLayout();
            this.SecondaryTab.ResumeLayout(IntegerConstants.Get(2952) != 0);
            this.SecondaryTab.PerformLayout();
            this.FilterGroup.ResumeLayout(IntegerConstants.Get(2956) != 0);
            this.FilterGroup.PerformLayout();
            this.HistoryGroup.ResumeLayout(IntegerConstants.Get(2960) != 0);
            this.HistoryGroup.PerformLayout();
            this.ToolsGroup.ResumeLayout(IntegerConstants.Get(2964) != 0);
            this.ToolsGroup.PerformLayout();
            this.TemplatesGroup.ResumeLayout(IntegerConstants.Get(2968) != 0);
            this.TemplatesGroup.PerformLayout();
            this.OptionsGroup.ResumeLayout(IntegerConstants.Get(2972) != 0);
            this.OptionsGroup.PerformLayout();
        }
    }
}
