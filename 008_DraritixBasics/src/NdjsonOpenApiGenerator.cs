/*
 * Generates an OpenAPI 3.0.3 JSON description of a .NET record type from reflection and keeps it
 * on disk beside the data files the type describes. EnsureWritten is the entry point: it builds
 * the text once through Generate, which drives WriteSpecification, WriteRecordProperties,
 * WritePropertySchema and their helpers over a Utf8JsonWriter. It then stores the text under an
 * unversioned and a version-suffixed file name, touching a file only when its text differs. A
 * process-wide dictionary keyed by directory and assembly-qualified type name remembers finished
 * writes, so later calls return without generating or reading anything until ForgetWritten clears
 * it. The serializer flavour and file kind in the options decide property names, ignored members,
 * content type and whether nested objects are expanded.
 */
using System.Collections.Concurrent;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Draritix.Basics;

public static class NdjsonOpenApiGenerator
{
  /// <summary>
  /// Suffix of both written files; GetFileName appends it after the type name and the optional
  /// version.
  /// </summary>
  public
    const
      string
        FILE_NAME_EXTENSION
    =
      ".swagger.json"
  ;

  /// <summary>
  /// Evaluates to "Draritix.Basics.NdjsonOpenApiGenerator" and is written as the
  /// x-draritix-generator value of every specification; because it is built with nameof, it follows
  /// the namespace and class if they are renamed.
  /// </summary>
  public
    const
      string
        GENERATOR_NAME
    =
      $"{nameof(Draritix)}.{nameof(Basics)}.{nameof(NdjsonOpenApiGenerator)}"
  ;

  /// <summary>
  /// Written as the "openapi" field; the layout produced below, with "nullable" flags and
  /// components/schemas, is the 3.0 form.
  /// </summary>
  private
    const
      string
        OPEN_API_VERSION
    =
      "3.0.3"
  ;

  /// <summary>
  /// Media type for the response content and x-draritix-content-type whenever the file kind is not
  /// JsonDocument, meaning one JSON object per line.
  /// </summary>
  private
    const
      string
        NDJSON_CONTENT_TYPE
    =
      "application/x-ndjson"
  ;

  /// <summary>
  /// Media type used instead when the options say every file holds one whole JSON document.
  /// </summary>
  private
    const
      string
        JSON_CONTENT_TYPE
    =
      "application/json"
  ;

  /// <summary>
  /// Placeholder in a text of the options for the path of the specification file.
  /// </summary>
  private
    const
      string
        SPECIFICATION_REFERENCE
    =
      "{specification}"
  ;

  /// <summary>
  /// Placeholder in a text of the options for the directory of the specification file.
  /// </summary>
  private
    const
      string
        DIRECTORY_REFERENCE
    =
      "{directory}"
  ;

  /// <summary>
  /// Written text files read with the same encoding.
  /// </summary>
  private
    static
      readonly
        UTF8Encoding
          WRITTEN_TEXT_ENCODING
    =
      new (
        encoderShouldEmitUTF8Identifier:
          false
      );

  /// <summary>
  /// Maps the key built in EnsureWritten (full directory path, "|", assembly-qualified type name)
  /// to the unversioned specification path already written there. It is shared by every caller and
  /// thread in the process. An entry is added only after both files were written or found equal, so
  /// a failed attempt is retried on the next call.
  /// </summary>
  private
    static
      readonly
        ConcurrentDictionary<string, string>
          WRITTEN
    =
      new (
        StringComparer.Ordinal
      );

  /// <summary>
  /// Joins the full type name, an optional "-version" and the extension. Example: type Shop.Order
  /// with version "2.1" gives "Shop.Order-2.1.swagger.json". With null the conditional yields a
  /// null string, which concatenation treats as empty, giving "Shop.Order.swagger.json".
  /// </summary>
  public
    static
      string
        GetFileName(
          Type
            recordType
        ,
          string?
            version
        )
    =>
      (
        recordType.FullName ?? recordType.Name
      ) +
      (
        version is not null
          ? $"-{version}"
          : null
      ) +
      FILE_NAME_EXTENSION
  ;

  public
    static
      string
        GetVersionText(
          Type
            recordType
        )
    {
      Version
        ?assemblyVersion
          =
      recordType
        .Assembly
          .GetName()
            .Version
      ;

      return
        assemblyVersion is not null
          ? string.Format(
              CultureInfo.InvariantCulture,
              "{0}.{1}",
              assemblyVersion.Major,
              assemblyVersion.Minor
            )
          : "0.0.0"
      ;
    }

  /// <summary>
  /// Gets the name of a CLR type, with the type arguments of a constructed generic type written as their
  /// own names together with the name of their assembly.
  /// </summary>
  /// <remarks>
  /// An open generic definition has no generic arguments and keeps the full name as written.
  /// </remarks>
  /// <returns>The type name, never <c>null</c>.</returns>
  public static
    string
      GetClrTypeName(
        Type
          type
      )
  {
    // Plain types and open definitions such as List`1 need no argument expansion and return their
    // FullName directly, or Name when FullName is null, as for a generic parameter.
    if (
      !
        type
          .IsGenericType
      ||
        type
          .IsGenericTypeDefinition
    )
    {
      return
        type
          .FullName
            ??
          type
            .Name
        ;
    }

    Type
      definition
    =
      type
        .GetGenericTypeDefinition()
    ;

    // The arguments are built by hand because the FullName of a constructed generic type carries
    // the full assembly-qualified names of its arguments, including version, culture and key. Each
    // argument is recursed into, so nested generics get the same form, and is paired only with its
    // assembly's simple name. Example: Dictionary<string, List<int>> becomes
    // System.Collections.Generic.Dictionary`2[[System.String,
    // A],[System.Collections.Generic.List`1[[System.Int32, A]], A]], where A is the simple name of
    // each argument's assembly.
    string
      arguments
    =
      string
        .Join(
          ",",
            type
              .GetGenericArguments()
                .Select(
                  (
                    c
                  ) =>
                    $"[{NdjsonOpenApiGenerator.GetClrTypeName(c)}, {c.Assembly.GetName().Name}]"
                )
        )
    ;

    return
      $"{definition.FullName ?? definition.Name}[{arguments}]";
  }

