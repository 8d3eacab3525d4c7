using System;
using System.Collections.Generic;
using System.Drawing;
using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The members that 062's IGenericUIComponent and IDetailsEditBase ask of this older generation, in the form the interfaces call
    /// them, over the members it has (IconSmall, Function, GetKeywords(), RefreshContent()).
    /// </summary>
    public partial class DetailsEditBase<C, E, F, EF, R>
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

        private ItemSavingEventHandler itemSavingCompatible;
        private ItemSavedEventHandler itemSavedCompatible;

        /// <summary>Raised before the item is saved, for those that know the editor by IDetailsEditBase.</summary>
        event ItemSavingEventHandler IDetailsEditBase.ItemSaving
        {
            add { itemSavingCompatible += value; }
            remove { itemSavingCompatible -= value; }
        }

        /// <summary>Raised when the item is saved, for those that know the editor by IDetailsEditBase.</summary>
        event ItemSavedEventHandler IDetailsEditBase.ItemSaved
        {
            add { itemSavedCompatible += value; }
            remove { itemSavedCompatible -= value; }
        }

        /// <summary>Tells the IDetailsEditBase listeners that the item is about to be saved; false when one cancels.</summary>
        private bool RaiseItemSavingCompatible(IEntity item)
        {
            if (itemSavingCompatible == null)
                return true;
            var e = new ItemSavingEventArgs(item);
            itemSavingCompatible(this, e);
            return !e.Cancel;
        }

        private void RaiseItemSavedCompatible(IEntity item) => itemSavedCompatible?.Invoke(this, new ItemSavedEventArgs(item));
    }
}
