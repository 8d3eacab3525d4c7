/*
 * A property grid for logging entities. A static constructor builds one shared set of field
 * categories, and every instance passes that set to the generic base together with a key string.
 * Factory and HelpTopic supply fixed values to the base class. ConvertDataItemToEntity handles
 * null input itself and hands all other input to the base. InitializeDocument runs a privilege
 * check for the same key string that the constructor passes to the base, and sends any exception
 * from that check to the shared handler.
 */
using System;

namespace Draritix.Producer.Windows.Forms
{
    /// <summary>
    /// Object browser for Logging.
    /// </summary>
    public class LoggingPropertyGrid : PropertyGridBase<Draritix.Producer.Data.FenladexLoggingVCollection, Draritix.Producer.Data.FenladexLoggingVEntity, Draritix.Producer.Data.FenladexLoggingVFactory, Draritix.Producer.Data.FenladexLoggingVFields, Draritix.Producer.Data.FenladexLoggingVRelations>
    {
        /// <summary>
        /// The runtime runs a static constructor once, before the first instance is created or a
        /// static member is used. That is why cellDefinitions is already filled when the instance
        /// constructor hands it to the base class.
        /// </summary>
        static LoggingPropertyGrid()
        {
            // The collection lives in a static field, so every LoggingPropertyGrid instance shares
            // this one set of categories rather than building its own.
            cellDefinitions = new PropertyCategoryDefinitionCollection();

            // This local is reused. Each cellDefinitions.Add call returns a new category, and the
            // categoryDefinition.Add calls after it put fields into that category until the next
            // cellDefinitions.Add replaces it.
            PropertyCategoryDefinition categoryDefinition = null;

            // The first category, labelled by the general translation key, holds the core
            // log-record fields: sequence, creation date, level, flags, message code, reference
            // key and table, text and site.
            categoryDefinition = cellDefinitions.Add(
                        typeof(Draritix.Producer.Data.FenladexLoggingVEntity)
                        , Draritix.Producer.Data.DataContext.Current.TranslationKeys.fenladex_general
                        );

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_seq
                        );

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_date_created
                        );

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_lvl
                        );

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_forwarded_flag
                        );

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_acknowledged_flag
                        );

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_last_nk
                        );              
                
            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_message_code
                        );                              

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_ref_key
                        );

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_ref_table
                        );    

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_txt
                        );                              

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_site
                        );                

            // The second category, labelled by the end-user-device key, groups the client-side
            // fields: OS user, machine, internal and external IP addresses, module, window title,
            // action and context.
            categoryDefinition = cellDefinitions.Add(
                        typeof(Draritix.Producer.Data.FenladexLoggingVEntity)
                        , Draritix.Producer.Data.DataContext.Current.TranslationKeys.fenladex_end_user_device
                        );


            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_gui_os_user
                        );

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_gui_machine
                        );    
            
            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_gui_ip_address_external
                        );   

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_gui_ip_address_internal
                        );                 

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_gui_module
                        );

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_window_title
                        );              
                
            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_gui_action
                        );       

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_gui_context
                        );                                                                                      

            // The third category, labelled by the application-server key, holds the caller fields
            // on the server side, plus the application partition and language.
            categoryDefinition = cellDefinitions.Add(
                        typeof(Draritix.Producer.Data.FenladexLoggingVEntity)
                        , Draritix.Producer.Data.DataContext.Current.TranslationKeys.fenladex_application_server
                        );

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_user
                        );

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_os_user
                        );              
                
            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_appl_user
                        );      

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_machine
                        );                                                                                          
                        
            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_module
                        );

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_action
                        );              
                
            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_client_info
                        );       

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_context
                        );                              

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_appl_partition
                        );       

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_event
                        );                           

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_language
                        );       

            // The fourth category, labelled by the database-server key, covers database, SQL
            // statement and parameters, stack, roles and the caller's client and session details.
            categoryDefinition = cellDefinitions.Add(
                        typeof(Draritix.Producer.Data.FenladexLoggingVEntity)
                        , Draritix.Producer.Data.DataContext.Current.TranslationKeys.fenladex_database_server
                        );

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_database
                        );

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_sql_statement
                        );              
                
            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_sql_parameters
                        );     

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_stack
                        );        

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_activated_roles
                        );                      

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_client_charset
                        );     

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_client_driver
                        );                      

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_client_identifier
                        );     

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_client_version
                        );                      

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_context
                        );     

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_logon_time
                        );                      

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_program
                        );                      

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_process
                        );     

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_port
                        );                      

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_sid
                        );                      

            categoryDefinition.Add(Draritix.Producer.Data.FenladexLoggingVFields.Current.lgg_caller_audsid
                        );

        } // LoggingPropertyGrid
        /// <summary>
        /// This is assigned only in the static constructor above, which finishes before any
        /// instance constructor reads it.
        /// </summary>
        private  static PropertyCategoryDefinitionCollection cellDefinitions;
        
        /// <summary>
        /// Constructor.
        /// </summary>
        public LoggingPropertyGrid()
            : base(cellDefinitions, "producer.windows.forms.virtual.logging.loggingobjectbrowser")
        {
        }

        /// <summary>
        /// Factory to retrieve the selected entity.
        /// </summary>
        public override Draritix.Producer.Data.FenladexLoggingVFactory Factory
        {
            // The factory is read from DataContext.Current on every get rather than cached. The
            // grid therefore uses whichever data context is current when the base class asks.
            get            { return Draritix.Producer.Data.DataContext.Current.FenladexLoggingVFactory; }
        }

        /// <summary>
        /// Topic in the help.
        /// </summary>
        public override string HelpTopic
        {
            // The help key begins "producer.data", unlike the "producer.windows.forms" key passed
            // to the base constructor.
            get            { return "producer.data.virtual.logging.loggingentity"; }
        }

        /// <summary>
        /// Converts a DataRow or entity DataPresenter to an entity.
        /// </summary>
        protected override Draritix.Data.FilterObject ConvertDataItemToEntity(object dataItem)
        {
            // The try covers both branches, so any exception from the base conversion is caught
            // here as well.
            try
            {
                // A null item returns null at once, and the base conversion is never called for
                // it.
                if (dataItem == null)
                {
                        return null;
                }
                else
                {
                    // Any other item, whether a DataRow or a presenter, is converted by the
                    // generic base implementation.
                    return base.ConvertDataItemToEntity(dataItem);
                }
            }
            catch (Exception ex)
            {
                // The exception goes to the shared handler and is not rethrown here. If the
                // handler returns, control falls through to the final return null.
                UtilityBase.Current.HandleUnexpectedException(ex);
            }

            // This is reached only after the catch block has run, so the caller gets null both for
            // null input and for a failed conversion.
            return null;
        } // ConvertDataItemToEntity

        protected override void InitializeDocument()
        {
            try
            {
                // The variable is assigned false before the call, so it holds a defined value even
                // if the call throws before setting it.
                bool privileged = false;
                    
                // The privilege check uses the same key string that the constructor passes to the
                // base class.
                UtilityBase.Current.IsUserPrivileged("producer.windows.forms.virtual.logging.loggingobjectbrowser", out privileged);
            }
            catch (Exception ex)
            {
                // A failure in the privilege check is passed to the shared handler rather than
                // propagated to the caller of InitializeDocument.
                UtilityBase.Current.HandleUnexpectedException(ex);
            }
        } // InitializeDocument

    } // LoggingPropertyGrid
}
