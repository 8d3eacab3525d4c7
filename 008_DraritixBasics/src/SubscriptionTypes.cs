namespace Draritix.Basics;

/// <summary>
/// Types of subscriptions used in the licensing or subscription manager.
/// </summary>
public static class SubscriptionTypes
{
    /// <summary>
    /// Trial.
    /// </summary>
    public const string Trial = "SUBAATR";

    /// <summary>
    /// Private, development, demo, other.
    /// </summary>
    public const string DraritixInternal = "SUBAAINV";

    /// <summary>
    /// Bridge Online: free plan with one Exact Online entity (administration) free.
    /// </summary>
    public const string BridgeOnlineFreeExactOnlinePlan = "SUBBOLFR";

    /// <summary>
    /// Free plan.
    /// </summary>
    public const string FreePlan = "SUBBASUNP";

    /// <summary>
    /// Bridge Online: a special tailor-made subscription for an OEM partner.
    /// </summary>
    public const string BridgeOnlineOEM = "SUBBOLOEM";

    /// <summary>
    /// Own agency.
    /// </summary>
    public const string OfficeForAccountants = "SUBCMAA50";

    /// <summary>
    /// To determine lowest limits for mailbox, informationmart and parallelism.
    ///
    /// Obsoleted by Office for Entrepreneurs 2025.
    /// </summary>
    public const string OfficeForEntrepreneursObsoleted = "SUBCMEA02";

    /// <summary>
    /// Own client.
    /// </summary>
    public const string OfficeForEntrepreneurs2025 = "SUB25EA02";

    /// <summary>
    /// Own client if you are an entrepreneur.
    /// To determine lowest limits for mailbox, informationmart and parallelism, if you are an accountant.
    /// </summary>
    public const string OfficeForEntrepreneursAcc2025 = "SUB25FA02";

    /// <summary>
    /// These codes are compared as exact strings, so an obsoleted code stays defined while existing
    /// subscriptions still carry it.
    /// </summary>
    public const string OfficePremiumObsoleted = "SUBCMEA10";


    /// <summary>
    /// Own client if you are an entrepreneur.
    /// To determine lowest limits for mailbox, informationmart and parallelism, if you are an accountant.
    /// </summary>
    public const string OfficePremiumForEntrepreneurs2025 = "SUB25EA10";

    /// <summary>
    /// A code of its own, kept apart from the 2025 codes.
    /// </summary>
    public const string FinancePremiumForAccountants = "SUBFPALL";

    /// <summary>
    /// Consulting purposes.
    /// </summary>
    public const string Consulting = "SUBAACON18";
}
