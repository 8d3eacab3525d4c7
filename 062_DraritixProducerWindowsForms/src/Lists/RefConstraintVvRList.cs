/*
 * Builds a list control over FenladexRefConstraintsV rows, showing fourteen columns whose settings
 * are read once, at type initialisation, from EmbeddedDataReader flag values. Every instance hands
 * the shared column set and the text "rct_name desc" to ListBase, and overrides supply the summary
 * form and the add/edit form. An applications entity given to SetDataSource is passed to the base.
 * Convert turns such an entity into a filter on apn_from_id, or into null when no entity is given.
 * InitializeDocument runs a privilege check and passes any exception to the shared handler, and
 * the title comes from the current translations.
 */
namespace Draritix.Producer.Windows.Forms.Lists
{
  using Draritix.Data;
  using Draritix.Producer.Data;
  using System;
  using System.Drawing;
  using Draritix.Windows.Forms;
  using Lookups;

  /// <summary>
  /// The first generic list binds the list to the ref-constraint view types, and the second
  /// interface ties it to the application view types that SetDataSource and Convert take.
  /// </summary>
  public class RefConstraintVvRList : ListBase<FenladexRefConstraintsVCollection, FenladexRefConstraintsVEntity, FenladexRefConstraintsVFactory, FenladexRefConstraintsVFields, FenladexRefConstraintsVRelations>, IDataSourceEntityToCollection<FenladexApplicationsVCollection, FenladexApplicationsVEntity, FenladexApplicationsVFactory, FenladexApplicationsVFields, FenladexApplicationsVRelations>, IGenericUIComponent
  {
    /// <summary>
    /// Static, so one column set is built once and shared by every instance of this list.
    /// </summary>
    private static ColumnDefinitionCollection columnDefinitions;

