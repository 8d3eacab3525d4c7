using System;

namespace Draritix.Basics
{
    /// <summary>
    /// Flags enum: a provider can be in several plans at once, so each member keeps its own bit; a
    /// new plan needs the next free bit, 0x0100, not an implicit value.
    /// </summary>
    [Flags]
    public enum ProviderPlans
    {
        /// <summary>
        /// No plan bits set.
        /// </summary>
        None = 0,

        /// <summary>
        /// Exact Online Free included for one Global entity for anyone.
        /// </summary>
        FreeExactOnline = 0x0001,

        /// <summary>
        /// Free access to public data, such as Chamber of Commerce, Land Register, CBS (Statistics Netherlands).
        /// </summary>
        FreePublicData = 0x0002,

        /// <summary>
        /// Full (premium) access to all including finance, payroll and documents and manual journal entries for one or more of the entrepreneur's own companies.
        /// </summary>
        OfficeForEntrepreneurs = 0x0004,

        /// <summary>
        /// Full (premium) access to all including finance, payroll and documents and manual journal entries for one or more of the accountant's financial administrations.
        /// </summary>
        OfficeForAccountants = 0x0008,
        
        /// <summary>
        /// Full (premium) access to all including finance, payroll and documents and manual journal entries for one or more of the entrepreneur's own and accountant's financial administrations.
        /// </summary>
        PremiumFinance = 0x0010,

        /// <summary>
        /// Free regular plan.
        /// </summary>
        FreeRegular = 0x0020,

        /// <summary>
        /// Special tailor-made subscription for a single OEM partner over their fully managed environments.
        /// </summary>
        Oem = 0x0040,
        
        /// <summary>
        /// Free regular subscription.
        /// </summary>
        FreeRegularSubscription = 0x0080,
    }
}
