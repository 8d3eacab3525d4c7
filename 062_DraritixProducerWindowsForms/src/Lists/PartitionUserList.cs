/*
 * Shows the links between partitions and users in a grid list on the generic ListBase, with a
 * static set of five columns shared by all instances. The list can be bound to a parent.
 * SetDataSource takes either a partition or a user entity and forwards it, with an optional
 * relation and data item, to the base SetDataSourceObject. The two Convert overloads turn such a
 * parent into a FilterObject that selects rows by the parent's id and sorts by partition number,
 * then user name. They return null when there is no parent or no id.
 */
using System;
using System.Drawing;
using Infragistics.Win.UltraWinToolbars;
using Draritix.Data;
using Draritix.Data.Querying;
using Draritix.Producer.ExcelIntegration;
using Draritix.Producer.ExcelIntegration.RefreshBulkTask;
using Draritix.Windows.Forms;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms.Lists
{
  public class PartitionUserList:
    ListBase<Draritix.Producer.Data.FenladexPartitionUsersVCollection, 
                 Draritix.Producer.Data.FenladexPartitionUsersVEntity, 
                 Draritix.Producer.Data.FenladexPartitionUsersVFactory, 
                 Draritix.Producer.Data.FenladexPartitionUsersVFields,
                 Draritix.Producer.Data.FenladexPartitionUsersVRelations>
  {
    /// <summary>
    /// Holds the five column definitions added in the static constructor; every instance passes
    /// this same collection to the base.
    /// </summary>
    private static ColumnDefinitionCollection columnDefinitions;

     #region Static constructor

    static PartitionUserList() 
    {
      columnDefinitions = new ColumnDefinitionCollection();
      columnDefinitions.Add(Draritix.Producer.Data.FenladexPartitionUsersVFields.Current.ptn_partition_number);
      columnDefinitions.Add(Draritix.Producer.Data.FenladexPartitionUsersVFields.Current.usr_code);
      columnDefinitions.Add(Draritix.Producer.Data.FenladexPartitionUsersVFields.Current.usr_logon_code);
      columnDefinitions.Add(Draritix.Producer.Data.FenladexPartitionUsersVFields.Current.usr_name);
      columnDefinitions.Add(Draritix.Producer.Data.FenladexPartitionUsersVFields.Current.pur_documentation);
    }

    #endregion

    #region Constructor

    /// <summary>
    /// The caption is the translated plural name for partition users; the column set already exists
    /// because the static constructor runs first.
    /// </summary>
    public PartitionUserList() : base( columnDefinitions, Draritix.Producer.Data.DataContext.Current.Translations.fenladex_puser_plural )
    { }

    #endregion

    #region Property overrides

    public override string HelpTopic
    {
      get 
      {
        return "PartitionUsers";
      }
    }

    #endregion

    #region Child factory methods

    protected override ISummaryBaseForm CreateSummaryForm()
    {
      return new PartitionUserSummaryForm();
    }

    protected override IDetailsEditBaseForm CreateAddEditForm()
    {
      return new PartitionUserEditForm();
    }
    #endregion

    #region Public methods

    /// <summary>
    /// Bind this list to the datsource of the passed parameter.
    /// </summary>
    /// <param name="partition"></param>
    /// <param name="relation"></param>
    /// <param name="dataItem"></param>
    public void SetDataSource(Draritix.Producer.Data.FenladexPartitionsVEntity partition, EntityRelation relation = null , object dataItem = null)
    {
      try
      {
        // The relation and data item default to null and are forwarded unchanged; this overload
        // and the user overload differ only in the parent type.
        this.SetDataSourceObject(partition, relation, dataItem);
      }
      catch(Exception ex)
      {
        // Binding failures are reported through the shared handler and not rethrown, so the caller
        // gets no exception.
        UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }

    /// <summary>
    /// Bind this list to the datsource of the passed parameter.
    /// </summary>
    /// <param name="user"></param>
    /// <param name="relation"></param>
    /// <param name="dataItem"></param>
    public void SetDataSource(FenladexUsersVEntity user, EntityRelation relation = null , object dataItem = null)
    {
      try
      {
        this.SetDataSourceObject(user, relation, dataItem);
      }
      catch(Exception ex)
      {
        UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }


    /// <summary>
    /// Convert the passed object to an Draritix.Data.FilterObject instance.
    /// </summary>
    /// <param name="source">Object to convert.</param>
    /// <returns>Draritix.Data.FilterObject instance or null in case of a NULL value.</returns>
    public FilterObject Convert(FenladexPartitionsVEntity source)
    {
      if (source == null)
      {
        return null;
      }

      // A partition without an id gives no filter, the same result as a null source.
      if (!source.ptn_id.HasValue)
      {
        return null;
      }

      var result = new FilterObject();
      // Adds one condition, ptn_id equals the source's ptn_id, joined with And; a partition whose
      // ptn_id is 7 leaves only rows whose ptn_id is 7.
      result.Add(Draritix.Producer.Data.FenladexPartitionUsersVFields.Current.ptn_id, CompareOperator.Equals, source.ptn_id, null, LogicalOperator.And, EquationOperation.None);
      // All filtered rows share one partition, so the partition-number sort ties and the rows end
      // up ordered by user name.
      result.AddSort(Draritix.Producer.Data.FenladexPartitionUsersVFields.Current.ptn_partition_number);
      result.AddSort(Draritix.Producer.Data.FenladexPartitionUsersVFields.Current.usr_name);
      return result;
    }

    /// <summary>
    /// Convert the passed object to an Draritix.Data.FilterObject instance.
    /// </summary>
    /// <param name="source">Object to convert.</param>
    /// <returns>Draritix.Data.FilterObject instance or null in case of a NULL value.</returns>
    public FilterObject Convert(FenladexUsersVEntity source)
    {
      if (source == null)
      {
        return null;
      }

      // The same null rule as the partition overload: a user without usr_id gives no filter.
      if (!source.usr_id.HasValue)
      {
        return null;
      }

      var result = new FilterObject();
      // Keeps rows whose usr_id equals the user's id; for usr_id 12 only entries for that user
      // remain. The field object comes from the application users view fields.
      result.Add(Draritix.Producer.Data.FenladexApplicationUsersVFields.Current.usr_id, CompareOperator.Equals, source.usr_id, null, LogicalOperator.And, EquationOperation.None);
      // One user can appear under several partitions, so here the partition-number sort decides
      // the row order and the user-name sort only breaks ties.
      result.AddSort(Draritix.Producer.Data.FenladexPartitionUsersVFields.Current.ptn_partition_number);
      result.AddSort(Draritix.Producer.Data.FenladexPartitionUsersVFields.Current.usr_name);
      return result;
    }

    #endregion

    #region Event handlers
    protected override void InitializeDocument()
    {
      try
      {
        // Check authorization.
        bool granted;
        bool ok = UtilityBase.Current.IsUserPrivileged("ListPartitionUserSecurity", out granted);
        if(ok)
        {
        }
      }
      catch(Exception ex)
      {
        // Any exception raised by the privilege query goes to the shared handler instead of
        // escaping from document initialisation.
        UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }
    #endregion

    #region IListBase overrides


    public override System.Drawing.Image IconSmall
    {
      get 
      {
        return null;
      }
    }
    #endregion

    #region Base overrides

    public override string BaseTitle
    {
      get
      {
        return Draritix.Producer.Data.DataContext.Current.Translations.fenladex_partition_users;
      }
    }
    #endregion
  }
}
