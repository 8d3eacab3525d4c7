/*
 * Turns a Webflow site's paged data into flat JsonObject rows, each tagged with the site's id. All
 * three methods are iterators, so no request runs until the caller starts enumerating the result.
 * EnumerateRows is the generic path, where the caller supplies the node-to-row conversion.
 * EnumerateOrders and EnumerateProducts use a flag to choose between one row per parent record and
 * one row per entry in an array nested inside it. Each child row carries its parent's id so it can
 * be joined back to the parent row.
 */
using System;
using System.Collections.Generic;
using System.Text.Json.Nodes;
using ArgumentAccess;
using Draritix.Data.Providers.OData;

namespace Draritix.Data.Providers.Webflow;

/// <summary>
/// Webflow Data Provider.
/// </summary>
public partial class WebflowProvider : JsonProviderFromHttpWithOAuthBase
{
    /// <summary>
    /// Enumerate the rows of a (paged) list, converting each node into a row and tagging it with the site.
    /// </summary>
    private IEnumerable<JsonObject> EnumerateRows(SiteContext site, string path, string arrayProperty, bool isPaged, Func<JsonNode, JsonObject> toRow, string extraQuery = null)
    {
        // The extra query is passed through unchanged, so any filtering the caller wants must
        // already be encoded in it.
        foreach (JsonNode node in this.GetPagedItems(site, path, arrayProperty, isPaged, extraQuery))
        {
            // toRow gets the raw node and must return a non-null object, because ContainsKey is
            // called on its result with no null check.
            JsonObject row = toRow(node);

            // A site_id already set by toRow is kept; only rows without one get site.SiteId.
            if (!row.ContainsKey("site_id"))
            {
                row["site_id"] = site.SiteId;
            }

            // Rows are yielded one at a time, so a failing toRow stops the enumeration at that
            // node after the earlier rows have already reached the caller.
            yield return row;
        }
    }

    /// <summary>
    /// Enumerate the orders of a site, or the purchased items of the orders when lines are requested.
    /// </summary>
    private IEnumerable<JsonObject> EnumerateOrders(SiteContext site, bool lines)
    {
        // An optional "status" argument becomes a server-side filter; when it is absent, orders of
        // every status are listed.
        string status = site.GetArgumentValue("status");

        // The status value is escaped before it is placed in the query, so "status=" plus the
        // escaped value is the only extra query sent.
        foreach (JsonNode order in this.GetPagedItems(site, string.Concat("/sites/", EscapeSegment(site.SiteId), "/orders"), "orders", true, status != null ? string.Concat("status=", EscapeSegment(status)) : null))
        {
            // The order id is read once per order and reused as "id" on order rows and as
            // "order_id" on every line row.
            string orderId = JsonHelper.Get(order, "orderId");

            if (lines)
            {
                int lineNumber = 0;

                foreach (JsonNode item in JsonHelper.GetArray(order, "purchasedItems"))
                {
                    // Currency comes from the row total's unit, not the variant price's unit, so
                    // only one currency column is kept per line.
                    yield return new JsonObject
                    {
                        ["site_id"] = site.SiteId
                    ,   ["order_id"] = orderId
                    ,   ["line_number"] = ++lineNumber
                    ,   ["product_id"] = JsonHelper.Get(item, "productId")
                    ,   ["product_name"] = JsonHelper.Get(item, "productName")
                    ,   ["sku_id"] = JsonHelper.Get(item, "variantId")
                    ,   ["sku_name"] = JsonHelper.Get(item, "variantName")
                    ,   ["sku"] = JsonHelper.Get(item, "variantSKU")
                    ,   ["quantity"] = JsonHelper.GetNumber(item?["count"])
                    ,   ["price_value"] = JsonHelper.GetNumber(item?["variantPrice"]?["value"])
                    ,   ["row_total_value"] = JsonHelper.GetNumber(item?["rowTotal"]?["value"])
                    ,   ["currency"] = JsonHelper.Get(item?["rowTotal"], "unit")
                    };
                }
            }
            else
            {
                // The nested customerPaid, netAmount, customerInfo and address objects are read
                // through ?. so an order without one of them still yields a row. The single
                // currency column comes from customerPaid only; netAmount's unit is not read.
                yield return new JsonObject
                {
                    ["site_id"] = site.SiteId
                ,   ["id"] = orderId
                ,   ["status"] = JsonHelper.Get(order, "status")
                ,   ["accepted_on"] = JsonHelper.GetDateTimeOffset(order, "acceptedOn")
                ,   ["fulfilled_on"] = JsonHelper.GetDateTimeOffset(order, "fulfilledOn")
                ,   ["refunded_on"] = JsonHelper.GetDateTimeOffset(order, "refundedOn")
                ,   ["disputed_on"] = JsonHelper.GetDateTimeOffset(order, "disputedOn")
                ,   ["customer_paid_value"] = JsonHelper.GetNumber(order?["customerPaid"]?["value"])
                ,   ["net_amount_value"] = JsonHelper.GetNumber(order?["netAmount"]?["value"])
                ,   ["currency"] = JsonHelper.Get(order?["customerPaid"], "unit")
                ,   ["purchased_items_count"] = JsonHelper.GetNumber(order?["purchasedItemsCount"])
                ,   ["customer_full_name"] = JsonHelper.Get(order?["customerInfo"], "fullName")
                ,   ["customer_email"] = JsonHelper.Get(order?["customerInfo"], "email")
                ,   ["shipping_country"] = JsonHelper.Get(order?["shippingAddress"], "country")
                ,   ["shipping_postal_code"] = JsonHelper.Get(order?["shippingAddress"], "postalCode")
                ,   ["shipping_city"] = JsonHelper.Get(order?["shippingAddress"], "city")
                ,   ["billing_country"] = JsonHelper.Get(order?["billingAddress"], "country")
                ,   ["shipping_provider"] = JsonHelper.Get(order, "shippingProvider")
                ,   ["shipping_tracking"] = JsonHelper.Get(order, "shippingTracking")
                ,   ["payment_processor"] = JsonHelper.Get(order, "paymentProcessor")
                ,   ["comment"] = JsonHelper.Get(order, "comment")
                ,   ["order_comment"] = JsonHelper.Get(order, "orderComment")
                };
            }
        }
    }

