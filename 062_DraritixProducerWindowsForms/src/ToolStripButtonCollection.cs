using System;
using System.Drawing;
using System.Windows.Forms;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using Draritix.Data;


namespace Draritix.Producer.Windows.Forms;

/// <summary>   Collection of UI buttons on a tool strip (tool bar).    </summary>
public class ToolStripButtonCollection : IList<ToolStripItem>, INotifyPropertyChanged
{
    /// <summary>
    /// May be null. In that case Add still creates and adds the button, but the handler it was
    /// given is never attached.
    /// </summary>
    private readonly IEventHandlerHelper _uiComponent;
    /// <summary>
    /// Backing list. Every member of this collection forwards to it, including PropertyChanged
    /// subscriptions.
    /// </summary>
    protected NotifyableList<ToolStripItem> list = new ();
  
    /// <summary>   Constructor.    </summary>
    /// <param name="uiComponent">  The user interface component. </param>
    /// <summary>
    /// A collection whose buttons register their click handlers nowhere (no component to register them with).
    /// </summary>
    public ToolStripButtonCollection()
      : this(null)
    {
    }

    public ToolStripButtonCollection(IEventHandlerHelper uiComponent)
    {
      _uiComponent = uiComponent;
    }

    /// <summary>   Adds a tool strip item without further checks.   </summary>
    /// <param name="item">  The item to add to the tool strip.  </param>
    public void AddUnchecked(ToolStripItem item)
    {
      // Goes through the same protected Add as every other path, so it only appends to the list.
      Add(item);
    }

    /// <summary>   Adds a new button to the tool strip.    </summary>
    /// <param name="text">         The text. </param>
    /// <param name="image">        (Optional) The image. </param>
    /// <param name="eventHandler">  (Optional) Handler, called when the event. </param>
    public ToolStripButton Add(string text, Image? image = null, EventHandler? eventHandler = null)
    {
      var item = new ToolStripButton(text, image);

      // The button is in the list before its handler is registered, so it is counted even if the
      // helper never attaches the handler.
      Add(item);

      if (_uiComponent != null
       && eventHandler != null
        )
      {
        // The collection never subscribes to Click itself. The helper receives the attach and
        // detach steps and decides when each runs. Both lambdas capture the same delegate, which
        // is what lets the -= actually remove it.
        _uiComponent.RegisterEventHandler(
              () => item.Click += eventHandler,
              () => item.Click -= eventHandler
                                         );
      }

      return item;
    }

    /// <summary>   Adds a separator to the tool strip.   </summary>
    public ToolStripSeparator AddSeparator()
    {
      // Separators get no handler and are added like any other item.
      var toolStripSeparator = new ToolStripSeparator();
      Add(toolStripSeparator);

      return toolStripSeparator;
    }

    /// <summary>   The property changed.   </summary>
    public event PropertyChangedEventHandler PropertyChanged
    {
      // Subscribers are attached to the inner list, so they see changes raised by that list.
      add { list.PropertyChanged += value; }
      remove { list.PropertyChanged -= value; }
    }

    #region IList methods

    /// <summary>   Gets the array index of the given item.  </summary>
    /// <param name="item">     The item to get the index of.   </param>
    /// <returns>   The array index of the given item.  </returns>
    public int IndexOf(ToolStripItem item)
    {
        return list.IndexOf(item);
    }

    /// <summary>   Inserts a new item at the given index.  </summary>
    /// <param name="index">    The index of the new item.  </param>
    /// <param name="item">     The item to insert into the list.   </param>
    public void Insert(int index, ToolStripItem item)
    {
        list.Insert(index, item);
    }

    /// <summary>   Removes the tool strip item at the given index.   </summary>
    /// <param name="index">    The index of the tool strip item to remove.  </param>
    public void RemoveAt(int index)
    {
        // Removing an item only takes it out of the list. Handlers registered through the helper
        // are not touched here.
        list.RemoveAt(index);
    }

    /// <summary>   Gets the tool strip item at the given index.  </summary>
    /// <param name="index">    The index of the tool strip items to retrieve.  </param>
    /// <returns>   The tool strip item at the given index. </returns>
    public ToolStripItem this[int index]
    {
        get { return list[index]; }
        set { list[index] = value; }
    }

    /// <summary>   Adds an item to the list.   </summary>
    /// <param name="item"> The item to add to the list.  </param>
    protected void Add(ToolStripItem item)
    {
        list.Add(item);
    }

    /// <summary>   Adds an item to the list.   </summary>
    /// <param name="b">    The item to add to the list.  </param>
    void ICollection<ToolStripItem>.Add(ToolStripItem b)
    {
        // This explicit implementation lets code working through ICollection<ToolStripItem> add
        // items, while the public surface offers the text and image overload.
        list.Add(b);
    }

    /// <summary>   Clears the list.   </summary>
    public void Clear()
    {
        // Clears the list only. Handler registrations held by the helper stay as they were.
        list.Clear();
    }

    /// <summary>   Determines if the given toolstrip item is contained in the list.    </summary>
    /// <param name="item"> The item to find in the list.   </param>
    /// <returns>   TRUE if the specified item is contained in the list. </returns>
    public bool Contains(ToolStripItem item)
    {
        return list.Contains(item);
    }

    /// <summary>   Copies the contents of this collection to an array.  </summary>
    /// <param name="array">        The array to which the items from the collection are to be copied.  </param>
    /// <param name="arrayIndex">   The index at which to begin copying the items from the collection.  </param>
    public void CopyTo(ToolStripItem[] array, int arrayIndex)
    {
        list.CopyTo(array, arrayIndex);
    }

    /// <summary>   Gets the number of items in the collection. </summary>
    /// <value>The number of items in the collection.</value>
    public int Count
    {
        get { return list.Count; }
    }

    /// <summary>   Gets a value indicating whether the collection is Read-Only.    </summary>
    /// <value>TRUE if the collection is read-only; otherwise, FALSE.</value>
    public bool IsReadOnly
    {
        get { return list.IsReadOnly; }
    }

    /// <summary>   Removes a specific tool strip item from this collection. </summary>
    /// <param name="item">     The tool strip item to remove.  </param>
    /// <returns>   TRUE if the tool strip item was successfully removed from the collection.</returns>
    public bool Remove(ToolStripItem item)
    {
        return list.Remove(item);
    }

    /// <summary>   Gets an enumerator that can iterate the collection. </summary>
    /// <returns>   An enumerator object that can be used to iterate the collection.</returns>
    public IEnumerator<ToolStripItem> GetEnumerator()
    {
        return list.GetEnumerator();
    }

    /// <summary>   Gets an enumerator that can iterate the collection. </summary>
    /// <returns>   An enumerator object that can be used to iterate the collection.</returns>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return list.GetEnumerator();
    }
    #endregion
}
