// Placeholders for the images of 062's Properties.Resources that its screens use and that the source does not hold (their .resx
// and image files are not part of it): each is one shared blank image of its type, so the screens run with empty icons.
// The strings among them are read from the resource manager by their name, as the generated members are; no text is
// written in their place.
namespace Draritix.Producer.Windows.Forms.Properties {

    public partial class Resources {

        /// <summary>
        /// Null until BlankBitmap is first read, and then the Bitmap that every image property of
        /// this class hands out; as a static field it lives for the whole process and is not
        /// disposed here.
        /// </summary>
        private static System.Drawing.Bitmap blankBitmap;

        /// <summary>
        /// Null until BlankIcon is first read, and then the one Icon that Draritix,
        /// field_required_dark and field_required_light return.
        /// </summary>
        private static System.Drawing.Icon blankIcon;

        /// <summary>
        ///   The shared blank image that stands for every image that the source does not hold.
        /// </summary>
        private static System.Drawing.Bitmap BlankBitmap {
            // The assignment inside ?? yields the new bitmap, so the first read both stores and
            // returns it, and later reads return the stored object. Every image property shares
            // this one instance, so a caller that disposes it or draws on it changes the image for
            // all the others; callers must treat it as read-only and leave its disposal alone. It
            // is 16 by 16 pixels in the default 32-bit ARGB format.
            get { return blankBitmap ?? (blankBitmap = new System.Drawing.Bitmap(16, 16)); }
        }

        /// <summary>
        ///   The shared blank icon, made from the blank image.
        /// </summary>
        private static System.Drawing.Icon BlankIcon {
            // Reads BlankBitmap first, so the bitmap exists before the icon is made. GetHicon
            // creates a Windows icon handle from that bitmap and Icon.FromHandle wraps it; because
            // the Icon is cached, the handle is created on the first read and reused after,
            // instead of one handle per read.
            get { return blankIcon ?? (blankIcon = System.Drawing.Icon.FromHandle(BlankBitmap.GetHicon())); }
        }

        /// <summary>
        /// A form that sets this as its Icon receives the shared icon object, the same one that
        /// both field_required icons return.
        /// </summary>
        public static System.Drawing.Icon Draritix => BlankIcon;

        /// <summary>
        /// Returns the same object as GoToPreviousMessage, so code that tells the two arrows apart
        /// by reference equality sees them as one.
        /// </summary>
        public static System.Drawing.Bitmap GoToNextMessage => BlankBitmap;

        public static System.Drawing.Bitmap GoToPreviousMessage => BlankBitmap;

        /// <summary>
        /// ResourceManager.GetString returns null when the resource set is found but has no entry
        /// of this name, and it throws MissingManifestResourceException when no resource set can be
        /// found at all, so readers of these strings must allow for both.
        /// </summary>
        public static string RasterizerLicenseKey => ResourceManager.GetString("RasterizerLicenseKey", resourceCulture);

        /// <summary>
        /// Not cached: every read goes through the resource manager again with the current value of
        /// resourceCulture, so a change to that culture applies from the next read on.
        /// </summary>
        public static string RasterizerLicenseOwner => ResourceManager.GetString("RasterizerLicenseOwner", resourceCulture);

        /// <summary>
        /// The string passed to GetString must equal the entry name in the resource set; it matches
        /// the property name here, but the lookup uses only the string.
        /// </summary>
        public static string ServerPageList_TabPageOrContextMenuKey => ResourceManager.GetString("ServerPageList_TabPageOrContextMenuKey", resourceCulture);

        /// <summary>
        /// When this resolves to null, a caller that formats or shows it gets no text; the property
        /// itself adds no fallback.
        /// </summary>
        public static string UnexpectedExceptionWhenDisplayingScreen => ResourceManager.GetString("UnexpectedExceptionWhenDisplayingScreen", resourceCulture);

        /// <summary>
        /// All four add sizes, _10 through _64, return the same 16 by 16 bitmap, so layout that
        /// reads Image.Size or Width gets 16 whatever the suffix says.
        /// </summary>
        public static System.Drawing.Bitmap add_10 => BlankBitmap;

        public static System.Drawing.Bitmap add_16 => BlankBitmap;

