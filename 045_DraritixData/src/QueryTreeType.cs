namespace Draritix.Data;


/// <summary>
/// The kind of statement a query tree stands for. The Internal* kinds mark uses inside the engine.
/// </summary>
public enum
  QueryTreeType
{
  CreateOrReplace,
  Synchronize,
  Multiple,
  Insert,
  Ddl,
  Psql,
  Select,
  InternalProcessor,
  InternalProvider,
  InternalTestcase,
  InternalOther
}
