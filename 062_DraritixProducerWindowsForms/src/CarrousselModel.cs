/*
 * Keeps a carousel selection consistent for binding: a selected index, a selected item, and each
 * item's own IsSelected flag. Setting SelectedIndex first passes through a coercion that wraps it
 * into the item range, then a change callback clears the old item's flag, sets the new one and
 * updates SelectedItem. Items raise PropertyChanged, and the model listens to them so that an item
 * marking itself selected also becomes SelectedItem. A shared flag stops the model's own flag
 * changes from being handled again as item events.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace Draritix.Producer.Windows.Forms
{
    public class CarrousselModel : DependencyObject
    {
        /// <summary>
        /// The handler is attached before any item exists, so every later addition is hooked
        /// through Items_CollectionChanged.
        /// </summary>
        public CarrousselModel()
        {
            Items = new ObservableCollection<CarrousselItem>();
            Items.CollectionChanged += Items_CollectionChanged;
        }

        #region Code-behind

        /// <summary>
        /// True only while the SelectedIndex change callback runs; item_PropertyChanged ignores
        /// events while it is set.
        /// </summary>
        private bool preventPropertyChanged = false;

        public static readonly DependencyProperty ItemsProperty =
            DependencyProperty.Register("Items", typeof(ObservableCollection<CarrousselItem>), typeof(CarrousselModel));

        /// <summary>
        /// Defaults to 0. Coercion runs before the change callback, so the callback sees the
        /// wrapped value.
        /// </summary>
        public static readonly DependencyProperty SelectedIndexProperty =
            DependencyProperty.Register("SelectedIndex", typeof(int), typeof(CarrousselModel),
                new PropertyMetadata(0, new PropertyChangedCallback(SelectedIndex_PropertyChanged),
                    new CoerceValueCallback(SelectedIndex_CoerceValue)));

        public static readonly DependencyProperty SelectedItemProperty =
            DependencyProperty.Register("SelectedItem", typeof(CarrousselItem), typeof(CarrousselModel));

        public static readonly DependencyProperty OpenCommandProperty =
            DependencyProperty.Register("OpenCommand", typeof(ICommand), typeof(CarrousselModel));

        /// <summary>
        /// Unhooks removed items and hooks added ones; entries that are not CarrousselItem are
        /// skipped.
        /// </summary>
        private void Items_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (var item in e.OldItems)
                {
                    var coreItem = item as CarrousselItem;
                    if (coreItem != null)
                    {
                        coreItem.PropertyChanged -= item_PropertyChanged;
                    }
                }
            }

            if (e.NewItems != null)
            {
                foreach (var item in e.NewItems)
                {
                    var coreItem = item as CarrousselItem;
                    if (coreItem != null)
                    {
                        coreItem.PropertyChanged += item_PropertyChanged;
                    }
                }
            }
        }

        /// <summary>
        /// Reacts only when an item's IsSelected becomes true. A flag turning false leaves
        /// SelectedItem as it was, and SelectedIndex is not updated here.
        /// </summary>
        private void item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (!preventPropertyChanged)
            {
                if (e.PropertyName == "IsSelected")
                {
                    CarrousselItem item = sender as CarrousselItem;
                    if (item != null)
                    {
                        if (item.IsSelected)
                        {
                            SelectedItem = item;
                        }
                    }
                }
            }
        }

        public ObservableCollection<CarrousselItem> Items
        {
            get { return (ObservableCollection<CarrousselItem>)GetValue(ItemsProperty); }
            private set { SetValue(ItemsProperty, value); }
        }

        public int SelectedIndex
        {
            get { return (int)GetValue(SelectedIndexProperty); }
            set { SetValue(SelectedIndexProperty, value); }
        }

        /// <summary>
        /// Old and new indexes are each checked against the current item count, so an index with no
        /// matching item is just skipped.
        /// </summary>
        private static void SelectedIndex_PropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var carrousselModel = d as CarrousselModel;
            if (carrousselModel != null)
            {
                // The finally block resets the guard even if setting a flag throws, so item events
                // are not left suppressed.
                try
                {
                    carrousselModel.preventPropertyChanged = true;
                    int oldValue = (int)e.OldValue;
                    int newValue = (int)e.NewValue;

                    if (oldValue >= 0)
                    {
                        if (oldValue < carrousselModel.Items.Count)
                        {
                            carrousselModel.Items[oldValue].IsSelected = false;
                        }
                    }

                    if (newValue >= 0)
                    {
                        if (newValue < carrousselModel.Items.Count)
                        {
                            carrousselModel.Items[newValue].IsSelected = true;
                            // Setting the new item's flag raises its PropertyChanged, but the
                            // guard blocks that path; SelectedItem is set directly here instead.
                            carrousselModel.SelectedItem = carrousselModel.Items[newValue];
                        }
                    }
                }
                finally
                {
                    carrousselModel.preventPropertyChanged = false;
                }
            }
        }

        /// <summary>
        /// With 3 items, 4 becomes 4 % 3 = 1 and 3 becomes 0. An empty collection always yields 0.
        /// </summary>
        private static object SelectedIndex_CoerceValue(DependencyObject d, object o)
        {
            var carrousselModel = d as CarrousselModel;
            if (carrousselModel != null)
            {
                int index = (int)o;

                if (carrousselModel.Items.Count == 0)
                {
                    return 0;
                }

                if (index > carrousselModel.Items.Count - 1)
                {
                    return index % carrousselModel.Items.Count;
                }
            }

            // Values inside the range, and negative values, are returned unchanged.
            return o;
        }

        /// <summary>
        /// Stored only so it can be bound; nothing in this class invokes it.
        /// </summary>
        public ICommand OpenCommand
        {
            get { return (ICommand)GetValue(OpenCommandProperty); }
            set { SetValue(OpenCommandProperty, value); }
        }

        /// <summary>
        /// The private setter means only the index callback and item events change it.
        /// </summary>
        public CarrousselItem SelectedItem
        {
            get { return (CarrousselItem)GetValue(SelectedItemProperty); }
            private set { SetValue(SelectedItemProperty, value); }
        }

        #endregion
    }
}