        public static System.Drawing.Bitmap add_32 => BlankBitmap;

        public static System.Drawing.Bitmap add_64 => BlankBitmap;

        public static System.Drawing.Bitmap agreement_16 => BlankBitmap;

        /// <summary>
        /// The _32 and _64 images of the same object kind are one object, so a large-icon view and
        /// a small-icon view show the same pixels.
        /// </summary>
        public static System.Drawing.Bitmap application_32 => BlankBitmap;

        public static System.Drawing.Bitmap application_64 => BlankBitmap;

        public static System.Drawing.Bitmap application_language_16 => BlankBitmap;

        public static System.Drawing.Bitmap application_language_32 => BlankBitmap;

        public static System.Drawing.Bitmap application_language_64 => BlankBitmap;

        public static System.Drawing.Bitmap application_user_32 => BlankBitmap;

        public static System.Drawing.Bitmap application_user_64 => BlankBitmap;

        public static System.Drawing.Bitmap attribute_rule_32 => BlankBitmap;

        public static System.Drawing.Bitmap attribute_rule_64 => BlankBitmap;

        public static System.Drawing.Bitmap audit_16 => BlankBitmap;

        public static System.Drawing.Bitmap building_block_16 => BlankBitmap;

        public static System.Drawing.Bitmap catalog_16 => BlankBitmap;

        public static System.Drawing.Bitmap code_32 => BlankBitmap;

        public static System.Drawing.Bitmap code_64 => BlankBitmap;

        public static System.Drawing.Bitmap code_value_16 => BlankBitmap;

        public static System.Drawing.Bitmap code_value_32 => BlankBitmap;

        public static System.Drawing.Bitmap code_value_64 => BlankBitmap;

        public static System.Drawing.Bitmap cytemex_16 => BlankBitmap;

        public static System.Drawing.Bitmap cytemex_32 => BlankBitmap;

        public static System.Drawing.Bitmap cytemex_64 => BlankBitmap;

        public static System.Drawing.Bitmap data_cache_16 => BlankBitmap;

        public static System.Drawing.Bitmap data_container_16 => BlankBitmap;

        public static System.Drawing.Bitmap data_container_32 => BlankBitmap;

        public static System.Drawing.Bitmap data_container_64 => BlankBitmap;

        public static System.Drawing.Bitmap data_loader_16 => BlankBitmap;

        /// <summary>
        /// The seasonal variants return the same object as data_loader_16, so choosing between the
        /// plain, christmas and newyear images by date changes nothing on screen; the same holds
        /// for every _christmas and _newyear member below.
        /// </summary>
        public static System.Drawing.Bitmap data_loader_16_christmas => BlankBitmap;

        public static System.Drawing.Bitmap data_loader_16_newyear => BlankBitmap;

        public static System.Drawing.Bitmap data_loader_32 => BlankBitmap;

        public static System.Drawing.Bitmap data_loader_32_christmas => BlankBitmap;

        public static System.Drawing.Bitmap data_loader_32_newyear => BlankBitmap;

        public static System.Drawing.Bitmap data_loader_64 => BlankBitmap;

        public static System.Drawing.Bitmap data_loader_64_christmas => BlankBitmap;

        public static System.Drawing.Bitmap data_loader_64_newyear => BlankBitmap;

        public static System.Drawing.Bitmap dbfunction_16 => BlankBitmap;

        public static System.Drawing.Bitmap default_custom_button_image_32 => BlankBitmap;

        public static System.Drawing.Bitmap delete_10 => BlankBitmap;

        public static System.Drawing.Bitmap delete_64 => BlankBitmap;

        public static System.Drawing.Bitmap design_32 => BlankBitmap;

        public static System.Drawing.Bitmap details_16 => BlankBitmap;

        public static System.Drawing.Bitmap details_32 => BlankBitmap;

        public static System.Drawing.Bitmap details_64 => BlankBitmap;

        public static System.Drawing.Bitmap draritix_data_hub_16 => BlankBitmap;

        public static System.Drawing.Bitmap draritix_keychain_16 => BlankBitmap;

        public static System.Drawing.Bitmap edit_10 => BlankBitmap;

        public static System.Drawing.Bitmap edit_32 => BlankBitmap;

