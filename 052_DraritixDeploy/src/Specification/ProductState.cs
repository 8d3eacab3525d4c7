using System.Collections.Generic;
using System.Linq;
using System.Reflection;

using Draritix.Deploy.Runtime;

namespace Draritix.Deploy.Specification;

public class ProductBrand
{
    public string WixVerticalBannerImageFileName { get; set; }

    public string WixHorizontalBannerImageFileName { get; set; }

    public string Name { get; set; }

    public static ProductBrand Zenlalix = new ProductBrand
    {
        Name                           = "Zenlalix",
        WixVerticalBannerImageFileName = "zenlalix-wix-initial-banner-190x380.png",
        WixHorizontalBannerImageFileName = "zenlalix-wix-banner-493x58.bmp"
    };

    public static ProductBrand CyteMex = new ProductBrand
    {
        Name                           = "CyteMex",
        WixVerticalBannerImageFileName = "cytemex-wix-initial-banner-190x380.png",
        WixHorizontalBannerImageFileName = "cytemex-wix-banner-493x58.bmp"
    };

    public static ProductBrand Exact = new ProductBrand
    {
        Name                           = "Exact",
        WixVerticalBannerImageFileName = "exact-wix-initial-banner-190x380.png",
        WixHorizontalBannerImageFileName = "exact-wix-banner-493x58.bmp"
    };

    public static ProductBrand Draritix = new ProductBrand
    {
        Name                           = "Draritix",
        WixVerticalBannerImageFileName = "draritix-wix-initial-banner-eu-190x380.png",
        WixHorizontalBannerImageFileName = "draritix-wix-banner-eu-493x58.bmp"
    };
}

/// <summary>
/// Represents the state of a product.
/// </summary>
[Obfuscation(
    ApplyToMembers = true,               // Auto-recurse to nested items
    Exclude        = true,               // Don't obfuscate names / rename
    Feature        = "renaming")]        // Obfuscator features to use
public static class ProductState
{
    /// <summary>
    /// 'internally obfuscated', no tag, to get versioning in proper order.
    /// </summary>
    public const string Internal = "INTERNAL";

    /// <summary>
    /// 'test obfuscated', a tag 'test' that can be downloaded by employees for testing.
    /// </summary>
    public const string InternalTest = "INTERNALTEST";

    /// <summary>
    /// a tag 'alpha' that downloadable.
    /// </summary>
    public const string Alpha = "ALPHA";

    /// <summary>
    /// a tag 'beta' that downloadable.
    /// </summary>
    public const string Beta = "BETA";

    /// <summary>
    /// a tag 'rc' that downloadable.
    /// </summary>
    public const string ReleaseCandidate = "RC";

    /// <summary>
    /// a tag 'stable' that downloadable.
    /// </summary>
    public const string Production = "PROD";

    /// <summary>
    /// a tag 'depr' that downloadable.
    /// </summary>
    public const string Deprecated = "DEPR";

    /// <summary>
    /// an unset state, for example for when the desired state of all packages has not been set.
    /// </summary>
    public const string Unset      = "UNSET";

    /// <summary>
    /// Process order values are spaced so new states can be inserted between them; only relative
    /// order matters to the predecessor and successor queries.
    /// </summary>
    private const int    STATE_NOTHING           = 0;
    private const int    STATE_DEV               = STATE_NOTHING + 5;

    private const int    STATE_ÍNTERNAL          = STATE_DEV + 5;

    /// <summary>
    /// Alpha jumps to 100, leaving every internal state far below every public one.
    /// </summary>
    private const int    STATE_ALPHA             = STATE_NOTHING + 100;

    private const int    STATE_BETA              = STATE_NOTHING + 110;
    private const int    STATE_RELEASE_CANDIDATE = STATE_NOTHING + 200;

    private const int    STATE_PRODUCTION        = STATE_NOTHING + 300;

    public const string  STATE_DEPRECATED_FILE_POSTFIX = "DEPR";

    /// <summary>
    /// Internal maps to null on purpose; GetStateTagPrefix treats a null prefix as an error, so
    /// internal builds can never get a tag.
    /// </summary>
    private static Dictionary<string, string> productStateToTagPrefix = new Dictionary<string, string>
    {
        { Internal,     null },
        { InternalTest, "test" },
        { Alpha,        "alpha" },
        { Beta,         "beta" },
        { ReleaseCandidate, "rc" },
        { Production,   "stable" },
        { Deprecated,   "depr" },
        { Unset,        "unset" }
    };

    /// <summary>
    /// Deprecated shares the production order, so neither is a predecessor or successor of the
    /// other, and both count as successors of everything below 300.
    /// </summary>
    private static Dictionary<string, int> productStateToProcessOrder = new Dictionary<string, int>
    {
        { Internal,     STATE_DEV },
        { InternalTest, STATE_ÍNTERNAL },
        { Alpha,        STATE_ALPHA },
        { Beta,         STATE_BETA },
        { ReleaseCandidate, STATE_RELEASE_CANDIDATE },
        { Production,   STATE_PRODUCTION },
        { Deprecated,   STATE_PRODUCTION },
        { Unset,        STATE_NOTHING }
    };

