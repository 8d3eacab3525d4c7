/*
 * Holds the start page groups and one shared command that runs whichever provider the view passes
 * as its parameter.
 */
#nullable enable
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Input;
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    public class StartDocumentViewModel : ViewModelBase
    {
        public static readonly DependencyProperty GroupsProperty =
            DependencyProperty.Register("Groups", typeof(ObservableCollection<StartDocumentGroup>), typeof(StartDocumentViewModel));

        /// <summary>
        /// gets  the value of GroupsProperty
        /// </summary>
        public ObservableCollection<StartDocumentGroup> Groups
        {
            get { return this.GetValue<ObservableCollection<StartDocumentGroup>>(StartDocumentViewModel.GroupsProperty); }
            set { this.SetValue(StartDocumentViewModel.GroupsProperty, value); }
        }

        ICommand? actionCommand;

        /// <summary>
        /// Created on first read and cached by ??=, so every binding gets the same command. A
        /// parameter that is not a StartDocumentProvider, or a provider without Action, is ignored
        /// without error, and exceptions from the provider's Action are not caught here.
        /// </summary>
        public ICommand ActionCommand =>
            actionCommand ??= new RelayCommand(c => {
                if (c is StartDocumentProvider provider)
                {
                    provider.Action?.Invoke(provider);
                }
            }
            );

        public StartDocumentViewModel(GlobalState owner, ExecutionOptions executionOptions) : base(owner, executionOptions)
        {
        }
    }
}