  /// <summary>
  /// Writes the specification of a type in a directory, once under the name without the version and once
  /// under the name with the version of the assembly.
  /// </summary>
  /// <remarks>
  /// A file is only written when its content is different from what lies in the directory. Once written
  /// for a directory and a type, the specification is not generated again during the process.
  /// </remarks>
  public static
    NdjsonOpenApiWriteOutcome
      EnsureWritten(
        GlobalState
          owner
      ,
        ExecutionOptions
          executionOptions
      ,
        Type
          recordType
      ,
        string
          directory
      ,
        NdjsonOpenApiOptions
          options
      )
  {
    // The full path with trailing separators trimmed lets "data", "./data/" and the absolute form
    // of the same folder share one key. The assembly-qualified name carries the assembly version,
    // so another version of the type loaded in the same process gets its own entry.
    string
      cacheKey
    =
      NdjsonOpenApiGenerator.GetFullDirectoryPath(directory) + "|" + recordType.AssemblyQualifiedName
    ;

    // A hit skips generation and disk access entirely and reports Unchanged, even if the files
    // were edited or deleted since then; ForgetWritten forces a fresh comparison.
    if (
      WRITTEN.TryGetValue(
        cacheKey,
        out string?
          specificationPath
      )
    )
    {
      return
        new NdjsonOpenApiWriteOutcome(
          NdjsonOpenApiWriteResult.Unchanged,
          specificationPath,
          null
        )
      ;
    }

    try
    {
      // Both names are combined with the directory exactly as passed, not its full path. A
      // relative directory therefore gives a relative returned path and relative paths inside the
      // text.
      string
        unversionedSpecificationPath
      =
        Path.Combine(
          directory,
          NdjsonOpenApiGenerator.GetFileName(
            recordType,
            version:
              null
          )
        )
      ;

      string
        versionedSpecificationPath
      =
        Path.Combine(
          directory,
          NdjsonOpenApiGenerator.GetFileName(
            recordType,
            NdjsonOpenApiGenerator.GetVersionText(
              recordType
            )
          )
        )
      ;

      // One text serves both files. It is generated with the unversioned path, so {specification}
      // and {directory} in the connection-string example point to that file in the versioned copy
      // too.
      string
        text
      =
        NdjsonOpenApiGenerator.Generate(
          recordType,
          options,
          specificationPath:
            unversionedSpecificationPath
        )
      ;

      // Generation runs before the directory is created, so a type whose description throws fails
      // before any directory is made.
      FileBasicUtility.EnsureDirectoryExists(
        owner,
        executionOptions,
        directory,
        false
      );

      // The versioned file is written first; if that write throws, the unversioned file keeps its
      // old content and the catch below reports Failed.
      bool
        versionedChanged
      =
        NdjsonOpenApiGenerator.WriteIfChanged(
          owner,
          executionOptions,
          versionedSpecificationPath,
          text
        )
      ;

      bool
        unversionedChanged
      =
        NdjsonOpenApiGenerator.WriteIfChanged(
          owner,
          executionOptions,
          unversionedSpecificationPath,
          text
        )
      ;

      // Recorded only after both writes returned. Concurrent callers for the same key may both get
      // here; the indexer then just overwrites the entry with the same path.
      WRITTEN[cacheKey]
        = unversionedSpecificationPath;

      // Written when either file was created or replaced, Unchanged when both already held this
      // exact text.
      return
        new NdjsonOpenApiWriteOutcome(
          versionedChanged || unversionedChanged
            ? NdjsonOpenApiWriteResult.Written
            : NdjsonOpenApiWriteResult.Unchanged,
          unversionedSpecificationPath,
          null
        )
      ;
    }
    catch (Exception e)
    {
      // Any exception, whether from reflection, JSON writing or file access, becomes a Failed
      // outcome carrying it and no path; nothing is cached, so the next call tries again.
      return
        new NdjsonOpenApiWriteOutcome(
          NdjsonOpenApiWriteResult.Failed,
          null,
          e
        )
      ;
    }
  }

  /// <summary>
  /// Empties the shared cache so that each later EnsureWritten regenerates its text and compares it
  /// with the disk again; no file is touched.
  /// </summary>
  public
    static
      void
        ForgetWritten(
        )
    => NdjsonOpenApiGenerator.WRITTEN.Clear();

  /// <summary>
  /// Generates the OpenAPI specification from the metadata of a record type.
  /// </summary>
  public static
    string
      Generate(
        Type
          recordType
      ,
        NdjsonOpenApiOptions
          options
      ,
        string
          ?specificationPath
          =
        null
      )
  {
    using MemoryStream
      stream
    =
      new (capacity:16384);

    using (
      Utf8JsonWriter
        writer
      =
        new (
          stream,
          new JsonWriterOptions()
          {
            Indented
              =
            true,
            Encoder
              =
            JavaScriptEncoder.UnsafeRelaxedJsonEscaping
          }
        )
    )
    {
      NdjsonOpenApiGenerator.WriteSpecification(
        writer,
        recordType,
        options,
        specificationPath
      );
    }

    // The writer emits no byte order mark, so decoding the raw bytes gives exactly the text that
    // WriteIfChanged compares and then writes with the BOM-less encoding.
    return
      Encoding.UTF8.GetString(
        stream.ToArray()
      );
  }

  /// <summary>
  /// Resolves a relative directory against the current directory and drops trailing separators; the
  /// result is used only for the cache key, never for the files written.
  /// </summary>
  private static
    string
      GetFullDirectoryPath(
        string
          directory
      )
  =>
    Path
      .GetFullPath(
        directory
      )
      .TrimEnd(
        Path.DirectorySeparatorChar,
        Path.AltDirectorySeparatorChar
      )
  ;

  /// <summary>
  /// Writes the specification only when its content is different from the file on disk.
  /// </summary>
  /// <returns><c>true</c> when the file was written; <c>false</c> when its content was already as wanted.</returns>
  private static
    bool
      WriteIfChanged(
        GlobalState
          owner
      ,
        ExecutionOptions
          executionOptions
      ,
        string
          specificationPath
      ,
        string
          text
      )
  {
    // A missing file always needs writing. An existing one is read with the same encoding used for
    // writing, so an unchanged file decodes to exactly the generated text.
    if (
      File.Exists(
        specificationPath
      )
    )
    {
      string
        existingText
      =
        FileBasicUtility
          .ReadAllTextFromFile(
            owner,
            executionOptions,
            specificationPath,
            FileShare.ReadWrite,
            NdjsonOpenApiGenerator
              .WRITTEN_TEXT_ENCODING,
            true,
            3,
            250,
            100,
            false,
            true
          )
      ;

      // Ordinal comparison: any difference, including a changed assembly version, module version
      // id or whitespace, triggers a rewrite. Identical text leaves the file, and so its
      // modification time, untouched.
      if (
        string
          .Equals(
            existingText,
            text,
            StringComparison
              .Ordinal
          )
      )
      {
        return
          false
        ;
      }
    }

    FileBasicUtility
      .WriteAllTextToFile(
        owner,
        executionOptions,
        specificationPath,
        text,
        false,
        NdjsonOpenApiGenerator
          .WRITTEN_TEXT_ENCODING,
        false,
        3,
        250,
        100,
        null,
        null,
        true
      );

    return
      true;
  }

