using System.Collections.Generic;
using System.Drawing;
using Draritix.Basics;
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// A control or form window which can be used in the user interface.
    /// </summary>
    public interface IGenericUIComponent : IEventHandlerHelper
    {
        /// <summary>
        /// Returns the overview icon for the item with the specified key.
        /// </summary>
        Image GetIconSmall(GlobalState owner, ExecutionOptions executionOptions);

        /// <summary>
        /// Returns the overview icon for the item with the specified key.
        /// </summary>
        Image GetIconMedium(GlobalState owner, ExecutionOptions executionOptions);

        /// <summary>
        /// Returns the overview icon for the item with the specified key.
        /// </summary>
        Image GetIconLarge(GlobalState owner, ExecutionOptions executionOptions);

        /// <summary>
        /// Gets the title.
        /// </summary>
        /// <value>
        /// The title.
        /// </value>
        string Title { get; }

        /// <summary>
        /// Functioncode as entered in the system administration.
        /// </summary>
        string FunctionCode { get; }

        /// <summary>
        /// Indicate whether the title should change when another item is to be shown.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is editor; otherwise, <c>false</c>.
        /// </value>
        bool IsEditControl { get; }

        /// <summary>
        /// Occurs when the title has changed of this instance (<see cref="Title" />) relating
        /// to the active entity.
        /// </summary>
        event TitleChangedEventHandler TitleChanged;

        /// <summary>
        /// Gets the custom keywords to search in a modeless or modal form when pressing Ctrl+P.
        /// </summary>
        List<string> GetKeywords(ExecutionOptions executionOptions);
    }
}
