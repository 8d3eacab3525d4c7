using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Result of calculating information on the signature name.
/// </summary>
public class SignatureNameInfo
{
    /// <summary>
    /// Signature name:
    /// </summary>
    public SignatureNameInfo(string fullSignature)
    {
        // The person and organisation details start out null.
        FullSignature = fullSignature;
        // Either one, both or neither of the person and organisation details may be set later;
        // these are public fields, not properties.
        PersonNameInfo = null;
        OrganisationNameInfo = null;
    }

    /// <summary>
    /// The full name.
    /// </summary>
    public string FullSignature { get; set; }

    /// <summary>
    /// Information on the person.
    /// </summary>
    public PersonNameInfo? PersonNameInfo;
    
    /// <summary>
    /// Information on the organization.
    /// </summary>
    public OrganisationNameInfo? OrganisationNameInfo;
}
