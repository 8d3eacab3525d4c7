/*
 * Registers the provider's catalog metadata by adding three groups of entities after the base
 * registration, all in the main catalog. First comes a fixed data dictionary of eight entities
 * describing the application, declared twice: once as tables bound to the configured application
 * and once as table functions that take an application id. Next, each object definition from
 * GetObjects becomes a writable table over that object's records. Each scene view from GetScenes
 * becomes a select-only view or table function. A set of reserved parent names and a map from
 * parent names to their child-name sets link these steps, and AddKnackFunctions runs last.
 */
using Draritix.Basics;
using Draritix.Data.Providers.Json;
using Draritix.Data.Providers.Knack.Applications;
using Draritix.Data.Providers.OData;
using NJsonSchema.References;
using NSwag;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Common;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;

namespace Draritix.Data.Providers.Knack
{
    public partial class KnackProvider
        : ODataProvider
    {
        #region Overrides of BaseProvider

        /// <summary>
        /// Adds its output to dataContainerMetadata and returns nothing. Each entity comes from one
        /// AddODataEntity call, and its result is then passed to a run of AddODataField calls, so a
        /// field call always follows the entity it belongs to. The owner, executionOptions and
        /// sqlExecutionStep arguments go unchanged into every helper call, and the method reads no
        /// other state apart from MainCatalog, the applicationId member and the results of
        /// GetObjects and GetScenes.
        /// </summary>
        protected override void RegisterDataContainerMetadata(
            GlobalState owner,
            ExecutionOptions? executionOptions,
            SqlExecutionStep? sqlExecutionStep,
            IConnection connection,
            DataContainerMetadata dataContainerMetadata)
        {
            // The inherited registration runs first, so whatever it adds to dataContainerMetadata
            // is already there before any entity of this provider is appended; moving the call
            // further down would change that order.
            base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

            // Resolved once for the whole method. The result is passed only to the column overload
            // of AddODataField, which builds columns from object and view field definitions. The
            // fixed dictionary columns use the simpler overload and never see these settings.
            var explicitCacheSettings = GetMetadataCacheSettings(owner, executionOptions).
                CloneAndMerge(executionOptions);

            // Every entity registered here is placed in this one catalog, whether it is a
            // dictionary entity, an object record table or a scene view. The parent names
            // (DataDictionary, Objects and one name per scene) form the next level below it.
            var catalogName = MainCatalog;
            // Parent-level names already claimed, compared case-insensitively, so DataDictionary
            // and datadictionary count as the same entry. DataDictionary and Objects are added
            // before any scene is looked at. The set is then handed to the normalization of each
            // scene name, so scene names are normalized with those two reserved names in view.
            var uniqueObjectNames = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            // Maps each parent name to the case-insensitive set of child names used beneath it, so
            // child names are normalized per parent rather than across the whole catalog. The
            // dictionary itself uses the default case-sensitive string comparer, so Objects and
            // objects would be separate keys. Entries are only added in this method, never
            // removed.
            var parentNameMapping = new Dictionary<string, HashSet<string>>();

            //
            // Predefined tables
            //

            {
                // Parent name shared by the sixteen dictionary entities registered in the loop
                // below, eight per tuple row. It is reserved in uniqueObjectNames but gets no
                // entry in parentNameMapping, and the dictionary entity names are used as written
                // without normalization.
                var parentObjectName1 = "DataDictionary";
                uniqueObjectNames.Add(parentObjectName1);

                // A single list holding one id parameter, created once and passed to all eight
                // entities of the second tuple row. Its parameter name matches the {id}
                // placeholder in that row's path, /applications/{id}.
                var parameterList = new TableFunctionParameterList
                {
                    new(owner, executionOptions,
                        "id", "string", "varchar2", true,
                        null, null, null, null, null)
                };

                // Each tuple row describes one full copy of the eight dictionary entities. Items 1
                // to 16 are eight pairs of entity name and resource label, item 17 is the request
                // path and item 18 the parameter list. The first row reads the configured
                // application through the applicationId member and passes a null list, so its
                // entities become tables. The second row passes the shared id parameter, so the
                // same entities come out as table functions named with ById or ByApplicationId.
                foreach (var item in new[]
                {
                    (
                        "Applications",
                        "{res:fenladex_knack_applications}",
                        "ApplicationAccounts",
                        "{res:fenladex_knack_application_accounts}",
                        "ApplicationDesigns",
                        "{res:fenladex_knack_application_designs}",
                        "ApplicationSettings",
                        "{res:fenladex_knack_application_settings}",
                        "Objects",
                        "{res:fenladex_knack_objects}",
                        "ObjectFields",
                        "{res:fenladex_knack_object_fields}",
                        "Scenes",
                        "{res:fenladex_knack_scenes}",
                        "SceneViews",
                        "{res:fenladex_knack_scene_views}",
                        "/applications/" + applicationId,
                        (TableFunctionParameterList)null!),
                    (
                        "ApplicationById",
                        "{res:fenladex_knack_application_by_id}",
                        "ApplicationAccountsByApplicationId",
                        "{res:fenladex_knack_application_accounts_by_application_id}",
                        "ApplicationDesignsByApplicationId",
                        "{res:fenladex_knack_application_designs_by_application_id}",
                        "ApplicationSettingsByApplicationId",
                        "{res:fenladex_knack_application_settings_by_application_id}",
                        "ObjectsByApplicationId",
                        "{res:fenladex_knack_objects_by_application_id}",
                        "ObjectFieldsByApplicationId",
                        "{res:fenladex_knack_object_fields_by_application_id}",
                        "ScenesByApplicationId",
                        "{res:fenladex_knack_scenes_by_application_id}",
                        "SceneViewsByApplicationId",
                        "{res:fenladex_knack_scene_views_by_application_id}",
                        "/applications/{id}",
                        parameterList)
                })
                {
                    // All eight entities of the current row are read from this one path. The eight
                    // blocks below differ only in entity name, label, the JSON path that picks
                    // rows out of the response, and their columns.
                    var path = item.Item17;
                    var mParentObjectParameterList = item.Item18;
                    // The item type depends on whether a parameter list exists. The first row
                    // passes null and produces tables, and the second row passes parameterList and
                    // produces table functions. For example, Applications is registered as a table
                    // and ApplicationById as a table function.
                    var parentItemType = mParentObjectParameterList != null ? "tablefunction" : "table";

                    {
                        // The first name and label pair of the tuple, so this block produces
                        // Applications in the first row and ApplicationById in the second. Every
                        // block below reuses these two local names for whichever pair it reads.
                        var applicationsObjectName = item.Item1;
                        var businessRegionsObjectName = item.Item2;

                        // Registers the application entity. The JSON path argument is application,
                        // a single object rather than an array, so one response gives one row. The
                        // booleans true, false, false, false sit where the view registration
                        // further down passes its select, insert, update and delete flags, so
                        // these dictionary entities register select only. The id string names the
                        // key column declared right below.
                        var objectDefinition = AddODataEntity(
                            owner, executionOptions, sqlExecutionStep,
                            dataContainerMetadata,
                            catalogName,
                            parentObjectName1,
                            applicationsObjectName,
                            parentItemType,
                            businessRegionsObjectName,
                            path,
                            null, null, false,
                            "id",
                            ODataFieldSelectionMethod.NotRequired,
                            null,
                            null,
                            null,
                            null,
                            null,
                            "application",
                            mParentObjectParameterList,
                            null,
                            null,
                            null,
                            true, false, false, false,
                            null, null, null, null,
                            true, true, true, null);

                        // The key column named in the entity call above. The null just before the
                        // source path is the slot where the DUMMY columns further down pass their
                        // value function; here no function is given, and the comment is passed as
                        // the last argument.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "id", "string",
                            false,
                            null,
                            null, null, "Unique ID.");

                        // Like id, name is added with the flag set to false and no source path,
                        // while every other column of this entity has the flag set to true and an
                        // explicit source path.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "name", "string",
                            false,
                            null,
                            null);

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "slug", "string",
                            true,
                            null,
                            null);

                        // Nested values are flattened into single columns. The path home_scene.key
                        // reads key inside the home_scene object, and the column name joins the
                        // segments with an underscore, giving home_scene_key. The names are
                        // written out by hand rather than computed, so when a path changes its
                        // column name has to be updated to match.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "home_scene_key", "string",
                            true,
                            null,
                            "home_scene.key");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "home_scene_slug", "string",
                            true,
                            null,
                            "home_scene.slug");

