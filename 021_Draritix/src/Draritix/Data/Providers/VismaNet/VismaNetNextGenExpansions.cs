using System;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Data.Providers.VismaNet;

/// <summary>
/// Determines the Visma.net NextGen (R25) expansion values required to retrieve the columns used in a query.
/// </summary>
/// <remarks>
/// <para>
/// Visma.net allows combining related expansions, e.g. <c>Lines LineFees</c>, which retrieves
/// the related rows in a single call. This helper analyses the columns in use and returns the smallest combination
/// of supported expansion values needed to retrieve them.
/// </para>
/// </remarks>
public static class VismaNetNextGenExpansions
{
    /// <summary>
    /// Object path prefix denoting an ancestor of the current (relationship) column object path.
    /// </summary>
    private const string AncestorPrefix = "::ancestor.";

    /// <summary>
    /// Custom expansion value referring to no expansion.
    /// </summary>
    private const string NoneValue = "None";

    /// <summary>
    /// Custom expansion value referring to all expansions.
    /// </summary>
    private const string AllValue = "All";

    /// <summary>
    /// Custom expansion value referring to line expansion.
    /// </summary>
    private const string LinesValue = "Lines";

    /// <summary>
    /// Custom expansion value referring to line fee expansion.
    /// </summary>
    private const string LineFeesValue = "LineFees";

    /// <summary>
    /// Custom expansion value referring to header detail expansion.
    /// </summary>
    private const string HeaderDetailsValue = "HeaderDetails";

    /// <summary>
    /// Determines the expansion values required to retrieve the columns used in a query.
    /// </summary>
    /// <param name="operationPath">Operation path of the columns of the query, used to distinguish e.g. <c>TransferOrders</c>.</param>
    /// <param name="basePath">Object path prefix common to all columns used, e.g. <c>value[*]</c> or <c>value[*].lines[*]</c>.</param>
    /// <param name="sourcePathsInUse">Set of pending source object paths per column token, may be <c>null</c>.</param>
    /// <param name="supportedValues">Supported expansion values.</param>
    /// <returns>Smallest combination of supported expansion values.</returns>
    public static IReadOnlyList<string> Determine(
        string operationPath,
        string basePath,
        IReadOnlyCollection<string> sourcePathsInUse,
        IReadOnlyList<string> supportedValues)
    {
        bool transferOrders = operationPath.Contains("/TransferOrders", StringComparison.OrdinalIgnoreCase);

        bool lastObjectInLines = operationPath.EndsWith("/lines", StringComparison.OrdinalIgnoreCase);

        HashSet<string> needed = new(StringComparer.OrdinalIgnoreCase);
        bool unmapped = false;

        string[] baseObjects = ObjectsOf(basePath);

        // The base path of a row level operation is relative to a line, so header expansions
        // cannot apply.
        if (lastObjectInLines)
        {
            // Row level operation; only line fees can be expanded.
            if (Array.Exists(baseObjects, o => string.Equals(o, "fees", StringComparison.OrdinalIgnoreCase))
                && supportedValues.Contains(LineFeesValue, StringComparer.OrdinalIgnoreCase))
            {
                return [LineFeesValue];
            }
            // An empty list means no expansion, not the default set.
            return [];
        }

        // An empty or value[*]-only base path leaves no objects, so nothing is added here.
        bool atHeaderLevel = baseObjects.Length == 0;

        // Leading top level object, e.g. value[*].shipping.address.
        if (!atHeaderLevel)
        {
            // After ObjectsOf drops "value", the first object is the top level one, e.g. shipping
            // for value[*].shipping.address.
            if (!IncludeForTopLevelObject(baseObjects[0], needed, transferOrders))
            {
                unmapped = true;
            }
            else if (baseObjects.Length > 1 && Array.Exists(baseObjects, o => string.Equals(o, "fees", StringComparison.OrdinalIgnoreCase)))
            {
                needed.Add(LineFeesValue);
            }
        }

        // Related objects, e.g. value[*].lines[*].subItem.vendor (both leading and nested).
        if (sourcePathsInUse == null)
        {
            // Without source paths the related objects cannot be checked, so the default set is
            // used.
            unmapped = true;
        }
        else
        {
            // Used to tell which ancestor prefix count reaches the header object.
            int depth = ObjectLevelOf(basePath);

            foreach (string sourcePath in sourcePathsInUse)
            {
                if (string.IsNullOrEmpty(sourcePath))
                {
                    continue;
                }

                string remainder = sourcePath;
                int ancestors = 0;

                // Matched case-sensitively; each prefix climbs one array level.
                while (remainder.StartsWith(AncestorPrefix, StringComparison.Ordinal))
                {
                    remainder = remainder[AncestorPrefix.Length..];
                    ancestors++;
                }

                // Only paths that climb exactly back to the header object start with a top level
                // object; paths with fewer ancestors are relative to the current row and need no
                // header expansion. Example: base value[*].lines[*] gives depth 1, so
                // "::ancestor.shipping.address" leaves "shipping.address" and adds Shipping.
                if (ancestors == depth
                    && !IncludeForTopLevelObject(remainder.Split('.')[0], needed, transferOrders))
                {
                    unmapped = true;
                }
            }
        }

        if (unmapped)
        {
            // One unknown object is enough to use the default set, even when other values were
            // already collected.
            return DefaultValues(supportedValues);
        }

        // Values are taken in the order and spelling of supportedValues, matched
        // case-insensitively against the needed set.
        var combination = supportedValues.Where(candidate => needed.Contains(candidate)).ToList();

        // Supported values must cover all expansions needed, otherwise fall back to the default values.
        if (combination.Count != needed.Count)
        {
            return DefaultValues(supportedValues);
        }

        return combination;
    }

