using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;

using Antlr4.Runtime;

using Draritix.Basics;
using Draritix.Sql;
using Draritix.Sql.V1;

namespace Draritix.Data
{
    /// <summary>
    ///   The Draritix Data flavour of SQL.
    /// </summary>
    /// <remarks>
    ///   The static vocabulary is composed once and cached. The functions and
    ///   procedures of attached data pools are added per request by
    ///   <see cref="GetVocabulary"/>.
    /// </remarks>
    public static class UniversalSqlVocabulary
    {
        /// <summary>
        ///   The name of this SQL flavour.
        /// </summary>
        public const string DIALECT_NAME = "Draritix UniversalSQL";

        /// <summary>
        ///   The cached static vocabulary.
        /// </summary>
        private static SqlVocabulary m_dialectVocabulary;


        /// <summary>
        ///   Returns the static UniversalSQL vocabulary of the manager, which is the metadata
        ///   manager alone without any organisation, data pool or database attached.
        /// </summary>
        /// <remarks>
        ///   This includes the functions implemented in code, but never the functions and
        ///   procedures of individual data pools.
        /// </remarks>
        /// <param name="owner">
        ///   Owner requesting the vocabulary
        /// </param>
        /// <param name="executionOptions">
        ///   Execution options.
        /// </param>
        /// <returns>
        ///   The static vocabulary.
        /// </returns>
        public static SqlVocabulary GetDialectVocabulary(GlobalState owner, ExecutionOptions executionOptions)
        {
            // An empty Functions set also forces a rebuild, so a vocabulary composed before any
            // statement was transformed (when the implemented functions were still unknown) is
            // replaced once they become known.
            if (m_dialectVocabulary is null || m_dialectVocabulary.Functions.Count == 0)
            {
                lock (m_dialectLock)
                {
                    // Checked again under the lock so that threads that waited on it reuse the
                    // vocabulary another thread just built instead of composing it once more.
                    if (m_dialectVocabulary is null || m_dialectVocabulary.Functions.Count == 0)
                    {
                        // Assigned only after it is fully composed, so readers outside the lock
                        // never see a partly filled vocabulary.
                        m_dialectVocabulary = BuildDialectVocabulary(owner, executionOptions);
                    }
                }
            }

            return m_dialectVocabulary;
        }

        /// <summary>
        ///   Returns the full UniversalSQL vocabulary: the static vocabulary plus the
        ///   identifiers contributed by data pools and functions.
        /// </summary>
        /// <param name="owner">
        ///   Owner requesting the vocabulary
        /// </param>
        /// <param name="executionOptions">
        ///   Execution options.
        /// </param>
        /// <param name="sqlExecutionStep">
        ///   SQL execution step.
        /// </param>
        /// <param name="manager">
        ///   Provider manager, or <c>null</c> to leave providers unconsulted.
        /// </param>
        /// <returns>
        ///   The full vocabulary.
        /// </returns>
        public static SqlVocabulary GetVocabulary(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager)
        {
            SqlVocabulary result = new SqlVocabulary()
            {
                Dialect = DIALECT_NAME,
                IsUniversalSql = true
            };

            // Copied into a fresh instance so that per-request additions never reach the cached
            // static vocabulary shared by all callers.
            result.UnionWith(GetDialectVocabulary(owner, executionOptions));

            if (manager != null)
            {
                AddDataDictionaryContribution(owner, executionOptions, sqlExecutionStep, manager, result);
            }

            return result;
        }

