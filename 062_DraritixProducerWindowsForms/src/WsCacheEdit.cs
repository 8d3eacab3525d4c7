  /*
   * Shows the web-service cache view entity in a details form built on DetailsEditBase, typed by
   * that view's collection, entity, factory, fields and relations classes. A static constructor
   * builds one set of cell definitions, which every instance hands to the base together with the
   * "WS_CACHE" key. Converting data items and initializing the document both catch exceptions and
   * pass them to UtilityBase's unexpected-exception handler instead of letting them propagate.
   */
  using System;
  using System.Drawing;
  using System.ComponentModel;
  using System.Windows.Forms;
  
  using Microsoft.Win32;
  
  using Draritix.Producer.Data;
  using Draritix.Data;
  using Draritix.Windows.Forms;
  
  
  namespace Draritix.Producer.Windows.Forms
  { 
      public class WsCacheEdit : DetailsEditBase<
                       Draritix.Producer.Data.FenladexWsCacheVCollection, 
                       Draritix.Producer.Data.FenladexWsCacheVEntity, 
                       Draritix.Producer.Data.FenladexWsCacheVFactory, 
                       Draritix.Producer.Data.FenladexWsCacheVFields, 
                       Draritix.Producer.Data.FenladexWsCacheVRelations>
      {
            /// <summary>
            /// Shared by all instances; it is filled once by the static constructor, before the
            /// first instance is created.
            /// </summary>
            private static DetailsEditCellDefinitionCollection cellDefinitions;
    
            static WsCacheEdit()
            {
                cellDefinitions = new DetailsEditCellDefinitionCollection();
    
                // All six fields go into one column of the default group, shown in this order:
                // request URL, request, response code, answer, valid-till date, checksum.
                DetailsEditColumnDefinition column = cellDefinitions.DefaultGroup.Add();
                // Every field gets the same options: ReadOnly, with its header hidden when the
                // value is empty, shown in an Edit content cell.
                column.Add(Draritix.Producer.Data.FenladexWsCacheVFields.Current.wce_request_url, null, null, null, DetailsEditFieldOptions.ReadOnly | DetailsEditFieldOptions.HideHeaderWhenEmpty, null, null, null, null, null, null, false, null, ContentCellType.Edit);
		        column.Add(Draritix.Producer.Data.FenladexWsCacheVFields.Current.wce_request, null, null, null, DetailsEditFieldOptions.ReadOnly | DetailsEditFieldOptions.HideHeaderWhenEmpty, null, null, null, null, null, null, false, null, ContentCellType.Edit);
		        column.Add(Draritix.Producer.Data.FenladexWsCacheVFields.Current.wce_response_code, null, null, null, DetailsEditFieldOptions.ReadOnly | DetailsEditFieldOptions.HideHeaderWhenEmpty, null, null, null, null, null, null, false, null, ContentCellType.Edit);
		        column.Add(Draritix.Producer.Data.FenladexWsCacheVFields.Current.wce_answer, null, null, null, DetailsEditFieldOptions.ReadOnly | DetailsEditFieldOptions.HideHeaderWhenEmpty, null, null, null, null, null, null, false, null, ContentCellType.Edit);
		        column.Add(Draritix.Producer.Data.FenladexWsCacheVFields.Current.wce_date_answer_valid_till, null, null, null, DetailsEditFieldOptions.ReadOnly | DetailsEditFieldOptions.HideHeaderWhenEmpty, null, null, null, null, null, null, false, null, ContentCellType.Edit);
		        column.Add(Draritix.Producer.Data.FenladexWsCacheVFields.Current.wce_checksum, null, null, null, DetailsEditFieldOptions.ReadOnly | DetailsEditFieldOptions.HideHeaderWhenEmpty, null, null, null, null, null, null, false, null, ContentCellType.Edit);

	        }
            
            /// <summary>
            /// Every form uses the same static cell definitions and the "WS_CACHE" key.
            /// </summary>
            public WsCacheEdit()
                : base(cellDefinitions, "WS_CACHE")
            {
            }
    
            public override string HelpTopic
            {
                get
                {
                    return "MnuCompanyTable";
                }
            }
            
	        /// <summary>
	        /// A null item returns null without calling the base, and a conversion that throws also
	        /// returns null once the exception is handled, so callers must accept a null entity.
	        /// </summary>
	        protected override Draritix.Data.FilterObject ConvertDataItemToEntity(object dataItem)
	        {
		        try
		        {
			        if (dataItem == null)
			        {
				        return null;
			        }
			        else
			        {
				        return base.ConvertDataItemToEntity(dataItem);
			        }
		        }
		        catch (System.Exception ex)
		        {
			        bool wasShown = UtilityBase.Current.HandleUnexpectedException(ex, false);
			        return null;
		        }
	        }

	        protected override void InitializeDocument()
	        {
		        try
		        {
			        bool isReadOnly = false;

			        // Asks for the user's privilege on the "WS_CACHE" key; if the check throws,
			        // the exception is handled and initialization still completes.
			        UtilityBase.Current.IsUserPrivileged("WS_CACHE", out isReadOnly);
		        }
		        catch (System.Exception ex)
		        {
			        bool wasShown = UtilityBase.Current.HandleUnexpectedException(ex, false);
		        }
	        }
	        /// <summary>
	        /// Returning null supplies no small icon for this form.
	        /// </summary>
	        public override Image IconSmall
	        {
	            get
	            {
	                return null;
	            }
	        }        
    }
  }
