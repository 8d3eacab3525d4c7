using System;
using System.Windows;
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// View model for a plug-in.
    /// </summary>
    public class PluginViewModel
        : ViewModelBase
    {
        /// <summary>
        /// The plugin argument may be null; ToString then falls back to the file path.
        /// </summary>
        public PluginViewModel(GlobalState owner, ExecutionOptions executionOptions, String filePath, Plugin plugin)
            : base(owner, executionOptions)
        {
            // FilePath and Plugin are stored through dependency properties so bindings in the view
            // are notified of later changes.
            FilePath = filePath;
            Plugin = plugin;

            // The plug-in starts hidden for use; something else must set DisplayForUse to Visible
            // before it appears.
            DisplayForUse = Visibility.Collapsed;
        }

        /// <summary>
        /// Plug-in file path.
        /// </summary>
        public String FilePath
        {
            get => GetValue<String>(FilePathProperty);
            set => SetValue(FilePathProperty, value);
        }

        /// <summary>
        /// Registration for data bound <see cref="FilePath"/>.
        /// </summary>
        public static readonly DependencyProperty FilePathProperty =
            DependencyProperty.Register(nameof(FilePath), typeof(String), typeof(PluginViewModel));

        /// <summary>
        /// Whether to display the plug-in for use.
        /// </summary>
        public Visibility DisplayForUse
        {
            get => GetValue<Visibility>(DisplayForUseProperty);
            set => SetValue(DisplayForUseProperty, value);
        }

        /// <summary>
        /// Registration for data bound <see cref="DisplayForUse"/>.
        /// </summary>
        public static readonly DependencyProperty DisplayForUseProperty =
            DependencyProperty.Register(nameof(DisplayForUse), typeof(Visibility), typeof(PluginViewModel));

        /// <summary>
        /// Plug-in definition.
        /// </summary>
        public Plugin Plugin
        {
            get => GetValue<Plugin>(PluginProperty);
            set => SetValue(PluginProperty, value);
        }

        /// <summary>
        /// Registration for data bound <see cref="Plugin"/>.
        /// </summary>
        public static readonly DependencyProperty PluginProperty =
            DependencyProperty.Register(nameof(Plugin), typeof(Plugin), typeof(PluginViewModel));

        /// <summary>
        /// Displays the name of the plug-in or file path in a graphical context.
        /// </summary>
        /// <returns>Name of the plug-in or file path.</returns>
        public override string ToString()
        {
            // Uses the first non-null value in order: plug-in name, file path, base text, then the
            // type name. For example, with no plug-in loaded and a path of "a.json" the result is
            // "a.json".
            return Plugin?.Name ?? FilePath ?? base.ToString() ?? "PluginViewModel";
        }
    }
}
