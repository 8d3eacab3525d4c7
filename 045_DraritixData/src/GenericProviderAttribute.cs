using System;
using System.Linq;
using System.Text;

using Draritix.Basics;



namespace Draritix.Data
{
    /// <summary>
    /// Provider attribute defined within one place.
    /// </summary>
    public class GenericProviderAttribute : IProviderAttribute
    {
        #region (Re)definition of properties

        #region Descriptive

        /// <summary>
        /// Unique code.
        /// </summary>
        public string Code
        {
            get
            {
                return this._code;
            }
        }

        /// <summary>
        /// User-friendly label.
        /// </summary>
        public string Label
        {
            get
            {
                return this._label;
            }
        }

        /// <summary>
        /// User-friendly description.
        /// </summary>
        public string Description
        {
            get
            {
                return this._description;
            }
        }

        /// <summary>
        /// Explanation of the provider attribute.
        /// </summary>
        public string Explanation
        {
            get
            {
                return this._explanation;
            }
        }

        /// <summary>
        /// User-friendly tool tip.
        /// </summary>
        public string ToolTip
        {
            get
            {
                return this._toolTip;
            }
        }

        /// <summary>
        /// Getter for the default value on reset or clean.
        /// </summary>
        public System.Func<Draritix.Basics.GlobalState, ExecutionOptions, SqlExecutionStep, object> DefaultValueGetter
        {
            get { return this._defaultValueGetter; }
        }

        /// <summary>
        /// Getter for the value.
        /// </summary>
        public System.Func<Draritix.Basics.GlobalState, ExecutionOptions, SqlExecutionStep, object> Getter
        {
            get { return this._getter; }
        }

        /// <summary>
        /// Whether the provider attribute should be ignored upon reset.
        /// </summary>
        public bool IgnoreReset
        {
            get { return this._ignoreReset; }
        }

        /// <summary>
        /// Setter for the value.
        /// </summary>
        public System.Action<Draritix.Basics.GlobalState, ExecutionOptions, SqlExecutionStep, object> Setter
        {
            get { return this._setter; }
        }

        /// <summary>
        /// Whether the provider attribute value might be set with a set statement.
        /// </summary>
        public bool AllowSetFromSetStatement
        {
            get { return this._allowSetFromSetStatement; }
        }

        /// <summary>
        /// Whether the provider attribute value might be set from a provider file.
        /// </summary>
        public bool AllowSetFromProviderFile
        {
            get { return this._allowSetFromProviderFile; }
        }

        /// <summary>
        /// Whether the provider attribute value might be set with a connection string.
        /// </summary>
        public bool AllowSetFromConnectionString
        {
            get { return this._allowSetFromConnectionString; }
        }

        /// <summary>
        /// Whether the user might change the provider attribute value on login.
        /// </summary>
        public bool AllowSetFromLogOn
        {
            get { return this._allowSetFromLogOn; }
            // AllowSetFromLogOn stays mutable after construction, unlike the other sources.
            // Enabling it later skips the label, display order and setter checks made in the
            // constructor.
            set { this._allowSetFromLogOn = value; }
        }

        /// <summary>
        /// How to display the value of the provider attribute to non-admins.
        /// </summary>
        public ProviderAttributeValueDisplaySecurityLevel ValueDisplaySecurityLevel
        {
            get { return this._valueDisplaySecurityLevel; }
        }

        /// <summary>
        /// Optional alternative codes, i.e. try these if the code is not known.
        /// </summary>
        public string[] AlternativeCodes
        {
            get { return this._alternativeCodes; }
        }

        /// <summary>
        /// Order in which the setting should be displayed on connecting in for example Spyder.
        /// </summary>
        public int DisplayOrder
        {
            get { return this._displayOrder; }
        }

        /// <summary>
        /// Categorisation of the provider attribute.
        /// </summary>
        public ProviderAttributeCategory Category
        {
            get { return this._category; }
            set { this._category = value; }
        }

        /// <summary>
        /// Defining type.
        /// </summary>
        public System.Type DefiningType
        {
            get { return this._definingType; }
            set { this._definingType = value; }
        }

