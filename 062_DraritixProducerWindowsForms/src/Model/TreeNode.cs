/*
 * A node of a comparison tree that pairs a left and a right label with its child nodes. It tells
 * bound views about changes through property and collection notifications. NodeEdit decides which
 * side is visible. HasDifference drives filtering: setting OnlyShowDifferent to true takes each
 * child without differences out of Children, remembers where it stood, and recurses into the
 * children that stay. Setting it to false recurses into the remaining children first and then puts
 * the removed ones back, and each pass that moves children raises a Reset collection event and a
 * Children property notification.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media;

namespace Draritix.Producer.Windows.Forms.Model
{
    public class TreeNode : INotifyPropertyChanged, INotifyCollectionChanged
    {
        #region fields

        private Label left;
        private Label right;

        private ObservableCollection<TreeNode> children;
        /// <summary>
        /// Children taken out by the filter, each paired with the index it had in Children when it
        /// was removed; null when nothing is hidden.
        /// </summary>
        private List<System.Tuple<int, TreeNode>> hidden;
        private bool onlyShowDifferences;

        private ImageSource nodeImage;
        private bool isExpanded;

        private bool hasDifference;

        #endregion

        #region public members

        public TreeNode()
        {
            children = new ObservableCollection<TreeNode>();
        }

        public Label Right
        {
            get => right;
            set
            {
                right = value;
                OnPropertyChanged("Right");
            }
        }

        /// <summary>
        /// Plain fields, unlike the properties around them, so assigning them raises no
        /// PropertyChanged.
        /// </summary>
        public System.Nullable<System.DateTime> PointInTimeLeft;
        public System.Nullable<System.DateTime> PointInTimeRight;

        public ObservableCollection<TreeNode> Children
        {
            get => children;
            set
            {
                children = value;
                OnPropertyChanged("Children");
            }
        }

        public BusinessEdit NodeEdit;
        public CollectionEdit CollectionChanges;

        public ImageSource Icon
        {
            get => nodeImage;
            set
            {
                nodeImage = value;
                OnPropertyChanged("Icon");
            }
        }

        /// <summary>
        /// Visible when there is no edit or the edit is other than New or Delete; a New or Delete
        /// edit hides this side.
        /// </summary>
        public System.Windows.Visibility OriginalVisibility
        {
            get
            {
                if (NodeEdit == null)
                {
                    return System.Windows.Visibility.Visible;
                }

                if (NodeEdit.Change == Edit.New || NodeEdit.Change == Edit.Delete)
                {
                    return System.Windows.Visibility.Hidden;
                }

                return System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// The counterpart of OriginalVisibility: hidden when there is no edit and for
        /// AddedAtOtherLocation or Unchanged, visible for every other edit.
        /// </summary>
        public System.Windows.Visibility ActualVisibility
        {
            get
            {
                if (NodeEdit == null)
                { return System.Windows.Visibility.Hidden; }

                if (
                    NodeEdit.Change == Edit.AddedAtOtherLocation
                    ||
                    NodeEdit.Change == Edit.Unchanged
                   )
                {
                    return System.Windows.Visibility.Hidden;
                }

                return System.Windows.Visibility.Visible;
            }
        }

        public string Name;

        public bool IsExpanded
        {
            get { return isExpanded; }
            set { isExpanded = value; OnPropertyChanged("IsExpanded"); }
        }

        public Label Left
        {
            get { return left; }
            set { left = value; OnPropertyChanged("Left"); }
        }

        public event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Sends a Reset action, so listeners rebuild from Children instead of applying an
        /// item-level change.
        /// </summary>
        public void OnCollectionChanged()
        {
            if (CollectionChanged != null) { CollectionChanged(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset)); }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged(string name)
        {
            if (PropertyChanged != null) { PropertyChanged(this, new PropertyChangedEventArgs(name)); }
        }

        public override string ToString()
        {
            return Name;
        }

        public bool HasDifference
        {
            get { return hasDifference; }
            // Raises no PropertyChanged, so a new value only affects the view through a later
            // OnlyShowDifferent pass.
            set { hasDifference = value; }
        }

        public bool OnlyShowDifferent
        {
            get { return onlyShowDifferences; }
            set
            {
                onlyShowDifferences = value;

                if (onlyShowDifferences)
                {
                    // A list left over from an earlier true pass is kept and extended, so a later
                    // false pass restores all of it.
                    if (hidden == null)
                    {
                        hidden = new List<System.Tuple<int, TreeNode>>();
                    }

                    // After RemoveAt the next child moves into slot i, so i is stepped back to
                    // test it, and the stored index is the slot in the already shrunk list.
                    // Example: children A, B (no difference), C, D (no difference) record (1,B)
                    // and then (2,D), leaving A, C.
                    for (int i = 0; i < Children.Count; i++)
                    {
                        if (Children[i].HasDifference)
                        {
                            // Only children that stay are recursed into; hidden children keep
                            // whatever filter state they had.
                            Children[i].OnlyShowDifferent = onlyShowDifferences;
                        }
                        else
                        {
                            hidden.Add(new System.Tuple<int, TreeNode>(i, Children[i]));

                            Children.RemoveAt(i);
                            i--;
                        }
                    }

                    if (hidden.Count > 0)
                    {
                        OnCollectionChanged();
                        OnPropertyChanged("Children");
                    }
                    else
                    {
                        // Nothing was removed, so the list is dropped and no notification is sent.
                        hidden = null;
                    }
                }
                else
                {
                    // Runs before the hidden children come back, so only the children that stayed
                    // are unfiltered here.
                    for (int i = 0; i < Children.Count; i++)
                    {
                        Children[i].OnlyShowDifferent = onlyShowDifferences;
                    }

                    if (hidden != null)
                    {
                        // Going backwards undoes the removals in reverse: in the example above, D
                        // goes back at 2 giving A, C, D, and then B at 1 giving A, B, C, D.
                        for (int h = hidden.Count - 1; h >= 0; h--)
                        {
                            // Hidden children go back in the reverse of the order they were
                            // recorded, each at its stored index.
                            Children.Insert(hidden[h].Item1, hidden[h].Item2);
                        }

                        hidden = null;

                        OnCollectionChanged();
                        OnPropertyChanged("Children");
                    }
                }
            }
        }

        #endregion
    }

    public class BusinessEdit
    {
        public Edit Change;
        public Draritix.Data.IEntity Original;
        public Draritix.Data.IEntity Actual;
        public DifferenceCell NameDifference;
        public PropertyCategoryDefinition CellDefinitions;
    }

    public class CollectionEdit
    {
        public int CopyCount;
        public int ChangeCount;
        public int DeleteCount;
        public int InsertCount;
    }
}