    /// <summary>
    /// Maps a top level object to an expansion value and returns whether it is known.
    /// </summary>
    private static bool IncludeForTopLevelObject(
        string topLevelObject,
        HashSet<string> needed,
        bool transferOrders)
    {
        if (transferOrders)
        {
            if (string.Equals(topLevelObject, "orderLines", StringComparison.OrdinalIgnoreCase))
            {
                needed.Add(LinesValue);
                return true;
            }
            // Transfer orders map only orderLines to an expansion; the header detail and standard
            // mappings do not apply, so other objects are known only when listed as simple.
            return TransferOrderSimpleObjects.Contains(topLevelObject);
        }

        if (TopLevelObjectToValue.TryGetValue(topLevelObject, out string value))
        {
            needed.Add(value);
            return true;
        }
        if (HeaderDetailParents.Contains(topLevelObject))
        {
            needed.Add(HeaderDetailsValue);
            return true;
        }
        return SimpleTopLevelObjects.Contains(topLevelObject);
    }

    /// <summary>
    /// Determines the nesting depth of the base path in arrays, not counting a leading <c>value[*]</c>.
    /// </summary>
    private static int ObjectLevelOf(string basePath)
    {
        if (string.IsNullOrEmpty(basePath))
        {
            return 0;
        }

        // Counts "[*]" occurrences: "value[*].lines[*]" splits into three parts, giving 2 arrays.
        int arrays = basePath.Split(new[] { "[*]" }, StringSplitOptions.None).Length - 1;

        // Leading value[*] is not a relationship.
        return basePath.StartsWith("value[*]", StringComparison.OrdinalIgnoreCase)
            ? arrays - 1
            : arrays;
    }

    /// <summary>
    /// Returns the custom expansion value referring to all expansions when present, otherwise all supported values except the one referring to no expansion.
    /// </summary>
    private static IReadOnlyList<string> DefaultValues(IReadOnlyList<string> supportedValues)
    {
        // When All is supported it alone is returned; otherwise every supported value except None.
        if (supportedValues.Contains(AllValue, StringComparer.OrdinalIgnoreCase))
        {
            return [AllValue];
        }
        return supportedValues.Where(candidate => !string.Equals(candidate, NoneValue, StringComparison.OrdinalIgnoreCase)).ToList();
    }

    /// <summary>
    /// Determines the meaningful object names of an object path, e.g. <c>value[*].lines[*]</c> gives [lines].
    /// </summary>
    private static string[] ObjectsOf(string basePath)
    {
        if (string.IsNullOrEmpty(basePath))
        {
            return [];
        }

        // Example: "value[*].shipping.address" gives [shipping, address]; empty parts and "value"
        // are dropped.
        return basePath
            .Split('.')
            .Select(part => part.Replace("[*]", string.Empty))
            .Where(part => part.Length > 0 && !string.Equals(part, "value", StringComparison.OrdinalIgnoreCase))
            .ToArray();
    }

    /// <summary>
    /// Top level objects available without an expansion.
    /// </summary>
    private static readonly HashSet<string> SimpleTopLevelObjects = new(StringComparer.OrdinalIgnoreCase)
    {
        "_links",
        "currency",
        "currencyRate",
        "customerId",
        "customerName",
        "date",
        "description",
        "emailed",
        "isRotRutDeductible",
        "lastModified",
        "location",
        "orderId",
        "orderQty",
        "orderTotal",
        "requestOn",
        "shippingScheduledDate",
        "status",
        "taxTotal",
        "type",
    };

    /// <summary>
    /// Top level parent objects expanded via the header details expansion value.
    /// </summary>
    private static readonly HashSet<string> HeaderDetailParents = new(StringComparer.OrdinalIgnoreCase)
    {
        "branch",
        "cancelBy",
        "createdBy",
        "print",
        "project",
        "salesPerson",
        "statusDetails",
        "totals",
        "useReplacementCostForMarginAndProfit",
        "version",
    };

    /// <summary>
    /// Mapping of standard top level objects to expansion values.
    /// </summary>
    private static readonly Dictionary<string, string> TopLevelObjectToValue = new(StringComparer.OrdinalIgnoreCase)
    {
        { "attachments", "Attachments" },
        { "billing", "Billing" },
        { "commissions", "Commisions" },
        { "customer", "Customer" },
        { "customFields", "CustomFields" },
        { "discounts", "Discounts" },
        { "financialInformation", "FinancialInformation" },
        { "freight", "Freight" },
        { "note", "Note" },
        { "orderLines", "Lines" },
        { "origin", "Origin" },
        { "owner", "Owner" },
        { "parentCustomer", "ParentCustomer" },
        { "payments", "Payments" },
        { "paymentSettings", "Payment" },
        { "rotRut", "RotRut" },
        { "shipment", "Shipment" },
        { "shipping", "Shipping" },
        { "tax", "Tax" },
    };

    /// <summary>
    /// Top level objects of transfer orders available without an expansion.
    /// </summary>
    private static readonly HashSet<string> TransferOrderSimpleObjects = new(StringComparer.OrdinalIgnoreCase)
    {
        "_links",
        "branch",
        "cancelBy",
        "currency",
        "currencyRate",
        "date",
        "description",
        "destinationWarehouse",
        "lastModified",
        "orderId",
        "orderQty",
        "requestOn",
        "shippingScheduledDate",
        "status",
        "type",
    };
}