    /// <summary>
    /// Enumerate the products of a site, or their SKUs when requested.
    /// </summary>
    private IEnumerable<JsonObject> EnumerateProducts(SiteContext site, bool skus)
    {
        // Each paged entry wraps a "product" object together with its "skus" array, so both the
        // product rows and the SKU rows are read from the same listing.
        foreach (JsonNode entry in this.GetPagedItems(site, string.Concat("/sites/", EscapeSegment(site.SiteId), "/products"), "items", true, (string)null))
        {
            // product may be null, and the ?. reads and Get calls below receive it as it is.
            JsonNode product = entry?["product"];
            string productId = JsonHelper.Get(product, "id");

            // In SKU mode no product row is emitted, only the SKUs, each stamped with the parent
            // product's id.
            if (skus)
            {
                foreach (JsonNode sku in JsonHelper.GetArray(entry, "skus"))
                {
                    // name, slug, sku and price all live under the SKU's fieldData, while id,
                    // locale and timestamps sit on the SKU node itself.
                    JsonNode skuFieldData = sku?["fieldData"];

                    // field_data_json keeps the entire fieldData as a string, so custom fields
                    // that have no column of their own are still available.
                    yield return new JsonObject
                    {
                        ["site_id"] = site.SiteId
                    ,   ["product_id"] = productId
                    ,   ["id"] = JsonHelper.Get(sku, "id")
                    ,   ["name"] = JsonHelper.Get(skuFieldData, "name")
                    ,   ["slug"] = JsonHelper.Get(skuFieldData, "slug")
                    ,   ["sku"] = JsonHelper.Get(skuFieldData, "sku")
                    ,   ["price_value"] = JsonHelper.GetNumber(skuFieldData?["price"]?["value"])
                    ,   ["price_unit"] = JsonHelper.Get(skuFieldData?["price"], "unit")
                    ,   ["cms_locale_id"] = JsonHelper.Get(sku, "cmsLocaleId")
                    ,   ["created_on"] = JsonHelper.GetDateTimeOffset(sku, "createdOn")
                    ,   ["last_updated"] = JsonHelper.GetDateTimeOffset(sku, "lastUpdated")
                    ,   ["field_data_json"] = JsonHelper.GetAsString(skuFieldData)
                    };
                }
            }
            else
            {
                // Hyphenated keys such as "tax-category" and "default-sku" are read as they appear
                // in fieldData and mapped to snake_case columns.
                JsonNode fieldData = product?["fieldData"];

                // The "skus" array is ignored here; default_sku_id is the only link from a product
                // row to its SKUs.
                yield return new JsonObject
                {
                    ["site_id"] = site.SiteId
                ,   ["id"] = productId
                ,   ["name"] = JsonHelper.Get(fieldData, "name")
                ,   ["slug"] = JsonHelper.Get(fieldData, "slug")
                ,   ["description"] = JsonHelper.Get(fieldData, "description")
                ,   ["shippable"] = JsonHelper.GetBoolean(fieldData, "shippable")
                ,   ["tax_category"] = JsonHelper.Get(fieldData, "tax-category")
                ,   ["default_sku_id"] = JsonHelper.Get(fieldData, "default-sku")
                ,   ["cms_locale_id"] = JsonHelper.Get(product, "cmsLocaleId")
                ,   ["is_archived"] = JsonHelper.GetBoolean(product, "isArchived")
                ,   ["is_draft"] = JsonHelper.GetBoolean(product, "isDraft")
                ,   ["created_on"] = JsonHelper.GetDateTimeOffset(product, "createdOn")
                ,   ["last_updated"] = JsonHelper.GetDateTimeOffset(product, "lastUpdated")
                ,   ["last_published"] = JsonHelper.GetDateTimeOffset(product, "lastPublished")
                ,   ["field_data_json"] = JsonHelper.GetAsString(fieldData)
                };
            }
        }
    }
}
