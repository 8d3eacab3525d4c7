/*
 * Defines a property grid for fenladex_ref_constraints_v rows. The static constructor builds one
 * "general" category of fourteen fields a single time per type. Each instance passes that shared
 * collection and the view name to PropertyGridBase. Factory reads the entity factory from the
 * current DataContext on every access. Data items are converted through the base class, and both
 * null input and a caught exception yield null. Document initialization queries the user's
 * privilege for the view name, and any failure is routed to UtilityBase's exception handler.
 */
using System;
using System.Linq;

namespace Draritix.Producer.Windows.Forms 
{
  /// <summary>
  /// Property grid to edit Draritix Producer fenladex_ref_constraints_v entities.
  /// </summary> 
  public class RefConstraintVvRPropertyGrid 
     : PropertyGridBase<Draritix.Producer.Data.FenladexRefConstraintsVCollection, Draritix.Producer.Data.FenladexRefConstraintsVEntity, Draritix.Producer.Data.FenladexRefConstraintsVFactory, Draritix.Producer.Data.FenladexRefConstraintsVFields, Draritix.Producer.Data.FenladexRefConstraintsVRelations>
  {

     /// <summary>
     /// Assigned only in the static constructor and read by every instance constructor, so all
     /// grids of this type share one set of category and field definitions.
     /// </summary>
     static private PropertyCategoryDefinitionCollection cellDefinitions;

     /// <summary>
     /// Construct main property grid singleton.
     /// </summary>
     static RefConstraintVvRPropertyGrid()
     {
        // The static constructor runs once, before the first instance or static member use, so
        // this collection is filled before any constructor passes it to the base.
        cellDefinitions = new PropertyCategoryDefinitionCollection();

        // Same general category as the translation grid: caption from embedded resource 32899 and
        // the fenladex_general translation key.
        var generalCategoryDefinition = cellDefinitions.Add(Lookups.EmbeddedStringReader.GetResourceString(32899), Draritix.Producer.Data.DataContext.Current.TranslationKeys.fenladex_general);

        // Fields are added in this sequence: name, role code and sorting order, then the from-side
        // code, name and label fields, then the matching to-side fields, then flags and
        // documentation. Each of the fourteen uses HideRowDescription.
        generalCategoryDefinition.Add(Draritix.Producer.Data.FenladexRefConstraintsVFields.Current.rct_name,
                       options: Windows.Forms.PropertyFieldOptions.HideRowDescription);

        generalCategoryDefinition.Add(Draritix.Producer.Data.FenladexRefConstraintsVFields.Current.rct_role_code,
                       options: Windows.Forms.PropertyFieldOptions.HideRowDescription);

        generalCategoryDefinition.Add(Draritix.Producer.Data.FenladexRefConstraintsVFields.Current.rct_sorting_order,
                       options: Windows.Forms.PropertyFieldOptions.HideRowDescription);

        generalCategoryDefinition.Add(Draritix.Producer.Data.FenladexRefConstraintsVFields.Current.apn_from_code,
                       options: Windows.Forms.PropertyFieldOptions.HideRowDescription);

        generalCategoryDefinition.Add(Draritix.Producer.Data.FenladexRefConstraintsVFields.Current.tbe_from_code,
                       options: Windows.Forms.PropertyFieldOptions.HideRowDescription);

        generalCategoryDefinition.Add(Draritix.Producer.Data.FenladexRefConstraintsVFields.Current.tcn_from_name,
                       options: Windows.Forms.PropertyFieldOptions.HideRowDescription);

        generalCategoryDefinition.Add(Draritix.Producer.Data.FenladexRefConstraintsVFields.Current.rct_role_label_from,
                       options: Windows.Forms.PropertyFieldOptions.HideRowDescription);

        generalCategoryDefinition.Add(Draritix.Producer.Data.FenladexRefConstraintsVFields.Current.apn_to_code,
                       options: Windows.Forms.PropertyFieldOptions.HideRowDescription);

        generalCategoryDefinition.Add(Draritix.Producer.Data.FenladexRefConstraintsVFields.Current.tbe_to_code,
                       options: Windows.Forms.PropertyFieldOptions.HideRowDescription);

        generalCategoryDefinition.Add(Draritix.Producer.Data.FenladexRefConstraintsVFields.Current.tcn_to_name,
                       options: Windows.Forms.PropertyFieldOptions.HideRowDescription);

        generalCategoryDefinition.Add(Draritix.Producer.Data.FenladexRefConstraintsVFields.Current.rct_role_label_to,
                       options: Windows.Forms.PropertyFieldOptions.HideRowDescription);

        generalCategoryDefinition.Add(Draritix.Producer.Data.FenladexRefConstraintsVFields.Current.rct_create_flag,
                       options: Windows.Forms.PropertyFieldOptions.HideRowDescription);

        generalCategoryDefinition.Add(Draritix.Producer.Data.FenladexRefConstraintsVFields.Current.rct_display_flag,
                       options: Windows.Forms.PropertyFieldOptions.HideRowDescription);

        generalCategoryDefinition.Add(Draritix.Producer.Data.FenladexRefConstraintsVFields.Current.rct_documentation,
                       options: Windows.Forms.PropertyFieldOptions.HideRowDescription);

     }

     /// <summary>
     /// Default constructor.
     /// </summary>
     public RefConstraintVvRPropertyGrid()
        : base(cellDefinitions, "fenladex_ref_constraints_v")
     {
     }

     /// <summary>
     /// Instance of the factory for the fenladexRefConstraintsV entity.
     /// </summary>
     public override Draritix.Producer.Data.FenladexRefConstraintsVFactory Factory
     {
        // The factory is not cached here, so a change of DataContext.Current is picked up on the
        // next read.
        get
        {
           return Draritix.Producer.Data.DataContext.Current.FenladexRefConstraintsVFactory;
        }
     }

     /// <summary>
     /// Topic to display help about/
     /// </summary>
     public override string HelpTopic
     {
        get
        {
           // The help topic is a fixed string, the same one TranslationPropertyGrid returns.
           return "Base data model";
        }
     }

     /// <summary>
     /// Convert a data item from the SmartList into a filter entity.
     /// </summary>
     /// <param name="dataItem">Data item to convert to a filter entity.</param>
     protected override Draritix.Data.FilterObject ConvertDataItemToEntity(object dataItem)
     {
        // Wrapping the base call keeps conversion errors from propagating to the caller, which
        // receives null instead.
        try
        {
           // A null item returns null before the base conversion is reached.
           if (dataItem == null)
           {
              return null;
           }

           return base.ConvertDataItemToEntity(dataItem);
        }
        catch (Exception ex)
        {
           // The exception is handed to the shared handler and then swallowed, so control
           // continues to the final return.
           var isHandled = UtilityBase.Current.HandleUnexpectedException(ex);
        }
        // Reached only after a caught exception, because both paths inside the try return.
        return null;
     }

     /// <summary>
     /// Initializing the document on construction.
     /// </summary>
     protected override void InitializeDocument()
     {
        try
        {
           // The initial true is always replaced, since the called method must assign an out
           // argument before it returns.
           var isPrivileged = true;
           // The privilege name must match the view name given to the base constructor,
           // fenladex_ref_constraints_v.
           var hasPrivilege = UtilityBase.Current.IsUserPrivileged("fenladex_ref_constraints_v", out isPrivileged);
        }
        catch (Exception ex)
        {
           // Privilege lookup failures are passed to the handler and swallowed, so grid
           // construction carries on.
           var isHandled = UtilityBase.Current.HandleUnexpectedException(ex);
        }
     }
  }
}
