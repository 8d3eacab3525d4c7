namespace Draritix.Producer.Windows.Forms
{
  public class LanguageDetails : DetailsBase<Draritix.Producer.Data.FenladexLanguagesVCollection, Draritix.Producer.Data.FenladexLanguagesVEntity, Draritix.Producer.Data.FenladexLanguagesVFactory, Draritix.Producer.Data.FenladexLanguagesVFields, Draritix.Producer.Data.FenladexLanguagesVRelations, Draritix.Producer.Windows.Forms.FenladexLanguagesVEntityInformation>
  {
    /// <summary>
    /// Retrieves the cell definitions of this detail window.
    /// </summary>
    /// <returns>Cell definitions.</returns>
    protected override DetailsCellDefinitionCollection GetCellDefinitions()
    {
      DetailsCellDefinitionCollection cellDefinitionCollection = new DetailsCellDefinitionCollection(this.ownerClass, this.executionOptionsClass);
      DetailsColumnDefinition _group = cellDefinitionCollection.DefaultGroup.Add(this.ownerClass, this.executionOptionsClass);
      _group.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLanguagesVFields.Current.lge_code, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      _group.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLanguagesVFields.Current.lge_description, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      _group.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLanguagesVFields.Current.lge_oracle_nls_date_format, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      _group.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLanguagesVFields.Current.lge_oracle_nls_numeric_chars, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      _group.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLanguagesVFields.Current.lge_oracle_nls_language, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      _group.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLanguagesVFields.Current.lge_oracle_nls_territory, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      _group.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexLanguagesVFields.Current.lge_documentation, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      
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
        return "fenladex_producer_language_details";
      }
    }
    
  }
}
