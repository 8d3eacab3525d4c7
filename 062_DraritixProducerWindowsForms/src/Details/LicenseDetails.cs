/*
 * Defines the detail layout for licence records of the FenladexLicensesV entity and connects it to
 * its own edit form, summary form, help topic and icon. A static constructor builds one
 * DetailsCellDefinitionCollection that every instance shares. That collection holds a default
 * group with two columns, then a "modules" group and a "database" group, each filled with field
 * definitions in the order they are added. Each instance passes the shared collection and the
 * "modules" key to DetailsBase. The overrides supply the help topic, icon and form factories.
 * InitializeDocument runs a privilege lookup for "modules" inside a try block that sends any
 * exception to the shared handler.
 */
namespace Draritix.Producer.Windows.Forms.Details
{
  using System;
  using System.Windows.Forms;
  using Draritix.Data;
  using Infragistics.Win;
  using Infragistics.Win.UltraWinGrid;
  using Draritix.Producer.Data;
  using Draritix.Producer.Data.Providers;
  using Draritix.Producer.Windows.Forms;
  using Draritix.Producer.Windows.Forms.Formulas;

  /// <summary>
  /// Building block for managing Licensee data.
  /// </summary>
  public class LicenseDetails : DetailsBase<FenladexLicensesVCollection, FenladexLicensesVEntity, FenladexLicensesVFactory, FenladexLicensesVFields, FenladexLicensesVRelations>
  {
    /// <summary>
    /// Built once by the static constructor and then handed to every instance through the base
    /// constructor, so any change to it affects all LicenseDetails objects at once.
    /// </summary>
    private static DetailsCellDefinitionCollection cellDefinitions;

