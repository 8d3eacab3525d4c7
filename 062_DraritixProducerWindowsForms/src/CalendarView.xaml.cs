/*
 * Shows a calendar whose view model is kept in DataContext, so XAML bindings resolve against it.
 */
namespace Draritix.Producer.Windows.Forms
{
  using System.Windows;
  using System.Windows.Controls;
  using System.Windows.Media.Animation;

  /// <summary>
  /// Interaction logic for CalendarView.xaml
  /// </summary>
  public partial class CalendarView : UserControl
  {
    public CalendarView(CalendarViewViewModel viewModel = null)
    {
      InitializeComponent();

      // With no model given, a default model gets a null first argument and a Month callback that
      // does nothing.
      this.ViewModel = viewModel ?? new CalendarViewViewModel(null, (Month m) => { });
    }

    public CalendarViewViewModel ViewModel
    {
      get
      {
        return (CalendarViewViewModel)this.DataContext;
      }
      set
      {
        this.DataContext = value;
      }
    }
  }
}
