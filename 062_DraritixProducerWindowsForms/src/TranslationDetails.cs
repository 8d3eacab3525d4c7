/*
 * Describes which fields of the translation entity appear on its details form and which help topic
 * that form reports. The six type arguments bind the generic DetailsBase to the translation
 * collection, entity, factory, fields, relations and entity information types. The two overrides
 * supply the class-specific parts: GetCellDefinitions builds a fresh cell definition collection
 * with one column group holding ten fields, and HelpTopic returns a fixed string.
 */
using System.Windows.Forms;

using Infragistics.Win;
using Infragistics.Win.Misc;
using Infragistics.Win.UltraWinGrid;

using Draritix.Data;
using Draritix.Producer;
using Draritix.Producer.Data;
using Draritix.Producer.Data.Factories;
using Draritix.Producer.Design;


namespace Draritix.Producer.Windows.Forms
{
  /// <summary>
  /// Details form for the entity 'Translation'.
  /// </summary>
  public class TranslationDetails : 
    DetailsBase<
      Draritix.Producer.Data.FenladexTranslationsVCollection,
      Draritix.Producer.Data.FenladexTranslationsVEntity,
      Draritix.Producer.Data.FenladexTranslationsVFactory,
      Draritix.Producer.Data.FenladexTranslationsVFields,
      Draritix.Producer.Data.FenladexTranslationsVRelations,
      FenladexTranslationsVEntityInformation>
  {
    /// <summary>
    /// Creates the managed cell collection.
    /// </summary> 
    protected override DetailsCellDefinitionCollection GetCellDefinitions()
    {
      // A new collection is created on each call, so nothing from an earlier call is reused. The
      // inherited ownerClass and executionOptionsClass are passed unchanged here and to every Add
      // below.
      DetailsCellDefinitionCollection cellDefinitionCollection = new DetailsCellDefinitionCollection(this.ownerClass, this.executionOptionsClass);

      // Only one column definition is taken from the default group, so all ten fields land in the
      // same group.
      DetailsColumnDefinition colgroup1 = cellDefinitionCollection.DefaultGroup.Add(this.ownerClass, this.executionOptionsClass);

			// Each field is read from FenladexTranslationsVFields.Current, and the calls run in
			// this order. Moving a line changes the sequence in which fields are handed to the
			// group.
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexTranslationsVFields.Current.lge_code);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexTranslationsVFields.Current.tln_resource_code);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexTranslationsVFields.Current.tln_resource_flag);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexTranslationsVFields.Current.tln_glossary_flag);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexTranslationsVFields.Current.tln_language_independent_flag);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexTranslationsVFields.Current.tln_text);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexTranslationsVFields.Current.tln_text_2);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexTranslationsVFields.Current.tln_text_3);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexTranslationsVFields.Current.tln_text_4);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexTranslationsVFields.Current.tln_documentation);

      return cellDefinitionCollection;
    }
    
    /// <summary>
    /// Part of the help topic when clicking F1. 
    /// </summary>
    /// <value>The help topic.</value> 
    public override string HelpTopic
    {
      get
      {
        // The same constant comes back on every get.
        return "fenladex_producer_translation_details";
      }
    } 
  }
}
