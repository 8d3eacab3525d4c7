/*
 * Exposes the Mollie payment REST API as tables of a virtual SQL database: it declares which
 * tables and table functions exist, which JSON array in each response feeds their rows, which
 * nested JSON values feed their columns, and how each request is authenticated.
 * RegisterDataContainerMetadata first lets the base class register its own metadata, then adds
 * sixteen entities in schema V2 of the Mollie catalog, and then their columns through the local
 * AddV2Field helper. When a connection opens, CheckUrls fixes the API base URL before the base
 * check runs. Every request then carries the password as a bearer token. OnAfterOpenInternal reads
 * the profile behind the token unless its type equals MollieTokenTypes.Access, and builds the data
 * container id from that profile's id or, failing that, from the token type. TokenType, the text
 * before the first underscore of the password, is the shared state that chooses between these
 * paths.
 */
using System;
using System.Linq;
using System.Security;
using System.Text.Json;
using Draritix.Basics;
using Draritix.Data.Providers.OData;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Profile = Draritix.Data.Providers.Mollie.Profiles.Profile;

namespace Draritix.Data.Providers.Mollie;

/// <summary>
/// Mollie data connectivity provider.
/// 
/// Technology: REST with https://en.wikipedia.org/wiki/JSON[JSON (JavaScript Object Notation)], https://en.wikipedia.org/wiki/OData[OData] calls.
/// 
/// Overview https://help.mollie.com/hc/en-us/articles/115000667165-Getting-started-with-the-Mollie-API
/// 
/// Associated software https://www.mollie.com/en/developers/api/example-clients[Example Clients (API, Python, Ruby, Node.js, Rails, PHP)]
/// 
/// Specification: https://docs.mollie.com/reference/v2.0/
/// 
/// The catalog MOLLIE gives access to both tables with all documents (xref:{res:fenladex_mollie_orders}[]). By default for this catalog only objects from the account are included.
/// 
/// == Columns
///
/// Besides the columns mentioned in the resource description, there are some that are added to all tables:
/// - from the xref:{res:fenladex_connections_architecture_base_resources_catalog_plugin_columns}[catalog plugin]
///
/// == Parameters
///
/// [cols="1m,1a,2a"]
/// |===
/// |Name|Restrictions|Description
///
/// |client_id|none|string||
/// |client_secret|none|string||
/// |redirect_uri|none|string||
/// |access_token|none|string||
/// |refresh_token|none|string||
/// |expires_in|none|string||
/// |avatar_section|none|string||
///
/// |===
/// </summary>
public partial class MollieProvider : JsonProviderFromHttpBase
{
    #region Overrides of JsonProviderFromHttpBase

    /// <summary>
    /// Registers resources in the virtual Draritix SQL database.
    /// </summary>
    protected override void RegisterDataContainerMetadata(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IConnection connection, DataContainerMetadata dataContainerMetadata)
    {
        // The base registration runs first, so everything the base class contributes to
        // dataContainerMetadata is in place before the Mollie entities and fields are added to it.
        base.RegisterDataContainerMetadata(owner, executionOptions, sqlExecutionStep, connection, dataContainerMetadata);

        // Read once into a local so the same catalog name, "Mollie" from the MainCatalog override,
        // goes to every AddODataEntity call and is captured by the AddV2Field helper below.
        var mainCatalog = MainCatalog;

        // Each column in this method goes through this helper, so every field lands in the same
        // catalog and in schema V2; jsonPath is only passed where the column comes from a nested
        // JSON value, for example amount_value from amount.value.
        void AddV2Field(string tableName, string fieldName, string dataType, bool nullable, string jsonPath = null)
        {
            // Apart from the table name, field name, data type, nullability and jsonPath, all
            // arguments are fixed here (mostly null, one true and a trailing false), so all Mollie
            // columns share the same remaining settings.
            AddField(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
                mainCatalog,
                "V2",
                tableName,
                fieldName,
                dataType,
                nullable,
                null, null, null,
                jsonPath,
                null, null, null, null,
                true,
                null, null, null, null, null, null, null, null, null, null, null, null, null, null, null, null,
                false
            );
        }

        // The one parameter of the shipment table functions; its name orderId must match the
        // {orderId} placeholder in their relative URL, and isPresenceRequired makes a value
        // mandatory. The same list object is passed to both ShipmentsByOrderId and
        // ShipmentLinesByOrderId.
        var parametersSalesOrdersShipmentsByOrderId = new TableFunctionParameterList(1)
        {
            new TableFunctionParameter(
                    owner,
                    executionOptions,
                    "orderId",
                    "string",
                    "varchar2",
                    isPresenceRequired: true
                )
        };

        // Sole parameter of BalanceTransactions; its name balanceId matches the {balanceId}
        // placeholder in that entity's URL and a value must be given.
        var parametersBalanceTransactions = new TableFunctionParameterList(1)
        {
            new TableFunctionParameter(
                owner,
                executionOptions,
                "balanceId",
                "string",
                "varchar2",
                isPresenceRequired: true
            )
        };
        
        /*
         * Entities
         */

        AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
            mainCatalog,
            "V2",
            "Payments",
            "table",
            "{res:fenladex_mollie_payments}",
            "payments",
            metadataUrl: null, serverSideFields: null, isPartitionSpecific: false, primaryKeyField: "id", fieldSelectionMethod: ODataFieldSelectionMethod.NotRequired, defaultFilters: null,
            staticAverageAccessLatencyMs: null, staticAverageFullScanRowsPerMinute: null, staticAveragePointQueryRowsPerMinute: null, staticAverageWriteRowsPerMinute: null,
            basePath: "_embedded.payments[*]"
        );

