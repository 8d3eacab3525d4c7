using System;
using System.Windows.Forms;

using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// The data cache form that the Query Tool's "data cache" menu opens (QueryTool2). The form is in no file: it is
  /// declared absent, so opening it reports that it is not part of the source.
  /// </summary>
  public class DataCacheForm : Form
  {
    public DataCacheForm(GlobalState owner, ExecutionOptions executionOptions)
    {
      throw new NotSupportedException("The data cache form is not part of the source.");
    }
  }
}
