using System;
using System.Net;

namespace Draritix.Basics
{
  /// <summary>
  /// A product with its names, classification tags, forum tag, documentation and download addresses.
  /// </summary>
  public class Product
  {
    public string ProductName { get; private set; }
    public string CssClassName { get; private set; }
    public string CommercialName { get; private set; }
    public string ForumsTag { get; private set; }
    public string PrimaryClassificationTag { get; private set; }
    public string[] OtherClassificationTags { get; private set; }
    public string HtmlUrl { get; private set; }
    public string PdfUrl { get; private set; }

    public string DownloadUrl { get; private set; }

    public ProductPhase Phase { get; set; }

    /// <summary>
    /// When <c>true</c>, the product does not appear in the online product application list
    /// (<see cref="ProductNames.GetOriginalOrderedProductListForOnlineUse"/>) but remains available
    /// for offline use and product-name resolution in licensing.
    /// </summary>
    public bool InternalOnly { get; private set; }

    /// <summary>
    /// Delivery slug consumed by the docs repository.
    ///
    /// A product that must not be shipped merely has a null slug and therefore drops out of the
    /// resource file broker plan; no parallel exclusion list is needed.
    /// </summary>
    public string DeliverableCode { get; private set; }

    /// <summary>
    /// Logical code (<c>PRODUCT_DESCRIPTION_&lt;DELIVERABLE_CODE&gt;</c>) of the translatable product description.
    /// Null when the product has no translatable description.
    /// </summary>
    public string DescriptionResourceCode { get; private set; }

    /// <summary>
    /// Exhaustive English source of the product description.
    /// The resource file broker injects this sentence directly in English instead of a
    /// <c>%%…%%</c> token when translating marketing.html for the product application.
    /// Null when the product has no translatable description, in which case the broker falls
    /// back to the token and the translators' database is the user of last resort.
    /// </summary>
    public string EnglishDescription { get; private set; }

    public Product(string       productName,
                   string       commercialName,
                   string       cssClassName,
                   string       primaryClassificationTag,
                   string[]     otherClassificationTags,
                   string       forumsTag,
                   string       htmlUrl,
                   string       pdfUrl,
                   ProductPhase phase,
                   string       downloadUrl,
                   bool         internalOnly        = false,
                   string       deliverableCode        = null,
                   string       descriptionResourceCode = null,
                   string       englishDescription      = null)
    {
      InternalOnly          = internalOnly;
      DeliverableCode       = deliverableCode;
      DescriptionResourceCode = descriptionResourceCode;
      EnglishDescription    = englishDescription;
      ProductName           = productName;
      CommercialName        = commercialName;
      PrimaryClassificationTag = primaryClassificationTag;
      OtherClassificationTags  = otherClassificationTags;
      ForumsTag          = forumsTag;
      HtmlUrl            = htmlUrl;
      PdfUrl             = pdfUrl;
      CssClassName       = cssClassName;
      Phase              = phase;
      DownloadUrl        = downloadUrl;
    }

    /// <summary>
    /// Forum URL path for a product, including UTM tracking fields.
    /// </summary>
    /// <param name="productName">A valid product name.</param>
    public static string GetForumsUrlPathForProduct(GlobalState      owner,
                                                    ExecutionOptions executionOptions,
                                                    string           productName)
    {
      if (!string.IsNullOrEmpty(productName))
      {
        Product? product
          = ProductNames.GetProduct(owner,
                                    executionOptions,
                                    productName);

        // A product that is unknown or has no forum tag gives null, so callers fall back to the
        // general forum address.
        if (!string.IsNullOrEmpty(product?.ForumsTag))
        {
          // The forum tag is used as the path and also as the source field; the product name goes
          // into the term field in lower case, so "Alpha" gives utm_term=alpha.
          return $"{product!.ForumsTag}?utm_source={WebUtility.UrlEncode(product.ForumsTag)}&utm_medium=interactive&utm_campaign={WebUtility.UrlEncode("draritix forums")}&utm_term={WebUtility.UrlEncode(productName.ToLower())}";
        }

        return null;
      }

      return null;
    }

    /// <summary>
    /// Returns the community forums address, preferring the forum URL of the given product (when
    /// it has one) and otherwise the top-level product of the loaded assemblies.
    /// </summary>
    /// <param name="productName">The product whose forum must be reached; the top-level product when omitted or without forum.</param>
    public static string GetCommunityForumsUrl(GlobalState      owner,
                                               ExecutionOptions executionOptions,
                                               string?          productName = null)
    {
      // An empty product name is kept rather than replaced by the top-level product, and then
      // gives no forum path.
      string? effectiveProductName
        = productName ?? AssemblyInfo.GetTopLevelProduct(owner, executionOptions);

      string? forumsUrlPath
        = string.IsNullOrEmpty(effectiveProductName)
            ? null
            : GetForumsUrlPathForProduct(owner, executionOptions, effectiveProductName);

      // When a license is found, its supporter builds the forum address; otherwise the application
      // brand does, with the same path.
      LicenseInfo? licenseInfo = LicenseUtility.GetLicenseInfo(owner, executionOptions);

      if (licenseInfo != null)
      {
        return licenseInfo.Supporter.GetCommunityForumsUrl(owner, executionOptions, forumsUrlPath);
      }

      return ProductBrand.GetApplicationBrand(owner, executionOptions).GetCommunityForumsUrl(owner, executionOptions, forumsUrlPath);
    }
  }
}