    /// <summary>
    /// Runs once before the first instance or static use, so columnDefinitions is filled before any
    /// constructor passes it to the base.
    /// </summary>
    static RefConstraintVvRList()
    {
      columnDefinitions = new ColumnDefinitionCollection();
      // Each Add takes a field, a ColumnOptions value cast from an embedded flag, and three
      // booleans that are true only when their flag is nonzero. A final nullable boolean is built
      // the same way. The flag keys rise by four from one argument to the next and from one column
      // to the next, so a new column inserted here shifts nothing, but its keys must not reuse
      // ones already taken.
      columnDefinitions.Add(FenladexRefConstraintsVFields.Current.rct_name, null, null, null, null, (Draritix.Producer.Windows.Forms.ColumnOptions)EmbeddedDataReader.GetFlagValue(56032), null, null, EmbeddedDataReader.GetFlagValue(56036) != 0, EmbeddedDataReader.GetFlagValue(56040) != 0, EmbeddedDataReader.GetFlagValue(56044) != 0, null, null, null, null, null, null, null, null, null, null, null, null, new System.Nullable<System.Boolean>(EmbeddedDataReader.GetFlagValue(56048) != 0));
      columnDefinitions.Add(FenladexRefConstraintsVFields.Current.rct_role_code, null, null, null, null, (Draritix.Producer.Windows.Forms.ColumnOptions)EmbeddedDataReader.GetFlagValue(56052), null, null, EmbeddedDataReader.GetFlagValue(56056) != 0, EmbeddedDataReader.GetFlagValue(56060) != 0, EmbeddedDataReader.GetFlagValue(56064) != 0, null, null, null, null, null, null, null, null, null, null, null, null, new System.Nullable<System.Boolean>(EmbeddedDataReader.GetFlagValue(56068) != 0));
      columnDefinitions.Add(FenladexRefConstraintsVFields.Current.rct_sorting_order, null, null, null, null, (Draritix.Producer.Windows.Forms.ColumnOptions)EmbeddedDataReader.GetFlagValue(56072), null, null, EmbeddedDataReader.GetFlagValue(56076) != 0, EmbeddedDataReader.GetFlagValue(56080) != 0, EmbeddedDataReader.GetFlagValue(56084) != 0, null, null, null, null, null, null, null, null, null, null, null, null, new System.Nullable<System.Boolean>(EmbeddedDataReader.GetFlagValue(56088) != 0));
      columnDefinitions.Add(FenladexRefConstraintsVFields.Current.apn_from_code, null, null, null, null, (Draritix.Producer.Windows.Forms.ColumnOptions)EmbeddedDataReader.GetFlagValue(56092), null, null, EmbeddedDataReader.GetFlagValue(56096) != 0, EmbeddedDataReader.GetFlagValue(56100) != 0, EmbeddedDataReader.GetFlagValue(56104) != 0, null, null, null, null, null, null, null, null, null, null, null, null, new System.Nullable<System.Boolean>(EmbeddedDataReader.GetFlagValue(56108) != 0));
      columnDefinitions.Add(FenladexRefConstraintsVFields.Current.tbe_from_code, null, null, null, null, (Draritix.Producer.Windows.Forms.ColumnOptions)EmbeddedDataReader.GetFlagValue(56112), null, null, EmbeddedDataReader.GetFlagValue(56116) != 0, EmbeddedDataReader.GetFlagValue(56120) != 0, EmbeddedDataReader.GetFlagValue(56124) != 0, null, null, null, null, null, null, null, null, null, null, null, null, new System.Nullable<System.Boolean>(EmbeddedDataReader.GetFlagValue(56128) != 0));
      columnDefinitions.Add(FenladexRefConstraintsVFields.Current.tcn_from_name, null, null, null, null, (Draritix.Producer.Windows.Forms.ColumnOptions)EmbeddedDataReader.GetFlagValue(56132), null, null, EmbeddedDataReader.GetFlagValue(56136) != 0, EmbeddedDataReader.GetFlagValue(56140) != 0, EmbeddedDataReader.GetFlagValue(56144) != 0, null, null, null, null, null, null, null, null, null, null, null, null, new System.Nullable<System.Boolean>(EmbeddedDataReader.GetFlagValue(56148) != 0));
      // Unlike most columns, this one passes null as the final nullable boolean instead of a
      // flag-derived value. The same holds for rct_role_label_to, rct_create_flag,
      // rct_display_flag and rct_documentation.
      columnDefinitions.Add(FenladexRefConstraintsVFields.Current.rct_role_label_from, null, null, null, null, (Draritix.Producer.Windows.Forms.ColumnOptions)EmbeddedDataReader.GetFlagValue(56152), null, null, EmbeddedDataReader.GetFlagValue(56156) != 0, EmbeddedDataReader.GetFlagValue(56160) != 0, EmbeddedDataReader.GetFlagValue(56164) != 0, null, null, null, null, null, null, null, null, null, null, null, null, null);
      columnDefinitions.Add(FenladexRefConstraintsVFields.Current.apn_to_code, null, null, null, null, (Draritix.Producer.Windows.Forms.ColumnOptions)EmbeddedDataReader.GetFlagValue(56168), null, null, EmbeddedDataReader.GetFlagValue(56172) != 0, EmbeddedDataReader.GetFlagValue(56176) != 0, EmbeddedDataReader.GetFlagValue(56180) != 0, null, null, null, null, null, null, null, null, null, null, null, null, new System.Nullable<System.Boolean>(EmbeddedDataReader.GetFlagValue(56184) != 0));
      columnDefinitions.Add(FenladexRefConstraintsVFields.Current.tbe_to_code, null, null, null, null, (Draritix.Producer.Windows.Forms.ColumnOptions)EmbeddedDataReader.GetFlagValue(56188), null, null, EmbeddedDataReader.GetFlagValue(56192) != 0, EmbeddedDataReader.GetFlagValue(56196) != 0, EmbeddedDataReader.GetFlagValue(56200) != 0, null, null, null, null, null, null, null, null, null, null, null, null, new System.Nullable<System.Boolean>(EmbeddedDataReader.GetFlagValue(56204) != 0));
      columnDefinitions.Add(FenladexRefConstraintsVFields.Current.tcn_to_name, null, null, null, null, (Draritix.Producer.Windows.Forms.ColumnOptions)EmbeddedDataReader.GetFlagValue(56208), null, null, EmbeddedDataReader.GetFlagValue(56212) != 0, EmbeddedDataReader.GetFlagValue(56216) != 0, EmbeddedDataReader.GetFlagValue(56220) != 0, null, null, null, null, null, null, null, null, null, null, null, null, new System.Nullable<System.Boolean>(EmbeddedDataReader.GetFlagValue(56224) != 0));
      columnDefinitions.Add(FenladexRefConstraintsVFields.Current.rct_role_label_to, null, null, null, null, (Draritix.Producer.Windows.Forms.ColumnOptions)EmbeddedDataReader.GetFlagValue(56228), null, null, EmbeddedDataReader.GetFlagValue(56232) != 0, EmbeddedDataReader.GetFlagValue(56236) != 0, EmbeddedDataReader.GetFlagValue(56240) != 0, null, null, null, null, null, null, null, null, null, null, null, null, null);
      columnDefinitions.Add(FenladexRefConstraintsVFields.Current.rct_create_flag, null, null, null, null, (Draritix.Producer.Windows.Forms.ColumnOptions)EmbeddedDataReader.GetFlagValue(56244), null, null, EmbeddedDataReader.GetFlagValue(56248) != 0, EmbeddedDataReader.GetFlagValue(56252) != 0, EmbeddedDataReader.GetFlagValue(56256) != 0, null, null, null, null, null, null, null, null, null, null, null, null, null);
      columnDefinitions.Add(FenladexRefConstraintsVFields.Current.rct_display_flag, null, null, null, null, (Draritix.Producer.Windows.Forms.ColumnOptions)EmbeddedDataReader.GetFlagValue(56260), null, null, EmbeddedDataReader.GetFlagValue(56264) != 0, EmbeddedDataReader.GetFlagValue(56268) != 0, EmbeddedDataReader.GetFlagValue(56272) != 0, null, null, null, null, null, null, null, null, null, null, null, null, null);
      columnDefinitions.Add(FenladexRefConstraintsVFields.Current.rct_documentation, null, null, null, null, (Draritix.Producer.Windows.Forms.ColumnOptions)EmbeddedDataReader.GetFlagValue(56276), null, null, EmbeddedDataReader.GetFlagValue(56280) != 0, EmbeddedDataReader.GetFlagValue(56284) != 0, EmbeddedDataReader.GetFlagValue(56288) != 0, null, null, null, null, null, null, null, null, null, null, null, null, null);
    }

