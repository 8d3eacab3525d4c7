/*
 * Holds a possibly partial object name (catalog, schema, object and an optional data container
 * alias) and converts it to and from text. Parse runs a character state machine over forms like
 * Catalog.Schema.Object@Alias, where any part may be wrapped in square brackets so that it can
 * contain '.' or '@'. It collects one to three name pieces and assigns them from the right, object
 * last. Each syntax error raises DraritixSqlException with its own code, and the input text is
 * attached to the exception's Data before it is rethrown. TryParse turns any failure into false,
 * ToString writes the unbracketed dotted form, and the Qualify methods hand the instance to
 * ObjectDefinition.Qualify.
 */
namespace Draritix.Data
{
    using System;
    using System.Collections.Generic;
    using System.Diagnostics.CodeAnalysis;
    using System.Text;
    using Draritix.Basics;

    /// <summary>
    /// Specification of an object, eventually with data container alias.
    /// </summary>
    public class ObjectSpecification
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectSpecification"/> class.
        /// </summary>
        public ObjectSpecification()
            : this(null, null, null, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectSpecification"/> class.
        /// </summary>
        public ObjectSpecification(
            string catalogName,
            string schemaName,
            string objectName)
            : this(catalogName, schemaName, objectName, null)
        {
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="ObjectSpecification"/> class.
        /// </summary>
        public ObjectSpecification(
            string catalogName,
            string schemaName,
            string objectName,
            string dataContainerAlias)
        {
            // Values are stored as given, with no trimming or checks; any of them may be null, as
            // the parameterless constructor passes null for all four.
            CatalogName = catalogName;
            SchemaName = schemaName;
            ObjectName = objectName;
            DataContainerAlias = dataContainerAlias;
        }

        /// <summary>
        /// Catalog name for an object.
        /// </summary>
        public string CatalogName { get; set; }

        /// <summary>
        /// Schema name for an object.
        /// </summary>
        public string SchemaName { get; set; }

        /// <summary>
        /// Actual name for the object.
        /// </summary>
        public string ObjectName { get; set; }

        /// <summary>
        /// Data container alias.
        /// </summary>
        public string DataContainerAlias { get; set; }

        /// <summary>
        /// Returns the actual representation and qualification of the object, i.e.
        ///
        /// [Catalog].[Schema].[Object]
        ///
        /// without data container.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="sqlExecutionStep">The parse to use, for example for the query parameters are available.</param>
        public string GetFullQualifiedName(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // Passes no data provider and sets the alias flag to true, so the result is whatever
            // ObjectDefinition.Qualify builds with the data container alias included.
            return Qualify(owner, executionOptions, sqlExecutionStep, null, true);
        }

        /// <summary>
        /// Returns the actual representation and qualification of the object without alias, i.e.
        ///
        /// [Catalog].[Schema].[Object]@[DataContainer].
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="sqlExecutionStep">The parse to use, for example for the query parameters are available.</param>
        public string GetFullQualifiedNameWithoutDataContainerAlias(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep)
        {
            // Makes the same call as GetFullQualifiedName, except that the alias flag is false.
            return Qualify(owner, executionOptions, sqlExecutionStep, null, false);
        }

        /// <summary>
        /// Returns the actual representation and qualification of the object, i.e. Gets the full qualified name, for example [Catalog].[Schema].[Object] without data container.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="sqlExecutionStep">The parse to use, for example for the query parameters are available.</param>
        /// <param name="provider">The data provider or NULL if not relevant, for example for filtering and sorting.</param>
        /// <param name="includeDataContainerAlias">if set to <c>true</c> then include alias otherwise not.</param>
        public string Qualify(GlobalState owner, ExecutionOptions executionOptions, SqlExecutionStep sqlExecutionStep, IDataProvider provider, bool includeDataContainerAlias)
        {
            // Passes this instance to the static ObjectDefinition.Qualify, so both shortcut
            // methods above and any direct caller share one formatting path.
            return ObjectDefinition.Qualify(owner, executionOptions, sqlExecutionStep, this, provider, includeDataContainerAlias);
        }

        /// <summary>
        /// Returns a <see cref="string" /> that represents this instance.
        /// </summary>
        /// <returns>
        /// A <see cref="string" /> that represents this instance.
        /// </returns>
        public override string ToString()
        {
            // An alias is written only when it is non-empty; an empty string counts as no alias.
            if (!string.IsNullOrEmpty(DataContainerAlias))
            {
                // When catalog and schema are both null or empty, only the object name is written,
                // e.g. Order@Remote. If just one of them is set, the other stays as an empty
                // segment, e.g. .dbo.Order@Remote.
                if (string.IsNullOrEmpty(CatalogName) && string.IsNullOrEmpty(SchemaName))
                {
                    return ObjectName + "@" + DataContainerAlias;
                }

                return CatalogName + "." + SchemaName + "." + ObjectName + "@" + DataContainerAlias;
            }

            // The same rule applies without an alias: Order alone, or all three segments such as
            // Sales.dbo.Order or .dbo.Order.
            if (string.IsNullOrEmpty(CatalogName) && string.IsNullOrEmpty(SchemaName))
            {
                return ObjectName;
            }

            // No brackets are added, so a name containing '.', '@', '[' or ']' does not come back
            // from Parse as the same parts. A plain form such as .dbo.Order parses back as a null
            // catalog, schema dbo and object Order.
            return CatalogName + "." + SchemaName + "." + ObjectName;
        }

        /// <summary>
        /// Clone this instance.
        /// </summary>
        public ObjectSpecification Clone()
        {
            // Copies the four name strings into a new instance. Strings are immutable, so later
            // setter calls on either instance do not affect the other.
            return
                new ObjectSpecification
                {
                    CatalogName = CatalogName,
                    SchemaName = SchemaName,
                    ObjectName = ObjectName,
                    DataContainerAlias = DataContainerAlias
                };
        }


        /// <summary>
        /// Attempts to parse the specified full qualified name and return a value indicating whether the operation succeeded.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="fullQualifiedName">The full qualified name.</param>
        /// <param name="objectSpecification">When this method returns, contains an object-specification instance that was parsed from fullQualifiedName or null if the operation fails.</param>
        /// <returns><c>True</c> if the operation succeeds; otherwise <c>false</c>.</returns>
        public static bool TryParse(GlobalState owner, ExecutionOptions executionOptions, string fullQualifiedName, [NotNullWhen(true)] out ObjectSpecification objectSpecification)
        {
            // Any exception from Parse, not only DraritixSqlException, yields false with a null
            // result.
            try
            {
                objectSpecification = Parse(owner, executionOptions, fullQualifiedName);

                return true;
            }
            catch
            {
                // Swallow exception.
                objectSpecification = null;
                return false;
            }
        }

        /// <summary>
        /// Parse information.
        /// </summary>
        /// <param name="owner">The owner.</param>
        /// <param name="executionOptions">The execution options.</param>
        /// <param name="fullQualifiedName">Full qualified name, eventually including data container.</param>
        /// <exception cref="DraritixSqlException">Upon parse failure which will usually be a syntax error.</exception>
        [return: NotNullIfNotNull("fullQualifiedName")]
        public static ObjectSpecification Parse(GlobalState owner, ExecutionOptions executionOptions, string fullQualifiedName)
        {
            try
            {
                // A null name skips parsing and returns null, matching the NotNullIfNotNull
                // attribute on the return value. An empty string is parsed and fails at the end in
                // state Start.
                if (fullQualifiedName is not null)
                {
                    // The state tracks where the scanner stands: between pieces, inside an
                    // unbracketed or bracketed piece, just after a closing bracket, or in the
                    // alias part after '@'.
                    State state = State.Start;

                    // Completed name pieces, in left-to-right order. An empty piece is stored as
                    // null, so [] or a leading dot leaves a null entry that still counts toward
                    // the limit of three.
                    var pieces = new List<string>(3);
                    // Stays null unless an alias of at least one character follows '@'; both a@
                    // and [a]@[] leave it null.
                    string dataConainerAlias = null;

                    // Collects the characters of the piece or alias being read; it is cleared each
                    // time a piece or a bracketed alias is stored.
                    var sb = new StringBuilder(128);

                    // Example: [Sales].[dbo].[Order]@[Remote] goes from Start to BracketedPiece
                    // and BracketedPieceFinished, and back to Start at each dot. It then moves to
                    // DataContainerAlias at '@', to DataContainerAliasStarted at '[' and to
                    // StartedAlias at the last ']', leaving pieces Sales, dbo, Order and alias
                    // Remote.
                    for (int i = 0; i < fullQualifiedName.Length; i++)
                    {
                        char c = fullQualifiedName[i];
                        {
                            switch (c)
                            {
                                // An opening bracket is accepted only in Start or
                                // DataContainerAlias. A '[' inside a bracketed piece, straight
                                // after a closed one or within unbracketed text such as a[b
                                // throws, so brackets do not nest.
                                case '[':
                                    {
                                        switch (state)
                                        {
                                            case State.Start:
                                                {
                                                    state = State.BracketedPiece;
                                                    break;
                                                }

                                            case State.DataContainerAlias:
                                                {
                                                    state = State.DataContainerAliasStarted;
                                                    break;
                                                }

                                            default:
                                                {
                                                    // Each syntax error has its own code, here
                                                    // itgenosp001, and carries the state at the failing
                                                    // character as parameter1.
                                                    throw new DraritixSqlException(
                                                        owner,
                                                        executionOptions,
                                                        "itgenosp001",
                                                        TranslationsManual.GetTranslationOfKey(
                                                            owner,
                                                            executionOptions,
                                                            "fenladex_sql_osp001_user_message"),
                                                        parameter1: $"{state}");
                                                }
                                        }

                                        break;
                                    }

                                // A closing bracket ends a bracketed piece or a bracketed alias;
                                // anywhere else, including in unbracketed text such as a]b, it
                                // throws.
                                case ']':
                                    {
                                        switch (state)
                                        {
                                            case State.BracketedPiece:
                                                {
                                                    // The bracket content is stored verbatim, dots and
                                                    // '@' included, so [a.b] is a single object name
                                                    // a.b, while [] gives a null piece.
                                                    string pieceAsString = sb.ToString();
                                                    if (string.IsNullOrEmpty(pieceAsString))
                                                    {
                                                        pieceAsString = null;
                                                    }

                                                    pieces.Add(pieceAsString);
                                                    sb.Clear();
                                                    state = State.BracketedPieceFinished;
                                                    break;
                                                }

                                            // Ends a bracketed alias. StartedAlias then accepts no
                                            // further character, so any text after @[Remote]
                                            // throws.
                                            case State.DataContainerAliasStarted:
                                                {
                                                    string pieceAsString = sb.ToString();
                                                    if (string.IsNullOrEmpty(pieceAsString))
                                                    {
                                                        pieceAsString = null;
                                                    }

                                                    dataConainerAlias = pieceAsString;
                                                    sb.Clear();
                                                    state = State.StartedAlias;
                                                    break;
                                                }

                                            default:
                                                {
                                                    throw new DraritixSqlException(
                                                        owner,
                                                        executionOptions,
                                                        "itgenosp002",
                                                        TranslationsManual.GetTranslationOfKey(
                                                            owner,
                                                            executionOptions,
                                                            "fenladex_sql_osp002_user_message"),
                                                        parameter1: $"{state}");
                                                }
                                        }

                                        break;
                                    }

                                // A dot separates pieces outside brackets and is kept as a literal
                                // inside them. It is rejected in the alias part, so an unbracketed
                                // alias cannot contain one.
                                case '.':
                                    {
                                        switch (state)
                                        {
                                            case State.Start:
                                                {
                                                    // A dot with no piece before it, as at the start or
                                                    // in a..b, records a null piece; a..b becomes
                                                    // catalog a, a null schema and object b.
                                                    pieces.Add(null);
                                                    break;
                                                }

                                            // The unbracketed piece ends at the dot; in dbo.Order,
                                            // dbo is stored here.
                                            case State.UnbracketedPiece:
                                                {
                                                    string pieceAsString = sb.ToString();
                                                    if (string.IsNullOrEmpty(pieceAsString))
                                                    {
                                                        pieceAsString = null;
                                                    }

                                                    pieces.Add(pieceAsString);
                                                    sb.Clear();
                                                    state = State.Start;
                                                    break;
                                                }

                                            case State.BracketedPiece:
                                            case State.DataContainerAliasStarted:
                                                {
                                                    // Inside brackets a dot is name text, as in [a.b];
                                                    // the same holds inside a bracketed alias.
                                                    sb.Append(c);
                                                    break;
                                                }

                                            // The piece was already stored at the closing bracket,
                                            // so the dot only returns to Start.
                                            case State.BracketedPieceFinished:
                                                {
                                                    state = State.Start;
                                                    break;
                                                }

                                            default:
                                                {
                                                    throw new DraritixSqlException(
                                                        owner,
                                                        executionOptions,
                                                        "itgenosp003",
                                                        TranslationsManual.GetTranslationOfKey(
                                                            owner,
                                                            executionOptions,
                                                            "fenladex_sql_osp003_user_message"),
                                                        parameter1: $"{state}");
                                                }
                                        }

                                        break;
                                    }

                                // '@' ends the name part and opens the alias. It must follow a
                                // piece, so @x and a.@x throw, and a second '@' in the alias part
                                // throws too.
                                case '@':
                                    {
                                        switch (state)
                                        {
                                            // After a closed bracket, as in [Order]@Remote, the
                                            // piece is already stored, so only the state changes.
                                            case State.BracketedPieceFinished:
                                                {
                                                    state = State.DataContainerAlias;
                                                    break;
                                                }

                                            // An unbracketed piece just before '@' is stored here,
                                            // since no dot will come to store it, e.g. Order in
                                            // dbo.Order@Remote.
                                            case State.UnbracketedPiece:
                                                {
                                                    string pieceAsString = sb.ToString();
                                                    if (string.IsNullOrEmpty(pieceAsString))
                                                    {
                                                        pieceAsString = null;
                                                    }

                                                    pieces.Add(pieceAsString);
                                                    sb.Clear();
                                                    state = State.DataContainerAlias;
                                                    break;
                                                }

                                            // Inside brackets '@' is plain text, so [a@b] is one
                                            // object name.
                                            case State.BracketedPiece:
                                            case State.DataContainerAliasStarted:
                                                {
                                                    sb.Append(c);
                                                    break;
                                                }

                                            default:
                                                {
                                                    throw new DraritixSqlException(
                                                        owner,
                                                        executionOptions,
                                                        "itgenosp004",
                                                        TranslationsManual.GetTranslationOfKey(
                                                            owner,
                                                            executionOptions,
                                                            "fenladex_sql_osp004_user_message"),
                                                        parameter1: $"{state}");
                                                }
                                        }

                                        break;
                                    }

                                // Any other character, whitespace included, is appended unchanged
                                // wherever a piece or alias is open; no trimming or escaping is
                                // done.
                                default:
                                    {
                                        switch (state)
                                        {
                                            // The first plain character opens an unbracketed
                                            // piece.
                                            case State.Start:
                                                {
                                                    sb.Append(c);
                                                    state = State.UnbracketedPiece;
                                                    break;
                                                }

                                            case State.UnbracketedPiece:
                                            case State.BracketedPiece:
                                            // In this state plain characters build an unbracketed
                                            // alias, which is stored only after the loop.
                                            case State.DataContainerAlias:
                                            case State.DataContainerAliasStarted:
                                                {
                                                    sb.Append(c);
                                                    break;
                                                }
                                            // A plain character right after a closing bracket, as
                                            // in [a]b or [a]@[b]c, throws.
                                            default:
                                                {
                                                    throw new DraritixSqlException(
                                                        owner,
                                                        executionOptions,
                                                        "itgenosp005",
                                                        TranslationsManual.GetTranslationOfKey(
                                                            owner,
                                                            executionOptions,
                                                            "fenladex_sql_osp005_user_message"),
                                                        parameter1: $"{state}");
                                                }
                                        }

                                        break;
                                    }
                            }
                        }
                    }

                    // After the last character, the state decides the outcome. A piece or alias
                    // still being read is stored, while a name ending in a dot, inside brackets or
                    // on an unclosed '[' of the alias throws.
                    switch (state)
                    {
                        case State.UnbracketedPiece:
                            {
                                // Entering UnbracketedPiece appends a character, so the buffer is
                                // non-empty here, and the final piece, such as Order in dbo.Order,
                                // is added.
                                if (sb.Length > 0)
                                {
                                    string pieceAsString = sb.ToString();
                                    if (string.IsNullOrEmpty(pieceAsString))
                                    {
                                        pieceAsString = null;
                                    }

                                    pieces.Add(pieceAsString);
                                }

                                // C# does not allow falling through to the next case, so goto case
                                // jumps to the shared piece-count check.
                                goto case State.BracketedPieceFinished;
                            }

                        case State.DataContainerAlias:
                            {
                                // An unbracketed alias such as Remote in Order@Remote is stored
                                // here; a bare trailing '@' leaves the alias null.
                                if (sb.Length > 0)
                                {
                                    string pieceAsString = sb.ToString();
                                    if (string.IsNullOrEmpty(pieceAsString))
                                    {
                                        pieceAsString = null;
                                    }

                                    dataConainerAlias = pieceAsString;
                                }

                                goto case State.BracketedPieceFinished;
                            }

                        case State.BracketedPieceFinished:
                        case State.StartedAlias:
                            {
                                // Pieces are assigned from the right: one piece is the object, two
                                // are schema and object, and three are catalog, schema and object.
                                // The alias is passed in every case.
                                switch (pieces.Count)
                                {
                                    case 0:
                                        {
                                            // Zero pieces throw here, so a returned specification
                                            // always carries at least one piece, which may still
                                            // be null, as with [].
                                            throw new DraritixSqlException(
                                                owner,
                                                executionOptions,
                                                "itgenosp007",
                                                TranslationsManual.GetTranslationOfKey(
                                                    owner,
                                                    executionOptions,
                                                    "fenladex_sql_osp007_user_message"),
                                                parameter1: $"{state}");
                                        }

                                    case 1:
                                        {
                                            // A single piece becomes the object name with catalog
                                            // and schema null; e.g. Order@Remote gives object
                                            // Order and alias Remote.
                                            string catalogName = null;
                                            string schemaName = null;
                                            string objectName = pieces[0];
                                            return new ObjectSpecification(
                                                catalogName,
                                                schemaName,
                                                objectName,
                                                dataConainerAlias);
                                        }

                                    case 2:
                                        {
                                            string catalogName = null;
                                            string schemaName = pieces[0];
                                            string objectName = pieces[1];

                                            return new ObjectSpecification(
                                                catalogName,
                                                schemaName,
                                                objectName,
                                                dataConainerAlias);
                                        }

                                    case 3:
                                        {
                                            string catalogName = pieces[0];
                                            string schemaName = pieces[1];
                                            string objectName = pieces[2];

                                            return new ObjectSpecification(
                                                catalogName,
                                                schemaName,
                                                objectName,
                                                dataConainerAlias);
                                        }

                                    default:
                                        {
                                            // More than three pieces, as in a.b.c.d, throw with
                                            // the count formatted into the message.
                                            throw new DraritixSqlException(
                                                owner,
                                                executionOptions,
                                                "itgenosp008",
                                                TranslationsManual.GetTranslationOfKey(
                                                        owner,
                                                        executionOptions,
                                                        "fenladex_sql_osp008_user_message_par1")
                                                    .FormatSafe(pieces.Count),
                                                parameter1: $"{state}");
                                        }
                                }
                            }

                        // Ending in Start covers the empty string and a trailing dot such as dbo.;
                        // ending in BracketedPiece or DataContainerAliasStarted means a '[' was
                        // never closed.
                        case State.Start:
                        case State.DataContainerAliasStarted:
                        case State.BracketedPiece:
                        default:
                            {
                                // Unlike the other errors, parameter1 here is the whole input, and
                                // the state goes into the message text.
                                throw new DraritixSqlException(
                                    owner,
                                    executionOptions,
                                    "itgenosp006",
                                    TranslationsManual.GetTranslationOfKey(
                                        owner,
                                        executionOptions,
                                        "fenladex_sql_osp006_user_message_par1").FormatSafe(state)
                                    , parameter1: fullQualifiedName);
                            }
                    }
                }

                // Reached only for a null name.
                return null;
            }
            catch (Exception ex)
            {
                // The input text is attached to the exception's Data under the key
                // draritix-objectspec-name before the exception continues.
                ex.Data.AddOrKeepUntyped(
                    owner,
                    executionOptions,
                    "draritix-objectspec-name",
                    fullQualifiedName
                );

                // A bare throw rethrows the same exception with its original stack trace.
                throw;
            }
        }

/// <summary>
/// Scanner states of Parse; only UnbracketedPiece, BracketedPieceFinished, DataContainerAlias and
/// StartedAlias are valid places for the text to end.
/// </summary>
private enum State
        {
            /// <summary>
            /// Before a piece: at the beginning or after a dot.
            /// </summary>
            Start,
            /// <summary>
            /// Reading a piece without brackets; it ends at '.', '@' or the end of the text.
            /// </summary>
            UnbracketedPiece,
            /// <summary>
            /// Inside the brackets of a piece, where '.' and '@' are literal.
            /// </summary>
            BracketedPiece,
            /// <summary>
            /// Right after the ']' of a piece; only '.', '@' or the end may follow.
            /// </summary>
            BracketedPieceFinished,
            /// <summary>
            /// After '@'; reads an unbracketed alias or accepts '[' to start a bracketed one.
            /// </summary>
            DataContainerAlias,
            /// <summary>
            /// After the ']' of a bracketed alias; only the end of the text may follow.
            /// </summary>
            StartedAlias,
            /// <summary>
            /// Inside the brackets of an alias.
            /// </summary>
            DataContainerAliasStarted
        }
    }
}
