using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Instance with information on an organization's name.
/// </summary>
public class OrganisationNameInfo
{
    /// <summary>
    /// Name:
    /// </summary>
    public OrganisationNameInfo(string fullName)
    {
        // Legal form and bare name start out null and are filled only when split from the full
        // name.
        FullName = fullName;
        LegalForm = null;
        Name = null;
    }

    /// <summary>
    /// The full name.
    /// </summary>
    public string FullName { get; set; }

    /// <summary>
    /// The legal form.
    /// </summary>
    public string? LegalForm { get; set; }

    /// <summary>
    /// The name.
    /// </summary>
    public string? Name { get; set; }
}
