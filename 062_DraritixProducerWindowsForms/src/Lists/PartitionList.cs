/*
 * Shows partition records in a grid list built on the generic ListBase, using the partition view's
 * collection, entity, factory, fields and relations types. A static constructor builds one shared
 * set of columns: partition number, description and documentation. Every instance passes that set
 * and a translated plural caption to the base constructor. The summary and add/edit forms come
 * from the factory overrides. The title, help topic and icon come from property overrides.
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
  public class PartitionList:
    ListBase<Draritix.Producer.Data.FenladexPartitionsVCollection, 
                 Draritix.Producer.Data.FenladexPartitionsVEntity, 
                 Draritix.Producer.Data.FenladexPartitionsVFactory, 
                 Draritix.Producer.Data.FenladexPartitionsVFields,
                 Draritix.Producer.Data.FenladexPartitionsVRelations>
  {
    /// <summary>
    /// Shared by all instances and filled once by the static constructor, which the runtime runs
    /// before any instance constructor hands it to the base.
    /// </summary>
    private static ColumnDefinitionCollection columnDefinitions;

    #region Static constructor

    static PartitionList() 
    {
      columnDefinitions = new ColumnDefinitionCollection();
      columnDefinitions.Add(Draritix.Producer.Data.FenladexPartitionsVFields.Current.ptn_partition_number);
      columnDefinitions.Add(Draritix.Producer.Data.FenladexPartitionsVFields.Current.ptn_description);
      columnDefinitions.Add(Draritix.Producer.Data.FenladexPartitionsVFields.Current.ptn_documentation);
    }

    #endregion

    #region Constructor

    public PartitionList() : base( columnDefinitions, Draritix.Producer.Data.DataContext.Current.Translations.fenladex_ptn_plural )
    { }

    #endregion

    #region Property overrides

    public override string HelpTopic
    {
      get 
      {
        return "partitions";
      }
    }

    #endregion

    #region Child factory methods

    /// <summary>
    /// Each call returns a new summary form, so the base class never needs to know the concrete
    /// form type.
    /// </summary>
    protected override ISummaryBaseForm CreateSummaryForm()
    {
      return new PartitionSummaryForm();
    }

    protected override IDetailsEditBaseForm CreateAddEditForm()
    {
      return new PartitionEditForm();
    }
    #endregion

    #region Event handlers
    /// <summary>
    /// Any exception raised by the privilege query goes to the shared handler instead of escaping
    /// from document initialisation.
    /// </summary>
    protected override void InitializeDocument()
    {
      try
      {
        // Check authorization.
        bool granted;
        bool ok = UtilityBase.Current.IsUserPrivileged("ListPartitionSecurity", out granted);
        if(ok)
        {
        }
      }
      catch(Exception ex)
      {
        UtilityBase.Current.HandleUnexpectedException(ex);
      }
    }
    #endregion

    #region IListBase overrides


    public override System.Drawing.Image IconSmall
    {
      get 
      {
        // No small icon is supplied, so callers receive null.
        return null;
      }
    }
    #endregion

    #region Base overrides

    public override string BaseTitle
    {
      get
      {
        return Draritix.Producer.Data.DataContext.Current.Translations.fenladex_partitions;
      }
    }
    #endregion
  }
}
