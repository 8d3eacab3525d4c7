/*
 * Shared strings for external sign-in: query parameter names, provider identifiers, the connect
 * state prefix and callback path, claim types carried in the handoff, and two message codes.
 */
namespace Draritix.Cloud.Shared.Models
{
    public static class ExternalSignInProtocol
    {
        public const string IdentityProviderParameter = "idp";
        public const string CountryParameter = "country";

        public const string ExactOnlineProvider = "exactonline";
        public const string VismaConnectProvider = "vismaconnect";
        public const string TeamleaderFocusProvider = "teamleaderfocus";
        /// <summary>
        /// This is a prefix, not a full value: state strings for the connect flow begin with it.
        /// </summary>
        public const string ConnectStatePrefix = "cnt-";
        public const string ConnectCallbackPath = "/account/external/callback";
        public const string CodeParameter = "code";
        public const string StateParameter = "state";
        public const string ErrorParameter = "error";

        /// <summary>
        /// The four external_ claim types share one prefix. The handoff code claim and the ext
        /// method value do not.
        /// </summary>
        public const string HandoffCodeClaim = "handoff_code";
        public const string HandoffRedemptionPath = "/internal/external/handoffs/redeem";
        public const string ExternalCompanyNameClaim = "external_company_name";
        public const string ExternalCompanyVatNumberClaim = "external_company_vat_number";
        public const string ExternalCountryClaim = "external_country";
        public const string ExternalProviderClaim = "external_provider";
        public const string ExternalAuthenticationMethod = "ext";

        public const string CloudForwardRefusedMessageCode = "itgencnt646";
        public const string CloudForwardedMessageCode = "itgencnt647";
    }
}
