namespace Draritix.Producer.Windows.Forms
{
  public class InteractionDetails : DetailsBase<Draritix.Producer.Data.FenladexInteractionsVCollection, Draritix.Producer.Data.FenladexInteractionsVEntity, Draritix.Producer.Data.FenladexInteractionsVFactory, Draritix.Producer.Data.FenladexInteractionsVFields, Draritix.Producer.Data.FenladexInteractionsVRelations, Draritix.Producer.Windows.Forms.FenladexInteractionsVEntityInformation>
  {
    /// <summary>
    /// Retrieves the cell definitions of this detail window.
    /// </summary>
    /// <returns>Cell definitions.</returns>
    protected override DetailsCellDefinitionCollection GetCellDefinitions()
    {
      DetailsCellDefinitionCollection cellDefinitionCollection = new DetailsCellDefinitionCollection(this.ownerClass, this.executionOptionsClass);
      DetailsColumnDefinition _group = cellDefinitionCollection.DefaultGroup.Add(this.ownerClass, this.executionOptionsClass);
      _group.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexInteractionsVFields.Current.ian_logon_code, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      _group.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexInteractionsVFields.Current.ian_module, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      _group.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexInteractionsVFields.Current.ian_machine, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      _group.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexInteractionsVFields.Current.ian_query, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      _group.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexInteractionsVFields.Current.ian_action, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      _group.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexInteractionsVFields.Current.ian_interaction_number, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      _group.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexInteractionsVFields.Current.ian_time, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      _group.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexInteractionsVFields.Current.ian_last_transaction_number, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      _group.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexInteractionsVFields.Current.ian_sessionid, null, null, DetailsFieldOptions.None, null, null, null, null, null, null, null,null);
      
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
        return "fenladex_producer_interaction_details";
      }
    }
    
  }
}
