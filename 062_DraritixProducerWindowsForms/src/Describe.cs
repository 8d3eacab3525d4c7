using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Sql;
using Draritix.Sql.V1;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Describes what is selected among the available objects, in tabs that show only what fits it: a
  /// table or view with its statistics, a function or procedure, a data container, the members of
  /// a group or a routine's parameters; and, for the describe form of a query's table, its columns
  /// and data.
  /// </summary>
  public class Describe : AdvancedControl, IDocument
  {
    private readonly TabControl tabs = new TabControl { Dock = DockStyle.Fill };
    private readonly DescribeTableOrView tableOrView = new DescribeTableOrView { Dock = DockStyle.Fill };
    private readonly DescribeStatistics statistics = new DescribeStatistics { Dock = DockStyle.Fill };
    private readonly DescribeFunctionOrProcedure functionOrProcedure = new DescribeFunctionOrProcedure { Dock = DockStyle.Fill };
    private readonly DescribeDataContainer dataContainer = new DescribeDataContainer { Dock = DockStyle.Fill };
    private readonly DescribeDataContainerRows rows = new DescribeDataContainerRows { Dock = DockStyle.Fill };
    private readonly DescribeColumn columns = new DescribeColumn { Dock = DockStyle.Fill };
    private readonly DescribeTabData data = new DescribeTabData { Dock = DockStyle.Fill };

    public Describe()
    {
      Controls.Add(tabs);
    }

    /// <summary>
    /// A table or view: its definition and its statistics.
    /// </summary>
    public void SetDataSource(ObjectDefinition objectDefinition, string dataContainerAlias)
    {
      tableOrView.SetDataSource(objectDefinition);
      statistics.SetDataSource(objectDefinition);
      ShowPages((DataContext.Current.Translations.fenladex_definition, tableOrView), (DataContext.Current.Translations.fenladex_statistics, statistics));
    }

    /// <summary>
    /// A function or procedure of the data dictionary.
    /// </summary>
    public void SetDataSource(IDmlObjectSpec dmlObjectSpec, string dataContainerAlias)
    {
      functionOrProcedure.SetDataSource(dmlObjectSpec, dataContainerAlias);
      ShowPages((DataContext.Current.Translations.fenladex_definition, functionOrProcedure));
    }

    /// <summary>
    /// A function of a predefined package.
    /// </summary>
    public void SetDataSource(PredefinedPackage package, PredefinedPackageFunction packageFunction, string dataContainerAlias)
    {
      functionOrProcedure.SetDataSource(package, packageFunction, dataContainerAlias);
      ShowPages((DataContext.Current.Translations.fenladex_definition, functionOrProcedure));
    }

    /// <summary>
    /// A native routine of the database: its definition, its parameters, and the routines under it.
    /// </summary>
    public void SetDataSource(NativeRoutine routine, IEnumerable parameters, string dataContainerAlias, List<NativeRoutine> childRoutines)
    {
      functionOrProcedure.SetDataSource(routine, dataContainerAlias);

      List<object> parameterRows = parameters == null ? new List<object>() : parameters.Cast<object>().ToList();

      if (parameterRows.Count > 0)
      {
        rows.SetDataSource(parameterRows);
        ShowPages((DataContext.Current.Translations.fenladex_definition, functionOrProcedure), (DataContext.Current.Translations.fenladex_parameters, rows));
      }
      else if (childRoutines != null && childRoutines.Count > 0)
      {
        rows.SetDataSource(childRoutines);
        ShowPages((DataContext.Current.Translations.fenladex_definition, functionOrProcedure), (DataContext.Current.Translations.fenladex_objects, rows));
      }
      else
      {
        ShowPages((DataContext.Current.Translations.fenladex_definition, functionOrProcedure));
      }
    }

    /// <summary>
    /// The members of a group of objects, one row each.
    /// </summary>
    public void SetDataSource(ObjectGroup objectGroup)
    {
      IList members = (IList)objectGroup.ObjectDefinitions
                      ?? (IList)objectGroup.ObjectSpecifications
                      ?? (IList)objectGroup.PredefinedPackages
                      ?? (IList)objectGroup.NativeRoutines;

      rows.SetDataSource(members);
      ShowPages((objectGroup.Label, rows));
    }

    /// <summary>
    /// A data container and what it holds.
    /// </summary>
    public void SetDataSource(DataContainerMetadata dataContainerMetadata)
    {
      dataContainer.SetDataSource(dataContainerMetadata);
      ShowPages((DataContext.Current.Translations.fenladex_definition, dataContainer));
    }

    /// <summary>
    /// The table of a query, for the describe form: its columns and, for a table or view, its data.
    /// </summary>
    public void SetDataSource(object fullEditor, string queryTable, bool isViewOrTable, string apn_code = null, string tbe_code = null)
    {
      columns.SetDataSource(queryTable);

      if (isViewOrTable)
      {
        data.SetDataSource(queryTable);
        ShowPages((DataContext.Current.Translations.fenladex_columns, columns), (DataContext.Current.Translations.fenladex_data, data));
      }
      else
      {
        ShowPages((DataContext.Current.Translations.fenladex_columns, columns));
      }
    }

    public void Activate()
    {
      foreach (IDocument document in ShownDocuments())
      {
        document.Activate();
      }
    }

    public bool Deactivate()
    {
      return ShownDocuments().All(document => document.Deactivate());
    }

    public void Initialize(IDocumentManager documentManager)
    {
      foreach (IDocument document in new IDocument[] { tableOrView, statistics, functionOrProcedure, dataContainer, rows })
      {
        document.Initialize(documentManager);
      }
    }

    private IEnumerable<IDocument> ShownDocuments()
    {
      return tabs.TabPages.Cast<TabPage>().SelectMany(page => page.Controls.OfType<IDocument>()).ToList();
    }

    /// <summary>
    /// Shows the given controls, each on a page of its own under the given title.
    /// </summary>
    private void ShowPages(params (string Title, Control Control)[] pages)
    {
      tabs.SuspendLayout();
      foreach (TabPage page in tabs.TabPages)
      {
        page.Controls.Clear();
      }
      tabs.TabPages.Clear();

      foreach ((string title, Control control) in pages)
      {
        TabPage page = new TabPage(title);
        page.Controls.Add(control);
        tabs.TabPages.Add(page);
      }
      tabs.ResumeLayout();
    }
  }
}