        public static System.Drawing.Bitmap edit_64 => BlankBitmap;

        public static System.Drawing.Bitmap email_16 => BlankBitmap;

        public static System.Drawing.Bitmap estate_16 => BlankBitmap;

        public static System.Drawing.Bitmap exact_online_32 => BlankBitmap;

        public static System.Drawing.Bitmap exact_online_64 => BlankBitmap;

        /// <summary>
        /// SQL text read from the resources by name; a null result reaches whoever runs or shows
        /// it, because GetString adds no default.
        /// </summary>
        public static string exact_online_rest_sql => ResourceManager.GetString("exact_online_rest_sql", resourceCulture);

        /// <summary>
        /// Read separately from exact_online_rest_sql, so each of the two keys can resolve or come
        /// back null on its own.
        /// </summary>
        public static string exact_online_xml_sql => ResourceManager.GetString("exact_online_xml_sql", resourceCulture);

        public static System.Drawing.Bitmap execute_all_16 => BlankBitmap;

        public static System.Drawing.Bitmap export_16 => BlankBitmap;

        public static System.Drawing.Bitmap expression_16 => BlankBitmap;

        /// <summary>
        /// Returns the same object as field_required_light, so switching between the dark and light
        /// themes leaves this icon unchanged.
        /// </summary>
        public static System.Drawing.Icon field_required_dark => BlankIcon;

        public static System.Drawing.Icon field_required_light => BlankIcon;

        public static System.Drawing.Bitmap filter_16 => BlankBitmap;

        public static System.Drawing.Bitmap finished_10 => BlankBitmap;

        public static System.Drawing.Bitmap finished_16 => BlankBitmap;

        public static System.Drawing.Bitmap finished_64 => BlankBitmap;

        public static System.Drawing.Bitmap folder_10 => BlankBitmap;

        public static System.Drawing.Bitmap folder_16 => BlankBitmap;

        public static System.Drawing.Bitmap folder_32 => BlankBitmap;

        public static System.Drawing.Bitmap folder_64 => BlankBitmap;

        public static System.Drawing.Bitmap forums_32 => BlankBitmap;

        public static System.Drawing.Bitmap function_32 => BlankBitmap;

        public static System.Drawing.Bitmap function_64 => BlankBitmap;

        public static System.Drawing.Bitmap functions_procedures_16 => BlankBitmap;

        public static System.Drawing.Bitmap glossary_32 => BlankBitmap;

        public static System.Drawing.Bitmap glossary_64 => BlankBitmap;

        public static System.Drawing.Bitmap glossary_term_32 => BlankBitmap;

        public static System.Drawing.Bitmap glossary_term_64 => BlankBitmap;

        public static System.Drawing.Bitmap history_32 => BlankBitmap;

        public static System.Drawing.Bitmap index_32 => BlankBitmap;

        public static System.Drawing.Bitmap index_64 => BlankBitmap;

        public static System.Drawing.Bitmap index_column_32 => BlankBitmap;

        public static System.Drawing.Bitmap index_column_64 => BlankBitmap;

        public static System.Drawing.Bitmap interaction_32 => BlankBitmap;

        public static System.Drawing.Bitmap interaction_64 => BlankBitmap;

        public static System.Drawing.Bitmap internet_32 => BlankBitmap;

        public static System.Drawing.Bitmap internet_64 => BlankBitmap;

        /// <summary>
        /// The seven kader sizes from 16 to 256 map to one 16 by 16 bitmap, so code that picks the
        /// member nearest a wanted size still gets a 16 pixel image.
        /// </summary>
        public static System.Drawing.Bitmap kader_128 => BlankBitmap;

        public static System.Drawing.Bitmap kader_16 => BlankBitmap;

        public static System.Drawing.Bitmap kader_256 => BlankBitmap;

        public static System.Drawing.Bitmap kader_32 => BlankBitmap;

        public static System.Drawing.Bitmap kader_48 => BlankBitmap;

        public static System.Drawing.Bitmap kader_64 => BlankBitmap;

        public static System.Drawing.Bitmap kader_80 => BlankBitmap;

        public static System.Drawing.Bitmap language_16 => BlankBitmap;