  /// <summary>
  /// Emits the whole document in one pass: info with generator metadata, one tag named after the
  /// schema, a single GET on "/" whose 200 response references the record's component, and the
  /// component schema itself. The writer checks that every start has a matching end, so each
  /// WriteEndObject below must stay paired with its start or writing throws.
  /// </summary>
  private static
    void
      WriteSpecification(
        Utf8JsonWriter
          writer
      ,
        Type
          recordType
      ,
        NdjsonOpenApiOptions
          options
      ,
        string?
          specificationPath
      )
  {
    // With inherit true, documentation placed on a base type can also be found for a derived type
    // that carries none, as far as the attribute allows inheritance.
    JsonDocumentationAttribute?
      typeDocumentation
    =
      recordType
        .GetCustomAttribute<JsonDocumentationAttribute>(
          inherit:
            true
        );

    // Takes the first non-null of the options title, the documented title and the short type name;
    // the result also feeds the operation summary and the label fallbacks below.
    string
      title
    =
      options.Title
        ?? typeDocumentation?.Title
        ?? recordType.Name
    ;

    string
      recordTypeFullName
    =
      recordType.FullName
        ?? recordType.Name
    ;

    // The short name is both the component key and the end of the $ref path, so both must use this
    // same variable.
    string
      componentName
    =
      recordType.Name
    ;

    AssemblyName
      assemblyName
    =
      recordType
        .Assembly
          .GetName()
    ;

    // JsonDocument means one object per file; every other kind is treated as newline-delimited
    // records.
    bool
      isJsonDocument
    =
      options.FileKind
        ==
      JsonFileKind
        .JsonDocument
    ;

    string
      contentType
    =
      isJsonDocument
        ? JSON_CONTENT_TYPE
        : NDJSON_CONTENT_TYPE
    ;

    writer.WriteStartObject();
    writer.WriteString("openapi", OPEN_API_VERSION);

    writer.WriteStartObject("info");
    writer.WriteString("title", title);
    // The info version has only major.minor, while x-draritix-assembly-version below keeps all
    // four parts. That means a build-only change alters this text and rewrites both files under
    // the same versioned name.
    writer.WriteString("version", NdjsonOpenApiGenerator.GetVersionText(recordType));
    // BuildInfoDescription receives the same specification path as the connection-string field
    // below, so the two expansions agree.
    writer.WriteString("description", NdjsonOpenApiGenerator.BuildInfoDescription(recordType, options, typeDocumentation, specificationPath));
    writer.WriteStartObject("contact");
    writer.WriteString("name", options.ContactName);
    writer.WriteString("email", options.ContactEmail);
    writer.WriteString("url", options.ContactUrl);
    writer.WriteEndObject();
    writer.WriteString("x-draritix-generator", GENERATOR_NAME);
    writer.WriteString("x-draritix-record-type", recordTypeFullName);
    writer.WriteString("x-draritix-assembly", assemblyName.Name);
    writer.WriteString("x-draritix-assembly-version", assemblyName.Version?.ToString() ?? "0.0.0.0");
    // The module version id differs between builds made from different input. Putting it into the
    // text makes WriteIfChanged rewrite both files after such a rebuild, even when the version
    // numbers stay the same.
    writer.WriteString("x-draritix-assembly-mvid", recordType.Module.ModuleVersionId.ToString("D"));
    // Every flavour other than SystemTextJson is labelled Newtonsoft.Json, matching the two
    // branches of IsIgnored and GetWrittenName.
    writer.WriteString("x-draritix-serializer", options.Flavour == JsonSerializerFlavour.SystemTextJson ? "System.Text.Json" : "Newtonsoft.Json");
    writer.WriteString("x-draritix-content-type", contentType);
    writer.WriteBoolean("x-draritix-nulls-omitted", options.NullsOmitted);

    // Optional fields are left out entirely rather than written as null.
    if (options.FileNameMask is not null)
    {
      writer.WriteString("x-draritix-file-name-mask", options.FileNameMask);
    }

    // Without a specification path, as when Generate is called without one, the placeholders stay
    // in the text literally. With one, {directory} becomes the directory part of that path, so
    // "specs/Shop.Order.swagger.json" gives "specs", and a root path gives an empty string.
    if (options.ConnectionStringExample is not null)
    {
      writer.WriteString(
        "x-draritix-connection-string-example",
        NdjsonOpenApiGenerator.ExpandSpecificationReferences(
          options.ConnectionStringExample,
          specificationPath
        )
      );
    }

    writer.WriteEndObject();

    // A single tag named after the schema; the operation below lists the same name, which ties it
    // to this tag.
    writer.WriteStartArray("tags");
    writer.WriteStartObject();
    writer.WriteString("name", options.SchemaName);
    writer.WriteString(
      "description",
      isJsonDocument
        ? $"Documents of the .NET type {recordTypeFullName}, read as the table {options.SchemaName}.{options.TableName} and a child table per list."
        : $"Records of the .NET type {recordTypeFullName}, read as the table {options.SchemaName}.{options.TableName}."
    );
    writer.WriteEndObject();
    writer.WriteEndArray();

    writer.WriteStartObject("paths");

    writer.WriteStartObject("/");

    writer.WriteStartObject("get");

    writer.WriteStartArray("tags");
    writer.WriteStringValue(options.SchemaName);
    writer.WriteEndArray();

    // Example: title "Order" gives "Gets all Order records" for NDJSON files or "Gets the Order of
    // every file" for documents, unless the options supply a summary.
    writer.WriteString(
      "summary",
      options.OperationSummary
        ?? (
          isJsonDocument
            ? $"Gets the {title} of every file"
            : $"Gets all {title} records"
        )
    );

    writer.WriteString(
      "description",
      options.Description
        ?? typeDocumentation?.Description
        ?? (
          isJsonDocument
            ? $"The document of the type {recordTypeFullName} in every file of the directory."
            : $"Every record of the type {recordTypeFullName} in the files of the directory."
        )
    );

    writer.WriteString(
              "operationId",
        options.TableName
    );

    writer.WriteString("x-draritix-label-singular", options.LabelSingular ?? title);
    // The plural label falls back to the singular label, then to the title, so with only
    // LabelSingular "Order" set both labels read "Order".
    writer.WriteString("x-draritix-label-plural", options.LabelPlural ?? options.LabelSingular ?? title);

    writer.WriteStartArray("parameters");
    writer.WriteEndArray();

    // The response nests 200, content, media type and a schema holding the $ref. The six
    // WriteEndObject calls that follow close schema, media type, content, 200, responses and get
    // in that order, and the two after them close "/" and paths.
    writer.WriteStartObject("responses");
    writer.WriteStartObject("200");
    writer.WriteString("description", "Successful operation.");
    writer.WriteStartObject("content");
    writer.WriteStartObject(contentType);
    writer.WriteStartObject("schema");
    writer.WriteString("$ref", $"#/components/schemas/{componentName}");
    writer.WriteEndObject();
    writer.WriteEndObject();
    writer.WriteEndObject();
    writer.WriteEndObject();
    writer.WriteEndObject();
    writer.WriteEndObject();

    writer.WriteEndObject();
    writer.WriteEndObject();

    writer.WriteStartObject("components");
    writer.WriteStartObject("schemas");
    writer.WriteStartObject(componentName);
    writer.WriteString("type", "object");

    // A type without the attribute gets no description key at all rather than a null one.
    if (typeDocumentation is not null)
    {
      writer.WriteString("description", typeDocumentation.Description);
    }

    writer.WriteString("x-draritix-record-type", recordTypeFullName);

    // A document is described with its nested objects; a record of a line with its direct properties only.
    if (isJsonDocument)
    {
      // Seeding the set with the record type lets nested objects expand but stops where a property
      // refers back to the root type; such a property stays a plain object with a note.
      writer.WriteStartObject("properties");
      NdjsonOpenApiGenerator.WriteRecordProperties(
        writer,
        recordType,
        options,
        new HashSet<Type>() { recordType },
        string.Empty
      );
      writer.WriteEndObject();

      // The required list is always empty, whatever NullsOmitted says.
      writer.WriteStartArray("required");
      writer.WriteEndArray();
    }
    else
    {
      // Line records are described as an object with an items schema. Passing a null set makes
      // IsObjectSchema false everywhere, so nested types appear as "object" with a note instead of
      // expanded properties.
      writer.WriteStartObject("items");
      writer.WriteString("type", "object");
      writer.WriteStartObject("properties");
      NdjsonOpenApiGenerator.WriteRecordProperties(
        writer,
        recordType,
        options,
        typesBeingDescribed: null,
        string.Empty
      );
      writer.WriteEndObject();
      writer.WriteStartArray("required");
      writer.WriteEndArray();
      writer.WriteEndObject();
    }

    // Closes the component, schemas, components and finally the root object.
    writer.WriteEndObject();
    writer.WriteEndObject();
    writer.WriteEndObject();
    writer.WriteEndObject();
  }

