using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The members that 062's IGenericUIComponent and IPropertyGridBase ask of this older generation, in the form the
    /// interfaces call them, over the members it has (Function, BaseTitle, RefreshContent(), CompareEntities() and its
    /// audit button's form).
    /// </summary>
    public partial class PropertyGridBase<C, E, F, EF, R>
    {
        public string FunctionCode => Function;

        public string Title => BaseTitle;

        /// <summary>
        /// The older grid's title is its entity's label, which does not change while it shows.
        /// </summary>
        public event TitleChangedEventHandler TitleChanged
        {
            add { }
            remove { }
        }

        public virtual bool IsEditControl => true;

        /// <summary>
        /// Read-only presentation, as the newer grid offers it; the older grid's edits are guarded by the user's rights.
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>The older grid holds no icons of its own.</summary>
        public Image GetIconSmall(GlobalState owner, ExecutionOptions executionOptions) => null;

        public Image GetIconMedium(GlobalState owner, ExecutionOptions executionOptions) => null;

        public Image GetIconLarge(GlobalState owner, ExecutionOptions executionOptions) => null;

        /// <summary>The keyword is the entity's translated plural label, as the older lists give it.</summary>
        public List<string> GetKeywords(ExecutionOptions executionOptions)
        {
            List<string> result = new List<string>();
            string keyword = Producer.Data.DataContext.Current.GetTranslation(Factory.EntityFields.LabelPlural);

            if (!string.IsNullOrEmpty(keyword))
            {
                result.Add(keyword);
            }

            return result;
        }

        public void RefreshContent(GlobalState owner, ExecutionOptions executionOptions) => RefreshContent();

        public object CompareEntities(GlobalState owner, ExecutionOptions executionOptions, IEntityCollection comparedEntities) => CompareEntities(comparedEntities);

        /// <summary>
        /// Shows the audit form of the item, as the grid's audit button does.
        /// </summary>
        public void ShowAuditForm(GlobalState owner, ExecutionOptions executionOptions, IWin32Window parentWindow)
        {
            bool allowEdit;
            bool allowView = UtilityBase.Current.IsUserPrivileged(Function, out allowEdit);
            AuditForm auditForm = new AuditForm();

            auditForm.SetDataSource(Item, Factory, Function, allowView, allowEdit, false, false, false);
            auditForm.Show(parentWindow);
        }

        /// <summary>
        /// The older grid opens no summary or edit form of its own, so it adds no row commands.
        /// </summary>
        public void AddRowCommandsTo(ContextMenuStrip menu)
        {
        }

        /// <summary>Runs the add action now, and the remove action when the control is disposed.</summary>
        public void RegisterEventHandler(Action add, Action remove = null)
        {
            add?.Invoke();
            if (remove != null)
            {
                Disposed += (sender, e) => remove();
            }
        }
    }
}
