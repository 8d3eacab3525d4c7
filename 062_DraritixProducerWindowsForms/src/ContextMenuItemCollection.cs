/*
 * Keeps an ordered, change-notifying list of ToolStripItem entries for a context menu and exposes
 * it as IList<ToolStripItem>, with every member forwarding to the wrapped NotifyableList. Helper
 * methods build a ToolStripMenuItem or ToolStripSeparator, append it and return it so the caller
 * can adjust it further. A click handler given to Add is not subscribed directly. It is handed to
 * the IEventHandlerHelper from the constructor as an attach action and a detach action, so that
 * helper decides when the handler is wired.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;

namespace Draritix.Producer.Windows.Forms
    {
    public class ContextMenuItemCollection : IList<ToolStripItem>, INotifyPropertyChanged
        {
        /// <summary>
        /// Holds every item. It is protected so derived collections can reach it, and all interface
        /// members delegate here.
        /// </summary>
        protected Draritix.Data.NotifyableList<ToolStripItem> list = new Draritix.Data.NotifyableList<ToolStripItem>();
        /// <summary>
        /// Receives click-handler registrations from Add. It may be null, and then handlers passed
        /// to Add are not registered.
        /// </summary>
        private IEventHandlerHelper uiComponent;
        
        public ContextMenuItemCollection(IEventHandlerHelper uiComponent)
            {
            this.uiComponent = uiComponent;
            }

        /// <summary>
        /// Adds the item without checking on property changed event handlers.
        /// </summary>
        /// <param name="item">Item to add.</param>
        public void AddUnchecked(ToolStripItem item)
            {
            this.list.Add(item);
            }
        
        /// <summary>
        /// Creates the menu item, appends it at the end and then optionally registers the click
        /// handler. The item is returned even when no handler gets registered.
        /// </summary>
        public ToolStripMenuItem Add(string text, System.Drawing.Image image = null, EventHandler eventHandler = null)
            {
            var item = new ToolStripMenuItem(text, image);
            Add(item);

            if (uiComponent != null && eventHandler != null)
                {
                // Both lambdas capture the same item and handler instance, so the detach action
                // removes exactly what the attach action added.
                uiComponent.RegisterEventHandler(
                                                 () => item.Click += eventHandler,
                                                 () => item.Click -= eventHandler
                                                );
                }

            return item;
            }
        
        public ToolStripSeparator AddSeparator()
            {
            var result = new ToolStripSeparator();
            Add(result);
            return result;
            }

        #region INotifyPropertyChanged Members

        /// <summary>
        /// Subscribers are stored on the inner list, not in this class, so they receive whatever
        /// change notifications that list raises.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged
            {
            add { this.list.PropertyChanged += value; }
            remove { this.list.PropertyChanged -= value; }
            }

        #endregion

        #region IList<T> Members

        public int IndexOf(ToolStripItem item)
            {
            return this.list.IndexOf(item);
            }

        public void Insert(int index, ToolStripItem item)
            {
            this.list.Insert(index, item);
            }

        public void RemoveAt(int index)
            {
            this.list.RemoveAt(index);
            }

        public ToolStripItem this[int index]
            {
            get { return this.list[index]; }
            set { this.list[index] = value; }
            }

        #endregion

        #region ICollection<T> Members

        protected void Add(ToolStripItem item)
            {
            this.list.Add(item);
            }
        
        /// <summary>
        /// Explicit implementation: callers that see the collection as
        /// ICollection&lt;ToolStripItem&gt; reach the protected Add, which is otherwise hidden from
        /// outside code.
        /// </summary>
        void ICollection<ToolStripItem>.Add(ToolStripItem item)
            {
            this.Add(item);
            }

        public void Clear()
            {
            this.list.Clear();
            }

        public bool Contains(ToolStripItem item)
            {
            return this.list.Contains(item);
            }

        public void CopyTo(ToolStripItem[] array, int arrayIndex)
            {
            this.list.CopyTo(array, arrayIndex);
            }

        public int Count
            {
            get { return this.list.Count; }
            }

        public bool IsReadOnly
            {
            get { return this.list.IsReadOnly; }
            }

        public bool Remove(ToolStripItem item)
            {
            return this.list.Remove(item);
            }

        #endregion

        #region IEnumerable<T> Members

        public IEnumerator<ToolStripItem> GetEnumerator()
            {
            return this.list.GetEnumerator();
            }

        #endregion

        #region IEnumerable Members

        IEnumerator IEnumerable.GetEnumerator()
            {
            return this.list.GetEnumerator();
            }

        #endregion
        }
    }
