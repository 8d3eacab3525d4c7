namespace Draritix.Business.Windows.Forms
{
  using Draritix.Basics;
  using Draritix.Business.Data;
  using Draritix.Business.Windows.Forms;
  using Draritix.Data;
  using Draritix.Producer.Windows.Forms;

  /// <summary>
  /// Liist with Article instances.
  /// </summary>
  public class ArticleList : Draritix.Producer.Windows.Forms.ListBase<BusArticlesRCollection, BusArticlesREntity, BusArticlesRFactory, BusArticlesRFields, BusArticlesRRelations, BusArticlesREntityInformation>
  {
    /// <summary>
    /// Gets the column definitions.
    /// </summary>
    /// <returns>Definition instance.</returns>
    protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
    {
      DisplayColumnDefinitionCollection returnValue = new DisplayColumnDefinitionCollection();

      // The partition column is added only while more than one partition is selected, so it always
      // comes first when shown and is absent with a single partition.
      if (CacheManager.Current.HasMultiplePartitionsSelected)
      {
        returnValue.Add(owner, executionOptions, BusArticlesRFields.Current.ate_partition);
      }

      // Column order here is the display order: code, description, then creation date.
      returnValue.Add(owner, executionOptions, BusArticlesRFields.Current.ate_code);
      returnValue.Add(owner, executionOptions, BusArticlesRFields.Current.ate_description);
      // The trailing "date" argument formats the creation column as a date; the two nulls leave
      // the other options at their defaults.
      returnValue.Add(owner, executionOptions, BusArticlesRFields.Current.ate_date_created, null, null, "date");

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
        // Returns null, so this list names no help topic of its own.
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
      // Each call returns a new summary form for the current article.
      return new ArticleSummaryForm(owner, executionOptions);
    }

    /// <summary>
    /// Creates an edit form for the current entity.
    /// </summary>
    /// <param name="owner">The invoking owner.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <returns>The created edit form.</returns>
    protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
    {
      // No add or edit form is created for articles; callers receive null.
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

        // The default layout sorts by id only, so rows appear in id order until the user changes
        // it.
        returnValue.AddSort(owner, executionOptions, BusArticlesRFields.Current.id);

        return returnValue;
      }
    }
  }
}
