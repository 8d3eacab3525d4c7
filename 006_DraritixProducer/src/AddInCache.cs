/*
 * Holds one producer add-in's record: its name, raw bytes and checksum are written by XML
 * serialization, while the origin, loaded assembly, file name, add-in instance and initialized
 * flag carry [XmlIgnore] and so are not saved. The full constructor sets the origin, then the
 * assembly through SetAssembly, then the add-in instance.
 */
using Draritix.Basics;
using System;
using System.Reflection;
using System.Xml.Serialization;
// ReSharper disable SwitchStatementMissingSomeEnumCasesNoDefault
// ReSharper disable LocalizableElement
#pragma warning disable 1591
namespace Draritix.Producer;

[Serializable]
public class AddInCache
{
  /// <summary>
  /// XmlSerializer needs a public parameterless constructor to create instances when reading XML;
  /// every field keeps its default here.
  /// </summary>
  public AddInCache()
  {

  }

  public AddInCache(
    GlobalState                                              owner
    , ExecutionOptions                                       executionOptions
    , object                                                 origin
    , Assembly                                               assembly
    , IProducerAddIn                                         addin)
  {
    Origin = origin;
    // Going through SetAssembly rather than the property also passes the assembly to
    // AssemblyInfo.InfoToTrace.
    SetAssembly(owner, executionOptions, assembly);
    AddIn  = addin;
  }

  private object _origin;

  [XmlIgnore]
  public object Origin
  {
    get => _origin;
    set => _origin = value;
  }

  private Assembly _assembly;
  [XmlIgnore]
  public Assembly Assembly
  {
    get => _assembly;
    set => _assembly = value;
  }
  
  /// <summary>
  /// Assigning the Assembly property directly stores the value without this trace call.
  /// </summary>
  public void SetAssembly(GlobalState owner, ExecutionOptions executionOptions, Assembly value)
  {
    Assembly = value;
    AssemblyInfo.InfoToTrace(owner, executionOptions, Assembly);
  }

  private string _name;
  public string Name
  {
    get => _name;
    set => _name = value;
  }

  private byte[] _bytes;
  public byte[] Bytes
  {
    get => _bytes;
    set => _bytes = value;
  }

  private string _actualChecksum;
  public string Checksum
  {
    get => _actualChecksum;
    set => _actualChecksum = value;
  }

  private string _fileName;

  [XmlIgnore]
  public string FileName
  {
    get => _fileName;
    set => _fileName = value;
  }

  private IProducerAddIn _producerAddIn;
  [XmlIgnore]
  public IProducerAddIn AddIn
  {
    get => _producerAddIn;
    set => _producerAddIn = value;
  }

  private bool _isInitialized;
  [XmlIgnore]
  public bool IsInitialized
  {
    get => _isInitialized;
    set => _isInitialized = value;
  }
}