  /// <summary>
  /// Writes one schema object per serialized property of the type, keyed by its JSON name.
  /// typesBeingDescribed is null for line records, which keeps the output flat, and holds the chain
  /// of enclosing types for documents. namePrefix gathers the titles of enclosing single objects,
  /// so list labels read as a path.
  /// </summary>
  private static
    void
      WriteRecordProperties(
        Utf8JsonWriter
          writer
      ,
        Type
          recordType
      ,
        NdjsonOpenApiOptions
          options
      ,
        ISet<Type>?
          typesBeingDescribed
      ,
        string
          namePrefix
    )
  {
    NullabilityInfoContext
      nullabilityContext
    =
      new ();

    // GetWrittenProperties yields public instance properties that have a public getter and no
    // index parameters, minus ignored ones. Inherited properties come first and the type's own
    // after them, each group sorted by metadata token.
    foreach (
      PropertyInfo
        property
      in
      NdjsonOpenApiGenerator
        .GetWrittenProperties(
          recordType,
          options
        )
    )
    {
      string
        writtenName
      =
        NdjsonOpenApiGenerator
          .GetWrittenName(
            property,
            options
          )
      ;

      Type
        propertyType
      =
        property
          .PropertyType
      ;

      // Nullable<T> is unwrapped, so int? is described as int with the nullable flag set. A
      // reference type instead asks the compiled nullable annotations, where only an explicitly
      // nullable annotation reads as Nullable and unannotated code yields no flag. Plain value
      // types are never flagged.
      Type?
        nullableUnderlyingType
      =
        Nullable
          .GetUnderlyingType(
            propertyType
          )
      ;

      bool
        isNullable
      =
          nullableUnderlyingType
            is not
          null
      ;

      if
      (
        nullableUnderlyingType
          is not
        null
      )
      {
        propertyType
          =
        nullableUnderlyingType
      ;
    }
      else if
      (
          !propertyType
          .IsValueType
      )
    {
        isNullable
          =
        nullabilityContext
          .Create(
            property
          )
            .ReadState
              ==
        NullabilityState
          .Nullable
      ;
    }

      JsonDocumentationAttribute?
        propertyDocumentation
      =
        property
          .GetCustomAttribute<JsonDocumentationAttribute>(
            inherit:
              true
          );

      // The property's object is opened before WritePropertySchema because that method writes the
      // type, format and enum keys straight into it; every key written below lands in the same
      // object.
      writer
        .WriteStartObject(
          writtenName
        );

      NdjsonOpenApiGenerator
        .WritePropertySchema(
          writer,
          propertyType,
          options,
          propertyDocumentation,
          typesBeingDescribed,
          out
            string?
              note
          ,
          out
            string
              schemaType
          ,
          out
            Type?
              nestedType
          ,
          out
            bool
              arrayOfNestedType
        );

      // Example: the written name "orderId" without a Label becomes the title "order Id", and
      // "TotalAmount" becomes "Total Amount".
      string
        title
      =
        propertyDocumentation?.Label
          ?? SplitIntoWords(
            writtenName
          )
      ;

      writer.WriteString(
        "title",
        title
      );

      // Combines the documented description with the note returned for the schema type, such as an
      // enum member list or the ulong warning.
      string?
        description
          =
        NdjsonOpenApiGenerator
          .BuildPropertyDescription(
            propertyDocumentation,
            note
          )
      ;

      if (
        description
          is not
        null
      )
      {
        writer
          .WriteString(
            "description",
            description
          );
      }

      // Blank or whitespace-only values are skipped; other values are trimmed before writing.
      if (
          !string
            .IsNullOrWhiteSpace(
              propertyDocumentation
                ?.AvailableSince
            )
      )
      {
        writer.WriteString(
          "x-available-since",
          propertyDocumentation
            !.AvailableSince
               !.Trim()
        );
      }

      // The example is kept as text in the attribute and converted to the property's schema type
      // by WriteExample. A default is an object value and is written as typed JSON by
      // WriteExampleValue.
      if (
        propertyDocumentation
          ?.Example
            is not
          null
      )
      {
        NdjsonOpenApiGenerator
          .WriteExample(
            writer,
            propertyDocumentation
              .Example,
            schemaType
          );
      }

      if (
        propertyDocumentation
          ?.Default
            is not
          null
      )
      {
        writer
          .WritePropertyName(
            "default"
          );

        NdjsonOpenApiGenerator
          .WriteExampleValue(
            writer,
            propertyDocumentation.Default
          );
      }

      // Written only when true; an absent key means not nullable in OpenAPI 3.0.
      if (isNullable)
      {
        writer
          .WriteBoolean(
            "nullable"
            ,
            true
          );
      }

      // Uses the unwrapped type, so an int? property reports System.Int32 here and shows its
      // nullability only in the flag above.
      writer.WriteString(
        "x-draritix-clr-type",
        NdjsonOpenApiGenerator
          .GetClrTypeName(
            propertyType
          )
      );

      writer.WriteString(
        "x-draritix-clr-property",
        property.Name
      );

      // Array properties get a plural label built from the enclosing titles. A list titled "Lines"
      // inside a single object titled "Header" reads "Header Lines"; at top level the prefix is
      // empty.
      if (
        schemaType
          ==
        "array"
      )
      {
        writer
          .WriteString(
            "x-draritix-label-plural",
            $"{namePrefix}{title}"
          );
      }

      // Expansion happens only in document mode. WritePropertySchema sets nestedType only when
      // IsObjectSchema accepted the type or the array element.
      if (
          nestedType
            is not
          null
        &&
          typesBeingDescribed
            is not
          null
      )
      {
        // A list of objects gets an items object with the element type's own description and CLR
        // name. The prefix restarts empty inside, so labels of lists within the element do not
        // repeat the list's title.
        if (
          arrayOfNestedType
        )
        {
          writer
            .WriteStartObject(
              "items"
            );

          writer
            .WriteString(
              "type",
              "object"
            );

          JsonDocumentationAttribute?
            elementDocumentation
              =
            nestedType
              .GetCustomAttribute<
                JsonDocumentationAttribute
              >(
                inherit:
                  true
              );

          if (
              elementDocumentation
                is not
              null
          )
          {
            writer
              .WriteString(
                "description",
                  elementDocumentation
                    .Description
              );
          }

          writer.WriteString(
            "x-draritix-clr-type",
            NdjsonOpenApiGenerator
              .GetClrTypeName(
                nestedType
              )
          );

          NdjsonOpenApiGenerator
            .WriteNestedProperties(
              writer,
              nestedType,
              options,
              typesBeingDescribed,
              string.Empty
            );

          writer
            .WriteEndObject();
        }
        else
        {
          // A single nested object appends its title and a space to the prefix, so the path grows
          // by one level per enclosing object.
          NdjsonOpenApiGenerator
            .WriteNestedProperties(
              writer,
              nestedType,
              options,
              typesBeingDescribed,
              namePrefix
                + title + @" "
            );
        }
      }

      writer.WriteEndObject();
    }
  }

