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
        HideLabel=2,

        /// <summary>
        /// The field is shown and cannot be changed.
        /// </summary>
        ReadOnly = 4,

        /// <summary>
        /// Another spelling of ReadOnly.
        /// </summary>
        Readonly = ReadOnly,

        /// <summary>
        /// The field is bound to the item's value.
        /// </summary>
        DataBind = 8,

        /// <summary>
        /// The field is shown on the summary only.
        /// </summary>
        SummaryOnly = 16,

        /// <summary>
        /// The field is shown on the details.
        /// </summary>
        IsPartOfDetails = 32,

        /// <summary>
        /// The field can be required.
        /// </summary>
        requirable = 64,

        /// <summary>
        /// The field must have a value.
        /// </summary>
        Mandatory = 128,

        /// <summary>
        /// The field is a key of the item.
        /// </summary>
        KeyCell = 256,

        /// <summary>
        /// The field can be searched on.
        /// </summary>
        Searchable = 512,

        /// <summary>
        /// An URL in the value is shown as a link.
        /// </summary>
        ParseUrl = 1024,

        /// <summary>
        /// A phone number in the value is shown as a link.
        /// </summary>
        ParsePhoneNumber = 2048,

        /// <summary>
        /// The value is shown as HTML.
        /// </summary>
        ParseHtml = 4096,

        /// <summary>
        /// An e-mail address in the value is shown as a link.
        /// </summary>
        ParseEmail = 8192,

        /// <summary>
        /// The value must be unique.
        /// </summary>
        NoDuplicates = 16384,

        /// <summary>
        /// The value is a memo of several lines.
        /// </summary>
        Memo = 32768,

        /// <summary>
        /// The field is the item's title.
        /// </summary>
        TitleField = 65536,

        /// <summary>
        /// The number is shown without the format of its scale.
        /// </summary>
        BigNumber = 131072
    }
}