    /// <summary>
    /// Constructors.
    /// </summary>
    static LicenseDetails()
    {
      // The runtime runs this static constructor before the instance constructor first reads the
      // field, so the collection is fully populated by the time any instance receives it.
      cellDefinitions = new DetailsCellDefinitionCollection();
      
      // Process columns and their fields.
      DetailsGroupDefinition defaultGroup;

      {
        DetailsColumnDefinition column = cellDefinitions.DefaultGroup.Add();
        defaultGroup = cellDefinitions.DefaultGroup;
        // The column returned here is the one that all following default-group fields are added
        // to, until a new column is taken further down.
        column = defaultGroup.Add();

        // Each named column variable below is only an alias of that same column object, so every
        // field lands in one column, stacked in the order of the Add calls.
        DetailsColumnDefinition nameLicenseeColumn = column;
        // The first nine fields in this column carry DetailsFieldOptions.IsPartOfDetails, from the
        // licensee name through the documentation field. The helpdesk code field that ends the
        // column, and every field after it in all groups, use DetailsFieldOptions.None instead.
        DetailsFieldDefinition nameLicenseeField = nameLicenseeColumn.Add(FenladexLicensesVFields.Current.lce_name_licensee, null, null, DetailsFieldOptions.IsPartOfDetails, null
          , null, null, null, null, null, null, null);

        DetailsColumnDefinition locationColumn = column;
        DetailsFieldDefinition locationField = locationColumn.Add(FenladexLicensesVFields.Current.lce_location, null, null, DetailsFieldOptions.IsPartOfDetails, null
          , null, null, null, null, null, null, null);

        DetailsColumnDefinition codeLicenseColumn = column;
        DetailsFieldDefinition codeLicenseField = codeLicenseColumn.Add(FenladexLicensesVFields.Current.lce_code_license, null, null, DetailsFieldOptions.IsPartOfDetails, null
          , null, null, null, null, null, null, null);

        DetailsColumnDefinition nameSystemColumn = column;
        DetailsFieldDefinition nameSystemField = nameSystemColumn.Add(FenladexLicensesVFields.Current.lce_name_system, null, null, DetailsFieldOptions.IsPartOfDetails, null
          , null, null, null, null, null, null, null);

        DetailsColumnDefinition nameDatabaseColumn = column;
        DetailsFieldDefinition nameDatabaseField = nameDatabaseColumn.Add(FenladexLicensesVFields.Current.lce_name_database, null, null, DetailsFieldOptions.IsPartOfDetails, null
          , null, null, null, null, null, null, null);

        DetailsColumnDefinition nameProductColumn = column;
        DetailsFieldDefinition nameProductField = nameProductColumn.Add(FenladexLicensesVFields.Current.lce_name_product, null, null, DetailsFieldOptions.IsPartOfDetails, null
          , null, null, null, null, null, null, null);

        DetailsColumnDefinition nameSchemaColumn = column;
        DetailsFieldDefinition nameSchemaField = nameSchemaColumn.Add(FenladexLicensesVFields.Current.lce_name_schema, null, null, DetailsFieldOptions.IsPartOfDetails, null
          , null, null, null, null, null, null, null);

        DetailsColumnDefinition keyColumn = column;
        // The key field and the documentation field pass 100 as the sixth argument, where every
        // other field in this class passes null, so changing it affects only these two fields.
        DetailsFieldDefinition keyField = keyColumn.Add(FenladexLicensesVFields.Current.lce_key, null, null, DetailsFieldOptions.IsPartOfDetails, null
          , 100, null, null, null, null, null, null);

        DetailsColumnDefinition documentationColumn = column;
        DetailsFieldDefinition documentationField = documentationColumn.Add(FenladexLicensesVFields.Current.lce_documentation, null, null, DetailsFieldOptions.IsPartOfDetails, null
          , 100, null, null, null, null, null, null);

        DetailsColumnDefinition codeHelpdeskColumn = column;
        DetailsFieldDefinition codeHelpdeskField = codeHelpdeskColumn.Add(FenladexLicensesVFields.Current.lce_code_helpdesk, null, null, DetailsFieldOptions.None, null
          , null, null, null, null, null, null, null);

        // Taking a fresh column object here means the validity dates and the user maximum fields
        // go into a second column of the default group instead of the first one.
        column = defaultGroup.Add();
        DetailsColumnDefinition dateValidFromColumn = column;
        DetailsFieldDefinition dateValidFromField = dateValidFromColumn.Add(FenladexLicensesVFields.Current.lce_date_valid_from, null, null, DetailsFieldOptions.None, null
          , null, null, null, null, null, null, null);

        DetailsColumnDefinition dateValidTillColumn = column;
        DetailsFieldDefinition dateValidTillField = dateValidTillColumn.Add(FenladexLicensesVFields.Current.lce_date_valid_till, null, null, DetailsFieldOptions.None, null
          , null, null, null, null, null, null, null);

        DetailsColumnDefinition usersEcaMaxNumberColumn = column;
        DetailsFieldDefinition usersEcaMaxNumberField = usersEcaMaxNumberColumn.Add(FenladexLicensesVFields.Current.lce_users_eca_max_number, null, null, DetailsFieldOptions.None, null
          , null, null, null, null, null, null, null);

        DetailsColumnDefinition usersQtMaxNumberColumn = column;
        DetailsFieldDefinition usersQtMaxNumberField = usersQtMaxNumberColumn.Add(FenladexLicensesVFields.Current.lce_users_qt_max_number, null, null, DetailsFieldOptions.None, null
          , null, null, null, null, null, null, null);

        DetailsColumnDefinition usersCompMaxNumberColumn = column;
        DetailsFieldDefinition usersCompMaxNumberField = usersCompMaxNumberColumn.Add(FenladexLicensesVFields.Current.lce_users_comp_max_number, null, null, DetailsFieldOptions.None, null
          , null, null, null, null, null, null, null);

        DetailsColumnDefinition usersStudioMaxNumberColumn = column;
        DetailsFieldDefinition usersStudioMaxNumberField = usersStudioMaxNumberColumn.Add(FenladexLicensesVFields.Current.lce_users_studio_max_number, null, null, DetailsFieldOptions.None, null
          , null, null, null, null, null, null, null);

        DetailsColumnDefinition usersMaxNumberColumn = column;
        DetailsFieldDefinition usersMaxNumberField = usersMaxNumberColumn.Add(FenladexLicensesVFields.Current.lce_users_max_number, null, null, DetailsFieldOptions.None, null
          , null, null, null, null, null, null, null);
      }

      // Process columns and their fields.
      DetailsGroupDefinition modulesGroup;

      {
        // This adds a named group keyed "modules", using the same string the instance constructor
        // passes to DetailsBase and that InitializeDocument checks. The third argument is a
        // constant comparison that evaluates to false for this group; it would be true only for a
        // group keyed "rights". The show handler comes from the Lookups holder, as it does for the
        // database group.
        modulesGroup = cellDefinitions.Add("modules", DataContext.Current.TranslationKeys.fenladex_modules, "modules" == "rights", global::Lookups.CheckDetailsGroupShowHandlerHolder.Value);

        DetailsColumnDefinition column;
        // The modules group is split into two columns, each holding two fields:
        // lce_own_are_max_number and lce_own_mde_max_number in this one.
        column = modulesGroup.Add();

        DetailsColumnDefinition ownAreMaxNumberColumn = column;
        DetailsFieldDefinition ownAreMaxNumberField = ownAreMaxNumberColumn.Add(FenladexLicensesVFields.Current.lce_own_are_max_number, null, null, DetailsFieldOptions.None, null
          , null, null, null, null, null, null, null);

        DetailsColumnDefinition ownMdeMaxNumberColumn = column;
        DetailsFieldDefinition ownMdeMaxNumberField = ownMdeMaxNumberColumn.Add(FenladexLicensesVFields.Current.lce_own_mde_max_number, null, null, DetailsFieldOptions.None, null
          , null, null, null, null, null, null, null);

        // A new column object is taken here, so lce_own_tbe_max_number and lce_own_viw_max_number
        // go into the second column of the modules group.
        column = modulesGroup.Add();

        DetailsColumnDefinition ownTbeMaxNumberColumn = column;
        DetailsFieldDefinition ownTbeMaxNumberField = ownTbeMaxNumberColumn.Add(FenladexLicensesVFields.Current.lce_own_tbe_max_number, null, null, DetailsFieldOptions.None, null
          , null, null, null, null, null, null, null);

        DetailsColumnDefinition ownViwMaxNumberColumn = column;
        DetailsFieldDefinition ownViwMaxNumberField = ownViwMaxNumberColumn.Add(FenladexLicensesVFields.Current.lce_own_viw_max_number, null, null, DetailsFieldOptions.None, null
          , null, null, null, null, null, null, null);
      }

      // Process columns and their fields.
      DetailsGroupDefinition databaseGroup;

      {
        // This follows the same pattern as the modules group, with the key "database". Here too
        // the third argument compares two different literals and so evaluates to false.
        databaseGroup = cellDefinitions.Add("database", DataContext.Current.TranslationKeys.fenladex_database, "database" == "rights", global::Lookups.CheckDetailsGroupShowHandlerHolder.Value);

        DetailsColumnDefinition column;
        // The database group uses only this one column, so every field added below it is placed
        // here, in the order of the Add calls.
        column = databaseGroup.Add();

        DetailsColumnDefinition dbPurchaseOrderColumn = column;
        DetailsFieldDefinition dbPurchaseOrderField = dbPurchaseOrderColumn.Add(FenladexLicensesVFields.Current.lce_db_purchase_order, null, null, DetailsFieldOptions.None, null
          , null, null, null, null, null, null, null);

        DetailsColumnDefinition dbHelpdeskNumberColumn = column;
        DetailsFieldDefinition dbHelpdeskNumberField = dbHelpdeskNumberColumn.Add(FenladexLicensesVFields.Current.lce_db_helpdesk_number, null, null, DetailsFieldOptions.None, null
          , null, null, null, null, null, null, null);

        DetailsColumnDefinition dbLicenseDescriptionColumn = column;
        DetailsFieldDefinition dbLicenseDescriptionField = dbLicenseDescriptionColumn.Add(FenladexLicensesVFields.Current.lce_db_license_description, null, null, DetailsFieldOptions.None, null
          , null, null, null, null, null, null, null);

        DetailsColumnDefinition dbUsersNamedMaxNumberColumn = column;
        DetailsFieldDefinition dbUsersNamedMaxNumberField = dbUsersNamedMaxNumberColumn.Add(FenladexLicensesVFields.Current.lce_db_users_named_max_number, null, null, DetailsFieldOptions.None, null
          , null, null, null, null, null, null, null);

        DetailsColumnDefinition dbUsersConcMaxNumberColumn = column;
        DetailsFieldDefinition dbUsersConcMaxNumberField = dbUsersConcMaxNumberColumn.Add(FenladexLicensesVFields.Current.lce_db_users_conc_max_number, null, null, DetailsFieldOptions.None, null
          , null, null, null, null, null, null, null);

        DetailsColumnDefinition dbCpuMaxNumberColumn = column;
        DetailsFieldDefinition dbCpuMaxNumberField = dbCpuMaxNumberColumn.Add(FenladexLicensesVFields.Current.lce_db_cpu_max_number, null, null, DetailsFieldOptions.None, null
          , null, null, null, null, null, null, null);

        DetailsColumnDefinition dbCpuMaxNumberColumn2 = column;
        DetailsFieldDefinition dbCpuMaxNumberField2 = dbCpuMaxNumberColumn2.Add(FenladexLicensesVFields.Current.lce_db_cpu_max_number, null, null, DetailsFieldOptions.None, null
          , null, null, null, null, null, null, null);
      }
    }