        #endregion

        #region Typing

        /// <summary>
        /// The value type.
        /// </summary>
        public System.Type Type
        {
            get { return this._type; }
        }

        /// <summary>
        /// Kind of value.
        /// </summary>
        public ProviderAttributeValueKind ValueKind
        {
            get { return this._valueKind; }
        }

        /// <summary>
        /// Allowed values.
        /// </summary>
        public string[] AllowedValues
        {
            get { return this._allowedValues; }
        }

        /// <summary>
        /// Whether a value is required.
        /// </summary>
        public bool Required
        {
            get { return this._required; }
        }

        #endregion

        #region Applicability properties

        /// <summary>
        /// Whether the provider attribute has an effect on the backing database connectivity.
        /// </summary>
        public bool IncludeInDatabaseConnectionString
        {
            get { return this._includeInDatabaseConnectionString; }
            private set { this._includeInDatabaseConnectionString = value; }
        }

        /// <summary>
        /// Whether the provider attribute has an effect on the Draritix driver.
        /// </summary>
        public bool IncludeInDraritixConnectionString
        {
            get { return this._includeInDraritixConnectionString; }
            private set { this._includeInDraritixConnectionString = value; }
        }

        /// <summary>
        /// Whether the provider attribute value may be used to obtain information from read USB devices, process environment variables, local file system, ...
        ///
        /// This is used to stop Draritix Cloud service providers from harvesting this information.
        /// </summary>
        public bool ValueRevealsOsProperties
        {
            get { return this._valueRevealsOsProperties; }
            set { this._valueRevealsOsProperties = value; }
        }

        /// <summary>
        /// Whether the provider attribute is obsolete.
        /// </summary>
        public bool Obsoleted
        {
            get { return this._obsoleted; }
            set { this._obsoleted = value; }
        }

        /// <summary>
        /// Get all codes to the attribute, so Code and alternative codes.
        /// </summary>
        public string[] GetAllCodes()
        {
            // The code is always first, and alternatives follow in their given order without
            // removing duplicates. For example, code "a" with alternatives ["b", "c"] gives ["a",
            // "b", "c"].
            if (AlternativeCodes == null || AlternativeCodes.Length == 0)
            {
                return new string[] { Code };
            }
            else
            {
                string[] codes = new string[1 + AlternativeCodes.Length];
                int index = 0;

                codes[index++] = Code;

                foreach (string ai in AlternativeCodes)
                {
                    codes[index++] = ai;
                }

                return codes;
            }
        }

        #endregion

        #endregion

        #region Construction

        private readonly string _code;
        private readonly string _label;
        private readonly string _description;
        private readonly string _explanation;
        private readonly string _toolTip;
        private readonly System.Func<Draritix.Basics.GlobalState, ExecutionOptions, SqlExecutionStep, object> _defaultValueGetter;
        private readonly System.Func<Draritix.Basics.GlobalState, ExecutionOptions, SqlExecutionStep, object> _getter;
        private readonly bool _ignoreReset;
        private readonly System.Action<Draritix.Basics.GlobalState, ExecutionOptions, SqlExecutionStep, object> _setter;
        private readonly bool _allowSetFromSetStatement;
        private readonly bool _allowSetFromConnectionString;
        private readonly bool _allowSetFromProviderFile;
        private bool _allowSetFromLogOn;
        private readonly ProviderAttributeValueDisplaySecurityLevel _valueDisplaySecurityLevel;
        private readonly string[] _alternativeCodes;
        private readonly int _displayOrder;
        private ProviderAttributeCategory _category;
        private System.Type _definingType;
        private readonly System.Type _type;
        private readonly ProviderAttributeValueKind _valueKind;
        private readonly string[] _allowedValues;
        private readonly bool _required;
        private bool _includeInDatabaseConnectionString;
        private bool _includeInDraritixConnectionString;
        private bool _valueRevealsOsProperties;
        private bool _obsoleted;
        private ProviderAttributeNewValueOrigin _origin;
        private readonly object _defaultValue;

