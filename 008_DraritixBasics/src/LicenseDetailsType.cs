namespace Draritix.Basics;

/// <summary>
/// Nomes de los bloques de información en <see cref="LicenseInfo.GetDetailsEntries(GlobalState, ExecutionOptions)" /> y <see cref="LicenseInfo.GetDetailsEntriesTxt(GlobalState, ExecutionOptions)" />.
/// </summary>
public class LicenseDetailsType
{
  /// <summary>
  /// Indica que <see cref="LicenseDetailsEntry" /> contiene información general sobre la licencia.
  /// </summary>
  public const string
    General = "General";

  /// <summary>
  /// Indica que <see cref="LicenseDetailsEntry" /> contiene información sobre el licenciatario.
  /// </summary>
  public const string
    Licensee = "Licensee";

  /// <summary>
  /// Indica que <see cref="LicenseDetailsEntry" /> contiene información sobre el licenciador.
  /// </summary>
  public const string
    Licensor = "Licensor";

  /// <summary>
  /// Indica que <see cref="LicenseDetailsEntry" /> contiene información sobre limitaciones.
  /// </summary>
  public const string
    Limitation = "Limitation";

  /// <summary>
  /// Indica que <see cref="LicenseDetailsEntry" /> contiene información sobre el producto.
  /// </summary>
  public const string
    Product = "Product";

  /// <summary>
  /// Indica que <see cref="LicenseDetailsEntry" /> contiene información sobre el emissor de la licencia.
  /// </summary>
  public const string
    Provider = "Provider";

  /// <summary>
  /// Indica que <see cref="LicenseDetailsEntry" /> contiene información sobre la tecnología Draritix .Sql.
  /// </summary>
  public const string
    DraritixSql = "DraritixSql";

  /// <summary>
  /// Indica que <see cref="LicenseDetailsEntry" /> contiene información sobre varios detalles adicionales.
  /// </summary>
  public const string
    Various = "Various";

  /// <summary>
  /// Indica que <see cref="LicenseDetailsEntry" /> contiene información sobre las funciones construídas que se pueden aprovechar con Draritix .Sql.
  /// </summary>
  public const string UDF = "UDF";

  /// <summary>
  /// Indica la restricción sobre paises donde usar los aspectos del sistema.
  /// </summary>
  public const string Country = "Country";
}
