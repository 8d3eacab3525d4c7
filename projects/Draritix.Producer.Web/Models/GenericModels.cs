// The models of the generic screens, written from their callers (GenericController, DatabaseCache, ExtensionMethods,
// GenericWebViewPage and the views): a screen's layout from the repository's metadata and the rows shown in it.
using System.Collections.Generic;
using System.Linq;
using System.Web.Routing;
using Draritix.Data;

namespace Draritix.Producer.Web.Models
{
    /// <summary>
    /// One column of a generic screen, as the repository describes it (fenladex_mve_columns_r).
    /// </summary>
    public class GenericColumn
    {
        /// <summary>Position in display order, from zero; also the index of the column's value in a row.</summary>
        public int Index { get; set; }
        public string Name { get; set; }
        public string SingularLabel { get; set; }
        public string DotnetDataType { get; set; }
        public string DisplayControl { get; set; }
        public string DisplayOptions { get; set; }
        public int? Precision { get; set; }
        public int? Scale { get; set; }
        public int? MaxLength { get; set; }
        public bool ShowInDetail { get; set; }
        public bool ShowInList { get; set; }
        public bool ShowInSearch { get; set; }
        public bool CheckSpelling { get; set; }
        /// <summary>The sorting that a click on the column's header asks for.</summary>
        public string Sorting { get; set; }

        public GenericColumn Clone() => (GenericColumn)MemberwiseClone();
    }

    /// <summary>
    /// One end of a relation between two views.
    /// </summary>
    public class GenericRelationAttribute
    {
        public GenericRelationAttribute(string application, string module, string fieldName, string roleLabel)
        {
            Application = application;
            Module = module;
            FieldName = fieldName;
            RoleLabel = roleLabel;
        }

        public string Application { get; }
        public string Module { get; }
        public string FieldName { get; }
        public string RoleLabel { get; }
    }

    /// <summary>
    /// A relation of a screen's view to another view (fenladex_web_relations_r).
    /// </summary>
    public class GenericRelation
    {
        public int Index { get; set; }
        public GenericRelationAttribute Source { get; set; }
        public GenericRelationAttribute Target { get; set; }
        public RelationDirection Direction { get; set; }
    }

    /// <summary>
    /// The layout of one screen: its columns, keys, labels, view and relations.
    /// </summary>
    public class GenericScreenLayout
    {
        public List<GenericColumn> Columns { get; private set; } = new List<GenericColumn>();
        public List<GenericRelation> Relations { get; private set; } = new List<GenericRelation>();
        public string PrimaryKeyField { get; set; }
        public string NaturalKeyField { get; set; }
        public string ModuleLabelSingular { get; set; }
        public string ModuleLabelPlural { get; set; }
        public string ViewCode { get; set; }
        public string ViewName { get; set; }

        /// <summary>
        /// A copy whose columns the caller may change (a column's sorting) without changing the cached layout.
        /// </summary>
        public GenericScreenLayout Clone()
        {
            var clone = (GenericScreenLayout)MemberwiseClone();
            clone.Columns = Columns.Select(c => c.Clone()).ToList();
            clone.Relations = new List<GenericRelation>(Relations);
            return clone;
        }
    }

    /// <summary>
    /// One row of a screen: the values as fetched (by column index), the values entered, and its primary key.
    /// </summary>
    public class GenericRow
    {
        public object PK { get; set; }
        public object[] OriginalValues { get; set; }
        public object[] NewValues { get; set; }
    }

    /// <summary>
    /// What every generic screen holds: the application and module it shows, its layout and the positions of the
    /// fetched columns by name.
    /// </summary>
    public class GenericModuleModel
    {
        public GenericModuleModel(string application, string module)
        {
            Application = application;
            Module = module;
        }

        public string Application { get; set; }
        public string Module { get; set; }
        public GenericScreenLayout Layout { get; set; }
        public Dictionary<string, int> FetchedColumns { get; set; }
    }

    /// <summary>
    /// A page of rows of one module.
    /// </summary>
    public class GenericListModel : GenericModuleModel
    {
        public GenericListModel(string application, string module, string filter, string sorting, int rowsPerPage, int currentPage) : base(application, module)
        {
            Filter = filter;
            Sorting = sorting;
            RowsPerPage = rowsPerPage;
            CurrentPage = currentPage;
        }

        public string Filter { get; set; }
        public string Sorting { get; set; }
        public int RowsPerPage { get; set; }
        public int CurrentPage { get; set; }
        public long RowCount { get; set; }
        public long TotalPages { get; set; }
        public List<GenericRow> Rows { get; set; } = new List<GenericRow>();
    }

    /// <summary>
    /// Several rows of one module, chosen by their primary keys.
    /// </summary>
    public class GenericDetailsModel : GenericModuleModel
    {
        public GenericDetailsModel(string application, string module) : base(application, module)
        {
        }

        /// <summary>The layout; the same as Layout.</summary>
        public GenericScreenLayout Columns { get => Layout; set => Layout = value; }
        public List<object> PrimaryKeys { get; set; }
        public List<GenericRow> Rows { get; set; } = new List<GenericRow>();
        public string ReturnLinkPkString { get; set; }
    }

    /// <summary>
    /// One row of one module, by its primary key.
    /// </summary>
    public class GenericDetailModel : GenericModuleModel
    {
        public GenericDetailModel(string application, string module, object primaryKey) : base(application, module)
        {
            PrimaryKey = primaryKey;
        }

        public object PrimaryKey { get; set; }
        public GenericRow Row { get; set; } = new GenericRow();
    }

    /// <summary>
    /// One row of one module to insert (no primary key) or change.
    /// </summary>
    public class GenericEditModel : GenericDetailModel
    {
        public GenericEditModel(string application, string module, object primaryKey) : base(application, module, primaryKey)
        {
        }
    }

    /// <summary>
    /// The page that a link or an embedding opens: the controller, action and route values it runs.
    /// </summary>
    public class GenericHomeModel
    {
        public string Controller { get; set; }
        public string Action { get; set; }
        public RouteValueDictionary RouteValues { get; set; }
    }

    /// <summary>
    /// The applications and their modules that the web front end offers (fenladex_web_ui_r).
    /// </summary>
    public class GenericAllModel
    {
        public List<Application> Applications { get; } = new List<Application>();
    }

    public class Application
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public List<Module> Modules { get; } = new List<Module>();
    }

    public class Module
    {
        public string Code { get; set; }
        public string ViewCode { get; set; }
        public string Label { get; set; }
    }

    /// <summary>
    /// The partitions of the connection and which of them are selected, for the SQL page's selector.
    /// </summary>
    public class PartitionsModel
    {
        public PartitionsModel(PartitionInfo[] partitions)
        {
            Partitions = partitions;
        }

        public PartitionInfo[] Partitions { get; }
    }

    /// <summary>
    /// The tree of the objects that the SQL page offers.
    /// </summary>
    public class AvailableObjectsModel
    {
        public AvailableObjectsModel(List<ObjectMetadataModel> nodes)
        {
            Nodes = nodes;
        }

        public List<ObjectMetadataModel> Nodes { get; }
    }

    /// <summary>
    /// A report of the report server: its code, name, URL and parameters.
    /// </summary>
    public class ReportModel
    {
        public string Code { get; set; }
        public string Name { get; set; }
        public string BaseUrl { get; set; }
        public List<ReportParameter> Parameters { get; } = new List<ReportParameter>();
    }
}
