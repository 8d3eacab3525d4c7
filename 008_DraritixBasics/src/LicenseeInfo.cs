namespace Draritix.Basics;

/// <summary>
/// Información del titular de la licencia.
/// </summary>
public class LicenseeInfo
{
  /// <summary>
  /// All fields are read-only and set once in the constructor, so an instance never changes after
  /// construction.
  /// </summary>
  private readonly string _name;
  private readonly string _address;
  private readonly string _postalCode;
  private readonly string _city;
  private readonly string _country;
  private readonly string _emailAddress;
  private readonly string _phoneNumber;
  private readonly string _cocNumber;
  private readonly string _contactPersonName;
  private readonly string _contactPersonEmailAddress;
  private readonly string _website;
  private readonly string _signatoryName;
  private readonly string _signatoryTitle;

  /// <summary>
  /// Información del titular de la licencia.
  /// </summary>
  /// <param name="name">Nombre legal del titular de la licencia.</param>
  /// <param name="address">Calle y número.</param>
  /// <param name="postalCode">Código postal.</param>
  /// <param name="city">Ciudad.</param>
  /// <param name="country">País.</param>
  /// <param name="emailAddress">Correo electrónico.</param>
  /// <param name="phoneNumber">Teléfono.</param>
  /// <param name="cocNumber">Número de cámara de comercio o registro.</param>
  /// <param name="website">Sitio web.</param>
  /// <param name="contactPersonName">Nombre de la persona de contacto.</param>
  /// <param name="contactPersonEmailAddress">Correo electrónico de la persona de contacto.</param>
  /// <param name="signatoryName">Nombre de la persona signatoria.</param>
  /// <param name="signatoryTitle">Título de la persona signatoria.</param>
  public LicenseeInfo(string name, string address, string postalCode, string city, string country, string emailAddress, string phoneNumber, string cocNumber, string website, string contactPersonName, string contactPersonEmailAddress, string signatoryName, string signatoryTitle)
  {
    // Values are stored as given, with no null or empty check; callers that show them must accept
    // null.
    _name = name;
    _address = address;
    _postalCode = postalCode;
    _city = city;
    _country = country;
    _emailAddress = emailAddress;
    _phoneNumber = phoneNumber;
    _cocNumber = cocNumber;
    _contactPersonName = contactPersonName;
    _contactPersonEmailAddress = contactPersonEmailAddress;
    // The website is assigned here although it arrives after the country and phone fields in the
    // parameter order; keep the argument order of callers in step with the parameter list, not
    // with these assignments.
    _website = website;
    _signatoryName = signatoryName;
    // The signatory fields are independent of the contact person fields and may hold a different
    // person.
    _signatoryTitle = signatoryTitle;
  }

  /// <summary>
  /// Nombre legal del titular de la licencia.
  /// </summary>
  public string
    Name => _name;

  /// <summary>
  /// Calle y número.
  /// </summary>
  public string
    Address => _address;

  /// <summary>
  /// Código postal.
  /// </summary>
  public string
    PostalCode => _postalCode;

  /// <summary>
  /// Ciudad.
  /// </summary>
  public string
    City => _city;

  /// <summary>
  /// País.
  /// </summary>
  public string
    Country => _country;

  /// <summary>
  /// Correo electrónico.
  /// </summary>
  public string
    EmailAddress => _emailAddress;

  /// <summary>
  /// Teléfono.
  /// </summary>
  public string
    PhoneNumber => _phoneNumber;

  /// <summary>
  /// Número de cámara de comercio o registro.
  /// </summary>
  public string
    CocNumber => _cocNumber;

  /// <summary>
  /// Nombre de la persona de contacto.
  /// </summary>
  public string
    ContactPersonName => _contactPersonName;

  /// <summary>
  /// Correo electrónico de la persona de contacto.
  /// </summary>
  public string
    ContactPersonEmailAddress => _contactPersonEmailAddress;

  /// <summary>
  /// Sitio web.
  /// </summary>
  public string
    Website => _website;

  /// <summary>
  /// Nombre de la persona signatoria.
  /// </summary>
  public string
    SignatoryName => _signatoryName;

  /// <summary>
  /// Título de la persona signatoria.
  /// </summary>
  public string
    SignatoryTitle => _signatoryTitle;
}
