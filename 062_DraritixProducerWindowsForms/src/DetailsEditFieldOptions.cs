using System;
namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The enumerations for the detail items being editable.
    /// </summary>
    [Flags]
    public enum DetailsEditFieldOptions
    {
        /// <summary>
        /// No value provided.
        /// </summary>
        None=0,

        /// <summary>
        /// Negative numbers must be disallowed during data entry.
        /// </summary>
        NumberDisallowNegative=1,
        
        /// <summary>
        /// The number is a currency.
        /// </summary>
        Currency=2,
        
        /// <summary>
        /// Check whether the details field sets its height to fit the whole content.
        /// </summary>
        CellAutoHeight=4,
        
        /// <summary>
        /// Don't show the description/label of the field; only the value.
        /// </summary>
        HideLabel=8,
        
        /// <summary>
        /// The column cannot be bound to any database value.
        /// </summary>
        Unbound=16,

        /// <summary>
        /// Only numbers which are positive are allowed, 0 is invalid.
        /// </summary>
        NumberRequirePositive=32,

        /// <summary>
        /// The field can be changed.
        /// </summary>
        Editable = 64,

        /// <summary>
        /// Another name of Editable.
        /// </summary>
        AllowEdit = Editable,

        /// <summary>
        /// The field is shown and cannot be changed.
        /// </summary>
        ReadOnly = 128,

        /// <summary>
        /// Another name of ReadOnly.
        /// </summary>
        IsReadonly = ReadOnly,

        /// <summary>
        /// The field is a key of the item.
        /// </summary>
        KeyField = 256,

        /// <summary>
        /// The field's list of options can be changed.
        /// </summary>
        OptionsEditable = 512,

        /// <summary>
        /// The label is shown above the value.
        /// </summary>
        LabelTop = 1024,

        /// <summary>
        /// The content type of the value is set by hand.
        /// </summary>
        ContentTypeManual = 2048,

        /// <summary>
        /// The field is shown when the item is read.
        /// </summary>
        Read = 4096,

        /// <summary>
        /// The field is shown when the item is inserted.
        /// </summary>
        Insert = 8192,

        /// <summary>
        /// The field is shown when the item is updated.
        /// </summary>
        Update = 16384,

        /// <summary>
        /// The value is highlighted when it is out of its range.
        /// </summary>
        HighlightWhenOutOfRange = 32768,

        /// <summary>
        /// The field is shown in the public view.
        /// </summary>
        InPublicView = 65536,

        /// <summary>
        /// The field must have a value.
        /// </summary>
        IsRequired = 131072,

        /// <summary>
        /// The field shows whether the item is new.
        /// </summary>
        IncludeNewFlag = 262144,

        /// <summary>
        /// The header is not shown when the value is empty.
        /// </summary>
        HideHeaderWhenEmpty = 524288,

        /// <summary>
        /// The default value is shown only and not stored.
        /// </summary>
        DefaultDisplayOnly = 1048576,

        /// <summary>
        /// A change of the value changes the result set.
        /// </summary>
        ChangesResultSet = 2097152,

        /// <summary>
        /// The value is entered through a quick input mask.
        /// </summary>
        quickMask = 4194304,

        /// <summary>
        /// The field can be changed when the item is inserted, and only then.
        /// </summary>
        ReadWriteOnInsert = 8388608,

        /// <summary>
        /// The description column is shown in place of the value.
        /// </summary>
        UseDescriptionColumn = 16777216
    }
}
