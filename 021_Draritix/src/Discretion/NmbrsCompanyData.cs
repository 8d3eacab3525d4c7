using Draritix.Basics;

namespace Discretion;

/// <summary>
/// Key, value and category of a company entry.
/// </summary>
internal class CompanyRecord
{
  /// <summary>
  /// Key.
  /// </summary>
  private string _key;

  /// <summary>
  /// Gets or sets the key.
  /// </summary>
  public string Key
  {
    get => _key;

    set => _key = value;
  }

  /// <summary>
  /// Value.
  /// </summary>
  private string _value;

  /// <summary>
  /// Gets or sets the value.
  /// </summary>
  public string Value
  {
    get => _value;

    set => _value = value;
  }

  /// <summary>
  /// Category.
  /// </summary>
  private string _category;

  /// <summary>
  /// Gets or sets the category.
  /// </summary>
  public string Category
  {
    get => _category;

    set => _category = value;
  }
}

/// <summary>
/// Company information.
/// </summary>
internal class CompanySettings2
{
  /// <summary>
  /// Globals for this class.
  /// </summary>
  private static readonly GlobalState _owner = GlobalState.ForAuto("Company", nameof(_owner));

  /// <summary>
  /// Configured <see cref="ExecutionOptions" />.
  /// </summary>
  private static ExecutionOptions _executionOptions;

  /// <summary>
  /// Retrieves the execution options.
  /// </summary>
  private static ExecutionOptions ExecutionOptions
  {
    get
    {
      // The cache field is passed by ref so the helper can fill and reuse it. The property is read
      // only while building the exceptions thrown by the setters below.
      return ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(
        _owner,
        ref _executionOptions
      );
    }
  }

  /// <summary>
  /// ID of the company.
  /// </summary>
  private string _companyId;

  /// <summary>
  /// Gets or sets the companyID.
  /// </summary>
  public string CompanyId {
    // Only the setter checks the value, so a new instance returns null here until a value is
    // assigned.
    get => _companyId;

    set {
      // This rejects null and "", but whitespace-only text passes. When it throws, the previous
      // value is kept unchanged.
      if (string.IsNullOrEmpty(value))
      {
        throw new DraritixSystemException(_owner, ExecutionOptions,
          "itgennnl069", 
          "Missing company ID.");
      }

      _companyId = value;
    }
  }

  /// <summary>
  /// Number of the company.
  /// </summary>
  private string _companyNumber;

  /// <summary>
  /// Gets or sets the company number.
  /// </summary>
  public string CompanyNumber {
    get => _companyNumber;

    set {
      // This follows the same rule as CompanyId, with error code itgennnl070.
      if (string.IsNullOrEmpty(value))
      {
        throw new DraritixSystemException(_owner, ExecutionOptions,
          "itgennnl070",
          "Missing company number.");
      }

      _companyNumber = value;
    }
  }

  /// <summary>
  /// Name of the company.
  /// </summary>
  private string _companyName;

  /// <summary>
  /// Gets or sets the company name.
  /// </summary>
  public string CompanyName {
    get => _companyName;

    set {
      // This follows the same rule as CompanyId, with error code itgennnl071.
      if (string.IsNullOrEmpty(value))
      {
        throw new DraritixSystemException(_owner, ExecutionOptions,
          "itgennnl071",
          "Missing company name.");
      }

      _companyName = value;
    }
  }

  /// <summary>
  /// Street of the company.
  /// </summary>
  private string _street;

  /// <summary>
  /// Gets or sets the street.
  /// </summary>
  public string Street
  {
    get => _street;
    
    // Street, city, e-mail, website, phone and notes accept any value, including null or empty.
    // Only id, number and name are checked.
    set => _street = value;
  }

  /// <summary>
  /// City of the company.
  /// </summary>
  private string _city;

  /// <summary>
  /// Gets or sets the city.
  /// </summary>
  public string City
  {
    get => _city;
    
    set => _city = value;
  }

  /// <summary>
  /// E-mail of the company.
  /// </summary>
  private string _email;

  /// <summary>
  /// Gets or sets the e-mail.
  /// </summary>
  public string Email
  {
    get => _email;
    
    set => _email = value;
  }

  /// <summary>
  /// Website of the company.
  /// </summary>
  private string _website;

  /// <summary>
  /// Gets or sets the website.
  /// </summary>
  public string Website
  {
    get => _website;
    
    set => _website = value;
  }

  /// <summary>
  /// Phone of the company.
  /// </summary>
  private string _phone;

  /// <summary>
  /// Gets or sets the phone.
  /// </summary>
  public string Phone
  {
    get => _phone;
    
    set => _phone = value;
  }

  /// <summary>
  /// Notes on the company.
  /// </summary>
  private string _notes;

  /// <summary>
  /// Gets or sets the notes.
  /// </summary>
  public string Notes
  {
    get => _notes;
    
    set => _notes = value;
  }
}
