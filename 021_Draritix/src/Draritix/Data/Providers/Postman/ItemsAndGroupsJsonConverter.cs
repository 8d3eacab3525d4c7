/*
 * Reads a JSON array of mixed entries into one ItemsAndGroups holder, sorting each element into
 * its Items or ItemGroups list. An element with a "request" key is deserialized as an Item, and
 * otherwise one with an "item" key as an ItemGroup, both through the supplied serializer. Any
 * other element, a null result or a top-level token that is not an array throws a
 * DraritixSystemException with its own code. JSON null yields null, and writing always throws.
 */
using Draritix.Basics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using System;

namespace Draritix.Data.Providers.Postman;

/// <summary>
/// Hybrid converter both for Item and ItemGroup.
/// </summary>
public class ItemsAndGroupsJsonConverter
  : JsonConverter
{
  private static readonly GlobalState globalState = GlobalState.ForAuto(nameof(ItemsAndGroupsJsonConverter), "_owner");

  private static ExecutionOptions? executionOptions;

  private static ExecutionOptions DefaultExecutionOptions
  {
    get
    {
      return ExecutionOptions.GetDefaultExecutionOptionsWithoutWaiting(globalState, ref executionOptions, "_executionOptions");
    }
  }

  public override bool CanConvert(Type objectType)
  {
    // Accepts any type, so the converter should only be applied to members meant to hold items and
    // groups.
    return true;
  }

  public override object? ReadJson(JsonReader reader, Type objectType, object? existingValue, JsonSerializer serializer)
  {
    var jToken = JToken.Load(reader);

    if (jToken.Type == JTokenType.Null)
    {
      return null;
    }

    // Created before the type check, so an empty array [] returns an instance with both lists
    // empty.
    var itemsAndGroups = new ItemsAndGroups();

    if (jToken.Type == JTokenType.Array)
    {
      foreach (var jTokenChild in jToken)
      {
        // "request" is tested first, so an element that has both "request" and "item" is treated
        // as an Item.
        if (jTokenChild["request"] != null)
        {
          // Passing the serializer keeps its settings and converters in effect for the element's
          // own members.
          var item = jTokenChild.ToObject<Item>(serializer);

          if (item != null)
          {
            itemsAndGroups.Items.Add(item);
          }
          else
          {
            throw new DraritixSystemException(globalState, DefaultExecutionOptions, "itgenpdr003", "Null item not supported.");
          }
        }
        else if (jTokenChild["item"] != null)
        {
          // Items and groups go into separate lists, so each list keeps its own array order but
          // their interleaving in the source array is lost.
          var itemGroup = jTokenChild.ToObject<ItemGroup>(serializer);

          if (itemGroup != null)
          {
            itemsAndGroups.ItemGroups.Add(itemGroup);
          }
          else
          {
            throw new DraritixSystemException(globalState, DefaultExecutionOptions, "itgenpdr021", "Unsupported condition.");
          }
        }
        else
        {
          // Reached by an element with neither key, for example {"name":"x"}.
          throw new DraritixSystemException(globalState, DefaultExecutionOptions, "itgenpdr020", "Unsupported condition.");
        }
      }
    }
    else
    {
      // A top-level object, for example, reports 'Object' in the message.
      throw new DraritixSystemException(globalState, DefaultExecutionOptions, "itgenpdr002", $"Token type '{jToken.Type}' not supported.");
    }

    return itemsAndGroups;
  }

  public override void WriteJson(JsonWriter writer, object? value, JsonSerializer serializer)
  {
    throw new DraritixSystemException(globalState, DefaultExecutionOptions, "itgenpdr004", "Write JSON not supported.");
  }
}