        public static System.Drawing.Bitmap language_32 => BlankBitmap;

        public static System.Drawing.Bitmap language_64 => BlankBitmap;

        public static System.Drawing.Bitmap license_16 => BlankBitmap;

        public static System.Drawing.Bitmap license_64 => BlankBitmap;

        public static System.Drawing.Bitmap logo_zenlalix_16x16 => BlankBitmap;

        public static System.Drawing.Bitmap logo_zenlalix_32x32 => BlankBitmap;

        public static System.Drawing.Bitmap logo_zenlalix_64x64 => BlankBitmap;

        /// <summary>
        /// Every mime_ member returns the shared bitmap, so a lookup from file type to icon yields
        /// the same image for documents, archives, images, mail and calendar entries alike.
        /// </summary>
        public static System.Drawing.Bitmap mime_application_msword_16 => BlankBitmap;

        public static System.Drawing.Bitmap mime_application_octet_stream => BlankBitmap;

        public static System.Drawing.Bitmap mime_application_pdf_16 => BlankBitmap;

        public static System.Drawing.Bitmap mime_application_vnd_ms_excel => BlankBitmap;

        public static System.Drawing.Bitmap mime_application_vnd_ms_outlook => BlankBitmap;

        public static System.Drawing.Bitmap mime_application_vnd_ms_powerpoint_16 => BlankBitmap;

        public static System.Drawing.Bitmap mime_application_vnd_oasis_opendocument_graphics => BlankBitmap;

        public static System.Drawing.Bitmap mime_application_vnd_oasis_opendocument_presentation => BlankBitmap;

        public static System.Drawing.Bitmap mime_application_vnd_oasis_opendocument_spreadsheet => BlankBitmap;

        public static System.Drawing.Bitmap mime_application_vnd_oasis_opendocument_text => BlankBitmap;

        public static System.Drawing.Bitmap mime_application_zip => BlankBitmap;

        public static System.Drawing.Bitmap mime_drawing_x_dwf => BlankBitmap;

        public static System.Drawing.Bitmap mime_image_bmp => BlankBitmap;

        public static System.Drawing.Bitmap mime_image_gif => BlankBitmap;

        public static System.Drawing.Bitmap mime_image_jpeg => BlankBitmap;

        public static System.Drawing.Bitmap mime_image_pjpeg => BlankBitmap;

        public static System.Drawing.Bitmap mime_image_tiff => BlankBitmap;

        public static System.Drawing.Bitmap mime_message_rfc822 => BlankBitmap;

        public static System.Drawing.Bitmap mime_text_calendar => BlankBitmap;

        public static System.Drawing.Bitmap mime_text_html => BlankBitmap;

        public static System.Drawing.Bitmap mime_text_x_vcard => BlankBitmap;

        /// <summary>
        /// mime_unknown is the same object as every specific mime image, so an unknown file type
        /// cannot be told apart from a known one by its icon.
        /// </summary>
        public static System.Drawing.Bitmap mime_unknown => BlankBitmap;

        public static System.Drawing.Bitmap module_32 => BlankBitmap;

        public static System.Drawing.Bitmap module_64 => BlankBitmap;

        public static System.Drawing.Bitmap module_language_32 => BlankBitmap;

        public static System.Drawing.Bitmap module_language_64 => BlankBitmap;

        public static System.Drawing.Bitmap module_parameter_16 => BlankBitmap;

        public static System.Drawing.Bitmap module_parameter_32 => BlankBitmap;

        public static System.Drawing.Bitmap module_parameter_64 => BlankBitmap;

        public static System.Drawing.Bitmap module_view_usage_32 => BlankBitmap;

        public static System.Drawing.Bitmap module_view_usage_64 => BlankBitmap;

        public static System.Drawing.Bitmap odbc_16 => BlankBitmap;

        public static System.Drawing.Bitmap open_from_dms_16 => BlankBitmap;

        public static System.Drawing.Bitmap package_16 => BlankBitmap;

        public static System.Drawing.Bitmap package_function_pipelined_16 => BlankBitmap;

        public static System.Drawing.Bitmap packages_16 => BlankBitmap;

        public static System.Drawing.Bitmap partition_16 => BlankBitmap;

