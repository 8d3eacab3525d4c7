using System;
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Enumerations for the settings as can be provided at the detail fields.
    /// </summary>
    [Flags]
    public enum DetailsFieldOptions
    {
        /// <summary>
        /// No value provided.
        /// </summary>
        None=0,

        /// <summary>
        /// The number is a currency.
        /// </summary>
        Currency=1,
        
        /// <summary>
        /// Don't show the description/label of the field; only the value.
        /// </summary>
        HideLabel=2
    }
}
