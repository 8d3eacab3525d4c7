using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Instance with information on a person name.
/// </summary>
public class PersonNameInfo
{
    /// <summary>
    /// Female.
    /// </summary>
    public const string Female = "F";
      
    /// <summary>
    /// Male.
    /// </summary>
    public const string Male = "M";
      
    /// <summary>
    /// Unknown.
    /// </summary>
    public const string Unspecified = "X";

    /// <summary>
    /// Name:
    /// </summary>
    public PersonNameInfo(string fullName)
    {
        // Only the full name is required; all parts parsed from it start out null.
        FullName = fullName;
        // When set, Gender is expected to hold one of the constants Female, Male or Unspecified.
        Gender = null;
        Initials = null;
        FirstName = null;
        MiddleName = null;
        LastName = null;
        PrefixTitle = null;
        PostfixTitle = null;
        // EmailAddress also starts null and is filled in separately from the name parts.
        EmailAddress = null;
    }

    /// <summary>
    /// The full name.
    /// </summary>
    public string FullName { get; set; }

    /// <summary>
    /// The gender, one of M / F / X.
    /// </summary>
    public string? Gender { get; set; }
    
    /// <summary>
    /// The initials.
    /// </summary>
    public string? Initials { get; set; }
    
    /// <summary>
    /// The prefix title.
    /// </summary>
    public string? PrefixTitle { get; set; }

    /// <summary>
    /// The postfix title.
    /// </summary>
    public string? PostfixTitle { get; set; }
        
    /// <summary>
    /// The email address.
    /// </summary>
    public string? EmailAddress { get; set; }
        
    /// <summary>
    /// The first name.
    /// </summary>
    public string? FirstName { get; set; }

    /// <summary>
    /// The middle name.
    /// </summary>
    public string? MiddleName { get; set; }

    /// <summary>
    /// The last name.
    /// </summary>
    public string? LastName { get; set; }
}
