using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Basics;

/// <summary>
/// Local functions supported in the Draritix Host.
/// </summary>
public static class KnownFunctions
{
    /// <summary>
    /// Show the help for 'Information about the Host'.
    /// </summary>
    public const string fenladex_about = nameof(fenladex_about);

    /// <summary>
    /// Show the help for 'Configure application'.
    /// </summary>
    public const string fenladex_application_details = nameof(fenladex_application_details);

    /// <summary>
    /// Show the help for 'Configure language for application'.
    /// </summary>
    public const string fenladex_application_language_details = nameof(fenladex_application_language_details);

    /// <summary>
    /// Show the help for 'Menu language for application'.
    /// </summary>
    public const string fenladex_application_language_list = nameof(fenladex_application_language_list);

    /// <summary>
    /// Show the help for 'Applications in partition'.
    /// </summary>
    public const string fenladex_application_list = nameof(fenladex_application_list);

    /// <summary>
    /// Show the help for 'Configure user for application'.
    /// </summary>
    public const string fenladex_application_user_details = nameof(fenladex_application_user_details);

    /// <summary>
    /// Show the help for 'Users for this application'.
    /// </summary>
    public const string fenladex_application_user_list = nameof(fenladex_application_user_list);

    /// <summary>
    /// Show the help for 'Configure attribute rule'.
    /// </summary>
    public const string fenladex_attribute_rule_details = nameof(fenladex_attribute_rule_details);

    /// <summary>
    /// Show the help for 'Attribute rules'.
    /// </summary>
    public const string fenladex_attribute_rule_list = nameof(fenladex_attribute_rule_list);

    /// <summary>
    /// Show the help for 'Configure audit rule for object'.
    /// </summary>
    public const string fenladex_audit = nameof(fenladex_audit);

    /// <summary>
    /// Show the help for 'Configure code'.
    /// </summary>
    public const string fenladex_code_details = nameof(fenladex_code_details);

    /// <summary>
    /// Show the help for 'Codes'.
    /// </summary>
    public const string fenladex_code_list = nameof(fenladex_code_list);

    /// <summary>
    /// Show the help for 'Configure code value'.
    /// </summary>
    public const string fenladex_code_value_details = nameof(fenladex_code_value_details);

    /// <summary>
    /// Show the help for 'Code values'.
    /// </summary>
    public const string fenladex_code_value_list = nameof(fenladex_code_value_list);

    /// <summary>
    /// Show the help for 'Manage or create composite model'.
    /// </summary>
    public const string fenladex_composition = nameof(fenladex_composition);

    /// <summary>
    /// Show the help for 'Composite model building blocks'.
    /// </summary>
    public const string fenladex_composition_building_blocks = nameof(fenladex_composition_building_blocks);

    /// <summary>
    /// Show the help for 'Downloaded data in composite model'.
    /// </summary>
    public const string fenladex_composition_data_cache = nameof(fenladex_composition_data_cache);

    /// <summary>
    /// Show the help for 'Download data into Composition Model'.
    /// </summary>
    public const string fenladex_composition_data_loader = nameof(fenladex_composition_data_loader);

    /// <summary>
    /// Show the help for 'Description and properties of output'.
    /// </summary>
    public const string fenladex_composition_define_document_properties = nameof(fenladex_composition_define_document_properties);

    /// <summary>
    /// Show the default extension based on the file type output.
    /// </summary>
    public const string fenladex_composition_define_extensions = nameof(fenladex_composition_define_extensions);

    /// <summary>
    /// Show the help for 'Composite model parameters'.
    /// </summary>
    public const string fenladex_composition_define_parameters = nameof(fenladex_composition_define_parameters);

    /// <summary>
    /// Show the help for 'Resources in composite model'.
    /// </summary>
    public const string fenladex_composition_define_resources = nameof(fenladex_composition_define_resources);

    /// <summary>
    /// Show the help for 'Revisions of composite model'.
    /// </summary>
    public const string fenladex_composition_define_revisions = nameof(fenladex_composition_define_revisions);

    /// <summary>
    /// Show the default context menu for composite model design.
    /// </summary>
    public const string fenladex_composition_design_mode = nameof(fenladex_composition_design_mode);

    /// <summary>
    /// Show the help for 'Download over 10 rows'.
    /// </summary>
    public const string fenladex_composition_download_rows_over_10 = nameof(fenladex_composition_download_rows_over_10);

    /// <summary>
    /// Show the help for 'Download over 100 rows'.
    /// </summary>
    public const string fenladex_composition_download_rows_over_100 = nameof(fenladex_composition_download_rows_over_100);

    /// <summary>
    /// Show the help for 'Download over 1000 rows'.
    /// </summary>
    public const string fenladex_composition_download_rows_over_1000 = nameof(fenladex_composition_download_rows_over_1000);

    /// <summary>
    /// Show the help for 'Edit composite document'.
    /// </summary>
    public const string fenladex_composition_edit_model = nameof(fenladex_composition_edit_model);

    /// <summary>
    /// Show the help for 'Parameters in composite model'.
    /// </summary>
    public const string fenladex_composition_edit_parameters = nameof(fenladex_composition_edit_parameters);

    /// <summary>
    /// Show the help for 'Export composite model'.
    /// </summary>
    public const string fenladex_composition_export_model = nameof(fenladex_composition_export_model);

    /// <summary>
    /// Show the help for 'Fill template tables with data'.
    /// </summary>
    public const string fenladex_composition_fill_tables = nameof(fenladex_composition_fill_tables);

    /// <summary>
    /// Show the help for 'Import blocks into document'.
    /// </summary>
    public const string fenladex_composition_import_document = nameof(fenladex_composition_import_document);

    /// <summary>
    /// Show the help for 'Create optional database table'.
    /// </summary>
    public const string fenladex_composition_install_database = nameof(fenladex_composition_install_database);

    /// <summary>
    /// Show the help for 'Model blocks'.
    /// </summary>
    public const string fenladex_composition_model_blocks = nameof(fenladex_composition_model_blocks);

    /// <summary>
    /// Show the help for 'Instructions for composite model'.
    /// </summary>
    public const string fenladex_composition_model_instructions = nameof(fenladex_composition_model_instructions);

    /// <summary>
    /// Show the help for 'Open document from Document Management'.
    /// </summary>
    public const string fenladex_composition_open_document_from_dms = nameof(fenladex_composition_open_document_from_dms);

    /// <summary>
    /// Show the help for 'Edit composite model in (text) editor'.
    /// </summary>
    public const string fenladex_composition_open_template = nameof(fenladex_composition_open_template);

    /// <summary>
    /// Show the help for 'Edit document with OpenXML Editor'.
    /// </summary>
    public const string fenladex_composition_openxml_editor = nameof(fenladex_composition_openxml_editor);

    /// <summary>
    /// Show the help for 'Insert 1D barcode with image in document'.
    /// </summary>
    public const string fenladex_composition_output_barcodes_1d = nameof(fenladex_composition_output_barcodes_1d);

    /// <summary>
    /// Show the help for 'Insert 2D barcode with QRCode'.
    /// </summary>
    public const string fenladex_composition_output_barcodes_2d = nameof(fenladex_composition_output_barcodes_2d);

    /// <summary>
    /// Show the help for 'Insert image in document'.
    /// </summary>
    public const string fenladex_composition_output_images = nameof(fenladex_composition_output_images);

    /// <summary>
    /// Show the help for 'Power BI DAP / OLAP SQL Interface'.
    /// </summary>
    public const string fenladex_composition_power_bi_dap = nameof(fenladex_composition_power_bi_dap);

    /// <summary>
    /// Show the help for 'Producer Runtime'.
    /// </summary>
    public const string fenladex_composition_producer_runtime = nameof(fenladex_composition_producer_runtime);

    /// <summary>
    /// Show the help for 'Publish Model'.
    /// </summary>
    public const string fenladex_composition_publish = nameof(fenladex_composition_publish);

    /// <summary>
    /// Show the help for 'Drop optional database table'.
    /// </summary>
    public const string fenladex_composition_remove_database = nameof(fenladex_composition_remove_database);

    /// <summary>
    /// Show the help for 'Replace Model with different NPL'.
    /// </summary>
    public const string fenladex_composition_replace_model = nameof(fenladex_composition_replace_model);

    /// <summary>
    /// Show the help for 'Save document to Document Management'.
    /// </summary>
    public const string fenladex_composition_save_document_to_dms = nameof(fenladex_composition_save_document_to_dms);

    /// <summary>
    /// Show the help for 'View Repository'.
    /// </summary>
    public const string fenladex_composition_show_repository = nameof(fenladex_composition_show_repository);

    /// <summary>
    /// Show the help for 'Create or update optional database table'.
    /// </summary>
    public const string fenladex_composition_upgrade_database = nameof(fenladex_composition_upgrade_database);

    /// <summary>
    /// Show the help for 'Used optional Central Model in Repository'.
    /// </summary>
    public const string fenladex_composition_use_central_model = nameof(fenladex_composition_use_central_model);

    /// <summary>
    /// Show the help for 'Configure LDAP Authentication'.
    /// </summary>
    public const string fenladex_composition_use_ldap_authentication = nameof(fenladex_composition_use_ldap_authentication);

    /// <summary>
    /// Show the help for 'Activate column security based on user or role'.
    /// </summary>
    public const string fenladex_composition_use_model_security = nameof(fenladex_composition_use_model_security);

    /// <summary>
    /// Show the help for 'Validate composite model'.
    /// </summary>
    public const string fenladex_composition_validate_model = nameof(fenladex_composition_validate_model);

    /// <summary>
    /// Show the help for 'Local functions'.
    /// </summary>
    public const string fenladex_configuration = nameof(fenladex_configuration);

    /// <summary>
    /// Show the help for 'Connect to database'.
    /// </summary>
    public const string fenladex_connect = nameof(fenladex_connect);

    /// <summary>
    /// Show the help for 'Connect automatically at startup'.
    /// </summary>
    public const string fenladex_connect_auto_logon = nameof(fenladex_connect_auto_logon);

    /// <summary>
    /// Show the help for 'Disable connection pooling'.
    /// </summary>
    public const string fenladex_connection_pooling = nameof(fenladex_connection_pooling);

    /// <summary>
    /// Show the help for 'Store secrets on local disk'.
    /// </summary>
    public const string fenladex_connect_password_manager = nameof(fenladex_connect_password_manager);

    /// <summary>
    /// Show the help for 'Store password/secret'.
    /// </summary>
    public const string fenladex_connect_save_password = nameof(fenladex_connect_save_password);

    /// <summary>
    /// Show all functions for managing Excel workbooks and Word documents.
    /// </summary>
    public const string fenladex_control = nameof(fenladex_control);

    /// <summary>
    /// Show the help for 'Connect to database when brand is different'.
    /// </summary>
    public const string fenladex_control_accept_different_brand = nameof(fenladex_control_accept_different_brand);

    /// <summary>
    /// Show the help for 'Always download and upload with different model license'.
    /// </summary>
    public const string fenladex_control_accept_different_model_license = nameof(fenladex_control_accept_different_model_license);

    /// <summary>
    /// Show the help for 'Add new row'.
    /// </summary>
    public const string fenladex_control_add_row = nameof(fenladex_control_add_row);

    /// <summary>
    /// Show the help for 'Switch off all triggers and audits'.
    /// </summary>
    public const string fenladex_control_block_triggers = nameof(fenladex_control_block_triggers);

    /// <summary>
    /// Show the help for 'Building blocks in context menu'.
    /// </summary>
    public const string fenladex_control_building_blocks = nameof(fenladex_control_building_blocks);

    /// <summary>
    /// Show the help for 'Test if composite model is structually correct'.
    /// </summary>
    public const string fenladex_control_check_structure = nameof(fenladex_control_check_structure);

    /// <summary>
    /// Show the help for 'Enter value in selected cell'.
    /// </summary>
    public const string fenladex_control_choose_field_value = nameof(fenladex_control_choose_field_value);

    /// <summary>
    /// Show the help for 'Manage temporary downloaded data'.
    /// </summary>
    public const string fenladex_control_data_cache = nameof(fenladex_control_data_cache);

    /// <summary>
    /// Show the help for 'Download data'.
    /// </summary>
    public const string fenladex_control_data_loader = nameof(fenladex_control_data_loader);

    /// <summary>
    /// Show the help for 'Defining extensions based on the file type'.
    /// </summary>
    public const string fenladex_control_define_extensions = nameof(fenladex_control_define_extensions);

    /// <summary>
    /// Show the help for 'Extra parameters in sidesheet for Draritix Control'.
    /// </summary>
    public const string fenladex_control_define_parameters = nameof(fenladex_control_define_parameters);

    /// <summary>
    /// Show the help for 'Revisions for Draritix Control'.
    /// </summary>
    public const string fenladex_control_define_revisions = nameof(fenladex_control_define_revisions);

    /// <summary>
    /// Show the help for 'Design Model'.
    /// </summary>
    public const string fenladex_control_design_mode = nameof(fenladex_control_design_mode);

    /// <summary>
    /// Show the help for 'Download selected block over 1000 rows'.
    /// </summary>
    public const string fenladex_control_download_block_rows_over_1000 = nameof(fenladex_control_download_block_rows_over_1000);

    /// <summary>
    /// Show the help for 'Download selected block over 10000 rows'.
    /// </summary>
    public const string fenladex_control_download_block_rows_over_10000 = nameof(fenladex_control_download_block_rows_over_10000);

    /// <summary>
    /// Show the help for 'Download selected block over 100000 rows'.
    /// </summary>
    public const string fenladex_control_download_block_rows_over_100000 = nameof(fenladex_control_download_block_rows_over_100000);

    /// <summary>
    /// Show the help for 'Manage model'.
    /// </summary>
    public const string fenladex_control_edit_model = nameof(fenladex_control_edit_model);

    /// <summary>
    /// Show the help for 'Parameters in the model'.
    /// </summary>
    public const string fenladex_control_edit_parameters = nameof(fenladex_control_edit_parameters);

    /// <summary>
    /// Show the help for 'Export the Excel model'.
    /// </summary>
    public const string fenladex_control_export_model = nameof(fenladex_control_export_model);

    /// <summary>
    /// Show the help for 'Import into Excel model'.
    /// </summary>
    public const string fenladex_control_import_model = nameof(fenladex_control_import_model);

    /// <summary>
    /// Show the help for 'Create or update database'.
    /// </summary>
    public const string fenladex_control_install_database = nameof(fenladex_control_install_database);

    /// <summary>
    /// Show the help for 'Mark selected rows as new'.
    /// </summary>
    public const string fenladex_control_mark_row_as_new = nameof(fenladex_control_mark_row_as_new);

    /// <summary>
    /// Show the help for 'Mark selected rows as updated'.
    /// </summary>
    public const string fenladex_control_mark_row_as_updated = nameof(fenladex_control_mark_row_as_updated);

    /// <summary>
    /// Show the help for 'Blocks in the model'.
    /// </summary>
    public const string fenladex_control_model_blocks = nameof(fenladex_control_model_blocks);

    /// <summary>
    /// Show the help for 'License for model'.
    /// </summary>
    public const string fenladex_control_model_license = nameof(fenladex_control_model_license);

    /// <summary>
    /// Show the help for 'List pending changes'.
    /// </summary>
    public const string fenladex_control_model_pending_changes = nameof(fenladex_control_model_pending_changes);

    /// <summary>
    /// Show the help for 'Statistics on blocks in the model'.
    /// </summary>
    public const string fenladex_control_model_statistics = nameof(fenladex_control_model_statistics);

    /// <summary>
    /// Show the help for 'Activate and deactivate triggers'.
    /// </summary>
    public const string fenladex_control_model_triggers = nameof(fenladex_control_model_triggers);

    /// <summary>
    /// Show the help for 'Open document from Document Management'.
    /// </summary>
    public const string fenladex_control_open_document_from_dms = nameof(fenladex_control_open_document_from_dms);

    /// <summary>
    /// Show the help for 'Edit Excel model in text editor'.
    /// </summary>
    public const string fenladex_control_open_template = nameof(fenladex_control_open_template);

    /// <summary>
    /// Show the help for 'Show pending changes'.
    /// </summary>
    public const string fenladex_control_pending_changes = nameof(fenladex_control_pending_changes);

    /// <summary>
    /// Show the help for 'Power BI DAP / OLAP SQL Interface'.
    /// </summary>
    public const string fenladex_control_power_bi_dap = nameof(fenladex_control_power_bi_dap);

    /// <summary>
    /// Show the help for 'Producer Runtime'.
    /// </summary>
    public const string fenladex_control_producer_runtime = nameof(fenladex_control_producer_runtime);

    /// <summary>
    /// Show the help for 'Publish Model'.
    /// </summary>
    public const string fenladex_control_publish = nameof(fenladex_control_publish);

    /// <summary>
    /// Show the help for 'Publish into new NPL file'.
    /// </summary>
    public const string fenladex_control_publish_to_new_model = nameof(fenladex_control_publish_to_new_model);

    /// <summary>
    /// Show the help for 'Drop database'.
    /// </summary>
    public const string fenladex_control_remove_database = nameof(fenladex_control_remove_database);

    /// <summary>
    /// Show the help for 'Remove downloaded data'.
    /// </summary>
    public const string fenladex_control_remove_downloaded_facts = nameof(fenladex_control_remove_downloaded_facts);

    /// <summary>
    /// Show the help for 'Remove selected rows'.
    /// </summary>
    public const string fenladex_control_remove_row = nameof(fenladex_control_remove_row);

    /// <summary>
    /// Show the help for 'MDL License'.
    /// </summary>
    public const string fenladex_control_repository_mdl_license = nameof(fenladex_control_repository_mdl_license);

    /// <summary>
    /// Show the help for 'XML Repository Module'.
    /// </summary>
    public const string fenladex_control_repository_mdl_xml = nameof(fenladex_control_repository_mdl_xml);

    /// <summary>
    /// Show the help for 'XPath Query the MDL'.
    /// </summary>
    public const string fenladex_control_repository_mdl_xpath = nameof(fenladex_control_repository_mdl_xpath);

    /// <summary>
    /// Show the help for 'Save document to Document Management'.
    /// </summary>
    public const string fenladex_control_save_document_to_dms = nameof(fenladex_control_save_document_to_dms);

    /// <summary>
    /// Show the help for 'View Repository'.
    /// </summary>
    public const string fenladex_control_show_repository_worksheets = nameof(fenladex_control_show_repository_worksheets);

    /// <summary>
    /// Show the help for 'Synchronize the block'.
    /// </summary>
    public const string fenladex_control_synchronize = nameof(fenladex_control_synchronize);

    /// <summary>
    /// Show the help for 'Download all'.
    /// </summary>
    public const string fenladex_control_synchronize_download = nameof(fenladex_control_synchronize_download);

