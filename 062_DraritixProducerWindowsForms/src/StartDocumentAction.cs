/*
 * Describes one entry on the start page: its title, icon, tooltip, list of providers and a
 * callback, all stored as WPF dependency properties so the view can bind to them. Changing
 * IsSelected runs the Action callback with the entry itself. Any exception the callback throws is
 * sent to the shared error handler, with the owner and options captured at construction, instead
 * of escaping into the property system. Groups hold these entries, and each entry holds
 * StartDocumentProvider items that the start view model's command invokes.
 */
#nullable enable
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Media;
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    public class StartDocumentAction : AsyncDependencyObject
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(StartDocumentAction));

        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(ImageSource), typeof(StartDocumentAction));

        public static readonly DependencyProperty ToolTipProperty =
            DependencyProperty.Register("ToolTip", typeof(string), typeof(StartDocumentAction));

        public static readonly DependencyProperty ProvidersProperty =
            DependencyProperty.Register("Providers", typeof(ObservableCollection<StartDocumentProvider>), typeof(StartDocumentAction));

        public static readonly DependencyProperty ActionProperty =
            DependencyProperty.Register("Action", typeof(Action<StartDocumentAction>), typeof(StartDocumentAction));

        /// <summary>
        /// Defaults to false; its change callback is what turns a selection into running Action.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty =
            DependencyProperty.Register("IsSelected", typeof(bool), typeof(StartDocumentAction), new PropertyMetadata(false, IsSelected_PropertyChanged));

        /// <summary>
        /// Used only by the static change callback, to report errors in the right context.
        /// </summary>
        private readonly GlobalState owner;
        private readonly ExecutionOptions executionOptions;

        /// <summary>
        /// gets  the value of TitleProperty
        /// </summary>
        public string Title
        {
            get { return this.GetValue<string>(StartDocumentAction.TitleProperty); }
            set { this.SetValue(StartDocumentAction.TitleProperty, value); }
        }

        /// <summary>
        /// gets  the value of IconProperty
        /// </summary>
        public ImageSource Icon
        {
            get { return this.GetValue<ImageSource>(StartDocumentAction.IconProperty); }
            set { this.SetValue(StartDocumentAction.IconProperty, value); }
        }

        /// <summary>
        /// gets  the value of ToolTipProperty
        /// </summary>
        public string ToolTip
        {
            get { return this.GetValue<string>(StartDocumentAction.ToolTipProperty); }
            set { this.SetValue(StartDocumentAction.ToolTipProperty, value); }
        }

        /// <summary>
        /// gets  the value of ProvidersProperty
        /// </summary>
        public ObservableCollection<StartDocumentProvider> Providers
        {
            get { return this.GetValue<ObservableCollection<StartDocumentProvider>>(StartDocumentAction.ProvidersProperty); }
            set { this.SetValue(StartDocumentAction.ProvidersProperty, value); }
        }

        /// <summary>
        /// gets  the value of ActionProperty
        /// </summary>
        public Action<StartDocumentAction>? Action
        {
            get { return this.GetValue<Action<StartDocumentAction>>(StartDocumentAction.ActionProperty); }
            set { this.SetValue(StartDocumentAction.ActionProperty, value); }
        }

        /// <summary>
        /// gets  whether the action is selected
        /// </summary>
        public bool IsSelected
        {
            get { return this.GetValue<bool>(StartDocumentAction.IsSelectedProperty); }
            set { this.SetValue(StartDocumentAction.IsSelectedProperty, value); }
        }

        /// <summary>
        /// Runs on every effective change of IsSelected, both to true and back to false. Action
        /// gets the instance and must read IsSelected itself to know which way it changed; setting
        /// the same value again does not fire it.
        /// </summary>
        private static void IsSelected_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {

            // The callback is static and shared by every instance, so the sender is tested for the
            // concrete type before use.
            if (d is StartDocumentAction startDocumentAction)
            {
                try
                {
                    startDocumentAction.Action?.Invoke(startDocumentAction);
                }
                catch (Exception ex)
                {
                    // askContinue is false, so a failing Action is reported and the selection
                    // change itself still stands.
                    ApplicationErrorHelper.HandleUnexpectedException(startDocumentAction.owner, startDocumentAction.executionOptions, default, ex, askContinue: false);
                }
            }
        }

        public StartDocumentAction(GlobalState owner, ExecutionOptions executionOptions)
        {
            this.owner = owner;
            this.executionOptions = executionOptions;
        }
    }
}
