using System.Collections;
using System.Globalization;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Configuration.Json;
using Microsoft.Extensions.FileProviders;

namespace Draritix.Basics;

/// <summary>
/// Writes a <c>.sample</c> file with all settings of a product.
/// </summary>
public static class ConfigurationSampleWriter
{
    /// <summary>
    /// The value written instead of the secret currently in use: the actual secret material never
    /// reaches the file.
    /// </summary>
    public const string SecretSampleValue = "somesecret";

    private const string DefaultFileNamePrefix = "appsettings";

    /// <summary>
    /// Depth beyond which no further structure is followed.
    /// </summary>
    private const int MaximumStructureDepth = 6;

    private const int MaximumDocumentationLineLength = 100;
    private const int IndentationStep = 2;

    private static bool _reportOnConsole = true;

    /// <summary>
    /// Gets or sets a value indicating whether the sample file writing is reported on the console
    /// or only traced.
    /// </summary>
    public static bool ReportOnConsole
    {
        get => _reportOnConsole;
        set => _reportOnConsole = value;
    }

    private static readonly UTF8Encoding Utf8WithoutBom = new(false);

    private static readonly JsonSerializerOptions CompactEscaping = new() { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

    /// <summary>
    /// Endings of a property name that mark a setting as not secret.
    /// </summary>
    private static readonly string[] KeyNamesExcludedFromSecret = ["regex", "name", "url", "uri", "path", "header", "lifetime", "minutes", "seconds", "days"];

    /// <summary>
    /// Word fragments of a property name that mark a setting as secret.
    /// </summary>
    private static readonly string[] SecretKeyNameFragments = ["secret", "password", "token", "apikey", "privatekey", "presharedkey"];

    /// <summary>
    /// Writes a sample file per product name and reports each outcome via <see cref="DraritixTrace"/>.
    /// </summary>
    public static IReadOnlyList<ConfigurationSampleWriteOutcome> EnsureWritten(
        GlobalState owner,
        ExecutionOptions executionOptions,
        IConfiguration configuration,
        Type rootType,
        string sectionName,
        params string[] productNames)
    {
        ConfigurationDocumentation.Register(rootType, sectionName);

        List<string> filesRead = GetFilesRead(configuration);
        string? directory = GetDirectoryToWriteTo(filesRead);

        var outcomes = new List<ConfigurationSampleWriteOutcome>(productNames.Length);

        foreach (string productName in productNames)
        {
            outcomes.Add(
                EnsureWritten(
                    owner,
                    executionOptions,
                    directory,
                    filesRead,
                    rootType,
                    sectionName,
                    productName));
        }

        return outcomes;
    }

    /// <summary>
    /// Writes a sample file for one product name and reports the outcome via <see cref="DraritixTrace"/>.
    /// </summary>
    /// <remarks>
    /// Nothing a product does at runtime may fail because the documentation could not be written:
    /// the outcome is reported, the runtime continues.
    /// </remarks>
    public static ConfigurationSampleWriteOutcome EnsureWritten(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string? directory,
        IReadOnlyList<string> filesRead,
        Type rootType,
        string sectionName,
        string productName)
    {
        // The sample covers the runtime settings as well, so those are written on the same
        // request.
        ConfigurationSampleWriteOutcome outcome = EnsureWritten(
            owner,
            executionOptions,
            directory,
            filesRead,
            rootType,
            sectionName,
            productName,
            DefaultFileNamePrefix,
            explanation: null);

        // The runtime settings sample is written whatever the outcome of this sample.
        RuntimeSettings.EnsureSampleWritten(
            owner,
            executionOptions,
            productName);

        return outcome;
    }

    /// <summary>
    /// Writes a sample under <paramref name="fileNamePrefix"/> for one product name.
    /// </summary>
    public static ConfigurationSampleWriteOutcome EnsureWritten(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string? directory,
        IReadOnlyList<string> filesRead,
        Type rootType,
        string sectionName,
        string productName,
        string fileNamePrefix,
        string? explanation)
    {
        string text;

        try
        {
            text = Generate(
                rootType,
                sectionName,
                productName,
                filesRead,
                explanation);
        }
        catch (Exception ex)
        {
            // A failure to generate the text is reported and returned, never thrown, so the
            // product keeps running.
            return Report(
                owner,
                executionOptions,
                productName,
                directory,
                new ConfigurationSampleWriteOutcome(
                    ConfigurationSampleWriteResult.Failed,
                    null,
                    ex));
        }

        string fileName = GetFileName(
            fileNamePrefix,
            productName,
            GetProductVersion(rootType));

        // Where the samples go is the customer's decision when the environment variable is set.
        string? requestedDirectory = BaseEnvironmentHelper.GetMostAccurateValueOfEnvironmentVariable(
            owner,
            executionOptions,
            "DRARITIX_CONFIGURATION_SAMPLE_FOLDER");

        bool hasRequestedFolder = !string.IsNullOrWhiteSpace(requestedDirectory);

        if (hasRequestedFolder)
        {
            // The environment variable overrides the folder the settings are read from.
            directory = requestedDirectory!.Trim();
        }

        // Without any folder, or when writing there fails, the temporary folder is used instead.
        if (!string.IsNullOrEmpty(directory))
        {
            string path = Path.Combine(directory, fileName);

            try
            {
                // A chosen folder is created on the way: the file would otherwise never be reachable
                // via the customer's setting. The folder the settings are read from already exists.
                if (hasRequestedFolder)
                {
                    FileBasicUtility.EnsureDirectoryExists(
                        owner,
                        executionOptions,
                        directory!,
                        false);
                }

                bool written = WriteIfChanged(
                    owner,
                    executionOptions,
                    path,
                    text);

                return Report(
                    owner,
                    executionOptions,
                    productName,
                    directory,
                    new ConfigurationSampleWriteOutcome(
                        written ? ConfigurationSampleWriteResult.Written : ConfigurationSampleWriteResult.Unchanged,
                        path));
            }
            catch (Exception ex)
            {
                // The settings folder may not be writable.
                DraritixTrace.WriteLine(
                    owner,
                    executionOptions,
                    $"The sample settings could not be written to '{path}': {ex.Message}",
                    "itgencsw005",
                    LoggingLevel.Debug);
            }
        }

        // No settings folder at all, or not writable: the temporary folder is used.
        string temporaryPath = Path.Combine(Path.GetTempPath(), fileName);

        try
        {
            bool writtenTemporary = WriteIfChanged(
                owner,
                executionOptions,
                temporaryPath,
                text);

            return Report(
                owner,
                executionOptions,
                productName,
                directory,
                new ConfigurationSampleWriteOutcome(
                    writtenTemporary ? ConfigurationSampleWriteResult.WrittenToTemporaryFolder : ConfigurationSampleWriteResult.Unchanged,
                    temporaryPath));
        }
        catch (Exception ex)
        {
            return Report(
                owner,
                executionOptions,
                productName,
                directory,
                new ConfigurationSampleWriteOutcome(
                    ConfigurationSampleWriteResult.Failed,
                    null,
                    ex));
        }
    }

    /// <summary>
    /// <c>appsettings.&lt;productName&gt;-&lt;major&gt;-&lt;minor&gt;.sample</c>, lower case.
    /// </summary>
    public static string GetFileName(
        string productName,
        Version? version)
    {
        return GetFileName(
            DefaultFileNamePrefix,
            productName,
            version);
    }

    /// <summary>
    /// <c>&lt;prefix&gt;.&lt;productName&gt;-&lt;major&gt;-&lt;minor&gt;.sample</c>, lower case.
    /// </summary>
    public static string GetFileName(
        string fileNamePrefix,
        string productName,
        Version? version)
    {
        var slug = Slug(productName);

        // A missing version gives 0 for major and minor, so the name is still formed; for product
        // "My Product" at 4.2 this gives "appsettings.my-product-4-2.sample".
        return string.Format(
            CultureInfo.InvariantCulture,
            "{0}.{1}-{2}-{3}.sample",
            fileNamePrefix,
            slug,
            version?.Major ?? 0,
            version?.Minor ?? 0);
    }

    /// <summary>
    /// The text of the sample settings file.
    /// </summary>
    public static string Generate(
        Type rootType,
        string sectionName,
        string productName,
        IReadOnlyList<string> filesRead)
    {
        return Generate(
            rootType,
            sectionName,
            productName,
            filesRead,
            explanation: null);
    }

    /// <summary>
    /// The text of the sample settings file, with an optional explanation in the header.
    /// </summary>
    public static string Generate(
        Type rootType,
        string sectionName,
        string productName,
        IReadOnlyList<string> filesRead,
        string? explanation)
    {
        var text = new StringBuilder(64 * 1024);

        string version = GetProductVersion(rootType).ToString();

        text.Append("//").AppendLine();

        foreach (string line in Wrap($"Sample settings of {productName} {version}. Not read by the product.", MaximumDocumentationLineLength - 3))
        {
            text.Append("// ").Append(line).AppendLine();
        }

        // Without any JSON file found, the header names the files the product reads by default
        // instead of a list.
        if (filesRead.Count == 0)
        {
            text.Append("// The product reads appsettings.json and appsettings.<environment>.json from the folder it").AppendLine();
            text.Append("// is started in.").AppendLine();
        }
        else
        {
            text.Append("// The product reads:").AppendLine();

            foreach (string fileRead in filesRead)
            {
                text.Append("// - ").Append(fileRead).AppendLine();
            }
        }

        text.Append("// Copy only a changed setting into one of them.").AppendLine();

        if (!string.IsNullOrWhiteSpace(explanation))
        {
            text.Append("//").AppendLine();

            foreach (string line in Wrap(explanation!, MaximumDocumentationLineLength - 3))
            {
                text.Append("// ").Append(line).AppendLine();
            }
        }

        text.Append("//").AppendLine();

        var rootDocumentation = rootType.GetCustomAttribute<JsonDocumentationAttribute>(true);
        AppendDocumentation(
            text,
            0,
            Combine(rootDocumentation?.Description, rootDocumentation?.AvailableSince),
            example: null);

        // The whole tree sits under the section name, matching how the product reads it from its
        // settings.
        text.Append("{ ").Append(Json(sectionName)).Append(':').AppendLine();

        WriteObject(text, rootType, CreateInstance(rootType), IndentationStep, Spaces(IndentationStep) + "{ ", IndentationStep, new HashSet<Type>(), 1);

        text.Append('}').AppendLine();

        return text.ToString();
    }

    /// <summary>
    /// The JSON files the configuration is read from, in the order of their providers.
    /// </summary>
    public static List<string> GetFilesRead(IConfiguration configuration)
    {
        var filesRead = new List<string>();

        if (configuration is IConfigurationRoot root)
        {
            foreach (IConfigurationProvider provider in root.Providers)
            {
                if (provider is JsonConfigurationProvider json && !string.IsNullOrEmpty(json.Source.Path))
                {
                    // Only a physical file provider has a root folder; otherwise the path is kept
                    // as the provider gives it.
                    string? providerRoot = (json.Source.FileProvider as PhysicalFileProvider)?.Root;

                    filesRead.Add(providerRoot is null
                        ? json.Source.Path
                        : Path.Combine(providerRoot, json.Source.Path));
                }
            }
        }

        return filesRead;
    }

    /// <summary>
    /// The folder of the main file, otherwise the folder of the first file read.
    /// </summary>
    private static string? GetDirectoryToWriteTo(IReadOnlyList<string> filesRead)
    {
        // The folder of appsettings.json is preferred so the sample lands next to the main
        // settings file even when another file is read first.
        string? mainFile = filesRead.FirstOrDefault(f => string.Equals(Path.GetFileName(f), "appsettings.json", StringComparison.OrdinalIgnoreCase))
            ?? filesRead.FirstOrDefault();

        return mainFile is null ? null : Path.GetDirectoryName(mainFile);
    }

    private static ConfigurationSampleWriteOutcome Report(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string productName,
        string? directory,
        ConfigurationSampleWriteOutcome outcome)
    {
        string messageKey;
        string messageText;
        LoggingLevel level = LoggingLevel.Info;

        switch (outcome.Result)
        {
            case ConfigurationSampleWriteResult.Written:
                messageKey = "itgencsw001";
                messageText = StringifyFormat.FormatSafe(
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_csw001_msg_par2"),
                    productName,
                    outcome.Path!);
                break;

            case ConfigurationSampleWriteResult.Unchanged:
                messageKey = "itgencsw002";
                messageText = StringifyFormat.FormatSafe(
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_csw002_msg_par2"),
                    productName,
                    outcome.Path!);
                break;

            case ConfigurationSampleWriteResult.WrittenToTemporaryFolder:
                messageKey = "itgencsw003";
                messageText = StringifyFormat.FormatSafe(
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_csw003_msg_par3"),
                    productName,
                    outcome.Path!,
                    directory ?? "?");
                break;

            default:
                messageKey = "itgencsw004";
                messageText = StringifyFormat.FormatSafe(
                    TranslationsManual.GetTranslationOfKey(owner, executionOptions, "fenladex_basics_csw004_msg_par2"),
                    productName,
                    outcome.Exception?.Message);
                level = LoggingLevel.Warning;
                break;
        }

        // Failures always go to the error output, even when console reporting is off.
        if (level == LoggingLevel.Warning)
        {
            Console.Error.WriteLine($"{messageKey} {messageText}");
        }
        else if (ReportOnConsole)
        {
            Console.WriteLine($"{messageKey} {messageText}");
        }

        DraritixTrace.WriteLine(
            owner,
            executionOptions,
            messageText,
            messageKey,
            level,
            path: outcome.Path);

        return outcome;
    }

    /// <summary>
    /// Writes the file only when its content differs.
    /// </summary>
    private static bool WriteIfChanged(GlobalState owner, ExecutionOptions executionOptions, string path, string text)
    {
        if (File.Exists(path))
        {
            string? existing = FileBasicUtility.ReadAllTextFromFile(
                owner,
                executionOptions,
                path,
                FileShare.ReadWrite,
                Utf8WithoutBom,
                true,
                3,
                250,
                100,
                false,
                true);

            // Line endings are normalised before comparing, so a file checked out or edited with
            // CRLF endings does not count as changed and is not rewritten on every start.
            if (existing is not null && string.Equals(existing.Replace("\r\n", "\n"), text.Replace("\r\n", "\n"), StringComparison.Ordinal))
            {
                return false;
            }
        }

        // The atomic write keeps a reader from ever seeing a half-written sample.
        FileBasicUtility.WriteAllTextToFileAtomic(owner, executionOptions, path, text, Utf8WithoutBom, false);

        return true;
    }

    private static void WriteObject(
        StringBuilder text,
        Type type,
        object? instance,
        int indentation,
        string firstChildPrefix,
        int childIndentation,
        HashSet<Type> lineage,
        int depth)
    {
        // Past the depth limit, or when the type is already being written further up this branch,
        // the object is written as empty braces instead of recursing.
        List<PropertyDocumentation> properties = depth > MaximumStructureDepth || lineage.Contains(type)
            ? []
            : GetPropertyDocumentations(
                type,
                instance);

        if (properties.Count == 0)
        {
            text.Append(firstChildPrefix.TrimEnd()).Append('}').AppendLine();
            return;
        }

        // The type stays in the lineage only while its own properties are written and is removed
        // afterwards, so the same type may still appear in sibling branches; only a type nested
        // inside itself is cut off.
        lineage.Add(type);

        for (int i = 0; i < properties.Count; i++)
        {
            PropertyDocumentation property = properties[i];
            bool first = i == 0;

            AppendDocumentation(text, first ? indentation : childIndentation, property.Description, property.Example);

            // The first property shares its line with the opening brace or bracket passed in by
            // the caller, and later properties start with a leading comma.
            text.Append(first ? firstChildPrefix : Spaces(childIndentation) + ", ");
            text.Append(Json(property.Key)).Append(':');

            WriteProperty(
                text,
                property,
                childIndentation + IndentationStep,
                lineage,
                depth);
        }

        text.Append(Spaces(childIndentation)).Append('}').AppendLine();
        lineage.Remove(type);
    }

    private static void WriteProperty(
        StringBuilder text,
        PropertyDocumentation property,
        int indentation,
        HashSet<Type> lineage,
        int depth)
    {
        // An array or dictionary whose element type is abstract, an interface, too deep, recursive
        // or without documented properties is written as empty brackets or braces, not followed.
        if ((property.Kind == PropertyDocumentationKind.Array || property.Kind == PropertyDocumentationKind.Dictionary)
            && !Follow(property.ValueType, lineage, depth + 1))
        {
            // A structure that is not followed is written empty.
            text.Append(property.Kind == PropertyDocumentationKind.Array ? " []" : " {}").AppendLine();
            return;
        }

        switch (property.Kind)
        {
            case PropertyDocumentationKind.Object:
                text.AppendLine();
                WriteObject(
                    text,
                    property.ValueType,
                    property.DefaultValue ?? CreateInstance(property.ValueType),
                    indentation,
                    Spaces(indentation) + "{ ",
                    indentation,
                    lineage,
                    depth + 1);
                break;

            case PropertyDocumentationKind.Array:
                text.AppendLine();
                // The array entry's properties are indented one step further than the bracket, so
                // that "[ { " and the following ", " lines line up under the brace.
                WriteObject(
                    text,
                    property.ValueType,
                    CreateInstance(property.ValueType),
                    indentation,
                    Spaces(indentation) + "[ { ",
                    indentation + IndentationStep,
                    lineage,
                    depth + 1);
                text.Append(Spaces(indentation)).Append(']').AppendLine();
                break;

            case PropertyDocumentationKind.Dictionary:
                text.AppendLine();
                // The example key says what a key looks like.
                text.Append(Spaces(indentation)).Append("{ ").Append(Json("<name>")).Append(':').AppendLine();
                WriteObject(
                    text,
                    property.ValueType,
                    CreateInstance(property.ValueType),
                    indentation + IndentationStep,
                    Spaces(indentation + IndentationStep) + "{ ",
                    indentation + IndentationStep,
                    lineage,
                    depth + 1);
                text.Append(Spaces(indentation)).Append('}').AppendLine();
                break;

            case PropertyDocumentationKind.Indexed:
                // A collection of simple values is written on one line when it fits.
                var values = ToJsonArray(property.DefaultValue).Select(Json).ToList();

                string inline = values.Count == 0
                    ? "[]"
                    : "[ " + string.Join(", ", values) + " ]";

                // The one-line form is kept only when indentation plus text fits within 100
                // characters; for example at indentation 8, an inline list of up to 92 characters
                // stays on one line.
                if (indentation + inline.Length <= MaximumDocumentationLineLength)
                {
                    text.Append(' ').Append(inline).AppendLine();
                    break;
                }

                text.AppendLine();

                for (int i = 0; i < values.Count; i++)
                {
                    // Each value goes on its own line with a leading comma, in the same style as
                    // object properties; an empty list never reaches this branch because "[]"
                    // always fits.
                    text.Append(Spaces(indentation)).Append(i == 0 ? "[ " : ", ").Append(values[i]).AppendLine();
                }

                text.Append(Spaces(indentation)).Append(']').AppendLine();
                break;

            case PropertyDocumentationKind.DictionaryEmpty:
                text.Append(" {}").AppendLine();
                break;

            default:
                text.Append(' ').Append(Json(property.DefaultValue)).AppendLine();
                break;
        }
    }

    /// <summary>
    /// Whether a structure of this type is followed at all.
    /// </summary>
    /// <remarks>
    /// A type already in its own lineage would recurse forever, and a type without documented
    /// properties has nothing to show: both are written empty instead.
    /// </remarks>
    private static bool Follow(Type type, HashSet<Type> lineage, int depth)
    {
        // Creating an instance here lets types without a public parameterless constructor still be
        // checked by their declared properties, since a null instance just yields null values.
        return !type.IsAbstract
               && !type.IsInterface
               && depth <= MaximumStructureDepth
               && !lineage.Contains(type)
               && GetPropertyDocumentations(type, CreateInstance(type)).Count > 0;
    }

    /// <summary>
    /// The properties of a type, with their documentation.
    /// </summary>
    private static List<PropertyDocumentation> GetPropertyDocumentations(Type type, object? instance)
    {
        var result = new List<PropertyDocumentation>();

        foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
        {
            if (property.GetMethod is null || !property.GetMethod.IsPublic || property.GetIndexParameters().Length > 0)
            {
                continue;
            }

            Type propertyType = property.PropertyType;
            object? value = GetValue(property, instance);

            bool isSettable = property.SetMethod is not null && property.SetMethod.IsPublic;

            // The compiler-generated backing-field name is how an auto-property is told apart from
            // a computed getter, which is never documented when it has no public setter.
            bool hasBackingField = type
                .GetField($"<{property.Name}>k__BackingField", BindingFlags.NonPublic | BindingFlags.Instance) is not null;

            // A read-only property is only documented when it is an initialised auto-property
            // holding a structure or a collection.
            if (!isSettable && !(hasBackingField && !IsSimpleValue(propertyType) && value is not null))
            {
                continue;
            }

            var documentation = property.GetCustomAttribute<JsonDocumentationAttribute>(true);
            string? key = property.GetCustomAttribute<ConfigurationKeyNameAttribute>(true)?.Name;

            // An undocumented property without key name that is ignored for JSON is skipped.
            if (documentation is null
                && key is null
                && property.GetCustomAttributes(true).Any(attribute => attribute.GetType().Name == "JsonIgnoreAttribute"))
            {
                continue;
            }

            result.Add(Describe(property, propertyType, value, documentation, key ?? property.Name));
        }

        return result;
    }

    private static PropertyDocumentation Describe(
        PropertyInfo property,
        Type type,
        object? value,
        JsonDocumentationAttribute? documentation,
        string key)
    {
        var description = Combine(documentation?.Description, documentation?.AvailableSince);
        var example = documentation?.Example;
        Type nonNullable = Nullable.GetUnderlyingType(type) ?? type;

        if (IsSimpleValue(type))
        {
            // The values of an enumeration are written down next to the setting, unless the
            // description already enumerates them.
            if (nonNullable.IsEnum)
            {
                string[] names = Enum.GetNames(nonNullable);

                // The list of names is added only when the description does not already mention
                // every name; for an enumeration with Low and High, a description containing both
                // words is left as it is.
                if (description is null || !names.All(description.Contains))
                {
                    description = (description is null ? string.Empty : description + " ") + "One of: " + string.Join(", ", names) + ".";
                }
            }

            object? sampleValue;

            // Only string secrets are masked; a secret-looking property of another simple type
            // keeps its default value.
            if (IsSecret(property, documentation) && nonNullable == typeof(string))
            {
                // Secret material never reaches the sample.
                sampleValue = ConfigurationSampleWriter.SecretSampleValue;
            }
            else
            {
                // An explicit documented default wins over the value of a fresh instance, and a
                // value type without either is written with its zero value so the sample never
                // shows null for it.
                sampleValue = documentation?.Default
                    ?? value
                    ?? ((type.IsValueType) ? Activator.CreateInstance(type) : null);
            }

            return new PropertyDocumentation(key, description, example, PropertyDocumentationKind.Value, nonNullable, sampleValue);
        }

        Type? element = GetElementType(type);

        if (element is not null)
        {
            // A collection of structures is a JSON array with one entry to copy.
            if (!IsSimpleValue(Nullable.GetUnderlyingType(element) ?? element) && GetElementType(element) is null && GetDictionaryValueType(element) is null)
            {
                return new PropertyDocumentation(key, description ?? element.GetCustomAttribute<JsonDocumentationAttribute>(true)?.Description, example, PropertyDocumentationKind.Array, element, null);
            }

            return new PropertyDocumentation(key, description, example, PropertyDocumentationKind.Indexed, element, documentation?.Default ?? value);
        }

        Type? dictionaryValue = GetDictionaryValueType(type);

        if (dictionaryValue is not null)
        {
            // A dictionary of simple values has no structure to show, so it is written as empty
            // braces; only a dictionary of structures gets the example key.
            return !IsSimpleValue(Nullable.GetUnderlyingType(dictionaryValue) ?? dictionaryValue)
                ? new PropertyDocumentation(key, description ?? dictionaryValue.GetCustomAttribute<JsonDocumentationAttribute>(true)?.Description, example, PropertyDocumentationKind.Dictionary, dictionaryValue, null)
                : new PropertyDocumentation(key, description, example, PropertyDocumentationKind.DictionaryEmpty, dictionaryValue, null);
        }

        return new PropertyDocumentation(key, description ?? nonNullable.GetCustomAttribute<JsonDocumentationAttribute>(true)?.Description, example, PropertyDocumentationKind.Object, nonNullable, value);
    }

    /// <summary>
    /// Whether the property holds secret material by naming, for the sample only.
    /// </summary>
    public static bool IsSecret(PropertyInfo property, JsonDocumentationAttribute? documentation)
    {
        // A documented password format marks the setting as secret regardless of its name.
        if (string.Equals(documentation?.Format, "password", StringComparison.OrdinalIgnoreCase))
        {
            return true;
        }

        var name = property.Name.ToLowerInvariant();

        // A name of settings describing what material is: no material of its own.
        if (name.StartsWith("parametername", StringComparison.Ordinal)
            || KeyNamesExcludedFromSecret.Any(suffix => name.EndsWith(suffix, StringComparison.Ordinal)))
        {
            return false;
        }

        return SecretKeyNameFragments.Any(segment => name.Contains(segment));
    }

    private static bool IsSimpleValue(Type type)
    {
        Type t = Nullable.GetUnderlyingType(type) ?? type;

        return t.IsPrimitive
               || t.IsEnum
               || t == typeof(string)
               || t == typeof(decimal)
               || t == typeof(DateTime)
               || t == typeof(DateTimeOffset)
               || t == typeof(TimeSpan)
               || t == typeof(Guid)
               || t == typeof(Uri)
               || t.FullName == "System.Net.IPAddress";
    }

    private static Type? GetElementType(Type type)
    {
        if (type.IsArray)
        {
            return type.GetElementType();
        }

        // Walking the base types also finds a collection declared by deriving from List or
        // HashSet; string is excluded because it is a collection of characters.
        for (Type? current = type; current is not null && current != typeof(object) && current != typeof(string); current = current.BaseType)
        {
            if (!current.IsGenericType)
            {
                continue;
            }

            Type definition = current.GetGenericTypeDefinition();

            if (definition == typeof(List<>)
                || definition == typeof(IList<>)
                || definition == typeof(IEnumerable<>)
                || definition == typeof(ICollection<>)
                || definition == typeof(HashSet<>)
                || definition == typeof(IReadOnlyList<>)
                || definition == typeof(IReadOnlyCollection<>))
            {
                // Only the listed generic definitions count, so a class that merely implements one
                // of these interfaces without deriving from a listed type is not treated as a
                // collection.
                return current.GetGenericArguments()[0];
            }
        }

        return null;
    }

    private static Type? GetDictionaryValueType(Type type)
    {
        for (Type? current = type; current is not null && current != typeof(object); current = current.BaseType)
        {
            if (!current.IsGenericType)
            {
                continue;
            }

            Type definition = current.GetGenericTypeDefinition();

            if (definition == typeof(Dictionary<,>)
                || definition == typeof(IDictionary<,>)
                || definition == typeof(IReadOnlyDictionary<,>)
                || definition == typeof(SortedDictionary<,>))
            {
                // The second generic argument is the value type; the key is always written as the
                // example key, whatever its type.
                return current.GetGenericArguments()[1];
            }
        }

        return null;
    }

    /// <summary>
    /// An instance with the default values of a type, when it can be created.
    /// </summary>
    private static object? CreateInstance(Type type)
    {
        try
        {
            // Any failure of the constructor yields null, so a type that cannot be created is
            // documented from its declared types only, without defaults.
            return type.IsAbstract || type.IsInterface ? null : Activator.CreateInstance(type);
        }
        catch
        {
            return null;
        }
    }

    private static object? GetValue(PropertyInfo property, object? instance)
    {
        if (instance is null)
        {
            return null;
        }

        try
        {
            // A getter that throws is treated as having no value rather than failing the whole
            // sample.
            return property.GetValue(instance);
        }
        catch
        {
            return null;
        }
    }

    /// <summary>
    /// The entries of a collection default value; nothing for anything else.
    /// </summary>
    private static IEnumerable<object?> ToJsonArray(object? value)
    {
        if (value is IEnumerable enumerable && value is not string)
        {
            foreach (object? entry in enumerable)
            {
                yield return entry;
            }
        }
    }

    /// <summary>
    /// A value as a JSON literal.
    /// </summary>
    private static string Json(object? value)
    {
        switch (value)
        {
            case null:
                return "null";
            case bool b:
                return b ? "true" : "false";
            case string s:
                return JsonSerializer.Serialize(s, CompactEscaping);
            case Enum e:
                return JsonSerializer.Serialize(e.ToString(), CompactEscaping);
            case TimeSpan t:
                // The constant "c" format gives the invariant d.hh:mm:ss form, for example
                // "00:05:00" for five minutes.
                return JsonSerializer.Serialize(t.ToString("c", CultureInfo.InvariantCulture), CompactEscaping);
            case DateTime d:
                return JsonSerializer.Serialize(d.ToString("O", CultureInfo.InvariantCulture), CompactEscaping);
            case float:
            case double:
            case decimal:
            case sbyte:
            case byte:
            case short:
            case ushort:
            case int:
            case uint:
            case long:
            case ulong:
                // Numbers are written in the invariant culture so a decimal comma from the current
                // culture never breaks the JSON.
                return ((IFormattable)value).ToString(null, CultureInfo.InvariantCulture);
            default:
                // Any other simple value, such as Guid, Uri or an IP address, is written as its
                // invariant string.
                return JsonSerializer.Serialize(Convert.ToString(value, CultureInfo.InvariantCulture), CompactEscaping);
        }
    }

    private static string Slug(string name)
    {
        var result = new StringBuilder(name.Length);
        bool dash = false;

        foreach (char c in name.ToLowerInvariant())
        {
            if (c is >= 'a' and <= 'z' or >= '0' and <= '9')
            {
                // Runs of other characters become a single dash, and leading or trailing runs add
                // none; "My Product 2" becomes "my-product-2".
                if (dash && result.Length > 0)
                {
                    result.Append('-');
                }

                result.Append(c);
                dash = false;
            }
            else
            {
                dash = true;
            }
        }

        return result.ToString();
    }

    /// <summary>
    /// The version the sample is named and written with: of the assembly the root type is defined
    /// in, otherwise of this library.
    /// </summary>
    public static Version GetProductVersion(Type rootType)
    {
        // A root type whose assembly reports version 0.0 (or none) falls back to this library's
        // version, so a sample never gets named with a meaningless 0-0 when a real version is
        // available.
        var version = rootType.Assembly.GetName().Version;

        return version is not null && (version.Major > 0 || version.Minor > 0)
            ? version
            : typeof(ConfigurationSampleWriter).Assembly.GetName().Version ?? new Version(0, 0);
    }

    private static string Spaces(int count)
    {
        return new string(' ', count);
    }

    /// <summary>
    /// The prose and the version together, on one full stop.
    /// </summary>
    private static string? Combine(string? description, string? availableSince)
    {
        if (string.IsNullOrWhiteSpace(availableSince))
        {
            return description;
        }

        // For a description "Timeout." and version "4.2" this gives "Timeout. Available since
        // release 4.2.".
        string versioned = "Available since release " + availableSince!.Trim() + ".";

        return string.IsNullOrWhiteSpace(description)
            ? versioned
            : description!.TrimEnd() + " " + versioned;
    }

    /// <summary>
    /// The description and the example as comment lines.
    /// </summary>
    private static void AppendDocumentation(StringBuilder text, int indentation, string? description, string? example)
    {
        if (string.IsNullOrWhiteSpace(description) && string.IsNullOrWhiteSpace(example))
        {
            return;
        }

        string prefix = Spaces(indentation) + "//";

        text.Append(prefix).AppendLine();

        // The width leaves room for the indentation and the "// " prefix, so every comment line
        // stays within 100 characters.
        foreach (string line in Wrap(description, MaximumDocumentationLineLength - indentation - 3))
        {
            text.Append(prefix).Append(' ').Append(line).AppendLine();
        }

        if (!string.IsNullOrWhiteSpace(example))
        {
            var exampleLines = example!.Replace("\r\n", "\n").Split('\n');

            for (int i = 0; i < exampleLines.Length; i++)
            {
                // Continuation lines are indented by the width of " Example: " so a multi-line
                // example stays aligned.
                text.Append(prefix).Append(i == 0 ? " Example: " : "          ").Append(exampleLines[i].TrimEnd()).AppendLine();
            }
        }

        text.Append(prefix).AppendLine();
    }

    private static IEnumerable<string> Wrap(string? words, int width)
    {
        if (string.IsNullOrWhiteSpace(words))
        {
            yield break;
        }

        var line = new StringBuilder();

        // Each line of the words starts a new comment line.
        foreach (string paragraph in words!.Replace("\r\n", "\n").Split('\n'))
        {
            foreach (string word in paragraph.Split([' ', '\t'], StringSplitOptions.RemoveEmptyEntries))
            {
                // A single word longer than the width is still written on its own line, never
                // split.
                if (line.Length > 0 && line.Length + 1 + word.Length > width)
                {
                    yield return line.ToString();
                    line.Clear();
                }

                if (line.Length > 0)
                {
                    line.Append(' ');
                }

                line.Append(word);
            }

            // Each paragraph closes its own line, so line breaks in the description are kept in
            // the comment.
            if (line.Length > 0)
            {
                yield return line.ToString();
                line.Clear();
            }
        }
    }

    /// <summary>
    /// A property of a product's configuration tree, with its documentation.
    /// </summary>
    private sealed class PropertyDocumentation
    {
        public PropertyDocumentation(string key, string? description, string? example, PropertyDocumentationKind kind, Type valueType, object? defaultValue)
        {
            Key = key;
            Description = description;
            Example = example;
            Kind = kind;
            ValueType = valueType;
            DefaultValue = defaultValue;
        }

        /// <summary>
        /// The key the configuration reads it under.
        /// </summary>
        public string Key { get; }

        /// <summary>
        /// The description.
        /// </summary>
        public string? Description { get; }

        /// <summary>
        /// An example value, shown as comment.
        /// </summary>
        public string? Example { get; }

        /// <summary>
        /// What the value is.
        /// </summary>
        public PropertyDocumentationKind Kind { get; }

        /// <summary>
        /// The type of the value: the element type of a collection or a dictionary.
        /// </summary>
        public Type ValueType { get; }

        /// <summary>
        /// The default value.
        /// </summary>
        public object? DefaultValue { get; }
    }

    /// <summary>
    /// What a <see cref="PropertyDocumentation"/> holds.
    /// </summary>
    private enum PropertyDocumentationKind
    {
        /// <summary>
        /// A simple value: a literal with its default.
        /// </summary>
        Value,

        /// <summary>
        /// A structure: braces.
        /// </summary>
        Object,

        /// <summary>
        /// A collection of simple values: brackets, on one line when it fits.
        /// </summary>
        Indexed,

        /// <summary>
        /// A JSON array of structures: brackets, one entry to copy.
        /// </summary>
        Array,

        /// <summary>
        /// A dictionary of simple values: empty braces.
        /// </summary>
        DictionaryEmpty,

        /// <summary>
        /// A dictionary of structures: braces, the keys are the customer's to pick.
        /// </summary>
        Dictionary,
    }
}
