/*
 * Backs the main window of a SQL query tool as a WPF view model: dependency properties give the
 * ribbon its commands, connection label, images and per-button visibility, and Documents holds one
 * view model per editor tab. Setting ActivePane to a document sets ActiveDocument, whose change
 * callback swaps that document's tool panes into ToolPanes and re-queries the save and run
 * commands. Editing and run commands forward to ActiveDocument, while connection commands call
 * shared utilities and then rebuild the label and the privilege-driven visibilities. Sessions
 * persist as JSON, and construction, restore and CloseDocument each add a default document when
 * none is left.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Data;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.IO;
using System.Linq;
using System.Text.Json.Serialization;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Input;
using System.Windows.Media;
using Fluent;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Newtonsoft.Json;
using MessageBox = System.Windows.MessageBox;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Supports editing of SQL statements in a neat and approachable window.
/// </summary>
[SuppressMessage("Performance",
 "CA1812:Avoid uninstantiated internal classes",
 Justification =
     "Instantiated in View component.")]
public class QueryToolViewModel : ViewModelBase,
    // Partition selection support.
    //
    IPartitionViewModel
{
    #region ToolPaneSwapping event
    /// <summary>
    /// Occurs when tool panes are swapping.
    /// </summary>
    public event EventHandler? ToolPanesSwapping;
    #endregion

    #region ToolPaneSwapped event
    /// <summary>
    /// Occurs when tool panes are swapped.
    /// </summary>
    public event EventHandler? ToolPanesSwapped;
    #endregion
    #region ApplicationIconProperty dependency property
    /// <summary>
    /// The Application Icon property dependency property.
    /// </summary>
    public static readonly DependencyProperty ApplicationIconProperty =
        DependencyProperty.Register(
            "ApplicationIcon",
            typeof(ImageSource),
            typeof(QueryToolViewModel));
    #endregion

    #region NewCommandProperty dependency property
    /// <summary>
    /// The New Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty NewCommandProperty =
        DependencyProperty.Register(
            "NewCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion

    #region OpenCommandProperty dependency property
    /// <summary>
    /// The Open Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty OpenCommandProperty =
        DependencyProperty.Register(
            "OpenCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion

    #region SaveCommandProperty dependency property
    /// <summary>
    /// The Save Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty SaveCommandProperty =
        DependencyProperty.Register(
            "SaveCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion

    #region SaveAsCommandProperty dependency property
    /// <summary>
    /// The Save As Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty SaveAsCommandProperty =
        DependencyProperty.Register(
            "SaveAsCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion

    #region PrintCommandProperty dependency property
    /// <summary>
    /// The Print Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty PrintCommandProperty =
        DependencyProperty.Register(
            "PrintCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion

    #region HelpCommandProperty dependency property
    /// <summary>
    /// The Help Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty HelpCommandProperty =
        DependencyProperty.Register(
            "HelpCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion

    #region DiagnosticsCommandProperty dependency property
    /// <summary>
    /// The Diagnostics Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty DiagnosticsCommandProperty =
        DependencyProperty.Register(
            "DiagnosticsCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion

    #region KeychainCommandProperty dependency property
    /// <summary>
    /// The Keychain Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty KeychainCommandProperty =
        DependencyProperty.Register(
            "KeychainCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));

    #endregion
    #region AboutCommandProperty dependency property
    /// <summary>
    /// The About Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty AboutCommandProperty =
        DependencyProperty.Register(
            "AboutCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));

    #endregion
    #region ConnectCommandProperty dependency property
    /// <summary>
    /// The Connect Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty ConnectCommandProperty =
        DependencyProperty.Register(
            "ConnectCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion
    #region SettingsCommandProperty dependency property
    /// <summary>
    /// The Settings Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty SettingsCommandProperty =
        DependencyProperty.Register(
            "SettingsCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));

    /// <summary>
    /// Whether connecting and disconnecting are currently permitted.
    /// </summary>
    public bool ChangeConnectionAllowed
    {
        // Read by the CanExecute delegates of ConnectCommand and DisconnectCommand, so false
        // disables both the connect and the disconnect button while true permits them.
        get {
            return changeConnectionAllowed;
        }
        set {
            changeConnectionAllowed = value;
        }
    }
    /// <summary>
    /// Starts as true, so connecting and disconnecting are permitted from construction on until
    /// some caller sets the property to false.
    /// </summary>
    private bool changeConnectionAllowed = true;
    #endregion
    #region DisconnectCommandProperty dependency property
    /// <summary>
    /// The Disconnect Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty DisconnectCommandProperty =
        DependencyProperty.Register(
            "DisconnectCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion

    #region LogOnSplitButtonLabelProperty dependency property
    /// <summary>
    /// The Log on Split Button Label property dependency property.
    /// </summary>
    public static readonly DependencyProperty LogOnSplitButtonLabelProperty =
        DependencyProperty.Register(
            "LogOnSplitButtonLabel",
            typeof(string),
            typeof(QueryToolViewModel));
    #endregion

    #region LogOnSplitButtonToolTipProperty dependency property
    /// <summary>
    /// The Log on Split Button ToolTip property dependency property.
    /// </summary>
    public static readonly DependencyProperty LogOnSplitButtonToolTipProperty =
        DependencyProperty.Register(
            "LogOnSplitButtonToolTip",
            typeof(string),
            typeof(QueryToolViewModel));
    #endregion

    #region AboutVisibilityProperty dependency property
    /// <summary>
    /// The About Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty AboutVisibilityProperty =
        DependencyProperty.Register(
            "AboutVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region CloseVisibilityProperty dependency property
    /// <summary>
    /// The Close Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty CloseVisibilityProperty =
        DependencyProperty.Register(
            "CloseVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));

    #endregion
    #region DiagnosticsVisibilityProperty dependency property
    /// <summary>
    /// The Diagnostics Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty DiagnosticsVisibilityProperty =
        DependencyProperty.Register(
            "DiagnosticsVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region KeychainVisibilityProperty dependency property
    /// <summary>
    /// The Keychain Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty KeychainVisibilityProperty =
        DependencyProperty.Register(
            "KeychainVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));

    #endregion
    #region DisconnectVisibilityProperty dependency property
    /// <summary>
    /// The Disconnect Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty DisconnectVisibilityProperty =
        DependencyProperty.Register(
            "DisconnectVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion

    #region HelpSplitButtonVisibilityProperty dependency property
    /// <summary>
    /// The Help Split Button Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty HelpSplitButtonVisibilityProperty =
        DependencyProperty.Register(
            "HelpSplitButtonVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region HelpVisibilityProperty dependency property
    /// <summary>
    /// The Help Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty HelpVisibilityProperty =
        DependencyProperty.Register(
            "HelpVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region LicenseVisibilityProperty dependency property
    /// <summary>
    /// The License Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty LicenseVisibilityProperty =
        DependencyProperty.Register(
            "LicenseVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region LogOnSplitButtonVisibilityProperty dependency property
    /// <summary>
    /// The Log on Split Button Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty LogOnSplitButtonVisibilityProperty =
        DependencyProperty.Register(
            "LogOnSplitButtonVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region LogOnVisibilityProperty dependency property
    /// <summary>
    /// The Log on Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty LogOnVisibilityProperty =
        DependencyProperty.Register(
            "LogOnVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region NewVisibilityProperty dependency property
    /// <summary>
    /// The New Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty NewVisibilityProperty =
        DependencyProperty.Register(
            "NewVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region OnlineAssistanceVisibilityProperty dependency property
    /// <summary>
    /// The Online Assistance Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty OnlineAssistanceVisibilityProperty =
        DependencyProperty.Register(
            "OnlineAssistanceVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));

    #endregion
    #region VisitForumsVisibilityProperty dependency property
    /// <summary>
    /// The Visit Forums Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty VisitForumsVisibilityProperty =
        DependencyProperty.Register(
            "VisitForumsVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));

    #endregion
    #region OpenVisibilityProperty dependency property
    /// <summary>
    /// The Open Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty OpenVisibilityProperty =
        DependencyProperty.Register(
            "OpenVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region PartitionsVisibilityProperty dependency property
    /// <summary>
    /// The Partitions Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty PartitionsVisibilityProperty =
        DependencyProperty.Register(
            "PartitionsVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region PreferencesVisibilityProperty dependency property
    /// <summary>
    /// The Preferences Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty PreferencesVisibilityProperty =
        DependencyProperty.Register(
            "PreferencesVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region ReleaseNotesVisibilityProperty dependency property
    /// <summary>
    /// The Release Notes Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty ReleaseNotesVisibilityProperty =
        DependencyProperty.Register(
            "ReleaseNotesVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region RunVisibilityProperty dependency property
    /// <summary>
    /// The Run Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty RunVisibilityProperty =
        DependencyProperty.Register(
            "RunVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region RunAllVisibilityProperty dependency property
    /// <summary>
    /// The Run All Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty RunAllVisibilityProperty =
        DependencyProperty.Register(
            "RunAllVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region DataCacheVisibilityProperty dependency property
    /// <summary>
    /// The Data Cache Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty DataCacheVisibilityProperty =
        DependencyProperty.Register(
            "DataCacheVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region DataLoaderVisibilityProperty dependency property
    /// <summary>
    /// The Data Loader Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty DataLoaderVisibilityProperty =
        DependencyProperty.Register(
            "DataLoaderVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region SaveAsVisibilityProperty dependency property
    /// <summary>
    /// The Save As Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty SaveAsVisibilityProperty =
        DependencyProperty.Register(
            "SaveAsVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region PrintVisibilityProperty dependency property
    /// <summary>
    /// The Print Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty PrintVisibilityProperty =
        DependencyProperty.Register(
            "PrintVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region SaveVisibilityProperty dependency property
    /// <summary>
    /// The Save Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty SaveVisibilityProperty =
        DependencyProperty.Register(
            "SaveVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region SettingsVisibilityProperty dependency property
    /// <summary>
    /// The Settings Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty SettingsVisibilityProperty =
        DependencyProperty.Register(
            "SettingsVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));

    #endregion
    #region WebsiteVisibilityProperty dependency property
    /// <summary>
    /// The Website Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty WebsiteVisibilityProperty =
        DependencyProperty.Register(
            "WebsiteVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region SendFeedbackVisibilityProperty dependency property
    /// <summary>
    /// The Send Feedback Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty SendFeedbackVisibilityProperty =
        DependencyProperty.Register(
            "SendFeedbackVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region UndoVisibilityProperty dependency property
    /// <summary>
    /// The Undo Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty UndoVisibilityProperty =
        DependencyProperty.Register(
            "UndoVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region RedoVisibilityProperty dependency property
    /// <summary>
    /// The Redo Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty RedoVisibilityProperty =
        DependencyProperty.Register(
            "RedoVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region CutVisibilityProperty dependency property
    /// <summary>
    /// The Cut Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty CutVisibilityProperty =
        DependencyProperty.Register(
            "CutVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region CopyVisibilityProperty dependency property
    /// <summary>
    /// The Copy Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty CopyVisibilityProperty =
        DependencyProperty.Register(
            "CopyVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region PasteVisibilityProperty dependency property
    /// <summary>
    /// The Paste Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty PasteVisibilityProperty =
        DependencyProperty.Register(
            "PasteVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region FindVisibilityProperty dependency property
    /// <summary>
    /// The Find Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty FindVisibilityProperty =
        DependencyProperty.Register(
            "FindVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region ReplaceVisibilityProperty dependency property
    /// <summary>
    /// The Replace Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty ReplaceVisibilityProperty =
        DependencyProperty.Register(
            "ReplaceVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region SelectAllVisibilityProperty dependency property
    /// <summary>
    /// The Select All Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty SelectAllVisibilityProperty =
        DependencyProperty.Register(
            "SelectAllVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region UpperCaseVisibilityProperty dependency property
    /// <summary>
    /// The Upper Case Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty UpperCaseVisibilityProperty =
        DependencyProperty.Register(
            "UpperCaseVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region LowerCaseVisibilityProperty dependency property
    /// <summary>
    /// The Lower Case Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty LowerCaseVisibilityProperty =
        DependencyProperty.Register(
            "LowerCaseVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region InitialCaseVisibilityProperty dependency property
    /// <summary>
    /// The Initial Case Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty InitialCaseVisibilityProperty =
        DependencyProperty.Register(
            "InitialCaseVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region GotoVisibilityProperty dependency property
    /// <summary>
    /// The Goto Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty GotoVisibilityProperty =
        DependencyProperty.Register(
            "GotoVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region RemoveTrailingSpacesVisibilityProperty dependency property
    /// <summary>
    /// The Remove Trailing Spaces Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty RemoveTrailingSpacesVisibilityProperty =
        DependencyProperty.Register(
            "RemoveTrailingSpacesVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region EditorWrapCharModeVisibilityProperty dependency property
    /// <summary>
    /// The Editor Wrap Char Mode Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty EditorWrapCharModeVisibilityProperty =
        DependencyProperty.Register(
            "EditorWrapCharModeVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region EditorWrapWordModeVisibilityProperty dependency property
    /// <summary>
    /// The Editor Wrap Word Mode Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty EditorWrapWordModeVisibilityProperty =
        DependencyProperty.Register(
            "EditorWrapWordModeVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region EditorWrapNoneModeVisibilityProperty dependency property
    /// <summary>
    /// The Editor Wrap None Mode Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty EditorWrapNoneModeVisibilityProperty =
        DependencyProperty.Register(
            "EditorWrapNoneModeVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));

    #endregion
    #region DescribeVisibilityProperty dependency property
    /// <summary>
    /// The Describe Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty DescribeVisibilityProperty =
        DependencyProperty.Register(
            "DescribeVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region InsertFromSqlVisibilityProperty dependency property
    /// <summary>
    /// The Insert From Sql Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty InsertFromSqlVisibilityProperty =
        DependencyProperty.Register(
            "InsertFromSqlVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region LexerItemListVisibilityProperty dependency property
    /// <summary>
    /// The Lexer Item List Visibility property dependency property.
    /// </summary>
    public static readonly DependencyProperty LexerItemListVisibilityProperty =
        DependencyProperty.Register(
            "LexerItemListVisibility",
            typeof(Visibility),
            typeof(QueryToolViewModel));
    #endregion
    #region ConnectionImageProperty dependency property
    /// <summary>
    /// The Connection Image property dependency property.
    /// </summary>
    public static readonly DependencyProperty ConnectionImageProperty =
        DependencyProperty.Register(
            "ConnectionImage",
            typeof(ImageSource),
            typeof(QueryToolViewModel));
    #endregion
    #region PartitionsCommandProperty dependency property
    /// <summary>
    /// The Partitions Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty PartitionsCommandProperty =
        DependencyProperty.Register(
            "PartitionsCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion
    #region PreferencesCommandProperty dependency property
    /// <summary>
    /// The Preferences Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty PreferencesCommandProperty =
        DependencyProperty.Register(
            "PreferencesCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion
    #region OnlineAssistanceCommandProperty dependency property
    /// <summary>
    /// The Online Assistance Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty OnlineAssistanceCommandProperty =
        DependencyProperty.Register(
            "OnlineAssistanceCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));

    #endregion
    #region VisitForumsCommandProperty dependency property
    /// <summary>
    /// The Visit Forums Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty VisitForumsCommandProperty =
        DependencyProperty.Register(
            "VisitForumsCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));

    #endregion
    #region DraritixWebsiteCommandProperty dependency property
    /// <summary>
    /// The Draritix Website Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty DraritixWebsiteCommandProperty =
        DependencyProperty.Register(
            "DraritixWebsiteCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));

    #endregion
    #region ReleaseNotesCommandProperty dependency property
    /// <summary>
    /// The Release Notes Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty ReleaseNotesCommandProperty =
        DependencyProperty.Register(
            "ReleaseNotesCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion
    #region SendFeedbackCommandProperty dependency property
    /// <summary>
    /// The Send Feedback Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty SendFeedbackCommandProperty =
        DependencyProperty.Register(
            "SendFeedbackCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion
    #region LicenseCommandProperty dependency property
    /// <summary>
    /// The License Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty LicenseCommandProperty =
        DependencyProperty.Register(
            "LicenseCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion
    #region RunCommandProperty dependency property
    /// <summary>
    /// The Run Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty RunCommandProperty =
        DependencyProperty.Register(
            "RunCommand",
            typeof(RelayCommand),
            typeof(QueryToolViewModel));

    #endregion
    #region RunAllCommandProperty dependency property
    /// <summary>
    /// The Run All Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty RunAllCommandProperty =
        DependencyProperty.Register(
            "RunAllCommand",
            typeof(RelayCommand),
            typeof(QueryToolViewModel));
    #endregion

    #region DataCacheCommandProperty dependency property
    /// <summary>
    /// The Data Cache Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty DataCacheCommandProperty =
        DependencyProperty.Register(
            "DataCacheCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion
    #region DataLoaderCommandProperty dependency property
    /// <summary>
    /// The Data Loader Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty DataLoaderCommandProperty =
        DependencyProperty.Register(
            "DataLoaderCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion
    #region DocumentsProperty dependency property
    /// <summary>
    /// The Documents property dependency property.
    /// </summary>
    public static readonly DependencyProperty DocumentsProperty =
        DependencyProperty.Register(
            "Documents",
            typeof(ObservableCollection<QueryToolDocumentViewModel>),
            typeof(QueryToolViewModel));
    #endregion
    #region ActivePaneProperty dependency property
    /// <summary>
    /// The Active Pane property dependency property.
    /// </summary>
    public static readonly DependencyProperty ActivePaneProperty =
        DependencyProperty.Register(
            "ActivePane",
            typeof(IAvalonDockPane),
            typeof(QueryToolViewModel),
            new PropertyMetadata(ActivePane_PropertyChanged));

    /// <summary>
    /// WPF runs this only when the effective value of ActivePane changes, not when an equal value
    /// is assigned. It maps the pane onto ActiveDocument: a document pane becomes the active
    /// document, null clears it, and any other pane type, such as a tool pane, leaves
    /// ActiveDocument as it was. Clicking into the history or available objects pane therefore
    /// keeps the last document as the target of Save, Run and the editing commands.
    /// </summary>
    private static void ActivePane_PropertyChanged(
        DependencyObject d,
        DependencyPropertyChangedEventArgs e)
    {
        // The callback is static and shared by all instances, so the owning view model is
        // recovered from d by a type test; for any other DependencyObject nothing happens.
        if (d is QueryToolViewModel viewModel)
        {
            if (e.NewValue is QueryToolDocumentViewModel document)
            {
                // Goes through the private setter, which fires ActiveDocument_PropertyChanged when
                // the document differs and so starts the tool pane swap and the command refresh.
                viewModel.ActiveDocument = document;
            }
            else if (e.NewValue is null)
            {
                // A null active pane, for instance when the docking view has no pane focused,
                // leaves no active document, which disables Save, Save As, Print, Run and Run All
                // through their CanExecute delegates.
                viewModel.ActiveDocument = null;
            }
        }
    }
    #endregion

    /// <summary>
    /// The Active Document property dependency property.
    /// </summary>
    public static readonly DependencyProperty ActiveDocumentProperty =
        DependencyProperty.Register(
            "ActiveDocument",
            typeof(QueryToolDocumentViewModel),
            typeof(QueryToolViewModel),
            new PropertyMetadata(ActiveDocument_PropertyChanged));

    #region DefaultDocument dependency property
    /// <summary>
    /// The Default Document property dependency property.
    /// </summary>
    public static readonly DependencyProperty DefaultDocumentProperty =
        DependencyProperty.Register(
            "DefaultDocument",
            typeof(QueryToolDocumentViewModel),
            typeof(QueryToolViewModel));
    #endregion

    /// <summary>
    /// Fires after ActiveDocument holds a different document, including a change to or from null.
    /// Old and new values arrive as object, so each is narrowed to a document or null before the
    /// tool panes are swapped; afterwards the commands kept in the commands array, whose CanExecute
    /// depends on ActiveDocument, are told to re-query so their buttons follow the new document at
    /// once.
    /// </summary>
    private static void ActiveDocument_PropertyChanged(
        DependencyObject d,
        DependencyPropertyChangedEventArgs e)
    {
        if (d is QueryToolViewModel viewModel)
        {
            // Example: switching from tab A to tab B passes A as old and B as new, removing A's
            // panes and adding B's; a change from A to null only removes A's panes.
            viewModel.SynchronizeToolPanes(
                e.OldValue is QueryToolDocumentViewModel oldDocument
                    ? oldDocument
                    : null,
                e.NewValue is QueryToolDocumentViewModel newDocument
                    ? newDocument
                    : null);

            // Forces a change event on command.
            //
            if (viewModel.commands is not null)
                foreach (var c in viewModel.commands.OfType<RelayCommand>())
                    c.UpdateCanExecuteState();
        }
    }

    /// <summary>
    /// Document synchronization between the generic viewing objects and the current document.
    /// </summary>
    void SynchronizeToolPanes(
        QueryToolDocumentViewModel? oldDocument,
        QueryToolDocumentViewModel? newDocument)
    {
        // Replaces the panes of the old document with those of the new one inside the shared
        // ToolPanes collection that the docking view shows. Panes the old document doesn't list
        // stay in place, which keeps the available objects and history panes added by the
        // constructor unless a document lists them among its own.
        try
        {
            // Returns before raising either event, so listeners see Swapping and Swapped only for
            // a real change; two nulls count as equal and also return here.
            if (oldDocument == newDocument)
            {
                return;
            }

            // Raised before ToolPanes is touched, so listeners get a chance to react before the
            // removals and additions that follow.
            ToolPanesSwapping?.Invoke(this, EventArgs.Empty);

            // Removal works by reference; a pane that is no longer in ToolPanes makes
            // ObservableCollection.Remove return false and nothing else happens.
            if (oldDocument is not null)
                foreach (var pane in oldDocument.ToolPanes)
                    this.ToolPanes.Remove(pane);

            // The Contains check keeps a pane from being added twice when it is already in
            // ToolPanes, for instance one the old document didn't list and which therefore
            // survived the removal step.
            if (newDocument is not null)
                foreach (var pane in newDocument.ToolPanes)
                    if (!this.ToolPanes.Contains(pane))
                        this.ToolPanes.Add(pane);

            // Raised only after every removal and addition finished; if one of them throws,
            // control jumps to the catch and Swapped is not raised at all.
            ToolPanesSwapped?.Invoke(this, EventArgs.Empty);
        }
        catch (Exception ex)
        {
            // Errors are reported through the shared handler and not rethrown, so a failing swap
            // leaves ActiveDocument already changed while ToolPanes may hold a mix of old and new
            // panes.
            var eoToolPane =
                ProducerExecutionOptions.GetExecutionOptions(owner, null);

            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, eoToolPane, null, ex);
        }
    }

    #region IsExecutingProperty dependency property
    /// <summary>
    /// The Is Executing property dependency property.
    /// </summary>
    public static readonly DependencyProperty IsExecutingProperty =
        DependencyProperty.Register(
            "IsExecuting",
            typeof(bool),
            typeof(QueryToolViewModel),
            new PropertyMetadata(
                false, IsExecuting_PropertyChanged));

    /// <summary>
    /// Called by WPF only when IsExecuting actually changes value, so AggregateExecutionStatus may
    /// assign the same value again and again without raising IsExecutingChanged each time.
    /// </summary>
    private static void IsExecuting_PropertyChanged(
        DependencyObject d,
        DependencyPropertyChangedEventArgs e)
    {
        if (d is QueryToolViewModel viewModel)
        {
            // Delegates to the public method so that the plain event below fires for listeners
            // that don't bind to the dependency property itself.
            viewModel.OnIsExecutingChanged();
        }
    }

    /// <summary>
    /// Raised after IsExecuting changed value; the event carries EventArgs.Empty, so handlers read
    /// the new state from IsExecuting.
    /// </summary>
    public event System.EventHandler? IsExecutingChanged;

    /// <summary>
    /// Public, so code outside can call it too; such a call raises the event even when IsExecuting
    /// didn't change.
    /// </summary>
    public void OnIsExecutingChanged()
    {
        IsExecutingChanged?.Invoke(this, EventArgs.Empty);
    }
    #endregion

    /// <summary>
    /// Optional function resolving a name to an object.
    /// </summary>
    public Func<string, object?>? ExcelNameResolverFunc
    {
        // Plain backing-field storage with no checks; null means no resolver is set.
        get
        {
            return excelNameResolverFunc;
        }
        set
        {
            excelNameResolverFunc = value;
        }
    }
    private Func<string, object?>? excelNameResolverFunc;

    /// <summary>
    /// Builds the view model through the two-argument constructor, then makes sure a first document
    /// exists and, if sourceCode holds text, places that text in it. With an empty or null
    /// sourceCode the default document keeps the content it was created with.
    /// </summary>
    public QueryToolViewModel(GlobalState owner,
        ExecutionOptions executionOptions,
        string sourceCode) : this(owner, executionOptions)
    {
        // Documents is empty right after the chained constructor, so this creates the default
        // document; adding it fires Documents_CollectionChanged, which makes it DefaultDocument
        // and the ActivePane.
        var document = GetOrAddDefaultDocument(owner, executionOptions);

        if (!string.IsNullOrEmpty(sourceCode)
            && document is not null)
        {
            // Sets the editor content after the document is already active; an empty string skips
            // this step rather than clearing anything.
            document.Content = sourceCode;
        }
    }

    /// <summary>
    /// Sets up all ribbon commands, the connection label, the privilege-driven visibilities, the
    /// shared tool panes and an empty Documents collection, in that order. Every command lambda
    /// captures the owner and executionOptions passed here, so each handler keeps receiving these
    /// same arguments for the life of the view model.
    /// </summary>
    public QueryToolViewModel(
        GlobalState owner, ExecutionOptions executionOptions) : base(owner, executionOptions)
    {
        // Resolved once here; nothing in this class assigns ApplicationIcon again afterwards.
        ApplicationIcon =
            WindowsUIHelper.GetApplicationIconSource(owner, executionOptions);

        // New documents get the extension "sql", which NewCommand_Executed passes into the
        // translated file name template.
        NewCommand = new RelayCommand(
            _ => NewCommand_Executed(owner, executionOptions, "sql"));
        OpenCommand = new RelayCommand(
            _ => OpenCommand_Executed(owner, executionOptions));
        // Save and Save As share one handler; the third argument true forces the file dialog even
        // for a document that already has a path, false saves in place when it can.
        SaveCommand = new RelayCommand(
            _ => SaveCommand_Executed(owner, executionOptions, false),
            _ => ActiveDocument != null);
        SaveAsCommand = new RelayCommand(
            _ => SaveCommand_Executed(owner, executionOptions, true),
            _ => ActiveDocument != null);
        // Print, like Save and Save As, is enabled only while a document is active.
        PrintCommand = new RelayCommand(
            _ => PrintCommand_Executed(owner, executionOptions),
            _ => ActiveDocument != null);
        // Connect and Disconnect are both gated by ChangeConnectionAllowed, which starts as true.
        ConnectCommand = new RelayCommand(
            _ => ConnectCommand_Executed(owner, executionOptions),
            _ => ChangeConnectionAllowed);

        SettingsCommand = new RelayCommand(
            _ => SettingsCommand_Executed(owner, executionOptions));
        DisconnectCommand = new RelayCommand(
            _ => DisconnectCommand_Executed(owner, executionOptions),
            _ => ChangeConnectionAllowed);
        PartitionsCommand = new RelayCommand(_ => { });
        PreferencesCommand = new RelayCommand(
            _ => PreferencesCommand_Executed(owner, executionOptions));
        // Run and Run All share CanExecute_RunAndCommand: they are enabled when a document is
        // active and that document is not currently executing.
        RunCommand = new RelayCommand(
            _ => RunCommand_Executed(owner, executionOptions),
            _ => CanExecute_RunAndCommand());
        RunAllCommand = new RelayCommand(
            _ => RunAllCommand_Executed(owner, executionOptions),
            _ => CanExecute_RunAndCommand());
        DataCacheCommand = new RelayCommand(
            _ => DataCacheCommand_Executed(owner, executionOptions));
        DataLoaderCommand = new RelayCommand(
            _ => DataLoaderCommand_Executed(owner, executionOptions));

        DescribeCommand = new RelayCommand(
            _ => DescribeCommand_Executed(owner, executionOptions));
        OnlineAssistanceCommand =
            new RelayCommand(
                _ => OnlineAssistanceCommand_Executed(owner, executionOptions));
        VisitForumsCommand =
            new RelayCommand(
                _ => VisitForumsCommand_Executed(owner, executionOptions));
        DraritixWebsiteCommand =
            new RelayCommand(
                _ => DraritixWebsiteCommand_Executed(owner, executionOptions));

        ReleaseNotesCommand =
            new RelayCommand(
                _ => ReleaseNotesCommand_Executed(owner, executionOptions));
        SendFeedbackCommand =
            new RelayCommand(
                _ => SendFeedbackCommand_Executed(owner, executionOptions));
        LicenseCommand =
            new RelayCommand(
                _ => LicenseCommand_Executed(owner, executionOptions));
        AboutCommand =
            new RelayCommand(
                _ => AboutCommand_Executed(owner, executionOptions));
        HelpCommand =
            new RelayCommand(
                _ => HelpCommand_Executed(owner, executionOptions));
        DiagnosticsCommand =
            new RelayCommand(
                _ => DiagnosticsCommand_Executed(owner, executionOptions));
        KeychainCommand =
            new RelayCommand(
                _ => KeychainCommand_Executed(owner, executionOptions));

        UndoCommand = new RelayCommand(
            _ => UndoCommand_Executed(owner, executionOptions));
        RedoCommand = new RelayCommand(
            _ => RedoCommand_Executed(owner, executionOptions));
        CutCommand = new RelayCommand(
            _ => CutCommand_Executed(owner, executionOptions));
        CopyCommand = new RelayCommand(
            _ => CopyCommand_Executed(owner, executionOptions));
        PasteCommand = new RelayCommand(
            _ => PasteCommand_Executed(owner, executionOptions));
        FindCommand = new RelayCommand(
            _ => FindCommand_Executed(owner, executionOptions));
        ReplaceCommand = new RelayCommand(
            _ => ReplaceCommand_Executed(owner, executionOptions));
        SelectAllCommand = new RelayCommand(
            _ => SelectAllCommand_Executed(owner, executionOptions));
        UpperCaseCommand = new RelayCommand(
            _ => UpperCaseCommand_Executed(owner, executionOptions));
        LowerCaseCommand = new RelayCommand(
            _ => LowerCaseCommand_Executed(owner, executionOptions));
        InitialCaseCommand = new RelayCommand(
            _ => InitialCaseCommand_Executed(owner, executionOptions));
        GotoCommand = new RelayCommand(
            _ => GotoCommand_Executed(owner, executionOptions));
        RemoveTrailingSpacesCommand = new RelayCommand(
            _ => RemoveTrailingSpacesCommand_Executed(owner, executionOptions));

        EditorWrapCharModeCommand = new RelayCommand(
            _ => EditorWrapCharMode_Executed(owner, executionOptions));
        EditorWrapWordModeCommand = new RelayCommand(
            _ => EditorWrapWordMode_Executed(owner, executionOptions));
        EditorWrapNoneModeCommand = new RelayCommand(
            _ => EditorWrapNoneMode_Executed(owner, executionOptions));

        InsertFromSqlCommand = new RelayCommand(
            _ => InsertFromSqlCommand_Executed(owner, executionOptions));

        // These four commands are the ones refreshed whenever ActiveDocument changes; each was
        // assigned above, so no entry is null when the array is built.
        commands = new[]
        {
            SaveCommand,
            SaveAsCommand,
            RunCommand,
            RunAllCommand,
        };

        // Both run before Documents exists; they only set connection and visibility properties,
        // not anything about documents.
        SetConnectionLabel();
        SetPrivileges();

        // ToList copies the supported lexers into a new list, so changes to the list held in
        // LexerItemList don't alter LexerSettings.SupportedLexers.
        LexerItemList = LexerSettings.SupportedLexers.ToList();

        // The two shared tool panes are created once per view model and put into ToolPanes before
        // any document exists, so they are shown next to whatever panes the active document
        // contributes.
        availableObjects = new QueryToolAvailableObjectsViewModel(Owner, executionOptions);

        history = new QueryToolHistoryViewModel(Owner, executionOptions);

        toolPanes =
            new ObservableCollection<QueryToolToolPaneViewModel>();

        toolPanes.Add(AvailableObjects);
        toolPanes.Add(History);

        // Created last and only then observed, so from here on every added document is hooked into
        // execution tracking, and the first one added becomes default and active.
        Documents = new ObservableCollection<QueryToolDocumentViewModel>();
        Documents.CollectionChanged += Documents_CollectionChanged;
    }

    /// <summary>
    /// Shared collection of panes shown beside the documents: the available objects and history
    /// panes plus the panes of the active document, swapped by SynchronizeToolPanes.
    /// </summary>
    private readonly ObservableCollection<QueryToolToolPaneViewModel> toolPanes;

    public ObservableCollection<QueryToolToolPaneViewModel> ToolPanes
    {
        get
        {
            // Only the contents change over time; the collection instance itself is created once
            // in the constructor and never replaced.
            return toolPanes;
        }
    }

    /// <summary>
    /// Created in the constructor; OnClosing detaches and disposes the tree it holds in
    /// AvailableObjects.
    /// </summary>
    private readonly QueryToolAvailableObjectsViewModel availableObjects;

    public QueryToolAvailableObjectsViewModel AvailableObjects
    {
        get
        {
            return availableObjects;
        }
    }

    /// <summary>
    /// Created in the constructor and added to ToolPanes right after the available objects pane.
    /// </summary>
    private readonly QueryToolHistoryViewModel history;

    public QueryToolHistoryViewModel History
    {
        get
        {
            return history;
        }
    }

    /// <summary>
    /// Keeps three things in step whenever tabs are added or removed: the IsExecutingChanged
    /// subscription of each document, the aggregated IsExecuting flag, and the choice of a first
    /// document. Removed documents are unsubscribed so their runs no longer affect IsExecuting, and
    /// added ones are subscribed so theirs do.
    /// </summary>
    private void Documents_CollectionChanged(
        object? sender,
        NotifyCollectionChangedEventArgs e)
    {
        try
        {
            // OldItems is null for an Add and NewItems is null for a Remove; a Replace fills both,
            // so a replaced document is unsubscribed and its replacement subscribed in the same
            // call.
            if (e.OldItems is not null)
                foreach (var document in
                         e.OldItems.OfType<QueryToolDocumentViewModel>())
                {
                    document.IsExecutingChanged -= Document_IsExecutingChanged;
                }

            if (e.NewItems is not null)
                foreach (var document in
                         e.NewItems.OfType<QueryToolDocumentViewModel>())
                {
                    document.IsExecutingChanged += Document_IsExecutingChanged;
                }

            // Recomputed after the subscriptions change, so removing the only executing document
            // turns IsExecuting off at once without waiting for an event from it.
            AggregateExecutionStatus();

            // Only an Add that leaves exactly one document, the first tab of an empty window,
            // passes. Example: GetOrAddDefaultDocument adds to an empty collection, Count becomes
            // 1, so that document becomes DefaultDocument and ActivePane; adding a second tab
            // leaves Count at 2 and changes neither here.
            if (e.Action == NotifyCollectionChangedAction.Add
                && Documents.Count == 1)
            {
                // With Count at 1 this is the single document just added.
                var firstDocument = Documents.FirstOrDefault();

                if (firstDocument is not null)
                {
                    DefaultDocument = firstDocument;
                    // Setting ActivePane cascades: ActiveDocument is set, its tool panes swap into
                    // ToolPanes, and the save and run commands re-query CanExecute.
                    ActivePane = firstDocument;
                }
            }
        }
        catch (Exception ex)
        {
            // Reported and swallowed, so a failing handler doesn't undo or interrupt the Add or
            // Remove that raised it; the collection change itself has already happened.
            var eoDocuments_OnCollectionChanged =
                ProducerExecutionOptions.GetExecutionOptions(owner, null);

            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, eoDocuments_OnCollectionChanged, null, ex);
        }
    }

    /// <summary>
    /// Subscribed to each document in Documents; fires when that document starts or stops executing
    /// and rebuilds the aggregate flag and the run command state.
    /// </summary>
    private void Document_IsExecutingChanged(
        object? sender,
        EventArgs e)
    {
        try
        {
            AggregateExecutionStatus();
        }
        catch (Exception ex)
        {
            var eoDocuments_IsExecutingChanged =
                ProducerExecutionOptions.GetExecutionOptions(owner, null);

            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, eoDocuments_IsExecutingChanged, null, ex);
        }
    }

    /// <summary>
    /// IsExecuting is true while any document executes, whereas Run and Run All only look at the
    /// active document. Example: with tab A running and tab B active and idle, IsExecuting is true
    /// but Run stays enabled for B; once A stops, IsExecuting turns false. The null checks cover
    /// RunCommand and RunAllCommand reading null before the constructor assigns them.
    /// </summary>
    private void AggregateExecutionStatus()
    {
        IsExecuting = Documents.Any(x => x.IsExecuting);

        // Re-queried here because the IsExecuting of the active document feeds
        // CanExecute_RunAndCommand, and this method runs whenever any document starts or stops.
        RunCommand?.UpdateCanExecuteState();
        RunAllCommand?.UpdateCanExecuteState();
    }

    /// <summary>
    /// Rebuilds a session from the JSON that ToJson writes. Documents are added in the stored
    /// order, which is tab order, and the first one added becomes default and active through
    /// Documents_CollectionChanged. Exceptions, for instance from a stored file that can no longer
    /// be read, are not caught here and reach the caller.
    /// </summary>
    public static QueryToolViewModel FromJson(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string json)
    {
        // Deserialized with Newtonsoft.Json, so the names in the JsonProperty attributes of the
        // private classes below decide which JSON fields are read.
        QueryToolJson queryToolJson = JsonConvert.DeserializeObject<QueryToolJson>(json)!;

        QueryToolViewModel queryToolViewModel = new QueryToolViewModel(owner, executionOptions);

        foreach (var document in queryToolJson.Documents)
        {
            QueryToolDocumentViewModel documentViewModel;

            // A stored path wins: the document is read again from disk, so for saved documents the
            // file content replaces the SourceCode stored in the JSON, and edits never written to
            // the file are not restored. Without a path, the stored title and text make a new
            // unsaved document.
            if (!string.IsNullOrEmpty(document.Path))
            {
                documentViewModel =
                    QueryToolDocumentViewModel.FromFile(owner, executionOptions, document.Path);
            }
            else
            {
                documentViewModel = QueryToolDocumentViewModel.New(
                    owner, executionOptions, document.Title, document.SourceCode);
            }

            // Hint and DbmsOutputFilePath are applied after creation for both kinds of document,
            // since neither FromFile nor New takes them.
            documentViewModel.Hint = document.Hint;
            documentViewModel.DbmsOutputFilePath = document.DbmsOutputFilePath;

            queryToolViewModel.Documents.Add(documentViewModel);
        }

        // Covers a JSON file whose Documents list is empty: the window still opens with one
        // default document.
        queryToolViewModel.GetOrAddDefaultDocument(owner, executionOptions);

        return queryToolViewModel;
    }

    /// <summary>
    /// Returns the first tab, creating it when there is none, so callers always get a document.
    /// Example: with no documents it creates one titled with the translated new name plus ".sql"
    /// and adds it; with tabs A and B it returns A without adding anything.
    /// </summary>
    public QueryToolDocumentViewModel GetOrAddDefaultDocument(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        if (Documents.Count == 0)
        {
            var document = QueryToolDocumentViewModel.New(
                owner, executionOptions,
                DataContext.Current.Translations.fenladex_new + ".sql", null);

            // Automatically adds a pane to ToolPanes.
            //
            Documents.Add(document);

            return document;
        }
        else
        {
            // Index 0 is the first tab in collection order; it need not be the active document,
            // nor DefaultDocument once the first tab has been closed.
            return Documents[0];
        }
    }

    /// <summary>
    /// Serializes every tab in collection order with Newtonsoft.Json. The text comes from
    /// GetEditorText, so unsaved edits are captured, but FromJson only uses that text for documents
    /// without a FilePath.
    /// </summary>
    public string ToJson()
    {
        QueryToolJson queryToolJson = new QueryToolJson();

        foreach (var document in Documents)
        {
            var documentJson = new QueryToolDocumentJson()
            {
                SourceCode = document.GetEditorText(),
                Path = document.FilePath,
                Title = document.Title,
                Hint = document.Hint,
                DbmsOutputFilePath = document.DbmsOutputFilePath
            };

            queryToolJson.Documents.Add(documentJson);
        }

        // Field names follow the JsonProperty attributes; the JsonPropertyName attributes matter
        // only to System.Text.Json, which this method doesn't call.
        return JsonConvert.SerializeObject(queryToolJson);
    }

    #region JsonDocumentation: the files the Draritix Query Tool for Windows writes to remember its last session.

    /// <summary>
    /// The documents open in Query Tool for Windows when it was closed, opened again at the next start.
    /// </summary>
    [JsonDocumentation("The documents open in Query Tool for Windows when it was closed, opened again at the next start.", Title = "Query Tool Documents")]
    private class QueryToolJson
    {
        /// <summary>
        /// The documents, in the order of their tabs.
        /// </summary>
        [JsonDocumentation("The documents, in the order of their tabs.")]
        [JsonProperty("Documents")]
        [JsonPropertyName("Documents")]
        public List<QueryToolDocumentJson> Documents { get; set; } = new List<QueryToolDocumentJson>();
    }


    /// <summary>
    /// One document open in Query Tool for Windows, with the text it held and what the user set on it.
    /// </summary>
    [JsonDocumentation("One document open in Query Tool for Windows, with the text it held and what the user set on it.", Title = "Query Tool Document")]
    private class QueryToolDocumentJson
    {
        /// <summary>
        /// Title of the tab: the file name, or the name given to a document which was never saved.
        /// </summary>
        [JsonDocumentation("Title of the tab: the file name, or the name given to a document which was never saved.", Example = "New 2.sql")]
        [JsonProperty("Title")]
        [JsonPropertyName("Title")]
        public string Title { get; set; }

        /// <summary>
        /// Full path of the file the document was opened from or saved to; absent for a document which was never saved.
        /// </summary>
        [JsonDocumentation("Full path of the file the document was opened from or saved to; absent for a document which was never saved.", Example = @"C:\Scripts\invoices.sql")]
        [JsonProperty("Path")]
        [JsonPropertyName("Path")]
        public string Path { get; set; }

        /// <summary>
        /// Text of the document as it stood in the editor, saved or not.
        /// </summary>
        [JsonDocumentation("Text of the document as it stood in the editor, saved or not.", Example = "select * from me")]
        [JsonProperty("SourceCode")]
        [JsonPropertyName("SourceCode")]
        public string SourceCode { get; set; }

        /// <summary>
        /// Hint the user gave the document to recognise it by, shown on the tool tip of its tab.
        /// </summary>
        [JsonDocumentation("Hint the user gave the document to recognise it by, shown on the tool tip of its tab.", Example = "Month-end invoices")]
        [JsonProperty("Hint")]
        [JsonPropertyName("Hint")]
        public string Hint { get; set; }

        /// <summary>
        /// Full path of the file the DBMS output of the document was last saved to, proposed again by the next save of that output.
        /// </summary>
        [JsonDocumentation("Full path of the file the DBMS output of the document was last saved to, proposed again by the next save of that output.", Example = @"C:\Scripts\invoices-dbms-output.txt")]
        [JsonProperty("DbmsOutputFilePath")]
        [JsonPropertyName("DbmsOutputFilePath")]
        public string DbmsOutputFilePath { get; set; }
    }

    #endregion

    /// <summary>
    /// Maps each visibility dependency property to whether the current user may see that ribbon
    /// item, then writes Visible or Collapsed. Entries set to true always show; the others ask
    /// UtilityBase.Current, mostly by privilege name, with dedicated checks for diagnostics, online
    /// assistance and forums. Collapsed, unlike Hidden, also frees the item's layout space. Runs at
    /// construction and after every connect, disconnect or translation change, because privileges
    /// follow the logged-on user.
    /// </summary>
    private void SetPrivileges()
    {
        // Obtained once and shared by every privilege check in the dictionary below.
        var eoNew =
            ProducerExecutionOptions.GetExecutionOptions(owner, null);

        // Keys are the DependencyProperty objects themselves; the collection initializer calls
        // Add, so listing a property twice would throw an ArgumentException. Run and Run All share
        // one privilege name, so those two buttons always show or hide together.
        var userPrivileges
            = new Dictionary<System.Windows.DependencyProperty, bool>
              {
                  {AboutVisibilityProperty, UtilityBase.Current.IsUserPrivileged(Owner, eoNew, "fenladex_about")},
                  {CloseVisibilityProperty, true},
                  {DiagnosticsVisibilityProperty, UtilityBase.Current.IsUserPrivilegedDiagnostics(Owner, eoNew)},
                  {DisconnectVisibilityProperty, UtilityBase.Current.IsUserPrivileged(Owner, eoNew, "fenladex_disconnect")},
                  {HelpSplitButtonVisibilityProperty, true},
                  {HelpVisibilityProperty, UtilityBase.Current.IsUserPrivileged(Owner, eoNew, "fenladex_help")},
                  {LicenseVisibilityProperty, UtilityBase.Current.IsUserPrivileged(Owner, eoNew, "fenladex_license")},
                  {LogOnSplitButtonVisibilityProperty, true},
                  {LogOnVisibilityProperty, UtilityBase.Current.IsUserPrivileged(Owner, eoNew, "fenladex_connect")},
                  {NewVisibilityProperty, true},
                  {OnlineAssistanceVisibilityProperty, UtilityBase.Current.IsUserPrivilegedOnlineAssistance(Owner, eoNew)},
                  {VisitForumsVisibilityProperty, UtilityBase.Current.IsUserPrivilegedVisitForums(Owner, eoNew)},
                  {OpenVisibilityProperty, true},
                  {PartitionsVisibilityProperty, true},
                  {PreferencesVisibilityProperty, UtilityBase.Current.IsUserPrivileged(Owner, eoNew, "fenladex_preferences")},
                  {ReleaseNotesVisibilityProperty, UtilityBase.Current.IsUserPrivileged(Owner, eoNew, "fenladex_release_notes")},
                  {RunVisibilityProperty, UtilityBase.Current.IsUserPrivileged(Owner, eoNew, "fenladex_querytool_execute")},
                  {RunAllVisibilityProperty, UtilityBase.Current.IsUserPrivileged(Owner, eoNew, "fenladex_querytool_execute")},
                  {DataCacheVisibilityProperty, true},
                  {DataLoaderVisibilityProperty, UtilityBase.Current.IsUserPrivileged(Owner, eoNew, "fenladex_data_loader")},
                  {SaveAsVisibilityProperty, true},
                  {SaveVisibilityProperty, true},
                  {PrintVisibilityProperty, true},
                  {UndoVisibilityProperty, true},
                  {RedoVisibilityProperty, true},
                  {CutVisibilityProperty, true},
                  {CopyVisibilityProperty, true},
                  {PasteVisibilityProperty, true},
                  {FindVisibilityProperty, true},
                  {ReplaceVisibilityProperty, true},
                  {SelectAllVisibilityProperty, true},
                  {UpperCaseVisibilityProperty, true},
                  {LowerCaseVisibilityProperty, true},
                  {InitialCaseVisibilityProperty, true},
                  {GotoVisibilityProperty, true},
                  {DescribeVisibilityProperty, true},
                  {InsertFromSqlVisibilityProperty, true},
                  {RemoveTrailingSpacesVisibilityProperty, true},
                  {EditorWrapCharModeVisibilityProperty, true},
                  {EditorWrapWordModeVisibilityProperty, true},
                  {EditorWrapNoneModeVisibilityProperty, true},
                  {LexerItemListVisibilityProperty, true},
                  {SendFeedbackVisibilityProperty, UtilityBase.Current.IsUserPrivileged(Owner, eoNew, "fenladex_feedback")},
                  {SettingsVisibilityProperty, UtilityBase.Current.IsUserPrivileged(Owner, eoNew, "fenladex_configuration")},
                  {WebsiteVisibilityProperty, UtilityBase.Current.IsUserPrivileged(Owner, eoNew, "fenladex_open_web_site")}
              };

        // Enumeration order doesn't matter here, because each entry writes a different property.
        foreach (var privilege in userPrivileges)
        {
            if (privilege.Value) // visible
            {
                SetValue(privilege.Key, Visibility.Visible);
            }
            else
            {
                SetValue(privilege.Key, Visibility.Collapsed);
            }
        }
    }

    #region Partitions

    void IPartitionViewModel.OnAfterPartitionChange()
    {

    }

    /// <summary>
    /// Queried anew on every read, with no caching: each access asks the connection manager of the
    /// current data context for its partitions, passing a fixed identifier string.
    /// </summary>
    public PartitionInfo[] PartitionInfos
    {
        get
        {
            var eoPartitionInfos =
                ProducerExecutionOptions.GetExecutionOptions(owner, null);

            return ((DataContextBase)DataContext.Current).
                      GetConnectionManager(owner, eoPartitionInfos).
                      GetPartitions(owner, eoPartitionInfos,
                          "itgenqtl264");
        }
    }

    public void ResetPartitionInfo()
    {

    }

    #endregion

    #region Validation

    /// <summary>
    /// Prepares all documents for the window closing in three timed steps: signal every document to
    /// abort, release each document's pane controls, then dispose the available objects tree.
    /// cancel is never set here, so this method doesn't stop the close. An exception is reported,
    /// and any steps after the failing one are skipped.
    /// </summary>
    public void OnClosing(ref bool cancel)
    {
        try
        {
            var eoOnClosing =
                ProducerExecutionOptions.GetExecutionOptions(owner, null);

            // Durations are differences of DateTime.UtcNow readings, logged as whole milliseconds;
            // for instance 1234.6 ms formatted with N0 prints as 1,235 under an English culture.
            var swToStopAll = DateTime.UtcNow;

            // ToArray takes a snapshot, so the loop isn't broken if Documents changes while it
            // runs.
            foreach (var document in Documents.ToArray())
            {
                // Every document receives its abort request before the first PreClose starts,
                // because the two loops are separate rather than one loop doing both per document.
                document.SignalAbort();
            }

            var msToStopAll =
                   (DateTime.UtcNow
                      - swToStopAll).TotalMilliseconds;

            // Documents.Count is read after the loop and counts every document, whether or not it
            // was executing.
            DraritixTrace.WriteLine(Owner, eoOnClosing, $"Requested the abort of what {Documents.Count:N0} document(s) were executing in {msToStopAll:N0} ms.", "itgenqtl279",
               elapsedMilliseconds: msToStopAll,
               quantity: Documents.Count);

            foreach (var document in Documents.ToArray())
            {
                // Control release can be relatively time-consuming, write time to log file.
                //
                var sw = DateTime.UtcNow;
                // Passes true, while CloseDocument passes false for a single tab; the timing
                // around it goes to the trace log per document title.
                document.PreClose(true);
                var ms = (DateTime.UtcNow - sw).TotalMilliseconds;

                DraritixTrace.WriteLine(Owner, eoOnClosing, $"Released the controls of the panes of document '{document.Title}' in {ms:N0} ms.", "itgenqtl280", elapsedMilliseconds: ms);
            }

            // We also don't need the available objects anymore, and this is time consuming.
            //
            var avs = availableObjects.AvailableObjects;
            // The tree is detached from the view model before being disposed, so readers of
            // AvailableObjects see null rather than a disposed tree; a null tree means there is
            // nothing to release and nothing is logged.
            if (avs is not null)
            {
                var sw = DateTime.UtcNow;
                availableObjects.AvailableObjects = null;

                avs.Dispose();

                var ms = (DateTime.UtcNow - sw).TotalMilliseconds;

                DraritixTrace.WriteLine(Owner, eoOnClosing, $"Released the tree of available objects in {ms:N0} ms.", "itgenqtl281", elapsedMilliseconds: ms);

            }
        }
        catch (Exception ex)
        {
            var eoClosing =
                   ProducerExecutionOptions.GetExecutionOptions(owner, null);

            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, eoClosing, null, ex);
        }
    }

    /// <summary>
    /// Removes the tab, makes sure one document remains, then releases the removed document's
    /// controls. Order matters: when the last tab closes, GetOrAddDefaultDocument adds a fresh
    /// default document, and the collection handler makes it default and active before the old one
    /// is released. Asking about unsaved changes is left to CanCloseDocument, which this method
    /// doesn't call.
    /// </summary>
    public void CloseDocument(QueryToolDocumentViewModel document)
    {
        try
        {
            // Remove returns false and changes nothing for a document not in the collection; the
            // steps below still run.
            Documents.Remove(document);

            GetOrAddDefaultDocument(Owner, executionOptions);
            // The null-conditional operator keeps a null argument from throwing here, after the
            // removal and default-document steps have run.
            document?.PreClose(false);
        }
        catch (Exception ex)
        {
            var eoClose =
                ProducerExecutionOptions.GetExecutionOptions(owner, null);

            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, eoClose, null, ex);
        }
    }

    /// <summary>
    /// Decides whether a tab may close: an unchanged document closes at once, a changed one prompts
    /// Yes, No or Cancel. Yes closes only if SaveDocument returns true, so cancelling the file
    /// dialog or a failed save keeps the tab; No discards the changes; Cancel keeps the tab. If
    /// anything throws, the error is reported and the method returns true, letting the close go
    /// ahead.
    /// </summary>
    public bool CanCloseDocument(QueryToolDocumentViewModel document)
    {
        var eoClose =
            ProducerExecutionOptions.GetExecutionOptions(owner, null);

        try
        {
            if (document.HasChanged)
            {
                // Cancel is given as the default result, which the box also returns when dismissed
                // through Escape or its close button, since the button set includes Cancel; that
                // result keeps the tab open.
                var answer = MessageBox.Show(
                    "Do you want to save?", "Draritix",
                    MessageBoxButton.YesNoCancel,
                    MessageBoxImage.Question,
                    MessageBoxResult.Cancel);

                switch (answer)
                {
                    case System.Windows.MessageBoxResult.Yes:
                        // Saves to the existing path without a dialog, or asks for one when the
                        // document is new.
                        return SaveDocument(document, false);
                    case System.Windows.MessageBoxResult.No:
                        // Just close.
                        return true;
                    default:
                        // Forget about the close.
                        return false;
                }
            }

            // Unchanged, continue close.
            return true;
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, eoClose, null, ex);
        }

        return true;
    }

    #endregion

    #region Ribbon

    #region DataCacheCommand

    /// <summary>
    /// The Data Cache command.
    /// </summary>
    public ICommand DataCacheCommand
    {
        get
        {
            // Bound to the Data Cache button, whose visibility SetPrivileges always sets to
            // Visible.
            return (ICommand)GetValue(DataCacheCommandProperty);
        }
        set
        {
            SetValue(DataCacheCommandProperty, value);
        }
    }

    #endregion

    #region DataLoaderCommand

    /// <summary>
    /// The Data Loader command.
    /// </summary>
    public ICommand DataLoaderCommand
    {
        get
        {
            // Opens the data loader; its button shows only with the data loader privilege checked
            // in SetPrivileges.
            return (ICommand)GetValue(DataLoaderCommandProperty);
        }
        set
        {
            SetValue(DataLoaderCommandProperty, value);
        }
    }

    #endregion

    #region Documents

    /// <summary>
    /// The Documents.
    /// </summary>
    public ObservableCollection<QueryToolDocumentViewModel> Documents
    {
        get
        {
            // The constructor assigns this collection and subscribes Documents_CollectionChanged
            // to it, which keeps execution tracking and the first-document choice in step.
            return (ObservableCollection<QueryToolDocumentViewModel>)
                GetValue(DocumentsProperty);
        }
        set
        {
            SetValue(DocumentsProperty, value);
        }
    }

    #endregion
    #region DefaultDocument

    /// <summary>
    /// The default document.
    /// </summary>
    public QueryToolDocumentViewModel? DefaultDocument
    {
        get
        {
            // Set by Documents_CollectionChanged when the first document is added to an empty
            // collection.
            return (QueryToolDocumentViewModel?)GetValue(DefaultDocumentProperty);
        }
        set
        {
            SetValue(DefaultDocumentProperty, value);
        }
    }
    #endregion
    #region ActivePane

    /// <summary>
    /// The Active Pane.
    /// </summary>
    public IAvalonDockPane? ActivePane
    {
        get
        {
            return (IAvalonDockPane?)GetValue(ActivePaneProperty);
        }
        set
        {
            // WPF bindings write through SetValue directly and bypass this CLR setter, so the
            // connection manager's LastUsedGuiAction is updated only when code assigns ActivePane
            // through this property, as the collection handler and the new and open commands do.
            SetValue(ActivePaneProperty, value);

            // Only a document records its title in LastUsedGuiAction; assigning a tool pane or
            // null leaves that value as it was.
            if (value is QueryToolDocumentViewModel document)
            {
                ((DataContextBase)DataContext.Current).GetConnectionManager(owner, executionOptions)
                    .LastUsedGuiAction = document.Title;
            }
        }
    }
    #endregion
    #region ActiveDocument

    /// <summary>
    /// Gets or sets the Active Document.
    /// </summary>
    public QueryToolDocumentViewModel? ActiveDocument
    {
        get
        {
            // Null when no document is active; the save, print and run commands check this value
            // in their CanExecute delegates.
            return (QueryToolDocumentViewModel?)GetValue(ActiveDocumentProperty);
        }
        // Private, so ActiveDocument follows ActivePane through ActivePane_PropertyChanged instead
        // of being set from outside.
        private set
        {
            SetValue(ActiveDocumentProperty, value);
        }
    }
    #endregion
    #region RunCommand dependency property

    /// <summary>
    /// The Run Command.
    /// </summary>
    public RelayCommand RunCommand
    {
        get
        {
            // Typed as RelayCommand rather than ICommand so AggregateExecutionStatus can call
            // UpdateCanExecuteState on it without a cast.
            return (RelayCommand)this.GetValue(RunCommandProperty);
        }
        set
        {
            this.SetValue(RunCommandProperty, value);
        }
    }

    #endregion

    #region RunAllCommand dependency property

    /// <summary>
    /// The Run All Command.
    /// </summary>
    public RelayCommand RunAllCommand
    {
        get
        {
            // Shares CanExecute_RunAndCommand with RunCommand, so both are enabled and disabled
            // together.
            return (RelayCommand)this.GetValue(RunAllCommandProperty);
        }
        set
        {
            this.SetValue(RunAllCommandProperty, value);
        }
    }

    #endregion

    #region IsExecuting

    /// <summary>
    /// Gets the Is Executing.
    /// </summary>
    public bool IsExecuting
    {
        get
        {
            // Aggregate over all documents, recomputed by AggregateExecutionStatus whenever a
            // document starts or stops or the collection changes.
            return (bool)GetValue(IsExecutingProperty);
        }
        // Private because the value is derived from the documents; WPF raises IsExecutingChanged
        // through the property callback when it flips.
        private set
        {
            SetValue(IsExecutingProperty, value);
        }
    }
    #endregion
    #region ApplicationIcon

    /// <summary>
    /// Gets or sets the ApplicationIcon Icon.
    /// </summary>
    public ImageSource ApplicationIcon
    {
        get
        {
            // Assigned once in the constructor from the helper's application icon source.
            return (ImageSource)this.GetValue(ApplicationIconProperty);
        }
        set
        {
            this.SetValue(ApplicationIconProperty, value);
        }
    }
    #endregion

    #region ConnectCommand dependency property
    /// <summary>
    /// Gets or sets the Connect Command.
    /// </summary>
    public ICommand ConnectCommand
    {
        get
        {
            // A RelayCommand whose CanExecute reads ChangeConnectionAllowed; its handler refreshes
            // label and visibilities after the connection check.
            return (ICommand)this.GetValue(ConnectCommandProperty);
        }
        set
        {
            this.SetValue(ConnectCommandProperty, value);
        }
    }

    #endregion
    #region SettingsCommand dependency property
    /// <summary>
    /// Gets or sets the Settings Command.
    /// </summary>
    public ICommand SettingsCommand
    {
        get
        {
            return (ICommand)this.GetValue(SettingsCommandProperty);
        }
        set
        {
            this.SetValue(SettingsCommandProperty, value);
        }
    }
    #endregion
    #region DisconnectCommand dependency property

    /// <summary>
    /// Gets or sets the Disconnect Command.
    /// </summary>
    public ICommand DisconnectCommand
    {
        get
        {
            // Same gate as ConnectCommand; after disconnecting, the label switches to the
            // disconnected text and privileges are checked again.
            return (ICommand)this.GetValue(DisconnectCommandProperty);
        }
        set
        {
            this.SetValue(DisconnectCommandProperty, value);
        }
    }

    #endregion

    #region LogOnSplitButtonLabelProperty dependency property
    /// <summary>
    /// Gets or sets the Log on Split Button Label.
    /// </summary>
    public string LogOnSplitButtonLabel
    {
        get
        {
            // Written by SetConnectionLabel: the short connection description while logged on, the
            // translated disconnected text otherwise.
            return (string)this.GetValue(LogOnSplitButtonLabelProperty);
        }
        set
        {
            this.SetValue(LogOnSplitButtonLabelProperty, value);
        }
    }
    #endregion
    #region LogOnSplitButtonToolTipProperty dependency property
    /// <summary>
    /// Gets or sets the Connection Split Button ToolTip.
    /// </summary>
    public string LogOnSplitButtonToolTip
    {
        get
        {
            // The long connection description while logged on; the same disconnected text as the
            // label when not.
            return (string)this.GetValue(LogOnSplitButtonToolTipProperty);
        }
        set
        {
            this.SetValue(LogOnSplitButtonToolTipProperty, value);
        }
    }

    #endregion

    #region AboutVisibilityProperty dependency property

    /// <summary>
    /// Gets or sets the About Visibility.
    /// </summary>
    public Visibility AboutVisibility
    {
        get
        {
            // SetPrivileges writes Visible or Collapsed here from a privilege check on the about
            // entry.
            return (Visibility)this.GetValue(AboutVisibilityProperty);
        }
        set
        {
            this.SetValue(AboutVisibilityProperty, value);
        }
    }
    #endregion
    #region CloseVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Close Visibility.
    /// </summary>
    public Visibility CloseVisibility
    {
        get
        {
            // SetPrivileges always writes Visible here.
            return (Visibility)this.GetValue(CloseVisibilityProperty);
        }
        set
        {
            this.SetValue(CloseVisibilityProperty, value);
        }
    }

    #endregion
    #region DiagnosticsVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Diagnostics Visibility.
    /// </summary>
    public Visibility DiagnosticsVisibility
    {
        get
        {
            return (Visibility)this.GetValue(DiagnosticsVisibilityProperty);
        }
        set
        {
            this.SetValue(DiagnosticsVisibilityProperty, value);
        }
    }
    #endregion
    #region KeychainVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Keychain Visibility.
    /// </summary>
    public Visibility KeychainVisibility
    {
        get
        {
            // Not among the entries SetPrivileges writes, so unless set elsewhere it keeps the
            // registered default, Visible, the first value of the Visibility enum.
            return (Visibility)this.GetValue(KeychainVisibilityProperty);
        }
        set
        {
            this.SetValue(KeychainVisibilityProperty, value);
        }
    }

    #endregion
    #region DisconnectVisibilityProperty dependency property

    /// <summary>
    /// Gets or sets the Disconnect Visibility.
    /// </summary>
    public Visibility DisconnectVisibility
    {
        get
        {
            return (Visibility)this.GetValue(DisconnectVisibilityProperty);
        }
        set
        {
            this.SetValue(DisconnectVisibilityProperty, value);
        }
    }
    #endregion

    #region HelpSplitButtonVisibilityProperty dependency property

    /// <summary>
    /// Gets or sets the Help Split Button Visibility.
    /// </summary>
    public Visibility HelpSplitButtonVisibility
    {
        get
        {
            return (Visibility)this.GetValue(HelpSplitButtonVisibilityProperty);
        }
        set
        {
            this.SetValue(HelpSplitButtonVisibilityProperty, value);
        }
    }
    #endregion
    #region HelpVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Help Visibility.
    /// </summary>
    public Visibility HelpVisibility
    {
        get
        {
            return (Visibility)this.GetValue(HelpVisibilityProperty);
        }
        set
        {
            this.SetValue(HelpVisibilityProperty, value);
        }
    }
    #endregion

    #region LicenseVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the License Visibility.
    /// </summary>
    public Visibility LicenseVisibility
    {
        get
        {
            return (Visibility)this.GetValue(LicenseVisibilityProperty);
        }
        set
        {
            this.SetValue(LicenseVisibilityProperty, value);
        }
    }
    #endregion
    #region LogOnSplitButtonVisibilityProperty dependency property

    /// <summary>
    /// Gets or sets the Log on Split Button Visibility.
    /// </summary>
    public Visibility LogOnSplitButtonVisibility
    {
        get
        {
            return (Visibility)GetValue(LogOnSplitButtonVisibilityProperty);
        }
        set
        {
            SetValue(LogOnSplitButtonVisibilityProperty, value);
        }
    }
    #endregion
    #region LogOnVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Log on Visibility.
    /// </summary>
    public Visibility LogOnVisibility
    {
        get
        {
            return (Visibility)this.GetValue(LogOnVisibilityProperty);
        }
        set
        {
            this.SetValue(LogOnVisibilityProperty, value);
        }
    }

    #endregion
    #region NewVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the New Visibility.
    /// </summary>
    public Visibility NewVisibility
    {
        get
        {
            return (Visibility)this.GetValue(NewVisibilityProperty);
        }
        set
        {
            this.SetValue(NewVisibilityProperty, value);
        }
    }
    #endregion

    #region OnlineAssistanceVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Online Assistance Visibility.
    /// </summary>
    public Visibility OnlineAssistanceVisibility
    {
        get
        {
            return (Visibility)this.GetValue(OnlineAssistanceVisibilityProperty);
        }
        set
        {
            this.SetValue(OnlineAssistanceVisibilityProperty, value);
        }
    }

    #endregion
    #region VisitForumsVisibilityProperty dependency property

    /// <summary>
    /// Gets or sets the Visit Forums Visibility.
    /// </summary>
    public Visibility VisitForumsVisibility
    {
        get
        {
            return (Visibility)this.GetValue(VisitForumsVisibilityProperty);
        }
        set
        {
            this.SetValue(VisitForumsVisibilityProperty, value);
        }
    }

    #endregion

    #region OpenVisibilityProperty dependency property

    /// <summary>
    /// Gets or sets the Open Visibility.
    /// </summary>
    public Visibility OpenVisibility
    {
        get
        {
            return (Visibility)this.GetValue(OpenVisibilityProperty);
        }
        set
        {
            this.SetValue(OpenVisibilityProperty, value);
        }
    }
    #endregion
    #region PartitionsVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Partitions Visibility.
    /// </summary>
    public Visibility PartitionsVisibility
    {
        get
        {
            return (Visibility)this.GetValue(PartitionsVisibilityProperty);
        }
        set
        {
            this.SetValue(PartitionsVisibilityProperty, value);
        }
    }
    #endregion
    #region PreferencesVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Preferences Visibility.
    /// </summary>
    public Visibility PreferencesVisibility
    {
        get
        {
            return (Visibility)this.GetValue(PreferencesVisibilityProperty);
        }
        set
        {
            this.SetValue(PreferencesVisibilityProperty, value);
        }
    }
    #endregion
    #region ReleaseNotesVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Release Notes Visibility.
    /// </summary>
    public Visibility ReleaseNotesVisibility
    {
        get
        {
            return (Visibility)this.GetValue(ReleaseNotesVisibilityProperty);
        }
        set
        {
            this.SetValue(ReleaseNotesVisibilityProperty, value);
        }
    }
    #endregion

    #region RunVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Run Visibility.
    /// </summary>
    public Visibility RunVisibility
    {
        get
        {
            // Shares its privilege name with RunAllVisibility in SetPrivileges, so the two always
            // match.
            return (Visibility)this.GetValue(RunVisibilityProperty);
        }
        set
        {
            this.SetValue(RunVisibilityProperty, value);
        }
    }
    #endregion
    #region RunAllVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Run All Visibility.
    /// </summary>
    public Visibility RunAllVisibility
    {
        get
        {
            return (Visibility)this.GetValue(RunAllVisibilityProperty);
        }
        set
        {
            this.SetValue(RunAllVisibilityProperty, value);
        }
    }

    #endregion

    #region DataCacheVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Data Cache Visibility.
    /// </summary>
    public Visibility DataCacheVisibility
    {
        get
        {
            return (Visibility)this.GetValue(DataCacheVisibilityProperty);
        }
        set
        {
            this.SetValue(DataCacheVisibilityProperty, value);
        }
    }

    #endregion
    #region DataLoaderVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Data Loader Visibility.
    /// </summary>
    public Visibility DataLoaderVisibility
    {
        get
        {
            // Set from the data loader privilege in SetPrivileges.
            return (Visibility)GetValue(DataLoaderVisibilityProperty);
        }
        set
        {
            SetValue(DataLoaderVisibilityProperty, value);
        }
    }
    #endregion
    #region SaveAsVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Save As Visibility.
    /// </summary>
    public Visibility SaveAsVisibility
    {
        get
        {
            return (Visibility)this.GetValue(SaveAsVisibilityProperty);
        }
        set
        {
            this.SetValue(SaveAsVisibilityProperty, value);
        }
    }
    #endregion
    #region PrintVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Print Visibility.
    /// </summary>
    public Visibility PrintVisibility
    {
        get
        {
            return (Visibility)this.GetValue(PrintVisibilityProperty);
        }
        set
        {
            this.SetValue(PrintVisibilityProperty, value);
        }
    }
    #endregion

    #region UndoVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Undo Visibility.
    /// </summary>
    public Visibility UndoVisibility
    {
        get
        {
            return (Visibility)this.GetValue(UndoVisibilityProperty);
        }
        set
        {
            this.SetValue(UndoVisibilityProperty, value);
        }
    }
    #endregion
    #region RedoVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Redo Visibility.
    /// </summary>
    public Visibility RedoVisibility
    {
        get
        {
            return (Visibility)this.GetValue(RedoVisibilityProperty);
        }
        set
        {
            this.SetValue(RedoVisibilityProperty, value);
        }
    }
    #endregion

    #region CutVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Cut Visibility.
    /// </summary>
    public Visibility CutVisibility
    {
        get
        {
            return (Visibility)this.GetValue(CutVisibilityProperty);
        }
        set
        {
            this.SetValue(CutVisibilityProperty, value);
        }
    }
    #endregion
    #region CopyVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Copy Visibility.
    /// </summary>
    public Visibility CopyVisibility
    {
        get
        {
            return (Visibility)this.GetValue(CopyVisibilityProperty);
        }
        set
        {
            this.SetValue(CopyVisibilityProperty, value);
        }
    }

    #endregion
    #region PasteVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Paste Visibility.
    /// </summary>
    public Visibility PasteVisibility
    {
        get
        {
            return (Visibility)this.GetValue(PasteVisibilityProperty);
        }
        set
        {
            this.SetValue(PasteVisibilityProperty, value);
        }
    }
    #endregion
    #region FindVisibilityProperty dependency property

    /// <summary>
    /// Gets or sets the Find Visibility.
    /// </summary>
    public Visibility FindVisibility
    {
        get
        {
            return (Visibility)this.GetValue(FindVisibilityProperty);
        }
        set
        {
            this.SetValue(FindVisibilityProperty, value);
        }
    }
    #endregion
    #region UpperCaseVisibilityProperty dependency property

    /// <summary>
    /// Gets or sets the Upper Case Visibility.
    /// </summary>
    public Visibility UpperCaseVisibility
    {
        get
        {
            return (Visibility)this.GetValue(UpperCaseVisibilityProperty);
        }
        set
        {
            this.SetValue(UpperCaseVisibilityProperty, value);
        }
    }
    #endregion
    #region LowerCaseVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Lower Case Visibility.
    /// </summary>
    public Visibility LowerCaseVisibility
    {
        get
        {
            return (Visibility)this.GetValue(LowerCaseVisibilityProperty);
        }
        set
        {
            this.SetValue(LowerCaseVisibilityProperty, value);
        }
    }
    #endregion
    #region InitialCaseVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Initial Case Visibility.
    /// </summary>
    public Visibility InitialCaseVisibility
    {
        get
        {
            return (Visibility)this.GetValue(InitialCaseVisibilityProperty);
        }
        set
        {
            this.SetValue(InitialCaseVisibilityProperty, value);
        }
    }

    #endregion

    #region RemoveTrailingSpacesVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Remove Trailing Spaces Visibility.
    /// </summary>
    public Visibility RemoveTrailingSpacesVisibility
    {
        get
        {
            return (Visibility)this.GetValue(
                RemoveTrailingSpacesVisibilityProperty);
        }
        set
        {
            this.SetValue(
                RemoveTrailingSpacesVisibilityProperty,
                value);
        }
    }
    #endregion

    #region EditorWrapCharModeVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Editor Wrap Char Mode Visibility.
    /// </summary>
    public Visibility EditorWrapCharModeVisibility
    {
        get
        {
            return (Visibility)this.GetValue(
                EditorWrapCharModeVisibilityProperty);
        }
        set
        {
            this.SetValue(
                EditorWrapCharModeVisibilityProperty,
                value);
        }
    }
    #endregion
    #region EditorWrapWordModeVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Editor Wrap Word Mode Visibility.
    /// </summary>
    public Visibility EditorWrapWordModeVisibility
    {
        get
        {
            return (Visibility)this.GetValue(
                EditorWrapWordModeVisibilityProperty);
        }
        set
        {
            this.SetValue(
                EditorWrapWordModeVisibilityProperty,
                value);
        }
    }
    #endregion
    #region EditorWrapNoneModeVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Editor Wrap None Mode Visibility.
    /// </summary>
    public Visibility EditorWrapNoneModeVisibility
    {
        get
        {
            return (Visibility)this.GetValue(
                EditorWrapNoneModeVisibilityProperty);
        }
        set
        {
            this.SetValue(
                EditorWrapNoneModeVisibilityProperty,
                value);
        }
    }

    #endregion

    #region DescribeVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Describe Visibility.
    /// </summary>
    public Visibility DescribeVisibility
    {
        get
        {
            return (Visibility)this.GetValue(DescribeVisibilityProperty);
        }
        set
        {
            this.SetValue(DescribeVisibilityProperty, value);
        }
    }
    #endregion

    #region InsertFromSqlVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Insert From Sql Visibility.
    /// </summary>
    public Visibility InsertFromSqlVisibility
    {
        get
        {
            return (Visibility)this.GetValue(InsertFromSqlVisibilityProperty);
        }
        set
        {
            this.SetValue(InsertFromSqlVisibilityProperty, value);
        }
    }
    #endregion
    #region LexerItemListVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Lexer Item List Visibility.
    /// </summary>
    public Visibility LexerItemListVisibility
    {
        get
        {
            return (Visibility)GetValue(LexerItemListVisibilityProperty);
        }
        set
        {
            SetValue(LexerItemListVisibilityProperty, value);
        }
    }
    #endregion

    #region ReplaceVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Replace Visibility.
    /// </summary>
    public Visibility ReplaceVisibility
    {
        get
        {
            return (Visibility)this.GetValue(ReplaceVisibilityProperty);
        }
        set
        {
            this.SetValue(ReplaceVisibilityProperty, value);
        }
    }

    #endregion
    #region SelectAllVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Select All Visibility.
    /// </summary>
    public Visibility SelectAllVisibility
    {
        get
        {
            return (Visibility)this.GetValue(SelectAllVisibilityProperty);
        }
        set
        {
            this.SetValue(SelectAllVisibilityProperty, value);
        }
    }
    #endregion
    #region GotoVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Goto Visibility.
    /// </summary>
    public Visibility GotoVisibility
    {
        get
        {
            return (Visibility)GetValue(GotoVisibilityProperty);
        }
        set
        {
            SetValue(GotoVisibilityProperty, value);
        }
    }
    #endregion

    #region SaveVisibilityProperty dependency property

    /// <summary>
    /// Gets or sets the Save Visibility.
    /// </summary>
    public Visibility SaveVisibility
    {
        get
        {
            return (Visibility)GetValue(SaveVisibilityProperty);
        }
        set
        {
            SetValue(SaveVisibilityProperty, value);
        }
    }
    #endregion
    #region SendFeedbackVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Send Feedback Visibility.
    /// </summary>
    public Visibility SendFeedbackVisibility
    {
        get
        {
            return (Visibility)this.GetValue(SendFeedbackVisibilityProperty);
        }
        set
        {
            this.SetValue(SendFeedbackVisibilityProperty, value);
        }
    }
    #endregion

    #region SettingsVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Settings Visibility.
    /// </summary>
    public Visibility SettingsVisibility
    {
        get
        {
            return (Visibility)this.GetValue(SettingsVisibilityProperty);
        }
        set
        {
            this.SetValue(SettingsVisibilityProperty, value);
        }
    }
    #endregion
    #region WebsiteVisibilityProperty dependency property
    /// <summary>
    /// Gets or sets the Website Visibility.
    /// </summary>
    public Visibility WebsiteVisibility
    {
        get
        {
            return (Visibility)this.GetValue(WebsiteVisibilityProperty);
        }
        set
        {
            this.SetValue(WebsiteVisibilityProperty, value);
        }
    }

    #endregion

    #region ConnectionImageProperty dependency property
    /// <summary>
    /// Gets or sets the Connection Image.
    /// </summary>
    public ImageSource ConnectionImage
    {
        get
        {
            // The user thumbnail, the bundled web service icon or the plain connect icon, chosen
            // by SetConnectionLabel from the connection state.
            return (ImageSource)GetValue(ConnectionImageProperty);
        }
        set
        {
            SetValue(ConnectionImageProperty, value);
        }
    }

    #endregion

    #region PartitionsCommandProperty dependency property
    /// <summary>
    /// Gets or sets the Partitions Command.
    /// </summary>
    public ICommand PartitionsCommand
    {
        get
        {
            return (ICommand)this.GetValue(PartitionsCommandProperty);
        }
        set
        {
            this.SetValue(PartitionsCommandProperty, value);
        }
    }
    #endregion
    #region PreferencesCommandProperty dependency property
    /// <summary>
    /// Gets or sets the Preferences Command.
    /// </summary>
    public ICommand PreferencesCommand
    {
        get
        {
            return (ICommand)this.GetValue(PreferencesCommandProperty);
        }
        set
        {
            this.SetValue(PreferencesCommandProperty, value);
        }
    }
    #endregion

    #region OnlineAssistanceCommandProperty dependency property

    /// <summary>
    /// Gets or sets the Online Assistance Command.
    /// </summary>
    public ICommand OnlineAssistanceCommand
    {
        get
        {
            return (ICommand)this.GetValue(OnlineAssistanceCommandProperty);
        }
        set
        {
            this.SetValue(OnlineAssistanceCommandProperty, value);
        }
    }

    #endregion
    #region VisitForumsCommandProperty dependency property

    /// <summary>
    /// Gets or sets the Visit Forums Command.
    /// </summary>
    public ICommand VisitForumsCommand
    {
        get
        {
            return (ICommand)this.GetValue(VisitForumsCommandProperty);
        }
        set
        {
            this.SetValue(VisitForumsCommandProperty, value);
        }
    }

    #endregion
    #region DraritixWebsiteCommandProperty dependency property

    /// <summary>
    /// Gets or sets the Draritix Website Command.
    /// </summary>
    public ICommand DraritixWebsiteCommand
    {
        get
        {
            return (ICommand)this.GetValue(DraritixWebsiteCommandProperty);
        }
        set
        {
            this.SetValue(DraritixWebsiteCommandProperty, value);
        }
    }

    #endregion
    #region ReleaseNotesCommandProperty dependency property

    /// <summary>
    /// Gets or sets the Release Notes Command.
    /// </summary>
    public ICommand ReleaseNotesCommand
    {
        get
        {
            return (ICommand)this.GetValue(ReleaseNotesCommandProperty);
        }
        set
        {
            this.SetValue(ReleaseNotesCommandProperty, value);
        }
    }
    #endregion
    #region SendFeedbackCommandProperty dependency property
    /// <summary>
    /// Gets or sets the Send Feedback Command.
    /// </summary>
    public ICommand SendFeedbackCommand
    {
        get
        {
            return (ICommand)this.GetValue(SendFeedbackCommandProperty);
        }
        set
        {
            this.SetValue(SendFeedbackCommandProperty, value);
        }
    }
    #endregion
    #region LicenseCommandProperty dependency property
    /// <summary>
    /// Gets or sets the License Command.
    /// </summary>
    public ICommand LicenseCommand
    {
        get
        {
            return (ICommand)this.GetValue(LicenseCommandProperty);
        }
        set
        {
            this.SetValue(LicenseCommandProperty, value);
        }
    }

    #endregion
    #region AboutCommandProperty dependency property
    /// <summary>
    /// Gets or sets the About Command.
    /// </summary>
    public ICommand AboutCommand
    {
        get
        {
            return (ICommand)this.GetValue(AboutCommandProperty);
        }
        set
        {
            this.SetValue(AboutCommandProperty, value);
        }
    }

    #endregion
    #region HelpCommandProperty dependency property
    /// <summary>
    /// Gets or sets the Help Command.
    /// </summary>
    public ICommand HelpCommand
    {
        get
        {
            return (ICommand)this.GetValue(HelpCommandProperty);
        }
        set
        {
            this.SetValue(HelpCommandProperty, value);
        }
    }

    #endregion
    #region DiagnosticsCommandProperty dependency property
    /// <summary>
    /// Gets or sets the Diagnostics Command.
    /// </summary>
    public ICommand DiagnosticsCommand
    {
        get
        {
            return (ICommand)this.GetValue(DiagnosticsCommandProperty);
        }
        set
        {
            this.SetValue(DiagnosticsCommandProperty, value);
        }
    }

    #endregion
    #region KeychainCommandProperty dependency property
    /// <summary>
    /// Gets or sets the Keychain Command.
    /// </summary>
    public ICommand KeychainCommand
    {
        get
        {
            return (ICommand)this.GetValue(KeychainCommandProperty);
        }
        set
        {
            this.SetValue(KeychainCommandProperty, value);
        }
    }

    #endregion

    #region NewCommandProperty dependency property

    /// <summary>
    /// Gets or sets the New Command.
    /// </summary>
    public ICommand NewCommand
    {
        get
        {
            return (ICommand)this.GetValue(NewCommandProperty);
        }
        set
        {
            this.SetValue(NewCommandProperty, value);
        }
    }
    #endregion
    #region OpenCommandProperty dependency property
    /// <summary>
    /// Gets or sets the Open Command.
    /// </summary>
    public ICommand OpenCommand
    {
        get
        {
            return (ICommand)this.GetValue(OpenCommandProperty);
        }
        set
        {
            this.SetValue(OpenCommandProperty, value);
        }
    }
    #endregion
    #region SaveCommandProperty dependency property
    /// <summary>
    /// Gets or sets the Save Command.
    /// </summary>
    public ICommand SaveCommand
    {
        get
        {
            // Its CanExecute requires an active document, and it is listed in the commands array,
            // so it re-queries whenever the active tab changes.
            return (ICommand)this.GetValue(SaveCommandProperty);
        }
        set
        {
            this.SetValue(SaveCommandProperty, value);
        }
    }
    #endregion
    #region SaveAsCommandProperty dependency property
    /// <summary>
    /// Gets or sets the Save As Command.
    /// </summary>
    public ICommand SaveAsCommand
    {
        get
        {
            // Same handler and gate as SaveCommand, but it always asks for a file name.
            return (ICommand)this.GetValue(SaveAsCommandProperty);
        }
        set
        {
            this.SetValue(SaveAsCommandProperty, value);
        }
    }
    #endregion
    #region PrintCommandProperty dependency property
    /// <summary>
    /// Gets or sets the Print Command.
    /// </summary>
    public ICommand PrintCommand
    {
        get
        {
            // Its CanExecute requires an active document.
            return (ICommand)this.GetValue(PrintCommandProperty);
        }
        set
        {
            this.SetValue(PrintCommandProperty, value);
        }
    }
    #endregion

    #region UndoCommandProperty dependency property
    /// <summary>
    /// Gets or sets the Undo Command.
    /// </summary>
    public ICommand UndoCommand
    {
        get
        {
            return (ICommand)this.GetValue(UndoCommandProperty);
        }
        set
        {
            this.SetValue(UndoCommandProperty, value);
        }
    }
    #endregion
    #region RedoCommandProperty dependency property
    /// <summary>
    /// Gets or sets the Redo Command.
    /// </summary>
    public ICommand RedoCommand
    {
        get
        {
            return (ICommand)this.GetValue(RedoCommandProperty);
        }
        set
        {
            this.SetValue(RedoCommandProperty, value);
        }
    }

    #endregion
    #region CutCommandProperty dependency property
    /// <summary>
    /// Gets or sets the Cut Command.
    /// </summary>
    public ICommand CutCommand
    {
        get
        {
            return (ICommand)this.GetValue(CutCommandProperty);
        }
        set
        {
            this.SetValue(CutCommandProperty, value);
        }
    }
    #endregion
    #region CopyCommandProperty dependency property

    /// <summary>
    /// Gets or sets the Copy Command.
    /// </summary>
    public ICommand CopyCommand
    {
        get
        {
            return (ICommand)this.GetValue(CopyCommandProperty);
        }
        set
        {
            this.SetValue(CopyCommandProperty, value);
        }
    }

    #endregion
    #region PasteCommandProperty dependency property
    /// <summary>
    /// Gets or sets the Paste Command.
    /// </summary>
    public ICommand PasteCommand
    {
        get
        {
            return (ICommand)this.GetValue(PasteCommandProperty);
        }
        set
        {
            this.SetValue(PasteCommandProperty, value);
        }
    }

    #endregion
    #region FindCommandProperty dependency property
    /// <summary>
    /// Gets or sets the Find Command.
    /// </summary>
    public ICommand FindCommand
    {
        get
        {
            return (ICommand)this.GetValue(FindCommandProperty);
        }
        set
        {
            this.SetValue(FindCommandProperty, value);
        }
    }

    #endregion
    #region ReplaceCommandProperty dependency property
    /// <summary>
    /// Gets or sets the Replace Command.
    /// </summary>
    public ICommand ReplaceCommand
    {
        get
        {
            return (ICommand)this.GetValue(ReplaceCommandProperty);
        }
        set
        {
            this.SetValue(ReplaceCommandProperty, value);
        }
    }
    #endregion
    #region SelectAllCommandProperty dependency property
    /// <summary>
    /// Gets or sets the Select All Command.
    /// </summary>
    public ICommand SelectAllCommand
    {
        get
        {
            return (ICommand)this.GetValue(SelectAllCommandProperty);
        }
        set
        {
            this.SetValue(SelectAllCommandProperty, value);
        }
    }
    #endregion
    #region UpperCaseCommandProperty dependency property
    /// <summary>
    /// Gets or sets the Upper Case Command.
    /// </summary>
    public ICommand UpperCaseCommand
    {
        get
        {
            return (ICommand)this.GetValue(UpperCaseCommandProperty);
        }
        set
        {
            this.SetValue(UpperCaseCommandProperty, value);
        }
    }

    #endregion
    #region LowerCaseCommandProperty dependency property

    /// <summary>
    /// Gets or sets the Lower Case Command.
    /// </summary>
    public ICommand LowerCaseCommand
    {
        get
        {
            return (ICommand)this.GetValue(LowerCaseCommandProperty);
        }
        set
        {
            this.SetValue(LowerCaseCommandProperty, value);
        }
    }

    #endregion

    #region InitialCaseCommandProperty dependency property
    /// <summary>
    /// Gets or sets the Initial Case Command.
    /// </summary>
    public ICommand InitialCaseCommand
    {
        get
        {
            return (ICommand)this.GetValue(InitialCaseCommandProperty);
        }
        set
        {
            this.SetValue(InitialCaseCommandProperty, value);
        }
    }
    #endregion
    #region GotoCommandProperty dependency property
    /// <summary>
    /// Gets or sets the Goto Command.
    /// </summary>
    public ICommand GotoCommand
    {
        get
        {
            return (ICommand)this.GetValue(GotoCommandProperty);
        }
        set
        {
            this.SetValue(GotoCommandProperty, value);
        }
    }

    #endregion

    #region RemoveTrailingSpacesCommandProperty dependency property
    /// <summary>
    /// Gets or sets the Remove Trailing Spaces Command.
    /// </summary>
    public ICommand RemoveTrailingSpacesCommand
    {
        get
        {
            return (ICommand)this.GetValue(
                RemoveTrailingSpacesCommandProperty);
        }
        set
        {
            this.SetValue(
                RemoveTrailingSpacesCommandProperty,
                value);
        }
    }
    #endregion

    #region DescribeCommandProperty dependency property
    /// <summary>
    /// Gets or sets the Describe Command.
    /// </summary>
    public ICommand DescribeCommand
    {
        get
        {
            return (ICommand)this.GetValue(DescribeCommandProperty);
        }
        set
        {
            this.SetValue(DescribeCommandProperty, value);
        }
    }
    #endregion
    #region InsertFromSqlCommandProperty dependency property
    /// <summary>
    /// Gets or sets the Insert From Sql Command.
    /// </summary>
    public ICommand InsertFromSqlCommand
    {
        get
        {
            return (ICommand)this.GetValue(InsertFromSqlCommandProperty);
        }
        set
        {
            this.SetValue(InsertFromSqlCommandProperty, value);
        }
    }
    #endregion
    #region LexerItemListProperty dependency property
    /// <summary>
    /// Gets or sets the Lexer Item List.
    /// </summary>
    public List<LexerSetting> LexerItemList
    {
        get
        {
            // Holds the copy of LexerSettings.SupportedLexers made in the constructor.
            return (List<LexerSetting>)GetValue(LexerItemListProperty);
        }
        set
        {
            SetValue(LexerItemListProperty, value);
        }
    }

    #endregion

    #region EditorWrapCharModeCommandProperty dependency property
    /// <summary>
    /// Gets or sets the Editor Wrap Character Mode Command.
    /// </summary>
    public ICommand EditorWrapCharModeCommand
    {
        get
        {
            return (ICommand)this.GetValue(
                EditorWrapCharModeCommandProperty);
        }
        set
        {
            this.SetValue(
                EditorWrapCharModeCommandProperty,
                value);
        }
    }
    #endregion
    #region EditorWrapWordModeCommandProperty dependency property
    /// <summary>
    /// Gets or sets the Editor Wrap Word Mode Command.
    /// </summary>
    public ICommand EditorWrapWordModeCommand
    {
        get
        {
            return (ICommand)this.GetValue(
                EditorWrapWordModeCommandProperty);
        }
        set
        {
            this.SetValue(
                EditorWrapWordModeCommandProperty,
                value);
        }
    }
    #endregion
    #region EditorWrapNoneModeCommandProperty dependency property
    /// <summary>
    /// Gets or sets the Editor Wrap None Mode Command.
    /// </summary>
    public ICommand EditorWrapNoneModeCommand
    {
        get
        {
            return (ICommand)this.GetValue(
                EditorWrapNoneModeCommandProperty);
        }
        set
        {
            this.SetValue(
                EditorWrapNoneModeCommandProperty,
                value);
        }
    }
    #endregion

    #endregion

    #region Command Code

    #region UndoCommandProperty dependency property
    /// <summary>
    /// The Undo Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty UndoCommandProperty =
        DependencyProperty.Register(
            "UndoCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion
    #region RedoCommandProperty dependency property
    /// <summary>
    /// The Redo Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty RedoCommandProperty =
        DependencyProperty.Register(
            "RedoCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion
    #region CutCommandProperty dependency property
    /// <summary>
    /// The Cut Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty CutCommandProperty =
        DependencyProperty.Register(
            "CutCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion
    #region CopyCommandProperty dependency property
    /// <summary>
    /// The Copy Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty CopyCommandProperty =
        DependencyProperty.Register(
            "CopyCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion
    #region PasteCommandProperty dependency property
    /// <summary>
    /// The Paste Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty PasteCommandProperty =
        DependencyProperty.Register(
            "PasteCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion
    #region FindCommandProperty dependency property
    /// <summary>
    /// The Find Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty FindCommandProperty =
        DependencyProperty.Register(
            "FindCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion
    #region ReplaceCommandProperty dependency property
    /// <summary>
    /// The Replace Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty ReplaceCommandProperty =
        DependencyProperty.Register(
            "ReplaceCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion
    #region SelectAllCommandProperty dependency property
    /// <summary>
    /// The Select All Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty SelectAllCommandProperty =
        DependencyProperty.Register(
            "SelectAllCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion
    #region UpperCaseCommandProperty dependency property
    /// <summary>
    /// The Upper Case Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty UpperCaseCommandProperty =
        DependencyProperty.Register(
            "UpperCaseCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion
    #region LowerCaseCommandProperty dependency property
    /// <summary>
    /// The Lower Case Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty LowerCaseCommandProperty =
        DependencyProperty.Register(
            "LowerCaseCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion
    #region InitialCaseCommandProperty dependency property
    /// <summary>
    /// The Initial Case Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty InitialCaseCommandProperty =
        DependencyProperty.Register(
            "InitialCaseCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion
    #region GotoCommandProperty dependency property
    /// <summary>
    /// The Goto Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty GotoCommandProperty =
        DependencyProperty.Register(
            "GotoCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion
    #region RemoveTrailingSpacesCommandProperty dependency property
    /// <summary>
    /// The Remove Trailing Spaces Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty RemoveTrailingSpacesCommandProperty =
        DependencyProperty.Register(
            "RemoveTrailingSpacesCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion
    #region EditorWrapCharModeCommandProperty dependency property
    /// <summary>
    /// The Editor Wrap Char Mode Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty EditorWrapCharModeCommandProperty =
        DependencyProperty.Register(
            "EditorWrapCharModeCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion
    #region EditorWrapWordModeCommandProperty dependency property
    /// <summary>
    /// The Editor Wrap Word Mode Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty EditorWrapWordModeCommandProperty =
        DependencyProperty.Register(
            "EditorWrapWordModeCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion
    #region EditorWrapNoneModeCommandProperty dependency property
    /// <summary>
    /// The Editor Wrap None Mode Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty EditorWrapNoneModeCommandProperty =
        DependencyProperty.Register(
            "EditorWrapNoneModeCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion
    #region DescribeCommandProperty dependency property
    /// <summary>
    /// The Describe Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty DescribeCommandProperty =
        DependencyProperty.Register(
            "DescribeCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion
    #region InsertFromSqlCommandProperty dependency property
    /// <summary>
    /// The Insert From Sql Command property dependency property.
    /// </summary>
    public static readonly DependencyProperty InsertFromSqlCommandProperty =
        DependencyProperty.Register(
            "InsertFromSqlCommand",
            typeof(ICommand),
            typeof(QueryToolViewModel));
    #endregion
    #region LexerItemListProperty dependency property
    /// <summary>
    /// The Lexer Item List property dependency property.
    /// </summary>
    public static readonly DependencyProperty LexerItemListProperty =
        DependencyProperty.Register(
            "LexerItemList",
            typeof(List<LexerSetting>),
            typeof(QueryToolViewModel));
    #endregion

    /// <summary>
    /// Adds an empty document titled with the translated new-file template and makes it the active
    /// tab. The title must differ from every open tab: the first candidate is formatted without a
    /// number, and each clash retries with " 2", " 3" and so on. Example: with tabs titled by the
    /// plain candidate and by the " 2" candidate, the first pass hits the plain one, the second
    /// hits " 2", and the third finds no match, so " 3" is used.
    /// </summary>
    private void NewCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string extension)
    {
        try
        {
            // Make it a new unique name within this session.
            //
            var fileName = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_new_file_par2, null, extension);

            // ext is the next number to try and only grows; the loop ends once a whole pass over
            // the documents finds no tab with the candidate title.
            var ext = 2;
            var existsAlready = false;

            // Each match rescans all documents from the start, because the new candidate could
            // equal a title the pass had already checked.
            do
            {
                var exists = false;
                foreach (var document in Documents)
                {
                    if (document.Title == fileName)
                    {
                        exists = true;
                        fileName = StringifyFormat.FormatSafe(DataContext.Current.Translations.fenladex_new_file_par2, $" {ext}", extension);
                        ext++;
                        break;
                    }
                }

                // existsAlready is true when the pass found no clash, which ends the loop.
                existsAlready = !exists;
            }
            while (!existsAlready);

            var queryToolDocumentViewModel = QueryToolDocumentViewModel.New(
                Owner, executionOptions, fileName, null);

            // Automatically adds a pane to ToolPanes.
            //
            Documents.Add(queryToolDocumentViewModel);
            // Made active explicitly, since the collection handler does so only for the first
            // document of an empty collection.
            ActivePane = queryToolDocumentViewModel;

            NewCommand_Executed(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, executionOptions, null, ex);
        }
    }

    private void NewCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
    }

    /// <summary>
    /// Opens SQL files as requested on the command line, each in a tab.
    ///
    /// A file which cannot be opened is reported and does not stop the others from opening.
    /// </summary>
    /// <param name="filePaths">The paths, in the order given, opened in the order of the tabs.</param>
    /// <returns>The number of documents opened.</returns>
    public int OpenDocumentsFromFiles(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IEnumerable<string> filePaths)
    {
        // Counts only documents actually opened; skipped and failing paths don't count. Example:
        // for "a.sql", "  ", "missing.sql" and "b.sql", the blank entry is skipped, a throwing
        // read of missing.sql is reported, 2 is returned, and b.sql ends as the active tab, since
        // each success becomes ActivePane in turn.
        var opened = 0;

        // A null sequence counts as empty and opens nothing, returning 0.
        foreach (var filePath in filePaths ?? Enumerable.Empty<string>())
        {
            if (string.IsNullOrWhiteSpace(filePath))
            {
                continue;
            }

            try
            {
                // Trims surrounding spaces from the path, while the trace line and the exception
                // data below keep the path as it was given.
                var queryToolDocumentViewModel =
                    QueryToolDocumentViewModel.FromFile(owner, executionOptions, filePath.Trim());

                // Automatically adds a pane to ToolPanes.
                //
                Documents.Add(queryToolDocumentViewModel);
                ActivePane = queryToolDocumentViewModel;

                opened++;

                DraritixTrace.WriteLine(owner, executionOptions, $"Opened document '{filePath}' as requested on the command line.", "itgenqtl266", loggingLevel: LoggingLevel.Info);
            }
            catch (Exception ex)
            {
                // Attaches the failing path to the exception data before reporting at Warning
                // level, and the loop goes on with the next path.
                ex.Data.AddOrKeepUntyped(owner, executionOptions,
                                         "draritix-producer-query-tool-open-document",
                                         filePath);

                ApplicationErrorHelper.HandleUnexpectedException(
                    owner, executionOptions, null, ex, level: LoggingLevel.Warning);
            }
        }

        return opened;
    }

    /// <summary>
    /// Shows an open dialog limited to SQL files and, on confirmation, opens the chosen file as a
    /// new active tab.
    /// </summary>
    private void OpenCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            var openFileDialog = new Microsoft.Win32.OpenFileDialog();

            // The filter has the form "label (pattern)|pattern": the part before the bar is shown
            // to the user, the part after selects the files listed.
            openFileDialog.Filter = $"{DataContext.Current.Translations.fenladex_sql} ({UtilityBase.SQL_FILE_PATTERN})|{UtilityBase.SQL_FILE_PATTERN}";

            // ShowDialog returns a nullable bool; only true means the user confirmed, while false
            // or null leave everything as it was.
            if (openFileDialog.ShowDialog() == true)
            {
                // Test if file can be opened.
                //
                var filePath = openFileDialog.FileName;

                // Reads the file once just to see whether it can be opened with read sharing; the
                // text is discarded, and if the read throws, the catch reports it before any
                // document is created.
                FileBasicUtility.ReadAllTextFromFile(owner, executionOptions, filePath, FileShare.Read);

                var queryToolDocumentViewModel =
                    QueryToolDocumentViewModel.FromFile(owner, executionOptions, filePath);

                // Automatically adds a tab to ToolPanes.
                //
                Documents.Add(queryToolDocumentViewModel);
                // Made active explicitly, because Documents already holds at least one tab and the
                // collection handler won't do it.
                ActivePane = queryToolDocumentViewModel;
            }
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                owner, executionOptions, null, ex);
        }
    }

    /// <summary>
    /// Saves the active document; forceRename true turns Save into Save As. Having no active
    /// document is thrown as an exception and immediately reported by the catch below, in the same
    /// way as any other failure.
    /// </summary>
    private void SaveCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions,
        bool forceRename)
    {
        try
        {
            var document = ActiveDocument;

            if (document is null)
            {
                throw new DraritixSystemException(owner, executionOptions, 
                "itgenqtl114",
                    "No active document.");
            }

            // The boolean result of SaveDocument is not needed here; errors and cancellations have
            // already been handled inside it.
            SaveDocument(document, forceRename);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, executionOptions, null, ex);
        }
    }

    /// <summary>
    /// Saves the document, asking for a file name when it is new or a rename is forced.
    /// </summary>
    /// <param name="document">Document to save.</param>
    /// <param name="forceRename">Whether to always ask for a file name.</param>
    /// <returns>Whether the document was saved.</returns>
    private bool SaveDocument(
        QueryToolDocumentViewModel document,
        bool forceRename)
    {
        string filePath;

        var eoSave =
            ProducerExecutionOptions.GetExecutionOptions(owner, null);

        // Example: a new untitled tab always shows the dialog; a tab opened from a file saves
        // straight back to FilePath unless Save As forced a rename.
        if (forceRename || document.IsNew)
        {
            var dlg = UtilityBase.Current.GetWpfSaveFileDialog("query-tool-save");

            dlg.Filter = $"{DataContext.Current.Translations.fenladex_sql} ({UtilityBase.SQL_FILE_PATTERN})|{UtilityBase.SQL_FILE_PATTERN}";
            // Pre-fills the dialog with the tab title, or with an empty name when the title is
            // null.
            dlg.FileName = document.Title ?? string.Empty; // Default file name

            // A document that already has a file starts the dialog in that file's folder;
            // GetDirectoryName returns null for a root path, which falls back to an empty initial
            // directory.
            if (document.FilePath is not null)
            {
                dlg.InitialDirectory = Path.GetDirectoryName(document.FilePath) ?? string.Empty;
            }

            // Show save file dialog box
            bool? result = dlg.ShowDialog();

            // Process save file dialog box results
            if (result == true)
            {
                // Save document
                filePath = dlg.FileName;
            }
            else
            {
                // Cancelled: nothing is saved.
                return false;
            }
        }
        else
        {
            // Reached only when the document is neither new nor forced to rename, so its existing
            // path is reused.
            filePath = document.FilePath;
        }

        // Errors while writing are reported and turned into false, so CanCloseDocument keeps the
        // tab open; errors from the dialog above are not caught here and reach the caller.
        try
        {
            document.Save(filePath);

            return true;
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, eoSave, null, ex);
            return false;
        }
    }

    /// <summary>
    /// Does nothing when no document is active; PrintCommand's CanExecute also requires an active
    /// document.
    /// </summary>
    private void PrintCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            ActiveDocument?.Print(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, executionOptions, null, ex);
        }
    }

    /// <summary>
    /// Runs the shared connection check, then refreshes the connection label and the visibilities
    /// in finally, so they reflect the connection state whether the check succeeded, failed or was
    /// cancelled. The refresh has its own try, so an error in it is reported instead of escaping
    /// the command.
    /// </summary>
    private void ConnectCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            UtilityBase.Current.CheckConnection(owner, executionOptions, true, false);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, executionOptions, null, ex);
        }
        finally
        {
            try
            {
                SetConnectionLabel();
                SetPrivileges();
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    Owner, executionOptions, null, ex);
            }
        }
    }

    /// <summary>
    /// Opens the shared configuration dialog; any error is reported instead of reaching the command
    /// system.
    /// </summary>
    private void SettingsCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            UtilityBase.Current.OpenConfigurationDialog(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, executionOptions, null, ex);
        }
    }

    /// <summary>
    /// Mirrors ConnectCommand_Executed: disconnect through the shared utility, then rebuild label
    /// and visibilities in finally, with its own error reporting.
    /// </summary>
    private void DisconnectCommand_Executed(
         GlobalState owner,
         ExecutionOptions executionOptions)
    {
        try
        {
            UtilityBase.Current.DisconnectConnection(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, executionOptions, null, ex);
        }
        finally
        {
            try
            {
                SetConnectionLabel();
                SetPrivileges();
            }
            catch (Exception ex)
            {
                ApplicationErrorHelper.HandleUnexpectedException(
                    Owner, executionOptions, null, ex);
            }
        }
    }

    /// <summary>
    /// Rebuilds the label, tooltip and image first, then the visibilities; the two steps read
    /// connection state separately and don't depend on each other's results.
    /// </summary>
    internal void RefreshConnectionLabel()
    {
        SetConnectionLabel();
        SetPrivileges();
    }

    /// <summary>
    /// Sets the ribbon's connection label, tooltip and image from the connection manager of the
    /// current data context. Logged on: short and long connection descriptions plus the user's
    /// thumbnail, or a bundled icon when none is found. Logged off: the translated disconnected
    /// text for label and tooltip and the plain connect icon. An error leaves earlier assignments
    /// in place; if loading the thumbnail throws, label and tooltip already show the new connection
    /// while ConnectionImage keeps the old image.
    /// </summary>
    private void SetConnectionLabel()
    {
        var eoSetConnectionLabel =
            ProducerExecutionOptions.GetExecutionOptions(owner, null);

        try
        {
            if (((DataContextBase)DataContext.Current).GetConnectionManager(owner, eoSetConnectionLabel).IsLoggedOn)
            {
                LogOnSplitButtonLabel = ApplicationHelper.GetConnectionDescriptionShort30(owner, eoSetConnectionLabel);
                LogOnSplitButtonToolTip = ApplicationHelper.GetConnectionDescriptionLong(owner, eoSetConnectionLabel);

                ImageSource? wpfImage = null;

                // Bytes take priority over a URL; a thumbnail with neither, or a false return,
                // leaves wpfImage null.
                if (DataContext.Current.ActionProcedures.GetUserThumbnail(owner, eoSetConnectionLabel, out string contentType, out var thumbnailAsBytes, out var thumbnailUrl))
                {
                    if (thumbnailAsBytes is not null)
                    {
                        wpfImage = WpfUtility.GetWPFImageSourceFromBytes(owner, eoSetConnectionLabel, thumbnailAsBytes);
                    }
                    else if (!string.IsNullOrEmpty(thumbnailUrl))
                    {
                        wpfImage = WpfUtility.GetWPFImageSourceFromUrl(owner, eoSetConnectionLabel, thumbnailUrl);
                    }
                }

                // Falls back to the bundled web service icon whenever no thumbnail image was
                // produced.
                wpfImage ??= UtilityBase.Current.CreateWpfImageSourceFromResourceUri(owner, eoSetConnectionLabel, "/Resources/connect_webservice_32.png");

                ConnectionImage = wpfImage;
            }
            else
            {
                LogOnSplitButtonLabel = DataContext.Current.Translations.fenladex_disconnected;
                LogOnSplitButtonToolTip = DataContext.Current.Translations.fenladex_disconnected;

                ConnectionImage =
                    UtilityBase.Current.CreateWpfImageSourceFromResourceUri(owner, eoSetConnectionLabel, "/Resources/connect_32.png");
            }
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, eoSetConnectionLabel, null, ex);
        }
    }

    /// <summary>
    /// Like the other ribbon handlers below, it wraps one call to a shared service in try and
    /// catch, so a failing dialog or browser launch is reported through ApplicationErrorHelper
    /// instead of surfacing from the command.
    /// </summary>
    private void AboutCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            UtilityBase.Current.ShowAboutDialog(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, executionOptions, null, ex);
        }
    }

    private void OnlineAssistanceCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            UtilityBase.Current.RequestOnlineAssistance(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, executionOptions, null, ex);
        }
    }

    /// <summary>
    /// Looks up the community forums address for the named product, then opens that address through
    /// the shared utility.
    /// </summary>
    private void VisitForumsCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            var product = Product.GetCommunityForumsUrl(owner, executionOptions,
              "Draritix Query Tool");

            UtilityBase.Current.OpenUrl(owner, executionOptions,
                product);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, executionOptions, null, ex);
        }
    }
    private void PreferencesCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            UtilityBase.Current.OpenPreferencesDialog(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, executionOptions, null, ex);
        }
    }

    private void HelpCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            UtilityBase.Current.OpenHelp(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, executionOptions, null, ex);
        }
    }

    private void DiagnosticsCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            GenericUIHelper.UserInteraction.ShowDiagnosticsDialog(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, executionOptions, null, ex);
        }
    }
    private void KeychainCommand_Executed(
       GlobalState owner,
       ExecutionOptions executionOptions)
    {
        try
        {
            GenericUIHelper.UserInteraction.ShowKeychainDialog(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, executionOptions, null, ex);
        }
    }
    private void DraritixWebsiteCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            UtilityBase.Current.OpenDraritixWebsite(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, executionOptions, null, ex);
        }
    }
    private void ReleaseNotesCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            // Release notes are requested under a fixed product key string.
            UtilityBase.Current.OpenReleaseNotes(owner, executionOptions, "draritix-query-tool");
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, executionOptions, null, ex);
        }
    }
    private void LicenseCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            GenericUIHelper.UserInteraction.ShowLicenseDialog(owner, executionOptions, null, null);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, executionOptions, null, ex);
        }
    }
    private void SendFeedbackCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            GenericUIHelper.UserInteraction.ShowFeedbackDialog(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, executionOptions, null, ex);
        }
    }

    /// <summary>
    /// The editing handlers from here on forward to ActiveDocument through the null-conditional
    /// operator, so with no active tab they do nothing and raise no error.
    /// </summary>
    private void UndoCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            ActiveDocument?.Undo(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                owner, executionOptions, null, ex);
        }
    }

    private void RedoCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            ActiveDocument?.Redo(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                owner, executionOptions, null, ex);
        }
    }

    private void CutCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            ActiveDocument?.Cut(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                owner, executionOptions, null, ex);
        }
    }

    private void CopyCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            ActiveDocument?.Copy(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                owner, executionOptions, null, ex);
        }
    }

    private void PasteCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            ActiveDocument?.Paste(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                owner, executionOptions, null, ex);
        }
    }

    private void FindCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            ActiveDocument?.Find(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                owner, executionOptions, null, ex);
        }
    }

    private void ReplaceCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            ActiveDocument?.Replace(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                owner, executionOptions, null, ex);
        }
    }

    private void SelectAllCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            ActiveDocument?.SelectAll(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                owner, executionOptions, null, ex);
        }
    }

    private void UpperCaseCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            ActiveDocument?.UpperCase(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                owner, executionOptions, null, ex);
        }
    }

    private void LowerCaseCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            ActiveDocument?.LowerCase(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                owner, executionOptions, null, ex);
        }
    }

    private void InitialCaseCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            ActiveDocument?.InitialCase(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                owner, executionOptions, null, ex);
        }
    }

    private void GotoCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            ActiveDocument?.Goto(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                owner, executionOptions, null, ex);
        }
    }

    private void RemoveTrailingSpacesCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            ActiveDocument?.RemoveTrailingSpaces(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                owner, executionOptions, null, ex);
        }
    }

    private void EditorWrapCharMode_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            ActiveDocument?.EditorWrapCharMode(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                owner, executionOptions, null, ex);
        }
    }

    private void EditorWrapWordMode_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            ActiveDocument?.EditorWrapWordMode(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                owner, executionOptions, null, ex);
        }
    }

    private void EditorWrapNoneMode_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            ActiveDocument?.EditorWrapNoneMode(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                owner, executionOptions, null, ex);
        }
    }

    private void InsertFromSqlCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            ActiveDocument?.InsertFromSql(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                owner, executionOptions, null, ex);
        }
    }

    private void DescribeCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            ActiveDocument?.Describe(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                owner, executionOptions, null, ex);
        }
    }

    /// <summary>
    /// Reads ActiveDocument once into a local, so the null check and the call act on the same
    /// document.
    /// </summary>
    private void RunCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            var document = ActiveDocument;

            if (document is not null)
            {
                document.ExecuteStatement(Owner, executionOptions);
            }
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, executionOptions, null, ex);
        }
    }

    /// <summary>
    /// Enabled only with an active document that isn't running. Example: while tab A executes, Run
    /// and Run All are disabled on A; switching to idle tab B enables them, because
    /// ActiveDocument_PropertyChanged re-queries both commands.
    /// </summary>
    private bool CanExecute_RunAndCommand()
    {
        var document = ActiveDocument;

        return document is not null && document.IsExecuting == false;
    }

    /// <summary>
    /// Runs every statement of the active document; does nothing without one, and errors are
    /// reported like those of Run.
    /// </summary>
    private void RunAllCommand_Executed(GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            ActiveDocument?.ExecuteAllStatements(Owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, executionOptions, null, ex);
        }
    }

    /// <summary>
    /// Backs the Data Cache button by opening the dialog the shared helper exposes as the data
    /// replicator dialog.
    /// </summary>
    private void DataCacheCommand_Executed(
       GlobalState owner,
       ExecutionOptions executionOptions)
    {
        try
        {
            GenericUIHelper.UserInteraction.ShowDataReplicatorDialog(owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, executionOptions, null, ex);
        }
    }

    private void DataLoaderCommand_Executed(
        GlobalState owner,
        ExecutionOptions executionOptions)
    {
        try
        {
            UtilityBase.Current.OpenDataLoader(Owner, executionOptions);
        }
        catch (Exception ex)
        {
            ApplicationErrorHelper.HandleUnexpectedException(
                Owner, executionOptions, null, ex);
        }
    }

    #region Goto

    /// <summary>
    /// The commands whose CanExecute depends on ActiveDocument; ActiveDocument_PropertyChanged
    /// walks this array after every change, refreshing each RelayCommand entry it contains.
    /// </summary>
    private ICommand[] commands;

    #endregion

    #endregion

    /// <summary>
    /// Takes the texts of the translations in force again: the connection's label, after the language or the connection
    /// changed.
    /// </summary>
    public void ChangeTranslations()
    {
        // Called after the language or connection changed; besides retranslating the label and
        // tooltip it reapplies the visibilities, since RefreshConnectionLabel does both.
        RefreshConnectionLabel();
    }
}
