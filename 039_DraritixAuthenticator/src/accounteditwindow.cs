/*
 * Window that edits one AccountEditViewModel. The short constructor supplies a blank model for
 * adding an account. The issuer list is filled from Utility.GetIssuers. Once loaded, the window
 * copies accessible names onto inner template parts and focuses the first input. Input filters let
 * the numeric boxes accept only digits and the secret box accept only Base32 characters, whether
 * typed or pasted.
 */
namespace Draritix.Authenticator {
    public partial class AccountEditWindow : RibbonWindowBase<AccountEditViewModel> {
        public AccountEditWindow(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, IApplicationIntegration app) : this(owner, executionOptions, new AccountEditViewModel(owner, executionOptions, app)) {
        }
        /// <summary>
        /// Matches any run of non-digit characters. A single match rejects the whole typed text, so
        /// "5" is accepted and "5a" is refused entirely.
        /// </summary>
        private System.Text.RegularExpressions.Regex nonDigitRegex = new System.Text.RegularExpressions.Regex("[^0-9]+", System.Text.RegularExpressions.RegexOptions.Compiled);
        public AccountEditWindow(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions, AccountEditViewModel model) : base(owner, executionOptions, model) {
            InitializeComponent();
            issuerComboBox.ItemsSource = Utility.GetIssuers(owner, executionOptions).Keys;
            // Pasting skips PreviewTextInput, so it needs its own handler to apply the same Base32
            // rule.
            System.Windows.DataObject.AddPastingHandler(secretPasswordBox, new System.Windows.DataObjectPastingEventHandler(SecretPasswordBox_Pasting));
        }
        protected override void OnLoaded(System.Windows.RoutedEventArgs e) {
            // Template parts exist only once the template is applied, which is why this happens on
            // load. The accessible name is copied to the inner text box that actually takes focus.
            BindAutomationNameToTemplatePart(issuerComboBox, "PART_EditableTextBox");
            BindAutomationNameToTemplatePart(startDatePicker, "PART_TextBox");
            ExtensionMethods.SetFocusOnFirstInputElement<System.Windows.FrameworkElement>(contentGrid);
        }
        private static void BindAutomationNameToTemplatePart(System.Windows.Controls.Control control, string partName) {
            System.Windows.FrameworkElement part = control.Template?.FindName(partName, control) as System.Windows.FrameworkElement;
            if (part != null) {
                System.Windows.Data.Binding binding = new System.Windows.Data.Binding();
                binding.Source = control;
                binding.Path = new System.Windows.PropertyPath(System.Windows.Automation.AutomationProperties.NameProperty);
                binding.Mode = System.Windows.Data.BindingMode.OneWay;
                // A missing name on the control shows up as an empty name on the part rather than
                // null.
                binding.TargetNullValue = string.Empty;
                System.Windows.Data.BindingOperations.SetBinding(part, System.Windows.Automation.AutomationProperties.NameProperty, binding);
            }
        }
        private void NumericTextBox_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e) {
            e.Handled = nonDigitRegex.IsMatch(e.Text);
        }
        /// <summary>
        /// Rejects the whole typed text as soon as any character fails the Base32 check; no partial
        /// input is kept.
        /// </summary>
        private void SecretPasswordBox_PreviewTextInput(object sender, System.Windows.Input.TextCompositionEventArgs e) {
            string text = e.Text;
            for (int index = 0; index < text.Length; index++) {
                if (!Draritix.Data.DataUtility.IsValidBase32Character(text[index])) {
                    e.Handled = true;
                    return;
                }
            }
        }
        private void SecretPasswordBox_Pasting(object sender, System.Windows.DataObjectPastingEventArgs e) {
            if (e.DataObject.GetDataPresent(System.Windows.DataFormats.UnicodeText)) {
                string pasted = (string)e.DataObject.GetData(System.Windows.DataFormats.UnicodeText);
                System.Text.StringBuilder filtered = new System.Text.StringBuilder(pasted.Length);
                string source = pasted;
                for (int index = 0; index < source.Length; index++) {
                    char character = source[index];
                    if (Draritix.Data.DataUtility.IsValidBase32Character(character)) {
                        filtered.Append(character);
                    }
                }
                // Only the valid characters are kept. If IsValidBase32Character rejects the space
                // in "ABCD EFGH", the paste becomes "ABCDEFGH". When nothing was dropped, the
                // original data is pasted unchanged.
                if (filtered.Length != pasted.Length) {
                    System.Windows.DataObject replacement = new System.Windows.DataObject();
                    replacement.SetData(System.Windows.DataFormats.UnicodeText, filtered.ToString());
                    e.DataObject = replacement;
                    return;
                }
            } else {
                // Anything without Unicode text, such as an image, cancels the paste entirely.
                e.CancelCommand();
            }
        }
    }
}
