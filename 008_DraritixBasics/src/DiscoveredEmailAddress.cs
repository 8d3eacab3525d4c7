namespace Draritix.Basics;

/// <summary>
/// An email address discovered while inspecting metadata in use, together with the source
/// that revealed it.
/// </summary>
public class DiscoveredEmailAddress
{
    /// <summary>
    /// Constructor.
    /// </summary>
    /// <param name="source">The metadata element in which the address was found.</param>
    /// <param name="emailAddress">The email address as found.</param>
    /// <returns>An instance.</returns>
    public DiscoveredEmailAddress(string source, string emailAddress)
    {
        // Both values are stored as given, without checks or normalisation.
        Source = source;
        EmailAddress = emailAddress;
    }

    /// <summary>
    /// Returns/sets the metadata element in which the address was found.
    /// </summary>
    /// <returns>The member.</returns>
    public string Source { get; private set; }

    /// <summary>
    /// Returns/sets the email address as found.
    /// </summary>
    /// <returns>The member.</returns>
    public string EmailAddress { get; private set; }
}
