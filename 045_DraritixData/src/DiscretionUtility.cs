using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;

using Draritix.Basics;

namespace Draritix.Data;

/// <summary>
/// GDPR data discretion metadata.
/// </summary>
public static class DiscretionUtility
{
    /// <summary>
    /// Official product name of this feature.
    /// </summary>
    public const string PRODUCT_NAME = "Draritix Data Discretion (BETA)";

    /// <summary>
    /// Name of the relation attribute of a connector with the highest discretion level it handles (value is a
    /// rank number between <b>0</b> and <b>7</b>).
    /// </summary>
    public const string ATTRIBUTE_MAXIMUM_LEVEL = "maximum-discretion-level";

    /// <summary>
    /// Name of the relation attribute of a connector with the highest discretion level it grants to MCP
    /// access (value is a rank number between <b>0</b> and <b>7</b>).
    /// </summary>
    public const string ATTRIBUTE_MAXIMUM_LEVEL_MCP = "maximum-discretion-level-mcp";

    /// <summary>
    /// Name of the relation attribute holding the option <b>data-discretion-parties-legal-entities-only</b>
    /// (value <c>true</c> or <c>false</c>).
    /// </summary>
    /// <remarks>
    /// The connector reports the value via <see cref="IDataProvider.HoldsLegalEntitiesOnly"/>.
    /// </remarks>
    public const string ATTRIBUTE_LEGAL_ENTITIES_ONLY = "data-discretion-parties-legal-entities-only";

    /// <summary>
    /// Highest defined discretion level (most sensitive data).
    /// </summary>
    public const DiscretionLevel HIGHEST_LEVEL = DiscretionLevel.Secret;

    /// <summary>
    /// Visible replacement of text data the caller is not allowed to see, applied by data masking.
    /// </summary>
    public const string MASKED_TEXT = "***385***";

    /// <summary>
    /// Digits of <c>385385</c> of <see cref="MASKED_TEXT"/>, used in non-character masked values.
    /// </summary>
    private const Int32 MASKED_INT32 = -385385;

    /// <summary>
    /// One of the digit groups of <c>385385</c> of <see cref="MASKED_TEXT"/>, used in non-character
    /// masked values too small for the whole.
    /// </summary>
    private const Int16 MASKED_INT16 = -385;

    /// <summary>
    /// Replacement used in datetime masked values.
    /// </summary>
    private static readonly DateTime MASKED_DATETIME = new DateTime(1938, 8, 5, 0, 0, 0, DateTimeKind.Utc);

    /// <summary>
    /// Replacement used in global identifier masked values.
    /// </summary>
    private static readonly Guid MASKED_GUID = new Guid("38538538-5385-3853-8538-538538538538");

    /// <summary>
    /// Indexed by the numeric rank of DiscretionLevel, so the order must match the enum: entry n is
    /// the code of rank n, and HIGHEST_LEVEL must stay the last index.
    /// </summary>
    private static readonly String[] LEVEL_CODES =
    [
        "DD0", "DD1", "DD2", "DD3", "DD4", "DD5", "DD6", "DD7"
    ];

    /// <summary>
    /// Returns a copy of the fixed set of discretion level codes, ordered on their rank.
    /// </summary>
    public static String[] GetLevelCodes()
    {
        // A copy, so callers cannot overwrite the shared codes that GetLevelCode and the level
        // attributes rely on.
        return (String[])LEVEL_CODES.Clone();
    }

    /// <summary>
    /// Returns the fixed code of a discretion level (for example <c>DD4</c>).
    /// </summary>
    public static String GetLevelCode(DiscretionLevel level)
    {
        // A value outside 0 to 7, for example a cast integer, throws IndexOutOfRangeException here
        // rather than producing a code.
        return LEVEL_CODES[(Int32)level];
    }