        /// <summary>
        ///   Composes the static vocabulary from its three sources and complements
        ///   it with the functions implemented in code.
        /// </summary>
        private static SqlVocabulary BuildDialectVocabulary(GlobalState owner, ExecutionOptions executionOptions)
        {
            SqlVocabulary result = new SqlVocabulary()
            {
                Dialect = DIALECT_NAME,
                IsUniversalSql = true
            };

            HashSet<string> grammarWords = GetGrammarWords();

            // Every grammar word counts both as keyword and as reserved word; the finer categories
            // below are added on top of these sets.
            result.Keywords.UnionWith(grammarWords);
            result.ReservedWords.UnionWith(grammarWords);

            IReadOnlyCollection<string> implementedFunctions = TransformToExpression.GetImplementedFunctionNames(owner, executionOptions);

            if (implementedFunctions != null)
            {
                foreach (string functionName in implementedFunctions)
                {
                    // Upper-cased to match the casing of the grammar words and the other lists.
                    result.Functions.Add(functionName.ToUpperInvariant());
                }
            }
            else
            {
                // Traced rather than thrown: the vocabulary is still usable, and the next call
                // rebuilds it because Functions stays empty.
                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    "No statement has been transformed yet in this process, so the implemented UniversalSQL functions are not known and remain categorised as keyword.",
                    "itgensql802");
            }

            result.TableFunctions.UnionWith(UniversalSqlVocabulary.universalSqlTableFunctions);
            result.Constants.UnionWith(UniversalSqlVocabulary.universalSqlConstants);
            // Data types are limited to words the grammar already holds, so the grammar words must
            // be gathered first.
            result.DataTypes.UnionWith(GetDataTypes(grammarWords));

            foreach (string packageName in DefaultPSqlPackages.GetDefaultPsqlPackages(owner, executionOptions).Keys)
            {
                result.Packages.Add(packageName.ToUpperInvariant());
            }

            // Runs after composition so the warning reflects the final lists; it only traces and
            // does not remove anything from the result.
            AddGrammarCoverageWarnings(owner, executionOptions, grammarWords, result);

            DraritixTrace.WriteLine(
                owner, executionOptions,
                $"Composed SQL vocabulary of {UniversalSqlVocabulary.DIALECT_NAME}: {result}.",
                "itgensql877");

            return result;
        }

        /// <summary>
        ///   Returns the words of the UniversalSQL grammar: the symbolic names of the tokens
        ///   without a literal name that follow the naming convention of keywords, mapped to
        ///   the keyword they stand for where the two differ.
        /// </summary>
        private static HashSet<string> GetGrammarWords()
        {
            // Case-insensitive, so a word added in any casing matches the upper-case names from
            // the other lists and from DatabaseDataType.
            HashSet<string> result = new HashSet<string>(1024, StringComparer.OrdinalIgnoreCase);
            IVocabulary grammarVocabulary = DraritixSQLTokens.DefaultVocabulary;

            // Token types start at 1; 0 is not a real token type in the ANTLR vocabulary.
            for (int tokenType = 1; tokenType <= grammarVocabulary.MaxTokenType; tokenType++)
            {
                // A token with a literal name is a fixed symbol such as an operator, not a word,
                // so it is left out.
                if (!string.IsNullOrEmpty(grammarVocabulary.GetLiteralName(tokenType)))
                {
                    continue;
                }

                string token = grammarVocabulary.GetSymbolicName(tokenType);

                if (string.IsNullOrEmpty(token))
                {
                    continue;
                }

                // Checked before the naming pattern, since these names would otherwise match it
                // and be listed as words.
                if (UniversalSqlVocabulary.lexerOnlyTokens.Contains(token))
                {
                    continue;
                }

                // The mapped keyword is added in place of the token name, for example
                // DOUBLE_METAPHONE yields DMETAPHONE; the pattern test is skipped for these.
                if (UniversalSqlVocabulary.grammarBoundKeywordTokens.TryGetValue(token, out string keyword))
                {
                    result.Add(keyword);
                    continue;
                }

                // Only names in capitals, digits and underscores starting with a letter are taken;
                // for example SELECT matches, while a name with lower-case letters does not.
                if (UniversalSqlVocabulary.reservedWordPattern.IsMatch(token))
                {
                    result.Add(token);
                }
            }

            return result;
        }

