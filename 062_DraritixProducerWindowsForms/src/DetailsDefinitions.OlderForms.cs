using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;
using Image = System.Drawing.Image;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The state and execution options that the screens' shared cell definitions are built under where their
    /// static constructors build them in the older form, without a state of their own.
    /// </summary>
    internal static class DefinitionState
    {
        internal static readonly GlobalState Owner = GlobalState.ForAuto(nameof(DefinitionState), nameof(Owner));

        internal static ExecutionOptions ExecutionOptions => ProducerExecutionOptions.GetExecutionOptions(Owner, null);
    }

    // The older call forms of the details and editor cell definitions (the same parameters, without the state and
    // execution options), handed on to the full forms under DefinitionState.

    public partial class DetailsCellDefinitionCollection
    {
        public DetailsCellDefinitionCollection()
            : this(DefinitionState.Owner, DefinitionState.ExecutionOptions)
        {
        }

        public DetailsGroupDefinition Add(string key, string name, bool collapsed = false, CheckDetailsGroupShowEventHandler checkGroupShow = null)
        {
            return Add(DefinitionState.Owner, DefinitionState.ExecutionOptions, key, name, collapsed, checkGroupShow);
        }

        public DetailsCellDefinitionCollection Clone()
        {
            return Clone(DefinitionState.Owner, DefinitionState.ExecutionOptions);
        }
    }

    public partial class DetailsEditCellDefinitionCollection
    {
        public DetailsEditCellDefinitionCollection()
            : this(DefinitionState.Owner, DefinitionState.ExecutionOptions)
        {
        }

        public DetailsEditGroupDefinition Add(string key, string name, bool collapsed = false, CheckDetailsEditGroupShowEventHandler checkGroupShow = null)
        {
            return Add(DefinitionState.Owner, DefinitionState.ExecutionOptions, key, name, collapsed, checkGroupShow);
        }

        public DetailsEditCellDefinitionCollection Clone()
        {
            return Clone(DefinitionState.Owner, DefinitionState.ExecutionOptions);
        }
    }

    public partial class DetailsGroupDefinition
    {
        public DetailsColumnDefinition Add()
        {
            return Add(DefinitionState.Owner, DefinitionState.ExecutionOptions);
        }
    }

    public partial class DetailsEditGroupDefinition
    {
        public DetailsEditColumnDefinition Add()
        {
            return Add(DefinitionState.Owner, DefinitionState.ExecutionOptions);
        }
    }

    public partial class DetailsColumnDefinition
    {
        public DetailsFieldDefinition Add(DatabaseColumn entityField, string label = null, string key = null, DetailsFieldOptions options = DetailsFieldOptions.None, string displayControl = null, int? width = null, int? height = null, string format = null, DatabaseColumn imageEntityField = null, GetContentEventHandler getContent = null, Image emptyImage = null, LabelPrefixImageType? labelPrefixImageType = null)
        {
            return Add(DefinitionState.Owner, DefinitionState.ExecutionOptions, entityField, label, key, options, displayControl, width, height, format, imageEntityField, getContent, emptyImage, labelPrefixImageType);
        }

        /// <summary>
        /// The view column details' form: a field with its options only.
        /// </summary>
        public DetailsFieldDefinition Add(DatabaseColumn entityField, DetailsFieldOptions options)
        {
            return Add(entityField, options: options, label: null);
        }
    }

    public partial class DetailsEditColumnDefinition
    {
        public DetailsEditFieldDefinition Add(DatabaseColumn entityField, string label = null, string key = null, string displayControl = null, DetailsEditFieldOptions options = DetailsEditFieldOptions.None, int? width = null, int? height = null, string format = null, string postText = null, GetContentEventHandler getContent = null, GetDataSourceEventHandler getDataSource = null, bool? readOnly = null, LabelPrefixImageType? labelPrefixImageType = null, IGenericUIComponentOptions controlOptions = null,
            DetailsEditFieldOptions preferredControlStyle = DetailsEditFieldOptions.None, bool defaultEmbeddingOnRequest = false, IGenericUIComponentOptions uiComponentOptions = null) // another version's names; embedding has no place here
        {
            return Add(DefinitionState.Owner, DefinitionState.ExecutionOptions, entityField, label, key, displayControl, options | preferredControlStyle, width, height, format, postText, getContent, getDataSource == null ? (Func<IEnumerable<object>>)null : () => getDataSource(this, EventArgs.Empty), readOnly, labelPrefixImageType, controlOptions ?? uiComponentOptions);
        }

        /// <summary>
        /// The server page and preferences edits' positional form: the options before the label, key and display control,
        /// then whether the field is read-only and its pick list.
        /// </summary>
        public DetailsEditFieldDefinition Add(DatabaseColumn entityField, DetailsEditFieldOptions options, string label, string key, string displayControl, bool? readOnly = null, IGenericUIComponentOptions controlOptions = null)
        {
            return Add(entityField, label, key, displayControl, options, readOnly: readOnly, controlOptions: controlOptions);
        }

        /// <summary>
        /// The web service cache edit's form: the cell's content type last (an edit cell is the field's own editor).
        /// </summary>
        public DetailsEditFieldDefinition Add(DatabaseColumn entityField, string label, string key, string displayControl, DetailsEditFieldOptions options, int? width, int? height, string format, string postText, GetContentEventHandler getContent, GetDataSourceEventHandler getDataSource, bool? readOnly, LabelPrefixImageType? labelPrefixImageType, ContentCellType contentCellType)
        {
            return Add(entityField, label, key, displayControl, options, width, height, format, postText, getContent, getDataSource, readOnly, labelPrefixImageType);
        }
    }

    /// <summary>
    /// The kind of content of an editor's cell.
    /// </summary>
    public enum ContentCellType
    {
        /// <summary>
        /// The field's own editor.
        /// </summary>
        Edit
    }
}
