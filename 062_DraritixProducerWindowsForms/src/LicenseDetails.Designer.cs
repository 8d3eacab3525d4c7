namespace Draritix.Producer.Windows.Forms
{
  public class LicenseDetails : DetailsBase<Draritix.Producer.Data.FenladexLicensesVCollection, Draritix.Producer.Data.FenladexLicensesVEntity, Draritix.Producer.Data.FenladexLicensesVFactory, Draritix.Producer.Data.FenladexLicensesVFields, Draritix.Producer.Data.FenladexLicensesVRelations, Draritix.Producer.Windows.Forms.FenladexLicensesVEntityInformation>
  {
    /// <summary>
    /// Retrieves the cell definitions of this detail window.
    /// </summary>
    /// <returns>Cell definitions.</returns>
    protected override DetailsCellDefinitionCollection GetCellDefinitions()
    {
      DetailsCellDefinitionCollection cellDefinitionCollection = new DetailsCellDefinitionCollection(this.ownerClass, this.executionOptionsClass);
      DetailsGroupDefinition group = cellDefinitionCollection.DefaultGroup;
      DetailsColumnDefinition _group = group.Add(ownerClass, this.executionOptionsClass);
      _group.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLicensesVFields.Current.lce_name_licensee, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      _group.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLicensesVFields.Current.lce_location, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      _group.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLicensesVFields.Current.lce_code_license, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      _group.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLicensesVFields.Current.lce_name_system, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      _group.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLicensesVFields.Current.lce_name_database, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      _group.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLicensesVFields.Current.lce_key, null, null, DetailsFieldOptions.None, null, 2, null, null, null, null, null,null);
      _group.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLicensesVFields.Current.lce_documentation, null, null, DetailsFieldOptions.None, null, 2, null, null, null, null, null,null);
      DetailsColumnDefinition _group2 = group.Add(ownerClass, this.executionOptionsClass);
      _group2.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLicensesVFields.Current.lce_date_valid_from, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      _group2.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLicensesVFields.Current.lce_date_valid_till, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      _group2.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLicensesVFields.Current.lce_code_helpdesk, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      _group2.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLicensesVFields.Current.lce_name_product, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      _group2.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLicensesVFields.Current.lce_name_schema, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      DetailsGroupDefinition _gOwn = cellDefinitionCollection.Add(this.ownerClass, this.executionOptionsClass, "own", Draritix.Producer.Data.DataContext.Current.Translations.fenladex_own_definitions_limits, false, null);
      DetailsColumnDefinition _group3 = _gOwn.Add(ownerClass, this.executionOptionsClass);
      _group3.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLicensesVFields.Current.lce_own_are_max_number, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      _group3.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLicensesVFields.Current.lce_own_mde_max_number, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      DetailsColumnDefinition _group4 = _gOwn.Add(ownerClass, this.executionOptionsClass);
      _group4.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLicensesVFields.Current.lce_own_tbe_max_number, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      _group4.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLicensesVFields.Current.lce_own_viw_max_number, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);

      DetailsGroupDefinition _gUsers = cellDefinitionCollection.Add(this.ownerClass, this.executionOptionsClass, "users", Draritix.Producer.Data.DataContext.Current.Translations.fenladex_users, false, null);
      DetailsColumnDefinition _group5 = _gUsers.Add(ownerClass, this.executionOptionsClass);
      _group5.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLicensesVFields.Current.lce_users_eca_max_number,
                  null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      _group5.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLicensesVFields.Current.lce_users_qt_max_number, 
                  null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      _group5.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLicensesVFields.Current.lce_users_comp_max_number, 
                  null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      DetailsColumnDefinition _group6 = _gUsers.Add(ownerClass, this.executionOptionsClass);
      _group6.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLicensesVFields.Current.lce_users_studio_max_number,
                  null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      _group6.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLicensesVFields.Current.lce_users_max_number, 
                  null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);

      DetailsGroupDefinition _gDatabase = cellDefinitionCollection.Add(this.ownerClass, this.executionOptionsClass, "database", Draritix.Producer.Data.DataContext.Current.Translations.fenladex_database, false, null);
      DetailsColumnDefinition _group7 = _gDatabase.Add(ownerClass, this.executionOptionsClass);
      _group7.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLicensesVFields.Current.lce_db_purchase_order,
                  null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      _group7.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLicensesVFields.Current.lce_db_helpdesk_number,
                  null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      _group7.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLicensesVFields.Current.lce_db_license_description, 
                  null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      DetailsColumnDefinition _group8 = _gDatabase.Add(ownerClass, this.executionOptionsClass);
      _group8.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLicensesVFields.Current.lce_db_users_named_max_number, 
                  null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      _group8.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLicensesVFields.Current.lce_db_users_conc_max_number, 
                  null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);
      _group8.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLicensesVFields.Current.lce_db_cpu_max_number, 
                  null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null, null);

      return cellDefinitionCollection;
    }
    
    /// <summary>
    /// Retrieves the help topic key for this window.
    /// </summary>
    /// <returns>Help topic key.</returns>
    public override string HelpTopic 
    {
      get
      {
        return "fenladex_producer_license_details";
      }
    }
    
    /// <summary>
    /// Returns the title of this detail window.
    /// </summary>
    public override string Title 
    {
      get
      {
        return Draritix.Producer.Data.DataContext.Current.Translations.fenladex_server_license;
      }
    }  
  }
}
