using System.Linq;
using System.CodeDom.Compiler;
using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using System.ComponentModel;

using Draritix.Basics;
using Draritix.Data;

namespace Draritix.Cloud.Shared
{
    /// <summary>
    /// Definitions for translation of the standard Draritix Cloud texts.
    /// Only the phrases for the English language are defined here.
    /// </summary>
    public partial class DefaultCloudTranslations : DefaultTranslations
    {
        /// <summary>
        /// Appstore tip for asset{1}
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_asset_tip(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_asset_tip"
                );
        }

        /// <summary>
        /// Remove
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_asset_remove(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_asset_remove"
                );
        }

        /// <summary>
        /// External URL (optional)
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_asset_external(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_asset_external"
                );
        }

        /// <summary>
        /// Choose file
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_asset_file_required(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_asset_file_required"
                );
        }

        /// <summary>
        /// application-zip/v1: store.json (and optional store.json5) at archive root (see docs/app-package-and-appstore.md)
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_package_zip_json(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_package_zip_json"
                );
        }

        /// <summary>
        /// Package must not include both base64 and packageZip (asset {1}).
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_package_both_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_package_both_par1"
                );
        }

        /// <summary>
        /// application-package-base64-json/v1: zip in package.base64.
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_package_base64_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_package_base64_par1"
                );
        }

        /// <summary>
        /// application-package-file-json/v1: .zip in {2}.
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_package_file_in_json_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_package_file_in_json_par2"
                );
        }

        /// <summary>
        /// No file {2} in the package directory.
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_package_file_missing_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_package_file_missing_par2"
                );
        }

        /// <summary>
        /// Package {1}:  --packageZip '{2}' is not a readable application package .zip
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_package_zip_invalid_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_package_zip_invalid_par1"
                );
        }

        /// <summary>
        /// Medium asset {1} must be a file (image/SVG/GIF).
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_package_medium_asset_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_package_medium_asset_par1"
                );
        }

        /// <summary>
        /// Asset {1} must be a URL (http/https) or file: {2}.
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_package_url_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_package_url_par2"
                );
        }

        /// <summary>
        /// Upload asset failed for {1} - asset is partially imported (required manually fix).
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_import_assets_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_import_assets_par1"
                );
        }

        /// <summary>
        /// Upload asset failed for {1} - asset is not relevant anymore.
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_import_unused_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_import_unused_par1"
                );
        }

        /// <summary>
        /// asset-reference/v1 requires 'reference' (asset {1}).
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_asset_reference_required_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_asset_reference_required_par1"
                );
        }

        /// <summary>
        /// Unknown asset type '{1}'.
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_asset_type_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_asset_type_par1"
                );
        }

        /// <summary>
        /// Asset {1} exceeds max size {2} bytes ({3}).
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_asset_too_large_par3(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_asset_too_large_par3"
                );
        }

        /// <summary>
        /// Asset {1} is an eligible SVG but starts with an unsafe XML declaration or doctype.
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_asset_unsafe_svg_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_asset_unsafe_svg_par1"
                );
        }

        /// <summary>
        /// Asset {1} is empty.
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_asset_empty_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_asset_empty_par1"
                );
        }

        /// <summary>
        /// Asset is still used by a release or media.
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_asset_in_use(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_asset_in_use"
                );
        }

        /// <summary>
        /// Appstore asset not found.
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_asset_not_found(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_asset_not_found"
                );
        }

        /// <summary>
        /// Asset {1} does not belong to this application.
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_asset_not_own_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_asset_not_own_par1"
                );
        }

        /// <summary>
        /// Application package is invalid.
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_package_invalid(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_package_invalid"
                );
        }

        /// <summary>
        /// Package {1}: store.json5 present without store.json — parent repository must support JSON5 in the same write.
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_package_not_json_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_package_not_json_par1"
                );
        }

        /// <summary>
        /// Package {1} requires 'code' (e.g. &quot;mycompany.myfeature&quot;) in the root object.
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_package_code_required(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_package_code_required"
                );
        }

        /// <summary>
        /// Package {1} requires 'language' at the top level (iso639-1, e.g. &apos;nl&apos;).
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_package_language_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_package_language_par2"
                );
        }

        /// <summary>
        /// Package {1}: each module requires 'code' (application id; must match a selected module).
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_package_module_code_required(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_package_module_code_required"
                );
        }

        /// <summary>
        /// Module code '{2}' is used by more than one package file under {1}.
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_package_module_duplicate_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_package_module_duplicate_par1"
                );
        }

        /// <summary>
        /// Database segment '{1}' for type '{2}' is missing in the package.
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_package_database_segment_missing_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_package_database_segment_missing_par1"
                );
        }

        /// <summary>
        /// Selected module code '{2}' has no matching package file under {1}.
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_package_module_missing_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_package_module_missing_par2"
                );
        }

        /// <summary>
        /// Package category must be an integer {1}.
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_package_category_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_package_category_par1"
                );
        }

        /// <summary>
        /// toolset/v1 imports only database-source and script-source types; not '{2}'.
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_import_other_code_par2(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_import_other_code_par2"
                );
        }

        /// <summary>
        /// Package installed into '{1}'.
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_import_into_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_import_into_par1"
                );
        }

        /// <summary>
        /// Package installed into
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_import_into_intro(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_import_into_intro"
                );
        }

        /// <summary>
        /// Package {1} requires 'text' for application {2}.
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_package_text_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_package_text_par1"
                );
        }

        /// <summary>
        /// Export
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_export(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_export"
                );
        }

        /// <summary>
        /// Export is only available for your own application.
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_export_other_organisation(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_export_other_organisation"
                );
        }

        /// <summary>
        /// Import into repository
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_import(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_import"
                );
        }

        /// <summary>
        /// Import application package
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_import_application(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_import_application"
                );
        }

        /// <summary>
        /// Import database segment
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_import_intro_segment(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_import_intro_segment"
                );
        }

        /// <summary>
        /// Select an application package file
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_import_file(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_import_file"
                );
        }

        /// <summary>
        /// Release label
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_import_release(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_import_release"
                );
        }

        /// <summary>
        /// Make this the current (published) release
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_import_make_current(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_import_make_current"
                );
        }

        /// <summary>
        /// Choose a .zip file.
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_import_file_required(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_import_file_required"
                );
        }

        /// <summary>
        /// Result: {1}; packages {2}/{3}.
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_import_done_par4(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_import_done_par4"
                );
        }

        /// <summary>
        /// created
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_import_created(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_import_created"
                );
        }

        /// <summary>
        /// Release {1}
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_import_release_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_import_release_par1"
                );
        }
        /// <summary>
        /// Edit Appstore details
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_edit(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_edit"
                );
        }

        /// <summary>
        /// New requirement (modal)
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_add_requirement(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_add_requirement"
                );
        }

        /// <summary>
        /// New translation (modal)
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_add_translation(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_add_translation"
                );
        }

        /// <summary>
        /// Upload media (modal)
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_add_medium(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_add_medium"
                );
        }

        /// <summary>
        /// Change (modal)
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_change_categories(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_change_categories"
                );
        }

        /// <summary>
        /// Change (modal)
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_change_modules(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_change_modules"
                );
        }

        /// <summary>
        /// Why needed
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_why_needed(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_why_needed"
                );
        }

        /// <summary>
        /// No requirements yet.
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_no_requirements(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_no_requirements"
                );
        }

        /// <summary>
        /// No translations yet.
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_no_translations(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_no_translations"
                );
        }

        /// <summary>
        /// No media yet.
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_no_media(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_no_media"
                );
        }

        /// <summary>
        /// No categories selected.
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_no_categories_selected(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_no_categories_selected"
                );
        }

        /// <summary>
        /// Module not visible in storefront.
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_module_not_visible(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_module_not_visible"
                );
        }

        /// <summary>
        /// Ready to publish
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_ready_title(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_ready_title"
                );
        }

        /// <summary>
        /// Store code (shared by all versions of this application)
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_ready_store_code(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_ready_store_code"
                );
        }

        /// <summary>
        /// Tagline
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_ready_tagline(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_ready_tagline"
                );
        }

        /// <summary>
        /// Price
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_ready_price(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_ready_price"
                );
        }

        /// <summary>
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_ready_data(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_ready_data"
                );
        }

        /// <summary>
        /// Category selected
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_ready_category(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_ready_category"
                );
        }

        /// <summary>
        /// Media
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_ready_media(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_ready_media"
                );
        }

        /// <summary>
        /// Release and package
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_ready_release(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_ready_release"
                );
        }

        /// <summary>
        /// Translation missing for language {1}.
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_ready_translation_missing_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_ready_translation_missing_par1"
                );
        }

        /// <summary>
        /// Publishing makes this application visible in every repository listed in the allowed target installations below.
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_ready_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_ready_hint"
                );
        }

        /// <summary>
        /// Public Appstore page
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_public_page(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_public_page"
                );
        }

        /// <summary>
        /// (new)
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_requirement_title_new(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_requirement_title_new"
                );
        }

        /// <summary>
        /// Requirement {1}
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_requirement_title_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_requirement_title_par1"
                );
        }

        /// <summary>
        /// Code words work: use a target alias or an Draritix work alias (AppStoreVisible=1), not a URI (access to unvisible repositories is not allowed): &quot;Dev&quot;, &quot;Test&quot;, &quot;Prod&quot;.
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_alias_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_alias_hint"
                );
        }

        /// <summary>
        /// Store.json is defined for which platforms (akin to softwareapplication). Required because different platforms are different beasts.
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_platform_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_platform_hint"
                );
        }

        /// <summary>
        /// Mandatory requirements must be installed before this package can be installed (new version or existing; downgrade not allowed).
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_mandatory_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_mandatory_hint"
                );
        }

        /// <summary>
        /// Why is this requirement added to the package (free text – explain to customers or other users, familiar with your application, why the requirement should be met before installation).
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_why_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_why_hint"
                );
        }

        /// <summary>
        /// Order between requirements (natural number; lower number first) across different platforms. Only determines the preferred order, no more no less.
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_order_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_order_hint"
                );
        }

        /// <summary>
        /// Delete requirement &quot;{1}&quot;
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_delete_confirm_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_delete_confirm_par1"
                );
        }

        /// <summary>
        /// This requirement will be removed from your application definition.
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_delete_confirm_body(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_delete_confirm_body"
                );
        }

        /// <summary>
        /// (new)
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_translation_title_new(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_translation_title_new"
                );
        }

        /// <summary>
        /// Translation {1}
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_translation_title_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_translation_title_par1"
                );
        }

        /// <summary>
        /// Choose language
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_choose_language(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_choose_language"
                );
        }

        /// <summary>
        /// Tagline (max. 255 characters)
        /// Doi not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_tagline_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_tagline_hint"
                );
        }

        /// <summary>
        /// (new)
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_medium_title_new(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_medium_title_new"
                );
        }

        /// <summary>
        /// Medium {1}
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_medium_title(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_medium_title"
                );
        }

        /// <summary>
        /// Runs on entry of module in repository (install or inspect deferred administration).
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_module_on_install_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_module_on_install_hint"
                );
        }

        /// <summary>
        /// Runs on entry of module in repository on startup or install or inspect deferred administration.
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_module_on_startup_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_module_on_startup_hint"
                );
        }

        /// <summary>
        /// Runs on deletion of module from repository.
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_module_on_removal_hint(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_module_on_removal_hint"
                );
        }

        /// <summary>
        /// Release state: {1}
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_release_state(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_release_state"
                );
        }

        /// <summary>
        /// Released
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_released(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_released"
                );
        }

        /// <summary>
        /// Draft
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_release_state_draft(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_release_state_draft"
                );
        }

        /// <summary>
        /// Released
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_release_state_released(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_release_state_released"
                );
        }

        /// <summary>
        /// Withdrawn
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_release_state_withdrawn(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_release_state_withdrawn"
                );
        }

        /// <summary>
        /// No releases.
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_no_releases(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_no_releases"
                );
        }

        /// <summary>
        /// Freeze
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_release_freeze(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_release_freeze"
                );
        }

        /// <summary>
        /// Staff settings:
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_settings_staff(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_settings_staff"
                );
        }

        /// <summary>
        /// Support e-mail address
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_support_email(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_support_email"
                );
        }

        /// <summary>
        /// Add-on Management for Business
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_storefront_hero(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_storefront_hero"
                );
        }

        /// <summary>
        /// Each add-on is updated and maintained by its own author. If you have a question, need support, or run into an issue, contact that author directly. Draritix does not support these add-ons as part of its services towards customers. Neither Draritix nor the Add-on Manager is responsible for the content, data flows, compatibility, or quality of these add-ons.
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_storefront_responsibility(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_storefront_responsibility"
                );
        }

        /// <summary>
        /// Screenshots
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_screenshots(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_screenshots"
                );
        }

        /// <summary>
        /// All
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_all(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_all"
                );
        }

        /// <summary>
        /// Installed: {1}
        /// Do not localize...(note: includes one or more {n}-patterns; don't translate those parts).
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_installed_count_par1(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_installed_count_par1"
                );
        }

        /// <summary>
        /// Search appliations by name, publisher, tag, or description
        /// Do not localize...
        /// </summary>
        [DebuggerNonUserCode]
        public static string fenladex_cloud_appstore_search(GlobalState owner, ExecutionOptions executionOptions)
        {
            return GetTranslationOfKey(
                owner
                , executionOptions
                , "fenladex_cloud_appstore_search"
                );
        }
    }
}