        /// <summary>
        ///   Returns the primitive data types recognised by the SQL layer: the constants
        ///   of <see cref="DatabaseDataType"/> the grammar recognises as a word.
        /// </summary>
        private static IEnumerable<string> GetDataTypes(HashSet<string> grammarWords)
        {
            List<string> result = new List<string>(128);

            foreach (FieldInfo fieldInfo in typeof(DatabaseDataType)
                         .GetFields(BindingFlags.Public | BindingFlags.Static))
            {
                // Only string constants are considered; other public static fields and non-literal
                // fields are skipped.
                if (!fieldInfo.IsLiteral || fieldInfo.FieldType != typeof(string))
                {
                    continue;
                }

                string value = fieldInfo.GetRawConstantValue() as string;

                if (string.IsNullOrEmpty(value))
                {
                    continue;
                }

                // Upper-cased so the lookup and the result agree with the grammar words, whatever
                // casing the constant has.
                string word = value.ToUpperInvariant();

                // A type name the grammar does not recognise as a word cannot be written in SQL,
                // so it is not offered.
                if (!grammarWords.Contains(word))
                {
                    continue;
                }

                if (UniversalSqlVocabulary.notADataTypeWord.Contains(word))
                {
                    continue;
                }

                result.Add(word);
            }

            // Added without the grammar check; their presence in the grammar is verified by the
            // coverage warning instead.
            result.AddRange(UniversalSqlVocabulary.extraDataTypes);

            return result;
        }

