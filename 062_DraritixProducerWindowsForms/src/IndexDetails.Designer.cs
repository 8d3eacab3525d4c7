namespace Draritix.Producer.Windows.Forms
{
  public class IndexDetails : DetailsBase<Draritix.Producer.Data.FenladexIndexesVCollection, Draritix.Producer.Data.FenladexIndexesVEntity, Draritix.Producer.Data.FenladexIndexesVFactory, Draritix.Producer.Data.FenladexIndexesVFields, Draritix.Producer.Data.FenladexIndexesVRelations, Draritix.Producer.Windows.Forms.FenladexIndexesVEntityInformation>
  {
    /// <summary>
    /// Retrieves the cell definitions of this detail window.
    /// </summary>
    /// <returns>Cell definitions.</returns>
    protected override DetailsCellDefinitionCollection GetCellDefinitions()
    {
      DetailsCellDefinitionCollection cellDefinitionCollection = new DetailsCellDefinitionCollection(this.ownerClass, this.executionOptionsClass);
      DetailsColumnDefinition _group = cellDefinitionCollection.DefaultGroup.Add(this.ownerClass, this.executionOptionsClass);
      _group.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexIndexesVFields.Current.tbe_code, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      _group.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexIndexesVFields.Current.apn_code, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      _group.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexIndexesVFields.Current.idx_name, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      _group.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexIndexesVFields.Current.idx_unique_flag, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      _group.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexIndexesVFields.Current.idx_create_flag, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      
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
        return "fenladex_producer_index_details";
      }
    }
    
  }
}
