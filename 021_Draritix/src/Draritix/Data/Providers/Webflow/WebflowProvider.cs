/*
 * Registers eleven Webflow site-level entities as OData definitions, each with its typed columns,
 * and holds the fixed addresses, token settings and retry limits the provider works with. Each
 * entity comes from one AddOdataEntityLocked call, which takes a category, a name, an
 * EndpointKind, a path template containing {site_id}, and either a single key name or a key array,
 * never both. The definition that call returns is then handed to AddOdataEntityPropertyLocked once
 * per column. Two pairs of entities read the same path and are told apart only by their
 * EndpointKind: products with their SKUs, and orders with their lines. The two applied-script
 * entities come from one loop body that runs twice.
 */
using ArgumentAccess;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text.Json;
using System.Text.Json.Nodes;


namespace Draritix.Data.Providers.Webflow {
public partial class WebflowProvider: JsonProviderFromHttpWithOAuthBase
{
    private const string CategoryWebflow = "Webflow";

    /// <summary>
    /// Category names passed as the category argument of AddOdataEntityLocked to group entities. In
    /// the method below, custom fonts are filed under CategoryAssets instead of a category of their
    /// own, and all shop entities go under categoryEcommerce.
    /// </summary>
    private const string CategorySites            = "Sites";
    private const string CategoryPage             = "Pages";
    private const string CategoryCms              = "Cms";
    private const string CategoryCollection       = "Collections";
    private const string CategoryLiveCollection   = "LiveCollections";
    private const string CategoryAssets           = "Assets";
    private const string CategoryForms            = "Forms";
    private const string CategorySettings         = "Settings";
    private const string CategoryComponents       = "Components";
    private const string CategoryCommentThreads   = "Comments";
    private const string CategoryCustomCode       = "CustomCode";
    private const string categoryEcommerce        = "Ecommerce";

    private List<JsonNode> _rootEntities;

    private const string uniqueProviderId = "webflow";

    /// <summary>
    /// The predefined packages.
    /// </summary>
    private static PredefinedPackages predefinedPackages;

    /// <summary>
    /// The standard API endpoint.
    /// </summary>
    private const string developmentServerApiUrl = "https://api.webflow.com/v2";

    /// <summary>
    /// The URL to authorize the application as part of the OAuth 2.0 Authorization Code grant
    /// type.
    /// </summary>
    private const string oAuth2RuntimeInteractiveAuthorizeUrl = "https://webflow.com/oauth/authorize";

    /// <summary>
    /// The URL to retrieve a token as part of the OAuth 2.0 Authorization Code grant type.
    /// </summary>
    private const string oAuth2RuntimeInteractiveTokenUrl = "https://api.webflow.com/oauth/token";

    /// <summary>
    /// The client redirect URL.
    /// </summary>
    private const string clientRedirectUrl = "https://clientredirect.example";

    /// <summary>
    /// The response header of Webflow with the request identifier, usable in a support case.
    /// </summary>
    private const string webflowRequestIdHeader = "x-request-id";

    /// <summary>
    /// The argument providing a site token instead of an OAuth token.
    /// </summary>
    private const string useSiteTokenArgument = "use-site-token";

    /// <summary>
    /// The client id of the OAuth application at Webflow.
    /// </summary>
    internal const string ClientId = "<webflow-client-id>";

    /// <summary>
    /// The delay between two attempts at a locked request, in milliseconds.
    /// </summary>
    private const int controlledErrorRetryDelayMs = 60000;

    /// <summary>
    /// The maximum number of attempts before giving up on a locked request.
    /// </summary>
    private const int controlledErrorMaximumRetry = 60;

    /// <summary>
    /// The highest attempt to still flag as hidden, a retry beyond which goes visible.
    /// </summary>
    private const int controlledErrorHiddenRetry = 58;

    /// <summary>
    /// Whether a site token serves the requests.
    /// </summary>
    private bool useSiteToken;

    /// <summary>
    /// The access token of the site the provider serves with a site token.
    /// </summary>
    private JsonNode siteAccessToken;

    private const int largeLimit = 500;

