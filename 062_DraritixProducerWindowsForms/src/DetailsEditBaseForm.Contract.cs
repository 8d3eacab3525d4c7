using System;
using System.Collections.Generic;
using System.Drawing;
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The members that 062's IGenericUIComponent, IDocumentManager and IDetailsEditBaseForm ask of this older generation, in the form the interfaces call
    /// them, over the members it has (IconSmall, Function, GetKeywords(), RefreshContent()).
    /// </summary>
    public partial class DetailsEditBaseForm<C, E, F, EF, R, DB>
    {
        public Image GetIconSmall(GlobalState owner, ExecutionOptions executionOptions) => IconSmall;

        public Image GetIconMedium(GlobalState owner, ExecutionOptions executionOptions) => IconMedium;

        public Image GetIconLarge(GlobalState owner, ExecutionOptions executionOptions) => IconLarge;

        public List<string> GetKeywords(ExecutionOptions executionOptions) => GetKeywords();

        public string FunctionCode => Function;

        public void RefreshContent(GlobalState owner, ExecutionOptions executionOptions) => RefreshContent();

        /// <summary>Runs the add action now, and the remove action when the control is disposed.</summary>
        public void RegisterEventHandler(Action add, Action remove = null)
        {
            add?.Invoke();
            if (remove != null)
            {
                Disposed += (sender, e) => remove();
            }
        }

        /// <summary>The add icons: the editor's icon with the "new" badge over it, as IconSmall/Medium/Large show a new item.</summary>
        public Image GetAddIconSmall(GlobalState owner, ExecutionOptions executionOptions) => AddIcon(DetailsEditBase?.IconSmall, Properties.Resources.new_16);

        public Image GetAddIconMedium(GlobalState owner, ExecutionOptions executionOptions) => AddIcon(DetailsEditBase?.IconMedium, Properties.Resources.new_32);

        public Image GetAddIconLarge(GlobalState owner, ExecutionOptions executionOptions) => AddIcon(DetailsEditBase?.IconLarge, Properties.Resources.new_64);

        /// <summary>The edit icons: the editor's own icons, as IconSmall/Medium/Large show an existing item.</summary>
        public Image GetEditIconSmall(GlobalState owner, ExecutionOptions executionOptions) => DetailsEditBase?.IconSmall;

        public Image GetEditIconMedium(GlobalState owner, ExecutionOptions executionOptions) => DetailsEditBase?.IconMedium;

        public Image GetEditIconLarge(GlobalState owner, ExecutionOptions executionOptions) => DetailsEditBase?.IconLarge;

        private static Image AddIcon(Image icon, Image badge) => icon != null ? UtilityBase.Current.CreateOverlay(icon, badge, false) : badge;

        event ItemSavingEventHandler IDetailsEditBaseForm.ItemSaving
        {
            add { if (DetailsEditBase != null) ((IDetailsEditBase)DetailsEditBase).ItemSaving += value; }
            remove { if (DetailsEditBase != null) ((IDetailsEditBase)DetailsEditBase).ItemSaving -= value; }
        }

        event ItemSavedEventHandler IDetailsEditBaseForm.ItemSaved
        {
            add { if (DetailsEditBase != null) ((IDetailsEditBase)DetailsEditBase).ItemSaved += value; }
            remove { if (DetailsEditBase != null) ((IDetailsEditBase)DetailsEditBase).ItemSaved -= value; }
        }
    }
}