  /// <summary>
  /// Writes the properties of a nested type, while the type is marked as being described so a type that
  /// contains itself is not described endlessly.
  /// </summary>
  private static
    void
      WriteNestedProperties(
        Utf8JsonWriter
          writer
      ,
        Type
          nestedType
      ,
        NdjsonOpenApiOptions
          options
      ,
        ISet<Type>
          typesBeingDescribed
      ,
        string
          namePrefix
      )
  {
    // Add and Remove bracket only the recursion below, so the set holds just the current chain of
    // ancestors. The same type under two sibling properties is expanded both times, while A
    // containing B containing A stops at the inner A. Removing the type afterwards keeps later
    // siblings from seeing it as already described.
    typesBeingDescribed
      .Add(
        nestedType
      );

    writer
      .WriteStartObject(
        "properties"
      );

    NdjsonOpenApiGenerator
      .WriteRecordProperties(
        writer,
        nestedType,
        options,
        typesBeingDescribed,
        namePrefix
      );

    writer
      .WriteEndObject();

    typesBeingDescribed
      .Remove(
        nestedType
      );
  }

  /// <summary>
  /// A type is expanded only in document mode, when it is not an enum, not already among its
  /// ancestors, and GetSchemaType falls through to "object", meaning it is none of the known
  /// scalars and no collection. The enum test is needed because GetSchemaType has no enum case and
  /// would report "object" for one.
  /// </summary>
  private static
    bool
      IsObjectSchema(
        Type
          type
      ,
        NdjsonOpenApiOptions
          options
      ,
        ISet<Type>?
          typesBeingDescribed
      )
  =>
      typesBeingDescribed
        is not
      null
    &&
      !type
        .IsEnum
    &&
      !typesBeingDescribed
        .Contains(
          type
        )
    &&
      NdjsonOpenApiGenerator
        .GetSchemaType(
          type,
          options
        )
        .Item1
      ==
      "object"
  ;

  /// <summary>
  /// Splits a name written in Pascal case into its words, separated by a space.
  /// </summary>
  public static
    string
      SplitIntoWords(
        string
          name
      )
  {
    // The capacity leaves room for a few inserted spaces; the builder grows if more are needed.
    StringBuilder
      words
    =
      new (
        name.Length + 8
      );

    for (
      int
        i
      =
        0;
        i
      <
        name.Length
        ;
        i++
    )
    {
      char
        c
      =
        name[
          i
        ]
      ;

      // An upper-case letter starts a new word after a lower-case letter or a digit, or when it
      // ends a run of capitals and a lower-case letter follows. Examples: "HTTPServer" gives "HTTP
      // Server", "Item2Count" gives "Item2 Count" and "orderId" gives "order Id". A digit after
      // letters never splits, and the first character never gets a space before it.
      if (
        i > 0
          &&
        char.IsUpper(
          c
        )
      )
      {
        char
          previous
        =
          name[
            i - 1
          ]
        ;

        // The bounds check keeps a final capital from reading past the end, so "ABC" stays "ABC".
        bool
          nextIsLower
        =
            i + 1
          <
            name.Length
          &&
            char.IsLower(
              name[
                i
                  + 1
              ]
            )
        ;

        if
        (
            char.IsLower(
              previous
            )
          ||
            char.IsDigit(
              previous
            )
          ||
            (
              char.IsUpper(
                previous
              )
            &&
              nextIsLower
            )
        )
        {
          words.Append(
            ' '
          );
        }
      }

      words.Append(
        c
      );
    }

    return
      words
        .ToString();
  }

  /// <summary>
  /// Collects paragraphs in a fixed order: the user or documented description, the file layout, the
  /// null rule, the file name mask, the connection-string example and the generation note; they are
  /// joined with blank lines. Example: NDJSON options without description, mask or example, with
  /// NullsOmitted false and an undocumented type, give two paragraphs.
  /// </summary>
  private static
    string
      BuildInfoDescription(
        Type
          recordType
      ,
        NdjsonOpenApiOptions
          options
      ,
        JsonDocumentationAttribute?
          typeDocumentation
      ,
        string?
          specificationPath
      )
  {
    List<string>
      parts
    =
      new (
        capacity:8
      );

    // An empty options description counts as absent, so the documented type description is used
    // instead.
    if (
      !string
        .IsNullOrEmpty(
          options.Description
        )
    )
    {
      parts
        .Add(
          options.Description
        );
    }
    else if (
        typeDocumentation
          is not
        null
    )
    {
      parts
        .Add(
          typeDocumentation
            .Description
        );
    }

    AssemblyName
      assemblyName
    =
      recordType
        .Assembly
          .GetName()
    ;

    string
      serializerName
    =
        options.Flavour
          ==
        JsonSerializerFlavour
          .SystemTextJson
      ? "System.Text.Json"
      : "Newtonsoft.Json"
    ;

    if (
        options.FileKind
      ==
        JsonFileKind
          .JsonDocument
    )
    {
      // The assembly version here is the full four-part value, so this paragraph changes with
      // every version change.
      parts
        .Add(
          $"Every file is one JSON document whose root is an object of the .NET type {recordType.FullName} of assembly {assemblyName.Name} version {assemblyName.Version}, written by {serializerName}. The root is read as one row of the table {options.SchemaName}.{options.TableName}, and every list in it as a child table named after that table and the path of the list, whose rows repeat the values of the levels above them."
        );
    }
    else
    {
      parts
        .Add(
          $"Every line of a file is one JSON object: a record of the .NET type {recordType.FullName} of assembly {assemblyName.Name} version {assemblyName.Version} (NDJSON, newline-delimited JSON, see https://github.com/ndjson/ndjson-spec), written by {serializerName}."
        );
    }

    if (
      options.NullsOmitted
    )
    {
      parts
        .Add(
            options.FileKind
          ==
            JsonFileKind
              .JsonDocument
        ? "A property whose value is null is left out of the document, so no property is required and a reader takes an absent property as null."
        : "A property whose value is null is left out of the line, so no property is required and a reader takes an absent property as null."
        );
    }

    if (
      options.FileNameMask
        is not
      null
    )
    {
      parts
        .Add(
            options.FileKind
          ==
            JsonFileKind
              .JsonDocument
        ? $"The files are named {options.FileNameMask}."
        : $"The files are named {options.FileNameMask}, where a field in braces is filled per process and per file."
        );
    }

    if (
      options.ConnectionStringExample
        is not
      null
    )
    {
      // The placeholders are expanded just as in the x-draritix-connection-string-example field.
      // The wording says tables for documents, since each list there becomes a child table.
      parts
        .Add(
          $"Read the files as {(options.FileKind == JsonFileKind.JsonDocument ? "tables" : "a table")} with Draritix UniversalSQL through the Big Data JSON driver, for instance with the connection string: {NdjsonOpenApiGenerator.ExpandSpecificationReferences(options.ConnectionStringExample, specificationPath)}"
        );
    }

    parts
      .Add(
        options.FileKind
          ==
        JsonFileKind
          .JsonDocument
      ? $"Generated at run time from the metadata of the type by {nameof(Draritix)}.{nameof(Basics)}.{nameof(NdjsonOpenApiGenerator)} together with the document, so a property added to the type is in this specification without any other step."
      : $"Generated at run time from the metadata of the type by {nameof(Draritix)}.{nameof(Basics)}.{nameof(NdjsonOpenApiGenerator)} and written again whenever the assembly changes, so a property added to the type is in this specification without any other step."
      );

    return
      string
        .Join(
          "\n\n",
          parts
        );
  }

