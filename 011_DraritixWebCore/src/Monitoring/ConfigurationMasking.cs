using System;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Serialization.Metadata;

namespace Draritix.Web.Core.Monitoring;

/// <summary>
/// Masks an administration configuration record into a safe JSON serialization: a non-empty secret becomes
/// "***". Used by the central monitoring server for the per-node settings snapshot the engine builds
/// and pushes.
/// </summary>
public static class ConfigurationMasking {
  private const string SecretPlaceholder = "***";

  /// <summary>
  /// An empty or null secret maps to an empty string, so an unset secret stays visibly blank rather
  /// than masked.
  /// </summary>
  public static string Masked(string secret) {
    return string.IsNullOrEmpty(secret) ? string.Empty : SecretPlaceholder;
  }

  /// <summary>
  /// Serializes <paramref name="value"/> exactly like <see cref="JsonSerializer.Serialize(object?, Type, JsonSerializerOptions?)"/>,
  /// except every property <paramref name="isSecret"/> is true for comes out masked (a non-empty string as "***",
  /// an empty/null string as null, any other type left out) instead of its real value. Driven by a
  /// type info modifier added to the options' <see cref="IJsonTypeInfoResolver"/> (or the default resolver when none is set).
  /// </summary>
  public static string SerializeMasked(
    object? value,
    JsonSerializerOptions options,
    Func<PropertyInfo, bool>? isSecret = null) {
    ArgumentNullException.ThrowIfNull(options);

    // Without a predicate, the admin configuration page's secret rule decides which properties are
    // masked.
    var secretToMask = isSecret ?? AdminConfigurationPage.IsSecret;

    // Copying the options keeps the caller's instance untouched, and the modifier wraps the
    // existing resolver so its contracts stay in force.
    JsonSerializerOptions maskedOptions = new(options) {
      TypeInfoResolver = options.TypeInfoResolver is null ? new DefaultJsonTypeInfoResolver().WithAddedModifier(typeInfo => MaskSecrets(typeInfo, secretToMask)) : options.TypeInfoResolver.WithAddedModifier(typeInfo => MaskSecrets(typeInfo, secretToMask))
    };

    // The runtime type is passed so properties of a derived value are masked too; a null value
    // serializes as object.
    return JsonSerializer.Serialize(
      value,
      value?.GetType() ?? typeof(object),
      maskedOptions);
  }

  private static void MaskSecrets(JsonTypeInfo typeInfo, Func<PropertyInfo, bool> isSecret) {
    if (typeInfo.Kind != JsonTypeInfoKind.Object) {
      return;
    }

    foreach (var property in typeInfo.Properties) {
      // Only members backed by a PropertyInfo can be tested against isSecret; fields and other
      // members serialize unchanged.
      if (property.AttributeProvider is not PropertyInfo memberInfo) {
        continue;
      }

      if (!isSecret(memberInfo)) {
        continue;
      }

      var getter = property.Get;

      // A property with no getter has nothing to read, so it is left as the resolver built it.
      if (getter is null) {
        continue;
      }

      // Only a declared string type gets the placeholder; an object-typed property holding a
      // string is left out instead.
      if (property.PropertyType == typeof(string)) {
        // a non-empty string secret becomes "***", an empty/null one becomes null - done in place, never needs a
        // ShouldSerialize change, only the value serialized logic needs swapping
        property.Get = target => getter(target) is string value && !string.IsNullOrEmpty(value)
          ? SecretPlaceholder
          : null;
      } else {
        // any other value type - simply not serialized at all
        property.ShouldSerialize = (_, _) => false;
      }
    }
  }
}
