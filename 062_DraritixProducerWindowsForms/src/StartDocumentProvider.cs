/*
 * Describes one provider option under a start page action: a name, an optional icon, a tooltip and
 * an optional callback, each held in a dependency property for binding. The constructor sets all
 * four at once. The callback is not run here: StartDocumentViewModel.ActionCommand invokes it,
 * with the provider as argument, when this object is given as the command parameter. Unlike
 * StartDocumentAction, this class does not catch exceptions from its callback.
 */
#nullable enable
using System;
using System.Windows;
using System.Windows.Media;

namespace Draritix.Producer.Windows.Forms
{
    public class StartDocumentProvider : AsyncDependencyObject
    {
        public static readonly DependencyProperty NameProperty =
            DependencyProperty.Register("Name", typeof(string), typeof(StartDocumentProvider));

        public static readonly DependencyProperty IconProperty =
            DependencyProperty.Register("Icon", typeof(ImageSource), typeof(StartDocumentProvider));

        public static readonly DependencyProperty ToolTipProperty =
            DependencyProperty.Register("ToolTip", typeof(string), typeof(StartDocumentProvider));

        /// <summary>
        /// The delegate receives the provider itself, so one shared handler can tell providers
        /// apart by Name.
        /// </summary>
        public static readonly DependencyProperty ActionProperty =
            DependencyProperty.Register("Action", typeof(Action<StartDocumentProvider>), typeof(StartDocumentProvider));

        /// <summary>
        /// gets  the value of NameProperty
        /// </summary>
        public string Name
        {
            get { return this.GetValue<string>(StartDocumentProvider.NameProperty); }
            set { this.SetValue(StartDocumentProvider.NameProperty, value); }
        }

        /// <summary>
        /// gets  the value of IconProperty
        /// </summary>
        public ImageSource? Icon
        {
            get { return this.GetValue<ImageSource>(StartDocumentProvider.IconProperty); }
            set { this.SetValue(StartDocumentProvider.IconProperty, value); }
        }

        /// <summary>
        /// gets  the value of ToolTipProperty
        /// </summary>
        public string ToolTip
        {
            get { return this.GetValue<string>(StartDocumentProvider.ToolTipProperty); }
            set { this.SetValue(StartDocumentProvider.ToolTipProperty, value); }
        }


        /// <summary>
        /// gets  the value of ActionProperty
        /// </summary>
        public Action<StartDocumentProvider>? Action
        {
            get { return this.GetValue<Action<StartDocumentProvider>>(StartDocumentProvider.ActionProperty); }
            set { this.SetValue(StartDocumentProvider.ActionProperty, value); }
        }

        /// <summary>
        /// Null is allowed for icon and action; Icon then stays null and the view model command
        /// skips the call.
        /// </summary>
        public StartDocumentProvider(string name, ImageSource? icon, string toolTip, Action<StartDocumentProvider>? action)
        {
            this.Name = name;
            this.Icon = icon;
            this.ToolTip = toolTip;
            this.Action = action;
        }
    }
}