        // Rows are the elements of the methods array under _embedded in the response to the
        // relative URL methods; like every entity registered here, its key column is id and no
        // OData field selection is required.
        AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
            mainCatalog,
            "V2",
            "Methods",
            "table",
            "{res:fenladex_mollie_methods}",
            "methods",
            metadataUrl: null, serverSideFields: null, isPartitionSpecific: false, primaryKeyField: "id", fieldSelectionMethod: ODataFieldSelectionMethod.NotRequired, defaultFilters: null,
            staticAverageAccessLatencyMs: null, staticAverageFullScanRowsPerMinute: null, staticAveragePointQueryRowsPerMinute: null, staticAverageWriteRowsPerMinute: null,
            basePath: "_embedded.methods[*]"
        );

        // Reads the refunds endpoint and yields one row for each element of _embedded.refunds.
        AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
            mainCatalog,
            "V2",
            "Refunds",
            "table",
            "{res:fenladex_mollie_refunds}",
            "refunds",
            metadataUrl: null, serverSideFields: null, isPartitionSpecific: false, primaryKeyField: "id", fieldSelectionMethod: ODataFieldSelectionMethod.NotRequired, defaultFilters: null,
            staticAverageAccessLatencyMs: null, staticAverageFullScanRowsPerMinute: null, staticAveragePointQueryRowsPerMinute: null, staticAverageWriteRowsPerMinute: null,
            basePath: "_embedded.refunds[*]"
        );

        // One row for each element of _embedded.chargebacks in the response to the chargebacks
        // URL.
        AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
            mainCatalog,
            "V2",
            "Chargebacks",
            "table",
            "{res:fenladex_mollie_chargebacks}",
            "chargebacks",
            metadataUrl: null, serverSideFields: null, isPartitionSpecific: false, primaryKeyField: "id", fieldSelectionMethod: ODataFieldSelectionMethod.NotRequired, defaultFilters: null,
            staticAverageAccessLatencyMs: null, staticAverageFullScanRowsPerMinute: null, staticAveragePointQueryRowsPerMinute: null, staticAverageWriteRowsPerMinute: null,
            basePath: "_embedded.chargebacks[*]"
        );

        // The URL segment is written with a hyphen (payment-links) but the JSON array with an
        // underscore (payment_links); each string has to match its own side, so renaming one does
        // not rename the other.
        AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
            mainCatalog,
            "V2",
            "PaymentLinks",
            "table",
            "{res:fenladex_mollie_paymentlinks}",
            "payment-links",
            metadataUrl: null, serverSideFields: null, isPartitionSpecific: false, primaryKeyField: "id", fieldSelectionMethod: ODataFieldSelectionMethod.NotRequired, defaultFilters: null,
            staticAverageAccessLatencyMs: null, staticAverageFullScanRowsPerMinute: null, staticAveragePointQueryRowsPerMinute: null, staticAverageWriteRowsPerMinute: null,
            basePath: "_embedded.payment_links[*]"
        );

        // The SQL table is named SalesOrders but reads the orders endpoint; each element of
        // _embedded.orders becomes one row.
        AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
            mainCatalog,
            "V2",
            "SalesOrders",
            "table",
            "{res:fenladex_mollie_sales_orders}",
            "orders",
            metadataUrl: null, serverSideFields: null, isPartitionSpecific: false, primaryKeyField: "id", fieldSelectionMethod: ODataFieldSelectionMethod.NotRequired, defaultFilters: null,
            staticAverageAccessLatencyMs: null, staticAverageFullScanRowsPerMinute: null, staticAveragePointQueryRowsPerMinute: null, staticAverageWriteRowsPerMinute: null,
            basePath: "_embedded.orders[*]"
        );

        // Uses the same orders URL as SalesOrders but descends one level further: basePath yields
        // one row for each element of every order's lines array. Example: a page with two orders
        // holding three and one lines gives four rows, and the order fields themselves are not
        // repeated on them.
        AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
            mainCatalog,
            "V2",
            "SalesOrderLines",
            "table",
            "{res:fenladex_mollie_sales_order_lines}",
            "orders",
            metadataUrl: null, serverSideFields: null, isPartitionSpecific: false, primaryKeyField: "id", fieldSelectionMethod: ODataFieldSelectionMethod.NotRequired, defaultFilters: null,
            staticAverageAccessLatencyMs: null, staticAverageFullScanRowsPerMinute: null, staticAveragePointQueryRowsPerMinute: null, staticAverageWriteRowsPerMinute: null,
            basePath: "_embedded.orders[*].lines[*]"
        );

        // A table function rather than a table: the orderId argument is put into
        // orders/{orderId}/shipments, so only the shipments of that one order are read, one row
        // per element of _embedded.shipments.
        AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
            mainCatalog,
            "V2",
            "ShipmentsByOrderId",
            "tablefunction",
            "{res:fenladex_mollie_shipments_by_sales_order_id}",
            "orders/{orderId}/shipments",
            metadataUrl: null, serverSideFields: null, isPartitionSpecific: false, primaryKeyField: "id", fieldSelectionMethod: ODataFieldSelectionMethod.NotRequired, defaultFilters: null,
            staticAverageAccessLatencyMs: null, staticAverageFullScanRowsPerMinute: null, staticAveragePointQueryRowsPerMinute: null, staticAverageWriteRowsPerMinute: null,
            basePath: "_embedded.shipments[*]", tableFunctionParameters: parametersSalesOrdersShipmentsByOrderId
        );

        // Calls the same shipments URL as ShipmentsByOrderId and takes the same parameter list,
        // but basePath yields one row per line inside each shipment, so a shipment with two lines
        // gives two rows.
        AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
            mainCatalog,
            "V2",
            "ShipmentLinesByOrderId",
            "tablefunction",
            "{res:fenladex_mollie_shipment_lines_by_sales_order_id}",
            "orders/{orderId}/shipments",
            metadataUrl: null, serverSideFields: null, isPartitionSpecific: false, primaryKeyField: "id", fieldSelectionMethod: ODataFieldSelectionMethod.NotRequired, defaultFilters: null,
            staticAverageAccessLatencyMs: null, staticAverageFullScanRowsPerMinute: null, staticAveragePointQueryRowsPerMinute: null, staticAverageWriteRowsPerMinute: null,
            basePath: "_embedded.shipments[*].lines[*]", tableFunctionParameters: parametersSalesOrdersShipmentsByOrderId
        );

        // One row for each element of _embedded.customers from the customers URL.
        AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
            mainCatalog,
            "V2",
            "Customers",
            "table",
            "{res:fenladex_mollie_customers}",
            "customers",
            metadataUrl: null, serverSideFields: null, isPartitionSpecific: false, primaryKeyField: "id", fieldSelectionMethod: ODataFieldSelectionMethod.NotRequired, defaultFilters: null,
            staticAverageAccessLatencyMs: null, staticAverageFullScanRowsPerMinute: null, staticAveragePointQueryRowsPerMinute: null, staticAverageWriteRowsPerMinute: null,
            basePath: "_embedded.customers[*]"
        );

        // Reads the mandates URL; rows come from _embedded.mandates.
        AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
            mainCatalog,
            "V2",
            "Mandates",
            "table",
            "{res:fenladex_mollie_mandates}",
            "mandates",
            metadataUrl: null, serverSideFields: null, isPartitionSpecific: false, primaryKeyField: "id", fieldSelectionMethod: ODataFieldSelectionMethod.NotRequired, defaultFilters: null,
            staticAverageAccessLatencyMs: null, staticAverageFullScanRowsPerMinute: null, staticAveragePointQueryRowsPerMinute: null, staticAverageWriteRowsPerMinute: null,
            basePath: "_embedded.mandates[*]"
        );

        // Reads the subscriptions URL; rows come from _embedded.subscriptions.
        AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
            mainCatalog,
            "V2",
            "Subscriptions",
            "table",
            "{res:fenladex_mollie_subscriptions}",
            "subscriptions",
            metadataUrl: null, serverSideFields: null, isPartitionSpecific: false, primaryKeyField: "id", fieldSelectionMethod: ODataFieldSelectionMethod.NotRequired, defaultFilters: null,
            staticAverageAccessLatencyMs: null, staticAverageFullScanRowsPerMinute: null, staticAveragePointQueryRowsPerMinute: null, staticAverageWriteRowsPerMinute: null,
            basePath: "_embedded.subscriptions[*]"
        );
        
        // Reads the permissions URL; rows come from _embedded.permissions.
        AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
            mainCatalog,
            "V2",
            "Permissions",
            "table",
            "{res:fenladex_mollie_permissions}",
            "permissions",
            metadataUrl: null, serverSideFields: null, isPartitionSpecific: false, primaryKeyField: "id", fieldSelectionMethod: ODataFieldSelectionMethod.NotRequired, defaultFilters: null,
            staticAverageAccessLatencyMs: null, staticAverageFullScanRowsPerMinute: null, staticAveragePointQueryRowsPerMinute: null, staticAverageWriteRowsPerMinute: null,
            basePath: "_embedded.permissions[*]"
        );
        
        // Reads the profiles URL; rows come from _embedded.profiles. The Profiles table is
        // separate from the single profile that OnAfterOpenInternal reads from profiles/me.
        AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
            mainCatalog,
            "V2",
            "Profiles",
            "table",
            "{res:fenladex_mollie_profiles}",
            "profiles",
            metadataUrl: null, serverSideFields: null, isPartitionSpecific: false, primaryKeyField: "id", fieldSelectionMethod: ODataFieldSelectionMethod.NotRequired, defaultFilters: null,
            staticAverageAccessLatencyMs: null, staticAverageFullScanRowsPerMinute: null, staticAveragePointQueryRowsPerMinute: null, staticAverageWriteRowsPerMinute: null,
            basePath: "_embedded.profiles[*]"
        );
        
        // Reads the balances URL; each element of _embedded.balances is one row, and its id is the
        // value BalanceTransactions expects as balanceId.
        AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
            mainCatalog,
            "V2",
            "Balances",
            "table",
            "{res:fenladex_mollie_balances}",
            "balances",
            metadataUrl: null, serverSideFields: null, isPartitionSpecific: false, primaryKeyField: "id", fieldSelectionMethod: ODataFieldSelectionMethod.NotRequired, defaultFilters: null,
            staticAverageAccessLatencyMs: null, staticAverageFullScanRowsPerMinute: null, staticAveragePointQueryRowsPerMinute: null, staticAverageWriteRowsPerMinute: null,
            basePath: "_embedded.balances[*]"
        );

        // The balanceId argument fills balances/{balanceId}/transactions; the URL ends in
        // transactions while the rows are read from the differently named balance_transactions
        // array.
        AddODataEntity(owner, executionOptions, sqlExecutionStep, dataContainerMetadata,
            mainCatalog,
            "V2",
            "BalanceTransactions",
            "tablefunction",
            "{res:fenladex_mollie_financial_transactions}",
            "balances/{balanceId}/transactions",
            metadataUrl: null, serverSideFields: null, isPartitionSpecific: false, primaryKeyField: "id", fieldSelectionMethod: ODataFieldSelectionMethod.NotRequired, defaultFilters: null,
            staticAverageAccessLatencyMs: null, staticAverageFullScanRowsPerMinute: null, staticAveragePointQueryRowsPerMinute: null, staticAverageWriteRowsPerMinute: null,
            basePath: "_embedded.balance_transactions[*]", tableFunctionParameters: parametersBalanceTransactions
        );

        /*
         * Fields
         */

        AddV2Field("Payments", "id", "string", false);
        // Table names in these calls must equal the names given to AddODataEntity, character for
        // character, since the strings are the only link between a column and its table. Nullable
        // false marks values the mapping treats as always present.
        AddV2Field("Payments", "resource", "string", false);
        AddV2Field("Payments", "mode", "string", false);
        AddV2Field("Payments", "createdAt", "datetime", false);
        // Nested money objects are flattened into two columns: for
        // {"amount":{"value":"10.00","currency":"EUR"}} amount_value reads amount.value as a
        // decimal and amount_currency reads amount.currency.
        AddV2Field("Payments", "amount_value", "decimal", false, "amount.value");
        AddV2Field("Payments", "amount_currency", "string", false, "amount.currency");
        AddV2Field("Payments", "description", "string", true);
        AddV2Field("Payments", "method", "string", true);
        // The metadata column is declared as a string, so whatever the payment carries under
        // metadata is offered as a single text column rather than split into fields.
        AddV2Field("Payments", "metadata", "string", true);
        AddV2Field("Payments", "status", "string", true);
        // Timestamps such as paidAt are declared datetime and nullable, so a payment without that
        // value gives a null rather than a failed row.
        AddV2Field("Payments", "paidAt", "datetime", true);
        AddV2Field("Payments", "amountRefunded_value", "decimal", true, "amountRefunded.value");
        AddV2Field("Payments", "amountRefunded_currency", "string", true, "amountRefunded.currency");
        AddV2Field("Payments", "amountRemaining_value", "decimal", true, "amountRemaining.value");
        AddV2Field("Payments", "amountRemaining_currency", "string", true, "amountRemaining.currency");
        AddV2Field("Payments", "locale", "string", true);
        AddV2Field("Payments", "countryCode", "string", true);
        AddV2Field("Payments", "profileId", "string", true);
        AddV2Field("Payments", "sequenceType", "string", true);
        AddV2Field("Payments", "redirectUrl", "string", true);
        AddV2Field("Payments", "webhookUrl", "string", true);
        AddV2Field("Payments", "settlementAmount_value", "decimal", true, "settlementAmount.value");
        AddV2Field("Payments", "settlementAmount_currency", "string", true, "settlementAmount.currency");
        AddV2Field("Payments", "details_consumerName", "string", true, "details.consumerName");
        AddV2Field("Payments", "details_consumerAccount", "string", true, "details.consumerAccount");
        AddV2Field("Payments", "details_consumerBic", "string", true, "details.consumerBic");

        // Methods columns; the minimum and maximum amounts below are flattened the same way as
        // payment amounts.
        AddV2Field("Methods", "id", "string", false);
        AddV2Field("Methods", "resource", "string", false);
        AddV2Field("Methods", "description", "string", true);
        AddV2Field("Methods", "minimumAmount_value", "decimal", false, "minimumAmount.value");
        AddV2Field("Methods", "minimumAmount_currency", "string", false, "minimumAmount.currency");
        AddV2Field("Methods", "maximumAmount_value", "decimal", false, "maximumAmount.value");
        AddV2Field("Methods", "maximumAmount_currency", "string", false, "maximumAmount.currency");
        // The image URLs of a method come from the image object, one column each for size1x,
        // size2x and svg.
        AddV2Field("Methods", "image_size1x", "string", false, "image.size1x");
        AddV2Field("Methods", "image_size2x", "string", false, "image.size2x");
        AddV2Field("Methods", "image_svg", "string", false, "image.svg");
        AddV2Field("Methods", "status", "string", false);

        // Refunds columns; paymentId and orderId are both nullable, so a refund row may point to
        // either one.
        AddV2Field("Refunds", "id", "string", false);
        AddV2Field("Refunds", "resource", "string", false);
        AddV2Field("Refunds", "amount_value", "decimal", false, "amount.value");
        AddV2Field("Refunds", "amount_currency", "string", false, "amount.currency");
        AddV2Field("Refunds", "settlementId", "string", true);
        AddV2Field("Refunds", "settlementAmount_value", "decimal", true, "settlementAmount.value");
        AddV2Field("Refunds", "settlementAmount_currency", "string", true, "settlementAmount.currency");
        AddV2Field("Refunds", "description", "string", true);
        AddV2Field("Refunds", "metadata", "string", true);
        AddV2Field("Refunds", "status", "string", false);
        AddV2Field("Refunds", "paymentId", "string", true);
        AddV2Field("Refunds", "orderId", "string", true);
        AddV2Field("Refunds", "createdAt", "datetime", false);

        // Chargebacks columns; reason is split into reason_code and reason_description, both
        // nullable.
        AddV2Field("Chargebacks", "id", "string", false);
        AddV2Field("Chargebacks", "resource", "string", false);
        AddV2Field("Chargebacks", "amount_value", "decimal", false, "amount.value");
        AddV2Field("Chargebacks", "amount_currency", "string", false, "amount.currency");
        AddV2Field("Chargebacks", "settlementAmount_value", "decimal", false, "settlementAmount.value");
        AddV2Field("Chargebacks", "settlementAmount_currency", "string", false, "settlementAmount.currency");
        AddV2Field("Chargebacks", "reversedAt", "datetime", true);
        AddV2Field("Chargebacks", "reason_code", "string", true, "reason.code");
        AddV2Field("Chargebacks", "reason_description", "string", true, "reason.description");
        AddV2Field("Chargebacks", "createdAt", "datetime", false);
        AddV2Field("Chargebacks", "paymentId", "string", true);

        // PaymentLinks columns, with four nullable or non-nullable datetime columns for creation,
        // payment, update and expiry.
        AddV2Field("PaymentLinks", "id", "string", false);
        AddV2Field("PaymentLinks", "resource", "string", false);
        AddV2Field("PaymentLinks", "mode", "string", false);
        AddV2Field("PaymentLinks", "profileId", "string", true);
        AddV2Field("PaymentLinks", "createdAt", "datetime", false);
        AddV2Field("PaymentLinks", "paidAt", "datetime", true);
        AddV2Field("PaymentLinks", "updatedAt", "datetime", true);
        AddV2Field("PaymentLinks", "expiresAt", "datetime", true);
        AddV2Field("PaymentLinks", "amount_value", "decimal", false, "amount.value");
        AddV2Field("PaymentLinks", "amount_currency", "string", false, "amount.currency");
        // Declared boolean, so the archived value is mapped to a SQL boolean rather than text.
        AddV2Field("PaymentLinks", "archived", "boolean", false);
        AddV2Field("PaymentLinks", "description", "string", false);
        AddV2Field("PaymentLinks", "redirectUrl", "string", false);
        AddV2Field("PaymentLinks", "webhookUrl", "string", true);

        // SalesOrders columns; billing and shipping addresses below are each spread over twelve
        // columns named after their JSON paths.
        AddV2Field("SalesOrders", "id", "string", false);
        AddV2Field("SalesOrders", "orderNumber", "string", false);
        AddV2Field("SalesOrders", "resource", "string", false);
        AddV2Field("SalesOrders", "profileId", "string", true);
        AddV2Field("SalesOrders", "method", "string", true);
        AddV2Field("SalesOrders", "mode", "string", false);
        AddV2Field("SalesOrders", "amount_value", "decimal", false, "amount.value");
        AddV2Field("SalesOrders", "amount_currency", "string", false, "amount.currency");
        AddV2Field("SalesOrders", "amountCaptured_value", "decimal", true, "amountCaptured.value");
        AddV2Field("SalesOrders", "amountCaptured_currency", "string", true, "amountCaptured.currency");
        AddV2Field("SalesOrders", "amountRefunded_value", "decimal", true, "amountRefunded.value");
        AddV2Field("SalesOrders", "amountRefunded_currency", "string", true, "amountRefunded.currency");
        AddV2Field("SalesOrders", "status", "string", false);
        AddV2Field("SalesOrders", "isCancelable", "boolean", false);
        AddV2Field("SalesOrders", "shopperCountryMustMatchBillingCountry", "boolean", false);
        // Declared datetime although it holds a date of birth, so the value is offered as a
        // datetime column.
        AddV2Field("SalesOrders", "consumerDateOfBirth", "datetime", true);
        // Each address part gets its own nullable column, for example billingAddress.city into
        // billingAddress_city.
        AddV2Field("SalesOrders", "billingAddress_organizationName", "string", true, "billingAddress.organizationName");
        AddV2Field("SalesOrders", "billingAddress_title", "string", true, "billingAddress.title");
        AddV2Field("SalesOrders", "billingAddress_givenName", "string", true, "billingAddress.givenName");
        AddV2Field("SalesOrders", "billingAddress_familyName", "string", true, "billingAddress.familyName");
        AddV2Field("SalesOrders", "billingAddress_email", "string", true, "billingAddress.email");
        AddV2Field("SalesOrders", "billingAddress_phone", "string", true, "billingAddress.phone");
        AddV2Field("SalesOrders", "billingAddress_streetAndNumber", "string", true, "billingAddress.streetAndNumber");
        AddV2Field("SalesOrders", "billingAddress_streetAdditional", "string", true, "billingAddress.streetAdditional");
        AddV2Field("SalesOrders", "billingAddress_postalCode", "string", true, "billingAddress.postalCode");
        AddV2Field("SalesOrders", "billingAddress_city", "string", true, "billingAddress.city");
        AddV2Field("SalesOrders", "billingAddress_region", "string", true, "billingAddress.region");
        AddV2Field("SalesOrders", "billingAddress_country", "string", true, "billingAddress.country");
        AddV2Field("SalesOrders", "shippingAddress_organizationName", "string", true, "shippingAddress.organizationName");
        AddV2Field("SalesOrders", "shippingAddress_title", "string", true, "shippingAddress.title");
        AddV2Field("SalesOrders", "shippingAddress_givenName", "string", true, "shippingAddress.givenName");
        AddV2Field("SalesOrders", "shippingAddress_familyName", "string", true, "shippingAddress.familyName");
        AddV2Field("SalesOrders", "shippingAddress_email", "string", true, "shippingAddress.email");
        AddV2Field("SalesOrders", "shippingAddress_phone", "string", true, "shippingAddress.phone");
        AddV2Field("SalesOrders", "shippingAddress_streetAndNumber", "string", true, "shippingAddress.streetAndNumber");
        AddV2Field("SalesOrders", "shippingAddress_streetAdditional", "string", true, "shippingAddress.streetAdditional");
        AddV2Field("SalesOrders", "shippingAddress_postalCode", "string", true, "shippingAddress.postalCode");
        AddV2Field("SalesOrders", "shippingAddress_city", "string", true, "shippingAddress.city");
        AddV2Field("SalesOrders", "shippingAddress_region", "string", true, "shippingAddress.region");
        AddV2Field("SalesOrders", "shippingAddress_country", "string", true, "shippingAddress.country");
        AddV2Field("SalesOrders", "locale", "string", true);
        AddV2Field("SalesOrders", "metadata", "string", true);
        AddV2Field("SalesOrders", "redirectUrl", "string", true);
        AddV2Field("SalesOrders", "cancelUrl", "string", true);
        AddV2Field("SalesOrders", "webhookUrl", "string", true);
        AddV2Field("SalesOrders", "createdAt", "datetime", false);
        AddV2Field("SalesOrders", "expiresAt", "datetime", true);
        AddV2Field("SalesOrders", "paidAt", "datetime", true);
        AddV2Field("SalesOrders", "authorizedAt", "datetime", true);
        AddV2Field("SalesOrders", "canceledAt", "datetime", true);
        AddV2Field("SalesOrders", "completedAt", "datetime", true);

        // SalesOrderLines columns, read from within each order's lines element; orderId is read
        // from that line itself and is not nullable.
        AddV2Field("SalesOrderLines", "id", "string", false);
        AddV2Field("SalesOrderLines", "orderId", "string", false);
        AddV2Field("SalesOrderLines", "type", "string", false);
        AddV2Field("SalesOrderLines", "name", "string", false);
        AddV2Field("SalesOrderLines", "status", "string", false);
        AddV2Field("SalesOrderLines", "isCancelable", "boolean", false);
        // Quantities are declared int32; the amount columns next to them are decimal with their
        // currency in a separate string column.
        AddV2Field("SalesOrderLines", "quantity", "int32", false);
        AddV2Field("SalesOrderLines", "quantityShipped", "int32", false);
        AddV2Field("SalesOrderLines", "amountShipped_value", "decimal", false, "amountShipped.value");
        AddV2Field("SalesOrderLines", "amountShipped_currency", "string", false, "amountShipped.currency");
        AddV2Field("SalesOrderLines", "quantityRefunded", "int32", false);
        AddV2Field("SalesOrderLines", "amountRefunded_value", "decimal", false, "amountRefunded.value");
        AddV2Field("SalesOrderLines", "amountRefunded_currency", "string", false, "amountRefunded.currency");
        AddV2Field("SalesOrderLines", "quantityCanceled", "int32", false);
        AddV2Field("SalesOrderLines", "amountCanceled_value", "decimal", false, "amountCanceled.value");
        AddV2Field("SalesOrderLines", "amountCanceled_currency", "string", false, "amountCanceled.currency");
        AddV2Field("SalesOrderLines", "shippableQuantity", "int32", false);
        AddV2Field("SalesOrderLines", "refundableQuantity", "int32", false);
        AddV2Field("SalesOrderLines", "cancelableQuantity", "int32", false);
        AddV2Field("SalesOrderLines", "unitPrice_value", "decimal", false, "unitPrice.value");
        AddV2Field("SalesOrderLines", "unitPrice_currency", "string", false, "unitPrice.currency");
        AddV2Field("SalesOrderLines", "discountAmount_value", "decimal", true, "discountAmount.value");
        AddV2Field("SalesOrderLines", "discountAmount_currency", "string", true, "discountAmount.currency");
        AddV2Field("SalesOrderLines", "totalAmount_value", "decimal", false, "totalAmount.value");
        AddV2Field("SalesOrderLines", "totalAmount_currency", "string", false, "totalAmount.currency");
        // Here jsonPath equals the column name, unlike the columns without a jsonPath argument.
        AddV2Field("SalesOrderLines", "vatRate", "decimal", false, "vatRate");
        AddV2Field("SalesOrderLines", "vatAmount_value", "decimal", false, "vatAmount.value");
        AddV2Field("SalesOrderLines", "vatAmount_currency", "string", false, "vatAmount.currency");
        AddV2Field("SalesOrderLines", "sku", "string", true);
        AddV2Field("SalesOrderLines", "createdAt", "datetime", false);

        // Shipment columns; tracking is split into carrier, code and url, all nullable since the
        // tracking object may be absent.
        AddV2Field("ShipmentsByOrderId", "id", "string", false);
        AddV2Field("ShipmentsByOrderId", "resource", "string", false);
        AddV2Field("ShipmentsByOrderId", "orderId", "string", false);
        AddV2Field("ShipmentsByOrderId", "createdAt", "datetime", false);
        AddV2Field("ShipmentsByOrderId", "tracking_carrier", "string", true, "tracking.carrier");
        AddV2Field("ShipmentsByOrderId", "tracking_code", "string", true, "tracking.code");
        AddV2Field("ShipmentsByOrderId", "tracking_url", "string", true, "tracking.url");

        // The row is a shipment line, which has its own id, so the shipment id is read with the
        // ancestor path instead of a path relative to the line; this gives each line row the id of
        // the shipment that contains it.
        AddV2Field("ShipmentLinesByOrderId", "shipmentId", "string", false, ":ancestor.id");
        AddV2Field("ShipmentLinesByOrderId", "id", "string", false);
        // orderId comes from the line itself, not from the table function argument.
        AddV2Field("ShipmentLinesByOrderId", "orderId", "string", false);
        AddV2Field("ShipmentLinesByOrderId", "type", "string", false);
        AddV2Field("ShipmentLinesByOrderId", "name", "string", false);
        AddV2Field("ShipmentLinesByOrderId", "status", "string", false);
        AddV2Field("ShipmentLinesByOrderId", "isCancelable", "boolean", false);
        AddV2Field("ShipmentLinesByOrderId", "quantity", "int32", false);
        AddV2Field("ShipmentLinesByOrderId", "quantityShipped", "int32", false);
        AddV2Field("ShipmentLinesByOrderId", "amountShipped_value", "decimal", false, "amountShipped.value");
        AddV2Field("ShipmentLinesByOrderId", "amountShipped_currency", "string", false, "amountShipped.currency");
        AddV2Field("ShipmentLinesByOrderId", "quantityRefunded", "int32", false);
        AddV2Field("ShipmentLinesByOrderId", "amountRefunded_value", "decimal", false, "amountRefunded.value");
        AddV2Field("ShipmentLinesByOrderId", "amountRefunded_currency", "string", false, "amountRefunded.currency");
        AddV2Field("ShipmentLinesByOrderId", "quantityCanceled", "int32", false);
        AddV2Field("ShipmentLinesByOrderId", "amountCanceled_value", "decimal", false, "amountCanceled.value");
        AddV2Field("ShipmentLinesByOrderId", "amountCanceled_currency", "string", false, "amountCanceled.currency");
        AddV2Field("ShipmentLinesByOrderId", "shippableQuantity", "int32", false);
        AddV2Field("ShipmentLinesByOrderId", "refundableQuantity", "int32", false);
        AddV2Field("ShipmentLinesByOrderId", "cancelableQuantity", "int32", false);
        AddV2Field("ShipmentLinesByOrderId", "unitPrice_value", "decimal", false, "unitPrice.value");
        AddV2Field("ShipmentLinesByOrderId", "unitPrice_currency", "string", false, "unitPrice.currency");
        AddV2Field("ShipmentLinesByOrderId", "discountAmount_value", "decimal", true, "discountAmount.value");
        AddV2Field("ShipmentLinesByOrderId", "discountAmount_currency", "string", true, "discountAmount.currency");
        AddV2Field("ShipmentLinesByOrderId", "totalAmount_value", "decimal", false, "totalAmount.value");
        AddV2Field("ShipmentLinesByOrderId", "totalAmount_currency", "string", false, "totalAmount.currency");
        AddV2Field("ShipmentLinesByOrderId", "vatRate", "decimal", false, "vatRate");
        AddV2Field("ShipmentLinesByOrderId", "vatAmount_value", "decimal", false, "vatAmount.value");
        AddV2Field("ShipmentLinesByOrderId", "vatAmount_currency", "string", false, "vatAmount.currency");
        AddV2Field("ShipmentLinesByOrderId", "sku", "string", true);
        AddV2Field("ShipmentLinesByOrderId", "createdAt", "datetime", false);

        // Customers columns.
        AddV2Field("Customers", "id", "string", false);
        AddV2Field("Customers", "orderNumber", "string", false);
        AddV2Field("Customers", "resource", "string", false);
        AddV2Field("Customers", "mode", "string", false);
        AddV2Field("Customers", "name", "string", false);
        AddV2Field("Customers", "email", "string", false);
        AddV2Field("Customers", "locale", "string", false);
        AddV2Field("Customers", "metadata", "string", true);
        AddV2Field("Customers", "createdAt", "datetime", false);

        // Mandates columns; the details block holds both bank account fields and card fields, all
        // nullable.
        AddV2Field("Mandates", "id", "string", false);
        AddV2Field("Mandates", "mode", "string", false);
        AddV2Field("Mandates", "resource", "string", false);
        AddV2Field("Mandates", "status", "string", false);
        AddV2Field("Mandates", "method", "string", false);
        AddV2Field("Mandates", "details_consumerName", "string", true, "details.consumerName");
        AddV2Field("Mandates", "details_consumerAccount", "string", true, "details.consumerAccount");
        AddV2Field("Mandates", "details_consumerBic", "string", true, "details.consumerBic");
        AddV2Field("Mandates", "details_cardHolder", "string", true, "details.cardHolder");
        AddV2Field("Mandates", "details_cardNumber", "string", true, "details.cardNumber");
        AddV2Field("Mandates", "details_cardLabel", "string", true, "details.cardLabel");
        AddV2Field("Mandates", "details_cardFingerprint", "string", true, "details.cardFingerprint");
        AddV2Field("Mandates", "details_cardExpiryDate", "string", true, "details.cardExpiryDate");
        AddV2Field("Mandates", "mandateReference", "string", false);
        // signatureDate is declared string, unlike createdAt below, so it is offered as text.
        AddV2Field("Mandates", "signatureDate", "string", false);
        AddV2Field("Mandates", "createdAt", "datetime", false);

        // Subscriptions columns; times and timesRemaining are int32.
        AddV2Field("Subscriptions", "id", "string", false);
        AddV2Field("Subscriptions", "mode", "string", false);
        AddV2Field("Subscriptions", "resource", "string", false);
        AddV2Field("Subscriptions", "status", "string", false);
        AddV2Field("Subscriptions", "amount_value", "decimal", false, "amount.value");
        AddV2Field("Subscriptions", "amount_currency", "string", false, "amount.currency");
        AddV2Field("Subscriptions", "times", "int32", false);
        AddV2Field("Subscriptions", "timesRemaining", "int32", false);
        AddV2Field("Subscriptions", "interval", "string", false);
        AddV2Field("Subscriptions", "startDate", "datetime", false);
        AddV2Field("Subscriptions", "nextPaymentDate", "datetime", true);
        AddV2Field("Subscriptions", "description", "string", false);
        AddV2Field("Subscriptions", "method", "string", false);
        AddV2Field("Subscriptions", "mandateId", "string", true);
        AddV2Field("Subscriptions", "canceledAt", "string", true);
        AddV2Field("Subscriptions", "webhookUrl", "string", false);
        AddV2Field("Subscriptions", "metadata", "string", true);
        // The application fee amount is read from applicationFee.amount as a single decimal, with
        // its description in a second column.
        AddV2Field("Subscriptions", "applicationFee_amount", "decimal", true, "applicationFee.amount");
        AddV2Field("Subscriptions", "applicationFee_description", "string", true, "applicationFee.description");
        AddV2Field("Subscriptions", "createdAt", "datetime", false);

        // Permissions columns; granted is a boolean.
        AddV2Field("Permissions", "id", "string", false);
        AddV2Field("Permissions", "resource", "string", false);
        AddV2Field("Permissions", "description", "string", false);
        AddV2Field("Permissions", "granted", "boolean", false);

        // Profiles columns; the review status is the only nested value and is nullable.
        AddV2Field("Profiles", "id", "string", false);
        AddV2Field("Profiles", "resource", "string", false);
        AddV2Field("Profiles", "mode", "string", false);
        AddV2Field("Profiles", "name", "string", false);
        AddV2Field("Profiles", "website", "string", false);
        AddV2Field("Profiles", "email", "string", false);
        AddV2Field("Profiles", "phone", "string", false);
        AddV2Field("Profiles", "businessCategory", "string", false);
        AddV2Field("Profiles", "status", "string", false);
        AddV2Field("Profiles", "review_status", "string", true, "review.status");
        AddV2Field("Profiles", "createdAt", "datetime", false);

        // Balances columns; transfer threshold, available amount and pending amount are each split
        // into currency and value.
        AddV2Field("Balances", "id", "string", false);
        AddV2Field("Balances", "resource", "string", false);
        AddV2Field("Balances", "createdAt", "datetime", false);
        AddV2Field("Balances", "currency", "string", false);
        AddV2Field("Balances", "status", "string", false);
        AddV2Field("Balances", "transferFrequency", "string", false);
        AddV2Field("Balances", "transferThreshold_currency", "string", false, "transferThreshold.currency");
        AddV2Field("Balances", "transferThreshold_value", "decimal", false, "transferThreshold.value");
        AddV2Field("Balances", "transferReference", "string", true);
        // The transfer destination object is split into type, bank account and beneficiary name,
        // all declared non-nullable.
        AddV2Field("Balances", "transferDestination_type", "string", false, "transferDestination.type");
        AddV2Field("Balances", "transferDestination_bankAccount", "string", false, "transferDestination.bankAccount");
        AddV2Field("Balances", "transferDestination_beneficiaryName", "string", false, "transferDestination.beneficiaryName");
        AddV2Field("Balances", "availableAmount_currency", "string", false, "availableAmount.currency");
        AddV2Field("Balances", "availableAmount_value", "decimal", false, "availableAmount.value");
        AddV2Field("Balances", "pendingAmount_currency", "string", false, "pendingAmount.currency");
        AddV2Field("Balances", "pendingAmount_value", "decimal", false, "pendingAmount.value");

        // BalanceTransactions columns, returned only through the balanceId table function.
        AddV2Field("BalanceTransactions", "id", "string", false);
        AddV2Field("BalanceTransactions", "resource", "string", false);
        AddV2Field("BalanceTransactions", "type", "string", false);
        AddV2Field("BalanceTransactions", "resultAmount_currency", "string", false, "resultAmount.currency");
        AddV2Field("BalanceTransactions", "resultAmount_value", "decimal", false, "resultAmount.value");
        AddV2Field("BalanceTransactions", "initialAmount_currency", "string", false, "initialAmount.currency");
        AddV2Field("BalanceTransactions", "initialAmount_value", "decimal", false, "initialAmount.value");
        // Deductions are nullable in both columns, so a transaction without them still yields a
        // row.
        AddV2Field("BalanceTransactions", "deductions_currency", "string", true, "deductions.currency");
        AddV2Field("BalanceTransactions", "deductions_value", "decimal", true, "deductions.value");
        AddV2Field("BalanceTransactions", "createdAt", "datetime", false);
        // The context column is registered as plain nullable text, the last column of the last
        // entity.
        AddV2Field("BalanceTransactions", "context", "string", true);
    }

    #endregion

    #region Connection

    /// <summary>
    /// The type of the token in the password: an organization access token (access_...) lists all profiles of the
    /// organization as partitions; an API key (live_... or test_...) reads the one profile it belongs to.
    /// </summary>
    private string TokenType => Password?.Split('_')[0];

    /// <summary>
    /// The profile of an API key, read after the open.
    /// </summary>
    private Profile User { get; set; }

    /// <summary>
    /// No state of its own is set up here; the base class receives the owner, options and execution
    /// step, and User stays null until OnAfterOpenInternal reads a profile.
    /// </summary>
    public MollieProvider(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        : base(owner, executionOptions, sqlExecutionStep)
    {
    }

    /// <summary>
    /// Name and DisplayName are the same fixed text; ShortName and Abbreviation below give shorter
    /// forms.
    /// </summary>
    public override string Name => "Mollie";

    public override string DisplayName => "Mollie";

    public override string ShortName => "mollie";

    public override string Abbreviation => "mle";

    /// <summary>
    /// A resource key rather than literal text, in the same {res:...} form as the entity
    /// descriptions.
    /// </summary>
    public override string Description => "{res:fenladex_product_description_mollie}";

    /// <summary>
    /// A constant Guid, so every instance of this provider reports the same default connection id.
    /// </summary>
    public override Guid DefaultConnectionId => new Guid("5f0f3c55-4c1e-4d0b-9a43-5b8e3f0b6d21");

    public override string IconResourceName16 => "mollie_16.png";

    public override string IconResourceName32 => "mollie_32.png";

    /// <summary>
    /// Places the provider in the business apps discovery group; the group name, icons and sorting
    /// below belong to that group.
    /// </summary>
    public override Guid DiscoveryGroupId => SerializableDatabaseGroup.GroupBusinessAppsDefaultId;

    public override string DiscoveryGroupName => "{res:fenladex_business_apps}";

    /// <summary>
    /// Sorting orders are plain integers: 3000 for the group and 4400 for this database within it.
    /// </summary>
    public override int DiscoveryGroupSortingOrder => 3000;

    public override string DiscoveryGroupIconResourceName16 => "business_apps_16.png";

    public override string DiscoveryGroupIconResourceName32 => "business_apps_32.png";

    public override int DiscoveryDatabaseSortingOrder => 4400;

    /// <summary>
    /// This value becomes the catalog of every entity and field registered in
    /// RegisterDataContainerMetadata.
    /// </summary>
    protected override string MainCatalog => "Mollie";

    /// <summary>
    /// Set to true; the basePath and jsonPath strings registered here use dot paths with [*]
    /// wildcards and the ancestor prefix.
    /// </summary>
    protected override bool UseNewJsonPathSyntax => true;

    /// <summary>
    /// Returns null, so no EDM version is stated for this provider.
    /// </summary>
    public override int? SupportedEdmVersion => null;

    /// <summary>
    /// No file gives the licence answer of this service's objects: none counts as licensed (the fetch refuses them
    /// with the licence message).
    /// </summary>
    public override bool IsObjectUseLicensed(GlobalState owner, ExecutionOptions executionOptions, ObjectDefinition objectDefinition, QueryObject queryObject) => false;

    /// <summary>
    /// Partitions tie in with the profile logic in OnAfterOpenInternal, where the data container id
    /// is derived from one profile or from the token type.
    /// </summary>
    public override bool SupportsPartitions => true;

    public override void CheckUrls(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
    {
        // Sets the v2 base URL before the base check, so the base CheckUrls works on this fixed
        // URL and all relative entity URLs such as payments or orders/{orderId}/shipments are
        // resolved against it.
        SetApiBaseUrl(owner, executionOptions, "https://api.mollie.com/v2");

        // Runs after SetApiBaseUrl; swapping the two calls would let the base check run before the
        // URL is set.
        base.CheckUrls(owner, executionOptions, sqlExecutionStep);
    }

    /// <summary>
    /// The token is sent with each request: no log on.
    /// </summary>
    protected override bool Login(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, Credentials credentials) => true;

    protected override void AddAuthenticationToRequest(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IDraritixHttpRequest request)
    {
        // Adds the Authorization header to each request as "Bearer " followed by the raw password;
        // no token exchange or refresh happens in this provider.
        request.Headers.Add(Microsoft.Net.Http.Headers.HeaderNames.Authorization, "Bearer " + Password);
    }

    /// <summary>
    /// After the open, an API key reads its own profile (profiles/me), which is its one partition.
    /// </summary>
    protected override void OnAfterOpenInternal(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, string context)
    {
        // The base open logic runs first, so the connection is usable before the profiles/me
        // request below is sent.
        base.OnAfterOpenInternal(owner, executionOptions, sqlExecutionStep, context);

        // Any token whose prefix differs from MollieTokenTypes.Access reads its profile; a null
        // password gives a null TokenType, which also differs and so also takes this branch.
        if (TokenType != MollieTokenTypes.Access)
        {
            // The response of /profiles/me is deserialized into Profile and kept in User; the
            // cache settings are derived from the predefined all-user-disabled settings merged
            // with a temporary cache type and the data source's public flag.
            User = GetAndDeserializeJson<Profile>(owner, executionOptions, sqlExecutionStep, "/profiles/me", null, null, null,
                PredefinedCacheSettings.AllUserDisabledSettings.ClonePredefinedAndMerge(owner, executionOptions, CacheType.Temporary, IsPublicDataSource),
                true, false, null, out _);
        }

        // Passed as a delegate, so User and TokenType are read when it runs, not now. Example: an
        // API key whose profile id is P gives the base URL without trailing slash plus "/P"; with
        // no profile read, User?.Id is null and the token prefix, such as "access", is used
        // instead.
        SetDataContainerId(owner, executionOptions, () => GetApiBaseUrlTrimSlash(owner, executionOptions, null) + "/" + (User?.Id ?? TokenType));
    }

    #endregion
}