        public static System.Drawing.Bitmap partition_32 => BlankBitmap;

        public static System.Drawing.Bitmap partition_64 => BlankBitmap;

        public static System.Drawing.Bitmap paste_16 => BlankBitmap;

        public static System.Drawing.Bitmap patch_16 => BlankBitmap;

        public static System.Drawing.Bitmap patch_32 => BlankBitmap;

        public static System.Drawing.Bitmap phone_extension_16 => BlankBitmap;

        public static System.Drawing.Bitmap phone_fax_16 => BlankBitmap;

        public static System.Drawing.Bitmap phone_home_16 => BlankBitmap;

        public static System.Drawing.Bitmap phone_mobile_16 => BlankBitmap;

        public static System.Drawing.Bitmap phone_sip_16 => BlankBitmap;

        public static System.Drawing.Bitmap phone_work_16 => BlankBitmap;

        public static System.Drawing.Bitmap postgresql_16 => BlankBitmap;

        /// <summary>
        /// Like the other SQL texts, read by name on every access; GetString returns the resource
        /// as it is stored, with no trimming or checking of the SQL.
        /// </summary>
        public static string postgresql_sample_queries_sql => ResourceManager.GetString("postgresql_sample_queries_sql", resourceCulture);

        public static System.Drawing.Bitmap preferences_64 => BlankBitmap;

        public static System.Drawing.Bitmap procedure_16 => BlankBitmap;

        public static System.Drawing.Bitmap referential_constraint_32 => BlankBitmap;

        public static System.Drawing.Bitmap referential_constraint_64 => BlankBitmap;

        public static System.Drawing.Bitmap refresh_16 => BlankBitmap;

        public static System.Drawing.Bitmap release_notes_16 => BlankBitmap;

        public static System.Drawing.Bitmap role_16 => BlankBitmap;

        public static System.Drawing.Bitmap role_32 => BlankBitmap;

        public static System.Drawing.Bitmap role_64 => BlankBitmap;

        public static System.Drawing.Bitmap role_function_32 => BlankBitmap;

        public static System.Drawing.Bitmap role_function_64 => BlankBitmap;

        /// <summary>
        /// All nine runtime members, runtime_16 through runtime_64 and their seasonal forms, return
        /// one bitmap.
        /// </summary>
        public static System.Drawing.Bitmap runtime_16 => BlankBitmap;

        public static System.Drawing.Bitmap runtime_16_christmas => BlankBitmap;

        public static System.Drawing.Bitmap runtime_16_newyear => BlankBitmap;

        public static System.Drawing.Bitmap runtime_32 => BlankBitmap;

        public static System.Drawing.Bitmap runtime_32_christmas => BlankBitmap;

        public static System.Drawing.Bitmap runtime_32_newyear => BlankBitmap;

        public static System.Drawing.Bitmap runtime_64 => BlankBitmap;

        public static System.Drawing.Bitmap runtime_64_christmas => BlankBitmap;

        public static System.Drawing.Bitmap runtime_64_newyear => BlankBitmap;

        public static System.Drawing.Bitmap schema_16 => BlankBitmap;

        public static System.Drawing.Bitmap scripts_16 => BlankBitmap;

        /// <summary>
        /// scripts_16, scripts_16_open and scripts_16_run are one object, so a control that swaps
        /// between them to show a state shows no change.
        /// </summary>
        public static System.Drawing.Bitmap scripts_16_open => BlankBitmap;

        public static System.Drawing.Bitmap scripts_16_run => BlankBitmap;

        public static System.Drawing.Bitmap search_10 => BlankBitmap;

        public static System.Drawing.Bitmap search_16 => BlankBitmap;

        public static System.Drawing.Bitmap search_64 => BlankBitmap;

        public static System.Drawing.Bitmap settings_64 => BlankBitmap;

        /// <summary>
        /// The nine sql_query members, sizes 16 to 64 with their seasonal forms, and the
        /// sql_query_* members that follow all return the shared bitmap, so the query images cannot
        /// be told apart on screen.
        /// </summary>
        public static System.Drawing.Bitmap sql_query_16 => BlankBitmap;

        public static System.Drawing.Bitmap sql_query_16_christmas => BlankBitmap;

