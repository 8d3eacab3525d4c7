namespace Draritix.Producer.Windows.Forms
{
  public partial class Studio
  {
    /// <summary>
    /// The translations of the current data context, which the Studio's not-implemented notices read.
    /// </summary>
    private Draritix.Producer.Data.Translations Translations
    {
      get { return Draritix.Producer.Data.DataContext.Current.Translations; }
    }
  }
}
