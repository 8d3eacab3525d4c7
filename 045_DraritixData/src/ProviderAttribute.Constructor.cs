/*
 * Checks a provider attribute's definition and stores its settings. It then builds a tool tip and
 * applies the attribute's default value. Each check throws a DraritixSystemException with its own
 * code before any field is assigned, so a rejected definition leaves nothing half set. Omitted
 * optional settings get derived values: a resource label, a display order and a category from the
 * code. The default is read and passed to the setter last, so the setter runs on an attribute
 * whose settings are already in place.
 */
using System;
using System.Text;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// Construction of a typed provider attribute, with the same rules as <see cref="GenericProviderAttribute"/>.
/// </summary>
public partial class ProviderAttribute<T>
{
    /// <summary>
    /// Constructor. The default value, when the default getter gives one, is set through the setter.
    /// </summary>
    public ProviderAttribute(
        GlobalState owner,
        ExecutionOptions executionOptions,
        SqlExecutionStep sqlExecutionStep,
        Type definingType,
        string code,
        string label,
        string description,
        string explanation,
        Func<GlobalState, ExecutionOptions, SqlExecutionStep, T> defaultValueGetter,
        Func<GlobalState, ExecutionOptions, SqlExecutionStep, T> getter,
        Action<GlobalState, ExecutionOptions, SqlExecutionStep, T> setter,
        bool allowSetFromSetStatement = true,
        bool allowSetFromConnectionString = true,
        bool allowSetFromProviderFile = true,
        bool allowSetFromLogOn = false,
        ProviderAttributeValueDisplaySecurityLevel valueDisplaySecurityLevel = ProviderAttributeValueDisplaySecurityLevel.Show,
        string[] alternativeCodes = null,
        int? displayOrder = null,
        ProviderAttributeCategory category = null,
        bool includeInDraritixConnectionString = true,
        bool includeInDatabaseConnectionString = false,
        bool valueRevealsOsProperties = false,
        bool obsoleted = false,
        bool ignoreReset = false,
        ProviderAttributeValueKind valueKind = ProviderAttributeValueKind.Text,
        string[] allowedValues = null,
        bool required = false)
    {
        // The code is checked first because the later messages, the label resource name and the
        // derived category all use it.
        if (string.IsNullOrEmpty(code))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenpae035", "A code must be specified for a provider attribute.");
        }

        // An attribute that can be set on log on needs both a label and a display order, checked
        // here and in the next test.
        if (allowSetFromLogOn && string.IsNullOrEmpty(label))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenpae036", $"A label must be specified for the provider attribute '{code}' since it can be displayed on log on.");
        }

        if (allowSetFromLogOn && null == displayOrder)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenpae037", $"A display order must be specified for the provider attribute '{code}' since it can be displayed on log on.");
        }

        if (string.IsNullOrEmpty(description))
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenpae038", $"A description must be specified for the provider attribute '{code}'.");
        }

        // A setter is required as soon as any of the four sources may set the value. Only an
        // attribute closed to all of them may have none, and then no default is applied.
        if ((allowSetFromSetStatement || allowSetFromConnectionString || allowSetFromProviderFile || allowSetFromLogOn) && setter == null)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenpae039", $"A setter must be specified for the provider attribute '{code}'.");
        }

        // With both flags false, the value would reach neither the Draritix connection string nor
        // the database connection string, so this combination is rejected.
        if (!includeInDatabaseConnectionString && !includeInDraritixConnectionString)
        {
            throw new DraritixSystemException(owner, executionOptions, "itgenpae041", $"The value of the provider attribute '{code}' must be applied to at least either to the Draritix driver or backing database driver.");
        }

        _code = code;
        // Without a label, a resource key is built from the code with hyphens turned into
        // underscores. For example, the code "fetch-size" gives
        // "{res:fenladex_provider_attribute_fetch_size}".
        _label = string.IsNullOrEmpty(label) ? "{res:fenladex_provider_attribute_" + code.Replace('-', '_') + "}" : label;
        _description = description;
        _explanation = explanation;
        _providerAttributeDefaultGetter = defaultValueGetter;
        _providerAttributeGetter = getter;
        _providerAttributeSetter = setter;
        _allowSetFromSetStatement = allowSetFromSetStatement;
        _allowSetFromConnectionString = allowSetFromConnectionString;
        _allowSetFromProviderFile = allowSetFromProviderFile;
        AllowSetFromLogOn = allowSetFromLogOn;
        _valueDisplaySecurityLevel = valueDisplaySecurityLevel;
        _alternativeCodes = alternativeCodes;
        // A missing display order becomes int.MaxValue, which no given display order exceeds.
        _displayOrder = displayOrder.GetValueOrDefault(int.MaxValue);
        // A category given by the caller wins. Otherwise it is looked up from the code.
        Category = category ?? ProviderAttributeCategories.GetCategoryFromCode(code);
        IncludeInDatabaseConnectionString = includeInDatabaseConnectionString;
        IncludeInDraritixConnectionString = includeInDraritixConnectionString;
        DefiningType = definingType;
        _type = typeof(T);
        ValueRevealsOsProperties = valueRevealsOsProperties;
        Obsoleted = obsoleted;
        _ignoreResetToDefault = ignoreReset;
        _valueKind = valueKind;
        _allowedValues = allowedValues;
        _required = required;

        // The tool tip is the description, followed by the explanation on a new line when there is
        // one.
        var toolTip = new StringBuilder(description);

        if (!string.IsNullOrEmpty(explanation))
        {
            toolTip.AppendLine();
            toolTip.Append(explanation);
        }

        _toolTip = toolTip.ToString();

        // The default is read only when a setter can apply it. A null default is still stored as
        // the default, but it is not passed to the setter.
        if (setter != null && defaultValueGetter != null)
        {
            T defaultValue = defaultValueGetter.Invoke(owner, executionOptions, sqlExecutionStep);
            _defaultValue = defaultValue;

            if (defaultValue != null)
            {
                setter.Invoke(owner, executionOptions, sqlExecutionStep, defaultValue);
            }
        }

        // Set last, after the default has been applied, so the attribute starts out marked as
        // holding its initial value.
        Origin = ProviderAttributeNewValueOrigin.InitialValue;
    }
}
