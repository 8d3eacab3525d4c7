namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Base class for options of a generic UI component.
    /// </summary>
    public class IGenericUIComponentOptions
    {
        /// <summary>
        /// Initializes a new instance.
        /// </summary>
        public IGenericUIComponentOptions()
        {
        }
    }
}