    /// <summary>
    /// Production gets an empty file postfix so stable file names carry no suffix, while deprecated
    /// files still carry one.
    /// </summary>
    private static Dictionary<string, string> productStateToReleaseFilePostfix = new Dictionary<string, string>
    {
        { Internal,     Internal },
        { InternalTest, InternalTest },
        { Alpha,        Alpha },
        { Beta,         Beta },
        { ReleaseCandidate, ReleaseCandidate },
        { Production,   string.Empty },
        { Deprecated,   Deprecated },
        { Unset,        Unset }
    };

    /// <summary>
    /// Unlike the file postfix, deprecated gets no version postfix, so a deprecated release keeps
    /// the same version string as its production release.
    /// </summary>
    private static Dictionary<string, string> productStateToReleaseVersionPostfix = new Dictionary<string, string>
    {
        { Internal,     Internal },
        { InternalTest, InternalTest },
        { Alpha,        Alpha },
        { Beta,         Beta },
        { ReleaseCandidate, ReleaseCandidate },
        { Production,   string.Empty },
        { Deprecated,   string.Empty },
        { Unset,        Unset }
    };

    private static Dictionary<string, string> productStateToLabel = new Dictionary<string, string>
    {
        { Internal,     "Internal use only" },
        { InternalTest, "Internal test only" },
        { Alpha,        "Alpha" },
        { Beta,         "Beta" },
        { ReleaseCandidate, "Release Candidate" },
        { Production,   "Production" },
        { Deprecated,   "Deprecated" },
        { Unset,        "UNSET" }
    };

    /// <summary>
    /// Gets the Release Filepostfix-part indicating the maturity of the object to depoy.
    /// </summary>
    /// <param name="sessionState">Session state to use when errors occur.</param>
    /// <param name="productState">Product state to get the tag for; when unset null is returned.</param>
    /// <returns>Tag for the provided state.</returns>
    public static string GetStateReleaseFilePostfix(SessionState sessionState, string productState)
    {
        // Null or empty yields null rather than an error; an unknown non-empty state throws.
        if (productState is null || string.IsNullOrEmpty(productState))
            return null;

        if (!productStateToReleaseFilePostfix.TryGetValue(productState, out var tag))
            throw new DeployException(sessionState, "itgenmsj068", $"The product state '{productState}' does not have a release file postfix defined.");

        // An empty postfix is returned without the leading dash, e.g. PROD gives "" while BETA
        // gives "-BETA".
        if (string.IsNullOrEmpty(tag))
            return tag;

        return $"-{tag}";
    }

    /// <summary>
    /// Gets the Release Version-part indicating the maturity of the object to deploy.
    /// </summary>
    /// <param name="sessionState">Session state to use when errors occur.</param>
    /// <param name="productState">Product state to get the tag for.</param>
    /// <returns>Tag for the provided state.</returns>
    public static string GetStateReleaseVersionPostfix(SessionState sessionState, string productState)
    {
        // Only null short-circuits here; an empty string falls through to the lookup and throws.
        if (productState is null)
            return null;

        if (!productStateToReleaseVersionPostfix.TryGetValue(productState, out var tag))
            throw new DeployException(sessionState, "itgenmsj067", $"The product state '{productState}' does not have a release version postfix defined.");

        if (string.IsNullOrEmpty(tag))
            return tag;

        return $"-{tag}";
    }

    /// <summary>
    /// Gets the label indicating the maturity of the object to deploy.
    /// </summary>
    /// <param name="sessionState">Session state to use when errors occur.</param>
    /// <param name="productState">Product state to get the tag for.</param>
    /// <returns>Tag for the provided state.</returns>
    public static string GetStateLabel(SessionState sessionState, string productState)
    {
        if (productState is null)
            return null;

        if (!productStateToLabel.TryGetValue(productState, out var label))
            throw new DeployException(sessionState, "itgenmsj066", $"The product state '{productState}' does not have a label defined.");

        return label;
    }


    /// <summary>
    /// Gets the Release label-part indicating the maturity of the object to deploy.
    /// </summary>
    /// <param name="sessionState">Session state to use when errors occur.</param>
    /// <param name="productState">Product state to get the tag for.</param>
    /// <returns>Tag for the provided state.</returns>
    public static string GetStateReleaseLabelPostfix(SessionState sessionState, string productState)
    {
        // The label postfix is the same string as the file postfix, e.g. "-RC" for RC and "" for
        // PROD.
        return GetStateReleaseFilePostfix(sessionState, productState);
    }

    /// <summary>
    /// Indicates is an artifact requires obfuscation.
    /// </summary>
    /// <param name="productState">Product state to test for requiring obfuscation.<param>
    /// <returns><c>true</c> if the state requires obfuscation, otherwise <c>false</c>.</returns>
    public static bool StateRequiresObfuscation(string productState)
    {
        return productState != Internal;
    }

