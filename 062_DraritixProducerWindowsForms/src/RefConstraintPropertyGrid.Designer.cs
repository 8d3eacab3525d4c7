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
  /// Property grid for fenladex_ref_constraints_v representing a <see cref="FenladexRefConstraintsVEntity">fenladex_ref_constraints_v_entity</see>.
  /// </summary>
  public class RefConstraintPropertyGrid : PropertyGridBase<FenladexRefConstraintsVCollection, FenladexRefConstraintsVEntity, FenladexRefConstraintsVFactory, FenladexRefConstraintsVFields, FenladexRefConstraintsVRelations>
  {
    #region Member Variables

    private static PropertyCategoryDefinitionCollection cellDefinitions; // The static collection containing the definitions of the fields to show of the properties of the items of a certain type.

    #endregion

    #region Constructors

    static RefConstraintPropertyGrid()
    {
      // Create a new cellDefinitions collection for defining the displayed properties.
      cellDefinitions = new PropertyCategoryDefinitionCollection();

      // Set the displayProperties for the (default) 'General' property category.
      PropertyCategoryDefinition generalPropertyCategory = cellDefinitions.Add( GeneralCategoryName
                                                                              , DataContext.Current.TranslationKeys.fenladex_general
                                                                              );
      generalPropertyCategory.Add( FenladexRefConstraintsVFields.Current.rct_name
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
      generalPropertyCategory.Add( FenladexRefConstraintsVFields.Current.rct_role_code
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
      generalPropertyCategory.Add( FenladexRefConstraintsVFields.Current.rct_sorting_order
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
      generalPropertyCategory.Add( FenladexRefConstraintsVFields.Current.apn_from_code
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
      generalPropertyCategory.Add( FenladexRefConstraintsVFields.Current.tbe_from_code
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
      generalPropertyCategory.Add( FenladexRefConstraintsVFields.Current.tcn_from_name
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
      generalPropertyCategory.Add( FenladexRefConstraintsVFields.Current.rct_role_label_from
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
      generalPropertyCategory.Add( FenladexRefConstraintsVFields.Current.apn_to_code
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
      generalPropertyCategory.Add( FenladexRefConstraintsVFields.Current.tbe_to_code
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
      generalPropertyCategory.Add( FenladexRefConstraintsVFields.Current.tcn_to_name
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
      generalPropertyCategory.Add( FenladexRefConstraintsVFields.Current.rct_role_label_to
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
      generalPropertyCategory.Add( FenladexRefConstraintsVFields.Current.rct_create_flag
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
      generalPropertyCategory.Add( FenladexRefConstraintsVFields.Current.rct_display_flag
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
      generalPropertyCategory.Add( FenladexRefConstraintsVFields.Current.rct_documentation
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
    /// Initializes a new instance of the RefConstraintPropertyGrid class.
    /// </summary>
    public RefConstraintPropertyGrid()
      : base( cellDefinitions, "fenladex_ref_constraints_v" )
    {
    }

    #endregion

    #region Member Methods

    public override FenladexRefConstraintsVFactory Factory
    { get { return DataContext.Current.FenladexRefConstraintsVFactory; } }

    /// <summary>
    /// Default help topic for this document: REFERENCE_CONSTRAINTS_V
    /// </summary>
    public override string HelpTopic
    {
      get { return "REFERENCE_CONSTRAINTS_V"; }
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
      catch (Exception exition)
      {
        UtilityBase.Current.HandleUnexpectedException( exition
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

        UtilityBase.Current.IsUserPrivileged( "fenladex_ref_constraints_v"
                                            , out isPrivileged
                                            );
      }
      catch (Exception exithematic)
      {
        UtilityBase.Current.HandleUnexpectedException( exithematic
                                                     , false
                                                     , null
                                                     , false
                                                     );
      }
    }

    #endregion
  }
}