        /// <summary>
        ///   Raises a warning trace for names of the static vocabulary that the grammar no
        ///   longer holds, so that a rename of a grammar token cannot pass unnoticed.
        /// </summary>
        private static void AddGrammarCoverageWarnings(
            GlobalState owner,
            ExecutionOptions executionOptions,
            HashSet<string> grammarWords,
            SqlVocabulary result)
        {
            // Every hand-maintained list is checked against the grammar; words derived from
            // DatabaseDataType are already filtered and need no check.
            string[] obsoleteWords = UniversalSqlVocabulary.universalSqlTableFunctions
                .Concat(UniversalSqlVocabulary.universalSqlConstants)
                .Concat(UniversalSqlVocabulary.extraDataTypes)
                .Concat(UniversalSqlVocabulary.grammarBoundKeywordTokens.Values)
                .Where(word => !grammarWords.Contains(word))
                .Distinct(StringComparer.OrdinalIgnoreCase)
                .ToArray();

            // Sorted so the warning lists the words in a stable, readable order.
            Array.Sort(obsoleteWords, StringComparer.OrdinalIgnoreCase);

            if (obsoleteWords.Length > 0)
            {
                // The number of missing words is passed as the error count, so each one counts
                // separately.
                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    $"The SQL vocabulary of {UniversalSqlVocabulary.DIALECT_NAME} names {obsoleteWords.Length:N0} word(s) the grammar no longer holds: {string.Join(", ", obsoleteWords)}. Align {nameof(UniversalSqlVocabulary)} with DraritixSQLTokens.g4.",
                    "itgensql803",
                    traceLevel: LoggingLevel.Warning,
                    quantity: obsoleteWords.Length);
            }
        }

        /// <summary>
        ///   Adds the custom PSQL functions and the customer procedures the data dictionary of
        ///   the connected data pools provides to the vocabulary.
        /// </summary>
        private static void AddDataDictionaryContribution(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            IProviderManager manager,
            SqlVocabulary result)
        {
            // Any failure while reading the data dictionary is reduced to a warning; the
            // vocabulary is still returned with the static words.
            try
            {
                // This uses in an indirect way a data dictionary provider through a virtual table.
                // It does not improve to want to use this helper method part of the SQL transformation itself again for the same
                // data dictionary provider.
                DataDictionaryProvider dataDictionaryProvider = manager.GetActiveDataProviderByType<DataDictionaryProvider>(owner, executionOptions, sqlExecutionStep);

                if (dataDictionaryProvider == null)
                {
                    // Without an active data dictionary provider no custom names are added, and
                    // this is not reported.
                    return;
                }

                foreach (IDmlObjectSpec function in dataDictionaryProvider.GetFunctions(owner, executionOptions, sqlExecutionStep))
                {
                    result.Functions.Add(function.Name.ToUpperInvariant());
                }

                foreach (IDmlObjectSpec procedure in dataDictionaryProvider.GetProcedures(owner, executionOptions, sqlExecutionStep))
                {
                    // Procedures are listed among the functions; the vocabulary has no separate
                    // category for them.
                    result.Functions.Add(procedure.Name.ToUpperInvariant());
                }
            }
            catch (Exception exception)
            {
                DraritixTrace.WriteLine(
                    owner, executionOptions,
                    "The custom PSQL functions and procedures could not be added to the SQL vocabulary: " + exception.Message,
                    "itgensql878",
                    traceLevel: LoggingLevel.Warning);
            }
        }

        /// <summary>
        ///   Maps grammar token names to the keyword they stand for where the two differ.
        /// </summary>
        private static readonly Dictionary<string, string> grammarBoundKeywordTokens = new Dictionary<string, string>(StringComparer.Ordinal)
        {
                { "AT_C", "AT" },
                { "DOUBLE_METAPHONE", "DMETAPHONE" },
                { "DOUBLE_METAPHONE_ALT", "DMETAPHONE_ALT" },
                { "EMPTY_", "EMPTY" },
                { "ERROR_", "ERROR" },
                { "MINUS_C", "MINUS" },
                { "OBJECT_EXISTS", "OBJECT_EXIST" },
                { "PI_C", "PI" },
                { "SKIP_", "SKIP" }
        };

        /// <summary>
        ///   Tokens that obey the naming convention of keywords, but that the grammar uses as
        ///   terminals rather than as words.
        /// </summary>
        private static readonly HashSet<string> lexerOnlyTokens = new HashSet<string>(StringComparer.Ordinal)
        {
                "ARRAY_CLOSE",
                "ARRAY_OPEN",
                "BIND_VARIABLE",
                "CONCAT_OP",
                "DECIMAL_C",
                "ERROR",
                "ESCAPED_IDENTIFIER",
                "E_NOTATION_C",
                "FILE_PATH",
                "IDENTIFIER",
                "INT_C",
                "INT_OR_DECIMAL_C",
                "MULTI_LINE_COMMENT",
                "NEQ",
                "SINGLE_LINE_COMMENT",
                "STRING_C",
                "UNDERSCORE_OP",
                "WS"
        };

        /// <summary>
        /// Table functions of UniversalSQL; each name is expected to be a grammar word and is
        /// reported otherwise.
        /// </summary>
        private static readonly string[] universalSqlTableFunctions =
        {
                "CSVTABLE",
                "EXCELTABLE",
                "HTMLTABLE",
                "INTERNETTABLE",
                "JSONTABLE",
                "NDJSONTABLE",
                "STRING_SPLIT",
                "XMLTABLE"
        };

        /// <summary>
        ///   Constants and pseudo variables of UniversalSQL.
        /// </summary>
        private static readonly string[] universalSqlConstants =
        {
                "FALSE",
                "NULL",
                "PI",
                "SQLCODE",
                "SQLERRM",
                "SQLROWCOUNT",
                "TRUE"
        };

        /// <summary>
        ///   Additions to the type words that are not derived from <see cref="DatabaseDataType"/>.
        /// </summary>
        private static readonly string[] extraDataTypes =
        {
                "IUID",
                "STRING"
        };

        /// <summary>
        ///   Type words wrongly declared in <see cref="DatabaseDataType"/>.
        /// </summary>
        private static readonly HashSet<string> notADataTypeWord = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
                "NULL"
        };

        /// <summary>
        ///   A reserved word as shown by the naming convention of the ANTLR symbolic vocabulary.
        /// </summary>
        private static readonly Regex reservedWordPattern = new Regex(
            "^[A-Z][A-Z0-9_]*$",
            RegexOptions.Compiled | RegexOptions.CultureInvariant);


        /// <summary>
        ///   Synchronisation object of <see cref="m_dialectVocabulary"/>.
        /// </summary>
        private static readonly object m_dialectLock = new object();
    }
}
