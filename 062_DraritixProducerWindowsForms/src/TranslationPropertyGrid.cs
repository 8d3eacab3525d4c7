/*
 * Defines a property grid for fenladex_translations_v rows, built the same way as the
 * reference-constraint grid. A static constructor fills one shared "general" category with nine
 * translation fields, and every instance hands it to PropertyGridBase with the view name. Entity
 * conversion delegates to the base class, returning null for null input or after a handled
 * exception. Initialization queries the user's privilege for the view, and errors go to
 * UtilityBase's handler.
 */
using System;
using System.Linq;

namespace Draritix.Producer.Windows.Forms 
{
  /// <summary>
  /// Property grid to edit Draritix Producer fenladex_translations_v entities.
  /// </summary> 
  public class TranslationPropertyGrid 
     : PropertyGridBase<Draritix.Producer.Data.FenladexTranslationsVCollection, Draritix.Producer.Data.FenladexTranslationsVEntity, Draritix.Producer.Data.FenladexTranslationsVFactory, Draritix.Producer.Data.FenladexTranslationsVFields, Draritix.Producer.Data.FenladexTranslationsVRelations>
  {

     /// <summary>
     /// Shared by every instance and filled once in the static constructor below.
     /// </summary>
     static private PropertyCategoryDefinitionCollection cellDefinitions;

     /// <summary>
     /// Construct main property grid singleton.
     /// </summary>
     static TranslationPropertyGrid()
     {
        // This runs before the first instance is created, so the base constructor never receives
        // an unfilled collection.
        cellDefinitions = new PropertyCategoryDefinitionCollection();

        // The category caption comes from embedded resource 32899, paired with the fenladex_general
        // translation key.
        var generalCategoryDefinition = cellDefinitions.Add(Lookups.EmbeddedStringReader.GetResourceString(32899), Draritix.Producer.Data.DataContext.Current.TranslationKeys.fenladex_general);

        // Nine fields are added in this sequence: resource code, three flags, the four text
        // columns and documentation. Each one hides its row description.
        generalCategoryDefinition.Add(Draritix.Producer.Data.FenladexTranslationsVFields.Current.tln_resource_code,
                       options: Windows.Forms.PropertyFieldOptions.HideRowDescription);

        generalCategoryDefinition.Add(Draritix.Producer.Data.FenladexTranslationsVFields.Current.tln_resource_flag,
                       options: Windows.Forms.PropertyFieldOptions.HideRowDescription);

        generalCategoryDefinition.Add(Draritix.Producer.Data.FenladexTranslationsVFields.Current.tln_glossary_flag,
                       options: Windows.Forms.PropertyFieldOptions.HideRowDescription);

        generalCategoryDefinition.Add(Draritix.Producer.Data.FenladexTranslationsVFields.Current.tln_language_independent_flag,
                       options: Windows.Forms.PropertyFieldOptions.HideRowDescription);

        generalCategoryDefinition.Add(Draritix.Producer.Data.FenladexTranslationsVFields.Current.tln_text,
                       options: Windows.Forms.PropertyFieldOptions.HideRowDescription);

        generalCategoryDefinition.Add(Draritix.Producer.Data.FenladexTranslationsVFields.Current.tln_text_2,
                       options: Windows.Forms.PropertyFieldOptions.HideRowDescription);

        generalCategoryDefinition.Add(Draritix.Producer.Data.FenladexTranslationsVFields.Current.tln_text_3,
                       options: Windows.Forms.PropertyFieldOptions.HideRowDescription);

        generalCategoryDefinition.Add(Draritix.Producer.Data.FenladexTranslationsVFields.Current.tln_text_4,
                       options: Windows.Forms.PropertyFieldOptions.HideRowDescription);

        generalCategoryDefinition.Add(Draritix.Producer.Data.FenladexTranslationsVFields.Current.tln_documentation,
                       options: Windows.Forms.PropertyFieldOptions.HideRowDescription);

     }

     /// <summary>
     /// Default constructor.
     /// </summary>
     public TranslationPropertyGrid()
        : base(cellDefinitions, "fenladex_translations_v")
     {
     }

     /// <summary>
     /// Instance of the factory for the fenladexTranslationsV entity.
     /// </summary>
     public override Draritix.Producer.Data.FenladexTranslationsVFactory Factory
     {
        get
        {
           // The factory is read from the current DataContext on each access rather than stored in
           // the grid.
           return Draritix.Producer.Data.DataContext.Current.FenladexTranslationsVFactory;
        }
     }

     /// <summary>
     /// Topic to display help about/
     /// </summary>
     public override string HelpTopic
     {
        get
        {
           return "Base data model";
        }
     }

     /// <summary>
     /// Convert a data item from the SmartList into a filter entity.
     /// </summary>
     /// <param name="dataItem">Data item to convert to a filter entity.</param>
     protected override Draritix.Data.FilterObject ConvertDataItemToEntity(object dataItem)
     {
        // Any exception from the base conversion is caught below, so callers get null instead of
        // an error.
        try
        {
           // A null item short-circuits to null without calling the base.
           if (dataItem == null)
           {
              return null;
           }

           return base.ConvertDataItemToEntity(dataItem);
        }
        catch (Exception ex)
        {
           // The exception is handed to the shared handler and then swallowed, so execution
           // reaches the trailing return.
           var isHandled = UtilityBase.Current.HandleUnexpectedException(ex);
        }
        // Only reached after a caught exception.
        return null;
     }

     /// <summary>
     /// Initializing the document on construction.
     /// </summary>
     protected override void InitializeDocument()
     {
        try
        {
           // This value is always overwritten by the out argument of IsUserPrivileged.
           var isPrivileged = true;
           var hasPrivilege = UtilityBase.Current.IsUserPrivileged("fenladex_translations_v", out isPrivileged);
        }
        catch (Exception ex)
        {
           // Failures in the privilege query are passed to the handler, and initialization
           // continues.
           var isHandled = UtilityBase.Current.HandleUnexpectedException(ex);
        }
     }
  }
}
