/*
 * Declares a UdfBase subclass whose only addition is the Provider name "LoketNlRest"; it has no
 * lookups and no shared instance.
 */
using System.Windows.Forms;
using System.Windows.Forms;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using Antlr4.Runtime;
using Draritix.Producer.Data.Provider;
using Draritix.Producer.Data;

using ExecutionOwner = Draritix.Basics.GlobalState;
using ExecutionOptions = Draritix.Basics.ExecutionOptions;

namespace Draritix.Producer.Control
{
  public class UdfLoketNl :
    UdfBase
  {
    public override string Provider
    { get { return "LoketNlRest"; } }
  }
}
