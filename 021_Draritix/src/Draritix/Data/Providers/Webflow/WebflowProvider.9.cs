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
        // Being an iterator, this fetches nothing until the caller enumerates, and stopping early
        // ends the loop over GetPagedItems.
        foreach (JsonNode node in this.GetPagedItems(site, path, arrayProperty, isPaged, extraQuery))
        {
            JsonObject row = toRow(node);

            // A site_id already set by toRow is kept; only rows without one get site.d.
            if (!row.ContainsKey("site_id"))
            {
                row["site_id"] = site.d;
            }

            yield return row;
        }
    }

    /// <summary>
    /// Enumerate the orders of a site, or the purchased items of the orders when lines are requested.
    /// </summary>
    private IEnumerable<JsonObject> EnumerateOrders(SiteContext site, bool lines)
    {
        string status = site.A("status");

        // The status filter goes on the query only when a value is given, escaped like the site
        // segment; a null status requests orders with no filter.
        foreach (JsonNode order in this.GetPagedItems(site, string.Concat("/sites/", EscapeSegment(site.d), "/orders"), "orders", true, status != null ? string.Concat("status=", EscapeSegment(status)) : null))
        {
            // Read once per order so every line row carries the same order_id as its parent order.
            string orderId = JsonHelper.A(order, "orderId");

            if (lines)
            {
                // Numbering restarts for each order: three purchased items give line numbers 1, 2,
                // 3, and the next order begins at 1 again. An empty purchasedItems array yields no
                // line rows for that order.
                int lineNumber = 0;

                foreach (JsonNode item in JsonHelper.C(order, "purchasedItems"))
                {
                    // The line currency is the unit of rowTotal, not of variantPrice.
                    yield return new JsonObject
                    {
                        ["site_id"] = site.d
                    ,   ["order_id"] = orderId
                    ,   ["line_number"] = ++lineNumber
                    ,   ["product_id"] = JsonHelper.A(item, "productId")
                    ,   ["product_name"] = JsonHelper.A(item, "productName")
                    ,   ["sku_id"] = JsonHelper.A(item, "variantId")
                    ,   ["sku_name"] = JsonHelper.A(item, "variantName")
                    ,   ["sku"] = JsonHelper.A(item, "variantSKU")
                    ,   ["quantity"] = JsonHelper.B(item?["count"])
                    ,   ["price_value"] = JsonHelper.B(item?["variantPrice"]?["value"])
                    ,   ["row_total_value"] = JsonHelper.B(item?["rowTotal"]?["value"])
                    ,   ["currency"] = JsonHelper.A(item?["rowTotal"], "unit")
                    };
                }
            }
            else
            {
                // The single currency column is taken from customerPaid's unit and stands beside
                // both amount columns.
                yield return new JsonObject
                {
                    ["site_id"] = site.d
                ,   ["id"] = orderId
                ,   ["status"] = JsonHelper.A(order, "status")
                ,   ["accepted_on"] = JsonHelper.b(order, "acceptedOn")
                ,   ["fulfilled_on"] = JsonHelper.b(order, "fulfilledOn")
                ,   ["refunded_on"] = JsonHelper.b(order, "refundedOn")
                ,   ["disputed_on"] = JsonHelper.b(order, "disputedOn")
                ,   ["customer_paid_value"] = JsonHelper.B(order?["customerPaid"]?["value"])
                ,   ["net_amount_value"] = JsonHelper.B(order?["netAmount"]?["value"])
                ,   ["currency"] = JsonHelper.A(order?["customerPaid"], "unit")
                ,   ["purchased_items_count"] = JsonHelper.B(order?["purchasedItemsCount"])
                ,   ["customer_full_name"] = JsonHelper.A(order?["customerInfo"], "fullName")
                ,   ["customer_email"] = JsonHelper.A(order?["customerInfo"], "email")
                ,   ["shipping_country"] = JsonHelper.A(order?["shippingAddress"], "country")
                ,   ["shipping_postal_code"] = JsonHelper.A(order?["shippingAddress"], "postalCode")
                ,   ["shipping_city"] = JsonHelper.A(order?["shippingAddress"], "city")
                ,   ["billing_country"] = JsonHelper.A(order?["billingAddress"], "country")
                ,   ["shipping_provider"] = JsonHelper.A(order, "shippingProvider")
                ,   ["shipping_tracking"] = JsonHelper.A(order, "shippingTracking")
                ,   ["payment_processor"] = JsonHelper.A(order, "paymentProcessor")
                ,   ["comment"] = JsonHelper.A(order, "comment")
                ,   ["order_comment"] = JsonHelper.A(order, "orderComment")
                };
            }
        }
    }

    /// <summary>
    /// Enumerate the products of a site, or their SKUs when requested.
    /// </summary>
    private IEnumerable<JsonObject> EnumerateProducts(SiteContext site, bool skus)
    {
        // Products are listed from the "items" array with no extra query, so no filter is applied.
        foreach (JsonNode entry in this.GetPagedItems(site, string.Concat("/sites/", EscapeSegment(site.d), "/products"), "items", true, (string)null))
        {
            // Each entry holds the product and its skus side by side; the product is read here so
            // SKU rows can carry its id as product_id.
            JsonNode product = entry?["product"];
            string productId = JsonHelper.A(product, "id");

            if (skus)
            {
                // SKUs come from the entry itself, not from the product node.
                foreach (JsonNode sku in JsonHelper.C(entry, "skus"))
                {
                    JsonNode skuFieldData = sku?["fieldData"];

                    yield return new JsonObject
                    {
                        ["site_id"] = site.d
                    ,   ["product_id"] = productId
                    ,   ["id"] = JsonHelper.A(sku, "id")
                    ,   ["name"] = JsonHelper.A(skuFieldData, "name")
                    ,   ["slug"] = JsonHelper.A(skuFieldData, "slug")
                    ,   ["sku"] = JsonHelper.A(skuFieldData, "sku")
                    ,   ["price_value"] = JsonHelper.B(skuFieldData?["price"]?["value"])
                    ,   ["price_unit"] = JsonHelper.A(skuFieldData?["price"], "unit")
                    ,   ["cms_locale_id"] = JsonHelper.A(sku, "cmsLocaleId")
                    ,   ["created_on"] = JsonHelper.b(sku, "createdOn")
                    ,   ["last_updated"] = JsonHelper.b(sku, "lastUpdated")
                    ,   ["field_data_json"] = JsonHelper.c(skuFieldData)
                    };
                }
            }
            else
            {
                JsonNode fieldData = product?["fieldData"];

                yield return new JsonObject
                {
                    ["site_id"] = site.d
                ,   ["id"] = productId
                ,   ["name"] = JsonHelper.A(fieldData, "name")
                ,   ["slug"] = JsonHelper.A(fieldData, "slug")
                ,   ["description"] = JsonHelper.A(fieldData, "description")
                ,   ["shippable"] = JsonHelper.B(fieldData, "shippable")
                ,   ["tax_category"] = JsonHelper.A(fieldData, "tax-category")
                ,   ["default_sku_id"] = JsonHelper.A(fieldData, "default-sku")
                ,   ["cms_locale_id"] = JsonHelper.A(product, "cmsLocaleId")
                ,   ["is_archived"] = JsonHelper.B(product, "isArchived")
                ,   ["is_draft"] = JsonHelper.B(product, "isDraft")
                ,   ["created_on"] = JsonHelper.b(product, "createdOn")
                ,   ["last_updated"] = JsonHelper.b(product, "lastUpdated")
                ,   ["last_published"] = JsonHelper.b(product, "lastPublished")
                ,   ["field_data_json"] = JsonHelper.c(fieldData)
                };
            }
        }
    }
}
