/*
 * Holds per-session caches of screen layouts and of the application and module overview, both
 * built from repository query results. Current keeps one instance in the connection manager's
 * session variables. GetColumnInfo looks up a three-level dictionary keyed by control type,
 * application and module. On a miss it builds the layout through LoadColumnInfo, which runs the
 * column and module queries in LoadColumnInfo0 before LoadRelationInfo, stores it, and returns a
 * clone. GetAllInfo builds the overview on its first call and reuses it until Clear resets both
 * caches.
 */
using System;
using System.Collections.Generic;
using Draritix.Basics;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Web.Models;
using Application = Draritix.Producer.Web.Models.Application;

namespace Draritix.Producer.Web;

/// <summary>
/// Caches some FENLADEX tables during execution of complete web application.
/// </summary>
public class DatabaseCache
{
  /// <summary>
  /// Caches models.
  /// </summary>
  private Dictionary<ControlType, Dictionary<string, Dictionary<string, GenericScreenLayout>>> columnInfoCache;

  /// <summary>
  /// Caches application overview for generic forms.
  /// </summary>
  private GenericAllModel allInfo;

  /// <summary>
  /// Name of this object in session variables.
  /// </summary>
  private const string SessionVariableName = "DatabaseCache";

  /// <summary>
  /// Creates an empty cache.
  /// </summary>
  private DatabaseCache()
  {
    // All three levels start empty; GetColumnInfo creates the inner dictionaries only when a key
    // is first needed.
    columnInfoCache = new Dictionary<ControlType, Dictionary<string, Dictionary<string, GenericScreenLayout>>>();
  }

  /// <summary>
  /// Current cache, may be initialized on the fly.
  /// </summary>
  public static DatabaseCache Current
  {
    get
    {
      GlobalState owner = GlobalState.ForProperty(nameof(Current));

      // The instance is stored as a session variable under SessionVariableName, and the factory
      // supplies an empty cache for when nothing is stored there yet.
      return DataContext.Current.ConnectionManager.SessionVariables.GetOrSet(
        owner,
        executionOptions: null,
        executionStep: null,
        SessionVariableName,
        () => new DatabaseCache());
    }
  }

  /// <summary>
  /// Clears the cache.
  /// </summary>
  public void Clear()
  {
    // Replaces the dictionary instead of emptying it, so the next GetColumnInfo call reloads every
    // layout from the database.
    columnInfoCache = new Dictionary<ControlType, Dictionary<string, Dictionary<string, GenericScreenLayout>>>();
    // Null is the marker GetAllInfo tests for, so the overview is rebuilt on its next call.
    allInfo = null;
  }

  /// <summary>
  /// Gets the column info for one screen.
  /// </summary>
  public GenericScreenLayout GetColumnInfo(GlobalState owner, ExecutionOptions executionOptions, ControlType controlType, string application, string module)
  {
    // A hit needs all three levels; if any lookup fails, the chain stops and the layout is loaded.
    if (columnInfoCache.TryGetValue(controlType, out Dictionary<string, Dictionary<string, GenericScreenLayout>> applications)
      && applications.TryGetValue(application, out Dictionary<string, GenericScreenLayout> modules)
      && modules.TryGetValue(module, out GenericScreenLayout result))
    {
      // Hands out a clone, never the cached instance itself.
      return result.Clone();
    }

    // Always returns a layout object, even when no rows match, so a module with no columns is
    // cached as well.
    GenericScreenLayout layout = LoadColumnInfo(owner, executionOptions, controlType, application, module);

    // This lookup repeats the first one because the earlier chain may have stopped before setting
    // applications.
    if (!columnInfoCache.TryGetValue(controlType, out applications))
    {
      applications = new Dictionary<string, Dictionary<string, GenericScreenLayout>>();
      columnInfoCache.AddSafe(owner, executionOptions, controlType, applications);
    }

    if (!applications.TryGetValue(application, out modules))
    {
      modules = new Dictionary<string, GenericScreenLayout>();
      applications.AddSafe(owner, executionOptions, application, modules);
    }

    modules.AddSafe(owner, executionOptions, module, layout);

    // The freshly cached layout is also cloned, so a miss returns the same kind of object as a
    // hit.
    return layout.Clone();
  }

  /// <summary>
  /// Loads the columns for one module for a specific type of control.
  /// </summary>
  private GenericScreenLayout LoadColumnInfo(GlobalState owner, ExecutionOptions executionOptions, ControlType controlType, string applicationPrefix, string moduleCode)
  {
    var result = new GenericScreenLayout();

    // Must run first, because it sets ViewCode, which LoadRelationInfo then uses as a filter.
    LoadColumnInfo0(owner, executionOptions, controlType, applicationPrefix, moduleCode, result);

    // If no module record was found, ViewCode keeps the value it had after LoadColumnInfo0, and
    // the relation query filters on that.
    LoadRelationInfo(owner, executionOptions, applicationPrefix, moduleCode, result);

    return result;
  }

