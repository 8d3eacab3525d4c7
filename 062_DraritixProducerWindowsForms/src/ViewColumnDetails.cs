/*
 * Lays out the details form for the view column entity, the largest of these forms. DetailsBase is
 * closed over the view column collection, entity, factory, fields, relations and entity
 * information types. GetCellDefinitions then builds one collection whose default group holds a
 * single column definition filled with 36 fields, and HelpTopic returns a fixed topic string. The
 * two overrides share no state beyond the inherited ownerClass and executionOptionsClass that the
 * cell definitions receive.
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
  /// Details form for the entity 'View Column'.
  /// </summary>
  public class ViewColumnDetails : 
    DetailsBase<
      Draritix.Producer.Data.FenladexViewColumnsVCollection,
      Draritix.Producer.Data.FenladexViewColumnsVEntity,
      Draritix.Producer.Data.FenladexViewColumnsVFactory,
      Draritix.Producer.Data.FenladexViewColumnsVFields,
      Draritix.Producer.Data.FenladexViewColumnsVRelations,
      FenladexViewColumnsVEntityInformation>
  {
    /// <summary>
    /// Creates the managed cell collection.
    /// </summary> 
    protected override DetailsCellDefinitionCollection GetCellDefinitions()
    {
      // Created anew each time the method runs, so the returned collection never carries
      // definitions from an earlier call.
      DetailsCellDefinitionCollection cellDefinitionCollection = new DetailsCellDefinitionCollection(this.ownerClass, this.executionOptionsClass);

      // All 36 fields go into this one column definition. No second group is created, so this
      // method does not split the list across columns.
      DetailsColumnDefinition colgroup1 = cellDefinitionCollection.DefaultGroup.Add(this.ownerClass, this.executionOptionsClass);

			// Fields are added strictly in the order of these lines, each looked up through
			// FenladexViewColumnsVFields.Current. The first six are the vcn_ name field and the
			// data type, length, length type, precision and scale fields.
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_name);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_data_type);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_data_length);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_data_length_type);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_data_precision);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_data_scale);
			// Three fields without the vcn_ prefix, apn_tbe_code, tbe_code and tcn_name, sit
			// between the data type fields and the label fields. They come from the same fields
			// accessor as the rest.
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.apn_tbe_code);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.tbe_code);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.tcn_name);
			// Five label fields follow: singular and plural, each with its prefix field, then the
			// heading.
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_label_singular);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_label_singular_prefix);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_label_plural);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_label_plural_prefix);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_label_heading);
			// The display fields (order, control name and options, average and sd length) come
			// before definition, example and conversion.
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_display_order);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_display_control_name);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_display_control_options);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_display_length_avg);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_display_length_sd);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_definition);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_example);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_conversion);
			// A run of fields whose names end in _flag starts here and continues through
			// vcn_influences_insert_flag.
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_create_flag);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_nullable_flag);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_display_filter_flag);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_display_results_flag);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_display_lov_flag);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_display_record_flag);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_confidential_flag);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_spell_check_flag);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_derived_flag);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_user_changeable_flag);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_influences_insert_flag);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_select_clause);
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_documentation);
			// Added after select clause and documentation rather than with the other _flag fields,
			// so it is the last field in the group.
			colgroup1.Add(this.ownerClass, this.executionOptionsClass, Draritix.Producer.Data.FenladexViewColumnsVFields.Current.vcn_autocompleted_flag);

      // The caller receives the filled collection, and this method keeps no reference to it.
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
        // Fixed for this class and returned the same on each get.
        return "fenladex_producer_view_column_details";
      }
    } 
  }
}
