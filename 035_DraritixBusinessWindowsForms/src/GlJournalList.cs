/*
 * A list control for general ledger journal rows, with the same structure as the account list. It
 * defines the grid columns, a default query sorted by id, and a summary form per row.
 * SetDataSource passes a partition entity to the base list. Convert turns a partition into a query
 * filtered on the journal partition code. Exceptions in SetDataSource and Convert go to the
 * application error helper, and Convert then returns null.
 */
using System;
using System.CodeDom.Compiler;
using System.Data.SqlTypes;
using Draritix.Business.Data;
using Draritix.Business.Windows.Forms.Properties;
using Draritix.Data;
using Draritix.Producer;
using Draritix.Windows.Forms;
using Draritix.Producer.Windows.Forms;
using Draritix.Basics;

using System.Windows.Forms;


namespace Draritix.Business.Windows.Forms
{
  public class GlJournalList: Draritix.Producer.Windows.Forms.ListBase<Draritix.Business.Data.BusGlJournalsRCollection, Draritix.Business.Data.BusGlJournalsREntity, Draritix.Business.Data.BusGlJournalsRFactory, Draritix.Business.Data.BusGlJournalsRFields, Draritix.Business.Data.BusGlJournalsRRelations, BusGlJournalsREntityInformation>, Draritix.Producer.Windows.Forms.IDataSourceEntityToCollection<Draritix.Business.Data.BusPartitionsRCollection, Draritix.Business.Data.BusPartitionsREntity, Draritix.Business.Data.BusPartitionsRFactory, Draritix.Business.Data.BusPartitionsRFields, Draritix.Business.Data.BusPartitionsRRelations>, Draritix.Producer.Windows.Forms.IGenericUIComponent, Draritix.Producer.Windows.Forms.IEventHandlerHelper
  {
    
    /// <summary>
    /// The grid shows four columns when several partitions are selected, with the partition first.
    /// Otherwise it shows three: code, name and creation date.
    /// </summary>
    protected override Draritix.Producer.Windows.Forms.DisplayColumnDefinitionCollection GetColumnDefinitions() {

      Draritix.Producer.Windows.Forms.DisplayColumnDefinitionCollection result = new Draritix.Producer.Windows.Forms.DisplayColumnDefinitionCollection();

      if (CacheManager.Current.HasMultiplePartitionsSelected)
      {
        result.Add(owner, executionOptions, BusGlJournalsRFields.Current.gjl_partition);
      }
      result.Add(owner, executionOptions, BusGlJournalsRFields.Current.gjl_code);
      result.Add(owner, executionOptions, BusGlJournalsRFields.Current.gjl_name);
      // This is the only column given extra arguments; it passes two nulls and the "date" string
      // to the collection's Add.
      result.Add(owner, executionOptions, BusGlJournalsRFields.Current.gjl_date_created, null, null, "date");

      return result;
    }

    public override string HelpTopic
    {
      get
      {
        return null;
      }
    }

    protected override Draritix.Producer.Windows.Forms.ISummaryBaseForm CreateSummaryForm(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      // A new summary form is created on every call, bound to the owner and options passed in.
      return new GlJournalSummaryForm(owner, executionOptions);
    }

    protected override Draritix.Producer.Windows.Forms.IDetailsEditBaseForm CreateAddEditForm(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      // No add or edit form is supplied for journals.
      return null;
    }

    public void SetDataSource(BusPartitionsREntity entity, Draritix.Data.EntityRelation relation = null, object dataItem = null)
    {
      try
      {
        // Failures while binding the partition are reported and swallowed rather than rethrown.
        this.SetDataSourceObject(entity, relation, dataItem);
      }
      catch (Exception e)
      {
        Draritix.Producer.ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
      }
    }

    public override Draritix.Data.QueryObject DefaultQueryObject
    {
      get
      {
        // The base default query is ignored and a fresh one is built, so any base filters or sorts
        // are not carried into the journal list.
        Draritix.Data.QueryObject result = new Draritix.Data.QueryObject();

        result.AddSort(owner, executionOptions, BusGlJournalsRFields.Current.id);

        return result;
      }
    }

    public Draritix.Data.QueryObject Convert(BusPartitionsREntity source)
    {
      try
      {
        // A null partition, or one without an id, gives a null query. Otherwise the query keeps the
        // journals of this partition alone.
        if (source == null)
        {
          return null;
        }

        if (source.id == null)
        {
          return null;
        }

        var result = new Draritix.Data.QueryObject();

        // The null check above tests id, but the filter compares gjl_partition with the
        // partition's ptn_code.
        result.AddFilter(owner, executionOptions, BusGlJournalsRFields.Current.gjl_partition, CompareOperator.Equals, source.ptn_code);

        return result;
      }
      catch (Exception e)
      {
        Draritix.Producer.ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
      }

      // This final return is reached only after an exception has been reported.
      return null;
    }
  }
}