        public static System.Drawing.Bitmap sql_query_16_newyear => BlankBitmap;

        public static System.Drawing.Bitmap sql_query_32 => BlankBitmap;

        public static System.Drawing.Bitmap sql_query_32_christmas => BlankBitmap;

        public static System.Drawing.Bitmap sql_query_32_newyear => BlankBitmap;

        public static System.Drawing.Bitmap sql_query_64 => BlankBitmap;

        public static System.Drawing.Bitmap sql_query_64_christmas => BlankBitmap;

        public static System.Drawing.Bitmap sql_query_64_newyear => BlankBitmap;

        public static System.Drawing.Bitmap sql_query_exact_16 => BlankBitmap;

        public static System.Drawing.Bitmap sql_query_exact_32 => BlankBitmap;

        public static System.Drawing.Bitmap sql_query_exact_64 => BlankBitmap;

        public static System.Drawing.Bitmap sql_query_reeleezee_16 => BlankBitmap;

        public static System.Drawing.Bitmap sql_query_reeleezee_32 => BlankBitmap;

        public static System.Drawing.Bitmap sql_query_reeleezee_64 => BlankBitmap;

        public static System.Drawing.Bitmap sql_query_salesforce_16 => BlankBitmap;

        public static System.Drawing.Bitmap sql_query_salesforce_32 => BlankBitmap;

        public static System.Drawing.Bitmap sql_query_salesforce_64 => BlankBitmap;

        public static System.Drawing.Bitmap sql_query_twinfield_16 => BlankBitmap;

        public static System.Drawing.Bitmap sql_query_twinfield_32 => BlankBitmap;

        public static System.Drawing.Bitmap sql_query_twinfield_64 => BlankBitmap;

        public static System.Drawing.Bitmap studio_16 => BlankBitmap;

        public static System.Drawing.Bitmap studio_16_christmas => BlankBitmap;

        public static System.Drawing.Bitmap studio_16_newyear => BlankBitmap;

        public static System.Drawing.Bitmap studio_32_christmas => BlankBitmap;

        public static System.Drawing.Bitmap studio_32_newyear => BlankBitmap;

        public static System.Drawing.Bitmap studio_64 => BlankBitmap;

        public static System.Drawing.Bitmap studio_64_christmas => BlankBitmap;

        public static System.Drawing.Bitmap studio_64_newyear => BlankBitmap;

        public static System.Drawing.Bitmap support_16 => BlankBitmap;

        public static System.Drawing.Bitmap table_16 => BlankBitmap;

        public static System.Drawing.Bitmap table_32 => BlankBitmap;

        public static System.Drawing.Bitmap table_64 => BlankBitmap;

        public static System.Drawing.Bitmap table_column_32 => BlankBitmap;

        public static System.Drawing.Bitmap table_column_64 => BlankBitmap;

        public static System.Drawing.Bitmap table_function_16 => BlankBitmap;

        public static System.Drawing.Bitmap table_or_view_synonym_16 => BlankBitmap;

        /// <summary>
        /// trace_16 and trace_32 share the bitmap too, so a 32 pixel toolbar slot that reads
        /// trace_32 receives a 16 pixel image.
        /// </summary>
        public static System.Drawing.Bitmap trace_16 => BlankBitmap;

        public static System.Drawing.Bitmap trace_32 => BlankBitmap;

        public static System.Drawing.Bitmap transaction_32 => BlankBitmap;

        public static System.Drawing.Bitmap transaction_64 => BlankBitmap;

        public static System.Drawing.Bitmap translation_16 => BlankBitmap;

        public static System.Drawing.Bitmap translation_32 => BlankBitmap;

        public static System.Drawing.Bitmap translation_64 => BlankBitmap;

        public static System.Drawing.Bitmap trigger_16 => BlankBitmap;

        public static System.Drawing.Bitmap unknown_image_16 => BlankBitmap;

        public static System.Drawing.Bitmap unknown_image_64 => BlankBitmap;

        public static System.Drawing.Bitmap url_16 => BlankBitmap;

        /// <summary>
        /// The user and user_role images, six members in all, are the same object as the role
        /// images above.
        /// </summary>
        public static System.Drawing.Bitmap user_16 => BlankBitmap;

