/*
 * Shows a support window whose language menu mirrors the view model's Languages collection. The
 * constructor binds the view model and registers the window as its IApplicationHelper, so the view
 * model can close it. It then fills the menu from the current languages and keeps it in step
 * through CollectionChanged.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace Draritix.SupportAssistant;

/// <summary>
/// Support window.
/// </summary>
public partial class SupportWindow : Window, IApplicationHelper
{
    /// <summary>
    /// Content manager.
    /// </summary>
    private readonly SupportViewModel _contentManager;

    /// <summary>
    /// Instantiation.
    /// </summary>
    /// <param name="owner">GlobalState owner.</param>
    /// <param name="executionOptions">Execution Options.</param>
    /// <param name="viewModel">Dialog model</param>
    public SupportWindow(Basics.GlobalState owner, Basics.ExecutionOptions executionOptions, SupportViewModel viewModel)
    {
        InitializeComponent();

        DataContext = _contentManager = viewModel;

        viewModel.ApplicationHelper = this;

        // Existing languages are added before subscribing, so each one present now gets exactly
        // one menu item.
        UpdateLanguages(viewModel.Languages);

        viewModel.Languages.CollectionChanged += UpdateLanguages;
    }

    private void UpdateLanguages(object sender, NotifyCollectionChangedEventArgs args)
    {
        switch (args.Action)
        {
            case NotifyCollectionChangedAction.Add:
                // NewItems can be null, so the null check guards the add.
                if (args.NewItems != null)
                {
                    UpdateLanguages(args.NewItems.OfType<LanguageViewModel>());
                }

                break;
            // Reset empties the menu without rebuilding it from the collection.
            case NotifyCollectionChangedAction.Reset:
                LanguageMenu.Items.Clear();

                break;
        }
    }

    private void UpdateLanguages(IEnumerable<LanguageViewModel> languages)
    {
        foreach (var language in languages)
        {
            // Selecting the item runs the language's command with its Code as parameter.
            var item =
                new MenuItem
                {
                    Header = language.Title,
                    IsChecked = language.IsSelected,
                    Command = language.Command,
                    CommandParameter = language.Code
                };

            LanguageMenu.Items.Add(item);
        }
    }

    void IApplicationHelper.Close()
    {
        // The explicit interface Close forwards to Window.Close.
        base.Close();
    }
}