    /// <summary>
    /// Show the help for 'Upload all'.
    /// </summary>
    public const string fenladex_control_synchronize_upload = nameof(fenladex_control_synchronize_upload);

    /// <summary>
    /// Show the help for 'Apply cell style'.
    /// </summary>
    public const string fenladex_control_tool_apply_style = nameof(fenladex_control_tool_apply_style);

    /// <summary>
    /// Show the help for 'Hide rows without data'.
    /// </summary>
    public const string fenladex_control_tool_hide_empty_rows = nameof(fenladex_control_tool_hide_empty_rows);

    /// <summary>
    /// Show the help for 'Move references to updated blocks'.
    /// </summary>
    public const string fenladex_control_tool_relocate_references = nameof(fenladex_control_tool_relocate_references);

    /// <summary>
    /// Show the help for 'Re-register VBA integration'.
    /// </summary>
    public const string fenladex_control_tool_re_register_vba_integration = nameof(fenladex_control_tool_re_register_vba_integration);

    /// <summary>
    /// Show the help for 'Translate the worksheet'.
    /// </summary>
    public const string fenladex_control_tool_translate = nameof(fenladex_control_tool_translate);

    /// <summary>
    /// Show the help for 'Create or update database table for block'.
    /// </summary>
    public const string fenladex_control_upgrade_database = nameof(fenladex_control_upgrade_database);

    /// <summary>
    /// Show the help for 'Configure LDAP Authentication'.
    /// </summary>
    public const string fenladex_control_use_ldap_authentication = nameof(fenladex_control_use_ldap_authentication);

    /// <summary>
    /// Show the help for 'Activate column security based on user or role'.
    /// </summary>
    public const string fenladex_control_use_model_security = nameof(fenladex_control_use_model_security);

    /// <summary>
    /// Show the help for 'Validate model'.
    /// </summary>
    public const string fenladex_control_validate_model = nameof(fenladex_control_validate_model);

    /// <summary>
    /// Show the column names in downloaded data.
    /// </summary>
    public const string fenladex_data_cache_download_messages = nameof(fenladex_data_cache_download_messages);

    /// <summary>
    /// Show the help for 'Data Hub'.
    /// </summary>
    public const string fenladex_data_hub = nameof(fenladex_data_hub);

    /// <summary>
    /// Show the help for 'Manage temporary downloaded data'.
    /// </summary>
    public const string fenladex_data_hub_data_cache = nameof(fenladex_data_hub_data_cache);

    /// <summary>
    /// Show the help for 'Exact Online XML Batch Import'.
    /// </summary>
    public const string fenladex_data_hub_exact_online_import_batch_xml = nameof(fenladex_data_hub_exact_online_import_batch_xml);

    /// <summary>
    /// Show the help for 'Data Loader'.
    /// </summary>
    public const string fenladex_data_loader = nameof(fenladex_data_loader);

    /// <summary>
    /// Show the help for 'Configure dataset'.
    /// </summary>
    public const string fenladex_dataset_details = nameof(fenladex_dataset_details);

    /// <summary>
    /// Show the help for 'Datasets'.
    /// </summary>
    public const string fenladex_dataset_list = nameof(fenladex_dataset_list);

    /// <summary>
    /// Show the help for 'Dataset object mapping'.
    /// </summary>
    public const string fenladex_dataset_mapping_details = nameof(fenladex_dataset_mapping_details);

    /// <summary>
    /// Show the help for 'Mappings between objects and datasets'.
    /// </summary>
    public const string fenladex_dataset_mapping_list = nameof(fenladex_dataset_mapping_list);

    /// <summary>
    /// Show the help for 'Configure value in dataset'.
    /// </summary>
    public const string fenladex_dataset_row_details = nameof(fenladex_dataset_row_details);

    /// <summary>
    /// Show the help for 'Values in dataset'.
    /// </summary>
    public const string fenladex_dataset_row_list = nameof(fenladex_dataset_row_list);

    /// <summary>
    /// Show the help for 'Configure Product'.
    /// </summary>
    public const string fenladex_diagnostics = nameof(fenladex_diagnostics);

    /// <summary>
    /// Show the help for 'Disconnect from database'.
    /// </summary>
    public const string fenladex_disconnect = nameof(fenladex_disconnect);

    /// <summary>
    /// Show the help for 'Discover connections'.
    /// </summary>
    public const string fenladex_discover_connections = nameof(fenladex_discover_connections);

    /// <summary>
    /// Show the help for 'Create connections string for Dummy'.
    /// </summary>
    public const string fenladex_discover_connections_platform_dummy = nameof(fenladex_discover_connections_platform_dummy);

    /// <summary>
    /// Show the help for 'Discover connections for Exact Online'.
    /// </summary>
    public const string fenladex_discover_connections_platform_exact_online = nameof(fenladex_discover_connections_platform_exact_online);

    /// <summary>
    /// Show the help for 'Discover connections for Exact Online XML'.
    /// </summary>
    public const string fenladex_discover_connections_platform_exact_online_xml = nameof(fenladex_discover_connections_platform_exact_online_xml);

    /// <summary>
    /// Show the help for 'Discover connections for Firebird'.
    /// </summary>
    public const string fenladex_discover_connections_platform_firebird = nameof(fenladex_discover_connections_platform_firebird);

    /// <summary>
    /// Show the help for 'Discover connections for Microsoft FoxPro'.
    /// </summary>
    public const string fenladex_discover_connections_platform_foxpro = nameof(fenladex_discover_connections_platform_foxpro);

    /// <summary>
    /// Show the help for 'Discover connections for IBM Db2'.
    /// </summary>
    public const string fenladex_discover_connections_platform_ibm_db2 = nameof(fenladex_discover_connections_platform_ibm_db2);

    /// <summary>
    /// Show the help for 'Discover connections for MongoDB'.
    /// </summary>
    public const string fenladex_discover_connections_platform_mongodb = nameof(fenladex_discover_connections_platform_mongodb);

    /// <summary>
    /// Show the help for 'Discover connections for MySQL'.
    /// </summary>
    public const string fenladex_discover_connections_platform_my_sql = nameof(fenladex_discover_connections_platform_my_sql);

    /// <summary>
    /// Show the help for 'Configure connection string for ODBC platform'.
    /// </summary>
    public const string fenladex_discover_connections_platform_odbc = nameof(fenladex_discover_connections_platform_odbc);

    /// <summary>
    /// Show the help for 'Configure connection string for Oracle platform'.
    /// </summary>
    public const string fenladex_discover_connections_platform_oracle_legacy = nameof(fenladex_discover_connections_platform_oracle_legacy);

    /// <summary>
    /// Show the help for 'Discover connections for PostgreSQL'.
    /// </summary>
    public const string fenladex_discover_connections_platform_postgresql = nameof(fenladex_discover_connections_platform_postgresql);

    /// <summary>
    /// Show the help for 'Discover connections for SQLite'.
    /// </summary>
    public const string fenladex_discover_connections_platform_sqlite = nameof(fenladex_discover_connections_platform_sqlite);

    /// <summary>
    /// Show the help for 'Create connection string for SQL Server'.
    /// </summary>
    public const string fenladex_discover_connections_platform_sql_server = nameof(fenladex_discover_connections_platform_sql_server);

    /// <summary>
    /// Show the help for 'Discover connections for Teradata'.
    /// </summary>
    public const string fenladex_discover_connections_platform_teradata = nameof(fenladex_discover_connections_platform_teradata);

    /// <summary>
    /// Show the help for 'Configure connection string for unknown connector'.
    /// </summary>
    public const string fenladex_discover_connections_platform_unknown = nameof(fenladex_discover_connections_platform_unknown);

    /// <summary>
    /// Show the help for 'Discover connections for web service'.
    /// </summary>
    public const string fenladex_discover_connections_platform_web_service = nameof(fenladex_discover_connections_platform_web_service);

    /// <summary>
    /// Show the help for 'Discover connections for WMI'.
    /// </summary>
    public const string fenladex_discover_connections_platform_wmi = nameof(fenladex_discover_connections_platform_wmi);

    /// <summary>
    /// Show the help for 'Manage inclusion and exclusion of databases'.
    /// </summary>
    public const string fenladex_discover_in_exclude_databases = nameof(fenladex_discover_in_exclude_databases);

    /// <summary>
    /// Show the help for 'Refresh the list of databases'.
    /// </summary>
    public const string fenladex_discover_refresh_databases = nameof(fenladex_discover_refresh_databases);

    /// <summary>
    /// Show the help for 'Manage databases'.
    /// </summary>
    public const string fenladex_discovery_add_database = nameof(fenladex_discovery_add_database);

    /// <summary>
    /// Show the help for 'Delete discovered database'.
    /// </summary>
    public const string fenladex_discovery_delete_database = nameof(fenladex_discovery_delete_database);

    /// <summary>
    /// Show the help for 'Edit discovered database'.
    /// </summary>
    public const string fenladex_discovery_edit_database = nameof(fenladex_discovery_edit_database);

    /// <summary>
    /// Show the help for 'Manage settings files (*.ivsettings)'.
    /// </summary>
    public const string fenladex_discovery_manage_settings_files = nameof(fenladex_discovery_manage_settings_files);

    /// <summary>
    /// Show the help for 'Enable diagnostic event log'.
    /// </summary>
    public const string fenladex_enable_event_log = nameof(fenladex_enable_event_log);

    /// <summary>
    /// Show the help for 'Disable receipt of general news'.
    /// </summary>
    public const string fenladex_enable_receive_general_news = nameof(fenladex_enable_receive_general_news);

    /// <summary>
    /// Show the help for 'Disable receipt of support-related news'.
    /// </summary>
    public const string fenladex_enable_receive_support_news = nameof(fenladex_enable_receive_support_news);

    /// <summary>
    /// Show the help for 'Export as table query result'.
    /// </summary>
    public const string fenladex_export_as_data = nameof(fenladex_export_as_data);

    /// <summary>
    /// Show the help for 'Export Documents'.
    /// </summary>
    public const string fenladex_export_documents = nameof(fenladex_export_documents);

    /// <summary>
    /// Show the help for 'Export to table creation'.
    /// </summary>
    public const string fenladex_export_to_create_table = nameof(fenladex_export_to_create_table);

    /// <summary>
    /// Show the help for 'Export to CSV'.
    /// </summary>
    public const string fenladex_export_to_csv = nameof(fenladex_export_to_csv);

    /// <summary>
    /// Show the help for 'Export to CSV for over 10 rows'.
    /// </summary>
    public const string fenladex_export_to_csv_over_10 = nameof(fenladex_export_to_csv_over_10);

    /// <summary>
    /// Show the help for 'Export to CSV for over 100 rows'.
    /// </summary>
    public const string fenladex_export_to_csv_over_100 = nameof(fenladex_export_to_csv_over_100);

    /// <summary>
    /// Show the help for 'Export to CSV for over 1000 rows'.
    /// </summary>
    public const string fenladex_export_to_csv_over_1000 = nameof(fenladex_export_to_csv_over_1000);

    /// <summary>
    /// Show the help for 'Export to Excel'.
    /// </summary>
    public const string fenladex_export_to_excel = nameof(fenladex_export_to_excel);

    /// <summary>
    /// Show the help for 'Export to Excel for over 10 rows'.
    /// </summary>
    public const string fenladex_export_to_excel_over_10 = nameof(fenladex_export_to_excel_over_10);

    /// <summary>
    /// Show the help for 'Export to Excel for over 100 rows'.
    /// </summary>
    public const string fenladex_export_to_excel_over_100 = nameof(fenladex_export_to_excel_over_100);

    /// <summary>
    /// Show the help for 'Export to Excel for over 1000 rows'.
    /// </summary>
    public const string fenladex_export_to_excel_over_1000 = nameof(fenladex_export_to_excel_over_1000);

    /// <summary>
    /// Show the help for 'Export to HTML'.
    /// </summary>
    public const string fenladex_export_to_html = nameof(fenladex_export_to_html);

    /// <summary>
    /// Show the help for 'Export to Image'.
    /// </summary>
    public const string fenladex_export_to_image = nameof(fenladex_export_to_image);

    /// <summary>
    /// Show the help for 'Export to JSON'.
    /// </summary>
    public const string fenladex_export_to_json = nameof(fenladex_export_to_json);

    /// <summary>
    /// Show the help for 'Export to JSON Data Set'.
    /// </summary>
    public const string fenladex_export_to_json_data_set = nameof(fenladex_export_to_json_data_set);

    /// <summary>
    /// Show the help for 'Export to NDJSON'.
    /// </summary>
    public const string fenladex_export_to_ndjson = nameof(fenladex_export_to_ndjson);

    /// <summary>
    /// Show the help for 'Export to PDF'.
    /// </summary>
    public const string fenladex_export_to_pdf = nameof(fenladex_export_to_pdf);

    /// <summary>
    /// Show the help for 'Export to Printer'.
    /// </summary>
    public const string fenladex_export_to_printer = nameof(fenladex_export_to_printer);

    /// <summary>
    /// Show the help for 'Export to RSS'.
    /// </summary>
    public const string fenladex_export_to_rss = nameof(fenladex_export_to_rss);

    /// <summary>
    /// Show the help for 'Export to RTF'.
    /// </summary>
    public const string fenladex_export_to_rtf = nameof(fenladex_export_to_rtf);

    /// <summary>
    /// Show the help for 'Export to SQL INSERTs'.
    /// </summary>
    public const string fenladex_export_to_sql = nameof(fenladex_export_to_sql);

    /// <summary>
    /// Show the help for 'Export to SQL SELECTs'.
    /// </summary>
    public const string fenladex_export_to_sql_select = nameof(fenladex_export_to_sql_select);

    /// <summary>
    /// Show the help for 'Export to Tab-Separated Values'.
    /// </summary>
    public const string fenladex_export_to_tsv = nameof(fenladex_export_to_tsv);

    /// <summary>
    /// Show the help for 'Export to TXT'.
    /// </summary>
    public const string fenladex_export_to_txt = nameof(fenladex_export_to_txt);

    /// <summary>
    /// Show the help for 'Export to TXT for over 10 rows'.
    /// </summary>
    public const string fenladex_export_to_txt_over_10 = nameof(fenladex_export_to_txt_over_10);

    /// <summary>
    /// Show the help for 'Export to TXT for over 100 rows'.
    /// </summary>
    public const string fenladex_export_to_txt_over_100 = nameof(fenladex_export_to_txt_over_100);

    /// <summary>
    /// Show the help for 'Export to TXT for over 1000 rows'.
    /// </summary>
    public const string fenladex_export_to_txt_over_1000 = nameof(fenladex_export_to_txt_over_1000);

    /// <summary>
    /// Show the help for 'Export to Word'.
    /// </summary>
    public const string fenladex_export_to_word = nameof(fenladex_export_to_word);

    /// <summary>
    /// Show the help for 'Export to XML'.
    /// </summary>
    public const string fenladex_export_to_xml = nameof(fenladex_export_to_xml);

    /// <summary>
    /// Show the help for 'Export to XPS'.
    /// </summary>
    public const string fenladex_export_to_xps = nameof(fenladex_export_to_xps);

    /// <summary>
    /// Show the help for 'Send feedback to Draritix'.
    /// </summary>
    public const string fenladex_feedback = nameof(fenladex_feedback);

    /// <summary>
    /// Show the help for 'Configure function'.
    /// </summary>
    public const string fenladex_function_details = nameof(fenladex_function_details);

    /// <summary>
    /// Show the help for 'Available functions'.
    /// </summary>
    public const string fenladex_function_list = nameof(fenladex_function_list);

    /// <summary>
    /// Show the help for 'Configure Glossary'.
    /// </summary>
    public const string fenladex_glossary_details = nameof(fenladex_glossary_details);

    /// <summary>
    /// Show the help for 'Glossaries'.
    /// </summary>
    public const string fenladex_glossary_list = nameof(fenladex_glossary_list);

    /// <summary>
    /// Show the help for 'Configure translation'.
    /// </summary>
    public const string fenladex_glossary_term_details = nameof(fenladex_glossary_term_details);

    /// <summary>
    /// Show the help for 'Translations'.
    /// </summary>
    public const string fenladex_glossary_term_list = nameof(fenladex_glossary_term_list);

    /// <summary>
    /// Show the help for 'Hide columns without data'.
    /// </summary>
    public const string fenladex_grid_hide_empty_columns = nameof(fenladex_grid_hide_empty_columns);

    /// <summary>
    /// Show the help for 'Show help'.
    /// </summary>
    public const string fenladex_help = nameof(fenladex_help);

    /// <summary>
    /// Show the help for 'Command History'.
    /// </summary>
    public const string fenladex_history = nameof(fenladex_history);

    /// <summary>
    /// Show the help for 'Configure index column'.
    /// </summary>
    public const string fenladex_index_column_details = nameof(fenladex_index_column_details);

    /// <summary>
    /// Show the help for 'Index columns'.
    /// </summary>
    public const string fenladex_index_column_list = nameof(fenladex_index_column_list);

    /// <summary>
    /// Show the help for 'Configure index'.
    /// </summary>
    public const string fenladex_index_details = nameof(fenladex_index_details);

    /// <summary>
    /// Show the help for 'Indexes'.
    /// </summary>
    public const string fenladex_index_list = nameof(fenladex_index_list);

    /// <summary>
    /// Show the help for 'Configure interaction'.
    /// </summary>
    public const string fenladex_interaction_details = nameof(fenladex_interaction_details);

    /// <summary>
    /// Show the help for 'Interactions'.
    /// </summary>
    public const string fenladex_interaction_list = nameof(fenladex_interaction_list);

    /// <summary>
    /// Show the help for 'Provision secrets for SQL*Plus runtime'.
    /// </summary>
    public const string fenladex_keychain = nameof(fenladex_keychain);

    /// <summary>
    /// Show the help for 'Configure language'.
    /// </summary>
    public const string fenladex_language_details = nameof(fenladex_language_details);

    /// <summary>
    /// Show the help for 'Languages'.
    /// </summary>
    public const string fenladex_language_list = nameof(fenladex_language_list);

    /// <summary>
    /// Show the help for 'Configure license in partition'.
    /// </summary>
    public const string fenladex_license = nameof(fenladex_license);

    /// <summary>
    /// Show the help for 'Buy license'.
    /// </summary>
    public const string fenladex_license_acquire_shop = nameof(fenladex_license_acquire_shop);

    /// <summary>
    /// Show the help for 'Configure license in partition'.
    /// </summary>
    public const string fenladex_license_details = nameof(fenladex_license_details);

    /// <summary>
    /// Show the help for 'Licenses'.
    /// </summary>
    public const string fenladex_license_list = nameof(fenladex_license_list);

    /// <summary>
    /// Show the help for 'Get a free license'.
    /// </summary>
    public const string fenladex_license_offer_free = nameof(fenladex_license_offer_free);

    /// <summary>
    /// Show the help for 'Get a public data license'.
    /// </summary>
    public const string fenladex_license_offer_public_data = nameof(fenladex_license_offer_public_data);

