namespace Draritix.Business.Windows.Forms
{
  using Draritix.Basics;
  using Draritix.Business.Data;
  using Draritix.Business.Windows.Forms;
  using Draritix.Data;
  using Draritix.Producer;
  using Draritix.Producer.Windows.Forms;
  using System;

  /// <summary>
  /// Liist with CostUnit instances.
  /// </summary>
  public class CostUnitList : Draritix.Producer.Windows.Forms.ListBase<BusCostUnitsRCollection, BusCostUnitsREntity, BusCostUnitsRFactory, BusCostUnitsRFields, BusCostUnitsRRelations, BusCostUnitsREntityInformation>, IDataSourceEntityToCollection<BusPartitionsRCollection, BusPartitionsREntity, BusPartitionsRFactory, BusPartitionsRFields, BusPartitionsRRelations>
  {
    /// <summary>
    /// Gets the column definitions.
    /// </summary>
    /// <returns>Definition instance.</returns>
    protected override DisplayColumnDefinitionCollection GetColumnDefinitions()
    {
      DisplayColumnDefinitionCollection returnValue = new DisplayColumnDefinitionCollection();

      // The partition column is shown only while several partitions are selected, and then it is
      // the first column.
      if (CacheManager.Current.HasMultiplePartitionsSelected)
      {
        returnValue.Add(owner, executionOptions, BusCostUnitsRFields.Current.cut_partition);
      }

      returnValue.Add(owner, executionOptions, BusCostUnitsRFields.Current.cut_code);
      returnValue.Add(owner, executionOptions, BusCostUnitsRFields.Current.cut_name);
      // The trailing "date" argument formats the creation column as a date; the two nulls keep the
      // other options at their defaults.
      returnValue.Add(owner, executionOptions, BusCostUnitsRFields.Current.cut_date_created, null, null, "date");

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
      return new CostUnitSummaryForm(owner, executionOptions);
    }

    /// <summary>
    /// Creates an edit form for the current entity.
    /// </summary>
    /// <param name="owner">The invoking owner.</param>
    /// <param name="executionOptions">The execution options.</param>
    /// <returns>The created edit form.</returns>
    protected override IDetailsEditBaseForm CreateAddEditForm(GlobalState owner, ExecutionOptions executionOptions)
    {
      // No add or edit form is created for cost units; callers receive null.
      return null;
    }

    /// <summary>
    /// Sets the data source.
    /// </summary>
    /// <param name="entity">The entity.</param>
    /// <param name="relation">The relation path on which the entity resulted.</param>
    /// <param name="dataItem">The data item.</param>
    public void SetDataSource(BusPartitionsREntity entity, EntityRelation relation = null, object dataItem = null)
    {
      // Binding to a partition goes through the base SetDataSourceObject; exceptions are reported
      // via the error helper and are not rethrown.
      try
      {
        SetDataSourceObject(entity, relation, dataItem);
      }
      catch(Exception exception)
      {
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
      }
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

        // The default layout sorts by id only.
        returnValue.AddSort(owner, executionOptions, BusCostUnitsRFields.Current.id);

        return returnValue;
      }
    }

    /// <summary>
    /// Converts the specified entity into a filter on the current entity collection.
    /// </summary>
    /// <param name="source">Source entity</param>
    /// <returns>Query object to filter current entity collection with.</returns>
    public QueryObject Convert(BusPartitionsREntity source)
    {
      try
      {
        // A null partition yields null, so callers can tell "no partition" from a filter.
        if (source == null)
        {
          return null;
        }

        // A partition without an id also yields null, since there is no key to filter on.
        if(source.id == null)
        {
          return null;
        }

        // The query object returned here keeps the cost units of this partition alone.
        QueryObject returnValue = new QueryObject();

        returnValue.AddFilter(owner, executionOptions, BusCostUnitsRFields.Current.cut_partition, CompareOperator.Equals, source.ptn_code);

        return returnValue;
      }
      catch(Exception exception)
      {
        // After an exception is reported, execution falls through to the final return, so failures
        // also yield null.
        ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, exception);
      }

      return null;
    }
  }
}
