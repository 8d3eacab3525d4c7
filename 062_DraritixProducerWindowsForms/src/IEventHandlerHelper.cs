using System;
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The base interface for console UI items with registrable events on the items.
    /// </summary>
    public interface IEventHandlerHelper
    {
        /// <summary>
        /// Registers an action which is triggered when and after the item is added to the user interface.
        /// </summary>
        void RegisterEventHandler(Action add, Action remove = null);
    }
}
