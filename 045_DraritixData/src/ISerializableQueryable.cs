/*
 * Lets a queryable report and set whether it has been loaded.
 */
using System.Linq.Expressions;
using System.Text.Json;
using System.Text.Json.Serialization;


namespace Draritix.Data;


public interface ISerializableQueryable
{
  bool IsLoaded();

  void SetLoaded(bool loaded);
}