  /// <summary>
  /// Replaces the references in a text to the specification file and its directory, so an example can
  /// name the place it is served from.
  /// </summary>
  private static
    string
      ExpandSpecificationReferences(
        string
          text
      ,
        string?
          specificationPath
      )
  =>
      specificationPath
    is
      null
        ?
      text
        :
      text
        .Replace(
          SPECIFICATION_REFERENCE,
          specificationPath
        )
        .Replace(
          DIRECTORY_REFERENCE,
          Path.GetDirectoryName(
            specificationPath
          ) ?? string.Empty
        )
  ;

  /// <summary>
  /// Gets the public readable instance properties that the serializer writes, those of base types first,
  /// each in the order of declaration.
  /// </summary>
  private static
    IEnumerable<PropertyInfo>
      GetWrittenProperties(
        Type
          recordType
      ,
        NdjsonOpenApiOptions
          options
      )
  =>
    recordType
      .GetProperties(
        BindingFlags.Instance
        |
        BindingFlags.Public
      )
      .Where(
        (
          c
        ) =>
            c
              .GetIndexParameters()
              .Length == 0
          &&
            c.GetMethod
              is not
            null
          &&
            c.GetMethod
              .IsPublic
          &&
            !NdjsonOpenApiGenerator
              .IsIgnored(
                c,
                options
              )
      )
      .OrderBy(
        (
          c
        ) =>
          c.DeclaringType == recordType
            ? 1
            : 0
      )
      .ThenBy(
        (
          c
        ) =>
          c.MetadataToken
      )
  ;

  /// <summary>
  /// Exclusion is decided only by the ignore attribute of the chosen serializer; the other
  /// serializer's attribute is not consulted.
  /// </summary>
  private static
    bool
      IsIgnored(
        PropertyInfo
          property
      ,
        NdjsonOpenApiOptions
          options
      )
  {
    if (
        options.Flavour
      ==
        JsonSerializerFlavour
          .NewtonsoftJson
    )
    {
      return
        property
          .GetCustomAttribute<Newtonsoft.Json.JsonIgnoreAttribute>(
            inherit:
              true
          )
          is not
        null;
    }

    System.Text.Json.Serialization.JsonIgnoreAttribute?
      ignoreAttribute
    =
      property
        .GetCustomAttribute<System.Text.Json.Serialization.JsonIgnoreAttribute>(
          inherit:
            true
        );

    // For System.Text.Json only Condition Always excludes a property, and that is also the
    // condition of a bare [JsonIgnore]. WhenWritingNull or WhenWritingDefault keep the property
    // listed, because it still appears in output whenever its value is not null or default.
    return
        ignoreAttribute
          is not
        null
      &&
        ignoreAttribute.Condition
          ==
        System.Text.Json.Serialization.JsonIgnoreCondition
          .Always
    ;
  }

  /// <summary>
  /// The name comes only from the flavour's name attribute. Without one, or when a Newtonsoft
  /// JsonProperty sets no PropertyName, the CLR name is used exactly as declared, with no naming
  /// policy applied.
  /// </summary>
  private static
    string
      GetWrittenName(
        PropertyInfo
          property
      ,
        NdjsonOpenApiOptions
          options
      )
  {
    if (
        options.Flavour
      ==
        JsonSerializerFlavour
          .NewtonsoftJson
    )
    {
      return
        property
          .GetCustomAttribute<Newtonsoft.Json.JsonPropertyAttribute>(
            inherit:
              true
          )
          ?.PropertyName
          ?? property.Name;
    }

    return
      property
        .GetCustomAttribute<System.Text.Json.Serialization.JsonPropertyNameAttribute>(
          inherit:
            true
        )
        ?.Name
        ?? property.Name;
  }

  /// <summary>
  /// Writes the type-related keys into the property object the caller has already opened. It
  /// reports what the caller needs next: the note for the description, the schema type for examples
  /// and labels, and a nested type with a flag telling whether it is an array element. It never
  /// writes nested properties itself.
  /// </summary>
  private static
    void
      WritePropertySchema(
        Utf8JsonWriter
          writer
      ,
        Type
          type
      ,
        NdjsonOpenApiOptions
          options
      ,
        JsonDocumentationAttribute?
          documentation
      ,
        ISet<Type>?
          typesBeingDescribed
      ,
        out
          string?
            note
      ,
        out
          string
            schemaType
      ,
        out
          Type?
            nestedType
      ,
        out
          bool
            arrayOfNestedType
    )
  {
    // Every out value gets a default first, so each return path leaves them assigned.
    note
        =
    null
    ;

    nestedType
      =
    null
    ;

    arrayOfNestedType
      =
    false
    ;

    if (
      type
        .IsEnum
    )
    {
      NdjsonOpenApiGenerator
        .WriteEnumerationSchema(
          writer,
          type,
          options,
          out
            note
        ,
          out
            schemaType
        );

      return;
    }

    // The object path writes only "type": "object"; the caller adds the properties under the same
    // object.
    if (
      NdjsonOpenApiGenerator
        .IsObjectSchema(
          type,
          options,
          typesBeingDescribed
        )
    )
    {
      schemaType
        =
      "object";

      nestedType
        =
      type;

      writer
        .WriteString(
          "type",
          "object"
        );

      return;
    }

    (
      schemaType
        ,
      string?
        format
        ,
      string?
        schemaNote
    )
        =
      NdjsonOpenApiGenerator
        .GetSchemaType(
          type,
          options
        );

    writer
      .WriteString(
        "type",
        schemaType
      );

    // A documented format overrides the derived one, for example a custom format on a string
    // property.
    string?
      formatToUse
        =
      documentation
        ?.Format
          ??
      format;

    if (
      formatToUse
        is not
      null
    )
    {
      writer
        .WriteString(
          "format",
          formatToUse
        );
    }

    if (
        schemaType
      ==
        "array"
    )
    {
      // Only collections reach this branch, because GetSchemaType already matched string and
      // byte[] as strings.
      Type?
        elementType
        =
      NdjsonOpenApiGenerator
        .GetArrayElementType(
          type
        );

      // An expandable element type leaves the items to the caller, which writes them with the
      // element's properties. The schema note, null for collections, is passed on.
      if (
          elementType
            is not
          null
        &&
          NdjsonOpenApiGenerator
            .IsObjectSchema(
              elementType,
              options,
              typesBeingDescribed
            )
      )
      {
        nestedType
          =
        elementType;

        arrayOfNestedType
          =
        true;

        note
          =
        schemaNote;

        return;
      }

      writer.WriteStartObject(
        "items"
      );

      // Scalar elements get their type and format, so List<int> gives items of type integer with
      // format int32, and List<Guid> gives string with uuid. The element's note is dropped. In
      // line-record mode a list of objects also lands here, and its items become plain "object".
      if (
        elementType
          is not
        null
        &&
        !elementType
          .IsEnum
      )
      {
        (
          string
            elementSchemaType
          ,
          string?
            elementFormat
          ,
          _
        )
          =
        NdjsonOpenApiGenerator
          .GetSchemaType(
            elementType,
            options
          );

        writer
          .WriteString(
            "type",
            elementSchemaType
          );

        if (
          elementFormat
            is not
          null
        )
        {
          writer
            .WriteString(
              "format",
              elementFormat
            );
        }
      }
      else
      {
        // Enum elements are written as strings whatever EnumsWrittenAsNames holds. An element type
        // that cannot be found gives "object", as for a non-generic ArrayList.
        writer
          .WriteString(
            "type"
            ,
              elementType
                is
              {
                IsEnum: true
              }
            ? "string"
            : "object"
          );
      }

      writer.WriteEndObject();
    }

    note
      =
    schemaNote;
  }

