using System;
using System.Collections.Generic;

namespace Draritix.Basics;

/// <summary>
/// Information en el modulo de la licencia.
/// </summary>
public class LicenseModule
{
  /// <summary>
  /// All fields are read-only and set only in the constructor, so a module never changes once
  /// built.
  /// </summary>
  private readonly string _code;
  private readonly string _unitSerialNumber;
  private readonly string _productCode;
  private readonly string _description;
  private readonly string _iconUrl;
  private readonly string _labelFixed;
  private readonly string _labelI18n;
  /// <summary>
  /// Holds a section name such as one of the LicenseDetailsType constants, or null when the module
  /// belongs to no section; nothing here checks the value.
  /// </summary>
  private readonly string _licenseDetailsType;
  private readonly int? _unitId;
  /// <summary>
  /// Null means the module has no Crypto Licensing feature number; zero is a distinct value and is
  /// kept as is.
  /// </summary>
  private readonly int? _cryptoLicensingFeature;
  /// <summary>
  /// Never null after construction, so callers can enumerate it without a null check.
  /// </summary>
  private readonly IReadOnlyCollection<string> _alternativeUnitSerialNumbers;

  /// <summary>
  /// Busca el código natural.
  /// </summary>
  public string Code
  {
    get => _code;
  }

  /// <summary>
  /// Número de serie de la clase del producto.
  /// </summary>
  public string UnitSerialNumber
  {
    get => _unitSerialNumber;
  }

  /// <summary>
  /// Código del producto al cual está asociado.
  /// </summary>
  public string ProductCode
  {
    get => _productCode;
  }

  /// <summary>
  /// Descripción del producto.
  /// </summary>
  public string Description
  {
    get => _description;
  }

  /// <summary>
  /// URL en el icono glifico en PNG del producto para el dashboard.
  /// </summary>
  public string IconUrl
  {
    get => _iconUrl;
  }

  /// <summary>
  /// Etiqueta fijada para mostrar en listas.
  /// </summary>
  public string LabelFixed
  {
    get => _labelFixed;
  }

  /// <summary>
  /// Id de traducción (i18n) para mostrar en listas.
  /// </summary>
  public string LabelI18n
  {
    get => _labelI18n;
  }

  /// <summary>
  /// Tipo de información en esta módule, si casa.
  /// </summary>
  public string LicenseDetailsType
  {
    get => _licenseDetailsType;
  }

  /// <summary>
  /// Id en la tabela de todas las clases de producto y los números de serie correspondantes.
  /// </summary>
  public int?
    UnitId
  {
    get => _unitId;
  }

  /// <summary>
  /// Número en Crypto Licensing que define las características.
  /// </summary>
  public int?
    CryptoLicensingFeature
  {
    get => _cryptoLicensingFeature;
  }

  /// <summary>
  /// Números de serie alternativas indicados que habilitan los minimo de la habilidades del módulo.
  /// </summary>
  public IReadOnlyCollection<string>
    AlternativeUnitSerialNumbers
  {
    // Returns the collection given to the constructor without copying it, so a caller holding a
    // mutable collection behind it can still change its contents.
    get => _alternativeUnitSerialNumbers;
  }

  /// <summary>
  /// Información en el modulo de la licencia.
  /// </summary>
  /// <param name="code">Código natural en el producto para un activo.</param>
  /// <param name="cryptoLicensingFeature">Feature de LogicNP Crypto Licensing.</param>
  /// <param name="productCode">Código del producto a cual está asociado.</param>
  /// <param name="unitSerialNumber">Número de serie de la clase del producto.</param>
  /// <param name="unitId">Id en la tabela de todas las clases de producto y los números de serie correspondantes.</param>
  /// <param name="description">Descripción del producto.</param>
  /// <param name="iconUrl">URL en el icono glifico en PNG del producto para el dashboard.</param>
  /// <param name="licenseDetailsType">Tipo ('clase') de función que casa (LicenseDetailsType.UDF, etc.)'.</param>
  /// <param name="labelFixed">Etiqueta fijada para mostrar en listas.</param>
  /// <param name="labelI18n">Id de traducción (i18n) para mostrar en listas.</param>
  /// <param name="alternativeUnitSerialNumbers">Números de serie alternativas.</param>
  public LicenseModule(string code,
    int? cryptoLicensingFeature,
    string productCode,
    string unitSerialNumber,
    int? unitId,
    string description,
    string iconUrl,
    string licenseDetailsType = null,
    string labelFixed = null,
    string labelI18n = null,
    IReadOnlyCollection<string> alternativeUnitSerialNumbers = null
  )
  {
    // A missing collection is replaced by a shared empty array, so an empty list and a null
    // argument look the same afterwards.
    _alternativeUnitSerialNumbers = alternativeUnitSerialNumbers ?? Array.Empty<string>();
    // Code, product and serial number are stored without validation; null or empty values are
    // accepted and passed on unchanged.
    _code = code;
    _cryptoLicensingFeature = cryptoLicensingFeature;
    _productCode = productCode;
    _unitSerialNumber = unitSerialNumber;
    // The unit id is optional and stays null when the module is not linked to that table.
    _unitId = unitId;
    _description = description;
    _iconUrl = iconUrl;
    _licenseDetailsType = licenseDetailsType;
    _labelFixed = labelFixed;
    _labelI18n = labelI18n;
  }

  /// <summary>
  /// Información en el modulo de la licencia, como registrada en <see cref="LicenseConstants"/>.
  /// </summary>
  /// <param name="code">Código natural en el producto para un activo.</param>
  /// <param name="cryptoLicensingFeature">Feature de LogicNP Crypto Licensing.</param>
  /// <param name="type">Código del producto a cual está asociado, como "PROD-SQL".</param>
  /// <param name="alias">Número de serie de la clase del producto.</param>
  /// <param name="opDataLabelResource">Id en la tabela de todas las clases de producto.</param>
  /// <param name="name">Descripción del producto.</param>
  /// <param name="imageUrl">URL en el icono glifico en PNG del producto.</param>
  /// <param name="category">Tipo de función que casa (LicenseDetailsType.UDF, etc.).</param>
  /// <param name="generalFeature">Etiqueta fijada para mostrar en listas.</param>
  /// <param name="generalFeatureRes">Id de traducción (i18n) para mostrar en listas.</param>
  /// <param name="instance">Número de serie alternativo.</param>
  public LicenseModule(string code,
    int? cryptoLicensingFeature,
    string type,
    string alias,
    int? opDataLabelResource,
    string name = null,
    string imageUrl = null,
    string category = null,
    string generalFeature = null,
    string generalFeatureRes = null,
    string instance = null
  )
    : this(code, cryptoLicensingFeature, type, alias, opDataLabelResource, name, imageUrl, category, generalFeature, generalFeatureRes,
      instance == null ? null : new[] { instance })
  {
  }
}
