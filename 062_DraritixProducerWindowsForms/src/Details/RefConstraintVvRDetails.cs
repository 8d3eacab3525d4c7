/*
 * Builds the details view for reference-constraint records. A static constructor runs once per
 * type and lays out fourteen fields in one column of the default group. These cover the
 * constraint's name, role code and sorting order, then a from-end and a to-end, each with its apn,
 * tbe and tcn values and a role label, then the create and display flags and the documentation.
 * Instances hand that shared layout and the view name to the base class. Overrides supply the edit
 * and summary forms and a small icon. InitializeDocument runs the base initialization only after a
 * per-view privilege check, and passes failures to the shared unexpected-exception handler.
 */
#region Imported Modules
using Lookups;
using System;
using System.Drawing;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Integration;
using Draritix.Producer.Windows.Forms.Properties;
using Draritix.Windows.Forms;
#endregion

namespace Draritix.Producer.Windows.Forms.Details
{
  /// <summary>
  /// The five type arguments bind the generic details base to the collection, entity, factory,
  /// fields and relations types of the reference-constraints view.
  /// </summary>
  public class RefConstraintVvRDetails : DetailsBase<
    FenladexRefConstraintsVCollection, FenladexRefConstraintsVEntity,
    FenladexRefConstraintsVFactory, FenladexRefConstraintsVFields,
    FenladexRefConstraintsVRelations>
  {
    #region static

    /// <summary>
    /// Built once and shared by every instance, so all RefConstraintVvRDetails views use the same
    /// cell layout object.
    /// </summary>
    private static DetailsCellDefinitionCollection cellDefinitions;

    #region static constructors

    /// <summary>
    /// This runs before any instance constructor, which guarantees cellDefinitions is non-null when
    /// it is passed to the base class.
    /// </summary>
    static RefConstraintVvRDetails()
    {
      cellDefinitions = new DetailsCellDefinitionCollection();
      // All fourteen fields below go into this one column of the default group.
      DetailsColumnDefinition detailsColumnDefinition =
        cellDefinitions.DefaultGroup.Add();

      // Each Add reads an options Int32 from embedded data at its own offset, four bytes apart.
      // The offsets run from 48364 for rct_name to 48416 for rct_documentation, so inserting a
      // field needs its own offset. The remaining settings are passed as null or default.
      detailsColumnDefinition.Add(
        FenladexRefConstraintsVFields.Current.rct_name,
        null, null,
        (Draritix.Producer.Windows.Forms.DetailsFieldOptions)
          EmbeddedDataReader.ReadInt32(48364)
        ,
        null,
        default(int?),
        default(int?), null, null, null,
        null,
        default(Nullable<LabelPrefixImageType>));

      detailsColumnDefinition.Add(
        FenladexRefConstraintsVFields.Current.rct_role_code,
        null, null,
        (Draritix.Producer.Windows.Forms.DetailsFieldOptions)
          EmbeddedDataReader.ReadInt32(48368)
        ,
        null,
        default(int?),
        default(int?), null, null, null,
        null,
        default(Nullable<LabelPrefixImageType>));

      detailsColumnDefinition.Add(
        FenladexRefConstraintsVFields.Current.rct_sorting_order,
        null, null,
        (Draritix.Producer.Windows.Forms.DetailsFieldOptions)
          EmbeddedDataReader.ReadInt32(48372)
        ,
        null,
        default(int?),
        default(int?), null, null, null,
        null,
        default(Nullable<LabelPrefixImageType>));

      // These four Add calls describe the from end of the constraint: apn_from_code,
      // tbe_from_code, tcn_from_name and rct_role_label_from.
      detailsColumnDefinition.Add(
        FenladexRefConstraintsVFields.Current.apn_from_code,
        null, null,
        (Draritix.Producer.Windows.Forms.DetailsFieldOptions)
          EmbeddedDataReader.ReadInt32(48376)
        ,
        null,
        default(int?),
        default(int?), null, null, null,
        null,
        default(Nullable<LabelPrefixImageType>));

      detailsColumnDefinition.Add(
        FenladexRefConstraintsVFields.Current.tbe_from_code,
        null, null,
        (Draritix.Producer.Windows.Forms.DetailsFieldOptions)
          EmbeddedDataReader.ReadInt32(48380)
        ,
        null,
        default(int?),
        default(int?), null, null, null,
        null,
        default(Nullable<LabelPrefixImageType>));

      detailsColumnDefinition.Add(
        FenladexRefConstraintsVFields.Current.tcn_from_name,
        null, null,
        (Draritix.Producer.Windows.Forms.DetailsFieldOptions)
          EmbeddedDataReader.ReadInt32(48384)
        ,
        null,
        default(int?),
        default(int?), null, null, null,
        null,
        default(Nullable<LabelPrefixImageType>));

      detailsColumnDefinition.Add(
        FenladexRefConstraintsVFields.Current.
          rct_role_label_from,
        null, null,
        (Draritix.Producer.Windows.Forms.DetailsFieldOptions)
          EmbeddedDataReader.ReadInt32(48388)
        ,
        null,
        default(int?),
        default(int?), null, null, null,
        null,
        default(Nullable<LabelPrefixImageType>));

      // These four calls mirror the from-end block for the to end, with the same pattern of apn,
      // tbe, tcn and role-label fields.
      detailsColumnDefinition.Add(
        FenladexRefConstraintsVFields.Current.apn_to_code,
        null, null,
        (Draritix.Producer.Windows.Forms.DetailsFieldOptions)
          EmbeddedDataReader.ReadInt32(48392)
        ,
        null,
        default(int?),
        default(int?), null, null, null,
        null,
        default(Nullable<LabelPrefixImageType>));

      detailsColumnDefinition.Add(
        FenladexRefConstraintsVFields.Current.tbe_to_code,
        null, null,
        (Draritix.Producer.Windows.Forms.DetailsFieldOptions)
          EmbeddedDataReader.ReadInt32(48396)
        ,
        null,
        default(int?),
        default(int?), null, null, null,
        null,
        default(Nullable<LabelPrefixImageType>));

      detailsColumnDefinition.Add(
        FenladexRefConstraintsVFields.Current.tcn_to_name,
        null, null,
        (Draritix.Producer.Windows.Forms.DetailsFieldOptions)
          EmbeddedDataReader.ReadInt32(48400)
        ,
        null,
        default(int?),
        default(int?), null, null, null,
        null,
        default(Nullable<LabelPrefixImageType>));

      detailsColumnDefinition.Add(
        FenladexRefConstraintsVFields.Current.rct_role_label_to, null,
        null,
        (Draritix.Producer.Windows.Forms.DetailsFieldOptions)
          EmbeddedDataReader.ReadInt32(48404)
        ,
        null,
        default(int?),
        default(int?), null, null, null,
        null,
        default(Nullable<LabelPrefixImageType>));

      // The two flag fields, rct_create_flag and rct_display_flag, are laid out like every other
      // field and differ only in their embedded options value.
      detailsColumnDefinition.Add(
        FenladexRefConstraintsVFields.Current.rct_create_flag, null,
        null,
        (Draritix.Producer.Windows.Forms.DetailsFieldOptions)
          EmbeddedDataReader.ReadInt32(48408)
        ,
        null,
        default(int?),
        default(int?), null, null, null,
        null,
        default(Nullable<LabelPrefixImageType>));

      detailsColumnDefinition.Add(
        FenladexRefConstraintsVFields.Current.rct_display_flag, null,
        null,
        (Draritix.Producer.Windows.Forms.DetailsFieldOptions)
          EmbeddedDataReader.ReadInt32(48412)
        ,
        null,
        default(int?),
        default(int?), null, null, null,
        null,
        default(Nullable<LabelPrefixImageType>));

      detailsColumnDefinition.Add(
        FenladexRefConstraintsVFields.Current.
          rct_documentation,
        null, null,
        (Draritix.Producer.Windows.Forms.DetailsFieldOptions)
          EmbeddedDataReader.ReadInt32(48416)
        , null,
        default(int?),
        default(int?), null, null, null,
        null,
        default(Nullable<LabelPrefixImageType>));
    }

    #endregion

    #endregion

    #region constructors

    /// <summary>
    /// The view name given to the base class here is also used by HelpTopic and by the privilege
    /// check in InitializeDocument.
    /// </summary>
    public RefConstraintVvRDetails()
      : base(cellDefinitions, "FENLADEX_REF_CONSTRAINTS_V")
    {
    }

    #endregion

    #region IIVEDetails Members

    /// <summary>
    /// Returns the view name as the help topic key, the same string used elsewhere in this class.
    /// </summary>
    public override string HelpTopic
    {
      get { return "FENLADEX_REF_CONSTRAINTS_V"; }
    }

    #endregion

    #region Abstract methods

    #region Definitions

    /// <summary>
    /// Supplies the edit form the details open for a reference-constraint record.
    /// </summary>
    protected override IDetailsEditBaseForm CreateEditForm()
    {
      return new RefConstraintVvREditForm();
    }

    /// <summary>
    /// Supplies the summary form the details open for a reference-constraint record.
    /// </summary>
    protected override ISummaryBaseForm CreateSummaryForm()
    {
      return new RefConstraintVvRSummaryForm();
    }

    #endregion


    /// <summary>
    /// Initializes the Document which is managed by the Details.
    /// </summary>
    protected override void InitializeDocument()
    {
      try
      {
        bool
          viewPrivilege =
            EmbeddedDataReader.ReadInt32(48352) !=
            0;
        // The check is keyed by the view name and writes viewPrivilege through the out parameter.
        // Only the returned bool decides whether base.InitializeDocument runs, and a false result
        // leaves the details uninitialized without raising an error.
        bool userIsPrivileged = UtilityBase.Current.IsUserPrivileged(
          "FENLADEX_REF_CONSTRAINTS_V",
          out viewPrivilege);

        if (userIsPrivileged)
        {
          base.InitializeDocument();
        }
      }
      catch (Exception exception)
      {
        // Exceptions from the privilege check or from base initialization are passed to the shared
        // handler, together with two flags read from embedded data at 48356 and 48360 and
        // StringHolder.Value.
        bool rethrow = UtilityBase.Current.HandleUnexpectedException(
          exception,
          EmbeddedDataReader.ReadInt32(48356) !=
          0,
          null,
          EmbeddedDataReader.ReadInt32(48360) !=
          0,
          StringHolder.Value);
      }
    }

    /// <summary>
    /// Overrides the small icon with the frm_rct_all image from the project resources.
    /// </summary>
    public override Image IconSmall
    {
      get { return Resources.frm_rct_all; }
    }

    #endregion
  }
}