  /// <summary>
  /// Loads the columns for one module for a specific type of control.
  /// </summary>
  private void LoadColumnInfo0(GlobalState owner, ExecutionOptions executionOptions, ControlType controlType, string applicationPrefix, string moduleCode, GenericScreenLayout result)
  {
    var columnQuery = new QueryObject();

    columnQuery.AddFilter(owner, executionOptions, FenladexMveColumnsRFields.Current.apn_viw_prefix, CompareOperator.Equals, applicationPrefix);
    columnQuery.AddFilter(owner, executionOptions, FenladexMveColumnsRFields.Current.mde_code, CompareOperator.Equals, moduleCode);
    // Applies IsNull with false to the display order, the same field the rows are sorted by
    // further down.
    columnQuery.AddFilter(owner, executionOptions, FenladexMveColumnsRFields.Current.vcn_display_order_ult, CompareOperator.IsNull, false);

    // Detail, List and Search each add one visibility flag, and Edit adds three. Any other control
    // type adds no flag, so every ordered column of the module is returned.
    switch (controlType)
    {
      case ControlType.Detail:
        columnQuery.AddFilter(owner, executionOptions, FenladexMveColumnsRFields.Current.vcn_display_record_flag_ult, CompareOperator.Equals, true);
        break;

      case ControlType.Edit:
        columnQuery.AddFilter(owner, executionOptions, FenladexMveColumnsRFields.Current.vcn_display_record_flag_ult, CompareOperator.Equals, true);
        columnQuery.AddFilter(owner, executionOptions, FenladexMveColumnsRFields.Current.vcn_influences_insert_flag, CompareOperator.Equals, true);
        columnQuery.AddFilter(owner, executionOptions, FenladexMveColumnsRFields.Current.vcn_user_changeable_flag_ult, CompareOperator.Equals, true);
        break;

      case ControlType.List:
        columnQuery.AddFilter(owner, executionOptions, FenladexMveColumnsRFields.Current.vcn_display_results_flag_ult, CompareOperator.Equals, true);
        break;

      case ControlType.Search:
        columnQuery.AddFilter(owner, executionOptions, FenladexMveColumnsRFields.Current.vcn_display_filter_flag_ult, CompareOperator.Equals, true);
        break;
    }

    // The sort fixes the Index values assigned below. For example, three rows come back as Index
    // 0, 1 and 2 in display order.
    columnQuery.AddSort(FenladexMveColumnsRFields.Current.vcn_display_order_ult);

    FenladexMveColumnsRCollection columns = DataContext.Current.FenladexMveColumnsRFactory.FetchMulti(owner, executionOptions, columnQuery, forUpdate: false);

    int columnIndex = 0;

    foreach (FenladexMveColumnsREntity c in columns)
    {
      var column = new GenericColumn
      {
        Index = columnIndex++,
        Name = c.vcn_name_ult,
        SingularLabel = c.vcn_label_singular_full_i18n,
        DotnetDataType = c.vcn_data_type_dotnet,
        DisplayControl = c.vcn_display_control_name_ult,
        DisplayOptions = c.vcn_display_control_opt_ult,
        Precision = DataUtility.ConvertToInt32(owner, executionOptions, c.vcn_data_precision_ult),
        Scale = DataUtility.ConvertToInt32(owner, executionOptions, c.vcn_data_scale_ult),
        MaxLength = DataUtility.ConvertToInt32(owner, executionOptions, c.vcn_data_length_ult),
        ShowInDetail = DataUtility.ConvertToBoolean(owner, executionOptions, c.vcn_display_record_flag_ult) ?? false,
        ShowInList = DataUtility.ConvertToBoolean(owner, executionOptions, c.vcn_display_results_flag_ult) ?? false,
        ShowInSearch = DataUtility.ConvertToBoolean(owner, executionOptions, c.vcn_display_filter_flag_ult) ?? false
        // The repository's column view has no spell check flag (FenladexMveColumnsREntity): CheckSpelling stays false.
      };

      result.Columns.Add(column);
    }

    // Module level info.

    var moduleQuery = new QueryObject();

    moduleQuery.AddFilter(owner, executionOptions, FenladexWebUiRFields.Current.apn_prefix, CompareOperator.Equals, applicationPrefix);
    moduleQuery.AddFilter(owner, executionOptions, FenladexWebUiRFields.Current.mde_code, CompareOperator.Equals, moduleCode);

    // The application prefix and module code identify the record that supplies the key fields and
    // labels.
    FenladexWebUiREntity module = DataContext.Current.FenladexWebUiRFactory.FetchSingle(owner, executionOptions, moduleQuery, forUpdate: true);

    // Without a matching record, the key, label and view fields keep their defaults.
    if (module != null)
    {
      result.PrimaryKeyField = module.viw_c_identity;
      result.ModuleLabelSingular = module.mde_description_i18n;
      // Singular and plural labels are both taken from the same description.
      result.ModuleLabelPlural = module.mde_description_i18n;
      result.ViewCode = module.viw_code;
      result.ViewName = module.viw_name;
      result.NaturalKeyField = module.viw_c_nk;
    }
  }

