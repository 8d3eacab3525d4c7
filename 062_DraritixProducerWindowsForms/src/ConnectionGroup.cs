/*
 * Holds one labelled group of connections for a tree: icon, label, tooltip, selection and
 * expansion state, and the collection of Connection entries. Each of these is kept as a dependency
 * property, so bindings see changes. The group items in ConnectionConverter read Label and
 * Databases from it and filter the entries.
 */
using System.Windows;
using System.Windows.Media;

namespace Draritix.Producer.Windows.Forms
{
    public class ConnectionGroup : AsyncDependencyObject
    {
        public ConnectionGroup(ImageSource icon, string label, string toolTip, bool isSelected, bool isExpanded)
        {
            // Each group gets its own new collection; the property is registered without a
            // default, so Databases would otherwise be null.
            Databases   = new AsyncObservableCollection<Connection>();

            Icon       = icon;
            Label      = label;
            ToolTip    = toolTip;
            IsSelected = isSelected;
            IsExpanded = isExpanded;
        }

        /// <summary>
        /// Registered without metadata, so each default is its type's default: null for Icon, Label
        /// and ToolTip, false for IsSelected and IsExpanded.
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register("Icon", typeof(ImageSource), typeof(ConnectionGroup));

        public ImageSource Icon
        {
            get { return this.GetValue<ImageSource>(IconProperty); }
            set { this.SetValue<ImageSource>(IconProperty, value);}
        }

        public static readonly DependencyProperty LabelProperty = DependencyProperty.Register("Label", typeof(string), typeof(ConnectionGroup));

        public string Label
        {
            get { return this.GetValue<string>(LabelProperty); }
            set { this.SetValue<string>(LabelProperty, value);}
        }

        /// <summary>
        /// The registered type is the concrete AsyncObservableCollection of Connection, so only
        /// that collection type can be stored.
        /// </summary>
        public static readonly DependencyProperty DatabasesProperty = DependencyProperty.Register("Databases", typeof(AsyncObservableCollection<Connection>), typeof(ConnectionGroup));

        public AsyncObservableCollection<Connection> Databases
        {
            get { return this.GetValue<AsyncObservableCollection<Connection>>(DatabasesProperty); }
            set { this.SetValue<AsyncObservableCollection<Connection>>(DatabasesProperty, value);}
        }

        public static readonly DependencyProperty ToolTipProperty = DependencyProperty.Register("ToolTip", typeof(string), typeof(ConnectionGroup));

        public string ToolTip
        {
            get { return this.GetValue<string>(ToolTipProperty); }
            set { this.SetValue<string>(ToolTipProperty, value);}
        }

        /// <summary>
        /// IsSelected and IsExpanded hold the group's own tree state; the constructor sets both
        /// from its arguments.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(ConnectionGroup));

        public bool IsSelected
        {
            get { return this.GetValue<bool>(IsSelectedProperty); }
            set { this.SetValue<bool>(IsSelectedProperty, value);}
        }

        public static readonly DependencyProperty IsExpandedProperty = DependencyProperty.Register("IsExpanded", typeof(bool), typeof(ConnectionGroup));

        public bool IsExpanded
        {
            get { return this.GetValue<bool>(IsExpandedProperty); }
            set { this.SetValue<bool>(IsExpandedProperty, value);}
        }
    }
}
