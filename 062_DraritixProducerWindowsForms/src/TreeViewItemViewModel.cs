using System.Collections.ObjectModel;
using System.ComponentModel;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Item of a WPF tree view: its header, icon, children, and whether it is selected and expanded.
  /// An item that loads its children lazily holds a placeholder child until it is first expanded,
  /// and then calls <see cref="LoadChildren"/>.
  /// </summary>
  public class TreeViewItemViewModel : INotifyPropertyChanged
  {
    private static readonly TreeViewItemViewModel placeholderChild = new TreeViewItemViewModel();

    private readonly ObservableCollection<TreeViewItemViewModel> children = new ObservableCollection<TreeViewItemViewModel>();
    private readonly TreeViewItemViewModel parent;
    private string header;
    private System.Windows.Media.ImageSource icon;
    private bool isExpanded;
    private bool isSelected;

    public event PropertyChangedEventHandler PropertyChanged;

    protected TreeViewItemViewModel(TreeViewItemViewModel parent, bool lazyLoadChildren)
    {
      this.parent = parent;

      if (lazyLoadChildren)
      {
        children.Add(placeholderChild);
      }
    }

    private TreeViewItemViewModel()
    {
    }

    public ObservableCollection<TreeViewItemViewModel> Children => children;

    public TreeViewItemViewModel Parent => parent;

    /// <summary>
    /// True while the placeholder stands for children that are not loaded yet.
    /// </summary>
    public bool HasPlaceholderChild => children.Count == 1 && children[0] == placeholderChild;

    public string Header
    {
      get => header;
      set { header = value; OnPropertyChanged(nameof(Header)); }
    }

    public System.Windows.Media.ImageSource Icon
    {
      get => icon;
      set { icon = value; OnPropertyChanged(nameof(Icon)); }
    }

    /// <summary>
    /// Expanding an item expands its parents too, and loads its children the first time.
    /// </summary>
    public bool IsExpanded
    {
      get => isExpanded;
      set
      {
        if (value != isExpanded)
        {
          isExpanded = value;
          OnPropertyChanged(nameof(IsExpanded));
        }

        if (isExpanded && parent != null)
        {
          parent.IsExpanded = true;
        }

        if (HasPlaceholderChild)
        {
          children.Remove(placeholderChild);
          LoadChildren();
        }
      }
    }

    public bool IsSelected
    {
      get => isSelected;
      set
      {
        if (value != isSelected)
        {
          isSelected = value;
          OnPropertyChanged(nameof(IsSelected));
        }
      }
    }

    /// <summary>
    /// Adds the children of a lazily loaded item when it is first expanded.
    /// </summary>
    protected virtual void LoadChildren()
    {
    }

    protected virtual void OnPropertyChanged(string propertyName)
    {
      PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
  }
}
