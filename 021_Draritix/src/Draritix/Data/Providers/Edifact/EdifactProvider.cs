/*
 * Builds the column definitions for objects exposed by the EDIFACT provider.
 * GetObjectDefinitionFields takes one of three routes. For an EdiObjectDefinition, it resolves the
 * class name to a type in the Edifabric assembly and derives the columns from that type through
 * GetClassColumns. For the pseudo table "unbdefaults", it returns a fixed list of 22 columns
 * holding UNB interchange header values. Any other object goes to the base provider. Whatever
 * fails on any route gets the table name attached to the exception's Data before it is rethrown
 * unchanged.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;
using System.Security.Cryptography.X509Certificates;
using System.Transactions;
using System.Xml;
using Discretion2;
using Draritix.Basics;
using Newtonsoft.Json.Linq;

namespace Draritix.Data.Providers.Edifact
{
    /// <summary>
    /// Data provider for Electronic Data Interchange for Administration, Commerce and Transport (EDIFACT).
    /// </summary>
    /// <remarks>
    /// Features:
    ///  - Client for EDIFABRIC.
    /// </remarks>
    public partial class EdifactProvider : GenericConnectionDataProvider
    {
        private readonly string configuredValue1;

        private readonly string configuredValue2;

        private readonly string configuredValue3;

        private readonly string configuredValue4;

        private readonly string configuredValue5;

        private readonly string configuredValue6;

        private readonly string configuredValue7;

        /// <summary>
        /// Pseudo table name for the UNB.
        /// </summary>
        private const string UnbDefaultsTableName = "unbdefaults";

        private string[] configuredValues;

        private string workValue1;

        private string workValue2;

        /// <summary>
        /// Static, so one assembly reference is shared by every provider instance rather than held
        /// per instance.
        /// </summary>
        private static Assembly edifabricAssembly;

        /// <summary>
        /// Static like the assembly field, so every instance of the provider sees the same
        /// document.
        /// </summary>
        private static XmlDocument xmlDocument;

        /// <summary>
        /// Static map shared by all instances of the provider.
        /// </summary>
        private static Dictionary<string, string> nameMap;

        private EdifabricHost edifabricHost;

        private PredefinedDomains predefinedDomains;

        /// <summary>
        /// The S001 prefix groups these four columns under the syntax identifier composite of the
        /// UNB segment, in the order the composite lists its elements.
        /// </summary>
        private const string ColumnSyntaxIdentifier = "S001SyntaxIdentifier";

        private const string ColumnSyntaxVersionNumber = "S001SyntaxVersionNumber";

        private const string ColumnServiceCodeListDirectoryVersionNumber = "S001ServiceCodeListDirectoryVersionNumber";

        private const string ColumnCharacterEncoding = "S001CharacterEncoding";

        /// <summary>
        /// The S002 prefix marks the interchange sender composite: identification, code qualifier,
        /// then internal and internal sub identification.
        /// </summary>
        private const string ColumnInterchangeSenderIdentification = "S002InterchangeSenderIdentification";

        private const string ColumnSenderIdentificationCodeQualifier = "S002IdentificationCodeQualifier";

        private const string ColumnInterchangeSenderInternalIdentification = "S002InterchangeSenderInternalIdentification";

        private const string ColumnInterchangeSenderInternalSubIdentification = "S002InterchangeSenderInternalSubIdentification";

        /// <summary>
        /// The S003 prefix mirrors the S002 group for the interchange recipient, with the same four
        /// elements in the same order.
        /// </summary>
        private const string ColumnInterchangeRecipientIdentification = "S003InterchangeRecipientIdentification";

        private const string ColumnRecipientIdentificationCodeQualifier = "S003IdentificationCodeQualifier";

        private const string ColumnInterchangeRecipientInternalIdentification = "S003InterchangeRecipientInternalIdentification";

        private const string ColumnInterchangeRecipientInternalSubIdentification = "S003InterchangeRecipientInternalSubIdentification";

        /// <summary>
        /// The S005 prefix marks the recipient reference/password composite. No constant in the
        /// list carries the S004 prefix, so the UNB date and time of preparation never gets a
        /// column here.
        /// </summary>
        private const string ColumnRecipientReferencePassword = "S005RecipientReferencePassword";

        private const string ColumnRecipientReferencePasswordQualifier = "S005RecipientReferencePasswordQualifier";

        /// <summary>
        /// From here on, the names carry no composite prefix because these UNB data elements stand
        /// alone. OutputFileName is the one column that does not come from the UNB segment.
        /// </summary>
        private const string ColumnTestIndicator = "TestIndicator";

        private const string ColumnInterchangeAgreementIdentifier = "InterchangeAgreementIdentifier";

        private const string ColumnAcknowledgementRequest = "AcknowledgementRequest";

        private const string ColumnProcessingPriorityCode = "ProcessingPriorityCode";

        private const string ColumnApplicationReference = "ApplicationReference";

        private const string ColumnInterchangeControlReference = "InterchangeControlReference";

        private const string ColumnOutputFileName = "OutputFileName";

        /// <summary>
        /// Creates the columns of the object.
        /// </summary>
        /// <param name="owner">     Owner running the process.</param>
        /// <param name="objectDefinition">Definition of the object.</param>
        /// <param name="idCounter">  Id counter.</param>
        /// <returns>        Collection of fields.</returns>
        protected override bool GetObjectDefinitionFields(
            GlobalState owner,
            ExecutionOptions executionOptions,
            SqlExecutionStep sqlExecutionStep,
            ObjectDefinition objectDefinition,
            ref int idCounter,
            [NotNullWhen(true)] out DatabaseColumnDefinitionCollection result)
        {
            // The try spans all three routes, including the base call, so every failure leaves
            // with the table name recorded.
            try
            {
                // A null definition is rejected with its own code, itgenedi029. The catch below
                // then records a null table name, because it reads TableName through the
                // null-conditional operator.
                if (objectDefinition == null)
                {
                    throw new DraritixSystemException(
                        owner,
                        executionOptions,
                        "itgenedi029",
                        "Missing object definition.");
                }

                // EDI class definitions are checked before the pseudo table name, so an
                // EdiObjectDefinition always takes this branch whatever its TableName is.
                if (objectDefinition is EdiObjectDefinition ediClass)
                {
                    var className          = ediClass.ClassName;
                    // Passing false as throwOnError makes Assembly.GetType return null for an
                    // unknown name instead of throwing. The check below can then raise the
                    // provider's own error, itgenedi015, which names the class. The name must be
                    // the namespace-qualified type name for the lookup to match.
                    var classType          = GetEdifabricAssembly(owner, executionOptions).GetType(className, false);
                    if (classType == null)
                    {
                        throw new DraritixSystemException(
                            owner,
                            executionOptions,
                            "itgenedi015",
                            "Could not find Edifabric class '" + className + "'.");
                    }

                    // Column numbering starts at zero on each call and is passed by reference, so
                    // GetClassColumns can keep counting across the columns it produces.
                    var columnId = 0;
                    // Null path and title path are passed for the top-level call on the class.
                    string path = null;
                    string titlePath = null;

                    var matchingClassResult =
                        GetClassColumns(
                            owner,
                            executionOptions,
                            sqlExecutionStep,
                            ediClass,
                            classType,
                            ref columnId,
                            ediClass.TableName,
                            path,
                            titlePath);

                    // The columns that GetClassColumns returns are wrapped as they come back, in
                    // the order it produced them.
                    result = new DatabaseColumnDefinitionCollection(
                        owner,
                        executionOptions,
                        matchingClassResult);

                    return true;
                }

                var columns = new List<DatabaseColumn>();

                // String equality in C# is ordinal and case-sensitive, so only the exact lowercase
                // "unbdefaults" selects the fixed layout. For example, "UnbDefaults" falls through
                // to the base provider.
                if (objectDefinition.TableName == UnbDefaultsTableName)
                {
                    // Post-increment hands out positions in list order: ID gets 0,
                    // S001SyntaxIdentifier gets 1, and so on, until OutputFileName, the 22nd
                    // column, gets 21. Reordering the entries renumbers every column after the
                    // move.
                    var columnCounter = 0;

                    // ID is a decimal with precision 15 and scale 0, so it holds whole numbers of
                    // up to 15 digits. Every other column is a varchar2 string whose length caps
                    // the value. For example, the sender and recipient identifications allow 35
                    // characters, the recipient reference password 14, and the test indicator 1.
                    // OutputFileName is created without a length, so it carries whatever default
                    // DatabaseColumn applies.
                    columns = new List<DatabaseColumn>
                    {
                        new DatabaseColumn(
                            owner,
                            executionOptions,
                            columnCounter++,
                            "ID",
                            "decimal",
                            "number",
                            precision: 15,
                            scale: 0)
                        ,
                        new DatabaseColumn(
                            owner,
                            executionOptions,
                            columnCounter++,
                            ColumnSyntaxIdentifier,
                            "string",
                            "varchar2",
                            length: 4
                        ),
                        new DatabaseColumn(
                            owner,
                            executionOptions,
                            columnCounter++,
                            ColumnSyntaxVersionNumber,
                            "string",
                            "varchar2",
                            length: 3),
                        new DatabaseColumn(
                            owner,
                            executionOptions,
                            columnCounter++,
                            ColumnServiceCodeListDirectoryVersionNumber,
                            "string",
                            "varchar2",
                            length: 3),
                        new DatabaseColumn(
                            owner,
                            executionOptions,
                            columnCounter++,
                            ColumnCharacterEncoding,
                            "string",
                            "varchar2",
                            length: 2),
                        new DatabaseColumn(
                            owner,
                            executionOptions,
                            columnCounter++,
                            ColumnInterchangeSenderIdentification,
                            "string",
                            "varchar2",
                            length: 35),
                        new DatabaseColumn(
                            owner,
                            executionOptions,
                            columnCounter++,
                            ColumnSenderIdentificationCodeQualifier,
                            "string",
                            "varchar2",
                            length: 4),
                        new DatabaseColumn(
                            owner,
                            executionOptions,
                            columnCounter++,
                            ColumnInterchangeSenderInternalIdentification,
                            "string",
                            "varchar2",
                            length: 35),
                        new DatabaseColumn(
                            owner,
                            executionOptions,
                            columnCounter++,
                            ColumnInterchangeSenderInternalSubIdentification,
                            "string",
                            "varchar2",
                            length: 35),
                        new DatabaseColumn(
                            owner,
                            executionOptions,
                            columnCounter++,
                            ColumnInterchangeRecipientIdentification,
                            "string",
                            "varchar2",
                            length: 35),
                        new DatabaseColumn(
                            owner,
                            executionOptions,
                            columnCounter++,
                            ColumnRecipientIdentificationCodeQualifier,
                            "string",
                            "varchar2",
                            length: 4),
                        new DatabaseColumn(
                            owner,
                            executionOptions,
                            columnCounter++,
                            ColumnInterchangeRecipientInternalIdentification,
                            "string",
                            "varchar2",
                            length: 35),
                        new DatabaseColumn(
                            owner,
                            executionOptions,
                            columnCounter++,
                            ColumnInterchangeRecipientInternalSubIdentification,
                            "string",
                            "varchar2",
                            length: 35),
                        new DatabaseColumn(
                            owner,
                            executionOptions,
                            columnCounter++,
                            ColumnRecipientReferencePassword,
                            "string",
                            "varchar2",
                            length: 14),
                        new DatabaseColumn(
                            owner,
                            executionOptions,
                            columnCounter++,
                            ColumnRecipientReferencePasswordQualifier,
                            "string",
                            "varchar2",
                            length: 2),
                        new DatabaseColumn(
                            owner,
                            executionOptions,
                            columnCounter++,
                            ColumnTestIndicator,
                            "string",
                            "varchar2",
                            length: 1),
                        new DatabaseColumn(
                            owner,
                            executionOptions,
                            columnCounter++,
                            ColumnInterchangeAgreementIdentifier,
                            "string",
                            "varchar2",
                            length: 35),
                        new DatabaseColumn(
                            owner,
                            executionOptions,
                            columnCounter++,
                            ColumnAcknowledgementRequest,
                            "string",
                            "varchar2",
                            length: 3),
                        new DatabaseColumn(
                            owner,
                            executionOptions,
                            columnCounter++,
                            ColumnProcessingPriorityCode,
                            "string",
                            "varchar2",
                            length: 1),
                        new DatabaseColumn(
                            owner,
                            executionOptions,
                            columnCounter++,
                            ColumnApplicationReference,
                            "string",
                            "varchar2",
                            length: 14),
                        new DatabaseColumn(
                            owner,
                            executionOptions,
                            columnCounter++,
                            ColumnInterchangeControlReference,
                            "string",
                            "varchar2",
                            length: 14),
                        new DatabaseColumn(
                            owner,
                            executionOptions,
                            columnCounter++,
                            ColumnOutputFileName,
                            "string",
                            "varchar2")
                    };

                    // The fixed list is wrapped the same way as the class-derived columns, so
                    // callers get one collection type from either branch.
                    result = new DatabaseColumnDefinitionCollection(
                        owner,
                        executionOptions,
                        columns);

                    // Returning true with result assigned satisfies the NotNullWhen(true) contract
                    // on the out parameter.
                    return true;
                }

                // Any definition that is neither an EDI class nor the UNB pseudo table is resolved
                // by the generic connection provider, which also receives idCounter. The two
                // branches above leave idCounter as it was.
                return base.GetObjectDefinitionFields(owner, executionOptions, sqlExecutionStep, objectDefinition, ref idCounter, out result);
            }
            catch (Exception exception)
            {
                // The table name is stored in the exception's Data under a provider-specific key,
                // so whoever catches it higher up can tell which object's fields were being built.
                exception.Data.AddOrKeepUntyped(owner, executionOptions, "draritix-edi-getfieldsforobject-name", objectDefinition?.TableName);
                // A bare throw rethrows the same exception with its original stack trace, so the
                // Data entry added above travels with the failure from its original point.
                throw;
            }
        }
    }
}
