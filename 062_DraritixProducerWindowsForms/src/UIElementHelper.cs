using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Enhancements to UIElement binded with the Paste command.
    /// </summary>
    public class UIElementHelper
    {
        /// <summary>
        /// Paste Command: https://social.msdn.microsoft.com/Forums/vstudio/en-US/8e164b4f-edee-4af9-9993-b52983874bbd/how-to-paste-text-from-clipboard-into-its-velocity-field-11-4-2-building-custom-text-box
        /// </summary>
        public static readonly DependencyProperty PasteCommandProperty =
            DependencyProperty.RegisterAttached(
                "PasteCommand",
                typeof(ICommand),
                typeof(UIElementHelper),
                new FrameworkPropertyMetadata(PasteCommandChanged));

        /// <summary>
        /// Retrieves the paste command.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <returns></returns>
        public static ICommand GetPasteCommand(DependencyObject target)
        {
            return (ICommand)target.GetValue(PasteCommandProperty);
        }

        /// <summary>
        /// Sets the paste command.
        /// </summary>
        /// <param name="target">The target.</param>
        /// <param name="value">The value.</param>
        public static void SetPasteCommand(DependencyObject target, ICommand value)
        {
            target.SetValue(PasteCommandProperty, value);
        }

        /// <summary>
        /// Commands the changed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="DependencyPropertyChangedEventArgs"/> instance containing the event data.</param>
        private static void PasteCommandChanged(
            DependencyObject sender,
            DependencyPropertyChangedEventArgs e)
        {
            // The attached property may sit on any DependencyObject, but only UIElements can carry
            // routed handlers; for anything else a change is ignored.
            var ele = sender as UIElement;
            var command = e.NewValue as ICommand;

            if (ele != null)
            {
                // The handler can be removed because CommandExecuted is static and the new
                // delegate matches the one added; removing first keeps only one attached.
                ele.RemoveHandler(CommandManager.ExecutedEvent, new RoutedEventHandler(CommandExecuted));

                if (command != null)
                {
                    // handledEventsToo is true so the handler still runs after the text box has
                    // handled Paste itself.
                    ele.AddHandler(CommandManager.ExecutedEvent, new RoutedEventHandler(CommandExecuted), true);
                }
            }
        }

        /// <summary>
        /// Commands the executed.
        /// </summary>
        /// <param name="sender">The sender.</param>
        /// <param name="e">The <see cref="RoutedEventArgs"/> instance containing the event data.</param>
        private static void CommandExecuted(object sender, RoutedEventArgs e)
        {
            var args = e as ExecutedRoutedEventArgs;
            // Every executed command routes through here; only Paste is acted on.
            if ((args != null) && (args.Command == ApplicationCommands.Paste))
            {
                var ele = sender as UIElement;
                if (ele != null)
                {
                    // This reads the command after the paste. A non-TextBox element passes null,
                    // and a TextBox passes its text after pasting.
                    var command = GetPasteCommand(ele);
                    var param = (ele as TextBox)?.Text;

                    // The handler stays attached only while a non-null command is set; a null
                    // command is skipped.
                    if (command != null && command.CanExecute(param))
                    {
                        command.Execute(param);
                    }
                }
            }
        }
    }
}
