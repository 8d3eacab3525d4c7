/*
 * A WPF base window that merges a shared resource dictionary into its own resources, binds Escape
 * to closing, and closes itself when its data context is a RequestCloseViewModel that raises
 * RequestClose. It moves the RequestClose subscription whenever DataContext changes and drops it
 * in OnClosed. Derived windows can override OnLoaded, which by default moves focus to the first
 * input element.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    ///   Base window that closes on Escape or when its view model requests it.
    /// </summary>
    public class ApplicationWindowBase : Window
    {
        private ICommand closeWindowCommand;

        public ApplicationWindowBase()
        {
            var resources = new ResourceDictionary();
            Collection<ResourceDictionary> mergedDictionaries = Resources.MergedDictionaries;
            var r1 = new ResourceDictionary();

            // The pack URI loads Resources.xaml from this assembly, and it is merged into each
            // window instance's own Resources.
            r1.Source = new Uri("pack://application:,,,/Draritix.Producer.Windows.Forms;component/Resources.xaml");
            mergedDictionaries.Add(r1);

            // Reading CloseWindowCommand here creates and caches the command, so the Escape
            // binding and later callers share one instance.
            InputBindings.Add(new KeyBinding(CloseWindowCommand, Key.Escape, 
              ModifierKeys.None));

            DataContextChanged += OnDataContextChanged;

            Loaded += ApplicationWindowBase_Loaded;
        }

        public ImageSource ApplicationIcon => UtilityBase.Current.ApplicationIconSource;
        public string ApplicationName => UtilityBase.Current.ApplicationName;

        private void ApplicationWindowBase_Loaded(object sender, RoutedEventArgs e)
        {
            OnLoaded(e);
        }

        protected virtual void OnLoaded(RoutedEventArgs e)
        {
            bool d = this.SetFocusOnFirstInputElement();
        }

        /// <summary>
        /// The old view model is detached before the new one is attached, so a replaced view model
        /// can no longer close this window; values of other types are ignored.
        /// </summary>
        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is RequestCloseViewModel)
                ((RequestCloseViewModel)e.OldValue).RequestClose -= ApplicationWindowBase_RequestClose;

            if (e.NewValue is RequestCloseViewModel)
                ((RequestCloseViewModel)e.NewValue).RequestClose += ApplicationWindowBase_RequestClose;
        }

        private void ApplicationWindowBase_RequestClose(object sender, RequestCloseEventArgs e)
        {
            // A null DialogResult from the event leaves the window's current DialogResult
            // untouched.
            if (e.DialogResult.HasValue)
                this.DialogResult = e.DialogResult;

            Close();
        }

        protected override void OnClosed(EventArgs e)
        {
            // Detaching here keeps the view model from holding and calling a window that is
            // already closed.
            if (DataContext is RequestCloseViewModel)
                ((RequestCloseViewModel)DataContext).RequestClose -= ApplicationWindowBase_RequestClose;

            base.OnClosed(e);
        }

        protected ICommand CloseWindowCommand =>
            closeWindowCommand ?? (closeWindowCommand = new RelayCommand(o => Close(), null));
    }
}