    private const int defaultLimit = 100;

    /// <summary>
    /// Registers the components, comment threads, custom fonts, custom code and e-commerce entities.
    /// </summary>
    private void ConfigureAndCreateGlobalTypesLocked(GlobalState globalState, ExecutionOptions options, SqlExecutionStep sqlExecutionStep, DataContainerMetadata reflectionInformationContainer)
    {
        //
        // Components
        //

        ODataObjectDefinition objectDefinitionComponents = AddOdataEntityLocked(globalState, options, sqlExecutionStep, reflectionInformationContainer, CategoryComponents, "Components", EndpointKind.Component, "/sites/{site_id}/components", "id", null, false, false, false, description: "The components of the sites: reusable blocks of elements, such as a navigation bar.");
        // Every column call takes the definition returned just above it, so it must come after the
        // AddOdataEntityLocked call it belongs to. The site_id column shares its name with the
        // {site_id} placeholder in the path /sites/{site_id}/components. Here site_id and id pass
        // false as the fourth argument, and the descriptive columns pass true.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionComponents, "site_id", "string", false, "The site.");
        // The column name id matches the single key name given to AddOdataEntityLocked for
        // Components, which passes null in place of a key array.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionComponents, "id", "string", false, "The id of the component.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionComponents, "name", "string", true, "The name of the component.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionComponents, "group_name", "string", true, "The group the component belongs to in the Designer.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionComponents, "description", "string", true, "The description of the component.");
        // read_only is the one boolean column of components; every other component column is a
        // string.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionComponents, "read_only", "boolean", true, "Whether the component can not be changed, such as one from a library.");

        //
        // Comment threads and their comments.
        //

        ODataObjectDefinition objectDefinitionCommentThreads = AddOdataEntityLocked(globalState, options, sqlExecutionStep, reflectionInformationContainer, CategoryCommentThreads, "CommentThreads", EndpointKind.Comment, "/sites/{site_id}/comments", "id", null, false, false, false, description: "The comment threads left on the pages of the sites in the Designer. Holds names and e-mail addresses of collaborators.");
        // Comment threads keep the shape used for components: site_id mirrors the path
        // placeholder, id is the single key, and the columns after it pass true.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionCommentThreads, "site_id", "string", false, "The site.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionCommentThreads, "id", "string", false, "The id of the thread.");
        // page_id and item_id together place a thread. The description limits item_id to threads
        // on a CMS template page, so on most other pages only page_id is expected.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionCommentThreads, "page_id", "string", true, "The page the comment is on.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionCommentThreads, "item_id", "string", true, "The CMS item the comment is on, on a template page.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionCommentThreads, "locale_id", "string", true, "The locale the comment was left in.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionCommentThreads, "breakpoint", "string", true, "The breakpoint, such as main or tablet, the comment was left on.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionCommentThreads, "url", "string", true, "The address of the page.");
        // content keeps only the first comment of the thread, so a single row does not carry the
        // replies.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionCommentThreads, "content", "string", true, "The text of the first comment.");
        // is_resolved is one value for the whole thread, not for each comment in it.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionCommentThreads, "is_resolved", "boolean", true, "Whether the thread is resolved.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionCommentThreads, "author_user_id", "string", true, "The user who started the thread.");
        // author_name and author_email carry data about collaborators, which is why the entity
        // description above mentions names and e-mail addresses.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionCommentThreads, "author_name", "string", true, "The name of that user.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionCommentThreads, "author_email", "string", true, "The e-mail address of that user.");
        // created_on and last_updated are typed datetime and described as UTC. The same pair
        // appears again on registered scripts, products and SKUs.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionCommentThreads, "created_on", "datetime", true, "When the thread was started, UTC.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionCommentThreads, "last_updated", "datetime", true, "When the thread was last changed, UTC.");

        //
        // Custom fonts
        //

        ODataObjectDefinition objectDefinitionCustomFonts = AddOdataEntityLocked(globalState, options, sqlExecutionStep, reflectionInformationContainer, CategoryAssets, "CustomFonts", EndpointKind.CustomFont, "/sites/{site_id}/custom_fonts", "id", null, false, false, false, description: "The font files uploaded to the sites.");
        // Custom fonts read /sites/{site_id}/custom_fonts, with site_id matching the placeholder
        // and id as the single key, and are filed under the assets category.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionCustomFonts, "site_id", "string", false, "The site.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionCustomFonts, "id", "string", false, "The id of the font.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionCustomFonts, "font_family", "string", true, "The CSS font-family name.");
        // format holds a CSS font format keyword as plain text, with no enum type behind it.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionCustomFonts, "format", "string", true, "woff2, woff, truetype, opentype, embedded-opentype or svg.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionCustomFonts, "file_name", "string", true, "The name of the file when it was uploaded.");
        // weight is the only int32 column among the fonts, bounded by its description to 1 through
        // 1000. In CSS, for example, 400 is the normal weight and 700 is bold.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionCustomFonts, "weight", "int32", true, "The CSS font-weight, from 1 to 1000.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionCustomFonts, "italic", "boolean", true, "Whether the font is italic.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionCustomFonts, "font_display", "string", true, "The CSS font-display: auto, block, swap, fallback or optional.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionCustomFonts, "is_variable", "boolean", true, "Whether the font has variable axes.");
        // hosted_url is a string column; nothing here parses it as an address.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionCustomFonts, "hosted_url", "string", true, "The address of the font file.");

        //
        // Custom code
        //
        // Scripts an app registered on the sites, and those applied on the sites and their pages.
        // Answered to an OAuth app only; a site token reads no rows.
        //

        ODataObjectDefinition objectDefinitionRegisteredScripts = AddOdataEntityLocked(
            globalState, options, sqlExecutionStep, reflectionInformationContainer,
            CategoryCustomCode, "RegisteredScripts", EndpointKind.RegisteredScript,
            "/sites/{site_id}/registered_scripts", "id",
            null,
            false, false, false,
            description: "The scripts an app registered on the sites. Webflow answers these to an OAuth app only, so a site token reads no rows.");
        // Registered scripts are keyed by id alone. The two applied-script entities in the loop
        // below point back to them through their script_id column.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionRegisteredScripts, "site_id", "string", false, "The site.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionRegisteredScripts, "id", "string", false, "The id of the script, derived from its name.");
        // display_name and version together describe one registered version; created_on and
        // last_updated below are described as timestamps of that version.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionRegisteredScripts, "display_name", "string", true, "The name of the script.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionRegisteredScripts, "version", "string", true, "The semantic version of the script.");
        // hosted_location and integrity_hash belong together: a script hosted elsewhere gives its
        // address here, and the sub-resource integrity hash is what a browser checks the fetched
        // file against.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionRegisteredScripts, "hosted_location", "string", true, "The address of a script hosted elsewhere.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionRegisteredScripts, "integrity_hash", "string", true, "The sub-resource integrity hash of a script hosted elsewhere.");
        // can_copy is the one boolean column of registered scripts.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionRegisteredScripts, "can_copy", "boolean", true, "Whether the script is copied when the site is duplicated.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionRegisteredScripts, "created_on", "datetime", true, "When the version was registered, UTC.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionRegisteredScripts, "last_updated", "datetime", true, "When the version was last changed, UTC.");

        // Runs twice so that one body registers both applied-script entities. With withPage false
        // it builds SiteCustomCodeScripts on /sites/{site_id}/custom_code with key array site_id,
        // script_id. With withPage true it builds CustomCodeBlocks on
        // /sites/{site_id}/custom_code/blocks with key array site_id, page_id, script_id. The
        // name, EndpointKind, path, key array and description are each chosen by the same flag, so
        // they stay paired; a new difference between the two must be picked by withPage the same
        // way.
        foreach (bool withPage in new[] { false, true })
        {
            // The single key name is null and a key array is passed instead, because an applied
            // script has no id column of its own. A script_id can therefore occur once per site,
            // or once per site and page.
            ODataObjectDefinition objectDefinitionAppliedScripts = AddOdataEntityLocked(
                globalState, options, sqlExecutionStep, reflectionInformationContainer,
                CategoryCustomCode, withPage ? "CustomCodeBlocks" : "SiteCustomCodeScripts",
                withPage ? EndpointKind.Page_Script : EndpointKind.Site_Script,
                withPage ? "/sites/{site_id}/custom_code/blocks" : "/sites/{site_id}/custom_code",
                null,
                withPage ? new[] { "site_id", "page_id", "script_id" } : new[] { "site_id", "script_id" },
                false, false, false,
                description: withPage ? "The registered scripts applied to the sites and their pages, one row per script. Webflow answers these to an OAuth app only, so a site token reads no rows." : "The registered scripts applied to the whole of each site. Webflow answers these to an OAuth app only, so a site token reads no rows.");
            // site_id is the first column in both entities and the first part of both key arrays.
            AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionAppliedScripts, "site_id", "string", false, "The site.");
            // Only the page-level entity gets page_id, which keeps its columns in step with its
            // three-part key array. The site-level entity's two-part key has no page in it.
            if (withPage)
            {
                // page_id passes true as the fourth argument, like the descriptive columns, while
                // site_id and script_id pass false. Its description allows null for a script
                // applied to the whole site.
                AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionAppliedScripts, "page_id", "string", true, "The page the script is applied to; null for the whole site.");
            }
            // script_id names a row of RegisteredScripts by that entity's id. It is added after
            // the optional page_id, so the column order follows the key array order in both
            // entities.
            AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionAppliedScripts, "script_id", "string", false, "The registered script.");
            AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionAppliedScripts, "location", "string", true, "header or footer.");
            // version records which registered version is applied, so it can differ from the
            // latest version row in RegisteredScripts.
            AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionAppliedScripts, "version", "string", true, "The version of the script applied.");
            // attributes_json keeps every attribute of the script element in one JSON text column,
            // so an attribute not seen before needs no new column.
            AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionAppliedScripts, "attributes_json", "string", true, "The attributes of the script element as JSON.");
        }

        //
        // Ecommerce
        //
        // The shop of each site: its products and their variants, its orders and the items purchased
        // in them, and the settings. A site without e-commerce reads no rows.
        //

        ODataObjectDefinition objectDefinitionProducts = AddOdataEntityLocked(
            globalState, options, sqlExecutionStep, reflectionInformationContainer,
            categoryEcommerce, "Products", EndpointKind.Product,
            "/sites/{site_id}/products", "id",
            null,
            false, false, false,
            description: "The products of the shops of the sites. A site without e-commerce reads no rows.");
        // Products keep the one-key shape: site_id mirrors the path placeholder, id is the key,
        // and the descriptive columns pass true. The SKUs registered next read this same path.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionProducts, "site_id", "string", false, "The site.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionProducts, "id", "string", false, "The id of the product.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionProducts, "name", "string", true, "The name of the product.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionProducts, "slug", "string", true, "The slug of the product in its address.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionProducts, "description", "string", true, "The description of the product.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionProducts, "shippable", "boolean", true, "Whether the product is shipped.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionProducts, "tax_category", "string", true, "The tax category, such as standard-taxable.");
        // default_sku_id holds the id of one row of ProductSkus, the entity built next from the
        // same answer.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionProducts, "default_sku_id", "string", true, "The SKU shown first.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionProducts, "cms_locale_id", "string", true, "The locale of the product.");
        // is_archived and is_draft are separate booleans, so a product's state is read from the
        // two of them together rather than from a single status column.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionProducts, "is_archived", "boolean", true, "Whether the product is archived.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionProducts, "is_draft", "boolean", true, "Whether the product is a draft.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionProducts, "created_on", "datetime", true, "When the product was created, UTC.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionProducts, "last_updated", "datetime", true, "When the product was last changed, UTC.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionProducts, "last_published", "datetime", true, "When the product was last published, UTC.");
        // field_data_json keeps every field of the product as one JSON string, so fields without a
        // column of their own can still be read from it.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionProducts, "field_data_json", "string", true, "Every field of the product as JSON.");

        ODataObjectDefinition objectDefinitionProductSkus = AddOdataEntityLocked(
            globalState, options, sqlExecutionStep, reflectionInformationContainer,
            categoryEcommerce, "ProductSkus", EndpointKind.Product_Sku,
            "/sites/{site_id}/products", "id",
            null,
            false, false, false,
            description: "The SKUs, the variants that are sold, of the products, from the same answer as the products.");
        // ProductSkus reads the same /sites/{site_id}/products path as Products and differs only
        // by EndpointKind.Product_Sku. This is how its description can say it comes from the same
        // answer; product_id links each SKU back to its product row.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionProductSkus, "site_id", "string", false, "The site.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionProductSkus, "product_id", "string", false, "The product.");
        // Only id is the key, not product_id together with id, so each SKU row is told apart by
        // its own id.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionProductSkus, "id", "string", false, "The id of the SKU.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionProductSkus, "name", "string", true, "The name of the SKU.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionProductSkus, "slug", "string", true, "The slug of the SKU.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionProductSkus, "sku", "string", true, "The code of the SKU the shop chose.");
        // price_value is in the smallest unit of price_unit. For example, a price_value of 1999
        // with price_unit USD is 19.99 dollars, and it is typed decimal, not int32.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionProductSkus, "price_value", "decimal", true, "The price in the smallest unit of the currency, such as cents.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionProductSkus, "price_unit", "string", true, "The currency of the price, an ISO 4217 code.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionProductSkus, "cms_locale_id", "string", true, "The locale of the SKU.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionProductSkus, "created_on", "datetime", true, "When the SKU was created, UTC.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionProductSkus, "last_updated", "datetime", true, "When the SKU was last changed, UTC.");
        // As with products, field_data_json holds the full field set of the SKU as JSON next to
        // the columns picked out above.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionProductSkus, "field_data_json", "string", true, "Every field of the SKU as JSON.");

        ODataObjectDefinition objectDefinitionOrders = AddOdataEntityLocked(
            globalState, options, sqlExecutionStep, reflectionInformationContainer,
            categoryEcommerce, "Orders", EndpointKind.Order,
            "/sites/{site_id}/orders", "id",
            null,
            false, false, false,
            description: "The orders of the shops of the sites. Holds the names, e-mail addresses and addresses of customers. Amounts are in the smallest unit of the currency, such as cents. A site without e-commerce reads no rows.");
        // Orders are keyed by id alone. The item lines of the same answer are registered after
        // this block as OrderLines.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrders, "site_id", "string", false, "The site.");
        // The description says id is mostly six hexadecimal characters, so code storing or
        // comparing it should not rely on a fixed length.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrders, "id", "string", false, "The id of the order, mostly 6 hexadecimal characters.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrders, "status", "string", true, "pending, unfulfilled, fulfilled, disputed, dispute-lost or refunded.");
        // Each stage an order can reach has its own datetime column, all described as UTC:
        // accepted_on, fulfilled_on, refunded_on and disputed_on.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrders, "accepted_on", "datetime", true, "When the order was placed, UTC.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrders, "fulfilled_on", "datetime", true, "When the order was fulfilled, UTC.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrders, "refunded_on", "datetime", true, "When the order was refunded, UTC.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrders, "disputed_on", "datetime", true, "When the order was disputed, UTC.");
        // customer_paid_value and net_amount_value are in the smallest unit of currency. For
        // example, a customer_paid_value of 2500 with currency EUR is 25.00 euros, and
        // net_amount_value is what is left of it after the application fee.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrders, "customer_paid_value", "decimal", true, "What the customer paid.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrders, "net_amount_value", "decimal", true, "What is left after the application fee.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrders, "currency", "string", true, "The currency of the amounts, an ISO 4217 code.");
        // purchased_items_count is typed decimal, as is quantity on the order lines, so code
        // reading either gets a decimal, not an int32.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrders, "purchased_items_count", "decimal", true, "The number of items purchased.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrders, "customer_full_name", "string", true, "The name of the customer.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrders, "customer_email", "string", true, "The e-mail address of the customer.");
        // Shipping is split into country, postal code and city columns, while billing keeps only
        // its country.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrders, "shipping_country", "string", true, "The country of the shipping address.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrders, "shipping_postal_code", "string", true, "The postal code of the shipping address.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrders, "shipping_city", "string", true, "The city of the shipping address.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrders, "billing_country", "string", true, "The country of the billing address.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrders, "shipping_provider", "string", true, "The carrier, as the shop noted it.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrders, "shipping_tracking", "string", true, "The tracking number, as the shop noted it.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrders, "payment_processor", "string", true, "The payment processor, such as stripe or paypal.");
        // comment holds the shop's note and order_comment holds the customer's; they are separate
        // columns with close names.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrders, "comment", "string", true, "The comment of the shop on the order.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrders, "order_comment", "string", true, "The comment the customer left.");

        ODataObjectDefinition objectDefinitionOrderLines = AddOdataEntityLocked(
            globalState, options, sqlExecutionStep, reflectionInformationContainer,
            categoryEcommerce, "OrderLines", EndpointKind.Order_Item,
            "/sites/{site_id}/orders", null,
            new[] { "order_id", "line_number" },
            false, false, false,
            description: "The items purchased in the orders, from the same answer as the orders.");
        // OrderLines reads the same /sites/{site_id}/orders path as Orders and is told apart by
        // EndpointKind.Order_Item. It passes null as the key name and the array order_id,
        // line_number instead, since a line has no id column of its own.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrderLines, "site_id", "string", false, "The site.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrderLines, "order_id", "string", false, "The order.");
        // line_number counts from 1 within each order. For example, the third line of order a1b2c3
        // has the key (a1b2c3, 3); together with order_id it is one of the two columns here that
        // pass false.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrderLines, "line_number", "int32", false, "The position of the line in the order, from 1.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrderLines, "product_id", "string", true, "The product.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrderLines, "product_name", "string", true, "The name of the product.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrderLines, "sku_id", "string", true, "The SKU sold.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrderLines, "sku_name", "string", true, "The name of the SKU.");
        // sku repeats the shop's own SKU code on the line, while sku_id refers to the id of a
        // ProductSkus row.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrderLines, "sku", "string", true, "The code of the SKU the shop chose.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrderLines, "quantity", "decimal", true, "The number sold.");
        // price_value is for one item and row_total_value for the whole line, both in the smallest
        // unit. For example, a price_value of 500 with currency USD is 5.00 dollars.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrderLines, "price_value", "decimal", true, "The price of one, in the smallest unit of the currency.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrderLines, "row_total_value", "decimal", true, "The total of the line, in the smallest unit of the currency.");
        // Each line carries its own currency column, so line amounts can be read without joining
        // to the order.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionOrderLines, "currency", "string", true, "The currency, an ISO 4217 code.");

        ODataObjectDefinition objectDefinitionEcommerceSettings = AddOdataEntityLocked(
            globalState, options, sqlExecutionStep, reflectionInformationContainer,
            categoryEcommerce, "EcommerceSettings", EndpointKind.Ecommerce_Settings,
            "/sites/{site_id}/ecommerce/settings", "site_id",
            null,
            false, false, false,
            description: "The e-commerce settings of the sites. A site without e-commerce reads no rows.");
        // EcommerceSettings passes site_id as its single key, so the entity holds at most one row
        // per site. Its site_id is both the path placeholder and the key.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionEcommerceSettings, "site_id", "string", false, "The site.");
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionEcommerceSettings, "default_currency", "string", true, "The currency of the shop, an ISO 4217 code.");
        // created_on here is when e-commerce was set up on the site, not when the site itself was
        // created.
        AddOdataEntityPropertyLocked(globalState, options, sqlExecutionStep, objectDefinitionEcommerceSettings, "created_on", "datetime", true, "When e-commerce was set up, UTC.");
    }
}

}