    /// <summary>
    /// Tries to read a discretion level from its fixed code. The numeric rank may be used stand alone,
    /// without the <b>DD</b> prefix, because the fixed set needs no distinction. Surrounding spaces are
    /// ignored. When not read, the level is the highest level.
    /// </summary>
    /// <param name="code">Fixed code.</param>
    /// <param name="level">Level when read.</param>
    public static Boolean TryParseLevel([System.Diagnostics.CodeAnalysis.NotNullWhen(true)] String code, out DiscretionLevel level)
    {
        // Null, empty and all-space input all fall through to the failing result below.
        String text = code?.Trim();
        if (!String.IsNullOrEmpty(text))
        {
            if (text.StartsWith("DD", StringComparison.OrdinalIgnoreCase))
            {
                // The prefix is compared ignoring case, so "dd4", "DD4" and "4" all read as rank
                // 4.
                text = text.Substring(2);
            }

            // NumberStyles.None rejects signs, spaces and separators, so negative ranks never
            // parse; only the upper bound needs a check. "DD8" and "9" fail here.
            if (Int32.TryParse(text, System.Globalization.NumberStyles.None, System.Globalization.CultureInfo.InvariantCulture, out Int32 rank)
                && rank <= (Int32)HIGHEST_LEVEL)
            {
                level = (DiscretionLevel)rank;
                return true;
            }
        }

        // On failure the level is the most sensitive one, so an unreadable code never grants more
        // access than a readable one.
        level = DiscretionLevel.Secret;
        return false;
    }

    /// <summary>
    /// Resolves the discretion type and the matching fixed level code of a column of an output field. Combines the
    /// assessed provider information with the built-in defaults.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="provider">Providing data source or <c>null</c>, for example when producing stand alone
    /// SQL.</param>
    /// <param name="tableName">Table name or <c>null</c>.</param>
    /// <param name="column">Column.</param>
    public static (DiscretionType type, String level) GetTypeAndLevel(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IDataProvider? provider,
        String tableName,
        DatabaseColumn column)
    {
        if (provider is null)
        {
            // Without a provider there is no assessment, public source or legal entity scope; only
            // a preset column type or the name decides.
            DiscretionType type = column.DiscretionType ?? GetTypeOfName(owner, executionOptions, column.Name, column.DotnetDataType);
            return (type, GetLevelCode(GetLevel(owner, executionOptions, type)));
        }

        DiscretionType providerType = GetType(owner, executionOptions, provider, tableName, column);
        return (providerType, GetLevelCode(GetLevel(owner, executionOptions, provider, providerType)));
    }

    /// <summary>
    /// Returns the discretion level of a discretion type, taking the connector scope of
    /// <see cref="IDataProvider.HoldsLegalEntitiesOnly"/> into account. With the scope the level of the
    /// company variant of the type is used, when available.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="provider">Providing data source.</param>
    /// <param name="type">Discretion type.</param>
    public static DiscretionLevel GetLevel(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IDataProvider provider,
        DiscretionType type)
    {
        // A type without a company variant keeps its own level even under the legal entities
        // scope.
        if (provider.HoldsLegalEntitiesOnly && DiscretionTypeInfo.Get(type)?.Company is { } company)
        {
            return GetLevel(owner, executionOptions, company);
        }

        return GetLevel(owner, executionOptions, type);
    }

    /// <summary>
    /// Returns the discretion level of a discretion type, ignoring the connector scope. Use the other overload
    /// when the connector declared the scope.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="type">Discretion type.</param>
    public static DiscretionLevel GetLevel(GlobalState owner, ExecutionOptions executionOptions, DiscretionType type)
    {
        DiscretionTypeInfo? info = DiscretionTypeInfo.Get(type);
        if (info is null)
        {
            // An unknown type is an error rather than a default level, so a gap in
            // DiscretionTypeInfo surfaces instead of silently lowering protection.
            throw new DraritixSystemException(owner, executionOptions, "itgenddn001", $"Unknown discretion type '{type}'.");
        }

        return info.Level;
    }

    /// <summary>
    /// Resolves the discretion type of a column. Assessed provider information has priority over the built-in
    /// defaults, which in turn rely on the column names (compare <see cref="GetTypeOfName(GlobalState, ExecutionOptions, String, String, String?)"/>).
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="provider">Providing data source.</param>
    /// <param name="tableName">Table name or <c>null</c>.</param>
    /// <param name="column">Column.</param>
    public static DiscretionType GetType(GlobalState owner, ExecutionOptions executionOptions, IDataProvider provider, String tableName, DatabaseColumn column)
    {
        // A public source overrides everything, including an explicit column type and the secret
        // scalar request columns below.
        if (provider.IsPublicDataSource)
        {
            return DiscretionType.Public;
        }

        if (column.DiscretionType is not null)
        {
            return column.DiscretionType.Value;
        }

        // These result columns of this table are always secret, whatever an assessment says,
        // because an assessment is only looked at afterwards.
        if (String.Equals(tableName, "NativePlatformScalarRequests", StringComparison.OrdinalIgnoreCase)
            && (String.Equals(column.Name, "RESULT_TEXT", StringComparison.OrdinalIgnoreCase)
                || String.Equals(column.Name, "RESULT_BLOB", StringComparison.OrdinalIgnoreCase)))
        {
            return DiscretionType.Secret;
        }

        IReadOnlyDictionary<String, DiscretionType>? assessed = provider.AssessedDiscretionTypes;
        // Lookup order is most specific first: "table.column", then the bare column name, then "*"
        // plus the part after the last underscore. For "ORDER_CUSTOMER_NAME" the last key is
        // "*NAME"; a name without underscore yields "*" plus the whole name.
        if (assessed is not null
            && (assessed.TryGetValue($"{tableName}.{column.Name}", out DiscretionType assessedType)
                || assessed.TryGetValue(column.Name, out assessedType)
                || assessed.TryGetValue($"*{column.Name[(column.Name.LastIndexOf('_') + 1)..]}", out assessedType)))
        {
            // The final argument true marks the type as assessed; GetTypeOfName passes false for
            // name-only types.
            return DiscretionNameRules.ApplySpecialNames(assessedType, column.Name, tableName, column.DotnetDataType, true);
        }

        return GetTypeOfName(owner, executionOptions, column.Name, column.DotnetDataType, tableName);
    }