  /// <summary>
  /// Writes an enumeration as the name of its member when the options name the type, and as the ordinal
  /// of its member otherwise.
  /// </summary>
  private static
    void
      WriteEnumerationSchema(
        Utf8JsonWriter
          writer
      ,
        Type
          enumerationType
      ,
        NdjsonOpenApiOptions
          options
      ,
        out
          string?
            note
      ,
        out
          string
            schemaType
    )
  {
    // Membership in EnumsWrittenAsNames selects the string form; any other enum is described by
    // its numbers.
    bool
      writtenAsNames
    =
      options
        .EnumsWrittenAsNames
        .Contains(
          enumerationType
        )
    ;

    // Enum.GetNames and Enum.GetValues return members in the same order, sorted by value, so index
    // i pairs a name with its value here and in the arrays below. Aliases that share a value
    // appear as separate entries.
    string[]
      names
    =
      Enum
          .GetNames(
            enumerationType
          )
    ;

    Array
      values
    =
      Enum
        .GetValues(
          enumerationType
        )
    ;

    StringBuilder
      members
    =
      new (
        names.Length * 32
      );

    for (
      int
        i
      =
        0;
        i
      <
        names.Length
        ;
        i++
    )
    {
      if (
        i > 0
      )
      {
        members
          .Append(
            "; "
          );
      }

      // For a ulong-based enum, a value above long.MaxValue makes Convert.ToInt64 throw an
      // OverflowException, which EnsureWritten turns into a Failed outcome.
      long
        value
      =
        Convert
          .ToInt64(
            values.GetValue(
              i
            ),
            CultureInfo
              .InvariantCulture
          );

      // Builds the member list for the note, such as "Red = 0; Green = 1: Shown for grass", where
      // only documented members get a colon and text.
      members
        .Append(
          names[i]
        );

      members
        .Append(
          " = "
        );

      members
        .Append(
          value
            .ToString(
              CultureInfo
                .InvariantCulture
            )
        );

      JsonDocumentationAttribute?
        memberDocumentation
      =
        enumerationType
          .GetField(
            names[i]
          )
              ?.GetCustomAttribute<
                JsonDocumentationAttribute
              >(
                inherit:
                  false
              )
      ;

      if (
          memberDocumentation
            is not
          null
      )
      {
        members
          .Append(
            ": "
          );

        members
          .Append(
            memberDocumentation
              .Description
          );
      }
    }

    if (
      writtenAsNames
    )
    {
      schemaType
        =
      "string";

      writer
        .WriteString(
          "type",
          "string"
        );

      writer
        .WriteStartArray(
          "enum"
        );

      foreach (
        string
          name
        in
          names
      )
      {
        writer
          .WriteStringValue(
            name
          );
      }

      writer
        .WriteEndArray();

      // Example note: "An enumeration (Shop.Color) written as the name of its member. Members: Red
      // = 0; Green = 1."
      note
        =
      $"An enumeration ({enumerationType.FullName}) written as the name of its member. Members: {members}.";

      return;
    }

    schemaType
      =
    "integer";

    writer
      .WriteString(
        "type",
        "integer"
      );

    // The numeric form always declares format int32, whatever the enum's underlying type.
    writer
      .WriteString(
        "format",
        "int32"
      );

    writer
      .WriteStartArray(
        "enum"
      );

    for (
      int
        i
      =
        0;
        i
      <
        values.Length
        ;
        i++
    )
    {
      writer
        .WriteNumberValue(
          Convert
            .ToInt64(
              values.GetValue(
                i
              ),
              CultureInfo
                .InvariantCulture
            )
        );
    }

    writer
      .WriteEndArray();

    // Lists the names in the same order as the enum values, so each number pairs with its member
    // name by position.
    writer
      .WriteStartArray(
        "x-enum-varnames"
      );

    foreach (
      string
        name
      in
        names
    )
    {
      writer
        .WriteStringValue(
          name
        );
    }

    writer
      .WriteEndArray();

    note
      =
    $"An enumeration ({enumerationType.FullName}) written as the ordinal of its member. Members: {members}.";
  }

  /// <summary>
  /// Finds the element type of a collection in three steps. An array uses GetElementType. An
  /// enumerable generic type with one argument takes that argument, as for List&lt;T&gt; or
  /// HashSet&lt;T&gt;. Otherwise the first generic IEnumerable&lt;T&gt; among its interfaces is
  /// used, so Dictionary&lt;K, V&gt; yields KeyValuePair&lt;K, V&gt;. Null means no element type
  /// could be found.
  /// </summary>
  private static
    Type?
      GetArrayElementType(
        Type
          type
      )
  {
    if (
      type
        .IsArray
    )
    {
      return
        type
          .GetElementType();
    }

    if (
        type
          .IsGenericType
      &&
        type
          .GetGenericArguments()
          .Length == 1
      &&
        typeof(IEnumerable)
          .IsAssignableFrom(
            type
          )
    )
    {
      return
        type
          .GetGenericArguments()[0];
    }

    foreach (
      Type
        implementedInterface
      in
        type
          .GetInterfaces()
    )
    {
      if (
          implementedInterface
            .IsGenericType
        &&
          implementedInterface
            .GetGenericTypeDefinition()
          ==
          typeof(IEnumerable<>)
      )
      {
        return
          implementedInterface
            .GetGenericArguments()[0];
      }
    }

    return
      null;
  }