        public static System.Drawing.Bitmap user_32 => BlankBitmap;

        public static System.Drawing.Bitmap user_64 => BlankBitmap;

        public static System.Drawing.Bitmap user_role_16 => BlankBitmap;

        public static System.Drawing.Bitmap user_role_32 => BlankBitmap;

        public static System.Drawing.Bitmap user_role_64 => BlankBitmap;

        public static System.Drawing.Bitmap view_32 => BlankBitmap;

        public static System.Drawing.Bitmap view_64 => BlankBitmap;

        public static System.Drawing.Bitmap view_column_32 => BlankBitmap;

        public static System.Drawing.Bitmap view_column_64 => BlankBitmap;

        public static System.Drawing.Bitmap view_element_32 => BlankBitmap;

        public static System.Drawing.Bitmap view_element_64 => BlankBitmap;

        public static System.Drawing.Bitmap views_16 => BlankBitmap;

        public static System.Drawing.Bitmap vision_16 => BlankBitmap;

        // The Studio's object tree (Studio.7) tags the folders of an object with these images.
        public static System.Drawing.Bitmap CODE_SYNTAX => BlankBitmap;

        /// <summary>
        /// All 24 upper-case members from CODE_SYNTAX to VARIABLE_LIST return the shared bitmap, so
        /// the folders of an object look alike in the tree.
        /// </summary>
        public static System.Drawing.Bitmap COG_GRID => BlankBitmap;

        public static System.Drawing.Bitmap DATA_DICTIONARY => BlankBitmap;

        public static System.Drawing.Bitmap IMPACT_ANALYSIS => BlankBitmap;

        public static System.Drawing.Bitmap LANGUAGE => BlankBitmap;

        public static System.Drawing.Bitmap LIST => BlankBitmap;

        public static System.Drawing.Bitmap ROLE => BlankBitmap;

        public static System.Drawing.Bitmap SELECTION => BlankBitmap;

        public static System.Drawing.Bitmap SELECTION_LIST => BlankBitmap;

        /// <summary>
        /// TABLE and the ten TABLE_ members after it differ only in name; their suffixes pick no
        /// different image.
        /// </summary>
        public static System.Drawing.Bitmap TABLE => BlankBitmap;

        public static System.Drawing.Bitmap TABLE_ARE => BlankBitmap;

        public static System.Drawing.Bitmap TABLE_BO => BlankBitmap;

        public static System.Drawing.Bitmap TABLE_CDE => BlankBitmap;

        public static System.Drawing.Bitmap TABLE_IDX => BlankBitmap;

        public static System.Drawing.Bitmap TABLE_LGE => BlankBitmap;

        public static System.Drawing.Bitmap TABLE_MDE => BlankBitmap;

        public static System.Drawing.Bitmap TABLE_RCT => BlankBitmap;

        public static System.Drawing.Bitmap TABLE_REP => BlankBitmap;

        public static System.Drawing.Bitmap TABLE_TCN => BlankBitmap;

        public static System.Drawing.Bitmap TABLE_VET => BlankBitmap;

        public static System.Drawing.Bitmap TRANSLATION_GRID => BlankBitmap;

        public static System.Drawing.Bitmap USERS => BlankBitmap;

        public static System.Drawing.Bitmap USER_GRID => BlankBitmap;

        public static System.Drawing.Bitmap VARIABLE_LIST => BlankBitmap;

        /// <summary>
        /// administration, applications, key and setup each come in _16 and _32, and all eight of
        /// these members return the shared bitmap.
        /// </summary>
        public static System.Drawing.Bitmap administration_16 => BlankBitmap;

        public static System.Drawing.Bitmap administration_32 => BlankBitmap;

        public static System.Drawing.Bitmap applications_16 => BlankBitmap;

        public static System.Drawing.Bitmap applications_32 => BlankBitmap;

        public static System.Drawing.Bitmap key_16 => BlankBitmap;

        public static System.Drawing.Bitmap key_32 => BlankBitmap;

        public static System.Drawing.Bitmap setup_16 => BlankBitmap;

        public static System.Drawing.Bitmap setup_32 => BlankBitmap;

