namespace Draritix.Data;

/// <summary>
/// Class with metadata migration rules and relevant metadata.
/// </summary>
public class ColumnSpecification
{
    /// <summary>
    /// Constructor for the metadata as used while migrating metadata between different ADO.NET Providers.
    /// </summary>
    /// <remarks>
    /// Documentation might be used in documenting the data model of a source system.
    /// Example might be used to validate the documentation works on a sample.
    /// </remarks>
    public ColumnSpecification(
        Draritix.Basics.GlobalState      owner,
        Draritix.Basics.ExecutionOptions executionOptions,
        string                            name,
        string                            dotnetDataType,
        string                            databaseDataType,
        System.Nullable<int>              maximumLengthCharacters,
        System.Nullable<short>            precision,
        System.Nullable<short>            scale,
        bool                              nullable,
        string                            defaultRule,
        string                            migrationRule,
        string                            migrationOrder,
        string                            origin,
        string                            documentation,
        string                            example
    )
    {
        // Name and .NET type are the only required values; every other argument may be null.
        if (string.IsNullOrEmpty(name))
        {
            throw new Draritix.Basics.DraritixSystemException(
                owner,
                executionOptions,
                "itgencsn001",
                $"Missing column name."
            );
        }

        if (string.IsNullOrEmpty(dotnetDataType))
        {
            throw new Draritix.Basics.DraritixSystemException(
                owner,
                executionOptions,
                "itgencsn002",
                $"Missing column .NET data type."
            );
        }

        if (maximumLengthCharacters.HasValue)
        {
            // Length is allowed only for text types, "boolean" and "byte[]"; these comparisons are
            // exact and case-sensitive, so "Boolean" falls through to the text check.
            if (dotnetDataType != "boolean")
                if (dotnetDataType != "byte[]")
                    if (!Draritix.Data.DotnetDataType.IsTextDataType(dotnetDataType))
                    {
                        // The hint text is formatted with four values in this order: name, type,
                        // length, origin; changing the order breaks the translated template.
                        throw new Draritix.Basics.DraritixSqlException(
                            owner,
                            executionOptions,
                            "itgencsn003",
                            Draritix.Basics.TranslationsManual.GetTranslationOfKey(
                                owner,
                                executionOptions,
                                "fenladex_sql_csn003_user_message"),
                            Draritix.Basics.StringifyFormat.FormatSafe(
                                Draritix.Basics.TranslationsManual.GetTranslationOfKey(
                                    owner,
                                    executionOptions,
                                    "fenladex_sql_csn003_hint_par4"),
                                name,
                                dotnetDataType,
                                maximumLengthCharacters,
                                origin)
                        );
                    }
        }

        // Precision and scale are rejected together for non-numeric types; for numeric types any
        // value, including a scale without precision, is accepted.
        if (!Draritix.Data.DotnetDataType.IsNumericDataType(dotnetDataType))
        {
            if (precision.HasValue)
            {
                // Same four-value hint layout as the length check, with precision in the third
                // position.
                throw new Draritix.Basics.DraritixSqlException(
                    owner,
                    executionOptions,
                    "itgencsn004",
                    Draritix.Basics.TranslationsManual.GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_csn004_user_message"),
                    Draritix.Basics.StringifyFormat.FormatSafe(
                        Draritix.Basics.TranslationsManual.GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_sql_csn004_hint_par4"),
                        name,
                        dotnetDataType,
                        precision,
                        origin)
                );
            }

            if (scale.HasValue)
            {
                // Same four-value hint layout, with scale in the third position.
                throw new Draritix.Basics.DraritixSqlException(
                    owner,
                    executionOptions,
                    "itgencsn005",
                    Draritix.Basics.TranslationsManual.GetTranslationOfKey(
                        owner,
                        executionOptions,
                        "fenladex_sql_csn005_user_message"),
                    Draritix.Basics.StringifyFormat.FormatSafe(
                        Draritix.Basics.TranslationsManual.GetTranslationOfKey(
                            owner,
                            executionOptions,
                            "fenladex_sql_csn005_hint_par4"),
                        name,
                        dotnetDataType,
                        scale,
                        origin)
                );
            }
        }

        // Assigned only after every check passes, so a failed construction never leaves a
        // half-filled instance.
        Name                    = name;
        // The qualifier is required because the property shares its name with the DotnetDataType
        // class used above.
        this.DotnetDataType     = dotnetDataType;
        this.DatabaseDataType   = databaseDataType;
        MaximumLengthCharacters = maximumLengthCharacters;
        Precision               = precision;
        Scale                   = scale;
        Nullable                = nullable;
        DefaultRule             = defaultRule;
        MigrationRule           = migrationRule;
        MigrationOrder          = migrationOrder;
        Origin                  = origin;
        Documentation           = documentation;
        Example                 = example;
    }

    /// <summary>
    /// Documentation of the column.
    /// </summary>
    public string Documentation
    {
        get
        {
            return _documentation;
        }
        set
        {
            _documentation = value;
        }
    }

    /// <summary>
    /// Example to use to validate <see cref="Documentation"/>.
    /// </summary>
    public string Example
    {
        get
        {
            return _example;
        }
        set
        {
            _example = value;
        }
    }

    /// <summary>
    /// Type of data being provided, such as ledger lines.
    /// </summary>
    public DiscretionType? DiscretionType
    {
        // Not set by the constructor, so it stays null until assigned, and FingerPrint does not
        // include it.
        get
        {
            return _discretionType;
        }
        set
        {
            _discretionType = value;
        }
    }

