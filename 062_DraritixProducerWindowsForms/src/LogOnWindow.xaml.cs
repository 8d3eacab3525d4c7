/*
 * Drives the sign-in window: both constructors load the XAML, show optional badges, centre the
 * window and give it a fixed name. The second constructor also passes the focus command to the
 * view model and opens the database list when no database is chosen yet. Once the window is loaded
 * it may ask for user information and then moves focus to the first text box. Tree, search box and
 * combo box handlers keep the model's current database and input state in step with the selection.
 * Closing sets a dialog result when it can and always closes the window.
 */
using Draritix.Basics;
using Draritix.Data.Kdbx;
using Draritix.Data;
using Draritix.Producer.Data;

using System;
using System.Data.Common;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using Infragistics.Windows.Editors;
using Draritix.Data.Providers;
using System.Windows.Automation;

namespace Draritix.Producer.Windows.Forms
{
/// <summary>
/// Interaction logic for LogOnWindow.xaml.
/// </summary>
public partial class LogOnWindow : ApplicationWindowBase<LogOnViewModel>
{
    #region Private constants

    /// <summary>
    /// Assigned to Name as the last step of both constructors.
    /// </summary>
    private const string CLogOnWindowName = "WPF_Log_On";

    #endregion Private constants

    #region Command implementations

    private RelayCommand _closeCommand;

    private RelayCommand _focusFirstRelevantField;

    #endregion Command implementations

    #region Constructors

    /// <summary>
    /// Create new window for sign in.
    /// </summary>
    public LogOnWindow(GlobalState owner, ExecutionOptions executionOptions)
        : base(owner, executionOptions, null)
    {
        // Call first for correct transfer of signaling.
        //
        InitializeComponent();

        MaybeShowRunSignal(owner, executionOptions);
        MaybeShowAiAgentShield(owner, executionOptions);

        // ReSharper disable once VirtualMemberCallInConstructor
        WindowPlacementPersistence.CenterOnRememberedScreen(owner, executionOptions, this);

        // ReSharper disable once VirtualMemberCallInConstructor
        // ReSharper disable once RedundantNameQualifier
        Name = CLogOnWindowName;
    }

    /// <summary>
    /// Create new window for sign in.
    /// </summary>
    public LogOnWindow(GlobalState owner, ExecutionOptions executionOptions, LogOnViewModel model)
        : base(owner, executionOptions, model)
    {
        // Fails before the XAML loads; the first constructor is the one for a window without a
        // model.
        if (model == null)
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenlow001",
                "Model missing.");
        }

        // The getter builds the command on first access, so the model gets the same instance the
        // window uses on load.
        Model.FocusFirstRelevantField = FocusFirstRelevantField;

        // Call first for correct transfer of signaling.
        //
        InitializeComponent();

        MaybeShowRunSignal(owner, executionOptions);
        MaybeShowAiAgentShield(owner, executionOptions);

        // ReSharper disable once VirtualMemberCallInConstructor
        WindowPlacementPersistence.CenterOnRememberedScreen(owner, executionOptions, this);

        // ReSharper disable once VirtualMemberCallInConstructor
        // ReSharper disable once RedundantNameQualifier
        Name = CLogOnWindowName;