        /// <summary>
        /// Constructor.
        /// </summary>
        public GenericProviderAttribute(
            Draritix.Basics.GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            System.Type definingType,
            System.Type type,
            string code,
            string label,
            string description,
            string explanation,
            System.Func<Draritix.Basics.GlobalState, ExecutionOptions, SqlExecutionStep, object> defaultValueGetter,
            System.Func<Draritix.Basics.GlobalState, ExecutionOptions, SqlExecutionStep, object> getter,
            System.Action<Draritix.Basics.GlobalState, ExecutionOptions, SqlExecutionStep, object> setter,
            bool allowSetFromSetStatement,
            bool allowSetFromConnectionString,
            bool allowSetFromProviderFile,
            bool allowSetFromLogOn,
            ProviderAttributeValueDisplaySecurityLevel valueDisplaySecurityLevel,
            string[] alternativeCodes,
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
            if (string.IsNullOrEmpty(code))
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenpae035", "A code must be specified for a provider attribute.");
            }

            // Log on values are shown to the user, so they need a visible label and an explicit
            // display order. Other attributes fall back to a resource label and int.MaxValue,
            // which sorts them last.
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

            // Any settable source needs a setter. A read-only attribute, with all flags false, may
            // have a null setter, and later SetValue calls then fail at runtime.
            if ((allowSetFromSetStatement || allowSetFromConnectionString || allowSetFromProviderFile || allowSetFromLogOn) && setter == null)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenpae039", $"A setter must be specified for the provider attribute '{code}'.");
            }

            // At least one target must be chosen. The default, Draritix true and database false,
            // satisfies this.
            if (!includeInDatabaseConnectionString && !includeInDraritixConnectionString)
            {
                throw new DraritixSystemException(owner, executionOptions, "itgenpae041", $"The value of the provider attribute '{code}' must be applied to at least either to the Draritix driver or backing database driver.");
            }

            this._code = code;

            // With no label, a resource key is built from the code with hyphens replaced by
            // underscores. For example, code "max-rows" gives
            // "{res:fenladex_provider_attribute_max_rows}".
            if (string.IsNullOrEmpty(label))
            {
                // Note the reverse in fenladex_provider_attribute_.
                string labelCorrected = code?.Replace('-', '_');

                this._label = "{res:fenladex_provider_attribute_" + labelCorrected + "}";
            }
            else
            {
                this._label = label;
            }

            this._description = description;
            this._explanation = explanation;
            this._defaultValueGetter = defaultValueGetter;
            this._getter = getter;
            this._setter = setter;
            this._allowSetFromSetStatement = allowSetFromSetStatement;
            this._allowSetFromConnectionString = allowSetFromConnectionString;
            this._allowSetFromProviderFile = allowSetFromProviderFile;
            this.AllowSetFromLogOn = allowSetFromLogOn;
            this._valueDisplaySecurityLevel = valueDisplaySecurityLevel;
            this._alternativeCodes = alternativeCodes;
            // Without an order, attributes sort after every explicitly ordered one.
            this._displayOrder = displayOrder.GetValueOrDefault(int.MaxValue);
            // An explicit category wins. Otherwise the category is derived from the code.
            this.Category = category ?? ProviderAttributeCategories.GetCategoryFromCode(code);
            this.IncludeInDatabaseConnectionString = includeInDatabaseConnectionString;
            this.IncludeInDraritixConnectionString = includeInDraritixConnectionString;
            this.DefiningType = definingType;
            this._type = type;
            this.ValueRevealsOsProperties = valueRevealsOsProperties;
            this.Obsoleted = obsoleted;
            this._ignoreReset = ignoreReset;
            this._valueKind = valueKind;
            this._allowedValues = allowedValues;
            this._required = required;

            // The capacity is only a starting size hint. Description is never null here because it
            // was validated above, so the fallbacks do not matter.
            StringBuilder toolTipValue = new StringBuilder(description?.Length ?? (explanation?.Length ?? 2));

