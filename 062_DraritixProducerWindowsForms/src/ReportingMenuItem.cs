/*
 * Holds the data for one reporting menu entry as settable properties, each over a private field
 * except Description, which has no backing field. The full constructor fills every field but
 * Description. The empty constructor leaves the strings null, the sort order zero and the flag
 * false. IsMenu derives its answer from the url field alone, so changing Url is what switches an
 * entry between the two kinds.
 */
namespace Draritix.Producer.Windows.Forms
{
  public class ReportingMenuItem
  {
    #region constructors.

    public ReportingMenuItem()
    {
    }

    /// <summary>
    /// openInBrowser defaults to false, so a call with seven arguments builds an entry with the
    /// flag off.
    /// </summary>
    public ReportingMenuItem(string code, string name, decimal sortingOrder, string group, string url, string iconUrl, object item, bool openInBrowser = false)
      : base()
    {
      this.code = code;
      this.name = name;
      this.sortingOrder = sortingOrder;
      this.group = group;
      this.url = url;
      this.iconUrl = iconUrl;
      this.item = item;
      this.openInBrowser = openInBrowser;
    }    
    
    #endregion
    
    #region private data members.
    
    private string code;
    private string name;
    /// <summary>
    /// Decimal allows fractional positions, such as 1.5 to sit between entries ordered 1 and 2.
    /// </summary>
    private decimal sortingOrder;
    private string group;
    private string url;
    private string iconUrl;
    /// <summary>
    /// Holds whatever object the caller passes; this class never reads or casts it.
    /// </summary>
    private object item;
    private bool openInBrowser;

      public string Code
    {
      get
      {
        return this.code;
      }

      set
      {
        this.code = value;
      }
    }

      public string Name
    {
      get
      {
        return this.name;
      }

      set
      {                
        this.name = value;
      }
    }

      public decimal SortingOrder
    {
      get
      {
        return this.sortingOrder;
      }

      set
      {                
        this.sortingOrder = value;
      }
    }

      public string Group
    {
      get
      {
        return this.group;
      }

      set
      {
        this.group = value;
      }
    }

      public string Url
    {
      get
      {
        return this.url;
      }

      set
      {
        this.url = value;
      }
    }

    /// <summary>
    /// The description of the report, shown as the tip of its menu item; none unless set.
    /// </summary>
    public string Description { get; set; }

      public string IconUrl
    {
      get
      {
        return this.iconUrl;
      }

      set
      {
        this.iconUrl = value;
      }
    }

      public object Item
    {
      get
      {
        return this.item;
      }

      set
      {
        this.item = value;
      }
    }

      public bool OpenInBrowser
      {
          get
          {
              return this.openInBrowser;
          }

          set
          {
              this.openInBrowser = value;
          }
      }

      /// <summary>
      /// True when url is null or empty, as after new ReportingMenuItem() or after Url is set to
      /// ""; any other text, even a single space, makes it false.
      /// </summary>
      public bool IsMenu
      {
          get
          {
              return string.IsNullOrEmpty(this.url);
          }
      }

      #endregion
  }

}
