using System;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Class with information for the dashboard tile within a category.
    /// </summary>
    public class DashboardTile
    {
        /// <summary>
        /// Header on the tile.
        /// </summary>
        public string Header { get; set; }

        /// <summary>
        /// Icon displayed on the tile.
        /// </summary>
        public Image Icon { get; set; }

        /// <summary>
        /// Name of the function to be executed on activation (click) of the tile.
        /// </summary>
        public string Function { get; set; }

        /// <summary>
        /// Function which provides the control to display on the tile.
        /// </summary>
        public Func<Control> Creator { get; set; }

        /// <summary>
        /// Type of the control to be displayed on the tile.
        /// </summary>
        public Type ControlType { get; set; }

        /// <summary>
        /// Control to display.
        /// </summary>
        public Control Control { get; set; }

        /// <summary>
        /// Create a control to be shown on the tile.
        /// </summary>
        /// <param name="owner">Owner of this interaction.</param>
        /// <param name="executionOptions">Execution options for this interaction.</param>
        /// <returns>
        /// Tile control.
        /// </returns>
        public Control CreateControl(GlobalState owner, ExecutionOptions executionOptions)
        {
            // Creator takes precedence over ControlType; when both are set, ControlType is
            // ignored.
            if (Creator != null)
            {
                return Creator();
            }
            else if (ControlType != null)
            {
                // This needs a public parameterless constructor; any exception it raises reaches
                // the caller unchanged.
                object obj = Activator.CreateInstance(ControlType);

                if (obj != null)
                {
                    // A type that is not a Control fails with an error naming the type, not with a
                    // cast exception.
                    if (!(obj is Control))
                    {
                        throw new DraritixSystemException(
                            owner, executionOptions,
                            "itgendte001",
                            StringifyFormat.FormatSafe("Control is of an invalid type '{0}'.", obj.GetType()));
                    }
                    else
                    {
                        return (Control)obj;
                    }
                }
            }

            // This is reached when neither Creator nor ControlType is set; callers must handle a
            // null control.
            return null;
        }
    }
}