    /// <summary>
    /// Show the help for 'Get a trial license'.
    /// </summary>
    public const string fenladex_license_offer_trial = nameof(fenladex_license_offer_trial);

    /// <summary>
    /// Show the help for 'Paste license key'.
    /// </summary>
    public const string fenladex_license_paste_key = nameof(fenladex_license_paste_key);

    /// <summary>
    /// Show the help for 'Configure license used by user'.
    /// </summary>
    public const string fenladex_license_usage_details = nameof(fenladex_license_usage_details);

    /// <summary>
    /// Show the help for 'Configure license used by application'.
    /// </summary>
    public const string fenladex_license_usage_list = nameof(fenladex_license_usage_list);

    /// <summary>
    /// Show the help for 'Encrypt stored database connection string'.
    /// </summary>
    public const string fenladex_local_encrypt_connection_string = nameof(fenladex_local_encrypt_connection_string);

    /// <summary>
    /// Show the help for 'Encrypt password'.
    /// </summary>
    public const string fenladex_local_encrypt_password = nameof(fenladex_local_encrypt_password);

    /// <summary>
    /// Show the help for 'Encrypt variable value'.
    /// </summary>
    public const string fenladex_local_encrypt_variable_value = nameof(fenladex_local_encrypt_variable_value);

    /// <summary>
    /// Show the help for 'Script handling of errors'.
    /// </summary>
    public const string fenladex_local_on_error = nameof(fenladex_local_on_error);

    /// <summary>
    /// Show the help for 'Local statements*'.
    /// </summary>
    public const string fenladex_local_statements_help = nameof(fenladex_local_statements_help);

    /// <summary>
    /// Show the help for 'CHECK UPDATE'.
    /// </summary>
    public const string fenladex_local_stmt_check_update = nameof(fenladex_local_stmt_check_update);

    /// <summary>
    /// Show the help for 'CLEAR RESULTS CLIPBOARD'.
    /// </summary>
    public const string fenladex_local_stmt_clear_results_clipboard = nameof(fenladex_local_stmt_clear_results_clipboard);

    /// <summary>
    /// Show the help for 'COLUMN header [format ...]'.
    /// </summary>
    public const string fenladex_local_stmt_column_header = nameof(fenladex_local_stmt_column_header);

    /// <summary>
    /// Show the help for 'CONFIGURE LICENSE'.
    /// </summary>
    public const string fenladex_local_stmt_configure_license = nameof(fenladex_local_stmt_configure_license);

    /// <summary>
    /// Show the help for 'CREATE DIRECTORY'.
    /// </summary>
    public const string fenladex_local_stmt_create_directory = nameof(fenladex_local_stmt_create_directory);

    /// <summary>
    /// Show the help for 'DATA CACHE DOWNLOAD'.
    /// </summary>
    public const string fenladex_local_stmt_data_cache = nameof(fenladex_local_stmt_data_cache);

    /// <summary>
    /// Show the help for 'DEFINE PASSWORD|SECRET|ENCRYPTED [connection] <name> = <value>'.
    /// </summary>
    public const string fenladex_local_stmt_define_encrypted_variable = nameof(fenladex_local_stmt_define_encrypted_variable);

    /// <summary>
    /// Show the help for 'DEFINE [connection] <name> = <value>'.
    /// </summary>
    public const string fenladex_local_stmt_define_variable = nameof(fenladex_local_stmt_define_variable);

    /// <summary>
    /// Show the help for 'DELETE FILES'.
    /// </summary>
    public const string fenladex_local_stmt_delete_files = nameof(fenladex_local_stmt_delete_files);

    /// <summary>
    /// Show the help for 'DEPLOY TO STATIC [WEB] CONTENT'.
    /// </summary>
    public const string fenladex_local_stmt_deploy_static = nameof(fenladex_local_stmt_deploy_static);

    /// <summary>
    /// Show the help for 'DIAGNOSTICS'.
    /// </summary>
    public const string fenladex_local_stmt_diagnostics = nameof(fenladex_local_stmt_diagnostics);

    /// <summary>
    /// Show the help for 'DISCOVER CONNECTIONS'.
    /// </summary>
    public const string fenladex_local_stmt_discover_connections = nameof(fenladex_local_stmt_discover_connections);

    /// <summary>
    /// Show the help for 'ENABLE EVENT LOG | NO EVENT LOG'.
    /// </summary>
    public const string fenladex_local_stmt_enable_event_log = nameof(fenladex_local_stmt_enable_event_log);

    /// <summary>
    /// Show the help for'EXECUTE LAST'.
    /// </summary>
    public const string fenladex_local_stmt_execute_last_sql = nameof(fenladex_local_stmt_execute_last_sql);

    /// <summary>
    /// Show the help for 'EXIT|QUIT'.
    /// </summary>
    public const string fenladex_local_stmt_exit = nameof(fenladex_local_stmt_exit);

    /// <summary>
    /// Show the help for 'EXPORT RESULTS'.
    /// </summary>
    public const string fenladex_local_stmt_export_results = nameof(fenladex_local_stmt_export_results);

    /// <summary>
    /// Show the help for 'FEEDBACK'.
    /// </summary>
    public const string fenladex_local_stmt_feedback = nameof(fenladex_local_stmt_feedback);

    /// <summary>
    /// Show the help for 'GARBAGE COLLECTION'.
    /// </summary>
    public const string fenladex_local_stmt_garbage_collection = nameof(fenladex_local_stmt_garbage_collection);

    /// <summary>
    /// Show the help for 'HOST <command>'.
    /// </summary>
    public const string fenladex_local_stmt_host = nameof(fenladex_local_stmt_host);

    /// <summary>
    /// Show the help for 'INSERT RESULTS CLIPBOARD'.
    /// </summary>
    public const string fenladex_local_stmt_insert_results_clipboard = nameof(fenladex_local_stmt_insert_results_clipboard);

    /// <summary>
    /// Show the help for 'KEYCHAIN SYNCHRONIZE'.
    /// </summary>
    public const string fenladex_local_stmt_keychain = nameof(fenladex_local_stmt_keychain);

    /// <summary>
    /// Show the help for 'LOAD LICENSE'.
    /// </summary>
    public const string fenladex_local_stmt_load_license = nameof(fenladex_local_stmt_load_license);

    /// <summary>
    /// Show the help for 'LOAD RESULTS CLIPBOARD'.
    /// </summary>
    public const string fenladex_local_stmt_load_results_clipboard = nameof(fenladex_local_stmt_load_results_clipboard);

    /// <summary>
    /// Show the help for 'LOG ON'.
    /// </summary>
    public const string fenladex_local_stmt_log_on = nameof(fenladex_local_stmt_log_on);

    /// <summary>
    /// Show the help for 'MEMORIZE RESULTS CLIPBOARD'.
    /// </summary>
    public const string fenladex_local_stmt_memorize_results_clipboard = nameof(fenladex_local_stmt_memorize_results_clipboard);

    /// <summary>
    /// Show the help for 'MOVE FILES'.
    /// </summary>
    public const string fenladex_local_stmt_move_files = nameof(fenladex_local_stmt_move_files);

    /// <summary>
    /// Show the help for 'OPTIMIZE'.
    /// </summary>
    public const string fenladex_local_stmt_ngen_optimize = nameof(fenladex_local_stmt_ngen_optimize);

    /// <summary>
    /// Show the help for 'OPEN'.
    /// </summary>
    public const string fenladex_local_stmt_open_file = nameof(fenladex_local_stmt_open_file);

    /// <summary>
    /// Show the help for 'OPEN URL'.
    /// </summary>
    public const string fenladex_local_stmt_open_url = nameof(fenladex_local_stmt_open_url);

    /// <summary>
    /// Show the help for 'PREFERENCES'.
    /// </summary>
    public const string fenladex_local_stmt_preferences = nameof(fenladex_local_stmt_preferences);

    /// <summary>
    /// Show the help for 'REMARK'.
    /// </summary>
    public const string fenladex_local_stmt_remark = nameof(fenladex_local_stmt_remark);

    /// <summary>
    /// Show the help for 'SAVE RESULTS CLIPBOARD'.
    /// </summary>
    public const string fenladex_local_stmt_save_results_clipboard = nameof(fenladex_local_stmt_save_results_clipboard);

    /// <summary>
    /// Show the help for 'SHOW MESSAGE'.
    /// </summary>
    public const string fenladex_local_stmt_show_message = nameof(fenladex_local_stmt_show_message);

    /// <summary>
    /// Show the help for 'UNDEFINE [configuration|script parameter] <name>'.
    /// </summary>
    public const string fenladex_local_stmt_undefine_variable = nameof(fenladex_local_stmt_undefine_variable);

    /// <summary>
    /// Show the help for 'WAIT'.
    /// </summary>
    public const string fenladex_local_stmt_wait = nameof(fenladex_local_stmt_wait);

    /// <summary>
    /// Show the help for 'Configure logging'.
    /// </summary>
    public const string fenladex_logging_details = nameof(fenladex_logging_details);

    /// <summary>
    /// Show the help for 'Logged statements'.
    /// </summary>
    public const string fenladex_logging_list = nameof(fenladex_logging_list);

    /// <summary>
    /// Show the help for 'Configure session parameter value'.
    /// </summary>
    public const string fenladex_logging_parameter_value_details = nameof(fenladex_logging_parameter_value_details);

    /// <summary>
    /// Show the help for 'Session parameter values'.
    /// </summary>
    public const string fenladex_logging_parameter_values_list = nameof(fenladex_logging_parameter_values_list);

    /// <summary>
    /// Show the help for 'Configure module'.
    /// </summary>
    public const string fenladex_module_details = nameof(fenladex_module_details);

    /// <summary>
    /// Show the help for 'Configure text in specific language'.
    /// </summary>
    public const string fenladex_module_language_details = nameof(fenladex_module_language_details);

    /// <summary>
    /// Show the help for 'Languages used'.
    /// </summary>
    public const string fenladex_module_language_list = nameof(fenladex_module_language_list);

    /// <summary>
    /// Show the help for 'Modules'.
    /// </summary>
    public const string fenladex_module_list = nameof(fenladex_module_list);

    /// <summary>
    /// Show the help for 'Configure parameters'.
    /// </summary>
    public const string fenladex_module_parameter_details = nameof(fenladex_module_parameter_details);

    /// <summary>
    /// Show the help for 'Parameters'.
    /// </summary>
    public const string fenladex_module_parameter_list = nameof(fenladex_module_parameter_list);

    /// <summary>
    /// Show the help for 'Configure module view usage'.
    /// </summary>
    public const string fenladex_module_view_usage_details = nameof(fenladex_module_view_usage_details);

    /// <summary>
    /// Show the help for 'Module view usage'.
    /// </summary>
    public const string fenladex_module_view_usage_list = nameof(fenladex_module_view_usage_list);

    /// <summary>
    /// Show the help for 'Configure object role'.
    /// </summary>
    public const string fenladex_my_role_details = nameof(fenladex_my_role_details);

    /// <summary>
    /// Show the help for 'Roles on objects'.
    /// </summary>
    public const string fenladex_my_role_list = nameof(fenladex_my_role_list);

    /// <summary>
    /// Show the help for 'Pre-compile used libraries'.
    /// </summary>
    public const string fenladex_ngen_optimize = nameof(fenladex_ngen_optimize);

    /// <summary>
    /// Show the help for 'Configure origin'.
    /// </summary>
    public const string fenladex_object_origin_details = nameof(fenladex_object_origin_details);

    /// <summary>
    /// Show the help for 'Origins'.
    /// </summary>
    public const string fenladex_object_origin_list = nameof(fenladex_object_origin_list);

    /// <summary>
    /// Show the help for 'Draritix Assistance Community Forums'.
    /// </summary>
    public const string fenladex_online_assistance_forums = nameof(fenladex_online_assistance_forums);

    /// <summary>
    /// Show the help for 'Draritix Assistance Online via TeamViewer'.
    /// </summary>
    public const string fenladex_online_assistance_teamviewer = nameof(fenladex_online_assistance_teamviewer);

    /// <summary>
    /// Show the help for 'Open web site'.
    /// </summary>
    public const string fenladex_open_web_site = nameof(fenladex_open_web_site);

    /// <summary>
    /// Show the help for 'Configure partition'.
    /// </summary>
    public const string fenladex_partition_details = nameof(fenladex_partition_details);

    /// <summary>
    /// Show the help for 'Available partitions'.
    /// </summary>
    public const string fenladex_partition_list = nameof(fenladex_partition_list);

    /// <summary>
    /// Show the help for 'Configure user in partition'.
    /// </summary>
    public const string fenladex_partition_user_details = nameof(fenladex_partition_user_details);

    /// <summary>
    /// Show the help for 'Users in partition'.
    /// </summary>
    public const string fenladex_partition_user_list = nameof(fenladex_partition_user_list);

    /// <summary>
    /// Show the help for 'Show or configure personal information'.
    /// </summary>
    public const string fenladex_personal_information = nameof(fenladex_personal_information);

    /// <summary>
    /// Show the help for 'Configure preference'.
    /// </summary>
    public const string fenladex_preferences = nameof(fenladex_preferences);

    /// <summary>
    /// Show the help for 'Configure personal preference name'.
    /// </summary>
    public const string fenladex_preferences_details = nameof(fenladex_preferences_details);

    /// <summary>
    /// Show the help for 'Personal preferences'.
    /// </summary>
    public const string fenladex_preferences_list = nameof(fenladex_preferences_list);

    /// <summary>
    /// Show the help for 'Access preference statistics'.
    /// </summary>
    public const string fenladex_preference_statistics = nameof(fenladex_preference_statistics);

    /// <summary>
    /// Show the help for 'Manage Producer Runtime'.
    /// </summary>
    public const string fenladex_producer_runtime = nameof(fenladex_producer_runtime);

    /// <summary>
    /// Show the help for 'SQL*Plus execute command'.
    /// </summary>
    public const string fenladex_querytool = nameof(fenladex_querytool);

    /// <summary>
    /// Show the help for 'Active application sessions'.
    /// </summary>
    public const string fenladex_querytool_application_sessions = nameof(fenladex_querytool_application_sessions);

    /// <summary>
    /// Show the help for 'Columns for the current connection'.
    /// </summary>
    public const string fenladex_querytool_column_list = nameof(fenladex_querytool_column_list);

    /// <summary>
    /// Define the default context menu items for a Data Hub script in the Query Tool.
    /// </summary>
    public const string fenladex_querytool_create_data_hub_script = nameof(fenladex_querytool_create_data_hub_script);

    /// <summary>
    /// Active sessions on the database platform.
    /// </summary>
    public const string fenladex_querytool_database_sessions = nameof(fenladex_querytool_database_sessions);

    /// <summary>
    /// Show the help for 'Manage temporary downloaded data'.
    /// </summary>
    public const string fenladex_querytool_data_cache = nameof(fenladex_querytool_data_cache);

    /// <summary>
    /// Show the help for 'Download data'.
    /// </summary>
    public const string fenladex_querytool_data_loader = nameof(fenladex_querytool_data_loader);

    /// <summary>
    /// Show the help for 'DBMS script output'.
    /// </summary>
    public const string fenladex_querytool_dbms_output = nameof(fenladex_querytool_dbms_output);

    /// <summary>
    /// Show the help for 'DB SQL Area'.
    /// </summary>
    public const string fenladex_querytool_db_sql_area = nameof(fenladex_querytool_db_sql_area);

    /// <summary>
    /// Show the help for 'Describe selected object'.
    /// </summary>
    public const string fenladex_querytool_describe = nameof(fenladex_querytool_describe);

    /// <summary>
    /// Show the help for 'Execute command or script'.
    /// </summary>
    public const string fenladex_querytool_execute = nameof(fenladex_querytool_execute);

    /// <summary>
    /// Show the help for 'Execute script'.
    /// </summary>
    public const string fenladex_querytool_execute_script = nameof(fenladex_querytool_execute_script);

    /// <summary>
    /// Show the help for 'Analyze Execution Plan'.
    /// </summary>
    public const string fenladex_querytool_explain_plan = nameof(fenladex_querytool_explain_plan);

    /// <summary>
    /// Show the help for 'Object Explorer'.
    /// </summary>
    public const string fenladex_querytool_object_explorer = nameof(fenladex_querytool_object_explorer);

    /// <summary>
    /// Show the help for 'Open document from Document Management'.
    /// </summary>
    public const string fenladex_querytool_open_document_from_dms = nameof(fenladex_querytool_open_document_from_dms);

    /// <summary>
    /// Show the help for 'Edit a template in the worksheet'.
    /// </summary>
    public const string fenladex_querytool_open_template = nameof(fenladex_querytool_open_template);

    /// <summary>
    /// Show the help for 'Power BI DAP / OLAP SQL Interface'.
    /// </summary>
    public const string fenladex_querytool_power_bi_dap = nameof(fenladex_querytool_power_bi_dap);

    /// <summary>
    /// Show the help for 'Producer Runtime'.
    /// </summary>
    public const string fenladex_querytool_producer_runtime = nameof(fenladex_querytool_producer_runtime);

    /// <summary>
    /// Show the help for 'Recall from Clipboard'.
    /// </summary>
    public const string fenladex_querytool_recall_named = nameof(fenladex_querytool_recall_named);

    /// <summary>
    /// Show the help for 'Save document to Document Management'.
    /// </summary>
    public const string fenladex_querytool_save_document_to_dms = nameof(fenladex_querytool_save_document_to_dms);

    /// <summary>
    /// Active Draritix Host sessions.
    /// </summary>
    public const string fenladex_querytool_sessions = nameof(fenladex_querytool_sessions);

    /// <summary>
    /// Show the help for 'Syntax highlighting for CHARP (.cs/.csx) files'.
    /// </summary>
    public const string fenladex_querytool_syntax_csharp = nameof(fenladex_querytool_syntax_csharp);

    /// <summary>
    /// Show the help for 'Syntax highlighting for CSS (.css) files'.
    /// </summary>
    public const string fenladex_querytool_syntax_css = nameof(fenladex_querytool_syntax_css);

    /// <summary>
    /// Show the help for 'Syntax highlighting for HTML (.html/.htm) files'.
    /// </summary>
    public const string fenladex_querytool_syntax_html = nameof(fenladex_querytool_syntax_html);

    /// <summary>
    /// Show the help for 'Syntax highlighting for JavaScript (.js) files'.
    /// </summary>
    public const string fenladex_querytool_syntax_javascript = nameof(fenladex_querytool_syntax_javascript);

    /// <summary>
    /// Show the help for 'Syntax highlighting for SQL (.sql/.sqm) files'.
    /// </summary>
    public const string fenladex_querytool_syntax_sql = nameof(fenladex_querytool_syntax_sql);

