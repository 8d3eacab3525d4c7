/*
 * Fixes the generic lookup window to the Search control, giving a concrete data dictionary search
 * form.
 */
using System.Windows.Forms;
using Draritix.Producer.Display;
using Draritix.Data;
using Draritix.Windows.Forms;
using Draritix.Producer.Data;
using Draritix.Persistence;

namespace Draritix.Producer.Windows.Forms
{
    public class SearchForm : SearchBaseForm<Search>
    {
        public SearchForm()
        {
        }
    }
}
