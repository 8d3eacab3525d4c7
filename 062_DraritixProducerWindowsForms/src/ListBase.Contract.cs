using System;
using System.Collections.Generic;
using System.Drawing;
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// The members that 062's IGenericUIComponent and IListBase ask of this older generation, in the form the interfaces call
    /// them, over the members it has (IconSmall, Function, GetKeywords(), RefreshContent()).
    /// </summary>
    public partial class ListBase<C, E, F, EF, R> : IEventHandlerHelper
    {
        public Image GetIconSmall(GlobalState owner, ExecutionOptions executionOptions) => IconSmall;

        public Image GetIconMedium(GlobalState owner, ExecutionOptions executionOptions) => IconMedium;

        public Image GetIconLarge(GlobalState owner, ExecutionOptions executionOptions) => IconLarge;

        public List<string> GetKeywords(ExecutionOptions executionOptions) => GetKeywords();

        public string FunctionCode => Function;

        public void RefreshContent(GlobalState owner, ExecutionOptions executionOptions) => RefreshContent();
    }
}