    /// <summary>
    /// Show the help for 'Syntax highlighting as mentioned in files'.
    /// </summary>
    public const string fenladex_querytool_syntax_standard = nameof(fenladex_querytool_syntax_standard);

    /// <summary>
    /// Show the help for 'Syntax highlighting for XML (.xml/.xsd) files'.
    /// </summary>
    public const string fenladex_querytool_syntax_xml = nameof(fenladex_querytool_syntax_xml);

    /// <summary>
    /// Show the help for 'Trace SQL tool activities'.
    /// </summary>
    public const string fenladex_querytool_trace_activity = nameof(fenladex_querytool_trace_activity);

    /// <summary>
    /// Show the help for 'View properties of selected object'.
    /// </summary>
    public const string fenladex_querytool_view_details = nameof(fenladex_querytool_view_details);

    /// <summary>
    /// Show the help for 'Views for the current connection'.
    /// </summary>
    public const string fenladex_querytool_view_list = nameof(fenladex_querytool_view_list);

    /// <summary>
    /// Show the help for 'Configure foreign key'.
    /// </summary>
    public const string fenladex_ref_constraint_details = nameof(fenladex_ref_constraint_details);

    /// <summary>
    /// Show the help for 'Foreign key constraints'.
    /// </summary>
    public const string fenladex_ref_constraint_list = nameof(fenladex_ref_constraint_list);

    /// <summary>
    /// Show the help for 'Configure Value check on Value'.
    /// </summary>
    public const string fenladex_ref_constraint_vvr_details = nameof(fenladex_ref_constraint_vvr_details);

    /// <summary>
    /// Show the help for 'Value check constraints on Value'.
    /// </summary>
    public const string fenladex_ref_constraint_vvr_list = nameof(fenladex_ref_constraint_vvr_list);

    /// <summary>
    /// Show the help for 'Refresh data dictionary'.
    /// </summary>
    public const string fenladex_refresh = nameof(fenladex_refresh);

    /// <summary>
    /// Show the help for 'Release Notes'.
    /// </summary>
    public const string fenladex_release_notes = nameof(fenladex_release_notes);

    /// <summary>
    /// Show the help for 'Configure role'.
    /// </summary>
    public const string fenladex_role_details = nameof(fenladex_role_details);

    /// <summary>
    /// Show the help for 'Configure function for role'.
    /// </summary>
    public const string fenladex_role_function_details = nameof(fenladex_role_function_details);

    /// <summary>
    /// Show the help for 'Functions within roles'.
    /// </summary>
    public const string fenladex_role_function_list = nameof(fenladex_role_function_list);

    /// <summary>
    /// Show the help for 'Roles'.
    /// </summary>
    public const string fenladex_role_list = nameof(fenladex_role_list);

    /// <summary>
    /// Run the next statement as a Jasper Reports.
    /// </summary>
    public const string fenladex_run_report = nameof(fenladex_run_report);

    /// <summary>
    /// Show the help for 'Edit Plugin'.
    /// </summary>
    public const string fenladex_runtime_edit_plugin = nameof(fenladex_runtime_edit_plugin);

    /// <summary>
    /// Show the help for 'Configure page'.
    /// </summary>
    public const string fenladex_server_page_details = nameof(fenladex_server_page_details);

    /// <summary>
    /// Show the help for 'Pages'.
    /// </summary>
    public const string fenladex_server_page_list = nameof(fenladex_server_page_list);

    /// <summary>
    /// Show the help for 'Configure trace'.
    /// </summary>
    public const string fenladex_session_trace_details = nameof(fenladex_session_trace_details);

    /// <summary>
    /// Show the help for 'Traces'.
    /// </summary>
    public const string fenladex_session_trace_list = nameof(fenladex_session_trace_list);

    /// <summary>
    /// Show the help for 'Set user reporting date'.
    /// </summary>
    public const string fenladex_set_reporting_date = nameof(fenladex_set_reporting_date);

    /// <summary>
    /// Show the help for 'Configure new-style setting'.
    /// </summary>
    public const string fenladex_settings_details = nameof(fenladex_settings_details);

    /// <summary>
    /// Show the help for 'New-style settings'.
    /// </summary>
    public const string fenladex_settings_list = nameof(fenladex_settings_list);

    /// <summary>
    /// Show the help for 'Space usage'.
    /// </summary>
    public const string fenladex_space_usage = nameof(fenladex_space_usage);

    /// <summary>
    /// Show the help for 'Local SQL functions'.
    /// </summary>
    public const string fenladex_sql = nameof(fenladex_sql);

    /// <summary>
    /// Show the help for 'DELETE'.
    /// </summary>
    public const string fenladex_sql_delete = nameof(fenladex_sql_delete);

    /// <summary>
    /// Show the help for 'INSERT'.
    /// </summary>
    public const string fenladex_sql_insert = nameof(fenladex_sql_insert);

    /// <summary>
    /// Show the help for 'JOIN'.
    /// </summary>
    public const string fenladex_sql_joins = nameof(fenladex_sql_joins);

    /// <summary>
    /// Show the help for 'Parallel queries'.
    /// </summary>
    public const string fenladex_sql_parallel_queries = nameof(fenladex_sql_parallel_queries);

    /// <summary>
    /// Show the help for 'SELECT'.
    /// </summary>
    public const string fenladex_sql_select = nameof(fenladex_sql_select);

    /// <summary>
    /// Show the help for 'UPDATE'.
    /// </summary>
    public const string fenladex_sql_update = nameof(fenladex_sql_update);

    /// <summary>
    /// Show the help for 'Open Draritix Studio'.
    /// </summary>
    public const string fenladex_studio = nameof(fenladex_studio);

    /// <summary>
    /// Show the help for 'Patch tool'.
    /// </summary>
    public const string fenladex_studio_apply_patch = nameof(fenladex_studio_apply_patch);

    /// <summary>
    /// Show the help for 'Autocomplete'.
    /// </summary>
    public const string fenladex_studio_autocomplete = nameof(fenladex_studio_autocomplete);

    /// <summary>
    /// Show the help for 'Build the solution'.
    /// </summary>
    public const string fenladex_studio_build = nameof(fenladex_studio_build);

    /// <summary>
    /// Show the help for 'Compare applications'.
    /// </summary>
    public const string fenladex_studio_compare_applications = nameof(fenladex_studio_compare_applications);

    /// <summary>
    /// Show the help for 'Compare partition contents'.
    /// </summary>
    public const string fenladex_studio_compare_contents = nameof(fenladex_studio_compare_contents);

    /// <summary>
    /// Show the help for 'Distribute Excel Models'.
    /// </summary>
    public const string fenladex_studio_distribute_excel = nameof(fenladex_studio_distribute_excel);

    /// <summary>
    /// Show the help for 'Distribute SQL*Loader files'.
    /// </summary>
    public const string fenladex_studio_distribute_sqlloader = nameof(fenladex_studio_distribute_sqlloader);

    /// <summary>
    /// Show the help for 'Distribute XML'.
    /// </summary>
    public const string fenladex_studio_distribute_xml = nameof(fenladex_studio_distribute_xml);

    /// <summary>
    /// Show the help for 'Open the document without closing this document'.
    /// </summary>
    public const string fenladex_studio_goto_definition = nameof(fenladex_studio_goto_definition);

    /// <summary>
    /// Show the help for 'Merge applications into single application.'.
    /// </summary>
    public const string fenladex_studio_merge_applications = nameof(fenladex_studio_merge_applications);

    /// <summary>
    /// Show the help for 'Open document without closing the current'.
    /// </summary>
    public const string fenladex_studio_open_in_new = nameof(fenladex_studio_open_in_new);

    /// <summary>
    /// Show the help for 'Export Data Model (Exact)'.
    /// </summary>
    public const string fenladex_studio_publish_datamodel = nameof(fenladex_studio_publish_datamodel);

    /// <summary>
    /// Show the help for 'Publish Entity-Relationship Diagram (ERD)'.
    /// </summary>
    public const string fenladex_studio_publish_erd = nameof(fenladex_studio_publish_erd);

    /// <summary>
    /// Show the help for 'Search'.
    /// </summary>
    public const string fenladex_studio_search = nameof(fenladex_studio_search);

    /// <summary>
    /// Show the help for 'Security Manager'.
    /// </summary>
    public const string fenladex_studio_security = nameof(fenladex_studio_security);

    /// <summary>
    /// Show the help for 'Manage Draritix Host'.
    /// </summary>
    public const string fenladex_studio_setup = nameof(fenladex_studio_setup);

    /// <summary>
    /// Show the help for 'Translate JasperReports (.jrxml)'.
    /// </summary>
    public const string fenladex_studio_translate_jasper_reports = nameof(fenladex_studio_translate_jasper_reports);

    /// <summary>
    /// Show the help for 'Wizards'.
    /// </summary>
    public const string fenladex_studio_wizards = nameof(fenladex_studio_wizards);

    /// <summary>
    /// Show the help for 'Configure column on table'.
    /// </summary>
    public const string fenladex_table_column_details = nameof(fenladex_table_column_details);

    /// <summary>
    /// Show the help for 'Columns in table'.
    /// </summary>
    public const string fenladex_table_column_list = nameof(fenladex_table_column_list);

    /// <summary>
    /// Show the help for 'Configure table'.
    /// </summary>
    public const string fenladex_table_details = nameof(fenladex_table_details);

    /// <summary>
    /// Show the help for 'Tables'.
    /// </summary>
    public const string fenladex_table_list = nameof(fenladex_table_list);

    /// <summary>
    /// Show the help for 'Trace status and control'.
    /// </summary>
    public const string fenladex_trace = nameof(fenladex_trace);

    /// <summary>
    /// Show the help for 'Configure transaction'.
    /// </summary>
    public const string fenladex_transaction_details = nameof(fenladex_transaction_details);

    /// <summary>
    /// Show the help for 'Sent HTTPS requests'.
    /// </summary>
    public const string fenladex_transaction_list = nameof(fenladex_transaction_list);

    /// <summary>
    /// Show the help for 'Configure translation'.
    /// </summary>
    public const string fenladex_translation_details = nameof(fenladex_translation_details);

    /// <summary>
    /// Show the help for 'Translations'.
    /// </summary>
    public const string fenladex_translation_list = nameof(fenladex_translation_list);

    /// <summary>
    /// Show the help for 'Open Worksheet Translation Workbench'.
    /// </summary>
    public const string fenladex_translation_workbench = nameof(fenladex_translation_workbench);

    /// <summary>
    /// Get timestamp of the first session of the hour to have access to the Draritix Host.
    /// </summary>
    public const string fenladex_udf_first_log_off = nameof(fenladex_udf_first_log_off);

    /// <summary>
    /// Get timestamp of the first session of the hour to access the Draritix Host.
    /// </summary>
    public const string fenladex_udf_first_log_on = nameof(fenladex_udf_first_log_on);

    /// <summary>
    /// Show the help for 'Is block active'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_active = nameof(fenladex_udf_draritix_control_block_active);

    /// <summary>
    /// Show the help for 'Is block allowing deletes'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_allow_delete = nameof(fenladex_udf_draritix_control_block_allow_delete);

    /// <summary>
    /// Show the help for 'Is block allowing inserts'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_allow_insert = nameof(fenladex_udf_draritix_control_block_allow_insert);

    /// <summary>
    /// Show the help for 'Is block allowing updates'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_allow_update = nameof(fenladex_udf_draritix_control_block_allow_update);

    /// <summary>
    /// Show the help for 'X coordinate offset'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_anchor_offset_x = nameof(fenladex_udf_draritix_control_block_anchor_offset_x);

    /// <summary>
    /// Show the help for 'Y coordinate offset'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_anchor_offset_y = nameof(fenladex_udf_draritix_control_block_anchor_offset_y);

    /// <summary>
    /// Show the help for 'Z coordinate offset'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_anchor_offset_z = nameof(fenladex_udf_draritix_control_block_anchor_offset_z);

    /// <summary>
    /// Show the help for 'Corner for anchored positioned blocks'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_anchor_to_corner = nameof(fenladex_udf_draritix_control_block_anchor_to_corner);

    /// <summary>
    /// Show the help for 'Border size for layered content sheets'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_border_width_behind = nameof(fenladex_udf_draritix_control_block_border_width_behind);

    /// <summary>
    /// Show the help for 'Border size in tables'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_border_width_bottom = nameof(fenladex_udf_draritix_control_block_border_width_bottom);

    /// <summary>
    /// Show the help for 'Border size for layered content sheets'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_border_width_front = nameof(fenladex_udf_draritix_control_block_border_width_front);

    /// <summary>
    /// Show the help for 'Border size in tables'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_border_width_left = nameof(fenladex_udf_draritix_control_block_border_width_left);

    /// <summary>
    /// Show the help for 'Border size in tables'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_border_width_right = nameof(fenladex_udf_draritix_control_block_border_width_right);

    /// <summary>
    /// Show the help for 'Border size in tables'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_border_width_top = nameof(fenladex_udf_draritix_control_block_border_width_top);

    /// <summary>
    /// Show the help for 'Comment'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_comment = nameof(fenladex_udf_draritix_control_block_comment);

    /// <summary>
    /// Show the help for 'Maximum X coordinate'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_constrain_max_x = nameof(fenladex_udf_draritix_control_block_constrain_max_x);

    /// <summary>
    /// Show the help for 'Maximum Y coordinate'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_constrain_max_y = nameof(fenladex_udf_draritix_control_block_constrain_max_y);

    /// <summary>
    /// Show the help for 'Maximum Z coordinate'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_constrain_max_z = nameof(fenladex_udf_draritix_control_block_constrain_max_z);

    /// <summary>
    /// Show the help for 'Minimum X coordinate'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_constrain_min_x = nameof(fenladex_udf_draritix_control_block_constrain_min_x);

    /// <summary>
    /// Show the help for 'Minimum Y coordinate'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_constrain_min_y = nameof(fenladex_udf_draritix_control_block_constrain_min_y);

    /// <summary>
    /// Show the help for 'Minimum Z coordinate'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_constrain_min_z = nameof(fenladex_udf_draritix_control_block_constrain_min_z);

    /// <summary>
    /// Show the help for 'Current maximum X coordinate'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_current_max_x = nameof(fenladex_udf_draritix_control_block_current_max_x);

    /// <summary>
    /// Show the help for 'Current maximum Y coordinate'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_current_max_y = nameof(fenladex_udf_draritix_control_block_current_max_y);

    /// <summary>
    /// Show the help for 'Current maximum Z coordinate'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_current_max_z = nameof(fenladex_udf_draritix_control_block_current_max_z);

    /// <summary>
    /// Show the help for 'Current minimum X coordinate'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_current_min_x = nameof(fenladex_udf_draritix_control_block_current_min_x);

    /// <summary>
    /// Show the help for 'Current minimum Y coordinate'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_current_min_y = nameof(fenladex_udf_draritix_control_block_current_min_y);

    /// <summary>
    /// Show the help for 'Current minimum Z coordinate'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_current_min_z = nameof(fenladex_udf_draritix_control_block_current_min_z);

    /// <summary>
    /// Show the help for 'Date of first download or upload'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_date_first_synchronization = nameof(fenladex_udf_draritix_control_block_date_first_synchronization);

    /// <summary>
    /// Show the help for 'Date of last download or upload'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_date_last_synchronization = nameof(fenladex_udf_draritix_control_block_date_last_synchronization);

    /// <summary>
    /// Show the help for 'Download order'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_download_order = nameof(fenladex_udf_draritix_control_block_download_order);

    /// <summary>
    /// Show the help for 'Duration of last download attempt'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_downloads_last_ms = nameof(fenladex_udf_draritix_control_block_downloads_last_ms);

    /// <summary>
    /// Show the help for 'Maximum duration of download attempt'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_downloads_max_ms = nameof(fenladex_udf_draritix_control_block_downloads_max_ms);

    /// <summary>
    /// Show the help for 'Minimum duration of download attempt'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_downloads_min_ms = nameof(fenladex_udf_draritix_control_block_downloads_min_ms);

    /// <summary>
    /// Show the help for 'Number of successful download attempts'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_downloads_success = nameof(fenladex_udf_draritix_control_block_downloads_success);

    /// <summary>
    /// Show the help for 'Total duration of successful download attempts'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_downloads_success_total_ms = nameof(fenladex_udf_draritix_control_block_downloads_success_total_ms);

    /// <summary>
    /// Show the help for 'Number of download attempts'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_downloads_total = nameof(fenladex_udf_draritix_control_block_downloads_total);

    /// <summary>
    /// Show the help for 'Total duration of download attempts'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_downloads_total_ms = nameof(fenladex_udf_draritix_control_block_downloads_total_ms);

    /// <summary>
    /// Show the help for 'Fix position in cells or use flexible size depending on content'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_fixed_position = nameof(fenladex_udf_draritix_control_block_fixed_position);

    /// <summary>
    /// Show the help for 'Last layout action of block at'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_has_done_layout = nameof(fenladex_udf_draritix_control_block_has_done_layout);

    /// <summary>
    /// Show the help for 'Block identifier'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_id = nameof(fenladex_udf_draritix_control_block_id);

    /// <summary>
    /// Show the help for 'Block identifier of other anchored to'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_id_anchor_to = nameof(fenladex_udf_draritix_control_block_id_anchor_to);

    /// <summary>
    /// Show the help for 'Use INSTEAD OF logic for delete'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_instead_of_delete = nameof(fenladex_udf_draritix_control_block_instead_of_delete);

    /// <summary>
    /// Show the help for 'Use INSTEAD OF logic for insert'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_instead_of_insert = nameof(fenladex_udf_draritix_control_block_instead_of_insert);

    /// <summary>
    /// Show the help for 'Use INSTEAD OF logic for update'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_instead_of_update = nameof(fenladex_udf_draritix_control_block_instead_of_update);

    /// <summary>
    /// Show the help for 'Block label in plural'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_label_plural = nameof(fenladex_udf_draritix_control_block_label_plural);

    /// <summary>
    /// Show the help for 'Block label in singular'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_label_singular = nameof(fenladex_udf_draritix_control_block_label_singular);

    /// <summary>
    /// Show the help for 'Last known local transaction on Host'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_last_transaction_seen = nameof(fenladex_udf_draritix_control_block_last_transaction_seen);

    /// <summary>
    /// Show the help for 'Assumed after layout block range'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_layout_range = nameof(fenladex_udf_draritix_control_block_layout_range);

    /// <summary>
    /// Show the help for 'Name for block in security'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_named_range_border = nameof(fenladex_udf_draritix_control_block_named_range_border);

    /// <summary>
    /// Show the help for 'Named block in column security'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_named_range_data = nameof(fenladex_udf_draritix_control_block_named_range_data);

    /// <summary>
    /// Show the help for 'Code to execute after download'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_on_after_download = nameof(fenladex_udf_draritix_control_block_on_after_download);

    /// <summary>
    /// Show the help for 'Code to execute after upload'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_on_after_upload = nameof(fenladex_udf_draritix_control_block_on_after_upload);

