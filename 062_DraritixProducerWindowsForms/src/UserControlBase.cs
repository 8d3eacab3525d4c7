/*
 * Base user control that merges the brand theme, the shared resources and a dark overlay into its
 * own resources, and keeps a list of undo actions for event handlers that derived controls
 * register. Once loaded, it subscribes to the Closed event of its hosting window; when that window
 * closes, every stored remover runs in its own try block and the list is dropped. Add actions run
 * at once, even before loading, and handlers registered without a remover are never removed here.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// UserControl extension with the application theme and resources merged in.
    /// </summary>
    public class UserControlBase : UserControl, IEventHandlerHelper
    {
        /// <summary>
        /// Kept from the constructor so the load and close handlers can write trace messages.
        /// </summary>
        private readonly GlobalState _owner;
        private readonly ExecutionOptions _executionOptions;

        /// <summary>
        /// Removers of registered event handlers.
        /// </summary>
        private List<Action> removers;

        /// <summary>
        /// Initializes a new instance of the <see cref="UserControlBase"/> class.
        /// </summary>
        /// <param name="owner">Owner of the call.</param>
        /// <param name="executionOptions">Execution options.</param>
        public UserControlBase(GlobalState owner, ExecutionOptions executionOptions)
        {
            _owner = owner;
            _executionOptions = executionOptions;

            // The brand's theme name picks the theme dictionary; a name T gives the relative URI
            // /Draritix.Producer.Windows.Forms;component/WPF/Themes/T.
            var themeName = ProductBrand.GetApplicationBrand(owner, executionOptions).XamlTheme;

            this.Resources.MergedDictionaries.Add(new ResourceDictionary
                {
                    Source = HttpHelper.ConstructUri(
                        owner,
                        executionOptions,                   
                     $"/Draritix.Producer.Windows.Forms;component/WPF/Themes/{themeName}",
                        System.UriKind.Relative)
                });

            // Merged after the theme, so for a key present in both, WPF lookup finds this
            // dictionary's value.
            this.Resources.MergedDictionaries.Add(new ResourceDictionary
            {
                Source = HttpHelper.ConstructUri(
                        owner,
                        executionOptions,                   
                     $"/Draritix.Producer.Windows.Forms;component/WPF/Resources.xaml",
                        System.UriKind.Relative)
            });

            // Runs after both dictionaries are in place.
            ThemeBootstrap.MergeDarkOverlay(this.Resources);

            // The hosting window cannot be found in the constructor because the control is not yet
            // in a visual tree.
            this.Loaded += UserControlBase_Loaded;
        }

        /// <summary>
        /// Listens for the close of the window carrying this control.
        /// </summary>
        private void UserControlBase_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                Window w = Window.GetWindow(this);
                // GetWindow gives null when the control is not hosted in a Window; its handlers
                // are then never let go here.
                if (w != null)
                {
                    // If Loaded fires again, Closed is subscribed again; the later call finds the
                    // removers list null and does nothing.
                    w.Closed += OnWindowClosed;
                }    
            }
            catch (Exception f)
            {
                // The failure is only traced as a warning; the control keeps working.
                DraritixTrace.WriteLine(
                    _owner,
                    _executionOptions,
                    // ReSharper disable once FormatStringProblem
                    string.Format(
                        "Listening for the close of the window carrying '{0}'" +
                        " failed with: {1}. Its handlers are then let go when the" +
                        " process ends rather than when the window closes.",
                        this.GetType().FullName,
                        f),
                    "itgenube399",
                    null,
                    null,
                    null,
                    null,
                    LoggingLevel.Warning,
                    LoggingTags.ExceptionHandlingTags);
            }
        }

        /// <summary>
        /// Lets go of the registered event handlers.
        /// </summary>
        private void OnWindowClosed(
            object sender,
            EventArgs e)
        {
            if (this.removers != null)
            {
                foreach (Action item in this.removers)
                {
                    if (item != null)
                    {
                        // Each remover has its own try block so one failure does not stop the
                        // rest.
                        try
                        {
                            item();
                        }
                        catch (Exception f)
                        {
                            DraritixTrace.WriteLine(
                                _owner,
                                _executionOptions,
                                // ReSharper disable once FormatStringProblem
                                string.Format(
                                    "Letting go of an event handler of '{0}'" +
                                    " failed with: {1}. The remaining handlers are still let go.",
                                    this.GetType().FullName,
                                    f),
                                "itgenube399",
                                null,
                                null,
                                null,
                                null,
                                LoggingLevel.Warning,
                                LoggingTags.ExceptionHandlingTags);
                        }
                    }
                }

                // Cleared so a repeated close does nothing and later registrations start a new
                // list.
                this.removers = null;
            }
        }

        /// <summary>
        /// Applies an event handler and remembers how to remove it when the window closes.
        /// </summary>
        protected void RegisterEventHandler(
           Action addAction,
           Action removeAction = null)
        {
            if (addAction != null)
            {
                addAction();
            }

            if (removeAction != null)
            {
                // The list is created lazily on the first remover, so a control that registers
                // none never allocates it.
                if (this.removers == null)
                {
                    this.removers = new List<Action>();
                }

                this.removers.Add(removeAction);
            }
        }

        /// <inheritdoc />
        void IEventHandlerHelper.RegisterEventHandler(
            Action add,
            Action remove)
        {
            // Routes callers holding the interface into the same remover list used by derived
            // controls.
            this.RegisterEventHandler(add, remove);
        }
    }
}
