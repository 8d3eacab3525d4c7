/*
 * Reads Postman collection JSON into the provider's model types through Newtonsoft.Json converters
 * that accept more than one shape for the same value. Each converter first loads the whole token
 * and returns null for a JSON null. It then branches on the token's type. The items-and-groups
 * converter sorts an array into leaf items and nested groups. The description and request
 * converters expand a bare string into a full object. Any shape that is not recognised raises
 * DraritixSystemException with a short code.
 */
using System;
using Draritix.Basics;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Postman
{
    public partial class ItemsAndGroupsJsonConverter : JsonConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            // Loading the token consumes the reader's whole current value, so its shape can be
            // inspected before a target type is chosen.
            JToken jsonToken = JToken.Load(reader);

            if (jsonToken.Type == JTokenType.Null)
            {
                return null;
            }

            ItemsAndGroups itemsAndGroups = new ItemsAndGroups();

            // Only an array is accepted here; an object or a string falls through to the
            // itgenpdr002 exception.
            if (jsonToken.Type == JTokenType.Array)
            {
                foreach (var element in ((JArray)jsonToken))
                {
                    // Elements are classified by which key is present, and "request" is checked
                    // first, so an element with both keys becomes an Item. For example,
                    // {"name":"a","request":"x"} gives an Item, {"name":"g","item":[]} gives an
                    // ItemGroup, and {"name":"n"} throws itgenpdr020.
                    if (element["request"] != null)
                    {
                        // Passing the serializer keeps the caller's settings and registered
                        // converters for the nested conversion.
                        var item = element.ToObject<Item>(serializer);

                        if (item != null)
                        {
                            itemsAndGroups.Items.Add(item);
                        }
                        else
                        {
                            throw new DraritixSystemException("itgenpdr003", "Null item not supported.");
                        }
                    }
                    else if (element["item"] != null)
                    {
                        var itemGroup = element.ToObject<ItemGroup>(serializer);

                        if (itemGroup != null)
                        {
                            itemsAndGroups.ItemGroups.Add(itemGroup);
                        }
                        else
                        {
                            throw new DraritixSystemException("itgenpdr021", "Unsupported condition.");
                        }
                    }
                    else
                    {
                        throw new DraritixSystemException("itgenpdr020", "Unsupported condition.");
                    }
                }
            }
            else
            {
                throw new DraritixSystemException("itgenpdr002", $"Token type '{jsonToken.Type}' not supported.");
            }

            return itemsAndGroups;
        }
    }

    public partial class DescriptionConverter : JsonConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JToken jsonToken = JToken.Load(    reader);

            if (jsonToken.Type == JTokenType.Null)
            {
                return null;
            }

            Description description;

            // A bare string such as "Notes" becomes a Description with only Content set, so Type
            // and Version keep their defaults.
            if (jsonToken.Type == JTokenType.String)
            {
                description = new Description
                {
                    Content = jsonToken.ToObject<string>()
                };
            }
            else
            {
                if (jsonToken.Type == JTokenType.Object)
                {
                    // Each field is optional, because the ?. operator turns a missing key into
                    // null instead of throwing.
                    string? descriptionContent = jsonToken["content"]?.ToObject<string>();
                    string? descriptionType    = jsonToken   ["type"]?.ToObject<string>();
                    string? descriptionVersion = jsonToken["version"]?.ToObject<string>();

                    description = new Description
                    {
                        Content = descriptionContent,
                        Type    = descriptionType,
                        Version = descriptionVersion
                    };
                }
                else
                {
                    throw new DraritixSystemException("itgenpdr019", "Unsupported condition.");
                }
            }

            return description;
        }
    }

    public partial class RequestJsonConverter : JsonConverter
    {
        public override object ReadJson(JsonReader reader, Type objectType, object existingValue, JsonSerializer serializer)
        {
            JToken jsonToken = JToken.Load(reader);

            if (jsonToken.Type == JTokenType.Null)
            {
                return null;
            }

            Request request;

            // A bare string is taken as the URL of a GET request. For example, "api/users" gives
            // Url.Raw "api/users" with Method "GET".
            if (jsonToken.Type == JTokenType.String)
            {
                string url = jsonToken.ToObject<string>();

                if (!string.IsNullOrEmpty(url))
                {
                    request = new Request
                    {
                        Url    = new Url
                        {
                            Raw    = url
                        },
                        Method = "GET"
                    };
                }
                else
                {
                    // An empty string yields null instead of a request with an empty URL.
                    request = null;
                }
            }
            else
            {
                // ToObject is called here without the serializer, so the caller's settings and
                // converters are not passed to this conversion.
                request = jsonToken.ToObject<Request>();
            }

            return request;
        }
    }

    public partial class ItemsAndGroups
    {
        public override string ToString()
        {
            // The N0 format adds group separators and no decimals using the current culture. For
            // example, 3 groups and 1200 items gives "3 groups, 1,200 items." under an English
            // culture.
            return $"{ItemGroups.Count:N0} groups, {Items.Count:N0} items.";
        }
    }
}