    /// <summary>
    /// Show the help for 'Code to execute before download'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_on_before_download = nameof(fenladex_udf_draritix_control_block_on_before_download);

    /// <summary>
    /// Show the help for 'Code to execute before upload'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_on_before_upload = nameof(fenladex_udf_draritix_control_block_on_before_upload);

    /// <summary>
    /// Show the help for 'Primary key expression'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_primary_key_expression = nameof(fenladex_udf_draritix_control_block_primary_key_expression);

    /// <summary>
    /// Show the help for 'Primary key column names'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_primary_key_expression_real_name = nameof(fenladex_udf_draritix_control_block_primary_key_expression_real_name);

    /// <summary>
    /// Show the help for 'Continue along (row-wise) on repeat'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_repeat_columns_along = nameof(fenladex_udf_draritix_control_block_repeat_columns_along);

    /// <summary>
    /// Show the help for 'Direction for repeat of column'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_repeat_columns_direction = nameof(fenladex_udf_draritix_control_block_repeat_columns_direction);

    /// <summary>
    /// Show the help for 'Continue along (column-wise) on repeat'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_repeat_rows_along = nameof(fenladex_udf_draritix_control_block_repeat_rows_along);

    /// <summary>
    /// Show the help for 'Direction for repeat of rows'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_repeat_rows_direction = nameof(fenladex_udf_draritix_control_block_repeat_rows_direction);

    /// <summary>
    /// Show the help for 'Rows downloaded in last attempt'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_rows_downloaded = nameof(fenladex_udf_draritix_control_block_rows_downloaded);

    /// <summary>
    /// Show the help for 'Rows uploaded in last attempt'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_rows_uploaded = nameof(fenladex_udf_draritix_control_block_rows_uploaded);

    /// <summary>
    /// Show the help for 'Business object identifier'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_select_business_object = nameof(fenladex_udf_draritix_control_block_select_business_object);

    /// <summary>
    /// Show the help for 'Columns in SELECT statement'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_select_clause = nameof(fenladex_udf_draritix_control_block_select_clause);

    /// <summary>
    /// Show the help for 'Row selection clause'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_select_filter_clause = nameof(fenladex_udf_draritix_control_block_select_filter_clause);

    /// <summary>
    /// Show the help for 'Row ordering clause'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_select_ordering_clause = nameof(fenladex_udf_draritix_control_block_select_ordering_clause);

    /// <summary>
    /// Show the help for 'SQL Mode'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_sql_mode = nameof(fenladex_udf_draritix_control_block_sql_mode);

    /// <summary>
    /// Show the help for 'SQL statement'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_sql_statement = nameof(fenladex_udf_draritix_control_block_sql_statement);

    /// <summary>
    /// Show the help for 'X coordinate of the top left of block'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_start_position_x = nameof(fenladex_udf_draritix_control_block_start_position_x);

    /// <summary>
    /// Show the help for 'Y coordinate of the top left of block'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_start_position_y = nameof(fenladex_udf_draritix_control_block_start_position_y);

    /// <summary>
    /// Show the help for 'Z coordinate of the top left of block'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_start_position_z = nameof(fenladex_udf_draritix_control_block_start_position_z);

    /// <summary>
    /// Show the help for 'Transaction expression'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_transaction_expression = nameof(fenladex_udf_draritix_control_block_transaction_expression);

    /// <summary>
    /// Show the help for 'Transaction column names'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_transaction_expression_real_name = nameof(fenladex_udf_draritix_control_block_transaction_expression_real_name);

    /// <summary>
    /// Show the help for 'Upload order'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_upload_order = nameof(fenladex_udf_draritix_control_block_upload_order);

    /// <summary>
    /// Show the help for 'Duration of last upload attempt'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_uploads_last_ms = nameof(fenladex_udf_draritix_control_block_uploads_last_ms);

    /// <summary>
    /// Show the help for 'Maximum duration of upload attempt'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_uploads_max_ms = nameof(fenladex_udf_draritix_control_block_uploads_max_ms);

    /// <summary>
    /// Show the help for 'Minimum duration of upload attempt'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_uploads_min_ms = nameof(fenladex_udf_draritix_control_block_uploads_min_ms);

    /// <summary>
    /// Show the help for 'Number of successful upload attempts'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_uploads_success = nameof(fenladex_udf_draritix_control_block_uploads_success);

    /// <summary>
    /// Show the help for 'Total duration of successful upload attempts'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_uploads_success_total_ms = nameof(fenladex_udf_draritix_control_block_uploads_success_total_ms);

    /// <summary>
    /// Show the help for 'Number of upload attempts'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_uploads_total = nameof(fenladex_udf_draritix_control_block_uploads_total);

    /// <summary>
    /// Show the help for 'Total duration of upload attempts'.
    /// </summary>
    public const string fenladex_udf_draritix_control_block_uploads_total_ms = nameof(fenladex_udf_draritix_control_block_uploads_total_ms);

    /// <summary>
    /// Show the help for 'Company Information'.
    /// </summary>
    public const string fenladex_udf_draritix_control_cytemex = nameof(fenladex_udf_draritix_control_cytemex);

    /// <summary>
    /// Show the help for 'ECB Exchange Rates'.
    /// </summary>
    public const string fenladex_udf_draritix_control_ecb_exchange_rates = nameof(fenladex_udf_draritix_control_ecb_exchange_rates);

    /// <summary>
    /// Show the help for 'Accounts Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_account = nameof(fenladex_udf_draritix_control_eol_account);

    /// <summary>
    /// Show the help for 'Addresses Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_account_address = nameof(fenladex_udf_draritix_control_eol_account_address);

    /// <summary>
    /// Show the help for 'Bank Accounts Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_account_bank_account = nameof(fenladex_udf_draritix_control_eol_account_bank_account);

    /// <summary>
    /// Show the help for 'Account classifications Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_account_classification = nameof(fenladex_udf_draritix_control_eol_account_classification);

    /// <summary>
    /// Show the help for 'Contact people Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_account_contact = nameof(fenladex_udf_draritix_control_eol_account_contact);

    /// <summary>
    /// Show the help for 'Outstanding Items payable Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_ap_outstanding_item = nameof(fenladex_udf_draritix_control_eol_ap_outstanding_item);

    /// <summary>
    /// Show the help for 'Outstanding Items receivable Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_ar_outstanding_item = nameof(fenladex_udf_draritix_control_eol_ar_outstanding_item);

    /// <summary>
    /// Show the help for 'Assets Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_asset = nameof(fenladex_udf_draritix_control_eol_asset);

    /// <summary>
    /// Show the help for 'Groups of assets Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_asset_group = nameof(fenladex_udf_draritix_control_eol_asset_group);

    /// <summary>
    /// Show the help for 'Lines in the balance is Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_balance_line = nameof(fenladex_udf_draritix_control_eol_balance_line);

    /// <summary>
    /// Show the help for 'Lines with Balance per accounting period Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_balance_line_period = nameof(fenladex_udf_draritix_control_eol_balance_line_period);

    /// <summary>
    /// Show the help for 'Create manufacturing assemblies Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_bill_of_material = nameof(fenladex_udf_draritix_control_eol_bill_of_material);

    /// <summary>
    /// Show the help for 'Budget lines Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_budget_line = nameof(fenladex_udf_draritix_control_eol_budget_line);

    /// <summary>
    /// Show the help for 'Budget scenario periods Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_budget_line_period = nameof(fenladex_udf_draritix_control_eol_budget_line_period);

    /// <summary>
    /// Show the help for 'Budget scenarios Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_budget_scenario = nameof(fenladex_udf_draritix_control_eol_budget_scenario);

    /// <summary>
    /// Show the help for 'Code Domain Value Description Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_code_domain_value_description = nameof(fenladex_udf_draritix_control_eol_code_domain_value_description);

    /// <summary>
    /// Show the help for 'Cost Centre Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_cost_centre = nameof(fenladex_udf_draritix_control_eol_cost_centre);

    /// <summary>
    /// Show the help for 'Cost Centre Fin. Period Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_cost_centre_financial_period = nameof(fenladex_udf_draritix_control_eol_cost_centre_financial_period);

    /// <summary>
    /// Show the help for 'Cost Unit Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_cost_unit = nameof(fenladex_udf_draritix_control_eol_cost_unit);

    /// <summary>
    /// Show the help for 'Delivery lines Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_delivery_line = nameof(fenladex_udf_draritix_control_eol_delivery_line);

    /// <summary>
    /// Show the help for 'Divisions Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_division = nameof(fenladex_udf_draritix_control_eol_division);

    /// <summary>
    /// Show the help for 'Employees Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_employee = nameof(fenladex_udf_draritix_control_eol_employee);

    /// <summary>
    /// Show the help for 'Salaries Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_employment_salary = nameof(fenladex_udf_draritix_control_eol_employment_salary);

    /// <summary>
    /// Show the help for 'ExchangeRates Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_exchange_rate = nameof(fenladex_udf_draritix_control_eol_exchange_rate);

    /// <summary>
    /// Show the help for 'Financial periods Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_fin_period = nameof(fenladex_udf_draritix_control_eol_fin_period);

    /// <summary>
    /// Show the help for 'General ledger accounts Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_gl_account = nameof(fenladex_udf_draritix_control_eol_gl_account);

    /// <summary>
    /// Show the help for 'General ledger accounts categories Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_gl_account_category = nameof(fenladex_udf_draritix_control_eol_gl_account_category);

    /// <summary>
    /// Show the help for 'G/L classification members of general ledger account Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_gl_classification_member_account = nameof(fenladex_udf_draritix_control_eol_gl_classification_member_account);

    /// <summary>
    /// Show the help for 'General ledger classification members Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_gl_classification_member_classification = nameof(fenladex_udf_draritix_control_eol_gl_classification_member_classification);

    /// <summary>
    /// Show the help for 'General ledger schemes Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_gl_scheme = nameof(fenladex_udf_draritix_control_eol_gl_scheme);

    /// <summary>
    /// Show the help for 'General ledger entries Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_gl_transaction = nameof(fenladex_udf_draritix_control_eol_gl_transaction);

    /// <summary>
    /// Show the help for 'General ledger entry lines Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_gl_transaction_line = nameof(fenladex_udf_draritix_control_eol_gl_transaction_line);

    /// <summary>
    /// Show the help for 'Sales invoices or Purchase invoices Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_invoice = nameof(fenladex_udf_draritix_control_eol_invoice);

    /// <summary>
    /// Show the help for 'Sales invoice lines or Purchase Invoice Lines Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_invoice_line = nameof(fenladex_udf_draritix_control_eol_invoice_line);

    /// <summary>
    /// Show the help for 'Accounts receivable/payable payments Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_invoice_payment = nameof(fenladex_udf_draritix_control_eol_invoice_payment);

    /// <summary>
    /// Show the help for 'Items Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_item = nameof(fenladex_udf_draritix_control_eol_item);

    /// <summary>
    /// Show the help for 'Items Accounts Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_item_account = nameof(fenladex_udf_draritix_control_eol_item_account);

    /// <summary>
    /// Show the help for 'Item Prices Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_item_price = nameof(fenladex_udf_draritix_control_eol_item_price);

    /// <summary>
    /// Show the help for 'Item Valuation Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_item_valuation = nameof(fenladex_udf_draritix_control_eol_item_valuation);

    /// <summary>
    /// Show the help for 'Item Warehouse Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_item_warehouse = nameof(fenladex_udf_draritix_control_eol_item_warehouse);

    /// <summary>
    /// Show the help for 'Payment conditions Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_payment_condition = nameof(fenladex_udf_draritix_control_eol_payment_condition);

    /// <summary>
    /// Show the help for 'Posted Transaction lines Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_post_gl_transaction_line = nameof(fenladex_udf_draritix_control_eol_post_gl_transaction_line);

    /// <summary>
    /// Show the help for 'Projects Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_project = nameof(fenladex_udf_draritix_control_eol_project);

    /// <summary>
    /// Show the help for 'Project Planning Lines Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_project_planning_line = nameof(fenladex_udf_draritix_control_eol_project_planning_line);

    /// <summary>
    /// Show the help for 'Stock positions Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_stock_position = nameof(fenladex_udf_draritix_control_eol_stock_position);

    /// <summary>
    /// Show the help for 'Timesheet entries Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_timesheet = nameof(fenladex_udf_draritix_control_eol_timesheet);

    /// <summary>
    /// Show the help for 'Logistic Transactions lines Exact Online'.
    /// </summary>
    public const string fenladex_udf_draritix_control_eol_transaction_line = nameof(fenladex_udf_draritix_control_eol_transaction_line);

    /// <summary>
    /// Show the help for 'Facebook: Search for Public Profiles'.
    /// </summary>
    public const string fenladex_udf_draritix_control_facebook = nameof(fenladex_udf_draritix_control_facebook);

    /// <summary>
    /// Show the help for 'Freshdesk'.
    /// </summary>
    public const string fenladex_udf_draritix_control_freshdesk = nameof(fenladex_udf_draritix_control_freshdesk);

    /// <summary>
    /// Show the help for 'Jira'.
    /// </summary>
    public const string fenladex_udf_draritix_control_jira = nameof(fenladex_udf_draritix_control_jira);

    /// <summary>
    /// Show the help for 'Kadaster'.
    /// </summary>
    public const string fenladex_udf_draritix_control_kadaster = nameof(fenladex_udf_draritix_control_kadaster);

    /// <summary>
    /// Show the help for 'Loket.nl'.
    /// </summary>
    public const string fenladex_udf_draritix_control_loket_nl = nameof(fenladex_udf_draritix_control_loket_nl);

    /// <summary>
    /// Show the help for 'Is allowed to make changes in the worksheet outside control blocks'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_allow_changes_outside_blocks = nameof(fenladex_udf_draritix_control_model_allow_changes_outside_blocks);

    /// <summary>
    /// Show the help for 'Has already asked for parameter values'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_already_asked_for_parameters = nameof(fenladex_udf_draritix_control_model_already_asked_for_parameters);

    /// <summary>
    /// Show the help for 'Author of the Excel Model'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_author = nameof(fenladex_udf_draritix_control_model_author);

    /// <summary>
    /// Show the help for 'Contact data of the Author  of the Excel Model'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_author_contact_data = nameof(fenladex_udf_draritix_control_model_author_contact_data);

    /// <summary>
    /// Show the help for 'Logic unique identifier for the Excel model'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_code = nameof(fenladex_udf_draritix_control_model_code);

    /// <summary>
    /// Show the help for 'Comment regarding the Excel Model'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_comment = nameof(fenladex_udf_draritix_control_model_comment);

    /// <summary>
    /// Show the help for 'Company for which the Excel Model was composed for'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_company = nameof(fenladex_udf_draritix_control_model_company);

    /// <summary>
    /// Show the help for 'Copyright for the Excel Model'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_copyright = nameof(fenladex_udf_draritix_control_model_copyright);

    /// <summary>
    /// Show the help for 'Date and time the last download was performed on the model'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_date_last_downloaded = nameof(fenladex_udf_draritix_control_model_date_last_downloaded);

    /// <summary>
    /// Show the help for 'Date and time the model was last opened'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_date_last_opened = nameof(fenladex_udf_draritix_control_model_date_last_opened);

    /// <summary>
    /// Show the help for 'Date last saved'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_date_last_updated = nameof(fenladex_udf_draritix_control_model_date_last_updated);

    /// <summary>
    /// Show the help for 'Date and time the last upload was performed on the model'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_date_last_uploaded = nameof(fenladex_udf_draritix_control_model_date_last_uploaded);

    /// <summary>
    /// Show the help for 'Description for the Excel Model'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_description = nameof(fenladex_udf_draritix_control_model_description);

    /// <summary>
    /// Show the help for 'Instructions for the composite model'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_instructions = nameof(fenladex_udf_draritix_control_model_instructions);

    /// <summary>
    /// Show the help for 'Connection name last used'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_last_connection_name = nameof(fenladex_udf_draritix_control_model_last_connection_name);

    /// <summary>
    /// Show the help for 'User identifier that last opened the Excel Model'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_last_opened_by = nameof(fenladex_udf_draritix_control_model_last_opened_by);

    /// <summary>
    /// Show the help for 'Date and time the model was last opened'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_last_opened_on = nameof(fenladex_udf_draritix_control_model_last_opened_on);

    /// <summary>
    /// Show the help for 'User identifier that last changed the Excel Model'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_last_updated_by = nameof(fenladex_udf_draritix_control_model_last_updated_by);

    /// <summary>
    /// Show the help for 'Date and time the model was last saved'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_last_updated_on = nameof(fenladex_udf_draritix_control_model_last_updated_on);

    /// <summary>
    /// Show the help for 'End date of the time period for which the license applies for compilation'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_license_build_end_date = nameof(fenladex_udf_draritix_control_model_license_build_end_date);

    /// <summary>
    /// Show the help for 'Start date of the time period for which the license applies for compilation'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_license_build_start_date = nameof(fenladex_udf_draritix_control_model_license_build_start_date);

    /// <summary>
    /// Show the help for 'End date of the time period for which the license applies for operation'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_license_end_date = nameof(fenladex_udf_draritix_control_model_license_end_date);

    /// <summary>
    /// Show the help for 'License codes under which the Excel Model was compiled'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_license_license_codes = nameof(fenladex_udf_draritix_control_model_license_license_codes);

    /// <summary>
    /// Show the help for 'Message to be shown before or while usage'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_license_notification = nameof(fenladex_udf_draritix_control_model_license_notification);

    /// <summary>
    /// Show the help for 'Pattern for the application label of the license'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_license_pattern_application_label = nameof(fenladex_udf_draritix_control_model_license_pattern_application_label);

    /// <summary>
    /// Show the help for 'Pattern for number of application users of the license'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_license_pattern_application_users = nameof(fenladex_udf_draritix_control_model_license_pattern_application_users);

    /// <summary>
    /// Show the help for 'Pattern for version of the application for which the license was designated'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_license_pattern_application_version = nameof(fenladex_udf_draritix_control_model_license_pattern_application_version);

    /// <summary>
    /// Show the help for 'Pattern for the non-wildcard identifier of the partition for which the license is valid'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_license_pattern_draretro = nameof(fenladex_udf_draritix_control_model_license_pattern_draretro);

    /// <summary>
    /// Show the help for 'Pattern defining the wildcarded names of the machines the license is allowed to be used on'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_license_pattern_machine_name = nameof(fenladex_udf_draritix_control_model_license_pattern_machine_name);

    /// <summary>
    /// Show the help for 'License Provider'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_license_provider = nameof(fenladex_udf_draritix_control_model_license_provider);

    /// <summary>
    /// Show the help for 'Start date of the time period for which the license applies for operation'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_license_start_date = nameof(fenladex_udf_draritix_control_model_license_start_date);

    /// <summary>
    /// Show the help for 'Name of the Excel Model'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_name = nameof(fenladex_udf_draritix_control_model_name);

