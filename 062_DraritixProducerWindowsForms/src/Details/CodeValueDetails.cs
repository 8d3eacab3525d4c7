/*
 * Builds the details view for code-value records. A static constructor runs once per type and lays
 * out six fields in one column of the default group: cde_code, cve_code, cve_description,
 * cve_sorting_order, cve_icon_url and cve_documentation. Every instance hands that shared layout
 * and the view name to the base class, and overrides supply the matching edit and summary forms.
 * InitializeDocument loads the document only after the utility layer reports that the current user
 * is privileged for the view. Any exception raised there goes to the shared unexpected-exception
 * handler.
 */
#region Imported Modules
using Lookups;
using System;
using System.Windows.Forms;
using Draritix.Data;
using Draritix.Producer.Data;
using Draritix.Producer.Windows.Forms.Integration;
using Draritix.Producer.Windows.Forms.Properties;
using Draritix.Windows.Forms;
#endregion

namespace Draritix.Producer.Windows.Forms.Details
{
  public class CodeValueDetails : DetailsBase<FenladexCodeValuesVCollection, FenladexCodeValuesVEntity, FenladexCodeValuesVFactory, FenladexCodeValuesVFields, FenladexCodeValuesVRelations>
  {
    #region static

    /// <summary>
    /// Shared by all instances and filled once by the static constructor, so every details view of
    /// this type gets the same cell layout object.
    /// </summary>
    private static DetailsCellDefinitionCollection cellDefinitions;

    #region static constructors

    /// <summary>
    /// The runtime runs this before the first instance is built, so cellDefinitions is already
    /// populated when the instance constructor passes it to the base class.
    /// </summary>
    static CodeValueDetails()
    {
      cellDefinitions = new DetailsCellDefinitionCollection();
      // Every field added below goes into this single column of the default group.
      DetailsColumnDefinition detailsColumnDefinition =
        cellDefinitions.DefaultGroup.Add();

      // Each Add passes the field, an options value read as an Int32 from embedded data, and null
      // or default values for the other settings. Each call reads its own offset, four bytes after
      // the previous one, from 48328 through 48348 for the six fields.
      detailsColumnDefinition.Add(
        FenladexCodeValuesVFields.Current.cde_code,
        null, null,
        (Draritix.Producer.Windows.Forms.DetailsFieldOptions)
          EmbeddedDataReader.ReadInt32(48328)
        ,
        null,
        default(int?),
        default(int?), null, null, null, null,
        default(Nullable<LabelPrefixImageType>));

      detailsColumnDefinition.Add(
        FenladexCodeValuesVFields.Current.cve_code,
        null, null,
        (Draritix.Producer.Windows.Forms.DetailsFieldOptions)
          EmbeddedDataReader.ReadInt32(48332)
        ,
        null,
        default(int?),
        default(int?), null, null, null, null,
        default(Nullable<LabelPrefixImageType>));

      detailsColumnDefinition.Add(
        FenladexCodeValuesVFields.Current.cve_description,
        null, null,
        (Draritix.Producer.Windows.Forms.DetailsFieldOptions)
          EmbeddedDataReader.ReadInt32(48336)
        ,
        null,
        default(int?),
        default(int?), null, null, null, null,
        default(Nullable<LabelPrefixImageType>));

      detailsColumnDefinition.Add(
        FenladexCodeValuesVFields.Current.cve_sorting_order,
        null, null,
        (Draritix.Producer.Windows.Forms.DetailsFieldOptions)
          EmbeddedDataReader.ReadInt32(48340)
        ,
        null,
        default(int?),
        default(int?), null, null, null, null,
        default(Nullable<LabelPrefixImageType>));

      detailsColumnDefinition.Add(
        FenladexCodeValuesVFields.Current.cve_icon_url,
        null, null,
        (Draritix.Producer.Windows.Forms.DetailsFieldOptions)
          EmbeddedDataReader.ReadInt32(48344)
        ,
        null,
        default(int?),
        default(int?), null, null, null, null,
        default(Nullable<LabelPrefixImageType>));

      detailsColumnDefinition.Add(
        FenladexCodeValuesVFields.Current.cve_documentation,
        null, null,
        (Draritix.Producer.Windows.Forms.DetailsFieldOptions)
          EmbeddedDataReader.ReadInt32(48348)
        ,
        null,
        default(int?),
        default(int?), null, null, null, null,
        default(Nullable<LabelPrefixImageType>));
    }

    #endregion

    #endregion

    #region constructors

    /// <summary>
    /// This name is the same string HelpTopic returns and the one InitializeDocument passes to the
    /// privilege check.
    /// </summary>
    public CodeValueDetails()
      : base(cellDefinitions, "FENLADEX_CODE_VALUES_V")
    {
    }

    #endregion

    #region IIVEDetails Members

    public override string HelpTopic
    {
      get { return "FENLADEX_CODE_VALUES_V"; }
    }

    #endregion

    #region Abstract methods

    #region Definitions

    /// <summary>
    /// Supplies the form used to edit a code-value record from these details.
    /// </summary>
    protected override IDetailsEditBaseForm CreateEditForm()
    {
      return new CodeValueEditForm();
    }

    /// <summary>
    /// Supplies the form used to show a summary of a code-value record.
    /// </summary>
    protected override ISummaryBaseForm CreateSummaryForm()
    {
      return new CodeValueSummaryForm();
    }

    #endregion


    protected override void InitializeDocument()
    {
      try
      {
        bool
          viewPrivilege =
            EmbeddedDataReader.ReadInt32(48316) !=
            0;
        // The out parameter sets viewPrivilege, but only the return value decides the branch
        // below. When it is false, base initialization is skipped and no error is raised.
        bool userIsPrivileged = UtilityBase.Current.IsUserPrivileged(
          "FENLADEX_CODE_VALUES_V",
          out viewPrivilege);

        if (userIsPrivileged)
        {
          base.InitializeDocument();
        }
      }
      catch (Exception exception)
      {
        // Errors from the privilege check or from base initialization go to the shared handler,
        // together with two flags read from embedded data and StringHolder.Value.
        bool rethrow = UtilityBase.Current.HandleUnexpectedException(
          exception,
          EmbeddedDataReader.ReadInt32(48320) !=
          0,
          null,
          EmbeddedDataReader.ReadInt32(48324) !=
          0,
          StringHolder.Value);
      }
    }

    #endregion
  }
}