    /// <summary>
    /// Resolves the discretion type to derive for a column. An absent value means that neither an assessment
    /// nor the column name classify the column. When the connector holds legal entities only, the company
    /// variant of the type is used, when available.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="provider">Providing data source or <c>null</c>, for example when producing stand alone
    /// SQL.</param>
    /// <param name="tableName">Table name or <c>null</c>.</param>
    /// <param name="column">Column.</param>
    public static DiscretionType? GetTypeToDerive(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IDataProvider? provider,
        String tableName,
        DatabaseColumn column)
    {
        // The name-based type is computed even with a provider, because a column counts as
        // classified when either the derived or the name type is not Unclassified.
        DiscretionType named = GetTypeOfName(owner, executionOptions, column.Name, column.DotnetDataType);
        DiscretionType derived = provider is null
            ? column.DiscretionType ?? named
            : GetType(owner, executionOptions, provider, tableName, column);

        if (derived == DiscretionType.Unclassified
            && named == DiscretionType.Unclassified)
        {
            // Absent only when both are Unclassified; a provider forcing Unclassified while the
            // name classifies still returns Unclassified.
            return null;
        }

        if (provider is not null
            && provider.HoldsLegalEntitiesOnly)
        {
            // Unlike GetLevel, this switches the type itself to the company variant, so callers
            // get the type whose level is applied.
            return DiscretionTypeInfo.Get(derived)?.Company ?? derived;
        }

        return derived;
    }

    /// <summary>
    /// Combines the discretion types of two partners, for example of the translation of a link field.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="first">First type.</param>
    /// <param name="second">Second type.</param>
    public static DiscretionType? CombineTypes(GlobalState owner, ExecutionOptions executionOptions, DiscretionType? first, DiscretionType? second)
    {
        if (first is null || second is null || first == second)
        {
            // One missing side yields the other, and both missing yields null, so an unknown
            // partner never lowers the combined type.
            return first ?? second;
        }

        DiscretionTypeInfo? firstInfo = DiscretionTypeInfo.Get(first.Value);
        DiscretionTypeInfo? secondInfo = DiscretionTypeInfo.Get(second.Value);

        // Both Get results null would also be equal; the non-null check keeps that case out of
        // here and lets it reach GetLevel, which throws for unknown types.
        if (firstInfo?.General == secondInfo?.General
            && firstInfo is not null)
        {
            // Same semantics, for example person name and organizational name.
            return firstInfo.General;
        }

        DiscretionLevel firstLevel = GetLevel(owner, executionOptions, first.Value);
        DiscretionLevel secondLevel = GetLevel(owner, executionOptions, second.Value);

        if (firstLevel != secondLevel)
        {
            // The more sensitive side wins, reported by its general type rather than the exact
            // one.
            return DiscretionTypeInfo.Get(firstLevel > secondLevel ? first.Value : second.Value)?.General;
        }

        // Equal level but different semantics: fall back to a representative type per level so the
        // combined type keeps exactly that level.
        return firstLevel switch
        {
            DiscretionLevel.Public => DiscretionType.Public,
            DiscretionLevel.Unclassified => DiscretionType.Unclassified,
            DiscretionLevel.Internal => DiscretionType.Business,
            DiscretionLevel.Confidential => DiscretionType.BusinessSecret,
            DiscretionLevel.Personal => DiscretionType.PersonAttribute,
            DiscretionLevel.Sensitive => DiscretionType.FreeText,
            DiscretionLevel.Special => DiscretionType.SpecialCategory,
            _ => DiscretionType.Secret
        };
    }