    /// <summary>
    /// Show the help for 'Code to execute after a external database connection has been made'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_on_after_connect_database = nameof(fenladex_udf_draritix_control_model_on_after_connect_database);

    /// <summary>
    /// Show the help for 'Code to execute after worksheet download has been made'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_on_after_download = nameof(fenladex_udf_draritix_control_model_on_after_download);

    /// <summary>
    /// Show the help for 'Code to execute after the current Excel Model has been opened'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_on_after_open_workbook = nameof(fenladex_udf_draritix_control_model_on_after_open_workbook);

    /// <summary>
    /// Show the help for 'Code to execute after the partition has changed'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_on_after_partition_change = nameof(fenladex_udf_draritix_control_model_on_after_partition_change);

    /// <summary>
    /// Show the help for 'Code to execute after changes are uploaded to and downloaded from the partition'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_on_after_sync = nameof(fenladex_udf_draritix_control_model_on_after_sync);

    /// <summary>
    /// Show the help for 'Code to execute after worksheet upload has been made'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_on_after_upload = nameof(fenladex_udf_draritix_control_model_on_after_upload);

    /// <summary>
    /// Show the help for 'Code to execute before the current Excel Model is closed'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_on_before_close_workbook = nameof(fenladex_udf_draritix_control_model_on_before_close_workbook);

    /// <summary>
    /// Show the help for 'Code to execute before downloading changes from the partition'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_on_before_download = nameof(fenladex_udf_draritix_control_model_on_before_download);

    /// <summary>
    /// Show the help for 'Code to execute before uploading changes to the partition'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_on_before_sync = nameof(fenladex_udf_draritix_control_model_on_before_sync);

    /// <summary>
    /// Show the help for 'Code to execute before worksheet upload is made'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_on_before_upload = nameof(fenladex_udf_draritix_control_model_on_before_upload);

    /// <summary>
    /// Show the help for 'Repository used when composing the Excel Model'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_repository = nameof(fenladex_udf_draritix_control_model_repository);

    /// <summary>
    /// Show the help for 'Version of the Repository used when composing the Excel Model'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_repository_version = nameof(fenladex_udf_draritix_control_model_repository_version);

    /// <summary>
    /// Show the help for 'Mode when working on revisions'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_revision_mode = nameof(fenladex_udf_draritix_control_model_revision_mode);

    /// <summary>
    /// Show the help for 'Build date of software used to compose the Excel model'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_used_software_build_date = nameof(fenladex_udf_draritix_control_model_used_software_build_date);

    /// <summary>
    /// Show the help for 'Description of sofware used to compose the Excel model'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_used_software_description = nameof(fenladex_udf_draritix_control_model_used_software_description);

    /// <summary>
    /// Show the help for 'Unique code under which the software was granted used to compose the Excel model'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_used_software_license_code = nameof(fenladex_udf_draritix_control_model_used_software_license_code);

    /// <summary>
    /// Show the help for 'Product name of the software used to compose the Excel model'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_used_software_product = nameof(fenladex_udf_draritix_control_model_used_software_product);

    /// <summary>
    /// Show the help for 'Release name of the software used to compose the Excel model'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_used_software_release = nameof(fenladex_udf_draritix_control_model_used_software_release);

    /// <summary>
    /// Show the help for 'Trademark owner of the software used to compose the Excel model'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_used_software_trademark = nameof(fenladex_udf_draritix_control_model_used_software_trademark);

    /// <summary>
    /// Show the help for 'Unique version identifier for the Excel model'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_version = nameof(fenladex_udf_draritix_control_model_version);

    /// <summary>
    /// Show the help for 'XPath query to evaluate'.
    /// </summary>
    public const string fenladex_udf_draritix_control_model_xpath_query = nameof(fenladex_udf_draritix_control_model_xpath_query);

    /// <summary>
    /// Show the help for 'Nmbrs Companies'.
    /// </summary>
    public const string fenladex_udf_draritix_control_nmbrs_company = nameof(fenladex_udf_draritix_control_nmbrs_company);

    /// <summary>
    /// Show the help for 'Nmbrs Debtors'.
    /// </summary>
    public const string fenladex_udf_draritix_control_nmbrs_debtor = nameof(fenladex_udf_draritix_control_nmbrs_debtor);

    /// <summary>
    /// Show the help for 'Octopus Administration'.
    /// </summary>
    public const string fenladex_udf_draritix_control_octopus = nameof(fenladex_udf_draritix_control_octopus);

    /// <summary>
    /// Show the help for 'Odoo Entities'.
    /// </summary>
    public const string fenladex_udf_draritix_control_odoo = nameof(fenladex_udf_draritix_control_odoo);

    /// <summary>
    /// Show the help for 'Open Exchange Rates'.
    /// </summary>
    public const string fenladex_udf_draritix_control_open_exchange_rates = nameof(fenladex_udf_draritix_control_open_exchange_rates);

    /// <summary>
    /// Show the help for 'Description for the parameter'.
    /// </summary>
    public const string fenladex_udf_draritix_control_parameter_description = nameof(fenladex_udf_draritix_control_parameter_description);

    /// <summary>
    /// Show the help for 'Value for the parameter'.
    /// </summary>
    public const string fenladex_udf_draritix_control_parameter_value = nameof(fenladex_udf_draritix_control_parameter_value);

    /// <summary>
    /// Show the help for 'Producer application causing the download of rows'.
    /// </summary>
    public const string fenladex_udf_draritix_control_producer_application = nameof(fenladex_udf_draritix_control_producer_application);

    /// <summary>
    /// Show the help for 'Rijsdienst voor Wegverkeer'.
    /// </summary>
    public const string fenladex_udf_draritix_control_rdw_nl = nameof(fenladex_udf_draritix_control_rdw_nl);

    /// <summary>
    /// Show the help for 'Salesforce'.
    /// </summary>
    public const string fenladex_udf_draritix_control_salesforce = nameof(fenladex_udf_draritix_control_salesforce);

    /// <summary>
    /// Show the help for 'Teamleader Companies'.
    /// </summary>
    public const string fenladex_udf_draritix_control_teamleader_company = nameof(fenladex_udf_draritix_control_teamleader_company);

    /// <summary>
    /// Show the help for 'Version of the binary'.
    /// </summary>
    public const string fenladex_udf_draritix_control_version = nameof(fenladex_udf_draritix_control_version);

    /// <summary>
    /// Show the help for 'Vision Processes'.
    /// </summary>
    public const string fenladex_udf_draritix_control_vision_process = nameof(fenladex_udf_draritix_control_vision_process);

    /// <summary>
    /// Show the help for 'Vision Projects'.
    /// </summary>
    public const string fenladex_udf_draritix_control_vision_project = nameof(fenladex_udf_draritix_control_vision_project);

    /// <summary>
    /// Show the help for 'Visma.net'.
    /// </summary>
    public const string fenladex_udf_draritix_control_visma_net = nameof(fenladex_udf_draritix_control_visma_net);

    /// <summary>
    /// Show the help for 'Visma Severa'.
    /// </summary>
    public const string fenladex_udf_draritix_control_visma_severa = nameof(fenladex_udf_draritix_control_visma_severa);

    /// <summary>
    /// Show the help for 'Wikipedia: Search for Page Content'.
    /// </summary>
    public const string fenladex_udf_draritix_control_wikipedia = nameof(fenladex_udf_draritix_control_wikipedia);

    /// <summary>
    /// Show the help for 'Retrieve environment translation'.
    /// </summary>
    public const string fenladex_udf_draritix_translation = nameof(fenladex_udf_draritix_translation);

    /// <summary>
    /// Get timestamp of the last sessions of the hour to have access to the Draritix Host.
    /// </summary>
    public const string fenladex_udf_last_log_off = nameof(fenladex_udf_last_log_off);

    /// <summary>
    /// Get timestamp of the last session of the hour to have access to the Draritix Host.
    /// </summary>
    public const string fenladex_udf_last_log_on = nameof(fenladex_udf_last_log_on);

    /// <summary>
    /// No download or upload, but Excel Workbook may be changed. Deny active scripting.
    /// </summary>
    public const string fenladex_udf_mode_alterworkbook = nameof(fenladex_udf_mode_alterworkbook);

    /// <summary>
    /// No download or upload, but Excel Workbook may be changed. Allow active scripting on break.
    /// </summary>
    public const string fenladex_udf_mode_atrisk = nameof(fenladex_udf_mode_atrisk);

    /// <summary>
    /// No download or upload, nor Excel Workbook may be changed. Deny active scripting.
    /// </summary>
    public const string fenladex_udf_mode_none = nameof(fenladex_udf_mode_none);

    /// <summary>
    /// Execute a SQL-statement with scalar result.
    /// </summary>
    public const string fenladex_udf_sql_select_scalar = nameof(fenladex_udf_sql_select_scalar);

    /// <summary>
    /// Execute a SQL-statement with tabular result.
    /// </summary>
    public const string fenladex_udf_sql_select_table = nameof(fenladex_udf_sql_select_table);

    /// <summary>
    /// Synchronize the facts with the Draritix Host.
    /// </summary>
    public const string fenladex_udf_sync_all = nameof(fenladex_udf_sync_all);

    /// <summary>
    /// Download the facts of the Draritix Host.
    /// </summary>
    public const string fenladex_udf_sync_download = nameof(fenladex_udf_sync_download);

    /// <summary>
    /// Upload the changes to the Draritix Host.
    /// </summary>
    public const string fenladex_udf_sync_upload = nameof(fenladex_udf_sync_upload);

    /// <summary>
    /// Show an SQL expression on context functions.
    /// </summary>
    public const string fenladex_udf_system_variable = nameof(fenladex_udf_system_variable);

    /// <summary>
    /// Get the user logon code in the Draritix Host.
    /// </summary>
    public const string fenladex_udf_user_logon_code = nameof(fenladex_udf_user_logon_code);

    /// <summary>
    /// Show the help for 'Configure user in partition'.
    /// </summary>
    public const string fenladex_user_details = nameof(fenladex_user_details);

    /// <summary>
    /// Show the help for 'Users in partition'.
    /// </summary>
    public const string fenladex_user_list = nameof(fenladex_user_list);

    /// <summary>
    /// Show the help for 'Configure user role'.
    /// </summary>
    public const string fenladex_user_role_details = nameof(fenladex_user_role_details);

    /// <summary>
    /// Show the help for 'Roles on users'.
    /// </summary>
    public const string fenladex_user_role_list = nameof(fenladex_user_role_list);

    /// <summary>
    /// Show the help for 'Configure column on view'.
    /// </summary>
    public const string fenladex_view_column_details = nameof(fenladex_view_column_details);

    /// <summary>
    /// Show the help for 'Columns in view'.
    /// </summary>
    public const string fenladex_view_column_list = nameof(fenladex_view_column_list);

    /// <summary>
    /// Show the help for 'Configure view'.
    /// </summary>
    public const string fenladex_view_details = nameof(fenladex_view_details);

    /// <summary>
    /// Show the help for 'Configure element from view'.
    /// </summary>
    public const string fenladex_view_element_details = nameof(fenladex_view_element_details);

    /// <summary>
    /// Show the help for 'Elements from view'.
    /// </summary>
    public const string fenladex_view_element_list = nameof(fenladex_view_element_list);

    /// <summary>
    /// Show the help for 'Views'.
    /// </summary>
    public const string fenladex_view_list = nameof(fenladex_view_list);

    /// <summary>
    /// Show the help for 'Functions and operators for web UI'.
    /// </summary>
    public const string fenladex_web = nameof(fenladex_web);

    /// <summary>
    /// Show the help for 'Local functions'.
    /// </summary>
    public const string fenladex_web_function_list = nameof(fenladex_web_function_list);

    /// <summary>
    /// Show the help for 'Web UI SQL*Plus Query Tool: Measure Use'.
    /// </summary>
    public const string fenladex_web_measure_use = nameof(fenladex_web_measure_use);

    /// <summary>
    /// Show the help for 'Web UI SQL*Plus Query Tool'.
    /// </summary>
    public const string fenladex_web_query_tool = nameof(fenladex_web_query_tool);

    /// <summary>
    /// Show the help for 'Web UI SQL*Plus Query Tool: Experimental Advertorials'.
    /// </summary>
    public const string fenladex_web_query_tool_advertorials = nameof(fenladex_web_query_tool_advertorials);

    /// <summary>
    /// Show the help for 'Web UI SQL*Plus Query Tool: Execute'.
    /// </summary>
    public const string fenladex_web_query_tool_execute = nameof(fenladex_web_query_tool_execute);

    /// <summary>
    /// Show the help for 'Web UI SQL*Plus Query Tool: Object Explorer'.
    /// </summary>
    public const string fenladex_web_query_tool_object_explorer = nameof(fenladex_web_query_tool_object_explorer);

    /// <summary>
    /// Show the help for 'Web UI SQL*Plus Query Tool: Partition Chooser'.
    /// </summary>
    public const string fenladex_web_query_tool_partition_choser = nameof(fenladex_web_query_tool_partition_choser);

    /// <summary>
    /// Show the help for 'Web UI SQL*Plus Query Tool: Query Results'.
    /// </summary>
    public const string fenladex_web_query_tool_results = nameof(fenladex_web_query_tool_results);

    /// <summary>
    /// Show the help for 'Web UI SQL*Plus Query Tool: Search Query Results'.
    /// </summary>
    public const string fenladex_web_query_tool_results_search = nameof(fenladex_web_query_tool_results_search);

    /// <summary>
    /// Show the help for 'Configure web service cache'.
    /// </summary>
    public const string fenladex_ws_cache_details = nameof(fenladex_ws_cache_details);

    /// <summary>
    /// Show the help for 'Web service cache'.
    /// </summary>
    public const string fenladex_ws_cache_list = nameof(fenladex_ws_cache_list);

    /// <summary>
    /// xxxdummyxxx3
    /// </summary>
    public const string xxxdummyxxx3 = nameof(xxxdummyxxx3);

    /// <summary>
    /// Debug SQL statements.
    /// </summary>
    public const string fenladex_querytool_debug = nameof(fenladex_querytool_debug);

    /// <summary>
    /// Debug runtime statements.
    /// </summary>
    public const string fenladex_runtime_debug = nameof(fenladex_runtime_debug);

    /// <summary>
    /// Debug SQL execution in web development.
    /// </summary>
    public const string fenladex_cloud_development_sql_debug = nameof(fenladex_cloud_development_sql_debug);

    /// <summary>
    /// Show the help for 'Abs'.
    /// </summary>
    public const string fenladex_sql_func_abs = nameof(fenladex_sql_func_abs);

    /// <summary>
    /// Show the help for 'Acos'.
    /// </summary>
    public const string fenladex_sql_func_acos = nameof(fenladex_sql_func_acos);

    /// <summary>
    /// Show the help for 'Add_Months'.
    /// </summary>
    public const string fenladex_sql_func_add_months = nameof(fenladex_sql_func_add_months);

    /// <summary>
    /// Show the help for 'Anonymize'.
    /// </summary>
    public const string fenladex_sql_func_anonymize = nameof(fenladex_sql_func_anonymize);

    /// <summary>
    /// Show the help for 'Ascii'.
    /// </summary>
    public const string fenladex_sql_func_ascii = nameof(fenladex_sql_func_ascii);

    /// <summary>
    /// Show the help for 'Ascii_To_Blob'.
    /// </summary>
    public const string fenladex_sql_func_ascii_to_blob = nameof(fenladex_sql_func_ascii_to_blob);

    /// <summary>
    /// Show the help for 'Asin'.
    /// </summary>
    public const string fenladex_sql_func_asin = nameof(fenladex_sql_func_asin);

    /// <summary>
    /// Show the help for 'Atan'.
    /// </summary>
    public const string fenladex_sql_func_atan = nameof(fenladex_sql_func_atan);

    /// <summary>
    /// Show the help for 'Atan2'.
    /// </summary>
    public const string fenladex_sql_func_atan2 = nameof(fenladex_sql_func_atan2);

    /// <summary>
    /// Show the help for 'Barcode_QR'.
    /// </summary>
    public const string fenladex_sql_func_barcode_qr = nameof(fenladex_sql_func_barcode_qr);

    /// <summary>
    /// Show the help for 'Barcode_QR_EPC'.
    /// </summary>
    public const string fenladex_sql_func_barcode_qr_epc = nameof(fenladex_sql_func_barcode_qr_epc);

    /// <summary>
    /// Show the help for 'Base64_Decode'.
    /// </summary>
    public const string fenladex_sql_func_base64_decode = nameof(fenladex_sql_func_base64_decode);

    /// <summary>
    /// Show the help for 'Base64_Encode'.
    /// </summary>
    public const string fenladex_sql_func_base64_encode = nameof(fenladex_sql_func_base64_encode);

    /// <summary>
    /// Show the help for 'Basename'.
    /// </summary>
    public const string fenladex_sql_func_basename = nameof(fenladex_sql_func_basename);

    /// <summary>
    /// Show the help for 'Bit_Length'.
    /// </summary>
    public const string fenladex_sql_func_bit_length = nameof(fenladex_sql_func_bit_length);

    /// <summary>
    /// Show the help for 'Blob_To_Text'.
    /// </summary>
    public const string fenladex_sql_func_blob_to_text = nameof(fenladex_sql_func_blob_to_text);

    /// <summary>
    /// Show the help for 'Camel'.
    /// </summary>
    public const string fenladex_sql_func_camel = nameof(fenladex_sql_func_camel);

    /// <summary>
    /// Show the help for 'Ceil'.
    /// </summary>
    public const string fenladex_sql_func_ceil = nameof(fenladex_sql_func_ceil);

    /// <summary>
    /// Show the help for 'CharIndex'.
    /// </summary>
    public const string fenladex_sql_func_charindex = nameof(fenladex_sql_func_charindex);

    /// <summary>
    /// Show the help for 'Chr'.
    /// </summary>
    public const string fenladex_sql_func_chr = nameof(fenladex_sql_func_chr);

    /// <summary>
    /// Show the help for 'Clock_Offset_Avg'.
    /// </summary>
    public const string fenladex_sql_func_clock_offset_avg = nameof(fenladex_sql_func_clock_offset_avg);

    /// <summary>
    /// Show the help for 'Clock_Offset_Last'.
    /// </summary>
    public const string fenladex_sql_func_clock_offset_last = nameof(fenladex_sql_func_clock_offset_last);

    /// <summary>
    /// Show the help for 'Coalesce'.
    /// </summary>
    public const string fenladex_sql_func_coalesce = nameof(fenladex_sql_func_coalesce);

    /// <summary>
    /// Show the help for 'Concat'.
    /// </summary>
    public const string fenladex_sql_func_concat = nameof(fenladex_sql_func_concat);

    /// <summary>
    /// Show the help for 'ConvertNumericToTime'.
    /// </summary>
    public const string fenladex_sql_func_convertnumerictotime = nameof(fenladex_sql_func_convertnumerictotime);

