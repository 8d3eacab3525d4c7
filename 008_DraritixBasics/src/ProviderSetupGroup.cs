namespace Draritix.Basics
{
    /// <summary>
    /// Groups platforms for the setup profile, where the OAuth consent of all platforms within one tenant or organization is combined.
    /// </summary>
    public enum ProviderSetupGroup
    {
        /// <summary>
        /// Not assigned to a group; not eligible for bundled consent.
        /// </summary>
        None = 0,

        /// <summary>
        /// Atlassian platforms: one Atlassian OAuth client and redirect URI regardless of platform and instance.
        /// </summary>
        Atlassian = 1,

        /// <summary>
        /// Platform Microsoft family: one Entra ID tenant or one Microsoft 365 administrator consent for all client/tenant combinations.
        /// </summary>
        Microsoft = 2,

        /// <summary>
        /// Visma Connect: one OAuth client for all platforms of the Visma product family.
        /// </summary>
        Visma = 3,

        /// <summary>
        /// Public and government data platforms.
        /// </summary>
        PublicData = 4
    }
}
