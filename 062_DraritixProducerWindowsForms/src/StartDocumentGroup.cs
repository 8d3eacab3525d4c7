/*
 * Groups start page actions under a title and keeps a SelectedAction slot that the view can bind
 * to. The properties are registered without metadata, so Title, Actions and SelectedAction start
 * as null until they are set, as the dummy view model does for Title and Actions.
 */
#nullable enable
using System.Collections.ObjectModel;
using System.Windows;

namespace Draritix.Producer.Windows.Forms
{
    public class StartDocumentGroup : AsyncDependencyObject
    {
        public static readonly DependencyProperty TitleProperty =
            DependencyProperty.Register("Title", typeof(string), typeof(StartDocumentGroup));

        public static readonly DependencyProperty ActionsProperty =
            DependencyProperty.Register("Actions", typeof(ObservableCollection<StartDocumentAction>), typeof(StartDocumentGroup));

        /// <summary>
        /// Setting SelectedAction changes no action's IsSelected here, so on its own it does not
        /// run that action's callback.
        /// </summary>
        public static readonly DependencyProperty SelectedActionProperty =
            DependencyProperty.Register("SelectedAction", typeof(StartDocumentAction), typeof(StartDocumentGroup));

        /// <summary>
        /// gets  the value of TitleProperty
        /// </summary>
        public string Title
        {
            get { return this.GetValue<string>(StartDocumentGroup.TitleProperty); }
            set { this.SetValue(StartDocumentGroup.TitleProperty, value); }
        }

        /// <summary>
        /// gets  the value of ActionsProperty
        /// </summary>
        public ObservableCollection<StartDocumentAction> Actions
        {
            get { return this.GetValue<ObservableCollection<StartDocumentAction>>(StartDocumentGroup.ActionsProperty); }
            set { this.SetValue(StartDocumentGroup.ActionsProperty, value); }
        }

        /// <summary>
        /// gets  the value of SelectedActionProperty
        /// </summary>
        public StartDocumentAction SelectedAction
        {
            get { return this.GetValue<StartDocumentAction>(StartDocumentGroup.SelectedActionProperty); }
            set { this.SetValue(StartDocumentGroup.SelectedActionProperty, value); }
        }

        /// <summary>
        /// Takes no arguments; unlike StartDocumentAction it needs no owner or options because it
        /// reports no errors.
        /// </summary>
        public StartDocumentGroup()
        {
        }
    }
}