        /// <summary>
        /// Unlike the images, this text comes from the resource manager with resourceCulture, and
        /// it is null when its resource set has no FormFolderLabelAll entry.
        /// </summary>
        public static string FormFolderLabelAll => ResourceManager.GetString("FormFolderLabelAll", resourceCulture);

        /// <summary>
        /// A message text read by name on every access; when it resolves to null, the caller gets
        /// null, not an empty string.
        /// </summary>
        public static string msgAdministratorAssistance => ResourceManager.GetString("msgAdministratorAssistance", resourceCulture);

        // The indices in the Studio's tree image list (Studio's constructor adds the images in that order: its
        // DEFAULT_FOLDER and APPLICATION_UNSELECTED/SELECTED constants), which the Studio's application nodes read.
        public static int FolderImageIndex => 29;

        /// <summary>
        /// Folder nodes use 29 as both the normal and the selected image index, and application
        /// nodes use 1 for both, so a node keeps its image when it is selected. Each value is
        /// computed on read and cannot be set; if the order in which images are added to the tree's
        /// image list changes, these numbers point at other images.
        /// </summary>
        public static int FolderImageSelectIndex => 29;

        public static int ApplicationImageIndex => 1;

        public static int ApplicationImageSelectIndex => 1;

        /// <summary>
        /// business_exact_16 and business_exact_32 return the shared bitmap, like the other sized
        /// pairs.
        /// </summary>
        public static System.Drawing.Bitmap business_exact_16 => BlankBitmap;

        public static System.Drawing.Bitmap business_exact_32 => BlankBitmap;

        /// <summary>
        ///   The titles of the older search panels (ApplicationSearch, TableSearch, TableColumnSearch), which they hand their
        ///   base as its function: read from the resource manager by their name.
        /// </summary>
        public static class Language {

            /// <summary>
            /// A nested class can reach the outer class's ResourceManager and resourceCulture even
            /// when they are private, so these titles resolve through the same resource set and
            /// culture as the outer strings.
            /// </summary>
            public static string SearchTitle_Applications => ResourceManager.GetString("SearchTitle_Applications", resourceCulture);

            /// <summary>
            /// Each title is a separate lookup, so an absent entry returns null only for its own
            /// panel.
            /// </summary>
            public static string SearchTitle_Tables => ResourceManager.GetString("SearchTitle_Tables", resourceCulture);

            /// <summary>
            /// Like the two titles above, read from the outer ResourceManager with resourceCulture
            /// each time the property is read.
            /// </summary>
            public static string SearchTitle_TableColumns => ResourceManager.GetString("SearchTitle_TableColumns", resourceCulture);
        }
    }
}

namespace Draritix.Producer.Data.Properties {

    /// <summary>
    ///   The field labels of 059's resources that the older search panels read (TableSearch, TableColumnSearch): 059 holds
    ///   no resources of them, so they are read from a resource manager of that name by their name, as generated members
    ///   are; no text is written in their place.
    /// </summary>
    internal static class Resources {

        /// <summary>
        /// Built once, when the class is first used. Here typeof(Resources) is the class of this
        /// namespace, so the manager searches the assembly this file is compiled into, plus that
        /// assembly's satellite assemblies for other cultures, for resources under the given base
        /// name. It is separate from the manager of the other Resources class.
        /// </summary>
        private static readonly global::System.Resources.ResourceManager resourceManager = new global::System.Resources.ResourceManager("Draritix.Producer.Data.Properties.Resources", typeof(Resources).Assembly);

        /// <summary>
        /// GetString is called without a culture, so the lookup uses the calling thread's
        /// CurrentUICulture, unlike the strings of the other Resources class, which pass
        /// resourceCulture.
        /// </summary>
        public static string FieldLabel_FenladexApplicationsVApnCode => resourceManager.GetString("FieldLabel_FenladexApplicationsVApnCode");

        /// <summary>
        /// Returns null when the resource set holds no FieldLabel_FenladexTablesVTbeCode entry, and
        /// throws MissingManifestResourceException when the base name finds no resources for the
        /// culture or the neutral fallback.
        /// </summary>
        public static string FieldLabel_FenladexTablesVTbeCode => resourceManager.GetString("FieldLabel_FenladexTablesVTbeCode");
    }
}
