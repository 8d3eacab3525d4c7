/*
 * Pairs a label with one list of items. Each constructor overload fills one of the four lists and
 * leaves the other three null. Callers must check which property is non-null before iterating.
 */
using Draritix.Data;
using Draritix.Sql;
using System.Collections.Generic;
using System.Linq;

namespace Draritix.Producer.Windows.Forms
{
  public sealed class ObjectGroup
  {
    private readonly string _label;
    private readonly IReadOnlyList<ObjectDefinition> _objectDefinitions;
    private readonly IReadOnlyList<IDmlObjectSpec> _objectSpecifications;
    private readonly IReadOnlyList<PredefinedPackage> _predefinedPackages;
    private readonly IReadOnlyList<NativeRoutine> _nativeRoutines;

    public ObjectGroup(string label,
                             IEnumerable<ObjectDefinition> objectDefinitions)
    {
      _label = label;
      // ToArray copies the sequence at construction, so later changes to the source do not show in
      // the group. A null sequence makes ToArray throw ArgumentNullException.
      _objectDefinitions = objectDefinitions.ToArray();
    }

    public ObjectGroup(string label,
                             IEnumerable<IDmlObjectSpec> objectSpecifications)
    {
      _label = label;
      _objectSpecifications = objectSpecifications.ToArray();
    }

    public ObjectGroup(string label,
                             IEnumerable<PredefinedPackage> predefinedPackages)
    {
      _label = label;
      _predefinedPackages = predefinedPackages.ToArray();
    }

    public ObjectGroup(string label,
                             IEnumerable<NativeRoutine> nativeRoutines)
    {
      _label = label;
      _nativeRoutines = nativeRoutines.ToArray();
    }

    /// <summary>
    /// The properties return the stored arrays typed as read-only lists. The label is not checked
    /// and may be null.
    /// </summary>
    public string Label => _label;
    public IReadOnlyList<ObjectDefinition> ObjectDefinitions => _objectDefinitions;
    public IReadOnlyList<IDmlObjectSpec> ObjectSpecifications => _objectSpecifications;
    public IReadOnlyList<PredefinedPackage> PredefinedPackages => _predefinedPackages;
    public IReadOnlyList<NativeRoutine> NativeRoutines => _nativeRoutines;
  }
}
