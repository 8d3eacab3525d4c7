/*
 * Parses the text of a data model into a JSON tree and checks that tree, turning each problem into
 * an issue with a code, a path such as $.products[0].tables[2] and a message, so one run goes on
 * after a finding. Parse throws when the text is not a JSON object. Check hands the root to a
 * ChapterChecker, which walks each product and records its names in a ProductInformation and each
 * table's columns and keys in a TableInformation. Names and foreign keys across products are
 * resolved only after every product has been walked. A change set checksum hashes the normalized
 * change set together with the files it names.
 */
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using System.Text.Json;
using System.Text.Json.Nodes;
using System.Text.RegularExpressions;

using Draritix.Basics;

namespace Draritix.Data.DataModel;

/// <summary>
/// Reads a data model document, a JSON file, and holds it as a tree. Every issue of the check names the path
/// in the document of the member it is about.
/// </summary>
public static class DataModelReader
{
    /// <summary>
    /// Interprets the text of a model or of a change set under construction as JSON, and holds it as a
    /// document root. A text that is not JSON, or a root that is not a JSON object, is a validation problem
    /// that names <paramref name="what"/>.
    /// </summary>
    public static JsonObject Parse(
        GlobalState owner,
        ExecutionOptions executionOptions,
        string       text,
        string       what)
    {
        // Both null and "" stop here with their own message. Text that is only white space is not
        // empty, so it reaches the parser and fails there as not valid JSON.
        if (string.IsNullOrEmpty(text))
        {
            // All three failures of Parse share the code itgendmj001 and differ only in the
            // message. The message pattern comes from the translations, with the English text as
            // the fallback, and takes the caller's description as {0}.
            throw new ValidationException(
                owner,
                executionOptions,
                "itgendmj001",
                StringifyFormat.FormatSafe(
                    TranslationsUtility.GetTranslationOfKeyWithDefault(
                        owner,
                        executionOptions,
                        "fenladex_dmj001_msg_par1",
                        "The {0} is empty."),
                    what));
        }

        JsonNode? node;

        // Only a JsonException is turned into a validation problem, and it is kept as the inner
        // exception so its details stay available to the caller.
        try
        {
            // Trailing commas and comments make the text invalid, so a model with a // line or a
            // comma before a closing bracket is refused here.
            node = JsonNode.Parse(
                text,
                documentOptions: new JsonDocumentOptions
                                 {
                                     AllowTrailingCommas =
                                         false,

                                     // Comments are not allowed either.
                                     CommentHandling =
                                         JsonCommentHandling.Disallow
                                 });
        }
        catch (JsonException jsonException)
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgendmj001",
                StringifyFormat.FormatSafe(
                    TranslationsUtility.GetTranslationOfKeyWithDefault(
                        owner,
                        executionOptions,
                        "fenladex_dmj001b_msg_par2",
                        "The {0} is not valid JSON: {1}"),
                    what,
                    jsonException.Message),
                innerException:
                jsonException);
        }

        // A root that parses but is an array or a single value fails this test too. So does the
        // literal null, which JsonNode.Parse gives as a null node. A caller of Parse therefore
        // only ever receives an object.
        if (node is not JsonObject root)
        {
            throw new ValidationException(
                owner,
                executionOptions,
                "itgendmj001",
                StringifyFormat.FormatSafe(
                    TranslationsUtility.GetTranslationOfKeyWithDefault(
                        owner,
                        executionOptions,
                        "fenladex_dmj001c_msg_par1",
                        "The {0} is not a JSON object."),
                    what));
        }

        return
            root;
    }

    /// <summary>
    /// Checks whether a document root holds a valid data model: the required members of the model, of every
    /// product and of every element of it, the types of the members, the uniqueness of the names, the codes
    /// of the change sets, the resolvability of a file by folder or by bundle, and the checksum of a change set.
    /// </summary>
    public static List<DataModelIssue> Check(
        JsonObject      model,
        IDataModelFiles? files,
        string?          platform)
    {
        // A new checker per call keeps the issues and the collected product information of one
        // check apart from those of any other call.
        var checker =
            new ChapterChecker(
                files,
                platform);

        // Check fills the checker's Issues as it walks the model. The list is returned as it
        // stands once the walk ends, and it is empty for a model without findings.
        checker.Check(model);

        return
            checker.Issues;
    }

    /// <summary>
    /// Computes the checksum of a change set: the SHA-256 of the text of the change set with the checksum
    /// itself and the checksums accepted by it removed, followed by the name and the text of every file it
    /// refers to, in the ordinal order of their names. The files are read through <paramref name="files"/>.
    /// </summary>
    /// <returns>
    /// the checksum in lower case hexadecimal, or null with the reason in <paramref name="error"/> when a file
    /// that the change set refers to can not be read.
    /// </returns>
    public static string? ComputeChangeSetChecksum(
        JsonObject       changeSet,
        IDataModelFiles? files,
        out string?      error)
    {
        // The change set is deep cloned so that removing the checksum members does not alter the
        // caller's tree. CheckChangeSets still needs the stated checksum in that tree for its
        // comparison.
        var clone =
            (JsonObject)
            changeSet.DeepClone();

        // The stated checksum and the accepted checksums are left out of the hashed text.
        // Otherwise stating a checksum would change the very value it has to match.
        clone.Remove("checksum");
        clone.Remove("checksumsAccepted");

        // The clone is normalized with the member order of a change set and written back to text.
        // The hash is taken over that written text, not over the text of the source document.
        var buffer =
            new StringBuilder(
                DataModelWriter.Write(
                    DataModelWriter.Normalize(
                        clone,
                        DataModelFormat.MemberOrder.ChangeSet)));

        // An ordinal sorted set drops a file named twice and fixes the order. For references to
        // "b.sql" and "a.sql", the text of a.sql is appended first, whatever their order in the
        // change set.
        var referredFiles =
            new SortedSet<string>(
                StringComparer.Ordinal);

        CollectFileReferences(
            clone,
            referredFiles);

        // Without any file reference the loop does nothing, and the checksum depends on the
        // written change set alone, even when files is null.
        foreach (var referredFile in referredFiles)
        {
            // The first file that can not be read ends the computation. The caller gets null and
            // the reason, and no partial checksum.
            if (files == null)
            {
                error =
                    $"The file '{referredFile}' can not be read without a folder or a bundle.";

                return
                    null;
            }

            // fileError is taken as set whenever TryRead fails, and its text goes to the caller
            // unchanged.
            if (!files.TryRead(
                    referredFile,
                    out var fileText,
                    out var fileError))
            {
                error =
                    fileError!;

                return
                    null;
            }

            // Each file adds a line break, its name, a line break and its text. Renaming a file
            // therefore changes the checksum even when its content stays the same.
            buffer.Append(
                "\r\n");

            buffer.Append(
                referredFile);

            buffer.Append(
                "\r\n");

            buffer.Append(
                fileText);
        }

        // The out parameter is set on every path before returning, and null here marks success.
        error =
            null;

        // The hash is taken over the UTF-8 bytes of the whole buffer, and SHA-256 yields 32 bytes.
        using var sha256 =
            SHA256.Create();

        var bytes =
            sha256.ComputeHash(
                Encoding.UTF8.GetBytes(
                    buffer.ToString()));

        // Each byte becomes two lower case hexadecimal digits with the invariant culture, so 32
        // bytes give 64 characters. A byte of 10, for instance, gives 0a.
        var checksum =
            new StringBuilder(
                bytes.Length * 2);

        foreach (var singleByte in bytes)
        {
            checksum.Append(
                singleByte.ToString(
                    "x2",
                    CultureInfo.InvariantCulture));
        }

        return
            checksum.ToString();
    }

    /// <summary>
    /// Collects the texts held in a member <c>file</c> anywhere in a tree.
    /// </summary>
    internal static void CollectFileReferences(
        JsonNode           node,
        ISet<string>       references)
    {
        // Only objects and arrays are walked. A plain value or a null child matches no case and
        // adds nothing.
        switch (node)
        {
            case JsonObject nodeObject:

                foreach (var member in nodeObject)
                {
                    // A member named file whose value gives a text is recorded and not descended
                    // into. A member named file that holds an object or an array is walked like
                    // any other member, so references nested in it are still found.
                    if (member.Key == "file")
                    {
                        var fileText =
                            DataModelWriter.GetText(
                                member.Value);

                        if (fileText != null)
                        {
                            references.Add(
                                fileText);

                            continue;
                        }
                    }

                    // Every other member is searched recursively at any depth, so a file named in
                    // a step, a text per platform or a seed is collected alike.
                    CollectFileReferences(
                        member.Value!,
                        references);
                }

                break;

            case JsonArray nodeArray:

                foreach (var element in nodeArray)
                {
                    CollectFileReferences(
                        element!,
                        references);
                }

                break;
        }
    }

    /// <summary>
    /// The names of the columns that a member as <c>primaryKey</c> holds.
    /// </summary>
    private static List<string> GetColumnNames(
        JsonNode? columns)
    {
        // The names are copied into a list in the order GetNames yields them. The callers test
        // membership or compare the lists as sets, so only the names themselves matter.
        return
            DataModelWriter.GetNames(columns)
                           .ToList();
    }

    /// <summary>
    /// Searches a circle in the dependencies, starting from the names in ordinal order.
    /// </summary>
    /// <returns>
    /// the circle, such as "A -&gt; B -&gt; A"; or null when there is none.
    /// </returns>
    internal static string? FindCircularDependency(
        Dictionary<string, List<string>> dependencies)
    {
        // A name is absent from state while unvisited, 1 while it is on the current path, and 2
        // once everything it depends on has been searched without finding a circle.
        var state =
            new Dictionary<string, int>(
                StringComparer.Ordinal); // 1: on the stack; 2: done

        // stack holds the current path from the start name in visiting order, and the reported
        // circle is cut from it.
        var stack =
            new List<string>();

        // Starting from the names in ordinal order makes the result stable: the same dependencies
        // always report the same circle, whatever order the dictionary was filled in.
        foreach (var start in dependencies.Keys.OrderBy(
                                                       name =>
                                                           name,
                                                       StringComparer.Ordinal))
        {
            // The first circle found ends the search, so at most one circle is reported per call.
            var visited =
                Visit(
                    start);

            if (visited != null)
            {
                return
                    visited;
            }
        }

        return
            null;

        // The circle from the first occurrence of the name on the stack back onto itself.
        string? Visit(
            string name)
        {
            // A name that is only depended on, and is no key of the dictionary, is still visited.
            // It has no dependencies of its own, so it ends its branch.
            state.TryGetValue(
                name,
                out var stateOfNode);

            // A name already finished lies on no circle through the current path, so searching it
            // again would only repeat work.
            if (stateOfNode == 2)
            {
                return
                    null;
            }

            // Meeting a name that is still on the stack closes a circle. With A depending on B and
            // B on A, the stack is A, B when A is met again. Its index is 0, and the result is A
            // -> B -> A.
            if (stateOfNode == 1)
            {
                var indexOfNode =
                    stack.IndexOf(
                        name);

                return
                    string.Join(
                        " -> ",
                        stack.Skip(
                                 indexOfNode)
                             .Concat(
                                  [name]));
            }

            // The name is marked before its dependencies are searched, so a dependency leading
            // back to it is seen as a circle instead of recursing without end.
            state[name] =
                1;

            stack.Add(
                name);

            if (dependencies.TryGetValue(
                    name,
                    out var dependsOn))
            {
                foreach (var dependsOnName in dependsOn)
                {
                    var visited =
                        Visit(
                            dependsOnName);

                    if (visited != null)
                    {
                        return
                            visited;
                    }
                }
            }

            // Popping the name and marking it done happen only when no circle was found below it.
            // After a circle, the method returns at once and leaves the stack as it was.
            stack.RemoveAt(
                stack.Count - 1);

            state[name] =
                2;

            return
                null;
        }
    }

    /// <summary>
    /// A table of a product, with its columns and its keys.
    /// </summary>
    private sealed class TableInformation(
        string             name,
        JsonObject         table,
        string             path)
    {
        /// <summary>
        /// The name, the table object and its path are fixed at construction. Columns and
        /// ReferencedKeyColumns are filled afterwards by CheckTable.
        /// </summary>
        public string      Name
        {
            get;
        } =
            name;

        public JsonObject  Table
        {
            get;
        } =
            table;

        public string      Path
        {
            get;
        } =
            path;

        /// <summary>
        /// The columns of the table by their name, those of its column groups included.
        /// </summary>
        public Dictionary<string, JsonObject> Columns
        {
            get;
        } =
            new Dictionary<string, JsonObject>(
                StringComparer.Ordinal);

        /// <summary>
        /// Per primary and per unique key the names of its columns: a foreign key has to refer to one
        /// of them.
        /// </summary>
        public List<List<string>> ReferencedKeyColumns
        {
            get;
        } =
            [];
    }

    /// <summary>
    /// A product of the model, with the names it declares. The uniqueness of some names is model-wide,
    /// so the products are also checked together.
    /// </summary>
    private sealed class ProductInformation(
        string     packageName,
        JsonObject product,
        string     path)
    {
        /// <summary>
        /// The package name is the text of the product's name member. Check has already verified it
        /// is present and unique in the model before creating this object.
        /// </summary>
        public string      PackageName
        {
            get;
        } =
            packageName;

        public JsonObject  Product
        {
            get;
        } =
            product;

        public string      Path
        {
            get;
        } =
            path;

        /// <summary>
        /// The platforms the product names.
        /// </summary>
        public HashSet<string> Platforms
        {
            get;
        } =
            new(
                StringComparer.Ordinal);

        /// <summary>
        /// The names of the parameters of the product, for the placeholders.
        /// </summary>
        public HashSet<string> ParameterNames
        {
            get;
        } =
            new(
                StringComparer.Ordinal);

        /// <summary>
        /// The column groups of the product by their name.
        /// </summary>
        public Dictionary<string, JsonObject> GroupsByName
        {
            get;
        } =
            new(
                StringComparer.Ordinal);

        /// <summary>
        /// The tables of the product by name, with their columns, for the references between the tables.
        /// </summary>
        public Dictionary<string, TableInformation> TablesByName
        {
            get;
        } =
            new(
                StringComparer.Ordinal);

        /// <summary>
        /// The names of the views, sequences and code objects fill up as CheckProduct walks the
        /// product. The creates check of the change sets and the model-wide name check read them.
        /// </summary>
        public HashSet<string> ViewNames
        {
            get;
        } =
            new(
                StringComparer.Ordinal);

        public HashSet<string> SequenceNames
        {
            get;
        } =
            new(
                StringComparer.Ordinal);

        public HashSet<string> CodeObjectNames
        {
            get;
        } =
            new(
                StringComparer.Ordinal);

        /// <summary>
        /// Keys, checks and foreign keys share this one name space. Foreign keys join it when
        /// CheckReferencesBetweenProducts runs, after every product has been walked.
        /// </summary>
        public HashSet<string> ConstraintNames
        {
            get;
        } =
            new(
                StringComparer.Ordinal);

        /// <summary>
        /// Index names and key names share this set, so an index may not take the name of a primary
        /// or unique key of the same product.
        /// </summary>
        public HashSet<string> IndexNames
        {
            get;
        } =
            new(
                StringComparer.Ordinal);

        /// <summary>
        /// The names of the objects that the change sets of the product create.
        /// </summary>
        public HashSet<string> CreatedNames
        {
            get;
        } =
            new(
                StringComparer.Ordinal);
    }

    /// <summary>
    /// Checks a model, product after product, and then the products together.
    /// </summary>
    private sealed class ChapterChecker(
        IDataModelFiles? files  ,
        string?          platform)
    {
        /// <summary>
        /// Holds one entry per product whose name was present and not repeated. The order is that
        /// of the products array, and the search for a referenced table follows it.
        /// </summary>
        private readonly List<ProductInformation> productsInformation =
            [];

        /// <summary>
        /// Issues keep the order in which the checks find them, which follows the order of the walk
        /// through the document.
        /// </summary>
        public List<DataModelIssue> Issues
        {
            get;
        } =
            [];

        /// <summary>
        /// Every finding goes through here. Recording it does not interrupt the walk, so one run
        /// goes on and reports the rest as well.
        /// </summary>
        private void Add(
            string code,
            string path,
            string message)
        {
            Issues.Add(
                new DataModelIssue(
                    code,
                    path,
                    message));
        }

        /// <summary>
        /// Checks the top of a model and every product in it.
        /// </summary>
        public void Check(JsonObject model)
        {
            // M-1: the top members of a document: a document holds only products.
            foreach (var topMember in model)
            {
                // The keys are compared ordinally, so a member such as Products, written in
                // another case, is reported as not allowed.
                if (topMember.Key != "comment"       &&
                    topMember.Key != "format"        &&
                    topMember.Key != "formatVersion" &&
                    topMember.Key != "products")
                {
                    // The issue's path is the member itself, for example $.extra for a member
                    // named extra.
                    Add(
                        "itgendmj002",
                        $"$.{topMember.Key}",
                        $"A data model holds only comment, format, formatVersion and products; '{topMember.Key}' is not allowed at the top (M-1).");
                }
            }

            // The three fixed members are required and must match their texts exactly. A
            // formatVersion of "2", for example, is reported as not of this version.
            CheckFixedText(
                model,
                "comment",
                "$",
                "Draritix data model in JSON format.",
                required:
                true);

            CheckFixedText(
                model,
                "format",
                "$",
                "draritix-data-model",
                required:
                true);

            CheckFixedText(
                model,
                "formatVersion",
                "$",
                "1",
                required:
                true);

            // A missing or non-array products member has already been reported by CheckArray.
            // Nothing else can be checked, so the method stops.
            var products =
                CheckArray(
                    model,
                    "products",
                    "$",
                    required:
                    true);

            if (products == null)
            {
                return;
            }

            // An empty products array is reported once and stops the check, so
            // CheckReferencesBetweenProducts does not run either.
            if (products.Count == 0)
            {
                Add(
                    "itgendmj003",
                    "$.products",
                    "The model holds no product.");

                return;
            }

            // Product names are compared ordinally, so names differing only in case count as two
            // products.
            var productsByName =
                new HashSet<string>(
                    StringComparer.Ordinal);

            for (var productIndex = 0; productIndex < products.Count; productIndex++)
            {
                var productPath =
                    $"$.products[{productIndex}]";

                // A product that is not an object is reported at its index and left out of every
                // later check, including the checks between products.
                if (products[productIndex] is not JsonObject product)
                {
                    Add(
                        "itgendmj030",
                        productPath,
                        "A product is an object.");

                    continue;
                }

                var packageName =
                    CheckText(
                        product,
                        "name",
                        productPath,
                        required: true);

                // A product without a usable name is not recorded, and CheckText has already
                // reported why.
                if (packageName == null)
                {
                    continue;
                }

                // For a repeated name the first product is kept and checked. The later one is
                // reported and skipped entirely, so problems inside it are not reported.
                if (!productsByName.Add(
                        packageName))
                {
                    Add(
                        "itgendmj004",
                        productPath,
                        $"The product '{packageName}' occurs twice in the model (M-1).");

                    continue;
                }

                var information =
                    new ProductInformation(
                        packageName,
                        product,
                        productPath);

                // The product is recorded before it is checked. CheckProduct fills the same
                // object, and CheckReferencesBetweenProducts reads all of them afterwards.
                productsInformation.Add(
                    information);

                CheckProduct(
                    information);
            }

            // Names and foreign keys can only be resolved across products once every product has
            // been walked, because a table may refer to a table of a later product.
            CheckReferencesBetweenProducts();
        }

        /// <summary>
        /// Checks a product: its metadata, platforms, requirements, parameters, conventions, subject areas,
        /// column groups, sequences, tables, views, code objects and change sets, and the placeholders in it.
        /// </summary>
        private void CheckProduct(
            ProductInformation information)
        {
            var product =
                information.Product;

            var path =
                information.Path;

            // The metadata members are optional. Each is only checked to be a text when it is
            // present and not null.
            foreach (var metadataMember in new[]
                                           {
                                               "label",
                                               "productVersion",
                                               "documentation",
                                               "copyright",
                                               "license",
                                               "url",
                                               "dotnetNamespace",
                                               "tablePrefix"
                                           })
            {
                CheckText(
                    product,
                    metadataMember,
                    path,
                    required:
                    false);
            }

            // The names a product depends on are only checked as texts here. Circles among the
            // products are searched in CheckReferencesBetweenProducts.
            CheckTexts(
                product,
                "dependsOn",
                path);

            // Platforms are collected before any text per platform is checked, because
            // CheckTextPerPlatform compares an element's platform with this set.
            foreach (var platformName in CheckTexts(
                                             product,
                                             "platforms",
                                             path))
            {
                // A product may not name all, even if DataModelFormat.Platforms holds it. all is
                // accepted only as the platform of an element of a text per platform.
                if (platformName == "all" ||
                    !DataModelFormat.Platforms.Contains(
                        platformName))
                {
                    Add(
                        "itgendmj031",
                        $"{path}.platforms",
                        $"The platform '{platformName}' is not one of {string.Join(", ", DataModelFormat.Platforms.Where(value => value != "all"))} (D-10).");
                }
                else if (!information.Platforms.Add(
                             platformName))
                {
                    Add(
                        "itgendmj009",
                        $"{path}.platforms",
                        $"The platform '{platformName}' occurs twice.");
                }
            }

            var requires =
                CheckArray(
                    product,
                    "requires",
                    path,
                    required:
                    false);

            if (requires != null)
            {
                // Each platform may have at most one element of requires, and this set is local to
                // the product.
                var requiredPlatforms =
                    new HashSet<string>(
                        StringComparer.Ordinal);

                for (var requireIndex = 0; requireIndex < requires.Count; requireIndex++)
                {
                    var requirePath =
                        $"{path}.requires[{requireIndex}]";

                    if (requires[requireIndex] is not JsonObject require)
                    {
                        Add(
                            "itgendmj030",
                            requirePath,
                            "An element of requires is an object with platform, extensions and minimumVersion (F-2).");

                        continue;
                    }

                    var requiredPlatform =
                        CheckText(
                            require,
                            "platform",
                            requirePath,
                            required:
                            true);

                    // The same rules hold as for the product's platforms, but a requirement is not
                    // compared with the platforms the product names.
                    if (requiredPlatform != null &&
                        (requiredPlatform == "all" ||
                         !DataModelFormat.Platforms.Contains(
                             requiredPlatform)))
                    {
                        Add(
                            "itgendmj031",
                            $"{requirePath}.platform",
                            $"The platform '{requiredPlatform}' is not one of {string.Join(", ", DataModelFormat.Platforms.Where(value => value != "all"))} (F-2).");
                    }
                    else if (requiredPlatform != null &&
                             !requiredPlatforms.Add(
                                 requiredPlatform))
                    {
                        Add(
                            "itgendmj009",
                            $"{requirePath}.platform",
                            $"The platform '{requiredPlatform}' has two elements of requires (F-2).");
                    }

                    // extensions is only checked to be an array of texts.
                    CheckTexts(
                        require,
                        "extensions",
                        requirePath);

                    var minimumVersion =
                        CheckText(
                            require,
                            "minimumVersion",
                            requirePath,
                            required:
                            false);

                    // A minimum version is valid only when DataModelRequirements.ParseVersion
                    // accepts it. The message gives "15" and "15.4" as the accepted forms.
                    if (minimumVersion != null &&
                        DataModelRequirements.ParseVersion(
                            minimumVersion) == null)
                    {
                        Add(
                            "itgendmj030",
                            $"{requirePath}.minimumVersion",
                            $"The version '{minimumVersion}' is not a version such as \"15\" or \"15.4\" (F-2).");
                    }
                }
            }

            // environment_type counts as a parameter of every product without being declared, so a
            // placeholder naming it is not reported.
            information.ParameterNames.Add(
                "environment_type");

            // Parameters must each have a name and a position, and the names must be unique among
            // them.
            foreach (var (parameter, parameterPath, parameterName) in EnumerateNamed(
                                                                          product,
                                                                          "parameters",
                                                                          path,
                                                                          "parameter",
                                                                          positioned:
                                                                          true))
            {
                // A parameter may not take the name of a convention placeholder. It is reported
                // but still added, so placeholders using it are not reported a second time.
                if (DataModelFormat.ConventionPlaceholders.Contains(
                        parameterName))
                {
                    Add(
                        "itgendmj029",
                        parameterPath,
                        $"The parameter '{parameterName}' has the name of a placeholder of a convention (M-3, M-8).");
                }

                information.ParameterNames.Add(
                    parameterName);

                CheckText(
                    parameter,
                    "documentation",
                    parameterPath,
                    required:
                    false);

                CheckText(
                    parameter,
                    "default",
                    parameterPath,
                    required:
                    false);
            }

            // A conventions member set to null is treated as absent, as optional members are
            // throughout the checker.
            if (product.TryGetPropertyValue(
                    "conventions",
                    out var conventionsNode) &&
                conventionsNode              != null)
            {
                if (conventionsNode is not JsonObject conventions)
                {
                    Add(
                        "itgendmj030",
                        $"{path}.conventions",
                        "conventions is an object.");
                }
                else
                {
                    // An immutableTrigger that is no object is not reported here. Only the
                    // function of an object is checked, as an optional text per platform.
                    if (conventions["immutableTrigger"] is JsonObject immutableTrigger)
                    {
                        CheckTextPerPlatform(
                            information,
                            immutableTrigger,
                            "function",
                            $"{path}.conventions.immutableTrigger",
                            required:
                            false);
                    }

                    // rowid must be an object when present, and its members column, sequence and
                    // primaryKey are optional texts.
                    if (conventions.TryGetPropertyValue(
                            "rowid",
                            out var rowidNode) &&
                        rowidNode              != null)
                    {
                        if (rowidNode is not JsonObject rowid)
                        {
                            Add(
                                "itgendmj030",
                                $"{path}.conventions.rowid",
                                "rowid is an object with column, sequence and primaryKey (F-7).");
                        }
                        else
                        {
                            foreach (var rowidMember in new[]
                                                        {
                                                            "column",
                                                            "sequence",
                                                            "primaryKey"
                                                        })
                            {
                                CheckText(
                                    rowid,
                                    rowidMember,
                                    $"{path}.conventions.rowid",
                                    required:
                                    false);
                            }
                        }
                    }
                }
            }

            // Walking the subject areas checks them.
            foreach (var _ in EnumerateNamed(
                                  product,
                                  "subjectAreas",
                                  path,
                                  "subject area",
                                  positioned:
                                  false))
            {
            }

            // Column groups are walked before the tables, because CheckTable looks up a table's
            // groups in GroupsByName and merges in their columns.
            foreach (var (group, groupPath, groupName) in EnumerateNamed(
                                                              product,
                                                              "columnGroups",
                                                              path,
                                                              "column group",
                                                              positioned:
                                                              false))
            {
                // Only a group whose name is unique among the groups arrives here. A repeated name
                // is reported by EnumerateNamed, and the first group stays in the dictionary.
                information.GroupsByName[groupName] =
                    group;

                // The columns of a group are checked once, where the group is declared, and not
                // again for each table that uses it.
                foreach (var (column, columnPath, _) in EnumerateNamed(
                                                            group,
                                                            "columns",
                                                            groupPath,
                                                            "column",
                                                            positioned:
                                                            true))
                {
                    CheckColumn(
                        information,
                        column,
                        columnPath);
                }
            }

            // start, increment and cache are optional and are only checked to be JSON numbers;
            // their values are not limited.
            foreach (var (sequence, sequencePath, sequenceName) in EnumerateNamed(
                                                                       product,
                                                                       "sequences",
                                                                       path,
                                                                       "sequence",
                                                                       positioned:
                                                                       false))
            {
                information.SequenceNames.Add(
                    sequenceName);

                foreach (var sequenceMember in new[]
                                               {
                                                   "start",
                                                   "increment",
                                                   "cache"
                                               })
                {
                    CheckNumber(
                        sequence,
                        sequenceMember,
                        sequencePath);
                }
            }

            // ToList runs the whole walk of the tables array, with its issues on names and shapes,
            // before the first table is checked.
            foreach (var (table, tablePath, tableName) in EnumerateNamed(
                                                              product,
                                                              "tables",
                                                              path,
                                                              "table",
                                                              positioned:
                                                              false)
                                                             .ToList())
            {
                var tableInformation =
                    new TableInformation(
                        tableName,
                        table,
                        tablePath);

                // TablesByName is filled one table at a time. Checks that need other tables of the
                // product run in the next pass, once all of them are in.
                information.TablesByName[tableName] =
                    tableInformation;

                CheckTable(
                    information,
                    tableInformation);
            }

            // Constraints and metadata are checked in a second pass, once TablesByName holds every
            // table of the product. A logical reference may name a table declared later in the
            // array.
            foreach (var tableInformation in information.TablesByName.Values)
            {
                CheckTableConstraints(
                    information,
                    tableInformation);
            }

            // The dependencies of views and code objects share one dictionary keyed by name. The
            // circle search can thus follow a view that depends on a function which depends on
            // that view.
            var dependencies =
                new Dictionary<string, List<string>>(
                    StringComparer.Ordinal);

            foreach (var (view, viewPath, viewName) in EnumerateNamed(
                                                           product,
                                                           "views",
                                                           path,
                                                           "view",
                                                           positioned:
                                                           false))
            {
                // The view names are collected here, after the tables. Checks that ran earlier and
                // need views, such as logical references, read the product's views array directly.
                information.ViewNames.Add(
                    viewName);

                // View columns need a name and a position and may carry a text documentation. No
                // data type is checked for them.
                foreach (var (column, columnPath, _) in EnumerateNamed(
                                                            view,
                                                            "columns",
                                                            viewPath,
                                                            "column",
                                                            positioned:
                                                            true))
                {
                    CheckText(
                        column,
                        "documentation",
                        columnPath,
                        required:
                        false);
                }

                // A view definition is required. When a platform of the run is given, the
                // definition must also have an element for that platform or for all.
                CheckTextPerPlatform(
                    information,
                    view,
                    "definition",
                    viewPath,
                    required:
                    true,
                    requirePlatformOfRun:
                    true);

                // A later code object with the same name as a view replaces this entry in
                // dependencies.
                dependencies[viewName] =
                    CheckTexts(
                        view,
                        "dependsOn",
                        viewPath);
            }

            // This is the function of the immutable trigger convention, when it is an array. A
            // missing or differently shaped member gives an empty list, and then no code object
            // counts as a convention function.
            var triggerFunctions =
                ((product["conventions"] as JsonObject)?["immutableTrigger"] as JsonObject)?["function"] as JsonArray;

            var immutableTriggerFunctions =
                triggerFunctions != null
                    ? triggerFunctions.OfType<JsonObject>()
                                      .ToList()
                    : new List<JsonObject>();

            foreach (var (code, codePath, name) in EnumerateNamed(
                                                       product,
                                                       "code",
                                                       path,
                                                       "code object",
                                                       positioned:
                                                       false))
            {
                // A name already recorded for a code object skips the whole object, including its
                // kind and definition checks.
                if (!information.CodeObjectNames.Add(
                        name))
                {
                    continue;
                }

                // The function of the immutable trigger convention needs no definition for the platform of the
                // run when the convention itself gives none for it.
                var isConventionFunction =
                    immutableTriggerFunctions.Any(
                        function =>
                            DataModelWriter.GetText(
                                function["text"]) == name) &&
                    !immutableTriggerFunctions.Any(
                        IsForPlatformOfRun);

                // kind is required and must be one of DataModelFormat.CodeKinds.
                var kind =
                    CheckText(
                        code,
                        "kind",
                        codePath,
                        required:
                        true);

                if (kind != null &&
                    !DataModelFormat.CodeKinds.Contains(
                        kind))
                {
                    Add(
                        "itgendmj031",
                        $"{codePath}.kind",
                        $"The kind '{kind}' of the code object '{name}' is not one of {string.Join(", ", DataModelFormat.CodeKinds)}.");
                }

                // table is required only when kind is trigger. For other kinds an optional table
                // is still checked to name something.
                var triggerTable =
                    CheckText(
                        code,
                        "table",
                        codePath,
                        required:
                        kind == "trigger");

                // The table of a trigger may be a table or a view of the same product. One of
                // another product is reported.
                if (triggerTable != null                                 &&
                    !information.TablesByName.ContainsKey(
                        triggerTable)                                    &&
                    !information.ViewNames.Contains(
                        triggerTable))
                {
                    Add(
                        "itgendmj013",
                        $"{codePath}.table",
                        $"The trigger '{name}' is on the table '{triggerTable}', which the model does not hold.");
                }

                // Example: a convention function with one element, for platform q with text
                // audit_fn, in a run for platform p. Then the code object audit_fn may omit a
                // definition element for p. If the convention had an element for p or for all, the
                // object would need one of its own.
                CheckTextPerPlatform(
                    information,
                    code,
                    "definition",
                    codePath,
                    required:
                    true,
                    requirePlatformOfRun:
                    !isConventionFunction);

                // A code object's dependencies overwrite any view entry of the same name.
                dependencies[name] =
                    CheckTexts(
                        code,
                        "dependsOn",
                        codePath);
            }

            // A dependency must name a view, a code object or a table of this product. A sequence
            // or an object of another product is reported, at the path of the product and not of
            // the element.
            foreach (var dependency in dependencies)
            {
                foreach (var dependsOnName in dependency.Value)
                {
                    if (!dependencies.ContainsKey(
                            dependsOnName) &&
                        !information.TablesByName.ContainsKey(
                            dependsOnName))
                    {
                        Add(
                            "itgendmj035",
                            path,
                            $"'{dependency.Key}' depends on '{dependsOnName}', which is no table, view or code object of the model.");
                    }
                }
            }

            // Names that are missing are also visited in the circle search and simply end their
            // branch, so an unknown dependency gives one issue above and no circle.
            var circle =
                FindCircularDependency(
                    dependencies);

            if (circle != null)
            {
                // Only the first circle is reported, and only for the views and code objects of
                // this product.
                Add(
                    "itgendmj017",
                    path,
                    $"The views and code objects depend on each other in a circle: {circle}.");
            }

            // Change sets come after tables, views, sequences and code, because their creates
            // check compares against those names. The CreatedNames filled here are read later by
            // the foreign key check.
            CheckChangeSets(
                information);

            // Placeholders are checked last, over the whole product object, once every parameter
            // name is known.
            CheckPlaceholders(
                information,
                product,
                path,
                inConventions:
                false);
        }

        /// <summary>
        /// Checks the relations between the products: a name declared by two products, a circle in the
        /// dependencies of the products, and the foreign keys, which can refer to tables of other products.
        /// </summary>
        private void CheckReferencesBetweenProducts()
        {
            // Maps each declared name to the first product that declared it. Tables, views,
            // sequences and code objects share one name space across the model.
            var declaredBy =
                new Dictionary<string, string>(
                    StringComparer.Ordinal);

            foreach (var information in productsInformation)
            {
                foreach (var name in information.TablesByName.Keys
                                                .Concat(
                                                     information.ViewNames)
                                                .Concat(
                                                     information.SequenceNames)
                                                .Concat(
                                                     information.CodeObjectNames))
                {
                    // A name met again in another product is reported at the later product's path.
                    // Within one product, such as a table and a view of one name, the entry is
                    // just overwritten and nothing is reported here.
                    if (declaredBy.TryGetValue(
                            name,
                            out var otherProduct) &&
                        otherProduct              != information.PackageName)
                    {
                        // With three products declaring the same name, the second and the third
                        // are each reported against the first, which keeps the entry.
                        Add(
                            "itgendmj005",
                            information.Path,
                            $"The products '{otherProduct}' and '{information.PackageName}' both declare '{name}' (M-1).");
                    }
                    else
                    {
                        declaredBy[name] =
                            information.PackageName;
                    }
                }
            }

            var dependencies =
                new Dictionary<string, List<string>>(
                    StringComparer.Ordinal);

            foreach (var information in productsInformation)
            {
                // dependsOn is read straight from the product. Elements that are no text are
                // dropped here, since CheckProduct has already reported them.
                var dependsOn =
                    information.Product["dependsOn"] as JsonArray;

                // Every recorded product gets an entry, an empty list when it depends on nothing,
                // so each is a start of the circle search. A name that is no product simply ends
                // its branch and is not reported.
                dependencies[information.PackageName] =
                    dependsOn?.Select(
                                  element =>
                                      DataModelWriter.GetText(
                                          element))
                              .Where(
                                   name =>
                                       name != null)
                              .Select(
                                   name =>
                                       name!)
                              .ToList() ??
                    new List<string>();
            }

            // For products A and B that depend on each other, the message reads: The products
            // depend on each other in a circle: A -> B -> A.
            var error =
                FindCircularDependency(
                    dependencies);

            if (error != null)
            {
                Add(
                    "itgendmj006",
                    "$.products",
                    $"The products depend on each other in a circle: {error}.");
            }

            // Foreign keys of all products are checked only now. The referenced table may belong
            // to any product, and the CreatedNames of every product must be filled first.
            foreach (var information in productsInformation)
            {
                foreach (var tableInformation in information.TablesByName.Values)
                {
                    CheckForeignKeys(
                        information,
                        tableInformation);
                }
            }
        }

        /// <summary>
        /// Checks a table: its columns, its column groups and the positions of both, and collects its primary
        /// and unique keys.
        /// </summary>
        private void CheckTable(
            ProductInformation information,
            TableInformation   tableInformation)
        {
            var table =
                tableInformation.Table;

            // A table's code and documentation are optional texts.
            CheckText(
                table,
                "code",
                tableInformation.Path,
                required:
                false);

            CheckText(
                table,
                "documentation",
                tableInformation.Path,
                required:
                false);

            // A table without a columns member is reported here. EnumerateNamed is called without
            // required, so it does not report the same absence again.
            if (!table.ContainsKey(
                    "columns"))
            {
                Add(
                    "itgendmj010",
                    tableInformation.Path,
                    $"The table '{tableInformation.Name}' has no columns.");
            }

            foreach (var (column, columnPath, columnName) in EnumerateNamed(
                                                                 table,
                                                                 "columns",
                                                                 tableInformation.Path,
                                                                 "column",
                                                                 positioned:
                                                                 true))
            {
                // The table's own columns enter Columns first, and the columns of its groups are
                // merged further down.
                tableInformation.Columns[columnName] =
                    column;

                CheckColumn(
                    information,
                    column,
                    columnPath);
            }

            // The positions of the table's own columns are gathered before the group loop adds
            // group columns to Columns. Only these positions are compared with the positions of
            // the groups.
            var positions =
                new HashSet<string>(
                    StringComparer.Ordinal);

            foreach (var column in tableInformation.Columns.Values)
            {
                var position =
                    DataModelWriter.GetText(
                        column["position"]);

                if (position != null)
                {
                    positions.Add(
                        position);
                }
            }

            // A table names its groups as elements with a name and a position, while the group
            // itself is declared once on the product.
            foreach (var (group, groupPath, groupName) in EnumerateNamed(
                                                              table,
                                                              "columnGroups",
                                                              tableInformation.Path,
                                                              "column group",
                                                              positioned:
                                                              true))
            {
                var groupPosition =
                    DataModelWriter.GetText(
                        group["position"]);

                // A group takes one position among the table's columns. For example, a column at
                // "0010" and a group at "0010" give itgendmj008 for the group.
                if (groupPosition != null &&
                    !positions.Add(
                        groupPosition))
                {
                    Add(
                        "itgendmj008",
                        $"{groupPath}.position",
                        $"The column group '{groupName}' has the position '{groupPosition}', which a column of the table '{tableInformation.Name}' already has (M-38).");
                }

                // A group the product does not declare contributes no columns. Later references to
                // those columns are then reported as unknown columns.
                if (!information.GroupsByName.TryGetValue(
                        groupName,
                        out var declaredGroup))
                {
                    Add(
                        "itgendmj032",
                        groupPath,
                        $"The table '{tableInformation.Name}' names the column group '{groupName}', which the product does not declare.");

                    continue;
                }

                // A declared group without a columns array contributes nothing. So do its elements
                // that are no object or have no name; those were reported when the group was
                // checked.
                if (declaredGroup["columns"] is not JsonArray groupColumns)
                {
                    continue;
                }

                foreach (var groupColumnElement in groupColumns)
                {
                    if (groupColumnElement is not JsonObject groupColumn)
                    {
                        continue;
                    }

                    var groupColumnName =
                        DataModelWriter.GetText(
                            groupColumn["name"]);

                    if (groupColumnName == null)
                    {
                        continue;
                    }

                    // A group column whose name the table already has, from its own columns or
                    // from an earlier group, is reported, and the first column is kept.
                    if (tableInformation.Columns.ContainsKey(
                            groupColumnName))
                    {
                        Add(
                            "itgendmj009",
                            groupPath,
                            $"The column '{groupColumnName}' of the column group '{groupName}' is also a column of the table '{tableInformation.Name}'.");
                    }
                    else
                    {
                        // The group's own column object is stored, so the same JsonObject appears
                        // in every table that uses the group.
                        tableInformation.Columns[groupColumnName] =
                            groupColumn;
                    }
                }
            }

            // The primary key and every unique key that is an object record their column names. A
            // foreign key must match one of these lists as a set.
            if (table["primaryKey"] is JsonObject primaryKey)
            {
                tableInformation.ReferencedKeyColumns.Add(
                    GetColumnNames(
                        primaryKey["columns"]));
            }

            if (table["uniqueKeys"] is JsonArray uniqueKeys)
            {
                foreach (var uniqueKeyElement in uniqueKeys)
                {
                    if (uniqueKeyElement is JsonObject uniqueKey)
                    {
                        tableInformation.ReferencedKeyColumns.Add(
                            GetColumnNames(
                                uniqueKey["columns"]));
                    }
                }
            }
        }

        /// <summary>
        /// Checks a column: its data type, its lengths, its flags, its texts and its presentation.
        /// </summary>
        private void CheckColumn(
            ProductInformation information,
            JsonObject         column,
            string             path)
        {
            // dataType is required and must be a name in DataModelFormat.DataTypes; the message
            // lists those names in ordinal order.
            var dataType =
                CheckText(
                    column,
                    "dataType",
                    path,
                    required:
                    true);

            if (dataType != null &&
                !DataModelFormat.DataTypes.Contains(
                    dataType))
            {
                Add(
                    "itgendmj011",
                    $"{path}.dataType",
                    $"'{dataType}' is not a data type of the model; use one of {string.Join(", ", DataModelFormat.DataTypes.OrderBy(value => value, StringComparer.Ordinal))} (chapter 6c, M-5).");
            }

            // These three are only checked to be JSON numbers here; only maxLength gets a further
            // range check.
            foreach (var numberMember in new[]
                                         {
                                             "maxLength",
                                             "precision",
                                             "scale"
                                         })
            {
                CheckNumber(
                    column,
                    numberMember,
                    path);
            }

            // maxLength is tested on its JSON text. 10 and 1e2 parse to whole values of at least 1
            // and pass. 0 and 2.5 are reported, and so is 1e40, which decimal can not hold.
            if (column["maxLength"] is JsonValue maxLength &&
                maxLength.GetValueKind() == JsonValueKind.Number)
            {
                if (!decimal.TryParse(
                        maxLength.ToJsonString(),
                        NumberStyles.Float,
                        CultureInfo.InvariantCulture,
                        out var maxLengthValue)           ||
                    maxLengthValue < decimal.One          ||
                    maxLengthValue != decimal.Truncate(
                        maxLengthValue))
                {
                    Add(
                        "itgendmj030",
                        $"{path}.maxLength",
                        "'maxLength' is a whole number of at least 1; leave it out for a text without a limit (chapter 6c).");
                }
            }

            // nullable and immutable must be true or false when present, and the seed check reads
            // immutable again.
            foreach (var booleanMember in new[]
                                          {
                                              "nullable",
                                              "immutable"
                                          })
            {
                CheckBoolean(
                    column,
                    booleanMember,
                    path);
            }

            // These texts are not validated beyond being texts; defaultSequence, for example, is
            // not matched against the product's sequences.
            foreach (var textMember in new[]
                                       {
                                           "documentation",
                                           "label",
                                           "defaultFunction",
                                           "defaultSequence",
                                           "identity"
                                       })
            {
                CheckText(
                    column,
                    textMember,
                    path,
                    required:
                    false);
            }

            // Default and fill expressions are optional texts per platform and are not required
            // for the platform of the run.
            CheckTextPerPlatform(
                information,
                column,
                "defaultExpression",
                path,
                required:
                false);

            CheckTextPerPlatform(
                information,
                column,
                "fillExpression",
                path,
                required:
                false);

            CheckColumnPresentation(
                column,
                path);
        }

        /// <summary>
        /// Checks the members of a column that describe its presentation and its allowed values.
        /// </summary>
        private void CheckColumnPresentation(
            JsonObject column,
            string     path)
        {
            // These presentation members are only checked to be texts. unitOfMeasureColumn and
            // currencyColumn are resolved against the table's columns later, in
            // CheckTableMetadata.
            foreach (var textMember in new[]
                                       {
                                           "labelPlural",
                                           "labelHeading",
                                           "unitOfMeasure",
                                           "unitOfMeasureColumn",
                                           "currencyColumn",
                                           "displayFormat",
                                           "pattern",
                                           "nativeDataType"
                                       })
            {
                CheckText(
                    column,
                    textMember,
                    path,
                    required:
                    false);
            }

            // The display and edit flags must be true or false when present.
            foreach (var booleanMember in new[]
                                          {
                                              "displayInResults",
                                              "displayInRecord",
                                              "displayInFilter",
                                              "displayInLov",
                                              "userChangeable",
                                              "derivedValue",
                                              "checkSpelling"
                                          })
            {
                CheckBoolean(
                    column,
                    booleanMember,
                    path);
            }

            foreach (var numberMember in new[]
                                         {
                                             "displayOrder",
                                             "minimumLength",
                                             "minimumValue",
                                             "maximumValue"
                                         })
            {
                CheckNumber(
                    column,
                    numberMember,
                    path);
            }

            // Each of these four enumerations is optional. When present, it must be one of the
            // values that the matching DataModelFormat set holds.
            CheckEnumeration(
                column,
                "semanticType",
                path,
                DataModelFormat.SemanticTypes);

            CheckEnumeration(
                column,
                "displayControl",
                path,
                DataModelFormat.DisplayControls);

            CheckEnumeration(
                column,
                "discretionLevel",
                path,
                DataModelFormat.DiscretionLevels);

            CheckEnumeration(
                column,
                "discretionType",
                path,
                DataModelFormat.DiscretionTypes);

            var currency =
                CheckText(
                    column,
                    "currency",
                    path,
                    required:
                    false);

            // A currency must match DataModelFormat.CurrencyPattern; the message gives EUR as an
            // example of a valid code.
            if (currency != null &&
                !DataModelFormat.CurrencyPattern.IsMatch(
                    currency))
            {
                Add(
                    "itgendmj031",
                    $"{path}.currency",
                    $"The currency '{currency}' is no code of ISO 4217, such as EUR (chapter 6j).");
            }

            var pattern =
                CheckText(
                    column,
                    "pattern",
                    path,
                    required:
                    false);

            if (pattern != null)
            {
                try
                {
                    // Building the Regex only tests that the pattern parses with .NET syntax, and
                    // the instance is discarded. The one second timeout applies only to matching,
                    // which is not done here.
                    _ = new Regex(
                        pattern,
                        RegexOptions.None,
                        TimeSpan.FromSeconds(1));
                }
                catch (ArgumentException argumentException)
                {
                    // A syntax error in the pattern surfaces as an ArgumentException, whose
                    // message is passed on in the issue.
                    Add(
                        "itgendmj030",
                        $"{path}.pattern",
                        $"The pattern is no regular expression of .NET: {argumentException.Message}");
                }
            }

            var allowedValues =
                CheckArray(
                    column,
                    "allowedValues",
                    path,
                    required:
                    false);

            if (allowedValues != null)
            {
                // Allowed values are compared by their JSON text, so 1 and "1" are different
                // values, and so are 1 and 1.0. Two values of 1 are reported at the second one.
                var values =
                    new HashSet<string>(
                        StringComparer.Ordinal);

                for (var valueIndex = 0; valueIndex < allowedValues.Count; valueIndex++)
                {
                    var valuePath =
                        $"{path}.allowedValues[{valueIndex}]";

                    // An element that is no object is reported and skipped. So is one whose value
                    // is absent, null, an array or an object.
                    if (allowedValues[valueIndex] is not JsonObject allowedValue ||
                        allowedValue["value"] is not JsonValue value)
                    {
                        Add(
                            "itgendmj030",
                            valuePath,
                            "An allowed value is an object with value and optionally label, displayOrder and documentation (chapter 6j).");

                        continue;
                    }

                    if (!values.Add(
                            value.ToJsonString()))
                    {
                        Add(
                            "itgendmj009",
                            valuePath,
                            $"The allowed value {value.ToJsonString()} is given twice.");
                    }

                    CheckText(
                        allowedValue,
                        "label",
                        valuePath,
                        required:
                        false);

                    CheckText(
                        allowedValue,
                        "documentation",
                        valuePath,
                        required:
                        false);

                    CheckNumber(
                        allowedValue,
                        "displayOrder",
                        valuePath);
                }
            }

            // A logical reference names a table and optionally a column. Only its shape is checked
            // here; its targets are resolved in CheckTableMetadata.
            var logicalReferenceNode =
                column["logicalReference"];

            // For an object without table, CheckText reports the missing member and this adds the
            // general form, so two issues result. For a non-object only the general form appears,
            // because the || skips CheckText.
            if (logicalReferenceNode != null &&
                (logicalReferenceNode is not JsonObject logicalReference ||
                 CheckText(
                     logicalReference,
                     "table",
                     $"{path}.logicalReference",
                     required:
                     true) == null))
            {
                Add(
                    "itgendmj030",
                    $"{path}.logicalReference",
                    "logicalReference is an object with table and optionally column (M-27).");
            }
        }

        /// <summary>
        /// Checks that an optional text is one of the allowed values.
        /// </summary>
        private void CheckEnumeration(
            JsonObject                  owner  ,
            string                      member ,
            string                      path   ,
            IReadOnlyCollection<string> allowed)
        {
            // Absent and null members are accepted. A non-text is reported by CheckText and then
            // not compared.
            var text =
                CheckText(
                    owner,
                    member,
                    path,
                    required:
                    false);

            if (text != null &&
                !allowed.Contains(
                    text))
            {
                Add(
                    "itgendmj031",
                    $"{path}.{member}",
                    $"'{text}' is not one of {string.Join(", ", allowed)} (chapter 6j).");
            }
        }

        /// <summary>
        /// Checks the metadata of a table and the references of its columns to other columns and tables.
        /// </summary>
        private void CheckTableMetadata(
            ProductInformation information,
            TableInformation   tableInformation)
        {
            // This is called from CheckTableConstraints, so it runs in the second pass over the
            // tables, when TablesByName holds every table of the product.
            var table =
                tableInformation.Table;

            // label, labelPlural and description are optional texts; canInsert, canUpdate and
            // canDelete are optional booleans.
            foreach (var textMember in new[]
                                       {
                                           "label",
                                           "labelPlural",
                                           "description"
                                       })
            {
                CheckText(
                    table,
                    textMember,
                    tableInformation.Path,
                    required:
                    false);
            }

            foreach (var booleanMember in new[]
                                          {
                                              "canInsert",
                                              "canUpdate",
                                              "canDelete"
                                          })
            {
                CheckBoolean(
                    table,
                    booleanMember,
                    tableInformation.Path);
            }

            CheckEnumeration(
                table,
                "tableRole",
                tableInformation.Path,
                DataModelFormat.TableRoles);

            var subjectArea =
                CheckText(
                    table,
                    "subjectArea",
                    tableInformation.Path,
                    required:
                    false);

            if (subjectArea != null)
            {
                // The subject areas are searched in the raw array, because their names are not
                // stored anywhere. Any element with that name satisfies the reference.
                var subjectAreas =
                    information.Product["subjectAreas"] as JsonArray ??
                    new JsonArray();

                if (!subjectAreas.OfType<JsonObject>()
                                 .Any(
                                      area =>
                                          DataModelWriter.GetText(
                                              area["name"]) == subjectArea))
                {
                    Add(
                        "itgendmj032",
                        $"{tableInformation.Path}.subjectArea",
                        $"The table '{tableInformation.Name}' names the subject area '{subjectArea}', which the product does not declare (chapter 6j).");
                }
            }

            // Columns here include those merged in from column groups. A group column can
            // therefore refer to a unit or currency column of the table, and the other way round.
            foreach (var (columnName, column) in tableInformation.Columns)
            {
                // The path names the column by its name, not by an index, because a merged group
                // column has no index in this table.
                var columnPath =
                    $"{tableInformation.Path}.columns.{columnName}";

                foreach (var columnMember in new[]
                                             {
                                                 "unitOfMeasureColumn",
                                                 "currencyColumn"
                                             })
                {
                    var referencedColumnName =
                        DataModelWriter.GetText(
                            column[columnMember]);

                    // A unit of measure or currency column must be a column of the same table;
                    // other tables are not searched.
                    if (referencedColumnName != null &&
                        !tableInformation.Columns.ContainsKey(
                            referencedColumnName))
                    {
                        Add(
                            "itgendmj012",
                            $"{columnPath}.{columnMember}",
                            $"'{referencedColumnName}' is not a column of the table '{tableInformation.Name}'.");
                    }
                }

                if (column["logicalReference"] is not JsonObject logicalReference)
                {
                    continue;
                }

                var referencedTable =
                    DataModelWriter.GetText(
                        logicalReference["table"]);

                if (referencedTable == null)
                {
                    continue;
                }

                var referencedColumn =
                    DataModelWriter.GetText(
                        logicalReference["column"]);

                // For a referenced table of this product, the optional column is checked. Tables
                // of other products are not looked up here, so they fall through to the view test
                // and are reported there.
                if (information.TablesByName.TryGetValue(
                        referencedTable,
                        out var referencedTableInformation))
                {
                    if (referencedColumn != null &&
                        !referencedTableInformation.Columns.ContainsKey(
                            referencedColumn))
                    {
                        Add(
                            "itgendmj012",
                            $"{columnPath}.logicalReference",
                            $"The logical reference of '{tableInformation.Name}.{columnName}' names the column '{referencedColumn}', which is not a column of the table '{referencedTable}' (M-27).");
                    }
                }
                else
                {
                    // Views are read from the product's views array and not from ViewNames. This
                    // runs before the views are walked, while ViewNames is still empty.
                    var views =
                        information.Product["views"] as JsonArray ??
                        new JsonArray();

                    // For a view only its existence is checked. A column named in the reference is
                    // not checked against the view.
                    if (!views.OfType<JsonObject>()
                              .Any(
                                   view =>
                                       DataModelWriter.GetText(
                                           view["name"]) == referencedTable))
                    {
                        Add(
                            "itgendmj013",
                            $"{columnPath}.logicalReference",
                            $"The logical reference of '{tableInformation.Name}.{columnName}' names '{referencedTable}', which is no table or view of the product (M-27).");
                    }
                }
            }
        }

        /// <summary>
        /// Checks the keys, checks, indexes, partitioning and seed rows of a table.
        /// </summary>
        private void CheckTableConstraints(
            ProductInformation information,
            TableInformation   tableInformation)
        {
            var table =
                tableInformation.Table;

            // rowid on a table must be true or false when present. DataModelRowId.IsOn below
            // receives the table together with the product conventions.
            CheckBoolean(
                table,
                "rowid",
                tableInformation.Path);

            CheckTableMetadata(
                information,
                tableInformation);

            // A table under the rowid convention may not also declare a primary key of its own. As
            // the message states, setting "rowid": false on the table lifts the conflict.
            if (table["primaryKey"] != null &&
                DataModelRowId.IsOn(
                    information.Product["conventions"] as JsonObject,
                    table))
            {
                Add(
                    "itgendmj073",
                    $"{tableInformation.Path}.primaryKey",
                    $"The table '{tableInformation.Name}' follows the convention rowid, which gives it its primary key, and has a primary key of its own; set \"rowid\": false on the table (F-7).");
            }

            var primaryKeyNode =
                table["primaryKey"];

            // A primaryKey of null counts as absent. Any other value that is not an object is
            // reported and not checked further.
            if (primaryKeyNode != null)
            {
                if (primaryKeyNode is JsonObject primaryKey)
                {
                    // A primary key needs no name. When it has one, the name takes part in both
                    // the constraint name check and the index name check.
                    CheckKey(
                        information,
                        tableInformation,
                        primaryKey,
                        $"{tableInformation.Path}.primaryKey",
                        nameRequired:
                        false);
                }
                else
                {
                    Add(
                        "itgendmj030",
                        $"{tableInformation.Path}.primaryKey",
                        "primaryKey is an object.");
                }
            }

            // Unique keys must be named, with names unique among the table's unique keys.
            // EnumerateNamed rejects an unnamed key, and CheckKey then checks the name across the
            // product.
            foreach (var (uniqueKey, uniqueKeyPath, _) in EnumerateNamed(
                                                              table,
                                                              "uniqueKeys",
                                                              tableInformation.Path,
                                                              "unique key",
                                                              positioned:
                                                              false))
            {
                CheckKey(
                    information,
                    tableInformation,
                    uniqueKey,
                    uniqueKeyPath,
                    nameRequired:
                    true);
            }

            // A check needs a name that is unique in the product's constraint name space and a
            // condition per platform. No element for the platform of the run is demanded for it.
            foreach (var (check, checkPath, checkName) in EnumerateNamed(
                                                              table,
                                                              "checks",
                                                              tableInformation.Path,
                                                              "check",
                                                              positioned:
                                                              false))
            {
                CheckUniqueName(
                    information.ConstraintNames,
                    checkName,
                    checkPath,
                    "keys and checks");

                CheckTextPerPlatform(
                    information,
                    check,
                    "condition",
                    checkPath,
                    required:
                    true);
            }

            // Indexes share a name space with keys. columns is required and include optional, and
            // both must name columns of this table.
            foreach (var (index, indexPath, indexName) in EnumerateNamed(
                                                              table,
                                                              "indexes",
                                                              tableInformation.Path,
                                                              "index",
                                                              positioned:
                                                              false))
            {
                CheckUniqueName(
                    information.IndexNames,
                    indexName,
                    indexPath,
                    "indexes and keys");

                CheckBoolean(
                    index,
                    "unique",
                    indexPath);

                CheckBoolean(
                    index,
                    "online",
                    indexPath);

                CheckColumnReferences(
                    tableInformation,
                    index,
                    "columns",
                    indexPath,
                    required:
                    true);

                CheckColumnReferences(
                    tableInformation,
                    index,
                    "include",
                    indexPath,
                    required:
                    false);

                CheckTextPerPlatform(
                    information,
                    index,
                    "where",
                    indexPath,
                    required:
                    false);
            }

            // naturalKey, displayColumns and defaultOrder are optional lists of positioned column
            // references of the table.
            foreach (var columnsMember in new[]
                                          {
                                              "naturalKey",
                                              "displayColumns",
                                              "defaultOrder"
                                          })
            {
                CheckColumnReferences(
                    tableInformation,
                    table,
                    columnsMember,
                    tableInformation.Path,
                    required:
                    false);
            }

            // Partitioning that is not an object is not reported; only an object is checked.
            if (table["partitioning"] is JsonObject partitioning)
            {
                var partitioningPath =
                    $"{tableInformation.Path}.partitioning";

                var method =
                    CheckText(
                        partitioning,
                        "method",
                        partitioningPath,
                        required:
                        true);

                if (method != null &&
                    !DataModelFormat.PartitioningMethods.Contains(
                        method))
                {
                    Add(
                        "itgendmj031",
                        $"{partitioningPath}.method",
                        $"The method of partitioning '{method}' is not one of range, list or hash.");
                }

                CheckColumnReferences(
                    tableInformation,
                    partitioning,
                    "columns",
                    partitioningPath,
                    required:
                    true);

                // Without an object primary key the list is empty, so every partition column is
                // reported. With a key on id and partitioning on id and day, only day is reported.
                var primaryKeyColumns =
                    table["primaryKey"] is JsonObject partitionedPrimaryKey
                        ? GetColumnNames(
                            partitionedPrimaryKey["columns"])
                        : new List<string>();

                foreach (var partitionColumn in GetColumnNames(
                                                    partitioning["columns"]))
                {
                    if (!primaryKeyColumns.Contains(
                            partitionColumn))
                    {
                        Add(
                            "itgendmj016",
                            partitioningPath,
                            $"The primary key of the partitioned table '{tableInformation.Name}' does not hold the partition column '{partitionColumn}'.");
                    }
                }
            }

            // Seed rows are checked only when rows is an object.
            if (table["rows"] is JsonObject rows)
            {
                CheckSeed(
                    tableInformation,
                    rows,
                    $"{tableInformation.Path}.rows");
            }
        }

        /// <summary>
        /// Checks that a name is given once among the names of one kind in the product.
        /// </summary>
        private void CheckUniqueName(
            HashSet<string> names,
            string          name ,
            string          path ,
            string          what)
        {
            // The first use of a name is kept. Each later use, within one table or across the
            // tables of the product, is reported at its own path.
            if (!names.Add(
                    name))
            {
                Add(
                    "itgendmj009",
                    path,
                    $"The name '{name}' is given twice among the {what} of the product.");
            }
        }

        /// <summary>
        /// Checks a primary or unique key: its name and its columns.
        /// </summary>
        private void CheckKey(
            ProductInformation information     ,
            TableInformation   tableInformation,
            JsonObject         key             ,
            string             path            ,
            bool               nameRequired)
        {
            // nameRequired decides whether a missing or empty name is reported. A present value
            // that is no text is reported by CheckText either way.
            var keyName =
                CheckText(
                    key,
                    "name",
                    path,
                    nameRequired);

            // The key name joins both name sets, so it clashes with a check or foreign key of the
            // same name and with an index of the same name.
            if (keyName != null)
            {
                CheckUniqueName(
                    information.ConstraintNames,
                    keyName,
                    path,
                    "keys and checks");

                CheckUniqueName(
                    information.IndexNames,
                    keyName,
                    path,
                    "indexes and keys");
            }

            // The columns of a key are required, positioned and unique by name. They must be
            // columns of the table, including the columns of its groups.
            CheckColumnReferences(
                tableInformation,
                key,
                "columns",
                path,
                required:
                true);
        }

        /// <summary>
        /// Checks that every element of a member names a column of the table.
        /// </summary>
        private void CheckColumnReferences(
            TableInformation tableInformation,
            JsonObject       owner           ,
            string           member          ,
            string           path            ,
            bool             required)
        {
            // Each element is an object with a name and a position, both unique within this list.
            // A duplicate name never reaches the loop body.
            foreach (var (element, elementPath, columnName) in EnumerateNamed(
                                                                   owner,
                                                                   member,
                                                                   path,
                                                                   "column",
                                                                   positioned:
                                                                   true,
                                                                   required:
                                                                   required))
            {
                if (!tableInformation.Columns.ContainsKey(
                        columnName))
                {
                    Add(
                        "itgendmj012",
                        elementPath,
                        $"The column '{columnName}' is not a column of the table '{tableInformation.Name}'.");
                }

                // descending is optional on every such element and must be true or false. It is
                // checked on keys, partitioning and seed keys as well, not only on indexes.
                CheckBoolean(
                    element,
                    "descending",
                    elementPath);
            }
        }

        /// <summary>
        /// Checks the foreign keys of a table: the referenced table, which may be of any product, the referenced
        /// columns and their data types, and that they form a primary or unique key.
        /// </summary>
        private void CheckForeignKeys(
            ProductInformation information,
            TableInformation   tableInformation)
        {
            foreach (var (foreignKey, foreignKeyPath, foreignKeyName) in EnumerateNamed(
                                                                             tableInformation.Table,
                                                                             "foreignKeys",
                                                                             tableInformation.Path,
                                                                             "foreign key",
                                                                             positioned:
                                                                             false))
            {
                // Foreign key names share the name space of keys and checks. Because foreign keys
                // are checked after all products, they join that name space last.
                CheckUniqueName(
                    information.ConstraintNames,
                    foreignKeyName,
                    foreignKeyPath,
                    "keys and checks");

                foreach (var actionMember in new[]
                                             {
                                                 "onDelete",
                                                 "onUpdate"
                                             })
                {
                    var referentialAction =
                        CheckText(
                            foreignKey,
                            actionMember,
                            foreignKeyPath,
                            required:
                            false);

                    // onDelete and onUpdate are optional; when given, each must be in
                    // DataModelFormat.ReferentialActions.
                    if (referentialAction != null &&
                        !DataModelFormat.ReferentialActions.Contains(
                            referentialAction))
                    {
                        Add(
                            "itgendmj031",
                            $"{foreignKeyPath}.{actionMember}",
                            $"'{referentialAction}' is not one of no_action, cascade, set_null or restrict.");
                    }
                }

                CheckColumnReferences(
                    tableInformation,
                    foreignKey,
                    "columns",
                    foreignKeyPath,
                    required:
                    true);

                // Without a referenced table nothing more can be checked, so the foreign key is
                // left once the missing member has been reported.
                var referencedTableName =
                    CheckText(
                        foreignKey,
                        "referencedTable",
                        foreignKeyPath,
                        required:
                        true);

                if (referencedTableName == null)
                {
                    continue;
                }

                // The referenced table is searched in every product, in the order of the products
                // array, and the first product that holds a table of that name supplies it. A name
                // declared by two products has already been reported by the model-wide name check.
                var referencedTable =
                    productsInformation.Select(
                                           product =>
                                               product.TablesByName.TryGetValue(
                                                   referencedTableName,
                                                   out var productTable)
                                                   ? productTable
                                                   : null)
                                       .FirstOrDefault(
                                            productTable =>
                                                productTable != null);

                if (referencedTable == null)
                {
                    // A table that no product declares is accepted when a change set of any
                    // product creates that name. Its columns are unknown, so no column, type or
                    // key check follows.
                    if (!productsInformation.Any(
                            product =>
                                product.CreatedNames.Contains(
                                    referencedTableName)))
                    {
                        Add(
                            "itgendmj013",
                            $"{foreignKeyPath}.referencedTable",
                            $"The foreign key '{foreignKeyName}' references the table '{referencedTableName}', which the model does not hold.");
                    }

                    continue;
                }

                var referencedColumns =
                    new List<string>();

                // Elements that are no object are skipped silently here, since
                // CheckColumnReferences above has already reported them.
                if (foreignKey["columns"] is JsonArray columns)
                {
                    foreach (var columnElement in columns)
                    {
                        if (columnElement is not JsonObject column)
                        {
                            continue;
                        }

                        var columnName =
                            DataModelWriter.GetText(
                                column["name"]);

                        var referencedColumnName =
                            DataModelWriter.GetText(
                                column["referencedColumn"]);

                        // A column without referencedColumn is reported and left out of the key
                        // comparison.
                        if (referencedColumnName == null)
                        {
                            Add(
                                "itgendmj030",
                                foreignKeyPath,
                                $"The column '{columnName}' of the foreign key '{foreignKeyName}' has no referencedColumn.");

                            continue;
                        }

                        referencedColumns.Add(
                            referencedColumnName);

                        // The referenced table's Columns include the columns merged from its
                        // groups.
                        if (!referencedTable.Columns.TryGetValue(
                                referencedColumnName,
                                out var referencedColumn))
                        {
                            Add(
                                "itgendmj012",
                                foreignKeyPath,
                                $"The foreign key '{foreignKeyName}' references the column '{referencedColumnName}', which is not a column of the table '{referencedTableName}'.");

                            continue;
                        }

                        // Types are compared only when the referencing column exists in this
                        // table. The data type texts must be equal, and two absent types count as
                        // equal.
                        if (columnName != null &&
                            tableInformation.Columns.TryGetValue(
                                columnName,
                                out var referencingColumn))
                        {
                            var dataType =
                                DataModelWriter.GetText(
                                    referencingColumn["dataType"]);

                            var referencedDataType =
                                DataModelWriter.GetText(
                                    referencedColumn["dataType"]);

                            if (dataType != referencedDataType)
                            {
                                Add(
                                    "itgendmj015",
                                    foreignKeyPath,
                                    $"The column '{columnName}' ({dataType}) of the foreign key '{foreignKeyName}' has another type than the column '{referencedColumnName}' ({referencedDataType}) of '{referencedTableName}'.");
                            }
                        }
                    }
                }

                // The referenced columns must equal one primary or unique key as a set. A key on
                // (a, b) matches a reference to (b, a), but not one to (a), where the counts
                // differ. Nor does it match (a, a), where b remains after Except.
                if (referencedColumns.Count > 0 &&
                    !referencedTable.ReferencedKeyColumns.Any(
                        key =>
                            key.Count                 ==
                            referencedColumns.Count   &&
                            !key.Except(
                                 referencedColumns,
                                 StringComparer.Ordinal)
                                .Any()))
                {
                    Add(
                        "itgendmj014",
                        foreignKeyPath,
                        $"The foreign key '{foreignKeyName}' references ({string.Join(", ", referencedColumns)}) of '{referencedTableName}', which is no primary or unique key of it.");
                }
            }
        }

        /// <summary>
        /// Checks the seed rows of a table: the key, the file, and that every value is for a column of the
        /// table; a maintained seed must not change an immutable column outside its key.
        /// </summary>
        private void CheckSeed(
            TableInformation tableInformation,
            JsonObject       rows            ,
            string           path)
        {
            // The seed key is an optional list of positioned column references of the table.
            CheckColumnReferences(
                tableInformation,
                rows,
                "key",
                path,
                required:
                false);

            // Only a JSON true turns maintain on. A value of the wrong type is reported just below
            // and counts as off.
            var maintain =
                rows["maintain"] is JsonValue maintainValue &&
                maintainValue.GetValueKind() == JsonValueKind.True;

            CheckBoolean(
                rows,
                "maintain",
                path);

            CheckBoolean(
                rows,
                "removeOthers",
                path);

            // A missing or malformed key gives an empty list of key columns, and an empty list
            // disables the immutable check below.
            var keyColumns =
                GetColumnNames(
                    rows["key"]);

            var file =
                DataModelWriter.GetText(
                    rows["file"]);

            // A seed file must be readable; it is checked the same way as the file of a text per
            // platform.
            if (file != null)
            {
                CheckFile(
                    file,
                    $"{path}.file");
            }

            if (rows["values"] is not JsonArray values)
            {
                return;
            }

            // Each column name is reported at most once over all rows. A hundred rows with the
            // same unknown member give one issue, at the first row.
            var reported =
                new HashSet<string>(
                    StringComparer.Ordinal);

            for (var rowIndex = 0; rowIndex < values.Count; rowIndex++)
            {
                if (values[rowIndex] is not JsonObject row)
                {
                    Add(
                        "itgendmj030",
                        $"{path}.values[{rowIndex}]",
                        "A seed row is an object with a member per column.");

                    continue;
                }

                foreach (var member in row)
                {
                    // A value for a name that is not in Columns, which includes the group columns,
                    // is reported.
                    if (!tableInformation.Columns.TryGetValue(
                            member.Key,
                            out var column))
                    {
                        if (reported.Add(
                                member.Key))
                        {
                            Add(
                                "itgendmj012",
                                $"{path}.values[{rowIndex}].{member.Key}",
                                $"The seed row has a value for '{member.Key}', which is not a column of the table '{tableInformation.Name}'.");
                        }
                    }
                    else if (maintain             &&
                             keyColumns.Count > 0 &&
                             !keyColumns.Contains(
                                 member.Key))
                    {
                        // When the seed maintains its rows by a key, a value for an immutable
                        // column outside the key is reported, once per column.
                        if (column["immutable"] is JsonValue immutable                &&
                            immutable.GetValueKind() == JsonValueKind.True            &&
                            reported.Add(
                                member.Key))
                        {
                            Add(
                                "itgendmj027",
                                $"{path}.values[{rowIndex}].{member.Key}",
                                $"The seed of '{tableInformation.Name}' maintains its rows, but the column '{member.Key}' may not change after insert (D-41).");
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Checks the change sets of a product: the code YYYYMMDD-TAG-NN and its uniqueness, the phase, the
        /// steps and the objects they create, and the checksum (M-16).
        /// </summary>
        private void CheckChangeSets(
            ProductInformation information)
        {
            var product =
                information.Product;

            var path =
                information.Path;

            // A changeSets member that is absent or null means the product has no change sets, and
            // nothing is reported.
            if (!product.TryGetPropertyValue(
                    "changeSets",
                    out var changeSetsNode) ||
                changeSetsNode                               == null)
            {
                return;
            }

            var changeSets =
                changeSetsNode as JsonArray;

            if (changeSets == null)
            {
                Add(
                    "itgendmj030",
                    $"{path}.changeSets",
                    "changeSets is an array.");

                return;
            }

            // Codes are unique within one product only, so two products may use the same code.
            var codes =
                new HashSet<string>(
                    StringComparer.Ordinal);

            // M-14: every object a change set creates, with the change set that creates it.
            var objectsCreated =
                new Dictionary<string, string>(
                    StringComparer.Ordinal);

            for (var changeSetIndex = 0; changeSetIndex < changeSets.Count; changeSetIndex++)
            {
                var changeSetPath =
                    $"{path}.changeSets[{changeSetIndex}]";

                if (changeSets[changeSetIndex] is not JsonObject changeSet)
                {
                    Add(
                        "itgendmj030",
                        changeSetPath,
                        "A change set is an object.");

                    continue;
                }

                // M-11: the code YYYYMMDD-TAG-NN, unique in the product.
                var code =
                    CheckText(
                        changeSet,
                        "code",
                        changeSetPath,
                        required: true);

                // A code is checked for its form and for uniqueness independently, so a malformed
                // code given twice gets both issues.
                if (code != null)
                {
                    if (!DataModelFormat.ChangeSetCodePattern.IsMatch(
                            code))
                    {
                        Add(
                            "itgendmj019",
                            $"{changeSetPath}.code",
                            $"The code '{code}' does not have the form YYYYMMDD-TAG-NN, such as 20261208-GLE-01 (M-11).");
                    }

                    if (!codes.Add(
                            code))
                    {
                        Add(
                            "itgendmj020",
                            $"{changeSetPath}.code",
                            $"The code '{code}' is given to two change sets (M-11).");
                    }
                }

                // author, date and description are optional texts; the date is not parsed.
                foreach (var changeSetMember in new[]
                                                {
                                                    "author",
                                                    "date",
                                                    "description"
                                                })
                {
                    CheckText(
                        changeSet,
                        changeSetMember,
                        changeSetPath,
                        required:
                        false);
                }

                // M-12: the phase of the change set.
                var phase =
                    CheckText(
                        changeSet,
                        "phase",
                        changeSetPath,
                        required: true);

                // phase is required and must be in DataModelFormat.Phases.
                if (phase != null && !DataModelFormat.Phases.Contains(
                        phase))
                {
                    Add(
                        "itgendmj021",
                        $"{changeSetPath}.phase",
                        $"The phase '{phase}' is not one of before_sync, after_sync, every_run or on_demand (M-12).");
                }

                CheckBoolean(
                    changeSet,
                    "runOnInstall",
                    changeSetPath);

                // A when that is no object is not reported; only the query of an object is
                // checked.
                if (changeSet["when"] is JsonObject when)
                {
                    CheckTextPerPlatform(
                        information,
                        when,
                        "query",
                        $"{changeSetPath}.when",
                        required:
                        false);
                }

                // steps is required. Each step is an object with a position unique within the
                // change set; steps carry no name.
                foreach (var (step, stepPath) in EnumeratePositioned(
                                                     changeSet,
                                                     "steps",
                                                     changeSetPath,
                                                     "step",
                                                     required:
                                                     true))
                {
                    var action =
                        CheckText(
                            step,
                            "action",
                            stepPath,
                            required:
                            true);

                    if (action != null && !DataModelFormat.Actions.Contains(
                            action))
                    {
                        Add(
                            "itgendmj022",
                            $"{stepPath}.action",
                            $"The action '{action}' is not one of {string.Join(", ", DataModelFormat.Actions)} (M-14).");
                    }

                    // A definition is required for the sql and psql actions only.
                    CheckTextPerPlatform(
                        information,
                        step,
                        "definition",
                        stepPath,
                        required:
                        action == "sql" || action == "psql");

                    CheckTextPerPlatform(
                        information,
                        step,
                        "expression",
                        stepPath,
                        required:
                        false);

                    CheckTextPerPlatform(
                        information,
                        step,
                        "where",
                        stepPath,
                        required:
                        false);

                    // A step without a creates array declares no objects, and a creates member
                    // that is no array is not reported.
                    if (step["creates"] is not JsonArray createsArray)
                    {
                        continue;
                    }

                    for (var createsIndex = 0; createsIndex < createsArray.Count; createsIndex++)
                    {
                        var createsPath =
                            $"{stepPath}.creates[{createsIndex}]";

                        if (createsArray[createsIndex] is not JsonObject creates)
                        {
                            Add(
                                "itgendmj030",
                                createsPath,
                                "An element of creates is an object.");

                            continue;
                        }

                        var objectKind =
                            CheckText(
                                creates,
                                "objectKind",
                                createsPath,
                                required:
                                true);

                        var createsName =
                            CheckText(
                                creates,
                                "name",
                                createsPath,
                                required:
                                true);

                        if (createsName == null)
                        {
                            continue;
                        }

                        // An object a change set creates must not also be declared in the model of
                        // the same product. That covers tables, views, sequences, code objects,
                        // keys and checks, and indexes.
                        if (information.TablesByName.ContainsKey(
                                createsName)      ||
                            information.ViewNames.Contains(
                                createsName)      ||
                            information.SequenceNames.Contains(
                                createsName)      ||
                            information.CodeObjectNames.Contains(
                                createsName)      ||
                            information.ConstraintNames.Contains(
                                createsName)      ||
                            information.IndexNames.Contains(
                                createsName))
                        {
                            Add(
                                "itgendmj025",
                                createsPath,
                                $"The change set '{code}' creates '{createsName}', which is also an object of the model (M-14).");
                        }

                        // Created objects are keyed by kind and name. A table t and an index t
                        // created by different change sets do not clash, while two tables t do.
                        var createdKey =
                            $"{objectKind}:{createsName}";

                        // The same change set creating the same object twice is not reported; only
                        // two different codes are.
                        if (objectsCreated.TryGetValue(
                                createdKey,
                                out var creator) &&
                            creator              != code)
                        {
                            Add(
                                "itgendmj026",
                                createsPath,
                                $"The {objectKind} '{createsName}' is created by the change sets '{creator}' and '{code}' (M-14).");
                        }
                        else
                        {
                            objectsCreated[createdKey] =
                                code ?? "";
                        }

                        // Every created name is recorded regardless of its kind, and a foreign key
                        // of any product may then reference it as a table.
                        information.CreatedNames.Add(
                            createsName);
                    }
                }

                // The checksum is optional, and without one the change set is not hashed at all.
                var checksum =
                    CheckText(
                        changeSet,
                        "checksum",
                        changeSetPath,
                        required:
                        false);

                CheckTexts(
                    changeSet,
                    "checksumsAccepted",
                    changeSetPath);

                if (checksum == null)
                {
                    continue;
                }

                // The stated checksum is compared with one computed from this very object, through
                // the checker's files.
                var computedChecksum =
                    ComputeChangeSetChecksum(
                        changeSet,
                        files,
                        out var checksumError);

                // When a referenced file can not be read, the checksum issue carries the reason.
                // The file's own itgendmj023 issue from CheckFile is reported as well.
                if (computedChecksum == null)
                {
                    Add(
                        "itgendmj024",
                        $"{changeSetPath}.checksum",
                        $"The checksum of the change set '{code}' can not be computed: {checksumError}");
                }
                else if (!string.Equals(
                             computedChecksum,
                             checksum,
                             StringComparison.OrdinalIgnoreCase))
                {
                    // Case is ignored, so a checksum stated in upper case hexadecimal matches the
                    // lower case one that ComputeChangeSetChecksum returns.
                    Add(
                        "itgendmj024",
                        $"{changeSetPath}.checksum",
                        $"The change set '{code}' states the checksum {checksum}, but its checksum is {computedChecksum}; it was changed after the checksum was stated (M-16).");
                }
            }
        }

        /// <summary>
        /// Checks a text per platform (M-40): an array of elements, each with a platform and either a text or a
        /// file. With <paramref name="requirePlatformOfRun"/>, an element for the platform of the run or for all
        /// is required.
        /// </summary>
        private void CheckTextPerPlatform(
            ProductInformation information,
            JsonObject         owner      ,
            string             member     ,
            string             path       ,
            bool               required   ,
            bool               requirePlatformOfRun = false)
        {
            // Every issue of this check carries the member's path, extended by the element index
            // where there is one, such as $.products[0].views[1].definition[0].
            var memberPath =
                $"{path}.{member}";

            // An absent or null member is an issue only when required. It is then not checked for
            // the platform of the run either.
            if (!owner.TryGetPropertyValue(
                    member,
                    out var node) ||
                node              == null)
            {
                if (required)
                {
                    Add(
                        "itgendmj018",
                        memberPath,
                        $"'{member}' is missing; it is a text per platform (M-40).");
                }

                return;
            }

            // The member must be an array even when it holds a single text. A plain string is
            // reported, with an example of the array form.
            if (node is not JsonArray texts)
            {
                Add(
                    "itgendmj028",
                    memberPath,
                    "'" + member + "' is an array with an element per platform, such as [ { \"platform\": \"all\", \"text\": \"...\" } ] (M-40).");

                return;
            }

            var platforms =
                new HashSet<string>(
                    StringComparer.Ordinal);

            for (var textIndex = 0; textIndex < texts.Count; textIndex++)
            {
                var elementPath =
                    $"{memberPath}[{textIndex}]";

                if (texts[textIndex] is not JsonObject textElement)
                {
                    Add(
                        "itgendmj028",
                        elementPath,
                        "An element of a text per platform is an object with platform and text or file (M-40).");

                    continue;
                }

                var textPlatform =
                    CheckText(
                        textElement,
                        "platform",
                        elementPath,
                        required:
                        true);

                // all is accepted besides the known platforms. A known platform must also be one
                // of the product's platforms, unless the product names none, in which case any
                // known platform is allowed.
                if (textPlatform != null)
                {
                    if (textPlatform != "all" &&
                        !DataModelFormat.Platforms.Contains(
                            textPlatform))
                    {
                        Add(
                            "itgendmj028",
                            $"{elementPath}.platform",
                            $"The platform '{textPlatform}' is not all or one of {string.Join(", ", DataModelFormat.Platforms.Where(value => value != "all"))} (M-40).");
                    }
                    else if (textPlatform != "all"             &&
                             information.Platforms.Count > 0   &&
                             !information.Platforms.Contains(
                                 textPlatform))
                    {
                        Add(
                            "itgendmj028",
                            $"{elementPath}.platform",
                            $"The platform '{textPlatform}' is not one of the platforms of the product '{information.PackageName}' (M-40).");
                    }

                    // Each platform may appear once in the array. all counts as a platform here
                    // too, so two all elements are reported.
                    if (!platforms.Add(
                            textPlatform))
                    {
                        Add(
                            "itgendmj028",
                            $"{elementPath}.platform",
                            $"The platform '{textPlatform}' has two elements (M-40).");
                    }
                }

                // text and file are tested by presence, so a member holding null counts as
                // present. An element with both of them, or with neither, is reported.
                var hasText =
                    textElement.ContainsKey(
                        "text");

                var hasFile =
                    textElement.ContainsKey(
                        "file");

                if (hasText == hasFile)
                {
                    Add(
                        "itgendmj028",
                        elementPath,
                        "An element of a text per platform has either text or file (M-40).");
                }

                // text is optional here because its presence was checked above. A text member that
                // is no string is reported by CheckText.
                CheckText(
                    textElement,
                    "text",
                    elementPath,
                    required:
                    false);

                var file =
                    CheckText(
                        textElement,
                        "file",
                        elementPath,
                        required:
                        false);

                if (file != null)
                {
                    CheckFile(
                        file,
                        $"{elementPath}.file");
                }
            }

            // Without a platform for the run this requirement is skipped. For a run on platform p,
            // elements for q only give itgendmj018, while an element for p or for all satisfies
            // it. The set also holds platforms reported as unknown.
            if (requirePlatformOfRun                  &&
                platform != null                      &&
                !platforms.Contains(
                    platform)                         &&
                !platforms.Contains(
                    "all"))
            {
                Add(
                    "itgendmj018",
                    memberPath,
                    $"'{member}' has no element for the platform {platform} of the run and none for all (chapter 6h).");
            }
        }

        /// <summary>
        /// Checks that a file the model refers to can be read from the folder or the bundle.
        /// </summary>
        private void CheckFile(
            string file,
            string path)
        {
            // Without files nothing can be read. DataModelFilePath.GetRefusal may supply a more
            // specific message for the path; otherwise the message asks for the folder of the
            // model or a bundle.
            if (files == null)
            {
                var refusal =
                    DataModelFilePath.GetRefusal(
                        file);

                Add(
                    "itgendmj023",
                    path,
                    refusal ??
                    $"The file '{file}' can not be read: give the folder of the model, or a bundle that holds it.");

                return;
            }

            // The content is read only to prove it is readable and is discarded here.
            // ComputeChangeSetChecksum reads it again for the hash.
            if (!files.TryRead(
                    file,
                    out _,
                    out var error))
            {
                Add(
                    "itgendmj023",
                    path,
                    error ??
                    $"The file '{file}' can not be read.");
            }
        }

        /// <summary>
        /// Checks that every placeholder in the texts of a tree names a parameter of the product; within the
        /// conventions, the placeholders of a convention are allowed too. Seed values and <c>set</c> members
        /// are skipped.
        /// </summary>
        private void CheckPlaceholders(
            ProductInformation information,
            JsonNode?          node       ,
            string             path       ,
            bool               inConventions)
        {
            // The walk covers every object, array and string below the node; numbers, booleans and
            // nulls are not scanned.
            switch (node)
            {
                case JsonObject nodeObject:

                    foreach (var member in nodeObject)
                    {
                        // Members named values or set are skipped together with everything they
                        // hold, at any depth, so seed values are not scanned.
                        if (member.Key == "values" ||
                            member.Key == "set")
                        {
                            continue;
                        }

                        // Once a member named conventions is entered, inConventions stays true for
                        // everything below it, and the path grows by .member at each step.
                        CheckPlaceholders(
                            information,
                            member.Value,
                            $"{path}.{member.Key}",
                            inConventions || member.Key == "conventions");
                    }

                    break;

                case JsonArray nodeArray:

                    for (var elementIndex = 0; elementIndex < nodeArray.Count; elementIndex++)
                    {
                        CheckPlaceholders(
                            information,
                            nodeArray[elementIndex],
                            $"{path}[{elementIndex}]",
                            inConventions);
                    }

                    break;

                case JsonValue nodeValue when nodeValue.GetValueKind() == JsonValueKind.String:

                    // For each match of DataModelFormat.PlaceholderPattern, its first group is
                    // taken as the placeholder name.
                    foreach (Match match in DataModelFormat.PlaceholderPattern.Matches(
                                                nodeValue.GetValue<string>()))
                    {
                        var placeholder =
                            match.Groups[1].Value;

                        // A parameter name is accepted anywhere, and a convention placeholder only
                        // below conventions.
                        if (information.ParameterNames.Contains(
                                placeholder))
                        {
                            continue;
                        }

                        if (!inConventions ||
                            !DataModelFormat.ConventionPlaceholders.Contains(
                                placeholder))
                        {
                            // The issue goes to the path of the string holding the placeholder,
                            // once per match, so a name used twice in one text is reported twice.
                            // The tripled braces in the interpolated message print the placeholder
                            // as ${name}.
                            Add(
                                "itgendmj029",
                                path,
                                $"The placeholder ${{{placeholder}}} is no parameter of the product '{information.PackageName}' (M-3).");
                        }
                    }

                    break;
            }
        }

        /// <summary>
        /// Returns the text of a member, or null when it is absent, null, no text, or an empty required text.
        /// </summary>
        private string? CheckText(
            JsonObject owner   ,
            string     member  ,
            string     path    ,
            bool       required)
        {
            // Absent and null are handled alike: CheckText returns null for both and reports them
            // only when the member is required.
            if (!owner.TryGetPropertyValue(
                    member,
                    out var node) ||
                node              == null)
            {
                if (required)
                {
                    Add(
                        "itgendmj030",
                        $"{path}.{member}",
                        $"'{member}' is missing.");
                }

                return
                    null;
            }

            // When GetText gives no text for the node, that is reported even for an optional
            // member, and null is returned.
            var text =
                DataModelWriter.GetText(
                    node);

            if (text == null)
            {
                Add(
                    "itgendmj030",
                    $"{path}.{member}",
                    $"'{member}' is a text (D-36).");
            }
            else if (required && text.Length == 0)
            {
                // An empty text is reported only when required, and then returned as null. An
                // optional empty text is returned to the caller as "".
                Add(
                    "itgendmj030",
                    $"{path}.{member}",
                    $"'{member}' is empty.");

                return
                    null;
            }

            return
                text;
        }

        /// <summary>
        /// Checks that a text member has the one value this version of the data model allows.
        /// </summary>
        private void CheckFixedText(
            JsonObject owner   ,
            string     member  ,
            string     path    ,
            string     expected,
            bool       required)
        {
            var text =
                CheckText(
                    owner,
                    member,
                    path,
                    required);

            // The comparison is ordinal, so the expected text in another case, or without its full
            // stop, is reported.
            if (text != null && text != expected)
            {
                Add(
                    "itgendmj002",
                    $"{path}.{member}",
                    $"'{member}' is '{text}'; a data model of this version has '{expected}' (M-1).");
            }
        }

        /// <summary>
        /// An optional number: absent or null passes, and a value of any other kind, such as the
        /// string "5", is reported.
        /// </summary>
        private void CheckNumber(
            JsonObject owner ,
            string     member,
            string     path)
        {
            if (owner.TryGetPropertyValue(
                    member,
                    out var node) &&
                node              != null)
            {
                if (node is not JsonValue value ||
                    value.GetValueKind() != JsonValueKind.Number)
                {
                    Add(
                        "itgendmj030",
                        $"{path}.{member}",
                        $"'{member}' is a number (D-36).");
                }
            }
        }

        /// <summary>
        /// An optional boolean: absent or null passes, and only the JSON literals true and false
        /// are accepted, so the string "true" is reported.
        /// </summary>
        private void CheckBoolean(
            JsonObject owner ,
            string     member,
            string     path)
        {
            if (owner.TryGetPropertyValue(
                    member,
                    out var node) &&
                node              != null)
            {
                if (node is not JsonValue value                      ||
                    (value.GetValueKind() != JsonValueKind.True &&
                     value.GetValueKind() != JsonValueKind.False))
                {
                    Add(
                        "itgendmj030",
                        $"{path}.{member}",
                        $"'{member}' is true or false (D-36).");
                }
            }
        }

        /// <summary>
        /// Returns the array for the caller to walk, or null. Null comes after reporting a missing
        /// required member or a value that is no array, and silently for an absent optional member.
        /// </summary>
        private JsonArray? CheckArray(
            JsonObject owner   ,
            string     member  ,
            string     path    ,
            bool       required)
        {
            if (!owner.TryGetPropertyValue(
                    member,
                    out var node) ||
                node              == null)
            {
                if (required)
                {
                    Add(
                        "itgendmj030",
                        $"{path}.{member}",
                        $"'{member}' is missing.");
                }

                return
                    null;
            }

            if (node is not JsonArray array)
            {
                Add(
                    "itgendmj030",
                    $"{path}.{member}",
                    $"'{member}' is an array (D-36).");

                return
                    null;
            }

            return
                array;
        }

        /// <summary>
        /// Returns the texts of an optional array member; an element that is no text is reported and skipped.
        /// </summary>
        private List<string> CheckTexts(
            JsonObject owner ,
            string     member,
            string     path)
        {
            // The list is never null, so callers can iterate it or store it directly, as the
            // dependency dictionaries do.
            var texts =
                new List<string>();

            var array =
                CheckArray(
                    owner,
                    member,
                    path,
                    required:
                    false);

            if (array == null)
            {
                return
                    texts;
            }

            // Elements that are no text are reported with their index and left out, so the
            // returned list may be shorter than the array.
            for (var textIndex = 0; textIndex < array.Count; textIndex++)
            {
                var text =
                    DataModelWriter.GetText(
                        array[textIndex]);

                if (text != null)
                {
                    texts.Add(
                        text);
                }
                else
                {
                    Add(
                        "itgendmj030",
                        $"{path}.{member}[{textIndex}]",
                        $"An element of '{member}' is a text.");
                }
            }

            return
                texts;
        }

        /// <summary>
        /// Walks the elements of an array member that carry a unique name; an element that is no object, has
        /// no name or repeats a name is reported and skipped. With <paramref name="positioned"/>, the positions
        /// are checked as well.
        /// </summary>
        private IEnumerable<(JsonObject Element, string Path, string Name)> EnumerateNamed(
            JsonObject owner     ,
            string     member    ,
            string     path      ,
            string     what      ,
            bool       positioned,
            bool       required = false)
        {
            // Being an iterator, the method checks nothing until it is enumerated, and each issue
            // is added as the caller reaches its element. A caller that stops early leaves the
            // rest unchecked.
            var elements =
                CheckArray(
                    owner,
                    member,
                    path,
                    required);

            if (elements == null)
            {
                yield break;
            }

            // Names and positions are tracked per call, so uniqueness holds within one array
            // member only.
            var names =
                new HashSet<string>(
                    StringComparer.Ordinal);

            var positions =
                new HashSet<string>(
                    StringComparer.Ordinal);

            for (var elementIndex = 0; elementIndex < elements.Count; elementIndex++)
            {
                var elementPath =
                    $"{path}.{member}[{elementIndex}]";

                if (elements[elementIndex] is not JsonObject element)
                {
                    Add(
                        "itgendmj030",
                        elementPath,
                        $"A {what} is an object.");

                    continue;
                }

                var name =
                    CheckText(
                        element,
                        "name",
                        elementPath,
                        required:
                        true);

                // Positions are checked before the name, so an element without a name still has
                // its position reported.
                if (positioned)
                {
                    CheckPosition(
                        element,
                        elementPath,
                        what,
                        positions);
                }

                if (name == null)
                {
                    continue;
                }

                // The first element with a name is yielded. A later element with the same name is
                // reported and not yielded, so the caller never checks its members.
                if (!names.Add(
                        name))
                {
                    Add(
                        "itgendmj009",
                        elementPath,
                        $"The {what} '{name}' occurs twice in '{member}'.");

                    continue;
                }

                yield return
                    (element, elementPath, name);
            }
        }

        /// <summary>
        /// Walks the elements of an array member that carry a unique position; an element that is no object is
        /// reported and skipped.
        /// </summary>
        private IEnumerable<(JsonObject Element, string Path)> EnumeratePositioned(
            JsonObject owner ,
            string     member,
            string     path  ,
            string     what  ,
            bool       required)
        {
            // Works like EnumerateNamed without names: every object element is yielded, even when
            // its position is missing or repeated.
            var elements =
                CheckArray(
                    owner,
                    member,
                    path,
                    required);

            if (elements == null)
            {
                yield break;
            }

            var positions =
                new HashSet<string>(
                    StringComparer.Ordinal);

            for (var elementIndex = 0; elementIndex < elements.Count; elementIndex++)
            {
                var elementPath =
                    $"{path}.{member}[{elementIndex}]";

                if (elements[elementIndex] is not JsonObject element)
                {
                    Add(
                        "itgendmj030",
                        elementPath,
                        $"A {what} is an object.");

                    continue;
                }

                CheckPosition(
                    element,
                    elementPath,
                    what,
                    positions);

                yield return
                    (element, elementPath);
            }
        }

        /// <summary>
        /// Checks that an element has a position that is a non-empty text, unique among its siblings (M-38).
        /// </summary>
        private void CheckPosition(
            JsonObject      element  ,
            string          path     ,
            string          what     ,
            HashSet<string> positions)
        {
            // A missing or null position is reported at the element's own path, while the other
            // issues point at its position member.
            if (!element.TryGetPropertyValue(
                    "position",
                    out var positionNode) ||
                positionNode              == null)
            {
                Add(
                    "itgendmj007",
                    path,
                    $"The {what} has no position; its order has a meaning (M-38).");

                return;
            }

            var position =
                DataModelWriter.GetText(
                    positionNode);

            // A position that is no text, or an empty text, is reported. Positions are compared as
            // texts, so "10" and "0010" are different positions.
            if (string.IsNullOrEmpty(
                    position))
            {
                Add(
                    "itgendmj007",
                    $"{path}.position",
                    $"The position of the {what} is a text that is not empty, such as \"0010\" (M-38).");

                return;
            }

            // A repeated position is reported, but the element is still handed to its caller.
            if (!positions.Add(
                    position))
            {
                Add(
                    "itgendmj008",
                    $"{path}.position",
                    $"The position '{position}' occurs twice (M-38).");
            }
        }

        /// <summary>
        /// Returns whether an element of a text per platform is for the platform of the run or for all.
        /// </summary>
        private bool IsForPlatformOfRun(
            JsonObject element)
        {
            // Without a platform for the run, only elements for all count as being for the run.
            var elementPlatform =
                DataModelWriter.GetText(
                    element["platform"]);

            return
                elementPlatform != null &&
                (elementPlatform == platform || elementPlatform == "all");
        }
    }
}
