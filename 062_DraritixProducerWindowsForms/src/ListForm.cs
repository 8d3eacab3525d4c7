using System.Windows.Forms;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// A window that shows a list screen on its own (the Query Tool's sessions, a function's list opened by the Studio): the
    /// list fills the window, whose title is the list's, and shows the rows of the list's entity.
    /// </summary>
    public class ListForm : AdvancedForm
    {
        public ListForm(IListBase list)
        {
            Initialize(list);
        }

        public ListForm(GlobalState parentOwner, ExecutionOptions executionOptions, IListBase list)
            : base(parentOwner, executionOptions)
        {
            Initialize(list);
        }

        /// <summary>
        /// The list that the window shows.
        /// </summary>
        public IListBase List { get; private set; }

        /// <summary>
        /// Shows the rows of the list's entity.
        /// </summary>
        public void SetDataSource()
        {
            List.SetDataSource(List.Factory.FetchMulti(new FilterObject()));
        }

        private void Initialize(IListBase list)
        {
            List = list;

            if (list is Control control)
            {
                control.Dock = DockStyle.Fill;
                Controls.Add(control);
            }

            Text = list.BaseTitle;
            Icon = UtilityBase.Current.ApplicationIcon;
            Width = 800;
            Height = 600;
        }
    }
}