        // With no database selected yet, the list is opened so the user can pick one at once.
        if (Model.CurrentDatabase == null)
        {
            databasesExpander.IsExpanded = true;
        }
    }

    #endregion Constructors

    #region method overrides

    /// <summary>
    /// Should privacy mode be enabled?
    /// </summary>
    /// <param name="owner">Information for the response.</param>
    /// <param name="executionOptions">Execution options to use, typically from the provider.</param>
    protected override bool GetEnablePrivacyMode(GlobalState owner, ExecutionOptions executionOptions)
    {
        // Returns false whatever the options are, so this window never turns privacy mode on.
        return false;
    }

    #endregion method overrides

    #region Commands

    /// <summary>
    /// The ??= pattern builds each command once and reuses it on every later access.
    /// </summary>
    public RelayCommand CloseCommand =>
        _closeCommand ??= new RelayCommand(Close_Executed, null);

    public RelayCommand FocusFirstRelevantField =>
    _focusFirstRelevantField ??= new RelayCommand(FocusFirstRelevantField_Executed, null);

    #endregion

    #region Private methods

    private void MaybeShowRunSignal([CanBeNull] GlobalState owner, ExecutionOptions executionOptions)

    {
        // When no signal is set, the border keeps the visibility given in the XAML.
        if (!RunSignal.IsSignalled)
        {
            return;
        }

        logonRunSignalLabel.Text = RunSignal.Text;
        logonRunSignalBorder.Visibility = Visibility.Visible;
    }

    private void MaybeShowAiAgentShield([CanBeNull] GlobalState owner, [CanBeNull] ExecutionOptions executionOptions)
    {
        // Detection is traced on every call, even when no badge ends up being shown.
        AiAgentUtility.TraceDetection(owner, executionOptions);

        string executedWithinAgentText = AiAgentUtility.GetExecutedWithinAgentText(owner, executionOptions);

        // A null text means no badge, so the border stays as the XAML defines it.
        if (executedWithinAgentText == null)
        {
            return;
        }

        // When there is no specific tooltip, the detection text serves as the tooltip.
        string shieldTooltipText =
            AiAgentUtility.GetShieldToolTipText(owner, executionOptions)
                ?? executedWithinAgentText;

        // The badge sits beside the close button: a close margin of (0,4,8,0) gives a badge margin
        // of (8,4,0,0). If the resource is missing, the XAML margin stays.
        if (TryFindResource("CloseButton_Margin") is Thickness closeMargin)
        {
            aiAgentShieldBorder.Margin = new Thickness(closeMargin.Right, closeMargin.Top, 0, 0);
        }

        aiAgentShieldText.Text = "AI";
        aiAgentShieldBorder.ToolTip = shieldTooltipText;
        // The automation name repeats the tooltip so assistive tools read the same text.
        AutomationProperties.SetName(aiAgentShieldBorder, shieldTooltipText);
        aiAgentShieldBorder.Visibility = Visibility.Visible;
    }

    protected override void OnLoaded(RoutedEventArgs e)
    {
        base.OnLoaded(e);

        try
        {
            // User information is requested before focus moves. Failures from either step go to
            // the handler and do not escape the load.
            if (LicenseUtility.RequiresUserInformation)
            {
                UtilityBase.Current.RequestUserInformation(owner, executionOptions);
            }

            FocusFirstRelevantField?.Execute(null);
        }
        catch (Exception exception)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
        }
    }

    private void CancelButton_Click(object sender, RoutedEventArgs e)
    {
        Close();
    }

    private void Databases_OnCurrentChanged(object sender, RoutedPropertyChangedEventArgs<object> e)
    {
        // Guards windows built without a model.
        if (Model == null)
        {
            return;
        }

        // Only Connection nodes that have a backing database change the current database. Any
        // other node leaves it as it was.
        Connection connection = e.NewValue as Connection;

        if (connection?.BackingDatabase != null)
        {
            Model.CurrentDatabase = connection.BackingDatabase;
        }
    }

    private void databaseTreeViewItem_Selected(object sender, RoutedEventArgs e)
    {
        // OriginalSource is used because this routed event bubbles, so the sender may be an
        // ancestor item.
        TreeViewItem treeViewItem = e.OriginalSource as TreeViewItem;

        if (treeViewItem == null)
        {
            return;
        }

        if (treeViewItem.IsSelected)
        {
            treeViewItem.IsExpanded = true;
        }

        TreeViewItem containedItem = treeViewItem;

        // Input stays disabled while the selected node has children. Model is null when the
        // window was built without one.
        if (Model != null)
        {
            // Example: selecting a group node that has children disables input, and selecting a
            // leaf enables it again.
            Model.IsInputDisabled = containedItem.HasItems;
        }
    }

    private void databaseSearchTextBox_PreviewKeyDown(object sender, System.Windows.Input.KeyEventArgs e)
    {
        // Escape is consumed only when there is text to clear. With an empty box the key passes on
        // unhandled.
        if (e.Key == System.Windows.Input.Key.Escape &&
            !string.IsNullOrEmpty(databaseSearchTextBox.Text))
        {
            databaseSearchTextBox.Clear();
            e.Handled = true;
        }
    }

    private void databasesExpanderDockPanel_HeaderTemplateStretch(object sender, RoutedEventArgs e)
    {
        ((ContentPresenter)((DockPanel)sender).TemplatedParent).HorizontalAlignment =
            HorizontalAlignment.Stretch;
    }

    private void UserLogOnCodeKdbxEntryComboBox_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
    {
        // Only the first added item is checked; a cleared selection with no added items passes.
        if (e.AddedItems.Count > 0 && !(e.AddedItems[0] is Entity))
        {
            throw new DraritixSystemException(
                owner,
                executionOptions,
                "itgenlow003",
                "KDBX entity missing.");

        }
    }
    
    private void Close_Executed(object parameter)
    {
        // A parameter that is not a bool gives null, which becomes a false result.
        bool? dialogResult = parameter as bool?;

        try
        {
            // WPF throws InvalidOperationException here when the window is not shown as a dialog.
            // That case is only traced at Info level.
            DialogResult = dialogResult ?? false;
        }
        catch (System.InvalidOperationException exception)
        {
            DraritixTrace.WriteLine(
                owner,
                executionOptions,
                StringifyFormat.FormatSafe("Skipping error setting dialog result: {0}", exception.Message),
                "itgenlow004",
                null,
                null,
                null,
                null,
                LoggingLevel.Info);
        }
        catch (Exception exception)
        {
            ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
        }

        // Runs whether or not setting the dialog result succeeded.
        Close();
    }
    
    private void FocusFirstRelevantField_Executed(object parameter)
    {

        // Tries the log-on grid first. If that grid is null or has no focusable text box, it falls
        // back to the whole window.
        if (logOnGrid is not Grid grid || !grid.SetFocusOnFirstInputElement<TextBox>())
        {
            this.SetFocusOnFirstInputElement<TextBox>();
        }
    }

    #endregion private methods
}
}
