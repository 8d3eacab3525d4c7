/*
 * Memoizes module models in two separate thread-safe maps, by code and by id; an entry stored
 * under one key is not visible under the other.
 */
using System;
using System.Collections.Concurrent;
using Draritix.Basics;
using Draritix.Cloud.Shared.Models;

namespace Draritix.Cloud.Shared;
public class DraritixCloudServerCache
{
  private ConcurrentDictionary<string, ApplicationModuleModel> _cacheModuleByCode = new ();
  private ConcurrentDictionary<Guid, ApplicationModuleModel> _cacheModuleByUid = new ();
  
  public ApplicationModuleModel? GetOrAddModuleByCode(GlobalState owner, ExecutionOptions? executionOptions, string moduleCode, Func<ApplicationModuleModel?> creator)
  {
    // Concurrent first calls may each run creator, but only one result is kept; a null result is
    // cached too.
    return _cacheModuleByCode.GetOrAdd(moduleCode, _ => creator());    
  }

  public ApplicationModuleModel? GetOrAddModuleByUid(GlobalState owner, ExecutionOptions? executionOptions, Guid moduleUid, Func<ApplicationModuleModel?> creator)
  {
    return _cacheModuleByUid.GetOrAdd(moduleUid, _ => creator());
  }
}
