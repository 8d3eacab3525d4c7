/*
 * Describes one custom attribute definition as read from JSON: its identity, type codes, required
 * and read-only flags, a visibility flag per document kind, dropdown values and who created or
 * last changed it. Each property carries both attribute sets with the same camelCase key, so
 * Newtonsoft.Json and System.Text.Json fill it alike. The creating and updating users are nested
 * ActingUser objects, and ToString calls their own ToString to build one text line.
 */
namespace Draritix.Data.Providers.Bouw7.CustomAttributes;

using Newtonsoft.Json;
using System;
using Text = System.Text.Json.Serialization;
using Object = System.Object;
using System.Text;

public class Item
{
    [JsonProperty("id")]
    [Text.JsonPropertyName("id")]
    public int? Id { get; set; }

    [JsonProperty("name")]
    [Text.JsonPropertyName("name")]
    public string Name { get; set; }

    [JsonProperty("propertyName")]
    [Text.JsonPropertyName("propertyName")]
    public string PropertyName { get; set; }

    /// <summary>
    /// Type and OwnerType are kept as raw numbers; nothing here maps them to names.
    /// </summary>
    [JsonProperty("type")]
    [Text.JsonPropertyName("type")]
    public int? Type { get; set; }

    [JsonProperty("ownerType")]
    [Text.JsonPropertyName("ownerType")]
    public int? OwnerType { get; set; }

    /// <summary>
    /// All flags are bool?, so a key that is absent or null stays null rather than false, letting
    /// callers tell "not sent" apart from false.
    /// </summary>
    [JsonProperty("isRequired")]
    [Text.JsonPropertyName("isRequired")]
    public bool? IsRequired { get; set; }

    [JsonProperty("isReadOnly")]
    [Text.JsonPropertyName("isReadOnly")]
    public bool? IsReadOnly { get; set; }

    [JsonProperty("isVisibleOnInvoice")]
    [Text.JsonPropertyName("isVisibleOnInvoice")]
    public bool? IsVisibleOnInvoice { get; set; }

    [JsonProperty("isVisibleOnCompletion")]
    [Text.JsonPropertyName("isVisibleOnCompletion")]
    public bool? IsVisibleOnCompletion { get; set; }

    [JsonProperty("isVisibleOnHourRegister")]
    [Text.JsonPropertyName("isVisibleOnHourRegister")]
    public bool? IsVisibleOnHourRegister { get; set; }

    [JsonProperty("isVisibleOnDelivery")]
    [Text.JsonPropertyName("isVisibleOnDelivery")]
    public bool? IsVisibleOnDelivery { get; set; }

    [JsonProperty("isVisibleOnExtraWork")]
    [Text.JsonPropertyName("isVisibleOnExtraWork")]
    public bool? IsVisibleOnExtraWork { get; set; }

    [JsonProperty("isVisibleOnGarbage")]
    [Text.JsonPropertyName("isVisibleOnGarbage")]
    public bool? IsVisibleOnGarbage { get; set; }

    [JsonProperty("isVisibleOnMaterial")]
    [Text.JsonPropertyName("isVisibleOnMaterial")]
    public bool? IsVisibleOnMaterial { get; set; }

    [JsonProperty("isVisibleOnOutsourcing")]
    [Text.JsonPropertyName("isVisibleOnOutsourcing")]
    public bool? IsVisibleOnOutsourcing { get; set; }

    [JsonProperty("isVisibleOnCheckoutDocument")]
    [Text.JsonPropertyName("isVisibleOnCheckoutDocument")]
    public bool? IsVisibleOnCheckoutDocument { get; set; }

    [JsonProperty("isVisibleOnQhse")]
    [Text.JsonPropertyName("isVisibleOnQhse")]
    public bool? IsVisibleOnQhse { get; set; }

    [JsonProperty("isVisibleOnContract")]
    [Text.JsonPropertyName("isVisibleOnContract")]
    public bool? IsVisibleOnContract { get; set; }

    /// <summary>
    /// Typed object because its JSON shape is not fixed here; Newtonsoft.Json fills it with a
    /// JToken and System.Text.Json with a JsonElement, so code reading it depends on which
    /// serializer was used.
    /// </summary>
    [JsonProperty("dropdownValues")]
    [Text.JsonPropertyName("dropdownValues")]
    public object DropdownValues { get; set; }

    [JsonProperty("createdBy")]
    [Text.JsonPropertyName("createdBy")]
    public ActingUser CreatedBy { get; set; }

    [JsonProperty("createdAt")]
    [Text.JsonPropertyName("createdAt")]
    public DateTime? CreatedAt { get; set; }

    [JsonProperty("updatedBy")]
    [Text.JsonPropertyName("updatedBy")]
    public ActingUser UpdatedBy { get; set; }

    [JsonProperty("updatedAt")]
    [Text.JsonPropertyName("updatedAt")]
    public DateTime? UpdatedAt { get; set; }

    public
    override
    string
    ToString ()
    {
        // The 256 capacity is only a starting size; the builder grows for longer names.
        StringBuilder
            sb =
                new
                    StringBuilder
                    ( 256
                    );

        sb.Append (Id);
        sb.Append (": owner type ");
        sb.Append (OwnerType);
        sb.Append (", type ");

        sb.Append (Type);
        sb.Append (", name ");
        sb.Append (Name);
        sb.Append (", property name ");
        sb.Append (PropertyName);

        sb.Append (", read-only ");
        // Null nullable values append nothing, so an attribute with no flags gives ", read-only ,
        // required ", while true appends "True".
        sb.Append (IsReadOnly);
        sb.Append (", required ");
        sb.Append (IsRequired);

        sb.Append (", created by ");
        // The null-conditional call turns a missing user into a null string, which Append skips,
        // instead of throwing.
        sb.Append (CreatedBy?.ToString ());
        sb.Append (" at ");
        // The date is boxed and formatted by DateTime.ToString with the current culture, so the
        // text can differ between machines.
        sb.Append (CreatedAt);

        sb.Append (", updated by ");
        sb.Append (UpdatedBy?.ToString ());
        sb.Append (" at ");
        sb.Append (UpdatedAt);

        return sb.ToString ();
    }
} // Item