            toolTipValue.Append(description);

            // The explanation is appended on its own line only when present. Otherwise the tool
            // tip equals the description.
            if (!string.IsNullOrEmpty(explanation))
            {
                toolTipValue.AppendLine();
                toolTipValue.Append(explanation);
            }

            this._toolTip = toolTipValue.ToString();

            // Applying the default here means the shared state behind Getter/Setter is overwritten
            // by every construction, including each Clone, before Clone copies the current value
            // back. A null default is stored but never applied, so the previous value stays in
            // place.
            if (Setter != null)
            {
                if (DefaultValueGetter != null)
                {
                    var defaultValue = defaultValueGetter.Invoke(owner, executionOptions, sqlExecutionStep);
                    _defaultValue = defaultValue;

                    // The second check also skips values whose own Equals reports equality with
                    // null, so such a default is kept in DefaultValue without being pushed through
                    // the setter.
                    if (defaultValue != null && !defaultValue.Equals(null))
                    {
                        Setter.Invoke(owner, executionOptions, sqlExecutionStep, defaultValue);
                    }
                }
                else
                {
                    _defaultValue = null;
                }
            }
            else
            {
                _defaultValue = null;
            }

            // Set last so that Origin is InitialValue even after the default was applied through
            // the setter. Clone's object initializer runs after this constructor and then
            // overwrites it with the source's origin.
            this.Origin = ProviderAttributeNewValueOrigin.InitialValue;
        }

        /// <summary>
        /// Setter for the value with possibilities to verify on the allowed origins.
        /// </summary>
        /// <param name="owner">Owning Global State.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="attributeValue">The provider attribute value.</param>
        /// <param name="origin">The origin of the new value.</param>
        /// <param name="sqlExecutionStep">Owning SQL Execution Step.</param>
        /// <param name="manager">Provider manager owning the attributes.</param>
        public void SetValue(
            Draritix.Basics.GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            object attributeValue,
            ProviderAttributeNewValueOrigin origin)
        {
            bool allowSet;

            switch (origin)
            {
                // Command line values share the connection string permission, and there is no
                // separate flag for them.
                case ProviderAttributeNewValueOrigin.ConnectionString:
                case ProviderAttributeNewValueOrigin.CommandLine:
                    if (!this.AllowSetFromConnectionString)
                    {
                        throw new ValidationException(owner, executionOptions, "itgenpae026", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pae026_user_message_par1"), Code));
                    }

                    allowSet = true;
                    break;

                case ProviderAttributeNewValueOrigin.LogOn:
                    if (!AllowSetFromLogOn)
                    {
                        throw new ValidationException(owner, executionOptions, "itgenpae027", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pae027_user_message_par1"), Code));
                    }

                    allowSet = true;
                    break;

                case ProviderAttributeNewValueOrigin.ProviderFile:
                    if (!AllowSetFromProviderFile)
                    {
                        throw new ValidationException(owner, executionOptions, "itgenpae028", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pae028_user_message_par1"), Code));
                    }

                    allowSet = true;
                    break;

                case ProviderAttributeNewValueOrigin.SetStatement:
                    if (!AllowSetFromSetStatement)
                    {
                        throw new ValidationException(owner, executionOptions, "itgenpae029", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pae029_user_message_par1"), Code));
                    }

                    allowSet = true;
                    break;

                // Internal code bypasses every allow flag, so the only requirement is a setter,
                // which SetValue checks.
                case ProviderAttributeNewValueOrigin.InternalCode:
                    allowSet = true;
                    break;

                case ProviderAttributeNewValueOrigin.ResetToDefault:
                    allowSet = !IgnoreReset;
                    break;

                // InitialValue is reserved for the constructor. Passing it from outside is
                // rejected even though no value would be harmful.
                case ProviderAttributeNewValueOrigin.InitialValue:
                    throw new ValidationException(owner, executionOptions, "itgenpae030", StringifyFormat.FormatSafe(((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pae030_user_message_par1"), Code));

                default:
                    throw new DraritixSystemException(owner, executionOptions, "itgenpae031", $"Unsupported origin category '{origin}' for new provider attribute value.");
            }

            // Origin is updated only when the set is allowed. A reset on an IgnoreReset attribute
            // leaves both the value and the previous origin untouched. Origin is also recorded
            // when the value was equal and the setter was skipped.
            if (allowSet)
            {
                SetValue(owner, executionOptions, sqlExecutionStep, attributeValue);
                Origin = origin;
            }
        }

        /// <summary>
        /// Origin of the last value setting.
        /// </summary>
        public ProviderAttributeNewValueOrigin Origin
        {
            get
            {
                return _origin;
            }

            private set
            {
                _origin = value;
            }
        }

        /// <summary>
        /// Default value when values are deleted or reset.
        /// </summary>
        public object DefaultValue
        {
            get { return _defaultValue; }
        }

        /// <summary>
        /// Getter for the value.
        /// </summary>
        public object GetValue(Draritix.Basics.GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            if (null == Getter)
            {
                throw new ValidationException(owner, executionOptions, "itgenpae032", StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pae032_user_message_par1"), Code), TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pae032_hint"));
            }

            var result = Getter.Invoke(owner, executionOptions, sqlExecutionStep);

            return result;
        }

        /// <summary>
        /// Setter for the value.
        /// </summary>
        public void SetValue(Draritix.Basics.GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, object value)
        {
            try
            {
                if (null == Setter)
                {
                    throw new ValidationException(owner, executionOptions, "itgenpae033", StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pae033_user_message_par1"), Code), TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pae033_hint"));
                }

                if (null == Getter)
                {
                    throw new ValidationException(owner, executionOptions, "itgenpae034", StringifyFormat.FormatSafe(TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pae034_user_message_par1"), Code), TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_sql_pae034_hint"));
                }

                // The old value is read before conversion so the trace can show both sides. This
                // requires a getter even for write-only use, and a missing getter fails here with
                // itgenpae034.
                var oldValue = Getter.Invoke(owner, executionOptions, sqlExecutionStep);

                // Comparison uses the converted value, so a string that converts to the current
                // value counts as unchanged. In that case nothing is logged and the setter is not
                // called.
                object valueConverted = DataUtility.ConvertTo<object>(owner, executionOptions, value);

                if (!object.Equals(oldValue, valueConverted))
                {
                    // The trace text is derived from the raw incoming value, not the converted
                    // one. If either side is reported sensitive, the whole line goes to the
                    // sensitive trace, so one secret hides the pair.
                    string newValueObfuscated = ProviderAttributes.GetAttributeValueForTrace(owner, executionOptions, Code, value, out bool newIsSensitive);
                    string oldValueObfuscated = ProviderAttributes.GetAttributeValueForTrace(owner, executionOptions, Code, oldValue, out bool oldIsSensitive);

                    if (oldIsSensitive || newIsSensitive)
                    {
                        DraritixTrace.WriteSensitiveLine(owner, executionOptions, $"Change provider attribute '{Code}' from '{oldValueObfuscated}' to '{newValueObfuscated}'.", "itgenpae051", LoggingLevel.Info);
                    }
                    else
                    {
                        DraritixTrace.WriteLine(owner, executionOptions, $"Change provider attribute '{Code}' from '{oldValueObfuscated}' to '{newValueObfuscated}'.", "itgenpae052", LoggingLevel.Info);
                    }

                    // Only runs when the value differs, so setting an unchanged value never
                    // invokes the setter and its side effects are skipped.
                    Setter.Invoke(owner, executionOptions, sqlExecutionStep, valueConverted);
                }
            }
            catch (System.Exception e)
            {
                // The attribute code is attached to any exception, including the validation ones
                // thrown above, so callers can tell which attribute failed. The bare rethrow keeps
                // the original stack trace.
                e.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-generic-provider-attribute-value-setter-code", Code);

                throw;
            }
        }

        /// <summary>
        /// Get the value to display obfuscated for non-system administrative users and part of the Draritix owner group.
        /// </summary>
        /// <param name="owner">Owning Global State.</param>
        /// <param name="executionOptions">Execution options.</param>
        /// <param name="sqlExecutionStep">Owning SQL Execution Step.</param>
        public string GetObfuscatedStringValue(Draritix.Basics.GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // Without a getter, "?" is returned instead of throwing, so listings can still show
            // the attribute.
            if (HasGetter)
            {
                var currentValueObject = GetValue(owner, executionOptions, sqlExecutionStep);

                // How much of the value is hidden depends on ValueDisplaySecurityLevel, and the
                // raw value is never returned here.
                return ProviderAttributeConstants.GetObfuscatedStringValue(owner, executionOptions, Code, ValueDisplaySecurityLevel, currentValueObject);
            }
            else
            {
                return "?";
            }
        }

        /// <summary>
        /// Whether there is a getter.
        /// </summary>
        public bool HasGetter
        {
            get
            {
                return Getter != null;
            }
        }

        /// <summary>
        /// Whether there is a setter.
        /// </summary>
        public bool HasSetter
        {
            get
            {
                return Setter != null;
            }
        }

        #endregion

        #region ToString and Clone

        /// <summary>
        /// As label. Value must be set for SpyderGauge backward compatibility.
        /// </summary>
        [Obsolete("Use GetLabel instead.", true)]
        public override string ToString()
        {
            // The label depends on ambient ToString context, since ToString has no parameters.
            // This override is marked obsolete as an error, so calls compiled against this type
            // fail to build.
            GlobalState owner = ToStringContext.GlobalState;
            ExecutionOptions executionOptions = Draritix.Basics.ToStringContext.ExecutionOptions;

            return GetLabel(owner, executionOptions);
        }

        /// <summary>
        /// Provide a user-friendly label based on the underlying data.
        /// </summary>
        /// <param name="owner">Owning Global State.</param>
        /// <param name="executionOptions">Execution options.</param>
        public string GetLabel(Draritix.Basics.GlobalState owner, ExecutionOptions executionOptions)
        {
            StringBuilder result = new StringBuilder(64);

            object currentValueObject;

            if (HasGetter)
            {
                // No execution step is available for a label, so the getter must tolerate a null
                // step.
                currentValueObject = GetValue(owner, executionOptions, sqlExecutionStep: null);
            }
            else
            {
                currentValueObject = "No getter.";
            }

            // A null value shows as empty after "current value:".
            string currentValue = currentValueObject?.ToString();

            result.Append($"{Code} - {Description}, current value: {currentValue}");

            return result.ToString();
        }

        /// <summary>
        /// Create copy of current setting. Typically to display the value as configured and after current user defined overrules.
        /// </summary>
        public IProviderAttribute Clone(Draritix.Basics.GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            var currentValue = GetValue(owner, executionOptions, sqlExecutionStep);

            var result =
                    new GenericProviderAttribute(owner, executionOptions, sqlExecutionStep,
                        DefiningType,
                        Type,
                        Code,
                        Label,
                        Description,
                        Explanation,
                        DefaultValueGetter,
                        Getter,
                        Setter,
                        AllowSetFromSetStatement,
                        AllowSetFromConnectionString,
                        AllowSetFromProviderFile,
                        AllowSetFromLogOn,
                        ValueDisplaySecurityLevel,
                        AlternativeCodes?.ToArray(),
                        DisplayOrder,
                        Category,
                        IncludeInDraritixConnectionString,
                        IncludeInDatabaseConnectionString,
                        ValueRevealsOsProperties,
                        Obsoleted,
                        IgnoreReset,
                        ValueKind,
                        AllowedValues?.ToArray(),
                        Required)
                    {
                        Origin = Origin
                    };

            // The value is read from the source before the clone is constructed. Because both
            // share delegates and the constructor has just applied the default, this puts the
            // source's value back. It bypasses origin checks and is skipped when unchanged.
            result.SetValue(owner, executionOptions, sqlExecutionStep, currentValue);

            return result;
        }

        #endregion
    }
}
