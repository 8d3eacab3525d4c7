namespace Draritix.Business.Windows.Forms
{
  using Draritix.Basics;
  using Draritix.Business.Data;
  using Draritix.Business.Windows.Forms;
  using Draritix.Data;
  using Draritix.Producer.Windows.Forms;

  /// <summary>
  /// Liist with Document instances.
  /// </summary>
  public class DocumentList : Draritix.Producer.Windows.Forms.ListBase<BusDocumentsRCollection, BusDocumentsREntity, BusDocumentsRFactory, BusDocumentsRFields, BusDocumentsRRelations, BusDocumentsREntityInformation>
  {
    /// <summary>
    /// Gets the column definitions.
    /// </summary>
    /// <returns>Definition instance.</returns>
    protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
    {
      DisplayColumnDefinitionCollection returnValue = new DisplayColumnDefinitionCollection();

      // The partition column is shown only while several partitions are selected, and then it is
      // placed first.
      if (CacheManager.Current.HasMultiplePartitionsSelected)
      {
        returnValue.Add(owner, executionOptions, BusDocumentsRFields.Current.dct_partition);
      }

      // Documents use the shared code field and show the original file name where the other lists
      // show a description or name.
      returnValue.Add(owner, executionOptions, BusDocumentsRFields.Current.code);
      returnValue.Add(owner, executionOptions, BusDocumentsRFields.Current.dct_original_filename);
      // The trailing "date" argument formats the creation column as a date; the two nulls keep the
      // other options at their defaults.
      returnValue.Add(owner, executionOptions, BusDocumentsRFields.Current.dct_date_created, null, null, "date");

      return returnValue;
    }

    /// <summary>
    /// Gets the help topic needed to explain this window and optionally also its sub windows.
    /// </summary>
    /// <value>The help topic name.</value>
    public override string HelpTopic
    {
      get
      {
        return null;
      }
    }

    /// <summary>
    /// Creates a summary form for the current entity.
    /// </summary>
    /// <param name="owner">The invoking owner.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <returns>The created summary form.</returns>
    protected override ISummaryBaseForm CreateSummaryForm(GlobalState owner, ExecutionOptions executionOptions)
    {
      return new DocumentSummaryForm(owner, executionOptions);
    }

    /// <summary>
    /// Creates an edit form for the current entity.
    /// </summary>
    /// <param name="owner">The invoking owner.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <returns>The created edit form.</returns>
    protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
    {
      // No add or edit form is created for documents; callers receive null.
      return null;
    }

    /// <summary>
    /// Gets the default layout.
    /// </summary>
    /// <value>The default layout.</value>
    public override QueryObject DefaultQueryObject
    {
      get
      {
        QueryObject returnValue = new QueryObject();

        // The default layout sorts by id only, so documents appear in id order until the user
        // re-sorts.
        returnValue.AddSort(owner, executionOptions, BusDocumentsRFields.Current.id);

        return returnValue;
      }
    }
  }
}
