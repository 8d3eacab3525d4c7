/*
 * Configures a property grid for view records and wires it to the generic PropertyGridBase. A
 * static constructor runs once and builds a single "data" category holding the view fields. Every
 * instance then passes that shared collection, together with the key "fenladexViewsV", to the base
 * constructor. The same key appears again in the help topic text and in the privilege lookup. The
 * overrides supply the factory from DataContext.Current, turn a null data item into a null entity
 * before the base conversion runs, and send exceptions to
 * UtilityBase.Current.HandleUnexpectedException instead of letting them reach the caller.
 */
using System.Windows.Forms;
using Draritix.Producer.Data;
using Draritix.Data;
using System;

namespace Draritix.Producer.Windows.Forms
{
   /// <summary>
   /// Closes the generic base over the view collection, entity, factory, fields and relations
   /// types, so the base works with FenladexViewsVEntity rows; this class itself adds only field
   /// configuration, two fixed property values and two guarded overrides.
   /// </summary>
   public class ViewPropertyGrid
      : PropertyGridBase<FenladexViewsVCollection, FenladexViewsVEntity, FenladexViewsVFactory, FenladexViewsVFields, FenladexViewsVRelations>
   {
      /// <summary>
      /// Filled only by the static constructor and never reassigned; every instance passes this
      /// same reference to the base constructor instead of building a collection of its own.
      /// </summary>
      private static PropertyCategoryDefinitionCollection cellDefinitions;
      /// <summary>
      /// C# runs this before the first instance is created or a static member is used, so
      /// cellDefinitions is populated by the time the instance constructor reads it. It relies on
      /// DataContext.Current and its factories being available at that moment; an exception here
      /// surfaces as a TypeInitializationException, and the type cannot be used for the rest of the
      /// process.
      /// </summary>
      static ViewPropertyGrid()
      {
         cellDefinitions= new PropertyCategoryDefinitionCollection();
         
         // Every field below goes into this one category, keyed "data"; its caption argument is
         // read from the fenladex_general translation key once, while the type initializes.
         PropertyCategoryDefinition it= cellDefinitions.Add("data", DataContext.Current.TranslationKeys.fenladex_general);
       
         // This is the only field with a picklist. Its values come from FenladexApnPicklistRFactory:
         // apn_label is the text shown and apn_code is the value stored, so the stored code must
         // match an apn_code row for the label to resolve.
         it.Add(FenladexViewsVFields.Current.apn_code, null
                , PropertyFieldOptions.None
                , null
                , null
                , null
                , null
                , null
                , DataContext.Current.FenladexApnPicklistRFactory
                , FenladexApnPicklistRFields.Current.apn_label
                , FenladexApnPicklistRFields.Current.apn_code
                , null
                , null
                , false
                , null
       );
       
         // From here on each entry passes null in the three positions that carry the lookup
         // factory, display field and value field for apn_code, so none of these fields is tied to
         // a picklist source.
         it.Add(FenladexViewsVFields.Current.viw_code, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         // Non-picklist entries differ only in the field passed first; the options value, the
         // nulls and the trailing false are identical, so copying an existing entry and changing
         // that field is the pattern for adding one.
         it.Add(FenladexViewsVFields.Current.viw_name, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         // The singular and plural labels and their _ref variants are registered as four
         // consecutive entries.
         it.Add(FenladexViewsVFields.Current.viw_label_singular, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         it.Add(FenladexViewsVFields.Current.viw_label_plural, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         it.Add(FenladexViewsVFields.Current.viw_label_singular_ref, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         it.Add(FenladexViewsVFields.Current.viw_label_plural_ref, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         // The where, select and order-by clause fields are registered like plain text fields;
         // nothing in this class inspects or validates their contents.
         it.Add(FenladexViewsVFields.Current.viw_additional_where_clause, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         it.Add(FenladexViewsVFields.Current.viw_additional_select_clause, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         it.Add(FenladexViewsVFields.Current.viw_order_by_clause, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         // Flag fields receive no option that sets them apart from the text fields:
         // PropertyFieldOptions.None and the trailing false are the same as for every other entry.
         it.Add(FenladexViewsVFields.Current.viw_create_flag, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         it.Add(FenladexViewsVFields.Current.viw_create_temp_table_flag, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         it.Add(FenladexViewsVFields.Current.viw_hard_coded_flag, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         // The optimizer hint, icon URL, definition, example and documentation fields that follow
         // also use the all-default arguments.
         it.Add(FenladexViewsVFields.Current.viw_optimizer_hint, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         it.Add(FenladexViewsVFields.Current.viw_icon_url, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         it.Add(FenladexViewsVFields.Current.viw_definition, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         it.Add(FenladexViewsVFields.Current.viw_example, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         it.Add(FenladexViewsVFields.Current.viw_documentation, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         // The four grant flags are registered in the sequence select, insert, update, delete.
         it.Add(FenladexViewsVFields.Current.viw_grant_select_flag, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         it.Add(FenladexViewsVFields.Current.viw_grant_insert_flag, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         it.Add(FenladexViewsVFields.Current.viw_grant_update_flag, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         it.Add(FenladexViewsVFields.Current.viw_grant_delete_flag, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         // viw_hard_coded_definition and its numbered siblings 2 through 16 make sixteen
         // consecutive entries with identical arguments.
         it.Add(FenladexViewsVFields.Current.viw_hard_coded_definition, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         it.Add(FenladexViewsVFields.Current.viw_hard_coded_definition2, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         it.Add(FenladexViewsVFields.Current.viw_hard_coded_definition3, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         it.Add(FenladexViewsVFields.Current.viw_hard_coded_definition4, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         it.Add(FenladexViewsVFields.Current.viw_hard_coded_definition5, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         it.Add(FenladexViewsVFields.Current.viw_hard_coded_definition6, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         it.Add(FenladexViewsVFields.Current.viw_hard_coded_definition7, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         it.Add(FenladexViewsVFields.Current.viw_hard_coded_definition8, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         it.Add(FenladexViewsVFields.Current.viw_hard_coded_definition9, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         it.Add(FenladexViewsVFields.Current.viw_hard_coded_definition10, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         it.Add(FenladexViewsVFields.Current.viw_hard_coded_definition11, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         it.Add(FenladexViewsVFields.Current.viw_hard_coded_definition12, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         it.Add(FenladexViewsVFields.Current.viw_hard_coded_definition13, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         it.Add(FenladexViewsVFields.Current.viw_hard_coded_definition14, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         it.Add(FenladexViewsVFields.Current.viw_hard_coded_definition15, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
       
         // Last entry of the category; a field added after this call would join the same "data"
         // category.
         it.Add(FenladexViewsVFields.Current.viw_hard_coded_definition16, null
                , PropertyFieldOptions.None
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
                , false
                , null
       );
      }

      /// <summary>
      /// Both arguments are fixed. cellDefinitions is guaranteed to be filled because the static
      /// constructor has already run, and "fenladexViewsV" is the same key that InitializeDocument
      /// passes to IsUserPrivileged.
      /// </summary>
      public ViewPropertyGrid()
       : base(cellDefinitions, "fenladexViewsV")
      {
      }

      public override FenladexViewsVFactory Factory
      {
         get
         {
            // Reads DataContext.Current on every access instead of caching the factory, so the
            // result follows whichever context is current when the property is read.
            return DataContext.Current.FenladexViewsVFactory;
         }
      }

      public override string HelpTopic
      {
         get
         {
            // The string is "Entity " followed by the same key passed to the base constructor;
            // changing the key in one place leaves the other unchanged.
            return "Entity fenladexViewsV";
         }
      }

      /// <summary>
      /// Returns null in two cases: when dataItem is null, where the base is never called, and when
      /// the base conversion throws, after the exception has gone to the shared handler. A caller
      /// therefore cannot tell "no item" from "conversion failed" by the result alone.
      /// </summary>
      protected override FilterObject ConvertDataItemToEntity(object dataItem)
      {
         try
         {
            if (dataItem is null)
            {
               return null;
            }

            return base.ConvertDataItemToEntity(dataItem);
         } 
         catch (Exception ex)
         {
            // The exception is not rethrown, so control leaves the catch block and reaches the
            // return below.
            bool bRet= UtilityBase.Current.HandleUnexpectedException(ex, true, null, true, null);
         }

         // Reachable only after an exception, because both paths inside the try block return.
         return null;
      }

      /// <summary>
      /// Asks the shared utility whether the current user is privileged for "fenladexViewsV", and
      /// inspects the answer only when that call returns true.
      /// </summary>
      protected override void InitializeDocument()
      {
         try
         {
            bool bIsPrivileged= true;
            // bIsPrivileged is an out argument, so C# requires IsUserPrivileged to assign it; the
            // true it starts with is replaced before the switch reads it.
            bool bChecked= UtilityBase.Current.IsUserPrivileged("fenladexViewsV", out bIsPrivileged);
            if (bChecked)
            {
               switch (bIsPrivileged)
               {
                  case true:
                     //  Just fine!
                     break;
               }
            }
         } 
         catch (Exception ex)
         {
            // Any exception from the privilege lookup goes to the shared handler with the same
            // arguments as in ConvertDataItemToEntity and does not escape InitializeDocument.
            bool bRet= UtilityBase.Current.HandleUnexpectedException(ex, true, null, true, null);
         }
      }
   }
}