    /// <summary>
    /// Constructor.
    /// </summary>
    public LicenseDetails() : base(cellDefinitions, "modules")
    {
    }
       
    /// <summary>
    /// Returns the help topic relevant to this Details.
    /// </summary>
    public override string HelpTopic 
    { 
      // The topic name is a fixed string tied to the FenladexLicensesV entity, so it has to match the
      // key the help system looks up.
      get         
      {
        return "Draritix_Producer_Data_FenladexLicensesV";
      }
    }

    /// <summary>
    /// Returns the edit form best suited for this Detail class.
    /// </summary>
    /// <returns>Edit form.</returns>
    protected override IDetailsEditBaseForm CreateEditForm()
    {
      // A new edit form is constructed on every call, since this class keeps no reference to it.
      return new LicenseEditForm();
    }
    
    /// <summary>
    /// Returns the summary form best suited for this Detail class.
    /// </summary>
    /// <returns>Summary form.</returns>
    protected override ISummaryBaseForm CreateSummaryForm()
    {
      // As with the edit form, each call returns a fresh LicenseSummaryForm, and this class caches
      // none of them.
      return new LicenseSummaryForm();
    }

    /// <summary>
    /// Performs basic initialization of the document. This method is called from the constructor of the Details class and after all other supporting classes have been constructed.
    /// </summary>
    /// <remarks>Overrides should call the InitializeDocuments method of the base class prior to any specific processing.</remarks>
    protected override void InitializeDocument()
    {
      try
      {
        bool isDocumentWriteProtected;
        // The privilege lookup is keyed by the same "modules" string that names the modules group
        // and is passed to the base constructor. Renaming the key in one place without the others
        // would make them refer to different entries. The method's bool result and its out flag
        // are written into locals here.
        bool isPriviledgesFound = UtilityBase.Current.IsUserPrivileged("modules", out isDocumentWriteProtected);
      }
      catch (Exception ex)
      {
        // Any exception raised by the lookup is caught here and passed to the shared handler with
        // false as its second argument, so InitializeDocument does not rethrow it itself.
        UtilityBase.Current.HandleUnexpectedException(ex, false);
      }
    }

    /// <summary>
    /// Toegangspasje
    /// </summary>
    public override System.Drawing.Image IconSmall
    {
      get
      {
        // The small icon is read from the license_32 entry of the project's generated Resources
        // class each time the property is accessed.
        return global::Draritix.Producer.Windows.Forms.Properties.Resources.license_32;
      }
    }
  }
}