    /// <summary>
    /// Show the help for 'Cos'.
    /// </summary>
    public const string fenladex_sql_func_cos = nameof(fenladex_sql_func_cos);

    /// <summary>
    /// Show the help for 'Covfefify'.
    /// </summary>
    public const string fenladex_sql_func_covfefify = nameof(fenladex_sql_func_covfefify);

    /// <summary>
    /// Show the help for 'CSVDecode'.
    /// </summary>
    public const string fenladex_sql_func_csvdecode = nameof(fenladex_sql_func_csvdecode);

    /// <summary>
    /// Show the help for 'CSVEncode'.
    /// </summary>
    public const string fenladex_sql_func_csvencode = nameof(fenladex_sql_func_csvencode);

    /// <summary>
    /// Show the help for 'Date_Ceil'.
    /// </summary>
    public const string fenladex_sql_func_date_ceil = nameof(fenladex_sql_func_date_ceil);

    /// <summary>
    /// Show the help for 'Date_Floor'.
    /// </summary>
    public const string fenladex_sql_func_date_floor = nameof(fenladex_sql_func_date_floor);

    /// <summary>
    /// Show the help for 'Date_Round'.
    /// </summary>
    public const string fenladex_sql_func_date_round = nameof(fenladex_sql_func_date_round);

    /// <summary>
    /// Show the help for 'Date_Trunc'.
    /// </summary>
    public const string fenladex_sql_func_date_trunc = nameof(fenladex_sql_func_date_trunc);

    /// <summary>
    /// Show the help for 'DateAdd'.
    /// </summary>
    public const string fenladex_sql_func_dateadd = nameof(fenladex_sql_func_dateadd);

    /// <summary>
    /// Show the help for 'DateDiff'.
    /// </summary>
    public const string fenladex_sql_func_datediff = nameof(fenladex_sql_func_datediff);

    /// <summary>
    /// Show the help for 'DateDiff_Big'.
    /// </summary>
    public const string fenladex_sql_func_datediff_big = nameof(fenladex_sql_func_datediff_big);

    /// <summary>
    /// Show the help for 'DateFromParts'.
    /// </summary>
    public const string fenladex_sql_func_datefromparts = nameof(fenladex_sql_func_datefromparts);

    /// <summary>
    /// Show the help for 'DatePart'.
    /// </summary>
    public const string fenladex_sql_func_datepart = nameof(fenladex_sql_func_datepart);

    /// <summary>
    /// Show the help for 'Datetime2fromparts'.
    /// </summary>
    public const string fenladex_sql_func_datetime2fromparts = nameof(fenladex_sql_func_datetime2fromparts);

    /// <summary>
    /// Show the help for 'Day'.
    /// </summary>
    public const string fenladex_sql_func_day = nameof(fenladex_sql_func_day);

    /// <summary>
    /// Show the help for 'DayofWeek'.
    /// </summary>
    public const string fenladex_sql_func_dayofweek = nameof(fenladex_sql_func_dayofweek);

    /// <summary>
    /// Show the help for 'Dayofyear'.
    /// </summary>
    public const string fenladex_sql_func_dayofyear = nameof(fenladex_sql_func_dayofyear);

    /// <summary>
    /// Show the help for 'Decode'.
    /// </summary>
    public const string fenladex_sql_func_decode = nameof(fenladex_sql_func_decode);

    /// <summary>
    /// Show the help for 'Dense_Rank'.
    /// </summary>
    public const string fenladex_sql_func_dense_rank = nameof(fenladex_sql_func_dense_rank);

    /// <summary>
    /// Show the help for 'DoubleMetaphone'.
    /// </summary>
    public const string fenladex_sql_func_dmetaphone = nameof(fenladex_sql_func_dmetaphone);

    /// <summary>
    /// Show the help for 'DoubleMetaphone_Alt'.
    /// </summary>
    public const string fenladex_sql_func_dmetaphone_alt = nameof(fenladex_sql_func_dmetaphone_alt);

    /// <summary>
    /// Show the help for 'Excel_Day'.
    /// </summary>
    public const string fenladex_sql_func_excel_day = nameof(fenladex_sql_func_excel_day);

    /// <summary>
    /// Show the help for 'Exp'.
    /// </summary>
    public const string fenladex_sql_func_exp = nameof(fenladex_sql_func_exp);

    /// <summary>
    /// Show the help for 'Floor'.
    /// </summary>
    public const string fenladex_sql_func_floor = nameof(fenladex_sql_func_floor);

    /// <summary>
    /// Show the help for 'From_UnixTime'.
    /// </summary>
    public const string fenladex_sql_func_from_unixtime = nameof(fenladex_sql_func_from_unixtime);

    /// <summary>
    /// Show the help for 'Group_Avg'.
    /// </summary>
    public const string fenladex_sql_func_group_avg = nameof(fenladex_sql_func_group_avg);

    /// <summary>
    /// Show the help for 'Group_Count'.
    /// </summary>
    public const string fenladex_sql_func_group_count = nameof(fenladex_sql_func_group_count);

    /// <summary>
    /// Show the help for 'Group_First'.
    /// </summary>
    public const string fenladex_sql_func_group_first = nameof(fenladex_sql_func_group_first);

    /// <summary>
    /// Show the help for 'Group_Last'.
    /// </summary>
    public const string fenladex_sql_func_group_last = nameof(fenladex_sql_func_group_last);

    /// <summary>
    /// Show the help for 'Group_Listagg'.
    /// </summary>
    public const string fenladex_sql_func_group_listagg = nameof(fenladex_sql_func_group_listagg);

    /// <summary>
    /// Show the help for 'Group_Max'.
    /// </summary>
    public const string fenladex_sql_func_group_max = nameof(fenladex_sql_func_group_max);

    /// <summary>
    /// Show the help for 'Group_Min'.
    /// </summary>
    public const string fenladex_sql_func_group_min = nameof(fenladex_sql_func_group_min);

    /// <summary>
    /// Show the help for 'Greatest'.
    /// </summary>
    public const string fenladex_sql_func_greatest = nameof(fenladex_sql_func_greatest);

    /// <summary>
    /// Show the help for 'Group_Product'.
    /// </summary>
    public const string fenladex_sql_func_group_product = nameof(fenladex_sql_func_group_product);

    /// <summary>
    /// Show the help for 'Group_Stddev'.
    /// </summary>
    public const string fenladex_sql_func_group_stddev = nameof(fenladex_sql_func_group_stddev);

    /// <summary>
    /// Show the help for 'Group_Sum'.
    /// </summary>
    public const string fenladex_sql_func_group_sum = nameof(fenladex_sql_func_group_sum);

    /// <summary>
    /// Show the help for 'Group_Zip'.
    /// </summary>
    public const string fenladex_sql_func_group_zip = nameof(fenladex_sql_func_group_zip);

    /// <summary>
    /// Show the help for 'GZip'.
    /// </summary>
    public const string fenladex_sql_func_gzip = nameof(fenladex_sql_func_gzip);

    /// <summary>
    /// Show the help for 'Hex_To_Blob'.
    /// </summary>
    public const string fenladex_sql_func_hex_to_blob = nameof(fenladex_sql_func_hex_to_blob);

    /// <summary>
    /// Show the help for 'Hour'.
    /// </summary>
    public const string fenladex_sql_func_hour = nameof(fenladex_sql_func_hour);

    /// <summary>
    /// Show the help for 'HTMLDecode'.
    /// </summary>
    public const string fenladex_sql_func_htmldecode = nameof(fenladex_sql_func_htmldecode);

    /// <summary>
    /// Show the help for 'HTMLEncode'.
    /// </summary>
    public const string fenladex_sql_func_htmlencode = nameof(fenladex_sql_func_htmlencode);

    /// <summary>
    /// Show the help for 'HTTPGet'.
    /// </summary>
    public const string fenladex_sql_func_httpget = nameof(fenladex_sql_func_httpget);

    /// <summary>
    /// Show the help for 'HTTPGet_Text'.
    /// </summary>
    public const string fenladex_sql_func_httpget_text = nameof(fenladex_sql_func_httpget_text);

    /// <summary>
    /// Show the help for 'HTTPPost'.
    /// </summary>
    public const string fenladex_sql_func_httppost = nameof(fenladex_sql_func_httppost);

    /// <summary>
    /// Show the help for 'InitCap'.
    /// </summary>
    public const string fenladex_sql_func_initcap = nameof(fenladex_sql_func_initcap);

    /// <summary>
    /// Show the help for 'InStr'.
    /// </summary>
    public const string fenladex_sql_func_instr = nameof(fenladex_sql_func_instr);

    /// <summary>
    /// Show the help for 'Is_Boolean'.
    /// </summary>
    public const string fenladex_sql_func_is_boolean = nameof(fenladex_sql_func_is_boolean);

    /// <summary>
    /// Show the help for 'Is_Date'.
    /// </summary>
    public const string fenladex_sql_func_is_date = nameof(fenladex_sql_func_is_date);

    /// <summary>
    /// Show the help for 'Is_EMail'.
    /// </summary>
    public const string fenladex_sql_func_is_email = nameof(fenladex_sql_func_is_email);

    /// <summary>
    /// Show the help for 'Is_EU_VAT'.
    /// </summary>
    public const string fenladex_sql_func_is_eu_vat = nameof(fenladex_sql_func_is_eu_vat);

    /// <summary>
    /// Show the help for 'Is_GUID'.
    /// </summary>
    public const string fenladex_sql_func_is_guid = nameof(fenladex_sql_func_is_guid);

    /// <summary>
    /// Show the help for 'Is_IBAN'.
    /// </summary>
    public const string fenladex_sql_func_is_iban = nameof(fenladex_sql_func_is_iban);

    /// <summary>
    /// Show the help for 'Is_Number'.
    /// </summary>
    public const string fenladex_sql_func_is_number = nameof(fenladex_sql_func_is_number);

    /// <summary>
    /// Show the help for 'Is_Phone_Number'.
    /// </summary>
    public const string fenladex_sql_func_is_phone_number = nameof(fenladex_sql_func_is_phone_number);

    /// <summary>
    /// Show the help for 'Is_URI'.
    /// </summary>
    public const string fenladex_sql_func_is_uri = nameof(fenladex_sql_func_is_uri);

    /// <summary>
    /// Show the help for 'Is_VIES_EU_VAT'.
    /// </summary>
    public const string fenladex_sql_func_is_vies_eu_vat = nameof(fenladex_sql_func_is_vies_eu_vat);

    /// <summary>
    /// Show the help for 'JSONDecode'.
    /// </summary>
    public const string fenladex_sql_func_jsondecode = nameof(fenladex_sql_func_jsondecode);

    /// <summary>
    /// Show the help for 'JSONEncode'.
    /// </summary>
    public const string fenladex_sql_func_jsonencode = nameof(fenladex_sql_func_jsonencode);

    /// <summary>
    /// Show the help for 'JSONFormat'.
    /// </summary>
    public const string fenladex_sql_func_jsonformat = nameof(fenladex_sql_func_jsonformat);

    /// <summary>
    /// Show the help for 'Least'.
    /// </summary>
    public const string fenladex_sql_func_least = nameof(fenladex_sql_func_least);

    /// <summary>
    /// Show the help for 'Left'.
    /// </summary>
    public const string fenladex_sql_func_left = nameof(fenladex_sql_func_left);

    /// <summary>
    /// Show the help for 'Length'.
    /// </summary>
    public const string fenladex_sql_func_length = nameof(fenladex_sql_func_length);

    /// <summary>
    /// Show the help for 'Levenshtein'.
    /// </summary>
    public const string fenladex_sql_func_levenshtein = nameof(fenladex_sql_func_levenshtein);

    /// <summary>
    /// Show the help for 'Levenshtein_Ratio'.
    /// </summary>
    public const string fenladex_sql_func_levenshtein_ratio = nameof(fenladex_sql_func_levenshtein_ratio);

    /// <summary>
    /// Show the help for 'Log'.
    /// </summary>
    public const string fenladex_sql_func_log = nameof(fenladex_sql_func_log);

    /// <summary>
    /// Show the help for 'Lower'.
    /// </summary>
    public const string fenladex_sql_func_lower = nameof(fenladex_sql_func_lower);

    /// <summary>
    /// Show the help for 'LPad'.
    /// </summary>
    public const string fenladex_sql_func_lpad = nameof(fenladex_sql_func_lpad);

    /// <summary>
    /// Show the help for 'LTrim'.
    /// </summary>
    public const string fenladex_sql_func_ltrim = nameof(fenladex_sql_func_ltrim);

    /// <summary>
    /// Show the help for 'LTrimText'.
    /// </summary>
    public const string fenladex_sql_func_ltrimtext = nameof(fenladex_sql_func_ltrimtext);

    /// <summary>
    /// Show the help for 'MD5'.
    /// </summary>
    public const string fenladex_sql_func_md5 = nameof(fenladex_sql_func_md5);

    /// <summary>
    /// Show the help for 'Metaphone'.
    /// </summary>
    public const string fenladex_sql_func_metaphone = nameof(fenladex_sql_func_metaphone);

    /// <summary>
    /// Show the help for 'Metaphone3'.
    /// </summary>
    public const string fenladex_sql_func_metaphone3 = nameof(fenladex_sql_func_metaphone3);

    /// <summary>
    /// Show the help for 'Metaphone3_Alt'.
    /// </summary>
    public const string fenladex_sql_func_metaphone3_alt = nameof(fenladex_sql_func_metaphone3_alt);

    /// <summary>
    /// Show the help for 'Microsecond'.
    /// </summary>
    public const string fenladex_sql_func_microsecond = nameof(fenladex_sql_func_microsecond);

    /// <summary>
    /// Show the help for 'Millisecond'.
    /// </summary>
    public const string fenladex_sql_func_millisecond = nameof(fenladex_sql_func_millisecond);

    /// <summary>
    /// Show the help for 'Minute'.
    /// </summary>
    public const string fenladex_sql_func_minute = nameof(fenladex_sql_func_minute);

    /// <summary>
    /// Show the help for 'Mod'.
    /// </summary>
    public const string fenladex_sql_func_mod = nameof(fenladex_sql_func_mod);

    /// <summary>
    /// Show the help for 'Month'.
    /// </summary>
    public const string fenladex_sql_func_month = nameof(fenladex_sql_func_month);

    /// <summary>
    /// Show the help for 'Months_Between'.
    /// </summary>
    public const string fenladex_sql_func_months_between = nameof(fenladex_sql_func_months_between);

    /// <summary>
    /// Show the help for 'NewTime'.
    /// </summary>
    public const string fenladex_sql_func_new_time = nameof(fenladex_sql_func_new_time);

    /// <summary>
    /// Show the help for 'NewId'.
    /// </summary>
    public const string fenladex_sql_func_newid = nameof(fenladex_sql_func_newid);

    /// <summary>
    /// Show the help for 'NGram_Dice'.
    /// </summary>
    public const string fenladex_sql_func_ngram_dice = nameof(fenladex_sql_func_ngram_dice);

    /// <summary>
    /// Show the help for 'Normalize'.
    /// </summary>
    public const string fenladex_sql_func_normalize = nameof(fenladex_sql_func_normalize);

    /// <summary>
    /// Show the help for 'Number_To_Speech'.
    /// </summary>
    public const string fenladex_sql_func_number_to_speech = nameof(fenladex_sql_func_number_to_speech);

    /// <summary>
    /// Show the help for 'Nvl'.
    /// </summary>
    public const string fenladex_sql_func_nvl = nameof(fenladex_sql_func_nvl);

    /// <summary>
    /// Show the help for 'Object_Exists'.
    /// </summary>
    public const string fenladex_sql_func_object_exists = nameof(fenladex_sql_func_object_exists);

    /// <summary>
    /// Show the help for 'Octet_Length'.
    /// </summary>
    public const string fenladex_sql_func_octet_length = nameof(fenladex_sql_func_octet_length);

    /// <summary>
    /// Show the help for 'Phone_Number_To_E164'.
    /// </summary>
    public const string fenladex_sql_func_phone_number_to_e164 = nameof(fenladex_sql_func_phone_number_to_e164);

    /// <summary>
    /// Show the help for 'Phone_Number_To_International'.
    /// </summary>
    public const string fenladex_sql_func_phone_number_to_international = nameof(fenladex_sql_func_phone_number_to_international);

    /// <summary>
    /// Show the help for 'Phone_Number_To_National'.
    /// </summary>
    public const string fenladex_sql_func_phone_number_to_national = nameof(fenladex_sql_func_phone_number_to_national);

    /// <summary>
    /// Show the help for 'Phone_Number_Type'.
    /// </summary>
    public const string fenladex_sql_func_phone_number_type = nameof(fenladex_sql_func_phone_number_type);

    /// <summary>
    /// Show the help for 'Power'.
    /// </summary>
    public const string fenladex_sql_func_power = nameof(fenladex_sql_func_power);

    /// <summary>
    /// Show the help for 'Quarter'.
    /// </summary>
    public const string fenladex_sql_func_quarter = nameof(fenladex_sql_func_quarter);

    /// <summary>
    /// Show the help for 'Quote_Ident'.
    /// </summary>
    public const string fenladex_sql_func_quote_ident = nameof(fenladex_sql_func_quote_ident);

    /// <summary>
    /// Show the help for 'Quote_Literal'.
    /// </summary>
    public const string fenladex_sql_func_quote_literal = nameof(fenladex_sql_func_quote_literal);

    /// <summary>
    /// Show the help for 'Quote_Nullable'.
    /// </summary>
    public const string fenladex_sql_func_quote_nullable = nameof(fenladex_sql_func_quote_nullable);

    /// <summary>
    /// Show the help for 'Raise_Error'.
    /// </summary>
    public const string fenladex_sql_func_raise_error = nameof(fenladex_sql_func_raise_error);

    /// <summary>
    /// Show the help for 'Random'.
    /// </summary>
    public const string fenladex_sql_func_random = nameof(fenladex_sql_func_random);

    /// <summary>
    /// Show the help for 'Random_Blob'.
    /// </summary>
    public const string fenladex_sql_func_random_blob = nameof(fenladex_sql_func_random_blob);

    /// <summary>
    /// Show the help for 'Rank'.
    /// </summary>
    public const string fenladex_sql_func_rank = nameof(fenladex_sql_func_rank);

    /// <summary>
    /// Show the help for 'RegExp_Count'.
    /// </summary>
    public const string fenladex_sql_func_regexp_count = nameof(fenladex_sql_func_regexp_count);

    /// <summary>
    /// Show the help for 'RegExp_InStr'.
    /// </summary>
    public const string fenladex_sql_func_regexp_instr = nameof(fenladex_sql_func_regexp_instr);

    /// <summary>
    /// Show the help for 'RegExp_Like'.
    /// </summary>
    public const string fenladex_sql_func_regexp_like = nameof(fenladex_sql_func_regexp_like);

