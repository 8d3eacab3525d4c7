/*
 * Status bar whose border style follows the license status of the LicenseViewModel found in its
 * DataContext. On Loaded it picks the initial style, then hands a subscribe/unsubscribe pair for
 * the model's PropertyChanged to the base class's RegisterEventHandler. After that it re-picks the
 * style whenever LicenseStatus changes.
 */
using Draritix.Basics;
using Draritix.Data;

using System.ComponentModel;
using System.Windows;

namespace Draritix.Producer.Windows.Forms
{
  public partial class LicenseStatusBar
  {
    static readonly Basics.GlobalState ownerForConstructor =
      Basics.GlobalState.ForAuto();

    static readonly Basics.ExecutionOptions executionOptionsForConstructor =
      ProducerExecutionOptions.GetExecutionOptions(
        ownerForConstructor,
        executionOptionsBase: null,
        assembly: null,
        excludeIpV6AddressLookup: false,
        callerMemberName: "executionOptionsForConstructor");

    public LicenseStatusBar()
      : base(ownerForConstructor, executionOptionsForConstructor)
    {
      InitializeComponent();

      Loaded += LicenseStatusBar_Loaded;
    }

    private void LicenseStatusBar_Loaded(object sender, RoutedEventArgs e)
    {
      // If the DataContext is not a LicenseViewModel at load time, no style is set and nothing is
      // subscribed.
      if (Model != null)
      {
        BorderStyle = GetStyle();

        // Capturing the model in a local makes the unsubscribe lambda act on the same instance it
        // subscribed to, even if the DataContext changes later.
        var model = Model;

        RegisterEventHandler(
          () => model.PropertyChanged += Model_PropertyChanged,
          () => model.PropertyChanged -= Model_PropertyChanged);
      }
    }

    private void Model_PropertyChanged(object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == nameof(Model.LicenseStatus))
      {
        BorderStyle = GetStyle();
      }
    }

    public Draritix.Producer.Windows.Forms.LicenseViewModel Model
    {
      get { return DataContext as LicenseViewModel; }
    }

    public static readonly DependencyProperty BorderStyleProperty =
      DependencyProperty.Register(
        nameof(BorderStyle),
        typeof(Style),
        typeof(LicenseStatusBar));

    public Style BorderStyle
    {
      get { return (Style)GetValue(BorderStyleProperty); }
      set { SetValue(BorderStyleProperty, value); }
    }

    private Style GetStyle()
    {
      // A null model, or any status not listed, falls to ErrorBox; LicenseTrial, for example,
      // yields WarningBox. FindResource throws if a key cannot be found.
      switch (Model?.LicenseStatus)
      {
        case LicenseStatus.LicenseValid:
          return (Style)FindResource("SuccessBox");

        case LicenseStatus.LicenseExpiringSoon:
        case LicenseStatus.LicenseTrial:
          return (Style)FindResource("WarningBox");

        default:
          return (Style)FindResource("ErrorBox");
      }
    }
  }
}
