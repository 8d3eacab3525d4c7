namespace Draritix.Data;

/// <summary>
/// List of object definitions that keeps a comparer for table names.
/// </summary>
public class XmlDataContainerMetadata : List<XmlObjectDefinition>
{
  /// <summary>
  /// Ordinal, case-sensitive, unless the three-argument constructor supplies another comparer.
  /// </summary>
  private StringComparer _stringComparer;

  /// <summary>
  /// Initializes a new instance of the <see cref="XmlDataContainerMetadata"/> class.
  /// </summary>
  public XmlDataContainerMetadata() : this(0)
  { }

  /// <summary>
  /// Initializes a new instance of the <see cref="XmlDataContainerMetadata"/> class.
  /// </summary>
  /// <param name="capacity">Projected capacity.</param>
  public XmlDataContainerMetadata(int capacity) : this(
    capacity,
    StringComparer.Ordinal)
  { }

  /// <summary>
  /// Initializes a new instance of the <see cref="XmlDataContainerMetadata"/> class.
  /// </summary>
  /// <param name="capacity">Projected capacity.</param>
  /// <param name="stringComparer">String comparer to use to compare table names.</param>
  public XmlDataContainerMetadata(int capacity, StringComparer stringComparer)
    : base(capacity)
  {
    _stringComparer = stringComparer;
  }
}