    /// <summary>
    /// Resolves the discretion type of a column of an expression result.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="column">Column.</param>
    public static DiscretionType GetTypeOfResult(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn column)
    {
        return column.DiscretionType
            ?? GetTypeOfName(owner, executionOptions, column.Name, column.DotnetDataType);
    }

    /// <summary>
    /// Returns the translated label of a discretion type. Without a translation, the built-in label or else
    /// the type name is returned.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="type">Discretion type.</param>
    public static String GetLabel(GlobalState owner, ExecutionOptions executionOptions, DiscretionType type)
    {
        // Builds the key from the type name: PersonName becomes
        // "fenladex_discretion_type_person_name", an underscore before each capital.
        System.Text.StringBuilder key = new("fenladex_discretion_type");
        foreach (Char c in type.ToString())
        {
            if (Char.IsUpper(c))
            {
                key.Append('_');
            }

            key.Append(Char.ToLowerInvariant(c));
        }

        String? translation = ((ITranslator)Helpers.Translations).GetTranslationOfKey(owner, executionOptions, key.ToString());
        // A translator returning the key itself means no translation, so that result is treated
        // like an empty one.
        if (!String.IsNullOrEmpty(translation)
            && translation != key.ToString())
        {
            return translation;
        }

        return DiscretionTypeInfo.Get(type)?.Label ?? type.ToString();
    }

    /// <summary>
    /// Returns the label of a discretion type followed by the code of its discretion level between
    /// parentheses. See <see cref="GetLabel(GlobalState, ExecutionOptions, DiscretionType)"/>.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="type">Discretion type.</param>
    public static String GetLabelWithLevel(GlobalState owner, ExecutionOptions executionOptions, DiscretionType type)
    {
        return GetLabel(owner, executionOptions, type) + " (" + GetLevelCode(GetLevel(owner, executionOptions, type)) + ")";
    }

    /// <summary>
    /// Returns the display control of a discretion type, overruling a plain text box of existing text fields.
    /// Explicitly set display controls are not overruled.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="column">Column.</param>
    /// <param name="type">Discretion type of the column.</param>
    public static String? GetDisplayControl(GlobalState owner, ExecutionOptions executionOptions, DatabaseColumn column, DiscretionType type)
    {
        // Only string columns with no control or the plain "text" control get the type's control,
        // so an explicitly chosen control is kept.
        if (column.DotnetDataType == "string"
            && (String.IsNullOrEmpty(column.DisplayControl) || column.DisplayControl == "text"))
        {
            return DiscretionTypeInfo.Get(type)?.DisplayControl ?? column.DisplayControl;
        }

        return column.DisplayControl;
    }

    /// <summary>
    /// Resolves a discretion type from the column name using the kind of personal data of the name
    /// convention on top of the sensitivity assessments of
    /// <see cref="SensitiveColumnNames"/>, for instance when the provider holds only a logical column name.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="columnName">Column name.</param>
    /// <param name="dotnetDataType">.NET data type.</param>
    /// <param name="tableName">Table name or <c>null</c>.</param>
    public static DiscretionType GetTypeOfName(GlobalState owner, ExecutionOptions executionOptions, String columnName, String dotnetDataType, String? tableName = null)
    {
        DiscretionType type = GetTypeFromName(owner, executionOptions, columnName, dotnetDataType);

        // Special name rules need a name, so an empty or null name keeps the plain name-based
        // type.
        return String.IsNullOrEmpty(columnName) ? type : DiscretionNameRules.ApplySpecialNames(type, columnName, tableName, dotnetDataType, false);
    }

