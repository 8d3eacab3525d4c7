namespace Draritix.Cloud.Shared.Models
{
    /// <summary>
    /// Known Cognito identity-provider types used by Draritix Cloud.
    /// </summary>
    public static class CognitoProviderTypes
    {
        /// <summary>Cognito identity-provider type identifier for Facebook.</summary>
        public const string Facebook = "Facebook";

        /// <summary>Cognito identity-provider type identifier for Google.</summary>
        public const string Google = "Google";

        /// <summary>Cognito identity-provider type identifier for Cognito's native password provider.</summary>
        public const string Cognito = "Cognito";
    }
}
