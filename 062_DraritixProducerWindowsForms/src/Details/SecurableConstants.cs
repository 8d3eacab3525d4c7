using Draritix.Basics;

namespace Draritix.Producer.Windows.Forms.Details
{
    /// <summary>
    /// The securables (functions) of the older details screens whose privilege they check: the codes, the attribute rules,
    /// and the Studio's design that their errors report.
    /// </summary>
    internal static class SecurableConstants
    {
        internal const string SIC_CODE = KnownFunctions.fenladex_code_details;

        internal const string SIC_ATTRIBUTE_RULE = KnownFunctions.fenladex_attribute_rule_details;

        internal const string SIC_DESIGN = KnownFunctions.fenladex_studio;
    }
}