    /// <summary>
    /// Name of the column.
    /// </summary>
    public string Name
    {
        get
        {
            return _name;
        }
        set
        {
            _name = value;
        }
    }

    /// <summary>
    /// .NET data type of the column.
    /// </summary>
    public string DotnetDataType
    {
        get
        {
            return _DotnetDataType;
        }
        // The setters bypass the constructor checks, so later assignments can break the type and
        // length rules.
        set
        {
            _DotnetDataType = value;
        }
    }

    /// <summary>
    /// Maximum length in characters of the column.
    /// </summary>
    public System.Nullable<int> MaximumLengthCharacters
    {
        get
        {
            return _maximumLengthCharacters;
        }
        set
        {
            _maximumLengthCharacters = value;
        }
    }

    /// <summary>
    /// Value of the precision specification.
    /// </summary>
    public System.Nullable<short> Precision
    {
        get
        {
            return _precision;
        }
        set
        {
            _precision = value;
        }
    }

    /// <summary>
    /// Value of the scale specification.
    /// </summary>
    public System.Nullable<short> Scale
    {
        get
        {
            return _scale;
        }
        set
        {
            _scale = value;
        }
    }

    /// <summary>
    /// Is the column nullable?
    /// </summary>
    public bool Nullable
    {
        get
        {
            return _nullable;
        }
        set
        {
            _nullable = value;
        }
    }

    /// <summary>
    /// Rule for the default value of the column.
    /// </summary>
    public string DefaultRule
    {
        get
        {
            return _defaultRule;
        }
        set
        {
            _defaultRule = value;
        }
    }

    /// <summary>
    /// Rule to use when migrating the column.
    /// </summary>
    public string MigrationRule
    {
        get
        {
            return _migrationRule;
        }
        set
        {
            _migrationRule = value;
        }
    }

    /// <summary>
    /// Order to use when migrating the column.
    /// </summary>
    public string MigrationOrder
    {
        get
        {
            return _migrationOrder;
        }
        set
        {
            _migrationOrder = value;
        }
    }

    /// <summary>
    /// Origin of the column.
    /// </summary>
    public string Origin
    {
        get
        {
            return _origin;
        }
        set
        {
            _origin = value;
        }
    }

    private string _name;
    private string _DotnetDataType;
    private string _databaseDataType;
    private System.Nullable<int> _maximumLengthCharacters;
    private System.Nullable<short> _precision;
    private System.Nullable<short> _scale;
    private bool _nullable;
    private string _defaultRule;
    private string _migrationRule;
    private string _migrationOrder;
    private string _origin;
    private string _documentation;
    private string _example;
    private DiscretionType? _discretionType;

    /// <summary>
    /// The identity of a data model's column: "always", "by_default" or null.
    /// </summary>
    public string Identity { get; set; }

    /// <summary>
    /// Whether a data model's column keeps its value after the insert.
    /// </summary>
    public bool Immutable { get; set; }

    /// <summary>
    /// The default function of a data model's column, as written in the model, or null.
    /// </summary>
    public string DefaultFunction { get; set; }

    /// <summary>
    /// The sequence whose next value is the default of a data model's column, or null.
    /// </summary>
    public string DefaultSequenceName { get; set; }

    public string DatabaseDataType
    {
        get
        {
            return _databaseDataType;
        }
        set
        {
            _databaseDataType = value;
        }
    }

    /// <summary>
    /// Returns a string representation of the column.
    /// </summary>
    public override string ToString()
    {
        System.Text.StringBuilder sb = new System.Text.StringBuilder(
            128
        );

        sb.Append(Name);

        sb.Append(" (");

        sb.Append("type: ");
        sb.Append(DotnetDataType);

        // Length takes precedence over precision and scale, so a text column shows only its length
        // even if both were set by setters.
        if (MaximumLengthCharacters.HasValue)
        {
            sb.Append("(");
            sb.Append(MaximumLengthCharacters);
            sb.Append(")");
        }
        else if (Scale.HasValue || Precision.HasValue)
        {
            sb.Append("(");
            sb.Append(Precision);

            if (Scale.HasValue)
            {
                sb.Append(", ");
                sb.Append(Scale);
            }

            sb.Append(")");
        }

        sb.Append(", ");

        if (Nullable)
        {
            sb.Append(
                "null"
            );
        }
        else
        {
            sb.Append(
                "not null"
            );
        }

        // With name "Id", type "int32", precision 10, not nullable and origin "src" this gives "Id
        // (type: int32(10), not null, origin: src)".
        if (!string.IsNullOrEmpty(Origin))
        {
            sb.Append(
                ", origin: "
            );

            sb.Append(
                Origin
            );
        }

        sb.Append(")");

        string result = sb.ToString();

        return result;
    }
    
    /// <summary>
    /// String to uniquely identify the properties contained. Used to detect changes.
    /// </summary>
    public string FingerPrint
    {
        get
        {
            // Dot separators can collide when values contain dots, and null and empty values
            // render alike; DiscretionType and MigrationOrder are left out, so changes to them are
            // not detected.
            string result = $"{Name}.{Nullable}.{Precision}.{Scale}.{MaximumLengthCharacters}.{DotnetDataType}.{DatabaseDataType}.{DefaultRule}.{MigrationRule}.{Origin}.{Documentation}.{Example}";

            return result;
        }
    }
}
