/*
 * A list control for general ledger account rows that can be driven by a partition record.
 * GetColumnDefinitions sets the grid columns, DefaultQueryObject orders rows by account code, and
 * CreateSummaryForm supplies the per-row summary window. SetDataSource hands a partition entity to
 * the base list. Convert turns a partition into a query that filters accounts on that partition's
 * code. SetDataSource and Convert both report exceptions through the application error helper
 * instead of letting them reach the caller, and Convert then returns null.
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
  /// <summary>
  /// Implementing the partition-to-collection interface lets a partition entity act as this list's
  /// data source, with Convert supplying the matching account query.
  /// </summary>
  public class GlAccountList: Draritix.Producer.Windows.Forms.ListBase<Draritix.Business.Data.BusGlAccountsRCollection, Draritix.Business.Data.BusGlAccountsREntity, Draritix.Business.Data.BusGlAccountsRFactory, Draritix.Business.Data.BusGlAccountsRFields, Draritix.Business.Data.BusGlAccountsRRelations, BusGlAccountsREntityInformation>, Draritix.Producer.Windows.Forms.IDataSourceEntityToCollection<Draritix.Business.Data.BusPartitionsRCollection, Draritix.Business.Data.BusPartitionsREntity, Draritix.Business.Data.BusPartitionsRFactory, Draritix.Business.Data.BusPartitionsRFields, Draritix.Business.Data.BusPartitionsRRelations>, Draritix.Producer.Windows.Forms.IGenericUIComponent, Draritix.Producer.Windows.Forms.IEventHandlerHelper
  {
    
    /// <summary>
    /// Columns are added in display order. With several partitions selected, the grid gets 18
    /// columns with the partition first. Otherwise it gets the 17 columns from account code through
    /// vce_name.
    /// </summary>
    protected override Draritix.Producer.Windows.Forms.DisplayColumnDefinitionCollection GetColumnDefinitions() {

      Draritix.Producer.Windows.Forms.DisplayColumnDefinitionCollection result = new Draritix.Producer.Windows.Forms.DisplayColumnDefinitionCollection();

      // The partition column is added only when the cache reports more than one selected
      // partition.
      if (CacheManager.Current.HasMultiplePartitionsSelected)
      {
        result.Add(owner, executionOptions, BusGlAccountsRFields.Current.gat_partition);
      }
      result.Add(owner, executionOptions, BusGlAccountsRFields.Current.gat_code);
      result.Add(owner, executionOptions, BusGlAccountsRFields.Current.gat_name);
      result.Add(owner, executionOptions, BusGlAccountsRFields.Current.gat_blocked_flag);
      result.Add(owner, executionOptions, BusGlAccountsRFields.Current.gat_compress_flag);
      result.Add(owner, executionOptions, BusGlAccountsRFields.Current.gat_short_name);
      result.Add(owner, executionOptions, BusGlAccountsRFields.Current.gat_balance_side_ind);
      result.Add(owner, executionOptions, BusGlAccountsRFields.Current.gat_balance_type_ind);
      result.Add(owner, executionOptions, BusGlAccountsRFields.Current.gat_type_ind);
      result.Add(owner, executionOptions, BusGlAccountsRFields.Current.gat_reporting_group);
      result.Add(owner, executionOptions, BusGlAccountsRFields.Current.gat_use_cut_ind);
      result.Add(owner, executionOptions, BusGlAccountsRFields.Current.gat_use_cce_ind);
      result.Add(owner, executionOptions, BusGlAccountsRFields.Current.cce_default_code);
      result.Add(owner, executionOptions, BusGlAccountsRFields.Current.cce_default_name);
      result.Add(owner, executionOptions, BusGlAccountsRFields.Current.cut_default_code);
      result.Add(owner, executionOptions, BusGlAccountsRFields.Current.cut_default_name);
      result.Add(owner, executionOptions, BusGlAccountsRFields.Current.vce_code);
      result.Add(owner, executionOptions, BusGlAccountsRFields.Current.vce_name);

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
      // Each call builds a new summary form from the owner and options passed in, not from this
      // list's own fields.
      return new GlAccountSummaryForm(owner, executionOptions);
    }

    protected override Draritix.Producer.Windows.Forms.IDetailsEditBaseForm CreateAddEditForm(Draritix.Basics.GlobalState owner, Draritix.Basics.ExecutionOptions executionOptions)
    {
      // No add or edit form is supplied, so the base list receives null here.
      return null;
    }

    public void SetDataSource(BusPartitionsREntity entity, Draritix.Data.EntityRelation relation = null, object dataItem = null)
    {
      try
      {
        // An exception from the base call is reported and swallowed, so the caller does not see
        // the failure.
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
        // Building on the base default query when there is one keeps its existing filters and
        // sorts. The account-code sort is appended after them.
        Draritix.Data.QueryObject result = base.DefaultQueryObject ?? new Draritix.Data.QueryObject();

        result.AddSort(owner, executionOptions, BusGlAccountsRFields.Current.gat_code);

        return result;
      }
    }

    public Draritix.Data.QueryObject Convert(BusPartitionsREntity source)
    {
      try
      {
        if (source == null)
        {
          return null;
        }

        // Only id is tested here, while the filter below compares against ptn_code. A partition
        // that has an id therefore always yields a query, whatever its code holds.
        if (source.id == null)
        {
          return null;
        }

        // The query keeps the accounts of this partition alone.
        Draritix.Data.QueryObject result = new Draritix.Data.QueryObject();

        result.AddFilter(owner, executionOptions, BusGlAccountsRFields.Current.gat_partition, CompareOperator.Equals, source.ptn_code);

        return result;
      }
      catch (Exception e)
      {
        // After reporting the exception, control falls through to the final return, so the caller
        // gets null just as it would for a missing partition.
        Draritix.Producer.ApplicationErrorHelper.HandleUnexpectedException(owner, executionOptions, null, e);
      }

      return null;
    }
  }
}