  /// <summary>
  /// Gets the JSON schema type, the format and an explaining note of a CLR type.
  /// </summary>
  private static
    (string, string?, string?)
      GetSchemaType(
        Type
          type
      ,
        NdjsonOpenApiOptions
          options
      )
  {
    // The checks run in order and the first match wins. The string case must come before the
    // collection test, since string is IEnumerable<char>, and byte[] must come before it too, so
    // that it is written as base64 text rather than an array.
    if (type == typeof(string))
    {
      return ("string", null, null);
    }

    if (type == typeof(bool))
    {
      return ("boolean", null, null);
    }

    if (
         type == typeof(byte)
      || type == typeof(sbyte)
      || type == typeof(short)
      || type == typeof(ushort)
      || type == typeof(int)
    )
    {
      return ("integer", "int32", null);
    }

    // uint needs int64 because values above int.MaxValue do not fit into int32.
    if (
         type == typeof(long)
      || type == typeof(uint)
    )
    {
      return ("integer", "int64", null);
    }

    // ulong keeps int64 as the closest format and carries a note instead.
    if (type == typeof(ulong))
    {
      return ("integer", "int64", "An unsigned 64-bit integer, which may exceed what a signed 64-bit reader holds.");
    }

    if (type == typeof(float))
    {
      return ("number", "float", null);
    }

    if (type == typeof(double))
    {
      return ("number", "double", null);
    }

    // decimal gets no format; OpenAPI 3.0 names only float and double for numbers.
    if (type == typeof(decimal))
    {
      return ("number", null, null);
    }

    if (
         type == typeof(DateTime)
      || type == typeof(DateTimeOffset)
    )
    {
      return ("string", "date-time", "ISO 8601 date and time; a moment in UTC carries the suffix Z.");
    }

    if (type == typeof(TimeSpan))
    {
      return ("string", null, "A duration as written by .NET: [-][d.]hh:mm:ss[.fffffff].");
    }

    if (type == typeof(Guid))
    {
      return ("string", "uuid", null);
    }

    if (type == typeof(Uri))
    {
      return ("string", "uri", null);
    }

    if (type == typeof(IPAddress))
    {
      return ("string", null, "An IP address as text, in IPv6 notation.");
    }

    if (type == typeof(byte[]))
    {
      return ("string", "byte", "Bytes, base64-encoded.");
    }

    if (type == typeof(char))
    {
      return ("string", null, "One character.");
    }

    // Any other enumerable type, such as lists, arrays other than byte[] and dictionaries, becomes
    // an array.
    if (
        type != typeof(string)
      &&
        typeof(IEnumerable)
          .IsAssignableFrom(
            type
          )
    )
    {
      return ("array", null, null);
    }

    // Everything else, including enums and unlisted structs, falls to object. The note is used
    // only when the caller does not expand the type.
    return ("object", null, $"A nested object of the .NET type {type.FullName}, written as JSON.");
  }

  /// <summary>
  /// Writes a documented default as typed JSON and recurses into collections, so a default of new[]
  /// { 1, 2 } becomes [1,2].
  /// </summary>
  private static
    void
      WriteExampleValue(
        Utf8JsonWriter
          writer
      ,
        object?
          value
      )
  {
    switch (
      value
    )
    {
      case
        null:
        writer
          .WriteNullValue();

        return;

      case
        bool
          boolean:
        writer
          .WriteBooleanValue(
            boolean
          );

        return;

      // Strings are handled before the IEnumerable case, which would otherwise write them as
      // arrays of characters.
      case
        string
          text:
        writer
          .WriteStringValue(
            text
          );

        return;

      // An enum default is written by its name, so Color.Green becomes "Green".
      case
        Enum
          enumValue:
        writer
          .WriteStringValue(
            enumValue
              .ToString()
          );

        return;

      // Floating values pass through decimal, so 0.1f is written as 0.1 rather than its longer
      // binary expansion. NaN, infinities and magnitudes beyond decimal's range throw
      // OverflowException.
      case
        float or
          double or
          decimal:
        writer
          .WriteNumberValue(
            Convert
              .ToDecimal(
                value,
                CultureInfo
                  .InvariantCulture
              )
          );

        return;

      case
        sbyte or
          byte or
          short or
          ushort or
          int or
          uint or
          long:
        writer
          .WriteNumberValue(
            Convert
              .ToInt64(
                value,
                CultureInfo
                  .InvariantCulture
              )
          );

        return;

      // ulong is handled separately because values above long.MaxValue would overflow
      // Convert.ToInt64; WriteNumberValue has an overload that keeps the value exact.
      case
        ulong
          unsignedValue:
        writer
          .WriteNumberValue(
            unsignedValue
          );

        return;

      case
        IEnumerable
          values:
        writer
          .WriteStartArray();

        foreach (
          object
            element
          in
            values
        )
        {
          NdjsonOpenApiGenerator
            .WriteExampleValue(
              writer,
              element
            );
        }

        writer
          .WriteEndArray();

        return;
    }

    // Anything else, such as a char or a Guid, is written as its invariant-culture string.
    writer
      .WriteStringValue(
        Convert
          .ToString(
            value,
            CultureInfo
              .InvariantCulture
          )
      );
  }

  /// <summary>
  /// Turns the text example into a JSON value that matches the schema type. It falls back to the
  /// raw string when parsing fails or the type is string, array or object. Examples: "42" for
  /// integer gives 42 and "4.5" for number gives 4.5. "True" for boolean gives true, because
  /// bool.TryParse ignores case, while "1" for boolean or "abc" for integer stay strings.
  /// </summary>
  private static
    void
      WriteExample(
        Utf8JsonWriter
          writer
      ,
        string
          example
      ,
        string
          schemaType
      )
  {
    switch (
      schemaType
    )
    {
      // Integer parsing allows surrounding whitespace and a leading sign but no thousands
      // separators; a value beyond the long range stays a string.
      case
        "integer"
          when
            long
              .TryParse(
                example
              ,
                NumberStyles
                  .Integer
              ,
                CultureInfo
                  .InvariantCulture
              ,
                out
                  long
                    numberValue
              ):
        writer
          .WriteNumber(
            "example",
            numberValue
          );

        break;

      // Float parsing allows a decimal point and an exponent, so "1e3" is written as 1000.
      case
        "number"
          when
            double
              .TryParse(
                example
              ,
                NumberStyles
                  .Float
              ,
                CultureInfo
                  .InvariantCulture
              ,
                out
                  double
                    numberValue
              ):
        writer
          .WriteNumber(
            "example",
            numberValue
          );

        break;

      case
        "boolean"
          when
            bool
              .TryParse(
                example,
                out
                  bool
                    boolValue
              ):
        writer
          .WriteBoolean(
            "example",
            boolValue
          );

        break;

      default:
        writer
          .WriteString(
            "example"
              ,
            example
          );

        break;
    }
  }

  /// <summary>
  /// Returns null when neither part exists, so the caller writes no description key. Otherwise it
  /// returns the documentation, the note, or both joined by a space, such as "Total of the order.
  /// An unsigned 64-bit integer, which may exceed what a signed 64-bit reader holds."
  /// </summary>
  private static
    string?
      BuildPropertyDescription(
        JsonDocumentationAttribute?
          documentation
      ,
        string?
          note
      )
  {
    if (
      documentation
        is null
      &&
      note
        is null
    )
    {
      return
        null;
    }
    else if (
      documentation
        is null
    )
    {
      return
        note;
    }

    if (
        note
          is
        null
    )
    {
      return
        documentation
          .Description;
    }

    return
      $"{documentation.Description} {note}";
  }
}
