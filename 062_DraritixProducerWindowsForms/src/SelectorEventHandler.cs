using System.Windows.Forms;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The cell whose text with button a selector serves.
    /// </summary>
    public class CellContext
    {
        public DetailsEditFieldDefinition cellDefinition;
    }

    /// <summary>
    /// The selector behind the button of a text with button on the older editor: opens the default selector of the
    /// entity that the field refers to, with the options of its cell.
    /// </summary>
    public class SelectorEventHandler
    {
        public CellContext cellHolder;

        /// <summary>
        /// The tool tip handler of the editor's labels.
        /// </summary>
        public DocumentationTipHandler tipHandler;

        /// <summary>
        /// The editor that holds the cell.
        /// </summary>
        public Control owner;

        public TextWithButtonOptions textWithButtonOptions;

        public void OpenDefaultSelector(TextWithButton button)
        {
            GlobalState state = GlobalState.ForWinForms(owner, nameof(OpenDefaultSelector));
            ExecutionOptions executionOptions = ProducerExecutionOptions.GetExecutionOptions(state, null);

            UtilityBase.Current.DefaultSelectorEvent(
                state,
                executionOptions,
                button.Item,
                cellHolder.cellDefinition.DatabaseColumn,
                textWithButtonOptions.ReferenceFactory,
                textWithButtonOptions.ReferenceImageField,
                button,
                textWithButtonOptions.ReferenceLabelField,
                textWithButtonOptions.LabelField,
                textWithButtonOptions.ReferenceQueryObject,
                textWithButtonOptions.EmptyImage,
                textWithButtonOptions.CouldNotFindImage,
                textWithButtonOptions.ReferenceField);
        }
    }
}
