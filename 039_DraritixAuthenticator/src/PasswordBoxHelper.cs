using System.Windows;
using System.Windows.Controls;
using Draritix.Basics;

namespace Draritix.Authenticator
{
    /// <summary>
    ///  This helper class provides attachable properties.
    /// </summary>
    public static class PasswordBoxHelper
    {
        /// <summary>
        /// Using a DependencyProperty as the backing store for BindPassword.This enables animation, styling, binding, etc...
        /// </summary>
        public static readonly DependencyProperty BoundPasswordProperty = DependencyProperty.RegisterAttached("BoundPassword", typeof(string), typeof(PasswordBoxHelper), new PropertyMetadata(string.Empty, OnBoundPasswordChanged));

        /// <summary>
        /// Using a DependencyProperty as the backing store for _updatingPassword.  This enables animation, styling, binding, etc...
        /// </summary>
        private static readonly DependencyProperty _updatingPassword = DependencyProperty.RegisterAttached("UpdatingPassword", typeof(bool), typeof(PasswordBoxHelper), new PropertyMetadata(false));

        /// <summary>
        /// Pushes a bound value into the PasswordBox, except when the change came from the box
        /// itself.
        /// </summary>
        private static void OnBoundPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var owner = GlobalState.ForMethod(nameof(OnBoundPasswordChanged));
            var executionOptions = ExecutionOptions.GetDefaultExecutionOptions(owner);
                
            if (d is not PasswordBox box)
                return;

            // only handle this event when the property is attached to a PasswordBox
            // and when the BindPassword attached property has been set to true
            if (d == null || !GetBindPassword(d))
            {
                return;
            }

            // avoid recursive updating by ignoring the box's changed event
            box.PasswordChanged -= HandlePasswordChanged;

            string @string = DataBasicUtility.ConvertToString(owner, executionOptions, e.NewValue);

            // Set while HandlePasswordChanged pushes the box's text out; writing it back would
            // reset the caret.
            if (!IsUpdatingPassword(box))
            {
                box.Password = @string;
            }

            // Reattached unconditionally, so the box is listened to after the first bound value
            // arrives, whatever it was before.
            box.PasswordChanged += HandlePasswordChanged;
        }

        /// <summary>
        /// Subscribes or unsubscribes the PasswordChanged handler as the bind flag flips, and
        /// copies the bound value in on enabling.
        /// </summary>
        private static void OnBindPasswordChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (d is not PasswordBox box)
                return;

            // when the BindPassword attached property is set on a PasswordBox,
            // start listening to its PasswordChanged event
            if (e.OldValue is bool bOldValue && e.NewValue is bool bNewValue)
            {
                if (bOldValue)
                {
                    box.PasswordChanged -= HandlePasswordChanged;
                }

                if (bNewValue)
                {
                    box.PasswordChanged += HandlePasswordChanged;
                    box.Password = GetBoundPassword(d);
                }
            }
        }

        /// <summary>
        /// Copies the typed password into BoundPassword, flagged so OnBoundPasswordChanged does not
        /// write it back.
        /// </summary>
        private static void HandlePasswordChanged(object sender, RoutedEventArgs e)
        {
            if (sender is not PasswordBox box)
            {
                return;
            }

            // set a flag to indicate that we're updating the password
            SetUpdatingPassword(box, true);

            // push the new password into the BoundPassword property
            SetBoundPassword(box, box.Password);
            // The flag is cleared after the set, since the change callback runs synchronously
            // inside SetBoundPassword.
            SetUpdatingPassword(box, false);
        }

        /// <summary>
        /// Gets the bind password.
        /// </summary>
        /// <param name="dp">The dependency object. This parameter is ignored.</param>
        /// <returns>True</returns>
        public static bool GetBindPassword(DependencyObject dp)
        {
            // Always true, so every PasswordBox with BoundPassword set takes part in binding.
            return true;
        }

        /// <summary>
        /// Sets the bound password.
        /// </summary>
        /// <param name="dp">The dependency object.</param>
        /// <param name="value">The value.</param>
        public static void SetBoundPassword(DependencyObject dp, string value)
        {
            dp.SetValue(BoundPasswordProperty, value);
        }

        /// <summary>
        /// Gets the bound password.
        /// </summary>
        /// <param name="dp">The dependency object.</param>
        /// <returns>The bound password.</returns>
        public static string? GetBoundPassword(DependencyObject dp)
        {
            // A null from a binding is passed on as null; the registered default is an empty
            // string.
            return (string?)dp.GetValue(BoundPasswordProperty);
        }

        private static bool IsUpdatingPassword(DependencyObject dp)
        {
            return (bool)dp.GetValue(_updatingPassword);
        }

        private static void SetUpdatingPassword(DependencyObject dp, bool value)
        {
            dp.SetValue(_updatingPassword, value);
        }
    }
}
