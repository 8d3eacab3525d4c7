namespace Draritix.Basics;

/// <summary>
/// Entrada de detalle de la licencia.
/// </summary>
public sealed class LicenseDetailsEntry
{
  private bool _displayToUser;
  private string _type;
  private string _name;
  private object _value;
  private string _translatableName;

  /// <summary>
  /// Entrada desde la licencia.
  /// </summary>
  /// <param name="type">Cambios o detalles del cambio.</param>
  /// <param name="name">Qué se cambia o qué.</param>
  /// <param name="translatableName">Usada para resolver líneas a través de tabelas de traducción.</param>
  /// <param name="value">Valor nuevo o qué.</param>
  /// <param name="displayToUser"><c>true</c> para desplegar al usuario, <c>false</c> si no.</param>
  public LicenseDetailsEntry(string type, string name, string translatableName, object value, bool displayToUser = true)
  {
    Type = type;
    Name = name;
    DisplayToUser = displayToUser;

    // An empty or null translatable name falls back to the plain name, so TranslatableName is null
    // only when name is null too.
    if (string.IsNullOrEmpty(translatableName))
    {
      TranslatableName = name;
    }
    else
    {
      TranslatableName = translatableName;
    }

    // Value may be null, a bool, a string or any other object; the text report renders null as
    // not-applicable and other types through their own formatting.
    Value = value;
  }

  /// <summary>
  /// <c>true</c> para desplegar al usuario, <c>false</c> si no.
  /// </summary>
  public bool DisplayToUser
  {
    get => _displayToUser;

    private set => _displayToUser = value;
  }

  /// <summary>
  /// Tipo de detalle de la licencia.
  /// </summary>
  public string
    Type
  {
    get => _type;

    private set => _type = value;
  }

  /// <summary>
  /// Nombre del detalle de la licencia.
  /// </summary>
  public string
    Name
  {
    get => _name;

    private set => _name = value;
  }

  /// <summary>
  /// Valor del detalle de la licencia.
  /// </summary>
  public object
    Value
  {
    get => _value;

    private set => _value = value;
  }

  /// <summary>
  /// Nombre del detalle de la licencia que sirve para buscar en una tabela de Traducciones el valor, i.e., "fenladex_license_module_001".
  /// </summary>
  public string
    TranslatableName
  {
    get => _translatableName;

    private set => _translatableName = value;
  }

  /// <summary>
  /// Construye cadena desplegable de la entrada.
  /// </summary>
  /// <returns>Cadena formateada legible de la entrada.</returns>
  public override string ToString()
  {
    // Debug form only; the user-facing report builds its own lines and does not call this.
    return $"{Name}: {Value} (display {DisplayToUser})";
  }
}
