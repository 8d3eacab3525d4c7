using System.Data.Odbc;
using System.Windows.Forms;

using Draritix.Data;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Composition.Word
{
    /// <summary>
    /// A class which performs the self-installation when the action DLL is first started.
    /// </summary>
    public class Installer : InstallerBase
    {
    }
}
