// What ActionsRibbon's buttons open and no file of the build holds, declared absent: each throws where it is made, and the
// button's handler reports it. SaveDocumentsForm and DataManagementForm (the save of a document in several formats, the
// database management) are in no file (the documents they take are 062's DocumentWrapper and DocumentFormat); MainWindow is
// 062's WPF Studio window, which 062's project leaves out. IdentityHelper names the assembly that holds the ODBC data
// models the post-deployment action (InstallerBase) writes; the class and those resources are in no file, so its reading
// of them finds nothing.
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Draritix.Producer.Windows.Forms;

namespace Draritix.Producer.Composition
{
  internal static class Absent
  {
    internal static NotSupportedException InNoFile(string name)
    {
      return new NotSupportedException(name + " is in no file of the build.");
    }
  }

  internal sealed class SaveDocumentsForm : Form
  {
    public SaveDocumentsForm()
    {
      throw Absent.InNoFile(nameof(SaveDocumentsForm));
    }

    public void SetDataSource(DocumentWrapper document)
    {
    }
  }

  internal sealed class DataManagementForm : Form
  {
    public DataManagementForm()
    {
      throw Absent.InNoFile(nameof(DataManagementForm));
    }
  }

  internal sealed class MainWindow
  {
    public MainWindow()
    {
      throw Absent.InNoFile(nameof(MainWindow));
    }

    public void Show()
    {
    }
  }

  internal static class IdentityHelper
  {
  }
}
