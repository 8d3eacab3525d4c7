using System.Drawing;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms;

/// <summary>
/// Interface to the main console interactive user interface.
/// </summary>
public interface IProducerAddInMediator : IAddInMediator
{
    /// <summary>
    /// Get the application icon for the About form.
    /// </summary>
    Icon GetApplicationIcon(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Get the alternate application icon for the About form.
    /// </summary>
    Icon GetApplicationVariantIcon(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Activates a ribbon button.
    /// </summary>
    /// <param name="owner">State wherein the activation happens.</param>
    /// <param name="executionOptions">Options to alter the execution.</param>
    /// <param name="key">Unique key to indicate the button. Used to enable custom buttons.</param>
    /// <param name="text">Text of the button.</param>
    /// <param name="image">Image of the button.</param>
    /// <param name="eventHandler">Execution when clicking the button.</param>
    void ActivateRibbonButton(GlobalState owner, ExecutionOptions executionOptions, string key, string text, Image image, CustomButtonClickEventHandler eventHandler);

    /// <summary>
    /// Sets an extra text in the application next to the normal text in the application. To set the normal application caption, use <see cref="GlobalState.ApplicationCaption">owner.ApplicationCaption</see>.
    /// </summary>
    /// <param name="owner">State wherein the activation happens</param>
    /// <param name="executionOptions">Options to alter the execution.</param>
    /// <param name="text">Extra text to set.</param>
    void SetCustomizationRibbonText(GlobalState owner, ExecutionOptions executionOptions, string text);

    /// <summary>
    /// Resets the customizated text.
    /// </summary>
    /// <remarks>
    /// Also see <see cref="SetCustomizationRibbonText(GlobalState, ExecutionOptions, string)" />.
    /// </remarks>
    /// <param name="owner">State wherein the activation happens</param>
    /// <param name="executionOptions">Options to alter the execution.</param>
    void ResetCustomizationRibbonText(GlobalState owner, ExecutionOptions executionOptions);

    /// <summary>
    /// Deactivates a ribbon button.
    /// </summary>
    /// <param name="owner">State wherein the activation happens.</param>
    /// <param name="executionOptions">Options to alter the execution.</param>
    /// <param name="key">Unique key to indicate the button. Used to enable custom buttons.</param>
    void DeactivateRibbonButton(GlobalState owner, ExecutionOptions executionOptions, string key);
}