    /// <summary>
    /// Determines whether the state requires a tag, indicating a certain level of maturity.
    /// </summary>
    /// <param name="productState">Product state to require a tag for.</param>
    /// <returns>A boolean indicating if the state requires a tag.</returns>
    public static bool StateRequiresTag(string productState)
    {
        return IsPublicUse(productState);
    }

    /// <summary>
    /// Determines whether the product state is for internal use only.
    /// </summary>
    /// <param name="productState">Product state to test as internal use only or not.</param>
    /// <returns>A boolean indicating if the state is for internal use only.</returns>
    public static bool IsInternalUseOnly(string productState)
    {
        // Null counts as internal use here, matching GetCleanProductState mapping null to
        // INTERNAL.
        return productState is null || productState == Internal || productState == InternalTest;
    }

    /// <summary>
    /// Determines whether the product state is for public use.
    /// </summary>
    /// <param name="state">Product state to test as public or not.</param>
    /// <returns>A boolean indicating if the state is for public use.</returns>
    public static bool IsPublicUse(string state)
    {
        // Exact complement of IsInternalUseOnly, so UNSET and DEPR count as public use.
        return state != null && state != Internal && state != InternalTest;
    }

    /// <summary>
    /// Gets the Chocolatey tag-part indicating the maturity of the package.
    /// </summary>
    /// <param name="sessionState">Session state to use when errors occur.</param>
    /// <param name="productState">Product state to get the tag for.</param>
    /// <returns>Tag for the provided state.</returns>
    public static string GetStateTagPrefix(SessionState sessionState, string productState)
    {
        if (productState is null || string.IsNullOrEmpty(productState))
            return null;

        // Both an unknown state and the INTERNAL state throw, because INTERNAL maps to a null
        // prefix.
        if (!productStateToTagPrefix.TryGetValue(productState, out var tag) || tag == null)
            throw new DeployException(sessionState, "itgenmsj065", $"The product state '{productState}' does not have a tag prefix defined.");

        return tag;
    }

    /// <summary>
    /// Map 'previewsomething' into 'RC'.
    /// </summary>
    private static string GetCleanProductState(string productState)
    {
        // A missing state is ordered as INTERNAL, so null is always a valid state.
        if (productState is null)
        {
            return Internal;
        }

        // Any state beginning with "preview" (case-sensitive) is ordered as RC; only the ordering
        // lookups use this mapping, the postfix, label and tag lookups do not.
        if (productState.StartsWith("preview"))
        {
            return ReleaseCandidate;
        }

        return productState;
    }

    /// <summary>
    /// Gets the process order for the specified state, used for finding various tags and for optimizing destroy and install
    /// actions.
    /// </summary>
    /// <param name="sessionState">Session state to use when errors occur.</param>
    /// <param name="productState">Product state to get the process order for.</param>
    /// <returns>Process order for the provided state.</returns>
    public static int GetStateProcessOrder(SessionState sessionState, string productState)
    {
        var toLookup = GetCleanProductState(productState);

        if (!productStateToProcessOrder.TryGetValue(toLookup, out var order))
            throw new DeployException(sessionState, "itgenmsj064", $"The product state '{productState}' does not have a process order defined.");

        return order;
    }

    /// <summary>
    /// Determines whether the product state is valid.
    /// </summary>
    /// <param name="productState">State to validate.</param>
    /// <returns>A boolean indicating if the state is valid.</returns>
    public static bool IsValidState(string productState)
    {
        var toLookup = GetCleanProductState(productState);

        return productStateToProcessOrder.TryGetValue(toLookup, out _);
    }

    /// <summary>
    /// Determines the states with a lesser importance in the software program release product state list than the product
    /// state.
    /// </summary>
    /// <param name="sessionState">Session state to use when errors occur.</param>
    /// <param name="productState">Product state to determine the predecessors for, e.g. PROD.</param>
    /// <returns>List of states with a lower importance than the specified product state, e.g. { INTERNAL, INTERNALTEST, ALPHA, BETA, RC, UNSET }.</returns>
    public static IEnumerable<string> PredecessorStates(SessionState sessionState, string productState)
    {
        // Throws for unknown states before the query is built; the returned sequence itself is
        // lazy and enumerates the static dictionary each time.
        var order = GetStateProcessOrder(sessionState, productState);

        // For PROD this includes UNSET (order 0) but not DEPR, which has the same order.
        return productStateToProcessOrder.Where(x => x.Value < order).Select(x => x.Key);
    }

    /// <summary>
    /// Determines the states with a greater importance in the software program release product state list than the product
    /// state.
    /// </summary>
    /// <param name="sessionState">Session state to use when errors occur.</param>
    /// <param name="productState">Product state to determine the successors for, e.g. ALPHA.</param>
    /// <returns>List of states with a greater importance than the specified product state, e.g. { BETA, RC, PROD, DEPR }.</returns>
    public static IEnumerable<string> SuccessorStates(SessionState sessionState, string productState)
    {
        var order = GetStateProcessOrder(sessionState, productState);

        return productStateToProcessOrder.Where(x => x.Value > order).Select(x => x.Key);
    }
}