  /// <summary>
  /// Loads the relations of the view of one module.
  /// </summary>
  private void LoadRelationInfo(GlobalState owner, ExecutionOptions executionOptions, string applicationPrefix, string moduleCode, GenericScreenLayout result)
  {
    var relationQuery = new QueryObject();

    // Only relations whose source is this module's view are read, in vrn_sorting_order.
    relationQuery.AddFilter(owner, executionOptions, FenladexWebRelationsRFields.Current.apn_from_prefix, CompareOperator.Equals, applicationPrefix);
    relationQuery.AddFilter(owner, executionOptions, FenladexWebRelationsRFields.Current.viw_from_code, CompareOperator.Equals, result.ViewCode);
    relationQuery.AddSort(FenladexWebRelationsRFields.Current.vrn_sorting_order);

    int relationIndex = 0;

    foreach (FenladexWebRelationsREntity r in DataContext.Current.FenladexWebRelationsRFactory.FetchMulti(owner, executionOptions, relationQuery, forUpdate: false))
    {
      var relation = new GenericRelation
      {
        Index = relationIndex++,
        Source = new GenericRelationAttribute(r.apn_from_prefix, StringifyFormat.FormatSafe("{0}_{1}", r.apn_from_prefix, r.viw_from_code), r.vcn_from_name, r.rct_from_role_label),
        Target = new GenericRelationAttribute(r.apn_to_prefix, StringifyFormat.FormatSafe("{0}_{1}", r.apn_to_prefix, r.viw_to_code), r.vcn_to_name, r.rct_to_role_label)
      };

      // "M" becomes OneToMany and "S" becomes ManyToOne. Any other value leaves Direction at its
      // default.
      switch (r.vrn_direction)
      {
        case "M":
          relation.Direction = RelationDirection.OneToMany;
          break;

        case "S":
          relation.Direction = RelationDirection.ManyToOne;
          break;
      }

      result.Relations.Add(relation);
    }
  }

  /// <summary>
  /// Gets all info: applications and modules.
  /// </summary>
  public GenericAllModel GetAllInfo(GlobalState owner, ExecutionOptions executionOptions)
  {
    // Built once. Later calls return this same instance, not a clone as GetColumnInfo does.
    if (allInfo == null)
    {
      var result = new GenericAllModel();
      var allArray = new Dictionary<string, Application>();

      var allQuery = new QueryObject();
      // Sorting by application name and then by module description puts the modules of each
      // application in description order.
      allQuery.AddSort(FenladexWebUiRFields.Current.apn_name);
      allQuery.AddSort(FenladexWebUiRFields.Current.mde_description_i18n);

      FenladexWebUiRCollection records = DataContext.Current.FenladexWebUiRFactory.FetchMulti(owner, executionOptions, allQuery, forUpdate: false);

      // A null collection still produces an empty model, which is cached like any other result.
      if (records != null)
      {
        foreach (FenladexWebUiREntity record in records)
        {
          // Rows are grouped by prefix. For example, rows A/m1, A/m2 and B/m3 yield two
          // applications holding two modules and one module.
          if (!allArray.TryGetValue(record.apn_prefix, out Application application))
          {
            // Define application.

            application = new Application
            {
              Code = record.apn_prefix,
              Name = record.apn_name
            };

            allArray.AddSafe(owner, executionOptions, record.apn_prefix, application);

            // Applications are appended when their prefix is first seen, so they appear in the
            // order of the sorted rows.
            result.Applications.Add(application);
          }

          // Define module in application.

          var module = new Module
          {
            Code = record.mde_code,
            ViewCode = record.viw_code,
            Label = record.mde_description_i18n
          };

          application.Modules.Add(module);
        }
      }

      // Stored even when empty, so an empty result is not queried again until Clear is called.
      allInfo = result;
    }

    return allInfo;
  }
}
