using System;
using System.Collections.Generic;
using System.Linq;
using Draritix.Cloud.Shared;

namespace Draritix.Cloud.Shared.Models;

/// <summary>
/// The texts of an application and their caption in the administration.
/// </summary>
public sealed class ApplicationTextField
{
    /// <summary>
    /// Code of the text, one of <see cref="ApplicationTextFieldCodes"/>.
    /// </summary>
    public string Code { get; init; } = string.Empty;

    /// <summary>
    /// Caption shown for the text.
    /// </summary>
    public Func<Basics.GlobalState, Basics.ExecutionOptions, string> Label { get; init; } = (_, _) => string.Empty;

    /// <summary>
    /// Maximum length of the text, in characters.
    /// </summary>
    public int MaximumLength { get; init; }

    /// <summary>
    /// Number of text lines shown for editing.
    /// </summary>
    public int Rows { get; init; }

    /// <summary>
    /// Whether a text has to be added.
    /// </summary>
    public bool Required { get; init; }

    /// <summary>
    /// Explanation below the edit box, such as what happens when nothing is translated.
    /// </summary>
    public Func<Basics.GlobalState, Basics.ExecutionOptions, string>? Hint { get; init; }

    /// <summary>
    /// The text of the application used when a language has no translation, where there is an
    /// equivalent on the application.
    /// </summary>
    public Func<ApplicationModel, string?>? Fallback { get; init; }

    /// <summary>
    /// Sets the text on the form used to add an application.
    /// </summary>
    public Action<StoreApplicationModel, string?>? ApplyToStore { get; init; }
}

/// <summary>
/// The texts of an application, used by the administration and by the functions that read or save
/// them, so that order and maximum lengths agree.
/// </summary>
public static class ApplicationTextFields
{
    /// <summary>
    /// The texts of an application.
    /// </summary>
    public static IReadOnlyList<ApplicationTextField> Application { get; } = new List<ApplicationTextField>
    {
        new()
        {
            // The order of this list is the order the texts are shown and handled in. NAME,
            // TAGLINE and DESCRIPTION have no Fallback, so a language without a text for them gets
            // nothing from the application through this list. Rows left unset stay 0.
            Code = "NAME",
            Label = DefaultCloudTranslations.fenladex_cloud_appstore_name,
            MaximumLength = 250,
            Required = true,
            ApplyToStore = (a, v) => a.Name = v
        },
        new()
        {
            Code = "TAGLINE",
            Label = DefaultCloudTranslations.fenladex_cloud_appstore_tagline,
            Hint = DefaultCloudTranslations.fenladex_cloud_appstore_tagline_hint,
            MaximumLength = 140,
            ApplyToStore = (a, v) => a.Tagline = v
        },
        new()
        {
            Code = "DESCRIPTION",
            Label = DefaultCloudTranslations.fenladex_cloud_appstore_description,
            MaximumLength = 4000,
            Rows = 7,
            ApplyToStore = (a, v) => a.Description = v
        },
        new()
        {
            Code = "PRICING_MODEL",
            Label = DefaultCloudTranslations.fenladex_cloud_application_pricing_model,
            Hint = DefaultCloudTranslations.fenladex_cloud_appstore_translation_fallback_tip,
            Fallback = (a) => a.PricingModel,
            MaximumLength = 4000,
            Rows = 2,
            ApplyToStore = (a, v) => a.PricingModel = v
        },
        new()
        {
            Code = "DATA_USAGE_DESCRIPTION",
            Label = DefaultCloudTranslations.fenladex_cloud_appstore_data_usage,
            Hint = DefaultCloudTranslations.fenladex_cloud_appstore_translation_fallback_tip,
            Fallback = (a) => a.DataUsageDescription,
            MaximumLength = 4000,
            Rows = 3,
            ApplyToStore = (a, v) => a.DataUsageDescription = v
        },
        new()
        {
            Code = "DATA_LOCATION",
            Label = DefaultCloudTranslations.fenladex_cloud_appstore_data_location,
            Hint = DefaultCloudTranslations.fenladex_cloud_appstore_translation_fallback_tip,
            Fallback = (a) => a.DataLocation,
            MaximumLength = 100,
            ApplyToStore = (a, v) => a.DataLocation = v
        }
    };

    /// <summary>
    /// Text field by code.
    /// </summary>
    /// <param name="code">Code of the text field.</param>
    /// <returns>Matching text field or <c>null</c>.</returns>
    public static ApplicationTextField? Find(string code)
    {
        // The match is ordinal and case sensitive. The first field with the code wins, so codes in
        // the list must stay unique. An unknown or null code gives null.
        return Application.FirstOrDefault(a => string.Equals(a.Code, code, StringComparison.Ordinal));
    }
}