    /// <summary>
    /// Show the help for 'RegExp_Replace'.
    /// </summary>
    public const string fenladex_sql_func_regexp_replace = nameof(fenladex_sql_func_regexp_replace);

    /// <summary>
    /// Show the help for 'RegExp_SubStr'.
    /// </summary>
    public const string fenladex_sql_func_regexp_substr = nameof(fenladex_sql_func_regexp_substr);

    /// <summary>
    /// Show the help for 'Remainder'.
    /// </summary>
    public const string fenladex_sql_func_remainder = nameof(fenladex_sql_func_remainder);

    /// <summary>
    /// Show the help for 'Repeat'.
    /// </summary>
    public const string fenladex_sql_func_repeat = nameof(fenladex_sql_func_repeat);

    /// <summary>
    /// Show the help for 'Replace'.
    /// </summary>
    public const string fenladex_sql_func_replace = nameof(fenladex_sql_func_replace);

    /// <summary>
    /// Show the help for 'Reverse'.
    /// </summary>
    public const string fenladex_sql_func_reverse = nameof(fenladex_sql_func_reverse);

    /// <summary>
    /// Show the help for 'Right'.
    /// </summary>
    public const string fenladex_sql_func_right = nameof(fenladex_sql_func_right);

    /// <summary>
    /// Show the help for 'Round'.
    /// </summary>
    public const string fenladex_sql_func_round = nameof(fenladex_sql_func_round);

    /// <summary>
    /// Show the help for 'Row_Number'.
    /// </summary>
    public const string fenladex_sql_func_row_number = nameof(fenladex_sql_func_row_number);

    /// <summary>
    /// Show the help for 'RPad'.
    /// </summary>
    public const string fenladex_sql_func_rpad = nameof(fenladex_sql_func_rpad);

    /// <summary>
    /// Show the help for 'RTrim'.
    /// </summary>
    public const string fenladex_sql_func_rtrim = nameof(fenladex_sql_func_rtrim);

    /// <summary>
    /// Show the help for 'RTrimText'.
    /// </summary>
    public const string fenladex_sql_func_rtrimtext = nameof(fenladex_sql_func_rtrimtext);

    /// <summary>
    /// Show the help for 'Second'.
    /// </summary>
    public const string fenladex_sql_func_second = nameof(fenladex_sql_func_second);

    /// <summary>
    /// Show the help for 'SHA1'.
    /// </summary>
    public const string fenladex_sql_func_sha1 = nameof(fenladex_sql_func_sha1);

    /// <summary>
    /// Show the help for 'SHA256'.
    /// </summary>
    public const string fenladex_sql_func_sha256 = nameof(fenladex_sql_func_sha256);

    /// <summary>
    /// Show the help for 'SHA384'.
    /// </summary>
    public const string fenladex_sql_func_sha384 = nameof(fenladex_sql_func_sha384);

    /// <summary>
    /// Show the help for 'SHA512'.
    /// </summary>
    public const string fenladex_sql_func_sha512 = nameof(fenladex_sql_func_sha512);

    /// <summary>
    /// Show the help for 'Shorten'.
    /// </summary>
    public const string fenladex_sql_func_shorten = nameof(fenladex_sql_func_shorten);

    /// <summary>
    /// Show the help for 'Sign'.
    /// </summary>
    public const string fenladex_sql_func_sign = nameof(fenladex_sql_func_sign);

    /// <summary>
    /// Show the help for 'Sin'.
    /// </summary>
    public const string fenladex_sql_func_sin = nameof(fenladex_sql_func_sin);

    /// <summary>
    /// Show the help for 'Soundex'.
    /// </summary>
    public const string fenladex_sql_func_soundex = nameof(fenladex_sql_func_soundex);

    /// <summary>
    /// Show the help for 'Split_Part'.
    /// </summary>
    public const string fenladex_sql_func_split_part = nameof(fenladex_sql_func_split_part);

    /// <summary>
    /// Show the help for 'SQL_Variant'.
    /// </summary>
    public const string fenladex_sql_func_sql_variant = nameof(fenladex_sql_func_sql_variant);

    /// <summary>
    /// Show the help for 'SQLCode'.
    /// </summary>
    public const string fenladex_sql_func_sqlcode = nameof(fenladex_sql_func_sqlcode);

    /// <summary>
    /// Show the help for 'SQLErrm'.
    /// </summary>
    public const string fenladex_sql_func_sqlerrm = nameof(fenladex_sql_func_sqlerrm);

    /// <summary>
    /// Show the help for 'SQLRowCount'.
    /// </summary>
    public const string fenladex_sql_func_sqlrowcount = nameof(fenladex_sql_func_sqlrowcount);

    /// <summary>
    /// Show the help for 'Sqrt'.
    /// </summary>
    public const string fenladex_sql_func_sqrt = nameof(fenladex_sql_func_sqrt);

    /// <summary>
    /// Show the help for 'SubStr'.
    /// </summary>
    public const string fenladex_sql_func_substr = nameof(fenladex_sql_func_substr);

    /// <summary>
    /// Show the help for 'SYS_Context'.
    /// </summary>
    public const string fenladex_sql_func_sys_context = nameof(fenladex_sql_func_sys_context);

    /// <summary>
    /// Show the help for 'Sysdate'.
    /// </summary>
    public const string fenladex_sql_func_sysdate = nameof(fenladex_sql_func_sysdate);

    /// <summary>
    /// Show the help for 'Tan'.
    /// </summary>
    public const string fenladex_sql_func_tan = nameof(fenladex_sql_func_tan);

    /// <summary>
    /// Show the help for 'To_Array'.
    /// </summary>
    public const string fenladex_sql_func_to_array = nameof(fenladex_sql_func_to_array);

    /// <summary>
    /// Show the help for 'To_Binary'.
    /// </summary>
    public const string fenladex_sql_func_to_binary = nameof(fenladex_sql_func_to_binary);

    /// <summary>
    /// Show the help for 'To_Boolean'.
    /// </summary>
    public const string fenladex_sql_func_to_boolean = nameof(fenladex_sql_func_to_boolean);

    /// <summary>
    /// Show the help for 'To_Char'.
    /// </summary>
    public const string fenladex_sql_func_to_char = nameof(fenladex_sql_func_to_char);

    /// <summary>
    /// Show the help for 'To_Date'.
    /// </summary>
    public const string fenladex_sql_func_to_date = nameof(fenladex_sql_func_to_date);

    /// <summary>
    /// Show the help for 'To_Guid'.
    /// </summary>
    public const string fenladex_sql_func_to_guid = nameof(fenladex_sql_func_to_guid);

    /// <summary>
    /// Show the help for 'To_Hex'.
    /// </summary>
    public const string fenladex_sql_func_to_hex = nameof(fenladex_sql_func_to_hex);

    /// <summary>
    /// Show the help for 'To_Number'.
    /// </summary>
    public const string fenladex_sql_func_to_number = nameof(fenladex_sql_func_to_number);

    /// <summary>
    /// Show the help for 'Translate'.
    /// </summary>
    public const string fenladex_sql_func_translate = nameof(fenladex_sql_func_translate);

    /// <summary>
    /// Show the help for 'Translate_Resources'.
    /// </summary>
    public const string fenladex_sql_func_translate_resources = nameof(fenladex_sql_func_translate_resources);

    /// <summary>
    /// Show the help for 'Trigram_Dice'.
    /// </summary>
    public const string fenladex_sql_func_trigram_dice = nameof(fenladex_sql_func_trigram_dice);

    /// <summary>
    /// Show the help for 'Trim'.
    /// </summary>
    public const string fenladex_sql_func_trim = nameof(fenladex_sql_func_trim);

    /// <summary>
    /// Show the help for 'Trunc'.
    /// </summary>
    public const string fenladex_sql_func_trunc = nameof(fenladex_sql_func_trunc);

    /// <summary>
    /// Show the help for 'UnGZip'.
    /// </summary>
    public const string fenladex_sql_func_ungzip = nameof(fenladex_sql_func_ungzip);

    /// <summary>
    /// Show the help for 'Unicode_To_Blob'.
    /// </summary>
    public const string fenladex_sql_func_unicode_to_blob = nameof(fenladex_sql_func_unicode_to_blob);

    /// <summary>
    /// Show the help for 'UniStr'.
    /// </summary>
    public const string fenladex_sql_func_unistr = nameof(fenladex_sql_func_unistr);

    /// <summary>
    /// Show the help for 'Unix_Timestamp'.
    /// </summary>
    public const string fenladex_sql_func_unix_timestamp = nameof(fenladex_sql_func_unix_timestamp);

    /// <summary>
    /// Show the help for 'Upper'.
    /// </summary>
    public const string fenladex_sql_func_upper = nameof(fenladex_sql_func_upper);

    /// <summary>
    /// Show the help for 'URLDecode'.
    /// </summary>
    public const string fenladex_sql_func_urldecode = nameof(fenladex_sql_func_urldecode);

    /// <summary>
    /// Show the help for 'URLEncode'.
    /// </summary>
    public const string fenladex_sql_func_urlencode = nameof(fenladex_sql_func_urlencode);

    /// <summary>
    /// Show the help for 'UUID_Extract_Timestamp'.
    /// </summary>
    public const string fenladex_sql_func_uuid_extract_timestamp = nameof(fenladex_sql_func_uuid_extract_timestamp);

    /// <summary>
    /// Show the help for 'UUID_Extract_Version'.
    /// </summary>
    public const string fenladex_sql_func_uuid_extract_version = nameof(fenladex_sql_func_uuid_extract_version);

    /// <summary>
    /// Show the help for 'UUID_Generate_v1'.
    /// </summary>
    public const string fenladex_sql_func_uuid_generate_v1 = nameof(fenladex_sql_func_uuid_generate_v1);

    /// <summary>
    /// Show the help for 'UUID_Generate_v3'.
    /// </summary>
    public const string fenladex_sql_func_uuid_generate_v3 = nameof(fenladex_sql_func_uuid_generate_v3);

    /// <summary>
    /// Show the help for 'UUID_Generate_v5'.
    /// </summary>
    public const string fenladex_sql_func_uuid_generate_v5 = nameof(fenladex_sql_func_uuid_generate_v5);

    /// <summary>
    /// Show the help for 'UUID_Generate_v6'.
    /// </summary>
    public const string fenladex_sql_func_uuid_generate_v6 = nameof(fenladex_sql_func_uuid_generate_v6);

    /// <summary>
    /// Show the help for 'UUID_Generate_v8'.
    /// </summary>
    public const string fenladex_sql_func_uuid_generate_v8 = nameof(fenladex_sql_func_uuid_generate_v8);

    /// <summary>
    /// Show the help for 'UUID_Ns'.
    /// </summary>
    public const string fenladex_sql_func_uuid_ns = nameof(fenladex_sql_func_uuid_ns);

    /// <summary>
    /// Show the help for 'UUIDv7'.
    /// </summary>
    public const string fenladex_sql_func_uuidv7 = nameof(fenladex_sql_func_uuidv7);

    /// <summary>
    /// Show the help for 'User'.
    /// </summary>
    public const string fenladex_sql_func_user = nameof(fenladex_sql_func_user);

    /// <summary>
    /// Show the help for 'UTCOffset'.
    /// </summary>
    public const string fenladex_sql_func_utcoffset = nameof(fenladex_sql_func_utcoffset);

    /// <summary>
    /// Show the help for 'VIES_EU_VAT_Address'.
    /// </summary>
    public const string fenladex_sql_func_vies_eu_vat_address = nameof(fenladex_sql_func_vies_eu_vat_address);

    /// <summary>
    /// Show the help for 'VIES_EU_VAT_Country'.
    /// </summary>
    public const string fenladex_sql_func_vies_eu_vat_country = nameof(fenladex_sql_func_vies_eu_vat_country);

    /// <summary>
    /// Show the help for 'VIES_EU_VAT_Name'.
    /// </summary>
    public const string fenladex_sql_func_vies_eu_vat_name = nameof(fenladex_sql_func_vies_eu_vat_name);

    /// <summary>
    /// Show the help for 'XMLComment'.
    /// </summary>
    public const string fenladex_sql_func_xmlcomment = nameof(fenladex_sql_func_xmlcomment);

    /// <summary>
    /// Show the help for 'XMLDecode'.
    /// </summary>
    public const string fenladex_sql_func_xmldecode = nameof(fenladex_sql_func_xmldecode);

    /// <summary>
    /// Show the help for 'XMLElement'.
    /// </summary>
    public const string fenladex_sql_func_xmlelement = nameof(fenladex_sql_func_xmlelement);

    /// <summary>
    /// Show the help for 'XMLEncode'.
    /// </summary>
    public const string fenladex_sql_func_xmlencode = nameof(fenladex_sql_func_xmlencode);

    /// <summary>
    /// Show the help for 'XMLFormat'.
    /// </summary>
    public const string fenladex_sql_func_xmlformat = nameof(fenladex_sql_func_xmlformat);

    /// <summary>
    /// Show the help for 'XMLTransform'.
    /// </summary>
    public const string fenladex_sql_func_xmltransform = nameof(fenladex_sql_func_xmltransform);

    /// <summary>
    /// Show the help for 'Year'.
    /// </summary>
    public const string fenladex_sql_func_year = nameof(fenladex_sql_func_year);

    /// <summary>
    /// Show the help for 'Zero_Blob'.
    /// </summary>
    public const string fenladex_sql_func_zero_blob = nameof(fenladex_sql_func_zero_blob);

    /// <summary>
    /// Show the help for 'Zip'.
    /// </summary>
    public const string fenladex_sql_func_zip = nameof(fenladex_sql_func_zip);

    /// <summary>
    /// Show the help for 'Zlib_Compress'.
    /// </summary>
    public const string fenladex_sql_func_zlib_compress = nameof(fenladex_sql_func_zlib_compress);

    /// <summary>
    /// Show the help for 'Zlib_Decompress'.
    /// </summary>
    public const string fenladex_sql_func_zlib_decompress = nameof(fenladex_sql_func_zlib_decompress);

    /// <summary>
    /// Show the help for 'ZSTD_Compress'.
    /// </summary>
    public const string fenladex_sql_func_zstd_compress = nameof(fenladex_sql_func_zstd_compress);

    /// <summary>
    /// Show the help for 'ZSTD_Decompress'.
    /// </summary>
    public const string fenladex_sql_func_zstd_decompress = nameof(fenladex_sql_func_zstd_decompress);

    /// <summary>
    /// Show the help for 'SET_BILLING_ID'.
    /// </summary>
    public const string fenladex_sql_set_billing_id = nameof(fenladex_sql_set_billing_id);

    /// <summary>
    /// Show the help for 'SET_BILLING_POOL_IDENTITY_ID'.
    /// </summary>
    public const string fenladex_sql_set_billing_pool_identity_id = nameof(fenladex_sql_set_billing_pool_identity_id);

    /// <summary>
    /// Show the help for 'SET_BILLING_REFERENCE'.
    /// </summary>
    public const string fenladex_sql_set_billing_reference = nameof(fenladex_sql_set_billing_reference);

    /// <summary>
    /// Show the help for 'SET DISTINCT'.
    /// </summary>
    public const string fenladex_sql_set_distinct = nameof(fenladex_sql_set_distinct);

    /// <summary>
    /// Show the help for 'SET INTERSECT'.
    /// </summary>
    public const string fenladex_sql_set_intersect = nameof(fenladex_sql_set_intersect);

    /// <summary>
    /// Show the help for 'SET IUID_SOURCE_DATA_CONTAINER_ALIAS'.
    /// </summary>
    public const string fenladex_sql_set_iuid_source_data_container_alias = nameof(fenladex_sql_set_iuid_source_data_container_alias);

    /// <summary>
    /// Show the help for 'SET MINUS'.
    /// </summary>
    public const string fenladex_sql_set_minus = nameof(fenladex_sql_set_minus);

    /// <summary>
    /// Show the help for 'SET TOP'.
    /// </summary>
    public const string fenladex_sql_set_top = nameof(fenladex_sql_set_top);

    /// <summary>
    /// Show the help for 'SET UNION'.
    /// </summary>
    public const string fenladex_sql_set_union = nameof(fenladex_sql_set_union);

    /// <summary>
    /// Show the help for 'SET UNION ALL'.
    /// </summary>
    public const string fenladex_sql_set_union_all = nameof(fenladex_sql_set_union_all);

    /// <summary>
    /// Show the help for 'SET UNION DISTINCT ON'.
    /// </summary>
    public const string fenladex_sql_set_union_distinct_on = nameof(fenladex_sql_set_union_distinct_on);

    /// <summary>
    /// Show the help for 'NGram_Table'.
    /// </summary>
    public const string fenladex_sql_table_ngram_table = nameof(fenladex_sql_table_ngram_table);

    /// <summary>
    /// Show the help for 'Split_Table'.
    /// </summary>
    public const string fenladex_sql_table_split_table = nameof(fenladex_sql_table_split_table);

    /// <summary>
    /// Holds the cached list of identifier names. It is null until the first call to
    /// GetAllFunctions and is never reset afterwards.
    /// </summary>
    private static string[] _allResults;
    /// <summary>
    /// Private lock object used only to guard the first fill of _allResults. Because no outside
    /// code can lock on it, no other code can hold up or deadlock this fill.
    /// </summary>
    static readonly object _allResultsLock = new object();

    /// <summary>
    /// Show all the Draritix Host statements.
    /// </summary>
    /// <returns>Something to iterate over.</returns>
    public static IEnumerable<string> GetAllFunctions(GlobalState owner, ExecutionOptions executionOptions)
    {
        // The first check skips the lock once the cache is filled, so every call after the first
        // returns without locking. Only the first successful call uses owner and executionOptions.
        // Later calls ignore both arguments, even if they differ, and get the list built from the
        // first call's values.
        if (_allResults == null)
        {
            // Only one thread at a time may build the list. If GetConstants throws, the field
            // stays null and the next call tries again.
            lock (_allResultsLock)
            {
                // A second check inside the lock is needed because another thread may have filled
                // the cache while this one waited for the lock. Without it the constants would be
                // read again and the field assigned a second time.
                if (_allResults == null)
                {
                    // Builds the list from the constants declared on this class and keeps only
                    // their names. Each constant is initialised with nameof of itself, so its name
                    // and its value are the same text, and the list equals the identifiers
                    // themselves. A new constant added to this class shows up in the list without
                    // any other change, including entries such as xxxdummyxxx3. Names of members
                    // in one class are unique under C# rules, so the list holds no duplicates. The
                    // order is whatever DataBasicUtility.GetConstants yields. ToArray runs the
                    // query once, so later callers do not trigger it again.
                    _allResults = SoftLicenseValidation.GetConstants(owner, executionOptions, typeof(KnownFunctions))
                        .Select(b => b.Name)
                        .ToArray();
                }
            }
        }

        // Every caller gets the same array instance, typed as an IEnumerable of string.
        return _allResults;
    }
}