                        // Columns carry the declared type, not string by default. users.enabled is
                        // declared boolean here, and the dictionary blocks in this method use
                        // string, boolean, int32, int64, decimal and datetime.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "users_enabled", "boolean",
                            true,
                            null,
                            "users.enabled");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "users_registration", "string",
                            true,
                            null,
                            "users.registration");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "users_scope", "string",
                            true,
                            null,
                            "users.scope");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "layout_theme", "string",
                            true,
                            null,
                            "layout.theme");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "layout_entry_scene_menu", "boolean",
                            true,
                            null,
                            "layout.entry_scene_menu");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "layout_app_menu_auth", "boolean",
                            true,
                            null,
                            "layout.app_menu_auth");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "layout_page_menu_style", "string",
                            true,
                            null,
                            "layout.page_menu_style");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "layout_app_fullwidth", "boolean",
                            true,
                            null,
                            "layout.app_fullwidth");

                        // A path with no dot reads a top-level property, and the column keeps the
                        // same name. The account entity below also has a status column, but that
                        // one reads account.status.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "status", "string",
                            true,
                            null,
                            "status");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "ecommerce_enabled", "boolean",
                            true,
                            null,
                            "ecommerce.enabled");

                        // Column names keep the casing of the path segments, so HERE.appId becomes
                        // HERE_appId with only the dot replaced. Other blocks rewrite camel case
                        // into snake case instead, so no single rule covers every name.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "HERE_appId", "string",
                            true,
                            null,
                            "HERE.appId");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "HERE_appCode", "string",
                            true,
                            null,
                            "HERE.appCode");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "subdomain", "string",
                            true,
                            null,
                            "subdomain");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "s3_domain", "string",
                            true,
                            null,
                            "s3.domain");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "s3_bucket", "string",
                            true,
                            null,
                            "s3.bucket");

                        // The whole first segment, underscore included, becomes the prefix.
                        // s3_secure.domain becomes s3_secure_domain, which stays distinct from
                        // s3_domain taken from s3.domain just above.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "s3_secure_domain", "string",
                            true,
                            null,
                            "s3_secure.domain");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "s3_secure_bucket", "string",
                            true,
                            null,
                            "s3_secure.bucket");

                        // Last column of the application entity. logo_url has no dot and is read
                        // as a top-level property under its own name.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "logo_url", "string",
                            true,
                            null,
                            "logo_url");
                    }
                    
                    {
                        // Second pair of the tuple: ApplicationAccounts in the first row and
                        // ApplicationAccountsByApplicationId in the second. The rows come from the
                        // same single application object, so each response gives one row with the
                        // account details of that application.
                        var applicationsObjectName = item.Item3;
                        var businessRegionsObjectName = item.Item4;

                        // The arguments match the application entity exactly, including the JSON
                        // path application; only the name and label differ. Because the row is the
                        // application object again, the account values below are all read through
                        // paths that start with account.
                        var objectDefinition = AddODataEntity(
                            owner, executionOptions, sqlExecutionStep,
                            dataContainerMetadata,
                            catalogName,
                            parentObjectName1,
                            applicationsObjectName,
                            parentItemType,
                            businessRegionsObjectName,
                            path,
                            null, null, false,
                            "id",
                            ODataFieldSelectionMethod.NotRequired,
                            null,
                            null,
                            null,
                            null,
                            null,
                            "application",
                            mParentObjectParameterList,
                            null,
                            null,
                            null,
                            true, false, false, false,
                            null, null, null, null,
                            true, true, true, null);

                        // The row is the application object itself, so the owning application's id
                        // and name are read directly from id and name. The deeper object, field,
                        // scene and view blocks need ::ancestor steps to reach the same values.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "application_id", "string",
                            false,
                            null,
                            "id");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "application_name", "string",
                            false,
                            null,
                            "name");

                        // The account's own identifier gets the column name id, because
                        // application_id already holds the application's id. Both values can
                        // therefore sit in one row without a name clash.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "id", "string",
                            true,
                            null,
                            "account.id");

                        // In this block the account prefix is dropped from column names:
                        // account.slug becomes slug and account.name becomes name. These share
                        // names with columns of the application entity, but they belong to a
                        // different entity.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "slug", "string",
                            true,
                            null,
                            "account.slug");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "name", "string",
                            true,
                            null,
                            "account.name");

                        // Paths can go more than two levels deep. account.billing.status reads
                        // status inside billing inside account, and the column name drops the
                        // leading account segment, giving billing_status.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "billing_status", "string",
                            true,
                            null,
                            "account.billing.status");

                        // The notice count is int32, while the plan counts further down are int64,
                        // so integer width varies from column to column. A value beyond the int32
                        // range fits only the int64 columns.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "billing_notice_count", "int32",
                            true,
                            null,
                            "account.billing.notice_count");

                        // The billing dates here and the beta deadline below are declared as
                        // datetime rather than string.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "billing_notice_date", "datetime",
                            true,
                            null,
                            "account.billing.notice_date");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "billing_last_freeze_date", "datetime",
                            true,
                            null,
                            "account.billing.last_freeze_date");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "billing_ignore_capacity_until", "datetime",
                            true,
                            null,
                            "account.billing.ignore_capacity_until");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "billing_ignore_delinquency_until", "datetime",
                            true,
                            null,
                            "account.billing.ignore_delinquency_until");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "billing_email", "string",
                            true,
                            null,
                            "account.billing.email");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "billing_customer_id", "string",
                            true,
                            null,
                            "account.billing.customer_id");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "billing_custom_info", "string",
                            true,
                            null,
                            "account.billing.custom_info");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "billing_has_paid", "boolean",
                            true,
                            null,
                            "account.billing.has_paid");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "status", "string",
                            true,
                            null,
                            "account.status");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "beta_deadline", "datetime",
                            true,
                            null,
                            "account.beta_deadline");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "referral", "string",
                            true,
                            null,
                            "account.referral");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "product_plan_name", "string",
                            true,
                            null,
                            "account.product_plan.name");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "product_plan_id", "string",
                            true,
                            null,
                            "account.product_plan.id");

                        // Record, app, builder and API-limit counts of the plan are int64, while
                        // product_plan_level below is int32 and product_plan_storage above is
                        // string.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "product_plan_records", "int64",
                            true,
                            null,
                            "account.product_plan.records");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "product_plan_storage", "string",
                            true,
                            null,
                            "account.product_plan.storage");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "product_plan_apps", "int64",
                            true,
                            null,
                            "account.product_plan.apps");

                        // The plan price is the only decimal column in this method.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "product_plan_price", "decimal",
                            true,
                            null,
                            "account.product_plan.price");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "product_plan_type", "string",
                            true,
                            null,
                            "account.product_plan.type");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "product_plan_level", "int32",
                            true,
                            null,
                            "account.product_plan.level");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "product_plan_builders", "int64",
                            true,
                            null,
                            "account.product_plan.builders");

                        // Three levels under account: account.product_plan.babu.unit becomes
                        // product_plan_babu_unit. Its sibling value is declared int64, while unit
                        // stays string.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "product_plan_babu_unit", "string",
                            true,
                            null,
                            "account.product_plan.babu.unit");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "product_plan_babu_value", "int64",
                            true,
                            null,
                            "account.product_plan.babu.value");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "product_plan_api_limit", "int64",
                            true,
                            null,
                            "account.product_plan.api_limit");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "product_plan_subscription_id", "string",
                            true,
                            null,
                            "account.product_plan.subscription_id");

                        // plan_limits repeats records, storage and api_limit from product_plan
                        // under a different prefix, so both groups can sit in one row.
                        // plan_limits_storage is int64, but product_plan_storage is string.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "plan_limits_applications", "int64",
                            true,
                            null,
                            "account.plan_limits.applications");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "plan_limits_records", "int64",
                            true,
                            null,
                            "account.plan_limits.records");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "plan_limits_storage", "int64",
                            true,
                            null,
                            "account.plan_limits.storage");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "plan_limits_api_limit", "int64",
                            true,
                            null,
                            "account.plan_limits.api_limit");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "user_id", "string",
                            true,
                            null,
                            "account.user_id");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "counts_builders", "int64",
                            true,
                            null,
                            "account.counts.builders");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "sso", "boolean",
                            true,
                            null,
                            "account.sso");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "api_limit_extra_quantity", "int64",
                            true,
                            null,
                            "account.api_limit_extra.quantity");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "settings_rate_limit_login_requests", "string",
                            true,
                            null,
                            "account.settings.rate_limit.login_requests");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "settings_force_region_for_new_apps_enabled", "boolean",
                            true,
                            null,
                            "account.settings.force_region_for_new_apps.enabled");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "settings_force_region_for_new_apps_region", "string",
                            true,
                            null,
                            "account.settings.force_region_for_new_apps.region");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "settings_hipaa_enabled", "boolean",
                            true,
                            null,
                            "account.settings.hipaa.enabled");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "settings_hipaa_region", "string",
                            true,
                            null,
                            "account.settings.hipaa.region");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "settings_mongo", "string",
                            true,
                            null,
                            "account.settings.mongo");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "settings_security_builder_inactivity_timeout_enabled", "boolean",
                            true,
                            null,
                            "account.settings.security.builder_inactivity_timeout_enabled");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "settings_security_builder_inactivity_message", "string",
                            true,
                            null,
                            "account.settings.security.builder_inactivity_message");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "settings_security_builder_inactivity_timeout", "int64",
                            true,
                            null,
                            "account.settings.security.builder_inactivity_timeout");

                        // Camel-case sources are rewritten into snake case here:
                        // hasOptedIntoOpenBeta becomes settings_has_opted_into_open_beta. The
                        // column name is not a direct copy of the path, so the two must be kept in
                        // step by hand.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "settings_has_opted_into_open_beta", "boolean",
                            true,
                            null,
                            "account.settings.hasOptedIntoOpenBeta");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "settings_has_open_beta_access", "boolean",
                            true,
                            null,
                            "account.settings.hasOpenBetaAccess");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "settings_new_apps_are_sql", "boolean",
                            true,
                            null,
                            "account.settings.new_apps_are_sql");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "settings_agreements", "string",
                            true,
                            null,
                            "account.settings.agreements");
                    }

                    {
                        // Third pair: ApplicationDesigns or ApplicationDesignsByApplicationId.
                        // There is one row per application, and each design property is read from
                        // under design.
                        var applicationsObjectName = item.Item5;
                        var businessRegionsObjectName = item.Item6;

                        var objectDefinition = AddODataEntity(
                            owner, executionOptions, sqlExecutionStep,
                            dataContainerMetadata,
                            catalogName,
                            parentObjectName1,
                            applicationsObjectName,
                            parentItemType,
                            businessRegionsObjectName,
                            path,
                            null, null, false,
                            "id",
                            ODataFieldSelectionMethod.NotRequired,
                            null,
                            null,
                            null,
                            null,
                            null,
                            "application",
                            mParentObjectParameterList,
                            null,
                            null,
                            null,
                            true, false, false, false,
                            null, null, null, null,
                            true, true, true, null);

                        // Same owner columns as the account entity. They are read directly from id
                        // and name because the row is the application object.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "application_id", "string",
                            false,
                            null,
                            "id");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "application_name", "string",
                            false,
                            null,
                            "name");

                        // The design prefix is dropped from every column name in this block, so
                        // design.header_text_color becomes header_text_color. All design values
                        // are declared as string.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "header_text_color", "string",
                            true,
                            null,
                            "design.header_text_color");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "header_bg_color", "string",
                            true,
                            null,
                            "design.header_bg_color");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "button_text_color", "string",
                            true,
                            null,
                            "design.button_text_color");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "button_bg_color", "string",
                            true,
                            null,
                            "design.button_bg_color");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "notification_text_color", "string",
                            true,
                            null,
                            "design.notification_text_color");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "notification_bg_color", "string",
                            true,
                            null,
                            "design.notification_bg_color");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "link_text_color", "string",
                            true,
                            null,
                            "design.link_text_color");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "button_border_color", "string",
                            true,
                            null,
                            "design.button_border_color");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "button_hover_color", "string",
                            true,
                            null,
                            "design.button_hover_color");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "button_textshadow_style", "string",
                            true,
                            null,
                            "design.button_textshadow_style");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "header_textshadow_style", "string",
                            true,
                            null,
                            "design.header_textshadow_style");
                    }

                    {
                        // Fourth pair: ApplicationSettings or ApplicationSettingsByApplicationId.
                        // There is one row per application, with columns read from under settings.
                        var applicationsObjectName = item.Item7;
                        var businessRegionsObjectName = item.Item8;

                        var objectDefinition = AddODataEntity(
                            owner, executionOptions, sqlExecutionStep,
                            dataContainerMetadata,
                            catalogName,
                            parentObjectName1,
                            applicationsObjectName,
                            parentItemType,
                            businessRegionsObjectName,
                            path,
                            null, null, false,
                            "id",
                            ODataFieldSelectionMethod.NotRequired,
                            null,
                            null,
                            null,
                            null,
                            null,
                            "application",
                            mParentObjectParameterList,
                            null,
                            null,
                            null,
                            true, false, false, false,
                            null, null, null, null,
                            true, true, true, null);

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "application_id", "string",
                            false,
                            null,
                            "id");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "application_name", "string",
                            false,
                            null,
                            "name");

                        // As with design, the settings prefix is dropped from column names:
                        // settings.v3_beta becomes v3_beta. Camel-case sources are rewritten as
                        // well, for example settings.scriptProtectionEnabled becomes
                        // script_protection_enabled.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "v3_beta", "boolean",
                            true,
                            null,
                            "settings.v3_beta");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "script_protection_enabled", "boolean",
                            true,
                            null,
                            "settings.scriptProtectionEnabled");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "legacy_entry_history_nuked", "string",
                            true,
                            null,
                            "settings.legacy_entry_history_nuked");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "babu_preseed_status", "string",
                            true,
                            null,
                            "settings.babu_preseed_status");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "cluster", "string",
                            true,
                            null,
                            "settings.cluster");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "registration_migration_status", "string",
                            true,
                            null,
                            "settings.registration_migration_status");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "timezone_offset", "string",
                            true,
                            null,
                            "settings.timezone_offset");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "timezone_dst", "string",
                            true,
                            null,
                            "settings.timezone_dst");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "timezone", "string",
                            true,
                            null,
                            "settings.timezone");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "solr", "string",
                            true,
                            null,
                            "settings.solr");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "powered_by_link", "boolean",
                            true,
                            null,
                            "settings.powered_by_link");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "runner", "string",
                            true,
                            null,
                            "settings.runner");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "new_count", "boolean",
                            true,
                            null,
                            "settings.new_count");

                        // This mongo column reads settings.mongo on the application. It is
                        // separate from the settings_mongo column of the account entity, which
                        // reads account.settings.mongo.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "mongo", "string",
                            true,
                            null,
                            "settings.mongo");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "last_update", "string",
                            true,
                            null,
                            "settings.last_update");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "geo", "boolean",
                            true,
                            null,
                            "settings.geo");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "css", "string",
                            true,
                            null,
                            "settings.css");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "from_email", "string",
                            true,
                            null,
                            "settings.from_email");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "language", "string",
                            true,
                            null,
                            "settings.language");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "icons", "boolean",
                            true,
                            null,
                            "settings.icons");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "technical_contact", "string",
                            true,
                            null,
                            "settings.technical_contact");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "v3_open_beta", "boolean",
                            true,
                            null,
                            "settings.v3_open_beta");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "javascript", "string",
                            true,
                            null,
                            "settings.javascript");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "logo", "string",
                            true,
                            null,
                            "settings.logo");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "support_access", "boolean",
                            true,
                            null,
                            "settings.support_access");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "ip_whitelist", "string",
                            true,
                            null,
                            "settings.ip_whitelist");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "use_allowed_html_whitelist", "boolean",
                            true,
                            null,
                            "settings.use_allowed_html_whitelist");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "use_multiple_api_subdomains", "boolean",
                            true,
                            null,
                            "settings.use_multiple_api_subdomains");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "https_redirect", "boolean",
                            true,
                            null,
                            "settings.https_redirect");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "should_purge_record_history", "boolean",
                            true,
                            null,
                            "settings.should_purge_record_history");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "has_new_object_types", "boolean",
                            true,
                            null,
                            "settings.hasNewObjectTypes");

                        // The inactivity trio is boolean, string and int64. The account entity has
                        // a matching trio under account.settings.security with settings_security_
                        // names.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "inactivity_timeout_enabled", "boolean",
                            true,
                            null,
                            "settings.inactivity_timeout_enabled");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "inactivity_message", "string",
                            true,
                            null,
                            "settings.inactivity_message");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "inactivity_timeout", "int64",
                            true,
                            null,
                            "settings.inactivity_timeout");
                    }

                    {
                        // Fifth pair: Objects or ObjectsByApplicationId. Unlike the first four
                        // entities, this one yields one row per element of an array rather than
                        // one row per response.
                        var applicationsObjectName = item.Item9;
                        var businessRegionsObjectName = item.Item10;

                        // The JSON path application.objects[*] selects each element of the objects
                        // array inside the application. An application with three object
                        // definitions therefore produces three rows, all from the same single
                        // request.
                        var objectDefinition = AddODataEntity(
                            owner, executionOptions, sqlExecutionStep,
                            dataContainerMetadata,
                            catalogName,
                            parentObjectName1,
                            applicationsObjectName,
                            parentItemType,
                            businessRegionsObjectName,
                            path,
                            null, null, false,
                            "id",
                            ODataFieldSelectionMethod.NotRequired,
                            null,
                            null,
                            null,
                            null,
                            null,
                            "application.objects[*]",
                            mParentObjectParameterList,
                            null,
                            null,
                            null,
                            true, false, false, false,
                            null, null, null, null,
                            true, true, true, null);

                        // Object rows are one level below the application, so a single ::ancestor
                        // step reaches it: ::ancestor.id reads id on the enclosing application. In
                        // every block below, the number of ::ancestor steps equals the number of
                        // array levels between the row and the application.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "application_id", "string",
                            false,
                            null,
                            "::ancestor.id");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "application_name", "string",
                            false,
                            null,
                            "::ancestor.name");

                        // The source property is _id with an underscore, exposed under the plain
                        // column name id. The named arguments leave the foreign data type null and
                        // set the column comment.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "id", "string",
                            false,
                            null,
                            "_id",
                            foreignDataTypeName: null,
                            comment: "Unique ID.");
                        
                        // The record tables in the Objects section below build their request path
                        // from the Key of each definition returned by GetObjects,
                        // /objects/{key}/records, not from an _id value.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "key", "string",
                            false,
                            null,
                            "key");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "name", "string",
                            false,
                            null,
                            "name");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "inflections_singular", "string",
                            true,
                            null,
                            "inflections.singular");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "inflections_plural", "string",
                            true,
                            null,
                            "inflections.plural");

                        // sort.field and sort.order are flattened into sort_field and sort_order,
                        // following the underscore convention used for the application entity.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "sort_field", "string",
                            true,
                            null,
                            "sort.field");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "sort_order", "string",
                            true,
                            null,
                            "sort.order");

                        // user is a string column on object rows, but the field entity below
                        // declares its user column as boolean.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "user", "string",
                            true,
                            null,
                            "user");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "status", "string",
                            true,
                            null,
                            "status");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "type", "string",
                            true,
                            null,
                            "type");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "identifier", "string",
                            true,
                            null,
                            "identifier");
                    }

                    {
                        // Sixth pair: ObjectFields or ObjectFieldsByApplicationId, with one row
                        // for each field of each object.
                        var applicationsObjectName = item.Item11;
                        var businessRegionsObjectName = item.Item12;

                        // The path application.objects[*].fields[*] walks two nested arrays, so
                        // the row count is the total number of fields across all objects. For
                        // example, two objects with four and five fields give nine rows.
                        var objectDefinition = AddODataEntity(
                            owner, executionOptions, sqlExecutionStep,
                            dataContainerMetadata,
                            catalogName,
                            parentObjectName1,
                            applicationsObjectName,
                            parentItemType,
                            businessRegionsObjectName,
                            path,
                            null, null, false,
                            "id",
                            ODataFieldSelectionMethod.NotRequired,
                            null,
                            null,
                            null,
                            null,
                            null,
                            "application.objects[*].fields[*]",
                            mParentObjectParameterList,
                            null,
                            null,
                            null,
                            true, false, false, false,
                            null, null, null, null,
                            true, true, true, null);

                        // A field row is two array levels below the application, so it needs two
                        // ::ancestor steps. The first reaches the enclosing object and the second
                        // the application. object_id below stops after one step, at the object.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "application_id", "string",
                            false,
                            null,
                            "::ancestor.::ancestor.id");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "application_name", "string",
                            false,
                            null,
                            "::ancestor.::ancestor.name");

                        // The enclosing object's _id, key and name are repeated on every field
                        // row, so each row carries its object's identity as well as the
                        // application's.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "object_id", "string",
                            false,
                            null,
                            "::ancestor._id");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "object_key", "string",
                            false,
                            null,
                            "::ancestor.key");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "object_name", "string",
                            false,
                            null,
                            "::ancestor.name");

                        // The field's own _id is exposed as id, with the same comment text used
                        // for every id column in this dictionary.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "id", "string",
                            true,
                            null,
                            "_id",
                            foreignDataTypeName: null,
                            comment: "Unique ID.");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "type", "string",
                            true,
                            null,
                            "type");

                        // required, unique, user, conditional and immutable are boolean columns,
                        // each read from the property of the same name on the field element.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "required", "boolean",
                            true,
                            null,
                            "required");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "unique", "boolean",
                            true,
                            null,
                            "unique");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "user", "boolean",
                            true,
                            null,
                            "user");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "conditional", "boolean",
                            true,
                            null,
                            "conditional");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "immutable", "boolean",
                            true,
                            null,
                            "immutable");

                        // default is declared as string for every field row, whatever the type
                        // column of that field says.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "default", "string",
                            true,
                            null,
                            "default");

                        // Only format.format and format.label are exposed as columns. The record
                        // tables below also check the format type of a field definition to decide
                        // whether a multiple-choice field gets a child object.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "format_format", "string",
                            true,
                            null,
                            "format.format");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "format_label", "string",
                            true,
                            null,
                            "format.label");
                    }

                    {
                        // Seventh pair: Scenes or ScenesByApplicationId, with one row per element
                        // of the application's scenes array.
                        var applicationsObjectName = item.Item13;
                        var businessRegionsObjectName = item.Item14;

                        var objectDefinition = AddODataEntity(
                            owner, executionOptions, sqlExecutionStep,
                            dataContainerMetadata,
                            catalogName,
                            parentObjectName1,
                            applicationsObjectName,
                            parentItemType,
                            businessRegionsObjectName,
                            path,
                            null, null, false,
                            "id",
                            ODataFieldSelectionMethod.NotRequired,
                            null,
                            null,
                            null,
                            null,
                            null,
                            "application.scenes[*]",
                            mParentObjectParameterList,
                            null,
                            null,
                            null,
                            true, false, false, false,
                            null, null, null, null,
                            true, true, true, null);

                        // Scene rows are one level below the application, so one ::ancestor step
                        // reaches it, as in the Objects entity.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "application_id", "string",
                            false,
                            null,
                            "::ancestor.id");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "application_name", "string",
                            false,
                            null,
                            "::ancestor.name");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "id", "string",
                            false,
                            null,
                            "_id",
                            foreignDataTypeName: null,
                            comment: "Unique ID.");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "key", "string",
                            false,
                            null,
                            "key");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "type", "string",
                            true,
                            null,
                            "type");

                        // The column is named object_key while its source property is just object.
                        // This is one of the places where column name and path differ by more than
                        // the underscore convention.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "object_key", "string",
                            true,
                            null,
                            "object");

                        // parent is stored as the plain string read from the scene element;
                        // nothing here links it to another scene row.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "parent", "string",
                            true,
                            null,
                            "parent");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "authenticated", "boolean",
                            true,
                            null,
                            "authenticated");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "modal", "boolean",
                            true,
                            null,
                            "modal");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "print", "boolean",
                            true,
                            null,
                            "print");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "menu", "string",
                            true,
                            null,
                            "menu");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "slug", "string",
                            true,
                            null,
                            "slug");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "limit_profile_access", "string",
                            true,
                            null,
                            "limit_profile_access");
                    }

                    {
                        // Eighth pair: SceneViews or SceneViewsByApplicationId, with one row per
                        // view of each scene.
                        var applicationsObjectName = item.Item15;
                        var businessRegionsObjectName = item.Item16;

                        // The path application.scenes[*].views[*] has the same shape as the object
                        // fields entity. It walks two nested arrays, so the rows are all views of
                        // all scenes, and two ::ancestor steps lead back to the application.
                        var objectDefinition = AddODataEntity(
                            owner, executionOptions, sqlExecutionStep,
                            dataContainerMetadata,
                            catalogName,
                            parentObjectName1,
                            applicationsObjectName,
                            parentItemType,
                            businessRegionsObjectName,
                            path,
                            null, null, false,
                            "id",
                            ODataFieldSelectionMethod.NotRequired,
                            null,
                            null,
                            null,
                            null,
                            null,
                            "application.scenes[*].views[*]",
                            mParentObjectParameterList,
                            null,
                            null,
                            null,
                            true, false, false, false,
                            null, null, null, null,
                            true, true, true, null);

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "application_id", "string",
                            false,
                            null,
                            "::ancestor.::ancestor.id");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "application_name", "string",
                            false,
                            null,
                            "::ancestor.::ancestor.name");

                        // One ::ancestor step reaches the enclosing scene, whose _id, key and name
                        // are repeated on every view row.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "scene_id", "string",
                            false,
                            null,
                            "::ancestor._id");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "scene_key", "string",
                            false,
                            null,
                            "::ancestor.key");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "scene_name", "string",
                            false,
                            null,
                            "::ancestor.name");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "id", "string",
                            false,
                            null,
                            "_id",
                            foreignDataTypeName: null,
                            comment: "Unique ID.");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "key", "string",
                            false,
                            null,
                            "key");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "type", "string",
                            true,
                            null,
                            "type");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "description", "string",
                            true,
                            null,
                            "description");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "title", "string",
                            true,
                            null,
                            "title");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "label", "string",
                            true,
                            null,
                            "label");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "layout", "string",
                            true,
                            null,
                            "layout");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "alert", "string",
                            true,
                            null,
                            "alert");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "display_pagination_below", "boolean",
                            true,
                            null,
                            "display_pagination_below");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "filter_type", "string",
                            true,
                            null,
                            "filter_type");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "allow_preset_filters", "boolean",
                            true,
                            null,
                            "allow_preset_filters");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "allow_exporting", "boolean",
                            true,
                            null,
                            "allow_exporting");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "keyword_search", "boolean",
                            true,
                            null,
                            "keyword_search");

                        // rows_per_page is the only int32 column of the view entity; every other
                        // column there is either string or boolean.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "rows_per_page", "int32",
                            true,
                            null,
                            "rows_per_page");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "parent", "string",
                            true,
                            null,
                            "parent");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "action", "string",
                            true,
                            null,
                            "action");

                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "ignore_reload", "boolean",
                            true,
                            null,
                            "ignore_reload");

                        // limit_profile_access is boolean here, while the scene entity above
                        // declares a column with the same name as string.
                        AddODataField(
                            owner, executionOptions, sqlExecutionStep,
                            objectDefinition,
                            "limit_profile_access", "boolean",
                            true,
                            null,
                            "limit_profile_access");
                    }
                }
            }

            //
            // Objects.
            //

            {
                // The object definitions are fetched once. They drive both the record tables and
                // the multiple-choice child objects registered in this section.
                var objects = GetObjects(
                    owner,
                    executionOptions);

                {
                    // Every record table goes under the parent name Objects, which is reserved in
                    // uniqueObjectNames before any scene name is normalized.
                    var objectsObjectName = "Objects";
                    uniqueObjectNames.Add(objectsObjectName);

                    // Case-insensitive set of child names under Objects. It is stored in
                    // parentNameMapping, used in every name normalization of this section, and
                    // also passed to AddMultiChoiceObject, so record tables and child objects are
                    // handled with the same set of names.
                    var objectsObjectGetName = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

                    // The dictionary is still empty here, so this Add cannot hit an existing key.
                    // The scene loop below calls TryGetValue first, because two scenes may
                    // normalize to the same name.
                    parentNameMapping.Add(objectsObjectName, objectsObjectGetName);

                    // Objects are processed one at a time: all record tables, columns and child
                    // objects of one definition are registered before the next definition starts.
                    foreach (var objectDefinition in objects)
                    {
                        // True when at least one field has type file or image. A null field list
                        // gives null through the conditional access and then false through the
                        // null-coalescing operator, so an object without fields gets only the
                        // plain pass.
                        var fieldsExpanded = objectDefinition.Fields?.Any(
                                                 field => field.Type == "file"
                                                          || field.Type == "image") ?? false;

                        // One or two passes per object. With a file or image field, the object is
                        // registered twice: first as a variant with the suffix Expanded, then as
                        // the plain variant. Otherwise only the plain variant is registered. For
                        // example, an object named Contacts with an image field yields
                        // ContactsExpanded first, then Contacts, and both read the same records
                        // path.
                        foreach (var expanded in fieldsExpanded ? new[] { (PostFix: (string?)"Expanded", Expanded: true), (PostFix: (string?)null, Expanded: false) } : new[] { (PostFix: (string?)null, Expanded: false) })
                        {
                            var expandedPostFix = expanded.PostFix;
                            // The suffix is added before normalization, so the whole combined name
                            // is normalized. Contacts plus Expanded becomes ContactsExpanded and
                            // only then goes through NormalizeObjectName.
                            var baseObjectName = !string.IsNullOrEmpty(expandedPostFix) ? objectDefinition.Name + expandedPostFix : objectDefinition.Name;

                            // The raw name is replaced by the normalized one, using the Objects
                            // set of child names. The c argument is passed unchanged to every
                            // normalization in this method.
                            baseObjectName =
                            DataUtility.NormalizeObjectName(
                                owner, executionOptions, baseObjectName, objectsObjectGetName, "c");

                            // Key, not Name, identifies the object in the request path. Changing
                            // the normalized entity name therefore never changes which records are
                            // read.
                            var objectKey = objectDefinition.Key;
                            // The plural inflection becomes the entity label. A missing
                            // Inflections object gives null through the conditional access, and
                            // that null is passed on as the label.
                            var plural = objectDefinition.Inflections?.Plural;

                            // Both passes of an object use the same records endpoint built from
                            // its Key. For a key of object_5, the path is
                            // /objects/object_5/records.
                            var path = $"/objects/{objectKey}/records";

                            // Record tables are registered as type table under Objects, with
                            // record_id as the key column and records[*] selecting each element of
                            // the records array. The path is passed again later in the argument
                            // list. All four flags in the operation positions are true, so these
                            // tables register select, insert, update and delete, unlike the
                            // dictionary entities and views, which register select only.
                            var itemDefinition = AddODataEntity(
                                owner, executionOptions, sqlExecutionStep,
                                dataContainerMetadata,
                                catalogName,
                                objectsObjectName,
                                baseObjectName,
                                "table",
                                plural,
                                path,
                                null,
                                null, false,
                                "record_id",
                                ODataFieldSelectionMethod.NotRequired,
                                null,
                                null,
                                null,
                                null,
                                null,
                                "records[*]",
                                null,
                                path,
                                null,
                                null,
                                true, true, true, true,
                                null, null, null, null,
                                true, true, true, null);

                            // Counts the columns added from the field list. It stays zero when the
                            // definition has no fields, which triggers the fallback column at the
                            // end of this pass.
                            var columnCount = 0;

                            if (objectDefinition.Fields != null && objectDefinition.Fields.Count > 0)
                            {
                                // Case-insensitive set of column names for this entity, with
                                // initial capacity equal to the field count. It receives record_id
                                // as soon as that column exists and is then passed to every column
                                // call, so later columns are added with the names already taken in
                                // view.
                                var lowerCaseColumns = new HashSet<string>(objectDefinition.Fields.Count, StringComparer.OrdinalIgnoreCase);

                                // record_id reads the record's id property and is the key column
                                // named in the entity call. It is added only when there is at
                                // least one field, so an object without fields gets the DUMMY
                                // column instead.
                                AddODataField(
                                    owner, executionOptions, sqlExecutionStep,
                                    itemDefinition,
                                    "record_id", "string",
                                    false,
                                    null,
                                    "id");

                                lowerCaseColumns.Add("record_id");

                                // The ! only suppresses the nullability warning; the enclosing if
                                // has already ensured that Fields is neither null nor empty.
                                foreach (var column in objectDefinition.Fields!)
                                {
                                    // The column overload gets the cache settings, the field
                                    // definition, the shared name set and the expanded flag of the
                                    // current pass. The flag tells it which variant of the object
                                    // is being built.
                                    AddODataField(
                                        owner, executionOptions, sqlExecutionStep,
                                        explicitCacheSettings, itemDefinition,
                                        column, lowerCaseColumns, expanded.Expanded);

                                    // Incremented for every field, whatever AddODataField does
                                    // with it. A non-empty field list therefore always prevents
                                    // the DUMMY column.
                                    columnCount++;

                                    // Child objects are registered only in the plain pass. For an
                                    // object with file or image fields, this keeps the same child
                                    // object from being registered once per pass.
                                    if (!expanded.Expanded && column.Type == "multiple_choice")
                                    {
                                        // Only multiple-choice fields whose format type is multi
                                        // get a child object. Any other format type, or a missing
                                        // Format (which gives null through the conditional
                                        // access), adds nothing beyond the column itself.
                                        if (column.Format?.Type == "multi")
                                        {
                                            // The child object goes under the same Objects parent
                                            // and gets the same name set as the record tables,
                                            // together with the owning object definition and the
                                            // field.
                                            AddMultiChoiceObject(
                                                owner, executionOptions, sqlExecutionStep,
                                                dataContainerMetadata,
                                                catalogName,
                                                objectsObjectName,
                                                objectsObjectGetName,
                                                objectDefinition,
                                                column);
                                        }
                                    }
                                }
                            }

                            // Fallback when no field columns were added: a DUMMY string column
                            // whose value function returns -1 for every row. With no fields,
                            // record_id was not added either, so DUMMY is the entity's only
                            // column.
                            if (columnCount == 0)
                            {
                                AddODataField(
                                    owner, executionOptions, sqlExecutionStep,
                                    itemDefinition,
                                    "DUMMY", "string",
                                    false,
                                    t => "-1",
                                    comment: "Default column added since the specification specifies that no data is returned.");
                            }
                        }
                    }
                }
            }

            //
            // Scenes and views.
            //

            {
                // Scene definitions are fetched once. Each view of each scene becomes at most one
                // entity, with the normalized scene name as its parent.
                var scenes = GetScenes(
                    owner,
                    executionOptions);

                foreach (var sceneDefinition in scenes)
                {
                    // The scene name is normalized against uniqueObjectNames, which holds
                    // DataDictionary and Objects. Parent names are therefore checked against the
                    // reserved names, while view names are checked only within their own parent.
                    var objectsObjectName = DataUtility.NormalizeObjectName(
                        owner, executionOptions, sceneDefinition.Name, uniqueObjectNames, "c");

                    // Two scenes can normalize to the same parent name. The existing set is then
                    // reused, so views of both scenes share one set of child names. A new set is
                    // created only for a name not yet in the map, which also keeps Add from
                    // throwing on a duplicate key.
                    if (!parentNameMapping.TryGetValue(objectsObjectName, out var objectsObjectGetName))
                    {
                        objectsObjectGetName = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                        parentNameMapping.Add(objectsObjectName, objectsObjectGetName);
                    }

                    // Views are handled one at a time. A view that ends up with no supported
                    // operation is skipped before any entity or column is created for it.
                    foreach (var viewDefinition in sceneDefinition.Views)
                    {
                        // The view name is normalized with the child-name set of its scene's
                        // parent, so it is checked only against views under that same parent name.
                        var baseObjectName = DataUtility.NormalizeObjectName(
                            owner, executionOptions, viewDefinition.Name, objectsObjectGetName, "c");

                        // As with objects, the key and not the normalized name goes into the
                        // request path. The view label, not its name, becomes the entity label.
                        var objectKey = viewDefinition.Key;
                        var objectName = viewDefinition.Label;

                        // Each view reads through the pages endpoint built from the scene key and
                        // the view key. For scene_1 and view_2, the path is
                        // /pages/scene_1/views/view_2/records.
                        var path =
                            $"/pages/{sceneDefinition.Key}/views/{objectKey}/records";

                        // Default row selection over the records array. A details view replaces it
                        // with null, because its response is a single record.
                        var jsonPath = "records[*]";

                        // Stays null unless the view is a details view. Its value then decides
                        // below whether the entity is a view or a table function.
                        TableFunctionParameterList? mParentObjectParameterList = null;

                        bool isSelectSupported;
                        bool isInsertSupported;
                        bool isUpdateSupported;
                        bool isDeleteSupported;

                        // The action picks the operation flags. insert gives insert only and
                        // update gives update only. Any other value, null included, goes to the
                        // default branch, which picks select and separates details views from the
                        // rest.
                        switch (viewDefinition.Action)
                        {
                            case "insert":
                                isSelectSupported = false;
                                isInsertSupported = true;
                                isUpdateSupported = false;
                                isDeleteSupported = false;

                                break;

                            case "update":
                                isSelectSupported = false;
                                isInsertSupported = false;
                                isUpdateSupported = true;
                                isDeleteSupported = false;

                                break;

                            default:
                                // A details view shows one record, so its path gets an {id}
                                // segment and it takes an id parameter with the same name. For
                                // example, /pages/scene_1/views/view_2/records becomes
                                // /pages/scene_1/views/view_2/records/{id}.
                                if (viewDefinition.Type == "details")
                                {
                                    isSelectSupported = true;
                                    isInsertSupported = false;
                                    isUpdateSupported = false;
                                    isDeleteSupported = false;

                                    path += "/{id}";
                                    jsonPath = null;  // The record itself, not in a collection.
                                    mParentObjectParameterList = new TableFunctionParameterList
                                    {
                                        new TableFunctionParameter(
                                            owner, executionOptions,
                                            "id", "string", "varchar2", true,
                                            null, null, null, null, null)
                                    };
                                }
                                else
                                {
                                    // The default is select, as it is currently unknown how to support inserts, updates and deletes.
                                    isSelectSupported = true;
                                    isInsertSupported = false;
                                    isUpdateSupported = false;
                                    isDeleteSupported = false;
                                }

                                break;
                        }

                        // A parameter list exists only for details views. Those become table
                        // functions, and every other registered view becomes a view item.
                        var itemType = mParentObjectParameterList != null
                            ? "tablefunction"
                            : "view";

                        // These assignments override whatever the switch picked, leaving only the
                        // select flag as chosen. A view with action insert or update had select
                        // set to false, so from here all four flags are false and the check below
                        // skips it. In effect, only select views are registered.
                        isInsertSupported = false;
                        isUpdateSupported = false;
                        isDeleteSupported = false;

                        // With insert, update and delete just cleared, this check depends only on
                        // isSelectSupported. It is true exactly for views whose action is insert
                        // or update.
                        if (!isSelectSupported && !isInsertSupported && !isUpdateSupported && !isDeleteSupported)
                        {
                            // The qualified name is built from catalog, parent and view name only
                            // for the trace message below; nothing is registered for the skipped
                            // view.
                            var tableSpecification = new ObjectSpecification(catalogName, objectsObjectName, baseObjectName);
                            var tableFullyQualifiedName = base.GetFullQualifiedTableName(owner, executionOptions, tableSpecification);

                            // The message names the excluded table and carries a fixed message
                            // code, so a view missing from the catalog can be found in the trace
                            // output.
                            DraritixTrace.WriteLine(
                                owner,
                                executionOptions,
                                $"Excluding table '{tableFullyQualifiedName}' since no select, insert, update or delete is supported.",
                                "itgenknk027");

                            // Skips the entity and its columns and moves on to the next view of
                            // the same scene.
                            continue;
                        }

                        // Unlike the record tables, no key column name is given, and the JSON path
                        // and parameter list depend on the view kind. The operation flags are
                        // passed as computed, which after the override means select only.
                        var itemDefinition = AddODataEntity(
                            owner, executionOptions, sqlExecutionStep,
                            dataContainerMetadata,
                            catalogName,
                            objectsObjectName,
                            baseObjectName,
                            itemType,
                            objectName,
                            path,
                            null,
                            null, false,
                            null,
                            ODataFieldSelectionMethod.NotRequired,
                            null,
                            null,
                            null,
                            null,
                            null,
                            jsonPath,
                            mParentObjectParameterList,
                            null,
                            null,
                            null,
                            isSelectSupported, isInsertSupported, isUpdateSupported, isDeleteSupported,
                            null, null, null, null,
                            true, true, true, null);

                        // Counts only columns that map to a field. A view whose columns are all of
                        // other types still ends up with the DUMMY column.
                        var columnCount = 0;

                        if (viewDefinition.Columns != null && viewDefinition.Columns.Count > 0)
                        {
                            // Case-insensitive name set for this view entity, sized to the column
                            // count and given record_id first, as for the object record tables.
                            var lowerCaseColumnNames = new HashSet<string>(viewDefinition.Columns.Count, StringComparer.OrdinalIgnoreCase);
                            {
                                // record_id is added as soon as the view has any column, even if
                                // none of them is a field column. In that case the entity ends up
                                // with record_id plus DUMMY.
                                AddODataField(
                                    owner, executionOptions, sqlExecutionStep,
                                    itemDefinition,
                                    "record_id", "string",
                                    false,
                                    null,
                                    "id");

                                lowerCaseColumnNames.Add("record_id");
                                foreach (var column in viewDefinition.Columns!)
                                {
                                    // Only columns of type field with a non-null Field definition
                                    // become columns. A field column whose Field is null is
                                    // skipped too and does not count.
                                    if (column.Type == "field" && column.Field != null)
                                    {
                                        var knackInternalColumn = column.Field;

                                        // The view always passes false as the expanded flag, so
                                        // views never get an expanded variant. It also passes the
                                        // column header as an extra argument, which the object
                                        // record tables do not pass.
                                        AddODataField(
                                            owner, executionOptions, sqlExecutionStep,
                                            explicitCacheSettings, itemDefinition,
                                            knackInternalColumn, lowerCaseColumnNames, false,
                                            column.Header);

                                        // There is no expanded pass for views, so this
                                        // multiple-choice check runs for every field column. A
                                        // multi-format field gets a child object under the scene's
                                        // parent name, built from the scene, the view and the
                                        // field.
                                        if (knackInternalColumn.Type == "multiple_choice")
                                        {
                                            if (knackInternalColumn.Format?.Type == "multi")
                                            {
                                                AddMultiChoiceObject(
                                                    owner, executionOptions, sqlExecutionStep,
                                                    dataContainerMetadata,
                                                    catalogName,
                                                    objectsObjectName,
                                                    objectsObjectGetName,
                                                    sceneDefinition,
                                                    viewDefinition,
                                                    knackInternalColumn);
                                            }
                                        }

                                        // Incremented only after the field column and any child
                                        // object have been added; skipped columns leave the count
                                        // unchanged.
                                        columnCount++;
                                    }
                                }
                            }
                        }

                        // Same fallback as the object tables: a view with no field columns still
                        // gets a DUMMY column returning -1.
                        if (columnCount == 0)
                        {
                            AddODataField(
                                owner, executionOptions, sqlExecutionStep,
                                itemDefinition,
                                "DUMMY", "string",
                                false,
                                t => "-1",
                                comment: "Default column added since the specification specifies that no data is returned.");
                        }
                    }
                }
            }

            // Functions are added only after every dictionary entity, record table and view has
            // been registered, as the final step of this method.
            AddKnackFunctions(owner, executionOptions, dataContainerMetadata);
        }

        #endregion Overrides of BaseProvider
    }
}