    /// <summary>
    /// Resolves the discretion type from the column name using the kind of personal data of the name convention
    /// on top of the sensitivity assessments of <see cref="SensitiveColumnNames"/>. A name not conforming to the
    /// convention is not classified.
    /// </summary>
    /// <param name="owner">Owner.</param>
    /// <param name="executionOptions">Execution options.</param>
    /// <param name="columnName">Column name.</param>
    /// <param name="dotnetDataType">.NET data type.</param>
    private static DiscretionType GetTypeFromName(GlobalState owner, ExecutionOptions executionOptions, String columnName, String dotnetDataType)
    {
        // The sensitivity list is checked before the name convention and wins over it.
        if (columnName is not null && SensitiveColumnNames.Types.TryGetValue(columnName, out DiscretionType sensitiveType))
        {
            return sensitiveType;
        }

        String? kind = PersonalDataMasking.GetKindOfColumnName(owner, executionOptions, columnName);

        switch (kind)
        {
            case null:
                // A name outside the convention is Unclassified, not an error.
                return DiscretionType.Unclassified;
            case "citizen service number":
                return DiscretionType.NationalNumber;
            case "health":
                return DiscretionType.Health;
            case "special category":
                return DiscretionType.SpecialCategory;
            case "criminal record":
                return DiscretionType.CriminalRecord;
            default:
                break;
        }

        // Strongly sensitive kinds above apply to every data type; all remaining kinds are skipped
        // for boolean columns, since a yes/no flag carries no such value.
        if (dotnetDataType == "boolean")
        {
            // Deliberately no personal data.
            return DiscretionType.Unclassified;
        }

        switch (kind)
        {
            case "secret":
                return DiscretionType.Secret;
            case "name":
                return PersonalDataMasking.IsNameOfPerson(columnName) ? DiscretionType.PersonName : DiscretionType.PersonOrCompanyName;
            case "user name":
            case "IP address":
                return DiscretionType.PersonOnlineIdentifier;
            case "e-mail address":
            case "telephone number":
                return DiscretionType.PersonContact;
            case "postal address":
                return DiscretionType.PersonAddress;
            case "date of birth":
            case "personal attribute":
                return DiscretionType.PersonAttribute;
            case "IBAN":
            case "pay":
                return DiscretionType.PersonFinancial;
            case "free text":
                return DiscretionType.FreeText;
            default:
                // A kind added to the convention without a case here throws instead of being
                // silently unclassified.
                throw new DraritixSystemException(owner, executionOptions, "itgenddn002", $"Unknown kind of personal data '{kind}' for column '{columnName}'.");
        }
    }

    /// <summary>
    /// Returns the replacement value that data masking gives a value the principal may not see, based on the
    /// data type of the column.
    /// </summary>
    /// <param name="column">Column.</param>
    public static Object GetMaskedValue(DatabaseColumn column)
    {
        // A string shorter than MASKED_TEXT is replaced by as many masking characters as allowed instead.
        if (column.DotnetDataType == "string")
        {
            // A length of zero or absent counts as unlimited; a limit of 5 gives "*****" so the
            // mask still fits the column.
            if (column.MaximumLengthCharacters > 0 && column.MaximumLengthCharacters < MASKED_TEXT.Length)
            {
                return new String('*', column.MaximumLengthCharacters.Value);
            }

            return MASKED_TEXT;
        }

        if (column.NullableDefaulted)
        {
            // Nullable columns get null for every non-string type, so a masked value never looks
            // like real data.
            return null;
        }

        switch (column.DotnetDataType)
        {
            case "boolean":
                return false;
            case "decimal":
                // Integral digits are precision minus scale; decimal(8,2) leaves 6 and takes the
                // full mask, decimal(4,1) leaves 3 and takes -385, decimal(3,2) leaves 1 and gets
                // 0.
                Int32 integrals = column.Precision is null ? Int32.MaxValue : column.Precision.Value - (column.Scale ?? 0);

                // Room for the six digits of MASKED_INT32.
                if (integrals >= 6)
                {
                    return (Decimal)MASKED_INT32;
                }

                if (integrals >= 3)
                {
                    return (Decimal)MASKED_INT16;
                }

                return 0m;
            case "double":
                return (Double)MASKED_INT32;
            case "float":
                return (Single)MASKED_INT32;
            case "int64":
                return (Int64)MASKED_INT32;
            case "int32":
                return MASKED_INT32;
            case "int16":
                return MASKED_INT16;
            case "byte":
                // Unsigned and byte types cannot hold the negative mask and get zero.
                return (Byte)0;
            case "sbyte":
                return (SByte)0;
            case "uint16":
                return (UInt16)0;
            case "uint32":
                return (UInt32)0;
            case "uint64":
                return (UInt64)0;
            case "char":
                return '*';
            case "datetime":
                return MASKED_DATETIME;
            case "datetimeoffset":
                return new DateTimeOffset(MASKED_DATETIME);
            case "timespan":
                return TimeSpan.Zero;
            case "guid":
                return MASKED_GUID;
            case "byte[]":
                return Array.Empty<Byte>();
            default:
                // Unlisted data types are masked as null, even when the column is not nullable.
                return null;
        }
    }
}
