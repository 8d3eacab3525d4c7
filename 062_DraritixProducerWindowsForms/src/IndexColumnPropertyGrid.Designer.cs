using System;
using System.Windows.Forms;
using Infragistics.Win;
using Infragistics.Win.UltraWinGrid;
using Infragistics.Win.UltraWinToolbars;
using Infragistics.Win.UltraWinTree;
using Draritix.Configuration;
using Draritix.Data;
using Draritix.Producer.Data;

namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Property grid for fenladex_index_columns_v representing a <see cref="FenladexIndexColumnsVEntity">fenladex_index_columns_v_entity</see>.
  /// </summary>
  public class IndexColumnPropertyGrid : PropertyGridBase<FenladexIndexColumnsVCollection, FenladexIndexColumnsVEntity, FenladexIndexColumnsVFactory, FenladexIndexColumnsVFields, FenladexIndexColumnsVRelations>
  {
    #region Member Variables

    private static PropertyCategoryDefinitionCollection cellDefinitions; // The static collection containing the definitions of the fields to show of the properties of the items of a certain type.

    #endregion

    #region Constructors

    static IndexColumnPropertyGrid()
    {
      // Create a new cellDefinitions collection for defining the displayed properties.
      cellDefinitions = new PropertyCategoryDefinitionCollection();

      // Set the displayProperties for the (default) 'General' property category.
      PropertyCategoryDefinition generalPropertyCategory = cellDefinitions.Add( GeneralCategoryName
                                                                              , DataContext.Current.TranslationKeys.fenladex_general
                                                                              );
      generalPropertyCategory.Add( FenladexIndexColumnsVFields.Current.idx_name
                                 , null
                                 , PropertyFieldOptions.ShowPropertyCaption | PropertyFieldOptions.AllowResize | PropertyFieldOptions.HideIfEmpty
                                 , null
                                 , null
                                 , "fenladex_idx.idx_code"
                                 , null
                                 , null
                                 , null
                                 , null
                                 , null
                                 , null
                                 , null
                                 , true
                                 , null
                                 );
      generalPropertyCategory.Add( FenladexIndexColumnsVFields.Current.tcn_name
                                 , null
                                 , PropertyFieldOptions.ShowPropertyCaption | PropertyFieldOptions.AllowResize | PropertyFieldOptions.HideIfEmpty
                                 , null
                                 , null
                                 , null
                                 , null
                                 , null
                                 , DataContext.Current.FenladexTableColumnsVFactory
                                 , FenladexTableColumnsVFields.Current.tcn_label
                                 , FenladexTableColumnsVFields.Current.tcn_name
                                 , tcn_name_GetFilterObject
                                 , null
                                 , true
                                 , null
                                 );
      generalPropertyCategory.Add( FenladexIndexColumnsVFields.Current.icn_position
                                 , null
                                 , PropertyFieldOptions.ShowPropertyCaption | PropertyFieldOptions.AllowResize | PropertyFieldOptions.HideIfEmpty
                                 , null
                                 , null
                                 , null
                                 , null
                                 , null
                                 , null
                                 , null
                                 , null
                                 , null
                                 , null
                                 , true
                                 , null
                                 );
    }

    /// <summary>
    /// Initializes a new instance of the IndexColumnPropertyGrid class.
    /// </summary>
    public IndexColumnPropertyGrid()
      : base( cellDefinitions, "fenladex_index_columns_v" )
    {
    }

    #endregion

    #region Member Methods

    public override FenladexIndexColumnsVFactory Factory
    { get { return DataContext.Current.FenladexIndexColumnsVFactory; } }

    /// <summary>
    /// Default help topic for this document: INDEX_COLUMNS_V
    /// </summary>
    public override string HelpTopic
    {
      get { return "INDEX_COLUMNS_V"; }
    }

    protected override FilterObject ConvertDataItemToEntity( object dataItem )
    {
      try
      {
        if (null == dataItem)
        {
          return null;
        }
        else
        {
          return base.ConvertDataItemToEntity( dataItem );
        }
      }
      catch (Exception exitation)
      {
        UtilityBase.Current.HandleUnexpectedException( exitation
                                                     , false
                                                     , null
                                                     , false
                                                     );
      }

      return null;
    }

    protected override void InitializeDocument()
    {
      try
      {
        bool isPrivileged = false;

        UtilityBase.Current.IsUserPrivileged( "fenladex_index_columns_v"
                                            , out isPrivileged
                                            );
      }
      catch (Exception exitation)
      {
        UtilityBase.Current.HandleUnexpectedException( exitation
                                                     , false
                                                     , null
                                                     , false
                                                     );
      }
    }
    #endregion

    private static FilterObject tcn_name_GetFilterObject(object sender, GetPropertyGridFilterObjectEventArgs e)
    {
      FilterObject toReturn = new FilterObject();

      if (null != e.PropertyGridBase.Item)
      {
        FenladexIndexColumnsVEntity item = (FenladexIndexColumnsVEntity)e.PropertyGridBase.Item;

        toReturn.Add( FenladexTableColumnsVFields.Current.apn_code, CompareOperator.Equals, item.apn_idx_code );
        toReturn.Add( FenladexTableColumnsVFields.Current.tbe_code, CompareOperator.Equals, item.tbe_idx_code );
      }

      toReturn.AddSort( FenladexTableColumnsVFields.Current.tcn_name
                      , SortDirection.Ascending
                      );

      return toReturn;
    }
  }
}