    /// <summary>
    /// The interpolation joins two literals with a space, so the base receives the fixed string
    /// "rct_name desc" together with the shared column set.
    /// </summary>
    public RefConstraintVvRList()
      : base(columnDefinitions, $"{"rct_name"} {"desc"}")
    {
    }

    /// <summary>
    /// Returns a fixed topic key, the same for every instance.
    /// </summary>
    public override string HelpTopic
    {
      get
      {
        return "AFDDUIR001_Informatie_Relaties_-_vaste_verbindingen";
      }
    }

    /// <summary>
    /// Each call returns a new summary form and does not reuse an earlier one.
    /// </summary>
    protected override ISummaryBaseForm CreateSummaryForm()
    {
      return new RefConstraintVvRSummaryForm();
    }

    /// <summary>
    /// Each call returns a new edit form, used for both adding and editing rows.
    /// </summary>
    protected override IDetailsEditBaseForm CreateAddEditForm()
    {
      return new RefConstraintVvREditForm();
    }

    /// <summary>
    /// Passes the application entity through to the base unchanged. Relation and dataItem default
    /// to null when the caller leaves them out.
    /// </summary>
    public void SetDataSource(FenladexApplicationsVEntity application, EntityRelation relation = null, object dataItem = null)
    {
      base.SetDataSourceObject(application, relation, dataItem);
    }

    /// <summary>
    /// Maps an application entity to a filter on this list's rows by matching apn_from_id against
    /// the entity's apn_id.
    /// </summary>
    public FilterObject Convert(FenladexApplicationsVEntity source)
    {
      // With no application there is nothing to match, so null is returned instead of an empty
      // filter object.
      if (source == null)
      {
        return (FilterObject)null;
      }
      FilterObject filterObject1 = new FilterObject();
      // Adds a single condition. Its compare, logical and equation operators are cast from
      // embedded flag values rather than named enum members, and the fourth argument is passed as
      // null.
      Filter filter = filterObject1.Add(FenladexRefConstraintsVFields.Current.apn_from_id, (Draritix.Data.CompareOperator)EmbeddedDataReader.GetFlagValue(56008), source.apn_id, null, (Draritix.Data.LogicalOperator)EmbeddedDataReader.GetFlagValue(56012), (Draritix.Data.EquationOperation)EmbeddedDataReader.GetFlagValue(56016));
      return filterObject1;
    }

    /// <summary>
    /// Any exception thrown inside the try block is caught here rather than raised to the caller.
    /// </summary>
    protected override void InitializeDocument()
    {
      try
      {
        bool flag;
        // The privilege check is made against the fixed key "ird_ref_constraint_vv_rvr".
        UtilityBase.Current.IsUserPrivileged("ird_ref_constraint_vv_rvr", out flag);
      }
      catch (Exception ex)
      {
        // Hands the exception to the shared handler. The two booleans are true only when their
        // embedded flags are nonzero, and an empty string is passed as the last argument.
        UtilityBase.Current.HandleUnexpectedException(ex, EmbeddedDataReader.GetFlagValue(56024) != 0, null, EmbeddedDataReader.GetFlagValue(56028) != 0, "");
      }
    }

    /// <summary>
    /// No small icon is supplied, and the getter returns null on every call.
    /// </summary>
    public override Image IconSmall
    {
      get
      {
        return (Image)null;
      }
    }

    /// <summary>
    /// The title is looked up from DataContext.Current on each read, so it follows whichever
    /// translation set is current at that moment.
    /// </summary>
    public override string BaseTitle
    {
      get
      {
        return DataContext.Current.Translations.fenladex_ref_constraint_vvr_list;
      }
    }
  }
}
