namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Enum PropertyFieldOptions
    /// </summary>
    [System.Flags]
    public enum PropertyFieldOptions
        {
            /// <summary>
            /// No special behaviour
            /// </summary>
            None = 0,

            /// <summary>
            /// The field contains a currency.
            /// </summary>
            Currency = 1,

            /// <summary>
            /// Negative values are disallowed.
            /// </summary>
            NumberDisallowNegative = 2,

            /// <summary>
            /// The field is shown and cannot be changed.
            /// </summary>
            ReadOnly = 4,

            /// <summary>
            /// Another spelling of ReadOnly.
            /// </summary>
            Readonly = ReadOnly,

            /// <summary>
            /// The field is shown in the property grid.
            /// </summary>
            Browsable = 8,

            /// <summary>
            /// The field may be left empty.
            /// </summary>
            IsNullable = 16,

            /// <summary>
            /// The field may not be left empty.
            /// </summary>
            IsNotNullable = 32,

            /// <summary>
            /// The field is edited in a larger editor (a dialog) next to the grid row.
            /// </summary>
            LargerEditor = 64,

            /// <summary>
            /// The field heads a group of fields.
            /// </summary>
            GroupHeader = 128,

            /// <summary>
            /// The row's description is not shown under the grid.
            /// </summary>
            HideRowDescription = 256,

            /// <summary>
            /// The field can be changed.
            /// </summary>
            Editable = 512,

            /// <summary>
            /// The field holds documentation and is shown as the documentation properties are.
            /// </summary>
            DocumentationPropertyLike = 1024,

            /// <summary>
            /// The field's caption is shown above its value.
            /// </summary>
            ShowPropertyCaption = 2048,

            /// <summary>
            /// The field is not shown when it has no value.
            /// </summary>
            HideIfEmpty = 4096,

            /// <summary>
            /// The field's editor can be resized.
            /// </summary>
            AllowResize = 8192,

            /// <summary>
            /// The field is shown when a new item is inserted blank.
            /// </summary>
            MustBePresentOnBlankInsert = 16384,

            /// <summary>
            /// The field is shown in the selection list of its pick list.
            /// </summary>
            ShowInSelectionList = 32768,

            /// <summary>
            /// The field must have a value.
            /// </summary>
            Required = 65536,

            /// <summary>
            /// The field need not have a value.
            /// </summary>
            Optional = 131072,

            /// <summary>
            /// The field's value is set automatically.
            /// </summary>
            Automatic = 262144,

            /// <summary>
            /// The field is edited in a multiline text editor.
            /// </summary>
            MultilineStringEditor = 524288,

            /// <summary>
            /// The field must have a value, whatever its entity field says.
            /// </summary>
            EnforceMandatory = 1048576,

            /// <summary>
            /// A change of the field's value is handled at once.
            /// </summary>
            ObserveChange = 2097152,

            /// <summary>
            /// A change is handled at once; the field cannot be changed where it is a sequence or part of the primary key.
            /// </summary>
            ObserveChangeAndReadOnlyForSequenceOrPrimaryKey = 4194304,

            /// <summary>
            /// The field is not shown.
            /// </summary>
            Hidden = 8388608,

            /// <summary>
            /// The field cannot be changed, whatever its entity field says.
            /// </summary>
            EnforceReadonly = 16777216
        }
}
